using DalvaFen;
using RepGestionBase.Utilitaire.IMessage;
using System.Net.Http;
using Vega.PolarisMailing;

namespace norroZo.IMail
{
    public class UMessageSMS : UMessageProcessor
    {
        public override string ID => "sms";

        public override UMessageHandler.Supports Supporting
            => UMessageHandler.Supports.MailsSMS;

        public override string SchemeName { get => LoadResources.LoadPack.Translate("SMS"); }

        public override bool Match(string recipient)
        {
            // Case-sensitive, unlike CleanRecipient, which removes the prefix in any case and also
            // trims.
            return recipient.StartsWith("sms://");
        }

        public string CleanRecipient(string recipient)
        {
            if (recipient.ToLower().StartsWith("sms://"))
                recipient = recipient.Substring(6);

            return recipient.Trim();
        }

        /// <summary>
        /// Returns null for fewer than 4 characters, both before and after spaces, dots and dashes
        /// are removed. Numbers starting with "+" are returned as they are, and any culture code
        /// other than the three handled, including null, gives null.
        /// </summary>
        public static string IntPhoneNumber(string phoneNumber, string isoPays)
        {
            if (phoneNumber == null || phoneNumber.Length < 4)
                return null;
            phoneNumber = phoneNumber.Replace(" ", "").Replace(".", "").Replace("-", "");
            if (phoneNumber.Length < 4)
                return null;
            if (phoneNumber.StartsWith("+"))
                return phoneNumber;
            switch (isoPays)
            {
                case "fr-FR":
                    // A leading 0 is dropped as the national trunk prefix, so "0612345678" gives
                    // "+33612345678"; "33612345678" and "612345678" give the same result.
                    if (phoneNumber.StartsWith("0"))
                        return "+33" + phoneNumber.Substring(1);
                    // Only an 11-digit number starting with 33 is treated as already carrying the
                    // country code; "33612345678" becomes "+33612345678".
                    if (phoneNumber.StartsWith("33") && phoneNumber.Length == 11)
                        return "+" + phoneNumber;
                    return "+33" + phoneNumber;
                case "fr-BE":
                    // For Belgium and Switzerland the first character is removed whatever it is,
                    // so fr-BE "0471123456" gives "+32471123456".
                    return "+32" + phoneNumber.Substring(1);
                case "fr-CH":
                    return "+41" + phoneNumber.Substring(1);
            }
            return null;
        }

        /// <summary>
        /// Accepts only numbers whose part after the 3-character country code starts as checked
        /// below; for example "+33612345678" splits into "+33" and "612345678" and passes. With the
        /// default null isoPays, only numbers already starting with "+" can normalize and pass.
        /// </summary>
        public static bool IsCompatible(string phoneNumber, string isoPays = null)
        {
            phoneNumber = IntPhoneNumber(phoneNumber, isoPays);
            if (phoneNumber == null)
                return false;

            string Ind = phoneNumber.Substring(0, 3);
            phoneNumber = phoneNumber.Substring(3);
            switch (Ind)
            {
                case "+33":
                    return phoneNumber.StartsWith("6") || phoneNumber.StartsWith("7");
                case "+32":
                    return phoneNumber.StartsWith("6") || phoneNumber.StartsWith("7");
                case "+41":
                    return phoneNumber.StartsWith("336") || phoneNumber.StartsWith("337");
            }
            return false;
        }

        /// <summary>
        /// The API key header is the customer code, a slash, then the hex SHA-1 of the ASCII bytes
        /// of a fixed salt followed by the licence passphrase. The caller owns and must dispose the
        /// returned client.
        /// </summary>
        public static HttpClient CreateSmsApiHttpClient(IOLicence.IOLicence licence)
        {
            return new HttpClient
            {
                DefaultRequestHeaders =
                {
                    { "X-Api-Key", licence.CustomerCode + "/" + IOLicence.Sha1Hash.HexaHash(System.Text.Encoding.ASCII.GetBytes("API_KEY_SALT_PLACEHOLDER" + licence.Passphrase)) }
                }
            };
        }

