/*
 * Shows one catalog entry in a small read-only form. The constructor copies the title, description
 * and version into text boxes. When an image name is given, it loads that picture from the local
 * temp images folder into the picture box. The Close button only closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BravaTor
{
    public class Description : Form
    {
        private PictureBox pic1;
        private TextBox Title;
        private Label label1;
        private TextBox Descr;
        private Label label2;
        private TextBox version;
        private Label label3;
        private Button close;

        private string Image = null;
        private string sFile = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Description(string tmpTitle, string tmpBeschreibung, string tmpVersion, string tmpImage, string tmpFile)
        {
            InitializeComponent();
            
            Title.Text = tmpTitle;
            Descr.Text = tmpBeschreibung;
            version.Text = tmpVersion;

            // A null or empty name leaves the picture box with its designer background image.
            if (tmpImage != null && tmpImage != "")
            {
                using (FileStream strmm = File.OpenRead("C:/TorbeToRPG/temp/images/" + tmpImage))
                using (Bitmap b1 = new Bitmap(strmm))
                {
                    // The copy lets both usings close the file at once, since a bitmap read from a
                    // stream needs that stream for as long as it lives.
                    pic1.Image = new Bitmap(b1);
                }
            }
        }

        private void close_Click(object sender, EventArgs e)
        {
            Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Description));
            this.pic1 = new System.Windows.Forms.PictureBox();
            this.Title = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Descr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.version = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).BeginInit();
            this.SuspendLayout();
            // 
            // pic1
            // 
            this.pic1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pic1.BackgroundImage")));
            this.pic1.Location = new System.Drawing.Point(321, 11);
            this.pic1.Name = "pic1";
            this.pic1.Size = new System.Drawing.Size(144, 194);
            this.pic1.TabIndex = 4;
            this.pic1.TabStop = false;
            // 
            // Title
            // 
            this.Title.Location = new System.Drawing.Point(81, 11);
            this.Title.Name = "Title";
            this.Title.ReadOnly = true;
            this.Title.Size = new System.Drawing.Size(234, 20);
            this.Title.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Title:";
            // 
            // Descr
            // 
            this.Descr.Location = new System.Drawing.Point(81, 37);
            this.Descr.Multiline = true;
            this.Descr.Name = "Descr";
            this.Descr.ReadOnly = true;
            this.Descr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Descr.Size = new System.Drawing.Size(234, 142);
            this.Descr.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Description:";
            // 
            // version
            // 
            this.version.Location = new System.Drawing.Point(81, 185);
            this.version.Name = "version";
            this.version.ReadOnly = true;
            this.version.Size = new System.Drawing.Size(234, 20);
            this.version.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 188);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Version:";
            // 
            // close
            // 
            this.close.Location = new System.Drawing.Point(15, 211);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(450, 23);
            this.close.TabIndex = 11;
            this.close.Text = "Close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // Description
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 249);
            this.Controls.Add(this.close);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.version);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Descr);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Title);
            this.Controls.Add(this.pic1);
            this.Name = "Description";
            this.Text = "Description";
            ((System.ComponentModel.ISupportInitialize)(this.pic1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
