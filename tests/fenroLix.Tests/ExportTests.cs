using System;
using System.Linq;
using System.Reflection;
using System.Text;
using fenroLix.Common;
using fenroLix.ExportationEDI;
using fenroLix.TacheCron;
using NetworkLayer.Tests;
using NetworkLayer.Utilitaires;
using norroZo.Utilitaire;
using ralrifen_GestionStock.Metier.Mouvement;
using RepDaemon;
using Xunit;

namespace fenroLix.Tests
{
	/// <summary>
	/// The EDI export cron, loaded by the cron host and run behind its licence check: the EANCOM
	/// file is written from the test base and sent to an FTP server on 127.0.0.1.
	/// </summary>
	[Collection("fenroLix")]
	public partial class ExportTests : IDisposable
	{
		readonly Base _B = new Base();

		public void Dispose() { _B.Dispose(); }

		CronTache.CronTacheRunOutArgs Lancer(string Entree, string Config)
		{
			CronTache tache = CronHost.LoadTask(Entree, Config);
			CronTache.CronTacheRunOutArgs sortie = new CronTache.CronTacheRunOutArgs();
			typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { _B.Ctx, sortie });
			return sortie;
		}

		[Fact]
		public void The_stock_report_is_written_from_the_base_and_sent_by_ftp_through_the_cron_host()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000017", 7, out long crit, out long tai);
			CronArgsExportEDI args = new CronArgsExportEDI { No_Fournisseur = four, TypeExportEdit = TypeExportEdit.Invrpt_35_Stock, IdentificationDeLEmetteur = "5400000000001", IdentificationDuDestinataire = "5400000000002" };
			args.Magasins.Add(new CronArgsExportEDI.DonneParMagasin { Actif = true, No_Magasin = mag, IdentificationDuMagasin = "5400000000003" });
			args.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = marque, IdentificationDuFournisseur = "5400000000004" });
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				CronTache.CronTacheRunOutArgs sortie = Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml());

				Assert.False(sortie.IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files, f => f.Key.StartsWith("/edi/INVRPT_")).Value);
				Assert.Contains("UNB+UNOA:3+5400000000001:14+5400000000002:14+", edi);
				Assert.Contains("NAD+GY+5400000000003::9'", edi);
				Assert.Contains("LIN+1++3000000000017:EN'", edi);
				Assert.Contains("QTY+145:7:PCE'", edi);
			}
		}
	
		CronArgsExportEDI Args(TypeExportEdit Type, long Magasin, long Marque, long Fournisseur)
		{
			CronArgsExportEDI args = new CronArgsExportEDI { No_Fournisseur = Fournisseur, TypeExportEdit = Type, IdentificationDeLEmetteur = "5400000000001", IdentificationDuDestinataire = "5400000000002" };
			args.Magasins.Add(new CronArgsExportEDI.DonneParMagasin { Actif = true, No_Magasin = Magasin, IdentificationDuMagasin = "5400000000003", CodeInterne_API = "MAG1" });
			args.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = Marque, IdentificationDuFournisseur = "5400000000004" });
			return args;
		}

		[Fact]
		public void The_sales_report_is_written_from_the_days_sales_and_sent_by_ftp()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000048", 3, out long crit, out long tai);
			long ent = _B.Poser("entvte", Base.No()), lig = _B.Poser("ligvte", Base.No()), art = Convert.ToInt64(_B.Sql("SELECT no_article FROM article WHERE no_critmod = @p0", crit));
			_B.Sql("INSERT INTO entvte (no_entvte, no_magasin, caisse, date_vte) VALUES (@p0, @p1, 1, @p2)", ent, mag, DateTime.Today);
			_B.Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p1)", lig, ent);
			_B.Sql("INSERT INTO detvte (no_detvte, no_ligvte, no_article, no_critmod, date_vte, qt_vte, pv, pvt, taxe1) VALUES (@p0, @p1, @p2, @p3, @p4, 2, 80, 160, 1.2)", _B.Poser("detvte", Base.No()), lig, art, crit, DateTime.Today);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Slsrpt, mag, marque, four);
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				CronTache.CronTacheRunOutArgs sortie = Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml());

				Assert.False(sortie.IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files, f => f.Key.StartsWith("/edi/SLSRPT_")).Value);
				Assert.Contains("UNH+", edi);
				Assert.Contains("SLSRPT", edi);
				Assert.Contains("3000000000048", edi);
				Assert.Contains("QTY+153:2:PCE'", edi);
			}
		}

		[Fact]
		public void A_supplier_return_made_as_the_receipt_import_makes_it_is_counted_as_returned_by_the_inventory_report()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000062", 7, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM detmvt WHERE no_ligmvt IN (SELECT no_ligmvt FROM ligmvt WHERE no_critmod = " + crit + "); DELETE FROM entmvt WHERE no_entmvt IN (SELECT no_entmvt FROM ligmvt WHERE no_critmod = " + crit + "); DELETE FROM ligmvt WHERE no_critmod = " + crit);
			MetierEntrer retour = MetierEntrer.CreateReception(_B.Ctx);
			retour.AddEntete(mag);
			retour.SetAllFlagType(DalvaFen.TypeMvt.RetourFournisseur);
			retour.AddLigne(_B.Ctx, mag, crit)[0].AddDetail(_B.Ctx, null, tai).Qte = -2;
			retour.Cloture(_B.Ctx);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Invrpt_35, mag, marque, four);
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				Assert.False(Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml()).IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files).Value);
				// Stock 5 after the return; nothing received, 2 returned
				Assert.Contains("QTY+17:5:PCE'QTY+48:0:PCE'QTY+153:0:PCE'QTY+191:2:PCE'", edi.Replace("\r", "").Replace("\n", ""));
			}
		}

		[Fact]
		public void The_older_plug_ins_export_writes_the_2010_stock_report_with_item_descriptions()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No();
			// This report takes the barcodes of type 1 (TTypeDeCode.Gencod)
			_B.Article(mag, marque, four, "3000000000055", 9, out long crit, out long tai, (int)DalvaFen.TTypeDeCode.Gencod);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Invrpt_35Bestseller2010, mag, marque, four);
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				CronTache.CronTacheRunOutArgs sortie = Lancer("ralrifen-Referencier|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml());

				Assert.False(sortie.IsError, string.Join("\n", _B.Journal));
				Assert.True(ftp.Files.Count == 1, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files).Value);
				Assert.Contains("LIN+1++3000000000055:EN'", edi);
				Assert.Contains("IMD+A+DSC+v", edi);
				Assert.Contains("QTY+145:9:PCE'", edi);
				Assert.Contains("RFF+SD:MAG1'", edi);
			}
		}

		[Fact]
		public void A_transfer_received_after_the_reference_date_is_taken_off_the_stock_of_that_date()
		{
			long mag = Base.No(), autre = Base.No(), marque = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000093", 7, out long crit, out long tai);
			_B.Nettoyer("DELETE FROM mvtdet WHERE no_mvtlig IN (SELECT no_mvtlig FROM mvtlig WHERE no_critmod = " + crit + "); DELETE FROM mvtent WHERE no_mvtent IN (SELECT no_mvtent FROM mvtmagasin WHERE no_magasin = " + mag + "); DELETE FROM mvtlig WHERE no_critmod = " + crit + "; DELETE FROM mvtmagasin WHERE no_magasin IN (" + mag + ", " + autre + "); DELETE FROM article WHERE no_critmod = " + crit + " AND no_magasin = " + autre);
			// Today 2 come in from another store: 9 in stock now, 7 yesterday
			MetierMvt transfert = MetierMvt.CreateTransfert(_B.Ctx, autre, mag, 0, DateTime.Today, "Transfert");
			transfert.AddTaille(_B.Ctx, crit, tai, 2);
			transfert.Cloture(_B.Ctx);
			Assert.True(9m == Convert.ToDecimal(_B.Sql("SELECT stock FROM article WHERE no_critmod = @p0 AND no_magasin = @p1", crit, mag)), string.Join("\n", _B.Journal));
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Invrpt_35_Stock, mag, marque, four);
				args.Date = DateTime.Today.AddDays(-1).ToString("d");
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				Assert.False(Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml()).IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files).Value);
				Assert.Contains("LIN+1++3000000000093:EN'", edi);
				Assert.Contains("QTY+145:7:PCE'", edi);
			}
		}

		[Fact]
		public void A_sale_of_a_size_with_two_barcodes_is_reported_once()
		{
			long mag = Base.No(), marque = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000109", 3, out long crit, out long tai);
			// A second barcode of the same size
			long code = _B.Poser("code", Base.No());
			_B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '3000000000116', 0)", code);
			_B.Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (@p0, @p0, @p1, @p2)", _B.Poser("critcode", code), crit, tai);
			long ent = _B.Poser("entvte", Base.No()), lig = _B.Poser("ligvte", Base.No()), art = Convert.ToInt64(_B.Sql("SELECT no_article FROM article WHERE no_critmod = @p0", crit));
			_B.Sql("INSERT INTO entvte (no_entvte, no_magasin, caisse, date_vte) VALUES (@p0, @p1, 1, @p2)", ent, mag, DateTime.Today);
			_B.Sql("INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (@p0, @p1)", lig, ent);
			_B.Sql("INSERT INTO detvte (no_detvte, no_ligvte, no_article, no_critmod, date_vte, qt_vte, pv, pvt, taxe1) VALUES (@p0, @p1, @p2, @p3, @p4, 2, 80, 160, 1.2)", _B.Poser("detvte", Base.No()), lig, art, crit, DateTime.Today);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Slsrpt, mag, marque, four);
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				Assert.False(Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml()).IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files, f => f.Key.StartsWith("/edi/SLSRPT_")).Value);
				Assert.Single(edi.Split(new[] { "QTY+153:2:PCE'" }, StringSplitOptions.None).Skip(1));
			}
		}

		[Fact]
		public void The_2010_stock_report_gives_each_brand_of_a_store_its_own_supplier()
		{
			long mag = Base.No(), marque = Base.No(), marque2 = Base.No(), four = Base.No();
			_B.Article(mag, marque, four, "3000000000123", 4, out long crit, out long tai, (int)DalvaFen.TTypeDeCode.Gencod);
			_B.Article(mag, marque2, four, "3000000000130", 5, out long crit2, out long tai2, (int)DalvaFen.TTypeDeCode.Gencod);
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			{
				CronArgsExportEDI args = Args(TypeExportEdit.Invrpt_35Bestseller2010, mag, marque, four);
				args.Marques.Add(new CronArgsExportEDI.DonneParMarque { Actif = true, No_Marque = marque2, IdentificationDuFournisseur = "5400000000005" });
				args.URL = VNWURL.FromString("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/edi/");
				Assert.False(Lancer("ralrifen-Referencier|fenroLix.TacheCron.TacheCronExportEDI", args.ToXml()).IsError, string.Join("\n", _B.Journal));
				string edi = Encoding.ASCII.GetString(Assert.Single(ftp.Files).Value).Replace("\r", "").Replace("\n", "");
				// Each brand's lines follow the supplier segment of that brand
				int su1 = edi.IndexOf("NAD+SU+5400000000004::9'"), su2 = edi.IndexOf("NAD+SU+5400000000005::9'");
				Assert.True(su1 >= 0 && su2 >= 0, edi);
				int lin1 = edi.IndexOf("3000000000123:EN'"), lin2 = edi.IndexOf("3000000000130:EN'");
				Assert.True(lin1 > su1 && (lin1 < su2 || su1 > su2), edi);
				Assert.True(lin2 > su2 && (lin2 < su1 || su2 > su1), edi);
			}
		}

		[Fact]
		public void The_import_and_photo_crons_name_their_work_folder_after_the_services_licence_and_stop_without_one()
		{
			CronArgsImportation imp = new CronArgsImportation { URL = VNWURL.FromString("file:///" + _B.Dossier), NameFiles = "*.csv", No_Param_Referencier = _B.Referencier(TImp.Cat1, i => { }) };
			foreach (string entree in new[] { "piu-Referencier2020|fenroLix.TacheCron.TacheCronImportation", "ralrifen-Referencier|fenroLix.TacheCron.TacheCronImportation" })
			{
				_B.Journal.Clear();
				Assert.True(Lancer(entree, imp.ToXml()).IsError);
				Assert.DoesNotContain(_B.Journal, l => l.Contains("Création du dossier"));
			}
			Assert.True(Lancer("piu-Referencier2020|fenroLix.TacheCron.TacheCronPhotoParDossier", new CronArgsPhotoParDossier().ToXml()).IsError);
		}
	}
}
