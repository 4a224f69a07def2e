/*
 * Runs one automated EDI export: it picks an exporter from TypeExportEdit, lets it write files and
 * report names into two lists, and audits each report. The files are then delivered in one of two
 * ways. If MessageEdi is set and the URL protocol begins with "email", each non-empty file is sent
 * as the plain-text body of its own message and then deleted. Otherwise, if any file is non-empty,
 * every file is sent in one call with an HTML cover note. For the two ZALTAZO types, the exported
 * headers are then flagged through per-store replication batches. Failures are logged rather than
 * thrown, and the task reports an error whenever the log holds errors or warnings.
 */
using LoadResources;
using fenroLix.ExportationEDI;
using fenroLix.Utilitaire;
using norroZo.IMail;
using norroZo.Utilitaire;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using System;
using System.Collections.Generic;
using System.IO;
using TemplateObjet;
using static fenroLix.ExportationEDI.ExporteurRecadvZALTAZO;

namespace fenroLix.TacheCron
{
    public class TacheCronExportEDI : CronTacheWithArgs<CronArgsExportEDI>
    {
        protected override void Run(ContexteReplicateur ContexteMetier, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Reset here and set to true only by the log check near the end of the run.
            OutArgs.IsError = false;

            ExportationEDI.ParamExportEdi ParamExportEdit = new ExportationEDI.ParamExportEdi();

            // ParamExportEdit carries the configuration and the context into whichever exporter
            // the switch builds.
            ParamExportEdit.CronArgsExportEDI = _Configuration;
            ParamExportEdit.ContexteMetier = ContexteMetier;
            this.SansBuffer = _Configuration.SansBuffer;

            using (ContexteMetier.UseLog("Exportation"))
            {
                ContexteMetier.Logs.Info(LoadPack.StringFormat("Exportation EDI automatique"));

                // Export fills both lists. The email branch pairs them by position, so the report
                // at index i names the file at index i.
                List<string> Fichiers = new List<string>();
                List<string> Rapports = new List<string>();
                try
                {
                    ExportateurEDI Exportating = null;
                    // Every listed type gets its own exporter, each built from the same parameters
                    // and from LastExecutionWithoutError.
                    switch (_Configuration.TypeExportEdit)
                    {
                        case TypeExportEdit.Invrpt_35:
                            Exportating = new ExportateurInvrpt35(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35_Stock:
                            Exportating = new ExportateurInvrpt35_stock(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35DalsaDex:
                            Exportating = new ExportateurInvrpt35DalsaDex(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35Bestseller:
                            Exportating = new ExportateurInvrpt35Bestseller(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35Bestseller2010:
                            Exportating = new ExportateurInvrpt35Bestseller2010(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Slsrpt_35Bestseller2010:
                            Exportating = new ExporteurSlsrptBestseller2010(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Slsrpt_35Prinotro:
                            Exportating = new ExporteurSlsrptPrinotro(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Slsrpt:
                            Exportating = new ExportationEDI.ExporteurSlsrpt(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptDalsaDex:
                            Exportating = new ExportationEDI.ExporteurSlsrptDalsaDex(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptZALTAZO:
                            Exportating = new ExportationEDI.ExporteurSlsrpZALTAZO(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.RecadvZALTAZO:
                            Exportating = new ExportationEDI.ExporteurRecadvZALTAZO(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.SlsrptEsprit:
                            Exportating = new ExportationEDI.ExporteurSlsrptEsprit(ParamExportEdit, LastExecutionWithoutError);
                            break;
                        case TypeExportEdit.Invrpt_35Esprit:
                            Exportating = new ExportateurInvrpt35Esprit(ParamExportEdit, LastExecutionWithoutError);
                            break;

                    }

                    // Set before Export runs. The email branch below also uses the same flag when
                    // it reads the files back.
                    Exportating.RetourAlaLigne = _Configuration.RetourAlaLigne;
                    Exportating.Export(ContexteMetier, Fichiers, Rapports);
                    // Writes one audit entry per report name, whether or not the matching file
                    // turns out to be empty.
                    foreach (string Rapport in Rapports)
                    {
                        ContexteMetier.Logs.NF525.Audit110_ExportationDonnees(String.Format("Exportation : {0} dans le fichier : {1}", _Configuration.TypeExportEdit.ReturnDescription(), Rapport));
                    }
                    // IndexOf returns 0 only when the protocol starts with "email". A protocol
                    // that contains "email" further in does not qualify and goes to the attachment
                    // branch.
                    if (_Configuration.MessageEdi && _Configuration.URL.Protocol.IndexOf("email") == 0)
                    {
                        // Advances once per file, empty ones included, so each subject uses the
                        // matching report name, or none when it is missing.
                        int index = 0;
                        foreach (string File in Fichiers)
                        {
                            string NomRapport = index < Rapports.Count ? Rapports[index] : string.Empty;
                            index++;
                            // A zero-length file is only audited. No message is sent for it, and
                            // it is not deleted.
                            if ((new FileInfo(File)).Length <= 0)
                            {
                                ContexteMetier.Logs.NF525.Audit110_ExportationDonnees(String.Format("Exportation : {0} dans le fichier : {1} est vide", _Configuration.TypeExportEdit.ReturnDescription(), File));
                            }
                            else
                            {
                                // Each non-empty file gets its own ASCII, plain-text message,
                                // routed through the configured URL.
                                UMessage Mess = new UMessage();
                                Mess.Encoding = System.Text.Encoding.ASCII;
                                Mess.BigBodyIsHTML = false;
                                Mess.FTP_URL = _Configuration.URL;
                                // For example, subject "EDI" and report "R1" give "EDI R1". With
                                // no report name, the subject ends in a trailing space.
                                Mess.Subject = _Configuration.EmailSubject + " " + NomRapport;
                                // For example, "a; b" yields recipients "a" and "b". An empty
                                // segment, such as one left by a trailing ';', is added as an
                                // empty string.
                                foreach (string Email in _Configuration.EmailAddress.Split(';'))
                                {
                                    Mess.AddRecipient(Email.Trim());
                                }

                                System.Text.StringBuilder BigText = new System.Text.StringBuilder();
                                var tReader = new StreamReader(File);
                                try
                                {
                                    // With RetourAlaLigne, each line keeps a line break. Without
                                    // it, the lines are joined with no separator, so the file's
                                    // own line breaks are lost in the body.
                                    while (!tReader.EndOfStream)
                                    {
                                        if (_Configuration.RetourAlaLigne)
                                        {
                                            BigText.AppendLine(tReader.ReadLine());
                                        }
                                        else
                                        {
                                            BigText.Append(tReader.ReadLine());
                                        }
                                    }
                                }
                                finally
                                {
                                    // Closing in finally releases the file handle even if reading
                                    // throws, which the delete below needs.
                                    tReader.Close();
                                }

                                Mess.BigBody = BigText.ToString();
                                // The file is deleted only after Send returns. If Send throws,
                                // control jumps to the outer catch, the file stays on disk, and
                                // the later files in the list are not processed.
                                Mess.Send(ContexteMetier);
                                try
                                {
                                    // A failed delete is swallowed, so the file remains and the
                                    // loop carries on with the next one.
                                    System.IO.File.Delete(File);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    else
                    {

                        // Counts non-empty files, auditing the empty ones the same way the email
                        // branch does.
                        int NbFichierExport = 0;
                        foreach (string File in Fichiers)
                        {
                            if ((new FileInfo(File)).Length <= 0)
                            {
                                ContexteMetier.Logs.NF525.Audit110_ExportationDonnees(String.Format("Exportation : {0} dans le fichier : {1} est vide", _Configuration.TypeExportEdit.ReturnDescription(), File));
                            }
                            else
                            {
                                NbFichierExport++;
                            }
                        }

                        // The HTML body is built from translated paragraphs. Only the middle
                        // paragraph depends on whether any non-empty file exists.
                        System.Text.StringBuilder Body = new System.Text.StringBuilder();
                        Body.AppendLine("<p class=\"hello\">");
                        Body.AppendLine(LoadPack.Translate("Bonjour,"));
                        Body.AppendLine("</p>");
                        Body.AppendLine("<p>");
                        Body.AppendLine(LoadPack.StringFormat(
                            "Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données."
                            , LoadPack.ProductName));
                        Body.AppendLine("</p>");

                        Body.AppendLine("<p>");
                        if (NbFichierExport > 0)
                        {
                            Body.AppendLine(
                                LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe " +
                                    "à ce message électronique, une copie au format CSV."));
                        }
                        else
                        {
                            Body.AppendLine(
                                LoadPack.Translate("Cette exportation étant terminée, mais n'a produit aucune donnée exportable."));
                        }
                        Body.AppendLine("</p>");

                        Body.AppendLine("<p class=\"sign\">");
                        Body.AppendLine(
                            LoadPack.Translate("Le robot de tâches automatisées."));
                        Body.AppendLine("</p>");

                        string lSubject = _Configuration.EmailSubject;
                        // Only an exact empty string is replaced by the translated default. A null
                        // subject is passed on unchanged.
                        if (lSubject == string.Empty)
                        {
                            lSubject = LoadPack.Translate("Exportation de données EDI terminée");
                        }

                        if (NbFichierExport > 0)
                        {
                            // The arrays passed here include the empty files as well as the
                            // non-empty ones, together with every report name.
                            SendFiles(ContexteMetier, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", lSubject, Body.ToString(), Fichiers.ToArray(), Rapports.ToArray(), true, false);
                        }
                    }

                    // Batches are keyed by store number, so each store receives a single
                    // Instructions batch however many headers it owns.
                    Dictionary<long, Instructions> InstructionsToSend = new Dictionary<long, Instructions>();
                    switch (_Configuration.TypeExportEdit)
                    {
                        case TypeExportEdit.SlsrptZALTAZO:
                            // The cast holds because the first switch built an
                            // ExporteurSlsrpZALTAZO for this same TypeExportEdit.
                            foreach (var Ent in ((ExporteurSlsrpZALTAZO)Exportating).HEntVte)
                            {
                                if (InstructionsToSend.ContainsKey(Ent.Value.No_Magasin) == false)
                                {
                                    InstructionsToSend.Add(Ent.Value.No_Magasin, new Instructions());
                                }

                                // Queues an update that sets flag to 1 on the entvte row whose key
                                // is the header's No_Ent.
                                InstructionsToSend[Ent.Value.No_Magasin].Add(new InsUpdateMagic("entvte",
                                    new Field("flag", 1),
                                    Ent.Value.No_Ent.ToString()));
                            }
                            break;
                        case TypeExportEdit.RecadvZALTAZO:
                            // The cast holds for the same reason as above, this time with the
                            // receipt-advice exporter.
                            foreach (var Ent in ((ExporteurRecadvZALTAZO)Exportating).HEntCde)
                            {
                                if (InstructionsToSend.ContainsKey(Ent.Value.No_Magasin) == false)
                                {
                                    InstructionsToSend.Add(Ent.Value.No_Magasin, new Instructions());
                                }

                                // Here the entcde row is marked through flag2 rather than flag.
                                InstructionsToSend[Ent.Value.No_Magasin].Add(new InsUpdateMagic("entcde",
                                    new Field("flag2", 1),
                                    Ent.Value.No_Ent.ToString()));
                            }
                            break;

                    }

                    if (InstructionsToSend.Count > 0)
                    {
                        foreach(var InstructionsPerSite in InstructionsToSend)
                        {
                            // Each batch goes to the replicator at normal priority, addressed only
                            // to its own store through the store number as a string.
                            ContexteMetier.SendToReplicateur(InstructionsPerSite.Value, RepPriorities.Normal, JobTypes.Replication, new string[] { InstructionsPerSite.Key.ToString() });
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from exporting, sending or queueing lands here, and every step
                    // after the failing one is skipped. For example, if sending throws, no
                    // replication flags are queued. The log check and the closing message below
                    // still run.
                    IExtracteur.WriteException(ContexteMetier.Logs, e);
                }

                // A run that logged only warnings is also reported as an error.
                if (ContexteMetier.Logs.HasErrors || ContexteMetier.Logs.HasWarning)
                {
                    OutArgs.IsError = true;
                }

                ContexteMetier.Logs.Info(LoadPack.StringFormat("Fin du traitement"));
                // Appends a link to this run's log, using += so any message already present is
                // kept.
                OutArgs.Message += TemplateObjet.API.SUlogInfo.GetLien(ContexteMetier.Logs);
            }
        }
    }
}
