/*
 * Describes one report element: how a value of its field type becomes display text, which
 * aggregation and text-transformation options that type allows, and how key-to-label dictionaries
 * are built for reference and enum fields. Init copies user parameters and culture from the
 * context and, for enum fields, builds labels from the enum's values. For reference fields,
 * LoadAllRefs reads the whole label query, while ConsolidateData reads labels only for the
 * distinct keys found in a data set; both then flag quarantined keys as Deleted. Format and
 * OrderKey read that dictionary, optionally completed by GetLibelle handlers, so they must run
 * after one of those loads. Photo-reference fields instead fill a temporary photo cache that
 * Dispose releases.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using VReport.Constantes;
using VReport.ReportDatas;
using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using System.Reflection;
using System.Data;
using VReport.Utilitaires;
using TemplateObjet;
using TemplateObjet.API;
using DalvaFen;
using DynamicCodes;
using TemplateObjet.ParamsControl;

namespace VReport.Configuration
{
    /// <summary>
    /// Abstract base for report elements, serializable to XML; members marked XmlIgnore are runtime
    /// state rebuilt by Init and the loading methods rather than saved configuration.
    /// </summary>
    [Serializable]
    public abstract class ElementParameter : IAutoObject, ICloneable, IComparable
    {
        #region Element Base

        #region Propriétés accessibles

        /// <summary>
        /// True for every numeric type, including the FieldType* variants; IsEvolutionComputable
        /// below accepts only the six non-FieldType numeric types.
        /// </summary>
        public bool IsDecimal
        {
            get
            {
                switch (Type)
                {
                    case ElementFieldType.Money:
                    case ElementFieldType.UnitPrice:
                    case ElementFieldType.Multiplic:
                    case ElementFieldType.Percentage:
                    case ElementFieldType.Quantity:
                    case ElementFieldType.Decimal:
                    case ElementFieldType.FieldTypeNumber:
                    case ElementFieldType.FieldTypeCurrency:
                    case ElementFieldType.FieldTypePercent:
                    case ElementFieldType.FieldTypeDecimal:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same numeric set as IsDecimal minus FieldTypeNumber, FieldTypeCurrency, FieldTypePercent
        /// and FieldTypeDecimal, which return false here.
        /// </summary>
        public bool IsEvolutionComputable
        {
            get
            {
                switch (Type)
                {
                    case ElementFieldType.Money:
                    case ElementFieldType.UnitPrice:
                    case ElementFieldType.Multiplic:
                    case ElementFieldType.Percentage:
                    case ElementFieldType.Quantity:
                    case ElementFieldType.Decimal:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Permet de mettre rapidement la main sur l'élément même depuis la liste des éléments dans un tag
        /// </summary>
        [XmlIgnore][NonClone]
        public object Tag;

        /// <summary>
        /// Base elements read one data value; the property is virtual so subclasses can report
        /// more.
        /// </summary>
        [XmlIgnore]
        public virtual int NbDataUsed { get { return 1; } }

        /// <summary>
        /// Fresh GUID in the braced "B" form, e.g. "{xxxxxxxx-xxxx-...}"; ToString falls back to it
        /// when the title is empty, and Clone copies it unchanged.
        /// </summary>
        public string UID = Guid.NewGuid().ToString("B");

        /// <summary>
        /// Paramètres utilisateurs associés à l'élement pour la génération du rapport
        /// </summary>
        [XmlIgnore]
        public IParamsValues UserParams;

        /// <summary>
        /// Culture en cours d'utilisation pour les Libellés de l'état
        /// </summary>
        [XmlIgnore]
        public CultureInfo RenderCulture = LoadResources.LoadPack.CurrentCulture;

        /// <summary>
        /// Représente le titre affiché sur les états selon la catégorie
        /// </summary>
        public LocalizableString Title = new LocalizableString();

        /// <summary>
        /// Représente le titre complet associé au chemin complet y compris parents
        /// </summary>
        [XmlIgnore] [NonClone]
        public string CompleteLocalizedTitle = "";

        /// <summary>
        /// Type d'information/format associé
        /// </summary>
        public ElementFieldType Type = ElementFieldType.Texte;

        /// <summary>
        /// Format d'affichage du libellé
        /// </summary>
        public ReportLibFormat LibFormat = ReportLibFormat.Longest;

        /// <summary>
        /// Transformation de texte appliqué à la donnée si elle est une chaine
        /// </summary>
        public TextTransformations TextTransformation;

        /// <summary>
        /// Quand le type est énuméré, donne l'enumération à utiliser
        /// </summary>
        public Type EnumType;

        /// <summary>
        /// Requête de libellé associé à l'élement.
        /// (autoforme une sélect distinct sur la première colonne de la requete)
        /// </summary>
        public string LibRequest = "";

        /// <summary>
        /// Requête de quarantaine si elle n'était pas comprise dans la requete de libellé
        /// </summary>
        public string QuaRequest = "";

        /// <summary>
        /// Culture spécifique si vous souhaitez imposer un formatage particulier pour les monnaie (symbole personnalisé)
        /// </summary>
        public CultureInfo MoneyCulture = null;

        /// <summary>
        /// indique s'il faut mettre explicitement le + devant les nombre (différences)
        /// </summary>
        public bool DataAreDiff;

        /// <summary>
        /// Set by Init from its DataIndex argument; not reset by Clone, since the copy is made with
        /// MemberwiseClone.
        /// </summary>
        [XmlIgnore][NonClone]
        public int DataIndex;

        [XmlIgnore] [NonClone]
        public BiggestValueInfo BiggestValue;

        /// <summary>
        /// Key-to-label map for Reference and Enum fields; null until ConsolidateData, LoadAllRefs
        /// or LoadLibs creates it, and SearchLibelle calls ContainsKey on it, so lookups need one
        /// of those loads first.
        /// </summary>
        [XmlIgnore] [NonClone]
        Dictionary<object, ElementLib> __ReferencesLibs;

        /// <summary>
        /// Created only by ConsolidateData for RefPhoto fields and released by Dispose.
        /// </summary>
        [XmlIgnore] [NonClone]
        protected TmpPhotosFile _TmpPhotoData = null;

        /// <summary>
        /// Set to true only when LoadAllRefs has read the full label query; ConsolidateData then
        /// returns immediately instead of reloading a subset.
        /// </summary>
        [XmlIgnore]
        bool _LibsAllLoaded = false;

        /// <summary>
        /// Read by Format for the numeric types: when true, strictly positive values get a leading
        /// "+" and zero or negative values are formatted as usual.
        /// </summary>
        [XmlIgnore]
        public bool resolvedDataAreDiff;
        #endregion

        /// <summary>
        /// Parameterless constructor kept for XML deserialization; the type keeps its Texte
        /// default.
        /// </summary>
        public ElementParameter()
        {
        }

        /// <summary>
        /// Finalizer delegates to Dispose so a photo cache still held is released when the element
        /// is collected.
        /// </summary>
        ~ElementParameter()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes the photo cache when one was created; for elements that are not RefPhoto it
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_TmpPhotoData != null)
                _TmpPhotoData.Dispose();
        }

        public ElementParameter(ElementFieldType Type)
        {
            this.Type = Type;
        }

        /// <summary>
        /// Order matters: RenderCulture and UserParams are assigned before LoadLibs because enum
        /// descriptions are localized with RenderCulture and Iconized decides between icons and
        /// text.
        /// </summary>
        internal virtual void Init(CultureInfo RenderCulture, ContexteMetier ctx, int DataIndex)
        {
            UserParams = ctx.UserParams;
            this.DataIndex = DataIndex;
            this.RenderCulture = RenderCulture;

            // Only Enum fields are filled here; Reference fields wait for ConsolidateData or
            // LoadAllRefs, which need a data set.
            this.LoadLibs(ctx);
        }

        #region IClonable

        /// <summary>
        /// MemberwiseClone copies every field by reference, so the copy shares Title, UserParams,
        /// the label dictionary, the photo cache and the UID with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// Used by the warning messages in the loading methods, so an untitled element is still
        /// identified by its UID.
        /// </summary>
        public override string ToString()
        {
            string Txt = Title.ToString();
            if (Txt == "")
                return UID;
            return Txt;
        }

        #region IComparable Members

        // Note: Respect le sens de tri
        public int CompareTo(object obj)
        {
            // Comparison is delegated to the shared AutoObject helper, which receives this element
            // and the other object.
            return AutoObject.StaticCompareTo(this, obj);
        }

        #endregion

        #region IAutoObject Members


        /// <summary>
        /// The Analyse table is not consulted; the result is the same shallow copy as Clone().
        /// </summary>
        public object Clone(Hashtable Analyse)
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Passes the Analyse table through to AutoObject so the helper can use it during
        /// comparison.
        /// </summary>
        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }

        #endregion

        #endregion

        #region Resolution

        /// <summary>
        /// Retourne une expression plus complette (la plus complette en général)
        /// de la legende de l'élément
        /// </summary>
        public virtual string GetCompleteLegend(CultureInfo Culture)
        {
            // The base version returns the same translated generic label whatever the culture;
            // subclasses override it with a fuller legend.
            return LoadPack.Translate("Elément d'édition");
        }

        #region Bibliothèque de libellés

        /// <summary>
        /// Représente un element dans la bibliotheque pour résoudre les libellés
        /// </summary>
        public class ElementLib
        {
            /// <summary>
            /// Représente le libellé associé pour une clé
            /// </summary>
            public string Libelle;

            /// <summary>
            /// Représente l'ordre de tri associé a la clé (peut ne pas être le même en général)
            /// </summary>
            public object Order;

            /// <summary>
            /// Représente l'état de quarantaine pour l'élément
            /// </summary>
            public bool Deleted;

            /// <summary>
            /// Deleted stays false with this overload; only the three-argument constructor or the
            /// quarantine pass sets it.
            /// </summary>
            public ElementLib(object Order, string Libelle)
            {
                this.Libelle = Libelle;
                this.Order = Order;
            }

            /// <summary>
            /// Chains to the two-argument constructor, then records the quarantine flag; LoadLibs
            /// uses it with false for enum values.
            /// </summary>
            public ElementLib(object Order, string Libelle, bool Deleted)
                : this(Order, Libelle)
            {
                this.Deleted = Deleted;
            }

            /// <summary>
            /// Diagnostic text such as "Paris (3)" for label "Paris" with order 3.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} ({1})", Libelle, Order);
            }

            /// <summary>
            /// Orders that are null or not IComparable sort after all comparable ones, e.g. orders
            /// 2, null, 1 end up as 1, 2, null; two such orders compare equal.
            /// </summary>
            public static int Sorter(ElementLib e1, ElementLib e2)
            {
                IComparable o1 = (e1.Order as IComparable);
                IComparable o2 = (e2.Order as IComparable);
                if (o1 == null && o2 == null) return 0;
                if (o1 == null) return 1;
                if (o2 == null) return -1;
                return o1.CompareTo(o2);
            }
        }

        /// <summary>
        /// Délégué permettant de trouver les libellé des clé pour les donnnées
        /// </summary>
        public delegate void GetLibelleHandler(ElementParameter Source, object Data, ref ElementLib Libelle);

        /// <summary>
        /// Evenement à instancier pour trouver les libellés depuis une source différente
        /// </summary>
        public event GetLibelleHandler GetLibelle;

        /// <summary>
        /// Renvoi le libellé associé a la clé spécifiée
        /// </summary>
        public ElementLib SearchLibelle(object Key)
        {
            // Returns null for unknown keys so callers can let GetLibelle handlers supply a label
            // through the ref parameter.
            if (__ReferencesLibs.ContainsKey(Key))
            {
                return __ReferencesLibs[Key];
            }
            return null;
        }

        /// <summary>
        /// Gives the value used to sort rows: references sort by the Order loaded with their label,
        /// enums by their integer value, everything else by the raw data.
        /// </summary>
        public virtual object OrderKey(object Data)
        {
            switch (Type)
            {
                case ElementFieldType.Reference:
                    // The dictionary entry is looked up first, then each GetLibelle handler may
                    // replace or supply it.
                    ElementLib Lib = SearchLibelle(Data);
                    // Invoking the event calls every subscribed handler in turn with the same ref
                    // variable, so a later handler sees and can overwrite what an earlier one set.
                    if (GetLibelle != null)
                        GetLibelle(this, Data, ref Lib);
                    if (Lib == null)
                        return "";
                    return Lib.Order;
                // Converted to Int32 to match LoadLibs, which keys enum labels by their integer
                // value.
                case ElementFieldType.Enum:
                    return Convert.ToInt32(Data);
                default:
                    return Data;
            }
        }

        #endregion

        #region Types d'aggregation & Transformation des textes

        /// <summary>
        /// Retourne les modes d'agrégations compatible avec le type indiqué
        /// </summary>
        public static object[] GetCompatibleAgregatModes(ElementFieldType Type)
        {
            // Image and photo fields allow only Invariant and Minimum; text, date and
            // reference-like fields never get Sum or Average.
            switch (Type)
            {
                case ElementFieldType.Image:
                case ElementFieldType.RefPhoto:
                    return new object[] { VReportAgregatMode.Invariant, VReportAgregatMode.Minimum };
                case ElementFieldType.Reference:
                case ElementFieldType.Bool:
                case ElementFieldType.CodeBon:
                case ElementFieldType.Enum:
                    return new object[]
                        {
                            VReportAgregatMode.Invariant,
                            VReportAgregatMode.List
                        };
                case ElementFieldType.Date:
                case ElementFieldType.Texte:
                    return new object[]
                        {
                            VReportAgregatMode.Invariant,
                            VReportAgregatMode.List,
                            VReportAgregatMode.Maximum,
                            VReportAgregatMode.Minimum
                        };
                case ElementFieldType.Money:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                case ElementFieldType.Multiplic:
                case ElementFieldType.Decimal:
                    return new object[]
                        {
                            VReportAgregatMode.Average,
                            VReportAgregatMode.Invariant,
                            VReportAgregatMode.Maximum,
                            VReportAgregatMode.Minimum,
                            VReportAgregatMode.Sum
                        };
                // Unit prices offer List in place of Sum, unlike the other numeric types.
                case ElementFieldType.UnitPrice:
                    return new object[]
                        {
                            VReportAgregatMode.Average,
                            VReportAgregatMode.Invariant,
                            VReportAgregatMode.Maximum,
                            VReportAgregatMode.Minimum,
                            VReportAgregatMode.List
                        };
            }
            // Any type not listed above, including the FieldType* types, allows only Invariant.
            return new object[] { VReportAgregatMode.Invariant };
        }

        /// <summary>
        /// Retourne les transformations de textes possibles
        /// </summary>
        public static object[] GetCompatibleTextTransformations(ElementFieldType Type, bool IsColumn)
        {
            // Iconize options are offered only when IsColumn is true, and only for Enum and Bool;
            // numeric types can only be left unchanged or shown as an encoded price.
            switch (Type)
            {
                case ElementFieldType.Reference:
                case ElementFieldType.Date:
                    return new object[] { 
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords 
                    };
                case ElementFieldType.Enum:
                    // Enum columns gain the single Iconize option, which makes LoadLibs store icon
                    // names instead of descriptions.
                    if (IsColumn)
                    {
                        return new object[] { 
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords,
                        TextTransformations.Iconize
                    };
                    }
                    else
                    {
                        return new object[] { 
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords 
                    };
                    }
                case ElementFieldType.Bool:
                    // Bool columns gain three icon modes that IconizeOrTranslate maps to icons for
                    // true, false or both.
                    if (IsColumn)
                    {
                        return new object[] {    
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords,
                        TextTransformations.IconizeNo,
                        TextTransformations.IconizeYes,
                        TextTransformations.IconizeYesNo};
                    }
                    else
                    {
                        return new object[] { 
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords 
                        };
                    }
                case ElementFieldType.Texte:
                    return new object[] { 
                        TextTransformations.None, 
                        TextTransformations.Upper,
                        TextTransformations.Lower,
                        TextTransformations.Capitalize,
                        TextTransformations.CapitalizeAllWords,
                        TextTransformations.EAN13,
                        TextTransformations.qrcode
                    };
                // EncodedPrice routes the text through ProcedureFormatage.PrixAchatCode in
                // TransformText.
                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                case ElementFieldType.Quantity:
                case ElementFieldType.Percentage:
                case ElementFieldType.Multiplic:
                case ElementFieldType.Decimal:
                    return new object[] { 
                        TextTransformations.None,TextTransformations.EncodedPrice
                    };
            }
            return new object[] { TextTransformations.None };
        }

        /// <summary>
        /// Change le symbole de monnaie associé à l'élément en cours.
        /// Lorsque cette valeur est sciemment mis a '', la valeur par défaut
        /// propre au système est utilisé.
        /// </summary>
        /// <param name="Symbole"></param>
        public void SetMoneySymbole(string Symbole)
        {
            // An empty symbol clears the override, so Format goes back to plain number formatting
            // with RenderCulture.
            if (Symbole == "")
            {
                MoneyCulture = null;
            }
            else
            {
                // Si c'est déjà le bon symbole, inutile de réinstancier comme des oufs
                if (MoneyCulture != null
                    && MoneyCulture.NumberFormat.CurrencySymbol == Symbole)
                {
                    return;
                }
                // CultureInfo.Clone returns a writable copy, so changing the symbol here leaves
                // RenderCulture itself untouched.
                MoneyCulture = (CultureInfo)RenderCulture.Clone();
                MoneyCulture.NumberFormat.CurrencySymbol = Symbole.Trim();
                // Requires UserParams, set by Init; e.g. symbol "€" with TailleDecimal 2 makes
                // "{0:c}" print two decimals with that symbol.
                MoneyCulture.NumberFormat.CurrencyDecimalDigits = UserParams.LocalComportement.TailleDecimal;
            }
        }

        #endregion

        #region Formatage

        // Retourne la première date de la Semaine
        private DateTime WeekToDate(int Year, int NoSemaine)
        {
            // E.g. for 2021, 1 January is a Friday, the loop stops on Monday 4 January, DayOfYear
            // 4 exceeds 3 so the date steps back to 28 December 2020, and NoSemaine 1 gives 4
            // January 2021.
            DateTime Date = new DateTime(Year, 1, 1, 0, 0, 0);

            // On se place au premier lundi
            while (Date.DayOfWeek != DayOfWeek.Monday)
            {
                // At most six steps are needed, as one of the first seven days of January is a
                // Monday; for 2024, 1 January is already a Monday, so NoSemaine 0 returns that
                // date.
                Date = Date.AddDays(1D);
            }

            // Sauf si plus de la moitiée des jours sont dans l'année précedente
            if (Date.DayOfYear > 3)
            {
                // On revient d'une semaine
                Date = Date.AddDays(-7D);
            }
            // On rajoute le nombre de semaine
            return Date.AddDays(NoSemaine * 7);
        }

        /// <summary>
        /// Lowercases everything and then uppercases the first character, e.g. "hELLO wORLD" gives
        /// "Hello world"; an empty string is returned as is.
        /// </summary>
        static public string UcFirst(string Donnee)
        {
            string Txt = Donnee.ToLower();
            if (Txt.Length > 0)
            {
                Txt = Txt[0].ToString().ToUpper() + Txt.Substring(1);
            }
            return Txt;
        }

        /// <summary>
        /// Transforme le texte selon le TextTransformation, fonction utilisée
        /// pour formater les données avant de les afficher etc..
        /// </summary>
        public virtual string TransformText(string Txt)
        {
            // Fast path; the switch below would also return the text unchanged for None.
            if (TextTransformation == TextTransformations.None)
                return Txt;
            switch (TextTransformation)
            {
                case TextTransformations.Capitalize:
                    return FormatString.Style(Txt);
                case TextTransformations.CapitalizeAllWords:
                    return FormatString.StylePrenom(Txt);
                case TextTransformations.EAN13:
                    return Ean13.FormatEan(Txt);
                case TextTransformations.EncodedPrice:
                    return ProcedureFormatage.PrixAchatCode(UserParams, null, Txt);
                case TextTransformations.Lower:
                    return Txt.ToLower();
                case TextTransformations.Upper:
                    return Txt.ToUpper();
                // QR-code and the Iconize modes leave the text untouched here.
                case TextTransformations.qrcode:
                    return Txt;
            }
            return Txt;
        }

        /// <summary>
        /// Indique que la donnée provenant de cet element doit etre traité comme une icone
        /// </summary>
        public virtual bool Iconized()
        {
            // LoadLibs consults this to store icon names rather than descriptions for enum labels.
            switch (TextTransformation)
            {
                case TextTransformations.IconizeNo:
                case TextTransformations.IconizeYes:
                case TextTransformations.Iconize:
                case TextTransformations.IconizeYesNo:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Pour les booléen, indique comment utiliser le booléen
        /// </summary>
        public virtual string IconizeOrTranslate(bool Value)
        {
            // Icon modes return an icon resource name, or an empty string for the value that shows
            // no icon, and skip TransformText.
            switch (TextTransformation)
            {
                case TextTransformations.IconizeNo:
                    return Value ? "" : "Annuler16";
                case TextTransformations.IconizeYes:
                    return Value ? "Coche16" : "";
                case TextTransformations.IconizeYesNo:
                    return Value ? "Coche16" : "Annuler16";
            }
            // Without an icon mode, LibFormat chooses the wording: Shortest gives a one-letter
            // translation, Complete a sentence about the element's name, any other format a
            // translated yes/no.
            switch (LibFormat)
            {
                case ReportLibFormat.Shortest:
                    if (Value)
                        return TransformText(LoadResources.LoadPack.Translate(RenderCulture, "O"));
                    return TransformText(LoadResources.LoadPack.Translate(RenderCulture, "N"));
                // Visual elements are described by their Name, others by their Title, both
                // lowercased before being inserted into the translated sentence.
                case ReportLibFormat.Complete:
                    string Lbl;
                    if (this is VisualElementParameter)
                        Lbl = ((VisualElementParameter)this).Name[RenderCulture].ToLower();
                    else
                        Lbl = Title[RenderCulture].ToLower();
                    if (Value)
                        return TransformText(LoadResources.LoadPack.StringLangFormat(RenderCulture, "Est un(e) {0}", Lbl));
                    return TransformText(LoadResources.LoadPack.StringLangFormat(RenderCulture, "N'est pas un(e) {0}", Lbl));
                default:
                    if (Value)
                        return TransformText(LoadResources.LoadPack.Translate(RenderCulture, "Oui"));
                    return TransformText(LoadResources.LoadPack.Translate(RenderCulture, "Non"));
            }
        }

        /// <summary>
        /// Formatte la ligne demandée en texte mis en forme pour l'affichage ou autres
        /// </summary>
        public virtual PrintableString Format(object Data)
        {
            // Null and database nulls give an empty text for every type, before any type-specific
            // conversion can fail on them.
            if (Data == null || Data is DBNull)
            {
                return new PrintableString("");
            }
            // Two marker strings short-circuit all types: "¤" becomes the translated "Autres" and
            // "-" is printed as is.
            if (Data is string)
            {
                if ((string)Data == "¤")
                    return new PrintableString(LoadResources.LoadPack.Translate(RenderCulture, "Autres"));
                if ((string)Data == "-")
                    return new PrintableString("-");
            }

            switch (Type)
            {
                // Unresolved keys are shown as "?? " plus the raw key, e.g. key 42 prints "?? 42";
                // resolved ones carry the Deleted flag so quarantined entries can be marked.
                case ElementFieldType.Reference:
                    ElementLib Lib = SearchLibelle(Data);
                    if (GetLibelle != null)
                        GetLibelle(this, Data, ref Lib);
                    if (Lib == null)
                        return new PrintableString("?? " + Data.ToString());
                    return new PrintableString(TransformText(Lib.Libelle), Lib.Deleted);
                // The data is converted to Int32 before both the lookup and the handler call,
                // matching the integer keys written by LoadLibs.
                case ElementFieldType.Enum:
                    int Value = Convert.ToInt32(Data);
                    ElementLib ELib = SearchLibelle(Value);
                    if (GetLibelle != null)
                        GetLibelle(this, Value, ref ELib);
                    if (ELib == null)
                        return new PrintableString("?? " + Data.ToString());
                    return new PrintableString(TransformText(ELib.Libelle));
                // The low 14 bits and the remaining high bits form two parts, e.g. 16385 gives
                // 16385 & 16383 = 1 and 16385 >> 14 = 1, printed "1-000001".
                case ElementFieldType.CodeBon:
                    Int64 LocalData = 0;
                    if (Data != null)
                        LocalData = Convert.ToInt64(Data);
                    return new PrintableString(string.Format("{0}-{1:000000}", LocalData & 16383, LocalData >> 14));
                case ElementFieldType.Image:
                    if (Data is string)
                        return new PrintableString((string)Data);
                    return new PrintableString(Convert.ToString(Data));
                case ElementFieldType.Texte:
                case ElementFieldType.FieldTypeText:
                case ElementFieldType.FieldTypeEffect:
                    if (Data is string)
                        return new PrintableString(TransformText((string)Data));
                    return new PrintableString(TransformText(Convert.ToString(Data)));
                // Longest prints only the short date; other formats append the capitalized day
                // name, e.g. 15 March 2024 in fr-FR gives "15/03/2024 - Vendredi".
                case ElementFieldType.Date:
                    if (LibFormat == ReportLibFormat.Longest)
                        return new PrintableString(TransformText(((DateTime)Data).ToString("d", RenderCulture)));
                    return new PrintableString(TransformText(((DateTime)Data).ToString("d", RenderCulture) + " - " + UcFirst(((DateTime)Data).ToString("dddd", RenderCulture))));
                // Non-boolean data such as 0, 1 or "True" is converted first so IconizeOrTranslate
                // always gets a bool.
                case ElementFieldType    .Bool:
                    if (!(Data is bool))
                        Data = Convert.ToBoolean(Data);
                    return new PrintableString(IconizeOrTranslate((bool)Data));
                // The (decimal) cast is an unboxing, so when resolvedDataAreDiff is true the value
                // must be a boxed decimal; the || short-circuit skips the cast otherwise.
                case ElementFieldType.Money:
                case ElementFieldType.UnitPrice:
                case ElementFieldType.FieldTypeCurrency:
                    // This branch covers no diff prefix or a zero or negative value, e.g. with
                    // en-US and TailleDecimal 2, 1234.5m gives "1,234.50" and -3m gives "-3.00".
                    if (!resolvedDataAreDiff || (decimal)Data <= decimal.Zero)
                    {
                        // The group separator is removed from a cloned culture so TransformText
                        // receives a bare integer, e.g. 12345m gives "12345" rather than "12,345".
                        if (TextTransformation == TextTransformations.EncodedPrice)
                        {
                            CultureInfo NoSepCult = (CultureInfo)RenderCulture.Clone();
                            NoSepCult.NumberFormat.NumberGroupSeparator = "";
                            return new PrintableString(TransformText(string.Format(NoSepCult, "{0:n0}", Data)));
                        }
                        if (MoneyCulture == null)
                        {
                            if (LibFormat == ReportLibFormat.Longest)
                                return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));
                            return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n0}", Data)));
                        }
                        return new PrintableString(TransformText(string.Format(MoneyCulture, "{0:c}", Data)));
                    }
                    else
                    {
                        // Positive differences get "+", e.g. 1234.5m with TailleDecimal 2 in en-US
                        // gives "+1,234.50"; with a MoneyCulture the currency pattern follows the
                        // sign.
                        if (TextTransformation == TextTransformations.EncodedPrice)
                        {
                            return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n0}", Data)));
                        }
                        if (MoneyCulture == null)
                        {
                            if (LibFormat == ReportLibFormat.Longest)
                                return new PrintableString("+" + TransformText(string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));
                            return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n0}", Data)));
                        }
                        return new PrintableString(TransformText("+" + string.Format(MoneyCulture, "{0:c}", Data)));
                    }
                // The p format multiplies by 100, e.g. 0.125m gives "12.50%" in en-US, or
                // "+12.50%" for a positive difference.
                case ElementFieldType.Percentage:
                case ElementFieldType.FieldTypePercent:
                    if (!resolvedDataAreDiff || (decimal)Data <= decimal.Zero)
                    {
                        return new PrintableString(TransformText(string.Format(RenderCulture, "{0:p2}", Data)));
                    }
                    return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:p2}", Data)));
                case ElementFieldType.Quantity:
                case ElementFieldType.FieldTypeNumber:
                    if (!resolvedDataAreDiff || (decimal)Data <= decimal.Zero)
                    {
                        return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n0}", Data)));
                    }
                    return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n0}", Data)));
                case ElementFieldType.Decimal:
                case ElementFieldType.FieldTypeDecimal:
                    if (!resolvedDataAreDiff || (decimal)Data <= decimal.Zero)
                    {
                        return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));
                    }
                    return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));
                // Data is an hour number placed on 1 January of the current year, e.g. 14 prints
                // "2:00 PM" in en-US; values outside 0 to 23 make the DateTime constructor throw.
                case ElementFieldType.Heure:
                    DateTime Day = DateTime.Now;
                    Day = new DateTime(Day.Year, 1, 1, Convert.ToInt32(Data), 0, 0);
                    return new PrintableString(TransformText(Day.ToString("t", RenderCulture)));
                // Data has the form "year-quarter", e.g. "2024-2"; the long form spans April to
                // June, with month names taken from the thread's current culture because no
                // culture is passed to ToString.
                case ElementFieldType.Trimestre:
                    string[] TrimestreBase = ((string)Data).Split('-');
                    int Trimestre = Convert.ToInt32(TrimestreBase[1].Trim());
                    if (LibFormat == ReportLibFormat.Longest)
                    {
                        return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Trime. {0}/{1}", Trimestre, TrimestreBase[0])));
                    }
                    else
                    {
                        // First month of the quarter is (Trimestre - 1) * 3 months after January,
                        // and the last is two months later.
                        DateTime Date = new DateTime(Convert.ToInt32(TrimestreBase[0].Trim()), 1, 1);
                        DateTime J1 = Date.AddMonths((Trimestre - 1) * 3);
                        return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Trimestre {0}/{1} : de {2} à {3}", Trimestre, TrimestreBase[0], J1.ToString("MMMM"), J1.AddMonths(2).ToString("MMMM"))));
                    }
                // Accepts either a "year-month" string or a month number 1 to 12; any exception
                // during conversion is turned into "inconnu".
                case ElementFieldType.Mois:
                    try
                    {
                        if (Data is string)
                        {
                            string[] MoisBase = ((string)Data).Split('-');
                            // E.g. "2024-03" prints "03/2024" with Longest, otherwise the
                            // year-month pattern of the current culture for March 2024; a string
                            // without "-" prints "?".
                            if (MoisBase.Length > 1)
                            {
                                if (LibFormat == ReportLibFormat.Longest)
                                {
                                    return new PrintableString(TransformText(MoisBase[1] + "/" + MoisBase[0]));
                                }
                                else
                                {
                                    DateTime Date = new DateTime(Convert.ToInt32(MoisBase[0].Trim()), 1, 1);
                                    Date = Date.AddMonths(Convert.ToInt32(MoisBase[1].Trim()) - 1);
                                    return new PrintableString(TransformText(Date.ToString("Y")));
                                }
                            }
                            return new PrintableString("?");
                        }

                        // Numeric months use translated abbreviations for Shortest and full
                        // translated names for every other format; numbers outside 1 to 12 print
                        // "?".
                        switch (LibFormat)
                        {
                            case ReportLibFormat.Shortest:
                                int Mois = Convert.ToInt32(Data);
                                switch (Mois)
                                {
                                    case 1: return new PrintableString(LoadPack.Translate(RenderCulture, "Jan."));
                                    case 2: return new PrintableString(LoadPack.Translate(RenderCulture, "Fév."));
                                    case 3: return new PrintableString(LoadPack.Translate(RenderCulture, "Mar."));
                                    case 4: return new PrintableString(LoadPack.Translate(RenderCulture, "Avr."));
                                    case 5: return new PrintableString(LoadPack.Translate(RenderCulture, "Mai."));
                                    case 6: return new PrintableString(LoadPack.Translate(RenderCulture, "Jui."));
                                    case 7: return new PrintableString(LoadPack.Translate(RenderCulture, "Jul."));
                                    case 8: return new PrintableString(LoadPack.Translate(RenderCulture, "Aoû."));
                                    case 9: return new PrintableString(LoadPack.Translate(RenderCulture, "Sep."));
                                    case 10: return new PrintableString(LoadPack.Translate(RenderCulture, "Oct."));
                                    case 11: return new PrintableString(LoadPack.Translate(RenderCulture, "Nov."));
                                    case 12: return new PrintableString(LoadPack.Translate(RenderCulture, "Déc."));
                                }
                                return new PrintableString("?");
                            default:
                                Mois = Convert.ToInt32(Data);
                                switch (Mois)
                                {
                                    case 1: return new PrintableString(LoadPack.Translate(RenderCulture, "Janvier"));
                                    case 2: return new PrintableString(LoadPack.Translate(RenderCulture, "Févier"));
                                    case 3: return new PrintableString(LoadPack.Translate(RenderCulture, "Mars"));
                                    case 4: return new PrintableString(LoadPack.Translate(RenderCulture, "Avril"));
                                    case 5: return new PrintableString(LoadPack.Translate(RenderCulture, "Mai"));
                                    case 6: return new PrintableString(LoadPack.Translate(RenderCulture, "Juin"));
                                    case 7: return new PrintableString(LoadPack.Translate(RenderCulture, "Juillet"));
                                    case 8: return new PrintableString(LoadPack.Translate(RenderCulture, "Août"));
                                    case 9: return new PrintableString(LoadPack.Translate(RenderCulture, "Septembre"));
                                    case 10: return new PrintableString(LoadPack.Translate(RenderCulture, "Octobre"));
                                    case 11: return new PrintableString(LoadPack.Translate(RenderCulture, "Novembre"));
                                    case 12: return new PrintableString(LoadPack.Translate(RenderCulture, "Décembre"));
                                }
                                return new PrintableString("?");
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }
                // Cas de la quinzaine
                case ElementFieldType.Quinzaine:
                    try
                    {
                        // The string cast and parsing are inside the try, so non-string data also
                        // ends in "inconnu".
                        DateTime Sem = StringSQL.FromSQLDateTime((string)Data);
                        if (LibFormat == ReportLibFormat.Longest)
                        {
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Du {0} au {1}", Sem.ToString("d", RenderCulture), Sem.AddDays(13).ToString("d", RenderCulture))));
                        }
                        else
                        {
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Semaines du {0} au {1}", Sem.ToString("d", RenderCulture), Sem.AddDays(13).ToString("d", RenderCulture))));
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }
                // Same handling as the fortnight case, but the range ends 6 days after the start,
                // covering one 7-day week.
                case ElementFieldType.Semaine:
                    try
                    {
                        DateTime Sem = StringSQL.FromSQLDateTime((string)Data);
                        if (LibFormat == ReportLibFormat.Longest)
                        {
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Du {0} au {1}", Sem.ToString("d", RenderCulture), Sem.AddDays(6).ToString("d", RenderCulture))));
                        }
                        else
                        {
                            return new PrintableString(TransformText(LoadPack.StringLangFormat(RenderCulture, "Semaine du {0} au {1}", Sem.ToString("d", RenderCulture), Sem.AddDays(6).ToString("d", RenderCulture))));
                        }
                    }
                    catch
                    {
                        return new PrintableString("inconnu");
                    }
                // Remaining types, including Heure-like numbers not listed above, are printed as
                // numbers with TailleDecimal decimals, prefixed with "+" for positive differences.
                default:
                    if (!resolvedDataAreDiff || (decimal)Data <= decimal.Zero)
                    {
                        return new PrintableString(TransformText(string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));

                    }
                    return new PrintableString(TransformText("+" + string.Format(RenderCulture, "{0:n" + UserParams.LocalComportement.TailleDecimal + "}", Data)));
            }
        }

        #endregion

        #region Consolidation des elements complexes

        /// <summary>
        /// Loads only what the given data set needs: label entries for the distinct reference keys
        /// it holds, or photos for the distinct photo-sequence keys. With MasterColumnForDetail,
        /// the keys come from that column's detail values instead of this element's own values.
        /// </summary>
        public void ConsolidateData(ContexteMetier ctx, ReportDatas.DataSet Set, ColumnParameter MasterColumnForDetail = null)
        {
            // Skips all work when LoadAllRefs has already read the full label table.
            if (_LibsAllLoaded) return;

            switch (Type)
            {
                // A new dictionary replaces any earlier one, so each call starts from an empty
                // label set; with an empty LibRequest it stays empty.
                case ElementFieldType.Reference:
                    __ReferencesLibs = new Dictionary<object, ElementLib>();

                    if (LibRequest != "")
                    {
                        List<object> ReferencesValues = null;
                        if(MasterColumnForDetail != null)
                        {
                            ReferencesValues = Set.GetDifferentColumnsDetailsValues(MasterColumnForDetail);
                        }
                        else
                        {
                            ReferencesValues = Set.GetDifferentValues(this);
                        }

                        if (ReferencesValues != null)
                        {
                            // Placeholder values null, "", "0", "-" and "¤" are removed so they
                            // never reach the SQL WHERE list.
                            ReferencesValues = ReferencesValues.FindAll(e => {
                                if (e != null)
                                {
                                    string eTxt = Convert.ToString(e);
                                    if (eTxt != "" && eTxt != "0" && eTxt != "-" && eTxt != "¤")
                                        return true;
                                }
                                return false;
                            });
                        }
                        MethodInfo TransformProc;
                        string LibReference = LibRequest;
                        // Splits an optional formatting procedure from the query; an unknown
                        // procedure throws NotSupportedException here, outside the try that logs
                        // reading errors.
                        ExtractTranformProc(out TransformProc, ref LibReference);

                        SQLQuery[] WhereQueries;
                        // Under 10000 keys the query is restricted to those keys; otherwise, or
                        // when the key list is null, the whole label query runs unfiltered.
                        if (ReferencesValues != null && ReferencesValues.Count < 10000)
                        {
                            string Where = "";

                            // Si on est en distinct, il faut travailler un peu plus fort pour dégrossir.
                            string distinct = "select distinct";
                            // The search ignores case, so "SELECT DISTINCT" is found as well.
                            int pos = LibReference.IndexOf(distinct, 0, StringComparison.CurrentCultureIgnoreCase);
                            // The goal is to place pos at the start of the first selected column,
                            // past any DISTINCT ON (...) clause.
                            if (pos >= 0)
                            {
                                pos += distinct.Length;
                                bool virgule = false;
                                // A comma before any "(" means there is no ON clause, so pos goes
                                // back to just after "select distinct"; e.g. "select distinct
                                // a.no, a.lib from a" gives the first column " a.no".
                                while (LibReference[pos] != '(' && pos < LibReference.Length)
                                {
                                    if (LibReference[pos] == ',')
                                    {
                                        pos = LibReference.IndexOf(distinct, 0, StringComparison.CurrentCultureIgnoreCase) + distinct.Length;
                                        virgule = true;
                                        break;
                                    }
                                    pos++;
                                }
                                // An opening parenthesis was found first, so the balanced group is
                                // skipped; e.g. "select distinct on (a.no) a.no, a.lib from a"
                                // leaves pos just after "(a.no)".
                                if (!virgule)
                                {
                                    pos++;
                                    int parens = 1;
                                    while (parens != 0 && pos < LibReference.Length)
                                    {
                                        switch (LibReference[pos])
                                        {
                                            case '(': parens++; break;
                                            case ')': parens--; break;
                                        }
                                        pos++;
                                    }
                                }
                            }
                            else
                            {
                                // Normalement que des select distinct des procedure de formatage, 
                                // mais bon au cas ou...
                                pos = LibReference.IndexOf("select ", 0, StringComparison.CurrentCultureIgnoreCase) + 7; // 7 for space
                            }

                            // pos pointe le début de la premiere colonne
                            int level = 0;
                            // Copies the first column expression up to the first comma outside
                            // parentheses, keeping commas inside calls such as coalesce(a, b);
                            // without a top-level comma the rest of the query is copied.
                            for (int i = pos; i < LibReference.Length; i++)
                            {
                                switch (LibReference[i])
                                {
                                    // Setting i to the length ends the loop on a top-level comma.
                                    case ',': if (level != 0) break; i = LibReference.Length; continue;
                                    case '(': level++; Where += LibReference[i].ToString(); continue;
                                    case ')': level--; Where += LibReference[i].ToString(); continue;
                                }
                                Where += LibReference[i].ToString();
                            }
                            // Receives the query with a "{0}" placeholder appended after WHERE,
                            // the key column expression and the filtered keys, and returns the
                            // queries to execute.
                            WhereQueries = SQLQuery.GetQueriesForWhere(LibReference + " WHERE {0}", Where,
                                ReferencesValues);
                        }
                        else
                        {
                            // A single unfiltered query, so labels for all keys are read.
                            WhereQueries = new SQLQuery[] { new SQLQuery(0, LibReference) };
                        }

                        // When no query is produced, neither labels nor quarantine flags are read
                        // and the dictionary stays empty.
                        if (WhereQueries.Length > 0)
                        {
                            try
                            {
                                SQLDirectReader LibReader = new SQLDirectReader(ctx.Pool, WhereQueries);
                                // The array order must match the indexes cast in
                                // LibReader_DatasTraitment: procedure, dictionary, user
                                // parameters.
                                LibReader.ContextData = new object[] { TransformProc, __ReferencesLibs, UserParams } ;
                                LibReader.DatasTraitment += LibReader_DatasTraitment;
                                LibReader.Execute(ctx.ProgressTraitment);
                            }
                            catch(Exception ex)
                            {
                                ctx.ProgressTraitment.Logs.Warning(ex, "Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()); // $NoTrans
                            }
                            // Quarantine flags are applied after the labels, because
                            // QuarantaineReader_DatasTraitment only marks keys already in the
                            // dictionary.
                            if (!Set.Report.SkipQuarantaine)
                            {
                                try
                                {
                                    string qr = GetResolvedQuaRequest();
                                    if (qr != "")
                                    {
                                        SQLDirectReader QuaReader = new SQLDirectReader(ctx.Pool, qr);
                                        QuaReader.ContextData = new object[]{ __ReferencesLibs };
                                        QuaReader.DatasTraitment += QuarantaineReader_DatasTraitment;
                                        QuaReader.Execute(ctx.ProgressTraitment);
                                    }
                                }
                                catch (Exception ex)
                                {
                                        ctx.ProgressTraitment.Logs.Warning(ex, "Erreur lors de la rétribution des quarantaines pour «{0}», vous n'aurez aucun marqueur de quarantaine !", ToString()); // $NoTrans
                                }
                            }
                        }
                    }
                    break;
                // Photo fields build a cache sized from the user's photo-size parameter, then look
                // up one photo per photo-sequence key.
                case ElementFieldType.RefPhoto:
                    // Overwrites any cache from an earlier call without disposing it.
                    _TmpPhotoData = new TmpPhotosFile((PhotoSize)UserParams.GetInt32("ParamsDiversLocalPhotoSize"));
                    // DISTINCT ON keeps the first row per sequence in ORDER BY order, i.e. the
                    // lowest index then lowest photo number, so each sequence maps to one photo.
                    string photoSQL = "SELECT DISTINCT ON (s.no_sequencephoto) s.no_sequencephoto, s.index, p.no_photo FROM listesequencephoto AS s LEFT JOIN photo AS p ON (p.no_photo = s.no_photo) WHERE p.no_photo > 0 AND ({0}) ORDER BY s.no_sequencephoto, s.index ASC, p.no_photo ASC";
                    List<object> photoValues = new List<object>();
                    List<object> curPhotoValues;
                    if (MasterColumnForDetail != null)
                    {
                        curPhotoValues = Set.GetDifferentColumnsDetailsValues(MasterColumnForDetail);
                    }
                    else
                    {
                        curPhotoValues = Set.GetDifferentValues(this);
                    }
                    // Unlike the reference case, "¤" is not filtered here; only null, "", "0" and
                    // "-".
                    foreach (object value in curPhotoValues)
                    {
                        if (value != null)
                        {
                            string eTxt = Convert.ToString(value);
                            if (eTxt != "" && eTxt != "0" && eTxt != "-")
                                photoValues.Add(value);
                        }
                    }

                    // The sequence column name is the key expression filled into the "{0}"
                    // placeholder of the photo query.
                    SQLQuery[] whereQueries = SQLQuery.GetQueriesForWhere(photoSQL, "s.no_sequencephoto", photoValues);

                    if (whereQueries.Length > 0)
                    {
                        try
                        {
                            Dictionary<string, string> photosList = new Dictionary<string, string>();
                            SQLDirectReader photoReader = new SQLDirectReader(ctx.Pool, whereQueries);
                            // Each row maps the sequence key in column 0 to the photo number in
                            // column 2; the index in column 1 only serves the ordering.
                            photoReader.DatasTraitment += (Reader, SqlDataResult) =>
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    photosList.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(2));
                                }
                            };
                            photoReader.Execute(ctx.ProgressTraitment);
                            // Photos are cached after the reader has finished, one call per
                            // sequence.
                            foreach (var item in photosList)
                            {
                                _TmpPhotoData.CachePhoto(ctx, item.Key, item.Value);
                            }
                        }
                        catch (Exception ex)
                        {
                            ctx.Logs.Warning(ex, "Erreur lors de la rétribution des photos pour «{0}», vous n'aurez aucune photo !", ToString()); // $NoTrans
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the first non-empty trimmed text starting at column Pos, e.g. columns "  " then
        /// "Red" give "Red"; the first column is read before the bound check, so Pos must be below
        /// FieldCount. Returns "" when every remaining column is blank.
        /// </summary>
        public static string GetLibFromQueryResults(IDataReader Reader, int Pos)
        {
            do
            {
                string Lib = Reader.GetString(Pos);
                if (Lib != null)
                {
                    Lib = Lib.Trim();
                    if (Lib != "")
                        return Lib;
                }
                Pos++;
            } while (Reader.FieldCount > Pos);
            return "";
        }

        /// <summary>
        /// A LibRequest not starting with "SELECT " must be wrapped in one character on each side
        /// and hold a procedure name, a comma and the query, e.g. "(MaProc, SELECT no, ord, lib
        /// FROM t)" gives MaProc and "SELECT no, ord, lib FROM t".
        /// </summary>
        private void ExtractTranformProc(out MethodInfo TransformProc, ref string LibRequest)
        {
            TransformProc = null;
            // Reads the field, not the ref parameter, and strips line breaks so a multi-line
            // request is split correctly.
            string ltrim = this.LibRequest.Trim().Replace("\n", "").Replace("\r", "");
            if (!ltrim.ToUpper().StartsWith("SELECT "))
            {
                // Extraction du nom de la procedure de formatage
                string TransfProc = "";
                // Split with a limit of 2 keeps any later commas inside the query part.
                string[] Parts = ltrim.Substring(1, ltrim.Length - 2).Split(new char[] { ',' }, 2);
                if (Parts.Length == 2)
                {
                    TransfProc = Parts[0].Trim();
                    LibRequest = Parts[1].Trim();
                    // Type.GetMethod(string) searches public methods of ProcedureFormatage by
                    // exact name; null if none matches.
                    TransformProc = typeof(ProcedureFormatage).GetMethod(TransfProc);
                }
                // Also reached when the request has no comma, since TransformProc is still null.
                if (TransformProc == null)
                {
                    throw new NotSupportedException(LoadPack.StringFormat("La procédure de formatage «{0}» n'est pas supportée par cette version !", TransfProc)); // $NoTrans
                }
            }
        }

        /// <summary>
        /// Resolves the quarantine query: empty or null gives "", a full SELECT is returned
        /// lowercased, and a bare table name becomes a query for its quarantined keys.
        /// </summary>
        public string GetResolvedQuaRequest()
        {
            if (QuaRequest == "" || QuaRequest == null) return "";

            // Si ce n'est pas une requete complette, on la génère à partir de la table seule.
            string req = QuaRequest.Replace('\n', ' ').Replace('\r', ' ').Trim().ToLower();
            // The whole query is lowercased, string literals included, before being returned.
            if (req.StartsWith("select "))
                return req;

            if (req == "double_monnaie") // pour les tables décalées double de pg
                req = "monnaies";

            // E.g. "Clients" becomes "SELECT no_clients FROM clients WHERE quarantaine <> 0", and
            // "double_monnaie" is mapped to the monnaies table first.
            return string.Format("SELECT no_{0} FROM {0} WHERE quarantaine <> 0", req);
        }

        // En fait ça pourrait se faire en une seule requete pour les item potentiellement qui font appel a la meme table
        // ce serait un plus pour les deuxieme passe car ça caheter les resultats.
        public void LoadAllRefs(ContexteMetier ctx, ReportDatas.DataSet Set)
        {
            // Non-reference elements only get the enum labels from LoadLibs; the data set is not
            // used.
            if (Type != ElementFieldType.Reference)
            {
                LoadLibs(ctx);
                return;
            }

            // Replaces any previous labels; stays empty when LibRequest is empty, in which case no
            // quarantine query runs either.
            __ReferencesLibs = new Dictionary<object, ElementLib>();

            if (LibRequest != "")
            {
                try
                {
                    MethodInfo TransformProc;
                    string LibReference = LibRequest;
                    ExtractTranformProc(out TransformProc, ref LibReference);
                    // The full label query runs without a WHERE clause, reading every key.
                    SQLDirectReader LibReader = new SQLDirectReader(ctx.Pool, LibReference);
                    LibReader.ContextData = new object[] { TransformProc, __ReferencesLibs, UserParams }; ;
                    LibReader.DatasTraitment += LibReader_DatasTraitment;
                    LibReader.Execute(ctx.ProgressTraitment);
                    // Reached only when reading succeeded, so a failure leaves ConsolidateData
                    // free to retry with a filtered query.
                    _LibsAllLoaded = true;
                }
                catch(Exception ex)
                {
                    ctx.Logs.Warning(ex, "Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()); // $NoTrans
                }
                // Same quarantine pass as in ConsolidateData, after the labels so existing entries
                // can be flagged.
                if (!Set.Report.SkipQuarantaine)
                {
                    try
                    {
                        string qr = GetResolvedQuaRequest();
                        if (qr != "")
                        {
                            SQLDirectReader QuaReader = new SQLDirectReader(ctx.Pool, qr);
                            QuaReader.ContextData = new object[] { __ReferencesLibs };
                            QuaReader.DatasTraitment += QuarantaineReader_DatasTraitment;
                            QuaReader.Execute(ctx.ProgressTraitment);
                        }
                    }
                    catch (Exception ex)
                    {
                            ctx.Logs.Warning(ex, "Erreur lors de la rétribution des quarantaines pour «{0}», vous n'aurez aucun marqueur de quarantaine !", ToString()); // $NoTrans
                    }
                }
            }
        }

        /// <summary>
        /// Marks as Deleted each loaded label whose key appears in column 0; keys with no label
        /// entry are ignored, so rows can arrive in any order.
        /// </summary>
        private void QuarantaineReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<object, ElementLib> __ReferencesLibs = (Dictionary<object,ElementLib>)((object[])Reader.ContextDatas)[0];
            
            while (SqlDataResult.DataReader.Read())
            {
                // Called per row so a cancellation request stops a long read.
                Reader.CancelCheck();
                object Cle = SqlDataResult.DataReader.GetValue(0);
                if (__ReferencesLibs.ContainsKey(Cle))
                {
                    __ReferencesLibs[Cle].Deleted = true;
                }
            }
        }

        /// <summary>
        /// Builds the label map only for Enum fields, keyed by each value's integer so Format and
        /// OrderKey can look up Convert.ToInt32(data); other types leave the map untouched.
        /// </summary>
        public void LoadLibs(ContexteMetier ctx)
        {
            if (Type == ElementFieldType.Enum)
            {
                __ReferencesLibs = new Dictionary<object, ElementLib>();
                try
                {
                    // A null EnumType makes Enum.GetValues throw, which the catch logs as a
                    // warning, leaving an empty map.
                    foreach (object Index in Enum.GetValues(EnumType))
                    {
                        ElementLib Lib = null;
                        if (Iconized())
                        {
                            Lib = new ElementLib(Index, TemplateObjet.EnumDescription.ReturnIcon(Index), false);
                        }
                        else
                        {
                            Lib = new ElementLib(Index, TemplateObjet.EnumDescription.ReturnDescription(RenderCulture, Index), false);
                        }
                        // Order holds the enum value itself while the key is its integer.
                        __ReferencesLibs.Add(Convert.ToInt32(Index), Lib);
                    }
                }
                catch(Exception ex)
                {
                    ctx.ProgressTraitment.Logs.Warning(ex, "Erreur lors de la rétribution des libellés pour «{0}», vous n'aurez aucun libellé !", ToString()); // $NoTrans
                }
            }
        }

        /// <summary>
        /// The base computation is just the title in the given culture.
        /// </summary>
        public static string ComputeCompleteTitle(CultureInfo renderCulture, ElementParameter element)
        {
            return element.Title[renderCulture];
        }

        /// <summary>
        /// The base version ignores ParentReport; subclasses can override it to build a title from
        /// parents.
        /// </summary>
        public virtual void ResolveTitle(VReport ParentReport)
        {
            CompleteLocalizedTitle = ComputeCompleteTitle(RenderCulture, this);
        }

        /// <summary>
        /// Fills the label dictionary from rows shaped as key, order, then one or more label
        /// columns; the context array carries the procedure, dictionary and user parameters set by
        /// the caller.
        /// </summary>
        private void LibReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            MethodInfo TransformProc = (MethodInfo)((object[])Reader.ContextDatas)[0];
            Dictionary<object, ElementLib> __ReferencesLibs = (Dictionary<object, ElementLib>)((object[])Reader.ContextDatas)[1];
            IParamsValues userParams = (IParamsValues)((object[])Reader.ContextDatas)[2];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Values are stored as returned by the reader, so Format finds them only when the
                // data set holds keys of the same type.
                object Cle = SqlDataResult.DataReader.GetValue(0);
                object CleOrd = SqlDataResult.DataReader.GetValue(1);
                string Libelle = GetLibFromQueryResults(SqlDataResult.DataReader, 2);
                // An empty order falls back to the label, so such entries sort alphabetically.
                if (CleOrd == null || CleOrd is string && (string)CleOrd == "")
                    CleOrd = Libelle;
                if (TransformProc == null)
                {
                    // The first row for a key wins; later rows with the same key are skipped.
                    if (!__ReferencesLibs.ContainsKey(Cle))
                    {
                        __ReferencesLibs.Add(Cle, new ElementLib(CleOrd, Libelle));
                    }
                }
                else
                {
                    // With a formatting procedure, all columns from index 2 are passed as an
                    // array, e.g. five columns give three values.
                    object[] Datas = new object[SqlDataResult.DataReader.FieldCount - 2];
                    for (int i = 0; i < Datas.Length; i++)
                    {
                        Datas[i] = SqlDataResult.DataReader.GetValue(2 + i);
                    }
                    if (!__ReferencesLibs.ContainsKey(Cle))
                    {
                        // The procedure is invoked as static with user parameters, null and the
                        // value array, and its result is cast to string as the label.
                        __ReferencesLibs.Add(Cle, new ElementLib(CleOrd,
                            (string)TransformProc.Invoke(null, new object[] { userParams, null, Datas })));
                       
                    }
            }
        }
        }
        #endregion

        #endregion
    }
}
