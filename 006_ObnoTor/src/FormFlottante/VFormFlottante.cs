using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VegaControl;

namespace ObnoTor.FormFlottante
{
	/// <summary>
	/// Floating window holding one TabForm and keeping it sized to the client area.
	/// </summary>
	public class VFormFlottante : VForm
	{
		internal TabForm    _TabForm;
		private System.ComponentModel.Container components;
		
		public VFormFlottante()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			InitializeComponent();
		}

		public VFormFlottante(TabForm  TabForm)
		{
			// requis pour la prise en charge du Concepteur Windows Form
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			_TabForm = TabForm;			
			InitializeComponent();
		}
		
		/// <summary>
		/// Nettoyage des ressources utilis?es.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Code g?n?r? par le Concepteur Windows Form
		/// <summary>
		/// Mthode requise pour la prise en charge du concepteur - ne pas modifier
		/// le contenu de cette mthode avec l'diteur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(228, 266);
			this.Name = "VFormFlottante";
			ShowInTaskbar = false;
			this.Text = "";
			this.vToolTip.SetToolTip(this, "");
			this.SizeChanged += new System.EventHandler(this.VFormFlottante_SizeChanged);
			this.ResumeLayout(false);
		}
		#endregion

		private void VFormFlottante_SizeChanged(object sender, EventArgs e)
		{
			// Skipped when there is no TabForm or in design mode. A 228x266 display area gives
			// bounds (8,4,212,254), leaving 8 px on each side, 4 px on top and 8 px at the bottom.
			if (this._TabForm != null && !Parametre.Params.DesignMode)
				this._TabForm.SetBounds(8,4,this.DisplayRectangle.Width-16, this.DisplayRectangle.Height-12);
		}

	}
}
