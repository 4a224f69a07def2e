/*
 * Runs a scheduled EDI export from the task settings in _Configuration. Run builds the shared
 * ParamExportEdi, picks one exporter from the configured export type, and lets it fill two lists:
 * the produced file paths and their entry names. It then delivers the non-empty files in one of
 * two ways. If EDI messaging is on and the URL protocol starts with "email", each file's text
 * becomes its own message and the file is deleted. Otherwise all files go out through SendFiles
 * with an HTML body. For two export types, it then sends flag updates to the replicator, grouped
 * per store. Any exception is written to the log. The task is flagged as an error when the log
 * holds errors or warnings.
 */
namespace mellaNia.TacheCron
{
    using LoadResources;
    using mellaNia.ExportationEDI;
    using mellaNia.Utilitaire;
    using norroZo.IMail;
    using norroZo.Utilitaire;
    using norroZo;
    using DalvaFen;
    using DalvaFen.Constantes;
    using RepGestionBase;
    using RepGestionBase.Replication;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Serialization;
    using TemplateObjet;

    public class TacheCronExportEDI : CronTacheWithArgs<CronArgsExportEDI>
    {
        protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Starts as success; it is set to true only by the log check after the export.
            OutArgs.IsError = false;
            ParamExportEdi param = new ParamExportEdi();
            param.CronArgsExportEDI = this._Configuration;
            param.CronTraitment = ctx.ProgressTraitment;
            param.RepEnvironment = ctx.RepEnvironment;
            param.SqlConnection = ctx.SqlConnection;
            // Built from the same progress, connection and environment as the context, so the
            // exporter and this task use one set of resources.
            param.IEReplicateur = new IEReplicateur(ctx.ProgressTraitment, ctx.SqlConnection, ctx.RepEnvironment);
            // Takes its value from the settings on each run.
            this.SansBuffer = _Configuration.SansBuffer;

