using System;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace BravaTor
{
    /// <summary>
    /// Loads the tile list and the level scripts that the rest of Game1 reads.
    /// </summary>
    public partial class Game1
    {
        /// <summary>
        /// Tiles.rcs holds one tile a line as "name,image,enterable,damage". Each line fills the
        /// next column of Tiles (rows 0 to 3), and textures gets the image from the tiles folder
        /// at the same index.
        /// </summary>
        public void InitTiles(String TileData)
        {
            String[] Zeilen = DeleteFromArray(TileData.Split(new char[] { '\r', '\n' }), "");
            Int32 i = 0;
            foreach (String Zeile in Zeilen)
            {
                String[] Werte = Zeile.Split(new char[] { ',' });
                for (Int32 a = 0; a < 4; a++)
                {
                    Tiles[a, i] = Werte[a];
                }
                using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/" + Werte[1], FileMode.Open))
                {
                    textures[i] = Texture2D.FromStream(GraphicsDevice, stream);
                }
                i++;
            }
        }

        /// <summary>
        /// Reads levels/levelname.rcs. As in index.rcs, a marker line switches the mode and its end
        /// marker resets it. (alias) lines "key=tilename" fill LevelTileAlpha, (script) lines
        /// "key=command" fill curLevel, split at the first '='. (var) lines "name=value" or
        /// "name=value=image" fill LvlVar; an image makes the variable an inventory item. A name
        /// that LvlVar already holds keeps its value, so values carry from level to level.
        /// </summary>
        public void InitCurLevelscript(String levelname)
        {
            String[] Zeilen = DeleteFromArray(ReadFile("levels/" + levelname + ".rcs").Split(new char[] { '\r', '\n' }), "");
            Int32 modus = 0;
            Int32 a = 0;
            Int32 s = 0;
            foreach (String Zeile in Zeilen)
            {
                if (Zeile == "(alias)")
                {
                    modus = 1;
                }
                else if (Zeile == "(script)")
                {
                    modus = 2;
                }
                else if (Zeile == "(var)")
                {
                    modus = 3;
                }
                else if (Zeile == "(endalias)" || Zeile == "(endscript)" || Zeile == "(endvar)")
                {
                    modus = 0;
                }
                else if (modus == 1)
                {
                    Int32 gleich = Zeile.IndexOf('=');
                    LevelTileAlpha[0, a] = Zeile.Substring(0, gleich);
                    LevelTileAlpha[1, a] = Zeile.Substring(gleich + 1);
                    a++;
                }
                else if (modus == 2)
                {
                    Int32 gleich = Zeile.IndexOf('=');
                    curLevel[0, s] = Zeile.Substring(0, gleich);
                    curLevel[1, s] = Zeile.Substring(gleich + 1);
                    s++;
                }
                else if (modus == 3)
                {
                    String[] Werte = Zeile.Split(new char[] { '=' });
                    Int32 v = 0;
                    while (LvlVar[0, v] != null && LvlVar[0, v] != Werte[0])
                    {
                        v++;
                    }
                    if (LvlVar[0, v] == null)
                    {
                        LvlVar[0, v] = Werte[0];
                        LvlVar[1, v] = Werte[1];
                        if (Werte.Length > 2)
                        {
                            LvlVar[3, v] = Werte[2];
                            LvlVar[4, v] = "item";
                        }
                    }
                }
            }
        }
    }
}
