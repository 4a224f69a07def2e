/*
 * Extension on OperatingSystem that builds a readable system name. On Windows with major version
 * 10, build 22000 or above is named Windows 11 and lower builds Windows 10, each followed by the
 * registry DisplayVersion. Older Windows uses the version string and service pack, and other
 * systems use the runtime description. The architecture and the full version are then appended.
 */
using TemplateObjet.API;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace TemplateObjet.API
{
    public static class VersionOs
    {
        public static string NameOs(this OperatingSystem os)
        {
            string res = "";
            if (RuntimeInformation.OSDescription.ToLower().Contains("windows"))
            {
                if (os.Version.Major == 10)
                {
                    string? WindowsVersion = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ReleaseId", "0000")?.ToString();
                    string? displayVersion = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "DisplayVersion", "00H0")?.ToString();

                    // Example: build 22631 with DisplayVersion 23H2 on X64 gives "Windows 11 23H2
                    // X64 (10.0.22631.0)".
                    if (os.Version.Major == 10 && os.Version.Build >= 22000)
                    {
                        res = "Windows 11 "+ displayVersion;
                    }
                    else
                    {
                        res = "Windows 10 "+ displayVersion;
                    }
                }
                else
                { 
                    res = os.VersionString + " " + os.ServicePack;
                }

            } else {
                res = RuntimeInformation.OSDescription;
            }

            res += " " + RuntimeInformation.OSArchitecture.ToString();
            res += " (" + os.Version.ToString() + ")";
            return res;
        }
    }
}
