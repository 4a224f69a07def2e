/*
 * Describes a report data connector as an XML-serializable tree: the source queries, the fields
 * (columns) to fetch with their aggregation and display options, and the sort order. Each field
 * names a report element by UID and is bound to it by Init. Init uses the field's embedded custom
 * element or looks the UID up in an element library. The title, name, legend and formatting
 * methods then read that bound element. GetFormatedData turns a raw query value into display text
 * from the field's type, or from a StaticFieldInfo when no element is bound. Nested helper types
 * carry sort keys, window partitions and typed comparison of raw values.
 */
using LoadResources;
using ManagedReports.DataConnectors;
using ManagedReports.Elements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using TemplateObjet;
using TemplateObjet.API;
using VReport;
using VReport.Constantes;
using static VReport.Configuration.ElementParameter;
using static RepGestionBase.ContexteMetier;

namespace ManagedReports.DataConnectors
{
    /// <summary>
    /// Root of the serialized connector. Element names come from the attributes on each member, and
    /// the XmlSerializer omits members that are left at their DefaultValue.
    /// </summary>
    [Serializable()]
    public class ConnectorDesc : SerializableXml<ConnectorDesc>
    {
        [XmlElement("name"), DefaultValue(null)]
        public LocalizableString ConnectorName; //A connector can have a name in plain text to override this brick's name
        /// <summary>
        /// The initializer gives an empty array to deserialized or default-built connectors; the
        /// parameterized constructor replaces it with its argument as passed.
        /// </summary>
        [XmlArray("queries"), XmlArrayItem("from")]
        public From[] FromQueries = new From[0];
        [XmlArray("fields"),XmlArrayItem("field")]
        public List<Field> Fields = new List<Field>();
        [XmlArray("sortby"), XmlArrayItem("elt")]
        public SortingField[] SortBy;
        
        /// <summary>
        /// Parameterless constructor needed by XML deserialization; every member keeps its
        /// initializer.
        /// </summary>
        public ConnectorDesc()
        { }

        /// <summary>
        /// Fields are appended to the already-initialized empty list, so a null argument leaves an
        /// empty list. Every null entry is then replaced by a Field built from the fixed UID
        /// constant that BasicField.IsEmpty tests for. After construction no entry of Fields is
        /// null, and those placeholders report IsEmpty as true.
        /// </summary>
        public ConnectorDesc(From[] fromQueries = null, IEnumerable<Field> fields = null, LocalizableString connectorName = null, SortingField[] sortBy = null)
        {
            this.FromQueries = fromQueries;
            if (fields != null)
                this.Fields.AddRange(fields);

            for (var i = 0; i < Fields.Count; i++)
            {
                if (Fields[i] == null)
                {
                    Fields[i] = new Field("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}");
                }
            }

            this.SortBy = sortBy;
            this.ConnectorName = connectorName;
        }

        /// <summary>
        /// Display text for editors and lists: the name translated with a null culture, or "??"
        /// when the connector has no name.
        /// </summary>
        public override string ToString()
        {
            return ConnectorName == null ? "??" : ConnectorName.Translate(null);
        }
        



        //<queries><from>
        public class From
        {
            /// <summary>
            /// One source query of the connector; Primary and Id are left out of the XML while they
            /// hold their defaults.
            /// </summary>
            [XmlElement("primary"), DefaultValue(false)]
            public bool Primary = false;
            [XmlElement("id") , DefaultValue("")]
            public string Id = "";
            /// <summary>
            /// JoinField has no DefaultValue, so its element is written even when it holds the
            /// empty string.
            /// </summary>
            [XmlElement("field")]
            public string JoinField = "";
            [XmlElement("join")]
            public string Join = ""; // This contains the full SQL query between select and where
            [XmlElement("where") , DefaultValue("")]
            public string Where = "";
            
            public From()
            {
            }

            /// <summary>
            /// where defaults to null here, so a source built without it holds a null Where rather
            /// than the initializer's empty string.
            /// </summary>
            public From(string id, string joinField, string @from, string where = null, bool primary = false)
            {
                Id = id;
                JoinField = joinField;
                Join = from;
                Where = where;
                Primary = primary; 
            }

            /// <summary>
            /// Shorthand for a non-primary source with an empty Id.
            /// </summary>
            public From(string joinField, string @from, string where = null)
                :this("",joinField,from,where,false)
            {}


            /// <summary>
            /// Text for display: JoinField "a.id", Join "art a", Where "a.ok=1" and Id "q1" give
            /// "SELECT a.id FROM art a WHERE a.ok=1 (q1)".
            /// </summary>
            public override string ToString()
            {
                return $"SELECT {JoinField} FROM {Join} WHERE {Where} ({Id})";
            }
        }


