/*
 * Runs a three-call exchange with a remote JSON-over-HTTP service for a sale, using the nested
 * data-contract classes as request and response bodies. AddDetaxe authenticates to get a token,
 * totals the sale's positive-quantity lines per tax rate, and posts those totals to
 * beginrequestdetax. It returns the token and, through an out parameter, the conditions and modes
 * the service offers. FinaliseDetaxe needs that same token plus a chosen condition id and mode id.
 * It posts customer and invoice details to endrequestdetax and stores the returned detax token on
 * the payment line, replicating it when the line has a number. It then returns the text that
 * getonlineurl gives for the two tokens.
 */
using evroBex;
using DalvaFen;
using EComportementReglement = DalvaFen.ComportementReglement;
using DalvaFen.Constantes;
using RepGestionBase;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;

namespace solsaVex.ExternalApi
{
    public partial class SolPayApi
    {
        /// <summary>
        /// One entry of the beginrequestdetax body, pairing a rate with the summed inclusive amount
        /// for that rate; with EmitDefaultValue false, a null field is left out of the JSON instead
        /// of written as null.
        /// </summary>
        [DataContract]
        public class POSSoftVenteTaxe
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public decimal? VATRate = default(decimal?);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public decimal? IVAT = default(decimal?);

            public POSSoftVenteTaxe() : base()
            {
            }
            /// <summary>
            /// Rate comes first, then amount; GetPOSSoftVenteTaxes passes a percentage such as 20
            /// and the total of all sale lines at that rate.
            /// </summary>
            public POSSoftVenteTaxe(decimal VATRate, decimal IVAT) : this()
            {
                this.IVAT = IVAT;
                this.VATRate = VATRate;
            }
        }

        /// <summary>
        /// Whole beginrequestdetax body; Amounts starts as an empty list so entries can be added
        /// straight after the parameterless constructor.
        /// </summary>
        [DataContract]
        public class POSSoftVenteTaxes
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public List<POSSoftVenteTaxe> Amounts = new List<POSSoftVenteTaxe>();

