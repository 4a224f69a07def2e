/*
 * Registers a data-export plugin that offers two scheduled tasks, photos and data, and makes them
 * available only when the licence allows. It also provides a helper that renders a report into
 * temporary PDF and/or CSV files and delivers them with an HTML message. SendPDF renders each
 * enabled format and collects the files. It then builds the body and subject and hands everything
 * to Task.SendFiles. Rendering failures are rethrown with a translated message, keeping the
 * original as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VReport.Formaters;
using VReport.ValueProviders;
using VReport.Renderer;
using EditionsSpec.Historiques;
using norroZo.Utilitaire;
using RepGestionBase;
using ManagedReports.Reports;
using ManagedReports.Cron;
using LoadResources;
using NetworkLayer.Comm;
using System.Data.OleDb;

namespace EditionsSpec.Common
{
    /// <summary>
	/// Classe des tâches péiodiques d'exportation de données
	/// </summary>
	public class PluginExport : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "DataExport";
        }

        /// <summary>
        /// Returns true only for a non-null licence holding at least one of the two extraction
        /// options; a null licence yields false.
        /// </summary>
        public override bool ControlLicence(IOLicence.IOLicence Licence)
        {
            if(Licence != null && Licence.ContainsAtLeastOne(IOLicence.IOLicenceOptions.ExtractionSued
                , IOLicence.IOLicenceOptions.ExtractionSurPhotos))
                return true;

            return false;
        }

        /// <summary>
        /// Each entry pairs a translated label, the cron task type, a configuration control type
        /// named by string and a translated category shared by both entries.
        /// </summary>
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            return new PlugIns.PluginEntry[] { 
				new PlugIns.PluginCronTache(LoadPack.Translate("Exportation de données"),
					typeof(EditionsSpec.Cron.Export),
					"ElneVel.CronTabConfControls.ArgsExportConf",
					LoadPack.Translate("Import - Export")),
				new PlugIns.PluginCronTache(LoadPack.Translate("Exportation de photos"),
					typeof(EditionsSpec.Cron.ExportPhotos),
					"ElneVel.CronTabConfControls.ArgsExportPhotosConf",
					LoadPack.Translate("Import - Export"))};
        }
    }

    public static class CronUtils
    {
        public static void SendPDF(ContexteReplicateur ctx, CronTache Task, IPrintableFormater Edition, CronArgsReport SendOptions)
        {
            string filename;
            // These two lists stay index-aligned: each temporary path is added together with its
            // display name, and both reach SendFiles as parallel arrays.
            List<string> attachements = new List<string>();
            List<string> attachinames = new List<string>();
            filename = "";

            // When empty editions must not be sent and this one is empty, nothing is rendered and
            // filename stays empty.
            if (SendOptions.DontSendIfEmpty &&
                Edition.IsEmpty)
                filename = "";
            else
            {
                if (SendOptions.ExportPDF)
                {
                    filename = ((VNWDaemon)ctx.Daemon).GetNewTmpFilename();
                    try
                    {
                        PDF pdf = new PDF(Edition);
                        // Advanced formatting is applied before the page size is set and before
                        // rendering writes to the temporary file.
                        SendOptions.AdvFormat(pdf, Edition);
                        pdf.PageType = SendOptions.PageSize;
                        pdf.Render(ctx.ProgressTraitment, ctx.UserParams, filename);

                        attachements.Add(filename);
                        attachinames.Add(SendOptions.FileNamePDF);
                    }
                    catch (Exception err)
                    {
                        throw new Exception(LoadPack.Translate("Erreur lors du rendu de l'analyse"), err);
                    }
                }

                if (SendOptions.ExportCSV)
                {
                    // Reusing filename means that, with both formats enabled, it ends up holding
                    // the CSV path.
                    filename = ((VNWDaemon)ctx.Daemon).GetNewTmpFilename();
                    try
                    {
                        var test = new CSVFormater(filename);
                        // The CSV separator comes from the user parameter "SepOptionsListes"
                        // rather than from the send options.
                        test.Separator = ctx.UserParams.GetString("SepOptionsListes");
                        test.Render((Edition as VReport.Formaters.VReportFormater));
                        attachements.Add(filename);
                        attachinames.Add(SendOptions.FileNameCSV);
                    }
                    catch (Exception err)
                    {
                        throw new Exception(LoadPack.Translate("Erreur lors du rendu de l'analyse"), err);
                    }
                }


            }

            var msg = new StringBuilder();
            msg.AppendLine("<p class=\"hello\">");
            msg.AppendLine(LoadPack.Translate("Bonjour,"));
            msg.AppendLine("</p>");
            msg.AppendLine("<p>");
            msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un {1}."
                , LoadPack.ProductName, Edition.ToString()));
            msg.AppendLine("</p>");
            msg.AppendLine("<p>");

            // An empty filename means nothing was rendered, either because the edition was skipped
            // as empty or because neither format was enabled, so the no-result paragraph is
            // chosen.
            if (filename == "")
            {
                msg.AppendLine(LoadPack.Translate("Votre analyse n'a générée aucun résultat, voilà pourquoi vous ne trouverez rien attaché à ce message."));
            }
            else
            {
                msg.AppendLine(LoadPack.Translate("Cette génération étant terminée, vous trouverez en pièces jointes une copie imprimable au format PDF."));
            }
            msg.AppendLine("</p>");
            msg.AppendLine("<p class=\"sign\">");
            msg.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
            msg.AppendLine("</p>");
            var m_sujet = SendOptions.EmailSubject;
            // Only an exactly empty subject is replaced by the default built from the edition and
            // product names; a null subject is passed through as is.
            if (m_sujet == string.Empty)
            {
                m_sujet = LoadPack.StringFormat("Votre {0} {1} est prêt !", Edition.ToString(), LoadPack.ProductName);
            }
            Task.SendFiles(ctx, SendOptions.FTP_URL, SendOptions.EmailAddress, SendOptions.NoDestinataire, SendOptions.Destinataires,
              m_sujet,
              msg.ToString(), attachements.ToArray(), attachinames.ToArray());
        }
    }
}
