namespace Clients
{
	/// <summary>
	/// Bits of familleclient.flag: bit 0 set, the family's cards are gathered on the head's (TemplateObjet.TypeCompte.Chef),
	/// so the members' own cards earn nothing.
	/// </summary>
	public enum FlagFidelite
	{
		fcFideliteInterdite = 0x01
	}
}
