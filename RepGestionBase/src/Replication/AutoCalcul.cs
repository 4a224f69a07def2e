using System;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Champ dont la valeur est calculée par le réplicateur au moment de l'insertion de la ligne
	/// (TClassTable.AddAutoCalcul) ; la valeur revient au client dans les NoReturns.
	/// </summary>
	[Serializable]
	public abstract class AutoCalcul : Field
	{
		[XmlIgnore]
		public object Resultat;

		protected AutoCalcul() { }
		protected AutoCalcul(string Name) : base(Name, null) { }

		public abstract object Calculer(ContexteExecution Contexte, string Table, Fields Champs);

		/// <summary>
		/// Valeur d'un autre champ de la même instruction (null s'il n'y est pas).
		/// </summary>
		protected static bool ValeurChamp(ContexteExecution Contexte, string Table, Fields Champs, string Nom, out object Valeur)
		{
			Field f = Champs.Find(c => string.Equals(c.Name, Nom, StringComparison.OrdinalIgnoreCase) && !(c is AutoCalcul));
			Valeur = f == null ? null : Contexte.Valeur(f, Table);
			return f != null;
		}
	}
}