        /// <summary>
        /// Reference to a report element by UID, with an optional embedded SQL element that takes
        /// precedence over the UID. The resolved element is held in _Element, which stays null
        /// until Init runs.
        /// </summary>
        public class BasicField
        {
            [XmlAttribute("uid")]
            public string UID;
            [XmlElement("libelle"), DefaultValue(null)]
            public string LibUID;
            /// <summary>
            /// The embedded element is serialized inline under custom-elt, so it travels with the
            /// connector instead of being looked up.
            /// </summary>
            [XmlElement("custom-elt"), DefaultValue(null)]
            public EMSQLElement CustomElement;


            /// <summary>
            /// Not serialized; it must be rebuilt by Init after each load before Element, Type or
            /// the Field text methods are used.
            /// </summary>
            [XmlIgnore, Browsable(false)]
            protected EMElement _Element;

            [XmlIgnore, Browsable(false)]
            public EMElement Element
            {
                get { return _Element; }
            }

            [Browsable(false)]
            public bool IsEmpty
            {
                // True for placeholder fields whose UID begins with the fixed UID constant that
                // the constructors substitute for a missing UID.
                get { return UID.StartsWith("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}"); }
            }
            
            /// <summary>
            /// Binds the field to its element. An embedded CustomElement wins and the library is
            /// not consulted. Otherwise any suffix after the last '/' is cut before the lookup, so
            /// "SALES/QTY/2" looks up "SALES/QTY". A UID with no slash, or with its only slash at
            /// index 0, is looked up whole. The indexer's result is stored as is.
            /// </summary>
            public virtual void Init(EMElementLibrary library)
            {
                if (CustomElement != null)
                {
                    this._Element = CustomElement;
                    return;
                }

                var indUid = UID;
                var slashIndex = indUid.LastIndexOf('/');
                if (slashIndex > 0)
                    indUid = UID.Substring(0, slashIndex);

                _Element = library[indUid];
            }

            /// <summary>
            /// Before Init, or when the lookup gave nothing, only the UID is shown.
            /// </summary>
            public override string ToString()
            {
                if(_Element != null)
                    return this.UID + " " + Element.Name.Translate(null);
                return this.UID;
            }

            /// <summary>
            /// UID comes from the custom element when one is given, else from uid. A null or empty
            /// result becomes the placeholder UID that IsEmpty detects.
            /// </summary>
            public BasicField(string uid = null , string libuid = null , EMSQLElement customElement = null)
            {
                if (customElement != null)
                    this.UID = customElement.UID;
                else
                    this.UID = uid;

                if (this.UID == null || this.UID == "")
                    this.UID = "{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}";

                this.LibUID = libuid;
                this.CustomElement = customElement;
            }

            /// <summary>
            /// Parameterless constructor for XML; UID stays null until it is deserialized.
            /// </summary>
            public BasicField()
            {}
        }

        /// <summary>
        /// Element used as a Field's DetailBy; it adds no members to BasicField.
        /// </summary>
        public class DetailField : BasicField
        {
            public DetailField()
            {}

            public DetailField(string uid, string libuid = null)
                :base(uid,libuid)
            {}


            /// <summary>
            /// Only the element's UID is passed to the base. CustomElement stays null, so Init
            /// resolves this field through the library by that UID.
            /// </summary>
            public DetailField(EMSQLElement customElt, string libuid = null)
                : base(customElt.UID, libuid)
            { }
        }

