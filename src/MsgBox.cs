/*
 * Yes/No dialog asking whether the operating device is enabled for the club start. The two buttons
 * carry no click handlers; their DialogResult values (Yes for Ja, No for Nein) close the form when
 * it is shown modally and become the result of ShowDialog. The form is TopMost and centred on its
 * owner.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Shown after a new clock device was initialised: the breeder starts the Club-Abschlag on the
    /// device. The device answers the dialog itself through the serial handler (0x8C = Ja,
    /// 0x1B with 0x8D = Nein); the buttons do the same by hand.
    /// </summary>
    public class MsgBox : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblTitel;
        private Label lblText;
        private Button btnJa;
        private Button btnNein;

        protected MainForm MainForm => mainForm;

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the main form
        /// reference is stored.
        /// </summary>
        public MsgBox(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public MsgBox()
        {
            InitializeComponent();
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
            this.lblTitel = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.btnJa = new System.Windows.Forms.Button();
            this.btnNein = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitel
            // 
            this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitel.Location = new System.Drawing.Point(12, 12);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(396, 24);
            this.lblTitel.TabIndex = 0;
            this.lblTitel.Text = "Bediengerät ist initialisiert";
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 44);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(396, 60);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "Bitte jetzt am Bediengerät den CLUB-Abschlag starten." + Environment.NewLine + Environment.NewLine +
                "Ist das Bediengerät für den CLUB-Abschlag freigeschaltet?";
            // 
            // btnJa
            // 
            this.btnJa.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnJa.Location = new System.Drawing.Point(212, 116);
            this.btnJa.Name = "btnJa";
            this.btnJa.Size = new System.Drawing.Size(95, 25);
            this.btnJa.TabIndex = 2;
            this.btnJa.Text = "Ja";
            this.btnJa.UseVisualStyleBackColor = true;
            // 
            // btnNein
            // 
            this.btnNein.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNein.Location = new System.Drawing.Point(313, 116);
            this.btnNein.Name = "btnNein";
            this.btnNein.Size = new System.Drawing.Size(95, 25);
            this.btnNein.TabIndex = 3;
            this.btnNein.Text = "Nein";
            this.btnNein.UseVisualStyleBackColor = true;
            // 
            // MsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(420, 153);
            this.Controls.Add(this.btnNein);
            this.Controls.Add(this.btnJa);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblTitel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBox";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CLUB-Abschlag";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
