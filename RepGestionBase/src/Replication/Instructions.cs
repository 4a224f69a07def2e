/*
 * Concrete replication instructions: insert, insert-or-update by key match, updates by number,
 * number list or condition, delete, quarantine and raw SQL. Each Execute gathers values into a
 * fresh list through Contexte.Parametre, puts the placeholder it returns into the SQL text, and
 * runs the statement through the context. Affected row counts are handed to ControleLignes. The
 * update and insert-or-update instructions then report the row number with Contexte.Enregistrer,
 * together with the magic field when there is one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// INSERT d'une ligne ; le numéro "no_table" est généré si aucune valeur n'est donnée.
	/// </summary>
	[Serializable]
	public class InstructionInsert : InstructionIU
	{
		public InstructionInsert() { }
		public InstructionInsert(string Table, params Field[] Fields) : base(Table, Fields) { }
		public InstructionInsert(string Table, Fields Fields) : base(Table, Fields) { }
		/// <summary>
		/// All the work, including generating the number when none is given, is in the inherited
		/// Inserer.
		/// </summary>
		protected override void Execute(ContexteExecution Contexte)
		{
			Inserer(Contexte);
		}
	}

	/// <summary>
	/// INSERT avec numéros magiques (les MagicField reprennent les numéros déjà générés).
	/// </summary>
	[Serializable]
	public class InsInsertMagic : InstructionInsert
	{
		/// <summary>
		/// Adds nothing to InstructionInsert besides its type.
		/// </summary>
		public InsInsertMagic() { }
		public InsInsertMagic(string Table, params Field[] Fields) : base(Table, Fields) { }
		public InsInsertMagic(string Table, Fields Fields) : base(Table, Fields) { }
	}

	/// <summary>
	/// INSERT dans une table de liens (sans numéro propre) ; les champs "no_x" vides prennent le
	/// dernier numéro de x. Avec IfNotExists, la ligne n'est ajoutée que si elle n'existe pas.
	/// </summary>
	[Serializable]
	public class InstInsertLienMagic : InstructionIU
	{
		[XmlAttribute]
		public bool IfNotExists;
		public InstInsertLienMagic() { }
		public InstInsertLienMagic(string Table, Field[] Fields, bool IfNotExists) : base(Table, Fields)
		{
			this.IfNotExists = IfNotExists;
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// Each field is compared with =, using the value the context resolves for it; any
			// existing match skips the insert.
			if (IfNotExists)
			{
				List<object> v = new List<object>();
				string where = string.Join(" AND ", Fields.Select(f => f.Name + " = " + Contexte.Parametre(v, Contexte.Valeur(f, Table))));
				if (Contexte.Scalaire(string.Format("SELECT 1 FROM {0} WHERE {1} LIMIT 1", Table, where), v) != null)
					return;
			}
			// Reached when IfNotExists is off or no identical row was found.
			Inserer(Contexte, false);
		}
	}

	/// <summary>
	/// UPDATE de la ligne de numéro No_Interne.
	/// </summary>
	[Serializable]
	public class InstructionUpdate : InstructionIU
	{
		/// <summary>
		/// Number of the row, kept as text and parsed as a long at execution.
		/// </summary>
		public string No_Interne;
		public InstructionUpdate() { }
		public InstructionUpdate(string Table, Field[] Fields, string No_Interne) : base(Table, Fields)
		{
			this.No_Interne = No_Interne;
		}
		public InstructionUpdate(string Table, Field Field, string No_Interne) : this(Table, new[] { Field }, No_Interne) { }
		public InstructionUpdate(string Table, IEnumerable<Field> Fields, string No_Interne) : this(Table, Fields.ToArray(), No_Interne) { }
		protected override void Execute(ContexteExecution Contexte)
		{
			// The number is parsed from text; the row count goes to ControleLignes, and the number
			// is recorded without a magic field.
			long no = Convert.ToInt64(No_Interne);
			ControleLignes(MettreAJourNo(Contexte, no));
			Contexte.Enregistrer(Table, no, null);
		}
	}

	/// <summary>
	/// UPDATE par numéro, le numéro pouvant être un magique (MagicField) généré plus tôt.
	/// </summary>
	[Serializable]
	public class InsUpdateMagic : InstructionUpdate
	{
		public MagicField Magic;
		public InsUpdateMagic() { }
		public InsUpdateMagic(string Table, Field[] Fields, string No_Interne) : base(Table, Fields, No_Interne) { }
		public InsUpdateMagic(string Table, Field Field, string No_Interne) : base(Table, new[] { Field }, No_Interne) { }
		/// <summary>
		/// Nullable numbers are turned into text; a null number leaves No_Interne null, and with no
		/// Magic set Execute then throws a RepException.
		/// </summary>
		public InsUpdateMagic(string Table, Field[] Fields, long? No_Interne) : base(Table, Fields, No_Interne?.ToString()) { }
		public InsUpdateMagic(string Table, Fields Fields, string No_Interne) : base(Table, Fields.ToArray(), No_Interne) { }
		public InsUpdateMagic(string Table, Field[] Fields, long No_Interne) : base(Table, Fields, No_Interne.ToString()) { }
		public InsUpdateMagic(string Table, Field Field, long? No_Interne) : base(Table, new[] { Field }, No_Interne?.ToString()) { }
		public InsUpdateMagic(string Table, Field Field, MagicField Magic) : this(Table, new[] { Field }, Magic) { }
		/// <summary>
		/// With a magic field the number is left null and resolved only at execution.
		/// </summary>
		public InsUpdateMagic(string Table, Field[] Fields, MagicField Magic) : base(Table, Fields, (string)null)
		{
			this.Magic = Magic;
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// The magic field's value from the context takes precedence over No_Interne; a null or
			// empty result throws before any SQL runs.
			object no = Magic != null ? Contexte.Valeur(Magic, Table) : No_Interne;
			if (no == null || "".Equals(no))
				throw new RepException(LoadResources.LoadPack.StringFormat("Numéro de '{0}' inconnu pour la mise à jour", Table));
			long n = Convert.ToInt64(no);
			ControleLignes(MettreAJourNo(Contexte, n));
			// Passing Magic records the updated number against that field.
			Contexte.Enregistrer(Table, n, Magic);
		}
	}

	/// <summary>
	/// UPDATE sur le numéro interne (alias utilisé par les saisies codes barres).
	/// </summary>
	[Serializable]
	public class InstUpdateNoInterne : InstructionUpdate
	{
		/// <summary>
		/// Behaves exactly as InstructionUpdate.
		/// </summary>
		public InstUpdateNoInterne() { }
		public InstUpdateNoInterne(string Table, Field[] Fields, string No_Interne) : base(Table, Fields, No_Interne) { }
		public InstUpdateNoInterne(string Table, Field Field, string No_Interne) : base(Table, new[] { Field }, No_Interne) { }
	}

	/// <summary>
	/// UPDATE sur une condition SQL ; {0}, {1}... y sont remplacés par les champs de condition.
	/// </summary>
	[Serializable]
	public class InstructionUpdateWithCondition : InstructionIU
	{
		public string Where;
		public Fields ConditionFields = new Fields();
		public InstructionUpdateWithCondition() { }
		public InstructionUpdateWithCondition(string Table, Field[] Fields, string Where) : this(Table, Fields, Where, null) { }
		public InstructionUpdateWithCondition(string Table, Field Field, string Where) : this(Table, new Field[] { Field }, Where, null) { }
		/// <summary>
		/// A null ConditionFields array leaves the list empty rather than null.
		/// </summary>
		public InstructionUpdateWithCondition(string Table, Field[] Fields, string Where, Field[] ConditionFields) : base(Table, Fields)
		{
			this.Where = Where;
			if (ConditionFields != null) this.ConditionFields.AddRange(ConditionFields);
		}
		public InstructionUpdateWithCondition(string Table, Field[] Fields, string Where, bool Erreur) : this(Table, Fields, Where, null, Erreur) { }
		public InstructionUpdateWithCondition(string Table, Field[] Fields, string Where, Field[] ConditionFields, bool Erreur) : this(Table, Fields, Where, ConditionFields)
		{
			this.Erreur = Erreur;
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// Condition builds the WHERE text from Where and the condition fields, adding their
			// values to the parameter list that MettreAJour passes in.
			ControleLignes(MettreAJour(Contexte, v => Condition(Contexte, Where, ConditionFields.ToArray(), v)));
		}
	}

	/// <summary>
	/// Same behaviour as InstructionUpdateWithCondition.
	/// </summary>
	[Serializable]
	public class InsUpdateConditionMagic : InstructionUpdateWithCondition
	{
		public InsUpdateConditionMagic() { }
		public InsUpdateConditionMagic(string Table, Field[] Fields, string Where) : base(Table, Fields, Where) { }
		public InsUpdateConditionMagic(string Table, Field[] Fields, string Where, Field[] ConditionFields) : base(Table, Fields, Where, ConditionFields) { }
	}

	/// <summary>
	/// UPDATE d'une liste de numéros.
	/// </summary>
	[Serializable]
	public class InstructionUpdateMasse : InstructionIU
	{
		/// <summary>
		/// Numbers of the rows to update, kept as text.
		/// </summary>
		public List<string> No_Internes = new List<string>();
		public InstructionUpdateMasse() { }
		public InstructionUpdateMasse(string Table, Field[] Fields, List<string> No_Internes) : base(Table, Fields)
		{
			this.No_Internes.AddRange(No_Internes);
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// An empty list returns without any SQL, since it would produce an empty IN () list;
			// each number is parsed as a long and gets its own parameter.
			if (No_Internes.Count == 0) return;
			ControleLignes(MettreAJour(Contexte, v => ChampCle + " IN (" + string.Join(", ", No_Internes.Select(n => Contexte.Parametre(v, Convert.ToInt64(n)))) + ")"));
		}
	}

	/// <summary>
	/// Ajoute la ligne, ou met à jour celle qui a les mêmes valeurs pour les champs clés (si aucun
	/// n'est nommé, ceux d'un index unique de la table qu'ils couvrent, sinon tous les champs) ; le
	/// numéro trouvé ou généré est repris par le magique.
	/// </summary>
	[Serializable]
	public class InstInsertToUpdateMagic : InstructionIU
	{
		/// <summary>
		/// Names of the columns that identify an existing row; when empty, they are looked up.
		/// </summary>
		public List<string> Cles = new List<string>();
		public InstInsertToUpdateMagic() { }
		public InstInsertToUpdateMagic(string Table, params Field[] Fields) : base(Table, Fields) { }
		public InstInsertToUpdateMagic(string Table, string[] Cles, params Field[] Fields) : base(Table, Fields)
		{
			this.Cles.AddRange(Cles);
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// The magic field, if any, is the one named after the key column; it receives the
			// found or generated number.
			MagicField magic = Fields.OfType<MagicField>().FirstOrDefault(f => f.Name == ChampCle);
			// Key columns come from Cles when given, else from a unique index that CleUnique finds
			// for these fields; a null result means every field except the key column is used.
			List<string> noms = Cles.Count > 0 ? Cles : Contexte.CleUnique(Table, Fields.Select(f => f.Name));
			List<Field> cles = Fields.Where(f => (noms == null ? f.Name != ChampCle : noms.Contains(f.Name))).ToList();
			object existant = null;
			// No key fields, or a table for which ATableCle is false, skips the lookup and always
			// inserts.
			if (cles.Count > 0 && Contexte.ATableCle(Table))
			{
				List<object> v = new List<object>();
				string where = string.Join(" AND ", cles.Select(f =>
				{
					object val = Contexte.Valeur(f, Table);
					// Null values are matched with IS NULL, since = NULL matches no row in SQL.
					return val == null ? f.Name + " IS NULL" : f.Name + " = " + Contexte.Parametre(v, val);
				}));
				existant = Contexte.Scalaire(string.Format("SELECT {0} FROM {1} WHERE {2} LIMIT 1", ChampCle, Table, where), v);
			}
			if (existant == null)
			{
				Inserer(Contexte);
				return;
			}
			long no = Convert.ToInt64(existant);
			// On a match only non-key fields are updated; if none remain, the row is left
			// unchanged and only its number is recorded.
			Fields autres = new Fields(Fields.Where(f => !cles.Contains(f) && f.Name != ChampCle));
			if (autres.Count > 0)
			{
				Fields tous = Fields;
				// Fields is swapped for the update and restored in finally, so the instruction
				// keeps its full field list even when the update throws.
				Fields = autres;
				try { MettreAJourNo(Contexte, no); }
				finally { Fields = tous; }
			}
			Contexte.Enregistrer(Table, no, magic);
		}
	}

	/// <summary>
	/// DELETE de la ligne de numéro No_Interne.
	/// </summary>
	[Serializable]
	public class InstructionDelete : Instruction
	{
		public string No_Interne;
		public InstructionDelete() { }
		public InstructionDelete(string Table, string No_Interne) : base(Table)
		{
			this.No_Interne = No_Interne;
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			List<object> v = new List<object>();
			// No_Interne is parsed as a long; the deleted row count goes to ControleLignes.
			ControleLignes(Contexte.Executer(string.Format("DELETE FROM {0} WHERE {1} = {2}", Table, ChampCle, Contexte.Parametre(v, Convert.ToInt64(No_Interne))), v));
		}
	}

	/// <summary>
	/// Deletes the rows matching Where, whose placeholders are filled from ConditionFields by
	/// Condition, as in the conditional update.
	/// </summary>
	[Serializable]
	public class InstructionDeleteWithCondition : Instruction
	{
		public string Where;
		public Fields ConditionFields = new Fields();
		public InstructionDeleteWithCondition() { }
		public InstructionDeleteWithCondition(string Table, string Where) : this(Table, Where, (Field[])null) { }
		public InstructionDeleteWithCondition(string Table, string Where, bool Erreur) : this(Table, Where, (Field[])null)
		{
			this.Erreur = Erreur;
		}
		public InstructionDeleteWithCondition(string Table, string Where, Field[] ConditionFields) : base(Table)
		{
			this.Where = Where;
			if (ConditionFields != null) this.ConditionFields.AddRange(ConditionFields);
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			List<object> v = new List<object>();
			string where = Condition(Contexte, Where, ConditionFields.ToArray(), v);
			ControleLignes(Contexte.Executer(string.Format("DELETE FROM {0} WHERE {1}", Table, where), v));
		}
	}

	/// <summary>
	/// Met la ligne en quarantaine (colonne quarantaine) au lieu de l'effacer.
	/// </summary>
	[Serializable]
	public class InstructionQuarantaine : Instruction
	{
		public string No_Interne;
		[XmlAttribute]
		public int Quarantaine = 1;
		public InstructionQuarantaine() { }
		public InstructionQuarantaine(string Table, string No_Interne) : base(Table)
		{
			this.No_Interne = No_Interne;
		}
		public InstructionQuarantaine(string Table, string No_Interne, Enum Quarantaine) : this(Table, No_Interne)
		{
			// The enum is stored as its integer value.
			this.Quarantaine = Convert.ToInt32(Quarantaine);
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			List<object> v = new List<object>();
			string sql = string.Format("UPDATE {0} SET quarantaine = {1} WHERE {2} = {3}", Table, Contexte.Parametre(v, Quarantaine), ChampCle, Contexte.Parametre(v, Convert.ToInt64(No_Interne)));
			ControleLignes(Contexte.Executer(sql, v));
		}
	}

	/// <summary>
	/// Requête SQL écrite par l'appelant, exécutée telle quelle.
	/// </summary>
	[Serializable]
	public class InstSQL : Instruction
	{
		public string SQL;
		public InstSQL() { }
		public InstSQL(string SQL) : base("")
		{
			this.SQL = SQL;
		}
		protected override void Execute(ContexteExecution Contexte)
		{
			// The text runs with no parameter list and its row count is not checked; the base is
			// given an empty table name.
			Contexte.Executer(SQL, null);
		}
	}
}
