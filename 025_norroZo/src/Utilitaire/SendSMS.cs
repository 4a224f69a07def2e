/*
 * Client for a remote SMS messaging API, reached over HTTPS at one fixed host. The constructor
 * derives a login from the licence and sets it on a single HttpClient, which every later call
 * reuses. Each public method calls one endpoint and turns the reply into an int, text, a Travail
 * parsed from JSON, or a list of them. A server 500 reply with a body becomes an Exception
 * carrying that body. Message text is transliterated before sending, and the nested types model
 * jobs, messages and invalid-address reports.
 */
using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using RepClient;
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using TemplateObjet;
using System.ComponentModel;

namespace norroZo.Utilitaire
{
    public class SendSMS
    {
        // make a object for HttpClient
        NetworkLayer.Utilitaires.HttpClient _CommApiCall;
        const string _Address = "comm-api.example";

        /// <summary>
        /// Credentials are set once here, so an instance keeps the login of the licence it was
        /// created with.
        /// </summary>
        public SendSMS(ContexteMetier ContexteMetier)
        {
            _CommApiCall = new NetworkLayer.Utilitaires.HttpClient();

            var Credentials = SimpleCredentials(ContexteMetier);

            _CommApiCall.SetCredentials(_Address, Credentials.id, Credentials.passphrase);
        }

        /// <summary>
        /// Upper-cases the licence ID. For IDs starting with "PL-", it drops that prefix and then
        /// the last dash segment, but only when at least two dashes remain: "pl-ab-cd-01" gives
        /// "AB-CD", while "pl-abc-01" gives "ABC-01" because its one dash is both first and last.
        /// The passphrase is passed through unchanged.
        /// </summary>
        private (string id, string passphrase) SimpleCredentials(ContexteMetier ContexteMetier)
        {
            var sid = ContexteMetier.IOLicence.LicenceID.ToUpper();
            var pass = ContexteMetier.IOLicence.Passphrase;

            if (sid.StartsWith("PL-"))
            {
                sid = sid.Substring(3);

                var i = sid.LastIndexOf('-');
                if (i > 0 && sid.IndexOf('-') != i)
                {
                    sid = sid.Substring(0, i);
                }
            }
            return (sid, pass);
        }

        /// <summary>
        /// Downloads the balance as plain text and parses it with Convert.ToInt32, so a non-numeric
        /// reply throws FormatException. An exception other than WebException is not rethrown, so
        /// strReponse keeps its default "0" and the method returns 0.
        /// </summary>
        public int GetSoldeSMS(ContexteMetier ContexteMetier)
        {
            string strReponse = "0";
            try
            {
                strReponse = _CommApiCall.DownloadString(string.Format("https://{0}/api/obtenirSoldeSMS.php", _Address));
            }
            catch (Exception e)
            {
                // A 500 reply with a non-empty body is rethrown as a plain Exception whose message
                // is that body. Every other WebException, including a 500 with an empty body, is
                // rethrown as caught. The other endpoint methods repeat this pattern.
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                // Only the server text survives here; the new Exception does not
                                // wrap the WebException or its status code.
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            return Convert.ToInt32(strReponse);
        }
        
        /// <summary>
        /// Posts the reference date as yyyy-MM-dd, asks for the report in HTML and returns the raw
        /// reply decoded as UTF-8. If a non-Web exception is caught, ret stays empty and an empty
        /// string is returned.
        /// </summary>
        public string GetReleveUtilisation(ContexteMetier ContexteMetier, DateTime DateRef)
        {
            var vars = new NameValueCollection();
            vars.Add("date", string.Format("{0:yyyy-MM-dd}", DateRef));
            vars.Add("format", "HTML");

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/obtenirReleveUtilisation.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }

            return System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length);
        }

