/*
 * Shows a fixed-size dialog with an icon, a heading and a message saying installation succeeded
 * and a connection can be retried; its only action is the close button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using VegaControl;
using VegaControl.Templates;

namespace Polaris.GestionConnexions
{
    public class Bienvenue : ObnoTor.VForm
    {
        private System.ComponentModel.IContainer components = null;

        public Bienvenue()
        {
            InitializeComponent();
        }

        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            // The button also carries DialogResult.Cancel, so a modal caller receives Cancel.
            Close();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.vButtonTemplate1 = new VegaControl.Templates.VButtonTemplate();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vSeparator2 = new VegaControl.VSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplate1.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplate1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplate1.IconSize = 32;
            this.vButtonTemplate1.Image = null;
            this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplate1.ImageFromIconPack = "Fermer";
            this.vButtonTemplate1.Location = new System.Drawing.Point(306, 126);
            this.vButtonTemplate1.MultiLineLabel = true;
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplate1.TabIndex = 0;
            this.vButtonTemplate1.Text = "&Fermer";
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "IconChecked64";
            this.vPictureBox1.Location = new System.Drawing.Point(12, 12);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(70, 70);
            this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBox1.TabIndex = 1;
            this.vPictureBox1.TabStop = false;
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(88, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(103, 20);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Bienvenue !";
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(92, 55);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(289, 56);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "Vous avez correctement installé votre logiciel. La licence a bien été déployée su" +
    "r votre service de réplication et ce dernier est prêt à travailler. Vous pouvez" +
    " désormais retenter une connexion...";
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(92, 35);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(289, 17);
            this.vSeparator1.TabIndex = 4;
            this.vSeparator1.TabStop = false;
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(92, 114);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(289, 10);
            this.vSeparator2.TabIndex = 5;
            this.vSeparator2.TabStop = false;
            // 
            // Bienvenue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 161);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vButtonTemplate1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Bienvenue";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Bienvenue !";
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private VButtonTemplate vButtonTemplate1;
        private VPictureBox vPictureBox1;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VSeparator vSeparator1;
        private VSeparator vSeparator2;
    }
}
