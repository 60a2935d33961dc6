/*
 * A launcher window that lists every file directly inside C:/TorbeToRPG/ in a combo box and starts
 * the selected file as a zip archive. The constructor creates that folder before Init reads it,
 * and after the Downloader dialog closes, the list is rebuilt. Starting wipes and recreates a temp
 * folder, extracts the archive into it, skips entries that would land outside it, then runs Game1
 * on a new thread and closes this window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;


namespace BravaTor
{
    public class Start_Game : Form
    {
        private ComboBox Games;
        private Button start;
        private Button exit;
        private Button SearchOnline;
        private System.ComponentModel.IContainer components = null;
        public Start_Game()
        {
            // Directory.GetFiles throws if the folder is missing, so it must exist before Init
            // lists it.
            if (!System.IO.Directory.Exists("C:/TorbeToRPG/"))
            {
                System.IO.Directory.CreateDirectory("C:/TorbeToRPG/");
            }

            this.InitializeComponent();//Initialize the components of the window
            this.Init();
        }
        private void Init()
        {

            this.Text = "TORVATIA Game Launcher";
            List<string> filelist = this.GetFileList();
            foreach (string s in filelist)
            {
                this.Games.Items.Add(s);
            }
        }
        private void SearchOnline_Click(object sender, EventArgs e)//Searches for Games online
        {
            using (Downloader down = new Downloader())
            {
                down.ShowDialog();
            }
            // Init only appends items, so without this clear every entry would appear twice.
            this.Games.Items.Clear();
            this.Init();
        }
        private void start_Click(object sender, EventArgs e)
        {
            // Holds the full path from GetFileList, or whatever the user typed into the editable
            // box.
            String name = this.Games.Text;
            if (System.IO.File.Exists(name))
            {
                // Recreating the folder removes files left by the previously started archive.
                if (System.IO.Directory.Exists("C:/TorbeToRPG/temp/"))
                {
                    System.IO.Directory.Delete("C:/TorbeToRPG/temp/", true);
                }
                System.IO.Directory.CreateDirectory("C:/TorbeToRPG/temp/");
                string baseDir = Path.GetFullPath("C:/TorbeToRPG/temp/");
                using (ZipFile zip = ZipFile.Read(name)) {
                    foreach (ZipEntry e1 in zip)
                    {
                        // For example, an entry named "../x.dll" resolves to C:\TorbeToRPG\x.dll,
                        // which lacks the C:\TorbeToRPG\temp\ prefix and is skipped.
                        string target = Path.GetFullPath(Path.Combine(baseDir, e1.FileName));
                        if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        e1.Extract("C:/TorbeToRPG/temp/");
                    }
                }
                // A new thread is foreground by default, so the game keeps running after the form
                // closes on the next line.
                Thread t2 = new Thread(new ThreadStart(this.StartXNAGame));
                t2.Start();
                this.Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("File doesn't exist!");
            }
        }
        public void StartXNAGame()
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }


        private void exit_Click(object sender, EventArgs e)//Exits the Launcher
        {
            this.Close();
        }
        /// <summary>
        /// GetFiles returns full paths of files only, so the temp subfolder never appears in the
        /// list.
        /// </summary>
        public List<string> GetFileList()//Gets all available games 
        {
            
            List<string> filelist = new List<string>();
            try
            {
                String[] Files = Directory.GetFiles("C:/TorbeToRPG/");
                for (int i = 0; i < Files.Length; i++)
                {
                    filelist.Add(Files[i]);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return filelist;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The title set here is later replaced by Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.Games = new System.Windows.Forms.ComboBox();
            this.start = new System.Windows.Forms.Button();
            this.exit = new System.Windows.Forms.Button();
            this.SearchOnline = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Games
            // 
            this.Games.FormattingEnabled = true;
            this.Games.Location = new System.Drawing.Point(12, 12);
            this.Games.Name = "Games";
            this.Games.Size = new System.Drawing.Size(255, 21);
            this.Games.TabIndex = 0;
            // 
            // start
            // 
            this.start.Location = new System.Drawing.Point(12, 39);
            this.start.Name = "start";
            this.start.Size = new System.Drawing.Size(109, 23);
            this.start.TabIndex = 1;
            this.start.Text = "Start Game";
            this.start.UseVisualStyleBackColor = true;
            this.start.Click += new System.EventHandler(this.start_Click);
            // 
            // exit
            // 
            this.exit.Location = new System.Drawing.Point(158, 39);
            this.exit.Name = "exit";
            this.exit.Size = new System.Drawing.Size(109, 23);
            this.exit.TabIndex = 2;
            this.exit.Text = "Exit";
            this.exit.UseVisualStyleBackColor = true;
            this.exit.Click += new System.EventHandler(this.exit_Click);
            // 
            // SearchOnline
            // 
            this.SearchOnline.Location = new System.Drawing.Point(12, 68);
            this.SearchOnline.Name = "SearchOnline";
            this.SearchOnline.Size = new System.Drawing.Size(255, 23);
            this.SearchOnline.TabIndex = 3;
            this.SearchOnline.Text = "Search new Games online";
            this.SearchOnline.UseVisualStyleBackColor = true;
            this.SearchOnline.Click += new System.EventHandler(this.SearchOnline_Click);
            // 
            // Start_Game
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 102);
            this.Controls.Add(this.SearchOnline);
            this.Controls.Add(this.exit);
            this.Controls.Add(this.start);
            this.Controls.Add(this.Games);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Start_Game";
            this.Text = "Start_Game";
            this.ResumeLayout(false);

        }
    }
}
