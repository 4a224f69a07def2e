namespace EmbeddedHttpServer
{
	using System.ComponentModel;

	/// <summary>
	/// Expression des type de liaison
	/// </summary>
	public enum LinkType
	{
		/// <summary>
		/// Boucle locale
		/// </summary>
		[Description( "Boucle locale" )]
		Local,
		/// <summary>
		/// Machine
		/// </summary>
		[Description( "Machine" )]
		Host,
		/// <summary>
		/// Lien local
		/// </summary>
		[Description( "Lien local" )]
		LAN,
		/// <summary>
		/// Lien distant
		/// </summary>
		[Description( "Lien distant" )]
		WAN
	}
}
