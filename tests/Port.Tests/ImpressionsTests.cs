/*
 * Prints a journal strip, two daily Z reports, an invoice slip, barcode reception slips, a
 * reservation slip and a customer voucher through the ports of ParamIDirect.OptionIDirect. Each
 * time it first calls Ports with a parameter name, then reads the printed text back with Recu
 * under that same name. Reference rows are seeded with Base.No keys and ON CONFLICT clauses, so
 * repeated runs reuse them. Reports that query through the program's own pool need PoolDuProgramme
 * first. Slips are checked by substrings, and most must start with the same two-character prefix.
 */
using System;
using System.Collections.Generic;
using evroBex;
using evroBex.Tests;
using ImpressionDirect;
using IOLicence;
using piu_GestionStock.Metier.Mouvement;
using Port;
using Port.Params;
using ralrifen_GestionStock.Metier.Vente;
using Xunit;

namespace Port.Tests
{
	/// <summary>
	/// The journal strip, the Z, the invoice slip, the barcode-entry slip and the voucher on the
	/// Epson drivers, each through the port as 028 creates it by type name.
	/// </summary>
	public partial class PortTests
	{
		/// <summary>
		/// Key of the deferred-cheque payment type that VenteDifferee seeds.
		/// </summary>
		static readonly long ChequeDiffere = Base.No(43);
		/// <summary>
		/// The pool that PoolDuProgramme replaces.
		/// </summary>
		RepGestionSQL.SqlConnectionsPool _AncienPool;

		/// <summary>
		/// The program's connection pool (SGBDM.ListeConnexions) on the test base, as after login.
		/// </summary>
		void PoolDuProgramme()
		{
			_AncienPool = LienSGBDM.SGBDM.ListeConnexions;
			// Points the global pool at the base named by the PGTEST_URL environment variable.
			LienSGBDM.SGBDM.ListeConnexions = new RepGestionSQL.SqlConnectionsPool { DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL")) };
		}

		/// <summary>
		/// A sale of 55.00 paid 25.00 in cash and 30.00 by a cheque cashed on 10 February.
		/// </summary>
		MetierDebit VenteDifferee()
		{
			// The same payment type goes into both tables, flagged as both cheque and dated.
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, 'chqd', 'Chèque différé', @p1, @p2) ON CONFLICT DO NOTHING", ChequeDiffere, (int)(DalvaFen.ComportementReglement.Cheque | DalvaFen.ComportementReglement.Date), Base.Monnaie);
			MetierDebit md = Vente(false);
			md.AddModReg("esp2", 25m);
			// The cheque gets a cash-in date, which the strip prints under its line.
			md.AddModReg("chqd", 30m).Date_Dif = new DateTime(2026, 2, 10);
			md.SetNomLogiciel("caisse test");
			// 25 + 30 covers the 55.00 sale in full before it is saved.
			md.Sauvegarde(_B.Ctx);
			return md;
		}

		[Fact]
		public void The_journal_strip_gets_the_lines_the_total_and_each_payment_with_a_deferred_cheques_date()
		{
			MetierDebit md = VenteDifferee();
			Ports("ParamsIBande");
			ParamIDirect.OptionIDirect.PortBand.PrintBandeCaisse(_B.Ctx, md);

			string b = Recu("ParamsIBande");
			Assert.StartsWith("\x1B@", b);
			// D followed by the sale's ticket number as formatted by Signature.
			Assert.Contains("D" + RepGestionBase.Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value), b);
			Assert.Contains("Article deux", b);
			Assert.Contains("TOTAL", b);
			// Label, padding and amount on one line, then \n\r and four spaces before the date in
			// the current culture's short format.
			Assert.Contains("Chqd-                              30.00\n\r    " + new DateTime(2026, 2, 10).ToShortDateString(), b);
		}

		[Fact]
		public void The_z_of_the_day_gives_the_tills_turnover_on_the_receipt_printer()
		{
			VenteDifferee();
			Ports("ParamsITicket");
			// The Z reads through the program's pool, so the pool is set first.
			PoolDuProgramme();
			ParamIDirect.OptionIDirect.PortTicket.PrintZ(_B.Ctx, DateTime.Today, DateTime.Today, new List<string> { Base.Magasin.ToString() }, false, 1, 1, false, false, false);

			string z = Recu("ParamsITicket");
			Assert.StartsWith("\x1B@", z);
			// The deferred cheque is kept out of the till's total and added after it
			Assert.Contains("TOTAL Caisse            =      25.00", z);
			// 55.00 is 25.00 in cash plus the 30.00 cheque.
			Assert.Contains("TOTAL C.A. T.T.C        =      55.00", z);
		}

