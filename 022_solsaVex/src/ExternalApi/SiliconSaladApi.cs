/*
 * Sends an HTTP GET with Basic credentials to a customers endpoint for a list of customer codes
 * and reports whether the server answered 200 OK. A test class calls it with one code. The
 * constructor keeps the raw host as a URI for the credential cache and builds the API base from a
 * trimmed copy. Customers joins that base with one codes[] query parameter per code.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using solsaVex.ClientApi.Meta;
using static torbeZo.MetierClient;
using solsaVex.ClientApi.WebConnect;
using System;
using RepGestionBase;
using LoadResources;
using norroZo.Utilitaire;
using static norroZo.MetaCentral;
using static ralrifen_GestionStock.Metier.Mouvement.MetierModele;
using TemplateObjet;
using RepClient;
using static evroBex.MetierDebit;
using evroBex.MetierCotisation;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using TemplateObjet.API;
using System.Web;
using System.Security.Cryptography.X509Certificates;

namespace solsaVex.ExternalApi
{
    public class SiliconSaladApi
    {
        private String _host;
        private Uri _hostGeneral;
        private String _Username;
        private String _password;
        public SiliconSaladApi(string host, string Username, string password)
        {
            this._hostGeneral = new Uri(host);
            this._host = $"{host.Trim().TrimEnd('/').TrimEnd('\\')}/api/polaris/";
            this._Username = Username;
            this._password = password;
        }

        /// <summary>
        /// Null or empty input returns true without sending any request. Otherwise the result is
        /// true only for status 200. HttpWebRequest.GetResponse throws a WebException for error
        /// statuses, so those reach the caller as exceptions instead of returning false.
        /// </summary>
        public Boolean Customers(String[] Codes)
        {
            if (Codes == null || Codes.Length == 0)
                return true;

            string url = $"{this._host}customers?";
            int count = 0;
            //codes[]=1&codes[]=2&codes[]=3
            foreach (String code in Codes)
            {
                if (count > 0)
                    url += "&";
                // Leading zeros are stripped before URL encoding, so the codes "0017" and "17"
                // give the same parameter codes[]=17.
                url += $"codes[]={HttpUtility.UrlEncode(code.TrimStart('0'))}";
                count++;
            }
            var httpRequest = (HttpWebRequest)WebRequest.Create(url);
            httpRequest.Method = "GET";
            httpRequest.ContentType = "application/json; charset=utf-8";

            NetworkCredential networkCredential = new NetworkCredential(this._Username, this._password);
            CredentialCache myNetworkCredential = new CredentialCache();
            // The credentials are registered for the host URI with the Basic scheme. The cache
            // matches requests by URI prefix, which covers the /api/polaris/ URL built from the
            // same host.
            myNetworkCredential.Add(this._hostGeneral, "Basic", networkCredential);
            httpRequest.Credentials = myNetworkCredential;

            using (var httpResponse = httpRequest.GetResponse() as HttpWebResponse)
            {
                if (httpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                    return true;
            }

            return false;
        }
    }

    [TestClass]
    public class SiliconSaladTestUni
    {
        string host = "https://www.shop.example";
        string login = "api-user@shop.example";
        string password = "<password>";

        [TestMethod]
        public void TestBegin()
        {
            SiliconSaladApi api = new SiliconSaladApi(host, login, password);
            Assert.IsTrue(api.Customers(new String[] { "17" }));
        }
    }

}
