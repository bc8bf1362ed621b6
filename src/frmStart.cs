/*
 * Runs a startup check sequence in a fixed dialog and stores every result as flags on the shared
 * MainForm: program integrity, license, serial ports, internet, time zone, time server and a radio
 * clock. Load sets the title and neutral step images, and Shown then runs DoCheck on the UI
 * thread. DoCheck mixes Thread.Sleep with Application.DoEvents so each step's line and circle
 * image repaint before the next blocking call. SetStatus then turns the flags into coloured lines
 * in rtfStatus and decides whether an Abschlag is possible. SetForm dereferences mainForm, so the
 * form must be built with the MainForm constructor before it is shown.
 */
#region using

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace CysaZo
{
    public class frmStart : Form
    {
        /// <summary>
        /// Set only by BtnOkClick just before Close, so FrmStartFormClosing can tell a close
        /// through OK from a close through the title bar.
        /// </summary>
        bool bBtnOkClick;
        /// <summary>
        /// Every check result is written to flags on this MainForm rather than kept in this form,
        /// so later code reads them from there.
        /// </summary>
        MainForm mainForm;
        protected MainForm MainForm
        {
            get { return mainForm; }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Button btnFuStatus;
        private System.Windows.Forms.RichTextBox rtfStatus;
        private System.Windows.Forms.Button btnHilfe;
        private System.Windows.Forms.ImageList ilBtn;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList imgKreis;
        private System.Windows.Forms.ImageList imgLn;
        private System.Windows.Forms.PictureBox pbLn6;
        private System.Windows.Forms.PictureBox pbLn5;
        private System.Windows.Forms.PictureBox pbK5;
        private System.Windows.Forms.PictureBox pbLn4;
        private System.Windows.Forms.PictureBox pbK4;
        private System.Windows.Forms.PictureBox pbLn3;
        private System.Windows.Forms.PictureBox pbK3;
        private System.Windows.Forms.PictureBox pbLn2;
        private System.Windows.Forms.PictureBox pbK2;
        private System.Windows.Forms.PictureBox pbK1;
        private System.Windows.Forms.PictureBox pbLn1;

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the
        /// reference is stored.
        /// </summary>
        public frmStart(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmStart()
        {
            InitializeComponent();

            this.SetStyle(
                ControlStyles.SupportsTransparentBackColor,
                true);
        }

        /// <summary>
        /// Load runs before the first paint, so the step images are already neutral when the dialog
        /// appears.
        /// </summary>
        private void FrmStartLoad(object sender, EventArgs e)
        {
            SetForm();
        }

        /// <summary>
        /// Shown fires once the dialog is visible, so the blocking checks run while the user can
        /// watch the progress images.
        /// </summary>
        private void FrmStartShown(object sender, EventArgs e)
        {
            DoCheck();
        }

        /// <summary>
        /// _bStartXClick is set only for a user-initiated close while bBtnOkClick is false; closing
        /// through OK, or for any other CloseReason, leaves it untouched.
        /// </summary>
        private void FrmStartFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing
                && !this.bBtnOkClick)
            {
                mainForm._bStartXClick = true;
            }
        }

        #region private methoden
        /// <summary>
        /// Image indices follow the key order set in InitializeComponent: imgLn 0 is grey and 1 is
        /// blue, and imgKreis holds three images per step (neutral, ok, error), so 0, 3, 6, 9 and
        /// 12 are the neutral images. The label is laid exactly over rtfStatus, which stays hidden,
        /// so progress text appears where the final status text will later be shown.
        /// </summary>
        void SetForm()
        {
            this.Text = string.Format("{0} .::. Version: {1} .::. {2}",
                mainForm._cGAI._asProduct, mainForm._cGAI._asVersion, mainForm._cGAI._asCompany);
            pbLn1.Image = this.imgLn.Images[0];
            pbLn2.Image = this.imgLn.Images[0];
            pbLn3.Image = this.imgLn.Images[0];
            pbLn4.Image = this.imgLn.Images[0];
            pbLn5.Image = this.imgLn.Images[0];
            pbLn6.Image = this.imgLn.Images[0];
            pbK1.Image = this.imgKreis.Images[0];
            pbK2.Image = this.imgKreis.Images[3];
            pbK3.Image = this.imgKreis.Images[6];
            pbK4.Image = this.imgKreis.Images[9];
            pbK5.Image = this.imgKreis.Images[12];
            this.lblStatus.Location = new Point(
                this.rtfStatus.Location.X,
                this.rtfStatus.Location.Y);
            this.lblStatus.Size = new Size(
                this.rtfStatus.Size.Width,
                this.rtfStatus.Size.Height);
            this.rtfStatus.Visible = false;
            lblStatus.Text = "SOLROZA CLUB-Abschlag";
            // Stays disabled unless DoCheck finds both license flags true.
            this.btnSupport.Enabled = false;
        }

        /// <summary>
        /// Each step turns its connector line blue and then sets its circle to the ok or error
        /// image. OK stays disabled for the whole run, so the dialog cannot be confirmed before
        /// SetStatus has set _bCanDoAbschlag.
        /// </summary>
        void DoCheck()
        {
            this.btnOk.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            pbLn1.Image = this.imgLn.Images[1];

            pbK1.Image = this.imgKreis.Images[0];
            lblStatus.Text = "Programmintegrität wird geprüft ...";
            Thread.Sleep(500);

            // The remaining checks run only when the hash call returns a non-empty string; in the
            // other branch only circle 1 changes, to its error image, and the later circles keep
            // their neutral images.
            if (mainForm._cExe.GetExecutingFileHash() != "")
            {
                mainForm._bMd5Error = true;

                // Mindestwartezeit
                Application.DoEvents();

                ////Lizenz prüfen--!!!START!!!--
                if (!mainForm.PruefeLizenz(""))
                {
                    // The license check is called again below, so circle 1 reflects the license
                    // state after ShowFrmClub has returned.
                    mainForm.ShowFrmClub();
                }

                if (!mainForm.PruefeLizenz(""))
                {
                    pbK1.Image = this.imgKreis.Images[2];
                }
                else
                {
                    // Warns when fewer than 20 days remain: 0 gives the message for today, 1 the
                    // message for tomorrow with the date, and any other value, for example 7,
                    // gives "in 7 Tagen am" followed by sLizenzDatumGueltig.
                    if (mainForm.iLizenzTageGueltig < 20)
                    {
                        string strServiceMeldung = "";
                        if (mainForm.iLizenzTageGueltig == 0)
                        {
                            strServiceMeldung = string.Format("Ihre Software Maintenance läuft heute ab!");
                        }
                        else if (mainForm.iLizenzTageGueltig == 1)
                        {
                            strServiceMeldung = string.Format("Ihre Software Maintenance läuft morgen ({0}) ab!", mainForm.sLizenzDatumGueltig);
                        }
                        else
                        {
                            strServiceMeldung = string.Format("Ihre Software Maintenance läuft in {0} Tagen am {1} ab!",
                                mainForm.iLizenzTageGueltig.ToString(), mainForm.sLizenzDatumGueltig);
                        }
                        MessageBox.Show(strServiceMeldung, "Lizenzinformation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    pbK1.Image = this.imgKreis.Images[1];
                }
                ////Lizenz prüfen --!!!ENDE!!!--

                ////Comports prüfen--!!!START!!!--
                /////Prüfung auf vorhandene Comports
                // Mindestwartezeit
                Application.DoEvents();
                Thread.Sleep(500);

                lblStatus.Text = "Comports werden geprüft ...";
                pbLn2.Image = this.imgLn.Images[1];
                // The result goes into _bHasComPorts and selects circle image 4 (ok) or 5 (error).
                if (mainForm._cCom.GetAvailablePorts())
                {
                    mainForm._bHasComPorts = true;
                    pbK2.Image = this.imgKreis.Images[4];
                }
                else
                {
                    mainForm._bHasComPorts = false;
                    pbK2.Image = this.imgKreis.Images[5];
                }
                ////Comports prüfen--!!!ENDE!!!--

                ////Internetverbindung prüfen
                // Mindestwartezeit
                Thread.Sleep(500);

                lblStatus.Text = "Internetverbindung wird geprüft ...";
                pbLn3.Image = this.imgLn.Images[1];

                // Mindestwartezeit
                Application.DoEvents();

                // _bNetError chosen here selects the online or offline branch below, the online or
                // offline line in SetStatus, and whether the support button tries to connect.
                if (mainForm._cNet.CheckInternetConnection("solroza.example", 3, 1000))
                {
                    mainForm._bNetError = false;
                    pbK3.Image = this.imgKreis.Images[7];
                }
                else
                {
                    mainForm._bNetError = true;
                    pbK3.Image = this.imgKreis.Images[8];
                }

                lblStatus.Text = "Zeitzone wird geprüft ...";
                //Zeitzonen prüfen
                pbLn4.Image = this.imgLn.Images[1];
                Application.DoEvents();
                Thread.Sleep(200);

                // GetZeitArr is called before frmZeitZone is opened modally, and DoCheck waits
                // until that dialog closes. The offline branch below resets _bTimeZoneError to
                // false.
                if (!mainForm.CheckTimeZone())
                {
                    // Fehler in der Zeitzone!
                    mainForm._bTimeZoneError = true;
                    // ArrayList für Zeitzonen erstellen dann Form starten
                    mainForm.GetZeitArr();
                    using (frmZeitZone frmZeitZone = new frmZeitZone(mainForm))
                    {
                        frmZeitZone.ShowDialog();
                    }
                }
                else
                {
                    mainForm._bTimeZoneError = false;
                }

                
                //wenn Internetverbindung vorhanden
                if (!mainForm._bNetError)
                {
                    // Mindestwartezeit
                    Application.DoEvents();
                    Thread.Sleep(300);

                    lblStatus.Text = "Zeitserver wird geprüft ...";
                    // Only a failure writes _bSntpError here; a success leaves its earlier value
                    // as it was.
                    if (!CheckZeitServer())
                    {
                        mainForm._bSntpError = true;
                    }
                    // Online the radio clock is searched with the default bSetTime false, after
                    // the time server attempt, because SucheFunkuhr reads _bSntpError.
                    if (mainForm.bAdapterMitFunkuhr)
                    {
                        SucheFunkuhr();
                    }
                    
                    // Circle 4 reflects only the time server flag, not the radio clock result.
                    if (!mainForm._bSntpError)
                    {
                        pbK4.Image = this.imgKreis.Images[10];
                    }
                    else
                        pbK4.Image = this.imgKreis.Images[11];

                    // Mindestwartezeit Pfeil
                    Application.DoEvents();
                    Thread.Sleep(500);
                    pbLn5.Image = this.imgLn.Images[1];

                    ////Updates holen
                    //Wenn Lizenz gültig dann auf Updates prüfen
                    if (mainForm._bLizenzVorhanden && mainForm._bLizenzOk)
                    {
                        lblStatus.Text = "Updates werden geprüft ...";
                        mainForm.CheckForUpdate();
                    }

                    // Mindestwartezeit Pfeil&Kreis
                    Application.DoEvents();
                    Thread.Sleep(500);
                    pbLn6.Image = this.imgLn.Images[1];
                }
                else
                {
                    // Without internet, _bSntpError is forced true so SetStatus treats the time
                    // server as unavailable, and the radio clock is searched with bSetTime true.
                    mainForm._bTimeZoneError = false;
                    mainForm._bHasUpdates = false;

                    mainForm._bSntpError = true;

                    Application.DoEvents();

                    ////Funkuhr suchen und mit Zeit aus Funkuhr den Abschlag starten wenn vorhanden
                    if (mainForm.bAdapterMitFunkuhr)
                    {
                        // Mindestwartezeit
                        Thread.Sleep(200);
                        lblStatus.Text = "Funkuhr wird gesucht ...";
                        SucheFunkuhr(true);
                    }

                    // Mindestwartezeit für pfeile
                    Application.DoEvents();
                    Thread.Sleep(200);
                    pbLn5.Image = this.imgLn.Images[1];

                    // Mindestwartezeit für pfeile
                    Application.DoEvents();
                    Thread.Sleep(200);
                    pbLn6.Image = this.imgLn.Images[1];
                }
                lblStatus.Text = "";
            }
            else
            {
                mainForm._bMd5Error = true;
                pbK1.Image = this.imgKreis.Images[2];
            }

            // Runs in both outcomes of the hash check, after all steps have written their flags.
            SetStatus();

            // Same two flags as the update check; OK is re-enabled whatever the results were.
            if (mainForm._bLizenzVorhanden && mainForm._bLizenzOk)
            {
                this.btnSupport.Enabled = true;
            }
            this.btnOk.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// _bCanDoAbschlag starts true and each blocking condition clears it. For example, offline
        /// with no radio clock adds the red "KEINE Funkuhr" line and clears it, while a clock with
        /// invalid time plus a reachable time server sets it true again with a green line.
        /// </summary>
        void SetStatus()
        {
            // StatusMeldungen Startbildschirm //!!!START!!!
            this.lblStatus.Visible = false;

            // Variable für möglichen Clubabschlags
            mainForm._bCanDoAbschlag = true;

            // The two-argument AddText uses rtb.ForeColor, so this sets the colour of the
            // uncoloured lines.
            this.rtfStatus.ForeColor = ColorTranslator.FromHtml("#00497c");
            // Each message starts with a newline so the messages stack as separate lines.
            string strZus = Environment.NewLine;
            if (mainForm._bTimeZoneError)
            {
                mainForm._bCanDoAbschlag = false;
                strZus += "In Ihrem System ist eine falsche Zeitzone eingestellt!";
                AddText(rtfStatus, strZus, Color.Red);
            }

            strZus = Environment.NewLine;
            strZus += "Sie benutzen die Offline-Version von SOLROZA CLUB-Abschlag!";
            if (mainForm._bNetError)
            {
                strZus = Environment.NewLine;
                strZus += "Sie benutzen die Offline-Version von SOLROZA CLUB-Abschlag!";
            }
            else
            {
                strZus = Environment.NewLine;
                strZus += "Sie benutzen die Online-Version von SOLROZA CLUB-Abschlag!";
            }
            AddText(rtfStatus, strZus);

            // Three cases: clock found with valid time, clock found with invalid time, or no clock
            // found.
            if (mainForm._bHasFunkuhr && mainForm._cUhr.fuGueltig)
            {
                strZus = Environment.NewLine + "Es wurde eine Funkuhr mit gültiger Zeit erkannt!";
                AddText(rtfStatus, strZus);
            }
            else if (mainForm._bHasFunkuhr && !mainForm._cUhr.fuGueltig)
            {
                mainForm._bCanDoAbschlag = false;
                strZus = Environment.NewLine + "Es wurde eine Funkuhr mit UNGÜLTIGEN Zeitinformationen erkannt!";
                AddText(rtfStatus, strZus, Color.Red);

                // Within this branch only _bSntpError decides; a reachable time server sets the
                // flag true again.
                if (mainForm._bHasFunkuhr && !mainForm._cUhr.fuGueltig && !mainForm._bSntpError)
                {
                    mainForm._bCanDoAbschlag = true;
                    strZus = Environment.NewLine + "Für den Abschlag wird der Zeitserver verwendet!";
                    AddText(rtfStatus, strZus, Color.Green);
                }
            }
            else
            {
                if (mainForm._bNetError)
                {
                    strZus = Environment.NewLine + "Es wurde KEINE Funkuhr erkannt!";
                    AddText(rtfStatus, strZus, Color.Red);
                }

                if (mainForm._bNetError)
                {
                    mainForm._bCanDoAbschlag = false;
                }
                else if (!mainForm._bHasFunkuhr && mainForm._bSntpError)
                {
                    mainForm._bCanDoAbschlag = false;
                }
            }

            // Appended once at the end whenever any rule above left the flag false.
            if (!mainForm._bCanDoAbschlag)
            {
                strZus = Environment.NewLine + "Sie können keinen Abschlag durchführen!";
                AddText(rtfStatus, strZus, Color.Red);
            }

            // Richtext zentrieren
            rtfStatus.SelectAll();
            // With all text selected the alignment applies to every paragraph; DeselectAll then
            // clears the highlight.
            rtfStatus.SelectionAlignment = HorizontalAlignment.Center;
            rtfStatus.DeselectAll();

            // Shown only now, in place of the label hidden at the top of this method.
            rtfStatus.Visible = true;
            // StatusMeldungen Startbildschirm //!!!ENDE!!!
        }

        /// <summary>
        /// Colours only the appended range: with 40 existing characters and a 50-character txt,
        /// characters 40 to 89 are selected and coloured. The parameterless Select then gives the
        /// control focus.
        /// </summary>
        void AddText(RichTextBox rtb, string txt, Color col)
        {
            Int32 iStart = rtb.TextLength;
            rtb.AppendText(txt);
            rtb.Select(iStart, txt.Length);
            rtb.SelectionColor = col;
            rtb.Select();
        }

        /// <summary>
        /// Appends in the box's current ForeColor, as set in SetStatus.
        /// </summary>
        void AddText(RichTextBox rtb, string txt)
        {
            AddText(rtb, txt, rtb.ForeColor);
        }
        #endregion

        #region private methoden
        /// <summary>
        /// Passes the port list held by _cCom and the stored clock port to the clock search, and
        /// the result sets _bHasFunkuhr. CheckSystemZeit(true) runs only when the clock time is
        /// valid and the time server failed, so _bSntpError must already be set when this is
        /// called.
        /// </summary>
        void SucheFunkuhr(bool bSetTime = false)
        {
            // Zeitmarke
            Application.DoEvents();
            Thread.Sleep(200); // 'Wartefunktion

            lblStatus.Text = "Funkuhr wird gesucht ...";
            
            if (mainForm._cUhr.SucheFunkuhr(bSetTime, mainForm._cCom._aAvailablePorts, mainForm._cUhr.comPortFunkuhr))
            {
                mainForm._bHasFunkuhr = true;
                if (mainForm._cUhr.fuGueltig && mainForm._bSntpError)
                {
                    mainForm.CheckSystemZeit(true); // SystemZeit neu Prüfen
                }
            }
            else
            {
                mainForm._bHasFunkuhr = false;
            }
        }

        /// <summary>
        /// Tries the servers in index order and stops at the first success: with three servers, if
        /// index 0 fails and 1 succeeds, _iUsedTimeServer becomes 1 and index 2 is never tried. An
        /// empty ntpSvrStd means no attempt, the error box and false.
        /// </summary>
        bool CheckZeitServer()
        {
            bool bZServer = false;
            for (int i = 0; i < mainForm.ntpSvrStd.Length && !bZServer; i++)
            {
                Application.DoEvents();
                if (mainForm.SetNtpZeit(i, 3, 6000))
                {
                    bZServer = true;
                    //Den gefundenen Server merken
                    mainForm._iUsedTimeServer = i;
                }
            }
            if (!bZServer)
            {
                MessageBox.Show("Verbindung zum Zeitserver konnte nicht hergestellt werden!", "FEHLER",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bZServer;
        }
        #endregion

        #region Events

        /// <summary>
        /// The flag must be set before Close, because Close raises FormClosing synchronously.
        /// </summary>
        void BtnOkClick(object sender, EventArgs e)
        {
            this.bBtnOkClick = true;
            this.Close();
        }

        /// <summary>
        /// btnFuStatus is hidden and disabled in InitializeComponent, so this handler only runs if
        /// that is changed.
        /// </summary>
        void BtnFuStatusClick(object sender, EventArgs e)
        {
            mainForm._cUhr.HoleStatus();
        }

        void BtnHilfeClick(object sender, EventArgs e)
        {
            mainForm.LoadHelp();
        }

        /// <summary>
        /// Without internet only an information box appears; otherwise any exception from
        /// OpenSupport is shown to the user and its message logged with this handler's name.
        /// </summary>
        void BtnSupportClick(object sender, EventArgs e)
        {
            if (!mainForm._bNetError)
            {
                try
                {
                    mainForm.OpenSupport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Die Verbindung zum SOLROZA-Support kann nicht hergestellt werden.", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mainForm.WriteLog(ex.Message, "BtnSupportClick");
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Keine Internetverbindung!" + Environment.NewLine +
                    "Die Verbindung zum SOLROZA-Support kann nicht hergestellt werden.",
                    "INFORMATION", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// components owns the three ImageLists; base.Dispose handles the controls added to the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Circles are 74 pixels wide at x 100, 204, 308 and 412, with 30-pixel lines between them.
        /// pbK5 and pbLn6 start hidden, although DoCheck still sets their images. The order of the
        /// ImageList key names fixes the indices used in SetForm and DoCheck, so reordering them
        /// changes which images appear.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStart));
            this.pbLn1 = new System.Windows.Forms.PictureBox();
            this.pbK1 = new System.Windows.Forms.PictureBox();
            this.pbK2 = new System.Windows.Forms.PictureBox();
            this.pbLn2 = new System.Windows.Forms.PictureBox();
            this.pbK3 = new System.Windows.Forms.PictureBox();
            this.pbLn3 = new System.Windows.Forms.PictureBox();
            this.pbK4 = new System.Windows.Forms.PictureBox();
            this.pbLn4 = new System.Windows.Forms.PictureBox();
            this.pbK5 = new System.Windows.Forms.PictureBox();
            this.pbLn5 = new System.Windows.Forms.PictureBox();
            this.pbLn6 = new System.Windows.Forms.PictureBox();
            this.imgLn = new System.Windows.Forms.ImageList(this.components);
            this.imgKreis = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.ilBtn = new System.Windows.Forms.ImageList(this.components);
            this.btnHilfe = new System.Windows.Forms.Button();
            this.rtfStatus = new System.Windows.Forms.RichTextBox();
            this.btnFuStatus = new System.Windows.Forms.Button();
            this.btnSupport = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLn1
            // 
            this.pbLn1.Location = new System.Drawing.Point(70, 267);
            this.pbLn1.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn1.Name = "pbLn1";
            this.pbLn1.Size = new System.Drawing.Size(30, 6);
            this.pbLn1.TabIndex = 0;
            this.pbLn1.TabStop = false;
            // 
            // pbK1
            // 
            this.pbK1.Location = new System.Drawing.Point(100, 232);
            this.pbK1.Margin = new System.Windows.Forms.Padding(0);
            this.pbK1.Name = "pbK1";
            this.pbK1.Size = new System.Drawing.Size(74, 74);
            this.pbK1.TabIndex = 1;
            this.pbK1.TabStop = false;
            // 
            // pbK2
            // 
            this.pbK2.Location = new System.Drawing.Point(204, 232);
            this.pbK2.Margin = new System.Windows.Forms.Padding(0);
            this.pbK2.Name = "pbK2";
            this.pbK2.Size = new System.Drawing.Size(74, 74);
            this.pbK2.TabIndex = 3;
            this.pbK2.TabStop = false;
            // 
            // pbLn2
            // 
            this.pbLn2.Location = new System.Drawing.Point(174, 267);
            this.pbLn2.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn2.Name = "pbLn2";
            this.pbLn2.Size = new System.Drawing.Size(30, 6);
            this.pbLn2.TabIndex = 2;
            this.pbLn2.TabStop = false;
            // 
            // pbK3
            // 
            this.pbK3.Location = new System.Drawing.Point(308, 232);
            this.pbK3.Margin = new System.Windows.Forms.Padding(0);
            this.pbK3.Name = "pbK3";
            this.pbK3.Size = new System.Drawing.Size(74, 74);
            this.pbK3.TabIndex = 5;
            this.pbK3.TabStop = false;
            // 
            // pbLn3
            // 
            this.pbLn3.Location = new System.Drawing.Point(278, 267);
            this.pbLn3.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn3.Name = "pbLn3";
            this.pbLn3.Size = new System.Drawing.Size(30, 6);
            this.pbLn3.TabIndex = 4;
            this.pbLn3.TabStop = false;
            // 
            // pbK4
            // 
            this.pbK4.Location = new System.Drawing.Point(412, 232);
            this.pbK4.Margin = new System.Windows.Forms.Padding(0);
            this.pbK4.Name = "pbK4";
            this.pbK4.Size = new System.Drawing.Size(74, 74);
            this.pbK4.TabIndex = 7;
            this.pbK4.TabStop = false;
            // 
            // pbLn4
            // 
            this.pbLn4.Location = new System.Drawing.Point(382, 267);
            this.pbLn4.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn4.Name = "pbLn4";
            this.pbLn4.Size = new System.Drawing.Size(30, 6);
            this.pbLn4.TabIndex = 6;
            this.pbLn4.TabStop = false;
            // 
            // pbK5
            // 
            this.pbK5.Location = new System.Drawing.Point(466, 232);
            this.pbK5.Margin = new System.Windows.Forms.Padding(0);
            this.pbK5.Name = "pbK5";
            this.pbK5.Size = new System.Drawing.Size(74, 74);
            this.pbK5.TabIndex = 9;
            this.pbK5.TabStop = false;
            this.pbK5.Visible = false;
            // 
            // pbLn5
            // 
            this.pbLn5.Location = new System.Drawing.Point(486, 267);
            this.pbLn5.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn5.Name = "pbLn5";
            this.pbLn5.Size = new System.Drawing.Size(30, 6);
            this.pbLn5.TabIndex = 8;
            this.pbLn5.TabStop = false;
            // 
            // pbLn6
            // 
            this.pbLn6.Location = new System.Drawing.Point(540, 267);
            this.pbLn6.Margin = new System.Windows.Forms.Padding(0);
            this.pbLn6.Name = "pbLn6";
            this.pbLn6.Size = new System.Drawing.Size(30, 6);
            this.pbLn6.TabIndex = 10;
            this.pbLn6.TabStop = false;
            this.pbLn6.Visible = false;
            // 
            // imgLn
            // 
            this.imgLn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLn.ImageStream")));
            this.imgLn.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLn.Images.SetKeyName(0, "ln_grey.png");
            this.imgLn.Images.SetKeyName(1, "ln_blue.png");
            // 
            // imgKreis
            // 
            this.imgKreis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgKreis.ImageStream")));
            this.imgKreis.TransparentColor = System.Drawing.Color.Transparent;
            this.imgKreis.Images.SetKeyName(0, "kreis_integrity.png");
            this.imgKreis.Images.SetKeyName(1, "kreis_integrity_ok.png");
            this.imgKreis.Images.SetKeyName(2, "kreis_integrity_err.png");
            this.imgKreis.Images.SetKeyName(3, "kreis_com.png");
            this.imgKreis.Images.SetKeyName(4, "kreis_com_ok.png");
            this.imgKreis.Images.SetKeyName(5, "kreis_com_err.png");
            this.imgKreis.Images.SetKeyName(6, "kreis_net.png");
            this.imgKreis.Images.SetKeyName(7, "kreis_net_ok.png");
            this.imgKreis.Images.SetKeyName(8, "kreis_net_err.png");
            this.imgKreis.Images.SetKeyName(9, "kreis_time.png");
            this.imgKreis.Images.SetKeyName(10, "kreis_time_ok.png");
            this.imgKreis.Images.SetKeyName(11, "kreis_time_err.png");
            this.imgKreis.Images.SetKeyName(12, "kreis_update.png");
            this.imgKreis.Images.SetKeyName(13, "kreis_update_ok.png");
            this.imgKreis.Images.SetKeyName(14, "kreis_update_err.png");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(594, 218);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(12, 232);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(30, 30);
            this.lblStatus.TabIndex = 12;
            this.lblStatus.Text = "label1";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ImageKey = "base_checkmark_32.png";
            this.btnOk.ImageList = this.ilBtn;
            this.btnOk.Location = new System.Drawing.Point(421, 411);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(149, 39);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "&OK";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // ilBtn
            // 
            this.ilBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilBtn.ImageStream")));
            this.ilBtn.TransparentColor = System.Drawing.Color.Transparent;
            this.ilBtn.Images.SetKeyName(0, "109_AllAnnotations_Help_32x32_72.png");
            this.ilBtn.Images.SetKeyName(1, "base_checkmark_32.png");
            // 
            // btnHilfe
            // 
            this.btnHilfe.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnHilfe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHilfe.ImageKey = "109_AllAnnotations_Help_32x32_72.png";
            this.btnHilfe.ImageList = this.ilBtn;
            this.btnHilfe.Location = new System.Drawing.Point(20, 411);
            this.btnHilfe.Name = "btnHilfe";
            this.btnHilfe.Size = new System.Drawing.Size(149, 39);
            this.btnHilfe.TabIndex = 14;
            this.btnHilfe.Text = "&Hilfe";
            this.btnHilfe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHilfe.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHilfe.UseVisualStyleBackColor = true;
            this.btnHilfe.Visible = false;
            this.btnHilfe.Click += new System.EventHandler(this.BtnHilfeClick);
            // 
            // rtfStatus
            // 
            this.rtfStatus.BackColor = System.Drawing.Color.White;
            this.rtfStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfStatus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.rtfStatus.Location = new System.Drawing.Point(20, 309);
            this.rtfStatus.Name = "rtfStatus";
            this.rtfStatus.ReadOnly = true;
            this.rtfStatus.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtfStatus.Size = new System.Drawing.Size(550, 96);
            this.rtfStatus.TabIndex = 15;
            this.rtfStatus.Text = "";
            // 
            // btnFuStatus
            // 
            this.btnFuStatus.Enabled = false;
            this.btnFuStatus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnFuStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFuStatus.ImageKey = "(Keine)";
            this.btnFuStatus.ImageList = this.ilBtn;
            this.btnFuStatus.Location = new System.Drawing.Point(0, 411);
            this.btnFuStatus.Name = "btnFuStatus";
            this.btnFuStatus.Size = new System.Drawing.Size(16, 19);
            this.btnFuStatus.TabIndex = 16;
            this.btnFuStatus.Text = "Funkuhrstatus abrufen";
            this.btnFuStatus.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFuStatus.UseVisualStyleBackColor = true;
            this.btnFuStatus.Visible = false;
            this.btnFuStatus.Click += new System.EventHandler(this.BtnFuStatusClick);
            // 
            // btnSupport
            // 
            this.btnSupport.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSupport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupport.ImageKey = "(Keine)";
            this.btnSupport.ImageList = this.ilBtn;
            this.btnSupport.Location = new System.Drawing.Point(223, 411);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(149, 39);
            this.btnSupport.TabIndex = 17;
            this.btnSupport.Text = "&SOLROZA-Support";
            this.btnSupport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.BtnSupportClick);
            // 
            // frmStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(594, 462);
            this.Controls.Add(this.btnSupport);
            this.Controls.Add(this.btnFuStatus);
            this.Controls.Add(this.rtfStatus);
            this.Controls.Add(this.btnHilfe);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pbLn6);
            this.Controls.Add(this.pbK5);
            this.Controls.Add(this.pbLn5);
            this.Controls.Add(this.pbK4);
            this.Controls.Add(this.pbLn4);
            this.Controls.Add(this.pbK3);
            this.Controls.Add(this.pbLn3);
            this.Controls.Add(this.pbK2);
            this.Controls.Add(this.pbLn2);
            this.Controls.Add(this.pbK1);
            this.Controls.Add(this.pbLn1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmStart";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmStartFormClosing);
            this.Load += new System.EventHandler(this.FrmStartLoad);
            this.Shown += new System.EventHandler(this.FrmStartShown);
            ((System.ComponentModel.ISupportInitialize)(this.pbLn1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbK5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLn6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