		[Fact]
		public void The_z_lists_the_payments_in_a_foreign_currency_by_their_amount_in_that_currency()
		{
			long dollars = Base.No(44);
			// A payment type flagged as cash in a foreign currency.
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, libellecourt, flag, no_monnaies) VALUES (@p0, @p0, 'usd', 'Dollars', 'Dollars', @p1, @p2) ON CONFLICT DO NOTHING", dollars, (int)(DalvaFen.ComportementReglement.Espece | DalvaFen.ComportementReglement.Devise), Base.Monnaie);
			MetierDebit md = Vente(false);
			md.AddModReg("esp2", 25m);
			md.AddModReg("usd", 30m);
			md.SetNomLogiciel("caisse test");
			md.Sauvegarde(_B.Ctx);
			// The stored currency value is changed to 33 after saving, so 33.00 can only come from
			// valeurdevise and not from the 30.00 amount.
			_B.Sql("UPDATE modreg SET valeurdevise = 33 WHERE no_ligvte = @p0 AND no_reglement = @p1", md.GetLigVteNoLigVte().Value, dollars);
			Ports("ParamsITicket");
			PoolDuProgramme();
			ParamIDirect.OptionIDirect.PortTicket.PrintZ(_B.Ctx, DateTime.Today, DateTime.Today, new List<string> { Base.Magasin.ToString() }, false, 1, 1, false, false, false);

