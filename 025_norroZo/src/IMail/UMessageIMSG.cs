using System;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionSQL;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace norroZo.IMail
{
    internal class UMessageIMSG : UMessageProcessor
    {
        public override string ID => "imsg";

        public override UMessageHandler.Supports Supporting => UMessageHandler.Supports.OneByOne | UMessageHandler.Supports.InternalMSG;

        public override string SchemeName { get => LoadResources.LoadPack.Translate("Messagerie interne"); }

        public override bool Match(string recipient)
        {
            // The prefix test is case-sensitive, while CleanRecipient strips the prefix in any
            // case.
            return recipient.StartsWith("imsg://");
        }

        public string CleanRecipient(string recipient)
        {
            if (recipient.ToLower().StartsWith("imsg://"))
                return recipient.Substring(7);

            return recipient;
        }

        public override void Process(ContexteReplicateur ctx, UMessage msg, IEnumerable<string> recipients, List<UMessage.Bouncing> bouncingList)
        {
            // The joined list is used only for the log entry; recipients is enumerated again below
            // to add the recipients and, on failure, to build the bounce.
            var RecList = new StringBuilder();
            foreach (var rec in recipients)
            {
                if (RecList.Length > 0) RecList.Append(";");
                RecList.Append(rec);
            }

            using (ctx.LogDoing("Envoi message interne de {0} à {1}", msg.SenderName, RecList.ToString()))
            {
                try
                {

                    #region Nom de l'expéditeur
                    string senderName = msg.SystemName;
                    if (senderName == "" || senderName == null)
                    {
                        // Single quotes in the sender id are doubled before being embedded in the
                        // query; if several rows match, the last one read wins, and if none match,
                        // senderName keeps its null or empty value.
                        var S = new SQLDirectReader(ctx.SqlConnection, $"SELECT utilisateur FROM profil WHERE no_profil = '{System.Convert.ToString((object)msg.Sender).Replace("'", "''")}'");
                        S.OnData((reader, result) =>
                        {
                            while (result.DataReader.Read())
                                senderName = result.DataReader.GetString(0);
                        });
                        S.Execute(ctx.ProgressTraitment);
                    }
                    senderName = UMessageMAIL.ExtractName(senderName, senderName);
                    #endregion


                    var msgInt = new MetierMsg(senderName, msg.Subject);
                    if (msg.TargetDirectory != null)
                        msgInt.TargetDirectory = msg.TargetDirectory;

                    foreach (var att in msg.Attachements)
                    {
                        // An attachment is looked for first under the zone path's "xfers" folder,
                        // then directly under the zone path; the fallback path is used without an
                        // existence check. The trailing separator is trimmed, so "C:\zone\" plus
                        // "a.dat" gives "C:\zone\xfers\a.dat".
                        var f = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "xfers" + Path.DirectorySeparatorChar + att.DataFilename;
                        if (!File.Exists(f))
                            f = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + att.DataFilename;
                        msgInt.AddAttachment(MetierMsgAttachement.CreateFromFile(f, att.Name, false));
                    }
                    // Linked resources are resolved the same way and added as ordinary
                    // attachments.
                    foreach (var att in msg.LinkedResources)
                    {
                        var f = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "xfers" + Path.DirectorySeparatorChar + att.DataFilename;
                        if (!File.Exists(f))
                            f = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + att.DataFilename;
                        msgInt.AddAttachment(MetierMsgAttachement.CreateFromFile(f, att.Name, false));
                    }
                    msgInt.MessageBody = msg.BigBody;

                    // Counting the recipients that were added means the message is sent only if at
                    // least one id survived cleaning.
                    int nbRec = 0;
                    foreach (var rec in recipients)
                    {
                        var PNO = CleanRecipient(rec);
                        if (PNO != "")
                        {
                            msgInt.AddDestinataires(PNO);
                            nbRec++;
                        }
                    }
                    msgInt.Priority = msg.Priority;
                    if (nbRec > 0)
                        msgInt.Send(ctx);
                }
                catch (System.Exception ex)
                {
                    // A single bounce entry covers every recipient, since they all share the one
                    // send.
                    bouncingList.Add(new UMessage.Bouncing(ex, recipients.ToArray()));
                }
            }
        }
    }
}
