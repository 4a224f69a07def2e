using System;
using System.Collections;
using OpenNETCF.Desktop.Communication;
using logger;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace SaisieCodeBarres.MemorSync
{
    /// <summary>
    /// Permet de manager la connexion/déconnexion ainsi que la gestion des fichiers de la CE.
    /// Implémente IEnumerable.
    /// </summary>
    public class WMFiles : IEnumerable
    {
        public object Tag;
        #region Variables privées

        private PolarisSync _parent;

        /// <summary>
        /// The remote paths are prefixed with \BACKUP when that folder exists on the device,
        /// otherwise with \Flash Storage.
        /// </summary>
        private string _DirBackup = @"\BACKUP";
        private string _DirFlashStorage = @"\Flash Storage";

        private string _RemoteArticlesPath = @"\ScanMobile\Fichiers Articles\";
        private string _RemoteSystemPath = @"\ScanMobile\Fichiers Systeme\";
        private string _RemoteOptionsFile = @"\ScanMobile\Fichiers Systeme\params.dat";

        // Objet permettant de manipuler le périphérique Windows CE connecté au PC
        internal WinCEConnecte _WinCEConnecte;

        // Tableau contenant les fichiers du répertoire
        private ArrayList Files = new ArrayList();

        #endregion

        #region Constructeur / Destructeur

        public WMFiles()
        {
        }

        #endregion

        public string RemoteArticlesPath
        {
            get { return _RemoteArticlesPath; }
            set { _RemoteArticlesPath = value; }
        }

        public string GetRemoteSystemPath(WinCEConnecte WinCEConnecte)
        {
            if (WinCEConnecte.DeviceFileExists(_DirBackup))
                return _DirBackup + _RemoteSystemPath;

            return _DirFlashStorage + _RemoteSystemPath;
        }

        public string GetRemoteOptionsFile(WinCEConnecte WinCEConnecte)
        {
            if (WinCEConnecte.DeviceFileExists(_DirBackup))
                return _DirBackup + _RemoteOptionsFile;

            return _DirFlashStorage + _RemoteOptionsFile;
        }

        #region IEnumerable Member

        /// <summary>
        /// Renvoi un énuméré sur les fichiers.
        /// </summary>
        /// <returns>Renvoi un énuméré sur les fichiers connecté</returns>
        public IEnumerator GetEnumerator()
        {
            return Files.GetEnumerator();
        }

        #endregion

        #region Proprietes

        /// <summary>
        /// Accesseur de la connexion CE
        /// </summary>
        public WinCEConnecte WinCEConnecte
        {
            get
            {
                if (_WinCEConnecte == null)
                    _WinCEConnecte = new WinCEConnecte(this.ActiveSync_Active);
                return _WinCEConnecte;
            }
        }

        #endregion

        /// <summary>
        /// Headers load at once if the device is already present, otherwise later when ActiveSync
        /// becomes active.
        /// </summary>
        public void CheckConnection(PolarisSync pParent)
        {
            _parent = pParent;
            if (this.WinCEConnecte.IsDevicePresent)
            {
                ActiveSync_Active();
            }
        }

        /// <summary>
        /// Efface le fichier ainsi que son fichier de données.
        /// </summary>
        /// <param name="RecordsFile"></param>
        public void DeleteFiles(WinCEConnecte WinCEConnecte, toEntete RecordsFile)
        {
            // Filename holds only the bare file name, so the articles directory is put in front of
            // it.
            var chemin = RemoteArticlesPath + RecordsFile.Filename;
            WinCEConnecte.DeleteFiles(chemin);
        }

        /// <summary>
        /// Envoi le fichier souhaité.
        /// </summary>
        /// <param name="WinCEConnecte">Connexion au périphérique</param>
        /// <param name="SourceFilename">Nom du fichier</param>
        /// <param name="DestinationFilename">Chemin fichier de listing</param>
        public void SendToDevice(WinCEConnecte WinCEConnecte, string SourceFilename, string DestinationFilename)
        {
            WinCEConnecte.SendToDevice(GetRemoteSystemPath(WinCEConnecte), SourceFilename, DestinationFilename);
        }

        /// <summary>
        /// Lance le chargement des en-têtes sur le formulaire parent.
        /// </summary>
        private void ActiveSync_Active()
        {
            if (_parent != null)
            {
                // Marshalled onto the UI thread, because the ActiveSync event can arrive on
                // another thread.
                _parent.FindForm().BeginInvoke(new ThreadStart(_parent.LoadHeaders));
            }
        }

        /// <summary>
        /// Charge le fichier spécifié dans une collection ArrayList.
        /// </summary>
        /// <param name="RecordsFile">En-tête du fichier que l'on souhaite charger.</param>
        /// <returns>Renvoi une ArrayList contenant les lignes de données du fichier.</returns>
        public ArrayList RetrieveFile(WinCEConnecte WinCEConnecte, toEntete RecordsFile, bool codeEANbin)
        {
            ArrayList al_RetrieveFile = new ArrayList();
            StreamReader stream = null;
            try
            {
                string strTmpFilename;
                //changer l'extention en SPD
                strTmpFilename = System.IO.Path.GetFileName(RecordsFile.Filename.Replace(".SPE", ".SPD"));
                //copie du fichier periph vers ordi dans un fichier temporaire
                WinCEConnecte.CopyFileFromDevice(strTmpFilename, RemoteArticlesPath + RecordsFile.Filename.Replace(".SPE", ".SPD"), true);
                //lecture du fichier SPD telecharge
                if (codeEANbin)
                {
                    GFiles.GestFile file = new GFiles.GestFile(strTmpFilename);
                    file.Set();
                    try
                    {
                        // The binary reader marks the end of the file by throwing
                        // GFRecordNotFoundException, which ends the loop. Each record read is
                        // added.
                        while (true)
                        {
                            file.Next();
                            al_RetrieveFile.Add(file.dernier_lu);
                        }
                    }
                    catch (GFiles.GFRecordNotFoundException)
                    {
                        // Le fichier est arrivé en fin
                    }
                }
                else
                {
                    stream = new StreamReader(strTmpFilename);
                    string strLigne;
                    strLigne = stream.ReadLine();
                    while (strLigne != null)
                    {
                        //si le type de code EAN n'est pas celui attendu, le code ne sera pas chercher dans tot les cas (et ne genère pas d'erreur, mais pas de traitement non plus)
                        al_RetrieveFile.Add(strLigne);
                        strLigne = stream.ReadLine();
                    }
                }
            }
            finally
            {
                stream?.Close();
            }
            return al_RetrieveFile;
        }

        /// <summary>
        /// Méthode permettant de lire chacun des fichiers de données présent sur le périphérique grâce au File Explorer. Ces fichiers
        /// seront copiés temporairement sur le PC
        /// </summary>
        /// <param name="WinCEConnecte">Connexion au périphérique</param>
        public void RetrieveHeaders(WinCEConnecte WinCEConnecte)
        {
            int Itération = 0;
            int NbItération = 0;

            // Must run first: it may reset RemoteArticlesPath, which the enumeration below uses.
            RetrieveOptionsFile(WinCEConnecte);

            //Liste des fichiers sur le portable
            Files.Clear();

            FileList deviceFiles = WinCEConnecte.EnumFiles(RemoteArticlesPath + "*.SPE*");
            // The progress counters count one step for the options file plus one per device file.
            // They are not used further in this method.
            NbItération = 1;
            if (deviceFiles != null)
            {
                NbItération += deviceFiles.Count;

                Itération++;

                //récupération de chacun des fichiers sur le portable
                foreach (FileInformation fi in deviceFiles)
                {
                    string strMyFilename;
                    string strLocalFileName;

                    //construction des chemins source et destination
                    strMyFilename = RemoteArticlesPath + fi.FileName;
                    strLocalFileName = System.IO.Path.GetFileName(strMyFilename);
                    //copie du fichier de l'iPPC sur le PC

                    try
                    {
                        // Copied into the working directory under its bare name, which is where
                        // the toEntete constructor reads it.
                        WinCEConnecte.CopyFileFromDevice(strLocalFileName, strMyFilename, true);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Err. Récupération fichier {0} : {1}", strMyFilename, ex.Message), ex);
                    }

                    // A bad header throws here and stops the loading of the remaining files.
                    Files.Add(new toEntete(fi.FileName));
                    Itération++;
                }
            }
        }

        private void RetrieveOptionsFile(WinCEConnecte WinCEConnecte)
        {
            FileList deviceFiles = WinCEConnecte.EnumFiles(GetRemoteOptionsFile(WinCEConnecte));
            if (deviceFiles != null)
            {
                string strMyFilename;
                strMyFilename = GetRemoteOptionsFile(WinCEConnecte);

                string strLocalFileName = System.IO.Path.GetTempFileName();
                //copie du fichier de l'iPPC sur le PC
                WinCEConnecte.CopyFileFromDevice(strLocalFileName, strMyFilename, true);

                if (new System.IO.FileInfo(strLocalFileName).Exists)
                {
                    StreamReader srParams = null;
                    try
                    {
                        srParams = new StreamReader(strLocalFileName);
                        string[] srTmpNumSociete;
                        string strNumSocTmp;
                        // Rebuilds the first line of params.dat as a rooted path with no empty
                        // segments. For example, "a\\b\" becomes "\a\b\".
                        srTmpNumSociete = (srParams.ReadLine() + @"\").Split('\\');
                        strNumSocTmp = "";
                        for (int i = 0; i < srTmpNumSociete.Length; i++)
                        {
                            if (srTmpNumSociete[i] != "")
                                strNumSocTmp = strNumSocTmp + "\\" + srTmpNumSociete[i];
                        }
                        RemoteArticlesPath = strNumSocTmp + @"\";
                    }
                    catch (Exception ex)
                    {
                        // A read error is only logged, and the previous articles path is kept.
                        ULog.AppLog.Error(new Exception(LoadResources.LoadPack.Translate("Erreur lors de la lecture du répertoire des fichiers articles"), ex));
                    }
                    finally
                    { srParams?.Close(); }
                }
            }
        }
    }
}
