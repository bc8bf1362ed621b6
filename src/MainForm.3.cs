/*
 * Sets up the main window at startup, restores and saves its settings, and tears it down on close.
 * Paths come first: CreatePfadIni sets _APPPATH and _INIPATH, IniDataRead needs _INIPATH and fills
 * _PATH2WDSEL, and CreatePfade builds the yearly data folders from _PATH2WDSEL. SetForm then fills
 * labels, COM port and printer lists and menus from those fields, while SetFormAsModul switches to
 * a small always-on-top layout instead. CheckSystemZeit can set the Windows clock from the radio
 * clock. Closing releases both serial ports before ending processes, and the menu handlers open
 * folders or modal dialogs.
 */
namespace CysaZo {
    using System;
    using System.Windows.Forms;
    using System.IO.Ports;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Windows.Forms.DataVisualization.Charting;
    using PdfSharp.Pdf;
    using PdfSharp.Pdf.IO;
    using PdfSharp.Drawing;
    using System.Management;
    using System.Threading;

    public partial class MainForm : Form
    {

		#region Application Events
		
		/// <summary>
		/// Asks every process named CysaZo to close its main window, waits half a second, then
		/// kills each one from the same array. Any exception, such as Kill on a process that has
		/// already exited, ends the whole attempt and is swallowed.
		/// </summary>
		private void TerminateProcess()
		{
			try {
				Process[] p = Process.GetProcessesByName(@"CysaZo");
				foreach (Process pp in p) {
					pp.CloseMainWindow();
				}
				// Gives the processes time to shut down after CloseMainWindow before Kill is used.
				Thread.Sleep(500);
				foreach (Process ppc in p) {
					ppc.Kill();
				}
			}
			catch {
			}
			
		}
		
		/// <summary>
		/// Closes whichever of the two serial ports (_spMC, _spFU) is open and clears both fields,
		/// then calls TerminateProcess. The ports are released before any process is killed, and
		/// any error is ignored so closing always goes on.
		/// </summary>
		void MainFormFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			
			// Portcheck
			try {
				if (_spMC != null) {
					if (_spMC.IsOpen) {
						ComPortClose(_spMC);
					}
					// Cleared whether or not the port was open, so later null checks treat it as
					// gone.
					_spMC = null;
				}
				if (_spFU != null) {
					if (_spFU.IsOpen) {
						ComPortClose(_spFU);
					}
					_spFU = null;
				}
				
				// processes beenden
				TerminateProcess();
			}
			catch (Exception) {
			}
			
		}
		
		/// <summary>
		/// Centres pnlMain horizontally at a fixed top of 131: with a 1000 px wide client area and
		/// a 400 px panel, x = 500 - 200 = 300. pnlAktInfo is recentred both ways.
		/// </summary>
		void MainFormSizeChanged(object sender, System.EventArgs e)
		{
			pnlMain.Location = new Point(this.ClientSize.Width / 2 - this.pnlMain.Size.Width / 2, 131);
			SetPanelToCenter(pnlAktInfo);
		}
		
		#endregion
	
		#region Initialisationen


		/// <summary>
		/// Centres the panel in the client area, for example (800 - 300) / 2 = 250 across. With
		/// Anchor None the panel keeps its relative place when the form is resized, and
		/// BringToFront keeps it above overlapping controls.
		/// </summary>
		private void SetPanelToCenter(Panel pnl)
		{
			pnl.Location = new Point(this.ClientSize.Width / 2 - pnl.Size.Width / 2, this.ClientSize.Height / 2 - pnl.Size.Height / 2);
			pnl.Anchor = AnchorStyles.None;
			pnl.BringToFront();
		}
		
		/// <summary>
		/// Turns the main window into a compact 455 x 300 topmost tool window and hides the menu,
		/// status strip and help label. pnlMod and pnlModNew fill the whole client area, and the
		/// status images and labels are reset to their "checking" state. Refresh repaints at once,
		/// before any slower work that follows.
		/// </summary>
		private void SetFormAsModul()
		{
			this.TopMost = true;
			this.MinimumSize = new Size(455, 300);
			this.Size = new Size(455, 300);
			
			this.WindowState = FormWindowState.Normal;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			
			// Places the window in the top-right corner of the primary screen: with a working area
			// 1920 wide, x = 1920 - 455 - 10 = 1455, and y is 20 below the working area's top.
			int xPos = Screen.PrimaryScreen.WorkingArea.Width - this.Width - 10;
			int yPos = Screen.PrimaryScreen.WorkingArea.Top + 20;
			this.Location = new Point(xPos, yPos);
			
			lblModHilfe.Visible = false;
			menuStrip1.Visible = false;
			statusStrip1.Visible = false;
			pnlMod.BackColor = colorSolroza;
			pnlMod.Location = new Point(0,0);
			pnlMod.BringToFront();
			pnlMod.Dock = DockStyle.Fill;
			pnlMod.Visible = true;
			
			pnlModNew.Visible = true;
			pnlModNew.BackColor = colorSolroza;
			pnlModNew.Location = new Point(0,0);
			pnlModNew.BringToFront();
			pnlModNew.Dock = DockStyle.Fill;
			pnlModNew.Visible = true;
			
			imgStatusFunk.Image = imgKreisNeu.Images[0];
			imgStatusMc.Image = imgKreisNeu.Images[5];
			imgStatusBg.Image = imgKreisNeu.Images[3];
			imgStatusCom.Image = imgKreisNeu.Images[7];
			
			lblModInfo.BackColor = colorSolroza;
			// The argument array is indexed only when _bStartAsModul is true, because && stops
			// first; its fifth entry "ab" picks the text about Abschläge instead of the one about
			// printing.
			if (_bStartAsModul && aWinEltavArgs[4] == "ab") {
				lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet.\r\nSie können keine Abschläge durchführen!";
			} else {
				lblModInfo.Text = "Es wurde keine Serielle Schnittstelle (COM) geöffnet.\r\nSie können keine Liste drucken!";
			}
			lblModVerInfo.Text = string.Format("Version: {0} Build:{1}", _cGAI._asVersion, _cGAI._asBuildNr);
			
			this.mnuComUndDruck.Visible = true;
			this.mnuHilfeShow.Visible = false;
			this.mnuHilfeOnline.Visible = false;
			this.mnuSepEinsatzUebersicht.Visible = false;
			this.mnuEinsatzUebersicht.Visible = false;
			
			
			lblModCom.Text = "System wird überprüft ...";
			lblModBg.Text = "";
			
			pbCom.Image = imgKreis.Images[3];
			pbNet.Image = imgKreis.Images[6];
			pbMc.Image = imgKreis.Images[15];
			
			lblAltBgInfo.Text = "";
			
			pBarMod.Visible = false;
			
			this.Refresh();
			
		}
		
