/*
 * Brings a handheld device on the serial port `_spMC` through the read-out hand-off and syncs its
 * clock. It also covers folder setup and copying, settings handlers, and the port and timer
 * helpers that support these. DoAbschlag sends a status frame, then polls `sRecvLineCom` while
 * `Application.DoEvents` runs, until a reply marker arrives or the form is closing.
 * SendZeitByFunkuhr and SendZeit then share one send sequence: wait for the next whole second,
 * build a time frame with GetZeitArr, and send it twice. The flags `bCanSendTime`,
 * `bSendTimeTimeOut` and `_bWantClose` are the shared state that ends every busy-wait loop.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Linq;
using System.IO;
using System.IO.Ports;
using System.Threading;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using System.Management;
using System.Text;
using System.Linq;

#endregion

namespace CysaZo
{
  public partial class MainForm : Form
  {
    #region aus altem BG

    /// <summary>
    /// Decodes the buffer with the system default code page and looks for a marker built from the
    /// literal below. It then takes the single character after that marker and re-encodes it. It
    /// returns true whenever that byte array exists.
    /// </summary>
    private bool CheckBgKey(byte[] cb)
    {
      string         sKey    = string.Empty;
      string         sKeyBin = string.Empty;
      string         sData   = string.Empty;
      byte[]         bKey    = null;
      byte[]         bCb     = null;
      int            ipos    = -1;
      //
      string s1 = System.Text.Encoding.Default.GetString(cb);
      // The marker is the UTF-16 encoding of the literal, read back through the default code page.
      // It therefore only matches a buffer whose bytes carry that exact sequence.
      bKey = System.Text.Encoding.Unicode.GetBytes("\0x80");
      sKey = System.Text.Encoding.Default.GetString(bKey);

      ipos = s1.IndexOf(sKey);
      // With `ipos` at -1 this reads the first character of the buffer. A marker at the last
      // position makes Substring throw.
      sData = s1.Substring(ipos+1, 1);
      bCb = System.Text.Encoding.Default.GetBytes(sData);
      if (bCb != null)
      {
        byte[] bv = new byte[] { 0xA5 };
        int i1 = bCb[0];
        int i2 = bv[0];
        return true;
      }
      else
      {
        return false;
      }

    }

    /// <summary>
    /// Sends the time to an older device and returns false after showing an error. In list-print
    /// mode it only tries the radio clock and shows no message.
    /// </summary>
    private bool SendZeitAltesBG()
    {

      if (_bDoEinsatzListe)
      {
        return SendZeitByFunkuhr();
      }

      // Outside list-print mode, a radio clock that is both present and valid is the only accepted
      // time source. SNTP is never tried here.
      if (_cUhr.hasFunkuhr && _cUhr.fuGueltig)
      {
        if (!SendZeitByFunkuhr())
        {
          string sInf = "Bei der Zeitsynchronisation ist ein Fehler aufgetreten!";
          // The extra hint to check the clock and reconnect is added only when `_bHasFunkuhr` is
          // set.
          if (_bHasFunkuhr)
          {
            sInf = sInf + Environment.NewLine;
            sInf = sInf + "Bitte überprüfen Sie die Funkuhr und schließen das Bediengerät erneut an!";
          }
          MessageBox.Show(sInf,
                          "FEHLER",
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Error);
          HideInfoPanel();
          return false;
        }
      }
      else
      {
        string sInf = "Bei der Zeitsynchronisation ist ein Fehler aufgetreten!";
        if (_bHasFunkuhr)
        {
          sInf = sInf + Environment.NewLine;
          sInf = sInf + "Bitte überprüfen Sie die Funkuhr und schließen das Bediengerät erneut an!";
        }
        MessageBox.Show(sInf,
                        "FEHLER",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return false;
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Starts a read-out by sending a five-byte status frame built from the class constants. It
    /// then waits for the reply and, unless the device reports version 1.5 or is an older device,
    /// sets its clock. The radio clock is tried first, and SNTP is the fallback.
    /// </summary>
    private void DoAbschlag()
    {
      sRecvLineCom = String.Empty;

      //neues BG
      byte[] bStatus = new byte[5];
      bStatus[0] = Convert.ToByte(ARSTATUS);
      bStatus[1] = Convert.ToByte(ESA);
      bStatus[2] = Convert.ToByte(ARNOT);
      bStatus[3] = Convert.ToByte(ARNOT);
      bStatus[4] = Convert.ToByte(TERM);

      // Alle Einsätze an Computer senden
      _spMC.Write(bStatus, 0, bStatus.Length);

      // The info panel is hidden before the wait, so the device reply is not covered while
      // DoEvents lets the receive path fill `sRecvLineCom`.
      HideInfoPanel();

      // Warten auf die empfangenen Daten oder COM-Port wird geschlossen
      while ((sRecvLineCom.IndexOf("86") == -1) &&
             (sRecvLineCom.IndexOf("94") == -1) &&
             (_bWantClose == false))
      {
        // The loop only ends because DoEvents lets other handlers append to `sRecvLineCom` or set
        // `_bWantClose`. Without it the UI thread would spin forever.
        Application.DoEvents();
      }

      if (_bWantClose)
      {
        return;
      }

      // Because "94" is checked after the loop, a buffer holding both markers is treated as
      // version 1.5 and no time is sent.
      if (sRecvLineCom.IndexOf("94") >= 0) // Version 1.5 erwartet
      {
        bIsTfa = false;
        bIsVersion15 = true;
        return;
      }

      // Zeit holen und senden
      bWaitForTime = true;

      // For an older device the flag is only cleared and no time is sent from here.
      if (bIsAltesBg)
      {
        bIsAltesBg = false;
        return;
      }
      else
      {
        //do neue Zeit einstellen, Zeit am Modell weg
        if (_cUhr.hasFunkuhr && _cUhr.fuGueltig)
        {
          //1. Zeit aus FU holen
          if (!SendZeitByFunkuhr())
          {
            // If the radio clock send fails, SNTP is tried next, unless an earlier SNTP error was
            // recorded. With that error flag set, the radio clock failure passes without any
            // message.
            if (!_bSntpError)
            {
              if (!SendZeit())
              {
                HideInfoPanel();
                MessageBox.Show ("Es ist eine Zeitüberschreitung bei der Zeitsynchronisation aufgetreten!",
                                 "FEHLER",
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error);
              }
            }
            HideInfoPanel();
          }
        }
        else
        {
          //2. Zeit aus SntpClient
          if (!_bSntpError)
          {
            if (!SendZeit())
            {
              HideInfoPanel();
              MessageBox.Show("Es ist eine Zeitüberschreitung bei der Zeitsynchronisation aufgetreten!",
                              "FEHLER",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Error);
            }
          }
          else
          {
            MessageBox.Show("Bei der Zeitsynchronisation ist ein Fehler aufgetreten!",
                            "FEHLER",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
          }
        }
      }
      HideInfoPanel();
    }

    /// <summary>
    /// Same hand-off as DoAbschlag, but SNTP is tried first. The radio clock is used only when
    /// `_bSntpError` is set, and its validity flags are not checked first.
    /// </summary>
    private void DoAbschlag_ORG()
    {
      sRecvLineCom = String.Empty;

      //neues BG
      byte[] bStatus = new byte[5];
      bStatus[0] = Convert.ToByte(ARSTATUS);
      bStatus[1] = Convert.ToByte(ESA);
      bStatus[2] = Convert.ToByte(ARNOT);
      bStatus[3] = Convert.ToByte(ARNOT);
      bStatus[4] = Convert.ToByte(TERM);

      // Alle Einsätze an Computer senden
      _spMC.Write(bStatus, 0, bStatus.Length);

      HideInfoPanel();

      // Warten auf die empfangenen Daten oder COM-Port wird geschlossen
      while ((sRecvLineCom.IndexOf("86") == -1) &&
             (sRecvLineCom.IndexOf("94") == -1) &&
             (_bWantClose == false))
      {
        Application.DoEvents();
      }

      if (_bWantClose)
      {
        return;
      }

      if (sRecvLineCom.IndexOf("94") >= 0) // Version 1.5 erwartet
      {
        bIsTfa = false;
        bIsVersion15 = true;
        return;
      }

      // Zeit holen und senden
      bWaitForTime = true;

      if (bIsAltesBg)
      {
        bIsAltesBg = false;
        return;
      }
      else
      {
        //do neue Zeit einstellen, Zeit am Modell weg
        if (!_bSntpError)
        {
          if (!SendZeit())
          {
            HideInfoPanel();
            MessageBox.Show("Es ist eine Zeitüberschreitung bei der Zeitsynchronisation aufgetreten!",
                            "FEHLER",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
            return;
          }
        }
        else
        {
          // A radio clock failure here shows the same timeout text as the SNTP branch.
          if (!SendZeitByFunkuhr())
          {
            HideInfoPanel();
            MessageBox.Show("Es ist eine Zeitüberschreitung bei der Zeitsynchronisation aufgetreten!",
                            "FEHLER",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
          }
        }
      }
    }

    /// <summary>
    /// Sends the current time in the zone `sTimeZoneId` to the device, using the radio clock for
    /// the checks before sending. Returns false on a timeout, on closing, on a failed time array,
    /// or on any exception, which is logged under "SENDZEIT".
    /// </summary>
    private bool SendZeitByFunkuhr()
    {
      ShowInfoPanel("Zeit wird synchronisiert...", true, false);

      try
      {
        // The returned string only decides the status display below. The values sent later come
        // from GetZeitArr, not from this reading.
        string sTime = _cUhr.GetFunkuhrZeit(true);
        // In list-print mode the clock reading is not checked and the send goes ahead either way.
        if (!bDoEinsatzListe)
        {
          if (string.IsNullOrEmpty(sTime) || string.IsNullOrWhiteSpace(sTime))
          {
            #region MyRegion

            // The hint about older devices and the status images are set only when the status
            // request also fails. Either way an empty reading ends the send.
            if (!_cUhr.HoleStatus())
            {
              string sDesc = "Abschlagen von \"Alten Bediengeräten\" ist nur mit Funkuhr und gültiger Zeit möglich!";
              lblAltBgInfo.Text = sDesc;
              imgStatusBg.Image = imgKreisNeu.Images[3];
              imgStatusFunk.Image = imgKreisNeu.Images[0];
            }
            #endregion
            return false;
          }
          else
          {
            imgStatusBg.Image = imgKreisNeu.Images[4];
            imgStatusFunk.Image = imgKreisNeu.Images[1];
          }
        }
        // The send timeout bounds the whole wait below. Once it fires, `bSendTimeTimeOut` ends the
        // loop and the method returns false.
        StartSendTimeTimer(iSendTimeTimeOut);

        #region 0,ms-Anpassung der UHRzeit

        // Sets `timerMs` to fire at the next whole second so the frame starts on a second
        // boundary. For example, at 12:00:00.250 the interval is 1000 - 250 = 750 ms.
        DateTime start = DateTime.Now;
        int iMilliseconds = start.Millisecond;
        int iMillisek = (1000 - iMilliseconds);
        timerMs.Enabled = true;
        timerMs.Interval = iMillisek;
        timerMs.Start();

        // `bCanSendTime` is never set in this method. The loop relies on DoEvents running the
        // handler that sets it.
        while (!bCanSendTime && !_bWantClose && !bSendTimeTimeOut)
        {
          Application.DoEvents();
        }

        if (bSendTimeTimeOut)
        {
          return false;
        }
        #endregion

        StopSendTimeTimer();
        
        if (_bWantClose)
        {
          return false;
        }

        string sCmd = "";

        #region Zweimal senden (mit sehr wichtiger Pause)

        // Sends the frame twice with a pause of almost one second between. GetZeitArr is called
        // inside the loop, so the second frame carries the time one second later.
        for (int i = 0; i < 2; i++)
        {
          string[] sArrTime = GetZeitArr();
          if (sArrTime[0] == "-1")
          {
            return false;
          }

          // The frame is "85", then seconds, minutes, hours, day, month and two-digit year, then
          // "0D", then the checksum, then "84". All values are hex byte strings for SendHexData.
          sCmd = "85";
          SendHexData(_spMC, sCmd);

          for (int j = 0; j < 6; j++)
          {
            SendHexData(_spMC, sArrTime[j]);
          }

          SendHexData(_spMC, "0D");
          SendHexData(_spMC, sArrTime[6]);

          sCmd = "84";
          // jetzt wird der Mc/SolroZa gezwungen die Zeit uebernehmen
          SendHexData(_spMC, sCmd);

          if (i == 0)
          {
            // The pause is 998 ms rather than a full second, so the second frame still lands close
            // to the next second boundary.
            Thread.Sleep(998);
          }
        }
        #endregion

        if (_bWantClose)
        {
          return false;
        }

        HideInfoPanel();
        return true;
      }
      catch (Exception ex)
      {
        HideInfoPanel();
        WriteLog(ex.Message, "SENDZEIT");
        return false;
      }
    }

    /// <summary>
    /// SNTP variant of SendZeitByFunkuhr. It queries the time server selected by `_iUsedTimeServer`
    /// and then runs the same second alignment and double send.
    /// </summary>
    private bool SendZeit()
    {
      ShowInfoPanel("Zeit wird synchronisiert...", true, false);
      // `_iUsedTimeServer` must be a valid index into `ntpSvrStd`. Otherwise the exception is
      // thrown here, before the try block, and reaches the caller.
      _cSntp = new clsSNTPClient(ntpSvrStd[_iUsedTimeServer]);

      try
      {
        // A failed or timed-out query throws into the catch below, so the device gets no time
        // frame. The 6000 is handed to the client as its timeout.
        _cSntp.Connect(6000, true);
        _cSntp = null;
        // The millisecond offset is measured after the query returns, so the time the query took
        // does not push the alignment off.
        DateTime start = DateTime.Now;
        StartSendTimeTimer(iSendTimeTimeOut);

        #region 0,ms-Anpassung der UHRzeit

        int iMilliseconds = start.Millisecond;
        int iMillisek = (1000 - iMilliseconds);
        timerMs.Enabled = true;
        timerMs.Interval = iMillisek;
        timerMs.Start();

        // Ends when the whole-second timer sets `bCanSendTime` during DoEvents, when the form is
        // closing, or when the send timeout fires.
        while (!bCanSendTime && !_bWantClose && !bSendTimeTimeOut)
        {
          Application.DoEvents();
        }

        if (bSendTimeTimeOut)
        {
          return false;
        }
        #endregion

        StopSendTimeTimer();

        if (_bWantClose)
        {
          return false;
        }

        #region Zweimal senden (mit sehr wichtiger Pause)

        string sCmd = "";
        // The frame layout and the 998 ms pause between the two frames match SendZeitByFunkuhr
        // exactly.
        for (int i = 0; i < 2; i++)
        {
          string[] sArrTime = GetZeitArr();
          if (sArrTime[0] == "-1")
          {
            return false;
          }

          sCmd = "85";
          SendHexData(_spMC, sCmd);

          for (int j = 0; j < 6; j++)
          {
            SendHexData(_spMC, sArrTime[j]);
          }

          SendHexData(_spMC, "0D");
          SendHexData(_spMC, sArrTime[6]);

          sCmd = "84";
          // jetzt wird der Mc/SolroZa gezwungen die Zeit uebernehmen
          SendHexData(_spMC, sCmd);

          if (i == 0)
          {
            Thread.Sleep(998);
          }
        }
        #endregion

        if (_bWantClose)
        {
          return false;
        }

        HideInfoPanel();
        return true;
      }
      catch (Exception ex)
      {
        HideInfoPanel();
        WriteLog(ex.Message, "SENDZEIT");
        return false;
      }


    }

    /// <summary>
    /// Builds the seven hex strings of a time frame from the current UTC time converted to the zone
    /// `sTimeZoneId`. Each value is its plain binary value as hex, not BCD; for example 45 seconds
    /// gives "2D". On any error the result is the single element "-1", which callers check at index
    /// 0.
    /// </summary>
    public string[] GetZeitArr()
    {
      try
      {
        string[] asTime = new string[7];
        DateTime dtNew = DateTime.Now;
        // An unknown zone id throws here, which leads to the "-1" result and a log entry under
        // "GETZEITARR".
        TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(sTimeZoneId);
        DateTime newTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo);
        DateTime sendTime = newTime;

        // Keeps the last two digits of the year, so 2024 becomes 24, which is sent as "18".
        int iYear = Convert.ToInt32(sendTime.Year.ToString().Substring(2, 2));

        asTime[0] = sendTime.Second.ToString("X2");
        asTime[1] = sendTime.Minute.ToString("X2");
        asTime[2] = sendTime.Hour.ToString("X2");
        asTime[3] = sendTime.Day.ToString("X2");
        asTime[4] = sendTime.Month.ToString("X2");
        asTime[5] = iYear.ToString("X2");
        asTime[6] = "0";

        // The checksum is the plain sum of the six decimal values. For example 30+15+10+5+6+24 =
        // 90 gives "5A". X2 only sets a minimum width, so a sum above 255 (at most 283) gives
        // three digits.
        int iCd = sendTime.Second + sendTime.Minute + sendTime.Hour + sendTime.Day + sendTime.Month + iYear;
        asTime[6] = iCd.ToString("X2");

        return asTime;
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "GETZEITARR");
        return new string[] { "-1" };
      }
    }

    /// <summary>
    /// Resets all read-out buffers, print strings, device fields and flags before the next device.
    /// The lists are replaced by new empty instances rather than cleared.
    /// </summary>
    private void ClearVars()
    {
      sRecvLineCom = "";
      sRecv = "";

      sRecvPrintHex = "";
      sPrintText = "";

      sWdatei = "";

      sPrintAbschlag = "";
      sPrintAbschlagSign = "";
      sPrintAnschlag = "";
      sPrintAnschlagSign = "";
      sPrintDatum = "";
      sPrintSerno = "";
      sPrintZeit = "";
      sPrintZnr = "";
      sPrintZnrSign = "";
      sFlugDatum = "";
      sTagErsteTaube = "";
      sPrintAufOrt = "";
      sBgDaten = "";
      sBgSn = "";
      sBgTransponder = "";
      sBgUhrensatz = "";
      sBgVersion = "";
      sBgZeit = "";
      sBgZuechter = "";
      sBgZuechterNr = "";
      sUhrenstreifen = "";
      sUhrenstreifenBU = "";

      _bIsBg = false;
      bIsTfa = false;
      _bDoPrint = false;
      bDoPrint = false;
      sEinTauben = "";
      iEinTauben = 0;
      bWithSignatur = false;
      rtfPrint.Text = "";
      rtfEinsatz.Text = "";

      // Setting a list to null before creating a new one replaces the reference. Any code still
      // holding the old list keeps its contents.
      if (lstSatzArt3 != null)
      {
        lstSatzArt3 = null;
      }

      if (lstFlugDaten != null)
      {
        lstFlugDaten = null;
      }

      if (lstZuordnung != null)
      {
        lstZuordnung  = null;
      }

      if (taube != null)
      {
        taube = null;
      }

      // Each list is always recreated here, even when it was null before, so later code can add to
      // it without a null check.
      lstFlugDaten = new List<string>();
      lstZuordnung = new List<string>();
      lstSatzArt3 = new List<string>();
      taube = new List<clsTauben>();
      LstOrgBgDaten = new List<string>();
      bReadBgTimeOut = false;
      _bDoPrintEinsatz = false;
      // solroza is replaced only when bBgReadMore is false. Otherwise the current instance survives
      // the reset.
      if (!bBgReadMore)
      {
        solroza = null;
        solroza = new clsSolroza();
      }
      bIsAltesBg = false;
      bIsVersion15 = false;
    }
    
    #region Funkuhr
    
    private void DoWithDataFU(string data)
    {
      sFuReadLine = data;
    }

    #endregion

    #region Settings

    /// <summary>
    /// The argument is upper-cased before it reaches the dialog. The default empty string passes
    /// through as empty.
    /// </summary>
    private void ShowSettings(string what = "")
    {
      using (frmSettings frmDia = new frmSettings(this, what.ToUpper()))
      {
        frmDia.ShowDialog();
      }
    }
    #endregion

    #region Print

    /// <summary>
    /// Opens the help target stored in `sHelpUrl` through OpenWithShell.
    /// </summary>
    public void LoadHelp()
    {
      OpenWithShell(sHelpUrl);
    }

    /// <summary>
    /// Opens a file or an address with the program the system associates with it. Mono (6.8)
    /// never hands a file or an address to its opener, so there xdg-open is called by name.
    /// </summary>
    public static void OpenWithShell(string target)
    {
      // On Windows the target goes straight to Process.Start. Elsewhere it is passed in quotes as
      // one argument to xdg-open, so a path with spaces stays whole.
      if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        System.Diagnostics.Process.Start(target);
      else
        System.Diagnostics.Process.Start("xdg-open", "\"" + target + "\"");
    }
    #endregion
        
    #region Files

    /// <summary>
    /// Lets the user choose a new data folder and asks whether per-folder subdirectories should be
    /// created. It creates the folder tree, copies the existing data across, and points the list
    /// view at the new location.
    /// </summary>
    private void PbSetPfadUsClick(object sender, EventArgs e)
    {
      string oldPath = txtPfadUs.Text;

      string newPath = "";
      string selPath = "";

      // Nothing changes if the folder dialog is cancelled. The text box and `_PATH2WDSEL` are
      // updated only after OK.
      if (fbDlg.ShowDialog() == DialogResult.OK)
      {
        selPath = fbDlg.SelectedPath;
        txtPfadUs.Text = selPath;
        newPath = selPath;
        _PATH2WDSEL = selPath;

        // Any answer other than Yes turns subfolder creation off. This flag decides the target
        // layout in CopyAppPathData.
        using (frmMsgCreateDir frmDia = new frmMsgCreateDir(this))
        {
          if (frmDia.ShowDialog() == DialogResult.Yes)
          {
            _bCreateSubDirs = true;
          }
          else
          {
            _bCreateSubDirs = false;
          }
        }

        // The folders are created before copying, so the copy routines can write into them.
        CreateSelectedDirs(_PATH2WDSEL);

        // When the data came from the application folder, only the einsatzlisten and wdatei
        // subtrees are copied. Otherwise the whole tree is copied except log, backup and
        // config.ini; the folder already in use is not copied onto itself.
        if (oldPath == _APPPATH &&
            _PATH2WDSEL != _APPPATH)
        {
          CopyAppPathData(oldPath, newPath);
        }
        else if (oldPath != newPath)
        {
          // sCdn is the last path segment with its leading separator, e.g. "C:\Daten\Melbe" gives
          // "\Melbe".
          string sCdn = oldPath.Substring(oldPath.LastIndexOf(Path.DirectorySeparatorChar));
          CopyDirectoryWithIncludedFiles(oldPath, newPath, sCdn);
        }
        // Runs even when nothing was copied, so list rows whose file is missing in `_PATH2WDUS`
        // are dropped.
        SetUhrenstreifenListViewNewPath(_PATH2WDUS);
      }
    }

    /// <summary>
    /// Variant of the folder change that builds the tree itself and then copies with
    /// CopyDirectoryWithIncludedFiles. Here a No answer leaves `_bCreateSubDirs` at its earlier
    /// value.
    /// </summary>
    private void PbSetPfadUsClick_ORG(object sender, EventArgs e)
    {
      clsFileHelper fHelper = new clsFileHelper();

      string oldPath = txtPfadUs.Text;
      string newPath = "";
      string selPath = "";

      if (fbDlg.ShowDialog() == DialogResult.OK)
      {
        selPath = fbDlg.SelectedPath;
        txtPfadUs.Text = selPath;
        newPath = selPath;
        _PATH2WDSEL = selPath;

        using (frmMsgCreateDir frmDia = new frmMsgCreateDir(this))
        {
          if (frmDia.ShowDialog() == DialogResult.Yes)
          {
            _bCreateSubDirs = true;
          }
        }
        #region neu pfadAnlegen

        fHelper.CheckDirectoryExists(_PATH2WDSEL, true);

        txtPfadUs.Text = _PATH2WDSEL;
        _PATH2WD = _PATH2WDSEL;
        _PATH2EL = _PATH2WDSEL;

        fHelper.CheckDirectoryExists(_PATH2EL, true);

        _PATH2WD = Path.Combine(_PATH2WD, "wdatei");
        fHelper.CheckDirectoryExists(_PATH2WD, true);

        _PATH2EL = Path.Combine(_PATH2EL, "einsatzlisten");
        fHelper.CheckDirectoryExists(_PATH2EL, true);

        // The year folder uses the current local year, for example "2024".
        DateTime dtNxt = DateTime.Now;
        string sYear = dtNxt.ToString("yyyy");
        _PATH2WD = Path.Combine(_PATH2WD, sYear);
        fHelper.CheckDirectoryExists(_PATH2WD, true);
        _PATH2EL = Path.Combine(_PATH2EL, sYear);
        fHelper.CheckDirectoryExists(_PATH2EL, true);

        _PATH2WDUS = Path.Combine(_PATH2WD, "uhrenstreifen");
        fHelper.CheckDirectoryExists(_PATH2WDUS, true);
        _PATH2WDSN = Path.Combine(_PATH2WD, "sn");
        fHelper.CheckDirectoryExists(_PATH2WDSN, true);

        #endregion
        fHelper = null;
        // Copying runs only when the path actually changed and the new path is not empty.
        if (oldPath != newPath  &&
            newPath != "")
        {
          // Here the last path segment is found with a fixed backslash, so this only works with
          // Windows paths.
          string sCdn = oldPath.Substring(oldPath.LastIndexOf('\\'));
          if (oldPath != _APPPATH)
          {
            CopyDirectoryWithIncludedFiles(oldPath, newPath, sCdn);
          }
          CopyDirectoryWithIncludedFiles(oldPath, newPath, sCdn);
          SetUhrenstreifenListViewNewPath(_PATH2WDUS);
        }
      }
    }

    /// <summary>
    /// Points every list view row at the folder `pfad` when its file exists there. Rows whose file
    /// is missing are removed. Column 6 holds the file name and column 7 the folder.
    /// </summary>
    private void SetUhrenstreifenListViewNewPath(string pfad)
    {
      try
      {
        for (int i = 0; i < lvInfo.Items.Count; i++)
        {
          string sfile = lvInfo.Items[i].SubItems[6].Text;
          string spath = lvInfo.Items[i].SubItems[7].Text;
          //2013-09-06 Pfad am listView aendern falls Datei existiert;
          //           falls nicht listitem aus list entfernen;
          if (File.Exists(Path.Combine(pfad, sfile)))
          {
            lvInfo.Items[i].SubItems[7].Text = pfad;
          }
          else
          {
            // After a removal the next row moves into index i, so i is decremented to avoid
            // skipping it.
            lvInfo.Items[i].Remove();
            i--;
            lvInfo.Refresh();
            Application.DoEvents();
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Copies from the application folder only the einsatzlisten and wdatei subtrees, one subfolder
    /// (such as a year folder) at a time. With `_bCreateSubDirs` each subfolder gets its own
    /// target\&lt;name&gt;\ branch. Otherwise every file lands directly in `_PATH2WDSEL`. Existing
    /// files are overwritten.
    /// </summary>
    private void CopyAppPathData(string dirCopySource, string dirCopyTarget)
    {
      try
      {
        string[] dirs = Directory.GetDirectories(dirCopySource);
        foreach (string dir in dirs)
        {
          string dc = dir;
          // A trailing separator is trimmed first, so "C:\App\wdatei\" still yields the name
          // "wdatei".
          if (dc.LastIndexOf(Path.DirectorySeparatorChar) == (dc.Length - 1))
          {
            dc = dc.Substring(0, dc.Length - 1);
          }
          string dirName = dc.Substring(dc.LastIndexOf(Path.DirectorySeparatorChar) + 1);

          // Only the files directly inside each subfolder are copied. Deeper folders are not
          // descended into.
          if (dirName == "einsatzlisten")
          { // Kopiert in Ort
            string[] elJ = Directory.GetDirectories(dc);
            foreach (string jEl in elJ)
            {
              string js = jEl;
              string dirToCopy = _PATH2WDSEL;
              if (_bCreateSubDirs)
              {
                if (js.LastIndexOf(Path.DirectorySeparatorChar) == (js.Length - 1))
                {
                  js = js.Substring(0, js.Length - 1);
                }
                dirName = js.Substring(js.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // For example a subfolder "2024" gives the target folder
                // target\2024\einsatzlisten.
                dirToCopy = Path.Combine(dirCopyTarget, dirName);
                if (!Directory.Exists(dirToCopy.ToString()))
                {
                  Directory.CreateDirectory(dirToCopy.ToString());
                }
                dirToCopy = Path.Combine(dirToCopy, "einsatzlisten");
                if (!Directory.Exists(dirToCopy.ToString()))
                {
                  Directory.CreateDirectory(dirToCopy.ToString());
                }
              }

              string[] filesJ = Directory.GetFiles(js);
              foreach (string fJ in filesJ)
              {
                StringBuilder sbFj = new StringBuilder();
                sbFj.Append(dirToCopy);
                // The file name is taken with its leading separator, which is why it is appended
                // directly instead of through Path.Combine.
                sbFj.Append(fJ.Substring(fJ.LastIndexOf(Path.DirectorySeparatorChar)));
                File.Copy(fJ, sbFj.ToString(), true);
              }
            }
          }

          if (dirName == "wdatei")
          {
            // Kopiert in Ort
            string[] wdJ = Directory.GetDirectories(dc);
            // Files from each wdatei subfolder are split by extension between two targets.
            foreach (string jWd in wdJ)
            {
              string js = jWd;
              string dirToCopy = _PATH2WDSEL;
              string dirToCopyUs = _PATH2WDSEL;

              if (_bCreateSubDirs)
              {
                if (js.LastIndexOf(Path.DirectorySeparatorChar) == (js.Length - 1))
                {
                  js = js.Substring(0, js.Length - 1);
                }
                dirName = js.Substring(js.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                dirToCopy = Path.Combine(dirCopyTarget, dirName);
                if (!Directory.Exists(dirToCopy.ToString()))
                {
                  Directory.CreateDirectory(dirToCopy.ToString());
                }
                dirToCopyUs = Path.Combine(dirCopyTarget, dirName);
                if (!Directory.Exists(dirToCopy.ToString()))
                {
                  Directory.CreateDirectory(dirToCopy.ToString());
                }
                dirToCopy = Path.Combine(dirToCopy, "wdatei");
                if (!Directory.Exists(dirToCopy.ToString()))
                {
                  Directory.CreateDirectory(dirToCopy.ToString());
                }
                dirToCopyUs = Path.Combine(dirToCopyUs, "uhrenstreifen");
                if (!Directory.Exists(dirToCopyUs.ToString()))
                {
                  Directory.CreateDirectory(dirToCopyUs.ToString());
                }
              }

              string[] filesJ = Directory.GetFiles(js);
              string dirTC = dirToCopy;
              foreach (string fJ in filesJ)
              {
                string fn2 = fJ.Substring(fJ.LastIndexOf(Path.DirectorySeparatorChar));
                // The extension is compared trimmed and lower-cased, so ".PDF" and ".pdf" are
                // treated the same.
                string fn = fn2.Substring(fn2.LastIndexOf('.')).Trim().ToLower();
                dirTC = dirToCopy;
                if (fn == ".pdf")
                {
                  dirTC = dirToCopyUs;
                }
                if (fn == ".d00")
                {
                  dirTC = dirToCopy;
                }
                
                StringBuilder sbFj = new StringBuilder();
                sbFj.Append(dirTC);
                sbFj.Append(fJ.Substring(fJ.LastIndexOf(Path.DirectorySeparatorChar)));
                File.Copy(fJ, sbFj.ToString(), true);
              }
            }
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Copies only the files directly in the source folder, not its subfolders. They go into the
    /// target plus the source's last segment, unless that segment equals `DirNotCreate`. The file
    /// config.ini is skipped.
    /// </summary>
    private void CopyAppPathData_ORG(string dirCopySource,
                             string dirCopyTarget,
                             string DirNotCreate)
    {
      try
      {
        string[] dirs = Directory.GetDirectories(dirCopySource);
        StringBuilder sbTarget = new StringBuilder();
        sbTarget.Append(dirCopyTarget);

        // The segments compared here keep their leading backslash, for example "\Melbe".
        // `DirNotCreate` must use the same form to match.
        string sSource = dirCopySource.Substring(dirCopySource.LastIndexOf('\\'));
        if (sSource != DirNotCreate)
          sbTarget.Append(dirCopySource.Substring(dirCopySource.LastIndexOf('\\')));
        if (!Directory.Exists(sbTarget.ToString()))
        {
          Directory.CreateDirectory(sbTarget.ToString());
        }

        // Kopiert Dateien
        string[] files = Directory.GetFiles(dirCopySource);
        foreach (string file in files)
        {
          StringBuilder sbFile = new StringBuilder();
          sbFile.Append(sbTarget);
          sbFile.Append(file.Substring(file.LastIndexOf('\\')));
          if (file.Substring(file.LastIndexOf('\\') + 1) != "config.ini")
          {
            File.Copy(file, sbFile.ToString(), true);
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Copies a folder tree recursively and overwrites files that already exist. The folders log
    /// and backup are skipped at every level, and config.ini is skipped in every folder.
    /// </summary>
    private void CopyDirectoryWithIncludedFiles(string dirCopySource,
                              string dirCopyTarget,
                              string DirNotCreate)
    {
      try
      {
        string[] dirs = Directory.GetDirectories(dirCopySource);
        StringBuilder sbTarget = new StringBuilder();
        sbTarget.Append(dirCopyTarget);

        // A folder whose last segment equals `DirNotCreate` is merged into the target instead of
        // getting its own folder. For example, copying C:\Daten\Melbe to D:\Neu with "\Melbe" puts
        // its files in D:\Neu, while its wdatei folder goes to D:\Neu\wdatei.
        string sSource = dirCopySource.Substring(dirCopySource.LastIndexOf(Path.DirectorySeparatorChar));
        if (sSource != DirNotCreate)
          sbTarget.Append(dirCopySource.Substring(dirCopySource.LastIndexOf(Path.DirectorySeparatorChar)));

        if (!Directory.Exists(sbTarget.ToString()))
        {
          Directory.CreateDirectory(sbTarget.ToString());
        }

        // Kopiert Verzeichnisse
        foreach (string dir in dirs)
        {
          string dc = dir;
          if (dc.LastIndexOf(Path.DirectorySeparatorChar) == (dc.Length - 1))
          {
            dc = dc.Substring(0, dc.Length - 1);
          }
          string dirName = dc.Substring(dc.LastIndexOf(Path.DirectorySeparatorChar) + 1);

          if (dirName != "log" &&
              dirName != "backup")
          {
            // Recursion passes the extended target and the same `DirNotCreate`, so a nested folder
            // with that name is merged into its parent's target too.
            CopyDirectoryWithIncludedFiles(dc, sbTarget.ToString(),DirNotCreate);
          }
        }
        // Kopiert Dateien
        string[] files = Directory.GetFiles(dirCopySource);
        foreach (string file in files)
        {
          StringBuilder sbFile = new StringBuilder();
          sbFile.Append(sbTarget);
          sbFile.Append(file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar)));
          if (file.Substring(file.LastIndexOf(Path.DirectorySeparatorChar) + 1) != "config.ini")
          {
            File.Copy (file, sbFile.ToString(), true);
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
    }
    #endregion

    #region Events / MainForm

    //Steuerelemente
    private void PbSetPfadUsMouseHover(object sender, EventArgs e)
    {
      // Shows the hand cursor while the pointer is over the folder picture button.
      this.Cursor = Cursors.Hand;
    }

    private void PbSetPfadUsMouseLeave(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Default;
    }

    private void PbPortRefreshMouseHover(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void PbPortRefreshMouseLeave(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Default;
    }

    //Settings
    private void CbPrintStandardCheckedChanged(object sender, EventArgs e)
    {
      // Printing to the default printer disables the printer list and selects its first entry, if
      // any printers exist. Unchecking restores the saved choice through SetPrinterSelIndex.
      if (cbPrintStandard.Checked)
      {
        bPrintOnStandard = true;
        cmbSelPrinter.Enabled = false;
        if (_cPrint._bHasPrinters)
        {
          cmbSelPrinter.SelectedIndex = 0;
        }
      }
      else
      {
        bPrintOnStandard = false;
        cmbSelPrinter.Enabled = true;
        if (_cPrint._bHasPrinters)
        {
          SetPrinterSelIndex();
        }
      }
    }

    private void CmbSelPrinterSelectedIndexChanged(object sender, EventArgs e)
    {
      sSelectedPrinter = cmbSelPrinter.SelectedItem.ToString();
      // An entry containing "..." means no specific printer was chosen, so it is stored as an
      // empty name.
      if (sSelectedPrinter.IndexOf("...") >= 0)
      {
        sSelectedPrinter = "";
      }
    }

    private void NumPrintAnzValueChanged(object sender, EventArgs e)
    {
      iPrintCopies = Convert.ToInt32(numPrintAnz.Value);
      // A copy count of 0 is accepted but warns that nothing will be printed.
      if (iPrintCopies == 0)
      {
        MessageBox.Show("Es werden keine Ausdrucke auf dem eingestellten Drucker erzeugt!",
                        "WARNUNG",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
      }
    }

    private void NumFlugKWValueChanged(object sender, EventArgs e)
    {
      iFlugKw = Convert.ToInt32(numFlugKW.Value);
    }

    private void CmbComPortSelectedIndexChanged(object sender, EventArgs e)
    {
      // The chosen port name is stored only when the program runs in module mode.
      if (bStartAsModul)
      {
        ComPortMC = cmbComPort.SelectedItem.ToString();
      }
    }

    private void CbCreateFlugOrdnerCheckedChanged(object sender, EventArgs e)
    {
      // The flight information group is shown only while flight folder creation is on.
      bCreateFlugOrdner = cbCreateFlugOrdner.Checked;
      if (cbCreateFlugOrdner.Checked)
      {
        gbFlugInfo.Visible = true;
      }
      else
      {
        gbFlugInfo.Visible = false;
      }
    }
    #endregion

    #region Funktionen

    #region übergreifendeFunktionen
    //für NEUE Geräte
    public void PortOpenCom()
    {
      // Toggles the device port. A closed port is opened, the receive handler is started, and the
      // form waits for a device. An open port is closed and the status is refreshed. Nothing
      // happens without a port object.
      if (_spMC == null)
        return;
      if (!_bComOpen)
      {
        if (ComPortOpen_MC())
        {
          ComStartDataEvent_MC();
          WarteBG();
        }
      }
      else
      {
        ComPortClose(_spMC);
        pnlAktInfo.Visible = false;
        SetComportStatus();
      }
    }
    #endregion

    #region OpenPort
    private void BtnOpenPortClick(object sender, EventArgs e)
    {
      PortOpenCom();
    }


    private void PbPortRefreshClick(object sender, EventArgs e)
    {
      RefreshComport();
    }



    #endregion

    #region TimerFU
    /// <summary>
    /// Restarts the read timeout of the radio clock. The timeout flag is cleared first, and
    /// TimerFUTick sets it when `ComReadTimeoutFU` ms pass.
    /// </summary>
    private void StartTimerFU()
    {
      bFuReadTimeout = false;
      if (timerFU != null)
      {
        // Disabling before setting the interval makes the countdown start over instead of
        // continuing an earlier run.
        timerFU.Enabled = false;
      }
      timerFU.Interval = ComReadTimeoutFU;
      timerFU.Enabled = true;
      timerFU.Start();
    }

    private void StopTimerFU()
    {
      if (timerFU != null)
      {
        timerFU.Stop();
        timerFU.Enabled = false;
      }
    }

    /// <summary>
    /// Only raises the flag. Code that polls it decides what a timeout means, and StopTimerFU does
    /// not clear it.
    /// </summary>
    private void TimerFUTick(object sender, EventArgs e)
    {
      bFuReadTimeout = true;
    }
    #endregion

    #region Sync
    #region Zeitsync

    //Zeitzone
    public bool CheckTimeZone()
    {
      // Returns true only when the zone prefix of the local time zone display name is listed in
      // `arrTimeZone` and the name contains "Berlin". Any exception gives false.
      try
      {
        // Clears the cached zone data, so a zone change made while the program runs is seen.
        TimeZoneInfo.ClearCachedData();

        TimeZoneInfo local = TimeZoneInfo.Local;

        sSystemTimeZone = local.DisplayName;

        // Keeps the text up to and including the first ')', for example "(UTC+01:00) Amsterdam,
        // Berlin, ..." gives "(UTC+01:00)". A name with no ')' gives an empty prefix.
        string sZone = sSystemTimeZone.Substring(0, sSystemTimeZone.IndexOf(')') + 1).Trim();

        if (arrTimeZone.Contains(sZone))
        {
          if (sSystemTimeZone.IndexOf("Berlin") > -1)
          {
            return true;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
      catch (Exception)
      {
        return false;
      }
    }


    //Zeit abrufen
    public bool SetNtpZeit_ORG(int i)
    {
      // Single query to server `i` with the short 200 ms timeout. A failure is logged and returns
      // false.
      clsSNTPClient cClient = new clsSNTPClient(ntpSvrStd[i]);
      try
      {
        cClient.Connect(200, true);
        cClient.ToString();
        return true;
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "SetNtpZeit");
        return false;
      }
      finally
      {
        cClient = null;
      }
    }

    /// <summary>
    /// Queries server `i` up to `iVersuche` times with `iTimeOut` for each try, and stops at the
    /// first success. Failed tries are swallowed without logging. With `iVersuche` at 0 it returns
    /// false without a query.
    /// </summary>
    public bool SetNtpZeit(int i, int iVersuche = 3, int iTimeOut = 6000)
    {
      clsSNTPClient cClient = new clsSNTPClient(ntpSvrStd[i]);
      bool retVal = false;
      try
      {
        for (int j = 0; j < iVersuche && !retVal; j++)
        {
          try
          {
            cClient.Connect(iTimeOut, true);
            cClient.ToString();
            retVal = true;
            // Setting j to the limit ends the loop. The `!retVal` condition would end it as well.
            j = iVersuche;
          }
          catch
          {
            retVal = false;
          }
        }
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "SetNtpZeit");
        retVal = false;
      }
      finally
      {
        cClient = null;
      }
      return retVal;
    }





    #endregion

    #endregion

    #region sonst Funktionen

    /// <summary>
    /// Puts the form into the waiting-for-device state. It stops the deployment timer, sets the
    /// wait flag, clears the older-device flag, and shows the prompt for the current mode.
    /// </summary>
    private void WarteBG()
    {
      StopTimerEinsatz();
      Application.DoEvents();
      _bWaitForBg = true;
      bIsAltesBg = false;

      // Outside module mode only the prompt and device status are set, and the method returns
      // before the close-file timer is started.
      if (!_bStartAsModul)
      {
        if (!_bDoEinsatzListe)
        {
          string sInf = "Warte auf MC XXXX ..." + Environment.NewLine +
                        " Sie können ein MC XXXX anschließen!";
          ShowInfoPanel(sInf,false,true);
        }
        else
        {
          rtfEinsatz.Text = "";
          
          string sInf = "Bitte Bediengerät anschließen" + Environment.NewLine 
                        + "und die gewünschte Liste drucken!";
          sInf = sInf + Environment.NewLine + Environment.NewLine;
          sInf += "Nur die Einsatzliste wird als PDF gespeichert!";
          ShowInfoPanel(sInf, false, false);
        }

        SetStatusBg(false);
        return;
      }

      // In module mode, an open port shows the connect prompt and a closed port shows only the
      // closed-port notice.
      if (_spMC != null)
      {
        if (_bComOpen)
        {
          if (!_bDoEinsatzListe)
          {
            string sInf = "Bitte ein MC XXXX anschließen!";
            ShowInfoPanel(sInf, false, false);

            // Explains in the older-device label why older devices can't be read: either no radio
            // clock was found, or its time is not valid.
            if (!_cUhr.hasFunkuhr || !_cUhr.fuGueltig)
            {
              string sMsg = "Abschlagen von \"Alten Bediengeräten\" ist nur mit Funkuhr und gültiger Zeit möglich!";
              if (!_cUhr.hasFunkuhr)
              {
                sMsg = sMsg + Environment.NewLine + Environment.NewLine;
                sMsg += "An Ihrem System wurde KEINE Funkuhr erkannt!";
              }
              else if (_cUhr.hasFunkuhr && !_cUhr.fuGueltig)
              {
                sMsg = sMsg + Environment.NewLine;
                sMsg += "An Ihrem System wurde eine Funkuhr mit ungültigen Zeitinformationen erkannt.";
              }
              lblAltBgInfo.Text = sMsg;
            }
          }
          else
          {
            rtfEinsatz.Text = "";
            string sInf = "Bitte Bediengerät anschließen" + Environment.NewLine
                          + "und die gewünschte Liste drucken!";
            sInf = sInf + Environment.NewLine + Environment.NewLine;
            sInf += "Nur die Einsatzliste wird als PDF gespeichert!";
            ShowInfoPanel(sInf, false, false);
          }

          SetStatusBg(false);
        }
        else
        {
          string sInf = "Der COM-Port wurde geschlossen!";
          ShowInfoPanel(sInf, false, false);
        }
      }
      // Reached in module mode even when `_spMC` is null.
      StartTimerCheckCloseFile(2000);
    }
    

    /// <summary>
    /// Deletes the file altes.bg in the folder given by the fourth start argument. Any failure,
    /// such as a short argument array or a locked file, is ignored silently.
    /// </summary>
    private void DeleteAltesBgFile()
    {
      try
      {
        string sds = Path.Combine(aWinEltavArgs[3], "altes.bg");

        if (File.Exists(sds))
        {
          File.Delete(sds);
        }
      }
      catch
      {
      }
    }

    #endregion

    #endregion
  
  }
}
