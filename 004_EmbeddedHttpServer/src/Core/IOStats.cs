using System.ComponentModel;
using System.Threading;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Compteurs d'octets reçus et envoyés
    /// </summary>
    [Description("Statistiques de transfert")]
    public class IOStats
    {
        [Description("Octets reçus")]
        public long BytesRead;

        [Description("Octets envoyés")]
        public long BytesWritten;

        public void AddRead(long count)
        {
            Interlocked.Add(ref BytesRead, count);
        }

        public void AddWritten(long count)
        {
            Interlocked.Add(ref BytesWritten, count);
        }

        public IOStats Copy()
        {
            return new IOStats { BytesRead = Interlocked.Read(ref BytesRead), BytesWritten = Interlocked.Read(ref BytesWritten) };
        }
    }
}
