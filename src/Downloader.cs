/*
 * Browses a game catalog fetched by FTP and downloads single games. DownloadFTP clears the local
 * temp folder, fetches a language zip and unpacks it there. It then hands off to ZerlegeGames,
 * which splits games.xml into the Games table and calls LadeBilder to fill four picture slots and
 * end the wait window thread. Paging moves the shared page index by four and redraws through
 * LadeBilderWT. Picture clicks open a Description for the matching row, and Download buttons pass
 * its file name to DownloadGame; every network step runs on the calling thread while a separate
 * thread shows the wait window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using System.Threading;
using Ionic.Zip;

namespace BravaTor
{
    public class Downloader : Form
    {

        /// <summary>
        /// One row per catalog entry, sized from the count of closing Game tags; it stays null
        /// until the first parse, and the slot handlers only index it after comparing with Anzahl.
        /// </summary>
        string[,] Games;
        private PictureBox pic1;
        private PictureBox pic2;
        private PictureBox pic3;
        private PictureBox pic4;
        private Button schliessen;
        private Button next;
        private Button previous;
        private Button down1;
        private Button down2;
        private Button down3;
        private Button down4;
        private ComboBox Language;
        private Label label1;
        private Button refresh;
        private ProgressBar progress;
        /// <summary>
        /// Index of the game in the first slot. The four slots show rows page to page + 3, so the
        /// value moves in steps of four and stays a non-negative multiple of four.
        /// </summary>
        private int page = 0;
        private string Nummer = "";
        /// <summary>
        /// Number of rows in Games; every slot handler compares its row index with it before
        /// touching the table.
        /// </summary>
        private int Anzahl = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Downloader()
        {
            InitializeComponent();
            // Init downloads the English catalog, so creating the form already needs the server,
            // and a failed download is thrown out of the constructor.
            Init();
        }

        private void Init()
        {
            // DropDownList limits the text to the two items, which refresh_Click relies on when it
            // picks the zip name.
            Language.DropDownStyle = ComboBoxStyle.DropDownList;
            Language.Items.Add("German");
            Language.Items.Add("English");
            
            Language.SelectedItem = "English";
            DownloadFTP("english.zip");
        }

        private void schliessen_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void next_Click(object sender, EventArgs e)
        {
            // Past the last game the slots show only the frame image, and clicks on them do
            // nothing because of the Anzahl checks.
            page += 4;
            LadeBilderWT(page);
        }

        private void previous_Click(object sender, EventArgs e)
        {
            if (page > 0)
            {
                page -= 4;
                LadeBilderWT(page);
            }
        }

        private void pic4_Click(object sender, EventArgs e)
        {
            // Slot four shows row page + 3. For example, with Anzahl 6 and page 4, row 7 does not
            // exist and the click does nothing.
            if (page + 3 < Anzahl)
            {
                Description info = new Description(Games[page + 3, 0], Games[page + 3, 1], Games[page + 3, 2], Games[page + 3, 3], Games[page+3,4]);
                info.ShowDialog();
            }
        }

        private void pic3_Click(object sender, EventArgs e)
        {
            if (page + 2 < Anzahl)
            {
                Description info = new Description(Games[page + 2, 0], Games[page + 2, 1], Games[page + 2, 2], Games[page + 2, 3], Games[page + 2, 4]);
                info.ShowDialog();
            }
        }

        private void pic2_Click(object sender, EventArgs e)
        {
            if (page + 1 < Anzahl)
            {
                Description info = new Description(Games[page + 1, 0], Games[page + 1, 1], Games[page + 1, 2], Games[page + 1, 3], Games[page + 1, 4]);
                info.ShowDialog();
            }
        }

        private void pic1_Click(object sender, EventArgs e)
        {
            if (page < Anzahl)
            {
                Description info = new Description(Games[page, 0], Games[page, 1], Games[page, 2], Games[page, 3], Games[page, 4]);
                info.ShowDialog();
            }
        }

        public void DownloadFTP(string Filename)
        {


            System.Threading.Thread myThread;
            // The wait window runs its own message loop on this thread; it is ended by Abort in
            // LadeBilder or in the catch below.
            myThread = new System.Threading.Thread(new System.Threading.ThreadStart(ShowWaitWindow));
            // Background, so the thread cannot keep the process alive after the main window
            // closes.
            myThread.IsBackground = true;
            myThread.Start();
            try
            {
                // Deleting the whole temp tree removes files from a previously loaded catalog, so
                // games.xml and the images come from this zip.
                if (Directory.Exists("C:/TorbeToRPG/temp/"))
                {
                    Directory.Delete("C:/TorbeToRPG/temp/", true);
                }
                Directory.CreateDirectory("C:/TorbeToRPG/temp/");

                // Get the object used to communicate with the server.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["GameServer"] + Filename);
                // The URL is the GameServer setting with the file name appended, so that setting
                // must end with a separator; user and password also come from the application
                // settings.
                request.Credentials = new NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["GameServerUser"], System.Configuration.ConfigurationManager.AppSettings["GameServerPassword"]);
                request.UseBinary = true;
                request.KeepAlive = true;
                // -1 equals Timeout.Infinite, so the request waits without limit for the server.
                request.Timeout = -1;


                request.Method = WebRequestMethods.Ftp.DownloadFile;

                FtpWebResponse serverResponse = (FtpWebResponse)request.GetResponse();
                progress.Maximum = 100;
                progress.Minimum = 0;
                progress.Step = 1;
                progress.Value = 0;

                Stream ftpStream = serverResponse.GetResponseStream();

                var fs = File.Create("C:/TorbeToRPG/temp/" + Filename);
                int bufferSize = 1024;
                byte[] buffer = new byte[bufferSize];
                int readCount;

                // Copies in 1 KB chunks until Read returns 0 at the end of the stream.
                while ((readCount = ftpStream.Read(buffer, 0, bufferSize)) > 0)
                {
                    fs.Write(buffer, 0, readCount);
                } //this does DownLoad
                ftpStream.Close();
                serverResponse.Close();
                // The file must be closed here, because it is reopened for unzipping right below.
                fs.Close();


                // Unzip
                using (FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/" + Filename))
                using (ZipFile zip = ZipFile.Read(strmm))
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Skips entries whose path would resolve outside temp, such as "../x.txt",
                        // so only files under temp are written.
                        if (!IsInsideFolder("C:/TorbeToRPG/temp/", e.FileName))
                            continue;
                        e.Extract("C:/TorbeToRPG/temp/");
                    }
                }

                // The wait thread is passed on, since LadeBilder ends it after the pictures are
                // set.
                ZerlegeGames(myThread);
            }
            catch
            {
                // The wait window closes also when the download fails.
                myThread.Abort();
                // Rethrows to the caller after closing the wait window; neither Init nor
                // refresh_Click catches it.
                throw;
            }
        }

        /// <summary>
        /// Parses games.xml line by line with fixed offsets rather than an XML reader. Each field
        /// tag and its closing tag must sit on one line, and each such line must start with exactly
        /// one tab or space.
        /// </summary>
        public void ZerlegeGames(System.Threading.Thread t)
        {
            string line = ReadFile("games.xml");

            // Count games
            string[] Anz = Regex.Split(line, "</Game>");
            // Splitting on the closing tag gives one more piece than there are games: three
            // "</Game>" give four pieces and Anzahl 3.
            Anzahl = Anz.Length - 1;
            Games = new String[Anzahl, 5]; //0 Title; 1 Beschreibung; 2 Version; 3 Bild; 4 Dateiname

            // Tabs become spaces so that the Substring offsets below work whether a line is
            // indented by a tab or by a space.
            line = line.Replace('\t', ' ');
            // Splitting on both characters leaves an empty string between each \r and \n; these
            // are removed next.
            string[] lines = line.Split(new char[2] { '\r', '\n' });

            lines = DeleteFromArray(lines, "");

            // Row index. It moves on at each closing tag, so the fields before the first "</Game>"
            // fill row 0.
            int Game = 0;
            for (int ii = 0; ii < lines.Length; ii++)
            {
                string curLine = lines[ii];
                if (curLine.Contains("</Game>"))
                {
                    Game++;
                    continue;
                }

                if (curLine.Contains("<Title>"))
                {
                    // The offset is the tag length plus one leading character. For example, "
                    // <Title>Chess</Title>" gives "Chess</Title>", then "Chess " once the closing
                    // tag is replaced by a space.
                    Games[Game, 0] = curLine.Substring(8);
                    Games[Game, 0] = Games[Game, 0].Replace("</Title>", " ");
                    continue;
                }
                if (curLine.Contains("<Description>"))
                {
                    Games[Game, 1] = curLine.Substring(14);
                    Games[Game, 1] = Games[Game, 1].Replace("</Description>", " ");
                    continue;
                }
                if (curLine.Contains("<Version>"))
                {
                    Games[Game, 2] = curLine.Substring(10);
                    Games[Game, 2] = Games[Game, 2].Replace("</Version>", " ");
                    continue;
                }
                if (curLine.Contains("<Image>"))
                {
                    // Image and file name lose their closing tag without a trailing space, since
                    // both become parts of file paths.
                    Games[Game, 3] = curLine.Substring(8);
                    Games[Game, 3] = Games[Game, 3].Replace("</Image>", "");
                    continue;
                }
                if (curLine.Contains("<Filename>"))
                {
                    Games[Game, 4] = curLine.Substring(11);
                    Games[Game, 4] = Games[Game, 4].Replace("</Filename>", "");
                    continue;
                }


            }

            LadeBilder(page, t);

        }



        /// <summary>
        /// Reads the whole file from the temp folder that DownloadFTP filled.
        /// </summary>
        public string ReadFile(string Filename)
        {
            Filename = "C:/TorbeToRPG/temp/" + Filename;

            string fileContent = File.ReadAllText(Filename);

            return fileContent;
        }

        /// <summary>
        /// Returns a new array without the elements equal to remove, keeping their order; a first
        /// pass counts the survivors to size the result. For example, ["a", "", "b"] with "" gives
        /// ["a", "b"].
        /// </summary>
        public string[] DeleteFromArray(string[] array, string remove)
        {
            int s = array.Length;

            foreach (string v in array)
            {
                if (v == remove) s--;
            }

            string[] newarray = new string[s];
            int zaehler = 0;

            foreach (string v in array)
            {
                if (v != remove)
                {
                    newarray[zaehler] = v;
                    zaehler++;
                }
            }

            return newarray;
        }

        public void LadeBilder(int Pos, Thread t)
        {
            // Every slot first gets the frame image, so a slot without a row or a picture name
            // keeps it.
            FileStream strm = File.OpenRead("C:/TorbeToRPG/temp/images/Rahmen.bmp");
            // A copy, since a bitmap needs its stream for as long as it is shown.
            Bitmap b0 = new Bitmap(strm);
            Bitmap b1 = new Bitmap(b0);
            b0.Dispose();
            pic1.Image = b1;
            pic2.Image = b1;
            pic3.Image = b1;
            pic4.Image = b1;


            // Each slot is replaced only when its row exists and has a picture name.
            if (Pos < Anzahl && Games[Pos, 3] != "" && Games[Pos, 3] != null)
            {
                FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/images/" + Games[Pos, 3]);
                Bitmap b2 = new Bitmap(strmm);
                pic1.Image = new Bitmap(b2);
                strmm.Close();
            }
            if (Pos + 1 < Anzahl && Games[Pos + 1, 3] != "" && Games[Pos + 1, 3] != null)
            {
                FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/images/" + Games[Pos + 1, 3]);
                Bitmap b2 = new Bitmap(strmm);
                pic2.Image = new Bitmap(b2);
                strmm.Close();
            }
            if (Pos + 2 < Anzahl && Games[Pos + 2, 3] != "" && Games[Pos + 2, 3] != null)
            {
                FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/images/" + Games[Pos + 2, 3]);
                Bitmap b2 = new Bitmap(strmm);
                pic3.Image = new Bitmap(b2);
                strmm.Close();
            }
            if (Pos + 3 < Anzahl && Games[Pos + 3, 3] != "" && Games[Pos + 3, 3] != null)
            {
                FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/images/" + Games[Pos + 3, 3]);
                Bitmap b2 = new Bitmap(strmm);
                pic4.Image = new Bitmap(b2);
                strmm.Close();
            }
            strm.Close();
            // Ends the wait window started by DownloadFTP; this is how the window closes after a
            // successful catalog load.
            t.Abort();
        }

        /// <summary>
        /// Follows the same slot rules as LadeBilder but is used for paging. It has no wait thread
        /// to end and goes through Zeige, which releases each replaced image.
        /// </summary>
        public void LadeBilderWT(int Pos)
        {
            Zeige(pic1, "C:/TorbeToRPG/temp/images/Rahmen.bmp");
            Zeige(pic2, "C:/TorbeToRPG/temp/images/Rahmen.bmp");
            Zeige(pic3, "C:/TorbeToRPG/temp/images/Rahmen.bmp");
            Zeige(pic4, "C:/TorbeToRPG/temp/images/Rahmen.bmp");


            if (Pos < Anzahl && Games[Pos, 3] != "" && Games[Pos, 3] != null)
            {
                Zeige(pic1, "C:/TorbeToRPG/temp/images/" + Games[Pos, 3]);
            }
            if (Pos + 1 < Anzahl && Games[Pos + 1, 3] != "" && Games[Pos + 1, 3] != null)
            {
                Zeige(pic2, "C:/TorbeToRPG/temp/images/" + Games[Pos + 1, 3]);
            }
            if (Pos + 2 < Anzahl && Games[Pos + 2, 3] != "" && Games[Pos + 2, 3] != null)
            {
                Zeige(pic3, "C:/TorbeToRPG/temp/images/" + Games[Pos + 2, 3]);
            }
            if (Pos + 3 < Anzahl && Games[Pos + 3, 3] != "" && Games[Pos + 3, 3] != null)
            {
                Zeige(pic4, "C:/TorbeToRPG/temp/images/" + Games[Pos + 3, 3]);
            }
        }

        /// <summary>
        /// Shows a copy of the image file in pic, so that the file is closed again at once, and
        /// releases the image shown before.
        /// </summary>
        private void Zeige(PictureBox pic, string Filename)
        {
            // The old image is released only after the new one is set, so the box does not point
            // at a disposed image in between.
            Image alt = pic.Image;
            using (Bitmap b = new Bitmap(Filename))
            {
                pic.Image = new Bitmap(b);
            }
            // Null on the first call for a box that has no image yet.
            if (alt != null)
            {
                alt.Dispose();
            }
        }

        /// <summary>
        /// Runs on the thread started by DownloadFTP or DownloadGame and blocks in Application.Run
        /// until that thread is aborted or the window is closed.
        /// </summary>
        public void ShowWaitWindow()
        {
            // Disposed on the way out, also when LadeBilder, DownloadGame or a failed download
            // abort this thread, so that the window does not stay on screen.
            using (wait that = new wait())
            {
                Application.Run(that);
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form before checking the prefix without regard to case,
        /// so ".." parts count. For example, "a/../../b" under C:/TorbeToRPG/ resolves to C:\b and
        /// gives false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string relative)
        {
            string root = Path.GetFullPath(baseFolder);
            string full = Path.GetFullPath(Path.Combine(baseFolder, relative));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void DownloadGame(string Filename)
        {
            // The name comes from games.xml and is used both in the server URL and as the local
            // path, so it is checked first. A rejected name only shows a message and starts
            // nothing.
            if (!IsInsideFolder("C:/TorbeToRPG/", Filename))
            {
                MessageBox.Show("Invalid file name.");
                return;
            }

            System.Threading.Thread myThread;
            myThread = new System.Threading.Thread(new System.Threading.ThreadStart(ShowWaitWindow));
            myThread.IsBackground = true;
            myThread.Start();
            try
            {
                // Get the object used to communicate with the server.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["GameServer"] + Filename);
                request.Credentials = new NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["GameServerUser"], System.Configuration.ConfigurationManager.AppSettings["GameServerPassword"]);
                request.UseBinary = true;
                request.KeepAlive = true;
                request.Timeout = -1;


                request.Method = WebRequestMethods.Ftp.DownloadFile;

                FtpWebResponse serverResponse = (FtpWebResponse)request.GetResponse();
                progress.Maximum = 100;
                progress.Minimum = 0;
                progress.Step = 1;
                progress.Value = 0;

                Stream ftpStream = serverResponse.GetResponseStream();

                // Saved directly under C:/TorbeToRPG/ rather than in temp, so it survives the next
                // catalog load, which deletes only temp.
                var fs = File.Create("C:/TorbeToRPG/" + Filename);
                int bufferSize = 1024;
                byte[] buffer = new byte[bufferSize];
                int readCount;

                while ((readCount = ftpStream.Read(buffer, 0, bufferSize)) > 0)
                {
                    fs.Write(buffer, 0, readCount);
                } //this does DownLoad
                ftpStream.Close();
                serverResponse.Close();
                fs.Close();
            }
            catch
            {
                // The wait window closes also when the download fails.
                myThread.Abort();
                throw;
            }
            // On success the wait window is closed here, before the completion message.
            myThread.Abort();
            MessageBox.Show("Download Complete.");
        }

        private void down1_Click(object sender, EventArgs e)
        {
            // Column 4 holds the file name; the check skips slots without a row.
            if (Anzahl > page)
                DownloadGame(Games[page, 4]);
        }

        private void down2_Click(object sender, EventArgs e)
        {
            if (Anzahl > page + 1)
                DownloadGame(Games[page + 1, 4]);
        }

        private void down3_Click(object sender, EventArgs e)
        {
            if (Anzahl > page + 2)
                DownloadGame(Games[page + 2, 4]);
        }

        private void down4_Click(object sender, EventArgs e)
        {
            if (Anzahl > page + 3)
                DownloadGame(Games[page + 3, 4]);
        }

        private void refresh_Click(object sender, EventArgs e)
        {
            // Any other text leaves the current catalog as it is.
            if (Language.Text.Contains("German"))
            {
                DownloadFTP("german.zip");
            }
            else if (Language.Text.Contains("English"))
            {
                DownloadFTP("english.zip");
            }
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Downloader));
            this.pic1 = new System.Windows.Forms.PictureBox();
            this.pic2 = new System.Windows.Forms.PictureBox();
            this.pic3 = new System.Windows.Forms.PictureBox();
            this.pic4 = new System.Windows.Forms.PictureBox();
            this.schliessen = new System.Windows.Forms.Button();
            this.next = new System.Windows.Forms.Button();
            this.previous = new System.Windows.Forms.Button();
            this.down1 = new System.Windows.Forms.Button();
            this.down2 = new System.Windows.Forms.Button();
            this.down3 = new System.Windows.Forms.Button();
            this.down4 = new System.Windows.Forms.Button();
            this.Language = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.refresh = new System.Windows.Forms.Button();
            this.progress = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).BeginInit();
            this.SuspendLayout();
            // 
            // pic1
            // 
            this.pic1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic1.BackgroundImage")));
            this.pic1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pic1.InitialImage")));
            this.pic1.Location = new System.Drawing.Point(18, 49);
            this.pic1.Name = "pic1";
            this.pic1.Size = new System.Drawing.Size(144, 194);
            this.pic1.TabIndex = 0;
            this.pic1.TabStop = false;
            this.pic1.Click += new System.EventHandler(this.pic1_Click);
            // 
            // pic2
            // 
            this.pic2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic2.BackgroundImage")));
            this.pic2.Location = new System.Drawing.Point(168, 49);
            this.pic2.Name = "pic2";
            this.pic2.Size = new System.Drawing.Size(144, 194);
            this.pic2.TabIndex = 1;
            this.pic2.TabStop = false;
            this.pic2.Click += new System.EventHandler(this.pic2_Click);
            // 
            // pic3
            // 
            this.pic3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic3.BackgroundImage")));
            this.pic3.Location = new System.Drawing.Point(318, 49);
            this.pic3.Name = "pic3";
            this.pic3.Size = new System.Drawing.Size(144, 194);
            this.pic3.TabIndex = 2;
            this.pic3.TabStop = false;
            this.pic3.Click += new System.EventHandler(this.pic3_Click);
            // 
            // pic4
            // 
            this.pic4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic4.BackgroundImage")));
            this.pic4.Location = new System.Drawing.Point(468, 49);
            this.pic4.Name = "pic4";
            this.pic4.Size = new System.Drawing.Size(144, 194);
            this.pic4.TabIndex = 3;
            this.pic4.TabStop = false;
            this.pic4.Click += new System.EventHandler(this.pic4_Click);
            // 
            // schliessen
            // 
            this.schliessen.Location = new System.Drawing.Point(18, 307);
            this.schliessen.Name = "schliessen";
            this.schliessen.Size = new System.Drawing.Size(594, 23);
            this.schliessen.TabIndex = 5;
            this.schliessen.Text = "Close";
            this.schliessen.UseVisualStyleBackColor = true;
            this.schliessen.Click += new System.EventHandler(this.schliessen_Click);
            // 
            // next
            // 
            this.next.Location = new System.Drawing.Point(468, 278);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(144, 23);
            this.next.TabIndex = 6;
            this.next.Text = "Next Page >>";
            this.next.UseVisualStyleBackColor = true;
            this.next.Click += new System.EventHandler(this.next_Click);
            // 
            // previous
            // 
            this.previous.Location = new System.Drawing.Point(18, 278);
            this.previous.Name = "previous";
            this.previous.Size = new System.Drawing.Size(144, 23);
            this.previous.TabIndex = 7;
            this.previous.Text = "<< Previous Page";
            this.previous.UseVisualStyleBackColor = true;
            this.previous.Click += new System.EventHandler(this.previous_Click);
            // 
            // down1
            // 
            this.down1.Location = new System.Drawing.Point(18, 249);
            this.down1.Name = "down1";
            this.down1.Size = new System.Drawing.Size(144, 23);
            this.down1.TabIndex = 8;
            this.down1.Text = "Download";
            this.down1.UseVisualStyleBackColor = true;
            this.down1.Click += new System.EventHandler(this.down1_Click);
            // 
            // down2
            // 
            this.down2.Location = new System.Drawing.Point(168, 249);
            this.down2.Name = "down2";
            this.down2.Size = new System.Drawing.Size(144, 23);
            this.down2.TabIndex = 9;
            this.down2.Text = "Download";
            this.down2.UseVisualStyleBackColor = true;
            this.down2.Click += new System.EventHandler(this.down2_Click);
            // 
            // down3
            // 
            this.down3.Location = new System.Drawing.Point(318, 249);
            this.down3.Name = "down3";
            this.down3.Size = new System.Drawing.Size(144, 23);
            this.down3.TabIndex = 10;
            this.down3.Text = "Download";
            this.down3.UseVisualStyleBackColor = true;
            this.down3.Click += new System.EventHandler(this.down3_Click);
            // 
            // down4
            // 
            this.down4.Location = new System.Drawing.Point(468, 249);
            this.down4.Name = "down4";
            this.down4.Size = new System.Drawing.Size(144, 23);
            this.down4.TabIndex = 11;
            this.down4.Text = "Download";
            this.down4.UseVisualStyleBackColor = true;
            this.down4.Click += new System.EventHandler(this.down4_Click);
            // 
            // Language
            // 
            this.Language.FormattingEnabled = true;
            this.Language.Location = new System.Drawing.Point(76, 12);
            this.Language.Name = "Language";
            this.Language.Size = new System.Drawing.Size(386, 21);
            this.Language.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Language";
            // 
            // refresh
            // 
            this.refresh.Location = new System.Drawing.Point(468, 10);
            this.refresh.Name = "refresh";
            this.refresh.Size = new System.Drawing.Size(144, 23);
            this.refresh.TabIndex = 15;
            this.refresh.Text = "Refresh";
            this.refresh.UseVisualStyleBackColor = true;
            this.refresh.Click += new System.EventHandler(this.refresh_Click);
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(169, 279);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(293, 23);
            this.progress.TabIndex = 16;
            // 
            // Downloader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 342);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.refresh);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Language);
            this.Controls.Add(this.down4);
            this.Controls.Add(this.down3);
            this.Controls.Add(this.down2);
            this.Controls.Add(this.down1);
            this.Controls.Add(this.previous);
            this.Controls.Add(this.next);
            this.Controls.Add(this.schliessen);
            this.Controls.Add(this.pic4);
            this.Controls.Add(this.pic3);
            this.Controls.Add(this.pic2);
            this.Controls.Add(this.pic1);
            this.Name = "Downloader";
            this.Text = "Downloader";
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
