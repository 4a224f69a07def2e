/*
 * Frames a body in HTTP chunked transfer coding on top of another stream, gathering written bytes
 * in one fixed array. WriteAsync copies data into the array and sends a chunk each time it fills.
 * FlushAsync sends any partial array as a shorter chunk, then flushes the inner stream.
 * FinishAsync does the same and appends the zero-length terminator, at most once. The synchronous
 * Write and Flush block on their async forms, and reading, seeking and length are refused.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EmbeddedHttpServer.Utils
{
    /// <summary>
    /// Writes "Transfer-Encoding: chunked" framing: data is gathered up to the chunk size and sent
    /// as one chunk; FinishAsync sends what is left and the closing zero chunk. Closing it leaves
    /// the inner stream open.
    /// </summary>
    public class ChunkedWriteStream : Stream, IAsyncFinishingStream
    {
        /// <summary>
        /// Receives every chunk header, data block and CRLF; this class never disposes it.
        /// </summary>
        private readonly Stream _InnerStream;
        private readonly byte[] _Buffer;
        /// <summary>
        /// Count of bytes waiting in _Buffer, from 0 up to the chunk size; reset to 0 after each
        /// chunk is sent.
        /// </summary>
        private int _Length;
        /// <summary>
        /// Set by FinishAsync so the terminating zero chunk is written at most once.
        /// </summary>
        private bool _Finished;

        /// <summary>
        /// chunkSize must be positive, because each pass of WriteAsync copies at most the free
        /// space left in the buffer.
        /// </summary>
        public ChunkedWriteStream(Stream innerStream, int chunkSize)
        {
            _InnerStream = innerStream;
            _Buffer = new byte[chunkSize];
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
            WriteAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();
        }

        public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            while (count > 0)
            {
                // Copies as much as fits. With a chunk size of 4 and 10 bytes written, two full
                // chunks of 4 are sent and 2 bytes stay buffered until FlushAsync or FinishAsync.
                int n = Math.Min(count, _Buffer.Length - _Length);
                Buffer.BlockCopy(buffer, offset, _Buffer, _Length, n);
                _Length += n;
                offset += n;
                count -= n;
                if (_Length == _Buffer.Length)
                    await WriteChunkAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        private async Task WriteChunkAsync(CancellationToken ct)
        {
            // An empty buffer sends nothing, since a zero-length chunk would end the body early.
            if (_Length == 0)
                return;
            // The size line is the byte count in lowercase hex, so 255 buffered bytes give
            // "ff\r\n".
            byte[] head = Encoding.ASCII.GetBytes(_Length.ToString("x") + "\r\n");
            await _InnerStream.WriteAsync(head, 0, head.Length, ct).ConfigureAwait(false);
            await _InnerStream.WriteAsync(_Buffer, 0, _Length, ct).ConfigureAwait(false);
            await _InnerStream.WriteAsync(new byte[] { 13, 10 }, 0, 2, ct).ConfigureAwait(false);
            // Cleared only after all three writes succeed; if one throws, the bytes stay counted
            // in the buffer.
            _Length = 0;
        }

        public override void Flush()
        {
            FlushAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        public override async Task FlushAsync(CancellationToken cancellationToken)
        {
            await WriteChunkAsync(cancellationToken).ConfigureAwait(false);
            await _InnerStream.FlushAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task FinishAsync(CancellationToken ct)
        {
            if (_Finished)
                return;
            // Set before any write, so a second call returns at once even if this one threw
            // partway.
            _Finished = true;
            await WriteChunkAsync(ct).ConfigureAwait(false);
            byte[] end = Encoding.ASCII.GetBytes("0\r\n\r\n");
            await _InnerStream.WriteAsync(end, 0, end.Length, ct).ConfigureAwait(false);
            await _InnerStream.FlushAsync(ct).ConfigureAwait(false);
        }
    }
}
