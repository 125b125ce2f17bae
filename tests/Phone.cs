using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Devices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using No_Fuel;

/// <summary>
/// The game as Program starts it, set up by one frame and then driven through its own components.
/// </summary>
sealed class Phone : IDisposable
{
    [DllImport("libSDL2-2.0.so.0")]
    static extern void SDL_PumpEvents();

    public readonly Game1 game = new Game1();
    public readonly ScreenManager screens;
    public readonly Play play;
    public bool exited;

    public Phone()
    {
        DesktopPhone.Tilt = new Vector3(0, -0.6f, 0);
        game.Components.Add(new DesktopPhone(game));
        // One Update for each frame, however long the test takes between frames.
        game.IsFixedTimeStep = false;
        game.Exiting += (sender, e) => exited = true;
        game.RunOneFrame();
        screens = game.screenManager;
        play = game.Components.OfType<Play>().Single();
    }

    /// <summary>
    /// One frame as the game's loop runs it: SDL pumps its events, which sets the Back key, then the game ticks.
    /// </summary>
    public void Frame()
    {
        SDL_PumpEvents();
        game.RunOneFrame();
    }

    public void Tap(int x, int y)
    {
        DesktopPhone.Touch(TouchLocationState.Pressed, new Vector2(x, y));
        DesktopPhone.Touch(TouchLocationState.Released, new Vector2(x, y));
        Frame();
    }

    public void Back()
    {
        DesktopPhone.Back(true);
        Frame();
    }

    /// <summary>
    /// Starts a race, once the accelerometer reads the phone at rest, with no traffic and no new
    /// canister but what the test places.
    /// </summary>
    public void StartRace()
    {
        AccelometerInput accInput = (AccelometerInput)Get(play, "accInput");
        SpinWait.SpinUntil(() => accInput.Value.Y != 0, 5000);
        screens.setScreen(screens.play);
        Set(play, "time", 1e9);
        Set(play, "kanystrTime", 1e9);
    }

    /// <summary>
    /// Races on for the given time in frames of 100 ms.
    /// </summary>
    public void Race(int milliseconds)
    {
        for (int t = 0; t < milliseconds; t += 100)
            play.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100)));
    }

    public static object Get(object o, string field)
    {
        return o.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    public void Dispose()
    {
        game.Dispose();
    }
}
