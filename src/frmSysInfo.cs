/*
 * Shows a read-only information window with the program's version, build and date from MainForm
 * and a colored text report of operating system, user and installed security products gathered
 * through clsSystemInfo. Load first clears the version labels (SetForm), then fills them and the
 * RichTextBox (GetInfos). Each piece of report text goes through AddText, which appends it and
 * colors only the appended range. Labels are padded to fixed widths and the box uses Courier New,
 * so the colons line up in one column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CysaZo
{
	public class frmSysInfo : Form
	{
        /// <summary>
        /// GetInfos dereferences it during Load, so the form must be created through the MainForm
        /// constructor.
        /// </summary>
        private MainForm mainForm;
        protected MainForm MainForm => mainForm;
        
        private IContainer components;
        private RichTextBox rtfInfo;
        /// <summary>
        /// Created with the form; its queries run only when GetInfos calls them during Load.
        /// </summary>
        private clsSystemInfo _cSys = new clsSystemInfo();
        private Label lblAppVersion;
        private Label lblAppBuild;
        private Label lblAppDate;
        private Label label1;
        private Label label2;
        private Label label3;
        private GroupBox gbSysInfo;
        private GroupBox gbAppInfo;

        public frmSysInfo(MainForm mainForm) : this()
        {
            this.mainForm = mainForm;
        }

        public frmSysInfo()
        {
            InitializeComponent();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		void FrmSysInfoLoad(object sender, System.EventArgs e)
		{
			// SetForm clears the designer placeholder texts before GetInfos overwrites them; if
			// GetInfos throws part way, labels not yet reached stay empty instead of showing
			// placeholders.
			SetForm();
            GetInfos();
		}
		void FrmSysInfoShown(object sender, System.EventArgs e)
		{
		}
        #region Hilfsroutinen
        
        #region SetForm
        private void SetForm()
        {
            this.Text = "Systeminformationen";

            lblAppBuild.Text = "";
            lblAppDate.Text = "";
            lblAppVersion.Text = "";
        }
        #endregion
        #region GetInfos
        /// <summary>
        /// Builds the report top to bottom in one pass: four system lines, then sections for
        /// anti-spyware, anti-virus and firewall products. rtfInfo is not cleared first, so a
        /// second call would append another copy.
        /// </summary>
        private void GetInfos()
        {
            // App
            lblAppVersion.Text = mainForm._cGAI._asVersion;
            lblAppBuild.Text = mainForm._cGAI._asBuildNr;
            lblAppDate.Text = mainForm._APPDATE;
            // Sys
            string user = _cSys.GetUserName();
            string role = _cSys.GetUserRole();
            // Each GetOs call passes a property name as a string, and the returned text is printed
            // unchanged after its label.
            string os = _cSys.GetOs("Caption");
            string bit = _cSys.GetOs("OSArchitecture");
            string vers = _cSys.GetOs("Version");
            string s = "";
            s = "Betriebssystem";
            // Padded to 30 characters, e.g. "Plattform" (9 chars) gets 21 spaces, so with the
            // monospace font ": " starts in column 31 on every line.
            AddText(rtfInfo, s.PadRight(30), Color.Black);
            AddText(rtfInfo, ": ", Color.Black);
            AddText(rtfInfo, os + Environment.NewLine, Color.Red);
            s = "Betriebssystemversion";
            AddText(rtfInfo, s.PadRight(30), Color.Black);
            AddText(rtfInfo, ": ", Color.Black);
            AddText(rtfInfo, vers + Environment.NewLine, Color.Red);
            s = "Plattform";
            AddText(rtfInfo, s.PadRight(30), Color.Black);
            AddText(rtfInfo, ": ", Color.Black);
            AddText(rtfInfo, bit + Environment.NewLine, Color.Red);
            s = "Benutzer";
            AddText(rtfInfo, s.PadRight(30), Color.Black);
            AddText(rtfInfo, ": ", Color.Black);
            // Printed as "user - (role)".
            AddText(rtfInfo, string.Format("{0} - ({1})", user, role) + Environment.NewLine, Color.Red);
            // Two default-colored blank lines separate the system block from the product sections.
            AddText(rtfInfo, Environment.NewLine);
            AddText(rtfInfo, Environment.NewLine);

            // AntiSpyware-Produkte
            AddText(rtfInfo, "Anti-Spyware", Color.Green);
            AddText(rtfInfo, Environment.NewLine);
            // The empty list is replaced by the returned one; an empty result prints only the
            // green heading.
            List<string> lstRt = new List<string>();
            lstRt = _cSys.GetAntiSpyware();
            foreach(string item in lstRt)
            {
                // Each entry is one string with fields separated by ';', read as name, status,
                // active flag and up-to-date flag in that order; an entry with fewer than four
                // fields throws IndexOutOfRangeException at the first missing index.
                string[] arrRt = item.Split(Convert.ToChar(";"));
                s = " ";
                // Five spaces of indent plus a 25-character label give the same 30-column width as
                // the system lines, so entry values align with them.
                AddText(rtfInfo, s.PadRight(5));
                s = "Name";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrRt[0] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Status";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrRt[1] + Environment.NewLine, Color.Red);
                
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Aktiv?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrRt[2] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Up-To-Date?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrRt[3] + Environment.NewLine, Color.Red);
        
                AddText(rtfInfo, Environment.NewLine);
            }
            AddText(rtfInfo, Environment.NewLine);
            AddText(rtfInfo, Environment.NewLine);

            // Anti Virus Produkte
            AddText(rtfInfo, "Anti-Virus", Color.Green);
            AddText(rtfInfo, Environment.NewLine);
            // Same layout and field order as the anti-spyware loop.
            List<string> lstSU = new List<string>();
            lstSU = _cSys.GetAntiVirusProduct();
            foreach(string item in lstSU)
            {
                string[] arrSu = item.Split(Convert.ToChar(";"));
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Name";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrSu[0] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Status";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrSu[1] + Environment.NewLine, Color.Red);
                
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Aktiv?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrSu[2] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Up-To-Date?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrSu[3] + Environment.NewLine, Color.Red);
        
                AddText(rtfInfo, Environment.NewLine);
            }
            AddText(rtfInfo, Environment.NewLine);
            AddText(rtfInfo, Environment.NewLine);

            // Firewall Produkte
            AddText(rtfInfo, "Firewall", Color.Green);
            AddText(rtfInfo, Environment.NewLine);
            // Same layout and field order as the other two product loops.
            List<string> lstFW = new List<string>();
            lstFW = _cSys.GetFirewallProduct();
            foreach(string item in lstFW)
            {
                string[] arrFw = item.Split(Convert.ToChar(";"));
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Name";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrFw[0] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Status";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrFw[1] + Environment.NewLine, Color.Red);
                
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Aktiv?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrFw[2] + Environment.NewLine, Color.Red);
        
                s = " ";
                AddText(rtfInfo, s.PadRight(5));
                s = "Up-To-Date?";
                AddText(rtfInfo, s.PadRight(25), Color.Black);
                AddText(rtfInfo, ": ", Color.Black);
                AddText(rtfInfo, arrFw[3] + Environment.NewLine, Color.Red);
        
                AddText(rtfInfo, Environment.NewLine);
            }
        }
        #endregion
        
        #region AddText
        /// <summary>
        /// The length is read before appending, so the range start to start+txt.Length is exactly
        /// the new text and only it is recolored; earlier text keeps its colors. Example: the box
        /// holds 40 characters, so appending ": " selects 40 to 41 and colors it. The final
        /// parameterless Select is Control.Select, which activates the box.
        /// </summary>
        private void AddText(RichTextBox rtb, string txt, Color col)
        {   
            int start = rtb.TextLength;
            rtb.AppendText(txt);
            rtb.Select(start,txt.Length);
            rtb.SelectionColor = col;
            rtb.Select(); 
        }
        
        /// <summary>
        /// Uses the box's own ForeColor; used for padding and blank lines.
        /// </summary>
        private void AddText(RichTextBox rtb, string txt)
        {   
            AddText(rtb, txt, rtb.ForeColor);
        }
        #endregion
        #endregion
        #region Designer stuff

        /// <summary>
        /// This form's InitializeComponent never assigns components, so the null check skips it and
        /// only base disposal runs.
        /// </summary>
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
        /// rtfInfo is made ReadOnly with Courier New, the monospace font the column padding in
        /// GetInfos relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSysInfo));
            this.gbAppInfo = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAppDate = new System.Windows.Forms.Label();
            this.lblAppBuild = new System.Windows.Forms.Label();
            this.lblAppVersion = new System.Windows.Forms.Label();
            this.gbSysInfo = new System.Windows.Forms.GroupBox();
            this.rtfInfo = new System.Windows.Forms.RichTextBox();
            this.gbAppInfo.SuspendLayout();
            this.gbSysInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAppInfo
            // 
            this.gbAppInfo.Controls.Add(this.label3);
            this.gbAppInfo.Controls.Add(this.label2);
            this.gbAppInfo.Controls.Add(this.label1);
            this.gbAppInfo.Controls.Add(this.lblAppDate);
            this.gbAppInfo.Controls.Add(this.lblAppBuild);
            this.gbAppInfo.Controls.Add(this.lblAppVersion);
            this.gbAppInfo.Location = new System.Drawing.Point(12, 12);
            this.gbAppInfo.Name = "gbAppInfo";
            this.gbAppInfo.Size = new System.Drawing.Size(250, 113);
            this.gbAppInfo.TabIndex = 0;
            this.gbAppInfo.TabStop = false;
            this.gbAppInfo.Text = " Anwendungsinformationen ";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 78);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 23);
            this.label3.TabIndex = 40;
            this.label3.Text = "Versionsdatum:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 23);
            this.label2.TabIndex = 39;
            this.label2.Text = "Build:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 23);
            this.label1.TabIndex = 38;
            this.label1.Text = "Version:";
            // 
            // lblAppDate
            // 
            this.lblAppDate.Location = new System.Drawing.Point(108, 78);
            this.lblAppDate.Name = "lblAppDate";
            this.lblAppDate.Size = new System.Drawing.Size(126, 23);
            this.lblAppDate.TabIndex = 37;
            this.lblAppDate.Text = "lblAppDate";
            // 
            // lblAppBuild
            // 
            this.lblAppBuild.Location = new System.Drawing.Point(108, 55);
            this.lblAppBuild.Name = "lblAppBuild";
            this.lblAppBuild.Size = new System.Drawing.Size(126, 23);
            this.lblAppBuild.TabIndex = 36;
            this.lblAppBuild.Text = "lblAppBuild";
            // 
            // lblAppVersion
            // 
            this.lblAppVersion.Location = new System.Drawing.Point(108, 32);
            this.lblAppVersion.Name = "lblAppVersion";
            this.lblAppVersion.Size = new System.Drawing.Size(136, 23);
            this.lblAppVersion.TabIndex = 35;
            this.lblAppVersion.Text = "lblAppVersion";
            // 
            // gbSysInfo
            // 
            this.gbSysInfo.Controls.Add(this.rtfInfo);
            this.gbSysInfo.Location = new System.Drawing.Point(12, 131);
            this.gbSysInfo.Name = "gbSysInfo";
            this.gbSysInfo.Size = new System.Drawing.Size(647, 492);
            this.gbSysInfo.TabIndex = 1;
            this.gbSysInfo.TabStop = false;
            this.gbSysInfo.Text = " Systeminformationen ";
            // 
            // rtfInfo
            // 
            this.rtfInfo.BackColor = System.Drawing.Color.White;
            this.rtfInfo.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtfInfo.Location = new System.Drawing.Point(6, 19);
            this.rtfInfo.Name = "rtfInfo";
            this.rtfInfo.ReadOnly = true;
            this.rtfInfo.Size = new System.Drawing.Size(635, 467);
            this.rtfInfo.TabIndex = 0;
            this.rtfInfo.Text = "";
            // 
            // frmSysInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(671, 673);
            this.Controls.Add(this.gbSysInfo);
            this.Controls.Add(this.gbAppInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSysInfo";
            this.Text = "frmSysInfo";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmSysInfoLoad);
            this.Shown += new System.EventHandler(this.FrmSysInfoShown);
            this.gbAppInfo.ResumeLayout(false);
            this.gbSysInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
