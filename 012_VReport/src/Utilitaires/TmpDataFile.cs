/*
 * Stores byte blobs under string ids in one temporary file. Each StoreValue appends the bytes at
 * the end of the file and records their offset and size. GetValue seeks back to that offset and
 * reads the bytes. StoreValue, GetValue and Dispose lock the id dictionary. Dispose, which the
 * finalizer also calls, forgets every id, closes the stream and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using LoadResources;
using RepGestionBase;
using DalvaFen;
using norroZo.Utilitaire;
using logger;

namespace VReport.Utilitaires
{
    public class TmpDataFile : IDisposable
    {
        /// <summary>
        /// Opened on the temporary file name and set to null by Dispose.
        /// </summary>
        private FileStream _DataFile;
        private readonly Dictionary<string, TmpDataFileEntry> _Refs = new Dictionary<string, TmpDataFileEntry>();

        public TmpDataFile()
        {
            // GetTempFileName creates an empty file; FileMode.Create reopens it, truncated, for
            // read and write.
            string f = Path.GetTempFileName();
            _DataFile = new FileStream(f, FileMode.Create);
        }

        /// <summary>
        /// Runs Dispose when the object is collected without an explicit Dispose.
        /// </summary>
        ~TmpDataFile()
        {
            Dispose();
        }

        public void Dispose()
        {
            lock (_Refs)
            {
                _Refs.Clear();

                // The null check makes a repeated Dispose leave the file alone.
                if (_DataFile != null)
                {
                    // The name is taken before the stream is closed and cleared, because
                    // File.Delete needs it.
                    string n = _DataFile.Name;
                    _DataFile.Close();
                    _DataFile.Dispose();
                    _DataFile = null;

                    File.Delete(n);
                }
            }
        }

        public bool Exists(string Id)
        {
            return _Refs.ContainsKey(Id);
        }

        /// <summary>
        /// Throws NotFoundException for an unknown id. It takes the same lock as StoreValue, so the
        /// two do not run at the same time.
        /// </summary>
        public byte[] GetValue(string Id)
        {
            lock (_Refs)
            {
                if (!_Refs.ContainsKey(Id))
                    throw new NotFoundException(Id);

                TmpDataFileEntry e = _Refs[Id];
                // The read buffer is sized from the recorded Size, and reading starts at the
                // recorded Offset.
                _DataFile.Seek(e.Offset, SeekOrigin.Begin);
                byte[] res = new byte[e.Size];
                _DataFile.Read(res, 0, res.Length);
                return res;
            }
        }

        /// <summary>
        /// Copies Value from its current position to its end in 32 KB chunks, appending to the
        /// file; Value is not closed. A duplicate Id makes Dictionary.Add throw after the bytes
        /// were appended, and those bytes stay in the file with no entry.
        /// </summary>
        public void StoreValue(string Id, Stream Value)
        {
            lock (_Refs)
            {
                _DataFile.Seek(0, SeekOrigin.End);
                TmpDataFileEntry e = new TmpDataFileEntry();
                e.Offset = _DataFile.Position;
                e.Size = 0;
                int r = 1;
                byte[] buffer = new byte[32768];
                while (r > 0)
                {
                    r = Value.Read(buffer, 0, buffer.Length);
                    if (r > 0)
                    {
                        _DataFile.Write(buffer, 0, r);
                        e.Size += r;
                    }
                }
                _Refs.Add(Id, e);
            }
        }

        /// <summary>
        /// Wraps the array in a MemoryStream so that it goes through the same append path.
        /// </summary>
        public void StoreValue(string Id, byte[] Value)
        {
            StoreValue(Id, new MemoryStream(Value));
        }

        /// <summary>
        /// Position and length of one blob inside the temporary file.
        /// </summary>
        private class TmpDataFileEntry
        {
            public long Offset;
            public long Size;
        }

        
        /// <summary>
        /// Thrown by GetValue for an unknown id; SearchRef holds that id.
        /// </summary>
        public class NotFoundException : Exception
        {
            public string SearchRef;
            public NotFoundException(string Data) : base(LoadPack.Translate("L'élement n'a pas été trouvé dans les données temporaires"))
            {
                SearchRef = Data;
            }
        }
    }
}
