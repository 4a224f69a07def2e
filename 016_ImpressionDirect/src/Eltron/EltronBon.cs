/*
 * Prints product labels for stock documents by writing printer command text to a port opened
 * through Open. Print passes its options to _Print, which checks and opens the port, then either
 * uses label rows already loaded into the options or calls LoadData. LoadData builds one of two
 * SQL queries, for a list of articles or for document lines, and turns each row into an
 * InfoEtiquetteEltron through _ReadInfoModele. _PrintInfoModele then sends each item to a layout
 * method chosen by its label type and returns the pause to wait before the next label. _Print sets
 * _NumberFormatInfo and _FError at the start of each job, and FormatPV and _ForceEuro depend on
 * them, so the layout methods only work inside a _Print call.
 */
using EditionsSpec.Etiquettes;
using Filters;
using logger;
using static ImpressionDirect.ParamIDirect;
using piu_GestionStock.Metier.Mouvement;
using Port;
using RepClient;
using DalvaFen;
using DalvaFen.API;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using VReport;

namespace ImpressionDirect.Eltron
{
    public class EltronBon : ImpressionDirect.CodePos, IEditPort
    {
        /// <summary>
        /// Per-job copy of the current culture's number format with the group separator removed;
        /// FormatPV formats prices with it, so 1234.5 prints as "1234.50" rather than "1,234.50"
        /// (the decimal mark still follows the culture). It stays null until the first _Print.
        /// </summary>
        protected NumberFormatInfo _NumberFormatInfo = null;
        /// <summary>
        /// True until the "oRE" line has been written in the current job; _Print sets it back to
        /// true so each job sends that line exactly once, inside the first label block.
        /// </summary>
        private bool _FError = true;

        public EltronBon()
        {
            AttentAfficheur = false;
        }

        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            // The first data argument must be an OptionBons: an empty array throws
            // IndexOutOfRangeException and any other type throws InvalidCastException. Any further
            // arguments are ignored.
            _Print(ContexteMetier, (OptionBons)donnees[0]);
        }

