using System;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.Utilitaire;
using Xunit;
using NG = fenroLix.NextGenEDI.NextGenEDI;

namespace fenroLix.Tests
{
	/// <summary>
	/// A supplier's EANCOM order (D96A), read by each of the two EDI norms of the import settings, then
	/// imported as the order import does.
	/// </summary>
	public partial class ImportTests
	{
		const string Emetteur = "3012345000003";

		/// <summary>
		/// The order: separators given by UNA, one message of two articles, the second unknown to the base.
		/// </summary>
		string Eancom(string Tag, string Ean1, string Ean2)
		{
			return "UNA:+.? 'UNB+UNOC:3+" + Emetteur + ":14+3012345000010:14+240115:1030+REF1'\n"
				+ "UNH+ME1+ORDERS:D:96A:UN:EAN008'\nBGM+220+" + Tag + "+9'\nDTM+137:20240115:102'\nRFF+ON:" + Tag + "'\nNAD+DP+3012345000010::9'\n"
				+ "LIN+1++" + Ean1 + ":EN'\nQTY+21:5'\nPRI+AAA:31.50::NTP'\nLIN+2++" + Ean2 + ":EN'\nQTY+21:2'\nPRI+AAA:10::NTP'\n"
				+ "UNS+S'\nCNT+2:2'\nUNT+14+ME1'\nUNZ+1+REF1'\n";
		}

		void Commande(long Fournisseur, long Magasin, long Referencier, string Fichier)
		{
			IEReplicateur iei = _B.Extracteur(Referencier);
			new ICommande(iei, _B.Ctx.UserParams, iei.OptionImp, Referencier, Collection(), Base.No(), Magasin, DateTime.Today, 1, DateTime.Today, DalvaFen.TypeCde.BonCom, false, 0).Importer(Fichier, _B.Ctx);
		}

		/// <summary>
		/// An EANCOM order (tag) of a known article (5 at 31.50) and an unknown one, imported with the profile prm: the
		/// supplier order is written with its known line, the unknown article reported.
		/// </summary>
		void CommandeEancomEcrite(long four, long prm, string tag)
		{
			string ean = Ean(prm, 8);
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod = " + crit + "); DELETE FROM ligcde WHERE no_critmod = " + crit + "; DELETE FROM entcde WHERE tag = '" + tag + "'");
			Commande(four, mag, prm, _B.Fichier("orders.edi", Eancom(tag, ean, Ean(prm, 9))));

			Assert.True(_B.Sql("SELECT no_fournisseur FROM entcde WHERE tag = @p0", tag) != null, string.Join("\n", _B.Journal));
			Assert.Equal(5, _B.Sql("SELECT d.qt_cde FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) WHERE l.no_critmod = @p0", crit));
			Assert.Equal(31.5m, _B.Sql("SELECT d.pcf FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) WHERE l.no_critmod = @p0", crit));
			Assert.Contains(_B.Journal, l => l.Contains("(" + Ean(prm, 9) + ") n'existe pas dans la base"));
		}

		[Fact]
		public void An_eancom_order_read_by_the_d96a_reader_writes_the_supplier_order()
		{
			long four = Base.No();
			// The reader's line: order date, store, barcode, quantity, price, retail price, delivery date, order number
			long prm = _B.Referencier(TImp.Commande, i =>
			{
				i[OptionImportion.NormeEDI].Donnee = NormeEDI.Eancom_D96A;
				i[ChampDImportation.Gencod].Colonne = 3;
				i[ChampDImportation.Qte].Colonne = 4;
				i[ChampDImportation.PA].Colonne = 5;
				i[ChampDImportation.EnteteCde].Colonne = 8;
			}, four);
			CommandeEancomEcrite(four, prm, "edi" + prm);
		}

