using System.Data.Common;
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
