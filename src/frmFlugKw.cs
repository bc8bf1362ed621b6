using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Asks the flight week when the strip gives none. The chosen week (two digits) is set in
    /// MainForm.sFlugKw however the dialog is closed; it starts at the current flight week.
    /// </summary>
    public class frmFlugKw : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblText;
        private Label label1;
        private NumericUpDown numFlugKw;
        private Button btnOk;

        protected MainForm MainForm => mainForm;

        public frmFlugKw(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmFlugKw()
        {
            InitializeComponent();
        }

        private void frmFlugKw_Load(object sender, EventArgs e)
        {
            int kw = mainForm.GetFlugwoche();
            numFlugKw.Value = Math.Max(numFlugKw.Minimum, Math.Min(numFlugKw.Maximum, kw));
        }

        private void frmFlugKw_FormClosing(object sender, FormClosingEventArgs e)
        {
            mainForm.sFlugKw = ((int)numFlugKw.Value).ToString("00");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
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
            this.label1 = new System.Windows.Forms.Label();
            this.numFlugKw = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numFlugKw)).BeginInit();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 15);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(296, 45);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Der Uhrenstreifen enthält keine Flugwoche. Bitte die Kalenderwoche des Fluges angeben.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Flugwoche (KW):";
            // 
            // numFlugKw
            // 
            this.numFlugKw.Location = new System.Drawing.Point(121, 70);
            this.numFlugKw.Maximum = new decimal(new int[] { 53, 0, 0, 0 });
            this.numFlugKw.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFlugKw.Name = "numFlugKw";
            this.numFlugKw.Size = new System.Drawing.Size(50, 20);
            this.numFlugKw.TabIndex = 2;
            this.numFlugKw.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(189, 105);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(119, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Übernehmen";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmFlugKw
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 140);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.numFlugKw);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFlugKw";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Flugwoche";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFlugKw_FormClosing);
            this.Load += new System.EventHandler(this.frmFlugKw_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numFlugKw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
