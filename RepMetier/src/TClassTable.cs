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
		/// <summary>
		/// Table dont ce comportement règle les champs.
		/// </summary>
		public string Table { get; internal set; }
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
		/// <summary>
		/// Accès de tous les champs de la table.
		/// </summary>
		public TypeRW TypeRW
		{
			get { return _Defaut; }
			set { ForceAll(value); }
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
		/// <summary>
		/// La ligne a sa clé en base (ce n'est pas une création).
		/// </summary>
		public bool IsPrimaryKey { get { return !IsCreation; } }

		public TClassTable(TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier) : this(null, RefTable, ContexteCMetier) { }
		public TClassTable(TClassTable Parent, TRefTable RefTable) : this(Parent, RefTable, Parent?.ContexteCMetier) { }
		public TClassTable(TClassTable Parent, TRefTable RefTable, CMetier.ContexteCMetier ContexteCMetier)
		{
			this.RefTable = RefTable;
			this.Parent = Parent;
			this.ContexteCMetier = ContexteCMetier;
			Comportement.Table = RefTable.Table;
			Parent?._Enfants.Add(this);
			if (!(this is TClassTables))
				RefTable.OnConstruction(this);
			_ValeursConstruction = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Ligne d'une TClassTables : rattachée à la ligne qui porte la collection.
		/// </summary>
		internal TClassTable(TClassTables Collection)
		{
			RefTable = Collection.RefTable;
			Parent = Collection.Parent;
			ContexteCMetier = Collection.ContexteCMetier;
			Comportement.Table = RefTable.Table;
			RefTable.OnConstruction(this);
			_ValeursConstruction = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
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
		/// <summary>
		/// Valeur lue ; sur une création, la valeur par défaut (SetLecture).
		/// </summary>
		public object GetOldValue(string Champ)
		{
			return _Origines.TryGetValue(Champ, out object v) ? v : _Defauts.TryGetValue(Champ, out v) ? v : null;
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
			return _Chercher(Nom) ?? GetTables(Nom);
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
			foreach (KeyValuePair<string, object> d in _Defauts)
				if (this[d.Key] == null) _Valeurs[d.Key] = d.Value;
			_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			IsCreation = false;
			if (ContexteCMetier?.ContexteDeLecture != null)
				EvImplementation?.Invoke(this, new ContexteDeLecture.ContexteDeLectureEventArgs(ContexteCMetier.ContexteDeLecture));
		}

		/// <summary>
		/// Lit la ligne par sa clé.
		/// </summary>
		public virtual void Read(ContexteMetier ContexteMetier)
		{
			Read(ContexteMetier, new ChampWhere(Alias, string.Format("{0}.{1} = {2}", Alias, ChampCle, Convert.ToInt64(this[ChampCle]))));
		}
		/// <summary>
		/// Lit la ligne par la première condition ; les suivantes s'appliquent aux tables liées.
		/// </summary>
		public void Read(ContexteMetier ContexteMetier, ChampWhere[] ChampWheres)
		{
			Read(ContexteMetier, ChampWheres[0], ChampWheres.Skip(1).ToList());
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
		Dictionary<string, object> _ValeursConstruction = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Ligne liée créée mais jamais remplie (valeurs de sa construction seulement) : elle n'est
		/// pas écrite.
		/// </summary>
		internal bool _Vide
		{
			get
			{
				return IsCreation && !(this is TClassTables) && _MagicLiens.Count == 0 && AutoCalCuls.Count == 0
					&& _Valeurs.All(v => v.Value == null || (_ValeursConstruction.TryGetValue(v.Key, out object d) && Equals(d, v.Value)));
			}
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
			if (_Vide) return;
			List<TClassTable> avant = _Enfants.Where(e => _PorteCle(ContexteMetier, e)).ToList();
			List<TClassTable> apres = _Enfants.Except(avant).ToList();
			if (A_Supprimer)
			{
				foreach (TClassTable e in apres) e._Supprimer(ContexteMetier, Instructions);
				if (!IsCreation && _Ecriture)
					Instructions.Add(RefTable.TypeInsWrite == TypeInsWrite.noinsert ? _SupprimerLien() : new InstructionDelete(Table, Convert.ToInt64(this[ChampCle]).ToString()));
				foreach (TClassTable e in avant)
					if (e.A_Supprimer) e.Instructions(ContexteMetier, Instructions);
				return;
			}
			foreach (TClassTable e in avant) e.Instructions(ContexteMetier, Instructions);
			Instruction ins = _Instruction(ContexteMetier, avant);
			if (ins != null) Instructions.Add(ins);
			foreach (TClassTable e in apres) e.Instructions(ContexteMetier, Instructions);
		}
		/// <summary>
		/// Ligne d'une table de liens (sans numéro propre) : effacée par les numéros lus qu'elle porte.
		/// </summary>
		Instruction _SupprimerLien()
		{
			Field[] nos = _Origines.Where(o => o.Key.StartsWith("no_") && o.Value != null).Select(o => new Field(o.Key, o.Value)).ToArray();
			return new InstructionDeleteWithCondition(Table, string.Join(" AND ", nos.Select((n, i) => n.Name + " = {" + i + "}")), nos);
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
				if (!e._Vide && (e.IsCreation || IsGetModificationChamp(e.ChampCle) || IsCreation))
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
			if (IsCreation)
				foreach (AutoCalcul a in AutoCalCuls)
					if (colonnes.Contains(a.Name) && string.IsNullOrEmpty(this[a.Name]?.ToString()) && faits.Add(a.Name))
						champs.Add(a);
			foreach (string c in _Valeurs.Keys)
			{
				if (faits.Contains(c) || string.Equals(c, ChampCle, StringComparison.OrdinalIgnoreCase)) continue;
				if (!colonnes.Contains(c) || !Comportement.Ecriture(c)) continue;
				if (IsCreation || IsGetModificationChamp(c))
					champs.Add(new Field(c, this[c]));
			}
			// Une instruction propre à la table reçoit aussi, à la création, la clé par son magique
			Instruction manuelle = RefTable.OnCreateInstructionForManual(this, Table, IsCreation && colonnes.Contains(ChampCle)
				? new Fields(new Field[] { new MagicField(ChampCle, this[ChampCle]?.ToString() ?? "", MagicNumber) }.Concat(champs)) : champs);
			if (manuelle != null) return manuelle;
			TypeInsWrite type = RefTable.TypeInsWrite;
			if (IsCreation)
			{
				bool cle = colonnes.Contains(ChampCle);
				if (type == TypeInsWrite.GetOrCreate || type == TypeInsWrite.InsertIfNotFind)
				{
					if (cle) champs.Add(new MagicField(ChampCle, this[ChampCle]?.ToString() ?? "", MagicNumber));
					return new InstInsertToUpdateMagic(Table, champs.ToArray());
				}
				if (cle) champs.Insert(0, new MagicField(ChampCle, this[ChampCle]?.ToString() ?? "", MagicNumber));
				// Ligne nouvelle au numéro déjà connu (copie d'une ligne existante) : mise à jour si
				// elle existe déjà
				if (cle && this[ChampCle] != null)
					return new InstInsertToUpdateMagic(Table, new[] { ChampCle }, champs.ToArray());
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
				NoReturn nr = NoReturns?.ListReturn.FirstOrDefault(r => r.Magic == MagicNumber.Magic && r.Tag == null);
				if (nr != null)
					this[ChampCle] = Convert.ToInt64(nr.No_Interne);
				// Valeurs calculées par le réplicateur (AutoCalcul)
				foreach (NoReturn calcul in NoReturns?.ListReturn.Where(r => r.Magic == MagicNumber.Magic && r.Tag != null) ?? Enumerable.Empty<NoReturn>())
					this[calcul.Tag] = long.TryParse(calcul.No_Interne, out long n) ? (object)n : calcul.No_Interne;
			}
			foreach (TClassTable e in _Enfants)
				e.ApresEcriture(NoReturns);
			foreach (TClassTable e in _Enfants)
				if (!(e is TClassTables) && _Valeurs.ContainsKey(e.ChampCle) && e[e.ChampCle] != null)
					this[e.ChampCle] = e[e.ChampCle];
			TClassTable proprio = _Proprietaire;
			if (proprio != null && _Valeurs.ContainsKey(proprio.ChampCle) && this[proprio.ChampCle] == null)
				this[proprio.ChampCle] = proprio[proprio.ChampCle];
		}
		/// <summary>
		/// Fin de l'écriture (après EvApresSauvegardeAvantCommit, qui voit encore les changements) :
		/// les valeurs écrites deviennent les valeurs lues.
		/// </summary>
		internal virtual void Valider()
		{
			foreach (TClassTable e in _Enfants)
				e.Valider();
			if (!A_Supprimer)
			{
				IsCreation = false;
				_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			}
		}
		#endregion

		#region Valeurs par défaut, liens et calculs
		readonly Dictionary<string, object> _Defauts = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Valeur par défaut du champ, comme lue : posée tout de suite si le champ est vide, et à
		/// chaque lecture d'un NULL.
		/// </summary>
		public void SetLecture(string Champ, object Valeur)
		{
			_Defauts[Champ] = Valeur;
			if (this[Champ] == null)
			{
				_Valeurs[Champ] = Valeur;
				if (!IsCreation) _Origines[Champ] = Valeur;
			}
		}
		/// <summary>
		/// Les valeurs posées sont celles de la base : la ligne existe, seuls les changements
		/// suivants seront écrits.
		/// </summary>
		public void SetLectureAll()
		{
			_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			IsCreation = false;
		}

		/// <summary>
		/// Champs calculés par le réplicateur à la création de la ligne (numéros, codes).
		/// </summary>
		public readonly List<AutoCalcul> AutoCalCuls = new List<AutoCalcul>();
		public void AddAutoCalcul(AutoCalcul AutoCalcul)
		{
			AutoCalCuls.Add(AutoCalcul);
		}

		/// <summary>
		/// Cette table liée devient la ligne donnée (une ligne d'un autre objet ou déjà lue).
		/// </summary>
		public void LienTClassTable(TClassTable Table)
		{
			TClassTable proprio = _Proprietaire;
			if (proprio == null) throw new ArgumentException(Alias);
			int i = proprio._Enfants.IndexOf(this);
			if (i < 0) throw new ArgumentException(Alias);
			proprio._Enfants[i] = Table;
			Table._ParentRemplace = proprio;
			proprio[Table.ChampCle] = Table[Table.ChampCle];
		}
		/// <summary>
		/// La table principale de Metier (Index) : reprise telle quelle si elle est écrite par ce
		/// lien (Write), sinon seulement désignée (sa clé et son numéro magique), l'objet lié
		/// s'écrivant lui-même (Create, Update) ou étant lu (Read) : une ligne lue qui n'est pas encore
		/// en base (un bon que le règlement vient d'émettre) n'est pas une clé primaire.
		/// </summary>
		public void LienTClassTable(CMetier Metier, int Index, TypeRW TypeRW)
		{
			TClassTable t = Metier.ClassTables[Index];
			if (TypeRW == TypeRW.Write || TypeRW == TypeRW.ReadWrite)
			{
				LienTClassTable(t);
				return;
			}
			_Designer(t, TypeRW);
			if (_Proprietaire != null)
				_Proprietaire[ChampCle] = this[ChampCle];
		}
		/// <summary>
		/// Cette ligne et ses lignes liées (le code d'un bon) désignent la ligne t et les siennes.
		/// </summary>
		void _Designer(TClassTable t, TypeRW TypeRW)
		{
			_Valeurs.Clear();
			foreach (string c in t.Champs) _Valeurs[c] = t[c];
			_Origines = new Dictionary<string, object>(_Valeurs, StringComparer.OrdinalIgnoreCase);
			MagicNumber = t.MagicNumber;
			IsCreation = TypeRW == TypeRW.Read && t.IsCreation;
			this.TypeRW = TypeRW;
			foreach (TClassTable e in _Enfants)
				if (!(e is TClassTables) && t._Enfants.FirstOrDefault(x => x.Alias == e.Alias && !(x is TClassTables)) is TClassTable l)
					e._Designer(l, TypeRW);
		}
		/// <summary>
		/// Le champ de la table principale de Metier prendra le numéro de cette ligne.
		/// </summary>
		public void LienTClassTable(string Champ, CMetier Metier)
		{
			Metier.ClassTables[0].SetMagicField(Champ, GetMagicField(ChampCle));
		}
		/// <summary>
		/// La table liée Nom est remplacée par une ligne lue ailleurs.
		/// </summary>
		public void SetTableIndependantRead(string Nom, TClassTable Table)
		{
			SetTableRead(Nom, Table);
		}

		/// <summary>
		/// La ligne et ses lignes liées seront créées à nouveau à la prochaine sauvegarde (copie).
		/// </summary>
		public virtual void CloneNew()
		{
			SetCreation();
		}
		#endregion

		#region Vue en collection
		/// <summary>
		/// Lignes de la table : celles d'une TClassTables ; une ligne seule est sa propre ligne.
		/// </summary>
		public virtual IEnumerator<TClassTable> GetEnumerator()
		{
			yield return this;
		}
		public virtual int Count { get { return 1; } }
		/// <summary>
		/// Des lignes (A_Afficher...) vues comme une table.
		/// </summary>
		public static explicit operator TClassTable(List<TClassTable> Lignes)
		{
			return new TClassTables(Lignes);
		}
		public virtual TClassTable this[int Index]
		{
			get
			{
				foreach (TClassTable l in this)
					if (Index-- == 0) return l;
				throw new ArgumentOutOfRangeException(nameof(Index));
			}
		}
		public List<TClassTable> A_Afficher
		{
			get
			{
				List<TClassTable> res = new List<TClassTable>();
				foreach (TClassTable l in this)
					if (!l.A_Supprimer) res.Add(l);
				return res;
			}
		}
		public TClassTable this[MagicNumber MagicNumber]
		{
			get
			{
				foreach (TClassTable l in this)
					if (l.MagicNumber.Magic == MagicNumber.Magic) return l;
				return null;
			}
		}
		public void Delete(MagicNumber MagicNumber)
		{
			this[MagicNumber]?.Delete();
		}
		/// <summary>
		/// Place la ligne de ce magique au rang Position parmi les lignes.
		/// </summary>
		public virtual void SetTablePosition(MagicNumber MagicNumber, int Position, bool Fixe)
		{
			throw new NotSupportedException(LoadResources.LoadPack.StringFormat("La table '{0}' n'a pas de lignes", Alias));
		}

		/// <summary>
		/// Ligne lue (une lecture de l'objet métier en cours, voir CMetier.Load).
		/// </summary>
		public event EventHandler<ContexteDeLecture.ContexteDeLectureEventArgs> EvImplementation;

		/// <summary>
		/// Champs de la ligne telle qu'elle est (tous, ou ceux modifiés) ; les clés de ses tables
		/// liées et de sa ligne parente sont données par leur numéro magique.
		/// </summary>
		public Fields AutoFields(ContexteMetier ContexteMetier, bool Tous)
		{
			HashSet<string> colonnes = Colonnes(ContexteMetier);
			Fields champs = new Fields();
			HashSet<string> faits = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (TClassTable e in _Enfants)
				if (!(e is TClassTables) && colonnes.Contains(e.ChampCle) && faits.Add(e.ChampCle))
					champs.Add(new MagicField(e.ChampCle, e[e.ChampCle]?.ToString() ?? "", e.MagicNumber));
			TClassTable proprio = _Proprietaire;
			if (proprio != null && colonnes.Contains(proprio.ChampCle) && faits.Add(proprio.ChampCle))
				champs.Add(new MagicField(proprio.ChampCle, proprio[proprio.ChampCle]?.ToString() ?? "", proprio.MagicNumber));
			foreach (string c in _Valeurs.Keys)
			{
				if (faits.Contains(c) || !colonnes.Contains(c)) continue;
				MagicField mf = GetMagicField(c);
				if (mf != null)
					champs.Add(mf);
				else if (Tous || IsGetModificationChamp(c))
					champs.Add(new Field(c, this[c]));
			}
			return champs;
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
		/// Liees : les lignes que celle-ci désigne (no_x) sont supprimées avec elle, après elle.
		/// </summary>
		public void Delete(bool Liees)
		{
			Delete();
			if (Liees)
				foreach (TClassTable e in _Enfants)
					if (!(e is TClassTables)) e.Delete(true);
		}
		/// <summary>
		/// La ligne et ses tables liées deviennent une copie à créer à la prochaine sauvegarde, sauf
		/// les tables nommées dans Sauf : gardées, elles sont rattachées à la copie.
		/// </summary>
		public virtual void CloneTClassTable(HashSet<string> Sauf)
		{
			IsCreation = true;
			_Valeurs.Remove(ChampCle);
			_Origines.Clear();
			MagicNumber = MagicNumber.CreateMagic();
			foreach (TClassTable e in _Enfants)
			{
				if (!Sauf.Contains(e.Table))
					e.CloneTClassTable(Sauf);
				else if (!(e is TClassTables) && !_PorteCleConnue(e))
				{
					e[ChampCle] = null;
					e.SetMagicField(ChampCle, new MagicField(ChampCle, "", MagicNumber));
				}
			}
		}
		/// <summary>
		/// N'est plus à supprimer et revient aux valeurs lues ; une ligne créée garde les siennes.
		/// </summary>
		public virtual void Restore()
		{
			if (!IsCreation) _Valeurs.Clear();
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
				if (!_PorteCleConnue(e)) e.CloneNew();
		}
		bool _PorteCleConnue(TClassTable e)
		{
			return !(e is TClassTables) && _Valeurs.ContainsKey(e.ChampCle);
		}
	}
}
