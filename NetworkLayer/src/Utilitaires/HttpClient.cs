using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Text;

namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Ce que GetFileInfos apprend d'un fichier distant sans le télécharger.
    /// </summary>
    public class HttpFileInfos
    {
        public string FileName { get; internal set; }
    }

    /// <summary>
    /// Client HTTP(S) (WebClient) : DownloadString, UploadValues, plus le téléchargement d'un
    /// fichier sous le nom donné par le serveur. Les erreurs sont des WebException dont la
    /// Response garde le code et le corps de la réponse.
    /// </summary>
    public class HttpClient : WebClient
    {
        /// <summary>
        /// Fichier téléchargé : Path est le fichier local, ServerFilename le nom annoncé par le serveur.
        /// </summary>
        public class DownloadedFile
        {
            public string Path { get; internal set; }
            public string ServerFilename { get; internal set; }
        }

        private string _CredentialsHost;
        private string _CredentialsHeader;

        /// <summary>
        /// Les requêtes vers l'hôte Address s'authentifient (Basic) avec User et Password, dès la
        /// première requête.
        /// </summary>
        public void SetCredentials(string Address, string User, string Password)
        {
            _CredentialsHost = Address;
            _CredentialsHeader = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(User + ":" + Password));
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (_CredentialsHeader != null && string.Equals(address.Host, _CredentialsHost, StringComparison.OrdinalIgnoreCase))
                request.Headers[HttpRequestHeader.Authorization] = _CredentialsHeader;
            return request;
        }

        /// <summary>
        /// Nom du fichier désigné par Url (requête HEAD, redirections suivies).
        /// </summary>
        public static HttpFileInfos GetFileInfos(string Url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "HEAD";
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return new HttpFileInfos { FileName = _ServerFilename(response) };
            }
        }

        /// <summary>
        /// Télécharge Url dans le dossier Directory, sous le nom donné par le serveur
        /// (Content-Disposition, sinon le dernier segment de l'adresse finale). Un fichier de
        /// même nom est remplacé ; un téléchargement interrompu ne laisse pas de fichier.
        /// </summary>
        public DownloadedFile DownloadFileTo(string Url, string Directory)
        {
            WebRequest request = GetWebRequest(new Uri(Url));
            using (WebResponse response = request.GetResponse())
            {
                string name = _ServerFilename(response);
                string path = System.IO.Path.Combine(Directory, name);
                try
                {
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = File.Create(path))
                    {
                        input.CopyTo(output);
                    }
                }
                catch
                {
                    File.Delete(path);
                    throw;
                }
                return new DownloadedFile { Path = path, ServerFilename = name };
            }
        }

        private static string _ServerFilename(WebResponse Response)
        {
            string name = null;
            string disposition = Response.Headers["Content-Disposition"];
            if (!string.IsNullOrEmpty(disposition))
            {
                try
                {
                    name = new ContentDisposition(disposition).FileName;
                }
                catch (FormatException)
                {
                }
            }
            if (string.IsNullOrEmpty(name))
                name = Uri.UnescapeDataString(Response.ResponseUri.AbsolutePath.TrimEnd('/'));
            // Seul le nom est gardé : le serveur ne choisit pas le dossier
            name = name.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (name == "")
                throw new WebException(LoadResources.LoadPack.StringFormat("Le serveur ne donne pas de nom pour «{0}»", Response.ResponseUri));
            return name;
        }
    }
}
