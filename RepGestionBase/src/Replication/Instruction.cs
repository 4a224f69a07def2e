using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Instruction de réplication : une écriture sur une table, exécutée par le réplicateur
	/// (ContexteExecution) dans la transaction du job.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(InstructionInsert))]
	[XmlInclude(typeof(InstructionUpdate))]
	[XmlInclude(typeof(InstructionDelete))]
	[XmlInclude(typeof(InstructionDeleteWithCondition))]
	[XmlInclude(typeof(InstDeleteLien))]
	[XmlInclude(typeof(InstructionUpdateWithCondition))]
	[XmlInclude(typeof(InsInsertMagic))]
	[XmlInclude(typeof(InsUpdateMagic))]
	[XmlInclude(typeof(InsUpdateConditionMagic))]
	[XmlInclude(typeof(InstInsertToUpdateMagic))]
	[XmlInclude(typeof(InstInsertLienMagic))]
	[XmlInclude(typeof(InstUpdateNoInterne))]
	[XmlInclude(typeof(InstructionQuarantaine))]
	[XmlInclude(typeof(InstructionUpdateMasse))]
	[XmlInclude(typeof(InstSQL))]
	[XmlInclude(typeof(InstMappage))]
	[XmlInclude(typeof(InsSignerVente))]
	[XmlInclude(typeof(InsArchive))]
	[XmlInclude(typeof(InstMajCarte))]
	[XmlInclude(typeof(InstMajDetvteMagic))]
	[XmlInclude(typeof(InsRevEntite))]
	[XmlInclude(typeof(InstInsToUpdate))]
	[XmlInclude(typeof(InstUpdatePolaris))]
	[XmlInclude(typeof(RepClient.Metier.InstBlockLienMagic))]
	[XmlInclude(typeof(RepClient.Metier.InsertPhoto))]
	public abstract class Instruction
	{
		[XmlAttribute]
		public string Table;
		/// <summary>
		/// Une mise à jour ou un effacement qui ne touche aucune ligne fait échouer le job.
		/// </summary>
		[XmlAttribute]
		public bool Erreur = true;
		[XmlAttribute]
		public bool DNRAM = false;
		/// <summary>
		/// Instructions exécutées après celle-ci, qui reprennent son numéro (champ "no_table" vide).
		/// </summary>
		public Instructions Instructions = new Instructions();

		protected Instruction() { }
		protected Instruction(string Table)
		{
			this.Table = Table;
		}

		[XmlIgnore]
		public string ChampCle { get { return "no_" + Table; } }

		internal void Executer(ContexteExecution Contexte)
		{
			Contexte.ProgressTraitment?.CancelCheck();
			Execute(Contexte);
			foreach (Instruction Fille in Instructions)
				Fille.Executer(Contexte);
		}
		protected abstract void Execute(ContexteExecution Contexte);

		protected void ControleLignes(int Lignes)
		{
			if (Lignes == 0 && Erreur)
				throw new RepException(LoadResources.LoadPack.StringFormat("Aucune ligne de '{0}' n'a été modifiée ({1})", Table, this.GetType().Name));
		}

		/// <summary>
		/// Remplace {0}, {1}... de la condition par les valeurs des champs, passées en paramètres.
		/// </summary>
		internal static string Condition(ContexteExecution Contexte, string Condition, Field[] Champs, List<object> Valeurs)
		{
			if (Champs == null || Champs.Length == 0) return Condition;
			string[] args = new string[Champs.Length];
			for (int i = 0; i < Champs.Length; i++)
				args[i] = Contexte.Parametre(Valeurs, Contexte.Valeur(Champs[i], null));
			return string.Format(Condition, args);
		}
	}

	[Serializable]
	public class Instructions : List<Instruction>
	{
		public Instructions() { }
		public Instructions(IEnumerable<Instruction> Instructions) : base(Instructions) { }
		public void Add(IEnumerable<Instruction> Instructions)
		{
			AddRange(Instructions);
		}
	}

	/// <summary>
	/// Instruction qui porte une liste de champs.
	/// </summary>
	[Serializable]
	public abstract class InstructionIU : Instruction
	{
		public Fields Fields = new Fields();

		protected InstructionIU() { }
		protected InstructionIU(string Table, IEnumerable<Field> Fields) : base(Table)
		{
			if (Fields != null)
				this.Fields.AddRange(Fields.Where(f => f != null));
			// Un champ donné deux fois garde sa dernière valeur
			for (int i = this.Fields.Count - 1; i >= 0; i--)
				if (this.Fields.FindLastIndex(f => f.Name == this.Fields[i].Name) != i)
					this.Fields.RemoveAt(i);
		}

		/// <summary>
		/// INSERT ; génère le numéro "no_table" si la table en a un et qu'aucune valeur n'est donnée.
		/// Retourne le numéro de la ligne (ou null pour une table de liens).
		/// </summary>
		protected long? Inserer(ContexteExecution Contexte, bool Generer = true)
		{
			List<object> valeurs = new List<object>();
			List<string> noms = new List<string>();
			List<string> parametres = new List<string>();
			long? no = null;
			MagicField magicCle = null;
			bool cleDonnee = false;
			List<AutoCalcul> calculs = new List<AutoCalcul>();
			foreach (Field f in Fields)
			{
				if (f is AutoCalcul a)
				{
					noms.Add(f.Name);
					parametres.Add(Contexte.Parametre(valeurs, a.Resultat = a.Calculer(Contexte, Table, Fields)));
					calculs.Add(a);
					continue;
				}
				if (f.Name == ChampCle)
				{
					object v = Contexte.Valeur(f, Table);
					if (f is MagicField mf && v == null) { magicCle = mf; continue; }
					if (v == null && f.IsAuto) continue;
					cleDonnee = true;
					no = Convert.ToInt64(v);
				}
				noms.Add(f.Name);
				parametres.Add(Contexte.Parametre(valeurs, Contexte.Valeur(f, Table)));
			}
			if (!cleDonnee && Generer && Contexte.ATableCle(Table))
			{
				no = Contexte.NouveauNumero(Table);
				noms.Insert(0, ChampCle);
				parametres.Insert(0, Contexte.Parametre(valeurs, no));
			}
			string sql = noms.Count == 0
				? string.Format("INSERT INTO {0} DEFAULT VALUES", Table)
				: string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Table, string.Join(", ", noms), string.Join(", ", parametres));
			Contexte.Executer(sql, valeurs);
			if (no != null)
			{
				Contexte.Enregistrer(Table, no.Value, magicCle);
				foreach (MagicField mf in Fields.OfType<MagicField>())
					if (mf.Name == ChampCle) Contexte.Enregistrer(Table, no.Value, mf);
			}
			// Les valeurs calculées reviennent au client, rattachées au magique de la ligne
			MagicField cleMagique = magicCle ?? Fields.OfType<MagicField>().FirstOrDefault(mf => mf.Name == ChampCle);
			if (cleMagique?.MagicNumber != null)
				foreach (AutoCalcul a in calculs)
					Contexte.NoReturns.ListReturn.Add(new NoReturn(Table, Field.ToText(a.Resultat), a.Name) { Magic = cleMagique.MagicNumber.Magic });
			return no;
		}

		/// <summary>
		/// UPDATE des champs ; Where ajoute ses propres paramètres à la liste. Retourne le nombre de lignes.
		/// </summary>
		protected int MettreAJour(ContexteExecution Contexte, Func<List<object>, string> Where)
		{
			List<string> sets = new List<string>();
			List<object> valeurs = new List<object>();
			foreach (Field f in Fields)
			{
				if (f.Name == ChampCle && (f.IsAuto || f is MagicField)) continue;
				string p = Contexte.Parametre(valeurs, Contexte.Valeur(f, Table));
				if (f is UField uf)
					sets.Add(string.Format("{0} = COALESCE({0}, 0) {1} {2}", f.Name, uf.Operateur, p));
				else
					sets.Add(string.Format("{0} = {1}", f.Name, p));
			}
			if (sets.Count == 0) return 1;
			string where = Where(valeurs);
			return Contexte.Executer(string.Format("UPDATE {0} SET {1} WHERE {2}", Table, string.Join(", ", sets), where), valeurs);
		}

		protected int MettreAJourNo(ContexteExecution Contexte, long No)
		{
			return MettreAJour(Contexte, v => ChampCle + " = " + Contexte.Parametre(v, No));
		}
	}
}
