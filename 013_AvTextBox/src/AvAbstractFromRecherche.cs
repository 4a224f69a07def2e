/*
 * A borderless, topmost, semi-transparent popup lists strings in one column and hands back the one
 * picked. Clicking the list, or pressing Tab or Enter, runs Validation. Validation empties
 * TextSelect, copies the selected entry into it and sets DialogResult to OK when the selection is
 * valid, then closes the form. The constructor sets DialogResult to Cancel, so closing without a
 * valid pick reports Cancel.
 */
using LoadResources;
using LienSGBDM;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using Browse;

namespace AvTextBox
{
    public class AvAbstractFromRecherche : VForm
    {
        private System.ComponentModel.IContainer components = null;
        internal AvAbstractBrowseRecheche avAbstractBrowseRecheche1;
        private Listes.BColumnHeader bColumnHeader1;
        public string TextSelect = "";
        public AvAbstractFromRecherche()
        {
            InitializeComponent();
            this.DialogResult = DialogResult.Cancel;
        }

        private void avAbstractBrowseRecheche1_Click(object sender, EventArgs e)
        {
            Validation();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Tab and Enter both confirm; returning false after Validation leaves the key unmarked
            // as handled here.
            if (keyData == Keys.Tab || keyData == Keys.Enter)
            {
                Validation();
                return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void Validation()
        {
            lock (avAbstractBrowseRecheche1)
            {
                TextSelect = "";
                if (avAbstractBrowseRecheche1.SelectValide())
                {
                    try
                    {
                        // An exception from this lookup is swallowed, so TextSelect stays empty
                        // and DialogResult keeps its earlier value.
                        TextSelect = avAbstractBrowseRecheche1.Liste[avAbstractBrowseRecheche1.Selected];
                        this.DialogResult = DialogResult.OK;
                    }
                    catch { }
                }
            }
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.avAbstractBrowseRecheche1 = new AvAbstractBrowseRecheche();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.SuspendLayout();
            // 
            // avAbstractBrowseRecheche1
            // 
            this.avAbstractBrowseRecheche1.ActiveBoldRecherche = false;
            this.avAbstractBrowseRecheche1.ActiveLecture = false;
            this.avAbstractBrowseRecheche1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.avAbstractBrowseRecheche1.BackColor_ligne2 = SystemColors.Window;
            this.avAbstractBrowseRecheche1.BClone = null;
            this.avAbstractBrowseRecheche1.BCreer = null;
            this.avAbstractBrowseRecheche1.BModifier = null;
            this.avAbstractBrowseRecheche1.BSelect = null;
            this.avAbstractBrowseRecheche1.BSupprimer = null;
            this.avAbstractBrowseRecheche1.ColorDisable = SystemColors.GrayText;
            this.avAbstractBrowseRecheche1.ColorFondTotal = SystemColors.Window;
            this.avAbstractBrowseRecheche1.ColorGrille = Color.LightGray;
            this.avAbstractBrowseRecheche1.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            this.avAbstractBrowseRecheche1.ColorSelectContour = SystemColors.Highlight;
            this.avAbstractBrowseRecheche1.ColorSelectFond = Color.FromArgb(189, 219, 248);
            this.avAbstractBrowseRecheche1.ColorTotal = SystemColors.WindowText;
            this.avAbstractBrowseRecheche1.ColumnMove = false;
            this.avAbstractBrowseRecheche1.Columns.AddRange(new Listes.BColumnHeader[] { this.bColumnHeader1 });
            this.avAbstractBrowseRecheche1.Dock = DockStyle.Fill;
            this.avAbstractBrowseRecheche1.FenetrePop = false;
            this.avAbstractBrowseRecheche1.ForeColor_ligne1 = SystemColors.WindowText;
            this.avAbstractBrowseRecheche1.ForeColor_ligne2 = SystemColors.WindowText;
            this.avAbstractBrowseRecheche1.HeaderCliquable = false;
            this.avAbstractBrowseRecheche1.HeaderVisible = false;
            this.avAbstractBrowseRecheche1.Location = new Point(2, 2);
            this.avAbstractBrowseRecheche1.MenuSauve = false;
            this.avAbstractBrowseRecheche1.Metro = false;
            this.avAbstractBrowseRecheche1.Name = "avAbstractBrowseRecheche1";
            this.avAbstractBrowseRecheche1.Quarantaine = false;
            this.avAbstractBrowseRecheche1.SauveBrowseList = false;
            this.avAbstractBrowseRecheche1.SauveColList = false;
            this.avAbstractBrowseRecheche1.SelectNiveauTree = 0;
            this.avAbstractBrowseRecheche1.Size = new Size(248, 181);
            this.avAbstractBrowseRecheche1.TabIndex = 0;
            this.avAbstractBrowseRecheche1.TailleHeader = 20;
            this.avAbstractBrowseRecheche1.Tailleligne = 18;
            this.avAbstractBrowseRecheche1.TailleSupHeader = 20;
            this.avAbstractBrowseRecheche1.Text = "avAbstractBrowseRecheche1";
            this.vToolTip.SetToolTip(this.avAbstractBrowseRecheche1, "");
            this.avAbstractBrowseRecheche1.TreeColumn = null;
            this.avAbstractBrowseRecheche1.TypeFormSaisie = "";
            this.avAbstractBrowseRecheche1.Click += new EventHandler(this.avAbstractBrowseRecheche1_Click);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = Color.Black;
            this.bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.avAbstractBrowseRecheche1;
            this.bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 60;
            // 
            // AvAbstractFromRecherche
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BarTitreActif = false;
            this.ClientSize = new Size(252, 185);
            this.ControlBox = false;
            this.Controls.Add(this.avAbstractBrowseRecheche1);
            this.DegradeActif = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AvAbstractFromRecherche";
            this.Opacity = 0.9D;
            this.SauvePos = false;
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.vToolTip.SetToolTip(this, "");
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }

    internal class AvAbstractBrowseRecheche : Listes.BrowseMem<string>
    {
        public AvAbstractBrowseRecheche()
        {
            AppelLigneParLigne += delegate (List<string> Liste, string DonneeDansListe, Listes.BListViewItem Ligne)
            {
                // Column 0 is the list's only column, so each row shows the string itself.
                Ligne.data[0].donnee = DonneeDansListe;
            };
        }
    }
}
