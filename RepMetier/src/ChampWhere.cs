using System;

namespace RepMetier
{
	/// <summary>
	/// Condition de lecture d'une table d'un objet métier : la clause WHERE (qui nomme la table par
	/// son nom), le tri, et un complément ajouté en fin de requête.
	/// </summary>
	public class ChampWhere
	{
		public readonly string Table;
		public readonly string Where;
		public readonly string OrderBy;
		public readonly string Complement;

		public ChampWhere(string Table, string Where) : this(Table, Where, "", "") { }
		public ChampWhere(string Table, string Where, string OrderBy) : this(Table, Where, OrderBy, "") { }
		public ChampWhere(string Table, string Where, string OrderBy, string Complement)
		{
			this.Table = Table;
			this.Where = Where ?? "";
			this.OrderBy = OrderBy ?? "";
			this.Complement = Complement ?? "";
		}

		/// <summary>
		/// Requête de lecture ; Condition (liaison au parent) s'ajoute à la clause WHERE.
		/// </summary>
		internal string Requete(string TableReelle, string Condition, bool Unique)
		{
			string where = Where.Trim();
			if (!string.IsNullOrEmpty(Condition))
				where = where == "" ? Condition : "(" + where + ") AND " + Condition;
			string sql = "SELECT " + Table + ".* FROM " + TableReelle + (TableReelle != Table ? " AS " + Table : "");
			if (where != "") sql += " WHERE " + where;
			if (OrderBy.Trim() != "") sql += " ORDER BY " + OrderBy;
			if (Complement.Trim() != "") sql += " " + Complement;
			if (Unique) sql += " LIMIT 1";
			return sql;
		}
	}
}
