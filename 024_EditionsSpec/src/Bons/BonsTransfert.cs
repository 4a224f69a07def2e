/*
 * Produces transfer slips over mvtmagasin headers, mvtlig lines and mvtdet details. Two user
 * settings read in the constructor drive the output. PrixHT switches the sale prices, the
 * remaining sale value and the price column titles between tax-excluded and tax-included.
 * PrixAchatsSurPreuveTransfert can hide purchase prices on proof-of-transfer slips. The slip type
 * in _TypeBon selects the quantity expression, which is reused by the extra purchase-total column
 * added in AddSomeColumns.
 */
using System;
using System.Globalization;
using LoadResources;
using TemplateObjet;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase;
using Filters;
using DalvaFen;

namespace EditionsSpec.Bons
{
    public class BonsTransfert : Bons
    {
        /// <summary>
        /// When true, sale prices are tax-excluded; the value comes from the BTI_MPPV user setting
        /// in the constructor.
        /// </summary>
        public Boolean PrixHT;
        /// <summary>
        /// The constructor replaces this initializer with the BTI_PAsurPreuve user setting.
        /// </summary>
        public Boolean PrixAchatsSurPreuveTransfert = true;
        
        /// <summary>
        /// Two store blocks are joined, magd and magc, each with its company and country. For a
        /// header whose typeent is the transfer flag, magd is the linked store (no_magasinlien) and
        /// magc the header's own store. For any other typeent the two are swapped.
        /// </summary>
        protected override string GetEntInfos()
        {
            return "e.code_ent AS code, ee.libelle AS lib, coll.libelle AS collection, e.datevaleur AS datetra, UPPER(e.t_lastmodif) AS lastmodif, e.maj AS maj, "
             + GenerateSQLForMag("magd", "socd", "paysd") + ", " + GenerateSQLForSoc("socd", "payssd") + ", "
             + GenerateSQLForMag("magc", "socc", "paysc") + ", " + GenerateSQLForSoc("socc", "payssc") + " "
             + "FROM mvtmagasin AS e "
             + "LEFT JOIN mvtent AS ee ON (ee.no_mvtent = e.no_mvtent) "
             + "LEFT JOIN magasin AS magd ON (magd.no_magasin = (CASE WHEN (e.typeent = " + (int)MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT + ") THEN e.no_magasinlien ELSE e.no_magasin END)) "
             + "LEFT JOIN societe AS socd ON (socd.no_societe = magd.no_societe) "
             + "LEFT JOIN pays AS paysd ON (paysd.no_pays = magd.no_pays)"
             + "LEFT JOIN pays AS payssd ON (payssd.no_pays = socd.no_pays)"
             + "LEFT JOIN magasin AS magc ON (magc.no_magasin = (CASE WHEN (e.typeent = " + (int)MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT + ") THEN e.no_magasin ELSE e.no_magasinlien END)) "
             + "LEFT JOIN societe AS socc ON (socc.no_societe = magc.no_societe) "
             + "LEFT JOIN pays AS paysc ON (paysc.no_pays = magc.no_pays)"
             + "LEFT JOIN pays AS payssc ON (payssc.no_pays = socc.no_pays)"
             + "LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }

        protected override string GetFromClause()
        {
            return "mvtmagasin AS e "
                   + "LEFT JOIN mvtent AS ee ON (ee.no_mvtent = e.no_mvtent) "
                   + "LEFT JOIN mvtlig AS l ON (e.no_mvtmagasin = l.no_mvtmagasin) "
                   + "LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) "
                   + "LEFT JOIN mvtdet AS d ON (l.no_mvtlig = d.no_mvtlig) "
                   + "LEFT JOIN article AS art ON (art.no_article = d.no_article) "
                   + "LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) "
                   + "LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) "
                   + "LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }

        protected override string GetNoEnt()
        {
            return "e.no_mvtmagasin";
        }

        protected override string GetNoLigne()
        {
            return "l.no_mvtlig";
        }

        /// <summary>
        /// Reads d.pvht or d.pvttc according to PrixHT, so the sale price, the remaining value in
        /// GetPVS and the column titles in ConstructSqlQuery all follow the same setting.
        /// </summary>
        protected override string GetPV()
        {
            if (PrixHT)
                return "d.pvht";
            else
                return "d.pvttc";
        }

        /// <summary>
        /// In tax-excluded mode the RETURNSOLDE value is divided by d.t_taxe1; for example, a value
        /// of 120 with t_taxe1 1.2 prints 100.
        /// </summary>
        protected override string GetPVS()
        {
            if (PrixHT)
                return "(RETURNSOLDE(d.no_article, CURRENT_DATE, true, true, true, true, '') / d.t_taxe1)";
            else
                return "RETURNSOLDE(d.no_article, CURRENT_DATE, true, true, true, true, '')";
        }

        protected override string GetPA()
        {
            if ((Params & ParamMvtEdition.CoutEntree) == ParamMvtEdition.CoutEntree)
                return "art.pamp";
            else
                return "d.paht";
        }

        /// <summary>
        /// Take qt_cde 10, qt_a 2, qt_mvtcde 5 and qt_mvt 9. Cancellation shows 2 and proof shows
        /// 9. Remainder shows 10 - 5 - 2 = 3. The default takes the larger of 10 - 2 = 8 and 9, so
        /// 9, and a classic slip never shows less than qt_mvt.
        /// </summary>
        protected override string GetQte()
        {
            switch (_TypeBon)
            {
                case CronArgsBon.TypeEditionBon.TEB_Annulation:
                    return "d.qt_a";
                case CronArgsBon.TypeEditionBon.TEB_PreuveTransfert:
                    return "d.qt_mvt";
                case CronArgsBon.TypeEditionBon.TEB_Reliquat:
                    return "(d.qt_cde - d.qt_mvtcde - d.qt_a)";
                default:
                    return "(greatest(d.qt_cde - d.qt_a, d.qt_mvt))";
            }
        }

        protected override string GetTaille()
        {
            return "taille.ordre";
        }

        protected override string GetProduit()
        {
            return "art.no_critmod";
        }



        /// <summary>
        /// The base query is built first and returned unchanged. Afterwards the {PVU} and {PVTU}
        /// column titles are rewritten under the current culture key, using text translated into
        /// the requested Culture, so they read as tax-excluded or tax-included per PrixHT.
        /// </summary>
        protected override String ConstructSqlQuery(TemplateObjet.ProgressTraitment LoadTraitment, CultureInfo Culture)
        {
            string query = base.ConstructSqlQuery(LoadTraitment, Culture);
            if (PrixHT)
            {
                foreach (var col in this.ColumnsDesc)
                {
                    if (col.UID == "{PVU}")
                    {
                        col.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PHT\nUnitaire");
                    }
                    else if (col.UID == "{PVTU}")
                    {
                        col.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PHT\nTotal");
                    }
                }
            }
            else
            {
                foreach (var col in this.ColumnsDesc)
                {
                    if (col.UID == "{PVU}")
                    {
                        col.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PTTC\nUnitaire");
                    }
                    else if (col.UID == "{PVTU}")
                    {
                        col.Title[LoadPack.CurrentCulture] = LoadPack.Translate(Culture, "PTTC\nTotal");
                    }
                }
            }
            return query;
        }

        /// <summary>
        /// On a proof-of-transfer slip with PrixAchatsSurPreuveTransfert off, purchase prices are
        /// refused before the base rule is consulted. In every other case the base decision stands.
        /// </summary>
        protected override bool CanShowPA()
        {
            if (_TypeBon == CronArgsBon.TypeEditionBon.TEB_PreuveTransfert && !PrixAchatsSurPreuveTransfert)
                return false;
            return base.CanShowPA();
        }
        
        /// <summary>
        /// When purchase prices can be shown, adds two hidden columns, a summed purchase total and
        /// the tax rate, and returns matching SQL expressions each prefixed by a comma. The
        /// expressions are appended in the same order as the columns, so both lists must change
        /// together. Otherwise it returns an empty string.
        /// </summary>
        protected override string AddSomeColumns(ref int Order, CultureInfo Culture, VReport.VReport Edition)
        {
            string x = "";

            if (CanShowPA())
            {
                ColumnParameter prhtr = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "PAHT Total"),
                    ElementFieldType.EFT_NUMERICFIELD, VReportAgregatMode.VRAM_Somme);
                prhtr.UID = "{PAHT_PR_TAXE}";
                prhtr.Visible = false;
                Edition.ColumnsDesc.Add(prhtr);
                // The total follows the slip type through GetQte; with paht 4 and a remainder
                // quantity of 3 it yields 12.
                x += ", d.paht * " + GetQte();

                ColumnParameter Taux_taxeUID = NewColumn(Culture, ref Order, LoadResources.LoadPack.Translate(Culture, "Taxe"),
                    ElementFieldType.EFT_NUMERICFIELD, VReportAgregatMode.VRAM_none);
                Taux_taxeUID.UID = "{TAUX_TAXE}";
                Taux_taxeUID.Visible = false;
                Edition.ColumnsDesc.Add(Taux_taxeUID);
                x += ", d.t_taxe1 ";
            }
            return
                x;
        }

