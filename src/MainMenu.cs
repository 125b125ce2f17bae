using System.IO.IsolatedStorage;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace No_Fuel
{
    /// <summary>
    /// The main menu. PLAY starts a race, ABOUT opens the about screen and RATE IT the store's
    /// review page. Back on the menu is handled by Game1, which exits.
    /// </summary>
    public class MainMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        SpriteFont scoreFont;

        public MainMenu(Game game, ScreenManager screenManager)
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
            if (screenManager.getScreen() == screenManager.mainMenu)
            {
                TouchCollection touchState = TouchPanel.GetState();
                if (touchState.Touched(spriteBatch.Label(scoreFont, AppResources.play, 250)))
                {
                    screenManager.setScreen(screenManager.play);
                }
                else if (touchState.Touched(spriteBatch.Label(scoreFont, AppResources.about, 350)))
                {
                    screenManager.setScreen(screenManager.about);
                }
                else if (touchState.Touched(spriteBatch.Label(scoreFont, AppResources.rate, 450)))
                {
                    new MarketplaceReviewTask().Show();
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (screenManager.getScreen() == screenManager.mainMenu)
            {
                spriteBatch.Begin();
                spriteBatch.DrawLabel(scoreFont, AppResources.play, 250);
                spriteBatch.DrawLabel(scoreFont, AppResources.about, 350);
                spriteBatch.DrawLabel(scoreFont, AppResources.rate, 450);
                // Read at every frame, so a score saved by a race just left shows at once.
                spriteBatch.DrawLabel(scoreFont, AppResources.bestScore + " " + getBestScore(), 650);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// The best score that Play.saveScore keeps, 0 while none is saved.
        /// </summary>
        public int getBestScore()
        {
            IsolatedStorageSettings Settings = IsolatedStorageSettings.ApplicationSettings;
            if (Settings.Contains("bestScore"))
            {
                return (int)Settings["bestScore"];
            }
            return 0;
        }
    }
}
