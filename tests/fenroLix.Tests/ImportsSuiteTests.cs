using System;
using System.Text;
using fenroLix.Common;
using fenroLix.ExportationEDI;
using fenroLix.Importateur;
using fenroLix.TacheCron;
using fenroLix.Utilitaire;
using NetworkLayer.Tests;
using NetworkLayer.Utilitaires;
using Xunit;

namespace fenroLix.Tests
{
	/// <summary>
	/// Brands, receipts against an order and transfers imported as the import cron does.
	/// </summary>
	public partial class ImportTests
	{
		[Fact]
		public void A_brand_file_creates_each_brand_in_the_default_country_linked_to_the_supplier()
		{
			long four = Base.No(), pays = Base.No();
			long prm = _B.Referencier(TImp.Marque, i => Colonnes(i, ChampDImportation.Code_Fournisseur, ChampDImportation.Code_Polaris), four);
			_B.Params.SetValue("PaysDefaut", pays.ToString());
			string a = "alpha" + prm, b = "beta" + prm;
			_B.Nettoyer("DELETE FROM lienfourmarque WHERE no_fournisseur = " + four + "; DELETE FROM marque WHERE nom IN ('" + a + "', '" + b + "')");
			// The second line of a supplier code is left out
			string f = _B.Fichier("marques.csv", "A7;" + a + "\nB8;" + b + "\nA7;gamma" + prm + "\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IMarque(iei, _B.Ctx.UserParams, iei.OptionImp, prm).Importer(f, _B.Ctx);

			Assert.True(_B.Sql("SELECT no_pays FROM marque WHERE nom = @p0", a) != null, string.Join("\n", _B.Journal));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM marque WHERE nom IN (@p0, @p1) AND no_pays = @p2", a, b, pays));
			Assert.Equal(2L, _B.Sql("SELECT count(*) FROM lienfourmarque AS l JOIN marque AS m USING (no_marque) WHERE l.no_fournisseur = @p0", four));
		}

		[Fact]
		public void A_receipt_against_an_order_counts_what_it_received_on_the_order_lines()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.RecCde, i => Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.EnteteMvt, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string ean1 = Ean(prm, 1), ean2 = Ean(prm, 2), tagCde = "cde" + prm, tagMvt = "rec" + prm;
			long art1 = ArticleFournisseur(four, ean1, out long mag, out long crit1, out long _);
			_B.Article(mag, Base.No(), four, ean2, 0, out long crit2, out long _);
			long art2 = Convert.ToInt64(_B.Sql("SELECT no_article FROM article WHERE no_critmod = @p0", crit2));
			// The order CDE: 5 of the first article, 4 of the second, written by the order import
			long prmCde = _B.Referencier(TImp.Commande, i => Colonnes(i, ChampDImportation.EnteteCde, ChampDImportation.Gencod, ChampDImportation.Qte, ChampDImportation.PA), four);
			string crits = crit1 + ", " + crit2;
			_B.Nettoyer("DELETE FROM detcde WHERE no_ligcde IN (SELECT no_ligcde FROM ligcde WHERE no_critmod IN (" + crits + ")); DELETE FROM ligcde WHERE no_critmod IN (" + crits + "); DELETE FROM entcde WHERE tag = '" + tagCde + "'");
			_B.Nettoyer("DELETE FROM detmvt WHERE no_article IN (" + art1 + ", " + art2 + "); DELETE FROM ligmvt WHERE no_critmod IN (" + crits + "); DELETE FROM entmvt WHERE tag = '" + tagMvt + "'");
			Commande(four, mag, prmCde, _B.Fichier("cde.csv", tagCde + ";" + ean1 + ";5;30\n" + tagCde + ";" + ean2 + ";4;30\n"));
			Assert.True(_B.Sql("SELECT maj FROM entcde WHERE tag = @p0", tagCde) != null, string.Join("\n", _B.Journal));

			string f = _B.Fichier("rec.csv", tagCde + ";" + tagMvt + ";" + ean1 + ";3;30\n" + tagCde + ";" + tagMvt + ";" + ean2 + ";4;30\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new IRecCde(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Collection(), Base.No(), mag, DateTime.Today, 1, 0, false, 0).Importer(f, _B.Ctx);

			Assert.Equal(_B.Sql("SELECT no_entcde FROM entcde WHERE tag = @p0", tagCde), _B.Sql("SELECT no_entcde FROM entmvt WHERE tag = @p0", tagMvt));
			string reste = "SELECT d.qt_cde - d.qt_liv - d.qt_ann FROM detcde AS d JOIN ligcde AS l USING (no_ligcde) WHERE l.no_critmod = @p0";
			Assert.Equal(2, _B.Sql(reste, crit1));
			Assert.Equal(0, _B.Sql(reste, crit2));
			Assert.Equal(5, _B.Sql("SELECT stock FROM article WHERE no_article = @p0", art1));
		}

		[Fact]
		public void A_transfer_file_moves_the_sizes_of_its_barcodes()
		{
			long four = Base.No();
			long prm = _B.Referencier(TImp.Transfert, i => Colonnes(i, ChampDImportation.EnteteTra, ChampDImportation.Gencod, ChampDImportation.Qte), four);
			string eanA = Ean(prm, 1), eanB = Ean(prm, 2), tag = "tr" + prm;
			long artA = ArticleFournisseur(four, eanA, out long magE, out long critA, out long taiA);
			_B.Article(magE, Base.No(), four, eanB, 2, out long critB, out long taiB);
			long magR = Base.No();
			string crits = critA + ", " + critB;
			_B.Nettoyer("DELETE FROM mvtdet WHERE no_mvtlig IN (SELECT no_mvtlig FROM mvtlig WHERE no_critmod IN (" + crits + ")); DELETE FROM mvtlig WHERE no_critmod IN (" + crits + "); DELETE FROM mvtmagasin WHERE no_magasin IN (" + magE + ", " + magR + ")"
				+ "; DELETE FROM article WHERE no_critmod IN (" + crits + ") AND no_magasin = " + magR);
			string f = _B.Fichier("tra.csv", tag + ";" + eanA + ";1\n" + tag + ";" + eanB + ";2\n");
			IEReplicateur iei = _B.Extracteur(prm);
			new ITransfert(iei, _B.Ctx.UserParams, iei.OptionImp, prm, Collection(), Base.No(), magE, magR, DateTime.Today, 1, ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.NoOptions).Importer(f, _B.Ctx);

			string stock = "SELECT stock FROM article WHERE no_critmod = @p0 AND no_libtaille = @p1 AND no_magasin = @p2";
			Assert.True(_B.Sql(stock, critA, taiA, magR) != null, string.Join("\n", _B.Journal));
			Assert.Equal(1, _B.Sql(stock, critA, taiA, magE));
			Assert.Equal(1, _B.Sql(stock, critA, taiA, magR));
			Assert.Equal(0, _B.Sql(stock, critB, taiB, magE));
			Assert.Equal(2, _B.Sql(stock, critB, taiB, magR));
			Assert.Equal(0L, _B.Sql("SELECT count(*) FROM article WHERE no_critmod IN (@p0, @p1) AND no_libtaille = 0", critA, critB));
		}
	}

