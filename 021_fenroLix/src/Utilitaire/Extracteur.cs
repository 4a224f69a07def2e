/*
 * Base class for importers that read a data file line by line and write its rows into the
 * database. Importer serialises runs on the instance and resets the mapping caches. Init then
 * reads the referencier settings, and a file already recorded in filecontrol is skipped.
 * AppelLecteur next runs a reader that hands each line to TraitmentEntete, which dispatches to the
 * subclass's Import. While lines are read, Gencod, Ean and the ExtractChamp methods read the
 * current line's values from _InfoImportation, and CalculMapping fills _CacheMapping and
 * _OpenMapping. FinControl finally decides from those caches whether Enregistrement runs, so Init
 * must precede any mapping lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using IOLicence;
using logger;
using LoadResources;
using NetworkLayer.Utilitaires;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Import;
using ralrifen_GestionStock.Metier.lien;
using fenroLix.Common;
using fenroLix.EDI;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using EnumDescription = TemplateObjet.EnumDescription;

namespace fenroLix.Utilitaire
{
    /// <summary>
    /// Extracteur de base
    /// </summary>
    public abstract class Extracteur
    {
        /// <summary>
        /// Host for this importer: it receives messages, warnings and exceptions and creates
        /// business contexts. Its Graphique flag turns off the duplicate-file check and the
        /// "nothing imported" message.
        /// </summary>
        protected internal IExtracteur _IExtracteur;
        /// <summary>
        /// Set by ControleDuFichier from the file's hash and read back by AddControlFile, so both
        /// must run in the same import.
        /// </summary>
        protected string MD5 = "";
        protected IParamsValues _UserParams;
        /// <summary>
        /// When _ForcerMonnaies is true, Importer loads _MetierMonnaiesParites from _No_Monnaies. A
        /// null _No_Monnaies passes through Convert.ToInt64 as 0.
        /// </summary>
        protected long? _No_Collection;
        protected bool _ForcerMonnaies;
		protected long? _No_Monnaies;
        /// <summary>
        /// Fournisseur du paramètre en cours
        /// </summary>
        protected long? _No_Fournisseur;
        protected long? _No_Magasin;
        protected long? _No_Marque;

        /// <summary>
        /// Query templates for _CalculLabel: {0} receives the code with single quotes doubled, and
        /// {1} receives NoMappageReferencier.
        /// </summary>
        protected internal const string _RTaille = @"SELECT libtaille FROM ref_taille WHERE code_taille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RSousFamille = @"SELECT no_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RefSousFamille = @"SELECT no_ref_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RVendeur = @"SELECT no_vendeur FROM vendeur WHERE code_vendeur = '{0}' AND quarantaine = 0";
        protected internal bool _OpenTaille;
        /// <summary>
        /// For each mapping type, maps a normalised code to its resolved StructNo. Importer
        /// recreates it, so lookups from one file never leak into the next, and mapping methods
        /// called before Importer find it null.
        /// </summary>
        private Dictionary<MetierRefMapping.TypeRefMapping, Dictionary<string, StructNo>> _CacheMapping;
        /// <summary>
        /// True for a mapping type when at least one of its codes has no number. It is read by
        /// IsOpen and GetOpens and recomputed by ErreurMappageManquant.
        /// </summary>
        private Dictionary<MetierRefMapping.TypeRefMapping, bool> _OpenMapping;
        /// <summary>
        /// Store number to currency parity cache, consulted by RetourMonnaiesMagasin before
        /// querying.
        /// </summary>
        private Dictionary<long, MetierMonnaiesParites> _MagMonnaies = new Dictionary<long, MetierMonnaiesParites>();
        protected MetierMonnaiesParites _MetierMonnaiesParites;
        protected string _FileName = "";
        /// <summary>
        /// Pending insert instructions gathered during reading, for example the missing labels
        /// queued by _CalculLabel.
        /// </summary>
        protected Instructions _Instructions = new Instructions();
        protected OptionImp _OptionImp;
        /// <summary>
        /// Option and field set for this importer's TypeImport, taken from _OptionImp in the
        /// constructor. It also carries the current line's field values.
        /// </summary>
        protected internal InfoImportation _InfoImportation;

        public class StrutureMappage
        {
            public bool DejaImporter;
        }

        protected internal Dictionary<string, string> _ErrTaille = new Dictionary<string, string>();

        /// <summary>
        /// Read from the base constructor, so an override runs before the derived constructor body
        /// and must not depend on fields that body sets.
        /// </summary>
        public abstract TImp TypeImport { get; }

        public Extracteur(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long? No_Param_Referencier, long? No_Collection = null
                          , bool ForcerMonnaies = false, long? No_Monnaies = null)
        {
            _OptionImp = OptionImp;
            NoParamReferencier = No_Param_Referencier;
            _No_Collection = No_Collection;
            _UserParams = UserParams;
            _IExtracteur = IExtracteur;
            // Calls the abstract TypeImport during construction, which selects the option set from
            // OptionImp.
            _InfoImportation = _OptionImp[TypeImport];
            _ForcerMonnaies = ForcerMonnaies;
            _No_Monnaies = No_Monnaies;
        }

        /// <summary>
        /// Mapping lookups use NoMappageReferencier rather than this value. Init first copies this
        /// value into it and then replaces it with param_referencier.no_mappage_referencier when
        /// that column is not null.
        /// </summary>
        public long? NoParamReferencier { get; internal set; }
        public long? NoMappageReferencier { get; internal set; }

        public string TitreTraitement { get; protected set; }

        /// <summary>
        /// Use pour avoir accé au extracteur du module
        /// </summary>
        public IExtracteur IExtracteur
        {
            get
            {
                return _IExtracteur;
            }
        }

        public OptionImp OptionImp
        {
            get
            {
                return _OptionImp;
            }
        }

        /// <summary>
        /// Convenience overload: the context created by the host is disposed once the import
        /// returns, even on exception.
        /// </summary>
        public virtual void Importer(string FileName, ProgressTraitment Source)
        {
            using (ContexteMetier ContexteMetier = _IExtracteur.CreateContexteMetier(Source))
                Importer(FileName, ContexteMetier);
        }
        /// <summary>
        /// Null or empty gives 0, and "42" gives 42. Any other non-numeric text makes
        /// Convert.ToInt64 throw a FormatException.
        /// </summary>
        protected static long ToNo(string No) { return string.IsNullOrEmpty(No) ? 0 : Convert.ToInt64(No); }

        public virtual void Importer(string FileName, ContexteMetier ContexteMetier)
        {
			// The lock serialises imports on the same instance, because the caches, _FileName and
			// MD5 are instance state shared across the run.
			lock (this)
			{
				// Fresh caches for each file, so that codes missing in a previous file are not
				// reported again.
				_CacheMapping = new Dictionary<MetierRefMapping.TypeRefMapping, Dictionary<string, StructNo>>();
				_OpenMapping = new Dictionary<MetierRefMapping.TypeRefMapping, bool>();
				ContexteMetier.Logs.NF525.Audit140_ImportationDonnees(LoadPack.StringFormat("Importation {0} du fichier {1}",
				EnumDescription.ReturnDescription(TypeImport), FileName));
				_FileName = FileName;
				using (ContexteMetier.UseLog("Importation"))
				{
					try
					{
						ContexteMetier.Logs.Info(LoadPack.StringFormat(LoadPack.StringFormat("Importation : {0}", EnumDescription.ReturnDescription(TypeImport))));
						_IExtracteur.SetLog(ContexteMetier.Logs);

						// Init runs before the duplicate check and the reading, because it sets up
						// progress and resolves NoMappageReferencier, which every mapping lookup
						// needs.
						Init(ContexteMetier);

						// The duplicate check runs only outside graphical mode. ControleDuFichier
						// also stores the hash that AddControlFile later writes. An early return
						// still reaches the outer finally that logs the end.
						if (!_IExtracteur.Graphique && ControleDuFichier(ContexteMetier, FileName))
						{
							MessageErr(LoadPack.StringFormat(@"Le fichier ""{0}"" a déjà été traité. Il est donc ignoré",
								new FileInfo(FileName).Name.ToUpper()));
							return;
						}
						_IExtracteur.Message(LoadPack.StringFormat(@"Traitement du fichier ""{0}""", new FileInfo(FileName).Name.ToUpper()));

						if (_ForcerMonnaies)
						{
							_MetierMonnaiesParites = MetierMonnaiesParites.LoadFromParite(ContexteMetier, Convert.ToInt64(_No_Monnaies), DateTime.Now);
						}
						// Reading and saving failures are reported through WriteException and
						// stored in ContextReturnData instead of being rethrown, so callers must
						// inspect that value to detect failure.
						try
						{
							AppelLecteur(ContexteMetier);
							// FinControl returns false when a mapping is still missing. In that
							// case Enregistrement is skipped and nothing read from the file is
							// saved.
							bool FinControlProxy = FinControl(ContexteMetier);
							if (!_IExtracteur.Graphique && !FinControlProxy)
							{
								IExtracteur.Message(LoadPack.Translate("Il y a eu des erreurs rien ne sera importer"));
							}
							if (FinControlProxy)
							{
								FinEnregistrement(ContexteMetier);
							}
							IExtracteur.Message(LoadPack.Translate("Traitement terminé"));
						}
						catch (Exception e)
						{
							WriteException(e);
							ContexteMetier.ProgressTraitment.ContextReturnData = e;
						}
					}
					finally
					{
						ContexteMetier.Logs.Info(LoadPack.Translate("Fin du traitement"));
					}
				}
			}
		}

		/// <summary>
		/// Builds the reader that matches the import configuration and passes TraitmentEntete as
		/// the per-line callback. Subclasses override this to read the file differently.
		/// </summary>
		protected virtual void AppelLecteur(ContexteMetier ContexteMetier)
		{
			LecteurFile.ReturnLecteurEDI(_InfoImportation, TraitmentEntete, _IExtracteur, TypeImport).Run(ContexteMetier, this, _FileName);
		}

		/// <summary>
		/// When the line-header field is active, its value is searched for in the lowercased
		/// semicolon list from EnteteDeLigne, and the match index becomes Cpt. For example, the
		/// list "ENT;LIG" becomes "ent;lig", so a header value "lig" gives Cpt 1. The comparison is
		/// case-sensitive, so an uppercase header value never matches. A line whose header is not
		/// in the list is silently dropped.
		/// </summary>
		protected virtual void TraitmentEntete(ContexteMetier ContexteMetier, string Ligne)
		{
			InfoChamp field = _InfoImportation[ChampDImportation.EnteteLigne];
			if (field != null && field.Actif)
			{
				string[] nomField = _InfoImportation[OptionImportion.EnteteDeLigne].String.ToLower().Split(';');
				bool find = false;
				int cpt = 0;
				foreach (string s in nomField)
				{
					if (field.Champ == s)
					{
						find = true;
						break;
					}
					cpt++;
				}

				if (find)
					_Import(ContexteMetier, cpt, Ligne);
			}
			else
			{
				// Without a line header, every line is treated as kind 0.
				_Import(ContexteMetier, 0, Ligne);
			}
		}

		public void WriteException(Exception e)
		{
			IExtracteur.WriteException(e);
		}

		private void _Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
		{
			Import(ContexteMetier, Cpt, Ligne);
		}

		/// <summary>
		/// Called once per accepted line. Cpt is the line-kind index computed by TraitmentEntete,
		/// and the line's values are already available through _InfoImportation.
		/// </summary>
		protected abstract void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne);

		/// <summary>
		/// Writes what Import gathered. FinEnregistrement calls it only when FinControl succeeds.
		/// </summary>
		protected abstract void Enregistrement(ContexteMetier ContexteMetier);

		/// <summary>
		/// Returns "" when model search is on for any type other than Modele, or when the field is
		/// inactive. Otherwise it trims and strips leading zeros, so " 00123 " becomes "123".
		/// Unless CodeBizarre is on, non-numeric values give "" without a warning, and CalCle makes
		/// Ean13.CalculEan derive the returned code.
		/// </summary>
		protected string GencodBis()
		{
			if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True && TypeImport != TImp.Modele)
				return "";

			InfoChamp field = _InfoImportation[ChampDImportation.Gencodbis];
			if (field != null && field.Actif)
			{
				// The cleaned value is written back into the field, so later reads of this field
				// on the same line see "123" rather than " 00123 ".
				field.Champ = field.Champ.Trim().TrimStart('0');
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					if (!Ean13.Numeric(field.Champ))
						return "";

					if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						return Ean13.CalculEan(field.Champ);
					return field.Champ;
				}
				return field.Champ;
			}
			return "";
		}

		/// <summary>
		/// Same model-search exclusion as GencodBis, except that the Client type is never excluded.
		/// With Error true, a missing barcode source throws. With Error false, it returns "".
		/// </summary>
		protected string Gencod(string ligne, bool Error = true)
		{
			if (TypeImport != TImp.Client && _InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True && TypeImport != TImp.Modele)
				return "";

			InfoChamp field = _InfoImportation[ChampDImportation.Gencod];
			if (TypeImport == TImp.Modele && _InfoImportation[OptionImportion.AutoGencod].TBool == TBool.True &&
				field.Actif && field.Champ == "")
			{
				// With no barcode given, a model row gets a placeholder built from its size. For
				// example, size " XL " gives "_auto_XL".
				return "_auto_" + _InfoImportation[ChampDImportation.Taille].Champ.Trim();
			}

			//Construction d'un code a barre à partir des blocs de 3 lettre
			if (_InfoImportation[OptionImportion.ConstArt].TBool == TBool.True)
			{
				string format = _InfoImportation[OptionImportion.FormatArt].String;
				if (format == "")
					format = "{0}{1}{2}{3}";
				InfoChamp champ1 = _InfoImportation[ChampDImportation.blockArt1];
				InfoChamp champ2 = _InfoImportation[ChampDImportation.blockArt2];
				InfoChamp champ3 = _InfoImportation[ChampDImportation.blockArt3];
				InfoChamp champ4 = _InfoImportation[ChampDImportation.blockArt4];
				string codeArt = String.Format(format, champ1.Champ, champ2.Champ, champ3.Champ, champ4.Champ);

				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					codeArt = codeArt.Trim().TrimStart('0');
					if (codeArt == "")
						return "";

					if (!Ean13.Numeric(codeArt))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}"
							, codeArt, ligne));
						return "";
					}

					if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						return Ean13.CalculEan(codeArt);
					return codeArt;
				}

				return codeArt;
			}
			// Used only when ConstArt is off. Unlike GencodBis, a non-numeric value is reported
			// with the source line before "" is returned.
			if (field != null && field.Actif)
			{
				field.Champ = field.Champ.Trim().TrimStart('0');
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					if (!Ean13.Numeric(field.Champ))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le gencod ({0}). Il n'est pas numeric\n{1}"
							, field.Champ, ligne));
						return "";
					}

					if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						return Ean13.CalculEan(field.Champ);
					return field.Champ;
				}
				return field.Champ;
			}
			// The Gencod field is inactive and no blocks are configured.
			if (Error)
				throw new FENBEZO_Exception(16777319,
					new object[] { LoadPack.Translate("Gencod"), });
			return "";
		}

		/// <summary>
		/// Follows the same rules as Gencod but has no model-search or auto-code cases. In the
		/// field branch it trims only when CodeBizarre is off and returns "" for an empty value. An
		/// inactive field with ConstArt off always throws.
		/// </summary>
		protected string Ean(string ligne)
		{
			InfoChamp field = _InfoImportation[ChampDImportation.Ean];

			//Construction d'un code a barre à partir des blocs de 3 lettre
			if (_InfoImportation[OptionImportion.ConstArt].TBool == TBool.True)
			{
				string format = _InfoImportation[OptionImportion.FormatArt].String;
				if (format == "")
					format = "{0}{1}{2}{3}";
				InfoChamp champ1 = _InfoImportation[ChampDImportation.blockArt1];
				InfoChamp champ2 = _InfoImportation[ChampDImportation.blockArt2];
				InfoChamp champ3 = _InfoImportation[ChampDImportation.blockArt3];
				InfoChamp champ4 = _InfoImportation[ChampDImportation.blockArt4];
				string codeArt = String.Format(format, champ1.Champ, champ2.Champ, champ3.Champ, champ4.Champ);

				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					codeArt = codeArt.Trim().TrimStart('0');
					if (codeArt == "")
						return "";

					if (!Ean13.Numeric(codeArt))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}"
							, codeArt, ligne));
						return "";
					}
					if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						return Ean13.CalculEan(codeArt);
					return codeArt;
				}
				return codeArt;
			}
			if (field != null && field.Actif)
			{
				if (_InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True)
				{
					field.Champ = field.Champ.Trim().TrimStart('0');
					if (field.Champ == "")
						return "";

					if (!Ean13.Numeric(field.Champ))
					{
						MessageErr(LoadPack.StringFormat("Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}"
							, field.Champ, ligne));
						return "";
					}
					if (_InfoImportation[OptionImportion.CalCle].TBool == TBool.True)
						return Ean13.CalculEan(field.Champ);
					return field.Champ;
				}
				return field.Champ;
			}
			throw new FENBEZO_Exception(16777319, new object[] { LoadPack.Translate("Ean13") });
		}

		/// <summary>
		/// Resolves a code to a number through DicNo first and then through ChaineSQL. A code not
		/// found is warned about once, OpenX is raised, and an insert of (no_param_referencier,
		/// code) into table is queued. "" is then cached for the code, so later calls return ""
		/// without warning again. Control receives the raw code.
		/// </summary>
		protected internal string _CalculLabel(ContexteMetier ContexteMetier, string Champ, Dictionary<string, string> DicNo, string ChaineSQL, ref bool OpenX, ref string Control, string table, string ChampTable, string Message, ref string cle
												, Dictionary<string, InstInsertToUpdateMagic> DicInstruction = null)
		{
			Control = Champ;
			string No;
			if (DicNo.ContainsKey(Champ))
			{
				No = DicNo[Champ];
			}
			else
			{
				No = (string)ContexteMetier.SQLReader(
					String.Format(ChaineSQL, Champ.Replace("'", "''"), NoMappageReferencier));
				if (_AModifier(No))
				{
					if (!DicNo.ContainsKey(Champ))
					{
						DicNo.Add(Champ, No);
					}
				}
				else
				{
					if (!DicNo.ContainsKey(Champ))
					{
						MessageErr(String.Format(Message, Champ.ToUpper()));
						OpenX = true;
						if (OpenX)
						{
							InstInsertToUpdateMagic inst = new InstInsertToUpdateMagic(table, new[]
																							{
																								new Field(
																									"no_param_referencier",
																									NoMappageReferencier),
																								new Field(ChampTable, Champ),
																							});
							_Instructions.Add(inst);
							if (DicInstruction != null)
								DicInstruction.Add(Champ, inst);
						}
						DicNo.Add(Champ, "");
					}
				}
			}
			// A non-null key grows by "-" plus the code, so "A" with code "XL" becomes "A-XL". A
			// null key stays null.
			if (cle != null)
			{
				cle = cle + "-" + Champ;
			}
			return No;
		}

        /// <summary>
		/// Permet de recharger le contenu des mappage qui m'on pas d'identifiant et lors pour les affichage de certain proprety 
		/// </summary>
		protected internal void ReLoadMapping(ContexteMetier ContexteMetier)
		{
			foreach (var dict in _CacheMapping)
			{
				foreach (var row in dict.Value)
				{
					if (!row.Value.No.HasValue && row.Value.Control != "")
					{
						//double check database
						row.Value.No =
							(long?)ContexteMetier.SQLReader(string.Format(
								"SELECT no_{0} FROM ref_mapping WHERE code_mapping = '{1}' and no_param_referencier = {2} and typemapping = {3}",
								dict.Key.ToString(), row.Value.Control.Replace("'", "''"),
								NoMappageReferencier, (int)dict.Key));
					}
				}
			}
		}

        /// <summary>
        /// For each cached type, collects the codes that still lack a number and logs them as one
        /// warning. The leading ", " is then cut, so codes "a" and "b" produce "a, b". Every cached
        /// type's flag is set to true or false here, and the method returns true if any type is
        /// missing a code. Types never looked up stay absent from _OpenMapping.
        /// </summary>
        protected internal bool ErreurMappageManquant(ContexteMetier ContexteMetier)
		{
			bool Open = false;
			foreach (var dict in _CacheMapping)
			{
				if (!_OpenMapping.ContainsKey(dict.Key))
					_OpenMapping.Add(dict.Key, false);

				System.Text.StringBuilder Lst = new System.Text.StringBuilder();
				foreach (var row in dict.Value)
				{
					if (!row.Value.No.HasValue)
					{
						Lst.Append(", ");
						Lst.Append(row.Value.Control);
					}
				}
				if (Lst.Length > 0)
				{
					_OpenMapping[dict.Key] = true;
					Open = true;
					Lst.Remove(0, 2);
					ContexteMetier.Logs.Warning(@"Certain mappage pour ""{0}"" ne sont pas définie : {1}", dict.Key.ToString(), Lst.ToString());
				}
				else
				{
					_OpenMapping[dict.Key] = false;
				}
			}
			return Open;
		}

		/// <summary>
		/// Permet de savoir si certain mappage ne sont pas défini
		/// </summary>
		/// <param name="TypeRefMapping"></param>
		/// <returns></returns>
		public bool IsOpen(MetierRefMapping.TypeRefMapping TypeRefMapping)
		{
			// Types that were never looked up count as complete.
			return _OpenMapping.ContainsKey(TypeRefMapping) && _OpenMapping[TypeRefMapping];
		}

		/// <summary>
		/// With ForceReload, the database is queried again before the flags are recomputed. This
		/// picks up mappings that were defined after the file was read.
		/// </summary>
		public List<MetierRefMapping.TypeRefMapping> GetOpens(ContexteMetier ContexteMetier, bool ForceReload = false)
		{
			if (ForceReload)
			{
				ReLoadMapping(ContexteMetier);
				ErreurMappageManquant(ContexteMetier);
			}
			return GetOpens(); 
		}

		/// <summary>
		/// Lists the open types in enum declaration order, using the flags as last computed.
		/// </summary>
		public List<MetierRefMapping.TypeRefMapping> GetOpens()
		{
			List<MetierRefMapping.TypeRefMapping> Opens = new List<MetierRefMapping.TypeRefMapping>();
			foreach (MetierRefMapping.TypeRefMapping TypeRefMapping in Enum.GetValues(typeof(MetierRefMapping.TypeRefMapping)))
			{
				if (IsOpen(TypeRefMapping))
				{
					Opens.Add(TypeRefMapping);
				}
			}
			return Opens;
		}
		/// <summary>
		/// Permet de remplire le cache de pour les mappage
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="TypeRefMapping"></param>
		/// <param name="Champ"></param>
		/// <param name="cle"></param>
		/// <returns></returns>
		protected internal StructNo CalculMapping(ContexteMetier ContexteMetier, MetierRefMapping.TypeRefMapping TypeRefMapping, string Champ, ref string cle)
		{
			if (!_CacheMapping.ContainsKey(TypeRefMapping))
			{
				_CacheMapping.Add(TypeRefMapping, new Dictionary<string, StructNo>());
			}

			Dictionary<string, StructNo> DictionaryCache = _CacheMapping[TypeRefMapping];
			// Codes are trimmed and lowercased. For RFS, the code comes from GroupeRFS and the
			// Champ argument is ignored. The result then passes through ALaBonneTaille for
			// ref_mapping.code_mapping and becomes the cache key.
			String Control = Champ.Trim().ToLower();
			if (TypeRefMapping == MetierRefMapping.TypeRefMapping.RFS)
			{
				Control = GroupeRFS(ContexteMetier);
			}
			Control = ContexteMetier.ALaBonneTaille(Control, "ref_mapping", "code_mapping");

			Champ = Control;
			if (!DictionaryCache.ContainsKey(Champ))
			{
				long? No = null;

				// _AModifier treats a null or zero number as missing, which leads into the
				// creation rules below.
				No = MetierRefMapping.LoadNoTable(ContexteMetier, TypeRefMapping, NoMappageReferencier, Control);
				//Test si le No lien existe pas
				if (!_AModifier(No))
				{
					//recalcul du control puis vérification dans la base
					if (!DictionaryCache.ContainsKey(Control))
					{
						MetierRefMapping ref_mapping = new MetierRefMapping(TypeRefMapping);
						ref_mapping.Importation = true;
						ref_mapping.CodeMapping = Champ;
						ref_mapping.NoParamReferencier = NoMappageReferencier;
						switch (TypeRefMapping)
						{
							case MetierRefMapping.TypeRefMapping.categorie1:
							case MetierRefMapping.TypeRefMapping.categorie2:
							case MetierRefMapping.TypeRefMapping.categorie3:
							case MetierRefMapping.TypeRefMapping.categorie4:
								// The category number comes from the enum name, so "categorie3"
								// gives 3. Its options sit three apart starting from each base
								// option: categorie3 uses CreationCategorie1 + 6, and likewise for
								// the construction and extraction options.
								byte cat = (byte)Convert.ToInt32(TypeRefMapping.ToString().Replace("categorie", ""));
								if (_InfoImportation[(OptionImportion)((int)OptionImportion.CreationCategorie1 + ((cat - 1) * 3))].TBool == TBool.True)
								{
									var ok = MetierCategorie.AutoLibelle(ContexteMetier
										, _InfoImportation[(OptionImportion)((int)OptionImportion.ConstructionLibelleCategorie1 + ((cat - 1) * 3))].String
										, Control, _InfoImportation[(OptionImportion)(OptionImportion.ExtractionLibelleCategorie1 + ((cat - 1) * 3))].String);
									// When AutoLibelle returns null, the lowercased code is kept
									// as the label.
									if (null != ok)
										Control = ok;
								}

								// The category and its mapping are saved in one transaction. On
								// failure it rolls back and swallows the exception, and No stays
								// null, so the code is reported below as undefined.
								if (_InfoImportation[OptionImportion.AutoCreationCategorie].TBool == TBool.True
								|| _InfoImportation[(OptionImportion)((int)OptionImportion.CreationCategorie1 + ((cat - 1) * 3))].TBool == TBool.True)
								{
									var Metier = MetierCategorie.LoadFromCategorieLabel(ContexteMetier, cat, Control);
									Metier.SetCategorieLibelle(Control);
									ref_mapping.SetMagicNoLien(Metier.GetPrincipalMagicField("no_" + TypeRefMapping));
									ContexteMetier.Transaction(true);
									try
									{
										Metier.Sauvegarde(ContexteMetier);
										ref_mapping.Sauvegarde(ContexteMetier);
										ContexteMetier.Commit();
										No = ref_mapping.NoLien;
									}
									catch
									{
										ContexteMetier.RollBack();
									}
								}
								else
									ref_mapping.Sauvegarde(ContexteMetier, false);
								break;

							case MetierRefMapping.TypeRefMapping.pays:
								// Single quotes are doubled before the code is split on , | - or
								// ;. The first part is the country and the second part, or "" when
								// absent, is the province. Both sides are compared through
								// polaris_unaccent. Every matching row rewrites Control as
								// "country, province" and sets No, so the last row wins.
								string[] AutoPays = Control.Replace("'", "''").Split(',', '|', '-', ';');
								ContexteMetier.SQLReader(string.Format("SELECT DISTINCT polaris_unaccent(pays), polaris_unaccent(province) , no_pays FROM pays WHERE polaris_unaccent(pays) = polaris_unaccent('{0}') and polaris_unaccent(province) = polaris_unaccent('{1}') ", AutoPays[0].Trim(), AutoPays.Length > 1 ? AutoPays[1] : ""), data =>
								{
									Control = data.DataReader.GetString(0);
									if (data.DataReader.GetString(1) != "")
									{
										Control += ", " + data.DataReader.GetString(1);
									}
									No = data.DataReader.GetInt64(2);
								});
								if (No.HasValue)
									break;
								else
								{
									ref_mapping.Sauvegarde(ContexteMetier);
									break;
								}
							// With auto-creation on, the collection and its mapping are saved in
							// one transaction. On failure, No stays null.
							case MetierRefMapping.TypeRefMapping.collection:
								if (_InfoImportation[OptionImportion.AutoCreationCollection].TBool == TBool.True)
								{
									MetierCollection metierCollection = MetierCollection.AutoCreateMetierCollection(ContexteMetier, _InfoImportation[OptionImportion.ConstructionLibelleCollection].String
										, Control, _InfoImportation[OptionImportion.ConstructionCollectionDateDebut].String);
									ref_mapping.SetMagicNoLien(metierCollection.GetPrincipalMagicField("no_" + TypeRefMapping));
									ContexteMetier.Transaction(true);
									try
									{
										metierCollection.Sauvegarde(ContexteMetier);
										ref_mapping.Sauvegarde(ContexteMetier);
										ContexteMetier.Commit();
										No = ref_mapping.NoLien;
									}
									catch
									{
										ContexteMetier.RollBack();
									}
								}
								else
									ref_mapping.Sauvegarde(ContexteMetier, false);
								break;
							case MetierRefMapping.TypeRefMapping.marque:
								if (_InfoImportation[OptionImportion.AutoCreationMarque].TBool == TBool.True)
								{
									// No may still be null when no brand has that lowercased name.
									// The mapping row is saved with whatever was found.
									No = (long?)ContexteMetier.SQLReader(string.Format("SELECT no_marque FROM marque WHERE nom = '{0}'", Control.Replace("'", "''").ToLower()));

									//Lors des créations des références les marques sont créées. L'importation regarde avant tout.
									ref_mapping.NoLien = No;
									ref_mapping.Sauvegarde(ContexteMetier, false);
								}
								else
									ref_mapping.Sauvegarde(ContexteMetier, false);
								break;
							case MetierRefMapping.TypeRefMapping.RFS:
								// When the option holds its enum default, only the unlinked
								// mapping row is saved. Otherwise the code is looked up directly
								// in classification, and no mapping row is written.
								if (_InfoImportation[OptionImportion.RFSPolaris].TBool == default(TBool))
								{
									ref_mapping.Sauvegarde(ContexteMetier, false);
									break;
								}

								// Sinon on va rechercher dans la table polaris
								No = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_classification FROM classification WHERE t_coderef = '{0}' AND quarantaine = 0",
									Control.Replace("'", "''")));
								break;
							case MetierRefMapping.TypeRefMapping.magasin:
								// Follows the same pattern as RFS, but the direct lookup goes to
								// magasin by code_magasin.
								if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == default(TBool))
								{
									ref_mapping.Sauvegarde(ContexteMetier, false);
									break;
								}
								No = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_magasin FROM magasin WHERE code_magasin = '{0}' AND quarantaine = 0",
									Control.Replace("'", "''")));
								break;
							case MetierRefMapping.TypeRefMapping.niveau1:
							case MetierRefMapping.TypeRefMapping.niveau2:
							case MetierRefMapping.TypeRefMapping.niveau3:
							case MetierRefMapping.TypeRefMapping.niveau4:
								// Level options sit two apart: niveau2 uses CreationNiveau1 + 2
								// and AutoCreationNiveau + 2.
								var Niveau = (byte)Convert.ToInt32(TypeRefMapping.ToString().Replace("niveau", ""));
								if (_InfoImportation[(OptionImportion)((int)OptionImportion.CreationNiveau1 + ((Niveau - 1) * 2))].TBool == TBool.True)
								{
									var ok = MetierCategorie.AutoLibelle(ContexteMetier
										, _InfoImportation[(OptionImportion)((int)OptionImportion.ConstructionLibelleNiveau1 + ((Niveau - 1) * 2))].String
										, Control, _InfoImportation[(OptionImportion)((int)OptionImportion.ExtractionLibelleNiveau1 + ((Niveau - 1) * 2))].String);
									if (null != ok)
										Control = ok;
								}

								if (_InfoImportation[(OptionImportion)((int)OptionImportion.AutoCreationNiveau + Niveau)].TBool == TBool.True
								|| _InfoImportation[(OptionImportion)((int)OptionImportion.CreationNiveau1 + ((Niveau - 1) * 2))].TBool == TBool.True)
								{
									var Metier = MetierNiveau.LoadFromNiveau(ContexteMetier, Niveau, Control);
									Metier.SetNiveauLibelle(Control);
									ref_mapping.SetMagicNoLien(Metier.GetPrincipalMagicField("no_" + TypeRefMapping));
									ContexteMetier.Transaction(true);
									try
									{
										Metier.Sauvegarde(ContexteMetier);
										ref_mapping.Sauvegarde(ContexteMetier);
										ContexteMetier.Commit();
										No = ref_mapping.NoLien;
									}
									catch
									{
										ContexteMetier.RollBack();
									}
								}
								else
									No = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_niveau{1} FROM niveau{1} WHERE libelle = '{0}' AND quarantaine = 0",
										Control.Replace("'", "''"), Niveau));
								break;
							default:
								ref_mapping.Sauvegarde(ContexteMetier, false);
								break;
						}

						if (!No.HasValue)
						{
							// The flag is only added when absent, so an existing false flag stays
							// false until ErreurMappageManquant recomputes it.
							if (!_OpenMapping.ContainsKey(TypeRefMapping)) _OpenMapping.Add(TypeRefMapping, true);
							MessageErr(LoadPack.StringFormat(@"Le code ""{0}"" ({1}) n'est pas défini", TypeRefMapping.ToString(), Control.ToUpper()));
						}
						// The entry is keyed by the normalised code, but its Control may now hold
						// the rewritten label or country text.
						DictionaryCache.Add(Champ, new StructNo(Champ, No, Control));
					}
				}
				else
				{
					if (!DictionaryCache.ContainsKey(Control))
					{
						// In this branch Control equals Champ, so the key matches the lookup at
						// the end.
						DictionaryCache.Add(Control, new StructNo(Champ, No, Control));
					}
				}
			}

			if (cle != null)
			{
				// The key grows by the cached Control, which may be the rewritten label rather
				// than the raw code.
				cle = cle + "-" + DictionaryCache[Champ].Control;
			}

			return DictionaryCache[Champ];
		}

		/// <summary>
		/// A number counts as present only when it is non-null and non-zero.
		/// </summary>
		protected internal bool _AModifier(long? No)
		{
			if (No.HasValue && No.Value != 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A string number counts as present only when it is non-null and non-empty.
		/// </summary>
		protected internal bool _AModifier(string No)
		{
			if (No != null && No != "")
			{
				return true;
			}

			return false;
		}

		public void MessageErr(string Msg)
		{
			_IExtracteur.Warning(Msg);
		}

		public void MessageDebug(string Msg)
		{
			_IExtracteur.Debug(Msg);
		}

		/// <summary>
		/// Modele imports are never treated as duplicates. Other files are matched on hash, byte
		/// size and import type together, and a null count throws. As a side effect, MD5 is set for
		/// AddControlFile.
		/// </summary>
		public bool ControleDuFichier(ContexteMetier ContexteMetier, string fileName)
		{
			if (TypeImport == TImp.Modele)
				return false;

			//Calcul du md5 du fichier
			MD5 = Md5Hash.FormatHash(Md5Hash.Hash(fileName), false);
			FileInfo fileInfo = new FileInfo(fileName);

			long? nb = (long?)ContexteMetier.SQLReader(String.Format(@"SELECT Count(*) FROM filecontrol WHERE md5 = '{0}' AND size = '{1}' AND type = '{2}'"
																		  , MD5, fileInfo.Length, (int)TypeImport));
			if (!nb.HasValue)
				throw new FENBEZO_Exception(16777332);

			return nb.Value >= 1 ? true : false;
		}

		/// <summary>
		/// Builds the filecontrol row with the same three values that ControleDuFichier matches, so
		/// saving it makes later runs skip this file.
		/// </summary>
		protected InstInsertToUpdateMagic AddControlFile()
		{
			FileInfo fileInfo = new FileInfo(_FileName);
			return new InstInsertToUpdateMagic("filecontrol", new[]
				{
					new Field("md5", MD5),
					new Field("size", fileInfo.Length),
					new Field("type", (int)TypeImport),
				});
		}

		/// <summary>
		/// The date layout comes from the option's Donnee. YYYYMMDD reads characters 0–3, 4–5 and
		/// 6–7. YYYY_MM_DD skips separators at 4 and 7. YYMMDD adds 2000 to the two-digit year.
		/// Standard uses Convert.ToDateTime with the current culture, and too-short text makes
		/// Substring throw.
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
					return new DateTime(Convert.ToInt32(Champ.Substring(0, 2)) + 2000, Convert.ToInt32(Champ.Substring(2, 2)), Convert.ToInt32(Champ.Substring(4, 2)));
				default:
					throw new FENBEZO_Exception(16777319, new object[] { LoadPack.Translate("Date non supporté") });
			}
		}

		/// <summary>
		/// A null store gives null. Otherwise the cached parity is returned if present, or the
		/// store's currency is read and its parity loaded for the current time.
		/// </summary>
		protected MetierMonnaiesParites RetourMonnaiesMagasin(ContexteMetier ContexteMetier, long? No_Magasin)
		{
			if (!No_Magasin.HasValue)
				return null;

			if (_MagMonnaies.ContainsKey(No_Magasin.Value))
			{
				return _MagMonnaies[No_Magasin.Value];
			}
			long No_Monnaie = (long)ContexteMetier.SQLReader(String.Format(@"SELECT m.no_monnaies FROM magasin AS m WHERE m.no_magasin = '{0}'", No_Magasin));
			return MetierMonnaiesParites.LoadFromParite(ContexteMetier, No_Monnaie, DateTime.Now);
		}

		/// <summary>
		/// Each key is a file name inside chemindetravail. Names containing ".ZIP" in any case are
		/// extracted into that folder without their inner folders and without a password. The
		/// archive is then deleted, and its name is appended to ListeExtraction when that list is
		/// given.
		/// </summary>
		public static void DecompressionLocal(string chemindetravail, Dictionary<string, string> dejaTaiter, List<string> ListeExtraction = null)
		{
			foreach (string nomfichier in dejaTaiter.Keys)
			{
				if (nomfichier.ToUpper().IndexOf(".ZIP") >= 0)
				{
					// Trimming the trailing separator before adding one gives a single separator
					// whether or not the folder path ends with one.
					FileInfo tozip = new FileInfo(chemindetravail.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + nomfichier);
					if (ListeExtraction != null)
						ListeExtraction.Add(nomfichier);
					using (FileStream fichierencrypter = new FileStream(chemindetravail.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + nomfichier, FileMode.Open))
					{
						ZipSecurizedArchiveReader sr2 = new ZipSecurizedArchiveReader(fichierencrypter);
						sr2.SansDossier = true;
						sr2.Password = null;
						try
						{
							sr2.ExpandTo(chemindetravail);
						}
						finally
						{
							sr2.Close();
						}
					}
					// The archive is deleted only after the stream is closed. Read-only is cleared
					// first so that Delete does not fail on read-only archives.
					tozip.IsReadOnly = false;
					tozip.Delete();
				}
			}
		}

		/// <summary>
		/// Joins the active group fields with SepRFS, putting separators only between the present
		/// parts. For example, with Groupe0 inactive, groups "A", "B" and "C", and separator "/",
		/// the result is "A/B/C". A result longer than classification.t_coderef throws. A null
		/// context skips that check.
		/// </summary>
		protected internal string GroupeRFS(ContexteMetier ContexteMetier)
		{
			string Control = "";
			InfoChamp Groupe0 = _InfoImportation[ChampDImportation.Groupe0];
			InfoChamp Groupe1 = _InfoImportation[ChampDImportation.Groupe1];
			InfoChamp Groupe2 = _InfoImportation[ChampDImportation.Groupe2];
			InfoChamp Groupe3 = _InfoImportation[ChampDImportation.Groupe3];

			string SepRFS = _InfoImportation[OptionImportion.SepRFS].String;
			int cpt = 0;
			if (Groupe0.Actif)
			{
				Control += Groupe0.Champ;
				cpt++;
			}
			if (Groupe1.Actif)
			{
				if (cpt > 0)
					Control += SepRFS;
				Control += Groupe1.Champ;
				cpt++;
			}
			if (Groupe2.Actif)
			{
				if (cpt > 0)
					Control += SepRFS;
				Control += Groupe2.Champ;
				cpt++;
			}
			if (Groupe3.Actif)
			{
				if (cpt > 0)
					Control += SepRFS;
				Control += Groupe3.Champ;
				cpt++;
			}
			if (ContexteMetier != null)
				if (Control.Length > ContexteMetier.Pool.BaseSchema["classification"]["t_coderef"].Taille)
					throw new FENBEZO_Exception(16777331);
			return Control;
		}

		/// <summary>
		/// Replaces the progress display with one step sized to count, labelled as writing or as
		/// preparation.
		/// </summary>
		protected void ProgressInit(ContexteMetier ContexteMetier, int count, bool isRecord = true)
		{
			ContexteMetier.ProgressTraitment.Stats.ClearSteps();
			ContexteMetier.ProgressTraitment.Stats.AddStep(
				new ProgressStep(TitreTraitement, isRecord ? LoadPack.Translate("Ecriture dans la base") : LoadPack.Translate("Préparation..."), true));
			ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, count);
			ContexteMetier.ProgressTraitment.Stats.Invalidate();
		}

		/// <summary>
		/// Space-separated pieces go through FormatString.SansChaineVide and then
		/// TagChamp.ALaBonneTaille for this field. An inactive field throws when obligatoire is set
		/// and returns defaut otherwise.
		/// </summary>
		public string ExtractChampString(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, bool obligatoire = false, string defaut = "")
		{
			InfoChamp info = _InfoImportation[ChampDImportation];
			if (info.Actif)
			{
				return TagChamp.ALaBonneTaille(ContexteMetier, ChampDImportation, FormatString.SansChaineVide(info.Champ.Split(' ')));
			}
			if (obligatoire)
				throw new FENBEZO_Exception(16777319, new object[] { EnumDescription.ReturnDescription(ChampDImportation) });

			return defaut;
		}

		/// <summary>
		/// Inactive fields give defaut. Active ones give the value InfoChamp parses.
		/// </summary>
		public int ExtractChampInt(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, int defaut = 0)
		{
			InfoChamp info = _InfoImportation[ChampDImportation];
			if (info.Actif)
			{
				return info.ChampInt;
			}
			return defaut;
		}

		public decimal? ExtractChampNumeric(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, decimal? defaut = null)
		{
			InfoChamp info = _InfoImportation[ChampDImportation];
			if (info.Actif)
			{
				return info.ChampNumeric;
			}
			return defaut;
		}

		public bool ExtractChampBool(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, bool defaut = false)
		{
			InfoChamp info = _InfoImportation[ChampDImportation];
			if (info.Actif)
			{
				return info.ChampBool;
			}
			return defaut;
		}

		/// <summary>
		/// The field's mapping type comes from TagTypeRefMapping, and resolution goes through
		/// CalculMapping, which also extends cle. An inactive field gives a StructNo holding
		/// defaut.
		/// </summary>
		public StructNo ExtractChampNoInterne(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, ref string cle, long? defaut = null)
		{
			InfoChamp info = _InfoImportation[ChampDImportation];
			if (info.Actif)
			{
				return CalculMapping(ContexteMetier, TagTypeRefMapping.Return(ChampDImportation), info.Champ, ref cle);
			}
			return new StructNo(defaut);
		}

		protected virtual void Init(ContexteMetier ContexteMetier)
		{
			ContexteMetier.ProgressTraitment.Stats.ClearSteps();
			ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(TitreTraitement, LoadPack.Translate("Traitement du fichier"), false));
			ContexteMetier.ProgressTraitment.Stats.Invalidate();
			IExtracteur.Message(TitreTraitement);

			// Default used when param_referencier has no separate mapping referencier, or when no
			// row matches.
			NoMappageReferencier = NoParamReferencier;

			ContexteMetier.SQLReader(
				string.Format("SELECT no_fournisseur, no_mappage_referencier FROM param_referencier WHERE no_param_referencier = '{0}'", NoParamReferencier), data =>
				{
					_No_Fournisseur = data.DataReader.GetInt64(0);
					if (!data.DataReader.IsDBNull(1))
					{
						NoMappageReferencier = data.DataReader.GetInt64(1);
					}
				});
		}

		/// <summary>
		/// Subclasses override this to add their own checks. The base version fails only when a
		/// mapping is still missing.
		/// </summary>
		protected virtual bool FinControl(ContexteMetier ContexteMetier)
		{
			if (ErreurMappageManquant(ContexteMetier))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Public entry point to the subclass's Enregistrement. Importer calls it only after
		/// FinControl succeeds.
		/// </summary>
		public void FinEnregistrement(ContexteMetier ContexteMetier)
		{
			Enregistrement(ContexteMetier);
		}
	}
}
