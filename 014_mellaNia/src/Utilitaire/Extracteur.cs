/*
 * Abstract base for importing one data file of a given import type. Importer sets up logging and
 * calls Init. Outside graphic mode it skips a file whose MD5, size and type are already in
 * filecontrol. It can load forced currency parities, then hands the file to an EDI reader, which
 * calls TraitmentEntete and then the subclass Import for each line. After that it calls Fin and,
 * unless _ToBeContinue was cleared, Enregistrement. Helpers turn codes into numbers through SQL
 * lookups cached in per-field dictionaries, queue auto-creation instructions in _Instructions, and
 * normalise barcodes. Every warning or exception raises _CptError.
 */
using System;
using System.IO;
using RepGestionBase;
using logger;
using DalvaFen;
using LoadResources;
using mellaNia.Common;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using IOLicence;
using System.Collections.Generic;
using System.Linq;
using ralrifen_GestionStock.Metier.BaseSetup;
using RepGestionBase.Replication;

namespace mellaNia.Utilitaire
{
	/// <summary>
	/// Subclasses supply TypeImport, Init, Import, Fin and Enregistrement. The code-to-number
	/// caches live on the instance and Importer does not clear them, so they persist across imports
	/// made with the same object.
	/// </summary>
	public  abstract class Extracteur
	{
		/// <summary>
		/// Host used for SQL lookups, warnings, logging and the Graphique flag that switches off
		/// file control and saving.
		/// </summary>
		protected internal IExtracteur _IExtracteur;
		protected IParamsValues         _UserParams;
		protected OptionImp             _OptionImp;
		protected bool                  _ForcerMonnaies;
		/// <summary>
		/// In this class it is assigned only in Importer, when _ForcerMonnaies is true, from the
		/// parities of _No_Monnaies at the current time.
		/// </summary>
		protected MetierMonnaiesParites _MetierMonnaiesParites;
		#region Constantes
		/// <summary>
		/// Chosen from _OptionImp by TypeImport in the constructor; every field and option read
		/// below comes from it.
		/// </summary>
		protected internal InfoImportation _InfoImportation;
		/// <summary>
		/// Lookup templates: {0} is the code with single quotes already doubled by the caller, {1}
		/// is _No_Param_Referencier. Rows in quarantine are excluded.
		/// </summary>
		protected internal const string _RMagasin   = "SELECT no_magasin FROM ref_magasin WHERE code_magasin = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		/// <summary>
		/// Single placeholder, used by NoMagasin when the MagasinPolaris option is on, so the store
		/// is searched by code without a referencier.
		/// </summary>
		protected internal const string _RMagasinCode   = "SELECT no_magasin FROM magasin WHERE code_magasin = '{0}' AND quarantaine = 0";
		protected internal const string _RCollection = "SELECT no_collection FROM ref_collection WHERE code_collection = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RSaison     = "SELECT no_saison FROM ref_saison WHERE code_saison = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RMarque     = "SELECT no_marque FROM ref_marque WHERE code_marque = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RCat1       = "SELECT no_categorie1 FROM ref_categorie1 WHERE code_categorie1 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RCat2       = "SELECT no_categorie2 FROM ref_categorie2 WHERE code_categorie2 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RCat3       = "SELECT no_categorie3 FROM ref_categorie3 WHERE code_categorie3 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RCat4       = "SELECT no_categorie4 FROM ref_categorie4 WHERE code_categorie4 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RTaille     = "SELECT libtaille FROM ref_taille WHERE code_taille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		/// <summary>
		/// The niveau templates return the label through a left join, not a number.
		/// </summary>
		protected internal const string _RNiv1       = "SELECT libelle FROM ref_niveau1 AS r LEFT JOIN niveau1 AS n ON(r.no_niveau1 = n.no_niveau1) WHERE r.code_niveau1 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0";
		protected internal const string _RNiv2       = "SELECT libelle FROM ref_niveau2 AS r LEFT JOIN niveau2 AS n ON(r.no_niveau2 = n.no_niveau2) WHERE r.code_niveau2 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0";
		protected internal const string _RNiv3       = "SELECT libelle FROM ref_niveau3 AS r LEFT JOIN niveau3 AS n ON(r.no_niveau3 = n.no_niveau3) WHERE r.code_niveau3 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0";
		protected internal const string _RNiv4       = "SELECT libelle FROM ref_niveau4 AS r LEFT JOIN niveau4 AS n ON(r.no_niveau4 = n.no_niveau4) WHERE r.code_niveau4 = '{0}' AND r.no_param_referencier = '{1}' AND r.quarantaine = 0";
		protected internal const string _RSousFamille = "SELECT no_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		/// <summary>
		/// Returns the ref_sous_famille row's own number rather than the linked no_sous_famille.
		/// </summary>
		protected internal const string _RefSousFamille = "SELECT no_ref_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
		protected internal const string _RSousFamilleNormal = "SELECT no_sous_famille FROM sous_famille WHERE code_rfs = '{0}' AND quarantaine = 0";
		protected internal const string _RVendeur  = "SELECT no_vendeur FROM vendeur WHERE code_vendeur = '{0}' AND quarantaine = 0";
		#endregion
		/// <summary>
		/// Set by ControleDuFichier and read by AddControlFile, so the control row holds the hash
		/// from the last ControleDuFichier call.
		/// </summary>
		protected string MD5 = "";
		/// <summary>
		/// Fills the {1} placeholder and the no_param_referencier column of queued ref rows.
		/// </summary>
		protected internal string _No_Param_Referencier = "";
		protected string _No_Collection = "";
		protected string _No_Monnaies = "";

