namespace SaisieCodeBarres
{
	/// <summary>
	/// FENBEZO code of an update the replicator refused ({0}: its answer).
	/// </summary>
	public enum ErrorCodeCommon
	{
		CannotUpdate = 0x0A000003,
	}
}
