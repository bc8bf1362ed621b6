namespace CysaZo
{
	partial class MainForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShow = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowUs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEinsatzlisten = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowWD = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSepEinsatzUebersicht = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEinsatzUebersicht = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEinstellungen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClub = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCom = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDruck = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMail = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuOptionen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuComUndDruck = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDirektAdapter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuVereine = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHilfe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHilfeShow = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHilfeOnline = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLiesMich = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSupport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuUpdates = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUeber = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUpdateInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tsCom = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsBg = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsInfo = new System.Windows.Forms.ToolStripStatusLabel();
			this.gbComPort = new System.Windows.Forms.GroupBox();
			this.gbDruck = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numPrintAnz = new System.Windows.Forms.NumericUpDown();
			this.cmbSelPrinter = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbPrintStandard = new System.Windows.Forms.CheckBox();
			this.gbPfad = new System.Windows.Forms.GroupBox();
			this.cbCreateFlugOrdner = new System.Windows.Forms.CheckBox();
			this.pbSetPfadUs = new System.Windows.Forms.PictureBox();
			this.txtPfadUs = new System.Windows.Forms.TextBox();
			this.fbDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.timerFU = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.txtFlugNr = new System.Windows.Forms.TextBox();
			this.pbPortRefresh = new System.Windows.Forms.PictureBox();
			this.cmbComPort = new System.Windows.Forms.ComboBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.btnPrintEinsatzInfo = new System.Windows.Forms.Button();
			this.cboEinTag = new System.Windows.Forms.ComboBox();
			this.pbFunkuhrInfo = new System.Windows.Forms.PictureBox();
			this.gbFlugInfo = new System.Windows.Forms.GroupBox();
			this.btnFiOk = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.numFlugKW = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.gbUebersicht = new System.Windows.Forms.GroupBox();
			this.lvInfo = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.button1 = new System.Windows.Forms.Button();
			this.rtfPrint = new System.Windows.Forms.RichTextBox();
			this.flowSettings = new System.Windows.Forms.FlowLayoutPanel();
			this.gbAuswahl = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.numEinTimeOut = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.gbDirektAdapter = new System.Windows.Forms.GroupBox();
			this.rbOhneFU = new System.Windows.Forms.RadioButton();
			this.rbMitFU = new System.Windows.Forms.RadioButton();
			this.lblFuStatus = new System.Windows.Forms.Label();
			this.l_FuStatus = new System.Windows.Forms.Label();
			this.btnOpenPort = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.rbEinsatzListe = new System.Windows.Forms.RadioButton();
			this.rbAbschlag = new System.Windows.Forms.RadioButton();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.txtServerReply = new System.Windows.Forms.TextBox();
			this.pbLogoL = new System.Windows.Forms.PictureBox();
			this.pbLogoR = new System.Windows.Forms.PictureBox();
			this.pbLogoM = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblBuild = new System.Windows.Forms.Label();
			this.pnlAktInfo = new System.Windows.Forms.Panel();
			this.button3 = new System.Windows.Forms.Button();
			this.btnBgNotFound = new System.Windows.Forms.Button();
			this.il24 = new System.Windows.Forms.ImageList(this.components);
			this.pBarAkt = new System.Windows.Forms.ProgressBar();
			this.lblAkt = new System.Windows.Forms.Label();
			this.imgBgSo = new System.Windows.Forms.PictureBox();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.gbEinsatz = new System.Windows.Forms.GroupBox();
			this.gbEinsatzInfo = new System.Windows.Forms.GroupBox();
			this.label17 = new System.Windows.Forms.Label();
			this.rtfEinsatzInfo = new System.Windows.Forms.RichTextBox();
			this.rtfEinsatzInfoPrint = new System.Windows.Forms.RichTextBox();
			this.rtfEinsatz = new System.Windows.Forms.RichTextBox();
			this.pnlMcInfo = new System.Windows.Forms.Panel();
			this.btnNextBg = new System.Windows.Forms.Button();
			this.btnPrintUs = new System.Windows.Forms.Button();
			this.gbUhrenstreifen = new System.Windows.Forms.GroupBox();
			this.gbAktMc = new System.Windows.Forms.GroupBox();
			this.lblMcUhrDiff = new System.Windows.Forms.Label();
			this.lblMcAbschlagGps = new System.Windows.Forms.Label();
			this.lblMcAbschlagSolroza = new System.Windows.Forms.Label();
			this.lblMcAnschlag = new System.Windows.Forms.Label();
			this.lblMcAnzZo = new System.Windows.Forms.Label();
			this.lblMcZNr = new System.Windows.Forms.Label();
			this.lblMcZName = new System.Windows.Forms.Label();
			this.lblMcSerNo = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.lblMcVersion = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.lblLogo = new System.Windows.Forms.Label();
			this.timerSendTime = new System.Windows.Forms.Timer(this.components);
			this.timerTimeOut = new System.Windows.Forms.Timer(this.components);
			this.timerMs = new System.Windows.Forms.Timer(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmShowUs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmLoeschen = new System.Windows.Forms.ToolStripMenuItem();
			this.ilMenu = new System.Windows.Forms.ImageList(this.components);
			this.bw_TcpClient = new System.ComponentModel.BackgroundWorker();
			this.lblModul = new System.Windows.Forms.Label();
			this.pnlMod = new System.Windows.Forms.Panel();
			this.lblAltBgInfo = new System.Windows.Forms.Label();
			this.lblModMenu = new System.Windows.Forms.Label();
			this.lblModVerInfo = new System.Windows.Forms.Label();
			this.pBarMod = new System.Windows.Forms.ProgressBar();
			this.pnlAllInfo = new System.Windows.Forms.Panel();
			this.lblModNewInfo = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.pbMc = new System.Windows.Forms.PictureBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pbCom = new System.Windows.Forms.PictureBox();
			this.pbNet = new System.Windows.Forms.PictureBox();
			this.lblModInfo = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblModBg = new System.Windows.Forms.Label();
			this.lblModCom = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.lblModHilfe = new System.Windows.Forms.Label();
			this.timerEinsatz = new System.Windows.Forms.Timer(this.components);
			this.timerCheckCloseFile = new System.Windows.Forms.Timer(this.components);
			this.imgLn = new System.Windows.Forms.ImageList(this.components);
			this.imgKreis = new System.Windows.Forms.ImageList(this.components);
			this.ilMod = new System.Windows.Forms.ImageList(this.components);
			this.pnlFunkUhrInfo = new System.Windows.Forms.Panel();
			this.label22 = new System.Windows.Forms.Label();
			this.lblFuBatterie = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.lblFuZeitStatus = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.pnlModNew = new System.Windows.Forms.Panel();
			this.pnlModNeuIcon = new System.Windows.Forms.Panel();
			this.imgStatusCom = new System.Windows.Forms.PictureBox();
			this.imgStatusBg = new System.Windows.Forms.PictureBox();
			this.imgStatusMc = new System.Windows.Forms.PictureBox();
			this.imgStatusFunk = new System.Windows.Forms.PictureBox();
			this.imgKreisNeu = new System.Windows.Forms.ImageList(this.components);
			this.imgStatusTs = new System.Windows.Forms.PictureBox();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.gbDruck.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPrintAnz)).BeginInit();
			this.gbPfad.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSetPfadUs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPortRefresh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFunkuhrInfo)).BeginInit();
			this.gbFlugInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numFlugKW)).BeginInit();
			this.gbUebersicht.SuspendLayout();
			this.flowSettings.SuspendLayout();
			this.gbAuswahl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numEinTimeOut)).BeginInit();
			this.gbDirektAdapter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoM)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlAktInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgBgSo)).BeginInit();
			this.pnlMain.SuspendLayout();
			this.gbEinsatz.SuspendLayout();
			this.gbEinsatzInfo.SuspendLayout();
			this.pnlMcInfo.SuspendLayout();
			this.gbUhrenstreifen.SuspendLayout();
			this.gbAktMc.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.pnlMod.SuspendLayout();
			this.pnlAllInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbMc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbNet)).BeginInit();
			this.panel1.SuspendLayout();
			this.pnlFunkUhrInfo.SuspendLayout();
			this.pnlModNew.SuspendLayout();
			this.pnlModNeuIcon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusCom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusBg)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusMc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusFunk)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusTs)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFile,
			this.mnuShow,
			this.mnuEinstellungen,
			this.mnuHilfe,
			this.mnuUpdateInfo});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1318, 28);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuExit});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Size = new System.Drawing.Size(57, 24);
			this.mnuFile.Text = "&Datei";
			// 
			// mnuExit
			// 
			this.mnuExit.Image = ((System.Drawing.Image)(resources.GetObject("mnuExit.Image")));
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Size = new System.Drawing.Size(136, 24);
			this.mnuExit.Text = "&Beenden";
			this.mnuExit.Click += new System.EventHandler(this.MnuExitClick);
			// 
			// mnuShow
			// 
			this.mnuShow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuShowUs,
			this.mnuEinsatzlisten,
			this.mnuShowWD,
			this.mnuSepEinsatzUebersicht,
			this.mnuEinsatzUebersicht});
			this.mnuShow.Name = "mnuShow";
			this.mnuShow.Size = new System.Drawing.Size(83, 24);
			this.mnuShow.Text = "&Anzeigen";
			// 
			// mnuShowUs
			// 
			this.mnuShowUs.Image = ((System.Drawing.Image)(resources.GetObject("mnuShowUs.Image")));
			this.mnuShowUs.Name = "mnuShowUs";
			this.mnuShowUs.Size = new System.Drawing.Size(184, 24);
			this.mnuShowUs.Text = "&Uhrenstreifen";
			this.mnuShowUs.Click += new System.EventHandler(this.MnuShowUsClick);
			// 
			// mnuEinsatzlisten
			// 
			this.mnuEinsatzlisten.Image = ((System.Drawing.Image)(resources.GetObject("mnuEinsatzlisten.Image")));
			this.mnuEinsatzlisten.Name = "mnuEinsatzlisten";
			this.mnuEinsatzlisten.Size = new System.Drawing.Size(184, 24);
			this.mnuEinsatzlisten.Text = "&Einsatzlisten";
			this.mnuEinsatzlisten.Click += new System.EventHandler(this.MnuEinsatzlistenClick);
			// 
			// mnuShowWD
			// 
			this.mnuShowWD.Image = ((System.Drawing.Image)(resources.GetObject("mnuShowWD.Image")));
			this.mnuShowWD.Name = "mnuShowWD";
			this.mnuShowWD.Size = new System.Drawing.Size(184, 24);
			this.mnuShowWD.Text = "&W-Dateien";
			this.mnuShowWD.Click += new System.EventHandler(this.MnuShowWDClick);
			// 
			// mnuSepEinsatzUebersicht
			// 
			this.mnuSepEinsatzUebersicht.Name = "mnuSepEinsatzUebersicht";
			this.mnuSepEinsatzUebersicht.Size = new System.Drawing.Size(181, 6);
			// 
			// mnuEinsatzUebersicht
			// 
			this.mnuEinsatzUebersicht.Name = "mnuEinsatzUebersicht";
			this.mnuEinsatzUebersicht.Size = new System.Drawing.Size(184, 24);
			this.mnuEinsatzUebersicht.Text = "Einsatzübersicht";
			this.mnuEinsatzUebersicht.Click += new System.EventHandler(this.mnuEinsatzUebersicht_Click);
			// 
			// mnuEinstellungen
			// 
			this.mnuEinstellungen.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuClub,
			this.toolStripSeparator1,
			this.mnuCom,
			this.mnuDruck,
			this.mnuMail,
			this.toolStripSeparator2,
			this.mnuOptionen,
			this.mnuComUndDruck,
			this.mnuDirektAdapter,
			this.toolStripSeparator6,
			this.mnuVereine});
			this.mnuEinstellungen.Name = "mnuEinstellungen";
			this.mnuEinstellungen.Size = new System.Drawing.Size(109, 24);
			this.mnuEinstellungen.Text = "&Einstellungen";
			// 
			// mnuClub
			// 
			this.mnuClub.Name = "mnuClub";
			this.mnuClub.Size = new System.Drawing.Size(282, 24);
			this.mnuClub.Text = "&Club";
			this.mnuClub.Click += new System.EventHandler(this.MnuClubClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(279, 6);
			this.toolStripSeparator1.Visible = false;
			// 
			// mnuCom
			// 
			this.mnuCom.Image = ((System.Drawing.Image)(resources.GetObject("mnuCom.Image")));
			this.mnuCom.Name = "mnuCom";
			this.mnuCom.Size = new System.Drawing.Size(282, 24);
			this.mnuCom.Text = "&Serielle Schnittstelle (COM)";
			this.mnuCom.Visible = false;
			this.mnuCom.Click += new System.EventHandler(this.MnuComClick);
			// 
			// mnuDruck
			// 
			this.mnuDruck.Image = ((System.Drawing.Image)(resources.GetObject("mnuDruck.Image")));
			this.mnuDruck.Name = "mnuDruck";
			this.mnuDruck.Size = new System.Drawing.Size(282, 24);
			this.mnuDruck.Text = "&Druck";
			this.mnuDruck.Visible = false;
			this.mnuDruck.Click += new System.EventHandler(this.MnuDruckClick);
			// 
			// mnuMail
			// 
			this.mnuMail.Name = "mnuMail";
			this.mnuMail.Size = new System.Drawing.Size(282, 24);
			this.mnuMail.Text = "&E-Mail";
			this.mnuMail.Visible = false;
			this.mnuMail.Click += new System.EventHandler(this.MnuMailClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(279, 6);
			this.toolStripSeparator2.Visible = false;
			// 
			// mnuOptionen
			// 
			this.mnuOptionen.Image = ((System.Drawing.Image)(resources.GetObject("mnuOptionen.Image")));
			this.mnuOptionen.Name = "mnuOptionen";
			this.mnuOptionen.Size = new System.Drawing.Size(282, 24);
			this.mnuOptionen.Text = "&Optionen ...";
			this.mnuOptionen.Visible = false;
			this.mnuOptionen.Click += new System.EventHandler(this.MnuOptionenClick);
			// 
			// mnuComUndDruck
			// 
			this.mnuComUndDruck.Image = ((System.Drawing.Image)(resources.GetObject("mnuComUndDruck.Image")));
			this.mnuComUndDruck.Name = "mnuComUndDruck";
			this.mnuComUndDruck.Size = new System.Drawing.Size(282, 24);
			this.mnuComUndDruck.Text = "Serielle Schnittstelle und Druck";
			this.mnuComUndDruck.Click += new System.EventHandler(this.MnuComUndDruckClick);
			// 
			// mnuDirektAdapter
			// 
			this.mnuDirektAdapter.Name = "mnuDirektAdapter";
			this.mnuDirektAdapter.Size = new System.Drawing.Size(282, 24);
			this.mnuDirektAdapter.Text = "&Direkt-Adapter";
			this.mnuDirektAdapter.Click += new System.EventHandler(this.MnuDirektAdapterClick);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(279, 6);
			// 
			// mnuVereine
			// 
			this.mnuVereine.Name = "mnuVereine";
			this.mnuVereine.Size = new System.Drawing.Size(282, 24);
			this.mnuVereine.Text = "&Vereine der RV";
			this.mnuVereine.Click += new System.EventHandler(this.mnuVereine_Click);
			// 
			// mnuHilfe
			// 
			this.mnuHilfe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuHilfeShow,
			this.mnuHilfeOnline,
			this.mnuLiesMich,
			this.toolStripSeparator3,
			this.mnuSupport,
			this.toolStripSeparator4,
			this.mnuUpdates,
			this.mnuUeber});
			this.mnuHilfe.Name = "mnuHilfe";
			this.mnuHilfe.Size = new System.Drawing.Size(53, 24);
			this.mnuHilfe.Text = "&Hilfe";
			// 
			// mnuHilfeShow
			// 
			this.mnuHilfeShow.Image = ((System.Drawing.Image)(resources.GetObject("mnuHilfeShow.Image")));
			this.mnuHilfeShow.Name = "mnuHilfeShow";
			this.mnuHilfeShow.Size = new System.Drawing.Size(220, 24);
			this.mnuHilfeShow.Text = "&Hilfe";
			this.mnuHilfeShow.Click += new System.EventHandler(this.MnuHilfeShowClick);
			// 
			// mnuHilfeOnline
			// 
			this.mnuHilfeOnline.Name = "mnuHilfeOnline";
			this.mnuHilfeOnline.Size = new System.Drawing.Size(220, 24);
			this.mnuHilfeOnline.Text = "&Online Hilfe";
			this.mnuHilfeOnline.Visible = false;
			this.mnuHilfeOnline.Click += new System.EventHandler(this.MnuHilfeOnlineClick);
			// 
			// mnuLiesMich
			// 
			this.mnuLiesMich.Name = "mnuLiesMich";
			this.mnuLiesMich.Size = new System.Drawing.Size(220, 24);
			this.mnuLiesMich.Text = "&Lies mich";
			this.mnuLiesMich.Visible = false;
			this.mnuLiesMich.Click += new System.EventHandler(this.MnuLiesMichClick);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
			// 
			// mnuSupport
			// 
			this.mnuSupport.Image = ((System.Drawing.Image)(resources.GetObject("mnuSupport.Image")));
			this.mnuSupport.Name = "mnuSupport";
			this.mnuSupport.Size = new System.Drawing.Size(220, 24);
			this.mnuSupport.Text = "&Support";
			this.mnuSupport.Click += new System.EventHandler(this.MnuSupportClick);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
			// 
			// mnuUpdates
			// 
			this.mnuUpdates.Image = ((System.Drawing.Image)(resources.GetObject("mnuUpdates.Image")));
			this.mnuUpdates.Name = "mnuUpdates";
			this.mnuUpdates.Size = new System.Drawing.Size(220, 24);
			this.mnuUpdates.Text = "Nach &Updates suchen";
			this.mnuUpdates.Click += new System.EventHandler(this.MnuUpdatesClick);
			// 
			// mnuUeber
			// 
			this.mnuUeber.Image = ((System.Drawing.Image)(resources.GetObject("mnuUeber.Image")));
			this.mnuUeber.Name = "mnuUeber";
			this.mnuUeber.Size = new System.Drawing.Size(220, 24);
			this.mnuUeber.Text = "Ü&ber";
			this.mnuUeber.Click += new System.EventHandler(this.MnuUeberClick);
			// 
			// mnuUpdateInfo
			// 
			this.mnuUpdateInfo.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
			this.mnuUpdateInfo.ForeColor = System.Drawing.Color.Maroon;
			this.mnuUpdateInfo.Name = "mnuUpdateInfo";
			this.mnuUpdateInfo.Size = new System.Drawing.Size(180, 24);
			this.mnuUpdateInfo.Text = "UPDATE VORHANDEN";
			this.mnuUpdateInfo.Click += new System.EventHandler(this.MnuUpdateInfoClick);
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsCom,
			this.tsBg,
			this.toolStripStatusLabel1,
			this.tsInfo});
			this.statusStrip1.Location = new System.Drawing.Point(0, 761);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(1318, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// tsCom
			// 
			this.tsCom.AutoSize = false;
			this.tsCom.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this.tsCom.Image = ((System.Drawing.Image)(resources.GetObject("tsCom.Image")));
			this.tsCom.Name = "tsCom";
			this.tsCom.Size = new System.Drawing.Size(250, 17);
			this.tsCom.Text = "COM-Port (COM1) nicht verbunden";
			this.tsCom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tsCom.TextChanged += new System.EventHandler(this.TsComTextChanged);
			// 
			// tsBg
			// 
			this.tsBg.AutoSize = false;
			this.tsBg.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this.tsBg.Image = ((System.Drawing.Image)(resources.GetObject("tsBg.Image")));
			this.tsBg.Name = "tsBg";
			this.tsBg.Size = new System.Drawing.Size(250, 17);
			this.tsBg.Text = "Kein Bediengerät verbunden";
			this.tsBg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tsBg.TextChanged += new System.EventHandler(this.TsBgTextChanged);
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
			// 
			// tsInfo
			// 
			this.tsInfo.Name = "tsInfo";
			this.tsInfo.Size = new System.Drawing.Size(803, 17);
			this.tsInfo.Spring = true;
			this.tsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbComPort
			// 
			this.gbComPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbComPort.Location = new System.Drawing.Point(3, 184);
			this.gbComPort.Name = "gbComPort";
			this.gbComPort.Size = new System.Drawing.Size(303, 91);
			this.gbComPort.TabIndex = 2;
			this.gbComPort.TabStop = false;
			this.gbComPort.Text = " Serielle Schnittstelle (COM) ";
			this.gbComPort.Visible = false;
			// 
			// gbDruck
			// 
			this.gbDruck.Controls.Add(this.label4);
			this.gbDruck.Controls.Add(this.numPrintAnz);
			this.gbDruck.Controls.Add(this.cmbSelPrinter);
			this.gbDruck.Controls.Add(this.label3);
			this.gbDruck.Controls.Add(this.cbPrintStandard);
			this.gbDruck.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbDruck.Location = new System.Drawing.Point(3, 281);
			this.gbDruck.Name = "gbDruck";
			this.gbDruck.Size = new System.Drawing.Size(303, 140);
			this.gbDruck.TabIndex = 3;
			this.gbDruck.TabStop = false;
			this.gbDruck.Text = " Druckeinstellungen ";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(100, 111);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(135, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "Anzahl Ausdrucke:";
			// 
			// numPrintAnz
			// 
			this.numPrintAnz.Location = new System.Drawing.Point(241, 109);
			this.numPrintAnz.Maximum = new decimal(new int[] {
			10,
			0,
			0,
			0});
			this.numPrintAnz.Name = "numPrintAnz";
			this.numPrintAnz.Size = new System.Drawing.Size(46, 21);
			this.numPrintAnz.TabIndex = 3;
			this.numPrintAnz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numPrintAnz.ValueChanged += new System.EventHandler(this.NumPrintAnzValueChanged);
			// 
			// cmbSelPrinter
			// 
			this.cmbSelPrinter.FormattingEnabled = true;
			this.cmbSelPrinter.Location = new System.Drawing.Point(22, 82);
			this.cmbSelPrinter.Name = "cmbSelPrinter";
			this.cmbSelPrinter.Size = new System.Drawing.Size(265, 23);
			this.cmbSelPrinter.TabIndex = 2;
			this.cmbSelPrinter.SelectedIndexChanged += new System.EventHandler(this.CmbSelPrinterSelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(22, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(265, 23);
			this.label3.TabIndex = 1;
			this.label3.Text = "Oder einen Drucker auswählen";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbPrintStandard
			// 
			this.cbPrintStandard.Location = new System.Drawing.Point(22, 29);
			this.cbPrintStandard.Name = "cbPrintStandard";
			this.cbPrintStandard.Size = new System.Drawing.Size(265, 24);
			this.cbPrintStandard.TabIndex = 0;
			this.cbPrintStandard.Text = "Standarddrucker verwenden";
			this.cbPrintStandard.UseVisualStyleBackColor = true;
			this.cbPrintStandard.CheckedChanged += new System.EventHandler(this.CbPrintStandardCheckedChanged);
			// 
			// gbPfad
			// 
			this.gbPfad.Controls.Add(this.cbCreateFlugOrdner);
			this.gbPfad.Controls.Add(this.pbSetPfadUs);
			this.gbPfad.Controls.Add(this.txtPfadUs);
			this.gbPfad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbPfad.Location = new System.Drawing.Point(3, 427);
			this.gbPfad.Name = "gbPfad";
			this.gbPfad.Size = new System.Drawing.Size(303, 66);
			this.gbPfad.TabIndex = 4;
			this.gbPfad.TabStop = false;
			this.gbPfad.Text = " Pfad zu den Dateien  ";
			// 
			// cbCreateFlugOrdner
			// 
			this.cbCreateFlugOrdner.Location = new System.Drawing.Point(22, 55);
			this.cbCreateFlugOrdner.Name = "cbCreateFlugOrdner";
			this.cbCreateFlugOrdner.Size = new System.Drawing.Size(235, 24);
			this.cbCreateFlugOrdner.TabIndex = 2;
			this.cbCreateFlugOrdner.Text = "Unterordner für jeden Flug erstellen";
			this.cbCreateFlugOrdner.UseVisualStyleBackColor = true;
			this.cbCreateFlugOrdner.Visible = false;
			this.cbCreateFlugOrdner.CheckedChanged += new System.EventHandler(this.CbCreateFlugOrdnerCheckedChanged);
			// 
			// pbSetPfadUs
			// 
			this.pbSetPfadUs.Image = ((System.Drawing.Image)(resources.GetObject("pbSetPfadUs.Image")));
			this.pbSetPfadUs.Location = new System.Drawing.Point(263, 25);
			this.pbSetPfadUs.Name = "pbSetPfadUs";
			this.pbSetPfadUs.Size = new System.Drawing.Size(24, 24);
			this.pbSetPfadUs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbSetPfadUs.TabIndex = 1;
			this.pbSetPfadUs.TabStop = false;
			this.toolTip1.SetToolTip(this.pbSetPfadUs, "Ordner auswählen oder erstellen.");
			this.pbSetPfadUs.Click += new System.EventHandler(this.PbSetPfadUsClick);
			this.pbSetPfadUs.MouseLeave += new System.EventHandler(this.PbSetPfadUsMouseLeave);
			this.pbSetPfadUs.MouseHover += new System.EventHandler(this.PbSetPfadUsMouseHover);
			// 
			// txtPfadUs
			// 
			this.txtPfadUs.Location = new System.Drawing.Point(22, 29);
			this.txtPfadUs.Name = "txtPfadUs";
			this.txtPfadUs.ReadOnly = true;
			this.txtPfadUs.Size = new System.Drawing.Size(235, 21);
			this.txtPfadUs.TabIndex = 0;
			this.txtPfadUs.MouseHover += new System.EventHandler(this.TxtPfadUsMouseHover);
			this.txtPfadUs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TxtPfadUsMouseUp);
			// 
			// timerFU
			// 
			this.timerFU.Tick += new System.EventHandler(this.TimerFUTick);
			// 
			// toolTip1
			// 
			this.toolTip1.BackColor = System.Drawing.SystemColors.HotTrack;
			this.toolTip1.ForeColor = System.Drawing.Color.White;
			// 
			// txtFlugNr
			// 
			this.txtFlugNr.Location = new System.Drawing.Point(186, 25);
			this.txtFlugNr.Name = "txtFlugNr";
			this.txtFlugNr.Size = new System.Drawing.Size(49, 20);
			this.txtFlugNr.TabIndex = 3;
			this.txtFlugNr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.txtFlugNr, "Bitte geben Sie hier die Flugnummer ein.");
			// 
			// pbPortRefresh
			// 
			this.pbPortRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbPortRefresh.Image = ((System.Drawing.Image)(resources.GetObject("pbPortRefresh.Image")));
			this.pbPortRefresh.Location = new System.Drawing.Point(267, 108);
			this.pbPortRefresh.Name = "pbPortRefresh";
			this.pbPortRefresh.Size = new System.Drawing.Size(24, 24);
			this.pbPortRefresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbPortRefresh.TabIndex = 12;
			this.pbPortRefresh.TabStop = false;
			this.toolTip1.SetToolTip(this.pbPortRefresh, "COM-Port Liste aktualsieren");
			this.pbPortRefresh.Click += new System.EventHandler(this.PbPortRefreshClick);
			// 
			// cmbComPort
			// 
			this.cmbComPort.FormattingEnabled = true;
			this.cmbComPort.Location = new System.Drawing.Point(97, 111);
			this.cmbComPort.Name = "cmbComPort";
			this.cmbComPort.Size = new System.Drawing.Size(68, 23);
			this.cmbComPort.TabIndex = 8;
			this.toolTip1.SetToolTip(this.cmbComPort, "Bitte wählen Sie den COM-Port aus an dem der Clubabschlagadapter angeschlossen is" +
			"t.");
			this.cmbComPort.SelectedIndexChanged += new System.EventHandler(this.CmbComPortSelectedIndexChanged);
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(26, 79);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(21, 21);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 17;
			this.pictureBox3.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox3, "Sollte beim Ausdruck Teile der Einsatzliste fehlen,\r\nkönnen Sie hier den Timeout " +
			"für die Einsatzlisten verändern.\r\n\r\nDie empfohlene Einstellung beträgt 6 Sekunden" +
			".");
			// 
			// btnPrintEinsatzInfo
			// 
			this.btnPrintEinsatzInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnPrintEinsatzInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnPrintEinsatzInfo.Image = ((System.Drawing.Image)(resources.GetObject("btnPrintEinsatzInfo.Image")));
			this.btnPrintEinsatzInfo.Location = new System.Drawing.Point(6, 544);
			this.btnPrintEinsatzInfo.Name = "btnPrintEinsatzInfo";
			this.btnPrintEinsatzInfo.Size = new System.Drawing.Size(337, 29);
			this.btnPrintEinsatzInfo.TabIndex = 1;
			this.btnPrintEinsatzInfo.Text = "Einsatz-Info\'s drucken";
			this.btnPrintEinsatzInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnPrintEinsatzInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip1.SetToolTip(this.btnPrintEinsatzInfo, "Die Einsatzübersicht wird auf dem \r\neingestellten Drucker ausgegeben!\r\n\r\nDie Anz" +
			"ahl der Ausdrucke müssen \r\nsie nicht verändern.");
			this.btnPrintEinsatzInfo.UseVisualStyleBackColor = true;
			this.btnPrintEinsatzInfo.Click += new System.EventHandler(this.btnPrintEinsatzInfo_Click);
			// 
			// cboEinTag
			// 
			this.cboEinTag.FormattingEnabled = true;
			this.cboEinTag.Location = new System.Drawing.Point(185, 23);
			this.cboEinTag.Name = "cboEinTag";
			this.cboEinTag.Size = new System.Drawing.Size(144, 23);
			this.cboEinTag.TabIndex = 4;
			this.toolTip1.SetToolTip(this.cboEinTag, "Hier wählen Sie den Einsatztag aus.\r\n\r\nBitte beachten Sie das nachfolgende\r\nEinsa" +
			"tzlisten dem eingestellten Datum \r\nzugeordnet werden!\r\n");
			this.cboEinTag.SelectedIndexChanged += new System.EventHandler(this.cboEinTag_SelectedIndexChanged);
			// 
			// pbFunkuhrInfo
			// 
			this.pbFunkuhrInfo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbFunkuhrInfo.Image = ((System.Drawing.Image)(resources.GetObject("pbFunkuhrInfo.Image")));
			this.pbFunkuhrInfo.Location = new System.Drawing.Point(26, 137);
			this.pbFunkuhrInfo.Name = "pbFunkuhrInfo";
			this.pbFunkuhrInfo.Size = new System.Drawing.Size(21, 21);
			this.pbFunkuhrInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbFunkuhrInfo.TabIndex = 18;
			this.pbFunkuhrInfo.TabStop = false;
			this.toolTip1.SetToolTip(this.pbFunkuhrInfo, "\r\n");
			this.pbFunkuhrInfo.Click += new System.EventHandler(this.pbFunkuhrInfo_Click);
			this.pbFunkuhrInfo.MouseLeave += new System.EventHandler(this.pbFunkuhrInfo_MouseLeave);
			this.pbFunkuhrInfo.MouseHover += new System.EventHandler(this.pbFunkuhrInfo_MouseHover);
			// 
			// gbFlugInfo
			// 
			this.gbFlugInfo.Controls.Add(this.btnFiOk);
			this.gbFlugInfo.Controls.Add(this.txtFlugNr);
			this.gbFlugInfo.Controls.Add(this.label5);
			this.gbFlugInfo.Controls.Add(this.numFlugKW);
			this.gbFlugInfo.Controls.Add(this.label2);
			this.gbFlugInfo.Location = new System.Drawing.Point(3, 499);
			this.gbFlugInfo.Name = "gbFlugInfo";
			this.gbFlugInfo.Size = new System.Drawing.Size(303, 64);
			this.gbFlugInfo.TabIndex = 5;
			this.gbFlugInfo.TabStop = false;
			this.gbFlugInfo.Text = " Fluginformationen ";
			// 
			// btnFiOk
			// 
			this.btnFiOk.Location = new System.Drawing.Point(246, 23);
			this.btnFiOk.Name = "btnFiOk";
			this.btnFiOk.Size = new System.Drawing.Size(41, 23);
			this.btnFiOk.TabIndex = 4;
			this.btnFiOk.Text = "OK";
			this.btnFiOk.UseVisualStyleBackColor = true;
			this.btnFiOk.Click += new System.EventHandler(this.BtnFiOkClick);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(138, 28);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "Flug-Nr.:";
			// 
			// numFlugKW
			// 
			this.numFlugKW.Location = new System.Drawing.Point(77, 26);
			this.numFlugKW.Maximum = new decimal(new int[] {
			52,
			0,
			0,
			0});
			this.numFlugKW.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numFlugKW.Name = "numFlugKW";
			this.numFlugKW.Size = new System.Drawing.Size(45, 20);
			this.numFlugKW.TabIndex = 1;
			this.numFlugKW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numFlugKW.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numFlugKW.ValueChanged += new System.EventHandler(this.NumFlugKWValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(22, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Flug KW:";
			// 
			// gbUebersicht
			// 
			this.gbUebersicht.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.gbUebersicht.Controls.Add(this.lvInfo);
			this.gbUebersicht.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbUebersicht.Location = new System.Drawing.Point(321, 14);
			this.gbUebersicht.Name = "gbUebersicht";
			this.gbUebersicht.Size = new System.Drawing.Size(971, 597);
			this.gbUebersicht.TabIndex = 1;
			this.gbUebersicht.TabStop = false;
			this.gbUebersicht.Text = " Übersicht ";
			// 
			// lvInfo
			// 
			this.lvInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader5,
			this.columnHeader7,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4,
			this.columnHeader6,
			this.columnHeader8});
			this.lvInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvInfo.FullRowSelect = true;
			this.lvInfo.GridLines = true;
			this.lvInfo.Location = new System.Drawing.Point(6, 31);
			this.lvInfo.Name = "lvInfo";
			this.lvInfo.Size = new System.Drawing.Size(958, 556);
			this.lvInfo.TabIndex = 0;
			this.lvInfo.UseCompatibleStateImageBehavior = false;
			this.lvInfo.View = System.Windows.Forms.View.Details;
			this.lvInfo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.LvInfoColumnClick);
			this.lvInfo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LvInfoMouseUp);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Abschlag am";
			this.columnHeader1.Width = 130;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "KW";
			this.columnHeader5.Width = 35;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Auflassort";
			this.columnHeader7.Width = 80;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "MC - Seriennummer";
			this.columnHeader2.Width = 133;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Schlagname";
			this.columnHeader3.Width = 200;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Züchternummer";
			this.columnHeader4.Width = 100;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Uhrenstreifen";
			this.columnHeader6.Width = 260;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "";
			this.columnHeader8.Width = 1;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(3, 587);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.Button1Click);
			// 
			// rtfPrint
			// 
			this.rtfPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtfPrint.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfPrint.Location = new System.Drawing.Point(6, 19);
			this.rtfPrint.Name = "rtfPrint";
			this.rtfPrint.ReadOnly = true;
			this.rtfPrint.Size = new System.Drawing.Size(594, 563);
			this.rtfPrint.TabIndex = 0;
			this.rtfPrint.Text = "";
			// 
			// flowSettings
			// 
			this.flowSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.flowSettings.Controls.Add(this.gbAuswahl);
			this.flowSettings.Controls.Add(this.gbComPort);
			this.flowSettings.Controls.Add(this.gbDruck);
			this.flowSettings.Controls.Add(this.gbPfad);
			this.flowSettings.Controls.Add(this.gbFlugInfo);
			this.flowSettings.Controls.Add(this.richTextBox1);
			this.flowSettings.Controls.Add(this.button1);
			this.flowSettings.Controls.Add(this.txtServerReply);
			this.flowSettings.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowSettings.Location = new System.Drawing.Point(3, 3);
			this.flowSettings.Name = "flowSettings";
			this.flowSettings.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.flowSettings.Size = new System.Drawing.Size(312, 613);
			this.flowSettings.TabIndex = 7;
			// 
			// gbAuswahl
			// 
			this.gbAuswahl.Controls.Add(this.pbFunkuhrInfo);
			this.gbAuswahl.Controls.Add(this.pictureBox3);
			this.gbAuswahl.Controls.Add(this.label16);
			this.gbAuswahl.Controls.Add(this.numEinTimeOut);
			this.gbAuswahl.Controls.Add(this.label11);
			this.gbAuswahl.Controls.Add(this.gbDirektAdapter);
			this.gbAuswahl.Controls.Add(this.pbPortRefresh);
			this.gbAuswahl.Controls.Add(this.lblFuStatus);
			this.gbAuswahl.Controls.Add(this.l_FuStatus);
			this.gbAuswahl.Controls.Add(this.btnOpenPort);
			this.gbAuswahl.Controls.Add(this.cmbComPort);
			this.gbAuswahl.Controls.Add(this.label1);
			this.gbAuswahl.Controls.Add(this.rbEinsatzListe);
			this.gbAuswahl.Controls.Add(this.rbAbschlag);
			this.gbAuswahl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbAuswahl.Location = new System.Drawing.Point(3, 13);
			this.gbAuswahl.Name = "gbAuswahl";
			this.gbAuswahl.Size = new System.Drawing.Size(303, 165);
			this.gbAuswahl.TabIndex = 7;
			this.gbAuswahl.TabStop = false;
			this.gbAuswahl.Text = " Auswahl";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(221, 81);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(76, 23);
			this.label16.TabIndex = 16;
			this.label16.Text = "Sekunden";
			// 
			// numEinTimeOut
			// 
			this.numEinTimeOut.Location = new System.Drawing.Point(182, 79);
			this.numEinTimeOut.Maximum = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.numEinTimeOut.Minimum = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.numEinTimeOut.Name = "numEinTimeOut";
			this.numEinTimeOut.Size = new System.Drawing.Size(37, 21);
			this.numEinTimeOut.TabIndex = 15;
			this.numEinTimeOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numEinTimeOut.Value = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.numEinTimeOut.ValueChanged += new System.EventHandler(this.NumEinTimeOutValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(48, 81);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(144, 23);
			this.label11.TabIndex = 14;
			this.label11.Text = "Timeout Einsatzliste:";
			// 
			// gbDirektAdapter
			// 
			this.gbDirektAdapter.Controls.Add(this.rbOhneFU);
			this.gbDirektAdapter.Controls.Add(this.rbMitFU);
			this.gbDirektAdapter.Location = new System.Drawing.Point(26, 161);
			this.gbDirektAdapter.Name = "gbDirektAdapter";
			this.gbDirektAdapter.Size = new System.Drawing.Size(271, 70);
			this.gbDirektAdapter.TabIndex = 13;
			this.gbDirektAdapter.TabStop = false;
			this.gbDirektAdapter.Text = " Direkt-Adapter ";
			this.gbDirektAdapter.Visible = false;
			// 
			// rbOhneFU
			// 
			this.rbOhneFU.Location = new System.Drawing.Point(22, 40);
			this.rbOhneFU.Name = "rbOhneFU";
			this.rbOhneFU.Size = new System.Drawing.Size(243, 24);
			this.rbOhneFU.TabIndex = 1;
			this.rbOhneFU.TabStop = true;
			this.rbOhneFU.Text = "Ohne Funkuhr";
			this.rbOhneFU.UseVisualStyleBackColor = true;
			this.rbOhneFU.CheckedChanged += new System.EventHandler(this.RbOhneFUCheckedChanged);
			// 
			// rbMitFU
			// 
			this.rbMitFU.Location = new System.Drawing.Point(22, 19);
			this.rbMitFU.Name = "rbMitFU";
			this.rbMitFU.Size = new System.Drawing.Size(239, 24);
			this.rbMitFU.TabIndex = 0;
			this.rbMitFU.TabStop = true;
			this.rbMitFU.Text = "Mit Funkuhr";
			this.rbMitFU.UseVisualStyleBackColor = true;
			this.rbMitFU.CheckedChanged += new System.EventHandler(this.RbMitFUCheckedChanged);
			// 
			// lblFuStatus
			// 
			this.lblFuStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFuStatus.Location = new System.Drawing.Point(117, 137);
			this.lblFuStatus.Name = "lblFuStatus";
			this.lblFuStatus.Size = new System.Drawing.Size(174, 23);
			this.lblFuStatus.TabIndex = 11;
			this.lblFuStatus.Text = "lblFuStatus";
			this.lblFuStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// l_FuStatus
			// 
			this.l_FuStatus.Location = new System.Drawing.Point(50, 137);
			this.l_FuStatus.Name = "l_FuStatus";
			this.l_FuStatus.Size = new System.Drawing.Size(61, 23);
			this.l_FuStatus.TabIndex = 10;
			this.l_FuStatus.Text = "Funkuhr:";
			this.l_FuStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOpenPort
			// 
			this.btnOpenPort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpenPort.Location = new System.Drawing.Point(177, 109);
			this.btnOpenPort.Name = "btnOpenPort";
			this.btnOpenPort.Size = new System.Drawing.Size(84, 23);
			this.btnOpenPort.TabIndex = 9;
			this.btnOpenPort.Text = "Öffnen";
			this.btnOpenPort.UseVisualStyleBackColor = true;
			this.btnOpenPort.Click += new System.EventHandler(this.BtnOpenPortClick);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(26, 114);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 23);
			this.label1.TabIndex = 7;
			this.label1.Text = "COM-Port:";
			// 
			// rbEinsatzListe
			// 
			this.rbEinsatzListe.AutoSize = true;
			this.rbEinsatzListe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbEinsatzListe.Location = new System.Drawing.Point(12, 58);
			this.rbEinsatzListe.Name = "rbEinsatzListe";
			this.rbEinsatzListe.Size = new System.Drawing.Size(164, 20);
			this.rbEinsatzListe.TabIndex = 1;
			this.rbEinsatzListe.TabStop = true;
			this.rbEinsatzListe.Text = "Einsatzliste drucken";
			this.rbEinsatzListe.UseVisualStyleBackColor = true;
			this.rbEinsatzListe.CheckedChanged += new System.EventHandler(this.RbEinsatzListeCheckedChanged);
			// 
			// rbAbschlag
			// 
			this.rbAbschlag.AutoSize = true;
			this.rbAbschlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rbAbschlag.Location = new System.Drawing.Point(12, 29);
			this.rbAbschlag.Name = "rbAbschlag";
			this.rbAbschlag.Size = new System.Drawing.Size(91, 20);
			this.rbAbschlag.TabIndex = 0;
			this.rbAbschlag.TabStop = true;
			this.rbAbschlag.Text = "Abschlag";
			this.rbAbschlag.UseVisualStyleBackColor = true;
			this.rbAbschlag.CheckedChanged += new System.EventHandler(this.RbAbschlagCheckedChanged);
			// 
			// richTextBox1
			// 
			this.richTextBox1.Location = new System.Drawing.Point(3, 569);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(100, 12);
			this.richTextBox1.TabIndex = 6;
			this.richTextBox1.Text = "";
			this.richTextBox1.Visible = false;
			// 
			// txtServerReply
			// 
			this.txtServerReply.Location = new System.Drawing.Point(312, 13);
			this.txtServerReply.Multiline = true;
			this.txtServerReply.Name = "txtServerReply";
			this.txtServerReply.Size = new System.Drawing.Size(287, 60);
			this.txtServerReply.TabIndex = 8;
			this.txtServerReply.Visible = false;
			// 
			// pbLogoL
			// 
			this.pbLogoL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pbLogoL.Image = ((System.Drawing.Image)(resources.GetObject("pbLogoL.Image")));
			this.pbLogoL.Location = new System.Drawing.Point(0, 27);
			this.pbLogoL.Margin = new System.Windows.Forms.Padding(0);
			this.pbLogoL.Name = "pbLogoL";
			this.pbLogoL.Size = new System.Drawing.Size(702, 90);
			this.pbLogoL.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbLogoL.TabIndex = 8;
			this.pbLogoL.TabStop = false;
			// 
			// pbLogoR
			// 
			this.pbLogoR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbLogoR.Image = ((System.Drawing.Image)(resources.GetObject("pbLogoR.Image")));
			this.pbLogoR.Location = new System.Drawing.Point(1162, 27);
			this.pbLogoR.Margin = new System.Windows.Forms.Padding(0);
			this.pbLogoR.Name = "pbLogoR";
			this.pbLogoR.Size = new System.Drawing.Size(156, 90);
			this.pbLogoR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbLogoR.TabIndex = 9;
			this.pbLogoR.TabStop = false;
			// 
			// pbLogoM
			// 
			this.pbLogoM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbLogoM.Image = ((System.Drawing.Image)(resources.GetObject("pbLogoM.Image")));
			this.pbLogoM.Location = new System.Drawing.Point(622, 27);
			this.pbLogoM.Margin = new System.Windows.Forms.Padding(0);
			this.pbLogoM.Name = "pbLogoM";
			this.pbLogoM.Size = new System.Drawing.Size(540, 90);
			this.pbLogoM.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbLogoM.TabIndex = 10;
			this.pbLogoM.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 120);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(1318, 5);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 11;
			this.pictureBox1.TabStop = false;
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblVersion.Location = new System.Drawing.Point(1174, 71);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(132, 23);
			this.lblVersion.TabIndex = 12;
			this.lblVersion.Text = "lblVersion";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblBuild
			// 
			this.lblBuild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBuild.BackColor = System.Drawing.Color.Transparent;
			this.lblBuild.Location = new System.Drawing.Point(1174, 94);
			this.lblBuild.Name = "lblBuild";
			this.lblBuild.Size = new System.Drawing.Size(132, 23);
			this.lblBuild.TabIndex = 13;
			this.lblBuild.Text = "lblBuild";
			this.lblBuild.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pnlAktInfo
			// 
			this.pnlAktInfo.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.pnlAktInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlAktInfo.Controls.Add(this.button3);
			this.pnlAktInfo.Controls.Add(this.btnBgNotFound);
			this.pnlAktInfo.Controls.Add(this.pBarAkt);
			this.pnlAktInfo.Controls.Add(this.lblAkt);
			this.pnlAktInfo.Controls.Add(this.imgBgSo);
			this.pnlAktInfo.Location = new System.Drawing.Point(3, 328);
			this.pnlAktInfo.Name = "pnlAktInfo";
			this.pnlAktInfo.Size = new System.Drawing.Size(680, 205);
			this.pnlAktInfo.TabIndex = 14;
			// 
			// button3
			// 
			this.button3.BackColor = System.Drawing.Color.Transparent;
			this.button3.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
			this.button3.Location = new System.Drawing.Point(0, 0);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(35, 34);
			this.button3.TabIndex = 5;
			this.button3.UseVisualStyleBackColor = false;
			this.button3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button3MouseDown);
			this.button3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Button3MouseMove);
			// 
			// btnBgNotFound
			// 
			this.btnBgNotFound.BackColor = System.Drawing.Color.White;
			this.btnBgNotFound.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnBgNotFound.ImageKey = "109_AllAnnotations_Help_32x32_72.png";
			this.btnBgNotFound.ImageList = this.il24;
			this.btnBgNotFound.Location = new System.Drawing.Point(23, 135);
			this.btnBgNotFound.Name = "btnBgNotFound";
			this.btnBgNotFound.Size = new System.Drawing.Size(364, 39);
			this.btnBgNotFound.TabIndex = 3;
			this.btnBgNotFound.Text = "Das BG ist angeschlossen, wird aber nicht erkannt!";
			this.btnBgNotFound.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnBgNotFound.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnBgNotFound.UseVisualStyleBackColor = false;
			this.btnBgNotFound.Visible = false;
			// 
			// il24
			// 
			this.il24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il24.ImageStream")));
			this.il24.TransparentColor = System.Drawing.Color.Transparent;
			this.il24.Images.SetKeyName(0, "109_AllAnnotations_Help_32x32_72.png");
			this.il24.Images.SetKeyName(1, "109_AllAnnotations_Info_24x24_72.png");
			// 
			// pBarAkt
			// 
			this.pBarAkt.Location = new System.Drawing.Point(23, 147);
			this.pBarAkt.Name = "pBarAkt";
			this.pBarAkt.Size = new System.Drawing.Size(364, 39);
			this.pBarAkt.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.pBarAkt.TabIndex = 4;
			// 
			// lblAkt
			// 
			this.lblAkt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAkt.ForeColor = System.Drawing.Color.White;
			this.lblAkt.Location = new System.Drawing.Point(9, 8);
			this.lblAkt.Name = "lblAkt";
			this.lblAkt.Size = new System.Drawing.Size(383, 137);
			this.lblAkt.TabIndex = 1;
			this.lblAkt.Text = "Warte auf Bediengerät ...";
			this.lblAkt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// imgBgSo
			// 
			this.imgBgSo.Image = ((System.Drawing.Image)(resources.GetObject("imgBgSo.Image")));
			this.imgBgSo.Location = new System.Drawing.Point(398, 3);
			this.imgBgSo.Name = "imgBgSo";
			this.imgBgSo.Size = new System.Drawing.Size(263, 185);
			this.imgBgSo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgBgSo.TabIndex = 0;
			this.imgBgSo.TabStop = false;
			// 
			// pnlMain
			// 
			this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.pnlMain.Controls.Add(this.gbEinsatz);
			this.pnlMain.Controls.Add(this.flowSettings);
			this.pnlMain.Controls.Add(this.gbUebersicht);
			this.pnlMain.Controls.Add(this.pnlMcInfo);
			this.pnlMain.Location = new System.Drawing.Point(5, 131);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(1308, 627);
			this.pnlMain.TabIndex = 15;
			// 
			// gbEinsatz
			// 
			this.gbEinsatz.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbEinsatz.Controls.Add(this.gbEinsatzInfo);
			this.gbEinsatz.Controls.Add(this.rtfEinsatz);
			this.gbEinsatz.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbEinsatz.Location = new System.Drawing.Point(315, 12);
			this.gbEinsatz.Name = "gbEinsatz";
			this.gbEinsatz.Size = new System.Drawing.Size(971, 601);
			this.gbEinsatz.TabIndex = 10;
			this.gbEinsatz.TabStop = false;
			this.gbEinsatz.Text = "Einsatzliste drucken";
			// 
			// gbEinsatzInfo
			// 
			this.gbEinsatzInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbEinsatzInfo.Controls.Add(this.cboEinTag);
			this.gbEinsatzInfo.Controls.Add(this.label17);
			this.gbEinsatzInfo.Controls.Add(this.btnPrintEinsatzInfo);
			this.gbEinsatzInfo.Controls.Add(this.rtfEinsatzInfo);
			this.gbEinsatzInfo.Controls.Add(this.rtfEinsatzInfoPrint);
			this.gbEinsatzInfo.Location = new System.Drawing.Point(617, 16);
			this.gbEinsatzInfo.Name = "gbEinsatzInfo";
			this.gbEinsatzInfo.Size = new System.Drawing.Size(348, 577);
			this.gbEinsatzInfo.TabIndex = 1;
			this.gbEinsatzInfo.TabStop = false;
			this.gbEinsatzInfo.Text = " Einsatzinfo ";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(16, 26);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(84, 16);
			this.label17.TabIndex = 3;
			this.label17.Text = "Einsatztag:";
			// 
			// rtfEinsatzInfo
			// 
			this.rtfEinsatzInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtfEinsatzInfo.BackColor = System.Drawing.Color.White;
			this.rtfEinsatzInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtfEinsatzInfo.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfEinsatzInfo.Location = new System.Drawing.Point(6, 54);
			this.rtfEinsatzInfo.Name = "rtfEinsatzInfo";
			this.rtfEinsatzInfo.ReadOnly = true;
			this.rtfEinsatzInfo.Size = new System.Drawing.Size(336, 484);
			this.rtfEinsatzInfo.TabIndex = 0;
			this.rtfEinsatzInfo.Text = "";
			// 
			// rtfEinsatzInfoPrint
			// 
			this.rtfEinsatzInfoPrint.BackColor = System.Drawing.Color.White;
			this.rtfEinsatzInfoPrint.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtfEinsatzInfoPrint.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfEinsatzInfoPrint.Location = new System.Drawing.Point(6, 67);
			this.rtfEinsatzInfoPrint.Name = "rtfEinsatzInfoPrint";
			this.rtfEinsatzInfoPrint.ReadOnly = true;
			this.rtfEinsatzInfoPrint.Size = new System.Drawing.Size(337, 20);
			this.rtfEinsatzInfoPrint.TabIndex = 2;
			this.rtfEinsatzInfoPrint.Text = "";
			// 
			// rtfEinsatz
			// 
			this.rtfEinsatz.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtfEinsatz.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtfEinsatz.Location = new System.Drawing.Point(6, 19);
			this.rtfEinsatz.Name = "rtfEinsatz";
			this.rtfEinsatz.ReadOnly = true;
			this.rtfEinsatz.Size = new System.Drawing.Size(594, 574);
			this.rtfEinsatz.TabIndex = 0;
			this.rtfEinsatz.Text = "";
			// 
			// pnlMcInfo
			// 
			this.pnlMcInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMcInfo.BackColor = System.Drawing.Color.Transparent;
			this.pnlMcInfo.Controls.Add(this.btnNextBg);
			this.pnlMcInfo.Controls.Add(this.btnPrintUs);
			this.pnlMcInfo.Controls.Add(this.gbUhrenstreifen);
			this.pnlMcInfo.Controls.Add(this.gbAktMc);
			this.pnlMcInfo.Location = new System.Drawing.Point(321, 14);
			this.pnlMcInfo.Name = "pnlMcInfo";
			this.pnlMcInfo.Size = new System.Drawing.Size(980, 613);
			this.pnlMcInfo.TabIndex = 9;
			// 
			// btnNextBg
			// 
			this.btnNextBg.Enabled = false;
			this.btnNextBg.Location = new System.Drawing.Point(627, 341);
			this.btnNextBg.Name = "btnNextBg";
			this.btnNextBg.Size = new System.Drawing.Size(299, 37);
			this.btnNextBg.TabIndex = 11;
			this.btnNextBg.Text = "&Nächstes Bediengerät / Fertig ";
			this.btnNextBg.UseVisualStyleBackColor = true;
			this.btnNextBg.Click += new System.EventHandler(this.BtnNextBgClick);
			// 
			// btnPrintUs
			// 
			this.btnPrintUs.Enabled = false;
			this.btnPrintUs.Location = new System.Drawing.Point(627, 285);
			this.btnPrintUs.Name = "btnPrintUs";
			this.btnPrintUs.Size = new System.Drawing.Size(299, 37);
			this.btnPrintUs.TabIndex = 10;
			this.btnPrintUs.Text = "Uhrenstreifen &drucken";
			this.btnPrintUs.UseVisualStyleBackColor = true;
			this.btnPrintUs.Click += new System.EventHandler(this.BtnPrintUsClick);
			// 
			// gbUhrenstreifen
			// 
			this.gbUhrenstreifen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.gbUhrenstreifen.Controls.Add(this.rtfPrint);
			this.gbUhrenstreifen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbUhrenstreifen.Location = new System.Drawing.Point(6, 4);
			this.gbUhrenstreifen.Name = "gbUhrenstreifen";
			this.gbUhrenstreifen.Size = new System.Drawing.Size(615, 600);
			this.gbUhrenstreifen.TabIndex = 8;
			this.gbUhrenstreifen.TabStop = false;
			this.gbUhrenstreifen.Text = " Uhrenstreifen ";
			// 
			// gbAktMc
			// 
			this.gbAktMc.Controls.Add(this.lblMcUhrDiff);
			this.gbAktMc.Controls.Add(this.lblMcAbschlagGps);
			this.gbAktMc.Controls.Add(this.lblMcAbschlagSolroza);
			this.gbAktMc.Controls.Add(this.lblMcAnschlag);
			this.gbAktMc.Controls.Add(this.lblMcAnzZo);
			this.gbAktMc.Controls.Add(this.lblMcZNr);
			this.gbAktMc.Controls.Add(this.lblMcZName);
			this.gbAktMc.Controls.Add(this.lblMcSerNo);
			this.gbAktMc.Controls.Add(this.label15);
			this.gbAktMc.Controls.Add(this.label14);
			this.gbAktMc.Controls.Add(this.label13);
			this.gbAktMc.Controls.Add(this.label12);
			this.gbAktMc.Controls.Add(this.lblMcVersion);
			this.gbAktMc.Controls.Add(this.label10);
			this.gbAktMc.Controls.Add(this.label9);
			this.gbAktMc.Controls.Add(this.label8);
			this.gbAktMc.Controls.Add(this.label7);
			this.gbAktMc.Controls.Add(this.label6);
			this.gbAktMc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbAktMc.Location = new System.Drawing.Point(627, 3);
			this.gbAktMc.Name = "gbAktMc";
			this.gbAktMc.Size = new System.Drawing.Size(299, 266);
			this.gbAktMc.TabIndex = 9;
			this.gbAktMc.TabStop = false;
			this.gbAktMc.Text = " Aktuelles Bediengerät ";
			// 
			// lblMcUhrDiff
			// 
			this.lblMcUhrDiff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcUhrDiff.Location = new System.Drawing.Point(153, 235);
			this.lblMcUhrDiff.Name = "lblMcUhrDiff";
			this.lblMcUhrDiff.Size = new System.Drawing.Size(132, 23);
			this.lblMcUhrDiff.TabIndex = 17;
			this.lblMcUhrDiff.Text = "lblMcUhrDiff";
			this.lblMcUhrDiff.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcAbschlagGps
			// 
			this.lblMcAbschlagGps.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcAbschlagGps.Location = new System.Drawing.Point(137, 212);
			this.lblMcAbschlagGps.Name = "lblMcAbschlagGps";
			this.lblMcAbschlagGps.Size = new System.Drawing.Size(148, 23);
			this.lblMcAbschlagGps.TabIndex = 16;
			this.lblMcAbschlagGps.Text = "lblMcAbschlagGps";
			this.lblMcAbschlagGps.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcAbschlagSolroza
			// 
			this.lblMcAbschlagSolroza.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcAbschlagSolroza.Location = new System.Drawing.Point(137, 189);
			this.lblMcAbschlagSolroza.Name = "lblMcAbschlagSolroza";
			this.lblMcAbschlagSolroza.Size = new System.Drawing.Size(148, 23);
			this.lblMcAbschlagSolroza.TabIndex = 15;
			this.lblMcAbschlagSolroza.Text = "lblMcAbschlagSolroza";
			this.lblMcAbschlagSolroza.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcAnschlag
			// 
			this.lblMcAnschlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcAnschlag.Location = new System.Drawing.Point(137, 166);
			this.lblMcAnschlag.Name = "lblMcAnschlag";
			this.lblMcAnschlag.Size = new System.Drawing.Size(148, 23);
			this.lblMcAnschlag.TabIndex = 14;
			this.lblMcAnschlag.Text = "lblMcAnschlag";
			this.lblMcAnschlag.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcAnzZo
			// 
			this.lblMcAnzZo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcAnzZo.Location = new System.Drawing.Point(180, 126);
			this.lblMcAnzZo.Name = "lblMcAnzZo";
			this.lblMcAnzZo.Size = new System.Drawing.Size(105, 23);
			this.lblMcAnzZo.TabIndex = 13;
			this.lblMcAnzZo.Text = "lblMcAnzZo";
			this.lblMcAnzZo.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcZNr
			// 
			this.lblMcZNr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcZNr.Location = new System.Drawing.Point(135, 97);
			this.lblMcZNr.Name = "lblMcZNr";
			this.lblMcZNr.Size = new System.Drawing.Size(150, 23);
			this.lblMcZNr.TabIndex = 12;
			this.lblMcZNr.Text = "lblMcZNr";
			this.lblMcZNr.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcZName
			// 
			this.lblMcZName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcZName.Location = new System.Drawing.Point(135, 73);
			this.lblMcZName.Name = "lblMcZName";
			this.lblMcZName.Size = new System.Drawing.Size(150, 23);
			this.lblMcZName.TabIndex = 11;
			this.lblMcZName.Text = "lblMcZName";
			this.lblMcZName.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMcSerNo
			// 
			this.lblMcSerNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcSerNo.Location = new System.Drawing.Point(135, 50);
			this.lblMcSerNo.Name = "lblMcSerNo";
			this.lblMcSerNo.Size = new System.Drawing.Size(150, 23);
			this.lblMcSerNo.TabIndex = 10;
			this.lblMcSerNo.Text = "lblMcSerNo";
			this.lblMcSerNo.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(15, 235);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(109, 23);
			this.label15.TabIndex = 9;
			this.label15.Text = "Uhrendifferenz:";
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(15, 212);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(144, 23);
			this.label14.TabIndex = 8;
			this.label14.Text = "Abschlagzeit GPS:";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(15, 189);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(144, 23);
			this.label13.TabIndex = 7;
			this.label13.Text = "Abschlagzeit SOLROZA:";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(15, 166);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(94, 23);
			this.label12.TabIndex = 6;
			this.label12.Text = "Anschlagzeit:";
			// 
			// lblMcVersion
			// 
			this.lblMcVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMcVersion.Location = new System.Drawing.Point(135, 27);
			this.lblMcVersion.Name = "lblMcVersion";
			this.lblMcVersion.Size = new System.Drawing.Size(150, 23);
			this.lblMcVersion.TabIndex = 5;
			this.lblMcVersion.Text = "lblMcVersion";
			this.lblMcVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(15, 120);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(126, 29);
			this.label10.TabIndex = 4;
			this.label10.Text = "Anzahl Tauben in \r\nZuordnungstabelle:";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(15, 97);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(103, 23);
			this.label9.TabIndex = 3;
			this.label9.Text = "Züchternummer:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(15, 73);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(94, 23);
			this.label8.TabIndex = 2;
			this.label8.Text = "Züchtername:";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(15, 51);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(94, 23);
			this.label7.TabIndex = 1;
			this.label7.Text = "Seriennummer:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(15, 28);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(94, 23);
			this.label6.TabIndex = 0;
			this.label6.Text = "Version:";
			// 
			// lblLogo
			// 
			this.lblLogo.AutoSize = true;
			this.lblLogo.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLogo.Location = new System.Drawing.Point(3, 71);
			this.lblLogo.Name = "lblLogo";
			this.lblLogo.Size = new System.Drawing.Size(258, 37);
			this.lblLogo.TabIndex = 16;
			this.lblLogo.Text = "CLUB-Abschlag";
			// 
			// timerSendTime
			// 
			this.timerSendTime.Tick += new System.EventHandler(this.TimerSendTimeTick);
			// 
			// timerTimeOut
			// 
			this.timerTimeOut.Tick += new System.EventHandler(this.TimerTimeOutTick);
			// 
			// timerMs
			// 
			this.timerMs.Tick += new System.EventHandler(this.TimerMsTick);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmShowUs,
			this.toolStripSeparator5,
			this.tsmLoeschen});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(196, 54);
			// 
			// tsmShowUs
			// 
			this.tsmShowUs.Name = "tsmShowUs";
			this.tsmShowUs.Size = new System.Drawing.Size(195, 22);
			this.tsmShowUs.Text = "Uhrenstreifen anzeigen";
			this.tsmShowUs.Click += new System.EventHandler(this.TsmShowUsClick);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(192, 6);
			// 
			// tsmLoeschen
			// 
			this.tsmLoeschen.Name = "tsmLoeschen";
			this.tsmLoeschen.Size = new System.Drawing.Size(195, 22);
			this.tsmLoeschen.Text = "Eintrag löschen";
			this.tsmLoeschen.Click += new System.EventHandler(this.TsmLoeschenClick);
			// 
			// ilMenu
			// 
			this.ilMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMenu.ImageStream")));
			this.ilMenu.TransparentColor = System.Drawing.Color.Transparent;
			this.ilMenu.Images.SetKeyName(0, "delete.png");
			this.ilMenu.Images.SetKeyName(1, "NewDocuments_32x32.png");
			this.ilMenu.Images.SetKeyName(2, "109_AllAnnotations_Info_24x24_72.png");
			this.ilMenu.Images.SetKeyName(3, "1507_ParallelPort_48x48.png");
			this.ilMenu.Images.SetKeyName(4, "Encrypt.png");
			this.ilMenu.Images.SetKeyName(5, "FolderOpen_24x24_72.png");
			this.ilMenu.Images.SetKeyName(6, "Gear.png");
			this.ilMenu.Images.SetKeyName(7, "help.png");
			this.ilMenu.Images.SetKeyName(8, "Network_Internet.png");
			this.ilMenu.Images.SetKeyName(9, "Printer.png");
			this.ilMenu.Images.SetKeyName(10, "settings_32.png");
			this.ilMenu.Images.SetKeyName(11, "Setup_Install.png");
			this.ilMenu.Images.SetKeyName(12, "Stuffed_Folder.png");
			// 
			// bw_TcpClient
			// 
			this.bw_TcpClient.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Bw_TcpClientDoWork);
			this.bw_TcpClient.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Bw_TcpClientRunWorkerCompleted);
			// 
			// lblModul
			// 
			this.lblModul.AutoSize = true;
			this.lblModul.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblModul.Location = new System.Drawing.Point(274, 87);
			this.lblModul.Name = "lblModul";
			this.lblModul.Size = new System.Drawing.Size(128, 17);
			this.lblModul.TabIndex = 17;
			this.lblModul.Text = "gestartet als Modul";
			// 
			// pnlMod
			// 
			this.pnlMod.Controls.Add(this.lblAltBgInfo);
			this.pnlMod.Controls.Add(this.pBarMod);
			this.pnlMod.Controls.Add(this.pnlAllInfo);
			this.pnlMod.Controls.Add(this.button2);
			this.pnlMod.Controls.Add(this.lblModHilfe);
			this.pnlMod.Location = new System.Drawing.Point(863, 128);
			this.pnlMod.Margin = new System.Windows.Forms.Padding(0);
			this.pnlMod.Name = "pnlMod";
			this.pnlMod.Size = new System.Drawing.Size(450, 270);
			this.pnlMod.TabIndex = 18;
			this.pnlMod.Visible = false;
			// 
			// lblAltBgInfo
			// 
			this.lblAltBgInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblAltBgInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAltBgInfo.ForeColor = System.Drawing.Color.RosyBrown;
			this.lblAltBgInfo.Location = new System.Drawing.Point(33, 128);
			this.lblAltBgInfo.Name = "lblAltBgInfo";
			this.lblAltBgInfo.Size = new System.Drawing.Size(380, 69);
			this.lblAltBgInfo.TabIndex = 8;
			this.lblAltBgInfo.Text = "lblAltBgInfo";
			this.lblAltBgInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblModMenu
			// 
			this.lblModMenu.BackColor = System.Drawing.Color.Transparent;
			this.lblModMenu.ForeColor = System.Drawing.Color.Gainsboro;
			this.lblModMenu.Location = new System.Drawing.Point(2, 3);
			this.lblModMenu.Name = "lblModMenu";
			this.lblModMenu.Size = new System.Drawing.Size(265, 29);
			this.lblModMenu.TabIndex = 1;
			this.lblModMenu.Text = "Um das Menü anzuzeigen \"STRG+ALT+F4\" drücken";
			this.lblModMenu.DoubleClick += new System.EventHandler(this.lblModMenu_DoubleClick);
			// 
			// lblModVerInfo
			// 
			this.lblModVerInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblModVerInfo.ForeColor = System.Drawing.Color.Gainsboro;
			this.lblModVerInfo.Location = new System.Drawing.Point(286, 3);
			this.lblModVerInfo.Name = "lblModVerInfo";
			this.lblModVerInfo.Size = new System.Drawing.Size(155, 23);
			this.lblModVerInfo.TabIndex = 3;
			this.lblModVerInfo.Text = "Version:";
			this.lblModVerInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// pBarMod
			// 
			this.pBarMod.Enabled = false;
			this.pBarMod.Location = new System.Drawing.Point(21, 200);
			this.pBarMod.Name = "pBarMod";
			this.pBarMod.Size = new System.Drawing.Size(404, 23);
			this.pBarMod.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.pBarMod.TabIndex = 7;
			this.pBarMod.Visible = false;
			// 
			// pnlAllInfo
			// 
			this.pnlAllInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlAllInfo.BackColor = System.Drawing.Color.Transparent;
			this.pnlAllInfo.Controls.Add(this.lblModNewInfo);
			this.pnlAllInfo.Controls.Add(this.pictureBox2);
			this.pnlAllInfo.Controls.Add(this.pictureBox6);
			this.pnlAllInfo.Controls.Add(this.pbMc);
			this.pnlAllInfo.Controls.Add(this.pictureBox5);
			this.pnlAllInfo.Controls.Add(this.pictureBox4);
			this.pnlAllInfo.Controls.Add(this.pbCom);
			this.pnlAllInfo.Controls.Add(this.pbNet);
			this.pnlAllInfo.Location = new System.Drawing.Point(87, 235);
			this.pnlAllInfo.Name = "pnlAllInfo";
			this.pnlAllInfo.Size = new System.Drawing.Size(347, 20);
			this.pnlAllInfo.TabIndex = 6;
			this.pnlAllInfo.Visible = false;
			// 
			// lblModNewInfo
			// 
			this.lblModNewInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblModNewInfo.Location = new System.Drawing.Point(14, 60);
			this.lblModNewInfo.Name = "lblModNewInfo";
			this.lblModNewInfo.Size = new System.Drawing.Size(320, 23);
			this.lblModNewInfo.TabIndex = 24;
			this.lblModNewInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(9, 29);
			this.pictureBox2.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(26, 10);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 23;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox6
			// 
			this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
			this.pictureBox6.Location = new System.Drawing.Point(198, 29);
			this.pictureBox6.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(56, 10);
			this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox6.TabIndex = 22;
			this.pictureBox6.TabStop = false;
			// 
			// pbMc
			// 
			this.pbMc.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbMc.Image = ((System.Drawing.Image)(resources.GetObject("pbMc.Image")));
			this.pbMc.Location = new System.Drawing.Point(257, 6);
			this.pbMc.Name = "pbMc";
			this.pbMc.Size = new System.Drawing.Size(48, 48);
			this.pbMc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbMc.TabIndex = 21;
			this.pbMc.TabStop = false;
			this.pbMc.MouseHover += new System.EventHandler(this.PbMcMouseHover);
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
			this.pictureBox5.Location = new System.Drawing.Point(308, 29);
			this.pictureBox5.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(26, 10);
			this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox5.TabIndex = 19;
			this.pictureBox5.TabStop = false;
			// 
			// pictureBox4
			// 
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(88, 29);
			this.pictureBox4.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(56, 10);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 13;
			this.pictureBox4.TabStop = false;
			// 
			// pbCom
			// 
			this.pbCom.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbCom.Image = ((System.Drawing.Image)(resources.GetObject("pbCom.Image")));
			this.pbCom.Location = new System.Drawing.Point(37, 6);
			this.pbCom.Name = "pbCom";
			this.pbCom.Size = new System.Drawing.Size(48, 48);
			this.pbCom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbCom.TabIndex = 2;
			this.pbCom.TabStop = false;
			this.pbCom.MouseHover += new System.EventHandler(this.PbComMouseHover);
			// 
			// pbNet
			// 
			this.pbNet.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbNet.Image = ((System.Drawing.Image)(resources.GetObject("pbNet.Image")));
			this.pbNet.Location = new System.Drawing.Point(147, 6);
			this.pbNet.Name = "pbNet";
			this.pbNet.Size = new System.Drawing.Size(48, 48);
			this.pbNet.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbNet.TabIndex = 4;
			this.pbNet.TabStop = false;
			this.pbNet.MouseHover += new System.EventHandler(this.PbNetMouseHover);
			// 
			// lblModInfo
			// 
			this.lblModInfo.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.lblModInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblModInfo.ForeColor = System.Drawing.Color.White;
			this.lblModInfo.Location = new System.Drawing.Point(25, 34);
			this.lblModInfo.Name = "lblModInfo";
			this.lblModInfo.Size = new System.Drawing.Size(383, 98);
			this.lblModInfo.TabIndex = 2;
			this.lblModInfo.Text = "Warte auf Bediengerät ...";
			this.lblModInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.Controls.Add(this.lblModBg);
			this.panel1.Controls.Add(this.lblModCom);
			this.panel1.Location = new System.Drawing.Point(0, 242);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(450, 28);
			this.panel1.TabIndex = 5;
			// 
			// lblModBg
			// 
			this.lblModBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblModBg.Location = new System.Drawing.Point(248, 8);
			this.lblModBg.Name = "lblModBg";
			this.lblModBg.Size = new System.Drawing.Size(195, 20);
			this.lblModBg.TabIndex = 1;
			this.lblModBg.Text = "label11";
			this.lblModBg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblModCom
			// 
			this.lblModCom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblModCom.Location = new System.Drawing.Point(3, 9);
			this.lblModCom.Name = "lblModCom";
			this.lblModCom.Size = new System.Drawing.Size(230, 20);
			this.lblModCom.TabIndex = 0;
			this.lblModCom.Text = "label11";
			this.lblModCom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(0, 221);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 4;
			this.button2.Text = "button2";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.Button2Click);
			// 
			// lblModHilfe
			// 
			this.lblModHilfe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblModHilfe.BackColor = System.Drawing.Color.Transparent;
			this.lblModHilfe.ForeColor = System.Drawing.Color.Gainsboro;
			this.lblModHilfe.Location = new System.Drawing.Point(0, 220);
			this.lblModHilfe.Name = "lblModHilfe";
			this.lblModHilfe.Size = new System.Drawing.Size(140, 23);
			this.lblModHilfe.TabIndex = 0;
			this.lblModHilfe.Text = "Für Hilfe \"F1\" drücken";
			this.lblModHilfe.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// timerEinsatz
			// 
			this.timerEinsatz.Interval = 2000;
			this.timerEinsatz.Tick += new System.EventHandler(this.TimerEinsatzTick);
			// 
			// timerCheckCloseFile
			// 
			this.timerCheckCloseFile.Interval = 2000;
			this.timerCheckCloseFile.Tick += new System.EventHandler(this.TimerCheckCloseFileTick);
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
			this.imgKreis.Images.SetKeyName(15, "kreis_mc.png");
			this.imgKreis.Images.SetKeyName(16, "kreis_mc_ok.png");
			this.imgKreis.Images.SetKeyName(17, "kreis_mc_err.png");
			// 
			// ilMod
			// 
			this.ilMod.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMod.ImageStream")));
			this.ilMod.TransparentColor = System.Drawing.Color.Transparent;
			this.ilMod.Images.SetKeyName(0, "com_err.png");
			this.ilMod.Images.SetKeyName(1, "com_ok.png");
			// 
			// pnlFunkUhrInfo
			// 
			this.pnlFunkUhrInfo.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.pnlFunkUhrInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFunkUhrInfo.Controls.Add(this.label22);
			this.pnlFunkUhrInfo.Controls.Add(this.lblFuBatterie);
			this.pnlFunkUhrInfo.Controls.Add(this.label23);
			this.pnlFunkUhrInfo.Controls.Add(this.lblFuZeitStatus);
			this.pnlFunkUhrInfo.Controls.Add(this.label19);
			this.pnlFunkUhrInfo.Controls.Add(this.label18);
			this.pnlFunkUhrInfo.Location = new System.Drawing.Point(5, 128);
			this.pnlFunkUhrInfo.Name = "pnlFunkUhrInfo";
			this.pnlFunkUhrInfo.Size = new System.Drawing.Size(306, 92);
			this.pnlFunkUhrInfo.TabIndex = 19;
			this.pnlFunkUhrInfo.Visible = false;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label22.ForeColor = System.Drawing.Color.Silver;
			this.label22.Location = new System.Drawing.Point(120, 11);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(88, 12);
			this.label22.TabIndex = 7;
			this.label22.Text = "(Bei Programmstart)";
			// 
			// lblFuBatterie
			// 
			this.lblFuBatterie.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFuBatterie.ForeColor = System.Drawing.Color.White;
			this.lblFuBatterie.Location = new System.Drawing.Point(131, 60);
			this.lblFuBatterie.Name = "lblFuBatterie";
			this.lblFuBatterie.Size = new System.Drawing.Size(150, 23);
			this.lblFuBatterie.TabIndex = 6;
			this.lblFuBatterie.Text = "lblFuBatterie";
			// 
			// label23
			// 
			this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label23.ForeColor = System.Drawing.Color.White;
			this.label23.Location = new System.Drawing.Point(11, 60);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(117, 23);
			this.label23.TabIndex = 5;
			this.label23.Text = "Batteriespannung:";
			// 
			// lblFuZeitStatus
			// 
			this.lblFuZeitStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFuZeitStatus.ForeColor = System.Drawing.Color.White;
			this.lblFuZeitStatus.Location = new System.Drawing.Point(129, 37);
			this.lblFuZeitStatus.Name = "lblFuZeitStatus";
			this.lblFuZeitStatus.Size = new System.Drawing.Size(150, 23);
			this.lblFuZeitStatus.TabIndex = 2;
			this.lblFuZeitStatus.Text = "lblFuZeitStatus";
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label19.ForeColor = System.Drawing.Color.White;
			this.label19.Location = new System.Drawing.Point(11, 37);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(52, 23);
			this.label19.TabIndex = 1;
			this.label19.Text = "Zeit:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label18.ForeColor = System.Drawing.Color.White;
			this.label18.Location = new System.Drawing.Point(11, 9);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(103, 16);
			this.label18.TabIndex = 0;
			this.label18.Text = "Funkuhrstatus";
			// 
			// pnlModNew
			// 
			this.pnlModNew.Controls.Add(this.pnlModNeuIcon);
			this.pnlModNew.Controls.Add(this.lblModVerInfo);
			this.pnlModNew.Controls.Add(this.lblModMenu);
			this.pnlModNew.Controls.Add(this.lblModInfo);
			this.pnlModNew.Controls.Add(this.panel1);
			this.pnlModNew.Location = new System.Drawing.Point(333, 128);
			this.pnlModNew.Name = "pnlModNew";
			this.pnlModNew.Size = new System.Drawing.Size(450, 270);
			this.pnlModNew.TabIndex = 20;
			// 
			// pnlModNeuIcon
			// 
			this.pnlModNeuIcon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlModNeuIcon.BackgroundImage")));
			this.pnlModNeuIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pnlModNeuIcon.Controls.Add(this.imgStatusTs);
			this.pnlModNeuIcon.Controls.Add(this.imgStatusCom);
			this.pnlModNeuIcon.Controls.Add(this.imgStatusBg);
			this.pnlModNeuIcon.Controls.Add(this.imgStatusMc);
			this.pnlModNeuIcon.Controls.Add(this.imgStatusFunk);
			this.pnlModNeuIcon.Location = new System.Drawing.Point(0, 156);
			this.pnlModNeuIcon.Name = "pnlModNeuIcon";
			this.pnlModNeuIcon.Size = new System.Drawing.Size(441, 87);
			this.pnlModNeuIcon.TabIndex = 0;
			// 
			// imgStatusCom
			// 
			this.imgStatusCom.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusCom.Image")));
			this.imgStatusCom.Location = new System.Drawing.Point(18, 5);
			this.imgStatusCom.Name = "imgStatusCom";
			this.imgStatusCom.Size = new System.Drawing.Size(78, 78);
			this.imgStatusCom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStatusCom.TabIndex = 3;
			this.imgStatusCom.TabStop = false;
			// 
			// imgStatusBg
			// 
			this.imgStatusBg.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusBg.Image")));
			this.imgStatusBg.Location = new System.Drawing.Point(270, 5);
			this.imgStatusBg.Name = "imgStatusBg";
			this.imgStatusBg.Size = new System.Drawing.Size(78, 78);
			this.imgStatusBg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStatusBg.TabIndex = 2;
			this.imgStatusBg.TabStop = false;
			// 
			// imgStatusMc
			// 
			this.imgStatusMc.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusMc.Image")));
			this.imgStatusMc.Location = new System.Drawing.Point(354, 5);
			this.imgStatusMc.Name = "imgStatusMc";
			this.imgStatusMc.Size = new System.Drawing.Size(78, 78);
			this.imgStatusMc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStatusMc.TabIndex = 1;
			this.imgStatusMc.TabStop = false;
			// 
			// imgStatusFunk
			// 
			this.imgStatusFunk.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusFunk.Image")));
			this.imgStatusFunk.Location = new System.Drawing.Point(186, 5);
			this.imgStatusFunk.Name = "imgStatusFunk";
			this.imgStatusFunk.Size = new System.Drawing.Size(78, 78);
			this.imgStatusFunk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStatusFunk.TabIndex = 0;
			this.imgStatusFunk.TabStop = false;
			// 
			// imgKreisNeu
			// 
			this.imgKreisNeu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgKreisNeu.ImageStream")));
			this.imgKreisNeu.TransparentColor = System.Drawing.Color.Transparent;
			this.imgKreisNeu.Images.SetKeyName(0, "kreis_funk_err_96.png");
			this.imgKreisNeu.Images.SetKeyName(1, "kreis_funk_ok_96.png");
			this.imgKreisNeu.Images.SetKeyName(2, "kreis_funk_warn_96.png");
			this.imgKreisNeu.Images.SetKeyName(3, "kreis_bg_err_96.png");
			this.imgKreisNeu.Images.SetKeyName(4, "kreis_bg_ok_96.png");
			this.imgKreisNeu.Images.SetKeyName(5, "kreis_mc_err_96.png");
			this.imgKreisNeu.Images.SetKeyName(6, "kreis_mc_ok_96.png");
			this.imgKreisNeu.Images.SetKeyName(7, "kreis_com_err_96.png");
			this.imgKreisNeu.Images.SetKeyName(8, "kreis_com_ok_96.png");
			this.imgKreisNeu.Images.SetKeyName(9, "kreis_ts_err_96.png");
			this.imgKreisNeu.Images.SetKeyName(10, "kreis_ts_ok_96.png");
			// 
			// imgStatusTs
			// 
			this.imgStatusTs.Image = ((System.Drawing.Image)(resources.GetObject("imgStatusTs.Image")));
			this.imgStatusTs.Location = new System.Drawing.Point(102, 5);
			this.imgStatusTs.Name = "imgStatusTs";
			this.imgStatusTs.Size = new System.Drawing.Size(78, 78);
			this.imgStatusTs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStatusTs.TabIndex = 4;
			this.imgStatusTs.TabStop = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(1318, 783);
			this.Controls.Add(this.pnlModNew);
			this.Controls.Add(this.pnlFunkUhrInfo);
			this.Controls.Add(this.pnlMod);
			this.Controls.Add(this.pnlAktInfo);
			this.Controls.Add(this.lblModul);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.lblLogo);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.lblBuild);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.pbLogoM);
			this.Controls.Add(this.pbLogoR);
			this.Controls.Add(this.pbLogoL);
			this.Controls.Add(this.menuStrip1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(1334, 820);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SOLROZA CLUB-Abschlag";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormFormClosed);
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.Shown += new System.EventHandler(this.MainFormShown);
			this.SizeChanged += new System.EventHandler(this.MainFormSizeChanged);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainFormKeyUp);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.gbDruck.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numPrintAnz)).EndInit();
			this.gbPfad.ResumeLayout(false);
			this.gbPfad.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSetPfadUs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPortRefresh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbFunkuhrInfo)).EndInit();
			this.gbFlugInfo.ResumeLayout(false);
			this.gbFlugInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numFlugKW)).EndInit();
			this.gbUebersicht.ResumeLayout(false);
			this.flowSettings.ResumeLayout(false);
			this.flowSettings.PerformLayout();
			this.gbAuswahl.ResumeLayout(false);
			this.gbAuswahl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numEinTimeOut)).EndInit();
			this.gbDirektAdapter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbLogoL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbLogoM)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlAktInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgBgSo)).EndInit();
			this.pnlMain.ResumeLayout(false);
			this.gbEinsatz.ResumeLayout(false);
			this.gbEinsatzInfo.ResumeLayout(false);
			this.gbEinsatzInfo.PerformLayout();
			this.pnlMcInfo.ResumeLayout(false);
			this.gbUhrenstreifen.ResumeLayout(false);
			this.gbAktMc.ResumeLayout(false);
			this.contextMenu.ResumeLayout(false);
			this.pnlMod.ResumeLayout(false);
			this.pnlAllInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbMc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbCom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbNet)).EndInit();
			this.panel1.ResumeLayout(false);
			this.pnlFunkUhrInfo.ResumeLayout(false);
			this.pnlFunkUhrInfo.PerformLayout();
			this.pnlModNew.ResumeLayout(false);
			this.pnlModNeuIcon.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imgStatusCom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusBg)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusMc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusFunk)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgStatusTs)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