        /// <summary>
        /// One connector column. ExpandableObjectConverter lets a property grid unfold it.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Field : BasicField
        {
            //<fields><field><text-format>
            [XmlElement("text-format"),DefaultValue(TextTransformation.UcFirst)]
            public TextTransformation Transformation = TextTransformation.UcFirst;

            /// <summary>
            /// The Prop_ properties down to Prop_CustomSQLDef are property-grid facades over the
            /// serialized fields below. Because they are XmlIgnore, each value is written only
            /// once, under the element name of its underlying field.
            /// </summary>
            [Category("Affichage")]
            [DisplayName("Libellé raccourcis")]
            [Description("Quand la donnée le permet, utilise la plus petite représentation")]
            [XmlIgnore]
            public bool Prop_ShortLibelle { get { return this.ShortLibelle; } set { this.ShortLibelle = value; } }
            [Category("Données")]
            [DisplayName("Opération")]
            [Description("Opération à appliquer aux éléments fournis par cet élément")]
            [XmlIgnore]
            public DataConnectors.DataOperation Prop_DataOperation { get { return this.DataOperation; } set { this.DataOperation = value; } }
            [Category("Affichage")]
            [DisplayName("Transformation")]
            [Description("Transformation des données")]
            [XmlIgnore]
            public TextTransformation Prop_Transformation { get { return Transformation; } set { Transformation = value; } }
            [Category("Données")]
            [DisplayName("Recalcul")]
            [Description("Recalculer les données d'une autre manière")]
            [XmlIgnore]
            public ValueTransformation Prop_ValueRecompute { get { return ValueRecompute; } set { ValueRecompute = value; } }
            [Category("Données")]
            [DisplayName("Forcer la requête")]
            [Description("Lorsqu'il y a plusieurs sources (requêtes) possible, inscrire ici l'identifiant de la source dont vous voulez tirer la donnée")]
            [XmlIgnore]
            public string Prop_RequestId { get { return RequestId; } set { RequestId = value; } }
            [Category("Affichage")]
            [DisplayName("Réécriture du résultat")]
            [Description("Pour préfixer, suffixer ou entourer le résultat, matérialisé par la balise {0} dans un texte libre")]
            [XmlIgnore]
            public LocalizableString Prop_ResultRewriting { get { return ResultRewriting; } set { ResultRewriting = value; } }
            [Category("Affichage")]
            [DisplayName("Cacher si zéro")]
            [Description("Pour les données qui s'y prêtent, renvoyer vide lorsqu'égales à 0")]
            [XmlIgnore]
            public bool Prop_HideWhenEmpty { get { return HideWhenEmpty; } set { HideWhenEmpty = value; } }
            [Category("Donnée")]
            [DisplayName("Nom")]
            [Description("Renseigner un nom plus explicite pour votre donnée si celle de la brique ne convient pas")]
            [XmlIgnore]
            public LocalizableString Prop_Name { get { return this.Name; } set { this.Name = value; } }
            [Category("Donnée")]
            [DisplayName("Filtrage local de la donnée")]
            [Description("Ce filtre vous permet de n'inclure que certaines données dans les résultats de votre colonne, comme par exemple, faire une quantité dediée pour un seul magasin, une marque, ...")]
            [XmlIgnore]
            public string Prop_XMLFilter { get { return this.XMLFilter; } set { this.XMLFilter = value; } }
            [Category("Donnée")]
            [DisplayName("Réécriture de la brique")]
            [Description("Ce paramétrage vous permet de réécrire la définition SQL de la brique à la volée. Vous pouvez utiliser la balise %%key%% dans votre requête pour la remplacer par la valeur de la brique de détail lors de l'exécution")]
            [XmlIgnore]
            public string Prop_CustomSQLDef { get { return this.CustomSQLDef; } set { this.CustomSQLDef = value; } }

            /// <summary>
            /// Data operation to perform on this element
            /// </summary>
            [XmlElement("operation"), DefaultValue(DataConnectors.DataOperation.Undefined)]
            public DataConnectors.DataOperation DataOperation = DataConnectors.DataOperation.Undefined;

            /// <summary>
            /// DispatchFromTotal changes every output of the field. It adds a suffix to the title
            /// and name and a note to the legend, and GetFormatedData shows the value as a
            /// percentage.
            /// </summary>
            [XmlElement("value-compute"), DefaultValue(ValueTransformation.None)]
            public ValueTransformation ValueRecompute = ValueTransformation.None;

            [XmlElement("reqid"), DefaultValue("")]
            public string RequestId = "";

            /// <summary>
            /// Title and Name are composite format strings: GetTitle and GetName put the element's
            /// own title or name in place of {0}.
            /// </summary>
            [XmlElement("title"), DefaultValue(null)]
            public LocalizableString Title;
            [XmlElement("name"), DefaultValue(null)]
            public LocalizableString Name;
            /// <summary>
            /// Format string applied last in GetFormatedData, with the rendered value as {0}.
            /// </summary>
            [XmlElement("rewrite"), DefaultValue(null)]
            public LocalizableString ResultRewriting;
            /// <summary>
            /// Defaults to true. Zero numeric values then render as empty text, and result
            /// rewriting is skipped for empty text.
            /// </summary>
            [XmlElement("hide-when-empty"), DefaultValue(true)]
            public bool HideWhenEmpty = true;

            /// <summary>
            /// Partition keys are serialized as partition-by items under windowing, and their order
            /// keys as ordered-by items under windowing-ordered.
            /// </summary>
            [XmlArray("windowing"), XmlArrayItem("partition-by"), DefaultValue(null)]
            public WindowField[] WindowedBy;
            [XmlArray("windowing-ordered"), XmlArrayItem("ordered-by"), DefaultValue(null)]
            public SortingField[] WindowOrderedBy;

            [XmlElement("detail-by"), DefaultValue(null)]
            public DetailField DetailBy;
            [XmlElement("detail-key-sql"), DefaultValue(null)]
            public string CustomDetailSQLForKeys;
            /// <summary>
            /// Unlike CustomDetailSQLForKeys this is never serialized, so it holds only what is set
            /// at run time.
            /// </summary>
            [XmlIgnore]
            public string DetailKeyQuery;
            [XmlElement("sql-custom"), DefaultValue(null)]
            public string CustomSQLDef;
            /// <summary>
            /// The element that builds the field: it becomes the custom element, whose UID the field takes.
            /// </summary>
            [XmlIgnore, Browsable(false)]
            public EMSQLElement BuildedBy { set { CustomElement = value; UID = value.UID; } }
            [XmlElement("sql-filter"), DefaultValue(null)]
            public string SQLFilter;
            [XmlElement("xml-filter"), DefaultValue(null)]
            public string XMLFilter;
            [XmlElement("shorten"), DefaultValue(false)]
            public bool ShortLibelle;
            /// <summary>
            /// Defaults to true and is omitted from the XML while true.
            /// </summary>
            [XmlElement("total"), DefaultValue(true)]
            public bool Totalize = true;
            [XmlElement("avg-by-uid"), DefaultValue(null)]
            public string AverageUID;


            /// <summary>
            /// Parameterless constructor for XML deserialization.
            /// </summary>
            public Field()
            { 

            }

            [Browsable(false)]
            public ElementFieldType Type
            {
                get
                {
                    // A Count always reports Int, whatever the element's own type, so counted text
                    // columns are formatted as integers.
                    if (DataOperation == DataConnectors.DataOperation.Count)
                        return ElementFieldType.Int;

                    // An unbound field reports Texte.
                    if (_Element == null)
                        return ElementFieldType.Texte;
                    return _Element.Type;
                }
            }


            /// <summary>
            /// Static default aggregation by type: averages for Decimal and Float, Min for dates,
            /// times and the listed display types, Sum for Int, Money and Quantity. Texte and every
            /// type not listed, Percentage and Enum among them, get Unique.
            /// </summary>
            public static DataConnectors.DataOperation GetDefaultOperationFor(ElementFieldType type)
            {
                switch (type)
                {
                    case ElementFieldType.Decimal:
                    case ElementFieldType.Float:
                        return DataConnectors.DataOperation.Avg;

                    case ElementFieldType.Date:
                    case ElementFieldType.Vat:
                    case ElementFieldType.DateTime:
                    case ElementFieldType.RIO:
                    case ElementFieldType.URL:
                    case ElementFieldType.Progress:
                    case ElementFieldType.Time:
                        return DataConnectors.DataOperation.Min;

                    case ElementFieldType.Int:
                    case ElementFieldType.Money:
                    case ElementFieldType.Quantity:
                        return DataConnectors.DataOperation.Sum;
                    
                    case ElementFieldType.Texte:
                    default:
                        return DataConnectors.DataOperation.Unique;
                }
            }

            /// <summary>
            /// Renvoi le titre de la colonne (puis de la ligne) dans la langue de l'utilisateur courant avec le focus sur ce qu'il a
            /// besoin de voir.
            /// </summary>
            public string GetTitle(System.Globalization.CultureInfo renderCulture)
            {
                // Operation elements get no marker. For other elements Avg, Max and Min get a
                // one-symbol prefix and every other operation gets none.
                String descop = "";
                if (!(Element is EMOperationElement))
                {
                    switch (DataOperation)
                    {
                        case DataOperation.Avg:
                            descop = "≈ ";
                            break;
                        case DataOperation.Max:
                            descop = "↑ ";
                            break;
                        case DataOperation.Min:
                            descop = "↓ ";
                            break;
                    }
                }

                string DispFromTotalDesc = "";
                // Short "/t" suffix so column headers show that the value is dispatched from the
                // total.
                if (ValueRecompute == ValueTransformation.DispatchFromTotal)
                    DispFromTotalDesc = "/t";

                // Both branches read elt.Title, so Init must have bound an element before a title
                // is asked for.
                EMElement elt = _Element;

                // With Avg, Title "{0} per store", element title "Sales" and DispatchFromTotal
                // set, the result is "≈ Sales per store/t".
                if(Title != null)
                    return $"{descop}{string.Format(Title.Translate(renderCulture), elt.Title.Translate(renderCulture))}{DispFromTotalDesc}";

                return $"{descop}{elt.Title.Translate(renderCulture)}{DispFromTotalDesc}";
            }

            /// <summary>
            /// Renvoi le nom de la donnée dans la langue demandée.
            /// </summary>
            public string GetName(System.Globalization.CultureInfo renderCulture)
            {
                // The suffix here is the translated word for "total" after " / ", longer than the
                // title's marker; the same bound-element requirement holds.
                string DispFromTotalDesc = "";
                if (ValueRecompute == ValueTransformation.DispatchFromTotal)
                    DispFromTotalDesc = " / " + LoadPack.Translate(renderCulture, "total");

                EMElement elt = this._Element;

                // Name is a format string, so "{0} (net)" with element name "Margin" gives "Margin
                // (net)".
                if(this.Name != null)
                    return string.Format(Name.Translate(renderCulture), elt.Name.Translate(renderCulture)) + DispFromTotalDesc;

                return elt.Name.Translate(renderCulture) + DispFromTotalDesc;
            }

            /// <summary>
            /// Renvoi la légende de la donnée dans la langue demandée.
            /// </summary>
            public string GetLegend(System.Globalization.CultureInfo renderCulture)
            {
                // Starts empty when the element has no legend of its own.
                string legend = "";

                EMElement elt = this._Element;

                if (elt.Legend != null)
                    legend = elt.Legend.Translate(renderCulture);

                if (ValueRecompute == ValueTransformation.DispatchFromTotal)
                {
                    // A period is added only when the trimmed legend does not already end with
                    // one, so the appended note starts a new sentence.
                    if(!legend.Trim().EndsWith("."))
                        legend += ".";
                    legend += " " + LoadPack.Translate(renderCulture, "Cette donnée est exprimée en fonction de son total général");
                }

                return legend;
            }

            /// <summary>
            /// Renvoi la valeur formattée dans la culture spécifiée de la donnée fournie passée en paramètre
            /// </summary>
            public string GetFormatedData(object value, System.Globalization.CultureInfo renderCulture , ILibWrapper libWraper = null, StaticFieldInfo staticInfo = null ,RepGestionBase.ContexteMetier ctx = null)
            {
                // A null value returns at once, before HideWhenEmpty or rewriting can apply, so
                // rewriting never wraps a missing value.
                if(value == null )
                    return "";

                ElementFieldType valueType;
                Type enumType;
                string renderedValue;

                // When given, staticInfo supplies the type and enum type, so values can be
                // formatted without a bound element. Without it an unbound field yields "".
                if (staticInfo != null)
                {
                    valueType = staticInfo.FieldType;
                    enumType = staticInfo.EnumType;
                }
                else
                {
                    EMElement elt = this.Element;
                    if (elt == null) return "";
                    valueType = this.Type;
                    enumType = elt.EnumType;
                }

                // Dispatched values are shares of a total, so they take the Decimal branch and are
                // shown as percentages.
                if(ValueRecompute == ValueTransformation.DispatchFromTotal)
                    valueType = ElementFieldType.Decimal; 
                
                renderedValue = "";
                switch (valueType)
                {
                    // Text values are looked up as labels through libWraper with ctx. With no
                    // wrapper or no label, the raw value gets the "?#" prefix, so 42 shows as
                    // "?#42". The result then goes through TransformText.
                    case ElementFieldType.Texte:
                        if (value != null)
                        {
                            if (libWraper != null)
                            {
                                var elib = libWraper.FetchLibelle(value, ctx);
                                if (elib != null)
                                    renderedValue = TransformText(elib.Libelle);
                                else
                                    renderedValue = TransformText("?#" + Convert.ToString(value));
                            }
                            else
                                renderedValue = TransformText("?#" + Convert.ToString(value));
                        }
                        break;

                    // A non-empty value becomes the id in an HTML image tag; the ampersands in its
                    // query string are already entity-encoded for HTML output.
                    case ElementFieldType.Image:
                        renderedValue = value.ToString();
                        if(renderedValue != "")
                            renderedValue = "<img src='/core/photo?type=small&amp;isDiapo=vrai&amp;id=" + renderedValue + "' />";
                        break;
                        
                    // Decimal values are shown as percentages with two decimals, so 0.1234 renders
                    // "12.34%" under en-US. Zero renders "" while HideWhenEmpty holds.
                    case ElementFieldType.Decimal:
                        if (value == null)
                        {
                            if (!HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:P2}", 0);
                        }
                        else
                            if (Convert.ToDecimal(value) != Decimal.Zero || !HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:P2}", value);
                        break;

                    // Two decimals with group separators, so 1234.5 renders "1,234.50" under
                    // en-US.
                    case ElementFieldType.Float:
                    case ElementFieldType.Quantity:
                        if (value == null)
                        {
                            if (!HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:N2}", 0);
                        }
                        else
                            if (Convert.ToDecimal(value) != Decimal.Zero || !HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:N2}", value);
                        break;
                    // Decimal count comes from staticInfo.PrecisionMoney first, then from the user
                    // parameter read through ctx, else 2. With 3 the format is "{0:N3}", so 12.5
                    // renders "12.500".
                    case ElementFieldType.Money:
                    case ElementFieldType.Vat:
                        var deci = "2";
                        if (staticInfo != null)
                        {
                            deci = staticInfo.PrecisionMoney.ToString();
                        }else if (ctx != null)
                        {
                            deci = ctx.UserParams.GetInt32("paramtailledecimal").ToString();
                        }

                        if (value == null)
                        {
                            if (!HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:N" + deci + "}", 0);
                        }
                        else
                            if (Convert.ToDecimal(value) != Decimal.Zero || !HideWhenEmpty)
                                renderedValue = string.Format(renderCulture, "{0:N" + deci + "}", value);
                            
                        break;
                         
                    // Under Avg an integer column can hold fractions, so it gets two decimals;
                    // otherwise it gets none. Convert.ToInt32 in the zero test throws
                    // OverflowException for values outside the Int32 range.
                    case ElementFieldType.Int:
                        if (value == null)
                        {
                            if (!HideWhenEmpty)
                                renderedValue = Convert.ToString(0, renderCulture);
                        }
                        else
                            if (Convert.ToInt32(value) != 0 || !HideWhenEmpty)
                                if (DataOperation != DataConnectors.DataOperation.Avg)
                                    renderedValue = string.Format(renderCulture, "{0:N0}", value);
                                else
                                    renderedValue = string.Format(renderCulture, "{0:N2}", value);
                        break;
                        
                    // The 64-bit value is split into its low 14 bits, printed first, and the
                    // remaining high bits, padded to at least six digits. 16385 (16384 + 1) gives
                    // "1-000001".
                    case ElementFieldType.EAN13:
                        if (value != null)
                        {
                            var iValue = Convert.ToInt64(value);
                            renderedValue = string.Format("{0}-{1:000000}", iValue & ((1 << 14) - 1), iValue >> 14);
                        }
                        else
                            renderedValue = "";
                        break;
                         
                    // The value is parsed into enumType by name or number. Its localized
                    // description is then split at ':' and '=': "KG: Kilogram" shows "Kilogram",
                    // or "KG" when ShortLibelle is set. A description with no separator or an
                    // empty second part shows its first part.
                    case ElementFieldType.Enum:
                        if (value != null)
                        {
                            var castValue = Enum.Parse(enumType, Convert.ToString(value));
                            var descValue = EnumDescription.ReturnDescription(renderCulture, castValue).Split(':', '=');
                            if (ShortLibelle || descValue.Length < 2 || descValue[1].Trim() == "")
                                renderedValue = descValue[0].Trim();
                            else
                                renderedValue = descValue[1].Trim();
                        }
                        else
                            renderedValue = "";
                        break;
                         
                    // Strings go through the SQL date parser and other values through DateTime
                    // conversion. The culture's "g" pattern is then used, and " 00:00" is removed
                    // so that a midnight value shows only its date, where the culture writes the
                    // time that way.
                    case ElementFieldType.Date:
                        if (value != null)
                        {
                            DateTime tempvalue;
                            if (value is DateTime)
                                tempvalue = (DateTime)value;
                            else if (value is string)
                                tempvalue = DalvaFen.StringSQL.FromSQLDateTime((string)value);
                            else
                                tempvalue = Convert.ToDateTime(value);

                            renderedValue = tempvalue.ToString("g", renderCulture).Replace(" 00:00", "");
                        }
                        else
                            renderedValue = "";
                        break;

                    // Every other type is converted with the render culture and passed through
                    // TransformText.
                    default:
                        if (value != null)
                            renderedValue = TransformText(Convert.ToString(value,renderCulture));
                        break;
                }

                // The rewrite wraps the rendered text at {0}, so "({0})" turns "12" into "(12)".
                // Empty text is left alone while HideWhenEmpty holds, so hidden zeros stay empty.
                if (this.ResultRewriting != null)
                {
                    if (renderedValue != "" || !HideWhenEmpty)
                        renderedValue = string.Format(this.ResultRewriting.Translate(renderCulture), renderedValue);
                }

                return renderedValue;
            }


            /// <summary>
            /// Applies Transformation to text values. ConvertToEAN13 keeps empty text empty instead
            /// of formatting it, and any value not listed returns the text unchanged.
            /// </summary>
            public string TransformText(string originalText)
            {
                switch (Transformation)
                {
                    case TextTransformation.Lowercase:
                        return originalText.ToLower();

                    case TextTransformation.UcFirst:
                        return FormatString.UcFirst(originalText);

                    case TextTransformation.UcWords:
                        return FormatString.UcWords(originalText);

                    case TextTransformation.Uppercase:
                        return originalText.ToUpper();

                    case TextTransformation.ConvertToEAN13:
                        if (originalText != "")
                            return Ean13.FormatEan(originalText);
                        else
                            return "";

                    case TextTransformation.Trim:
                        return originalText.Trim();

                    default:
                        break;
                }

                return originalText;
            }

            /// <summary>
            /// The base constructor resolves UID: the custom element's UID first, then uid, then
            /// the placeholder. The remaining options are copied as given.
            /// </summary>
            public Field(string uid = null, string onRequestId = "", string libuid = null,
                  DataConnectors.DataOperation operation = DataConnectors.DataOperation.Undefined,
                  TextTransformation transformation = TextTransformation.UcFirst , 
                  ValueTransformation valueRecompute = ValueTransformation.None, LocalizableString title = null,
                  LocalizableString name = null, LocalizableString resultRewrite = null, EMSQLElement customElement = null,
                  DetailField detailBy = null, bool hideWhenEmpty = true, bool totalize = true, bool shortLibelle = false)
                :base(uid,libuid,customElement)
            {
                this.Transformation = transformation;
                this.ValueRecompute = valueRecompute;
                this.DataOperation = operation;
                this.Title = title;
                this.Name = name;
                this.RequestId = onRequestId;
                this.ResultRewriting = resultRewrite;
                this.HideWhenEmpty = hideWhenEmpty;
                this.DetailBy = detailBy;
                this.Totalize = totalize;
                this.ShortLibelle = shortLibelle;
            }


            /// <summary>
            /// Type information for formatting and comparing raw values when no bound element is at
            /// hand; GetFormatedData takes it in place of the field's element.
            /// </summary>
            public class StaticFieldInfo
            {
                public ElementFieldType FieldType;
                public Type EnumType = typeof(object);
                public int PrecisionMoney = 2;

                public StaticFieldInfo()
                { }

                /// <summary>
                /// PrecisionMoney is read from the user parameters, and GetFormatedData uses it as
                /// the decimal count for Money and Vat.
                /// </summary>
                public StaticFieldInfo(ElementFieldType type, Type enumType , TemplateObjet.ParamsControl.IParamsValues userParams)
                {
                    FieldType = type;
                    EnumType = enumType;
                    PrecisionMoney = userParams.GetInt32("paramtailledecimal");
                }

                /// <summary>
                /// Nulls sort first: null is less than any value, and two nulls are equal.
                /// </summary>
                public int Compare(IComparable baseValue, IComparable compareTo)
                {
                    if (baseValue == null)
                    {
                        if (compareTo == null)
                            return 0;
                        else
                            return -1;
                    }
                    else if (compareTo == null)
                        return 1;

                    return baseValue.CompareTo(compareTo);
                }

                /// <summary>
                /// Same null rule, then both sides are converted by FieldType. Int values that
                /// arrive as different numeric types, or numeric strings, compare as decimals
                /// rather than as text.
                /// </summary>
                public int Compare(object baseValue, object compareTo)
                {
                    if (baseValue == null)
                    {
                        if (compareTo == null)
                            return 0;
                        else
                            return -1;
                    }
                    else if (compareTo == null)
                        return 1;

                    return ConvertToComparable(baseValue).CompareTo(ConvertToComparable(compareTo));
                }

                /// <summary>
                /// Null maps to the type's minimum value, or to "" for text, so it sorts first.
                /// Enum and Percentage compare as decimals, EAN13 as Int64 and Date as DateTime.
                /// Every other type compares by its string with culture-sensitive string ordering.
                /// </summary>
                public IComparable ConvertToComparable(object value)
                {
                    switch (FieldType)
                    {
                        case ElementFieldType.Vat:
                        case ElementFieldType.Decimal:
                        case ElementFieldType.Float:
                        case ElementFieldType.Int:
                        case ElementFieldType.Money:
                        case ElementFieldType.Percentage:
                        case ElementFieldType.Enum:
                        case ElementFieldType.Quantity:
                            if (value == null)
                                return Decimal.MinValue;
                            return Convert.ToDecimal(value);

                        case ElementFieldType.EAN13:
                            if (value == null)
                                return Int64.MinValue;
                            return Convert.ToInt64(value);

                        case ElementFieldType.Date:
                            if (value == null)
                                return DateTime.MinValue;
                            return Convert.ToDateTime(value);

                        case ElementFieldType.Texte:
                        default:
                            if (value == null)
                                return "";
                            return value.ToString();
                    }
                }
                
            }
        }