            // Everything logged up to the end of the task goes into the "Exportation" log scope,
            // including the final link appended to OutArgs.Message.
            using (ctx.UseLog("Exportation", true))
            {
                // Points the replicator helper at the context log, so the exception written in the
                // catch block below lands in the same log as the rest of the run.
                param.IEReplicateur.SetLog(ctx.Logs);

                ctx.Logs.Info(LoadPack.StringFormat("Exportation EDI automatique"));
                // Filled by Export: targetFilesName gets the paths of the files written, and
                // entFiles gets their entry names, which are used as audit entries and mail
                // subjects.
                List<string> targetFilesName = new List<string>();
                List<string> entFiles = new List<string>();

                try
                {
                    ExportateurEDI exportateurEDI = null;
                    // Every exporter gets the same param and LastExecutionWithoutError; only the
                    // concrete class differs by export type.
                    switch (_Configuration.TypeExportEdit)
                    {
                        case TypeExportEdit.Invrpt_35:
                            exportateurEDI = new ExportateurInvrpt35(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35_Stock:
                            exportateurEDI = new ExportateurInvrpt35_stock(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35DalsaDex:
                            exportateurEDI = new ExportateurInvrpt35DalsaDex(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35Bestseller:
                            exportateurEDI = new ExportateurInvrpt35Bestseller(param, LastExecutionWithoutError);
                            break;

                        case TypeExportEdit.Invrpt_35Bestseller2010:
                            exportateurEDI = new ExportateurInvrpt35Bestseller2010(param, LastExecutionWithoutError);
                            break;

                        case TypeExportEdit.Slsrpt:
                            exportateurEDI = new ExporteurSlsrpt(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Slsrpt_35Bestseller2010:
                            exportateurEDI = new ExporteurSlsrptBestseller2010(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Slsrpt_35Prinotro:
                            exportateurEDI = new ExporteurSlsrptPrinotro(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptDalsaDex:
                            exportateurEDI = new ExporteurSlsrptDalsaDex(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptZALTAZO:
                            exportateurEDI = new ExporteurSlsrpZALTAZO(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.RecadvZALTAZO:
                            exportateurEDI = new ExporteurRecadvZALTAZO(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptEsprit:
                            exportateurEDI = new ExporteurSlsrptEsprit(param, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35Esprit:
                            exportateurEDI = new ExportateurInvrpt35Esprit(param, LastExecutionWithoutError);
                            break;
                    }

                    // Set before Export, and read again below to decide whether line breaks are
                    // kept in mailed bodies.
                    exportateurEDI.RetourAlaLigne = _Configuration.RetourAlaLigne;
                    exportateurEDI.Export(ctx, targetFilesName, entFiles);
                    foreach (string item in entFiles)
                    {
                        // One audit entry per entry name, whether or not its file turns out empty.
                        ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation : {0} dans le fichier : {1}", EnumDescription.ReturnDescription(_Configuration.TypeExportEdit), item));
                    }
                    // On controle si l'envois d'email est activé
                    if (_Configuration.MessageEdi && _Configuration.URL.Protocol.IndexOf("email") == 0)
                    {
                        // The counter advances once per target file, empty ones included, so each
                        // subject uses the matching entry name, or none when it is missing.
                        int i = 0;
                        foreach (string file in targetFilesName)
                        {
                            string entName = i < entFiles.Count ? entFiles[i] : string.Empty;
                            i++;
                            // Empty files are logged and skipped before any send or delete, so
                            // they stay on disk in this branch.
                            if (new FileInfo(file).Length <= 0)
                            {
                                ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation : {0} dans le fichier : {1} est vide", EnumDescription.ReturnDescription(_Configuration.TypeExportEdit), file));
                                continue;
                            }
                            UMessage message = new UMessage();
                            message.Encoding = Encoding.ASCII;
                            message.BigBodyIsHTML = false;
                            message.FTP_URL = _Configuration.URL;
                            // With EmailSubject "Stock" and entry name "E1", the subject is "Stock
                            // E1". With no matching entry, it is "Stock " with a trailing space.
                            message.Subject = _Configuration.EmailSubject + " " + entName;
                            // Addresses are separated by ';' and trimmed, so "a@x; b@y" gives two
                            // recipients.
                            foreach (string address in _Configuration.EmailAddress.Split(';'))
                            {
                                message.AddRecipient(address.Trim());
                            }

                            StringBuilder buff = new StringBuilder();
                            using (StreamReader reader = new StreamReader(file))
                            {
                                while (!reader.EndOfStream)
                                {
                                    // With RetourAlaLigne true, each line keeps a line break.
                                    // Otherwise the lines are joined with no separator, so the
                                    // lines "A" and "B" become "AB".
                                    if (_Configuration.RetourAlaLigne == true)
                                    {
                                        buff.AppendLine(reader.ReadLine());
                                    }
                                    else
                                    {
                                        buff.Append(reader.ReadLine());
                                    }
                                }
                            }

                            message.BigBody = buff.ToString();
                            message.Send(ctx);

                            try
                            {
                                // Runs only after Send returns. A failed delete is ignored and
                                // leaves the file in place.
                                File.Delete(file);
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // Unlike the counter in the email branch, this one counts only non-empty
                        // files, and it decides both the body text and whether anything is sent.
                        int i = 0;
                        foreach (string file in targetFilesName)
                        {
                            if (new FileInfo(file).Length <= 0)
                            {
                                ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation : {0} dans le fichier : {1} est vide", EnumDescription.ReturnDescription(_Configuration.TypeExportEdit), file));
                                continue;
                            }
                            else
                            {
                                i++;
                            }
                        }

                        // The HTML body uses the classes "hello" and "sign" on its paragraphs.
                        StringBuilder Body = new StringBuilder();
                        Body.AppendLine("<p class=\"hello\">");
                        Body.AppendLine(LoadPack.Translate("Bonjour,"));
                        Body.AppendLine("</p>");
                        Body.AppendLine("<p>");
                        Body.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
                        Body.AppendLine("</p>");
                        Body.AppendLine("<p>");
                        // With two files where one is empty, i is 1 and the body announces an
                        // attached copy; with all files empty, it says no data was produced.
                        if (i > 0)
                        {
                            Body.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                        }
                        else
                        {
                            Body.AppendLine(LoadPack.Translate("Cette exportation étant terminée, mais n'a produit aucune donnée exportable."));
                        }
                        Body.AppendLine("</p>");
                        Body.AppendLine("<p class=\"sign\">");
                        Body.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                        Body.AppendLine("</p>");
                        string subject = _Configuration.EmailSubject;
                        // An empty subject in the settings falls back to a translated default.
                        if (subject == string.Empty)
                        {
                            subject = LoadPack.Translate("Exportation de données EDI terminée");
                        }

                        if (i > 0)
                        {
                            // Called only when at least one file has data, but it is given the
                            // full lists, empty files included.
                            SendFiles(ctx, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", subject, Body.ToString(),
                                           targetFilesName.ToArray(), entFiles.ToArray(), true, false);
                        }
                    }

                    // Keyed by store number, so each store receives one instruction batch, however
                    // many documents it has.
                    Dictionary<long, Instructions> updateSlsrpt = new Dictionary<long, Instructions>();
                    // Only the two ZALTAZO export types mark their source rows; every other type
                    // sends no update.
                    switch (_Configuration.TypeExportEdit)
                    {
                        case TypeExportEdit.SlsrptZALTAZO:
                            // The cast reads the sales headers collected by the ZALTAZO exporter;
                            // the selected export type guarantees the instance has that type.
                            foreach (var item in ((ExporteurSlsrpZALTAZO)exportateurEDI).HEntVte)
                            {
                                if (!updateSlsrpt.ContainsKey(item.Value.No_Magasin))
                                {
                                    updateSlsrpt.Add(item.Value.No_Magasin, new Instructions());
                                }
                                // Each exported sales header gets an update that sets "flag" to 1
                                // on entvte, keyed by its No_Ent.
                                updateSlsrpt[item.Value.No_Magasin].Add(new InsUpdateMagic("entvte", new RepGestionBase.Replication.Field("flag", 1), item.Value.No_Ent.ToString()));
                            }
                            break;
                        case TypeExportEdit.RecadvZALTAZO:
                            foreach (var item in ((ExporteurRecadvZALTAZO)exportateurEDI).HEntCde)
                            {
                                if (!updateSlsrpt.ContainsKey(item.Value.No_Magasin))
                                {
                                    updateSlsrpt.Add(item.Value.No_Magasin, new Instructions());
                                }
                                // Receipt exports set "flag2" on entcde instead of "flag", keyed
                                // the same way.
                                updateSlsrpt[item.Value.No_Magasin].Add(new InsUpdateMagic("entcde", new RepGestionBase.Replication.Field("flag2", 1), item.Value.No_Ent.ToString()));
                            }
                            break;
                    }
                    if (updateSlsrpt.Count > 0)
                    {
                        foreach (var item in updateSlsrpt)
                        {
                            // The store number, as a string, is the target of each batch. Because
                            // this runs after sending, an exception during sending skips these
                            // updates.
                            ctx.SendToReplicateur(item.Value, RepPriorities.Normal, JobTypes.Execute, item.Key.ToString());
                        }
                    }

                } catch (Exception EEx)
                {
                    // The exception is logged and not rethrown, so the run still reaches the error
                    // check and the final log lines.
                    param.IEReplicateur.WriteException(EEx);
                }
                // Warnings alone are enough to mark the run as an error.
                if (ctx.Logs.HasErrors || ctx.Logs.HasWarning)
                    OutArgs.IsError = true;
                ctx.Logs.Info(LoadPack.StringFormat("Fin du traitement"));
                // Appends a link to the log, built from ctx.Logs, to the task's output message.
                OutArgs.Message += API.SUlogInfo.GetLien(ctx.Logs);
            }
        }
    }

}
