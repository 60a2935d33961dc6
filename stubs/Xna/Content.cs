// Stand-in for the XNA Framework's content pipeline (Microsoft.Xna.Framework.Content): it loads
// a SpriteFont from its .spritefont description (FontName, Size) as a System.Drawing font,
// instead of from a compiled .xnb file. Only the members that the game calls are here.
using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public string RootDirectory { get; set; }

        public T Load<T>(string assetName)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory, assetName + ".spritefont");
            XElement asset = XDocument.Load(file).Root.Element("Asset");
            Font font = new Font((string)asset.Element("FontName"), (float)asset.Element("Size"));
            return (T)(object)new SpriteFont(font);
        }
    }
}
