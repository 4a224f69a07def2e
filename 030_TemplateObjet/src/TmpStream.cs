using System;
using System.Collections.Generic;
using System.IO;

namespace TemplateObjet
{
    /// <summary>
    /// Stream memoire (puis utilise un fichier si besoin)
    /// </summary>
    public class TmpStream : Stream
    {
        /// <summary>
        /// Longueur max avant de bascule dans un fichier tempo
        /// </summary>
        public long MaxSizeBeforeDisk
        {
            get { return _MemSize; }
        }


        private long _MemSize = 128 * 1024;
        private Stream _BaseStream = new MemoryStream();
        private String _TemporaryFilename = null;

        private TmpStream(long memSize)
        {
            _MemSize = memSize;
        }

        /// <summary>
        /// Permet de créer un stream avec la taille max en Ko
        /// </summary>
        /// <param name="sizeInKo"></param>
        /// <returns></returns>
        static public TmpStream CreateWithKb(int sizeInKo)
        {
            // Example: 64 Kb gives 65536 bytes. The product is computed in int before widening to
            // long.
            return new TmpStream(sizeInKo * 1024);
        }

        /// <summary>
        /// Permet de créer un stream avec la taille max en Mo
        /// </summary>
        /// <param name="sizeInMo"></param>
        /// <returns></returns>
        static public TmpStream CreateWithMb(int sizeInMo)
        {
            // Computed in int: 2048 Mb or more overflows before reaching the constructor.
            return new TmpStream(sizeInMo * 1024 * 1024);
        }


        /// <summary>
        /// Permet de créer un stream avec la taille max en octets
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        static public TmpStream CreateWith(long size)
        {
            return new TmpStream(size);
        }



        // -------------------------------------
        // Overrided methods
        // -------------------------------------

        #region IStream methods
        public override bool CanRead { get { return _BaseStream.CanRead; } }
        public override bool CanSeek { get { return _BaseStream.CanSeek; } }
        public override bool CanWrite { get { return _BaseStream.CanWrite; } }
        public override void Flush() { _BaseStream.Flush(); }
        public override long Length { get { return _BaseStream.Length; } }
        public override long Position { get { return _BaseStream.Position; } set { _BaseStream.Position = value; } }
        public override int Read(byte[] buffer, int offset, int count) { return _BaseStream.Read(buffer, offset, count); }
        public override long Seek(long offset, SeekOrigin origin) { return _BaseStream.Seek(offset, origin); }
        public override void SetLength(long value) { _BaseStream.SetLength(value); }
        public override void Write(byte[] buffer, int offset, int count)
        {
            // The spill happens once, only when this write would push the memory buffer past the
            // limit; after that every write goes straight to the temporary file.
            if (_TemporaryFilename == null && (_BaseStream.Length + count) > _MemSize)
            {
                Stream tmp = _BaseStream;
                tmp.Flush();
                // Rewind the memory buffer so CopyTo moves all bytes already written into the
                // file, not just those after the current position.
                tmp.Seek(0, SeekOrigin.Begin);
                _TemporaryFilename = Path.GetTempFileName();
                _BaseStream = File.Open(_TemporaryFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                // The memory buffer is disposed once copied; from here on only the file holds the
                // data.
                using (tmp)
                {
                    // After the copy the file position sits at its end, the same place the memory
                    // stream was before, so the pending write appends correctly.
                    tmp.CopyTo(_BaseStream);
                }
            }

            _BaseStream.Write(buffer, offset, count);
        }
        #endregion


        #region Dispose
        /// <summary>
        /// The temporary file is deleted even if closing the underlying stream throws.
        /// </summary>
        public override void Close()
        {
            try
            {
                base.Close();
                _BaseStream.Close();
            }
            finally
            {
                if (_TemporaryFilename != null)
                {
                    File.Delete(_TemporaryFilename);
                }
            }
        }
        #endregion
    }
}
