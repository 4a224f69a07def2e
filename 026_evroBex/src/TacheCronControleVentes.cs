/*
 * Scheduled check that lists sales days still awaiting control and flags the run as an error when
 * any exist. Run builds the query and hands it to SQLDirectReader. The row handler appends one
 * line per day to an HTML message body and sets OutArgs.IsError. The closing paragraph and
 * OutArgs.Message are written only after Execute returns. With no matching rows the run ends
 * without error and the list is empty.
 */
using System.Linq;
using System.Text;
using RepGestionBase;
using RepGestionSQL;
using LoadResources;
using DalvaFen;
using norroZo.Utilitaire;
using TemplateObjet;

namespace evroBex
{
    /// <summary>
    /// Tache robot qui a pour objet de controler le bon achévement de la procédure de contrôle des ventes, et de donner l'alerte/le signal si nécessaire.
    /// </summary>
    public class TacheCronControleVentes : CronTacheWithArgs<CronArgsCV>
    {
        /// <summary>
        /// Exécute le robot
        /// </summary>
        /// <param name="ctx">gestionnaire de magasin virtuel</param>
        /// <param name="OutArgs">les éventuelles informations renvoyées par le robot</param>
        protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            // Starts false so that only a returned row, or an exception, turns the run into an
            // error.
            OutArgs.IsError = false;

            try
            {
                StringBuilder r = new StringBuilder();
                r.Append("SELECT e.date_vte, e.caisse, m.code_magasin, m.nom, m.ville, m.t_nomsociete ");
                r.Append("FROM entvte AS e ");
                r.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
                // Keeps days not closed (findejournee false) whose controle is non-empty; the
                // handler reads by index: 0 date, 1 caisse, 2 code_magasin, 3 nom, 4 ville, 5
                // t_nomsociete.
                r.Append("WHERE e.findejournee = false AND e.controle <> ''");

                StringBuilder msg = new StringBuilder();
                msg.AppendLine("<p class=\"hello\">");
                msg.AppendLine(LoadPack.Translate("Bonjour,"));
                msg.AppendLine("</p>");
                msg.AppendLine("<p>");
                msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
                msg.AppendLine("</p>");
                msg.AppendLine(LoadPack.Translate("Voici la liste des journées de ventes à contrôler:"));

                SQLDirectReader sdr = new SQLDirectReader(ctx.Pool, r.ToString());
                // The handler writes into the captured msg and OutArgs, so it must be attached
                // before Execute is called.
                sdr.DatasTraitment += (Reader, SqlDataResult) =>
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // une journée reste à contrôler : la tache devra envoyer une alerte
                        OutArgs.IsError = true;
                        Reader.CancelCheck();

                        // One line per day: the date, the store text built by PMagasin from code,
                        // name, city and company, then the register number; it ends with a newline
                        // rather than an HTML tag.
                        msg.AppendFormat(LoadPack.Translate(
                            "{0:d} magasin {1} caisse {2}\n"),
                            SqlDataResult.DataReader.GetDateTime(0),
                            ProcedureFormatage.PMagasin(
                                ctx.UserParams,
                                null,
                                SqlDataResult.DataReader.GetInt32(2),
                                SqlDataResult.DataReader.GetString(3),
                                SqlDataResult.DataReader.GetString(4),
                                SqlDataResult.DataReader.GetString(5)),
                            SqlDataResult.DataReader.GetInt32(1)
                            );
                    }
                };

                sdr.Execute(ctx.ProgressTraitment);

                msg.AppendLine("<p>");
                msg.AppendLine("</p>");
                msg.AppendLine("<p class=\"sign\">");
                msg.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                msg.AppendLine("</p>");

                OutArgs.Message = msg.ToString();
            }
            catch
            {
                // Marks the run failed and rethrows, so OutArgs.Message is left unset on this
                // path.
                OutArgs.IsError = true;
                throw;
            }
        }
    }
}
