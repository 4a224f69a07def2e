namespace SaisieCodeBarres.Transfert
{
	/// <summary>
	/// Answer of the replicator to a written code (CommandOk) and the FENBEZO codes of the transfer entry's field errors.
	/// </summary>
	public class EnumMessageCode
	{
		public const int CommandOk = DalvaFen.AnswerCode.Ok;
		public const int ValeurIncorrecte = 0x0A000001;
		public const int MagEquiv = 0x0A000002;
	}
}
