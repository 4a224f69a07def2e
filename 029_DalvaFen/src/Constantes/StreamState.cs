using System;

namespace DalvaFen.Constantes
{
    /// <summary>
    /// State of the link to the replication service. Disconnected = 0 is the empty set; the other
    /// states are bits set together as the link goes on (RepLinkStatus and LinkStateKind name
    /// this same enum).
    /// </summary>
    [Flags]
    public enum StreamState
    {
        Disconnected = 0x00,
        Connected = 0x01,
        /// <summary>
        /// The service's certificate was checked.
        /// </summary>
        Certified = 0x02,
        /// <summary>
        /// The link goes through an intermediate (suspect) network.
        /// </summary>
        Intermediate = 0x04,
        Authentificated = 0x08,
        /// <summary>
        /// The service's configuration (user, rights, database) is installed after login.
        /// </summary>
        Installed = 0x10,
        /// <summary>
        /// Set once the link is connected, authenticated and installed: the database may be used.
        /// </summary>
        FullConnected = 0x20,
        /// <summary>
        /// Names used by the program (TRANSPORT_LINK, RepLinkState): the link is open; the user is logged in.
        /// </summary>
        CONNECTION_OPENED = Connected,
        LinkedReplicator = Authentificated,
    }
}
