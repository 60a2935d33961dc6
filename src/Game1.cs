/*
 * Runs a tile-based role-playing game on XNA whose game index, tile list, levels, scripts, images
 * and sounds are read from a fixed folder on disk. The constructor parses index.rcs into BaseData
 * and GlobalVar and quits when the game needs a newer Version. LoadContent then passes Tiles.rcs
 * to InitTiles, builds the cell grid of the start level and hands its name to InitCurLevelscript.
 * Each Update moves the player one 32-pixel cell when CheckEnterable allows, runs the new cell's
 * script entries through FuehreAktionAus and subtracts tile damage. Scripts change life points and
 * level variables, play MP3 sound, show or queue dialogs and open other levels, which
 * LadeNeuesLevel rebuilds from scratch. Draw repaints the whole map each frame, then the player,
 * the dialog box and the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using NAudio.Wave;
using MessageBox = System.Windows.Forms.MessageBox;
using Ionic.Zip;

namespace BravaTor
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Compared as a number with the version section of index.rcs in the constructor.
        /// </summary>
        private const String Version = "0.4";
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// One image per facing; Draw picks one by Richtung: 1 up, 2 down, 3 left, 4 right.
        /// </summary>
        Texture2D PlayerUP;
        Texture2D PlayerDOWN;
        Texture2D PlayerRIGHT;
        Texture2D PlayerLEFT;
        Texture2D DialogBase;
        SpriteFont DialogFont;
        SpriteFont GrossFont;
        /// <summary>
        /// Replaced each time a dialog opens and drawn left of the dialog text.
        /// </summary>
        Texture2D avatar;
        Texture2D InventarBase;
        Texture2D CurItemTile;
        /// <summary>
        /// Uses the same column index as LvlVar; RendereItems fills a slot the first time that item
        /// is listed, and nothing here clears it.
        /// </summary>
        Texture2D[] ItemTiles = new Texture2D[100];
        /// <summary>
        /// Raw text of the current level; BaueAuf splits it again on every frame.
        /// </summary>
        String FirstLevel = null;
        /// <summary>
        /// Indexed [row, column], that is [y, x], and holds the raw cell strings of the level.
        /// </summary>
        String[,] LvLKolMaPublic = null;
        /// <summary>
        /// Row 0 holds a tile key found in the level file and row 1 the tile name it stands for.
        /// GetFromListString and GetFromListIndex search only the first 100 columns.
        /// </summary>
        String[,] LevelTileAlpha = new String[2, 100];
        /// <summary>
        /// Set by the arrow keys and put back to 1 (up) by RESETVAR.
        /// </summary>
        Int32 Richtung = 1;
        /// <summary>
        /// PosX and PosY are the player's pixel offset and AbsPosX and AbsPosY its cell; Update
        /// changes them together by 32 pixels per cell and RESETVAR zeroes all four, so PosX stays
        /// 32 times AbsPosX.
        /// </summary>
        Int32 PosX = 0;
        Int32 PosY = 0;
        Int32 AbsPosX = 0;
        Int32 AbsPosY = 0;
        /// <summary>
        /// 1 while a dialog is on screen; it blocks movement and a Space press sets it back to 0.
        /// </summary>
        Int32 FlagDialog = 0;
        String Text = "";
        /// <summary>
        /// Life points; starts at 100 and is set back to 100 when damage takes it to zero or below.
        /// </summary>
        Int32 Lebenspunkte = 100;
        /// <summary>
        /// Name of the start level; ZieheSchadenAb reloads it on death and LadeNeuesLevel does not
        /// change it.
        /// </summary>
        String safepoint = null;
        //Tileset start
        Texture2D[] textures = new Texture2D[100];
        Int32 Invent = 0;
        //Tilset end
        //Var start
        String[,] BaseData = new String[2, 20];
        /// <summary>
        /// Row 0 is the tile name, row 2 the enterable flag read by CheckEnterable and row 3 the
        /// damage read by ZieheSchadenAb.
        /// </summary>
        String[,] Tiles = new String[4, 100];
        /// <summary>
        /// Row 0 is a key tested with Contains against the entered cell value and row 1 the command
        /// run for it.
        /// </summary>
        String[,] curLevel = new String[2, 100];
        /// <summary>
        /// Name and value pairs from the global section of index.rcs; RESETVAR does not clear it.
        /// </summary>
        String[,] GlobalVar = new String[2, 100];
        /// <summary>
        /// Row 0 is a variable name and row 1 its value; RendereItems treats a column with a
        /// non-null row 4 as an item whose image file is in row 3. RESETVAR does not clear it, so
        /// values carry over between levels.
        /// </summary>
        String[,] LvlVar = new String[5, 100];
        /// <summary>
        /// Dialog commands waiting while another dialog is open; PosDialogW is the write index and
        /// PosDialog the read index, and Update sets both back to 0 once the slot at PosDialog is
        /// empty.
        /// </summary>
        String[] nextdialog = new String[30];
        Int32 PosDialog = 0;
        Int32 PosDialogW = 0;
        /// <summary>
        /// The arrow keys act only while this is -1; nothing here changes it.
        /// </summary>
        Int32 description = -1;

        KeyboardState kbOld = Keyboard.GetState();
        /// <summary>
        /// Step throttle shared by all four directions: pressed is set after a move and wait counts
        /// the following frames in which an arrow key is held.
        /// </summary>
        Int32 pressed = 0;
        Int32 wait = 0;
        /// <summary>
        /// The device plays mainOutputStream, which is the same WaveChannel32 that
        /// CreateInputStream stores in volumeStream; CloseWaveOut closes both and disposes the
        /// device.
        /// </summary>
        IWavePlayer waveOutDevice;
        WaveStream mainOutputStream;
        WaveChannel32 volumeStream;
        //Var end

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // index.rcs is read here, before any content is loaded, so a game needing a newer
            // version quits before the window is used.
            GetBaseData(ReadFile("index.rcs"));
            if (Convert.ToDouble(Version) < Convert.ToDouble(BaseData[1,0]))
            {
                MessageBox.Show("Your version is to old to start this game. Please Update.");
                Environment.Exit(0);
            }
        }

        public void GetBaseData(string BData)
        {
            // Splitting on both \r and \n leaves empty strings between the two characters of each
            // line break and for blank lines; DeleteFromArray removes them all.
            String[] TmpArrayBase = BData.Split(new char[] { '\r', '\n' });
            String[] RestBaseData = DeleteFromArray(TmpArrayBase, "");
            Int32 i = 0;
            Int32 a = 0;
            BaseData[0, 0] = ("version");
            BaseData[0, 1] = ("title");
            BaseData[0, 2] = ("description");
            BaseData[0, 3] = ("startfile");
            // A marker line sets the section number i and the blocks below append only lines that
            // are not markers, so marker text itself is never stored. Several lines in one section
            // are joined without a separator, so title lines "My" and "Game" give "MyGame".
            // Appending works from null because BaseData is freshly created before each parse.
            foreach (String CurLine in RestBaseData)
            {
                if (CurLine == ("(version)"))
                {
                    i = 1;
                }

                if (CurLine == ("(endversion)"))
                {
                    i = 0;
                }

                if (CurLine == ("(title)"))
                {
                    i = 2;
                }

                if (CurLine == ("(endtitle)"))
                {
                    i = 0;
                }

                if (CurLine == ("(description)"))
                {
                    i = 3;
                }

                if (CurLine == ("(enddescription)"))
                {
                    i = 0;
                }


                if (CurLine == ("(startfile)"))
                {
                    i = 4;
                }

                if (CurLine == ("(endstartfile)"))
                {
                    i = 0;
                }

                if (CurLine == ("(global)"))
                {
                    i = 5;
                }

                if (CurLine == ("(endglobal)"))
                {
                    i = 0;
                }

                if (i == 1)
                {
                    if (!CurLine.Contains("(version)") && !CurLine.Contains("(endversion)"))
                    {
                        BaseData[1, 0] += CurLine; 
                    }
                }

                if (i == 2)
                {
                    if (!CurLine.Contains("(title)") && !CurLine.Contains("(endtitle)"))
                    {
                        BaseData[1, 1] += CurLine;
                    }
                }

                if (i == 3)
                {
                    if (!CurLine.Contains("(description)") && !CurLine.Contains("(enddescription)"))
                    {
                        BaseData[1, 2] += CurLine;
                    }
                }

                if (i == 4)
                {
                    if (!CurLine.Contains("(startfile)") && !CurLine.Contains("(endstartfile)"))
                    {
                        BaseData[1, 3] += CurLine;
                    }
                }

                if (i == 5)
                {
                    if (!CurLine.Contains("(global)") && !CurLine.Contains("(endglobal)"))
                    {
                        // A global line needs an '='; only the text between the first and a second
                        // '=' is kept, so "a=b=c" stores name a and value b. Entries fill columns
                        // from 0 on each parse, so reparsing writes over the same slots.
                        String[] TmpArrayGlob = CurLine.Split(new char[] { '=' });
                        GlobalVar[0, a] = TmpArrayGlob[0];
                        GlobalVar[1, a] = TmpArrayGlob[1];
                        a++;
                    }
                }
            }
        }

        /// <summary>
        /// Two passes: the first counts the kept elements to size the result, the second copies
        /// them in order. Example: {"a", "", "b"} with remove "" gives {"a", "b"}.
        /// </summary>
        public String[] DeleteFromArray(String[] array, String remove)
        {
            Int32 newlength = array.Length;
            foreach (var t in array)
                if (t == remove) newlength--;

            String[] newarray = new String[newlength];
            Int32 j = 0;
            foreach (var t in array)
                if (t != remove)
                {
                    newarray[j] = t;
                    j++;
                }
            return newarray;
        }

        protected override void Initialize()
        {
            // 1024 by 768 pixels fits 32 columns and 24 rows of 32-pixel tiles; the dialog and
            // inventory panels are drawn from y 512 down.
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            graphics.ApplyChanges();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Same order as LadeNeuesLevel: the tile list, then the grid of the level, then its
            // script, so the grid and scripts exist before the first Update.
            InitTiles(ReadFile("Tiles.rcs"));
            FirstLevel = ReadFile("levels/"+BaseData[1,3]+".lvl");
            BaueKollisionAuf(FirstLevel);
            InitCurLevelscript(BaseData[1,3]);
            // The start level becomes the point to return to on death.
            safepoint = BaseData[1,3];
            // Each image is opened from the fixed tiles folder; FileMode.Open throws if the file
            // is missing, and the using block closes the stream once the texture is built.
            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/PlayerUp.png", FileMode.Open))
            {
                PlayerUP = Texture2D.FromStream(GraphicsDevice, stream);
            }

            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/PlayerDown.png", FileMode.Open))
            {
                PlayerDOWN = Texture2D.FromStream(GraphicsDevice, stream);
            }

            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/PlayerLeft.png", FileMode.Open))
            {
                PlayerLEFT = Texture2D.FromStream(GraphicsDevice, stream);
            }

            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/PlayerRight.png", FileMode.Open))
            {
                PlayerRIGHT = Texture2D.FromStream(GraphicsDevice, stream);
            }

            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/Dialogbase.png", FileMode.Open))
            {
                DialogBase = Texture2D.FromStream(GraphicsDevice, stream);
            }

            using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/Inventbase.png", FileMode.Open))
            {
                InventarBase = Texture2D.FromStream(GraphicsDevice, stream);
            }
            // Fonts come from the content pipeline under the Content root set in the constructor.
            DialogFont = this.Content.Load<SpriteFont>("Sprites//Normaltext");

            GrossFont = this.Content.Load<SpriteFont>("Sprites//grosstext");
        }


        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Splits the level text into rows on line breaks and into cells on commas. The width is
        /// taken from the first non-empty row, so a longer later row runs past the array and a
        /// shorter one leaves null cells. Example: "1,2,3" and "4,5,6" give a 2 by 3 grid where
        /// [1,0] is "4". Empty level text has no first row and throws.
        /// </summary>
        public void BaueKollisionAuf(String levelstring)
        {
            String[,] arrLevelErg;
            String[] Saetze = levelstring.Split(new char[] { '\r', '\n' });
            Saetze = DeleteFromArray(Saetze, "");
            Int32 y = Saetze.Length;
            Int32 x = Saetze[0].Split(new char[] { ',' }).Length;
            arrLevelErg = new String[y, x];
            Int32 i = 0;
            Int32 a = 0;
            foreach (String Satz in Saetze)
            {
                String[] tmpArray = Satz.Split(new char[] { ',' });
                foreach (String CurZahl in tmpArray)
                {
                    arrLevelErg[i, a] = CurZahl;
                    a++;
                }
                i++;
                a = 0;
            }
            LvLKolMaPublic = arrLevelErg;
        }

        /// <summary>
        /// The foreach only serves as a counter: i advances while Wert is not empty and below 100,
        /// so row 0 columns 0 to 99 are searched. No match or an empty Wert returns 0, so BaueAuf
        /// then draws textures[0].
        /// </summary>
        public Int32 GetFromTilelist(String Wert)
        {
            Int32 i = 0;
            foreach (String gettile in Tiles)
            {
                if (Wert != "" && i < 100)
                {
                    if (Tiles[0, i] == Wert)
                    {
                        return i;
                    }
                    i = i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same search as GetFromListString but returns the column; columns 0 to 99 are tested and
        /// -1 comes back when none matches or Wert is empty.
        /// </summary>
        public Int32 GetFromListIndex(String Wert)
        {
            Int32 i = 0;
            foreach (String gettile in LevelTileAlpha)
            {
                if (Wert != "")
                {
                    if (LevelTileAlpha[0, i] == Wert)
                    {
                        return i;
                    }
                }
                if (i < 99)
                {
                    i = i + 1;
                }
                else
                {
                    return -1;
                }
            }
            return -1;
        }

        public String ReadFile(String Filename)
        {
            // Every game file is read from the fixed temp folder; File.ReadAllText throws if it is
            // missing.
            Filename = "C:/TorbeToRPG/temp/"+Filename;
            String content = File.ReadAllText(Filename);
            return content;
        }

        public Boolean CheckEnterable(Int32 PositionX, Int32 PositionY)
        {
            // The cell is read as [y, x]; the increments only change the local parameter copies
            // after the read.
            String Material = LvLKolMaPublic[PositionY++, PositionX++];
            Boolean enterable = false;
            Int32 i = 0;
            // A cell value listed as a key in LevelTileAlpha is replaced by its tile name; any
            // other value is used as the tile name directly.
            String TileName = GetFromListString(Material);
            if (TileName != null)
            {
                Material = TileName;
            }
            while (i < 100)
            {
                if (Tiles[0, i] == Material)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any case and gives false for
                    // null; a tile missing from the list leaves enterable false, so the move is
                    // refused.
                    enterable = Convert.ToBoolean(Tiles[2, i]);
                    break;
                }
                i += 1;
            }
            return enterable;
        }

        /// <summary>
        /// Returns row 1 of the first column whose row 0 equals Wert, searching columns 0 to 99; no
        /// match or an empty Wert gives null. Example: key "g" listed with name "grass" makes "g"
        /// return "grass".
        /// </summary>
        public String GetFromListString(String Wert)
        {
            Int32 i = 0;
            String erg = null;
            foreach (String gettile in LevelTileAlpha)
            {
                if (Wert != "")
                {
                    if (LevelTileAlpha[0, i] == Wert)
                    {
                        return LevelTileAlpha[1, i];
                    }
                }
                if (i < 99)
                {
                    i = i + 1;
                }
                else
                {
                    return erg;
                }
            }
            return erg;
        }

        /// <summary>
        /// Runs every script entry of the current level whose key contains the cell value. The kind
        /// of command is chosen by its prefix, and an entry with none of them is an assignment.
        /// "open", also as the command of an if, returns at once, because loading a new level
        /// replaces curLevel while it is still being looped over.
        /// </summary>
        public void FuehreAktionAus(Int32 PositionX, Int32 PositionY)
        {
            // The key test is Contains, so an entry with key "12" runs for cells "1", "2" and
            // "12". Only columns 0 to 98 of curLevel are scanned.
            String CellKey = LvLKolMaPublic[PositionY++, PositionX++];
            int i = 0;
            int u = 0;            
            String[] tmp;
            String[] endArray;
            String[] Condition;
            while (i < 99) 
            {      
            if (curLevel[0,i] != null)
            {
            if (curLevel[0, i].Contains(CellKey))
            {
                if (curLevel[1, i].StartsWith("LP-", StringComparison.Ordinal))
                {
                    // "LP-5" splits on '-' into "LP" and "5", taking 5 life points away.
                    tmp = curLevel[1, i].Split(new char[] { '-' });
                    Lebenspunkte -= Convert.ToInt32(tmp[1]);
                }
                else if (curLevel[1, i].StartsWith("LP+", StringComparison.Ordinal))
                {
                    // "LP+5" splits on '+' into "LP" and "5", adding 5 life points.
                    tmp = curLevel[1, i].Split(new char[] { '+' });
                    Lebenspunkte += Convert.ToInt32(tmp[1]);
                }
                else if (curLevel[1, i].StartsWith("(if ", StringComparison.Ordinal))
                {
                    u = 0;
                    // The format is "(if name=value)command"; the text after "(if " is split at
                    // ')' so endArray[0] is the condition.
                    String Vartmp = curLevel[1, i].Substring(4);
                    endArray = Vartmp.Split(new Char[] {')'});
                    Vartmp = endArray[0];
                    Int32 ConditionLength = endArray[0].Length;
                    // Skips the condition and its closing ')'. For "(if a=1)open x", Vartmp is
                    // "a=1)open x", ConditionLength is 3, and FuehrAus is "open x".
                    String FuehrAus = curLevel[1, i].Substring(4).Substring(ConditionLength+1);
                    Condition = endArray[0].Split(new Char[] { '=' });
                    int j = 0;

                    // Looks for the first level variable whose name contains the condition's name;
                    // if none does, u stays 0 and column 0 is tested.
                    while(j < 100)
                    {
                        if (LvlVar[0,j] != null && LvlVar[0,j].Contains(Condition[0]))
                        {
                            u = j;
                            break;
                        }
                        j++;
                    }

                    // The value test is also Contains, so a variable holding "10" satisfies a
                    // condition asking for "1".
                    if (LvlVar[1, u].Contains(Condition[1]))
                    {
                        FuehreStringAus(FuehrAus);
                        if (FuehrAus.StartsWith("open ", StringComparison.Ordinal))
                        {
                            return;
                        }
                    }
                }
                else if (curLevel[1, i].StartsWith("open ", StringComparison.Ordinal))
                {
                    String fnameopen = curLevel[1, i].Substring(5);
                    LadeNeuesLevel(fnameopen);
                    return;
                }
                else if (curLevel[1, i].StartsWith("play ", StringComparison.Ordinal))
                {
                    // Stopping and closing the previous sound first means only one sound plays at
                    // a time; a file name not ending in .mp3 makes CreateInputStream throw.
                    String fnameplay = curLevel[1, i].Remove(0, 5);
                    CloseWaveOut();
                    waveOutDevice = new WaveOut();
                    mainOutputStream = CreateInputStream("C:/TorbeToRPG/temp/sound/"+ fnameplay);
                    waveOutDevice.Init(mainOutputStream);
                    waveOutDevice.Play();
                }
                else if (curLevel[1, i].StartsWith("(Dialog)", StringComparison.Ordinal))
                {
                    // The format is "(Dialog)" then text, '|', the avatar file name and 11 more
                    // characters that are cut off; "-n" marks a line break. Example:
                    // "(Dialog)Hi-nthere|face.png" plus the 11 trailing characters shows "Hi", a
                    // new line, "there" with face.png.
                    if (FlagDialog == 0)
                    {
                        FlagDialog = 1;
                        String Tmpstring = curLevel[1, i].Remove(0, 8);
                        Tmpstring = Tmpstring.Remove(Tmpstring.Length - 11);
                        Tmpstring = Tmpstring.Replace("-n", "\n");
                        String[] DialogText = Tmpstring.Split(new Char[] { '|' });
                        using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/" + DialogText[1], FileMode.Open))
                        {
                            avatar = Texture2D.FromStream(GraphicsDevice, stream);
                        }
                        Text = DialogText[0];
                    }
                    else
                    {
                        // While a dialog is on screen the whole command is queued; Update runs it
                        // through FuehreStringAus once the shown dialog is closed.
                        nextdialog[PosDialogW] = curLevel[1, i];
                        PosDialogW++;
                    }
                }
                else
                {
                    // Assignment "name=value": the first variable whose name contains the given
                    // name gets the value, and when none matches column 0 is overwritten. A
                    // command without '=' does nothing.
                    String[] arrSet = curLevel[1, i].Split(new char[] { '=' });
                    int VarIndex = 0;
                    if (arrSet.Length >= 2)
                    {                                                   
                        int a = 0;
                        while (a < 100)
                        {
                            if (LvlVar[0,a] != null && LvlVar[0,a].Contains(arrSet[0])) {
                                VarIndex = a;
                                break;
                            }
                            a = a + 1;
                        }
                        LvlVar[1, VarIndex] = arrSet[1];
                    }
                }
            }
            }
            i = i + 1; 
            }
        }

        /// <summary>
        /// Clears the per-level state before a level is loaded, which puts the player at cell 0,0
        /// facing up. Life points, level and global variables, the dialog queue and the item image
        /// cache are not touched, so they carry over.
        /// </summary>
        public void RESETVAR()
        {
            LevelTileAlpha = new String[2, 100];
            Richtung = 1;
            PosX = 0;
            PosY = 0;
            AbsPosX = 0;
            AbsPosY = 0;
            LvLKolMaPublic = null;
            //Tileset start
            textures = new Texture2D[100];
            //Tilset end
            //Var start
            BaseData = new String[2, 20];
            Tiles = new String[4, 100];
            // BaseData and Tiles are recreated because GetBaseData appends to its values and the
            // tile list is read again.
            curLevel = new String[2, 500];
        }

        /// <summary>
        /// Same loading order as LoadContent, after RESETVAR; safepoint is left unchanged, so death
        /// still returns to the start level.
        /// </summary>
        public void LadeNeuesLevel(String levelname)
        {
            RESETVAR();
            GetBaseData(ReadFile("index.rcs"));
            InitTiles(ReadFile("Tiles.rcs"));
            FirstLevel = ReadFile("levels/" + levelname + ".lvl");
            BaueKollisionAuf(FirstLevel);
            InitCurLevelscript(levelname);
        }

        /// <summary>
        /// Only names ending in ".mp3" are accepted; the reader is wrapped in a WaveChannel32, kept
        /// in volumeStream and returned.
        /// </summary>
        private WaveStream CreateInputStream(String fileName)
        {
            if (fileName.EndsWith(".mp3"))
            {
                WaveStream mp3Reader = new Mp3FileReader(fileName);
                volumeStream = new WaveChannel32(mp3Reader);
            }
            else
            {
                throw new InvalidOperationException("Unsupported extension");
            }
            return volumeStream;
        }

        /// <summary>
        /// Stops the device before closing the streams it reads and disposes it last; fields are
        /// set to null, so a later call does nothing when nothing has been played since.
        /// </summary>
        private void CloseWaveOut()
        {
            if (waveOutDevice != null)
            {
                waveOutDevice.Stop();
            }
            if (mainOutputStream != null)
            {
                volumeStream.Close();
                volumeStream = null;
                mainOutputStream.Close();
                mainOutputStream = null;
            }
            if (waveOutDevice != null)
            {
                waveOutDevice.Dispose();
                waveOutDevice = null;
            }
        }

        /// <summary>
        /// Looks up the tile of the cell the same way CheckEnterable does and takes its row 3 value
        /// from the life points; a null entry converts to 0, so no damage. Example: 10 life points
        /// on a tile with damage 15 leaves -5, so life is set to 100 and the start level is
        /// reloaded, which also moves the player to cell 0,0.
        /// </summary>
        public void ZieheSchadenAb(Int32 PositionX, Int32 PositionY)
        {
            String Material = LvLKolMaPublic[PositionY++, PositionX++];
            int i = 0;
            String TileName = GetFromListString(Material);
            if (TileName != null)
            {
                Material = TileName;
            }
            while (i < 100)
            {
                if (Tiles[0, i] == Material)
                {
                    Lebenspunkte -= Convert.ToInt32(Tiles[3, i]);
                    if (Lebenspunkte <= 0)
                    {
                        Lebenspunkte = 100;
                        LadeNeuesLevel(safepoint);
                    }
                    break;
                }
                i += 1;
            }
        }


        /// <summary>
        /// Redraws every cell from the raw level text on each frame, mapping a key to its tile name
        /// when LevelTileAlpha has one and then the name to its Tiles column; the cell in column c
        /// and row r lands at pixel 32c, 32r. It must run between Begin and End, as Draw does.
        /// </summary>
        public void BaueAuf()
        {
            int XPos = 0;
            int YPos = 0;
            String[] lvl = FirstLevel.Split(new char[] { '\r', '\n' });
            foreach (String line in lvl)
            {
                if (line != "")
                {
                    String[] cells = line.Split(new char[] { ',' });
                    foreach (String cell in cells)
                    {
                        int curTile = 0;
                        String Wert = GetFromListString(cell);
                        if (Wert == null)
                            curTile = GetFromTilelist(cell);
                        else
                            curTile = GetFromTilelist(Wert);
                        spriteBatch.Draw(textures[curTile], new Vector2(XPos, YPos), Color.White);
                        XPos += 32;
                    }
                    YPos += 32;
                    XPos = 0;
                }
            }

        }

        /// <summary>
        /// Lays out owned items in a grid 37 pixels apart, starting at 257,551. The row wraps once
        /// x reaches 957. Each item's image file is read once, the first time the item is listed.
        /// </summary>
        public void RendereItems()
        {
            int XPos = 257;
            int YPos = 551;
            for (int i = 0; i < 100; i++)
            {
                if (LvlVar[4, i] != null)
                {
                    if (ItemTiles[i] == null)
                    {
                        using (var stream = new FileStream("C:/TorbeToRPG/temp/item/" + LvlVar[3, i], FileMode.Open))
                        {
                            ItemTiles[i] = Texture2D.FromStream(GraphicsDevice, stream);
                        }
                    }
                    CurItemTile = ItemTiles[i];
                    // Only items whose value contains "1" are drawn and take a slot, so unowned
                    // items leave no gap.
                    if (LvlVar[1, i].Contains("1"))
                    {
                        spriteBatch.Draw(CurItemTile, new Vector2(XPos, YPos), Color.White);
                        XPos += 37;
                    }
                    // 930+27 is 957; from x 257 in 37-pixel steps the 19th item sits at 923 and
                    // moves x to 960, so each row holds 19 items.
                    if (XPos >= 930+27)
                    {
                        XPos = 257;
                        YPos += 37;
                    }
                }
            }
        }

        /// <summary>
        /// The four arrow-key blocks follow the same pattern: bounds check, enterable check, move,
        /// then run the new cell's scripts and take the damage of the cell the player then stands
        /// on, which is the start cell if a script opened another level. Facing changes only when
        /// the target cell is inside the map.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // For Mobile devices, this logic will close the Game when the Back button is pressed
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            // The Back button of the first game pad ends the game.
            if (gamePadState.Buttons.Back == ButtonState.Pressed) Exit();
            KeyboardState kbState = Keyboard.GetState();
            // Movement is read only while no dialog is open.
            if (FlagDialog == 0)
            {
                if (kbState.IsKeyDown(Keys.Up) && description == -1)
                {
                    if (pressed == 0)
                    {
                        // The target cell is one row up; row 0 is the top of the map, so moving
                        // above it is refused.
                        Int32 newpos = AbsPosY - 1;
                        if (newpos >= 0)
                        {
                            if (CheckEnterable(AbsPosX, newpos))
                            {
                                this.AbsPosY--;
                                PosY = PosY - 32;
                                FuehreAktionAus(AbsPosX, newpos);
                                ZieheSchadenAb(AbsPosX, AbsPosY);
                                pressed = 1;
                            }
                            Richtung = 1;
                        }
                    }
                    else
                    {
                        // After a step, a held key counts wait up from 0 over 5 frames, the sixth
                        // frame releases the lock and the seventh moves again, so holding a key
                        // gives one step every 7 frames.
                        if (wait >= 5)
                        {
                            wait = 0;
                            pressed = 0;
                        }
                        else
                            wait++;
                    }
                }

                if (kbState.IsKeyDown(Keys.Down) && description == -1)
                {
                    if (pressed == 0)
                    {
                        Int32 newpos = AbsPosY + 1;
                        // GetLength(0) is the row count of the grid, so the player cannot go below
                        // the last row.
                        if (newpos < LvLKolMaPublic.GetLength(0))
                        {
                            if (CheckEnterable(AbsPosX, newpos))
                            {
                                this.AbsPosY++;
                                PosY = PosY + 32;
                                FuehreAktionAus(AbsPosX, newpos);
                                ZieheSchadenAb(AbsPosX, AbsPosY);
                                pressed = 1;
                            }
                            Richtung = 2;
                        }
                    }
                    else
                    {
                        if (wait >= 5)
                        {
                            wait = 0;
                            pressed = 0;
                        }
                        else
                            wait++;
                    }
                }

                if (kbState.IsKeyDown(Keys.Left) && description == -1)
                {
                    if (pressed == 0)
                    {
                        // The target cell is one column to the left; column 0 is the left edge.
                        Int32 newpos = AbsPosX - 1;
                        if (newpos >= 0)
                        {
                            if (CheckEnterable(newpos, AbsPosY))
                            {
                                this.AbsPosX--;
                                PosX = PosX - 32;
                                FuehreAktionAus(newpos, AbsPosY);
                                ZieheSchadenAb(AbsPosX, AbsPosY);
                                pressed = 1;
                            }
                            Richtung = 3;
                        }
                    }
                    else
                    {
                        if (wait >= 5)
                        {
                            wait = 0;
                            pressed = 0;
                        }
                        else
                            wait++;
                    }
                }

                if (kbState.IsKeyDown(Keys.Right) && description == -1)
                {
                    if (pressed == 0)
                    {
                        Int32 newpos = AbsPosX + 1;
                        // GetLength(1) is the column count of the grid, so the player cannot go
                        // past the last column.
                        if (newpos < LvLKolMaPublic.GetLength(1))
                        {
                            if (CheckEnterable(newpos, AbsPosY))
                            {
                                this.AbsPosX++;
                                PosX = PosX + 32;
                                FuehreAktionAus(newpos, AbsPosY);
                                ZieheSchadenAb(AbsPosX, AbsPosY);
                                pressed = 1;
                            }
                            Richtung = 4;
                        }
                    }
                    else
                    {
                        if (wait >= 5)
                        {
                            wait = 0;
                            pressed = 0;
                        }
                        else
                            wait++;
                    }
                }
            }
            // Acts only on the frame Space goes down, so holding it does not close dialogs opened
            // later.
            if (kbState.IsKeyDown(Keys.Space) && kbOld.IsKeyUp(Keys.Space))
            {
                if (FlagDialog == 1)
                {
                    FlagDialog = 0;
                }
            }

            // Toggles the inventory once per press of I.
            if (kbState.IsKeyDown(Keys.I) && kbOld.IsKeyUp(Keys.I))
            {
                if (Invent == 0)
                {
                    Invent = 1;
                }
                else
                {
                    Invent = 0;
                }
            }


            // Saved before the queue is handled so the next frame compares against this frame's
            // keys.
            kbOld = kbState;

            // When no dialog is shown, the next queued command is run and its slot cleared; a
            // queued dialog therefore appears in the same frame the previous one was closed.
            if (nextdialog[PosDialog] != null)
            {
                if (nextdialog[PosDialog] != "")
                {
                    if (FlagDialog == 0)
                    {


                        FuehreStringAus(nextdialog[PosDialog]);

                        nextdialog[PosDialog] = null;
                        PosDialog++;
                    }
                }
            }

            // Once the slot at the read index is empty, both indexes start over at 0 so the 30
            // slots are reused.
            if (nextdialog[PosDialog] == null || nextdialog[PosDialog] == "")
            {
                PosDialog = 0;
                PosDialogW = 0;
            }

            base.Update(gameTime);
        }


        /// <summary>
        /// Runs one script command taken from an if branch or the dialog queue. The prefixes are
        /// the same as in FuehreAktionAus; a nested if is not run.
        /// </summary>
        public void FuehreStringAus(String Cur)
        {

                // No return is needed here because only this one command runs.
                if (Cur.StartsWith("open ", StringComparison.Ordinal))
                {
                    
                    String fnameopen = Cur.Substring(5);
                    LadeNeuesLevel(fnameopen);
                }
                else if (Cur.StartsWith("(Dialog)", StringComparison.Ordinal))
                {
                    // Parsed the same way as a dialog in FuehreAktionAus; when a dialog is already
                    // open the command goes back into the queue.
                    if (FlagDialog == 0)
                    {
                        FlagDialog = 1;
                        String Tmpstring = Cur.Remove(0, 8);
                        Tmpstring = Tmpstring.Remove(Tmpstring.Length - 11);
                        Tmpstring = Tmpstring.Replace("-n", "\n");
                        String[] DialogText = Tmpstring.Split(new Char[] { '|' });
                        using (var stream = new FileStream("C:/TorbeToRPG/temp/tiles/" + DialogText[1], FileMode.Open))
                        {
                            avatar = Texture2D.FromStream(GraphicsDevice, stream);
                        }
                        Text = DialogText[0];
                    }
                    else
                    {
                        nextdialog[PosDialogW] = Cur;
                        PosDialogW++;
                    }
                }
                else if (Cur.StartsWith("play ", StringComparison.Ordinal))
                {
                    String fnameplay = Cur.Remove(0, 5);
                    CloseWaveOut();
                    waveOutDevice = new WaveOut();
                    mainOutputStream = CreateInputStream("C:/TorbeToRPG/temp/sound/" + fnameplay);
                    waveOutDevice.Init(mainOutputStream);
                    waveOutDevice.Play();
                }

                else if (Cur.StartsWith("LP-", StringComparison.Ordinal))
                {
                    String[] tmp = Cur.Split(new char[] { '-' });
                    Lebenspunkte -= Convert.ToInt32(tmp[1]);
                }
                else if (Cur.StartsWith("LP+", StringComparison.Ordinal))
                {
                    String[] tmp = Cur.Split(new char[] { '+' });
                    Lebenspunkte += Convert.ToInt32(tmp[1]);
                }
                else if (Cur.StartsWith("(if ", StringComparison.Ordinal))
                {
                    String Vartmp = Cur.Substring(4);
                    Vartmp = Vartmp.Remove(Vartmp.Length - 1);
                }
                else
                {
                    // Same assignment rule as in FuehreAktionAus, including the fallback to column
                    // 0.
                    String[] arrSet = Cur.Split(new char[] { '=' });
                    int VarIndex = 0;
                    if (arrSet.Length >= 2)
                    {                                                   
                        int a = 0;
                        while (a < 100)
                        {
                            if (LvlVar[0,a] != null && LvlVar[0,a].Contains(arrSet[0])) {
                                VarIndex = a;
                                break;
                            }
                            a = a + 1;
                        }
                        LvlVar[1, VarIndex] = arrSet[1];
                    }
                }
            
        }

        protected override void Draw(GameTime gameTime)
        {
            // Everything is drawn in one batch: map, then player, then dialog, then inventory, so
            // later layers cover earlier ones; the inventory panel covers the dialog panel since
            // both start at 0,512.
            spriteBatch.Begin();
            GraphicsDevice.Clear(Color.CornflowerBlue);
            BaueAuf();
            if (Richtung == 1)
            {
                spriteBatch.Draw(PlayerUP, new Vector2(PosX, PosY), Color.White);
            }
            else if (Richtung == 2)
            {
                spriteBatch.Draw(PlayerDOWN, new Vector2(PosX, PosY), Color.White);
            }
            else if (Richtung == 3)
            {
                spriteBatch.Draw(PlayerLEFT, new Vector2(PosX, PosY), Color.White);
            }
            else if (Richtung == 4)
            {
                spriteBatch.Draw(PlayerRIGHT, new Vector2(PosX, PosY), Color.White);
            }
            if (FlagDialog == 1)
            {
                spriteBatch.Draw(DialogBase, new Vector2(0, 512), Color.White);
                spriteBatch.DrawString(DialogFont, Text, new Vector2(260, 532), Color.Black);
                // The avatar is drawn beside the text and was loaded when the dialog opened.
                spriteBatch.Draw(avatar, new Vector2(20, 532), Color.White);
            }

            if (Invent == 1)
            {
                spriteBatch.Draw(InventarBase, new Vector2(0, 512), Color.White);
                // Life points are shown as a number on the inventory panel, with the item grid
                // drawn after it.
                spriteBatch.DrawString(GrossFont, Convert.ToString(Lebenspunkte), new Vector2(25, 620), Color.Black);

                RendereItems();
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
