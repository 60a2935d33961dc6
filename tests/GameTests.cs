/*
 * These tests drive Game1 and the launcher without opening the game window: each game test copies
 * the sample package into C:/TorbeToRPG/temp/ afresh, runs Initialize, then calls Game1's methods,
 * Update or Draw and reads private fields through Inside. All tests share that fixed folder and
 * the static Keyboard key set, which is why test parallelization is switched off for the assembly.
 * Level adds extra levels to the unpacked package, and Press holds a key for exactly one Update.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using NAudio.Wave;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BravaTor.Tests
{
    /// <summary>
    /// Reads and sets Game1's and the launcher's private state, which the tests check.
    /// </summary>
    static class Inside
    {
        /// <summary>
        /// Only instance members are found, both public and private, so the same helpers reach
        /// private fields and public methods; a misspelt name makes the lookup return null and the
        /// call fail with a NullReferenceException.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The boxed value is cast to T, so a value-type field must be read as its exact type,
        /// while arrays can be read as object[] through array covariance, as the test does for
        /// textures.
        /// </summary>
        public static T Get<T>(object target, string name) => (T)target.GetType().GetField(name, All).GetValue(target);

        public static void Set(object target, string name, object value) => target.GetType().GetField(name, All).SetValue(target, value);

        /// <summary>
        /// The method is looked up by name alone, so the name must not be overloaded; anything the
        /// method throws arrives wrapped in a TargetInvocationException.
        /// </summary>
        public static void Call(object target, string name, params object[] args) => target.GetType().GetMethod(name, All).Invoke(target, args);
    }

    public class GameTests
    {
        /// <summary>
        /// Lays the sample package out in the temp folder, as Start_Game unpacks it, then creates
        /// and initializes Game1 as Start_Game's StartXNAGame and Game.Run do.
        /// </summary>
        static Game1 StartSample()
        {
            // The folder is wiped first because File.Copy without overwrite throws on an existing
            // file, and files written by an earlier test's Level calls would otherwise remain.
            if (Directory.Exists("C:/TorbeToRPG/temp/"))
            {
                Directory.Delete("C:/TorbeToRPG/temp/", true);
            }
            // The sample package is read from the test binary's folder, so games/sample must be
            // copied to the build output.
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "games", "sample");
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // Cutting the sample path and its separator keeps the relative path, so
                // sample\levels\a.rcs becomes C:/TorbeToRPG/temp/levels\a.rcs.
                string target = "C:/TorbeToRPG/temp/" + file.Substring(sample.Length + 1);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Game1 game = new Game1();
            // Initialize is called instead of Run, because Run opens a window and blocks in
            // Application.Run until the window closes.
            Inside.Call(game, "Initialize");
            return game;
        }

        /// <summary>
        /// Writes levels/name.lvl and levels/name.rcs into the unpacked package.
        /// </summary>
        static void Level(string name, string map, params string[] script)
        {
            // Both files go into the unpacked levels folder, so Level can only be called after
            // StartSample; each script entry becomes its own line, as InitCurLevelscript reads one
            // entry a line.
            File.WriteAllText("C:/TorbeToRPG/temp/levels/" + name + ".lvl", map);
            File.WriteAllLines("C:/TorbeToRPG/temp/levels/" + name + ".rcs", script);
        }

        /// <summary>
        /// Runs one Update with the key held, as if it were held in the game window.
        /// </summary>
        static void Press(Game1 game, Keys key)
        {
            // Hold is internal, so it is reached through reflection with static non-public binding
            // flags.
            MethodInfo hold = typeof(Keyboard).GetMethod("Hold", BindingFlags.Static | BindingFlags.NonPublic);
            hold.Invoke(null, new object[] { key, true });
            try
            {
                Inside.Call(game, "Update", new GameTime());
            }
            finally
            {
                // The release sits in finally because the held keys are static and shared, and a
                // key left down would act in every later Update and test.
                hold.Invoke(null, new object[] { key, false });
            }
        }

        static int HitPoints(Game1 game) => Inside.Get<int>(game, "Lebenspunkte");

        /// <summary>
        /// Level2 is recognised by its first script key being G, which depends on the sample
        /// package's level2 script.
        /// </summary>
        static bool OnLevel2(Game1 game) => Inside.Get<string[,]>(game, "curLevel")[0, 0] == "G";

        [Fact]
        public void LoadContent_ReadsTilesAliasesScriptsAndVariables()
        {
            Game1 game = StartSample();
            string[,] tiles = Inside.Get<string[,]>(game, "Tiles");
            // The third line of Tiles.rcs is the lava tile, and column 2 of Tiles holds its four
            // comma-separated values in order.
            Assert.Equal(new[] { "lava", "lava.png", "true", "20" }, new[] { tiles[0, 2], tiles[1, 2], tiles[2, 2], tiles[3, 2] });
            Assert.NotNull(Inside.Get<object[]>(game, "textures")[3]);
            Assert.Equal("grass", game.GetFromListString("A"));
            string[,] script = Inside.Get<string[,]>(game, "curLevel");
            Assert.Equal("D", script[0, 6]);
            // Only the first '=' splits key from command, so the condition's own '=' stays inside
            // the command.
            Assert.Equal("(if schluessel=1)open level2", script[1, 6]);
            string[,] vars = Inside.Get<string[,]>(game, "LvlVar");
            Assert.Equal(new[] { "schluessel", "0", "key.png" }, new[] { vars[0, 0], vars[1, 0], vars[3, 0] });
            // Row 4 is filled because the variable line carried an image, which marks the variable
            // as an item.
            Assert.NotNull(vars[4, 0]);
        }

        [Fact]
        public void CheckEnterable_WallAndUnknownKeysBlockWhileGrassAndAliasedCellsEnter()
        {
            Game1 game = StartSample();
            Assert.False(game.CheckEnterable(1, 1));
            Assert.True(game.CheckEnterable(0, 1));
            Assert.True(game.CheckEnterable(2, 0));

            // A key with no tile is not enterable, and it is drawn with the first texture.
            game.BaueKollisionAuf("x,g");
            Assert.False(game.CheckEnterable(0, 0));
            Assert.Equal(0, game.GetFromTilelist("x"));
        }

        [Fact]
        public void ZieheSchadenAb_LavaCostsHitPointsAndAtZeroTheStartLevelReturns()
        {
            Game1 game = StartSample();
            game.ZieheSchadenAb(7, 1);
            // Starting at 100 hit points, the lava cell's damage of 20 leaves 80.
            Assert.Equal(80, HitPoints(game));

            game.FuehreStringAus("open level2");
            Assert.True(OnLevel2(game));
            // With 20 hit points left, damage on this level2 cell takes them to zero, which
            // reloads the start level with 100 hit points.
            Inside.Set(game, "Lebenspunkte", 20);
            game.ZieheSchadenAb(5, 4);
            Assert.Equal(100, HitPoints(game));
            Assert.False(OnLevel2(game));
        }

        [Fact]
        public void DialogCell_ShowsTheFirstDialogAndTheQueuedOneAfterItCloses()
        {
            Game1 game = StartSample();
            game.FuehreAktionAus(2, 0);
            Assert.Equal(1, Inside.Get<int>(game, "FlagDialog"));
            Assert.Equal("Welcome, traveller!\nPress Space to read on.", Inside.Get<string>(game, "Text"));

            // Clearing FlagDialog acts as closing the first dialog, so the next Update brings up
            // the queued one.
            Inside.Set(game, "FlagDialog", 0);
            Inside.Call(game, "Update", new GameTime());
            Assert.Equal(1, Inside.Get<int>(game, "FlagDialog"));
            Assert.StartsWith("The door in the south-east needs a key.", Inside.Get<string>(game, "Text"));
        }

        [Fact]
        public void HitPointCells_TakeAndGiveHitPoints()
        {
            Game1 game = StartSample();
            game.FuehreAktionAus(1, 2);
            // From 100 hit points this cell takes 30, leaving 70, and the next cell gives 20,
            // bringing 90.
            Assert.Equal(70, HitPoints(game));
            game.FuehreAktionAus(3, 2);
            Assert.Equal(90, HitPoints(game));
        }

        [Fact]
        public void DoorCell_OpensLevel2OnlyWithTheItem_WhichStaysHeldThere()
        {
            Game1 game = StartSample();
            game.FuehreAktionAus(10, 5);
            // The door's condition needs schluessel to be 1, and it starts at 0, so the level does
            // not change.
            Assert.False(OnLevel2(game));

            game.FuehreAktionAus(8, 3);
            Assert.Equal("1", Inside.Get<string[,]>(game, "LvlVar")[1, 0]);
            game.FuehreAktionAus(10, 5);
            Assert.True(OnLevel2(game));
            // InitCurLevelscript keeps a variable that LvlVar already holds, so the key stays at 1
            // after level2's (var) section is read.
            Assert.Equal("1", Inside.Get<string[,]>(game, "LvlVar")[1, 0]);
        }

        [Fact]
        public void ScriptCells_ShortAndUnknownAssignments_AndAConditionalOpenOnAStep()
        {
            Game1 game = StartSample();
            Level("short", "g,d,k,n", "(alias)", "g=grass", "d=grass", "k=grass", "n=grass", "(endalias)",
                "(script)", "d=(if k=1)open after", "k=k=1", "n=unknown=2", "(endscript)", "(var)", "k=0", "(endvar)");
            Level("after", "g", "(alias)", "g=grass", "(endalias)", "(script)", "g=LP+0", "d=LP-50", "(endscript)");
            game.FuehreStringAus("open short");
            game.FuehreAktionAus(2, 0);
            game.FuehreAktionAus(3, 0);
            string[,] vars = Inside.Get<string[,]>(game, "LvlVar");
            // Slot 0 still holds schluessel from the sample level, so the short level's k is added
            // at slot 1, and the k cell's command k=1 sets it to 1.
            Assert.Equal(new[] { "2", "k", "1" }, new[] { vars[1, 0], vars[0, 1], vars[1, 1] });

            // Stepping onto d opens the one-cell level. Neither that level's script nor its grid
            // is then read for d.
            Press(game, Keys.Right);
            Assert.Equal("g", Inside.Get<string[,]>(game, "curLevel")[0, 0]);
            // The after level's d command would take 50 hit points, so 100 shows it was not run.
            Assert.Equal(100, HitPoints(game));
        }

        [Fact]
        public void Inventory_DrawsTheHeldItemFromATextureLoadedOnce()
        {
            Game1 game = StartSample();
            game.FuehreAktionAus(8, 3);
            Press(game, Keys.I);
            Inside.Call(game, "Draw", new GameTime());
            object item = Inside.Get<object>(game, "CurItemTile");
            Inside.Call(game, "Draw", new GameTime());
            // The same object after a second Draw shows the item's texture is loaded on the first
            // Draw and reused afterwards.
            Assert.Same(item, Inside.Get<object>(game, "CurItemTile"));
        }

        [Fact]
        public void PlayCell_StartsTheMp3AndClosesTheFirstOutputBeforeTheSecond()
        {
            Game1 game = StartSample();
            game.FuehreAktionAus(10, 3);
            IWavePlayer first = Inside.Get<IWavePlayer>(game, "waveOutDevice");
            Assert.Equal(PlaybackState.Playing, first.PlaybackState);
            Assert.True(Inside.Get<WaveStream>(game, "mainOutputStream").Length > 0);

            game.FuehreAktionAus(10, 3);
            IWavePlayer second = Inside.Get<IWavePlayer>(game, "waveOutDevice");
            Assert.NotSame(first, second);
            // Stop joins the player thread, which marks its output Stopped before it ends, so the
            // first output is already stopped when the second plays.
            Assert.Equal(PlaybackState.Stopped, first.PlaybackState);
            Assert.Equal(PlaybackState.Playing, second.PlaybackState);
            // Closing the output ends the background player thread, so it does not keep reading
            // the stream into later tests.
            Inside.Call(game, "CloseWaveOut");
        }

        [Fact]
        public void Play_RefusesAFileThatIsNotMp3()
        {
            Game1 game = StartSample();
            Exception refused = Assert.Throws<InvalidOperationException>(() => game.FuehreStringAus("play theme.wav"));
            Assert.Equal("Unsupported extension", refused.Message);
        }
    }
}
