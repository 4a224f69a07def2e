using System;

namespace RepClient.Constantes
{
	/// <summary>
	/// Contenu d'une sauvegarde du service (63 : tout).
	/// </summary>
	[Flags]
	public enum SauvegardeConfig
	{
		None = 0,
		Data = 0x01,
		Bdd = Data,
		Logs = 0x02,
		Photos = 0x04,
		PJ = 0x08,
		Components = 0x10,
		Parameters = 0x20
	}
}
