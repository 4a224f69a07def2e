/*
 * Represents one sold or returned article of a debit and writes it as a Detail line. The line
 * holds the seller, barcode, model or reference label, size, quantity, and the gross, markdown,
 * discount and net amounts. Labels come from the BrouillardDataSet lookups.
 */
using System.Collections.Generic;
using RepGestionBase.Serveur;
using RepGestionBase.Serveur.Metier;
using VReport.Configuration;
using VReport.ReportDatas;
using LoadResources;

namespace EditionsSpec.Brouillard
{
	class DataLine_DetailArticle
	{
		public string code_vendeur = "";
		public string code_barre = "";
		public string no_critere = "";
		public string no_rfs = "";
		public string taille = "";
		public long no_detail_article;
		public bool retour_defectueux;

		public int quantity = 0;
		public decimal Brut = decimal.Zero;
		public decimal Remise;
		public decimal Solde = decimal.Zero;
		/// <summary>
		/// Net after markdown and discount; for example, Brut 100, Solde 20 and Remise 5 give 75.
		/// </summary>
		public decimal CANet { get { return Brut - Solde - Remise; } }

		public void Linearize(DataSet Set, DateMagCaisseIndex Key, List<DataSetLine> Lines)
		{
			DataSetLine Line = new DataSetLine(Set, null, 0, 0, Key, 14);

			int i = 0;
			Line.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Detail;
			Line.ColumnsDatas[i++] = "";
			Line.ColumnsDatas[i++] = this.code_vendeur;
			if (retour_defectueux)
				Line.ColumnsDatas[i++] = LoadPack.StringLangFormat(Set.RenderCulture, "RD {0}", code_barre);
			else
				Line.ColumnsDatas[i++] = code_barre;
			// The label comes from RFS only when no_critere is null. Since it defaults to an empty
			// string, an unset criterion still goes to Modeles and yields "-" unless "" is a key
			// there.
			if (no_critere == null)
				Line.ColumnsDatas[i++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).RFS, no_rfs);
			else
				Line.ColumnsDatas[i++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).Modeles, no_critere);
			Line.ColumnsDatas[i++] = this.taille;
			Line.ColumnsDatas[i++] = quantity;
			Line.ColumnsDatas[i++] = Brut;
			Line.ColumnsDatas[i++] = Solde;
			Line.ColumnsDatas[i++] = Remise;
			Line.ColumnsDatas[i++] = CANet;

			Lines.Add(Line);
		}

		/// <summary>
		/// Orders by ascending no_detail_article; DataLine_Detail sorts its articles with it before
		/// output.
		/// </summary>
		public static int Compare(DataLine_DetailArticle detail1, DataLine_DetailArticle detail2)
		{
			// Si les entiers sont egaux
			if (detail1.no_detail_article == detail2.no_detail_article)
				return 0;
			if (detail1.no_detail_article < detail2.no_detail_article)
				return -1;
			return 1;
		}
	}
};
