using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// About box: product, version, build and date of the program, and the company's address.
    /// </summary>
    public class frmAppInfo : Form
    {
        private MainForm mainForm;
        private IContainer components;
        private Label lblProdukt;
        private Label lblVersion;
        private Label lblFirma;
        private Label lblCopyright;
        private Button btnOk;

        protected MainForm MainForm => mainForm;

        public frmAppInfo(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        public frmAppInfo()
        {
            InitializeComponent();
        }

        private void frmAppInfo_Load(object sender, EventArgs e)
        {
            clsGetAssemblyInfo gai = mainForm._cGAI;
            Text = "Über " + gai._asProduct;
            lblProdukt.Text = gai._asProduct + " - " + gai._asTitle;
            lblVersion.Text = string.Format("Version {0}   Build {1}   vom {2}", gai._asVersion, gai._asBuildNr, mainForm._APPDATE);
            // Company name, street and town on separate lines, then a blank line before the phone
            // and mail lines.
            lblFirma.Text = gai._asCompany + Environment.NewLine + mainForm.COMPANY_STR + Environment.NewLine + mainForm.COMPANY_ORT +
                Environment.NewLine + Environment.NewLine + "Tel.: " + mainForm.COMPANY_TEL + Environment.NewLine + "E-Mail: " + mainForm.COMPANY_MAIL;
            lblCopyright.Text = gai._asCopyright;
        }

        /// <summary>
        /// Also reached by pressing Enter, because btnOk is the form's AcceptButton.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblProdukt = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblFirma = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProdukt
            // 
            this.lblProdukt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProdukt.Location = new System.Drawing.Point(12, 15);
            this.lblProdukt.Name = "lblProdukt";
            this.lblProdukt.Size = new System.Drawing.Size(358, 22);
            this.lblProdukt.TabIndex = 0;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(12, 45);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(358, 18);
            this.lblVersion.TabIndex = 1;
            // 
            // lblFirma
            // 
            this.lblFirma.Location = new System.Drawing.Point(12, 75);
            this.lblFirma.Name = "lblFirma";
            this.lblFirma.Size = new System.Drawing.Size(358, 90);
            this.lblFirma.TabIndex = 2;
            // 
            // lblCopyright
            // 
            this.lblCopyright.Location = new System.Drawing.Point(12, 170);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(358, 18);
            this.lblCopyright.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(251, 200);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(119, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmAppInfo
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(382, 235);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblFirma);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProdukt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAppInfo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Über";
            this.Load += new System.EventHandler(this.frmAppInfo_Load);
            this.ResumeLayout(false);
        }
    }
}