        //<sortby><elt>
        public class SortingField
        {
            /// <summary>
            /// One sort key: UID names the element and CustomElement may embed it; Ascending
            /// defaults to true and is omitted from the XML while true.
            /// </summary>
            [XmlElement("uid")]
            public string UID;
            [XmlElement("libuid"), DefaultValue(null)]
            public string LibUID;
            [XmlElement("custom"), DefaultValue(null)]
            public EMSQLElement CustomElement;


            /// <summary>
            /// Property-grid facade over Ascending, ignored by the serializer.
            /// </summary>
            [Category("Tri")]
            [DisplayName("Tri ascendant")]
            [Description("Si vrai, alors tri croissant, sinon, décroissant")]
            [XmlIgnore]
            public bool Prop_Ascending { get { return Ascending; } set { Ascending = value; } }
            [XmlElement("asc"), DefaultValue(true)]
            public bool Ascending = true;

            public SortingField()
            { }

            /// <summary>
            /// Takes the UID from the element and keeps the element itself, with no library UID.
            /// </summary>
            public SortingField(EMSQLElement element , bool ascending = true)
            {
                this.UID = element.UID;
                this.LibUID = null;
                this.CustomElement = element;
                this.Ascending = ascending;
            }


            public SortingField(string uid, string libuid= null , bool ascending = true)
            {
                this.UID = uid;
                this.LibUID = libuid;
                this.Ascending = ascending;
            }


