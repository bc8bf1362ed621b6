using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Club adapter with or without radio clock (MainForm.bAdapterMitFunkuhr), saved in
    /// config.ini.
    /// </summary>
    public class frmDirektAdapter : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private GroupBox gbDirektAdapter;
        private RadioButton rbMitFU;
        private RadioButton rbOhneFU;
        private Button btnOk;
        private Button btnAbbrechen;

        protected MainForm MainForm => mainForm;

        public frmDirektAdapter(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmDirektAdapter()
        {
            InitializeComponent();
        }

        private void frmDirektAdapter_Load(object sender, EventArgs e)
        {
            rbMitFU.Checked = mainForm.bAdapterMitFunkuhr;
            rbOhneFU.Checked = !mainForm.bAdapterMitFunkuhr;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            mainForm.bAdapterMitFunkuhr = rbMitFU.Checked;
            mainForm.IniDataWrite();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnAbbrechen_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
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
            this.gbDirektAdapter = new System.Windows.Forms.GroupBox();
            this.rbMitFU = new System.Windows.Forms.RadioButton();
            this.rbOhneFU = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnAbbrechen = new System.Windows.Forms.Button();
            this.gbDirektAdapter.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDirektAdapter
            // 
            this.gbDirektAdapter.Controls.Add(this.rbOhneFU);
            this.gbDirektAdapter.Controls.Add(this.rbMitFU);
            this.gbDirektAdapter.Location = new System.Drawing.Point(12, 12);
            this.gbDirektAdapter.Name = "gbDirektAdapter";
            this.gbDirektAdapter.Size = new System.Drawing.Size(286, 75);
            this.gbDirektAdapter.TabIndex = 0;
            this.gbDirektAdapter.TabStop = false;
            this.gbDirektAdapter.Text = "Direkt-Adapter";
            // 
            // rbMitFU
            // 
            this.rbMitFU.AutoSize = true;
            this.rbMitFU.Location = new System.Drawing.Point(15, 22);
            this.rbMitFU.Name = "rbMitFU";
            this.rbMitFU.Size = new System.Drawing.Size(130, 17);
            this.rbMitFU.TabIndex = 0;
            this.rbMitFU.TabStop = true;
            this.rbMitFU.Text = "Adapter mit Funkuhr";
            this.rbMitFU.UseVisualStyleBackColor = true;
            // 
            // rbOhneFU
            // 
            this.rbOhneFU.AutoSize = true;
            this.rbOhneFU.Location = new System.Drawing.Point(15, 45);
            this.rbOhneFU.Name = "rbOhneFU";
            this.rbOhneFU.Size = new System.Drawing.Size(135, 17);
            this.rbOhneFU.TabIndex = 1;
            this.rbOhneFU.Text = "Adapter ohne Funkuhr";
            this.rbOhneFU.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(54, 100);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(119, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Übernehmen";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAbbrechen
            // 
            this.btnAbbrechen.Location = new System.Drawing.Point(179, 100);
            this.btnAbbrechen.Name = "btnAbbrechen";
            this.btnAbbrechen.Size = new System.Drawing.Size(119, 23);
            this.btnAbbrechen.TabIndex = 2;
            this.btnAbbrechen.Text = "Abbrechen";
            this.btnAbbrechen.UseVisualStyleBackColor = true;
            this.btnAbbrechen.Click += new System.EventHandler(this.btnAbbrechen_Click);
            // 
            // frmDirektAdapter
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnAbbrechen;
            this.ClientSize = new System.Drawing.Size(310, 135);
            this.Controls.Add(this.btnAbbrechen);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbDirektAdapter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDirektAdapter";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Direkt-Adapter";
            this.Load += new System.EventHandler(this.frmDirektAdapter_Load);
            this.gbDirektAdapter.ResumeLayout(false);
            this.gbDirektAdapter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
