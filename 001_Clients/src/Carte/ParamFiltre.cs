/*
 * Edits one selector of a client card type: a label, a number and an XML filter built in the
 * filter control. The caller passes the card type through SetBrowseContext, then LoadData fills
 * the fields from an existing selector. OK checks the label, creates a selector through the card
 * type only when none was loaded, writes the three values back and returns it as _No_Interne.
 * DeletingData deletes each selector it is given.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using RepGestionBase;
using LienSGBDM;
using VegaControl;
using VegaControl.Templates;
using torbeZo;
using System.Drawing.Design;
using VegaControl.Design;
using Browse;
using VReport;

namespace Clients.Carte
{
	public partial class ParamFiltre : TemplateRecord.BrowseForm 
	{
		private MetierTypeCarteClient _MetierTypeCarteClient;
		private MetierTypeCarteClient.Selecteur _Selecteur = null;

		public ParamFiltre() : base()
		{
			InitializeComponent();

			// The {0} placeholder is filled with 0, so the tenth column of the query is a
			// constant.
			extractComponent1.FilterQuery(
				string.Format(@"SELECT distinct m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, 0, {0}, c.no_critmod, lt.no_libtaille
					FROM critmod AS c
					LEFT JOIN critcode USING(no_critmod) 
					LEFT JOIN libtaille AS lt USING(no_libtaille) 
					LEFT JOIN modele AS m USING(no_modele)
                    LEFT JOIN niveau1 AS n1 USING (no_niveau1)
                    LEFT JOIN niveau2 AS n2 USING (no_niveau2)
                    LEFT JOIN niveau3 AS n3 USING(no_niveau3)
                    LEFT JOIN niveau4 AS n4 USING (no_niveau4)", 0
				));
		}

		public override void EnCreation()
        {
            base.EnCreation();

            SetTitle(LoadResources.LoadPack.Translate("Création d'une sélection de cadeaux"));
        }

		protected bool CheckData()
		{
            bool check = true;
            // Only the label is required; the numeric value is never checked.
            if (this.vTextBox1.Text == "")
            {
                new ObnoTor.VCtrlHotSpot(this.vTextBox1, 150994945);
                check = false;
            }

            return check;
		}

		public override void LoadData(object Reference, bool Clone = false, string NamePluginsAddons = "") 
		{
			base.LoadData(Reference, Clone, "");

			// When the reference's string form is empty, nothing is loaded and _Selecteur stays
			// null, so vOk_Click creates a new selector.
			if (Reference.ToString() != "")
			{
                _Selecteur = (MetierTypeCarteClient.Selecteur)Reference;
                extractComponent1.XMLFilter = _Selecteur.ParamSelecteur;
                this.vTextBox1.Text = _Selecteur.Libelle;
                vNumericUpDown1.Value = _Selecteur.Donnee;

				SetTitle(LoadResources.LoadPack.Translate("Modification d'une sélection de cadeaux"));
			}
		}

		public override void SetBrowseContext(object Data)
        {
            // Only the first array element is used, and it must be set before OK in creation mode,
            // since vOk_Click then calls AddGetSelecteur on it.
            _MetierTypeCarteClient = (MetierTypeCarteClient)((object[])Data)[0];
        }

		private void vAnnuler_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			if (!CheckData())
				return;

			if(_Selecteur == null)
				_Selecteur = _MetierTypeCarteClient.AddGetSelecteur();
			
            _Selecteur.ParamSelecteur = extractComponent1.XMLFilter;
            _Selecteur.Libelle = this.vTextBox1.Text;
            _Selecteur.Donnee = vNumericUpDown1.Value;
			
            // These base-class fields carry the saved selector back to the caller once the form
            // closes.
            _EngOk = true;
			_No_Interne = _Selecteur;

			Close();
		}

		/// <summary>
		/// Supprime les sélections passées en paramètres
		/// </summary>
		/// <param name="DeleteTraitment">Gère la progresse bar</param>
		/// <param name="reference">Liste des objets à supprimer</param>
		/// <param name="Quarantaine">Non géré</param>
		protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
		{
			foreach (object refer in reference)
			{
				((MetierTypeCarteClient.Selecteur)refer).Delete();
			}
		}
	}
}
