/*
 * Runs till scenarios on vouchers and prepaid cards through the shared VenteTests helpers. The
 * steps are: set up a payment kind or card, scan articles, settle, close the sale, then read the
 * database or the debit to check what was written.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using evroBex.Tests;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The till's vouchers and prepaid cards: a voucher's code typed twice, two credit notes of one sale, an unsold card typed by its code.
	/// </summary>
	public partial class VenteTests
	{
		[Fact]
		public void Le_code_d_un_bon_tape_deux_fois_reprend_son_reglement()
		{
			// A voucher is saved first so its generated code exists before the sale asks for it.
			ralrifen_GestionStock.Metier.Vente.MetierBon bon = new ralrifen_GestionStock.Metier.Vente.MetierBon();
			bon.SetBonDateEmis(_C.B.Ctx, DateTime.Today);
			bon.SetBonTypeBon(_C.B.Ctx, DalvaFen.ComportementReglement.Avoir);
			bon.SetBonMontant(20m);
			bon.SetBonNoMonnaies(Base.Monnaie);
			bon.Sauvegarde(_C.B.Ctx);
			// Registers the credit-note payment kind the voucher's code is settled through;
			// repeating the insert does nothing.
			Reglement(Base.No(96), "avb", "Avoir", DalvaFen.ComportementReglement.Avoir);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			// The code is first used as payment and then typed again. The single remaining payment
			// of 20 shows the second entry reuses the existing settlement rather than adding one.
			Regler(vente, bon.GetBonCode());
			Taper(vente, bon.GetBonCode());
			Caisse.Calme();
			Assert.Equal(20m, Debit(vente).GetModRegs().Single().Rg);
		}

		[Fact]
		public void Deux_avoirs_d_une_vente_ont_chacun_leur_code()
		{
			Reglement(Base.No(97), "avd", "Avoir", DalvaFen.ComportementReglement.Avoir);
			StandardVentesNF525 vente = Vendre();
			// Article 2600001 costs 40, so after the quantity becomes -1, the total awaited is
			// -40.
			Saisir(vente, "2600001");
			// The article returned: its quantity set to -1
			BDetailVente lignes = vente.ListDetvte;
			lignes.EditCase(0, lignes.Qte.PosIndex);
			((Listes.EditBoxSaisie)lignes.GetControlSaisie()).Edit.Text = "-1";
			// The edit is committed by calling BListView's non-public ValidetedEdit with direction
			// Suivant, as moving to the next cell would.
			typeof(Listes.BListView).GetMethod("ValidetedEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(lignes, new object[] { Listes.EventArgsEdit.SensValidation.Suivant, lignes.ColSelect });
			Caisse.Attendre(() => Debit(vente).GetTotalDetail() == -40m, "le retour");
			// -25 and -15 together cover the -40 return, in two separate credit notes.
			Regler(vente, "avd", -25m);
			Regler(vente, "avd", -15m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			// Counts distinct voucher codes on the payments of the highest sale line among this
			// class's sales; two notes must give two codes.
			Assert.Equal(2L, _C.B.Sql("SELECT count(DISTINCT c.code) FROM modreg AS m JOIN bon AS b USING (no_bon) JOIN code AS c ON (c.no_code = b.no_code) WHERE m.no_ligvte = (SELECT max(no_ligvte) FROM ligvte WHERE no_ligvte IN " + Ventes + ")"));
		}

		[Fact]
		public void La_carte_prepayee_non_vendue_tapee_par_son_code_se_vend_au_montant_donne()
		{
			TypeDeCarte(false);
			_C.B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2700260000021', 12) ON CONFLICT DO NOTHING", Base.No(98));
			// The card is inserted unsold with a value of 0 and today's date, attached to the card
			// settings of the test criterion, so the sale must supply its amount.
			_C.B.Sql("INSERT INTO cp_carte (no_cp_carte, no_cp_param, no_code, valeur, date_emit) SELECT @p0, no_cp_param, @p0, 0, current_date FROM cp_param WHERE no_critmod = @p1", Base.No(98), Base.CritmodCarte);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2700260000021");
			// The amount on the card given in the card dialog
			GestionVteBis.Cartepaiement.AddInfoCarteNF525 dialogue = Caisse.Fenetre<GestionVteBis.Cartepaiement.AddInfoCarteNF525>();
			Caisse.Calme();
			// Sets the amount in the card dialog; the sale then collects 30 in cash.
			Caisse.Champ<NumericUpDown>(dialogue, "vValeur").Value = 30m;
			Caisse.Champ<Button>(dialogue, "vOk").PerformClick();
			Caisse.Calme();
			Regler(vente, "esp2", 30m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			// After the close, the card must read as sold, with the value given in the dialog.
			Assert.Equal("true 30.00000", _C.B.Sql("SELECT vendue || ' ' || valeur FROM cp_carte WHERE no_cp_carte = @p0", Base.No(98)));
		}
	}
}