        /// <summary>
        /// Creates an SMS job. The body and the recipient list are transliterated with ConvertChar
        /// one character at a time, while Titre is sent as given. message_publicite is always "1",
        /// and envoyer is "1" only when EnvoiAuto is true. The reply is parsed into the created
        /// Travail.
        /// </summary>
        public Travail SetEnvoiPublicPostage(ContexteMetier ContexteMetier, string Titre, string Corp, System.Text.StringBuilder PublicPostage, bool EnvoiAuto = false)
        {
            var vars = new NameValueCollection();

            System.Text.StringBuilder CorpConvert = new System.Text.StringBuilder();
            for (int i = 0; i < Corp.Length; i++) { CorpConvert.Append(ConvertChar(Corp[i])); }

            System.Text.StringBuilder PubConvert = new System.Text.StringBuilder();
            for (int i = 0; i < PublicPostage.Length; i++) { PubConvert.Append(ConvertChar(PublicPostage[i])); }

            vars.Add("message_type", ((int)TypeMessage.SMS).ToString());
            vars.Add("message_titre", Titre);
            vars.Add("message_sujet", "");
            vars.Add("message_corps", CorpConvert.ToString());
            vars.Add("message_publicite", "1");
            vars.Add("envoyer", (EnvoiAuto ? "1" : "0"));
            vars.Add("destinataires", PubConvert.ToString());

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/creerEnvoi.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            return Travail.LoadFromJSON(System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length));
        }

        /// <summary>
        /// Maps a character to a plain replacement for SMS text. It strips the accents it lists,
        /// for example 'ä' to "a" and 'Æ' to "AE", and writes '$' as "USD". It leaves è, é, ê, à,
        /// â, î, ô, ù and û untouched, and returns any unlisted character as it is.
        /// </summary>
        static string ConvertChar(char Char)
        {
            switch (Char)
            {
                case 'ë':
                    return "e";
                case 'á':
                case 'ã':
                case 'ä':
                case 'å':
                    return "a";
                case 'ì':
                case 'í':
                case 'ï':
                    return "i";
                case 'ò':
                case 'ó':
                case 'õ':
                case 'ö':
                    return "o";
                case 'ú':
                case 'ü':
                    return "u";
                case 'ÿ':
                    return "y";
                case 'ç':
                    return "c";
                case 'æ':
                    return "ae";
                case 'Ë':
                    return "E";
                case 'Á':
                case 'Ä':
                case 'Å':
                    return "A";
                case 'Ì':
                case 'Í':
                case 'Ï':
                    return "I";
                case 'Ò':
                case 'Ó':
                case 'Õ':
                case 'Ö':
                    return "O";
                case 'Ù':
                case 'Ü':
                    return "U";
                case 'Ý':
                    return "Y";
                case 'Ç':
                    return "C";
                case 'Æ':
                    return "AE";
                case '$':
                    return "USD";
                default:
                    return Char.ToString();
            }
        }

        /// <summary>
        /// Broader transliteration, used for the sender name through ConvertSansAccent. Unlike
        /// ConvertChar it also maps è, é, ê, à, â, î, ô, ù, û, È, É, Ê, À, Â, Î, Ú and Û, so
        /// "Événement" becomes "Evenement"; '$' still becomes "USD".
        /// </summary>
        static string ConvertCharFULL(char Char)
        {
            switch (Char)
            {
                case 'è':
                case 'é':
                case 'ê':
                case 'ë':
                    return "e";
                case 'à':
                case 'á':
                case 'â':
                case 'ã':
                case 'ä':
                case 'å':
                    return "a";
                case 'ì':
                case 'í':
                case 'î':
                case 'ï':
                    return "i";
                case 'ò':
                case 'ó':
                case 'ô':
                case 'õ':
                case 'ö':
                    return "o";
                case 'ù':
                case 'ú':
                case 'û':
                case 'ü':
                    return "u";
                case 'ÿ':
                    return "y";
                case 'ç':
                    return "c";
                case 'æ':
                    return "ae";
                case 'È':
                case 'É':
                case 'Ê':
                case 'Ë':
                    return "E";
                case 'À':
                case 'Á':
                case 'Â':
                case 'Ä':
                case 'Å':
                    return "A";
                case 'Ì':
                case 'Í':
                case 'Î':
                case 'Ï':
                    return "I";
                case 'Ò':
                case 'Ó':
                case 'Õ':
                case 'Ö':
                    return "O";
                case 'Ù':
                case 'Ú':
                case 'Û':
                case 'Ü':
                    return "U";
                case 'Ý':
                    return "Y";
                case 'Ç':
                    return "C";
                case 'Æ':
                    return "AE";
                case '$':
                    return "USD";
                default:
                    return Char.ToString();
            }
        }

        /// <summary>
        /// Applies ConvertCharFULL to every character of chaine. A null chaine throws
        /// NullReferenceException on Length.
        /// </summary>
        private string ConvertSansAccent(string chaine)
        {
            System.Text.StringBuilder ConvertSA = new System.Text.StringBuilder();
            for (int i = 0; i < chaine.Length; i++)
            {
                ConvertSA.Append(ConvertCharFULL(chaine[i]));
            }
            return ConvertSA.ToString();
        }

        /// <summary>
        /// Posts only the job id and returns the job as the server reports it after scheduling.
        /// SetAnnulerEnvoi and SetObtenirTravail follow the same shape against their own endpoints.
        /// </summary>
        public Travail SetPlanifierEnvoi(ContexteMetier ContexteMetier, int id_travail)
        {
            var vars = new NameValueCollection();
            vars.Add("id_travail", id_travail.ToString());

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/planifierEnvoi.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            return Travail.LoadFromJSON(System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length));
        }

        public Travail SetAnnulerEnvoi(ContexteMetier ContexteMetier, int id_travail)
        {
            var vars = new NameValueCollection();
            vars.Add("id_travail", id_travail.ToString());

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/annulerEnvoi.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            return Travail.LoadFromJSON(System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length));
        }

        /// <summary>
        /// GetObtenirHistorique calls this once per listed id, so each job in a history costs one
        /// more request.
        /// </summary>
        public Travail SetObtenirTravail(ContexteMetier ContexteMetier, int id_travail)
        {
            var vars = new NameValueCollection();
            vars.Add("id_travail", id_travail.ToString());

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/obtenirTravail.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            return Travail.LoadFromJSON(System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length));
        }

        /// <summary>
        /// The history endpoint returns only job ids. Newlines and brackets become spaces and the
        /// text is split on commas, so "[12,\n34]" yields " 12" and " 34 ", which trim to 12 and 34
        /// and are each fetched with SetObtenirTravail. A reply of "[]" leaves one blank piece,
        /// which is skipped, giving an empty list.
        /// </summary>
        public List<Travail> GetObtenirHistorique(ContexteMetier ContexteMetier, DateTime datedebut, DateTime datefin)
        {
            var vars = new NameValueCollection();
            vars.Add("date_debut", string.Format("{0:yyyy-MM-dd}", datedebut));
            vars.Add("date_fin", string.Format("{0:yyyy-MM-dd}", datefin));

            byte[] ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/obtenirHistorique.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }

            List<Travail> Return = new List<Travail>();
            foreach (var id_trv in System.Text.Encoding.UTF8.GetString(ret, 0, ret.Length).Replace('\n', ' ').Replace('[', ' ').Replace(']', ' ').Split(','))
            {
                var id = id_trv.Trim('\n').Trim();
                if (id != "")
                {
                    Return.Add(SetObtenirTravail(ContexteMetier, Convert.ToInt32(id)));
                }
            }
            return Return;
        }

        /// <summary>
        /// Appends parsed entries to AdresseInvalides and returns an int. It returns 0 once a reply
        /// containing ';' has been parsed or when the reply is empty; otherwise it returns the
        /// reply text parsed as an int, or -1 if that parse fails.
        /// </summary>
        public int GetAdressesInvalidesSMS(ContexteMetier ContexteMetier, int id_travail, List<AdresseInvalide> AdresseInvalides)
        {
            string strResultat = "0";
            try
            {
                var vars = new NameValueCollection();
                vars.Add("id_travail", id_travail.ToString());
                var res = _CommApiCall.UploadValues(string.Format("https://{0}/api/obtenirAdressesInvalides.php", _Address), vars);
                strResultat = System.Text.Encoding.UTF8.GetString(res, 0, res.Length);

                // A ';' anywhere marks a report. The first line and the last element after
                // splitting on '\n' are skipped, so "a;b;c\n0601;X;2\n" parses only "0601;X;2" and
                // adds one entry with Tel "0601", PTT "X" and EchecPermanent.
                if (strResultat.IndexOf(';') >= 0)
                {
                    var valeurs = strResultat.Split('\n');
                    strResultat = "0";

                    for (int i = 1; i < valeurs.Length - 1; i++)
                    {
                        var data = valeurs[i].Split(';');
                        // Lines with fewer than three fields are ignored, and fields after the
                        // third are not read.
                        if (data.Length >= 3)
                        {
                            // An unparsable third field leaves coderetour at -1, which falls to
                            // Inconnue in the switch below.
                            int coderetour = -1;
                            try
                            {
                                coderetour = Convert.ToInt32(data[2]);
                            }
                            catch
                            {
                            }

                            var adrInval = new AdresseInvalide();
                            adrInval.Tel = data[0];
                            adrInval.PTT = data[1];
                            switch (coderetour)
                            {
                                case 0:
                                    adrInval.CodeDeRetour = CodeDeRetour.Bloquer;
                                    break;
                                case 2:
                                    adrInval.CodeDeRetour = CodeDeRetour.EchecPermanent;
                                    break;
                                case 16:
                                    adrInval.CodeDeRetour = CodeDeRetour.EchecTemporaire;
                                    break;
                                default:
                                    adrInval.CodeDeRetour = CodeDeRetour.Inconnue;
                                    break;
                            }

                            AdresseInvalides.Add(adrInval);
                        }
                    }
                }
                else if (strResultat == "")
                {
                    strResultat = "0";
                }
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
            // Starting at -1 means a reply that is neither a report nor a number returns -1
            // instead of throwing.
            int Return = -1;
            try
            {
                Return = Convert.ToInt32(strResultat);
            }
            catch
            {
            }
            return Return;
        }

        /// <summary>
        /// Sends the sender name after full transliteration through ConvertSansAccent and returns
        /// nothing. Errors surface through the same rethrow pattern as the other calls.
        /// </summary>
        public void SetExpediteur(ContexteMetier ContexteMetier, string Expediteur)
        {
            var vars = new NameValueCollection();
            vars.Add("expediteur", ConvertSansAccent(Expediteur));

            var ret = new byte[0];
            try
            {
                ret = _CommApiCall.UploadValues(string.Format("https://{0}/api/changerExpediteur.php", _Address), vars);
            }
            catch (Exception e)
            {
                if (e is WebException webEx)
                {
                    if (webEx.Response is HttpWebResponse webResponse && webResponse.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                        {
                            string error = reader.ReadToEnd();
                            if (error.Length > 0)
                            {
                                e = new Exception(error);
                            }
                        }
                    }
                    throw e;
                }
            }
        }

        /// <summary>
        /// One row of the invalid-address report: Tel and PTT hold the first two fields as text,
        /// and CodeDeRetour holds the mapped third field.
        /// </summary>
        public class AdresseInvalide
        {
            public string Tel;
            public string PTT;
            public CodeDeRetour CodeDeRetour;
        }

        /// <summary>
        /// Numeric values equal the codes read from the report's third field. 0, 2 and 16 map to
        /// their members, and anything else, including unparsable text, becomes Inconnue (-1).
        /// </summary>
        public enum CodeDeRetour
        {
            [Description("Erreur de inconnue")]
            Inconnue = -1,
            [Description("Le client ne souhaite plus recevoir de SMS")]
            Bloquer = 0,
            [Description("Le numéro de téléphone est invalide ou inconnu")]
            EchecPermanent = 2,
            [Description("Le SMS n'a pu être distribué pour des raisons techniques")]
            EchecTemporaire = 16
        }

        /// <summary>
        /// Sent as its integer value, so SMS goes out as message_type "0".
        /// </summary>
        public enum TypeMessage
        {
            SMS = 0
        }

        /// <summary>
        /// Message content nested in a Travail, filled when a job reply is parsed from JSON.
        /// </summary>
        public class Message : SerializableJSON<Message>
        {
            public int id;
            public TypeMessage type;
            public string titre;
            public string sujet;
            public string corps;
            public bool publicite;
        }

        /// <summary>
        /// Job states 0 to 7 as received in Travail.statut; each Description holds the French label
        /// for that state.
        /// </summary>
        public enum StatutTravail
        {
            [Description("Nouveau")]
            Nouveau = 0,
            [Description("Planifié")]
            Planifie = 1,
            [Description("Préparation")]
            Preparation = 2,
            [Description("En cours")]
            Encours = 3,
            [Description("Terminé")]
            Termine = 4,
            [Description("Annulé")]
            Annule = 5,
            [Description("Erreur")]
            Erreur = 6,
            [Description("Attente")]
            Attente = 7
        }

        /// <summary>
        /// Job record parsed from the JSON replies of the create, schedule, cancel and get
        /// endpoints. Nb_Membre is the only field here marked [NonSerialized].
        /// </summary>
        public class Travail : SerializableJSON<Travail>
        {
            public int id_travail;
            public Message message;
            public DateTime date;
            public StatutTravail statut;
            [NonSerialized]
            public int Nb_Membre;
            public double credit_sms_prevu;
            public double credit_sms_reel;
            public int cpt_total_envoi;
            public int cpt_total_bloque;
            public int cpt_total_erreur;
            public int cpt_total_invalide;
        }
    }
}
