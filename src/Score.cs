/*
 * Draws the game-over screen over the dimmed last frame of the race, with the race's score and the
 * best score. On Back or a touch on the MENU label it resets the race and goes back to the main
 * menu. It reads the score from the Play it is given and the best score through
 * MainMenu.getBestScore, and saves nothing itself. Like the other screens, it acts only while the
 * screen manager's current screen is the score screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace No_Fuel
{
    /// <summary>
    /// The score screen after a race, drawn over the race's last frame that Play keeps drawing.
    /// MENU, or the Back key, resets the race and returns to the main menu.
    /// </summary>
    public class Score : Microsoft.Xna.Framework.DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        Play play;
        MainMenu mainMenu;
        SpriteFont scoreFont;
        Texture2D black;

        public Score(Game game, ScreenManager screenManager, Play play, MainMenu mainMenu)
            : base(game)
        {
            this.screenManager = screenManager;
            this.play = play;
            this.mainMenu = mainMenu;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
            scoreFont = base.Game.Content.Load<SpriteFont>("ScoreFont");
            black = base.Game.Content.Load<Texture2D>("black");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (screenManager.getScreen() == screenManager.score)
            {
                // The MENU label is hit-tested at 400, the same height Draw uses for it, so the
                // two must stay in step.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed
                    || TouchPanel.GetState().Touched(spriteBatch.Label(scoreFont, AppResources.menu, 400)))
                {
                    // reset runs before the screen change, so the next PLAY starts a fresh race;
                    // the tests check for score 0 and a 12-segment tank afterwards.
                    play.reset();
                    screenManager.setScreen(screenManager.mainMenu);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (screenManager.getScreen() == screenManager.score)
            {
                spriteBatch.Begin();
                // The race's last frame is dimmed as on the pause screen.
                spriteBatch.Draw(black, new Rectangle(0, 0, base.GraphicsDevice.Viewport.Width, base.GraphicsDevice.Viewport.Height), Color.White * 0.7f);
                spriteBatch.DrawLabel(scoreFont, AppResources.gameOver, 100);
                spriteBatch.DrawLabel(scoreFont, AppResources.yourScore, 200);
                spriteBatch.DrawLabel(scoreFont, play.score.ToString(), 240);
                // Read from the settings at every frame, so it shows a best score that was saved
                // when the race ended.
                spriteBatch.DrawLabel(scoreFont, AppResources.bestScore + " " + mainMenu.getBestScore(), 320);
                spriteBatch.DrawLabel(scoreFont, AppResources.menu, 400);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
