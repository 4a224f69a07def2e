/*
 * Windows form that lists prepared print jobs from the prepaimpression table and lets the user
 * print them, allow them to be printed again, quarantine them or restore them. The constructor
 * reads the current rights once; without the preparation right, the list is limited to the user's
 * own store and _Rights stays false, which makes CheckPrepasSelect block printing of rows already
 * printed. Each action reads keys from the selection on the UI thread, then does its database work
 * inside a Traitment delegate that sends instructions to the replicator and throws a RepException
 * on any answer other than SucceedWithModification. The completion handlers reload the list. Label
 * jobs are printed through a port, through generated label sheets, or as an A4 PDF handed to an
 * external reader located by DetectFoxitReader, which ImprimePDF also uses for standalone PDF
 * printing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using ObnoTor;
using Browse;
using Listes;
using System.IO;
using VegaControl;
using DalvaFen.Erreurs;
using System.Text;
using ImpressionDirect.PlanchesEtiquettes;
using DesignProgress;
using TemplateObjet;
using TemplateObjet.API;
using LienSGBDM.Impressions;
using ImpressionDirect;
using PlanchesEtiquettes = ImpressionDirect.PlanchesEtiquettes;
using EditionsSpec.TravailPrepare;
using RepGestionBase.Replication;
using VegaControl.Templates;
using Microsoft.Win32;
using Port;
using logger;
using static LoadResources.LoadPack;
using System.Linq;
using LienSGBDM;
using RepGestionSQL;
using System.Windows.Forms;

namespace ElneVel.PreparationImpression
{
    public class PrepasImpression : VForm
    {
        /// <summary>
        /// True only when the user holds the preparation right. CheckPrepasSelect does nothing
        /// while it is true, so such users may print rows whose status is already Printed.
        /// </summary>
        private bool _Rights = false;

        /// <summary>
        /// Sets up formatting and then applies the rights. Hiding columns and disabling buttons
        /// here is the only rights gate on the UI; the print handler checks the preparation right
        /// again per row, against the database state.
        /// </summary>
        public PrepasImpression()
        {
            InitializeComponent();

            // The destination store column is rendered with the Mail header format under the "m"
            // alias, which matches the magasin table alias in the list's SQL join.
            AutoFormat.ForceFormat(bColMagDest, FormatHeaderType.Mail, "m");
            // The type and status cells go through ManagePrepaImpression formatters. The status
            // cell then holds an object[] whose first element is the numeric status, which is how
            // the handlers below read it.
            bColTypeImpression.procStyle = new DalvaFen.ProcedureFormatage.PTransform(ManagePrepaImpression.PTypeImpression);
            bColStatut.procStyle = new DalvaFen.ProcedureFormatage.PTransform(ManagePrepaImpression.PStatutImpression);

            bColNoPrepa.FormatChamp = DalvaFen.ColumnCasing.Majuscules;
            bColNoPrepa.procStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PCode);

            // Users without the preparation right only see preparations of their own store, cannot
            // see the destination or last print date, and cannot re-enable printing.
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PreparerImpression))  //Accès restreint à ses prépas
            {
                // The store number is embedded as a SQL literal, with single quotes doubled so a
                // value like O'X becomes 'O''X'.
                listeAvecBouton1.SqlAddWhere = string.Format("p.no_magasin = '{0}'", Convert.ToString(Parametre.CurrentUser.Params.No_Magasin).Replace("'", "''"));
                bColMagDest.Cacher();
                bColDateLastImpr.Cacher();
                vButtonReImpression.Enabled = false;
            }
            else
            {
                _Rights = true;
            }

            // Without the label printing right, both quarantine and printing are disabled.
            // CheckPrepasSelect can later change the print button for users without the
            // preparation right.
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.ImpressionsEtiquettes))
            {
                vButtonDelete.Enabled = false;
                vButtonImprimer.Enabled = false;
            }
        }

        /// <summary>
        /// Raised by timer1 (Interval 30000, so every 30 seconds) to reload the list and pick up
        /// status changes made by other users.
        /// </summary>
        private void refresh_Tick(object sender, EventArgs e)
        {
            listeAvecBouton1.GeneListe();
        }

        /// <summary>
        /// Sets every selected preparation whose status is Printed back to ToPrint in one mass
        /// update, then logs a ReImpression action. Rows in any other status are skipped, and
        /// nothing is sent if none qualify.
        /// </summary>
        private void vButtonReImpression_Click(object sender, EventArgs e)
        {
            if (!listeAvecBouton1.SelectValide())
            {
                return;
            }
            Dictionary<string, ParamsImpression> nos_prepa = new Dictionary<string, ParamsImpression>();
            foreach (BListViewItem item in listeAvecBouton1.GetMultiSelect())
            {
                // The status cell holds an object[]; its first element is compared to the Printed
                // code.
                if (Convert.ToInt32(((object[])item.data[bColStatut.Index].donnee)[0]) == (int)StatutImpression.Printed)
                {
                    // The cell just past the visible columns is read as the preparation number and
                    // becomes the dictionary key. Dictionary.Add throws if the same number appears
                    // twice in the selection.
                    string noPrepa = item.data[listeAvecBouton1.Columns.Count].donnee.ToString();
                    int nbPages = int.Parse(item.data[bColNbPages.Index].donnee.ToString());
                    int nbEti = int.Parse(item.data[bColNbPages.Index].donnee.ToString());
                    // Only label jobs are rebuilt here; the XML parameters and the last two
                    // strings are left empty, since the values are only passed to the log call.
                    var param = new ParamsImpression(noPrepa, TypeImpression.Etiquettes, "", item.data[bColLibelle.Index].donnee.ToString(), nbPages, nbEti, "", "");

                    nos_prepa.Add(noPrepa, param);
                }
            }

            if (nos_prepa.Count > 0)
            {
                Traitment trt = new Traitment();
                // Runs in the Traitment worker: a single InstructionUpdateMasse on prepaimpression
                // sets statut to ToPrint for all collected keys.
                trt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate (Traitment Source, ProgressStats Stats)
                {
                    RepClient.RepMessage mess = SGBDM.SendToReplicateur(Source, new RepGestionBase.Replication.InstructionUpdateMasse("prepaimpression", 
                        new Field[] { new Field("statut", (int)StatutImpression.ToPrint) }, 
                        new List<string>(nos_prepa.Keys)));

                    // Any answer other than SucceedWithModification aborts before logging, so
                    // nothing is logged for a failed update.
                    if (mess.AnswerCode != RepClient.RepMessage.eRetourResul.SucceedWithModification)
                        throw new RepGestionBase.RepException(mess);

                    ManagePrepaImpression.Log(Source, TypeAction.ReImpression, nos_prepa.Values, SGBDM.ListeConnexions.BaseSchema);
                });
                trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    // The list is reloaded only when the update succeeded; after a failure it
                    // keeps the old statuses.
                    if (Error == null)
                    {
                        listeAvecBouton1.GeneListe();
                    }
                });
                trt.BeginExecute(this);
            }
        }

        /// <summary>
        /// Prints or opens a PDF given either as a file name or as a stream; with neither it
        /// returns at once. directPrintToPrinter picks the mode: null opens the file with no flag,
        /// "" adds /p, and a name adds /t followed by that printer name.
        /// </summary>
        public static void ImprimePDF(Form form, string directPrintToPrinter = null, string nomFichierPDF = null, Stream dataPDF = null)
        {
            if (nomFichierPDF == null && dataPDF == null) { return; }

            bool nomFichierPDFTMP = false;
            bool FoxitOuvert = false;
            // FoxitOuvert is set only if DetectFoxitReader finished its per-user settings step;
            // exePathRaw is a quoted executable path, or "" when none was found.
            string exePathRaw = DetectFoxitReader(form, ref FoxitOuvert);
            if (FoxitOuvert && exePathRaw != "") //le programme Foxit est installé
            {
                if (nomFichierPDF == null)
                {
                    // A stream is copied to a temporary .pdf file, and nomFichierPDFTMP marks it
                    // for deletion once the reader exits.
                    nomFichierPDF = Path.GetTempFileName() + ".pdf";
                    using (FileStream fichierLocal = File.Create(nomFichierPDF))
                    {
                        dataPDF.CopyTo(fichierLocal);
                    }
                    nomFichierPDFTMP = true;
                }

                var parametres = new StringBuilder();
                if (directPrintToPrinter != null)
                {
                    if (directPrintToPrinter != "")
                    {
                        parametres.Append("/t");
                    }
                    else
                    {
                        parametres.Append("/p");
                    }
                }
                parametres.Append(" \"" + FormatString.Escape(nomFichierPDF, false, true, false, false) + "\" ");
                if (directPrintToPrinter != null && directPrintToPrinter != "")
                {
                    parametres.Append(" \"");
                    parametres.Append(FormatString.Escape(directPrintToPrinter, false, true, false, false));
                    parametres.Append("\"");
                }

                Process printPdf = Process.Start(exePathRaw, parametres.ToString());
                if (nomFichierPDFTMP)
                {
                    // Cleanup runs on a separate thread so the caller is not blocked while the
                    // reader runs. After the process exits, deletion is tried up to 10 times,
                    // waiting 1 second after each failure while the file is still locked.
                    new System.Threading.Thread(() =>
                    {
                        printPdf.WaitForExit(); //on attend que l'impression soit terminée

                        int i = 0;
                        while (File.Exists(nomFichierPDF) && i < 10) {
                            i += 1;
                            try
                            {
                                File.Delete(nomFichierPDF);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(1000);    //fichier toujours utilisé, on attend 1 seconde et on retente
                            }
                        }
                        
                    }).Start();
                }
            }
            else
            {
                //Propositions d'installer Foxit Reader
                if (exePathRaw != "")
                {
                    // A path was found but the settings step failed, so the user is offered to
                    // launch the reader to update it.
                    if (MessageBox.Show(Translate("Vous devez mettre à jour Foxit Reader pour utiliser les impressions PDF.\n Voulez lancer le programme pour effectuer la mise à jour ? (dans Aide > Vérifier les mise à jour)"), "Foxit Reader est requis", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        Process.Start(exePathRaw);
                    }
                }
                else
                {
                    // No executable was found, so the user is offered the download page in the
                    // default browser.
                    if (MessageBox.Show(Translate("Vous devez installer Foxit Reader pour utiliser les impressions PDF. Voulez le télécharger ?"), "Foxit Reader est requis", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        Process.Start("http://www.foxitsoftware.com/pdf/reader/");
                    }
                }
            }
        }

        /// <summary>
        /// Prints the selected preparations. Keys are read under a lock on the list before the
        /// worker starts; the worker then rereads each row from the database so it acts on current
        /// statuses rather than on the displayed ones.
        /// </summary>
        private void vButtonImprimer_Click(object sender, EventArgs e)
        {
            List<string> nos_prepa = new List<string>();

            lock (listeAvecBouton1)
            {
                if (!listeAvecBouton1.SelectValide())
                {
                    return;
                }
                //récupération des infos avant utilisation du thread (condition d'erreur de no_etiquette dans le réplicateur)
                foreach (BListViewItem item in listeAvecBouton1.GetMultiSelect())
                {
                    nos_prepa.Add(listeAvecBouton1.GetChampDeReference(item).ToString());
                }
            }

            PlanchesEtiquettes.PlancheResult[] pes = null;
            Traitment trt = new Traitment();
            Dictionary<string, ParamsImpression> impressions = new Dictionary<string, ParamsImpression>();
            trt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate (Traitment Source, ProgressStats Stats)
            {
                // The columns are read by position below: 0 key, 1 status, 2 type, 3 XML
                // parameters, 4 label, 5 page count, 6 label count.
                StringBuilder sb = new StringBuilder("SELECT no_prepaimpression, statut, typeimpression, paramsxml, libelle, nbpages, nbetiquettes ");
                sb.AppendFormat("FROM prepaimpression WHERE no_prepaimpression IN ({0})", DalvaFen.StringSQL.GenerationIN(nos_prepa));
                var dr = new SQLDirectReader(SGBDM.ListeConnexions, sb.ToString());
                dr.DatasTraitment += (r, arg2) =>
                {
                    while (arg2.DataReader.Read())
                    {
                        r.CancelCheck();
                        string noPrepa = arg2.DataReader.GetString(0);
                        // A row printed since the list was loaded stops the whole batch for users
                        // without the preparation right. Rows already handled are not touched at
                        // that point, because printing starts only after every row has been read.
                        if (arg2.DataReader.GetInt32(1) == (int)StatutImpression.Printed)
                        {
                            if (!SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PreparerImpression))
                                throw new Exception(Translate("La préparation vient d'être imprimée par un autre utilisateur !"));
                        }

                        int nbEtiq = arg2.DataReader.GetInt32(6);
                        int nbPages = arg2.DataReader.GetInt32(5);
                        TypeImpression typeImp = (TypeImpression)arg2.DataReader.GetInt32(2);
                        // The total passed to ParamsImpression is pages plus labels, for example 2
                        // pages and 40 labels give 42, and the page count is passed next.
                        impressions.Add(noPrepa, new ParamsImpression(noPrepa, typeImp, arg2.DataReader.GetString(3), arg2.DataReader.GetString(4), nbPages + nbEtiq, nbPages, "", ""));
                    }
                };
                dr.Execute(Source);

                bool FoxitOuvert = false;
                // Detected once per batch; the result decides whether label jobs can go the A4 PDF
                // route.
                string exePathImpression = DetectFoxitReader(this, ref FoxitOuvert);
                foreach (var impression in impressions)
                {
                    // A row whose XML parameters are null cannot be printed. The exception aborts
                    // the batch, and preparations processed before it stay marked as printed.
                    if (impression.Value.XmlParams == null)
                        throw new Exception(Translate("Travail d'impression introuvable !"));

                    if (impression.Value.typeImpression == TypeImpression.Etiquettes)
                    {
                        // When LoadFromXML returns null, jobs that start with the legacy planche
                        // XML header are rejected outright. Any other content is reloaded with
                        // LoadFromXMLWithError so that the real parse error is raised.
                        var travail = TravailImpressionPreparee.LoadFromXML(impression.Value.XmlParams);

                        if (travail == null)
                        {
                            if (impression.Value.XmlParams.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?><TravailImpressionPlanche"))
                            {
                                throw new Exception(Translate("Les travaux d'impression générés avec une ancienne version ne sont plus supportés par cette version de Polaris."));
                            }

                            travail = SerializableXml<TravailImpressionPreparee>.LoadFromXMLWithError(impression.Value.XmlParams);
                        }

                        // Three routes, checked in this order: a configured port, when the
                        // EltronBon option is set; generated label sheets, when DirectBon is set
                        // or no reader is usable; otherwise the A4 PDF stored in the job.
                        if (ImpressionDirect.ParamIDirect.OptionIDirect.EltronBon)
                        {
                            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortEltron.TypeDePort == Port.TypeDePort.Inconnu)
                            {
                                throw new Exception(Translate("Aucun port d'imprimante paramétré"));
                            }
                            // In the port and sheet routes the status is set to Printed with the
                            // current date before printing, so a printing failure leaves the row
                            // marked Printed.
                            var mess = SGBDM.SendToReplicateur(Source, new RepGestionBase.Replication.InstructionUpdate("prepaimpression", new Field[] { new Field("statut", (int)StatutImpression.Printed), new Field("dateimpression", DateTime.Now) }, impression.Key));
                            if (mess.AnswerCode != RepClient.RepMessage.eRetourResul.SucceedWithModification)
                                throw new RepGestionBase.RepException(mess);

                            ImpressionDirect.ParamIDirect.OptionIDirect.PortEltron.PrintEtiquetteBon(new LienSGBDM.ContexteFrontEnd(Source), Port.OptionBons.CreateFromTravailImpressionPreparee(travail));
                        }
                        else if (ImpressionDirect.ParamIDirect.OptionIDirect.DirectBon || !FoxitOuvert || exePathImpression == "")
                        {
                            // The sheets are built from the job's movement type, line numbers and
                            // label parameters, and then each one is rendered and printed with the
                            // current culture.
                            pes = PlanchesEtiquettes.PlancheGenerator.CreatePlanchesForMvt(new LienSGBDM.ContexteFrontEnd(Source), travail.TypeMvt, null, travail.NoLigBons, null, travail.ParamsEtiqEdit, false);

                            var mess = SGBDM.SendToReplicateur(Source, new RepGestionBase.Replication.InstructionUpdate("prepaimpression", new Field[] { new Field("statut", (int)StatutImpression.Printed), new Field("dateimpression", DateTime.Now) }, impression.Key));
                            if (mess.AnswerCode != RepClient.RepMessage.eRetourResul.SucceedWithModification)
                                throw new RepGestionBase.RepException(mess);

                            foreach (var pe in pes)
                            {
                                VReporter.BuildAndPrint(Source, pe.PlancheEtiquette, LoadResources.LoadPack.CurrentCulture);
                            }
                        }
                        else
                        {
                            // An empty b64PDF means no A4 rendering was stored for the job, so the
                            // batch stops.
                            if (travail.b64PDF == "")
                                throw new Exception(Translate("L'impression A4 n'est pas disponible pour ce travail d'impression !"));

                            if (FoxitOuvert && exePathImpression != "") //le programme pour imprimer les PDF est installé
                            {
                                // GetRandomFileName returns a name with a three-character
                                // extension, such as abcdefgh.xyz; dropping the last three
                                // characters and appending pdf gives abcdefgh.pdf.
                                string filenameA4PDF = Path.GetRandomFileName();
                                filenameA4PDF = filenameA4PDF.Remove(filenameA4PDF.Length - 3) + "pdf";
                                //base64 vers fichier pdf
                                byte[] PDFReceived = Convert.FromBase64String(travail.b64PDF);
                                string contenuFichierPDF = Path.GetTempPath() + filenameA4PDF;
                                // FileMode.CreateNew throws if a file with that name already
                                // exists in the temp folder.
                                FileStream pdfFile = new FileStream(contenuFichierPDF, FileMode.CreateNew);
                                pdfFile.Write(PDFReceived, 0, PDFReceived.Length);
                                pdfFile.Close();
                                var fileParams = "\"" + contenuFichierPDF + "\"";

                                // This call blocks the worker until the reader exits, so the
                                // preparations print one after another.
                                Process printpdf = Process.Start(exePathImpression, " /p " + fileParams + " -z 3 ");
                                printpdf.WaitForExit();//on attend que l'impression soit terminée
                                                       //suppression du fichier pdf
                                bool fileDeleted = false;
                                int count = 0;
                                // Deletion is retried every 200 ms and given up after the eleventh
                                // failure. The file may then remain in the temp folder.
                                do
                                {
                                    try
                                    {
                                        File.Delete(contenuFichierPDF);
                                        fileDeleted = true;
                                    }
                                    catch
                                    {
                                        count += 1;
                                        if (count > 10)
                                        {
                                            break;
                                        }
                                        System.Threading.Thread.Sleep(200);
                                    }

                                } while (!fileDeleted);

                                // On this route the status is updated only after printing, unlike
                                // the port and sheet routes.
                                var mess = SGBDM.SendToReplicateur(Source, new RepGestionBase.Replication.InstructionUpdate("prepaimpression", new Field[] { new Field("statut", (int)StatutImpression.Printed), new Field("dateimpression", DateTime.Now) }, impression.Key));
                                if (mess.AnswerCode != RepClient.RepMessage.eRetourResul.SucceedWithModification)
                                    throw new RepGestionBase.RepException(mess);
                            }
                            else
                            {
                                //Propositions d'installer Foxit Reader
                                if (exePathImpression != "")
                                {
                                    if (MessageBox.Show(Translate("Vous devez mettre à jour Foxit Reader pour utiliser les impressions préparées.\n Voulez lancer le programme pour effectuer la mise à jour ? (dans Aide > Vérifier les mise à jour)"), "Foxit Reader est requis", MessageBoxButtons.OKCancel) == DialogResult.OK)
                                    {
                                        Process.Start(exePathImpression);
                                    }
                                }
                                else
                                {
                                    if (MessageBox.Show(Translate("Vous devez installer Foxit Reader pour utiliser les impressions préparées. Voulez le télécharger ?"), "Foxit Reader est requis", MessageBoxButtons.OKCancel) == DialogResult.OK)
                                    {
                                        Process.Start("http://www.foxitsoftware.com/pdf/reader/");
                                    }
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Only label jobs are printable; any other type stops the batch with its
                        // enum description in the message.
                        throw new NotSupportedException(StringFormat("L'impression des {0} n'est pas supportée !", EnumDescription.ReturnDescription(impression.Value.typeImpression)));
                    }
                }
                // The Impression log is written once for the whole batch, and only if every
                // preparation went through without an exception.
                ManagePrepaImpression.Log(Source, TypeAction.Impression, impressions.Values, SGBDM.ListeConnexions.BaseSchema);
            });
            // Unlike the reprint handler, this reloads the list even after an error, so statuses
            // already changed are shown.
            trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate (Traitment Source, Exception Error, ref bool ExceptionHandled) { listeAvecBouton1.GeneListe(); });
            trt.BeginExecute(this);
        }

        /// <summary>
        /// The button's template doubles as its mode: Suppression quarantines the selection, and
        /// any other template restores it.
        /// </summary>
        private void vButtonDelete_Click(object sender, EventArgs e)
        {
            if (vButtonDelete.ButtonTemplate == VButtonTemplateType.Suppression)
            {
                DeleteRestore(true);
            }
            else
            {
                DeleteRestore(false);
            }
        }

        /// <summary>
        /// Builds one InstructionQuarantaine per selected row whose state actually changes and
        /// sends them as a single batch. Rows already in the target state are skipped.
        /// </summary>
        private void DeleteRestore(bool setInQuarantine)
        {
            DalvaFen.TypeQuarantaine typequarantaine = DalvaFen.TypeQuarantaine.NonQuarantaine;
            if (setInQuarantine) { typequarantaine = DalvaFen.TypeQuarantaine.Quarantaine; }

            //desactive prepas impressions
            Instructions instsQuarantaine = new Instructions();
            var bListeItems = listeAvecBouton1.GetMultiSelect();
            // Confirmation is asked only before quarantining; restoring proceeds without a prompt.
            if (setInQuarantine && MessageBox.Show(LoadResources.LoadPack.StringFormat("Vous avez demandé à placer {0} préparation(s) d'impression en quarantaine. Souhaitez-vous continuer ?", bListeItems.Count), LoadResources.LoadPack.Translate("Mise en quarantaine de préparation d'impression"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }

            foreach (BListViewItem Item in bListeItems)
            {
                // The cell two past the last visible column holds the row's quarantine state,
                // taken from the extra p.quarantaine select column.
                DalvaFen.TypeQuarantaine oldstateQuarantaine = (DalvaFen.TypeQuarantaine)Convert.ToInt32(Item.data[listeAvecBouton1.Columns.Count + 1].donnee);
                if (setInQuarantine && oldstateQuarantaine == DalvaFen.TypeQuarantaine.NonQuarantaine
                    || !setInQuarantine && oldstateQuarantaine == DalvaFen.TypeQuarantaine.Quarantaine)
                {
                    // The key comes from the list's reference field, and the target state is the
                    // same for every instruction in the batch.
                    instsQuarantaine.Add(new RepGestionBase.Replication.InstructionQuarantaine("prepaimpression", Convert.ToString(listeAvecBouton1.GetChampDeReference(Item)), typequarantaine));
                }
            }

            Traitment trt = new Traitment();
            trt.TraitmentProc += new Traitment.TraitmentEventHandler(delegate (Traitment Source, ProgressStats Stats)
            {
                RepClient.RepMessage answer = SGBDM.SendToReplicateur(Source, instsQuarantaine);
                if (answer.AnswerCode != RepClient.RepMessage.eRetourResul.SucceedWithModification)
                    throw new RepGestionBase.RepException(answer);
            });
            // Reloads regardless of the outcome, so the button template is recomputed from fresh
            // quarantine values on the next selection.
            trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                listeAvecBouton1.GeneListe();
            });
            trt.BeginExecute(this);
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns the quoted path of the PDF reader executable, or "" if none exists. It sets ok
        /// to true when the per-user print settings step completes without an exception. It
        /// searches in order: the update key's SetupPath, then InstallPath, then fixed folders on
        /// each logical drive.
        /// </summary>
        private static string DetectFoxitReader(Control refCtrl, ref bool ok)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE", false);
            // If the vendor key is missing under the machine SOFTWARE key, the 32-bit view under
            // Wow6432Node is tried.
            RegistryKey key1 = key.OpenSubKey("Foxit Software", false);
            if (key1 == null)
            {
                key1 = key.OpenSubKey("Wow6432Node")?.OpenSubKey("Foxit Software", false);
            }
            string path = "";
            try
            {
                RegistryKey key3 = null;
                try
                {
                    // If key1 or the update key is null, the chained calls throw. The empty catch
                    // then leaves path as "" so the later fallbacks run.
                    RegistryKey key2 = key1.OpenSubKey("Foxit Update", false).OpenSubKey("Foxit Reader", false);
                    if (key2 != null)
                    {
                        key3 = key2.OpenSubKey("ShellExtensions", false);
                        if (key3 != null)
                        {
                            path = key3.GetValue("SetupPath", "").ToString() + "\\";
                        }
                    }
                }
                catch { }

                try
                {
                    // Writes the zoom, scale, centering and rotation print values for each of the
                    // three listed reader versions that has a user key, creating the printer
                    // subkey when it is absent. A missing vendor key under the current user throws
                    // here, so ok stays false.
                    RegistryKey keyUser = Registry.CurrentUser.OpenSubKey("SOFTWARE", false).OpenSubKey("Foxit Software", false);

                    foreach (var softwareVers in new List<string> { "5.0", "6.0", "7.0" })
                    {
                        RegistryKey keySoftware = keyUser.OpenSubKey("Foxit Reader " + softwareVers, true);
                        if (keySoftware != null)
                        {
                            RegistryKey key5 = keySoftware.OpenSubKey("printer", true);
                            if (key5 == null)
                            {
                                key5 = keySoftware.CreateSubKey("printer");
                            }
                            key5.SetValue("ZoomMode", "0", RegistryValueKind.String);
                            key5.SetValue("LayoutScale", "1.000000", RegistryValueKind.String);
                            key5.SetValue("AutoCenter", "0", RegistryValueKind.String);
                            key5.SetValue("AutoRotate", "0", RegistryValueKind.String);

                            key5.Close();
                            keySoftware.Close();
                        }
                    }
                    // Reached even when none of the versions has a key, as long as the vendor key
                    // opened.
                    ok = true;
                }
                catch (Exception ex)
                {
                    ULog.AppLog.Warning(ex, "impossible de définir les paramètres d'impression de Foxit Reader");
                }

                if (path == "")
                {
                    // Second source: the InstallPath value of the reader's own machine key, if
                    // any.
                    try { path = key1.OpenSubKey("Foxit Reader", false).GetValue("InstallPath", "").ToString(); }
                    catch { path = ""; }
                }
                if (path == "")
                {
                    // Last resort: the first drive holding the reader's folder under Program Files
                    // (x86), then under Program Files, wins.
                    foreach (var drive in Environment.GetLogicalDrives())
                    {
                        if (Directory.Exists(drive + "\\Program Files (x86)\\Foxit Software\\Foxit Reader\\"))
                        {
                            path = drive + "\\Program Files (x86)\\Foxit Software\\Foxit Reader\\";
                            break;
                        }
                        if (Directory.Exists(drive + "\\Program Files\\Foxit Software\\Foxit Reader\\"))
                        {
                            path = drive + "\\Program Files\\Foxit Software\\Foxit Reader\\";
                            break;
                        }
                    }
                }

            }
            catch { path = ""; }
            var pathNoFile = path;

            // Two executable names are tried in turn.
            path = Path.Combine(path, "Foxit Reader.exe");
            if (!File.Exists(path))
            {
                // When pathNoFile is an absolute folder, Path.Combine drops the earlier segments,
                // so this tries the second name in that same folder.
                path = Path.Combine(path, pathNoFile, "FoxitReader.exe");
                if (!File.Exists(path))
                {
                    path = "";
                }
                else
                {
                    // The path is returned with quotes, and callers test for "" to detect a
                    // missing reader.
                    path = "\"" + path + "\"";
                }
            }
            else
            {
                path = "\"" + path + "\"";
            }

            return path;
        }

        /// <summary>
        /// Fires on selection changes. Besides rechecking the print button, it switches the delete
        /// button's template to match the focused row: Restauration for a quarantined row,
        /// Suppression otherwise. That template is what vButtonDelete_Click reads.
        /// </summary>
        private void listeAvecBouton1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listeAvecBouton1.SelectValide())
            {
                CheckPrepasSelect();

                // The quarantine state is read from the row at Selected, not from the whole
                // multiselection, so a mixed selection takes its mode from that row.
                if (Convert.ToInt32(listeAvecBouton1.Items[listeAvecBouton1.Selected].data[listeAvecBouton1.Columns.Count + 1].donnee) == (int)DalvaFen.TypeQuarantaine.Quarantaine)
                {
                    if(vButtonDelete.ButtonTemplate != VButtonTemplateType.Restauration) { vButtonDelete.ButtonTemplate = VButtonTemplateType.Restauration; }
                }
                else if(vButtonDelete.ButtonTemplate != VButtonTemplateType.Suppression)
                {
                    vButtonDelete.ButtonTemplate = VButtonTemplateType.Suppression;
                }
            }
        }

        /// <summary>
        /// Only for users without the preparation right: printing is enabled when there is a valid
        /// selection and none of the selected rows has the Printed status. The selection is copied
        /// into a new list before looping.
        /// </summary>
        private void CheckPrepasSelect()
        {
            if(!_Rights)
            {
                if (listeAvecBouton1.SelectValide())
                {
                    foreach (BListViewItem item in new List<BListViewItem>(listeAvecBouton1.GetMultiSelect()))
                    {
                        // The status is compared as text, with the first element of the cell's
                        // object[] against the Printed code turned into a string.
                        if (((object[])item.data[bColStatut.Index].donnee)[0].ToString() == ((int)StatutImpression.Printed).ToString())
                        {
                            vButtonImprimer.Enabled = false;
                            return;
                        }
                    }
                    vButtonImprimer.Enabled = true;
                }
                else
                {
                    vButtonImprimer.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Both multiselect events reapply the same print rule, so checking and unchecking rows
        /// keep the button up to date.
        /// </summary>
        private void listeAvecBouton1_EvMultiSelectChange(object sender, EventArgs e)
        {
            CheckPrepasSelect();
        }

        private void listeAvecBouton1_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            CheckPrepasSelect();
        }

        /// <summary>
        /// Releases the designer components, including timer1, before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour le support du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listeAvecBouton1 = new Browse.Browse();
            this.bColNoPrepa = new Browse.BrowseColumnHeader();
            this.bColStatut = new Browse.BrowseColumnHeader();
            this.bColMagDest = new Browse.BrowseColumnHeader();
            this.bColDatePrepa = new Browse.BrowseColumnHeader();
            this.bColLibelle = new Browse.BrowseColumnHeader();
            this.bColTypeImpression = new Browse.BrowseColumnHeader();
            this.browseColTypeEti = new Browse.BrowseColumnHeader();
            this.bColDateLastImpr = new Browse.BrowseColumnHeader();
            this.bColNbPages = new Browse.BrowseColumnHeader();
            this.bColNbEti = new Browse.BrowseColumnHeader();
            this.vButtonImprimer = new VegaControl.VButton();
            this.vButtonReImpression = new VegaControl.VButton();
            this.vButtonClose = new VegaControl.Templates.VButtonTemplate();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.vButtonDelete = new VegaControl.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // listeAvecBouton1
            // 
            this.listeAvecBouton1.AllowDrop = true;
            this.listeAvecBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BLien = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
            this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColNoPrepa,
            this.bColStatut,
            this.bColMagDest,
            this.bColDatePrepa,
            this.bColLibelle,
            this.bColTypeImpression,
            this.browseColTypeEti,
            this.bColDateLastImpr,
            this.bColNbPages,
            this.bColNbEti});
            this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.LinkedTabForms = null;
            this.listeAvecBouton1.Location = new System.Drawing.Point(12, 12);
            this.listeAvecBouton1.MultiSelect = true;
            this.listeAvecBouton1.Name = "listeAvecBouton1";
            this.listeAvecBouton1.SelectNiveauTree = 0;
            this.listeAvecBouton1.Size = new System.Drawing.Size(643, 326);
            this.listeAvecBouton1.SqlAddColSelect = "p.quarantaine";
            this.listeAvecBouton1.SqlAddTable = "prepaimpression AS p LEFT JOIN magasin AS m ON (p.no_magasin = m.no_magasin) LEFT J" +
    "OIN etiquette AS eti ON (p.no_etiquette=eti.no_etiquette)";
            this.listeAvecBouton1.SqlChampDeReference = "no_prepaimpression";
            this.listeAvecBouton1.GuidBrowse = "{DE462B4C-D277-4E3C-9A4C-B71FF698E5D5}";
            this.listeAvecBouton1.SQLLien = "";
            this.listeAvecBouton1.SupportLocalization = false;
            this.listeAvecBouton1.TabIndex = 0;
            this.listeAvecBouton1.TailleHeader = 20;
            this.listeAvecBouton1.Tailleligne = 18;
            this.listeAvecBouton1.TailleSupHeader = 20;
            this.listeAvecBouton1.Text = "listeAvecBouton1";
            this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
            this.listeAvecBouton1.TreeColumn = null;
            this.listeAvecBouton1.TypeFormSaisie = "";
            this.listeAvecBouton1.EvMultiSelectChange += new System.EventHandler(this.listeAvecBouton1_EvMultiSelectChange);
            this.listeAvecBouton1.SelectedIndexChanged += new Browse.Browse.PSelectedIndexChanged(this.listeAvecBouton1_SelectedIndexChanged);
            this.listeAvecBouton1.EvMultiSelectCheckChange += new System.EventHandler(this.listeAvecBouton1_EvMultiSelectCheckChange);
            // 
            // bColNoPrepa
            // 
            this.bColNoPrepa.ChampSQL = "no_prepaimpression";
            this.bColNoPrepa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.ColForeColor = System.Drawing.Color.Black;
            this.bColNoPrepa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNoPrepa.FormatChamp = DalvaFen.ColumnCasing.Title;
            this.bColNoPrepa.IconPackImg = null;
            this.bColNoPrepa.ListView = this.listeAvecBouton1;
            this.bColNoPrepa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNoPrepa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.Text = "N° préparation impression";
            this.bColNoPrepa.Width = 75;
            // 
            // bColStatut
            // 
            this.bColStatut.ChampSQL = "statut";
            this.bColStatut.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.ColForeColor = System.Drawing.Color.Black;
            this.bColStatut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColStatut.FormatChamp = DalvaFen.ColumnCasing.Title;
            this.bColStatut.IconPackImg = null;
            this.bColStatut.ListView = this.listeAvecBouton1;
            this.bColStatut.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColStatut.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.Text = "Statut";
            this.bColStatut.Width = 75;
            // 
            // bColMagDest
            // 
            this.bColMagDest.ChampSQL = "no_magasin";
            this.bColMagDest.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.ColForeColor = System.Drawing.Color.Black;
            this.bColMagDest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagDest.IconPackImg = null;
            this.bColMagDest.ListView = this.listeAvecBouton1;
            this.bColMagDest.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagDest.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.Text = "Magasin destinataire";
            this.bColMagDest.Width = 75;
            // 
            // bColDatePrepa
            // 
            this.bColDatePrepa.ChampSQL = "datepreparation";
            this.bColDatePrepa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.ColForeColor = System.Drawing.Color.Black;
            this.bColDatePrepa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColDatePrepa.FormatChamp = DalvaFen.ColumnCasing.DateTime;
            this.bColDatePrepa.IconPackImg = null;
            this.bColDatePrepa.ListView = this.listeAvecBouton1;
            this.bColDatePrepa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColDatePrepa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.Text = "Date de préparation";
            this.bColDatePrepa.Width = 75;
            // 
            // bColLibelle
            // 
            this.bColLibelle.ChampSQL = "p.libelle";
            this.bColLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bColLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibelle.IconPackImg = null;
            this.bColLibelle.ListView = this.listeAvecBouton1;
            this.bColLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.Text = "Libellé";
            this.bColLibelle.Width = 75;
            // 
            // bColTypeImpression
            // 
            this.bColTypeImpression.ChampSQL = "typeimpression";
            this.bColTypeImpression.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.ColForeColor = System.Drawing.Color.Black;
            this.bColTypeImpression.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTypeImpression.FormatChamp = DalvaFen.ColumnCasing.Title;
            this.bColTypeImpression.IconPackImg = null;
            this.bColTypeImpression.ListView = this.listeAvecBouton1;
            this.bColTypeImpression.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTypeImpression.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.Text = "Type d\'impression";
            this.bColTypeImpression.Width = 75;
            // 
            // browseColTypeEti
            // 
            this.browseColTypeEti.ChampSQL = "eti.libelle";
            this.browseColTypeEti.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.ColForeColor = System.Drawing.Color.Black;
            this.browseColTypeEti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColTypeEti.IconPackImg = null;
            this.browseColTypeEti.ListView = this.listeAvecBouton1;
            this.browseColTypeEti.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColTypeEti.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.Text = "Type d\'étiquettes";
            // 
            // bColDateLastImpr
            // 
            this.bColDateLastImpr.ChampSQL = "dateimpression";
            this.bColDateLastImpr.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.ColForeColor = System.Drawing.Color.Black;
            this.bColDateLastImpr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColDateLastImpr.FormatChamp = DalvaFen.ColumnCasing.DateTime;
            this.bColDateLastImpr.IconPackImg = null;
            this.bColDateLastImpr.InfoToolTip = "Date de la dernière impression";
            this.bColDateLastImpr.ListView = this.listeAvecBouton1;
            this.bColDateLastImpr.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColDateLastImpr.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.Text = "Date d\'impression";
            this.bColDateLastImpr.Width = 75;
            // 
            // bColNbPages
            // 
            this.bColNbPages.ChampSQL = "nbpages";
            this.bColNbPages.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.ColForeColor = System.Drawing.Color.Black;
            this.bColNbPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNbPages.FormatChamp = DalvaFen.ColumnCasing.Numero;
            this.bColNbPages.IconPackImg = null;
            this.bColNbPages.ListView = this.listeAvecBouton1;
            this.bColNbPages.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNbPages.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.Text = "Nombre de pages";
            this.bColNbPages.Width = 75;
            // 
            // bColNbEti
            // 
            this.bColNbEti.ChampSQL = "nbetiquettes";
            this.bColNbEti.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.ColForeColor = System.Drawing.Color.Black;
            this.bColNbEti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNbEti.FormatChamp = DalvaFen.ColumnCasing.Numero;
            this.bColNbEti.IconPackImg = null;
            this.bColNbEti.ListView = this.listeAvecBouton1;
            this.bColNbEti.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNbEti.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.Text = "Nombre d\'étiquettes";
            this.bColNbEti.Width = 75;
            // 
            // vButtonImprimer
            // 
            this.vButtonImprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonImprimer.IconSize = 32;
            this.vButtonImprimer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonImprimer.ImageFromIconPack = "imprimer";
            this.vButtonImprimer.Location = new System.Drawing.Point(499, 344);
            this.vButtonImprimer.MultiLineLabel = true;
            this.vButtonImprimer.Name = "vButtonImprimer";
            this.vButtonImprimer.Size = new System.Drawing.Size(75, 23);
            this.vButtonImprimer.TabIndex = 1;
            this.vButtonImprimer.Text = "Imprimer";
            this.vToolTip.SetToolTip(this.vButtonImprimer, "");
            this.vButtonImprimer.UseVisualStyleBackColor = true;
            this.vButtonImprimer.Click += new System.EventHandler(this.vButtonImprimer_Click);
            // 
            // vButtonReImpression
            // 
            this.vButtonReImpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonReImpression.IconSize = 32;
            this.vButtonReImpression.ImageFromIconPack = null;
            this.vButtonReImpression.Location = new System.Drawing.Point(315, 344);
            this.vButtonReImpression.MultiLineLabel = true;
            this.vButtonReImpression.Name = "vButtonReImpression";
            this.vButtonReImpression.Size = new System.Drawing.Size(178, 23);
            this.vButtonReImpression.TabIndex = 2;
            this.vButtonReImpression.Text = "Permettre la réimpression";
            this.vToolTip.SetToolTip(this.vButtonReImpression, "");
            this.vButtonReImpression.UseVisualStyleBackColor = true;
            this.vButtonReImpression.Click += new System.EventHandler(this.vButtonReImpression_Click);
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.Image = null;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(580, 344);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 3;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.refresh_Tick);
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonDelete.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Suppression;
            this.vButtonDelete.IconSize = 32;
            this.vButtonDelete.Image = null;
            this.vButtonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonDelete.ImageFromIconPack = "Supprimer";
            this.vButtonDelete.Location = new System.Drawing.Point(12, 344);
            this.vButtonDelete.MultiLineLabel = true;
            this.vButtonDelete.Name = "vButtonDelete";
            this.vButtonDelete.Size = new System.Drawing.Size(83, 23);
            this.vButtonDelete.TabIndex = 4;
            this.vButtonDelete.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonDelete.UseVisualStyleBackColor = true;
            this.vButtonDelete.Click += new System.EventHandler(this.vButtonDelete_Click);
            // 
            // PrepasImpression
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

            this.ClientSize = new System.Drawing.Size(667, 379);
            this.Controls.Add(this.vButtonDelete);
            this.Controls.Add(this.vButtonClose);
            this.Controls.Add(this.vButtonReImpression);
            this.Controls.Add(this.vButtonImprimer);
            this.Controls.Add(this.listeAvecBouton1);
            this.Name = "PrepasImpression";
            this.Text = "Impressions préparées";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Holds the designer components; timer1 is created in it, so it is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The browse list; its SQL joins the store and label tables, its reference field is
        /// no_prepaimpression, and it adds p.quarantaine as an extra select column.
        /// </summary>
        private Browse.Browse listeAvecBouton1;
        private BrowseColumnHeader bColNoPrepa;
        private BrowseColumnHeader bColStatut;
        private BrowseColumnHeader bColMagDest;
        private BrowseColumnHeader bColDatePrepa;
        private BrowseColumnHeader bColLibelle;
        private BrowseColumnHeader bColTypeImpression;
        private BrowseColumnHeader bColDateLastImpr;
        private BrowseColumnHeader bColNbPages;
        private BrowseColumnHeader bColNbEti;
        private VButton vButtonImprimer;
        private VButton vButtonReImpression;
        private VButtonTemplate vButtonClose;
        /// <summary>
        /// Enabled at startup and ticks every 30000 ms to call refresh_Tick.
        /// </summary>
        private Timer timer1;
        /// <summary>
        /// Switches between the Suppression and Restauration templates according to the focused
        /// row, which decides whether a click quarantines or restores.
        /// </summary>
        private VButtonTemplate vButtonDelete;
        private BrowseColumnHeader browseColTypeEti;
    }
}
