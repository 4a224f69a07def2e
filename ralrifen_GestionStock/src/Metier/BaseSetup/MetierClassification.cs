using System;
using System.Text.RegularExpressions;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Classification (rayon, famille, sous-famille) : une ligne de classification, rangée sous sa
	/// classification parente (no_parent), avec ses valeurs par défaut pour les modèles.
	/// </summary>
	public partial class MetierClassification : CMetier
	{
		TClassTable _T { get { return ClassTables[0]; } }

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("classification"), ContexteCMetier) };
		}

		/// <summary>
		/// Classification de ce code sous la parente (sans parente : au premier niveau) ; null si elle n'existe pas.
		/// </summary>
		public static MetierClassification LoadClassification(ContexteMetier ContexteMetier, string Code, long? No_Parent)
		{
			MetierClassification m = new MetierClassification();
			m.Load(ContexteMetier, new ChampWhere("classification", string.Format("classification.code = '{0}' AND classification.no_parent {1} AND classification.quarantaine = 0",
				(Code ?? "").Replace("'", "''"), No_Parent == null ? "IS NULL" : "= " + No_Parent.Value)));
			return m.IsCreation() ? null : m;
		}
		public static MetierClassification CreateClassification(ContexteMetier ContexteMetier, long? No_Parent = null)
		{
			MetierClassification m = new MetierClassification();
			m._T["no_parent"] = No_Parent;
			m._T["quarantaine"] = 0;
			return m;
		}
		/// <summary>
		/// Classification de référence (t_coderef) du code lu : le code est pris par ChaineRFS (expression
		/// régulière, son premier groupe) et créé s'il manque, avec le libellé tiré des classifications
		/// lues par ChaineLibelleRFS et mis en forme par ConstructionLibelle ({0} code, {1} libellé).
		/// </summary>
		public static string CreateClassification(ContexteMetier ContexteMetier, string ChaineRFS, string ChaineLibelleRFS, string Code, string Classifications, string ConstructionLibelle)
		{
			string code = _Extraire(ChaineRFS, Code ?? "").Trim();
			if (code == "" || ContexteMetier.SqlQueryScalar<long?>("SELECT no_classification FROM classification WHERE t_coderef = {0} AND quarantaine = 0", code) != null)
				return code;
			string libelle = _Extraire(ChaineLibelleRFS, Classifications ?? "");
			libelle = string.IsNullOrEmpty(ConstructionLibelle) ? (libelle == "" ? code : libelle) : string.Format(ConstructionLibelle, code, libelle);
			MetierClassification m = CreateClassification(ContexteMetier);
			m._T["t_coderef"] = code;
			m.SetClassificationCode(code);
			m.SetClassificationLibelle(ContexteMetier.ALaBonneTaille(libelle, "classification", "libelle"));
			m.Sauvegarde(ContexteMetier);
			return code;
		}
		static string _Extraire(string Chaine, string Valeur)
		{
			if (string.IsNullOrEmpty(Chaine)) return Valeur;
			Match r = Regex.Match(Valeur, Chaine);
			return !r.Success ? Valeur : r.Groups.Count > 1 ? r.Groups[1].Value : r.Value;
		}

		public long? GetClassificationNoClassification()
		{
			return _T["no_classification"] == null ? (long?)null : Convert.ToInt64(_T["no_classification"]);
		}
		public void SetClassificationCode(string Code) { _T["code"] = Code ?? ""; }
		public void SetClassificationLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
		public void SetClassificationNoGrilleTaille(long No_Grille_Taille) { _T["no_grille_taille"] = No_Grille_Taille; }
		public void SetClassificationNoSaison(long No_Saison) { _T["no_saison"] = No_Saison; }
		public void SetClassificationNoEtiquette(long No_Etiquette) { _T["no_etiquette"] = No_Etiquette; }
		public void SetClassificationNoGroupeTaxe(long No_Groupe_Taxe) { _T["no_groupe_taxe"] = No_Groupe_Taxe; }
	}
}
