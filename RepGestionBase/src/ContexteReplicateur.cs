using System;
using System.Data.Common;
using System.IO;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace RepGestionBase
{
	/// <summary>
	/// Contexte métier du service de réplication : il exécute lui-même les instructions sur sa
	/// connexion à la base, dans une transaction de base de données.
	/// </summary>
	public class ContexteReplicateur : ContexteMetier
	{
		public readonly RepEnvironment RepEnvironment;
		public readonly DbConnection SqlConnection;
		readonly ContexteExecution _Execution;
		readonly Action _Liberer;
		ContexteTransaction _ContexteTransaction;
		NoReturns _NoReturnsTransaction;

		public ContexteReplicateur(ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, DbConnection SqlConnection)
			: this(ProgressTraitment, RepEnvironment, SqlConnection, null)
		{
		}
		/// <summary>
		/// Contexte sur la connexion et l'environnement d'un autre, avec sa propre transaction.
		/// </summary>
		public ContexteReplicateur(ProgressTraitment ProgressTraitment, ContexteReplicateur Contexte)
			: this(ProgressTraitment, Contexte.RepEnvironment, Contexte.SqlConnection, null)
		{
		}
		/// <summary>
		/// Liberer rend la connexion (fermeture ou retour au pool) à Dispose.
		/// </summary>
		internal ContexteReplicateur(ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, DbConnection SqlConnection, Action Liberer)
			: base(
			ProgressTraitment,
			new SqlDirectConnection(RepEnvironment.Daemon?.Pool, SqlConnection),
			RepEnvironment.UserParams,
			RepEnvironment.Rights,
			RepEnvironment.TestingMode,
			RepEnvironment.NoMagasin,
			RepEnvironment.CodeCaisse,
			RepEnvironment.Licence,
			RepEnvironment.NoReplicateur,
			RepEnvironment.IsMasterRep,
			false,
			RepEnvironment.NUR,
			RepEnvironment.IsolatedMode,
			"",
			RepEnvironment.ModeEcoleCaisse)
		{
			this.RepEnvironment = RepEnvironment;
			IsTLR = RepEnvironment.IsTLR;
			this.SqlConnection = SqlConnection;
			_Liberer = Liberer;
			_Execution = new ContexteExecution(SqlConnection, RepEnvironment.NUR, this.ProgressTraitment);
		}

		public ReplicationDaemon Daemon { get { return RepEnvironment.Daemon; } }
		public override UCacheStore CacheStore { get { return Daemon?.Caches; } }

		/// <summary>
		/// Requête d'écriture exécutée directement sur la connexion du service (dans la transaction
		/// ouverte) ; ses {0}, {1}... deviennent des paramètres. Rend le nombre de lignes touchées.
		/// </summary>
		public System.Threading.Tasks.Task<int> SqlExecuteAsync(string SQL, params object[] Args)
		{
			return System.Threading.Tasks.Task.Run(() =>
			{
				lock (_Execution)
				{
					if (SqlConnection.State != System.Data.ConnectionState.Open)
						SqlConnection.Open();
					return _Execution.Executer(System.Text.RegularExpressions.Regex.Replace(SQL, @"\{(\d+)\}", "@p$1"), Args);
				}
			});
		}

		public override NoReturns SendToReplicateur(Instructions Instructions, RepPriorities RepPriorities = RepPriorities.Normal, JobTypes JobTypes = JobTypes.RegleGenerale, string[] No_Magasins = null, bool Differee = false)
		{
			lock (_Execution)
			{
				NoReturns res = _Execution.Executer(Instructions);
				_Compteur += 1;
				_NoReturnsTransaction?.Add(res);
				return res;
			}
		}
		/// <summary>
		/// Un job dont l'empreinte a été calculée (ComputeSecurity) est refusé s'il a été altéré.
		/// </summary>
		public override NoReturns SendToReplicateur(RepJob Job)
		{
			if (Job.Security != null && !Job.CheckSecurity())
				throw new RepException(LoadResources.LoadPack.Translate("Job de réplication altéré"));
			return SendToReplicateur(Job.Instructions, Job.Priority, Job.JobType, Job.No_Magasins, false);
		}

		/// <summary>
		/// Le travail va à la file du service.
		/// </summary>
		public override void EnqueueWork(RepQueuedWork Work, DateTime executionDate = default(DateTime))
		{
			Daemon.EnqueueWork(ProgressTraitment, SqlConnection, Work, executionDate);
		}

		/// <summary>
		/// Sur le service, le fichier est copié dans sa zone (Config.ZonePath) sous filename_to.
		/// </summary>
		public override string SendFilesToReplicateur(string filename, string filename_to = null)
		{
			if (filename_to == null)
				filename_to = Path.GetFileName(filename);
			string dest = Path.Combine(Daemon.Config.ZonePath, filename_to);
			Directory.CreateDirectory(Path.GetDirectoryName(dest));
			File.Copy(filename, dest, true);
			return filename_to;
		}

		public override bool IsTransaction
		{
			get
			{
				lock (_Execution)
					return _ContexteTransaction != null;
			}
		}

		public override ContexteTransaction Transaction(bool Reload = true)
		{
			lock (_Execution)
			{
				if (_ContexteTransaction == null)
				{
					if (SqlConnection.State != System.Data.ConnectionState.Open)
						SqlConnection.Open();
					_Execution.Transaction = SqlConnection.BeginTransaction();
					_ContexteTransaction = new ContexteTransaction { TransactionName = Guid.NewGuid().ToString("N") };
					_NoReturnsTransaction = new NoReturns();
					_Compteur = 0;
				}
				_ContexteTransaction.Cpt++;
				return _ContexteTransaction;
			}
		}

		public override NoReturns Commit()
		{
			ContexteTransaction cxt = null;
			ContextEventCommitArgs args = null;
			try
			{
				lock (_Execution)
				{
					if (_ContexteTransaction == null) throw new logger.FENBEZO_Exception(16777375);
					_ContexteTransaction.Cpt -= 1;
					if (_ContexteTransaction.Cpt > 0)
						return new NoReturns();
					try
					{
						_Execution.Transaction.Commit();
						args = new ContextEventCommitArgs(_NoReturnsTransaction);
						cxt = _ContexteTransaction;
						cxt.OnEvReload(args);
						return _NoReturnsTransaction;
					}
					finally
					{
						_Fermer();
					}
				}
			}
			finally
			{
				if (cxt != null)
					cxt.OnEvCloture(args);
			}
		}

		public override void RollBack()
		{
			lock (_Execution)
			{
				try
				{
					if (_ContexteTransaction != null)
						_Execution.Transaction.Rollback();
				}
				finally
				{
					_Fermer();
				}
			}
		}

		void _Fermer()
		{
			_Execution.Transaction?.Dispose();
			_Execution.Transaction = null;
			_ContexteTransaction = null;
			_NoReturnsTransaction = null;
		}

		/// <summary>
		/// Contexte sur une nouvelle connexion à la même base, fermée par Dispose.
		/// </summary>
		public override ContexteMetier GetNewConnexion()
		{
			DbConnection cnx = (DbConnection)((ICloneable)SqlConnection).Clone();
			cnx.Open();
			return new ContexteReplicateur(ProgressTraitment, RepEnvironment, cnx, cnx.Dispose);
		}

		public override void Dispose()
		{
			if (_ContexteTransaction != null)
				RollBack();
			_Liberer?.Invoke();
		}
	}
}
