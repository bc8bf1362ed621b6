/*
 * Holds the main window's settings and runtime state: two serial-port setups, protocol byte
 * values, folder paths, print, license and time-zone settings. It also runs startup in a fixed
 * order: module mode from the arguments, elevated relaunch, designer controls, ini path and ini
 * read, the sixth argument, then the derived paths. Several flags are wrapped in properties whose
 * setters do work. Assigning true to _bIsBg, _bDoPrint or _bDoPrintEinsatz starts an init or a
 * print run, and assigning _sReply runs DoWineltavAction, so the assignment itself is the trigger.
 * Other setters keep menus, the window title and the port status display in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Runtime;
using System.Runtime.InteropServices;


namespace CysaZo
{
	public partial class MainForm : Form
	{
		#region UI Local - StringToPrint and Document Content

		// String variable which will store the string to be printed.
		private string stringToPrint = "";
		// It will store the content of the file to be printed.
		private string documentContents = "";

		#endregion

		#region Variablen

		#region public string

		// zentrale Versionsangabe zur einfacheren Verwaltung
		public string _APPDATE = "30.01.2019";

		#endregion

		#region Firmendaten

		public string COMPANY_STR = "Musterstraße 1";
		public string COMPANY_ORT = "12345 Musterstadt";
		public string COMPANY_TEL = "01234 567890";
		public string COMPANY_MAIL = "info@firma.example";

		#endregion

		#region Meine Klassen

		private clsIniFile _cIni;
		public clsNet _cNet = new clsNet();
		public clsSNTPClient _cSntp;
		public clsComPorts _cCom = new clsComPorts();
		public clsGetAssemblyInfo _cGAI = new clsGetAssemblyInfo();

		public clsExecutingHash _cExe = new clsExecutingHash();
		public clsPrinter _cPrint = new clsPrinter();
		/// <summary>
		/// The two 2000 literals match the defaults of ComReadTimeoutFU and ComWriteTimeoutFU but
		/// are not read from those fields, so changing the fields later leaves this instance
		/// unchanged.
		/// </summary>
		public clsFunkuhr _cUhr = new clsFunkuhr(2000, 2000);
		public clsHelpers _cHelp = new clsHelpers();
		public clsSolroza solroza = new clsSolroza();

		#endregion

		#region TCP

		/// <summary>
		/// Both are null until a connection is made; bw_TcpClient is the form's BackgroundWorker,
		/// whose DoWork runs off the UI thread.
		/// </summary>
		private TcpClient client;
		private NetworkStream stream;

		#endregion

		#region Backgrounds in String List

		/// <summary>
		/// Both lists start with the same two spellings, which differ only by the space; they are
		/// separate List instances, so adding to one leaves the other unchanged.
		/// </summary>
		public List<string> lstGueltigeBGsStd = new List<string>() { "BRD 2.0", "BRD2.0" };
		public List<string> lstGueltigeBGs = new List<string>() { "BRD 2.0", "BRD2.0" };

		List<string> lstFlugDaten = new List<string>();
		List<string> lstZuordnung = new List<string>();
		List<string> lstSatzArt3 = new List<string>();

		#endregion

		#region List Taube

		private List<clsTauben> taube = new List<clsTauben>();

		#endregion

		#region List Abschlaege

		private List<clsAbschlaege> listAbschlaege = new List<clsAbschlaege>();
		private List<clsEinsatz> listEinsatz = new List<clsEinsatz>();
		private List<clsEinsatzTage> listEinsatzTage = new List<clsEinsatzTage>();
		public List<clsVerein> listVerein = new List<clsVerein>();


		#endregion

		#region int

		private int iUhrenstreifenTimeOut = 2000;
		/// <summary>
		/// A compile-time constant, unlike the mutable iUhrenstreifenTimeOut above it, so it cannot
		/// be changed at run time.
		/// </summary>
		private const int iSendTimeTimeOut = 30000;
		private int iEinTauben;

		#endregion

		#region bool

		public bool _bCanDoAbschlag = true;

		public bool _bStartXClick = false;
		public bool _bMd5Error = false;
		public bool _bNetError = false;
		public bool _bSntpError = false;
		public bool _bHasComPorts = false;
		public bool _bComError = false;
		public bool _bHasFunkuhr = false;
		private bool bHasUpdates = false;

		public int _iUsedTimeServer = 0;
		public bool _bTimeZoneError = false;
		private bool _bWantClose = false;
		public bool bCreateFlugOrdner = false;
		public int iFlugKw = 0;
		private bool bFuReadTimeout = false;

		private bool bComOpen;
		public bool bHaveSave;
		private bool bWaitForBg;
		private bool bSendTimeTimeOut;
		private bool bCanSendTime;
		private bool bReadBgTimeOut;
		private bool bWaitForTime;
		private bool bIsTfa;
		private bool bBgReadMore;
		public bool bIsTestflug;

		#endregion

		#region byte[]

		private byte[] comBuffer;

		#endregion

		#endregion

		#region URL

		public string sHelpUrl = "http://hilfe.example";

		#endregion

		#region Server

		/// <summary>
		/// Both arrays hold the same three host names but are separate array instances, so writing
		/// an entry of ntpSvr leaves ntpSvrStd as it was.
		/// </summary>
		public string[] ntpSvr = new string[3] { "de.pool.ntp.org", "1.pool.ntp.org", "2.pool.ntp.org" };
		public string[] ntpSvrStd = new string[3] { "de.pool.ntp.org", "1.pool.ntp.org", "2.pool.ntp.org" };

		#endregion

		#region Zeitzone

		public string sSystemTimeZone = string.Empty;
		/// <summary>
		/// Lists the same +01:00 offset with both the GMT and the UTC prefix.
		/// </summary>
		public string[] arrTimeZone = new string[] { "(GMT+01:00)", "(UTC+01:00)" };
		/// <summary>
		/// A Windows time-zone ID of the kind TimeZoneInfo.FindSystemTimeZoneById accepts, while
		/// sTimeZoneSoll below is a localized display name, so the two are not interchangeable.
		/// </summary>
		public string sTimeZoneId = "W. Europe Standard Time";
		public string sTimeZoneSoll = "(UTC+01:00) Amsterdam, Berlin, Bern, Rom, Stockholm, Wien";

		#endregion

		#region Directories

		#region Haupt-Directory

		public string _APPPATH = "";

		// files
		private string _INIFILE = "config.ini";
		public string _LOGFILE = "err.log";
		public string _LOGBG = "bg.log";
		private string _INI_LANG = "lang.ini";
		#endregion

		#region dependend on _APPPATH

		// dirs
		public string _INIPATH = "";
		public string _INI_LANG_PATH = "";
		public string _LOGPATH = "";
		public string _PATH2WD = "";
		public string _PATH2WDJAHR = "";
		public string _PATH2WDSN = "";
		public string _PATH2WDUS = "";
		public string _PATH2WDNEU = "";
		public string _BUDIR = "backup";
		/// <summary>
		/// Unlike the empty path fields around them, _BUDIR and _TFADIR start as bare folder names
		/// rather than full paths.
		/// </summary>
		public string _PATH2BU = "";
		public string _PATHTOMYDOCUMENTS = "";
		public string _TFADIR = "CysaZoDE";
		public string _PATH2EL = "";
		public string _PATH2EINUEBER = "";
		public string _PATH2WDSEL = "";

		#endregion

		#endregion

		#region Colors

		public Color colorSolroza = ColorTranslator.FromHtml("#00497c");

		#endregion

		#region COM-Ports

		/// <summary>
		/// Parity and stop bits are kept as strings that match the names of the Parity.Odd and
		/// StopBits.One enum members, so Enum.Parse can turn them into the enum values.
		/// </summary>
		public SerialPort _spMC = new SerialPort();
		public string ComPortMC = "";
		public string ComPortMCIni = "";
		public string ComParityMC = "Odd";
		public string ComStopBitsMC = "One";
		public int ComBaudRateMC = 19200;
		public int ComDataBitsMC = 8;
		public int ComReadTimeoutMC = 10000;
		public int ComWriteTimeoutMC = 5000;

		/// <summary>
		/// A much slower frame than _spMC: 300 baud, 7 data bits, even parity and two stop bits.
		/// The port name defaults to COM7, while ComPortMC starts empty.
		/// </summary>
		private SerialPort _spFU = new SerialPort();
		public string ComPortFU = "COM7";
		public string ComParityFU = "Even";
		public string ComStopBitsFU = "Two";
		public int ComBaudRateFU = 300;
		public int ComDataBitsFU = 7;
		public int ComReadTimeoutFU = 2000;
		public int ComWriteTimeoutFU = 2000;

		#endregion

		#region Printer

		public bool bPrintOnStandard = true;
		public string sSelectedPrinter = "";
		public int iPrintCopies = 1;

		#endregion

		#region File

		public string sPfad2Us = "";

		#endregion

		#region Flug

		public string sClubRegvNr = "";
		public string sClubRvNr = "";
		public string sClubRvName = "";
		public string sClubEinsatzstelle = "";
		public string sFlugNr = "";

		// FU Vars		
		private string sFuReadLine = "";

		#endregion

		#region Com

		public string sRecvLineCom = string.Empty;

		private string sBgDaten = string.Empty;

		private string sRecv = string.Empty;
		private string sRecvPrintHex = string.Empty;
		private string sPrintText = string.Empty;

		#endregion

		#region wd-Datei

		private string sWdatei = "";
		private string sUhrenstreifen = "";
		private string sUhrenstreifenBU = "";

		#endregion

		#region SOLROZA - COM

		/// <summary>
		/// These protocol characters lie above 127, and SerialPort's default ASCIIEncoding writes
		/// such chars as '?'. They only reach the wire as single bytes through another encoding or
		/// as raw bytes.
		/// </summary>
		public char PON_RESULT = '\u008D';

		public char TERM = '\u0084';
		public char PCFERNABSCHLAG = 'A';
		public char PCFERNEINSATZ = 'C';

		public char FU_EN = '\u0086';
		public char FU_DIS = '\u0087';
		public char LG_RES = '\u0088';
		public char AR_RES = '\u0089';

		public char ESA_STATUS = '\u0094';
		public char SCHLN = '\u0080';
		public char INIT_XOR = '¥';		// XOR-Init-Wert (wird als erstes Zeichen einer Prüfsumme verwendet)		

		/// <summary>
		/// These are the digit characters '0' to '2', not the numbers 0 to 2. AROK and ESA400OK
		/// share '1', ARNOTOK and ESA400NOTOK share '2', and ESA and ESA400 are both 'K'.
		/// </summary>
		public char ESA400OK = '1';
		public char ESA400NOTOK = '2';

		public char ARNOT = '0';
		public char AROK = '1';
		public char ARNOTOK = '2';

		public char ARSTATUS = '\u008C';

		public char ESA = 'K';
		public char ESA400 = 'K';
		public string ESA_STATUS_STR = "1010//   TEE401 V2.35k  49009999„";
		public string ESA_STATUS_STR_HEX = @"31 31 30 30 2F 2F 20 20 20 54 43 41 31 30 36 20 56 31 2E 30 2E 36 20 20 30 30 30 30 30 31 30 36 84";

		/// <summary>
		/// Single-byte arrays for SerialPort.Write(byte[], int, int), which bypasses the port's
		/// text encoding; by_TERM holds 132, the same value as TERM (0x84).
		/// </summary>
		public byte[] by_TERM = new byte[1] { 132 };
		public byte[] by_AR_STATUS = new byte[1] { 140 };
		public byte[] by_SCHLN = new byte[1] { 165 };
		public byte[] by_ESA_STATUS = new byte[1] { 148 };
		public byte[] by_FU_EN = new byte[1] { 134 };
		public byte[] by_FU_DIS = new byte[1] { 135 };
		public byte[] by_FUC = new byte[] { 133 };

		#region Commands

		// Kommandos für die BG
		private string _GETBGZUECHTER = "FA";
		/// <summary>
		/// Each command is a two-hex-digit string, not a byte.
		/// </summary>
		private string _GETBGZUECHTERNR = "F9";
		private string _GETBGVERSION = "F5";
		private string _GETBGSERNO = "FF";
		private string _GETBGZEIT = "F7";
		private string _GETBGFLUGDATEN = "FD";
		private string _GETBGUHR = "F4";
		private string _GETBGZUORDNUNG = "F3";

		#endregion

		#region Auflass

		public string sAuflassOrt = "";
		#region Datum

		public string sAuflassDatum = "";

		#endregion

		#region Zeit

		public string sAuflassZeit = "";

		#endregion

		public string sAuflassKoord = "";


		// Abschlag
		public string sAbschlagZeit = "";
		public string sAbschlagDatum = "";

		// PrintVars
		private string sPrintDatum = "";
		private string sPrintZeit = "";
		private string sPrintZnr = "";
		private string sPrintZnrSign = "";
		private string sPrintSerno = "";
		private string sPrintAnschlag = "";
		private string sPrintAnschlagSign = "";
		private string sPrintAbschlag = "";
		private string sPrintAbschlagSign = "";
		private string sPrintAufOrt = "";

		#endregion

		#region FLUGDATEN

        #region Flugdatum

		private string sFlugDatum = "";
        #endregion

        #region Flugkw

		public string sFlugKw = "";

        #endregion

		#endregion

		#endregion

		#region Datum

		private string sWdateiName = "";
		/// <summary>
		/// Includes the leading dot, so it is appended directly to a file name.
		/// </summary>
		private string sWdEndung = ".d00";
		#region Tag Erste-Taube

		private string sTagErsteTaube = "";

		#endregion

		#region Tauben

		private int iLenTaubenStr = 78;
		private string sBgVersion = "";
		private string sBgTransponder = "";
		private string sBgSn = "";
		private string sBgZuechter = "";
		private string sBgZuechterNr = "";
		private string sBgZeit = "";

        #region Uhrensatz

        private string sBgUhrensatz = "";

        #endregion
        #region Anzahl Tauben

        private string sEinTauben = "";

        #endregion

        #region Flugtag

        private string sFlugTagMon = "";
        #endregion

        #endregion

        #region Druckdaten

        /// <summary>
        /// Two parallel lists for print data, one under a Hex name and one without.
        /// </summary>
        public List<string> LstDruckHex = new List<string>();
		public List<string> LstDruck = new List<string>();

		#endregion

		#endregion

		#region private string

		private string _sIntVersion = "INT13";

		#endregion

		#region Info

		public string sShowInfo = "";

		#endregion

		#region Timeout

		private int iBgTimeOut = 10000; // 10 Sekunden

		#endregion

		#region Flog

		private int _BGFLUGDATEN_LEN = 69;
		private int _BGFLUGDATEN_LEN_INT100 = 33;

		#endregion

		#region Printer

		public string _sSelClockLang = "DE";

		#endregion

		#region BG-Lesen: Wiederholung nur 1x oder bis ZUDAT vorhanden

		public bool _bMoreBGs = true;
		#endregion


		#region public int

		#endregion

		#region private int

		/// <summary>
		/// Starts at -1, below any valid item index of lvInfo.
		/// </summary>
		private int iLvInfoSelIdx = -1;

		#endregion

		#region LIZENZ

		public string sLizenzCode = "";
		public string sLizKey = "LICENSE_KEY_PLACEHOLDER";

		#endregion

		#region public string - winEltav

		// RegV-Nr aus Start-Aufruf
		public string sWinEltavRegv = string.Empty;
		// RV-Nr aus Start-Aufruf
		public string sWinEltavRv = string.Empty;

		public string sLizenzDatumGueltig = string.Empty;
		#endregion

		#region private string - winEltav

		#endregion

		#region public string

		private string sReply = string.Empty;

		#endregion

		#region private string TCA_20

		private string TCA_START = "TCA_START";
		private string TCA_STARTED = "TCA_STARTED";

		private string TCA_EXIT = "TCA_EXIT";

		private string TCA_LIZ_OK = "TCA_LIZ_OK";
		private string TCA_LIZ_ERR = "TCA_LIZ_ERR";
		private string TCA_REGV_ERR = "TCA_REGV_ERR";
		private string TCA_RV_ERR = "TCA_RV_ERR";
		private string TCA_REGVRV_ERR = "TCA_REGVRV_ERR";

		private string TCA_ERR = "TCA_ERR";
		private string TCA_MCSN = "TCA_MCSN";
		/// <summary>
		/// ASCII STX (0x02) and EOT (0x04) control characters.
		/// </summary>
		private char TCA_STX = '\u0002';
		private char TCA_EOT = '\u0004';
		private string TCA_READY = "TCA_READY";
		private string TCA_UD = "TCA_UD";
		private string TCA_ZD = "TCA_ZD";
		private string TCA_FD = "TCA_FD";
		private string TCA_ZO = "TCA_ZO";

		#endregion


		#region Org-Daten anzeigen

		/// <summary>
		/// The fully qualified type is the same List&lt;string&gt; used elsewhere.
		/// </summary>
		public System.Collections.Generic.List<string> LstOrgBgDaten = new System.Collections.Generic.List<string>();

		private string _PATH2ORGDATEN = "";

		#endregion
		#region Booleans
		private bool bIsBg;
		private bool bDoPrint;
		private bool bDoPrintEinsatz;

		private bool bWithSignatur;

		/// <summary>
		/// Starts true, but every assignment to _bWaitForBg overwrites it with that flag's value.
		/// </summary>
		public bool bCanOpenClosePort = true;

		#endregion
		#region Funkuhr

		/// <summary>
		/// Holds 6000, the same literal value as the field name's timer interval would take in
		/// milliseconds; it is a plain field and not bound to timerEinsatz.
		/// </summary>
		public int iTimerEinsatz = 6000;

		#endregion

		#region Fonts

		/// <summary>
		/// The fallback font names are tried in array order. Courier New, Courier and Lucida
		/// Console are monospaced families, which keeps column-aligned text aligned.
		/// </summary>
		private string[] rtfFonts = { "Courier New Standard", "Courier Standard", "Courier", "Lucida Console", "Lucida Console Standard" };

		#endregion

		#region Timer

		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject is
		/// set, unlike the Windows.Forms timers declared below.
		/// </summary>
		private System.Timers.Timer timerUS;

		#endregion

		#region ListView

		private ListViewColumnSorter lvwColumnSorter;

		#endregion

		public MainForm(string[] args)
		{
			// Any argument at all, not only the expected six, selects module mode; without
			// arguments aWinEltavArgs is null.
			if (args.Length != 0)
			{
				_bStartAsModul = true;
				aWinEltavArgs = args;
			}
			else
			{
				_bStartAsModul = false;
				aWinEltavArgs = null;
			}
			// PDFsharp finds fonts only through a resolver
			clsFontResolver.Register();
            // wir brauchen Admin-Rechte
            StartAsAdmin();

			// das Form
			InitializeComponent();

			// Transparenz fuer Label-Backgrounds
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			
			// nun den Pfad fuer Ini-Datei ermitteln
			CreatePfadIni();
			// Ini-Datei lesen
			IniDataRead();
            // jetzt sind die Veranst.-Daten bekannt		
			// Startargumente in die Vars schreiben
			if (_bStartAsModul && aWinEltavArgs.Length == 6)
			{
				// im WinEltav besteht die Moeglichnkeit, dass -23 uebergeben wird !!
				// somit den fuehrenden Minus-Char entfernen !!
				aWinEltavArgs[5] = aWinEltavArgs[5].Replace("-", "");

				// Replace removes every '-' in the value. Only an exact "0" afterwards turns the
				// radio clock off, so "-0" gives false and "-23" becomes "23" and gives true. With
				// other than six arguments bAdapterMitFunkuhr keeps its default false.
				if (aWinEltavArgs[5] == "0")
				{
					bAdapterMitFunkuhr = false;
				}
				else
				{
					bAdapterMitFunkuhr = true;
				}
			}

			// dann alle Pfade hergerichten
			CreatePfade();

			// ListView-Sorter
			lvwColumnSorter = new ListViewColumnSorter();
			// Attached only after InitializeComponent has created lvInfo, and before any item
			// sorting can take place.
			this.lvInfo.ListViewItemSorter = lvwColumnSorter;

			// Runs on every start, in module mode as well.
			DeleteOldTeamViewer();

			// Only a start without arguments shows the start form; in module mode MainFormLoad
			// calls SetFormAsModul instead.
			if (!_bStartAsModul)
			{
				ShowStartForm();
			}
		}

		/// <summary>
		/// Runs after the constructor on first load. Application.DoEvents processes queued window
		/// messages from SetForm and SetComportStatus before the module layout is applied.
		/// </summary>
		private void MainFormLoad(object sender, EventArgs e)
		{
			SetForm();
			SetComportStatus();
			Application.DoEvents();
			if (_bStartAsModul)
			{
				SetFormAsModul();
			}
		}

		/// <summary>
		/// The setter shows mnuUpdateInfo exactly when the assigned value is true.
		/// </summary>
		public bool _bHasUpdates
		{
			get
			{
				return bHasUpdates;
			}
			set
			{
				bHasUpdates = value;
				if (value)
				{
					mnuUpdateInfo.Visible = true;
				}
				else
				{
					mnuUpdateInfo.Visible = false;
				}
			}
		}

		/// <summary>
		/// Every assignment, including one that repeats the current value, calls SetComportStatus
		/// so the display follows the flag.
		/// </summary>
		public bool _bComOpen
		{
			get
			{
				return bComOpen;
			}
			set
			{
				bComOpen = value;
				SetComportStatus();
			}
		}

		/// <summary>
		/// bCanOpenClosePort is set equal to each assigned value, so a direct write to
		/// bCanOpenClosePort only lasts until the next assignment here.
		/// </summary>
		public bool _bWaitForBg
		{
			get
			{
				return bWaitForBg;
			}
			set
			{
				bWaitForBg = value;
				if (value)
				{
					bCanOpenClosePort = true;
				}
				else
				{
					bCanOpenClosePort = false;
				}
			}
		}

		/// <summary>
		/// Assigning true starts exactly one init: EinsatzInit when _bDoEinsatzListe is set,
		/// otherwise AbschlagAltBgInit for bIsAltesBg and TfaInit for all other cases. Assigning
		/// true again reruns it, and false only stores the flag, so _bDoEinsatzListe and bIsAltesBg
		/// must be set before this.
		/// </summary>
		private bool _bIsBg
		{
			get
			{
				return bIsBg;
			}
			set
			{
				bIsBg = value;
				if (value)
				{
					if (!_bDoEinsatzListe)
					{
						if (!bIsAltesBg)
						{
							TfaInit();
						}
						else
						{
							AbschlagAltBgInit();
						}
					}
					else
					{
						EinsatzInit();
					}
				}
			}
		}

		/// <summary>
		/// Assigning true first empties sPrintText and sRecvPrintHex so the run starts from empty
		/// buffers. It then shows the info panel and prints through DoPrintBg when bIsAltesBg is
		/// set, otherwise through DoPrint. False only stores the flag.
		/// </summary>
		private bool _bDoPrint
		{
			get
			{
				return bDoPrint;
			}
			set
			{
				bDoPrint = value;
				if (value)
				{
					sPrintText = string.Empty;
					sRecvPrintHex = string.Empty;
					ShowPnlMcInfo(true);
					if (!bIsAltesBg)
					{
						DoPrint();
					}
					else
					{
						DoPrintBg();
					}
				}
			}
		}

		/// <summary>
		/// Assigning true empties the same two print buffers and calls DoPrintEinsatz. Unlike
		/// _bDoPrint it does not show the info panel, and it does not branch on bIsAltesBg.
		/// </summary>
		private bool _bDoPrintEinsatz
		{
			get
			{
				return bDoPrintEinsatz;
			}
			set
			{
				bDoPrintEinsatz = value;
				if (value)
				{
					sPrintText = string.Empty;
					sRecvPrintHex = string.Empty;
					DoPrintEinsatz();
				}
			}
		}

		// _bIsOnline auswerten
		private bool bIsOnline = false;
		/// <summary>
		/// Sets the status text and enables the online help, support and update menus only while
		/// online. _bLizenzOk also writes mnuSupport and mnuUpdates, so whichever of the two is
		/// assigned last decides their state.
		/// </summary>
		private bool _bIsOnline
		{
			get
			{
				return bIsOnline;
			}
			set
			{
				this.bIsOnline = value;
				if (!bIsOnline)
				{
					tsInfo.Text = "OFFLINE-Version";
					mnuHilfeOnline.Enabled = false;
					mnuSupport.Enabled = false;
					mnuUpdates.Enabled = false;
				}
				else
				{
					tsInfo.Text = "ONLINE-Version";
					mnuHilfeOnline.Enabled = true;
					mnuSupport.Enabled = true;
					mnuUpdates.Enabled = true;
				}
			}
		}

		private bool bLizenzOk = false;
		/// <summary>
		/// Builds the title from _cGAI._asProduct, an ONLINE or OFFLINE word taken from _bNetError
		/// rather than _bIsOnline, and a license part. For example, licensed, not in module mode,
		/// no net error, RegV 12, RV 3 gives "... (ONLINE-Version) .::. LIZENSIERT für RegV: 12 RV:
		/// 3 bis ..."; module mode drops the "LIZENSIERT für" prefix. The club numbers and
		/// sLizenzDatumGueltig are read at assignment time, so they must be set first.
		/// </summary>
		public bool _bLizenzOk
		{
			get
			{
				return bLizenzOk;
			}
			set
			{
				this.bLizenzOk = value;
				if (value)
				{
					string sOnline = "OFFLINE";
					if (!_bNetError)
					{
						sOnline = "ONLINE";
					}
					string sLizenz = string.Format("LIZENSIERT für RegV: {0} RV: {1} bis {2}",sClubRegvNr, sClubRvNr, sLizenzDatumGueltig);
					if (bStartAsModul)
					{
						sLizenz =  string.Format("RegV: {0} RV: {1} bis {2}", sClubRegvNr, sClubRvNr, sLizenzDatumGueltig);
					}
					this.Text = string.Format("{0} .::. ({1}-Version) .::. {2}", _cGAI._asProduct, sOnline, sLizenz);
					mnuSupport.Enabled = true;
					mnuUpdates.Enabled = true;
				}
				else
				{
					mnuSupport.Enabled = false;
					mnuUpdates.Enabled = false;
					string sOnline = "OFFLINE";
					if (!_bNetError)
					{
						sOnline = "ONLINE";
					}
					string sNaetig = "NICHT LIZENSIERT";
					if (_bLizenzVorhanden)
					{
						sNaetig = "Software Maintenance abgelaufen!";
					}
					this.Text = string.Format("{0} .::. ({1}-Version) .::. {2}", _cGAI._asProduct, sOnline, sNaetig);
				}
			}
		}
	
		/// <summary>
		/// Read only when _bLizenzOk is assigned false, where it picks the maintenance-expired text
		/// over the not-licensed one; set it before that assignment.
		/// </summary>
		public bool _bLizenzVorhanden = false;

		private bool bStartAsModul = false;
		/// <summary>
		/// gesetzt, wenn es aus WinEltav als Modul gestartet wird
		/// </summary>
		public bool _bStartAsModul
		{
			get
			{
				return bStartAsModul;
			}
			set
			{
				this.bStartAsModul = value;
			}
		}
		/// <summary>
		/// The constructor edits index 5 in place when there are six entries, so the array no
		/// longer holds the raw sixth argument.
		/// </summary>
		public string[] aWinEltavArgs;
		// UI-Schalter
		// wird die Einsatzliste aufgerufen ??		
		private bool bDoEinsatzListe = false;
		/// <summary>
		/// Every assignment calls ShowGbEinsatz with the new value; _bIsBg also reads this flag to
		/// choose EinsatzInit.
		/// </summary>
		public bool _bDoEinsatzListe
		{
			get
			{
				return bDoEinsatzListe;
			}
			set
			{
				this.bDoEinsatzListe = value;
				ShowGbEinsatz(value);
			}
		}

		public int iLizenzTageGueltig = 0;

		/// <summary>
		/// sReply is stored before DoWineltavAction runs, so that method sees the new text. The
		/// action runs synchronously on every assignment, even when the same reply arrives twice.
		/// </summary>
		public string _sReply
		{
			get
			{
				return sReply;
			}
			set
			{
				sReply = value;
				DoWineltavAction();
			}
		}

		#region von Drucker - Drucken

		#region iPrintPage

		private int iPrintPage = 0;
		#endregion
		#endregion

		#region Pfad2Org

		private bool _bDebugSaveOrg = false;
		#endregion

		#region Anweisungen - nüproUp

		private bool _bModWaitForBg = false;

		#endregion

		#region UI

		private Point pPnlAktInfoPoint;

		#endregion

		#region FU

		/// <summary>
		/// Set by the constructor from the sixth start argument in module mode; otherwise it keeps
		/// false.
		/// </summary>
		public bool bAdapterMitFunkuhr = false;

		#endregion

		public bool bAlt4 = false;

		#region Alte Hw

		// Hardware-Kennung fuer 'alte' Hardware: RALNONO/J/ANH
		public bool bIsAltesBg = false;

		#endregion

		#region Softwareversion; bes 1.5

		public bool bIsVersion15 = false;

		#endregion


		#region COM-Port Status

		public bool bCanOpenPort = false;

		#endregion

		#region Ordner

		// best. Ordner nach H-Nr anlegen ?
		public bool _bCreateSubDirs = false;

		#endregion		
		/// <summary>
		/// Relaunches the executable with the runas verb and the argument "restarted" unless the
		/// first argument already is "restarted". A process whose first argument is "restarted"
		/// ends with exit code 0, as does any process whose launch throws, for example when
		/// elevation is declined.
		/// </summary>
		private void StartAsAdmin()
		{
			try
			{
				string[] args = Environment.GetCommandLineArgs();
				if (args.Length <= 1 || args[1] != "restarted")
				{
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Application.ExecutablePath, "restarted") { Verb = "runas" });
				}
				else
				{
					Environment.Exit(0);
				}
			}
			catch (Exception)
			{
				Environment.Exit(0);
			}
		}

        /// <summary>
        /// Deletes a fixed-name executable next to the running assembly if it exists. Any
        /// exception, for example a locked file or one removed between the check and the delete, is
        /// swallowed.
        /// </summary>
        private void DeleteOldTeamViewer()
        {
            try
            {
                string sTeamViewer = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"TeamViewerQS_de-YOUR_QS_ID.exe");
                if (File.Exists(sTeamViewer))
                {
                    File.Delete(sTeamViewer);
                }
            }
            catch
            {
                // Schon geloescht
            }
        }		

		#region vom Main-Form - In Subs verwendet - evtl. in anderen Forms

		/// <summary>
		/// Win32 calls that change the system time zone and local time; Windows grants them only to
		/// processes holding the time-zone or system-time privilege, which normally means elevated.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "SetTimeZoneInformation", CharSet = CharSet.Auto)] private static extern bool SetTimeZoneInformation([In] ref TimeZoneInformation lpTimeZoneInformation);
		[DllImport("kernel32.dll", EntryPoint = "SetDynamicTimeZoneInformation", CharSet = CharSet.Auto)] private static extern bool SetDynamicTimeZoneInformation([In] ref DynamicTimeZoneInformation lpTimeZoneInformation);
		[DllImport("kernel32.dll", EntryPoint = "SetLocalTime")] private static extern bool SetLocalTime(ref SYSTEMTIME time);

		/// <summary>
		/// The Win32 error code for access denied.
		/// </summary>
		public const int ERROR_ACCESS_DENIED = 5;
		/// <summary>
		/// unchecked is required because 0x8013141B is above int.MaxValue, so the HRESULT is stored
		/// as its negative int bit pattern.
		/// </summary>
		public const int CORSEC_E_MISSING_STRONGNAME = unchecked((int)0x8013141B);

		private MsgBox mb;

		#endregion

		#region Steuerelemente

		/// <summary>
		/// A Windows.Forms timer, so its Tick runs on the UI thread, unlike timerUS.
		/// </summary>
		private System.Windows.Forms.Timer timerEinsatz;
		private Label lblModVerInfo;
		private Label lblModMenu;
		private Label lblModHilfe;
		private ToolStripMenuItem mnuComUndDruck;
		private Label lblModInfo;
		private Panel pnlMod;
		private GroupBox gbEinsatzInfo;
		private RichTextBox rtfEinsatz;
		private GroupBox gbEinsatz;
		private Label lblModul;
		private TextBox txtServerReply;
		private BackgroundWorker bw_TcpClient;
		private RadioButton rbAbschlag;
		private RadioButton rbEinsatzListe;
		private GroupBox gbAuswahl;
		private ToolStripMenuItem mnuEinsatzlisten;
		private ToolStripMenuItem mnuUpdateInfo;
		private ImageList ilMenu;
		private ColumnHeader columnHeader8;
		private ToolStripMenuItem mnuHilfeShow;
		private ColumnHeader columnHeader7;
		private Button btnFiOk;
		private ToolStripStatusLabel tsInfo;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ColumnHeader columnHeader6;
		private ToolStripMenuItem tsmLoeschen;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem tsmShowUs;
		private ContextMenuStrip contextMenu;
		private ColumnHeader columnHeader5;
		private Button btnNextBg;
		private Button btnPrintUs;
		private Label label6;
		private Label label7;
		private Label label8;
		private Label label9;
		private Label label10;
		public Label lblMcVersion;
		private Label label12;
		private Label label13;
		private Label label14;
		private Label label15;
		public Label lblMcSerNo;
		public Label lblMcZName;
		public Label lblMcZNr;
		public Label lblMcAnzZo;
		public Label lblMcAnschlag;
		public Label lblMcAbschlagSolroza;
		public Label lblMcAbschlagGps;
		public Label lblMcUhrDiff;
		private GroupBox gbAktMc;
		public GroupBox gbUhrenstreifen;
		private Panel pnlMcInfo;
		private System.Windows.Forms.Timer timerMs;
		private RichTextBox richTextBox1;
		private System.Windows.Forms.Timer timerTimeOut;
		private System.Windows.Forms.Timer timerSendTime;
		private Button button1;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader1;
		private ListView lvInfo;
		private ProgressBar pBarAkt;
		private ToolStripStatusLabel tsBg;
		private ToolStripStatusLabel tsCom;
		private Label lblLogo;
		public ImageList il24;
		private Button btnBgNotFound;
		private Label lblAkt;
		private PictureBox imgBgSo;
		private Panel pnlMain;
		private Panel pnlAktInfo;
		private Label lblBuild;
		private Label lblVersion;
		private PictureBox pictureBox1;
		private PictureBox pbLogoM;
		private PictureBox pbLogoR;
		private PictureBox pbLogoL;
		private RichTextBox rtfPrint;
		private GroupBox gbUebersicht;
		private FlowLayoutPanel flowSettings;
		private Label label5;
		private TextBox txtFlugNr;
		private NumericUpDown numFlugKW;
		private Label label2;
		private GroupBox gbFlugInfo;
		private ToolTip toolTip1;
		private PictureBox pbPortRefresh;
		private System.Windows.Forms.Timer timerFU;
		private FolderBrowserDialog fbDlg;
		private CheckBox cbCreateFlugOrdner;
		private PictureBox pbSetPfadUs;
		private TextBox txtPfadUs;
		private GroupBox gbPfad;
		private Label label3;
		private ComboBox cmbSelPrinter;
		private NumericUpDown numPrintAnz;
		private Label label4;
		private CheckBox cbPrintStandard;
		private GroupBox gbDruck;
		private Label l_FuStatus;
		private Label lblFuStatus;
		private Label label1;
		private ComboBox cmbComPort;
		private Button btnOpenPort;
		private GroupBox gbComPort;
		private ToolStripMenuItem mnuUeber;
		private ToolStripMenuItem mnuUpdates;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem mnuSupport;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem mnuLiesMich;
		private ToolStripMenuItem mnuHilfeOnline;
		private ToolStripMenuItem mnuHilfe;
		private ToolStripMenuItem mnuOptionen;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem mnuMail;
		private ToolStripMenuItem mnuDruck;
		private ToolStripMenuItem mnuCom;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem mnuClub;
		private ToolStripMenuItem mnuEinstellungen;
		private ToolStripMenuItem mnuShowUs;
		private ToolStripMenuItem mnuShow;
		private ToolStripMenuItem mnuExit;
		private ToolStripMenuItem mnuFile;
		private StatusStrip statusStrip1;
		private MenuStrip menuStrip1;
		private GroupBox gbDirektAdapter;
		private RadioButton rbOhneFU;
		private RadioButton rbMitFU;
		private Button button2;
		private System.Windows.Forms.Timer timerCheckCloseFile;
		private ImageList imgLn;
		private ImageList imgKreis;
		private ImageList ilMod;
		private Panel panel1;
		private Label lblModCom;
		private Label lblModBg;
		private ToolStripMenuItem mnuDirektAdapter;
		private Panel pnlAllInfo;
		private PictureBox pictureBox2;
		private PictureBox pictureBox6;
		private PictureBox pbMc;
		private PictureBox pictureBox5;
		private PictureBox pictureBox4;
		private PictureBox pbCom;
		private PictureBox pbNet;
		private Label lblModNewInfo;
		private ToolStripMenuItem mnuShowWD;
		private PictureBox pictureBox3;
		private Label label16;
		private NumericUpDown numEinTimeOut;
		private Label label11;
		private Button button3;
		private RichTextBox rtfEinsatzInfo;
		private Button btnPrintEinsatzInfo;
		private RichTextBox rtfEinsatzInfoPrint;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItem mnuVereine;
		private ComboBox cboEinTag;
		private Label label17;
		private PictureBox pbFunkuhrInfo;
		private Panel pnlFunkUhrInfo;
		private Label lblFuZeitStatus;
		private Label label19;
		private Label label18;
		private Label lblFuBatterie;
		private Label label23;
		private Label label22;
		private ProgressBar pBarMod;
		private Label lblAltBgInfo;
		private ToolStripSeparator mnuSepEinsatzUebersicht;
		private ToolStripMenuItem mnuEinsatzUebersicht;
		private Panel pnlModNew;
		private Panel pnlModNeuIcon;
		private PictureBox imgStatusBg;
		private PictureBox imgStatusMc;
		private PictureBox imgStatusFunk;
		private ImageList imgKreisNeu;
		private PictureBox imgStatusCom;
		private PictureBox imgStatusTs;

		#endregion
	}
}
