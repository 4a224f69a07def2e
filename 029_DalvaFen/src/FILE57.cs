using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Text;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.Data.BaseDonnees;
using TemplateObjet.Graphs;
using LoadResources;

namespace DalvaFen
{
    /// <summary>
    /// Classe indiquant la liste des rapports qu'il peut y avoir sur les planachats
    /// </summary>
    public class InfoPlanAchat
    {
        public const string DefinitionFiltre = "FROM modele AS m, critmod AS c, article AS a";
    }

    public class ConditionCode
    {
        /// <summary>
        /// Return where subquery on article
        /// </summary>
        /// <param name="alias">Table alias</param>
        /// <returns>String containing subquery</returns>
        static public string RetourWhereArticle(string alias)
        {
            // The account type codes are written as quoted strings, so the type column is compared
            // as text. The versions without an alias give the same test on an unqualified column.
            return string.Format("({0}.type = '{1}' OR {0}.type = '{2}' OR {0}.type = '{3}' OR {0}.type = '{4}' OR {0}.type = '{5}')",
                alias,(short)TypeCompte.Generique, 
                                      (short)TypeCompte.Article,
                                      (short)TypeCompte.ArticleComposeVariable,
                                      (short)TypeCompte.Formule,
                                      (short)TypeCompte.Agrement);
        }
        static public string RetourWhereArticle()
        {
            return string.Format("(type = '{0}' OR type = '{1}' OR type = '{2}' OR type = '{3}' OR type = '{4}')", (short)TypeCompte.Generique,
                                      (short)TypeCompte.Article,
                                      (short)TypeCompte.ArticleComposeVariable,
                                      (short)TypeCompte.Formule,
                                      (short)TypeCompte.Agrement);
        }

        static public string RetourWhereClient(string alias)
        {
            return string.Format("({0}.type = '{1}' OR {0}.type = '{2}' OR {0}.type = '{3}')", alias,
             (short)TypeCompte.Client, (short)TypeCompte.ReseauCommercial, (short)TypeCompte.RangementWeb);
        }

        static public string RetourWhereClient()
        {
            return string.Format("(type = '{0}' OR type = '{1}' OR type = '{2}')", (short)TypeCompte.Client, (short)TypeCompte.ReseauCommercial, (short)TypeCompte.RangementWeb);
        }


        static public string RetourWhereBon(string alias)
        {
            // Unlike the article and client filters, this one has no outer parentheses. Wrap it in
            // brackets when joining it with AND.
            return string.Format("{0}.type = '{1}' OR {0}.type = '{2}'", alias,(short)TypeCompte.DocDivers,(short)TypeCompte.Consignation);
        }

        static public string RetourWhereBon()
        {
            return string.Format("type = '{0}' OR type = '{1}'", (short)TypeCompte.DocDivers,(short)TypeCompte.Consignation);
        }


        static public string RetourWhereVendeur(string alias)
        {
            return string.Format("{0}.type = '{1}'", alias,(short)TypeCompte.Vendeur);
        }
        static public string RetourWhereVendeur()
        {
            return string.Format("type = '{0}'", (short)TypeCompte.Vendeur);
        }

        static public string RetourWhereCarteInterne(string alias)
        {
            return string.Format("{0}.type = '{1}'", alias, (short)TypeCompte.CarteInterneCDV);
        }
        static public string RetourWhereCarteInterne()
        {
            return string.Format("type = '{0}'", (short)TypeCompte.CarteInterneCDV);
        }
    }

    public class DescriptionChamp : TChamp
    {
        public string Nom;
        public int OrdinalPosition;
        public string TypeChamp;
        public bool NotNull;
        public decimal Taille;
        public string DefaultValue;

        /// <summary>
        /// Nom du champ
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Reference
        {
            get
            {
                return Nom;
            }
        }

        public override string ToString()
        {
            return Nom;
        }

        public string Limiter(string donnne)
        {
            // Taille is a decimal length, and Math.Min gives the cut point. For example, a
            // 12-character value with Taille 8 keeps its first 8 characters. A null value throws.
            return donnne.Substring(0, (int)Math.Min(donnne.Length, Taille));
        }
    }

