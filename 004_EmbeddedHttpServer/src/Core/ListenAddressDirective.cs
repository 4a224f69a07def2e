using System.Net;
using System.Text;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Adresse et port d'écoute, en HTTP ou HTTPS
    /// </summary>
    public class ListenAddressDirective
    {
        public IPAddress Address = IPAddress.Any;
        public int Port;
        public bool SSL;

        public ListenAddressDirective() { }

        public ListenAddressDirective(IPAddress address, int port, bool ssl)
        {
            Address = address;
            Port = port;
            SSL = ssl;
        }

        public override string ToString()
        {
            var txt = new StringBuilder();
            txt.Append(new IPEndPoint(Address, Port).ToString());
            if (SSL)
                txt.Append(" ssl");
            return txt.ToString();
        }
    }
}
