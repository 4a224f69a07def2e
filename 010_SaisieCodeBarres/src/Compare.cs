/*
 * A Windows Forms control that compares expected and entered quantities in a BCompares grid and
 * shows their totals in header labels. Assigning CompareX calls GetList and passes the result to
 * the private Liste setter. That setter gives the list to the grid, collects its column orders,
 * sums expected, entered, missing and surplus quantities, colours the labels and regenerates the
 * grid. The three check boxes store their state in the user's comfort parameters under
 * "ControleBAR". Two of the check boxes and the grid's column-restore event assign Liste to
 * itself, which re-runs the setter and recomputes the totals.
 */
#region USING

using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using Listes;
using VegaControl;
using Parametre;
using TemplateObjet;
using LoadResources;

#endregion

namespace SaisieCodeBarres
{
    public class Compare : VUserControl
    {
        private System.ComponentModel.IContainer components;
        private BCompares bCompares1;
        private VLabel vLAttendu;
        private VLabel vLSaisie;
        private VLabel vLDiff;
        private VLabel vLSurplus;
        private BStyle bStyle1;
        private BStyle bStyle2;
        private VCheckBox vErreur;
        private VCheckBox vListe;
        private VTooltip vTooltip1;
        private VLabel vQteInconnue;
        internal VCheckBox vCheckPrec;

        public Compare()
        {
            InitializeComponent();
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);

            // Assigning Checked raises CheckedChanged when the value actually changes, so the grid
            // flags are applied and the parameters are written back at this point too.
            vErreur.Checked = (bool)CurrentUser.ConfortParams.GetParam("ControleBAR", "erreur", false);
            vListe.Checked = (bool)CurrentUser.ConfortParams.GetParam("ControleBAR", "list", false);
            vCheckPrec.Checked = (bool)CurrentUser.ConfortParams.GetParam("ControleBAR", "precedent", false);
        }

        public List<CompareX.Comparaison> Liste
        {
            get
            {
                return bCompares1.Liste;
            }
            private set
            {
                bCompares1.Liste = value;
                int Attendu = 0, Saisie = 0, Diff = 0, Surplus = 0;

                // Each distinct Order value appears once in the set, so ForColonne receives one
                // entry per column, however many items share that size.
                HashSet<int> Cols = new HashSet<int>();

                foreach (CompareX.Comparaison CompX in value)
                {
                    foreach (CompareX.TailleDiff CompT in CompX.TailleDiffs.Values)
                    {
                        
                        if (!Cols.Contains(CompT.Order))
                        {
                            Cols.Add(CompT.Order);
                        }
                        Attendu += CompT.GetAttendu(vCheckPrec.Checked);
                        Saisie += CompT.GetSaisie(vCheckPrec.Checked);
                        // The gap is counted per size, so a shortage in one size never cancels a
                        // surplus in another. For example, expected 5 and entered 3 adds 2 to
                        // Diff, expected 2 and entered 4 adds 2 to Surplus, and equal counts add
                        // nothing.
                        if (CompT.GetAttendu(vCheckPrec.Checked) > CompT.GetSaisie(vCheckPrec.Checked))
                        {
                            Diff += CompT.GetAttendu(vCheckPrec.Checked) - CompT.GetSaisie(vCheckPrec.Checked);
                        }
                        else if(CompT.GetAttendu(vCheckPrec.Checked) < CompT.GetSaisie(vCheckPrec.Checked))
                        {
                            Surplus += CompT.GetSaisie(vCheckPrec.Checked) - CompT.GetAttendu(vCheckPrec.Checked);
                        }
                    }
                }

                bCompares1.ForColonne(Cols);

                vLAttendu.Text = LoadPack.StringFormat("Attendues : {0}", new object[] { Attendu });
                vLSaisie.Text = LoadPack.StringFormat("Saisies : {0}", new object[] { Saisie });
                if(Diff!=0)
                {

                    vLDiff.ForeColor = System.Drawing.Color.Red;
                }
                else
                {

                    vLDiff.ForeColor = System.Drawing.Color.Black;
                }

                vLDiff.Text = LoadPack.StringFormat("Manquantes : {0}", new object[] { Diff });

                vLSurplus.Text = LoadPack.StringFormat("Surplus : {0}", new object[] { Surplus });
                if (Surplus != 0)
                {

                    vLSurplus.ForeColor = System.Drawing.Color.Red;
                }
                else
                {

                    vLSurplus.ForeColor = System.Drawing.Color.Black;
                }

                // The unknown count is read from _CompareX, not from the list, so the list must
                // come from the current _CompareX instance.
                vQteInconnue.Text = LoadPack.StringFormat("Quantités inconnues : {0}", new object[] { _CompareX.CptBARInconnus });
                if (_CompareX.CptBARInconnus != 0)
                {

                    vQteInconnue.ForeColor = System.Drawing.Color.Red;
                }
                else
                {

                    vQteInconnue.ForeColor = System.Drawing.Color.Black;
                }

                // Missing, surplus and expected labels are hidden when nothing is expected; the
                // entered and unknown labels stay visible.
                vLDiff.Visible = vLSurplus.Visible = vLAttendu.Visible = (Attendu != 0);
                // Regenerate only after the list and the column set are in place, so the grid is
                // built from both.
                bCompares1.GeneListeNonThread();
            }
        }

