using System;
using IOLicence;
using PlugIns;

namespace LectureCodeBarres
{
	/// <summary>
	/// Entrée de plugin qui lit les codes que la base ne connaît pas (lancée par QueVeuxTuTA, le contexte
	/// de l'environnement étant { QueVeuxTuTA }).
	/// </summary>
	public class PluginLectureCode : PluginEntry
	{
		/// <summary>
		/// Réponse d'un plugin qui rendra le résultat plus tard.
		/// </summary>
		public const string Attendre = "Attendre";

		public PluginLectureCode(Type EntryType, params CSTRights[] Rights)
			: base("", "LectureCode", EntryType, Rights)
		{ }
	}
}
