using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LoadResources;
using RepClient.Utilitaires;
using DalvaFen.IO;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using TemplateObjet;
using TemplateObjet.API;


namespace norroZo.IMail
{
    // Syntaxe des envois MAIL :
    // mail://adresse

    public class UMessageMAIL : UMessageProcessor
    {
        private static Regex _MailAnalyzerChevron = new Regex("(?<name>.*)<(?<mail>[^>]+)>", RegexOptions.Compiled);
        /// <summary>
        /// Handles the "address (label)" form. It is only tried when the chevron pattern finds
        /// nothing.
        /// </summary>
        private static Regex _MailAnalyzerParenthesis = new Regex(@"(?<mail>.*)\((?<name>[^>]+)\)", RegexOptions.Compiled);

        public override string ID => "mail";
        public override UMessageHandler.Supports Supporting => UMessageHandler.Supports.Attachment | UMessageHandler.Supports.EMailLike;

        public override string SchemeName => LoadPack.Translate("Message électronique (mail)");

        public override bool Match(string recipient)
        {
            return recipient.StartsWith("mail://")
                || recipient.StartsWith("mailto://")
                || (recipient.Contains('@') && recipient.Contains('.') && !recipient.Contains("://"));
        }

        public string CleanRecipient(string recipient)
        {
            if (recipient.ToLower().StartsWith("mail://"))
                recipient = recipient.Substring(7);
            else if (recipient.ToLower().StartsWith("mailto://"))
                recipient = recipient.Substring(9);
            return recipient.Trim();
        }

        /// <summary>
        /// Returns the lowercased mail group from the first match of the chevron pattern, otherwise
        /// from the parenthesis pattern, otherwise the whole input lowercased. The parenthesis lock
        /// is taken inside the chevron lock, in the same order ExtractName uses, so the two methods
        /// never hold the locks in opposite order.
        /// </summary>
        public static string ExtractEmail(string recipient)
        {
            lock (_MailAnalyzerChevron)
            {
                MatchCollection matches = _MailAnalyzerChevron.Matches(recipient);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                        return match.Groups["mail"].Value.ToLower();
                }
                else
                {
                    lock (_MailAnalyzerParenthesis)
                    {
                        matches = _MailAnalyzerParenthesis.Matches(recipient);
                        if (matches.Count > 0)
                        {
                            foreach (Match match in matches)
                                return match.Groups["mail"].Value.ToLower();
                        }
                    }
                }
            }

            return recipient.ToLower();
        }

        public static string ExtractName(string recipient, string defaultValue = "")
        {
            lock (_MailAnalyzerChevron)
            {
                MatchCollection matches = _MailAnalyzerChevron.Matches(recipient);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                        return match.Groups["name"].Value;
                }
                else
                {
                    lock (_MailAnalyzerParenthesis)
                    {
                        matches = _MailAnalyzerParenthesis.Matches(recipient);
                        if (matches.Count > 0)
                        {
                            foreach (Match match in matches)
                                return match.Groups["name"].Value;
                        }
                    }
                }
            }

