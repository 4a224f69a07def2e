using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Port
{
    partial class SaisieParamDriver
    {
        private IContainer components;
        private Listes.BrowseMemKeyValue browse;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
        private VegaControl.Templates.VButtonTemplate vButtonTemplateOk;
        private Listes.BColumnHeader bColumnHeaderKey;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            browse = new Listes.BrowseMemKeyValue();
            bColumnHeaderKey = new Listes.BColumnHeader();
            vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
            vButtonTemplateOk = new VegaControl.Templates.VButtonTemplate();
            vExplainations1 = new VegaControl.Templates.VExplainations();
            vCheckEmail = new VegaControl.VCheckBox();
            SuspendLayout();
            // 
            // browse
            // 
            browse.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browse.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browse.BackColor_ligne2 = SystemColors.Window;
            browse.BClone = null;
            browse.BCreer = null;
            browse.BModifier = null;
            browse.BSelect = null;
            browse.BSupprimer = null;
            browse.ColorDisable = SystemColors.GrayText;
            browse.ColorFondTotal = SystemColors.Window;
            browse.ColorGrille = Color.LightGray;
            browse.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
            browse.ColorSelectContour = SystemColors.Highlight;
            browse.ColorSelectFond = Color.FromArgb(160, 208, 246);
            browse.ColorTotal = SystemColors.WindowText;
            browse.ColumnMove = false;
            browse.Columns.AddRange(new Listes.BColumnHeader[] { bColumnHeaderKey });
            browse.FenetrePop = false;
            browse.ForeColor_ligne1 = SystemColors.WindowText;
            browse.ForeColor_ligne2 = SystemColors.WindowText;
            browse.Location = new Point(12, 35);
            browse.Metro = false;
            browse.Name = "browse";
            browse.NBColonne = 1;
            browse.Quarantaine = false;
            browse.SelectNiveauTree = 0;
            browse.Size = new Size(316, 304);
            browse.TabIndex = 0;
            browse.TailleHeader = 20;
            browse.Tailleligne = 18;
            browse.TailleSupHeader = 20;
            browse.Text = "Sélectionnez un élément";
            vToolTip.SetToolTip(browse, "");
            browse.TreeColumn = null;
            browse.TypeFormSaisie = "";
            browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(browse_SelectedIndexChanged);
            bColumnHeaderKey.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeaderKey.ColForeColor = Color.Black;
            bColumnHeaderKey.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeaderKey.ForeColor = SystemColors.ControlText;
            bColumnHeaderKey.IconPackImg = null;
            bColumnHeaderKey.ListView = browse;
            bColumnHeaderKey.MargeColumn = new Rectangle(0, 0, 0, 0);
            bColumnHeaderKey.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bColumnHeaderKey.TextAlign = ContentAlignment.MiddleCenter;
            bColumnHeaderKey.Width = 500;
            // 
            // vButtonTemplateCancel
            // 
            vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            vButtonTemplateCancel.Location = new Point(253, 364);
            vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            vButtonTemplateCancel.TabIndex = 7;
            vToolTip.SetToolTip(vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            vButtonTemplateCancel.UseVisualStyleBackColor = true;
            vButtonTemplateCancel.Click += new EventHandler(vButtonTemplateCancel_Click);
            // 
            // vButtonTemplateOk
            // 
            vButtonTemplateOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Defaut;
            vButtonTemplateOk.Location = new Point(172, 364);
            vButtonTemplateOk.Name = "vButtonTemplateOk";
            vButtonTemplateOk.TabIndex = 6;
            vToolTip.SetToolTip(vButtonTemplateOk, "Valide les modifications et ferme la fenêtre");
            vButtonTemplateOk.UseVisualStyleBackColor = true;
            vButtonTemplateOk.Click += new EventHandler(vButtonTemplateOk_Click);
            // 
            // vExplainations1
            // 
            vExplainations1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vExplainations1.BackColor = SystemColors.Control;
            vExplainations1.ColorFix = true;
            vExplainations1.ForeColor = SystemColors.Highlight;
            vExplainations1.Image = null;
            vExplainations1.ImageAlign = ContentAlignment.TopLeft;
            vExplainations1.Location = new Point(12, 9);
            vExplainations1.Name = "vExplainations1";
            vExplainations1.Size = new Size(316, 23);
            vExplainations1.TabIndex = 8;
            vExplainations1.Text = "Sélectionnez une imprimante";
            vExplainations1.TextAlign = ContentAlignment.MiddleLeft;
            vToolTip.SetToolTip(vExplainations1, "");
            // 
            // vCheckEmail
            // 
            vCheckEmail.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            vCheckEmail.AutoSize = true;
            vCheckEmail.ImageFromIconPack = null;
            vCheckEmail.Location = new Point(12, 345);
            vCheckEmail.Name = "vCheckEmail";
            vCheckEmail.Size = new Size(217, 17);
            vCheckEmail.TabIndex = 9;
            vCheckEmail.Text = "Poster le ticket par mail (si c'est possible)";
            vToolTip.SetToolTip(vCheckEmail, "");
            vCheckEmail.UseVisualStyleBackColor = true;
            vCheckEmail.CheckedChanged += new EventHandler(vCheckEmail_CheckedChanged);
            // 
            // SaisieParamDriver
            // 
            AcceptButton = vButtonTemplateOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vButtonTemplateCancel;
            ClientSize = new Size(340, 399);
            Controls.Add(vCheckEmail);
            Controls.Add(vExplainations1);
            Controls.Add(vButtonTemplateCancel);
            Controls.Add(vButtonTemplateOk);
            Controls.Add(browse);
            Name = "SaisieParamDriver";
            Text = "Sélectionnez une imprimante";
            vToolTip.SetToolTip(this, "");
            ResumeLayout(false);
            PerformLayout();
        }

        private VegaControl.Templates.VExplainations vExplainations1;
        private VegaControl.VCheckBox vCheckEmail;
    }
}
