/*
 * Builds the rayon, famille and sous-famille classification from imported lines. Import reads each
 * line into an _ImportBase whose extra data is an InfoRFS, and keeps at most one entry per
 * supplier code in _DicBase. Enregistrement then loads or creates each level under its parent,
 * keyed by the first character of the rayon and famille codes and the first two characters of the
 * sous-famille code. It saves each level and maps the entry to the sous-famille number. With
 * CalculRFS on, the Polaris code is built from those keys, and ConvertFamille turns source family
 * codes into single characters.
 */
using System;
using System.Text;

using DalvaFen;
using RepData;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using RepGestionBase;
using RepGestionBase.Replication;

using RepMetier;

using IOTechno;

using ralrifen_GestionStock.Metier.BaseSetup;

using mellaNia.Common;
using mellaNia.Utilitaire;

using System.Data;
using System.Data.SqlClient;


namespace mellaNia.Importateur
{
	public class ISous_Famille : IBaseGeneral
	{
		/// <summary>
		/// This is the extra data carried for each line. ImportSuite requires the three codes to be
		/// present and non-empty, while the labels keep their empty-string defaults when their
		/// fields are inactive.
		/// </summary>
		protected class InfoRFS : _DonneeSup
		{
			public string Code_Rayon = "";
			public string LibelleRayon = "";
			public string Code_Famille = "";
			public string LibelleFamille = "";
			public string Code_SousFamille = "";
			public string LibelleSousFamille = "";
		};

		public ISous_Famille(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
		}

		public override TImp TypeImport
		{
			get { return TImp.RFS; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des sous-familles"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des sous-familles"); }
		}

		public override string Table
		{
			get { return "sous_famille"; }
		}

		public override string Nom
		{
			get { return "code_rfs"; }
		}

		public override string Code
		{
			get { return "code_sous_famille"; }
		}

		/// <summary>
		/// Overrides Import to read the codes itself. The supplier code is mandatory. The Polaris
		/// code is mandatory unless CalculRFS is on, in which case Enregistrement computes it
		/// later.
		/// </summary>
		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			_ImportBase ImportBase = new _ImportBase();

			InfoChamp InfoCodeFournisseur = _InfoImportation[ChampDImportation.Code_Fournisseur];
			if (InfoCodeFournisseur.Actif == true)
				ImportBase.Code_Fournisseur = InfoCodeFournisseur.Champ;
			else
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code Fournisseur") });

			ImportBase.DonneeSup = ImportSuite(Source, Cpt, Ligne);
			InfoRFS Rfs = (InfoRFS)ImportBase.DonneeSup;

			InfoChamp InfoCodePolaris = _InfoImportation[ChampDImportation.Code_Polaris];
			if (InfoCodePolaris.Actif == true)
				ImportBase.Code_Polaris = InfoCodePolaris.Champ;
			else
			{
				if (_InfoImportation[OptionImportion.CalculRFS].TBool != TBool.True)
					throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code Polaris") });
			}

