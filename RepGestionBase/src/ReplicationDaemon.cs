using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using DalvaFen;
using NetworkLayer.Comm;
using RepGestionSQL;
using TemplateObjet;

namespace RepGestionBase
{
	/// <summary>
	/// Service de réplication vu par les tâches qu'il héberge : sa licence, son environnement, sa
	/// base, et les contextes (ContexteReplicateur) qui y exécutent les instructions.
	/// </summary>
	public class ReplicationDaemon : VNWDaemon
	{
		public IOLicence.IOLicence Licence { get; protected set; }
		public RepEnvironment Environment { get; protected set; }
		public SqlConnectionsPool Pool { get; protected set; }
		public RepDaemonConfig Config { get; protected set; } = new RepDaemonConfig();
		public RepDaemonEnv Env { get; protected set; } = new RepDaemonEnv();
		/// <summary>
		/// Le service est-il relié à son serveur parent (téléchargement des médias absents) ?
		/// </summary>
		public bool Connected { get; set; }
		/// <summary>
		/// Caches de données du service, partagés par ses contextes.
		/// </summary>
		public UCacheStore Caches { get; } = new UCacheStore();

		/// <summary>
		/// Progression d'un traitement poussée aux postes : à tous (NoProfil null) ou à un profil.
		/// </summary>
		public event Action<string, string, int> ProgressionPoussee;
		public void PushProgression(ProgressTraitment Traitment, string Pulse, int Progression)
		{
			PushProgression(Traitment, Pulse, null, Progression);
		}
		public void PushProgression(ProgressTraitment Traitment, string Pulse, string NoProfil, int Progression)
		{
			ProgressionPoussee?.Invoke(Pulse, NoProfil, Progression);
		}

		/// <summary>
		/// Message unifié du service (rapport, alerte) : la file d'envoi des messages est celle de
		/// l'hôte du service.
		/// </summary>
		public virtual void SendUMessage(ContexteReplicateur Contexte, string Subject, string Body, string[] Recipients, string Category, RepGestionBase.Utilitaire.IMessage.UMessageAttachment[] Attachments, string SenderName)
		{
			throw new NotSupportedException(LoadResources.LoadPack.Translate("Ce service n'a pas de file d'envoi de messages"));
		}

		/// <summary>
		/// File des travaux confiés au service (RepQueuedWork), chacun avec sa date d'exécution (UTC).
		/// </summary>
		public readonly List<KeyValuePair<DateTime, RepQueuedWork>> QueuedWorks = new List<KeyValuePair<DateTime, RepQueuedWork>>();

		/// <summary>
		/// Met en file un travail qui l'accepte (OnEnqueue) ; sans date, il est à faire tout de suite.
		/// </summary>
		public void EnqueueWork(ProgressTraitment Traitment, DbConnection SqlConnection, RepQueuedWork Work, DateTime ExecutionDate)
		{
			if (!Work.OnEnqueue(Traitment, SqlConnection, this))
				return;
			DateTime date = ExecutionDate == default(DateTime) ? DateTime.UtcNow : ExecutionDate.ToUniversalTime();
			lock (QueuedWorks)
				QueuedWorks.Add(new KeyValuePair<DateTime, RepQueuedWork>(date, Work));
		}

		/// <summary>
		/// Exécute une fois, par date, les travaux dont la date est passée à Now (UTC) ; rend leur nombre.
		/// </summary>
		public int RunQueuedWorks(DateTime Now)
		{
			List<KeyValuePair<DateTime, RepQueuedWork>> dus;
			lock (QueuedWorks)
			{
				dus = QueuedWorks.Where(w => w.Key <= Now).OrderBy(w => w.Key).ToList();
				QueuedWorks.RemoveAll(dus.Contains);
			}
			// Un travail qui échoue est journalisé ; les autres dus avec lui s'exécutent quand même.
			foreach (KeyValuePair<DateTime, RepQueuedWork> w in dus)
			{
				try
				{
					w.Value.SetFromBase(0, w.Key);
					w.Value.Run(new ProgressTraitment(), this, w.Key);
				}
				catch (Exception ex)
				{
					logger.ULog.AppLog.Warning(ex, "File des travaux du service");
				}
			}
			return dus.Count;
		}

		public ReplicationDaemon(IOLicence.IOLicence Licence, RepEnvironment Environment, SqlConnectionsPool Pool)
		{
			this.Licence = Licence;
			this.Environment = Environment;
			this.Pool = Pool;
			Environment.Daemon = this;
			if (Environment.Licence == null)
				Environment.Licence = Licence;
		}

		/// <summary>
		/// Copie de l'environnement du service, pour un nouveau contexte.
		/// </summary>
		public RepEnvironment CreateEnvironment()
		{
			RepEnvironment env = Environment.Clone();
			env.Daemon = this;
			return env;
		}

		/// <summary>
		/// Contexte sur la connexion donnée, ou sur une connexion du pool du service rendue à Dispose.
		/// </summary>
		public ContexteReplicateur CreateContext(ProgressTraitment Traitment, DbConnection SqlConnection)
		{
			if (SqlConnection != null)
				return new ContexteReplicateur(Traitment, CreateEnvironment(), SqlConnection);
			DbConnection cnx = Pool.GetConnection(Traitment);
			return new ContexteReplicateur(Traitment, CreateEnvironment(), cnx, () => Pool.Delock(cnx));
		}
	}
}
