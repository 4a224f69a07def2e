/*
 * Geocodes a postal code and/or town name to latitude and longitude. It builds a geocode XML query
 * against the service address held in the user parameters, fetches it over HTTP and reads the
 * first location in the reply. LocaliseVille drives the flow: it checks the inputs and the
 * throttle, builds the URL, calls LocateQuery (which retries failed requests recursively), then
 * passes the text to ExtractLoc. An OVER_QUERY_LIMIT status stores a timestamp in a static field,
 * so every instance skips requests until more than a day has passed. CheckConnexionMaps is a
 * separate static probe of the same service root.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using RepGestionBase;
using System.Globalization;
using System.Net.Cache;

namespace torbeZo
{
    public class GeoLocalisation
    {
        public string cp = "";
        public string ville = "";
        public string nomPays = "";
        public string nomPaysCourt = "";
        /// <summary>
        /// Number of consecutive failed attempts in LocateQuery; reset to 0 on success or when the
        /// stored exception is rethrown.
        /// </summary>
        private int retries;
        /// <summary>
        /// Boxed DateTime of the last OVER_QUERY_LIMIT reply, or null when requests are allowed;
        /// being static, it blocks requests for all instances.
        /// </summary>
        private static Object overQueryLimitTime = null;

        /// <summary>
        /// Most recent request failure, rethrown by LocateQuery once the retries run out.
        /// </summary>
        Exception _LastException;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="cp">Code Postal</param>
        /// <param name="ville">Ville</param>
        /// <param name="nomPays">Nom du pays</param>
        /// <param name="nomPaysCourt">Code ISO2 du Pays</param>
        public GeoLocalisation(string cp, string ville, string nomPays, string nomPaysCourt)
        {
            this.cp = cp;
            this.ville = ville;
            this.nomPays = nomPays;
            this.nomPaysCourt = nomPaysCourt;
        }


        /// <summary>
        /// Localise une ville en fonction de son CP et/ou de son nom
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <returns>Une classe Localisation</returns>
        public Localisation LocaliseVille(ContexteMetier ContexteMetier)
        {
            // With nothing to search, or with automatic localisation disabled for the user, the
            // result is a Localisation left at lat 0, lng 0.
            if ((cp == "" && ville == "") || !ContexteMetier.UserParams.LocalComportement.AutoLocalisation)
                return new Localisation();

            StringBuilder url;
            bool isCP;
            string webResponse;

            if (overQueryLimitTime != null)
            {
                // The elapsed ticks become a date counted from year 1: after 10 hours it is
                // 0001-01-01 (Day 1), so the request is skipped; after 30 hours it is 0001-01-02
                // (Day 2), so the block is cleared.
                DateTime Duree = new DateTime(DateTime.Now.Ticks - ((DateTime)overQueryLimitTime).Ticks);
                if (Duree.Day > 1)
                    overQueryLimitTime = null;
                else
                    return new Localisation(); //ignore la requete
            }

            // Example: cp "75001", ville "Paris", nomPays "France", nomPaysCourt "FR" produce
            // address=75001+,Paris+France&region=FR&sensor=false&langage=FR after the base
            // address.
            url = new StringBuilder(ContexteMetier.UserParams.GetString("ParamsAdresseServiceCartes") + "/maps/api/geocode/xml?address=");
            isCP = false;

            if (cp != "")
            { 
                isCP = true;
                url.Append(cp + "+");
            }

            if (ville != "")
            {
                if (isCP)
                    url.Append(",");
                url.Append(ville + "+");
            }

            url.Append(nomPays + "&region=" + nomPaysCourt+ "&sensor=false&langage="+nomPaysCourt);

            webResponse = LocateQuery(url.ToString());

            if (webResponse == "")
                return new Localisation();
            else
                return ExtractLoc(webResponse);
        }

        /// <summary>
        /// Recupére les donnée envoyée par l'API Google.
        /// </summary>
        /// <param name="query">Requete à envoyer, doit contenir l'url de l'API</param>
        /// <returns>Retourne la réponse de google dès l'envoi du message</returns>
        private string LocateQuery(string query)
        {
            // From a fresh start, failures raise retries to 1, 2, 3 and 4, so four attempts are
            // made before the entry with 4 rethrows the last exception and resets the counter.
            if (retries > 3)
            {
                retries = 0;
                throw _LastException;
            }

            HttpWebResponse webResponse = null;
            System.IO.StreamReader responseReader = null;
            try
            {
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(query);
                webRequest.Method = "GET";
                webRequest.CachePolicy = noCachePolicy;
                webRequest.Timeout = 2500;

                // Pauses 100 ms before every attempt, retries included.
                System.Threading.Thread.Sleep(100);

                webResponse = (HttpWebResponse)webRequest.GetResponse();

                System.IO.Stream responseStream = System.IO.Stream.Null;

                responseStream = webResponse.GetResponseStream();

                responseReader = System.IO.StreamReader.Null;

                responseReader = new System.IO.StreamReader(responseStream, Encoding.UTF8);

                string ret = responseReader.ReadToEnd();

                retries = 0;
                return ret;

            }
            catch (Exception ex)
            {
                _LastException = ex;

                retries = retries + 1;
                // The retry runs inside this catch, so this attempt's finally block closes its
                // reader and response only after the nested call returns.
                return LocateQuery(query);
            }
            finally
            {
                if (responseReader != null)
                    responseReader.Close();

                if (webResponse != null)
                    webResponse.Close();
            }
        }

        /// <summary>
        /// Verifie la connexion internet.
        /// </summary>
        /// <returns>Valeur de la connexion</returns>
        public static bool CheckConnexionMaps()
        {
            bool ret = true;
            HttpWebResponse webResponse = null;

            try
            {
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(Parametre.CurrentUser.Params.GetString("ParamsAdresseServiceCartes") + "/");
                webRequest.Method = "GET";
                webRequest.CachePolicy = noCachePolicy;
                webRequest.Timeout = 3000;

                // GetResponse throws on timeouts and on error HTTP statuses, so any of these makes
                // the probe return false.
                webResponse = (HttpWebResponse)webRequest.GetResponse();
            }
            catch
            {
                ret = false;
            }
            finally
            {
                if (webResponse != null)
                    webResponse.Close();
            }

            return ret;
        }

        private Localisation ExtractLoc(string webResponse)
        {
            Localisation localisation = new Localisation();

            System.Xml.XmlDocument result = new System.Xml.XmlDocument();

            result.LoadXml(webResponse);
            System.Xml.XmlNodeList statusnode = result.GetElementsByTagName("status");

            string ret = "";
            // If several status elements exist, the text of the last one is kept.
            foreach (System.Xml.XmlNode anode in statusnode)
                ret = anode.InnerText;

            if (ret == "OK")
            {
                System.Xml.XmlNodeList nodeIter = result.GetElementsByTagName("location");
                if (nodeIter.Count > 0)
                {
                    System.Xml.XmlNode node = nodeIter[0];

                    try
                    {
                        // Relies on child order: the first child of location is read as latitude
                        // and the second as longitude. Both are parsed with the invariant culture
                        // so the dot is the decimal separator.
                        localisation.lat = decimal.Parse(node.ChildNodes[0].InnerText, CultureInfo.InvariantCulture);
                        localisation.lng = decimal.Parse(node.ChildNodes[1].InnerText, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        localisation.lat = 0;
                        localisation.lng = 0;
                    }
                }
            }
            else if (ret == "OVER_QUERY_LIMIT")
            {
                // Sets retries to 3, so a single further failure on this instance rethrows at
                // once.
                retries = 3; //ignore futur requete
                // Starts the one-day block checked at the top of LocaliseVille.
                overQueryLimitTime = DateTime.Now;
            }

            return localisation;
        }
    }

    public class Localisation
    {
        public decimal lat;
        public decimal lng;
    }
}
