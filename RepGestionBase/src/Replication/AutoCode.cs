/*
 * Computes the next number of a field within its group: one more than the highest counter already
 * stored for this NUR and group, shifted left 14 bits and combined with the NUR. The result is
 * returned as text when a prefix or suffix is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Numéro suivant d'un champ dans son groupe (les lignes de même valeur du champ Groupe),
	/// propre au réplicateur comme les numéros internes : (compteur &lt;&lt; 14) | NUR.
	/// </summary>
	[Serializable]
	public class AutoCode : AutoCalcul
	{
		[XmlAttribute]
		public string Groupe;
		[XmlAttribute]
		public string Prefixe = "";
		[XmlAttribute]
		public string Suffixe = "";

		public AutoCode() { }
		public AutoCode(string Champ, string Groupe) : base(Champ)
		{
			this.Groupe = Groupe;
		}
		public AutoCode(string Champ, string Groupe, string Prefixe, string Suffixe) : this(Champ, Groupe)
		{
			this.Prefixe = Prefixe ?? "";
			this.Suffixe = Suffixe ?? "";
		}

		public override object Calculer(ContexteExecution Contexte, string Table, Fields Champs)
		{
			List<object> valeurs = new List<object>();
			// Masking the low 14 bits keeps only numbers carrying this NUR; a null group value is
			// matched with IS NULL.
			string where = string.Format("({0} & 16383) = {1}", Name, Contexte.Parametre(valeurs, (long)Contexte.NUR));
			if (!string.IsNullOrEmpty(Groupe) && ValeurChamp(Contexte, Table, Champs, Groupe, out object groupe))
				where += groupe == null ? string.Format(" AND {0} IS NULL", Groupe) : string.Format(" AND {0} = {1}", Groupe, Contexte.Parametre(valeurs, groupe));
			object max = Contexte.Scalaire(string.Format("SELECT MAX({0} >> 14) FROM {1} WHERE {2}", Name, Table, where), valeurs);
			// Example: NUR 5 and highest counter 3 give (4 << 14) | 5 = 65541; no matching rows
			// give (1 << 14) | 5.
			long no = ((max == null ? 0 : Convert.ToInt64(max)) + 1) << 14 | (long)Contexte.NUR;
			if (Prefixe == "" && Suffixe == "") return no;
			return Prefixe + no + Suffixe;
		}
	}
}