			string identifiant = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Polaris);
			// An entry is kept only if neither this supplier-Polaris pair nor the supplier code
			// alone has been seen, so only the first line for each supplier code survives. For
			// example, lines (F1, 10), (F1, 20) and (F2, 10) keep (F1, 10) and (F2, 10).
			if (_DicBase.ContainsKey(identifiant) == false && _DicBase2.ContainsKey(ImportBase.Code_Fournisseur) == false)
			{
				_DicBase2.Add(ImportBase.Code_Fournisseur, true);
				_DicBase.Add(identifiant, ImportBase);
			}
		}

		/// <summary>
		/// Each code field must be active and non-empty, or a FENBEZO_Exception naming that code is
		/// thrown. The inactive check throws first, so the length check only sees active values.
		/// Enregistrement indexes the first character of Code_Rayon without further checks.
		/// </summary>
		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			InfoRFS RFS = new InfoRFS();

			InfoChamp codeRayonChamp = _InfoImportation[ChampDImportation.Code_Rayon];
			if (codeRayonChamp.Actif == true)
				RFS.Code_Rayon = codeRayonChamp.Champ;
			else
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code Rayon") });
			if (codeRayonChamp.Champ.Length == 0)
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code Rayon nulle") });

			InfoChamp codeFamilleChamp = _InfoImportation[ChampDImportation.Code_Famille];
			if (codeFamilleChamp.Actif == true)
				RFS.Code_Famille = codeFamilleChamp.Champ;
			else
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code famille") });
			if (codeFamilleChamp.Champ.Length == 0)
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code famille nulle") });

			InfoChamp codeSFChamp = _InfoImportation[ChampDImportation.Code_Sous_Famille];
			if (codeSFChamp.Actif == true)
				RFS.Code_SousFamille = codeSFChamp.Champ;
			else
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code sous-famille") });

			if (codeSFChamp.Champ.Length == 0)
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new string[] { LoadResources.LoadPack.Translate("Code sous-famille nulle") });

			// The labels are optional, and an inactive label keeps the empty-string default.
			InfoChamp libelleRayonChamp = _InfoImportation[ChampDImportation.LibelleRayon];
			if (libelleRayonChamp.Actif == true)
				RFS.LibelleRayon = libelleRayonChamp.Champ;

			InfoChamp libelleFamilleChamp = _InfoImportation[ChampDImportation.LibelleFamille];
			if (libelleFamilleChamp.Actif == true)
				RFS.LibelleFamille = libelleFamilleChamp.Champ;

			InfoChamp libelleSousChamp = _InfoImportation[ChampDImportation.LibelleSousFamille];
			if (libelleSousChamp.Actif == true)
				RFS.LibelleSousFamille = libelleSousChamp.Champ;

			return RFS;
		}

		/// <summary>
		/// Stops before any writing if the size grid, label or season parameter is an empty string.
		/// These values are later passed to Convert.ToInt64 for every sous-famille, so a
		/// non-numeric value throws there instead.
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			string ParamsGTSousFamille = _UserParams.GetString("ParamsGTSousFamille");
			if (ParamsGTSousFamille == "")
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR,
				new string[] { LoadResources.LoadPack.Translate("La grille de tailles par défaut d'importation de sous-famille n'existe pas") });

			string ParamsEtipSousFamille = _UserParams.GetString("ParamsEtipSousFamille");
			if (ParamsEtipSousFamille == "")
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR,
				new string[] { LoadResources.LoadPack.Translate("L'étiquette par défaut d'importation de sous-famille n'existe pas") });

			string ParamsSaisonSousFamille = _UserParams.GetString("ParamsSaisonSousFamille");
			if (ParamsSaisonSousFamille == "")
				throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR,
				new string[] { LoadResources.LoadPack.Translate("La saison par défaut d'importation de sous-famille n'existe pas") });

			// Sets up a single progress step, sized to the number of kept entries.
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(TitreTraitement, LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, _DicBase.Count);
			Source.Stats.Invalidate();

			InfoTable ITable, IRefTable, IRayon, IFamille;
			DescriptionChamp ICode, IRefCode, ICLibRayon, ICLibFamille, ICLibSFamille;
			// These column descriptions serve only for ALaBonneTaille. Nom (code_rfs) of
			// sous_famille sizes the Polaris code, and Code (code_sous_famille) of
			// ref_sous_famille sizes the supplier code.
			ITable = _IExtracteur.InfoTables.ReturnObject(Table);
			IRefTable = _IExtracteur.InfoTables.ReturnObject("ref_" + Table);
			IRayon = _IExtracteur.InfoTables.ReturnObject("rayon");
			IFamille = _IExtracteur.InfoTables.ReturnObject("rayon");
			ICode = ITable.Champs.ReturnObject(Nom);
			IRefCode = IRefTable.Champs.ReturnObject(Code);
			ICLibRayon = IRayon.Champs.ReturnObject("libelle");
			ICLibFamille = IFamille.Champs.ReturnObject("libelle");
			ICLibSFamille = ITable.Champs.ReturnObject("libelle");

			// One business context is created for the whole run and shared by every load, create
			// and save below.
			ContexteMetier CMetier = _IExtracteur.CreateContexteMetier(Source);

			foreach (_ImportBase ImportBase in _DicBase.Values)
			{
				ImportBase.Code_Fournisseur =
					ALaBonneTaille(ImportBase.Code_Fournisseur, IRefCode);

				InfoRFS ImportRFS = (InfoRFS)ImportBase.DonneeSup;
				ImportRFS.LibelleFamille = ALaBonneTaille(ImportRFS.LibelleFamille, ICLibFamille);
				ImportRFS.LibelleRayon = ALaBonneTaille(ImportRFS.LibelleRayon, ICLibRayon);
				ImportRFS.LibelleSousFamille = ALaBonneTaille(ImportRFS.LibelleSousFamille, ICLibSFamille);

				MetierClassification RayonMC, FamilleMC, SousFamilleMC;

				// The rayon is found by the first character of its code, with no parent.
				// Code_Rayon cannot be empty here, because ImportSuite rejected empty codes. A
				// missing rayon is created with that character as its code.
				RayonMC = MetierClassification.LoadClassification(CMetier, ImportRFS.Code_Rayon[0].ToString(), null);
				if (RayonMC == null)
				{
					IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création du rayon : {0}", ImportRFS.LibelleRayon));
					RayonMC = MetierClassification.CreateClassification(CMetier, null);
					RayonMC.SetClassificationCode(ImportRFS.Code_Rayon[0].ToString());
				}
				// The label is overwritten and the rayon saved for every entry, whether it was
				// found or created, so the last entry processed for a rayon decides its label.
				RayonMC.SetClassificationLibelle(ImportRFS.LibelleRayon);

				((RepMetier.CMetier)RayonMC).Sauvegarde(CMetier, true);

				string Commande;
				char c;
				string Code_Famille_Ref = null;
				// Without CalculRFS, the imported Polaris code is kept and only passed through
				// ALaBonneTaille with its column.
				if (_InfoImportation[OptionImportion.CalculRFS].TBool == TBool.True)
				{
					if (_InfoImportation[OptionImportion.ConvertFamille].TBool == TBool.True)
					{
						string Famille = "";
						bool Calcul = false;
						int Index;
						try
						{
							// A family code that parses as an integer no greater than 9 is used as
							// written by ToString, so "07" becomes "7". A value above 9, or a
							// non-numeric one, goes through the lookup below.
							Index = System.Convert.ToInt32(ImportRFS.Code_Famille);
							if (Index > 9)
								Calcul = true;
							else
								Famille = Index.ToString();
						}
						catch
						{
							Calcul = true;
						}
						if (Calcul == true)
						{
							// This first tries the family already mapped to this source code in
							// ref_famille. Quotes are doubled so the code fits inside the SQL
							// string literal.
							Commande = string.Format("SELECT f.code_famille FROM famille AS f LEFT JOIN ref_famille AS rf ON(rf.no_famille = f.no_famille) WHERE rf.code_famille = '{0}'", ImportRFS.Code_Famille.Replace("'", "''"));

							Famille = _IExtracteur.DonneeMoiLeNoDe(Source, Commande);

							if (Famille == "")
							{
								// With no mapping yet, the next letter code is derived from the
								// highest code_famille under this rayon, using the number read
								// from the rayon saved above.
								Commande = string.Format("SELECT MAX(f.code_famille) FROM famille AS f LEFT JOIN rayon AS r ON(r.no_rayon = f.no_rayon) WHERE r.no_rayon = '{0}'", RayonMC.GetClassificationNoClassification());
								string Max = _IExtracteur.DonneeMoiLeNoDe(Source, Commande);

								// Letter codes start at "a" when the rayon has no family, when the
								// lookup returns %nil%, or when the highest code starts with a
								// digit. A maximum of exactly "z" leaves no letter, so the entry
								// fails.
								if (Max == "" || Max == "%nil%" || (Max[0] >= '0' && Max[0] <= '9'))
									Famille = "a";
								else if (Max == "z")
									throw new logger.FENBEZO_Exception((long)logger.Constantes.Errors.ERR_DATA_ERROR, new Object[] { LoadResources.LoadPack.StringFormat("Plus de code de disponible dans le rayon {0}", ImportRFS.Code_Rayon[0]) });
								else
								{
									// In any other case the first character is incremented, so a
									// maximum of "c" gives "d".
									c = Max[0];
									++c;
									Famille = c.ToString();
								}
								// The source family code is recorded against the new family once it is
								// saved, below.
								Code_Famille_Ref = ImportRFS.Code_Famille;
							}
						}
						// From here on, Code_Famille holds the converted code, which the Polaris
						// code and the family lookup below both use.
						ImportRFS.Code_Famille = Famille;
					}
					// The Polaris code joins the first rayon character, the first famille
					// character and up to two sous-famille characters. For example, rayon "1",
					// famille "a" and sous-famille "057" give "1a05".
					ImportBase.Code_Polaris = string.Concat(ImportRFS.Code_Rayon[0].ToString(), ImportRFS.Code_Famille[0].ToString(), ImportRFS.Code_SousFamille.Substring(0, Math.Min(2, ImportRFS.Code_SousFamille.Length)));
				}
				else
					ImportBase.Code_Polaris =
						ALaBonneTaille(ImportBase.Code_Polaris, ICode);
				// The family is found by its first character under this rayon's number and created
				// there if missing. It is then relabeled and saved for every entry, like the
				// rayon.
				FamilleMC = MetierClassification.LoadClassification(CMetier, ImportRFS.Code_Famille[0].ToString(), RayonMC.GetClassificationNoClassification());
				if (FamilleMC == null)
				{
					IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création de la famille : {0}", ImportRFS.LibelleFamille));
					FamilleMC = MetierClassification.CreateClassification(CMetier, RayonMC.GetClassificationNoClassification());
					FamilleMC.SetClassificationCode(ImportRFS.Code_Famille[0].ToString());
				}
				FamilleMC.SetClassificationLibelle(ImportRFS.LibelleFamille);

				((RepMetier.CMetier)FamilleMC).Sauvegarde(CMetier, true);
				// Records the source family code against the family's number so later lines with the
				// same code find it through the ref_famille lookup.
				if (Code_Famille_Ref != null)
					CMetier.SendToReplicateur(new InstructionInsert("ref_famille", new Field[]
					{
						new Field("no_famille", FamilleMC.GetClassificationNoClassification()),
						new Field("code_famille", Code_Famille_Ref),
						new Field("no_param_referencier", _No_Param_Referencier)
					}), Constantes.RepPriorities.pINSERT, Constantes.JobTypes.jtLOCAL);

				// The sous-famille code is its first two characters, or the whole code when it is
				// shorter, which matches the part used in the Polaris code.
				string Commandez = ImportRFS.Code_SousFamille.Substring(0, Math.Min(2, ImportRFS.Code_SousFamille.Length));
				SousFamilleMC = MetierClassification.LoadClassification(CMetier, Commandez.ToString(), FamilleMC.GetClassificationNoClassification());
				if (SousFamilleMC == null)
				{
					IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création de la sous-famille : {0}", ImportRFS.LibelleSousFamille));
					SousFamilleMC = MetierClassification.CreateClassification(CMetier, FamilleMC.GetClassificationNoClassification());
					SousFamilleMC.SetClassificationCode(Commandez);
				}
				SousFamilleMC.SetClassificationLibelle(ImportRFS.LibelleSousFamille);
				// The grid, season, label and tax group are rewritten on every save, including for
				// sous-familles that already existed.
				SousFamilleMC.SetClassificationNoGrilleTaille(Convert.ToInt64(ParamsGTSousFamille));
				SousFamilleMC.SetClassificationNoSaison(Convert.ToInt64(ParamsSaisonSousFamille));
				SousFamilleMC.SetClassificationNoEtiquette(Convert.ToInt64(ParamsEtipSousFamille));
				SousFamilleMC.SetClassificationNoGroupeTaxe(Convert.ToInt64(_UserParams.LocalComportement.TaxeDefault));

				((RepMetier.CMetier)SousFamilleMC).Sauvegarde(CMetier, true);

				// MappageAuto receives the sous-famille number as text, or null when the
				// classification has no number.
				long? NoSousFamille = SousFamilleMC.GetClassificationNoClassification();
				MappageAuto(Source, ImportBase, NoSousFamille.HasValue ? NoSousFamille.Value.ToString() : null);
			}

			// Once all entries are written, the control file built by AddControlFile is sent to
			// the replicator.
			_IExtracteur.SendToReplicateur(Source, AddControlFile());
		}
	}
}
