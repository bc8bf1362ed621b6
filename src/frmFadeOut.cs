using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Hint shown when the stored COM port can't be opened at the start: choose the port and open
    /// it. The hint stays for a moment, fades out and closes itself; a click closes it at once.
    /// </summary>
    public class frmFadeOut : Form
    {
        private IContainer components;
        private Label lblText;
        private Timer timerFade;
        private int iTicks = 0;

        /// <summary>Ticks of 100 ms before the fading starts.</summary>
        private const int iHoldTicks = 30;

        public frmFadeOut()
        {
            InitializeComponent();
        }

        private void frmFadeOut_Shown(object sender, EventArgs e)
        {
            timerFade.Start();
        }

        private void timerFade_Tick(object sender, EventArgs e)
        {
            iTicks++;
            if (iTicks <= iHoldTicks)
            {
                return;
            }
            Opacity -= 0.1;
            if (Opacity <= 0.05)
            {
                timerFade.Stop();
                Close();
            }
        }

        private void lblText_Click(object sender, EventArgs e)
        {
            timerFade.Stop();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblText = new System.Windows.Forms.Label();
            this.timerFade = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.ForeColor = System.Drawing.Color.White;
            this.lblText.Name = "lblText";
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Bitte die serielle Schnittstelle (COM-Port) des Adapters auswählen und öffnen.";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText.Click += new System.EventHandler(this.lblText_Click);
            // 
            // timerFade
            // 
            this.timerFade.Interval = 100;
            this.timerFade.Tick += new System.EventHandler(this.timerFade_Tick);
            // 
            // frmFadeOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(420, 90);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmFadeOut";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hinweis";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.frmFadeOut_Shown);
            this.ResumeLayout(false);
        }
    }
}
