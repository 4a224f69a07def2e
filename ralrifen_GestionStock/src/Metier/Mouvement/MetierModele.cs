/*
 * Loads and edits a model row from modele, its criterion rows from critmod and, under each
 * criterion, its article rows. Construction handlers attach the child collections and set defaults
 * on new rows; every loader goes through _Charger, which reads the model with or without its
 * criteria. CritMod wrappers are cached per row, so a criterion keeps one MagicCritMod for the
 * life of the object. ResoudreNiveaux turns level libellés into numbers, inserting missing level
 * rows through the replicator at once. ListCheckData checks that the model code is set and not
 * held by another active model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalvaFen;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Modèle (table modele) et ses critères (critmod : niveaux, collection, saison) avec leurs
	/// articles par taille et magasin (article) et leurs prix.
	/// </summary>
	public partial class MetierModele : CMetier
	{
		TClassTable _Modele;
		/// <summary>
		/// critmod collection of _Modele; _Charger switches it between Read and ReadWrite.
		/// </summary>
		TClassTables _CritMods;
		/// <summary>
		/// Set by ForceNonModification; it turns off the duplicate-code check in ListCheckData.
		/// </summary>
		bool _NonModification;

		/// <summary>
		/// Critère d'un modèle (ligne de critmod).
		/// </summary>
		public class CritMod : MetierData
		{
			/// <summary>
			/// Identifiant du critère dans l'objet, y compris avant son enregistrement.
			/// </summary>
			public class Magique
			{
				public uint Magic;
			}
			/// <summary>
			/// Shared by every CritMod; Interlocked.Increment gives each new instance a distinct
			/// number, even across threads, the first being 1.
			/// </summary>
			static int _Compteur;
			public readonly Magique MagicCritMod = new Magique { Magic = (uint)Interlocked.Increment(ref _Compteur) };

			public CritMod(TClassTable CritMod) : base(CritMod) { }

			TClassTable _T { get { return ParentClassTable; } }
			public long? No_CritMod { get { return (long?)_T["no_critmod"]; } }
			public string Niveau1 { get { return _Niveau(1); } }
			public string Niveau2 { get { return _Niveau(2); } }
			public string Niveau3 { get { return _Niveau(3); } }
			public string Niveau4 { get { return _Niveau(4); } }
			/// <summary>
			/// The #niveauN fields hold the libellés set by SetNiveau, read back trimmed, with null
			/// giving an empty string.
			/// </summary>
			string _Niveau(int N) { return ((string)_T["#niveau" + N] ?? "").Trim(); }
			public string Zonage { get { return ((string)_T["zonage"] ?? "").Trim(); } }
			public bool Pm
			{
				// A null pm reads as false.
				get { return (bool)(_T["pm"] ?? false); }
				set { _T["pm"] = value; }
			}
			public int? CodeRef
			{
				get { return (int?)_T["coderef"]; }
				set { _T["coderef"] = value; }
			}

			/// <summary>
			/// Niveau N du critère : un numéro existant, ou un libellé (cherché ou créé à la sauvegarde).
			/// </summary>
			public void SetNiveau(int N, long? No_Niveau, string Libelle)
			{
				// Both values are kept: ResoudreNiveaux looks up the libellé only while the number
				// is null.
				_T["no_niveau" + N] = No_Niveau;
				_T["#niveau" + N] = Libelle ?? "";
			}
			/// <summary>
			/// Numéros des niveaux donnés par leur seul libellé : le niveau de ce libellé, créé s'il manque.
			/// </summary>
			internal void ResoudreNiveaux(ContexteMetier ContexteMetier)
			{
				for (int n = 1; n <= 4; n++)
				{
					string libelle = (string)_T["#niveau" + n];
					// A level that already has a number, or has no libellé, is left as it is.
					if (_T["no_niveau" + n] != null || string.IsNullOrEmpty(libelle)) continue;
					string table = "niveau" + n;
					// Takes the first row of that libellé, whatever its quarantaine.
					long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_" + table + " FROM " + table + " WHERE libelle = {0} LIMIT 1", libelle);
					if (no == null)
					{
						// The magic field tags the inserted row so its internal number can be
						// picked out of the replicator's returns.
						MagicField magic = new MagicField("no_" + table);
						NoReturns nr = ContexteMetier.SendToReplicateur(new InsInsertMagic(table, magic, new Field("libelle", libelle)));
						// The insert is sent now, not with the criterion's save, so the level
						// number is known before the criterion row is written.
						no = Convert.ToInt64(nr.ListReturn.First(r => r.Magic == magic.MagicNumber.Magic).No_Interne);
					}
					_T["no_niveau" + n] = no;
				}
			}
			public void SetLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
			public void SetTag(string Tag) { _T["tag"] = Tag ?? ""; }
			public void SetZonage(string Zonage) { _T["zonage"] = Zonage ?? ""; }
			/// <summary>
			/// Writes the same pm field as the Pm property.
			/// </summary>
			public void SetPrixDif(bool PrixDif) { _T["pm"] = PrixDif; }
			public void SetVrac(bool Vrac) { _T["vrac"] = Vrac; }
			public void SetCollection(long No_Collection, string Libelle = null) { _T["no_collection"] = No_Collection; }
			public void SetSaison(long No_Saison, string Libelle = null) { _T["no_saison"] = No_Saison; }
			public void SetNoColisGrille(long? No_ColisGrille) { _T["no_colisgrille"] = No_ColisGrille; }
			public void SetNoSequencePhoto(long? No_SequencePhoto) { _T["no_sequencephoto"] = No_SequencePhoto; }

			/// <summary>
			/// Article de la taille dans le magasin (créé s'il n'existe pas ; sans magasin : le premier de la taille).
			/// </summary>
			public TClassTable GetArticle(long No_LibTaille, long? No_Magasin = null)
			{
				TClassTables articles = _T.GetTables("article");
				// A null no_libtaille or no_magasin compares as 0; with no magasin given, any
				// magasin of that size matches. Rows flagged A_Supprimer are not skipped here.
				TClassTable a = articles.FirstOrDefault(t => Convert.ToInt64(t["no_libtaille"] ?? 0L) == No_LibTaille
					&& (No_Magasin == null || Convert.ToInt64(t["no_magasin"] ?? 0L) == No_Magasin.Value));
				if (a == null)
				{
					a = articles.AddNewClassTable();
					a["no_libtaille"] = No_LibTaille;
					// A created article keeps a null no_magasin when none is given.
					a["no_magasin"] = No_Magasin;
				}
				return a;
			}
			/// <summary>
			/// Article de la taille dans un magasin, avec ses prix.
			/// </summary>
			public TClassTable AddArticle(ContexteMetier ContexteMetier, long No_Magasin, long No_LibTaille, decimal PCF, decimal PA, decimal PV, decimal PVHT)
			{
				// An existing article of that size and magasin is reused, and its four prices are
				// overwritten.
				TClassTable a = GetArticle(No_LibTaille, No_Magasin);
				a["pcf"] = PCF;
				a["pa"] = PA;
				a["pv"] = PV;
				a["pvht"] = PVHT;
				return a;
			}
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Modele = new TClassTable(Parent, new Ref_Modele(), ContexteCMetier);
			// Reads back the critmod collection that Ref_Modele's construction handler attaches to
			// the model row.
			_CritMods = _Modele.GetTables("critmod");
			return new[] { _Modele };
		}
		class Ref_Modele : TRefTable
		{
			public Ref_Modele() : base("modele")
			{
				EvConstruction += (sender, e) =>
				{
					new TClassTables(e.Parent, new Ref_CritMod());
					// Only a new model gets quarantaine 0; loaded models keep theirs.
					if (e.Parent.IsCreation)
						e.Parent["quarantaine"] = 0;
				};
			}
		}
		class Ref_CritMod : TRefTable
		{
			public Ref_CritMod() : base("critmod")
			{
				// Every criterion row, loaded or new, gets its own article collection.
				EvConstruction += (sender, e) => new TClassTables(e.Parent, new Ref_Article());
				EvAddNewClassTable += (sender, e) =>
				{
					// Criteria added in memory start with pm and vrac false and quarantaine 0.
					e.ClassTable["pm"] = false;
					e.ClassTable["vrac"] = false;
					e.ClassTable["quarantaine"] = 0;
				};
			}
		}
		/// <summary>
		/// Articles d'un critère, par taille et magasin, avec leurs prix.
		/// </summary>
		public class Ref_Article : TRefTable
		{
			public Ref_Article() : base("article") { }
		}

		#region Chargement
		static MetierModele _Charger(ContexteMetier ContexteMetier, string Where, bool Criteres, string WhereCritMod = null)
		{
			MetierModele m = new MetierModele();
			// Without criteria the collection is Read only for the load and set back to ReadWrite
			// afterwards, so criteria added later can still be written.
			if (!Criteres)
				m._CritMods.TypeRW = TypeRW.Read;
			List<ChampWhere> w = new List<ChampWhere> { new ChampWhere("modele", Where) };
			// The critmod condition is false when criteria are not wanted; otherwise it is
			// WhereCritMod, or active criteria by default.
			w.Add(new ChampWhere("critmod", Criteres ? (WhereCritMod ?? "critmod.quarantaine = 0") : "false"));
			m.Load(ContexteMetier, w.ToArray());
			if (!Criteres)
				m._CritMods.TypeRW = TypeRW.ReadWrite;
			return m;
		}
		public static MetierModele LoadFromModele(ContexteMetier ContexteMetier, long No_Modele)
		{
			return _Charger(ContexteMetier, string.Format("modele.no_modele = {0}", No_Modele), true);
		}
		/// <summary>
		/// Modèle de ce code (AvecCriteres : avec ses critères).
		/// </summary>
		public static MetierModele LoadFromModele(ContexteMetier ContexteMetier, string Code_Modele, bool AvecCriteres, object Options)
		{
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_modele FROM modele WHERE code_modele = {0} AND quarantaine = 0", Code_Modele);
			// An unknown or quarantined code gives a fresh object that was never loaded.
			if (no == null) return new MetierModele();
			return _Charger(ContexteMetier, string.Format("modele.no_modele = {0}", no.Value), AvecCriteres);
		}
		/// <summary>
		/// Modèle seul, sans ses critères.
		/// </summary>
		public static MetierModele LoadFromModeleOnly(ContexteMetier ContexteMetier, long No_Modele, bool AvecArticles = false, object Options = null)
		{
			return _Charger(ContexteMetier, string.Format("modele.no_modele = {0}", No_Modele), false);
		}
		/// <summary>
		/// Modèle d'un critère, avec ce seul critère.
		/// </summary>
		public static MetierModele LoadFromCritMod(ContexteMetier ContexteMetier, long No_CritMod, object Options = null)
		{
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_modele FROM critmod WHERE no_critmod = {0}", No_CritMod);
			// A criterion number with no row gives a fresh, unloaded model; otherwise the model is
			// read with this one criterion.
			MetierModele m = no == null ? new MetierModele() : _Charger(ContexteMetier, string.Format("modele.no_modele = {0}", no.Value), true, string.Format("critmod.no_critmod = {0}", No_CritMod));
			// Options counts only when it is an IEnumerable of PluginMetier; anything else, null
			// included, adds no plugin.
			foreach (PluginMetier p in Options as IEnumerable<PluginMetier> ?? new PluginMetier[0])
			{
				// Each plugin is registered, and one that is also an IModule is wired after the
				// load, so it finds the model's tables already filled.
				m.PluginMetiers.Add(p);
				(p as IModule)?.Brancher(ContexteMetier, m);
			}
			return m;
		}
		/// <summary>
		/// Module (Options de LoadFromCritMod) qui ajoute ses tables à celles du modèle lu.
		/// </summary>
		public interface IModule
		{
			void Brancher(ContexteMetier ContexteMetier, MetierModele Modele);
		}
		/// <summary>
		/// Gives modules in this assembly direct access to the model row.
		/// </summary>
		internal TClassTable TableModele { get { return _Modele; } }
		public static MetierModele LoadFromCritMod(ContexteMetier ContexteMetier, string No_CritMod, object Options = null)
		{
			// Convert.ToInt64 throws on text that is not a number.
			return LoadFromCritMod(ContexteMetier, Convert.ToInt64(No_CritMod), Options);
		}
		#endregion

		#region Critères
		public List<CritMod> GetCritMods()
		{
			// Skips rows flagged A_Supprimer and returns the cached wrappers.
			return _CritMods.Where(t => !t.A_Supprimer).Select(_CritMod).ToList();
		}
		/// <summary>
		/// One CritMod per row, so repeated calls return the same object and the same MagicCritMod.
		/// </summary>
		readonly Dictionary<TClassTable, CritMod> _Cache = new Dictionary<TClassTable, CritMod>();
		CritMod _CritMod(TClassTable T)
		{
			if (!_Cache.TryGetValue(T, out CritMod c))
				_Cache[T] = c = new CritMod(T);
			return c;
		}
		/// <summary>
		/// Nouveau critère ; rend son numéro magique.
		/// </summary>
		public MagicNumber AddCritMod()
		{
			// The returned number lets GetCritMod find the new row before it has a no_critmod.
			return _CritMods.AddNewClassTable().MagicNumber;
		}
		public CritMod GetCritMod(MagicNumber MagicNumber)
		{
			TClassTable t = _CritMods[MagicNumber];
			return t == null ? null : _CritMod(t);
		}
		public CritMod GetCritMod(long No_CritMod)
		{
			// Unsaved rows have a null no_critmod that compares as 0, so asking for 0 returns the
			// first unsaved criterion; rows flagged A_Supprimer are included.
			TClassTable t = _CritMods.FirstOrDefault(c => Convert.ToInt64(c["no_critmod"] ?? 0L) == No_CritMod);
			return t == null ? null : _CritMod(t);
		}
		/// <summary>
		/// Le premier critère du modèle.
		/// </summary>
		public CritMod GetCritMod()
		{
			// Null when the model has no active criterion.
			return GetCritMods().FirstOrDefault();
		}
		/// <summary>
		/// Article de cette taille du premier critère (sans article : la taille seule, qui n'est pas écrite).
		/// </summary>
		public TClassTable GetTaille(long No_LibTaille)
		{
			// Searches only the non-deleted articles of the first active criterion.
			TClassTable a = GetCritMod()?.ParentClassTable.GetTables("article")?.FirstOrDefault(t => !t.A_Supprimer && Convert.ToInt64(t["no_libtaille"] ?? 0L) == No_LibTaille);
			if (a == null)
				(a = new TClassTable(new MetierModele.Ref_Article(), null))["no_libtaille"] = No_LibTaille;
			return a;
		}
		/// <summary>
		/// Codes-barres à ajouter aux tailles du modèle, du type donné.
		/// </summary>
		public MetierGencod AddGencod(ContexteMetier ContexteMetier, bool NotCodeMove, bool Verification, TTypeDeCode Type)
		{
			return new MetierGencod(ContexteMetier, Type);
		}
		#endregion

		/// <summary>
		/// Le modèle lu n'est pas réécrit : seuls ses critères le sont.
		/// </summary>
		public void ForceNonModification()
		{
			// Makes every model field read-only; with _NonModification set, ListCheckData skips
			// the duplicate-code query.
			_NonModification = true;
			_Modele.Comportement.ForceAll(TypeRW.Read);
		}

		public long? GetModeleNoModele() { return (long?)_Modele["no_modele"]; }
		public string GetModeleZonage() { return ((string)_Modele["zonage"] ?? "").Trim(); }
		/// <summary>
		/// Codes are stored in lower case, so ListCheckData checks the lowered code.
		/// </summary>
		public void SetModeleCode_Modele(string Code) { _Modele["code_modele"] = (Code ?? "").ToLower(); }
		public void SetModeleLibelle(string Libelle) { _Modele["libelle"] = Libelle ?? ""; }
		/// <summary>
		/// N picks the column: 2 writes no_categorie2.
		/// </summary>
		public void SetModeleCategorie(int N, long No_Categorie, string Libelle = null) { _Modele["no_categorie" + N] = No_Categorie; }
		public void SetModeleSous_Famille(long No_Sous_Famille) { _Modele["no_sous_famille"] = No_Sous_Famille; }
		public void SetModeleMarque(long No_Marque) { _Modele["no_marque"] = No_Marque; }
		public void SetModeleGrilleTaille(long No_GrilleTaille) { _Modele["no_grille_taille"] = No_GrilleTaille; }
		public void SetModeleGroupeTaxe(long No_GroupeTaxe) { _Modele["no_groupe_taxe"] = No_GroupeTaxe; }
		public void SetModeleEtiquette(long No_Etiquette) { _Modele["no_etiquette"] = No_Etiquette; }
		public void SetModeleEcoTaxe(decimal EcoTaxe) { _Modele["ecotaxe"] = EcoTaxe; }
		public void SetModeleCodeRef(int? CodeRef) { _Modele["coderef"] = CodeRef; }
		public void SetModeleZonage(string Zonage) { _Modele["zonage"] = Zonage ?? ""; }
		public void SetModeleCodeDouane(string Code) { _Modele["codedouane"] = Code ?? ""; }
		public void SetModelePays(long? No_Pays) { _Modele["no_pays"] = No_Pays; }
		public void SetModeleEncombrement(int Encombrement) { _Modele["encombrement"] = Encombrement; }
		/// <summary>
		/// Poids et dimensions gardés dans l'unité normalisée (ConvertionMetrique).
		/// </summary>
		public void SetModelePoids(int Poids, UnitePoid Unite) { _Modele["poids"] = ConvertionMetrique.NormalisationValeur(Poids, Unite); }
		public void SetModeleHauteur(int Hauteur, UniteMettre Unite) { _Modele["hauteur"] = ConvertionMetrique.NormalisationValeur(Hauteur, Unite); }
		public void SetModeleLargeur(int Largeur, UniteMettre Unite) { _Modele["largeur"] = ConvertionMetrique.NormalisationValeur(Largeur, Unite); }
		public void SetModeleLongueur(int Longueur, UniteMettre Unite) { _Modele["longueur"] = ConvertionMetrique.NormalisationValeur(Longueur, Unite); }

		[ErreurAttribut(@"1 : Le code du modèle n'est pas défini
		                  2 : Le code du modèle existe déjà")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> e = new List<int>();
			// A code made only of spaces counts as empty and gives error 1.
			string code = ((string)_Modele["code_modele"] ?? "").Trim();
			// The duplicate query runs only when code_modele was changed; code abc on model 12
			// gives error 2 when another active model, not 12, has code abc, and an unsaved model
			// is compared against number 0.
			if (code == "") e.Add(1);
			else if (!_NonModification && _Modele.IsGetModificationChamp("code_modele") &&
				ContexteMetier.SqlQueryScalar<object>("SELECT 1 FROM modele WHERE code_modele = {0} AND no_modele <> {1} AND quarantaine = 0", code, Convert.ToInt64(_Modele["no_modele"] ?? 0L)) != null)
				e.Add(2);
			return e;
		}
	}
}
