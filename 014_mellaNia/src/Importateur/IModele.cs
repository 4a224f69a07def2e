/*
 * Turns catalogue lines into models, criteria, barcodes, size grids, articles and photos, in two
 * phases. Import runs once per line. It merges lines into StuctureModele entries keyed by a
 * composite model key and pools their size labels into StuctureGrille entries keyed by a grid key.
 * Enregistrement runs after the last line: it resolves sub-families and size groups, checks
 * references, and passes each model to RechercheExistant. RechercheExistant compares the model
 * with the database through _ControleModification, _ControlGencod and _CalculPhoto, then calls
 * CreationModele, which picks or completes a grid with GestionTaille and saves in one transaction.
 * Init must run first to clear the model dictionary; Fin sends the pending mapping instructions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Text.RegularExpressions;

using System.Data;
using System.Data.Common;

using System.Net;
using System.Drawing;

using System.Xml.Schema;

using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using DalvaFen;
using DalvaFen.Constantes;
using System.Data.SqlTypes;

using RepGestionBase.Replication;

using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

using mellaNia.Common;

namespace mellaNia.Importateur
{
    public class IModele : Utilitaire.Extracteur
    {
        /// <summary>
        /// Pools, for one grid key, every distinct size label seen on any line that maps to that
        /// key, plus the raw RFS text and label taken from the first such line. Count is the number
        /// of lines that hit the key. no_rfs and groupeclassification are filled during
        /// Enregistrement, and CreationModele reads Tailles as the full size list for
        /// GestionTaille.
        /// </summary>
        public class StuctureGrille
        {
            public string clegrille = "";
            public string RFS_Original = "";
            public string groupeclassification = "";
            public string LibelleRFS = "";
            public int Count = 0;
            public List<string> Tailles = new List<string>();
            public long? no_rfs = null;

            /// <summary>
            /// Labels are trimmed and lower-cased before the duplicate test, so "M ", "m" and "M"
            /// all count as one size. Blank labels are dropped. The list keeps first-seen order,
            /// which is the order later passed to grid matching.
            /// </summary>
            public void AddTaille(string libtaille)
            {
                libtaille = libtaille.ToLower().Trim();
                if (libtaille != "" && !Tailles.Contains(libtaille))
                    Tailles.Add(libtaille);
            }
        }

        /// <summary>
        /// Holds a grid number and its size labels, and scores how well a requested size list fits
        /// them. Add merges labels, and Compare turns the overlap into a ratio between 0 and 1.
        /// </summary>
        public class groupegrilles
        {
            public string No_Grille_Taille = "";
            public List<string> Tailles = new List<string>();

            /// <summary>
            /// Returns 0 when the request and this grid disagree on IsPaire. Otherwise it returns
            /// the share of requested sizes found in this grid. For example, the request
            /// {38,40,42,44} and the grid {36,38,40} are both IsPaire, 38 and 40 match, and the
            /// score is 2/4 = 0.5. With an empty request the division is 0f/0f, which gives NaN in
            /// float arithmetic.
            /// </summary>
            public float Compare( List<string> tailles)
    {
int cpt = 0;
bool pairedem = IsPaire(tailles);
bool pairegrille = IsPaire(Tailles);
if (pairedem != pairegrille)
{
    return 0.0f;
}
        foreach(string t in tailles)
        {
            if (Tailles.Contains(t))
            {
                ++cpt;
            }
        }
        return ((float)cpt)/((float)tailles.Count);
    }

    /// <summary>
    /// A one-element list is never IsPaire. Any odd integer label returns false at once, and a
    /// second non-integer label also returns false. Everything else returns true: {"36","38","u"}
    /// is true, while {"36","37"} and {"s","m"} are both false. An empty list is true, because the
    /// loop never runs.
    /// </summary>
    bool IsPaire(List<string> tailles)
    {
        int cptNotEntier = 0;
        if (tailles.Count() == 1)
	    {
            return false;
	    }

        foreach(string taille in tailles)
        {
            if (FormatString.IsEntier(taille))
            {
              if ((Convert.ToInt32(taille) & 1) == 1)
              return false;
              continue;
            }

            ++cptNotEntier;
            if (cptNotEntier > 1)
                return false;
        }
        return true;
    }

            /// <summary>
            /// Appends only the labels not already present, so calling it repeatedly builds a union
            /// in first-seen order.
            /// </summary>
            public void Add(List<string> tailles)
            {
                foreach(string t in tailles)
                {
                    if (!Tailles.Contains(t))
                        Tailles.Add(t);
                }
            }
    }

        /// <summary>
        /// Holds one model as assembled from one or more lines: the header fields, the numbers it
        /// resolves to, and its sizes keyed by barcode. The No_* strings hold database numbers as
        /// text. "" means not yet resolved, and "%nil%" is tested for the photo sequence and the
        /// parcel grid. The plain text fields (Marque, Categorie1, Saison and the rest) keep the
        /// source codes, for later lookups and error messages.
        /// </summary>
        public class StuctureModele
        {
            public string clegrille = "";
            public string Code_Modele = "";
            public string LibelleModele = "";
            public string No_Sous_Famille = "";
            public string No_Ref_Sous_Famille = "";
            public long?  NoPays = null;
            public string CodeDouane = "";
            public string Pays = "";
            public string No_Marque = "";
            public string No_Categorie1 = "";
            public string No_Categorie2 = "";
            public string No_Categorie3 = "";
            public string No_Categorie4 = "";
            public string No_Saison = "";
            public string No_Collection = "";
            public string No_Magasin = "";

            public string LibelleCritere = "";
            public string TagCritere = "";

            public string ZoneModele = "";
            public string ZoneCritmod = "";

            public string N1 = "";
            public string N2 = "";
            public string N3 = "";
            public string N4 = "";
            public long? No_Niveau1 = null;
            public long? No_Niveau2 = null;
            public long? No_Niveau3 = null;
            public long? No_Niveau4 = null;
            public decimal Ecotaxe = 0m;

            public string Sous_Famille = "";
            public string Marque = "";
            public string Categorie1 = "";
            public string Categorie2 = "";
            public string Categorie3 = "";
            public string Categorie4 = "";
            public string Saison = "";
            public string Collection = "";
            public string Magasin = "";

            /// <summary>
            /// Keyed by the primary barcode. When the barcode field is inactive and RechercheModele
            /// is on, Import keys it by size label instead, so each size then appears once.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();

            public string No_Modele = "";
            public string No_CritMod = "";

/// <summary>
/// Set only by _ControleModification when ForceModele is on and a stored value differs from the
/// imported one. CreationModele receives the combined result as its ModifModele argument.
/// </summary>
public bool ModifModele = false;
public bool ModifCritmod = false;
/// <summary>
/// True when the criteria carries different prices per size. It is read from the stored critmod,
/// and CreationModele raises it when two consecutive sizes differ in any price.
/// </summary>
public bool Pm = false;

            public string No_Grille_Taille = "";

/// <summary>
/// Set by _ControlGencod when every barcode already matches the database, and again in the commit
/// callback of CreationModele. In graphic mode, Enregistrement removes every model whose flag is
/// set from DicListeModele.
/// </summary>
public bool DejaImporter = false;

/// <summary>
/// _CalculPhoto builds photos only while this is "%nil%" or "". A stored sequence number loaded by
/// _ControleModification therefore suppresses any new photo work.
/// </summary>
public string No_SequencePhoto = "%nil%";
public string CheminDeLaPhoto = "";
/// <summary>
/// Filled once by _CalculPhoto in list order. The list index is compared with the stored sequence
/// index to detect photo changes.
/// </summary>
internal List<_Photo> Photos = new List<_Photo>();


/// <summary>
/// NomGrilleCollis is the source label of the parcel grid. No_ColisGrille holds the resolved
/// number, or "%nil%" when there is none or the stored value is null.
/// </summary>
public string NomGrilleCollis = "";
public string No_ColisGrille = "";

/// <summary>
/// Defaults to true and is overwritten only when the Vrac field is active, or from the database
/// when ForceModele is off.
/// </summary>
public bool Vrac = true;
/// <summary>
/// These strings go through Convert.ToInt32 in CreationModele. A blank value skips its setter, and
/// the three dimensions are written only when all three are non-blank.
/// </summary>
public string Indices = "";
public string Poids = "";
public string Longueurs = "";
public string Largeurs = "";
public string Hauteurs= "";

public string RFS_Original = "";
public string LibelleRFS = "";

public bool ModifPhoto = false;

/// <summary>
/// MCodeReg goes to SetModeleCodeRef on the model and CCodeReg to CodeRef on the critmod; both stay
/// null unless their fields are active.
/// </summary>
public int? MCodeReg = null;
public int? CCodeReg = null;
        }

        /// <summary>
        /// One loaded photo: the local file path, the re-encoded bytes, and the hexadecimal MD5 of
        /// those bytes. The MD5 and the byte length are compared against the stored photo rows.
        /// </summary>
        internal class _Photo
        {
            public string NamePhoto = "";
            public byte[] PhotoBytes = null;
            public string Md5 = "";
        }

        

        /// <summary>
        /// JSON contract for the photo web lookup, read with DataContractJsonSerializer in
        /// _CalculPhoto. With IsRequired false, a missing member leaves its field null instead of
        /// failing, and only result is read.
        /// </summary>
        [DataContract]
        public class RecherPhotoWeb
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String cTime;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String ErrMsg;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String error;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String numResults;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public Result result = new Result();
        }

        /// <summary>
        /// The JSON object uses the keys "1" to "9", which the Name settings map onto P1 to P9. A
        /// response can therefore contribute at most nine photos, and a missing key stays null and
        /// is skipped by AddPhoto.
        /// </summary>
        [DataContract]
        public class Result
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "1")]
            public PhotoWeb P1;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "2")]
            public PhotoWeb P2;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "3")]
            public PhotoWeb P3;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "4")]
            public PhotoWeb P4;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "5")]
            public PhotoWeb P5;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "6")]
            public PhotoWeb P6;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "7")]
            public PhotoWeb P7;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "8")]
            public PhotoWeb P8;
            [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "9")]
            public PhotoWeb P9;
        }

        [DataContract]
        public class PhotoWeb
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String ID;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String dateCreated;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String str_mandant;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String gtin;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String cc_gtin;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_cache;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_cache_detail;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_cache_list;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_cache_info;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_preview;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public String img_preview_zoom;

        }

        /// <summary>
        /// Per-barcode size data. Prices arrive already divided by 100 when TypeDePrix is on, and
        /// Pv and PvHT are copied into each other when only one of them is non-zero. The
        /// availability types and dates are passed to MetierDisponibilite in DispoModele.
        /// </summary>
        public class structureTaille
        {
            public string Taille = "";
            public string Gencod = "";
            public string GencodBis = "";
            public decimal PCF = 0.0m;
            public decimal PA_Reel = 0.0m;
            public decimal Pv = 0.0m;
            public decimal PvHT = 0.0m;
            public decimal PARevient = 0.0m;
            public int StockA = 0;
            public int StockFourn = 0;
            public MetierDisponibilite.TypeDispo TypeDispo = MetierDisponibilite.TypeDispo.Non_Defini;
            public MetierDisponibilite.TypeDispo TypeDispoPack = MetierDisponibilite.TypeDispo.Non_Defini;
            public DateTime? DateDispo = null;
            public DateTime? DateDispoPack = null;
            public DateTime? DateMEP = null;
            public bool VracTaille = true;
        }

        /// <summary>
        /// One size row of a grid as built by GetGrilles: display order, libtaille number, trimmed
        /// lower-case label and the grid label. CreationModele uses No_LibTaille to find the size
        /// in the model.
        /// </summary>
        class _ITaille
        {
            public int Ordre = 0;
            public string No_LibTaille = "";
            public string Libelle = "";
            public string LibelleGrille = "";
        }

        /// <summary>
        /// Returns the internal dictionary itself, so callers see the removals Enregistrement makes
        /// in graphic mode.
        /// </summary>
        public Dictionary<string, StuctureModele> DicListeModele { get { return _DicListeModele; } }

        /// <summary>
        /// Country cache keyed by the lower-cased source text, holding the number and the
        /// unaccented name. Only hits are stored, so an unknown country is queried again on every
        /// line that carries it.
        /// </summary>
        private Dictionary<string, (long, string)> _DicPays = new Dictionary<string, (long, string)>();
        /// <summary>
        /// These caches are passed on every line to MetierCollection.AutoCreateCollection and
        /// MetierCategorie.AutoLibelle, so the same dictionaries serve the whole file for each
        /// collection, category and level.
        /// </summary>
        private Dictionary<string, long?> _CacheCollection = new Dictionary<string, long?>();
        private Dictionary<string, string> _CacheCategorie1 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheCategorie2 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheCategorie3 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheCategorie4 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheNiveau1 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheNiveau2 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheNiveau3 = new Dictionary<string, string>();
        private Dictionary<string, string> _CacheNiveau4 = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the cle built in Import. The first line with a given key supplies the header
        /// fields, and later lines only add sizes.
        /// </summary>
        private Dictionary<string, StuctureModele> _DicListeModele = new Dictionary<string, StuctureModele>();

        /// <summary>
        /// Keyed by clegrille. Several models can share one entry when they share a model code and,
        /// depending on the Crontrole options, the same brand, category and RFS texts. Their sizes
        /// are then pooled into one grid.
        /// </summary>
        private Dictionary<string, StuctureGrille> _DicGrille = new Dictionary<string, StuctureGrille>();
        /// <summary>
        /// Maps a size group to the grid label extracted from the RFS label. The first value stored
        /// for a group is kept, and GetNomGrille uses it to name new grids.
        /// </summary>
        private Dictionary<string, string> _DiclibelleGrille = new Dictionary<string, string>();

        /// <summary>
        /// Fallback season and brand numbers, used when the season or brand field is inactive.
        /// </summary>
        private string _No_Saison = "";
        private string _No_Marque = "";

        /// <summary>
        /// Stores used when a line has no store of its own. _ControlGencod also expects each
        /// barcode to appear once per store in this list.
        /// </summary>
        private List<string> _ListMagasin;

        /// <summary>
        /// Appended to generated grid names and post-incremented, so names built within the same
        /// second still differ.
        /// </summary>
        private int _CptNomTaille;

        /// <summary>
        /// Candidate grids per size group, loaded on first use. It is cleared every time a grid is
        /// completed or created, so the next lookup reloads the changed grids.
        /// </summary>
        private Dictionary<string, List<MetierGrilleTaille>> DicGroupMetierGT = new Dictionary<string, List<MetierGrilleTaille>>();

        /// <summary>
        /// These flags are passed by ref to _CalculNo together with the matching error list and
        /// query.
        /// </summary>
        public bool OpenSous_Famille { get { return _OpenSous_Famille; } set { _OpenSous_Famille = value; } }
        public bool OpenCollection { get { return _OpenCollection; } set { _OpenCollection = value; } }
        public bool OpenMagasin { get { return _OpenMagasin; } set { _OpenMagasin = value; } }
        public bool OpenSaison { get { return _OpenSaison; } set { _OpenSaison = value; } }
        public bool OpenMarque { get { return _OpenMarque; } set { _OpenMarque = value; } }
        public bool OpenCategorie1 { get { return _OpenCategorie1; } set { _OpenCategorie1 = value; } }
        public bool OpenCategorie2 { get { return _OpenCategorie2; } set { _OpenCategorie2 = value; } }
        public bool OpenCategorie3 { get { return _OpenCategorie3; } set { _OpenCategorie3 = value; } }
        public bool OpenCategorie4 { get { return _OpenCategorie4; } set { _OpenCategorie4 = value; } }
        public bool OpenNiveau1 { get { return _OpenNiveau1; } set { _OpenNiveau1 = value; } }
        public bool OpenNiveau2 { get { return _OpenNiveau2; } set { _OpenNiveau2 = value; } }
        public bool OpenNiveau3 { get { return _OpenNiveau3; } set { _OpenNiveau3 = value; } }
        public bool OpenNiveau4 { get { return _OpenNiveau4; } set { _OpenNiveau4 = value; } }
        /// <summary>
        /// Built from this importer and the brand number. Its RetourWhere supplies the WHERE clause
        /// for the AutoRFS lookup by model.
        /// </summary>
        private Utilitaire.RModele _RModele;

        public string No_Param_Referencier { get { return _No_Param_Referencier; } }

        /// <summary>
        /// Folder where downloaded photos are cached. The folder name is appended to TmpPath
        /// directly, with no separator added.
        /// </summary>
        private string _Chemindetravail = "";

        /// <summary>
        /// Keyed by RFS code and passed to _CalculNo only on the non-RFSPolaris path. The AutoRFS
        /// step adds a no_sous_famille field to an existing entry.
        /// </summary>
        private Dictionary<string, InstInsertToUpdateMagic> _DicInstruction = new Dictionary<string, InstInsertToUpdateMagic>();

        /// <summary>
        /// Keeps the season, store list and brand for the per-line fallbacks, builds the lookup
        /// helper, and creates the photo folder when it does not exist yet.
        /// </summary>
        public IModele( Utilitaire.IExtracteur IExtracteur,
                        IParamsValues UserParams, 
                       OptionImp OptionImp, 
                       string No_Param_Referencier, 
                       string No_Collection, 
                       string No_Marque, 
                       string No_Saison, 
                       List<string> ListMagasin,
                       bool ForcerMonnaies,
                       string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _No_Saison = No_Saison;
            _ListMagasin = ListMagasin;
            _No_Marque = No_Marque;

            _RModele = new Utilitaire.RModele(this, No_Marque);
            _Chemindetravail = IExtracteur.TmpPath + "import-photo";
            if (Directory.Exists(_Chemindetravail))
            {
                DirectoryInfo repertoire = new DirectoryInfo(_Chemindetravail);
            }
            else
            {
                Directory.CreateDirectory(_Chemindetravail);
            }
        }

        public override TImp TypeImport { get { return TImp.Modele; } }

        /// <summary>
        /// Parses one line into a model and one size entry. Cpt is the caller's line counter, and
        /// the DoubleLigne branch reads it. The model key cle starts with the model code and is
        /// passed by ref to most _CalculNo calls, with the store and, when CodeNivN is off, the
        /// level texts appended with "-". An inactive model code field throws before anything is
        /// stored.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            RepGestionBase.ContexteMetier contextemetier = _IExtracteur.CreateContexteMetier(Source);

            StuctureModele stModele = new StuctureModele();
            string cle = "";
            string CleGrille = null;

            // The table descriptions supply the column descriptors that ALaBonneTaille receives,
            // so each value can be fitted to its target column.
            InfoTable itMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            InfoTable itCollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");
            InfoTable itSaison = _IExtracteur.InfoTables.ReturnObject("ref_saison");
            InfoTable itSous_Famille = _IExtracteur.InfoTables.ReturnObject("ref_sous_famille");
            InfoTable itMarque = _IExtracteur.InfoTables.ReturnObject("ref_marque");
            InfoTable itCategorie1 = _IExtracteur.InfoTables.ReturnObject("ref_categorie1");
            InfoTable itCategorie2 = _IExtracteur.InfoTables.ReturnObject("ref_categorie2");
            InfoTable itCategorie3 = _IExtracteur.InfoTables.ReturnObject("ref_categorie3");
            InfoTable itCategorie4 = _IExtracteur.InfoTables.ReturnObject("ref_categorie4");
            InfoTable itModele = _IExtracteur.InfoTables.ReturnObject("modele");
            InfoTable itCritmod = _IExtracteur.InfoTables.ReturnObject("critmod");
            InfoTable itNiveau1 = _IExtracteur.InfoTables.ReturnObject("niveau1");
            InfoTable itNiveau2 = _IExtracteur.InfoTables.ReturnObject("niveau2");
            InfoTable itNiveau3 = _IExtracteur.InfoTables.ReturnObject("niveau3");
            InfoTable itNiveau4 = _IExtracteur.InfoTables.ReturnObject("niveau4");
            InfoTable itTaille = _IExtracteur.InfoTables.ReturnObject("libtaille");

            DescriptionChamp dcMagasin = itMagasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp dcCollection = itCollection.Champs.ReturnObject("code_collection");
            DescriptionChamp dcSaison = itSaison.Champs.ReturnObject("code_saison");
            DescriptionChamp dcSous_Famille = itSous_Famille.Champs.ReturnObject("code_sous_famille");
            DescriptionChamp dcMarque = itMarque.Champs.ReturnObject("code_marque");
            DescriptionChamp dcCategorie1 = itCategorie1.Champs.ReturnObject("code_categorie1");
            DescriptionChamp dcCategorie2 = itCategorie2.Champs.ReturnObject("code_categorie2");
            DescriptionChamp dcCategorie3 = itCategorie3.Champs.ReturnObject("code_categorie3");
            DescriptionChamp dcCategorie4 = itCategorie4.Champs.ReturnObject("code_categorie4");
            DescriptionChamp dcModele = itModele.Champs.ReturnObject("code_modele");
            DescriptionChamp dcModeleZonage = itModele.Champs.ReturnObject("zonage");
            DescriptionChamp dcModeleLibelle = itModele.Champs.ReturnObject("libelle");
            DescriptionChamp dcModeleDouane = itModele.Champs.ReturnObject("codedouane");
            DescriptionChamp dcCritmod = itCritmod.Champs.ReturnObject("libelle");
            DescriptionChamp dcCritmodTAG = itCritmod.Champs.ReturnObject("tag");
            DescriptionChamp dcCritmodZonage = itCritmod.Champs.ReturnObject("zonage");
            DescriptionChamp dcNiveau1 = itNiveau1.Champs.ReturnObject("libelle");
            DescriptionChamp dcNiveau2 = itNiveau2.Champs.ReturnObject("libelle");
            DescriptionChamp dcNiveau3 = itNiveau3.Champs.ReturnObject("libelle");
            DescriptionChamp dcNiveau4 = itNiveau4.Champs.ReturnObject("libelle");
            DescriptionChamp dcTaille = itTaille.Champs.ReturnObject("libelle");

            // When the primary barcode is empty, the secondary one is promoted, so clegencod is
            // non-empty whenever the line carries any barcode.
            string Gencod1 = Gencod(Ligne, false);
            string Gencod2 = GencodBis(Ligne);
            if (Gencod1 == "")
            {
                Gencod1 = Gencod2;
                Gencod2 = "";
            }

            InfoChamp ic = _InfoImportation[ChampDImportation.Code_modele];
            if (ic.Actif)
            {
                stModele.Code_Modele = ALaBonneTaille(ic.Champ, dcModele);
                cle += stModele.Code_Modele;
            }
            else
                throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Modèles"));

            // The RFS labels are joined with ";": with fields 1 and 2 active, "Shoes" and "Men"
            // give "Shoes;Men". If field 1 is inactive and field 2 is active, the result starts
            // with ";", as in ";Men".
            string LibRFS = "";
            InfoChamp icLibRFS = _InfoImportation[ChampDImportation.libelleRFS];
            if (icLibRFS.Actif)
                LibRFS = icLibRFS.Champ;
            InfoChamp icLibRFS2 = _InfoImportation[ChampDImportation.libelleRFS2];
            if (icLibRFS2.Actif)
                LibRFS += ";" + icLibRFS2.Champ;
            InfoChamp icLibRFS3 = _InfoImportation[ChampDImportation.libelleRFS3];
            if (icLibRFS3.Actif)
                LibRFS += ";" + icLibRFS3.Champ;
            InfoChamp icLibRFS4 = _InfoImportation[ChampDImportation.libelleRFS4];
            if (icLibRFS4.Actif)
                LibRFS += ";" + icLibRFS4.Champ;
            stModele.LibelleRFS = LibRFS;
            // RFSPolaris path. Groupe3 must be active or the line throws. Its value is replaced by
            // GroupeRFS and, when AutoCreateRFS is on, by the result of CreateClassification. The
            // lower-cased trimmed text becomes RFS_Original, and the number is resolved with
            // _RSousFamilleNormal and no instruction dictionary.
            if (_InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.True)
            {
                InfoChamp ic2 = _InfoImportation[ChampDImportation.Groupe3];
                if (ic2.Actif)
                {
                    int LongueurRFS = 0;
                    string ChampRFS = GroupeRFS(ref LongueurRFS, dcSous_Famille.Taille);
                    ic2.Champ = ChampRFS;
                    if (_InfoImportation[OptionImportion.AutoCreateRFS].TBool == TBool.True)
                    {
                        ic2.Champ = MetierClassification.CreateClassification(contextemetier, _InfoImportation[OptionImportion.ChaineRFS].String, _InfoImportation[OptionImportion.ChaineLibelleRFS].String, ic2.Champ, LibRFS, _InfoImportation[OptionImportion.ConstructionLibelleRFS].String);
                    }
                    stModele.RFS_Original = ic2.Champ.Trim().ToLower();
                    stModele.No_Sous_Famille = _CalculNo(Source, ic2.Champ, _ErrSous_Famille, _RSousFamilleNormal, ref _OpenSous_Famille, ref stModele.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref cle, null);
                }
                else
                    throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Sous-Famille"));
            }
            else
            {
                // Default path. GroupeRFS also reports a length through LongueurRFS. An empty code
                // with a length of zero simply leaves the sub-family unset, while an empty code
                // with a non-zero length throws.
                int LongueurRFS = 0;
                string ChampRFS = GroupeRFS(ref LongueurRFS, dcSous_Famille.Taille);
                stModele.RFS_Original = ChampRFS.Trim().ToLower();
                if (ChampRFS != "")
                {
                    stModele.No_Sous_Famille = _CalculNo(Source, ChampRFS, _ErrSous_Famille, _RSousFamille, ref _OpenSous_Famille, ref stModele.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadResources.LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref cle, _DicInstruction);

                    // AutoRFS: when the sub-family is still unresolved, the database is asked
                    // which sub-family an existing article already uses. The match is either by
                    // the model search clause or by the primary barcode. The last row read wins.
                    if(_InfoImportation[OptionImportion.AutoRFS].TBool == TBool.True)
                    {
                        if (stModele.No_Sous_Famille == "" || stModele.No_Sous_Famille == "%nil%")
                        {
                            string sql;
                            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
                            {
                                string where = "";
                                sql = string.Format("SELECT distinct m.no_sous_famille FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {0}", _RModele.RetourWhere(Source, Cpt, Ligne, ref where, true));
                            }
                            else
                            {
                                 sql = string.Format("SELECT distinct m.no_sous_famille FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille ) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{0}' AND {1}", Gencod1.Replace("'", "''"), DalvaFen.ConditionCode.RetourWhereArticle( "c"));
                            }
                            string no = "";
                            RepGestionSQL.SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, sql);
                            reader.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    no = SqlDataResult.DataReader.GetString(0);
                                }
                            };
                            reader.Execute(Source);

                            // The found number is used only when it is non-empty, differs from
                            // 16384, and a pending instruction exists for this RFS code. A
                            // differing number already on the instruction only produces a warning;
                            // otherwise the field is added and a message is logged.
                            if (no != "" && no != "16384" /*sous famille par défaut*/ && _DicInstruction.ContainsKey(ChampRFS))
                            {
                                var field = _DicInstruction[ChampRFS].Fields.ReturnObject("no_sous_famille");
                                if (field != null)
                                {
                                    if (field.Value != no)
                                    {
                                        _IExtracteur.Warning(string.Format("AutoMappage différent pour Rfs : {0}", ChampRFS));
                                    }
                                }
                                else
                                {
                                    _DicInstruction[ChampRFS].Fields.Add(new RepGestionBase.Replication.Field("no_sous_famille", no));
                                    _IExtracteur.Message(string.Format("AutoMappage Rfs : {0}", ChampRFS));
                                }
                            }
                            

                        }
                    }
                }
                else if (LongueurRFS != 0)
                    throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Sous-Famille"));
            }

            // An active brand field is resolved from the line; otherwise the brand number given to
            // the constructor is used unchanged.
            ic = _InfoImportation[ChampDImportation.Marque];
            if (ic.Actif)
                stModele.No_Marque = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcMarque), _ErrMarque, _RMarque, ref _OpenMarque, ref stModele.Marque, "ref_marque", "code_marque", LoadResources.LoadPack.Translate("Le code marque ({0}) n'est pas défini"), ref cle, null);
            else
                stModele.No_Marque = _No_Marque;

            // With CreationCollection on, AutoCreateCollection may return a number directly and
            // the lookup is skipped. Collection and season pass CleGrille instead of cle to
            // _CalculNo, so they cannot change the model key.
            ic = _InfoImportation[ChampDImportation.Collection];
            if (ic.Actif)
            {
                bool isnotfind = true;
                if (_InfoImportation[OptionImportion.CreationCollection].TBool == TBool.True)
                {
                    var no_collection = MetierCollection.AutoCreateCollection(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleCollection].String, ic.Champ, _InfoImportation[OptionImportion.ConstructionCollectionDateDebut].String, _CacheCollection);
                    if (no_collection != null)
                    {
                        isnotfind = false;
                        stModele.No_Collection = no_collection.ToString() ;
                    }
                }
                if (isnotfind)
                {
                    stModele.No_Collection = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcCollection), _ErrCollection, _RCollection, ref _OpenCollection, ref stModele.Collection, "ref_collection", "code_collection", LoadResources.LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref CleGrille, null);
                }
            }
            else
                stModele.No_Collection = _No_Collection;

            // Saison
            ic = _InfoImportation[ChampDImportation.Saison];
            if (ic.Actif)
                stModele.No_Saison = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcSaison), _ErrSaison, _RSaison, ref _OpenSaison, ref stModele.Saison, "ref_saison", "code_saison", LoadResources.LoadPack.Translate("Le code saison ({0}) n'est pas défini"), ref CleGrille, null);
            else
                stModele.No_Saison = _No_Saison;

            // An inactive or blank category becomes "16384". With CreationCategorie1 on,
            // AutoLibelle may rewrite ic.Champ before resolution, and this changes the value
            // stored on the shared InfoChamp itself. The same pattern repeats for categories 2 to
            // 4.
            ic = _InfoImportation[ChampDImportation.Categorie1];
            if (ic.Actif && ic.Champ != "")
            {
                if (_InfoImportation[OptionImportion.CreationCategorie1].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleCategorie1].String, ic.Champ, _InfoImportation[OptionImportion.Constructioncategorie1DateDebut].String, _CacheCategorie1);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                stModele.No_Categorie1 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcCategorie1), _ErrCategorie1, _RCat1, ref _OpenCategorie1, ref stModele.Categorie1, "ref_categorie1", "code_categorie1", LoadResources.LoadPack.Translate("Le code categorie1 ({0}) n'est pas défini"), ref cle, null);
            }
            else
                stModele.No_Categorie1 = "16384";

            ic = _InfoImportation[ChampDImportation.Categorie2];
            if (ic.Actif && ic.Champ != "")
            {
                if (_InfoImportation[OptionImportion.CreationCategorie2].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleCategorie2].String, ic.Champ, _InfoImportation[OptionImportion.Constructioncategorie2DateDebut].String, _CacheCategorie2);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                stModele.No_Categorie2 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcCategorie2), _ErrCategorie2, _RCat2, ref _OpenCategorie2, ref stModele.Categorie2, "ref_categorie2", "code_categorie2", LoadResources.LoadPack.Translate("Le code categorie2 ({0}) n'est pas défini"), ref cle, null);
            }
            else
                stModele.No_Categorie2 = "16384";

            ic = _InfoImportation[ChampDImportation.Categorie3];
            if (ic.Actif && ic.Champ != "")
            {
                if (_InfoImportation[OptionImportion.CreationCategorie3].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleCategorie3].String, ic.Champ, _InfoImportation[OptionImportion.Constructioncategorie3DateDebut].String, _CacheCategorie3);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                stModele.No_Categorie3 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcCategorie3), _ErrCategorie3, _RCat3, ref _OpenCategorie3, ref stModele.Categorie3, "ref_categorie3", "code_categorie3", LoadResources.LoadPack.Translate("Le code categorie3 ({0}) n'est pas défini"), ref cle, null);
            }
            else
                stModele.No_Categorie3 = "16384";

            ic = _InfoImportation[ChampDImportation.Categorie4];
            if (ic.Actif && ic.Champ != "")
            {
                if (_InfoImportation[OptionImportion.CreationCategorie4].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleCategorie4].String, ic.Champ, _InfoImportation[OptionImportion.Constructioncategorie4DateDebut].String, _CacheCategorie4);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                stModele.No_Categorie4 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcCategorie4), _ErrCategorie4, _RCat4, ref _OpenCategorie4, ref stModele.Categorie4, "ref_categorie4", "code_categorie4", LoadResources.LoadPack.Translate("Le code categorie4 ({0}) n'est pas défini"), ref cle, null);
            }
            else
                stModele.No_Categorie4 = "16384";

            // With MagasinPolaris off, the store goes through _CalculNo. With it on, NoMagasin is
            // used, and an empty result drops the whole line before the model is stored. In both
            // cases the store number joins the model key.
            ic = _InfoImportation[ChampDImportation.Magasin];
            if (ic.Actif)
            {
                if ((TBool)_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
                    stModele.No_Magasin = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref stModele.Magasin, "ref_magasin", "code_magasin", LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref cle, null);
                else
                {
                    stModele.No_Magasin = NoMagasin(Source, ALaBonneTaille(ic.Champ, dcMagasin));
                    if (stModele.No_Magasin == "")
                        return;
                }

                cle += '-' + stModele.No_Magasin;
            }
            // The label is split on spaces and passed through FormatString.SansChaineVide before
            // ALaBonneTaille fits it to the libelle column.
            ic = _InfoImportation[ChampDImportation.LibModele];
            if (ic.Actif)
                stModele.LibelleModele = ALaBonneTaille(FormatString.SansChaineVide(ic.Champ.Split(' ')), dcModeleLibelle);
            ic = _InfoImportation[ChampDImportation.CodeDouane];
            if (ic.Actif)
                stModele.CodeDouane = ALaBonneTaille(FormatString.SansChaineVide(ic.Champ.Split(' ')), dcModeleDouane);
            ic = _InfoImportation[ChampDImportation.PaysOrigine];
            if (ic.Actif)
            {
                // The country text is lower-cased before the lookup. An unknown country clears
                // both NoPays and Pays instead of keeping any previous value.
                var p = _Pays(contextemetier, ic.Champ.ToLower());
                if(p == null)
                {
                    stModele.NoPays = null;
                    stModele.Pays = "";
                }
                else
                {
                    stModele.NoPays = p.Value.Item1;
                    stModele.Pays = p.Value.Item2;
                }
            }
            ic = _InfoImportation[ChampDImportation.LibCrit];
            if (ic.Actif)
                stModele.LibelleCritere = ALaBonneTaille(FormatString.SansChaineVide(ic.Champ.Split(' ')), dcCritmod);
            ic = _InfoImportation[ChampDImportation.ZoneModele];
            if (ic.Actif)
                stModele.ZoneModele = ALaBonneTaille(ic.Champ, dcModeleZonage);
            ic = _InfoImportation[ChampDImportation.ZoneCritmod];
            if (ic.Actif)
                stModele.ZoneCritmod = ALaBonneTaille(ic.Champ, dcCritmodZonage);
            ic = _InfoImportation[ChampDImportation.TagCritMod];
            if (ic.Actif)
                stModele.TagCritere = ALaBonneTaille(ic.Champ, dcCritmodTAG);

            // With CreationNiveau1 on, AutoLibelle may rewrite the value first. With CodeNiv1 off,
            // the text is fitted to the column, stored in N1 and appended to the key. With it on,
            // a non-blank code is resolved through _CalculNo and the result lands in N1. Levels 2
            // to 4 follow the same pattern.
            ic = _InfoImportation[ChampDImportation.Niveau1];
            if (ic.Actif)
            {
                if (_InfoImportation[OptionImportion.CreationNiveau1].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleNiveau1].String, ic.Champ, _InfoImportation[OptionImportion.ConstructionNiveau1DateDebut].String, _CacheNiveau1);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                if ((TBool)_InfoImportation[OptionImportion.CodeNiv1].TBool == TBool.False)
                {
                    stModele.N1 = ALaBonneTaille(ic.Champ, dcNiveau1);
                    cle += '-' + stModele.N1;
                }
                else if (ic.Champ != "")
                {
                    stModele.N1 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcNiveau1), _ErrNiveau1, _RNiv1, ref _OpenNiveau1, ref stModele.N1, "ref_niveau1", "code_niveau1", LoadResources.LoadPack.Translate("Le code niveau1 ({0}) n'est pas défini"), ref cle, null);
                }
            }
            ic = _InfoImportation[ChampDImportation.Niveau2];
            if (ic.Actif)
            {
                if (_InfoImportation[OptionImportion.CreationNiveau2].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleNiveau2].String, ic.Champ, _InfoImportation[OptionImportion.ConstructionNiveau2DateDebut].String, _CacheNiveau2);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                if ((TBool)_InfoImportation[OptionImportion.CodeNiv2].TBool == TBool.False)
                {
                    stModele.N2 = ALaBonneTaille(ic.Champ, dcNiveau2);
                    cle += '-' + stModele.N2;
                }
                else if (ic.Champ != "")
                {
                    stModele.N2 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcNiveau2), _ErrNiveau2, _RNiv2, ref _OpenNiveau2, ref stModele.N2, "ref_niveau2", "code_niveau2", LoadResources.LoadPack.Translate("Le code niveau2 ({0}) n'est pas défini"), ref cle, null);
                }
            }

            ic = _InfoImportation[ChampDImportation.Niveau3];
            if (ic.Actif)
            {
                if (_InfoImportation[OptionImportion.CreationNiveau3].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleNiveau3].String, ic.Champ, _InfoImportation[OptionImportion.ConstructionNiveau3DateDebut].String, _CacheNiveau3);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                if ((TBool)_InfoImportation[OptionImportion.CodeNiv3].TBool == TBool.False)
                {
                    stModele.N3 = ALaBonneTaille(ic.Champ, dcNiveau3);
                    cle += '-' + stModele.N3;
                }
                else if (ic.Champ != "")
                {
                    stModele.N3 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcNiveau3), _ErrNiveau3, _RNiv3, ref _OpenNiveau3, ref stModele.N3, "ref_niveau3", "code_niveau3", LoadResources.LoadPack.Translate("Le code niveau3 ({0}) n'est pas défini"), ref cle, null);
                }
            }

            ic = _InfoImportation[ChampDImportation.Niveau4];
            if (ic.Actif)
            {
                if (_InfoImportation[OptionImportion.CreationNiveau4].TBool == TBool.True)
                {
                    string newLibCategorie = MetierCategorie.AutoLibelle(contextemetier, _InfoImportation[OptionImportion.ConstructionLibelleNiveau4].String, ic.Champ, _InfoImportation[OptionImportion.ConstructionNiveau4DateDebut].String, _CacheNiveau4);
                    if (newLibCategorie != null)
                        ic.Champ = newLibCategorie.ToString();
                }
                if ((TBool)_InfoImportation[OptionImportion.CodeNiv4].TBool == TBool.False)
                {
                    stModele.N4 = ALaBonneTaille(ic.Champ, dcNiveau4);
                    cle += '-' + stModele.N4;
                }
                else if (ic.Champ != "")
                {
                    stModele.N4 = _CalculNo(Source, ALaBonneTaille(ic.Champ, dcNiveau4), _ErrNiveau4, _RNiv4, ref _OpenNiveau4, ref stModele.N4, "ref_niveau4", "code_niveau4", LoadResources.LoadPack.Translate("Le code niveau4 ({0}) n'est pas défini"), ref cle, null);
                }
            }

            ic = _InfoImportation[ChampDImportation.NomGrille];
            if (ic.Actif)
                stModele.NomGrilleCollis = ic.Champ;

            ic = _InfoImportation[ChampDImportation.Vrac];
            if (ic.Actif)
                stModele.Vrac = ic.ChampBool;

            ic = _InfoImportation[ChampDImportation.Indice];
            if (ic.Actif)
                stModele.Indices = ic.Champ;
            ic = _InfoImportation[ChampDImportation.Poids];
            if (ic.Actif)
                stModele.Poids = ic.Champ;
            ic = _InfoImportation[ChampDImportation.Largeur];
            if (ic.Actif)
                stModele.Largeurs = ic.Champ;
            ic = _InfoImportation[ChampDImportation.Hauteur];
            if (ic.Actif)
                stModele.Hauteurs = ic.Champ;
            ic = _InfoImportation[ChampDImportation.Longueur];
            if (ic.Actif)
                stModele.Longueurs = ic.Champ;

            ic = _InfoImportation[ChampDImportation.ecotaxe];
            if (ic.Actif)
                stModele.Ecotaxe = ic.ChampNumeric;

            ic = _InfoImportation[ChampDImportation.MCodeRef];
            if (ic.Actif)
                stModele.MCodeReg= ic.ChampInt;
            ic = _InfoImportation[ChampDImportation.CCodeRef];
            if (ic.Actif)
                stModele.CCodeReg = ic.ChampInt;

            // TypeDePrix on means the source amounts are in hundredths: an ecotaxe of 1250 becomes
            // 12.50.
            if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
            {
                stModele.Ecotaxe = stModele.Ecotaxe / 100.0m;
            }

            ic = _InfoImportation[ChampDImportation.Photo];
            if (ic.Actif)
                stModele.CheminDeLaPhoto = ic.Champ;

            // Only the first line with a given key keeps its header values. Later lines with the
            // same key switch to the stored object, so their header fields are discarded and only
            // their size is added.
            if (!_DicListeModele.ContainsKey(cle))
            {
                _DicListeModele.Add(cle, stModele);
            }
            else
                stModele = _DicListeModele[cle];

            // The grid key is the model code with quotes doubled, followed by "-" and the text of
            // each brand, category and RFS whose Crontrole option is off. For example, code "AB'1"
            // and brand "NIK", with only CrontroleMarque off, give "AB''1-NIK". These are source
            // texts, not numbers.
            string clegrille = (stModele.Code_Modele.Replace("'", "''"));

            if ((TBool)_InfoImportation[OptionImportion.CrontroleMarque].TBool == TBool.False)
                clegrille += '-' + stModele.Marque;
            if ((TBool)_InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
                clegrille += '-' + stModele.Categorie1;
            if ((TBool)_InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
                clegrille += '-' + stModele.Categorie2;
            if ((TBool)_InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
                clegrille += '-' + stModele.Categorie3;
            if ((TBool)_InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
                clegrille += '-' + stModele.Categorie4;
            if ((TBool)_InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
                clegrille += '-' + stModele.RFS_Original;

            stModele.clegrille = clegrille;
            // A new grid entry takes its RFS text and label from the first model that uses the
            // key. no_rfs is set here only when the sub-family number is usable; otherwise
            // Enregistrement resolves it later.
            if (!_DicGrille.ContainsKey(clegrille))
            {
                _DicGrille.Add(clegrille, new StuctureGrille());
                _DicGrille[clegrille].clegrille = clegrille;
                _DicGrille[clegrille].RFS_Original= stModele.RFS_Original;
                _DicGrille[clegrille].LibelleRFS = stModele.LibelleRFS;

                _DicGrille[clegrille].Count = 1;

                if (_AModifier(stModele.No_Sous_Famille))
                    _DicGrille[clegrille].no_rfs = Convert.ToInt64(stModele.No_Sous_Famille);
            }
            else
                _DicGrille[clegrille].Count++;

            string clegencod = Gencod1;
            structureTaille st = new structureTaille();

            // With CodeTaille off, the label is only fitted to the column. With it on, a non-blank
            // code is resolved, prefixed by the Code_Grille value when active (for example
            // "G1-42"). A blank result falls back to the translated "tu" label.
            ic = _InfoImportation[ChampDImportation.Taille];
            if (ic.Actif)
            {
                string taill = "";
                if ((TBool)_InfoImportation[OptionImportion.CodeTaille].TBool == TBool.False)
                    st.Taille = ALaBonneTaille(ic.Champ, dcTaille);
                else if (ic.Champ != "")
                {
                    string suptail = "";
                    InfoChamp icTmp = _InfoImportation[ChampDImportation.Code_Grille];
                    if (icTmp.Actif)
                        suptail = icTmp.Champ + '-' + ic.Champ;
                    else
                        suptail = ic.Champ;

                    st.Taille = _CalculNo(Source, ALaBonneTaille(suptail, dcTaille), _ErrTaille, _RTaille, ref _OpenTaille, ref st.Taille, "ref_taille", "code_taille", LoadResources.LoadPack.Translate("Le code taille ({0}) n'est pas défini"), ref taill, null);
                }
                if (st.Taille == "")
                    st.Taille = ALaBonneTaille(LoadResources.LoadPack.Translate("tu"), dcTaille);
            }
            else
                st.Taille = ALaBonneTaille(LoadResources.LoadPack.Translate("tu"), dcTaille);


            // Without a barcode field, when RechercheModele is on, the size label becomes the key,
            // so one entry is kept per size instead of per barcode.
            if (!_InfoImportation[ChampDImportation.Gencod].Actif && _InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                clegencod = st.Taille;
            }

            // A line with neither a barcode nor a key still updated the model and the grid count
            // above, but it adds no size.
            if (clegencod != "")
            {
                if (!stModele.Tailles.ContainsKey(clegencod))
                {
                    // The size reaches the shared grid only on the first occurrence of this key
                    // within this model.
                    _DicGrille[clegrille].AddTaille(st.Taille);

                    st.Gencod = Gencod1;
                    st.GencodBis = Gencod2;

                    // A price that cannot be read becomes 0 and the model code is logged. The line
                    // is still kept.
                    ic = _InfoImportation[ChampDImportation.PA];
                    if (ic.Actif)
                    {
                        try
                        {
                            st.PCF = ic.ChampNumeric;
                        }
                        catch
                        {
                            st.PCF = 0m;
                            MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix d'achats catalogue pour le modèle : {0}", stModele.Code_Modele));
                        }
                    }

                    // An inactive PA_Reel copies PCF before scaling, so both are divided by 100
                    // together when TypeDePrix is on.
                    ic = _InfoImportation[ChampDImportation.PA_Reel];
                    if (ic.Actif)
                    {
                        try
                        {
                            st.PA_Reel = ic.ChampNumeric;
                        }
                        catch
                        {
                            st.PA_Reel = 0m;
                            MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix d'achats réel pour le modèle : {0}", stModele.Code_Modele));
                        }
                    }
                    else
                        st.PA_Reel = st.PCF;

                    ic = _InfoImportation[ChampDImportation.PV];
                    if (ic.Actif)
                    {
                        try
                        {
                            st.Pv = ic.ChampNumeric;
                        }
                        catch
                        {
                            st.Pv = 0m;
                            MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix de ventes pour le modèle : {0}", stModele.Code_Modele));
                        }
                    }

                    ic = _InfoImportation[ChampDImportation.PVHT];
                    if (ic.Actif)
                    {
                        try
                        {
                            st.PvHT = ic.ChampNumeric;
                        }
                        catch
                        {
                            st.PvHT = 0m;
                            MessageErr(LoadResources.LoadPack.StringFormat("Pas de prix de ventes HT pour le modèle : {0}", stModele.Code_Modele));
                        }
                    }

                    // TypeDePrix on: 1999 becomes 19.99 for each of the four prices.
                    if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                    {
                        st.PCF = st.PCF / 100.0m;
                        st.PA_Reel = st.PA_Reel / 100.0m;
                        st.Pv = st.Pv / 100.0m;
                        st.PvHT = st.PvHT / 100.0m;
                    }

                    // Fills the missing sale price from the other one: Pv 0 with PvHT 12 gives Pv
                    // 12. When both are non-zero, or both are zero, nothing changes.
                    if (st.Pv == 0.0m && st.PvHT != 0.0m)
                        st.Pv = st.PvHT;
                    else if (st.PvHT == 0.0m && st.Pv != 0.0m)
                        st.PvHT = st.Pv;

                    // An unreadable stock alert silently becomes 0, without a log entry.
                    ic = _InfoImportation[ChampDImportation.StockAlert];
                    if (ic.Actif)
                    {
                        try
                        {
                            st.StockA = ic.ChampInt;
                        }
                        catch
                        {
                            st.StockA = 0;
                        }
                    }

                    InfoChamp icTypeDispo = _InfoImportation[ChampDImportation.TypeDispo];
                    InfoChamp icStockFourn = _InfoImportation[ChampDImportation.StockFounisseur];
                    InfoChamp icDateDispo = _InfoImportation[ChampDImportation.DateDispo];
                    InfoChamp icTypeDispoPack = _InfoImportation[ChampDImportation.TypeDispoPack];
                    InfoChamp icDateDispoPack = _InfoImportation[ChampDImportation.DateDispoPack];
                    InfoChamp icDateMEP = _InfoImportation[ChampDImportation.DateMEP];

                    if (_InfoImportation[ChampDImportation.VracTaille].Actif)
                        st.VracTaille = _InfoImportation[ChampDImportation.VracTaille].ChampBool;
                    else
                        st.VracTaille = true;

                    // The availability types are cast from the integer fields and default to
                    // Non_Defini when the field is inactive.
                    if (icTypeDispo.Actif)
                        st.TypeDispo = (MetierDisponibilite.TypeDispo)icTypeDispo.ChampInt;
                    else
                        st.TypeDispo = MetierDisponibilite.TypeDispo.Non_Defini;

                    if (icTypeDispoPack.Actif)
                        st.TypeDispoPack = (MetierDisponibilite.TypeDispo)icTypeDispoPack.ChampInt;
                    else
                        st.TypeDispoPack = MetierDisponibilite.TypeDispo.Non_Defini;

                    if (icStockFourn.Actif)
                        st.StockFourn = icStockFourn.ChampInt;
                    // Dates are parsed only when non-blank, using the TypeDate option; otherwise
                    // they stay null.
                    if (icDateDispo.Actif)
                    {
                        if (icDateDispo.Champ != "")
                            st.DateDispo = DeFormatDate(icDateDispo.Champ, OptionImportion.TypeDate);
                    }
                    if (icDateDispoPack.Actif)
                    {
                        if (icDateDispoPack.Champ != "")
                            st.DateDispoPack = DeFormatDate(icDateDispoPack.Champ, OptionImportion.TypeDate);
                    }

                    if (icDateMEP.Actif)
                    {
                        if (icDateMEP.Champ != "")
                            st.DateMEP = DeFormatDate(icDateMEP.Champ, OptionImportion.TypeDate);
                    }
                    stModele.Tailles.Add(clegencod, st);
                }
                else if ((TBool)_InfoImportation[OptionImportion.DoubleLigne].Donnee == TBool.True)
                {
                    st = stModele.Tailles[clegencod];
                    if (Cpt == 0)
                    {
                        ic = _InfoImportation[ChampDImportation.PA];
                        if (ic.Actif)
                        {
                            st.PCF = ic.ChampNumeric;
                            st.PA_Reel = ic.ChampNumeric;
                        }

                        if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                        {
                            st.PCF = st.PCF / 100.0m;
                            st.PA_Reel = st.PA_Reel / 100.0m;
                        }
                    }
                    if (Cpt == 1)
                    {
                        ic = _InfoImportation[ChampDImportation.PV];
                        if (ic.Actif)
                        {
                            st.Pv = ic.ChampNumeric;
                        }
                        if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                        {
                            st.Pv = st.Pv / 100.0m;
                        }
                    }

                }
                else
                    MessageDebug(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod/taille ({0})", clegencod));
            }
        }

        /// <summary>
        /// Second phase, run after all lines are read. It resolves each grid's sub-family, derives
        /// size groups, re-resolves references that are still missing and drops models that fail,
        /// then hands the rest to RechercheExistant from most sizes to fewest. In graphic mode it
        /// prunes the models already in place, and finally it sends the control file.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            RepGestionBase.ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);

            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des modèles"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
            Source.Stats.ChangeToStep(0, _DicListeModele.Values.Count);
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadResources.LoadPack.Translate("Vérification et importation des modèles"));

            // cacherefrfs maps RFS text to a sub-family number and is shared by the grid pass and
            // the model pass. cacherefsousfamille serves ReadNo_Ref_Sous_Famille.
            Dictionary<string, long> cacherefrfs = new Dictionary<string, long>();
            Dictionary<string, long> cacherefsousfamille = new Dictionary<string, long>();

            // Unresolved references are retried below only when their field is active; an inactive
            // field keeps whatever number Import set.
            InfoChamp ic;
            ic = _InfoImportation[ChampDImportation.Magasin];
            bool MagasinAImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Collection];
            bool CollectionAImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Saison];
            bool SaisonAImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Marque];
            bool MarqueAImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Categorie1];
            bool Categorie1AImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Categorie2];
            bool Categorie2AImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Categorie3];
            bool Categorie3AImporte = ic.Actif;
            ic = _InfoImportation[ChampDImportation.Categorie4];
            bool Categorie4AImporte = ic.Actif;

            // For each grid without a number, the cached RFS text is reused first. Otherwise the
            // _RSousFamille lookup runs, only with RFSPolaris off and non-blank text. An unusable
            // result becomes 16384, and the number is cached for the next grid with the same text.
            foreach (var g in _DicGrille.Values)
            {
                if (!g.no_rfs.HasValue)
                {
                    if (cacherefrfs.ContainsKey(g.RFS_Original))
                    {
                        g.no_rfs = cacherefrfs[g.RFS_Original];
                        continue;
                    }

                    string rfsl = "";
                    if ((TBool)_InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.False && g.RFS_Original != "")
                        rfsl = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RSousFamille, g.RFS_Original.Replace("'", "''"), _No_Param_Referencier));

                    if (!_AModifier(rfsl))
                    {
                        g.no_rfs = 16384;
                    }
                    else
                        g.no_rfs = Convert.ToInt64(rfsl);

                    cacherefrfs.Add(g.RFS_Original, g.no_rfs.Value);
                }

            }

            {
                Dictionary<long, string> dicrfsrefrfs = new Dictionary<long, string>();
                // Runs only when a GroupeTaille pattern is configured. Grids with more sizes come
                // first, so their RFS label sets the grid label of a group before the smaller
                // ones. Each classification's t_coderef is read once per number and passed to
                // getGroupeTaille.
                if (_InfoImportation[OptionImportion.GroupeTaille].String != "")
                {
                    var glist = new List<StuctureGrille>();
                    glist.AddRange(_DicGrille.Values);
                    glist.Sort(delegate (StuctureGrille x, StuctureGrille y)
                    {
                        return -x.Tailles.Count.CompareTo(y.Tailles.Count);
                    });

                    foreach (var g in glist)
                    {
                        if (!g.no_rfs.HasValue)
                            g.no_rfs = 16384;
                        if (!dicrfsrefrfs.ContainsKey(g.no_rfs.Value))
                        {
                            string coderef = (string)contextemetier.SQLReader("SELECT t_coderef FROM classification where no_classification = " + g.no_rfs);
                            dicrfsrefrfs.Add(g.no_rfs.Value, coderef);
                        }

                        string rfs = dicrfsrefrfs[g.no_rfs.Value];
                        string group = getGroupeTaille(rfs);
                        g.groupeclassification = group;
                        if (group != "")
                        {
                            if (!_DiclibelleGrille.ContainsKey(group))
                            {
                                _DiclibelleGrille.Add(group, getLibelleGrilleRFS(g.LibelleRFS));
                            }
                        }
                    }
                }
                List<StuctureModele> listerapide = new List<StuctureModele>();

                // Sub-family: an unusable number is looked up from the trimmed text, through the
                // cache or the database. Falling back to 16384 also calls ReadNo_Ref_Sous_Famille,
                // which logs the fallback and finds the reference sub-family number.
                foreach (StuctureModele s in _DicListeModele.Values)
                {
                    Source.CancelCheck();

                    bool ModelenonTraite = false;
                    
                    if (!_AModifier(s.No_Sous_Famille))
                    {
                        s.Sous_Famille = s.Sous_Famille.Trim();
                        if(cacherefrfs.ContainsKey(s.Sous_Famille))
                        {
                            s.No_Sous_Famille = cacherefrfs[s.Sous_Famille].ToString();
                            if (s.No_Sous_Famille == "16384")
                                ReadNo_Ref_Sous_Famille(Source, cacherefsousfamille, s);
                        }
                        else {
                            if ((TBool)_InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.False && s.Sous_Famille != "")
                                s.No_Sous_Famille = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RSousFamille, s.Sous_Famille.Replace("'", "''"), _No_Param_Referencier));

                            if (!_AModifier(s.No_Sous_Famille))
                            {
                                s.No_Sous_Famille = "16384"; // Sous-famille par défaut
                                ReadNo_Ref_Sous_Famille(Source, cacherefsousfamille, s);
                            }

                                cacherefrfs.Add(s.Sous_Famille, System.Convert.ToInt64(s.No_Sous_Famille));
                        }
                    }


                    // Each reference is retried only when still unusable and its field is active.
                    // A failure logs the store, collection, season, brand or category and excludes
                    // the model from saving, while the other checks still run and log.
                    if (!_AModifier(s.No_Magasin) && MagasinAImporte)
                    {
                        s.No_Magasin = NoMagasin(Source, s.Magasin.Replace("'", "''"));

                        if (!_AModifier(s.No_Magasin))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini pour le modèle {1}", s.Magasin.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Collection) && CollectionAImporte)
                    {
                        s.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCollection, s.Collection.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Collection))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code collection ({0}) n'est pas défini pour le modèle {1}", s.Collection.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Saison) && SaisonAImporte)
                    {
                        s.No_Saison = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RSaison, s.Saison.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Saison))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code saison ({0}) n'est pas défini pour le modèle {1}", s.Saison.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Marque) && MarqueAImporte)
                    {
                        s.No_Marque = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RMarque, s.Marque.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Marque))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code marque ({0}) n'est pas défini pour le modèle {1}", s.Marque.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Categorie1) && Categorie1AImporte)
                    {
                        s.No_Categorie1 = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCat1, s.Categorie1.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Categorie1))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code categorie1 ({0}) n'est pas défini pour le modèle {1}", s.Categorie1.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Categorie2) && Categorie2AImporte)
                    {
                        s.No_Categorie2 = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCat2, s.Categorie2.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Categorie2))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code categorie2 ({0}) n'est pas défini pour le modèle {1}", s.Categorie2.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Categorie3) && Categorie3AImporte)
                    {
                        s.No_Categorie3 = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCat3, s.Categorie3.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Categorie3))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code categorie3 ({0}) n'est pas défini pour le modèle {1}", s.Categorie3.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }
                    if (!_AModifier(s.No_Categorie4) && Categorie4AImporte)
                    {
                        s.No_Categorie4 = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCat4, s.Categorie4.Replace("'", "''"), _No_Param_Referencier));
                        if (!_AModifier(s.No_Categorie4))
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Le code categorie4 ({0}) n'est pas défini pour le modèle {1}", s.Categorie4.ToUpper(), CodageModele(s)));
                            ModelenonTraite = true;
                        }
                    }

                    if (!ModelenonTraite)
	                {
                        listerapide.Add(s);
	                }
                }
                // Models with the most sizes are passed to RechercheExistant first.
                listerapide.Sort(delegate (StuctureModele x, StuctureModele y)
                {
                    return -x.Tailles.Count.CompareTo(y.Tailles.Count);
                });

                foreach (StuctureModele s in listerapide)
                {
                    Source.Stats.CurrentNbMade++;
                    RechercheExistant(Source, s, false);
                }

                // Graphic mode: DicListeModele keeps only the models that were neither found
                // complete nor saved.
                if (IExtracteur.Graphique)
                {
                    List<string> listesup = new List<string>();
                    foreach (var g in _DicListeModele)
                    {
                        if (g.Value.DejaImporter)
                            listesup.Add(g.Key);
                    }
                    foreach (var g in listesup)
                    {
                        _DicListeModele.Remove(g);
                    }
                }
                _IExtracteur.SendToReplicateur(Source, AddControlFile());
                IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des modèles en automatique terminé"));
            }
        }

        /// <summary>
        /// Matches the configured pattern against the classification code and returns the named
        /// group "groupeclassification". When several matches exist, the last non-empty one wins,
        /// and no match gives "". For example, the pattern ^(?&lt;groupeclassification&gt;\d{2}) on
        /// "1204" gives "12".
        /// </summary>
        private string getGroupeTaille(string coderef)
        {
            string groupe = "";
            Regex regex = new Regex(_InfoImportation[OptionImportion.GroupeTaille].String);
            if (regex.IsMatch(coderef))
            {
                foreach (Match ma in regex.Matches(coderef))
                {
                    var groups1 = ma.Groups;
                    string tg = $"groupeclassification";
                    if (groups1[tg].Value != "")
                    {
                        groupe = groups1[tg].Value;                        
                    }
                }
            }
            return groupe;
        }

        /// <summary>
        /// Same technique as getGroupeTaille, on the RFS label with the ConstructionLibelleGrille
        /// pattern and the named group "libellegrille".
        /// </summary>
        private string getLibelleGrilleRFS(string libelleRFS)
        {
            string libellegrille = "";
            Regex regex = new Regex(_InfoImportation[OptionImportion.ConstructionLibelleGrille].String);
            if (regex.IsMatch(libelleRFS))
            {
                foreach (Match ma in regex.Matches(libelleRFS))
                {
                    var groups1 = ma.Groups;
                    string tg = $"libellegrille";
                    if (groups1[tg].Value != "")
                    {
                        libellegrille = groups1[tg].Value;
                    }
                }
            }
            return libellegrille;
        }

        /// <summary>
        /// Always logs that the model goes to the default sub-family. It then finds the reference
        /// sub-family number for the source text, from the cache or through _RefSousFamille. Only a
        /// non-empty result is cached. CreationModele uses this number to link the model in
        /// ref_rfs_modele.
        /// </summary>
        private void ReadNo_Ref_Sous_Famille(ProgressTraitment Source,  Dictionary<string, long> cacherefrfs, StuctureModele stModele)
        {
            MessageErr(LoadResources.LoadPack.StringFormat("Le code sous-famille ({0}) n'est pas défini pour le modèle {1}, il sera donc importé dans la sous-famille par défaut", stModele.Sous_Famille.ToUpper(), CodageModele(stModele)));

            if (cacherefrfs.ContainsKey(stModele.Sous_Famille))
            {
                stModele.No_Ref_Sous_Famille = cacherefrfs[stModele.Sous_Famille].ToString();
                return;
            }

            stModele.No_Ref_Sous_Famille = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RefSousFamille, stModele.Sous_Famille.Replace("'", "''"), _No_Param_Referencier));
            if (stModele.No_Ref_Sous_Famille != "")
                cacherefrfs.Add(stModele.Sous_Famille, Convert.ToInt64(stModele.No_Ref_Sous_Famille));
        }

        /// <summary>
        /// Decides, for one model, between nothing to do, availability only, update, creation, or
        /// rejection. Existing criteria are found by barcode, or by model code when RechercheModele
        /// is on or no barcode matched. Force lets a new model be created even when SaisieManuel is
        /// on.
        /// </summary>
        public void RechercheExistant(ProgressTraitment Source, StuctureModele stModele, bool Force = false)
        {
            RepGestionBase.ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);

            List<string> listegencod = new List<string>();

            // Builds the barcode list for the queries, adding the secondary barcode when
            // non-blank.
            foreach (var st in stModele.Tailles.Values)
			{
                if (listegencod.IndexOf(st.Gencod) < 1)
					listegencod.Add(st.Gencod);
                if (st.GencodBis != "" && listegencod.IndexOf(st.GencodBis) < 1)
                    listegencod.Add(st.GencodBis);
			}

            List<string> ListResultat = null;

            // Barcode search, done only when RechercheModele is off. The code type is chosen with
            // CodePolaris first, then CodeBizarre, else En_stock; CodeDoublon is not checked here.
            if ((TBool)_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.False)
            {
                TTypeDeCode typecode = TTypeDeCode.En_stock;
                if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
                    typecode = TTypeDeCode.Code_Polaris;
                else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
                    typecode = TTypeDeCode.Code_Bizarre;

                RepGestionSQL.SQLDirectReader readmodelegencod = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT DISTINCT cc.no_critmod, m.no_marque FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE co.code IN({0}) AND co.type = '{1}'", DalvaFen.StringSQL.GenerationINCote(listegencod), (int)typecode));
                readmodelegencod.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(readmodelegencod_DatasTraitment);
                readmodelegencod.Execute(Source);

                ListResultat = (List<string>)readmodelegencod.ContextReturnData;
            }
            else
                ListResultat = new List<string>();
            bool modifmodele = false;

            // When the stock alert field is active, an unchanged model still goes on to
            // CreationModele, so the qsm updates are applied.
            var modifprix = _InfoImportation[ChampDImportation.StockAlert];



            // Exactly one criteria matched: it is compared with the model. If every barcode is
            // already in place, nothing changed, and the stock alert is inactive, only the
            // availability is refreshed before returning.
            if (ListResultat.Count == 1)
            {
                modifmodele = _ControleModification(ListResultat[0], Source, stModele);
                if (_ControlGencod(Source, listegencod, stModele) && !modifmodele && !modifprix.Actif)
                {
                    if (stModele.No_CritMod != "" && stModele.No_CritMod != null)
                    {
                        DispoModele(contextemetier, stModele, GetGrilles(Source));
                    }
                    return;
                }
            }
            else if (ListResultat.Count > 1)
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Critère en double sur la lecture par gencod : ({0}) ", CodageModele(stModele)));
                return;
            }
            else
            {
                // No barcode match: the model is searched by code, narrowed by each usable number
                // whose Crontrole option is off.
                string reqsql = String.Format("m.code_modele = '{0}'", stModele.Code_Modele.Replace("'", "''"));

                if (_AModifier(stModele.No_Marque) && (TBool)_InfoImportation[OptionImportion.CrontroleMarque].TBool == TBool.False)
                    reqsql += String.Format(" AND m.No_Marque = '{0}'", stModele.No_Marque);

                if (_AModifier(stModele.No_Categorie1) && (TBool)_InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
                    reqsql += String.Format(" AND m.no_categorie1 = '{0}'", stModele.No_Categorie1);

                if (_AModifier(stModele.No_Categorie2) && (TBool)_InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
                    reqsql += String.Format(" AND m.no_categorie2 = '{0}'", stModele.No_Categorie2);

                if (_AModifier(stModele.No_Categorie3) && (TBool)_InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
                    reqsql += String.Format(" AND m.no_categorie3 = '{0}'", stModele.No_Categorie3);
                if (_AModifier(stModele.No_Categorie4) && (TBool)_InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
                    reqsql += String.Format(" AND m.no_categorie4 = '{0}'", stModele.No_Categorie4);

                if (_AModifier(stModele.No_Sous_Famille) && (TBool)_InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
                    reqsql += String.Format(" AND m.no_sous_famille = '{0}'", stModele.No_Sous_Famille);

                RepGestionSQL.SQLDirectReader readModele = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_sous_famille, m.no_modele, m.libelle, m.no_grille_taille FROM modele AS m WHERE {0}", reqsql));
                readModele.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(readModele_DatasTraitment);
                readModele.Execute(Source, stModele);
                int nbr = (int)readModele.ContextReturnData;

                // readModele_DatasTraitment returns 0, 1 or 2, and 2 stands for more than one
                // match. With exactly one model, its criteria are searched, narrowed by level
                // labels whose CrontroleNiv option is off.
                switch (nbr)
                {
                    case 1:
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat("SELECT c.no_critmod, c.no_saison, c.no_collection, c.libelle, c.tag, c.zonage FROM critmod AS c LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) WHERE c.no_modele = '{0}'", stModele.No_Modele);
                        if ((TBool)_InfoImportation[OptionImportion.CrontroleNiv1].TBool == TBool.False)
                            sb.AppendFormat(" AND n1.libelle = '{0}' ", stModele.N1.Replace("'", "''"));
                        if ((TBool)_InfoImportation[OptionImportion.CrontroleNiv2].TBool == TBool.False)
                            sb.AppendFormat(" AND n2.libelle = '{0}' ", stModele.N2.Replace("'", "''"));
                        if ((TBool)_InfoImportation[OptionImportion.CrontroleNiv3].TBool == TBool.False)
                            sb.AppendFormat(" AND n3.libelle = '{0}' ", stModele.N3.Replace("'", "''"));
                        if ((TBool)_InfoImportation[OptionImportion.CrontroleNiv4].TBool == TBool.False)
                            sb.AppendFormat(" AND n4.libelle = '{0}' ", stModele.N4.Replace("'", "''"));

                        int nbrcritere = 0;

                        RepGestionSQL.SQLDirectReader readcrit = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, sb.ToString());
                        readcrit.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                ++nbrcritere;
                                stModele.No_CritMod = SqlDataResult.DataReader.GetString(0);
                                if ((TBool)_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                                {
                                    // On ne change que le nécessaire !
                                    stModele.No_Saison = SqlDataResult.DataReader.GetString(1);
                                    stModele.No_Collection = SqlDataResult.DataReader.GetString(2);
                                    stModele.LibelleCritere = SqlDataResult.DataReader.GetString(3);
                                    stModele.TagCritere = SqlDataResult.DataReader.GetString(4);
                                    stModele.ZoneCritmod = SqlDataResult.DataReader.GetString(5);
                                }
                            }
                            if (nbrcritere > 1)
                                throw new logger.FENBEZO_Exception(16777325);
                        };
                        readcrit.Execute(Source);
                        // One criteria found: it is compared, and the method returns early when
                        // the barcodes are in place, nothing changed, and the stock alert is
                        // inactive.
                        if (nbrcritere == 1)
                        {
                            modifmodele = _ControleModification(stModele.No_CritMod, Source, stModele);
                            if (_ControlGencod(Source, listegencod, stModele) && !modifmodele)
                            {
                                if (!modifprix.Actif)
                                return;
                            }
                        }
                        else if (nbrcritere > 1)
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", CodageModele(stModele)));
                            return;
                        }

                        break;
                    // Zero models falls through to creation; two or more is logged and skipped.
                    default:
                        if (nbr > 1)
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", CodageModele(stModele)));
                            return;
                        }
                        break;
                }
            }

            // Counts the references that the user settings mark with 1 and that are still
            // unusable. A non-zero count blocks only the creation of a new criteria; an update of
            // an existing one still proceeds.
            int nbrerr = 0;
            if (Parametre.CurrentUser.Params.LocalComportement.USous_Famille == 1 && !_AModifier(stModele.No_Sous_Famille))
                ++nbrerr;
            if (Parametre.CurrentUser.Params.LocalComportement.UCategorie1 == 1 && !_AModifier(stModele.No_Categorie1))
                ++nbrerr;
            if (Parametre.CurrentUser.Params.LocalComportement.UCategorie2 == 1 && !_AModifier(stModele.No_Categorie2))
                ++nbrerr;
            if (Parametre.CurrentUser.Params.LocalComportement.UCategorie3 == 1 && !_AModifier(stModele.No_Categorie3))
                ++nbrerr;
            if (Parametre.CurrentUser.Params.LocalComportement.UCategorie4 == 1 && !_AModifier(stModele.No_Categorie4))
                ++nbrerr;

            // For a model already compared by _ControleModification, this call does new work only
            // when the first call produced no photo.
            _CalculPhoto(Source, stModele);

            // A model that fell back to 16384 but is already linked in ref_rfs_modele to a
            // different sub-family code is refused.
            if (stModele.No_Sous_Famille == "16384" && stModele.No_Modele != "")
            {
                string rfs = "";

                contextemetier.SQLReader($@"SELECT code_sous_famille
FROM  ref_rfs_modele 
LEFT JOIN ref_sous_famille USING(no_ref_sous_famille)
WHERE no_modele = '{stModele.No_Modele}' and code_sous_famille is not null", (dd) =>
                {
                    rfs = dd.DataReader.GetString(0).Trim();
                });

                if (rfs != "" && rfs != stModele.Sous_Famille)
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Le modèle {0} n'est pas dans la même sous-famille. Il ne peut être recréé", CodageModele(stModele)));
                    return;
                }
            }

            // An existing criteria is always saved and flagged. For a new one, | binds tighter
            // than &&, so Force only overrides SaisieManuel and nbrerr must still be zero.
            if (stModele.No_CritMod != "")
            {
                CreationModele(Source, stModele, modifmodele);
                stModele.DejaImporter = true;
            }
            else
                if (nbrerr == 0 && (_InfoImportation[OptionImportion.SaisieManuel].TBool == TBool.False) | Force)
                    CreationModele(Source, stModele, modifmodele);
        }

        /// <summary>
        /// Loads the stored criteria and model row. With ForceModele off, the stored values
        /// overwrite the in-memory ones, so the database wins and only photo or parcel-grid changes
        /// can be flagged. With it on, the values are compared to set ModifModele and ModifCritmod.
        /// The identity numbers are always copied, and the method returns true if any flag is set.
        /// </summary>
        private bool _ControleModification(string no_critmod, ProgressTraitment Source, StuctureModele stModele)
        {
            RepGestionSQL.SQLDirectReader readercritmod = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT c.no_collection, c.no_saison, c.libelle, m.code_modele, m.libelle, m.no_sous_famille, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, n1.libelle, n2.libelle, n3.libelle, n4.libelle, m.no_grille_taille, c.pm, m.no_modele, c.no_critmod, c.no_sequencephoto, c.tag, c.vrac, c.no_colisgrille, m.encombrement, m.poids, m.volume, m.ecotaxeht, c.zonage, m.zonage, m.codedouane, m.no_pays, polaris_unaccent(COALESCE(p.pays, '')), n1.no_niveau1, n2.no_niveau2, n3.no_niveau3, n4.no_niveau4 " +
                " FROM critmod AS c LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN pays as p USING(no_pays) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) WHERE c.no_critmod = '{0}'", no_critmod));
            bool isnull = false;
            string no_colisgrille = "";
            readercritmod.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                var contextemetier = IExtracteur.CreateContexteMetier(Source);
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    if ((TBool)_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                    {
                        stModele.No_Collection = SqlDataResult.DataReader.GetString(0);
                        stModele.No_Saison = SqlDataResult.DataReader.GetString(1);
                        stModele.LibelleCritere = SqlDataResult.DataReader.GetString(2);
                        stModele.TagCritere = SqlDataResult.DataReader.GetString(19);
                        stModele.Code_Modele = SqlDataResult.DataReader.GetString(3);
                        stModele.LibelleModele = SqlDataResult.DataReader.GetString(4);
                        stModele.No_Sous_Famille = SqlDataResult.DataReader.GetString(5);
                        stModele.No_Categorie1 = SqlDataResult.DataReader.GetString(6);
                        stModele.No_Categorie2 = SqlDataResult.DataReader.GetString(7);
                        stModele.No_Categorie3 = SqlDataResult.DataReader.GetString(8);
                        stModele.No_Categorie4 = SqlDataResult.DataReader.GetString(9);
                        stModele.N1 = SqlDataResult.DataReader.GetString(10);
                        stModele.N2 = SqlDataResult.DataReader.GetString(11);
                        stModele.N3 = SqlDataResult.DataReader.GetString(12);
                        stModele.N4 = SqlDataResult.DataReader.GetString(13);

                        stModele.No_Niveau1 = SqlDataResult.DataReader.GetInt64(31);
                        stModele.No_Niveau2 = SqlDataResult.DataReader.GetInt64(32);
                        stModele.No_Niveau3 = SqlDataResult.DataReader.GetInt64(33);
                        stModele.No_Niveau4 = SqlDataResult.DataReader.GetInt64(34);

                        stModele.Vrac = SqlDataResult.DataReader.GetBoolean(20);
                        stModele.Indices = SqlDataResult.DataReader.GetString(22);
                        stModele.Poids = SqlDataResult.DataReader.GetString(23);
                        // Column 24 holds three integers read as length, width and height. A null
                        // column clears all three strings.
                        int[] tab = null;
                        if (!SqlDataResult.DataReader.IsDBNull(24))
                            tab = (int[])SqlDataResult.DataReader.GetValue(24);

                        if (tab != null)
                        {
                            stModele.Longueurs = Convert.ToString(tab[0]);
                            stModele.Largeurs = Convert.ToString(tab[1]);
                            stModele.Hauteurs = Convert.ToString(tab[2]);
                        }
                        else
                        {
                            stModele.Longueurs = "";
                            stModele.Largeurs = "";
                            stModele.Hauteurs = "";
                        }

                        if (!SqlDataResult.DataReader.IsDBNull(25))
                            stModele.Ecotaxe = SqlDataResult.DataReader.GetDecimal(25);
                        else
                            stModele.Ecotaxe = 0m;
                        // A stored photo sequence clears the source photo path, and _CalculPhoto
                        // then skips the model because No_SequencePhoto is set.
                        if (!SqlDataResult.DataReader.IsDBNull(18))
                        {
                            stModele.CheminDeLaPhoto = "";
                        }

                        stModele.ZoneCritmod = SqlDataResult.DataReader.GetString(26);
                        stModele.ZoneModele = SqlDataResult.DataReader.GetString(27);

                        stModele.CodeDouane = SqlDataResult.DataReader.GetString(28);
                        if (!SqlDataResult.DataReader.IsDBNull(29))
                        {
                            stModele.NoPays = SqlDataResult.DataReader.GetInt64(29);
                            stModele.Pays = SqlDataResult.DataReader.GetString(30);
                        }

                    }
                    else
                    {
                        // The model-level fields are compared, with the customs code compared
                        // case-insensitively.
                        stModele.ModifModele = (stModele.Code_Modele != SqlDataResult.DataReader.GetString(3) ||
                            stModele.LibelleModele != SqlDataResult.DataReader.GetString(4) ||
                            stModele.No_Sous_Famille != SqlDataResult.DataReader.GetString(5) ||
                            stModele.No_Categorie1 != SqlDataResult.DataReader.GetString(6) ||
                            stModele.No_Categorie2 != SqlDataResult.DataReader.GetString(7) ||
                            stModele.No_Categorie3 != SqlDataResult.DataReader.GetString(8) ||
                            stModele.No_Categorie4 != SqlDataResult.DataReader.GetString(9) ||
                            stModele.ZoneModele != SqlDataResult.DataReader.GetString(27) ||
                            stModele.CodeDouane.ToLower() != SqlDataResult.DataReader.GetString(28).ToLower());

                        // A stored null country never counts as a change.
                        if (!SqlDataResult.DataReader.IsDBNull(29))
                            if (stModele.NoPays != SqlDataResult.DataReader.GetInt64(29))
                                stModele.ModifModele = true;

                        // A null stored volume is compared as three zeros.
                        int[] parametres = null;
                        if (!SqlDataResult.DataReader.IsDBNull(24))
                            parametres = (int[])SqlDataResult.DataReader.GetValue(24);
                        else
                            parametres = new int[3];

                        // A level number is copied only when its label matches the stored one;
                        // otherwise it keeps its earlier value.
                        if (stModele.N1 == SqlDataResult.DataReader.GetString(10))
                            stModele.No_Niveau1 = SqlDataResult.DataReader.GetInt64(31);
                        if (stModele.N2 == SqlDataResult.DataReader.GetString(11))
                            stModele.No_Niveau2 = SqlDataResult.DataReader.GetInt64(32);
                        if (stModele.N3 == SqlDataResult.DataReader.GetString(12))
                            stModele.No_Niveau3 = SqlDataResult.DataReader.GetInt64(33);
                        if (stModele.N4 == SqlDataResult.DataReader.GetString(13))
                            stModele.No_Niveau4 = SqlDataResult.DataReader.GetInt64(34);

                        stModele.ModifCritmod = (stModele.LibelleCritere != SqlDataResult.DataReader.GetString(2) ||
                            stModele.TagCritere != SqlDataResult.DataReader.GetString(19) ||
                            stModele.No_Collection != SqlDataResult.DataReader.GetString(0) ||
                            stModele.No_Saison != SqlDataResult.DataReader.GetString(1) ||
                            stModele.N1 != SqlDataResult.DataReader.GetString(10) ||
                            stModele.N2 != SqlDataResult.DataReader.GetString(11) ||
                            stModele.N3 != SqlDataResult.DataReader.GetString(12) ||
                            stModele.N4 != SqlDataResult.DataReader.GetString(13) ||
                            stModele.Vrac != SqlDataResult.DataReader.GetBoolean(20) ||
                            stModele.Indices != SqlDataResult.DataReader.GetString(22) ||
                            stModele.Poids != SqlDataResult.DataReader.GetString(23) ||
                            stModele.ZoneCritmod != SqlDataResult.DataReader.GetString(26));

                        if (parametres != null)
                        {
                            stModele.ModifCritmod = (stModele.ModifCritmod ||
                                stModele.Longueurs != Convert.ToString(parametres[0]) ||
                                stModele.Largeurs != Convert.ToString(parametres[1]) ||
                                stModele.Hauteurs != Convert.ToString(parametres[2]));
                        }

                        // The ecotaxe is compared only when its field is active; otherwise the
                        // stored value replaces the imported one.
                        if (_InfoImportation[ChampDImportation.ecotaxe].Actif)
                        {
                            decimal EcoTax = 0;

                            if (!SqlDataResult.DataReader.IsDBNull(25))
                                EcoTax = SqlDataResult.DataReader.GetDecimal(25);

                            stModele.ModifModele = stModele.ModifModele || EcoTax != stModele.Ecotaxe;

                        }
                        else
                        {
                            decimal EcoTax = 0;
                            if (!SqlDataResult.DataReader.IsDBNull(25))
                                EcoTax = SqlDataResult.DataReader.GetDecimal(25);
                            stModele.Ecotaxe = EcoTax;
                        }
                    }



                    isnull = SqlDataResult.DataReader.IsDBNull(21);
                    no_colisgrille = SqlDataResult.DataReader.GetString(21);

                    // These fields are copied in both modes, so later steps always know the stored
                    // grid, multi-price flag, numbers and photo sequence.
                    stModele.No_Grille_Taille = SqlDataResult.DataReader.GetString(14);
                    stModele.Pm = SqlDataResult.DataReader.GetBoolean(15);
                    stModele.No_Modele = SqlDataResult.DataReader.GetString(16);
                    stModele.No_CritMod = SqlDataResult.DataReader.GetString(17);

                    if (!SqlDataResult.DataReader.IsDBNull(18))
                    {

                        stModele.No_SequencePhoto = SqlDataResult.DataReader.GetString(18);

                    }
                    else
                    {
                        stModele.No_SequencePhoto = "%nil%";
                    }
                }
            };
            readercritmod.Execute(Source, stModele);

            // Resolves the parcel grid from the source label; a blank label or an unknown grid
            // gives "%nil%".
            if (stModele.NomGrilleCollis != "")
            {
                MetierColis colis = MetierColis.LoadFromColisGrilleLibelle(IExtracteur.CreateContexteMetier(Source), stModele.NomGrilleCollis);
                long? nocolisgrille = colis.GetColisGrilleNoColisGrille();
                if (nocolisgrille.HasValue)
                    stModele.No_ColisGrille = nocolisgrille.ToString();
                else
                    stModele.No_ColisGrille = "%nil%";
            }
            else
                stModele.No_ColisGrille = "%nil%";

            // A stored null counts as changed only when a grid was resolved; a non-null stored
            // value counts as changed when the numbers differ. The stored value, or "%nil%", then
            // replaces the resolved one.
            stModele.ModifCritmod = stModele.ModifCritmod ||
                 (isnull ? stModele.No_ColisGrille != "%nil%" && stModele.No_ColisGrille != "" : stModele.No_ColisGrille != no_colisgrille);
            if (!isnull)
                stModele.No_ColisGrille = no_colisgrille;
            else
                stModele.No_ColisGrille = "%nil%";

            _CalculPhoto(Source, stModele);

            return stModele.ModifModele || stModele.ModifPhoto || stModele.ModifCritmod;
        }

        /// <summary>
        /// Builds the photo list, only when no sequence is stored and no photo has been loaded yet.
        /// It reads names from the photo path, or from the web lookup when PhotoGarant is on.
        /// Remote images are downloaded into the work folder, and each image is resized, re-encoded
        /// and hashed. The result is then compared with the stored sequence to set ModifPhoto.
        /// </summary>
        private void _CalculPhoto(ProgressTraitment Source, StuctureModele stModele)
        {
            if (stModele.No_SequencePhoto == "%nil%" || stModele.No_SequencePhoto == "")
            {
                if (stModele.Photos.Count == 0)
                {
                    var contextemetier = _IExtracteur.CreateContexteMetier(Source);
                    if (stModele.CheminDeLaPhoto == "" && (int)_InfoImportation[OptionImportion.PhotoGarant].TBool == 0)
					{
						return;
					}
                    // Keeps exactly one trailing "/" on the configured base path; an empty setting
                    // leaves the base path empty so names are used as they are.
                    string basepathphoto = _InfoImportation[OptionImportion.CheminPhotos].String.TrimEnd('\\', '/') + "/";
					if (basepathphoto == "/")
						basepathphoto = "";
                    List<string> listephotos = EDI.LecteurFile.AvSplit(stModele.CheminDeLaPhoto, (TSeparateur)_InfoImportation[OptionImportion.SeparateurPhoto].Donnee);
					// PhotoGarant: the lookup URL is the configured path plus the size's barcode,
					// or plus the photo path when one is set. A successful response replaces the
					// list with up to nine preview URLs. The loop stops at the first size that
					// yields photos, or after the first attempt when a photo path is set.
					if (_InfoImportation[OptionImportion.PhotoGarant].TBool == TBool.True)
					{
						foreach (var st in stModele.Tailles)
						{

							string urlws = _InfoImportation[OptionImportion.CheminPhotos].String.Trim();
							if (stModele.CheminDeLaPhoto == "")
							{
							urlws += st.Value.Gencod;
							}
							else
								urlws += stModele.CheminDeLaPhoto;
							try
							{
									WebClient com = new WebClient();
                                using (Stream stream = com.OpenRead(urlws))
                                {
                                    var recherPhoto = new DataContractJsonSerializer(typeof(RecherPhotoWeb)).ReadObject(stream) as RecherPhotoWeb;

                                    if (recherPhoto != null)
                                    {
                                        listephotos.Clear();
                                        AddPhoto(recherPhoto.result.P1, listephotos);
                                        AddPhoto(recherPhoto.result.P2, listephotos);
                                        AddPhoto(recherPhoto.result.P3, listephotos);
                                        AddPhoto(recherPhoto.result.P4, listephotos);
                                        AddPhoto(recherPhoto.result.P5, listephotos);
                                        AddPhoto(recherPhoto.result.P6, listephotos);
                                        AddPhoto(recherPhoto.result.P7, listephotos);
                                        AddPhoto(recherPhoto.result.P8, listephotos);
                                        AddPhoto(recherPhoto.result.P9, listephotos);
                                    }
                                }
                                // A single name with "-" is read as a variant number in the two
                                // digits after the dash and expanded to 30 names, wrapping around.
                                // For example, "img-05a.jpg" gives img-05a.jpg to img-30a.jpg,
                                // then img-01a.jpg to img-04a.jpg. A non-numeric pair throws and
                                // is caught and logged below.
                                if (listephotos.Count == 1)
                                {
                                    string ph1 = listephotos[0];
                                    int d = ph1.IndexOf("-");
                                    if ( d >= 0)
                                    {
                                        string trois = ph1.Substring(0, d+1);
                                        string quatre = ph1.Substring(d + 3, ph1.Length - d - 3);

                                        int posvarian = Convert.ToInt32(ph1.Substring(d + 1, 2));

                                        listephotos.Clear();
                                        for (int i = posvarian; i < 31; i++)
                                        {
                                            listephotos.Add(string.Format("{0}{1:d02}{2}", trois,i, quatre));
                                        }
                                        for (int i = 1; i < posvarian; i++)
                                        {
                                            listephotos.Add(string.Format("{0}{1:d02}{2}", trois, i, quatre));
                                        }

                                    }
                                }

								}
                            catch (Exception ex)
							{
								MessageErr("Erreur de lecture de web : " + ex.ToString());
							}


							if (listephotos.Count > 0)
								break;
							else
							{
								if (stModele.CheminDeLaPhoto != "")
									break;
							}
						}
					}
					foreach (string photo in listephotos)
					{

						Image image = null;
								

						string namephoto = basepathphoto + photo;

						// Only these URL schemes are downloaded; any other name is read as a file
						// under the base path.
						if (photo.IndexOf("http://") == 0 || photo.IndexOf("https://") == 0 || photo.IndexOf("ftp://") == 0 || photo.IndexOf("ftps://") == 0)
						{
							Uri uri = new Uri(photo);
							// Cache file name: the model code, "-", and the last URL segment, with
							// invalid file-name characters replaced.
							namephoto = _Chemindetravail + "/" + NomFichierLocal(stModele.Code_Modele + "-" + new FileInfo(uri.LocalPath).Name);

							// A cached file is reused; if it cannot be loaded, it is deleted and
							// fetched again.
							if (File.Exists(namephoto))
							{
								try
								{
									image = Image.FromFile(namephoto, true);
								}
								catch
								{
									image = null;
									File.Delete(namephoto);
								}
							}

							if(image == null)
							{

								// Probes the URL without following redirects, so any status other
								// than 200, a redirect included, skips the photo. For a non-HTTP
								// scheme, the as-cast gives null and the probe is skipped.
								HttpWebRequest request;
								try
								{
									request = WebRequest.Create(photo) as HttpWebRequest;
								}
								catch (NotSupportedException)
								{
									continue;
								}
								if (request != null)
								{
									request.AllowAutoRedirect = false;
									try
									{
										using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
										{
											if (response.StatusCode != HttpStatusCode.OK)
											{
												continue;
											}
										}
									}
									catch (WebException)
									{
										continue;
									}
								}

							// Download failures, a missing file, or an unloadable image each skip
							// only this photo.
							WebClient client = new WebClient();
							try
							{
								client.DownloadFile(photo, namephoto);
							}
							catch
							{
								continue;
							}
							if (!File.Exists(namephoto))
							{
								continue;
							}
							try
							{
								image = Image.FromFile(namephoto);
							}
							catch
							{
								continue;
							}

							}



						}

                        // A local name is loaded directly, and a missing or unreadable file is
                        // skipped.
                        if (image == null)
                        {
                            if (!File.Exists(namephoto))
                            {
                                continue;
                            }
                            try
                            {
                                image = Image.FromFile(namephoto);
                            }
                            catch
                            {
                                continue;
                            }
                        }

                            // Resizes to the configured maximum, re-encodes in the format matching
                            // the file name, and hashes the bytes, so identical source images
                            // always give the same MD5.
                            LoadResources.LoadPack.RetailImg(image, contextemetier.UserParams.LocalComportement.DiaporamaInsertClientPhotoMaxSize);

						_Photo ph = new _Photo()
						{
							NamePhoto = namephoto,
							PhotoBytes = LoadResources.LoadPack.HiResSaveImg(image, norroZo.Utilitaire.MetierSequencePhoto.GetImageFormat(namephoto), null)
						};
						image.Dispose();
						ph.Md5 = IOLicence.Md5Hash.HexaHash(ph.PhotoBytes);
						stModele.Photos.Add(ph);
                        }
                    
					// An existing criteria is compared row by row in index order. A stored index
					// beyond the new list, or a different MD5 or byte length, sets ModifPhoto, and
					// so does a sequence with no rows. A new criteria always sets ModifPhoto.
					if (stModele.No_CritMod != "")
                    {
                        RepGestionSQL.SQLDirectReader readercritmod = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format($@"SELECT p.md5, p.size, lsp.index
FROM sequencephoto AS sp
LEFT JOIN listesequencephoto AS lsp ON(lsp.no_sequencephoto = sp.no_sequencephoto)
LEFT JOIN photo AS p ON(lsp.no_photo = p.no_photo)
WHERE sp.no_sequencephoto IN(SELECT no_sequencephoto FROM critmod WHERE no_critmod = '{stModele.No_CritMod}')
ORDER BY lsp.index"));

                        readercritmod.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                        {
                            bool r = true;
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                r = false;
                                string md5 = SqlDataResult.DataReader.GetString(0);
                                int size = SqlDataResult.DataReader.GetInt32(1);
                                int index = SqlDataResult.DataReader.GetInt32(2);

                                if (index >= stModele.Photos.Count)
                                {
                                    stModele.ModifPhoto = true;
                                    break;
                                }
                                if (stModele.Photos[index].Md5 != md5 || stModele.Photos[index].PhotoBytes.Length != size)
                                {
                                    stModele.ModifPhoto = true;
                                    break;
                                }
                            }
                            if (r)
                            {
                                stModele.ModifPhoto = true;
                            }
                            
                        };
                        readercritmod.Execute(Source);

                    }
                    else
                        stModele.ModifPhoto = true;
                }
            }
        }

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars reports with "_", for example
        /// "A:B" becomes "A_B" on Windows.
        /// </summary>
        private static string NomFichierLocal(string nom)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                nom = nom.Replace(c, '_');
            return nom;
        }

        private void AddPhoto(PhotoWeb p1,  List<string> list)
        {
            if (p1 != null)
                list.Add("http://" + p1.img_preview_zoom.Replace("\\", ""));
        }

        /// <summary>
        /// Collects the criteria number from every row and hands the list back through
        /// ContextReturnData to RechercheExistant.
        /// </summary>
        private void readmodelegencod_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            var modifmodele = new List<string>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                modifmodele.Add(SqlDataResult.DataReader.GetString(0));
            }
            Reader.ContextReturnData = modifmodele;
        }

        /// <summary>
        /// Reads the first row and stops at the second, so the returned count is 0, 1 or 2. With
        /// exactly one row, the numbers and grid are always taken, and with ForceModele off the
        /// categories, sub-family and label are taken from the database too.
        /// </summary>
        private void readModele_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            StuctureModele stModele = (StuctureModele)((object[])Reader.ContextDatas)[0];
            string p = "";
            string s = "";
            string x = "";
            string y = "";
            string _s = "";
            string m = "";
            string libelle = "";
            string ggt = "";

            int nbr = 0;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                ++nbr;
                if (nbr != 1)
                    break;
                p = SqlDataResult.DataReader.GetString(0);
                s = SqlDataResult.DataReader.GetString(1);
                x = SqlDataResult.DataReader.GetString(2);
                y = SqlDataResult.DataReader.GetString(3);
                _s = SqlDataResult.DataReader.GetString(4);
                m = SqlDataResult.DataReader.GetString(5);
                libelle = SqlDataResult.DataReader.GetString(6);
                ggt = SqlDataResult.DataReader.GetString(7);
            }
            if (nbr == 1)
            {
                if ((TBool)_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                {
                    // On ne change que le nécessaire !
                    stModele.No_Categorie1 = p;
                    stModele.No_Categorie2 = s;
                    stModele.No_Categorie3 = x;
                    stModele.No_Categorie4 = y;
                    stModele.No_Sous_Famille = _s;
                    stModele.LibelleModele = libelle;
                }
                stModele.No_Modele = m;
                stModele.No_Grille_Taille = ggt;
            }
            Reader.ContextReturnData = nbr;
        }

        /// <summary>
        /// Returns true when every barcode exists with an article in each store, the same size
        /// label and the same criteria. The criteria test is skipped when CodeDoublon is on. A
        /// barcode not present as a key in Tailles is ignored in the rows. Throws when neither the
        /// model nor the importer provides a store.
        /// </summary>
        private bool _ControlGencod(ProgressTraitment Source, List<string> listegencod, StuctureModele stModele)
        {
            string magasin = "";
            if (stModele.No_Magasin != "")
                magasin = stModele.No_Magasin;
            else
                magasin = StringSQL.GenerationIN(_ListMagasin);

            if (magasin == "")
                throw new logger.FENBEZO_Exception(16777326);

            TTypeDeCode typecode = TTypeDeCode.En_stock;
            if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
                typecode = TTypeDeCode.Code_Polaris;
            else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
                typecode = TTypeDeCode.Code_Bizarre;
            else if (_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)
                typecode = TTypeDeCode.Code_Doublon;

            bool doublonSupport = _InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True;

            RepGestionSQL.SQLDirectReader readermodele = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT co.code, cc.no_libtaille, lt.libelle, a.no_article, cc.no_critmod FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin IN({2})) WHERE co.code IN({0}) AND co.type = '{1}'", DalvaFen.StringSQL.GenerationINCote(listegencod), (int)typecode, magasin));
            readermodele.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                Dictionary<string, int> dicgencodexistant = new Dictionary<string, int>();

                int nodifnb = 0;
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    string gencod = SqlDataResult.DataReader.GetString(0).Trim();
                    if (stModele.Tailles.ContainsKey(gencod))
                    {
                        if (!dicgencodexistant.ContainsKey(gencod))
                            dicgencodexistant.Add(gencod, 0);
                        dicgencodexistant[gencod]++;

                        if (SqlDataResult.DataReader.IsDBNull(3))
                            ++nodifnb;
                        if (SqlDataResult.DataReader.GetString(2) != stModele.Tailles[SqlDataResult.DataReader.GetString(0).Trim()].Taille)
                            ++nodifnb;
                        if (SqlDataResult.DataReader.GetString(4) != stModele.No_CritMod && !doublonSupport)
                            ++nodifnb;
                    }
                }

                // Each barcode must appear once per store in _ListMagasin: with two stores, one
                // barcode needs exactly two rows.
                foreach(int cc in dicgencodexistant.Values)
                {
                    if (cc != _ListMagasin.Count)
                        ++nodifnb;
                }

                stModele.DejaImporter = ((dicgencodexistant.Count == listegencod.Count) && nodifnb == 0);
            };
            readermodele.Execute(Source);
            if (stModele.DejaImporter)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the grid number to use, or "" after logging why none fits. An existing grid is
        /// kept when all sizes are in it; otherwise it may be completed when its compatibility
        /// index is at least 0.45. Without a grid, the sub-family's grid is tried, then the most
        /// compatible grid of the size group, which is completed or replaced by a new one.
        /// CreerGrille on forbids changing grids.
        /// </summary>
        private string GestionTaille(RepGestionBase.ContexteMetier contextemetier, string No_Grille_Taille, List<string> listetaille, string codeagemodele, string codagegrille, string groupedetaille, System.Nullable<long> no_rfs, long no_marque)
        {

            if(listetaille.Count == 0)
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Aucune taille de trouvée : {0} : {1}", codeagemodele, codagegrille));
                return "";
            }
            
            if (listetaille.Count > contextemetier.UserParams.LocalComportement.NombreMaxTaille)
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Grille trop grande : {0} : {1}", codeagemodele, codagegrille));
                return "";
            }


            // The group is trimmed and lower-cased because it is compared with
            // grille_taille.groupeclassification, where null counts as "".
            groupedetaille = groupedetaille.Trim().ToLower();
            

            if (No_Grille_Taille != "")
            {

                long cpt = 0;
                long maxtaille = 0;
                // cpt counts the requested labels present in the grid. maxtaille counts its usable
                // labels: not ".", "?" or blank, and not quarantined.
                contextemetier.SQLReader(string.Format("SELECT count(*), (SELECT count(*) FROM libtaille as lt LEFT JOIN grille_taille as gt USING(no_grille_taille) WHERE lt.no_grille_taille = {0} AND lt.libelle <> '.'  AND lt.libelle <> '?' AND lt.libelle <> '' AND lt.quarantaine = 0 and COALESCE(gt.groupeclassification, '') = '{2}') FROM libtaille as lt1 LEFT JOIN grille_taille as gt1 USING(no_grille_taille) WHERE lt1.no_grille_taille = {0} and lt1.libelle IN({1}) and COALESCE(gt1.groupeclassification, '') = '{2}'", No_Grille_Taille, DalvaFen.StringSQL.GenerationINCote(listetaille), groupedetaille.Replace("'", "''")), (data) =>
                {
                    cpt = data.DataReader.GetInt64(0);
                    maxtaille = data.DataReader.GetInt64(1);
                });

                // For example, 5 requested sizes of which 4 are found: the grid must be completed,
                // or the model fails.
                if (cpt != listetaille.Count)
                {
                    if ((TBool)_InfoImportation[OptionImportion.CreerGrille].TBool == TBool.False)
                    {
                        // Completion needs room below NombreMaxTaille and an index of at least
                        // 0.45; an unnamed grid gets a generated name first.
                        if(maxtaille < contextemetier.UserParams.LocalComportement.NombreMaxTaille)
                        {
                        MetierGrilleTaille g = MetierGrilleTaille.LoadFromGrilleTaille(contextemetier, No_Grille_Taille);

                            decimal ind = g.IndiceCompatibilite(contextemetier, listetaille, false, new List<long>());
                            if (ind < 0.45m)
                            {
                                MessageErr(string.Format("Indice de compatibilité de grille de taille trop faible sur {0} : {2} :\n {1:n2}. La grille ne sera pas complétée", codeagemodele, ind, codagegrille));
                                return "";
                            }

                            if (g.GetGrilleTailleLibelle() == "")
                                g.SetGrilleTailleLibelle("Grille " + DateTime.Now.ToString() + " " + _CptNomTaille++.ToString());
                            try
                            {
                                g.CompleteGrille(contextemetier, listetaille, IExtracteur.GetLog());
                                // Clearing the cache makes the next group lookup reload the
                                // completed grid.
                                DicGroupMetierGT.Clear();
                            }
                            catch (Exception err)
                            {
                                MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, err.ToString(), codagegrille));
                                return "";
                            }
                        }
                        else
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Erreur grille impossible de la compléter : {0} : {1}", codeagemodele, codagegrille));
                            return "";
                        }
                    }
                    else
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Grille incomplète : {0} : {1}", codeagemodele, codagegrille));
                        return "";
                    }
                }
            }
            else
            {
                // With a real sub-family, its grid is taken when it holds at least as many
                // requested labels as were asked for. With several grids, the last row read wins.
                if (no_rfs.HasValue && no_rfs != 16384)
                {
                    long no_gt = 0;
                    long cpttaille = 0;
                    contextemetier.SQLReader(string.Format("SELECT count(*), libtaille.no_grille_taille FROM libtaille LEFT JOIN sous_famille USING(no_grille_taille) WHERE no_sous_famille = {0} AND libtaille.quarantaine = 0 and libtaille.libelle IN({1}) GROUP BY libtaille.no_grille_taille", no_rfs, DalvaFen.StringSQL.GenerationINCote(listetaille), groupedetaille), delegate (RepGestionSQL.SQLReaderResult data)
                     {
                         no_gt = data.DataReader.GetInt64(1);
                         cpttaille = data.DataReader.GetInt64(0);
                     });

                    if (cpttaille >= listetaille.Count)
                    {
                        No_Grille_Taille = no_gt.ToString();
                    }

                }

                if (No_Grille_Taille == "")
                {

                    // Loads all non-quarantined grids of the group once; completing or creating a
                    // grid clears this cache.
                    if (!DicGroupMetierGT.ContainsKey(groupedetaille))
                    {
                        List<MetierGrilleTaille> l = new List<MetierGrilleTaille>();
                        foreach (long notaille in contextemetier.SqlList<long>(string.Format("SELECT no_grille_taille FROM grille_taille as gt1 WHERE COALESCE(gt1.groupeclassification, '') = '{0}' and gt1.quarantaine = 0", groupedetaille.Replace("'", "''"))))
                        {
                            l.Add(MetierGrilleTaille.LoadFromGrilleTaille(contextemetier, notaille));
                        }
                        DicGroupMetierGT.Add(groupedetaille, l);
                    }

                    // Priority list: the grids used by models of the same sub-family and brand,
                    // most used first, then the other grids of that sub-family.
                    List<long> prioritegrille = new List<long>();
                    if (no_rfs.HasValue && no_rfs != 16384)
                    {
                        contextemetier.SQLReader(string.Format("SELECT count(*), m.no_grille_taille FROM  modele as m  WHERE m.no_sous_famille = {0} and m.no_marque = {1} GROUP BY m.no_grille_taille order by count(*)  desc", no_rfs, no_marque), delegate (RepGestionSQL.SQLReaderResult data)
                         {
                             prioritegrille.Add(data.DataReader.GetInt64(1));

                         });

                        contextemetier.SQLReader(string.Format("SELECT count(*), m.no_grille_taille FROM  modele as m  WHERE m.no_sous_famille = {0}  GROUP BY m.no_grille_taille order by count(*)  desc", no_rfs), delegate (RepGestionSQL.SQLReaderResult data)
                        {
                            if (!prioritegrille.Contains(data.DataReader.GetInt64(1)))
                                prioritegrille.Add(data.DataReader.GetInt64(1));
                        });
                    }


                    // Only a strictly higher index replaces the current choice, so the first grid
                    // wins a tie. An empty group leaves g null and the index at -1000.
                    decimal ind = -1000;
                    MetierGrilleTaille g = null;
                    foreach (var grilletaille in DicGroupMetierGT[groupedetaille])
                    {
                        decimal m = grilletaille.IndiceCompatibilite(contextemetier, listetaille, _InfoImportation[OptionImportion.CreerGrille].TBool == TBool.True, prioritegrille);
                        if (ind < m)
                        {
                            ind = m;
                            g = grilletaille;
                        }
                    }

                    if ((TBool)_InfoImportation[OptionImportion.CreerGrille].TBool == TBool.False)
                    {
                        // A new grid is made when the index is below 0.45 and either there are
                        // more than 5 sizes or the index is not positive. With 8 sizes at 0.3 a
                        // new grid is created; with 4 sizes at 0.3 the best grid is completed
                        // instead.
                        if (ind < 0.45m && (listetaille.Count > 5 || ind <= 0))
                        {

                                MetierGrilleTaille grille = new MetierGrilleTaille(contextemetier.UserParams);
                                grille.SetGrilleTailleLibelle(GetNomGrille(contextemetier, groupedetaille, ref _CptNomTaille));
                                grille.SetGrilleTailleGroupeClassification(groupedetaille);
                                try
                                {
                                    grille.CompleteGrille(contextemetier, listetaille, IExtracteur.GetLog());
                                    g = grille;
                                    DicGroupMetierGT.Clear();
                                }
                                catch (Exception err)
                                {
                                    MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, err.ToString(), codagegrille));
                                }
                        }
                        else
                        {
                                if (listetaille.Count <= contextemetier.UserParams.LocalComportement.NombreMaxTaille)
                                {
                                    MetierGrilleTaille grille = g;
                                    if (grille.GetGrilleTailleLibelle() == "")
                                        grille.SetGrilleTailleLibelle(GetNomGrille(contextemetier, groupedetaille, ref _CptNomTaille));
                                    try
                                    {
                                        grille.CompleteGrille(contextemetier, listetaille, IExtracteur.GetLog());
                                    }
                                    catch (Exception err)
                                    {
                                        MessageErr(string.Format("Erreur sur {0} : {2} :\n {1}", codeagemodele, err.ToString(), codagegrille));
                                    }
                                }
                                else
                                {
                                    MessageErr(LoadResources.LoadPack.StringFormat("Grille trop grande : {0} : {1}", codeagemodele, codagegrille));
                                    return "";
                                }
                        }
                    }
                    else
                    {
                        // CreerGrille on: an index below 0.45 only warns, while an index of 0 or
                        // less fails.
                        if (ind < 0.45m)
                        {

                            MessageErr(string.Format("Indice de compatibilité de grille de taille est trop faible sur {0} : {2} :\n {1:n2}. L'utilisation de cette grille de taille est hasardeuse.", codeagemodele, ind, codagegrille));

                        }
                        if (ind <= 0)
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("Grille introuvable : {0} : {1}", codeagemodele, codagegrille));
                            return "";
                        }


                    }
                    No_Grille_Taille = g.GetGrilleTailleNoGrilleTaille().ToString();
                }
            }

            return No_Grille_Taille;
        }

        /// <summary>
        /// Builds a grid name from the group's label, or "Groupe " plus the group, then the current
        /// date in the current culture and the counter. For example, the group "12" labelled
        /// "Chaussures" with a counter of 3 gives "Chaussures &lt;now&gt; 3" and leaves the counter
        /// at 4. An empty group gives "Grille &lt;now&gt; 3".
        /// </summary>
        private string GetNomGrille(RepGestionBase.ContexteMetier ContexteMetier, string GroupeClassification, ref int cptNomTaille)
        {
            if (GroupeClassification == "")
            {
                return "Grille " + DateTime.Now.ToString() + " " + cptNomTaille++.ToString();
            }

            if (_DiclibelleGrille.ContainsKey(GroupeClassification) && _DiclibelleGrille[GroupeClassification] != "")
            {
                return _DiclibelleGrille[GroupeClassification] + " " + DateTime.Now.ToString() + " " + cptNomTaille++.ToString();
            }

            return "Groupe " + GroupeClassification + " " + DateTime.Now.ToString() + " " + cptNomTaille++.ToString();

        }

        /// <summary>
        /// Reads every usable size of every non-quarantined grid, one dictionary per grid keyed by
        /// the trimmed lower-case label. Because of the ORDER BY, the first label kept has the
        /// lowest ordre. The full table is read on every call.
        /// </summary>
        private Dictionary<string, Dictionary<string, _ITaille>> GetGrilles(ProgressTraitment Source) 
        {
            Dictionary<string, Dictionary<string, _ITaille>> listGrille = new Dictionary<string, Dictionary<string, _ITaille>>();

            RepGestionSQL.SQLDirectReader gtaille = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT lt.libelle, lt.ordre, lt.no_grille_taille, lt.no_libtaille, g.libelle \r\nFROM libtaille AS lt\r\nLEFT JOIN grille_taille AS g ON(g.no_grille_taille = lt.no_grille_taille)\r\nWHERE g.quarantaine = 0 and lt.quarantaine = 0 AND lt.libelle <> '.' AND lt.libelle <> '?'\r\nORDER BY lt.no_grille_taille, lt.ordre"));

            gtaille.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    Dictionary<string, _ITaille> DicGrilleTaille;
                    string grille = SqlDataResult.DataReader.GetString(2);
                    if (listGrille.ContainsKey(grille))
                        DicGrilleTaille = listGrille[grille];
                    else
                    {
                        DicGrilleTaille = new Dictionary<string, _ITaille>();
                        listGrille.Add(grille, DicGrilleTaille);

                    }

                    string taill = SqlDataResult.DataReader.GetString(0).Trim().ToLower();
                    if (!DicGrilleTaille.ContainsKey(taill))
                    {
                        _ITaille iTaille = new _ITaille();
                        iTaille.Libelle = taill;
                        iTaille.Ordre = SqlDataResult.DataReader.GetInt32(1);
                        iTaille.No_LibTaille = SqlDataResult.DataReader.GetString(3);
                        iTaille.LibelleGrille = SqlDataResult.DataReader.GetString(4);

                        DicGrilleTaille.Add(taill, iTaille);
                    }
                }
            };
            gtaille.Execute(Source);

            return listGrille;
        }

        /// <summary>
        /// Saves one model: default references, grid choice, tax and label numbers, model and
        /// criteria fields, photos, barcodes, and articles per store. Everything is sent in one
        /// transaction. The model is saved only when ModifModele is set or a new article was added.
        /// A commit callback records the numbers and availability.
        /// </summary>
        public void CreationModele(ProgressTraitment Source, StuctureModele stModele, bool ModifModele)
        {
            RepGestionBase.ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);

            RepGestionBase.Replication.Instructions ins = new RepGestionBase.Replication.Instructions();


            // Any empty or "%nil%" reference becomes 16384, so the Convert.ToInt64 calls below
            // always receive a number.
            ForceChampsDefaut(ref stModele.No_Sous_Famille);
            ForceChampsDefaut(ref stModele.No_Categorie1);
            ForceChampsDefaut(ref stModele.No_Categorie2);
            ForceChampsDefaut(ref stModele.No_Categorie3);
            ForceChampsDefaut(ref stModele.No_Categorie4);




            // The size list comes from the shared grid entry, the union over every model with this
            // grid key, trimmed, lower-cased and deduplicated.
            HashSet<string> LesLibelleTail = new HashSet<string>();
            List<string> listetaille = new List<string>();

            foreach (var t in _DicGrille[stModele.clegrille].Tailles)
            {
                if (!LesLibelleTail.Contains(t.Trim().ToLower()))
                {
                    listetaille.Add(t.Trim().ToLower());
                    LesLibelleTail.Add(t.Trim().ToLower());
                }
            }

            // An empty result means GestionTaille has already logged the failure, so the model is
            // dropped silently here.
            stModele.No_Grille_Taille = GestionTaille(contextemetier, stModele.No_Grille_Taille, listetaille, CodageModele(stModele), CodageGrille(stModele), _DicGrille[stModele.clegrille].groupeclassification, _DicGrille[stModele.clegrille].no_rfs, Convert.ToInt64( stModele.No_Marque));
            if (stModele.No_Grille_Taille == "")
                return;

            // The grids are read again because GestionTaille may just have created or completed
            // one.
            Dictionary<string, Dictionary<string, _ITaille>> listGrille = GetGrilles(Source);
            if (listGrille == null)
                return;


            if (stModele.No_Sous_Famille == "")
                throw new logger.FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Sous-Famille"));

            string no_etiquette = "";
            string no_taxe = "";

            // A real sub-family provides its tax group and label; 16384 skips the read and goes to
            // the fallbacks.
            if (stModele.No_Sous_Famille != "16384")
            {

                var gg = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT no_groupe_taxe, no_etiquette FROM sous_famille WHERE no_sous_famille = '{0}'", stModele.No_Sous_Famille));
                gg.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        no_taxe = SqlDataResult.DataReader.GetString(0);
                        no_etiquette = SqlDataResult.DataReader.GetString(1);
                    }
                };
                gg.Execute(Source);
            }

            // Tax fallback: the user default first, then the tax group used by the most
            // sub-families.
            if (no_taxe == "")
            {
                no_taxe = Parametre.CurrentUser.Params.LocalComportement.TaxeDefault;
                if (no_taxe == "")
                {
                    var gg = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT no_groupe_taxe FROM (SELECT no_groupe_taxe,  count(*) as cpt FROM sous_famille WHERE no_groupe_taxe is not null GROUP BY no_groupe_taxe) As t ORDER BY cpt  desc LIMIT 1"));
                    gg.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            no_taxe = SqlDataResult.DataReader.GetString(0);
                        }
                    };
                    gg.Execute(Source);
                }
            }

            // Label fallback, built the same way as the tax fallback.
            if (no_etiquette == "")
            {
                no_etiquette = Parametre.CurrentUser.Params.LocalComportement.EtiquetteDefault;
                if (no_etiquette == "")
                {
                    var gg = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT no_etiquette FROM (SELECT no_etiquette,  count(*) as cpt FROM sous_famille WHERE no_etiquette is not null GROUP BY no_etiquette) As t ORDER BY cpt  desc LIMIT 1"));
                    gg.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            no_etiquette = SqlDataResult.DataReader.GetString(0);
                        }
                    };
                    gg.Execute(Source);
                }
            }

            // The Force settings replace whatever was found with the user defaults.
            if (Parametre.CurrentUser.Params.LocalComportement.ForceEtiquette)
            {
                no_etiquette = Parametre.CurrentUser.Params.LocalComportement.EtiquetteDefault;
            }
            if (Parametre.CurrentUser.Params.LocalComportement.ForceTaxe)
            {
                no_taxe = Parametre.CurrentUser.Params.LocalComportement.TaxeDefault;
            }

            TypeParametre.Arrondi arrondi = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;
            // ---------------------------------

            MetierModele modele;
            MetierModele.CritMod critmod;
            // An existing criteria loads its model. An existing model gets a new criteria, and
            // otherwise both are new.
            if (stModele.No_CritMod != "")
            {
                modele = MetierModele.LoadFromCritMod(contextemetier, Convert.ToInt64(stModele.No_CritMod));
                critmod = modele.GetCritMod(Convert.ToInt64(stModele.No_CritMod));
            }
            else if (stModele.No_Modele != "")
            {
                modele = MetierModele.LoadFromModeleOnly(contextemetier, Convert.ToInt64(stModele.No_Modele));
                critmod = modele.GetCritMod(modele.AddCritMod());
            }
            else
            {
                modele = new ralrifen_GestionStock.Metier.Mouvement.MetierModele();
                critmod = modele.GetCritMod(modele.AddCritMod());
            }

            // Every number string must be numeric here, or Convert.ToInt64 throws.
            modele.SetModeleGrilleTaille(Convert.ToInt64(stModele.No_Grille_Taille));
            modele.SetModeleSous_Famille(Convert.ToInt64(stModele.No_Sous_Famille));
            modele.SetModeleCategorie(1, Convert.ToInt64(stModele.No_Categorie1), "");
            modele.SetModeleCategorie(2, Convert.ToInt64(stModele.No_Categorie2), "");
            modele.SetModeleCategorie(3, Convert.ToInt64(stModele.No_Categorie3), "");
            modele.SetModeleCategorie(4, Convert.ToInt64(stModele.No_Categorie4), "");
            modele.SetModeleMarque(Convert.ToInt64(stModele.No_Marque));
            modele.SetModeleLibelle(stModele.LibelleModele);
            modele.SetModeleCode_Modele(stModele.Code_Modele);
            modele.SetModeleGroupeTaxe(Convert.ToInt64(no_taxe));
            modele.SetModeleEtiquette(Convert.ToInt64(no_etiquette));
            modele.SetModeleEcoTaxe(stModele.Ecotaxe);
            modele.SetModeleCodeRef(stModele.MCodeReg);

            // Zoning is written only when the source gives one and it differs from the current
            // value.
            if (stModele.ZoneModele != "")
            {
                if (modele.GetModeleZonage() != stModele.ZoneModele)
                    modele.SetModeleZonage(stModele.ZoneModele);
            }

            modele.SetModeleCodeDouane(stModele.CodeDouane);
            modele.SetModelePays(stModele.NoPays);

            // Weight is written in grams and the dimensions in centimetres.
            if (stModele.Indices != "")
                modele.SetModeleEncombrement(Convert.ToInt32(stModele.Indices));
            if (stModele.Poids != "")
                modele.SetModelePoids(Convert.ToInt32(stModele.Poids), UnitePoid.Gr);
            if (stModele.Longueurs != "" && stModele.Largeurs != "" && stModele.Hauteurs != "")
            {
                modele.SetModeleHauteur(Convert.ToInt32(stModele.Hauteurs), UniteMettre.Centimètre);
                modele.SetModeleLargeur(Convert.ToInt32(stModele.Largeurs), UniteMettre.Centimètre);
                modele.SetModeleLongueur(Convert.ToInt32(stModele.Longueurs), UniteMettre.Centimètre);
            }

            // PASurTTC: PCF is treated as tax-included. The tax part PCF*taux/(taux+1) is removed,
            // then the P100Pa percentage is applied. For example, PCF 120, taux 0.2 and 50% give a
            // tax part of 20 and 100 * 50 / 100 = 50. The result is written into all three
            // purchase prices. A null rate makes Convert.ToDecimal give 0.
            if (_InfoImportation[OptionImportion.PASurTTC].TBool == TBool.True)
            {

                decimal taux = Convert.ToDecimal(contextemetier.SQLReader("SELECT taux FROM groupe_taxe LEFT JOIN taxe USING(no_groupe_taxe) LEFT JOIN tauxtaxe USING(no_taxe) WHERE no_groupe_taxe = " + no_taxe + " AND date_debut <= '" + DalvaFen.StringSQL.FormatSQLDate(DateTime.UtcNow) + "' AND date_fin >= '" + DalvaFen.StringSQL.FormatSQLDate(DateTime.UtcNow) + "' and ordre = 1 LIMIT 1"));
                foreach (var st in stModele.Tailles.Values)
                {
                    decimal ht = Math.Round(st.PCF * taux / (taux + 1), 2);
                    decimal purevient = Math.Round((st.PCF - ht) * Convert.ToInt32(_InfoImportation[OptionImportion.P100Pa].Donnee) / 100.0m, 2);
                    st.PARevient = purevient;
                    st.PA_Reel = purevient;
                    st.PCF = purevient;
                }
            }

            if (stModele.ZoneCritmod != "")
            {
                if (critmod.Zonage != stModele.ZoneCritmod)
                    critmod.SetZonage(stModele.ZoneCritmod);
            }
            critmod.SetNiveau(1, stModele.No_Niveau1, stModele.N1);
            critmod.SetNiveau(2, stModele.No_Niveau2, stModele.N2);
            critmod.SetNiveau(3, stModele.No_Niveau3, stModele.N3);
            critmod.SetNiveau(4, stModele.No_Niveau4, stModele.N4);
            critmod.SetLibelle(stModele.LibelleCritere);
            critmod.SetTag(stModele.TagCritere);
            critmod.SetCollection(Convert.ToInt64(stModele.No_Collection), "");
            critmod.SetSaison(Convert.ToInt64(stModele.No_Saison), "");
            critmod.SetPrixDif(stModele.Pm);
            critmod.SetVrac(stModele.Vrac);

            critmod.CodeRef = stModele.CCodeReg;

            if (stModele.NomGrilleCollis != "")
            {
                MetierColis colis = MetierColis.LoadFromColisGrilleLibelle(contextemetier, stModele.NomGrilleCollis);
                critmod.SetNoColisGrille(colis.GetColisGrilleNoColisGrille());
            }
            else
                critmod.SetNoColisGrille(null);






            // With ForceModele off, an existing model is marked as not to be modified.
            if ((TBool)_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False && stModele.No_CritMod != "")
            {
                modele.ForceNonModification();
            }



            // Photos are written only when ModifPhoto is set. An empty list clears the sequence;
            // otherwise a new sequence replaces the old number, and a save failure is logged and
            // leaves the criteria's sequence unchanged.
            if (stModele.ModifPhoto)
            {
                if (stModele.Photos.Count == 0)
                {
                    critmod.SetNoSequencePhoto(null);
                }
                else
                {
                    norroZo.Utilitaire.MetierSequencePhoto sequencephoto = new norroZo.Utilitaire.MetierSequencePhoto(contextemetier.UserParams);
                    sequencephoto.SetOldNoSequencePhoto(stModele.No_SequencePhoto);

                    foreach (var ph in stModele.Photos)
                    {
                        sequencephoto.AddPhoto(ph.NamePhoto);
                    }
                    try
                    {
                        sequencephoto.Sauvegarde(contextemetier, true);

                        critmod.SetNoSequencePhoto(sequencephoto.GetSequencePhotoNoSequencePhoto());
                        _IExtracteur.Message(LoadResources.LoadPack.StringFormat("Importation photo de : {0}", stModele.CheminDeLaPhoto));
                    }
                    catch (Exception ex)
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Erreur d'importation photo de : {0}", stModele.CheminDeLaPhoto));
                        IExtracteur.WriteException(ex);
                    }
                }
            }

            // -1 marks that no earlier size has been seen yet.
            decimal pcf = -1.0m;
            decimal pv = -1.0m;
            decimal pvht = -1.0m;
            decimal pa = -1.0m;

            TTypeDeCode type_de_code = TTypeDeCode.En_stock;
            if (_InfoImportation[OptionImportion.CodePolaris].TBool == TBool.True)
                type_de_code = TTypeDeCode.Code_Polaris;
            else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)
                type_de_code = TTypeDeCode.Code_Bizarre;
            else if (_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)
                type_de_code = TTypeDeCode.Code_Doublon;

            // notmove is false for Code_Polaris; otherwise it is true unless NotCodeMove is on. It
            // is passed to AddGencod.
            bool notmove = false;
            if (type_de_code == TTypeDeCode.Code_Polaris)
                notmove = false;
            else
                notmove = _InfoImportation[OptionImportion.NotCodeMove].TBool == TBool.False;

            MetierGencod gencod = modele.AddGencod(contextemetier, true, notmove, type_de_code);
            // A grid missing from the list (quarantined) stops the save.
            if (!listGrille.ContainsKey(stModele.No_Grille_Taille))
            {
                MessageErr(LoadResources.LoadPack.StringFormat("La grille de taille du modele est en quarantaine : {0}", CodageModele(stModele)));
                return;
            }
            Dictionary<string, _ITaille> listegrille = listGrille[stModele.No_Grille_Taille];
            foreach (structureTaille st in stModele.Tailles.Values)
            {
                st.Taille = st.Taille.Trim().ToLower();
                if (listegrille.ContainsKey(st.Taille))
                {
                    // "_auto_" asks for a generated barcode, only when the criteria has no
                    // En_stock code for that size. The prefix is DebutGencod padded to 12 with
                    // "_", then "<key>": "123" becomes "123_________<key>".
                    if (st.Gencod.IndexOf("_auto_") >= 0)
                    {
						long count = 0;
						if(listegrille[st.Taille].No_LibTaille != "" && stModele.No_CritMod != "")
						{
							count = Convert.ToInt64(contextemetier.SQLReader(string.Format("SELECT count(*) FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) WHERE cc.no_libtaille = {0} and cc.no_critmod = {1} AND c.type = {2}", listegrille[st.Taille].No_LibTaille, stModele.No_CritMod, (int)TTypeDeCode.En_stock)));
						}
						if(count == 0)
						{
							string debutautogencod = _InfoImportation[OptionImportion.DebutGencod].String;
							debutautogencod = debutautogencod.PadRight(12, '_');
							debutautogencod += "<key>";
							gencod.AddGencodAutoCalcul(critmod, modele.GetTaille(Convert.ToInt64(listegrille[st.Taille].No_LibTaille)), debutautogencod);
							ModifModele = true;
						}
					}
                    else
                    if (st.Gencod != "")
                    {
                        // A code without a number is new, which forces a save.
                        var n0_code = gencod.AddGencod(critmod, modele.GetTaille(Convert.ToInt64(listegrille[st.Taille].No_LibTaille)), st.Gencod).No_Code;
                        if (!n0_code.HasValue)
                            ModifModele = true;
                    }
                    if (st.GencodBis != "")
                    {
                        long? n0_code = gencod.AddGencod(critmod, modele.GetTaille(Convert.ToInt64(listegrille[st.Taille].No_LibTaille)), st.GencodBis).No_Code;
                        if (!n0_code.HasValue)
                            ModifModele = true;
                    }

                }
                // Each size's prices are compared with the previous size only: S at 10/20 followed
                // by M at 10/22 sets the multi-price flag, and an existing criteria not yet
                // multi-price is also marked modified.
                if (pcf != -1.0m)
                {
                    if (pcf != st.PCF || pv != st.Pv || pa != st.PA_Reel || pvht != st.PvHT)
                    {
                        if (stModele.No_CritMod == "")
                        {
                            stModele.Pm = true;
                            critmod.SetPrixDif(true);
                        }
                        else
                            if (!critmod.Pm)
                        {
                            critmod.SetPrixDif(true);
                            ModifModele = true;
                            stModele.Pm = true;
                        }
                    }
                }
                pcf = st.PCF;
                pv = st.Pv;
                pvht = st.PvHT;
                pa = st.PA_Reel;
            }


            // Articles go to the model's own store or, when it has none, to every configured
            // store.
            List<string> listemagasin = null;
            if (stModele.No_Magasin != "")
            {
                listemagasin = new List<string>();
                listemagasin.Add(stModele.No_Magasin);
            }
            else
                listemagasin = _ListMagasin;

            bool newarticle = false; 

            foreach (string magasin in listemagasin)
            {
                Dictionary<string, int> dictailleexiste = new Dictionary<string, int>();

                decimal _PA = 0m;
                decimal _PAMP = 0m;
                decimal _PV = 0m;
                decimal _PCF = 0m;
                decimal _PVHT = 0m;

                bool test = false;


                // For an existing single-price criteria, the prices of the first article in this
                // store replace the imported prices for all sizes, and test records that they were
                // found.
                if (stModele.No_CritMod != "")
                {
                    if (!stModele.Pm)
                    {
                        decimal r_pcf = 0, r_pa = 0, r_pv = 0, r_pamp = 0, r_pvht = 0;
                        RepGestionSQL.SQLDirectReader readerprix = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT a.pa_hc, a.pa, a.pva, a.pamp, a.pvaht FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}'", stModele.No_CritMod, magasin));
                        readerprix.DatasTraitment += delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                test = true;
                                r_pcf = SqlDataResult.DataReader.GetDecimal(0);
                                r_pa = SqlDataResult.DataReader.GetDecimal(1);
                                r_pv = SqlDataResult.DataReader.GetDecimal(2);
                                r_pamp = SqlDataResult.DataReader.GetDecimal(3);
                                r_pvht = SqlDataResult.DataReader.GetDecimal(4);
                                break;
                            }
                        };
                        readerprix.Execute(Source);
                        if (test)
                        {
                            _PCF = r_pcf;
                            _PA = r_pa;
                            _PV = r_pv;
                            _PVHT = r_pvht;
                            _PAMP = r_pamp;
                        }
                    }
                    // Lists the sizes that already have articles in this store, with their qsm.
                    contextemetier.SQLReader(string.Format("SELECT DISTINCT a.no_libtaille, a.qsm FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}'", stModele.No_CritMod, magasin), delegate (RepGestionSQL.SQLReaderResult data)
                    {
                        dictailleexiste.Add(data.DataReader.GetString(0), data.DataReader.GetInt32(1));
                    });
                }

                foreach (structureTaille st in stModele.Tailles.Values)
                {
                    if (!test)
                    {
                        _PA = st.PA_Reel;
                        _PCF = st.PCF;
                        _PV = st.Pv;
                        _PVHT = st.PvHT;
                        _PAMP = st.PA_Reel;
                    }

                    if (listegrille.ContainsKey(st.Taille))
                    {

                        RepMetier.TClassTable article;

                        // An existing article gets a qsm update when the stock alert is active and
                        // different. It is added again only when the model changed and is not
                        // multi-price.
                        if (dictailleexiste.ContainsKey(listegrille[st.Taille].No_LibTaille))
                        {
                            if (_InfoImportation[ChampDImportation.StockAlert].Actif && dictailleexiste[listegrille[st.Taille].No_LibTaille] != st.StockA)
                            {
                                InstructionUpdateWithCondition instructionupdate = new InstructionUpdateWithCondition("article", new Field[] { new Field("qsm", st.StockA) }, "no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", new Field[] { new Field("no_critmod", stModele.No_CritMod), new Field("no_libtaille", listegrille[st.Taille].No_LibTaille), new Field("no_magasin", magasin) });
                                ins.Add(instructionupdate);
                            }

                            if (stModele.Pm || !ModifModele)
                                continue;

                          
                        }

                        
							// Currency conversion applies only to imported prices (test false).
							// Inversermonnaies swaps the direction. Sale prices are converted and
							// rounded only when ChangementMonnaisPA is off.
							if (_ForcerMonnaies && !test)
                            {
                                MetierMonnaiesParites Container;
                                MetierMonnaiesParites Return;

                                if ((TBool)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == TBool.False)
                                {
                                    Container = RetourMonnaiesMagasin(contextemetier, magasin);
                                    Return = _MetierMonnaiesParites;
                                }
                                else
                                {
                                    Return = RetourMonnaiesMagasin(contextemetier, magasin);
                                    Container = _MetierMonnaiesParites;
                                }
                                _PCF = Container.ToConvert(_PCF, Return, _UserParams.LocalComportement.TailleDecimal);
                                _PA = Container.ToConvert(_PA, Return, _UserParams.LocalComportement.TailleDecimal);
                                if ((TBool)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == TBool.False)
                                {
                                    _PV = arrondi.Round(Container.ToConvert(_PV, Return, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                                    _PVHT = arrondi.Round(Container.ToConvert(_PVHT, Return, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);

                                }

                                _PAMP = Container.ToConvert(_PAMP, Return, _UserParams.LocalComportement.TailleDecimal);

                            }
                        

                        article = critmod.AddArticle(contextemetier, Convert.ToInt64(magasin), Convert.ToInt64(listegrille[st.Taille].No_LibTaille),_PCF, _PA, _PV, _PVHT);

                        if(_InfoImportation[ChampDImportation.StockAlert].Actif)
                            
                            article["qsm"] = st.StockA;

                        newarticle = true;

                        // A size with zero sale prices is still created, but logged.
                        if (_PV == 0.0m && _PVHT == 0.0m)
                        {
                            MessageErr(LoadResources.LoadPack.StringFormat("La taille ({0}) pour le modèle ({1}) a un prix de vente à 0", st.Taille, CodageModele(stModele)));
                        }

                    }
                    else
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("La taille ({0}) n'existe pas pour le modèle ({1})", st.Taille, CodageModele(stModele)));
                    }
                }
            }

            // Runs when the transaction closes: records the saved numbers, flags the model, and
            // writes the availability with the grids read above.
            contextemetier.Transaction(true).EvCloture += delegate (object sender, RepGestionBase.ContexteMetier.ContextEventCommitArgs e)
              {
                  stModele.No_CritMod = critmod.No_CritMod.ToString();
                  stModele.No_Modele = modele.GetModeleNoModele().ToString();
                  stModele.DejaImporter = true;


                  if (stModele.No_CritMod != "" && stModele.No_CritMod != null)
                  {
                      DispoModele(contextemetier, stModele, listGrille);
                  }
              };

            // The ref_rfs_modele link is added only when the model saved and a reference
            // sub-family is known. A cancel rolls back silently; any other error is logged and
            // rolls back.
            try
            {
                Instructions instructions = new Instructions();
                if (ModifModele || newarticle)
                {
                    _IExtracteur.Message(LoadResources.LoadPack.StringFormat("{1} de : {0}", CodageModele(stModele), newarticle ? "Importation" : "Modification"));
                    modele.Sauvegarde(contextemetier, true);

                    if (modele.GetPrincipalMagicField("no_modele") != null && stModele.No_Ref_Sous_Famille != "")
                    {
                        InstInsertLienMagic inslien = new InstInsertLienMagic("ref_rfs_modele", new Field[] { new Field("no_ref_sous_famille", stModele.No_Ref_Sous_Famille), modele.GetPrincipalMagicField("no_modele") }, false);
                        instructions.Add(inslien);
                    }
                }

                instructions.Add(ins);

                if (instructions.Count > 0)
                    contextemetier.SendToReplicateur(instructions, RepPriorities.Deffered, JobTypes.Import, null, false);

                contextemetier.Commit();
            }
            catch (TemplateObjet.CancelException)
            {
                contextemetier.RollBack();
            }
            catch (Exception ex)
            {
                MessageErr(LoadResources.LoadPack.StringFormat("Erreur d'importation de : {0}", CodageModele(stModele)));
                IExtracteur.WriteException(ex);
                contextemetier.RollBack();
            }           
        }

        /// <summary>
        /// Writes availability for each size found in the model's grid. Nothing is done when the
        /// grid list is null or lacks the model's grid.
        /// </summary>
        private void DispoModele(RepGestionBase.ContexteMetier contextemetier, StuctureModele stModele, Dictionary<string, Dictionary<string, _ITaille>> ListGrille)
        {
            if(ListGrille != null)
            if (ListGrille.ContainsKey(stModele.No_Grille_Taille))
            {
                Dictionary<string, _ITaille> taillegril = ListGrille[stModele.No_Grille_Taille];
                MetierDisponibilite da = MetierDisponibilite.LoadFromCritmod(contextemetier, stModele.No_CritMod, true);

                foreach (var st in stModele.Tailles.Values)
                {
                    if (taillegril.ContainsKey(st.Taille))
                    {
                        da.AddDispo(Convert.ToInt64(taillegril[st.Taille].No_LibTaille), st.TypeDispo, st.DateDispo, st.StockFourn, st.TypeDispoPack, st.DateDispoPack, st.DateMEP, st.VracTaille);
                    }
                }
                da.Sauvegarde(contextemetier, true);
            }
        }

        /// <summary>
        /// Replaces "" or "%nil%" with the default number 16384; any other value stays as it is.
        /// </summary>
        private void ForceChampsDefaut(ref string No_Interne)
        {
            if (No_Interne == "" || No_Interne == "%nil%")
                No_Interne = "16384";
        }

        /// <summary>
        /// Resets progress and clears only the model dictionary; grids and caches are not cleared
        /// here.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des modèles"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des modèles"));
            _DicListeModele.Clear();
        }

        /// <summary>
        /// Sends the instructions even when the list is empty; the message is shown only when there
        /// is something to send.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            if (_Instructions.Count > 0)
            {
                IExtracteur.Message(LoadResources.LoadPack.Translate("Création des nouveaux mappages"));
            }

            IExtracteur.CreateContexteMetier().SendToReplicateur(20, _Instructions, RepPriorities.Deffered, JobTypes.Import, null, false);
        }

        /// <summary>
        /// Builds the model label used in messages: the upper-case code, "-", and the four level
        /// labels passed through FormatString.SansChaineVide.
        /// </summary>
        private string CodageModele(StuctureModele StuctureModele)
        {
            return string.Format("{0}-{1}", StuctureModele.Code_Modele.ToUpper(), FormatString.SansChaineVide(new string[] { StuctureModele.N1, StuctureModele.N2, StuctureModele.N3, StuctureModele.N4 }));
        }

        /// <summary>
        /// Lists the upper-case sizes in dictionary order, for example "S, M, L".
        /// </summary>
        private string CodageGrille(StuctureModele StuctureModele)
        {
            StringBuilder sb = new StringBuilder();
            int h = 0;
            foreach (var c in StuctureModele.Tailles.Values)
            {
                if (h > 0)
                    sb.Append(", ");
                sb.Append(c.Taille.ToUpper());
                h++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the cached country, or queries the pays table comparing unaccented names and
        /// caches a hit. A miss returns null.
        /// </summary>
        private (long, string)? _Pays(RepGestionBase.ContexteMetier ContexteMetier, string pays)
        {
            if (_DicPays.ContainsKey(pays))
                return _DicPays[pays];

            ContexteMetier.SQLReader(string.Format("SELECT DISTINCT polaris_unaccent(pays), no_pays FROM pays WHERE polaris_unaccent(pays) = polaris_unaccent('{0}') ", pays.Replace("'", "''")), delegate (RepGestionSQL.SQLReaderResult data)
            {
                _DicPays.Add(pays, (data.DataReader.GetInt64(1), data.DataReader.GetString(0)));
            });

            if (_DicPays.ContainsKey(pays))
                return _DicPays[pays];

            return null;
        }
    }
}
