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

		protected override void GenerationString()
		{
			base.GenerationString();
			_Log.Append(_ULog.User);
		}
	}
}
