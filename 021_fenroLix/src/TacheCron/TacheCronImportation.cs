/*
 * Runs a scheduled import. It empties and recreates a temporary folder for the licence, then takes
 * the files whose names match the configured wildcard patterns, either by downloading them from an
 * FTP server or by copying them from a local folder. It can zip those files into an archive and
 * unpacks any compressed files, then hands the matching files to one importer per enabled import
 * type, always in the same fixed order. The set of fetched names in dicNamefile is shared by every
 * stage: it drives the archive, the decompression and, at the end, the deletion of the source
 * files. All importers share one IEReplicateur for logging and for the option set it holds. Any
 * exception stops the remaining stages and is written to the log, and the task is flagged as
 * failed whenever the log holds errors or warnings.
 */
using ICSharpCode.SharpZipLib.Zip;
using logger;
using LoadResources;
using NetworkLayer.Utilitaires;
using fenroLix.Common;
using fenroLix.Importateur;
using fenroLix.TacheCron;
using fenroLix.Utilitaire;
using fenroLix.Utilitaire.Displayed;
using fenroLix.Utilitaire.MercanetClass;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionMetier_V2.Metier;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GestionBase.Net;
using TemplateObjet;
using norroZo.Utilitaire.CL_MIGRATION_PRIX_2018;
using RepMetier;
using RepGestionSQL;
using System.Text.RegularExpressions;