            return defaultValue;

        }

        /// <summary>
        /// Décode à partir d'un nom + mail type Nom <adresse>
        /// </summary>
        /// <returns></returns>
        public static MailAddress GetMailAddress(string source)
        {
            string mailAddress = ExtractEmail(source);
            string displayName = ExtractName(source);
            // Returns null instead of throwing when the extracted address is empty, lacks '@' or
            // '.', or contains a space. Otherwise the display name is encoded as UTF-8.
            if (mailAddress != "" && mailAddress.Contains('@') && mailAddress.Contains('.') && !mailAddress.Contains(' '))
            {
                return new MailAddress(mailAddress, displayName, Encoding.UTF8);
            }
            return null;
        }

        public static void SendMail(ContexteMetier ContexteMetier, ReplicationDaemon daemon, MailMessage msg, RepRemoteConfig cfg)
        {
            StringBuilder recipients = new StringBuilder();
            foreach (var addr in msg.To)
            {
                if (recipients.Length > 0)
                    recipients.Append("; ");
                recipients.Append(addr.Address);
            }
            using (var step = ContexteMetier.LogDoing("Envoi mail de {0} à {1} - {2}", msg.From?.ToString() ?? "?", recipients.ToString(), msg.Subject))
            {
                #region Préparation des messages 
                // Without a From address, the host must be configured and the first To address
                // stands in as sender. When From is already set, this whole block, host check
                // included, is skipped.
                if (msg.From == null)
                {
                    if (cfg.SmtpHost == null || cfg.SmtpHost == "")
                        throw new Exception(LoadPack.Translate("Passerelle mail non renseignée !"));
                    if (msg.From == null && msg.To.Count > 0)
                        msg.From = msg.To[0];
                    if (msg.From == null)
                        throw new Exception(LoadPack.Translate("Aucune adresse d'expédition définie pour le système !?"));
                }

                // Only IOException consumes a try: three retries follow the first attempt, so up
                // to four sends happen before the error propagates.
                int tries = 3; // Nbre de tentatives sur pb réseau "momentané"
                #endregion

                while (true)
                    try
                    {
                        // A new wait handle and client are created for every attempt, so a
                        // completion callback from an earlier attempt can only signal its own
                        // handle.
                        var waiter = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);
                        var smtp = new SmtpClient(cfg.SmtpHost, cfg.SmtpPort)
                        {
                            DeliveryMethod = SmtpDeliveryMethod.Network,
                            EnableSsl = cfg.SmtpSSL,
                        };

                        if (cfg.SmtpUser != "" || cfg.SmtpPassword != "")
                            smtp.Credentials = new System.Net.NetworkCredential(cfg.SmtpUser, cfg.SmtpPassword);

                        Exception err = null;
                        // The callback stores any error before signalling, so err is already set
                        // when the wait below returns.
                        smtp.SendCompleted += (sender, e) =>
                        {
                            try
                            {
                                err = e.Error;
                                waiter.Set();
                            }
                            catch (Exception) { } // pour gérer la fermeture du programme pendant un envoi...
                        };
                        step.SetProgress("envoi");
                        smtp.SendAsync(msg, null);
                        int time = 0;
                        // Polls every 500 ms. Each pass checks cancellation, adds 500 to time and
                        // rethrows a stored error. time exceeds 300000 on the 601st timed-out
                        // wait, about five minutes, which raises a TimeoutException that is not
                        // retried.
                        while (!waiter.WaitOne(500))
                        {
                            try
                            {
                                ContexteMetier.ProgressTraitment.CancelCheck();
                                time += 500;
                                if (err != null)
                                    throw err;
                                if (time > 300000) // 5 minutes
                                    throw new TimeoutException();
                            }
                            catch (CancelException)
                            {
                                // Aborts the pending send before the CancelException propagates to
                                // the caller.
                                smtp.SendAsyncCancel();
                                throw;
                            }
                        }
                        // After the signal, any completion error is thrown here so the catch
                        // clauses below can classify it.
                        if (err != null)
                            throw err;
                        return;
                    }
                    catch (IOException rneterr)
                    {
                        if (tries > 0)
                        {
                            ContexteMetier.Logs.Warning(rneterr, "Erreur de communication avec la passerelle mail, réessai");
                            tries--;
                        }
                        else
                            throw;
                    }
                    catch (SmtpException serr)
                    {
                        // SmtpFailedRecipientException derives from SmtpException and also lands
                        // here. Only a WebException cause with a name-resolution, connect or
                        // timeout status is replaced by a translated message. Everything else is
                        // rethrown unchanged, so Process can still match the recipient exception.
                        if (serr.InnerException is System.Net.WebException w)
                        {
                            if (w.Status == System.Net.WebExceptionStatus.NameResolutionFailure)
                                throw new Exception(LoadPack.StringFormat("L'hôte de passerelle mail {0} est inconnu", cfg.SmtpHost));
                            if (w.Status == System.Net.WebExceptionStatus.ConnectFailure)
                                throw new Exception(LoadPack.StringFormat("Erreur de connexion avec la passerelle mail {0}:{1}", cfg.SmtpHost, cfg.SmtpPort));
                            if (w.Status == System.Net.WebExceptionStatus.Timeout)
                                throw new Exception(LoadPack.StringFormat("La passerelle mail {0}:{1} ne répond pas", cfg.SmtpHost, cfg.SmtpPort));
                        }
                        throw;
                    }

            }
        }

        /// <summary>
        /// Applies the same containment check as the other processors. It returns basePath+name
        /// made absolute, or throws UnauthorizedAccessException when the result falls outside the
        /// separator-terminated base, compared ignoring case.
        /// </summary>
        private static string ResolveInside(string basePath, string name)
        {
            string root = Path.GetFullPath(basePath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(basePath + name);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException(string.Format("Chemin hors du dossier {0} : {1}", root, name));
            return full;
        }

        /// <summary>
        /// Teste si l'adresse est syntaxiquement valide
        /// </summary>
        /// <param name="mailAddress"></param>
        /// <returns></returns>
        public static bool IsMail(string mailAddress)
        {
            // Each ';'-separated part is lowercased and trimmed, and empty parts are skipped, so
            // an empty string counts as valid. A single part rejected by FormatString.IsMail makes
            // the whole string invalid.
            foreach (string mail in mailAddress.ToLower().Split(';'))
            {
                var m = mail.Trim();
                if (m != "" && !FormatString.IsMail(m))
                    return false;
            }
            return true;
        }

        public override void Process(ContexteReplicateur ctx, UMessage msg, IEnumerable<string> recipients, List<UMessage.Bouncing> bouncingList)
        {
            // Sets the maximum number of To addresses per MailMessage; recipients are taken from
            // the queue in groups of this size.
            int nb_traitements = 10;
            Queue<string> s_recipients = new Queue<string>();
            foreach (string rec in recipients)
                s_recipients.Enqueue(rec);
            using (ctx.Doing("Envoi"))
            {
                while (s_recipients.Count > 0)
                {
                    // Holds the streams opened for this batch. They are closed in the outer
                    // finally only after SendMail has returned or thrown, because the MailMessage
                    // reads them while sending.
                    Queue<Stream> opened_streams = new Queue<Stream>();
                    try
                    {
                        var localRecipients = new List<string>();
                        while (s_recipients.Count > 0 && localRecipients.Count < nb_traitements)
                            localRecipients.Add(s_recipients.Dequeue());

                        // The SMTP fields are saved here and written back in the finally below.
                        // This keeps the overrides assigned through cfg for this batch from
                        // carrying over to later batches.
                        var sharedCfg = ctx.Daemon.Config.RemoteConfiguration;
                        var savedHost = sharedCfg.SmtpHost;
                        var savedPort = sharedCfg.SmtpPort;
                        var savedSsl = sharedCfg.SmtpSSL;
                        var savedUser = sharedCfg.SmtpUser;
                        var savedPassword = sharedCfg.SmtpPassword;
                        try
                        {
                            var cfg = ctx.Daemon.Config.RemoteConfiguration;
                            // A message URL with a host and the email or emails protocol overrides
                            // every SMTP setting. "host:port" is split on ':'; an unparsable port
                            // is ignored and the previous port stays, and only emails turns SSL
                            // on. Otherwise, a non-empty usermail session parameter makes host,
                            // port, SSL and credentials come from the session. Failing both, the
                            // configuration is used as it stands.
                            if (msg.FTP_URL != null && msg.FTP_URL.Host != null && msg.FTP_URL.Host != ""
                                && (msg.FTP_URL.Protocol == "email" || msg.FTP_URL.Protocol == "emails"))
                            {
                                // send by url
                                var parts = msg.FTP_URL.Host.Split(':');
                                cfg.SmtpHost = parts[0];
                                try
                                {
                                    if (parts.Length > 1)
                                        cfg.SmtpPort = Convert.ToInt32(parts[1]);
                                }
                                catch { }
                                if (msg.FTP_URL.Protocol == "emails")
                                    cfg.SmtpSSL = true;
                                else
                                    cfg.SmtpSSL = false;
                                cfg.SmtpUser = msg.FTP_URL.User;
                                cfg.SmtpPassword = msg.FTP_URL.Password;
                            }
                            else
                            if (ctx.UserParams.GetString("usermail") != "")
                            {
                                // Sending config AND identification from session...
                                cfg.SmtpHost = (ctx).UserParams.GetString("urlmail");
                                cfg.SmtpPort = (ctx).UserParams.GetInt32("portmail");
                                cfg.SmtpSSL = (ctx).UserParams.GetBool("sslmail");
                                cfg.SmtpUser = (ctx).UserParams.GetString("usermail");
                                cfg.SmtpPassword = (ctx).UserParams.GetString("pwmail");
                            }

                            // With no host, the generic catch below bounces the whole batch with
                            // the flag true.
                            if (cfg.SmtpHost == null || cfg.SmtpHost == "")
                                throw new Exception(LoadPack.Translate("Passerelle mail non renseignée, vous pouvez la paramétrer dans les options du service de réplication !"));

                            var shop = new KeyValuePair<string, string>();
                            // A URL path serves as both display name and sender address. Otherwise
                            // the shop row (nom, mail1) for the session's no_magasin is used. With
                            // no row, FirstOrDefault gives a pair with a null Value, which fails
                            // the check below.
                            if (msg.FTP_URL != null && msg.FTP_URL.Path != null && msg.FTP_URL.Path != "")
                            {
                                shop = new KeyValuePair<string, string>(msg.FTP_URL.Path, msg.FTP_URL.Path);
                            }
                            else
                            {
                                // Recherche sur le système de l'adresse d'expédition dans le magasin
                                shop = ctx.SqlMap<string, string>("SELECT nom, mail1 FROM magasin WHERE no_magasin = {0}", Convert.ToInt64(ctx.UserParams.No_Magasin)).FirstOrDefault();
                            }

                            if (shop.Value == null || shop.Value == "")
                                throw new LException("Le magasin de ce service de réplication n'a pas d'adresse mail");

                            MailAddress replyTo = null;
                            // The From display name is the shop name in upper case.
                            MailAddress from = new MailAddress(shop.Value, shop.Key.ToUpper());

                            // Search for sender
                            if (msg.SystemName == null || msg.SystemName.Trim() == "")
                            {
                                using (ctx.Doing("cherche addr. exp."))
                                {
                                    var rec = ctx.SqlMap<string, string>("SELECT utilisateur, email FROM profil WHERE no_profil = {0}", Convert.ToInt64(msg.Sender)).FirstOrDefault();
                                    if (rec.Value != null && rec.Value != "")
                                    {
                                        replyTo = new MailAddress(rec.Value, FormatString.UcWords(rec.Key));
                                        from = new MailAddress(from.Address, LoadPack.StringFormat("{0} via {1}", FormatString.UcWords(rec.Key), from.DisplayName));
                                    }
                                }
                            }

                            MailMessage omsg = new MailMessage();
                            foreach (var recipient in localRecipients)
                            {
                                // Recipients that clean to an empty string are skipped; every
                                // other one goes through GetMailAddress.
                                string rec = CleanRecipient(recipient);
                                if (rec != "")
                                    omsg.To.Add(GetMailAddress(rec));
                            }

                            // If no address survived cleaning, nothing is sent and the batch
                            // produces no bounce.
                            if (omsg.To.Count > 0)
                            {
                                bool linked = false;
                                // The message's encoding, or UTF-8 when it has none, applies to
                                // subject, body and headers. The HTML alternate view below is
                                // built with UTF-8 regardless.
                                var encoding = msg.Encoding ?? Encoding.UTF8;
                                omsg.SubjectEncoding = encoding;
                                omsg.BodyEncoding = encoding;
                                omsg.HeadersEncoding = encoding;

                                omsg.IsBodyHtml = msg.BigBodyIsHTML;
                                omsg.From = from;
                                if (replyTo != null)
                                    omsg.ReplyToList.Add(replyTo);
                                omsg.Subject = msg.Subject;
                                omsg.Headers.Add("X-Sender", "Polaris [" + LoadPack.ProductVersionToString() + "] " + ctx.Daemon.Licence.LicenceID + " // NUR " + ctx.Daemon.Environment.NUR);

                                // Set the mail message body with linked resources...
                                if(msg.BigBodyIsHTML)
                                {
                                    omsg.IsBodyHtml = true;
                                    // An HTML body with linked resources becomes an alternate
                                    // view. Each resource is read from zone\xfers\ first, or from
                                    // the zone folder when it is absent there. Its ContentId is
                                    // the resource Name, so the HTML can reference it as cid:Name.
                                    if (msg.LinkedResources.Length > 0)
                                    {
                                        AlternateView view = AlternateView.CreateAlternateViewFromString(msg.BigBody, Encoding.UTF8, System.Net.Mime.MediaTypeNames.Text.Html);
                                        foreach (var linkedRessource in msg.LinkedResources)
                                        {
                                            linked = true;
                                            string resPath = ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "xfers" + Path.DirectorySeparatorChar, linkedRessource.DataFilename);
                                            if (!File.Exists(resPath))
                                                resPath = ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, linkedRessource.DataFilename);
                                            Stream attachStream = File.OpenRead(resPath);
                                            opened_streams.Enqueue(attachStream);
                                            view.LinkedResources.Add(new LinkedResource(attachStream, linkedRessource.ContentType) { ContentId = linkedRessource.Name });
                                        }
                                        omsg.AlternateViews.Add(view);
                                    }
                                    else
                                        omsg.Body = msg.BigBody;
                                }
                                else
                                    omsg.Body = msg.BigBody;

                                // Tops the message back up to ten addresses from the queue when
                                // some recipients were blank. For example, ten dequeued with two
                                // blank leaves eight, so two more are taken. They are also added
                                // to localRecipients, so a failure bounces them too.
                                while (s_recipients.Count > 0 && omsg.To.Count < nb_traitements)
                                {
                                    string rec = s_recipients.Dequeue();
                                    localRecipients.Add(rec);
                                    string cleaned = CleanRecipient(rec);
                                    if (cleaned != "")
                                        omsg.To.Add(GetMailAddress(cleaned));
                                }

                                // Set mail message attachments...
                                foreach (var attachment in msg.Attachements)
                                {
                                    // Attachments use the same xfers-then-zone lookup, and their
                                    // streams stay open until the outer finally.
                                    string path = ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "xfers" + Path.DirectorySeparatorChar, attachment.DataFilename);
                                    if (!File.Exists(path))
                                        path = ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, attachment.DataFilename);
                                    Stream attachStream = File.OpenRead(path);
                                    opened_streams.Enqueue(attachStream);
                                    Attachment attach = new Attachment(attachStream, attachment.Name, attachment.ContentType);
                                    omsg.Attachments.Add(attach);
                                }

                                // The multipart/related header is added only when at least one
                                // linked resource was attached.
                                if (linked)
                                    omsg.Headers.Add("Content-Type", "multipart/related");

                                // Send...
                                SendMail(ctx, ctx.Daemon, omsg, cfg);
                            }
                        }
                        catch (UMessagePermanentException err)
                        {
                            // Every recipient of the batch is bounced together, whichever address
                            // caused the failure; this exception type sets the flag false.
                            bouncingList.Add(new UMessage.Bouncing(err, localRecipients.ToArray(), false));
                        }
                        catch (SmtpFailedRecipientException err)
                        {
                            // The listed status codes (client not permitted; command or parameter
                            // unrecognised or not implemented; mailbox unavailable or name not
                            // allowed) set the flag false. Any other status sets it true.
                            switch (err.StatusCode)
                            {
                                case SmtpStatusCode.ClientNotPermitted:
                                case SmtpStatusCode.CommandUnrecognized:
                                case SmtpStatusCode.CommandNotImplemented:
                                case SmtpStatusCode.CommandParameterNotImplemented:
                                case SmtpStatusCode.MailboxUnavailable:
                                case SmtpStatusCode.MailboxNameNotAllowed:
                                    bouncingList.Add(new UMessage.Bouncing(err, localRecipients.ToArray(), false));
                                    break;
                                default:
                                    bouncingList.Add(new UMessage.Bouncing(err, localRecipients.ToArray(), true));
                                    break;
                            }
                        }
                        catch (Exception err)
                        {
                            // Any other failure, such as a missing host, a missing shop address, a
                            // file error, a timeout or a cancellation, sets the flag true.
                            bouncingList.Add(new UMessage.Bouncing(err, localRecipients.ToArray(), true));
                        }
                        finally
                        {
                            // Writes back the saved SMTP settings even when the batch failed.
                            sharedCfg.SmtpHost = savedHost;
                            sharedCfg.SmtpPort = savedPort;
                            sharedCfg.SmtpSSL = savedSsl;
                            sharedCfg.SmtpUser = savedUser;
                            sharedCfg.SmtpPassword = savedPassword;
                        }
                    }
                    finally
                    {
                        // Close errors are swallowed so the loop can go on to the next batch.
                        try
                        {
                            // cloture des fichiers joints
                            while (opened_streams.Count > 0)
                                opened_streams.Dequeue().Close();
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
