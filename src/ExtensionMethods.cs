using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace No_Fuel
{
    public static class ExtensionMethods
    {
        public static void RemoveIf<T>(this List<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    // Stepping i back re-tests the item that shifted into this slot, so adjacent
                    // matches are all removed and survivors keep their order.
                    list.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// The rectangle around a text with its top at y, centred on the screen.
        /// </summary>
        public static Rectangle Label(this SpriteBatch spriteBatch, SpriteFont font, string text, int y)
        {
            Vector2 size = font.MeasureString(text);
            return new Rectangle((int)(spriteBatch.GraphicsDevice.Viewport.Width / 2 - size.X / 2), y, (int)size.X, (int)size.Y);
        }

        /// <summary>
        /// Writes a text in white with its top at y, centred on the screen.
        /// </summary>
        public static void DrawLabel(this SpriteBatch spriteBatch, SpriteFont font, string text, int y)
        {
            Rectangle label = spriteBatch.Label(font, text, y);
            spriteBatch.DrawString(font, text, new Vector2(label.X, label.Y), Color.White);
        }

        /// <summary>
        /// Whether a finger has just touched the screen inside the label.
        /// </summary>
        public static bool Touched(this TouchCollection touchState, Rectangle label)
        {
            foreach (TouchLocation location in touchState)
            {
                if (location.State == TouchLocationState.Pressed && label.Contains((int)location.Position.X, (int)location.Position.Y))
                    return true;
            }
            return false;
        }
    }
}