		/// <summary>
		/// The d96a reader keeps an escaped terminator ("?'") inside its field: the order number holding one is
		/// written whole.
		/// </summary>
		[Fact]
		public void The_d96a_reader_keeps_an_escaped_terminator_in_its_field()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Commande, i =>
			{
				i[OptionImportion.NormeEDI].Donnee = NormeEDI.Eancom_D96A;
				i[ChampDImportation.Gencod].Colonne = 3;
				i[ChampDImportation.Qte].Colonne = 4;
				i[ChampDImportation.PA].Colonne = 5;
				i[ChampDImportation.EnteteCde].Colonne = 8;
			}, four);
			string ean = Ean(prm, 8), tag = "cde'" + prm;
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod = " + crit + "); DELETE FROM ligcde WHERE no_critmod = " + crit + "; DELETE FROM entcde WHERE tag = '" + tag.Replace("'", "''") + "'");
			Commande(four, mag, prm, _B.Fichier("orders.edi", Eancom("cde?'" + prm, ean, Ean(prm, 9))));

			Assert.True(_B.Sql("SELECT no_fournisseur FROM entcde WHERE tag = @p0", tag) != null, string.Join("\n", _B.Journal));
		}

		/// <summary>
		/// The d96a reader takes a six-digit date whole and reports a price without its type: the order is
		/// still written.
		/// </summary>
		[Fact]
		public void The_d96a_reader_reads_a_short_date_and_reports_a_price_without_its_type()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Commande, i =>
			{
				i[OptionImportion.NormeEDI].Donnee = NormeEDI.Eancom_D96A;
				i[ChampDImportation.Gencod].Colonne = 3;
				i[ChampDImportation.Qte].Colonne = 4;
				i[ChampDImportation.PA].Colonne = 5;
				i[ChampDImportation.EnteteCde].Colonne = 8;
			}, four);
			string ean = Ean(prm, 8), tag = "edi" + prm;
			ArticleFournisseur(four, ean, out long mag, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod = " + crit + "); DELETE FROM ligcde WHERE no_critmod = " + crit + "; DELETE FROM entcde WHERE tag = '" + tag + "'");
			Commande(four, mag, prm, _B.Fichier("orders.edi", Eancom(tag, ean, Ean(prm, 9)).Replace("DTM+137:20240115:102'", "DTM+137:240115:101'").Replace("PRI+AAA:10::NTP'", "PRI+AAA:10'")));

			Assert.True(_B.Sql("SELECT no_fournisseur FROM entcde WHERE tag = @p0", tag) != null, string.Join("\n", _B.Journal));
			Assert.Contains(_B.Journal, l => l.Contains("non supporté : PRI+AAA:10"));
		}

		/// <summary>
		/// Read through the ORDERS definition (NextGenEDI): the profile's EDI settings take the order number
		/// (BGM), and per article (a row at each LIN) its barcode, quantity and price.
		/// </summary>
		[Fact]
		public void An_eancom_order_read_through_its_message_definition_writes_the_supplier_order()
		{
			NG.ParametreNextGenEDI edi = new NG.ParametreNextGenEDI();
			foreach (string cle in new[] { "-BGM-0-1004", "-BGM-LIN-0-C212-0-7140", "-BGM-LIN-QTY-0-C186-0-6060", "-BGM-LIN-PRI-0-C509-0-5118" })
			{
				edi.Export.Add(cle, new NG.TagOptions { KeyDic = cle });
				edi.OrdreOriginal.Add(cle);
			}
			edi.NewLigne.Add("-BGM-LIN", new NG.OrdreNewLigne(0, "-BGM-LIN", ""));
			long four = Base.No();
			long prm = _B.Referencier(TImp.Commande, i =>
			{
				i[OptionImportion.NormeEDI].Donnee = NormeEDI.Eancom_D96A_Ligne;
				i[OptionImportion.ParametreXMLEdi].Donnee = edi.ToXml();
				i[OptionImportion.ID_Fourniseur].Donnee = Emetteur;
				Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA);
			}, four);
			CommandeEancomEcrite(four, prm, "ngedi" + prm);
		}
	}
}
