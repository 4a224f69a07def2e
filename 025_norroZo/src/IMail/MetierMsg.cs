using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.IMessage.Compatibilty;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using TemplateObjet;
using TemplateObjet.API;
using System.Text;
using LoadResources;
using logger;
using System.Linq;

namespace norroZo.IMail
{
    public class MetierMsg : CMetier
    {
        /// <summary>
        /// Attachments keyed by Name. Every add path skips a name already present, except
        /// ReloadAttachments, which uses Dictionary.Add.
        /// </summary>
        Dictionary<string,MetierMsgAttachement> _PiecesJointes  = new Dictionary<string,MetierMsgAttachement>();
        /// <summary>
        /// Semicolon-separated, trimmed and lower-cased user or list names. _Sauvegarde also
        /// appends here the user names it resolves from _NosRecipients before expanding lists.
        /// </summary>
        string _Recipients                                      = "";
        /// <summary>
        /// Profile numbers of recipients, kept free of empty and duplicate entries by the methods
        /// that fill it.
        /// </summary>
        List<string> _NosRecipients                             = new List<string>();
        /// <summary>
        /// When true, _Sauvegarde also looks up the sender's profile and gives it a copy in the
        /// sent folder; _FormatSystemMsg turns it off.
        /// </summary>
        bool _SaveToSentDirectory                               = true;
        /// <summary>
        /// Folder given to every recipient copy that _Sauvegarde creates.
        /// </summary>
        string _TargetDirectory                                 = DirectoryINBOX;
        /// <summary>
        /// Root table of the message; it is assigned only in NewClass and read by nearly every
        /// member.
        /// </summary>
        TClassTable _Message;

        // Lecture seule
        public const int BlockSize = 32000;

        /// <summary>
        /// Folder names written into imessageprofil.directory, obtained from the DefaultBoxes
        /// members through EnumDescription.ReturnDescription. The SQL in this class compares the
        /// directory column with these strings, so changing an attribute changes which stored rows
        /// match.
        /// </summary>
        public static readonly string DirectoryINBOX    = EnumDescription.ReturnDescription(DefaultBoxes.Inbox);
        public static readonly string DirectorySENT     = EnumDescription.ReturnDescription(DefaultBoxes.Sent);
        public static readonly string DirectoryTRASH    = EnumDescription.ReturnDescription(DefaultBoxes.Trash);
        public static readonly string DirectoryANNOUNCE = EnumDescription.ReturnDescription(DefaultBoxes.Announce);

        public enum DefaultBoxes
        {
            /// <summary>
            /// Description gives the stored folder string and Category a label for display.
            /// </summary>
            [System.ComponentModel.Description("INBOX"), System.ComponentModel.Category("Boîte de réception")]
            Inbox,
            [System.ComponentModel.Description("SENT"), System.ComponentModel.Category("Eléments envoyés")]
            Sent,
            [System.ComponentModel.Description("TRASH"), System.ComponentModel.Category("Corbeille")]
            Trash,
            [System.ComponentModel.Description("ANNOUNCE"), System.ComponentModel.Category("Annonces")]
            Announce
        }

        /// <summary>
        /// Sujet du message
        /// </summary>
        public string Subject
        {
            // Reads and writes the subject column directly, with no cache, so a change is
            // persisted on the next save.
            get
            {
                return (string)_Message["subject"];
            }
            set
            {
                _Message["subject"] = value;
            }
        }

        StringBuilder _CacheMessageBody;
        bool _CacheMessageBodyHasChanged;

        /// <summary>
        /// Le corps du message
        /// Pour ce coup là le corps du message et le contenu HTML du corps du message 
        /// On prépare pour l'avenir qui est certainement un message comme ceci :
        /// Résumé du message en text/plain - Message en text/x-html - PieceJointe
        /// 
        /// </summary>
        public string MessageBody
        {
            get
            {
                // The cache is filled only once from the stored field and later reads return it
                // unchanged. The setter and the Append methods replace or extend it and set the
                // changed flag.
                if (_CacheMessageBody == null)
                {
                    _CacheMessageBody = new StringBuilder();
                    string Contain = (string)_Message["message"];
                    // An empty stored body leaves the cache empty, and the getter then returns "".
                    if (Contain.Length > 0)
                        if (Contain[0] != '<')
                        {
                            // Everything before the first '[' is the type tag, and start becomes
                            // the index just past it. Example: "text/plain[SGk=]" gives tag
                            // "text/plain" and start 11.
                            int start = 0;
                            StringBuilder sbType = new StringBuilder();

                            for (int i = 0; i <= Contain.Length; i++)
                                if (Contain[i] == '[')
                                {
                                    start = i + 1;
                                    break;
                                }
                                else
                                {
                                    sbType.Append(Contain[i]);
                                }

                            // Removes the tag and the '[' and then the last character, the closing
                            // ']', leaving only the base64 payload in the form _ComposeMessage
                            // writes.
                            Contain = Contain.Remove(0, start);
                            Contain = Contain.Remove(Contain.Length - 1, 1);

                            // Only the text/plain tag is decoded, from base64 as UTF-8, so "SGk="
                            // becomes "Hi". Any other tag throws NotImplementedException.
                            switch (sbType.ToString())
                            {
                                case "text/plain":
                                    _CacheMessageBody.Append(
                                        System.Text.Encoding.UTF8.GetString(
                                            Convert.FromBase64String(Contain)
                                        )
                                    );
                                    break;
                                default:
                                    throw new NotImplementedException("Type de message non pris en charge");
                            }

                        }
                        else // c'est un message POLARIS
                        {
                            // A body starting with '<' is deserialized as XML and its RawBody is
                            // used as is. Its inline attachments are picked up separately by
                            // ReloadAttachments.
                            PolarisIMailBody pibody = SerializableXml<PolarisIMailBody>.LoadFromXML(Contain);
                            _CacheMessageBody.Append(pibody.RawBody);
                        }
                }
                return _CacheMessageBody.ToString();
            }
            set
            {
                // Replaces the whole cached body and marks it changed so the next save re-encodes
                // it.
                _CacheMessageBody = new StringBuilder();
                _CacheMessageBody.Append(value);
                _CacheMessageBodyHasChanged = true;
            }
        }

