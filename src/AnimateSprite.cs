/*
 * Draws a texture at its own size with its color scaled by viditelnost. That value starts at 1 and
 * drops by the time passed to Update, so given seconds it fades out in one second. Callers may
 * grow rect while it fades.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace No_Fuel
{
    class AnimateSprite
    {
        public float viditelnost;
        Texture2D textura;
        public Rectangle rect;
        public Color color = Color.Yellow;

        public AnimateSprite(Texture2D textura, Vector2 position)
        {
            viditelnost = 1f;
            this.textura = textura;
            rect = new Rectangle((int)position.X, (int)position.Y, textura.Width, textura.Height);
        }
        public void Update(float time)
        {
            viditelnost -= time;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(textura, rect, color * viditelnost);
        }
    }

    
}
