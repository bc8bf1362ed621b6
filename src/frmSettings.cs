using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Settings dialog for one section ("COM", "DRUCK", "MAIL", "OPTIONEN"). Its menu items are
    /// hidden; the settings themselves are made in the main window.
    /// </summary>
    public class frmSettings : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblText;
        private Button btnSchliessen;

        protected MainForm MainForm => mainForm;

        public frmSettings(MainForm mainForm, string section)
            : this()
        {
            this.mainForm = mainForm;
            Text = "Einstellungen - " + section;
        }

        public frmSettings()
        {
            InitializeComponent();
        }

        private void btnSchliessen_Click(object sender, EventArgs e)
        {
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
            this.lblText = new System.Windows.Forms.Label();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 15);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(296, 40);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Die Einstellungen werden im Hauptfenster vorgenommen.";
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.Location = new System.Drawing.Point(189, 65);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(119, 23);
            this.btnSchliessen.TabIndex = 1;
            this.btnSchliessen.Text = "Schließen";
            this.btnSchliessen.UseVisualStyleBackColor = true;
            this.btnSchliessen.Click += new System.EventHandler(this.btnSchliessen_Click);
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(320, 100);
            this.Controls.Add(this.btnSchliessen);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            this.ResumeLayout(false);
        }
    }
}
