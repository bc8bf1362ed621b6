/*
 * Helper routines for the main form: a polling timer watches the folder given by aWinEltavArgs[3]
 * for request files that close or open the serial port _spMC and minimize or restore the window.
 * The info-panel helpers show status either in the centered panel pnlAktInfo or, when
 * _bStartAsModul is set, in lblModInfo. Several WinForms timers only set flags (bReadBgTimeOut,
 * bSendTimeTimeOut, bCanSendTime) that other loops poll, and timerTimeOut and timerEinsatz share
 * bReadBgTimeOut. The two print routines pump messages on the UI thread, re-reading sBgDaten until
 * it contains "90", a timeout flag is set or _bWantClose is raised. They then inspect the tail of
 * that data to decide whether to sign, print and save the list text held in rtfEinsatz or
 * rtfPrint.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Management;

using Timer = System.Windows.Forms.Timer;

namespace CysaZo
{
    public partial class MainForm : Form
    {

        #region HELP - FUNCTIONS
        /// <summary>
        /// Leaves an empty marker file altes.bg in the exchange folder; it is called after an
        /// old-device list has been handled in module mode. The 200 ms pause sits between the
        /// delete and the existence check, and the file is only created when that check finds it
        /// gone.
        /// </summary>
        private void WriteAltesBgFile()
        {
            // Index 3 of aWinEltavArgs is the folder used for altes.bg, close.port and open.port,
            // so the argument array must have at least four entries.
            string sPath = System.IO.Path.Combine(aWinEltavArgs[3], @"altes.bg");

            if (File.Exists(sPath))
            { File.Delete(sPath); }
            Thread.Sleep(200);
            if (!File.Exists(sPath))
            {
                // File.Create returns an open stream; disposing it right away leaves a zero-length
                // file that is not held open.
                using (File.Create(@"" + sPath))
                {

                }
            }

        }

        /// <summary>
        /// Runs on every tick of timerCheckCloseFile. close.port is handled before open.port, so if
        /// both files exist in one tick the port is closed and then reopened within the same call.
        /// Each request file is deleted after it has been handled, so it acts only once.
        /// </summary>
        private void CheckIfCloseFileExists()
        {
            string sPath = Path.Combine(aWinEltavArgs[3], @"close.port");
            string sPathOpen = Path.Combine(aWinEltavArgs[3], @"open.port");
            Application.DoEvents();

            #region close.port
            // Close request: the port is closed, the status line is refreshed and a message is
            // shown without a progress bar. TopMost is then dropped and the window minimized, so
            // the form gets out of the way.
            if (File.Exists(sPath))
            {
                Application.DoEvents();
                if (mb != null)
                {
                    if (mb.Visible)
                    { mb.Close(); }
                }
                ComPortClose(_spMC);
                SetComportStatus();
                string msg = "Der COM-Port wurde geschlossen!";
                ShowInfoPanel(msg, false, false);
                TopMost = false;

                File.Delete(sPath);

                mnuComUndDruck.Visible = false;
                this.WindowState = FormWindowState.Minimized;
            }
            #endregion

            #region open.port
            // Open request: whether the port actually opened is judged afterwards from
            // _spMC.IsOpen, not from a return value.
            if (File.Exists(sPathOpen))
            {
                ComPortOpen_MC();

                File.Delete(sPathOpen);
                if (_spMC.IsOpen)
                {
                    // The prompt depends on _bDoEinsatzListe; in that mode rtfEinsatz is emptied
                    // first, so text from an earlier list is not mixed into the next one.
                    if (!_bDoEinsatzListe)
                    {
                        string msg = "Bitte ein MC XXXX anschließen!";
                        ShowInfoPanel(msg, false, false);
                    }
                    else
                    {
                        rtfEinsatz.Text = "";
                        string msg = "Bitte Bediengerät anschließen" + Environment.NewLine + "und die gewünschte Liste drucken!";
                        msg += Environment.NewLine + Environment.NewLine;
                        msg += "Nur die Einsatzliste wird als PDF gespeichert!";
                        ShowInfoPanel(msg, false, false);
                    }

                    // Called without an argument, so an open port is shown as the red "no device
                    // connected" state until a device is confirmed.
                    SetStatusBg();
                }
                else
                {
                    // aWinEltavArgs[4] picks the failure text: "ab" gives the message about
                    // Abschläge, and every other value gives the one about printing lists.
                    if (aWinEltavArgs[4] == "ab")
                    {
                        lblModInfo.Text =
                            "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + "\r\n" +
                            "Sie können keine Abschläge durchführen!";
                    }
                    else
                    {
                        lblModInfo.Text =
                            "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + "\r\n" +
                            "Sie können keine Liste drucken!";
                    }
                }
                // This runs whether or not the port opened, so the menu comes back and the window
                // is restored and kept on top in both cases.
                mnuComUndDruck.Visible = true;
                this.WindowState = FormWindowState.Normal;
                TopMost = true;
            }
            #endregion
        }

        /// <summary>
        /// bCon true shows the green connected text and returns early; the default false shows the
        /// red not-connected text.
        /// </summary>
        private void SetStatusBg(bool bCon = false)
        {
            if (bCon)
            {
                tsBg.ForeColor = Color.Green;
                tsBg.Text = "Bediengerät verbunden!";
                return;
            }

            tsBg.ForeColor = Color.Red;
            tsBg.Text = "KEIN Bediengerät verbunden!";
        }

        /// <summary>
        /// Module-mode counterpart of ShowInfoPanel: it writes msg into lblModInfo and pumps
        /// messages so the label repaints while the caller keeps the UI thread busy.
        /// </summary>
        public void ShowInfoPanelMod(string msg, bool bShowBar = true, bool bShowImg = false)
        {
            lblModInfo.Text = msg;
            Application.DoEvents();

            bShowBar = false;

            if (bShowBar)
            {
                pBarMod.Visible = true;
                pBarMod.Enabled = true;
                pBarMod.Minimum = 0;
                pBarMod.Maximum = 100;
                pBarMod.Value = 70;
                Cursor = Cursors.WaitCursor;
            }
            else
            {
                pBarMod.Enabled = false;
                pBarMod.Visible = false;
            }
        }

        /// <summary>
        /// Clears the module label and puts back the default cursor, which the bar branch of
        /// ShowInfoPanel may have switched to the wait cursor.
        /// </summary>
        public void HideInfoPanelMod()
        {
            lblModInfo.Text = "";

            Cursor = Cursors.Default;
            pBarMod.Enabled = false;
            pBarMod.Visible = false;
        }

        /// <summary>
        /// In module mode the call is handed to ShowInfoPanelMod. Otherwise the panel is reset to
        /// its 417×205 layout, widened to 688 when bShowImg asks for the image, centered and
        /// brought to front before the text is set.
        /// </summary>
        public void ShowInfoPanel(string msg, bool bShowBar = true, bool bShowImg = false)
        {
            if (_bStartAsModul)
            {
                ShowInfoPanelMod(msg, bShowBar, bShowImg);
                return;
            }

            btnBgNotFound.Visible = false;
            imgBgSo.Visible = false;
            // The size is reset before the bShowImg check, so a panel widened by an earlier call
            // shrinks back when no image is wanted.
            pnlAktInfo.Size = new Size(417, 205);

            if (bShowImg)
            {
                btnBgNotFound.Location = new Point(23, 156);
                imgBgSo.Visible = true;
                pnlAktInfo.Size = new Size(688, 205);
            }

            // Centering runs after the final size is set, so the wider image layout is centered on
            // its real width.
            SetPanelToCenter(pnlAktInfo);
            pnlAktInfo.BringToFront();

            lblAkt.Text = msg;
            pnlAktInfo.Visible = true;
            // Pumping messages here lets the panel paint before callers such as DoPrintEinsatz
            // enter their long polling loops.
            Application.DoEvents();

            if (bShowBar)
            {
                pBarAkt.Visible = true;
                pBarAkt.Enabled = true;
                pBarAkt.Minimum = 0;
                pBarAkt.Maximum = 100;
                // The bar is set to a fixed 70 out of 0–100; nothing here advances it, so it
                // serves as a busy sign rather than as progress.
                pBarAkt.Value = 70;
                Cursor = Cursors.WaitCursor;
            }
            else
            {
                pBarAkt.Enabled = false;
                pBarAkt.Visible = false;
            }

        }

        /// <summary>
        /// Mirrors ShowInfoPanel: in module mode it delegates to HideInfoPanelMod; otherwise it
        /// hides the panel, clears its text and restores the cursor set for the bar.
        /// </summary>
        public void HideInfoPanel()
        {
            if (_bStartAsModul)
            {
                HideInfoPanelMod();
                return;
            }

            pnlAktInfo.Visible = false;
            lblAkt.Text = "";
            Cursor = Cursors.Default;
            pBarAkt.Enabled = false;
        }

        /// <summary>
        /// Clears bReadBgTimeOut and arms timerTimeOut with iVal milliseconds (default 5000). The
        /// tick handler does not stop the timer, so once it elapses it keeps firing every iVal ms
        /// until StopReadBgTimer is called.
        /// </summary>
        private void StartReadBgTimer(int iVal = 5000)
        {
            bReadBgTimeOut = false;
            timerTimeOut.Enabled = true;
            timerTimeOut.Interval = iVal;
            timerTimeOut.Start();
        }

        private void StopReadBgTimer()
        {
            // The flag is cleared together with stopping, so a stale timeout cannot end the next
            // wait early.
            bReadBgTimeOut = false;
            timerTimeOut.Stop();
            timerTimeOut.Enabled = false;
        }

        /// <summary>
        /// Sets the shared timeout flag that ends the polling loops in DoPrintEinsatz and
        /// DoPrintBg. The error box is shown only while bWaitForTime is set.
        /// </summary>
        private void TimerTimeOutTick(object sender, EventArgs e)
        {
            bReadBgTimeOut = true;
            if (bWaitForTime)
            {
                MessageBox.Show("Es ist eine Zeitüberschreitung aufgetreten.\r\nBitte verbinden Sie das Bediengerät erneut.",
                    "Zeitüberschreitung",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both bSendTimeTimeOut and bCanSendTime start false; timerSendTime (default 30000 ms)
        /// later sets only bSendTimeTimeOut.
        /// </summary>
        private void StartSendTimeTimer(int iVal = 30000)
        {
            bSendTimeTimeOut = false;
            bCanSendTime = false;
            timerSendTime.Enabled = true;
            timerSendTime.Interval = iVal;
            timerSendTime.Start();
        }

        private void StopSendTimeTimer()
        {
            // Only bSendTimeTimeOut is cleared here; bCanSendTime keeps whatever value timerMs
            // last gave it.
            bSendTimeTimeOut = false;
            timerSendTime.Stop();
            timerSendTime.Enabled = false;
        }

        /// <summary>
        /// One-shot: the first tick sets the flag and disarms the timer, so it must be started
        /// again for another wait.
        /// </summary>
        private void TimerSendTimeTick(object sender, EventArgs e)
        {
            bSendTimeTimeOut = true;
            timerSendTime.Stop();
            timerSendTime.Enabled = false;
        }

        /// <summary>
        /// One-shot as well: the first tick sets bCanSendTime and disarms timerMs.
        /// </summary>
        private void TimerMsTick(object sender, EventArgs e)
        {
            bCanSendTime = true;
            timerMs.Stop();
            timerMs.Enabled = false;
        }

        /// <summary>
        /// Uses the same bReadBgTimeOut flag as timerTimeOut, so the print loops end when either
        /// timer elapses; this one stops after its first tick.
        /// </summary>
        private void TimerEinsatzTick(object sender, EventArgs e)
        {
            bReadBgTimeOut = true;
            timerEinsatz.Stop();
            timerEinsatz.Enabled = false;
        }

        /// <summary>
        /// The interval is taken from iTimerEinsatz, and the flag is cleared before the timer is
        /// armed.
        /// </summary>
        private void StartTimerEinsatz(int iVal = 4000)
        {
            iVal = iTimerEinsatz;

            bReadBgTimeOut = false;
            timerEinsatz.Enabled = true;
            timerEinsatz.Interval = iVal;
            timerEinsatz.Start();
        }

        private void StopTimerEinsatz()
        {
            bReadBgTimeOut = false;
            timerEinsatz.Stop();
            timerEinsatz.Enabled = false;
        }

        /// <summary>
        /// Polls for the request files every iVal milliseconds (default 2000) through
        /// TimerCheckCloseFileTick.
        /// </summary>
        private void StartTimerCheckCloseFile(int iVal = 2000)
        {
            timerCheckCloseFile.Enabled = true;
            timerCheckCloseFile.Interval = iVal;
            timerCheckCloseFile.Start();
        }

        private void TimerCheckCloseFileTick(object sender, EventArgs e)
        {
            CheckIfCloseFileExists();
        }

        private void StopTimerCheckCloseFile()
        {
            timerCheckCloseFile.Stop();
            timerCheckCloseFile.Enabled = false;
        }

        /// <summary>
        /// Creates a new System.Timers.Timer on each call. With no synchronizing object set, it
        /// raises Elapsed on a thread-pool thread rather than the UI thread. The handler clears
        /// _bDoPrint and then disposes of the timer through StopTimerUhrenstreifen, so it acts
        /// once.
        /// </summary>
        private void StartTimerUhrenstreifen()
        {
            timerUS = new System.Timers.Timer(iUhrenstreifenTimeOut);
            timerUS.Elapsed += TimerUsElapsed;
            timerUS.Enabled = true;
            timerUS.Start();
        }

        private void StopTimerUhrenstreifen()
        {
            // The null check makes repeated stops harmless, including the one made from inside
            // TimerUsElapsed.
            if (timerUS == null) { return; }
            timerUS.Stop();
            timerUS.Enabled = false;
            // Dropping the reference lets the next StartTimerUhrenstreifen build a fresh timer.
            timerUS = null;
        }

        /// <summary>
        /// Runs on a worker thread after iUhrenstreifenTimeOut milliseconds, clears _bDoPrint and
        /// then stops and drops the timer.
        /// </summary>
        private void TimerUsElapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            _bDoPrint = false;
            StopTimerUhrenstreifen();
        }

        #endregion


        #region PRINT

        /// <summary>
        /// When called off the UI thread it re-invokes itself through Invoke, so the rest always
        /// runs on the UI thread. It polls sBgDaten until the received list is complete, a timeout
        /// flag is set or the form wants to close. It then decides from the last eight characters
        /// whether to print and save the text in rtfEinsatz.
        /// </summary>
        private void DoPrintEinsatz()
        {
            if (this.InvokeRequired)
            {
                DoPrintEinsatzCallback d = new DoPrintEinsatzCallback(DoPrintEinsatz);
                this.Invoke(d);
            }
            else
            {
                ShowInfoPanel("Liste wird gedruckt ...", true, false);

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                ShowInfoPanel("Liste wird gedruckt ...", true, false);

                TimeSpan ts;
                string check = sBgDaten.Trim();
                string recv = sRecv;
                string[] lineterminator = { "0A 0D" };
                int iRowindex = 0;
                string[] childterminator = { "0C" };
                int iChildindex = 1;

                string toPattern = "";

                // The inner loop has the same exit condition as the outer one: "90" appearing in
                // the trimmed sBgDaten, bReadBgTimeOut being set by timerTimeOut or timerEinsatz,
                // or _bWantClose. Each pass updates the page, row and elapsed-time text in
                // lblModInfo.
                while (check.IndexOf("90") == -1 && !bReadBgTimeOut && !_bWantClose)
                {
                    check = sBgDaten.Trim();
                    while (check.IndexOf("90") == -1 && !bReadBgTimeOut && !_bWantClose)
                    {
                        check = sBgDaten.Trim();
                        /* check length */
                        try
                        {
                            // The last six characters are left out of the count; while the data is
                            // six characters or shorter, the previous toPattern (initially empty)
                            // is reused.
                            if (check.Length > 6)
                            {
                                toPattern = check.Substring(0, check.Length - 6);
                            }
                            // Page and row counts come from splitting: for example "41 0C 42 0A 0D
                            // 43" splits on "0C" into two parts (Seite 2), and the last part
                            // splits on "0A 0D" into two (Zeile 2). An empty toPattern yields
                            // Seite 1, Zeile 1.
                            string[] arrString = toPattern.Split(childterminator, StringSplitOptions.None);
                            iChildindex = arrString.Length;
                            iRowindex = (arrString[iChildindex - 1].Split(lineterminator, StringSplitOptions.None).Length);
                            ts = stopWatch.Elapsed;

                            // Convert.ToInt32 rounds the seconds. For example, 125.4 s gives 125,
                            // which shows "2 Minuten, 5 Sekunden"; 65 s shows "1 Minute, 5
                            // Sekunden"; and 59 s shows "59 Sekunden".
                            int iSeconds = Convert.ToInt32(ts.TotalSeconds);
                            TimeSpan span = new TimeSpan(0, 0, iSeconds);
                            int m = span.Minutes;
                            int s = span.Seconds;

                            string sMin = "Minute";

                            lblModInfo.Text =
                                "Liste wird gedruckt..." + Environment.NewLine + Environment.NewLine;
                            lblModInfo.Text += "Seite: " + iChildindex +
                                ", Zeile: " + iRowindex.ToString() + Environment.NewLine + Environment.NewLine;
                            
                            if (m < 1)
                            {
                                lblModInfo.Text += "Dauer: " + iSeconds.ToString() + " Sekunden";
                            }
                            else
                            {
                                if (m > 1)
                                { sMin = "Minuten"; }

                                lblModInfo.Text += "Dauer: " + m.ToString() + " " + sMin +
                                    ", " + s.ToString() + " Sekunden";
                            }

                        }
                        catch (Exception)
                        {
                            // A failure while building the status text stops the stopwatch, but
                            // polling goes on.
                            stopWatch.Stop();
                        }
                        Application.DoEvents();
                    }

                    // Reached once the shared condition is false, so the outer loop ends on its
                    // next test as well.
                    stopWatch.Stop();
                    Application.DoEvents();
                }
                HideInfoPanel();

                // A close request skips all evaluation and leaves rtfEinsatz as it is.
                if (_bWantClose) { return; }

                check = sBgDaten.Trim();
                recv = sRecv;
                // Evaluation runs only after a timeout with more than eight characters received,
                // or when "90" is found past position 0. Otherwise the method ends without
                // printing or cleanup.
                if ((bReadBgTimeOut && check.Length > 8) || check.IndexOf("90") > 0)
                {
                    StopTimerEinsatz();

                    // Only the last eight characters are examined: "0A" there selects the list
                    // branch, "20 2D 0C" the old-device branch, and anything else shows the error
                    // message.
                    check = check.Substring(check.Length - 8);
                    if (check.IndexOf("0A") >= 0)
                    {
                        #region should print
                        string sCheck = string.Empty;
                        // The second line of the received text names the list and must exist. Only
                        // "EINSATZLISTE" prints without asking; for any other title the user is
                        // asked, with No as the default button.
                        sCheck = rtfEinsatz.Lines[1].Trim().ToUpper();
                        string s = "EINSATZLISTE";
                        bool bPrint = true;
                        if (sCheck != s)
                        {
                            bPrint = false;
                            string sMsg = "";
                            switch (sCheck)
                            {
                                case "EINSATZLISTE":
                                    sMsg = "Möchten Sie die Einsatzliste ausdrucken?";
                                    break;
                                case "ANKUNFTSLISTE":
                                    sMsg = "Möchten Sie die Ankunftsliste ausdrucken?";
                                    break;
                                case "ZUORDNUNGSLISTE":
                                    sMsg = "Möchten Sie die Zuordnungsliste ausdrucken?";
                                    break;
                                default:
                                    sMsg = "Möchten Sie ausdrucken?";
                                    break;
                            }

                            if (MessageBox.Show(sMsg, "Frage",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                bPrint = true;
                            }
                        }


                        // Each copy gets its own PrintDocument, aimed at _cPrint's standard
                        // printer when cbPrintStandard is checked and otherwise at the printer
                        // named in cmbSelPrinter.
                        if (bPrint && iPrintCopies > 0)
                        {
                            for (int i = 0; i < iPrintCopies; i++)
                            {
                                PrintDocument pd = new PrintDocument();
                                PrinterSettings ps = new PrinterSettings();
                                if (cbPrintStandard.Checked)
                                {
                                    ps.PrinterName = _cPrint._stdPrinter;
                                }
                                else
                                {
                                    ps.PrinterName = cmbSelPrinter.Text;
                                }
                                pd.PrinterSettings = ps;

                                StringReader reader = new StringReader(rtfEinsatz.Text);

                                
                                // DocumentToPrint_PrintPageEinsatz is used when _bDoEinsatzListe
                                // is set, or in module mode with aWinEltavArgs[4] equal to "ein";
                                // every other case uses DocumentToPrint_PrintPage.
                                if (!_bDoEinsatzListe)
                                {
                                    if (_bStartAsModul)
                                    {
                                        if (aWinEltavArgs[4] == "ein")
                                        {
                                            pd.PrintPage +=
                                                new PrintPageEventHandler(DocumentToPrint_PrintPageEinsatz);
                                        }
                                        else
                                        {
                                            pd.PrintPage += new PrintPageEventHandler(DocumentToPrint_PrintPage);
                                        }
                                    }
                                    else
                                    {
                                        pd.PrintPage += new PrintPageEventHandler(DocumentToPrint_PrintPage);
                                    }
                                }
                                else
                                {
                                    pd.PrintPage += new PrintPageEventHandler(DocumentToPrint_PrintPageEinsatz);
                                }
                                // iPrintPage is reset before every Print, so each copy starts from
                                // the first page.
                                iPrintPage = 0;
                                pd.Print();
                                pd.Dispose();
                                reader.Dispose();
                            }

                        }

                        // The PDF is written only for a list titled EINSATZLISTE, and this does
                        // not depend on how many copies were printed.
                        if (sCheck == s)
                        {
                            if (!CreateEinsatzPdf())
                            {
                                MessageBox.Show("Die Einsatzliste konnte nicht als PDF gespeichert werden!",
                                           "FEHLER",
                                           MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                            }
                        }
                        #endregion

                    }
                    else if (check.IndexOf("20 2D 0C") > -1)
                    {
                        #region dorint alt bg
                        string sCheck = string.Empty;
                        if (rtfEinsatz.Lines[5].Trim().Length >= 12)
                        {
                            sCheck = rtfEinsatz.Lines[5].Trim().Substring(0, 12).Trim().ToUpper();
                        }
                            else
                        if (rtfEinsatz.Lines[6].Trim().Length >= 12)
                        {
                            sCheck = rtfEinsatz.Lines[6].Trim().Substring(0, 12).Trim().ToUpper();
                        }

                        // Signatures are appended before the title is checked, so the text that is
                        // saved and printed is the signed text.
                        CreateAltesBgSignatur(rtfEinsatz);


                        string s = "EINSATZLISTE";
                        bool bPrint = true;

                        //alten bug nur einsatzliste reinlassen
                        if (sCheck != s)
                        {
                            bPrint = false;
                            MessageBox.Show("Nur die Einsatzliste wird gedruckt und gespeichert!",
                                            "FEHLER",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);

                            rtfEinsatz.Text = "";

                        }
                        else
                        {
                            if (!CreateEinsatzPdfAltesBg())
                            {
                                MessageBox.Show("Die Einsatzliste konnte nicht als PDF gespeichert werden!",
                                           "FEHLER",
                                           MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                            }
                        }

                        if (iPrintCopies > 0 & bPrint)
                        {
                            for (int i = 0; i < iPrintCopies; i++)
                            {
                                PrintDocument pd = new PrintDocument();
                                PrinterSettings ps = new PrinterSettings();
                                if (cbPrintStandard.Checked)
                                {
                                    ps.PrinterName = _cPrint._stdPrinter;
                                }
                                else
                                {
                                    ps.PrinterName = cmbSelPrinter.Text;
                                }
                                pd.PrinterSettings = ps;

                                StringReader reader = new StringReader(rtfEinsatz.Text);

                                
                                if (!_bDoEinsatzListe)
                                {
                                    if (_bStartAsModul)
                                    {
                                        if (aWinEltavArgs[4] == "ein")
                                        {
                                            pd.PrintPage +=
                                                new PrintPageEventHandler(DocumentToPrint_PrintPageEinsatz);
                                        }
                                        else
                                        {
                                            pd.PrintPage +=
                                                new PrintPageEventHandler(DocumentToPrint_PrintPage);
                                        }
                                    }
                                    else
                                    {
                                        pd.PrintPage +=
                                            new PrintPageEventHandler(DocumentToPrint_PrintPage);
                                    }
                                }
                                else
                                {
                                    pd.PrintPage += new PrintPageEventHandler(DocumentToPrint_PrintPageEinsatz);
                                }

                                iPrintPage = 0;
                                pd.Print();
                                pd.Dispose();
                                reader.Dispose();
                            }

                        }

                        // In module mode the marker file is written after every old-device list,
                        // whether or not it was accepted.
                        if (_bStartAsModul)
                        {
                            WriteAltesBgFile();
                        }
                        #endregion
                    }
                    else
                    {
                        MessageBox.Show("Beim Ausdruck ist ein Fehler aufgetreten!" + Environment.NewLine +
                                        "Bitte wiederholen sie den Vorgang!",
                                        "FEHLER",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }

                    #region clean UP
                    // All three tail outcomes end here: the received text is cleared and WarteBG
                    // is called.
                    rtfEinsatz.Text = "";
                    WarteBG();

                    #endregion
                }
            }
        }

        /// <summary>
        /// Signs the old-device text in place. Date and time are read from the first two lines, and
        /// their CRC32 becomes the key that ClsChecksum.GetSignatur combines with each qualifying
        /// line. A null or blank box is left untouched, and any exception, such as a missing
        /// "Datum" or "Uhrzeit", is passed on to the caller.
        /// </summary>
        private void CreateAltesBgSignatur(RichTextBox rtf)
        {
            if (rtf == null || rtf.Text.Trim() == "") { return; }

            string[] rows = new string[rtf.Lines.Length];
            /* CRC ausechnen der ersten 2 nutzungszeilen + Nutzzeilennummern */
            ClsChecksum cs = new ClsChecksum();
            int iPadValue = 79;

            string sDatum = "";
            string sUhr = "";
            string sFirstCrc32 = "";
            try
            {
                sDatum = rtf.Lines[0].Substring(rtf.Lines[0].IndexOf("Datum")).Trim();
                sDatum = sDatum.Substring(sDatum.IndexOf(':') + 1).Trim();

                sUhr = rtf.Lines[1].Substring(rtf.Lines[1].IndexOf("Uhrzeit")).Trim();
                sUhr = sUhr.Substring(sUhr.IndexOf(':') + 1).Trim();

                sFirstCrc32 = cs.CRC32OfString(sDatum + sUhr);

                for (int i = 0; i < rtf.Lines.Length; i++)
                {
                    var item = rtf.Lines[i];
                    bool bPageBreak = false;
                    string sPageBreak = "";
                    // A form feed after position 0 splits the line: the part up to and including
                    // '\f' is set aside, only the rest is examined, and the two are joined again
                    // afterwards.
                    if (item.IndexOf('\f') > 0)
                    {
                        bPageBreak = true;
                        sPageBreak = item.Substring(0, item.IndexOf('\f') + 1);
                        item = item.Substring(item.IndexOf('\f') + 1);
                    }
                    if (item.Length > 5)
                    {
                        bool bCheck = false;
                        // int.TryParse leaves 0 when parsing fails. "012 x" parses as 12 and
                        // qualifies; "7 abc" fails on three characters, but "7 " parses as 7,
                        // because leading and trailing blanks are allowed, so it qualifies too.
                        string sLen = item.Substring(0, 3);
                        int iLen = -1;
                        int.TryParse(sLen, out iLen);
                        string sLen2 = item.Substring(0, 2);
                        int iLen2 = -1;
                        int.TryParse(sLen2, out iLen2);
                        if (iLen >= 1 
                            || iLen2 > 0
                            || item.IndexOf("Datum") > 0 || item.IndexOf("Uhrzeit") > 0 
                            || item.IndexOf("schlagzeit") > 0
                            || item.IndexOf("gesetzte Tauben") > 0) 
                        {
                            bCheck = true;
                        }
                        /* Alle Loeschvorgangszeilen uberpruefen ist Datum in der Zeile */
                        if (item.IndexOf("Loeschvorgang") > 0
                            && item.IndexOf(".") > item.IndexOf(":"))
                        {
                            bCheck = true;
                        }

                        if (bCheck)
                        {
                            /* schauen ob ersetzung stimmt */
                            string spattern = _cHelp.ReplaceAllWhiteSpaces(item);
                            if ((i < 3) && (item.IndexOf("Datum") > 0))
                            {
                                /* bei datum die güliges datum der bg datei nehmen */
                                spattern = sDatum.Trim();
                            }
                            if ((i < 3) && (item.IndexOf("Uhrzeit") > 0))
                            {
                                /* bei uhrzeit die güliges datum der bg datei nehmen */
                                spattern = sUhr.Trim();
                            }

                            string crc = cs.GetSignatur(sFirstCrc32, spattern);
                            // The signature is right-aligned to column 79. A 60-character line
                            // pads it to 19 characters, so a signature of up to 19 characters ends
                            // at column 79. A 77-character line gets it appended directly, and
                            // lines of 79 or more get it with no padding.
                            int iLenOld = item.Length;
                            if (iLenOld + 2 == iPadValue)
                            {
                                item = item + crc;
                            }
                            else
                            {
                                int icrcPad = Math.Max(iPadValue - iLenOld, 0);
                                item = item + crc.PadLeft(icrcPad, ' ');
                            }
                        }
                    }
                    if (bPageBreak)
                    {
                        item = sPageBreak + item;
                    }
                    // rows has one slot per original line, so the rebuilt text keeps the same
                    // number and order of lines.
                    rows[i] = item;
                }

                // The box is rebuilt line by line with a trailing line break after each row,
                // repainting after every line.
                rtf.Clear();
                for (int i = 0; i < rows.Length; i++)
                {
                    rtf.AppendText(rows[i] + Environment.NewLine);

                    rtf.Refresh();
                    Application.DoEvents();
                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                cs = null;
            }

        }

        /// <summary>
        /// Same polling scheme as DoPrintEinsatz but with a single loop, for the Uhrenstreifen held
        /// in rtfPrint; it shows the MC info panel first. Only the "20 2D 0C" tail with the title
        /// UHRENSTREIFEN is accepted. The accepted strip is signed and turned into a PDF, and the
        /// result code from CreatePdfFileAltesBG decides between finishing normally and resetting
        /// the per-device state.
        /// </summary>
        private void DoPrintBg()
        {
            if (this.InvokeRequired)
            {
                DoPrintBgCallback d = new DoPrintBgCallback(DoPrintBg);
                this.Invoke(d);
            }
            else
            {

                ShowPnlMcInfo(true);

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                ShowInfoPanel("Uhrenstreifen wird gedruckt ...", true, false);

                TimeSpan ts;
                string check = sBgDaten.Trim();
                string recv = sRecv;
                string[] lineterminator = { "0A 0D" };
                int iRowindex = 0;
                string[] childterminator = { "0C" };
                int iChildindex = 1;

                string toPattern = "";

                // The loop ends on "90" in sBgDaten, on bReadBgTimeOut, or on _bWantClose; the
                // page and row counts are derived the same way as in DoPrintEinsatz.
                while (check.IndexOf("90") == -1 && !bReadBgTimeOut && !_bWantClose)
                {
                    check = sBgDaten.Trim();

                    /* check length */
                    try
                    {
                        if (check.Length > 6)
                        {
                            toPattern = check.Substring(0, check.Length - 6);
                        }
                        string[] arrString = toPattern.Split(childterminator, StringSplitOptions.None);
                        iChildindex = arrString.Length;
                        iRowindex = (arrString[iChildindex - 1].Split(lineterminator, StringSplitOptions.None).Length);
                        ts = stopWatch.Elapsed;

                        int iSeconds = Convert.ToInt32(ts.TotalSeconds);
                        TimeSpan span = new TimeSpan(0, 0, iSeconds);
                        int m = span.Minutes;
                        int s = span.Seconds;

                        string sMin = "Minute";

                        lblModInfo.Text =
                            "Uhrenstreifen wird gedruckt..." + Environment.NewLine + Environment.NewLine;
                        lblModInfo.Text += "Seite: " + iChildindex +
                            ", Zeile: " + iRowindex.ToString() + Environment.NewLine + Environment.NewLine;

                        if (m < 1)
                        {
                            lblModInfo.Text += "Dauer: " + iSeconds.ToString() + " Sekunden";
                        }
                        else
                        {
                            if (m > 1)
                            { sMin = "Minuten"; }

                            lblModInfo.Text += "Dauer: " + m.ToString() + " " + sMin +
                                ", " + s.ToString() + " Sekunden";
                        }

                    }
                    catch (Exception)
                    {
                        stopWatch.Stop();
                    }
                    Application.DoEvents();
                }

                stopWatch.Stop();
                HideInfoPanel();

                if (_bWantClose) { return; }

                check = sBgDaten.Trim();
                recv = sRecv;
                // Same entry test as in DoPrintEinsatz: either a timeout with more than eight
                // characters received or "90" past position 0.
                if ((bReadBgTimeOut && check.Length > 8)
                    || check.IndexOf("90") > 0)
                {
                    StopTimerEinsatz();

                    check = check.Substring(check.Length - 8);
                    if (check.IndexOf("20 2D 0C") > -1)
                    {
                        #region dorint

                        string sCheck = string.Empty;
                        if (rtfPrint.Lines[5].Trim().Length > 12)
                        {
                            sCheck = rtfPrint.Lines[5].Trim().Substring(0, 13).Trim().ToUpper();
                        }
                        else
                        if (rtfPrint.Lines[6].Trim().Length > 12)
                        {
                            sCheck = rtfPrint.Lines[6].Trim().Substring(0, 13).Trim().ToUpper();
                        }
                        string s = "UHRENSTREIFEN";

                        if (sCheck != s)
                        {
                            string sMsg = "Nur der Uhrenstreifen wird gedruckt und gespeichert!";
                            // A title containing "EINSATZ" gets its own hint; in every rejected
                            // case rtfPrint is cleared and the method falls through to the
                            // cleanup.
                            if (sCheck.IndexOf("EINSATZ") >= 0)
                            {
                                sMsg = "Es wurde eine EINSATZLISTE gedruckt!"  + "\r\n" +
                                "\r\n" + "Nur der Uhrenstreifen wird ausgedruckt und gespeichert!";
                            }
                            MessageBox.Show(sMsg,
                                        "HINWEIS",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                            
                            rtfPrint.Text = "";
                        }
                        else
                        {
                            // Abschlag time and flight month are fetched before
                            // CreateAltesBgSignatur changes the lines of rtfPrint.
                            HoleAbschlagZeitAltesBg();
                            sFlugTagMon = GetFlugMonatAltesBg();

                            CreateAltesBgSignatur(rtfPrint);

                            // "-1" means failure; "SAME" and "FREMD" reset the per-device state
                            // and return early; any other code counts as success and leads to the
                            // marker file in module mode.
                            string sReturnCode = CreatePdfFileAltesBG();
                            if (sReturnCode != "-1")
                            {
                                if (sReturnCode != "SAME" && sReturnCode != "FREMD")
                                {
                                    if (_bStartAsModul)
                                    {
                                        WriteAltesBgFile();
                                    }
                                }
                                else
                                {
                                    if (sReturnCode == "FREMD")
                                    {
                                        MessageBox.Show("CLUB-Abschlag bei Fremdzüchtern nicht möglich!\r\nDie Dateien werden nicht erstellt.",
                                            "Fremdzüchter erkannt",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                    }
                                    // A fresh clsSolroza is created so that the next device starts
                                    // with empty record data.
                                    ClearVars();
                                    ClearBgInfos();
                                    solroza = null;
                                    this.solroza = new clsSolroza();
                                    // Returning here skips the cleanup region below.
                                    WarteBG();
                                    return;
                                }
                            }
                            else
                            {
                                string msg = "Es ist ein Fehler aufgetreten" + "\r\n" + "\r\n";
                                // If solroza.Satz2 already holds entries, the user is told to
                                // reconnect all devices rather than just this one.
                                if (solroza.Satz2.Count > 0)
                                {
                                    msg +=
                                        "Wenn Sie bereits ein Bediengerät des gleichen Züchters und gleichen Fluges abgeschlagen haben, müssen Sie \"ALLE\" Bediengeräte erneut anschließen!";
                                }
                                else
                                {
                                    msg += 
                                        "Bitte schließen Sie das Bediengerät erneut an.";
                                }
                                ShowMsgBox(msg, "ERROR");
                                ClearVars();
                                ClearBgInfos();
                                WarteBG();

                                // Failure also starts over with a fresh clsSolroza after the
                                // variables and device information are cleared.
                                this.solroza = null;
                                this.solroza = new clsSolroza();
                                return;
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        // Any other tail is reported as a print error and then goes through the
                        // same cleanup.
                        MessageBox.Show("Beim Ausdruck ist ein Fehler aufgetreten!"  + Environment.NewLine +
                                        "Bitte wiederholen sie den Vorgang!",
                                        "FEHLER",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }

                    #region clean UP
                    rtfEinsatz.Text = "";
                    WarteBG();

                    #endregion

                }
            }
        }
        #endregion

    }

}