    public class DescriptionCle : TChamp
    {
        public string Cle;
        public int[] Index;
        public bool Unique;

        /// <summary>
        /// Nom de la clé
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Reference
        {
            get
            {
                return Cle;
            }
        }
        /// <summary>
        /// Expression de vérification, n'a pas encore d'usage actuel.
        /// </summary>
        public string Contrainte= "";
    }
    public class DescriptionRelation : TChamp
    {
        public string Name;
        public int[] Index; /// Liste des index des champs concernés par l'index
        public string ForeignTable; /// Table vers laquelle pointe la clé
        public int[] ForeignIndex;
        /// <summary>
        /// Nom de la contrainte
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Reference
        {
            get
            {
                return Name;
            }
        }
        public ActionRule TypeUpdate = ActionRule.NoAction; /// Action lors de la modification de la clé
        public ActionRule TypeDelete = ActionRule.NoAction; /// Action lors de la supression de la clé
        public RelationType TypeRelation = RelationType.None;
        public bool IsValidated = true;
    }

    public class ConstEnum
    {
        public const int TypeClient = 30;
        public const int TypeCompte = 1;
        public const int CarteDefaut = 1;
        public const int MinCaisse = 0;
        public const int MaxCaisse = 9999;
    }

    /// <summary>
    /// Classe representant les tables de la base sous l'objet K2 {fr}Représente les tables de la base de donnée{fr}
    /// </summary>
    public class InfoTable : TChamp
    {
        public string Table; /// Nom de la table.
        /// <summary>
        /// Nom de la clé.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Reference
        {
            get
            {
                return Table;
            }
        }

        public override string ToString()
        {
            return Table;
        }
        public DescriptionChamp this[string Name]
        {
            get
            {
                return Champs[Name];
            }
        }

        public TypeTable TypeTable;
        public DescriptionCle ClePrimaire = new DescriptionCle(); /// Clé primaire de la table
        public DescriptionCles Index = new DescriptionCles(); /// Index qui ne sont pas des clés primaires
        public DescriptionChamps Champs = new DescriptionChamps(); /// Liste des champs de la table
        public DescriptionRelations RelationDescendante = new DescriptionRelations(); /// Liste des tables pointant vers cette table
        public DescriptionRelations RelationMontante = new DescriptionRelations(); /// Liste des tables pointées par cette table
        public string Owner="";
    }

    [Serializable()]
    public class DescriptionChamps : TChamps<DescriptionChamp>
    {
    }
    [Serializable()]
    public class DescriptionCles : TChamps<DescriptionCle>
    {
    }
    [Serializable()]
    public class DescriptionRelations : TChamps<DescriptionRelation>
    {
        /// <summary>
        /// Recherche dans la liste un nom de table vers laquelle la table <see cref="InfoTable"/> pointe.
        /// </summary>
        /// <param name="tableName">Nom de la table à rechercher</param>
        /// <returns>Relations pointant vers la table, tableau vide sinon</returns>
        public DescriptionRelation[] SearchByForeignTable(string tableName)
        {
            var ToReturn = new List<DescriptionRelation>();
            foreach (DescriptionRelation r in this)
                if (r.ForeignTable == tableName)
                    ToReturn.Add(r);

            return ToReturn.ToArray();
        }
    }

    /// <summary>
    /// Liste des tables du schéma de la base de données
    /// </summary>
    [Serializable()]
    public class InfoTables : TChamps<InfoTable>
    {
        public InfoTables()
        { }

