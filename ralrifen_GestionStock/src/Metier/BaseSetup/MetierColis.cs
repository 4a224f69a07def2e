using System;
using System.Linq;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Grille de colis (colisgrille) : ses tailles de colis (colistaille), chacune par pièce, ordre,
	/// code taille et liste de tailles.
	/// </summary>
	public class MetierColis : CMetier
	{
		TClassTable _T { get { return ClassTables[0]; } }
		TClassTables _Tailles;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			TClassTable t = new TClassTable(Parent, new TRefTable("colisgrille"), ContexteCMetier);
			_Tailles = new TClassTables(t, new TRefTable("colistaille"));
			return new[] { t };
		}

		/// <summary>
		/// Grille de ce libellé, ou une nouvelle.
		/// </summary>
		public static MetierColis LoadFromColisGrilleLibelle(ContexteMetier ContexteMetier, string Libelle)
		{
			MetierColis m = new MetierColis();
			m.Load(ContexteMetier, new ChampWhere("colisgrille", string.Format("colisgrille.libelle = '{0}' AND colisgrille.quarantaine = 0", (Libelle ?? "").Replace("'", "''"))));
			return m;
		}
		/// <summary>
		/// Clé d'une taille de colis : ordre, code taille et liste des tailles.
		/// </summary>
		public static string CleTaille(int? Ordre, string CodeTaille, string ListeTailles)
		{
			return string.Format("{0}-{1}-{2}", Ordre, CodeTaille, ListeTailles);
		}

		public long? GetColisGrilleNoColisGrille()
		{
			return _T["no_colisgrille"] == null ? (long?)null : Convert.ToInt64(_T["no_colisgrille"]);
		}
		public void SetColisGrilleLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
		/// <summary>
		/// Taille de colis (celle de même clé est reprise) et son nombre de pièces.
		/// </summary>
		public void AddColisTaille(int Piece, int? Ordre, string CodeTaille, string ListeTailles)
		{
			string cle = CleTaille(Ordre, CodeTaille, ListeTailles);
			TClassTable t = _Tailles.FirstOrDefault(l => !l.A_Supprimer && CleTaille((int?)l["ordre"], (string)l["code_taille"], (string)l["listaille"]) == cle) ?? _Tailles.AddNewClassTable();
			t["ordre"] = Ordre;
			t["code_taille"] = CodeTaille ?? "";
			t["listaille"] = ListeTailles ?? "";
			t["piece"] = Piece;
		}
	}
}
