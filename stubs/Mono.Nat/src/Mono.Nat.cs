// Stand-in for the Mono.Nat UPnP / NAT-PMP port mapping package, which is not served here: no
// router can be reached, so discovery searches nothing and DeviceFound is never raised. Only the
// members that EmbeddedHttpServer calls are declared.
using System;
using System.Net;
using System.Threading.Tasks;

namespace Mono.Nat
{
    public enum Protocol
    {
        Tcp
    }

    public class Mapping
    {
        public int PrivatePort { get; }
        public int PublicPort { get; }
        public string Description { get; }

        public Mapping(Protocol protocol, int privatePort, int publicPort) : this(protocol, privatePort, publicPort, 0, null) { }

        public Mapping(Protocol protocol, int privatePort, int publicPort, int lifetime, string description)
        {
            PrivatePort = privatePort;
            PublicPort = publicPort;
            Description = description;
        }
    }

    public interface INatDevice
    {
        IPEndPoint DeviceEndpoint { get; }
        Task<IPAddress> GetExternalIPAsync();
        Task<Mapping> GetSpecificMappingAsync(Protocol protocol, int publicPort);
        Task<Mapping> CreatePortMapAsync(Mapping mapping);
        Task<Mapping> DeletePortMapAsync(Mapping mapping);
    }

    public class DeviceEventArgs : EventArgs
    {
        public INatDevice Device { get; }

        public DeviceEventArgs(INatDevice device)
        {
            Device = device;
        }
    }

    public static class NatUtility
    {
        public static event EventHandler<DeviceEventArgs> DeviceFound;

        public static void StartDiscovery()
        {
        }

        public static void StopDiscovery()
        {
        }
    }
}
