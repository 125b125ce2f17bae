/*
 * Runs the game full-screen in portrait at 480 by 800 with a fixed 60 Hz loop. It owns the
 * ScreenManager handed to the Play, MainMenu, About and Score components. Initialize builds the
 * manager first and passes it to each component before base.Initialize sets them up. The top-level
 * Update only exits on Back from the main menu. Losing focus mid-round saves the score and
 * switches to the pause screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Shell;

namespace No_Fuel
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public ScreenManager screenManager;

        MainMenu mainMenu;
        Play play;
        About about;
        Score score;

        

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.IsFullScreen = true;
            // 166666 ticks of 100 ns is 16.6666 ms, about 60 updates per second. This matches the
            // one-per-refresh present interval set in graphics_PreparingDeviceSettings.
            this.TargetElapsedTime = TimeSpan.FromTicks(166666);
            // Disabling idle detection keeps the phone from locking while the player steers by
            // tilting without touching the screen.
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            // While the game is not active, the loop sleeps this long between ticks.
            InactiveSleepTime = TimeSpan.FromSeconds(1.0f);
            graphics.PreparingDeviceSettings +=
            new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 800;

            Deactivated += new EventHandler<EventArgs>(Game1_Deactivated);
        }

        /// <summary>
        /// Only an interrupted round is handled. The score is saved before switching to pause, so
        /// leaving mid-round keeps a new best.
        /// </summary>
        private void Game1_Deactivated(object sender, EventArgs e)
        {
            if (screenManager.getScreen() == screenManager.play)
            {
                play.saveScore();
                screenManager.setScreen(screenManager.pause);

            }
        }
        protected override void Initialize()
        {
            // The manager must exist before the components, since each constructor takes it.
            screenManager = new ScreenManager();

            play = new Play(this, screenManager);
            Components.Add(play);

            mainMenu = new MainMenu(this, screenManager);
            Components.Add(mainMenu);

            about = new About(this, screenManager);
            Components.Add(about);

            // Score is built last because it takes the already created play and mainMenu
            // components.
            score = new Score(this, screenManager, play, mainMenu);
            Components.Add(score);
            

            // base.Initialize initializes the added components, and that also loads their content.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
                // Back exits only on the main menu. Play reads Back itself on its own screens.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed && screenManager.getScreen() == screenManager.mainMenu)
                {
                    Exit();
                }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }
        /// <summary>
        /// Requests a 32-bit Color back buffer and presents once per display refresh.
        /// </summary>
        private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;
            pp.BackBufferFormat = SurfaceFormat.Color;
            // Receive every frame to get a 60 hz game loop
            e.GraphicsDeviceInformation.PresentationParameters.PresentationInterval = PresentInterval.One;
        }
    }
}
