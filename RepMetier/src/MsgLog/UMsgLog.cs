using System.Text;
using logger;

namespace RepMetier.MsgLog
{
	/// <summary>
	/// Message de journal d'un objet métier : GenerationString compose le texte dans _Log,
	/// InsertLog l'écrit dans le journal.
	/// </summary>
	public class UMsgLog
	{
		protected readonly ULog _ULog;
		protected readonly StringBuilder _Log = new StringBuilder();

		public UMsgLog(ULog Logs)
		{
			_ULog = Logs ?? ULog.AppLog;
		}

		protected virtual void GenerationString()
		{
		}

		public void InsertLog()
		{
			_Log.Clear();
			GenerationString();
			_ULog.Info(_Log.ToString());
		}
	}
}
