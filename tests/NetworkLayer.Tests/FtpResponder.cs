/*
 * Serves a minimal FTP dialogue over loopback for the client tests. The constructor starts a
 * listener on a free port and an accept thread that gives each connection its own session thread.
 * A session reads command lines and keeps its own current directory, login state and pending
 * rename. PASV or EPSV opens a fresh passive data listener, which the next LIST, NLST, RETR or
 * STOR uses up through _Transfer. Files and Dates are shared by all sessions and guarded by
 * locking Files, and tests read Files directly to check what was stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetworkLayer.Tests
{
    /// <summary>
    /// Smallest FTP server for the tests: one user, files in memory, passive mode only, on
    /// 127.0.0.1. TruncateStore keeps all but the last byte of each upload (a faulty server).
    /// </summary>
    internal class FtpResponder : IDisposable
    {
        /// <summary>
        /// Files is keyed by absolute path such as "/out/cde-1.csv". Dates uses the same keys, so
        /// every write or removal updates both dictionaries together.
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, DateTime> Dates = new Dictionary<string, DateTime>();
        /// <summary>
        /// Session threads read this flag at STOR time, so setting it affects only uploads made
        /// afterwards.
        /// </summary>
        public bool TruncateStore;
        /// <summary>
        /// The listener is created on port 0 so the system picks a free port; this property reads
        /// the port actually bound.
        /// </summary>
        public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

        private readonly TcpListener _Listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string _User, _Password;
        /// <summary>
        /// The field is volatile so the accept thread sees the value Dispose writes from another
        /// thread.
        /// </summary>
        private volatile bool _Stopped;

        public FtpResponder(string User, string Password)
        {
            _User = User;
            _Password = Password;
            _Listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (!_Stopped)
                    {
                        // This call blocks until a client connects. After Dispose stops the
                        // listener it throws, and one of the catch clauses below ends the loop
                        // quietly.
                        TcpClient c = _Listener.AcceptTcpClient();
                        new Thread(() => _Session(c)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                // Stopped before the thread waits: "Not listening"
                catch (InvalidOperationException) { }
            }) { IsBackground = true }.Start();
        }

        public void Put(string Path, string Content, DateTime Date)
        {
            lock (Files) { Files[Path] = Encoding.UTF8.GetBytes(Content); Dates[Path] = Date; }
        }

        private void _Session(TcpClient Client)
        {
            using (Client)
            {
                NetworkStream s = Client.GetStream();
                StreamReader reader = new StreamReader(s, Encoding.UTF8);
                // Each reply is one UTF-8 line ending in CRLF, written straight to the control
                // stream.
                Action<string> send = line => { byte[] b = Encoding.UTF8.GetBytes(line + "\r\n"); s.Write(b, 0, b.Length); };
                string cwd = "/", user = null, renameFrom = null;
                bool logged = false;
                TcpListener data = null;
                send("220 test ftp");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int sp = line.IndexOf(' ');
                    // The command word is upper-cased and the argument is the rest of the line,
                    // kept as is. For example, "PASS secret" gives PASS and "secret".
                    string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                    string arg = sp < 0 ? "" : line.Substring(sp + 1);
                    if (cmd == "USER") { user = arg; send("331 password please"); continue; }
                    // Login succeeds only when the user from the last USER command and this
                    // password both match. Otherwise logged is set back to false.
                    if (cmd == "PASS") { logged = user == _User && arg == _Password; send(logged ? "230 logged in" : "530 login incorrect"); continue; }
                    if (cmd == "QUIT") { send("221 bye"); return; }
                    // Every command other than USER, PASS and QUIT is refused until login
                    // succeeds.
                    if (!logged) { send("530 not logged in"); continue; }
                    // Relative arguments are resolved against cwd. With cwd "/out", "cde-1.csv"
                    // becomes "/out/cde-1.csv"; with cwd "/", the trimmed root is empty, so the
                    // result is "/cde-1.csv".
                    string path = arg.StartsWith("/") ? arg : (cwd.TrimEnd('/') + "/" + arg);
                    switch (cmd)
                    {
                        case "PWD": send("257 \"" + cwd + "\" is current directory"); break;
                        // Any path other than the root loses its trailing slash, so "/out/"
                        // becomes "/out" and later joins do not double the slash.
                        case "CWD": cwd = path.Length > 1 ? path.TrimEnd('/') : "/"; send("250 ok"); break;
                        case "TYPE": send("200 ok"); break;
                        case "SYST": send("215 UNIX Type: L8"); break;
                        case "PASV":
                            data = new TcpListener(IPAddress.Loopback, 0);
                            data.Start();
                            int p = ((IPEndPoint)data.LocalEndpoint).Port;
                            // The port is split into a high and a low byte as PASV requires. For
                            // example, 50000 gives 195,80, since 195 × 256 = 49920 and 49920 + 80
                            // = 50000.
                            send(string.Format("227 Entering Passive Mode (127,0,0,1,{0},{1})", p / 256, p % 256));
                            break;
                        case "EPSV":
                            data = new TcpListener(IPAddress.Loopback, 0);
                            data.Start();
                            send("229 Entering Extended Passive Mode (|||" + ((IPEndPoint)data.LocalEndpoint).Port + "|)");
                            break;
                        case "NLST":
                        case "LIST":
                            {
                                // An argument starting with "-" is taken as a listing option
                                // rather than a path, so the current directory is listed.
                                string dir = (arg == "" || arg.StartsWith("-") ? cwd : path).TrimEnd('/') + "/";
                                List<string> lines = new List<string>();
                                lock (Files)
                                    foreach (var f in Files.Where(f => f.Key.StartsWith(dir) && f.Key.IndexOf('/', dir.Length) < 0))
                                    {
                                        string name = f.Key.Substring(dir.Length);
                                        lines.Add(cmd == "NLST" ? name : string.Format(CultureInfo.InvariantCulture,
                                            "-rw-r--r-- 1 owner group {0,8} {1} {2}", f.Value.Length, Dates[f.Key].ToString("MMM dd  yyyy", CultureInfo.InvariantCulture), name));
                                    }
                                _Transfer(send, data, ds => { byte[] b = Encoding.UTF8.GetBytes(string.Join("\r\n", lines) + "\r\n"); ds.Write(b, 0, b.Length); });
                                // Each data listener serves one transfer, so the client must send
                                // a new PASV or EPSV before the next one.
                                data = null;
                                break;
                            }
                        case "RETR":
                            {
                                byte[] content;
                                // When the path is missing, TryGetValue leaves content null, and
                                // the client gets 550.
                                lock (Files) Files.TryGetValue(path, out content);
                                if (content == null) { send("550 no such file"); break; }
                                _Transfer(send, data, ds => ds.Write(content, 0, content.Length));
                                data = null;
                                break;
                            }
                        case "STOR":
                            {
                                // The file is kept before the client is told that the transfer is complete
                                _Transfer(send, data, ds =>
                                {
                                    MemoryStream ms = new MemoryStream();
                                    // The copy reads until the client closes the data connection;
                                    // that end of stream marks the end of the upload.
                                    ds.CopyTo(ms);
                                    byte[] b = ms.ToArray();
                                    if (TruncateStore && b.Length > 0)
                                        Array.Resize(ref b, b.Length - 1);
                                    lock (Files) { Files[path] = b; Dates[path] = DateTime.Now; }
                                });
                                data = null;
                                break;
                            }
                        case "SIZE":
                            lock (Files)
                                send(Files.ContainsKey(path) ? "213 " + Files[path].Length : "550 no such file");
                            break;
                        case "DELE":
                            lock (Files)
                                send(Files.Remove(path) ? "250 deleted" : "550 no such file");
                            break;
                        case "RNFR":
                            renameFrom = path;
                            send("350 ready");
                            break;
                        case "RNTO":
                            lock (Files)
                            {
                                // Both failure cases answer 550, and break leaves the switch after
                                // the lock is released.
                                if (renameFrom == null || !Files.ContainsKey(renameFrom)) { send("550 no such file"); break; }
                                // The entry is copied to the new path and then removed from the
                                // old one in both dictionaries, so Files and Dates stay in step.
                                // An existing file at the target is overwritten.
                                Files[path] = Files[renameFrom]; Dates[path] = Dates[renameFrom];
                                Files.Remove(renameFrom); Dates.Remove(renameFrom);
                            }
                            send("250 renamed");
                            break;
                        default: send("502 not implemented"); break;
                    }
                }
            }
        }

        private static void _Transfer(Action<string> Send, TcpListener Data, Action<Stream> Work)
        {
            // Without an earlier PASV or EPSV the transfer is refused with 425, and Work does not
            // run.
            if (Data == null) { Send("425 use PASV first"); return; }
            Send("150 opening data connection");
            // Waits for the client to connect to the passive port.
            using (TcpClient dc = Data.AcceptTcpClient())
            {
                Work(dc.GetStream());
            }
            // The data listener is stopped after its one connection, and 226 is sent only after
            // Work has finished and the data connection is closed.
            Data.Stop();
            Send("226 transfer complete");
        }

        public void Dispose()
        {
            // The flag is set before Stop so the accept loop exits instead of waiting again.
            _Stopped = true;
            _Listener.Stop();
        }
    }
}
