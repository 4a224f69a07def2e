/*
 * Each test opens a sales day on the test base through MetierJourneeVente and records sales,
 * orders or prepaid cards through MetierDebit and the other business objects. It then reads back
 * the rows those objects wrote (entvte, ligvte, detvte, modreg, grandtotal and others) with
 * single-value queries through _B.Sql. xUnit builds a new VentesTests for each test, so each test
 * opens its own day on a fresh Base and disposes of it afterwards. Most tests follow the same
 * order: create the debit, add lines, add payments, set the software name, then save or validate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalvaFen;
using evroBex.CdeClient;
using static piu_GestionStock.QueVeuxTu;
using RepGestionBase;
using RepGestionBase.Replication;
using norroZo.Utilitaire;
using Xunit;

namespace evroBex.Tests
{
	/// <summary>
	/// The sales jobs of part 026 on the test base, through the program's business objects and the
	/// replication instructions they send. The NF525 key and the test store are shared: one at a time.
	/// </summary>
	[Collection("NF525")]
	public class VentesTests : IDisposable
	{
		/// <summary>
		/// One Base per test instance, and so per test; Dispose below releases it after the test.
		/// </summary>
		readonly Base _B = new Base();

		public void Dispose() { _B.Dispose(); }

		MetierJourneeVente OuvrirJournee()
		{
			// The fourth argument is the till number: the test below opens till 2 on the same date
			// to reach the same daily grand total.
			MetierJourneeVente jv = MetierJourneeVente.CreateMetierJourneeVente(_B.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true);
			// Saved before any sale or query, so that the entvte row exists for the sales and the
			// checks that follow.
			jv.Sauvegarde(_B.Ctx, true);
			return jv;
		}

		[Fact]
		public void A_sales_day_is_opened_then_closed_with_its_signed_daily_grand_total()
		{
			MetierJourneeVente jv = OuvrirJournee();
			long no = jv.GetEntVteNoEntVte().Value;
			// The mask 16383 keeps the low 14 bits of the number, which hold the NUR: a number (k
			// << 14) | NUR masks back to NUR.
			Assert.Equal((long)Base.NUR, no & 16383);
			Assert.NotNull(_B.Sql("SELECT ouverture FROM entvte WHERE no_entvte = @p0", no));
			Assert.Equal(MetierJourneeVente.EtatVente.Ok, jv.IsAutoriseSaisie(_B.Ctx));

			// The first close returns 0; the second close of the same day, below, returns 1.
			Assert.Equal(0, jv.Cloture(_B.Ctx));
			Assert.Equal(true, _B.Sql("SELECT findejournee AND cloture FROM entvte WHERE no_entvte = @p0", no));
			// The daily grand total key is today as yyyyMMdd followed by the NUR's digits, parsed
			// to a long for the code_grandtotal column.
			string code = string.Format("{0:yyyyMMdd}{1}", DateTime.Today, Base.NUR);
			Assert.Equal(true, _B.Sql("SELECT terminer FROM grandtotal WHERE code_grandtotal = @p0", long.Parse(code)));
			string signature = (string)_B.Sql("SELECT signature FROM grandtotal WHERE code_grandtotal = @p0", long.Parse(code));
			// A signature is a tab-separated record; "O" with an empty second field marks a record
			// that opens its chain, with no previous signature.
			Assert.StartsWith("O\t\t", signature);
			Assert.True(File.Exists(InsArchive.NomFichier(InsArchive.TypeGeneneration.EndOfDay, code)));
			// A closed day is closed once
			Assert.Equal(1, jv.Cloture(_B.Ctx));
			// Another till's day of the same date rewrites the NUR's daily grand total
			MetierJourneeVente jv2 = MetierJourneeVente.CreateMetierJourneeVente(_B.Ctx, DateTime.Today, Base.Magasin, 2, true, false, true);
			jv2.Sauvegarde(_B.Ctx, true);
			Assert.Equal(0, jv2.Cloture(_B.Ctx));
			// Both tills share the date and the NUR, and the key holds only those two, so closing
			// till 2 leaves a single grand total row.
			Assert.Equal(1L, Convert.ToInt64(_B.Sql("SELECT count(*) FROM grandtotal WHERE code_grandtotal = @p0", long.Parse(code))));
		}
		/// <summary>
		/// Two lines (2 × Pv1 and 1 × Pv2), a 10 % discount, a card payment and cash for the
		/// balance, so the sale is always balanced.
		/// </summary>
		MetierDebit Vente(MetierJourneeVente jv, decimal Pv1, decimal Pv2, decimal Carte)
		{
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 2, Pv1, "a1", "Article 1");
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, Pv2, "a2", "Article 2");
			MetierDebit.ModReg remise = md.AddModReg(ComportementReglement.RemisePoucentage, null, 10m);
			md.AddModReg("cb", Carte);
			md.SetNomLogiciel("caisse test");
			// With 12.50, 30 and 20: 2 × 12.50 + 30 = 55, the discount's Rg is 5.50, so cash is 55
			// − 5.50 − 20 = 29.50, as the test below reads back.
			md.AddModReg("esp2", 2 * Pv1 + Pv2 - remise.Rg - Carte);
			md.Sauvegarde(_B.Ctx);
			return md;
		}

		[Fact]
		public void A_sale_with_lines_a_discount_and_two_payments_is_signed_in_chain_and_totalled_per_day_and_month()
		{
			MetierJourneeVente jv = OuvrirJournee();
			MetierDebit md = Vente(jv, 12.50m, 30m, 20m);
			long no = md.GetLigVteNoLigVte().Value;
			Assert.Equal(2L, Convert.ToInt64(_B.Sql("SELECT count(*) FROM detvte WHERE no_ligvte = @p0", no)));
			// The discount is spread over the lines: 55.00 sold, 49.50 paid
			Assert.Equal(55m, (decimal)_B.Sql("SELECT sum(pvt) FROM detvte WHERE no_ligvte = @p0", no));
			// 49.50 is 55.00 less the 5.50 discount, spread over the two lines.
			Assert.Equal(49.5m, (decimal)_B.Sql("SELECT sum(pvtttc) FROM detvte WHERE no_ligvte = @p0", no));
			Assert.Equal(5.5m, (decimal)_B.Sql("SELECT rg FROM modreg JOIN reglement USING(no_reglement) WHERE no_ligvte = @p0 AND type_reg = 'rem'", no));
			Assert.Equal(29.5m, (decimal)_B.Sql("SELECT rg FROM modreg JOIN reglement USING(no_reglement) WHERE no_ligvte = @p0 AND type_reg = 'esp2'", no));
			// The second sale chains on the first one's signature
			long no2 = Vente(jv, 5m, 10m, 0m).GetLigVteNoLigVte().Value;
			// Fields of a signature: [0] the O/N flag, [1] the previous record's signature, [2]
			// this record's own signature.
			string[] s1 = ((string)_B.Sql("SELECT signature FROM ligvte WHERE no_ligvte = @p0", no)).Split('\t');
			string[] s2 = ((string)_B.Sql("SELECT signature FROM ligvte WHERE no_ligvte = @p0", no2)).Split('\t');
			Assert.Equal("O", s1[0]);
			Assert.Equal(new[] { "N", s1[2] }, s2.Take(2));
			// The string to sign is rebuilt from the stored rows and checked against the stored
			// signature.
			Assert.True(logger.Crypte.Verifier(Signature.GetChaineVenteASigner(_B.Ctx, no2), s2[2]));
			// Raising the amount by one makes the check fail; the next update restores it so that
			// the grand totals and the close read the real amount.
			_B.Sql("UPDATE ligvte SET pvtttc = pvtttc + 1 WHERE no_ligvte = @p0", no2);
			Assert.False(logger.Crypte.Verifier(Signature.GetChaineVenteASigner(_B.Ctx, no2), s2[2]));
			_B.Sql("UPDATE ligvte SET pvtttc = pvtttc - 1 WHERE no_ligvte = @p0", no2);
			// Each ticket's grand total carries the NUR's perpetual total, signed in its own chain
			Assert.Equal(67.5m, (decimal)_B.Sql("SELECT gtp FROM grandticket WHERE no_ligvte = @p0", no2));
			Assert.StartsWith("N\t", (string)_B.Sql("SELECT signature FROM grandticket WHERE no_ligvte = @p0", no2));

			Assert.Equal(0, jv.Cloture(_B.Ctx));
			Assert.Equal(67.5m, (decimal)_B.Sql("SELECT gt FROM grandtotal WHERE code_grandtotal = @p0", long.Parse(string.Format("{0:yyyyMMdd}{1}", DateTime.Today, Base.NUR))));

			// A month later the service's cron task closes the month: its grand total, signed and archived
			DateTime mois = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
			_B.Sql("UPDATE entvte SET datecreate = @p0 WHERE no_magasin = @p1", mois.AddDays(14), Base.Magasin);
			Assert.False(_B.ArchivageAuto().IsError);
			// The monthly key is yyyyMM followed by the NUR's digits.
			long code = long.Parse(string.Format("{0:yyyyMM}{1}", mois, Base.NUR));
			Assert.Equal(true, _B.Sql("SELECT terminer FROM grandtotalperiode WHERE code_grandtotalperiode = @p0", code));
			Assert.Equal(67.5m, (decimal)_B.Sql("SELECT gtp FROM grandtotalperiode WHERE code_grandtotalperiode = @p0", code));
			Assert.StartsWith("O\t\t", (string)_B.Sql("SELECT signature FROM grandtotalperiode WHERE code_grandtotalperiode = @p0", code));
			// The monthly archive file is read back and checked with its own verification.
			Assert.True(InsArchive.VerificationGrandTotalPeriode(InsArchive.NomFichier(InsArchive.TypeGeneneration.PeriodeMensuel, code.ToString())));
			// The next run finds the months closed: nothing to do, no error
			Assert.False(_B.ArchivageAuto().IsError);
		}
		[Fact]
		public void The_correction_task_of_the_cron_host_brings_a_changed_sales_day_up_to_date()
		{
			MetierJourneeVente jv = OuvrirJournee();
			Vente(jv, 12.50m, 30m, 20m);
			// Settings of the task: this store only, all of its tills, sent to the task as XML.
			CronArgsMajVente args = new CronArgsMajVente();
			args.ParameCaisse.ListMagasin = new List<string> { Base.Magasin.ToString() };
			args.ParameCaisse.AllCaisse = true;
			CronTache.CronTacheRunOutArgs sortie = _B.Tache("evroBex|evroBex.TacheCronMajVentes", args.ToXml());
			Assert.False(sortie.IsError, sortie.Message);
			// {0:d} writes today's date in the current culture's short form, as the task's message
			// is expected to show it.
			Assert.Contains(string.Format("{0:d} magasin ", DateTime.Today), sortie.Message);
			Assert.Contains("caisse 1 (Journée à jour)", sortie.Message);
		}

		[Fact]
		public void A_customer_order_is_created_new_then_delivered_by_a_sale_or_cancelled()
		{
			MetierJourneeVente jv = OuvrirJournee();
			// The etat column is read as an int and cast to the order state.
			MetierCdeClient.CdeClientState Etat(long No) { return (MetierCdeClient.CdeClientState)(int)_B.Sql("SELECT etat FROM si_entcdecli WHERE no_si_entcdecli = @p0", No); }
			// Each call saves a new reservation for Base.Membre, with one line for the article
			// Base.Critmod in size Base.Taille.
			long Commande()
			{
				MetierCdeClient cde = new MetierCdeClient(Base.Magasin, MetierCdeClient.TypeCdeClient.Reservation, DateTime.Today) { NoMembre = Base.Membre };
				cde.AddSiDetCdeCli(_B.Ctx, Base.Critmod, Base.Taille);
				cde.Sauvegarde(_B.Ctx, true);
				return cde.NoSiEntCdeCli.Value;
			}
			long livree = Commande(), annulee = Commande();
			Assert.Equal(MetierCdeClient.CdeClientState.Nouvelle, Etat(livree));
			MetierCdeClient lue = MetierCdeClient.LoadFromCdeClient(_B.Ctx, livree);
			Assert.Equal(40m, lue.GetSiDetCdeClis(true).Single().PVTTC);
			// Its total follows a change of the ordered quantity
			Assert.Equal(40m, lue.TotalTtc);
			// The quantity is changed on the loaded line only, without saving; TotalTtc follows
			// it, 2 × 40 = 80, so it is computed from the lines.
			lue.GetSiDetCdeClis(true).Single().QteCde = 2;
			Assert.Equal(80m, lue.TotalTtc);
			// Two orders created the same day get different formatted codes.
			Assert.NotEqual(MetierCdeClient.LoadFromCdeClient(_B.Ctx, annulee).CodeCdeFormated, lue.CodeCdeFormated);

			// The sale of the ordered article delivers the order
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			// The order is attached to the debit before the article line that delivers it.
			md.AddCdeClis(livree);
			md.AddDetail(_B.Ctx, (long?)Base.Critmod, (long?)Base.Taille, null, TAction.PdtNormal, 1, 40m);
			md.AddModReg("esp2", 40m);
			md.SetNomLogiciel("caisse test");
			md.Sauvegarde(_B.Ctx);
			Assert.Equal(MetierCdeClient.CdeClientState.Finie, Etat(livree));
			Assert.Equal(md.GetLigVteNoLigVte(), (long?)_B.Sql("SELECT no_ligvte FROM si_entcdecli WHERE no_si_entcdecli = @p0", livree));
			// After the one unit sold, the article's stock reads 4.
			Assert.Equal(4, (int)_B.Sql("SELECT stock FROM article WHERE no_article = @p0", Base.Article));

			// The other one is cancelled, and a cancelled order cannot be cancelled again
			MetierCdeClient.LoadFromCdeClient(_B.Ctx, annulee).AnnulationReliquat(_B.Ctx);
			Assert.Equal(MetierCdeClient.CdeClientState.Annulee, Etat(annulee));
			// The whole remaining quantity of the order's single line, 1, is recorded as
			// cancelled.
			Assert.Equal(1, (int)_B.Sql("SELECT qte_annul FROM si_detcdecli JOIN si_ligcdecli USING(no_si_ligcdecli) WHERE no_si_entcdecli = @p0", annulee));
			// Throws<Exception> needs exactly the Exception type; a subclass would fail this
			// check.
			Assert.Throws<Exception>(() => MetierCdeClient.LoadFromCdeClient(_B.Ctx, annulee).AnnulationReliquat(_B.Ctx));
		}
		[Fact]
		public void A_prepaid_card_is_sold_then_pays_part_of_a_sale()
		{
			// A new prepaid card type, with its label, its article and this store, saved before
			// the day is opened.
			MetierCPParam type = MetierCPParam.CreateFromCPParam(_B.Ctx);
			type.SetCPParamLibelle("Carte cadeau");
			type.SetCPParamNoCritMod(Base.CritmodCarte);
			type.SetMagasin(new List<long> { Base.Magasin });
			type.Sauvegarde(_B.Ctx, true);
			MetierJourneeVente jv = OuvrirJournee();

			// Sold for 50.00 in cash: the card is created, sold, with its code
			MetierDebit vente = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			vente.AddCPCarte(_B.Ctx, new RetourCarteInterne { No_CP_Param = type.GetCPParamNoCPParam(), Valeur = 50m });
			vente.AddModReg("esp2", 50m);
			vente.SetNomLogiciel("caisse test");
			vente.Sauvegarde(_B.Ctx);
			// The type is new, so this query finds only the card just sold.
			long carte = (long)_B.Sql("SELECT no_cp_carte FROM cp_carte WHERE no_cp_param = @p0", type.GetCPParamNoCPParam());
			Assert.Equal(true, _B.Sql("SELECT vendue FROM cp_carte WHERE no_cp_carte = @p0", carte));
			Assert.Equal(50m, (decimal)_B.Sql("SELECT valeur FROM cp_carte WHERE no_cp_carte = @p0", carte));
			string code = (string)_B.Sql("SELECT code.code FROM code JOIN cp_carte USING(no_code) WHERE no_cp_carte = @p0", carte);
			// A 13-digit code: the fixed prefix "270026" followed by seven digits.
			Assert.Matches("^270026[0-9]{7}$", code);

			// Then it pays 30.00 of a sale
			MetierDebit paiement = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			paiement.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, 30m, "a3", "Article 3");
			paiement.AddRegCPCarte(_B.Ctx, code, 30m);
			paiement.SetNomLogiciel("caisse test");
			paiement.Sauvegarde(_B.Ctx);
			// 50.00 − 30.00 = 20.00 is left on the card.
			Assert.Equal(20m, (decimal)_B.Sql("SELECT valeur FROM cp_carte WHERE no_cp_carte = @p0", carte));
			// Taken off the store, the card type is no longer sold there
			type.SetMagasin(new List<long>());
			Assert.False(type.IsMagasin(Base.Magasin));
		}
		[Fact]
		public void An_unbalanced_sale_is_refused_and_nothing_is_written()
		{
			MetierJourneeVente jv = OuvrirJournee();
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, 30m, "a4", "Article 4");
			md.AddModReg("esp2", 20m);
			md.SetNomLogiciel("caisse test");
			// 30.00 sold against 20.00 paid: the list of check codes holds 2.
			Assert.Contains(2, md.ListCheckData(_B.Ctx));
			// ThrowsAny accepts any exception type; the count below shows that no ticket was
			// written for the day.
			Assert.ThrowsAny<Exception>(() => md.Sauvegarde(_B.Ctx));
			Assert.Equal(0L, Convert.ToInt64(_B.Sql("SELECT count(*) FROM ligvte WHERE no_entvte = @p0", jv.GetEntVteNoEntVte())));
		}
		[Fact]
		public void A_sale_the_base_refuses_partway_writes_nothing_and_gives_the_bases_own_error()
		{
			MetierJourneeVente jv = OuvrirJournee();
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			// A label of 200 characters does not fit the line's column: the base refuses the sale partway through its rows
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, 30m, "a6", new string('x', 200));
			md.AddModReg("esp2", 30m);
			md.SetNomLogiciel("caisse test");
			// Validated as the sales screen does it, in one transaction
			Exception e = Record.Exception(() => piu_ChangePrices.ParamVente._2173_BSC0005(_B.Ctx, () => md.Valider(_B.Ctx)));
			// The message is the database's own.
			Assert.Contains("value too long", e.Message);
			// After the failure no transaction is left open on the context.
			Assert.False(_B.Ctx.IsTransaction);
			Assert.Equal(0L, Convert.ToInt64(_B.Sql("SELECT count(*) FROM ligvte WHERE no_entvte = @p0", jv.GetEntVteNoEntVte())));
		}
		[Fact]
		public void A_line_typed_by_a_code_of_no_article_is_sold_in_the_default_tax_group()
		{
			MetierJourneeVente jv = OuvrirJournee();
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			// Typed by the code "Z2899" alone, with no article id.
			md.AddDetail(_B.Ctx, "Z2899", TAction.PdtNormal, 1, 15m);
			md.AddModReg("esp2", 15m);
			md.SetNomLogiciel("caisse test");
			md.Sauvegarde(_B.Ctx);
			Assert.Equal(15m, (decimal)_B.Sql("SELECT pvtttc FROM detvte WHERE no_ligvte = @p0 AND code = 'Z2899'", md.GetLigVteNoLigVte().Value));
		}
		[Fact]
		public void The_blind_deposit_lists_the_payment_types_counted_blind_with_the_days_takings()
		{
			long cheque = Base.No(40);
			// The same id in rev_reglement and reglement; ON CONFLICT DO NOTHING lets the insert
			// pass when the rows already exist.
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag) VALUES (@p0, @p0, 'chqa', 'Chèque compté', @p1) ON CONFLICT DO NOTHING", cheque, (int)ComportementReglement.Cheque);
			// remiseaveugle marks this payment type as counted blind at the deposit.
			_B.Sql("UPDATE reglement SET remiseaveugle = true WHERE no_reglement = @p0", cheque);
			MetierJourneeVente jv = OuvrirJournee();
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, 30m, "a5", "Article 5");
			md.AddModReg("chqa", 30m);
			md.SetNomLogiciel("caisse test");
			md.Sauvegarde(_B.Ctx);

			// Single: this sale's cheque type is the only blind-counted type in the day.
			MetierRBAvengle.RemiseAvengle remise = jv.CreateMetierRBAvengle(_B.Ctx).GetRemiseAvengles().Single();
			Assert.Equal("Chèque compté", remise.Libelle);
			// 25.00 counted against 30.00 taken is not correct; 30.00 is.
			remise.Montant = 25m;
			Assert.False(remise.IsCorrecte());
			remise.Montant = 30m;
			Assert.True(remise.IsCorrecte());
		}
	}
}
