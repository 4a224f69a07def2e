namespace DalvaFen
{
	/// <summary>
	/// Error codes raised by the print drivers; ErrorPortNonDispo is the code the other drivers
	/// raise with the "port not available" message.
	/// </summary>
	public enum VueCodeErreur
	{
		ErrorPortNonDispo = 150994989
	}
}
