// Stand-in for the replicator service, which is not in the first commit: its NF525 audit trail.
using System.IO;
using logger;

namespace RepDaemon
{
	/// <summary>
	/// La piste d'audit NF525 du service : le GestionnaireAuditNF525 de 019 dans le dossier AuditPath
	/// des réglages (relatif au dossier du programme), sous-dossier du NUR. Ouverte une fois par
	/// dossier ; rouverte si le journal qui la portait l'a fermée en la remplaçant.
	/// </summary>
	public class PisteAudit : GestionnaireAuditNF525
	{
		static PisteAudit _Ouverte;
		readonly string _Dossier;
		bool _Fermee;

		PisteAudit(int NUR, string Dossier) : base(NUR, Dossier)
		{
			_Dossier = Dossier;
		}

		public override void Close()
		{
			_Fermee = true;
			base.Close();
		}

		/// <summary>
		/// La piste du service des réglages ; ses contextes et ses tâches y écrivent une fois qu'elle
		/// est posée sur le journal du processus (ULogSystem.OpenAuditNF525).
		/// </summary>
		public static PisteAudit Ouvrir(RepDaemonSettings Settings)
		{
			string dossier = Path.Combine(Path.GetDirectoryName(typeof(PisteAudit).Assembly.Location), Settings.AuditPath, Settings.NUR.ToString());
			lock (typeof(PisteAudit))
			{
				if (_Ouverte == null || _Ouverte._Fermee || _Ouverte._Dossier != dossier)
				{
					_Ouverte?.Close();
					_Ouverte = new PisteAudit(Settings.NUR, dossier);
				}
				return _Ouverte;
			}
		}
	}
}
