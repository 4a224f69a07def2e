using System;
using System.Collections.Generic;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Mise à jour du stock par une ligne de vente : le stock de l'article baisse de la quantité
	/// vendue et la ligne passe à maj = 2 (traitée une seule fois). Avec une correction active,
	/// une ligne sans article prend la sous-famille de correction.
	/// </summary>
	[Serializable]
	public class InstMajDetvteMagic : Instruction
	{
		[Serializable]
		public class StuctureCorrection
		{
			public bool Actif;
			public string No_Sous_Famille;
		}

		public MagicField No_DetVte;
		public StuctureCorrection _StuctureCorrection = new StuctureCorrection();

		public InstMajDetvteMagic() : base("detvte") { }
		public InstMajDetvteMagic(MagicField No_DetVte) : this()
		{
			this.No_DetVte = No_DetVte;
		}
		public InstMajDetvteMagic(long No_DetVte) : this(new MagicField("no_detvte", No_DetVte.ToString(), null)) { }

		protected override void Execute(ContexteExecution Contexte)
		{
			List<object> v = new List<object>();
			object no = Contexte.Valeur(No_DetVte, Table);
			List<object[]> lignes = Contexte.Lignes("SELECT no_article, qt_vte, maj FROM detvte WHERE no_detvte = " + Contexte.Parametre(v, Convert.ToInt64(no)), v);
			if (lignes.Count == 0 || Convert.ToInt32(lignes[0][2] ?? 0) == 2) return;
			v = new List<object>();
			if (lignes[0][0] != null && Contexte.Executer(string.Format("UPDATE article SET stock = COALESCE(stock, 0) - {0} WHERE no_article = {1}",
				Contexte.Parametre(v, Convert.ToInt32(lignes[0][1] ?? 0)), Contexte.Parametre(v, Convert.ToInt64(lignes[0][0]))), v) == 0)
				lignes[0][0] = null;
			v = new List<object>();
			string sets = "maj = 2";
			if (lignes[0][0] == null && _StuctureCorrection != null && _StuctureCorrection.Actif && !string.IsNullOrEmpty(_StuctureCorrection.No_Sous_Famille))
				sets += ", no_sous_famille = " + Contexte.Parametre(v, Convert.ToInt64(_StuctureCorrection.No_Sous_Famille));
			Contexte.Executer(string.Format("UPDATE detvte SET {0} WHERE no_detvte = {1}", sets, Contexte.Parametre(v, Convert.ToInt64(no))), v);
		}
	}
}
