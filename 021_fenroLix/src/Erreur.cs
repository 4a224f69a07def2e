using System;

namespace logger
{
	/// <summary>
	/// Codes d'erreur FENBEZO des lecteurs EDI : segment attendu absent, erreur non définie.
	/// </summary>
	internal static class Erreur
	{
		public const Int32 ATendu = 0x01000100;
		public const Int32 Erreurnondéfinie = 0x01000101;
	}
}
