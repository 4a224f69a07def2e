using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	/// <summary>
	/// Lignes d'une table liée à une ligne d'objet métier par la clé de celle-ci (no_parent).
	/// </summary>
	public class TClassTables : TClassTable, IEnumerable<TClassTable>
	{
		readonly List<TClassTable> _Lignes = new List<TClassTable>();

		public TClassTables(TClassTable Parent, TRefTable RefTable) : base(Parent, RefTable, Parent?.ContexteCMetier) { }
		public TClassTables(TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier) : base(null, RefTable, ContexteCMetier) { }
		public TClassTables(TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier) : base(Parent, RefTable, ContexteCMetier) { }

		public override int Count { get { return _Lignes.Count; } }
		/// <summary>
		/// Vue sur des lignes d'une autre table (sans parent propre).
		/// </summary>
		internal TClassTables(List<TClassTable> Lignes) : base(null, Lignes.Count > 0 ? Lignes[0].RefTable : new TRefTable(""), Lignes.Count > 0 ? Lignes[0].ContexteCMetier : null)
		{
			_Lignes.AddRange(Lignes);
		}
		public static explicit operator TClassTable[](TClassTables Table)
		{
			return Table._Lignes.ToArray();
		}
		public override TClassTable this[int Index] { get { return _Lignes[Index]; } }
		public TClassTable this[MagicNumber MagicNumber]
		{
			get { return _Lignes.FirstOrDefault(l => l.MagicNumber.Magic == MagicNumber.Magic); }
		}
		/// <summary>
		/// Lignes qui ne sont pas à supprimer.
		/// </summary>
		public List<TClassTable> A_Afficher
		{
			get { return _Lignes.Where(l => !l.A_Supprimer).ToList(); }
		}

		/// <summary>
		/// Nouvelle ligne ; la définition de la table la remplit avec Champs (EvAddNewClassTable).
		/// </summary>
		public TClassTable AddNewClassTable(params object[] Champs)
		{
			TClassTable ligne = new TClassTable(this);
			_Lignes.Add(ligne);
			RefTable.OnAddNewClassTable(ligne, Champs);
			return ligne;
		}
		/// <summary>
		/// Retire les lignes de la mémoire (sans les effacer de la base).
		/// </summary>
		public void RemoveRange(List<TClassTable> Lignes)
		{
			_Lignes.RemoveAll(Lignes.Contains);
		}
		public override void SetTablePosition(MagicNumber MagicNumber, int Position, bool Fixe)
		{
			TClassTable ligne = this[MagicNumber];
			if (ligne == null) return;
			_Lignes.Remove(ligne);
			_Lignes.Insert(Math.Max(0, Math.Min(Position, _Lignes.Count)), ligne);
		}
		public void Sort(Comparison<TClassTable> Comparison)
		{
			_Lignes.Sort(Comparison);
		}
		public override void Delete()
		{
			_Lignes.ForEach(l => l.Delete());
		}
		public void Delete(MagicNumber MagicNumber)
		{
			this[MagicNumber]?.Delete();
		}
		/// <summary>
		/// Retire la ligne : oubliée si elle n'est pas encore écrite, supprimée sinon.
		/// </summary>
		public void Remove(TClassTable Ligne)
		{
			if (Ligne.IsCreation) _Lignes.Remove(Ligne);
			else Ligne.Delete();
		}
		public void RemoveAll()
		{
			foreach (TClassTable l in _Lignes.ToArray()) Remove(l);
		}
		/// <summary>
		/// Ligne de clé No (null si absente).
		/// </summary>
		public TClassTable GetNo(long No)
		{
			return _Lignes.FirstOrDefault(l => l[ChampCle] != null && Convert.ToInt64(l[ChampCle]) == No);
		}
		public override void CloneTClassTable(HashSet<string> Sauf)
		{
			_Lignes.RemoveAll(l => l.A_Supprimer);
			foreach (TClassTable l in _Lignes) l.CloneTClassTable(Sauf);
		}
		public override void CloneNew()
		{
			_Lignes.RemoveAll(l => l.A_Supprimer);
			foreach (TClassTable l in _Lignes) l.CloneNew();
		}
		public override void Restore()
		{
			_Lignes.RemoveAll(l => l.IsCreation);
			_Lignes.ForEach(l => l.Restore());
		}

		/// <summary>
		/// Lit toutes les lignes (celles de la ligne parente s'il y en a une).
		/// </summary>
		public override void Read(ContexteMetier ContexteMetier)
		{
			Read(ContexteMetier, new ChampWhere(Alias, ""));
		}
		public override void Read(ContexteMetier ContexteMetier, ChampWhere ChampWhere)
		{
			Read(ContexteMetier, ChampWhere, new ChampWhere[0]);
		}
		/// <summary>
		/// Lit les lignes de la condition, liées à la ligne parente par sa clé.
		/// </summary>
		internal override void Read(ContexteMetier ContexteMetier, ChampWhere ChampWhere, IList<ChampWhere> Autres)
		{
			_Lignes.Clear();
			string condition = Parent == null ? null : string.Format("{0}.{1} = {2}", Alias, Parent.ChampCle, Convert.ToInt64(Parent[Parent.ChampCle]));
			List<TClassTable> lues = new List<TClassTable>();
			ContexteMetier.SQLReader(ChampWhere.Requete(Table, condition, false), data =>
			{
				TClassTable ligne = new TClassTable(this);
				ligne._Charger(data.DataReader);
				lues.Add(ligne);
			});
			_Lignes.AddRange(lues);
			foreach (TClassTable ligne in lues)
				ligne._LireEnfants(ContexteMetier, Autres);
		}

		internal override void Instructions(ContexteMetier ContexteMetier, Instructions Instructions)
		{
			foreach (TClassTable ligne in _Lignes)
				ligne.Instructions(ContexteMetier, Instructions);
		}
		internal override void _Supprimer(ContexteMetier ContexteMetier, Instructions Instructions)
		{
			foreach (TClassTable ligne in _Lignes)
				ligne._Supprimer(ContexteMetier, Instructions);
		}
		internal override void ApresEcriture(NoReturns NoReturns)
		{
			foreach (TClassTable ligne in _Lignes)
				ligne.ApresEcriture(NoReturns);
			_Lignes.RemoveAll(l => l.A_Supprimer);
		}
		internal override void Valider()
		{
			foreach (TClassTable ligne in _Lignes)
				ligne.Valider();
		}

		public override IEnumerator<TClassTable> GetEnumerator() { return _Lignes.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