        /// <summary>
        /// Permet d'actualiser le schema de la base en fonction de la connexion instancié
        /// </summary>
        /// <param name="Connection">Connection à la base de données</param>
        /// <returns>Insatnce du schema</returns>
        public static InfoTables GetShema(DbConnection Connection)
        {
            // Build order matters: the handler fills tables and relations first, then view links
            // are added, then the list is sorted. ListeTable.TableRefGeneral is rebuilt from the
            // sorted result, so it follows that final order.
            InfoTables ToVerif = new InfoTables();

            try
            {
                DalvaFen.SchemaHandler.ISchemaHandler SchemaHandler = null;


                // Only Npgsql connections have a schema handler. Any other connection type throws.
                if (Connection is Npgsql.NpgsqlConnection)
                    SchemaHandler = new DalvaFen.SchemaHandler.Npgsql_Handler();

                if (SchemaHandler != null)
                {
                    ToVerif.SanityChecks = SchemaHandler.ComputeSchema(ref ToVerif, Connection);

                    BuildViewDep(ToVerif);
                    ToVerif.Sort(new TChampByRefSorter());
                    ListeTable.TableRefGeneral = ListeTable.Generation(ToVerif);
                }
                else
                    throw new NotSupportedException("GetSchema : connecteur SQL non supporté !".Translate());
            }
            catch (Exception ex)
            {
                // Every failure, including an unsupported connection type, comes out wrapped in
                // FENBEZO_Exception.
                throw new logger.FENBEZO_Exception(ex);
            }
            return ToVerif;
        }

