/*
 * Renders slips through configurable custom reports into one shared CustomReportFormater. The
 * constructor creates the formater, each AddBon call appends rendered reports to it, and Make
 * hands it back, so every AddBon call must come before the result of Make is used. AddBon resolves
 * which headers to print from explicit numbers, a filter or both. For the first order layout it
 * also routes each order to a layout chosen by its supplier. Static helpers map slip parameter
 * names to movement types, to FROM fragments, or to the Bons subclasses.
 */
using CustomReports;
using CustomReports.Description;
using VReport.Formaters;
using VReport.Formaters.Options;
using Filters;
using System;
using System.Collections.Generic;
using System.Text;

namespace EditionsSpec.Bons
{
    public class NeoBonMaker
    {
        public const int NbFormatBon = 10;

        private RepGestionBase.ContexteMetier _Ctx;
        private ManagedReports.Elements.EMElementLibrary _Library;
        private CustomReports.CustomReportFormater _Formater;

        /// <summary>
        /// When no element library is given, one is loaded from the database. The formater is
        /// created once here and reused by every AddBon.
        /// </summary>
        public NeoBonMaker(RepGestionBase.ContexteMetier ctx, ManagedReports.Elements.EMElementLibrary library = null)
        {
            _Ctx = ctx;
            _Library = library ?? ManagedReports.Elements.EMElementLibrary.CreateFromBdd(ctx);
            _Formater = new CustomReports.CustomReportFormater(ctx.IsolatedMode, "BROUILLON");
        }

        public CustomReports.CustomReportFormater Make()
        {
            return _Formater;
        }

