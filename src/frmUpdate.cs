/*
 * Shows the running version, build and version date taken from the main form, then checks for a
 * newer release once the dialog is on screen and reports the result in the status label. Load
 * fills the current-version labels and hides the new-version panel. Shown runs the check so the
 * window is already painted while the status text changes. The check first tests whether the
 * server is reachable with a short-lived network helper, then asks the main form for update data
 * and fills the panel when the reply flags a new version. The open button shows a notice and then
 * opens the download page through the main form's shell helper.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CysaZo
{
    public class frmUpdate : Form
    {
        /// <summary>
        /// Supplies version data, the update query and the shell helper; SetForm dereferences it on
        /// Load, so the form must be built through the MainForm constructor.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Lives only for the duration of one DoCheck call: created at its start and cleared in its
        /// finally block.
        /// </summary>
        private clsNet _cN;
        private IContainer components;
        private Button btnOpen;
        private Button btnClose;
        private Label label10;
        private Label label9;
        private Label lblNeuVer;
        private Label lblNeuBuild;
        private Label lblNeuVerDatum;
        private Label label4;
        private Panel pnlNeu;
        private Label lblVerDatum;
        private Label label6;
        private Label lblBuild;
        private Label lblVer;
        private Label label3;
        private Label label2;
        private Label lblInfo;

        protected MainForm MainForm => mainForm;

        public frmUpdate(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmUpdate()
        {
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        private void FrmUpdateLoad(object sender, EventArgs e)
        {
            SetForm();
            return;
        }

        private void SetForm()
        {
            Text = "Update";
            lblVer.Text = mainForm._cGAI._asVersion;
            lblVerDatum.Text = mainForm._APPDATE;
            lblBuild.Text = mainForm._cGAI._asBuildNr;
            // Stays hidden unless DoCheck receives a reply flagged "JA".
            pnlNeu.Visible = false;
            lblNeuBuild.Text = "";
            lblNeuVer.Text = "";
            lblNeuVerDatum.Text = "";
        }

        private void FrmUpdateShown(object sender, EventArgs e)
        {
            // Shown fires after the first paint, so the status label is visible while the check
            // runs on the UI thread.
            DoCheck();
            return;
        }

        private void DoCheck()
        {
            try
            {
                _cN = new clsNet();
                lblInfo.Text = "Prüfe ob der SOLROZA-Server erreichbar ist ...";
                // DoEvents lets the new status text repaint before the blocking call, and the
                // sleep keeps it readable for half a second.
                Application.DoEvents();
                Thread.Sleep(500);
                // The update query runs only when this reports the server as reachable; otherwise
                // the label shows the unreachable message and the panel stays hidden.
                if (_cN.CheckInternetConnection("solroza.example", 3, 1000))
                {
                    lblInfo.Text = "Es wird nach Updates gesucht ...";
                    Application.DoEvents();
                    Thread.Sleep(500);
                    // With a "JA" flag the reply must hold at least four entries: flag, version,
                    // build, date. A null flag is turned into an empty string and takes the
                    // up-to-date branch.
                    var strArray = mainForm.CheckForUpdate();
                    if ((strArray[0] ?? "") == "JA")
                    {
                        lblNeuVer.Text = strArray[1];
                        lblNeuBuild.Text = strArray[2];
                        lblNeuVerDatum.Text = strArray[3];
                        pnlNeu.Visible = true;
                        lblInfo.Text = "Es ist eine neue Version vorhanden!";
                    }
                    else
                        lblInfo.Text = string.Format("{0} ist auf dem aktuellen Stand!",
                            mainForm._cGAI._asProduct);
                }
                else
                    lblInfo.Text = "Der SOLROZA-Server ist momentan nicht erreichbar!\r\nBitte versuchen Sie es später erneut!";
                return;
            }
            catch (Exception)
            {
                // Any exception in the check ends here with code up1001; labels keep whatever text
                // was set before the failure.
                MessageBox.Show("Es ist ein interner Fehler aufgetreten! (up1001)", "FEHLER",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                // Runs on every exit path, including the returns inside try and catch.
                _cN = null;
            }
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            Close();
            return;
        }

        private void BtnOpenClick(object sender, EventArgs e)
        {
            try
            {
                // The notice is modal, so the browser opens only after it is acknowledged.
                MessageBox.Show(string.Concat("Sie werden auf die Internetseite von SOLROZA weitergeleitet. Dort können Sie die aktuelle Version von " +
                                mainForm._cGAI._asProduct + " herunterladen.",
                    "Wenn Sie das Update installieren möchten, beenden Sie bitte vorher ",
                    mainForm._cGAI._asProduct, "."), "INFORMATION", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The address is the main form's _cNet._sHttp prefix plus the page path; a failure
                // to open it is reported with code up1002.
                MainForm.OpenWithShell(mainForm._cNet._sHttp + "solroza.example/solroza-produkte/klub-abschlag-die-neue-innovation-in-der-einsatzstelle/");
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Es ist ein interner Fehler aufgetreten! (up1002)" + Environment.NewLine +
                    "Die angeforderte Seite kann nicht geöffnet werden!", "FEHLER", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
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
        /// Designer layout: pnlNeu groups the new-version labels so SetForm and DoCheck can hide or
        /// show them together, and the Load and Shown handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmUpdate));
            this.lblInfo = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.lblVer = new Label();
            this.lblBuild = new Label();
            this.label6 = new Label();
            this.lblVerDatum = new Label();
            this.pnlNeu = new Panel();
            this.label4 = new Label();
            this.lblNeuVerDatum = new Label();
            this.lblNeuBuild = new Label();
            this.lblNeuVer = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.btnClose = new Button();
            this.btnOpen = new Button();
            this.pnlNeu.SuspendLayout();
            base.SuspendLayout();
            this.lblInfo.BackColor = Color.Transparent;
            this.lblInfo.Font = new Font("Microsoft Sans Serif", 11f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblInfo.ForeColor = Color.White;
            this.lblInfo.Location = new Point(12, 160);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(485, 73);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Es wird nach Updates gesucht ...";
            this.lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(12, 88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(88, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Ihre Version:";
            this.label3.BackColor = Color.Transparent;
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(12, 111);
            this.label3.Name = "label3";
            this.label3.Size = new Size(88, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "Build:";
            this.lblVer.BackColor = Color.Transparent;
            this.lblVer.ForeColor = Color.White;
            this.lblVer.Location = new Point(106, 88);
            this.lblVer.Name = "lblVer";
            this.lblVer.Size = new Size(88, 23);
            this.lblVer.TabIndex = 3;
            this.lblVer.Text = "lblVer";
            this.lblBuild.BackColor = Color.Transparent;
            this.lblBuild.ForeColor = Color.White;
            this.lblBuild.Location = new Point(106, 111);
            this.lblBuild.Name = "lblBuild";
            this.lblBuild.Size = new Size(88, 23);
            this.lblBuild.TabIndex = 4;
            this.lblBuild.Text = "lblBuild";
            this.label6.BackColor = Color.Transparent;
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(12, 134);
            this.label6.Name = "label6";
            this.label6.Size = new Size(88, 23);
            this.label6.TabIndex = 6;
            this.label6.Text = "Versionsdatum:";
            this.lblVerDatum.BackColor = Color.Transparent;
            this.lblVerDatum.ForeColor = Color.White;
            this.lblVerDatum.Location = new Point(106, 134);
            this.lblVerDatum.Name = "lblVerDatum";
            this.lblVerDatum.Size = new Size(88, 23);
            this.lblVerDatum.TabIndex = 5;
            this.lblVerDatum.Text = "lblVerDatum";
            this.pnlNeu.BackColor = Color.Transparent;
            this.pnlNeu.Controls.Add(this.label4);
            this.pnlNeu.Controls.Add(this.lblNeuVerDatum);
            this.pnlNeu.Controls.Add(this.lblNeuBuild);
            this.pnlNeu.Controls.Add(this.lblNeuVer);
            this.pnlNeu.Controls.Add(this.label9);
            this.pnlNeu.Controls.Add(this.label10);
            this.pnlNeu.Location = new Point(269, 83);
            this.pnlNeu.Name = "pnlNeu";
            this.pnlNeu.Size = new Size(228, 74);
            this.pnlNeu.TabIndex = 7;
            this.label4.BackColor = Color.Transparent;
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(16, 51);
            this.label4.Name = "label4";
            this.label4.Size = new Size(88, 23);
            this.label4.TabIndex = 12;
            this.label4.Text = "Versionsdatum:";
            this.lblNeuVerDatum.BackColor = Color.Transparent;
            this.lblNeuVerDatum.ForeColor = Color.White;
            this.lblNeuVerDatum.Location = new Point(110, 51);
            this.lblNeuVerDatum.Name = "lblNeuVerDatum";
            this.lblNeuVerDatum.Size = new Size(88, 23);
            this.lblNeuVerDatum.TabIndex = 11;
            this.lblNeuVerDatum.Text = "lblNeuVerDatum";
            this.lblNeuBuild.BackColor = Color.Transparent;
            this.lblNeuBuild.ForeColor = Color.White;
            this.lblNeuBuild.Location = new Point(110, 28);
            this.lblNeuBuild.Name = "lblNeuBuild";
            this.lblNeuBuild.Size = new Size(88, 23);
            this.lblNeuBuild.TabIndex = 10;
            this.lblNeuBuild.Text = "lblNeuBuild";
            this.lblNeuVer.BackColor = Color.Transparent;
            this.lblNeuVer.ForeColor = Color.White;
            this.lblNeuVer.Location = new Point(110, 5);
            this.lblNeuVer.Name = "lblNeuVer";
            this.lblNeuVer.Size = new Size(88, 23);
            this.lblNeuVer.TabIndex = 9;
            this.lblNeuVer.Text = "lblNeuVer";
            this.label9.BackColor = Color.Transparent;
            this.label9.ForeColor = Color.White;
            this.label9.Location = new Point(16, 28); 
            this.label9.Name = "label9";
            this.label9.Size = new Size(88, 23);
            this.label9.TabIndex = 8;
            this.label9.Text = "Build:";
            this.label10.BackColor = Color.Transparent;
            this.label10.ForeColor = Color.White;
            this.label10.Location = new Point(16, 5);
            this.label10.Name = "label10";
            this.label10.Size = new Size(88, 23);
            this.label10.TabIndex = 7;
            this.label10.Text = "Neue Version:";
            this.btnClose.Location = new Point(269, 236);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(228, 32);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Fenster &Schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.BtnCloseClick);
            this.btnOpen.Location = new Point(12, 236);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(228, 32);
            this.btnOpen.TabIndex = 9;
            this.btnOpen.Text = "Im Browser öffnen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new EventHandler(this.BtnOpenClick);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImage = (Image)componentResourceManager.GetObject("$this.BackgroundImage");
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(509, 280);
            base.Controls.Add(this.btnOpen);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.pnlNeu);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.lblVerDatum);
            base.Controls.Add(this.lblBuild);
            base.Controls.Add(this.lblVer);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lblInfo);
            this.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmUpdate";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmUpdate";
            base.TopMost = true;
            base.Load += new EventHandler(this.FrmUpdateLoad);
            base.Shown += new EventHandler(this.FrmUpdateShown);
            this.pnlNeu.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
