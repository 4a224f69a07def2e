/*
 * Exposes a typed, named view over one IParamsValues key/value store, mostly through getters that
 * read a fixed string key on every access, so a changed store value shows up on the next read. A
 * few members ignore the store and return constants, and others clamp, convert or wrap the raw
 * value before returning it. The constructor hands the same store to five nested option groups
 * (sale, barcode, client, theme, graph colours), so every group reads and writes the same keys.
 * Only a handful of setters write back, and the theme group also keeps lazily built default fonts
 * in static fields.
 */
using logger;
using DalvaFen;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using TemplateObjet.ParamsControl.TypeParametre;
using TemplateObjet.ParamsControl.TypeParametre.Options;
using utilitaires;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Holds no state besides the store reference and the nested groups, so several instances built
    /// on the same store see identical values.
    /// </summary>
    public class LocalComportement
    {
        /// <summary>
        /// Comma-and-space separated list of filter names; PrincipauxFiltre reads the store key and
        /// does not fall back to this constant when the key is empty.
        /// </summary>
        public const string DefautPrincipauxFiltre = "Magasin, Caisse, Categorie1, collection, Fournisseur, MagasinCli, MagasinC, MagasinD, RFS, TypeMvt, TypeTra, TypeCde, marque, CodesPostauxClient, Date.Mouvement";

        /// <summary>
        /// The Description attributes carry the display labels; the members take the implicit
        /// values 0 for TTC and 1 for HT.
        /// </summary>
        public enum TypeTaxeTarification
        {
            [Description("En TTC")]
            TTC,
            [Description("En HT")]
            HT
        }

        /// <summary>
        /// The values are fixed explicitly so stored integers map onto the members; note that the
        /// default value 0 is Utiliser, not NonUtiliser, so an unset field of this type means used.
        /// </summary>
        public enum TypeUtilisation
        {
            [Description("Non Utilisé")]
            NonUtiliser = -1,
            [Description("Utilisé")]
            Utiliser = 0,
            [Description("Obligatoire")]
            Obligatoire = 1
        }

        /// <summary>
        /// Like most getters here, this queries the store on each access with no caching, so
        /// reading it inside a loop repeats the store lookup every time.
        /// </summary>
        public bool ForceGrilleTaille
        {
            get { return _IParamsValues.GetBool("ParamForceGrilleTaille"); }
        }

        /// <summary>
        /// Returned raw from the store; no range check is applied, unlike IdleMaxTime.
        /// </summary>
        public int JourDebutSemaine
        {
            get { return _IParamsValues.GetInt32("JourDebutSemaine"); }
        }

        public bool ParamPABrut
        {
            get { return _IParamsValues.GetBool("ParamPABrut"); }
        }

        /// <summary>
        /// The key name carries a Default suffix while the property drops it; ForceGrilleTaille and
        /// VisibleGrille are separate flags read from their own keys.
        /// </summary>
        public string GrilleTailleDefault
        {
            get { return _IParamsValues.GetString("ParamGrilleTailleDefault"); }
        }

        public bool VisibleEtiquette
        {
            get { return _IParamsValues.GetBool("ParamVisibleEtiquette"); }
        }

        public bool VisibleTaxe
        {
            get { return _IParamsValues.GetBool("ParamVisibleTaxe"); }
        }

        /// <summary>
        /// The property name and key differ: it reads ParamVisibleGrilleTaille.
        /// </summary>
        public bool VisibleGrille
        {
            get { return _IParamsValues.GetBool("ParamVisibleGrilleTaille"); }
        }

        /// <summary>
        /// Constant 1, whatever the store holds; UCollection, UTarificationA and USous_Famille
        /// follow the same pattern of fixed use flags.
        /// </summary>
        public int USaison
        {
            get { return 1; }
        }

        public int UCollection
        {
            get { return 1; }
        }

        /// <summary>
        /// The one store instance shared with every nested group built in the constructor; it is
        /// never replaced after construction.
        /// </summary>
        private readonly IParamsValues _IParamsValues;
        public readonly TOptionVente OptionVente;
        public readonly TParamCodeBarres ParamCodeBarres;
        public readonly TOptionClient OptionClient;
        /// <summary>
        /// Theme and Graphs are public fields without readonly, so unlike OptionVente,
        /// ParamCodeBarres and OptionClient a caller can swap them for other instances.
        /// </summary>
        public parTheme Theme;
        public parGraphs Graphs;

        /// <summary>
        /// The field is assigned first because each nested group receives _IParamsValues; no null
        /// check is made, so a null store only fails when a property is first read.
        /// </summary>
        public LocalComportement(IParamsValues IParamsValues)
        {
            _IParamsValues = IParamsValues;
            OptionVente = new TOptionVente(_IParamsValues);
            ParamCodeBarres = new TParamCodeBarres(_IParamsValues);
            OptionClient = new TOptionClient(_IParamsValues);
            Theme = new parTheme(_IParamsValues);
            Graphs = new parGraphs(_IParamsValues);
        }

        /// <summary>
        /// Reads the key ParamsWebsiteDefaut as text; no numeric conversion is made, unlike
        /// NoPaysDefaut or NoTaxeDefault.
        /// </summary>
        public string NoWebsiteDefaut
        {
            get { return _IParamsValues.GetString("ParamsWebsiteDefaut"); }
        }

        public decimal MultFourDefaut
        {
            get { return _IParamsValues.GetDecimal("MultFourDefaut"); }
        }

        /// <summary>
        /// The property name and key differ: it reads MarqFournAssocies.
        /// </summary>
        public bool CreaFourMarqAssocie
        {
            get { return _IParamsValues.GetBool("MarqFournAssocies"); }
        }

        /// <summary>
        /// EvtClient1 and EvtClient2 read the keys EvenementClient1 and EvenementClient2
        /// respectively.
        /// </summary>
        public string EvtClient1
        {
            get { return _IParamsValues.GetString("EvenementClient1"); }
        }

        public string EvtClient2
        {
            get { return _IParamsValues.GetString("EvenementClient2"); }
        }

        /// <summary>
        /// Constant 5000, not read from the store.
        /// </summary>
        public int RefreshBrowseAuto
        {
            get { return (5000); }
        }

        /// <summary>
        /// Any stored value outside 1..720 is replaced by 720, so the result always lies in that
        /// range: 0 or -5 gives 720, 900 gives 720, 30 stays 30.
        /// </summary>
        public int IdleMaxTime
        {
            get
            {
                int ret = _IParamsValues.GetInt32("IdleMaxTime");
                if (ret <= 0 || ret > 720) // tout de suite et moins de 12 heures
                {
                    ret = 720; // 12h
                }
                return ret;
            }
        }

        public int AlertDurationSec
        {
            get { return _IParamsValues.GetInt32("AlertDurationSec"); }
        }

        /// <summary>
        /// Constant false, not read from the store; LimteDeBrowse is likewise a fixed 1000.
        /// </summary>
        public bool ActiveLimiteDeBrowse
        {
            get { return (false); }
        }

        /// <summary>
        /// LatenceDeChangementDeLigne and LatenceDeSaisie return the stored integers unchecked, so
        /// zero or negative values reach the caller as they are.
        /// </summary>
        public int LatenceDeChangementDeLigne
        {
            get { return (_IParamsValues.GetInt32("LatenceDeChangementDeLigne")); }
        }

        public int LatenceDeSaisie
        {
            get { return (_IParamsValues.GetInt32("LatenceDeSaisie")); }
        }

        public int LimteDeBrowse
        {
            get { return (1000); }
        }

        public bool ActiveRechercheAvancer
        {
            get { return _IParamsValues.GetBool("ActiveRechercheAvancer"); }
        }

        /// <summary>
        /// The property name and key share the same spelling, LantenceRechercheAvancer, so renaming
        /// either side breaks the lookup.
        /// </summary>
        public int LantenceRechercheAvancer
        {
            get { return _IParamsValues.GetInt32("LantenceRechercheAvancer"); }
        }

        /// <summary>
        /// Reads ParamsDiversSqlPhotoDE; the slide time below reads ParamsDiversSqlPhotoST from the
        /// same key family.
        /// </summary>
        public bool DiaporamaModificationEnLigne
        {
            get { return _IParamsValues.GetBool("ParamsDiversSqlPhotoDE"); }
        }

        public int DiaporamaDefaultSlideTime
        {
            get { return _IParamsValues.GetInt32("ParamsDiversSqlPhotoST"); }
        }

        public int ErrorBullDurationSec
        {
            get { return _IParamsValues.GetInt32("ErrorBullDurationSec"); }
        }

        public bool PreChargementListe
        {
            get { return _IParamsValues.GetBool("PreChargementListe"); }
        }

        public bool PlanAchatTempReel
        {
            get { return _IParamsValues.GetBool("ParamsPlanAchatTempReel"); }
        }

        /// <summary>
        /// Returns the stored filter list as is; an empty store value is passed through rather than
        /// replaced by DefautPrincipauxFiltre.
        /// </summary>
        public string PrincipauxFiltre
        {
            get { return _IParamsValues.GetString("ParamsPrincipauxFiltre"); }
        }

        public bool GenerationGencod
        {
            get { return _IParamsValues.GetBool("ParamGenerationGencod"); }
        }

        public bool GenerationAllArticle
        {
            get { return _IParamsValues.GetBool("ParamGenerationAllArticle"); }
        }

        public bool GenerationAllPrix
        {
            get { return _IParamsValues.GetBool("ParamGenerationAllPrix"); }
        }

        public bool CreationPrixCatalogue
        {
            get { return _IParamsValues.GetBool("ParamCreationPrixCatalogue"); }
        }

        /// <summary>
        /// One of the few writable settings: the setter stores the new mask under the same key the
        /// getter reads.
        /// </summary>
        public string MaskGencod
        {
            get { return _IParamsValues.GetString("ParamMaskGencod"); }
            set { _IParamsValues.SetValue("ParamMaskGencod", value); }
        }

        /// <summary>
        /// The mask is only returned when the separate flag ParamGenerationArticle is set;
        /// otherwise the result is an empty string even if a mask is stored.
        /// </summary>
        public string MaskArticle
        {
            get
            {
                if (_IParamsValues.GetBool("ParamGenerationArticle"))
                {
                    return _IParamsValues.GetString("ParamMaskArticle");
                }
                return ("");
            }
        }

        public bool ParametreTraAvancee
        {
            get { return _IParamsValues.GetBool("OptionsParametreTraAvancee"); }
        }

        public bool ModificationEmetteur
        {
            get { return _IParamsValues.GetBool("OptionsModificationEmetteur"); }
        }

        public bool OptionsSaisieNegatif
        {
            get { return _IParamsValues.GetBool("OptionsSaisieNegatif"); }
        }

        public bool OptionsOneFournisseur
        {
            get { return _IParamsValues.GetBool("OptionsOneFournisseur"); }
        }

        public bool GenerationScriptGencod
        {
            get { return _IParamsValues.GetBool("ParamGenerationScriptGencod"); }
        }

        /// <summary>
        /// .Date drops the time part, so a stored value with a time of day still compares as
        /// midnight of that day; DateFinSolde does the same.
        /// </summary>
        public DateTime DateDebutSolde
        {
            get { return _IParamsValues.GetDateTime("ParamDateSoleDebut").Date; }
        }

        public DateTime DateFinSolde
        {
            get { return _IParamsValues.GetDateTime("ParamDateSoleFin").Date; }
        }

        public int TypeCritere
        {
            get { return _IParamsValues.GetInt32("TypeCritere"); }
        }

        public bool MonnaiesSynchrone
        {
            get { return _IParamsValues.GetBool("MonnaiesSynchrone"); }
        }

        /// <summary>
        /// Each read parses the XML again and returns a new object, so changes made to the returned
        /// instance are never written back to the store.
        /// </summary>
        public ScriptGencodParams GenerationScriptGencodParams
        {
            get
            {
                // When the flag is off, no parsing or logging happens and an empty
                // ScriptGencodParams is returned.
                if (GenerationScriptGencod)
                {
                    // The store holds only the inner elements; they are wrapped in a ScriptGencods
                    // element and a ScriptGencodParams root with the standard xsi and xsd
                    // namespaces so the whole string forms a complete serialized document.
                    var ret=SerializableXml<ScriptGencodParams>.LoadFromXML(
                        @"<?xml version=""1.0"" encoding=""utf-16"" ?>" + "\n" +
                        @"<ScriptGencodParams xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">" + "\n" +
                        @"<ScriptGencods>" + _IParamsValues.GetString("ParamGenerationScriptGencodParams") + "</ScriptGencods>"+
                        @"</ScriptGencodParams>");
                    // A null result from LoadFromXML leads to the warning and then to the same
                    // empty instance returned when the flag is off.
                    if (ret != null)
                    {
                        return (ret);
                    }
                    ULog.AppLog.Warning("Problème de lecture sur GenerationScriptGencodParams");
                }
                return (new ScriptGencodParams());
            }
        }

        public int TypeMagasin
        {
            get { return _IParamsValues.GetInt32("TypeMagasin"); }
        }

        public int TypeVendeur
        {
            get { return _IParamsValues.GetInt32("TypeVendeur"); }
        }

        /// <summary>
        /// Reads ParamsTypeMembre as an integer; TOptionClient.TypeMembre reads the same key
        /// through GetValue and casts it to the TypeMembre type.
        /// </summary>
        public int TypeMembre
        {
            get { return _IParamsValues.GetInt32("ParamsTypeMembre"); }
        }

        public int TypeModele
        {
            get { return _IParamsValues.GetInt32("TypeModele"); }
        }

        /// <summary>
        /// The property name and key differ: it reads TypeJdS.
        /// </summary>
        public int AffJourSemaine
        {
            get { return _IParamsValues.GetInt32("TypeJdS"); }
        }

        /// <summary>
        /// ULibCritere and ULibModeles read LibCritereUse and LibModeleUse respectively.
        /// </summary>
        public int ULibCritere
        {
            get { return _IParamsValues.GetInt32("LibCritereUse"); }
        }

        public int ULibModeles
        {
            get { return _IParamsValues.GetInt32("LibModeleUse"); }
        }

        public bool CodeFournisseur
        {
            get { return _IParamsValues.GetBool("ParamCodeFournisseur"); }
        }

        /// <summary>
        /// Only lengths 1 to 10 are accepted; an empty value or one of 11 characters or more is
        /// replaced by a string of ten question marks.
        /// </summary>
        public string MotAchatCode
        {
            get
            {
                string ret = _IParamsValues.GetString("MotPACode");
                if (ret.Length < 1 || ret.Length > 10)
                {
                    return ("??????????");
                }
                return ret;
            }
        }

        /// <summary>
        /// The stored object is cast directly, so the store must hold an Arrondi instance under
        /// this key; a null stored value gives null.
        /// </summary>
        public Arrondi Arrondi
        {
            get { return ((Arrondi)_IParamsValues.GetValue("ParamsArrondi")); }
        }

        /// <summary>
        /// Tier A is fixed at 1, while tiers B to F read their use flags from ParamsClassUsePVB to
        /// ParamsClassUsePVF.
        /// </summary>
        public int UTarificationA
        {
            get { return (1); }
        }

        public int UTarificationB
        {
            get { return _IParamsValues.GetInt32("ParamsClassUsePVB"); }
        }

        public int UTarificationC
        {
            get { return _IParamsValues.GetInt32("ParamsClassUsePVC"); }
        }

        public int UTarificationD
        {
            get { return _IParamsValues.GetInt32("ParamsClassUsePVD"); }
        }

        public int UTarificationE
        {
            get { return _IParamsValues.GetInt32("ParamsClassUsePVE"); }
        }

        public int UTarificationF
        {
            get { return _IParamsValues.GetInt32("ParamsClassUsePVF"); }
        }

        /// <summary>
        /// The display names of tiers A to F come from ParamsClassNamePVA to ParamsClassNamePVF,
        /// one key per tier.
        /// </summary>
        public string TarificationA
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVA"); }
        }

        public string TarificationB
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVB"); }
        }

        public string TarificationC
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVC"); }
        }

        public string TarificationD
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVD"); }
        }

        public string TarificationE
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVE"); }
        }

        public string TarificationF
        {
            get { return _IParamsValues.GetString("ParamsClassNamePVF"); }
        }

        public string ParametreClassification
        {
            get { return _IParamsValues.GetString("ParametreClassification"); }
        }

        public bool AutoLocalisation
        {
            get { return _IParamsValues.GetBool("AutoLocalisation"); }
        }

        public string NumFormatFacture
        {
            get { return _IParamsValues.GetString("NumFormatFacture"); }
        }

        public bool GenerationRefCode
        {
            get { return _IParamsValues.GetBool("ParamGenerationRefCode"); }
        }

        /// <summary>
        /// Reads param_taillegt, a key with a lowercase underscore naming unlike most keys here.
        /// </summary>
        public int NombreMaxTaille
        {
            get { return _IParamsValues.GetInt32("param_taillegt"); }
        }

        public int TailleDefaut
        {
            get { return _IParamsValues.GetInt32("param_tailledefaut"); }
        }

        public int TailleDecimal
        {
            get { return _IParamsValues.GetInt32("ParamTailleDecimal"); }
        }

        /// <summary>
        /// Builds a numeric format such as "{0:n2}" from TailleDecimal and formats with the current
        /// culture; with TailleDecimal 2, 1234.5 gives "1,234.50" under an en-US culture.
        /// </summary>
        public string FormatDecimal(decimal valeur)
        {
            return (string.Format("{0:n" + TailleDecimal + "}", (valeur)));
        }

        public string CollectionDefaut
        {
            get { return _IParamsValues.GetString("CollectionDefaut"); }
        }

        /// <summary>
        /// An empty or null store value gives 0, while NoPaysDefaut gives null in the same case;
        /// non-numeric text makes Convert.ToInt64 throw a FormatException.
        /// </summary>
        public long NoCollectionDefaut
        {
            get
            {
                // Reads the same key as CollectionDefaut, so both properties always reflect one
                // stored value; "42" yields 42.
                string data = _IParamsValues.GetString("CollectionDefaut");
                if (data != null && data != "")
                {
                    return (Convert.ToInt64(data));
                }
                return (0);
            }
        }

        public bool AutoCollection
        {
            get { return _IParamsValues.GetBool("AutoCollection"); }
        }

        public string PaysDefaut
        {
            get { return _IParamsValues.GetString("PaysDefaut"); }
        }

        /// <summary>
        /// Nullable variant: an empty value yields null instead of 0, letting callers tell "no
        /// default" apart from the identifier 0.
        /// </summary>
        public long? NoPaysDefaut
        {
            get
            {
                string data = _IParamsValues.GetString("PaysDefaut");
                if (data != null && data != "")
                {
                    return (Convert.ToInt64(data));
                }
                return (null);
            }
        }

        public string MonnaieDefaut
        {
            get { return _IParamsValues.GetString("MonnaieDefaut"); }
        }

        public string SocieteDefaut
        {
            get { return _IParamsValues.GetString("SocieteDefaut"); }
        }

        public string DepotDefaut
        {
            get { return _IParamsValues.GetString("DepotDefaut"); }
        }

        /// <summary>
        /// The four Politique properties return stored integers with no mapping to an enum, so
        /// callers interpret the codes themselves.
        /// </summary>
        public int PolitiqueDeSaisie
        {
            get { return _IParamsValues.GetInt32("OptionsPolitiqueDeSaisie"); }
        }

        public int PolitiquePrixCession
        {
            get { return _IParamsValues.GetInt32("OptionsPolitiquePrixCession"); }
        }

        public int PolitiquePrixCessionVte
        {
            get { return _IParamsValues.GetInt32("OptionsPolitiquePrixCessionvte"); }
        }

        public int PolitiquePrixBoutique
        {
            get { return _IParamsValues.GetInt32("OptionsPolitiquePrixBoutique"); }
        }

        /// <summary>
        /// The store keys for photo sizes end in MAXSIZE; the client photo variant reads its own
        /// key under the same family.
        /// </summary>
        public int DiaporamaInsertPhotoMaxSize
        {
            get { return _IParamsValues.GetInt32("ParamsDiversSqlPhotoMAXSIZE"); }
        }

        public int DiaporamaInsertClientPhotoMaxSize
        {
            get { return _IParamsValues.GetInt32("ParamsDiversSqlClientPhotoMAXSIZE"); }
        }

        public bool ForceEtiquette
        {
            get { return _IParamsValues.GetBool("ParamForceEtiquette"); }
        }

        public string EtiquetteDefault
        {
            get { return _IParamsValues.GetString("ParamEtiquetteDefault"); }
        }

        /// <summary>
        /// Same conversion as NoPaysDefaut, applied to the key ParamEtiquetteDefault that
        /// EtiquetteDefault also reads.
        /// </summary>
        public long? NoEtiquetteDefault
        {
            get
            {
                string data = _IParamsValues.GetString("ParamEtiquetteDefault");
                if (data != null && data != "")
                {
                    return (Convert.ToInt64(data));
                }
                return (null);
            }
        }

        public bool ForceTaxe
        {
            get { return _IParamsValues.GetBool("ParamForceTaxe"); }
        }

        public string TaxeDefault
        {
            get { return _IParamsValues.GetString("ParamTaxeDefault"); }
        }

        /// <summary>
        /// Same conversion as NoPaysDefaut, applied to the key ParamTaxeDefault that TaxeDefault
        /// also reads.
        /// </summary>
        public long? NoTaxeDefault
        {
            get
            {
                string data = _IParamsValues.GetString("ParamTaxeDefault");
                if (data != null && data != "")
                {
                    return (Convert.ToInt64(data));
                }
                return (null);
            }
        }

        /// <summary>
        /// Constant true, not read from the store.
        /// </summary>
        public bool RbRemise
        {
            get { return (true); }
        }

        /// <summary>
        /// Fixed constant built on each read, not read from the store.
        /// </summary>
        public DateTime DateDActivation
        {
            get { return (new DateTime(2000, 1, 1)); }
        }

        #region TarificationCategorieSetting

        /// <summary>
        /// UCategorie1 to UCategorie4 and UNiveau1 to UNiveau4 read ParamsClassUseCat1..4 and
        /// ParamsClassUseNiv1..4 as integers; the matching names come from ParamsClassNameCat1..4
        /// and ParamsClassNameNiv1..4.
        /// </summary>
        public int UCategorie1
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseCat1"); }
        }

        public int UCategorie2
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseCat2"); }
        }

        public int UCategorie3
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseCat3"); }
        }

        public int UCategorie4
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseCat4"); }
        }

        public int UNiveau1
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseNiv1"); }
        }

        public int UNiveau2
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseNiv2"); }
        }

        public int UNiveau3
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseNiv3"); }
        }

        public int UNiveau4
        {
            get { return _IParamsValues.GetInt32("ParamsClassUseNiv4"); }
        }

        /// <summary>
        /// The label text of each category comes from the store as is; no check ties it to the
        /// matching use flag.
        /// </summary>
        public string Categorie1
        {
            get { return _IParamsValues.GetString("ParamsClassNameCat1"); }
        }

        public string Categorie2
        {
            get { return _IParamsValues.GetString("ParamsClassNameCat2"); }
        }

        public string Categorie3
        {
            get { return _IParamsValues.GetString("ParamsClassNameCat3"); }
        }

        public string Categorie4
        {
            get { return _IParamsValues.GetString("ParamsClassNameCat4"); }
        }

        public string Niveau1
        {
            get { return _IParamsValues.GetString("ParamsClassNameNiv1"); }
        }

        public string Niveau2
        {
            get { return _IParamsValues.GetString("ParamsClassNameNiv2"); }
        }

        public string Niveau3
        {
            get { return _IParamsValues.GetString("ParamsClassNameNiv3"); }
        }

        public string Niveau4
        {
            get { return _IParamsValues.GetString("ParamsClassNameNiv4"); }
        }

        /// <summary>
        /// Constant 0, not read from the store, unlike the category and level flags above.
        /// </summary>
        public int USous_Famille
        {
            get { return (0); }
        }
        #endregion
        #region Option FACE

        /// <summary>
        /// Flags and decimal coefficients are read independently; no member here combines them, so
        /// a caller decides how local, general and depot coefficients interact.
        /// </summary>
        public bool ADispo
        {
            get { return _IParamsValues.GetBool("ADispo"); }
        }

        public bool OptionsCoefLocal
        {
            get { return _IParamsValues.GetBool("OptionsCoefLocal"); }
        }

        public bool OptionsCoefAll
        {
            get { return _IParamsValues.GetBool("OptionsCoefAll"); }
        }

        /// <summary>
        /// Decimal coefficients are returned raw, so zero or negative stored values reach the
        /// caller unchanged.
        /// </summary>
        public decimal OptionsCoefDepot
        {
            get { return _IParamsValues.GetDecimal("OptionsCoefDepot"); }
        }

        public decimal OptionsCoefMagasinGeneral
        {
            get { return _IParamsValues.GetDecimal("OptionsCoefMagasinGeneral"); }
        }

        public decimal OptionsCoefDepotGeneral
        {
            get { return _IParamsValues.GetDecimal("OptionsCoefDepotGeneral"); }
        }

        public decimal OptionsCoefMagasin
        {
            get { return _IParamsValues.GetDecimal("OptionsCoefMagasin"); }
        }

        public bool OptionsRRTParDepot
        {
            get { return _IParamsValues.GetBool("OptionsRRTParDepot"); }
        }
        #endregion

        /// <summary>
        /// Instance wrapper over the static builder; each call returns a new Arrondi, so callers
        /// may edit the result without affecting other callers.
        /// </summary>
        public Arrondi DefDefautArrondi()
        {
            return (DefautArrondi());
        }

        /// <summary>
        /// Builds a two-band rounding setup from scratch on each call; the indexed assignments
        /// below only work because both bands and their rules are added first, in this order.
        /// </summary>
        public static Arrondi DefautArrondi()
        {
            Arrondi def = new Arrondi();
            def.BorneArrondis.Add(new TemplateObjet.ParamsControl.TypeParametre.BorneArrondi());
            def.BorneArrondis.Add(new TemplateObjet.ParamsControl.TypeParametre.BorneArrondi());
            // Band 0 keeps the default lower bound of a new BorneArrondi, band 1 starts at 100.
            def.BorneArrondis[1].BorneInferieur = 100;
            def.BorneArrondis[0].TArrondi = TemplateObjet.ParamsControl.TypeParametre.BorneArrondi.TypeArrondi.PlusProche;
            def.BorneArrondis[1].TArrondi = TemplateObjet.ParamsControl.TypeParametre.BorneArrondi.TypeArrondi.PlusProche;
            // Each band gets two rule entries; band 0 keeps the default values of new ArrondireA
            // objects.
            def.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            def.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            def.BorneArrondis[1].ArrondireAs.Add(new ArrondireA());
            def.BorneArrondis[1].ArrondireAs.Add(new ArrondireA());
            // On band 1 both rules are marked Terminer, one with FinirPar 0 and one with FinirPar
            // 5, each at PositionVirgule 1.
            def.BorneArrondis[1].ArrondireAs[0].Terminer = true;
            def.BorneArrondis[1].ArrondireAs[1].Terminer = true;
            def.BorneArrondis[1].ArrondireAs[0].FinirPar = 0;
            def.BorneArrondis[1].ArrondireAs[1].FinirPar = 5;
            def.BorneArrondis[1].ArrondireAs[0].PositionVirgule = 1;
            def.BorneArrondis[1].ArrondireAs[1].PositionVirgule = 1;
            return (def);
        }


        /// <summary>
        /// Sale-screen options sharing the outer store; every property reads its own key on each
        /// access.
        /// </summary>
        public class TOptionVente
        {
            private IParamsValues _IParamsValues;
            public TOptionVente(IParamsValues IParamsValues)
            {
                _IParamsValues = IParamsValues;
            }

            /// <summary>
            /// The stored integer is cast to TypeAffichageVte without a range check, so an
            /// out-of-range integer still yields a value of that enum type.
            /// </summary>
            public TypeAffichageVte TypeAffichageVte
            {
                get { return (TypeAffichageVte)_IParamsValues.GetInt32("ParamsTypeAffichageVte"); }
            }

            /// <summary>
            /// The property name and key differ: it reads OptionsPromoEnsemble.
            /// </summary>
            public bool Promotion
            {
                get { return _IParamsValues.GetBool("OptionsPromoEnsemble"); }
            }

            /// <summary>The controller extension (RemoteRegulator) is called after each sale.</summary>
            public bool AppelControllerExtension
            {
                // Read on each access, so a changed store value applies from the next sale that
                // checks it.
                get { return _IParamsValues.GetBool("ParamsAppelControllerExtension"); }
            }

            /// <summary>Lines of the product help (GestionVteBis.AideArticle): stock per store, orders, order dates, sales.</summary>
            public bool ListeDesMagasin
            {
                get { return _IParamsValues.GetBool("ParamsAideListeDesMagasin"); }
            }

            /// <summary>
            /// LigneCommande, LigneDateCommande and LigneVente each read their own ParamsAide key,
            /// next to ListeDesMagasin.
            /// </summary>
            public bool LigneCommande
            {
                get { return _IParamsValues.GetBool("ParamsAideLigneCommande"); }
            }

            public bool LigneDateCommande
            {
                get { return _IParamsValues.GetBool("ParamsAideLigneDateCommande"); }
            }

            public bool LigneVente
            {
                get { return _IParamsValues.GetBool("ParamsAideLigneVente"); }
            }

            /// <summary>
            /// The percentage is read from ParamsP100Solde while the flag BP100Solde reads the
            /// separate key iParamsP100Solde, so the two can disagree; P100Remise and BP100Remise
            /// follow the same pairing.
            /// </summary>
            public int P100Solde
            {
                get { return _IParamsValues.GetInt32("ParamsP100Solde"); }
            }

            public bool BP100Solde
            {
                get { return _IParamsValues.GetBool("iParamsP100Solde"); }
            }

            public int P100Remise
            {
                get { return _IParamsValues.GetInt32("ParamsP100Remise"); }
            }

            public bool BP100Remise
            {
                get { return _IParamsValues.GetBool("iParamsP100Remise"); }
            }

            public bool TauxFlottant
            {
                get { return _IParamsValues.GetBool("ParamsTauxFlottant"); }
            }

            public bool DetaxeFlottant
            {
                get { return _IParamsValues.GetBool("ParamsdetaxeFlottant"); }
            }

            public bool DetaxeSup
            {
                get { return _IParamsValues.GetBool("ParamsdetaxeSup"); }
            }

            public bool GestionFondCaisse
            {
                get { return _IParamsValues.GetBool("ParamsGestionFondCaisse"); }
            }

            public bool IdentFondCaisse
            {
                get { return _IParamsValues.GetBool("ParamsIdentFondCaisse"); }
            }

            public bool DeviseSup
            {
                get { return _IParamsValues.GetBool("ParamsDeviseSup"); }
            }

            /// <summary>
            /// The four drawer flags read ParamsOuvrirLeTiroir plus an optional suffix (none, Fin,
            /// FC, ES); the payment list reads the RG suffix as a string.
            /// </summary>
            public bool OpenTiroir
            {
                get { return _IParamsValues.GetBool("ParamsOuvrirLeTiroir"); }
            }

            public bool OpenTiroirFin
            {
                get { return _IParamsValues.GetBool("ParamsOuvrirLeTiroirFin"); }
            }

            public bool OpenTiroirFC
            {
                get { return _IParamsValues.GetBool("ParamsOuvrirLeTiroirFC"); }
            }

            public bool OpenTiroirES
            {
                get { return _IParamsValues.GetBool("ParamsOuvrirLeTiroirES"); }
            }

            public string OpenTiroirListeReglement
            {
                get { return _IParamsValues.GetString("ParamsOuvrirLeTiroirRG"); }
            }

            /// <summary>
            /// Returned raw as a decimal; zero is passed through unchanged.
            /// </summary>
            public decimal SeuilRb
            {
                get { return _IParamsValues.GetDecimal("ParamsSeuilRb"); }
            }

            public int ErreurAveugle
            {
                get { return _IParamsValues.GetInt32("ParamsErreurAveugle"); }
            }

            /// <summary>
            /// ArrondiRemise and ArrondiSolde cast stored objects exactly as the outer Arrondi
            /// property does, so the store must hold Arrondi instances under these keys.
            /// </summary>
            public Arrondi ArrondiRemise
            {
                get { return ((Arrondi)_IParamsValues.GetValue("ParamsArrondiRemise")); }
            }

            public Arrondi ArrondiSolde
            {
                get { return ((Arrondi)_IParamsValues.GetValue("ParamsArrondiSolde")); }
            }

            /// <summary>
            /// The five message texts for PDF outputs are read as plain strings with no fallback
            /// when empty.
            /// </summary>
            public string ParamsMessageTicketPDF
            {
                get { return _IParamsValues.GetString("ParamsMessageTicketPDF"); }
            }

            public string ParamsMessageTicketServicePDF
            {
                get { return _IParamsValues.GetString("ParamsMessageTicketServicePDF"); }
            }

            public string ParamsMessageFacturePDF
            {
                get { return _IParamsValues.GetString("ParamsMessageFacturePDF"); }
            }

            public string ParamsMessageCartePrePPDF
            {
                get { return _IParamsValues.GetString("ParamsMessageCartePrePPDF"); }
            }

            public string ParamsMessageBonPDF
            {
                get { return _IParamsValues.GetString("ParamsMessageBonPDF"); }
            }

            /// <summary>
            /// Fills a new OptionsBon from one key family per voucher type: the family name plus
            /// the suffixes Textdebut, Textfin, Jour, Support and Titre.
            /// </summary>
            public OptionsBon SelectParamBon(TType_Bon Type_Bon)
            {
                // A new object per call, so edits by the caller do not touch the store; a type
                // without a case below returns this object with its default field values.
                OptionsBon OptionsBon = new OptionsBon();
                switch (Type_Bon)
                {
                    case TType_Bon.ChequeCadeaux:
                        OptionsBon.TextDebutTicket =
                            _IParamsValues.GetString("ParamsChequecadeauTextdebut");
                        OptionsBon.TextFinTicket = _IParamsValues.GetString("ParamsChequecadeauTextfin");
                        OptionsBon.NombreJours = _IParamsValues.GetInt32("ParamsChequecadeauJour");
                        // Support is cast from the stored object, so the store must hold a value
                        // of the OptionsBon.TSupport type under this key.
                        OptionsBon.Support =
                            (OptionsBon.TSupport)
                                _IParamsValues.GetValue("ParamsChequecadeauSupport");
                        OptionsBon.Titre = _IParamsValues.GetString("ParamsChequecadeauTitre");
                        break;
                    case TType_Bon.Avoir:
                        OptionsBon.TextDebutTicket =
                            _IParamsValues.GetString("ParamsAvoirsTextdebut");
                        OptionsBon.TextFinTicket = _IParamsValues.GetString("ParamsAvoirsTextfin");
                        OptionsBon.NombreJours = _IParamsValues.GetInt32("ParamsAvoirsJour");
                        OptionsBon.Support =
                            (OptionsBon.TSupport)
                                _IParamsValues.GetValue("ParamsAvoirsSupport");
                        OptionsBon.Titre = _IParamsValues.GetString("ParamsAvoirsTitre");
                        break;
                    case TType_Bon.Arrhes:
                        OptionsBon.TextDebutTicket = _IParamsValues.GetString("ParamsArrhesTextdebut");
                        OptionsBon.TextFinTicket = _IParamsValues.GetString("ParamsArrhesTextfin");
                        OptionsBon.NombreJours = _IParamsValues.GetInt32("ParamsArrhesJour");
                        OptionsBon.Support =
                            (OptionsBon.TSupport)
                                _IParamsValues.GetValue("ParamsArrhesSupport");
                        OptionsBon.Titre = _IParamsValues.GetString("ParamsArrhesTitre");
                        break;
                    case TType_Bon.Acompte:
                        OptionsBon.TextDebutTicket =
                            _IParamsValues.GetString("ParamsAcomptesTextdebut");
                        OptionsBon.TextFinTicket = _IParamsValues.GetString("ParamsAcomptesTextfin");
                        OptionsBon.NombreJours = _IParamsValues.GetInt32("ParamsAcomptesJour");
                        OptionsBon.Support =
                            (OptionsBon.TSupport)
                                _IParamsValues.GetValue("ParamsAcomptesSupport");
                        OptionsBon.Titre = _IParamsValues.GetString("ParamsAcomptesTitre");
                        break;
                    case TType_Bon.BonCadeaux:
                        OptionsBon.TextDebutTicket =
                            _IParamsValues.GetString("ParamsBonscadeauxTextdebut");
                        OptionsBon.TextFinTicket =
                            _IParamsValues.GetString("ParamsBonscadeauxTextfin");
                        OptionsBon.NombreJours = _IParamsValues.GetInt32("ParamsBonscadeauxJour");
                        OptionsBon.Support =
                            (OptionsBon.TSupport)
                                _IParamsValues.GetValue("ParamsBonscadeauxSupport");
                        OptionsBon.Titre = _IParamsValues.GetString("ParamsBonscadeauxTitre");
                        break;
                }
                return OptionsBon;
            }

            // Sale-screen options of 031 Ventes (till, keypads, end of day reports), under "ParamsVente" + name.
            public bool AutoCaissier { get { return _IParamsValues.GetBool("ParamsVenteAutoCaissier"); } }
            public bool AutoFT { get { return _IParamsValues.GetBool("ParamsVenteAutoFT"); } }
            public bool AutoVendeur { get { return _IParamsValues.GetBool("ParamsVenteAutoVendeur"); } }
            public bool Bons { get { return _IParamsValues.GetBool("ParamsVenteBons"); } }
            public bool ClientBrouillard { get { return _IParamsValues.GetBool("ParamsVenteClientBrouillard"); } }
            public bool DesactiverLeChangementDeDebitEnAttente { get { return _IParamsValues.GetBool("ParamsVenteDesactiverLeChangementDeDebitEnAttente"); } }
            public bool DetailVendeur { get { return _IParamsValues.GetBool("ParamsVenteDetailVendeur"); } }
            public bool Detailcaisse { get { return _IParamsValues.GetBool("ParamsVenteDetailcaisse"); } }
            public bool DocComptable { get { return _IParamsValues.GetBool("ParamsVenteDocComptable"); } }
            public bool EmpecherChangementDeDebitEnAttente { get { return _IParamsValues.GetBool("ParamsVenteEmpecherChangementDeDebitEnAttente"); } }
            public bool ForceLaSaisieDUnClient { get { return _IParamsValues.GetBool("ParamsVenteForceLaSaisieDUnClient"); } }
            public bool ForceSaisieLocalisation { get { return _IParamsValues.GetBool("ParamsVenteForceSaisieLocalisation"); } }
            public bool Localisation { get { return _IParamsValues.GetBool("ParamsVenteLocalisation"); } }
            public bool OpenClavier { get { return _IParamsValues.GetBool("ParamsVenteOpenClavier"); } }
            public bool RefuserLesArticleInexistant { get { return _IParamsValues.GetBool("ParamsVenteRefuserLesArticleInexistant"); } }
            public bool RemiseEs { get { return _IParamsValues.GetBool("ParamsVenteRemiseEs"); } }
            public bool SortieBanque { get { return _IParamsValues.GetBool("ParamsVenteSortieBanque"); } }
            public bool SortieBouillard { get { return _IParamsValues.GetBool("ParamsVenteSortieBouillard"); } }
            public bool SortieFeuilleJournee { get { return _IParamsValues.GetBool("ParamsVenteSortieFeuilleJournee"); } }
            public bool SortieZ { get { return _IParamsValues.GetBool("ParamsVenteSortieZ"); } }
            public bool ZA4 { get { return _IParamsValues.GetBool("ParamsVenteZA4"); } }
            /// <summary>
            /// EnAveugle, TactileBas, TactileDroite and ValiderLeCodeDebit are the writable sale
            /// options; each setter stores under the same key its getter reads.
            /// </summary>
            public bool EnAveugle { get { return _IParamsValues.GetBool("ParamsVenteEnAveugle"); } set { _IParamsValues.SetValue("ParamsVenteEnAveugle", value); } }
            public bool TactileBas { get { return _IParamsValues.GetBool("ParamsVenteTactileBas"); } set { _IParamsValues.SetValue("ParamsVenteTactileBas", value); } }
            public bool TactileDroite { get { return _IParamsValues.GetBool("ParamsVenteTactileDroite"); } set { _IParamsValues.SetValue("ParamsVenteTactileDroite", value); } }
            public bool ValiderLeCodeDebit { get { return _IParamsValues.GetBool("ParamsVenteValiderLeCodeDebit"); } set { _IParamsValues.SetValue("ParamsVenteValiderLeCodeDebit", value); } }
            /// <summary>
            /// The three No_ options are read as strings with no numeric conversion.
            /// </summary>
            public string No_Caissier { get { return _IParamsValues.GetString("ParamsVenteNo_Caissier"); } }
            public string No_TactileBas { get { return _IParamsValues.GetString("ParamsVenteNo_TactileBas"); } }
            public string No_TactileDroite { get { return _IParamsValues.GetString("ParamsVenteNo_TactileDroite"); } }
            public string TaxeVenteDefaut { get { return _IParamsValues.GetString("ParamsVenteTaxeVenteDefaut"); } }
        }

        /// <summary>
        /// Barcode checks read four separate flags from the shared store.
        /// </summary>
        public class TParamCodeBarres
        {
            private IParamsValues _IParamsValues;
            public TParamCodeBarres(IParamsValues IParamsValues)
            {
                _IParamsValues = IParamsValues;
            }

            public bool VerifeCle
            {
                get { return _IParamsValues.GetBool("ParamsVerifeCle"); }
            }

            public bool VerifeAlpha
            {
                get { return _IParamsValues.GetBool("ParamsVerifeAlpha"); }
            }

            public bool Partiel
            {
                get { return _IParamsValues.GetBool("ParamsCodeBarresparciel"); }
            }

            /// <summary>
            /// The key is written in lowercase, unlike the other keys in this group; the lookup
            /// uses this exact string.
            /// </summary>
            public bool PrologBase
            {
                get { return _IParamsValues.GetBool("paramscodebarresprologbase"); }
            }
        }

        /// <summary>
        /// Customer defaults sharing the outer store, with the same null-on-empty conversion as the
        /// outer default identifiers.
        /// </summary>
        public class TOptionClient
        {
            private IParamsValues _IParamsValues;
            public TOptionClient(IParamsValues IParamsValues)
            {
                _IParamsValues = IParamsValues;
            }

            public string CarteDefaut
            {
                get { return _IParamsValues.GetString("ParamsCarteDefaut"); }

            }

            /// <summary>
            /// Empty or null gives null; "17" gives 17; non-numeric text makes Convert.ToInt64
            /// throw a FormatException.
            /// </summary>
            public long? NoCarteDefaut
            {
                get
                {
                    string data = _IParamsValues.GetString("ParamsCarteDefaut");
                    if (data != null && data != "")
                    {
                        return (Convert.ToInt64(data));
                    }
                    return (null);
                }
            }

            public string IdentDefaut
            {
                get { return _IParamsValues.GetString("IdentDefaut"); }
            }

            /// <summary>
            /// The store object is cast directly to Sexe, so the value stored under SexeDefaut must
            /// be of that type.
            /// </summary>
            public Sexe SexeDefaut
            {
                get { return (Sexe)_IParamsValues.GetValue("SexeDefaut"); }
            }

            /// <summary>
            /// Reads the same ParamsTypeMembre key as the outer TypeMembre property, here cast from
            /// the stored object instead of read as an integer.
            /// </summary>
            public TypeMembre TypeMembre
            {
                get { return (TypeMembre)_IParamsValues.GetValue("ParamsTypeMembre"); }
            }

            /// <summary>
            /// The property name and key differ: it reads TypeCompteDefaut.
            /// </summary>
            public TypeCompte TypeCompte
            {
                get { return (TypeCompte)_IParamsValues.GetValue("TypeCompteDefaut"); }
            }

            /// <summary>
            /// The property name and key differ: it reads TypeCodeBarre.
            /// </summary>
            public string TypeCode
            {
                get { return _IParamsValues.GetString("TypeCodeBarre"); }
            }

            public bool SaisieCodeBarre
            {
                get { return _IParamsValues.GetBool("SaisieCodeBarre"); }
            }

            public bool ForceCpVille
            {
                get { return _IParamsValues.GetBool("ForceCpVille"); }
            }
        }

        /// <summary>
        /// Theme colours and fonts; every colour is passed through Drawsplus.AlphaToSolidColor
        /// before being returned.
        /// </summary>
        public class parTheme
        {
            private IParamsValues _IParamsValues;

            public parTheme(IParamsValues IParamsValues)
            {
                _IParamsValues = IParamsValues;
            }

            /// <summary>
            /// Static caches shared by every parTheme instance, each filled on the first call of
            /// its getter and then kept for the life of the process.
            /// </summary>
            private static Font FontDefault;
            private static Font FontDefaultG;
            private static Font FontDefaultH;

            /// <summary>
            /// The font is parsed from "family, size" text through the Font type converter with the
            /// invariant culture, so the decimal point in 9.75 is read the same whatever the UI
            /// culture.
            /// </summary>
            public static Font GetFontDefault()
            {
                if (FontDefault == null)
                {
                    FontDefault =
                        (Font)
                            TypeDescriptor.GetConverter(typeof(Font))
                                .ConvertFromString(null, CultureInfo.InvariantCulture, @"Segoe UI, 9.75pt");
                }
                // The same Font instance is returned on every call, so a caller that disposes it
                // affects every later user.
                return (FontDefault);

            }

            /// <summary>
            /// Same lazy pattern as GetFontDefault, with its own cache field and a larger size.
            /// </summary>
            public static Font GetFontDefaulGrandTaille()
            {
                if (FontDefaultG == null)
                {
                    FontDefaultG =
                        (Font)
                            TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null,
                                CultureInfo.InvariantCulture,
                                @"Segoe UI, 11.25pt");

                }
                return (FontDefaultG);

            }

            /// <summary>
            /// Same lazy pattern, for a separate family and size held in its own cache field.
            /// </summary>
            public static Font GetFontDefaultHistoric()
            {
                if (FontDefaultH == null)
                {
                    FontDefaultH =
                        (Font)
                            TypeDescriptor.GetConverter(typeof(Font))
                                .ConvertFromString(null, CultureInfo.InvariantCulture,
                                    @"Segoe UI Historic, 8.25pt");
                }
                return (FontDefaultH);

            }

            public Color ParamsCouleurLigne1
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurLigne1"))); }
            }

            /// <summary>
            /// The boolean selecting alternate line colours is read on its own; the two line
            /// colours are returned regardless of it.
            /// </summary>
            public bool ParamsUneligneSur2
            {
                get { return _IParamsValues.GetBool("ParamsUneligneSur2"); }
            }

            public Color ParamsCouleurLigne2
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurLigne2"))); }

            }

            public Color ParamsCouleurText
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurText"))); }

            }

            public Color ParamsCouleurTextTotal
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurTextTotal"))); }
            }

            public Color ParamsCouleurfond1
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurfond1"))); }

            }

            /// <summary>
            /// Constant false, not read from the store; ParamsThemeXp is likewise a fixed true.
            /// </summary>
            public bool ParamsDegrade
            {
                get { return (false); }
            }

            public Color ParamsCouleurfond2
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurfond2"))); }

            }

            public Color ParamsCouleurSelect
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurSelect"))); }

            }

            public Color ParamsCouleurGrille
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurGrille"))); }

            }

            public Color ParamsCouleurEcriture
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurEcriture"))); }

            }

            public Color ParamsCouleurSaisie
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurSaisie"))); }

            }

            public Color ParamsCouleurTextMenu
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurTextMenu"))); }

            }

            public Color ParamsCouleurSelecteMenu
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurSelecteMenu"))); }
            }

            /// <summary>
            /// Read from the store, unlike the constant ParamsDegrade and ParamsThemeXp.
            /// </summary>
            public bool ParamsBar
            {
                get { return _IParamsValues.GetBool("ParamsBar"); }
            }

            public bool ParamsThemeXp
            {
                get { return (true); }
            }

            public Color ParamsCouleurBarMenu
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurBarMenu"))); }

            }

            public Color ParamsCouleurFondMenu
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurFondMenu"))); }

            }

            public Color ParamsCouleurSeparateur1
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurSeparateur1"))); }
            }

            public Color ParamsCouleurSeparateur2
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurSeparateur2"))); }
            }

            public Color ParamsCouleurFondTotal
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurFondTotal"))); }

            }

            public Color ParamsCouleurImportant1
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurImportant1"))); }

            }

            public Color ParamsCouleurImportant2
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurImportant2"))); }
            }

            public Color ParamsCouleurImportant3
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurImportant3"))); }
            }

            /// <summary>
            /// These fonts come from the store through GetFont and are separate from the static
            /// default fonts above.
            /// </summary>
            public Font ParamsFontEntete
            {
                get { return _IParamsValues.GetFont("ParamsFontEntete"); }
            }

            public Font ParamsFontLigne
            {
                get { return _IParamsValues.GetFont("ParamsFontLigne"); }
            }

            public Font ParamsFontMenu
            {
                get { return _IParamsValues.GetFont("ParamsFontMenu"); }
            }

            public Font ParamsFontFenetre
            {
                get { return _IParamsValues.GetFont("ParamsFontFenetre"); }
            }

            /// <summary>
            /// Maps a stored percentage to a 0..255 opacity as 255 - 2.55 × p, truncated to int: p
            /// = 0 gives 255, p = 40 gives 153, p = 50 gives 127 (127.5 truncated), p = 100 gives
            /// 0; no range check is made, so values above 100 give negative results.
            /// </summary>
            public double ParamsTransparencyUserAlert
            {
                get
                {
                    return
                        ((int)
                            (255 -
                             2.55f *
                             (Convert.ToDouble(_IParamsValues.GetDecimal("ParamsUserAlertTransparency")))));

                }
            }

            /// <summary>
            /// The back and title colours of the user alert come from the ParamsUserAlert keys,
            /// flattened like the other theme colours.
            /// </summary>
            public Color ParamsCouleurUserAlertTBack
            {
                get
                {
                    return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsUserAlertBackColor")));

                }
            }

            public Color ParamsCouleurUserAlertTitle
            {
                get
                {
                    return
                        (Drawsplus.AlphaToSolidColor(
                            _IParamsValues.GetColor("ParamsUserAlertTitleForeColor")));

                }
            }

            /// <summary>
            /// The graph colour properties read keys without the Graph part of their names, for
            /// example ParamsCouleurBackground.
            /// </summary>
            public Color ParamsCouleurGraphBackground
            {
                get
                {
                    return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurBackground")));
                }
            }

            public Color ParamsCouleurGraphBase
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurBase"))); }
            }

            public Color ParamsCouleurGraphNiveauZero
            {
                get
                {
                    return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurNiveauZero")));
                }

            }

            public Color ParamsCouleurGraphPans
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurPans"))); }
            }

            /// <summary>
            /// The HTML title, alert and border colours each read their own ParamsCouleur...Html
            /// key.
            /// </summary>
            public Color ParamsCouleurFondTitreHtml
            {
                get
                {
                    return
                        (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurFondTitreHtml")));
                }
            }

            public Color ParamsCouleurEcritureTitreHtml
            {
                get
                {
                    return
                        (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurEcritureTitreHtml")));
                }
            }

            public Color ParamsCouleurAlert1Html
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurAlert1Html"))); }
            }

            public Color ParamsCouleurAlert2Html
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurAlert2Html"))); }
            }

            public Color ParamsCouleurAlert3Html
            {
                get { return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurAlert3Html"))); }
            }

            public Color ParamsCouleurBordureHtml
            {
                get
                {
                    return (Drawsplus.AlphaToSolidColor(_IParamsValues.GetColor("ParamsCouleurBordureHtml")));
                }
            }
        }

        /// <summary>
        /// Twelve chart colours read from the keys color0 to color11, each flattened to an opaque
        /// colour by the static method below.
        /// </summary>
        public class parGraphs
        {
            /// <summary>
            /// Blends a translucent colour over white: with a = A / 255, each channel becomes 255 ×
            /// (1 - a) + channel × a, truncated toward zero, and the result is fully opaque.
            /// </summary>
            public static Color AlphaToSolidColor(Color Alpha)
            {
                // Opaque colours skip the blend and come back unchanged.
                if (Alpha.A == 255)
                {
                    return (Alpha);
                }
                // Example: A = 102 gives a = 0.4, so R = 200 becomes about 153 + 80 = 233 before
                // truncation; A = 0 turns any colour into white.
                double A = Alpha.A / 255.0;
                int R, B, G;
                R = (int)((255 * (1 - A)) + Alpha.R * A);
                B = (int)((255 * (1 - A)) + Alpha.B * A);
                G = (int)((255 * (1 - A)) + Alpha.G * A);
                // R, B and G are computed in that order but passed to FromArgb in the R, G, B
                // order it expects.
                return (Color.FromArgb(255, R, G, B));
            }

            private IParamsValues _IParamsValues;
            public parGraphs(IParamsValues IParamsValues)
            {
                _IParamsValues = IParamsValues;
            }

            /// <summary>
            /// Colors0 to Colors11 differ only in the key index; each read goes through the store
            /// and the blend again.
            /// </summary>
            public Color Colors0
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color0"))); }
            }

            public Color Colors1
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color1"))); }
            }

            public Color Colors2
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color2"))); }
            }

            public Color Colors3
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color3"))); }
            }

            public Color Colors4
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color4"))); }
            }

            public Color Colors5
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color5"))); }
            }

            public Color Colors6
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color6"))); }
            }

            public Color Colors7
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color7"))); }
            }

            public Color Colors8
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color8"))); }
            }

            public Color Colors9
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color9"))); }
            }

            public Color Colors10
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color10"))); }
            }

            public Color Colors11
            {
                get { return (AlphaToSolidColor(_IParamsValues.GetColor("color11"))); }
            }
        }
    }
}