            public POSSoftVenteTaxes() : base()
            {
            }
        }


        [DataContract]
        public partial class POSSoftBeginRequestDetaxResult
        {
            /// <summary>
            /// One option in the beginrequestdetax response, grouping the modes that can be chosen
            /// under it.
            /// </summary>
            [DataContract]
            public class Condition
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public Guid? Id = default(Guid?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Label = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public List<Mode> Modes = new List<Mode>();
            }

            [DataContract]
            public class Mode
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Id = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Label = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? RefundAmount = default(decimal?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? ToPayAmount = default(decimal?);
            }

            /// <summary>
            /// Flat pair of one condition and one of its modes, so a caller can show or choose
            /// among all combinations in a single list.
            /// </summary>
            public class ConditionMode
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public Guid? IdCondition = default(Guid?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string LabelCondition = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string IdMode = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string LabelMode = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? RefundAmount = default(decimal?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? ToPayAmount = default(decimal?);

                public ConditionMode() : base()
                {
                }
                /// <summary>
                /// Both arguments are dereferenced, so neither may be null; the amounts are copied
                /// from the mode only.
                /// </summary>
                public ConditionMode(Condition c, Mode m) : this()
                {
                    IdCondition = c.Id;
                    LabelCondition = c.Label;
                    IdMode = m.Id;
                    LabelMode = m.Label;
                    RefundAmount = m.RefundAmount;
                    ToPayAmount = m.ToPayAmount;
                }
            }

            /// <summary>
            /// Has no initializer, so it stays null when the response carries no conditions;
            /// GetListeDetaxe checks for that.
            /// </summary>
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public List<Condition> Conditions;

            /// <summary>
            /// Flattens conditions times modes in response order: two conditions with 3 and 1 modes
            /// give 4 entries, the first three sharing the first condition's id and label; returns
            /// an empty list when Conditions is null.
            /// </summary>
            public List<ConditionMode> GetListeDetaxe()
            {
                List<ConditionMode> clist = new List<ConditionMode>();
                if (Conditions != null)
                {
                    foreach (var c in Conditions)
                    {
                        foreach (var m in c.Modes)
                        {
                            ConditionMode cm = new ConditionMode(c, m);
                            clist.Add(cm);
                        }
                    }
                }
                return clist;
            }
        }

        /// <summary>
        /// Body posted to endrequestdetax; Customer and Invoice stay null until set and are then
        /// left out of the JSON.
        /// </summary>
        [DataContract]
        public class POSSoftEndRequestDetax
        {
            /// <summary>
            /// Every field is a string; GetPOSSoftEndRequestDetax writes BirthDate as
            /// year-month-day and sets CountryFormat to describe how Country is coded.
            /// </summary>
            public class Client
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string id = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string FirstName = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string LastName = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Passport = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string PassportValidity = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Nationality = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string NationalityFormat = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string BirthDate = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Email = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Phone = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string DepartureDate = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Address = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string PostalCode = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string City = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Country = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string CountryFormat = default(string);
            }

            public class Vente
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Reference = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string PaymentMode = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public Product[] Products = default(Product[]);
            }

            /// <summary>
            /// One sold line; IVAT is the line total and UnitIVAT the unit price, with VATRate as a
            /// percentage.
            /// </summary>
            public class Product
            {
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Code = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Category = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public int? Quantity = default(int?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? UnitIVAT = default(decimal?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? IVAT = default(decimal?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public decimal? VATRate = default(decimal?);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string Description = default(string);
                [DataMember(EmitDefaultValue = false, IsRequired = false)]
                public string SerialNumber = default(string);
            }

            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public Client Customer = null;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public Vente Invoice = null;

            public POSSoftEndRequestDetax() : base()
            {
            }
        }

        /// <summary>
        /// Connection settings fixed at construction and reused by every request; _host already
        /// ends with the service path and a slash.
        /// </summary>
        private string _host;
        private string _affiliate;
        private string _login;
        private string _password;

        public SolPayApi(string host, string affiliate, string login, string password)
        {
            // Surrounding spaces are trimmed, then trailing slashes, then trailing backslashes, so
            // the service path is joined with exactly one slash whichever separator the setting
            // ended with.
            _host = host.Trim().TrimEnd('/').TrimEnd('\\') + @"/API/IPOSSoftService.svc/";
            _affiliate = affiliate;
            _login = login;
            _password = password;
        }

        /// <summary>
        /// Sends the three credentials URL-encoded in a GET query and returns the response body as
        /// the session token that the other calls take; GetResponse throws a WebException on a
        /// non-success status, so no token is returned in that case.
        /// </summary>
        public string Authenticate()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_host + string.Format("authenticate?affiliate={0}&login={1}&password={2}", HttpUtility.UrlEncode(_affiliate), HttpUtility.UrlEncode(_login), HttpUtility.UrlEncode(_password)));
            request.Method = "GET";
            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                string isdncosjson = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                // is returned string,
                // so return it
                if (isdncosjson is string)
                {
                    // The body is a JSON string literal, so only the enclosing double quotes are
                    // stripped: a body of "abc" in quotes becomes abc; escape sequences inside are
                    // not decoded.
                    return isdncosjson.ToString().Trim('"');
                }
            }
            return null;
        }

        /// <summary>
        /// Posts the per-rate totals as JSON with the token in the query, then reads the response
        /// straight from the stream into a POSSoftBeginRequestDetaxResult.
        /// </summary>
        public POSSoftBeginRequestDetaxResult BeginRequestDetax(string token, POSSoftVenteTaxes POSSoftVenteTaxes)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_host + string.Format("beginrequestdetax?token={0}", HttpUtility.UrlEncode(token)));
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";


            // Serializing into memory first gives the JSON as a string; StreamWriter's default
            // UTF-8 encoding then matches the declared charset.
            DataContractJsonSerializer js = new DataContractJsonSerializer(POSSoftVenteTaxes.GetType());
            MemoryStream msObj = new MemoryStream();
            js.WriteObject(msObj, POSSoftVenteTaxes);
            String jsonObject = Encoding.UTF8.GetString(msObj.ToArray());

            StreamWriter sw = new StreamWriter(request.GetRequestStream());
            sw.Write(jsonObject);
            // Closing the writer flushes the body and closes the request stream, which has to
            // happen before GetResponse sends the request.
            sw.Close();

            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                DataContractJsonSerializer jsonserializer = new DataContractJsonSerializer(typeof(POSSoftBeginRequestDetaxResult));
                object isdncosjson = jsonserializer.ReadObject(resp.GetResponseStream());

                // The as cast yields null rather than throwing if the result is not a
                // POSSoftBeginRequestDetaxResult.
                return isdncosjson as POSSoftBeginRequestDetaxResult;
            }
        }

        /// <summary>
        /// The condition and mode ids must come from the result of BeginRequestDetax under the same
        /// token; the response body is a quoted string, unquoted the same way as in Authenticate,
        /// and is the detax token used by GetOnLineUrl.
        /// </summary>
        public string EndRequestDetax(string token, string conditionid, string modeid, POSSoftEndRequestDetax POSSoftEndRequestDetax)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_host + string.Format("endrequestdetax?token={0}&condition={1}&mode={2}", HttpUtility.UrlEncode(token), HttpUtility.UrlEncode(conditionid), HttpUtility.UrlEncode(modeid)));
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";

            DataContractJsonSerializer js = new DataContractJsonSerializer(POSSoftEndRequestDetax.GetType());
            MemoryStream msObj = new MemoryStream();
            js.WriteObject(msObj, POSSoftEndRequestDetax);
            String jsonObject = Encoding.UTF8.GetString(msObj.ToArray());

            StreamWriter sw = new StreamWriter(request.GetRequestStream());
            sw.Write(jsonObject);
            sw.Close();

            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                string isdncosjson = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                // is returned string,
                // so return it
                if (isdncosjson is string)
                {
                    return isdncosjson.ToString().Trim('"');
                }
            }
            return null;
        }

        /// <summary>
        /// Needs both the session token and the detax token from EndRequestDetax; returns the
        /// unquoted response text.
        /// </summary>
        public string GetOnLineUrl(string token, string detaxtoken)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_host + string.Format("getonlineurl?token={0}&detaxtoken={1}", HttpUtility.UrlEncode(token), HttpUtility.UrlEncode(detaxtoken)));
            request.Method = "GET";
            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                string isdncosjson = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                // is returned string,
                // so return it
                if (isdncosjson is string)
                {
                    return isdncosjson.ToString().Trim('"');
                }
            }
            return null;
        }


        /// <summary>
        /// Groups sale lines with a quantity above zero by Taxe1 and sums PVTTTC_Reel per group.
        /// Lines with Taxe1 1.2 worth 10 and 5 plus one line with 1.055 worth 3 give two entries:
        /// (20, 15) and (5.5, 3). Lines with zero or negative quantity are not counted.
        /// </summary>
        private static POSSoftVenteTaxes GetPOSSoftVenteTaxes(MetierDebit MetierDebit)
        {
            POSSoftVenteTaxes ppt = new POSSoftVenteTaxes();
            Dictionary<decimal, decimal> tvataux = new Dictionary<decimal, decimal>();
            foreach (MetierDebit.DetVte dv in MetierDebit.GetDetVtes())
            {
                if (dv.QT_Vte > default(int))
                {
                    if (!tvataux.ContainsKey(dv.Taxe1))
                    {
                        tvataux.Add(dv.Taxe1, 0m);
                    }
                    tvataux[dv.Taxe1] += dv.PVTTTC_Reel;
                }
            }
            foreach (var kvp in tvataux)
            {
                // A key of 1.2 gives (1.2 - 1) * 100 = 20, and 1.055 gives 5.5.
                ppt.Amounts.Add(new POSSoftVenteTaxe((kvp.Key - 1m) * 100, kvp.Value));
            }
            return ppt;
        }

        /// <summary>
        /// Builds the endrequestdetax body from the sale. Customer fields are filled only for a
        /// member, so a non-member sale sends an empty customer object.
        /// </summary>
        private static POSSoftEndRequestDetax GetPOSSoftEndRequestDetax(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
        {
            POSSoftEndRequestDetax POSSoftEndRequestDetax = new POSSoftEndRequestDetax();
            POSSoftEndRequestDetax.Customer = new POSSoftEndRequestDetax.Client();
            if (MetierDebit.IsMembre())
            {
                POSSoftEndRequestDetax.Customer.id = MetierDebit.MetierCarteClient.GetCarteClientNoMembre()?.ToString();
                POSSoftEndRequestDetax.Customer.LastName = MetierDebit.MetierCarteClient.GetMembreNom();
                POSSoftEndRequestDetax.Customer.FirstName = MetierDebit.MetierCarteClient.GetMembrePrenom();
                DateTime? d = MetierDebit.MetierCarteClient.GetCarteClientDateDeNaissance();
                if (d != null)
                {
                    // Zero-padded year-month-day, so a birth date on the 7th of March 1985 gives
                    // 1985-03-07.
                    POSSoftEndRequestDetax.Customer.BirthDate = string.Format("{0:0000}-{1:00}-{2:00}", d.Value.Year, d.Value.Month, d.Value.Day);
                }
                POSSoftEndRequestDetax.Customer.Email = MetierDebit.MetierCarteClient.GetMembreMail1();
                POSSoftEndRequestDetax.Customer.Address = MetierDebit.MetierCarteClient.GetMembreAddressFull();
                POSSoftEndRequestDetax.Customer.City = MetierDebit.MetierCarteClient.GetMembreVille();
                POSSoftEndRequestDetax.Customer.PostalCode = MetierDebit.MetierCarteClient.GetMembreCodePostal();
                POSSoftEndRequestDetax.Customer.Phone = MetierDebit.MetierCarteClient.GetMembreTel1();
                // The second phone number is used only when the first is null or empty.
                if (POSSoftEndRequestDetax.Customer.Phone == null || POSSoftEndRequestDetax.Customer.Phone == "")
                {
                    POSSoftEndRequestDetax.Customer.Phone = MetierDebit.MetierCarteClient.GetMembreTel2();
                }
                if (MetierDebit.MetierCarteClient.GetMembreNoPays() != null)
                {
                    // Looked up only when the member has a country number; the country's ISO 3166
                    // alpha-3 code is sent in upper case.
                    POSSoftEndRequestDetax.Customer.Country = ContexteMetier.UserParams.SystemCache.Pays.GetByNo(MetierDebit.MetierCarteClient.GetMembreNoPays()?.ToString(), true).ISO3166a3.ToUpper();
                }
                // Set for every member, even when no country number was found and Country stays
                // null.
                POSSoftEndRequestDetax.Customer.CountryFormat = "CODE_ISO3";
            }

            POSSoftEndRequestDetax.Invoice = new POSSoftEndRequestDetax.Vente();
            // OTHER remains when no payment line qualifies. Each qualifying card, cheque or cash
            // line overwrites the value, so the last one in GetModRegs order wins. A qualifying
            // line of any other kind leaves the value as it was.
            POSSoftEndRequestDetax.Invoice.PaymentMode = "OTHER";
            foreach (var mr in MetierDebit.GetModRegs(true))
            {
                // Masking with CompteurEncaissements isolates the counter part of the behaviour
                // flags; lines counted as detax, discounts and return vouchers are skipped.
                if ((mr.ComportementReglement & EComportementReglement.CompteurEncaissements) != EComportementReglement.CompteurEncaissementsDetaxe && mr.IsRemise == false && mr.IsBonRetour == false)
                {
                    if ((mr.ComportementReglement & EComportementReglement.CompteurEncaissements) == EComportementReglement.CompteurEncaissementsCarte)
                    {
                        POSSoftEndRequestDetax.Invoice.PaymentMode = "CB";
                    }
                    else if ((mr.ComportementReglement & EComportementReglement.CompteurEncaissements) == EComportementReglement.CompteurEncaissementsCheques)
                    {
                        POSSoftEndRequestDetax.Invoice.PaymentMode = "CHECK";
                    }
                    else if ((mr.ComportementReglement & EComportementReglement.CompteurEncaissements) == EComportementReglement.CompteurEncaissementsEspeces)
                    {
                        POSSoftEndRequestDetax.Invoice.PaymentMode = "CASH";
                    }
                }
            }

            // The invoice reference is the sale line number put through the document-ticket
            // formatter.
            POSSoftEndRequestDetax.Invoice.Reference = ProcedureFormatage.PFormatNF525DocumentTicket(null, null, new object[] { MetierDebit.GetLigVteNoLigVte() });

            List<POSSoftEndRequestDetax.Product> plist = new List<POSSoftEndRequestDetax.Product>();
            foreach (var dv in MetierDebit.GetDetVtes())
            {
                // Same quantity filter as GetPOSSoftVenteTaxes, so the products sent here add up
                // to the per-rate totals sent at the begin step.
                if (dv.QT_Vte > default(int))
                {
                    POSSoftEndRequestDetax.Product p = new POSSoftEndRequestDetax.Product();
                    p.Category = dv.LibelleRFS;
                    p.Code = dv.Code;
                    p.Description = dv.FormatDescriptif();
                    p.IVAT = dv.PVTTTC_Reel;
                    // Same conversion as the per-rate totals: a Taxe1 of 1.2 gives 20.
                    p.VATRate = (dv.Taxe1 - 1m) * 100;
                    p.UnitIVAT = dv.PV;
                    p.Quantity = dv.QT_Vte;
                    plist.Add(p);
                }
            }
            POSSoftEndRequestDetax.Invoice.Products = plist.ToArray();
            return POSSoftEndRequestDetax;
        }



        /// <summary>
        /// First half of the exchange: builds a client from the four user parameters,
        /// authenticates, and posts the sale's tax totals. The caller must keep the returned token
        /// and pick a condition and mode from the out result to pass to FinaliseDetaxe.
        /// </summary>
        public static string AddDetaxe(ContexteMetier ContexteMetier, MetierDebit MetierDebit, out POSSoftBeginRequestDetaxResult POSSoftBeginRequestDetaxResult)
        {
            SolPayApi sp = new SolPayApi(ContexteMetier.UserParams.GetString("ParamsSolPayAdresseServeur"),
                    ContexteMetier.UserParams.GetString("ParamsolPayKeyMagasin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayLogin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayPW"));
            string token = sp.Authenticate();

            POSSoftVenteTaxes POSSoftVenteTaxes = GetPOSSoftVenteTaxes(MetierDebit);
            POSSoftBeginRequestDetaxResult pbdr = sp.BeginRequestDetax(token, POSSoftVenteTaxes);
            POSSoftBeginRequestDetaxResult = pbdr;
            return token;
        }


        /// <summary>
        /// Second half: the token must be the one AddDetaxe returned, and IdCondition and idMode a
        /// pair from its result, for example from GetListeDetaxe. The detax token is written to
        /// Modreg.TransacId before the URL is requested.
        /// </summary>
        public static string FinaliseDetaxe(ContexteMetier ContexteMetier, MetierDebit MetierDebit, string token, MetierDebit.ModReg Modreg, string IdCondition, string idMode)
        {
            SolPayApi sp = new SolPayApi(ContexteMetier.UserParams.GetString("ParamsSolPayAdresseServeur"),
                    ContexteMetier.UserParams.GetString("ParamsolPayKeyMagasin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayLogin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayPW"));

            POSSoftEndRequestDetax POSSoftEndRequestDetax = GetPOSSoftEndRequestDetax(ContexteMetier, MetierDebit);
            string DetaxToken = sp.EndRequestDetax(token, IdCondition, idMode, POSSoftEndRequestDetax);

            Modreg.TransacId = DetaxToken;
            // Replication is queued only when the payment line already has a number; otherwise
            // only the in-memory TransacId changes.
            if (Modreg.No_ModReg != null)
            {
                // Queues an update of the transacid column of that modreg row at Huge priority as
                // a data-send job.
                ContexteMetier.SendToReplicateur(new RepGestionBase.Replication.InsUpdateMagic("modreg", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("transacid", DetaxToken) }, Modreg.No_ModReg), RepPriorities.Huge, JobTypes.DataSend);

            }
            // A third request under the same session token, returning the text of the getonlineurl
            // response.
            return sp.GetOnLineUrl(token, DetaxToken);
        }
    }
}
