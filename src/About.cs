/*
 * Shows the about screen's four text labels and goes back to the main menu when the Back button is
 * pressed or the BACK label is touched. Update and Draw act only while the screen manager's
 * current screen is the about screen; otherwise they just call the base, so the component can stay
 * in the game's components all the time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace No_Fuel
{
    /// <summary>
    /// The about screen. BACK, or the Back key, returns to the main menu.
    /// </summary>
    public class About : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        SpriteFont scoreFont;

        public About(Game game, ScreenManager screenManager)
            : base(game)
        {
            this.screenManager = screenManager;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
            scoreFont = base.Game.Content.Load<SpriteFont>("ScoreFont");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (screenManager.getScreen() == screenManager.about)
            {
                // Label gets the same font, text and height 650 as the BACK label that Draw draws,
                // so a change to one height must be made to both.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                    || TouchPanel.GetState().Touched(spriteBatch.Label(scoreFont, AppResources.back, 650)))
                {
                    screenManager.setScreen(screenManager.mainMenu);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (screenManager.getScreen() == screenManager.about)
            {
                spriteBatch.Begin();
                spriteBatch.DrawLabel(scoreFont, AppResources.about, 100);
                spriteBatch.DrawLabel(scoreFont, AppResources.autor, 250);
                spriteBatch.DrawLabel(scoreFont, AppResources.graphics, 400);
                spriteBatch.DrawLabel(scoreFont, AppResources.back, 650);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
