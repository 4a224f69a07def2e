using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Utils
{
    /// <summary>
    /// Compresses what is written into the inner stream; FinishAsync writes the end of the
    /// compressed data. Closing it leaves the inner stream open.
    /// </summary>
    public abstract class AsyncCompressedOutputStream : Stream, IAsyncFinishingStream
    {
        protected readonly Stream _InnerStream;
        private Stream _Compressor;

        protected AsyncCompressedOutputStream(Stream innerStream, Stream compressor)
        {
            _InnerStream = innerStream;
            _Compressor = compressor;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _Compressor.Write(buffer, offset, count);
        }

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return _Compressor.WriteAsync(buffer, offset, count, cancellationToken);
        }

        public override void Flush()
        {
            // The compressor keeps its pending block: only what it already produced is passed on.
            _InnerStream.Flush();
        }

        public async Task FinishAsync(CancellationToken ct)
        {
            var compressor = _Compressor;
            if (compressor == null)
                return;
            _Compressor = null;
            // Disposing the compressor writes the end of the compressed data into the inner stream.
            compressor.Dispose();
            await _InnerStream.FlushAsync(ct).ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Compressor != null)
            {
                _Compressor.Dispose();
                _Compressor = null;
            }
            base.Dispose(disposing);
        }
    }

    public class AsyncGzipOutputStream : AsyncCompressedOutputStream
    {
        public AsyncGzipOutputStream(Stream innerStream) : base(innerStream, new GZipStream(innerStream, CompressionMode.Compress, true)) { }
    }

    public class AsyncDeflateOutputStream : AsyncCompressedOutputStream
    {
        public AsyncDeflateOutputStream(Stream innerStream) : base(innerStream, new DeflateStream(innerStream, CompressionMode.Compress, true)) { }
    }
}