        /// <summary>
        /// Le corps du message dans un format HTML valide
        /// </summary>
        public string HTMLMessageBody
        {
            get
            {
                // Builds a complete XHTML page around MessageBody, with the subject as its title.
                // The embedded style sheet uses the class names written by AppendLine,
                // AppendSignature, AppendSalutation and _FormatSystemMsg.
                StringBuilder ret = new StringBuilder();
                ret.AppendLine(@"<?xml version=""1.0"" encoding=""iso-8859-1""?>");
                ret.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.1//EN""");
                ret.AppendLine(@"""http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd"">");
                ret.AppendLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"">");
                ret.Append(@"<head><title>");
                ret.Append(this.Subject);
                ret.AppendLine(@"</title>");

                ret.AppendLine(@"<style type='text/css' media='screen'>");

                ret.AppendLine(@"body { font: 10pt verdana,arial,helvetica,sans-serif; }");
                ret.AppendLine(@".salutations{ font-weight: bold; color: darkgray; }");
                ret.AppendLine(@"code { padding: 1em 1ex; }");
                ret.AppendLine(@"a { color: darkorange; text-decoration: none; }");
                ret.AppendLine(@"a:hover { color: darkorange; text-decoration: underline; }");
                ret.AppendLine(@".notes{ padding-left: 2em; border-left: 8px solid royalblue; color: royalblue; }");
                ret.AppendLine(@".sign .name{ display: block; font-weight: bold; color: darkgray; }");
                ret.AppendLine(@".sign .title{ display: block; font-style: italic; font-size: 90%; color: darkgray; }");
                ret.AppendLine(@".preanswer { padding: 0; margin: 3ex 0 0 0; color: darkgray;}");
                ret.AppendLine(@".answer { color: darkorange; border-left: 8px solid darkorange; padding: 0.5ex 0 0.5ex 1em; margin: 1ex 0;}");
                // The date, sender and recipient paragraphs below carry class 'header', which this
                // rule hides on screen while leaving them in the document.
                ret.AppendLine(@".header { display:none; }");
                ret.AppendLine(@".answer .answer { color: darkgray; border-left: 4px solid darkgray; padding: 0.5ex 0 0.5ex 1em; margin: 1ex 0;}");

                ret.AppendLine(@"</style>");

                ret.AppendLine(@"</head><body>");
                if (DateSent != null)
                {
                    ret.AppendLine("<p class='header'><u>Date d'envoi :</u> " + DateSent.ToLocalTime().ToString() + "</p>");
                }
                if (SenderName != "")
                {
                    ret.AppendLine("<p class='header'><u>Expéditeur :</u> " + SenderName + "</p>");
                }
                // Lists the users of all copies outside the sent folder. An unsaved message has no
                // such rows, so the recipients paragraph is omitted for it.
                List<string> dests = GetDestinataires();
                if (dests.Count > 0)
                {
                    ret.Append("<p class='header'><u>Destinataires :</u> ");
                    foreach (string d in dests)
                    {
                        // Each name is styled with FormatString.StylePrenom and followed by "; ",
                        // so the list ends with a trailing separator.
                        ret.Append(FormatString.StylePrenom(d) + "; ");
                    }
                    ret.AppendLine("</p>");
                }
                
                ret.AppendLine(this.MessageBody);
                ret.AppendLine(@"</body></html>");

                return ret.ToString();
            }
        }

        /// <summary>
        /// Date d'envoi du message
        /// </summary>
        public DateTime DateSent
        {
            // The dateposted column is set only by _Sauvegarde, in UTC, which is why
            // HTMLMessageBody converts it with ToLocalTime.
            get
            {
                return (DateTime)_Message["dateposted"];
            }
        }

        /// <summary>
        /// Priority du message
        /// </summary>
        public IMailPriorities Priority
        {
            // Stored as an int column and cast through int to the enum.
            get
            {
                return (IMailPriorities)(int)_Message["priority"];
            }
            set
            {
                // Only a message still being created accepts a new priority, because _Sauvegarde
                // derives the replication priority from it. Otherwise an exception is thrown.
                if (_Message.IsCreation)
                    _Message["priority"] = (int)value;
                else
                    throw new Exception(LoadPack.Translate("La priorité d'un message ne peut être modifié après son envoi !"));
            }
        }
        /// <summary>
        /// Nom de l'expéditeur du message
        /// </summary>
        public string SenderName
        {
            // Both directions pass through FormatString.StylePrenom, so the sender always reads
            // back in that style.
            get
            {
                return FormatString.StylePrenom((string)_Message["fromname"]);
            }
            set
            {
                _Message["fromname"] = FormatString.StylePrenom(value);
            }
        }


        /// <summary>
        /// Détermine, si le message contient une pièce jointe
        /// </summary>
        public bool HavePJ
        {
            get
            {
                // Reflects the havepj column, which _Sauvegarde sets to 1 or 0 from the attachment
                // count when the message is first saved.
                if ((int)_Message["havepj"] > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Pièce jointe
        /// </summary>
        public List<MetierMsgAttachement> Attachments
        {
            get
            {
                // Returns a new list each time, so adding to it does not change the message; use
                // AddAttachment or the setter instead.
                return new List<MetierMsgAttachement>(_PiecesJointes.Values);
            }
            set
            {
                // Replaces the whole set; when several attachments share a Name, only the first is
                // kept.
                _PiecesJointes.Clear();
                foreach (MetierMsgAttachement pj in value)
                {
                    if (!_PiecesJointes.ContainsKey(pj.Name))
                        _PiecesJointes.Add(pj.Name, pj);
                }
            }
        }

        /// <summary>
        /// Détermine si oui ou non vous désirez que le message soit enregistré dans le répertoire des éléments envoyés
        /// </summary>
        public bool SaveToSentDirectory
        {
            get
            {
                return _SaveToSentDirectory;
            }
            set
            {
                _SaveToSentDirectory = value;
            }
        }

        /// <summary>
        /// Fixe ou retourne le répertoire de stockage. Ce répertoire sert lors de l'enregistrement du message
        /// </summary>
        public string TargetDirectory
        {
            get
            {
                return _TargetDirectory;
            }
            set
            {
                // An empty value is ignored and the previous folder is kept, so recipient copies
                // always get a folder name.
                if (value != "") _TargetDirectory = value;
            }
        }

        public MetierMsg()
        {
            // Writes into _Message, which only NewClass assigns, so NewClass must already have run
            // at this point. The initial priority must be one that _DetermineReplicationPriority
            // accepts, or the first save throws.
            _Message["priority"] = 50; // Normal
        }

        /// <summary>
        /// Chains to the two-argument constructor with an empty sender, which _Sauvegarde later
        /// fills from the current user name.
        /// </summary>
        public MetierMsg(string Subject)
            : this("", Subject)
        {

        }


        public MetierMsg(string SenderName, string Subject)
            : this()
        {
            // Writes straight to the columns and bypasses the SenderName setter, so the name is
            // stored without StylePrenom styling; the getter applies that styling on read.
            _Message["subject"] = Subject;
            _Message["fromname"] = SenderName;
        }

        /// <summary>
        /// Builds the single root table on Ref_IMessage under the given parent and resets the
        /// attachment set, so no attachments carry over from earlier tables.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _PiecesJointes = new Dictionary<string, MetierMsgAttachement>();
            _Message = new TClassTable(Parent, new Ref_IMessage(), ContexteCMetier);
            return new TClassTable[] { _Message };
        }

        public void Load(ContexteMetier ContexteMetier, string No_IMessage)
        {
            // Loads the row whose no_imessage equals the argument after escaping it with
            // StringSQL.AddSlash; a null argument is searched as "". The attachment set is then
            // rebuilt from the loaded rows, which drops any attachments added before the load.
            Load(ContexteMetier, new RepMetier.ChampWhere("imessage", String.Format("imessage.no_imessage = '{0}'", StringSQL.AddSlash(No_IMessage ?? ""))));
            ReloadAttachments();
        }

        /// <summary>
        /// Permet de télécharger un fichier d'un message
        /// </summary>
        /// <param name="Attachment">Objet pièce jointe</param>
        /// <param name="DestinationFilename">Fichier de destination</param>
        public static void DownloadAttachment(ContexteMetier context, MetierMsgAttachement Attachment, string DestinationFilename)
        {
            // Prefers a temporary copy from an earlier download, then the original source file.
            // The network is used only when neither path names an existing file.
            string cached = Attachment.AttachmentDataTmpFilename;
            if (cached == "")
            {
                cached = Attachment.AttachmentDataSourceFilename;
            }

            // The download goes to a new temporary file that is recorded on the attachment, so
            // later calls reuse it. If the download fails, the temporary file is deleted, the
            // exception is rethrown and the attachment's temp path stays unchanged.
            if (cached == "" || !File.Exists(cached))
            {
                // On enregistre le fichier en temporaire
                string tmp = Path.GetTempFileName();
                try
                {
                    using (Stream SavingStream = File.Create(tmp))
                    {
                        DownloadAttachment(context, Attachment, SavingStream);
                    }
                    Attachment.AttachmentDataTmpFilename = tmp;
                    cached = Attachment.AttachmentDataTmpFilename;
                }
                catch (Exception)
                {
                    File.Delete(tmp);
                    throw;
                }
            }

            // A null or empty destination only fills the cache. Otherwise an existing destination
            // file is deleted first, because File.Copy without overwrite throws on an existing
            // file.
            if (DestinationFilename != null && DestinationFilename != "")
            {
                if (File.Exists(DestinationFilename))
                {
                    File.Delete(DestinationFilename);
                }
                File.Copy(cached, DestinationFilename);
            }
        }

        /// <summary>
        /// Permet de télécharger un fichier d'un message
        /// </summary>
        /// <param name="Attachment">Objet pièce jointe</param>
        /// <param name="SavingStream">Flux d'enregistrement</param>
        public static void DownloadAttachment(ContexteMetier context, MetierMsgAttachement Attachment, Stream SavingStream)
        {
            // On check si on a pas déjà un NoPiece jointe
            if (Attachment.NoAttachment == "")
            {
                // Only an attachment already stored on the server, which has a NoAttachment
                // number, can be fetched; a local one throws ArgumentException.
                throw new ArgumentException("Attachment");
            }

            // Calls Medias.FetchAttachment with the attachment number through the context's WebAPI
            // and copies the whole response into the caller's stream. The response and its stream
            // are disposed here, but the destination stream stays open for the caller.
            using (HttpWebResponse whttp = context.WebAPI.Get(context.ProgressTraitment, "Medias.FetchAttachment", "noAttachment", Attachment.NoAttachment))
            {
                using (Stream rstream = whttp.GetResponseStream())
                {
                    rstream.CopyTo(SavingStream);
                }
            }
        }
        #region AppendBody
        /// <summary>
        /// Appends raw text to the cached body. If MessageBody was never read, the cache starts
        /// empty, so the stored body is only kept when it was loaded into the cache first.
        /// </summary>
        public void Append(string texte)
        {
            if (_CacheMessageBody == null)
                _CacheMessageBody = new StringBuilder();
            _CacheMessageBody.Append(texte);
            _CacheMessageBodyHasChanged = true;
        }
        /// <summary>
        /// Wraps the text in a paragraph without escaping it, so the text is inserted as HTML.
        /// </summary>
        public void AppendLine(string texte)
        {
            if (_CacheMessageBody == null)
                _CacheMessageBody = new StringBuilder();
            _CacheMessageBody.Append(@"<p>" + texte + @"</p>");
            _CacheMessageBodyHasChanged = true;
        }
        /// <summary>
        /// Uses the "sign" class, which the .sign rules of the HTMLMessageBody style sheet target.
        /// </summary>
        public void AppendSignature(string texte)
        {
            if (_CacheMessageBody == null)
                _CacheMessageBody = new StringBuilder();
            _CacheMessageBody.Append(@"<p class=""sign"" >" + texte + @"</p>");
            _CacheMessageBodyHasChanged = true;
        }
        /// <summary>
        /// Uses the "salutations" class, which the page style sheet shows in bold grey.
        /// </summary>
        public void AppendSalutation(string texte)
        {
            if (_CacheMessageBody == null)
                _CacheMessageBody = new StringBuilder();
            _CacheMessageBody.Append(@"<p class=""salutations"" >" + texte + @"</p>");
            _CacheMessageBodyHasChanged = true;
        }
        #endregion

        /// <summary>
        /// Déplace un message d'un dossier vers un autre pour un utilisateur
        /// </summary>
        public void SetDirectory(string Directory, string SourceDirectory, string No_Profil)
        {
            //method call before sauvegarde should affects changes
            //not proud but theses methods aren't currently made to change data, only because they are sets when creating.

            if (_Message.IsCreation)
                throw new Exception(LoadPack.Translate("Impossible de positionner le répertoire cible d'un message s'il n'a pas été envoyé !"));

            // Works only on rows already loaded. An empty No_Profil moves the copies of every
            // profile, otherwise only that profile's copies move. Rows outside SourceDirectory are
            // left alone, so the sender's sent copy stays put unless SourceDirectory is the sent
            // folder, and nothing is written until Sauvegarde runs, as MoveTo does.
            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
            {
                if (No_Profil == "" || Tbl["no_profil"].ToString() == No_Profil)
                {
                    if (Tbl["directory"].ToString() == SourceDirectory)
                    {
                        // date_modified takes the local clock, whereas dateposted is stored in
                        // UTC.
                        Tbl["directory"] = Directory;
                        Tbl["date_modified"] = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Moves every loaded copy to the trash folder in memory, the recipients' copies and the
        /// sender's sent copy alike; a later Sauvegarde persists it. Throws for an unsaved message.
        /// </summary>
        public void AllCopiesToTrash()
        {
            if (_Message.IsCreation)
                throw new Exception(LoadPack.Translate("Impossible de détruire un message s'il n'a pas été envoyé !"));

            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
            {
                Tbl["directory"] = DirectoryTRASH;
                Tbl["date_modified"] = DateTime.Now;
            }
        }

        /// <summary>
        /// Déplace un message d'un dossier vers un autre pour un utilisateur
        /// </summary>
        public void SetDirectory(ContexteMetier ContexteMetier, string Directory, string SourceDirectory)
        {
            // Requires a current profile, because an empty one passed to the other overload would
            // move the copies of all profiles.
            if (ContexteMetier.UserParams.No_Profil != "")
                SetDirectory(Directory, SourceDirectory, ContexteMetier.UserParams.No_Profil);
            else
                throw new ArgumentException(LoadPack.Translate("Il n'y a aucun profil courant défini !"));
        }

        /// <summary>
        /// Permet de remplacer la liste de destinataires (séparé par des ;)
        /// </summary>
        public void SetDestinataires(string DestinatairesNames)
        {
            // Replaces the list with the trimmed, lower-cased text; the names are only split and
            // resolved at save time.
            _Recipients = DestinatairesNames.Trim().ToLower();
        }

        /// <summary>
        /// Permet de rajouter une liste de destinataire en fin de liste
        /// </summary>
        public void AddDestinataires(string NomsDestinataires)
        {
            // Adds a ';' separator only when the list is not empty. Example: starting from "", "
            // Bob " gives "bob", and then "Ann" gives "bob;ann".
            if (_Recipients.Length > 0)
            {
                _Recipients = _Recipients + ";" + NomsDestinataires.Trim().ToLower();
            }
            else
            {
                _Recipients = NomsDestinataires.Trim().ToLower();
            }
        }

        /// <summary>
        /// Permet de remplacer la liste des destinataires dans une liste de diffusion
        /// </summary>
        /// <param name="nos">Destinataires</param>
        public void SetDestinatairesNo(params string[] nos)
        {
            // Clears the numbers, then adds each non-empty one once. Example: ("12", "", "12",
            // "7") leaves ["12", "7"].
            _NosRecipients.Clear();
            foreach (string no in nos)
            {
                if (no != "" && !this._NosRecipients.Contains(no))
                {
                    _NosRecipients.Add(no);
                }
            }
        }

        /// <summary>
        /// Permet de rajouter des destinataires de manière identifiée
        /// </summary>
        /// <param name="NosDestinataire">Suite des destinataires</param>
        public void AddDestinataireNos(params string[] NosDestinataire)
        {
            // Filters like SetDestinatairesNo but keeps the existing numbers. The numbers only
            // become user names and profile rows at save time.
            foreach (string dest in NosDestinataire)
            {
                if (dest != "" && !this._NosRecipients.Contains(dest))
                {
                    this._NosRecipients.Add(dest);
                }
            }
        }

        /// <summary>
        /// Permet de recupérer la liste des destinataires
        /// </summary>
        public string GetDestsNames()
        {
            // Returns the raw name list as it was set or appended, before any list expansion.
            return _Recipients;
        }

        /// <summary>
        /// Récupère la liste des destinataires qui visualisent ou visualiseront le message
        /// Pour récupérer en fin de message d'origine, il faut utiliser la méthode GetOriginalToName (important pour les futures réponses !)
        /// </summary>
        public List<string> GetDestinataires()
        {
            // Every copy outside the sent folder counts as a recipient, which excludes the
            // sender's own copy. A message sent to oneself still lists the sender once, through
            // its recipient copy. The names come from each row's linked profil table.
            List<string> ret = new List<string>();
            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
                if ((string)Tbl["directory"] != DirectorySENT)
                    ret.Add((string)Tbl.GetTable("profil")["utilisateur"]);
            return ret;
        }



        /// <summary>
        /// Récupère la liste des destinataires à l'état d'origine (correspond au champ toname)
        /// </summary>
        public string GetOriginalToName()
        {
            // The toname column holds the expanded and filtered recipient list that _Sauvegarde
            // stored at sending time.
            return _Message["toname"] as string;
        }
        /// <summary>
        /// Récupère le répertoire courant
        /// </summary>
        public string GetCurrentDirectory(string No_Profil)
        {
            // Returns the folder of the first copy of this profile outside the sent folder. It
            // returns "" when the profile has only a sent copy or no copy at all, and throws for
            // an unsaved message.
            if (_Message.IsCreation)
                throw new Exception(LoadPack.Translate("Impossible de déterminer le répertoire d'un nouveau message !"));

            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
            {
                if (Tbl["no_profil"].ToString() == No_Profil && Tbl["directory"].ToString() != DirectorySENT)
                    return Tbl["directory"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Adds attachments keyed by Name; a name already present is ignored, so the first
        /// attachment with that name wins.
        /// </summary>
        public void AddAttachment(params MetierMsgAttachement[] pjs)
        {
            foreach (MetierMsgAttachement pj in pjs)
            {
                if (!_PiecesJointes.ContainsKey(pj.Name))
                    _PiecesJointes.Add(pj.Name, pj);
            }
        }

        /// <summary>
        /// Behaves like the params overload, for any enumerable.
        /// </summary>
        public void AddAttachment(IEnumerable<MetierMsgAttachement> pjs)
        {
            foreach (MetierMsgAttachement pj in pjs)
            {
                if (!_PiecesJointes.ContainsKey(pj.Name))
                    _PiecesJointes.Add(pj.Name, pj);
            }
        }

        /// <summary>
        /// Verifient si un message a été lu par un utilisateur
        /// </summary>
        public bool ReadedForProfil(string no_profil)
        {
            // Uses the first copy found for the profile, whatever its folder, and returns false
            // when the profile has no copy.
            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
            {
                if (Tbl["no_profil"].ToString() == no_profil)
                    return Convert.ToBoolean(Tbl["shown"]);
            }
            return false;
        }

        /// <summary>
        /// Déplace un message d'un dossier vers un autre
        /// </summary>
        public void MoveTo(ContexteMetier ContexteMetier, string SourceDirectory, string Directory, string No_Profil)
        {
            // Moves the copy in memory, then saves and reloads. This overload takes the source
            // folder before the destination, while the next overload takes the destination first.
            SetDirectory(Directory, SourceDirectory, No_Profil);
            Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Déplace un message d'un dossier vers un autre
        /// </summary>
        public void MoveTo(ContexteMetier ContexteMetier, string Directory, string SourceDirectory)
        {
            // Uses the current profile and throws when none is set, as SetDirectory does.
            if (ContexteMetier.UserParams.No_Profil != "")
                MoveTo(ContexteMetier, SourceDirectory, Directory, ContexteMetier.UserParams.No_Profil);
            else
                throw new ArgumentException(LoadPack.Translate("Il n'y a aucun profil courant défini !"));
        }

        /// <summary>
        /// Marque le message comme lu
        /// </summary>
        public bool MarkReaded(ContexteMetier ContexteMetier)
        {
            // Both read-state methods return true only when a row's shown flag actually changed.
            return _MarkReaded(ContexteMetier, true);
        }

        /// <summary>
        /// Marque un message comme non lu
        /// </summary>
        public bool MarkNonReaded(ContexteMetier ContexteMetier)
        {
            return _MarkReaded(ContexteMetier, false);
        }

        /// <summary>
        /// Sauvegarde les modifications générales du message dans la base de données
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // Both save paths share _Sauvegarde; StoreSent differs only by setting storeSendOnly.
            _Sauvegarde(ContexteMetier, Reload);
        }

        /// <summary>
        /// Saves only the sender's copy in the sent folder. No recipient rows are created, unknown
        /// recipients stay in toname without warnings, and no error is raised when no recipient
        /// resolves.
        /// </summary>
        public void StoreSent(ContexteMetier ContexteMetier, bool Reload = false)
        {
            _Sauvegarde(ContexteMetier, Reload, true);
        }

        /// <summary>
        /// For a new message it checks the sender and recipients, encodes the body, resolves
        /// recipients to profiles, creates the imessageprofil rows and prepares the attachment
        /// rows, reusing stored content with the same hash and size. Then, inside a transaction, it
        /// saves the rows, streams new attachment data to the replicator and commits. For a message
        /// already saved, only the transaction part runs, persisting edits such as folder changes.
        /// A cancellation before the transaction reaches the caller, while one during it is rolled
        /// back and swallowed.
        /// </summary>
        private void _Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false, bool storeSendOnly = false)
        {
            #region PreTraitement
            // Registers the six progress steps in order; the ChangeToStep calls below refer to
            // them by index 0 to 5.
            ContexteMetier.ProgressTraitment.Stats.ClearSteps();
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Préparation du message"), LoadPack.Translate("Construction du message")));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification des destinataires"), LoadPack.Translate("Récupération des destinataires du message")));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification des pièces jointes"), LoadPack.Translate("Vérification des pièces jointes"), true));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Préparation du message"), LoadPack.Translate("La préparation du message est en cours"), false));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Envoi des pièces jointes"), LoadPack.Translate("Envoi des pièces jointes en cours"), true));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Envoi du message"), LoadPack.Translate("Envoi du message en cours"), true));

            ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, 0);
            // Maps each attachment name to the MagicNumber of a newly created piece_jointe row.
            // Only these attachments get their data uploaded, and they are reloaded by magic
            // number afterwards.
            Dictionary<string, MagicNumber> nosPJ = new Dictionary<string, MagicNumber>();

            // Total number of blocks to upload, used as the size of progress step 4.
            int CompteurPiece = 0;

            if (_Message.IsCreation)
            {
                // An empty sender falls back to the current user name; when neither is set,
                // sending is refused.
                if ((string)_Message["fromname"] == null || (string)_Message["fromname"] == "")
                {
                    if (ContexteMetier.UserParams.Username == "")
                    {
                        throw new ArgumentException(LoadPack.StringFormat("Impossible d'envoyer le message : [{0}]. Aucun expéditeur n'a été renseigné !", this.Subject));
                    }
                    else
                    {
                        _Message["fromname"] = ContexteMetier.UserParams.Username;
                    }
                }

                // At least one name or one profile number is required before any database work
                // starts.
                if (_Recipients == "" && _NosRecipients.Count == 0)
                {
                    throw new ArgumentException(LoadPack.StringFormat("Impossible d'envoyer le message : [{0}]. Aucun destinataire n'a été renseigné !", this.Subject));
                }
                // RepPriorities is used later by the attachment upload jobs. A priority that
                // cannot be mapped throws here, before anything is written.
                base.RepPriorities = _DetermineReplicationPriority();
                // Encodes the body into the message field before the empty-content check below
                // reads that field.
                _ComposeMessage();

                // A message with no attachments and no subject must have a body; otherwise an
                // error with a fixed code is thrown.
                if (this.Attachments.Count == 0 && this.Subject == "") // Aucun contenu
                {
                    if (_Message["message"] == null || _Message["message"].ToString() == "")
                        throw new FENBEZO_Exception(150995039);
                }

                // Stored in UTC, and HTMLMessageBody converts it back to local time.
                _Message["dateposted"] = DateTime.Now.ToUniversalTime();
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(1, 0);

                Dictionary<string, string> utilisateursOk = new Dictionary<string, string>();

                // Test des no de profil pour trouver leur identité.
                if (_NosRecipients.Count > 0)
                {
                    // Turns each profile number into its user name and appends it to _Recipients,
                    // so both kinds of recipient go through the same list expansion and validation
                    // below.
                    ContexteMetier.SQLReader(
                                String.Format("SELECT utilisateur from profil WHERE no_profil IN({0}) ", DalvaFen.StringSQL.GenerationIN(this._NosRecipients)),
                                delegate(SQLReaderResult data)
                                {
                                    if (_Recipients.Length > 0)
                                        _Recipients += ";";
                                    _Recipients += data.DataReader.GetString(0);
                                }
                    );
                }
                // ici on parse la liste de diffusion pour n'avoir que des profils connus
                string valRecipients = ParseListeDiffusion(ContexteMetier, _Recipients);

                // senderNo receives the sender's profile number from the UNION branch. It stays ""
                // when that branch is absent or finds no match.
                string senderNo = "";
                StringBuilder qbuild = new StringBuilder();
                // First branch: one row per non-quarantined recipient profile, found by user name
                // or by number, with 0 marking a recipient. The fourth column is true for one
                // fixed profile number, or when the profile's no_magasin is among those returned
                // for profiles whose user is the sender or whose no_magasin equals the recipient
                // magasin's code_depot.
                qbuild.Append("SELECT 0, p.no_profil, p.utilisateur, ");
                qbuild.AppendFormat("p.no_profil = '16384' OR p.no_magasin IN (SELECT pp.no_magasin FROM profil AS pp WHERE pp.utilisateur = '{0}' ", StringSQL.AddSlash((string)_Message["fromname"]));
                qbuild.AppendFormat("OR pp.no_magasin = m.code_depot) ");
                // valRecipients is split on ';' and quoted by GenerationINCote, so each expanded
                // name is matched exactly against utilisateur.
                qbuild.AppendFormat("FROM profil AS p LEFT JOIN magasin AS m ON (m.no_magasin = p.no_magasin) WHERE p.quarantaine = 0 AND (p.utilisateur IN ({0}) OR ", DalvaFen.StringSQL.GenerationINCote(valRecipients.Split(';')));
                qbuild.AppendFormat(" p.no_profil IN ({0})) ", DalvaFen.StringSQL.GenerationIN(this._NosRecipients));
                // The sender branch is added when a sent copy is wanted or when the sender name is
                // empty.
                if (_SaveToSentDirectory || (string)_Message["fromname"] == null || (string)_Message["fromname"] == "") // Correction pour envoi de message à soi-même.
                {
                    qbuild.Append(" UNION ");
                    // Second branch: profiles whose utilisateur matches the sender name
                    // case-insensitively, marked 1. The constant true in the fourth column keeps
                    // the UNION's columns aligned.
                    qbuild.AppendFormat("SELECT 1, p.no_profil, p.utilisateur, true FROM profil AS p WHERE p.utilisateur ILIKE '{0}' ", StringSQL.AddSlash((string)_Message["fromname"]));
                }

                SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, qbuild.ToString());
                reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // Rows are consumed here, and utilisateursOk gathers each recipient user name
                    // once with its profile number.
                    while (SqlDataResult.DataReader.Read())
                    {
                        int issender = SqlDataResult.DataReader.GetInt32(0);
                        string noprofil = SqlDataResult.DataReader.GetString(1);
                        string username = SqlDataResult.DataReader.GetString(2).ToLower().Trim();
                        bool active = true;
                        if (issender == 0)
                        {
                            // When the current user lacks the StandAloneSender right, the fourth
                            // column decides whether a recipient is allowed. A single disallowed
                            // recipient aborts the whole send with an exception that names the
                            // user.
                            if (!ContexteMetier.Rights.ContainsAll(IOLicence.CSTRights.Mag_Bureau__InternalMail__StandAloneSender))
                            {
                                active = SqlDataResult.DataReader.GetBoolean(3);
                            }
                            if (!active)
                            {
                                throw new FENBEZO_Exception(33554617,
                                    FormatString.StylePrenom(username));
                            }
                            if (!utilisateursOk.ContainsKey(username))
                            {
                                utilisateursOk.Add(username, noprofil);
                            }
                        }
                        else
                        {
                            // A sender row fills an empty sender name and records its profile
                            // number; when several rows match, the last one read wins.
                            if ((string)_Message["fromname"] == null || (string)_Message["fromname"] == "")
                            {
                                _Message["fromname"] = username;
                            }
                            senderNo = noprofil;
                        }
                    }
                };
                reader.Execute(ContexteMetier.ProgressTraitment);

                // Names that were expanded but not found as active profiles are removed and logged
                // as non-blocking warnings. Example: "ann;bob;cid" with bob unknown becomes
                // "ann;cid" once ";bob" is removed. A name is only removed when it also appears in
                // the _Recipients text.
                if (valRecipients != "" &&
                    !storeSendOnly)
                {
                    // On supprime ceux qui n'ont pas été trouvé
                    foreach (string dest in valRecipients.Split(';'))
                    {
                        if (dest != String.Empty)
                        {
                            if (!utilisateursOk.ContainsKey(dest.ToLower().Trim()) &&
                                this._Recipients.Contains(dest))
                            {
                                valRecipients = valRecipients.Replace(";" + dest, "");
                                valRecipients = valRecipients.Replace(dest + ";", "");
                                valRecipients = valRecipients.Replace(dest, "");

                                //message d'erreur non bloquant
                                ContexteMetier.Logs.Warning("Message : " + this.Subject);
                                ContexteMetier.Logs.Warning(new FENBEZO_Exception(33554618, dest));
                            }
                        }
                    }
                }
                // toname keeps the filtered list for later display and for GetOriginalToName.
                _Message["toname"] = valRecipients;
                // When no name survived, nothing is sent and the exception carries the subject.
                if (!storeSendOnly &&
                     valRecipients == "" && _Message.IsCreation)
                { // Tous les Destinataires sont faux !
                    throw new FENBEZO_Exception(33554618, LoadPack.Translate("Destinataire(s) non trouvé(s) : " + this.Subject));
                }
                TClassTables message = _Message.GetTables("imessageprofil");
                if (!storeSendOnly)
                {
                    // Creates one unread copy (shown 0) per resolved recipient, in
                    // _TargetDirectory.
                    foreach (KeyValuePair<string, string> dest in utilisateursOk)
                    {
                        message.AddNewClassTable(NewIMessageProfil(dest.Value, 0, this._TargetDirectory));
                    }
                }
                // The sender gets a read copy (shown 1) in the sent folder when one was requested
                // and the sender was found, and always in StoreSent mode.
                if ((_SaveToSentDirectory && senderNo != "") || storeSendOnly)
                {
                    message.AddNewClassTable(NewIMessageProfil(senderNo, 1, DirectorySENT));
                }
                TClassTables tables_pj = _Message.GetTables("piece_jointe_imessage");
                #endregion

                ContexteMetier.ProgressTraitment.CancelCheck();
                #region TraitmentPJBefore

                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(2, this._PiecesJointes.Count);

                // First pass over the attachments, before the transaction: each one is identified
                // and linked to a piece_jointe row.
                foreach (MetierMsgAttachement pj in this._PiecesJointes.Values)
                {
                    ContexteMetier.ProgressTraitment.CancelCheck();
                    // The hash of the content, together with its size, finds an identical stored
                    // file so that its data is not uploaded again.
                    MD5 md5 = MD5.Create();
                    // An empty NoAttachment marks a local attachment whose content must be read
                    // from its stream or from its source file.
                    if (pj.NoAttachment == "")
                    {
                        int nbblock = 0;
                        int size = 0;
                        byte[] hash = null;
                        if (pj.AttachmentDataSource != null)
                        {
                            // Reads in blocks of BlockSize (32000 bytes), counting the non-empty
                            // reads and the total bytes. Example: 70,000 bytes read as 32000,
                            // 32000, 6000 and then 0, giving nbblock 3 and size 70000. The stream
                            // is left at its end; the upload pass seeks it back to the start, so
                            // it must support seeking.
                            byte[] Block = new byte[BlockSize];
                            int Byte = 1;
                            while (Byte > 0)
                            {
                                Byte = pj.AttachmentDataSource.Read(Block, 0, BlockSize);
                                md5.TransformBlock(Block, 0, Byte, null, 0);
                                if (Byte > 0)
                                    nbblock++;
                                size += Byte;
                            }
                            // An empty final block closes the hash. For an empty source this gives
                            // the hash of zero bytes, with size 0 and nbblock 0.
                            md5.TransformFinalBlock(new byte[0], 0, 0);
                            hash = md5.Hash;
                        }
                        else
                        {
                            FileStream fs = null;
                            try
                            {
                                // The source file is opened read-only and is closed in the finally
                                // block even when reading fails.
                                fs = new FileStream(pj.AttachmentDataSourceFilename, FileMode.Open, FileAccess.Read);
                                byte[] Block = new byte[BlockSize];
                                int Byte = 1;

                                while (Byte > 0)
                                {
                                    Byte = fs.Read(Block, 0, BlockSize);
                                    md5.TransformBlock(Block, 0, Byte, Block, 0);
                                    if (Byte > 0)
                                        nbblock++;
                                    size += Byte;
                                }

                                md5.TransformFinalBlock(new byte[0], 0, 0);
                                hash = md5.Hash;
                            }
                            finally
                            {
                                if (fs != null)
                                {
                                    fs.Close();
                                }
                            }
                        }
                        // Formats the 16-byte hash as 32 upper-case hex digits, two per byte,
                        // which is the form compared with piece_jointe.md5.
                        string hex = "";
                        for (int i = 0; i < hash.Length; i++)
                            hex += hash[i].ToString("X2");

                        // Adds the link row for this attachment name, then looks for a stored
                        // piece_jointe with the same hash and size.
                        TClassTable tbl = tables_pj.AddNewClassTable(pj.Name);
                        TClassTable tblpj = new TClassTable(new Ref_PieceJointe(TypeRW.WRITE), _ContexteCMetier);
                        tblpj.Read(ContexteMetier, new RepMetier.ChampWhere("piece_jointe", String.Format("piece_jointe.md5 = '{0}' AND piece_jointe.size = '{1}' ", hex, size)));


                        TClassTable table_pj = tbl.GetTable("piece_jointe");
                        // When nothing matched, the new piece_jointe row gets the extension, hash,
                        // size and block count. Its magic number is kept so the data can be
                        // uploaded after the message is saved.
                        if (tblpj.IsCreation)
                        {
                            table_pj["type"] = Path.GetExtension(pj.Name);
                            table_pj["md5"] = hex;
                            table_pj["size"] = size;
                            table_pj["total_block"] = nbblock;

                            // Names are unique in _PiecesJointes, so this Add never meets a
                            // repeated key.
                            nosPJ.Add(pj.Name, table_pj.MagicNumber);
                            // On recalcule l'avancement global
                            CompteurPiece = CompteurPiece + nbblock;
                        }
                        else
                        {
                            // A match reuses the stored row: the link points at it and no data is
                            // uploaded for this attachment.
                            tbl.SetTableRead("piece_jointe", tblpj);
                        }
                    }
                    else
                    {
                        // An attachment already stored is linked by its number, which must parse
                        // as a long.
                        TClassTable tbl = tables_pj.AddNewClassTable(pj.Name);
                        TClassTable tblpj = new TClassTable(new Ref_PieceJointe(TypeRW.WRITE), _ContexteCMetier);
                        tblpj.Read(ContexteMetier, new RepMetier.ChampWhere("piece_jointe", "no_piece_jointe=" + long.Parse(pj.NoAttachment)));
                        tblpj["no_piece_jointe"] = long.Parse(pj.NoAttachment);
                        tbl.SetTableRead("piece_jointe", tblpj);
                    }
                    // Advances step 2 by one per attachment, matching the count given to
                    // ChangeToStep.
                    ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
                }
                #endregion
            }


            ContexteMetier.ProgressTraitment.CancelCheck();
            // Everything from here to Commit runs in one transaction, and both catch blocks below
            // roll it back.
            base.BeginTransation(ContexteMetier, true, true);
            try
            {
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(3, 1);

                #region TraitmentMsg
                bool IsNewMessage = false;
                // havepj is set only at the first save, from the number of attachments in the set.
                if (_Message.IsCreation)
                {
                    IsNewMessage = true;
                    if (_PiecesJointes.Count > 0)
                        _Message["havepj"] = 1;
                    else
                        _Message["havepj"] = 0;
                }
                // Sauvegarde du message
                base.BlockSauvegarde();
                #endregion
                #region TraitmentPJAfter
                // Second pass, only for a new message: uploads the data of attachments whose
                // piece_jointe row was created in the first pass.
                if (IsNewMessage)
                {
                    ContexteMetier.ProgressTraitment.Stats.ChangeToStep(4, CompteurPiece);
                    // Maintenant, on peut envoyer les pièces jointes
                    foreach (MetierMsgAttachement pj in this._PiecesJointes.Values)
                    {
                        ContexteMetier.ProgressTraitment.CancelCheck();
                        // Si pas encore dans la base
                        if (pj.NoAttachment == "")
                        {
                            try
                            {
                                // Attachments that matched a stored file are not in nosPJ and are
                                // skipped.
                                if (!nosPJ.ContainsKey(pj.Name))
                                {
                                    continue;
                                }

                                int ordre = 0;

                                // fs is either the caller's stream, rewound to the start after the
                                // hashing pass, or a file opened here.
                                Stream fs = null;
                                try
                                {
                                    if (pj.AttachmentDataSource != null)
                                    {
                                        fs = pj.AttachmentDataSource;
                                        fs.Seek(0, SeekOrigin.Begin);
                                    }
                                    else
                                    {
                                        fs = new FileStream(pj.AttachmentDataSourceFilename, FileMode.Open, FileAccess.Read);
                                    }
                                    byte[] Block = new byte[BlockSize];
                                    int nbBytes = 1;

                                    // Each non-empty block becomes one piece_jointe_data insert,
                                    // with ordre counting up from 0 so the blocks can be put back
                                    // in order.
                                    while (nbBytes > 0)
                                    {
                                        ContexteMetier.ProgressTraitment.CancelCheck();
                                        // Near the end, the block is reallocated to exactly the
                                        // remaining length, so the base64 text carries no leftover
                                        // bytes from the previous block. Example: with 70,000
                                        // bytes at position 64000 the block becomes 6000 bytes; at
                                        // position 70000 a zero-length block is read, returning 0
                                        // and ending the loop.
                                        if (fs.Position + BlockSize > fs.Length)
                                        {
                                            Block = new byte[fs.Length - fs.Position];
                                            nbBytes = fs.Read(Block, 0, (int)(fs.Length - fs.Position));
                                        }
                                        else
                                        {
                                            nbBytes = fs.Read(Block, 0, BlockSize);
                                        }

                                        if (nbBytes > 0)
                                        {
                                            // The insert refers to its parent piece_jointe through
                                            // the MagicNumber kept in nosPJ and carries the block
                                            // as base64 text.
                                            RepJob TransRep = new RepJob(
                                                new InsInsertMagic(
                                                    "piece_jointe_data",
                                                    new MagicField("no_piece_jointe", "", nosPJ[pj.Name]),
                                                    new Field("data", Convert.ToBase64String(Block)),
                                                    new Field("ordre", ordre++)
                                                )
                                            );
                                            // Each block is sent as its own transactional job at
                                            // the message's replication priority and counts as one
                                            // unit of progress step 4.
                                            TransRep.Priority = this.RepPriorities;
                                            TransRep.JobType = DalvaFen.Constantes.JobTypes.Transactionnal;
                                            ContexteMetier.SendToReplicateur(TransRep);
                                            ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
                                        }
                                    }

                                    // A file that produced no block at all is rejected with an
                                    // error naming the attachment.
                                    if (ordre == 0)
                                    {
                                        throw new FENBEZO_Exception(33554457, pj.Name);
                                    }
                                }
                                finally
                                {
                                    // Only a file opened here is closed. A stream supplied through
                                    // AttachmentDataSource is left to the attachment, and
                                    // CloseAttachments later calls Finished on every attachment.
                                    if (pj.AttachmentDataSource == null && fs != null) fs.Close();
                                }
                            }
                            catch (CancelException)
                            {
                                // Cancellation passes through unchanged so the outer handler can
                                // roll back; other errors are wrapped with the attachment name.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                throw new FENBEZO_Exception(ex, 33554457, pj.Name);
                            }
                        }
                    }
                }
                // Finishes every attachment, then rebuilds the set from the saved rows: new
                // uploads are identified by their magic numbers from nosPJ, the others by
                // no_piece_jointe.
                CloseAttachments();
                this.ReloadAttachments(nosPJ);
                #endregion

                // The size of step 5 is the context's Compteur, and the commit follows.
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(5, ContexteMetier.Compteur);
                base.Commit();
            }
            catch (CancelException)
            {
                // A cancellation rolls back and returns without an exception, while any other
                // failure rolls back and is rethrown.
                ContexteMetier.RollBack();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Calls Finished on every attachment in the set; _Sauvegarde does this before reloading
        /// the set.
        /// </summary>
        public void CloseAttachments()
        {
            foreach (MetierMsgAttachement pj in this._PiecesJointes.Values)
                pj.Finished();
        }

        #region TraitmentSYSTEM

        /// <summary>
        /// Turns the current body into a system notice. The sender becomes the product name, no
        /// sent copy is kept, a greeting is inserted at the start, and a notes paragraph plus a
        /// signature naming the type through EnumDescription.ReturnDescription are appended at the
        /// end. Calling it twice adds the greeting and the notes twice.
        /// </summary>
        internal void _FormatSystemMsg(TypeInfoSyst Type)
        {
            this.SenderName = LoadPack.ProductName;
            this.SaveToSentDirectory = false;
            if (_CacheMessageBody == null)
                _CacheMessageBody = new StringBuilder();
            this._CacheMessageBody.Insert(0, @"<p class=""salutations"" >" + LoadPack.Translate("Bonjour, ") + @"</p>");
            this._CacheMessageBodyHasChanged = true;
            this._CacheMessageBody.Append(@"<p class=""notes"">");
            this._CacheMessageBody.Append(LoadPack.StringFormat("Vous recevez ce message car vous êtes abonné à la liste de diffusion de messages systèmes «{0}».", EnumDescription.ReturnDescription(Type)));
            this._CacheMessageBody.Append(@"<br/>");
            this._CacheMessageBody.Append(LoadPack.Translate("Pour ne plus recevoir ce type de message, vous pouvez vous désabonner en cliquant sur le bouton «infos système», présent en haut de votre messagerie."));
            this._CacheMessageBody.Append("</p>");

            this.AppendSignature(LoadPack.StringFormat("Le module de {0}", EnumDescription.ReturnDescription(Type)));
        }

        /// <summary>
        /// Returns the list with the given profiles removed. Example: ["1","2","3"] minus "2" gives
        /// a new array holding "1" and "3", in HashSet order. A null list, or no profiles to
        /// remove, returns the input unchanged.
        /// </summary>
        public string[] RemoveFromProfilList(string[] profilsList, params string[] profilToRemove)
        {
            if (profilsList == null || profilToRemove == null || profilToRemove.Length == 0)
            {
                return profilsList;
            }

            HashSet<string> profilHash = new HashSet<string>(profilsList);
            foreach (string toRemove in profilToRemove)
            {
                profilHash.Remove(toRemove);
            }

            // Equal counts mean that nothing was removed and no duplicate collapsed, so the
            // original array is returned as is.
            if (profilHash.Count == profilsList.Length)
            {
                return profilsList;
            }

            string[] ret = new string[profilHash.Count];
            profilHash.CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// Sends to the active subscribers of the type's group in all magasins, except the given
        /// profiles. When nobody is left, it returns without formatting or saving.
        /// </summary>
        public void SystemSend(ContexteMetier ContexteMetier, TypeInfoSyst Type, params string[] exceptProfils)
        {
            string[] profilsNos = RemoveFromProfilList(GetProfilsForSystemAlert(ContexteMetier, Type, (string)null), exceptProfils);

            if (profilsNos.Length == 0)
            {
                return;
            }

            this._FormatSystemMsg(Type);
            this.AddDestinataireNos(profilsNos);
            this.Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Works like SystemSend but skips _FormatSystemMsg, so the body, the sender and the
        /// sent-copy setting stay as the caller set them.
        /// </summary>
        public void SystemSendWF(ContexteMetier ContexteMetier, TypeInfoSyst Type, params string[] exceptProfils)
        {
            string[] profilsNos = RemoveFromProfilList(GetProfilsForSystemAlert(ContexteMetier, Type, (string)null), exceptProfils);

            if (profilsNos.Length == 0)
            {
                return;
            }

            this.AddDestinataireNos(profilsNos);
            this.Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Limits the subscribers to the listed profiles; a null or empty list applies no such
        /// limit.
        /// </summary>
        public void SystemSendWF(ContexteMetier ContexteMetier, TypeInfoSyst Type, List<string> NoProfils, params string[] exceptProfils)
        {
            string[] profilsNos = RemoveFromProfilList(GetProfilsForSystemAlert(ContexteMetier, Type, NoProfils), exceptProfils);

            if (profilsNos.Length == 0)
            {
                return;
            }

            this.AddDestinataireNos(profilsNos);
            this.Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Limits the subscribers to one magasin. A call with a single extra string binds to this
        /// overload rather than to the params one, because C# prefers the non-expanded form.
        /// </summary>
        public void SystemSendWF(ContexteMetier ContexteMetier, TypeInfoSyst Type, string NoMag, params string[] exceptProfils)
        {
            string[] profilsNos = RemoveFromProfilList(GetProfilsForSystemAlert(ContexteMetier, Type, NoMag), exceptProfils);

            if (profilsNos.Length == 0)
            {
                return;
            }

            this.AddDestinataireNos(profilsNos);
            this.Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Returns every profile number of the magasin, quarantined profiles included; a null
        /// magasin is searched as "".
        /// </summary>
        public static string[] GetProfilsForMagasin(ContexteMetier ContexteMetier, string no_magasin)
        {
            List<string> ret = new List<string>();
            SQLDirectReader LoadDatabase = new SQLDirectReader(ContexteMetier.Pool,
                String.Format("SELECT p.no_profil FROM profil AS p WHERE p.no_magasin = '{0}'", StringSQL.AddSlash(no_magasin ?? "")));
            LoadDatabase.OnData(delegate(SQLDirectReader reader, SQLReaderResult result)
            {
                while (result.DataReader.Read())
                {
                    ret.Add(result.DataReader.GetString(0));
                }
            }).Execute(ContexteMetier.ProgressTraitment);
            return ret.ToArray();
        }

        /// <summary>
        /// The group name is the enum member's name in lower case, and only active memberships
        /// count. A null or empty list returns every subscriber; otherwise the result is the
        /// subscribers that are also in the list.
        /// </summary>
        public static string[] GetProfilsForSystemAlert(ContexteMetier ContexteMetier, TypeInfoSyst Type, List<string> Profils)
        {
            List<string> profils = new List<string>();
            string query = "SELECT p.no_profil FROM groupe_profils AS gp LEFT JOIN groupe_profils_composition AS gpc ON (gp.no_groupe_profils = gpc.no_groupe_profils) LEFT JOIN profil AS p ON (gpc.no_profil = p.no_profil) ";
            query += String.Format("WHERE gp.groupname = '{0}' AND gpc.actif = true ", Type.ToString().ToLower());
            if (Profils != null && Profils.Count > 0)
            {
                query += String.Format("AND p.no_profil IN ({0})", DalvaFen.StringSQL.GenerationIN(Profils));
            }

            SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, query);

            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    profils.Add(SqlDataResult.DataReader.GetString(0));
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);

            return profils.ToArray();
        }

        /// <summary>
        /// Runs the same query as the list overload, filtered by magasin when NoMagasin is neither
        /// null nor "".
        /// </summary>
        public static string[] GetProfilsForSystemAlert(ContexteMetier ContexteMetier, TypeInfoSyst Type, string NoMagasin = null)
        {
            List<string> profils = new List<string>();
            string query = "SELECT p.no_profil FROM groupe_profils AS gp LEFT JOIN groupe_profils_composition AS gpc ON (gp.no_groupe_profils = gpc.no_groupe_profils) LEFT JOIN profil AS p ON (gpc.no_profil = p.no_profil) ";
            query += String.Format("WHERE gp.groupname = '{0}' AND gpc.actif = true ", Type.ToString().ToLower());
            if (NoMagasin != "" && NoMagasin != null)
            {
                query += String.Format("AND p.no_magasin = '{0}'", StringSQL.AddSlash(NoMagasin));
            }

            SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, query);

            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    profils.Add(SqlDataResult.DataReader.GetString(0));
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);

            return profils.ToArray();
        }

        /// <summary>
        /// Unlike the params overloads, this one does not skip an empty subscriber list. With no
        /// other recipient set, Sauvegarde then throws its no-recipient exception.
        /// </summary>
        public void SystemSend(ContexteMetier ContexteMetier, TypeInfoSyst Type, List<string> Profils)
        {
            this._FormatSystemMsg(Type);

            this.AddDestinataireNos(GetProfilsForSystemAlert(ContexteMetier, Type, Profils));
            this.Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Works like the list overload, for the subscribers of one magasin. A call such as
        /// SystemSend(ctx, type, "x") binds here, not to the params overload.
        /// </summary>
        public void SystemSend(ContexteMetier ContexteMetier, TypeInfoSyst Type, string NoMagasin)
        {
            this._FormatSystemMsg(Type);

            this.AddDestinataireNos(MetierMsg.GetProfilsForSystemAlert(ContexteMetier, Type, NoMagasin));
            this.Sauvegarde(ContexteMetier, true);
        }
        #endregion

        #region TraitemsSEND

        /// <summary>
        /// Envoie le mail dans le répertoire boîte de réception des destinataires
        /// </summary>
        public void Send(ContexteMetier ContexteMetier)
        {
            // Send, SendTo and SendToNoProfil all save with reload, so the object reflects the
            // stored rows afterwards.
            Sauvegarde(ContexteMetier, true);
        }
        /// <summary>
        /// Envoie le mail dans le répertoire boîte de réception des destinataires
        /// </summary>
        /// <param name="Destinataires">Destinataires</param>
        public void SendTo(ContexteMetier ContexteMetier, string Destinataires)
        {
            // Replaces any earlier names but keeps the profile numbers already added.
            SetDestinataires(Destinataires);
            Sauvegarde(ContexteMetier, true);
        }

        /// <summary>
        /// Envoie le message aux profils identifiés
        /// </summary>
        /// <param name="NosProfil">Liste des profils</param>
        public void SendToNoProfil(ContexteMetier ContexteMetier, params string[] NosProfil)
        {
            // Adds to the existing numbers; AddDestinataireNos skips empty and duplicate numbers.
            foreach (string No in NosProfil)
                AddDestinataireNos(No);
            Sauvegarde(ContexteMetier, true);
        }
        #endregion

        /// <summary>
        /// Mark readed / non-readed... when == true or != false... we set this imessageprofil as readed.
        /// </summary>
        private bool _MarkReaded(ContexteMetier ContexteMetier, bool Readed)
        {
            // Needs a current profile and throws when none is set.
            string No_Profil = ContexteMetier.UserParams.No_Profil;
            if (No_Profil != "")
            {
                foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("imessageprofil"))
                    if (Tbl["no_profil"].ToString() == No_Profil)
                    {
                        // Only a copy whose flag differs is changed. The update goes to the
                        // replicator as a non-transactional job, conditioned on the message number
                        // and the profile, and is then mirrored in the loaded row so no save is
                        // needed. Returns false when no copy of this profile needed a change.
                        if ((Readed && (int)Tbl["shown"] == 0) || (!Readed && (int)Tbl["shown"] == 1))
                        {
                            Instructions instructions = new Instructions();
                            int readed;
                            if (Readed)
                                readed = 1;
                            else
                                readed = 0;
                            Instruction ins = new InstructionUpdateWithCondition("imessageprofil",
                                new Field[] { new Field("shown", readed) },
                                String.Format("imessageprofil.no_imessage = {0} AND imessageprofil.no_profil = '{1}' ", _Message["no_imessage"].ToString(), StringSQL.AddSlash(No_Profil ?? "")));
                            ins.Erreur = false;
                            instructions.Add(ins);
                            ContexteMetier.SendToReplicateur(instructions, this._DetermineReplicationPriority(), DalvaFen.Constantes.JobTypes.NonTransactionnal, null, false);
                            Tbl["shown"] = readed;
                            return true;
                        }
                    }
                return false;
            }
            else
                throw new ArgumentException(LoadPack.Translate("Il n'y a aucun profil courant défini !"));
        }

        private void _ComposeMessage()
        {
            // Re-encodes only when the body was set or appended, so a body that was only read, an
            // XML one included, keeps its stored form. Example: "Hi" is stored as
            // "text/plain[SGk=]", the form the MessageBody getter decodes.
            if (_CacheMessageBody != null && _CacheMessageBodyHasChanged)
            {
                //Qui c'est sentit de prendre à spliter le champs texte ? 
                _Message["message"] = "text/plain[" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(_CacheMessageBody.ToString())) + @"]";
                _CacheMessageBodyHasChanged = false;
            }
        }

        /// <summary>
        /// Maps HIGH, NORMAL and VERY_HIGH to the Low, Normal and High replication priorities
        /// respectively. Any other stored priority throws NotSupportedException, which blocks
        /// sending.
        /// </summary>
        private DalvaFen.Constantes.RepPriorities _DetermineReplicationPriority()
        {
            switch ((IMailPriorities)_Message["priority"])
            {
                case IMailPriorities.HIGH:// Low
                    return DalvaFen.Constantes.RepPriorities.Low;
                case IMailPriorities.NORMAL:// Normal 
                    return DalvaFen.Constantes.RepPriorities.Normal;
                case IMailPriorities.VERY_HIGH:// HIGH
                    return DalvaFen.Constantes.RepPriorities.High;
                default:
                    throw new NotSupportedException(LoadPack.Translate("Priorité de message inconnue"));
            }
        }
        private void ReloadAttachments(Dictionary<string, MagicNumber> nosPJ = null)
        {
            // Rebuilds the set from the link rows, so attachments that were added but not saved
            // are dropped.
            _PiecesJointes.Clear();
            foreach (TClassTable Tbl in (TClassTable)_Message.GetTables("piece_jointe_imessage"))
            {
                MetierMsgAttachement attach;
                // New uploads use the Magic value of their magic number as the attachment number,
                // and the others use the no_piece_jointe of the linked row. The size column must
                // hold an int.
                if (nosPJ != null && nosPJ.ContainsKey((string)Tbl["nom"]))
                {
                    var magicv = nosPJ[(string)Tbl["nom"]].Magic;
                    attach = MetierMsgAttachement.CreateFromDatabase(magicv.ToString(), (string)Tbl["nom"], (int)Tbl.GetTable("piece_jointe")["size"]);
                }
                else
                {
                    attach = MetierMsgAttachement.CreateFromDatabase(Tbl.GetTable("piece_jointe")["no_piece_jointe"].ToString(),
                        (string)Tbl["nom"], (int)Tbl.GetTable("piece_jointe")["size"]);
                }
                // Add throws on a repeated name, whereas AddAttachment ignores one.
                _PiecesJointes.Add(attach.Name, attach);
            }
            // An XML body also carries inline attachments encoded in base64. They are added after
            // the stored ones and built from the decoded bytes.
            string Contain = (string)_Message["message"];
            if (Contain.Length > 0 &&
                Contain[0] == '<') // c'est un message POLARIS
            {
                PolarisIMailBody pibody = SerializableXml<PolarisIMailBody>.LoadFromXML(Contain);
                foreach (PolarisMsgAttachment polattach in pibody.RawAttachments)
                {
                    MetierMsgAttachement attach = MetierMsgAttachement.CreateFromBytes(Convert.FromBase64String(polattach.B64Encoded), polattach.Name);
                    _PiecesJointes.Add(attach.Name, attach);
                }
            }
        }

        /// <summary>
        /// Recupères le nombre de messages en attente de lecture pour la liste de profil passée en paramètre
        /// </summary>
        public static void LookMsgNbByProfils(ContexteMetier ContexteMetier, Dictionary<string, int> Results)
        {
            string sqlrq;
            // An empty dictionary asks for every profile that has unread mail; otherwise only its
            // keys are queried.
            if (Results.Count == 0)
            {
                // Counts copies outside the trash that have shown 0, grouped by profile. The
                // sender's sent copy has shown 1, so it is never counted.
                sqlrq = String.Format("SELECT m.no_profil, COUNT(m.no_imessageprofil) AS nbmsg FROM imessageprofil AS m WHERE m.directory <> '{0}' AND m.shown = '0' GROUP BY m.no_profil",
                        DirectoryTRASH);
            }
            else
            {
                sqlrq = String.Format("SELECT m.no_profil, COUNT(m.no_imessageprofil) AS nbmsg FROM imessageprofil AS m WHERE m.directory <> '{0}' AND m.shown = '0' AND m.no_profil IN ({1}) GROUP BY m.no_profil",
                        DirectoryTRASH, DalvaFen.StringSQL.GenerationIN(Results.Keys));
            }

            SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, sqlrq);
            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    string noprofil = SqlDataResult.DataReader.GetString(0);
                    int count = Convert.ToInt32(SqlDataResult.DataReader.GetValue(1));
                    // Results is updated in place. A profile with no unread mail returns no row,
                    // so a key passed in keeps whatever value it had.
                    if (Results.ContainsKey(noprofil))
                        Results[noprofil] = count;
                    else
                        Results.Add(noprofil, count);
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);
        }

        /// <summary>
        /// Recupères le nombre de messages en attente de lecture pour la liste de profil passée en paramètre
        /// </summary>
        public static void LookMsgForMsgReceiver(ContexteMetier ContexteMetier, IEnumerable<string> NoMsg, Dictionary<string, int> Results)
        {
            // The filter slot {1} receives a literal "{0}", which the second String.Format below
            // fills.
            string sqlbase = String.Format("SELECT m.no_profil, COUNT(m.no_imessageprofil) AS nbmsg FROM imessageprofil AS m WHERE m.directory <> '{0}' AND m.shown = '0' {1} GROUP BY m.no_profil",
                DirectoryTRASH, "{0}");

            string filtre = "";
            if (NoMsg == null)
            {
                filtre = "";
            }
            else
            {
                // Restricts the counts to profiles that still have unread copies of the given
                // messages, but the count itself covers all of their unread mail outside the
                // trash. A null list counts every profile.
                filtre = String.Format("AND m.no_profil IN (SELECT no_profil FROM imessageprofil WHERE shown = '0' AND no_imessage IN ({0}))",
                DalvaFen.StringSQL.GenerationIN(NoMsg));
            }

            SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, String.Format(sqlbase, filtre));

            // Cleared before reading, so only profiles with unread mail remain in it.
            Results.Clear();

            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    string noprofil = SqlDataResult.DataReader.GetString(0);
                    int count = Convert.ToInt32(SqlDataResult.DataReader.GetValue(1));
                    if (count > 0)
                    {
                        Results.Add(noprofil, count);
                    }
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);
        }

        /// <summary>
        /// Charge une image d'un profil pour affichage
        /// </summary>
        public static string LoadProfilIcon(ContexteMetier ContexteMetier, string Utilisateur)
        {
            // Returns "-1" when no profile matches. The match on utilisateur is case-insensitive,
            // and the first row read is used.
            string s_img = "-1";
            SQLDirectReader reader = new SQLDirectReader(ContexteMetier.Pool, String.Format("SELECT icon FROM profil WHERE utilisateur ILIKE '{0}'",
                StringSQL.AddSlash(Utilisateur)));
            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                if (SqlDataResult.DataReader.Read())
                {
                    s_img = SqlDataResult.DataReader.GetString(0);
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);
            return s_img;
        }
        /// <summary>
        /// Moves many messages for the current profile with one conditioned update, in which only
        /// copies of the listed messages that sit in SourceFolder change. It goes straight to the
        /// replicator as a non-transactional job, so loaded MetierMsg objects are not updated.
        /// </summary>
        public static void MultiMove(ContexteMetier ContexteMetier, string SourceFolder, string DestFolder, IEnumerable<string> NoMessages)
        {
            InstructionUpdateWithCondition ii = new InstructionUpdateWithCondition("imessageprofil",
                new Field[] { new Field("directory", DestFolder) },
                String.Format("no_imessage IN ({0}) AND no_profil = '{1}' AND directory = '{2}'", DalvaFen.StringSQL.GenerationIN(NoMessages), StringSQL.AddSlash(ContexteMetier.UserParams.No_Profil ?? ""), StringSQL.AddSlash(SourceFolder ?? "")));
            ii.Erreur = false;
            Instructions ins = new Instructions();
            ins.Add(ii);
            ContexteMetier.SendToReplicateur(ins, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.NonTransactionnal, new string[0]);
        }

        /// <summary>
        /// Deletes every copy of this profile in the trash folder through one non-transactional
        /// replicated delete; other copies of the same messages stay.
        /// </summary>
        public static void EmptyTrash(ContexteMetier ContexteMetier, string NoProfil)
        {
            Instructions ins = new Instructions();
            InstructionDeleteWithCondition ii = new InstructionDeleteWithCondition("imessageprofil",
                String.Format("directory = '{0}' AND no_profil = '{1}'", DirectoryTRASH, StringSQL.AddSlash(NoProfil ?? "")));
            ii.Erreur = false;
            ins.Add(ii);
            ContexteMetier.SendToReplicateur(ins, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.NonTransactionnal, new string[0]);
        }

        /// <summary>
        /// Deletes only the listed imessageprofil rows, and only those of this profile still in the
        /// trash.
        /// </summary>
        public static void DeleteFromTrash(ContexteMetier ContexteMetier, string NoProfil, List<string> NosIMessageProfil)
        {
            Instructions ins = new Instructions();
            InstructionDeleteWithCondition ii = new InstructionDeleteWithCondition("imessageprofil",
                String.Format("directory = '{0}' AND no_profil = '{1}' AND no_imessageprofil IN ({2})",
                DirectoryTRASH, StringSQL.AddSlash(NoProfil ?? ""), DalvaFen.StringSQL.GenerationIN(NosIMessageProfil.ToArray())));
            ii.Erreur = false;
            ins.Add(ii);
            ContexteMetier.SendToReplicateur(ins, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.NonTransactionnal, new string[0]);
        }

        /// <summary>
        /// A partir d'une chaîne de caractère décrivant une liste diffusion, renvoi la liste des profils associés
        /// </summary>
        public static string ParseListeDiffusion(ContexteMetier ContexteMetier, string DestinataireName, string no_profil = null)
        {
            // Maps each name to a ';'-joined list of users. Groups are loaded first: each group
            // name maps to its non-quarantined members, skipping quarantined groups and groups
            // whose rights are '*'.
            Dictionary<string, string> dicoResolution = new Dictionary<string, string>();
            // On charge les groupe_profils
            SQLDirectReader reader = new SQLDirectReader(
                ContexteMetier.Pool,
                "SELECT gp.groupname, array_to_string(array_accum(p.utilisateur), ';'::text) " +
                "FROM profil AS p  " +
                "LEFT JOIN groupe_profils_composition AS gpc ON (gpc.no_profil = p.no_profil) " +
                "LEFT JOIN groupe_profils AS gp ON (gp.no_groupe_profils = gpc.no_groupe_profils) " +
                "WHERE p.quarantaine = 0 AND gp.quarantaine = 0 AND COALESCE(gp.rights, '')  != '*' " +
                "GROUP BY gp.groupname"
                );
            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    string s = SqlDataResult.DataReader.GetString(0);
                    if (!dicoResolution.ContainsKey(s))
                    {
                        dicoResolution.Add(s, SqlDataResult.DataReader.GetString(1));
                    }
                }
            };
            reader.Execute(ContexteMetier.ProgressTraitment);

            // A null profile defaults to the current user's. Distribution lists are only loaded
            // when a profile is known.
            if (no_profil == null)
            {
                no_profil = ContexteMetier.UserParams.No_Profil;
            }

            // Si on a un profil courant, on utilise les liste de diffusion.
            if (no_profil != "" && no_profil != null)
            {
                // On charge les groupe_profils
                string query =
                    String.Format("SELECT DISTINCT ON (libelle) libelle, destinataires, no_listediffusion " +
                        "FROM listediffusion " +
                        "WHERE quarantaine = 0 AND (shared=true OR no_profil = '{0}')" +
                            " AND libelle NOT IN (SELECT utilisateur FROM profil WHERE quarantaine = 0)" +
                        " ORDER BY libelle, no_listediffusion",
                        StringSQL.AddSlash(no_profil));

                // Lists are taken when they are shared or owned by the profile, and DISTINCT ON
                // with the ORDER BY keeps the lowest no_listediffusion for each label. Labels
                // equal to an active user name are excluded, so such a name still resolves to the
                // user. A list named like a group is ignored, because the group was added first.
                SQLDirectReader reader2 = new SQLDirectReader(ContexteMetier.Pool, query);
                reader2.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        string lib = SqlDataResult.DataReader.GetString(0);
                        if (!dicoResolution.ContainsKey(lib))
                        {
                            string v_dest = SqlDataResult.DataReader.GetString(1);
                            dicoResolution.Add(lib, v_dest);
                        }
                    }
                };
                reader2.Execute(ContexteMetier.ProgressTraitment);
            }

            // dicoResolus is shared by the whole recursion, so each name appears once and circular
            // lists stop.
            Dictionary<string, bool> dicoResolus = new Dictionary<string, bool>();
            DestinataireName = _ParseListeDiffusion(dicoResolution, dicoResolus, DestinataireName);
            return DestinataireName;
        }

        /// <summary>
        /// Permet de formatter un mail de manière assez générique.
        /// </summary>
        /// <param name="Contain">Corps du message</param>
        /// <param name="ReplaceList">Liste des champs à remplacer</param>
        /// <param name="SenderName">Nom de l'expéditeur</param>
        public static string PrepareBody(string Contain, string SenderName, params KeyValuePair<string, string>[] ReplaceList)
        {
            // Keeps only the text between "<body>" and "</body>" when present (6 is the length of
            // "<body>"), then fills the placeholders. Example: "<html><body>Hi
            // {{sender_name}}</body></html>" with sender "bob" gives "Hi " followed by
            // StylePrenom("bob"). Tag matching is case-sensitive.
            string ret = Contain;
            int pos = ret.IndexOf("<body>");
            if (pos >= 0)
            {
                ret = ret.Substring(pos + 6);
            }
            pos = ret.IndexOf("</body>");
            if (pos >= 0)
            {
                ret = ret.Substring(0, pos);
            }
            ret = ret.Replace("{{sender_name}}", FormatString.StylePrenom(SenderName));
            ret = ret.Replace("{{product_name}}", LoadPack.ProductName);
            ret = ret.Replace("{{editor_name}}", LoadPack.PublisherName);

            // Each pair replaces "{{key}}" with its value, after the built-in sender, product and
            // editor placeholders have been filled.
            foreach (KeyValuePair<string, string> kv in ReplaceList)
            {
                ret = ret.Replace("{{" + kv.Key + "}}", kv.Value);
            }

            return ret;
        }

        /// <summary>
        /// Splits on ';', trims and lower-cases each entry, then drops empty and repeated entries.
        /// Example: " Bob ;bob;" gives ["bob"].
        /// </summary>
        private static string[] ParseProfil(string Profils)
        {
            List<string> ret = new List<string>();
            foreach (string valp in Profils.Split(';'))
            {
                string p = valp.Trim();
                int pos = p.IndexOf("ftp");
                if (pos < 0)
                {
                    pos = p.IndexOf("mail");
                }

                // The position of "ftp" is used, or of "mail" when "ftp" is absent; when that
                // match starts at index 0, 1 or 2, the entry keeps its case. Both searches are
                // case-sensitive.
                if (pos < 0 || pos > 2)
                {
                    p = p.ToLower();
                }
                if (p != "" && !ret.Contains(p))
                    ret.Add(p);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Positional values for a new imessageprofil row, in the order no_profil, shown,
        /// directory, as _Sauvegarde passes them to AddNewClassTable.
        /// </summary>
        private static object[] NewIMessageProfil(string no_profil, int shown, string directory)
        {
            return (object[])(new object[] { no_profil, shown, directory });
        }

        /// <summary>
        /// Returns an empty list, so no data check is reported for this entity.
        /// </summary>
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        /// <summary>
        /// Expands each entry recursively: a known group or list name is replaced by its own
        /// expansion, and any other entry is kept as a user name. Example with {"team": "ann;crew",
        /// "crew": "bob;ann"}: "Team;cid" gives "ann;bob;cid", the second "ann" being skipped
        /// because it was already seen.
        /// </summary>
        private static string _ParseListeDiffusion(Dictionary<string, string> DicoResolution, Dictionary<string, bool> DicoResolu, string AResoudre)
        {
            StringBuilder ret = new StringBuilder();
            foreach (string p in ParseProfil(AResoudre))
            {
                if (!DicoResolu.ContainsKey(p))
                {
                    // An entry is marked before it is expanded, which stops a list that contains
                    // itself.
                    DicoResolu.Add(p, true);
                    if (ret.Length != 0) ret.Append(";");
                    if (DicoResolution.ContainsKey(p))
                    {
                        ret.Append(_ParseListeDiffusion(DicoResolution, DicoResolu, DicoResolution[p]));
                    }
                    else
                    {
                        ret.Append(p);
                    }
                }
            }
            return ret.ToString();
        }

    }
}
