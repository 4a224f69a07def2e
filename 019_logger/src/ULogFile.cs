/*
 * Writes log lines to a numbered series of files in one directory and keeps a chain of RSA
 * signatures across AUDIT lines. ConvertFilenameToDetail parses names of the form
 * counter-timestamp+name.log. GetLastLogFile picks the highest counter, and OpenForWriteAtDate
 * then either reopens that file for appending or starts the next counter. Write opens the file for
 * the line's day, signs AUDIT lines once a private key is set, and queues lines until a flush
 * condition. Past LogMaxSize it rolls to a new file. Each signature covers the previous signature
 * plus the unsigned line, so opening a file first recovers _LastSignature from the files on disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Linq;
using System.Globalization;

namespace logger
{
    public class ULogFile : IDisposable
    {
        /// <summary>
        /// Passed to LogFileOpened; IsNewFile is true when a fresh file was created and false when
        /// an existing file of the same day was reopened for appending.
        /// </summary>
        public class OpenedLogFileEventArgs
        {
            public Boolean IsNewFile { get; private set; }
            public string Filename { get; private set; }

            internal OpenedLogFileEventArgs(Boolean isNewFile, string filename)
            {
                this.IsNewFile = isNewFile;
                this.Filename = filename;
            }
        }

        /// <summary>
        /// Orders details by ascending Counter, the same ordering as SortByCounter.
        /// </summary>
        public class UlogFileDetailIndexComparer : IComparer<ULogFile.ULogFileDetail>
        {
            /// <summary>
            /// implements IComparer<ULogFileDetail>
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(ULogFile.ULogFileDetail x, ULogFile.ULogFileDetail y)
            {
                return x.Counter.CompareTo(y.Counter);
            }
        }
        /// <summary>
        /// Metadata taken from a log file name: for
        /// "000000003-&lt;yyyyMMddHHmm&gt;&lt;name&gt;.log", Counter is 3 and DateTag is everything
        /// between the first '-' and the next '-' or '.'.
        /// </summary>
        public class ULogFileDetail
        {
            public String DateTag;
            public int Counter;
            public String Filename;
            /// <summary>
            /// Holds the parsed date once Date has been read; stays null until then.
            /// </summary>
            private DateTime? _ResolvedDate;

            public DateTime Date 
            { 
                get 
                {
                    if (!_ResolvedDate.HasValue)
                    {
                        DateTime tmpDate = DateTime.MinValue;

                        // The first 12 characters are tried as yyyyMMddHHmm, which matches names
                        // built by OpenForWriteAtDate with the canonical name appended; a bare
                        // eight-digit yyyyMMdd tag is the fallback.
                        if (DateTag.Length >= 12 && DateTime.TryParseExact(DateTag.Substring(0, 12), ULogFile.LogDateTagFile, 
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out tmpDate))
                        {
                            _ResolvedDate = tmpDate;
                        }
                        else if (DateTime.TryParseExact(DateTag, "yyyyMMdd",
                            CultureInfo.InvariantCulture, DateTimeStyles.None, out tmpDate))
                        {
                            _ResolvedDate = tmpDate;    
                        }
                    }
                    // When neither format parses, _ResolvedDate is still null and reading Value
                    // throws InvalidOperationException.
                    return _ResolvedDate.Value;
                } 
            }

            /// <summary>
            /// Compares the raw DateTag strings; because tags start with a fixed-width timestamp,
            /// this follows time order whenever those timestamps differ.
            /// </summary>
            public static int SortByDate(ULogFileDetail d1, ULogFileDetail d2)
            {
                return d1.DateTag.CompareTo(d2.DateTag);
            }

            public static int SortByCounter(ULogFileDetail d1, ULogFileDetail d2)
            {
                return d1.Counter.CompareTo(d2.Counter);
            }
        }

        #region delegate definition

        public delegate void OpenedLogFileEventHandler(OpenedLogFileEventArgs args);
        #endregion

        #region public members

        /// <summary>
        /// Evénement levé à l'ouverture d'un fichier de journalisation
        /// </summary>
        public event OpenedLogFileEventHandler LogFileOpened;

        #region public constants
        /// <summary>
        /// Taille Maximale d'un fichier de log.
        /// </summary>
        public const Int32 LogMaxSize = 104857600; // 100Mo

        /// <summary>
        /// Format d'horodatage pour les fichiers logs
        /// </summary>
        public const string LogDateTagFile = "yyyyMMddHHmm";
        #endregion

        #region public static utilities

        /// <summary>
        /// Analse le nom de fichier pour en extraire les métadonnées.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static ULogFileDetail ConvertFilenameToDetail(string filename)
        {
            // Only plain .log files and compressed .log.bz2 files are candidates; any other name
            // yields null.
            if (filename.EndsWith(".log") || filename.EndsWith(".log.bz2"))
            {
                // For "000000003-<tag>.log.bz2" the tokens are the counter, the tag, "log" and
                // "bz2"; at least three tokens are required.
                string[] tokens = Path.GetFileName(filename).Split(new char[] {'-', '.'});
                if (tokens.Length > 2)
                {
                    Int32 counter;
                    // A name whose first token is not an integer is not treated as a log file.
                    if (Int32.TryParse(tokens[0], out counter))
                    {
                        return new ULogFileDetail()
                        {
                            Counter = counter,
                            DateTag = tokens[1],
                            Filename = filename
                        };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Recherche des fichiers journaux dans le répertoire spécifié
        /// </summary>
        /// <param name="directory">répertoire de recherche</param>
        /// <param name="counterMax">Valeur maximale de la recherche.</param>
        /// <returns>Rend le fichier le plus récent</returns>
        public static ULogFileDetail GetLastLogFile(string directory, Int32 counterMax=-1)
        {
            // A null or missing directory gives null rather than an exception.
            if (directory == null || !Directory.Exists(directory))
            {
                return null;
            }
            ULogFileDetail retval = null;

            foreach (var filename in Directory.GetFiles(directory))
            {
                ULogFileDetail data = ConvertFilenameToDetail(filename);
                if (data != null)
                {
                    // counterMax of -1 means no upper limit; otherwise files numbered above it are
                    // skipped.
                    if (counterMax == -1 || data.Counter <= counterMax)
                    {
                        // The highest counter wins regardless of DateTag; with equal counters the
                        // strict comparison keeps the first one enumerated.
                        if (retval == null || data.Counter > retval.Counter)
                        {
                            retval = data;
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns the first file whose counter matches; Directory.GetFiles gives no fixed order,
        /// so with duplicate counters the result depends on enumeration.
        /// </summary>
        public static ULogFileDetail SearchFileWithCounter(string directory, Int32 counter)
        {
            if (directory == null)
            {
                return null;
            }

            foreach (var filename in Directory.GetFiles(directory))
            {
                ULogFileDetail data = ConvertFilenameToDetail(filename);
                if (data != null && data.Counter == counter)
                {
                    return data;
                }
            }

            return null;
        }

        public static ULogFileDetail GetPreviousFile(string directory, ULogFileDetail file)
        {
            if (directory == null)
            {
                return null;
            }

            // Counter 0 has no predecessor, and only Counter - 1 is searched, so a gap in
            // numbering yields null.
            if (file != null && file.Counter > 0)
            {
                return SearchFileWithCounter(directory, file.Counter - 1);
            }
            return null;
        }

        /// <summary>
        /// Permet de retrouver la dernière signature d'un fichier donné.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static byte[] SearchLastSignatureForFile(string filename)
        {
            // The cache maps a file name to [last write time UTC, signature] and is reused only
            // while the file's last write time is unchanged, so any append forces a rescan. The
            // lock covers only the lookup, so two threads may scan the same file at once.
            lock (_CachedLastSignatures)
            {
                if (_CachedLastSignatures.ContainsKey(filename))
                {
                    object[] data = _CachedLastSignatures[filename];
                    DateTime lastTime = File.GetLastWriteTimeUtc(filename);
                    if ((DateTime)data[0] == lastTime)
                    {
                        return data[1] as byte[];
                    }
                }
            }

            byte[] retVal = null;
            try
            {
                // Scans the whole file and keeps the signature of the last AUDIT line seen. Any
                // failure opening or reading returns whatever was found so far.
                using (LogStream ls = new LogStream(filename))
                {
                    while (true)
                    {
                        try
                        {
                            // A line that fails to parse is skipped by the inner catch, and
                            // reading continues.
                            ULogParsedLine line = ls.ReadLogLine();
                            if (line == null) break;

                            if (line.Level == LogLevel.AUDIT)
                            {
                                // The last AUDIT line decides the result, even when it carries no
                                // signature and so sets retVal back to null.
                                retVal = line.Signature;
                            }
                        }
                        catch
                        {
                            // On passe à la ligne suivante
                        }
                    }
                }
            }
            catch
            {
            }

            // The result is cached even when null, so a file without AUDIT lines is not rescanned
            // until it is written again.
            lock (_CachedLastSignatures)
            {
                // The write time is read after the scan, so it matches the content that was just
                // read.
                object[] data = new object[] { File.GetLastWriteTimeUtc(filename), retVal };
                if (!_CachedLastSignatures.ContainsKey(filename))
                {
                    _CachedLastSignatures.Add(filename, data);
                }
                else
                {
                    _CachedLastSignatures[filename] = data;
                }
            }

            return retVal;
        }

        #endregion

        /// <summary>
        /// Constructeur du fichier log.
        /// </summary>
        /// <param name="path">Répertoire de destination des fichiers log.</param>
        /// <param name="canonicalName">Nom associé à ce flux de journalisation</param>
        /// <param name="pubKey">Clé public utilisée pour vérifier les opérations</param>
        internal ULogFile(string path, string canonicalName, AsymmetricAlgorithm pubKey)
        {
            // Stored settings; the public key is kept alongside the writing state.
            this.LogsPath = path;
            this.CanonicalName = canonicalName;
            this._PubKey = pubKey;

            // Vérification de l'existance du répertoire de destination
            if (!Directory.Exists(path))
            {
                // Creates the directory up front so that later File.Open calls in
                // OpenForWriteAtDate can create files in it.
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Permet de redéfinir le journal comme une base autoritaire.
        /// Il peut alors signer les opérations consignées
        /// </summary>
        /// <param name="privateKey">Clé private utilisée pour signer les opérations</param>
        public void SetAuthoritative(AsymmetricAlgorithm privateKey)
        {
            // From here on Write signs AUDIT lines, and Authoritative reports true.
            _PrivateKey = privateKey;
        }

        /// <summary>
        /// Permet de pousser les écritures sur le fichier log sans attendre la fin du bufferisation
        /// </summary>
        public void Flush()
        {
            // Drains every queued line into the writer and then pushes the writer to disk; if no
            // file is open, queued lines stay in the queue.
            lock (_SyncLogObj)
            {
                if (_LogOutputStream != null)
                {
                    while (_LogOutputData.Count > 0)
                    {
                        _LogOutputStream.WriteLine(_LogOutputData.Dequeue());
                    }
                    _LogOutputStream.Flush();
                }
            }
        }

        /// <summary>
        /// Requiert l'accès exclusif au moteur de journalisation
        /// </summary>
        public void WaitAccess()
        {
            // Takes the same monitor that every writing method locks, so other threads block until
            // ReleaseAccess. The monitor is reentrant, so the holder can still call Write.
            Monitor.Enter(_SyncLogObj);
        }

        /// <summary>
        /// Libère l'accès exclusif au moteur de journalisation
        /// </summary>
        public void ReleaseAccess()
        {
            // Must run on the thread that called WaitAccess; Monitor.Exit throws
            // SynchronizationLockException otherwise.
            Monitor.Exit(_SyncLogObj);
        }

        /// <summary>
        /// Ferme le moteur de journalisation d'une manière propre.
        /// </summary>
        public void CloseWrite()
        {
            lock (_SyncLogObj)
            {
                if (_LogOutputStream != null)
                {
                    // Queued lines are written before closing; calling Flush here re-enters the
                    // lock, which Monitor allows.
                    this.Flush();
                    _LogOutputStream.Close();                    
                    _LogOutputStream = null;

                    // Resets to the sentinel day, so the next Write or OpenForWriteAtDate always
                    // opens a file again.
                    this._OpenForWriteDate = new DateTime(2000, 1, 1);
                    this.CurrentFilename = null;
                }
            }
        }

        public void Dispose()
        {
            CloseWrite();
        }

        /// <summary>
        /// Ouvre le moteur de journalisation pour écriture.
        /// L'écrit se place dans le fichier le plus récent à la
        /// date indiquée.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="newFile">Si &lt;&lt;True&gt;&gt; indique qu'un nouveau fichier de journalisation doit être crée, le journal précédent est sauvegardé</param>
        public void OpenForWriteAtDate(DateTime date, Boolean newFile = false)
        {
            lock (_SyncLogObj)
            {
                // Pas besoin de faire quoique ce soit. Le journal est déja
                // ouvert pour un écrit sur la date indiquée
                if (this._OpenForWriteDate == date.Date)
                {
                    return;
                }

                // Closes the current file first, so its queued lines are flushed into the old file
                // before switching.
                CloseWrite();

                // On recherche le dernier fichier de journalisation existant
                ULogFileDetail last = GetLastLogFile(LogsPath);
                Boolean veryNewLog = false;
                string newFilename = null;

                // The newest file is reopened only when no new file is forced, it is uncompressed,
                // and its tag starts with the same yyyyMMdd.
                if (!newFile && last != null && last.Filename.EndsWith(".log") &&
                    last.DateTag.StartsWith(date.ToString("yyyyMMdd")))
                {
                    newFilename = last.Filename;
                    _LastSignature = SearchLastSignatureForFile(newFilename);
                    // If the reopened file holds no signed AUDIT line yet, the chain continues
                    // from the file with the previous counter.
                    if (_LastSignature == null)
                    {
                        ULogFileDetail previousFile = GetPreviousFile(LogsPath, last);
                        if (previousFile != null)
                        {
                            _LastSignature = SearchLastSignatureForFile(previousFile.Filename);
                        }
                    }
                }
                else
                {
                    veryNewLog = true;
                    // The counter is 0 when no file exists, else the last counter plus one, padded
                    // to nine digits: after counter 41 the name is
                    // "000000042-<yyyyMMddHHmm><CanonicalName>.log", with the timestamp taken from
                    // date.
                    newFilename = Path.Combine(LogsPath, 
                        String.Format("{0:D9}-{1}{2}.log", (last==null ? 0 : last.Counter + 1), date.ToString(LogDateTagFile), this.CanonicalName));
                    // The new file continues the chain from the last AUDIT signature of the
                    // previous file; after a compressed file or none at all, the chain restarts
                    // from null.
                    if (last != null && last.Filename.EndsWith(".log"))
                    {
                        _LastSignature = SearchLastSignatureForFile(last.Filename);
                    }
                    else
                    {
                        _LastSignature = null;
                    }
                }

                CurrentFilename = newFilename;
                // Append mode creates the file if needed and positions at its end. FileShare.Read
                // lets readers such as SearchLastSignatureForFile open it while it is being
                // written.
                _LogOutputStream = new StreamWriter(File.Open(newFilename, FileMode.Append, FileAccess.Write, FileShare.Read), Encoding.UTF8);
                // With AutoFlush off on the writer, data reaches the file only through Flush.
                _LogOutputStream.AutoFlush = false;

                // Mémorise la date du dernier journalisation
                _OpenForWriteDate = date.Date;

                // Elève l'évènement d'ouverture du fichier de journalisation
                if (LogFileOpened != null)
                {
                    // Raised inside the lock, so handlers run while this instance is held and
                    // block other writers until they return.
                    LogFileOpened(new OpenedLogFileEventArgs(veryNewLog, newFilename));
                }
            }
        }

        /// <summary>
        /// Cette méthode permet d'écrire une ligne de journalisation en l'adaptant au format du fichier de journalisation.
        /// </summary>
        /// <param name="date">Date à laquelle la ligne de journalisation doit être attribué.</param>
        /// <param name="logLevel">Nivau de journalisation</param>
        /// <param name="logLine">Ligne de journalisation</param>
        public void Write(DateTime date, LogLevel logLevel, string logLine)
        {
            lock (_SyncLogObj)
            {
                // A line dated on a different day from the open file switches files before it is
                // queued.
                if (this._OpenForWriteDate != date.Date)
                {
                    OpenForWriteAtDate(date);
                }

                // Signe la ligne de journalisation si nécessaire.
                if (this._PrivateKey != null && logLevel == LogLevel.AUDIT)
                {
                    // Signing appends a "\t[sign:...]" tag and advances _LastSignature, so AUDIT
                    // lines must be signed in the order they are written.
                    logLine = SignLine(logLine);
                }

                _LogOutputData.Enqueue(logLine);
                // Flushes when the queue exceeds BufferSize (the 101st line with the default of
                // 100), when the level is WARNING or above in the LogLevel order, or when
                // AutoFlush is on.
                if (_LogOutputData.Count > BufferSize || logLevel >= LogLevel.WARNING || AutoFlush)
                {
                    Flush();

                    // Au délà d'une taille max, il faut créer un nouveau fichier de journal 
                    if (_LogOutputStream.BaseStream.Length > LogMaxSize)
                    {
                        CloseWrite();
                        OpenForWriteAtDate(date, newFile: true);
                    }
                }
            }
        }

        /// <summary>
        /// SHA-1 over the previous signature bytes followed by the UTF-8 line; with no previous
        /// signature only the line is hashed.
        /// </summary>
        public static Byte[] HashLogLine(string logLine, byte[] previousSign)
        {
            using (SHA1Managed xx = new SHA1Managed())
            {
                using (CryptoStream cs = new CryptoStream(Stream.Null, xx, CryptoStreamMode.Write))
                {
                    if (previousSign != null)
                    {
                        cs.Write(previousSign, 0, previousSign.Length);
                    }
                    byte[] reqBytes = Encoding.UTF8.GetBytes(logLine);
                    cs.Write(reqBytes, 0, reqBytes.Length);
                }
                // Hash is read after the CryptoStream is disposed, because disposal feeds the
                // final block to the hash.
                return xx.Hash;
            }
        }

        /// <summary>
        /// Finds "\t[sign:" and the next "]", base64-decodes the text between them, and removes the
        /// whole tag: "body\t[sign:XXXX]rest" gives "bodyrest". Returns true only when a signature
        /// was decoded.
        /// </summary>
        private static Boolean SignatureTool(string logLine, out byte[] sign, out string lineWithoutSign)
        {
            sign = null;
            lineWithoutSign = logLine;

            try
            {
                int startSignIndex = logLine.IndexOf(_StartSearchSignatureTag);
                // The tag must not start the line, since index 0 is rejected.
                if (startSignIndex > 0)
                {
                    startSignIndex += _StartSearchSignatureTag.Length;

                    int endSignIndex = logLine.IndexOf(_EndSearchSignatureTag, startSignIndex);
                    if (endSignIndex > 0)
                    {
                        string signInBase64 = logLine.Substring(startSignIndex, endSignIndex - startSignIndex);

                        sign = Convert.FromBase64String(signInBase64);
                        // lineWithoutSign is assigned only after decoding succeeds, so invalid
                        // base64 leaves the original line and a null signature.
                        lineWithoutSign = logLine.Substring(0, startSignIndex - _StartSearchSignatureTag.Length) + logLine.Substring(endSignIndex + 1);
                    }
                }
            }
            catch
            {
            }

            return sign != null;
        }

        public static Byte[] ExtractSignatureFromLine(string logLine)
        {
            byte[] sign;
            string lineWithoutSign;

            if (SignatureTool(logLine, out sign, out lineWithoutSign))
            {
                return sign;
            }

            return null;
        }

        /// <summary>
        /// Returns the line unchanged when it has no decodable signature tag.
        /// </summary>
        public static string RemoveSignatureFromLine(string logLine)
        {
            byte[] sign;
            string lineWithoutSign;

            SignatureTool(logLine, out sign, out lineWithoutSign);

            return lineWithoutSign;
        }

        #region public attributes

        /// <summary>
        /// True once SetAuthoritative has supplied a private key.
        /// </summary>
        public Boolean Authoritative { get { return _PrivateKey != null; } }
        public string LogsPath { get; private set; }
        public string CanonicalName { get; private set; }

        /// <summary>
        /// Activation du système d'auto-flush. Les lignes de journalisation
        /// sont directement envoyés dans les fichiers de log.
        /// </summary>
        public Boolean AutoFlush { get; set; }

        /// <summary>
        /// Indique le fichier journal actuellement utilisé par ce contenant.
        /// </summary>
        public string CurrentFilename { get; private set; }

        /// <summary>
        /// Number of queued lines tolerated before Write forces a flush.
        /// </summary>
        public Int32 BufferSize = 100;

        #endregion

        #endregion

        #region private members

        #region private consts

        /// <summary>
        /// Balise pour rechercher la signature d'une ligne.
        /// </summary>
        private const string _StartSearchSignatureTag = "\t[sign:";
        /// <summary>
        /// The end tag is searched only after the start tag, so earlier ']' characters do not
        /// count.
        /// </summary>
        private const string _EndSearchSignatureTag = "]";

        /// <summary>
        /// Permet de spécifier le format du champ signature ([sign:{signature en base64}])
        /// pour une ligne de log.
        /// </summary>
        public const string SignatureTag = "\t[sign:{0}]";

        #endregion

        private readonly object _SyncLogObj = new Object();
        /// <summary>
        /// Day of the open file; the sentinel value means that no file is open.
        /// </summary>
        private DateTime _OpenForWriteDate = new DateTime(2000, 1, 1);

        /// <summary>
        /// Lines waiting to be written; filled by Write and drained by Flush under _SyncLogObj.
        /// </summary>
        private Queue<string> _LogOutputData = new Queue<string>();

        /// <summary>
        /// Last signature in the chain; the next signed AUDIT line hashes it together with its own
        /// text.
        /// </summary>
        private Byte[] _LastSignature;
        private AsymmetricAlgorithm _PubKey;
        private AsymmetricAlgorithm _PrivateKey;

        /// <summary>
        /// Shared by all instances and guarded by locking the dictionary itself.
        /// </summary>
        private static Dictionary<string, object[]> _CachedLastSignatures = new Dictionary<string, object[]>();

        private StreamWriter _LogOutputStream;
        
        #endregion

        /// <summary>
        /// Signe la ligne d'opérations avec la clé privé
        /// </summary>
        /// <param name="logLine"></param>
        /// <returns></returns>
        private string SignLine(string logLine)
        {
            // Any existing tag is stripped first, so the hash covers exactly the text that
            // ComputeSignatureStatus rebuilds with RemoveSignatureFromLine.
            logLine = RemoveSignatureFromLine(logLine);

            AsymmetricAlgorithm key = this._PrivateKey;

            StringBuilder lineToRecord = new StringBuilder();
            lineToRecord.Append(logLine);
            
            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(key);
            rsaFormatter.SetHashAlgorithm("SHA1");
            
            // RSA PKCS#1 signature over the chained hash of the previous signature and this line.
            byte[] signature = (rsaFormatter.CreateSignature(HashLogLine(logLine, _LastSignature)));

            lineToRecord.AppendFormat(SignatureTag, Convert.ToBase64String(signature));

            // This signature becomes the link for the next AUDIT line, in this file or the next
            // one.
            _LastSignature = signature;

            return lineToRecord.ToString();
        }
    }
}