		/// <summary>
		/// Prepares the full, non-module layout: it hides the module panel, sets the title, version
		/// and colour labels and the menu visibility, and loads the COM port, radio clock and
		/// printer settings into their controls. It then sets the online flag, loads the overview
		/// and list data, and checks fonts last.
		/// </summary>
		private void SetForm()
		{
			
			this.button1.Visible			= false;
			this.txtServerReply.Visible		= false;
			this.pnlModNew.Visible			= false;
			
			// The title shows "ONLINE" only when _bNetError is false; the same flag sets
			// _bIsOnline further down.
			string onOff = "OFFLINE";
			if (!_bNetError) {
				onOff = "ONLINE";
			}
 			this.Text 					= string.Format("{0} .::. ({1}-Version)", _cGAI._asProduct, onOff);
			this.lblVersion.Text 		= string.Format("Version: {0}", _cGAI._asVersion);
			this.lblBuild.Text 			= _cGAI._asBuildNr;
			this.lblLogo.Text 			= _cGAI._asProduct;
			this.lblFuStatus.Text 		= "";

			this.lblLogo.ForeColor 		= colorSolroza;
			this.lblVersion.ForeColor 	= colorSolroza;
			this.lblBuild.ForeColor 	= colorSolroza;
			this.lblModul.ForeColor 	= colorSolroza;
			
			this.lblModul.Visible 		= false;
			
			this.pnlFunkUhrInfo.BackColor = this.colorSolroza;
			
			this.pnlAktInfo.BackColor 	= this.colorSolroza;
			this.pnlAktInfo.Visible		= false;

			this.gbEinsatz.Location 	= new Point(321, 14);
			this.gbEinsatz.Visible		= false;
			this.gbUebersicht.Visible	= true;
			this.pnlMcInfo.Visible		= false;
			
			this.gbFlugInfo.Visible		= false;
			
			if (bCreateFlugOrdner) {
				this.gbFlugInfo.Visible		= true;
			}
			
			mnuUeber.Text				= "Über " + _cGAI._asProduct;
			mnuOptionen.Visible			= false;
			mnuCom.Visible				= false;
			mnuDruck.Visible			= false;
			mnuMail.Visible				= false;

			mnuComUndDruck.Visible		= false;
			if (_bHasUpdates) {
				mnuUpdateInfo.Visible 		= true;
			} else {
				mnuUpdateInfo.Visible 		= false;
			}

			mnuHilfeShow.Visible		= false;
			mnuHilfeOnline.Visible		= false;
			
			mnuSepEinsatzUebersicht.Visible	= false;
			mnuEinsatzUebersicht.Visible	= false;
			
			rbAbschlag.Checked			= true;
			
			_bDoEinsatzListe			= false;

			
			// iTimerEinsatz is stored in thousandths of the shown value: 6000 / 1000 = 6. If the
			// result is outside the NumericUpDown's range, setting Value throws, and the catch
			// puts in 6.
			int einsatzvorbereitungZeit = (iTimerEinsatz / 1000);
			try {
				numEinTimeOut.Value					= einsatzvorbereitungZeit;
			}
			catch (Exception) {
				numEinTimeOut.Value					= 6; // default 6 minuten einsatzvorbereitungszeit
			}

			SetComport(); // combobox wird vor dem checkdevices geladen ... wird vom event überschrieben

			if (bAdapterMitFunkuhr ) {
				this.rbMitFU.Checked 				= true;
			} else {
				this.rbOhneFU.Checked 				= true;
			}
			SetFunkuhrStatus();
			
			SetPrinter();
			
			// The Open button stays disabled when no Abschlag is allowed, even though SetComport
			// above may have enabled it.
			if (!_bCanDoAbschlag) {
				btnOpenPort.Enabled = false;
			}
			
			btnOpenPort.BackColor = System.Drawing.Color.LimeGreen;
			
			if (_bNetError) {
				_bIsOnline = false;
			} else {
				_bIsOnline = true;
			}
			
			// These run after the online flag is set, so they can use _bIsOnline.
			LoadUebersicht();
			LoadVereine();
			LoadEinsatzTage();
			LoadEinsatzUebersicht();

			ClearBgInfos();
			ShowPnlMcInfo(false);
			
			CheckFonts();
		}
		
