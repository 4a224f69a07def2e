/*
 * Holds the settings for one sheet of labels and builds the filter that selects which rows get
 * printed. Each Construct method sets the label, the sheet kind and the quantity expression. It
 * then creates a UserFilterComponent, lets AlterFilter register the extraction categories for that
 * kind, sets the FROM clause, and applies the caller's XML filter and any Include restrictions. It
 * finally stores the result in XMLFilter. CreatePlanche hands the whole configuration to
 * PlancheEtiquettes. QtyString holds SQL text giving the number of copies per row, and
 * MainSQLTable and AlterFilter both depend on TypeGeneration and TypeMvt.
 */
using Filters;
using Filters.Extractor;
using LoadResources;
using ralrifen_GestionStock.Metier.Mouvement;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Etiquette;

namespace EditionsSpec.Etiquettes
{
    public class ConfigurationPlanche : SerializableXml<ConfigurationPlanche>
    {
        /// <summary>
        /// Maps the sheet kind to the label kind: Mailing shares Client, and BL and Solde share
        /// Article. Any other TypeGeneration value throws NotSupportedException, so a new sheet
        /// kind needs a case here.
        /// </summary>
        public TypeEtiquette TypeEtiquette 
        {
            get
            {
                switch(TypeGeneration)
                {
                    case PlancheEtiquettes.TypePlanche.Client: return TypeEtiquette.Client;
                    case PlancheEtiquettes.TypePlanche.Mailing: return TypeEtiquette.Client;
                    case PlancheEtiquettes.TypePlanche.Article: return TypeEtiquette.Article;
                    case PlancheEtiquettes.TypePlanche.BL: return TypeEtiquette.Article;
                    case PlancheEtiquettes.TypePlanche.Zone: return TypeEtiquette.Zone;
                    case PlancheEtiquettes.TypePlanche.MagasinQRCode: return TypeEtiquette.MagasinQRCode;
                    case PlancheEtiquettes.TypePlanche.TicketQRCode: return TypeEtiquette.TicketQRCode;
                    case PlancheEtiquettes.TypePlanche.Solde: return TypeEtiquette.Article;
                    default: throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Set by every Construct method from its etiquette argument.
        /// </summary>
        public Etiquette Etiquette;
        /// <summary>
        /// Default sort is store, then model, then size.
        /// </summary>
        public SortEtiquettesStock[] SortingStock = new SortEtiquettesStock[] { SortEtiquettesStock.Magasin, SortEtiquettesStock.Modele, SortEtiquettesStock.Taille };
        /// <summary>
        /// Empty by default, so no sort key is used to insert separator labels unless one is
        /// configured.
        /// </summary>
        public SortEtiquettesStock[] EtiquettesIntercalairesStock = new SortEtiquettesStock[] { };
        public int DecalageColumn;
        public int DecalageLine;
        /// <summary>
        /// SQL expression for the copy count of each row; the default is a quoted literal. The
        /// Construct methods replace it with the unquoted "1" or with a column or subquery
        /// expression.
        /// </summary>
        public string QtyString = "'1'";
        /// <summary>
        /// Starts at 1 and is only overwritten by ConstructPlancheSoldes with its nbDemarque
        /// argument.
        /// </summary>
        public int NoDemarque = 1;
        /// <summary>
        /// Stays empty until a Construct method copies the finished filter component's XMLFilter
        /// into it.
        /// </summary>
        public string XMLFilter = "";
        public SortEtiquettesClient SortingClient;
        public PlancheEtiquettes.TypePlanche TypeGeneration;
        public MetierMvt.TypeRealMvt TypeMvt;
        public PlancheEtiquettesOptions CalculOptions;
        public bool Vitrine;

        /// <summary>
        /// Builds an extraction category whose Id is "custom_no_" plus filterName, mapping field
        /// "*" to the no_ column of table fichier. Its query selects that column twice. Example:
        /// ("article", "article") gives Id "custom_no_article" and "SELECT no_article, no_article
        /// FROM article", which is the category the Construct methods later narrow with Include.
        /// fichier is concatenated straight into the SQL, so it must be a table or view name that
        /// has a no_ column.
        /// </summary>
        private static ExtractCategory GetCustomNoExtraction(string filterName, string fichier)
        {
            var infosCategory = new ExtractCategoryInfos()
            {
                bNeedCache = false,
                ConcernedFields = new ExtractFieldInfos[] { new ExtractFieldInfos("*", "no_" + fichier) },
                Id = "custom_no_" + filterName,
                RetrieveDataSqlQuery = "SELECT no_" + fichier + ", no_" + fichier + " FROM " + fichier
            };

            return new ExtractCategory(infosCategory);
        }

        /// <summary>
        /// Follows the current TypeGeneration and TypeMvt, so it changes as soon as a Construct
        /// method resets them.
        /// </summary>
        public string MainSQLTable
        {
            get
            {
                return GetMainSQLTableFor(TypeGeneration, TypeMvt);
            }
        }

        /// <summary>
        /// Returns the table whose no_ column identifies one label row for the given sheet kind.
        /// Only BL also looks at the move type. Kinds outside the listed cases throw
        /// NotSupportedException.
        /// </summary>
        public static string GetMainSQLTableFor(PlancheEtiquettes.TypePlanche typePlanche, MetierMvt.TypeRealMvt typeMvt)
        {
            switch (typePlanche)
            {
                case PlancheEtiquettes.TypePlanche.Article:
                case PlancheEtiquettes.TypePlanche.Solde:
                    return "article";

                case PlancheEtiquettes.TypePlanche.Client:
                case PlancheEtiquettes.TypePlanche.Mailing:
                    return "membre";

                case PlancheEtiquettes.TypePlanche.BL:
                    // Example: ENTREE_TRANSFERT gives "ligmvt" and ENTREE_CDE_FOURNISSEUR gives
                    // "ligcde". Every other move type, including Commande, falls to "mvtlig".
                    switch(typeMvt)
                    {
                        case MetierMvt.TypeRealMvt.ENTREE:
                        case MetierMvt.TypeRealMvt.ENTREE_TRANSFERT:
                        case MetierMvt.TypeRealMvt.ENTREE_RETOUR_MARCHANDISE:
                        case MetierMvt.TypeRealMvt.ENTREE_RETOUR_RESERVATION:
                            return "ligmvt";
                        case MetierMvt.TypeRealMvt.ENTREE_CDE_FOURNISSEUR:
                            return "ligcde";
                        default:
                            return "mvtlig";
                    }

                // The three remaining kinds read from views, not base tables.
                case PlancheEtiquettes.TypePlanche.Zone:
                    return "_view_codezone";

                case PlancheEtiquettes.TypePlanche.MagasinQRCode:
                    return "_view_magasinqrcode";

                case PlancheEtiquettes.TypePlanche.TicketQRCode:
                    return "_view_ticketqrcode";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Passes this instance itself, so later changes to its fields are visible through the
        /// returned sheet.
        /// </summary>
        public PlancheEtiquettes CreatePlanche(ContexteMetier ctx)
        {
            return new PlancheEtiquettes(ctx, this);
        }

        /// <summary>
        /// Uses the current fields, so TypeGeneration and TypeMvt must be set before this call.
        /// Each Construct method assigns them first for that reason.
        /// </summary>
        public void AlterFilter(FilterComponent fc)
        {
            AlterFilter(fc, TypeGeneration, TypeMvt);
        }

        /// <summary>
        /// Always registers "custom_no_main" on the main table first. Article and Solde add
        /// "custom_no_article". BL also adds "custom_no_bon" and "custom_no_ligne" for the move's
        /// tables and points "collection" at the bon table. Client, Mailing, Zone and the QR code
        /// kinds get only the main category. Example: BL with ENTREE_CDE_FOURNISSEUR gives main on
        /// ligcde, article, bon on entcde, ligne on ligcde, and collection on entcde.
        /// </summary>
        public static void AlterFilter(FilterComponent fc, PlancheEtiquettes.TypePlanche typePlanche, MetierMvt.TypeRealMvt typeMvt)
        {
            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("main", GetMainSQLTableFor(typePlanche, typeMvt)) });
            switch (typePlanche)
            {
                case PlancheEtiquettes.TypePlanche.Article:
                case PlancheEtiquettes.TypePlanche.Solde:
                    fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("article", "article") });
                    break;

                case PlancheEtiquettes.TypePlanche.Client:
                case PlancheEtiquettes.TypePlanche.Mailing:
                    break;

                case PlancheEtiquettes.TypePlanche.BL:
                    fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("article", "article") });
                    switch (typeMvt)
                    {
                        case MetierMvt.TypeRealMvt.ENTREE:
                        case MetierMvt.TypeRealMvt.ENTREE_TRANSFERT:
                        case MetierMvt.TypeRealMvt.ENTREE_RETOUR_MARCHANDISE:
                        case MetierMvt.TypeRealMvt.ENTREE_RETOUR_RESERVATION:
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("bon", "entmvt") });
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("ligne", "ligmvt") });
                            // Names the table the "collection" category must use, matching the bon
                            // table registered just above.
                            fc.PreciseTableToUse("collection", "entmvt");
                            break;
                        case MetierMvt.TypeRealMvt.ENTREE_CDE_FOURNISSEUR:
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("bon", "entcde") });
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("ligne", "ligcde") });
                            fc.PreciseTableToUse("collection", "entcde");
                            break;
                        default:
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("bon", "mvtmagasin") });
                            fc.AddPossibleExtraction(new[] { GetCustomNoExtraction("ligne", "mvtlig") });
                            fc.PreciseTableToUse("collection", "mvtmagasin");
                            break;
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Gives the translated display name of the sheet kind. BL inserts the description of
        /// TypeMvt, and Zone and the QR code kinds fall to the generic "Etiquette".
        /// </summary>
        public override string ToString()
        {
            switch(TypeGeneration)
            {
                case PlancheEtiquettes.TypePlanche.Article:
                    return LoadPack.Translate("Etiquettes articles");

                case PlancheEtiquettes.TypePlanche.Client:
                    return LoadPack.Translate("Etiquettes clients");

                case PlancheEtiquettes.TypePlanche.Mailing:
                    return LoadPack.Translate("Etiquettes mailing");

                case PlancheEtiquettes.TypePlanche.Solde:
                    return LoadPack.Translate("Etiquettes de soldes");

                case PlancheEtiquettes.TypePlanche.BL:
                    return LoadPack.StringFormat("Etiquettes de {0}", EnumDescription.ReturnDescription(TypeMvt));

                default:
                    return LoadPack.Translate("Etiquette");
            }
        }

        /// <summary>
        /// Builds a mailing sheet. The filter always ends up restricted to the single mailing
        /// noMailing, and optionally to a list of clients. The copy count defaults to "1" when
        /// qtyString is null.
        /// </summary>
        public void ConstructPlancheMailing(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, string noMailing, IEnumerable<string> membres = null, string xmlFilterClient = null, string qtyString = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Mailing;
            QtyString = (qtyString == null) ? "1" : qtyString;

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            // Sets the tables the filter query runs over, here members joined with mailings.
            fc.FilterQuery("FROM membre, mailing");
            // A caller's XML filter replaces the filter built so far, and the Include restrictions
            // below are applied on top of it.
            if (xmlFilterClient != null)
                fc.XMLFilter = xmlFilterClient;

            // ExcludeAll followed by Include keeps only the listed clients. An empty but non-null
            // sequence therefore excludes every client, while null leaves the client filter
            // untouched.
            if(membres != null)
            {
                fc.ExcludeAll("Client");
                foreach (var membre in membres)
                    fc.Include("Client", membre);
            }

            // Done unconditionally, so a caller filter naming other mailings is overridden here.
            fc.ExcludeAll("Mailing");
            fc.Include("Mailing", noMailing);

            // Captured last, after all restrictions, so the stored filter reflects every Include
            // above.
            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Same steps as the mailing sheet but over the member table only, with no mailing
        /// restriction.
        /// </summary>
        public void ConstructPlancheClient(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> membres = null, string xmlFilterClient = null, string qtyString = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Client;
            QtyString = (qtyString == null) ? "1" : qtyString;

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM membre");
            if (xmlFilterClient != null)
                fc.XMLFilter = xmlFilterClient;

            if (membres != null)
            {
                fc.ExcludeAll("Client");
                foreach (var membre in membres)
                    fc.Include("Client", membre);
            }

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Zone sheets always print one copy per row; no quantity argument exists. The zone list
        /// narrows the "Zone" category.
        /// </summary>
        public void ConstructPlancheZone(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> NoCodeZone = null, string xmlFilterZone = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Zone;
            QtyString = "1";

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM _view_codezone");
            if (xmlFilterZone != null)
                fc.XMLFilter = xmlFilterZone;

            if (NoCodeZone != null)
            {
                fc.ExcludeAll("Zone");
                foreach (var no_codezone in NoCodeZone)
                    fc.Include("Zone", no_codezone);
            }

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Restricts through the "magasinqrcode" category rather than "Zone", although the
        /// parameter names match the zone sheet.
        /// </summary>
        public void ConstructPlancheMagasinQRCode(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> NoCodeZone = null, string xmlFilterZone = null, string qtyString = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.MagasinQRCode;
            QtyString = (qtyString == null) ? "1" : qtyString;

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM _view_magasinqrcode");
            if (xmlFilterZone != null)
                fc.XMLFilter = xmlFilterZone;

            if (NoCodeZone != null)
            {
                fc.ExcludeAll("magasinqrcode");
                foreach (var no_codezone in NoCodeZone)
                    fc.Include("magasinqrcode", no_codezone);
            }

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Same pattern as the store QR sheet, over the ticket view and the "ticketqrcode"
        /// category.
        /// </summary>
        public void ConstructPlancheTicketQRCode(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> NoCodeZone = null, string xmlFilterZone = null, string qtyString = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.TicketQRCode;
            QtyString = (qtyString == null) ? "1" : qtyString;

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM _view_ticketqrcode");
            if (xmlFilterZone != null)
                fc.XMLFilter = xmlFilterZone;

            if (NoCodeZone != null)
            {
                fc.ExcludeAll("ticketqrcode");
                foreach (var no_codezone in NoCodeZone)
                    fc.Include("ticketqrcode", no_codezone);
            }

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Builds an article sheet. Without qtyString the copy count is the article's stock, read
        /// through a subquery aliased ___art and correlated on article.no_article from the main
        /// query.
        /// </summary>
        public void ConstructPlancheArticle(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> articles = null, string xmlFilterArticle = null, string qtyString = null, string restrictToEtiquette = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Article;
            QtyString = qtyString;
            if (QtyString == null)
                QtyString = "(SELECT ___art.stock FROM article AS ___art WHERE ___art.no_article = article.no_article)";

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM article, critmod, modele, sous_famille, marque, magasin");
            if (xmlFilterArticle != null)
                fc.XMLFilter = xmlFilterArticle;

            if (articles != null)
            {
                // Narrows the "custom_no_article" category that AlterFilter registered for Article
                // sheets.
                fc.ExcludeAll("custom_no_article");
                foreach (var article in articles)
                    fc.Include("custom_no_article", article);
            }

            // Keeps only rows whose "Etiquettes" category value equals restrictToEtiquette.
            if (restrictToEtiquette != null)
            {
                fc.ExcludeAll("Etiquettes");
                fc.Include("Etiquettes", restrictToEtiquette);
            }

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Builds an article sheet from sales lines. QtyString is first set from the argument and
        /// then always replaced with ABS(detvte.qt_vte), which makes the copy count positive
        /// whatever the sign of qt_vte.
        /// </summary>
        public void ConstructPlancheRetourMarchandise(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, IEnumerable<string> articles = null, string xmlFilterArticle = null, string qtyString = null, string restrictToEtiquette = null)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Article;
            QtyString = qtyString;
            QtyString = "ABS(detvte.qt_vte)";

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            // detvte comes first in the FROM list because the quantity expression reads from it.
            fc.FilterQuery("FROM detvte, article, critmod, modele, sous_famille, marque, magasin");
            if (xmlFilterArticle != null)
                fc.XMLFilter = xmlFilterArticle;

            if (articles != null)
            {
                fc.ExcludeAll("custom_no_article");
                foreach (var article in articles)
                    fc.Include("custom_no_article", article);
            }


            // Always keeps only rows whose "VteRetour" category matches "true".
            fc.ExcludeAll("VteRetour");
            fc.Include("VteRetour", "true");
            if (restrictToEtiquette != null)
            {
                fc.ExcludeAll("Etiquettes");
                fc.Include("Etiquettes", restrictToEtiquette);
            }
            

            XMLFilter = fc.XMLFilter;
        }

        /// <summary>
        /// Builds a sale-price sheet for one store sale header, no_soldemagasin. The quantity is
        /// settled only at the end: Vitrine forces one copy, otherwise a null qtyString becomes the
        /// stock subquery.
        /// </summary>
        public void ConstructPlancheSoldes(ProgressTraitment constructProgress, IParamsValues userParams, ISqlConnectionsPool sqlPool, Etiquette etiquette, string no_soldemagasin, int nbDemarque, IEnumerable<string> articles = null, string xmlFilterArticle = null, string qtyString = null, string restrictToEtiquette = null, bool Vitrine = false)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.Solde;
            NoDemarque = nbDemarque;
            QtyString = qtyString;

            UserFilterComponent fc = new UserFilterComponent(sqlPool, userParams);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            fc.FilterQuery("FROM soldemagasin, article, critmod, modele, sous_famille, marque, magasin");
            if (xmlFilterArticle != null)
                fc.XMLFilter = xmlFilterArticle;

            if (articles != null)
            {
                fc.ExcludeAll("custom_no_article");
                foreach (var article in articles)
                    fc.Include("custom_no_article", article);
            }


            // Done unconditionally, so the sheet never mixes several sale headers.
            fc.ExcludeAll("soldeentete");
            fc.Include("soldeentete", no_soldemagasin);

            if (restrictToEtiquette != null)
            {
                fc.ExcludeAll("Etiquettes");
                fc.Include("Etiquettes", restrictToEtiquette);
            }

            XMLFilter = fc.XMLFilter;
            // The parameter has the same name as the field, so this. is required to store it.
            this.Vitrine = Vitrine;
            if(Vitrine)
            {
                QtyString = "1";
            }
            else if (QtyString == null)
            {
                // Correlates on soldeprix.no_article instead of article.no_article, as used by the
                // Solde sheet kind.
                QtyString = "(SELECT ___art.stock FROM article AS ___art WHERE ___art.no_article = soldeprix.no_article)";
            }
        }

        /// <summary>
        /// Chooses the default copy-count expression for a move type, using the line's metriqueqte
        /// through SDIV. For orders the base quantity is ordered minus delivered minus cancelled.
        /// Example: qt_cde 10, qt_liv 4, qt_ann 1 gives 5 before SDIV. Returns use the article's
        /// current stock instead.
        /// </summary>
        public static string GetQtyStringFor(MetierMvt.TypeRealMvt typeMvt)
        {
            switch (typeMvt)
            {
                case MetierMvt.TypeRealMvt.ENTREE:
                case MetierMvt.TypeRealMvt.ENTREE_TRANSFERT:
                    return "SDIV(detmvt.qt_liv, detmvt.metriqueqte)";
                case MetierMvt.TypeRealMvt.ENTREE_CDE_FOURNISSEUR:
                case MetierMvt.TypeRealMvt.Commande:
                    // Commande is listed here even though GetMainSQLTableFor sends it to the
                    // default "mvtlig" branch.
                    return "SDIV((detcde.qt_cde - detcde.qt_liv - detcde.qt_ann), detcde.metriqueqte)";
                case MetierMvt.TypeRealMvt.ENTREE_RETOUR_MARCHANDISE:
                case MetierMvt.TypeRealMvt.ENTREE_RETOUR_RESERVATION:
                    return "(SELECT ___art.stock FROM article AS ___art WHERE ___art.no_article = article.no_article)";
                default:
                    return "SDIV(mvtdet.qt_cde, mvtdet.metriqueqte)";
            }
        }

        /// <summary>
        /// Builds a BL sheet for a stock move or order. TypeMvt is set before AlterFilter so the
        /// right bon, ligne and collection tables are registered. The quantity is settled before
        /// the filter: Vitrine forces "1", otherwise a null qtyString takes
        /// GetQtyStringFor(typeMvt).
        /// </summary>
        public void ConstructPlancheMvt(ContexteMetier ctx, Etiquette etiquette, MetierMvt.TypeRealMvt typeMvt, IEnumerable<string> bons = null, IEnumerable<string> lignes = null, IEnumerable<string> articles = null, string xmlFilterBons = null, string qtyString = null, string restrictToEtiquette = null, List<string> activateWithSolde = null, bool Vitrine = false)
        {
            Etiquette = etiquette;
            TypeGeneration = PlancheEtiquettes.TypePlanche.BL;
            TypeMvt = typeMvt;
            QtyString = qtyString;

            this.Vitrine = Vitrine;
            if(this.Vitrine)
            {
                QtyString = "1";
            }
            else if (QtyString == null)
            {
                QtyString = GetQtyStringFor(typeMvt);
            }

            // Built from the business context rather than a connection pool and parameter set,
            // unlike the other Construct methods.
            UserFilterComponent fc = new UserFilterComponent(ctx);
            fc.AddBuiltinCategories();
            AlterFilter(fc);
            // Lists the tables of every move kind, so the same FROM clause serves whichever tables
            // AlterFilter chose.
            fc.FilterQuery("FROM detcde, ligcde, entcde, detmvt, ligmvt, entmvt, mvtmagasin, mvtlig, mvtdet, article, critmod, modele, sous_famille, marque, magasin");
            if (xmlFilterBons != null)
                fc.XMLFilter = xmlFilterBons;

            if (articles != null)
            {
                fc.ExcludeAll("custom_no_article");
                foreach (var article in articles)
                    fc.Include("custom_no_article", article);
            }

            if (bons != null)
            {
                // Narrows the "custom_no_bon" category, whose table depends on typeMvt.
                fc.ExcludeAll("custom_no_bon");
                foreach (var bon in bons)
                    fc.Include("custom_no_bon", bon);
            }

            if (lignes != null)
            {
                fc.ExcludeAll("custom_no_ligne");
                foreach (var ligne in lignes)
                    fc.Include("custom_no_ligne", ligne);
            }

            if (restrictToEtiquette != null)
            {
                fc.ExcludeAll("Etiquettes");
                fc.Include("Etiquettes", restrictToEtiquette);
            }

            // When given, keeps only the listed sale headers. An empty list excludes them all,
            // while null leaves that category alone.
            if (activateWithSolde != null)
            {
                fc.ExcludeAll("soldeentete");
                foreach (string no_soldemagasin in activateWithSolde)
                    fc.Include("soldeentete", no_soldemagasin);
            }

            // Stored after every restriction so the saved filter is complete.
            XMLFilter = fc.XMLFilter;
        }
    }
}
