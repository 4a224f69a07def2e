/*
 * Forwards every read, write, seek, length, position and flush call unchanged to the stream it
 * wraps. Derived classes reach that stream through the protected _InnerStream. Only disposal
 * differs from plain forwarding, because it follows the leaveOpen flag given at construction.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Utils
{
    /// <summary>
    /// Passes every call to the inner stream; with leaveOpen, closing this stream leaves the inner
    /// stream open.
    /// </summary>
    public class PipeStream : Stream
    {
        /// <summary>
        /// Protected so derived streams can write to or read from the wrapped stream directly,
        /// bypassing these overrides.
        /// </summary>
        protected readonly Stream _InnerStream;
        private readonly bool _LeaveOpen;

        /// <summary>
        /// leaveOpen defaults to false, so by default disposing this wrapper also disposes the
        /// inner stream.
        /// </summary>
        public PipeStream(Stream innerStream, bool leaveOpen = false)
        {
            _InnerStream = innerStream;
            _LeaveOpen = leaveOpen;
        }

        public override bool CanRead { get { return _InnerStream.CanRead; } }
        public override bool CanSeek { get { return _InnerStream.CanSeek; } }
        public override bool CanWrite { get { return _InnerStream.CanWrite; } }
        public override long Length { get { return _InnerStream.Length; } }
        public override long Position { get { return _InnerStream.Position; } set { _InnerStream.Position = value; } }
        public override void Flush() { _InnerStream.Flush(); }
        public override Task FlushAsync(CancellationToken cancellationToken) { return _InnerStream.FlushAsync(cancellationToken); }
        public override int Read(byte[] buffer, int offset, int count) { return _InnerStream.Read(buffer, offset, count); }
        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) { return _InnerStream.ReadAsync(buffer, offset, count, cancellationToken); }
        public override long Seek(long offset, SeekOrigin origin) { return _InnerStream.Seek(offset, origin); }
        public override void SetLength(long value) { _InnerStream.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count) { _InnerStream.Write(buffer, offset, count); }
        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) { return _InnerStream.WriteAsync(buffer, offset, count, cancellationToken); }

        protected override void Dispose(bool disposing)
        {
            // The inner stream is touched only on an explicit Dispose, not from a finalizer, where
            // the inner object may already be finalized.
            if (disposing)
            {
                // With leaveOpen, the inner stream is flushed instead of disposed, so data written
                // through this wrapper reaches it while it stays usable.
                if (_LeaveOpen)
                    _InnerStream.Flush();
                else
                    _InnerStream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
