using System;
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Import
{
	/// <summary>
	/// Ligne d'une table reçue du méta-central : retrouvée par son tagmeta (MetaCentral.GetNoInterne),
	/// créée sinon, remplie puis écrite par la réplication.
	/// </summary>
	public class MetierMeta : CMetier
	{
		readonly string _Table;

		public MetierMeta(string Table) : base(false)
		{
			_Table = Table;
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable(_Table), ContexteCMetier) };
		}

		/// <summary>
		/// Importe chaque ligne ; une ligne en erreur est journalisée et les suivantes continuent.
		/// Rend vrai s'il y a eu une erreur.
		/// </summary>
		public static bool Importation<T>(ContexteMetier ContexteMetier, string Table, IEnumerable<T> Lignes, Func<T, string> TagMeta, Action<T, TClassTable> Remplir)
		{
			bool erreur = false;
			foreach (T ligne in Lignes ?? new T[0])
			{
				try
				{
					MetierMeta m = new MetierMeta(Table);
					string tag = TagMeta(ligne);
					long? no = MetaCentral.GetNoInterne(ContexteMetier, tag, Table, "");
					if (no != null)
						m.Load(ContexteMetier, new ChampWhere(Table, string.Format("{0}.no_{0} = {1}", Table, no.Value)));
					m.ClassTables[0]["tagmeta"] = tag;
					Remplir(ligne, m.ClassTables[0]);
					m.Sauvegarde(ContexteMetier);
				}
				catch (Exception ex)
				{
					erreur = true;
					ContexteMetier.Logs.Error(ex);
				}
			}
			return erreur;
		}
	}
}
