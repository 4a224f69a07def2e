using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepMetier;
using TemplateObjet.ParamsControl.TypeParametre;

namespace ralrifen_GestionStock.Metier.Referentiel
{
	/// <summary>
	/// Plan de soldes ou de promotion (soldeentete) : sa période, ses magasins (soldemagasin) et les
	/// prix soldés des articles par démarque (soldeprix : prix PVS ou pourcentage P).
	/// </summary>
	public class MetierSolde : CMetier
	{
		TClassTable _T { get { return ClassTables[0]; } }
		TClassTables _Magasins, _Prix;
		readonly HashSet<long> _Articles = new HashSet<long>();

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			TClassTable t = new TClassTable(Parent, new TRefTable("soldeentete"), ContexteCMetier);
			_Magasins = new TClassTables(t, new TRefTable("soldemagasin"));
			_Prix = new TClassTables(t, new TRefTable("soldeprix"));
			return new[] { t };
		}

		public static MetierSolde CreateSolde(ContexteMetier ContexteMetier)
		{
			MetierSolde m = new MetierSolde();
			m._T["quarantaine"] = 0;
			return m;
		}
		/// <summary>
		/// Plan de ces dates, options et code (nouveau s'il n'existe pas : IsCreation).
		/// </summary>
		public static MetierSolde LoadFromSoldeEntete(ContexteMetier ContexteMetier, DateTime DateDebut, DateTime DateFin, bool Promotion, bool Magasin, bool Internet, string Code)
		{
			MetierSolde m = new MetierSolde();
			m.Load(ContexteMetier, new ChampWhere("soldeentete", string.Format("soldeentete.date_debut = '{0:yyyy-MM-dd}' AND soldeentete.date_fin = '{1:yyyy-MM-dd}' AND soldeentete.promotion = {2} AND soldeentete.magasin = {3} AND soldeentete.internet = {4} AND soldeentete.code = '{5}' AND soldeentete.quarantaine = 0",
				DateDebut, DateFin, Promotion, Magasin, Internet, (Code ?? "").Replace("'", "''"))));
			return m;
		}

		public void SetEnteteSoldeDateDebut(DateTime Date) { _T["date_debut"] = Date.Date; }
		public void SetEnteteSoldeDateFin(DateTime Date) { _T["date_fin"] = Date.Date; }
		public void SetSoldeEnteteNDemarque(int NDemarque) { _T["ndemarque"] = NDemarque; }
		public void SetSoldeEntetePromotion(bool Promotion) { _T["promotion"] = Promotion; }
		public void SetSoldeEnteteInternet(bool Internet) { _T["internet"] = Internet; }
		public void SetSoldeEnteteMagasin(bool Magasin) { _T["magasin"] = Magasin; }
		public void SetSoldeEnteteCode(string Code) { _T["code"] = Code ?? ""; }
		public void SetSoldeEnteteLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
		public string GetSoldeEnteteLibelle() { return (string)_T["libelle"] ?? ""; }
		public void SetSoldeEnteteTypeArrondi(Arrondi Arrondi) { _T["arrondi"] = Arrondi?.ToXml() ?? ""; }

		TClassTable _Magasin(long No_Magasin)
		{
			return _Magasins.FirstOrDefault(m => !m.A_Supprimer && Convert.ToInt64(m["no_magasin"]) == No_Magasin);
		}
		public void RemouveAllMagaisin() { _Magasins.RemoveAll(); }
		public void AddMagasin(long No_Magasin)
		{
			if (_Magasin(No_Magasin) == null)
				_Magasins.AddNewClassTable()["no_magasin"] = No_Magasin;
		}
		/// <summary>
		/// Le magasin du plan est coché ou non ; un magasin absent du plan est une erreur.
		/// </summary>
		public void SetMagasinCheck(long No_Magasin, bool Check)
		{
			TClassTable m = _Magasin(No_Magasin) ?? throw new ArgumentException(No_Magasin.ToString());
			m["actif"] = Check;
		}

		/// <summary>
		/// Articles du critère, seuls à pouvoir recevoir un prix ensuite.
		/// </summary>
		public void LoadCritMod(ContexteMetier ContexteMetier, long No_CritMod)
		{
			_Articles.UnionWith(ContexteMetier.SqlList<long>("SELECT no_article FROM article WHERE no_critmod = {0}", No_CritMod));
		}
		TClassTable _PrixArticle(long No_Article, int Demarque)
		{
			if (!_Articles.Contains(No_Article)) throw new ArgumentException(No_Article.ToString());
			TClassTable p = _Prix.FirstOrDefault(l => !l.A_Supprimer && Convert.ToInt64(l["no_article"]) == No_Article && Convert.ToInt32(l["demarque"]) == Demarque);
			if (p == null)
			{
				p = _Prix.AddNewClassTable();
				p["no_article"] = No_Article;
				p["demarque"] = Demarque;
			}
			return p;
		}
		/// <summary>
		/// Prix soldé de l'article à la démarque.
		/// </summary>
		public void SetSoldePrixPVSX(long No_Article, int Demarque, decimal PVS, bool Arrondir)
		{
			_PrixArticle(No_Article, Demarque)["pvs"] = PVS;
		}
		/// <summary>
		/// Pourcentage de démarque de l'article.
		/// </summary>
		public void SetSoldePrixPX(long No_Article, int Demarque, decimal P, bool Arrondir)
		{
			_PrixArticle(No_Article, Demarque)["p"] = P;
		}
	}
}
