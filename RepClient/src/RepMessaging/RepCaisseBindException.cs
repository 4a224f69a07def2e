using System;
using LoadResources;

namespace RepClient.RepMessaging
{
	/// <summary>
	/// Le service demande à quelle caisse lier le poste (OpenConfig.no_caisse, force_register).
	/// </summary>
	public class RepCaisseBindException : Exception
	{
		public RepCaisseBindException()
			: base(LoadPack.Translate("Ce poste doit être lié à une caisse"))
		{
		}
	}
}
