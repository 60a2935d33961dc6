/*
 * A fixed-size dialog window holding one label that tells the user a download is under way.
 */
using System.Windows.Forms;

namespace BravaTor
{
    /// <summary>
    /// The small window shown while Downloader fetches a file from the game server.
    /// </summary>
    public class wait : Form
    {
        private Label label1;

        public wait()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Downloading, please wait...";
            // 
            // wait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(220, 43);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "wait";
            this.Text = "Please wait";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
