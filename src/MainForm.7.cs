/*
 * Reads one control device's clock strip and turns it into output files. DoPrint polls the
 * received data until the "90" marker appears, showing page, line and elapsed time. It then tags
 * the strip text in rtfPrint and creates the PDF, and on a normal result calls ErstelleWDatei,
 * which leads to SolrozaAuslesen. SolrozaAuslesen runs LeseBgDaten, HoleVbRinge (fills
 * lstSatzArt3) and ErstelleSatzart (fills solroza) in that order. It then writes the W-file,
 * copies it into the serial-number folder, merges the files of a breeder with several devices and,
 * in module mode, writes the org file. Failures go through ZeigeFehler or an inline reset, which
 * clear the form state, start a new clsSolroza and call WarteBG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;
using System.Management;

namespace CysaZo
{
    public partial class MainForm : Form
    {
        #region NEU BY QuaneTo - DO PRINT (Uhrenstreifen Shit)
        /// <summary>
        /// Waits for the full clock-strip transfer and then runs the PDF and W-file steps. It may
        /// be called from any thread. The polling loop runs on the UI thread and keeps the form
        /// responsive through Application.DoEvents. Its outcome is a new W-file, a reset for the
        /// next device, or an error message.
        /// </summary>
        private void DoPrint()
        {
            // Calls from a non-UI thread are marshalled with a synchronous Invoke. The code below
            // touches lblModInfo, rtfPrint and message boxes, which must run on the UI thread.
            if (InvokeRequired)
            {
                DoPrintCallback d = new DoPrintCallback(DoPrint);
                Invoke(d);
            }
            else
            {
                // When bIsTfa is false, nothing is read. Only the clock-strip timer is stopped.
                if (bIsTfa == false)
                {
                    StopTimerUhrenstreifen();
                    return;
                }

                // The working hex text is taken from sBgDaten, not from the StringToHex result.
                // The assignment below replaces that result straight away.
                bWaitForTime = false;
                string strHex = _cHelp.StringToHex(sRecv);

                strHex = sBgDaten.Trim();
                // Drops anything in front of the first "40". A "40" at position 0 leaves the text
                // unchanged, and so does a missing "40", where IndexOf returns -1.
                if(strHex.IndexOf("40") > 0)
                {
                    strHex = strHex.Substring(strHex.IndexOf("40")).Trim();
                }

                ShowInfoPanel("Uhrenstreifen wird ausgelesen...", true);
            
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                TimeSpan ts;

                Int32 intZeile = 0;
                // The text is first split into pages at "0C", and then the last page is split into
                // lines at "0D 0A". The array names are used the other way round. Example: "AA 0C
                // BB 0D 0A CC" gives 2 pages, and the last page has 2 lines.
                string[] strSeitenSplit = new string[] { "0D 0A" };
                string[] strZeilenSplit = new string[] { "0C" };
                Int32 intSeite = 1;
                string strTeilHex = "";

                #region NEU BY QuaneTo - INFO - Seiten + Zeilen + Dauer
                Int32 iZeit = 0;
                int iMinute = 0;
                int iSekunde = 0;
                // Polls until the "90" marker shows up in the data or the form is closing. Each
                // pass rebuilds strHex from sBgDaten. So the loop ends only when sBgDaten,
                // _bDoPrint or _bWantClose changes between passes.
                while ((strHex.IndexOf("90") == -1) && _bWantClose == false)
                {
                    strHex = _cHelp.StringToHex(sRecv);
                    strHex = sBgDaten.Trim();
                    if (strHex.IndexOf("40") > 0)
                    {
                        strHex = strHex.Substring(strHex.IndexOf("40")).Trim();
                    }
                    try
                    {
                        if (strHex.Length > 6)
                        {
                            strTeilHex = strHex.Substring(0, strHex.Length - 6);
                        }

                        // The number of "0C"-separated pieces is shown as the current page. The
                        // last piece is the page still being received.
                        string[] strSeitenArr = strTeilHex.Split(strZeilenSplit, StringSplitOptions.None);
                        intSeite = strSeitenArr.Length;

                        string[] strZeilenArr = strSeitenArr[intSeite - 1].Split(strSeitenSplit, StringSplitOptions.None);
                        intZeile = strZeilenArr.Length;

                        ts = stopwatch.Elapsed;
                        // Convert.ToInt32 rounds to the nearest whole second, with ties going to
                        // the even value. Example: 75.4 s gives iZeit 75, which is 1 minute and 15
                        // seconds.
                        Int32 iZeitMS = Convert.ToInt32(ts.TotalMilliseconds);
                        iZeit = Convert.ToInt32(ts.TotalSeconds);

                        TimeSpan interval = new TimeSpan(0, 0, iZeit);
                        iMinute = interval.Minutes;
                        iSekunde = interval.Seconds;

                        // A duration under one second is shown as 1 second, so the display never
                        // shows "0 Sekunden".
                        if (iSekunde < 1)
                        {
                            iSekunde = 1;
                        }
                        
                        string strMinuten = "Minute";
                        lblModInfo.Text = "Uhrenstreifen wird gedruckt..." + Environment.NewLine + Environment.NewLine;
                        lblModInfo.Text += "Seite: " + intSeite + ", Zeile: " + intZeile.ToString() + Environment.NewLine + Environment.NewLine;
                        // Under one minute only seconds are shown. For exactly 1 minute the
                        // singular "Minute" is used, and from 2 minutes "Minuten". Example: 130 s
                        // shows "2 Minuten, 10 Sekunden".
                        if (iMinute < 1)
                        {
                            lblModInfo.Text += "Dauer: " + iSekunde.ToString() + " Sekunden";
                        }
                        else
                        {
                            if (iMinute > 1)
                            {
                                strMinuten = "Minuten";
                            }
                            lblModInfo.Text += "Dauer: " + iMinute.ToString() + " " + strMinuten + ", " + iSekunde.ToString() + " Sekunden";
                        }
                    }
                    catch (Exception ex)
                    {
                        // After any exception in the display block, the stopwatch is stopped and
                        // the loop keeps polling. From then on the duration shown stays at the
                        // value it had when stopped.
                        stopwatch.Stop();
                    }
                    // Timeout path. When _bDoPrint is false and the end marker is still missing,
                    // the read is abandoned. The form state is cleared and the app waits for a
                    // device again.
                    if ((_bDoPrint == false) && (strHex.IndexOf("90") == -1))
                    {
                        StopTimerUhrenstreifen();
                        // BGDaten löschen
                        HideInfoPanel();
                        string msg = "Zeitüberschreitung beim Auslesen des Bediengeräts.\r\n\r\n";
                        // solroza.Satz2 already holding entries means an earlier device of the
                        // same breeder and flight was read in this session. The user is then told
                        // to reconnect all devices, not just this one.
                        if (solroza.Satz2.Count > 0)
                        {
                            msg += "Wenn Sie bereits ein Bediengerät des gleichen Züchters und gleichen Fluges abgeschlagen haben, müssen Sie \"ALLE\" Bediengeräte erneut anschließen!";
                        }
                        else
                        {
                            msg += "Bitte schließen Sie das Bediengerät erneut an.";
                        }
                        // Resets happen in this order: form variables, device info, then a fresh
                        // clsSolroza, then WarteBG. Only after that is the message box shown.
                        ClearVars();
                        ClearBgInfos();
                        solroza = null;
                        solroza = new clsSolroza();
                        WarteBG();
                        MessageBox.Show(msg, "ZEITÜBERSCHREITUNG", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Lets pending window messages run between polls. This keeps the label
                    // updating and the form able to react while the loop runs.
                    Application.DoEvents();
                }
                #endregion NEU BY QuaneTo - INFO - Seiten + Zeilen + Dauer

                // Reached either because "90" was found or because _bWantClose became true. Both
                // the timer and the stopwatch are stopped in either case.
                StopTimerUhrenstreifen();
                stopwatch.Stop();

                

                HideInfoPanel();

                // On close, the method ends here without touching rtfPrint or creating any files.
                if (_bWantClose)
                {
                    return;
                }


                #region NEU BY QuaneTo - CHECK 90
                // The strip is processed only when the end marker was really received.
                if (strHex.IndexOf("90") > -1)
                {
                    bHaveSave = false;
                    string strText = string.Empty;
                    #region NEU BY QuaneTo - Prüfe Inhalte
                    // The second line of rtfPrint must read "UHRENSTREIFEN" (trimmed, any case).
                    // Otherwise the error branch below resets the session. rtfPrint needs at least
                    // two lines here, because Lines[1] is read outside any try block.
                    if (rtfPrint.Lines[1].Trim().ToUpper() == "UHRENSTREIFEN")
                    {
                        string[] strNewLines = new string[rtfPrint.Lines.Length];
                        
                        // Copies every line of rtfPrint into a new array, changing only what is
                        // needed. The result is written back in one assignment after the loop.
                        for (int i = 0; i < rtfPrint.Lines.Length; i++)
                        {
                            strNewLines[i] = rtfPrint.Lines[i];
                            // A line that is exactly "UHRENSTREIFEN" gets the app version and
                            // build number appended. The check compares the untrimmed line, so a
                            // line with spaces is not tagged.
                            if (strNewLines[i].ToUpper() == "UHRENSTREIFEN")
                            {
                                strNewLines[i] = strNewLines[i] + " - " + "CLUB-Abschlag v" + _cGAI._asVersion + "." + _cGAI._asBuildNr;
                            }

                            #region NEU BY ERSTELLESATZART - Signatur prüfen
                            // A fifth line longer than 75 characters marks a strip with
                            // signature data.
                            if (i == 4)
                            {
                                if (strNewLines[i].Length > 75)
                                {
                                    bWithSignatur = true;
                                }
                            }
                            #endregion NEU BY ERSTELLESATZART - Signatur prüfen
                        }
                        // Clears rtfPrint and then sets its Lines to the edited copy. This puts
                        // the version tag into the stored strip text.
                        rtfPrint.Clear();
                        rtfPrint.Lines = strNewLines;
                        #endregion NEU BY VerarbeiteCkeck90
                        
                        #region AB HIER
                        // Nothing further happens unless HoleAbschlagZeit succeeds. When
                        // bWithSignatur was set above, the signature data is loaded first and
                        // sFlugTagMon is recomputed, before the PDF is created.
                        if (HoleAbschlagZeit())
                        {
                            if (bWithSignatur)
                            {
                                HoleSignaturDaten();
                                sFlugTagMon = GetFlugMonat();
                            }
                            #region NEU BY PdfSharp
                            // CreatePdfFile returns "-1" on error and "SAME" or "FREMD" in special
                            // cases. Any other value counts as success and leads on to the W-file.
                            var retVal = CreatePdfFile();
                            #endregion

                            // Only a result other than "-1", "SAME" and "FREMD" creates the
                            // W-file. "SAME" and "FREMD" reset the session without one, and
                            // "FREMD" also shows a warning first.
                            if (retVal != "-1") // NEU BY GaldaDex
                            {
                                if ((retVal != "SAME") && (retVal != "FREMD"))
                                {
                                    ErstelleWDatei();
                                }
                                else
                                {
                                    #region NEU BY GaldaDex
                                    if (retVal == "FREMD")
                                    {
                                        MessageBox.Show("CLUB-Abschlag bei Fremdzüchtern nicht möglich!" +
                                            "\r\n" +
                                            "Die Dateien werden nicht erstellt.", "Fremdzüchter erkannt", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    #endregion
                                    ClearVars();
                                    ClearBgInfos();
                                    solroza = null;
                                    solroza = new clsSolroza();
                                    WarteBG();
                                }
                            }
                            else
                            {
                                // The PDF step failed. The user gets the same reconnect advice as
                                // on a timeout, and the session is reset.
                                string msg = "Es ist ein Fehler aufgetreten\r\n\r\n";
                                if (solroza.Satz2.Count > 0)
                                {
                                    msg += "Wenn Sie bereits ein Bediengerät des gleichen Züchters und gleichen Fluges abgeschlagen haben, müssen Sie \"ALLE\" Bediengeräte erneut anschließen!";
                                }
                                else
                                {
                                    msg += "Bitte schließen Sie das Bediengerät erneut an.";
                                }
                                ShowMsgBox(msg, "ERROR");
                                ClearVars();
                                ClearBgInfos();
                                WarteBG();
                                solroza = null;
                                solroza = new clsSolroza();
                            }
                        }
                        #endregion AB HIER
                    }
                    else
                    {
                        // The strip did not start with the expected heading in its second line, so
                        // it is rejected and the session is reset.
                        string msg = "Es ist ein Fehler aufgetreten\r\n\r\n";
                        if (solroza.Satz2.Count > 0)
                        {
                            msg += "Wenn Sie bereits ein Bediengerät des gleichen Züchters und gleichen Fluges abgeschlagen haben, müssen Sie \"ALLE\" Bediengeräte erneut anschließen!";
                        }
                        else
                        {
                            msg += "Bitte schließen Sie das Bediengerät erneut an.";
                        }
                        ShowMsgBox(msg, "ERROR");
                        ClearVars();
                        ClearBgInfos();
                        WarteBG();
                        solroza = null;
                        solroza = new clsSolroza();
                    }
                }
                #endregion NEU BY QuaneTo - CHECK 90
            }

        }
        #endregion NEU BY QuaneTo - DO PRINT
        
        #region NEU BY QuaneTo - ERSTELLE W DATEI
        /// <summary>
        /// Wrapper that builds the W-file by running the whole SolrozaAuslesen sequence.
        /// </summary>
        private void ErstelleWDatei()
        {
            // Jetzt die W-Datei
            SolrozaAuslesen();

        }
        #endregion NEU BY QuaneTo - ERSTELLE W DATEI

        #region NEU BY QuaneTo - SOLROZA AUSLESEN
        /// <summary>
        /// Turns the device data already received into a W-file. LeseBgDaten, HoleVbRinge and
        /// ErstelleSatzart must run in this order: HoleVbRinge fills lstSatzArt3, and
        /// ErstelleSatzart reads it to fill solroza. The first step that fails calls ZeigeFehler,
        /// which resets state, and ends the method.
        /// </summary>
        private void SolrozaAuslesen()
        {
            string wdmsg = "";
            ShowAbschlagInfo();

            // As a standalone app the window is maximized. In module mode its size is left alone.
            if (_bStartAsModul == false)
            {
                WindowState = FormWindowState.Maximized;
            }

            #region BGDATEN LESEN
            if (!LeseBgDaten())
            {
                ZeigeFehler("BGDATEN");
                return;
            }
            #endregion BGDATEN LESEN

            #region HOLE VB-RINGE
            if (!HoleVbRinge())
            {
                ZeigeFehler("HOLEVBRINGE");
                return;
            }
            #endregion HOLE VB-RINGE

            #region ERSTELLESATZART
            if (!ErstelleSatzart())
            {
                ZeigeFehler("ERSTELLESATZART");
                return;
            }
            #endregion ERSTELLESATZART

            // The serial number is logged once the records are built and before any file is
            // written.
            WriteBG2Log(sBgSn);

            if (_bStartAsModul || _bDebugSaveOrg == true)
            {
                int iLstCnt = LstOrgBgDaten.Count();
            }
            #region PRÜFEN OB MEHR ALS ein BG
            try
            {
                wdmsg = "Möchten Sie ein weiteres Bediengerät vom Züchter " + sPrintZnr + " abschlagen?" +
                    "\r\n\r\n" +
                    "Es muss sich dabei um den gleichen Flug handeln!";
            }
            catch (Exception ex)
            {
                wdmsg = "Möchten Sie ein weiteres Bediengerät vom Züchter " + sPrintZnr + " abschlagen?" +
                    "\r\n\r\n" +
                    "Es muss sich dabei um den gleichen Flug handeln!";
            }

            bBgReadMore = false;
            if (_sSelClockLang == "DE")
            {
                if (bBgReadMore == true && _bMoreBGs == true)
                {
                    if (MessageBox.Show(wdmsg, "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        bBgReadMore = true;
                    }
                }
            }
        
            if (bBgReadMore)
            {
                wdmsg = "Bitte schließen Sie das andere Bediengerät des gleichen Züchters (gleicher Flug) an.";
                MessageBox.Show(wdmsg, "INFORMATION", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ShowInfoPanel(wdmsg);
                ClearBgInfos();
                ClearVars();
                return;
            }
            else
            {
                bBgReadMore = false;
            }
            #endregion PRÜFEN OB MEHR ALS ein BG

            #region CREATE W-FILE
            string wFile = "";
            string wFileSN = "";

            #region NEU BY GALDADEX - Flugdaten KW werden XX

            // "XX" means no flight week was determined. The code first tries again from the first
            // entry of solroza.Satz2, using the two characters at 7 and at 9. If sFlugKw is still
            // "XX" after that, the frmFlugKw dialog is shown with this form as owner.
            if (sFlugKw.ToUpper() == "XX")
            {
                #region VERSUCH
                string a = solroza.Satz2[0];
                sFlugTagMon = GetFlugMonat(a.Substring(7, 2), a.Substring(9, 2));
                sFlugKw = _cHelp.FlugKW(sFlugDatum);
                #endregion VERSUCH

                if (sFlugKw.ToUpper() == "XX")
                {
                    using (frmFlugKw fkw = new frmFlugKw(this))
                    {
                        fkw.ShowDialog();
                    }
                }

                string flgTagMonat = sTagErsteTaube;
            }
            #endregion NEU BY GALDADEX - Flugdaten KW werden XX

            this.Cursor = Cursors.WaitCursor;
            ShowInfoPanel("W-Datei wird erstellt", true);

            // Builds the file name from sBgZuechterNr: characters 1 to 5, then sFlugKw, then "_"
            // and the rest from index 6. Example: "012345678" with week "27" gives "w1234527_678"
            // plus sWdEndung. For INT13 the name has no serial number and wFileSN adds "_" plus
            // sBgSn. Otherwise wFile itself carries the serial and wFileSN stays "".
            if (_sIntVersion == "INT13")
            {
                wFile = "w" + sBgZuechterNr.Substring(1, 5) + sFlugKw + "_" + sBgZuechterNr.Substring(6) + sWdEndung;
                wFileSN = "w" + sBgZuechterNr.Substring(1, 5) + sFlugKw + "_" + sBgZuechterNr.Substring(6) + "_" + sBgSn + sWdEndung;
            }
            else
            {
                wFile = "w" + sBgZuechterNr.Substring(1, 5) + sFlugKw + "_" + sBgZuechterNr.Substring(6) + "_" + sBgSn + sWdEndung;
            }

            // Bei Ungarn ander Nummer
            
            if (_sSelClockLang == "HU")
            {
                // For HU, wFile uses characters 1–2 and everything from index 3 instead. wFileSN
                // keeps the value set above.
                wFile = "w" + sBgZuechterNr.Substring(1, 2) + sFlugKw + "_" + sBgZuechterNr.Substring(3) + sWdEndung;
            }

            // The main W-file folder is created when missing. The serial-number folder _PATH2WDSN
            // is not created here.
            if (!Directory.Exists(_PATH2WD))
            {
                Directory.CreateDirectory(_PATH2WD);
            }

            string saveFilePath = System.IO.Path.Combine(_PATH2WD, wFile);
            sWdateiName = wFile;

            string saveFilePathSN = System.IO.Path.Combine(_PATH2WDSN, wFileSN);
            string datzeit = "** Erstellt mit SOLROZA-Clubabschlag - Version: " + _cGAI._asVersion + "." + _cGAI._asBuildNr + " **";
            #region NEU BY QuaneTo - CREATE W-DATEI
            // Everything below, including the serial copy, the merge and the button enabling, runs
            // only when solroza wrote the W-file. The footer text holds the version and build
            // number.
            if (solroza.CreateWDatei(saveFilePath, _cGAI._asVersion, datzeit))
            {
                #region NEU BY QuaneTo - W-Datei kopieren

                // Only when a serial-number name exists, which is INT13, is a copy kept in
                // _PATH2WDSN. Any earlier copy with the same name is deleted first.
                if (!string.IsNullOrEmpty(wFileSN) && !string.IsNullOrWhiteSpace(wFileSN))
                {
                    if (File.Exists(saveFilePathSN))
                    {
                        File.Delete(saveFilePathSN);
                    }

                    File.Copy(saveFilePath, saveFilePathSN);
                }

                #endregion NEU BY QuaneTo - W-Datei kopieren

                #region MULTIBG
                List<string> lWdateien = new List<string>();
                // Looks in _PATH2WDSN for files of the same breeder and flight. If more than one
                // exists, they are merged into one file written to saveFilePath, the path of the
                // W-file just created.
                bool bIsMehrBgs = PruefeObZuechterMehrereBgs(wFileSN, out lWdateien);
                if (bIsMehrBgs == true)
                {
                    ErstelleNeueWdatei(lWdateien, saveFilePath);
                }
                #endregion MULTIBG
                #region NEU BY GaldaDex - W-Datei kopieren nach modpath

                // In module mode, the W-file is also copied to the folder given in
                // aWinEltavArgs[3]. A failed copy only shows a message, and the run continues.
                if (_bStartAsModul)
                {
                    // aWinEltavArgs must have at least four entries in module mode. Index 3 is the
                    // target folder.
                    string wpathtvm = System.IO.Path.Combine(aWinEltavArgs[3], wFile);
                    try
                    {
                        if (File.Exists(wpathtvm))
                        {
                            File.Delete(wpathtvm);
                        }
                        File.Copy(saveFilePath, wpathtvm);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Die Datei: " + saveFilePath + "\r\nKann nicht in " + wpathtvm + " kopiert werden!");
                    }
                }
                #endregion NEU BY GaldaDex - W-Datei kopieren nach modpath

                #region NEU BY GaldaDex - Buttons aktivieren
                btnPrintUs.Enabled = true;
                btnNextBg.Enabled = true;
                #endregion NEU BY GaldaDex - Buttons aktivieren

            }
                #endregion NEU BY QuaneTo - CREATE W-DATEI
            #endregion - CREATE W-FILE

            #region NEU BY GaldaDex - INFO OUT

            // solroza is replaced after every device, whether or not the W-file was written.
            // Merging several devices relies on the serial copies in _PATH2WDSN, not on records
            // kept in memory.
            if (solroza != null)
            {
                solroza = null;
                solroza = new clsSolroza();
            }


            HideInfoPanel();

            // In module mode the org data file is written next and the app waits for the next
            // device. Otherwise a completion message is shown.
            if (_bStartAsModul)
            {
                ShowInfoPanel("Daten werden verarbeitet\r\nBitte warten...");
                // Blocks the UI thread for 200 ms after the panel is shown.
                Thread.Sleep(200);

                // The W-file name is passed so the org file gets a matching name. See
                // WriteBgOrgDaten.
                OrgDatenAufbereiten(wFile);

                ShowInfoPanel("Daten werden verarbeitet\r\nBitte warten...");
                WarteBG();
            }
            else
            {
                wdmsg = "Die W-Datei und der Uhrenstreifen wurden erstellt." +
                    "\r\n\r\n" +
                    "Sie können jetzt ein weiteres MC XXXX anschließen.";

                MessageBox.Show(wdmsg, "FERTIG", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            #endregion NEU BY GaldaDex - INFO OUT
        }
        #endregion NEU BY QuaneTo - SOLROZA AUSLESEN

        /// <summary>
        /// Builds the org data text from the serial number, breeder number, transponder and
        /// LstOrgBgDaten entries 0 to 3. It then writes the text through WriteBgOrgDaten. Any
        /// exception, including a short list, is logged, and the method returns without writing.
        /// </summary>
        private void OrgDatenAufbereiten(string f)
        {
            try
            {
                string datenstring = "";

                #region NEU BY TCA_VERSION2 - WriteOrgFile und ReadOrgFile

                datenstring = "0" + sBgSn + sBgZuechterNr.Substring(1) + sBgTransponder;
                datenstring += Environment.NewLine + "1" + LstOrgBgDaten[3];
                datenstring += Environment.NewLine + "2" + LstOrgBgDaten[0];

                #region HOEHENEFFEKT
                // Trims the entry and then strips its first and last character. Example: "[123]"
                // becomes "123". The entry must have at least two characters after trimming.
                string hoeheneffekt = LstOrgBgDaten[1].Trim().Substring(1);
                hoeheneffekt = hoeheneffekt.Substring(0, hoeheneffekt.Length - 1);
                datenstring += Environment.NewLine + "3" + hoeheneffekt;
                #endregion HOEHENEFFEKT

                #region SERIENNUMMER
                string seriennummer = LstOrgBgDaten[2].Trim().Substring(1);
                seriennummer = seriennummer.Substring(0, seriennummer.Length - 1).Trim();

                datenstring += Environment.NewLine + "4" + seriennummer;
                #endregion SERIENNUMMER

                datenstring += Environment.NewLine + "5TCA_READY";
                    
                WriteBgOrgDaten(datenstring, sBgSn, sBgZuechterNr, f);

                #endregion NEU BY TCA_VERSION2 - WriteOrgFile und ReadOrgFile
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "ORGDATENAUFBEREITEN");
            }
        }

        /// <summary>
        /// Reports whether _PATH2WDSN holds more than one file of the same breeder and flight, and
        /// returns their full paths. A name without "_" makes Substring throw, which is caught and
        /// returns false with an empty list. This covers the "" wFileSN used outside INT13.
        /// </summary>
        private bool PruefeObZuechterMehrereBgs(string fname_sn, out List<string> lWdateien)
        {
            lWdateien = new List<string>();
            var retVal = false;
            string tmpZuechter = "";
            try
            {
                // The key is the name up to its last "_", which cuts off the serial number.
                // Example: "w1234527_678_SN1" plus an extension gives "w1234527_678", searched as
                // "*w1234527_678*".
                tmpZuechter = fname_sn.Substring(0, fname_sn.LastIndexOf('_'));
                
                #region ORIGINAL - sucht im W-Order = TOP
                var dirInfo = new DirectoryInfo(_PATH2WDSN);
                foreach (var file in dirInfo.GetFiles("*" + tmpZuechter + "*"))
                {
                    lWdateien.Add(file.FullName);
                }
                #endregion ORIGINAL - sucht im W-Order = TOP

                // One matching file is the current device alone. Two or more mean other devices of
                // this breeder were read before.
                if (lWdateien.Count() > 1)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception ex)
            {
                retVal = false;
            }

            return retVal;
        }
        
        /// <summary>
        /// Merges several W-files into one clsWDatei and writes it to wname. The first file
        /// supplies the master breeder record and each later file a slave record. Clock, pigeon and
        /// extra records are collected from all files. Exceptions are rethrown to the caller, and
        /// cWdatei is released in every case.
        /// </summary>
        private bool ErstelleNeueWdatei(List<string> lDatein, string wname)
        {
            clsWDatei cWdatei = new clsWDatei();
            bool retVal = false;
            try
            {
                string iDateiZstz = "", fdtext = "";
                for (int d = 0; d < lDatein.Count(); d++)
                {
                    List<string> lines = new List<string>();
                    // Empty lines are dropped, so all indices below count only non-empty lines.
                    // Index 1 is the breeder record, and records start at index 2.
                    lines.AddRange(System.IO.File.ReadAllLines(lDatein[d]).Where(z => z != "").ToList());
                    if (d == 0)
                    {
                        cWdatei.AddZuechterSatz(lines[1]);
                    }
                    else
                    {
                        cWdatei.AddZuechterSatzSlave(lines[1]);
                    }
                    
                    // fdtext comes from the last non-empty line only when that line starts with
                    // "**". It is the text from position 3 up to the first ";". Example: "**A20;x"
                    // gives "20". The line must contain ";".
                    iDateiZstz = lines[lines.Count - 1];
                    fdtext = "";
                    if (iDateiZstz.Substring(0, 2) == "**")
                    {
                        fdtext = iDateiZstz.Substring(0, iDateiZstz.IndexOf(';'));
                        fdtext = fdtext.Substring(3);
                    }

                    // Records are sorted by their first character. "2" is a clock record, "3" is a
                    // pigeon record, and "**" is an extra line. Any other line is ignored.
                    for (int l = 2; l < lines.Count(); l++)
                    {
                        if (lines[l].Substring(0, 1) == "2")
                        {
                            cWdatei.AddUhrenSatz(lines[l]);
                            if (l + 1 < lines.Count() && (lines[l + 1].Substring(0, 1) != "2") && (lines[l + 1].Substring(0, 1) == "3"))
                            {
                            }

                        }
                        else if (lines[l].Substring(0, 1) == "3")
                        {
                            // A pigeon record is passed with fdtext, the text after its last ";"
                            // as the time value, and the INT version.
                            cWdatei.AddTauben(lines[l], fdtext, lines[l].Substring(lines[l].LastIndexOf(';') + 1), _sIntVersion);
                        }
                        else if (lines[l].Substring(0, 2) == "**")
                        {
                            // For extra lines the character at index 2 is removed before adding.
                            // Example: "**X12" becomes "**12".
                            cWdatei.AddZusatz(lines[l].Substring(0, 2) + lines[l].Substring(3));
                        }
                    }
                }

                string datzeit = "** Erstellt mit SOLROZA-Clubabschlag - Version: " + _cGAI._asVersion + "." + _cGAI._asBuildNr + " **";
                // The merged file uses the same footer format as the single W-file. retVal is true
                // only when CreateWDatei succeeds.
                if (cWdatei.CreateWDatei(wname, _cGAI._asVersion, datzeit))
                {
                    retVal = true;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cWdatei = null;
            }
            return retVal;
        }

        /// <summary>
        /// Replaces the org data file with str. The folder is "org" under the app path, or under
        /// aWinEltavArgs[3] in module mode. A failed delete is logged and nothing is written. A
        /// failed write is only logged.
        /// </summary>
        private void WriteBgOrgDaten(string str, string sn, string zcode, string f = "")
        {
            if (!_bStartAsModul)
            {
                _PATH2ORGDATEN = System.IO.Path.Combine(_APPPATH, "org");
            }
            else
            {
                _PATH2ORGDATEN = System.IO.Path.Combine(aWinEltavArgs[3], "org");
            }
            // Without f the name is serial + "_" + breeder + ".txt". With f, the last four
            // characters of f are replaced by "_org.txt". Example: "w1234527_678.abc" gives
            // "w1234527_678_org.txt".
            string fname = sn + "_" + zcode + ".txt";
            if (f != "")
            {
                fname = f.Substring(0, f.Length - 4) + "_org.txt";
            }
            
            string datei = System.IO.Path.Combine(_PATH2ORGDATEN, fname);
            
            if (!Directory.Exists(_PATH2ORGDATEN))
            {
                Directory.CreateDirectory(_PATH2ORGDATEN);
            }

            #region ORIGINAL - lÖSCHE DATEI
            try
            {
                if (File.Exists(datei))
                {
                    File.Delete(datei);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "WriteBgOrgDaten - Delete");
                return;
            }
            #endregion ORIGINAL - lÖSCHE DATEI

            // After the delete, the file is recreated empty. The writer below then appends str
            // plus a line break, so the file holds only this run's text.
            if (!File.Exists(datei))
            {
                var ofs = File.Create(datei);
                ofs.Close();
            }

            #region ORIGINAL BG-DATEN WRITE
            try
            {
                using (StreamWriter writer = new StreamWriter(datei, true))
                {
                    writer.WriteLine(str);
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "WriteBgOrgDaten");
            }
            #endregion ORIGINAL BG-DATEN WRITE
        }

        #region NEU BY GaldaDex - PrintUhrenstreifen

        /// <summary>
        /// Appends one line "SERIAL;date" to the device log file, with the serial in upper case,
        /// and creates the log folder when missing. A new log file gets a header with creation date
        /// and time before the first entry. Write errors are logged under "WRITEBGLOG" and not
        /// passed on.
        /// </summary>
        private void WriteBG2Log(string sn)
        {
            string path = System.IO.Path.Combine(_LOGPATH, _LOGBG);
            string data = "";

            if (!Directory.Exists(_LOGPATH))
            {
                Directory.CreateDirectory(_LOGPATH);
            }

            // The date is written in the short date format of the current culture.
            string date = DateTime.Now.ToShortDateString();
            data = sn.ToUpper() + ";" + date;

            // File.Create returns an open stream, which must be closed before the StreamWriter
            // below opens the same path.
            if (!File.Exists(path))
            {
                var logfiles = File.Create(path);
                data = _LOGBG + ": Erstellt am " + DateTime.Now.ToShortDateString() + " um "
                             + DateTime.Now.ToLongTimeString() + Environment.NewLine +
                             Environment.NewLine + data;
                logfiles.Close();
            }

            try
            {
                    using (StreamWriter writer = new StreamWriter(path, true))
                    {
                        writer.WriteLine(data);
                    }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "WRITEBGLOG");
            }
        }
        #endregion NEU BY GaldaDex - PrintUhrenstreifen

        #region NEU BY QuaneTo - ErstelleSatzart
        /// <summary>
        /// Builds the type 1 (breeder), type 2 (clock) and type 3 (pigeon) records for solroza,
        /// plus extra lines when a signature exists. Each record starts with its type digit and a
        /// breeder key. Outside HU the key is sBgZuechterNr from index 6; for HU it is characters
        /// 1–2 followed by 7–10. Any failure returns false so the caller shows ZeigeFehler.
        /// </summary>
        private bool ErstelleSatzart()
        {
            try
            {
                string s = "";
                if (_sSelClockLang != "HU")
                {
                    s = "1" + sBgZuechterNr.Substring(6);
                }
                else
                {
                    s = "1" + sBgZuechterNr.Substring(1, 2) + sBgZuechterNr.Substring(7, 4);
                }

                // Pigeon count is padded to 3 digits and the breeder name to 20 characters,
                // followed by 16 zeros. Example: a count of "7" becomes "007".
                s += sEinTauben.PadLeft(3, '0');
                s += sBgZuechter.PadRight(20);
                s += "0000000000000000";

                #region NEU BY GaldaDex - ORGDATEN-CHECK
                // In module mode the breeder record is also kept in LstOrgBgDaten.
                if (_bStartAsModul)
                {
                    LstOrgBgDaten.Add(s);
                }
                #endregion NEU BY GaldaDex - ORGDATEN-CHECK

                // When solroza refuses the record as master, the user is asked whether this is the
                // same flight. Yes adds it as a slave record, and No ends with an error.
                if (!solroza.AddZuechterSatz(s))
                {
                    if (MessageBox.Show("Handelt es sich wirklich um den gleichen Flug?", "FRAGE", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (!solroza.AddZuechterSatzSlave(s))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Fehler beim Auslesen der Daten. (Züchter)");
                        return false;
                    }
                }

                string u = "";
                if (_sSelClockLang != "HU")
                {
                    u = "2" + sBgZuechterNr.Substring(6);
                }
                else
                {
                    u = "2" + sBgZuechterNr.Substring(1, 2) + sBgZuechterNr.Substring(7, 4);
                }

                // Clock record: key, "1", sBgUhrensatz, then a final "1".
                u = u + "1" + sBgUhrensatz;
                u += "1";
                if (!solroza.AddUhrenSatz(u))
                {
                    MessageBox.Show("Fehler beim Auslesen der Daten.(Uhr)");
                    return false;
                }

                // One pigeon record per entry built by HoleVbRinge in lstSatzArt3. Each is key +
                // entry, with signature data appended when it matches.
                for (int i = 0; i < lstSatzArt3.Count; i++)
                {
                    string tvTime = "";

                    string v = "";
                    if (_sSelClockLang != "HU")
                    {
                        v = "3" + sBgZuechterNr.Substring(6);
                    }
                    else
                    {
                        v = "3" + sBgZuechterNr.Substring(1, 2) + sBgZuechterNr.Substring(7, 4);
                    }
                    v = v + lstSatzArt3[i];
                    bool bHaveTv = false;
                    if (bWithSignatur)
                    {
                        
                        bHaveTv = false;
                        // The match key is the 8 characters that end 2 before the end of the
                        // entry. Example: for a 40-character entry these are characters 30 to 37.
                        string el = lstSatzArt3[i].Substring(lstSatzArt3[i].Length - 10, 8);
                        string tv = "";
                        
                        // Every taube entry whose el equals the key appends
                        // "*rfg;ring;signatur;status" to the record. tvTime takes the status of
                        // the last match.
                        foreach (clsTauben tauben in taube)
                        {
                            if (el == tauben.el)
                            {
                                tv = "*" + tauben.rfg + ";" + tauben.ring + ";" + tauben.signatur + ";" + tauben.status;
                                v = v + tv;
                                tvTime = tauben.status;
                                bHaveTv = true;
                            }
                        }
                    }

                    // A pigeon record is added to solroza only when a signature match set bHaveTv.
                    // Without a signature, or without a match, the entry is left out.
                    if (bHaveTv)
                    {
                        if (!solroza.AddTauben(v, sPrintAbschlag, tvTime, _sIntVersion))
                        {
                            MessageBox.Show("Fehler beim Auslesen der Daten.(Taube)");
                            return false;
                        }
                    }
                }

                if (bWithSignatur && sPrintZnrSign != "")
                {
                    // With a signature and a non-empty sPrintZnrSign, three "**" extra lines are
                    // added. The first holds date, time, signed number, and serial + " - " +
                    // transponder. The next two hold the start and end values with their
                    // signatures.
                    string _TVM_Time = sBgSn;
                    _TVM_Time = _TVM_Time + " - " + sBgTransponder;
                    solroza.AddZusatz("**" + sPrintDatum + ";" + sPrintZeit + ";" + sPrintZnrSign + ";" + _TVM_Time);
                    solroza.AddZusatz("**" + sPrintAnschlag + ";" + sPrintAnschlagSign);
                    solroza.AddZusatz("**" + sPrintAbschlag + ";" + sPrintAbschlagSign);
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "SATZART");
                // The exception is logged and false returned, so the caller shows ZeigeFehler.
                return false;
            }

        }
        #endregion NEU BY QuaneTo - ErstelleSatzart

        #region NEU BY QuaneTo - HoleVbRinge
        /// <summary>
        /// Matches each flight entry with its ring entry and builds one type 3 line per match in
        /// lstSatzArt3. Both lists key entries by their first 8 characters. No flight data, or any
        /// exception, is logged and returns false. Flight entries without a match add nothing.
        /// </summary>
        private bool HoleVbRinge()
        {
            try
            {
                if (lstFlugDaten.Count <= 0)
                {
                    WriteLog("Keine Flugdaten vorhanden", "HOLEVBRINGE");
                    return false;
                }

                for (int i = 0; i < lstFlugDaten.Count; i++)
                {
                    #region HOLEVBRINGE - SETDATA
                    string flDatum = lstFlugDaten[i].Substring(0, 8);
                    string flDaten = lstFlugDaten[i].Substring(8);
                    #endregion HOLEVBRINGE - SETDATA

                    // Only the first ring entry with the same 8-character date key is used,
                    // because of the break at the end of the match.
                    for (int j = 0; j < lstZuordnung.Count; j++)
                    {
                        string flEntDatum = lstZuordnung[j].Substring(0, 8);
                        if (flDatum == flEntDatum)
                        {
                            #region GET SATZART 2 DATEN
                            // Normalizes the prefix of the ring data to two characters when its
                            // second character is not a letter. A single leading letter is padded
                            // with a space, for DE only. Data that starts with no letter gets two
                            // spaces in front.
                            string zoData = lstZuordnung[j].Substring(8);
                            RegexUtilities ru = new RegexUtilities();
                            if (!ru.IsBuchstabe(zoData.Substring(1, 1)))
                            {
                                if (ru.IsBuchstabe(zoData.Substring(0, 1)))
                                {
                                    string tmpBst = zoData.Substring(0, 1);
                                    tmpBst = tmpBst.PadRight(2);
                                    if (_sSelClockLang == "DE")
                                    {
                                        zoData = tmpBst + zoData.Substring(1);
                                    }
                                }
                                else
                                {
                                    zoData = "  " + zoData;
                                }
                            }
                            #endregion GET SATZART 2 DATEN
                            #region PRÜFE RINGART UND SETZE SATZ 2 DATEN
                            string countryAbkz = "";
                            string countryNo = "";
                            string ringno = "";
                            string lastChar = "";

                            // A/D rings under DE are rebuilt as prefix (2), the two characters at
                            // 6–7, the four at 2–5, and the ring number from 8 padded to 4 zeros.
                            // Example: "D 01239912" becomes "D 9901230012".
                            countryAbkz = zoData.Substring(0, 2).Trim();
                            // D oder A
                            
                            if (((countryAbkz == "D") || (countryAbkz == "A")) && _sSelClockLang == "DE")
                            {
                                if (_sSelClockLang == "DE")
                                {
                                    #region IS A-D
                                    countryAbkz = countryAbkz.PadRight(2);

                                    countryNo = zoData.Substring(2, 4);
                                    lastChar = zoData.Substring(6, 2);
                                    ringno = zoData.Substring(8);

                                    ringno = ringno.PadLeft(4, '0');
                                    if (_sSelClockLang == "DE")
                                    {
                                        zoData = countryAbkz + lastChar + countryNo.PadLeft(4, '0') + ringno.PadLeft(4, '0');
                                    }
                                    else
                                    {
                                        zoData = countryAbkz + lastChar + countryNo.PadLeft(4, ' ') + ringno.PadLeft(4, ' ');
                                    }
                                    #endregion IS A-D
                                }
                            }
                            else
                            {
                                #region IS Others
                                // EPV und andere - ONLY TEST
                                countryAbkz = countryAbkz.PadRight(2);
                                // Other rings: two characters at 2–3, then the rest with an
                                // optional final letter split off. The number is padded to 8 with
                                // "0" (DE) or with spaces. Example: "NL1234567A" becomes
                                // "NL1200034567A".
                                countryNo = zoData.Substring(2, 2);
                                string ringNoTmp = zoData.Substring(4);
                                // ringno muss mind. 8stellig sein, wenn nicht, dann mit 0 am Anfang auffüllen

                                string ringNo = "";
                                string ringNoBst = "";
                                // Buchstabe am Ende?
                                if (ru.IsBuchstabe(ringNoTmp.Substring(ringNoTmp.Length - 1)))
                                {
                                    ringNoBst = ringNoTmp.Substring(ringNoTmp.Length - 1);
                                    ringNo = ringNoTmp.Substring(0, ringNoTmp.Length - 1);
                                }
                                else
                                {
                                    ringNo = ringNoTmp;
                                }
                                // Ringnummer auf volle Länge bekommen
                                ringNo = ringNo.Trim();
                                if (_sSelClockLang == "DE")
                                {
                                    zoData = countryAbkz.PadRight(2) + countryNo + ringNo.PadLeft(8, '0') + ringNoBst;
                                }
                                else
                                {
                                    zoData = countryAbkz.PadRight(2) + countryNo + ringNo.PadLeft(8, ' ') + ringNoBst;
                                }
                                #endregion IS Others
                            }
                            #endregion PRÜFE RINGART UND SETZE SATZ 2 DATEN

                            ru = null;
                            // The ring field is padded on the right to 13 characters for INT13 and
                            // to 20 otherwise. Later fixed positions rely on this width.
                            if (_sIntVersion == "INT13")
                            {
                                zoData = zoData.PadRight(13);
                            }
                            else
                            {
                                zoData = zoData.PadRight(20);
                            }



                            #region PRÜFE HÖHENEFFEKT UND SETZE SATZ 3 DATEN
                            #region SETZE HÖHENEFFEKT
                            string wn3_30 = "";
                            string wn3_31 = "";
                            string wn3_32 = "";
                            string wn3_33 = "";
                            string wn3_34 = "";
                            string wn3_35 = "";
                            string wn3_36 = "";
                            string wn3_37 = "";
                            string wn3_38 = "";
                            #endregion SETZE HÖHENEFFEKT
                            #region BIT 2-9
                            // The DE layout reads fixed positions of flDaten, which therefore
                            // needs at least 60 characters. Each flag character at 50 and 53–59
                            // becomes a letter when it is "1" and a space otherwise. Characters
                            // 51–52 are copied unchanged.
                            if (_sSelClockLang == "DE")
                            {
                                #region GET M, VIYX, DAB, C
                                // M
                                wn3_30 = "";
                                wn3_30 = (flDaten.Substring(50, 1) == "1") ? "M" : " ";
                                // VIYX
                                wn3_31 = "";
                                wn3_31 = flDaten.Substring(51, 2);
                                // V
                                wn3_32 = "";
                                wn3_32 = (flDaten.Substring(53, 1) == "1") ? "V" : " ";
                                // I
                                wn3_33 = "";
                                wn3_33 = (flDaten.Substring(54, 1) == "1") ? "W" : " ";
                                // Y
                                wn3_34 = "";
                                wn3_34 = (flDaten.Substring(55, 1) == "1") ? "P" : " ";
                                // D
                                wn3_35 = "";
                                wn3_35 = (flDaten.Substring(56, 1) == "1") ? "D" : " ";
                                // A
                                wn3_36 = "";
                                wn3_36 = (flDaten.Substring(57, 1) == "1") ? "A" : " ";
                                // B
                                wn3_37 = "";
                                wn3_37 = (flDaten.Substring(58, 1) == "1") ? "B" : " ";
                                // C
                                wn3_38 = "";
                                wn3_38 = (flDaten.Substring(59, 1) == "1") ? "C" : " ";
                                #endregion GET M, VIYX, DAB, C
                                #region BIT 10-49 HÖHENEFFEKT
                                #region BIT 10-25 GET HÖHENEFFEKTUHR
                                // Three 8-character blocks from positions 8, 16 and 24 are copied
                                // as they are. They are followed by 16 zeros.
                                string wn3_09 = flDaten.Substring(8, 8);
                                #endregion BIT 10-25 GET HÖHENEFFEKTUHR
                                #region BIT 26-41
                                string wn3_17 = flDaten.Substring(16, 8);
                                #endregion BIT 26-41
                                #region BIT 42-49
                                string wn3_25 = flDaten.Substring(24, 8);
                                #endregion BIT 42-49
                                #region HÖHENEFFEKT
                                string hflugdaten = "";
                                hflugdaten = hflugdaten.PadLeft(16, '0');

                                string lastChar2 = "00";
                                #endregion HÖHENEFFEKT
                                #endregion BIT 10-49 HÖHENEFFEKT
                                #region BIT 50-71 SATZ 3 DATEN
                                // When the day at flDaten 6–7 is smaller than sTagErsteTaube,
                                // sFlugTagMon is increased by one for this record. Example: day
                                // "01" with first day "30" turns "05" into "06". int.TryParse sets
                                // a value that cannot be parsed to 0.
                                string tmpStr = flDaten.Substring(6, 2);
                                string tmpFlg = sTagErsteTaube;
                                string tmpFlg2 = sFlugTagMon;
                                int iTmpStr = -1;
                                int iTmpFlg = -1;
                                int.TryParse(tmpStr, out iTmpStr);
                                int.TryParse(tmpFlg, out iTmpFlg);
                                if ((iTmpStr < iTmpFlg))
                                {
                                    int iTmpFlg2 = -1;
                                    int.TryParse(sFlugTagMon, out iTmpFlg2);
                                    if (iTmpFlg2 > -1)
                                    {
                                        iTmpFlg2++;
                                        tmpFlg2 = iTmpFlg2.ToString().PadLeft(2, '0');
                                    }
                                }
                                // Layout: ring field, "1", the day, the possibly increased value,
                                // then flDaten 0–5.
                                string lastStr = zoData + "1" + flDaten.Substring(6, 2) + tmpFlg2;
                                    lastStr = lastStr + flDaten.Substring(0, 6);    // BIT 50-55
                                    // Flag order in the record is V, W, P, M, A, B, C, D, then the
                                    // two copied characters and "00".
                                    lastStr = lastStr + wn3_32 + wn3_33 + wn3_34 + wn3_30 + wn3_36 + wn3_37 + wn3_38 + wn3_35 + wn3_31 + lastChar2;
                                    lastStr = lastStr + wn3_09 + wn3_17 + wn3_25 + hflugdaten;  // BIT 26-49
                                    // The record ends with the 8-character flight date key and
                                    // "FF".
                                    lastStr = lastStr + flDatum + "FF"; // BIT 72-79
                                #endregion BIT 50-71 SATZ 3 DATEN
                                #region ADD SATZ 3 DATEN
                                lstSatzArt3.Add(lastStr);
                                #endregion ADD SATZ 3 DATEN
                            }
                            #endregion BIT 2-9
                            #region BIT 2-10
                            else
                            {
                                int len = flDaten.Length;
                                string data = "";
                                string wfgKey = "";
                                string wnKey = "";
                                string wnData = "";
                                string wlastKey = "";
                                string wRightState = "";

                                // Non-DE records: ring field, "1", a two-character day,
                                // sFlugTagMon, the full flDaten, then date key + "FF". The day
                                // comes from position 8 when flDaten has exactly 25 characters and
                                // from position 6 otherwise. The parts cut out below are then
                                // joined again in a new order.
                                if (len != 25)
                                {
                                    // Banggarn Daten (Sonderfall)
                                    data = zoData + "1" + flDaten.Substring(6, 2) + sFlugTagMon;
                                    // With a two-character sFlugTagMon and a 20-character ring
                                    // field, the non-INT13 result is the first 21 characters, then
                                    // flDaten 6–7, then sFlugTagMon, flDaten 0–5 and "00", then
                                    // flDaten from 8 onward. The effect is that "00" is inserted
                                    // after flDaten 0–5.
                                    data += flDaten;
                                    data = data + flDatum + "FF";

                                    if (_sIntVersion == "INT13")
                                    {
                                        wfgKey = "";
                                        wnKey = data.Substring(24, 2);
                                        wnData = data.Substring(0, 14);
                                        wlastKey = data.Substring(16, 8);
                                        wRightState = data.Substring(26);
                                    }
                                    else
                                    {
                                        wfgKey = "";
                                        wnKey = data.Substring(31, 2);
                                        wnData = data.Substring(0, 21);
                                        wlastKey = data.Substring(23, 8) + "00";
                                        wRightState = data.Substring(33);
                                    }
                                }
                                else
                                {
                                    // Budapester Normalfall
                                    data = zoData + "1" + flDaten.Substring(8, 2) + sFlugTagMon;
                                    // With 25 characters and a 20-character ring field, the
                                    // non-INT13 cut points (21, 23–32, 33–34, 35) put every part
                                    // back in its original place. The INT13 cut points (14, 16–23,
                                    // 24–25, 26) move flDaten 6–7 in front of sFlugTagMon and drop
                                    // the day at 14–15.
                                    data += flDaten;
                                    data = data + flDatum + "FF";

                                    if (_sIntVersion == "INT13")
                                    {
                                        wfgKey = "";
                                        wnKey = data.Substring(24, 2);
                                        wnData = data.Substring(0, 14);
                                        wlastKey = data.Substring(16, 8);
                                        wRightState = data.Substring(26);
                                    }
                                    else
                                    {
                                        wfgKey = "";
                                        wnKey = data.Substring(33, 2);
                                        wnData = data.Substring(0, 21);
                                        wlastKey = data.Substring(23, 10);
                                        wRightState = data.Substring(35);
                                    }
                                }

                                wfgKey = wnData + wnKey + wlastKey + wRightState;

                                lstSatzArt3.Add(wfgKey);

                            }
                            #endregion BIT 2-10
                            #endregion PRÜFE HÖHENEFFEKT UND SETZE SATZ 3 DATEN
                            // Stops at the first matching ring entry, so each flight entry gives
                            // at most one type 3 line.
                            break;
                        }
                    }
                }
           
                // true also when some flight entries found no ring entry. Only an empty flight
                // list or an exception gives false.
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, "HOLEVBRINGE");
                return false;
            }
        }
        #endregion NEU BY QuaneTo - HoleVbRinge

        #region NEU BY GaldaDex - ZeigeFehler
        /// <summary>
        /// Shows the error text for the failed step and resets the session for a new device. Names
        /// it does not know get a generic text. While the form is closing, it returns without a
        /// message and without a reset.
        /// </summary>
        private void ZeigeFehler(string von = "")
        {
            if (_bWantClose)
            {
                return;
            }

            string message = "";
            string title = "Es ist ein Fehler aufgetreten";
            switch (von)
            {
                case "HOLEVBRINGE":
                    message = "Beim Auslesen des Bediengeräts ist ein Fehler aufgetreten.";
                    break;
                case "BGDATEN":
                    message = "Beim Auslesen des Bediengeräts ist ein Fehler aufgetreten.";
                    break;
                case "ERSTELLESATZART":
                    message = "Es ist ein Fehler beim erstellen der W-Datei aufgetreten.";
                    break;
                case "SAVEONFTP":
                    message = "Bei der Übertragung der W-Datei auf den FTP-Server ist ein Fehler aufgetreten.";
                    break;
                default:
                    message = "Es ist ein Fehler aufgetreten.";
                    break;
            }

            message += "\r\n\r\n";
            // solroza must not be null here, and all shown code replaces it with a new instance
            // rather than leaving it null.
            if (solroza.Satz2.Count > 0)
            {
                message += "Wenn Sie bereits ein Bediengerät des gleichen Züchters und gleichen Fluges abgeschlagen haben, müssen Sie \"ALLE\" Bediengeräte erneut anschließen!";
            }
            else
            {
                message += "Bitte schließen Sie das Bediengerät erneut an.";
            }
            // State is cleared and WarteBG is called before the message box, so the app is already
            // waiting for a device when the user reads the message.
            ClearVars();
            ClearBgInfos();
            WarteBG();
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion NEU BY GaldaDex - ZeigeFehler
    }
}
