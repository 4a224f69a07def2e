/*
 * A write-only stream that keeps none of the data written to it and only adds up the byte counts
 * it is given, so that after a writer finishes, Length tells how many bytes it produced. Reading,
 * seeking, positioning and resizing all throw NotSupportedException, and Flush does nothing.
 */
using System;
using System.IO;

namespace VReport.Etiquette
{
    class CounterStream : Stream
    {
        private long _Length = 0;
        #region Membres obligatoires de Stream creux

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
            return; ;
        }

        public override long Length
        {
            get { return this._Length; }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Only count is used: the buffer and offset are never read, so writing 10 bytes from
            // any buffer adds exactly 10 to Length.
            this._Length += count;
        }
        #endregion
    }
}
