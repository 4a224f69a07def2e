using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Écrit une archive zip dans un flux (laissé ouvert à la fermeture), chiffrée si un mot de
    /// passe est donné avant les AddFile.
    /// </summary>
    public class ZipSecurizedArchive : IDisposable
    {
        private ZipOutputStream _Zip;

        public ZipSecurizedArchive(Stream Output)
        {
            _Zip = new ZipOutputStream(Output) { IsStreamOwner = false };
        }

        public string Password
        {
            get { return _Zip.Password; }
            set { _Zip.Password = value; }
        }

        /// <summary>
        /// Ajoute le fichier LocalFileName sous le nom NameInArchive, avec sa date de modification.
        /// </summary>
        public void AddFile(string LocalFileName, string NameInArchive)
        {
            ZipEntry entry = new ZipEntry(ZipEntry.CleanName(NameInArchive));
            entry.DateTime = File.GetLastWriteTime(LocalFileName);
            _Zip.PutNextEntry(entry);
            using (FileStream input = File.OpenRead(LocalFileName))
            {
                input.CopyTo(_Zip);
            }
            _Zip.CloseEntry();
        }

        public void Close()
        {
            if (_Zip != null)
            {
                _Zip.Finish();
                _Zip.Close();
                _Zip = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
