/*
 * Dialog that shows the system's current time zone next to the one the MainForm needs, and lets
 * the user apply the needed zone (MainForm.sTimeZoneId) through MainForm.SetTimeZone. A false
 * result or an exception counts as failure: the exception is logged, the dialog stays open and an
 * error box names the needed zone for manual setting. Only success clears MainForm._bTimeZoneError
 * and closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Shown when the system time zone is not the German one: shows both zones and sets the
    /// wanted zone (MainForm.sTimeZoneId) through MainForm.SetTimeZone. Success clears
    /// _bTimeZoneError.
    /// </summary>
    public class frmZeitZone : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblTitel;
        private Label label1;
        private Label label2;
        private Label lblIst;
        private Label lblSoll;
        private Label lblHinweis;
        private Button btnSetzen;
        private Button btnSchliessen;

        protected MainForm MainForm => mainForm;

        public frmZeitZone(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmZeitZone()
        {
            InitializeComponent();
        }

        private void frmZeitZone_Load(object sender, EventArgs e)
        {
            // The labels are filled once on Load and do not follow later changes to the MainForm's
            // values.
            lblIst.Text = mainForm.sSystemTimeZone;
            lblSoll.Text = mainForm.sTimeZoneSoll;
        }

        private void btnSetzen_Click(object sender, EventArgs e)
        {
            bool ok;
            try
            {
                ok = mainForm.SetTimeZone(mainForm.sTimeZoneId);
            }
            catch (Exception ex)
            {
                mainForm.WriteLog(ex.Message, "FRMZEITZONE");
                ok = false;
            }
            if (ok)
            {
                mainForm._bTimeZoneError = false;
                MessageBox.Show("Die Zeitzone wurde eingestellt.", "Zeitzone", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult before Close lets a ShowDialog caller see OK; the close
                // button or Escape (CancelButton) leave the error flag unchanged.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Die Zeitzone konnte nicht eingestellt werden." + Environment.NewLine + Environment.NewLine +
                    "Bitte stellen Sie die Zeitzone in der Systemsteuerung ein:" + Environment.NewLine + mainForm.sTimeZoneSoll,
                    "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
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
            this.lblTitel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblIst = new System.Windows.Forms.Label();
            this.lblSoll = new System.Windows.Forms.Label();
            this.lblHinweis = new System.Windows.Forms.Label();
            this.btnSetzen = new System.Windows.Forms.Button();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitel
            // 
            this.lblTitel.AutoSize = true;
            this.lblTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitel.ForeColor = System.Drawing.Color.Red;
            this.lblTitel.Location = new System.Drawing.Point(12, 15);
            this.lblTitel.Name = "lblTitel";
            this.lblTitel.Size = new System.Drawing.Size(200, 15);
            this.lblTitel.TabIndex = 0;
            this.lblTitel.Text = "Falsche Zeitzone eingestellt!";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Eingestellt:";
            // 
            // lblIst
            // 
            this.lblIst.Location = new System.Drawing.Point(121, 49);
            this.lblIst.Name = "lblIst";
            this.lblIst.Size = new System.Drawing.Size(330, 30);
            this.lblIst.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Benötigt:";
            // 
            // lblSoll
            // 
            this.lblSoll.Location = new System.Drawing.Point(121, 85);
            this.lblSoll.Name = "lblSoll";
            this.lblSoll.Size = new System.Drawing.Size(330, 30);
            this.lblSoll.TabIndex = 4;
            // 
            // lblHinweis
            // 
            this.lblHinweis.Location = new System.Drawing.Point(12, 121);
            this.lblHinweis.Name = "lblHinweis";
            this.lblHinweis.Size = new System.Drawing.Size(439, 30);
            this.lblHinweis.TabIndex = 5;
            this.lblHinweis.Text = "Ohne die richtige Zeitzone ist kein CLUB-Abschlag möglich. Die Zeitzone kann jetzt eingestellt werden.";
            // 
            // btnSetzen
            // 
            this.btnSetzen.Location = new System.Drawing.Point(207, 160);
            this.btnSetzen.Name = "btnSetzen";
            this.btnSetzen.Size = new System.Drawing.Size(119, 23);
            this.btnSetzen.TabIndex = 6;
            this.btnSetzen.Text = "Zeitzone einstellen";
            this.btnSetzen.UseVisualStyleBackColor = true;
            this.btnSetzen.Click += new System.EventHandler(this.btnSetzen_Click);
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.Location = new System.Drawing.Point(332, 160);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(119, 23);
            this.btnSchliessen.TabIndex = 7;
            this.btnSchliessen.Text = "Schließen";
            this.btnSchliessen.UseVisualStyleBackColor = true;
            this.btnSchliessen.Click += new System.EventHandler(this.btnSchliessen_Click);
            // 
            // frmZeitZone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(463, 195);
            this.Controls.Add(this.btnSchliessen);
            this.Controls.Add(this.btnSetzen);
            this.Controls.Add(this.lblHinweis);
            this.Controls.Add(this.lblSoll);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblIst);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTitel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmZeitZone";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zeitzone";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmZeitZone_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
