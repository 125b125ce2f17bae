/*
 * Runs the driving round. It updates only while the shared screen manager reports the play or
 * pause screen, and draws the road scene on the play, score and pause screens. Each play frame it
 * counts down the fuel and canister timers, steers the player car from the smoothed accelerometer,
 * scrolls the road and canister, spawns and moves traffic, and checks pickups and crashes. Running
 * dry or hitting a car switches to the score screen and saves the best score. Pause resumes on
 * Back; its Menu button saves, resets and returns to the main menu.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace No_Fuel
{
    public class Play : Microsoft.Xna.Framework.DrawableGameComponent
    {
        
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        Car playerCar;
        Texture2D playerCarTexture, silnice1, silnice2, fuel;
        /// <summary>
        /// Holds one gauge segment's size and row. Segment q is drawn at X = fuelRect.X * q, so
        /// with X = 35 the segments sit at 35, 70, 105 and so on.
        /// </summary>
        Rectangle fuelRect;
        /// <summary>
        /// Two copies of the same road texture are stacked vertically with a 2 px overlap, so one
        /// covers the gap the other leaves while scrolling.
        /// </summary>
        Vector2 silnice1Pozice, silnice2Pozice;
        List<Car> cars = new List<Car>();
        /// <summary>
        /// Milliseconds until the next traffic spawn attempt.
        /// </summary>
        double time;
        Random random;
        /// <summary>
        /// prvni stays true until the first car is added, which skips the overlap test. misto
        /// records whether a new car overlaps no existing car.
        /// </summary>
        bool prvni, misto;

        /// <summary>
        /// One point per car that passes the bottom, 25 per canister picked up with a full tank.
        /// </summary>
        public int score;
        AccelometerInput accInput = new AccelometerInput();

        /// <summary>
        /// Milliseconds until the next gauge segment is lost. It is reset to 4000 each time.
        /// </summary>
        double fuelTime;
        SpriteFont scoreFont;

        /// <summary>
        /// glows are pickup flashes that drift down; glowsEmpty are red flashes over lost gauge
        /// segments.
        /// </summary>
        List<AnimateSprite> glows = new List<AnimateSprite>();
        List<AnimateSprite> glowsEmpty = new List<AnimateSprite>();

        /// <summary>
        /// Starts at 12 and is capped there by pickups. The round ends when it reaches 0.
        /// </summary>
        int fuelCount;

        /// <summary>
        /// Delay before a canister that has left the screen reappears at the top.
        /// </summary>
        double kanystrTime;
        Texture2D kanystrTexture;
        Vector2 kanystrPozice;

        Vector2 boomPosition;
        Texture2D boomTexture;
        /// <summary>
        /// Set on a crash so Draw shows the explosion at boomPosition until reset.
        /// </summary>
        bool boom;

        Texture2D black;
        

        public Play(Game game, ScreenManager screenManager)
            : base(game)
        {
            this.screenManager = screenManager;
            
        }

        public override void Initialize()
        {
            accInput.Start();
            random = new Random();

            prvni = true;
            score = 0;
            boom = false;

            

            // random must be set before this call, because base.Initialize runs LoadContent, which
            // draws the first spawn delay from it.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.Game.GraphicsDevice);
            playerCarTexture = base.Game.Content.Load<Texture2D>("Auto6");
            playerCar = new Car(playerCarTexture, new Vector2(200  , 650), 1.5);

            black = base.Game.Content.Load<Texture2D>("black");

            silnice1 = base.Game.Content.Load<Texture2D>("Silnice");
            silnice2 = base.Game.Content.Load<Texture2D>("Silnice");

            silnice1Pozice = new Vector2(0, 0);
            // The second road copy starts just above the first. For a texture H pixels tall its Y
            // is 2 - H.
            silnice2Pozice = new Vector2(0, silnice1Pozice.Y - silnice2.Height + 2);

            fuel = base.Game.Content.Load<Texture2D>("DilekUkazatele");
            fuelRect = new Rectangle(35, 770, fuel.Width, fuel.Height);

            kanystrTexture = base.Game.Content.Load<Texture2D>("Nadrz");
            kanystrPozice = new Vector2(130, -30);

            // These starting values must match the ones reset restores.
            fuelCount = 12;
            fuelTime = 4000;
            kanystrTime = 2000;

            time = random.Next(500, 2000);

            score = 0;

            scoreFont = base.Game.Content.Load<SpriteFont>("ScoreFont");
            boomTexture = base.Game.Content.Load<Texture2D>("IkonaBOOM");

            base.LoadContent();

        }

        public override void Update(GameTime gameTime)
        {

            if (screenManager.getScreen() == screenManager.play)
            {
                
                // ElapsedGameTime.Milliseconds is about 16 per frame at 60 Hz, so each timer
                // counts down in real milliseconds.
                fuelTime -= gameTime.ElapsedGameTime.Milliseconds;
                kanystrTime -= gameTime.ElapsedGameTime.Milliseconds;
                

                // A canister respawns only after its timer has expired and it has passed the
                // bottom of the view, where it stops moving.
                if (kanystrTime < 0)
                {
                    if (kanystrPozice.Y > base.GraphicsDevice.Viewport.Height)
                    {
                        kanystrTime = random.Next(1000, 3000);
                        kanystrPozice.Y = -30;
                        // Next(1, 6) returns 1 to 5, picking one of five lane X positions shared
                        // with traffic spawning.
                        int poz = random.Next(1, 6);
                        switch (poz)
                        {
                            case 1: kanystrPozice.X = 45;
                                break;
                            case 2: kanystrPozice.X = 130;
                                break;
                            case 3: kanystrPozice.X = 220;
                                break;
                            case 4: kanystrPozice.X = 310;
                                break;
                            case 5: kanystrPozice.X = 390;
                                break;
                            default: kanystrPozice.X = 240;
                                break;
                        }
                    }
                }
                // Every 4000 ms one segment is lost. The red glow is centered on segment
                // fuelCount, the one Draw stops showing. Example: 12 drops to 11, so the glow is
                // centered on X = 35 * 11 + width / 2.
                if (fuelTime < 0)
                {
                    fuelCount--;
                    fuelTime = 4000;
                    Texture2D glowTexture = base.Game.Content.Load<Texture2D>("glow");
                    AnimateSprite glow = new AnimateSprite(glowTexture,  new Vector2(fuelRect.X * fuelCount + fuelRect.Width / 2f - glowTexture.Width / 2f, fuelRect.Y + fuelRect.Height / 2f - glowTexture.Height / 2f));
                    glow.color = Color.DarkRed;
                    glowsEmpty.Add(glow);
                }
                // Growing by 2 px while shifting 1 px up-left keeps each flash centered as it
                // expands. It fades over about one second.
                foreach (AnimateSprite a in glowsEmpty)
                {
                    a.Update(gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    a.rect.Width += 2;
                    a.rect.Height += 2;
                    a.rect.X -= 1;
                    a.rect.Y -= 1;
                }
 
                
                // A positive result moves the car up by 15 times its value and a non-positive one
                // moves it down by 20 times. Above the top the car may only move down, and below
                // the bottom limit only up. Example: Value.Y = -0.2 gives 0.4, a 6 px move up;
                // Value.Y = -0.8 gives -0.2, a 4 px move down.
                float zrychleni = 0.6f + accInput.Value.Y;

                if (playerCar.pozice.Y < 0 && zrychleni <= 0) 
                    playerCar.pozice.Y -= zrychleni * 20;
                else if (playerCar.pozice.Y > base.GraphicsDevice.Viewport.Height - playerCar.textureRect.Height && zrychleni > 0)
                    playerCar.pozice.Y -= zrychleni * 15;
                else if (playerCar.pozice.Y > 0 && playerCar.pozice.Y < base.GraphicsDevice.Viewport.Height - playerCar.textureRect.Height && zrychleni <= 0) 
                    playerCar.pozice.Y -= zrychleni * 20;
                else if (playerCar.pozice.Y > 0 && playerCar.pozice.Y < base.GraphicsDevice.Viewport.Height - playerCar.textureRect.Height && zrychleni > 0) 
                    playerCar.pozice.Y -= zrychleni * 15;
                
                // Tilt sets an absolute X, not a speed. X times 1.5 is clamped to ±0.75, then
                // mapped to 0.125 through 0.875 of the width for the car's center. Example:
                // Value.X = 0.2 gives 0.3, then 0.65, then 312 on a 480 px view.
                float smer = accInput.Value.X * 1.5f;
                smer = Math.Max(-0.75f, Math.Min(0.75f, smer));
                smer = (smer + 1f) / 2f;
                playerCar.pozice.X = smer * base.GraphicsDevice.Viewport.Width - playerCar.textureRect.Width / 2;
                // rect is synced because the canister pickup test uses it.
                playerCar.rect.X = (int)playerCar.pozice.X;
                playerCar.rect.Y = (int)playerCar.pozice.Y;

                // The road scrolls at 0.7 px per millisecond. The canister falls at the same rate,
                // so it looks fixed to the road.
                silnice1Pozice.Y += gameTime.ElapsedGameTime.Milliseconds * 0.7f;
                silnice2Pozice.Y += gameTime.ElapsedGameTime.Milliseconds * 0.7f;
                if (kanystrPozice.Y < base.GraphicsDevice.Viewport.Height)
                {
                    kanystrPozice.Y += gameTime.ElapsedGameTime.Milliseconds * 0.7f;
                }
                // Whichever copy passes the bottom is moved above the other with the same 2 px
                // overlap. The else-if wraps at most one copy per frame.
                if (silnice1Pozice.Y > base.GraphicsDevice.Viewport.Height)
                {
                    silnice1Pozice.Y = silnice2Pozice.Y - silnice1.Height + 2;
                }
                else if (silnice2Pozice.Y > base.GraphicsDevice.Viewport.Height)
                {
                    silnice2Pozice.Y = silnice1Pozice.Y - silnice2.Height + 2;
                }
                
                time -= gameTime.ElapsedGameTime.Milliseconds;
                if (time <= 0)
                {
                    // Next delay is 50 to 899 ms, though the overlap loop below may redraw it.
                    time = random.Next(50, 900);
                    
                    // Next(1, 7) picks one of six car textures.
                    Texture2D carTexture = base.Game.Content.Load<Texture2D>("Auto" + random.Next(1, 7));
                    // New traffic starts 200 px above the view.
                    Vector2 position = new Vector2(-100, -200);
                    int poz = random.Next(1, 6);
                    switch (poz)
                    {
                        case 1: position.X = 45;
                            break;
                        case 2: position.X = 130;
                            break;
                        case 3: position.X = 220;
                            break;
                        case 4: position.X = 310;
                            break;
                        case 5: position.X = 390;
                            break;
                        default: position.X = 240;
                            break;
                    }
                    misto = true;
                    Car car = new Car(carTexture, position, 0.4);
                    if (prvni)
                    {
                        cars.Add(car);
                        prvni = false;
                    }

                    else
                    {
                        // The new car is kept only if its rect meets no existing car's rect. Each
                        // non-overlapping car redraws the delay from 100 to 799 ms.
                        foreach (Car c in cars)
                        {
                            if (c.rect.Intersects(car.rect)) misto = false;
                            else time = random.Next(100, 800);

                        }
                    }

                    if(misto)
                    cars.Add(car);
                }

                // A pickup adds one segment up to 12, or 25 points at full tank. It flashes a glow
                // at the canister's center and moves the canister below the view so it is hidden
                // and can respawn.
                if (playerCar.rect.Intersects(new Rectangle((int)kanystrPozice.X,(int)kanystrPozice.Y, kanystrTexture.Width, kanystrTexture.Height)))
                {
                    if (fuelCount < 12)
                    {
                        fuelCount++;
                    }
                    else
                    {
                        score+=25;
                    }
                    Texture2D glowTexture = base.Game.Content.Load<Texture2D>("glow");
                    AnimateSprite glow = new AnimateSprite(glowTexture, new Vector2(kanystrPozice.X + kanystrTexture.Width / 2f - glowTexture.Width / 2f, kanystrPozice.Y + kanystrTexture.Height / 2f - glowTexture.Height / 2f));
                    glows.Add(glow);
                    
                    kanystrPozice.Y = base.GraphicsDevice.Viewport.Height + 40;
                }
                foreach (AnimateSprite a in glows)
                {
                    a.Update(gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    a.rect.Width += 2;
                    a.rect.Height += 2;
                    a.rect.X -= 1;
                    a.rect.Y -= 1;
                    // Pickup flashes also drift down at 0.5 px per millisecond.
                    a.rect.Y += (int)(gameTime.ElapsedGameTime.Milliseconds * 0.5f);
                }

                glows.RemoveIf(x => x.viditelnost < 0);
                glowsEmpty.RemoveIf(x => x.viditelnost < 0);

                // The last visible segment vanishes when fuelCount drops to 1, and the round ends
                // at 0.
                if (fuelCount <= 0)
                {
                    screenManager.setScreen(screenManager.score);
                    saveScore();
                }
                      if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                      {
                          screenManager.setScreen(screenManager.pause);
                      }
                // Traffic moves rychlost pixels per millisecond.
                foreach (Car c in cars)
                {
                    c.pozice.Y += (float)c.rychlost * gameTime.ElapsedGameTime.Milliseconds;
                    c.rect.Y = (int)c.pozice.Y;

                    // Both cars are tested with boxes trimmed 10 px on the left, 5 on the right
                    // and 3 top and bottom, so grazing corners do not count. Example: a 60 px wide
                    // car tests as 45 px starting 10 px in.
                    Rectangle carSmall = new Rectangle(c.rect.X + 10, c.rect.Y + 3, c.rect.Width - 15, c.rect.Height - 6);

                    if (carSmall.Intersects(new Rectangle((int)playerCar.pozice.X + 10, (int)playerCar.pozice.Y + 3, playerCar.rect.Width - 15, playerCar.rect.Height - 6)))
                    {
                        // Later frames skip the play branch once the screen changes, so the scene
                        // stays frozen with the explosion drawn.
                        screenManager.setScreen(screenManager.score);
                        saveScore();
                        boomPosition = new Vector2(playerCar.pozice.X, playerCar.pozice.Y);
                        boom = true;
                    }
                    // Clearing c.score makes each passed car add at most one point.
                    if (c.pozice.Y > base.GraphicsDevice.Viewport.Height && c.score)
                    {
                        score++;
                        c.score = false;
                    }

                }
                
                // Removal runs after the scoring loop, so a car that left the view this frame has
                // already been counted.
                cars.RemoveIf(item => item.pozice.Y > base.GraphicsDevice.Viewport.Height);



            }
            else if (screenManager.getScreen() == screenManager.pause)
            {
                // Back on the pause screen resumes the round.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                {
                    screenManager.setScreen(screenManager.play);
                }
                TouchCollection touchState = TouchPanel.GetState();
                foreach (TouchLocation location in touchState)
                {
                    if (location.State == TouchLocationState.Pressed)
                    {
                        
                        // The touch is treated as a 20 by 20 box. It is hit-tested against a 200
                        // by 100 area at Y 400, the row where the Menu label is drawn.
                        Rectangle tlacitko = new Rectangle((int)(base.GraphicsDevice.Viewport.Width / 2 - scoreFont.MeasureString("Menu").Length() / 2), 400, 200, 100);
                        if (tlacitko.Intersects(new Rectangle((int)location.Position.X, (int)location.Position.Y, 20, 20)))
                        {
                            screenManager.setScreen(screenManager.mainMenu);
                            saveScore();
                            reset();
                        }

                    }
                }
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            // The scene is also drawn behind the score and pause screens. Update does not advance
            // it there, so it shows the frozen last frame.
            if (screenManager.getScreen() == screenManager.play || screenManager.getScreen() == screenManager.score || screenManager.getScreen() == screenManager.pause)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(silnice1, new Rectangle((int)silnice1Pozice.X, (int)silnice1Pozice.Y, silnice1.Width, silnice1.Height), Color.White);
                spriteBatch.Draw(silnice2, new Rectangle((int)silnice2Pozice.X, (int)silnice2Pozice.Y, silnice2.Width, silnice2.Height), Color.White);
                
                playerCar.Draw(spriteBatch);
                spriteBatch.Draw(kanystrTexture, new Rectangle((int)kanystrPozice.X, (int)kanystrPozice.Y, kanystrTexture.Width, kanystrTexture.Height), Color.White);
                foreach (Car car in cars)
                {
                    car.Draw(spriteBatch);
                }
                spriteBatch.DrawString(scoreFont, score.ToString(), new Vector2(400, 0), Color.White);
                // Draws fuelCount - 1 segments: at 12 that is 11 segments, from X 35 to 385.
                for (int q = 1; q < fuelCount; q++)
                {
                    spriteBatch.Draw(fuel, new Rectangle(fuelRect.X * q, fuelRect.Y, fuelRect.Width, fuelRect.Height), Color.White);
                }
                foreach (AnimateSprite a in glows)
                {
                    a.Draw(spriteBatch);
                }
                foreach (AnimateSprite a in glowsEmpty)
                {
                    a.Draw(spriteBatch);
                }
                // Shown when only one unit remains, which is when no segment is visible.
                if (fuelCount < 2)
                {
                    spriteBatch.DrawString(scoreFont, "NO FUEL", new Vector2(200, 750), Color.White);
                }
                if (boom)
                {
                    // The explosion is drawn at half size, 40 px up and left of the car's
                    // position.
                    spriteBatch.Draw(boomTexture, new Rectangle((int)boomPosition.X - 40, (int)boomPosition.Y - 40, boomTexture.Width / 2, boomTexture.Height / 2), Color.White);
                }
                spriteBatch.End();
            }
            if (screenManager.getScreen() == screenManager.pause)
            {
                spriteBatch.Begin();
                // Darkens the frozen scene to 30% brightness before the centered pause texts are
                // drawn over it.
                spriteBatch.Draw(black, new Rectangle(0, 0, base.GraphicsDevice.Viewport.Width, base.GraphicsDevice.Viewport.Height), Color.White * 0.7f);
                spriteBatch.DrawString(scoreFont, AppResources.pause, new Vector2(base.GraphicsDevice.Viewport.Width / 2 - scoreFont.MeasureString(AppResources.pause).Length() / 2, 12), Color.White);
                spriteBatch.DrawString(scoreFont, AppResources.back, new Vector2(base.GraphicsDevice.Viewport.Width / 2 - scoreFont.MeasureString(AppResources.back).Length() / 2, 50), Color.White);
                spriteBatch.DrawString(scoreFont, AppResources.menu, new Vector2(base.GraphicsDevice.Viewport.Width / 2 - scoreFont.MeasureString(AppResources.menu).Length() / 2, 400), Color.White);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
        /// <summary>
        /// Restores the starting state from LoadContent and empties the car and glow lists. The
        /// accelerometer smoothing is left running.
        /// </summary>
        public void reset()
        {
            silnice1Pozice = new Vector2(0, 0);
            silnice2Pozice = new Vector2(0, silnice1Pozice.Y - silnice2.Height + 2);
            kanystrPozice = new Vector2(130, -30);
            fuelCount = 12;
            fuelTime = 4000;
            kanystrTime = 2000;

            time = random.Next(500, 2000);

            score = 0;
            cars.Clear();
            glowsEmpty.Clear();
            glows.Clear();
            playerCar.pozice.X = 200;
            playerCar.pozice.Y = 650;
            boom = false;
        }

        /// <summary>
        /// Keeps the larger of the stored and current score under bestScore. Example: stored 30 and
        /// score 25 leave 30. It is called on crash, empty tank, Menu and deactivation.
        /// </summary>
        public void saveScore()
        {
            IsolatedStorageSettings Settings = IsolatedStorageSettings.ApplicationSettings;
         
            // pokud jeste nemame bestScore, pridame jej
            if (!Settings.Contains("bestScore"))
            {
                Settings.Add("bestScore", score);
            }
            else
            {
                // pokud je ulozene skore mensi
                if ((int)Settings["bestScore"] < score)
                {
                    // ulozime nove skore
                    Settings["bestScore"] = score;
                }
            }

            // Save writes the settings to isolated storage.
            Settings.Save();
        }
    }
}
