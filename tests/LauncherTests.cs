/*
 * The launcher tests build the launcher forms without showing them and check the games list, the
 * downloaded catalogue and its paging, and two DownloadGame paths that end without a game: a
 * failing download and a file name outside the games folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace BravaTor.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void GamesList_ShowsThePackagesOfTheGamesFolder()
        {
            Directory.CreateDirectory("C:/TorbeToRPG/");
            // An empty file is enough here, since only its path is looked for in the list.
            File.WriteAllText("C:/TorbeToRPG/listed.zip", "");
            try
            {
                using (Start_Game launcher = new Start_Game())
                {
                    ComboBox games = (ComboBox)launcher.Controls["Games"];
                    Assert.Contains("C:/TorbeToRPG/listed.zip", games.Items.Cast<string>());
                }
            }
            finally
            {
                // The file is removed in finally so that it stays out of the games folder even
                // when the assertion fails.
                File.Delete("C:/TorbeToRPG/listed.zip");
            }
        }

        /// <summary>
        /// Needs the game server stand-in (stubs/ftp/serve.py) on the address in App.config.
        /// </summary>
        [Fact]
        public void Downloader_DownloadsAndParsesTheCatalogue()
        {
            using (Downloader downloader = new Downloader())
            {
                string[,] games = Inside.Get<string[,]>(downloader, "Games");
                Assert.Equal(2, games.GetLength(0));
                // The expected title and version keep a trailing space, so the catalogue's fields
                // are compared just as they are split, untrimmed.
                Assert.Equal("The Sample Quest ", games[0, 0]);
                Assert.Equal("0.4 ", games[0, 2]);
                Assert.Equal("sample.png", games[0, 3]);
                Assert.Equal("newer.zip", games[1, 4]);
                PictureBox pic1 = (PictureBox)downloader.Controls["pic1"];
                Assert.NotNull(((PictureBox)downloader.Controls["pic2"]).Image);

                // Paging releases the images shown before.
                Image shown = pic1.Image;
                Inside.Call(downloader, "next_Click", null, EventArgs.Empty);
                // GDI+ throws an ArgumentException when a disposed Image's Width is read, which
                // shows that paging disposed the image shown before.
                Assert.Throws<ArgumentException>(() => shown.Width);
            }
        }

        [Fact]
        public void DownloadGame_FailingDownloadClosesTheWaitWindow()
        {
            using (Downloader downloader = new Downloader())
            {
                Assert.Throws<WebException>(() => downloader.DownloadGame("missing.zip"));
                // The pause gives the wait window time to close before the open forms are counted.
                System.Threading.Thread.Sleep(1000);
                Assert.Empty(Application.OpenForms.OfType<wait>());
            }
        }

        [Fact]
        public void DownloadGame_RefusesAFileNameThatLeavesTheGamesFolder()
        {
            using (Downloader downloader = new Downloader())
            using (Timer closer = new Timer { Interval = 200 })
            {
                // The refusal is a message box, closed here once it is shown.
                List<Form> shown = new List<Form>();
                // A WinForms timer ticks on the message loop that a modal dialog keeps running, so
                // this handler still runs while DownloadGame waits on the refusal.
                closer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != downloader).ToList())
                    {
                        shown.Add(form);
                        form.Close();
                    }
                };
                closer.Start();
                downloader.DownloadGame("../outside.zip");
                Assert.NotEmpty(shown);
                // The name would have put the file one folder above C:/TorbeToRPG/, that is at
                // C:/outside.zip, which must not exist.
                Assert.False(File.Exists("C:/outside.zip"));
            }
        }
    }
}
