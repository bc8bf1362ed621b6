/*
 * Runs the main form's start-up checks and its shutdown. DoCheckAsModul checks, in order, the
 * license, the COM ports, the internet connection, the time server, the time zone, the radio clock
 * and updates, and it records the results in shared flags. MainFormShown then reads those flags
 * (_bCanDoAbschlag, _bLizenzVorhanden, _bHasComPorts, _bStartXClick) to decide between full
 * operation and print-only mode, and to decide whether to open a COM port automatically or through
 * a dialog. In module mode, PruefeWinEltavArgs normalizes the start arguments in place and checks
 * them before their path and mode entries are read. MainFormFormClosing closes the serial ports
 * and saves data unless an early exit skipped those steps.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace CysaZo
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs the module-mode checks in a fixed order and returns false when there are no COM
        /// ports, when there is a COM error, or when any exception is thrown. Each status label
        /// change is followed by DoEvents so the text is painted before the next blocking call or
        /// Sleep.
        /// </summary>
        private bool DoCheckAsModul()
        {
            try
            {
                // MainFormShown exits unless _bMd5Error is true, so the module run sets it before
                // any check can fail.
                _bMd5Error = true;
                lblModInfo.Text = "Lizenz wird geprüft...";
                Application.DoEvents();
                // If the first license check fails, ShowFrmClub is called. The check is then
                // repeated on the next line, so the state after that call decides whether the
                // reminder appears.
                if (!PruefeLizenz(""))
                {
                    ShowFrmClub();
                }
                // The reminder appears only when fewer than 20 days remain. Examples: 0 gives
                // "expires today", 1 gives "tomorrow" with the date, and 5 gives "in 5 days on"
                // the date. A count of 20 or more shows nothing, and a negative count falls into
                // the last branch.
                if (PruefeLizenz("") && (iLizenzTageGueltig < 20))
                {
                    string sHinweis = "";
                    if (iLizenzTageGueltig == 0)
                    {
                        sHinweis = string.Format("Ihre Software Maintenance läuft heute ab!");
                    }
                    else if (iLizenzTageGueltig == 1)
                    {
                        sHinweis = string.Format("Ihre Software Maintenance läuft morgen ({0}) ab!", sLizenzDatumGueltig);
                    }
                    else
                    {
                        sHinweis = string.Format("Ihre Software Maintenance läuft in {0} Tagen am {1} ab!", iLizenzTageGueltig.ToString(), sLizenzDatumGueltig);
                    }
                    MessageBox.Show(sHinweis, "Lizenzinformation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(500);

                lblModInfo.Text = "Comports werden geprüft ...";
                // _bHasComPorts depends only on GetAvailablePorts. The COM icon uses index 8 on
                // success and 7 otherwise, and MainFormShown reuses the same indices.
                if (_cCom.GetAvailablePorts())
                {
                    _bHasComPorts = true;
                    imgStatusCom.Image = imgKreisNeu.Images[8];
                }
                else
                {
                    _bHasComPorts = false;
                    imgStatusCom.Image = imgKreisNeu.Images[7];
                }

                // Missing ports or a COM error end the module run. _bStartXClick makes
                // MainFormFormClosing skip the exit prompt and the saves. Returning false also
                // makes MainFormShown set _bStartXClick and exit.
                if (!_bHasComPorts || _bComError)
                {
                    _bStartXClick = true;
                    Application.Exit();
                    return false;
                }

                System.Threading.Thread.Sleep(500);
                lblModInfo.Text = "Internetverbindung wird geprüft ...";
                Application.DoEvents();
                // The result decides whether any online checks run. Note that these icons come
                // from imgKreis, not imgKreisNeu.
                if (_cNet.CheckInternetConnection("netcheck.example", 3, 1000))
                {
                    _bNetError = false;
                    pbNet.Image = imgKreis.Images[7];
                }
                else
                {
                    _bNetError = true;
                    pbNet.Image = imgKreis.Images[8];
                }
                // Online branch. The time server is checked before SucheFunkuhr, so _bSntpError is
                // already known when the radio clock decides whether to set the system time.
                if (!_bNetError)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                    lblModInfo.Text = "Zeitserver wird geprüft ...";
                    if (!CheckZeitServer())
                    {
                        _bSntpError = true;
                        imgStatusTs.Image = imgKreisNeu.Images[9];
                    }
                    else
                    {
                        _bSntpError = false;
                        imgStatusTs.Image = imgKreisNeu.Images[10];
                    }
                    lblModInfo.Text = "Zeitzone wird geprüft ...";
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                    // When the time zone check fails, GetZeitArr runs before the modal frmZeitZone
                    // dialog opens, and the remaining checks wait until that dialog closes.
                    if (!CheckTimeZone())
                    {
                        _bTimeZoneError = true;
                        GetZeitArr();
                        using (frmZeitZone fZeitZone = new frmZeitZone(this) { })
                        {
                            fZeitZone.ShowDialog();
                        }
                    }
                    else
                    {
                        _bTimeZoneError = false;
                    }
                    // The radio clock is searched for only when bAdapterMitFunkuhr is set. Online,
                    // the search runs with bSetTime false.
                    if (bAdapterMitFunkuhr)
                    {
                        SucheFunkuhr();
                    }
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                    lblModInfo.Text = "Updates werden geprüft ...";
                    CheckForUpdate();
                }
                else
                {
                    // Offline branch. The time zone is treated as fine, no updates are assumed,
                    // and SNTP counts as failed. The radio clock search runs with bSetTime true.
                    _bTimeZoneError = false;
                    _bHasUpdates = false;
                    _bSntpError = true;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                    if (bAdapterMitFunkuhr)
                    {
                        lblModInfo.Text = "Funkuhr wird gesucht ...";
                        SucheFunkuhr(true);
                    }
                }
                // Examples: offline with no radio clock gives false; online with a failed time
                // server and no radio clock gives false; with a radio clock found the result is
                // true even offline. Because the offline branch also sets _bSntpError, the result
                // amounts to: no Abschlag when SNTP failed and _bHasFunkuhr is false.
                _bCanDoAbschlag = true;
                if (_bNetError && !_bHasFunkuhr)
                {
                    _bCanDoAbschlag = false;
                }
                else if (_bSntpError && !_bHasFunkuhr)
                {
                    _bCanDoAbschlag = false;
                }
                else
                {
                    _bCanDoAbschlag = true;
                }
            }
            catch (Exception)
            {
                // Any exception ends the checks with false. Flags and icons set before the
                // exception keep their values.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Searches for the radio clock via _cUhr and sets _bHasFunkuhr and the radio clock icon:
        /// index 1 for a clock with valid time, 2 for a clock with invalid time, and 0 when none is
        /// found.
        /// </summary>
        private void SucheFunkuhr(bool bSetTime = false)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(200);
            lblModInfo.Text = "Funkuhr wird gesucht ...";
            // Passes the port list that _cCom.GetAvailablePorts filled, so DoCheckAsModul's port
            // check must run first. It also passes the last known radio clock port.
            if (_cUhr.SucheFunkuhr(bSetTime, _cCom._aAvailablePorts, _cUhr.comPortFunkuhr))
            {
                _bHasFunkuhr = true;
                // HoleStatus is called before fuGueltig is read, so the validity flag reflects the
                // clock that was just found.
                _cUhr.HoleStatus();
                if (_cUhr.fuGueltig)
                {
                    imgStatusFunk.Image = imgKreisNeu.Images[1];
                    // The system time is taken from the radio clock only when the time server
                    // failed, so a working time server takes precedence.
                    if(_bSntpError)
                    {
                        CheckSystemZeit(true);
                    }
                }
                else
                {
                    imgStatusFunk.Image = imgKreisNeu.Images[2];
                }
            }
            else
            {
                _bHasFunkuhr = false;
                imgStatusFunk.Image = imgKreisNeu.Images[0];
            }

        }

        /// <summary>
        /// Tries the servers in ntpSvrStd in array order and stops at the first one for which
        /// SetNtpZeit succeeds. That index is stored in _iUsedTimeServer.
        /// </summary>
        private bool CheckZeitServer()
        {
            bool bIsUTCFound = false;
            for (int i = 0; i < ntpSvrStd.Length; i++)
            {
                // The flag is tested at the top of the loop, so no further server is tried after a
                // success. For example, if index 0 fails and index 1 succeeds, the loop ends
                // before index 2 with _iUsedTimeServer = 1.
                if (bIsUTCFound)
                {
                    break;
                }
                Application.DoEvents();
                if (SetNtpZeit(i, 3, 6000))
                {
                    bIsUTCFound = true;
                    _iUsedTimeServer = i;
                }
            }
            // An error box appears when every server failed, and also when ntpSvrStd is empty,
            // because the loop then never runs.
            if (!bIsUTCFound)
            {
                MessageBox.Show("Verbindung zum Zeitserver konnte nicht hergestellt werden!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return bIsUTCFound;
        }

        /// <summary>
        /// Handles the form's Shown event. It runs the module checks, exits on failure, chooses
        /// between full, print-only and license-less start, opens or offers a COM port, and in
        /// module mode shows the status icons and frmStartAsModul.
        /// </summary>
        private void MainFormShown(object sender, EventArgs e)
        {
            if (_bStartAsModul)
            {
                if (!DoCheckAsModul())
                {
                    _bStartXClick = true;
                }
            }
            // The return after Exit keeps the rest of the handler from running while the
            // application shuts down.
            if (!_bMd5Error || _bStartXClick)
            {
                Application.Exit();
                return;
            }
            // The return value is discarded. The branches below read _bLizenzVorhanden and
            // _bLizenzOk instead.
            _ = PruefeLizenz(sLizenzCode);
            // bStart selects the main start block below. The print-only branches clear it and set
            // bCanOpenPort, so the two blocks at the end of the handler take over.
            bool bStart = true;
            // 12.09.2022, Abschlag ohen FU und kein Abschlag möglich
            if (!_bCanDoAbschlag || !_bLizenzVorhanden)
            {
                btnOpenPort.Enabled = false;
                bStart = false;
                // A missing license takes precedence. Because && binds tighter than ||, the next
                // two conditions read as hasFunkuhr && (net error || SNTP error) and hasFunkuhr &&
                // (no net error || no SNTP error). Once the first is false, the second holds only
                // when both the network and the time server are fine. Without a radio clock, the
                // last branch applies.
                if (!_bLizenzVorhanden)
                {
                    MessageBox.Show("Ohne Lizenz können keine Abschläge durchgeführt werden!" + Environment.NewLine 
                                    + "Bitte aktualisieren Sie die Lizenz unter > Einstellungen > Club."
                                    + Environment.NewLine + Environment.NewLine
                                    + "Sollten Sie eine Lizenz benötigen wenden Sie sich bitte an unseren Support!"
                                    , "Fehlende Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else if (_cUhr.hasFunkuhr && _bNetError || (_cUhr.hasFunkuhr && _bSntpError)) // hat Funkuhr, aber ungültige Zeit
                {

                    // Print-only mode: the Abschlag option is disabled and Einsatzliste is
                    // selected. The port button and bCanOpenPort are re-enabled so the print-only
                    // block at the end can open the port.
                    rbAbschlag.Enabled = false;
                    rbEinsatzListe.Checked = true;

                    MessageBox.Show("Ohne Internetverbindung und einer Funkuhr mit UNGÜLTIGEN Zeitinformationen können keine Abschläge durchgeführt werden!" + Environment.NewLine + Environment.NewLine
                                    + "Sie können nur die Einsatzlisten drucken!", "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    btnOpenPort.Enabled = true;
                    bCanOpenPort = true;
                }
                else if (_cUhr.hasFunkuhr && !_bNetError || (_cUhr.hasFunkuhr && !_bSntpError)) // hat Funkuhr, aber ungültige Zeit, Zeitserver verwenden
                {
                    MessageBox.Show("Es wurde eine Funkuhr mit ungültigen Zeitinformationen erkannt!" + Environment.NewLine + Environment.NewLine
                                   + "Für den Abschlag wird der Zeitserver verwendet!", "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // With a working network and time server, the start is restored, so the main
                    // block below runs as a full start.
                    _bCanDoAbschlag = true;
                    bStart = true;
                }
                else // kein FU, kein Netz
                {

                    rbAbschlag.Enabled = false;
                    rbEinsatzListe.Checked = true;
                    MessageBox.Show("Ohne Internetverbindung und Funkuhr können keine Abschläge durchgeführt werden!" + Environment.NewLine + Environment.NewLine
                                    + "Sie können nur die Einsatzlisten drucken!", "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    btnOpenPort.Enabled = true;
                    bCanOpenPort = true;
                }
            }
            // end 12.09.2022

            if (bStart)
            {
                // Module start: the host arguments are checked, the user opens a port through
                // frmModSelCom, and then the marker and old BG files are removed.
                if (_bStartAsModul)
                {
                    // When a license exists but is not valid, the Support and Updates menus are
                    // disabled. The same rule is repeated in every start path below.
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    string[] aStat = null;

                    // PruefeWinEltavArgs rewrites aWinEltavArgs in place, so it must run before
                    // entries [3] and [4] are read below.
                    if (!PruefeWinEltavArgs(out aStat))
                    {
                        btnOpenPort.Enabled = false;
                        _bCanDoAbschlag = false;
                        string sErrMsg = "";
                        // Trace of aStat: {"REGV",""} means only the RegV mismatched; {"","RV"}
                        // means only the RV mismatched; both mismatched gives {"REGVRV","RV"},
                        // which matches the third test. Argument errors leave "ERR", which falls
                        // through to the internal-error text.
                        if (aStat[0] == "REGV" && aStat[1] == "")
                        {
                            sErrMsg = "der RegV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "" && aStat[1] == "RV")
                        {
                            sErrMsg = "die RV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "REGVRV")
                        {
                            sErrMsg = "der RegV und die RV nicht übereinstimmen!";
                        }
                        else
                        {
                            sErrMsg = "ein interner Fehler aufgetreten ist!";
                        }
                        string sMsg = "SOLROZA Clubabschlag wurde über WinElTaV aufgerufen." + Environment.NewLine
                                       + "Es wurde festgestellt das " + sErrMsg + Environment.NewLine
                                       + "Es kann kein Abschlag ausgeführt werden!";
                        // The menu is shown so the Settings > Club path named in the message can
                        // be reached.
                        menuStrip1.Visible = true;
                        MessageBox.Show(sMsg + Environment.NewLine + Environment.NewLine 
                                        + "Überprüfen Sie die Lizenz unter > Einstellungen > Club oder wenden Sie sich an unseren Support!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    else
                    {
                        lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";
                        // The port is closed first, so after the dialog _spMC.IsOpen shows whether
                        // the user opened one.
                        if(_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        using (frmModSelCom fModSelCom = new frmModSelCom(this) { })
                        {
                            fModSelCom.ShowDialog();
                        }
                        if(_spMC.IsOpen)
                        {
                            // The data event is started before WarteBG.
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {
                            
                            // Entry [4] was lowercased by PruefeWinEltavArgs, so "ab" selects the
                            // Abschlag wording and any other mode selects the list wording.
                            if(aWinEltavArgs[4] == "ab")
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Abschläge durchführen!";

                            }
                            else
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Liste drucken!";
                            }
                            StartTimerCheckCloseFile(2000);
                        }
                    }
                    // The open.port marker in the host's directory is deleted whether or not a
                    // port was opened; arguments missing or too many (ERR) name no directory. A
                    // failed delete is only reported.
                    string sFile = aStat[0] == "ERR" ? "" : Path.Combine(aWinEltavArgs[3], "open.port");
                    // File.Exists returns false for an empty path, so the "ERR" case never reaches
                    // File.Delete.
                    if (File.Exists(sFile))
                    {
                        try
                        {
                            File.Delete(sFile);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    // DeleteAltesBgFile runs whether the argument check passed or failed.
                    DeleteAltesBgFile();
                }
                // 12.09.2022 (Abschlag ohne FU/Netz,etc.) 
                if (_bCanDoAbschlag && !_bStartAsModul)
                {
                    // Standalone start with Abschlag possible. The port is opened automatically
                    // only when a stored port name is usable.
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    if (_bHasComPorts)
                    {
                        btnOpenPort.Enabled = true;
                        // The saved name must exactly match an entry in cmbComPort. For example,
                        // if "COM3" is saved and listed, it is opened and read. If the name is
                        // empty or not listed, frmFadeOut is shown instead.
                        if (!string.IsNullOrEmpty(ComPortMCIni) && cmbComPort.FindStringExact(ComPortMCIni) > -1)
                        {
                            ComPortOpen_MC();
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {
                            using (frmFadeOut fFO2 = new frmFadeOut())
                            {
                                fFO2.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        btnOpenPort.Enabled = false;
                    }
                }

                // This reads the property bStartAsModul, not the field _bStartAsModul. Icon trace
                // for mode "ab": valid radio clock gives Funk 1 and Bg 4; invalid or missing radio
                // clock gives Bg 3. Other modes always get Bg 4. Mc is 6 whenever ports exist.
                if (bStartAsModul)
                {
                    this.Text = "CYSAZO";
                    if (_bHasComPorts)
                    {
                        imgStatusCom.Image = imgKreisNeu.Images[8];
                        if (aWinEltavArgs[4] == "ab")
                        {
                            if(_cUhr.hasFunkuhr && _cUhr.fuGueltig)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[1];
                                imgStatusBg.Image = imgKreisNeu.Images[4];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                            else if (_cUhr.hasFunkuhr && !_cUhr.fuGueltig)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[2];
                                imgStatusBg.Image = imgKreisNeu.Images[3];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                            else if (!_cUhr.hasFunkuhr)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[0];
                                imgStatusBg.Image = imgKreisNeu.Images[3];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                            // The time server icon uses the same indices as in DoCheckAsModul: 9
                            // for failure and 10 for success.
                            if(_bSntpError)
                            {
                                imgStatusTs.Image = imgKreisNeu.Images[9];
                            }
                            else
                            {
                                imgStatusTs.Image = imgKreisNeu.Images[10];
                            }
                        }
                        else
                        {
                            if (_cUhr.hasFunkuhr && _cUhr.fuGueltig)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[1];
                                imgStatusBg.Image = imgKreisNeu.Images[4];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                            else if (_cUhr.hasFunkuhr && !_cUhr.fuGueltig)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[2];
                                imgStatusBg.Image = imgKreisNeu.Images[4];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                            else if (!_cUhr.hasFunkuhr)
                            {
                                imgStatusFunk.Image = imgKreisNeu.Images[0];
                                imgStatusBg.Image = imgKreisNeu.Images[4];
                                imgStatusMc.Image = imgKreisNeu.Images[6];
                            }
                        }
                        
                    }
                    else
                    {
                        // Without COM ports, every icon is set to its negative index regardless of
                        // mode.
                        imgStatusCom.Image = imgKreisNeu.Images[7];
                        imgStatusBg.Image = imgKreisNeu.Images[3];
                        imgStatusMc.Image = imgKreisNeu.Images[5];
                        imgStatusFunk.Image = imgKreisNeu.Images[0];
                    }
                    // frmStartAsModul is shown modally as the last step of the module start.
                    using (frmStartAsModul fSAM = new frmStartAsModul(this))
                    {
                        fSAM.ShowDialog();
                    }
                }
            }

            // Standalone print-only follow-up. It is reached when bStart was cleared and
            // bCanOpenPort was set, and it uses the same port logic as the full start.
            if (!_bCanDoAbschlag && !_bStartAsModul && bCanOpenPort)
            {
                if (_bLizenzVorhanden && !_bLizenzOk)
                {
                    mnuSupport.Enabled = false;
                    mnuUpdates.Enabled = false;
                }
                if (_bHasComPorts)
                {
                    btnOpenPort.Enabled = true;
                    if (!string.IsNullOrEmpty(ComPortMCIni) && cmbComPort.FindStringExact(ComPortMCIni) > -1)
                    {
                        ComPortOpen_MC();
                        ComStartDataEvent_MC();
                        WarteBG();
                    }
                    else
                    {
                        using (frmFadeOut fFO2 = new frmFadeOut())
                        {
                            fFO2.ShowDialog();
                        }
                    }
                }
                else
                {
                    btnOpenPort.Enabled = false;
                }
            }
            else if(!_bCanDoAbschlag && _bStartAsModul && bCanOpenPort)
            {
                // Module print-only follow-up. The title and prompt are set before the argument
                // check.
                this.Text = "CYSAZO";
                lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";

                // Always true here, because the enclosing condition already requires
                // _bStartAsModul.
                if (_bStartAsModul)
                {
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    string[] aStat = null;

                    if (!PruefeWinEltavArgs(out aStat))
                    {
                        btnOpenPort.Enabled = false;
                        _bCanDoAbschlag = false;
                        string sErrMsg = "";
                        if (aStat[0] == "REGV" && aStat[1] == "")
                        {
                            sErrMsg = "der RegV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "" && aStat[1] == "RV")
                        {
                            sErrMsg = "die RV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "REGVRV")
                        {
                            sErrMsg = "der RegV und die RV nicht übereinstimmen!";
                        }
                        else
                        {
                            sErrMsg = "ein interner Fehler aufgetreten ist!";
                        }
                        string sMsg = "SOLROZA Clubabschlag wurde über WinElTaV aufgerufen." + Environment.NewLine
                                       + "Es wurde festgestellt das " + sErrMsg + Environment.NewLine
                                       + "Es kann kein Abschlag ausgeführt werden!";
                        menuStrip1.Visible = true;
                        MessageBox.Show(sMsg + Environment.NewLine + Environment.NewLine
                                        + "Überprüfen Sie die Lizenz unter > Einstellungen > Club oder wenden Sie sich an unseren Support!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                    else if (aWinEltavArgs[4] == "ab" && !_bCanDoAbschlag)
                    {
                        // _bCanDoAbschlag is false in this path, so mode "ab" alone leads to this
                        // hint and no port dialog is shown.
                        lblModInfo.Text = "Sie können nur die Einsatzlisten drucken!" + Environment.NewLine + "Bitte beenden Sie den Clubabschlag und wählen in WinElTaV  - Einsatzliste (Clubabschlag) - aus.";
                        Application.DoEvents();
                    }
                    else
                    {
                        // Any mode other than "ab", for example "ein", gets the port selection
                        // dialog as in the full module start.
                        lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";
                        if (_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        using (frmModSelCom fModSelCom = new frmModSelCom(this) { })
                        {
                            fModSelCom.ShowDialog();
                        }
                        if (_spMC.IsOpen)
                        {
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {

                            if (aWinEltavArgs[4] == "ab")
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Abschläge durchführen!";

                            }
                            else
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Liste drucken!";
                            }
                            StartTimerCheckCloseFile(2000);
                        }
                    }
                    string sFile = aStat[0] == "ERR" ? "" : Path.Combine(aWinEltavArgs[3], "open.port");
                    if (File.Exists(sFile))
                    {
                        try
                        {
                            File.Delete(sFile);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    // The old BG file is removed in this path as well.
                    DeleteAltesBgFile();
                }

            }
        }

        // 12.09.2022 Originalcode (tlw. angepasst (3x)) bei moelichem Abschlag ohne FU und Internet
        private void MainFormShown_ORG(object sender, EventArgs e)
        {
            // Runs the same start sequence as MainFormShown with a two-way split. A missing
            // license shows the license message. Any other Abschlag failure is treated as having
            // no internet and no radio clock, regardless of the radio clock state. No status
            // icons, frmStartAsModul or DeleteAltesBgFile are used.
            if (_bStartAsModul)
            {
                if (!DoCheckAsModul())
                {
                    _bStartXClick = true;
                }
            }
            if (!_bMd5Error || _bStartXClick)
            {
                Application.Exit();
                return;
            }
            _ = PruefeLizenz(sLizenzCode);
            // There is no bStart flag here. The else branch is the only full start, and it runs
            // only when Abschlag is possible and a license exists.
            if (!_bCanDoAbschlag || !_bLizenzVorhanden)
            {
                btnOpenPort.Enabled = false;
                if(!_bLizenzVorhanden)
                {
                    MessageBox.Show("Ohne Lizenz können keine Abschläge durchgeführt werden!" + Environment.NewLine
                                    + "Bitte aktualisieren Sie die Lizenz unter > Einstellungen > Club."
                                    + Environment.NewLine + Environment.NewLine
                                    + "Sollten Sie eine Lizenz benötigen wenden Sie sich bitte an unseren Support!"
                                    , "Fehlende Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else
                {
                    // Print-only mode: bCanOpenPort lets the block at the end open the port.
                    rbAbschlag.Enabled = false;
                    rbEinsatzListe.Checked = true;
                    
                    MessageBox.Show("Ohne Internetverbindung und Funkuhr können keine Abschläge durchgeführt werden!" + Environment.NewLine + Environment.NewLine
                                    + "Sie können nur die Einsatzlisten drucken!", "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    btnOpenPort.Enabled = true;
                    bCanOpenPort = true;
                }
            }
            else
            {
                if (_bStartAsModul)
                {
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    string[] aStat = null;

                    // The argument check rewrites aWinEltavArgs before entries [3] and [4] are
                    // read, as in MainFormShown.
                    if (!PruefeWinEltavArgs(out aStat))
                    {
                        btnOpenPort.Enabled = false;
                        _bCanDoAbschlag = false;
                        string sErrMsg = "";
                        if (aStat[0] == "REGV" && aStat[1] == "")
                        {
                            sErrMsg = "der RegV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "" && aStat[1] == "RV")
                        {
                            sErrMsg = "die RV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "REGVRV")
                        {
                            sErrMsg = "der RegV und die RV nicht übereinstimmen!";
                        }
                        else
                        {
                            sErrMsg = "ein interner Fehler aufgetreten ist!";
                        }
                        string sMsg = "SOLROZA Clubabschlag wurde über WinElTaV aufgerufen." + Environment.NewLine
                                       + "Es wurde festgestellt das " + sErrMsg + Environment.NewLine
                                       + "Es kann kein Abschlag ausgeführt werden!";
                        menuStrip1.Visible = true;
                        MessageBox.Show(sMsg + Environment.NewLine + Environment.NewLine
                                        + "Überprüfen Sie die Lizenz unter > Einstellungen > Club oder wenden Sie sich an unseren Support!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    else
                    {
                        lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";
                        if (_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        using (frmModSelCom fModSelCom = new frmModSelCom(this) { })
                        {
                            fModSelCom.ShowDialog();
                        }
                        if (_spMC.IsOpen)
                        {
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {
                            if (aWinEltavArgs[4] == "ab")
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Abschläge durchführen!";

                            }
                            else
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Liste drucken!";
                            }
                            StartTimerCheckCloseFile(2000);
                        }
                    }
                    // An "ERR" status yields an empty path, which File.Exists rejects.
                    string sFile = aStat[0] == "ERR" ? "" : Path.Combine(aWinEltavArgs[3], "open.port");
                    if (File.Exists(sFile))
                    {
                        try
                        {
                            File.Delete(sFile);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                // Standalone full start: the port is auto-opened or frmFadeOut is shown, depending
                // on the saved port name.
                if (_bCanDoAbschlag && !_bStartAsModul)
                {
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    if (_bHasComPorts)
                    {
                        btnOpenPort.Enabled = true;
                        if (!string.IsNullOrEmpty(ComPortMCIni) && cmbComPort.FindStringExact(ComPortMCIni) > -1)
                        {
                            ComPortOpen_MC();
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {
                            using (frmFadeOut fFO2 = new frmFadeOut())
                            {
                                fFO2.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        btnOpenPort.Enabled = false;
                    }
                }

                // In module mode only the title is set here.
                if (bStartAsModul)
                {
                    this.Text = "CYSAZO";
                }
            }

            // nach Lizenzprüfung und MD5
            if (!_bCanDoAbschlag && !_bStartAsModul && bCanOpenPort)
            {
                // Standalone print-only follow-up, identical to MainFormShown's.
                if (_bLizenzVorhanden && !_bLizenzOk)
                {
                    mnuSupport.Enabled = false;
                    mnuUpdates.Enabled = false;
                }
                if (_bHasComPorts)
                {
                    btnOpenPort.Enabled = true;
                    if (!string.IsNullOrEmpty(ComPortMCIni) && cmbComPort.FindStringExact(ComPortMCIni) > -1)
                    {
                        ComPortOpen_MC();
                        ComStartDataEvent_MC();
                        WarteBG();
                    }
                    else
                    {
                        using (frmFadeOut fFO2 = new frmFadeOut())
                        {
                            fFO2.ShowDialog();
                        }
                    }
                }
                else
                {
                    btnOpenPort.Enabled = false;
                }
            }
            else if (!_bCanDoAbschlag && _bStartAsModul && bCanOpenPort)
            {
                // Module print-only follow-up. It has the same argument check and mode handling as
                // in MainFormShown but no old BG file cleanup.
                this.Text = "CYSAZO";
                lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";

                if (_bStartAsModul)
                {
                    if (_bLizenzVorhanden && !_bLizenzOk)
                    {
                        mnuSupport.Enabled = false;
                        mnuUpdates.Enabled = false;
                    }
                    string[] aStat = null;

                    if (!PruefeWinEltavArgs(out aStat))
                    {
                        btnOpenPort.Enabled = false;
                        _bCanDoAbschlag = false;
                        string sErrMsg = "";
                        if (aStat[0] == "REGV" && aStat[1] == "")
                        {
                            sErrMsg = "der RegV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "" && aStat[1] == "RV")
                        {
                            sErrMsg = "die RV nicht übereinstimmt!";
                        }
                        else if (aStat[0] == "REGVRV")
                        {
                            sErrMsg = "der RegV und die RV nicht übereinstimmen!";
                        }
                        else
                        {
                            sErrMsg = "ein interner Fehler aufgetreten ist!";
                        }
                        string sMsg = "SOLROZA Clubabschlag wurde über WinElTaV aufgerufen." + Environment.NewLine
                                       + "Es wurde festgestellt das " + sErrMsg + Environment.NewLine
                                       + "Es kann kein Abschlag ausgeführt werden!";
                        menuStrip1.Visible = true;
                        MessageBox.Show(sMsg + Environment.NewLine + Environment.NewLine
                                        + "Überprüfen Sie die Lizenz unter > Einstellungen > Club oder wenden Sie sich an unseren Support!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                    else if (aWinEltavArgs[4] == "ab" && !_bCanDoAbschlag)
                    {
                        lblModInfo.Text = "Sie können nur die Einsatzlisten drucken!" + Environment.NewLine + "Bitte beenden Sie den Clubabschlag und wählen in WinElTaV  - Einsatzliste (Clubabschlag) - aus.";
                        Application.DoEvents();
                    }
                    else
                    {
                        lblModInfo.Text = "Bitte die Serielle Schnittstelle (COM) öffnen.";
                        if (_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        using (frmModSelCom fModSelCom = new frmModSelCom(this) { })
                        {
                            fModSelCom.ShowDialog();
                        }
                        if (_spMC.IsOpen)
                        {
                            ComStartDataEvent_MC();
                            WarteBG();
                        }
                        else
                        {

                            if (aWinEltavArgs[4] == "ab")
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Abschläge durchführen!";

                            }
                            else
                            {
                                lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet." + Environment.NewLine + "Sie können keine Liste drucken!";
                            }
                            StartTimerCheckCloseFile(2000);
                        }
                    }
                    string sFile = aStat[0] == "ERR" ? "" : Path.Combine(aWinEltavArgs[3], "open.port");
                    if (File.Exists(sFile))
                    {
                        try
                        {
                            File.Delete(sFile);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Validates and normalizes the host start arguments in place, and sets ComPortMC,
        /// bAdapterMitFunkuhr and _bDoEinsatzListe from them. Returns true only when the RegV and
        /// RV arguments match the club's numbers.
        /// </summary>
        public bool PruefeWinEltavArgs(out string[] aStatus)
        {
            bool bRet = false;
            // Slot [0] reports RegV problems and slot [1] reports RV problems. "ERR" in both means
            // the arguments were missing or the count was wrong. Slot [2] is never set here.
            aStatus = new string[3];
            aStatus[0] = "ERR";
            aStatus[1] = "ERR";
            if (aWinEltavArgs == null)
            {
                return false;
            }
            // Only five or six arguments are accepted. Any other count, like null, returns false
            // with both slots still "ERR".
            if (aWinEltavArgs.Length < 5 || aWinEltavArgs.Length > 6)
            {
                return false;
            }

            // Empty slots mean no mismatch has been found yet. Callers distinguish this from
            // "ERR".
            aStatus[0] = "";
            aStatus[1] = "";

            aWinEltavArgs[0] = aWinEltavArgs[0].Replace("-", "");
            aWinEltavArgs[1] = aWinEltavArgs[1].Replace("-", "");
            aWinEltavArgs[2] = aWinEltavArgs[2].Replace("-", "");

            // int.TryParse sets i to 0 on failure, so only positive numbers are rewritten. For
            // example, "-3" becomes "3" and then "COM3", while "COM4" parses to 0 and stays
            // unchanged.
            int i = -1;
            int.TryParse(aWinEltavArgs[2], out i);
            if (i > 0)
            {
                aWinEltavArgs[2] = "COM" + i.ToString();
            }

            // The first character is dropped and every '*' becomes a space. For example, "-A*B"
            // becomes "A B", which later names the directory for the open.port marker.
            aWinEltavArgs[3] = aWinEltavArgs[3].Substring(1);
            aWinEltavArgs[3] = aWinEltavArgs[3].Replace("*", " ");
            // Dashes are removed and the text is lowercased. For example, "-AB" becomes "ab", the
            // value callers test for Abschlag mode.
            aWinEltavArgs[4] = aWinEltavArgs[4].Replace("-", "");
            aWinEltavArgs[4] = aWinEltavArgs[4].ToLower();
            // The optional sixth argument: "0" (after removing dashes) disables the radio clock
            // adapter and anything else enables it. With five arguments, bAdapterMitFunkuhr keeps
            // its current value.
            if (aWinEltavArgs.Length == 6)
            {
                aWinEltavArgs[5] = aWinEltavArgs[5].Replace("-", "");
                if (aWinEltavArgs[5] == "0")
                {
                    bAdapterMitFunkuhr = false;
                }
                else
                {
                    bAdapterMitFunkuhr = true;
                }
            }

            // Only "ein" selects Einsatzliste mode. Every other mode, including "ab", clears the
            // flag.
            if (aWinEltavArgs[4] == "ein")
            {
                _bDoEinsatzListe = true;
            }
            else
            {
                _bDoEinsatzListe = false;
            }

            ComPortMC = aWinEltavArgs[2];
            clsFileHelper _cFile = new clsFileHelper();
            try
            {
                // The second argument is true, and the message text says the directory could
                // neither be found nor created. The method continues with the comparison even
                // then.
                if (!_cFile.CheckDirectoryExists(aWinEltavArgs[3], true))
                {
                    MessageBox.Show("Das angegebene Verzeichnis existiert nicht und kann nicht angelegt werden!");
                }
            }
            catch (Exception)
            {
                // Exceptions from the directory check propagate unchanged to the caller.
                throw;
            }
            _cFile = null;
            // Both sides are zero-padded before comparing. For example, arguments "7" and "3"
            // match club values "007" and "03". PadLeft never shortens, so "0007" does not match
            // "007".
            if (aWinEltavArgs[0].PadLeft(3, '0') == sClubRegvNr.PadLeft(3, '0')
                && aWinEltavArgs[1].PadLeft(2, '0') == sClubRvNr.PadLeft(2, '0'))
            {
                bRet = true;
            }
            else
            {
                // This message box appears before the status slots are filled, on every mismatch.
                MessageBox.Show("BEI REGV ODER RV PRÜFUNG");
                if (aWinEltavArgs[0].PadLeft(3, '0') != sClubRegvNr.PadLeft(3, '0'))
                {
                    aStatus[0] = "REGV";
                }
                if (aWinEltavArgs[1].PadLeft(2, '0') != sClubRvNr.PadLeft(2, '0'))
                {
                    aStatus[1] = "RV";
                }
                // When both numbers differ, slot [0] becomes "REGVRV" and slot [1] remains "RV".
                // Callers test only slot [0] for this case.
                if (aWinEltavArgs[0].PadLeft(3, '0') != sClubRegvNr.PadLeft(3, '0')
                    && aWinEltavArgs[1].PadLeft(2, '0') != sClubRvNr.PadLeft(2, '0'))
                {
                    aStatus[0] = "REGVRV";
                }
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Handles the FormClosing event. Early exits skip the prompt and save little. A normal
        /// standalone close asks for confirmation, then closes the ports and saves. A module close
        /// needs no confirmation and saves less.
        /// </summary>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // After an early exit, no data lists are saved; only module mode writes the ini data.
            if (_bStartXClick)
            {
                if (_bStartAsModul)
                {
                    IniDataWrite();
                }
            }
            else
            {
                if (!_bStartAsModul)
                {
                    // The default button is No. Answering No cancels the close and clears
                    // _bWantClose.
                    if (MessageBox.Show("Möchten Sie das Programm wirklich beenden?", "Beenden?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        _bWantClose = false;
                        e.Cancel = true;
                        return;
                    }
                    _bWantClose = true;

                    // _spMC is closed and disposed only when _bComOpen is set. _spFU is handled
                    // whenever it is not null.
                    if (_bComOpen && _spMC != null)
                    {
                        if (_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        _spMC.Dispose();
                    }
                    if (_spFU != null)
                    {
                        if (_spFU.IsOpen)
                        {
                            ComPortClose(_spFU);
                        }
                        _spFU.Dispose();
                    }
                    // The ports are released before the ini data and the three lists are written.
                    IniDataWrite();
                    SaveUebersicht();
                    SaveVereine();
                    SaveEinsatzUebersicht();
                }
                else
                {
                    // Module close: no prompt. The ports are released, then only the ini data and
                    // the Uebersicht are saved.
                    _bWantClose = true;
                    if (_bComOpen && _spMC != null)
                    {
                        if (_spMC.IsOpen)
                        {
                            ComPortClose(_spMC);
                        }
                        _spMC.Dispose();
                    }
                    if (_spFU != null)
                    {
                        if (_spFU.IsOpen)
                        {
                            ComPortClose(_spFU);
                        }
                        _spFU.Dispose();
                    }
                    IniDataWrite();
                    SaveUebersicht();
                }
            }
        }
    }
}
