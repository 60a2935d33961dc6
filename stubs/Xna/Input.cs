// Stand-in for the XNA Framework's input (Microsoft.Xna.Framework.Input): the keyboard is the
// keys held down in the window of Game.Run, and there is no game pad, so its buttons are always
// released. Only the members that the game calls are here.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The values are the virtual-key codes, as in XNA and WinForms.
    /// </summary>
    public enum Keys
    {
        Space = 32,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        I = 73
    }

    public struct KeyboardState
    {
        private readonly HashSet<Keys> held;

        internal KeyboardState(HashSet<Keys> held)
        {
            this.held = held;
        }

        public bool IsKeyDown(Keys key)
        {
            return held.Contains(key);
        }

        public bool IsKeyUp(Keys key)
        {
            return !held.Contains(key);
        }
    }

    public static class Keyboard
    {
        private static readonly HashSet<Keys> held = new HashSet<Keys>();

        public static KeyboardState GetState()
        {
            lock (held)
            {
                return new KeyboardState(new HashSet<Keys>(held));
            }
        }

        internal static void Hold(Keys key, bool down)
        {
            lock (held)
            {
                if (down)
                {
                    held.Add(key);
                }
                else
                {
                    held.Remove(key);
                }
            }
        }
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState Back { get; }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }
}
