/*
 * Designer half of the folder picker. InitializeComponent lays out a text box that stretches with
 * the control's width, a 20×20 "?" button pinned to the right edge at x=187, and a folder dialog.
 * It then wires the box's TextChanged, the button's Click and the whole control's own Validated
 * event to handlers in the other half of the class.
 */
using VegaControl;

namespace AvTextBox
{
    partial class AvRepertoire: VUserControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VegaControl.VTextBox vTextBoxRep;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private VButton vButtonSelect;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; base.Dispose still runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vTextBoxRep = new VegaControl.VTextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.vButtonSelect = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vTextBoxRep
            // 
            this.vTextBoxRep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxRep.Location = new System.Drawing.Point(0, 0);
            this.vTextBoxRep.Name = "vTextBoxRep";
            this.vTextBoxRep.Size = new System.Drawing.Size(181, 20);
            this.vTextBoxRep.TabIndex = 0;
            this.vTextBoxRep.TextChanged += new System.EventHandler(this.vTextBoxRep_TextChanged);
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonSelect.Location = new System.Drawing.Point(187, 0);
            this.vButtonSelect.MultiLineLabel = true;
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.Size = new System.Drawing.Size(20, 20);
            this.vButtonSelect.TabIndex = 1;
            this.vButtonSelect.Text = "?";
            this.vButtonSelect.UseVisualStyleBackColor = true;
            this.vButtonSelect.ImageFromIconPack = null;
            this.vButtonSelect.IconSize = 32;
            this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
            // 
            // AvRepertoire
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonSelect);
            this.Controls.Add(this.vTextBoxRep);
            this.Name = "AvRepertoire";
            this.Size = new System.Drawing.Size(207, 20);
            this.Validated += new System.EventHandler(this.vTextBoxRep_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
