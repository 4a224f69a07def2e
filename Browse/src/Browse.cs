/*
 * Builds one SQL query from the list's properties and its columns, then reads its rows into the
 * list's item collection. Requete assembles the SELECT list in a fixed order: the fields of each
 * column, then the reference, then the quarantine field when it is on, then SqlAddColSelect. It
 * then adds FROM, the optional free clause, WHERE merged with the filter, a positional GROUP BY,
 * ORDER BY and LIMIT. Construction is the routine the base list runs to fill its items. It calls
 * ChampsParColonne again, so the positions it reads from each row match the field order Requete
 * wrote. Around the read it can change the PostgreSQL planner's collapse limits, and it restores
 * them afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using DalvaFen;
using Filters;
using LienSGBDM;
using Listes;
using RepGestionSQL;

namespace Browse
{
    /// <summary>
    /// Liste avec boutons remplie par une requête SQL :
    /// SELECT [DISTINCT] champs des colonnes, champ de référence[, quarantaine], SqlAddColSelect
    /// FROM SqlAddTable SqlAddLibre WHERE SqlAddWhere AND filtre [GROUP BY ...] ORDER BY SqlAddOrder [LIMIT SqlLimite].
    /// Chaque ligne garde les champs de ses colonnes (un tableau quand une colonne en a plusieurs),
    /// la référence en texte en Columns.Count, la quarantaine en Columns.Count + 1 et les champs de
    /// SqlAddColSelect ensuite (GetCustomData).
    /// </summary>
    public partial class Browse : ListeAvecBouton
    {
        /// <summary>
        /// The setters turn null into "", so these SQL pieces are never null and Requete and
        /// Construction can call Trim and Length on them without checks.
        /// </summary>
        private string _SqlAddColSelect = "";
        private string _SqlAddTable = "";
        private string _SqlAddLibre = "";
        private string _SqlAddWhere = "";
        private string _SqlAddOrder = "";
        private string _SqlChampDeReference = "";
        private bool _SqlUseDistinct;
        private int _SqlLimite;
        private bool _ActiveLimite;
        private int _Pmax;
        private bool _ActiveGroupeBy;
        /// <summary>
        /// Any value not above zero leaves the server's setting. Construction changes the planner
        /// settings only when one of the two limits is above zero.
        /// </summary>
        private int _Join_collapse_limit = -1;
        private int _From_collapse_limit = -1;
        private bool _DesActiveFiltre;
        private FilterComponent _CurrentFilter;

        /// <summary>
        /// Appelée pour chaque ligne lue, une fois la ligne ajoutée.
        /// </summary>
        public PTransformeGT procGT;

        /// <summary>Raised once, when the list's control is first created (as a form's Load).</summary>
        public event EventHandler Load;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Load is raised after the base creation, so handlers run against a control that
            // already exists.
            Load?.Invoke(this, EventArgs.Empty);
        }

        public Browse()
            : base()
        {
            // The base list runs this delegate to fill its items, and Construction writes the rows
            // into the collection it is handed.
            ThreadStart = new ListeAvecBouton.ListDelegateOrder(Construction);
        }

        #region Propriétés SQL
        [Description("Retourne ou définit les champs SQL lus en plus des colonnes (données personnalisées)"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlAddColSelect
        {
            get { return _SqlAddColSelect; }
            set { _SqlAddColSelect = value ?? ""; }
        }

        [Description("Retourne ou définit les tables et les jointures de la requête"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlAddTable
        {
            get { return _SqlAddTable; }
            set { _SqlAddTable = value ?? ""; }
        }

        [Description("Retourne ou définit une commande SQL libre après les jointures"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlAddLibre
        {
            get { return _SqlAddLibre; }
            set { _SqlAddLibre = value ?? ""; }
        }

        [Description("Retourne ou définit les conditions de sélection"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlAddWhere
        {
            get { return _SqlAddWhere; }
            set { _SqlAddWhere = value ?? ""; }
        }

        [Description("Retourne ou définit l'ordre de sélection"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlAddOrder
        {
            get { return _SqlAddOrder; }
            set { _SqlAddOrder = value ?? ""; }
        }

        [Description("Retourne ou définit le champ SQL de référence des lignes"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SqlChampDeReference
        {
            get { return _SqlChampDeReference; }
            set { _SqlChampDeReference = value ?? ""; }
        }

        [Description("Retourne ou définit si la requête ne lit que des lignes distinctes"), Category("Browse.SQL"), Browsable(true), DefaultValue(false)]
        public bool SqlUseDistinct
        {
            get { return _SqlUseDistinct; }
            set { _SqlUseDistinct = value; }
        }

        [Description("Retourne ou définit le nombre d'enregistrements limite de la requête"), Category("Browse.SQL"), Browsable(true), DefaultValue(0)]
        public int SqlLimite
        {
            get { return _SqlLimite; }
            set { _SqlLimite = value; }
        }

        [Description("Retourne ou définit si le nombre d'enregistrements est limité par SqlLimite"), Category("Browse.SQL"), Browsable(true), DefaultValue(false)]
        public bool ActiveLimite
        {
            get { return _ActiveLimite; }
            set { _ActiveLimite = value; }
        }

        [Description("Retourne ou définit le nombre de lignes maximum affichées dans la liste (0 : sans limite)"), Category("Browse.SQL"), Browsable(true), DefaultValue(0)]
        public int Pmax
        {
            get { return _Pmax; }
            set { _Pmax = value; }
        }

        [Description("Retourne ou définit si la requête est groupée sur les champs qui ne sont pas des agrégats"), Category("Browse.SQL"), Browsable(true), DefaultValue(false)]
        public bool ActiveGroupeBy
        {
            get { return _ActiveGroupeBy; }
            set { _ActiveGroupeBy = value; }
        }

        [Description("Retourne ou définit join_collapse_limit pendant la lecture (-1 : valeur du serveur)"), Category("Browse.SQL"), Browsable(true), DefaultValue(-1)]
        public int Join_collapse_limit
        {
            get { return _Join_collapse_limit; }
            set { _Join_collapse_limit = value; }
        }

        [Description("Retourne ou définit from_collapse_limit pendant la lecture (-1 : valeur du serveur)"), Category("Browse.SQL"), Browsable(true), DefaultValue(-1)]
        public int From_collapse_limit
        {
            get { return _From_collapse_limit; }
            set { _From_collapse_limit = value; }
        }
        #endregion

        #region Filtres
        [Description("Retourne ou définit si les filtres ne s'appliquent pas à la liste"), Category("Browse.Filtre"), Browsable(true), DefaultValue(false)]
        public bool DesActiveFiltre
        {
            get { return _DesActiveFiltre; }
            set { _DesActiveFiltre = value; }
        }

        /// <summary>
        /// Filtre appliqué à la requête de la liste.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterComponent CurrentFilter
        {
            get
            {
                // The filter is created on first read and bound to the shared connection pool, so
                // callers never get null from this property.
                if (_CurrentFilter == null)
                {
                    _CurrentFilter = new FilterComponent();
                    _CurrentFilter.Pool = SGBDM.ListeConnexions;
                }
                return _CurrentFilter;
            }
        }

        public FilterComponent GetFilterComponent()
        {
            return CurrentFilter;
        }

        /// <summary>
        /// Remplace les choix du filtre par ceux du XML donné (les appelants passent "" en second argument).
        /// </summary>
        public void SetFilters(string XMLFilter, string Libelle = "")
        {
            // Libelle is not used here; only the XML changes the filter.
            CurrentFilter.XMLFilter = XMLFilter;
        }

        /// <summary>
        /// Relit la liste avec le filtre en cours.
        /// </summary>
        public void UpdateForFilter()
        {
            // Requete reads CurrentFilter.SQLFilter on every build, so this reread picks up the
            // filter's current choices.
            GeneListe();
        }
        #endregion

        #region Propriétés du concepteur
        // Valeurs posées par le code des concepteurs des fiches, gardées telles quelles.
        [Description("Retourne ou définit l'identifiant du browse"), Category("Browse"), Browsable(true), DefaultValue("")]
        public string GuidBrowse { get; set; } = "";

        [Description("Retourne ou définit la liste maître"), Category("Browse"), Browsable(true), DefaultValue(null)]
        public Browse BLien { get; set; }

        [Description("Retourne ou définit le champ SQL de lien avec la liste maître"), Category("Browse.SQL"), Browsable(true), DefaultValue("")]
        public string SQLLien { get; set; } = "";

        [Description("Retourne ou définit si la liste suit la langue de l'utilisateur"), Category("Browse"), Browsable(true), DefaultValue(false)]
        public bool SupportLocalization { get; set; }

        [Description("Retourne ou définit si le filtre de la liste est sauvegardé"), Category("Browse.Filtre"), Browsable(true), DefaultValue(false)]
        public bool SauveFiltre { get; set; }

        [Description("Retourne ou définit le conteneur d'onglets lié à la liste"), Category("Browse"), Browsable(true), DefaultValue(null)]
        public ObnoTor.FormFlottante.ConteneurTabForm LinkedTabForms { get; set; }
        #endregion

        [Description("Retourne ou définit si la recherche à l'aide du clavier est affichée"), Category("Browse"), Browsable(true), DefaultValue(false)]
        public bool ActiveRecherche
        {
            get { return ActifRecherche; }
            set { ActifRecherche = value; }
        }

        /// <summary>
        /// Abandonne la recherche au clavier en cours.
        /// </summary>
        public void CancelRecherche()
        {
            // The typed text is cleared as well, so the next search does not start from the old
            // text.
            ChampRecherche = "";
            ActifRecherche = false;
        }

        #region Données personnalisées
        /// <summary>
        /// Champ Index de SqlAddColSelect de la ligne sélectionnée (null sans sélection).
        /// </summary>
        public object GetCustomData(int Index)
        {
            // Selected may be -1 when nothing is selected; the index overload then returns null.
            return GetCustomData(Selected, Index);
        }

        public object GetCustomData(int Ligne, int Index)
        {
            // An out-of-range row gives null rather than an exception.
            if (Ligne < 0 || Ligne >= Items.Count)
                return null;
            return GetCustomData(Items[Ligne], Index);
        }

        public object GetCustomData(BListViewItem Item, int Index)
        {
            // Custom fields start at CustomDatasIndex. For example, with CustomDatasIndex 5 and a
            // row of 8 slots, Index 3 reaches slot 8 and returns null.
            if (Item == null || CustomDatasIndex + Index >= Item.data.Length)
                return null;
            return Item.data[CustomDatasIndex + Index].donnee;
        }
        #endregion

        #region Requête
        /// <summary>
        /// The leading word boundary and the required opening parenthesis keep "checksum(" or a
        /// bare column named count from counting as an aggregate.
        /// </summary>
        static readonly Regex _Agregat = new Regex(@"\b(sum|max|min|count|avg|array_agg|array_accum|string_agg|bool_and|bool_or|every)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Finds the "(select" that opens a subquery, so EstAgregat can cut out aggregates that
        /// belong to the subquery.
        /// </summary>
        static readonly Regex _SousRequete = new Regex(@"\(\s*select\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Découpe une liste de champs SQL sur les virgules qui ne sont ni entre parenthèses ni entre quotes.
        /// </summary>
        internal static string[] DecoupeChamps(string Champs)
        {
            // Example: "a, coalesce(b, 0), 'x,y'" gives ["a", "coalesce(b, 0)", "'x,y'"]. Null or
            // blank input gives an empty array.
            List<string> Liste = new List<string>();
            if (String.IsNullOrWhiteSpace(Champs))
                return Liste.ToArray();
            int Niveau = 0, Debut = 0;
            bool Quote = false;
            for (int i = 0; i < Champs.Length; i++)
            {
                char c = Champs[i];
                // Each quote flips the state, so a doubled '' inside a literal flips it twice and
                // stays inside the quoted text.
                if (c == '\'')
                    Quote = !Quote;
                else if (Quote)
                    continue;
                else if (c == '(')
                    Niveau++;
                else if (c == ')')
                    Niveau--;
                else if (c == ',' && Niveau == 0)
                {
                    // Only commas at parenthesis level 0 outside quotes end a field, so function
                    // arguments stay with their field.
                    Liste.Add(Champs.Substring(Debut, i - Debut).Trim());
                    Debut = i + 1;
                }
            }
            // The text after the last comma is the final field and has no comma to end it.
            Liste.Add(Champs.Substring(Debut).Trim());
            // Empty pieces are dropped, so "a,,b" gives ["a", "b"].
            return Liste.FindAll(s => s.Length > 0).ToArray();
        }

        /// <summary>
        /// Vrai quand le champ appelle un agrégat hors de ses sous-requêtes.
        /// </summary>
        static bool EstAgregat(string Champ)
        {
            // Each subquery is removed from its "(select" to the parenthesis that closes it, then
            // the search restarts. Example: "(SELECT max(x) FROM t) + 1" becomes " + 1", which is
            // not an aggregate. "sum(a) + (SELECT 1)" becomes "sum(a) + ", which is.
            Match m = _SousRequete.Match(Champ);
            while (m.Success)
            {
                int Niveau = 0, Fin = Champ.Length;
                for (int i = m.Index; i < Champ.Length; i++)
                {
                    if (Champ[i] == '(') Niveau++;
                    else if (Champ[i] == ')' && --Niveau == 0) { Fin = i + 1; break; }
                }
                // When the parentheses never balance, Fin stays at the end, so everything from the
                // subquery on is cut. Nested subqueries go out with their outer one.
                Champ = Champ.Substring(0, m.Index) + Champ.Substring(Fin);
                m = _SousRequete.Match(Champ);
            }
            return _Agregat.IsMatch(Champ);
        }

        /// <summary>
        /// Champ de quarantaine : la colonne quarantaine de la table du champ de référence (sans table
        /// nommée, la première table de SqlAddTable, par son alias).
        /// </summary>
        string ChampQuarantaine()
        {
            // A derived table "( ... ) AS h" whose query reads no quarantine flag has none.
            if (_SqlAddTable.TrimStart().StartsWith("(") && _SqlAddTable.IndexOf("quarantaine", StringComparison.OrdinalIgnoreCase) < 0)
                return "0";
            // A table-qualified reference names the table directly, so "c.no_critmod" gives
            // "c.quarantaine".
            Match m = Regex.Match(_SqlChampDeReference, @"([A-Za-z_][A-Za-z0-9_]*)\.[A-Za-z_][A-Za-z0-9_]*");
            if (m.Success)
                return m.Groups[1].Value + ".quarantaine";
            // Without a qualified reference, the first table of SqlAddTable is used, by its alias
            // if it has one, but only when a join keyword follows. "critmod AS c JOIN ..." gives
            // "c.quarantaine" and "article JOIN ..." gives "article.quarantaine". A lone table
            // matches nothing and gives a bare "quarantaine".
            m = Regex.Match(_SqlAddTable, @"^\s*([A-Za-z_]\w*)(?:\s+(?:AS\s+)?(?!(?:LEFT|RIGHT|INNER|FULL|CROSS|JOIN|NATURAL|WHERE)\b)([A-Za-z_]\w*))?\s+(?:LEFT|RIGHT|INNER|FULL|CROSS|JOIN|NATURAL)\b", RegexOptions.IgnoreCase);
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value) + ".quarantaine" : "quarantaine";
        }

        /// <summary>
        /// Nombre de champs SQL lus pour chaque colonne.
        /// </summary>
        int[] ChampsParColonne(out List<string> Champs)
        {
            // Champs is the flat list of fields in column order, and NbChamps[i] counts the SELECT
            // positions column i takes. Columns "m.code" and "a, b" give [m.code, a, b] and [1,
            // 2]. A column that is not a BrowseColumnHeader takes no position.
            Champs = new List<string>();
            int[] NbChamps = new int[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
            {
                BrowseColumnHeader Col = Columns[i] as BrowseColumnHeader;
                string[] ChampsCol = Col == null ? new string[0] : DecoupeChamps(Col.ChampSQL);
                NbChamps[i] = ChampsCol.Length;
                Champs.AddRange(ChampsCol);
            }
            return NbChamps;
        }

        /// <summary>
        /// Requête de lecture de la liste.
        /// </summary>
        string Requete()
        {
            List<string> Champs;
            ChampsParColonne(out Champs);
            // "NULL" keeps the reference slot when no reference field is set. Construction always
            // reads the reference right after the column fields, so the slot must be there.
            Champs.Add(_SqlChampDeReference.Trim().Length > 0 ? _SqlChampDeReference.Trim() : "NULL");
            // This slot is only present while Quarantaine is on. Construction reads it at the
            // reference position + 1 and shifts the custom fields by one more.
            if (Quarantaine)
                Champs.Add(ChampQuarantaine());
            // Custom fields come last, so adding or removing them never moves the column,
            // reference or quarantine positions.
            Champs.AddRange(DecoupeChamps(_SqlAddColSelect));

            StringBuilder Sql = new StringBuilder("SELECT ");
            if (_SqlUseDistinct)
                Sql.Append("DISTINCT ");
            Sql.Append(String.Join(", ", Champs));
            Sql.Append(" FROM ").Append(_SqlAddTable.Trim());
            if (_SqlAddLibre.Trim().Length > 0)
                Sql.Append(' ').Append(_SqlAddLibre.Trim());
            string Where = _SqlAddWhere.Trim();
            if (!_DesActiveFiltre)
            {
                // The filter is passed the query built so far, without its WHERE, before its
                // SQLFilter is read.
                CurrentFilter.FilterQuery(Sql.ToString());
                string Filtre = CurrentFilter.SQLFilter;
                if (Filtre.Length > 0)
                    Where = Where.Length > 0 ? "(" + Where + ") AND " + Filtre : Filtre;
            }
            if (Where.Length > 0)
                Sql.Append(" WHERE ").Append(Where);
            if (_ActiveGroupeBy)
            {
                // GROUP BY uses 1-based SELECT positions for every field that is neither an
                // aggregate nor the "NULL" placeholder, custom fields included. [code, sum(qte),
                // c.no_critmod] gives "GROUP BY 1, 3". Nothing is added unless at least one field
                // is an aggregate and at least one is not.
                List<string> Groupe = new List<string>();
                bool Agregat = false;
                for (int i = 0; i < Champs.Count; i++)
                {
                    if (EstAgregat(Champs[i]))
                        Agregat = true;
                    else if (Champs[i] != "NULL")
                        Groupe.Add((i + 1).ToString());
                }
                if (Agregat && Groupe.Count > 0)
                    Sql.Append(" GROUP BY ").Append(String.Join(", ", Groupe));
            }
            if (_SqlAddOrder.Trim().Length > 0)
                Sql.Append(" ORDER BY ").Append(_SqlAddOrder.Trim());
            // The server-side LIMIT needs both ActiveLimite and a positive SqlLimite. Pmax instead
            // stops the read on the client side.
            if (_ActiveLimite && _SqlLimite > 0)
                Sql.Append(" LIMIT ").Append(_SqlLimite);
            return Sql.ToString();
        }
        #endregion

        #region Lecture
        static object Valeur(IDataReader Reader, int Pos)
        {
            // DBNull becomes null, so item slots and the "?? 0" quarantine default see ordinary
            // nulls.
            return Reader.IsDBNull(Pos) ? null : Reader.GetValue(Pos);
        }

        /// <summary>
        /// Lit la requête dans ItemsTrie (appelée par ThreadProc, hors du fil de l'interface).
        /// </summary>
        void Construction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
        {
            // Without a table there is no FROM to query, so nothing is read.
            if (_SqlAddTable.Trim().Length == 0 || Columns == null)
                return;
            // A column with a procedure is shown by it whatever the forms' casing (Listes calls it for its Procedure casings
            // only), their DateTime a date and time (Listes shows DateTime as a date only).
            for (int i = 0; i < Columns.Count; i++)
                if (Columns[i].procStyle != null && Columns[i].FormatChamp != ColumnCasing.NestedListView)
                    Columns[i].FormatChamp = ColumnCasing.Procedure;
                else if (Columns[i].FormatChamp == ColumnCasing.DateTime)
                    Columns[i].FormatChamp = ColumnCasing.DateHeure;
            // Row layout: column fields sit at positions 0 to PosReference - 1, the reference at
            // PosReference, the quarantine at PosReference + 1 when on, then the custom fields.
            // Item slots: columns first, the reference text at NbColonnes, the quarantine at
            // NbColonnes + 1, and the custom fields from CustomDatasIndex.
            List<string> Champs;
            int[] NbChamps = ChampsParColonne(out Champs);
            int NbColonnes = Columns.Count;
            int PosReference = Champs.Count;
            int PosCustom = CustomDatasIndex;
            int NbCustom = DecoupeChamps(_SqlAddColSelect).Length;
            bool AvecQuarantaine = Quarantaine;
            bool Total = LigneTotal;
            decimal[] ValTotal = new decimal[NbColonnes];
            // The row to select is taken once, before the read starts.
            object Reference = _SelectReference;
            BListViewItem Selection = null;
            int Pmax = _Pmax;
            string Sql = Requete();
            // Clearing the cached tree nodes stops AjouteArbre from attaching new rows under nodes
            // from the previous read.
            _NoeudsArbre = null;

            SqlConnectionsPool Pool = SGBDM.ListeConnexions;
            SQLDirectReader Lecteur = new SQLDirectReader(Pool, Sql);
            // A limit that is not set takes 8. Join 4 with From -1 sets 4 and 8.
            bool Optimisation = _Join_collapse_limit > 0 || _From_collapse_limit > 0;
            if (Optimisation)
                Lecteur.RawTraitement += (Reader) =>
                {
                    // The connection's geqo setting is read and passed back with the two limits
                    // when the planner settings are changed.
                    SQLDirectReader.GetGeqo(Reader, Reader.SQLConnection);
                    Pool.SetOptimisation(Reader.SQLConnection, SQLDirectReader.Geqo_threshold,
                        _Join_collapse_limit > 0 ? _Join_collapse_limit : 8, _From_collapse_limit > 0 ? _From_collapse_limit : 8);
                };
            Lecteur.DatasTraitment += (Reader, Resultat) =>
            {
                DbDataReader Donnees = Resultat.DataReader;
                int Ligne = 0;
                try
                {
                    while (Donnees.Read())
                    {
                        // CancelCheck runs on every row, so a cancelled read stops between rows.
                        Reader.CancelCheck();
                        // Ligne counts the rows added. With Pmax 100, rows 0 to 99 are added and
                        // the read stops at the 101st.
                        if (Pmax > 0 && Ligne >= Pmax)
                            break;
                        // The item is sized to hold the custom slots that start at
                        // CustomDatasIndex.
                        BListViewItem Item = new BListViewItem(PosCustom + NbCustom);
                        int Pos = 0;
                        // One field on a column without a procedure is stored as a plain value.
                        // Several fields, or any field on a column with a procedure, are stored as
                        // an array. A column with zero fields leaves its slot unset and does not
                        // move Pos.
                        for (int i = 0; i < NbColonnes; i++)
                        {
                            // Une colonne montrée par sa procédure garde ses champs en tableau, même seul.
                            if (NbChamps[i] == 1 && Columns[i].procStyle == null)
                                Item.data[i].donnee = Valeur(Donnees, Pos);
                            else if (NbChamps[i] >= 1)
                            {
                                object[] Valeurs = new object[NbChamps[i]];
                                for (int j = 0; j < Valeurs.Length; j++)
                                    Valeurs[j] = Valeur(Donnees, Pos + j);
                                Item.data[i].donnee = Valeurs;
                            }
                            Pos += NbChamps[i];
                        }
                        // La référence est gardée en texte (IndexReference et GetSelectedNoInterne la lisent ainsi).
                        string Ref = Donnees.IsDBNull(PosReference) ? null : Convert.ToString(Donnees.GetValue(PosReference));
                        // The reference text sits just after the column slots, where TreeFormat
                        // nodes also put theirs.
                        Item.data[NbColonnes].donnee = Ref;
                        if (AvecQuarantaine)
                            Item.data[NbColonnes + 1].donnee = Convert.ToString(Convert.ToInt32(Valeur(Donnees, PosReference + 1) ?? 0));
                        // Custom field j is read at the reference + 2 + j when the quarantine slot
                        // is present, and at the reference + 1 + j otherwise.
                        for (int j = 0; j < NbCustom; j++)
                            Item.data[PosCustom + j].donnee = Valeur(Donnees, PosReference + (AvecQuarantaine ? 2 : 1) + j);

                        // With a tree column, TreeFormat splits the row into level nodes. Without
                        // TreeFormat, each row becomes a root node. Without a tree column, the
                        // list stays flat.
                        if (TreeColumn != null && _TreeFormat != null)
                            AjouteArbre(ItemsTrie, Item, NbColonnes, AvecQuarantaine);
                        else if (TreeColumn != null)
                            ItemsTrie.AddTree(Item, null, true);
                        else
                            ItemsTrie.Add(Item);
                        // Any quarantine text other than "0" gives every slot of the row
                        // appearance 1.
                        if (AvecQuarantaine && (string)Item.data[NbColonnes + 1].donnee != "0")
                            for (int j = 0; j < Item.data.Length; j++)
                                Item.data[j].Apparence = 1;
                        // A later matching row replaces an earlier one, so the last match is
                        // selected. An empty reference text never selects a row.
                        if (Reference != null && Convert.ToString(Reference) != "" && Convert.ToString(Reference) == Ref)
                            Selection = Item;
                        // procGT runs after the row is added and marked, and always receives null
                        // for TmpTableColAdd.
                        if (procGT != null)
                            procGT(Donnees, Ligne, null, ItemsTrie, Item);
                        // Only AutoTotal columns are summed. An array value counts only for
                        // NestedListView columns, through AddMonnaies. Scalar values count unless
                        // they are strings, dates or booleans.
                        if (Total)
                            for (int i = 0; i < NbColonnes; i++)
                            {
                                object v = Item.data[i].donnee;
                                if (!Columns[i].AutoTotal || v == null)
                                    continue;
                                if (v is object[])
                                {
                                    if (Columns[i].FormatChamp == ColumnCasing.NestedListView)
                                        AddMonnaies((object[])v, i);
                                }
                                else if (v is IConvertible && !(v is string) && !(v is DateTime) && !(v is bool))
                                    ValTotal[i] += Convert.ToDecimal(v);
                            }
                        Ligne++;
                    }
                }
                finally
                {
                    // The finally block runs even when CancelCheck or a conversion throws. The
                    // reader is closed, and the pooled connection gets its planner settings back
                    // instead of keeping the changed limits.
                    Donnees.Close();
                    if (Optimisation)
                        Pool.RestaureOptimisation(Reader.SQLConnection);
                }
            };
            // Execute receives _Traitment, and the rows are read through the two handlers attached
            // to Lecteur above.
            Lecteur.Execute(_Traitment);
            // The caller's selection changes only when a row matched; otherwise its value is kept.
            if (Selection != null)
                IndexDeSelection = Selection;
            if (Total)
            {
                // The total row is created on first use. NestedListView columns are skipped here
                // because AddMonnaies handles their totals.
                if (donneeTotal == null)
                    InitTotal();
                for (int i = 0; i < NbColonnes; i++)
                    if (Columns[i].AutoTotal && Columns[i].FormatChamp != ColumnCasing.NestedListView)
                        donneeTotal.data[i].Donnee = ValTotal[i];
            }
        }
        #endregion
    }
}