            /// <summary>
            /// Returns the params array itself, so the passed fields keep their order.
            /// </summary>
            public static SortingField[] Many(params SortingField[] manySortingFields)
            {
                return manySortingFields;
            }


            /// <summary>
            /// A leading '+' or '-' sets the direction and is stripped, so "-date", "+name" and
            /// "qty" give date descending, name ascending and qty ascending. A null array gives an
            /// empty array.
            /// </summary>
            public static SortingField[] Many(params string[] manySortingFieldsUID)
            {
                if (manySortingFieldsUID == null) return new SortingField[0];

                var result = new SortingField[manySortingFieldsUID.Length];
                for (var i = 0; i < manySortingFieldsUID.Length; i++)
                {
                    var ascending = true;
                    var uid = manySortingFieldsUID[i];
                    // An empty string is kept as an empty UID sorted ascending.
                    if (uid.Length > 0)
                    {
                        if (uid[0] == '+' || uid[0] == '-')
                        {
                            ascending = uid[0] == '+';
                            uid = uid.Substring(1);
                        }
                        
                    }

                    result[i] = new SortingField(uid, ascending: ascending);
                }

                return result;
            }


            /// <summary>
            /// Shows the embedded element's translated name after the UID when there is one,
            /// otherwise the UID alone.
            /// </summary>
            public override string ToString()
            {
                if (CustomElement != null)
                    return this.UID + " " + CustomElement.Name.Translate(null);
                return this.UID;
            }

        }



        /// <summary>
        /// Horrible objet pour optimiser le windowing et faire en sorte que OVER corresponde
        /// à la bonne grille de partitions.
        /// </summary>
        public class WindowField
        {
            /// <summary>
            /// One partition key of a window; UID names the element and CustomElement may embed it.
            /// </summary>
            [XmlElement("uid")]
            public string UID;
            [XmlElement("custom"),DefaultValue(null)]
            public EMSQLElement CustomElement;
            

            public WindowField()
            { }

            /// <summary>
            /// An explicit UID wins. The custom element supplies the UID only when none is given,
            /// but it is stored in either case.
            /// </summary>
            public WindowField(string UID = null , EMSQLElement customElement = null)
            {
                this.UID = UID;
                if (this.UID == null && customElement != null)
                    this.UID = customElement.UID;

                this.CustomElement = customElement;
            }
        }
    }

}
