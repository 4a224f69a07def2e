/*
 * Holds import settings that SerializableXml<OptionImp> saves as XML: one InfoImportation per
 * import kind, each with lists of field settings (InfoChamp) and option values (InfoParam). The
 * lists are the saved data, and the dictionaries are non-serialized indexes rebuilt lazily from
 * them by the ControlDic methods. The OptionImp indexer creates missing kinds and regenerates each
 * kind's field and option lists from the enum attributes read through TagTImp.
 * InfoChamp.MiseEnBonneForme reshapes a raw field value before its typed getters convert it.
 */
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;

namespace fenroLix.Common
{
    /// <summary>
    /// Donnee is typed object, so XmlSerializer must be told in advance which enum and class types
    /// it may hold.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(TBool))]
    [System.Xml.Serialization.XmlInclude(typeof(TSeparateur))]
    [System.Xml.Serialization.XmlInclude(typeof(Arrondi))]
    [System.Xml.Serialization.XmlInclude(typeof(TEncoding))]
    [System.Xml.Serialization.XmlInclude(typeof(TDate))]
    [System.Xml.Serialization.XmlInclude(typeof(NormeEDI))]
    [System.Xml.Serialization.XmlInclude(typeof(TType_Bon))]
    [System.Xml.Serialization.XmlInclude(typeof(TBonMvt))]
    public class OptionImp : SerializableXml<OptionImp>
    {
        public List<InfoImportation> InfoImportations = new List<InfoImportation>();

        [System.NonSerialized]
        private Dictionary<TImp, InfoImportation> _DicInfoImportations;

        /// <summary>
        /// The index is built once, and a duplicate TypeImportation in the list makes Add throw.
        /// Entries appended to InfoImportations after the index exists are not seen by it, so new
        /// kinds go through the indexer. Each entry's own indexes are built here too, which
        /// ReturnChamps and ReturnParams need.
        /// </summary>
        public void ControlDic()
        {
            if (_DicInfoImportations == null)
            {
                _DicInfoImportations = new Dictionary<TImp, InfoImportation>();
                foreach (var infoImportation in InfoImportations)
                {
                    _DicInfoImportations.Add(infoImportation.TypeImportation, infoImportation);
                    infoImportation._ControlDic();
                }
            }
        }

        /// <summary>
        /// A missing kind is stored in both the index and the saved list. On every access,
        /// InfoChamps and InfoParams are replaced by freshly computed lists, so stored entries
        /// whose enum value no longer matches this kind drop out of the list, and so out of the
        /// next save, while staying in the index.
        /// </summary>
        public InfoImportation this[TImp TImp]
        {
            get
            {
                ControlDic();

                InfoImportation infoImportation = null;

                if (!_DicInfoImportations.ContainsKey(TImp))
                {
                    infoImportation = new InfoImportation();
                    infoImportation.TypeImportation = TImp;
                    infoImportation._ControlDic();
                    _DicInfoImportations.Add(infoImportation.TypeImportation, infoImportation);
                    InfoImportations.Add(infoImportation);
                }
                else
                {
                    infoImportation = _DicInfoImportations[TImp];
                }

                infoImportation.InfoChamps = infoImportation.ReturnChamps();
                infoImportation.InfoParams = infoImportation.ReturnParams(TImp);

                return infoImportation;
            }
        }

        /// <summary>
        /// Each call returns a new rounding setup with a single bound set to LeMax and two default
        /// ArrondireA entries under it.
        /// </summary>
        public static Arrondi DefDefautArrondi()
        {
            var defaut = new Arrondi();
            defaut.BorneArrondis.Add(new BorneArrondi());
            defaut.BorneArrondis[0].TArrondi = BorneArrondi.TypeArrondi.LeMax;
            defaut.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            defaut.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());

