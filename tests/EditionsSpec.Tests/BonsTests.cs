/*
 * Fills the stock tables row by row through Ligne (supplier, brand, model, colour criterion, size,
 * article, then an order or a transfer with its line and detail), prints the voucher through its
 * Bons class, the legacy maker or the scheduled task, and checks the words read back from the PDF.
 * Commande must run after Article, because it looks up the supplier row that Article has just
 * written. Each test builds its own store with Magasin, so the filters narrow the vouchers to that
 * test's documents.
 */
using System;
using System.IO;
using System.Linq;
using Filters;
using ralrifen_GestionStock.Metier;
using VReport.Formaters;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// Les bons de mouvements de stock : commande fournisseur, réception, transfert, et leur tâche.
	/// </summary>
	public partial class EditionsSpecTests
	{
		/// <summary>
		/// Un article du pull marin en taille M, au magasin donné.
		/// </summary>
		long Article(long Mag, out long Crit)
		{
			long four = Ligne("fournisseur", "nom", "Tricots du Nord");
			long mod = Ligne("modele", "code_modele, libelle, no_marque", "PULL42", "Pull marin", Ligne("marque", "nom", "Armor"));
			Crit = Ligne("critmod", "no_modele, libelle", mod, "Marine");
			long taille = Ligne("libtaille", "libelle, ordre", "M", 2);
			return Ligne("article", "no_critmod, no_libtaille, no_magasin, pa, pv", Crit, taille, Mag, 12m, 30m);
		}

		/// <summary>
		/// Une commande fournisseur de 10 pulls à 12 (5 déjà livrés).
		/// </summary>
		long Commande(long Mag)
		{
			long art = Article(Mag, out long crit);
			// Takes the highest-numbered supplier with this name, which is the row Article
			// inserted just before.
			long four = (long)Sql("SELECT no_fournisseur FROM fournisseur WHERE nom = 'Tricots du Nord' ORDER BY no_fournisseur DESC LIMIT 1");
			// The order number is packed into code_ent as 4242 shifted left by 14 bits with 3 in
			// the low bits, which gives 69500931; the voucher prints it as "N° 3-004242".
			long cde = Ligne("entcde", "code_ent, no_magasin, no_fournisseur, date_ent, libelle, flag_type, maj", 4242L << 14 | 3, Mag, four, new DateTime(2031, 3, 10), "Printemps", 0, 0);
			long lig = Ligne("ligcde", "no_entcde, no_critmod, code_ligne", cde, crit, 1);
			// Ten pulls are ordered at 12 and 5 are already delivered; the voucher line shows 10 ×
			// 12 = 120.
			Ligne("detcde", "no_ligcde, no_article, qt_cde, qt_liv, qt_ann, pa, pv", lig, art, 10, 5, 0, 12m, 30m);
			return cde;
		}

		[Fact]
		public void The_supplier_order_voucher_lists_its_lines_with_quantities_and_prices()
		{
			long mag = Magasin("Halles", 0);
			long cde = Commande(mag);
			// The order is given by its number as a string, with null as the second argument.
			Bons.BonsCommande bon = new Bons.BonsCommande(_Ctx, null, cde.ToString());
			string[] pages = Pdf((IPrintableFormater)bon.Build(_Ctx, _Fr), "commande");
			Assert.Single(pages);
			Assert.Contains("N° 3-004242", pages[0]);
			Assert.Contains("TRICOTS DU NORD", pages[0]);
			Assert.Contains("Armor Pull marin Quantités 10 12 30 120 2,50", pages[0]);
		}
	
		[Fact]
		public void The_legacy_order_voucher_gives_the_filtered_stores_orders_when_no_document_is_selected()
		{
			long mag = Magasin("Halles", 0);
			Commande(mag);
			Filters.UserFilterComponent filtre = _Ctx.CreateFilter("");
			filtre.XMLFilter = FiltreMagasin("FROM entcde", mag);
			// The empty selection array leaves the legacy maker only the store filter to find the
			// orders.
			Bons.Bons bon = Bons.NeoBonMaker.GetBonForLegacy(_Ctx, filtre, new string[0], "LEGACY_CDE_1");
			string[] pages = Pdf((IPrintableFormater)bon.Build(_Ctx, _Fr), "commande");
			Assert.Contains("Armor Pull marin Quantités 10 12 30 120 2,50", pages[0]);
		}

		/// <summary>
		/// Le filtre d'une tâche : les documents du magasin.
		/// </summary>
		string FiltreMagasin(string From, long Mag)
		{
			// ExcludeAll comes before Include, so only the given store stays in the filter.
			Filters.UserFilterComponent filtre = _Ctx.CreateFilter("");
			filtre.FilterQuery(From);
			filtre.ExcludeAll("Magasin");
			filtre.Include("Magasin", Mag.ToString());
			return filtre.XMLFilter;
		}

		[Fact]
		public void The_scheduled_voucher_task_sends_the_stores_order_vouchers_in_one_pdf()
		{
			long mag = Magasin("Halles", 0);
			Commande(mag);
			string depot = Path.Combine(_Dossier, "depot");
			Directory.CreateDirectory(depot);
			// The options come from the user's saved parameters, the same ones the on-screen
			// voucher would use.
			CronArgsBon args = new CronArgsBon { FormatBon = "LEGACY_CDE_1", Options = Bons.Bons.LoadDefaultParams(_Ctx.UserParams) };
			args.ReportOptions.Filters = FiltreMagasin("FROM entcde", mag);
			// With the file protocol, the task writes the PDF named after ReportOptions.Name
			// ("bons") into the depot folder.
			args.ReportOptions.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = depot };
			args.ReportOptions.Name = "bons";
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditBon", args.ToXml()));
			// The task's output is checked without the "Quantités" heading that the direct print
			// shows.
			Assert.Contains("Armor Pull marin 10 12 30 120", Texte(Path.Combine(depot, "bons.pdf"))[0]);
		}
	
		[Fact]
		public void The_scheduled_legacy_voucher_keeps_the_users_black_and_white_option()
		{
			long mag = Magasin("Halles", 0);
			Commande(mag);
			string depot = Path.Combine(_Dossier, "depot");
			Directory.CreateDirectory(depot);
			CronArgsBon args = new CronArgsBon { FormatBon = "LEGACY_CDE_1", Options = Bons.Bons.LoadDefaultParams(_Ctx.UserParams) };
			args.ReportOptions.Filters = FiltreMagasin("FROM entcde", mag);
			args.ReportOptions.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = depot };
			args.ReportOptions.Name = "bons";
			// DrawOptionFax is the option under test, so every letter on page 1 must come out pure
			// black.
			args.ReportOptions.DrawOptionFax = true;
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditBon", args.ToXml()));
			// Sortie FAX : tout le texte en noir (sans elle, la ligne de collection est en couleur)
			using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(Path.Combine(depot, "bons.pdf")))
				Assert.All(doc.GetPage(1).Letters, l => Assert.Equal((0d, 0d, 0d), l.Color.ToRGBValues()));
		}
	
		[Fact]
		public void The_transfer_voucher_gives_the_sending_and_receiving_stores_and_the_moved_quantities()
		{
			long depart = Magasin("Halles", 0), arrivee = Magasin("Gare", 0);
			long art = Article(depart, out long crit);
			// The transfer is stored on the receiving store (Gare), with the sending store
			// (Halles) in no_magasinlien; 77 shifted left by 14 bits with 2 in the low bits prints
			// as "2-000077".
			long tra = Ligne("mvtmagasin", "code_ent, no_magasin, no_magasinlien, typeent, datevaleur, maj", 77L << 14 | 2, arrivee, depart,
				(int)ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT, new DateTime(2031, 3, 12), 2);
			long lig = Ligne("mvtlig", "no_mvtmagasin, no_critmod, code_ligne", tra, crit, 1);
			// Four articles are moved at 12, so the voucher line totals 4 × 12 = 48.
			Ligne("mvtdet", "no_mvtlig, no_article, qt_cde, qt_mvt, paht, pv", lig, art, 4, 4, 12m, 30m);
			Bons.BonsTransfert bon = new Bons.BonsTransfert(_Ctx, null, tra.ToString());
			string[] pages = Pdf((IPrintableFormater)bon.Build(_Ctx, _Fr), "transfert");
			Assert.Single(pages);
			Assert.Contains("BON DE TRANSFERT N° 2-000077", pages[0]);
			Assert.Matches("Magasin émetteur: Magasin récepteur: .* [0-9]+ HALLES [0-9]+ GARE ", pages[0]);
			Assert.Contains("Armor Pull marin Quantités 4 12 48", pages[0]);
		}
	}
}
