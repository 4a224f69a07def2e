using System.Drawing;
using System.Windows.Forms;

namespace Clients
{
	partial class ManageAdresses
	{
		private System.ComponentModel.IContainer components;
		private Clients.TabForms.GestionAdresses browseAdresses1;
		private VegaControl.Templates.VButtonTemplate vButtonSelect;
		private VegaControl.Templates.VButtonTemplate vButtonClose;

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
			vButtonSelect = new VegaControl.Templates.VButtonTemplate();
			vButtonClose = new VegaControl.Templates.VButtonTemplate();
			browseAdresses1 = new Clients.TabForms.GestionAdresses();
			SuspendLayout();
			// 
			// vButtonSelect
			// 
			vButtonSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Selectionner;
			vButtonSelect.Location = new Point(558, 271);
			vButtonSelect.Name = "vButtonSelect";
			vButtonSelect.TabIndex = 1;
			vToolTip.SetToolTip(vButtonSelect, "Sélectionne l'élément");
			vButtonSelect.UseVisualStyleBackColor = true;
			// 
			// vButtonClose
			// 
			vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
			vButtonClose.Location = new Point(655, 271);
			vButtonClose.Name = "vButtonClose";
			vButtonClose.TabIndex = 2;
			vToolTip.SetToolTip(vButtonClose, "Ferme la fenêtre");
			vButtonClose.Click += new System.EventHandler(vButtonClose_Click);
			// 
			// browseAdresses1
			// 
			browseAdresses1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			browseAdresses1.BackColor = SystemColors.Control;
			browseAdresses1.BrowseParent = null;
			browseAdresses1.Location = new Point(12, 12);
			browseAdresses1.Name = "browseAdresses1";
			browseAdresses1.ShowButtonAdrPrincipale = true;
			browseAdresses1.Size = new Size(718, 253);
			browseAdresses1.TabIndex = 0;
			vToolTip.SetToolTip(browseAdresses1, "");
			// 
			// ManageAdresses
			// 
			AcceptButton = vButtonSelect;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = vButtonClose;
			ClientSize = new Size(742, 303);
			Controls.Add(vButtonSelect);
			Controls.Add(vButtonClose);
			Controls.Add(browseAdresses1);
			Name = "ManageAdresses";
			Text = "Adresses client";
			vToolTip.SetToolTip(this, "");
			ResumeLayout(false);
		}
	}
}
