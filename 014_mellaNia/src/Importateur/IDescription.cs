/*
 * Imports internet titles and descriptions for models and their criteria, grouped by critmod. Each
 * file line is resolved to critmod and size rows by SQL, either by exact barcode or through
 * RModele's model search. The line's texts, cut to the width of their target columns, are copied
 * into one entry per critmod in the dictionary that Init creates. Fin aborts on any counted error
 * and writes only in graphical mode. Enregistrement loads each critmod's model with the site-model
 * and site-critmod plugins, sets per site only the fields whose import column is active, saves,
 * and then triggers replication.
 */
namespace mellaNia.Importateur
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
		
	using DalvaFen;
	using DalvaFen.Forms;
	using RepMetier;
	using RepGestionSQL;
	using RepGestionSQL.SQLObjetStructure;

	using mellaNia.Common;
	using mellaNia.Utilitaire;

	using TemplateObjet;
	using RepGestionBase;

	using ralrifen_GestionStock.Metier.Mouvement;

	//***********************************
	//**        IDescription			**
	//***********************************
	/// <summary>
	/// Importation des descriptions internet
	/// </summary>
	public class IDescription : mellaNia.Utilitaire.Extracteur
	{

		#region Constructeurs

		/// <summary>
		/// Constructeur
		/// </summary>
		public IDescription(Utilitaire.IExtracteur IExtracteur,
							TemplateObjet.ParamsControl.IParamsValues UserParams,
							OptionImp OptionImp,
							string No_Param_Referencier,
							string No_Marque, string No_Site) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
		{ _No_Marque = No_Marque; _RModele = new RModele(this, No_Marque); _No_Site = No_Site; }

		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Propriétés
		/// <summary>
		/// Type de l'import
		/// </summary>
		public override TImp TypeImport { get { return TImp.DescriptionInternet; } }
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Variables statistiques
		private Dictionary<string, LignDescrip> _DicLignes;
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Variables techniques
		private string _No_Marque = "";
		/// <summary>
		/// Site number given to the constructor. When not empty it is added to every line's site
		/// list.
		/// </summary>
		private string _No_Site = "";
		/// <summary>
		/// Builds the WHERE clause for the model search and can rewrite the barcode through its ref
		/// parameter.
		/// </summary>
		private RModele _RModele;
		#endregion
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		#region Importation de la ligne
		/// <summary>
		/// Importe la ligne
		/// </summary>
		protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
		{
			string cle = "";
			// Barcode read from the line. It is used both in the code query and in error messages.
			string gencod = Gencod(Ligne, true);

			LignDescrip lignedescrip = new LignDescrip();

			InfoChamp ichamp;
			// Column descriptions that ALaBonneTaille uses to fit each text to its destination.
			// Titles go to the libelle columns and descriptions to the description columns of
			// si_modele and si_critmod.
			DescriptionChamp ltitre = _IExtracteur.InfoTables.ReturnObject("si_modele").Champs.ReturnObject("libelle");
			DescriptionChamp ltitrecritere = _IExtracteur.InfoTables.ReturnObject("si_critmod").Champs.ReturnObject("libelle");
			DescriptionChamp ldescrip = _IExtracteur.InfoTables.ReturnObject("si_modele").Champs.ReturnObject("description");
			DescriptionChamp ldescripcritere = _IExtracteur.InfoTables.ReturnObject("si_critmod").Champs.ReturnObject("description");
			
			string query = "";
			// The model search option queries article through RModele's condition, which can match
			// several critmods and sizes for one line. Otherwise the barcode is matched exactly in
			// code, restricted by ConditionCode.RetourWhereArticle, with quotes doubled before
			// embedding.
			if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True) {
				query = $"SELECT distinct a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {_RModele.RetourWhere(Source, Cpt, Ligne, ref gencod, false)}";
			}
			else {
				query = $"SELECT cc.no_critmod, cc.no_libtaille FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{gencod.Replace("'", "''")}' AND {ConditionCode.RetourWhereArticle("c")}";
			}

			ichamp = _InfoImportation[ChampDImportation.InternetTitreModele];
			if (ichamp.Actif) lignedescrip.InternetTitreModele = ALaBonneTaille(ichamp.ChampBrut, ltitre);

			ichamp = _InfoImportation[ChampDImportation.InternetTitreCritere];
			if (ichamp.Actif) lignedescrip.InternetTitreCritere = ALaBonneTaille(ichamp.ChampBrut, ltitrecritere);

			ichamp = _InfoImportation[ChampDImportation.InternetDescriptionCritere];
			if (ichamp.Actif) lignedescrip.InternetDescriptionCritere = ALaBonneTaille(ichamp.ChampBrut, ldescripcritere);

			ichamp = _InfoImportation[ChampDImportation.InternetDescriptionModele];
			if (ichamp.Actif) lignedescrip.InternetDescriptionModele = ALaBonneTaille(ichamp.ChampBrut, ldescrip);
			
			// pour les sites
			if (_No_Site != "") lignedescrip.no_Site.Add(_No_Site);

			// A site named in the file is looked up by libelle after lowercasing and trimming. An
			// unknown name adds nothing, so the list can end with the constructor site, the file
			// site, both or none.
			ichamp = _InfoImportation[ChampDImportation.SiteInternet];
			if (ichamp.Actif) {
				string NoSite = _IExtracteur.DonneeMoiLeNoDe(Source, $"SELECT no_si_site FROM si_site WHERE libelle = '{ichamp.Champ.ToLower().Trim().Replace("'", "''")}' ");
				if (NoSite != null && NoSite != "") lignedescrip.no_Site.Add(NoSite);
			}
			
			#region Détails Tailles
			// Rows are consumed inside the callback. ContextReturnData is reset to null first and
			// set again after each row, so it stays null only when the query returned nothing.
			SQLDirectReader rdr = new SQLDirectReader(_IExtracteur.SqlConnection, query);
			rdr.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
			{
				Reader.ContextReturnData = null;
				while (SqlDataResult.DataReader.Read())
				{
					Reader.CancelCheck();

					string No_Critmod = SqlDataResult.DataReader.GetString(0);
					string No_LibTaille = SqlDataResult.DataReader.GetString(1);
					
					// Each new critmod gets its own copy of this line's texts. A critmod already
					// stored keeps its entry, so text from this file line is not applied to it.
					LignDescrip lignecrit;
					cle = string.Format("{0}", No_Critmod);
					if (!_DicLignes.ContainsKey(cle)) {
						lignecrit = CopieLigne(lignedescrip, No_Critmod);
						_DicLignes.Add(cle, lignecrit);
					}
					else {
						lignecrit = _DicLignes[cle];
					}

					// Every row records its size on the critmod entry, whether that entry was just
					// created or reused.
					AddTaille(Reader, lignecrit, gencod, No_LibTaille);

					Reader.ContextReturnData = new object[] { No_Critmod, No_LibTaille };
				}
			});

			rdr.Execute(Source);

			// No row means the barcode or model was not found. The message shows only the text
			// before the first hyphen, so "12345-M" is reported as "12345".
			if (rdr.ContextReturnData == null) {
				MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
				return;
			}
			#endregion
		}
		/// <summary>
		/// Forwards to AddTailleLigne; the progress source is not used.
		/// </summary>
		private void AddTaille(TemplateObjet.ProgressTraitment Source, LignDescrip lignedispo, string gencod, string No_LibTaille)
		{
			AddTailleLigne(lignedispo, gencod, No_LibTaille);
		}

		/// <summary>
		/// Copie les textes et sites d'une ligne pour un critmod
		/// </summary>
		private static LignDescrip CopieLigne(LignDescrip source, string No_CritMod)
		{
			// The copy gets its own site list filled from the source, so later additions to one
			// entry do not reach the others.
			LignDescrip copie = new LignDescrip();
			copie.No_CritMod = No_CritMod;
			copie.InternetTitreModele = source.InternetTitreModele;
			copie.InternetTitreCritere = source.InternetTitreCritere;
			copie.InternetDescriptionCritere = source.InternetDescriptionCritere;
			copie.InternetDescriptionModele = source.InternetDescriptionModele;
			copie.no_Site.AddRange(source.no_Site);
			return copie;
		}

		private void AddTailleLigne(LignDescrip lignedispo, string gencod, string No_LibTaille)
		{
			// Each size is kept once per critmod. A repeat is reported as an error only when the
			// CrontroleTaille option is false, and is ignored otherwise.
			if (!lignedispo.Tailles.ContainsKey(No_LibTaille)) {
				structureTaille tt = new structureTaille();
				tt.No_LibTaille = No_LibTaille;
				lignedispo.Tailles.Add(No_LibTaille, tt);
			}
			else {
				if (_InfoImportation[OptionImportion.CrontroleTaille].TBool == TBool.False) {
					MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
				}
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
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des descriptions internet"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();

			_IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des descriptions internet"));
			// Recreated on every run so entries from a previous import are not written again.
			_DicLignes = new Dictionary<string, LignDescrip>();
		}
		#endregion
		
		#region -- Fin --
		/// <summary>
		/// Ecriture en base
		/// </summary>
		protected override void Fin(TemplateObjet.ProgressTraitment Source)
		{
			// Any error counted during Import blocks all writing for this run and clears
			// _ToBeContinue.
			if (CptError != 0) {
				_ToBeContinue = false;
				return;
			}

			if (_IExtracteur.Graphique) Enregistrement(Source);
		}
		#endregion

		#region -- Enregistrement --
		/// <summary>
		/// Ecriture en base
		/// </summary>
		public override void Enregistrement(TemplateObjet.ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.Translate("Importation des descriptions internet"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, _DicLignes.Values.Count);
			Source.Stats.Invalidate();
			
			MetierModele csi = null;
			ContexteMetier CTX = _IExtracteur.CreateContexteMetier(Source);
			foreach (LignDescrip l in _DicLignes.Values) {
				Source.Stats.CurrentNbMade++;
				// Entries without sizes are skipped. In practice every stored entry has at least
				// one size, because each entry is created while a row is being read and that row's
				// size is added at once.
				if (l.Tailles.Count > 0) {
					// The two plugin instances are given to LoadFromCritMod and are then edited
					// directly for each site before csi.Sauvegarde.
					List<PluginMetier> mm = new List<PluginMetier>();
					ralrifen_iCatalog.PMSiModele psm = new ralrifen_iCatalog.PMSiModele();
					ralrifen_iCatalog.PMSiCritMod pscrit = new ralrifen_iCatalog.PMSiCritMod();
					mm.Add(psm);
					mm.Add(pscrit);
					csi = MetierModele.LoadFromCritMod(CTX, l.No_CritMod, mm);

					// The active flags decide which fields are written. An inactive column leaves
					// the stored title or description untouched, even though the entry holds an
					// empty string for it.
					InfoChamp ichampmodele = _InfoImportation[ChampDImportation.InternetTitreModele];
					InfoChamp ichamptitrecritere = _InfoImportation[ChampDImportation.InternetTitreCritere];
					InfoChamp ichampdescritere = _InfoImportation[ChampDImportation.InternetDescriptionCritere];
					InfoChamp ichampdesmodele = _InfoImportation[ChampDImportation.InternetDescriptionModele];

					MetierModele.CritMod cm = csi.GetCritMod(Convert.ToInt64(l.No_CritMod));

					// With an empty site list nothing is set and the model is saved without
					// changes from this import.
					foreach (string NoSite in l.no_Site) {

						if (ichampmodele.Actif || ichampdesmodele.Actif) {
							RepGestionBase.Replication.MagicNumber ms = psm.AddSiModele(Convert.ToInt64(NoSite));
							if (ichampmodele.Actif) {
								psm.SetSiModeleLibelle(ms, l.InternetTitreModele);
							}

							if (ichampdesmodele.Actif) {
								psm.SetSiModeleDescription(ms, l.InternetDescriptionModele);
							}
						}

						if (ichamptitrecritere.Actif || ichampdescritere.Actif) {
							// SetData with the critmod's magic number comes before AddSiCritMod
							// for every site.
							pscrit.SetData(cm.MagicCritMod);

							RepGestionBase.Replication.MagicNumber mc = pscrit.AddSiCritMod(Convert.ToInt64(NoSite));
							if (ichamptitrecritere.Actif) {
								pscrit.SetSiCritModLibelle(mc, l.InternetTitreCritere);
							}

							if (ichampdescritere.Actif) {
								pscrit.SetSiCritModDescription(mc, l.InternetDescriptionCritere);
							}
						}
					}
					csi.Sauvegarde(CTX, true);
				}
			}

			// Replication is sent once, after every entry has been saved.
			_IExtracteur.SendToReplicateur(Source, AddControlFile());
		}

		/// <summary>
		/// One critmod's data: texts already cut to column width, the target site numbers, and the
		/// sizes seen for it.
		/// </summary>
		private class LignDescrip
		{
			public string No_CritMod = "";
			public string InternetTitreModele = "";
			public string InternetTitreCritere = "";
			public string InternetDescriptionCritere = "";
			public string InternetDescriptionModele = "";
			public List<string> no_Site = new List<string>();
			public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
		}

		/// <summary>
		/// Size entry keyed by its libtaille number.
		/// </summary>
		private class structureTaille
		{
			public string No_LibTaille = "";
			public string Gencod = "";
		}
		#endregion
	}
}
