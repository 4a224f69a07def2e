/*
 * Wraps an inner stream as a PipeStream, passing true to the base constructor.
 */
using System.IO;

namespace EmbeddedHttpServer.Utils
{
    public class NonClosingStream : PipeStream
    {
        public NonClosingStream(Stream innerStream) : base(innerStream, true) { }
    }
}