        /// <summary>
        /// Adds join links for views from their "no_" columns, since views carry no foreign keys in
        /// the schema. Views named in the list or starting with "_view_u_" only get down links,
        /// "_view_ud_" views get both, and all other views only get up links.
        /// </summary>
        private static void BuildViewDep(InfoTables Entities)
        {
            string[] ViewEx = new string[] { "_view_artcode", "_view_artgencode", 
                    "_view_artdblcode", "_view_etiqmag", "_view_article_monnaie2",
                    "rayon", "famille"
                 };
            int Compteur = 0;
            List<string> ViewExList = new List<string>();
            ViewExList.AddRange(ViewEx);
            foreach (InfoTable Entity in Entities)
            {
                if (Entity.TypeTable == TypeTable.View)
                {
                    TypeViewRelation curRelParam;
                    if (ViewExList.Contains(Entity.Table.ToLower()) || Entity.Table.ToLower().StartsWith("_view_u_"))
                        curRelParam = TypeViewRelation.NoAreDownLink;
                    else
                        curRelParam = TypeViewRelation.NoAreUpLink;

                    if (Entity.Table.ToLower().StartsWith("_view_ud_"))
                        curRelParam = TypeViewRelation.NoAreDownLink | TypeViewRelation.NoAreUpLink;



                    foreach (DescriptionChamp Item in Entity.Champs)
                    {
                        try
                        {
                            // The other table's name is the column name with every "no_" removed,
                            // so "no_client" looks up table "client". A column made of several
                            // keys is not covered.
                            if (Item.Nom.StartsWith("no_"))
                            {
                                //Attention pas de couverture des colonnes composites.
                                string ColOtherTable = Item.Nom.Replace("no_", "");
                                InfoTable OtherTable = Entities.ReturnObject(ColOtherTable);

                                // Down link: every other table with a column of the same name gets
                                // an up relation toward this view. Only its first matching column
                                // is used, because of the break.
                                if ((curRelParam & TypeViewRelation.NoAreDownLink) == TypeViewRelation.NoAreDownLink)
                                {
                                    foreach (InfoTable RefTable in Entities)
                                    {
                                        if (RefTable.Table != Entity.Table)
                                        {
                                            foreach (DescriptionChamp RefField in RefTable.Champs)
                                            {
                                                if (RefField.Nom == Item.Nom)
                                                {
                                                    DescriptionRelation Relation = new DescriptionRelation();
                                                    // Compteur is shared by all generated relations, so
                                                    // each name "view_dynkey_N" is unique within one
                                                    // call. Sort skips any relation whose name contains
                                                    // "view".
                                                    Relation.Name = "view_dynkey_" + (Compteur++).ToString();
                                                    Relation.ForeignTable = Entity.Table;
                                                    Relation.ForeignIndex = new int[] { Entity.Champs.ReturnPos(Item.Nom) };
                                                    Relation.Index = new int[] { RefTable.Champs.ReturnPos(RefField.Nom) };
                                                    RefTable.RelationMontante.Add(Relation);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Up link needs the named table to exist. If ReturnObject finds
                                // nothing, the view gets no link toward it, but a down link may
                                // still have been added.
                                if ((curRelParam & TypeViewRelation.NoAreUpLink) == TypeViewRelation.NoAreUpLink && (OtherTable != null))
                                {
                                    //Ajout dans la vue
                                    DescriptionRelation RelationVue = new DescriptionRelation();
                                    RelationVue.Name = "view_dynkey_" + (Compteur++).ToString();
                                    RelationVue.ForeignTable = ColOtherTable;
                                    RelationVue.ForeignIndex = new int[] { OtherTable.Champs.ReturnPos(Item.Nom) };
                                    RelationVue.Index = new int[] { Entity.Champs.ReturnPos(Item.Nom) };
                                    Entity.RelationMontante.Add(RelationVue);

                                    //Ajout dans les autres tables
                                    foreach (InfoTable RefTable in Entities)
                                    {
                                        if (RefTable.Table != Entity.Table)
                                        {
                                            foreach (DescriptionChamp RefField in RefTable.Champs)
                                            {
                                                if (RefField.Nom == Item.Nom)
                                                {
                                                    DescriptionRelation Relation = new DescriptionRelation();
                                                    Relation.Name = "view_dynkey_" + (Compteur++).ToString();
                                                    Relation.ForeignTable = Entity.Table;
                                                    Relation.ForeignIndex = new int[] { Entity.Champs.ReturnPos(Item.Nom) };
                                                    Relation.Index = new int[] { RefTable.Champs.ReturnPos(RefField.Nom) };
                                                    RefTable.RelationDescendante.Add(Relation);
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
        }
        /// <summary>
        /// Permet d'avoir une liste au sortie des exceptions de la relation 
        /// </summary>
        /// <param name="FromTable">Position de la table de départ</param>
        /// <param name="ToTable">Position de la table d'arrivée</param>
        private bool IsAnException(int FromTable, int ToTable)
        {
            // Pairs listed here are never used as join steps: a match removes the edge in
            // CheminsDispo and gives it weight int.MaxValue in PoidsEntreTables. The billing and
            // delivery address views can only link to or from "membre". Any link touching
            // "adresses" or "pays" is blocked both ways.
            string SrcTable = this[FromTable].Table.ToLower();
            string DstTable = this[ToTable].Table.ToLower();
            if (
                (SrcTable == "fournisseur" && DstTable == "marque") ||
                (SrcTable == "marque" && DstTable == "fournisseur") ||
                ((SrcTable == "_view_u_adresses_facturation" && DstTable != "membre")) ||
                ((DstTable == "_view_u_adresses_facturation" && SrcTable != "membre")) ||
                (SrcTable == "_view_u_adresses_livraison" && DstTable != "membre") ||
                (DstTable == "_view_u_adresses_livraison" && SrcTable != "membre") ||
                (SrcTable == "adresses" || DstTable == "adresses") ||
                (SrcTable == "cp_param" && DstTable == "critmod") ||
                (SrcTable != "magasin" && DstTable == "_view_etiqmag") ||
                (SrcTable == "ligvte" && DstTable == "facture") ||
                (SrcTable == "pays" || DstTable == "pays")
                )
                return true;
            else
                return false;
        }

        IEnumerable<int> CheminsDispo(int startingNode)
        {
            List<int> ReturnValue = new List<int>();
            foreach (DescriptionRelation DscRel in this[startingNode].RelationMontante)
            {
                // ReturnPos gives a negative value when the foreign table is not in the list, and
                // that value is passed on unchecked.
                int Node = ReturnPos(DscRel.ForeignTable);
                if (!IsAnException(startingNode, Node))
                    ReturnValue.Add(Node);
            }
            return ReturnValue;
        }

        /// <summary>
        /// Permet de pondérer la relation de tables
        /// </summary>
        /// <param name="FromTable">Position de la table de départ</param>
        /// <param name="ToTable">Position de la table d'arrivée</param>
        /// <returns>
        /// Renvois 1 si la relation entre 2 tables est de type <para>relation Primary-Foreign not null</para> en premier choix, 10000 si la relation est de type relation <para>Primary-Foreign null</para>.
        /// </returns>
        private int PoidsEntreTables(int FromTable, int ToTable)
        {

            // The weight makes the path search prefer links whose local key columns are all NOT
            // NULL (weight 1) over nullable ones (weight 10000). With those weights, a path of
            // three non-null links (3) is still cheaper than one nullable link (10000).
            if (IsAnException(FromTable, ToTable))
                return int.MaxValue;

            foreach (DescriptionRelation DscRel in this[FromTable].RelationMontante)
            {
                bool IsNotNull = true;
                int[] NotNulls = DscRel.Index;
                foreach (var NotNull in NotNulls)
                {

                    // Every relation checks its columns for nullability, even ones that do not
                    // point to ToTable. The first relation that does point to ToTable decides the
                    // weight.
                    if (!this[FromTable].Champs[NotNull].NotNull)
                    {
                        IsNotNull = false;
                        break;
                    }
                }

                if (DscRel.ForeignTable == this[ToTable].Table)
                {
                    if (IsNotNull)
                        return 1;
                    else
                        return 10000;
                }
            }
            return int.MaxValue;
        }
        /// <summary>
        /// Retourne le chemin le plus court entre deux tables.
        /// </summary>
        /// <param name="TableSource">Table source</param>
        /// <param name="TableDestination">Table destination</param>
        /// {fr}Retourne le chemin le plus court entre deux tables.{fr}
        /// <returns>
        /// Tableau contenant les tables de jointures à utiliser dans l'ordre
        /// Retourne null si le chemin n'est pas disponible
        /// </returns>
        public InfoTable[] GetShortestPath(string TableSource, string TableDestination)
        {
            // The cache key is the pair of names as given, so the same tables written with
            // different casing get separate entries. A missing path is cached as null, so it is
            // never searched for again.
            ShortestPathKey Key = new ShortestPathKey(TableSource, TableDestination);
            // The whole lookup, including the Dijkstra run, happens under the lock. Calls for
            // different pairs therefore wait on each other.
            lock (_ShortestPathsCache)
            {
                if (_ShortestPathsCache.ContainsKey(Key))
                    return _ShortestPathsCache[Key];

                int Source = ReturnPos(TableSource);
                int Destination = ReturnPos(TableDestination);

                if (Source < 0)
                {
                    throw new ArgumentException("Erreur, la table <{0}> n'existe pas dans le schéma".StringFormat(TableSource));
                }
                if (Destination < 0)
                {
                    throw new ArgumentException("Erreur, la table <{0}> n'existe pas dans le schéma".StringFormat(TableDestination));
                }

                // The same table at both ends gives an empty array, not null. GetShortestLeftJoins
                // then returns just the source name.
                if (Source == Destination)
                    return new InfoTable[0];

                Dijkstra dijkstra = new Dijkstra(this.Count, PoidsEntreTables, CheminsDispo);

                if (!dijkstra.PathExists(Source, Destination))
                {
                    _ShortestPathsCache.Add(Key, null);
                    return null;
                }

                int[] Path = dijkstra.GetMinimumPath(Source, Destination);
                InfoTable[] result = new InfoTable[Path.Length];
                int i = 0;
                foreach (int p in Path)
                    result[i++] = this[p];

                _ShortestPathsCache.Add(Key, result);
                return result;
            }
        }

        /// <summary>
        /// Permet d'obtenir le chemin le plus court entre 2 tables
        /// </summary>
        /// <param name="TableSource">Table départ</param>
        /// <param name="TableDestination">Table arrivée</param>
        /// <returns>Le code SQL renvoyé, si rien n'est trouvé, alors on renvoie ""</returns>
        public string GetShortestLeftJoins(string TableSource, string TableDestination)
        {
            InfoTable[] Path = GetShortestPath(TableSource, TableDestination);
            if (Path == null)
                return "";

            StringBuilder Query = new StringBuilder();

            // Each step joins on the primary key columns of the table being joined. USING needs
            // those columns to have the same names in the earlier tables. A table with no primary
            // key columns gives "USING () ".
            Query.Append(TableSource);
            for (int i = 0; i < Path.Length; i++)
            {
                Query.Append(" LEFT JOIN ");
                Query.Append(Path[i].Table);
                Query.Append(" USING (");
                StringBuilder IdxColumn = new StringBuilder();
                foreach (int idx in Path[i].ClePrimaire.Index)
                {
                    if (IdxColumn.Length > 0)
                        IdxColumn.Append(", ");
                    IdxColumn.Append(Path[i].Champs[idx].Nom);
                }

                if (IdxColumn.Length > 0)
                    Query.Append(IdxColumn);

                Query.Append(") ");
            }

            return Query.ToString();
        }

        /// <summary>
        /// classe de tri
        /// </summary>
        private class Trie : IComparer
        {
            Dictionary<string, int> _DicTable = new Dictionary<string, int>();

            public Trie(List<string> ListTable)
            {
                int i = 0;
                foreach (string tab in ListTable)
                {
                    _DicTable.Add(tab, i);
                    i++;
                }
            }
            public int Compare(InfoTable x, InfoTable y)
            {
                int CompareX = _DicTable.Count;
                int CompareY = _DicTable.Count;
                // Tables whose names start with '_', and tables not in the list such as views,
                // sort after every table in the list, because they get the list size.
                if (x.Table[0] != '_' && _DicTable.ContainsKey(x.Table))
                    CompareX = _DicTable[x.Table];

                if (y.Table[0] != '_' && _DicTable.ContainsKey(y.Table))
                    CompareY = _DicTable[y.Table];

                return CompareX.CompareTo(CompareY);
            }

            #region IComparer Members


            public int Compare(object x, object y)
            {
                return Compare((InfoTable)x, (InfoTable)y);
            }

            #endregion
        }

        [Flags]
        private enum TypeViewRelation
        {
            NoAreUpLink = 1,
            NoAreDownLink = 2
        }

        /// <summary>
        /// Dependency sort: a pass keeps a non-view table once every table it points to, apart from
        /// '_' tables, itself and view links, is already in Shortlist. Tables still waiting go to
        /// the next pass. Views never enter Shortlist, so they are left out of the loop and end up
        /// at the back, whatever their name.
        /// </summary>
        public override void Sort()
        {
            // L'algorithme qui suit permet le tri des vues en fonctions des dépendances entre les vues
            List<string> Shortlist = new List<string>();
            InfoTables Full = this;
            int Arrivee = 0;
            int i = 0;

            while (Full.Count != 0)
            {
                InfoTables Loop = new InfoTables();
                foreach (InfoTable val in Full)
                {
                    if (val.TypeTable != TypeTable.View)
                    {
                        int TestRes = 0;
                        foreach (DescriptionRelation dsc in val.RelationMontante)
                        {
                            if (dsc.ForeignTable[0] != '_' && (dsc.ForeignTable != val.Table) && dsc.Name.IndexOf("view") < 0)
                            {
                                // When a pass keeps exactly as many tables as the one before,
                                // nothing moved forward. Nullable links are then ignored so the
                                // cycle can break. A cycle made only of NOT NULL links would keep
                                // the loop going.
                                if ((i != Full.Count) || val.Champs[dsc.Index[0]].NotNull)
                                {
                                    TestRes = Shortlist.IndexOf(dsc.ForeignTable);
                                    if (TestRes < 0)
                                    {
                                        Loop.Add(val);
                                        break;
                                    }
                                }
                            }
                        }
                        // TestRes is still 0 when the table has no blocking link, so a table with
                        // no up relations is accepted straight away.
                        if (TestRes >= 0)
                            Shortlist.Add(val.Table);
                    }
                }
                Full = Loop;
                i = Arrivee;
                Arrivee = Full.Count;
            }

            base.Sort(new Trie(Shortlist));
        }

        /// <summary>
        /// Handle for caching shortest path's results
        /// </summary>
        [NonSerialized, System.Xml.Serialization.XmlIgnore]
        private Dictionary<ShortestPathKey, InfoTable[]> _ShortestPathsCache = new Dictionary<ShortestPathKey, InfoTable[]>();
        private struct ShortestPathKey
        {
            public string Source, Destination;

            public ShortestPathKey(string Source, string Destination)
            {
                this.Source = Source;
                this.Destination = Destination;
            }
        }

        /// <summary>
        /// Tronque la chaine de caractère si elle est trop longue
        /// </summary>
        /// <param name="txt">Texte à tronquer</param>
        /// <param name="table">Nom de la table</param>
        /// <param name="field">Nom du champ</param>
        /// <param name="glyph">Texte à afficher lorsque la chaîne est tronquée (Par défaut &hellip;)</param>
        /// <returns>(string) La chaine tronquée</returns>
        public string TruncField(string txt, string table, string field, char glyph = (char)0x2026)
        {
            InfoTable ti = ReturnObject(table);
            if (ti != null)
            {
                DescriptionChamp f = ti.Champs.ReturnObject(field);
                if (f != null)
                {
                    // An unknown table or field throws here. TailleTextField returns 0 in that
                    // case instead.
                    return FormatString.Trunc(txt, (int)f.Taille, glyph);
                }
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Retourne la taille du champ (0 si aucun)
        /// </summary>
        /// <param name="table">Nom de la table</param>
        /// <param name="field">Nom du champ</param>
        /// <returns>(int) la taille du champs</returns>
        public int TailleTextField(string table, string field)
        {
            InfoTable ti = ReturnObject(table);
            if (ti != null)
            {
                DescriptionChamp f = ti.Champs.ReturnObject(field);
                if (f != null)
                {
                    return (int)f.Taille;
                }
            }
            return 0;
        }

        /// <summary>
        /// Retourne la taille du champ (0 si aucun)
        /// </summary>
        /// <param name="tableField">Format : {table}.{field}</param>
        /// <returns>(int) la taille du champs</returns>
        public int TailleTextField(string tableField)
        {
            var split = tableField.Split('.');
            // Anything other than exactly one dot, as in "schema.table.field", is rejected.
            if (split.Length != 2)
                throw new ArgumentException();
            return TailleTextField(split[0], split[1]);
        }

        /// <summary>
        /// Liste des erreurs trouvées dans le schema.
        /// </summary>
        public string[] SanityChecks = new string[0];
    }
    public class OpPrix
    {
        static public int Flag(string No_Magasin, string No_SoldeEntete)
        {
            int valeur = 0;
            // "%nil%" marks an absent value. A missing store adds 256 and a present header adds 1,
            // so with both the result is 257.
            if (No_Magasin == "%nil%")
                valeur += 256;
            if (No_SoldeEntete != "%nil%")
                valeur += 1;

            return valeur;
        }
    }

    public class ParameCaisse : SerializableXml<ParameCaisse>
    {
        public DateTime DateDeb;
        public DateTime DateFin;
        public List<string> ListMagasin;
        public int CaisseDeb;
        public int CaisseFin;
        public bool AllCaisse;
        public bool NegatifOk;
        public List<int> ListMagasinTra;
        public TOptionAuto OptionAuto;
        public string No_SousFamille;
        [Obsolete()]
        public bool Retour;
        public bool Cloture;

        public enum TOptionAuto
        {
            [Description("Ne pas corriger les erreurs de stock")]
            Aucun = 0,
            [Description("Corriger en effectuant des transferts")]
            Transfert = 1,
            [Description("Corriger en effectuant des correction de stock")]
            Ajustement = 2,
            [Description("Corriger en effectuant des transferts puis des corrections de stock")]
            TraAju = 3,
            TransfertEtAjustement = TraAju,
            // Names of the sales-correction panel (Ventes): off, correction without transfers, with transfers.
            Off = Aucun,
            RIEN = Aucun,
            ModifierSeul = Ajustement,
            Valider = Transfert,
            // Default of the statistics and utilities window (031 UtilitairesNF525): full correction.
            REEDITEZ = TraAju,
        }
    }

    public class CodageCodeBar
    {
        public const string BaliseId = "<id>";
        public const string BaliseKey = "<key>";
        public const string BaliseKeySecurite = "<skey>";
        /// <summary>
        /// Layout: two-digit prefix, then the id tag, six placeholder characters, then the key tag.
        /// The prefix tells the kinds apart (29 card, 28 voucher, 00 article, 20 gencod, 27 gift
        /// card).
        /// </summary>
        public const string Carte = "29" + BaliseId + "______" + BaliseKey;
        public const string Bon = "28" + BaliseId + "______" + BaliseKey;
        public const string Article = "00" + BaliseId + "______" + BaliseKey;
        public const string Gencod = "20" + BaliseId + "______" + BaliseKey;
        public const string CarteCardeaux = "27" + BaliseId + "______" + BaliseKey;
    }
}