        public BonsTransfert(ContexteMetier ctx, FilterComponent Filter, params string[] NoBons)
            : base(ctx, Filter, NoBons)
        {

            // Both settings are read after the base constructor has run, overriding the field
            // initializers.
            PrixHT = UserParams.GetBool("BTI_MPPV");
            PrixAchatsSurPreuveTransfert = UserParams.GetBool("BTI_PAsurPreuve");
        }

        /// <summary>
        /// The currency comes from the header's store, joined as mag in GetFromClause.
        /// </summary>
        protected override string GetNoMonnaie()
        {
            return "mag.no_monnaies";
        }

        /// <summary>
        /// Returns a title chosen by TypeBon, with the same four cases GetQte uses for quantities.
        /// </summary>
        public override string ToString()
        {
            switch(TypeBon)
            {
                case CronArgsBon.TypeEditionBon.TEB_Annulation:
                    return LoadResources.LoadPack.Translate("Qtés. Annulées du transfert");
                case CronArgsBon.TypeEditionBon.TEB_PreuveTransfert:
                    return LoadResources.LoadPack.Translate("Preuve de transfert");
                case CronArgsBon.TypeEditionBon.TEB_Reliquat:
                    return LoadResources.LoadPack.Translate("Reliquats de transfert");
                default:
                    return LoadResources.LoadPack.Translate("Bon de transfert");
            }
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            return new PFormatBonTransfert(this);
        }
    }
}
