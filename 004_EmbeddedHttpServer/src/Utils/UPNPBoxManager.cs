/*
 * Opens TCP port forwards on UPnP/NAT gateways for the server's listening ports and removes them
 * later. OpenPortsFor records the ports, then a background task clears earlier forwards and runs
 * gateway discovery for one minute. Each gateway found gets one mapping per port, with equal
 * public and private ports. Created mappings are kept in _NatRules, whose lock also guards
 * discovery and cleanup, and CleanUp later deletes them from their gateways.
 */
using EmbeddedHttpServer.Core;
using LoadResources;
using logger;
using Mono.Nat;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Utils
{
    public class UPNPBoxManager
    {
        private ULog _Logs;
        private readonly List<NatRule> _NatRules = new List<NatRule>();
        /// <summary>
        /// A set, so a port repeated across addresses or calls is mapped once; ports are never
        /// removed from it.
        /// </summary>
        private readonly HashSet<int> _Ports = new HashSet<int>();

        private class NatRule
        {
            public string Name;
            public INatDevice Device;
            public Mapping Mapping;
        }

        public readonly string ServiceName = "";
        /// <summary>
        /// Set from the constructor's isTLR flag; when true, an existing mapping for a port is
        /// deleted before the new one is created.
        /// </summary>
        public readonly bool OverrideExistingRule;

        public UPNPBoxManager(bool isTLR, string serviceName)
        {
            ServiceName = serviceName;
            OverrideExistingRule = isTLR;
        }

        public void OpenPortsFor(ULog logs, IEnumerable<ListenAddressDirective> addresses)
        {
            _Logs = logs;

            foreach (ListenAddressDirective adr in addresses) _Ports.Add(adr.Port);

            Task.Run(() =>
            {
                try
                {
                    // CleanUp takes the same lock again; Monitor locks are reentrant, so the
                    // nested lock on this thread does not block.
                    lock (this._NatRules)
                    {
                        this.CleanUp();

                        NatUtility.DeviceFound += DeviceFoundAsync;
                        NatUtility.StartDiscovery();

                        // Discovery runs for 60 seconds on this task's thread while the lock is
                        // held, and then the handler is detached.
                        Thread.Sleep(60 * 1000);

                        NatUtility.StopDiscovery();
                        NatUtility.DeviceFound -= DeviceFoundAsync;
                    }
                }
                catch (Exception e)
                {
                    _Logs.Warning(e, "Erreur lors de la découverte des passerelles UPnP/NAT");
                }
            });
        }

        /// <summary>
        /// Runs for each gateway that discovery reports. A failure to read its addresses only
        /// leaves the name as "??". Each port is tried on its own, so one failed mapping does not
        /// stop the rest.
        /// </summary>
        private async void DeviceFoundAsync(object sender, DeviceEventArgs e)
        {
            string routerName = "??";
            try
            {
                var localhost = e.Device.DeviceEndpoint.Address;
                var wangate = await e.Device.GetExternalIPAsync();
                routerName = string.Format("{0} <=> {1}", localhost, wangate);
            }
            catch
            {
            }
            _Logs.Info("Passerelle UPnP/NAT trouvée : {0}", routerName);

            foreach (int port in _Ports)
            {
                try
                {
                    // on supprime l'ancienne redirection 
                    // si elle existait déjà avec le port voulus
                    if (OverrideExistingRule)
                    {
                        try
                        {
                            var oldMapping = await e.Device.GetSpecificMappingAsync(Protocol.Tcp, port);
                            // Only a mapping whose private port equals the requested port is
                            // replaced; lookup or delete failures are ignored and creation goes
                            // ahead.
                            if (oldMapping != null && oldMapping.PrivatePort == port)
                            {
                                _Logs.Debug("Une redirection pour le port {0} existe déjà sur la passerelle ({1}), remplacement...", port, oldMapping.Description);
                                await e.Device.DeletePortMapAsync(new Mapping(Protocol.Tcp, port, port));
                            }
                        }
                        catch
                        {
                        }
                    }

                    // on créé la nouvelle redirection
                    var naBoxMapping = new Mapping(Protocol.Tcp, port, port, 0, LoadPack.StringFormat("Polaris ({0})", ServiceName));

                    await e.Device.CreatePortMapAsync(naBoxMapping);
                    // Only mappings that were created are recorded for later removal.
                    lock (_NatRules) _NatRules.Add(new NatRule { Name = routerName, Device = e.Device, Mapping = naBoxMapping });
                }
                catch (Exception ex)
                {
                    _Logs.Warning(ex, "Erreur lors de la redirection du port {0} sur la passerelle {1}", port, routerName);
                }
            }
        }

        private async Task CleanUpDevicesAsync()
        {
            // Each rule is deleted separately and failures are logged, so one unreachable gateway
            // does not prevent removing the others.
            foreach (var rule in this._NatRules)
            {
                try
                {
                    await rule.Device.DeletePortMapAsync(rule.Mapping);
                }
                catch (Exception e)
                {
                    _Logs.Warning(e, "Impossible de supprimer la redirection du port {0} de la passerelle {1}"
                        , rule.Mapping.PublicPort
                        , rule.Name);
                }
            }
        }

        public void CleanUp()
        {
            lock (_NatRules)
            {
                try
                {
                    NatUtility.StopDiscovery();
                    NatUtility.DeviceFound -= DeviceFoundAsync;

                    if (_NatRules.Count > 0)
                    {
                        // Runs the asynchronous deletion on the thread pool and blocks until it
                        // finishes, keeping the whole cleanup inside the lock.
                        Task.Run(async () =>
                        {
                            await CleanUpDevicesAsync();
                        }).Wait();
                    }
                }
                catch (Exception e)
                {
                    _Logs.Warning(e, "Impossible de supprimer les redirections de ports sur les passerelles ! ");
                }
            }
        }
    }

}
