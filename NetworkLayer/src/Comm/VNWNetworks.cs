using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace NetworkLayer.Comm
{
    public static class VNWNetworks
    {
        /// <summary>
        /// Vrai pour un nom qui désigne la boucle locale : "localhost" ou une adresse de bouclage
        /// (127.x.x.x, ::1), avec ou sans crochets.
        /// </summary>
        public static bool IsLocalHost(string Host)
        {
            if (string.IsNullOrEmpty(Host))
                return false;
            string h = Host.Trim().TrimStart('[').TrimEnd(']');
            if (string.Equals(h, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            IPAddress ip;
            return IPAddress.TryParse(h, out ip) && IPAddress.IsLoopback(ip);
        }

        /// <summary>
        /// Vrai quand l'hôte est cette machine : boucle locale, nom de la machine ou une adresse
        /// portée par l'une de ses interfaces. Un nom qui ne se résout pas n'est pas local.
        /// </summary>
        public static bool IsLocalMachine(string Host)
        {
            if (string.IsNullOrEmpty(Host))
                return false;
            if (IsLocalHost(Host))
                return true;
            string h = Host.Trim().TrimStart('[').TrimEnd(']');
            if (string.Equals(h, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
                return true;
            IPAddress[] addresses;
            try
            {
                addresses = Dns.GetHostAddresses(h);
            }
            catch (SocketException)
            {
                return false;
            }
            foreach (IPAddress ip in addresses)
            {
                if (IPAddress.IsLoopback(ip))
                    return true;
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                        if (ua.Address.Equals(ip))
                            return true;
            }
            return false;
        }
    }
}