        public override void Process(RepGestionBase.ContexteReplicateur ctx, UMessage msg, System.Collections.Generic.IEnumerable<string> recipients, System.Collections.Generic.List<UMessage.Bouncing> bouncingList)
        {
            var NumDest = new System.Collections.Generic.HashSet<string>();

            foreach (var recipient in recipients)
            {
                try
                {
                    string mail = CleanRecipient(recipient);
                    if (mail != "")
                    {
                        mail = IntPhoneNumber(recipient.Replace("sms://",""), "fr-FR");
                        if (mail == null) 
                            throw new System.Exception(LoadResources.LoadPack.StringFormat("Le numéro {0} n'est pas pris en charge par le système", recipient.Replace("sms://", "")));
                        NumDest.Add(mail);
                    }
                }
                catch (System.Exception ex)
                {
                    // A rejected number bounces only its own recipient, and the loop goes on with
                    // the rest.
                    bouncingList.Add(new UMessage.Bouncing(ex, recipient));
                }
            }

            if (NumDest.Count > 0)
            {
                // An empty or whitespace-only body sends nothing and bounces nothing.
                string SMSBody = msg.SmallBody.Trim();

                if (SMSBody.Length > 0)
                {
                    _ = ctx.UserParams;
                    string pgwType = "vega";
                    // Only the vega type sends; an empty or other type throws
                    // NotSupportedException out of Process instead of adding a bounce.
                    if(pgwType.Trim().ToLower() == "vega")
                    {
                        using (ctx.LogDoing("Envoi SMS de {0} vers {1}", msg.SenderName, TemplateObjet.API.FormatString.Liste(", ", NumDest)))
                        {
                            try
                            {
                                // AppendLine uses Environment.NewLine, so two numbers give
                                // "number", "+33612345678" and "+32471123456" on separate lines.
                                var numbers = new System.Text.StringBuilder();
                                numbers.AppendLine("number");
                                foreach (string phone in NumDest)
                                {
                                    numbers.AppendLine(phone);
                                }

                                if(numbers.Length > 0)
                                {
                                    // The account code comes from the daemon's licence, while the
                                    // API key is built from the context's IOLicence.
                                    var accountCode = ctx.Daemon.Licence.CustomerCode;

                                    using (var client = CreateSmsApiHttpClient(ctx.IOLicence))
                                    {
                                        var polarisClient = new CampaignsClient(client);
                                        // The async post runs on the thread pool and is waited on
                                        // synchronously, so Process stays synchronous and does not
                                        // need the caller's synchronization context. Any exception
                                        // from PostCampaignAsync is rethrown by GetResult into the
                                        // catch below.
                                        System.Threading.Tasks.Task.Run(async () =>
                                        {
                                                await polarisClient.PostCampaignAsync(new CampaignModification
                                                {
                                                    AccountCode = accountCode,
                                                    CampaignType = JobTypes.PremiumSMS,
                                                    IsAdvertising = false,
                                                    Name = string.Format("IMsg de {0} : {1}", msg.SenderName, msg.Subject),
                                                    Message = SMSBody,
                                                    Title = msg.Subject,
                                                    Recipients = numbers.ToString()
                                                }, true).ConfigureAwait(false);
                                                }).ConfigureAwait(false).GetAwaiter().GetResult();
                                    }
                                }

                            }
                            catch (System.Exception ex)
                            {
                                // For a WebException carrying an HTTP 500 response, a non-empty
                                // response body replaces the exception, so the bounce shows the
                                // server's message.
                                if (ex is System.Net.WebException wex && wex.Response is System.Net.HttpWebResponse hReponse && hReponse.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                                {
                                    using (var Reader = new System.IO.StreamReader(hReponse.GetResponseStream()))
                                    {
                                        var RMessage = Reader.ReadToEnd();
                                        if (RMessage.Length > 0)
                                            ex = new System.Exception(RMessage);
                                    }
                                }
                                var str = new string[NumDest.Count];
                                NumDest.CopyTo(str);
                                for (int i = 0; i < str.Length; i++)
                                    str[i] = "sms://" + str[i];
                                bouncingList.Add(new UMessage.Bouncing(ex, str, true));
                            }
                        }
                    }
                    else if (pgwType == "")
                    {
                        throw new System.NotSupportedException(LoadResources.LoadPack.StringFormat("Envois des SMS désactivés (aucune passerelle définie)", pgwType));
                    }
                    else
                    {
                        throw new System.NotSupportedException(LoadResources.LoadPack.StringFormat("Type de passerelle SMS inconnu ({0}), types supportés : vega", pgwType));
                    }
                }
            }
        }
    }
}
