/*
 * Builds the SQL pieces for printing purchase-order slips. Each override returns a fragment over
 * entcde headers, ligcde lines and detcde details, which the base Bons class assembles into its
 * report query. The quantity fragment depends on the slip type held in _TypeBon, and the price
 * fragments depend on flags in Params, so both must be set before the query is built. Header data
 * (store, company, supplier, collection) comes from a separate header query. The detail fragments
 * all rely on the aliases e, l, d, art, taille, crit and mod declared in GetFromClause.
 */
using System.Globalization;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Traitment;
using VReport.Traitment.Manager;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Commande;
using RepGestionBase;
using DalvaFen;
using TemplateObjet;
using VRBase = VReport.Configuration.Base;
using VReport.Configuration.Handlers;
using LoadResources;
using Filters;

namespace EditionsSpec.Bons
{
    public class BonsCommande : Bons
    {
        /// <summary>
        /// The header query selects the order's own fields, the store and company columns produced
        /// by GenerateSQLForMag and GenerateSQLForSoc under the aliases mag1, soc1, pays1 and
        /// pays2, and the supplier address. Every join is LEFT, so a header missing a store,
        /// supplier or collection still yields a row.
        /// </summary>
        protected override string GetEntInfos()
        {
            return "e.code_ent AS code, e.libelle AS lib, e.flag_type AS type, e.maj AS maj, coll.libelle AS collection, date_ent AS datecde, UPPER(e.t_lastmodif) AS lastmodif, "
                + GenerateSQLForMag("mag1", "soc1", "pays1") + ", " + GenerateSQLForSoc("soc1", "pays2") + ", "
                + "fourn.nom AS fournnom, fourn.adresse1 AS fournadr1, fourn.adresse2 AS fournadr2, fourn.adresse3 AS fournadr3, fourn.code_postal AS fourncp, fourn.ville AS fourncity, paysf.province AS fournprovince, paysf.pays AS fourncountry, fourn.tel1 AS fourntel1, fourn.fax AS fournfax, fourn.mail_sc AS fournmail "
                + "FROM entcde AS e "
                + "LEFT JOIN magasin AS mag1 ON (mag1.no_magasin = e.no_magasin) "
                + "LEFT JOIN societe AS soc1 ON (soc1.no_societe = mag1.no_societe) "
                + "LEFT JOIN pays AS pays1 ON (pays1.no_pays = mag1.no_pays)"
                + "LEFT JOIN pays AS pays2 ON (pays2.no_pays = soc1.no_pays) "
                + "LEFT JOIN fournisseur AS fourn ON (fourn.no_fournisseur = e.no_fournisseur) "
                + "LEFT JOIN pays AS paysf ON (paysf.no_pays = fourn.no_pays) "
                + "LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }

        protected override string GetFromClause()
        {
            return "entcde AS e "
                + "LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) "
                + "LEFT JOIN ligcde AS l ON (e.no_entcde = l.no_entcde) "
                + "LEFT JOIN detcde AS d ON (l.no_ligcde = d.no_ligcde) "
                + "LEFT JOIN article AS art ON (art.no_article = d.no_article) "
                + "LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) "
                + "LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) "
                + "LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }

        protected override string GetNoEnt()
        {
            return "e.no_entcde";
        }

        protected override string GetNoLigne()
        {
            return "l.no_ligcde";
        }

        /// <summary>
        /// Gives the quantity per detail row by slip type. For qt_cde 10, qt_ann 2 and qt_liv 5, a
        /// remainder slip shows 10 - 2 - 5 = 3, a cancellation slip 2, a proof slip 5, and any
        /// other type 10 - 2 = 8.
        /// </summary>
        protected override string GetQte()
        {
            switch (_TypeBon)
            {
                case CronArgsBon.TypeEditionBon.TEB_Annulation:
                    return "d.qt_ann";
                case CronArgsBon.TypeEditionBon.TEB_PreuveTransfert:
                    return "d.qt_liv";
                case CronArgsBon.TypeEditionBon.TEB_Reliquat:
                    return "(d.qt_cde - d.qt_ann - d.qt_liv)";
                default:
                    return "(d.qt_cde - d.qt_ann)";
            }
        }

        protected override string GetTaille()
        {
            return "taille.ordre";
        }

        /// <summary>
        /// With the DoubleMonnaie flag the choice is made per row in SQL: headers carrying
        /// no_double_monnaie use PV2 and the others keep PV.
        /// </summary>
        protected override string GetPV()
        {
            if ((Params & ParamMvtEdition.DoubleMonnaie) == ParamMvtEdition.DoubleMonnaie)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PV2 ELSE d.PV END";
            else
                return "d.PV";
        }

        protected override string GetProduit()
        {
            return "art.no_critmod";
        }

        /// <summary>
        /// Follows the same rule as GetPV, choosing PA2 over PA per row when DoubleMonnaie is set
        /// and the header has a no_double_monnaie.
        /// </summary>
        protected override string GetPA()
        {
            if ((Params & ParamMvtEdition.DoubleMonnaie) == ParamMvtEdition.DoubleMonnaie)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PA2 ELSE d.PA END";
            else
                return "d.PA";
        }

        /// <summary>
        /// When delivery dates are requested, a SurveyDateLiv is registered and UPPER(l.date_liv)
        /// is appended to the query in the same call, so the added survey and the added column stay
        /// paired.
        /// </summary>
        protected override void GetOtherSurvey(CultureInfo Culture, ref string Query, VReport.Configuration.Elements<SurveyParameter> Surveys)
        {
            if ((Params & ParamMvtEdition.AfficherDatesLivraison) > 0)
            {
                Surveys.Add(new BonsCommande.SurveyDateLiv());
                Query += ", UPPER(l.date_liv)";
            }
        }

        public BonsCommande(ContexteMetier ctx, Filters.FilterComponent Filter, params string[] NoBons)
            : base(ctx, Filter, NoBons)
        {
        }

        /// <summary>
        /// Appends the translated word "commande" to whatever title the base class produces.
        /// </summary>
        public override string ToString()
        {
            return (base.ToString() + " " + LoadResources.LoadPack.Translate("commande"));
        }

        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            return new PFormatBonCde(this);
        }
    }
}
