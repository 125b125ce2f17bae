/*
 * Drives the whole game through a Phone and checks its screens, race rules, scoring and saved best
 * score. The tests set Play's private fields by reflection and step Play.Update in 100 ms frames,
 * so time-based rules are checked without real waiting. The accelerometer reports on its own
 * thread, so the tests sleep after each tilt change. All tests share one settings object, so a
 * test that checks the best score sets it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Devices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using No_Fuel;
using Xunit;

// OpenGL is used on the thread that made the window, one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// This is the same instance the game reads, because ApplicationSettings is created once per
    /// process, so values set here are what getBestScore returns.
    /// </summary>
    static IsolatedStorageSettings Settings = IsolatedStorageSettings.ApplicationSettings;

    // A traffic car placed by the test, through the game's own Car.
    static void AddCar(Phone phone, float x, float y)
    {
        Texture2D texture = phone.game.Content.Load<Texture2D>("Auto1");
        // Car is built by reflection from a texture, a position and 0.4, then added to Play's
        // private list of traffic so that the next Update moves it.
        object car = Activator.CreateInstance(typeof(Play).Assembly.GetType("No_Fuel.Car"), texture, new Vector2(x, y), 0.4);
        ((IList)Phone.Get(phone.play, "cars")).Add(car);
    }

    static Vector2 PlayerPosition(Phone phone)
    {
        return (Vector2)Phone.Get(Phone.Get(phone.play, "playerCar"), "pozice");
    }

    [Fact]
    public void StartsOnTheMainMenuWithAllContent()
    {
        using (Phone phone = new Phone())
        {
            Assert.Equal(phone.screens.mainMenu, phone.screens.getScreen());
            foreach (string name in new[] { "Auto1", "Auto2", "Auto3", "Auto4", "Auto5", "Auto6", "Silnice", "DilekUkazatele", "Nadrz", "glow", "IkonaBOOM", "black" })
                phone.game.Content.Load<Texture2D>(name);
            phone.game.Content.Load<SpriteFont>("ScoreFont");
        }
    }

    [Fact]
    public void RaceRules()
    {
        using (Phone phone = new Phone())
        {
            phone.StartRace();
            // The tank loses a segment every 4 s.
            phone.Race(4000);
            // Race(4000) is 40 frames of 100 ms; after them the tank still holds 12 segments, and
            // the 41st frame takes it to 11.
            Assert.Equal(12, Phone.Get(phone.play, "fuelCount"));
            phone.Race(100);
            Assert.Equal(11, Phone.Get(phone.play, "fuelCount"));

            // A canister refills one segment, and gives 25 points when the tank is full.
            Phone.Set(phone.play, "kanystrPozice", PlayerPosition(phone));
            // With the canister on the player, the next frame picks it up: the first pickup
            // refills the tank to 12, and the second, with a full tank, adds 25 points.
            phone.Race(100);
            Assert.Equal(12, Phone.Get(phone.play, "fuelCount"));
            Assert.Equal(0, phone.play.score);
            Phone.Set(phone.play, "kanystrPozice", PlayerPosition(phone));
            phone.Race(100);
            Assert.Equal(25, phone.play.score);

            // A car that passes the bottom edge scores one point, once.
            AddCar(phone, 45, 790);
            // Three frames move the car at y 790 past the bottom edge; a score of 25 + 1 = 26
            // shows it is counted once, and the race goes on.
            phone.Race(300);
            Assert.Equal(26, phone.play.score);
            Assert.Equal(phone.screens.play, phone.screens.getScreen());

            // Driven up the screen by tilting, the car picks up a canister where it now is.
            DesktopPhone.Tilt.Y = 0.4f;
            // The accelerometer posts readings from its own thread, so the sleep lets a reading
            // with the new tilt arrive before the race goes on.
            Thread.Sleep(300);
            phone.Race(1000);
            DesktopPhone.Tilt.Y = -0.6f;
            Thread.Sleep(300);
            Phone.Set(phone.play, "kanystrPozice", PlayerPosition(phone));
            phone.Race(100);
            // 26 + 25 = 51, so the canister placed at the moved car's new position was picked up.
            Assert.Equal(51, phone.play.score);
        }
    }

    [Fact]
    public void TiltingSteersTheCar()
    {
        using (Phone phone = new Phone())
        {
            phone.StartRace();
            phone.Race(100);
            float start = PlayerPosition(phone).X;

            // A change under 0.03 is sensor noise and does not move the car.
            DesktopPhone.Tilt.X = 0.02f;
            Thread.Sleep(300);
            phone.Race(100);
            Assert.Equal(start, PlayerPosition(phone).X);

            DesktopPhone.Tilt.X = 0.3f;
            Thread.Sleep(300);
            phone.Race(100);
            Assert.Equal(323, PlayerPosition(phone).X, 1f);
        }
    }

    [Fact]
    public void RaceEndsOnAnEmptyTankOrACrashAndKeepsTheBestScore()
    {
        using (Phone phone = new Phone())
        {
            Settings["bestScore"] = 50;
            phone.StartRace();
            phone.play.score = 10;
            Phone.Set(phone.play, "fuelCount", 1);
            // One segment lasts 4 s, so 41 frames empty the tank and end the race; a score of 10
            // is below the stored 50, so the best score stays at 50.
            phone.Race(4100);
            Assert.Equal(phone.screens.score, phone.screens.getScreen());
            Assert.Equal(50, Settings["bestScore"]);

            phone.play.reset();
            phone.StartRace();
            phone.play.score = 60;
            Vector2 player = PlayerPosition(phone);
            // A car 50 pixels above the player collides on the next frame; the score of 60 beats
            // 50 and is saved.
            AddCar(phone, player.X, player.Y - 50);
            phone.Race(100);
            Assert.Equal(phone.screens.score, phone.screens.getScreen());
            Assert.Equal(60, phone.game.Components.OfType<MainMenu>().Single().getBestScore());
        }
    }

    [Fact]
    public void ScoreScreenMenuStartsTheNextRaceFromTheBeginning()
    {
        using (Phone phone = new Phone())
        {
            phone.StartRace();
            phone.Race(100);
            phone.play.score = 5;
            phone.screens.setScreen(phone.screens.score);

            // The point 240, 410 falls on the MENU label drawn at 400, and 240, 260 then falls on
            // PLAY at 250 in the main menu.
            phone.Tap(240, 410);
            Assert.Equal(phone.screens.mainMenu, phone.screens.getScreen());
            phone.Tap(240, 260);
            Assert.Equal(phone.screens.play, phone.screens.getScreen());
            Assert.Equal(0, phone.play.score);
            Assert.Equal(12, Phone.Get(phone.play, "fuelCount"));
        }
    }

    [Fact]
    public void BackPausesAndResumesAndPauseMenuSavesAndResets()
    {
        using (Phone phone = new Phone())
        {
            Settings["bestScore"] = 0;
            phone.Tap(240, 260);
            phone.Back();
            Assert.Equal(phone.screens.pause, phone.screens.getScreen());
            phone.Back();
            Assert.Equal(phone.screens.play, phone.screens.getScreen());
            // The third Back pauses again, and the tap at 410 then hits a pause-menu label that
            // saves the score, resets the race and returns to the menu.
            phone.Back();

            phone.play.score = 7;
            phone.Tap(240, 410);
            Assert.Equal(phone.screens.mainMenu, phone.screens.getScreen());
            Assert.Equal(7, Settings["bestScore"]);
            Assert.Equal(0, phone.play.score);
        }
    }

    [Fact]
    public void LosingFocusInARaceSavesAndPauses()
    {
        using (Phone phone = new Phone())
        {
            Settings["bestScore"] = 0;
            phone.StartRace();
            phone.play.score = 9;
            // OnDeactivated is protected in Game, so it is invoked by reflection to act as the app
            // losing focus.
            typeof(Game).GetMethod("OnDeactivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(phone.game, new object[] { phone.game, EventArgs.Empty });
            Assert.Equal(phone.screens.pause, phone.screens.getScreen());
            Assert.Equal(9, Settings["bestScore"]);
        }
    }

    [Fact]
    public void AboutOpensAndBackReturnsToTheMenu()
    {
        using (Phone phone = new Phone())
        {
            phone.Tap(240, 360);
            Assert.Equal(phone.screens.about, phone.screens.getScreen());
            phone.Back();
            Assert.Equal(phone.screens.mainMenu, phone.screens.getScreen());
            // The same press does not also close the game from the menu.
            phone.Frame();
            Assert.False(phone.exited);
        }
    }

    [Fact]
    public void BackOnTheMainMenuEndsTheGame()
    {
        using (Phone phone = new Phone())
        {
            phone.Back();
            Assert.True(phone.exited);
        }
    }

    [Fact]
    public void RemoveIfRemovesAdjacentMatches()
    {
        List<int> list = new List<int> { 1, 2, 2, 3, 2 };
        // The matches at indexes 1 and 2 check that removing one match does not skip the element
        // right after it.
        list.RemoveIf(x => x == 2);
        Assert.Equal(new[] { 1, 3 }, list);
    }
}
