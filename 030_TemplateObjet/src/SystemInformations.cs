/*
 * Takes a one-time snapshot of machine facts: OS and runtime version, this process's working set,
 * machine name, time since system start, physical memory, a memory-use percentage and free disk
 * space. Collect is the only way to get an instance, since the constructor is private, and fills
 * the fields in turn; GetPhysicalMemory reads memory through the native GlobalMemoryStatusEx call
 * or, on Unix, by parsing /proc/meminfo. Memory and disk sizes are in megabytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace TemplateObjet
{
    public class SystemInformations
    {
        //P/Invoke to native lib 
        [StructLayout(LayoutKind.Sequential)]
        public class MEMORYSTATUSEX
        {
            /// <summary>
            /// Must hold the structure's size before the native call, or the call fails.
            /// </summary>
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
            public MEMORYSTATUSEX()
            {
            }
        }

        /// <summary>
        /// The structure is a class, so the native call fills the same object; [In, Out] makes the
        /// filled fields come back to managed code.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX buffer);



        #region Attributs
        /// <summary>
        /// A percentage, 0 to 100.
        /// </summary>
        private float _lSwapUsedMemory = 0;
        public System.TimeSpan tsDuration { get { return _tsDuration; } }
        private string _sMachineName = "";
        public string sMachineName { get { return _sMachineName; } }
        public System.Version FrameworkVersion { get { return _FrameworkVersion; } }
        public System.OperatingSystem OSVersion { get { return _OSVersion; } }
        public long lAllocatedPolarisMemory { get { return _lAllocatedPolarisMemory; } }
        public float lSwapUsedMemory { get { return _lSwapUsedMemory; } }
        /// <summary>
        /// Megabytes.
        /// </summary>
        int _PhysicalMemory = 0;
        public int PhysicalMemory { get { return _PhysicalMemory; } }
        long _lAllocatedPolarisMemory = 0;
        /// <summary>
        /// Free megabytes on the current directory's drive.
        /// </summary>
        long _AppDiskSpace = 0;
        public long AppDiskSpace { get { return _AppDiskSpace; } }
        /// <summary>
        /// Free megabytes on the system drive.
        /// </summary>
        long _SystemDiskSpace = 0;
        public long SystemDiskSpace { get { return _SystemDiskSpace; } }
        System.OperatingSystem _OSVersion;
        System.Version _FrameworkVersion;
        private System.TimeSpan _tsDuration;
        #endregion

        //Ctor privé
        private SystemInformations()
        {
        }

        private static void GetPhysicalMemory(ref SystemInformations Infos)
        {
            //Check Operating System

            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                // For Win32NT
                MEMORYSTATUSEX Memory = new MEMORYSTATUSEX();

                //Here we add the 64 byte long structure in
                Memory.dwLength = sizeof(uint) * 16;

                //We call the Memory Status Native methods
                GlobalMemoryStatusEx(Memory);
                // Bytes to megabytes: 8589934592 / 1048576 = 8192.
                Infos._PhysicalMemory = (int)(Memory.ullTotalPhys / (1024L * 1024));
                // Share of ullTotalVirtual that is not available, rounded to a whole percent: 3 GB
                // used of 4 GB gives 75.
                Infos._lSwapUsedMemory = (int)Math.Round(((Memory.ullTotalVirtual - Memory.ullAvailVirtual) / (double)Memory.ullTotalVirtual) * 100);
            }
            else
            {
                //Unix
                StreamReader streamReader = new StreamReader("/proc/meminfo");
                try
                {
                    //Here we create a Regular Expression to get MemTotal
                    Regex Rx = new Regex("MemTotal:([ ]+)(?<mem>[0-9]+) kB", RegexOptions.IgnoreCase);
                    // Both swap lines share one pattern; the name group tells which counter to
                    // fill.
                    Regex RxSwap = new Regex("(?<name>SwapTotal|SwapFree):([ ]+)(?<mem>[0-9]+) kB", RegexOptions.IgnoreCase);
                    long lPhysicalMemory = 0;
                    long lSwapTotal = 0;
                    long lSwapFree = 0;

                    //We read the file word by word
                    while (!streamReader.EndOfStream)
                    {
                        String line = streamReader.ReadLine();
                        //We find the MemTotal
                        foreach (Match m in Rx.Matches(line))
                        {
                            // kB to MB: 16384000 kB gives 16000.
                            lPhysicalMemory = Convert.ToInt64(m.Groups["mem"].Value) / 1024;

                        }
                        foreach (Match m in RxSwap.Matches(line))
                        {
                            if (string.Equals(m.Groups["name"].Value, "SwapTotal", StringComparison.OrdinalIgnoreCase))
                                lSwapTotal = Convert.ToInt64(m.Groups["mem"].Value);
                            else
                                lSwapFree = Convert.ToInt64(m.Groups["mem"].Value);
                        }
                    }

                    //Physical memory is store as an Int but can store up to  2147483647 MB  of RAM (2251799813668122 Gb ok)...so...
                    Infos._PhysicalMemory = (int)Math.Min(lPhysicalMemory, Int32.MaxValue);

                    //We compute the percentage of swap used on system from SwapTotal and SwapFree

                    if (lSwapTotal > 0)
                        Infos._lSwapUsedMemory = (float)((lSwapTotal - lSwapFree) * 100.0 / lSwapTotal);
                }
                finally
                {
                    //We close the stream here
                    streamReader.Close();
                }
            }
        }

        public static SystemInformations Collect()
        {
            // The initializer is empty; every field is set below.
            SystemInformations Infos = new SystemInformations() { };
            Infos._OSVersion = System.Environment.OSVersion;
            Infos._FrameworkVersion = Environment.Version;
            Infos._lAllocatedPolarisMemory = System.Environment.WorkingSet;
            Infos._sMachineName = System.Environment.MachineName;
            // Environment.TickCount counts milliseconds since system start, so this is the
            // machine's uptime.
            Infos._tsDuration = new TimeSpan(0, 0, 0, 0, Environment.TickCount);


            SystemInformations.GetPhysicalMemory(ref Infos);

            // On Unix the root is "/"; elsewhere it is the root of the system directory, such as
            // C:\.
            string sPathRootDirWindows = Path.GetPathRoot(Environment.OSVersion.Platform == PlatformID.Unix ? "/" : Environment.SystemDirectory);
            DriveInfo driveInfoLocator = new DriveInfo(sPathRootDirWindows);
            // Bytes to megabytes by two divisions by 1024.
            Infos._SystemDiskSpace = driveInfoLocator.TotalFreeSpace / 1024 / 1024;

            string sPathRootDirPolaris = Path.GetPathRoot(System.Environment.CurrentDirectory);
            // The system drive's DriveInfo is reused unless the current directory has a different
            // root, in which case a second one is made.
            DriveInfo driveInfoPolaris = driveInfoLocator;
            if (sPathRootDirPolaris != sPathRootDirWindows)
            {
                driveInfoPolaris = new DriveInfo(sPathRootDirPolaris);
            }
            Infos._AppDiskSpace = driveInfoPolaris.TotalFreeSpace / 1024 / 1024;

            return Infos;
        }
    }
}