			string z = Recu("ParamsITicket");
			// Keeps the text from the currency section onward; Substring throws if that title is
			// missing.
			string devise = z.Substring(z.IndexOf("Reglement en devise"));
			Assert.Contains("Dollars", devise);
			Assert.Contains("33.00", devise);
		}

		[Fact]
		public void The_invoice_slip_is_printed_by_the_driver_that_028_names_for_its_port()
		{
			MetierDebit md = Vente();
			// Creates the sale's invoice with the customer name and address that the slip must
			// show.
			MetierFacture f = MetierFacture.CreateOrFacture(_B.Ctx, md.GetLigVteNoLigVte().ToString(), true, DateTime.Today, null, "Durand", "1 rue Haute", "", "", "Lyon", "69000", "France", "", "", "", "");
			Ports("ParamsIFacturette");
			ParamIDirect.OptionIDirect.PortFacturette.PrintFacturette(_B.Ctx, md, f);

			string s = Recu("ParamsIFacturette");
			Assert.StartsWith("\x1B@", s);
			Assert.Contains("Durand", s);
			// The postal code is printed before the city.
			Assert.Contains("69000 Lyon", s);
			Assert.Contains("Article un", s);
		}

		/// <summary>
		/// A barcode reception: two scans of the test article's model (bought 12.00, sold 40.00) and
		/// a code that no article has.
		/// </summary>
		OptionSaisieBarre Reception(Rights Droits, int TypeCode = 0)
		{
			// Keys 50 to 54 are for the brand, model, variant, code and reception.
			long marque = Base.No(50), modele = Base.No(51), critmod = Base.No(52), code = Base.No(53), ent = Base.No(54);
			_B.Sql("INSERT INTO marque (no_marque, nom) VALUES (@p0, 'Marque test') ON CONFLICT DO NOTHING", marque);
			_B.Sql("INSERT INTO modele (no_modele, code_modele, libelle, no_sous_famille, no_marque) VALUES (@p0, 'M50', 'Veste', @p1, @p2) ON CONFLICT DO NOTHING", modele, Base.SousFamille, marque);
			_B.Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@p0, @p1, 'Veste verte', @p2, @p2, @p2, @p2) ON CONFLICT DO NOTHING", critmod, modele, Base.Critmod);
			// DO UPDATE rewrites the type on each call, so the row keeps the TypeCode of the
			// latest call.
			_B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600053', @p1) ON CONFLICT (no_code) DO UPDATE SET type = @p1", code, TypeCode);
			_B.Sql("INSERT INTO critcode (no_critcode, no_critmod, no_libtaille, no_code) VALUES (@p0, @p1, @p2, @p0) ON CONFLICT DO NOTHING", code, critmod, Base.Taille);
			// Clears the reception's lines so a repeated call does not add them twice.
			_B.Sql("DELETE FROM reccode WHERE no_entrecbar = @p0", ent);
			_B.Sql("INSERT INTO entrecbar (no_entrecbar, date, libelle) VALUES (@p0, '2026-03-02', 'arrivage') ON CONFLICT DO NOTHING", ent);
			// The known code is 2 units bought at 12 and sold at 40; 999 matches no article.
			_B.Sql("INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, pa, pv) VALUES (@p0, @p1, '2600053', 2, 12, 40), (@p2, @p1, '999', 1, 0, 0)", Base.No(55), ent, Base.No(56));
			OptionSaisieBarre o = new OptionSaisieBarre(new List<string> { ent.ToString() }, TypeSaisie.Reception, _B.Params, Droits);
			o.OptionsEdition.AfficherCodeModele = o.OptionsEdition.AfficherLibelleModele = true;
			return o;
		}

		[Fact]
		public void The_reception_slip_lists_the_codes_by_model_with_the_purchase_price_for_a_user_allowed_to_see_it()
		{
			Ports("ParamsITicket");
			PoolDuProgramme();
			// Rights(true) stands for a user who may see purchase prices.
			ParamIDirect.OptionIDirect.PortTicket.PrintSaisieBarre(_B.Ctx, Reception(new Rights(true)));
			string s = Recu("ParamsITicket");
			Assert.Contains("Reception", s);
			Assert.Contains("M50\n\r  Veste\n", s);
			Assert.Contains("2600053", s);
			Assert.Contains("12", s.Substring(s.IndexOf("2600053")));
			Assert.Contains("Code(s) non reconnu(s) :", s);

			// Rights built from PV_Modification alone.
			ParamIDirect.OptionIDirect.PortTicket.PrintSaisieBarre(_B.Ctx, Reception(new Rights(CSTRights.PV_Modification)));
			// Recu returns everything printed on the port so far, so the first slip's length is
			// cut off to keep only the second.
			string sansPA = Recu("ParamsITicket").Substring(s.Length);
			// Keeps the rest of the line that starts at the code.
			string ligne = sansPA.Substring(sansPA.IndexOf("2600053")).Split('\n')[0];
			// The purchase price 12 is gone and the selling price 40 remains.
			Assert.DoesNotContain("12", ligne);
			Assert.Contains("40", ligne);
		}

		[Fact]
		public void A_code_recorded_by_the_barcode_entry_without_its_data_stops_the_slip_with_missing_data()
		{
			Ports("ParamsITicket");
			PoolDuProgramme();
			// Marks the code as recorded by the barcode entry, which makes printing fail.
			Exception e = Assert.ThrowsAny<Exception>(() => ParamIDirect.OptionIDirect.PortTicket.PrintSaisieBarre(_B.Ctx, Reception(new Rights(true), (int)DalvaFen.TTypeDeCode.SaisiBarre)));
			// Walks down the inner exceptions to the first FENBEZO_Exception; if none is found,
			// the cast below fails.
			while (!(e is logger.FENBEZO_Exception) && e.InnerException != null)
				e = e.InnerException;
			Assert.Equal(50331656, ((logger.FENBEZO_Exception)e).UError.IdErr);
		}

		/// <summary>
		/// With reservations printed on the receipt printer, the slip's total is the amount of the
		/// reservation: two shirts at 40.00 make 80.00.
		/// </summary>
		[Fact]
		public void The_reservation_slip_on_the_receipt_printer_totals_each_line_at_its_quantity()
		{
			// A sales day for today in the test shop is created and saved before the order.
			MetierJourneeVente.CreateMetierJourneeVente(_B.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true).Sauvegarde(_B.Ctx, true);
			evroBex.CdeClient.MetierCdeClient cde = new evroBex.CdeClient.MetierCdeClient(Base.Magasin, evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation, DateTime.Today) { NoMembre = Base.Membre };
			cde.AddSiDetCdeCli(_B.Ctx, Base.Critmod, Base.Taille);
			// Adding the same variant and size twice makes one line of quantity 2.
			cde.AddSiDetCdeCli(_B.Ctx, Base.Critmod, Base.Taille);
			cde.Sauvegarde(_B.Ctx, true);
			Ports("ParamsITicket");
			// Sends reservations to the receipt printer.
			_B.Params.SetValue("ImpreReservationTicket", true);
			ParamIDirect.OptionIDirect.PortTicket.ImpressionReservation(_B.Ctx, new Dictionary<evroBex.CdeClient.MetierCdeClient.TypeCdeClient, List<string>> { { evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation, new List<string> { cde.NoSiEntCdeCli.Value.ToString() } } });

			string s = Recu("ParamsITicket");
			Assert.Contains("     2    40.00", s);
			Assert.Contains("Total :", s);
			// Searched only after Total :, where 2 × 40.00 gives 80.00.
			Assert.Contains("     2    80.00", s.Substring(s.IndexOf("Total :")));
		}

		[Fact]
		public void A_customers_voucher_is_printed_on_the_receipt_with_its_customer_and_code()
		{
			long bon = Base.No(57);
			// The customer's card, keyed 42.
			_B.Sql("INSERT INTO carte (no_carte, no_membre) VALUES (@p0, @p1) ON CONFLICT DO NOTHING", Base.No(42), Base.Membre);
			_B.Sql("UPDATE membre SET ident = 'M.', prenom = 'Paul' WHERE no_membre = @p0", Base.Membre);
			_B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600057', @p1) ON CONFLICT DO NOTHING", bon, (int)DalvaFen.TTypeDeCode.Bon);
			// A credit voucher of 20 for that customer, on code 2600057.
			_B.Sql("INSERT INTO bon (no_bon, no_code, type_bon, montant, date_emis, date_validite, no_membre, no_monnaies) VALUES (@p0, @p0, @p1, 20, '2026-03-02', '2026-06-30', @p2, @p3) ON CONFLICT DO NOTHING", bon, (int)TemplateObjet.TType_Bon.Avoir, Base.Membre, Base.Monnaie);
			Ports("ParamsITicket");
			ParamIDirect.OptionIDirect.PortTicket.PrintBon(_B.Ctx, MetierBon.LoadFromBon(_B.Ctx, bon), Base.Magasin.ToString(), "", null, true);

			string s = Recu("ParamsITicket");
			Assert.StartsWith("\x1B@", s);
			// The title followed by the customer's name in capitals.
			Assert.Contains("M. CLIENT TEST", s);
			Assert.Contains("2600057", s);
			Assert.Contains("20.00", s);
		}
	}
}
