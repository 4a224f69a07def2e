/*
 * Uploads a message's attachments and linked resources to an FTP-family server for each recipient
 * URL. Match recognises six scheme prefixes. Process turns each recipient into a URL ending in '/'
 * and logs in through the daemon's proxy setting. For every file it then deletes any remote copy
 * with the same name and uploads the local zone file, reporting percentage progress on the current
 * step. Local sources go through ResolveInside so they stay inside the zone folder. A failing
 * recipient is added to the bouncing list with the flag true, and the loop continues with the next
 * recipient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LoadResources;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;


namespace norroZo.IMail
{
    internal class UMessageFTP : UMessageProcessor
    {
        public override string ID => "ftp";
        public override UMessageHandler.Supports Supporting => UMessageHandler.Supports.Attachment | UMessageHandler.Supports.LinkedResources;

        public override string SchemeName => LoadPack.Translate("FTP");

        public override bool Match(string recipient)
        {
            return recipient.StartsWith("ftp://")
                || recipient.StartsWith("pftp://")
                || recipient.StartsWith("pftps://")
                || recipient.StartsWith("ftps://")
                || recipient.StartsWith("sftp://")
                || recipient.StartsWith("sftps://");
        }

        public override void Process(ContexteReplicateur ctx, UMessage msg, IEnumerable<string> recipients, List<UMessage.Bouncing> bouncingList)
        {
            foreach (var recipient in recipients)
            {
                try
                {
                    string uri = recipient.Replace("\\", "/");
                    if (!uri.EndsWith("/"))
                        uri += "/";
                    VNWURL url = VNWURL.FromString(uri);

                    using (var step = ctx.Doing("Envoi FTP sur {0}", url.ToSecureString()))
                    {

                        step.SetProgress("login");
                        var client = new FtpClient(ctx.Daemon.Config.Proxy);
	                    // Each progress event rewrites the step text with the percentage, for
	                    // example "(40%)".
	                    client.UploadProgress += (FtpClient sender, FtpClient.UploadProgressEventArgs args) => { step.SetProgress("({0}%)", args.PercentProgress); };
                        client.URL = url;
                        // Login runs before the try, so the Close in the finally only applies once
                        // login has returned. A login failure goes straight to the outer catch and
                        // bounces the recipient.
                        client.Login(ctx.ProgressTraitment);
                        try
                        {
                            step.SetProgress("uploading");

                            // Dépose des pièces jointes physiques
                            foreach (var attachement in msg.Attachements)
                            {
                                string fn = (attachement).Name;
                                // Cancellation is checked before each file, so it stops work
                                // between uploads. The resulting exception is caught per recipient
                                // like any other failure and bounced.
                                ctx.ProgressTraitment.CancelCheck();
                                using (ctx.LogDoing("Envoi FTP {1} sur {0} pour {2}", url.ToSecureString(), attachement.Name, msg.SenderName))
                                {
                                    try
                                    {
                                        // The remote file is removed first so the upload replaces
                                        // it. Any error here, such as the file not existing yet,
                                        // is ignored and the upload still runs.
                                        client.DeleteRemoteFile(ctx.ProgressTraitment, fn);
                                    }
                                    catch { }
                                    // Sends the zone-folder DataFilename under the attachment's
                                    // Name into the URL's directory.
                                    client.Upload(ctx.ProgressTraitment, ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, attachement.DataFilename), fn);
                                }
                            }

                            // Dépose des pièces jointes logiques
                            foreach (var attachement in msg.LinkedResources)
                            {
                                // Linked resources follow the same cancel-check, delete and upload
                                // sequence as physical attachments.
                                string fn = attachement.Name;
                                ctx.ProgressTraitment.CancelCheck();
                                using (ctx.LogDoing("Envoi FTP {1} sur {0} pour {2}", url.ToSecureString(), attachement.Name, msg.SenderName))
                                {
                                    try
                                    {
                                        client.DeleteRemoteFile(ctx.ProgressTraitment, fn);
                                    }
                                    catch { }
                                    client.Upload(ctx.ProgressTraitment, ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, attachement.DataFilename), fn);
                                }
                            }
                        }
                        finally
                        {
                            // Closes the connection whether the uploads succeeded or threw.
                            client.Close();
                        }
                    }
                }
                catch (Exception err)
                {
                    // Every failure uses true as the flag here, including cancellation and path
                    // errors from ResolveInside. UMessageFILE, by contrast, uses false for missing
                    // paths.
                    bouncingList.Add(new UMessage.Bouncing(err, recipient, true));
                }
            }
        }

        /// <summary>
        /// Applies the same containment check as UMessageFILE. It returns basePath+name made
        /// absolute, or throws UnauthorizedAccessException when the result does not start with the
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
    }
}
