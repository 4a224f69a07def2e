/*
 * Extracts a zip archive into a folder and, when RSA keys are given, refuses it unless every file
 * entry is verified first. ExpandTo makes two passes over the archive. The first pass runs only
 * when keys are set and calls _CheckSignature on each file entry. A single bad entry throws there,
 * before anything is written. The second pass creates the folders and copies each file out. Close
 * releases the archive and can be called more than once.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using LoadResources;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Lit une archive zip (flux laissé ouvert à la fermeture). Avec des clés, chaque fichier doit
    /// porter en commentaire la signature RSA/SHA1 (base64) de son contenu par l'une d'elles ;
    /// sinon rien n'est extrait.
    /// </summary>
    public class ZipSecurizedArchiveReader
    {
        private ZipFile _Zip;
        private readonly RSACryptoServiceProvider[] _Keys;

        public string Password { get; set; }

        /// <summary>Extrait tous les fichiers à plat, sans leurs dossiers.</summary>
        public bool SansDossier { get; set; }

        public ZipSecurizedArchiveReader(Stream Input) : this(Input, null) { }

        public ZipSecurizedArchiveReader(Stream Input, RSACryptoServiceProvider[] Keys)
        {
            _Zip = new ZipFile(Input, true);
            _Keys = Keys;
        }

        public void ExpandTo(string Directory)
        {
            // The password is read when ExpandTo runs, so it can be set at any time before that
            // call.
            _Zip.Password = Password;
            // Only file entries are checked; directory entries carry no signature. The first entry
            // that fails throws, so an archive is extracted whole or not at all.
            if (_Keys != null)
                foreach (ZipEntry entry in _Zip)
                    if (entry.IsFile)
                        _CheckSignature(entry);

            foreach (ZipEntry entry in _Zip)
            {
                if (entry.IsDirectory)
                {
                    if (!SansDossier)
                        System.IO.Directory.CreateDirectory(Path.Combine(Directory, entry.Name));
                    continue;
                }
                if (!entry.IsFile)
                    continue;
                // In flat mode only the file name is kept, so two entries with the same name in
                // different folders write the same target and the later one wins. Otherwise the
                // '/' separators of the zip are turned into the platform separator.
                string target = Path.Combine(Directory, SansDossier ? Path.GetFileName(entry.Name) : entry.Name.Replace('/', Path.DirectorySeparatorChar));
                // Creates the parent folder of nested files even when the archive has no directory
                // entry for it.
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (Stream input = _Zip.GetInputStream(entry))
                using (FileStream output = File.Create(target))
                {
                    input.CopyTo(output);
                }
            }
        }

        private void _CheckSignature(ZipEntry Entry)
        {
            byte[] signature;
            try
            {
                // A null comment becomes an empty string. That decodes to an empty signature, as
                // does a comment that is not base64, and both end in the exception below.
                signature = Convert.FromBase64String(Entry.Comment ?? "");
            }
            catch (FormatException)
            {
                signature = new byte[0];
            }
            byte[] hash;
            using (Stream input = _Zip.GetInputStream(Entry))
            using (SHA1 sha = SHA1.Create())
            {
                // The hash covers the decompressed content of the entry.
                hash = sha.ComputeHash(input);
            }
            // Null keys are skipped, and the first key that verifies accepts the entry. With an
            // empty key array every file is rejected.
            if (signature.Length > 0)
                foreach (RSACryptoServiceProvider key in _Keys)
                    if (key != null && key.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature))
                        return;
            throw new CryptographicException(LoadPack.StringFormat("Le fichier «{0}» de l'archive n'est pas signé par une clé reconnue", Entry.Name));
        }

        public void Close()
        {
            if (_Zip != null)
            {
                _Zip.Close();
                // Clearing the field makes a second Close do nothing.
                _Zip = null;
            }
        }
    }
}