        private void _Print(ContexteMetier ContexteMetier, OptionBons OptionBons)
        {
            // The port is checked before anything is opened or loaded, so a bad port setting fails
            // fast without touching the database.
            if (!IsPort()) { throw new FENBEZO_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible")); }

            Open();
            // Close sits in finally, so the port is released even when loading fails, no data is
            // found, or the user cancels during a pause.
            try
            {
                // The format is cloned so that clearing the group separator changes only this
                // job's copy and not the culture object the rest of the application shares.
                _NumberFormatInfo = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
                _NumberFormatInfo.NumberGroupSeparator = "";
                _FError = true;

                List<InfoEtiquetteEltron> ModelesACreer = null;

                // Preloaded rows win. Otherwise rows are queried only when line ids are given.
                // With neither, the list stays null and the exception below is raised.
                if (OptionBons.EtiquetteDataLoaded == null)
                {
                    if (OptionBons.Ligne != null)
                    {
                        ModelesACreer = LoadData(ContexteMetier.ProgressTraitment, OptionBons);
                    }
                }
                else
                {
                    ModelesACreer = OptionBons.EtiquetteDataLoaded;
                }

                // Only null is rejected; an empty list gets past this check and simply prints
                // nothing.
                if (ModelesACreer == null)
                {
                    throw new FENBEZO_Exception(150994989, LoadResources.LoadPack.Translate("Aucune donnée n'est disponible"));
                }

                foreach (InfoEtiquetteEltron ModeleACreer in ModelesACreer)
                {
                    // Each label is followed by a pause whose length depends on its label type. A
                    // cancel during the pause leaves through the finally block.
                    int delay = _PrintInfoModele(ModeleACreer);
                    ContexteMetier.ProgressTraitment.CancelableSleep(delay);
                }
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Remplace les tables présentes dans la query par leur alias.
        /// </summary>
        /// <param name="query">La requete originale.</param>
        /// <returns>La requete editée.</returns>
        private static string ReplaceTableByAlias(string query)
        {
            // Rewrites qualified column names into the aliases used by LoadData's queries, e.g.
            // "article.pva DESC, modele.code_modele" becomes "a.pva DESC, m.code_modele". Names of
            // any other table are left unchanged.
            return
                query
                    .Replace("modele.", "m.")
                    .Replace("sous_famille.", "rfs.")
                    .Replace("article.", "a.")
                    .Replace("magasin.", "mag.")
                    .Replace("libtaille.", "lt.")
                    .Replace("critmod.", "c.")
                    .Replace("niveau1.", "n1.")
                    .Replace("niveau2.", "n2.")
                    .Replace("niveau3.", "n3.")
                    .Replace("niveau4.", "n4.")
                    .Replace("categorie1.", "c1.")
                    .Replace("categorie2.", "c2.")
                    .Replace("categorie3.", "c3.")
                    .Replace("categorie4.", "c4.");
        }

        private static string GetOrderBy(OptionBons OptionsBon)
        {
            // The configured stock sort, translated to query aliases. It is used both in GROUP BY
            // and in ORDER BY, because an expression that isn't grouped can't be sorted on after
            // aggregation.
            return ReplaceTableByAlias(PlancheEtiquettes.FormatSortAttributes(OptionsBon.SortingEtiquettesStock));
        }

        private static string EscapeSql(object value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Neil
            // becomes O''Neil. Null becomes an empty string.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        public static List<InfoEtiquetteEltron> LoadData(TemplateObjet.ProgressTraitment Traitment, OptionBons OptionsBon)
        {
            List<InfoEtiquetteEltron> res = new List<InfoEtiquetteEltron>();
            // The restriction applied to the code join, which decides which barcode MIN(co.code)
            // can pick. By default it comes from ConditionCode for alias "co".
            string condition_code = ConditionCode.RetourWhereArticle("co");

            if (OptionIDirect.EltronBonActif)
            {
                // With the option on, only type 1 codes count. A prefix such as "200" narrows this
                // to "co.type = 1 AND co.code like '200%'".
                if (OptionIDirect.EltronBonGencod == "")
                {
                    condition_code = "co.type = 1";
                }
                else
                {
                    condition_code = string.Format("co.type = 1 AND co.code like '{0}%'", EscapeSql(OptionIDirect.EltronBonGencod));
                }
            }

            if (OptionsBon.Mode == OptionBons.Modes.Article)
            {
                // Counts how often each article id appears, e.g. ["A1","A1","B2"] gives A1→2 and
                // B2→1. The query then selects distinct ids, and the count later multiplies the
                // label quantity.
                Dictionary<string, int> dicArt = new Dictionary<string, int>();
                foreach (string article in OptionsBon.Ligne)
                {
                    if (dicArt.ContainsKey(article))
                    {
                        dicArt[article]++;
                    }
                    else
                    {
                        dicArt.Add(article, +1);
                    }
                }
                StringBuilder queryart = new StringBuilder("SELECT m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, a.pva, ");
                // The barcode falls back in three steps: the smallest code that meets
                // condition_code, then the smallest type 1 code for the same model variant and
                // size, then the smallest type 0 code. The result lands in column 7.
                queryart.Append("COALESCE(MIN(co.code), COALESCE((SELECT MIN(co1.code) FROM code AS co1 LEFT JOIN critcode AS cc1 ON(co1.no_code = cc1.no_code) ");
                queryart.Append("WHERE co1.type = 1 AND cc1.no_critmod = c.no_critmod AND cc1.no_libtaille = a.no_libtaille), (SELECT MIN(co2.code) FROM code AS co2 ");
                queryart.Append("LEFT JOIN critcode AS cc2 ON(co2.no_code = cc2.no_code) WHERE co2.type = 0 AND cc2.no_critmod = c.no_critmod AND ");
                queryart.Append("cc2.no_libtaille = a.no_libtaille))), rfs.code_rfs, marque.nom, col.libelle, a.pa, mag.code_magasin, e.libelle, lt.ordre, a.no_article, ");
                // Columns from the interleave sort settings are added after the fixed columns that
                // are read by position, so _ReadInfoModele sees the same indexes whatever these
                // settings hold.
                queryart.Append(ReplaceTableByAlias(PlancheEtiquettes.FormatSortAttributes(OptionsBon.IntercalaireEtiquettesStock)));

                queryart.Append("FROM article AS a ");
                queryart.Append("LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) ");
                queryart.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                queryart.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                queryart.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                queryart.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
                queryart.Append("LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                queryart.Append("LEFT JOIN categorie1 AS c1 ON(c1.no_categorie1 = m.no_categorie1) ");
                queryart.Append("LEFT JOIN categorie2 AS c2 ON(c2.no_categorie2 = m.no_categorie2) ");
                queryart.Append("LEFT JOIN categorie3 AS c3 ON(c3.no_categorie3 = m.no_categorie3) ");
                queryart.Append("LEFT JOIN categorie4 AS c4 ON(c4.no_categorie4 = m.no_categorie4) ");
                queryart.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                queryart.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod ");
                queryart.AppendFormat("AND cc.no_libtaille = a.no_libtaille) LEFT JOIN code AS co ON(cc.no_code = co.no_code AND {0}) ", condition_code);
                queryart.Append("LEFT JOIN sous_famille AS rfs ON(rfs.no_sous_famille = m.no_sous_famille) ");
                queryart.Append("LEFT JOIN marque AS marque ON (marque.no_marque = m.no_marque) ");
                queryart.Append("LEFT JOIN collection AS col ON(col.no_collection = c.no_collection) ");
                queryart.Append("LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) ");
                queryart.Append("LEFT JOIN etiquette AS e ON(e.no_etiquette = m.no_etiquette) ");
                // Only the distinct keys go into the IN list, so each article gives one grouped
                // row however many times it was listed.
                queryart.AppendFormat("WHERE a.no_article IN({0}) ", StringSQL.GenerationIN(dicArt.Keys));
                // Grouping collapses the several rows the code joins can produce for one article
                // into one row, and MIN picks the code among them. No_critmod and no_libtaille are
                // grouped because the correlated fallback subqueries use them.
                queryart.Append(
                                "GROUP BY " +
                                "m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, a.pva, rfs.code_rfs, marque.nom, col.libelle, " +
                                "a.pa, mag.code_magasin, e.libelle, lt.ordre, a.no_article, c.no_critmod, a.no_libtaille"
                );

                // In interleave mode labels are sorted by size order only. Otherwise the
                // configured sort is added to GROUP BY and then used as ORDER BY.
                if (OptionsBon.Intercalaire)
                {
                    queryart.Append(" ORDER BY ");
                    queryart.Append("lt.ordre");
                }
                else
                {
                    queryart.Append(", " + GetOrderBy(OptionsBon));
                    queryart.Append(" ORDER BY ");
                    queryart.Append(GetOrderBy(OptionsBon));
                }

                // The outer reader only supplies a connection. The RawTraitement handler runs the
                // real query on that connection, and its rows are added to the captured res list,
                // which is complete once TB.Execute returns.
                TemplateObjet.TraitmentBase TB = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);

                ((SQLDirectReader)TB).RawTraitement += new SQLDirectReader.RawTraitementEventHandler((Reader) =>
                {
                    // The threshold is read into Geqo_threshold and kept, raised to 16 for this
                    // query, and put back after the nested reader has finished.
                    SQLDirectReader.GetGeqo(Reader, Reader.SQLConnection);
                    int oldgeqo = SQLDirectReader.Geqo_threshold;
                    SQLDirectReader.SetGeqo(Reader, Reader.SQLConnection, 16);

                    SQLDirectReader sDReader = new SQLDirectReader(Reader.SQLConnection, queryart.ToString());
                    sDReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader2, SqlDataResult) =>
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader2.CancelCheck();
                            InfoEtiquetteEltron infoItem = _ReadInfoModele(SqlDataResult);
                            // No_article is read by name, because the extra sort columns come
                            // after it. Its value is the dictionary key, so with Qte 3 an article
                            // listed twice gets 6 labels.
                            string no_article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_article"));
                            infoItem.Qte = OptionsBon.Qte * dicArt[no_article];
                            res.Add(infoItem);
                        }
                    });

                    sDReader.Execute(Reader);
                    SQLDirectReader.SetGeqo(Reader, Reader.SQLConnection, oldgeqo);
                });
                TB.Execute(Traitment);
            }
            else
            {
                StringBuilder query = new StringBuilder();

                // Price column 6 depends on the document type: d.pv for received, sent, generic
                // and transfer movements and for order receptions, d.pvttc for all other types.
                // Entry and exit share the default's column.
                query.Append("SELECT m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, ");
                switch (OptionsBon.TypeMvt)
                {
                    case MetierMvt.TypeRealMvt.MOUVEMENT_RECU:
                    case MetierMvt.TypeRealMvt.MOUVEMENT_EMIS:
                    case MetierMvt.TypeRealMvt.RECEPTION:
                    case MetierMvt.TypeRealMvt.MOUVEMENT:
                    case MetierMvt.TypeRealMvt.TRANSFERT:
                        query.Append("d.pv, ");
                        break;
                    case MetierMvt.TypeRealMvt.ENTREE:
                    case MetierMvt.TypeRealMvt.SORTIE:
                        query.Append("d.pvttc, ");
                        break;
                    default:
                        query.Append("d.pvttc, ");
                        break;
                }
                // The same three-step barcode fallback as in article mode, so column 7 means the
                // same thing in both queries.
                query.Append("COALESCE(MIN(co.code), COALESCE((SELECT MIN(co1.code) FROM code AS co1 LEFT JOIN critcode AS cc1 ON(co1.no_code = cc1.no_code) ");
                query.Append("WHERE co1.type = 1 AND cc1.no_critmod = c.no_critmod AND cc1.no_libtaille = a.no_libtaille), (SELECT MIN(co2.code) FROM code AS co2 ");
                query.Append("LEFT JOIN critcode AS cc2 ON(co2.no_code = cc2.no_code) WHERE co2.type = 0 AND cc2.no_critmod = c.no_critmod AND ");
                query.Append("cc2.no_libtaille = a.no_libtaille))), rfs.code_rfs, marque.nom, col.libelle, ");
                // Purchase price column 11 follows the same split: d.pa for the movement and
                // reception types, d.paht for the store-movement tables.
                switch (OptionsBon.TypeMvt)
                {
                    case MetierMvt.TypeRealMvt.MOUVEMENT_RECU:
                    case MetierMvt.TypeRealMvt.MOUVEMENT_EMIS:
                    case MetierMvt.TypeRealMvt.RECEPTION:
                    case MetierMvt.TypeRealMvt.MOUVEMENT:
                    case MetierMvt.TypeRealMvt.TRANSFERT:
                        query.Append("d.pa, ");
                        break;
                    default:
                        query.Append("d.paht, ");
                        break;
                }
                // Column 13 is the label type. The quantity appended next must stay the last
                // selected column, because the reader takes it from FieldCount - 1.
                query.Append("mag.code_magasin, et.libelle, ");
                switch (OptionsBon.TypeMvt)
                {
                    case MetierMvt.TypeRealMvt.MOUVEMENT_RECU:
                    case MetierMvt.TypeRealMvt.MOUVEMENT_EMIS:
                    case MetierMvt.TypeRealMvt.MOUVEMENT:
                    case MetierMvt.TypeRealMvt.TRANSFERT:
                        // A positive requested quantity is selected as a literal for every row.
                        // Otherwise each line's delivered quantity is used.
                        if (OptionsBon.Qte > 0)
                        {
                            query.Append("'" + OptionsBon.Qte.ToString() + "'");
                        }
                        else
                        {
                            query.Append("d.qt_liv ");
                        }
                        query.Append("FROM detmvt AS d ");
                        query.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                        query.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
                        query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                        break;
                    case MetierMvt.TypeRealMvt.RECEPTION:
                        if (OptionsBon.Qte > 0)
                        {
                            query.Append("'" + OptionsBon.Qte.ToString() + "'");
                        }
                        else
                        {
                            // For orders the default is the quantity still expected: ordered 10,
                            // delivered 4, cancelled 1 gives 5 labels.
                            query.Append("d.qt_cde - d.qt_liv - d.qt_ann ");
                        }
                        query.Append("FROM detcde AS d ");
                        query.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
                        query.Append("LEFT JOIN entcde AS e ON(e.no_entcde = l.no_entcde) ");
                        query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                        break;
                    default:
                        if (OptionsBon.Qte > 0)
                        {
                            query.Append("'" + OptionsBon.Qte.ToString() + "'");
                        }
                        else
                        {
                            query.Append("d.qt_mvt ");
                        }
                        query.Append("FROM mvtlig AS l ");
                        query.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
                        // For a line whose store movement has sens ≥ 0, e is that same movement.
                        // For sens < 0, e is the movement of the same header with the two stores
                        // swapped, and the details come from e's line for the same model variant.
                        query.Append("LEFT JOIN mvtmagasin AS e ON((mm.sens >= 0 and e.no_mvtmagasin = l.no_mvtmagasin) OR (mm.sens < 0 AND e.no_magasin = mm.no_magasinlien AND e.no_magasinlien = mm.no_magasin AND mm.no_mvtent = e.no_mvtent)) ");
                        query.Append("LEFT JOIN mvtlig AS ml ON(l.no_critmod = ml.no_critmod AND e.no_mvtmagasin = ml.no_mvtmagasin) ");
                        query.Append("LEFT JOIN mvtdet AS d ON(ml.no_mvtlig = d.no_mvtlig) ");
                        query.Append("LEFT JOIN mvtent AS ee ON(e.no_mvtent = ee.no_mvtent) ");
                        query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                        break;
                }
                // These joins are shared by the three document sources, which all expose the
                // article as alias a.
                query.Append("LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) ");
                query.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                query.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                query.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                query.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                query.Append("LEFT JOIN categorie1 AS c1 ON(c1.no_categorie1 = m.no_categorie1) ");
                query.Append("LEFT JOIN categorie2 AS c2 ON(c2.no_categorie2 = m.no_categorie2) ");
                query.Append("LEFT JOIN categorie3 AS c3 ON(c3.no_categorie3 = m.no_categorie3) ");
                query.Append("LEFT JOIN categorie4 AS c4 ON(c4.no_categorie4 = m.no_categorie4) ");
                query.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
                query.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND {0}) ", condition_code);
                query.Append("LEFT JOIN sous_famille AS rfs ON(rfs.no_sous_famille = m.no_sous_famille) ");
                query.Append("LEFT JOIN marque AS marque ON(marque.no_marque = m.no_marque) ");
                query.Append("LEFT JOIN collection AS col ON(col.no_collection = c.no_collection) ");
                query.Append("LEFT JOIN magasin AS mag ON(mag.no_magasin = a.no_magasin) ");
                query.Append("LEFT JOIN etiquette AS et ON(et.no_etiquette = m.no_etiquette) ");
                if (OptionsBon.Ligne != null)
                {
                    switch (OptionsBon.TypeMvt)
                    {
                        case MetierMvt.TypeRealMvt.MOUVEMENT_RECU:
                        case MetierMvt.TypeRealMvt.MOUVEMENT_EMIS:
                        case MetierMvt.TypeRealMvt.MOUVEMENT:
                        case MetierMvt.TypeRealMvt.TRANSFERT:
                            // Explicit lines are matched by the id column of the document's line
                            // table and limited to models whose label id equals No_Etiquette.
                            query.AppendFormat("WHERE l.no_ligmvt IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), EscapeSql(OptionsBon.No_Etiquette));
                            break;
                        case MetierMvt.TypeRealMvt.RECEPTION:
                            query.AppendFormat("WHERE l.no_ligcde IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), EscapeSql(OptionsBon.No_Etiquette));
                            break;
                        default:
                            query.AppendFormat("WHERE l.no_mvtlig IN({0}) AND m.no_etiquette = '{1}' ", StringSQL.GenerationIN(OptionsBon.Ligne), EscapeSql(OptionsBon.No_Etiquette));
                            break;
                    }
                    // An empty brand id means no brand restriction.
                    if (OptionsBon.NoFiltreMarque != "")
                    {
                        query.AppendFormat(" AND m.no_marque = '{0}' ", EscapeSql(OptionsBon.NoFiltreMarque));
                    }
                }
                else
                {
                    // Without line ids the rows come from the user's saved filter. The component
                    // is configured for the BL sheet and this document type, given the query so
                    // far, and then given the XML filter from the options.
                    FilterComponent filterComponent = new UserFilterComponent(LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params, "");
                    filterComponent.AddBuiltinCategories();
                    EditionsSpec.Etiquettes.ConfigurationPlanche.AlterFilter(filterComponent, PlancheEtiquettes.TypePlanche.BL, OptionsBon.TypeMvt);
                    filterComponent.FilterQuery(query.ToString());
                    filterComponent.XMLFilter = OptionsBon.XmlFilter;
                    // A filter that produces no SQL is refused, so this path never runs an
                    // unfiltered query over whole document tables.
                    if (filterComponent.SQLFilter != "")
                    {
                        query.AppendFormat("WHERE ");
                        query.AppendFormat(filterComponent.SQLFilter);
                        query.AppendFormat(" ");
                    }
                    else
                    {
                        throw new FENBEZO_Exception(16777369);
                    }
                }
                // e.code_ent and l.code_ligne are grouped so that interleave mode can sort on
                // them. The type-specific tail groups the quantity and price columns that were
                // selected without aggregation.
                query.Append("GROUP BY m.code_modele, m.libelle, c.libelle, n2.libelle, n3.libelle, lt.libelle, rfs.code_rfs, marque.nom, col.libelle, mag.code_magasin, et.libelle, e.code_ent, l.code_ligne, lt.ordre, c.no_critmod, a.no_libtaille, ");
                switch (OptionsBon.TypeMvt)
                {
                    case MetierMvt.TypeRealMvt.MOUVEMENT_RECU:
                    case MetierMvt.TypeRealMvt.MOUVEMENT_EMIS:
                    case MetierMvt.TypeRealMvt.MOUVEMENT:
                    case MetierMvt.TypeRealMvt.TRANSFERT:
                        query.Append("d.qt_liv, d.pv, d.pa ");
                        break;
                    case MetierMvt.TypeRealMvt.RECEPTION:
                        query.Append("d.qt_cde - d.qt_liv - d.qt_ann, d.pv, d.pa ");
                        break;
                    default:
                        query.Append("d.qt_mvt, d.pvttc, d.paht ");
                        break;
                }

                // Interleave mode sorts by document header, then line, then size order.
                if (OptionsBon.Intercalaire)
                {
                    query.Append(" ORDER BY ");
                    query.Append("e.code_ent, l.code_ligne, lt.ordre");
                }
                else
                {
                    query.Append(", " + GetOrderBy(OptionsBon));
                    query.Append(" ORDER BY ");
                    query.Append(GetOrderBy(OptionsBon));
                }
                TemplateObjet.TraitmentBase TB = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);

                ((SQLDirectReader)TB).RawTraitement += new SQLDirectReader.RawTraitementEventHandler((Reader) =>
                {
                    SQLDirectReader.GetGeqo(Reader, Reader.SQLConnection);
                    int oldgeqo = SQLDirectReader.Geqo_threshold;
                    // Same threshold save, raise and restore as in article mode, with 18 for this
                    // larger join.
                    SQLDirectReader.SetGeqo(Reader, Reader.SQLConnection, 18);

                    SQLDirectReader sDReader = new SQLDirectReader(Reader.SQLConnection, query.ToString());
                    {
                        sDReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader2, SqlDataResult) =>
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                InfoEtiquetteEltron infoItem = _ReadInfoModele(SqlDataResult);
                                // The quantity is the last column whatever the document type. Rows
                                // with zero or negative quantity, such as fully delivered order
                                // lines, are skipped.
                                infoItem.Qte = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.FieldCount - 1);
                                if (infoItem.Qte > 0)
                                {
                                    res.Add(infoItem);
                                }
                            }
                        });