            return defaut;
        }
    }

    public class InfoImportation
    {
        public TImp TypeImportation;

        public List<InfoChamp> InfoChamps = new List<InfoChamp>();
        public List<InfoParam> InfoParams = new List<InfoParam>();

        [System.NonSerialized]
        private Dictionary<ChampDImportation, InfoChamp> _DicInfoInfoChamps;
        [System.NonSerialized]
        private Dictionary<OptionImportion, InfoParam> _DicInfoInfoParams;

        /// <summary>
        /// A duplicate TypeChamp or OptionImportion in the lists makes Add throw.
        /// </summary>
        internal void _ControlDic()
        {
            if (_DicInfoInfoChamps == null)
            {
                _DicInfoInfoChamps = new Dictionary<ChampDImportation, InfoChamp>();
                foreach (var infoChamp in InfoChamps)
                {
                    _DicInfoInfoChamps.Add(infoChamp.TypeChamp, infoChamp);
                }
            }

            if (_DicInfoInfoParams == null)
            {
                _DicInfoInfoParams = new Dictionary<OptionImportion, InfoParam>();
                foreach (var infoParam in InfoParams)
                {
                    _DicInfoInfoParams.Add(infoParam.OptionImportion, infoParam);
                }
            }
        }

        /// <summary>
        /// This requires _ControlDic to have run, or the index lookup fails on null. Each
        /// ChampDImportation except Aucun is kept when its TagTImp holds every bit of
        /// TypeImportation: with a tag of A|B, kind A passes because (A|B)&amp;A equals A, but kind
        /// A|C fails because A differs from A|C. Existing settings are reused, and missing ones are
        /// created blank and indexed.
        /// </summary>
        public List<InfoChamp> ReturnChamps()
        {
            var retour = new List<InfoChamp>();

            foreach (ChampDImportation cdi in System.Enum.GetValues(typeof(ChampDImportation)))
            {
                if (cdi != ChampDImportation.Aucun)
                {
                    if ((TagTImp.Return(cdi) & TypeImportation) == TypeImportation)
                    {
                        if (!_DicInfoInfoChamps.ContainsKey(cdi))
                        {
                            var infoChamp = new InfoChamp();
                            infoChamp.TypeChamp = cdi;
                            retour.Add(infoChamp);
                            _DicInfoInfoChamps.Add(cdi, infoChamp);
                        }
                        else
                        {
                            retour.Add(_DicInfoInfoChamps[cdi]);
                        }
                    }
                }

            }
            return retour;
        }

        /// <summary>
        /// The selection is the same as ReturnChamps. New options start from TagTParam.Defaut, and
        /// every returned option has Imp overwritten with the given kind.
        /// </summary>
        public List<InfoParam> ReturnParams(TImp TImp)
        {
            var retour = new List<InfoParam>();

            foreach (OptionImportion oi in System.Enum.GetValues(typeof(OptionImportion)))
            {
                if (oi != OptionImportion.Aucun)
                {
                    if ((TagTImp.Return(oi) & TypeImportation) == TypeImportation)
                    {
                        if (!_DicInfoInfoParams.ContainsKey(oi))
                        {
                            var infoParam = new InfoParam();
                            infoParam.OptionImportion = oi;
                            infoParam.Donnee = TagTParam.Defaut(infoParam.OptionImportion);
                            infoParam.Imp = TImp;
                            retour.Add(infoParam);
                            _DicInfoInfoParams.Add(oi, infoParam);
                        }
                        else
                        {
                            _DicInfoInfoParams[oi].Imp = TImp;
                            retour.Add(_DicInfoInfoParams[oi]);
                        }
                    }
                }

            }
            return retour;
        }

        /// <summary>
        /// An unknown option yields a new, unstored InfoParam with null Donnee, so String reads ""
        /// and TBool reads False, and changes to it are lost.
        /// </summary>
        public InfoParam this[OptionImportion OptionImportion]
        {
            get
            {
                _ControlDic();

                if (_DicInfoInfoParams.ContainsKey(OptionImportion))
                {
                    return _DicInfoInfoParams[OptionImportion];
                }
                else
                {
                    return new InfoParam();
                }
            }
        }

        /// <summary>
        /// An unknown field likewise gets an unindexed new InfoChamp, whose Actif is false.
        /// </summary>
        public InfoChamp this[ChampDImportation ChampDImportation]
        {
            get
            {
                _ControlDic();

                if (_DicInfoInfoChamps.ContainsKey(ChampDImportation))
                {
                    return _DicInfoInfoChamps[ChampDImportation];
                }
                else
                {
                    return new InfoChamp();
                }
            }
        }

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
    }

    public class InfoChamp
    {
        public ChampDImportation TypeChamp;

        public int Colonne;
        public int Debut;
        public int Fin;

        public bool InterChamps;
        /// <summary>
        /// IChaColonne is a 1-based index into the parts that MiseEnBonneForme splits Champ into; 0
        /// or a value past the part count empties the field.
        /// </summary>
        public int IChaColonne;

        public bool Filtre;

        public List<InfoFiltre> InfoFiltres = new List<InfoFiltre>();

        public string Caracteres = "";
        public List<InfoFiltreSupp> Supprimers = new List<InfoFiltreSupp>();

        public string Condition = "";

        [System.NonSerialized]
        internal Dictionary<string, InfoFiltre> _DicInfoFiltres;

        /// <summary>
        /// Keys are ChampBrut lowercased, and when filters differ only by case, the first one wins.
        /// The index is built once, so filters added later are ignored.
        /// </summary>
        private void _ControlDic()
        {
            if (_DicInfoFiltres == null)
            {
                _DicInfoFiltres = new Dictionary<string, InfoFiltre>();
                foreach (var infoFiltre in InfoFiltres)
                {
                    if (!_DicInfoFiltres.ContainsKey(infoFiltre.ChampBrut.ToLower()))
                    {
                        _DicInfoFiltres.Add(infoFiltre.ChampBrut.ToLower(), infoFiltre);
                    }
                }
            }
        }

        /// <summary>
        /// The input is lowercased and trimmed, and returned in that form when unmapped: " ABC "
        /// comes back as "abc".
        /// </summary>
        public string ReturnFiltre(string Brute)
        {
            Brute = Brute.ToLower().Trim();

            _ControlDic();

            if (_DicInfoFiltres.ContainsKey(Brute))
            {
                return _DicInfoFiltres[Brute].ChampFiltrer;
            }
            else
            {
                return Brute;
            }
        }

        /// <summary>
        /// Debut alone does not make a field active.
        /// </summary>
        public bool Actif { get { return Colonne != 0 || Fin != 0; } }

        [System.NonSerialized]
        public string Champ = "";

        /// <summary>
        /// Commas become dots, and en-GB takes the dot as the decimal point, so "1,5" gives 1.5.
        /// "1,234.5" becomes "1.234.5" and fails, and like any error it yields 0.
        /// </summary>
        public decimal ChampNumeric
        {
            get
            {
                try
                {
                    var culture = new System.Globalization.CultureInfo("en-GB", true);
                    return System.Convert.ToDecimal(Champ.Replace(',', '.'), culture);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Only the text before the first dot or comma is kept, so "12,75" gives 12 (truncated);
        /// unparsable text yields 0.
        /// </summary>
        public int ChampInt
        {
            get
            {
                try
                {
                    return System.Convert.ToInt32(Champ.Split(new[] { '.', ',' })[0]);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts only true/false text in any case; "1" or other text is caught
        /// and reads as false.
        /// </summary>
        public bool ChampBool
        {
            get
            {
                try
                {
                    if (Champ == "")
                    {
                        return false;
                    }
                    else
                    {
                        return System.Convert.ToBoolean(Champ);
                    }
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The order is fixed: split, then removals, then mapping, then lowercase and trim. Because
        /// they run before lowercasing, removals are case-sensitive.
        /// </summary>
        public void MiseEnBonneForme(string rfs = "")
        {
            if (InterChamps)
            {
                // Each character of Caracteres acts as a separator.
                if (Caracteres == "")
                {
                    Caracteres = " ";
                }

                // The split happens only when the Condition pattern matches rfs; otherwise the
                // value is kept whole for IChaColonne 0 or 1, else emptied. An invalid pattern
                // makes the Regex constructor throw.
                if (Condition != "" && rfs != "")
                {
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(Condition);

                    if(reg.IsMatch(rfs))
                    {
                        string[] tabSplitChamps = Champ.Split(Caracteres.ToCharArray());

                        if (IChaColonne > 0 && tabSplitChamps.Length >= IChaColonne)
                        {
                            Champ = tabSplitChamps[IChaColonne - 1];
                        }
                        else
                        {
                            Champ = "";
                        }
                    }
                    else
                    {
                        if (IChaColonne > 1)
                        {
                            Champ = "";
                        }
                    }
                }
                else
                {
                    // For example, with Champ "DUPONT Jean", empty Caracteres and IChaColonne 2,
                    // part 2 "Jean" is kept and ends as "jean".
                    string[] tabSplitChamps = Champ.Split(Caracteres.ToCharArray());

                    if (IChaColonne > 0 && tabSplitChamps.Length >= IChaColonne)
                    {
                        Champ = tabSplitChamps[IChaColonne - 1];
                    }
                    else
                    {
                        Champ = "";
                    }
                }
            }

            if (Filtre)
            {
                foreach (var infoSupp in Supprimers)
                {
                    // Empty strings are skipped because Replace throws on an empty search string.
                    if (!string.IsNullOrEmpty(infoSupp.Filtre))
                        Champ = Champ.Replace(infoSupp.Filtre, "");
                }
            }

            if (InfoFiltres.Count > 0)
            {
                Champ = ReturnFiltre(Champ);
            }

            Champ = Champ.ToLower().Trim();
        }
    }

    public class InfoFiltre
    {
        public string ChampBrut = "";
        public string ChampFiltrer = "";
    }

    public class InfoParam
    {
        public OptionImportion OptionImportion;
        public TImp Imp;
        /// <summary>
        /// The getters below return a typed view only when the runtime type of Donnee matches.
        /// </summary>
        public object Donnee;

        public string String
        {
            get
            {
                if (Donnee is string)
                {
                    return (string)Donnee;
                }
                else
                {
                    return "";
                }
            }
        }

        public TBool TBool
        {
            get
            {
                if (Donnee is TBool)
                {
                    return (TBool)Donnee;
                }
                else
                {
                    return TBool.False;
                }
            }
        }
    }

    public class InfoFiltreSupp
    {
        public string Filtre = "";
    }
}