        /// <summary>
        /// Starts as a fresh instance, so CptBARInconnus can be read before any CompareX is
        /// assigned.
        /// </summary>
        CompareX _CompareX = new CompareX();

        public CompareX CompareX
        {
            get
            {
                return _CompareX;
            }
            set
            {
                _CompareX = value;
                // _CompareX is assigned first so the setter's unknown-count label reads the new
                // object.
                Liste = _CompareX.GetList();
            }
        }

        private void vErreur_CheckedChanged(object sender, EventArgs e)
        {
            // Only the grid filter changes here; the totals are not recomputed.
            bCompares1.QueLesErreur = vErreur.Checked;
            CurrentUser.ConfortParams.SetParam("ControleBAR", "erreur", vErreur.Checked);
        }

        private void vListe_CheckedChanged(object sender, EventArgs e)
        {
            bCompares1.EnList = vListe.Checked;
            // Self-assignment re-runs the Liste setter, rebuilding the grid in the new layout.
            Liste = Liste;
            CurrentUser.ConfortParams.SetParam("ControleBAR", "list", vListe.Checked);
        }

        private void bCompares1_ApresRestaureColonnes(object sender, EventArgs e)
        {
            // After the columns are restored, the setter runs again to reapply the column set and
            // regenerate the rows.
            Liste = Liste;
        }

