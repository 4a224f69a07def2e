using System;
using RepGestionBase.Replication;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Met en quarantaine (colonne quarantaine) les lignes de la condition ; Where cite les champs
	/// ConditionFields par {0}, {1}...
	/// </summary>
	public class InstQuanrantaineWithCondition : InstructionUpdateWithCondition
	{
		// Connue du sérialiseur des jobs envoyés au service (WRITEBASE), que RepGestionBase ne peut citer.
		static InstQuanrantaineWithCondition() { TemplateObjet.SerializableXml<RepJob>.AddInheritance(typeof(InstQuanrantaineWithCondition)); }
		public InstQuanrantaineWithCondition() { }
		public InstQuanrantaineWithCondition(string Table, string Where, Enum Quarantaine, Field[] ConditionFields, bool Erreur)
			: base(Table, new Field[] { new Field("quarantaine", Convert.ToInt32(Quarantaine)) }, Where, ConditionFields)
		{
			this.Erreur = Erreur;
		}
	}
}
