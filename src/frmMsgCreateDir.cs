using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Asks whether year subfolders (einsatzlisten, uhrenstreifen, wdatei) are made under the
    /// chosen data folder: Ja gives DialogResult.Yes, Nein DialogResult.No.
    /// </summary>
    public class frmMsgCreateDir : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblText;
        private Button btnJa;
        private Button btnNein;

        protected MainForm MainForm => mainForm;

        public frmMsgCreateDir(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmMsgCreateDir()
        {
            InitializeComponent();
            string jahr = DateTime.Now.ToString("yyyy");
            lblText.Text = "Sollen im gewählten Ordner Unterordner für jedes Jahr angelegt werden?" + Environment.NewLine + Environment.NewLine +
                "Ja:  " + jahr + "\\einsatzlisten, " + jahr + "\\uhrenstreifen, " + jahr + "\\wdatei" + Environment.NewLine +
                "Nein: alle Dateien direkt im gewählten Ordner";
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
            this.btnJa = new System.Windows.Forms.Button();
            this.btnNein = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 15);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(396, 75);
            this.lblText.TabIndex = 0;
            // 
            // btnJa
            // 
            this.btnJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnJa.Location = new System.Drawing.Point(164, 100);
            this.btnJa.Name = "btnJa";
            this.btnJa.Size = new System.Drawing.Size(119, 23);
            this.btnJa.TabIndex = 1;
            this.btnJa.Text = "Ja";
            this.btnJa.UseVisualStyleBackColor = true;
            // 
            // btnNein
            // 
            this.btnNein.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNein.Location = new System.Drawing.Point(289, 100);
            this.btnNein.Name = "btnNein";
            this.btnNein.Size = new System.Drawing.Size(119, 23);
            this.btnNein.TabIndex = 2;
            this.btnNein.Text = "Nein";
            this.btnNein.UseVisualStyleBackColor = true;
            // 
            // frmMsgCreateDir
            // 
            this.AcceptButton = this.btnJa;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnNein;
            this.ClientSize = new System.Drawing.Size(420, 135);
            this.Controls.Add(this.btnNein);
            this.Controls.Add(this.btnJa);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMsgCreateDir";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unterordner anlegen?";
            this.ResumeLayout(false);
        }
    }
}
