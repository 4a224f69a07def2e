using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet;

namespace InfosReaders
{
	/// <summary>
	/// Une ligne de référence lue en base (magasin, monnaie, vendeur...), reconnue par son numéro.
	/// </summary>
	public abstract class InfosReader
	{
		protected abstract string No { get; }

		internal string GetNo() { return No; }

		public bool IsSameEntity(InfosReader Other)
		{
			return !(Other is null) && Other.GetType() == GetType() && Other.No == No;
		}

		public override bool Equals(object obj)
		{
			return IsSameEntity(obj as InfosReader);
		}

		public override int GetHashCode()
		{
			return (No ?? "").GetHashCode();
		}

		internal static string Lit(DbDataReader Reader, int Ordinal)
		{
			return Reader.IsDBNull(Ordinal) ? "" : Convert.ToString(Reader.GetValue(Ordinal));
		}

		/// <summary>
		/// Lit les lignes d'une requête (paramètres nommés @0, @1...) et les convertit une à une.
		/// </summary>
		internal static List<T> Lire<T>(ProgressTraitment Traitment, ISqlConnectionsPool Pool, Func<DbDataReader, T> Ligne, string Query, params object[] Parametres)
		{
			List<T> list = new List<T>();
			SQLQuery q = new SQLQuery(0, Query);
			for (int i = 0; i < Parametres.Length; i++)
				q.Parameters.Add(new KeyValuePair<string, object>(i.ToString(), Parametres[i]));
			new SQLDirectReader(Pool, q).OnData((r, d) =>
			{
				while (d.DataReader.Read())
				{
					r.CancelCheck();
					list.Add(Ligne(d.DataReader));
				}
			}).Execute(Traitment);
			return list;
		}
	}

	/// <summary>
	/// Liste en lecture seule de lignes de référence, cherchées par numéro.
	/// </summary>
	public class InfosReaderCollection<T> : ReadOnlyCollection<T> where T : InfosReader
	{
		public InfosReaderCollection() : base(new List<T>()) { }

		public InfosReaderCollection(IEnumerable<T> Items) : base(new List<T>(Items)) { }

		/// <summary>
		/// La ligne du numéro, null si aucune.
		/// </summary>
		public T GetByNo(string No)
		{
			string no = (No ?? "").Trim();
			foreach (T item in this)
				if (item.GetNo() == no)
					return item;
			return null;
		}
	}
}