		#region Open
		/// <summary>
		/// These flags are passed by ref to _CalculNo as OpenX and are set when a code was not
		/// found and no auto-creation cleared the flag.
		/// </summary>
		protected internal bool _OpenSous_Famille = false;
		protected internal bool _OpenCollection = false;
		protected internal bool _OpenMagasin = false;
		protected internal bool _OpenSaison = false;
		protected internal bool _OpenMarque = false;
		protected internal bool _OpenCategorie1 = false;
		protected internal bool _OpenCategorie2 = false;
		protected internal bool _OpenCategorie3 = false;
		protected internal bool _OpenCategorie4 = false;
		protected internal bool _OpenNiveau1 = false;
		protected internal bool _OpenNiveau2 = false;
		protected internal bool _OpenNiveau3 = false;
		protected internal bool _OpenNiveau4 = false;
		protected internal bool _OpenTaille = false;
		#endregion
		//monnaie magasin
		private Dictionary<long, MetierMonnaiesParites> _MagMonnaies = new Dictionary<long, MetierMonnaiesParites>();
		//Controle du fichier
		protected int _CptError = 0;
		protected string _FileName = "";
		/// <summary>
		/// Reset to true by each Importer call; when false, Enregistrement is not called.
		/// </summary>
		protected bool _ToBeContinue = true;
		/// <summary>
		/// Insert/update instructions queued by _CalculNo when unknown codes must be created.
		/// </summary>
		protected Instructions _Instructions = new Instructions();
		#region Dic Erreur
		/// <summary>
		/// Each maps a code to its number; _CalculNo stores an empty value for an unknown code, so
		/// its warning and creation happen only on first sight.
		/// </summary>
		protected internal Dictionary<string, string> _ErrNiveau1 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrNiveau2 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrNiveau3 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrNiveau4 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrCategorie1 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrCategorie2 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrCategorie3 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrCategorie4 = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrSaison = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrMarque = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrMagasin = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrCollection = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrSous_Famille = new Dictionary<string, string>();
		protected internal Dictionary<string, string> _ErrTaille = new Dictionary<string, string>();
		/// <summary>
		/// Only found stores are stored here, so an unknown store code is queried and warned about
		/// again on every call.
		/// </summary>
		private Dictionary<string, string> DicMagasin = new Dictionary<string, string>();
		#endregion

