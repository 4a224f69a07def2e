using evroBex;
using RepGestionBase;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace solsaVex.ExternalApi
{
    /// <summary>
    /// The POSSoft session of a tax-free refund: the sale asks for a session (begin request), the
    /// service answers what to do next (Action: 6 simple validation, 7 refund conditions, 11 refund
    /// to be made), then the till validates the refund or cancels the session.
    /// </summary>
    public partial class SolPayApi
    {
        public partial class POSSoftBeginRequestDetaxResult
        {
            public enum Result
            {
                OK,
                ERROR
            }

            [DataMember(Name = "ProcessingResult", EmitDefaultValue = false, IsRequired = false)]
            string _ProcessingResult = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string ErrorCode = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string Errors_Description = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string HelpLink = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string Session = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public int? Action = default(int?);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string AdvertiserCode = default(string);

            /// <summary>
            /// A missing or unknown result reads as an error.
            /// </summary>
            public Result ProcessingResult
            {
                get { return _ProcessingResult == Result.OK.ToString() ? Result.OK : Result.ERROR; }
            }
        }

        /// <summary>
        /// Body of possoftbeginrequestsimple: the country of the customer and the amount of the
        /// tax-free payment. The token goes in the query string; null: the call authenticates.
        /// </summary>
        [DataContract]
        public class POSSoftBeginRequestValidationSimple
        {
            public string Token;
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string CountryCode = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public decimal Amount = default(decimal);

            public POSSoftBeginRequestValidationSimple(string Token, string CountryCode, decimal Amount)
            {
                this.Token = Token;
                this.CountryCode = CountryCode;
                this.Amount = Amount;
            }
        }

        /// <summary>
        /// Body of possoftbeginrequestdetax: the simple request and the customer's postal code.
        /// </summary>
        [DataContract]
        public class POSSoftBeginRequestDetax : POSSoftBeginRequestValidationSimple
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string PostalCode = default(string);

            public POSSoftBeginRequestDetax(string Token, string CountryCode, decimal Amount, string PostalCode) : base(Token, CountryCode, Amount)
            {
                this.PostalCode = PostalCode;
            }
        }

        /// <summary>
        /// Body of possoftcancel. Controle, a control of the till, shows the service's refusal.
        /// </summary>
        [DataContract]
        public class POSSoftCancelParameter
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string AdvertiserCode = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string Session = default(string);
            public Control Controle;

            public POSSoftCancelParameter(string AdvertiserCode, string Session, Control Controle)
            {
                this.AdvertiserCode = AdvertiserCode;
                this.Session = Session;
                this.Controle = Controle;
            }
        }

        /// <summary>
        /// Body of possoftvalidaterefund: whether the refund was made, and the error otherwise.
        /// </summary>
        [DataContract]
        public class POSSoftValidateRefundParameter
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string AdvertiserCode = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string Session = default(string);
            [DataMember(IsRequired = false)]
            public bool Success = default(bool);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string ErrorCode = default(string);

            public POSSoftValidateRefundParameter(string AdvertiserCode, string Session, bool Success, string ErrorCode = null)
            {
                this.AdvertiserCode = AdvertiserCode;
                this.Session = Session;
                this.Success = Success;
                this.ErrorCode = ErrorCode;
            }
        }

        /// <summary>
        /// Body of possoftvalidationsimple.
        /// </summary>
        [DataContract]
        public class POSSoftValidationSimpleParameters
        {
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string AdvertiserCode = default(string);
            [DataMember(EmitDefaultValue = false, IsRequired = false)]
            public string Session = default(string);

            public POSSoftValidationSimpleParameters(string AdvertiserCode, string Session)
            {
                this.AdvertiserCode = AdvertiserCode;
                this.Session = Session;
            }
        }

        /// <summary>
        /// The session being run at the till (one sale at a time): the popups read its conditions,
        /// the validation and the cancel go through its token.
        /// </summary>
        public class DemandePOSSoft
        {
            public SolPayApi Api;
            public string Token;
            public MetierDebit MetierDebit;
            public POSSoftBeginRequestDetaxResult Resultat;
        }

        public static DemandePOSSoft DemandeEnCours;

        internal static SolPayApi FromParams(ContexteMetier ContexteMetier)
        {
            return new SolPayApi(ContexteMetier.UserParams.GetString("ParamsSolPayAdresseServeur"),
                    ContexteMetier.UserParams.GetString("ParamsolPayKeyMagasin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayLogin"),
                    ContexteMetier.UserParams.GetString("ParamsolPayPW"));
        }

        /// <summary>
        /// Begins a POSSoft session: possoftbeginrequestdetax for a POSSoftBeginRequestDetax,
        /// possoftbeginrequestsimple otherwise.
        /// </summary>
        public POSSoftBeginRequestDetaxResult BeginRequestPOSSoft(string token, POSSoftBeginRequestValidationSimple Demande)
        {
            return PostPOSSoft(Demande is POSSoftBeginRequestDetax ? "possoftbeginrequestdetax" : "possoftbeginrequestsimple", token, Demande);
        }

        /// <summary>
        /// Sends Corps as JSON to the action of the POSSoft service and reads its answer.
        /// </summary>
        public POSSoftBeginRequestDetaxResult PostPOSSoft(string action, string token, object Corps)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_host + string.Format("{0}?token={1}", action, HttpUtility.UrlEncode(token)));
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            MemoryStream msObj = new MemoryStream();
            new DataContractJsonSerializer(Corps.GetType()).WriteObject(msObj, Corps);
            byte[] octets = msObj.ToArray();
            using (Stream s = request.GetRequestStream())
            {
                s.Write(octets, 0, octets.Length);
            }
            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                return new DataContractJsonSerializer(typeof(POSSoftBeginRequestDetaxResult)).ReadObject(resp.GetResponseStream()) as POSSoftBeginRequestDetaxResult;
            }
        }
    }

    /// <summary>
    /// The sale's side of the POSSoft session (MetierDebit, in evroBex, cannot name these types).
    /// </summary>
    public static class MetierDebitPOSSoft
    {
        public static SolPayApi.POSSoftBeginRequestDetaxResult ProcessPOSSoftBeginRequestSimple(this MetierDebit MetierDebit, ContexteMetier ContexteMetier, SolPayApi.POSSoftBeginRequestValidationSimple Demande)
        {
            SolPayApi sp = SolPayApi.FromParams(ContexteMetier);
            if (Demande.Token == null)
            {
                Demande.Token = sp.Authenticate();
            }
            SolPayApi.POSSoftBeginRequestDetaxResult resultat = sp.BeginRequestPOSSoft(Demande.Token, Demande);
            MetierDebit.SetPOSSoftBeginRequestRetourPaiement(MetierDebit.RetourDePaiementDetaxe.Aucun);
            SolPayApi.DemandeEnCours = new SolPayApi.DemandePOSSoft { Api = sp, Token = Demande.Token, MetierDebit = MetierDebit, Resultat = resultat };
            return resultat;
        }

        public static SolPayApi.POSSoftBeginRequestDetaxResult ProcessPOSSoftBeginRequestDetax(this MetierDebit MetierDebit, ContexteMetier ContexteMetier, SolPayApi.POSSoftBeginRequestDetax Demande)
        {
            return ProcessPOSSoftBeginRequestSimple(MetierDebit, ContexteMetier, Demande);
        }

        /// <summary>
        /// Cancels the session on the service; a refusal is shown over Controle's window.
        /// </summary>
        public static bool ProcessPOSSoftCancel(this MetierDebit MetierDebit, ContexteMetier ContexteMetier, SolPayApi.POSSoftCancelParameter Parametre)
        {
            SolPayApi.DemandePOSSoft demande = SolPayApi.DemandeEnCours;
            SolPayApi sp = demande != null ? demande.Api : SolPayApi.FromParams(ContexteMetier);
            string token = demande != null ? demande.Token : sp.Authenticate();
            SolPayApi.POSSoftBeginRequestDetaxResult resultat = sp.PostPOSSoft("possoftcancel", token, Parametre);
            if (resultat.ProcessingResult == SolPayApi.POSSoftBeginRequestDetaxResult.Result.OK)
            {
                MetierDebit.SetPOSSoftBeginRequestRetourPaiement(MetierDebit.RetourDePaiementDetaxe.Aucun);
                return true;
            }
            Control controle = Parametre.Controle;
            if (controle != null && controle.IsHandleCreated)
            {
                controle.BeginInvoke(new Action(() =>
                {
                    using (new SolPayApi.PopupBtwResult(new SolPayApi.cls_common.PopupBtwResultParameter(resultat.Errors_Description, resultat.ErrorCode ?? "", resultat.HelpLink, controle.FindForm())))
                    {
                    }
                }));
            }
            return false;
        }

        /// <summary>
        /// Tells the service of the current session whether the refund was made; true if it takes it.
        /// </summary>
        public static bool ProcessPOSSoftValidateRefund(this MetierDebit MetierDebit, SolPayApi.POSSoftValidateRefundParameter Parametre)
        {
            SolPayApi.DemandePOSSoft demande = SolPayApi.DemandeEnCours;
            if (demande == null)
            {
                return false;
            }
            return demande.Api.PostPOSSoft("possoftvalidaterefund", demande.Token, Parametre).ProcessingResult == SolPayApi.POSSoftBeginRequestDetaxResult.Result.OK;
        }
    }
}
