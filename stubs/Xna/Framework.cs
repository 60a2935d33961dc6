// Stand-in for the XNA Framework (Microsoft.Xna.Framework), which is not available here. It is
// not XNA: Run opens a plain WinForms window and draws into it with System.Drawing, so that the
// game's own code runs and can be seen. Only the members that the game calls are here.
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        private Form window;

        public ContentManager Content { get; } = new ContentManager();

        public GraphicsDevice GraphicsDevice { get; internal set; }

        /// <summary>
        /// Initializes the game, then runs Update and Draw about 60 times a second in a window of
        /// the back-buffer size on the calling thread, until the window closes or Exit is called.
        /// </summary>
        public void Run()
        {
            Initialize();
            using (window = new Form())
            using (Timer frame = new Timer())
            {
                window.ClientSize = GraphicsDevice.BackBuffer.Size;
                window.FormBorderStyle = FormBorderStyle.FixedSingle;
                window.Paint += (sender, e) => e.Graphics.DrawImageUnscaled(GraphicsDevice.BackBuffer, 0, 0);
                window.KeyDown += (sender, e) => Keyboard.Hold((Input.Keys)e.KeyCode, true);
                window.KeyUp += (sender, e) => Keyboard.Hold((Input.Keys)e.KeyCode, false);
                frame.Interval = 16;
                frame.Tick += (sender, e) =>
                {
                    Update(new GameTime());
                    Draw(new GameTime());
                    window.Invalidate();
                };
                frame.Start();
                Application.Run(window);
            }
            UnloadContent();
        }

        public void Exit()
        {
            if (window != null)
            {
                window.Close();
            }
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            GraphicsDevice.BackBuffer.Dispose();
        }
    }

    public class GraphicsDeviceManager
    {
        private readonly Game game;

        public int PreferredBackBufferWidth { get; set; } = 800;

        public int PreferredBackBufferHeight { get; set; } = 480;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.GraphicsDevice = new GraphicsDevice();
            ApplyChanges();
        }

        public void ApplyChanges()
        {
            game.GraphicsDevice.BackBuffer = new System.Drawing.Bitmap(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }

    public class GameTime
    {
    }

    public enum PlayerIndex
    {
        One
    }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Color
    {
        internal readonly System.Drawing.Color Value;

        private Color(System.Drawing.Color value)
        {
            Value = value;
        }

        public static Color White => new Color(System.Drawing.Color.White);

        public static Color Black => new Color(System.Drawing.Color.Black);

        public static Color CornflowerBlue => new Color(System.Drawing.Color.CornflowerBlue);
    }
}
