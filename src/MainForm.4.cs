/*
 * Runs the main form's menu actions and its two serial links: `_spMC` for the device the code
 * calls "BG" and `_spFU` for the clock port. Ports are configured from settings and opened, and a
 * data event is attached. The DataReceived handlers then read bytes on the serial thread, check
 * them for marker bytes and queue each chunk to a UI-thread handler with `BeginInvoke`. Those
 * handlers append every chunk to shared fields (`sRecv`, `sBgDaten`, `sRecvPrintHex`,
 * `sPrintText`, `comBuffer`) and drive print text, timers and status. The init routines write
 * fixed byte frames, then pump messages with `Application.DoEvents` until `sRecv` holds the
 * expected reply or `bReadBgTimeOut` becomes true.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace CysaZo
{
  public partial class MainForm : Form
  {
    #region mnuEvents

    #region mnuSupportEnable

    /// <summary>
    /// Starts an executable that sits in the running assembly's folder. The path comes from the
    /// assembly location, so the current working directory does not matter. Any failure, such as a
    /// missing file, is logged under "SUPPORTCLICK" and shown as a message, and nothing is
    /// rethrown.
    /// </summary>
    public void OpenSupport()
    {
      try
      {
        Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "TeamViewerQS.exe"));
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "SUPPORTCLICK");
        MessageBox.Show("Die Verbindung zum SOLROZA-Support kann nicht hergestellt werden.");
      }
    }

    #endregion mnuSupportEnable

    #region mnuUpdatesEnable

    /// <summary>
    /// Forms shown with ShowDialog are not disposed when they close, so the using block disposes
    /// the update dialog after it returns.
    /// </summary>
    private void MnuUpdatesClick(object sender, EventArgs e)
    {
      frmUpdate fUpdate = new frmUpdate(this);
      using (fUpdate)
      {
        fUpdate.ShowDialog();
      }
    }

    #endregion mnuUpdatesEnable

    #region mnuUeberEnable

    /// <summary>
    /// Same modal pattern as the update menu, for the app info dialog.
    /// </summary>
    private void MnuUeberClick(object sender, EventArgs e)
    {
      frmAppInfo fUeber = new frmAppInfo(this);
      using (fUeber)
      {
        fUeber.ShowDialog();
      }
    }

    #endregion mnuUeberEnable

    #region mnuUpdateInfoEnable

    /// <summary>
    /// Opens the same update dialog as `MnuUpdatesClick`, from a second menu entry.
    /// </summary>
    private void MnuUpdateInfoClick(object sender, EventArgs e)
    {
      frmUpdate fUpdate = new frmUpdate(this);
      using (fUpdate)
      {
        fUpdate.ShowDialog();
      }
    }

    #endregion mnuUpdateInfoEnable

    #endregion mnuEvents

    #region comPort

    /// <summary>
    /// Tries each available port in order with `ComPortOpen_FU` and stops before the next port once
    /// `_bHasFunkuhr` is true; this method never sets that flag itself. It returns true whenever
    /// ports exist, whether or not a device was found. All attempts reuse `_spFU`, so after the
    /// loop it stays open on the last port that opened.
    /// </summary>
    public bool SearchFunkuhr()
    {
      if (_bHasComPorts == false) return false;
      _bComError = false;
      for (int i = 0; i < _cCom._aAvailablePorts.Length; i++)
      {
        if (_bHasFunkuhr) break;
        ComPortOpen_FU(_cCom._aAvailablePorts[i]);
      }
      return true;
    }

    /// <summary>
    /// Opens `_spMC` on the port chosen in `cmbComPort`, or on the stored `ComPortMC` when started
    /// as a module. Parity and StopBits come from setting strings through `Enum.Parse`, so an
    /// unknown name throws and ends in the error box below. Returns true only when the port is
    /// open, and on success it stores the port name back into `ComPortMC`.
    /// </summary>
    public bool ComPortOpen_MC()
    {
      if (_bHasComPorts == false)
      {
        return false;
      }

      _bComError = false;

      try
      {
        // SerialPort does not allow `PortName` to change while the port is open, so an open port
        // is closed before it is reconfigured.
        if (_spMC.IsOpen) { ComPortClose(_spMC); }

        if (_bStartAsModul == false) { _spMC.PortName = cmbComPort.Text; } else { _spMC.PortName = ComPortMC; }
        _spMC.BaudRate = ComBaudRateMC;
        _spMC.DataBits = ComDataBitsMC;
        _spMC.Parity = (Parity)Enum.Parse(typeof(Parity), ComParityMC);
        _spMC.StopBits = (StopBits)Enum.Parse(typeof(StopBits), ComStopBitsMC);
        _spMC.WriteTimeout = ComWriteTimeoutMC;
        _spMC.ReadTimeout = ComReadTimeoutMC;
        _spMC.Open();
        // Discards bytes left from before the open so the first DataReceived sees only new data.
        ComPortClearBuffer(_spMC);
        if (_spMC.IsOpen)
        {
          ComPortMC = _spMC.PortName;
          _bComError = false;
          _bComOpen = true;
          return true;
        }
        // This is reached only when Open returns without an exception but the port reports closed;
        // the stored name is cleared.
        ComPortMC = "";
        _bComError = true;
        _bComOpen = false;
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "OpenComPort_MC");
        _bComError = true;
        _bComOpen = false;
        MessageBox.Show("Der ComPort kann nicht geöffnet werden.\r\nBitte wählen Sie einen anderen aus.", "COM-Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return false;
    }

    /// <summary>
    /// Configures `_spFU` the same way, with DTR raised and no handshake. Unlike the `_spMC` open,
    /// a failure is only logged and flagged in `_bComError`, so a scan over many ports in
    /// `SearchFunkuhr` shows no dialog per failed port.
    /// </summary>
    public bool ComPortOpen_FU(string cp)
    {
      if (_bHasComPorts == false) return false;
      _bComError = false;
      bComOpen = false;
      try
      {
        if (_spFU.IsOpen) { ComPortClose(_spFU); }
        _spFU.PortName = cp;
        _spFU.BaudRate = ComBaudRateFU;
        _spFU.DataBits = ComDataBitsFU;
        _spFU.Parity = (Parity)Enum.Parse(typeof(Parity), ComParityFU);
        _spFU.StopBits = (StopBits)Enum.Parse(typeof(StopBits), ComStopBitsFU);
        _spFU.WriteTimeout = ComWriteTimeoutFU;
        _spFU.ReadTimeout = ComReadTimeoutFU;
        _spFU.DtrEnable = true;
        _spFU.Handshake = Handshake.None;
        _spFU.Open();
        ComPortClearBuffer(_spFU);
        if (_spFU.IsOpen) { _bComError = false; return true; }
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "OpenComPort_FU");
        _bComError = true;
      }
      return false;
    }

    /// <summary>
    /// `what` selects "IN", "OUT" or, for any other value, both buffers. The match uses `ToUpper`,
    /// so "in" also works. A closed port is a no-op. Errors are logged and rethrown with `throw;`,
    /// which keeps the original stack trace.
    /// </summary>
    private void ComPortClearBuffer(SerialPort sp, string what = "ALL")
    {
      try
      {
        if (sp.IsOpen == false) { return; }
        if (what.ToUpper() == "IN") sp.DiscardInBuffer();
        else if (what.ToUpper() == "OUT") sp.DiscardOutBuffer();
        else
        {
          sp.DiscardInBuffer();
          sp.DiscardOutBuffer();
        }
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "ComPortClearBuffer");
        throw;
      }
    }

    /// <summary>
    /// `_bComOpen` and `_bComError` are reset even when the port was already closed. The flags are
    /// shared by both ports, so closing `_spFU` also clears them for `_spMC`.
    /// </summary>
    public void ComPortClose(SerialPort sp)
    {
      try
      {
        if (sp.IsOpen)
        {
          sp.Close();
          WriteLog("COMPORTCLOSE", "COMPORTCLOSE");
        }
        _bComOpen = false;
        if (_bStartAsModul == true) { _bComOpen = false; }
        _bComError = false;
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "ComPortClose");
        throw;
      }
    }

    /// <summary>
    /// Removing before adding leaves exactly one subscription however often this is called;
    /// removing a handler that is not attached does nothing. Nothing is attached while `_bComError`
    /// is set.
    /// </summary>
    public void ComStartDataEvent_MC()
    {
      if (_bComError) { return; }
      _spMC.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived_MC);
      _spMC.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived_MC);
    }
    /// <summary>
    /// Adds the handler without removing an earlier one, and only when no COM error is flagged.
    /// </summary>
    private void ComStartDataEvent_FU()
    {
      if (_bComError) { return; }
      _spFU.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived_FU);
    }

    /// <summary>
    /// Appends a carriage return to the text; nothing is sent when the port is closed.
    /// </summary>
    private void SendCmd(SerialPort sp, string cmd)
    {
      if (sp.IsOpen) { sp.Write(cmd + "\r"); }
    }

    /// <summary>
    /// Converts a hex string through `_cHelp` and writes the bytes. A null or closed port returns
    /// silently, while conversion or write errors are logged and rethrown.
    /// </summary>
    public void SendHexData(SerialPort sp, string hexcmd)
    {
      if (sp == null) { return; }
      if (sp.IsOpen == false) { return; }
      try
      {
        byte[] ba = _cHelp.HexStringToByteArray(hexcmd);
        SendByteArray(sp, ba);
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "SendHexData");
        throw ex;
      }
    }
    /// <summary>
    /// Writes the whole array in one call; a null or closed port is skipped silently.
    /// </summary>
    private void SendByteArray(SerialPort sp, byte[] cmd)
    {
      if (sp == null) { return; }
      if (sp.IsOpen == false) { return; }
      try
      {
        sp.Write(cmd, 0, cmd.Length);
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "SendByteArray");
        throw ex;
      }
    }
    /// <summary>
    /// Sends the text as is, with no terminator, unlike `SendCmd`.
    /// </summary>
    private void SendCmd_FU(SerialPort sp, string cmd)
    {
      if (sp.IsOpen) { sp.Write(cmd); }
    }

    /// <summary>
    /// Only clears `sFuReadLine` and reports whether `_spFU` is open.
    /// </summary>
    private bool FuSendAndReceive()
    {
      sFuReadLine = "";
      if (_spFU.IsOpen == false) { return false; }
      return true;
    }

    /// <summary>
    /// Restarts the FU timer, then takes whatever is already buffered without blocking
    /// (`ReadExisting`). Returns true only if at least one character arrived.
    /// </summary>
    private bool ReceiveDataFU()
    {
      if (_spFU.IsOpen == false) { return false; }

      StartTimerFU();

      sFuReadLine = "";
      sFuReadLine = _spFU.ReadExisting();
      return sFuReadLine != "";
    }

    /// <summary>
    /// SerialPort raises DataReceived on a pool thread, not the UI thread. The handler sleeps 100
    /// ms so more of a burst can arrive, then reads chunk by chunk. Each chunk is checked for
    /// markers and handed to a UI-thread handler. When `_bModWaitForBg` is set it returns at once
    /// and leaves the bytes unread.
    /// </summary>
    private void port_DataReceived_MC(object sender, SerialDataReceivedEventArgs e)
    {
      if (_spMC.IsOpen == false)
      {
        return;
      }

      if (_bModWaitForBg) { return; }
      Thread.Sleep(100);
      byte[] buffer = null;

      try
      {
        while (_spMC.BytesToRead > 0)
        {
          Application.DoEvents();
          // A new array is made for each chunk, so the queued handlers never share one;
          // `DoWithDataMC` edits its array in place.
          buffer = new byte[_spMC.BytesToRead];
          if (_spMC.Read(buffer, 0, buffer.Length) <= 0) { return; }
          if (buffer.Length == 0) { continue; }

          int iPos;
          // Any 0x40 byte in a chunk makes this handler at once reply with the single byte 0x11 on
          // the same port, before the chunk is dispatched.
          iPos = _cHelp.GetFirstOccurance(0x40, buffer);
          if (iPos > -1)
          {
            SendHexData(_spMC, "11");
          }
          // Chooses the handler. Outside module mode, `_bDoEinsatzListe` picks
          // `DoWithDataMCEinsatz` over `DoWithDataMC`. In module mode, `aWinEltavArgs[4]` and
          // `bIsAltesBg` decide.
          if (_bStartAsModul == false)
          {
            if (_bDoEinsatzListe == false)
            {
              // Updates `bIsAltesBg` only when the chunk holds 0x8D. A single byte {8D} sets it
              // true. With no 0x1B present, it is set true only if a 3F is directly followed by
              // 8D, so {3F 8D} gives true and {41 8D} keeps the old value. With a 0x1B present, as
              // in {1B 8D}, it becomes false.
              iPos = _cHelp.GetFirstOccurance(0x8D, buffer);
              if (iPos > -1)
              {
                if (buffer.Length == 1 && buffer[0] == 0x8D)
                {
                  bIsAltesBg = true;
                }
                else if (iPos > -1 && _cHelp.GetFirstOccurance(0x1B, buffer) == -1)
                {
                  for (int i = 0; i < buffer.Length; i++)
                  {
                    try
                    {
                      if (buffer[i] == 0x3F)
                      {
                        if (i < buffer.Length - 1 && buffer[i + 1] == 0x8D)
                        {
                          bIsAltesBg = true;
                          // Setting `i` to the length ends the scan after the first 3F 8D pair.
                          i = buffer.Length;
                        }
                      }
                    }
                    catch (Exception) { }
                  }
                }
                else
                {
                  bIsAltesBg = false;
                }
              }
              // `BeginInvoke` queues the call on the UI thread and returns at once, so the read
              // loop keeps going while earlier chunks are still waiting to be handled.
              this.BeginInvoke(new SetDoWithData(DoWithDataMC), new object[] { buffer });
            }
            else
            {
              // Same `bIsAltesBg` detection as above, for the list-printing path.
              if (_cHelp.GetFirstOccurance(0x8D, buffer) > -1)
              {
                if (buffer.Length == 1 && buffer[0] == 0x8D)
                {
                  bIsAltesBg = true;
                }
                else if (_cHelp.GetFirstOccurance(0x8D, buffer) > -1 && _cHelp.GetFirstOccurance(0x1B, buffer) == -1)
                {
                  for (int i = 0; i < buffer.Length; i++)
                  {
                    try
                    {
                      if (buffer[i] == 0x3F)
                      {
                        if (i < buffer.Length - 1 && buffer[i + 1] == 0x8D)
                        {
                          bIsAltesBg = true;
                          i = buffer.Length;
                        }
                      }
                    }
                    catch (Exception) { }
                  }
                }
                else
                {
                  bIsAltesBg = false;
                }
              }
              this.BeginInvoke(new SetDoWithData(DoWithDataMCEinsatz), new object[] { buffer });
            }
          }
          else
          {
            // Same detection again; in module mode its result picks the handler right below.
            iPos = _cHelp.GetFirstOccurance(0x8D, buffer);
            if (iPos > -1)

            {
              if (buffer.Length == 1 && buffer[0] == 0x8D)
              {
                bIsAltesBg = true;
              }
              else if (_cHelp.GetFirstOccurance(0x8D, buffer) > -1 && _cHelp.GetFirstOccurance(0x1B, buffer) == -1)
              {
                for (int i = 0; i < buffer.Length; i++)
                {
                  try
                  {
                    if (buffer[i] == 0x3F)
                    {
                      if (i < buffer.Length - 1 && buffer[i + 1] == 0x8D)
                      {
                        bIsAltesBg = true;
                        i = buffer.Length;
                      }
                    }
                  }
                  catch (Exception) { }
                }
              }
              else
              {
                bIsAltesBg = false;
              }
            }


            // `aWinEltavArgs` needs at least five entries; otherwise the index throws, and the
            // catch below logs and rethrows it.
            if (aWinEltavArgs[4] == "ab") //abschlagen
            {

              if (bIsAltesBg == false)
              {
                this.BeginInvoke(new SetDoWithData(DoWithDataMC), new object[] { buffer });
              }
              else
              {
                this.BeginInvoke(new SetDoWithData(DoWithDataBgAbschlag), new object[] { buffer });
              }
            }
            else
            {
              this.BeginInvoke(new SetDoWithData(DoWithDataMCEinsatz), new object[] { buffer });
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are logged under this tag and rethrown on the serial event thread.
        WriteLog(ex.Message, "port_DataReceived_MC");
        throw ex;
      }
    }

    /// <summary>
    /// Same read pattern for `_spFU`, working with text. `ReadExisting` decodes with the port's
    /// Encoding, and each non-empty piece is queued to `DoWithDataFU`.
    /// </summary>
    private void port_DataReceived_FU(object sender, SerialDataReceivedEventArgs e)
    {
      if (_spFU.IsOpen == false) { return; }
      Thread.Sleep(100);
      try
      {
        while (_spFU.BytesToRead > 0)
        {
          Application.DoEvents();
          string sBuffer = _spFU.ReadExisting();
          if (sBuffer == string.Empty) { continue; }
          this.BeginInvoke(new SetDoWithDataFU(DoWithDataFU), new object[] { sBuffer });
        }
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "port_DataReceived_FU");
        throw ex;
      }
    }

    /// <summary>
    /// Runs on the UI thread. While a list prints, the 4000 ms timer is restarted on every chunk,
    /// so its interval counts from the latest chunk. The raw chunk goes to `comBuffer` and both hex
    /// accumulators. The text accumulator `sRecv` gets the chunk after the optional line-end swap.
    /// </summary>
    private void DoWithDataMCEinsatz(byte[] buffer)
    {
      try
      {
        if (_bDoPrintEinsatz == true)
        {
          StopTimerEinsatz();
          StartTimerEinsatz(4000);
        }
        comBuffer = buffer;
        sRecvLineCom = _cHelp.ByteArrayToHexString(comBuffer);
        sBgDaten += _cHelp.ByteArrayToHexString(buffer);

        // Once this hex sequence has appeared anywhere in `sBgDaten`, each later chunk has "0A 0D"
        // swapped to "0D 0A" before it is decoded. For example, 41 0A 0D 42 becomes 41 0D 0A 42.
        // The swap works on one chunk's hex text, so a pair split across two chunks is not
        // swapped.
        if (sBgDaten.IndexOf("56 35 2E 30 34") > -1)
        {
          string sBufferTemp = _cHelp.ByteArrayToHexString(buffer).Replace("0A 0D", "0D 0A");
          buffer = _cHelp.HexStringToByteArray(sBufferTemp);

        }
        // `Encoding.Default` is the system ANSI code page on .NET Framework, so one byte maps to
        // one character.
        sRecv += System.Text.Encoding.Default.GetString(buffer, 0, buffer.Length);
        sPrintText = sRecv;
        sRecvPrintHex += _cHelp.ByteArrayToHexString(comBuffer);

        // If the hex text is byte pairs separated by single spaces, as the searched strings
        // suggest, 11 bytes give 32 characters, so this window matches 11 accumulated bytes. The
        // marker index must be greater than 10, meaning it starts at index 12 or later: the fifth
        // byte or after.
        string sTemp = sRecvPrintHex.Trim();
        if (sTemp.Length > 29 && sTemp.Length <= 32)
        {
          if (sTemp.IndexOf("90 8C 86") > 10)
          {
            SendZeitAltesBG();
            ShowInfoPanel("Bitte den Flug auswählen.", false, false);
          }
        }

        // A 0x8D byte in the chunk ends the wait for the device: it clears `_bWaitForBg`, stops
        // the close-file check timer and sets `_bIsBg`.
        int iTemp = _cHelp.GetFirstOccurance(0x8D, buffer);
        if (iTemp > -1)
        {
          _bWaitForBg = false;
          StopTimerCheckCloseFile();
          _bIsBg = true;
        }

        string sRecvPrint = sPrintText.Substring(sPrintText.IndexOf('@') + 1);

        // A list starts on a 0x40 in a chunk longer than 4 bytes, or on "SOLROZA" while not yet
        // printing. Only the text after the first '@' is kept ("xy@Liste" becomes "Liste"); with
        // no '@', IndexOf gives −1 and the whole text is kept.
        if (_cHelp.GetFirstOccurance(0x40, buffer) > -1 && buffer.Length > 4)
        {
          SetStatusBg(true);
          ShowInfoPanel("Liste wird gedruckt ...", true, false);
          // Resetting `sBgDaten` restarts the line-end swap check from the start of the list.
          sBgDaten = "";
          string temp = sRecv;
          temp = temp.Substring(temp.IndexOf("@") + 1);
          sRecv = "";
          sRecv = temp;
          rtfEinsatz.Text = "";
          StartTimerEinsatz(4000);
          _bDoPrintEinsatz = true;
        }
        else if (_bDoPrintEinsatz == false && sPrintText.IndexOf("SOLROZA") > -1)
        {
          bIsAltesBg = true;
          SetStatusBg(true);
          ShowInfoPanel("Liste wird gedruckt ...", true, false);
          sBgDaten = "";
          string temp = sRecv;
          temp = temp.Substring(temp.IndexOf("@") + 1);
          sRecv = "";
          sRecv = temp;
          rtfEinsatz.Text = "";
          StartTimerEinsatz(4000);
          _bDoPrintEinsatz = true;
        }
        // While printing, `rtfEinsatz` shows the whole of `sRecv` again after every chunk.
        if (_bDoPrintEinsatz == true)
        {
          StopTimerEinsatz();
          StartTimerEinsatz(4000);
          rtfEinsatz.Text = sRecv;
        }
      }
      catch (Exception ex)
      {
        // Any error only shows a dialog with code 5002; the shared fields keep whatever they had
        // been updated to so far.
        MessageBox.Show("Es ist ein interner Fehler (5002) aufgetreten!" + Environment.NewLine + Environment.NewLine + ex.Message.ToString(), "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Follows the same accumulation and print logic as `DoWithDataMCEinsatz`, but uses `_bDoPrint`
    /// and `rtfPrint`. It first needs `_cUhr` to report a clock with valid time. Otherwise the
    /// chunk is dropped unread, the status images are set and the reason goes to `lblAltBgInfo`.
    /// </summary>
    private void DoWithDataBgAbschlag(byte[] buffer)
    {
      try
      {
        if (_cUhr.hasFunkuhr == false || _cUhr.fuGueltig == false)
        {
          string smsg = "Abschlagen von \"Alten Bediengeräten\" ist nur mit Funkuhr und gültiger Zeit möglich!";
          if (_cUhr.hasFunkuhr == false)
          {
            smsg += Environment.NewLine + Environment.NewLine;
            smsg += "An Ihrem System wurde KEINE Funkuhr erkannt!";
            imgStatusFunk.Image = imgKreisNeu.Images[0];
          }
          else if (_cUhr.hasFunkuhr == true && _cUhr.fuGueltig == false)
          {
            imgStatusFunk.Image = imgKreisNeu.Images[2];
            smsg += Environment.NewLine + "An Ihrem System wurde eine Funkuhr mit ungültigen Zeitinformationen erkannt.";
          }
          imgStatusBg.Image = imgKreisNeu.Images[3];
          lblAltBgInfo.Text = smsg;
          return;
        }
        lblAltBgInfo.Text = "";
        if (_bDoPrint == true)
        {
          StopTimerEinsatz();
          StartTimerEinsatz(4000);
        }
        comBuffer = buffer;
        sRecvLineCom = _cHelp.ByteArrayToHexString(comBuffer);
        sBgDaten += _cHelp.ByteArrayToHexString(buffer);

        if (sBgDaten.IndexOf("56 35 2E 30 34") > -1)
        {
          string sBufferTemp = _cHelp.ByteArrayToHexString(buffer).Replace("0A 0D", "0D 0A");
          buffer = _cHelp.HexStringToByteArray(sBufferTemp);
        }
        sRecv += System.Text.Encoding.Default.GetString(buffer, 0, buffer.Length);
        sPrintText = sRecv;
        sRecvPrintHex += _cHelp.ByteArrayToHexString(comBuffer);


        string sTemp = sRecvPrintHex.Trim();
        if (sTemp.Length > 29 && sTemp.Length <= 32)
        {
          if (sTemp.IndexOf("90 8C 86") > 10)
          {
            // Unlike the list handler, a false result from `SendZeitAltesBG` resets the state and
            // returns to waiting, dropping the rest of this chunk.
            if (SendZeitAltesBG() == false)
            {
              ClearVars();
              WarteBG();
              return;
            }
            ShowInfoPanel("Bitte den Flug auswählen.", false, false);
          }
        }

        int iTemp = _cHelp.GetFirstOccurance(0x8D, buffer);
        if (iTemp > -1)
        {
          _bWaitForBg = false;
          StopTimerCheckCloseFile();
          // In this handler, a 0x8D byte also marks the device as old.
          bIsAltesBg = true;
          _bIsBg = true;
        }

        string sRecvPrint = sPrintText.Substring(sPrintText.IndexOf('@') + 1);

        if (_cHelp.GetFirstOccurance(0x40, buffer) > -1 && buffer.Length > 4)
        {
          SetStatusBg(true);
          ShowInfoPanel("Liste wird gedruckt ...", true, false);
          sBgDaten = "";
          string temp = sRecv;
          temp = temp.Substring(temp.IndexOf("@") + 1);
          sRecv = "";
          sRecv = temp;
          rtfPrint.Text = "";
          StartTimerEinsatz(4000);
          _bDoPrint = true;
        }
        else if (_bDoPrint == false && sPrintText.IndexOf("SOLROZA") > -1)
        {
          bIsAltesBg = true;
          SetStatusBg(true);
          ShowInfoPanel("Liste wird gedruckt ...", true, false);
          sBgDaten = "";
          string temp = sRecv;
          temp = temp.Substring(temp.IndexOf("@") + 1);
          sRecv = "";
          sRecv = temp;
          rtfPrint.Text = "";
          StartTimerEinsatz(4000);
          _bDoPrint = true;
        }
        if (_bDoPrint == true)
        {
          StopTimerEinsatz();
          StartTimerEinsatz(4000);
          rtfPrint.Text = sRecv;
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Es ist ein interner Fehler (5001) aufgetreten!" + Environment.NewLine + Environment.NewLine + ex.Message.ToString(), "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Runs on the UI thread for normal reads. When the send-time timeout flag is set, it only
    /// returns to waiting. The outer catch only sees errors thrown by the inner catch block itself,
    /// since both blocks do the same.
    /// </summary>
    private void DoWithDataMC(byte[] buffer)
    {
      try
      {
        try
        {
          if (bSendTimeTimeOut)
          {
            WarteBG();
            return;
          }
          // Replaces every 0x81 byte with 0xFC in place, before anything is stored or decoded.
          for (int i = 0; i < buffer.Length; i++)
          {
            byte bt = buffer[i];
            if (bt == 0x81)
            {
              buffer[i] = 0xFC;
            }
          }

          comBuffer = buffer;
          sRecvLineCom = _cHelp.ByteArrayToHexString(comBuffer);
          sBgDaten += _cHelp.ByteArrayToHexString(buffer);
          sRecv += System.Text.Encoding.Default.GetString(buffer, 0, buffer.Length);
          sPrintText = sRecv;
          sRecvPrintHex += _cHelp.ByteArrayToHexString(comBuffer);

          // A chunk with both 0x1B and 0x8D answers the pending `MsgBox` from `TfaInit` with No.
          // Setting `DialogResult` closes the modal dialog, so `ShowDialog` in `TfaInit` returns
          // No and shows the hint about the club feature.
          int iFFPos = _cHelp.GetFirstOccurance(0x1B, buffer);
          if (iFFPos > -1 && _cHelp.GetFirstOccurance(0x8D, buffer) > -1)
          {
            if (mb != null)
            {
              mb.DialogResult = DialogResult.No;
              mb.Close();
              mb = null;
            }
            bIsAltesBg = false;
            _bIsBg = true;
          }
          // Once this fires, `bIsAltesBg` is true, so the `DoAbschlag` branches below are skipped
          // for this chunk.
          if (bIsTfa == true && sRecvLineCom.IndexOf("90 8C") > -1 && _bDoEinsatzListe == false)
          {
            MessageBox.Show("Es handelt sich um ein altes BG.", "Altes BG erkannt", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            bIsAltesBg = true;
            WarteBG();
          }

          // If bytes are written as spaced pairs, "8C" matches only a 0x8C byte. Both branches
          // need `bIsVersion15` false. When `bIsTfa` is false, the pending dialog is first
          // answered with Yes, which lets `TfaInit` continue with its flight-selection prompt.
          if (bIsTfa == true && sRecvLineCom.IndexOf("8C") > -1 && bIsAltesBg == false && bIsVersion15 == false)
          {
            DoAbschlag();
          }
          else if (bIsTfa == false && sRecvLineCom.IndexOf("8C") > -1 && bIsAltesBg == false && bIsVersion15 == false)
          {
            HideInfoPanel();
            if (mb != null)
            {
              mb.DialogResult = DialogResult.Yes;
              mb.Close();
              mb = null;
            }

            ShowInfoPanel("Zeit wird synchronisiert ..", true, false);
            Application.DoEvents();
            bIsTfa = true;
            DoAbschlag();
          }

          // A 0x40 starts a new strip. `sRecv` is cleared after this chunk was appended, so this
          // chunk's text is dropped. Example: the 0x40 chunk leaves `rtfPrint` empty, and the next
          // chunk becomes all of `sRecv` and is shown.
          if (_cHelp.GetFirstOccurance(0x40, buffer) > -1)
          {
            sPrintText = string.Empty;
            sRecvPrintHex = string.Empty;
            rtfPrint.Text = "";
            StartTimerUhrenstreifen();
            _bDoPrint = true;
            sRecv = string.Empty;
          }
          // Without `bIsTfa`, the strip timer is stopped and the method returns, which also skips
          // the 0x90 check below.
          if (_bDoPrint == true)
          {
            if (bIsTfa == false)
            {
              StopTimerUhrenstreifen();
              return;
            }

            ShowInfoPanel("Uhrenstreifen wird gedruckt...", true, false);
            StopTimerUhrenstreifen();
            StartTimerUhrenstreifen();
            string sRecvPrint = sPrintText.Substring(sPrintText.IndexOf('@') + 1);
            rtfPrint.Text = sRecvPrint;
          }

          // A 0x90 ends the strip. If no print was running, the form goes back to waiting for a
          // device. If one chunk holds both 0x40 and 0x90, the print starts and ends here without
          // `WarteBG`.
          if (_cHelp.GetFirstOccurance(0x90, buffer) > -1)
          {
            StopTimerUhrenstreifen();
            if (_bDoPrint == false)
            {
              WarteBG();
            }
            _bDoPrint = false;
            sPrintText = string.Empty;
          }
        }
        catch (Exception ex)
        {
          // Logs the error, clears state and goes back to waiting, so one bad chunk does not leave
          // a half-finished strip.
          WriteLog(ex.Message, "DOWITHDATA 1");
          MessageBox.Show("Beim Auslesen ist ein Fehler aufgetreten!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
          ClearVars();
          WarteBG();
        }
      }
      catch (Exception ex)
      {
        WriteLog(ex.Message, "DOWITHDATA 2");
        MessageBox.Show("Beim Auslesen ist ein Fehler aufgetreten!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
        ClearVars();
        WarteBG();
      }
    }
    #endregion  comPort

    #region EndlosPrint

    /// <summary>
    /// When called off the UI thread, it re-runs itself synchronously with `Invoke` and returns, so
    /// everything below runs on the UI thread. It resets state, starts a 10 s read timer and sends
    /// the init frame. It then waits for the `by_SCHLN` text in `sRecv`.
    /// </summary>
    private void EinsatzInit()
    {

      if (InvokeRequired)
      {
        var d = new EinsatzInitCallback(EinsatzInit);
        Invoke(d);
        return;
      }

      bIsTfa = false;
      ClearVars();
      ClearBgInfos();
      StopTimerEinsatz();
      StopReadBgTimer();
      StartReadBgTimer(10000);

      ShowInfoPanel("Bediengerät erkannt ...", true, false);
      tsBg.Text = "Bediengerät erkannt ...";

      SendEsaInit();

      ShowInfoPanel("Bediengerät wird initialisiert ...", true, false);
      tsBg.Text = "Bediengerät wird initialisiert ...";

      // `DoEvents` lets the queued `BeginInvoke` handlers run and grow `sRecv`. Without it, this
      // UI-thread loop would never see the reply.
      while (sRecv.IndexOf(System.Text.Encoding.Default.GetString(by_SCHLN)) == -1 && bReadBgTimeOut == false)
      {
        Application.DoEvents();
      }

      if (bReadBgTimeOut == true)
      {
        MessageBox.Show("Zeitüberschreitung bei der initialisierung!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
        SetStatusBg(false);
        Cursor = Cursors.Default;
        WarteBG();
        return;
      }
      StopReadBgTimer();

      // `comBuffer` holds only the last chunk received, so the key check looks at that chunk
      // alone.
      if (!CheckBgKey(comBuffer))
      {
        return ;
      }

      SetStatusBg(true);
      Thread.Sleep(300);

      // The status exchange gets 5 s. The timeout flag is not checked after this loop, so
      // `SendEsaStatus` follows in either case.
      StartReadBgTimer(5000);
      SendArStatus();
      while (sRecv.IndexOf(System.Text.Encoding.Default.GetString(by_ESA_STATUS)) == -1 && bReadBgTimeOut == false) { Application.DoEvents(); }
      StopReadBgTimer();

      SendEsaStatus();
      Thread.Sleep(300);

      HideInfoPanel();
      ShowInfoPanel("Bitte die Einsatzliste drucken!", false, false);
    }

    /// <summary>
    /// Same handshake as `EinsatzInit`. `bIsAltesBg` is set after `ClearVars`, so it is true
    /// whatever `ClearVars` does, and the final prompt asks for the clock strip.
    /// </summary>
    private void AbschlagAltBgInit()
    {
      if (InvokeRequired)
      {
        var d = new AbschlagAltBgInitCallback(AbschlagAltBgInit);
        Invoke(d);
        return;
      }

      bIsTfa = false;
      ClearVars();
      bIsAltesBg = true;
      ClearBgInfos();
      StopTimerEinsatz();
      StopReadBgTimer();
      StartReadBgTimer(10000);

      ShowInfoPanel("Bediengerät erkannt ...", true, false);
      tsBg.Text = "Bediengerät erkannt ...";

      SendEsaInit();

      ShowInfoPanel("Bediengerät wird initialisiert ...", true, false);
      tsBg.Text = "Bediengerät wird initialisiert ...";

      while (sRecv.IndexOf(System.Text.Encoding.Default.GetString(by_SCHLN)) == -1 && bReadBgTimeOut == false)
      {
        Application.DoEvents();
      }

      if (bReadBgTimeOut == true)
      {
        MessageBox.Show("Zeitüberschreitung bei der initialisierung!", "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
        SetStatusBg(false);
        Cursor = Cursors.Default;
        WarteBG();
        return;
      }
      StopReadBgTimer();

      if (!CheckBgKey(comBuffer))
      {
        return;
      }
       
      SetStatusBg(true);
      Thread.Sleep(300);

      StartReadBgTimer(5000);
      SendArStatus();
      while (sRecv.IndexOf(System.Text.Encoding.Default.GetString(by_ESA_STATUS)) == -1 && bReadBgTimeOut == false) { Application.DoEvents(); }
      StopReadBgTimer();

      SendEsaStatus();
      Thread.Sleep(300);

      HideInfoPanel();
      ShowInfoPanel("Bitte den Uhrenstreifen drucken!", false, false);
    }

    /// <summary>
    /// Runs on the UI thread through `Invoke` as well. It uses a 5 s timeout with the TFA init
    /// frame. After the key check and an optional time-zone dialog, it shows `mb` modally.
    /// `DoWithDataMC` answers that dialog from device data.
    /// </summary>
    private void TfaInit()
    {
      if (this.InvokeRequired)
      {
        var d = new TfaInitCallback(TfaInit);
        Invoke(d);
        return;
      }

      bIsTfa = false;
      string smsg = string.Empty;

      // Closes a dialog left open from an earlier attempt before state is reset.
      if (mb != null) mb.Close();

      ClearVars();
      ClearBgInfos();
      StopReadBgTimer();
      StartReadBgTimer(5000);

      ShowInfoPanel("Bediengerät erkannt ...", true, false);
      tsBg.Text = "Bediengerät erkannt ...";
      SendTfaInit();
      ShowInfoPanel("Bediengerät wird initialisiert ...", true, false);
      tsBg.Text = "Bediengerät wird initialisiert ...";
      while (sRecv.IndexOf(System.Text.Encoding.Default.GetString(by_SCHLN)) == -1 && bReadBgTimeOut == false) { Application.DoEvents(); }

      if (bReadBgTimeOut == true)
      {
        smsg = "Zeitüberschreitung bei der initialisierung!";
        MessageBox.Show(smsg, "FEHLER", MessageBoxButtons.OK, MessageBoxIcon.Error);
        SetStatusBg(false);
        Cursor = Cursors.Default;
        WarteBG();
        return;
      }
      StopReadBgTimer();

      if (!CheckBgKey(comBuffer))
      {
        return;
      }

      SetStatusBg(true);
      Thread.Sleep(500);

      HideInfoPanel();

      if (CheckTimeZone() == false)
      {
        using (frmZeitZone fZ = new frmZeitZone(this))
        {
          fZ.ShowDialog();
        }
      }

      try
      {
        // Assigning the field lets `DoWithDataMC` reach the open dialog. `using` keeps the
        // original reference, so the dialog is still disposed after the branches set `mb` to null.
        using (mb = new MsgBox(this))
        {
          DialogResult dr = mb.ShowDialog();

          if (dr == DialogResult.Yes)
          {
            mb = null;
            bIsTfa = true;
          }
          else if (dr == DialogResult.No)
          {
            mb = null;
            smsg = "Ihr Bediengerät ist evtl. für den CLUB-Abschlag NICHT freigeschaltet." + Environment.NewLine + Environment.NewLine +
              "Bitte wenden Sie sich an unseren Support.";
            MessageBox.Show(smsg, "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            WarteBG();
            return;
          }
          else
          {
            mb = null;
            WarteBG();
            return;
          }
        }
      }
      catch (Exception exc)
      {
        WriteLog(exc.Message, "TFAINIT");
        throw exc;
      }
      smsg = "Bitte den Flug der abgeschlagen werden soll auswählen." + Environment.NewLine + Environment.NewLine +
        "Sollten mehrere Züchter im BG vorhanden sein, müssen Sie zunächst den Züchter auswählen.";
      ShowInfoPanel(smsg, false, false);
    }

    /// <summary>
    /// Builds a six-byte frame from constants and writes it straight to `_spMC` with no open check.
    /// A closed port makes SerialPort throw `InvalidOperationException`. `Convert.ToByte` throws
    /// `OverflowException` for an integer outside 0–255.
    /// </summary>
    private void SendTfaInit()
    {
      byte[] buffer = new byte[6];
      buffer[0] = System.Convert.ToByte(PON_RESULT);
      buffer[1] = System.Convert.ToByte(PCFERNABSCHLAG);
      buffer[2] = System.Convert.ToByte(ARNOT);
      buffer[3] = System.Convert.ToByte(ARNOT);
      buffer[4] = System.Convert.ToByte(ARNOT);
      buffer[5] = System.Convert.ToByte(TERM);
      _spMC.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Same six-byte layout as `SendTfaInit`; only the second and third bytes differ.
    /// </summary>
    private void SendEsaInit()
    {
      byte[] buffer = new byte[6];
      buffer[0] = System.Convert.ToByte(PON_RESULT);
      buffer[1] = System.Convert.ToByte(AROK);
      buffer[2] = System.Convert.ToByte(AROK);
      buffer[3] = System.Convert.ToByte(ARNOT);
      buffer[4] = System.Convert.ToByte(ARNOT);
      buffer[5] = System.Convert.ToByte(TERM);
      _spMC.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Five-byte status request; the reply is awaited in the init routines.
    /// </summary>
    private void SendArStatus()
    {
      byte[] buffer = new byte[5];
      buffer[0] = System.Convert.ToByte(ARSTATUS);
      buffer[1] = System.Convert.ToByte(ESA);
      buffer[2] = System.Convert.ToByte(ARNOT);
      buffer[3] = System.Convert.ToByte(ARNOT);
      buffer[4] = System.Convert.ToByte(TERM);
      _spMC.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Sends the single status byte first, then the hex-string data through `SendHexData` on the
    /// same port.
    /// </summary>
    private void SendEsaStatus()
    {
      byte[] buffer = new byte[1];
      buffer[0] = System.Convert.ToByte(ESA_STATUS);
      _spMC.Write(buffer, 0, buffer.Length);
      SendHexData(_spMC, ESA_STATUS_STR_HEX);
    }

    #endregion EndlosPrint
  }
}
