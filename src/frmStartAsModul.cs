/*
 * Shows a small always-on-top status window summarizing, from MainForm's flags, whether a serial
 * port, a time-server connection and a radio clock ("Funkuhr") are available, and which device
 * groups can be processed. Load sets the title and starts a ten-second timer. Shown then picks one
 * icon and text combination from ilStatus for the picture boxes and the three labels. The form
 * closes on the timer tick, on the close button, or from Shown itself. FormClosing stops the
 * timer, so every way out passes through StopTimer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace CysaZo
{
    public class frmStartAsModul : Form
    {
        /// <summary>
        /// Set only by the MainForm constructor; FrmStartAsModulShown reads it without a null
        /// check, so the form must be created through that constructor before it is shown.
        /// </summary>
        private MainForm mainForm;
        protected MainForm MainForm => mainForm;
        
        private IContainer components;
        private BackgroundWorker bwTcpClient;

        private PictureBox imgStatusFu;
        private PictureBox imgStatusMc;
        private PictureBox imgStatusBg;
        private Label lblUhrInfo;
        private Label lblBgInfo;
        private Label lblMcInfo;
        private ImageList ilStatus;
        private Button btnClose;
        private PictureBox imgStatusCom;
        private System.Windows.Forms.Timer timer;
        private Label label1;
        private PictureBox imgStatusTs;

        public frmStartAsModul(MainForm mainForm) : this()
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// The MainForm overload chains here first, so mainForm is assigned only after
        /// InitializeComponent has run.
        /// </summary>
        public frmStartAsModul()
        {
            this.InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        void FrmStartAsModulLoad(object sender, EventArgs e)
        {
            this.Text = "SOLROZA Clubabschlag - Information";

            // Started before Shown runs, so the ten-second countdown announced by label1 covers
            // the whole time the window is visible.
            StartTimer();
        }
        /// <summary>
        /// Icons are picked by ilStatus index, whose keys in InitializeComponent map 0-2 to the
        /// clock (err, ok, warn), 3-4 and 5-6 to the bg and mc groups (err, ok), 7-8 to COM and
        /// 9-10 to the time server. Each branch returns once its case is filled, so later checks
        /// only see states the earlier ones left open. Example: no COM ports gives COM err, Bg err
        /// and Mc err with a centered warning, and returns before aWinEltavArgs is read.
        /// </summary>
        void FrmStartAsModulShown(object sender, EventArgs e)
        {
            bool bCheck = true;
            
            // Cleared first because the designer leaves placeholder texts in these labels.
            lblBgInfo.Text = "";
            lblMcInfo.Text = "";
            lblUhrInfo.Text = "";
            
            if (mainForm._bHasComPorts)
            {
                imgStatusCom.Image = ilStatus.Images[8];
            }
            else     // keine Schnittstelle erkannt
            {
                imgStatusCom.Image = ilStatus.Images[7];
                
                bCheck = false;
                
                imgStatusCom.Image = ilStatus.Images[7];
                lblUhrInfo.TextAlign = ContentAlignment.MiddleCenter;
                lblUhrInfo.Text  = "An Ihrem System wurde keine serielle Schnittstelle (COM) erkannt!";
                lblUhrInfo.Text += Environment.NewLine;
                lblUhrInfo.Text += "Sie können keine Abschläge durchführen und keine Einsatzlisten drucken!";
                
                imgStatusBg.Image = ilStatus.Images[3];
                imgStatusMc.Image = ilStatus.Images[5];
                lblBgInfo.Text = "";
                lblMcInfo.Text = "";
                
                return;
            }
            
            // Only the mode argument "ab" evaluates clock and time-server state; any other value,
            // including "ein", closes the window straight away. bCheck is always true here,
            // because the only branch that clears it returns.
            if (mainForm.aWinEltavArgs[4] == "ab" & bCheck)
            {
                // Set up front for every "ab" case; the no-clock branch below sets it again
                // together with the Mc status.
                if (mainForm._bSntpError)
                {
                    imgStatusTs.Image = ilStatus.Images[9];
                }
                else
                {
                    imgStatusTs.Image = ilStatus.Images[10];
                }
                
                // Valid radio clock: all three device icons show ok and the clock's port from
                // comPortFunkuhr goes into the text.
                if (mainForm._cUhr.hasFunkuhr && mainForm._cUhr.fuGueltig)
                {
                    imgStatusFu.Image = ilStatus.Images[1];
                    imgStatusBg.Image = ilStatus.Images[4];
                    imgStatusMc.Image = ilStatus.Images[6];
                    
                    lblUhrInfo.Text = "Es wurde eine Funkuhr mit gültigen Zeitinformationen an " + mainForm._cUhr.comPortFunkuhr + " erkannt!";
                    lblBgInfo.Text = "\"Alte Bediengeräte\" können abgeschlagen und ausgedruckt werden!";
                    lblMcInfo.Text = "MC2100 und MC1100 können abgeschlagen werden!";
                    
                    return;
                }
                
                // Clock present but its time is invalid: clock shows warning, Bg error, Mc still
                // ok; lblMcInfo stays empty because it was cleared above.
                if (mainForm._cUhr.hasFunkuhr && !mainForm._cUhr.fuGueltig)
                {
                    imgStatusFu.Image = ilStatus.Images[2];
                    imgStatusBg.Image = ilStatus.Images[3];
                    
                    lblUhrInfo.Text = "Es wurde eine Funkuhr mit UNGÜLTIGEN Zeitinformationen an " + mainForm._cUhr.comPortFunkuhr + " erkannt!";
                    lblBgInfo.Text = "\"Alte Bediengeräte\" werden NICHT erkannt, abgeschlagen und ausgedruckt!";
                    imgStatusMc.Image = ilStatus.Images[6];
                    
                    return;
                }
                
                // Without a clock, Mc availability depends only on the time server: _bSntpError
                // true gives Mc err, false gives Mc ok.
                if (mainForm._cUhr.hasFunkuhr == false)
                {
                    imgStatusFu.Image = ilStatus.Images[0];
                    imgStatusBg.Image = ilStatus.Images[3];

                    lblUhrInfo.Text  = "Es wurde KEINE Funkuhr an Ihrem System erkannt!";
                    lblUhrInfo.Text += Environment.NewLine;
                    lblUhrInfo.Text += "Sollten Sie einen SOLROZA-Clubabschlagadapter mit Funkuhr benutzen, überprüfen Sie ob eine Funkuhr angeschlosse" +
                        "n ist und wählen in WinElTaV \"Clubabschlag mit Funkuhr\" aus.";
                    lblBgInfo.Text = "\"Alte Bediengeräte\" werden NICHT erkannt, abgeschlagen und ausgedruckt!";

                    if (mainForm._bSntpError)
                    {
                        imgStatusTs.Image = ilStatus.Images[9];
                        imgStatusMc.Image = ilStatus.Images[5];

                        lblMcInfo.Text = "Es besteht KEINE Verbindung zum Zeitserver! MC2100 und MC1100 können NICHT abgeschlagen werden!"; 
                    }
                    else
                    {
                        imgStatusTs.Image = ilStatus.Images[10];
                        imgStatusMc.Image = ilStatus.Images[6];

                        lblMcInfo.Text = "Es besteht eine Verbindung zum Zeitserver! MC2100 und MC1100 können abgeschlagen werden!";
                    }

                    // prüfen ob COM geöffnet wurde                
                    if (mainForm._bHasComPorts && !mainForm._spMC.IsOpen)
                    {
                        // Reached only in the no-clock case when ports exist but _spMC is not
                        // open: COM, Bg and Mc icons are forced to error, lblUhrInfo is replaced
                        // and the other two labels cleared, while the time-server icon keeps its
                        // value.
                        imgStatusCom.Image = ilStatus.Images[7];
                        lblUhrInfo.TextAlign = ContentAlignment.MiddleCenter;
                        lblUhrInfo.Text  = "Es wurde keine serielle Schnittstelle (COM) geöffnet!";
                        lblUhrInfo.Text += Environment.NewLine;
                        lblUhrInfo.Text += "Sie können keine Abschläge durchführen!";
                        
                        imgStatusBg.Image = ilStatus.Images[3];
                        imgStatusMc.Image = ilStatus.Images[5];
                        lblBgInfo.Text = "";
                        lblMcInfo.Text = "";
                        return;
                    }
                }
            }
            else
            {
                if (mainForm.aWinEltavArgs[4] == "ein")
                {
                    Close();
                    return;
                }
                
                Close();
            }
        }

        void BtnCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fires once, ten seconds after StartTimer; any exception from stopping or closing is
        /// swallowed.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                StopTimer();
                Close();
            }
            catch { }
        }

        /// <summary>
        /// Runs on every close path (button, tick or Shown), so no tick arrives after the form is
        /// gone.
        /// </summary>
        void frmStartAsModul_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopTimer();
        }

        private void StartTimer()
        {
            try {
                // Ten seconds, matching the countdown text in label1.
                timer.Interval = (10000);    // 10 Sekunden
                timer.Enabled = true;
                timer.Start();
            }
            catch {}
        }

        /// <summary>
        /// Clears the field after stopping, so a second call (tick, then FormClosing) finds null
        /// and does nothing.
        /// </summary>
        private void StopTimer()
        {
            try {
                if(timer!=null)
                {
                    timer.Stop();
                    timer.Enabled=false;
                    timer = null;
                }
            }
            catch {}
        }

        #region Designer stuff

        /// <summary>
        /// components owns ilStatus and the Timer, so both are released here even after StopTimer
        /// has cleared the timer field.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ilStatus key order set here defines the image indexes used in FrmStartAsModulShown;
        /// the timer gets no Interval here because StartTimer sets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStartAsModul));
            this.imgStatusFu = new System.Windows.Forms.PictureBox();
            this.imgStatusMc = new System.Windows.Forms.PictureBox();
            this.imgStatusBg = new System.Windows.Forms.PictureBox();
            this.lblUhrInfo = new System.Windows.Forms.Label();
            this.lblBgInfo = new System.Windows.Forms.Label();
            this.lblMcInfo = new System.Windows.Forms.Label();
            this.ilStatus = new System.Windows.Forms.ImageList(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.imgStatusCom = new System.Windows.Forms.PictureBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.imgStatusTs = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusFu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusMc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusBg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusCom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusTs)).BeginInit();
            this.SuspendLayout();
            // 
            // imgStatusFu
            // 
            this.imgStatusFu.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusFu.Image")));
            this.imgStatusFu.Location = new System.Drawing.Point(240, 12);
            this.imgStatusFu.Name = "imgStatusFu";
            this.imgStatusFu.Size = new System.Drawing.Size(96, 96);
            this.imgStatusFu.TabIndex = 0;
            this.imgStatusFu.TabStop = false;
            // 
            // imgStatusMc
            // 
            this.imgStatusMc.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusMc.Image")));
            this.imgStatusMc.Location = new System.Drawing.Point(464, 12);
            this.imgStatusMc.Name = "imgStatusMc";
            this.imgStatusMc.Size = new System.Drawing.Size(96, 96);
            this.imgStatusMc.TabIndex = 1;
            this.imgStatusMc.TabStop = false;
            // 
            // imgStatusBg
            // 
            this.imgStatusBg.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusBg.Image")));
            this.imgStatusBg.Location = new System.Drawing.Point(352, 12);
            this.imgStatusBg.Name = "imgStatusBg";
            this.imgStatusBg.Size = new System.Drawing.Size(96, 96);
            this.imgStatusBg.TabIndex = 2;
            this.imgStatusBg.TabStop = false;
            // 
            // lblUhrInfo
            // 
            this.lblUhrInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUhrInfo.Location = new System.Drawing.Point(12, 111);
            this.lblUhrInfo.Name = "lblUhrInfo";
            this.lblUhrInfo.Size = new System.Drawing.Size(548, 78);
            this.lblUhrInfo.TabIndex = 3;
            this.lblUhrInfo.Text = "label1";
            this.lblUhrInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBgInfo
            // 
            this.lblBgInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBgInfo.Location = new System.Drawing.Point(12, 189);
            this.lblBgInfo.Name = "lblBgInfo";
            this.lblBgInfo.Size = new System.Drawing.Size(548, 51);
            this.lblBgInfo.TabIndex = 4;
            this.lblBgInfo.Text = "label2";
            this.lblBgInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMcInfo
            // 
            this.lblMcInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMcInfo.Location = new System.Drawing.Point(12, 240);
            this.lblMcInfo.Name = "lblMcInfo";
            this.lblMcInfo.Size = new System.Drawing.Size(548, 60);
            this.lblMcInfo.TabIndex = 5;
            this.lblMcInfo.Text = "label3";
            this.lblMcInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ilStatus
            // 
            this.ilStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStatus.ImageStream")));
            this.ilStatus.TransparentColor = System.Drawing.Color.White;
            this.ilStatus.Images.SetKeyName(0, "kreis_funk_err_96.png");
            this.ilStatus.Images.SetKeyName(1, "kreis_funk_ok_96.png");
            this.ilStatus.Images.SetKeyName(2, "kreis_funk_warn_96.png");
            this.ilStatus.Images.SetKeyName(3, "kreis_bg_err_96.png");
            this.ilStatus.Images.SetKeyName(4, "kreis_bg_ok_96.png");
            this.ilStatus.Images.SetKeyName(5, "kreis_mc_err_96.png");
            this.ilStatus.Images.SetKeyName(6, "kreis_mc_ok_96.png");
            this.ilStatus.Images.SetKeyName(7, "kreis_com_err_96.png");
            this.ilStatus.Images.SetKeyName(8, "kreis_com_ok_96.png");
            this.ilStatus.Images.SetKeyName(9, "kreis_ts_err_96.png");
            this.ilStatus.Images.SetKeyName(10, "kreis_ts_ok_96.png");
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(399, 310);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(161, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Fenster schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // imgStatusCom
            // 
            this.imgStatusCom.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusCom.Image")));
            this.imgStatusCom.Location = new System.Drawing.Point(15, 12);
            this.imgStatusCom.Name = "imgStatusCom";
            this.imgStatusCom.Size = new System.Drawing.Size(96, 96);
            this.imgStatusCom.TabIndex = 7;
            this.imgStatusCom.TabStop = false;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(12, 323);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(263, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Dieses Fenster schließt automatisch in 10 Sekunden...";
            // 
            // imgStatusTs
            // 
            this.imgStatusTs.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusTs.Image")));
            this.imgStatusTs.Location = new System.Drawing.Point(127, 12);
            this.imgStatusTs.Name = "imgStatusTs";
            this.imgStatusTs.Size = new System.Drawing.Size(96, 96);
            this.imgStatusTs.TabIndex = 9;
            this.imgStatusTs.TabStop = false;
            // 
            // frmStartAsModul
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(576, 345);
            this.Controls.Add(this.imgStatusTs);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.imgStatusCom);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblMcInfo);
            this.Controls.Add(this.lblBgInfo);
            this.Controls.Add(this.lblUhrInfo);
            this.Controls.Add(this.imgStatusBg);
            this.Controls.Add(this.imgStatusMc);
            this.Controls.Add(this.imgStatusFu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmStartAsModul";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmStartAsModul";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmStartAsModul_FormClosing);
            this.Load += new System.EventHandler(this.FrmStartAsModulLoad);
            this.Shown += new System.EventHandler(this.FrmStartAsModulShown);
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusFu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusMc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusBg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusCom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusTs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
