using System;
using System.IO;
using System.Linq;
using DalvaFen;
using Filters;
using VReport.Constantes;
using VReport.Formaters;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// La journée de caisse : feuille de journée, brouillard et Z, leur tâche planifiée.
	/// </summary>
	public partial class EditionsSpecTests
	{
		static readonly DateTime _Jour = new DateTime(2031, 3, 14);

		/// <summary>
		/// Une journée de la caisse 2 d'un magasin : une vente de deux articles (un soldé) réglée en
		/// espèces et par chèque, son fond de caisse ; rend le numéro du magasin.
		/// </summary>
		long Journee(out long NoEntVte)
		{
			long mag = Magasin("Halles", 0);
			long mon = (long)Sql("SELECT no_monnaies FROM magasin WHERE no_magasin = @p0", mag);
			NoEntVte = Ligne("entvte", "no_magasin, caisse, date_vte", mag, 2, _Jour);
			long vendeur = Ligne("vendeur", "code_vendeur, nom", 7, "Lucie");
			long mod = Ligne("modele", "code_modele, libelle", "PULL42", "Pull marin");
			long crit = Ligne("critmod", "no_modele, libelle", mod, "Marine");
			long vte = Ligne("ligvte", "no_entvte, n_debit, libelle, annulation, exterieur, flag, typevente", NoEntVte, 12, "Vente", false, false, 0, 0);
			Ligne("detvte", "no_ligvte, no_critmod, no_vendeur, qt_vte, pv, pvt, remise, statutvte, defectueux, quarantaine, heure", vte, crit, vendeur, 2, 30m, 60m, 0m, 0, false, 0, _Jour.AddHours(10));
			Ligne("detvte", "no_ligvte, no_critmod, no_vendeur, qt_vte, pv, pvt, remise, statutvte, defectueux, quarantaine, heure", vte, crit, vendeur, 1, 40m, 25m, 0m, 1, false, 0, _Jour.AddHours(10));
			long esp = Ligne("reglement", "libelle, libellecourt, type_reg, flag", "Espèces", "ESP", "ESP", (int)ComportementReglement.Espece);
			long chq = Ligne("reglement", "libelle, libellecourt, type_reg, flag", "Chèque", "CHQ", "CHQ", (int)ComportementReglement.Cheque);
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", vte, esp, 50m, 0);
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", vte, chq, 35m, 0);
			Ligne("gestioncaisse", "no_entvte, no_monnaies, fondcaisse, remiseespece", NoEntVte, mon, 150m, 0m);
			return mag;
		}

		FilterComponent FiltreJournee(long Mag)
		{
			return FilterComponent.CreateForEntvte(_Ctx.Pool, _Ctx.UserParams, _Jour, _Jour, false, 2, 2, new[] { Mag.ToString() });
		}

		[Fact]
		public void The_daily_sheet_lists_the_days_sales_payments_and_float()
		{
			long mag = Journee(out long ent);
			FeuilleJournee.FeuilleJournee feuille = new FeuilleJournee.FeuilleJournee(_Ctx) { Filter = FiltreJournee(mag) };
			string[] pages = Pdf((IPrintableFormater)feuille.Build(_Ctx, _Fr), "feuille");
			Assert.Single(pages);
			Assert.Contains("Lucie Pull marin Marine 2 60,00 60,00 Normale", pages[0]);
			Assert.Contains("Lucie Pull marin Marine 1 40,00 25,00 15,00 Solde", pages[0]);
			Assert.Contains("Total CA : 85.00", pages[0]);
			Assert.Contains("Ancien fonds de caisse 150.00", pages[0]);
			Assert.Contains("Encaissement espèces 50.00", pages[0]);
		}
	
		[Fact]
		public void The_daily_sheet_is_made_with_a_sale_line_whose_only_article_is_in_quarantine()
		{
			long mag = Journee(out long ent);
			long vte = Ligne("ligvte", "no_entvte, n_debit, libelle, annulation, exterieur, flag, typevente", ent, 13, "Vente", false, false, 0, 0);
			Ligne("detvte", "no_ligvte, qt_vte, pv, pvt, remise, statutvte, defectueux, quarantaine, heure", vte, 1, 20m, 20m, 0m, 0, false, 1, _Jour.AddHours(11));
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", vte, Sql("SELECT m.no_reglement FROM modreg AS m LEFT JOIN ligvte AS l USING(no_ligvte) WHERE l.no_entvte = @p0 AND m.rg = 50", ent), 20m, 0);
			FeuilleJournee.FeuilleJournee feuille = new FeuilleJournee.FeuilleJournee(_Ctx) { Filter = FiltreJournee(mag) };
			string[] pages = Pdf((IPrintableFormater)feuille.Build(_Ctx, _Fr), "feuille");
			Assert.Contains("Lucie Pull marin Marine 2 60,00 60,00 Normale", pages[0]);
		}

		[Fact]
		public void The_z_counts_a_sale_paid_twice_in_cash_as_one_cash_payment()
		{
			long mag = Journee(out long ent);
			long vte = (long)Sql("SELECT no_ligvte FROM ligvte WHERE no_entvte = @p0", ent);
			long esp = (long)Sql("SELECT no_reglement FROM modreg WHERE no_ligvte = @p0 AND rg = 50", vte);
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", vte, esp, 20m, 0);
			Brouillard.BrouillardCaisse brouillard = new Brouillard.BrouillardCaisse(_Ctx) { Filters = FiltreJournee(mag) };
			brouillard.BrouillardOptions = ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.Details | ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.LTickets;
			string[] pages = Pdf((IPrintableFormater)brouillard.Build(_Ctx, _Fr), "brouillard");
			Assert.Contains("Chq 1 35 Esp 1 70", pages[1]);
		}

		[Fact]
		public void The_cash_journal_gives_the_tickets_and_the_z_of_the_till()
		{
			long mag = Journee(out long ent);
			Brouillard.BrouillardCaisse brouillard = new Brouillard.BrouillardCaisse(_Ctx) { Filters = FiltreJournee(mag) };
			brouillard.BrouillardOptions = ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.Details | ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.LTickets;
			string[] pages = Pdf((IPrintableFormater)brouillard.Build(_Ctx, _Fr), "brouillard");
			Assert.Equal(2, pages.Length);
			Assert.Contains("12-000000 Notes Vente Chèque 35 Espèces 50", pages[0]);
			Assert.Contains("7 - 1 40 15 25", pages[0]);
			Assert.Contains("7 - 2 60 60", pages[0]);
			Assert.Contains("TOTAL C.A. T.T.C = 85", pages[1]);
			Assert.Contains("Chq 1 35 Esp 1 50", pages[1]);
			Assert.Contains("Nouveau Fonds 200", pages[1]);
		}
	
		[Fact]
		public void The_scheduled_cash_journal_and_daily_sheet_are_delivered_as_pdf_to_the_tasks_folder()
		{
			long mag = Journee(out long ent);
			string depot = Path.Combine(_Dossier, "depot");
			Directory.CreateDirectory(depot);
			ManagedReports.Cron.CronArgsBrouillard args = new ManagedReports.Cron.CronArgsBrouillard { XMLFilters = FiltreJournee(mag).XMLFilter };
			args.ReportOptions.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = depot };
			args.ReportOptions.Name = "brouillard";
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditBrouillard", args.ToXml()));
			string[] pages = Texte(Path.Combine(depot, "brouillard.pdf"));
			Assert.Equal(2, pages.Length);
			Assert.Contains("Nouveau Fonds 200", pages[1]);

			args.FeuilleJournee = true;
			args.ReportOptions.Name = "feuille";
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditBrouillard", args.ToXml()));
			Assert.Contains("Total CA : 85.00", Texte(Path.Combine(depot, "feuille.pdf"))[0]);
		}
	}
}
