/*
 * Holds the program's shared database and replication state as static fields, and sends data
 * changes to the replication service. The static constructor builds the connection pool and, only
 * at run time, the RepStream in Replicateur. After login, that RepStream's AfterLogin handler
 * points the pool at the user's database. Every blocking SendToReplicateur/SendToReplicateurDiffOp
 * overload builds a RepJob, runs ComputeSecurity, serialises it into a "WRITEBASE" query packet
 * encrypted with Job.RS, sends it through Replicateur and returns the answer. The Form-based
 * overloads do the same work inside a background DesignProgress.Traitment and pass the answer to a
 * callback on success. The Action helpers wrap other work in traitments the same way.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using VegaControl ;
using System.Data.OleDb;
using PlugIns;
using OpenFileOptions = RepMetier.OpenFileOptions;
using RepMetier;
using logger;
using LoadResources;
using TemplateObjet;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepClient;
using RepClient.RepMessaging;
using InfosReaders;
using DesignProgress;
using NetworkLayer;
using IOLicence;
using RepGestionBase;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;

namespace LienSGBDM
{
	/// <summary>
	/// Static-only class: every member is static, so its state is shared by the whole process and
	/// must be set up before use.
	/// </summary>
	public class SGBDM
	{
        /// <summary>
        /// Splits the text on '-', ' ' and ':' and reads the pieces in the order year, month, day,
        /// then hour, minute, second. For example, "Y-M-D h:m:s" gives six parts and a full
        /// date-time, while "Y-M-D" gives three parts and midnight of that day. Parts must be plain
        /// integers: fractional seconds such as "s.fff" fail Convert.ToInt32.
        /// </summary>
        public static DateTime DateFromSQL(string DateSQL)
        {
            try
            {
                string[] parts = DateSQL.Split("- :".ToCharArray());
                // More than three parts means a time is present, and all six parts are then read;
                // text with only four or five parts fails on the missing index and ends in the
                // catch below.
                if (parts.Length > 3)
                    return new DateTime(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]), Convert.ToInt32(parts[4]), Convert.ToInt32(parts[5]));
                else
                    return new DateTime(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
            }
            catch (Exception ex)
            {
                // Any failure (null input, non-numeric part, missing part, out-of-range month or
                // day) is rethrown as a plain Exception. Its message carries the input text and
                // the original error message, but the original exception is not attached as inner
                // exception.
                throw new Exception(LoadPack.StringFormat("La date '{0}' ne semble pas être une date SQL reconnue par le système (err. {1})!", DateSQL, ex.Message));
            }
        }
        /// <summary>
        /// Connection pool shared by all database access. Its DbURL is only set once a user has
        /// logged in to the replicator.
        /// </summary>
        public static SqlConnectionsPool ListeConnexions;
        public static TypeSGBDM TypeSGBDM;
        /// <summary>
        /// Stays null at design time, because the static constructor creates it only in run-time
        /// mode. Every send method dereferences it, so all of them need run-time mode.
        /// </summary>
        public static RepStream Replicateur = null;
        /// <summary>
        /// Process-wide cache store, created once with the class.
        /// </summary>
        public static UCacheStore Caches = new UCacheStore();
        /// <summary>
        /// Callback type used by the background send methods to return the replicator's answer to
        /// the caller.
        /// </summary>
        public delegate void SendToReplicateurEndOperationHandler(RepMessage Message);
        /// <summary>
        /// Starts as InfosMagasins.Empty and is reassigned elsewhere.
        /// </summary>
        public static InfosMagasins Magasins = InfosMagasins.Empty;

        /// <summary>
        /// Runs once, before the first use of any static member. It sets the pool type and the
        /// PostgreSql8 SGBDM type, and wires the replicator only when LicenseManager reports
        /// run-time usage, so a Windows Forms designer does not open network connections.
        /// </summary>
        static SGBDM()
        {
            ListeConnexions = new RepDependantSqlConnectionsPool();
            TypeSGBDM = TypeSGBDM.PostgreSql8;
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                Replicateur = new RepStream();
                // Login on the replicator triggers Replicateur_LoadUserInfos, which gives the pool
                // its database address. Queries through ListeConnexions therefore only have a
                // target after a successful login.
                Replicateur.AfterLogin += Replicateur_LoadUserInfos;
            }
        }

        /// <summary>
        /// Returns an all-false Rights object when no replicator exists, as at design time, so
        /// callers can check rights without testing for null.
        /// </summary>
        public static Rights CurrentRights()
        {
            if (Replicateur is null)
                return new Rights(false);
            else
                return Replicateur.CurrentRights;
        }

        /// <summary>
        /// AfterLogin handler: builds the pool's database URL from the connected user's BaseParams
        /// string, then reads the pool's BaseSchema. The ?. returns null instead of throwing when
        /// no schema is loaded.
        /// </summary>
        private static void Replicateur_LoadUserInfos(ProgressTraitment Traitment, RepStream Replicateur, RepConnectedUser UserInfos)
        {
            try
            {
                ListeConnexions.DbURL = VNWURL.FromString(UserInfos.BaseParams);
                InfoTable x = ListeConnexions.BaseSchema?["operations"];
            }
            catch (Exception ex)
            {
                // Any failure here, such as an unparsable BaseParams, is wrapped in a
                // FENBEZO_Exception with a fixed code, keeping the original exception inside.
                throw new FENBEZO_Exception(ex, 0x0200001F);
            }
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepJob Job)
        {
            // ComputeSecurity runs before the job is serialised and before Job.RS is read for
            // encryption, so the packet carries the security data it produced. All the send paths
            // below keep this order.
            Job.ComputeSecurity();

            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            // Blocks until the replicator answers. SendTraitment is handed to Send with the
            // packet, and the returned RepMessage goes straight back to the caller.
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication Différé 
        /// </summary>
        private static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, RepJob Job)
        {
            DesignProgress.Traitment TransfertService = new DesignProgress.Traitment
            {
                Title = LoadPack.Translate("Envoi au service de réplication...")
            };
            // Only an empty string is replaced by the default step title; a null Title is passed
            // on unchanged.
            if (Title == "")
                Title = LoadPack.Translate("Enregistrement des données");
            TransfertService.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));
            // Local captured by both delegates: the proc writes the answer, and the completion
            // handler reads it after the proc has finished.
            RepMessage answer = null;
            TransfertService.TraitmentProc += delegate (DesignProgress.Traitment Source, ProgressStats ProgressView)
            {
                // Switches the progress view to the single step added above before any work
                // starts.
                ProgressView.ChangeToStep(0, 2);
                Job.ComputeSecurity();
                ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
                VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
                // Progress is advanced once the packet is built, before the network call, so the
                // bar moves even while Send is still waiting.
                ProgressView.CurrentNbMade++;
                ReplicationPacket.SetEncryption(Job.RS);
                answer = Replicateur.Send(Source, ReplicationPacket);
            };
            TransfertService.TraitmentComplete += delegate (DesignProgress.Traitment Source, Exception ex, ref bool HandledEx)
            {
                // On error FinishMethod is not called and HandledEx is left as is, so the
                // traitment's own error handling applies.
                if (ex is null && FinishMethod != null)
                    FinishMethod(answer);
            };
            TransfertService.BeginExecute(Parent);
        }

        /// <summary>
        /// Envoi une instruction de réplication Différé 
        /// </summary>
        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction)
        {
            // Wraps one instruction in a job; the flag below marks it as deferred (JobDifferee)
            // before security is computed.
            RepJob Job = new RepJob(instruction);
            // Bitwise OR keeps any flags the RepJob constructor already set and only adds
            // JobDifferee.
            Job.F |= OperationFlag.JobDifferee;
            Job.Priority = Priority;
            Job.ComputeSecurity();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi une instruction de réplication Différé 
        /// </summary>
        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions)
        {
            // Same as the single-instruction deferred send, but for a whole Instructions
            // collection.
            RepJob Job = new RepJob(instructions);
            Job.F |= OperationFlag.JobDifferee;
            Job.Priority = Priority;
            Job.ComputeSecurity();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction)
        {
            // Blocking send without the deferred flag; the priority is set before ComputeSecurity.
            RepJob Job = new RepJob(instruction);
            Job.Priority = Priority;
            Job.ComputeSecurity();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction[] instructions)
        {
            // The collection initializer hands the whole array to the Instructions Add method in
            // one call, as the background path does with Instruction[].
            RepJob Job = new RepJob(new Instructions() { instructions });
            Job.Priority = Priority;
            Job.ComputeSecurity();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions)
        {
            RepJob Job = new RepJob(instructions);
            Job.Priority = Priority;
            Job.ComputeSecurity();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi une instruction de réplication Différé 
        /// </summary>
        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction, params string[] No_Magasins)
        {
            // Deferred send limited to the given store numbers. Because of params, a call with no
            // numbers assigns an empty array, never null.
            RepJob Job = new RepJob(instruction);
            Job.F |= OperationFlag.JobDifferee;
            Job.Priority = Priority;
            Job.ComputeSecurity();
            // The store list is assigned after ComputeSecurity, just before serialisation, so it
            // is included in the XML.
            Job.No_Magasins = No_Magasins;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi une instruction de réplication Différé 
        /// </summary>
        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions instructions, params string[] No_Magasins)
        {
            RepJob Job = new RepJob(instructions);
            Job.F |= OperationFlag.JobDifferee;
            Job.Priority = Priority;
            Job.ComputeSecurity();
            Job.No_Magasins = No_Magasins;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction instruction, params string[] No_Magasins)
        {
            // Unlike the other overloads, ComputeSecurity runs here before Priority and
            // No_Magasins are assigned.
            RepJob Job = new RepJob(instruction);
            Job.ComputeSecurity();
            Job.Priority = Priority;
            Job.No_Magasins = No_Magasins;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instruction[] instructions, params string[] No_Magasins)
        {
            // Array variant with a store list: all instructions go into one job aimed at the
            // listed stores.
            RepJob Job = new RepJob(new Instructions() { instructions });
            Job.Priority = Priority;
            Job.ComputeSecurity();
            Job.No_Magasins = No_Magasins;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, string NomDeTransaction, Instructions Instructions, RepPriorities Priority = RepPriorities.Standard, JobTypes JobTypes = JobTypes.Job_Standard, string[] No_Magasins = null, bool Differee = false)
        {
            RepJob Job = new RepJob(Instructions);
            Job.Priority = Priority;
            Job.ComputeSecurity();
            if (No_Magasins != null)
                Job.No_Magasins = No_Magasins;
            else
                Job.No_Magasins = new string[] { };
            Job.NomDeTransation = NomDeTransaction;
            Job.JobType = JobTypes;
            if (Differee)
                Job.SetDifferee();
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// Envoi un job de réplication BLOQUANT 
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, RepPriorities Priority, Instructions Instructions, params string[] No_Magasins)
        {
            // Collection variant with a store list; the other overloads taking (Instructions,
            // params string[]) forward here with Standard priority.
            RepJob Job = new RepJob(Instructions);
            Job.Priority = Priority;
            Job.ComputeSecurity();
            Job.No_Magasins = No_Magasins;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ReplicationPacket.SetEncryption(Job.RS);
            return Replicateur.Send(SendTraitment, ReplicationPacket);
        }

        /// <summary>
        /// The shortcuts below only add RepPriorities.Standard and forward to the matching overload
        /// with a priority.
        /// </summary>
        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instruction instruction)
        {
            return SendToReplicateurDiffOp(SendTraitment, RepPriorities.Standard, instruction);
        }

        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instructions instructions)
        {
            return SendToReplicateurDiffOp(SendTraitment, RepPriorities.Standard, instructions);
        }

        /// <summary>
        /// For a call with just a traitment and one instruction, C# prefers this non-params
        /// overload over the params one, so No_Magasins stays at whatever RepJob sets.
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction instruction)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, instruction);
        }

        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction[] instructions)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, instructions);
        }

        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instructions instructions)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, instructions);
        }

        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instruction instruction, params string[] No_Magasins)
        {
            return SendToReplicateurDiffOp(SendTraitment, RepPriorities.Standard, instruction, No_Magasins);
        }

        public static RepMessage SendToReplicateurDiffOp(ProgressTraitment SendTraitment, Instructions instructions, params string[] No_Magasins)
        {
            return SendToReplicateurDiffOp(SendTraitment, RepPriorities.Standard, instructions, No_Magasins);
        }

        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction instruction, params string[] No_Magasins)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, instruction, No_Magasins);
        }

        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instruction[] instructions, params string[] No_Magasins)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, instructions, No_Magasins);
        }

        /// <summary>
        /// Forwards with Standard priority, Job_Standard type and no deferral; a missing store list
        /// reaches the full overload as null and becomes an empty array there.
        /// </summary>
        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, string NomDeTransaction, Instructions Instructions, string[] No_Magasins = null)
        {
            return SendToReplicateur(SendTraitment, NomDeTransaction, Instructions, RepPriorities.Standard, JobTypes.Job_Standard, No_Magasins, false);
        }

        public static RepMessage SendToReplicateur(ProgressTraitment SendTraitment, Instructions Instructions, params string[] No_Magasins)
        {
            return SendToReplicateur(SendTraitment, RepPriorities.Standard, Instructions, No_Magasins);
        }

        /// <summary>
        /// Background deferred send: the title handling matches the private job-based variant, but
        /// the work is described by a TraitmentParams in ContextData with IsDiff true. The shared
        /// SendToReplicateurOperation and SendTraitment_TraitmentComplete handlers then do the send
        /// and the callback.
        /// </summary>
        public static void SendToReplicateurDiffOp(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, params Instruction[] Instructions)
        {
            DesignProgress.Traitment TransfertService = new DesignProgress.Traitment
            {
                Title = LoadPack.Translate("Envoi au service de réplication...")
            };
            if (Title == "")
                Title = LoadPack.Translate("Enregistrement des données");
            TransfertService.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));
            // The params array is stored as an object; SendToReplicateurOperation recognises it as
            // Instruction[] and copies it into a job.
            TransfertService.ContextData = new TraitmentParams(FinishMethod, true, Priority, Instructions, JobTypes);
            TransfertService.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(SendToReplicateurOperation);
            TransfertService.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(SendTraitment_TraitmentComplete);
            TransfertService.BeginExecute(Parent);
        }

        public static void SendToReplicateurDiffOp(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instructions Instructions)
        {
            DesignProgress.Traitment TransfertService = new DesignProgress.Traitment
            {
                Title = LoadPack.Translate("Envoi au service de réplication...")
            };
            if (Title == "")
                Title = LoadPack.Translate("Enregistrement des données");
            TransfertService.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));
            // Same as the array version, but the Instructions collection itself is stored in
            // ContextData.
            TransfertService.ContextData = new TraitmentParams(FinishMethod, true, Priority, Instructions, JobTypes);
            TransfertService.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(SendToReplicateurOperation);
            TransfertService.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(SendTraitment_TraitmentComplete);
            TransfertService.BeginExecute(Parent);
        }

        public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instruction Instruction)
        {
            // The (object) cast sends the call to the private object overload; without it the call
            // would pick this same typed overload and recurse forever.
            SendToReplicateur(Parent, Title, Priority, FinishMethod, JobTypes, (object)Instruction);
        }

        public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instruction[] Instructions)
        {
            SendToReplicateur(Parent, Title, Priority, FinishMethod, JobTypes, (object)Instructions);
        }

        public static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instructions Instructions)
        {
            SendToReplicateur(Parent, Title, Priority, FinishMethod, JobTypes, (object)Instructions);
        }

        /// <summary>
        /// Common body for the non-deferred background sends. It uses the TraitmentParams
        /// constructor without DiffOp, so IsDiff stays false and no deferred flag is set.
        /// </summary>
        private static void SendToReplicateur(Form Parent, string Title, RepPriorities Priority, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, object Instructions)
        {
            DesignProgress.Traitment TransfertService = new DesignProgress.Traitment
            {
                Title = LoadPack.Translate("Envoi au service de réplication...")
            };
            if (Title == "")
                Title = LoadPack.Translate("Enregistrement des données");
            TransfertService.Stats.AddStep(new ProgressStep(Title, LoadPack.Translate("Le programme communique avec le service de réplication en vue de propager vos modifications, veuillez patienter..."), false));
            TransfertService.ContextData = new TraitmentParams(FinishMethod, Priority, Instructions, JobTypes);
            TransfertService.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(SendToReplicateurOperation);
            TransfertService.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(SendTraitment_TraitmentComplete);
            TransfertService.BeginExecute(Parent);
        }

        /// <summary>
        /// Carries one background send's settings from the public method to the traitment handlers
        /// through ContextData. Instructions holds an Instruction, an Instruction[] or an
        /// Instructions as an object.
        /// </summary>
        private class TraitmentParams
        {
            public bool IsDiff = false;
            public SendToReplicateurEndOperationHandler EndOpHandler;
            public RepPriorities Priority = RepPriorities.Standard;
            public object Instructions;
            public JobTypes JobTypes = JobTypes.Job_Standard;
            public TraitmentParams(SendToReplicateurEndOperationHandler EndOpHandler, RepPriorities Priority, object Instr, JobTypes JobTypes = JobTypes.Job_Standard)
            {
                this.EndOpHandler = EndOpHandler;
                Instructions = Instr;
                this.Priority = Priority;
                this.JobTypes = JobTypes;
            }

            /// <summary>
            /// Chains to the first constructor, then records whether the job must be flagged as
            /// deferred.
            /// </summary>
            public TraitmentParams(SendToReplicateurEndOperationHandler EndOpHandler, bool DiffOp, RepPriorities Priority, object Instr, JobTypes JobTypes = JobTypes.Job_Standard) : this(EndOpHandler, Priority, Instr, JobTypes)
            {
                IsDiff = DiffOp;
            }
        }


        /// <summary>
        /// Completion handler shared by the ContextData-based sends. On success it passes
        /// ContextReturnData, the answer stored by SendToReplicateurOperation, to the caller's
        /// handler. On error it does nothing and leaves HandledEx as received.
        /// </summary>
        private static void SendTraitment_TraitmentComplete(DesignProgress.Traitment Source, Exception ex, ref bool HandledEx)
        {
            if (ex is null && ((TraitmentParams)Source.ContextData).EndOpHandler != null)
                ((TraitmentParams)Source.ContextData).EndOpHandler(((RepMessage)Source.ContextReturnData));
        }

        /// <summary>
        /// Background proc shared by the ContextData-based sends: it turns the stored object into
        /// an Instructions list, builds and flags the job, sends it, and stores the answer for the
        /// completion handler.
        /// </summary>
        private static void SendToReplicateurOperation(DesignProgress.Traitment Source, ProgressStats ProgressView)
        {
            // Cleared first so ContextReturnData only holds an answer once Send has returned; if
            // Send throws, the completion handler never reads it.
            Source.ContextReturnData = null;
            ProgressView.ChangeToStep(0, 2);
            TraitmentParams Params = (TraitmentParams)Source.ContextData;
            Instructions instructions = new Instructions();
            // The three accepted shapes are checked in turn. Any other type, or null, matches none
            // of them and leaves the list empty, so a job with zero instructions is still built
            // and sent.
            if (Params.Instructions is Instruction)
                instructions.Add(Params.Instructions as Instruction);
            else if (Params.Instructions is Instruction[])
                instructions.Add(Params.Instructions as Instruction[]);
            else if (Params.Instructions is Instructions)
                instructions.Add(Params.Instructions as Instructions);

            RepJob Job = new RepJob(instructions);
            Job.Priority = Params.Priority;
            Job.JobType = Params.JobTypes;
            Job.ComputeSecurity();
            // Here the deferred flag is added after ComputeSecurity, while the blocking DiffOp
            // overloads add it before.
            if (Params.IsDiff)
                Job.F |= OperationFlag.JobDifferee;
            ULog.AppLog.Debug("Envoi {0} instructions au réplicateur...", Job.Instructions.Count);
            VNWPacket ReplicationPacket = VNWPacket.BuildQuery("WRITEBASE", Job.ToXml());
            ProgressView.CurrentNbMade++;
            ReplicationPacket.SetEncryption(Job.RS);
            RepMessage answer = Replicateur.Send(Source, ReplicationPacket);
            // Saved on the traitment so SendTraitment_TraitmentComplete can pass it to
            // EndOpHandler.
            Source.ContextReturnData = answer;
        }

        /// <summary>
        /// Priority-less shortcuts below forward with RepPriorities.Standard. The typed ones reach
        /// the object-casting overloads, so they end in the same background path.
        /// </summary>
        public static void SendToReplicateurDiffOp(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, params Instruction[] Instructions)
        {
            SendToReplicateurDiffOp(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instructions);
        }

        public static void SendToReplicateurDiffOp(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instructions Instructions)
        {
            SendToReplicateurDiffOp(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instructions);
        }

        public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instruction Instruction)
        {
            SendToReplicateur(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instruction);
        }

        public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instruction[] Instructions)
        {
            SendToReplicateur(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instructions);
        }

        public static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, Instructions Instructions)
        {
            SendToReplicateur(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instructions);
        }

        /// <summary>
        /// Here Instructions is already typed object, so the call reaches the private object
        /// overload directly, with no extra cast needed.
        /// </summary>
        private static void SendToReplicateur(Form Parent, string Title, SendToReplicateurEndOperationHandler FinishMethod, JobTypes JobTypes, object Instructions)
        {
            SendToReplicateur(Parent, Title, RepPriorities.Standard, FinishMethod, JobTypes, Instructions);
        }

        /// <summary>
        /// Starts a background traitment that asks the replicator for the cache state of the given
        /// tables. The string goes to BeginExecute as context data. The caller's completion
        /// handler, if any, then receives the result through ContextReturnData.
        /// </summary>
        public static void ModificationFichier(Form Form, string Tables, DesignProgress.Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler)
        {
            var traiment = new DesignProgress.Traitment();
            traiment.TraitmentProc += traiment_TraitmentProc;
            if (TraitmentCompleteEventHandler != null)
            {
                traiment.TraitmentComplete += TraitmentCompleteEventHandler;
            }
            traiment.BeginExecute(Form, Tables);
        }

        /// <summary>
        /// Sends a "querycache" query for the first context item. It reads items 1 and 2 of the
        /// answer as SQL date-times, keeps the later one and ignores item 0. If there is no
        /// replicator or there are fewer than three items, the result is DateTime.MinValue.
        /// </summary>
        static void traiment_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            var modif = DateTime.MinValue;
            if (Replicateur != null)
            {
                // Expects ContextDatas to be an object array whose first item is the tables string
                // given to BeginExecute by ModificationFichier; any other shape fails the casts.
                var v = Replicateur.Send(Source, VNWPacket.BuildQuery("querycache", (string)((object[])Source.ContextDatas)[0]));
                if (v.StringDatas.Length > 2)
                {
                    modif = DalvaFen.StringSQL.FromSQLDateTime(v.StringDatas[1]);
                    var i = DalvaFen.StringSQL.FromSQLDateTime(v.StringDatas[2]);
                    // For example, if item 1 is earlier than item 2, modif takes item 2's value,
                    // so the result is the most recent of the two.
                    if (i > modif)
                        modif = i;
                }
            }
            // Returned inside a one-item object array, so handlers read it as
            // ((object[])ContextReturnData)[0].
            Source.ContextReturnData = new object[] { modif };
        }

        /// <summary>
        /// Runs Faire in a background traitment with a ContexteFrontEnd built on that traitment.
        /// After it ends, Succes or Erreur is called; all three callbacks are optional.
        /// </summary>
        public static void Action(Form ParentWindow, Action<ContexteFrontEnd> Faire = null,
                      System.Action<DesignProgress.Traitment> Succes = null,
                      Func<DesignProgress.Traitment, Exception, bool> Erreur = null)
        {
            var traitement = new DesignProgress.Traitment();

            traitement.TraitmentProc += delegate (DesignProgress.Traitment Source, ProgressStats Stats)
            {
                var Contexte = new ContexteFrontEnd(Source);
                if (Faire != null)
                    Faire(Contexte);
            };

            traitement.TraitmentComplete += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Erreur's return value becomes ExceptionHandled. When Erreur is null, r is null
                // and the flag keeps its incoming value, leaving the traitment's default error
                // handling in place.
                if (Error != null)
                {
                    var r = Erreur?.Invoke(Source, Error);
                    if (r != null)
                        ExceptionHandled = (bool)r;
                }
                else
                {
                    // Succes runs only when the proc finished without an exception.
                    Succes?.Invoke(Source);
                }
            };

            traitement.BeginExecute(ParentWindow);
        }

        /// <summary>
        /// Runs Faire at once in the calling thread (no progress window) and returns its value; an error is thrown back.
        /// </summary>
        public static T Action<T>(Form ParentWindow, Func<ContexteFrontEnd, T> Faire)
        {
            T valeur = default(T);
            var traitement = new DesignProgress.Traitment { ThrowErrors = true };
            // The lambda writes the captured local, so valeur holds Faire's result once Execute
            // returns. If Faire throws, ThrowErrors lets the error reach the caller and valeur is
            // never returned.
            traitement.TraitmentProc += (Source, Stats) => valeur = Faire(new ContexteFrontEnd(Source));
            traitement.Execute();
            return valeur;
        }

        /// <summary>
        /// Runs Faire in the background with the traitment's own handlers, Fin at the end.
        /// </summary>
        public static void Action(Form ParentWindow, DesignProgress.Traitment.TraitmentEventHandler Faire, DesignProgress.Traitment.TraitmentCompleteEventHandler Fin)
        {
            var traitement = new DesignProgress.Traitment();
            traitement.TraitmentProc += Faire;
            // Fin is optional; Faire is attached without a null check.
            if (Fin != null)
                traitement.TraitmentComplete += Fin;
            traitement.BeginExecute(ParentWindow);
        }

        /// <summary>
        /// Same pattern as Action, but with progress window settings, and Faire also receives the
        /// traitment object itself, for example to update its steps or stats.
        /// </summary>
        public static void ActionTraitement(Form ParentWindow, Action<ContexteFrontEnd, DesignProgress.Traitment> Faire = null,
                             Action<DesignProgress.Traitment> Succes = null,
                             Func<DesignProgress.Traitment, Exception, bool> Erreur = null,
                             string Libelle = "", string Tache = "",
                             string Discription = "", int? QuietTime = null)
        {
            var traiment = new DesignProgress.Traitment();
            // QuietTime is copied only when given, otherwise the traitment keeps its own default.
            if (QuietTime != null)
                traiment.QuietTime = (int)QuietTime;

            // With an empty Libelle, the title formats ParentWindow.FindForm() into the text,
            // which requires a non-null ParentWindow; an explicit Libelle is used as is.
            traiment.Title = Libelle == "" ? LoadPack.StringFormat("Traitement en cours {0}", ParentWindow.FindForm()) : Libelle;
            // A progress step is added only when a task or description is given; with both empty
            // the traitment keeps no extra step.
            if (Discription != "" || Tache != "")
                traiment.Stats.AddStep(new ProgressStep(Tache, Discription, false));

            traiment.TraitmentProc += delegate (DesignProgress.Traitment Source, ProgressStats Stats)
            {
                var Contexte = new ContexteFrontEnd(Source);
                if (Faire != null)
                    Faire(Contexte, traiment);
            };

            traiment.TraitmentComplete += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null)
                {
                    // As in Action: the bool from Erreur sets ExceptionHandled, and a missing
                    // Erreur leaves the flag untouched.
                    var r = Erreur?.Invoke(Source, Error);
                    if (r != null)
                        ExceptionHandled = (bool)r;
                }
                else
                {
                    Succes?.Invoke(Source);
                }
            };

            traiment.BeginExecute(ParentWindow);
        }

    }
}
