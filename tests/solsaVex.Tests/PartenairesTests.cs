/*
 * Calls the partner clients against local servers on free ports. SolPayApi authenticates, asks for
 * a refund offer on one amount and ends the request into a slip whose online URL it then asks for.
 * The web shop client posts customer numbers with its user name and password.
 */
using System.Linq;
using System.Net;
using SolPay;
using solsaVex.ExternalApi;
using WebShop;
using Xunit;

namespace solsaVex.Tests
{
	/// <summary>
	/// Les partenaires : la détaxe SolPay et la boutique en ligne, sur leurs remplaçants.
	/// </summary>
	public partial class solsaVexTests
	{
		[Fact]
		public void A_tax_free_refund_is_asked_then_finalised_on_solpay()
		{
			using (SolPayService solpay = new SolPayService(PortLibre()))
			{
				SolPayApi api = new SolPayApi("http://127.0.0.1:" + solpay.Port + "/", "MAG-1", "caisse", "secret");
				string jeton = api.Authenticate();
				SolPayApi.POSSoftVenteTaxes montants = new SolPayApi.POSSoftVenteTaxes();
				// One amount entry built from 20 and 120; the single offer returned refunds 20.
				montants.Amounts.Add(new SolPayApi.POSSoftVenteTaxe(20m, 120m));
				var offre = api.BeginRequestDetax(jeton, montants).GetListeDetaxe().Single();
				Assert.Equal(20m, offre.RefundAmount);

				var detaxe = new SolPayApi.POSSoftEndRequestDetax { Invoice = new SolPayApi.POSSoftEndRequestDetax.Vente { Reference = "T-0042", PaymentMode = "CB" } };
				// The returned slip id keys the server's Detaxes, which keeps the invoice sent and
				// the store as store key, "/", till.
				string bordereau = api.EndRequestDetax(jeton, offre.IdCondition.ToString(), offre.IdMode, detaxe);
				Assert.Equal("T-0042", (string)solpay.Detaxes[bordereau]["Invoice"]["Reference"]);
				Assert.Equal("MAG-1/caisse", (string)solpay.Detaxes[bordereau]["Magasin"]);
				Assert.EndsWith("/bordereau/" + bordereau, api.GetOnLineUrl(jeton, bordereau));
				// An unknown token makes GetOnLineUrl throw WebException.
				Assert.Throws<WebException>(() => api.GetOnLineUrl("inconnu", bordereau));
			}
		}

		[Fact]
		public void The_web_shop_is_told_of_customers_with_its_credentials()
		{
			using (WebShopService boutique = new WebShopService(PortLibre(), "polaris", "secret"))
			{
				// Leading zeros are dropped on the way: "0017" arrives as "17".
				Assert.True(new SiliconSaladApi("http://127.0.0.1:" + boutique.Port, "polaris", "secret").Customers(new[] { "0017", "42" }));
				Assert.Equal(new[] { "17", "42" }, boutique.Clients);
				// A wrong password makes Customers throw WebException.
				Assert.Throws<WebException>(() => new SiliconSaladApi("http://127.0.0.1:" + boutique.Port, "polaris", "faux").Customers(new[] { "5" }));
			}
		}
	}
}
