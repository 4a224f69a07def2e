using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VegaControl;

namespace AvTextBox 
{
	/// <summary>
	/// Description résumée de DoubleLabel.
	/// </summary>
	public class DoubleLabel : VUserControl
	{
		/// <summary>
		/// The caption label docked Left, at a fixed 60 pixel width; the value label fills the
		/// rest.
		/// </summary>
		private VLabel nom;
		private VLabel donnee;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Accesseurs
		/// <summary>
		/// Premier label contenant le nom
		/// </summary>
		[Category("Label"),
		Description("Retourne ou définit le premier label (le nom)"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VLabel Nom
		{
			// The property is read-only, but Content serialization lets the designer save the
			// label's own properties.
			get{return nom;}		
		}

		/// <summary>
		/// Second label contenant les données
		/// </summary>
		[Category("Label"),
		Description("Retourne ou définit le second label (la donnée)"),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VLabel Donnee
		{
			get{return donnee;}		
		}
		#endregion

		#region Constructeur & Destructeur
		public DoubleLabel()
		{
			// Cet appel est nécessaire pour le Concepteur Windows Form.
			InitializeComponent();			

			// The control is not selectable, so a click on it does not take the focus.
			this.SetStyle(ControlStyles.Selectable, false);//Pour Souris activée
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Code généré par le Concepteur de composants
		/// <summary>
		///Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		///le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.nom = new VegaControl.VLabel();
			this.donnee = new VegaControl.VLabel();
			this.SuspendLayout();
			// 
			// nom
			// 
			this.nom.Dock = System.Windows.Forms.DockStyle.Left;
			this.nom.Location = new System.Drawing.Point(0, 0);
			this.nom.Name = "nom";
			this.nom.Size = new System.Drawing.Size(60, 16);
			this.nom.TabIndex = 0;
			this.nom.Text = "Nom";
			// 
			// donnee
			// 
			this.donnee.Dock = System.Windows.Forms.DockStyle.Fill;
			this.donnee.Location = new System.Drawing.Point(60, 0);
			this.donnee.Name = "donnee";
			this.donnee.Size = new System.Drawing.Size(118, 16);
			this.donnee.TabIndex = 1;
			this.donnee.Text = "Donnee";
			// 
			// DoubleLabel
			// 
			this.Controls.Add(this.donnee);
			this.Controls.Add(this.nom);
			this.Name = "DoubleLabel";
			this.Size = new System.Drawing.Size(178, 16);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