        private void vCheckPrec_CheckedChanged(object sender, EventArgs e)
        {
            // The grid flag is set before Liste is reassigned so that the rebuild uses it; the
            // totals read vCheckPrec.Checked directly.
            bCompares1.Precedent = vCheckPrec.Checked;
            CurrentUser.ConfortParams.SetParam("ControleBAR", "precedent", vCheckPrec.Checked);
            Liste = Liste;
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
        /// Builds the labels, the check boxes and the grid. It adds both styles to the grid's
        /// StyleCase and subscribes the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLAttendu = new VLabel();
            this.vLSaisie = new VLabel();
            this.vLDiff = new VLabel();
            this.vLSurplus = new VLabel();
            this.bStyle1 = new BStyle();
            this.bStyle2 = new BStyle();
            this.vErreur = new VCheckBox();
            this.vListe = new VCheckBox();
            this.vTooltip1 = new VTooltip();
            this.vQteInconnue = new VLabel();
            this.vCheckPrec = new VCheckBox();
            this.bCompares1 = new BCompares();
            this.SuspendLayout();
            // 
            // vLAttendu
            // 
            this.vLAttendu.AutoSize = true;
            this.vLAttendu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLAttendu.Location = new System.Drawing.Point(83, 8);
            this.vLAttendu.Name = "vLAttendu";
            this.vLAttendu.Size = new System.Drawing.Size(76, 13);
            this.vLAttendu.TabIndex = 1;
            this.vLAttendu.Text = "Attendues : ";
            this.vTooltip1.SetToolTip(this.vLAttendu, "");
            // 
            // vLSaisie
            // 
            this.vLSaisie.AutoSize = true;
            this.vLSaisie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLSaisie.Location = new System.Drawing.Point(3, 8);
            this.vLSaisie.Name = "vLSaisie";
            this.vLSaisie.Size = new System.Drawing.Size(59, 13);
            this.vLSaisie.TabIndex = 2;
            this.vLSaisie.Text = "Saisies : ";
            this.vTooltip1.SetToolTip(this.vLSaisie, "");
            // 
            // vLDiff
            // 
            this.vLDiff.AutoSize = true;
            this.vLDiff.ColorFix = true;
            this.vLDiff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLDiff.Location = new System.Drawing.Point(336, 8);
            this.vLDiff.Name = "vLDiff";
            this.vLDiff.Size = new System.Drawing.Size(84, 13);
            this.vLDiff.TabIndex = 3;
            this.vLDiff.Text = "Différences : ";
            this.vTooltip1.SetToolTip(this.vLDiff, "");
            // 
            // vLSurplus
            // 
            this.vLSurplus.AutoSize = true;
            this.vLSurplus.ColorFix = true;
            this.vLSurplus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLSurplus.Location = new System.Drawing.Point(441, 8);
            this.vLSurplus.Name = "vLSurplus";
            this.vLSurplus.Size = new System.Drawing.Size(61, 13);
            this.vLSurplus.TabIndex = 4;
            this.vLSurplus.Text = "Surplus : ";
            this.vTooltip1.SetToolTip(this.vLSurplus, "");
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.Color.Gray;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.Color.Red;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vErreur
            // 
            this.vErreur.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.vErreur.AutoSize = true;
            this.vErreur.ImageFromIconPack = null;
            this.vErreur.Location = new System.Drawing.Point(522, 23);
            this.vErreur.Name = "vErreur";
            this.vErreur.Size = new System.Drawing.Size(97, 17);
            this.vErreur.TabIndex = 5;
            this.vErreur.Text = "Que les erreurs";
            this.vTooltip1.SetToolTip(this.vErreur, "Affiche que les critères avec au moins une erreur de saisie");
            this.vErreur.UseVisualStyleBackColor = false;
            this.vErreur.CheckedChanged += new EventHandler(this.vErreur_CheckedChanged);
            // 
            // vListe
            // 
            this.vListe.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.vListe.AutoSize = true;
            this.vListe.ImageFromIconPack = null;
            this.vListe.Location = new System.Drawing.Point(522, 0);
            this.vListe.Name = "vListe";
            this.vListe.Size = new System.Drawing.Size(99, 17);
            this.vListe.TabIndex = 6;
            this.vListe.Text = "Tailles en ligne ";
            this.vTooltip1.SetToolTip(this.vListe, "Affiche les tailles en ligne");
            this.vListe.UseVisualStyleBackColor = false;
            this.vListe.CheckedChanged += new EventHandler(this.vListe_CheckedChanged);
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // vQteInconnue
            // 
            this.vQteInconnue.AutoSize = true;
            this.vQteInconnue.ColorFix = true;
            this.vQteInconnue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vQteInconnue.Location = new System.Drawing.Point(180, 8);
            this.vQteInconnue.Name = "vQteInconnue";
            this.vQteInconnue.Size = new System.Drawing.Size(135, 13);
            this.vQteInconnue.TabIndex = 7;
            this.vQteInconnue.Text = "Quantités inconnues : ";
            this.vTooltip1.SetToolTip(this.vQteInconnue, "");
            // 
            // vCheckPrec
            // 
            this.vCheckPrec.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.vCheckPrec.AutoSize = true;
            this.vCheckPrec.ImageFromIconPack = null;
            this.vCheckPrec.Location = new System.Drawing.Point(630, 0);
            this.vCheckPrec.Name = "vCheckPrec";
            this.vCheckPrec.Size = new System.Drawing.Size(117, 17);
            this.vCheckPrec.TabIndex = 8;
            this.vCheckPrec.Text = "Saisies autres bons";
            this.vTooltip1.SetToolTip(this.vCheckPrec, "Tenir compte des saisies précédemment mises à jour");
            this.vCheckPrec.UseVisualStyleBackColor = false;
            this.vCheckPrec.CheckedChanged += new EventHandler(this.vCheckPrec_CheckedChanged);
            // 
            // bCompares1
            // 
            this.bCompares1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.bCompares1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bCompares1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bCompares1.BClone = null;
            this.bCompares1.BCreer = null;
            this.bCompares1.BModifier = null;
            this.bCompares1.BSelect = null;
            this.bCompares1.BSupprimer = null;
            this.bCompares1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bCompares1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bCompares1.ColorGrille = System.Drawing.Color.LightGray;
            this.bCompares1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bCompares1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bCompares1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bCompares1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bCompares1.FenetrePop = false;
            this.bCompares1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bCompares1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bCompares1.Location = new System.Drawing.Point(0, 45);
            this.bCompares1.Metro = false;
            this.bCompares1.Name = "bCompares1";
            this.bCompares1.SelectNiveauTree = 0;
            this.bCompares1.Size = new System.Drawing.Size(750, 477);
            this.bCompares1.StyleCase.AddRange(new BStyle[] {
            this.bStyle1,
            this.bStyle2});
            this.bCompares1.SupHeaderVisible = true;
            this.bCompares1.TabIndex = 0;
            this.bCompares1.TailleHeader = 20;
            this.bCompares1.Tailleligne = 18;
            this.bCompares1.TailleSupHeader = 20;
            this.bCompares1.Text = "bCompares1";
            this.vTooltip1.SetToolTip(this.bCompares1, "");
            this.bCompares1.TreeColumn = null;
            this.bCompares1.TypeFormSaisie = "";
            this.bCompares1.ApresRestaureColonnes += new EventHandler(this.bCompares1_ApresRestaureColonnes);
            // 
            // Compare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bCompares1);
            this.Controls.Add(this.vCheckPrec);
            this.Controls.Add(this.vQteInconnue);
            this.Controls.Add(this.vListe);
            this.Controls.Add(this.vErreur);
            this.Controls.Add(this.vLSurplus);
            this.Controls.Add(this.vLDiff);
            this.Controls.Add(this.vLSaisie);
            this.Controls.Add(this.vLAttendu);
            this.Name = "Compare";
            this.Size = new System.Drawing.Size(750, 525);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
