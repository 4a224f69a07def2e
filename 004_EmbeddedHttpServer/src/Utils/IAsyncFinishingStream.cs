using System.Threading;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Utils
{
    /// <summary>
    /// A write stream that must write its trailing bytes (compression end, last chunk) once the
    /// body is complete, without closing the stream below it.
    /// </summary>
    public interface IAsyncFinishingStream
    {
        Task FinishAsync(CancellationToken ct);
    }
}
