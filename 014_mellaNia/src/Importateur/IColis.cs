/*
 * Collects parcel size grids from an import file and writes them to the database. Init creates the
 * dictionary that Import fills, so Init must run before Import. Each dictionary entry is one grid
 * name, and it holds that grid's sizes keyed by MetierColis.CleTaille. Fin writes nothing once any
 * error has been counted, and otherwise calls Enregistrement only in graphical mode.
 * Enregistrement loads each grid by its label, adds every collected size with its piece count,
 * saves the grid and finally sends the control file to the replicator.
 */
namespace mellaNia.Importateur
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
		
	using DalvaFen;
	using DalvaFen.Forms;
	using RepMetier;
	using RepGestionSQL;
	using RepGestionSQL.SQLObjetStructure;

	using mellaNia.Common;
	using mellaNia.Utilitaire;

	using TemplateObjet;
	using RepGestionBase;

	using ralrifen_GestionStock.Metier.BaseSetup;

	//***********************************
	//**            IColis			    **
	//***********************************
	/// <summary>
	/// Importation des tailles colis
	/// </summary>
	public class IColis : mellaNia.Utilitaire.Extracteur
	{
		#region Constructeurs
		/// <summary>
		/// Constructeur
		/// </summary>
		public IColis(Utilitaire.IExtracteur IExtracteur,
						TemplateObjet.ParamsControl.IParamsValues UserParams,
						OptionImp OptionImp,
						string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{ }
		#endregion

		#region Propriétés
		/// <summary>
		/// Type de l'import
		/// </summary>
		public override TImp TypeImport { get { return TImp.Colis; } }
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Variables statistiques
		private Dictionary<string, LignColis> _DicLignes;
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Importation de la ligne
		/// <summary>
		/// Importe la ligne
		/// </summary>
		protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
		{
			// Grid name and piece count are required. Code, size and order stay null when their
			// columns are inactive, so a size can be keyed by any mix of them.
			string nom = "";
			string code = null;
			string taille = null;
			int? ordre = null;
			int piece = 0;

			InfoChamp ichamp;

			ichamp = _InfoImportation[ChampDImportation.NomGrille];
			if (ichamp.Actif) {
				nom = ichamp.Champ;
			}
			else {
				// Without a grid name there is no dictionary key, so an inactive name column
				// aborts the line with an exception naming the missing field.
				throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Nom Grille"));
			}

			ichamp = _InfoImportation[ChampDImportation.Code_Fournisseur];
			if (ichamp.Actif) code = ichamp.Champ;

			ichamp = _InfoImportation[ChampDImportation.PieceColis];
			if (ichamp.Actif) {
				piece = ichamp.ChampInt;
			}
			else {
				throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Pièce du colis"));
			}

			ichamp = _InfoImportation[ChampDImportation.Taille];
			if (ichamp.Actif) taille = ichamp.Champ;
			
			ichamp = _InfoImportation[ChampDImportation.OrdreTaille];
			if (ichamp.Actif) ordre = ichamp.ChampInt;

			// Sizes within one grid are deduplicated on this key. A later line that yields the
			// same key for the same grid is ignored, so its piece count never replaces the first
			// one.
			string clekit = MetierColis.CleTaille(ordre, code, taille);
			// Grids are grouped by exact name with the default string comparison, so "A" and "a"
			// become two separate entries.
			if (!_DicLignes.ContainsKey(nom)) {
				_DicLignes.Add(nom, new LignColis());
				_DicLignes[nom].Libelle = nom;
			}

			if (!_DicLignes[nom].Tailles.ContainsKey(clekit)) {
				structureTaille tt = new structureTaille();
				tt.CodeTaille = code;
				tt.Listaille = taille;
				tt.Order = ordre;
				tt.Piece = piece;

				_DicLignes[nom].Tailles.Add(clekit, tt);
			}
		}
		#endregion

		#region -- Init --
		/// <summary>
		/// Préparation pour l'import
		/// </summary>
		protected override void Init(TemplateObjet.ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des colis"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();

			_IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des colis"));
			_DicLignes = new Dictionary<string, LignColis>();
		}
		#endregion

		#region -- Fin --
		/// <summary>
		/// Ecriture en base
		/// </summary>
		protected override void Fin(TemplateObjet.ProgressTraitment Source)
		{
			if (CptError != 0) {
				_ToBeContinue = false;
				return;
			}

			if (_IExtracteur.Graphique) Enregistrement(Source);
		}
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Enregistrement
		/// <summary>
		/// Ecriture en base
		/// </summary>
		public override void Enregistrement(TemplateObjet.ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des colis"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
			// The progress total is the number of grids, and the counter advances once per grid.
			Source.Stats.ChangeToStep(0, _DicLignes.Values.Count);
			Source.Stats.Invalidate();
			
			MetierColis csi = null;
			ContexteMetier CTX = _IExtracteur.CreateContexteMetier(Source);
			foreach (LignColis l in _DicLignes.Values) {
				Source.Stats.CurrentNbMade++;
				if (l.Tailles.Count > 0) {
					// Loads the grid stored under this label and sets the label again. It then
					// appends each collected size in dictionary order before saving.
					csi = MetierColis.LoadFromColisGrilleLibelle(CTX, l.Libelle);
					csi.SetColisGrilleLibelle(l.Libelle);
					foreach (structureTaille st in l.Tailles.Values) {
						csi.AddColisTaille(st.Piece, st.Order, st.CodeTaille, st.Listaille);
					}

					csi.Sauvegarde(CTX, true);
				}
			}

			// Replication runs once, after every grid has been saved.
			_IExtracteur.SendToReplicateur(Source, AddControlFile());
		}

		/// <summary>
		/// One grid: its label and its sizes keyed by the CleTaille key.
		/// </summary>
		private class LignColis
		{
			public string Libelle = "";
			public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
		}

		/// <summary>
		/// Values of one size line. Order stays null when the order column is inactive.
		/// </summary>
		private class structureTaille
		{
			public string CodeTaille;
			public string Listaille;
			public int? Order;
			public int Piece;
		}
		#endregion
	}
}