namespace fenroLix.TacheCron
{
    /// <summary>
    /// Scheduled task whose _Configuration (CronArgsImportation) picks the source, the name
    /// patterns, the enabled import types as a TImp bit mask, and the arguments handed to each
    /// importer.
    /// </summary>
    public class TacheCronImportation : CronTacheWithArgs<CronArgsImportation>
    {
        /// <summary>
        /// Counter appended to archive names so that two archives created within the same second
        /// still get different names. Because it is static, every instance in the process shares
        /// it, and it restarts at 0 only when the process restarts.
        /// </summary>
        private static int CptArchive = 0;
        /// <summary>
        /// Le chemin est strictement dans le dossier (un nom distant avec "..\" n'en sort pas).
        /// </summary>
        private static bool EstDansDossier(string dossier, string chemin)
        {
            // GetFullPath resolves both paths before comparing them, so ".." segments are folded
            // first. A remote name such as "..\x.csv" resolves to the parent of the folder and
            // fails the prefix test.
            try
            {
                // A trailing separator is forced on the folder so that a sibling such as
                // "import-AB\x" is not accepted as being inside "import-A" just because its text
                // starts the same way.
                string dossierComplet = Path.GetFullPath(dossier).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string cheminComplet = Path.GetFullPath(chemin);
                // The length check rejects the folder itself, which is what a name made only of
                // separators or dots can resolve to.
                return cheminComplet.StartsWith(dossierComplet, StringComparison.OrdinalIgnoreCase) && cheminComplet.Length > dossierComplet.Length;
            }
            catch (Exception)
            {
                // Any exception from GetFullPath (for example invalid characters or a path that is
                // too long) counts as outside the folder, so the caller skips that name instead of
                // failing the whole run.
                return false;
            }
        }
        /// <summary>
        /// Runs the whole import once. It returns normally even when an import fails, and reports
        /// failure only through OutArgs.IsError, which is derived from the log state at the end.
        /// </summary>
        protected override void Run(ContexteReplicateur ContexteMetier, CronTacheRunOutArgs OutArgs)
        {
            // Files dated on or after this cutoff are fetched again even when NonReTelechargement
            // is set. For example, if the last error-free run was on day 10, the cutoff is day 7:
            // a file dated day 8 is downloaded and one dated day 6 is skipped.
            DateTime LastDate = LastExecutionWithoutError.AddDays(-3);
            OutArgs.IsError = false;
            // This single instance is the log sink for every importer and holds the current
            // OptionImp, which later importers read when they are built. The referencier number is
            // passed as a string.
            IEReplicateur iei = new IEReplicateur(ContexteMetier, _Configuration.No_Param_Referencier.ToString());
            List<long> lstMag = new List<long>();
            // The store numbers are converted before the try block and before the log scope opens.
            // A non-numeric entry therefore throws out of Run rather than being written to the
            // import log.
            foreach (string m in _Configuration.ListMagasin)
                lstMag.Add(Convert.ToInt64(m));
            // The "Importation" log scope covers the whole run, including the final error check
            // and the log link added to OutArgs.Message.
            using (ContexteMetier.UseLog("Importation"))
            {
                // Routes the messages from iei and from every importer built on it to the same log
                // as the task.
                iei.SetLog(ContexteMetier.Logs);
                ContexteMetier.Logs.Info(LoadPack.StringFormat("Importation automatique"));
				try
                {
                    // Used as a set of fetched file names; its values are always "". FTP names
                    // keep the server's case, while names copied from a local folder are stored in
                    // lower case. Archiving, decompression and source deletion all read only these
                    // keys.
                    Dictionary<string, string> dicNamefile = new Dictionary<string, string>();
                    // The path is built by plain concatenation, so TmpExePath must already end
                    // with a separator. The licence name keeps one licence's files apart from
                    // another's.
                    string TmpPath = ContexteMetier.Daemon.Config.TmpExePath + "import-" + ContexteMetier.Daemon.Licence.Name;
                    DirectoryInfo dirTemp = null;
                    // Removes any leftovers from a previous run, including one that stopped on an
                    // exception, so that the DirFich snapshot taken later sees only this run's
                    // files.
                    if (Directory.Exists(TmpPath))
                    {
                        dirTemp = new DirectoryInfo(TmpPath);
                        iei.Message(LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", TmpPath));
                        IOPlus.DeleteDossier(TmpPath);
                    }
                    dirTemp = Directory.CreateDirectory(TmpPath);
                    iei.Message(LoadPack.StringFormat("Création du dossier {0}", TmpPath));
                    // An empty host means URL.Path is a local or network folder instead of an FTP
                    // location.
                    if (_Configuration.URL.Host != "")
                    {
                        FtpClient cl = new FtpClient(ContexteMetier.Daemon.Config.Proxy);
                        cl.URL = this._Configuration.URL;
                        // Login happens before the try block, so if it throws, Close is never
                        // reached and the outer catch logs the error.
                        cl.Login(ContexteMetier.ProgressTraitment);
                        try
                        {
                            // Several patterns can be given, separated by ';'. Each pattern is
                            // checked against the whole remote listing fetched once just below.
                            string[] NameFiles = _Configuration.NameFiles.Split(';');
                            FtpClient.InfoFileFTP[] listFile = cl.GetFileListAll(ContexteMetier.ProgressTraitment);
                            foreach (string nameFiles in NameFiles)
                            {
                                // Turns a wildcard pattern into a regex: "?" becomes one character
                                // and "*" any run of characters. Other regex symbols are kept as
                                // they are, so the "." in "*.csv" matches any character. For
                                // example, "art?.csv" becomes ^art(.).csv$ and matches "art1.csv".
                                // Matching here is case-sensitive.
                                Regex r = new Regex("^" + nameFiles.Replace("?", "(.)").Replace("*", "(.*)") + "$");
                                foreach (FtpClient.InfoFileFTP namefile in listFile)
                                {
                                    // Checking the key stops a file that matches several patterns
                                    // from being downloaded, archived or imported twice.
                                    if (r.IsMatch(namefile.Name) && !dicNamefile.ContainsKey(namefile.Name))
                                    {
                                        // Rejects remote names whose local target would resolve
                                        // outside TmpPath. Such names are logged and never
                                        // downloaded, imported or deleted.
                                        if (!EstDansDossier(TmpPath, TmpPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + namefile.Name))
                                        {
                                            iei.Message(LoadPack.StringFormat("Nom de fichier ignoré : {0}", namefile.Name));
                                            continue;
                                        }
                                        // A file is fetched when it is no older than the cutoff,
                                        // or at any age when NonReTelechargement is off.
                                        if (namefile.Date >= LastDate || !_Configuration.NonReTelechargement)
                                        {
                                            // The name is added before the download and removed
                                            // again if the download throws, so the set lists only
                                            // files that actually reached TmpPath.
                                            dicNamefile.Add(namefile.Name, "");
                                            iei.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", namefile.Name));
                                            try
                                            {
                                                // The local copy keeps the remote name exactly, so
                                                // later stages find it under the same key that
                                                // dicNamefile holds.
                                                cl.Download(ContexteMetier.ProgressTraitment, namefile.Name, TmpPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + namefile.Name);
                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed download is not listed, so it is not
                                                // deleted from the server.
                                                dicNamefile.Remove(namefile.Name);
                                                // A failed download is only logged, and the loop
                                                // carries on with the remaining files.
                                                iei.WriteException(ex);
                                            }
                                        }
                                        else
                                        {
                                            // A file skipped here is not added to dicNamefile, so
                                            // it is not archived, imported or deleted from the
                                            // server.
                                            iei.Message(LoadPack.StringFormat("Déjà Téléchargement précédemment de : {0}", namefile.Name));
                                        }
                                    }
                                }
                            }
                        }
                        finally { cl.Close(); }
                    }
                    else
                    {
                        // This rewrites the configuration value in place: "/" becomes the local
                        // separator and the trailing separator is removed. The same normalisation
                        // runs again before deletion, so both stages read the same folder.
                        _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                        string[] NameFiles = _Configuration.NameFiles.Split(';');
                        List<FileInfo> listFileSTemp = new List<FileInfo>();
                        // Only files directly in the folder are listed; subfolders are never read.
                        listFileSTemp.AddRange(new DirectoryInfo(_Configuration.URL.Path).GetFiles());
                        // Sorts by name with the culture-aware string comparison, which fixes the
                        // order in which files are copied.
                        listFileSTemp.Sort((x, y) => { return x.Name.CompareTo(y.Name); });
                        foreach (string nameFiles in NameFiles)
                        {
                            // Both the pattern and the file name are lower-cased, so a local
                            // source matches without regard to case, unlike the FTP branch.
                            Regex r = new Regex("^" + nameFiles.ToLower().Replace("?", "(.)").Replace("*", "(.*)") + "$");
                            foreach (FileInfo file in listFileSTemp)
                            {
                                // Keys are lower-cased, so when two source files differ only by
                                // case, only the first in sorted order is copied.
                                if (r.IsMatch(file.Name.ToLower()) && !dicNamefile.ContainsKey(file.Name.ToLower()))
                                {
                                    dicNamefile.Add(file.Name.ToLower(), "");
                                    iei.Message(LoadPack.StringFormat("Copie du fichier : {0}", file));
                                    // The copy is written under the lower-cased name and
                                    // overwrites any existing file, which keeps the temporary file
                                    // name equal to its dicNamefile key.
                                    file.CopyTo(TmpPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + file.Name.ToLower(), true);
                                }
                            }
                        }
                    }
                    // An archive is written only when at least one file was fetched, so runs that
                    // find nothing create no empty zip.
                    if (_Configuration.Archive && dicNamefile.Count > 0)
                    {
                        string cheminArchive = "";
                        // An empty CheminArchive falls back to an "Archive-<licence>" folder under
                        // the user's local application data.
                        if (_Configuration.CheminArchive != "")
                        {
                            cheminArchive = _Configuration.CheminArchive.Replace('/', Path.DirectorySeparatorChar);
                        }
                        else
                        {
                            cheminArchive = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "Archive-" + ContexteMetier.Daemon.Licence.Name;
                        }
                        if (!Directory.Exists(cheminArchive))
                        {
                            Directory.CreateDirectory(cheminArchive);
                            iei.Message(LoadPack.StringFormat("Création du dossier {0}", cheminArchive));
                        }
						// The "s" format gives a sortable time such as yyyy-MM-ddTHH:mm:ss, and
						// its colons become dots because ":" is not allowed in Windows file names.
						// The Replace applies only to the formatted name, so a drive letter in
						// cheminArchive is left alone. An example result is
						// "Archive-yyyy-MM-ddTHH.mm.ss-0.zip".
						string nameZip = cheminArchive.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + LoadPack.StringFormat("Archive-{0:s}-{1}.zip", DateTime.Now, CptArchive++).Replace(':', '.');
                        iei.Message(LoadPack.StringFormat("Création de l'archive : {0}", nameZip));
                        // OpenOrCreate opens an existing file of the same name rather than
                        // failing; the counter in the name makes such a clash unlikely within one
                        // process.
                        using (FileStream f = new FileStream(nameZip, FileMode.OpenOrCreate))
                        using (ZipSecurizedArchive zipToCreate = new ZipSecurizedArchive(f))
                        {
                            // Entries are written without a password.
                            zipToCreate.Password = null;
                            // Each fetched file is stored under its dicNamefile key. Failed
                            // downloads were removed from the set, so they are not looked for
                            // here.
                            foreach (string namefile in dicNamefile.Keys)
                                zipToCreate.AddFile(TmpPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + namefile, namefile);
                        }
                    }
                    /* decompression */
                    List<string> l = new List<string>();
                    // Receives the temporary folder and the fetched names, and fills l with the
                    // names it reports as extracted. Here l is only used for logging.
                    Extracteur.DecompressionLocal(TmpPath, dicNamefile, l);
                    foreach (string namefile in l)
                    {
                        iei.Message(LoadPack.StringFormat("Extraction de {0}", namefile));
                    }
                    // A single snapshot taken after extraction, holding both fetched and extracted
                    // entries (subfolders included). Every importer below loops over this same
                    // array, so files created while importing are never picked up.
                    FileSystemInfo[] DirFich = dirTemp.GetFileSystemInfos();
                    #region Import
                    {
                        // Maps each import type to its file-name regex. Two configuration entries
                        // with the same TImp make Add throw, and the outer catch then stops the
                        // run before any import starts.
                        Dictionary<TImp, Regex> dicTypeImp = new Dictionary<TImp, Regex>();
                        foreach (CronArgsImportation.ImportFile f in _Configuration.TypeFileImport)
                        {
                            // An empty pattern means every file. Note that this writes "*" back
                            // into the configuration entry.
                            if (f.TypeFile == "")
                                f.TypeFile = "*";
                            Regex r = new Regex("^" + f.TypeFile.ToLower().Replace("?", "(.)").Replace("*", "(.*)") + "$");
                            dicTypeImp.Add(f.TImp, r);
                        }
                        // A type runs only when its bit is set in TypeImportations and it also has
                        // a pattern. The blocks run in this fixed order, so the referencier import
                        // finishes before any later importer reads iei.OptionImp.
                        if ((_Configuration.TypeImportations & TImp.Referencier) == TImp.Referencier && dicTypeImp.ContainsKey(TImp.Referencier))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                // Folders in the snapshot are skipped. The name is lower-cased to
                                // match the lower-cased pattern built above.
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Referencier].IsMatch(file.Name.ToLower()))
                                {
                                    // A fresh importer is built for each matching file and given
                                    // the option set that iei holds at that moment.
                                    IReferencier rfc = new IReferencier(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    rfc.Importer(file.FullName, ContexteMetier);
                                    // If the import leaves no option set, the exception stops
                                    // every import that follows, and the source files are not
                                    // deleted.
                                    if (rfc.OptionImp == null)
                                        throw new FENBEZO_Exception(16777376, LoadPack.Translate("Paramétrages de référenciers"));
                                    // Stores the option set produced by this referencier file, so
                                    // that importers built afterwards, including those for later
                                    // files of this type, start from it.
                                    iei.SetOption(rfc.OptionImp);
                                }
                            }
                        }
                        // Every following block uses the same test: bit set, pattern present and
                        // entry not a folder. A file that matches the patterns of several types is
                        // therefore imported once by each of those types, in block order.
                        if ((_Configuration.TypeImportations & TImp.Cat1) == TImp.Cat1 && dicTypeImp.ContainsKey(TImp.Cat1))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Cat1].IsMatch(file.Name.ToLower()))
                                {
                                    ICategorie1 ic = new ICategorie1(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Cat2) == TImp.Cat2 && dicTypeImp.ContainsKey(TImp.Cat2))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Cat2].IsMatch(file.Name.ToLower()))
                                {
                                    ICategorie2 ic = new ICategorie2(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Cat3) == TImp.Cat3 && dicTypeImp.ContainsKey(TImp.Cat3))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Cat3].IsMatch(file.Name.ToLower()))
                                {
                                    ICategorie3 ic = new ICategorie3(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Cat4) == TImp.Cat4 && dicTypeImp.ContainsKey(TImp.Cat4))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Cat4].IsMatch(file.Name.ToLower()))
                                {
                                    ICategorie4 ic = new ICategorie4(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.GrilleTaille) == TImp.GrilleTaille && dicTypeImp.ContainsKey(TImp.GrilleTaille))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.GrilleTaille].IsMatch(file.Name.ToLower()))
                                {
                                    ITailleGrille ig = new ITailleGrille(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ig.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Taille) == TImp.Taille && dicTypeImp.ContainsKey(TImp.Taille))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Taille].IsMatch(file.Name.ToLower()))
                                {
                                    ITaille ig = new ITaille(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ig.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Niv1) == TImp.Niv1 && dicTypeImp.ContainsKey(TImp.Niv1))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Niv1].IsMatch(file.Name.ToLower()))
                                {
                                    INiveau1 ic = new INiveau1(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Niv2) == TImp.Niv2 && dicTypeImp.ContainsKey(TImp.Niv2))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Niv2].IsMatch(file.Name.ToLower()))
                                {
                                    INiveau2 ic = new INiveau2(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Niv3) == TImp.Niv3 && dicTypeImp.ContainsKey(TImp.Niv3))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Niv3].IsMatch(file.Name.ToLower()))
                                {
                                    INiveau3 ic = new INiveau3(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Niv4) == TImp.Niv4 && dicTypeImp.ContainsKey(TImp.Niv4))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Niv4].IsMatch(file.Name.ToLower()))
                                {
                                    INiveau4 ic = new INiveau4(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Saison) == TImp.Saison && dicTypeImp.ContainsKey(TImp.Saison))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Saison].IsMatch(file.Name.ToLower()))
                                {
                                    ISaison ic = new ISaison(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Collection) == TImp.Collection && dicTypeImp.ContainsKey(TImp.Collection))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Collection].IsMatch(file.Name.ToLower()))
                                {
                                    ICollection ic = new ICollection(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Magasin) == TImp.Magasin && dicTypeImp.ContainsKey(TImp.Magasin))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Magasin].IsMatch(file.Name.ToLower()))
                                {
                                    IMagasin ic = new IMagasin(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Marque) == TImp.Marque && dicTypeImp.ContainsKey(TImp.Marque))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Marque].IsMatch(file.Name.ToLower()))
                                {
                                    IMarque ic = new IMarque(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.RFS) == TImp.RFS && dicTypeImp.ContainsKey(TImp.RFS))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.RFS].IsMatch(file.Name.ToLower()))
                                {
                                    ISous_Famille ic = new ISous_Famille(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Client) == TImp.Client && dicTypeImp.ContainsKey(TImp.Client))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Client].IsMatch(file.Name.ToLower()))
                                {
                                    // The licence is checked once per matching file. Without
                                    // "ImpClient", each such file logs a warning, and that warning
                                    // alone makes the run end as failed.
                                    if (ContexteMetier.RepEnvironment.Daemon.Licence.ContainsAllSpecifics("ImpClient"))
                                    {
                                        // The client importer also receives the configured store
                                        // number.
                                        IClient ic = new IClient(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, _Configuration.No_Magasin);
                                        ic.Importer(file.FullName, ContexteMetier);
                                        if (ic.OptionImp == null)
                                            throw new FENBEZO_Exception(16777376, LoadPack.Translate("Paramétrages de référenciers"));
                                        // As with the referencier, the client import's option set
                                        // replaces the shared one for the importers that follow.
                                        iei.SetOption(ic.OptionImp);
                                    }
                                    else
                                        ContexteMetier.Logs.Warning(LoadPack.Translate("Votre licence ne vous permet pas d'importer les clients.\nContacter le service commercial."));
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.ChangementDeModele) == TImp.ChangementDeModele && dicTypeImp.ContainsKey(TImp.ChangementDeModele))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.ChangementDeModele].IsMatch(file.Name.ToLower()))
                                {
                                    IChangementDeModele ic = new IChangementDeModele(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Colis) == TImp.Colis && dicTypeImp.ContainsKey(TImp.Colis))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Colis].IsMatch(file.Name.ToLower()))
                                {
                                    IColis ic = new IColis(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Modele) == TImp.Modele && dicTypeImp.ContainsKey(TImp.Modele))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Modele].IsMatch(file.Name.ToLower()))
                                {
                                    // Article import receives the default collection from the
                                    // user's local settings, the configured brand and season,
                                    // every configured store, and the currency-forcing settings.
                                    IModele im = new IModele(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_Saison, lstMag, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    im.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.DescriptionInternet) == TImp.DescriptionInternet && dicTypeImp.ContainsKey(TImp.DescriptionInternet))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.DescriptionInternet].IsMatch(file.Name.ToLower()))
                                {
                                    // No_Site is read through .Value. When no site is configured
                                    // this throws InvalidOperationException, which the outer catch
                                    // logs, and the remaining imports are skipped.
                                    IDescription id = new IDescription(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, _Configuration.No_Marque, _Configuration.No_Site.Value);
                                    id.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Disponibilite) == TImp.Disponibilite && dicTypeImp.ContainsKey(TImp.Disponibilite))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Disponibilite].IsMatch(file.Name.ToLower()))
                                {
                                    IDispo idp = new IDispo(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, _Configuration.No_Marque);
                                    idp.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        
                        if ((_Configuration.TypeImportations & TImp.Commande) == TImp.Commande && dicTypeImp.ContainsKey(TImp.Commande))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Commande].IsMatch(file.Name.ToLower()))
                                {
                                    // The order importer receives the configured store, purchase
                                    // coefficient, order type and currency settings. The
                                    // CommandeTwo block below passes the same arguments to a
                                    // different importer.
                                    ICommande ic = new ICommande(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Now, _Configuration.Coef_Pa, DateTime.Now, _Configuration.TypeCde, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.CommandeTwo) == TImp.CommandeTwo && dicTypeImp.ContainsKey(TImp.CommandeTwo))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.CommandeTwo].IsMatch(file.Name.ToLower()))
                                {
                                    ICommandeTwo ic = new ICommandeTwo(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Now, _Configuration.Coef_Pa, DateTime.Now, _Configuration.TypeCde, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.RecCde) == TImp.RecCde && dicTypeImp.ContainsKey(TImp.RecCde))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.RecCde].IsMatch(file.Name.ToLower()))
                                {
                                    IRecCde ic = new IRecCde(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Now, _Configuration.Coef_Pa, 0, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Reception) == TImp.Reception && dicTypeImp.ContainsKey(TImp.Reception))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Reception].IsMatch(file.Name.ToLower()))
                                {
                                    IReception ic = new IReception(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_Magasin, DateTime.Now, _Configuration.Coef_Pa, 0, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Transfert) == TImp.Transfert && dicTypeImp.ContainsKey(TImp.Transfert))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Transfert].IsMatch(file.Name.ToLower()))
                                {
                                    // A transfer uses two store numbers, No_MagasinE and
                                    // No_MagasinR, plus the configured movement type, instead of
                                    // the single No_Magasin.
                                    ITransfert ic = new ITransfert(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, _Configuration.No_MagasinE, _Configuration.No_MagasinR, DateTime.Now, _Configuration.Coef_Pa, _Configuration.TypeUniversalMvt);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        
                        if ((_Configuration.TypeImportations & TImp.ChangementPrix) == TImp.ChangementPrix && dicTypeImp.ContainsKey(TImp.ChangementPrix))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.ChangementPrix].IsMatch(file.Name.ToLower()))
                                {
                                    // A price change is applied with the full store list built
                                    // from ListMagasin at the start of Run.
                                    IPrix ic = new IPrix(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, ContexteMetier.UserParams.LocalComportement.NoCollectionDefaut, _Configuration.No_Marque, lstMag, DateTime.Now, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Solde) == TImp.Solde && dicTypeImp.ContainsKey(TImp.Solde))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Solde].IsMatch(file.Name.ToLower()))
                                {
                                    // The clearance import receives the store list, the promotion
                                    // flag and the store and internet type settings from the
                                    // configuration.
                                    ISolde ic = new ISolde(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier, _Configuration.No_Marque, lstMag, DateTime.Now, DateTime.Now, _Configuration.ForcerMonnaies, _Configuration.No_Monnaies, _Configuration.Promo, _Configuration.TypeMagasin, _Configuration.TypeInternet, "");
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Vente) == TImp.Vente && dicTypeImp.ContainsKey(TImp.Vente))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Vente].IsMatch(file.Name.ToLower()))
                                {
                                    // The sales importer takes the configured sub-family, seller
                                    // and currency settings, and a SansModifStock flag passed
                                    // straight through.
                                    IVente ic = new IVente(iei, ContexteMetier.UserParams
                                        , iei.OptionImp
                                        , _Configuration.No_Param_Referencier
                                        , _Configuration.No_Sous_Famille
                                        , _Configuration.No_Vendeur
                                        , _Configuration.ForcerMonnaies
                                        , _Configuration.No_Monnaies
                                        , _Configuration.SansModifStock);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        // The remaining types use only the basic importer arguments.
                        if ((_Configuration.TypeImportations & TImp.Inventaire) == TImp.Inventaire && dicTypeImp.ContainsKey(TImp.Inventaire))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Inventaire].IsMatch(file.Name.ToLower()))
                                {
                                    IInventaireBarres ii = new IInventaireBarres(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ii.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.ChequeCad) == TImp.ChequeCad && dicTypeImp.ContainsKey(TImp.ChequeCad))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.ChequeCad].IsMatch(file.Name.ToLower()))
                                {
                                    IChequeCad ic = new IChequeCad(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ic.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        if ((_Configuration.TypeImportations & TImp.Reservation) == TImp.Reservation && dicTypeImp.ContainsKey(TImp.Reservation))
                        {
                            foreach (FileSystemInfo file in DirFich)
                            {
                                if ((file.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicTypeImp[TImp.Reservation].IsMatch(file.Name.ToLower()))
                                {
                                    IReservation ir = new IReservation(iei, ContexteMetier.UserParams, iei.OptionImp, _Configuration.No_Param_Referencier);
                                    ir.Importer(file.FullName, ContexteMetier);
                                }
                            }
                        }
                        #endregion
                        #region Suppression des fichiers dans le serveur
                        // Reached only when every import above finished without throwing. After an
                        // exception the source files stay in place and are fetched again on the
                        // next run.
                        if (_Configuration.DeleteServeur)
                        {
                            if (_Configuration.URL.Host != "")
                            {
                                FtpClient cl = new FtpClient(ContexteMetier.Daemon.Config.Proxy);
                                cl.URL = this._Configuration.URL;
                                cl.Login(ContexteMetier.ProgressTraitment);
                                try
                                {
                                    // Deletes only the names in dicNamefile, that is, files
                                    // actually downloaded. Files skipped by the date cutoff or by
                                    // EstDansDossier stay on the server.
                                    foreach (string namefile in dicNamefile.Keys)
                                    {
                                        cl.DeleteRemoteFile(ContexteMetier.ProgressTraitment, namefile);
                                    }
                                }
                                finally { cl.Close(); }
                            }
                            else
                            {
                                // Applies the same normalisation as the copy stage, so the listing
                                // below covers the same folder the files were copied from.
                                _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                                foreach (FileInfo fileSource in new DirectoryInfo(_Configuration.URL.Path).GetFiles())
                                {
                                    // Keys from a local source are lower-case, so the source name
                                    // is lower-cased before the lookup.
                                    if (dicNamefile.ContainsKey(fileSource.Name.ToLower()))
                                        fileSource.Delete();
                                }
                            }
                        }
                        #endregion
                    }
                    // The temporary folder is removed only on success. After an exception it
                    // remains until the cleanup at the start of the next run.
                    IOPlus.DeleteDossier(dirTemp);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged through iei and not rethrown, so the status below is
                    // still computed and the log scope closes normally.
                    iei.WriteException(ex);
                }
                // Warnings count as failures as well as errors, for example the licence warning
                // for client files.
                if (ContexteMetier.Logs.HasErrors || ContexteMetier.Logs.HasWarning)
                { OutArgs.IsError = true; }
                ContexteMetier.Logs.Info(LoadPack.StringFormat("Fin du traitement"));
                // Appends a reference to this run's log to any message already in OutArgs.
                OutArgs.Message += TemplateObjet.API.SUlogInfo.GetLien(ContexteMetier.Logs);
            }
        }
    }
}
