/*
 * An FTP client built on FtpWebRequest. Every operation goes through _Request, which builds the
 * URI from URL (host, port, folder path and escaped file name), applies the protocol's passive and
 * TLS flags, and tags the request with a per-client connection group. KeepAlive lets requests
 * share connections from Login until Close, which closes that group on the last URI's service
 * point. Listings are read as text lines and parsed for Unix or DOS formats. Uploads can go to a
 * temporary name that is renamed once the file is complete and its size has been checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using LoadResources;
using NetworkLayer.Interfaces;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Client FTP sur le dossier URL.Path du serveur URL (FtpWebRequest, une connexion gardée
    /// ouverte de Login à Close). Protocoles : ftp (mode actif), pftp (passif), ftps et pftps
    /// (TLS explicite). Sans utilisateur, la connexion est anonyme.
    /// </summary>
    public class FtpClient
    {
        /// <summary>
        /// One plain file from a detailed listing.
        /// </summary>
        public class InfoFileFTP
        {
            public string Name { get; internal set; }
            public DateTime Date { get; internal set; }
        }

        /// <summary>
        /// Percent is 0–100 and is computed from the bytes sent out of the stream length.
        /// </summary>
        public class UploadProgressEventArgs : EventArgs
        {
            public readonly string RemoteFileName;
            public readonly int PercentProgress;

            public UploadProgressEventArgs(string RemoteFileName, int PercentProgress)
            {
                this.RemoteFileName = RemoteFileName;
                this.PercentProgress = PercentProgress;
            }
        }

        public delegate void UploadProgressEventHandler(FtpClient Sender, UploadProgressEventArgs Args);

        public event UploadProgressEventHandler UploadProgress;

        public VNWURL URL { get; set; }

        /// <summary>Transferts en binaire (TYPE I) ; faux : en texte (TYPE A).</summary>
        public bool BinaryMode { get; set; } = true;

        /// <summary>
        /// Dépôt sous un nom temporaire (extension GetExtentionTmp), renommé une fois complet, pour
        /// que le destinataire ne lise jamais un fichier à moitié envoyé.
        /// </summary>
        public bool TmpCSV { get; set; }

        /// <summary>Sans contrôle de la taille déposée après chaque envoi.</summary>
        public bool SansBuffer { get; set; }

        private readonly string _Proxy;
        /// <summary>
        /// A unique group per client, so Close shuts only this client's pooled connections.
        /// </summary>
        private readonly string _ConnectionGroup = Guid.NewGuid().ToString("N");
        /// <summary>
        /// The URI of the last request built, used by Close to find the service point.
        /// </summary>
        private Uri _LastUri;

        /// <param name="Proxy">URL complète du mandataire ; vide ou null : connexion directe.</param>
        public FtpClient(string Proxy)
        {
            _Proxy = Proxy;
        }

        public string GetExtentionTmp()
        {
            return TmpCSV ? "tmp" : "";
        }

        /// <summary>
        /// Ouvre la connexion et vérifie l'accès au dossier ; lève une WebException si le serveur
        /// refuse.
        /// </summary>
        public void Login(ICancelableTraitment Traitment)
        {
            Traitment.CancelCheck();
            // Asking for the working directory is only an access check; the response is discarded.
            using (FtpWebResponse r = _Execute(_Request("", WebRequestMethods.Ftp.PrintWorkingDirectory)))
            {
            }
        }

        public void Close()
        {
            // Nothing is closed if no request was ever built.
            if (_LastUri != null)
                ServicePointManager.FindServicePoint(_LastUri).CloseConnectionGroup(_ConnectionGroup);
        }

        /// <summary>Noms des fichiers du dossier.</summary>
        public string[] GetFileList(ICancelableTraitment Traitment)
        {
            Traitment.CancelCheck();
            List<string> names = new List<string>();
            foreach (string line in _ReadLines(_Request("", WebRequestMethods.Ftp.ListDirectory)))
            {
                // Some servers list full paths, so only the part after the last '/' is kept.
                string name = line.Substring(line.LastIndexOf('/') + 1);
                if (name != "" && name != "." && name != "..")
                    names.Add(name);
            }
            return names.ToArray();
        }

        /// <summary>
        /// Noms des fichiers du dossier qui répondent au masque ('*' : toute suite, '?' : un
        /// caractère), en respectant la casse.
        /// </summary>
        public string[] GetFileList(ICancelableTraitment Traitment, string Mask)
        {
            // '*' and '?' come out of Regex.Escape as "\*" and "\?" and are turned back into
            // wildcards: "*.csv" becomes ^.*\.csv$, which matches "a.csv" but not "a.CSV".
            Regex r = new Regex("^" + Regex.Escape(Mask).Replace("\\*", ".*").Replace("\\?", ".") + "$");
            return Array.FindAll(GetFileList(Traitment), n => r.IsMatch(n));
        }

        /// <summary>
        /// Les fichiers du dossier avec leur date (heure du serveur), d'après la liste détaillée
        /// au format Unix ou DOS. Les dossiers et les liens ne sont pas rendus.
        /// </summary>
        public InfoFileFTP[] GetFileListAll(ICancelableTraitment Traitment)
        {
            Traitment.CancelCheck();
            List<InfoFileFTP> files = new List<InfoFileFTP>();
            foreach (string line in _ReadLines(_Request("", WebRequestMethods.Ftp.ListDirectoryDetails)))
            {
                // Now is passed in so that listings without a year get a year relative to the
                // current date.
                InfoFileFTP f = _ParseListLine(line, DateTime.Now);
                if (f != null)
                    files.Add(f);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Groups: 1 type character, 2 size, 3 month abbreviation, 4 day, 5 time or year, 6 name.
        /// </summary>
        private static readonly Regex _UnixLine = new Regex(@"^([-dlcbps])\S*\s+\d+\s+\S+\s+\S+\s+(\d+)\s+(\w{3})\s+(\d{1,2})\s+(\d{1,2}:\d{2}|\d{4})\s(.+)$");
        private static readonly Regex _DosLine = new Regex(@"^(\d{2})-(\d{2})-(\d{2,4})\s+(\d{1,2}):(\d{2})(AM|PM)?\s+(<DIR>|\d+)\s+(.+)$", RegexOptions.IgnoreCase);

        private static InfoFileFTP _ParseListLine(string Line, DateTime Now)
        {
            Match m = _UnixLine.Match(Line);
            if (m.Success)
            {
                // Only regular files ('-') are kept; directories, links and devices give null.
                if (m.Groups[1].Value != "-")
                    return null;
                // The English month abbreviation is read with the invariant culture, whatever the
                // local culture.
                int month = DateTime.ParseExact(m.Groups[3].Value, "MMM", CultureInfo.InvariantCulture).Month;
                int day = Convert.ToInt32(m.Groups[4].Value);
                DateTime date;
                string yt = m.Groups[5].Value;
                if (yt.Contains(":"))
                {
                    // Sans année : les six derniers mois, donc l'an passé si la date tombe après aujourd'hui
                    string[] hm = yt.Split(':');
                    date = new DateTime(Now.Year, month, day, Convert.ToInt32(hm[0]), Convert.ToInt32(hm[1]), 0);
                    // One day of slack allows for time-zone differences. Example: in March, a line
                    // "Nov 5 14:02" would give a November date this year, later than tomorrow, so
                    // it becomes November of last year.
                    if (date > Now.AddDays(1))
                        date = date.AddYears(-1);
                }
                else
                    date = new DateTime(Convert.ToInt32(yt), month, day);
                // The pattern takes one space before the name, so any extra leading spaces are
                // trimmed off here.
                return new InfoFileFTP { Name = m.Groups[6].Value.TrimStart(), Date = date };
            }
            m = _DosLine.Match(Line);
            if (m.Success)
            {
                if (m.Groups[7].Value.ToUpper() == "<DIR>")
                    return null;
                int year = Convert.ToInt32(m.Groups[3].Value);
                // Two-digit years use 70 as the pivot: "69" gives 2069 and "70" gives 1970.
                if (year < 100)
                    year += year < 70 ? 2000 : 1900;
                int hour = Convert.ToInt32(m.Groups[4].Value);
                string ampm = m.Groups[6].Value.ToUpper();
                // 3 PM gives 15, 12 PM stays 12 and 12 AM gives 0; without AM or PM the hour is
                // taken as 24-hour.
                if (ampm == "PM" && hour < 12)
                    hour += 12;
                else if (ampm == "AM" && hour == 12)
                    hour = 0;
                // Month comes before day (MM-DD-YY).
                DateTime date = new DateTime(year, Convert.ToInt32(m.Groups[1].Value), Convert.ToInt32(m.Groups[2].Value), hour, Convert.ToInt32(m.Groups[5].Value), 0);
                return new InfoFileFTP { Name = m.Groups[8].Value, Date = date };
            }
            return null;
        }

        /// <summary>
        /// Télécharge RemoteFileName vers LocalFileName (remplacé). Un téléchargement interrompu
        /// ne laisse pas de fichier local.
        /// </summary>
        public void Download(ICancelableTraitment Traitment, string RemoteFileName, string LocalFileName)
        {
            Traitment.CancelCheck();
            try
            {
                using (FtpWebResponse response = _Execute(_Request(RemoteFileName, WebRequestMethods.Ftp.DownloadFile)))
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(LocalFileName))
                {
                    byte[] buffer = new byte[65536];
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, n);
                        Traitment.CancelCheck();
                    }
                }
            }
            catch
            {
                // Any failure, including a cancellation from CancelCheck, removes the partial
                // local file before the exception goes on.
                File.Delete(LocalFileName);
                throw;
            }
        }

        /// <summary>
        /// The file is read from its start and closed once the upload ends or fails.
        /// </summary>
        public void Upload(ICancelableTraitment Traitment, string LocalFileName, string RemoteFileName)
        {
            using (FileStream input = File.OpenRead(LocalFileName))
            {
                Upload(Traitment, input, RemoteFileName);
            }
        }

        /// <summary>
        /// Dépose le contenu de Data (depuis sa position) sous RemoteFileName. Sauf SansBuffer, la
        /// taille déposée est relue et comparée à celle envoyée.
        /// </summary>
        public void Upload(ICancelableTraitment Traitment, Stream Data, string RemoteFileName)
        {
            Traitment.CancelCheck();
            // With TmpCSV, "a.csv" is written as "a.csv.tmp" and renamed at the end.
            string target = TmpCSV ? RemoteFileName + "." + GetExtentionTmp() : RemoteFileName;
            // A non-seekable stream gives -1, so no ContentLength is set and only the final 100 %
            // progress is raised.
            long total = Data.CanSeek ? Data.Length - Data.Position : -1;
            long sent = 0;
            FtpWebRequest request = _Request(target, WebRequestMethods.Ftp.UploadFile);
            if (total >= 0)
                request.ContentLength = total;
            using (Stream output = request.GetRequestStream())
            {
                byte[] buffer = new byte[65536];
                int n;
                while ((n = Data.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, n);
                    sent += n;
                    Traitment.CancelCheck();
                    // Example: 32768 bytes sent of 131072 reports 25.
                    if (total > 0)
                        _OnUploadProgress(RemoteFileName, (int)(sent * 100 / total));
                }
            }
            // Getting the response completes the upload command; any server refusal surfaces here,
            // before the size check or the rename.
            using (FtpWebResponse r = _Execute(request))
            {
            }
            if (!SansBuffer)
            {
                long remote;
                using (FtpWebResponse r = _Execute(_Request(target, WebRequestMethods.Ftp.GetFileSize)))
                    remote = r.ContentLength;
                // The size read back must equal the bytes actually sent; otherwise the upload
                // fails, and with TmpCSV the temporary name is left in place without being
                // renamed.
                if (remote != sent)
                    throw new IOException(LoadPack.StringFormat("Le fichier «{0}» déposé sur le serveur fait {1} octets au lieu de {2}", RemoteFileName, remote, sent));
            }
            if (TmpCSV)
            {
                FtpWebRequest rename = _Request(target, WebRequestMethods.Ftp.Rename);
                // RenameTo takes the final name alone, so the file stays in the same folder.
                rename.RenameTo = RemoteFileName;
                using (FtpWebResponse r = _Execute(rename))
                {
                }
            }
            // Progress 100 is raised after every successful upload, even when the length was
            // unknown.
            _OnUploadProgress(RemoteFileName, 100);
        }

        public void DeleteRemoteFile(ICancelableTraitment Traitment, string RemoteFileName)
        {
            Traitment.CancelCheck();
            using (FtpWebResponse r = _Execute(_Request(RemoteFileName, WebRequestMethods.Ftp.DeleteFile)))
            {
            }
        }

        private void _OnUploadProgress(string RemoteFileName, int Percent)
        {
            if (UploadProgress != null)
                UploadProgress(this, new UploadProgressEventArgs(RemoteFileName, Percent));
        }

        private static FtpWebResponse _Execute(FtpWebRequest Request)
        {
            return (FtpWebResponse)Request.GetResponse();
        }

        private IEnumerable<string> _ReadLines(FtpWebRequest Request)
        {
            List<string> lines = new List<string>();
            using (FtpWebResponse response = _Execute(Request))
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    if (line.Trim() != "")
                        lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Requête sur un fichier du dossier de l'URL ("" : le dossier lui-même).
        /// </summary>
        private FtpWebRequest _Request(string FileName, string Method)
        {
            if (URL == null)
                throw new InvalidOperationException(LoadPack.Translate("Aucune adresse FTP n'est définie"));
            string protocol = (URL.Protocol ?? "").ToLower();
            bool passive, ssl;
            switch (protocol)
            {
                // No protocol means plain active FTP.
                case "":
                case "ftp":
                    passive = false; ssl = false; break;
                case "pftp":
                    passive = true; ssl = false; break;
                case "ftps":
                    passive = false; ssl = true; break;
                case "pftps":
                    passive = true; ssl = true; break;
                default:
                    throw new NotSupportedException(LoadPack.StringFormat("Le protocole «{0}» n'est pas pris en charge par le client FTP", URL.Protocol));
            }

            // An IPv6 address (containing ':' and not yet bracketed) is wrapped in brackets so the
            // URI can be built.
            string host = URL.Host.IndexOf(':') >= 0 && !URL.Host.StartsWith("[") ? "[" + URL.Host + "]" : URL.Host;
            StringBuilder path = new StringBuilder();
            // Both '/' and '\' separate folders, empty segments are dropped, and each segment is
            // escaped. "a\\b c/" becomes "a/b%20c/".
            foreach (string segment in (URL.Path ?? "").Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
                path.Append(Uri.EscapeDataString(segment)).Append('/');
            path.Append(Uri.EscapeDataString(FileName));
            // Port 0 or below uses the standard FTP port 21. The ftp scheme is always used, with
            // TLS set only through EnableSsl.
            Uri uri = new Uri("ftp://" + host + ":" + (URL.Port > 0 ? URL.Port : 21) + "/" + path);

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = Method;
            request.UsePassive = passive;
            request.EnableSsl = ssl;
            request.UseBinary = BinaryMode;
            request.KeepAlive = true;
            request.ConnectionGroupName = _ConnectionGroup;
            // An empty proxy setting means a direct connection with no proxy, not the system
            // default.
            request.Proxy = string.IsNullOrEmpty(_Proxy) ? null : new WebProxy(_Proxy);
            // Without a user, no credentials are set and the request stays anonymous.
            if (!string.IsNullOrEmpty(URL.User))
                request.Credentials = new NetworkCredential(URL.User, URL.Password);
            _LastUri = uri;
            return request;
        }
    }
}
