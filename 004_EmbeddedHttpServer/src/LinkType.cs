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
		WAN,
		/// <summary>
		/// Navigateur HTML contrôlé
		/// </summary>
		[Description( "Navigateur HTML contrôlé" )]
		BROWSER_HTML_CONTROLED,
		/// <summary>
		/// Navigateur HTML riche
		/// </summary>
		[Description( "Navigateur HTML riche" )]
		BROWSER_HTML_RICH,
		LocalLoopback = Local,
		Internal = Host
	}
}
