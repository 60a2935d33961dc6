// Stand-in for the XNA Framework's graphics (Microsoft.Xna.Framework.Graphics): textures are
// System.Drawing bitmaps, and a SpriteBatch draws them straight into the back buffer that the
// window of Game.Run shows. Only the members that the game calls are here.
using System.Drawing;
using System.IO;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        internal Bitmap BackBuffer;

        public void Clear(Color color)
        {
            using (System.Drawing.Graphics canvas = System.Drawing.Graphics.FromImage(BackBuffer))
            {
                canvas.Clear(color.Value);
            }
        }
    }

    public class Texture2D
    {
        internal readonly Bitmap Image;

        private Texture2D(Bitmap image)
        {
            Image = image;
        }

        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            // The copy no longer needs the stream, which the caller closes.
            using (Bitmap loaded = new Bitmap(stream))
            {
                return new Texture2D(new Bitmap(loaded));
            }
        }
    }

    public class SpriteFont
    {
        internal readonly Font Font;

        internal SpriteFont(Font font)
        {
            Font = font;
        }
    }

    public class SpriteBatch
    {
        private readonly GraphicsDevice device;
        private System.Drawing.Graphics canvas;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
            canvas = System.Drawing.Graphics.FromImage(device.BackBuffer);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            canvas.DrawImage(texture.Image, position.X, position.Y, texture.Image.Width, texture.Image.Height);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color.Value))
            {
                canvas.DrawString(text, spriteFont.Font, brush, position.X, position.Y);
            }
        }

        public void End()
        {
            canvas.Dispose();
            canvas = null;
        }
    }
}
