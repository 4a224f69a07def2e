using System;
using LoadResources;

namespace Ventes.Statistiques
{
	/// <summary>
	/// Thrown by the footfall statistics (BlockDePassage) on a database type they do not read.
	/// </summary>
	public class TypeBaseNonSupporter : Exception
	{
		public TypeBaseNonSupporter()
			: base(LoadPack.Translate("Type de base de données non supporté"))
		{
		}
	}
}
