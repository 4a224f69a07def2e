/*
 * Checks a till sale's tax-free payment against a local SolPayService whose URL and store key are
 * put in the parameters. The "dtx" payment mode is seeded with the Detaxe behaviour, then a sales
 * day and one debit are created. Every POSSoft step (refused request, accepted request,
 * validation, cancel) runs on that same debit, so each step depends on the lines and payments
 * added before it.
 */
using System;
using System.Linq;
using DalvaFen;
using evroBex;
using SolPay;
using solsaVex.ExternalApi;
using Xunit;
using Base = evroBex.Tests.Base;

namespace solsaVex.Tests
{
	/// <summary>
	/// La détaxe d'une vente à la caisse : la session POSSoft que le paiement détaxé ouvre sur SolPay (son remplaçant).
	/// </summary>
	public partial class solsaVexTests
	{
		[Fact]
		public void A_tax_free_payment_opens_a_solpay_session_above_100_euros_only_and_its_refund_is_validated_once()
		{
			using (Base b = new Base())
			using (SolPayService solpay = new SolPayService(PortLibre()))
			{
				b.Params.SetValue("ParamsSolPayAdresseServeur", "http://127.0.0.1:" + solpay.Port + "/");
				b.Params.SetValue("ParamsolPayKeyMagasin", "MAG-1");
				// Both payment tables get the same "dtx" row with the Detaxe flag; ON CONFLICT DO
				// NOTHING keeps a row that is already there from failing the test.
				b.Sql("INSERT INTO rev_reglement (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, 'dtx', 'Détaxe', @p1, @p2) ON CONFLICT DO NOTHING", Base.No(40), (int)ComportementReglement.Detaxe, Base.Monnaie);
				b.Sql("INSERT INTO reglement (no_reglement, no_rev_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, 'dtx', 'Détaxe', @p1, @p2) ON CONFLICT DO NOTHING", Base.No(40), (int)ComportementReglement.Detaxe, Base.Monnaie);
				MetierJourneeVente jv = MetierJourneeVente.CreateMetierJourneeVente(b.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true);
				jv.Sauvegarde(b.Ctx, true);
				MetierDebit md = jv.CreateDebit(b.Ctx, Base.Vendeur);
				// Two items at 40 make a sale of 80, paid entirely by the tax-free mode.
				md.AddDetail(b.Ctx, (long?)Base.SousFamille, 2, 40m, "a1", "Article 1");
				MetierDebit.ModReg petit = md.AddModReg("dtx", 80m);
				Assert.True(petit.IsDetaxe);

				// At 80 the request comes back as ERROR with MINIMUM_AMOUNT.
				var refus = md.ProcessPOSSoftBeginRequestDetax(b.Ctx, new SolPayApi.POSSoftBeginRequestDetax(null, "Suisse", petit.Montant, "1200"));
				Assert.Equal(SolPayApi.POSSoftBeginRequestDetaxResult.Result.ERROR, refus.ProcessingResult);
				Assert.Equal("MINIMUM_AMOUNT", refus.ErrorCode);

				// A third item at 40 brings the sale to 120, and the same request is then
				// accepted.
				md.AddDetail(b.Ctx, (long?)Base.SousFamille, 1, 40m, "a2", "Article 2");
				var demande = md.ProcessPOSSoftBeginRequestDetax(b.Ctx, new SolPayApi.POSSoftBeginRequestDetax(null, "Suisse", 120m, "1200"));
				Assert.Equal(SolPayApi.POSSoftBeginRequestDetaxResult.Result.OK, demande.ProcessingResult);
				Assert.Equal(7, demande.Action);
				Assert.Equal("MAG-1", demande.AdvertiserCode);
				// The "shop" refund mode offers 20 on the 120.
				Assert.Equal(20m, demande.GetListeDetaxe().Single(m => m.IdMode == "shop").RefundAmount);
				Assert.Equal(MetierDebit.RetourDePaiementDetaxe.Aucun, md.GetPOSSoftBeginRequestRetourPaiement());

				// The validation takes the advertiser code and session from the accepted request;
				// its flag is true when that request had no error code.
				var validation = new SolPayApi.POSSoftValidateRefundParameter(demande.AdvertiserCode, demande.Session, demande.ErrorCode == null);
				Assert.True(md.ProcessPOSSoftValidateRefund(validation));
				// The server's session for this request is now marked REFUNDED.
				Assert.Equal("REFUNDED", (string)solpay.Sessions[demande.Session]["Etat"]);
				// A refund is validated once, and once made it can no longer be cancelled
				Assert.False(md.ProcessPOSSoftValidateRefund(validation));
				Assert.False(md.ProcessPOSSoftCancel(b.Ctx, new SolPayApi.POSSoftCancelParameter(demande.AdvertiserCode, demande.Session, null)));
			}
		}
	}
}
