/*
 * A label whose text is one of fourteen user-configured captions from
 * CurrentUser.Params.LocalComportement, chosen by TableNumber: four categories, four levels and
 * six pricing captions. Init copies the chosen caption into Text and stores in Comportement a
 * static handler that reads the same caption again. UpdateIU, unless Params.DesignMode is set,
 * applies the theme's window font and then invokes Comportement, so the label picks up captions
 * changed since it was built. The constructor and the TableNumber setter both run Init, keeping
 * Text and Comportement matched to the selected table.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using VegaControl;
using TemplateObjet;
using Parametre;
using LoadResources;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de AvLabelCustom.
	/// </summary>
	public class AvCustomLabel : VegaControl.VLabel
	{
		/// <summary>
		/// Cat1 is the first member and so the default value of _TableNumber, which matches the
		/// DefaultValue attribute on TableNumber.
		/// </summary>
		public enum table
		{
			Cat1,
			Cat2,
			Cat3,
			Cat4,
			Niv1,
			Niv2,
			Niv3,
			Niv4,
			TarificationA,
			TarificationB,
			TarificationC,
			TarificationD,
			TarificationE,
			TarificationF
		}

		#region Attributs

		/// <summary>
		/// Handler that UpdateIU calls to refresh the text. Init replaces it each time it runs, and
		/// a null value skips the refresh.
		/// </summary>
		private System.EventHandler _Comportement;
		private table _TableNumber;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Propriétés

		[System.ComponentModel.Description("Renseigne la table sur laquelle travailler")]
		[CategoryAttribute("Browse"),
		BrowsableAttribute(true)]
		[DefaultValue(AvCustomLabel.table.Cat1)]
		public table TableNumber
		{
			get
			{
				return _TableNumber;
			}
			set
			{
				_TableNumber = value;
				// Re-running Init switches both the caption and the refresh handler to the new
				// table at once.
				Init();
			}
		}


		/// <summary>
		/// Hidden from the designer and its serialization, so only Init or code at run time sets
		/// it. Any handler assigned here is called with this label as sender.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.EventHandler Comportement
		{
			get
			{
				return _Comportement;
			}
			set
			{
				_Comportement = value;
			}
		}

		/// <summary>
		/// Text is recomputed by Init and UpdateIU, so it is hidden from the property grid and not
		/// saved by the designer. The new modifier only changes these attributes and passes
		/// straight through to base.Text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#endregion
		#region Constructeur

		public AvCustomLabel()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
			// _TableNumber is still Cat1 here, so a new label shows the first category caption
			// until TableNumber is set.
			Init();
		}

		#endregion
		#region Methodes
	
		/// <summary>
		/// 
		/// </summary>
		/// <param name="UserConfort"></param>
		public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
		{
			
			// When Params.DesignMode is true, the method returns before the font, the base update
			// and the caption refresh, so no user setting is read.
			if (Params.DesignMode)
				return;
			Font = CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
			base.UpdateIU (UserConfort);
			// Invoked after base.UpdateIU, so the caption taken from the current settings is the
			// last value written to Text.
			if (Comportement != null)
				Comportement(this,EventArgs.Empty);
		}

		private void Init()
		{

			// A value outside the enum matches no case and leaves both Text and Comportement as
			// they were.
			switch(_TableNumber)
			{
					// Categorie1
				case table.Cat1:
					this.Text = CurrentUser.Params.LocalComportement.Categorie1;
					Comportement = new EventHandler(PComportementC1);
					break;
					// Categorie2
				case table.Cat2:
					this.Text = CurrentUser.Params.LocalComportement.Categorie2;
					Comportement = new EventHandler(PComportementC2);
					break;
					// Categorie3
				case table.Cat3:
					Comportement = new EventHandler(PComportementC3);
					this.Text = CurrentUser.Params.LocalComportement.Categorie3;
					break;
					// Categorie4
				case table.Cat4:
					this.Text = CurrentUser.Params.LocalComportement.Categorie4;
					Comportement = new EventHandler(PComportementC4);
					break;
					// Niveau1
				case table.Niv1:
					this.Text = CurrentUser.Params.LocalComportement.Niveau1;
					Comportement = new EventHandler(PComportementN1);
					break;
					// Niveau2
				case table.Niv2:
					this.Text = CurrentUser.Params.LocalComportement.Niveau2;
					Comportement = new EventHandler(PComportementN2);
					break;
					// Niveau3
				case table.Niv3:
					this.Text = CurrentUser.Params.LocalComportement.Niveau3;
					Comportement = new EventHandler(PComportementN3);
					break;
					// Niveau4
				case table.Niv4:
					this.Text = CurrentUser.Params.LocalComportement.Niveau4;
					Comportement = new EventHandler(PComportementN4);
					break;
					// Tarif A
				case table.TarificationA:
					this.Text = CurrentUser.Params.LocalComportement.TarificationA;
					Comportement = new EventHandler(PComportementTA);
					break;
					// Tarif B
				case table.TarificationB:
					this.Text = CurrentUser.Params.LocalComportement.TarificationB;
					Comportement = new EventHandler(PComportementTB);
					break;
					// Tarif C
				case table.TarificationC:
					this.Text = CurrentUser.Params.LocalComportement.TarificationC;
					Comportement = new EventHandler(PComportementTC);
					break;
					// Tarif D
				case table.TarificationD:
					this.Text = CurrentUser.Params.LocalComportement.TarificationD;
					Comportement = new EventHandler(PComportementTD);
					break;
					// Tarif E
				case table.TarificationE:
					this.Text = CurrentUser.Params.LocalComportement.TarificationE;
					Comportement = new EventHandler(PComportementTE);
					break;
					// Tarif F
				case table.TarificationF:
					this.Text = CurrentUser.Params.LocalComportement.TarificationF;
					Comportement = new EventHandler(PComportementTF);
					break;
			}
		}

		/// <summary>
		/// Each handler casts sender to AvCustomLabel, so invoking it with any other sender throws
		/// InvalidCastException. Each one re-reads its caption at call time instead of reusing the
		/// one Init copied.
		/// </summary>
		private static void PComportementC1(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Categorie1;
		}
		private static void PComportementC2(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Categorie2;
		}
		private static void PComportementC3(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Categorie3;
		}
		private static void PComportementC4(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Categorie4;
		}
		private static void PComportementN1(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Niveau1;
		}

		private static void PComportementN2(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Niveau2;
		}
		private static void PComportementN3(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Niveau3;
		}
		private static void PComportementN4(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.Niveau4;
		}
		private static void PComportementTA(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationA;
		}
		private static void PComportementTB(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationB;
		}
		private static void PComportementTC(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationC;
		}
		private static void PComportementTD(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationD;
		}
		private static void PComportementTE(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationE;
		}
		private static void PComportementTF(object sender, System.EventArgs e)
		{
			((AvCustomLabel)sender).Text = CurrentUser.Params.LocalComportement.TarificationF;
		}
		#endregion
		/// <summary>
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AvCustomLabel
			// 
			this.Size = new System.Drawing.Size(56, 13);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
