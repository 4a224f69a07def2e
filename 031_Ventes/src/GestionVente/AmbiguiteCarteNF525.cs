/*
 * Shows a list of loyalty cards in a dialog so the user can pick one. The constructor hands the
 * cards and the sales day to the ListeCarte grid. The Select button raises EventSelect with the
 * chosen card and then closes the dialog, while Cancel closes it without raising the event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torbeZo;
using evroBex;

namespace Ventes.GestionVente
{
    public class AmbiguiteCarteNF525 : ObnoTor.VForm
    {
        private List<MetierCarteClient> _Cartes;

        public event EventHandler<EventArgsCarte> EventSelect;

        public AmbiguiteCarteNF525(List<MetierCarteClient> Cartes, MetierJourneeVente MetierJourneeVente)
        {
            InitializeComponent();
            this._Cartes = Cartes;
            bClassWrite.MetierJourneeVente = MetierJourneeVente;
            bClassWrite.Liste = Cartes;
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void vSelect_Click(object sender, EventArgs e)
        {
            if (bClassWrite.SelectValide())
            {
                // Each grid row carries its card object in the data slot at index Columns.Count,
                // one past the last visible column, which is why that index is read and cast back.
                var mc = (MetierCarteClient)bClassWrite.Items[bClassWrite.Selected].data[bClassWrite.Columns.Count].donnee;
                EventSelect?.Invoke(this, new EventArgsCarte(mc));
            }

            // The dialog closes even when no valid row is selected, so in that case it ends
            // without raising EventSelect.
            Close();
        }

        #region Designer generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;

        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.Templates.VButtonTemplate vSelect;
        private ListeCarte bClassWrite;

        private void InitializeComponent()
        {
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vSelect = new VegaControl.Templates.VButtonTemplate();
            this.bClassWrite = new Ventes.GestionVente.ListeCarte();
            this.label1 = new VegaControl.VLabel();
            this.SuspendLayout();
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new System.Drawing.Point(534, 233);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vSelect
            // 
            this.vSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Selectionner;
            this.vSelect.Location = new System.Drawing.Point(437, 233);
            this.vSelect.Name = "vSelect";
            this.vSelect.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vSelect, "Sélectionne l\'élément");
            this.vSelect.UseVisualStyleBackColor = true;
            this.vSelect.Click += new System.EventHandler(this.vSelect_Click);
            // 
            // bClassWrite
            // 
            this.bClassWrite.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bClassWrite.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.bClassWrite.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bClassWrite.BClone = null;
            this.bClassWrite.BCreer = null;
            this.bClassWrite.BModifier = null;
            this.bClassWrite.BSelect = this.vSelect;
            this.bClassWrite.BSupprimer = null;
            this.bClassWrite.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bClassWrite.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bClassWrite.ColorGrille = System.Drawing.Color.LightGray;
            this.bClassWrite.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.bClassWrite.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bClassWrite.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.bClassWrite.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bClassWrite.FenetrePop = false;
            this.bClassWrite.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bClassWrite.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bClassWrite.Location = new System.Drawing.Point(12, 12);
            this.bClassWrite.Metro = false;
            this.bClassWrite.Name = "bClassWrite";
            this.bClassWrite.SelectNiveauTree = 0;
            this.bClassWrite.Size = new System.Drawing.Size(597, 215);
            this.bClassWrite.TabIndex = 3;
            this.bClassWrite.TailleHeader = 20;
            this.bClassWrite.Tailleligne = 18;
            this.bClassWrite.TailleSupHeader = 20;
            this.bClassWrite.Text = "browseClassWrites1";
            this.vToolTip.SetToolTip(this.bClassWrite, "Les lignes en rouge correspondent aux cartes non gérées sur le magasin de vente");
            this.bClassWrite.TreeColumn = null;
            this.bClassWrite.TypeFormSaisie = "";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(12, 234);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(419, 22);
            this.label1.TabIndex = 4;
            this.label1.Text = "*Les lignes en rouge correspondent aux cartes non gérées sur le magasin de vente";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.label1, "");
            // 
            // AmbiguiteCarteNF525
            // 
            this.AcceptButton = this.vSelect;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(621, 266);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bClassWrite);
            this.Controls.Add(this.vSelect);
            this.Controls.Add(this.vAnnuler);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AmbiguiteCarteNF525";
            this.Text = "Quelle est la carte de fidélisation à utiliser?";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        private VegaControl.VLabel label1;

        #endregion

        public class EventArgsCarte : EventArgs
        {
            public MetierCarteClient Parametre;


            public EventArgsCarte(MetierCarteClient Parametre)
            {
                this.Parametre = Parametre;
            }
        }
    }
}
