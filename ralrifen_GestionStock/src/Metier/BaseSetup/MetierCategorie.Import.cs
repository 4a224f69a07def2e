using System;
using System.Text.RegularExpressions;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Catégorie 1 à 4 (categorieN) par son libellé.
	/// </summary>
	public partial class MetierCategorie : CMetier
	{
		readonly string _Table;
		TClassTable _T { get { return ClassTables[0]; } }

		MetierCategorie(byte Categorie) : base(false)
		{
			_Table = "categorie" + Categorie;
			NewMetier();
		}
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable(_Table), ContexteCMetier) };
		}

		/// <summary>
		/// Catégorie de ce libellé, ou une nouvelle.
		/// </summary>
		public static MetierCategorie LoadFromCategorieLabel(ContexteMetier ContexteMetier, byte Categorie, string Libelle)
		{
			MetierCategorie m = new MetierCategorie(Categorie);
			m.Load(ContexteMetier, new ChampWhere(m._Table, string.Format("{0}.libelle = '{1}'", m._Table, (Libelle ?? "").Replace("'", "''"))));
			return m;
		}
		public void SetCategorieLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }

		/// <summary>
		/// Libellé construit du code lu : Extraction (expression régulière) en prend les groupes,
		/// Construction ({0} code, {1}… groupes) les met en forme ; null sans construction.
		/// </summary>
		public static string AutoLibelle(ContexteMetier ContexteMetier, string Construction, string Code, string Extraction)
		{
			if (string.IsNullOrEmpty(Construction)) return null;
			Match r = string.IsNullOrEmpty(Extraction) ? null : Regex.Match(Code ?? "", Extraction);
			object[] valeurs = new object[r == null || !r.Success ? 1 : r.Groups.Count];
			valeurs[0] = Code;
			for (int i = 1; i < valeurs.Length; i++) valeurs[i] = r.Groups[i].Value;
			return string.Format(Construction, valeurs);
		}
	}
}
