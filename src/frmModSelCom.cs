/*
 * Settings dialog that reads and writes configuration kept on a MainForm: the adapter mode (with
 * or without radio clock), the serial port, the printer choice and copy count, and the
 * deployment-list timeout. On Load it fills the controls from MainForm state and may open the
 * configured port itself. It closes at once if a port is already open and a printer choice exists,
 * unless bAlt4 is set. Handlers write each control change straight back to MainForm. OK offers to
 * open a closed port, then calls IniDataWrite and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CysaZo
{
	/// <summary>
	/// Description of frmModSelCom.
	/// </summary>
	public class frmModSelCom : System.Windows.Forms.Form
	{
		#region Constructors etc

		protected MainForm MainForm
		{
			get
			{
				return this.mainForm;
			}
		}

		/// <summary>
		/// Chains to the parameterless constructor so the controls exist before the owner is
		/// stored; every handler dereferences mainForm, so only this constructor yields a working
		/// dialog.
		/// </summary>
		public frmModSelCom(MainForm mainForm) : this()
		{
			this.mainForm = mainForm;
		}

		public frmModSelCom()
		{
			//
			// Die InitializeComponent() Methode wird für die Windows Form-Designer benötigt.
			//
			InitializeComponent();

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		#endregion

		#region Form Load

		void FrmModSelComLoad(object sender, EventArgs e)
		{
			Text = "Einstellungen";

			// Only "ein" gives the deployment-list title; any other value, including "ab", gives
			// the other one.
			if (mainForm.aWinEltavArgs[4] == "ein")
			{
				gbComPort.Text = " Serielle Schnittstelle (COM) - Einsatzliste ";
			}
			else
			{
				gbComPort.Text = " Serielle Schnittstelle (COM) - Abschlag ";
			}

			if (mainForm.bAdapterMitFunkuhr)
			{
				rbMitFU.Checked = true;
			}
			else
			{
				rbOhneFU.Checked = true;
			}
			
			int iTimeDefault = 6;
			
			try
			{
				// iTimerEinsatz holds milliseconds and integer division truncates, so 8000 gives 8
				// and 6500 gives 6.
				iTimeDefault = mainForm.iTimerEinsatz/1000;
				// The control only accepts 4 to 12, so 20000 (giving 20) throws here, and the
				// catch falls back to 6.
				numEinTimeOut.Value = (decimal)iTimeDefault;
			}
			catch (Exception)
			{
				numEinTimeOut.Value = 6;
			}
			
			// SetComport may open the port, so the status update must come after it to show the
			// result.
			SetComport();
			SetComportStatus();
			SetFunkuhrStatus();
			
			SetPrinter();
			
			if (!mainForm._cPrint._bHasPrinters)
			{
				MessageBox.Show("An Ihrem System ist kein Drucker vorhanden!", "WARNUNG", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// Skips the dialog when a port is already open and a printer is settled, either the
			// standard one or a named one; bAlt4 keeps it shown.
			if ((mainForm._bComOpen && mainForm.bPrintOnStandard && !mainForm.bAlt4) ||
			    (mainForm._bComOpen && mainForm.sSelectedPrinter != "" && !mainForm.bAlt4))
			{
				Close();
			}

		}
		
		#endregion
		
		#region Fomr Laoad SET Funktionen
		
		void SetFunkuhrStatus()
		{
			if (!mainForm._cUhr.hasFunkuhr)
			{
				lblFuStatus.Text = "NICHT ERKANNT!";
				lblFuStatus.Enabled = false;
				l_FuStatus.Enabled = false;
			}
			else
			{
				lblFuStatus.Text = string.Format("{0} ({1})", "ERKANNT", mainForm._cUhr.comPortFunkuhr);
				lblFuStatus.Enabled = true;
				l_FuStatus.Enabled = true;
			}
		}

		/// <summary>
		/// Stellt die Comboxen für den Com-Port ein und deren aktuelle werte 
		/// </summary>
		void SetComport()
		{	
			// Cleared first so a refresh rebuilds the list instead of appending duplicates.
			cmbComPort.Items.Clear();
			pbPortRefresh.Enabled = true;
			
			if (!mainForm._bHasComPorts)
			{
				btnOpenPort.Enabled = false;
				return;
			}
			btnOpenPort.Enabled = true;
			
			// The radio clock's port is left out, so it cannot be picked as the data port.
			cmbComPort.Items.AddRange(mainForm._cCom.GetPortsOhneFunkuhr(mainForm._cUhr.comPortFunkuhr));
			
			btnOpenPort.Enabled = true;
			// The radio clock's port was the only one: nothing to choose, as with no ports.
			if (cmbComPort.Items.Count == 0)
			{
				btnOpenPort.Enabled = false;
				return;
			}
			
			// Copied into ComPortMC before selecting, though the SelectedIndex assignments below
			// fire CmbComPortSelectedIndexChanged and overwrite it with the combo text.
			string comPort = mainForm.aWinEltavArgs[2];
			mainForm.ComPortMC = comPort;
			
			if (string.IsNullOrEmpty(comPort) || string.IsNullOrWhiteSpace(comPort))
			{
				cmbComPort.SelectedIndex = 0;
				return;
			}
			
			// FindString matches by prefix and returns -1 on no match. For example, "COM3" at
			// index 2 is selected and opened. Index 0 gives the same selection as a miss but still
			// opens the port. A miss (-1) selects index 0 and only shows the warning.
			int comIndex = cmbComPort.FindString(comPort);
			if (comIndex > 0){
				cmbComPort.SelectedIndex = comIndex;
			} else {
				cmbComPort.SelectedIndex = 0;
			}
			
			if (comIndex >= 0)
			{
				if (!mainForm._bComOpen)
				{
					// OpenPort toggles the port, so it is guarded to avoid closing an open one.
					OpenPort();
				}
			}
			else
			{
				MessageBox.Show(string.Format("Die eingestellte Serielle Schnittstelle {0} ist nicht vorhanden!\r\nBitte wählen Sie eine andere aus, oder überprüfen Sie Ihre Anschlüsse", comPort), "WARNUNG",
				                MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// Refresh Comport
		/// </summary>
		void RefreshComport()
		{
			// Re-queries the available ports and rebuilds the combo from the refreshed flag.
			mainForm._bHasComPorts = false;
			if (mainForm._cCom.GetAvailablePorts())
			{
				mainForm._bHasComPorts = true;
			}
			SetComport();
		}

		/// <summary>
		/// Öffnet einen COM-Port
		/// </summary>
		void OpenPort()
		{
			// Acts as a toggle: it opens via PortOpenCom when closed and closes _spMC when open,
			// then redraws the button.
			if (!mainForm._bComOpen)
			{
				mainForm.PortOpenCom();
			}
			else
			{
				mainForm.ComPortClose(mainForm._spMC);
			}
			SetComportStatus();
		}

		/// <summary>
		/// Setzt den Status des COM-Ports (Öffnen/schließen)
		/// </summary>
		void SetComportStatus()
		{
			// While open, refresh is disabled so the list cannot change under the open port, and
			// the chosen port text is saved as argument 2.
			if (mainForm._bComOpen)
			{
				btnOpenPort.Text = "Schließen";
				btnOpenPort.BackColor = Color.Red;
				pbPortRefresh.Enabled = false;
				
				if (mainForm.aWinEltavArgs[4] == "ab")
				{
					mainForm.aWinEltavArgs[2] = cmbComPort.Text;
				}
				else
				{
					mainForm.aWinEltavArgs[2] = cmbComPort.Text;
				}
			}
			else
			{
				btnOpenPort.Text = "Öffnen";
				btnOpenPort.BackColor = Color.LimeGreen;
				pbPortRefresh.Enabled = true;
			}
		}
		
		/// <summary>
		/// Setzt Combos für die Aktuellen Printer
		/// </summary>
		void SetPrinter()
		{
			if (!mainForm._cPrint._bHasPrinters)
			{
				cbPrintStandard.Enabled = false;
				cmbSelPrinter.Enabled = false;
			}
			else
			{
				cbPrintStandard.Enabled = true;
				cmbSelPrinter.Enabled = true;
				
				List<string> printList = new List<string>();
				
				// A placeholder sits at index 0, so printer i in _aPrinters appears at index i+1.
				printList.Add("... Bitte wählen ...");
				
				foreach (string printer in mainForm._cPrint._aPrinters)
				{
					printList.Add(printer);
				}
				
				cmbSelPrinter.Items.AddRange(printList.ToArray());
				
				if (mainForm.bPrintOnStandard)
				{
					cbPrintStandard.Enabled = true;
					// Setting Checked fires CbPrintStandardCheckedChanged, which selects index 0.
					// That placeholder selection in turn clears sSelectedPrinter.
					cbPrintStandard.Checked = true;
					cmbSelPrinter.Enabled = false;
				}
				else
				{
					SetPrinterSelIndex();
				}
				
				// The control's range is 0 to 10, so a stored value outside it is not accepted.
				numPrintAnz.Value = mainForm.iPrintCopies;
			}
		}

		/// <summary>
		/// Setzt den Printer Index für die Combobox
		/// </summary>
		void SetPrinterSelIndex()
		{
			if (string.IsNullOrEmpty(mainForm.sSelectedPrinter) || string.IsNullOrWhiteSpace(mainForm.sSelectedPrinter))
			{
				cmbSelPrinter.SelectedIndex = 0;
				return;
			}
			
			int printIndex = cmbSelPrinter.FindString(mainForm.sSelectedPrinter);
			
			// Requires index above 0 because index 0 is the placeholder; a miss also lands on the
			// placeholder.
			if (printIndex > 0)
			{
				cmbSelPrinter.SelectedIndex = printIndex;
			}
			else
			{
				cmbSelPrinter.SelectedIndex = 0;
			}
		}
		
		#endregion

		#region Form Button Events
		
		void CbPrintStandardCheckedChanged(object sender, EventArgs e)
		{
			if (cbPrintStandard.Checked)
			{
				mainForm.bPrintOnStandard = true;
				cmbSelPrinter.Enabled = false;
				
				// Without printers the combo has no items, and setting an index would be out of
				// range.
				if (mainForm._cPrint._bHasPrinters)
				{
					cmbSelPrinter.SelectedIndex = 0;
				}
			}
			else
			{
				mainForm.bPrintOnStandard = false;
				cmbSelPrinter.Enabled = true;
				
				if (mainForm._cPrint._bHasPrinters)
				{
					SetPrinterSelIndex();
				}	
			}	
		}
		
		void CmbSelPrinterSelectedIndexChanged(object sender, EventArgs e)
		{
			mainForm.sSelectedPrinter = cmbSelPrinter.SelectedItem.ToString();
			// The placeholder is recognised by its "..." and stored as an empty string, meaning no
			// named printer.
			if (mainForm.sSelectedPrinter.IndexOf("...") >= 0)
			{
				mainForm.sSelectedPrinter = "";
			}
		}
		
		void NumPrintAnzValueChanged(object sender, EventArgs e)
		{
			mainForm.iPrintCopies = Convert.ToInt32(numPrintAnz.Value);
		}
		
		void BtnOkClick(object sender, EventArgs e)
		{
			// The button caption doubles as the port state: "Öffnen" means the port is closed.
			if (btnOpenPort.Text.ToUpper() == "ÖFFNEN")
			{
				DialogResult result = MessageBox.Show("Sie haben noch keinen COM-Port geöffnet!\r\nMöchten Sie den COM-Port jetzt öffnen?", "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes)
				{
					OpenPort();
				}
			}
			
			// Settings are persisted whether or not the port was opened.
			mainForm.IniDataWrite();
			
			Close();
		}
		
		void PbPortRefreshClick(object sender, EventArgs e)
		{
			RefreshComport();
		}
		
		void BtnOpenPortClick(object sender, EventArgs e)
		{
			OpenPort();
		}
		
		void CmbComPortSelectedIndexChanged(object sender, EventArgs e)
		{
			mainForm.ComPortMC = cmbComPort.Text;
		}
		
		void RbMitFUCheckedChanged(object sender, EventArgs e)
		{
			// Both radio handlers fire when the selection moves, and each writes the same value
			// for the new state.
			if (rbMitFU.Checked)
			{
				mainForm.bAdapterMitFunkuhr = true;
			}
			else
			{
				mainForm.bAdapterMitFunkuhr = false;
			}
		}

		void RbOhneFUCheckedChanged(object sender, EventArgs e)
		{
			if(rbOhneFU.Checked)
			{
				mainForm.bAdapterMitFunkuhr = false;
			} else {
				mainForm.bAdapterMitFunkuhr = true;
			}
		}

		void NumEinTimeOutValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Converts seconds back to milliseconds; the control's 4 to 12 range gives 4000 to
				// 12000.
				mainForm.iTimerEinsatz = ((int)numEinTimeOut.Value)*1000;
			}
			catch (Exception)
			{
				mainForm.iTimerEinsatz = 6000;
			}
		}

		#endregion

		#region Designer generierter Code
		
		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf mit dem Code-Editor nicht geändert werden.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModSelCom));
			this.gbComPort = new System.Windows.Forms.GroupBox();
			this.pbPortRefresh = new System.Windows.Forms.PictureBox();
			this.lblFuStatus = new System.Windows.Forms.Label();
			this.l_FuStatus = new System.Windows.Forms.Label();
			this.btnOpenPort = new System.Windows.Forms.Button();
			this.cmbComPort = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gbDruck = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numPrintAnz = new System.Windows.Forms.NumericUpDown();
			this.cmbSelPrinter = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbPrintStandard = new System.Windows.Forms.CheckBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.gbDirektAdapter = new System.Windows.Forms.GroupBox();
			this.rbOhneFU = new System.Windows.Forms.RadioButton();
			this.rbMitFU = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.label16 = new System.Windows.Forms.Label();
			this.numEinTimeOut = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.gbComPort.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPortRefresh)).BeginInit();
			this.gbDruck.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPrintAnz)).BeginInit();
			this.gbDirektAdapter.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numEinTimeOut)).BeginInit();
			this.SuspendLayout();
			// 
			// gbComPort
			// 
			this.gbComPort.Controls.Add(this.pbPortRefresh);
			this.gbComPort.Controls.Add(this.lblFuStatus);
			this.gbComPort.Controls.Add(this.l_FuStatus);
			this.gbComPort.Controls.Add(this.btnOpenPort);
			this.gbComPort.Controls.Add(this.cmbComPort);
			this.gbComPort.Controls.Add(this.label1);
			this.gbComPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbComPort.Location = new System.Drawing.Point(12, 83);
			this.gbComPort.Name = "gbComPort";
			this.gbComPort.Size = new System.Drawing.Size(303, 91);
			this.gbComPort.TabIndex = 3;
			this.gbComPort.TabStop = false;
			this.gbComPort.Text = " Serielle Schnittstelle (COM) ";
			// 
			// pbPortRefresh
			// 
			this.pbPortRefresh.Image = ((System.Drawing.Image)(resources.GetObject("pbPortRefresh.Image")));
			this.pbPortRefresh.Location = new System.Drawing.Point(263, 27);
			this.pbPortRefresh.Name = "pbPortRefresh";
			this.pbPortRefresh.Size = new System.Drawing.Size(24, 24);
			this.pbPortRefresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pbPortRefresh.TabIndex = 6;
			this.pbPortRefresh.TabStop = false;
			this.pbPortRefresh.Click += new System.EventHandler(this.PbPortRefreshClick);
			// 
			// lblFuStatus
			// 
			this.lblFuStatus.Location = new System.Drawing.Point(93, 56);
			this.lblFuStatus.Name = "lblFuStatus";
			this.lblFuStatus.Size = new System.Drawing.Size(194, 23);
			this.lblFuStatus.TabIndex = 5;
			this.lblFuStatus.Text = "lblFuStatus";
			this.lblFuStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// l_FuStatus
			// 
			this.l_FuStatus.Location = new System.Drawing.Point(22, 56);
			this.l_FuStatus.Name = "l_FuStatus";
			this.l_FuStatus.Size = new System.Drawing.Size(61, 23);
			this.l_FuStatus.TabIndex = 4;
			this.l_FuStatus.Text = "Funkuhr:";
			this.l_FuStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOpenPort
			// 
			this.btnOpenPort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpenPort.Location = new System.Drawing.Point(173, 28);
			this.btnOpenPort.Name = "btnOpenPort";
			this.btnOpenPort.Size = new System.Drawing.Size(84, 23);
			this.btnOpenPort.TabIndex = 2;
			this.btnOpenPort.Text = "Öffnen";
			this.btnOpenPort.UseVisualStyleBackColor = true;
			this.btnOpenPort.Click += new System.EventHandler(this.BtnOpenPortClick);
			// 
			// cmbComPort
			// 
			this.cmbComPort.FormattingEnabled = true;
			this.cmbComPort.Location = new System.Drawing.Point(93, 30);
			this.cmbComPort.Name = "cmbComPort";
			this.cmbComPort.Size = new System.Drawing.Size(68, 23);
			this.cmbComPort.TabIndex = 1;
			this.cmbComPort.SelectedIndexChanged += new System.EventHandler(this.CmbComPortSelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(22, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "COM-Port:";
			// 
			// gbDruck
			// 
			this.gbDruck.Controls.Add(this.label4);
			this.gbDruck.Controls.Add(this.numPrintAnz);
			this.gbDruck.Controls.Add(this.cmbSelPrinter);
			this.gbDruck.Controls.Add(this.label3);
			this.gbDruck.Controls.Add(this.cbPrintStandard);
			this.gbDruck.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbDruck.Location = new System.Drawing.Point(12, 180);
			this.gbDruck.Name = "gbDruck";
			this.gbDruck.Size = new System.Drawing.Size(303, 140);
			this.gbDruck.TabIndex = 4;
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
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(240, 395);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// gbDirektAdapter
			// 
			this.gbDirektAdapter.Controls.Add(this.rbOhneFU);
			this.gbDirektAdapter.Controls.Add(this.rbMitFU);
			this.gbDirektAdapter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbDirektAdapter.Location = new System.Drawing.Point(12, 7);
			this.gbDirektAdapter.Name = "gbDirektAdapter";
			this.gbDirektAdapter.Size = new System.Drawing.Size(303, 70);
			this.gbDirektAdapter.TabIndex = 6;
			this.gbDirektAdapter.TabStop = false;
			this.gbDirektAdapter.Text = " Direkt-Adapter ";
			// 
			// rbOhneFU
			// 
			this.rbOhneFU.Location = new System.Drawing.Point(22, 40);
			this.rbOhneFU.Name = "rbOhneFU";
			this.rbOhneFU.Size = new System.Drawing.Size(265, 24);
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
			this.rbMitFU.Size = new System.Drawing.Size(265, 24);
			this.rbMitFU.TabIndex = 0;
			this.rbMitFU.TabStop = true;
			this.rbMitFU.Text = "Mit Funkuhr";
			this.rbMitFU.UseVisualStyleBackColor = true;
			this.rbMitFU.CheckedChanged += new System.EventHandler(this.RbMitFUCheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pictureBox3);
			this.groupBox1.Controls.Add(this.label16);
			this.groupBox1.Controls.Add(this.numEinTimeOut);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(12, 326);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(303, 63);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Einsatzliste ";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(26, 24);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(21, 21);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 21;
			this.pictureBox3.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox3, "Sollte beim Ausdruck Teile der Einsatzliste fehlen, können Sie hier den Timeout f" +
			        "ür die Einsatzlisten verändern.");
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(221, 26);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(76, 23);
			this.label16.TabIndex = 20;
			this.label16.Text = "Sekunden";
			// 
			// numEinTimeOut
			// 
			this.numEinTimeOut.Location = new System.Drawing.Point(182, 24);
			this.numEinTimeOut.Maximum = new decimal(new int[] {
			12,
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
			this.numEinTimeOut.TabIndex = 19;
			this.numEinTimeOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numEinTimeOut.Value = new decimal(new int[] {
			6,
			0,
			0,
			0});
			this.numEinTimeOut.ValueChanged += new System.EventHandler(this.NumEinTimeOutValueChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(48, 26);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(144, 23);
			this.label11.TabIndex = 18;
			this.label11.Text = "Timeout Einsatzliste:";
			// 
			// frmModSelCom
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(327, 421);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbDirektAdapter);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.gbDruck);
			this.Controls.Add(this.gbComPort);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmModSelCom";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmModSelCom";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FrmModSelComLoad);
			this.gbComPort.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbPortRefresh)).EndInit();
			this.gbDruck.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numPrintAnz)).EndInit();
			this.gbDirektAdapter.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numEinTimeOut)).EndInit();
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.CheckBox cbPrintStandard;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbSelPrinter;
		private System.Windows.Forms.NumericUpDown numPrintAnz;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox gbDruck;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbComPort;
		private System.Windows.Forms.Button btnOpenPort;
		/// <summary>
		/// Owner whose state every handler reads and writes; it is null if the parameterless
		/// constructor alone was used.
		/// </summary>
		private MainForm mainForm;
		private System.Windows.Forms.Label l_FuStatus;
		private System.Windows.Forms.Label lblFuStatus;
		private System.Windows.Forms.PictureBox pbPortRefresh;
		private System.Windows.Forms.GroupBox gbComPort;
		private System.Windows.Forms.GroupBox gbDirektAdapter;
		private System.Windows.Forms.RadioButton rbOhneFU;
		private System.Windows.Forms.RadioButton rbMitFU;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.NumericUpDown numEinTimeOut;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ToolTip toolTip1;
		#endregion
	}
}
