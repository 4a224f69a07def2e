/*
 * Constructing an instance calls CeGetLastError in rapi.dll, so a missing native library surfaces
 * at construction.
 */
using System.Runtime.InteropServices;

namespace SaisieCodeBarres.MemorSync
{
    class RAPItesteur
    {
        public RAPItesteur ()
        {
            // The returned error code is discarded.
            CeGetLastError();
        }

        [DllImport("rapi.dll", EntryPoint = "CeGetLastError", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeGetLastError();
    }
}
