using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DalvaFen.Constantes;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using RepDaemon;
using TemplateObjet;

namespace TemplateRecord.Tests
{
    /// <summary>
    /// Le remplaçant du service (stubs/RepDaemon) lancé dans le processus sur 127.0.0.1, sur la base
    /// de test, et le lien du programme (SGBDM.Replicateur) dans l'état d'après la connexion, posé par
    /// le test : ce que ContexteFrontEnd écrit passe par le réplicateur.
    /// </summary>
    public class ServiceTest : IDisposable
    {
        readonly RepDaemonServer _Server;
        public RepDaemonServer Server { get { return _Server; } }
        ApiHost _Api;

        /// <summary>Le service du magasin NoMagasin ; l'utilisateur connecté est le profil 1.</summary>
        public ServiceTest(string Url, string NoMagasin = "1")
        {
            _Server = new RepDaemonServer(new RepDaemonSettings { Listen = "127.0.0.1", Port = 0, BaseURL = Url, LicenceFile = Path.GetTempFileName(), NUR = 5, NoMagasin = NoMagasin });
            _Server.Start();
            RepStream rs = SGBDM.Replicateur;
            rs.OpenMultiHosts(new ProgressTraitment(), "127.0.0.1:" + _Server.LocalEndPoint.Port, "", "", new OpenConfig { bInstallMode = true });
            TcpClient client = (TcpClient)typeof(RepStream).GetField("_Client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rs);
            string session = _Server.OpenSession((IPEndPoint)client.Client.LocalEndPoint, "1");
            Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test", BaseParams = Url });
            Set(rs, "CurrentRights", new Rights(true));
            Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = NoMagasin });
            Set(rs, "WebAPI", new WebAPI("http://127.0.0.1:1", session));
            Set(rs, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);
        }

        /// <summary>L'API web du service, démarrée ; le lien du programme (WebAPI) y a sa session.</summary>
        public void WebApi()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            _Server.Settings.ApiPort = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            _Api = new ApiHost(_Server.Settings, _Server.Daemon);
            _Api.Start();
            for (int i = 0; ; i++)
                try { new TcpClient("127.0.0.1", _Server.Settings.ApiPort).Close(); break; }
                catch (SocketException) when (i < 100) { System.Threading.Thread.Sleep(50); }
            Set(SGBDM.Replicateur, "WebAPI", new WebAPI(_Api.WebServiceURI, _Api.OpenSession(new Rights(true))));
        }

        static void Set(object Target, string Property, object Value)
        {
            Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
        }

        public void Dispose()
        {
            SGBDM.Replicateur.Close();
            _Api?.Dispose();
            _Server.Dispose();
        }
    }
}
