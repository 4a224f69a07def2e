namespace EmbeddedHttpServer.Constants
{
	using System;

	/// <summary>
	/// Méthodes de compression du transfert (Accept-Encoding / Content-Encoding)
	/// </summary>
	[Flags]
	public enum HttpCompressionMethod
	{
		none = 0,
		gzip = 1,
		deflate = 2
	}
}
