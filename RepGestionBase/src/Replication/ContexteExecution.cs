using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using TemplateObjet;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// État de l'exécution des instructions sur la base (côté réplicateur) : la connexion, sa
	/// transaction, les numéros magiques déjà générés et les numéros retournés au client.
	/// </summary>
	public class ContexteExecution
	{
		public readonly DbConnection Connection;
		public DbTransaction Transaction;
		public readonly int NUR;
		public ProgressTraitment ProgressTraitment;
		public NoReturns NoReturns = new NoReturns();

		readonly Dictionary<uint, long> _Magics = new Dictionary<uint, long>();
		readonly Dictionary<string, long> _Derniers = new Dictionary<string, long>();
		readonly Dictionary<string, bool> _TablesCle = new Dictionary<string, bool>();

		public ContexteExecution(DbConnection Connection, int NUR, ProgressTraitment ProgressTraitment = null)
		{
			this.Connection = Connection;
			this.NUR = NUR;
			this.ProgressTraitment = ProgressTraitment;
		}

		/// <summary>
		/// Exécute les instructions, dans la transaction ouverte ou dans une transaction propre.
		/// </summary>
		public NoReturns Executer(Instructions Instructions)
		{
			NoReturns = new NoReturns();
			bool propre = Transaction == null;
			if (Connection.State != ConnectionState.Open)
				Connection.Open();
			if (propre) Transaction = Connection.BeginTransaction();
			try
			{
				foreach (Instruction ins in Instructions)
					ins.Executer(this);
				if (propre) Transaction.Commit();
				return NoReturns;
			}
			catch
			{
				if (propre) Transaction.Rollback();
				throw;
			}
			finally
			{
				if (propre) { Transaction.Dispose(); Transaction = null; }
			}
		}

		public int Executer(string Sql, IList<object> Valeurs)
		{
			using (DbCommand cmd = Commande(Sql, Valeurs))
				return cmd.ExecuteNonQuery();
		}
		public object Scalaire(string Sql, IList<object> Valeurs)
		{
			using (DbCommand cmd = Commande(Sql, Valeurs))
			{
				object o = cmd.ExecuteScalar();
				return o is DBNull ? null : o;
			}
		}
		/// <summary>
		/// Lignes d'une requête (NULL en null).
		/// </summary>
		public List<object[]> Lignes(string Sql, IList<object> Valeurs)
		{
			List<object[]> res = new List<object[]>();
			using (DbCommand cmd = Commande(Sql, Valeurs))
			using (DbDataReader r = cmd.ExecuteReader())
				while (r.Read())
				{
					object[] l = new object[r.FieldCount];
					r.GetValues(l);
					for (int i = 0; i < l.Length; i++)
						if (l[i] is DBNull) l[i] = null;
					res.Add(l);
				}
			return res;
		}
		DbCommand Commande(string Sql, IList<object> Valeurs)
		{
			DbCommand cmd = Connection.CreateCommand();
			cmd.CommandText = Sql;
			cmd.Transaction = Transaction;
			if (Valeurs != null)
				for (int i = 0; i < Valeurs.Count; i++)
				{
					DbParameter p = cmd.CreateParameter();
					p.ParameterName = "p" + i.ToString(CultureInfo.InvariantCulture);
					object v = Valeurs[i];
					if (v is string && p is Npgsql.NpgsqlParameter np)
						// Texte non typé : PostgreSQL le convertit vers le type de la colonne
						np.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
					p.Value = v ?? DBNull.Value;
					cmd.Parameters.Add(p);
				}
			return cmd;
		}

		/// <summary>
		/// Ajoute une valeur à la liste des paramètres et retourne son nom dans la requête.
		/// </summary>
		public string Parametre(List<object> Valeurs, object Valeur)
		{
			Valeurs.Add(Valeur);
			return "@p" + (Valeurs.Count - 1).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Valeur d'un champ : le numéro de son magique s'il est déjà généré, sinon pour un champ
		/// "no_x" vide le dernier numéro généré de la table x dans ce job, sinon sa valeur.
		/// </summary>
		public object Valeur(Field Champ, string Table)
		{
			if (Champ is MagicField mf && mf.MagicNumber != null && _Magics.TryGetValue(mf.MagicNumber.Magic, out long nm))
				return nm;
			if (Champ.IsAuto)
			{
				if (Champ.Name == "no_" + Table) return null;
				if (Champ.Name.StartsWith("no_") && _Derniers.TryGetValue(Champ.Name.Substring(3), out long nd))
					return nd;
				if (Champ is MagicField) return null;
			}
			return Champ.Value;
		}

		public void Enregistrer(string Table, long No, MagicField Magic)
		{
			_Derniers[Table] = No;
			if (Magic?.MagicNumber != null)
				_Magics[Magic.MagicNumber.Magic] = No;
			string no = No.ToString(CultureInfo.InvariantCulture);
			NoReturn nr = NoReturns.ListReturn.Find(r => r.Table == Table && r.No_Interne == no);
			if (nr == null)
				NoReturns.ListReturn.Add(nr = new NoReturn(Table, no));
			if (Magic?.MagicNumber != null && nr.Magic == null)
				nr.Magic = Magic.MagicNumber.Magic;
		}

		/// <summary>
		/// La table a-t-elle une colonne "no_table" (sinon c'est une table de liens) ?
		/// </summary>
		public bool ATableCle(string Table)
		{
			if (!_TablesCle.TryGetValue(Table, out bool res))
			{
				res = Scalaire("SELECT 1 FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = @p0 AND column_name = @p1",
					new object[] { Table.ToLowerInvariant(), "no_" + Table.ToLowerInvariant() }) != null;
				_TablesCle[Table] = res;
			}
			return res;
		}

		/// <summary>
		/// Colonnes d'un index unique de la table (hors clé primaire) qui sont toutes parmi Noms, sinon null.
		/// </summary>
		public List<string> CleUnique(string Table, IEnumerable<string> Noms)
		{
			return Lignes("SELECT string_agg(a.attname, ',') FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) WHERE i.indrelid = to_regclass(@p0) AND i.indisunique AND NOT i.indisprimary GROUP BY i.indexrelid",
				new object[] { Table.ToLowerInvariant() }).Select(l => ((string)l[0]).Split(',').ToList()).FirstOrDefault(c => c.All(Noms.Contains));
		}

		/// <summary>
		/// Nouveau numéro interne : compteur de la table dans maxtable, décalé de 14 bits, plus le NUR
		/// (no &amp; 16383 = NUR du réplicateur qui a créé la ligne).
		/// </summary>
		public long NouveauNumero(string Table)
		{
			string nomtable = Table.ToLowerInvariant();
			object cpt = Scalaire("UPDATE maxtable SET max_no_interne = max_no_interne + 1 WHERE nomtable = @p0 RETURNING max_no_interne", new object[] { nomtable });
			if (cpt == null)
			{
				object max = Scalaire(string.Format("SELECT COALESCE(MAX({0} >> 14), 0) + 1 FROM {1} WHERE {0} & 16383 = @p0", "no_" + nomtable, nomtable), new object[] { (long)NUR });
				cpt = Scalaire("INSERT INTO maxtable (nomtable, max_no_interne) VALUES (@p0, @p1) RETURNING max_no_interne", new object[] { nomtable, Convert.ToInt64(max) });
			}
			return (Convert.ToInt64(cpt) << 14) | (long)NUR;
		}
	}
}
