#pragma warning disable CS1591
#pragma warning disable SA1404
#pragma warning disable SA1503
#pragma warning disable SA1507
#pragma warning disable SA1649

namespace AvTextBox {
    partial class AvCollection {
        private System.ComponentModel.IContainer components;

        protected override void Dispose (bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose ();
            }

            base.Dispose (disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent () {
            vCheckBox1 = new VegaControl.VCheckBox ();
            vPrecedent = new VegaControl.VButton ();
            vSuivant = new VegaControl.VButton ();
            avRechFileColl = new AvTextBox.AvRechFile ();
            SuspendLayout ();
            // 
            // vCheckBox1
            // 
            vCheckBox1.ImageFromIconPack = null;
            vCheckBox1.Location = new System.Drawing.Point (0, 0);
            vCheckBox1.Name = "vCheckBox1";
            vCheckBox1.Size = new System.Drawing.Size (153, 21);
            vCheckBox1.TabIndex = 0;
            vCheckBox1.Text = "Toutes les collections";
            vCheckBox1.UseVisualStyleBackColor = false;
            vCheckBox1.CheckedChanged += vCheckBox1_CheckedChanged;
            // 
            // vPrecedent
            // 
            vPrecedent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            vPrecedent.IconSize = 32;
            vPrecedent.ImageFromIconPack = "sqlpc_slow";
            vPrecedent.Location = new System.Drawing.Point (267, 0);
            vPrecedent.MultiLineLabel = true;
            vPrecedent.Name = "vPrecedent";
            vPrecedent.Size = new System.Drawing.Size (21, 21);
            vPrecedent.TabIndex = 2;
            vPrecedent.TabStop = false;
            vPrecedent.Click += vPrecedent_Click;
            // 
            // vSuivant
            // 
            vSuivant.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            vSuivant.IconSize = 32;
            vSuivant.ImageFromIconPack = "sqlpc_fast";
            vSuivant.Location = new System.Drawing.Point (288, 0);
            vSuivant.MultiLineLabel = true;
            vSuivant.Name = "vSuivant";
            vSuivant.Size = new System.Drawing.Size (21, 21);
            vSuivant.TabIndex = 3;
            vSuivant.TabStop = false;
            vSuivant.Click += vSuivant_Click;
            // 
            // avRechFileColl
            // 
            avRechFileColl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            avRechFileColl.BackColor = System.Drawing.SystemColors.Control;
            avRechFileColl.FormSize = new System.Drawing.Size (0, 0);
            avRechFileColl.IgnoreRef = "";
            avRechFileColl.Location = new System.Drawing.Point (159, 0);
            avRechFileColl.MaxLength = 32767;
            avRechFileColl.Name = "avRechFileColl";
            avRechFileColl.Size = new System.Drawing.Size (106, 20);
            avRechFileColl.TabIndex = 4;
            avRechFileColl.TableToUse = AvRechFile.table.Collection;
            avRechFileColl.DataValidated += avRechFileColl_DataValidated;
            // 
            // AvCollection
            // 
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add (avRechFileColl);
            Controls.Add (vSuivant);
            Controls.Add (vPrecedent);
            Controls.Add (vCheckBox1);
            Name = "AvCollection";
            Size = new System.Drawing.Size (309, 21);
            ResumeLayout (false);
        }
        #endregion
        private VegaControl.VCheckBox vCheckBox1;
        private VegaControl.VButton vPrecedent;
        private VegaControl.VButton vSuivant;
        public AvRechFile avRechFileColl;
    }
}
