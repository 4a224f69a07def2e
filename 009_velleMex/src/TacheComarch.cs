/*
 * Imports and exports a supplier's exchange files for a set of stores, as a cron task. When
 * Exportation is enabled, Run calls it first. It works inside one database transaction: it queries
 * orders, sales, footfall and stock, and writes one semicolon file per store (and per date for
 * some kinds) to temp files. It then moves those files into a folder, passes them to SendFiles and
 * saves the "datevteeram" watermark that bounds the next run's sales and footfall queries.
 * ImportationGeneral then gathers files matching fixed name patterns from up to two sources, each
 * FTP or a local folder, into a fresh temp folder. There it rewrites order, reception and price
 * files with values from NOMEN2 files, fetches photos, zips what was taken and feeds each file to
 * its importer in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LoadResources;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;
using DalvaFen.EDI;
using TemplateObjet.Logs;
using DalvaFen.Constantes;
using RepGestionBase.RepLib.Facture;
using System.IO;
using fenroLix.Utilitaire;
using fenroLix.Common;
using System.Windows.Forms;
using RepResources;
using System.Data.SqlClient;
using RepGestionBase.GestionMetier;
using RepClient;
using NetworkLayer.Utilitaires;
using System.Xml.Linq;
using RepGestionBase.RepLib.Kohler;
using NetworkLayer;
using mellaNia;
using mellaNia.Common.Donnees.Table;
using mellaNia.Common.Donnees.Ligne;
using fenroLix.Importateur;
using System.Text.RegularExpressions;
using RepGestionBase.RepLib.CLD;
using RepGestionBase.GestionVente;
using RepGestionSQL.EntiteSQL;
using System.Data;
using RepGestionBase.Replication;
using RepGestionBase.GestionMaj;
using RepMetier.Replication;
using ManagedReports;
using ManagedReports.Herramientas;
using VReport;
using RepGestionBase.Caisse;
using ICSharpCode.SharpZipLib.Zip;


namespace velleMex
{
    public class TacheComarch : CronTacheWithArgs<CronArgsComarch>
    {
        /// <summary>
        /// Record for one reference key found in the order, reception or price files. Pass 2 fills
        /// it from NOMEN2 lines and pass 3 appends its pa and pv values to those files' lines.
        /// </summary>
        public class ImportationM
        {
            /// <summary>
            /// pa and pv start at "0", so a key with no NOMEN2 "00" line still gets two appended
            /// columns, ";0;0", in pass 3.
            /// </summary>
            public string pv = "0"; 
            public string pa = "0"; 
            /// <summary>
            /// Set from field 32 of a NOMEN2 "00" line; the photo step fetches this exact name from
            /// the /PHOTOS/ folder of the first source.
            /// </summary>
            public string photo = "";

            public ImportationM()
            {
      
            }
        }

        Dictionary<string, string> _DicLibelle = new Dictionary<string, string>();

        /// <summary>
        /// Static, so every instance in the process shares the count and it keeps rising between
        /// runs. It is appended to each archive name so two archives made in the same second get
        /// different names.
        /// </summary>
        static int CptArchive = 0;
        /// <summary>
        /// The order of steps matters: every fetch and extraction must finish before dh is taken,
        /// because enrichment, archiving and all imports walk that one snapshot of the working
        /// folder. A file added to dir after the snapshot is never imported.
        /// </summary>
        void ImportationGeneral(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            // FTP files dated before this cut-off are skipped when NonReTelechargement is set. The
            // three-day margin means files from up to three days before the last clean run are
            // fetched again, so nothing is lost if that run read them only in part.
            DateTime DateModif = LastExecutionWithoutError.AddDays(-3);
            OutArgs.IsError = false;
            // One extractor per referencing parameter set. Only the first gets the log set here,
            // and every message and exception of the import is written through it.
            IEReplicateur Extracteur = new IEReplicateur(ctx.ProgressTraitment, ctx.SqlConnection, ctx.RepEnvironment, _Configuration.No_Param_Referencier1);
            IEReplicateur Extracteur2 = new IEReplicateur(ctx.ProgressTraitment, ctx.SqlConnection, ctx.RepEnvironment, _Configuration.No_Param_Referencier2);
            using (ctx.UseLog("Importation", true, true))
            {
                Extracteur.SetLog(ctx.Logs);

                ctx.Logs.Info(LoadPack.StringFormat("Importation automatique Jaldadex Comarch"));

                try
                {
                    //ON CREE LE DOSSIER TMP
                    Dictionary<string, string> listecsv = new Dictionary<string, string>();

                    // Per-licence working folder. It is cleared and recreated on each run so dh
                    // later lists only what this run fetched or extracted.
                    string dir = ctx.Daemon.Config.TmpExePath + "import-" + ctx.Daemon.Licence.Name;
                    DirectoryInfo d = null;
                    if (Directory.Exists(dir))
                    {
                        d = new DirectoryInfo(dir);
                        Extracteur.Message(LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", dir));
                        IOPlus.DeleteDossier(dir);
                    }
                    d = Directory.CreateDirectory(dir);
                    Extracteur.Message(LoadPack.StringFormat("Création du dossier {0}", dir));

                    //ON COPIE LES FICHIERS DEPUIS LE SERVEUR FTP
                    string[] trtdfindex = ("Collections.csv;EchelleTaille.csv;Theme.csv;Matiere.csv;ColisStandard.csv" + ";DISPR2-*.csv;CHGPRI-*.csv;INFOPR-*.csv;CDEACQ-*.csv;CDEANN-*.csv;LIVPRE-*.csv;LIVREE-*.csv;LIVREE-*.csv;LIVFAC-*.csv" + (_Configuration.ExportCde ? ";NOMEN2-*.csv" : "")).Split(';');
                    List<string> list;
                    List<FileSystemInfo> dh;
                    Dictionary<TImp, Regex> dicregex;

                    // A non-empty host makes the first source FTP; otherwise URL.Path is read as a
                    // local folder. In both cases trtdfindex drives which names are taken, pattern
                    // by pattern in list order. The NOMEN2 pattern is in that list only when
                    // ExportCde is set.
                    if (_Configuration.URL.Host != "")
                    {

                        // Listing starts at the root. The photo step later points this same URL
                        // object at /PHOTOS/, so resetting it here keeps each run starting from
                        // the root.
                        _Configuration.URL.Path = "/";

                        FtpClient FTPUtilisateurs = new FtpClient(ctx.Daemon.Config.Proxy);
                        FTPUtilisateurs.URL = _Configuration.URL;
                        FTPUtilisateurs.Login(ctx.ProgressTraitment);
                        try
                        {
                            FtpClient.InfoFileFTP[] iff = FTPUtilisateurs.GetFileListAll(ctx.ProgressTraitment);
                            foreach (string tr in trtdfindex)
                            {
                                // Turns a pattern into an anchored regex: '?' becomes "(.)", '*'
                                // becomes "(.*)", and '.' stays as the any-character token.
                                // Example: "DISPR2-*.csv" becomes "^DISPR2-(.*).csv$". On FTP the
                                // test runs against the server's names as listed, so it is
                                // case-sensitive.
                                Regex r = new Regex(("^" + tr + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                                foreach (FtpClient.InfoFileFTP ci in iff)
                                {
                                    // listecsv holds the names already taken, so the same file is
                                    // never fetched twice across patterns or across the two
                                    // sources. Names are recorded before the download, so a failed
                                    // download still counts as taken; it is not archived, as it is
                                    // not in dir.
                                    if (r.IsMatch(ci.Name) && !listecsv.ContainsKey(ci.Name))
                                    {
                                        // With NonReTelechargement off, every match is fetched.
                                        // With it on, only files dated at or after DateModif are
                                        // fetched. A skipped name is not added to listecsv, so the
                                        // second source can still supply a file of that name.
                                        if (ci.Date >= DateModif || !_Configuration.NonReTelechargement)
                                        {
                                            listecsv.Add(ci.Name, "");
                                            Extracteur.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", ci.Name));
                                            try
                                            {
                                                // A failed download is logged and the loop goes on
                                                // to the next file and pattern.
                                                FTPUtilisateurs.Download(ctx.ProgressTraitment, ci.Name, dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ci.Name);
                                            }
                                            catch (Exception ex)
                                            {
                                                Extracteur.WriteException(ex);
                                            }
                                        }
                                        else
                                        {
                                            Extracteur.Message(LoadPack.StringFormat("Déjà Téléchargement précédemment de : {0}", ci.Name));
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            FTPUtilisateurs.Close();
                        }
                    }
                    else
                    {
                        // Local branch: the path is converted to the platform separator with no
                        // trailing separator. Names are lowercased for the match, the listecsv key
                        // and the copy, which is what the lowercase regexes used later expect. No
                        // date filter applies here.
                        _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                        List<FileInfo> l2 = new List<FileInfo>();
                        l2.AddRange(new DirectoryInfo(_Configuration.URL.Path).GetFiles());
                        // Sorting by name fixes which file wins when two names differ only by
                        // case: the first in this order is copied and the other is skipped as
                        // already taken.
                        l2.Sort(delegate(FileInfo x, FileInfo y)
                        {
                            return x.Name.CompareTo(y.Name);
                        });
                        foreach (string tr in trtdfindex)
                        {
                            Regex r = new Regex(("^" + tr.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                            foreach (FileInfo ci in l2)
                            {
                                if (r.IsMatch(ci.Name.ToLower()) && !listecsv.ContainsKey(ci.Name.ToLower()))
                                {
                                    listecsv.Add(ci.Name.ToLower(), "");
                                    Extracteur.Message(LoadPack.StringFormat("Copie du fichier : {0}", ci.ToString()));
                                    // Copies with overwrite, under the lowercased name.
                                    ci.CopyTo(dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ci.Name.ToLower(), true);
                                }
                            }
                        }
                    }

                    // Second source, using the same patterns and the same listecsv, so a name
                    // already taken from the first source is not fetched again. When ExportCde is
                    // off, NOMEN2 is not in the pattern list, so each CDEACQ, LIVPRE or LIVREE
                    // name found here pulls its matching NOMEN2 file instead.
                    if (_Configuration.URL2.Host != "")
                    {
                        _Configuration.URL2.Path = "/";

                        FtpClient FTPUtilisateurs = new FtpClient(ctx.Daemon.Config.Proxy);
                        FTPUtilisateurs.URL = _Configuration.URL2;
                        FTPUtilisateurs.Login(ctx.ProgressTraitment);
                        try
                        {
                            FtpClient.InfoFileFTP[] iff = FTPUtilisateurs.GetFileListAll(ctx.ProgressTraitment);
                            foreach (string tr in trtdfindex)
                            {
                                Regex r = new Regex(("^" + tr + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                                foreach (FtpClient.InfoFileFTP ci in iff)
                                {
                                    if (r.IsMatch(ci.Name) && !listecsv.ContainsKey(ci.Name))
                                    {
                                        if (ci.Date >= DateModif || !_Configuration.NonReTelechargement)
                                        {
                                            listecsv.Add(ci.Name, "");
                                            Extracteur.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", ci.Name));
                                            try
                                            {
                                                FTPUtilisateurs.Download(ctx.ProgressTraitment, ci.Name, dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ci.Name);
                                            }
                                            catch (Exception ex)
                                            {
                                                Extracteur.WriteException(ex);
                                            }
                                        }
                                        else
                                        {
                                            Extracteur.Message(LoadPack.StringFormat("Déjà Téléchargement précédemment de : {0}", ci.Name));
                                        }

                                        // Lowercase copy, used only to detect the three file kinds
                                        // and to build the NOMEN2 mask.
                                        string nn = ci.Name.ToLower();
                                        if (nn.IndexOf("cdeacq") >= 0 || nn.IndexOf("livpre") >= 0 || nn.IndexOf("livree") >= 0)
                                        {
                                            if (!_Configuration.ExportCde)
                                            {
                                                // Example: a lowercased name of the form
                                                // "livpre-AAAAA-BBBBBBBB..." becomes
                                                // "NOMEN2-AAAAA-BBBBBBBB..."; the first 21
                                                // characters are kept and "*.csv" is added, giving
                                                // "NOMEN2-AAAAA-BBBBBBBB*.csv". A name shorter than
                                                // 21 characters makes Substring throw, which ends
                                                // the import through the outer catch.
                                                string dd = nn.Replace("cdeacq", "NOMEN2").Replace("livpre", "NOMEN2").Replace("livree", "NOMEN2");
                                                dd = dd.Substring(0, 21) + "*.csv";

                                                string[] fc = new string[0];
                                                try
                                                {
                                                    // A failed listing leaves fc empty and counts as no
                                                    // match.
                                                    fc = FTPUtilisateurs.GetFileList(ctx.ProgressTraitment, dd);
                                                }
                                                catch
                                                {
                                                }

                                                if (fc.Length > 0)
                                                {
                                                    List<string> list2 = new List<string>();
                                                    list2.AddRange(fc);
                                                    // List<string>.Sort compares with the current
                                                    // culture. The last entry is taken, which for names
                                                    // of equal width that differ only in trailing digits
                                                    // is the highest.
                                                    list2.Sort();
                                                    dd = list2[list2.Count - 1];

                                                    // Checked against listecsv, so several order or
                                                    // delivery files that share one mask pull that
                                                    // NOMEN2 file only once.
                                                    if (!listecsv.ContainsKey(dd))
                                                    {
                                                        listecsv.Add(dd, "");
                                                        Extracteur.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", dd));
                                                        try
                                                        {
                                                            FTPUtilisateurs.Download(ctx.ProgressTraitment, dd, dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + dd);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Extracteur.WriteException(ex);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            FTPUtilisateurs.Close();
                        }
                    }
                    else
                    {
                        // Same as the first local branch, reading URL2.Path.
                        _Configuration.URL2.Path = _Configuration.URL2.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                        List<FileInfo> l2 = new List<FileInfo>();
                        l2.AddRange(new DirectoryInfo(_Configuration.URL2.Path).GetFiles());
                        l2.Sort(delegate(FileInfo x, FileInfo y)
                        {
                            return x.Name.CompareTo(y.Name);
                        });
                        foreach (string tr in trtdfindex)
                        {
                            Regex r = new Regex(("^" + tr.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                            foreach (FileInfo ci in l2)
                            {
                                // Unlike the FTP branch, the NOMEN2 lookup below runs for every
                                // matching name, including one already taken from the first
                                // source.
                                if (r.IsMatch(ci.Name.ToLower()))
                                {
                                    if (!listecsv.ContainsKey(ci.Name.ToLower()))
                                    {
                                        listecsv.Add(ci.Name.ToLower(), "");
                                        Extracteur.Message(LoadPack.StringFormat("Copie du fichier : {0}", ci.ToString()));
                                        ci.CopyTo(dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ci.Name.ToLower(), true);
                                    }

                                    string nn = ci.Name.ToLower();
                                    if (nn.IndexOf("cdeacq") >= 0 || nn.IndexOf("livpre") >= 0 || nn.IndexOf("livree") >= 0)
                                    {
                                        if (!_Configuration.ExportCde)
                                        {
                                            string dd = nn.Replace("cdeacq", "NOMEN2").Replace("livpre", "NOMEN2").Replace("livree", "NOMEN2");
                                            dd = dd.Substring(0, 21) + "*.csv";

                                            FileInfo[] fc = new FileInfo[0];
                                            try
                                            {
                                                // The mask is matched by DirectoryInfo.GetFiles
                                                // wildcard rules; any exception leaves fc empty.
                                                fc = new DirectoryInfo(_Configuration.URL2.Path).GetFiles(dd);
                                            }
                                            catch
                                            {
                                            }

                                            if (fc.Length > 0)
                                            {
                                                List<FileInfo> list2 = new List<FileInfo>();
                                                list2.AddRange(fc);
                                                list2.Sort(delegate(FileInfo x, FileInfo y)
                                                {
                                                    return x.Name.CompareTo(y.Name);
                                                });
                                                // The last file by String.CompareTo name order is
                                                // the one taken.
                                                FileInfo last = list2[list2.Count - 1];
                                                dd = last.Name;

                                                if (!listecsv.ContainsKey(dd))
                                                {
                                                    listecsv.Add(dd, "");
                                                    Extracteur.Message(LoadPack.StringFormat("Copie du fichier : {0}", last.ToString()));
                                                    // Stored under the lowercased name while the
                                                    // listecsv key keeps the listed case. The archive
                                                    // step lowercases each key to find the file in dir.
                                                    last.CopyTo(dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + dd.ToLower(), true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    list = new List<string>();
                    // Passes dir and listecsv to the library extractor; each name it puts in list
                    // is logged as extracted. This runs before dh is taken, so whatever it leaves
                    // in dir is imported as well.
                    fenroLix.Utilitaire.Extracteur.DecompressionLocal(dir, listecsv, list);

                    foreach (string ss in list)
                    {
                        Extracteur.Message(LoadPack.StringFormat("Extraction de {0}", ss));
                    }

                    // Snapshot of dir, sorted with String.CompareTo, so files of one type are
                    // imported in name order. Subfolders appear in it too, and each loop below
                    // skips them by their Directory attribute.
                    dh = new List<FileSystemInfo>(d.GetFileSystemInfos());
                    dh.Sort(delegate(FileSystemInfo x, FileSystemInfo y)
                    {
                        return x.Name.CompareTo(y.Name);
                    });

                    // Maps each import type to its file-name pattern. Patterns are lowercased as
                    // written and tested against lowercased names, and their '.' matches any
                    // character.
                    dicregex = new Dictionary<TImp, Regex>();
                    dicregex.Add(TImp.Cat1, new Regex("^Theme.csv$".ToLower()));
                    dicregex.Add(TImp.Cat2, new Regex("^Collections.csv$".ToLower()));
                    dicregex.Add(TImp.Cat3, new Regex("^Matiere.csv$".ToLower()));
                    // Niv1, Niv3, Niv4 and Cat3 all use Matiere.csv, so that single file is read
                    // by four importers.
                    dicregex.Add(TImp.Niv1, new Regex("^Matiere.csv$".ToLower()));
                    dicregex.Add(TImp.Niv3, new Regex("^Matiere.csv$".ToLower()));
                    dicregex.Add(TImp.Niv4, new Regex("^Matiere.csv$".ToLower()));
                    dicregex.Add(TImp.Taille, new Regex("^EchelleTaille.csv$".ToLower()));
                    dicregex.Add(TImp.Colis, new Regex("^ColisStandard.csv$".ToLower()));
                    dicregex.Add(TImp.Disponibilite, new Regex("^DISPR2-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.Commande, new Regex("^CDEACQ-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.RecCde, new Regex("^CDEANN-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.Reception, new Regex("^LIVPRE-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.RetourFournisseur, new Regex("^LIVREE-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.ChangementPrix, new Regex("^CHGPRI-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.Solde, new Regex("^INFOPR-(.*).csv$".ToLower()));
                    dicregex.Add(TImp.Modele, new Regex("^NOMEN2-(.*).csv$".ToLower()));
                    // The lowest no_marque linked to the first parameter set's supplier; it is
                    // passed as tarifdef to importers of both parameter sets.
                    string tarifdef = Convert.ToString(ctx.SQLReader(String.Format("SELECT no_marque FROM lienfourmarque LEFT JOIN Param_Referencier USING(no_fournisseur) WHERE no_Param_Referencier = {0} ORDER BY no_marque LIMIT 1", _Configuration.No_Param_Referencier1)));


                    // Keyed by the reference read from order, reception and price files. The three
                    // passes below must run in order: collect keys, read NOMEN2, then append
                    // values.
                    Dictionary<string, ImportationM> dicref = new Dictionary<string, ImportationM>();

                    //RECUPERATION DES PHOTO ET PRIX
                    if (!_Configuration.ExportCde)
                    {
                        // Pass 1 records each key once, however many files or lines carry it.
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                int idcol = -1;
                                // Key column: field 6 in CDEACQ files, field 3 in LIVPRE and
                                // CHGPRI files, counted from 0. Example: the CHGPRI line
                                // "00;x;y;K1" gives key "K1".
                                if (dicregex[TImp.Commande].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 6;
                                }
                                else if (dicregex[TImp.Reception].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 3;
                                }
                                else if (dicregex[TImp.ChangementPrix].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 3;
                                }
                                if (idcol >= 0)
                                {
                                    StreamReader sr = new StreamReader(ffs.FullName);
                                    try
                                    {
                                        while (!sr.EndOfStream)
                                        {
                                            string[] ss = sr.ReadLine().Split(';');
                                            // Lines with too few fields to hold the key column are
                                            // skipped.
                                            if (ss.Length > idcol)
                                            {
                                                string v = ss[idcol];
                                                if (!dicref.ContainsKey(v))
                                                {
                                                    ImportationM im = new ImportationM();
                                                    dicref.Add(v, im);
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        sr.Close();
                                    }
                                }
                            }
                        }
                        // Pass 2 reduces each NOMEN2 file to the lines whose field 2 is a known
                        // key. Lines with other keys are dropped, so the model import sees only
                        // keys present in this run's order, reception or price files.
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Modele].IsMatch(ffs.Name.ToLower()))
                            {
                                int idcol = 2;
                                // Written to a .tmp sibling that then replaces the original and is
                                // deleted. dh was taken earlier, so the .tmp file never reaches an
                                // importer.
                                StreamWriter tmp = new StreamWriter(ffs.FullName + ".tmp", false);
                                try
                                {
                                    StreamReader sr = new StreamReader(ffs.FullName);
                                    try
                                    {
                                        while (!sr.EndOfStream)
                                        {
                                            var str = sr.ReadLine();
                                            string[] ss = str.Split(';');

                                            if (ss.Length > idcol)
                                            {
                                                string v = ss[idcol];
                                                if (_Configuration.ExportCde && !dicref.ContainsKey(v))
                                                {
                                                    ImportationM im = new ImportationM();
                                                    dicref.Add(v, im);
                                                }
                                                if (dicref.ContainsKey(v))
                                                {
                                                    tmp.WriteLine(str);
                                                    // Only "00" lines supply values. They read fields
                                                    // 21, 22 and 32, so such a line needs at least 33
                                                    // fields. A later "00" line for the same key
                                                    // overwrites earlier values.
                                                    if (ss[0] == "00")
                                                    {
                                                        dicref[v].pa = ss[21];
                                                        dicref[v].pv = ss[22];
                                                        dicref[v].photo = ss[32];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        sr.Close();
                                    }
                                }
                                finally
                                {
                                    tmp.Close();
                                }
                                File.Copy(ffs.FullName + ".tmp", ffs.FullName, true);
                                File.Delete(ffs.FullName + ".tmp");
                            }
                        }

                        //AJAOUT DES PHOTO ET PRIX
                        foreach (var ffs in dh)
                        {
                            // Pass 3 rewrites each order, reception and price file, using the same
                            // key columns as pass 1.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                int idcol = -1;
                                if (dicregex[TImp.Commande].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 6;
                                }
                                else if (dicregex[TImp.Reception].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 3;
                                }
                                else if (dicregex[TImp.ChangementPrix].IsMatch(ffs.Name.ToLower()))
                                {
                                    idcol = 3;
                                }
                                if (idcol >= 0)
                                {
                                    StreamWriter tmp = new StreamWriter(ffs.FullName + ".tmp", false);
                                    try
                                    {
                                        StreamReader sr = new StreamReader(ffs.FullName);
                                        try
                                        {
                                            while (!sr.EndOfStream)
                                            {
                                                var str = sr.ReadLine();
                                                string[] ss = str.Split(';');
                                                if (ss.Length > idcol)
                                                {
                                                    string v = ss[idcol];
                                                    // Pass 1 added every key from these same files, so
                                                    // this test keeps exactly the "00" lines long enough
                                                    // to hold the key and drops all others.
                                                    if (dicref.ContainsKey(v) && ss[0] == "00")
                                                    {
                                                        // Example: "00;x;y;K1", where K1 has pa "12.50" and
                                                        // pv "29.90", becomes "00;x;y;K1;12.50;29.90". With
                                                        // no NOMEN2 "00" line for K1 it becomes
                                                        // "00;x;y;K1;0;0".
                                                        tmp.WriteLine(str + ";" + dicref[v].pa + ";" + dicref[v].pv);
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            sr.Close();
                                        }
                                    }
                                    finally
                                    {
                                        tmp.Close();
                                    }
                                    File.Copy(ffs.FullName + ".tmp", ffs.FullName, true);
                                    File.Delete(ffs.FullName + ".tmp");
                                }
                            }
                        }
                    }

                    //TELECHARGEMENT PHOTO

                    if (_Configuration.URL.Host != "" && !_Configuration.ExportCde)
                    {
                        // Photos are fetched only from the first source, only when it is FTP and
                        // only when ExportCde is off. The shared URL object now points at
                        // /PHOTOS/.
                        _Configuration.URL.Path = "/PHOTOS/";
                        FtpClient FTPUtilisateurs = new FtpClient(ctx.Daemon.Config.Proxy);
                        FTPUtilisateurs.URL = _Configuration.URL;
                        FTPUtilisateurs.Login(ctx.ProgressTraitment);

                        try
                        {
                            // Per-licence photo folder kept across runs, so a photo already on
                            // disk is not downloaded again.
                            string repph = ctx.Daemon.Config.ZonePath + "Photo-" + ctx.Daemon.Licence.Name;
                            Directory.CreateDirectory(repph);
                            foreach (var kv in dicref)
                            {
                                string cheminPhoto = repph.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + kv.Value.photo;
                                // Skips any photo name that would resolve outside repph, such as
                                // one containing "..\".
                                if (!EstDansDossier(repph, cheminPhoto))
                                {
                                    continue;
                                }
                                if (!File.Exists(cheminPhoto))
                                {
                                    try
                                    {
                                        string[] fg = new string[0];
                                        try
                                        {
                                            // Checks that the photo exists on the server by
                                            // listing with ".jpg" replaced by "*": "A12.jpg" gives
                                            // "A12*". A listing failure counts as no match. Only
                                            // the exact name is then downloaded.
                                            fg = FTPUtilisateurs.GetFileList(ctx.ProgressTraitment, kv.Value.photo.Replace(".jpg", "*"));
                                        }
                                        catch
                                        {

                                        }
                                        if (fg.Length > 0)
                                        {
                                            Extracteur.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", kv.Value.photo));
                                            try
                                            {
                                                FTPUtilisateurs.Download(ctx.ProgressTraitment, kv.Value.photo, cheminPhoto);
                                            }
                                            catch (Exception ex)
                                            {
                                                Extracteur.WriteException(ex);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Extracteur.WriteException(ex);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            FTPUtilisateurs.Close();
                        }
                    }
                    //TRAITEMENT DE L'ARCHIVAGE

                    if (listecsv.Count > 0)
                    {
                        // The archive holds every name taken this run; no archive is made when
                        // nothing was taken.
                        string dd = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "ArchJaldadex-" + ctx.Daemon.Licence.Name;
                        if (!Directory.Exists(dd))
                        {
                            Directory.CreateDirectory(dd);
                            Extracteur.Message(LoadPack.StringFormat("Création du dossier {0}", dd));
                        }
                        // "{0:s}" gives the sortable date-time form. Its colons become dots
                        // because Windows file names cannot contain colons, and the counter
                        // follows to keep names distinct.
                        var fichierNom = dd.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + LoadPack.StringFormat("Archive-{0:s}-{1}.zip", DateTime.Now, CptArchive++).Replace(':', '.');

                        Extracteur.Message(LoadPack.StringFormat("Création de l'archive : {0}", fichierNom));

                        using (FileStream os = new FileStream(fichierNom, FileMode.OpenOrCreate))
                        using (ZipSecurizedArchive os2 = new ZipSecurizedArchive(os))
                        {
                            os2.Password = null;
                            try
                            {
                                foreach (var ff in listecsv.Keys)
                                {
                                    // Names whose download failed are in listecsv but have no file
                                    // in dir, so the existence test leaves them out. Each entry is
                                    // stored under its listecsv key.
                                    if (File.Exists(dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ff.ToLower()))
                                        os2.AddFile(dir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ff.ToLower(), ff);
                                }
                            }
                            finally
                            {
                                os2.Close();
                            }
                        }
                    }

                    // IMPORTATIONS

                    //IMPORT CATEGORIE1
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Cat1][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        // A type is imported only when the first extractor's Statu option for it
                        // equals TSeparateur.Visibilite. Sizes, packages, models and the three
                        // order imports below run without this check.
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Cat1].IsMatch(ffs.Name.ToLower()))
                            {
                                new ICategorie1(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    //IMPORT CATEGORIE2
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Cat2][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Cat2].IsMatch(ffs.Name.ToLower()))
                            {
                                new ICategorie2(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }



                    //IMPORT CATEGORIE3
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Cat3][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Cat3].IsMatch(ffs.Name.ToLower()))
                            {
                                new ICategorie3(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    //IMPORT TAILLE
                    foreach (var ffs in dh)
                    {
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Taille].IsMatch(ffs.Name.ToLower()))
                        {
                            // EchelleTaille is imported twice, once per parameter set, each with
                            // its own extractor.
                            new ITaille(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            new ITaille(Extracteur2, ctx.UserParams, Extracteur2.OptionImp, _Configuration.No_Param_Referencier2).Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    //IMPORT NIVEAU 1
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Niv1][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            // Each of the three level imports reads Matiere.csv again, each with
                            // its own option check.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Niv1].IsMatch(ffs.Name.ToLower()))
                            {
                                new INiveau1(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }
                    //IMPORT NIVEAU 3
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Niv3][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Niv3].IsMatch(ffs.Name.ToLower()))
                            {
                                new INiveau3(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }
                    //IMPORT NIVEAU 4
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Niv4][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Niv4].IsMatch(ffs.Name.ToLower()))
                            {
                                new INiveau4(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }
                    //IMPORT COLIS
                    foreach (var ffs in dh)
                    {
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Colis].IsMatch(ffs.Name.ToLower()))
                        {
                            new IColis(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1).Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    // IMPORT LIEN
                    foreach (var ffs in dh)
                    {
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Modele].IsMatch(ffs.Name.ToLower()))
                        {
                            // Reads the NOMEN2 files, which pass 2 has already cut down when
                            // ExportCde is off.
                            new IModele(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut, tarifdef, "16384", _Configuration.ListMagasin, true, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }
                    //IMPORT COMMANDE

                    foreach (var ffs in dh)
                    {
                        // CDEANN files, the RecCde pattern, go to ICommande with the first
                        // extractor and parameter set.
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.RecCde].IsMatch(ffs.Name.ToLower()))
                        {
                            new ICommande(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut,
                                tarifdef, "16384", DateTime.Now, 1, DateTime.Now, TypeCde.BonCom, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    //IMPORT COMMANDE
                    foreach (var ffs in dh)
                    {
                        // CDEACQ files go to ICommande with the second extractor and parameter
                        // set.
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Commande].IsMatch(ffs.Name.ToLower()))
                        {
                            new ICommande(Extracteur2, ctx.UserParams, Extracteur2.OptionImp, _Configuration.No_Param_Referencier2, ctx.UserParams.LocalComportement.CollectionDefaut,
                                tarifdef, "16384", DateTime.Now, 1, DateTime.Now, TypeCde.BonCom, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    //IMPORT RECCDE
                    foreach (var ffs in dh)
                    {
                        // LIVREE files, the RetourFournisseur pattern, go to IRecCde with the
                        // first parameter set.
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.RetourFournisseur].IsMatch(ffs.Name.ToLower()))
                        {
                            new IRecCde(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut,
                                tarifdef, "16384", DateTime.Now, 1, 0, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    //IMPORT RECEPTION
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Reception][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Reception].IsMatch(ffs.Name.ToLower()))
                            {
                                new IReception(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut,
                                    tarifdef, "16384", DateTime.Now, 1, 0, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }
                    // With the Statu option off, this pass imports the LIVPRE files instead, so each is
                    // imported once either way.
                    else foreach (var ffs in dh)
                    {
                        if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Reception].IsMatch(ffs.Name.ToLower()))
                        {
                            new IReception(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut,
                                tarifdef, "16384", DateTime.Now, 1, 0, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                        }
                    }

                    //ARCHIVAGE DES FACTURES


                    string dd2 = ctx.Daemon.Config.ZonePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "FacJaldadex-" + ctx.Daemon.Licence.Name;
                    // The invoice folder persists across runs; CreateDirectory does nothing if it
                    // already exists.
                    Directory.CreateDirectory(dd2);
                    // The invoice files are copied unchanged. A file fetched again on a later run
                    // replaces the copy of the same name already in the invoice folder.
                    foreach (var ffs in dh)
                    {
                        // Matches "livfac" anywhere in the lowercased name. LIVFAC files are only
                        // copied here and are not passed to any importer.
                        if (ffs.Name.ToLower().IndexOf("livfac") >= 0)
                        {
                            File.Copy(ffs.FullName, dd2 + Path.DirectorySeparatorChar + ffs.Name, true);
                        }
                    }

                    //IMPORT PRIX
                    if ((TSeparateur)Extracteur.OptionImp[TImp.ChangementPrix][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            // CHGPRI files, already carrying the appended pa and pv columns, are
                            // priced for the first parameter set.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.ChangementPrix].IsMatch(ffs.Name.ToLower()))
                            {
                                new IPrix(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, ctx.UserParams.LocalComportement.CollectionDefaut,
                                    tarifdef, _Configuration.ListMagasin, DateTime.Now, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    //IMPORT PRIX
                    if ((TSeparateur)Extracteur2.OptionImp[TImp.ChangementPrix][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            // The second parameter set's price pass reads NOMEN2 files rather than
                            // CHGPRI, and its check uses the second extractor's option.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Modele].IsMatch(ffs.Name.ToLower()))
                            {
                                new IPrix(Extracteur2, ctx.UserParams, Extracteur2.OptionImp, _Configuration.No_Param_Referencier2, ctx.UserParams.LocalComportement.CollectionDefaut,
                                    tarifdef, _Configuration.ListMagasin, DateTime.Now, false, "16384").Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    //IMPORT DISPO
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Disponibilite][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            // Availability files are imported for the first parameter set only.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Disponibilite].IsMatch(ffs.Name.ToLower()))
                            {
                                new IDispo(Extracteur, ctx.UserParams, Extracteur.OptionImp, _Configuration.No_Param_Referencier1, tarifdef).Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    //IMPORT SOLDE
                    if ((TSeparateur)Extracteur.OptionImp[TImp.Solde][OptionImportion.Statu].Donnee == TSeparateur.Visibilite)
                    {
                        foreach (var ffs in dh)
                        {
                            // INFOPR files, the Solde pattern, go to ISolde for the first
                            // parameter set only.
                            if ((ffs.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dicregex[TImp.Solde].IsMatch(ffs.Name.ToLower()))
                            {
                                new ISolde(Extracteur, ctx.UserParams, Extracteur.OptionImp,
                                    _Configuration.No_Param_Referencier1, tarifdef, _Configuration.ListMagasin,
                                    DateTime.Now, DateTime.Now,
                                    false, "16384", false, true, false, "").Importer(ffs.FullName, ctx.ProgressTraitment);
                            }
                        }
                    }

                    // Reached only when nothing above threw; otherwise the working folder stays
                    // until the next run clears it at the start.
                    IOPlus.DeleteDossier(d);
                }
                catch (Exception ex)
                {
                    // Any exception from fetching through importing lands here. It is logged and
                    // the remaining steps of this run are skipped.
                    Extracteur.WriteException(ex);
                }


                // Warnings mark the run as failed too; this is the only place the import sets
                // IsError to true.
                if (ctx.Logs.HasErrors || ctx.Logs.HasWarning)
                {
                    OutArgs.IsError = true;
                }

                ctx.Logs.Info(LoadPack.StringFormat("Fin du traitement"));

                // Appended with +=, so a message already set earlier in the run stays ahead of the
                // log link.
                OutArgs.Message += TemplateObjet.API.SUlogInfo.GetLien(ctx.Logs);
            }
        }

        /// <summary>
        /// Export step. Each block runs one query, writes rows to a new temp file each time the
        /// store (and, for some kinds, the date) changes, and records the temp path and export name
        /// in matching lists. Missing codes are reported once each and the row is skipped. Any
        /// exception rolls back the transaction and is rethrown to Run.
        /// </summary>
        void Exportation(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            string oldmagasin;
            DateTime datemax;
            StreamWriter flux;
            List<string> listeFile;
            DateTime t_lastmodif;
            // herr keeps each reported store code, model and size pair, or collection label, so
            // each problem appears once in serreur. serreur becomes the task's message at the end.
            StringBuilder serreur = new StringBuilder();
            HashSet<string> herr = new HashSet<string>();
            // Parallel to listeFile: the temp path at index i is moved under the export name at
            // index i.
            List<string> listeTmpFilename = new List<string>();



            // Committed in the finally only when no exception occurred; the catch rolls back and
            // clears ctx so the finally skips the commit.
            ctx.Transaction(true);
            try
            {
                listeFile = new List<string>();

                // Emptied on each run, so only this run's exports are re-listed and sent.
                string dir = ctx.Daemon.Config.TmpExePath + "JaldadexExp";
                DirectoryInfo d = null;
                if (Directory.Exists(dir))
                {
                    d = new DirectoryInfo(dir);
                    d.Delete(true);
                    d.Create();
                }
                else
                {
                    d = Directory.CreateDirectory(dir);
                }

                oldmagasin = "";
                datemax = DateTime.MinValue;
                flux = null;
                t_lastmodif = DateTime.MinValue;

                StringBuilder r = new StringBuilder();
                // Order export, CDEORD, written only when ExportCde is set.
                if (_Configuration.ExportCde)
                {
                    r.Append("SELECT ");
                    r.Append(" e.no_entcde, e.date_ent, rm.code_magasin, rc.code_collection, mo.code_modele, substr(rt.code_taille, 5, 3) , l.date_liv, d.qt_cde - d.qt_liv - d.qt_ann, a.no_magasin, ma.code_magasin, col.libelle, lt.libelle ");
                    r.Append("FROM detcde AS d ");
                    r.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
                    r.Append("LEFT JOIN entcde AS e ON(l.no_entcde = e.no_entcde) ");
                    r.Append("LEFT JOIN collection AS col ON(col.no_collection = e.no_collection) ");
                    r.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    r.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    r.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    r.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    r.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");

                    r.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = e.no_fournisseur) ");
                    r.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                    r.Append("LEFT JOIN ref_collection as rc ON (rc.no_collection = e.no_collection AND rc.no_param_referencier = pr.no_param_referencier) ");
                    r.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");

                    // Filters: first parameter set, listed stores, remaining quantity (ordered
                    // minus delivered minus cancelled) above 0, maj = 2, low two bits of flag_type
                    // equal to 0 or 1, order date within 90 days, empty entcde tag, and no
                    // quarantined mapping. Because the quarantine tests use LEFT JOINed columns,
                    // rows with no mapping row at all are excluded by the query; the blank-code
                    // checks below catch mapping rows with an empty code.
                    r.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({2}) AND (d.qt_cde - d.qt_liv - d.qt_ann) > 0 AND maj = 2 AND ((flag_type & 3) = 0 OR (flag_type & 3) = 1) and (e.date_ent + interval '{1} day' >= now() and e.tag = '') AND rm.quarantaine = 0 AND rc.quarantaine = 0 AND rt.quarantaine = 0 ", _Configuration.No_Param_Referencier1, 90, StringSQL.GenerationIN(_Configuration.ListMagasin));
                    r.Append("ORDER BY rm.code_magasin, e.no_entcde, l.no_ligcde, d.no_detcde ");
                    long oldentcde = 0;
                    string tag = "";






                    // Tag update instructions grouped by the article's store number, so each store
                    // receives only its own updates.
                    Dictionary<string, RepGestionBase.Replication.Instructions> dicins = new Dictionary<string, RepGestionBase.Replication.Instructions>();

                    try
                    {
                        ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                        {
                            // Column 2 is the store's mapped code. A blank code is reported once
                            // per store code from column 9, and the row is skipped.
                            string v = data.DataReader.GetString(2);
                            if (v == "" || v == null)
                            {
                                if (!herr.Contains(data.DataReader.GetString(9)))
                                {
                                    serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(9));
                                    herr.Add(data.DataReader.GetString(9));
                                }
                                return;
                            }
                            string taille = data.DataReader.GetString(5);
                            if (taille == "" || taille == null)
                            {
                                string key = string.Format("{0}-{1}", data.DataReader.GetString(4), data.DataReader.GetString(11));
                                if (!herr.Contains(key))
                                {
                                    serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", data.DataReader.GetString(4), data.DataReader.GetString(11));
                                    herr.Add(key);
                                }
                                return;
                            }
                            // Column 3 is the mapped collection code. A blank code is reported
                            // once per collection label and the row is skipped.
                            string modele = data.DataReader.GetString(3);
                            if (modele == "" || modele == null)
                            {
                                if (!herr.Contains(data.DataReader.GetString(10)))
                                {
                                    serreur.AppendFormat("Code de saison Jaldadex inconnue pour la collection{0}\n", data.DataReader.GetString(10));
                                    herr.Add(data.DataReader.GetString(10));
                                }
                                return;
                            }
                            long i = data.DataReader.GetInt64(0);


                            // Rows come ordered by store, order, line and detail, so one order's
                            // rows arrive together; a new order number resets the tag.
                            if (i != oldentcde)
                            {
                                tag = "";
                                oldentcde = i;
                            }
                            // Store codes arrive in order, so each store gets a single file; the
                            // previous file is closed before the next one opens.
                            if (oldmagasin != v)
                            {
                                if (flux != null)
                                {
                                    flux.Close();
                                }

                                string f = ((NetworkLayer.Comm.VNWDaemon)ctx.Daemon).GetNewTmpFilename();
                                listeTmpFilename.Add(f);
                                // Example: store code "12" gives "CDEORD-00012-" followed by the
                                // current year, month, day, hour and minute, then ".csv". A
                                // non-numeric store code makes Convert.ToInt32 throw, which rolls
                                // back the whole export.
                                string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "CDEORD", Convert.ToInt32(v.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                                listeFile.Add(fichier);
                                oldmagasin = v;
                                flux = new StreamWriter(f, false, Encoding.ASCII);
                                ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation commande Jaldadex dans le fichier : {0}", fichier));
                            }

                            DateTime d1 = data.DataReader.GetDateTime(1);
                            DateTime date_liv = data.DataReader.GetDateTime(6);

                            // The tag is built once per order, and one entcde update per order is
                            // queued under the article's store number (column 8).
                            if (tag == "")
                            {
                                tag = RetourHex(i);
                                string mag = data.DataReader.GetString(8);
                                if(!dicins.ContainsKey(mag))
                                {
                                    dicins.Add(mag, new RepGestionBase.Replication.Instructions());
                                }
                                // entcde stores the lowercase tag, while the CDEORD line carries
                                // the uppercase form that RetourHex returns. An order tagged this
                                // way fails the empty-tag filter on later runs.
                                dicins[mag].Add(new InsUpdateMagic("entcde", new Field[] { new Field("tag", tag.ToLower()) }, i.ToString()));
                            }

                           

                            StringBuilder str1 = new StringBuilder();
                            str1.Append("00");
                            str1.Append(";");
                            str1.Append(tag.PadRight(10));
                            str1.Append(";");
                            // "{2:00}" does not shorten a four-digit year, so the date comes out
                            // as two-digit day, two-digit month and full year, separated by '/'.
                            str1.AppendFormat("{0:00}/{1:00}/{2:00}", d1.Day, d1.Month, d1.Year);
                            str1.Append(";");
                            str1.AppendFormat("{0:00000}", Convert.ToInt32(v.Trim()));
                            str1.Append(";");
                            str1.Append(modele.Trim().ToUpper());
                            str1.Append(";");
                            str1.Append(data.DataReader.GetString(4).Trim());
                            str1.Append(";");
                            str1.Append(taille.Trim());
                            str1.Append(";");
                            str1.AppendFormat("{0:00}/{1:00}/{2:00}", date_liv.Day, date_liv.Month, date_liv.Year);
                            str1.Append(";");
                            // Quantity padded to at least three digits: 7 gives "007", while 1234
                            // keeps all four digits.
                            str1.AppendFormat("{0:000}", data.DataReader.GetInt32(7));
                            flux.WriteLine(str1.ToString());
                        });

                        // Instructions are sent per store, addressed only to that store key, with
                        // high priority as EDI jobs.
                        foreach(var ins in dicins)
                        {
                            RepGestionBase.Replication.Instructions ii = new RepGestionBase.Replication.Instructions();
                            foreach (RepGestionBase.Replication.Instruction aa in ins.Value)
                            {
                                ii.Add(aa);
                                // A batch is sent as soon as it exceeds 40 instructions, so
                                // batches hold 41. Example: 100 instructions go out as 41, 41 and
                                // 18.
                                if (ii.Count > 40)
                                {
                                    ctx.SendToReplicateur(ii, RepPriorities.High, JobTypes.EDI, new string[] { ins.Key }, false, false);
                                    ii.Clear();
                                }
                            }
                            if (ii.Count > 0)
                            {
                                ctx.SendToReplicateur(ii, RepPriorities.High, JobTypes.EDI, new string[] { ins.Key }, false, false);
                                ii.Clear();
                            }
                        }

     
                    }
                    finally
                    {
                        if (flux != null)
                        {
                            flux.Close();
                        }
                    }
                }

                DateTime dtf = DateTime.Now;
                oldmagasin = "";

                // Ticket totals are exported only when the local hour is 21 or later, or 8 or
                // earlier, that is from 21:00 to 08:59.
                if (dtf.Hour >= 21 || dtf.Hour <= 8)
                {
                    r = new StringBuilder();
                    // Closed sales changed since the watermark, excluding cancelled lines and
                    // lines that cancel others, summed per date, hour, store and type letter. The
                    // letter comes from the smallest type-1 code of the article: a leading '3'
                    // gives 'c', a leading '4' gives 't', and anything else or no code gives 'm'.
                    // t_lastmodif is in the grouping, so sales changed at different times stay on
                    // separate rows. The fixed early date stands in while no watermark is stored.
                    r.AppendFormat(
    @"SELECT e.date_vte, EXTRACT (hour FROM d.heure), rm.code_magasin, SUM(d.qt_vte) , SUM(d.pvtttc), CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '3' THEN 'c' ELSE CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '4' THEN 't' ELSE 'm' END END, e.t_lastmodif, ma.code_magasin, count(distinct no_ligvte)
                    FROM detvte as d
                    LEFT JOIN (SELECT 0 as no_article, 'm' as tt UNION
                               SELECT a1.no_article, MIN(co1.code)  as tt
                                FROM code AS co1 
                                LEFT JOIN critcode AS cc1 USING(no_code) 
                                LEFT JOIN article AS a1  ON(a1.no_critmod = cc1.no_critmod AND a1.no_libtaille = cc1.no_libtaille)
                                LEFT JOIN detvte As d1 USING(no_article)
                                LEFT JOIN ligvte USING(no_ligvte)
                                LEFT JOIN entvte as e1 USING(no_entvte) 
                                LEFT JOIN critmod as cm1 ON(cm1.no_critmod = cc1.no_critmod)
                                LEFT JOIN modele as mo1 USING(no_modele)
                                LEFT JOIN lienfourmarque as lfm1 USING(no_marque)
                                LEFT JOIN param_referencier as pr1 USING(no_fournisseur)
                                WHERE co1.type = 1 and e1.no_magasin IN({0}) AND e1.t_lastmodif >= '{1}' and pr1.no_param_referencier = {2} and e1.cloture
				                GROUP BY a1.no_article) as typev 				
                                ON(typev.no_article = COALESCE(d.no_article, 0))
                    LEFT JOIN ligvte USING(no_ligvte)
                    LEFT JOIN entvte as e USING(no_entvte) 
                    LEFT JOIN magasin as ma USING(no_magasin) 
                    LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = {2})
                    WHERE e.no_magasin IN({0}) AND e.t_lastmodif >= '{1}' and e.cloture and ligvte.annulation = false and ligvte.no_ligvteann is null
                    GROUP BY e.date_vte, rm.code_magasin, e.t_lastmodif, ma.code_magasin, EXTRACT (hour FROM d.heure), CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '3' THEN 'c' ELSE CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '4' THEN 't' ELSE 'm' END END
                    ORDER BY rm.code_magasin, e.date_vte, EXTRACT (hour FROM d.heure), CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '3' THEN 'c' ELSE CASE WHEN SUBSTRING(COALESCE(tt, 'm'), 1, 1) = '4' THEN 't' ELSE 'm' END END
                    ", StringSQL.GenerationIN(_Configuration.ListMagasin), ctx.UserParams.GetString("datevteeram") == "" ? StringSQL.FormatSQLDateTime(new DateTime(1990, 1, 1, 1, 1, 1)) : ctx.UserParams.GetString("datevteeram"), _Configuration.No_Param_Referencier1);

                    try
                    {
                        ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                        {
                            string v = data.DataReader.GetString(2);
                            if (v == "" || v == null)
                            {
                                if (!herr.Contains(data.DataReader.GetString(7)))
                                {
                                    serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(7));
                                    herr.Add(data.DataReader.GetString(7));
                                }
                                return;
                            }
                            DateTime date = data.DataReader.GetDateTime(0);
                            // Tracks the newest change time across the TICKET, TRAFIC and VENSUI
                            // rows read, including rows later skipped by the cut-off but not rows
                            // with a blank store code. It becomes the next watermark.
                            if (t_lastmodif < data.DataReader.GetDateTime(6))
                                t_lastmodif = data.DataReader.GetDateTime(6);

                            if (oldmagasin != v)
                            {
                                // The cut-off is tested only when a new file would open. Within a
                                // store, rows come in date order, so rows before the cut-off are
                                // skipped until one at or after it opens the file; every later row
                                // of that store is then written.
                                if (date < new DateTime(2017, 12, 1))
                                {
                                    return;
                                }

                                if (flux != null)
                                {
                                    flux.Close();
                                }
                                string f = ctx.GetTempFilename();
                                listeTmpFilename.Add(f);
                                // The file carries today's date with a fixed 22:00 time, whatever
                                // the actual run time.
                                string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "TICKET", Convert.ToInt32(v.Trim()), dtf.Year, dtf.Month, dtf.Day, 22, 0);
                                listeFile.Add(fichier);
                                oldmagasin = v;
                                datemax = date;
                                flux = new StreamWriter(f, false, Encoding.ASCII);
                                ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation TICKET Jaldadex dans le fichier : {0}", fichier));
                            }
                            StringBuilder str1 = new StringBuilder();
                            str1.AppendFormat("{0:00}/{1:00}/{2:00}", date.Day, date.Month, date.Year);//day/month/year
                            str1.Append(";");
                            str1.AppendFormat("{0:00}", data.DataReader.GetInt32(1));
                            str1.Append(";");
                            str1.Append(v.Trim());
                            str1.Append(";");
                            // Quantity sign format: positive values get '+' and 7 digits, negative
                            // values '-' and 6 digits, zero "+00000". Example: 3 gives "+0000003"
                            // and -2 gives "-000002".
                            str1.AppendFormat("{0:+0000000;-000000;+00000}", data.DataReader.GetInt32(3));
                            str1.Append(";");

                            // Count of distinct sale lines in the group: 5 gives "+0005".
                            str1.AppendFormat("{0:+0000;-0000;+0000}", data.DataReader.GetInt32(8));
                            str1.Append(";");

                            // Amount in hundredths: 12.34 becomes 1234 and is written as
                            // "+00000001234".
                            str1.AppendFormat("{0:+00000000000;-00000000000;+00000000000}", data.DataReader.GetDecimal(4) * 100);
                            str1.Append(";");
                            str1.AppendFormat("{0}", data.DataReader.GetString(5));
                            flux.WriteLine(str1.ToString());
                        });
                    }
                    finally
                    {
                        if (flux != null)
                        {
                            flux.Close();
                        }
                    }
                }

                // Reset before the footfall block, so its first row always opens a new file.
                oldmagasin = "";
                datemax = DateTime.MinValue;
                flux = null;
                r = new StringBuilder();
                // The sums count sens 0 in both columns.
                r.AppendFormat(@"SELECT rm.code_magasin, cp.date, cp.heure, cp.idmachine,  cp.idcapteur, max(cp.t_lastmodif), ma.code_magasin, SUM(CASE WHEN sens  <= 1 THEN passage ELSE 0 END), SUM(CASE WHEN sens = 2 OR sens = 0 THEN passage ELSE 0 END)  
                    FROM compterpassage as cp 
                    LEFT JOIN magasin as ma USING(no_magasin)                  
                    LEFT JOIN ref_magasin as rm ON (rm.no_magasin = cp.no_magasin AND rm.no_param_referencier = {2})
                    WHERE cp.no_magasin IN({0}) AND cp.t_lastmodif >= '{1}' 
                    GROUP BY rm.code_magasin, cp.date, cp.heure, cp.idmachine,  cp.idcapteur, ma.code_magasin
                    ORDER BY rm.code_magasin, cp.date, cp.heure, cp.idmachine,  cp.idcapteur                    
                    ", StringSQL.GenerationIN(_Configuration.ListMagasin), ctx.UserParams.GetString("datevteeram") == "" ? StringSQL.FormatSQLDateTime(new DateTime(1990, 1, 1, 1, 1, 1)) : ctx.UserParams.GetString("datevteeram"), _Configuration.No_Param_Referencier1);

                try
                {
                    ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                    {
                        string v = data.DataReader.GetString(0);
                        if (v == "" || v == null)
                        {
                            if (!herr.Contains(data.DataReader.GetString(6)))
                            {
                                serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(6));
                                herr.Add(data.DataReader.GetString(6));
                            }
                            return;
                        }
                        DateTime datemin = data.DataReader.GetDateTime(1);
                        DateTime heure = data.DataReader.GetDateTime(2);
                        if (t_lastmodif < data.DataReader.GetDateTime(5))
                            t_lastmodif = data.DataReader.GetDateTime(5);

                        // A new file opens whenever the store or the date changes. Rows are
                        // ordered by store and then date, so each store and date pair gets one
                        // file.
                        if (oldmagasin != v || datemax != datemin)
                        {
                            if (flux != null)
                            {
                                flux.Close();
                            }
                            string ff = ctx.GetTempFilename();
                            listeTmpFilename.Add(ff);
                            // The name uses the date column's own year, month, day, hour and
                            // minute, not the current time.
                            string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "TRAFIC", Convert.ToInt32(v.Trim()), datemin.Year, datemin.Month, datemin.Day, datemin.Hour, datemin.Minute);
                            listeFile.Add(fichier);
                            oldmagasin = v;
                            datemax = datemin;
                            flux = new StreamWriter(ff, false, Encoding.ASCII);
                            ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation TRAFIC Jaldadex dans le fichier : {0}", fichier));
                        }
                        StringBuilder str1 = new StringBuilder();
                        str1.Append(v.Trim());
                        str1.Append(";");
                        str1.AppendFormat("{0:00}/{1:00}/{2:00}", datemin.Day, datemin.Month, datemin.Year);//day/month/year
                        str1.Append(";");
                        str1.AppendFormat("{0:00}:{1:00}:{2:00}", heure.Hour, heure.Minute, heure.Second);//heure:minute:seconde
                        str1.Append(";");
                        // Machine number modulo 100 as two digits, followed by sensor number
                        // modulo 10. Example: machine 123 and sensor 14 give "234".
                        str1.AppendFormat("{0:00}{1:0}", ((data.DataReader.GetInt32(3) % 100)), ((data.DataReader.GetInt32(4) % 10)));
                        str1.Append(";");
                        // The two passage sums, each padded to five digits.
                        str1.AppendFormat("{0:00000}", data.DataReader.GetInt32(7));
                        str1.Append(";");
                        str1.AppendFormat("{0:00000}", data.DataReader.GetInt32(8));
                        flux.WriteLine(str1.ToString());

                    });
                }
                finally
                {
                    if (flux != null)
                    {
                        flux.Close();
                    }
                }

                // Stock export, STOSUI. It has no watermark, so each run sends a full snapshot of
                // positive stock.
                oldmagasin = "";
                flux = null;
                r = new StringBuilder();
                r.Append("SELECT ");
                r.Append(" rm.code_magasin,  mo.code_modele, substr(rt.code_taille, 5, 3), a.stock, ma.code_magasin, lt.libelle ");
                r.Append("FROM article AS a  ");
                r.Append("LEFT JOIN magasin AS ma USING(no_magasin) ");
                r.Append("LEFT JOIN libtaille AS lt USING(no_libtaille) ");
                r.Append("LEFT JOIN critmod as cm USING(no_critmod) ");
                r.Append("LEFT JOIN modele as mo USING(no_modele) ");
                r.Append("LEFT JOIN lienfourmarque as lfm USING(no_marque) ");
                r.Append("LEFT JOIN param_referencier as pr USING(no_fournisseur) ");
                r.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = a.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                r.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");

                // First parameter set, listed stores, stock above 0, with unquarantined store and
                // size mappings; as above, articles without a mapping row are excluded by the
                // query itself.
                r.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND ma.no_magasin IN({1}) AND  a.stock > 0  AND rm.quarantaine = 0 AND rt.quarantaine = 0 ", _Configuration.No_Param_Referencier1, StringSQL.GenerationIN(_Configuration.ListMagasin));
                r.Append("ORDER BY rm.code_magasin");

                try
                {
                    ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                    {
                        string v = data.DataReader.GetString(0);
                        if (v == "" || v == null)
                        {
                            if (!herr.Contains(data.DataReader.GetString(4)))
                            {
                                serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(4));
                                herr.Add(data.DataReader.GetString(4));
                            }
                            return;
                        }
                        string taille = data.DataReader.GetString(2);
                        if (taille == "" || taille == null)
                        {
                            string key = string.Format("{0}-{1}", data.DataReader.GetString(1), data.DataReader.GetString(5));
                            if (!herr.Contains(key)) 
                            {
                                serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", data.DataReader.GetString(1), data.DataReader.GetString(5));
                                herr.Add(key);
                            }
                            return;
                        }
                        if (oldmagasin != v)
                        {
                            if (flux != null)
                            {
                                flux.Close();
                            }
                            string f = ctx.GetTempFilename();
                            listeTmpFilename.Add(f);
                            string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "STOSUI", Convert.ToInt32(v.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                            listeFile.Add(fichier);
                            oldmagasin = v;
                            flux = new StreamWriter(f, false, Encoding.ASCII);
                            ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation stock Jaldadex dans le fichier : {0}", fichier));
                        }
                        StringBuilder str1 = new StringBuilder();
                        str1.Append("00");
                        str1.Append(";");
                        // Each line carries today's date, since stock is a current value.
                        str1.AppendFormat("{0:00000}", Convert.ToInt32(v));
                        str1.Append(";");
                        str1.AppendFormat("{0:00}/{1:00}/{2:00}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
                        str1.Append(";");
                        str1.Append(data.DataReader.GetString(1).Trim());
                        str1.Append(";");
                        str1.Append(taille.Trim());
                        str1.Append(";");
                        // Example: 12 gives "+00012" and -3 gives "-00003".
                        str1.AppendFormat("{0:+00000;-00000;+00000}", data.DataReader.GetInt32(3));
                        flux.WriteLine(str1.ToString());
                    });
                }
                finally
                {
                    if (flux != null)
                    {
                        flux.Close();
                    }
                }

                oldmagasin = "";
                flux = null;

                try
                {
                    // Sales detail export, VENSUI: closed sales changed since the watermark, with
                    // a non-zero quantity.
                    r = new StringBuilder();
                    r.Append("SELECT ");
                    r.Append(" e.date_vte, rm.code_magasin, mo.code_modele, substr(rt.code_taille, 5, 3), sum(d.qt_vte), sum(d.qt_vte * d.pv), sum(d.pvtttc), ma.code_magasin, lt.libelle, e.t_lastmodif ");
                    r.Append("FROM detvte AS d ");
                    r.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
                    r.Append("LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) ");
                    r.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    r.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    r.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    r.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    r.Append("LEFT JOIN modele as mo ON (mo.no_modele = cm.no_modele) ");
                    r.Append("LEFT JOIN lienfourmarque as lfm ON (lfm.no_marque = mo.no_marque) ");

                    r.Append("LEFT JOIN param_referencier as pr ON (pr.no_fournisseur = lfm.no_fournisseur) ");
                    r.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                    r.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");
                    // Format argument {2} is "cloture", so the condition reads "e.cloture".
                    r.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({3}) AND d.qt_vte <> 0 and e.{2} AND e.t_lastmodif >= '{1}' AND rm.quarantaine = 0 AND rt.quarantaine = 0 ",
                        _Configuration.No_Param_Referencier1, ctx.UserParams.GetString("datevteeram") == "" ? StringSQL.FormatSQLDateTime(new DateTime(1990, 1, 1, 1, 1, 1)) : ctx.UserParams.GetString("datevteeram"), "cloture", StringSQL.GenerationIN(_Configuration.ListMagasin));

                    // Grouping includes the sale, line and detail numbers, so rows with different
                    // detail numbers are never merged.
                    r.Append("GROUP BY e.date_vte, rm.code_magasin,  mo.code_modele, substr(rt.code_taille, 5, 3), e.no_entvte, l.no_ligvte, d.no_detvte, ma.code_magasin, lt.libelle ");
                    r.Append("ORDER BY rm.code_magasin, e.date_vte, e.no_entvte, l.no_ligvte, d.no_detvte ");
                    ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                    {
                        string v = data.DataReader.GetString(1);
                        if (v == "" || v == null)
                        {
                            if (!herr.Contains(data.DataReader.GetString(7)))
                            {
                                serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(7));
                                herr.Add(data.DataReader.GetString(7));
                            }
                            return;
                        }
                        string taille = data.DataReader.GetString(3);
                        if (taille == "" || taille == null)
                        {
                            string key = string.Format("{0}-{1}", data.DataReader.GetString(2), data.DataReader.GetString(8));
                            if (!herr.Contains(key))
                            {
                                serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", data.DataReader.GetString(2), data.DataReader.GetString(8));
                                herr.Add(key);
                            }
                            return;
                        }

                        DateTime date = data.DataReader.GetDateTime(0);
                        if (t_lastmodif < data.DataReader.GetDateTime(9))
                            t_lastmodif = data.DataReader.GetDateTime(9);
                        // One file per store and sale date. The cut-off works as in the ticket
                        // block, tested only when a new file would open.
                        if (oldmagasin != v || datemax != date)
                        {
                            if (date < new DateTime(2017, 12, 1))
                            {
                                return;
                            }

                            if (flux != null)
                            {
                                flux.Close();
                            }
                            string f = ctx.GetTempFilename();
                            listeTmpFilename.Add(f);
                            // The name uses the sale date's own year, month, day, hour and minute.
                            string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "VENSUI", Convert.ToInt32(v.Trim()), date.Year, date.Month, date.Day, date.Hour, date.Minute);
                            listeFile.Add(fichier);
                            oldmagasin = v;
                            datemax = date;
                            flux = new StreamWriter(f, false, Encoding.ASCII);
                            ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation VENSUI Jaldadex dans le fichier : {0}", fichier));
                        }
                        StringBuilder str1 = new StringBuilder();
                        str1.Append("00");
                        str1.Append(";");
                        str1.AppendFormat("{0:00000}", Convert.ToInt32(v.Trim()));
                        str1.Append(";");
                        str1.AppendFormat("{0:00}/{1:00}/{2:00}", date.Day, date.Month, date.Year);
                        str1.Append(";");
                        str1.Append(data.DataReader.GetString(2).Trim());
                        str1.Append(";");
                        str1.Append(taille.Trim());
                        str1.Append(";");
                        str1.AppendFormat("{0:+00000;-00000;+00000}", data.DataReader.GetInt32(4));
                        str1.Append(";");
                        // Quantity times unit price in hundredths: 3 units at 19.90 give 59.70,
                        // written as "+0000005970"; the next column does the same for pvtttc.
                        str1.AppendFormat("{0:+0000000000;-0000000000;+0000000000}", data.DataReader.GetDecimal(5) * 100);
                        str1.Append(";");
                        str1.AppendFormat("{0:+0000000000;-0000000000;+0000000000}", data.DataReader.GetDecimal(6) * 100);
                        flux.WriteLine(str1.ToString());
                    });
                }
                finally
                {
                    if (flux != null)
                    {
                        flux.Close();
                    }
                }


               try
                {
                    r = new StringBuilder();
                    r.Append("SELECT ");
                    // Remaining order quantities, RALSUI. Unlike CDEORD, there is no 90-day window
                    // and no tag filter.
                    r.Append(" rm.code_magasin, mo.code_modele, substr(rt.code_taille, 5, 3), SUM(d.qt_cde - d.qt_liv - d.qt_ann), ma.code_magasin, lt.libelle ");
                    r.Append("FROM detcde AS d ");
                    r.Append("LEFT JOIN ligcde AS l USING(no_ligcde) ");
                    r.Append("LEFT JOIN entcde AS e USING(no_entcde) ");
                    r.Append("LEFT JOIN article AS a USING(no_article) ");
                    r.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    r.Append("LEFT JOIN libtaille AS lt USING(no_libtaille) ");
                    r.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    r.Append("LEFT JOIN modele as mo USING (no_modele) ");            
                    r.Append("LEFT JOIN param_referencier as pr USING(no_fournisseur) ");

                    r.Append("LEFT JOIN ref_magasin as rm ON (rm.no_magasin = e.no_magasin AND rm.no_param_referencier = pr.no_param_referencier) ");
                    r.Append("LEFT JOIN ref_collection as rc ON (rc.no_collection = e.no_collection AND rc.no_param_referencier = pr.no_param_referencier) ");
                    r.Append("LEFT JOIN ref_taille as rt ON (rt.libtaille = lt.libelle AND rt.code_grille = cm.tag AND rt.no_param_referencier = pr.no_param_referencier) ");

                    r.AppendFormat("WHERE pr.no_param_referencier = '{0}' AND e.no_magasin IN({1}) AND (d.qt_cde - d.qt_liv - d.qt_ann) > 0 AND maj = 2 AND ((flag_type & 3) = 0 OR (flag_type & 3) = 1) AND rm.quarantaine = 0 AND rc.quarantaine = 0 AND rt.quarantaine = 0 ", _Configuration.No_Param_Referencier1, StringSQL.GenerationIN(_Configuration.ListMagasin));
                    // Grouping includes the collection code, which is not selected, so the same
                    // model and size can appear on several lines, one per collection.
                    r.Append("GROUP BY rm.code_magasin, rc.code_collection, mo.code_modele, substr(rt.code_taille, 5, 3), ma.code_magasin, lt.libelle  ");
                    r.Append("ORDER BY rm.code_magasin ");


                    oldmagasin = "";
                    flux = null;

                    ctx.SQLReader(r.ToString(), delegate(SQLReaderResult data)
                    {
                        string v = data.DataReader.GetString(0);
                        if (v == "" || v == null)
                        {
                            if (!herr.Contains(data.DataReader.GetString(4)))
                            {
                                serreur.AppendFormat("Code de magasin Jaldadex inconnue pour le magasin {0}\n", data.DataReader.GetString(4));
                                herr.Add(data.DataReader.GetString(4));
                            }
                            return;
                        }
                        string taille = data.DataReader.GetString(2);
                        if (taille == "" || taille == null)
                        {
                            string key = string.Format("{0}-{1}", data.DataReader.GetString(1), data.DataReader.GetString(5));
                            if (!herr.Contains(key))
                            {
                                serreur.AppendFormat("Code de taille en erreur sur le modèle : {0} de la taille {1}\n", data.DataReader.GetString(1), data.DataReader.GetString(5));
                                herr.Add(key);
                            }
                            return;
                        }

                        if (oldmagasin != v)
                        {
                            if (flux != null)
                            {
                                flux.Close();
                            }
                            string f = ctx.GetTempFilename();
                            listeTmpFilename.Add(f);
                            string fichier = string.Format("{0}-{1:00000}-{2:0000}{3:00}{4:00}{5:00}{6:00}.csv", "RALSUI", Convert.ToInt32(v.Trim()), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                            listeFile.Add(fichier);
                            oldmagasin = v;
                            flux = new StreamWriter(f, false, Encoding.ASCII);
                            ctx.Logs.NF525.Audit110_ExportationDonnees(string.Format("Exportation des restes en commande Jaldadex dans le fichier : {0}", fichier));
                        }
                        StringBuilder str1 = new StringBuilder();
                        str1.Append("00");
                        str1.Append(";");
                        str1.AppendFormat("{0:00000}", Convert.ToInt32(v.Trim()));
                        str1.Append(";");
                        str1.AppendFormat("{0:00}/{1:00}/{2:00}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
                        str1.Append(";");
                        str1.Append(data.DataReader.GetString(1).Trim());
                        str1.Append(";");
                        str1.Append(taille.Trim());
                        str1.Append(";");
                        // Only positive sums reach this point, because the query keeps detail rows
                        // with a remaining quantity above 0; 8 gives "+00008".
                        str1.AppendFormat("{0:+00000;-00000}", data.DataReader.GetInt32(3));
                        flux.WriteLine(str1.ToString());
                    });
                }
                finally
                {
                    if (flux != null)
                    {
                        flux.Close();
                    }
                }

                // Each temp file is moved under its export name, matched by index. A failure is
                // reported in the task's errors, and a later file with the same name does not
                // replace an earlier one. Only files actually moved into dir are sent.
                for (int i = 0; i < listeTmpFilename.Count; i++)
                {
                    try
                    {
                        File.Move(listeTmpFilename[i], dir + Path.DirectorySeparatorChar + listeFile[i]);
                    }
                    catch (Exception ex)
                    {
                        serreur.AppendFormat("Le fichier {0} n'a pas pu être envoyé : {1}\n", listeFile[i], ex.Message);
                    }
                }
                // Re-lists dir, so only files that were actually moved are sent.
                FileInfo[] fff = d.GetFiles();
                listeTmpFilename.Clear();
                listeFile.Clear();

                foreach (var a in fff)
                {
                    // The lists now hold the moved files in dir, so the finally deletes those
                    // copies after sending. A temp file that could not be moved is no longer
                    // listed and is not deleted there.
                    listeTmpFilename.Add(a.FullName);
                    listeFile.Add(a.Name);
                }

                StringBuilder str2 = new StringBuilder();
                str2.AppendLine(@"<p class=""hello"">");
                str2.AppendLine(@"" + LoadPack.Translate("Bonjour,"));
                str2.AppendLine(@"</p>");
                str2.AppendLine(@"<p>");
                str2.AppendLine(@"" + LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
                str2.AppendLine(@"</p>");
                str2.AppendLine(@"<p>");
                str2.AppendLine(@"" + LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                str2.AppendLine(@"</p>");
                str2.AppendLine(@"<p class=""sign"">");
                str2.AppendLine(@"" + LoadPack.Translate("Le robot de tâches automatisées."));
                str2.AppendLine(@"</p>");
                // An empty configured subject falls back to a translated default.
                string ss = _Configuration.EmailSubject;
                if (ss == string.Empty)
                {
                    ss = LoadPack.Translate("Exportation de données Polaris terminée");
                }

                // Files and their names are passed as two arrays in matching order, with URL2 and
                // EmailAddress2 as the destination.
                SendFiles(ctx, _Configuration.URL2, _Configuration.EmailAddress2, NoProfil, "", ss, str2.ToString(), listeTmpFilename.ToArray(), listeFile.ToArray(), true, false);
                if (t_lastmodif != DateTime.MinValue)
                {
                    // Saves the newest change time plus one second, so the ">=" filters of the
                    // next run start after it. Example: a last change at hh:mm:30 is saved as
                    // hh:mm:31. Nothing is saved when no ticket, footfall or sales row was read.
                    ctx.UserParams.SetValue("datevteeram", StringSQL.FormatSQLDateTime(t_lastmodif.AddSeconds(1)));
                    ctx.UserParams.Sauvegarde(ctx);
                }
            }
            catch
            {
                // Setting ctx to null tells the finally to skip the commit and temp-file deletion;
                // the exception then goes up to Run.
                ctx.RollBack();
                ctx = null;
                throw;
            }
            finally
            {
                // Commit, then delete every listed file.
                if (ctx != null)
                {
                    ctx.Commit();
                    foreach (string s in listeTmpFilename)
                    {
                        File.Delete(s);
                    }
                }

                // Any reported problem marks the task as failed and replaces OutArgs.Message with
                // the full list.
                if (serreur.Length > 0)
                {
                    OutArgs.IsError = true;
                    OutArgs.Message = serreur.ToString();
                }
            }
        }

        /// <summary>
        /// Builds the 10-character order tag written into CDEORD lines and saved on entcde: the low
        /// 12 bits of the order number as 3 hex digits, then the remaining high bits as 7 hex
        /// digits. Example: 16390 is 0x4006, so the low part is 0x6 giving "006" and the high part
        /// is 4 giving "0000004", which makes "0060000004".
        /// </summary>
        private string RetourHex(long Code)
        {
            // 0xFFF keeps the low 12 bits, which is at most 0xFFF and so at most 3 hex digits.
            string hex = ChaineHexa(Code & 0xFFF);
            // Shifting by 12 drops the low 12 bits already used for the first part.
            string hex2 = ChaineHexa(Code >> 12);
            // Each part keeps its last 3 or 7 hex digits and is left-padded with zeros. Example: a
            // high part of 0x12345678, eight digits, keeps "2345678".
            return hex.Substring(Math.Max(0, hex.Length - 3), Math.Min(hex.Length, 3)).PadLeft(3, '0') + hex2.Substring(Math.Max(0, hex2.Length - 7), Math.Min(hex2.Length, 7)).PadLeft(7, '0');
        }

        /// <summary>
        /// Uppercase hex with no leading zeros: 255 gives "FF" and 4 gives "4".
        /// </summary>
        private string ChaineHexa(long Code)
        {
            return String.Format("{0:X}", Code);
        }

        /// <summary>
        /// Returns true only when the full path of chemin starts with the full path of dossier plus
        /// a separator, ignoring case. Any exception while resolving a path gives false.
        /// </summary>
        private static bool EstDansDossier(string dossier, string chemin)
        {
            try
            {
                // The added separator stops a sibling folder from passing: with root "C:\p\", the
                // path "C:\pq\x.jpg" does not match.
                string racine = Path.GetFullPath(dossier).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(chemin).StartsWith(racine, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Export runs first when enabled. An exception from Exportation is rethrown, so the import
        /// is skipped in that run.
        /// </summary>
        protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            TmpCSV = true;
            OutArgs.IsError = false;
            if (_Configuration.Exportation)
            {
                Exportation(ctx,OutArgs);
            }
            ImportationGeneral(ctx, OutArgs);
            
        }

    }
}
