using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	/// <summary>
	/// Accès aux champs d'une table d'objet métier (ForceAll puis Force pour quelques champs).
	/// </summary>
	public class TComportement
	{
		TypeRW _Defaut = TypeRW.ReadWrite;
		readonly Dictionary<string, TypeRW> _Champs = new Dictionary<string, TypeRW>(StringComparer.OrdinalIgnoreCase);

		public void ForceAll(TypeRW TypeRW)
		{
			_Defaut = TypeRW;
			_Champs.Clear();
		}
		public void Force(TypeRW TypeRW, params string[] Champs)
		{
			foreach (string c in Champs)
				_Champs[c] = TypeRW;
		}
		public TypeRW this[string Champ]
		{
			get { return _Champs.TryGetValue(Champ, out TypeRW t) ? t : _Defaut; }
		}
		public bool Ecriture(string Champ)
		{
			return ((int)this[Champ] & (int)TypeRW.Write) != 0;
		}
	}

	/// <summary>
	/// Ligne d'une table d'objet métier : ses champs par nom (avec les valeurs lues pour suivre les
	/// modifications), son numéro magique, et ses tables liées (lignes uniques ou TClassTables).
	/// Une table liée est lue et écrite par la clé "no_table" : celle de la table liée portée par la
	/// ligne, ou celle de la ligne portée par la table liée.
	/// </summary>
	public class TClassTable
	{
		public readonly TRefTable RefTable;
		public readonly TClassTable Parent;
		public readonly CMetier.ContexteCMetier ContexteCMetier;
		public readonly TComportement Comportement = new TComportement();
		internal readonly List<TClassTable> _Enfants = new List<TClassTable>();
		readonly Dictionary<string, object> _Valeurs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, object> _Origines = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, MagicField> _MagicLiens = new Dictionary<string, MagicField>(StringComparer.OrdinalIgnoreCase);

		public MagicNumber MagicNumber { get; private set; } = MagicNumber.CreateMagic();
		public bool IsCreation { get; set; } = true;
		public bool A_Supprimer { get; set; }
		public bool IsPrimaryKey { get; set; } = true;

		public TClassTable(TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier) : this(null, RefTable, ContexteCMetier) { }
		public TClassTable(TClassTable Parent, TRefTable RefTable) : this(Parent, RefTable, Parent?.ContexteCMetier) { }
		public TClassTable(TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
		{
			this.RefTable = RefTable;
			this.Parent = Parent;
			this.ContexteCMetier = ContexteCMetier;
			Parent?._Enfants.Add(this);
			if (!(this is TClassTables))
				RefTable.OnConstruction(this);
		}
		/// <summary>
		/// Ligne d'une TClassTables : rattachée à la ligne qui porte la collection.
		/// </summary>
		internal TClassTable(TClassTables Collection)
		{
			RefTable = Collection.RefTable;
			Parent = Collection.Parent;
			ContexteCMetier = Collection.ContexteCMetier;
			RefTable.OnConstruction(this);
		}

		public string Table { get { return RefTable.Table; } }
		public string Alias { get { return RefTable.Alias; } }
		public string ChampCle { get { return "no_" + Table; } }
		public TypeRW TypeRW
		{
			get { return RefTable.TypeRW; }
			set { RefTable.TypeRW = value; }
		}

		#region Champs
		public object this[string Champ]
		{
			get { return _Valeurs.TryGetValue(Champ, out object v) ? v : null; }
			set { _Valeurs[Champ] = value is DBNull ? null : value; }
		}
		public object GetValue(string Champ)
		{
			return this[Champ];
		}
		public object GetOldValue(string Champ)
		{
			return _Origines.TryGetValue(Champ, out object v) ? v : null;
		}
		/// <summary>
		/// Le champ a-t-il changé depuis la lecture (ou a-t-il été renseigné sur une création) ?
		/// </summary>
		public bool IsGetModificationChamp(string Champ)
		{
			if (!_Valeurs.ContainsKey(Champ)) return false;
			return !Equals(this[Champ], GetOldValue(Champ)) || (IsCreation && !_Origines.ContainsKey(Champ));
		}
		public bool GetIsModifDonnee(params string[] Champs)
		{
			return Champs.Any(IsGetModificationChamp);
		}
		public IEnumerable<string> Champs { get { return _Valeurs.Keys; } }

		/// <summary>
		/// Champ lié au numéro magique de sa table : la clé de cette ligne ou de la table liée "no_x".
		/// </summary>
		public MagicField GetMagicField(string Champ)
		{
			if (_MagicLiens.TryGetValue(Champ, out MagicField lien))
				return new MagicField(Champ, this[Champ]?.ToString() ?? "", lien.MagicNumber);
			if (string.Equals(Champ, ChampCle, StringComparison.OrdinalIgnoreCase))
				return new MagicField(Champ, this[Champ]?.ToString() ?? "", MagicNumber);
			TClassTable t = Champ.StartsWith("no_") ? _Chercher(Champ.Substring(3)) : null;
			if (t != null && t != this)
				return t.GetMagicField(Champ);
			return null;
		}
		public bool IsMagicField(string Champ)
		{
			return GetMagicField(Champ) != null;
		}
		/// <summary>
		/// Le champ prendra le numéro du magique donné (ligne d'un autre objet créée dans le même job).
		/// </summary>
		public void SetMagicField(string Champ, MagicField MagicField)
		{
			_MagicLiens[Champ] = MagicField;
			if (!_Valeurs.ContainsKey(Champ))
				_Valeurs[Champ] = string.IsNullOrEmpty(MagicField.Value) ? null : MagicField.Value;
		}
		#endregion

		#region Tables liées
		TClassTable _Chercher(string Nom)
		{
			if (Alias == Nom || Table == Nom) return this;
			foreach (TClassTable e in _Enfants)
			{
				if (e is TClassTables) continue;
				TClassTable t = e._Chercher(Nom);
				if (t != null) return t;
			}
			return null;
		}
		public TClassTable GetTable(string Nom)
		{
			return _Chercher(Nom);
		}
		public TClassTables GetTables(string Nom)
		{
			foreach (TClassTable e in _Enfants)
			{
				if (e is TClassTables ts && (ts.Alias == Nom || ts.Table == Nom)) return ts;
				if (!(e is TClassTables))
				{
					TClassTables t = e.GetTables(Nom);
					if (t != null) return t;
				}
			}
			return null;
		}
		/// <summary>
		/// Remplace la table liée par une ligne déjà lue (réutilisée plutôt que recréée).
		/// </summary>
		public void SetTableRead(string Nom, TClassTable Table)
		{
			TClassTable old = _Chercher(Nom);
			if (old == null || old._Proprietaire == null) throw new ArgumentException(Nom);
			List<TClassTable> enfants = old._Proprietaire._Enfants;
			enfants[enfants.IndexOf(old)] = Table;
			Table._ParentRemplace = old._Proprietaire;
		}
		internal TClassTable _ParentRemplace;
		TClassTable _Proprietaire { get { return _ParentRemplace ?? Parent; } }
		#endregion

		#region Lecture
		internal void _Charger(System.Data.Common.DbDataReader Reader)
		{
			_Valeurs.Clear();
			for (int i = 0; i < Reader.FieldCount; i++)
				_Valeurs[Reader.GetName(i)] = Reader.IsDBNull(i) ? null : Reader.GetValue(i);
			_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			IsCreation = false;
		}

		/// <summary>
		/// Lit la ligne par sa clé.
		/// </summary>
		public void Read(ContexteMetier ContexteMetier)
		{
			Read(ContexteMetier, new ChampWhere(Alias, string.Format("{0}.{1} = {2}", Alias, ChampCle, Convert.ToInt64(this[ChampCle]))));
		}
		public virtual void Read(ContexteMetier ContexteMetier, ChampWhere ChampWhere)
		{
			Read(ContexteMetier, ChampWhere, new ChampWhere[0]);
		}
		internal virtual void Read(ContexteMetier ContexteMetier, ChampWhere ChampWhere, IList<ChampWhere> Autres)
		{
			bool trouve = false;
			ContexteMetier.SQLReader(ChampWhere.Requete(Table, null, true), data =>
			{
				_Charger(data.DataReader);
				trouve = true;
			});
			if (trouve)
				_LireEnfants(ContexteMetier, Autres);
		}

		internal void _LireEnfants(ContexteMetier ContexteMetier, IList<ChampWhere> Autres)
		{
			foreach (TClassTable e in _Enfants.ToArray())
			{
				ChampWhere autre = Autres.FirstOrDefault(w => w.Table == e.Alias);
				if (e is TClassTables ts)
				{
					if (this[ChampCle] != null)
						ts.Read(ContexteMetier, autre ?? new ChampWhere(ts.Alias, ""), Autres);
					continue;
				}
				string condition;
				if (_Valeurs.ContainsKey(e.ChampCle))
				{
					if (this[e.ChampCle] == null) continue;
					condition = string.Format("{0}.{1} = {2}", e.Alias, e.ChampCle, Convert.ToInt64(this[e.ChampCle]));
				}
				else
				{
					if (this[ChampCle] == null) continue;
					condition = string.Format("{0}.{1} = {2}", e.Alias, ChampCle, Convert.ToInt64(this[ChampCle]));
				}
				autre = autre ?? new ChampWhere(e.Alias, "");
				e.Read(ContexteMetier, new ChampWhere(e.Alias, autre.Where.Trim() == "" ? condition : "(" + autre.Where + ") AND " + condition, autre.OrderBy, autre.Complement), Autres);
			}
		}
		#endregion

		#region Écriture
		static readonly ConcurrentDictionary<string, HashSet<string>> _Colonnes = new ConcurrentDictionary<string, HashSet<string>>();

		/// <summary>
		/// Colonnes de la table (schéma de la base, lu une fois par table).
		/// </summary>
		internal HashSet<string> Colonnes(ContexteMetier ContexteMetier)
		{
			return _Colonnes.GetOrAdd(Table.ToLowerInvariant(), t => new HashSet<string>(
				ContexteMetier.SqlList<string>("SELECT column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = {0}", t),
				StringComparer.OrdinalIgnoreCase));
		}
		bool _Ecriture { get { return ((int)RefTable.TypeRW & (int)TypeRW.Write) != 0; } }
		/// <summary>
		/// La table liée e est-elle désignée par une colonne de cette ligne (no_e) ?
		/// </summary>
		bool _PorteCle(ContexteMetier ContexteMetier, TClassTable e)
		{
			return !(e is TClassTables) && Colonnes(ContexteMetier).Contains(e.ChampCle);
		}

		/// <summary>
		/// Ajoute les instructions d'écriture de la ligne et de ses tables liées : d'abord les tables
		/// que la ligne désigne, puis la ligne, puis celles qui la désignent.
		/// </summary>
		internal virtual void Instructions(ContexteMetier ContexteMetier, Instructions Instructions)
		{
			List<TClassTable> avant = _Enfants.Where(e => _PorteCle(ContexteMetier, e)).ToList();
			List<TClassTable> apres = _Enfants.Except(avant).ToList();
			if (A_Supprimer)
			{
				foreach (TClassTable e in apres) e._Supprimer(ContexteMetier, Instructions);
				if (!IsCreation && _Ecriture)
					Instructions.Add(new InstructionDelete(Table, Convert.ToInt64(this[ChampCle]).ToString()));
				return;
			}
			foreach (TClassTable e in avant) e.Instructions(ContexteMetier, Instructions);
			Instruction ins = _Instruction(ContexteMetier, avant);
			if (ins != null) Instructions.Add(ins);
			foreach (TClassTable e in apres) e.Instructions(ContexteMetier, Instructions);
		}
		internal virtual void _Supprimer(ContexteMetier ContexteMetier, Instructions Instructions)
		{
			A_Supprimer = true;
			this.Instructions(ContexteMetier, Instructions);
		}

		Instruction _Instruction(ContexteMetier ContexteMetier, List<TClassTable> Designees)
		{
			if (!_Ecriture) return null;
			HashSet<string> colonnes = Colonnes(ContexteMetier);
			Fields champs = new Fields();
			HashSet<string> faits = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// Clés des tables liées : magique de la ligne liée
			foreach (TClassTable e in Designees)
				if (e.IsCreation || IsGetModificationChamp(e.ChampCle) || IsCreation)
				{
					champs.Add(new MagicField(e.ChampCle, e[e.ChampCle]?.ToString() ?? "", e.MagicNumber));
					faits.Add(e.ChampCle);
				}
			TClassTable proprio = _Proprietaire;
			if (proprio != null && IsCreation && colonnes.Contains(proprio.ChampCle) && !faits.Contains(proprio.ChampCle) && !proprio._PorteCle(ContexteMetier, this))
			{
				champs.Add(new MagicField(proprio.ChampCle, proprio[proprio.ChampCle]?.ToString() ?? "", proprio.MagicNumber));
				faits.Add(proprio.ChampCle);
			}
			foreach (KeyValuePair<string, MagicField> lien in _MagicLiens)
				if (!faits.Contains(lien.Key) && (IsCreation || IsGetModificationChamp(lien.Key)))
				{
					champs.Add(new MagicField(lien.Key, this[lien.Key]?.ToString() ?? "", lien.Value.MagicNumber));
					faits.Add(lien.Key);
				}
			foreach (string c in _Valeurs.Keys)
			{
				if (faits.Contains(c) || string.Equals(c, ChampCle, StringComparison.OrdinalIgnoreCase)) continue;
				if (!colonnes.Contains(c) || !Comportement.Ecriture(c)) continue;
				if (IsCreation || IsGetModificationChamp(c))
					champs.Add(new Field(c, this[c]));
			}
			Instruction manuelle = RefTable.OnCreateInstructionForManual(this, Table, champs);
			if (manuelle != null) return manuelle;
			TypeInsWrite type = RefTable.TypeInsWrite;
			if (IsCreation)
			{
				if (type == TypeInsWrite.noinsert || type == TypeInsWrite.NO) return null;
				bool cle = colonnes.Contains(ChampCle);
				if (type == TypeInsWrite.GetOrCreate || type == TypeInsWrite.InsertIfNotFind)
				{
					if (cle) champs.Add(new MagicField(ChampCle, this[ChampCle]?.ToString() ?? "", MagicNumber));
					return new InstInsertToUpdateMagic(Table, champs.ToArray());
				}
				if (cle) champs.Insert(0, new MagicField(ChampCle, this[ChampCle]?.ToString() ?? "", MagicNumber));
				return new InsInsertMagic(Table, champs);
			}
			if (type == TypeInsWrite.Insert || type == TypeInsWrite.Ins || champs.Count == 0 || this[ChampCle] == null)
				return null;
			return new InsUpdateMagic(Table, champs.ToArray(), Convert.ToInt64(this[ChampCle]));
		}

		/// <summary>
		/// Après l'écriture : numéros générés repris par leur magique, valeurs lues = valeurs écrites.
		/// </summary>
		internal virtual void ApresEcriture(NoReturns NoReturns)
		{
			if (IsCreation && !A_Supprimer)
			{
				NoReturn nr = NoReturns?.ListReturn.FirstOrDefault(r => r.Magic == MagicNumber.Magic);
				if (nr != null)
					this[ChampCle] = Convert.ToInt64(nr.No_Interne);
			}
			foreach (TClassTable e in _Enfants)
				e.ApresEcriture(NoReturns);
			foreach (TClassTable e in _Enfants)
				if (!(e is TClassTables) && _Valeurs.ContainsKey(e.ChampCle) && e[e.ChampCle] != null)
					this[e.ChampCle] = e[e.ChampCle];
			TClassTable proprio = _Proprietaire;
			if (proprio != null && _Valeurs.ContainsKey(proprio.ChampCle) && this[proprio.ChampCle] == null)
				this[proprio.ChampCle] = proprio[proprio.ChampCle];
			if (!A_Supprimer)
			{
				IsCreation = false;
				_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			}
		}
		#endregion

		/// <summary>
		/// Marque la ligne à supprimer à la prochaine sauvegarde.
		/// </summary>
		public virtual void Delete()
		{
			A_Supprimer = true;
		}
		/// <summary>
		/// Revient aux valeurs lues.
		/// </summary>
		public virtual void Restore()
		{
			_Valeurs.Clear();
			foreach (var kv in _Origines) _Valeurs[kv.Key] = kv.Value;
			A_Supprimer = false;
			foreach (TClassTable e in _Enfants) e.Restore();
		}
		/// <summary>
		/// La ligne sera créée à la prochaine sauvegarde (copie d'une ligne lue).
		/// </summary>
		public void SetCreation()
		{
			IsCreation = true;
			_Valeurs.Remove(ChampCle);
			_Origines.Clear();
			MagicNumber = MagicNumber.CreateMagic();
			foreach (TClassTable e in _Enfants)
				if (!_PorteCleConnue(e)) e.SetCreation();
		}
		bool _PorteCleConnue(TClassTable e)
		{
			return !(e is TClassTables) && _Valeurs.ContainsKey(e.ChampCle);
		}
	}
}
