/*
 * Runs a scheduled task that first triggers automatic archiving of period grand totals, then
 * builds an HTML message body and stores it in the task's output arguments.
 */
using System.IO.Compression;
using System.Text;
using static norroZo.Utilitaire.CronTache;

namespace evroBex
{
    public class TacheCronArgsGrandTotalPeriode : norroZo.Utilitaire.CronTacheWithArgs<CronArgsGrandTotalPeriode>
    {
        public TacheCronArgsGrandTotalPeriode() : base()
        {
        }

        protected override void Run(RepGestionBase.ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            // Archiving runs before the body is built, so if it throws, OutArgs.Message is never
            // set.
            MetierGrandTotalPeriode.ArchivageAuto(ctx, OutArgs);
            StringBuilder corps = new System.Text.StringBuilder();
            corps.AppendLine("<p class=\"hello\">");
            corps.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
            corps.AppendLine("</p>");
            corps.AppendLine("<p>");
            corps.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadResources.LoadPack.ProductName));
            corps.AppendLine("</p>");
            corps.AppendLine(LoadResources.LoadPack.Translate("Voici la liste des mois clôturés :"));
            // When the log lookup returns null, the closed-months heading is still written but has
            // no link after it.
            if (TemplateObjet.API.SUlogInfo.GetUlogInfo(ctx.Logs) != null)
            {
                corps.AppendLine(TemplateObjet.API.SUlogInfo.GetUlogInfo(ctx.Logs).GetLien());
            }
            

            corps.AppendLine("<p>");
            corps.AppendLine("</p>");
            corps.AppendLine("<p class=\"sign\">");
            corps.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
            corps.AppendLine("</p>");

            // The HTML leaves this method only through OutArgs.Message; nothing is sent here.
            OutArgs.Message = corps.ToString();
        }
    }
}
