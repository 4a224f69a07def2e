/*
 * Imports product photos from an FTP server or a local folder into the variants stored in the
 * database. Run first copies the files that match the configured wildcard patterns into a
 * per-licence temporary folder. It then turns the FormeNom template into a regex with named
 * groups, groups the files by the values read from their names, and queries the critmod rows those
 * values select. For each row found, _CalculPhoto encodes and hashes the files, compares them in
 * order with the stored media, and saves a new photo sequence when needed. Names of files that
 * were fetched, skipped, unmatched or imported are collected in instance lists, which InfoWrite
 * writes to the log that Run opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using RepGestionBase;
using Tools.Languages;
using RepGestionBase.ExportationCsv;
using System.Xml.Serialization;
using System.Data.Common;
using RepGestionSQL;
using RepGestionBase.Imports;
using DalvaFen.Constantes;
using RepGestionBase.Imports.Formats.Lisibility.Interfaces;
using TemplateObjet;
using TemplateObjet.API;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using System.Data;
using logger;
using LoadResources;
using DalvaFen.Interface20;
using norroZo.Utilitaire;
using fenroLix.Utilitaire;
using System.Drawing;
using System.Drawing.Imaging;

namespace fenroLix.TacheCron
{
    /// <summary>
    /// Task settings. A non-empty URL.Host selects FTP, otherwise URL.Path is read as a local
    /// folder. NameFiles holds patterns separated by ';', and FormeNom is the file-name template
    /// with its &lt;...&gt; placeholders. FormeCode is the barcode LIKE pattern, DeleteServeur
    /// removes the fetched source files afterwards, and Modifier allows replacing a stored photo
    /// set that differs.
    /// </summary>
    public class CronArgsPhotoParDossier : SerializableXml<CronArgsPhotoParDossier>
    {
        public NetworkLayer.Utilitaires.VNWURL URL;
        public bool DeleteServeur;
        public bool Modifier;
        public string NameFiles = @"*.*";
        public string FormeNom = @"<modele>-<niveau2>.jpg";
        public string FormeCode = "";
        /// <summary>
        /// When true, FTP files dated before three days ahead of the last error-free run are not
        /// downloaded again.
        /// </summary>
        public bool NonReTelechargement = true;
        public CronArgsPhotoParDossier()
        {
        }
    }
    public class TacheCronPhotoParDossier : CronTacheWithArgs<CronArgsPhotoParDossier>
    {


        /// <summary>
        /// Set at the start of Run and read by _SendToReplicateur, so those helpers only work once
        /// Run has assigned them.
        /// </summary>
        DbConnection _SqlConnection;
        RepEnvironment _RepEnvironment;
        /// <summary>
        /// Assigned inside Run's log scope; every logging helper below depends on it being set
        /// first.
        /// </summary>
        ULog _Ulog;
        /// <summary>
        /// Name lists filled during Run and _CalculPhoto. InfoWrite reports each non-empty one, at
        /// info level for the copy, download, skip, extraction and import lists and as a warning
        /// for the format and no-model lists.
        /// </summary>
        List<String> _ListeCopy = new List<string>();
        List<String> _ListeErreur = new List<string>();
        List<String> _ListeImport = new List<string>();
        List<String> _ListeTele = new List<string>();
        List<String> _ListeNonTele = new List<string>();
        List<String> _ListeExtraction = new List<string>();
        List<String> _ListeFormat = new List<string>();

        /// <summary>
        /// One group of files whose names gave the same placeholder values; the whole group is
        /// applied as one photo set.
        /// </summary>
        private class _DonnnePhoto
        {
            public long? no_critmod;
            public string Code_Modele="";
            public string Niveau1 = "";
            public string Niveau2 = "";
            public string Niveau3 = "";
            public string Niveau4 = "";
            public string LibelleModele = "";
            public string codebarre = "";
            public List<filePhoto> Files = new List<filePhoto>();
            public string marque = "";

        }



        /// <summary>
        /// FileName is the full path in the temporary folder. PhotoBytes and Md5 are filled by
        /// _CalculPhoto, and the bytes are dropped again in its finally block.
        /// </summary>
        private class filePhoto
        {
            public byte[] PhotoBytes;
            public string FileName = "";
            public string Md5 = "";
        }


        /// <summary>
        /// Orders shorter names first and compares equal-length names as strings. For example
        /// ".../m-2.jpg" sorts before ".../m-10.jpg", where a plain string comparison would put
        /// "10" first.
        /// </summary>
        private class comp : System.Collections.Generic.IComparer<filePhoto>
        {
            #region IComparer<filePhoto> Membres


            public int Compare(filePhoto x, filePhoto y)
            {
                if (x.FileName.Length == y.FileName.Length)
                    return x.FileName.CompareTo(y.FileName);

                if (x.FileName.Length > y.FileName.Length)
                    return 1;
                return -1;
            }

            #endregion
        }

        /// <summary>
        /// One critmod row returned by the variant query; No_SequencePhoto stays null when the
        /// column is NULL.
        /// </summary>
        private class _Critmod
        {
            public long? No_Critmod;
            public long? No_SequencePhoto;
        }

        /// <summary>
        /// Exécute la tâche planifiée.
        /// </summary>
        protected override void Run(ContexteReplicateur ContexteMetier, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Three days before the last error-free run. With NonReTelechargement, FTP files dated
            // earlier are listed as already downloaded and skipped.
            DateTime LastExec = this.LastExecutionWithoutError.AddDays(-3);

            _SqlConnection = ContexteMetier.SqlConnection;
            _RepEnvironment = ContexteMetier.RepEnvironment;

            // Starts false and is only turned on at the end, when the log holds errors or
            // warnings.
            OutArgs.IsError = false;

            using (ContexteMetier.UseLog("Importation"))
            {
                _Ulog = ContexteMetier.Logs;
                _Ulog.Info("Importation automatique des photos".StringFormat());
                try
                {
                    _Ulog.NF525.Audit140_ImportationDonnees("Importation des photos".StringFormat());
                    // Keys are the fetched file names. They dedupe across patterns, are passed to
                    // the extraction step, and drive the source deletion at the end. Local keys
                    // are lowercased, while FTP keys keep their case.
                    Dictionary<string, string> NameAll = new Dictionary<string, string>();

                    // One folder per licence name, with quotes replaced by '_'.
                    string tmpdirectory = ContexteMetier.Daemon.Config.TmpExePath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "importphoto-" + ContexteMetier.Daemon.Licence.Name.Replace("'", "_");
                    DirectoryInfo di = null;
                    // An existing folder is emptied and recreated, so files left by an earlier run
                    // are never matched again.
                    if (Directory.Exists(tmpdirectory))
                    {
                        di = new DirectoryInfo(tmpdirectory);
                        _Message("Suppression des fichiers temporaires dans le dossier {0}".StringFormat(tmpdirectory));
                        TemplateObjet.IOPlus.DeleteDossier(tmpdirectory);
                    }
                    di = Directory.CreateDirectory(tmpdirectory);
                    _Message("Création du dossier {0}".StringFormat(tmpdirectory));

                    
                    if (_Configuration.URL.Host != "")
                    {
                        NetworkLayer.Utilitaires.FtpClient client = new NetworkLayer.Utilitaires.FtpClient(ContexteMetier.Daemon.Config.Proxy);
                        client.URL = _Configuration.URL;
                        client.Login(ContexteMetier.ProgressTraitment);
                        try
                        {
                            // Each ';'-separated pattern is tested against the full remote
                            // listing, which is fetched once.
                            string[] NameFiles = _Configuration.NameFiles.Split(new char[] { ';' });
                            NetworkLayer.Utilitaires.FtpClient.InfoFileFTP []ListeComplete = client.GetFileListAll(ContexteMetier.ProgressTraitment);
                            foreach (string NameFile in NameFiles)
                            {
                                // '?' becomes one character and '*' any run of characters; other
                                // characters are used as regex text. "*.jpg" becomes "^(.*).jpg$",
                                // where '.' matches any character. Unlike the local branch, this
                                // match is case-sensitive.
                                Regex r = new Regex(("^" + NameFile + "$").Replace("?", "(.)").Replace("*", "(.*)"));

                                foreach (NetworkLayer.Utilitaires.FtpClient.InfoFileFTP _Info in ListeComplete)
                                {
                                    if (r.IsMatch(_Info.Name))
                                    {
                                        // The first pattern to match a file claims it, and later
                                        // patterns skip that name.
                                        if (!NameAll.ContainsKey(_Info.Name))
                                        {
                                            if (_Info.Date >= LastExec || !_Configuration.NonReTelechargement)
                                            {
                                                // The name is recorded before the download. A failed
                                                // download is logged, and the loop goes on with the
                                                // next file.
                                                NameAll.Add(_Info.Name, "");
                                                _ListeTele.Add(_Info.Name);

                                                try
                                                {
                                                    client.Download(ContexteMetier.ProgressTraitment, _Info.Name, tmpdirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + _Info.Name);
                                                }
                                                catch (Exception e)
                                                {
                                                    InfoWrite();
                                                    _WriteException(e);
                                                }
                                            }
                                            else
                                                _ListeNonTele.Add(_Info.Name);
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Closed in finally, so the connection is released even if the listing
                            // or a download throws outside its own catch.
                            client.Close();
                        }


                    }
                    else
                    {
                        // Normalizes the stored path in place: '/' becomes the platform separator
                        // and a trailing separator is removed.
                        _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                        string[] NameFiles = _Configuration.NameFiles.Split(new char[] { ';' });
                        // Only files at the top level of the folder are listed; subfolders are not
                        // searched.
                        FileInfo[] files = new DirectoryInfo(_Configuration.URL.Path).GetFiles();

                        foreach (string NameFile in NameFiles)
                        {
                            // Both the pattern and the file names are lowercased, so local
                            // matching ignores case.
                            Regex r = new Regex(("^" + NameFile.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));

                            foreach (FileInfo fi in files)
                            {
                                if (r.IsMatch(fi.Name.ToLower()))
                                {
                                    if (!NameAll.ContainsKey(fi.Name.ToLower()))
                                    {
                                        NameAll.Add(fi.Name.ToLower(), "");
                                        _ListeCopy.Add(fi.Name.ToLower());
                                        // The copy keeps the original case of the name and
                                        // overwrites any file of the same name.
                                        fi.CopyTo(tmpdirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + fi.Name , true);
                                    }
                                }
                            }
                        }
                    }
                    // Runs before the folder scan below, with the fetched names and the extraction
                    // list that InfoWrite reports.
                    Extracteur.DecompressionLocal(tmpdirectory, NameAll, _ListeExtraction);

                    // Anchored so that a file name must match the whole template.
                    string Forme = "^" + _Configuration.FormeNom.Replace('/', '\\') + "$";

                    
                    // A template already containing "polaris" is treated as hand-written regex.
                    // Replacing its '?' and '*' would break constructs such as "(?<", so they are
                    // only converted in plain templates.
                    if (!Regex.IsMatch(Forme, "polaris", RegexOptions.IgnoreCase))
                    {
                        Forme = Forme.Replace("?", "(.)");
                        Forme = Forme.Replace("*", "(.*)");
                    }
                    // Each placeholder becomes a named group. Model, brand, label, barcode and
                    // number need at least one word or space character, while the niveau groups
                    // may be empty. The default "<modele>-<niveau2>.jpg" gives
                    // "^(?<modelepolaris>[\w\s]+)-(?<niveau2polaris>[\w\s]*).jpg$", so
                    // "ab12-rouge.jpg" yields model "ab12" and niveau2 "rouge". A '-' can never
                    // fall inside a group.
                    Forme = Regex.Replace(Forme, "<modele>", @"(?<modelepolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<marque>", @"(?<marquepolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<modèle>", @"(?<modelepolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<libellemodele>", @"(?<libellemodelepolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<codebarre>", @"(?<codebarrepolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<nocritmod>", @"(?<nocritmodpolaris>[\w\s]+)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, ".jpg", ".jpg", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, ".gif", ".gif", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, ".bmp", ".bmp", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, ".png", ".png", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<niveau1>", @"(?<niveau1polaris>[\w\s]*)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<niveau2>", @"(?<niveau2polaris>[\w\s]*)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<niveau3>", @"(?<niveau3polaris>[\w\s]*)", RegexOptions.IgnoreCase);
                    Forme = Regex.Replace(Forme, "<niveau4>", @"(?<niveau4polaris>[\w\s]*)", RegexOptions.IgnoreCase);


                    // These tests look for the group names as literal text in the built pattern.
                    // Each flag decides whether the variant query filters on that value.
                    bool CodeModelePourFiltre = Regex.IsMatch(Forme, "<modelepolaris>", RegexOptions.IgnoreCase);
                    bool CodeMarquePourFiltre = Regex.IsMatch(Forme, "<marquepolaris>", RegexOptions.IgnoreCase);
                    bool Niveau1PourFiltre = Regex.IsMatch(Forme, "<niveau1polaris>", RegexOptions.IgnoreCase);
                    bool Niveau2PourFiltre = Regex.IsMatch(Forme, "<niveau2polaris>", RegexOptions.IgnoreCase);
                    bool Niveau3PourFiltre = Regex.IsMatch(Forme, "<niveau3polaris>", RegexOptions.IgnoreCase);
                    bool Niveau4PourFiltre = Regex.IsMatch(Forme, "<niveau4polaris>", RegexOptions.IgnoreCase);
                    bool LibelleModelePourFiltre = Regex.IsMatch(Forme, "<libellemodelepolaris>", RegexOptions.IgnoreCase);
                    bool CodebarrePourFiltre = Regex.IsMatch(Forme, "<codebarrepolaris>", RegexOptions.IgnoreCase);
                    bool NoCritModPourFiltre = Regex.IsMatch(Forme, "<nocritmodpolaris>", RegexOptions.IgnoreCase);


                    // Names are lowercased before matching, so only lowercase literal letters in
                    // the template can ever match.
                    Regex RegModele = new Regex(Forme);

                    Dictionary<string, _DonnnePhoto> _tmpFile = new Dictionary<string, _DonnnePhoto>();
                    // Only top-level entries of the temporary folder are scanned. Folders are
                    // skipped, and files that do not match are listed as having a wrong format.
                    foreach (FileSystemInfo fz in di.GetFileSystemInfos())
                    {
                        if ((fz.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            if (RegModele.IsMatch(fz.Name.ToLower()))
                            {
                                // The pattern is anchored, so this loop runs at most once. A
                                // placeholder missing from the template gives an empty value,
                                // because its group does not exist.
                                foreach (Match m in RegModele.Matches(fz.Name.ToLower()))
                                {
                                    GroupCollection gp = m.Groups;
                                    string Code_Modele = gp["modelepolaris"].Value.Trim();
                                    string marque = gp["marquepolaris"].Value.Trim();
                                    string Niveau1 = gp["niveau1polaris"].Value.Trim();
                                    string Niveau2 = gp["niveau2polaris"].Value.Trim();
                                    string Niveau3 = gp["niveau3polaris"].Value.Trim();
                                    string Niveau4 = gp["niveau4polaris"].Value.Trim();
                                    string LibelleModele = gp["libellemodelepolaris"].Value.Trim();
                                    string codebarre = gp["codebarrepolaris"].Value.Trim();
                                    // Stays 0 when the template has no <nocritmod> placeholder.
                                    long no_critmod = 0;
                                    if (gp["nocritmodpolaris"].Value.Trim() != "")
                                    {
                                        // A value that is not a number, or too large for a long,
                                        // skips this file, which is reported as not fitting the
                                        // pattern.
                                        if (!long.TryParse(gp["nocritmodpolaris"].Value.Trim(), out no_critmod))
                                        {
                                            _ListeFormat.Add(fz.Name);
                                            continue;
                                        }
                                    }

                                    // Files with identical values share one group. With template
                                    // "<modele>-<niveau2>-*.jpg", "ab12-rouge-1.jpg" and
                                    // "ab12-rouge-2.jpg" both get the key "ab12--rouge-----0-" and
                                    // become one two-photo set.
                                    string name = String.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", Code_Modele, Niveau1, Niveau2, Niveau3, Niveau4, LibelleModele, codebarre, no_critmod, marque);

                                    if (!_tmpFile.ContainsKey(name))
                                    {
                                        _DonnnePhoto DonneP = new _DonnnePhoto();
                                        
                                        DonneP.Code_Modele = Code_Modele;
                                        DonneP.Niveau1 = Niveau1;
                                        DonneP.Niveau2 = Niveau2;
                                        DonneP.Niveau3 = Niveau3;
                                        DonneP.Niveau4 = Niveau4;
                                        DonneP.LibelleModele = LibelleModele;
                                        DonneP.codebarre = codebarre;
                                        DonneP.no_critmod = no_critmod;
                                        DonneP.marque = marque;
                                        _tmpFile.Add(name, DonneP);
                                    }
                                    filePhoto _filePhoto1 = new filePhoto();
                                    _filePhoto1.FileName = fz.FullName;
                                    _tmpFile[name].Files.Add(_filePhoto1);
                                }
                            }
                            else
                            {
                                _ListeFormat.Add(fz.Name);
                            }
                        }
                    }


                    // One query per group. Every variant row it returns receives the group's full
                    // set of files. When no row comes back, only the group's first file name is
                    // reported.
                    foreach (_DonnnePhoto dPhoto in _tmpFile.Values)
                    {
                        List<_Critmod> Liste_critmod = new List<_Critmod>();

                        // The WHERE clause tests m.quarantaine, so variants without a joined model
                        // drop out despite the LEFT JOIN.
                        StringBuilder value = new StringBuilder();
                        value.Append("SELECT distinct c.no_critmod, c.no_sequencephoto ");
                        value.Append("FROM critmod AS c ");
                        value.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
                        value.Append("LEFT JOIN marque AS ma ON(ma.no_marque = m.no_marque) ");
                        value.Append("LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) ");
                        value.Append("LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) ");
                        value.Append("LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) ");
                        value.Append("LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) ");
                        if (CodebarrePourFiltre)
                        {
                            // The code tables are joined only when the barcode is used as a
                            // filter.
                            value.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = c.no_critmod) ");
                            value.Append("LEFT JOIN code AS co ON(co.no_code = cc.no_code) ");
                        }
                        value.AppendFormat("WHERE m.quarantaine = 0 AND  c.quarantaine = 0 ", dPhoto.Code_Modele);
                        if (CodeModelePourFiltre)
                        {
                            // Each value is passed through _EchappeSql before it is placed between
                            // quotes.
                            value.AppendFormat("AND m.code_modele = '{0}'", _EchappeSql(dPhoto.Code_Modele));
                        }
                        if (CodeMarquePourFiltre)
                        {
                            value.AppendFormat("AND ma.nom = '{0}'", _EchappeSql(dPhoto.marque));
                        }
                        if (LibelleModelePourFiltre)
                        {
                            value.AppendFormat("AND m.libelle = '{0}'", _EchappeSql(dPhoto.LibelleModele));
                        }
                        if (Niveau1PourFiltre)
                        {
                            value.AppendFormat("AND n1.libelle = '{0}' ", _EchappeSql(dPhoto.Niveau1));
                        }
                        if (Niveau2PourFiltre)
                        {
                            value.AppendFormat("AND n2.libelle = '{0}' ", _EchappeSql(dPhoto.Niveau2));
                        }
                        if (Niveau3PourFiltre)
                        {
                            value.AppendFormat("AND n3.libelle = '{0}' ", _EchappeSql(dPhoto.Niveau3));
                        }
                        if (Niveau4PourFiltre)
                        {
                            value.AppendFormat("AND n4.libelle = '{0}' ", _EchappeSql(dPhoto.Niveau4));
                        }

                        if (CodebarrePourFiltre)
                        {
                            // FormeCode is lowercased, its <codebarre> is replaced by the value
                            // read from the name, and its '*' and '?' become LIKE's '%' and '_'.
                            // For example "*<codebarre>" with "123" gives LIKE '%123'. Only code
                            // types 0, 1 and 2 are considered.
                            value.AppendFormat("AND co.code like '{0}' AND (co.type = 0 or co.type = 1 or co.type = 2) ", _EchappeSql(this._Configuration.FormeCode.ToLower().Replace("<codebarre>", dPhoto.codebarre).Replace("*", "%").Replace("?", "_")));
                        }

                        if (NoCritModPourFiltre)
                        {
                            // Compares against the number parsed from the file name.
                            value.AppendFormat("AND c.no_critmod = '{0}' ", dPhoto.no_critmod);
                        }


                        SQLDirectReader SqlDirectReader = new SQLDirectReader(_SqlConnection, value.ToString());
                        // Called with the result set; each row adds one _Critmod, and CancelCheck
                        // is called once per row.
                        SqlDirectReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                _Critmod cm = new _Critmod();
                                cm.No_Critmod = SqlDataResult.DataReader.GetInt64(0);

                                if (!SqlDataResult.DataReader.IsDBNull(1))
                                    cm.No_SequencePhoto = SqlDataResult.DataReader.GetInt64(1);

                                Liste_critmod.Add(cm);
                            }
                        }
                        );

                        SqlDirectReader.Execute(ContexteMetier.ProgressTraitment);

                        if (Liste_critmod.Count > 0)
                        {
                            // Every matching variant is processed separately. The files are
                            // re-encoded, hashed and sorted on each call.
                            foreach(_Critmod cm in Liste_critmod)
                            _CalculPhoto(ContexteMetier, dPhoto.Files, cm.No_Critmod, cm.No_SequencePhoto);
                        }
                        else
                        {
                             _ListeErreur.Add(new FileInfo(dPhoto.Files[0].FileName).Name);
                        }
                    }

                    // Removes every name gathered in NameAll from the source, whatever happened to
                    // its photos during the import.
                    if (_Configuration.DeleteServeur)
                    {
                        if (_Configuration.URL.Host != "")
                        {
                            NetworkLayer.Utilitaires.FtpClient client = new NetworkLayer.Utilitaires.FtpClient(ContexteMetier.Daemon.Config.Proxy);
                            client.URL = _Configuration.URL;
                            client.Login(ContexteMetier.ProgressTraitment);
                            try
                            {
                                foreach (string str in NameAll.Keys)
                                {
                                    client.DeleteRemoteFile( ContexteMetier.ProgressTraitment, str);
                                }
                            }
                            finally
                            {
                                client.Close();
                            }
                        }
                        else
                        {
                            // Same normalization as at the start, so the delete paths are built
                            // from the folder that was read.
                            _Configuration.URL.Path = _Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                             foreach (string str in NameAll.Keys)
                             {
                                File.Delete(_Configuration.URL.Path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + str);
                             }
                        }
                    }
                    // Also called in the catch below, so the lists gathered before a failure are
                    // still reported.
                    InfoWrite();
                }
                catch (Exception e)
                {
                    InfoWrite();
                    _WriteException(e);
                }
                
                // Warnings count too: a single badly named file, or a group without a variant,
                // marks the run as failed.
                if (_Ulog.HasErrors || _Ulog.HasWarning)
                    OutArgs.IsError = true;

                _Ulog.Info("Fin du traitement".StringFormat());
                OutArgs.Message += SUlogInfo.GetLien(ContexteMetier.Logs);
            }
        }

        /// <summary>
        /// Writes the lists in a fixed order; AddListe skips empty ones.
        /// </summary>
        private void InfoWrite()
        {
            AddListe(_ListeTele, "Téléchargement de: ", Typeligne.Statistiques);
            AddListe(_ListeNonTele, "Déjà Téléchargement précédemment de: ", Typeligne.Statistiques);
            AddListe(_ListeCopy, "Copie de : ", Typeligne.Statistiques);
            AddListe(_ListeExtraction, "Extraction de : ", Typeligne.Statistiques);
            AddListe(_ListeFormat, "Le format n'est pas correct : ", Typeligne.Avertissements);
            AddListe(_ListeErreur, "Aucun modèle trouvé pour les photos : ", Typeligne.Avertissements);
            AddListe(_ListeImport, "Importation de : ", Typeligne.Statistiques);

        }


        /// <summary>
        /// Decides whether a variant's stored photo set must be replaced by the given files, and
        /// saves it if so. Any exception is logged here with the file names and does not reach Run,
        /// so the next variant or group is still processed.
        /// </summary>
        private void _CalculPhoto(ContexteReplicateur ContexteMetier, List<filePhoto> name_files, long? No_CritMod, long? No_SequencePhoto)
        {
            if (No_CritMod.HasValue == false)
                return;

            try
            {
                foreach (filePhoto x in name_files)
                {
                    _ListeImport.Add(new FileInfo(x.FileName).Name);

                    // Each image is passed through RetailImg with the configured maximum size and
                    // re-encoded in the format chosen from its file name. The MD5 and the length
                    // compared below are those of these encoded bytes, not of the file on disk.
                    using (Image source = Image.FromFile(x.FileName))
                    using (Image retailimage = source.RetailImg(ContexteMetier.UserParams.LocalComportement.DiaporamaInsertPhotoMaxSize))
                    {
                        x.PhotoBytes = retailimage.HiResSaveImg(MetierSequencePhoto.GetImageFormat(x.FileName), (ImageFormat)null);

                        x.Md5 = IOLicence.Md5Hash.HexaHash(x.PhotoBytes);
                    }
                }
                // Sorting makes position i line up with the stored media read in index order.
                name_files.Sort(new comp());


                bool testmodification = false;
                int cpt = 0;

                // Lists the media of the variant's current sequence in index order, leaving out
                // quarantined sequences and media.
                string value = string.Format(@"SELECT p.md5, p.length, lsp.index
FROM sequencephoto AS sp
LEFT JOIN listesequencemedia AS lsp ON(lsp.no_sequencephoto = sp.no_sequencephoto)
LEFT JOIN media AS p ON(lsp.no_media = p.no_media)
WHERE sp.no_sequencephoto IN(SELECT no_sequencephoto FROM critmod WHERE no_critmod = '{0}') AND  sp.quarantaine = 0 AND p.quarantaine = 0
ORDER BY lsp.index", No_CritMod);

                // Compares stored rows with the sorted files one by one. After the first
                // difference, testmodification is set and the remaining rows are ignored.
                ContexteMetier.SQLReader(value, delegate(SQLReaderResult data)
                {
                    if (testmodification == false)
                    {
                        string Md5 = data.DataReader.GetString(0);
                        int Length = data.DataReader.GetInt32(1);
                        int Index = data.DataReader.GetInt32(2);
                        // More stored photos than files counts as a change. Fewer stored photos
                        // than files is checked once all stored rows are read.
                        if (cpt >= name_files.Count)
                        {
                            testmodification = true;
                            return;
                        }
                        // A photo is unchanged only when both its MD5 and its byte length agree.
                        if (name_files[cpt].Md5 != Md5 || name_files[cpt].PhotoBytes.Length != Length)
                        {
                            
                            testmodification = true;
                            return;
                        }
                        cpt++;
                    }
                });
                // With 3 files, 3 matching stored rows give cpt 3 and nothing is saved. 2 matching
                // rows give cpt 2, which is below 3, so the set has changed. A 4th row would find
                // cpt at 3 and mark the set as changed.
                if (cpt > 0 && cpt < name_files.Count)
                    testmodification = true;

                // cpt is 0 when the variant has no stored photo, or when the first one already
                // differs; in that second case testmodification is set and Modifier is required.
                if ((cpt == 0 && !testmodification) || (testmodification  && this._Configuration.Modifier))
                {
                    // The new sequence takes every file in sorted order. It is linked to the
                    // variant through critmod.no_critmod, and the old sequence number is handed to
                    // it.
                    MetierSequencePhoto mediaToTele = new MetierSequencePhoto(ContexteMetier.UserParams);

                    mediaToTele.SetOldNoSequencePhoto(No_SequencePhoto);
                    foreach (filePhoto str in name_files)
                    {
                        mediaToTele.AddPhoto(str.FileName);
                    }

                    try
                    {
                        mediaToTele.SetLien("critmod", "no_critmod", No_CritMod.Value);

                        mediaToTele.Sauvegarde(ContexteMetier, true);
                    }
                    catch
                    {
                        // Rethrown to the outer catch, which logs the file names and the
                        // exception.
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                // The file names are logged at info level before the exception chain, so the log
                // shows which set failed.
                foreach (filePhoto x in name_files)
                {
                    _Ulog.Info(new FileInfo(x.FileName).Name);
                }
                _WriteException(e);
            }
            finally
            {
                // Runs on success and on failure, so the encoded images are not kept in memory
                // between variants.
                foreach (filePhoto x in name_files)
                {
                    x.PhotoBytes = null;
                }
            }
        }

        /// <summary>
        /// Joins the names into one log line. ", " goes between items and "&lt;br/&gt;" goes before
        /// every tenth one, starting with the first. With 12 names this gives "Msg&lt;br/&gt;a,
        /// ..., j, &lt;br/&gt;k, l". Typeligne chooses the log level, and a value outside these
        /// four cases writes nothing.
        /// </summary>
        void AddListe(List<string> Liste, string Message, Typeligne Typeligne)
        {
            if (Liste.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(Message);

                int i = 0;
                foreach (string str in Liste)
                {
                    if (i != 0)
                    {
                        sb.Append(", ");
                    }
                    if (i % 10 == 0)
                    {
                        sb.Append("<br/>");
                    }
                    i++;
                    sb.Append(str);
                }
                switch (Typeligne)
                {
                    case Typeligne.Statistiques:
                        _Ulog.Info(sb.ToString());
                        break;
                    case Typeligne.Avertissements:
                        _Ulog.Warning(sb.ToString());
                        break;
                    case Typeligne.Erreurs:
                        _Ulog.Error(sb.ToString());
                        break;
                    case Typeligne.Critique:
                        _Ulog.Critical(sb.ToString());
                        break;
                }
            }
        }

        void _Message(string Msg)
        {
            _Ulog.Info(Msg);
        }

        /// <summary>
        /// Wraps one Instructions in a synchronous-priority Operation and processes it with the
        /// environment and connection stored by Run.
        /// </summary>
        NoReturns _SendToReplicateur(ProgressTraitment Source, Instructions Instructions)
        {
            Operation operation = new Operation();
            operation.Instructions.Add(Instructions);
            operation.Priority = RepPriorities.QOS_Synchro;

            return operation.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }

        /// <summary>
        /// Same as the overload above, for a single Instruction.
        /// </summary>
        NoReturns _SendToReplicateur(ProgressTraitment Source, Instruction Instruction)
        {
            Operation operation = new Operation();
            operation.Instructions.Add(Instruction);
            operation.Priority = RepPriorities.QOS_Synchro;

            return operation.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }

        /// <summary>
        /// Walks the InnerException chain and writes one error per level. Newlines become
        /// "&lt;br/&gt;" and the source and stack trace are added in italics.
        /// </summary>
        private void _WriteException(Exception e)
        {
            for (; e != null; e = e.InnerException)
            {
                _Ulog.Error(e.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + e.Source.Replace("\n", "<br/>") + e.StackTrace.Replace("\n", "<br/>") + "</i>");
            }
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal: null becomes "", and backslashes and
        /// quotes are doubled. "O'Neil" becomes "O''Neil" and "a\b" becomes "a\\b".
        /// </summary>
        private static string _EchappeSql(string Valeur)
        {
            if (Valeur == null)
                return "";
            return Valeur.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
