using System;
using System.Net;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Sous-réseau : une adresse et son masque, de la même famille
    /// </summary>
    public class IPSubnet
    {
        public readonly IPAddress Address;
        private readonly byte[] _AddressBytes;
        private readonly byte[] _MaskBytes;

        public IPSubnet(IPAddress address, IPAddress mask)
        {
            if (address == null || mask == null)
                throw new ArgumentNullException();
            _AddressBytes = address.GetAddressBytes();
            _MaskBytes = mask.GetAddressBytes();
            if (_AddressBytes.Length != _MaskBytes.Length)
                throw new ArgumentException("l'adresse et le masque ne sont pas de la même famille");
            Address = address;
        }

        public bool IsOnSubnet(IPAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            if (bytes.Length != _AddressBytes.Length)
                return false;
            for (int i = 0; i < bytes.Length; i++)
            {
                if ((bytes[i] & _MaskBytes[i]) != (_AddressBytes[i] & _MaskBytes[i]))
                    return false;
            }
            return true;
        }
    }
}
