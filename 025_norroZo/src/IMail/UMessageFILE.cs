using System;
using System.Collections.Generic;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using System.IO;


namespace norroZo.IMail
{
    // Syntaxe des envois LOCAL :
    // file://e:/diffusion/users/utilisateur/repair/			RelativeApp
    // file://e:/pu_contadm/chanter/global/in/			DiffusionTargetPath
    internal class UMessageFILE : UMessageProcessor
    {
        public override string ID => "file";
        public override UMessageHandler.Supports Supporting => UMessageHandler.Supports.Attachment | UMessageHandler.Supports.LinkedResources;

        public override string SchemeName => LoadPack.Translate("Fichier local");

        public override bool Match(string recipient)
        {
            // An empty recipient would make the Substring(1) below throw, and a one-character
            // recipient cannot fit any accepted form.
            if (recipient.Length < 2)
                return false;
            // The last test looks for ":\" starting at the second character, so "e:\out" matches,
            // while "e:/out" passes none of the three tests.
            return recipient.StartsWith("file://") || recipient.StartsWith("/") || recipient.Substring(1).StartsWith(@":\");
        }

        public override void Process(ContexteReplicateur ctx, UMessage msg, IEnumerable<string> recipients, List<UMessage.Bouncing> bouncingList)
        {
            foreach (var recipient in recipients)
            {
                try
                {
                    string targetPath;
                    if (recipient.StartsWith("file://"))
                        targetPath = recipient.Substring(7);
                    else
                        targetPath = recipient;

                    targetPath = targetPath.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
                    if (!targetPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        targetPath += Path.DirectorySeparatorChar.ToString();

                    // Dépose des pièces jointes physiques
                    foreach (var attachement in msg.Attachements)
                    {
                        using (ctx.LogDoing("Dépose du fichier dans {0} pour {1}", targetPath + attachement.Name, msg.SenderName))
                        {
                            // The source is DataFilename under the zone folder and the destination
                            // keeps the attachment's Name. File.Copy runs without overwrite, so an
                            // existing target throws IOException and the recipient is bounced;
                            // files already copied for it stay in place.
                            File.Copy(ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, attachement.DataFilename), ResolveInside(targetPath, attachement.Name));
                        }
                    }

                    // Dépose des pièces jointes logiques
                    foreach (var attachement in msg.LinkedResources)
                    {
                        using (ctx.LogDoing("Dépose du fichier dans {0} pour {1}", targetPath + attachement.Name, msg.SenderName))
                        {
                            // Linked resources are copied exactly like physical attachments, with
                            // the same source and destination rules.
                            File.Copy(ResolveInside(ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, attachement.DataFilename), ResolveInside(targetPath, attachement.Name));
                        }
                    }
                }
                catch (Exception err)
                {
                    // The flag is false for a missing directory, file or drive and for a path that
                    // is too long. It is true for any other exception, including the IOException
                    // from an existing target and the UnauthorizedAccessException from
                    // ResolveInside.
                    bouncingList.Add(new UMessage.Bouncing(err, recipient, !(err is DirectoryNotFoundException || err is FileNotFoundException || err is PathTooLongException || err is DriveNotFoundException || err is PathTooLongException)));
                }
            }
        }

        /// <summary>
        /// Returns basePath+name made absolute, or throws UnauthorizedAccessException when the
        /// result falls outside the base. The root gets a trailing separator so that a sibling
        /// folder sharing the prefix is rejected: with base C:\zone\, "a\b.txt" gives
        /// C:\zone\a\b.txt, but "..\zone2\x" gives C:\zone2\x, which fails the test. The comparison
        /// ignores case.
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
