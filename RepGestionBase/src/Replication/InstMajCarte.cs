using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Compteurs d'une carte de fidélité après une vente : les cumuls (articles, passages,
	/// ventes) s'ajoutent, les compteurs de la période sont posés, la date de passage est celle
	/// de la vente et la date de validité est repoussée si demandé.
	/// </summary>
	[Serializable]
	public class InstMajCarte : Instruction
	{
		[XmlAttribute]
		public string No_Carte;
		public int TotalArticle;
		public int TotalPassage;
		public decimal TotalVente;
		public int ModeBonus;
		public int CptBonus;
		public int N_Point;
		public int N_Passage;
		public int N_Article;
		public decimal Vente;
		public decimal MontantCadeaux;
		public DateTime? Date_Vte;
		public bool PointFlottant;
		public int NMoisPointFlottant;
		public bool ModifDateValidite;
		public int NBJour;
		public bool IsDateFix;
		public DateTime DateFix;
		public bool Reset;

		public InstMajCarte() : base("carte") { }
		public InstMajCarte(string No_Carte) : this()
		{
			this.No_Carte = No_Carte;
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			if (string.IsNullOrEmpty(No_Carte)) return;
			List<object> v = new List<object>();
			List<string> sets = new List<string>
			{
				"total_article = COALESCE(total_article, 0) + " + Contexte.Parametre(v, TotalArticle),
				"total_passage = COALESCE(total_passage, 0) + " + Contexte.Parametre(v, TotalPassage),
				"total_vente = COALESCE(total_vente, 0) + " + Contexte.Parametre(v, TotalVente),
				"cptbonus = " + Contexte.Parametre(v, CptBonus),
				"n_point = " + Contexte.Parametre(v, N_Point),
				"n_passage = " + Contexte.Parametre(v, N_Passage),
				"n_article = " + Contexte.Parametre(v, N_Article),
				"vente = " + Contexte.Parametre(v, Vente),
				"montant_cadeaux = " + Contexte.Parametre(v, MontantCadeaux),
			};
			if (Date_Vte != null)
				sets.Add("date_passage = " + Contexte.Parametre(v, Date_Vte.Value));
			// Validité : date fixe, ou la date de la vente (la date de validité si pas de remise à
			// zéro) plus le nombre de jours
			if (ModifDateValidite)
			{
				if (IsDateFix)
					sets.Add("date_validite = " + Contexte.Parametre(v, DateFix));
				else if (Reset || Date_Vte == null)
					sets.Add(string.Format("date_validite = {0}::date + {1}", Contexte.Parametre(v, (Date_Vte ?? DateTime.Today).Date), Contexte.Parametre(v, NBJour)));
				else
					sets.Add(string.Format("date_validite = GREATEST(COALESCE(date_validite, {0}::date), {0}::date) + {1}", Contexte.Parametre(v, Date_Vte.Value.Date), Contexte.Parametre(v, NBJour)));
			}
			string where = "no_carte = " + Contexte.Parametre(v, Convert.ToInt64(No_Carte));
			ControleLignes(Contexte.Executer(string.Format("UPDATE carte SET {0} WHERE {1}", string.Join(", ", sets), where), v));
		}
	}
}
