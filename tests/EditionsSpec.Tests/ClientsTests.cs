using System;
using System.IO;
using System.Linq;
using DalvaFen;
using VReport.Formaters;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// La balance des clients et sa tâche planifiée.
	/// </summary>
	public partial class EditionsSpecTests
	{
		/// <summary>
		/// Marie Martin achète 120 à crédit puis en rembourse 50.
		/// </summary>
		long Credit(out long Mag)
		{
			long mag = Mag = Magasin("Halles", 0);
			long membre = Ligne("membre", "nom, prenom", "martin", "marie");
			long carte = Ligne("carte", "no_membre", membre);
			long ec = Ligne("reglement", "libelle, libellecourt, type_reg, flag", "Crédit émis", "EC", "ec", (int)ComportementReglement.Credit);
			long rc = Ligne("reglement", "libelle, libellecourt, type_reg, flag", "Crédit remboursé", "RC", "rc", (int)ComportementReglement.Credit);
			long jour1 = Ligne("entvte", "no_magasin, caisse, date_vte", mag, 1, new DateTime(2031, 2, 3));
			long jour2 = Ligne("entvte", "no_magasin, caisse, date_vte", mag, 1, new DateTime(2031, 2, 20));
			long achat = Ligne("ligvte", "no_entvte, n_debit, no_carte, annulation", jour1, 1, carte, false);
			long remb = Ligne("ligvte", "no_entvte, n_debit, no_carte, annulation", jour2, 2, carte, false);
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", achat, ec, 120m, 0);
			Ligne("modreg", "no_ligvte, no_reglement, rg, quarantaine", remb, rc, -50m, 0);
			return membre;
		}

		[Fact]
		public void The_customer_balance_gives_each_customers_debits_credits_and_balance()
		{
			Credit(out long mag);
			BalanceClients.BalanceClientsArgs args = new BalanceClients.BalanceClientsArgs { Filter = FiltreMagasin("FROM modreg LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte)", mag) };
			BalanceClients.BalanceClients balance = new BalanceClients.BalanceClients(_Ctx, args);
			string[] pages = Pdf((IPrintableFormater)balance.Build(_Ctx, _Fr), "balance");
			Assert.Contains("MARTIN Marie 120,00 50,00 -70,00", pages[0]);
		}

		[Fact]
		public void The_customer_balance_gives_the_starting_account_of_a_customer_without_card()
		{
			Credit(out long mag);
			Ligne("membre", "nom, prenom, comptedepart, datecomptedepart", "durand", "paul", 30m, DateTime.Today.AddYears(-1));
			string[] pages = Pdf((IPrintableFormater)new BalanceClients.BalanceClients(_Ctx, new BalanceClients.BalanceClientsArgs { Filter = FiltreMagasin("FROM modreg LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte)", mag) }).Build(_Ctx, _Fr), "balance");
			Assert.Contains("MARTIN Marie 120,00 50,00 -70,00", pages[0]);
			Assert.Contains("DURAND Paul", pages[0]);
		}

		[Fact]
		public void The_scheduled_customer_balance_is_delivered_as_pdf()
		{
			Credit(out long mag);
			string depot = Path.Combine(_Dossier, "depot");
			Directory.CreateDirectory(depot);
			BalanceClients.BalanceClientsCronArgs args = new BalanceClients.BalanceClientsCronArgs();
			args.BalanceOptions.Filter = FiltreMagasin("FROM modreg LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte)", mag);
			args.ReportOptions.FTP_URL = new NetworkLayer.Utilitaires.VNWURL { Protocol = "file", Path = depot };
			args.ReportOptions.Name = "balance";
			args.ReportOptions.RenderCultureCode = "fr-FR";
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditBalanceClients", args.ToXml()));
			Assert.Contains("MARTIN Marie 120,00 50,00 -70,00", Texte(Path.Combine(depot, "balance.pdf"))[0]);
		}
	
		[Fact]
		public void The_customer_balance_is_refused_over_stores_of_different_currencies()
		{
			Credit(out long mag);
			long dollars = Magasin("Montréal", 0);
			BalanceClients.BalanceClientsArgs args = new BalanceClients.BalanceClientsArgs { Filter = FiltreMagasins(mag, dollars) };
			Assert.Contains("monnaies différentes", Assert.Throws<ArgumentException>(() => new BalanceClients.BalanceClients(_Ctx, args).Build(_Ctx, _Fr)).Message);
		}
	}
}
