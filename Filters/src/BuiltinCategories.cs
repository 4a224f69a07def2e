/*
 * Builds the default list and date categories that every filter component starts with. Each
 * category is tied to the table.column pairs that can carry it, and a list category also gets the
 * query that reads its keys and labels. Create() returns new instances on each call, so components
 * do not share category objects through it. QuarantineTables names the tables whose rows
 * FilterComponent.SQLFilter tests through a quarantaine column.
 */
using Filters.Extractor;

namespace Filters
{
    /// <summary>
    /// Les catégories que tout composant de filtre connaît : ce que l'utilisateur peut filtrer et les
    /// colonnes qui le portent, par ordre de préférence.
    /// </summary>
    internal static class BuiltinCategories
    {
        /// <summary>
        /// Shorthand for Create with the list kind, taking the columns as trailing arguments.
        /// </summary>
        static ExtractCategory Liste(string Id, string Libelle, string Query, params string[] TablesChamps)
        {
            return Create(Id, Libelle, ExtractCategoryKind.Liste, Query, TablesChamps);
        }

        static ExtractCategory Create(string Id, string Libelle, ExtractCategoryKind Kind, string Query, string[] TablesChamps)
        {
            // Each entry must read table.column: the first dot-separated part becomes the table
            // and the second the field, so magasin.no_magasin gives table magasin and field
            // no_magasin; an entry with no dot makes tc[1] throw.
            ExtractFieldInfos[] fields = new ExtractFieldInfos[TablesChamps.Length];
            for (int i = 0; i < TablesChamps.Length; i++)
            {
                string[] tc = TablesChamps[i].Split('.');
                fields[i] = new ExtractFieldInfos(tc[0], tc[1]);
            }
            // bNeedCache follows the query, so categories with no label query, such as Article and
            // Caisse, are marked as not needing a cache.
            return new ExtractCategory(new ExtractCategoryInfos { Id = Id, Libelle = Libelle, Kind = Kind, RetrieveDataSqlQuery = Query, ConcernedFields = fields, bNeedCache = Query != null });
        }

        /// <summary>
        /// Tables dont les lignes peuvent être en quarantaine (colonne quarantaine).
        /// </summary>
        public static readonly string[] QuarantineTables = { "modele", "critmod", "article", "detvte", "soldeentete", "soldemagasin", "soldeprix" };

        public static ExtractCategory[] Create()
        {
            // Every date category maps to one column and has an Id starting with Date., the prefix
            // FilterComponent.CreateFilter also tests. List categories map to every table that
            // holds the same key; no_magasin, for example, appears in eight tables.
            return new ExtractCategory[]
            {
                Liste("Magasin", "Magasins", "SELECT no_magasin, nom FROM magasin ORDER BY nom",
                    "magasin.no_magasin", "entvte.no_magasin", "mvtmagasin.no_magasin", "entmvt.no_magasin", "entcde.no_magasin", "soldemagasin.no_magasin", "lotplanmagasin.no_magasin", "cartemagasin.no_magasin"),
                Liste("Client", "Clients", "SELECT no_membre, nom FROM membre ORDER BY nom", "membre.no_membre", "entvte.no_membre", "carte.no_membre", "mailingmembre.no_membre"),
                Liste("Mailing", "Mailings", "SELECT no_mailing, libelle FROM mailing ORDER BY libelle", "mailing.no_mailing", "mailingmembre.no_mailing"),
                Liste("Modele", "Modèles", "SELECT no_modele, code_modele FROM modele ORDER BY code_modele", "modele.no_modele", "critmod.no_modele", "detvte.no_modele", "article.no_modele"),
                Liste("Article", "Articles", null, "article.no_article", "detvte.no_article", "ligmvt.no_article", "ligcde.no_article", "mvtlig.no_article"),
                Liste("Collection", "Collections", "SELECT no_collection, libelle FROM collection ORDER BY libelle", "collection.no_collection", "critmod.no_collection", "entmvt.no_collection", "entcde.no_collection", "mvtmagasin.no_collection"),
                Liste("Etiquettes", "Etiquettes", "SELECT no_etiquette, libelle FROM etiquette ORDER BY libelle", "modele.no_etiquette"),
                Liste("RFS", "Rayons / familles", "SELECT no_rfs, libelle FROM rfs ORDER BY libelle", "rfs.no_rfs", "modele.no_rfs"),
                Liste("Caisse", "Caisses", null, "entvte.caisse"),
                Create("Date.Vte", "Date de vente", ExtractCategoryKind.Date, null, new[] { "entvte.date_vte" }),
                Create("Date.EntMvt", "Date du bon", ExtractCategoryKind.Date, null, new[] { "entmvt.date_ent" }),
                Create("Date.EntCde", "Date de la commande", ExtractCategoryKind.Date, null, new[] { "entcde.date_ent" }),
                Create("Date.MvtMagasin", "Date du mouvement", ExtractCategoryKind.Date, null, new[] { "mvtmagasin.datevaleur" }),
                Create("Date.SoldeDeb", "Début des soldes", ExtractCategoryKind.Date, null, new[] { "soldeentete.date_debut" }),
                Create("Date.SoldeFin", "Fin des soldes", ExtractCategoryKind.Date, null, new[] { "soldeentete.date_fin" }),
            };
        }
    }
}
