using System.Windows.Forms;

namespace Ventes.GestionVente
{
    partial class SelectConditionMode
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vAnnule = new VegaControl.Templates.VButtonTemplate();
            this.vOk = new VegaControl.Templates.VButtonTemplate();
            this.browseConditionMode1 = new Ventes.GestionVente.BrowseConditionMode();
            this.bCondition = new Listes.BColumnHeader();
            this.bMode = new Listes.BColumnHeader();
            this.bRembourcement = new Listes.BColumnHeader();
            this.bTotalPay = new Listes.BColumnHeader();
            this.SuspendLayout();
            // 
            // vAnnule
            // 
            this.vAnnule.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vAnnule.Location = new System.Drawing.Point(411, 379);
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vAnnule, "");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Validation;
            this.vOk.Location = new System.Drawing.Point(330, 379);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vOk, "");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // browseConditionMode1
            // 
            this.browseConditionMode1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.browseConditionMode1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseConditionMode1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseConditionMode1.BClone = null;
            this.browseConditionMode1.BCreer = null;
            this.browseConditionMode1.BModifier = null;
            this.browseConditionMode1.BSelect = null;
            this.browseConditionMode1.BSupprimer = null;
            this.browseConditionMode1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseConditionMode1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseConditionMode1.ColorGrille = System.Drawing.Color.LightGray;
            this.browseConditionMode1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseConditionMode1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseConditionMode1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseConditionMode1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseConditionMode1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bCondition,
            this.bMode,
            this.bRembourcement,
            this.bTotalPay});
            this.browseConditionMode1.FenetrePop = false;
            this.browseConditionMode1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseConditionMode1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseConditionMode1.Location = new System.Drawing.Point(12, 12);
            this.browseConditionMode1.Metro = false;
            this.browseConditionMode1.Name = "browseConditionMode1";
            this.browseConditionMode1.SelectNiveauTree = 0;
            this.browseConditionMode1.Size = new System.Drawing.Size(474, 361);
            this.browseConditionMode1.TabIndex = 0;
            this.browseConditionMode1.TailleHeader = 20;
            this.browseConditionMode1.Tailleligne = 18;
            this.browseConditionMode1.TailleSupHeader = 20;
            this.browseConditionMode1.Text = "browseConditionMode1";
            this.vToolTip.SetToolTip(this.browseConditionMode1, "");
            this.browseConditionMode1.TreeColumn = null;
            this.browseConditionMode1.TypeFormSaisie = "";
            this.browseConditionMode1.DoubleClick += new System.EventHandler(this.browseConditionMode1_DoubleClick);
            // 
            // bCondition
            // 
            this.bCondition.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCondition.ColForeColor = System.Drawing.Color.Black;
            this.bCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCondition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCondition.FormatChamp = DalvaFen.ColumnCasing.Lower;
            this.bCondition.IconPackImg = null;
            this.bCondition.ListView = this.browseConditionMode1;
            this.bCondition.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCondition.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCondition.Text = "Condition";
            this.bCondition.Width = 120;
            // 
            // bMode
            // 
            this.bMode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMode.ColForeColor = System.Drawing.Color.Black;
            this.bMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMode.FormatChamp = DalvaFen.ColumnCasing.Lower;
            this.bMode.IconPackImg = null;
            this.bMode.ListView = this.browseConditionMode1;
            this.bMode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMode.Text = "Mode";
            this.bMode.Width = 120;
            // 
            // bRembourcement
            // 
            this.bRembourcement.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRembourcement.ColForeColor = System.Drawing.Color.Black;
            this.bRembourcement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRembourcement.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRembourcement.FormatChamp = DalvaFen.ColumnCasing.Number;
            this.bRembourcement.IconPackImg = null;
            this.bRembourcement.ListView = this.browseConditionMode1;
            this.bRembourcement.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRembourcement.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRembourcement.Text = "Remboursement";
            this.bRembourcement.Width = 90;
            // 
            // bTotalPay
            // 
            this.bTotalPay.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalPay.ColForeColor = System.Drawing.Color.Black;
            this.bTotalPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalPay.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTotalPay.IconPackImg = null;
            this.bTotalPay.ListView = this.browseConditionMode1;
            this.bTotalPay.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTotalPay.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTotalPay.Text = "Total paiement";
            this.bTotalPay.Width = 90;
            // 
            // SelectConditionMode
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnule;
            this.ClientSize = new System.Drawing.Size(498, 414);
            this.Controls.Add(this.browseConditionMode1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnule);
            this.Name = "SelectConditionMode";
            this.Text = "Sélection du mode de détaxe";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        private BrowseConditionMode browseConditionMode1;
        private VegaControl.Templates.VButtonTemplate vAnnule;
        private VegaControl.Templates.VButtonTemplate vOk;
        private Listes.BColumnHeader bCondition;
        private Listes.BColumnHeader bMode;
        private Listes.BColumnHeader bRembourcement;
        private Listes.BColumnHeader bTotalPay;
    }
}
