/*
 * Makes Close flush buffered text without closing the writer or its underlying stream.
 */
using System.IO;

namespace EmbeddedHttpServer.Utils
{
    public class NonClosableStreamWriter : StreamWriter
    {
        public NonClosableStreamWriter(System.IO.Stream baseStream) : base(baseStream) { }

        public override void Close()
        {
            this.Flush();
        }
    }
}
