/*
 * Turns filter choices into an SQL condition fitted to one query. The categories, built-in ones
 * from the constructor plus any added later, say which columns carry each kind of choice.
 * FilterQuery parses the query's FROM clause into tables and aliases, and GetSQLField matches a
 * category to one of them. Choices live in RAWFilter, built with CreateFilter so each Id gets its
 * filter kind, and travel as XML through XMLFilter. SQLFilter joins forced filters, user choices
 * and quarantine tests with AND, and reflects only the query last given to FilterQuery.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DalvaFen;
using Filters.Extractor;
using Filters.ToolBox;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using QuarantineState = global::Filters.Extractor.Filters.QuarantineState;

namespace Filters
{
    /// <summary>
    /// Transforme les choix de l'utilisateur (listes, dates, nombres) en condition SQL sur une requête :
    /// FilterQuery donne la requête, dont les tables décident des colonnes filtrées ; SQLFilter rend la
    /// condition (sans WHERE), "" quand rien ne filtre. Les filtres imposés (ForcedFilters) s'y ajoutent
    /// toujours.
    /// </summary>
    public class FilterComponent : Component
    {
        /// <summary>
        /// Ids are compared ignoring case here, in _Impossibles and _PreciseTables, and when
        /// ExcludeId is checked, so Magasin and magasin name the same category.
        /// </summary>
        readonly Dictionary<string, ExtractCategory> _Categories = new Dictionary<string, ExtractCategory>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _Impossibles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> _PreciseTables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string _Query = "";
        TableFromQuery[] _Tables = new TableFromQuery[0];

        /// <summary>
        /// Catégories que ce composant ne propose ni n'applique.
        /// </summary>
        public readonly List<string> ExcludeId = new List<string>();
        public readonly RawFilters RAWFilter;
        public ISqlConnectionsPool Pool;
        /// <summary>
        /// Vrai quand l'utilisateur peut choisir lui-même la place des données en quarantaine.
        /// </summary>
        public bool RestrictQuarantines { get; set; }

        /// <summary>
        /// Les choix ont changé (Invalidate, fenêtre des filtres).
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// La requête filtrée a changé (FilterQuery).
        /// </summary>
        public event EventHandler QueryFilterChanged;

        public FilterComponent()
        {
            RAWFilter = new RawFilters(CreateFilter);
            AddBuiltinCategories();
        }

        public FilterComponent(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>
        /// Filtres toujours appliqués, que l'utilisateur ne peut pas lever.
        /// </summary>
        protected virtual RawFilters ForcedFilters { get { return null; } }

        public QuarantineState IncludeQuarantineDatas
        {
            get { return RAWFilter.QuarantineMethod; }
            set { RAWFilter.QuarantineMethod = value; }
        }

        public string FilteredSQLQuery { get { return _Query; } }

        public IEnumerable<ExtractCategory> Categories { get { return _Categories.Values; } }

        /// <summary>
        /// Chooses the filter kind for an Id. A registered category builds its own; otherwise an Id
        /// starting with Date. gets a DateFilter, one starting with Decimal. gets a DecimalFilter,
        /// and anything else gets a plain list Filter. Categories should therefore be in place
        /// before choices are read.
        /// </summary>
        Filter CreateFilter(string Id)
        {
            ExtractCategory category;
            if (_Categories.TryGetValue(Id, out category))
                return category.CreateFilter();
            if (Id.StartsWith("Date.", StringComparison.OrdinalIgnoreCase))
                return new DateFilter(Id);
            if (Id.StartsWith("Decimal.", StringComparison.OrdinalIgnoreCase))
                return new DecimalFilter(Id);
            return new Filter(Id);
        }

        #region Catégories

        public void AddBuiltinCategories()
        {
            // A category already registered under the same Id is kept, so calling this again never
            // overwrites categories added by AddPossibleExtraction.
            foreach (ExtractCategory category in BuiltinCategories.Create())
                if (!_Categories.ContainsKey(category.Id))
                    _Categories.Add(category.Id, category);
        }

        public void AddPossibleExtraction(ExtractCategory[] Categories)
        {
            foreach (ExtractCategory category in Categories)
            {
                // Unlike the built-in pass, this replaces an existing category with the same Id
                // and lifts any earlier impossibility for it.
                _Categories[category.Id] = category;
                _Impossibles.Remove(category.Id);
            }
        }

        public void AddImpossibleExtraction(System.Collections.Generic.IEnumerable<string> Ids)
        {
            foreach (string id in Ids)
                _Impossibles.Add(id);
        }

        public void AddImpossibleExtraction(params string[] Ids)
        {
            foreach (string id in Ids)
                _Impossibles.Add(id);
        }

        public void RevomeImpossibleExtraction(string Id)
        {
            _Impossibles.Remove(Id);
        }

        /// <summary>
        /// Fixe la table sur laquelle la catégorie filtre quand la requête en a plusieurs qui conviennent.
        /// </summary>
        public void PreciseTableToUse(string CategoryId, string Table)
        {
            // The table name is passed to the category's GetSQLField along with the query tables;
            // ResetPreciseTableToUse forgets every such choice.
            _PreciseTables[CategoryId] = Table;
        }

        public void ResetPreciseTableToUse()
        {
            _PreciseTables.Clear();
        }

        /// <summary>
        /// La colonne (alias.champ) que la catégorie filtre dans la requête courante, null si aucune.
        /// </summary>
        public string GetSQLField(string CategoryId)
        {
            ExtractCategory category;
            // A category that is unknown, marked impossible or listed in ExcludeId gets no field.
            // Its filters are then skipped by SQLFilter, and also by the text list once a query is
            // set.
            if (!_Categories.TryGetValue(CategoryId, out category) || _Impossibles.Contains(CategoryId)
                || ExcludeId.Contains(CategoryId, StringComparer.OrdinalIgnoreCase))
                return null;
            string precise;
            _PreciseTables.TryGetValue(CategoryId, out precise);
            return category.GetSQLField(_Tables, precise);
        }

        /// <summary>
        /// Vrai quand la requête atteint les magasins, donc leurs monnaies, qui peuvent être plusieurs.
        /// </summary>
        public bool CanMultiMonnaies()
        {
            return GetSQLField("Magasin") != null;
        }

        /// <summary>
        /// Reprend les catégories, la requête et les réglages d'un autre composant, sans ses choix.
        /// </summary>
        public void MakeSameExtractionThan(FilterComponent Other)
        {
            // Categories, impossibilities, exclusions and preferred tables are copied into this
            // component's own collections, but the category objects and the _Tables array are
            // shared with Other. RAWFilter choices stay as they are, except the quarantine method
            // set through IncludeQuarantineDatas.
            _Categories.Clear();
            foreach (var category in Other._Categories)
                _Categories.Add(category.Key, category.Value);
            _Impossibles.Clear();
            _Impossibles.UnionWith(Other._Impossibles);
            ExcludeId.Clear();
            ExcludeId.AddRange(Other.ExcludeId);
            _PreciseTables.Clear();
            foreach (var precise in Other._PreciseTables)
                _PreciseTables.Add(precise.Key, precise.Value);
            _Query = Other._Query;
            _Tables = Other._Tables;
            IncludeQuarantineDatas = Other.IncludeQuarantineDatas;
            RestrictQuarantines = Other.RestrictQuarantines;
            // An existing Pool is kept; only a component without one takes Other's.
            if (Pool == null)
                Pool = Other.Pool;
        }

        public void CopyTo(FilterComponent Target)
        {
            // The extraction is copied first because setting XMLFilter rebuilds the choices in the
            // target's RAWFilter, whose filter kinds come from the target's categories.
            Target.MakeSameExtractionThan(this);
            Target.XMLFilter = XMLFilter;
        }

        #endregion

        #region Choix

        public void Include(string CategoryId, string Key)
        {
            RAWFilter.GetOrCreateFilter(CategoryId).Include(Key);
        }

        public void Exclude(string CategoryId, string Key)
        {
            RAWFilter.GetOrCreateFilter(CategoryId).Exclude(Key);
        }

        public void IncludeAll(string CategoryId)
        {
            RAWFilter.GetOrCreateFilter(CategoryId).IncludeAll();
        }

        public void ExcludeAll(string CategoryId)
        {
            RAWFilter.GetOrCreateFilter(CategoryId).ExcludeAll();
        }

        // Une catégorie d'une sous-extraction (Modele, Article, Taille) : son identifiant est le chemin joint par des points.
        public void ExcludeAll(string Extraction, string SousExtraction, string CategoryId)
        {
            ExcludeAll(Extraction + "." + SousExtraction + "." + CategoryId);
        }

        public void Include(string Extraction, string SousExtraction, string CategoryId, string Key)
        {
            Include(Extraction + "." + SousExtraction + "." + CategoryId, Key);
        }

        public DecimalFilter GetRawDecimalFilter(string Extraction, string SousExtraction, string CategoryId, bool Create)
        {
            // The joined Id has no Decimal. prefix, so unless a category has that Id, CreateFilter
            // would give it a plain Filter, which is why a DecimalFilter is added explicitly. If a
            // filter of another kind is already stored, or Create is false and none exists, the as
            // cast yields null.
            string Id = Extraction + "." + SousExtraction + "." + CategoryId;
            if (Create && !RAWFilter.ContainsKey(Id))
                RAWFilter.Add(Id, new DecimalFilter(Id));
            return GetRawFilter(Id) as DecimalFilter;
        }

        public Filter GetRawFilter(string CategoryId)
        {
            Filter filter;
            return RAWFilter.TryGetValue(CategoryId, out filter) ? filter : null;
        }

        public DateFilter GetRawDateFilter(string CategoryId)
        {
            return GetRawFilter(CategoryId) as DateFilter;
        }

        public void ResetFilter()
        {
            // Clears the choices and the user's quarantine choice, but keeps categories, query and
            // settings.
            RAWFilter.Clear();
            RAWFilter.UserQuarantine = QuarantineState.NoQuarantine;
        }

        /// <summary>
        /// Signale aux contrôles qui l'affichent que le filtre a changé.
        /// </summary>
        public void Invalidate()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Les choix sous forme XML (enregistrés dans les tâches, les options de rapports, les profils).
        /// </summary>
        public string XMLFilter
        {
            get { return ToXml(RAWFilter); }
            set { FromXml(RAWFilter, value); }
        }

        static string ToXml(RawFilters Filters)
        {
            // The layout is a Filters root holding the user's quarantine state as a number, with
            // one Filter element per filter as written by its own ToXml.
            XElement root = new XElement("Filters", new XAttribute("quarantine", (int)Filters.UserQuarantine));
            foreach (Filter filter in Filters.Values)
                root.Add(filter.ToXml());
            return root.ToString(SaveOptions.DisableFormatting);
        }

        static void FromXml(RawFilters Filters, string Xml)
        {
            // Previous choices are always cleared first, so a null or blank string leaves no
            // choice and the NoQuarantine state. Malformed XML makes XElement.Parse throw after
            // that clearing.
            Filters.Clear();
            Filters.UserQuarantine = QuarantineState.NoQuarantine;
            if (string.IsNullOrWhiteSpace(Xml))
                return;
            XElement root = XElement.Parse(Xml);
            // A missing quarantine attribute reads as the enum's zero value.
            Filters.UserQuarantine = (QuarantineState)((int?)root.Attribute("quarantine") ?? 0);
            // Each element goes through GetOrCreateFilter, so its Id decides the filter kind
            // before FromXml reads the attributes that kind expects.
            foreach (XElement x in root.Elements("Filter"))
                Filters.GetOrCreateFilter((string)x.Attribute("id")).FromXml(x);
        }

        /// <summary>
        /// Lit un XML de filtres dans une collection propre (les filtres imposés).
        /// </summary>
        protected internal RawFilters ReadFilters(string Xml)
        {
            // A separate RawFilters following the same kind rules, so forced filters never mix
            // with the user's choices in RAWFilter.
            RawFilters filters = new RawFilters(CreateFilter);
            FromXml(filters, Xml);
            return filters;
        }

        #endregion

        #region Requête et condition SQL

        public void FilterQuery(string Query)
        {
            // null counts as an empty query; the tables are parsed once here and reused by every
            // later GetSQLField and SQLFilter call.
            _Query = Query ?? "";
            _Tables = ExtractTablesFromQuery(_Query);
            QueryFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        public string SQLFilter
        {
            get
            {
                List<string> conditions = new List<string>();
                // Forced conditions come first. Each filter's condition is wrapped in parentheses,
                // so conditions a and b give (a) AND (b), and no condition at all gives an empty
                // string.
                RawFilters forced = ForcedFilters;
                if (forced != null)
                    AddConditions(forced, conditions);
                AddConditions(RAWFilter, conditions);
                // When the effective state is NoQuarantine, each quarantine table found in the
                // query adds a test on its alias, with NULL counted as not quarantined. A query
                // over article a and magasin m adds only COALESCE(a.quarantaine, 0) = 0.
                if (RAWFilter.EffectiveQuarantine == QuarantineState.NoQuarantine)
                    foreach (TableFromQuery table in _Tables)
                        if (BuiltinCategories.QuarantineTables.Contains(table.Table, StringComparer.OrdinalIgnoreCase))
                            conditions.Add("COALESCE(" + table.Alias + ".quarantaine, 0) = 0");
                return string.Join(" AND ", conditions);
            }
        }

        void AddConditions(RawFilters Filters, List<string> Conditions)
        {
            foreach (Filter filter in Filters.Values)
            {
                // Filters whose category has no column in the current query are skipped silently,
                // as are filters that let everything through.
                string field = GetSQLField(filter.Id);
                if (field == null)
                    continue;
                string sql = filter.GetSQL(field);
                if (sql != "")
                    Conditions.Add("(" + sql + ")");
            }
        }

        /// <summary>
        /// Words that end the FROM clause; _JoinWords are skipped between tables.
        /// </summary>
        static readonly string[] _FromEnd = { "WHERE", "GROUP", "ORDER", "HAVING", "LIMIT", "OFFSET", "UNION", "EXCEPT", "INTERSECT", "WINDOW", "FOR" };
        static readonly string[] _JoinWords = { "LEFT", "RIGHT", "INNER", "OUTER", "FULL", "CROSS", "NATURAL", "JOIN" };

        /// <summary>
        /// Les tables de la première clause FROM (hors parenthèses) avec leurs alias, jointures comprises.
        /// </summary>
        public static TableFromQuery[] ExtractTablesFromQuery(string Query)
        {
            List<string> tokens = SqlTokenizer.Tokenize(Query ?? "");
            List<TableFromQuery> tables = new List<TableFromQuery>();
            // Only the first FROM token is used, and a query without one gives no tables.
            int i = tokens.FindIndex(t => t.Equals("FROM", StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                return tables.ToArray();
            i++;
            bool expectTable = true;
            while (i < tokens.Count)
            {
                string t = tokens[i];
                string up = t.ToUpperInvariant();
                // Example: the tokens FROM, entvte, e, LEFT, JOIN, magasin, AS, m, ON,
                // m.no_magasin, =, e.no_magasin, WHERE give entvte with alias e and magasin with
                // alias m. LEFT is skipped, JOIN sets expectTable, AS is passed over, the ON
                // condition runs up to WHERE, and WHERE ends the scan.
                if (_FromEnd.Contains(up) || t == ";")
                    break;
                if (t == "," || up == "JOIN")
                {
                    expectTable = true;
                    i++;
                    continue;
                }
                if (_JoinWords.Contains(up))
                {
                    i++;
                    continue;
                }
                if (up == "ON" || up == "USING")
                {
                    // La condition de jointure va jusqu'à la jointure ou la table suivante.
                    i++;
                    while (i < tokens.Count && tokens[i] != "," && !_JoinWords.Contains(tokens[i].ToUpperInvariant())
                        && !_FromEnd.Contains(tokens[i].ToUpperInvariant()) && tokens[i] != ";")
                        i++;
                    continue;
                }
                if (expectTable)
                {
                    expectTable = false;
                    // A token starting with ( gives no table, though a following alias is still
                    // consumed; outer double quotes and any schema prefix are dropped, so
                    // public.magasin gives magasin.
                    string table = t.StartsWith("(") ? null : t.Trim('"');
                    int dot = table == null ? -1 : table.LastIndexOf('.');
                    if (dot >= 0) table = table.Substring(dot + 1);
                    string alias = null;
                    int j = i + 1;
                    // The alias may follow AS or stand alone. It is taken only if it looks like an
                    // identifier and is not a clause or join word, so in FROM entvte WHERE the
                    // table gets no alias.
                    if (j < tokens.Count && tokens[j].Equals("AS", StringComparison.OrdinalIgnoreCase))
                        j++;
                    if (j < tokens.Count && IsIdentifier(tokens[j]) && !IsKeyword(tokens[j]))
                    {
                        alias = tokens[j].Trim('"');
                        i = j;
                    }
                    if (table != null)
                        tables.Add(new TableFromQuery(table.ToLowerInvariant(), alias));
                }
                i++;
            }
            return tables.ToArray();
        }

        static bool IsKeyword(string Token)
        {
            string up = Token.ToUpperInvariant();
            return _FromEnd.Contains(up) || _JoinWords.Contains(up) || up == "ON" || up == "USING";
        }

        static bool IsIdentifier(string Token)
        {
            // A leading letter, underscore or double quote counts as an identifier, so numbers and
            // punctuation never become aliases.
            return Token.Length > 0 && (char.IsLetter(Token[0]) || Token[0] == '_' || Token[0] == '"');
        }

        #endregion

        #region Textes

        /// <summary>
        /// Les filtres actifs en clair, pour les imprimer avec un rapport. bWithForced y ajoute les
        /// filtres imposés.
        /// </summary>
        public IEnumerable<FilterShowData> GetTextualFilters(ProgressTraitment Traitment, CultureInfo Culture, bool bWithForced)
        {
            List<FilterShowData> result = new List<FilterShowData>();
            List<Filter> filters = RAWFilter.Values.ToList();
            if (bWithForced && ForcedFilters != null)
                filters.AddRange(ForcedFilters.Values);
            foreach (Filter filter in filters)
            {
                ExtractCategory category;
                if (!filter.HaveActiveFilter() || !_Categories.TryGetValue(filter.Id, out category))
                    continue;
                // With no query parsed, every active filter of a known category is listed; once
                // tables exist, only the filters that apply to the query are listed.
                if (_Tables.Length > 0 && GetSQLField(filter.Id) == null)
                    continue;
                result.Add(new FilterShowData(LoadPack.Translate(Culture, category.Libelle), GetTextualValue(Traitment, Culture, category, filter)));
            }
            return result;
        }

        string GetTextualValue(ProgressTraitment Traitment, CultureInfo Culture, ExtractCategory Category, Filter Filter)
        {
            DateFilter date = Filter as DateFilter;
            // Dates show the computed bounds, so a relative period reads as the actual days it
            // covers on the day of printing.
            if (date != null)
                return LoadPack.Translate(Culture, "du") + " " + date.Date.CalculDateDebut().ToString("d", Culture) + " "
                    + LoadPack.Translate(Culture, "au") + " " + date.Date.CalculDateFin().ToString("d", Culture);
            DecimalFilter num = Filter as DecimalFilter;
            // Inactive filters never get here, so a mode other than Bornes is either Not_Null or
            // StockDispo.
            if (num != null)
                return num._NumMode == FilterNumData.Bornes
                    ? num.Minimum.ToString(Culture) + " - " + num.Maximum.ToString(Culture)
                    : LoadPack.Translate(Culture, num._NumMode == FilterNumData.Not_Null ? "Non nul" : "Disponible");
            Dictionary<string, string> labels = GetLabels(Traitment, Category);
            Filter.FilterMode other = Filter.DefaultMode == Filter.FilterMode.include ? Filter.FilterMode.exclude : Filter.FilterMode.include;
            // Lists the keys that go against the default, by label when the category query knows
            // them and by raw key otherwise. An include default reads as everything except them,
            // and an exclude default with none reads as Aucun.
            string list = string.Join(", ", Filter.Datas.Where(d => d.Value == other).Select(d => labels.TryGetValue(d.Key, out string l) ? l.Trim() : d.Key));
            if (Filter.DefaultMode == Filter.FilterMode.include)
                return LoadPack.Translate(Culture, "Tout sauf") + " " + list;
            return list == "" ? LoadPack.Translate(Culture, "Aucun") : list;
        }

        /// <summary>
        /// Clef et libellé de chaque valeur de la catégorie, lus par sa requête ; vide sans requête ni base.
        /// </summary>
        public Dictionary<string, string> GetLabels(ProgressTraitment Traitment, ExtractCategory Category)
        {
            Dictionary<string, string> labels = new Dictionary<string, string>();
            if (Pool == null || string.IsNullOrEmpty(Category.Infos.RetrieveDataSqlQuery))
                return labels;
            // The first column of the category query is the key and the second the label. Keys are
            // turned into strings to match the string keys in Filter.Datas, and a repeated key
            // keeps its last label.
            SQLDirectReader reader = new SQLDirectReader(Pool, Category.Infos.RetrieveDataSqlQuery);
            reader.DatasTraitment += (r, data) =>
            {
                while (data.DataReader.Read())
                {
                    string key = Convert.ToString(data.DataReader.GetValue(0));
                    labels[key] = Convert.ToString(data.DataReader.GetValue(1));
                }
            };
            reader.Execute(Traitment);
            return labels;
        }

        #endregion

        /// <summary>
        /// Filtre des ventes d'une période, d'une plage de caisses et de magasins (null ou vide : tous).
        /// </summary>
        public static FilterComponent CreateForEntvte(ISqlConnectionsPool Pool, IParamsValues UserParams, DateTime DateDeb, DateTime DateFin, bool AllCaisse, int CaisseDeb, int CaisseFin, IEnumerable<string> Magasins)
        {
            UserFilterComponent filter = new UserFilterComponent(Pool, UserParams);
            // The query names only entvte, so the condition is fitted to that table alone. The
            // following cast relies on Date.Vte yielding a DateFilter, and DefinirDates keeps only
            // the date parts, with the end day inclusive in the SQL.
            filter.FilterQuery("FROM entvte");
            ((DateFilter)filter.RAWFilter.GetOrCreateFilter("Date.Vte")).Date.DefinirDates(DateDeb, DateFin);
            if (!AllCaisse)
            {
                // Caisses are chosen by excluding all and then including the range, both ends
                // included: CaisseDeb 2 and CaisseFin 4 include 2, 3 and 4, written in invariant
                // culture. If CaisseDeb is above CaisseFin nothing is included and the condition
                // becomes false.
                filter.ExcludeAll("Caisse");
                for (int caisse = CaisseDeb; caisse <= CaisseFin; caisse++)
                    filter.Include("Caisse", caisse.ToString(CultureInfo.InvariantCulture));
            }
            // A null or empty list leaves every store in; otherwise only the listed store keys
            // pass.
            if (Magasins != null && Magasins.Any())
            {
                filter.ExcludeAll("Magasin");
                foreach (string magasin in Magasins)
                    filter.Include("Magasin", magasin);
            }
            return filter;
        }
    }
}
