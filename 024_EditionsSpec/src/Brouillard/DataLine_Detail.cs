/*
 * Holds one debit of the draft with its payment and article rows, and flattens it into Detail
 * report lines. Linearize first writes a header line with the debit code and status suffixes, the
 * cashier, and either client or notes columns. An optional extra notes line follows, then one line
 * per payment in list order and one per article sorted by article number. Client names are
 * resolved through the owning BrouillardDataSet, so Set must be that type.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Serveur;
using RepGestionBase.Serveur.Metier;
using VReport.Configuration;
using VReport.ReportDatas;
using LoadResources;

namespace EditionsSpec.Brouillard
{
	class DataLine_Detail
	{
		public string CodeDebit = "";
		public string CodeCaissier = "";
		public string NoClient = "";
		public string CodeClient = "";
		public string Motif = "";

		public List<DataLine_DetailArticle> DetailsArticle = new List<DataLine_DetailArticle>();
		public List<DataLine_DetailReg> DetailsReglements = new List<DataLine_DetailReg>();
		public long nCodeDebit;
		public bool DebitAnnule;
		public bool Annulation;
		public bool Exterieur;
		
		public DataLine_Detail()
		{
		}

		public void Linearize(DataSet Set, DateMagCaisseIndex Key, List<DataSetLine> Lines, bool RbRemise)
		{
			DataSetLine Line = new DataSetLine(Set, null, 0, 0, Key, 14);

			int i = 0;
			Line.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Detail;
			string CodeDebit = this.CodeDebit;
			// Only the first matching status suffix is added, with a cancellation taking
			// precedence over a cancelled debit. The external marker is then appended on its own
			// whenever Exterieur is set.
			if (Exterieur && Annulation) CodeDebit += LoadPack.Translate(" \n(Ann + Ext)");
			else if (Exterieur && DebitAnnule) CodeDebit += LoadPack.Translate(" \n(Ann + Ext)");
			else if (Annulation) CodeDebit += LoadPack.Translate(" \n(Annulation)");
			else if (DebitAnnule) CodeDebit += LoadPack.Translate(" \n(Annulé)");
			if (Exterieur) CodeDebit += LoadPack.Translate(" \n(Extérieur)");
			Line.ColumnsDatas[i++] = CodeDebit;
			Line.ColumnsDatas[i++] = this.CodeCaissier;
			// Without a client, the two columns show the notes label and the motive, or dashes
			// when there is no motive. With a client, they show its code and its name looked up by
			// NoClient, which is "-" if unknown.
			if (CodeClient == "")
			{
				if (Motif != "")
				{
					Line.ColumnsDatas[i++] = LoadPack.Translate(Set.RenderCulture, "Notes");
					Line.ColumnsDatas[i++] = Motif;
				}
				else
				{
					Line.ColumnsDatas[i++] = "-";
					Line.ColumnsDatas[i++] = "-";
				}
			}
			else
			{
				Line.ColumnsDatas[i++] = LoadPack.StringLangFormat(Set.RenderCulture, "Client n°{0}", CodeClient);
				Line.ColumnsDatas[i++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).Clients, this.NoClient);
			}
			Lines.Add(Line);

			// With both a client and a motive, the motive moves to a second line whose code and
			// cashier columns are blank.
			if (Motif != "" && CodeClient != "")
			{
				Line = new DataSetLine(Set, null, 0, 0, Key, 14);

				i = 0;
				Line.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Detail;
				Line.ColumnsDatas[i++] = "";
				Line.ColumnsDatas[i++] = "";
				Line.ColumnsDatas[i++] = LoadPack.Translate(Set.RenderCulture, "Notes");
				Line.ColumnsDatas[i++] = Motif;
				Lines.Add(Line);
			}

			foreach (DataLine_DetailReg Reg in DetailsReglements)
				Reg.Linearize(Set, Key, Lines, RbRemise);

			// Sorts the article list in place, so its order stays changed after linearizing.
			DetailsArticle.Sort(DataLine_DetailArticle.Compare);
			foreach (DataLine_DetailArticle Article in DetailsArticle)
				Article.Linearize(Set, Key, Lines);
		}

		/// <summary>
		/// Orders debits by ascending nCodeDebit, using comparisons rather than a subtraction of
		/// the two longs.
		/// </summary>
		public static int Compare(DataLine_Detail detail1, DataLine_Detail detail2)
		{
			// Si les entiers sont egaux
			if (detail1.nCodeDebit == detail2.nCodeDebit)
				return 0;
			if (detail1.nCodeDebit < detail2.nCodeDebit)
				return -1;
			return 1;
		}

	}
};
