/*
 * Describes one scheduled task that a plugin subclass specialises, holding its schedule, its
 * stored identity and its plugin entry name. The public Run method wraps the subclass's protected
 * Run hook with progress reporting, an authorisation check and a late-run check. It then writes
 * the last and next execution back to the crontab table and may email a report. SendFiles delivers
 * result files by URL protocol, optionally zipping them first; the FTP-like protocols go through
 * _SendFTP. The nested Plan class parses a six-field schedule mask and computes the next run.
 * Static helpers build tasks from stored definitions, produce insert, update and quarantine
 * instructions, and keep reference dates in internaldatas.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;

using TemplateObjet;
using TemplateObjet.Traitements;
using TemplateObjet.API;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using DalvaFen;
using logger;
using NetworkLayer.Utilitaires;
using MessageAttachment = RepGestionBase.Utilitaire.IMessage.UMessageAttachment;
using MessageAttachmentZipMethod = RepGestionBase.Utilitaire.IMessage.UMessageAttachmentZipMethod;
using PlugIns;
using LoadResources;


namespace norroZo.Utilitaire
{
    public class CronTache
    {
        /// <summary>
        /// Neither this value nor SansBuffer is read anywhere else here; _SendFTP copies both onto
        /// the FtpClient before it logs in.
        /// </summary>
        private bool _TmpCSV;
        public bool TmpCSV { get { return _TmpCSV; } set { _TmpCSV = value; } }
        public bool SansBuffer { get; set; }

        /// <summary>
        /// Raw task configuration, loaded from the definition's Configuration and saved into the
        /// "args" column through a RefXMLField by InstructionSave.
        /// </summary>
        private string _Config = "";
        public virtual string Config { get { return _Config; } set { _Config = value; } }
        /// <summary>
        /// Lazily filled cache for PluginInfos; the PluginEntryName setter clears it so that the
        /// next read resolves the new name.
        /// </summary>
        private PluginCronTache _PluginInfos;

        /// <summary>
        /// With no mask, Plan's constructor leaves every field as a wildcard and fills the minute
        /// field with every fifth minute, so a fresh task runs every five minutes.
        /// </summary>
        private Plan _Plan = new Plan();
        public string NoReplicateur;

        /// <summary>
        /// Run sets this to the time the run started, not the time it ended, and only for a stored
        /// task (NoTache not empty).
        /// </summary>
        public DateTime LastExecution;
        /// <summary>
        /// Set to true by the LastExecutionWithoutError setter. On a failed run it lets Run still
        /// write lastexecution_we. CreateFromDefinition writes the backing field directly, so a
        /// loaded task starts with this false.
        /// </summary>
        private bool _MoveDate;

        /// <summary>
        /// Recomputed by the ExecutionPlan setter, by CreateFromDefinition from LastExecution, and
        /// in Run's finally block from the current time; InLate compares it with the clock.
        /// </summary>
        public DateTime NextExecution;

        /// <summary>
        /// Entry names look like "RepDaemon|RepDaemon.TachesCron.PurgeTempFiles"; the value is
        /// saved in the "operation" column and used to find the plugin.
        /// </summary>
        private string _PluginEntryName;
        public virtual int RunLimit { get { return 1; } }

        /// <summary>
        /// Returns the Plan instance held by the task itself rather than a new one.
        /// </summary>
        public Plan GetExecutionPlan()
        {
            return _Plan;
        }

        /// <summary>
        /// The getter goes through Plan.ToString, which writes a trailing space after each of the
        /// six fields. The setter parses a new Plan and recomputes NextExecution from now. For
        /// example, "0 6 * * * 1" means minute 0, hour 6 and DayOfWeek 1 (Monday).
        /// </summary>
        public string ExecutionPlan
        {
            get { return _Plan.ToString(); }
            set { _Plan = new Plan(value); NextExecution = GetNextExecution(DateTime.Now); }
        }

        /// <summary>
        /// Run opens the task's log under this name, which by default is the plugin entry name.
        /// </summary>
        public virtual string LogName { get { return PluginEntryName; } }
        /// <summary>
        /// When an override returns true, Run takes IsError from the log's errors and warnings and
        /// may add a log link to the report.
        /// </summary>
        public virtual bool ModernLog { get { return false; } }
        /// <summary>
        /// A log link goes into the report only when the log has more entries than this number, or
        /// when it has errors.
        /// </summary>
        public virtual int LogSendTrigger { get { return 0; } }

        public string Libelle { get; set; } = "";
        /// <summary>
        /// Internal so that CreateFromDefinition can load it without raising _MoveDate through the
        /// public setter.
        /// </summary>
        internal DateTime _LastExecutionWithoutError = DateTime.MinValue;
        public DateTime LastExecutionWithoutError
        {
            // Any value earlier than 1900-01-01, including DateTime.MinValue, reads back as
            // 1900-01-01.
            get { if (_LastExecutionWithoutError < new DateTime(1900, 1, 1)) { return new DateTime(1900, 1, 1); } else { return _LastExecutionWithoutError; } }
            set { _LastExecutionWithoutError = value; _MoveDate = true; }
        }
        /// <summary>
        /// Loaded from the same stored column as _LastExecutionWithoutError. Run updates only the
        /// other value, so this one keeps the date as it was loaded.
        /// </summary>
        internal DateTime _LastExecutionWithoutErrorBase = DateTime.MinValue;
        public DateTime LastExecutionWithoutErrorBase
        {
            get { if (_LastExecutionWithoutErrorBase < new DateTime(1900, 1, 1)) { return new DateTime(1900, 1, 1); } else { return _LastExecutionWithoutErrorBase; } }
            set { _LastExecutionWithoutErrorBase = value; }
        }

        /// <summary>
        /// An empty NoTache marks a task that is not stored yet. InstructionSave then produces an
        /// insert, and Run skips writing its execution dates back.
        /// </summary>
        public string NoProfil = "";
        public string NoTache = "";
        /// <summary>
        /// Semicolon-style recipient list for the run report; null or empty disables the report
        /// entirely.
        /// </summary>
        public string SendReportTo = "";

        /// <summary>
        /// By default a report goes out only after a failure, and SetProgression uses the OSD
        /// progression call.
        /// </summary>
        public CronTabOptions Flags = CronTabOptions.SendOnlyWhenError | CronTabOptions.OSDInform;

        /// <summary>
        /// Resolves the plugin through PluginManager on first read and caches it. It throws
        /// ArgumentException when no entry name is set or no plugin matches, rather than returning
        /// null.
        /// </summary>
        public PluginCronTache PluginInfos
        {
            get
            {
                if (_PluginInfos == null)
                {
                    if (_PluginEntryName == null || _PluginEntryName == "")
                    {
                        throw new ArgumentException(LoadPack.StringFormat("Aucun plugin indiqué pour la tâche «{0}» !", Libelle));
                    }
                    _PluginInfos = PluginManager.DefaultManager.SearchCronTaskByEntryName(_PluginEntryName);
                    if (_PluginInfos == null)
                    {
                        throw new ArgumentException(LoadPack.StringFormat("Le plugin «{0}» pour la tâche CRON souhaitée est introuvable !", _PluginEntryName));
                    }
                }
                return _PluginInfos;
            }
        }

        public bool InLate
        {
            get
            {
                // The absolute value makes this true on either side of the planned time. With
                // NextExecution at 10:00, both 11:30 and 08:30 count as late (1.5 hours > 1).
                return Math.Abs((DateTime.Now - NextExecution).TotalHours) > 1;
            }
        }
        public string PluginEntryName { get { return _PluginEntryName; } set { _PluginEntryName = value; _PluginInfos = null; } }

        /// <summary>
        /// Raised only from _SendFTP, with progress scaled down by the number of files being sent.
        /// </summary>
        public event UploadProgressEventHandler UploadProgress;

        /// <summary>
        /// ResultsFiles and ResultsFinalNames are parallel arrays, and an empty ResultsFiles entry
        /// means there is no file for that slot. When Compression is set, both arrays are rewritten
        /// in place to point at the zips. Any failure is rethrown wrapped with the protocol name.
        /// The finally block still removes local files when DeleteFiles is true.
        /// </summary>
        public void SendFiles(
                ContexteReplicateur ctx,
                VNWURL UploadURL,
                string EmailAddress,
                string NoDestinataire,
                string Destinataires,
                string Subject,
                string Body,
                string[] ResultsFiles,
                string[] ResultsFinalNames,
                bool DeleteFiles = true,
                bool Compression = false
                )
        {
            try
            {
                // Checked before any file is touched, since every later step indexes both arrays
                // with the same i.
                if (ResultsFiles.Length != ResultsFinalNames.Length) { throw new FENBEZO_Exception(ErrorList.CodeError.COMPTA_NOMBRE_RESULTAT_DIFFERENT_NOMBRE_NOM); }

                // Each file is renamed to its final name in its own directory, zipped next to it,
                // and its array slots are replaced. For example, a temp file with final name
                // "export.fr.csv" becomes "export.zip" holding the entry "export.fr.csv".
                if (Compression)
                {
                    for (int i = 0; i < ResultsFiles.Length; i++)
                    {
                        if (ResultsFiles[i] != "")
                        {
                            var f = new System.IO.FileInfo(ResultsFiles[i]);
                            string newFile = f.DirectoryName + "\\" + ResultsFinalNames[i];
                            // Clears any earlier file with the final name so that File.Move does
                            // not fail on an existing target; errors here are ignored.
                            try { System.IO.File.Delete(newFile); } catch { }
                            System.IO.File.Move(ResultsFiles[i], newFile);

                            var f2 = new System.IO.FileInfo(newFile);
                            // The zip name is cut at the first dot, not the last, so every
                            // extension is dropped ("a.b.csv" gives "a.zip").
                            int pos = f2.Name.IndexOf('.');
                            string ziped = "";
                            if (pos >= 0)
                                ziped = f2.Name.Substring(0, f2.Name.IndexOf('.')) + ".zip";
                            else
                                ziped = f2.Name + ".zip";

                            string targetZip = f.DirectoryName + "\\" + ziped;
                            using (var strm = new FileStream(targetZip, FileMode.Create))
                            {
                                using (var z = new ZipSecurizedArchive(strm))
                                {
                                    z.Password = null;
                                    z.AddFile(newFile, ResultsFinalNames[i]);
                                }
                            }
                            // The renamed original is removed once zipped, so the zip path left in
                            // ResultsFiles is what gets sent and later cleaned up.
                            try { System.IO.File.Delete(newFile); } catch { }
                            ResultsFiles[i] = targetZip;
                            ResultsFinalNames[i] = ziped;
                        }
                    }
                }


                // The lower-cased protocol selects the channel. A protocol not listed sends
                // nothing, but the finally block may still delete the local files.
                switch (UploadURL.Protocol.ToLower())
                {
                    case "sftp":
                    case "ftp":
                    case "ftps":
                    case "pftp":
                    case "pftps":
                    case "imap":
                    case "imaps":
                        _SendFTP(ctx, UploadURL, ResultsFiles, ResultsFinalNames);
                        break;
                    case "file":
                        // The URL path gets platform separators and a trailing separator, so file
                        // names can be appended directly. For example, "//srv/share/out" becomes
                        // "\\srv\share\out\" on Windows.
                        string UNCFilePath = UploadURL.Path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        if (UNCFilePath.Length > 0 && UNCFilePath[UNCFilePath.Length - 1] != Path.AltDirectorySeparatorChar && UNCFilePath[UNCFilePath.Length - 1] != Path.DirectorySeparatorChar)
                            UNCFilePath += Path.DirectorySeparatorChar;
                        for (int i = 0; i < ResultsFiles.Length; i++)
                        {
                            if (ResultsFiles[i] != "")
                            {
                                // Removes any previous delivery with the same name before moving.
                                // Since the source is moved rather than copied, the later cleanup
                                // finds nothing left to delete.
                                File.Delete(UNCFilePath + ResultsFinalNames[i]);
                                File.Move(ResultsFiles[i], UNCFilePath + ResultsFinalNames[i]);
                            }
                        }
                        break;
                    case "imsg":
                        // The array keeps one slot per result, so slots for empty entries stay
                        // null.
                        var attachs = new MessageAttachment[ResultsFiles.Length];
                        for (int i = 0; i < ResultsFiles.Length; i++)
                        {
                            if (ResultsFiles[i] != "")
                            {
                                attachs[i] = MessageAttachment.CreateFromFile(ResultsFiles[i], ResultsFinalNames[i]);
                            }
                        }
                        // Internal messages go to the Destinataires list split on ';';
                        // EmailAddress is not used in this branch.
                        ctx.Daemon.SendUMessage(ctx, Subject, Body, Destinataires.Split(';'), LoadPack.Translate("Rapports de tâches"), attachs, LoadPack.Translate("Robot de tâche automatisées"));
                        break;
                    case "emails":
                    case "email":
                        var msg = new IMail.UMessage();
                        // Each address is trimmed after splitting on ';', so "a@x; b@y" yields two
                        // clean recipients.
                        var tos = EmailAddress.Split(';');
                        for (int i = 0; i < tos.Length; i++)
                            msg.AddRecipient(tos[i].Trim());
                        msg.Subject = Subject;
                        msg.BigBody = Body;
                        msg.FTP_URL = UploadURL;
                        if (ResultsFiles != null)
                        {
                            for (int i = 0; i < ResultsFiles.Length; i++)
                            {
                                // Unlike the other branches, this loop attaches every entry
                                // without skipping empty ones, and each attachment is
                                // PKZip-compressed.
                                msg.AddAttachment(MessageAttachment.CreateFromFile(ResultsFiles[i], ResultsFinalNames[i]), "", MessageAttachmentZipMethod.PKZip);
                            }
                        }
                        msg.Send(ctx);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception; only the protocol name is
                // added to the message.
                throw new Exception(LoadPack.StringFormat("Erreur lors de la sauvegarde du résultat sur le support choisi ({0})", UploadURL.Protocol.ToLower()), ex);
            }
            finally
            {
                // This runs after both success and failure. The File.Exists check covers files
                // that were already moved away by the "file" branch or the compression step.
                if (DeleteFiles)
                {
                    for (int i = 0; i < ResultsFiles.Length; i++)
                    {
                        if (ResultsFiles[i] != "" && File.Exists(ResultsFiles[i]))
                        {
                            File.Delete(ResultsFiles[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs in with the daemon's proxy settings and removes leftover temporary-extension files
        /// on the server. It stages copies under TmpExePath in "update-" plus NoTache, then for
        /// each staged file deletes the remote file of the same name and uploads it. The client is
        /// closed in the finally block, whatever the outcome.
        /// </summary>
        private void _SendFTP(
                ContexteReplicateur ctx,
                VNWURL UploadURL,
                string[] ResultsFiles,
                string[] ResultsFinalNames
                )
        {
            var client = new FtpClient(ctx.Daemon.Config.Proxy);
            client.TmpCSV = this.TmpCSV;
            client.SansBuffer = this.SansBuffer;
            client.URL = UploadURL;
            client.Login(ctx.ProgressTraitment);
            if (UploadProgress != null)
            {
                // Client progress is divided by the number of results; with 3 files, 60% on the
                // current file is reported as 20.
                client.UploadProgress += (FtpClient Client, FtpClient.UploadProgressEventArgs Args) =>
                {
                    if (ResultsFiles.Length > 0)
                        UploadProgress(this, new UploadProgressEventArgs(Args.RemoteFileName, Args.PercentProgress / ResultsFiles.Length));
                };
            }
            try
            {
                //Suppression préventives des fichiers truatfte
                //   pour les cas de planter brutal
                if (client.GetExtentionTmp() != "")
                {
                    // Both the lower-case and upper-case temporary extensions are listed, so
                    // leftovers are caught whatever case the server returned.
                    var files = new List<string>();
                    files.AddRange(client.GetFileList(ctx.ProgressTraitment, "*." + client.GetExtentionTmp()));
                    files.AddRange(client.GetFileList(ctx.ProgressTraitment, "*." + client.GetExtentionTmp().ToUpper()));
                    foreach (string file in files)
                    {
                        client.DeleteRemoteFile(ctx.ProgressTraitment, file);
                    }
                }
                //Création d'un répertoire temporaire local où on va copier le résultat
                //   cela à pour but de palier au problème des transfert fichier à l'interieur
                //   d'un même serveur FTP
                string tempUploadDir = ctx.TmpExePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "update-" + NoTache;
                // Directory.CreateDirectory does nothing when the directory already exists, so
                // reruns for the same NoTache reuse it.
                Directory.CreateDirectory(tempUploadDir);
                for (int i = 0; i < ResultsFiles.Length; i++)
                {
                    if (ResultsFiles[i] != "")
                    {
                        try
                        {
                            // Removes any stale staged copy first, because File.Copy without
                            // overwrite throws when the target exists.
                            File.Delete(tempUploadDir + Path.DirectorySeparatorChar + ResultsFinalNames[i]);
                        }
                        catch { }
                        // Only copies are staged here; the original result files are left for
                        // SendFiles' cleanup.
                        File.Copy(ResultsFiles[i], tempUploadDir + Path.DirectorySeparatorChar + ResultsFinalNames[i]);
                        ctx.ProgressTraitment.CancelCheck();
                    }
                }
                ctx.ProgressTraitment.CancelCheck();
                // Every file in the staging directory is uploaded, including any left behind by an
                // earlier interrupted run of the same task.
                foreach (string target in Directory.GetFiles(tempUploadDir))
                {
                    if (target != "")
                    {
                        var inf = new FileInfo(target);
                        try
                        {
                            // A failed remote delete, for example when no such file exists yet, is
                            // ignored, and the upload still goes ahead.
                            client.DeleteRemoteFile(ctx.ProgressTraitment, inf.Name);
                            ctx.ProgressTraitment.CancelCheck();
                        }
                        catch {/* ignored */}
                        client.Upload(ctx.ProgressTraitment, inf.FullName, inf.Name);
                        // The staged copy is removed only after its upload returns. If the upload
                        // throws, the copy stays in the directory and is picked up by the next
                        // run.
                        inf.Delete();
                        ctx.ProgressTraitment.CancelCheck();
                    }
                }
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Looks up the crontab row by number. It returns null when no row matches, and if several
        /// rows came back the last one fetched would win.
        /// </summary>
        public static async Task<CronTaskDefinition> LoadDefinitionAsync(ContexteMetier ctx, long no)
        {
            CronTaskDefinition crontask = null;
            var query = new RepGestionSQL.AutoSql.AutoSqlQuery<CronTaskDefinition>("crontab AS c", "c.no_crontab = {0}", null, null, "");
            await ctx.SqlForEachAsync(query.BuildQuery(null, null, null), (DalvaFen.DataVega r) =>
            {
                crontask = query.Fetch(r);
                return Task.CompletedTask;
            }, no);
            return crontask;
        }

        /// <summary>
        /// Creates the plugin's subclass and copies the stored fields onto it, converting dates to
        /// local time. A definition number of 0 gives an empty NoTache, so a later save inserts a
        /// new row.
        /// </summary>
        public static CronTache CreateFromDefinition(CronTaskDefinition definition)
        {
            var task = CreateFromOperation(definition.Operation);
            task.NoTache = definition.No == 0 ? "" : definition.No.ToString();
            task.NoReplicateur = definition.NoReplicateur.ToString();
            task.NoProfil = definition.NoProfil.ToString();
            task.Libelle = definition.Libelle;
            task.Config = definition.Configuration;
            task.Flags = definition.Options;
            task.LastExecution = definition.LastExecution.ToLocalTime();
            task._LastExecutionWithoutError = definition.LastExecutionWithoutError.ToLocalTime();
            task._LastExecutionWithoutErrorBase = definition.LastExecutionWithoutError.ToLocalTime();
            task.SendReportTo = definition.ControlUser;
            // The setter computes NextExecution from now, so the next line must come after it to
            // base the schedule on the last run.
            task.ExecutionPlan = definition.ExecutionPlan;
            // Counting from the last execution means a run missed while the service was down
            // becomes due straight away.
            task.NextExecution = task.GetNextExecution(task.LastExecution);
            return task;
        }

        /// <summary>
        /// Returns insert instructions for system tasks of a new profile: a daily temp purge and a
        /// weekly database maintenance, plus, on a master, a weekly update search. The tasks have
        /// no NoTache, so InstructionSave yields inserts.
        /// </summary>
        public static Instructions CreateCronTaskForNewRep(string No_Profil, string User, bool IsMaster)
        {
            var instrs = new Instructions();
            var tache = new CronTache();
            tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.PurgeTempFiles";
            // Using |= keeps the default SendOnlyWhenError and OSDInform flags and adds
            // SystemTask.
            tache.Flags |= CronTabOptions.SystemTask;
            tache.ExecutionPlan = "0 0 * * * *"; // Tous les jours
            tache.NoProfil = No_Profil;
            tache.Libelle = LoadPack.Translate("Purge du répertoire temporaire");
            instrs.Add(tache.InstructionSave());

            if (IsMaster)
            {
                tache = new CronTache();
                tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.SearchUpdate";
                tache.Flags |= CronTabOptions.SystemTask | CronTabOptions.SendOnlyWhenError;
                tache.SendReportTo = User;
                // Minute 0, hour 6, DayOfWeek 1: Mondays at 06:00. The maintenance task below runs
                // Mondays at 07:00.
                tache.ExecutionPlan = "0 6 * * * 1";
                tache.NoProfil = No_Profil;
                tache.Libelle = LoadPack.Translate("Recherche de mises à jour");
                instrs.Add(tache.InstructionSave());
            }

            tache = new CronTache();
            tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.BDDMaintenance";
            tache.Flags |= CronTabOptions.SystemTask | CronTabOptions.SendOnlyWhenError;
            tache.ExecutionPlan = "0 7 * * * 1";
            tache.NoProfil = No_Profil;
            tache.Libelle = LoadPack.Translate("Maintenance hebdomadaire de la base");
            instrs.Add(tache.InstructionSave());

            return instrs;
        }

        public DateTime GetNextExecution(DateTime lastExecution)
        {
            return _Plan.GetNextExecution(lastExecution);
        }

        /// <summary>
        /// True only when the given time matches every non-wildcard field, the minute included.
        /// </summary>
        public bool NeedExecute(DateTime now)
        {
            return _Plan.NeedExecute(now);
        }

        /// <summary>
        /// True when the first planned run after Start falls in the half-open window (Start, End].
        /// With Start 10:02, End 10:07 and a five-minute plan, the next run is 10:05, so the result
        /// is true.
        /// </summary>
        public bool NeedExecute(DateTime Start, DateTime End)
        {
            DateTime next = _Plan.GetNextExecution(Start);
            if (next > Start && next <= End) { return true; }
            return false;
        }

        /// <summary>
        /// Clamps the value to 0–100 and labels it with the styled Libelle, plus the current step
        /// title when there are several steps. OSDInform takes precedence over PushProgression;
        /// with neither flag, nothing is pushed.
        /// </summary>
        private void SetProgression(ContexteReplicateur ctx, int progression)
        {
            if (progression > 100) { progression = 100; }
            if (progression < 0) { progression = 0; }

            string pulse = FormatString.Style(Libelle);
            if (ctx.ProgressTraitment.Stats.CurrentStepIndex < ctx.ProgressTraitment.Stats.NbSteps && ctx.ProgressTraitment.Stats.NbSteps > 1)
            {
                string task = ctx.ProgressTraitment.Stats[ctx.ProgressTraitment.Stats.CurrentStepIndex].Title;
                if (task != "")
                    pulse += "\n(" + task + ")";
            }
            if ((Flags & CronTabOptions.OSDInform) > 0)
                ctx.Daemon.PushProgression(ctx.ProgressTraitment, pulse, progression);
            else if ((Flags & CronTabOptions.PushProgression) > 0)
                ctx.Daemon.PushProgression(ctx.ProgressTraitment, pulse, NoProfil, progression);
        }

        public static CronTache CreateFromOperation(string PluginEntryName)
        {
            // The same lookup as PluginInfos, but used to pick the concrete class to instantiate.
            PluginCronTache plugin = PluginManager.DefaultManager.SearchCronTaskByEntryName(PluginEntryName);
            if (plugin == null)
            {
                throw new ArgumentException(LoadPack.StringFormat("Le plugin «{0}» pour la tâche CRON souhaitée est introuvable !", PluginEntryName));
            }
            // Needs a parameterless constructor on the plugin's CallEntry type. A type that is not
            // a CronTache gives null and the ArgumentException below.
            var t = Activator.CreateInstance(plugin.CallEntry) as CronTache;
            if (t == null) { throw new ArgumentException(LoadPack.StringFormat("Le plugin de la tâche cron «{0}» n'est pas correct ou n'a pas été trouvé !", plugin.Name)); }
            // Sets the backing field directly, so the plugin cache stays empty until PluginInfos
            // is read.
            t._PluginEntryName = PluginEntryName;
            return t;
        }

        /// <summary>
        /// Filled by the subclass's Run hook. IsError and Message choose the report wording, and
        /// Attachments are added to the report email.
        /// </summary>
        public class CronTacheRunOutArgs
        {
            public bool IsError;
            public string Message = "";
            public readonly List<RepGestionBase.Utilitaire.IMessage.UMessageAttachment> Attachments = new List<RepGestionBase.Utilitaire.IMessage.UMessageAttachment>();
        }

        /// <summary>
        /// Returns the final message, which is the task's own message, an exception dump or a
        /// bookkeeping error. Task exceptions are caught and reported; exceptions thrown while
        /// sending the report propagate, though NextExecution is still recomputed.
        /// </summary>
        public string Run(ContexteReplicateur originalCtx, string ServiceName)
        {
            var outArgs = new CronTacheRunOutArgs();
            var now = DateTime.Now;
            ULog originalLog = null;
            try
            {
                using (originalCtx.Doing("Exécution tâche CRON {0}", GetType().Name))
                using (var ctx = new ContexteReplicateur(originalCtx.ProgressTraitment, originalCtx))
                {
                    // Forwards general progression to SetProgression. It is detached in the
                    // finally block so the shared progress object stops calling into this task
                    // afterwards.
                    TemplateObjet.ProgressStats.ChangeGeneralProgressionEventHandler progress = (ProgressStats stat, int perc) => { SetProgression(ctx, perc); };
                    // Clears steps left by earlier work, so SetProgression does not show a stale
                    // step title.
                    ctx.ProgressTraitment.Stats.ClearSteps();
                    ctx.ProgressTraitment.Stats.ChangeGeneralProgression += progress;
                    try
                    {
                        SetProgression(ctx, 0);
                        // A refusal is thrown and then turned into an error message by the catch
                        // below, like any other failure.
                        if (!CanExecute(ctx)) { throw new FENBEZO_Exception(ErrorList.CodeError.REP_DAEMON_CRON_TACHE_UNAUTHORIZED); }
                        // Runs unless DoNotIfInLate is set and the task is more than an hour off
                        // its planned time.
                        if ((Flags & CronTabOptions.DoNotIfInLate) == 0 || !InLate)
                        {
                            originalLog = ctx.Logs.OpenLog(LogName, null, false);
                            using (ctx.UseLog(originalLog, false))
                            {
                                // DebugMode on the task's flags switches the opened log into debug
                                // mode before the subclass runs.
                                if ((Flags & CronTabOptions.DebugMode) != 0) { originalLog.DebugMode = true; }
                                Run(ctx, outArgs);
                            }
                        }
                        else
                            throw new Exception(LoadPack.Translate("Exécution de la tâche annulée car elle a plus d'une heure de retard sur l'horaire prévu"));
                    }
                    catch (Exception ex) { outArgs.IsError = true; outArgs.Message = ex.ToString(); }
                    finally { SetProgression(ctx, 100); ctx.ProgressTraitment.Stats.ChangeGeneralProgression -= progress; }
                }

                var end = DateTime.Now;
                if (NoTache != "")
                {
                    try
                    {
                        var chps = new Fields();
                        // The start time is stored as the last execution, so the run's duration
                        // does not shift the schedule.
                        LastExecution = now;
                        chps.Add(new Field("lastexecution", StringSQL.FormatSQLUDateTime(LastExecution)));
                        if (!outArgs.IsError)
                        {
                            // Going through the property also sets _MoveDate, so later failures of
                            // this instance keep writing this date.
                            LastExecutionWithoutError = now;
                            chps.Add(new Field("lastexecution_we", StringSQL.FormatSQLUDateTime(LastExecutionWithoutError)));
                        }
                        else if (_MoveDate)
                        {
                            chps.Add(new Field("lastexecution_we", StringSQL.FormatSQLUDateTime(LastExecutionWithoutError)));
                        }

                        DateTime next = GetNextExecution(DateTime.Now);
                        var op = new Operation();
                        // A one-shot task deletes its crontab row instead of saving its next
                        // execution.
                        if ((Flags & CronTabOptions.DeleteAfterExecution) != 0)
                        {
                            op.Instructions.Add(new InstructionDelete("crontab", NoTache));
                        }
                        else
                        {
                            chps.Add(new Field("nextexecution", StringSQL.FormatSQLUDateTime(next)));
                            var updateInstr = new InstructionUpdate("crontab", chps, NoTache);
                            updateInstr.Erreur = false;
                            updateInstr.DNRAM = true;
                            op.Instructions.Add(updateInstr);
                        }
                        // Applied on the original context, because the child context has already
                        // been disposed.
                        op.TraitementOperation(originalCtx);
                    }
                    catch (Exception ex)
                    {
                        // A failure to save turns the run into an error even if the task itself
                        // succeeded, so the report is sent under SendOnlyWhenError.
                        outArgs.IsError = true;
                        outArgs.Message = LoadPack.Translate("Erreur à la sauvegarde de la prochaine éxécution de la tâche !") + "\n\n" + ex.ToString();
                        originalCtx.Logs.Error(ex, "Erreur à la sauvegarde de la prochaine éxécution de la tâche !");
                    }
                }

                if (ModernLog && originalLog != null)
                {
                    // Replaces any earlier error flag: warnings alone count as errors, and a log
                    // with neither clears an error set by the catch blocks.
                    outArgs.IsError = originalLog.HasErrors || originalLog.HasWarning;
                }

                if (SendReportTo != null && SendReportTo != "")
                {
                    // Without SendOnlyWhenError every run is reported; with it, only runs flagged
                    // as errors.
                    if ((Flags & CronTabOptions.SendOnlyWhenError) == 0 || outArgs.IsError)
                    {
                        var bodyBuilder = new StringBuilder();
                        bodyBuilder.AppendLine("<p class=\"salutations\">");
                        bodyBuilder.AppendLine(LoadPack.Translate("Bonjour,"));
                        bodyBuilder.AppendLine("</p>");
                        bodyBuilder.AppendLine("<p>");
                        bodyBuilder.AppendLine(LoadPack.Translate("Vous recevez ce message pour vous prévenir que conformément à votre demande,"));
                        bodyBuilder.AppendLine(LoadPack.StringFormat("la tâche «{0}» a été exécutée sur {1}. ", Libelle, ServiceName));
                        bodyBuilder.AppendLine("</p>");
                        if (outArgs.Message != "")
                        {
                            bodyBuilder.AppendLine("<p>");
                            if (outArgs.IsError)
                                bodyBuilder.AppendLine(LoadPack.Translate("La tâche a renvoyé les erreurs suivantes :"));
                            else
                                bodyBuilder.AppendLine(LoadPack.Translate("La tâche a renvoyé les informations suivantes :"));
                            bodyBuilder.AppendLine("</p>");
                            bodyBuilder.AppendLine("<code>");
                            // Newlines become line breaks so that multi-line messages and stack
                            // traces keep their layout in the HTML body.
                            bodyBuilder.AppendLine(outArgs.Message.Replace("\n", "<br/>"));
                            bodyBuilder.AppendLine("</code>");
                        }
                        else
                        {
                            bodyBuilder.AppendLine("<p>");
                            bodyBuilder.AppendLine(LoadPack.Translate("La tâche n'a pas renvoyé d'information, ce qui signifie le plus souvent qu'elle s'est terminée sans erreur."));
                            bodyBuilder.AppendLine("</p>");
                        }

                        if (ModernLog && originalLog != null)
                        {
                            if (originalLog.NbEntries > LogSendTrigger || originalLog.HasErrors)
                            {
                                bodyBuilder.AppendLine("<p>");
                                bodyBuilder.Append(LoadPack.Translate("Un journal d'activité est disponible pour cette tâche, "));
                                bodyBuilder.AppendLine(SUlogInfo.GetLien(originalLog));
                                bodyBuilder.AppendLine("</p>");
                            }
                        }
                        bodyBuilder.AppendLine();
                        DateTime next = GetNextExecution(DateTime.Now);
                        // Plan returns a year-2000 value when it finds no future run, so both the
                        // schedule note and the duration note are left out in that case.
                        if (next.Year > 2000)
                        {
                            bodyBuilder.AppendLine("<p class=\"notes\">");
                            bodyBuilder.AppendLine(LoadPack.StringFormat("Pour information, cette tâche a été planifiée pour s'exécuter de nouveau le {0} à {1}, heure locale du service.", next.ToLongDateString(), next.ToShortTimeString()));
                            bodyBuilder.AppendLine("</p>");

                            bodyBuilder.AppendLine("<p class=\"notes\">");
                            // The end time was taken before the bookkeeping, so the duration
                            // covers the task's run only.
                            bodyBuilder.AppendLine(LoadPack.StringFormat("La tâche a été effectuée en {0}.", LoadPack.FormatDuration(end - now) ));
                            bodyBuilder.AppendLine("</p>");
                        }
                        bodyBuilder.AppendLine();
                        bodyBuilder.AppendLine("<div class=\"sign\"><p class=\"name\">");
                        bodyBuilder.AppendLine(LoadPack.Translate("Le planificateur de tâches."));
                        bodyBuilder.AppendLine("</p>");
                        var msg = new IMail.UMessage();
                        msg.AddRecipients(SendReportTo);
                        msg.BigBody = bodyBuilder.ToString();
                        msg.Subject = LoadPack.StringFormat("Tâche «{0}» finie !", Libelle);
                        // The short body uses plain string.Format rather than LoadPack, so it is
                        // not translated.
                        if (outArgs.IsError)
                            msg.SmallBody = string.Format("Bjr, la tâche automatisée '{0}' ne s'est pas exécutée correctement et a renvoyé des erreurs !", Libelle);
                        else
                            msg.SmallBody = string.Format("Bjr, la tâche automatisée '{0}' s'est correctemente exécutée, sans erreur.", Libelle);
                        if (next.Year > 2000)
                            msg.SmallBody = msg.SmallBody + " " + string.Format("La prochaine éxécution sera le {0} à {1}.", next.ToShortDateString(), next.ToShortTimeString());
                        if (outArgs.Attachments != null)
                        {
                            foreach (var attachement in outArgs.Attachments)
                            {
                                msg.AddAttachment(attachement, "", MessageAttachmentZipMethod.PKZip);
                            }
                        }
                        msg.Send(originalCtx, "Tâches automatisées");
                    }
                }
            }
            finally
            {
                // Recomputed from now whatever happened, so an in-memory scheduler sees the next
                // slot even after an exception.
                NextExecution = GetNextExecution(DateTime.Now);
            }
            return outArgs.Message;
        }

        /// <summary>
        /// Subclasses override this to do the work and fill OutArgs; any exception they throw is
        /// captured by the public Run.
        /// </summary>
        protected virtual void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
        }

        protected virtual bool CanExecute(ContexteReplicateur ctx)
        {
            // PluginInfos throws rather than returning null when the plugin is missing, and Run
            // turns that exception into an error report.
            if (PluginInfos == null) { return true; }
            // The plugin decides from the daemon's licence and the context's rights.
            if (!PluginInfos.Control(ctx.Daemon.Licence, ctx.Rights)) { return false; }
            return true;
        }

        public Instruction InstructionSave()
        {
            // Because ToString ends with a space, the split gives seven parts with an empty last
            // one; only parts 0 to 5 are used.
            string[] mask = _Plan.ToString().Split(' ');
            var fields = new Field[]{
                new Field("no_profil", NoProfil),
                new Field("no_rep_replicateur", NoReplicateur),
                new Field("libelle", Libelle.ToLower()),
                new Field("minutes", mask[0]),
                new Field("heures", mask[1]),
                new Field("jom", mask[2]),
                new Field("mois", mask[3]),
                new Field("annee", mask[4]),
                new Field("jos", mask[5]),
                new Field("operation", _PluginEntryName),
                new RefXMLField("args", Config),
                new Field("options", Convert.ToString((int)Flags)),
                new Field("send_report_to", SendReportTo),
                new Field("nextexecution", StringSQL.FormatSQLUDateTime(GetNextExecution(DateTime.Now))),
                new Field("lastexecution", StringSQL.FormatSQLUDateTime(DateTime.Now))
            };
            if (NoTache == "")
                return new InstructionInsert("crontab", fields);
            else
                return new InstructionUpdate("crontab", fields, NoTache);
        }

        /// <summary>
        /// Uses this task's NoTache with the static overload, where "0" means deletion and any
        /// other value means quarantine.
        /// </summary>
        public Instruction InstructionDelete(string Quarantaine)
        {
            return InstructionDelete(NoTache, Quarantaine);
        }

        /// <summary>
        /// This overload always marks the row as deleted.
        /// </summary>
        public Instruction InstructionDelete()
        {
            TypeQuarantaine q = TypeQuarantaine.Deleted;
            return new InstructionQuarantaine("crontab", NoTache, q);
        }

        public static Instruction InstructionDelete(string numero, string Quarantaine)
        {
            TypeQuarantaine q = TypeQuarantaine.Deleted;
            if (Quarantaine != "0") { q = TypeQuarantaine.Quarantaine; ; }
            return new InstructionQuarantaine("crontab", numero, q);
        }

        /// <summary>
        /// Holds six fields in the order minute, hour, day of month, month, year, DayOfWeek (Sunday
        /// is 0). A null field is a wildcard; otherwise it lists the allowed values.
        /// </summary>
        public class Plan
        {
            private int[][] _PlanData;

            public Plan(string fromString = null)
            {
                // Tokens are split on spaces, with empty tokens from repeated spaces skipped and
                // tokens after the sixth ignored. "*" gives a wildcard; anything else must be
                // comma-separated integers, or Convert.ToInt32 throws. GetNextExecution scans
                // lists in stored order, so it expects ascending values.
                int[][] data = new int[6][];
                if (fromString != null && fromString.Trim() != "")
                {
                    int i = 0;
                    foreach (var threat in fromString.Trim().Split(' '))
                    {
                        if (threat.Trim() != "")
                        {
                            data[i++] = threat == "*" ? null : Array.ConvertAll(threat.Split(','), a => Convert.ToInt32(a));
                        }
                        if (i >= data.Length) { break; }
                    }
                }
                // A wildcard minute becomes every fifth minute, not every minute: "* 3 * * * *"
                // runs at 03:00, 03:05 and so on up to 03:55.
                if (data[0] == null || data[0].Length == 0) { data[0] = new[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55 }; }
                _PlanData = data;
            }

            public override string ToString()
            {
                var str = new StringBuilder();
                int i = 0;
                foreach (var item in _PlanData)
                {
                    string val = item == null || item.Length == 0 ? "*" : string.Join(",", item);
                    // Turns the five-minute default back into "*" in the first field so that
                    // parsing and printing round-trip. A default plan prints as "* * * * * * ".
                    if (i++ == 0 && val == "0,5,10,15,20,25,30,35,40,45,50,55") { val = "*"; }
                    str.Append(val);
                    str.Append(" ");
                }
                return str.ToString();
            }

            /// <summary>
            /// Every listed field must match, so day of month and DayOfWeek combine with AND. "0 6
            /// 1 * * 1" fires only when the 1st of the month is a Monday, at 06:00.
            /// </summary>
            public bool NeedExecute(DateTime? time = null)
            {
                DateTime t = time ?? DateTime.Now;
                var planData = _PlanData;
                var times = new[] { t.Minute, t.Hour, t.Day, t.Month, t.Year, (int)t.DayOfWeek };
                for (int i = 0; i < planData.Length; i++)
                {
                    if (times.Length > i)
                    {
                        var values = planData[i];
                        if (values != null && values.Length > 0 && !values.Contains(times[i])) { return false; }
                    }
                }

                return true;
            }

            public DateTime GetNextExecution(DateTime lastExecution)
            {
                // A last run more than a year back is replaced by one year before now (UTC), which
                // bounds the search below.
                if (lastExecution.Year < DateTime.UtcNow.Year - 1)
                    lastExecution = DateTime.UtcNow.AddYears(-1); // Sécurité boucle infini
                // Seconds are dropped and one minute is added, so a last run at 10:07:42 makes
                // 10:08 the earliest candidate.
                DateTime current = new DateTime(lastExecution.Year, lastExecution.Month, lastExecution.Day, lastExecution.Hour, lastExecution.Minute, 0).AddMinutes(1.0);

                var planData = _PlanData;

                int min = 0, hour = 0; bool match;

                //Recherche de la prochaine minute sur l'heure en cours ou dans le futur
                int[] minutes = planData[0];
                // Takes the first listed minute not below the current one, or else the first
                // listed minute of the next hour. With minutes {0,30}, 10:41 becomes 11:00. min
                // keeps the first listed minute for later jumps.
                if (minutes != null && minutes.Length > 0)
                {
                    match = false;
                    min = minutes[0];
                    for (int i = 0; i < minutes.Length; i++)
                    {
                        if (current.Minute <= minutes[i])
                        {
                            match = true;
                            current = new DateTime(current.Year, current.Month, current.Day, current.Hour, minutes[i], 0);
                            break;
                        }
                    }
                    if (!match) { current = new DateTime(current.Year, current.Month, current.Day, current.Hour, min, 0).AddHours(1); }
                }

                //Recherche de la prochaine heure sur le jour en cours ou dans le futur
                //   (rappel : on est sencé avoir une minutre qui selectionnée)
                int[] hours = planData[1];
                // Keeps the current hour when it is listed, or jumps to the next listed hour at
                // minute min, or else to the first listed hour of the next day. With hours {6},
                // 10:08 becomes 06:00 the next day. With a wildcard hour, hour stays 0.
                if (hours != null && hours.Length != 0)
                {
                    match = false;
                    hour = hours[0];
                    for (int i = 0; i < hours.Length; i++)
                    {
                        if (current.Hour < hours[i])
                        {
                            match = true;
                            current = new DateTime(current.Year, current.Month, current.Day, hours[i], min, 0);
                            break;
                        }
                        if (current.Hour == hours[i]) { match = true; break; }
                    }
                    if (!match) { current = new DateTime(current.Year, current.Month, current.Day, hour, min, 0).AddDays(1); }
                }

                //Tant qu'il y a un besoin d'ajustement on recompte !
                do
                {
                    // The loop repeats only after a year jump, so that the day search is redone
                    // from the first day of the new year.
                    match = false;

                    //Selection de l'année
                    int[] years = planData[4];
                    // Jumps to 1 January of the first later listed year at hour:min. If the
                    // current year is neither listed nor followed by a listed year, or the result
                    // lies more than 20 years ahead, the year-2000 sentinel is returned.
                    if (years != null && years.Length > 0)
                    {
                        bool any = false;
                        for (int i = 0; i < years.Length; i++)
                        {
                            if (current.Year < years[i])
                            {
                                match = true; any = true;
                                current = new DateTime(years[i], 1, 1, hour, min, 0);
                                break;
                            }
                            else if (current.Year == years[i]) { any = true; break; }
                        }
                        if (!any || current.Year > DateTime.Now.Year + 20) { return new DateTime(2000, 1, 1); }
                    }

                    //Selection du prochain jour valide
                    int loop = 0;
                    // Steps one day at a time, resetting the time to hour:min, until every field
                    // matches. After more than 1461 steps (four years and a day) it gives up with
                    // the year-2000 sentinel.
                    while (!NeedExecute(current))
                    {
                        if (loop++ > 365 * 4 + 1) { return new DateTime(2000, 1, 1); }
                        current = new DateTime(current.Year, current.Month, current.Day, hour, min, 0).AddDays(1);
                    }
                } while (match);

                return current;
            }

            /// <summary>
            /// Gives one concrete date only when minute, hour, day, month and year each hold
            /// exactly one value; DayOfWeek is ignored. Any wildcard or list gives null.
            /// </summary>
            public DateTime? GetFixedDate()
            {
                var data = _PlanData;
                for (int i = 0; i < 5; i++)
                {
                    if (data[i] == null || data[i].Length != 1)
                        return null;
                }
                return new DateTime(data[4][0], data[3][0], data[2][0], data[1][0], data[0][0], 0);
            }
        }

        /// <summary>
        /// Doubles single quotes for the SQL string literals built below; null is treated as an
        /// empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Reads the reference date stored under a key. A missing row queues an insert holding
        /// 1900-01-01 and returns that date. SyncroAll returns 1900-01-01 without parsing, and a
        /// value that Convert.ToDateTime cannot parse also falls back to 1900-01-01.
        /// </summary>
        public static DateTime GetDateRef(ContexteMetier ContexteMetier, string Cle, bool SyncroAll)
        {
            string value = (string)ContexteMetier.SQLReader(String.Format("SELECT data_value FROM internaldatas WHERE data_name = '{0}'", EscapeSql(Cle)));
            if (value == null)
            {
                // The row is created through the replicator, with system priority and admin job
                // type, rather than written directly.
                ContexteMetier.SendToReplicateur(new InstSQL(String.Format("INSERT INTO internaldatas (data_name, data_value) VALUES('{0}', '{1}')", EscapeSql(Cle), "1900-01-01")), DalvaFen.Constantes.RepPriorities.Systemes, DalvaFen.Constantes.JobTypes.Admin, null, false);
                return new DateTime(1900, 1, 1);
            }
            else
            {
                if (SyncroAll) { return new DateTime(1900, 1, 1); }
                try
                {
                    return Convert.ToDateTime(value);
                }
                catch
                {
                    return new DateTime(1900, 1, 1);
                }
            }
        }

        /// <summary>
        /// Issues an UPDATE only, so the key's row must already exist, as GetDateRef creates it; a
        /// null date writes 1900-01-01.
        /// </summary>
        public static void InserDateRef(ContexteMetier ContexteMetier, string Cle, DateTime? date)
        {
            ContexteMetier.SendToReplicateur(new InstSQL(String.Format("UPDATE internaldatas SET data_value = '{1}' WHERE data_name = '{0}'", EscapeSql(Cle), date.HasValue ? StringSQL.FormatSQLDateTime(date.Value) : "1900-01-01")), DalvaFen.Constantes.RepPriorities.Systemes, DalvaFen.Constantes.JobTypes.Admin, null, false);
        }

        /// <summary>
        /// Carries the remote file name and the scaled percentage passed to UploadProgress
        /// subscribers.
        /// </summary>
        public class UploadProgressEventArgs
        {
            public int PercentProgress;
            public string RemoteFileName = "";

            public UploadProgressEventArgs(string RemoteFile, int Progress)
            {
                PercentProgress = Progress;
                RemoteFileName = RemoteFile;
            }
        }

        public delegate void UploadProgressEventHandler(CronTache Tache, UploadProgressEventArgs Args);
    }
}
