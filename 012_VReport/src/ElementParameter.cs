/*
 * Holds configuration for report elements and evaluates it against data lines while rendering.
 * VisualElementParameter adds culture-keyed names, legends, styles and a display condition to
 * ElementParameter, and can be sorted by Order. ElementCondition is first bound to a DataSet by
 * ResolveOperandes, which turns its operand strings into column definitions or literals; Evaluate
 * then compares those operands for each DataSetLine. SurveyParameter receives its column slot
 * through SurveyInit. Check is then called line by line and keeps the last accepted value and an
 * accepting flag between calls, which LookChecked reports and Clear resets.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using RepGestionBase.ModuleConfig;
using RepGestionBase;
using LoadResources;
using VReport;
using VReport.Constantes;
using piu.Systeme;
using System.Globalization;
using VReport.Configuration.RelativeQueries;
using VReport.ReportDatas;
using RepGestionBase.DataEngines;
using RepGestionBase.PluginStuff;
using RepGestionBase.ModuleConfig.rv4;
using TemplateObjet;
using VReport.Configuration.Filtres;

namespace VReport
{
    namespace Configuration
    {
        [Serializable()]
        public abstract class VisualElementParameter : ElementParameter
        {
#region sérialisé

            /// <summary>
            /// Display position; SortByOrder compares on this field alone.
            /// </summary>
            public int Order;

            public LocalizableString Name = new LocalizableString();

            public LocalizableString Legend = new LocalizableString();

            public Boolean Visible = true;

            public Boolean ProvideTotal = true;

            public ElementStyle NormalStyle = new ElementStyle();

            public ElementStyle StyleOnCondition = new ElementStyle();

            /// <summary>
            /// Inactive by default, so its Evaluate returns isFalse until IsActive is set.
            /// </summary>
            public ElementCondition StyleCondition = new ElementCondition();

            public float PhotoHeight = 30;

#endregion

            public VisualElementParameter() { }

            /// <summary>
            /// Sets the inherited Type field; the culture-based constructors chain through here.
            /// </summary>
            public VisualElementParameter(Constantes.ElementFieldType Type) : base()
            {
                this.Type = Type;
            }

            /// <summary>
            /// Stores Title, Name and Legend only under the given culture; an empty UID leaves the
            /// inherited UID unchanged.
            /// </summary>
            public VisualElementParameter(System.Globalization.CultureInfo Culture, int Order, string UID, string Title,
                string Name, string Legend, ElementFieldType DataType) : this(DataType)
            {
                this.Order = Order;
                this.Title[Culture] = Title;
                this.Name[Culture] = Name;
                this.Legend[Culture] = Legend;
                if (UID != "")
                {
                    this.UID = UID;
                }
            }

            public VisualElementParameter(System.Globalization.CultureInfo Culture, int Order, string UID, string Title,
               string Name, string Legend, ElementFieldType DataType, string LibRequest)
                : this(Culture, Order, UID, Title, Name, Legend, DataType)
            {
                this.LibRequest = LibRequest;
            }

            /// <summary>
            /// Falls back to Name for the culture when the Legend entry is empty; Name itself is
            /// not checked.
            /// </summary>
            public override string GetCompleteLegend(System.Globalization.CultureInfo Culture)
            {
                string legend = this.Legend[Culture];
                if (legend == "") { legend = this.Name[Culture]; }
                return legend;
            }

            /// <summary>
            /// Comparison for an ascending sort by Order. Equal Orders return 0, so their relative
            /// position after List.Sort, which is unstable, is not fixed. Example: Order 2 against
            /// Order 5 gives -1.
            /// </summary>
            public static int SortByOrder(VisualElementParameter x, VisualElementParameter y)
            {
                if (x.Order < y.Order)
                {
                    return -1;
                }
                else if (x.Order > y.Order)
                {
                    return 1;
                }

                return 0;
            }
        }

        [Serializable()]
        public class ElementCondition
        {
#region sérialisé

            /// <summary>
            /// DefaultValue lets XmlSerializer omit a member while it still holds this value; the
            /// string initializers below match their defaults.
            /// </summary>
            [DefaultValue(false)]
            public Boolean IsActive;

            [DefaultValue("")]
            public string Operand1 = "";

            [DefaultValue("")]
            public string Operand2 = "";

            [DefaultValue(ConditionOperator.Equality)]
            public ConditionOperator Operator;

            #endregion

            /// <summary>
            /// Filled by ResolveOperandes with a ColumnParameter, or left null when Operand1 is
            /// empty or matches no column; Evaluate returns unknow while it is null.
            /// </summary>
            [XmlIgnore()]
            [NonClone()]
            public object ResolvedOp1;

            /// <summary>
            /// Either a ColumnParameter when Operand2 names a column in braces, or the raw Operand2
            /// string.
            /// </summary>
            [XmlIgnore()]
            [NonClone()]
            public object ResolvedOp2;

            public ElementCondition() { }

            /// <summary>
            /// Returned by Evaluate; unknow marks an unresolved first operand or an operator
            /// outside the handled cases.
            /// </summary>
            public enum ConditionResult : int
            {
                unknow = 0,
                isTrue,
                isFalse
            }

            /// <summary>
            /// Evalue la valeur condition à l'aide de la données contenu dans DataLine.
            /// </summary>
            /// <param name="DataLine">Donnée en cours de rendu.</param>
            /// <returns>La valeur de la condition.</returns>
            public ConditionResult Evaluate(DataSetLine DataLine)
            {
                // An inactive condition is false before any operand is looked at.
                if (this.IsActive == false)
                {
                    return ConditionResult.isFalse;
                }

                if (this.ResolvedOp1 != null)
                {
                    try
                    {
                        IComparable _ResolvedOp1 = null;
                        // A column operand is read from this line's cell, and a null cell of a
                        // decimal column counts as zero. A DBNull cell is not IComparable, so the
                        // cast throws and the catch below returns isFalse.
                        if (this.ResolvedOp1 != null && this.ResolvedOp1 is ColumnParameter)
                        {
                            _ResolvedOp1 = (IComparable)DataLine.ColumnsDatas[((ColumnParameter)this.ResolvedOp1).DataStockIndex];
                            if (_ResolvedOp1 == null && ((ColumnParameter)this.ResolvedOp1).IsDecimal)
                            {
                                _ResolvedOp1 = (IComparable)Decimal.Zero;
                            }
                        }
                        else
                        {
                            _ResolvedOp1 = (IComparable)this.ResolvedOp1;
                        }

                        IComparable _ResolvedOp2 = null;
                        if (this.ResolvedOp2 != null && this.ResolvedOp2 is ColumnParameter)
                        {
                            _ResolvedOp2 = (IComparable)DataLine.ColumnsDatas[((ColumnParameter)this.ResolvedOp2).DataStockIndex];
                            if (_ResolvedOp2 == null && ((ColumnParameter)this.ResolvedOp2).IsDecimal)
                            {
                                _ResolvedOp2 = (IComparable)Decimal.Zero;
                            }
                        }
                        else
                        {
                            // A literal here is the Operand2 string kept by ResolveOperandes.
                            _ResolvedOp2 = (IComparable)this.ResolvedOp2;
                        }

                        // With at least one null side, null ranks below every value. Equality
                        // holds only when both sides are null, NotEqual only when exactly one is,
                        // the two Higher operators hold when Op2 is null, and the two Lower
                        // operators hold when Op1 is null.
                        if (_ResolvedOp1 == null || _ResolvedOp2 == null)
                        {
                            switch (this.Operator)
                            {
                                case ConditionOperator.Equality:
                                    if (!(_ResolvedOp1 == null & _ResolvedOp2 == null))
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.NotEqual:
                                    if (_ResolvedOp1 == null && _ResolvedOp2 == null)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1HigherOrEqualThanOp2:
                                    if (!(_ResolvedOp2 == null))
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1HigherThanOp2:
                                    if (_ResolvedOp1 == null & _ResolvedOp2 != null)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1LowerOrEqualThanOp2:
                                    if (!(_ResolvedOp1 == null))
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1LowerThanOp2:
                                    if (_ResolvedOp1 != null && _ResolvedOp2 == null)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.OnChange:
                                    // Thrown inside the try, as is the same throw further down, so
                                    // the catch turns it into isFalse instead of letting it
                                    // escape.
                                    throw new Exception(LoadPack.Translate("Opérateur OnChange non supporté pour ce type de rapport !"));

                            }

                            return ConditionResult.isTrue;
                        }
                        else
                        {
                            // The literal [currentdate] stands for the local date and time at the
                            // moment of each evaluation.
                            if (_ResolvedOp2 is string && ((string)_ResolvedOp2 == "[currentdate]"))
                            {
                                _ResolvedOp2 = DateTime.Now;
                            }

                            // Different types are brought together before comparing. A decimal Op1
                            // converts Op2 with Convert.ToDecimal under the current culture. A
                            // date formats Op1 with FormatSQLDate, and Op2 too when it is a date,
                            // otherwise through ToString. A bool converts Op2 with
                            // Convert.ToBoolean. Anything else compares both sides as strings. A
                            // failed conversion throws and ends as isFalse.
                            if (_ResolvedOp1.GetType() != _ResolvedOp2.GetType())
                            {
                                if (_ResolvedOp1 is decimal)
                                {
                                    _ResolvedOp2 = Convert.ToDecimal(_ResolvedOp2);
                                }
                                else if (_ResolvedOp1 is DateTime)
                                {
                                    _ResolvedOp1 = DalvaFen.StringSQL.FormatSQLDate((DateTime)_ResolvedOp1);

                                    if (_ResolvedOp2 is DateTime)
                                    {
                                        _ResolvedOp2 = DalvaFen.StringSQL.FormatSQLDate((DateTime)_ResolvedOp2);
                                    }
                                    else
                                    {
                                        _ResolvedOp2 = _ResolvedOp2.ToString();
                                    }
                                }
                                else if (_ResolvedOp1 is bool) // on essaye le convert, sinon ça lance une exception que les handlers catchent
                                {
                                    _ResolvedOp2 = Convert.ToBoolean(_ResolvedOp2);
                                }
                                else
                                {
                                    // Example: an int 10 against the literal "9" becomes "10"
                                    // against "9". In that culture-sensitive string comparison
                                    // "10" comes first, so Op1HigherThanOp2 is false.
                                    _ResolvedOp1 = _ResolvedOp1.ToString();
                                    _ResolvedOp2 = _ResolvedOp2.ToString();
                                }
                            }
                            else if (_ResolvedOp1 is DateTime)
                            {
                                // Two dates are also compared through FormatSQLDate rather than as
                                // DateTime values, so only what that format keeps takes part in
                                // the comparison.
                                _ResolvedOp1 = DalvaFen.StringSQL.FormatSQLDate((DateTime)_ResolvedOp1);
                                _ResolvedOp2 = DalvaFen.StringSQL.FormatSQLDate((DateTime)_ResolvedOp2);
                            }

                            // Each case returns isFalse when its test fails and otherwise breaks
                            // to isTrue. Example: a decimal cell of 12.5 against Operand2 "10"
                            // with Op1HigherThanOp2 converts Op2 to 10; CompareTo is positive, so
                            // the result is isTrue.
                            switch (this.Operator)
                            {
                                case ConditionOperator.Equality:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) != 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.NotEqual:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) == 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1HigherOrEqualThanOp2:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) < 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1HigherThanOp2:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) <= 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1LowerOrEqualThanOp2:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) > 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.Op1LowerThanOp2:
                                    if (_ResolvedOp1.CompareTo(_ResolvedOp2) >= 0)
                                        return ConditionResult.isFalse;
                                    break;

                                case ConditionOperator.OnChange:
                                    throw new Exception(LoadPack.Translate("Opérateur OnChange non supporté pour ce type de rapport !"));

                                default:
                                    // An operator value outside the listed cases is logged and
                                    // gives unknow.
                                    logger.ULog.AppLog.Warning("Opérateur «{0}» inconnu lors de la vérification de la condition pour des données", this.Operator);
                                    return ConditionResult.unknow;
                            }

                            return ConditionResult.isTrue;
                        }
                    }
                    catch
                    {
                        // Any exception from the casts, conversions or CompareTo ends as isFalse.
                        return ConditionResult.isFalse;
                    }
                }
                else
                {
                    // Without a resolved first operand the condition cannot be judged.
                    return ConditionResult.unknow;
                }
            }

            /// <summary>
            ///     Sera appelé lors de l'instanciation du rapport pour
            ///     résoudre l'état des opérandes, (colonnes ou champs SQL éventuels).
            ///     
            ///     U ne combinaison ResolvedOp1 == null et ResolvedOp2 != null ne
            ///     peut arriver, ResolvedOp1 doit être résolu pour que ResolvedOp2
            ///     le soit.
            /// </summary>
            public void ResolveOperandes(DataSet Set)
            {
                // Both operands are cleared first, so no exit below keeps a binding from an
                // earlier data set.
                this.ResolvedOp1 = null;
                this.ResolvedOp2 = null;
                // An empty Operand1 leaves both operands null, which makes Evaluate return unknow.
                if (this.Operand1 == null || this.Operand1 == "") { return; }

                // Operand1 is only ever matched against columns. When nothing matches, ResolvedOp1
                // stays null and Evaluate returns unknow whatever Operand2 becomes.
                foreach (ColumnParameter p in Set._ColumnsDef)
                {
                    if (p.IsColumnSearchedForOperandResolution(this.Operand1))
                    {
                        this.ResolvedOp1 = p;
                        break;
                    }
                }

                // An Operand2 of at least two characters starting with a brace is taken as a
                // column reference; a lone brace or any other text is kept as a literal string.
                if (this.Operand2 != null && this.Operand2.Length > 1 && this.Operand2.Substring(0, 1) == "{") // un autre nom de colonne
                {
                    foreach (ColumnParameter p in Set._ColumnsDef)
                    {
                        if (p.IsColumnSearchedForOperandResolution(this.Operand2))
                        {
                            this.ResolvedOp2 = p;
                            break;
                        }
                    }

                    // An unknown column in Operand2 clears ResolvedOp1 too, so the whole condition
                    // reads as unresolved rather than comparing against a missing value.
                    if (this.ResolvedOp2 == null)
                    {
                        this.ResolvedOp1 = null;
                        return;
                    }
                }
                else
                {
                    this.ResolvedOp2 = this.Operand2;
                }
            }
        }

        [Serializable()]
        public class SurveyParameter : ElementParameter
        {
            public SurveyParameter() : base()
            {
            }

            /// <summary>
            /// Value stored by the last accepted Check. It is null until the first accepted line
            /// and is left unchanged by lines that are not accepted.
            /// </summary>
            [NonClone()]
            [XmlIgnore()]
            protected object _LastDataValue;

            /// <summary>
            /// Outcome of the most recent Check, read through LookChecked.
            /// </summary>
            [NonClone()]
            [XmlIgnore()]
            protected Boolean _AcceptingValue;

            /// <summary>
            /// Index of this survey's cell in each line's ColumnsDatas, set by SurveyInit.
            /// </summary>
            [XmlIgnore()]
            [NonClone()]
            public int DataStockIndex;

            /// <summary>
            /// When set, a changed value is accepted only on lines at the deepest level, or on
            /// levels listed in PreferedLevels.
            /// </summary>
            public Boolean LastLevelOnly;

            // si activé : on choisit comme niveau tous ceux qui sont dans la liste plus le dernier niveau 
            // ordre : 0 = total général, n = nth niveau
            public String[] PreferedLevels;

            /// <summary>
            /// Built lazily by ResolvePreferedLevels: index 0 is the grand total and is always
            /// false, and index n is the nth level. Clear does not reset it, so it keeps the levels
            /// of the data set it was first built from.
            /// </summary>
            [XmlIgnore()]
            [NonClone()]
            private Boolean[] _ResolvedPreferedLevels;

            /// <summary>
            /// Lets the first line of a page be accepted even when its value has not changed.
            /// </summary>
            public Boolean RepeatOnNewPage;

            /// <summary>
            ///     But : mettre en place des variables spécifiques à cette survey
            ///     et enclencher un pré-traitement des données.
            /// </summary>
            /// <param name="RenderCulture">Culture du rapport</param>
            /// <param name="ctx">Contexte métier du rapport</param>
            /// <param name="DataIndex"></param>
            /// <param name="DataStockIndex"></param>
            public virtual void SurveyInit(System.Globalization.CultureInfo RenderCulture, ContexteMetier ctx, int DataIndex, int DataStockIndex)
            {
                // Runs the base Init before storing the slot index.
                this.Init(RenderCulture, ctx, DataIndex);
                this.DataStockIndex = DataStockIndex;
            }

            /// <summary>
            /// Forgets the last value, so the next non-null value counts as a change.
            /// </summary>
            internal void Clear()
            {
                this._LastDataValue = null;
                this._AcceptingValue = false;
            }

            private void ResolvePreferedLevels(DataSet set)
            {
                if (!(this.PreferedLevels == null))
                {
                    // One slot per level plus slot 0 for the total. Example: three levels, with
                    // PreferedLevels holding only the second level's UID, give [false, false,
                    // true, false].
                    this._ResolvedPreferedLevels = new bool[set._LevelsDef.Length + 1];
                    this._ResolvedPreferedLevels[0] = false;

                    for (int i = 0; i < set._LevelsDef.Length; i++)
                    {
                        this._ResolvedPreferedLevels[i + 1] = false;
                        foreach (string s in this.PreferedLevels)
                        {
                            if (s == set._LevelsDef[i].UID)
                            {
                                this._ResolvedPreferedLevels[i + 1] = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    this._ResolvedPreferedLevels = null;
                }
            }

            /// <summary>
            ///     Determine si une donnée est acceptée ou non, 
            ///     permet d'eviter des initialisations multiples.
            /// </summary>
            /// <param name="Line"></param>
            /// <returns></returns>
            public virtual Boolean Check(DataSetLine Line, Boolean FirstLine)
            {
                // Rejected before any state change, so _AcceptingValue keeps its previous value
                // for this line.
                if (Line == Line.Set._TotalLevel)
                {
                    return false; // la ligne en court n'est pas une ligne de donnée
                }

                // Clears the accepting flag but keeps the last value, so the next non-null cell is
                // still compared against it.
                if (Line.ColumnsDatas[this.DataStockIndex] == null || Line.ColumnsDatas[this.DataStockIndex] is DBNull)
                {
                    this._AcceptingValue = false;
                    return false;  // il faut bien que la défintion de cette colonne contienne des données
                }

                // The cell must implement IComparable, and comparing it with a stored value of
                // another type can throw out of Check.
                IComparable _CurrentValue = (IComparable)Line.ColumnsDatas[this.DataStockIndex];
                // While _LastDataValue is null, built-in comparables rank any value above null, so
                // the first non-null value counts as a change; an equal value is never new.
                Boolean bNewValue = false;

                // si la nouvelle valeur est différente du statut en cours, on entame le 
                // processus d'acceptation si les conditions sont valide
                if (_CurrentValue.CompareTo(this._LastDataValue) != 0)
                {
                    // PreferedLevels are consulted only when LastLevelOnly is on and the line is
                    // not at the deepest level; with LastLevelOnly off, any change is accepted at
                    // every level.
                    if (!this.LastLevelOnly ||  // si LastLevelOnly est inactif, toute les valeurs au même niveau sont concernées
                        (this.LastLevelOnly && Line.Level == Line.Set._nbLevels))  // si il est actif, on n'accepte que si le niveau est celui le plus profond
                    {
                        bNewValue = true;
                    }
                    else if( // Dans ce cas ci, on utilise les niveaux wanted pour savoir si il faut suivre
                        this.PreferedLevels != null &&
                        Line.Level > 0)
                    {
                        // The cache is built on first use from this line's data set.
                        if (this._ResolvedPreferedLevels == null)
                        {
                            this.ResolvePreferedLevels(Line.Set);
                        }

                        // Line.Level indexes the cache directly, since slot 0 is the total and
                        // level n sits at slot n.
                        if (this._ResolvedPreferedLevels[Line.Level])
                        {
                            bNewValue = true;
                        }
                    }
                }

                // on effectue les opérations d'acceptation si on est en condition d'accepter une nouvelle donnée
                if (bNewValue)
                {
                    // Only accepted values are stored, so a change seen on a level that is not
                    // followed is still new when the same value reaches a followed level. Example:
                    // with LastLevelOnly on and three levels, value A on a level-2 line is not
                    // stored, then A on a level-3 line differs from the stored value and is
                    // accepted.
                    this._LastDataValue = _CurrentValue;
                    this._AcceptingValue = true;
                    return true;
                }
                else if (this.RepeatOnNewPage && FirstLine)
                {
                    // si il faut répéter la survey à chaque nouvelle page
                    // et si c'est une première ligne de page
                    // on force la checked

                    this._AcceptingValue = true;
                    // Accepted without updating _LastDataValue, so the repeat does not change what
                    // the next line is compared with.
                    return true;
                }
                else
                {
                    // Cleared so LookChecked reports false for this line.
                    this._AcceptingValue = false;
                    return false;
                }
            }

            /// <summary>
            /// Reports the outcome of the most recent Check without evaluating again.
            /// </summary>
            internal Boolean LookChecked()
            {
                return this._AcceptingValue;
            }

            /// <summary>
            /// Empty virtual hook; the base survey does nothing with the data set.
            /// </summary>
            public virtual void OnInitBiggestValue(DataSet Set) { }
        }
    }
}
