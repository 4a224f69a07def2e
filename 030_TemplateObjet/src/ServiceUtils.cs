/*
 * Starts, stops or waits for Windows services by name through ServiceController, and finds the
 * name of the installed service whose executable has a fixed file name by reading the service
 * entries under the registry's Services key.
 */
using System;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;

namespace TemplateObjet
{
    /// <summary>
    /// Utilitaires pour les services
    /// </summary>
    public static class ServiceUtils
    {
        public static void StartService(string Service)
        {
            ServiceController c = new ServiceController(Service);
            // Start is skipped when the service is running or already starting, since calling it
            // then throws; the wait gives up after 1 minute 30 seconds with a TimeoutException.
            if (c.Status == ServiceControllerStatus.Running == true)
                return;
            if (c.Status != ServiceControllerStatus.StartPending)
                c.Start();
            c.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 1, 30));
        }

        public static void StopService(string Service)
        {
            ServiceController c = new ServiceController(Service);
            if (c.Status == ServiceControllerStatus.Stopped == true)
                return;
            // Stop is skipped when already stopping; the same 90-second limit applies to reaching
            // Stopped.
            if (c.Status != ServiceControllerStatus.StopPending)
                c.Stop();
            c.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 1, 30));
        }

        public static void WaitStop(string Service)
        {
            ServiceController c = new ServiceController(Service);
            // No status check first: returns at once when already stopped, otherwise waits up to
            // 30 minutes.
            c.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 30, 0));
        }

        public static string GetRepService()
        {
            string Key = @"SYSTEM\CurrentControlSet\Services";
            using (RegistryKey rk = Registry.LocalMachine)
            {
                using (RegistryKey rkLocalMachine = rk.OpenSubKey(Key))
                {
                    foreach (string subKeyName in rkLocalMachine.GetSubKeyNames())
                    {
                        using (RegistryKey rkRechercheService = rkLocalMachine.OpenSubKey(subKeyName))
                        {
                            // ImagePath holds the service's command line; entries without one are
                            // skipped.
                            object s = rkRechercheService.GetValue("ImagePath");
                            if (s == null) continue;
                            string fullpath = s.ToString().Trim();
                            // A quoted path keeps the text between the quotes: "C:\a b\x.exe" -k
                            // gives C:\a b\x.exe; with no closing quote everything after the first
                            // quote is kept.
                            if (fullpath.StartsWith("\""))
                            {
                                int fin = fullpath.IndexOf('"', 1);
                                fullpath = fin > 0 ? fullpath.Substring(1, fin - 1) : fullpath.Substring(1);
                            }
                            else
                            {
                                // Unquoted, arguments are cut off after ".exe ": C:\x\y.exe -k
                                // gives C:\x\y.exe.
                                int exe = fullpath.ToLower().IndexOf(".exe ");
                                if (exe >= 0) fullpath = fullpath.Substring(0, exe + 4);
                            }
                            // Skips entries whose text would make Path.GetFileName throw.
                            if (fullpath.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0) continue;

                            if (Path.GetFileName(fullpath).ToLower() == "polarisrepservice.exe")
                            {
                                // A key's Name is its full registry path, so GetFileName keeps
                                // only the last segment, the service's key name.
                                return Path.GetFileName(rkRechercheService.Name);
                            }
                        }
                    }
                }
            }

            // Empty string when no service entry matches.
            return "";
        }

    }

}
