using logger;

namespace RepMetier.MsgLog
{
	/// <summary>
	/// Message de journal d'une opération soumise à droits : il commence par l'utilisateur du
	/// journal.
	/// </summary>
	public class UMsgLogCSTRights : UMsgLog
	{
		public UMsgLogCSTRights(ULog Logs) : base(Logs)
		{
		}

		/// <summary>
		/// Le droit que demande l'opération, l'utilisateur et son profil.
		/// </summary>
		public IOLicence.CSTRights CSTRights { get; private set; }
		public string Utilisateur { get; private set; }
		public string No_Profil { get; private set; }

		public UMsgLogCSTRights(ULog Logs, string Utilisateur, IOLicence.CSTRights CSTRights, string No_Profil) : base(Logs)
		{
			this.Utilisateur = Utilisateur;
			this.CSTRights = CSTRights;
			this.No_Profil = No_Profil;
		}

		protected override void GenerationString()
		{
			base.GenerationString();
			_Log.Append(Utilisateur ?? _ULog.User);
		}
	}
}
