// Stand-in for the phone's hardware on a desktop: a game component that, in each Update, maps the
// left mouse button to a finger on the touch screen, Esc to the phone's Back key and the arrow keys
// to tilting the phone. Touch, Back and Tilt are static, so that tests can call them directly.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Devices
{
    public class DesktopPhone : GameComponent
    {
        // The SDL that MonoGame ships and has loaded.
        const string sdl = "libSDL2-2.0.so.0";

        [DllImport(sdl)]
        static extern uint SDL_GetMouseState(out int x, out int y);
        [DllImport(sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(sdl)]
        static extern void SDL_AddEventWatch(EventWatch watch, IntPtr userdata);

        delegate int EventWatch(IntPtr userdata, IntPtr sdlEvent);

        // A click or a key press that goes down and up between two frames leaves no trace in the
        // state that SDL and MonoGame report, so SDL's events are watched for the left mouse button
        // going down (SDL_MOUSEBUTTONDOWN, button 1) and for Esc going down (SDL_KEYDOWN, no repeat).
        static readonly EventWatch watch = delegate (IntPtr userdata, IntPtr sdlEvent)
        {
            int type = Marshal.ReadInt32(sdlEvent);
            if (type == 0x401 && Marshal.ReadByte(sdlEvent, 16) == 1)
                clicked = true;
            if (type == 0x300 && Marshal.ReadInt32(sdlEvent, 20) == 27 && Marshal.ReadByte(sdlEvent, 13) == 0)
                escPressed = true;
            return 0;
        };
        static bool clicked, escPressed;

        // TouchPanel.AddEvent is MonoGame's only way in to the touch panel, and it is internal.
        static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
        static IntPtr joystick;

        // At rest the phone is held at the angle that the game reads as neutral.
        public static Vector3 Tilt = new Vector3(0, -0.6f, 0);

        bool mouseDown;

        public DesktopPhone(Game game)
            : base(game)
        {
            // A virtual game controller (type 1) whose button 4 is its back button, the only way in
            // to MonoGame's GamePad. Its window must exist by now.
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 0, 5, 0));
            SDL_AddEventWatch(watch, IntPtr.Zero);
        }

        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 0, state, position });
        }

        /// <summary>
        /// Sets the Back key; SDL reads it when it next pumps its events, at the start of the next frame.
        /// </summary>
        public static void Back(bool pressed)
        {
            SDL_JoystickSetVirtualButton(joystick, 4, (byte)(pressed ? 1 : 0));
        }

        public override void Update(GameTime gameTime)
        {
            int x, y;
            bool down = (SDL_GetMouseState(out x, out y) & 1) != 0;
            bool pressed = !mouseDown && (down || clicked);
            if (pressed)
                Touch(TouchLocationState.Pressed, new Vector2(x, y));
            else if (down)
                Touch(TouchLocationState.Moved, new Vector2(x, y));
            if (!down && (mouseDown || pressed))
                Touch(TouchLocationState.Released, new Vector2(x, y));
            mouseDown = down;
            clicked = false;

            KeyboardState keys = Keyboard.GetState();
            // Back is pressed for exactly one frame per key press, as on the phone: it is let go as
            // soon as the game has read it pressed.
            if (escPressed)
                Back(true);
            else if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Back(false);
            escPressed = false;

            // The phone stays tilted sideways when the key is let go, and comes back level forwards.
            float krok = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (keys.IsKeyDown(Keys.Left))
                Tilt.X = Math.Max(-0.5f, Tilt.X - krok);
            if (keys.IsKeyDown(Keys.Right))
                Tilt.X = Math.Min(0.5f, Tilt.X + krok);
            Tilt.Y = keys.IsKeyDown(Keys.Up) ? -0.2f : keys.IsKeyDown(Keys.Down) ? -1.0f : -0.6f;

            base.Update(gameTime);
        }
    }
}
