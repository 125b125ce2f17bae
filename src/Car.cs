/*
 * Holds one car sprite: its texture, position, speed, opacity and a score flag. Draw renders the
 * car at its current position, faded by the opacity. The constructor sets a smaller hit box, but
 * the first Draw replaces it with the full texture bounds.
 */
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Shell;
using Microsoft.Devices.Sensors;
using Microsoft.Devices;
using Microsoft.Xna.Framework.Input;
namespace No_Fuel
{
    class Car
    {
        
            Texture2D textura;
            public Vector2 pozice;
            public double rychlost;
            public Rectangle rect;
            public float viditelnost;
            public Rectangle textureRect;
            public bool score;
            

            public Car(Texture2D textura, Vector2 pozice, double rychlost)
            {
                this.textura = textura;
                this.pozice = pozice;
                this.rychlost = rychlost;
                textureRect = new Rectangle((int)pozice.X, (int)pozice.Y, textura.Width, textura.Height);
                // The box is inset 5 px on each side and 10 px at top and bottom: a 40×60 texture
                // at (100,0) gives (105,10,30,40).
                rect = new Rectangle((int)pozice.X+5, (int)pozice.Y+10,textura.Width-10, textura.Height-20);
                viditelnost = 1;
                score = true;
            }

            public void Draw(SpriteBatch spriteBatch)
            {
                // rect is rebuilt from the current pozice at the full texture size. Between draws
                // it follows the car only where Play sets its X and Y in Update.
                rect = new Rectangle((int)pozice.X, (int)pozice.Y, textura.Width, textura.Height);
                // Scaling Color.White by viditelnost fades the sprite: 1 draws it opaque and 0
                // makes it invisible.
                spriteBatch.Draw(textura, rect, Color.White*viditelnost);
            }
        

    }
}
