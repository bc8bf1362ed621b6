/*
 * Maintains the club list as number-and-name pairs in a two-column list view. Load copies
 * mainForm.listVerein into the view. Adding validates both inputs, pads the number to two digits,
 * rejects a duplicate number or a case-insensitive duplicate name, then re-sorts the list by
 * number and reloads the view. A right-click on a row stores its index, which the context menu
 * handlers use to fill the inputs or to delete from both the list and the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// Edits the club list in the ListView and mainForm.listVerein. When the form closes,
    /// listVerein is rebuilt from the view's rows and saved.
    /// </summary>
    public class frmVereine : Form
    {
        /// <summary>
        /// Owns listVerein and SaveVereine; adding replaces listVerein with a new sorted list,
        /// while deleting and closing change it in place.
        /// </summary>
        private MainForm mainForm;
        private IContainer components;
        private ListView lvVereine;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TextBox txtVNr;
        private TextBox txtVName;
        private Label label1;
        private Label label2;
        private Button btnAddVerein;
        private Label label3;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem tsmBearbeiten;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmLoeschen;
        private Button btnClose;

        protected MainForm MainForm => mainForm;

        public frmVereine(MainForm mainForm)
            : this()
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// Set only by lvVereine_MouseUp when a right-click lands on a row; -1 means no row has
        /// been picked yet.
        /// </summary>
        private int iLvVereineSelIdx = -1;

        public frmVereine()
        {
            InitializeComponent();
        }

        private void frmVereine_Load(object sender, EventArgs e)
        {
            SetVereine();
        }

        private void frmVereine_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The list is rebuilt in view order, so the saved order is the order shown.
            if (lvVereine.Items.Count > 0)
            {
                var cnt = lvVereine.Items.Count;
                mainForm.listVerein.Clear();
                for (var i = 0; i < cnt; i++)
                {
                    // Column 0 holds the number and SubItems[1] the name, matching how SetVereine
                    // builds each row.
                    var sNr = lvVereine.Items[i].Text;
                    var sName = lvVereine.Items[i].SubItems[1].Text;
                    try
                    {
                        var vv = new clsVerein
                        {
                            vnr = sNr,
                            vname = sName
                        };
                        mainForm.listVerein.Add(vv);
                        vv = null;
                        continue;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            else if (mainForm.listVerein != null)
            {
                mainForm.listVerein.Clear();
            }
            // Runs on every close, including the title-bar close box, because it hangs on
            // FormClosing.
            mainForm.SaveVereine();
        }

        private void SetVereine()
        {
            // Clearing first lets btnAddVerein_Click call this again after each add without
            // duplicating rows.
            lvVereine.Items.Clear();
            try
            {
                // A null or empty list leaves the view empty.
                if (mainForm.listVerein == null || mainForm.listVerein.Count < 1)
                    return;
                else
                {
                    int n = mainForm.listVerein.Count;
                    for (var i = 0; i < n; i++)
                    {
                        // Rows follow listVerein order, which is sorted by number after each add.
                        var item = new ListViewItem(mainForm.listVerein[i].vnr);
                        item.SubItems.Add(mainForm.listVerein[i].vname);
                        lvVereine.Items.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void txtVNr_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes any key whose Keys name contains a digit (D5, NumPad5) without Shift, or
            // whose code is in the control range. All other keys are suppressed. MaxLength caps
            // the entry at two characters.
            if ((new Regex("[0-9]").IsMatch(e.KeyCode.ToString()) && !e.Shift) || char.IsControl((char)e.KeyCode))
            {
                e.SuppressKeyPress = false;
                return;
            }
            e.SuppressKeyPress = true;
            return;
        }

        private void btnAddVerein_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimming first rejects entries made only of spaces.
                string sVnr = txtVNr.Text.Trim();
                if (string.IsNullOrWhiteSpace(sVnr) || string.IsNullOrWhiteSpace(sVnr))
                {
                    MessageBox.Show("Sie müssen eine Vereinsnummer eingeben!", "Fehler", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    txtVNr.Focus();
                    return;
                }
                string sVname = txtVName.Text.Trim();
                if (string.IsNullOrWhiteSpace(sVname) || string.IsNullOrWhiteSpace(sVname))
                {
                    MessageBox.Show("Sie müssen den Vereinsnamen eingeben!", "Fehler", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    txtVName.Focus();
                    return;
                }

                // For example "7" becomes "07"; with two digits, string order equals numeric
                // order, so "02", "07", "10" sort correctly, whereas unpadded "10" would sort
                // before "7".
                sVnr = sVnr.PadLeft(2, '0');
                if (mainForm.listVerein.Exists(x => x.vnr == sVnr))
                {
                    MessageBox.Show("Die Vereinsnummer ist bereits vorhanden!", "Fehler", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    txtVNr.Focus();
                    return;
                }
                // Comparison ignores case through ToUpper, so "TSV Nord" and "tsv nord" count as
                // the same club.
                if (mainForm.listVerein.Exists(x => x.vname.ToUpper() == sVname.ToUpper()))
                {
                    MessageBox.Show("Die Vereinsname ist bereits vorhanden!", "Fehler", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    txtVName.Focus();
                    return;
                }

                var vv = new clsVerein
                {
                    vnr = sVnr,
                    vname = sVname
                };
                mainForm.listVerein.Add(vv);
                vv = null;
                // Sorts by the padded number string; the result is a new list object that replaces
                // mainForm.listVerein.
                var lv = (from o in mainForm.listVerein
                    orderby o.vnr
                    select o).ToList();
                mainForm.listVerein = lv;
                lv = null;

                // Inputs are cleared only after a successful add; every validation failure returns
                // earlier and leaves them for correction.
                SetVereine();
                txtVNr.Text = "";
                txtVName.Text = "";
            }
            catch (Exception)
            {
                MessageBox.Show("Leider ist ein interner Fehler aufgetreten!\r\nBitte versuchen Sie es erneut!",
                    "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void lvVereine_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // HitTest ensures the menu opens only over a row; a right-click on empty space
                // leaves the previously stored index.
                ListViewHitTestInfo info = lvVereine.HitTest(e.Location);
                if (info.Item != null)
                {
                    iLvVereineSelIdx = info.Item.Index;
                    contextMenu.Show(lvVereine, e.Location);
                }
            }
        }

        private void tsmBearbeiten_Click(object sender, EventArgs e)
        {
            // Copies the picked row into the inputs; the designer sets this menu item to Visible =
            // false.
            string s = lvVereine.Items[iLvVereineSelIdx].Text;
            string s1 = lvVereine.Items[iLvVereineSelIdx].SubItems[1].Text;
            txtVNr.Text = s;
            txtVName.Text = s1;
        }

        private void tsmLoeschen_Click(object sender, EventArgs e)
        {
            if (iLvVereineSelIdx == -1)
                return;
            try
            {
                if (MessageBox.Show("Wirklich löschen?", "Löschen?", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    // Removed from listVerein too, which the next add checks and rebuilds the view from.
                    mainForm.listVerein.RemoveAll(x => x.vnr == lvVereine.Items[iLvVereineSelIdx].Text);
                    // The row is removed after RemoveAll because its predicate reads the row's
                    // text through the stored index; removing the row first would point the index
                    // at another row or past the end.
                    lvVereine.Items[iLvVereineSelIdx].Remove();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Der Verein kann nicht gelöscht werden!", "Fehler", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which writes the view back and saves.
            Close();
            return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: txtVNr has MaxLength 2 and the KeyDown filter, the edit item and
        /// separator start hidden, and the list view's MouseUp opens the context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvVereine = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.txtVNr = new System.Windows.Forms.TextBox();
            this.txtVName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAddVerein = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmBearbeiten = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmLoeschen = new System.Windows.Forms.ToolStripMenuItem();
            this.btnClose = new System.Windows.Forms.Button();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvVereine
            // 
            this.lvVereine.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvVereine.FullRowSelect = true;
            this.lvVereine.GridLines = true;
            this.lvVereine.Location = new System.Drawing.Point(15, 130);
            this.lvVereine.Name = "lvVereine";
            this.lvVereine.Size = new System.Drawing.Size(350, 222);
            this.lvVereine.TabIndex = 0;
            this.lvVereine.UseCompatibleStateImageBehavior = false;
            this.lvVereine.View = System.Windows.Forms.View.Details;
            this.lvVereine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvVereine_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "V-Nr.";
            this.columnHeader1.Width = 40;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Verein";
            this.columnHeader2.Width = 300;
            // 
            // txtVNr
            // 
            this.txtVNr.Location = new System.Drawing.Point(121, 46);
            this.txtVNr.MaxLength = 2;
            this.txtVNr.Name = "txtVNr";
            this.txtVNr.Size = new System.Drawing.Size(35, 20);
            this.txtVNr.TabIndex = 1;
            this.txtVNr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtVNr_KeyDown);
            // 
            // txtVName
            // 
            this.txtVName.Location = new System.Drawing.Point(121, 72);
            this.txtVName.Name = "txtVName";
            this.txtVName.Size = new System.Drawing.Size(244, 20);
            this.txtVName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Vereinsnummer:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Vereinsname:";
            // 
            // btnAddVerein
            // 
            this.btnAddVerein.Location = new System.Drawing.Point(212, 98);
            this.btnAddVerein.Name = "btnAddVerein";
            this.btnAddVerein.Size = new System.Drawing.Size(153, 23);
            this.btnAddVerein.TabIndex = 5;
            this.btnAddVerein.Text = "Verein übernehmen";
            this.btnAddVerein.UseVisualStyleBackColor = true;
            this.btnAddVerein.Click += new System.EventHandler(this.btnAddVerein_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(250, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "Vereine hinzufügen / ändern / löschen";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmBearbeiten,
            this.toolStripSeparator1,
            this.tsmLoeschen});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(181, 76);
            // 
            // tsmBearbeiten
            // 
            this.tsmBearbeiten.Name = "tsmBearbeiten";
            this.tsmBearbeiten.Size = new System.Drawing.Size(180, 22);
            this.tsmBearbeiten.Text = "Verein bearbeiten";
            this.tsmBearbeiten.Visible = false;
            this.tsmBearbeiten.Click += new System.EventHandler(this.tsmBearbeiten_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            this.toolStripSeparator1.Visible = false;
            // 
            // tsmLoeschen
            // 
            this.tsmLoeschen.Name = "tsmLoeschen";
            this.tsmLoeschen.Size = new System.Drawing.Size(166, 22);
            this.tsmLoeschen.Text = "Verein entfernen";
            this.tsmLoeschen.Click += new System.EventHandler(this.tsmLoeschen_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(212, 377);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(153, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmVereine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(382, 412);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnAddVerein);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtVName);
            this.Controls.Add(this.txtVNr);
            this.Controls.Add(this.lvVereine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVereine";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vereine";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmVereine_FormClosing);
            this.Load += new System.EventHandler(this.frmVereine_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
