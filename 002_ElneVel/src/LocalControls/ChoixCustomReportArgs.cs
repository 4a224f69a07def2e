/*
 * Lets the user edit a report's options, held as an XML string. Setting CustomReportParams parses
 * the XML and binds the options to the options control using the report description, and reading
 * it serializes them back. Use the description constructor before setting the property, or the
 * control is never filled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CustomReports;
using CustomReports.Description;
using MReportDesigner;
using TemplateObjet;
using VegaControl.Templates;

namespace ElneVel.LocalControls
{
	public class ChoixCustomReportArgs : ObnoTor.VForm
    {
		/// <summary>
		/// Stays null with the parameterless constructor, so the setter then skips filling the
		/// control.
		/// </summary>
		CustomReportDesc _CurrentReportDesc;

		CustomReportOptions _CurrentOpts = new CustomReportOptions();

		private IContainer components;
		private VButtonTemplate vButtonCancel;
		private VButtonTemplate vButtonOK;
		private CROptionsControl customReportOptions;


        public string CustomReportParams
		{
			get { return _CurrentOpts.ToXml(); }
            set
            {
                // Null, empty or unloadable XML falls back to default options, so the getter
                // always has an object to serialize.
                _CurrentOpts = null;
				if (value != null && value != "")
                {
                    _CurrentOpts = CustomReportOptions.LoadFromXML(value);
                }
                if (_CurrentOpts == null)
                {
                    _CurrentOpts = new CustomReportOptions();
                }
                if (_CurrentReportDesc != null)
                {
                    customReportOptions.InitFor(_CurrentReportDesc.OptionsDescription, _CurrentOpts);
                }
            }
		}


		public ChoixCustomReportArgs()
		{
			InitializeComponent();
		}

        public ChoixCustomReportArgs(CustomReportDesc reportDesc) : this()
        {
            _CurrentReportDesc = reportDesc;
        }


		private void vButtonOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult before Close lets the caller tell OK from Cancel.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void vButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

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
			this.vButtonCancel = new VButtonTemplate();
			this.vButtonOK = new VButtonTemplate();
			this.customReportOptions = new CROptionsControl();
			this.SuspendLayout();
			// 
			// vButtonCancel
			// 
			this.vButtonCancel.ButtonTemplate = VButtonTemplateType.Cancel;
			this.vButtonCancel.Location = new Point(197, 237);
			this.vButtonCancel.Name = "vButtonCancel";
			this.vButtonCancel.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonCancel.UseVisualStyleBackColor = true;
			this.vButtonCancel.Click += new EventHandler(this.vButtonCancel_Click);
			// 
			// vButtonOK
			// 
			this.vButtonOK.ButtonTemplate = VButtonTemplateType.OK;
			this.vButtonOK.Location = new Point(116, 237);
			this.vButtonOK.Name = "vButtonOK";
			this.vButtonOK.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonOK.UseVisualStyleBackColor = true;
			this.vButtonOK.Click += new EventHandler(this.vButtonOK_Click);
			// 
			// customReportOptions
			// 
			this.customReportOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.customReportOptions.AutoSize = true;
			this.customReportOptions.Location = new Point(12, 12);
			this.customReportOptions.Name = "customReportOptions";
			this.customReportOptions.Size = new Size(260, 219);
			this.customReportOptions.TabIndex = 2;
			this.vToolTip.SetToolTip(this.customReportOptions, "");
			// 
			// ChoixCustomReportArgs
			// 
			this.AcceptButton = this.vButtonOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.vButtonCancel;
			this.ClientSize = new Size(284, 272);
			this.Controls.Add(this.customReportOptions);
			this.Controls.Add(this.vButtonOK);
			this.Controls.Add(this.vButtonCancel);
			this.MinimumSize = new Size(300, 311);
			this.Name = "ChoixCustomReportArgs";
			this.Text = "Choix des paramètres du rapport";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