	public partial class ExportTests
	{
		[Fact]
		public void The_dalsadex_stock_report_writes_a_message_for_each_brand_of_the_store()
		{
			long mag = Base.No(), marque = Base.No(), marque2 = Base.No(), four = Base.No();
			// This report takes the barcodes of type 1 (TTypeDeCode.Gencod)
			_B.Article(mag, marque, four, "3000000000079", 4, out long _, out long _, (int)DalvaFen.TTypeDeCode.Gencod);
			_B.Article(mag, marque2, four, "3000000000086", 6, out long _, out long _, (int)DalvaFen.TTypeDeCode.Gencod);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Invrpt_35DalsaDex, mag, marque, four);
				args.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = marque2, IdentificationDuFournisseur = "5400000000005" });
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				Assert.False(Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml()).IsError, string.Join("\n", _B.Journal));
				Assert.True(ftp.Files.Count == 1, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files).Value).Replace("\r", "").Replace("\n", "");
				Assert.Contains("NAD+GY+5400000000003::9'", edi);
				Assert.Contains("NAD+SU+5400000000004::9'", edi);
				Assert.Contains("NAD+SU+5400000000005::9'", edi);
				Assert.Contains("++3000000000079:EN'", edi);
				Assert.Contains("++3000000000086:EN'", edi);
				Assert.Contains("QTY+17:6:PCE'", edi);
				Assert.Equal(2, edi.Split(new[] { "UNH+" }, StringSplitOptions.None).Length - 1);
			}
		}
	}
}