		/// <summary>
		/// Read from the base constructor before the subclass constructor body runs, so an override
		/// must not depend on subclass fields.
		/// </summary>
		public abstract mellaNia.Common.TImp TypeImport { get; }
		public Extracteur(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, bool ForcerMonnaies, string No_Monnaies)
		{
			_OptionImp = OptionImp;
			_No_Param_Referencier = No_Param_Referencier;
			_No_Collection = No_Collection;
			_UserParams = UserParams;
			_IExtracteur = IExtracteur;
			_InfoImportation = _OptionImp[TypeImport];
			_ForcerMonnaies = ForcerMonnaies;
			_No_Monnaies = No_Monnaies;
		}
		/// <summary>
		/// Entry point for one file; the order is log setup, Init, duplicate check, parities,
		/// reading, Fin, then saving.
		/// </summary>
		public virtual void Importer(string FileName, ProgressTraitment Source)
		{
			// Fields such as _CptError, _FileName and MD5 are shared by the whole run, so the lock
			// keeps two imports on one instance from interleaving.
			lock (this)
			{
				Source.Logs.NF525.Audit140_ImportationDonnees(LoadPack.StringFormat("Importation {0} du fichier {1}", EnumDescription.ReturnDescription(TypeImport), FileName));
				_CptError = 0;
				_ToBeContinue = true;
				_FileName = FileName;
				ProgressTraitment.LogSwitch ls = null;
				try
				{
					// The log is switched only in graphic mode or when the static IsLog is false;
					// the finally block disposes it on every exit path.
					if (_IExtracteur.Graphique || !IExtracteur.IsLog())
					{
						ls = Source.UseLog("Importation", true);
						Source.Logs.Info(LoadPack.StringFormat(LoadPack.StringFormat("Importation : {0}", EnumDescription.ReturnDescription(TypeImport)) ));
						_IExtracteur.SetLog(Source.Logs);
					}
					// Init runs before the duplicate check, so it also runs for a file that is
					// then ignored.
					Init(Source);
					// Only non-graphic runs are checked. The early return goes through MessageErr,
					// which counts the skip as an error, and still passes through finally.
					if (!_IExtracteur.Graphique && ControleDuFichier(Source, FileName))
					{
						MessageErr(LoadPack.StringFormat("Le fichier \"{0}\" a déjà été traité. Il est donc ignoré", new FileInfo(FileName).Name.ToUpper()));
						return;
					}
					_IExtracteur.Message(LoadPack.StringFormat("Traitement du fichier \"{0}\"", new FileInfo(FileName).Name.ToUpper()));
					// Convert.ToInt64 on _No_Monnaies and the parity load sit outside the inner
					// catch, so their exceptions leave Importer after the log is closed.
					if (_ForcerMonnaies)
					{
						ContexteMetier Contexte = _IExtracteur.CreateContexteMetier(Source);

						_MetierMonnaiesParites = MetierMonnaiesParites.LoadFromParite(Contexte, Convert.ToInt64(_No_Monnaies), DateTime.Now);
					}
					try
					{
						// TraitmentEntete is passed as the per-line callback, and the reader's
						// returned error count is added to the warnings already counted.
						var extracteur = EDI.LecteurFile.ReturnLecteurEDI(_FileName, _InfoImportation, TraitmentEntete, _IExtracteur, TypeImport);
						_CptError += extracteur.Run(Source, this);

						// Fin runs before Enregistrement so subclasses can finish aggregating
						// lines before anything is saved.
						Fin(Source);

						// In graphic mode nothing is saved here.
						if (!_IExtracteur.Graphique)
						{
							if (_ToBeContinue)
								Enregistrement(Source);
							else
								IExtracteur.Message(LoadPack.Translate("Il y a eu des erreurs rien ne sera importer"));
						}

						IExtracteur.Message(LoadPack.Translate("Traitement terminé"));
					}
					catch (Exception e)
					{
						// Failures in reading, Fin or saving are counted, logged and left on
						// Source.ContextReturnData instead of being rethrown.
						WriteException(e);
						Source.ContextReturnData = e;
					}
				}
				finally
				{
					if (ls != null)
					{
						Source.Logs.Info(LoadPack.Translate("Fin du traitement"));
						ls.Dispose();
					}
				}
			}
		}
		protected abstract void Import(ProgressTraitment Source, int Cpt, string Ligne);
		protected abstract void Init(ProgressTraitment Source);
		protected abstract void Fin(ProgressTraitment Source);
		public int CptError { get { return _CptError; } }
		public IExtracteur IExtracteur { get { return _IExtracteur; } }
		public OptionImp OptionImp { get { return _OptionImp; } }
		/// <summary>
		/// When the EnteteLigne field is active, its value is looked up in the semicolon list of
		/// the EnteteDeLigne option and its position becomes Cpt. With the option "H;D;T", which is
		/// lowercased to "h;d;t", a field "d" gives Cpt 1. The match is exact against the
		/// lowercased entries, and a line with no match is dropped without a warning. When the
		/// field is inactive, every line is passed with Cpt 0.
		/// </summary>
		protected virtual void TraitmentEntete(ProgressTraitment Source, string Ligne)
		{
			InfoChamp champ = _InfoImportation[ChampDImportation.EnteteLigne];
			if (champ != null && champ.Actif)
			{
				string[] t = _InfoImportation[OptionImportion.EnteteDeLigne].String.ToLower().Split(';');
				Boolean actif = false;
				int cpt = 0;
				foreach (string s in t)
				{
					if (champ.Champ == s)
					{
						actif = true;
						break;
					}
					++cpt;
				}
				if (actif)
					_Import(Source, cpt, Ligne);
			}
			else
				_Import(Source, 0, Ligne);
		}
		public abstract void Enregistrement(ProgressTraitment Source);
		/// <summary>
		/// Counts the exception as an error before handing it to the host.
		/// </summary>
		public void WriteException(Exception e)
		{
			_CptError++;
			IExtracteur.WriteException(e);
		}

