/*
 * Supplies the SQL fragments for movement slips over entmvt headers, ligmvt lines and detmvt
 * details, following the same pattern as the order slips. Unlike them, it uses a single delivered
 * quantity that does not depend on the slip type. Prices read Params flags, and a sale value at
 * today's date comes from the RETURNSOLDE database function. DoNotFilterQtyOnFlag returns a
 * condition on header flag_type values.
 */
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using TemplateObjet;
using RepGestionBase;
using VReport.Configuration.Handlers;
using Filters;
using DalvaFen;

namespace EditionsSpec.Bons
{
    public class BonsLivraison : Bons
    {
        /// <summary>
        /// Has the same header shape as the order slip, plus frais, with the date exposed as
        /// dateliv. All joins are LEFT, so a missing store, supplier or collection still returns
        /// the header.
        /// </summary>
        protected override string GetEntInfos()
        {
            return "e.code_ent AS code, e.libelle AS lib, e.flag_type AS type, e.maj AS maj, coll.libelle AS collection, date_ent AS dateliv, frais AS frais, UPPER(e.t_lastmodif) AS lastmodif, " 
                + GenerateSQLForMag("mag1", "soc1", "pays1") + ", "+ GenerateSQLForSoc("soc1", "pays2") + ", "
                + "fourn.nom AS fournnom, fourn.adresse1 AS fournadr1, fourn.adresse2 AS fournadr2, fourn.adresse3 AS fournadr3, fourn.code_postal AS fourncp, fourn.ville AS fourncity, paysf.province AS fournprovince, paysf.pays AS fourncountry, fourn.tel1 AS fourntel1, fourn.fax AS fournfax, fourn.mail_sc AS fournmail "
                +"FROM entmvt AS e "
                +"LEFT JOIN magasin AS mag1 ON (mag1.no_magasin = e.no_magasin) "
                +"LEFT JOIN societe AS soc1 ON (soc1.no_societe = mag1.no_societe) "
                +"LEFT JOIN pays AS pays1 ON (pays1.no_pays = mag1.no_pays)"
                +"LEFT JOIN pays AS pays2 ON (pays2.no_pays = soc1.no_pays)"
                +"LEFT JOIN fournisseur AS fourn ON (fourn.no_fournisseur = e.no_fournisseur) "
                +"LEFT JOIN pays AS paysf ON (paysf.no_pays = fourn.no_pays) "
                +"LEFT JOIN collection AS coll ON (coll.no_collection = e.no_collection)";
        }
        protected override string GetFromClause()
        {
            return "entmvt AS e "
                + "LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) "
                + "LEFT JOIN ligmvt AS l ON (l.no_entmvt = e.no_entmvt) "
                + "LEFT JOIN detmvt AS d ON (l.no_ligmvt = d.no_ligmvt) "
                + "LEFT JOIN article AS art ON (art.no_article = d.no_article) "
                + "LEFT JOIN libtaille AS taille ON (taille.no_libtaille = art.no_libtaille) "
                + "LEFT JOIN critmod AS crit ON (crit.no_critmod = art.no_critmod) "
                + "LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele)";
        }

        protected override string GetNoEnt()
        {
            return "e.no_entmvt";
        }

        protected override string GetNoLigne()
        {
             return "l.no_ligmvt";
        }

        protected override string GetTaille()
        {
            return "taille.ordre";
        }

        protected override string GetRFS()
        {
            return "mod.no_sous_famille";
        }

        protected override string GetQte()
        {
            return "d.qt_liv";
        }

        /// <summary>
        /// Builds a condition matching headers whose flag_type is one of the three listed codes.
        /// The text from StringSQL.GenerationIN is placed between the IN parentheses.
        /// </summary>
        protected override string DoNotFilterQtyOnFlag()
        {
            return string.Format("e.flag_type IN ({0})", StringSQL.GenerationIN(new int[] {
                257,
                256,
                261
            }));
        }

        protected override string GetPV()
        {
            if ((Params & ParamMvtEdition.DoubleMonnaie) == ParamMvtEdition.DoubleMonnaie)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PV2 ELSE d.PV END";
            else
                return "d.PV";
        }

        /// <summary>
        /// Evaluates RETURNSOLDE for each article at CURRENT_DATE, so the value follows the print
        /// date rather than the movement date.
        /// </summary>
        protected override string GetPVS()
        {
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }

        protected override string GetProduit()
        {
            return "art.no_critmod";
        }

        /// <summary>
        /// Flags are tested in order: DoubleMonnaie wins even when CoutEntree is also set.
        /// CoutEntree then swaps the line cost for the article's art.PAMP, and without either flag
        /// d.PA is used.
        /// </summary>
        protected override string GetPA()
        {
            if ((Params & ParamMvtEdition.DoubleMonnaie) == ParamMvtEdition.DoubleMonnaie)
                return "CASE WHEN (e.no_double_monnaie IS NOT NULL) THEN d.PA2 ELSE d.PA END";
            else if ((Params & ParamMvtEdition.CoutEntree) == ParamMvtEdition.CoutEntree)
                return "art.PAMP";
            else
                return "d.PA";
        }

        public BonsLivraison(ContexteMetier ctx, FilterComponent Filter, params string[] NoBons)
            : base(ctx, Filter, NoBons)
        {
        }

        /// <summary>
        /// Returns a fixed translated label, whereas the order slip extends the base title.
        /// </summary>
        public override string ToString()
        {
            return LoadResources.LoadPack.Translate("Bons de mouvement");
        }
    }
}
