/*
 * Defines one outgoing message that is built on a client, saved to XML and run as a queued work
 * item that delivers it through a processor for each address scheme. Callers fill recipients,
 * subject, bodies and attachments through accessors that mostly forward to a shared message model.
 * They then call Send to queue the message or SendNow to deliver it at once; both first make a
 * resolved copy whose attachments are uploaded to the replicator spool. On enqueue, imsg
 * recipients are handled immediately and the rest travel in the queue. When the work runs,
 * recipients are grouped by scheme and passed to the matching processor, and failures come back as
 * bounces that are either requeued with growing delays or reported as final, after which the spool
 * files are deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using RepGestionBase.Utilitaire.IMessage;
using DalvaFen;
using RepGestionBase;
using NetworkLayer.Utilitaires;
using ICSharpCode.SharpZipLib.Zip;
using RepGestionSQL;
using System.Data.Common;
using NetworkLayer.Comm;
using TemplateObjet;
using System.IO;
using RepClient.Entreprises;
using System.Text.RegularExpressions;
using System.Web;
using LoadResources;

namespace norroZo.IMail
{
    /// <summary>
    /// Queued work item holding one message. Run expects its daemon to be a ReplicationDaemon, and
    /// every send first works on an XML copy of the instance.
    /// </summary>
    public class UMessage : RepQueuedWork
    {
        /// <summary>
        /// Model carrying the recipients, subject, bodies, encoding, priority and template settings
        /// (attachment auto-name, zip default). Most public accessors read and write it directly,
        /// so the XML form of this object carries these values through those properties.
        /// </summary>
        private UMessageModele _MsgBaseElements = new UMessageModele();
        private string _SystemName;
        private string _Sender;
        private string _SenderName;
        /// <summary>
        /// Number of delivery retries already made for this copy. It is zero on the first attempt
        /// and raised by one on each copy requeued in SendBounces; it picks the retry delay and the
        /// final-error cut-off.
        /// </summary>
        private int _BouncingNo = 0;
        private string _TargetDirectory;
        private List<UMessageAttachment> _Attachments = new List<UMessageAttachment>();
        private List<UMessageAttachment> _LinkedResources = new List<UMessageAttachment>();
        private string _EncodingText;

        #region Traitement particuliers
        /// <summary>
        /// Registers a processor in the model's scheme registry so that OnEnqueue and
        /// _ProceedToSend route recipients of the schemes it handles to it. Returns the registry's
        /// result.
        /// </summary>
        public static bool RegisterProcessingHandler(UMessageProcessor msgProcess, bool force = false)
        {
            return RepGestionBase.Utilitaire.IMessage.UMessageModele.RegisterScheme(msgProcess, true);
        }

        /// <summary>
        /// Picks the first scheme other than imsg, in the order GetSchemes returns them, and falls
        /// back to imsg when there is none. With imsg and ftp recipients the result is ftp.
        /// </summary>
        private string GetProcessDefaultScheme()
        {
            string preferedScheme = "imsg";
            foreach (var s in _MsgBaseElements.GetSchemes())
            {
                if (s != "imsg")
                {
                    preferedScheme = s;
                    break;
                }
            }
            return preferedScheme;
        }
        /// <summary>
        /// Reported limit for this process type: two when the preferred scheme is ftp, otherwise
        /// one.
        /// </summary>
        public override int MaxProcessOfThisType
        {
            get
            {
                if (GetProcessDefaultScheme() == "ftp")
                {
                    return 2;
                }

                return 1;
            }
        }
        /// <summary>
        /// Appends the preferred scheme to the base type, so a base type T with an ftp recipient
        /// gives T+ftp and messages for different schemes report distinct types.
        /// </summary>
        public override string ProcessType
        {
            get
            {
                return base.ProcessType + "+" + GetProcessDefaultScheme();
            }
        }

        public VNWURL FTP_URL { get; set; }
        #endregion
        #region Accesseurs de contenu de messages
        [XmlElement("TargetDirectory")]
        public string TargetDirectory
        {
            get { return _TargetDirectory; }
            set { _TargetDirectory = value; }
        }

        /// <summary> Plusieurs adresses séparées par point-virgule </summary>
        [XmlElement("recipients")]
        public string[] Recipients
        {
            get { return _MsgBaseElements.Recipients; }
            set { _MsgBaseElements.Recipients = value; }
        }
        [XmlElement("bounce")]
        public int BouncingNo
        {
            get { return _BouncingNo; }
            set { _BouncingNo = value; }
        }
        [XmlElement("system-from")]
        public string SystemName
        {
            get { return _SystemName; }
            set { _SystemName = value; }
        }
        
        [XmlElement("sender-profil")]
        public string Sender
        {
            get { return _Sender; }
            set { _Sender = value; }
        }
        [XmlElement("sender-name")]
        public string SenderName
        {
            get { return _SenderName; }
            set { _SenderName = value; }
        }
        /// <summary> Le sujet qui sera affiché dans le gestionnaire de messagerie </summary>
        [XmlElement("msg-subject")]
        public string Subject
        {
            get { return _MsgBaseElements.Subject; }
            set { _MsgBaseElements.Subject = value; }
        }
        /// <summary> Un court texte résumant l'objet du message </summary>
        [XmlElement("msg-body-small")]
        public string SmallBody
        {
            get { return _MsgBaseElements.SmallBody; }
            set { _MsgBaseElements.SmallBody = value; }
        }
        /// <summary> Le corps "réel" du message, c'est à dire tout ce qui ne constitue pas des fichiers attachés </summary>
        [XmlElement("msg-body")]
        public string BigBody
        {
            get { return _MsgBaseElements.BigBody; }
            set { _MsgBaseElements.BigBody = value; }
        }
        /// <summary>
        /// Serialized name of the encoding, kept in step with the Encoding property so that the
        /// choice survives the XML round-trip.
        /// </summary>
        [XmlElement("content-encoding")]
        [System.ComponentModel.DefaultValue(null)]
        public string EncodingText
        {
            get { return _EncodingText; }
            // Accepts only the ToString() text of one of five built-in encodings (UTF-8, ASCII,
            // UTF-7, UTF-32, Unicode), which is the text the Encoding setter stores. Null or any
            // other text clears both the text and the model encoding, so any other encoding set
            // through Encoding becomes null once the message is reloaded from XML.
            set
            {
                if (value == null)
                {
                    _MsgBaseElements.Encoding = null;
                    _EncodingText = null;
                }
                else
                {
                    if (value == Encoding.UTF8.ToString())
                    {
                        _EncodingText = value;
                        _MsgBaseElements.Encoding = Encoding.UTF8;
                    }
                    else
                    {
                        if (value == Encoding.ASCII.ToString())
                        {
                            _EncodingText = value;
                            _MsgBaseElements.Encoding = Encoding.ASCII;
                        }
                        else
                        {
                            if (value == Encoding.UTF7.ToString())
                            {
                                _EncodingText = value;
                                _MsgBaseElements.Encoding = Encoding.UTF7;
                            }
                            else
                            {
                                if (value == Encoding.UTF32.ToString())
                                {
                                    _EncodingText = value;
                                    _MsgBaseElements.Encoding = Encoding.UTF32;
                                }
                                else
                                {
                                    if (value == Encoding.Unicode.ToString())
                                    {
                                        _EncodingText = value;
                                        _MsgBaseElements.Encoding = Encoding.Unicode;
                                    }
                                    else
                                    {
                                        _MsgBaseElements.Encoding = null;
                                        _EncodingText = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Not serialized itself; it persists through EncodingText, which its setter fills from
        /// value.ToString().
        /// </summary>
        [XmlIgnore]
        public Encoding Encoding
        {
            get { return _MsgBaseElements.Encoding; }
            set {
                if (value != null)
                    _EncodingText = value.ToString();
                else
                    _EncodingText = null;
                _MsgBaseElements.Encoding = value; }
        }
        [XmlElement("bigbody-html"), System.ComponentModel.DefaultValue(true)]
        public bool BigBodyIsHTML
        {
            get { return _MsgBaseElements.BigBodyIsHTML; }
            set { _MsgBaseElements.BigBodyIsHTML = value; }
        }

        [XmlElement("msg-priority")]
        public IMailPriorities Priority
        {
            get { return _MsgBaseElements.Priority; }
            set { _MsgBaseElements.Priority = value; }
        }
        /// <summary> Affiche le message en rouge puis le spoule </summary>
        [XmlElement("msg-adv")]
        public bool Advertising
        {
            get { return _MsgBaseElements.Advertising; }
            set { _MsgBaseElements.Advertising = value; }
        }

        /// <summary>
        /// The getter returns a copy, so adding to the returned array does not change the message;
        /// use AddAttachment instead. Setting null leaves an empty list.
        /// </summary>
        [XmlElement("attachments")]
        public UMessageAttachment[] Attachements
        {
            get
            {
                return _Attachments.ToArray();
            }
            set
            {
                _Attachments = new List<UMessageAttachment>();
                if (value != null)
                    _Attachments.AddRange(value);
            }
        }
        /// <summary>
        /// Same copy-on-read and null-to-empty rules as Attachements, for resources linked into the
        /// body.
        /// </summary>
        [XmlElement("linkedresources")]
        public UMessageAttachment[] LinkedResources
        {
            get
            {
                return _LinkedResources.ToArray();
            }
            set
            {
                _LinkedResources = new List<UMessageAttachment>();
                if (value != null)
                    _LinkedResources.AddRange(value);
            }
        }
        #endregion
        #region Modeles et derivation de messages
        public UMessage() { }
        public UMessage(UMessageModele templateMsg)
        {
            // Copies the template through its XML form, so later changes to this message do not
            // alter the template object.
            _MsgBaseElements = UMessageModele.LoadFromXML(templateMsg.ToXml());
        }

        #region destinataires, attachements, resources liées

        /// <summary>Ajoute un à un la liste des destinataires</summary>
        /// <param name="recipients">Liste des destinataires</param>
        public void AddRecipients(string[] recipients)
        {
            _MsgBaseElements.AddRecipients(recipients);
        }

        /// <summary> Ajoute les adresse d'e-mail au message à envoyer, ajoute un point virgule en fin de chaine </summary>
        /// <param name="recipients">Plusieurs adresses séparées par point-virgule</param>
        public void AddRecipients(string recipients)
        {
            _MsgBaseElements.AddRecipients(recipients);
        }

        /// <summary>Ajoute un à un la liste des destinataires</summary>
        /// <param name="recipient">Unique destinataire</param>
        public void AddRecipient(string recipient)
        {
            _MsgBaseElements.AddRecipient(recipient);
        }
        /// <summary>
        /// Returns the non-blank recipients whose scheme equals scheme, in their original order.
        /// OnEnqueue uses it to pass only the imsg addresses to its processor.
        /// </summary>
        public string[] ExtractRecipientsWithScheme(ContexteMetier ctx, string scheme)
        {
            List<string> newRecipients = new List<string>();
            foreach (var r in _MsgBaseElements.Recipients)
                if (r != null && r.Trim() != "" && UMessageModele.GetScheme(r) == scheme)
                    newRecipients.Add(r);
            return newRecipients.ToArray();
        }
        /// <summary>
        /// Keeps each recipient whose scheme differs and writes the filtered list back. Returns
        /// true when at least one recipient was removed.
        /// </summary>
        public bool RemoveRecipientsWithScheme(string scheme)
        {
            List<string> newRecipients = new List<string>();
            var oldRecipients = _MsgBaseElements.Recipients;
            foreach (var r in oldRecipients)
                if (UMessageModele.GetScheme(r) != scheme)
                    newRecipients.Add(r);
            _MsgBaseElements.Recipients = newRecipients.ToArray();
            return newRecipients.Count != oldRecipients.Length;
        }
        /// <summary>
        /// Removes every exact, case-sensitive match, not just the first, and returns true when the
        /// list shrank.
        /// </summary>
        public bool RemoveRecipient(string recipientToRemove)
        {
            List<string> newRecipients = new List<string>();
            var oldRecipients = _MsgBaseElements.Recipients;
            foreach (var r in oldRecipients)
                if (r != recipientToRemove)
                    newRecipients.Add(r);
            _MsgBaseElements.Recipients = newRecipients.ToArray();
            return newRecipients.Count != oldRecipients.Length;
        }

        /// <summary> Ajoute un fichier attaché à ce modèle. Un fichier temporaire est créé afin d'etre sauvegardé dans le trame xml </summary>
        /// <param name="attachment">Le fichier à attacher</param>
        public void AddAttachment(UMessageAttachment attachment, string extension = "", UMessageAttachmentZipMethod zipMethod = UMessageAttachmentZipMethod.Unknown, Balise[] balises = null)
        {
            // Unknown defers to the model's ZipAttachement setting, so an explicit WithZip or
            // WithoutZip overrides the template.
            if (zipMethod == UMessageAttachmentZipMethod.Unknown)
                zipMethod = _MsgBaseElements.ZipAttachement ? UMessageAttachmentZipMethod.WithZip : UMessageAttachmentZipMethod.WithoutZip;
            if (attachment != null)
            {
                // Auto-named attachments take the template's AttachmentName. In both branches the
                // extension is appended only when the name does not already end with it, and the
                // content type is detected again. Example: name report with extension .csv becomes
                // report.csv, and a second pass leaves it as report.csv.
                if (attachment.AutoName && _MsgBaseElements.AttachmentName != null && _MsgBaseElements.AttachmentName != "")
                {
                    attachment.Name = _MsgBaseElements.AttachmentName;
                    if (extension != "" && !attachment.Name.EndsWith(extension))
                        attachment.Name += extension;
                    attachment.ContentType = attachment.AutodetectContentType();
                }
                else if (extension != "")
                {
                    if (!attachment.Name.EndsWith(extension))
                        attachment.Name += extension;
                    attachment.ContentType = attachment.AutodetectContentType();
                }
                // Placeholders in the name are replaced literally and case-sensitively: a Balise
                // named site with value A turns data_{site} into data_A. Braces with no matching
                // Balise stay as they are.
                if (balises != null)
                    foreach (var balise in balises)
                        attachment.Name = attachment.Name.Replace("{" + balise.Name + "}", balise.Value);

                // An attachment that reports itself as not zippable is never zipped, whatever
                // zipMethod asked for.
                if (!attachment.IsZippable)
                    zipMethod = UMessageAttachmentZipMethod.WithoutZip;
                if (zipMethod == UMessageAttachmentZipMethod.WithZip)
                {
                    // The zip goes to a new temporary file holding one entry named after the
                    // attachment. The message stores a new attachment for that file, named Name
                    // plus .zip with type application/zip, so report.csv becomes report.csv.zip.
                    String temp = Path.GetTempFileName();
                    try
                    {
                        using (Stream zstream = File.Open(temp, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                        using (ZipSecurizedArchive zip = new ZipSecurizedArchive(zstream))
                        {
                            zip.Password = null;
                            zip.AddFile(attachment.DataFilename, attachment.Name);
                        }
                        _Attachments.Add(UMessageAttachment.CreateFromFile(temp, attachment.Name + ".zip", "application/zip", true));
                    }
                    finally
                    {
                        // Runs even when zipping throws, so a DeleteAfterSent source file is
                        // removed whether or not its zipped copy was made.
                        if (attachment.DeleteAfterSent)
                            File.Delete(attachment.DataFilename);
                    }
                }
                else
                    _Attachments.Add(attachment);
            }
        }

        /// <summary> Ajoute un fichier attaché à ce modèle. Un fichier temporaire est créé afin d'etre sauvegardé dans le trame xml </summary>
        /// <param name="attachment">Le fichier à attacher</param>
        public void AddLinkedResource(UMessageAttachment attachment, string extension = "", UMessageAttachmentZipMethod zipMethod = UMessageAttachmentZipMethod.Unknown, Balise[] balises = null)
        {
            // Same naming, placeholder and zip steps as AddAttachment, but the result is stored
            // among the linked resources.
            if (zipMethod == UMessageAttachmentZipMethod.Unknown)
                zipMethod = _MsgBaseElements.ZipAttachement ? UMessageAttachmentZipMethod.WithZip : UMessageAttachmentZipMethod.WithoutZip;
            if (attachment != null)
            {
                if (attachment.AutoName && _MsgBaseElements.AttachmentName != null && _MsgBaseElements.AttachmentName != "")
                {
                    attachment.Name = _MsgBaseElements.AttachmentName;
                    if (extension != "" && !attachment.Name.EndsWith(extension))
                        attachment.Name += extension;
                    attachment.ContentType = attachment.AutodetectContentType();
                }
                else if (extension != "")
                {
                    if (!attachment.Name.EndsWith(extension))
                        attachment.Name += extension;
                    attachment.ContentType = attachment.AutodetectContentType();
                }
                if (balises != null)
                    foreach (var balise in balises)
                        attachment.Name = attachment.Name.Replace("{" + balise.Name + "}", balise.Value);

                if (!attachment.IsZippable)
                    zipMethod = UMessageAttachmentZipMethod.WithoutZip;
                if (zipMethod == UMessageAttachmentZipMethod.WithZip)
                {
                    String temp = Path.GetTempFileName();
                    try
                    {
                        using (Stream zstream = File.Open(temp, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                        using (ZipSecurizedArchive zip = new ZipSecurizedArchive(zstream))
                        {
                            zip.Password = null;
                            zip.AddFile(attachment.DataFilename, attachment.Name);
                        }
                        _LinkedResources.Add(UMessageAttachment.CreateFromFile(temp, attachment.Name + ".zip", "application/zip", true));
                    }
                    finally
                    {
                        if (attachment.DeleteAfterSent)
                            File.Delete(attachment.DataFilename);
                    }
                }
                else
                    _LinkedResources.Add(attachment);
            }
        }

        #endregion

        /// <summary> Prépare le message pour l'envoi. Il sera à envoyer immediatement par la suite. </summary>
        /// <param name="ctx">Le contexte de l'utilisateur actuel sur le replicateur</param>
        /// <param name="systemName">Le nom du système alerte spécifié pour l'envoi</param>
        /// <returns>Le nouveau message prêt à l'envoi</returns>
        private UMessage _PrepareSending(ContexteMetier ctx, string systemName)
        {
            // Fails before any copy or upload when the model has no recipients.
            if (_MsgBaseElements.Recipients.Length == 0)
                throw new Exception(LoadPack.Translate("Aucun destinataire n'a été précisé"));
            // Works on a deep copy made through XML, so this message's subject, bodies and
            // recipient list keep their unresolved form.
            var newMessage = (UMessage)UMessage.LoadFromXML(ToXml());
            // Joins the recipients with semicolons so distribution lists can be expanded in one
            // pass, then splits the result back into single addresses.
            newMessage.Recipients = MetierMsg.ParseListeDiffusion(ctx, String.Join(";", newMessage.Recipients), null).Split(';');
            newMessage.Subject = ResolveBalises(ctx, Subject);
            newMessage.SmallBody = ResolveBalises(ctx, SmallBody);
            newMessage.BigBody = ResolveBalises(ctx, BigBody);

            // The XML copy already holds the attachments. They are cleared and rebuilt from this
            // message's list so that each one, with its name's placeholders resolved, goes through
            // AddAttachment again for naming and zipping.
            newMessage._Attachments.Clear();
            newMessage._LinkedResources.Clear();
            foreach (var attach in _Attachments)
            {
                UMessageAttachment replicated = attach.Clone();
                replicated.Name = ResolveBalises(ctx, replicated.Name);
                newMessage.AddAttachment(replicated);
                // The entry that AddAttachment just appended is the one to upload; it may be a
                // zipped copy rather than replicated itself.
                UMessageAttachment added = newMessage._Attachments[newMessage._Attachments.Count - 1];
                string localFile = added.DataFilename;
                // Each file gets a new path under spool/umessage. The prepared copy refers to the
                // file only by this relative path, which Cleanup later resolves against the
                // daemon's zone path.
                added.DataFilename = "spool/umessage/" + Guid.NewGuid().ToString();
                ctx.SendFilesToReplicateur(localFile, added.DataFilename);
                // The local file is deleted only after it has been sent to the replicator.
                if (added.DeleteAfterSent)
                    File.Delete(localFile);
            }
            // Linked resources go through the same rebuild, upload and delete steps as
            // attachments.
            foreach (var attach in _LinkedResources)
            {
                UMessageAttachment replicated = attach.Clone();
                replicated.Name = ResolveBalises(ctx, replicated.Name);
                newMessage.AddLinkedResource(replicated);
                UMessageAttachment added = newMessage._LinkedResources[newMessage._LinkedResources.Count - 1];
                string localFile = added.DataFilename;
                added.DataFilename = "spool/umessage/" + Guid.NewGuid().ToString();
                ctx.SendFilesToReplicateur(localFile, added.DataFilename);
                if (added.DeleteAfterSent)
                    File.Delete(localFile);
            }

            // A non-empty systemName marks a system-sent message; otherwise the current user's
            // profile number and user name become the sender.
            if (systemName != null && systemName != "")
            {
                // The placeholder {{mag}}, matched case-insensitively, is replaced by the current
                // store's name in upper case, followed by its lower-cased mail1 in angle brackets
                // when that is not empty; nom lyon with an empty mail1 gives LYON. If the query
                // returns no row the placeholder text is kept, and with several rows the last row
                // wins.
                if (systemName.ToLower() == "{{mag}}")
                {
                    new SQLDirectReader(ctx.Pool, string.Format("SELECT nom, mail1 FROM magasin WHERE no_magasin = {0}", ctx.RepNoMagasin)).OnData((SQLDirectReader r, SQLReaderResult result) =>
                    {
                        while (result.DataReader.Read())
                        {
                            string nom = result.DataReader.GetString(0).ToUpper();
                            string mail1 = result.DataReader.GetString(1).ToLower();
                            systemName = nom;
                            if (mail1 != null && mail1 != "")
                                systemName += " <" + mail1 + ">";
                        }
                    }).Execute(ctx.ProgressTraitment);
                }
                // Both fields get the same resolved name. A set _SystemName later sends bounce and
                // error notices to system alert profiles and stops _ProceedToSend from storing a
                // sent copy.
                newMessage._SystemName = systemName;
                newMessage._SenderName = systemName;
            }
            else
            {
                newMessage._Sender = ctx.UserParams.No_Profil;
                newMessage._SenderName = ctx.UserParams.Username;
            }
            return newMessage;
        }
        /// <summary> Envoi ce message via la file d'attente </summary>
        /// <param name="ctx">Le contexte du gestionnaire de serveur distant</param>
        /// <param name="systemName">Système qui envoi le message</param>
        public void Send(ContexteMetier ctx, string systemName = null)
        {
            // Only the prepared copy, whose attachments already sit in the replicator spool, is
            // queued; this instance is not.
            var queuedWork = _PrepareSending(ctx, systemName);
            ctx.EnqueueWork(queuedWork);
        }

        public static Exception ConvertBouncesToException(IEnumerable<Bouncing> bouncingList)
        {
            StringBuilder exBuilder = new StringBuilder();
            exBuilder.AppendLine(LoadPack.Translate("Une erreur s'est produite lors de l'envoi des données. Elles n'ont pas pu être intégralement être délivrées. "));
            foreach (var itm in bouncingList)
            {
                var adds = new StringBuilder();
                foreach(var a in itm.Address)
                {
                    if (adds.Length > 0)
                        adds.Append(", ");
                    adds.Append(a);
                }                
                exBuilder.Append("@");
                exBuilder.Append(adds.ToString());
                exBuilder.Append(" : ");
                exBuilder.Append(itm.Error);
                exBuilder.Append(" ; ");
            }
            return new Exception(exBuilder.ToString());
        }
        /// <summary> Prépare et traite immediatement le message pour l'envoi. Généralement utilisé dans le gestionnaire de messagerie.</summary>
        /// <param name="ctx">Le contexte de l'utilisateur actuel</param>
        /// <param name="systemName">Le nom du système alerte spécifié pour l'envoi</param>
        /// <returns>Le nouveau message prêt à l'envoi</returns>
        public Bouncing[] SendNow(ContexteReplicateur ctx, string systemName = null, bool cleanupOnSuccess = true, bool cleanupOnError = true, bool throwExceptionOnBouncing = false)
        {
            // Prepares a copy and delivers it at once instead of queuing. The returned array holds
            // only retryable bounces, because _ProceedToSend has already reported the others, and
            // nothing is requeued here.
            Bouncing[] bounce = _PrepareSending(ctx, systemName)._ProceedToSend(ctx, cleanupOnSuccess, cleanupOnError);
            // Throws only when asked to and only when retryable bounces remain.
            if (throwExceptionOnBouncing && bounce != null && bounce.Length > 0)
                throw ConvertBouncesToException(bounce);
            return bounce;
        }
        #endregion

        #region Traitement sur le replicateur
        /// <summary> Préparation de l'envoi, se déroule coté client poste. Traite quelques actions spécifiques puis envoi en queue </summary>
        public override bool OnEnqueue(ProgressTraitment traitment, DbConnection sqlConnection, VNWDaemon daemon)
        {
            // Runs on the client side before queuing. This path expects a ReplicationDaemon,
            // because its CreateEnvironment and Cleanup are used below.
            ReplicationDaemon parentDaemon = daemon as ReplicationDaemon; // On est côté client ici !
            var schemes = _MsgBaseElements.GetSchemes();
            string scheme = "imsg";
            // Recipients with the imsg scheme are delivered here instead of through the queue, and
            // any bounce from them stops the enqueue with an exception.
            if (schemes.Contains(scheme))
            {
                var processor = UMessageModele.GetSchemeHandler(scheme) as UMessageProcessor;
                if (processor != null)
                {
                    using (traitment.Doing("Envoi par {0}", scheme))
                    {
                        List<Bouncing> bouncingList = new List<Bouncing>();
                        // A temporary replication context, built from the daemon's environment and
                        // the current connection, lasts only for the imsg delivery.
                        using (var mctx = new ContexteReplicateur(traitment, parentDaemon.CreateEnvironment(), sqlConnection))
                            processor.Process(mctx, this, ExtractRecipientsWithScheme(mctx, scheme), bouncingList);
                        if (bouncingList.Count > 0)
                            throw UMessage.ConvertBouncesToException(bouncingList);
                    }
                }
                else
                    throw new NotSupportedException(LoadPack.StringFormat("Le système d'envoi de message ne sait pas gérer les adresses de type imsg"));
                // When imsg was the only scheme, the message is complete: its spool files are
                // deleted and false is returned without calling the base OnEnqueue. Otherwise the
                // imsg recipients are removed so that the queued work delivers only the rest.
                if (schemes.Count == 1)
                {
                    Cleanup(parentDaemon);
                    return false;
                }
                else
                    RemoveRecipientsWithScheme(scheme);

            }
            return base.OnEnqueue(traitment, sqlConnection, daemon);
        }
        public override string GetWorkTitle()
        {
            return ToString();
        }
        /// <summary>
        /// Also serves as the work title and appears inside the bounce and error notices.
        /// </summary>
        public override string ToString()
        {
            return LoadPack.StringFormat("Message unifié '{0}'", Subject);
        }
        /// <summary>
        /// Reports retryable failures. The notice goes to the system alert profiles when the
        /// message was system-sent or has no sender profile, otherwise to the sender's profile. The
        /// announced delay is BouncingTimeWait(BouncingNo + 1), the same delay SendBounces gives
        /// the requeued copy, so a first attempt with BouncingNo 0 announces 10 minutes.
        /// </summary>
        private void _SendBounceNotice(ContexteReplicateur ctx, IEnumerable<Bouncing> bouncingList)
        {
            if (bouncingList != null)
            {
                MetierMsg msg = new MetierMsg("Polaris", LoadPack.Translate("Problème temporaire d'envoi"));
                if (_SystemName != null && _SystemName != "" || _Sender == "" || _Sender == null)
                    msg.AddDestinataireNos(MetierMsg.GetProfilsForSystemAlert(ctx, TypeInfoSyst.SystemAlerts, new List<string>()));
                else
                    msg.AddDestinataireNos(new string[] { _Sender });
                msg.AppendSalutation(LoadPack.Translate("Bonjour,"));
                msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message pour vous avertir que l'envoi de {0} n'a pas pu être immédiatement effectué. Vous trouverez le détail des erreurs ci-dessous.", ToString()));
                msg.AppendLine(LoadPack.StringFormat("Note : ces erreurs étant considérées comme temporaires, le système tentera de renvoyer votre message dans {0}.", LoadPack.FormatDuration(BouncingTimeWait(BouncingNo + 1))));

                // Builds an HTML list with one item for each bounce: its addresses joined by
                // commas, then the error on the next line.
                msg.Append("<ul>");
                int cnt = 0;
                foreach (var itm in bouncingList)
                {
                    var adds = new StringBuilder();
                    foreach (var a in itm.Address)
                    {
                        if (adds.Length > 0)
                            adds.Append(", ");
                        adds.Append(a);
                    }
                    msg.Append("<li>");
                    msg.Append(LoadPack.StringFormat("Le message n'a pas pu être remis immédiatement à {0} pour la raison suivante : ", adds.ToString()));
                    msg.Append("<br/>");
                    msg.Append(itm.Error);
                    msg.Append("</li>");
                    cnt++;
                }
                msg.Append("</ul>");
                msg.AppendSignature(LoadPack.Translate("Système d'envoi de Polaris"));

                // Nothing is sent when the list turned out empty, even though the message was
                // already built.
                if (cnt > 0)
                    msg.Send(ctx);
            }
        }
        /// <summary>
        /// Reports permanent failures. Unlike the bounce notice, only a set _SystemName sends it to
        /// system alert profiles; otherwise it goes to _Sender as stored.
        /// </summary>
        private void _SendError(ContexteReplicateur ctx, IEnumerable<Bouncing> bouncingList)
        {
            if (bouncingList != null)
            {
                MetierMsg msg = new MetierMsg("Polaris", LoadPack.Translate("Erreur d'envoi"));
                if (_SystemName != null && _SystemName != "")
                    msg.AddDestinataireNos(MetierMsg.GetProfilsForSystemAlert(ctx, TypeInfoSyst.SystemAlerts, new List<string>()));
                else
                    msg.AddDestinataireNos(new string[] { _Sender });
                msg.AppendSalutation(LoadPack.Translate("Bonjour,"));
                msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message pour vous avertir que l'envoi de {0} n'a pas pu être intégralement effectué. Vous trouverez le détail des erreurs ci-dessous.", ToString()));

                msg.Append("<ul>");
                int cnt = 0;
                foreach (var itm in bouncingList)
                {
                    var adds = new StringBuilder();
                    foreach (var a in itm.Address)
                    {
                        if (adds.Length > 0)
                            adds.Append(", ");
                        adds.Append(a);
                    }
                    msg.Append("<li>");
                    msg.Append(LoadPack.StringFormat("Le message n'a pas été remis à {0} pour la raison suivante : ", adds.ToString()));
                    msg.Append("<br/>");
                    msg.Append(itm.Error);
                    msg.Append("</li>");
                    cnt++;
                }
                msg.Append("</ul>");
                msg.AppendSignature(LoadPack.Translate("Système d'envoi de Polaris"));

                if (cnt > 0)
                    msg.Send(ctx);
            }
        }
        /// <summary> Temps d'attente du bouncing en fonction de son numéro </summary>
        /// <param name="bouncingNo">Numéro du teste</param>
        /// <returns>TimeSpan</returns>
        public TimeSpan BouncingTimeWait(int bouncingNo)
        {
            // Delay before retry number bouncingNo: 1 gives 10 minutes, 2 gives 30 minutes, 3
            // gives 1 hour, 4 gives 3 hours and 5 gives 12 hours. Any other value, including 0,
            // negatives and 6 or more, gives one day.
            switch (bouncingNo)
            {
                case 1: return new TimeSpan(0, 10, 0);
                case 2: return new TimeSpan(0, 30, 0);
                case 3: return new TimeSpan(1, 00, 0);
                case 4: return new TimeSpan(3, 00, 0);
                case 5: return new TimeSpan(12, 00, 0);

                default: return new TimeSpan(1, 0, 0, 0);
            }
        }
        /// <summary> Traite les erreurs d'envoi : les destinataires en erreur sont remis en queue pour un nouvel essai,
        /// ou, au-delà du nombre maximal d'essais, l'erreur est signalée. Différent d'un Publish !</summary>
        /// <param name="ctx">Le contexte Replicateur</param>
        /// <param name="bounceList">Erreurs d'envoi</param>
        /// <returns>Si le traitement du message est terminé</returns>
        public bool SendBounces(ContexteReplicateur ctx, IEnumerable<Bouncing> bounceList)
        {
            // Collects every bounced address, separated by "; ", and logs each bounce as a
            // warning. With no address at all the message counts as finished and true is returned.
            StringBuilder bouncesAddresses = new StringBuilder();
            foreach (var s in bounceList)
            {
                foreach(var a in s.Address)
                {
                    if (bouncesAddresses.Length > 0)
                        bouncesAddresses.Append("; ");
                    bouncesAddresses.Append(a);
                }
                ctx.Logs.Warning("Erreur d'envoi pour {0} : {1}", string.Join("; ", s.Address), s.Error);
            }
            if (bouncesAddresses.Length == 0)
                return true;
            using (ctx.Doing("envoi des erreurs"))
            {
                // Copies with BouncingNo 0 to 6 are requeued with the next number, so a run with 7
                // is the last. The delays are 10 min, 30 min, 1 h, 3 h, 12 h, 1 day and 1 day,
                // which gives eight delivery attempts before the permanent error notice.
                int maxBouncingNo = 6;

                if (_BouncingNo <= maxBouncingNo)
                {
                    try
                    {
                        // On considère que ce sont des erreurs temporaires, on reessaye plus tard on ajoutant les erreurs dans le message qui sera renvoyé
                        UMessage newQueuedWork = (UMessage)RepQueuedWork.LoadFromXMLWithError(ToXml());
                        // The retry copy goes only to the bounced addresses, so recipients that
                        // were already delivered do not receive the message again.
                        newQueuedWork._MsgBaseElements.Recipients = new string[0];
                        newQueuedWork.AddRecipients(bouncesAddresses.ToString());
                        newQueuedWork.BouncingNo = newQueuedWork.BouncingNo + 1;
                        // Scheduled at the current UTC time plus the delay for the new number.
                        ctx.EnqueueWork(newQueuedWork, DateTime.UtcNow.Add(BouncingTimeWait(newQueuedWork.BouncingNo)));
                    }
                    catch
                    {
                        // If copying or requeuing throws, the counter is pushed past the limit so
                        // that the check below sends the permanent error notice.
                        _BouncingNo = maxBouncingNo + 1; // L'envoi d'erreur ne s'est pas bien terminé, on passe au backup ci-dessous
                    }
                }
                // True means the message needs no further runs; false means a retry copy was
                // queued. Run deletes spool files only on true, because the retry copy's XML still
                // refers to the same files.
                if (_BouncingNo > maxBouncingNo)
                {
                    // On considère que c'est une erreur définitive, on prévient l'utilisateur en local (ajout d'un message aux XML)
                    _SendError(ctx, bounceList);
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary> Envoi le message par les processeurs définis dans l'ensemble des schemes d'adresse</summary>
        /// <param name="ctx">Le contexte Replicateur</param>
        /// <param name="cleanupOnSuccess">Supprime les fichiers attachés si l'envoi a réussi</param>
        /// <param name="cleanupOnError">Supprime les fichiers attachés si l'envoi a échoué</param>
        /// <returns>Les erreurs temporaires restant à traiter</returns>
        private Bouncing[] _ProceedToSend(ContexteReplicateur ctx, bool cleanupOnSuccess, bool cleanupOnError)
        {
            // On regroupe les destinataires par handler, ceci permet de gérer plusieurs handlers potentiellement en parallèle et d'éviter d'envoyer deux fois le même message
            Dictionary<string, List<string>> aggrecipients = new Dictionary<string, List<string>>();
            // Collects bounces from grouping, from processors and from failing handlers.
            // Processors receive this same list to append to.
            List<Bouncing> bouncingList = new List<Bouncing>();
            using (var dl = ctx.Doing("Envoi par message universel"))
            {
                dl.SetProgress("initialisation");
                // on regroupe les destinataires
                foreach (var recipient in _MsgBaseElements.Recipients)
                {
                    // A recipient whose scheme cannot be read becomes a non-retry bounce of its
                    // own and does not stop the others.
                    try
                    {
                        string scheme = UMessageModele.GetScheme(recipient);
                        if (!aggrecipients.ContainsKey(scheme))
                            aggrecipients.Add(scheme, new List<string>());
                        aggrecipients[scheme].Add(recipient);
                    }
                    catch (Exception ex)
                    {
                        bouncingList.Add(new Bouncing(ex, recipient, false));
                    }
                }
                dl.SetProgress("envoi");

                // on envoi par handler
                foreach (var agg in aggrecipients)
                {
                    // One processor call for each scheme with all its recipients. A missing
                    // handler or any exception from the processor turns the whole group into a
                    // single non-retry bounce, so retryable bounces can only come from the
                    // processors themselves.
                    try
                    {
                        var processor = UMessageModele.GetSchemeHandler(agg.Key) as UMessageProcessor;
                        if (processor != null)
                        {
                            using (ctx.Doing("Envoi par {0}", agg.Key))
                                processor.Process(ctx, this, agg.Value, bouncingList);
                        }
                        else
                            throw new NotSupportedException(LoadPack.StringFormat("Le système d'envoi de message ne sait pas gérer les adresses de type {0}", agg.Key));
                    }
                    catch (NotSupportedException nex)
                    {
                        bouncingList.Add(new Bouncing(nex, agg.Value.ToArray(), false));
                    }
                    catch (Exception ex)
                    {
                        bouncingList.Add(new Bouncing(ex, agg.Value.ToArray(), false));
                    }
                }
                // A copy goes into the sender's sent items only for user-sent messages on their
                // first attempt, so retries do not store it again. The body is BigBody, two line
                // breaks, then SmallBody when both are non-empty, otherwise whichever one is
                // non-empty. Failures here are only logged and never become bounces.
                if ((_SystemName == null || _SystemName == "") && _BouncingNo == 0) //Mettre dans profil envoyé si envoi car profil.
                {
                    using (var dtx = ctx.Doing("Stockage du message dans éléments envoyés"))
                    {
                        try
                        {
                            MetierMsg mMsg = new MetierMsg(_SenderName, Subject);
                            if (SmallBody != "" && BigBody != "")
                                mMsg.MessageBody = BigBody + "<br/><br/>" + SmallBody;
                            else if (BigBody != "")
                                mMsg.MessageBody = BigBody;
                            else
                                mMsg.MessageBody = SmallBody;
                            mMsg.AddDestinataires(_MsgBaseElements.GetRecipients());
                            mMsg.StoreSent(ctx);
                        }
                        catch(Exception ex)
                        {
                            ctx.Logs.Warning(ex);
                        }
                    }
                }
            }
            // Non-retry bounces are reported once through the error notice and dropped. Retryable
            // ones get a notice and are the only ones returned, to SendBounces or to the SendNow
            // caller.
            if (bouncingList.Count > 0)
            {
                // Dissocie les bounces pour qu'elles soient traitées à des endroits différents :
                // 1) les erreurs temporaires sont retournées en queue d'envoi
                List<Bouncing> badBouncing = new List<Bouncing>();
                List<Bouncing> retryBouncing = new List<Bouncing>();
                foreach (var b in bouncingList)
                    if (b.Retry)
                        retryBouncing.Add(b);
                    else
                        badBouncing.Add(b);
                if (retryBouncing.Count > 0)
                    _SendBounceNotice(ctx, retryBouncing);
                if (badBouncing.Count > 0)
                    _SendError(ctx, badBouncing);
                bouncingList = retryBouncing;
            }
            // With Run's arguments (true, false), files are deleted only when nothing is left to
            // retry; SendNow's defaults delete them in either case.
            if (cleanupOnSuccess && bouncingList.Count == 0 || cleanupOnError && bouncingList.Count > 0)
                Cleanup(ctx.Daemon);
            return bouncingList.ToArray();
        }
        /// <summary>
        /// Deletes each attachment and linked-resource file at zone path plus separator plus
        /// DataFilename, matching the spool paths set in _PrepareSending. Missing files are
        /// skipped, so a second call does no harm.
        /// </summary>
        public void Cleanup(ReplicationDaemon parentDaemon)
        {
            if (_Attachments != null)
                foreach (var attach in _Attachments)
                {
                    string path = parentDaemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + attach.DataFilename;
                    if (File.Exists(path))
                        File.Delete(path);
                }
            if (_LinkedResources != null)
                foreach (var attach in _LinkedResources)
                {
                    string path = parentDaemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + attach.DataFilename;
                    if (File.Exists(path))
                        File.Delete(path);
                }
        }
        /// <summary>
        /// Queue entry point on the replication side: deliver, pass the retryable bounces to
        /// SendBounces, and delete the spool files only once the message needs no more runs.
        /// </summary>
        public override void Run(ProgressTraitment workingTraitment, VNWDaemon parentDaemon, DateTime ExecutionDate)
        {
            ReplicationDaemon p = parentDaemon as ReplicationDaemon;
            using (var pctx = p.CreateContext(workingTraitment, null))
            {
                if (SendBounces(pctx, _ProceedToSend(pctx, true, false)))
                    Cleanup(p);
            }
        }
        #endregion

        /// <summary>
        /// One failed delivery: the addresses it covers, the exception's message, and whether the
        /// failure is temporary. Only Retry bounces are requeued; the others are reported as final.
        /// </summary>
        public class Bouncing
        {
            public bool Retry;
            public string[] Address = new string[0];
            public string Error = "";
            public Bouncing(Exception ex, string[] recipients, bool retry = false)
            {
                Address = recipients;
                Error = ex.Message;
                Retry = retry;
            }
            public Bouncing(Exception ex, string recipient, bool retry = false) : this(ex, new string[] { recipient }, retry) { }
        }

        #region Balises
        /// <summary>
        /// Name and value pair used by AddAttachment and AddLinkedResource to replace {Name}
        /// literally in attachment names.
        /// </summary>
        public class Balise
        {
            public readonly string Name;
            public readonly string Value;
            public Balise(string name, string value)
            {
                this.Name = name;
                this.Value = value;
            }
        }
        public delegate void BaliseGetValueEventHandler(BaliseGetValueEventArgs balise);
        /// <summary>
        /// Passed to BaliseGetValue for placeholders that are not built in. BaliseName is
        /// lower-cased; a handler sets Value, and leaving it null keeps the placeholder in the
        /// text.
        /// </summary>
        public class BaliseGetValueEventArgs
        {
            public readonly string BaliseName;
            public string Value;
            internal BaliseGetValueEventArgs(string baliseName) { this.BaliseName = baliseName; }
        }
        /// <summary>
        /// Raised once for each unresolved placeholder match; with no subscriber, such placeholders
        /// stay in the text.
        /// </summary>
        public event BaliseGetValueEventHandler BaliseGetValue;
        /// <summary>
        /// Resolves {name} placeholders in the subject, bodies and attachment names while a send is
        /// prepared. Names may contain letters, digits, underscore and hyphen and are looked up in
        /// lower case, so {Y} and {y} both give the year. Built-in names read the current user's
        /// licence or the local clock, with m, d, h, i and s padded to two digits and ja to three;
        /// day 45 of the year gives 045.
        /// </summary>
        private string ResolveBalises(ContexteMetier ctx, String text)
        {
            var builder = new StringBuilder(text);
            Regex reg = new Regex(@"\{(?<balise>[a-zA-Z0-9_-]+)\}", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            var matches = reg.Matches(text);
            foreach (Match m in matches)
            {
                string baliseName = m.Groups["balise"].Value.ToLower().Trim();
                BaliseGetValueEventArgs ev = new BaliseGetValueEventArgs(baliseName);
                if (ev.Value == null)
                {
                    DateTime now = DateTime.Now;
                    switch (ev.BaliseName)
                    {
                        case "licence": ev.Value = ctx.UserParams.Licence.LicenceID; break;
                        case "licence-name": ev.Value = ctx.UserParams.Licence.Name; break;
                        case "y": ev.Value = now.Year.ToString(); break;
                        // Last two digits of a four-digit year.
                        case "y2": ev.Value = now.Year.ToString().Substring(2); break;
                        case "m": ev.Value = string.Format("{0:00}", now.Month); break;
                        case "d": ev.Value = string.Format("{0:00}", now.Day); break;
                        // Day name from DayOfWeek.ToString(), which is the English enum name (for
                        // example Monday) whatever the culture.
                        case "j": ev.Value = now.DayOfWeek.ToString(); break;
                        case "ja": ev.Value = string.Format("{0:000}", now.DayOfYear); break;
                        case "h": ev.Value = string.Format("{0:00}", now.Hour); break;
                        case "i": ev.Value = string.Format("{0:00}", now.Minute); break;
                        case "s": ev.Value = string.Format("{0:00}", now.Second); break;
                        default:
                            BaliseGetValue?.Invoke(ev);
                            break;
                    }
                }
                if (ev.Value != null)
                    builder.Replace("{" + m.Groups["balise"].Value + "}", ev.Value);
            }
            return builder.ToString();
        }


        public static string ConvertHtmlMsg(string message)
        {
            // Removes every tag and then decodes entities, for example "<b>a&amp;b</b>" gives
            // "a&b".
            Regex r = new Regex(@"(\<[^\>]+\>)", RegexOptions.Compiled);
            message = r.Replace(message, match => "");
            return HttpUtility.HtmlDecode(message);
        }
        #endregion

    }

}