                        sDReader.Execute(Reader);
                        SQLDirectReader.SetGeqo(Reader, Reader.SQLConnection, oldgeqo);
                    }
                });
                TB.Execute(Traitment);
            }

            return res;
        }

        private int _PrintInfoModele(InfoEtiquetteEltron InfoModele)
        {
            int delay = 0;
            // The type comes from column 13, lowercased and trimmed. Any other value writes
            // nothing but still returns a delay.
            switch (InfoModele.etiquette)
            {
                case "type 6":
                    _Type6(InfoModele);
                    delay = OptionIDirect.EltronDelay;
                    break;
                case "type 5":
                    _Type5(InfoModele);
                    delay = OptionIDirect.EltronDelay5;
                    break;
                case "type 7":
                    _Type7(InfoModele);
                    delay = OptionIDirect.EltronDelay7;
                    break;
                case "type 1":
                    _Type1(InfoModele);
                    delay = OptionIDirect.EltronDelay1;
                    break;
            }
            // A zero delay, whether from an unknown type or from an unset type-specific setting,
            // falls back to the general delay, e.g. "type 5" with EltronDelay5 = 0 uses
            // EltronDelay.
            if(delay == 0)
            {
                delay = OptionIDirect.EltronDelay;
            }
            return delay;
        }

        /// <summary>
        /// Columns are read by position in the order of both SELECT lists. Level, brand and
        /// collection columns read as empty when NULL; any other field left empty by the LEFT
        /// JOINs stops the load.
        /// </summary>
        private static InfoEtiquetteEltron _ReadInfoModele(SQLReaderResult SqlDataResult)
        {
            InfoEtiquetteEltron infoItem = new InfoEtiquetteEltron();

            // Columns 0 to 7 are model code, model label, variant label, levels 2 and 3, size
            // label, sale price and barcode, in the order both SELECT lists produce them.
            infoItem.Code_Modele = SqlDataResult.DataReader.GetString(0).Trim().ToUpper();
            infoItem.LibelleModele = FormatString.Style(SqlDataResult.DataReader.GetString(1).Trim());
            infoItem.LibelleCritere = FormatString.Style(SqlDataResult.DataReader.GetString(2).Trim());
            infoItem.Niveau2 = FormatString.Style(GetStringOrEmpty(SqlDataResult, 3).Trim());
            infoItem.Niveau3 = FormatString.Style(GetStringOrEmpty(SqlDataResult, 4).Trim());
            infoItem.Taille = SqlDataResult.DataReader.GetString(5).Trim().ToUpper();
            infoItem.Pv = SqlDataResult.DataReader.GetDecimal(6);
            // The barcode is left-padded with zeros to 13 characters, e.g. "123456789012" becomes
            // "0123456789012". Longer values are kept as they are.
            infoItem.Code_Barre = SqlDataResult.DataReader.GetString(7).Trim().PadLeft(13, '0');
            // Column 9 (brand name) is cut to at most 6 characters and column 10 (collection
            // label) to at most 4.
            string margin = GetStringOrEmpty(SqlDataResult, 9).Trim();
            margin = margin.Substring(0, Math.Min(6, margin.Length));
            string magasin = GetStringOrEmpty(SqlDataResult, 10).Trim();
            magasin = magasin.Substring(0, Math.Min(4, magasin.Length));
            // The info line joins column 8, the two cut texts, the coded form of the purchase
            // price with its decimals truncated, and column 12 as three digits. E.g. "RF1",
            // "ABCDEF", "Summ", code for 12 (from 12.99), and 7 shown as "007".
            infoItem.Ligne_Info = string.Format("{0} {1} {2} {3}    {4:000}", SqlDataResult.DataReader.GetString(8).Trim(), margin, magasin, ProcedureFormatage.PrixAchatCode(Parametre.CurrentUser.Params, null, Math.Truncate(SqlDataResult.DataReader.GetDecimal(11)).ToString()), SqlDataResult.DataReader.GetInt32(12));
            infoItem.etiquette = SqlDataResult.DataReader.GetString(13).ToLower().Trim();
            return infoItem;
        }

        private static string GetStringOrEmpty(SQLReaderResult SqlDataResult, int i)
        {
            // Used only for columns a LEFT JOIN can leave empty; other columns are read directly
            // and fail on NULL.
            return SqlDataResult.DataReader.IsDBNull(i) ? "" : SqlDataResult.DataReader.GetString(i);
        }

        private void _ForceEuro()
        {
            // Called right after the opening lines of every label block, but it writes only in the
            // first block of a job.
            if (_FError)
            {
                Write("oRE\n");
                _FError = false;
            }
        }

        private void _Type1(InfoEtiquetteEltron InfoModele)
        {
            // A type-specific coordinate of 0 means not set, and the general coordinate is used
            // instead. Types 5 and 7 follow the same rule.
            int CoordX = OptionIDirect.EltronX1;
            int CoordY = OptionIDirect.EltronY1;
            if (OptionIDirect.EltronX1 == 0)
                CoordX = OptionIDirect.EltronX;
            if (OptionIDirect.EltronY1 == 0)
                CoordY = OptionIDirect.EltronY;
            // Every label block starts with the same two lines and ends with a P line carrying the
            // item's quantity.
            Write("N\nD15\n");
            _ForceEuro();
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", CoordX + 380, CoordY + 32, InfoModele.Code_Modele));
            // This text command is left open. FormatPV writes its quoted price content and the
            // line end.
            Write(string.Format("A{0},{1},2,4,1,1,N,", CoordX + 100, CoordY + 32));
            FormatPV(InfoModele.Pv);
            Write(string.Format("P{0}\n", InfoModele.Qte));
        }

        private void _Type5(InfoEtiquetteEltron InfoModele)
        {
            int CoordX = OptionIDirect.EltronX5;
            int CoordY = OptionIDirect.EltronY5;
            if (OptionIDirect.EltronX5 == 0)
                CoordX = OptionIDirect.EltronX;
            if (OptionIDirect.EltronY5 == 0)
                CoordY = OptionIDirect.EltronY;
            Write("N\nD15\n");
            _ForceEuro();
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", CoordX + 280, CoordY + 100, InfoModele.Code_Modele));
            Write(string.Format("A{0},{1},2,1,2,2,N,", CoordX + 220, CoordY + 80));
            FormatPV(InfoModele.Pv);
            // The barcode is placed from the padded 13-character Code_Barre.
            Write(string.Format("B{0},{1},2,E30,2,1,40,B,\"{2}\"\n", CoordX + 280, CoordY + 55, InfoModele.Code_Barre));
            Write(string.Format("P{0}\n", InfoModele.Qte));
        }

        private void _Type6(InfoEtiquetteEltron InfoModele)
        {
            // Type 6 always uses the general coordinates and has no type-specific offset.
            int CoordX = OptionIDirect.EltronX;
            int CoordY = OptionIDirect.EltronY;
            Write("N\nD15\n");
            _ForceEuro();
            Write(string.Format("A{0},{1},2,1,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 260, InfoModele.Ligne_Info));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 246, InfoModele.Code_Modele));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 224, InfoModele.LibelleModele));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 206, InfoModele.Niveau2));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", CoordX + 190, CoordY + 206, InfoModele.Niveau3));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 188, InfoModele.LibelleCritere));
            Write(string.Format("A{0},{1},2,3,2,2,N,", CoordX + 260, CoordY + 170));
            FormatPV(InfoModele.Pv);
            Write(string.Format("A{0},{1},2,2,2,2,N,\"{2}\"\n", CoordX + 340, CoordY + 170, InfoModele.Taille));
            Write(string.Format("B{0},{1},2,E30,2,1,80,B,\"{2}\"\n", CoordX + 270, CoordY + 106, InfoModele.Code_Barre));
            Write(string.Format("P{0}\n", InfoModele.Qte));
        }

        private void _Type7(InfoEtiquetteEltron InfoModele)
        {
            int CoordX = OptionIDirect.EltronX7;
            int CoordY = OptionIDirect.EltronY7;
            if (OptionIDirect.EltronX7 == 0)
                CoordX = OptionIDirect.EltronX;
            if (OptionIDirect.EltronY7 == 0)
                CoordY = OptionIDirect.EltronY;
            Write("N\nD15\n");
            _ForceEuro();
            // Type 7 lays out the same fields as type 6 in a shorter block; the price again
            // completes the open text command just above the barcode.
            Write(string.Format("A{0},{1},2,1,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 170, InfoModele.Ligne_Info));
            Write(string.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 154, InfoModele.Code_Modele));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 134, InfoModele.Niveau2));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 190, CoordY + 134, InfoModele.Niveau3));
            Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", CoordX + 340, CoordY + 116, InfoModele.LibelleModele));
            Write(string.Format("A{0},{1},2,3,2,2,N,\"{2}\"\n", CoordX + 340, CoordY + 100, InfoModele.Taille));
            Write(string.Format("A{0},{1},2,3,2,2,N,", CoordX + 200, CoordY + 100));
            FormatPV(InfoModele.Pv);
            Write(string.Format("B{0},{1},2,E30,2,1,46,B,\"{2}\"\n", CoordX + 260, CoordY + 61, InfoModele.Code_Barre));
            Write(string.Format("P{0}\n", InfoModele.Qte));
        }

        private void FormatPV(decimal PV)
        {
            // The symbol comes from the job's cloned format, so it follows the current culture.
            string Devise = _NumberFormatInfo.CurrencySymbol.Trim();
            // The price is formatted with the "n" pattern and the job's format, trimmed, and
            // passed to FormatString.PadLeft with width 8 minus the symbol's length, e.g. 7 for
            // "€", so the number plus the symbol aim at 8 characters.
            string Value = FormatString.PadLeft(string.Format("{0}", string.Format(_NumberFormatInfo, "{0:n}", PV).Trim(), Devise), 8 - Devise.Length);
            Write(string.Format("\"{0}", Value));
            // For "€" the single byte 213 is sent in place of the symbol text. Any other symbol is
            // written as text.
            if (Devise == "€")
            {
                Write((byte)213);
            }
            else
            {
                Write(Devise);
            }
            Write("\"\n");
        }
    }
}
