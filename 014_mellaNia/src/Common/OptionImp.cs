/*
 * Stores import settings for each import type and keeps them in step with the enum fields and
 * options that apply to that type. OptionImp holds a serialized list of InfoImportation. Its
 * indexer rebuilds lookup dictionaries after deserialization, creates missing entries, and
 * refreshes each entry's field and parameter lists from the enums, filtered by their TagTImp
 * attribute. InfoChamp holds the column layout, the filters and the working value of one field.
 * MiseEnBonneForme splits, filters and normalizes that value before the typed getters parse it.
 * TagTParam gives default values to new parameters and uses DefDefautArrondi for the rounding
 * button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using logger;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;
using LoadResources;

namespace mellaNia.Common
{
    /// <summary>
    /// XmlInclude lets the XML serializer read and write these types when they sit in object-typed
    /// fields such as InfoParam.Donnee.
    /// </summary>
    [XmlInclude(typeof(TBool))]
    [XmlInclude(typeof(TSeparateur))]
    [XmlInclude(typeof(Arrondi))]
    [XmlInclude(typeof(TEncoding))]
    [XmlInclude(typeof(TDate))]
    [XmlInclude(typeof(NormeEDI))]
    [XmlInclude(typeof(TType_Bon))]
    [XmlInclude(typeof(TBonMvt))]
    public class OptionImp : SerializableXml<OptionImp>
    {
        #region Serialization
        
        /// <summary>
        /// Lookup by import type. It is private, so it is left out of the XML, and it stays null
        /// after deserialization until ControlDic rebuilds it from InfoImportations.
        /// </summary>
        [NonSerialized]
        Dictionary<TImp, InfoImportation> _DicInfoImportations;
        /// <summary>
        /// Initialise les dictionaires volontairement préserver des serialisation
        /// </summary>
        public void ControlDic()
        {
            // The dictionary is built only once, so entries added straight to InfoImportations
            // afterwards are not indexed. Two entries with the same TypeImportation make Add
            // throw.
            if (_DicInfoImportations == null)
            {
                _DicInfoImportations = new Dictionary<TImp, InfoImportation>();
                foreach (InfoImportation InfoImportation in this.InfoImportations)
                {
                    _DicInfoImportations.Add(InfoImportation.TypeImportation, InfoImportation);
                    // Each child builds its own field and parameter lookups here, and ReturnChamps
                    // and ReturnParams need them before they run.
                    InfoImportation._ControlDic();
                }
            }
        }
        /// <summary>
        /// Never returns null. An unknown type gets a new entry, which is added to both the lookup
        /// and the serialized list so it is saved with the rest.
        /// </summary>
        public InfoImportation this[TImp TImp]
        {
        get {
            ControlDic();
            InfoImportation InfoImportation = null;
            if (!_DicInfoImportations.ContainsKey(TImp))
            {
                InfoImportation = new InfoImportation(); InfoImportation.TypeImportation = TImp;
                InfoImportation._ControlDic();
                _DicInfoImportations.Add(InfoImportation.TypeImportation,InfoImportation );
                InfoImportations.Add(InfoImportation);
            }
            else InfoImportation = _DicInfoImportations[TImp];

            // Each read rebuilds both serialized lists from the enums, so they hold only the
            // fields and options that apply to this type, in enum order. Stored objects and their
            // settings are reused.
            InfoImportation.InfoChamps  = InfoImportation.ReturnChamps();
            InfoImportation.InfoParams = InfoImportation.ReturnParams(TImp);
            return InfoImportation;
            }
        }
        public List<InfoImportation> InfoImportations = new List<InfoImportation>();
        #endregion
        #region Default
        /// <summary>
        /// Default rounding: one bound of type Arrondi holding two ArrondireA entries left at their
        /// default values. Each call builds a new object, so callers do not share it.
        /// </summary>
        public static Arrondi DefDefautArrondi()
        {
            Arrondi Arrondi = new Arrondi();
            Arrondi.BorneArrondis.Add(new BorneArrondi());
            Arrondi.BorneArrondis[0].TArrondi = BorneArrondi.TypeArrondi.Arrondi;
            Arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            Arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());

            return Arrondi;
        }

        #endregion
    }
    public class InfoImportation
    {
        #region Serialization
        public TImp TypeImportation;
        public List<InfoChamp> InfoChamps = new List<InfoChamp>();
        public List<InfoParam> InfoParams = new List<InfoParam>();

        #endregion
        #region Poubelles
        /// <summary>
        /// Both lookups are private, so they are not written to XML; _ControlDic rebuilds them from
        /// the lists.
        /// </summary>
        [NonSerialized]
        Dictionary<ChampDImportation, InfoChamp> _DicInfoInfoChamps;
        [NonSerialized]
        Dictionary<OptionImportion, InfoParam> _DicInfoInfoParams;
        /// <summary>
        /// Builds each lookup once, when it is null. A duplicate TypeChamp or OptionImportion in
        /// the lists makes Add throw.
        /// </summary>
        internal void _ControlDic()
        {
            if (_DicInfoInfoChamps == null)
            {
                _DicInfoInfoChamps = new Dictionary<ChampDImportation, InfoChamp>();
                foreach (InfoChamp InfoChamp in InfoChamps)
                {_DicInfoInfoChamps.Add(InfoChamp.TypeChamp, InfoChamp);}
            }
            if (_DicInfoInfoParams == null)
            {
                _DicInfoInfoParams = new Dictionary<OptionImportion, InfoParam>();
                foreach (InfoParam InfoParam in InfoParams)
                {_DicInfoInfoParams.Add(InfoParam.OptionImportion, InfoParam);}
            }
        }
        /// <summary>
        /// Needs _ControlDic to have run first, because the lookup is used without a null check.
        /// Member D is skipped. A member is kept only when its TagTImp tag holds every bit of
        /// TypeImportation: with tag 5 and type 4, 5 &amp; 4 = 4, so it is kept; with type 2 the
        /// result is 0, so it is skipped. Missing fields are created and stored in the lookup.
        /// </summary>
        public List<InfoChamp> ReturnChamps()
        {
            List<InfoChamp> InfoChamps = new List<InfoChamp>();
            foreach (ChampDImportation CDI in Enum.GetValues(typeof(ChampDImportation)))
            {
                if (CDI == ChampDImportation.D || (TagTImp.Return(CDI) & TypeImportation) != TypeImportation) continue;
                if (!_DicInfoInfoChamps.ContainsKey(CDI))
                {
                    InfoChamp InfoChamp = new InfoChamp();
                    InfoChamp.TypeChamp = CDI;
                    InfoChamps.Add(InfoChamp);
                    _DicInfoInfoChamps.Add(CDI,InfoChamp );
                }
                else InfoChamps.Add(_DicInfoInfoChamps[CDI]);
            }return InfoChamps;
        }
        /// <summary>
        /// Uses the same filter and precondition as ReturnChamps. A new parameter starts with the
        /// default from TagTParam.Defaut. Every returned parameter, new or stored, has Imp set to
        /// the given type.
        /// </summary>
        public List<InfoParam> ReturnParams(TImp TImp)
        {
            List<InfoParam> InfoParams = new List<InfoParam>();
            foreach (OptionImportion OI in Enum.GetValues(typeof(OptionImportion)))
            {
                if (OI == OptionImportion.D || (TagTImp.Return(OI) & TypeImportation) != TypeImportation) continue;
                if (!_DicInfoInfoParams.ContainsKey(OI))
                {
                    InfoParam InfoParam = new InfoParam();
                    InfoParam.OptionImportion = OI;
                    InfoParam.Donnee = TagTParam.Defaut(InfoParam.OptionImportion);
                    InfoParam.Imp = TImp;
                    InfoParams.Add(InfoParam);
                    _DicInfoInfoParams.Add(OI, InfoParam);
                }
                else
                {
                    var q = _DicInfoInfoParams[OI];
                    q.Imp = TImp;
                    InfoParams.Add(q);
                }
            }return InfoParams;
        }
        /// <summary>
        /// Throws KeyNotFoundException for an option that was never stored, unlike the field
        /// indexer below.
        /// </summary>
        public InfoParam this[OptionImportion OptionImportion]{get
        {
            _ControlDic();
            return _DicInfoInfoParams[OptionImportion];
        }}

        /// <summary>
        /// An unknown field gives a fresh InfoChamp that is not stored; with Colonne and Fin at 0,
        /// its Actif is false.
        /// </summary>
        public InfoChamp this[ChampDImportation ChampDImportation]{get
        {
            _ControlDic();
            if (_DicInfoInfoChamps.ContainsKey(ChampDImportation))
                return _DicInfoInfoChamps[ChampDImportation];
            else return new InfoChamp();
        }}
        public bool ContainsKey(OptionImportion OptionImportion)
        {
            _ControlDic();
            return _DicInfoInfoParams.ContainsKey(OptionImportion);
        }
        public bool ContainsKey(ChampDImportation ChampDImportation)
        {
            _ControlDic();
            return _DicInfoInfoChamps.ContainsKey(ChampDImportation);
        }
        #endregion
    }
    /// <summary>
    /// Describes where one field sits in an import line and how its raw text is cut and cleaned.
    /// Champ and ChampBrut hold the value of the line being read.
    /// </summary>
    public class InfoChamp
    {
        #region Serialization
        public ChampDImportation TypeChamp;
        public List<InfoFiltre> InfoFiltres = new List<InfoFiltre>();
        public int Colonne ;
        public int Debut;
        public int Fin ;
        public bool InterChamps;
        public string Caracteres = "";
        public int IChaColonne ;
        public List<InfoFiltreSupp> Supprimers = new List<InfoFiltreSupp>();
        public bool Filtre;
        public string Condition  = "";
        #endregion
        #region Poubelles
        /// <summary>
        /// Maps lowercased ChampBrut to its filter. When entries differ only in case, the first one
        /// wins.
        /// </summary>
        [NonSerialized]
        internal Dictionary<string, InfoFiltre> _DicInfoFiltres;

        private void _ControlDic()
        {
            if (_DicInfoFiltres == null)
            {
                _DicInfoFiltres = new Dictionary<string, InfoFiltre>();
                foreach (var q in InfoFiltres)
                {
                    if (!_DicInfoFiltres.ContainsKey(q.ChampBrut.ToLower()))
                        _DicInfoFiltres.Add(q.ChampBrut.ToLower(), q);
                }
            }
        }
        /// <summary>
        /// The lookup ignores case: the input is lowercased and trimmed. When no filter matches,
        /// that normalized text is returned, not the original.
        /// </summary>
        public string ReturnFiltre (string Brute)
        {
            Brute = Brute.ToLower().Trim();
            _ControlDic();
            return _DicInfoFiltres.ContainsKey(Brute) ? _DicInfoFiltres[Brute].ChampFiltrer : Brute;
        }
        [NonSerialized]
        public string Champ = "";
        [NonSerialized]
        public string ChampBrut = "";
        /// <summary>
        /// A field counts as set up once Colonne or Fin is non-zero.
        /// </summary>
        public bool Actif { get { return Colonne != 0 || Fin != 0; } }
        /// <summary>
        /// Commas become dots and the text is parsed with en-GB culture, so "12,5" and "12.5" both
        /// give 12.5. Any parse failure is rethrown as FENBEZO_Exception carrying the text.
        /// </summary>
        public decimal ChampNumeric { get { try{
                    CultureInfo cl = new CultureInfo("en-GB", true);
                    return Convert.ToDecimal(Champ.Replace(',', '.'), cl);
            } catch (Exception ex) { throw new FENBEZO_Exception(ex, 16777319, new object[] { LoadPack.StringFormat("Décimaux : {0}", new object[] { Champ }) }); } } }
        /// <summary>
        /// Keeps only the part before the first dot or comma, so "12,9" gives 12 with no rounding.
        /// Empty or non-numeric text is rethrown as FENBEZO_Exception.
        /// </summary>
        public int ChampInt { get { try{
                    return  Convert.ToInt32(Champ.Split(new[] { '.', ',' })[0]);
            } catch (Exception ex) { throw new FENBEZO_Exception(ex, 16777319, new object[] { LoadPack.StringFormat("Int : {0}", new object[] { Champ }) }); }} }
        public bool ChampBool
        {
            get
            {
                try
                {
                    // Empty text reads as false. Convert.ToBoolean accepts "true" or "false" in
                    // any case, and anything else is rethrown.
                    if (Champ == "")
                        return false;
                    return Convert.ToBoolean(Champ);
                }
                catch (Exception ex) { throw new FENBEZO_Exception(ex, 16777319, new object[] { LoadPack.StringFormat("bool : {0}", new object[] { Champ }) }); }
            }
        }
        /// <summary>
        /// Turns the raw cell in Champ into its final value; rfs is the text tested against
        /// Condition. With InterChamps set, Champ is split on each character of Caracteres and the
        /// 1-based IChaColonne piece is kept: "a;b;c" split on ";" with 2 gives "b". A value of 0,
        /// or one past the end, clears the field. If rfs does not match Condition, the field is
        /// cleared only when IChaColonne is above 1.
        /// </summary>
        public void MiseEnBonneForme(string rfs)
        {
            if (this.InterChamps)
            {
                if (this.Caracteres == "") Caracteres = " ";
                if (Condition != "" && rfs != "")
                {
                    System.Text.RegularExpressions.Regex MAiRegex = new System.Text.RegularExpressions.Regex(Condition);
                    if (MAiRegex.IsMatch(rfs))
                    {
                        var s = Champ.Split(Caracteres.ToCharArray());
                        if (IChaColonne > 000&&s.Length>= IChaColonne)
                        {
                            ChampBrut = s[IChaColonne - 1];
                            Champ = s[IChaColonne - 1];
                        }
                        else { Champ = ""; ChampBrut = ""; }
                    }
                    else if (IChaColonne > 001) { Champ = ""; ChampBrut = ""; }
                }
                else
                {
                    var s = Champ.Split(Caracteres.ToCharArray());
                    if (IChaColonne > 000 && s.Length >= IChaColonne)
                    { Champ = s[IChaColonne - 1]; ChampBrut = s[IChaColonne - 1]; }
                    else { Champ = ""; ChampBrut = ""; }
                }
            }
            // Removal strings apply only when Filtre is set, and they act on the text before it is
            // lowercased.
            if (Filtre) foreach (var q in Supprimers) if (!string.IsNullOrEmpty(q.Filtre)) Champ = Champ.Replace(q.Filtre, "");
            // Mapping runs after removals. ReturnFiltre returns lowercased text, so ChampBrut
            // keeps the original case only when there are no mapping entries.
            if (this.InfoFiltres.Count > 000)
                Champ = this.ReturnFiltre(Champ);
            ChampBrut = Champ.Trim();
            Champ = Champ.ToLower().Trim();


        }
        #endregion
    }
    public class InfoFiltre
    {

        #region Serialization
        public string ChampBrut = "";
        public string ChampFiltrer = "";
        #endregion
    }
    public class InfoParam
    {
        #region Serialization
        public OptionImportion OptionImportion;
        public TImp Imp;
        /// <summary>
        /// Holds a value whose type follows the option's TagTParam kind. String and TBool cast it
        /// directly and throw if it holds another type.
        /// </summary>
        public object Donnee;
        public string String { get { return (String)Donnee; } }
        public TBool TBool { get { return (TBool)Donnee; } }

        #endregion
    }
    public class InfoFiltreSupp
    {

        #region Serialization
        public string Filtre = "";
        #endregion
    }
    #region TagBouton
    /// <summary>
    /// Tags an OptionImportion member with a button kind; Return reads it through AttributeEnum and
    /// casts it to TBouton.
    /// </summary>
    public class TagBouton : Attribute, IAttributeEnum
    {
        public TagBouton(TBouton Tag)
        {
            this._Tag = Tag;
        }
        public TagBouton()
        {
        }
        private TBouton _Tag;
        public Object Tag
        {
            get { return _Tag; }
        }

        public static TBouton Return(OptionImportion OptionImportion)
        {
            return (TBouton)AttributeEnum<TagBouton>.Return(OptionImportion);
        }
    }
    #endregion
    #region TagTImp
    /// <summary>
    /// Tags enum members with the import type bits they apply to, which the ReturnChamps and
    /// ReturnParams filters read.
    /// </summary>
    public class TagTImp : Attribute, IAttributeEnum
    {
        public TagTImp(TImp Tag)
        {
            this._Tag = Tag;
        }
        public TagTImp()
        {
        }
        private TImp _Tag;
        public Object Tag
        {
            get { return _Tag; }
        }
        public static TImp Return(ChampDImportation ChampDImportation)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(ChampDImportation);
        }
        public static TImp Return(OptionImportion OptionImportion)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(OptionImportion);
        }
    }
    #endregion
    #region TagTParam
    public class TagTParam : Attribute, IAttributeEnum
    {
        public TagTParam(TypeParam Tag)
        {
            this._Tag = Tag;
        }
        public TagTParam()
        {
        }
        private TypeParam _Tag;
        public Object Tag
        {
            get { return _Tag; }
        }
        public static TypeParam Return(OptionImportion OptionImportion)
        {
            return (TypeParam)AttributeEnum<TagTParam>.Return(OptionImportion);
        }
        /// <summary>
        /// Default value for a new parameter, chosen by its declared type. A Bouton option gets a
        /// fresh default rounding only when tagged Arrondi; otherwise it gets an empty string, as
        /// unlisted types do.
        /// </summary>
        public static Object Defaut(OptionImportion OptionImportion)
        {
           switch (Return(OptionImportion))
           {
                case TypeParam.Entier:return 0;
                case TypeParam.String:return "";
                case TypeParam.Boolean:return TBool.False;
                case TypeParam.Separateur:return TSeparateur.Aucun;
                case TypeParam.Encoding:return TEncoding.Default;
                case TypeParam.Date:return TDate.Standard;
                case TypeParam.NormeEDI:return NormeEDI.Aucune;
                case TypeParam.ChequeCad:return TType_Bon._;
                case TypeParam.Bouton:
                 if (TagBouton.Return(OptionImportion) == TBouton.Arrondi)
                     return OptionImp.DefDefautArrondi();
                 else return "";
                case TypeParam.Bon:return TBonMvt.LD;
                default:return "";
           }
        }
    }
    #endregion
}
