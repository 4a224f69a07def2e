using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using ralrifen_GestionStock.Metier.BaseSetup;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Bon d'entrée en stock sur un ou plusieurs magasins : une réception (entmvt, ligmvt, detmvt,
	/// quantité qt_liv) ou une commande fournisseur (entcde, ligcde, detcde, quantité qt_cde). Une
	/// entête par magasin, toutes du même numéro (code_ent, entmulti) ; une ligne par modèle et
	/// magasin, un détail par taille (article). La clôture (maj = 2) d'une réception entre les
	/// quantités dans le stock des articles.
	/// </summary>
	public partial class MetierEntrer : CMetier
	{
		/// <summary>
		/// Taille d'une ligne : un article du magasin de l'entête.
		/// </summary>
		public class Detail
		{
			internal readonly TClassTable _Det;
			readonly MetierEntrer _Entrer;
			internal Detail(MetierEntrer Entrer, TClassTable Det)
			{
				_Entrer = Entrer;
				_Det = Det;
			}
			int _Int(string Champ) { return _Det[Champ] == null ? 0 : Convert.ToInt32(_Det[Champ]); }
			decimal _Dec(string Champ) { return _Det[Champ] == null ? 0 : Convert.ToDecimal(_Det[Champ]); }

			/// <summary>
			/// Quantité reçue (réception) ou commandée (commande).
			/// </summary>
			public int Qte
			{
				get { return _Int(_Entrer._ChampQte); }
				set { _Det[_Entrer._ChampQte] = value; }
			}
			public decimal PA { get { return _Dec("pa"); } set { _Det["pa"] = value; } }
			public decimal PCF { get { return _Dec("pcf"); } set { _Det["pcf"] = value; } }
			public int Qt_Ann { get { return _Int("qt_ann"); } set { _Det["qt_ann"] = value; } }
			public int Qt_CdeReal { get { return _Int("qt_cde"); } }
			public int Qt_Liv { get { return _Int("qt_liv"); } }
			/// <summary>
			/// Stock de l'article au chargement du détail.
			/// </summary>
			public int AStock { get; set; }
			/// <summary>
			/// Le prix moyen pondéré de l'article est recalculé à la clôture.
			/// </summary>
			public decimal APamp { get { return _Dec("pamp"); } set { _Det["pamp"] = value; } }

			public void SetPV(decimal Pv, decimal PvHT)
			{
				_Det["pv"] = Pv;
				_Det["pvht"] = PvHT;
			}
			public void SetPV2(decimal Pv, decimal PvHT)
			{
				_Det["pv2"] = Pv;
				_Det["pvht2"] = PvHT;
			}
			/// <summary>
			/// Prix dans la seconde monnaie de l'entête.
			/// </summary>
			public void AddPaMonnaies(long No_Monnaies, decimal PCF, decimal PA)
			{
				_Det["no_monnaies2"] = No_Monnaies;
				_Det["pcf2"] = PCF;
				_Det["pa2"] = PA;
			}
			/// <summary>
			/// Annule le reste à livrer : qt_ann = qt_cde - qt_liv.
			/// </summary>
			public void QteAnnule()
			{
				Qt_Ann = Math.Max(Qt_CdeReal - Qt_Liv, 0);
			}
		}

		/// <summary>
		/// Ligne d'un modèle dans une entête (un magasin).
		/// </summary>
		public class Ligne
		{
			internal readonly TClassTable _Lig;
			readonly MetierEntrer _Entrer;
			internal Ligne(MetierEntrer Entrer, TClassTable Lig)
			{
				_Entrer = Entrer;
				_Lig = Lig;
			}
			TClassTables _Dets { get { return _Lig.GetTables(_Entrer._D); } }
			public long No_CritMod { get { return Convert.ToInt64(_Lig["no_critmod"]); } }
			public long No_Magasin { get { return Convert.ToInt64(_Lig.Parent["no_magasin"]); } }
			/// <summary>
			/// La ligne est enregistrée (lue ou sauvegardée).
			/// </summary>
			public bool IsPrimaryKey { get { return !_Lig.IsCreation; } }
			public DateTime? DatePrev
			{
				get { return (DateTime?)_Lig["date_liv"]; }
				set { _Lig["date_liv"] = value; }
			}
			public Detail GetDetail(long No_LibTaille)
			{
				TClassTable d = _Dets.FirstOrDefault(x => !x.A_Supprimer && x["no_libtaille"] != null && Convert.ToInt64(x["no_libtaille"]) == No_LibTaille);
				return d == null ? null : new Detail(_Entrer, d);
			}
			/// <summary>
			/// Nouveau détail avec sa quantité et ses prix (une valeur null n'est pas posée).
			/// </summary>
			public Detail AddDetail(ContexteMetier ContexteMetier, long? No_Article, long? No_LibTaille, int? Qte, decimal? PCF, decimal? PA, decimal? PAMP)
			{
				Detail det = AddDetail(ContexteMetier, No_Article, No_LibTaille, PA);
				if (Qte != null) det.Qte = Qte.Value;
				if (PCF != null) det.PCF = PCF.Value;
				if (PAMP != null) det.APamp = PAMP.Value;
				return det;
			}
			/// <summary>
			/// Nouveau détail, par article ou par taille (l'article du magasin est créé au besoin).
			/// </summary>
			public Detail AddDetail(ContexteMetier ContexteMetier, long? No_Article, long? No_LibTaille = null, decimal? PA = null)
			{
				long critmod = No_CritMod, libtaille = No_LibTaille ?? 0, magasin = No_Magasin;
				if (No_Article != null)
					Articles.Lire(ContexteMetier, No_Article.Value, out critmod, out libtaille, out magasin);
				TClassTable d = _Dets.AddNewClassTable();
				d.SetMagicField("no_article", _Entrer._Articles.Get(ContexteMetier, critmod, libtaille, No_Magasin));
				d["no_libtaille"] = libtaille;
				d[_Entrer._ChampQte] = 0;
				if (!_Entrer._Commande) d["t_flag_type"] = _Lig.Parent["flag_type"] ?? 0;
				if (PA != null) d["pa"] = PA.Value;
				Detail det = new Detail(_Entrer, d);
				det.AStock = ContexteMetier.SqlQueryScalar<int>("SELECT COALESCE(stock, 0) FROM article WHERE no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", critmod, libtaille, No_Magasin);
				return det;
			}
		}

		readonly bool _Commande;
		internal string _E, _L, _D, _ChampQte;
		/// <summary>
		/// Modèle dont le bon reprend le critère, quand il en a un.
		/// </summary>
		public MetierModele MetierModele { get; set; }
		internal Articles _Articles;
		readonly List<TClassTable> _AMettreEnStock = new List<TClassTable>();

		MetierEntrer(bool Commande) : base(false)
		{
			_Commande = Commande;
			_E = Commande ? "entcde" : "entmvt";
			_L = Commande ? "ligcde" : "ligmvt";
			_D = Commande ? "detcde" : "detmvt";
			_ChampQte = Commande ? "qt_cde" : "qt_liv";
			EvApresSauvegardeAvantCommit += (s, e) =>
			{
				Instructions stocks = new Instructions();
				foreach (TClassTable det in _AMettreEnStock)
				{
					int qte = Convert.ToInt32(det[_ChampQte]);
					stocks.Add(Articles.MajStock(_Articles.Numero(det.GetMagicField("no_article")), qte));
					if (det["no_detcde"] != null)
						stocks.Add(new InstructionUpdate("detcde", new Field[] { new UField("qt_liv", qte, "+") }, Convert.ToString(det["no_detcde"])));
				}
				if (stocks.Count > 0)
					e.ContexteMetier.SendToReplicateur(stocks, RepPriorities, JobTypes);
				_AMettreEnStock.Clear();
			};
		}

		class Ref_Ent : TRefTable
		{
			public Ref_Ent(string E, string L, string D) : base(E)
			{
				EvAddNewClassTable += (s, e) => new TClassTables(e.ClassTable, new Ref_Lig(L, D));
			}
		}
		class Ref_Lig : TRefTable
		{
			public Ref_Lig(string L, string D) : base(L)
			{
				EvAddNewClassTable += (s, e) => new TClassTables(e.ClassTable, new TRefTable(D));
			}
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Articles = new Articles(ContexteCMetier);
			return new TClassTable[] { _Articles.Table, new TClassTables(new Ref_Ent(_E, _L, _D), ContexteCMetier) };
		}

		TClassTables _Entetes { get { return (TClassTables)ClassTables[1]; } }
		IEnumerable<TClassTable> _Lignes { get { return _Entetes.SelectMany(e => e.GetTables(_L)); } }

		public static MetierEntrer CreateReception(ContexteMetier ContexteMetier)
		{
			return new MetierEntrer(false);
		}
		public static MetierEntrer CreateCommand(ContexteMetier ContexteMetier)
		{
			return new MetierEntrer(true);
		}
		/// <summary>
		/// Commande et ses autres entêtes du même numéro (entmulti).
		/// </summary>
		public static MetierEntrer LoadCommand(ContexteMetier ContexteMetier, long No_EntCde)
		{
			MetierEntrer m = new MetierEntrer(true);
			m._Charger(ContexteMetier, string.Format("entcde.entmulti = (SELECT entmulti FROM entcde WHERE no_entcde = {0})", No_EntCde));
			return m;
		}
		public static MetierEntrer LoadReception(ContexteMetier ContexteMetier, long No_EntMvt)
		{
			MetierEntrer m = new MetierEntrer(false);
			m._Charger(ContexteMetier, string.Format("entmvt.entmulti = (SELECT entmulti FROM entmvt WHERE no_entmvt = {0})", No_EntMvt));
			return m;
		}
		void _Charger(ContexteMetier ContexteMetier, string Where)
		{
			_Entetes.Read(ContexteMetier, new ChampWhere(_E, Where));
			foreach (TClassTable ent in _Entetes)
			{
				TClassTables lignes = new TClassTables(ent, new Ref_Lig(_L, _D));
				lignes.Read(ContexteMetier, new ChampWhere(_L, "", _L + ".code_ligne", ""));
				foreach (TClassTable lig in lignes)
				{
					new TClassTables(lig, new TRefTable(_D)).Read(ContexteMetier, new ChampWhere(_D, ""));
					// Taille d'un détail sans colonne no_libtaille (detcde) : celle de son article
					foreach (TClassTable d in lig.GetTables(_D).Where(x => x["no_libtaille"] == null && x["no_article"] != null))
					{
						Articles.Lire(ContexteMetier, Convert.ToInt64(d["no_article"]), out long critmod, out long libtaille, out long magasin);
						d["no_libtaille"] = libtaille;
					}
				}
			}
		}

		#region Entêtes
		/// <summary>
		/// Entête du bon pour un magasin.
		/// </summary>
		public void AddEntete(long No_Magasin, long? No_EntCdeLien = null)
		{
			TClassTable ent = _Entetes.AddNewClassTable();
			ent["no_magasin"] = No_Magasin;
			ent["maj"] = (int)OpMaj.Aucune;
			ent["date_ent"] = DateTime.Today;
			if (No_EntCdeLien != null) ent["no_entcde"] = No_EntCdeLien.Value;
			TClassTable premiere = _Entetes[0];
			foreach (string c in new[] { "no_collection", "no_fournisseur", "flag_type", "date_ent", "libelle", "memo", "tag", "coef_pa", "frais", "no_double_monnaie" })
				if (premiere != ent && premiere[c] != null) ent[c] = premiere[c];
		}
		public List<long> GetNoEntetes()
		{
			return _Entetes.Where(e => e[_E == "entcde" ? "no_entcde" : "no_entmvt"] != null).Select(e => Convert.ToInt64(e["no_" + _E])).ToList();
		}
		public long? GetOneNoEntete()
		{
			TClassTable e = _Entetes.FirstOrDefault(x => x["no_" + _E] != null);
			return e == null ? (long?)null : Convert.ToInt64(e["no_" + _E]);
		}
		void _SetAll(string Champ, object Valeur)
		{
			foreach (TClassTable e in _Entetes) e[Champ] = Valeur;
		}
		object _GetAll(string Champ)
		{
			return _Entetes.Count == 0 ? null : _Entetes[0][Champ];
		}
		public void SetAllFlagType(TypeMvt TypeMvt)
		{
			_SetAll("flag_type", (int)TypeMvt);
			foreach (TClassTable d in _Lignes.SelectMany(l => l.GetTables(_D))) d["t_flag_type"] = (int)TypeMvt;
		}
		public void SetAllFlagType(TypeCde TypeCde) { _SetAll("flag_type", (int)TypeCde); }
		public void SetAllNoFournisseur(long? No_Fournisseur) { _SetAll("no_fournisseur", No_Fournisseur); }
		public void SetAllCoefPa(decimal Coef) { _SetAll("coef_pa", Coef); }
		public void SetAllDateEnt(DateTime Date) { _SetAll("date_ent", Date.Date); }
		public void SetAllLibelle(string Libelle) { _SetAll("libelle", Libelle ?? ""); }
		public void SetAllNoCollection(long No_Collection) { _SetAll("no_collection", No_Collection); }
		public void SetAllMemo(string Memo) { _SetAll("memo", Memo ?? ""); }
		public void SetAllTag(string Tag) { _SetAll("tag", Tag ?? ""); }
		public void SetAllFrais(decimal Frais) { _SetAll("frais", Frais); }
		public string GetAllLibelle() { return (string)_GetAll("libelle") ?? ""; }
		public OpMaj GetAllFlagMaj() { return (OpMaj)Convert.ToInt32(_GetAll("maj") ?? 0); }
		public TypeCde GetAllCdeFlagType() { return (TypeCde)Convert.ToInt32(_GetAll("flag_type") ?? 0); }
		/// <summary>
		/// Les prix sont aussi tenus dans la monnaie de la parité.
		/// </summary>
		public void SetDoubleMonnaie(ContexteMetier ContexteMetier, MetierMonnaiesParites Parite)
		{
			_SetAll("no_double_monnaie", Parite?.GetPariteNoMonnaies());
		}
		/// <summary>
		/// Rattache le bon à la commande de ce tag (une commande : sa suite, no_entcde_lien ; une
		/// réception : sa commande, no_entcde) ; faux si elle n'existe pas.
		/// </summary>
		public bool SetNoEntcdeLien(ContexteMetier ContexteMetier, string Tag)
		{
			if (string.IsNullOrEmpty(Tag)) return false;
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_entcde FROM entcde WHERE tag = {0} ORDER BY no_entcde LIMIT 1", Tag);
			if (no == null) return false;
			_SetAll(_Commande ? "no_entcde_lien" : "no_entcde", no.Value);
			return true;
		}
		#endregion

		#region Lignes
		/// <summary>
		/// Ligne du modèle dans chaque entête (celles déjà présentes sont reprises).
		/// </summary>
		public List<Ligne> AddLigne(ContexteMetier ContexteMetier, long? No_Magasin, long No_CritMod, DateTime? DatePrev = null, bool Reprendre = true)
		{
			List<Ligne> res = new List<Ligne>();
			foreach (TClassTable ent in _Entetes)
			{
				if (No_Magasin != null && Convert.ToInt64(ent["no_magasin"]) != No_Magasin.Value) continue;
				TClassTables lignes = ent.GetTables(_L);
				TClassTable lig = Reprendre ? lignes.FirstOrDefault(l => !l.A_Supprimer && Convert.ToInt64(l["no_critmod"]) == No_CritMod) : null;
				if (lig == null)
				{
					lig = lignes.AddNewClassTable();
					lig["no_critmod"] = No_CritMod;
					lig["code_ligne"] = lignes.Count;
					if (DatePrev != null) lig["date_liv"] = DatePrev.Value;
				}
				res.Add(new Ligne(this, lig));
			}
			return res;
		}
		public List<Ligne> GetAddLignes(ContexteMetier ContexteMetier, long No_CritMod, long No_Magasin)
		{
			return _Lignes.Where(l => l.IsCreation && Convert.ToInt64(l["no_critmod"]) == No_CritMod && Convert.ToInt64(l.Parent["no_magasin"]) == No_Magasin).Select(l => new Ligne(this, l)).ToList();
		}
		public Ligne LoadLigneCodeligne(ContexteMetier ContexteMetier, long No_Ligne)
		{
			TClassTable l = _Lignes.FirstOrDefault(x => x["no_" + _L] != null && Convert.ToInt64(x["no_" + _L]) == No_Ligne);
			return l == null ? null : new Ligne(this, l);
		}
		public Ligne LoadLigneCodeligneSimple(ContexteMetier ContexteMetier, long Code_Ligne)
		{
			TClassTable l = _Lignes.FirstOrDefault(x => x["code_ligne"] != null && Convert.ToInt64(x["code_ligne"]) == Code_Ligne);
			return l == null ? null : new Ligne(this, l);
		}
		/// <summary>
		/// La ligne du modèle (et de la date prévue) si elle est unique ; Nb dit combien il y en a.
		/// </summary>
		public Ligne LoadOneLigneCritmod(ContexteMetier ContexteMetier, long No_CritMod, out int Nb, DateTime? DatePrev = null)
		{
			List<TClassTable> l = _Lignes.Where(x => Convert.ToInt64(x["no_critmod"]) == No_CritMod && (DatePrev == null || Equals(x["date_liv"], DatePrev.Value.Date))).ToList();
			Nb = l.Count;
			return Nb == 1 ? new Ligne(this, l[0]) : null;
		}
		#endregion

		/// <summary>
		/// Valide et sauvegarde le bon (maj = 2). Une réception entre ses quantités dans le stock
		/// des articles et les reporte sur les détails de commande rattachés (qt_liv) ; une commande
		/// est passée.
		/// </summary>
		public void Cloture(ContexteMetier ContexteMetier, bool Reload = false, bool Differee = false)
		{
			foreach (TClassTable ent in _Entetes)
			{
				if (Convert.ToInt32(ent["maj"] ?? 0) == (int)OpMaj.Totale) continue;
				ent["maj"] = (int)OpMaj.Totale;
				if (_Commande) continue;
				foreach (TClassTable lig in ent.GetTables(_L))
					foreach (TClassTable d in lig.GetTables(_D).Where(x => !x.A_Supprimer && x[_ChampQte] != null && Convert.ToInt32(x[_ChampQte]) != 0))
					{
						// Le détail de la commande rattachée qui reçoit la quantité (même modèle et taille)
						if (ent["no_entcde"] != null && d["no_detcde"] == null)
							d["no_detcde"] = ContexteMetier.SqlQueryScalar<long?>("SELECT d.no_detcde FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) JOIN article AS a ON (a.no_article = d.no_article) WHERE l.no_entcde = {0} AND a.no_critmod = {1} AND a.no_libtaille = {2} ORDER BY d.no_detcde LIMIT 1", ent["no_entcde"], lig["no_critmod"], d["no_libtaille"]);
						_AMettreEnStock.Add(d);
					}
			}
			Sauvegarde(ContexteMetier, Reload);
		}

		public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
		{
			if (_Entetes.Any(e => e.IsCreation && e["code_ent"] == null))
			{
				long code = Articles.NouveauCode(ContexteMetier, _E);
				foreach (TClassTable e in _Entetes.Where(x => x["code_ent"] == null))
				{
					e["code_ent"] = code;
					e["entmulti"] = code;
				}
			}
			base.Sauvegarde(ContexteMetier, Reload);
		}

		/// <summary>
		/// Correction de stock sur les ventes (TypeMvt.AV) : les articles du magasin vendus dans la
		/// période et restés en stock négatif sont remis à zéro par une réception clôturée datée de
		/// la fin de période.
		/// </summary>
		public static void AjustementSurVente(ContexteReplicateur ContexteReplicateur, long No_Magasin, DateTime DateDebut, DateTime DateFin)
		{
			List<KeyValuePair<long, int>> negatifs = new List<KeyValuePair<long, int>>();
			ContexteReplicateur.SqlForEach("SELECT a.no_article, a.stock FROM article AS a WHERE a.no_magasin = {0} AND a.stock < 0 AND a.no_article IN "
				+ "(SELECT d.no_article FROM detvte AS d JOIN ligvte AS l USING(no_ligvte) JOIN entvte AS e USING(no_entvte) WHERE e.no_magasin = {0} AND e.date_vte BETWEEN {1} AND {2}) ORDER BY a.no_critmod, a.no_libtaille",
				d => negatifs.Add(new KeyValuePair<long, int>(Convert.ToInt64(d.GetValue(0)), Convert.ToInt32(d.GetValue(1)))), No_Magasin, DateDebut.Date, DateFin.Date);
			if (negatifs.Count == 0) return;
			MetierEntrer m = CreateReception(ContexteReplicateur);
			m.AddEntete(No_Magasin);
			m.SetAllFlagType(TypeMvt.AV);
			m.SetAllDateEnt(DateFin);
			m.SetAllLibelle(LoadResources.LoadPack.StringFormat("Correction de stock sur les ventes du {0:d} au {1:d}", DateDebut, DateFin));
			foreach (KeyValuePair<long, int> a in negatifs)
			{
				Articles.Lire(ContexteReplicateur, a.Key, out long critmod, out long libtaille, out long magasin);
				Ligne lig = m.AddLigne(ContexteReplicateur, No_Magasin, critmod)[0];
				lig.AddDetail(ContexteReplicateur, a.Key, null).Qte = -a.Value;
			}
			m.Cloture(ContexteReplicateur);
		}
	}
}