		/// <summary>
		/// fix: Fehler mit der Schriftart Courier New
		/// pruefen wird auf vorhandene Schriftart
		/// falls nicht, Schriftarten geholt und letzelement zugewiesen
		/// </summary>
		private void CheckFonts()
		{
			string aktFont = "Courier New";
			FontStyle aktStyle = FontStyle.Regular;
			// The current size is kept so the replacement font is given to both rich text boxes at
			// the size rtfPrint already had.
			float rtfPrintSize = rtfPrint.Font.Size;
			bool bFontFound = false;
			
			if (!_cHelp.CheckFontExists(aktFont, aktStyle)) {
				// Candidates are tried in array order and the first installed one is used for both
				// boxes; the warning below appears only if none is found.
				for (int i = 0; i < rtfFonts.Length; i++) {
					if (_cHelp.CheckFontExists(rtfFonts[i], aktStyle)) {
						rtfPrint.Font = new Font(rtfFonts[i], rtfPrintSize, FontStyle.Regular);
						rtfEinsatz.Font = new Font(rtfFonts[i], rtfPrintSize, FontStyle.Regular);
						bFontFound = true;
						break;
					}
				}
			} else {
				bFontFound = true;
			}
			if (!bFontFound) {
				string s1 = "Eine erforderliche Schriftart ist auf Ihrem System nicht vorhanden!" + Environment.NewLine;
				string s2 = "Der Uhrenstreifen kann nicht richtig dargestellt werden!";
				string s3 = Environment.NewLine + Environment.NewLine;
				string s4 = "Bitte wenden Sie sich an unseren Support!";
				string msg = s1 + s2 + s3 + s4;

				MessageBox.Show(msg, "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// Switches the area at the right of the form between the overview group and the MC info
		/// panel, which take the same place. Hiding the info panel also calls WarteBG when the MC
		/// serial port is open, and returns right after.
		/// </summary>
		private void ShowPnlMcInfo(bool bShow = true)
		{
			if (!bShow) {
				this.pnlMcInfo.Visible		= false;
				this.gbUebersicht.Location	= new Point(321, 14);
				this.gbUebersicht.Visible	= true;
				
				if (_spMC != null && _spMC.IsOpen) {
					WarteBG();
					return;
				}
			} else {
				this.gbUebersicht.Visible	= false;
				this.pnlMcInfo.Location		= new Point(321, 3);
				this.pnlMcInfo.Visible		= true;
			}
		}
		
		private void ClearBgInfos()
		{
			lblMcAbschlagGps.Text = "";
			lblMcAbschlagSolroza.Text = "";
			lblMcAnschlag.Text = "";
			lblMcAnzZo.Text = "";
			lblMcSerNo.Text = "";
			lblMcUhrDiff.Text = "";
			lblMcVersion.Text = "";
			lblMcZName.Text = "";
			lblMcZNr.Text = "";
		}

		/// <summary>
		/// Shows whether the radio clock was found. If it is missing, the label turns red and it
		/// and the info picture are disabled. If it is found, the label names its port, for example
		/// "ERKANNT (COM3) - UNGÜLTIG" in red or "ERKANNT (COM3)" in green once fuGueltig is set.
		/// </summary>
		private void SetFunkuhrStatus()
		{
			if (!_cUhr.hasFunkuhr) {
				this.pbFunkuhrInfo.Enabled	= false;
				this.lblFuStatus.ForeColor 	= System.Drawing.Color.Red;
				this.lblFuStatus.Text 		= "NICHT ERKANNT!";
				this.lblFuStatus.Enabled 	= false;
				this.l_FuStatus.Enabled 	= false;
				return;
			}

			pbFunkuhrInfo.Enabled	= true;
			this.lblFuStatus.ForeColor 	= System.Drawing.Color.Red;
			string info = " - UNGÜLTIG";
			if (_cUhr.fuGueltig) {
				this.lblFuStatus.ForeColor	= System.Drawing.Color.Green;
				info = "";
			}
			this.lblFuStatus.Text 		= string.Format("{0} ({1}){2}", "ERKANNT", _cUhr.comPortFunkuhr, info);
			this.lblFuStatus.Enabled 	= true;
			
			this.l_FuStatus.Enabled 	= true;
		}

		/// <summary>
		/// Makes the button and status bar match _bComOpen: when open, the button reads "Schließen"
		/// in red and port refresh is blocked; when closed, it reads "Öffnen" in green and refresh
		/// is possible.
		/// </summary>
		private void SetComportStatus()
		{
			if (_bComOpen) {
				btnOpenPort.Text = "Schließen";
				btnOpenPort.BackColor = System.Drawing.Color.Red;
				pbPortRefresh.Enabled = false;
				
				tsCom.ForeColor = System.Drawing.Color.Green;
				tsCom.Text = string.Format("COM-Port ({0}) geöffnet", ComPortMC);
			} else {
				btnOpenPort.Text = "Öffnen";
				btnOpenPort.BackColor = System.Drawing.Color.LimeGreen;
				pbPortRefresh.Enabled = true;
				
				tsCom.ForeColor = System.Drawing.Color.Red;
				if (!string.IsNullOrEmpty(ComPortMC)) {
					tsCom.Text = string.Format("COM-Port ({0}) geschlossen", ComPortMC);
				} else {
					tsCom.Text = "Kein COM-Port ausgewählt";
				}
			}
		}
		
		/// <summary>
		/// Refills the COM port combo box and enables the Open button only when there are ports to
		/// choose. The list comes from GetPortsOhneFunkuhr with the radio clock's port passed in.
		/// The saved ComPortMC is selected if found, otherwise the first entry.
		/// </summary>
		private void SetComport()
		{
			cmbComPort.Items.Clear();
			pbPortRefresh.Enabled = true;
	
			if (!_bHasComPorts) {
				btnOpenPort.Enabled = false;
				return;
			} else {
				btnOpenPort.Enabled = true;
			}
			
			this.cmbComPort.Items.AddRange(_cCom.GetPortsOhneFunkuhr(_cUhr.comPortFunkuhr));
			btnOpenPort.Enabled = true;
			// The radio clock's port was the only one: nothing to choose, as with no ports.
			if (cmbComPort.Items.Count == 0) {
				btnOpenPort.Enabled = false;
				return;
			}

			// No saved port: the first listed port is preselected.
			if (string.IsNullOrEmpty(ComPortMC) || string.IsNullOrWhiteSpace(ComPortMC))
			{
				cmbComPort.SelectedIndex = 0;
				return;
			}
			
			// FindString returns the first item that begins with the saved name, ignoring case, or
			// -1. A match at index 0 and no match both end in index 0.
			int z = cmbComPort.FindString(ComPortMC);
			if (z > 0)
			{
				cmbComPort.SelectedIndex = z;
			}
			else {
				cmbComPort.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Closes an open MC port, updates the buttons and status bar, then asks _cCom again for
		/// available ports and rebuilds the combo box. The status is set from whatever _bComOpen
		/// holds after the close.
		/// </summary>
		private void RefreshComport()
		{
			// offenen Com Port schließen
			if (_spMC != null)
			{
				if (_spMC.IsOpen)
				{
					ComPortClose(_spMC);
				}
			}
			SetComportStatus();
			
			// alle Comports erneut laden
			_bHasComPorts = false;
			if (_cCom.GetAvailablePorts()) {
				_bHasComPorts = true;
			}
			SetComport();
		}

		/// <summary>
		/// Fills the printer combo box when _cPrint reports printers; otherwise both printer
		/// controls stay disabled. If printing on the standard printer is set, the checkbox is
		/// ticked and the list is locked. Otherwise the saved printer is selected. The copy count
		/// is shown, with a warning when it is 0.
		/// </summary>
		private void SetPrinter()
		{
			if (!_cPrint._bHasPrinters)
			{
				this.cbPrintStandard.Enabled = false;
				this.cmbSelPrinter.Enabled = false;
				return;
			}
			
			this.cbPrintStandard.Enabled = true;
			this.cmbSelPrinter.Enabled = true;
			
			List<String> Printers = new List<String>();
			// Index 0 holds a placeholder, so printer names start at index 1 and
			// SetPrinterSelIndex can fall back to 0 as "nothing chosen".
			Printers.Add("... Bitte wählen ...");
			foreach (string printer in _cPrint._aPrinters)
			{
				Printers.Add(printer);
			}
			this.cmbSelPrinter.Items.AddRange(Printers.ToArray());
			
			if (bPrintOnStandard)
			{
				this.cbPrintStandard.Enabled = true;
				this.cbPrintStandard.Checked = true;
				this.cmbSelPrinter.Enabled = false;
			} else {
				SetPrinterSelIndex();
			}

			this.numPrintAnz.Value = iPrintCopies;
			
			if (iPrintCopies == 0) {
				MessageBox.Show("Es werden keine Ausdrucke auf dem eingestellten Drucker erzeugt!" + Environment.NewLine + Environment.NewLine + @"Die Anzahl Ausdrucke sind auf ""0"" gestellt.", "WARNUNG", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			
		}
		
		/// <summary>
		/// Selects the saved printer by prefix match. An empty name, no match, or a match at index
		/// 0 all leave the placeholder selected.
		/// </summary>
		private void SetPrinterSelIndex()
		{
			if (string.IsNullOrEmpty(sSelectedPrinter) || string.IsNullOrWhiteSpace(sSelectedPrinter))
			{
				cmbSelPrinter.SelectedIndex = 0;
				return;
			}
			
			int z = cmbSelPrinter.FindString(sSelectedPrinter);
			if (z > 0)
			{
				cmbSelPrinter.SelectedIndex = z;
			}
			else {
				cmbSelPrinter.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Shows the start dialog modally; using disposes it once it closes.
		/// </summary>
		private void ShowStartForm()
		{
			using (frmStart fStart = new frmStart(this)) {
				fStart.ShowDialog();
			}
		}
		
		/// <summary>
		/// Sets _APPPATH to the _TFADIR folder under the user's roaming application data, makes
		/// sure it exists, and derives _INIPATH from it. _PATH2WD starts out as _APPPATH, and
		/// IniDataRead uses it as the default data path. Errors are logged and rethrown.
		/// </summary>
		private void CreatePfadIni()
		{
			clsFileHelper fileHelper = new clsFileHelper();
			try {
				string _USERAPPDATA = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				_APPPATH = Path.Combine(_USERAPPDATA, _TFADIR);
				fileHelper.CheckDirectoryExists(_APPPATH, true);
				
				_INIPATH = Path.Combine(_APPPATH, _INIFILE);
				_PATH2WD = _APPPATH;
			}
			catch (Exception ex) {
				WriteLog(ex.Message, "CREATEPFADINI");
				throw;
			}
			finally {
				fileHelper = null;
			}
		}

		/// <summary>
		/// Builds the log folder and the data folder tree, choosing the default layout under
		/// _APPPATH or the layout under a chosen folder. The test is a plain string comparison, so
		/// only an exact match with _APPPATH picks the default. Both branches set _PATH2WDJAHR, and
		/// the Einsatz overview folder is made below it.
		/// </summary>
		private void CreatePfade()
		{
			clsFileHelper fileHelper = new clsFileHelper();
			try {
				string _USERAPPDATA = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				_APPPATH = Path.Combine(_USERAPPDATA, _TFADIR);
				_INI_LANG_PATH = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _INI_LANG);
				_LOGPATH = Path.Combine(_APPPATH, "log");
				fileHelper.CheckDirectoryExists(_LOGPATH, true);

				if (_PATH2WDSEL == _APPPATH) {
					CreateAppPathDir();
				} else {
					CreateSelectedDirs(_PATH2WDSEL);
				}
				
				_PATH2EINUEBER	= Path.Combine(_PATH2WDJAHR, "einsatz");
				fileHelper.CheckDirectoryExists(_PATH2EINUEBER, true);
				
			}
			catch (Exception ex) {
				WriteLog(ex.Message, "CREATEPFADE");
				throw;
			}
			finally {
				fileHelper = null;
			}
		}
		
		/// <summary>
		/// App.Path und entsprechende Datenverzeichnisse anlegen.
		/// </summary>
		private void CreateAppPathDir()
		{
			// Default layout: _APPPATH\wdatei\<year> holds the W-files and the strip printouts
			// (_PATH2WDUS), with an sn folder under it, and _APPPATH\einsatzlisten\<year> holds
			// the entry lists. The year comes from the current date. Each level is built only if
			// CheckDirectoryExists reports success for its parent.
			clsFileHelper fileHelper = new clsFileHelper();
			try {
				txtPfadUs.Text	= _APPPATH;
				this._PATH2WD	= Path.Combine(_APPPATH, "wdatei");
				this._PATH2EL	= Path.Combine(_APPPATH, "einsatzlisten");
				DateTime akt	= System.DateTime.Now;
				string jahr		= akt.ToString("yyyy");
				
				if (fileHelper.CheckDirectoryExists(this._PATH2WD, true)) {
					this._PATH2WD = Path.Combine(this._PATH2WD, jahr);
					this._PATH2WDJAHR = this._PATH2WD;
					fileHelper.CheckDirectoryExists(this._PATH2WD, true); // eindeutige Zuordnung der W-Dateien zum Jahr
					this._PATH2WDSN = Path.Combine(_PATH2WD, "sn"); // für Seriennummern
					fileHelper.CheckDirectoryExists(this._PATH2WDSN, true);
					this._PATH2WDUS = this._PATH2WD;
				}
				if (fileHelper.CheckDirectoryExists(this._PATH2EL, true)) {
					this._PATH2EL = Path.Combine(this._PATH2EL, jahr);
					fileHelper.CheckDirectoryExists(this._PATH2EL, true); // eindeutige Zuordnung der Einsatzlisten zum Jahr
				}
				
			}
			catch (Exception) {
				throw;
			}
			finally {
				fileHelper = null;
			}
		}

		/// <summary>
		/// Datenverzeichnisse für Ausgewähltes Verzeichnis anlegen
		/// </summary>
		private void CreateSelectedDirs(string pfad)
		{
			// Stores the chosen folder and always creates the sn folder under the application data
			// first. If the chosen folder is not available, the user is told and the default
			// layout is built instead. Without subfolders, every path points at the chosen folder.
			// With them, <folder>\<year> gets einsatzlisten, uhrenstreifen and wdatei folders.
			clsFileHelper fileHelper = new clsFileHelper();

			this._PATH2WDSEL	= pfad;
			try {
				txtPfadUs.Text		= _PATH2WDSEL;
				CreateDirForSn();
				
				if (!fileHelper.CheckDirectoryExists(this._PATH2WDSEL, true)) {
					MessageBox.Show(string.Format("Der ausgewählte Pfad \"{0}\" ist nicht verfügbar!\r\nDie Daten werden im Standardverzeichnis von {1} gespeichert.", _PATH2WDSEL, _cGAI._asProduct), "HINWEIS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					CreateAppPathDir();
				} else {
					this._PATH2WD	= Path.Combine(this._PATH2WDSEL);
					this._PATH2EL	= Path.Combine(this._PATH2WDSEL);
					// Without subfolders, W-files, entry lists and printouts all share the
					// selected folder itself, and the Einsatz overview lies in its einsatz folder.
					if (!_bCreateSubDirs) {
						this._PATH2WDUS = Path.Combine(this._PATH2WDSEL);
						this._PATH2WDJAHR = this._PATH2WDSEL;
					} else {
						DateTime akt	= System.DateTime.Now;
						string jahr		= akt.ToString("yyyy");
						
						this._PATH2WD	= Path.Combine(this._PATH2WDSEL, jahr);
						this._PATH2WDJAHR = this._PATH2WD;
						if (fileHelper.CheckDirectoryExists(this._PATH2WD, true)) {
							
							this._PATH2EL	= Path.Combine(this._PATH2WD, "einsatzlisten");
							fileHelper.CheckDirectoryExists(this._PATH2EL, true);
							
							this._PATH2WDUS = Path.Combine(this._PATH2WD, "uhrenstreifen");
							fileHelper.CheckDirectoryExists(this._PATH2WDUS, true);

							this._PATH2WD	= Path.Combine(this._PATH2WD, "wdatei");
							fileHelper.CheckDirectoryExists(this._PATH2WD, true);
						}
					}
					
				}
			}
			catch (Exception) {
				throw;
			}
			finally {
				fileHelper = null;
			}
		}
		
		/// <summary>
		/// Verzeichnis für SN immer anlegen, auch wenn
		/// anderes Verzeichnis für W-Files und Einsatzlisten
		/// ausgewählt wird
		/// </summary>
		private void CreateDirForSn()
		{
			// Builds _APPPATH\wdatei\<year>\sn and stores it in _PATH2WDSN, whatever data folder
			// is chosen.
			clsFileHelper fileHelper = new clsFileHelper();
			try {
				string spSn = Path.Combine(_APPPATH, "wdatei");
				fileHelper.CheckDirectoryExists(spSn, true);
				DateTime akt	= System.DateTime.Now;
				string jahr		= akt.ToString("yyyy");
				spSn = Path.Combine(spSn, jahr);
				fileHelper.CheckDirectoryExists(spSn, true);

				this._PATH2WDSN = Path.Combine(spSn, "sn");
				fileHelper.CheckDirectoryExists(this._PATH2WDSN, true);

			}
			catch (Exception) {
				throw;
			}
			finally {
				fileHelper = null;
			}
		}
		
		/// <summary>
		/// Builds a layout under _PATH2WDSEL: wdatei\&lt;year&gt; with sn and uhrenstreifen under
		/// it, and einsatzlisten\&lt;year&gt;. It also makes a _TFADIR folder under My Documents.
		/// It sets neither _PATH2WDJAHR nor _PATH2EINUEBER.
		/// </summary>
		private void CreatePfade_ORG()
		{
			try {
				clsFileHelper fileHelper = new clsFileHelper();
				string _USERAPPDATA = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				_APPPATH = Path.Combine(_USERAPPDATA, _TFADIR);
				_INI_LANG_PATH = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _INI_LANG);
				_LOGPATH = Path.Combine(_APPPATH, "log");
				fileHelper.CheckDirectoryExists(this._PATH2WDSEL, true); // stellt auf jeden Fall Pfad2WD sicher
				txtPfadUs.Text	= _PATH2WDSEL;
				this._PATH2WD	= Path.Combine(this._PATH2WDSEL);
				this._PATH2EL	= Path.Combine(this._PATH2WDSEL);
				fileHelper.CheckDirectoryExists(this._PATH2WDSEL, true);
				this._PATH2EL		= Path.Combine(this._PATH2WDSEL);
				_PATHTOMYDOCUMENTS	= Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				
				fileHelper.CheckDirectoryExists(_LOGPATH, true);
				fileHelper.CheckDirectoryExists(this._PATH2EL, true);
				
				this._PATH2WD	= Path.Combine(this._PATH2WD, "wdatei");
				fileHelper.CheckDirectoryExists(this._PATH2WD, true);
				this._PATH2EL	= Path.Combine(this._PATH2EL, "einsatzlisten");
				fileHelper.CheckDirectoryExists(this._PATH2EL, true);

				DateTime akt	= System.DateTime.Now;
				string jahr		= akt.ToString("yyyy");
				this._PATH2WD	= Path.Combine(this._PATH2WD, jahr);
				fileHelper.CheckDirectoryExists(this._PATH2WD, true); // eindeutige Zuordnung der W-Dateien zum Jahr

				this._PATH2EL = Path.Combine(this._PATH2EL, jahr);
				fileHelper.CheckDirectoryExists(this._PATH2EL, true); // eindeutige Zuordnung der Einsatzlisten zum Jahr
				
				this._PATH2WDSN = Path.Combine(this._PATH2WD, "sn"); // für Seriennummern
				fileHelper.CheckDirectoryExists(this._PATH2WDSN, true);
				this._PATH2WDUS = Path.Combine(this._PATH2WD, "uhrenstreifen");
				fileHelper.CheckDirectoryExists(this._PATH2WDUS, true);
				
				string myDocPath = Path.Combine(_PATHTOMYDOCUMENTS, _TFADIR);
				fileHelper.CheckDirectoryExists(myDocPath, true);
				

			}
			catch (Exception ex) {
				WriteLog(ex.Message, "CREATEPFADE");
				throw;
			}
		}

		/// <summary>
		/// kann nur mit aktiven Admin-Rechten laufen!
		/// </summary>
		/// <param name="neueZeit"></param>
		public void SetzeSystemzeit(DateTime neueZeit)
        {
            // Copies each DateTime part into the SYSTEMTIME fields as a short and passes the
            // struct by ref to SetLocalTime. DayOfWeek counts from Sunday = 0, the same as the
            // Windows field.
            SYSTEMTIME stNeueSystemZeit;

            stNeueSystemZeit.year = (short)neueZeit.Year;
            stNeueSystemZeit.month = (short)neueZeit.Month;
            stNeueSystemZeit.dayOfWeek = (short)neueZeit.DayOfWeek;
            stNeueSystemZeit.day = (short)neueZeit.Day;
            stNeueSystemZeit.hour = (short)neueZeit.Hour;
            stNeueSystemZeit.minute = (short)neueZeit.Minute;
            stNeueSystemZeit.second = (short)neueZeit.Second;
            stNeueSystemZeit.milliseconds = (short)neueZeit.Millisecond;

            SetLocalTime(ref stNeueSystemZeit);
        }
		
		/// <summary>
		/// Systemuhrenzeit
		/// gibt es keine Funkuhr muss das Systemdatum in die Listen geschrieben werden
		/// beim Ausdruck jedoch ...
		/// </summary>
		/// <returns></returns>
		public bool CheckSystemZeit(bool bSetTime)
		{
			// Without a radio clock it returns true at once. With one, a null time string gives
			// false. Otherwise the string is read as two-digit fields in the order hour, minute,
			// second, day, month, year. One second is added, and the result is written to the
			// system clock only when fuGueltig is set. A string shorter than 12 characters makes
			// Substring throw, and digits that do not form a valid date make Convert.ToDateTime
			// throw.
			if (_bHasFunkuhr) {
				string FUZeit = _cUhr.GetFunkuhrZeit(bSetTime);
				if (FUZeit == null) {
					return false;
				}
				
				// 00302001111214
				string FUHour	= FUZeit.Substring(0, 2);
				string FUMin	= FUZeit.Substring(2, 2);
				string FUSec	= FUZeit.Substring(4, 2);
				string FUDay	= FUZeit.Substring(6, 2);
				string FUMonth	= FUZeit.Substring(8, 2);
				string FUyear	= FUZeit.Substring(10, 2);
				
				// Parsed in German, whatever the thread culture, so "dd.MM.yy HH:mm:ss" keeps the
				// day before the month.
				DateTime FUZeitAsDate = Convert.ToDateTime(FUDay + "." + FUMonth + "." + FUyear + " " + FUHour + ":" + FUMin + ":" + FUSec, CultureInfo.GetCultureInfo("de-DE"));
				DateTime FUZeitAsDatePlus = FUZeitAsDate.AddSeconds(1);
				if (_cUhr.fuGueltig) {
					SetzeSystemzeit(FUZeitAsDatePlus);
				}
				
				// Lets pending window messages run after the clock change, before the current time
				// is read again.
				Application.DoEvents();
				
				DateTime aktSystemzeit = DateTime.Now;
				CultureInfo di = new CultureInfo("de-DE");
				string aktzeitString = aktSystemzeit.ToString("HHmmssddMMyy"); // konsistente Schreibweise

			}
			return true;
		}

		/// <summary>
		/// Returns the week number that _cHelp.FlugKW gives for a date string. An empty or blank
		/// argument means today as "dd.MM.yyyy"; the dots are literal in that format. If the result
		/// is not an integer, TryParse leaves rc at 0, so 0 is returned.
		/// </summary>
		public int GetFlugwoche(string datum = "")
		{
			int rc;
			
			if (string.IsNullOrEmpty(datum) || string.IsNullOrWhiteSpace(datum)) {
				DateTime d = System.DateTime.Now;
				CultureInfo di = new CultureInfo("de-DE");
				datum = d.ToString("dd.MM.yyyy");
			}
			string flug			= _cHelp.FlugKW(datum);
			rc					= 0;
			
			Int32.TryParse(flug, out rc);
			
			return rc;

		}
		
		/// <summary>
		/// Reads every setting from the ini file into the form's fields. If the file is missing, it
		/// is first written from the current field values. Missing keys get the defaults passed to
		/// ReadValue: print on the standard printer, 0 copies, 6000 for the timer, no radio clock
		/// adapter, and _PATH2WD as the data path. _cIni is cleared in finally, so each read or
		/// write makes its own instance.
		/// </summary>
		private void IniDataRead()
		{
			if (!File.Exists(_INIPATH)){
				IniDataWrite();
			}
			_cIni = new clsIniFile(_INIPATH);
			try {
				ComPortMC = _cIni.ReadValue("COM", "comport", "");
				// ComPortMCIni keeps the value as read from the file, apart from the ComPortMC
				// that the user may change later.
				ComPortMCIni = ComPortMC;
				this._cUhr.comPortFunkuhr = _cIni.ReadValue("FUNKUHR", "port", "");
				
				if (_cIni.ReadValue("PRINT", "print_standard", "1") == "1") {
					bPrintOnStandard = true; // automatischer druck, PDF erzeugen
				} else {
					bPrintOnStandard = false;
				}
				
				sSelectedPrinter = _cIni.ReadValue("PRINT", "printer_name", "").Trim();
				
				iPrintCopies = 0;
				Int32.TryParse(_cIni.ReadValue("PRINT", "print_copies", "0"), out iPrintCopies);
				
				// Einsatzvorbereitung
				iTimerEinsatz = 6000; // default
				// TryParse sets the out value to 0 on failure, so a non-numeric val_einsatz gives
				// 0, not the 6000 set above. SetForm then shows 0, or 6 if 0 is out of the
				// control's range.
				Int32.TryParse(_cIni.ReadValue("EINSATZ", "val_einsatz", "6000"), out iTimerEinsatz);
				
				// Adapter mit Funkuhr = 1
				if (_cIni.ReadValue("CONFIG", "funkuhr", "0") == "1") {
					bAdapterMitFunkuhr = true;
				} else {
					bAdapterMitFunkuhr = false;
				}
				
				// The data folder that CreatePfade later builds from; if the key is missing it
				// falls back to _PATH2WD as set by CreatePfadIni.
				_PATH2WDSEL	= _cIni.ReadValue("UHRENSTREIFEN", "pfad", _PATH2WD);
				if (_cIni.ReadValue("UHRENSTREIFEN", "create_ordner", "0") == "1") {
					_bCreateSubDirs = true;
				} else {
					_bCreateSubDirs = false;
				}
				
				// Clubdaten
				sClubRegvNr				= _cIni.ReadValue("CLUB", "regv", "");
				sClubRvNr				= _cIni.ReadValue("CLUB", "rv", "");
				sClubRvName				= _cIni.ReadValue("CLUB", "name", "");
				sClubEinsatzstelle		= _cIni.ReadValue("CLUB", "einsatzstelle", "");
				sLizenzCode				= _cIni.ReadValue("CLUB", "liz", "");
			}
			catch (Exception ex) {
				WriteLog(ex.Message, "INIDATAREAD");
				throw ex;
			}
			finally {
				_cIni = null;
			}
		}

		/// <summary>
		/// Writes the current fields back under the same sections and keys that IniDataRead uses,
		/// with flags stored as "1" or "0". The data path is taken from txtPfadUs.Text, which the
		/// folder methods fill, not from _PATH2WDSEL. Errors are logged and rethrown.
		/// </summary>
		public void IniDataWrite()
		{
			_cIni = new clsIniFile(_INIPATH);
			try {
				_cIni.IniWriteValue("COM", "comport", ComPortMC);
				
				_cIni.IniWriteValue("FUNKUHR", "port", _cUhr.comPortFunkuhr);
				
				if (bPrintOnStandard) {
					_cIni.IniWriteValue("PRINT", "print_standard", "1");
				} else {
					_cIni.IniWriteValue("PRINT", "print_standard", "0");
				}
				_cIni.IniWriteValue("PRINT", "printer_name", sSelectedPrinter);
				_cIni.IniWriteValue("PRINT", "print_copies", iPrintCopies.ToString());
				
				_cIni.IniWriteValue("EINSATZ", "val_einsatz", iTimerEinsatz.ToString());
				
				_cIni.IniWriteValue("UHRENSTREIFEN", "pfad", this.txtPfadUs.Text);
				if (_bCreateSubDirs) {
					_cIni.IniWriteValue("UHRENSTREIFEN", "create_ordner", "1");
				} else {
					_cIni.IniWriteValue("UHRENSTREIFEN", "create_ordner", "0");
				}
				
				if (bAdapterMitFunkuhr) {
					_cIni.IniWriteValue("CONFIG", "funkuhr", "1");
				} else {
					_cIni.IniWriteValue("CONFIG", "funkuhr", "0");
				}
				
				// Club
				_cIni.IniWriteValue("CLUB", "regv", sClubRegvNr);
				_cIni.IniWriteValue("CLUB", "rv", sClubRvNr);
				_cIni.IniWriteValue("CLUB", "name", sClubRvName);
				_cIni.IniWriteValue("CLUB", "einsatzstelle", sClubEinsatzstelle);
				_cIni.IniWriteValue("CLUB", "liz", sLizenzCode);

				_cIni.IniWriteValue("FLUG", "kw", iFlugKw.ToString());
				_cIni.IniWriteValue("FLUG", "nr", txtFlugNr.Text);

			}
			catch (Exception ex) {
				WriteLog(ex.Message, "INIDATAWRITE");
				throw ex;
			}
			finally {
				_cIni = null;
			}
		}
		#endregion

		
		#region Menues
		
		private void MnuExitClick(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		/// <summary>
		/// Opens the strip printout folder in Explorer. If the folder does not exist, nothing
		/// happens; if starting Explorer fails, an error box is shown. The two handlers below work
		/// the same for the W-files and the entry lists.
		/// </summary>
		private void MnuShowUsClick(object sender, EventArgs e)
		{
			try {
				if (Directory.Exists(_PATH2WDUS)) {
					Process.Start("explorer.exe", _PATH2WDUS);
				}
			}
			catch (Exception) {
				MessageBox.Show("Die Uhrenstreifen können nicht angezeigt werden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void MnuShowWDClick(object sender, EventArgs e)
		{
			try {
				if (Directory.Exists(_PATH2WD)) {
					Process.Start("explorer.exe", _PATH2WD);
				}
			}
			catch (Exception) {
				MessageBox.Show("Die W-Dateien können nicht angezeigt werden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		private void MnuEinsatzlistenClick(object sender, EventArgs e)
		{
			try {
				if (Directory.Exists(_PATH2EL)) {
					Process.Start("explorer.exe", _PATH2EL);
				}
			}
			catch (Exception) {
				MessageBox.Show("Die Einsatzlisten können nicht angezeigt werden!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// After the club dialog closes, the licence code is checked again. A failed check disables
		/// the Open button. A passing check enables it only when an Abschlag is allowed, and
		/// otherwise leaves it as it was.
		/// </summary>
		private void MnuClubClick(object sender, EventArgs e)
		{
			using (frmClub fClub = new frmClub(this)) {
				fClub.ShowDialog();
			}
			if (PruefeLizenz(sLizenzCode)) {
				if (_bCanDoAbschlag) {
					this.btnOpenPort.Enabled = true;
				}
			} else {
				this.btnOpenPort.Enabled = false;
			}
		}
		
		private void MnuDirektAdapterClick(object sender, EventArgs e)
		{
			using (frmDirektAdapter fDirektAdapter = new frmDirektAdapter(this)) {
				fDirektAdapter.ShowDialog();
			}
		}
		
		/// <summary>
		/// Each of these four items opens the same settings view, on the page named by the string
		/// passed in.
		/// </summary>
		private void MnuComClick(object sender, EventArgs e)
		{
			ShowSettings("COM");
		}

		private void MnuDruckClick(object sender, EventArgs e)
		{
			ShowSettings("DRUCK");
		}

		private void MnuMailClick(object sender, EventArgs e)
		{
			ShowSettings("MAIL");
		}

		private void MnuOptionenClick(object sender, EventArgs e)
		{
			ShowSettings("OPTIONEN");
		}
		
		/// <summary>
		/// Opens the COM and printer dialog used in the module layout, where this is the only
		/// settings menu item left visible.
		/// </summary>
		private void MnuComUndDruckClick(object sender, EventArgs e)
		{
			using (frmModSelCom fModCom = new frmModSelCom(this)) {
				fModCom.ShowDialog();
			}
			
		}
		
		void mnuVereine_Click(object sender, EventArgs e)
		{
			using (frmVereine fVereine = new frmVereine(this)) {
				fVereine.ShowDialog();
			}
		}
		
		/// <summary>
		/// The local and the online help items both call LoadHelp.
		/// </summary>
		public void MnuHilfeShowClick(object sender, EventArgs e)
		{
			LoadHelp();
		}
		
		private void MnuHilfeOnlineClick(object sender, EventArgs e)
		{
			LoadHelp();
		}
		
		private void MnuLiesMichClick(object sender, EventArgs e)
		{
		}
		
		private void MnuSupportClick(object sender, EventArgs e)
		{
			OpenSupport();
		}
		#endregion
		
		
    }
}
