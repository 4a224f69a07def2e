/*
 * Scheduled task that recomputes recently modified sales days and reports their state afterwards.
 * A first query collects matching sales headers, records the earliest and latest sale date into
 * the shared ParameCaisse, and gathers their no_entvte ids. MAJJourneeNF525 is then built on that
 * same ParameCaisse, so the date bounds must be set first. After a fixed pause a second query
 * re-reads exactly those ids and writes one report line each. Errors mark the run failed and
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RepGestionBase;
using RepGestionSQL;
using LoadResources;
using DalvaFen;
using norroZo.Utilitaire;
using TemplateObjet;
using TemplateObjet.API;

namespace evroBex
{
    /// <summary>
    /// Tache robot qui met à jour les journées de ventes modifiées récemment
    /// et envoie le compte-rendu de l'état de ces journées après la mise à jour
    /// </summary>
    public class TacheCronMajVentes : CronTacheWithArgs<CronArgsMajVente>
    {
        /// <summary>
        /// Exécute le robot
        /// </summary>
        /// <param name="ctx">gestionnaire de magasin virtuel</param>
        /// <param name="OutArgs">les éventuelles informations renvoyées par le robot</param>
        protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            // Only an exception sets it to true; days still in error after the update do not.
            OutArgs.IsError = false;

            StringBuilder r = new StringBuilder();
            r.Append("SELECT distinct date_vte, m.code_magasin, m.nom, m.ville, m.t_nomsociete, ");
            r.Append("e.caisse, e.n_detail - e.n_maj, e.no_entvte ");
            r.Append("FROM entvte AS e ");
            r.Append("LEFT JOIN magasin AS m USING(no_magasin) ");
            // Keeps headers of configured stores modified since the last error-free run minus 8
            // minutes, so changes made just before that run are taken again; of the two date_vte
            // bounds the 10-day one always binds, since both must hold.
            r.AppendFormat("WHERE e.no_magasin IN({0}) and (e.t_lastmodif >= '{1}' and e.date_vte >= '{2}') and e.date_vte >= '{3}'",
                 StringSQL.GenerationIN(_Configuration.ParameCaisse.ListMagasin), StringSQL.FormatSQLDate(LastExecutionWithoutError.AddMinutes(-8)),
                 StringSQL.FormatSQLDate(System.DateTime.Now.AddDays(-30)), StringSQL.FormatSQLDate(System.DateTime.Now.AddDays(-10)));
            // si tous les caisses ne sont pas a jour on recupere les plages de caisses a mettre a jour
            if (!_Configuration.ParameCaisse.AllCaisse)
                r.AppendFormat(" AND caisse >= {0} AND caisse <= {1}",
                    _Configuration.ParameCaisse.CaisseDeb,
                    _Configuration.ParameCaisse.CaisseFin);

            try
            {
                // Ids from column 7 (no_entvte) of the headers found, reused as the IN list of the
                // second query.
                List<long> vte = new List<long>();

                /// message de base
                StringBuilder msg = new StringBuilder();
                msg.AppendLine("<p class=\"hello\">");
                msg.AppendLine(LoadPack.Translate("Bonjour,"));
                msg.AppendLine("</p>");
                msg.AppendLine("<p>");
                msg.AppendLine(LoadPack.StringFormat(
                    "Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.",
                     LoadPack.ProductName));
                msg.AppendLine("</p>");
                msg.AppendLine(LoadPack.Translate("Voici la liste des journées de ventes mises à jour :"));


                // determine la zone de dateDeb - dateFin des periodes a recuperer
                _Configuration.ParameCaisse.DateDeb = DateTime.MaxValue;
                // With MaxValue and MinValue as sentinels, the first row replaces both bounds; if
                // no row arrives DateFin stays MinValue, which is how the empty case is detected
                // below.
                _Configuration.ParameCaisse.DateFin = DateTime.MinValue;
                ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                {
                    DateTime datevte = data.DataReader.GetDateTime(0);
                    // Widens the range row by row: rows dated the 3rd, 7th and 5th give DateDeb
                    // the 3rd and DateFin the 7th.
                    if (_Configuration.ParameCaisse.DateDeb > datevte)
                        _Configuration.ParameCaisse.DateDeb = datevte;
                    if (_Configuration.ParameCaisse.DateFin < datevte)
                        _Configuration.ParameCaisse.DateFin = datevte;
                    // recupere la liste des vte concernes par les maj en cours uniquement pour raffraichir le tableau et afficher les résultats
                    vte.Add(data.DataReader.GetInt64(7));
                });

                // Stays null when nothing was updated, so no log link is added to the report
                // lines.
                ULogInfo uloginfo = null;
                if (_Configuration.ParameCaisse.DateFin == DateTime.MinValue)
                    msg.Append(LoadPack.Translate("Toutes les journées sont à jour"));
                else
                {
                    // lance la mise a jour des journees
                    MAJJourneeNF525 mng = new MAJJourneeNF525(_Configuration.ParameCaisse);
                    // The ParameCaisse passed in already carries the DateDeb and DateFin computed
                    // from the first query.
                    uloginfo = mng.MettreAJour(ctx);
                }

                // pause de 10 secondes
                System.Threading.Thread.Sleep(10000);

                // Same columns as the first query, but filtered only by the collected ids, so the
                // report covers exactly the days found before the update whatever their new
                // modification time; the 10-second wait above runs even when nothing was updated.
                r = new StringBuilder();
                r.Append("SELECT distinct date_vte, m.code_magasin, m.nom, m.ville, m.t_nomsociete, ");
                r.Append("e.caisse, e.n_detail - e.n_maj, e.no_entvte ");
                r.Append("FROM entvte AS e ");
                r.Append("LEFT JOIN magasin AS m USING(no_magasin) ");
                r.AppendFormat("WHERE no_entvte IN({0})", StringSQL.GenerationIN(vte));
                ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                {
                    DateTime datevte = data.DataReader.GetDateTime(0);
                    string result = LoadPack.Translate("Journée toujours en erreur");
                    // Column 6 is n_detail - n_maj; zero is reported as up to date, any other
                    // value keeps the error label.
                    if (data.DataReader.GetInt32(6) == 0)
                        result = LoadPack.Translate("Journée à jour");
                    msg.AppendFormat(LoadPack.Translate(
                        "{0:d} magasin {1} caisse {2} ({3})\n"),
                        datevte,
                        ProcedureFormatage.PMagasin(
                            ctx.UserParams,
                            null,
                            data.DataReader.GetInt32(1),
                            data.DataReader.GetString(2),
                            data.DataReader.GetString(3),
                            data.DataReader.GetString(4)),
                        data.DataReader.GetInt32(5), result
                        );
                    // The update log link is appended after every report line, not once for the
                    // whole report.
                    if (uloginfo != null) msg.Append(uloginfo.GetLien());
                });

                msg.AppendLine("<p>");
                msg.AppendLine("</p>");
                msg.AppendLine("<p class=\"sign\">");
                msg.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                msg.AppendLine("</p>");

                OutArgs.Message = msg.ToString();
            }
            catch
            {
                // Flags failure and rethrows; Message is never set on this path.
                OutArgs.IsError = true;
                throw;
            }
            
        }
    }
}
