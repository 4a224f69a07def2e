using RepClient;
using RepGestionSQL;
using TemplateObjet;
using System.Data.Common;

namespace LienSGBDM
{
	public class RepDependantSqlConnectionsPool : global::RepGestionSQL.SqlConnectionsPool
	{
		/// <summary>
		/// Gestion de la connexion en fonction du Repstream
		/// Si la connexion est perdu avec le repstream, il faut indiquer l'impossibilité de connexion
		/// </summary>
		public override DbConnection GetConnection(
			ProgressTraitment ConnectTraitment,
			int TimeOut,
			bool EmergencyAccepted
		)
		{
			RepStream repStream = SGBDM.Replicateur;
			// When the replicator exists but is not fully connected, no SQL connection is handed
			// out; a null replicator does not block it.
			if (repStream != null && (repStream.LinkState & DalvaFen.Constantes.StreamState.FullConnected) == 0)
				throw new CancelException(true);
			return base.GetConnection(ConnectTraitment, TimeOut, EmergencyAccepted);
		}
	}
}