        /// <summary>
        /// Returns the leading FROM fragment for a movement type. In and out movements use
        /// entmvt/ligmvt, and orders use entcde/ligcde. Transfers and any other value take the
        /// default mvtmagasin/mvtlig branch; placing the default among the cases does not change
        /// matching.
        /// </summary>
        public static String GetFilterForMvt(ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt type)
        {
            switch (type)
            {
                case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_IN):
                case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_OUT):
                    return "FROM entmvt LEFT JOIN ligmvt";
                case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT):
                default:
                    return "FROM mvtmagasin LEFT JOIN mvtlig";
                case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER):
                    return "FROM entcde LEFT JOIN ligcde";
            }
        }

        /// <summary>
        /// Maps a LEGACY_ parameter name to a configured Bons subclass. Order and transfer names
        /// also fix TypeBon by suffix: 1 classic, 3 cancellation, 4 proof, 5 remainder. Suffix 2 is
        /// the grouped order class, or a classic transfer. Receipt names leave TypeBon untouched,
        /// and an unrecognised name returns null.
        /// </summary>
        public static Bons GetBonForLegacy(RepGestionBase.ContexteMetier ctx, Filters.FilterComponent filter, string[] no_bons, string paramName)
        {
            Bons f = null;
            switch (paramName)
            {
                case "LEGACY_CDE_1":
                    f = new BonsCommande(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Classique;
                    break;
                case "LEGACY_CDE_2":
                    f = new MultiBonsCommande(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Classique;
                    break;
                case "LEGACY_CDE_3":
                    f = new BonsCommande(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Annulation;
                    break;
                case "LEGACY_CDE_4":
                    f = new BonsCommande(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_PreuveTransfert;
                    break;
                case "LEGACY_CDE_5":
                    f = new BonsCommande(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Reliquat;
                    break;
                case "LEGACY_REC_1":
                    f = new BonsLivraison(ctx, filter, no_bons);
                    break;
                case "LEGACY_REC_2":
                    f = new MultiBonsLivraison(ctx, filter, no_bons);
                    break;
                case "LEGACY_TRA_1":
                    f = new BonsTransfert(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Classique;
                    break;
                case "LEGACY_TRA_2":
                    f = new BonsTransfert(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Classique;
                    break;
                case "LEGACY_TRA_3":
                    f = new BonsTransfert(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Annulation;
                    break;
                case "LEGACY_TRA_4":
                    f = new BonsTransfert(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_PreuveTransfert;
                    break;
                case "LEGACY_TRA_5":
                    f = new BonsTransfert(ctx, filter, no_bons); f.TypeBon = ralrifen_GestionStock.Metier.CronArgsBon.TypeEditionBon.TEB_Reliquat;
                    break;
            }
            return f;
        }

        /// <summary>
        /// Decides the movement type from a parameter name. Null or empty gives unknown, the
        /// LEGACY_ prefixes map to order, receipt and transfer, and names containing BON_CR_TYPE
        /// carry the type number. Any other name is treated as a receipt.
        /// </summary>
        public static ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt GuessMvtTypeFromParamName(string paramName)
        {
            if (paramName == null || paramName == "")
                return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_UNKNOWN;
            else if (paramName.StartsWith("LEGACY_CDE_"))
                return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER;
            else if (paramName.StartsWith("LEGACY_REC_"))
                return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_IN;
            else if (paramName.StartsWith("LEGACY_TRA_"))
                return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT;
            else if (paramName.Contains("BON_CR_TYPE"))
            {
                // For "BON_CR_TYPE3_1", removing the marker leaves "3_1". The last underscore is
                // at index 1, so the substring "3" is converted to the enum value 3. With
                // "BON_CR_TYPE_1" the underscore sits at 0 and unknown is returned. A non-numeric
                // remainder makes Convert.ToInt32 throw.
                string nb = paramName.Replace("BON_CR_TYPE", "");
                int last = nb.LastIndexOf('_');
                if (last < 1)
                    return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_UNKNOWN;
                nb = nb.Substring(0, last);
                return (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt)Convert.ToInt32(nb);
            }
            else return ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_IN;
        }

        /// <summary>
        /// Prints one kind of slip. The jobs dictionary maps a routing key to a report
        /// configuration and its list of header numbers. The empty key holds the configuration for
        /// typeBon and collects every header not routed elsewhere.
        /// </summary>
        public void AddBon(string typeBon, FilterComponent filter = null, string[] noBons = null)
        {
            Dictionary<string, BonsToPrint> jobs = new Dictionary<string, BonsToPrint>()
            {
                { "", new BonsToPrint(CustomReport.GetConfigurationFor(_Ctx, typeBon, true)) },
            };
            BonsToPrint defaultBon = jobs[""];

            // Headers are resolved in SQL when the slip is the first order layout or a filter is
            // given; otherwise the numbers passed in are used as they are.
            if (typeBon.StartsWith("BON_CR_TYPE" + ((int)ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER).ToString() + "_1") || filter != null)
            {
                //on va regarder les fournisseurs pour voir si ds certaines commandes ils en veulent un pour eux
                if (typeBon.StartsWith("BON_CR_TYPE" + ((int)ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER).ToString() + "_1"))
                {
                    // Builds a map from supplier number to layout identifier for suppliers with a
                    // non-empty bon_cde_def_uid; the first value read for a number is kept.
                    Dictionary<string, string> bcFormatSpec = new Dictionary<string, string>();
                    var r = new RepGestionSQL.SQLDirectReader(_Ctx.Pool, "SELECT no_fournisseur, bon_cde_def_uid FROM fournisseur");
                    r.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler((reader, results) =>
                    {
                        while (results.DataReader.Read())
                        {
                            string uid = results.DataReader.GetString(1);
                            if (uid != null && uid != "")
                            {
                                string no = results.DataReader.GetString(0);
                                if (!bcFormatSpec.ContainsKey(no))
                                    bcFormatSpec.Add(no, uid);
                            }
                        }
                    });
                    r.Execute(_Ctx.ProgressTraitment);
                    // A supplier job is added only when its layout configuration loads. Suppliers
                    // whose configuration comes back null keep using the default job.
                    foreach (var m in bcFormatSpec)
                    {
                        if (false == jobs.ContainsKey(m.Key))
                        {
                            CustomReportDesc desc = CustomReport.GetConfigurationFor(_Ctx, m.Value, false);
                            if (desc != null)
                            {
                                jobs.Add(m.Key, new BonsToPrint(desc));
                            }
                        }
                    }
                }
                
                string query_noent = "";
                string query_nolig = "";
                {
                    StringBuilder bld = null;
                    // Each branch sets the header-number column and a seed SELECT whose first
                    // column is the routing key. Orders return the supplier number, so rows can
                    // reach supplier jobs. Movements and transfers return '' and always land in
                    // the default job.
                    switch (GuessMvtTypeFromParamName(typeBon))
                    {
                        case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_IN):
                        case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_OUT):
                            query_nolig += "entmvt.no_entmvt";
                            query_noent = "SELECT '', entmvt.no_entmvt FROM entmvt WHERE false";
                            break;
                        case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT):
                        default:
                            query_nolig += "mvtmagasin.no_mvtmagasin";
                            query_noent = "SELECT '', mvtmagasin.no_mvtmagasin FROM mvtmagasin WHERE false";
                            break;
                        case (ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER):
                            query_nolig += "entcde.no_entcde";
                            query_noent = "SELECT entcde.no_fournisseur, entcde.no_entcde FROM entcde WHERE false";
                            break;
                    }
                    // The seed ends in WHERE false so each selection can be appended with OR.
                    // Explicit numbers add an IN condition, and with neither numbers nor filter
                    // the query returns no rows.
                    bld = new StringBuilder();
                    bld.Append(query_noent);
                    if (noBons != null && noBons.Length > 0)
                    {
                        bld.Append(" OR ");
                        bld.Append(query_nolig);
                        bld.Append(" IN (");
                        bld.Append(DalvaFen.StringSQL.GenerationIN(noBons));
                        bld.Append(")");
                    }
                    if (filter != null)
                    {
                        // The filter receives the query built so far before its SQLFilter is read.
                        // A non-empty condition is ORed in, so matching headers are added to the
                        // explicit numbers rather than intersected with them.
                        filter.FilterQuery(bld.ToString());
                        if (filter.SQLFilter != "")
                        {
                            bld.Append(" OR (");
                            bld.Append(filter.SQLFilter);
                            bld.Append(")");
                        }
                    }
                    var r = new RepGestionSQL.SQLDirectReader(_Ctx.Pool, bld.ToString());
                    r.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler((reader, results) =>
                    {
                        while (results.DataReader.Read())
                        {
                            string uid = results.DataReader.GetString(0);
                            string nob = results.DataReader.GetString(1);
                            // Rows whose key has no job, including suppliers without a usable
                            // layout, go to the default job.
                            if (jobs.ContainsKey(uid))
                                jobs[uid].Bons.Add(nob);
                            else
                                defaultBon.Bons.Add(nob);
                        }
                    });
                    r.Execute(_Ctx.ProgressTraitment);
                }

            }
            else if (noBons != null)
            {
                // Without a filter or the order layout, null and empty numbers are dropped and the
                // rest go straight to the default job.
                foreach (var i in noBons)
                {
                    if (i != null && i != "")
                        defaultBon.Bons.Add(i);
                }
            }
            ManagedReports.Elements.EMElementLibrary library = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(_Ctx);
            // Each job with at least one header builds its own CustomReport over those numbers and
            // renders into the shared formater, so one call can emit several layouts.
            foreach (var i in jobs)
            {
                if (i.Value.Bons.Count > 0)
                {
                    CustomReport ourReport = new CustomReport(i.Value.BonDesc);
                    ourReport.Build(_Ctx, library, null, i.Value.Bons.ToArray());
                    ourReport.RenderInto(_Ctx, _Formater, null);
                }
            }
        }

        /// <summary>
        /// Pairs a report configuration with the header numbers to print with it. A configuration
        /// given as XML text is deserialized on the first read of BonDesc and then cached.
        /// </summary>
        private class BonsToPrint
        {
            private CustomReportDesc _BonDesc = null;
            public CustomReportDesc BonDesc
            {
                get
                {
                    if (_BonDesc == null)
                        _BonDesc = TemplateObjet.SerializableXml<CustomReportDesc>.LoadFromXMLWithError(_BonDescStr);
                    return _BonDesc;
                }
            }
            private readonly string _BonDescStr = "";
            public readonly List<String> Bons = new List<string>();

            public BonsToPrint(string descStr)
            {
                _BonDescStr = descStr;
            }

            public BonsToPrint(CustomReportDesc desc)
            {
                _BonDesc = desc;
            }
        }

    }

}