		private void _Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
			Import(Source, Cpt, Ligne);
		}
		/// <summary>
		/// A Taille of 0 means no limit. Taille 5 cuts "ABCDEFG" to "ABCDE"; a shorter value is
		/// kept whole.
		/// </summary>
		protected internal string ALaBonneTaille(string Donnne, DescriptionChamp DChamp)
		{
			int t = Convert.ToInt32(DChamp.Taille);
			if (t == 0)
				t = int.MaxValue;
			return Donnne.Substring(0, Math.Min(t, Donnne.Length));
		}
		/// <summary>
		/// Secondary barcode. When RechercheModele is on for a non-model import, it gives "" so
		/// lookup goes by model. Leading zeros are stripped from champ.Champ itself, so the stored
		/// field changes: "0012345" becomes "12345". Without CodeBizarre, a non-numeric value gives
		/// "" without a warning, unlike Gencod. With CalCle, the value is passed through CalculEan.
		/// </summary>
		protected string GencodBis(string ligne)
		{
			if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True &&  TypeImport != TImp.Modele)
				return "";

			InfoChamp champ = _InfoImportation[ChampDImportation.Gencodbis];
			if (champ != null && champ.Actif)
			{
				//EAN
				champ.Champ = champ.Champ.Trim().TrimStart('0');
				
					if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
					{
						if (!TemplateObjet.API.Ean13.Numeric(champ.Champ))
						{
							return "";
						}
						else
						{
							if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
							{
								return TemplateObjet.API.Ean13.CalculEan(champ.Champ);
							}
							else
							{
								return champ.Champ;
							}
					}
					}
					else
					{
						return champ.Champ;
					}

			}
			else
				return "";
		}
		/// <summary>
		/// Branches are tried in order. A model with AutoGencod and an active but empty field gets
		/// "_auto_" plus the trimmed size. ConstArt builds the code from four blocks. Otherwise the
		/// Gencod field is used directly. Client imports are exempt from the RechercheModele
		/// shortcut.
		/// </summary>
		protected string Gencod(string ligne, bool Error = true)
		{
			if (TypeImport != TImp.Client && _InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True && TypeImport != TImp.Modele)
				return "";

			InfoChamp champ = _InfoImportation[ChampDImportation.Gencod];
			//Code artifici
			if (TypeImport == TImp.Modele && _InfoImportation[OptionImportion.AutoGencod].TBool == TBool.True && champ.Actif && champ.Champ == "")
				return "_auto_" + _InfoImportation[ChampDImportation.Taille].Champ.Trim();

			else if (_InfoImportation[OptionImportion.ConstArt].TBool == TBool.True)//Contruit gencod
			{
				// An empty FormatArt falls back to plain concatenation: blocks "001", "23", "4"
				// and "" give "001234", which becomes "1234" after zero trimming.
				string Format = _InfoImportation[OptionImportion.FormatArt].String;
				if (Format == "")
					Format = "{0}{1}{2}{3}";

				InfoChamp b1 = _InfoImportation[ChampDImportation.blockArt1];
				InfoChamp b2 = _InfoImportation[ChampDImportation.blockArt2];
				InfoChamp b3 = _InfoImportation[ChampDImportation.blockArt3];
				InfoChamp b4 = _InfoImportation[ChampDImportation.blockArt4];


				string _Ean = string.Format(Format, b1.Champ, b2.Champ, b3.Champ, b4.Champ);
				// CodeBizarre accepts the built code unchanged; otherwise zeros are trimmed, an
				// empty result gives "" silently and a non-numeric one is warned about.
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					_Ean = _Ean.Trim().TrimStart('0');
					if (_Ean == "")
						return "";

					if (!TemplateObjet.API.Ean13.Numeric(_Ean))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", _Ean, ligne));
						return ("");
					}
					else
					{
						if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						{
							return TemplateObjet.API.Ean13.CalculEan(_Ean);
						}
						else
						{
							return _Ean;
						}
				}
				}
				else
				{
					return _Ean;
				}
			}
			else if (champ != null && champ.Actif)
			{
				// Here leading zeros are stripped before the CodeBizarre test, so odd codes lose
				// them too, and the trimmed value is written back into the field.
				champ.Champ = champ.Champ.Trim().TrimStart('0');
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					//EAN
					if (!TemplateObjet.API.Ean13.Numeric(champ.Champ))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le gencod ({0}). Il n'est pas numeric\n{1}", champ.Champ, ligne));
						return "";
					}
					else
					{
						if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						{
							return TemplateObjet.API.Ean13.CalculEan(champ.Champ);
						}
						else
						{
							return champ.Champ;
						}
					}
				}
				else
				{
					return champ.Champ;
				}

			}
			else
			{
				// With Error false, a missing Gencod field is tolerated and gives ""; otherwise
				// the import of the line fails with an exception.
				if (Error)
					throw new FENBEZO_Exception(16777319, LoadPack.Translate("Gencod"));
				else return "";
			}
		}

		/// <summary>
		/// Same construction as Gencod but without the RechercheModele and AutoGencod shortcuts;
		/// when ConstArt is off and the Ean field is inactive, it throws.
		/// </summary>
		protected string Ean(string ligne)
		{
			InfoChamp champ = _InfoImportation[ChampDImportation.Ean];
			if (_InfoImportation[OptionImportion.ConstArt].TBool == TBool.True)//Contruit gencod
			{
				string Format = _InfoImportation[OptionImportion.FormatArt].String;
				if (Format == "")
					Format = "{0}{1}{2}{3}";

				InfoChamp b1 = _InfoImportation[ChampDImportation.blockArt1];
				InfoChamp b2 = _InfoImportation[ChampDImportation.blockArt2];
				InfoChamp b3 = _InfoImportation[ChampDImportation.blockArt3];
				InfoChamp b4 = _InfoImportation[ChampDImportation.blockArt4];


				string _Ean = string.Format(Format, b1.Champ, b2.Champ, b3.Champ, b4.Champ);
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					_Ean = _Ean.Trim().TrimStart('0');
					if (_Ean == "")
						return "";

					if (!TemplateObjet.API.Ean13.Numeric(_Ean))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", _Ean, ligne));
						return ("");
					}
					else
					{
						if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						{
							return TemplateObjet.API.Ean13.CalculEan(_Ean);
						}
						else
						{
							return _Ean;
						}
					}
				}
				else
				{
					return _Ean;
				}
			}
			else if (champ != null && champ.Actif)
			{
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					// Only in the non-CodeBizarre branch are zeros trimmed, and a value that
					// becomes empty gives "" without a warning.
					champ.Champ = champ.Champ.Trim().TrimStart('0');
					if (champ.Champ == "")
						return "";
					
					//EAN
					if (!TemplateObjet.API.Ean13.Numeric(champ.Champ))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", champ.Champ, ligne));
						return "";
					}
					else
					{
						if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						{
							return TemplateObjet.API.Ean13.CalculEan(champ.Champ);
						}
						else
						{
							return champ.Champ;
						}
					}
				}
				else
				{
					return champ.Champ;
				}
			}
			else
			{
				throw new FENBEZO_Exception(16777319, LoadPack.Translate("Ean13"));
			}
		}
		/// <summary>
		/// Resolves a store code to its number, using the cache for store codes already found.
		/// </summary>
		public string NoMagasin(ProgressTraitment Source, string Code)
		{
			if (DicMagasin.ContainsKey(Code))
				return DicMagasin[Code];

			string NoMag = "";
			// MagasinPolaris searches the magasin table by code; otherwise the referencier's
			// ref_magasin mapping is used.
			if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.True)
			{
				NoMag = _IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RMagasinCode, Code.Replace("'", "''")));
			}
			else
			{
				NoMag = _IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RMagasin, Code.Replace("'", "''"), _No_Param_Referencier));
			}
			// The "" and "%nil%" results both count as not found.
			if (_AModifier(NoMag))
			{
				DicMagasin.Add(Code, NoMag);
				return NoMag;
			}
			MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini", Code));
			return "";

		}

		/// <summary>
		/// Retourne le numero de l'info menu
		/// </summary>
		protected internal string _CalculNoIdentiquePolaris(ProgressTraitment Source, string Champ, string Message, Dictionary<string, string> DicNo, string ChaineSQL)
		{
			string re = "";
			if (DicNo.ContainsKey(Champ))
				re = DicNo[Champ];
			else
			{
				re = _IExtracteur.DonneeMoiLeNoDe(Source, string.Format(ChaineSQL, Champ.Replace("'", "''")));
				if (re == null || re == "")
				{
					MessageErr(string.Format(Message, Champ.ToUpper()));
				}
				else
					DicNo.Add(Champ, re);
			}
			return re;
		}
		/// <summary>
		/// Retourne le numero de l'info menu
		/// </summary>
		protected internal string _CalculNo(ProgressTraitment Source, string Champ, Dictionary<string, string> DicNo, string ChaineSQL, ref bool OpenX, ref string Control,string table,string ChampTable, string Message, ref string cle,Dictionary<string, InstInsertToUpdateMagic> DicInstruction =null)
		{
			Control = Champ;
			string re = "";
			if (DicNo.ContainsKey(Champ))
				re = DicNo[Champ];
			else
			{
				re = _IExtracteur.DonneeMoiLeNoDe(Source, string.Format(ChaineSQL, Champ.Replace("'", "''"),_No_Param_Referencier));
				if (!_AModifier(re))
				{
					if (!DicNo.ContainsKey(Champ))
					{
						MessageErr(string.Format(Message, Champ.ToUpper()));
						OpenX = true;
						#region auto creation
						if (_InfoImportation[OptionImportion.AutoCreationCategorie].TBool == TBool.True
							&& ChampTable.IndexOf("categorie") >= 0)
						{
							// For categories and collections, two rows are queued: a base row
							// carrying the code as libelle, whose number fills the magic field,
							// then the ref row pointing to it. OpenX is cleared because the number
							// will be created.
							OpenX = false;
							string table2 = table.Replace("ref_", "");
							MagicField mic = new MagicField("no_" + table2);
							InstInsertToUpdateMagic a2 = new InstInsertToUpdateMagic(table2, new string[] { "libelle" }, mic, new Field("libelle", Champ));
							InstInsertToUpdateMagic a = new InstInsertToUpdateMagic(table, new Field("no_param_referencier", _No_Param_Referencier), new Field(ChampTable, Champ), mic);
							_Instructions.Add(a2);
							_Instructions.Add(a);
						}
						if (_InfoImportation[OptionImportion.AutoCreationCollection].TBool == TBool.True
							&& ChampTable.IndexOf("collection") >= 0)
						{
							OpenX = false;
							string table2 = table.Replace("ref_", "");
							MagicField mic = new MagicField("no_" + table2);
							InstInsertToUpdateMagic a2 = new InstInsertToUpdateMagic(table2, new string[] { "libelle" }, mic, new Field("libelle", Champ));
							InstInsertToUpdateMagic a = new InstInsertToUpdateMagic(table, new Field("no_param_referencier", _No_Param_Referencier), new Field(ChampTable, Champ), mic);
							_Instructions.Add(a2);
							_Instructions.Add(a);
						}
						if (_InfoImportation[OptionImportion.AutoCreationMarque].TBool == TBool.True
						&& ChampTable.IndexOf("marque") >= 0)
						{
							string table2 = table.Replace("ref_", "");
							MagicField mic = new MagicField("no_" + table2);
							// A brand is linked only if a marque already exists with the
							// lowercased code as its name; otherwise OpenX stays set and the plain
							// ref row below is queued.
							string NoMarque = _IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT no_marque FROM marque WHERE nom = '{0}'", Champ.Replace("'", "''").ToLower()));
							if (_AModifier(NoMarque))
							{
								mic.Value = NoMarque;
								InstInsertToUpdateMagic a = new InstInsertToUpdateMagic(table, new Field("no_param_referencier", _No_Param_Referencier), new Field(ChampTable, Champ), mic);
								OpenX = false;
								_Instructions.Add(a);
							}
						}
						// Still open: a ref row without a target number is queued and, when
						// DicInstruction is given, indexed by code so the caller can find it.
						if (OpenX)
						{
							InstInsertToUpdateMagic a = new InstInsertToUpdateMagic(table, new Field("no_param_referencier", _No_Param_Referencier), new Field(ChampTable, Champ));
							_Instructions.Add(a);
							if (DicInstruction != null)
								DicInstruction.Add(Champ, a);
						}
						#endregion
						DicNo.Add(Champ, "");
					}
				}
				else if(!DicNo.ContainsKey(Champ))
				{
					DicNo.Add(Champ, re);
				}
			}
			if (cle != null)
				cle += "-" + Champ;
			return re.Trim();
		}
		/// <summary>
		/// A string number is usable unless it is "" or "%nil%".
		/// </summary>
		protected internal bool _AModifier(string No)
		{
			return No != "" && No != "%nil%";
		}
		/// <summary>
		/// A nullable number is usable only when present and non-zero.
		/// </summary>
		protected internal bool _AModifier(long? No)
		{
			if (No.HasValue && No.Value!=0)
				return true;
			return false;
		}
		/// <summary>
		/// Warnings count as errors, so one MessageErr is enough to make CptError non-zero.
		/// </summary>
		public void MessageErr(string Msg)
		{
			_CptError++;
			_IExtracteur.Warning(Msg);
		}
		/// <summary>
		/// Debug messages are counted in _CptError as well.
		/// </summary>
		public void MessageDebug(string Msg)
		{
			_CptError++;
			_IExtracteur.Debug(Msg);
		}
		/// <summary>
		/// Model imports are never checked. Other types count filecontrol rows with the same hash,
		/// file length and numeric type, and any match means the file was already processed. A
		/// query that returns no value raises an exception.
		/// </summary>
		public bool ControleDuFichier(ProgressTraitment Source, string fileName)
		{
			if (TypeImport == TImp.Modele)
				return false;
			MD5 = Md5Hash.FormatHash(Md5Hash.Hash(fileName), false);
			FileInfo info = new FileInfo(fileName);

			SQLDirectReader reader = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format("SELECT Count(*) FROM filecontrol WHERE md5 = '{0}' AND size = '{1}' AND type = '{2}'", MD5, info.Length, (int)TypeImport));
			reader.DatasTraitment += readcontrol_DatasTraitment;
			reader.Execute(Source);
			if (reader.ContextReturnData == null)
				throw new FENBEZO_Exception(16777332);
			return (int)reader.ContextReturnData >= 1;
		}
		/// <summary>
		/// Keeps the first column of the first row and stops reading; ContextReturnData stays null
		/// if no row comes back.
		/// </summary>
		private void readcontrol_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Reader.ContextReturnData = null;
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(0);
				return;
			}
		}
		/// <summary>
		/// Builds the filecontrol row that ControleDuFichier later finds, from the stored MD5 and
		/// the current length of _FileName.
		/// </summary>
		protected InstInsToUpdate AddControlFile()
		{
			FileInfo info = new FileInfo(_FileName);
			return new InstInsToUpdate("filecontrol", new Field("md5", MD5), new Field("size", info.Length),new Field("type", (int)TypeImport));
		}

		/// <summary>
		/// The format comes from the option's Donnee. YYYY_MM_DD skips separators at positions 4
		/// and 7. YYMMDD adds 2000, so year digits nn become 20nn. Standard uses Convert.ToDateTime
		/// with the current culture. Any other format throws.
		/// </summary>
		protected DateTime DeFormatDate(string Champ, OptionImportion Type)
		{
			switch ((TDate)_InfoImportation[Type].Donnee)
			{
				case TDate.Standard:
					return Convert.ToDateTime(Champ);
				case TDate.YYYYMMDD:
					return new DateTime(Convert.ToInt32(Champ.Substring(0, 4)), Convert.ToInt32(Champ.Substring(4, 2)), Convert.ToInt32(Champ.Substring(6, 2)));
				case TDate.YYYY_MM_DD:
					return new DateTime(Convert.ToInt32(Champ.Substring(0, 4)), Convert.ToInt32(Champ.Substring(5, 2)), Convert.ToInt32(Champ.Substring(8, 2)));
				case TDate.YYMMDD:
					return new DateTime(Convert.ToInt32(Champ.Substring(0, 2))+2000, Convert.ToInt32(Champ.Substring(2, 2)), Convert.ToInt32(Champ.Substring(4, 2)));
				default:
					throw new FENBEZO_Exception(16777319, LoadPack.Translate("Date non supporté"));
			}
		}
		protected MetierMonnaiesParites RetourMonnaiesMagasin(ContexteMetier ContexteMetier, string No_Magasin)
		{
			return RetourMonnaiesMagasin(ContexteMetier, Convert.ToInt64(No_Magasin));
		}
		/// <summary>
		/// Cached parities are returned first; otherwise the store's currency is read and its
		/// parities are loaded at the current time.
		/// </summary>
		protected MetierMonnaiesParites RetourMonnaiesMagasin(ContexteMetier ContexteMetier, long No_Magasin)
		{
			if (_MagMonnaies.ContainsKey(No_Magasin))
				return _MagMonnaies[No_Magasin];
			long Mag = (long)ContexteMetier.SQLReader(string.Format("SELECT m.no_monnaies FROM magasin AS m WHERE m.no_magasin = '{0}'", No_Magasin));
			return MetierMonnaiesParites.LoadFromParite(ContexteMetier, Mag, DateTime.Now);
		}
		/// <summary>
		/// Static helper. Only the dictionary keys are read, and any key containing ".ZIP", in any
		/// case, is treated as an archive under chemindetravail. Each archive is expanded flat into
		/// the same folder without a password and its name is added to ListeExtraction if given.
		/// The stream is closed by the using block before the read-only flag is cleared and the
		/// archive is deleted.
		/// </summary>
		static public void DecompressionLocal(string chemindetravail, Dictionary<string, string> dejaTaiter, List<string> ListeExtraction = null)
		{
			foreach (string cle in dejaTaiter.Keys)
			{
				if (cle.ToUpper().IndexOf(".ZIP") >= 0)
				{
					FileInfo tmp = new FileInfo(chemindetravail.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + cle);
					if (ListeExtraction != null)
						ListeExtraction.Add(cle);
					using (System.IO.FileStream st = new System.IO.FileStream(chemindetravail.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + cle, System.IO.FileMode.Open))
					{
						NetworkLayer.Utilitaires.ZipSecurizedArchiveReader l = new NetworkLayer.Utilitaires.ZipSecurizedArchiveReader(st);
						l.SansDossier = true;
						l.Password = null;
						using (l)
						{

							l.ExpandTo(chemindetravail);
						}

					}
					tmp.IsReadOnly = false;
					tmp.Delete();
				}
			}
		}
		/// <summary>
		/// Joins the active Groupe0 to Groupe3 fields in order with the SepRFS separator, and
		/// counts each one in actif. With g0 "A", g1 inactive, g2 "B" and separator "-", the result
		/// is "A-B" and actif goes up by 2. A non-zero actif passed in puts a separator before the
		/// first group. A result longer than taille throws.
		/// </summary>
		protected internal string GroupeRFS(ref int actif, decimal taille)
		{
			string res = "";

			InfoChamp g0 = _InfoImportation[ChampDImportation.Groupe0];
			InfoChamp g1 = _InfoImportation[ChampDImportation.Groupe1];
			InfoChamp g2 = _InfoImportation[ChampDImportation.Groupe2];
			InfoChamp g3 = _InfoImportation[ChampDImportation.Groupe3];
			string _sep = _InfoImportation[OptionImportion.SepRFS].String;

			if (g0.Actif == true)
			{
				res += g0.Champ;
				actif++;
			}
			if (g1.Actif == true)
			{
				if (actif > 0)
					res += _sep;
				res += g1.Champ;
				actif++;
			}
			if (g2.Actif == true)
			{
				if (actif > 0)
					res += _sep;
				res += g2.Champ;
				actif++;
			}
			if (g3.Actif == true)
			{
				if (actif > 0)
					res += _sep;
				res += g3.Champ;
				actif++;
			}
			if (res.Length > taille)
				throw new FENBEZO_Exception(16777331);
			return res;
		}
	}
}
