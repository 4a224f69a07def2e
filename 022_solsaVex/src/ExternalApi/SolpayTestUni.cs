/*
 * Integration tests that call the remote service through SolPayApi with the host and credentials
 * held in the fields below. They pass only when that service answers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace solsaVex.ExternalApi
{
    [TestClass]
    public class SolpayTestUni
    {
        string host = @"https://core.solpay.com";
        string affiliate = "YOUR_AFFILIATE";
        string login = "YOUR_LOGIN";
        string password = "YOUR_PASSWORD";

        /// <summary>
        /// Passes when authentication returns any token; a failed request throws and fails the test
        /// instead.
        /// </summary>
        [TestMethod]
        public void TestConnexion()
        {
            SolPayApi sp = new SolPayApi(host, affiliate, login, password);
            Assert.IsNotNull(sp.Authenticate());
        }

        /// <summary>
        /// Runs the whole exchange in order: authenticate, begin with two per-rate totals, end with
        /// two products matching those totals, then ask for the URL with both tokens.
        /// </summary>
        [TestMethod]
        public void TestBegin()
        {
            SolPayApi sp = new SolPayApi(host, affiliate, login, password);
            string token = sp.Authenticate();
            Assert.IsNotNull(token);
            SolPayApi.POSSoftVenteTaxes ppt = new SolPayApi.POSSoftVenteTaxes();
            SolPayApi.POSSoftVenteTaxe ptva1 = new SolPayApi.POSSoftVenteTaxe();
            // The rate is written as a percentage, the same form GetPOSSoftVenteTaxes produces
            // from a tax factor.
            ptva1.VATRate = 20.00000M;
            ptva1.IVAT = 200.10M;
            SolPayApi.POSSoftVenteTaxe ptva2 = new SolPayApi.POSSoftVenteTaxe();
            ptva2.VATRate = 5.5M;
            ptva2.IVAT = 100.10M;
            ppt.Amounts.Add(ptva1);
            ppt.Amounts.Add(ptva2);
            SolPayApi.POSSoftBeginRequestDetaxResult pbdr = sp.BeginRequestDetax(token, ppt);
            Assert.IsNotNull(pbdr);


            SolPayApi.POSSoftEndRequestDetax pser = new SolPayApi.POSSoftEndRequestDetax();
            pser.Customer = new SolPayApi.POSSoftEndRequestDetax.Client();
            pser.Customer.FirstName = "durand";
            pser.Customer.LastName = "paul";
            pser.Customer.id = "1";

            pser.Invoice = new SolPayApi.POSSoftEndRequestDetax.Vente();
            pser.Invoice.PaymentMode = "Carte";
            pser.Invoice.Reference = "1";

            List<SolPayApi.POSSoftEndRequestDetax.Product> plist = new List<SolPayApi.POSSoftEndRequestDetax.Product>();

            SolPayApi.POSSoftEndRequestDetax.Product p = new SolPayApi.POSSoftEndRequestDetax.Product();
            p.Category = "vetement";
            p.Code = "17";
            p.Description = "vetement test";
            // Each product matches one begin entry: 200.10 at 20 and 100.10 at 5.5, as the
            // production path builds them from the same sale lines.
            p.IVAT = 200.10M;
            p.VATRate = 20;
            p.UnitIVAT = 200.10M;
            p.Quantity = 1;
            plist.Add(p);

            p = new SolPayApi.POSSoftEndRequestDetax.Product();
            p.Category = "vetement 2 ";
            p.Code = "24";
            p.Description = "vetement 2 test";
            p.IVAT = 100.10M;
            p.VATRate = 5.5M;
            p.UnitIVAT = 100.10M;
            p.Quantity = 1;
            plist.Add(p);

            pser.Invoice.Products = plist.ToArray();

            // Takes the first condition and its third mode, so the response must hold at least one
            // condition with three or more modes, or the indexing throws.
            string detoken = sp.EndRequestDetax(token, pbdr.Conditions[0].Id.ToString(), pbdr.Conditions[0].Modes[2].Id, pser);
            Assert.IsNotNull(detoken);

            Assert.IsNotNull(sp.GetOnLineUrl(token, detoken));
            
        }
    }
}
