using System;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Représente un buffer d'entrée ou sortie HTTP pour lire/écrire passivement un stream
    /// </summary>
    public class HttpBuffer
    {
        public readonly byte[] Datas;
        public readonly int Size;

        /// <summary>
        /// Offset actuel dans le buffer
        /// </summary>
        public int Offset;

        /// <summary>
        /// Taille ajustée des données du buffer
        /// </summary>
        public int Length;
        /// <param name="Size">taille du buffer en octet</param>
        public HttpBuffer(int Size)
        {
            Datas = new byte[Size];
            this.Size = Size;
        }

        public void PrepareAddByteArray(byte[] buffer, int offset = 0, int count = -1)
        {
            if (count < 0) count = buffer.Length;

            // Throws rather than growing: Size is fixed, so the free space is Size minus Length.
            if (count > Size - Length) throw new Exception("buffer trop petit !");

            Buffer.BlockCopy(buffer, offset, Datas, Length, count);
            Length += count;
        }

        /// <summary>
        /// Keeps the allocated array; only the read and fill positions go back to zero.
        /// </summary>
        public void Clear()
        {
            this.Offset = 0;
            this.Length = 0;
        }
    }
}
