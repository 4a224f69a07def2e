/*
 * Signs every row of a table that matches a field value, in ascending key order. Each row's signed
 * columns are chained with the signature of the latest earlier row of the same NUR, and the result
 * is stored in the signature column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Signe une ligne (vente, duplicata, grand total) désignée par un champ : la signature
	/// enchaîne celle de la ligne précédente de la même table et du même NUR (voir Signature).
	/// </summary>
	[Serializable]
	public class InsSignerVente : Instruction
	{
		public MagicField Cle;

		public InsSignerVente() { }
		public InsSignerVente(string Table, MagicField Cle) : base(Table)
		{
			this.Cle = Cle;
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			Signer(Contexte, Table, Cle.Name, Contexte.Valeur(Cle, Table) ?? Cle.Value);
		}

		public static void Signer(ContexteExecution Contexte, string Table, string Champ, object Valeur)
		{
			string cle = "no_" + Table;
			string[] colonnes;
			// Tables without a fixed column list sign all their columns except signature, in table
			// order.
			if (!Signature.ColonnesSignees.TryGetValue(Table, out colonnes))
				colonnes = Contexte.Lignes("SELECT column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = @p0 AND column_name <> 'signature' ORDER BY ordinal_position",
					new object[] { Table.ToLowerInvariant() }).Select(l => (string)l[0]).ToArray();
			List<object> v = new List<object>();
			List<object[]> lignes = Contexte.Lignes(string.Format("SELECT {0}, {1} FROM {2} WHERE {3} = {4} ORDER BY {0}", cle, string.Join(", ", colonnes), Table, Champ, Contexte.Parametre(v, Valeur)), v);
			if (lignes.Count == 0)
				throw new RepException(LoadResources.LoadPack.StringFormat("Aucune ligne de '{0}' à signer ({1} = {2})", Table, Champ, Valeur));
			foreach (object[] ligne in lignes)
			{
				long no = Convert.ToInt64(ligne[0]);
				v = new List<object>();
				// Same low 14 bits means same NUR; for row (3 << 14) | 5 the predecessor is the
				// signed NUR 5 row with the highest counter below 3.
				object precedente = Contexte.Scalaire(string.Format("SELECT signature FROM {0} WHERE ({1} & 16383) = {2} AND ({1} >> 14) < {3} AND COALESCE(signature, '') <> '' ORDER BY {1} >> 14 DESC LIMIT 1",
					Table, cle, Contexte.Parametre(v, no & 16383), Contexte.Parametre(v, no >> 14)), v);
				bool premier = precedente == null;
				// Stored signatures hold 'O' or 'N', the previous signature and the row's own
				// signature, tab-separated, so the last field is the predecessor's own signature;
				// rows updated earlier in this loop are already stored and are found.
				string avant = premier ? "" : precedente.ToString().Split('\t').Last();
				string signature = Signature.Signer(Signature.Chaine(ligne.Skip(1), premier, avant));
				v = new List<object>();
				Contexte.Executer(string.Format("UPDATE {0} SET signature = {1} WHERE {2} = {3}", Table,
					Contexte.Parametre(v, (premier ? "O" : "N") + "\t" + avant + "\t" + signature), cle, Contexte.Parametre(v, no)), v);
			}
		}
	}
}
