/*
 * Tests logging. ULogSystem owns the logs and an optional folder, and each line also goes to
 * LogsCallback. The tests check which entries are kept and the worst level seen, and they write
 * RSA-signed log files in which the AUDIT lines chain their signatures across daily files. They
 * also read plain and BZip2 files back with LogReader and LogStream. ULog.AppLog is process-wide,
 * so the first test swaps its callback and folder and restores both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;
using logger;
using Xunit;

namespace Logger.Tests
{
    [Collection("Process-wide state")]
    public class LogTests
    {
        [Fact]
        public void AppLogWritesSessionAndOperationLinesIntoTheLogFolder()
        {
            using (var dir = new TestDir())
            {
                ULogSystem sys = ULog.AppLog.LogSystem;
                var previousCallback = sys.LogsCallback;
                var seen = new List<LogLine>();
                sys.LogsCallback = seen.Add;
                // Points the application log at the test folder; the finally block resets the
                // folder and the previous callback.
                sys.Init(dir.Path);
                try
                {
                    ULog session = ULog.AppLog.OpenLog("caisse", newCtx: true);
                    session.SetInformation("12", 0, null, "S1", new IPEndPoint(IPAddress.Loopback, 8080));
                    ULog op = session.CreateLogOperation("vente");
                    op.Info("Ticket {0} encaissé", 42);
                    // The text is formatted first, then " : " and the exception message follow.
                    op.Warning(new InvalidOperationException("tiroir"), "Tiroir {0}", "A");
                    // Flushes so the lines are on disk before the reader opens the current file.
                    sys.Flush();

                    Assert.True(op.HasWarning);
                    Assert.False(op.HasErrors);
                    Assert.False(session.HasEntry);
                    Assert.Equal(2, seen.Count);
                    Assert.Equal("Tiroir A : tiroir", seen[1].Message);

                    using (LogReader reader = LogReader.CreateForNUR(sys, sys.NUR))
                    {
                        Assert.True(reader.ReadNext());
                        ULogParsedLine l = reader.CurrentParsedLine;
                        // The operation's line carries the session's context id but its own
                        // context log id.
                        Assert.Equal(new object[] { "vente", LogLevel.INFO, "Ticket 42 encaissé", "user:12", "S1", "127.0.0.1:8080", session.CtxID },
                                     new object[] { l.LogName, l.Level, l.LineBody, l.UserTag, l.SessionID, l.RemoteEndPointID, l.CtxId });
                        Assert.NotEqual(session.CtxLogId, l.CtxLogId);
                        Assert.True(reader.ReadNext());
                        Assert.Equal(LogLevel.WARN, reader.CurrentParsedLine.Level);
                        Assert.Equal("Tiroir A : tiroir", reader.CurrentParsedLine.LineBody);
                        Assert.False(reader.ReadNext());
                    }
                }
                finally
                {
                    sys.Init(null);
                    sys.LogsCallback = previousCallback;
                }
            }
        }

        [Fact]
        public void DebugEntriesNeedDebugModeAndCountersGiveTheWorstLevel()
        {
            // A standalone system with no folder, so lines reach only the callback.
            var sys = new ULogSystem();
            var seen = new List<LogLine>();
            sys.LogsCallback = seen.Add;
            ULog log = sys.CreateLog("t");

            // With DebugMode off, debug entries are neither counted nor sent to the callback.
            log.Debug("a");
            log.Log(LogLevel.DEBUG, "b");
            Assert.False(log.HasEntry);
            Assert.Empty(seen);

            log.DebugMode = true;
            log.Debug("c {0}", 1);
            Assert.Equal(LogLevel.DEBUG, seen.Single().Level);

            // Logging at ERROR is recorded with ERR as the worst level; the exception text follows
            // the formatted message.
            log.Log(LogLevel.ERROR, "e {0}", new InvalidOperationException("x"), 1);
            Assert.True(log.HasErrors);
            Assert.Equal(LogLevel.ERR, log.MaxLogLevel);
            Assert.Equal("e 1 : x", seen[1].Message);
            log.Critical("c");
            Assert.Equal(LogLevel.CRITICAL, log.MaxLogLevel);
            // Clearing the counters also clears HasEntry.
            log.ResetErrorsCount();
            Assert.False(log.HasEntry);

            // one identity: app wins over service, which wins over profile
            log.SetInformation("4", 9, "2");
            // Only the app identity 9 is kept, so the user "4" no longer matches.
            Assert.True(log.IsForApp(9));
            Assert.False(log.IsForUser("4"));
        }

        /// <summary>
        /// Builds a tab-separated line in the layout the reader parses: time, "1", log name, level,
        /// five empty fields, then the body.
        /// </summary>
        static string Line(DateTime date, string level, string body)
        {
            return string.Join("\t", date.ToString("yyyy-MM-dd HH:mm:ss"), "1", "t", level, "", "", "", "", "", body);
        }

        [Fact]
        public void SignedLogFileChainsAuditSignaturesAcrossFiles()
        {
            using (var dir = new TestDir())
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                // The constructor is private, so it is reached by reflection with a folder, a name
                // suffix and a key.
                var ctor = typeof(ULogFile).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(string), typeof(string), typeof(AsymmetricAlgorithm) }, null);
                var file = (ULogFile)ctor.Invoke(new object[] { dir.Path, "-t", rsa });
                // Makes the same key the one that signs, so verifying with rsa can succeed.
                file.SetAuthoritative(rsa);
                DateTime day = new DateTime(2024, 3, 5, 10, 0, 0);
                file.Write(day, LogLevel.AUDIT, Line(day, "AUDIT", "un"));
                file.Write(day, LogLevel.INFO, Line(day, "INFO", "deux"));
                file.Write(day, LogLevel.AUDIT, Line(day, "AUDIT", "trois"));
                string first = file.CurrentFilename;
                // A write dated the next day starts a new file and raises the sequence number by
                // one.
                file.Write(day.AddDays(1), LogLevel.AUDIT, Line(day.AddDays(1), "AUDIT", "quatre"));
                string second = file.CurrentFilename;
                file.CloseWrite();

                // File name: a nine-digit sequence number, the time of the first write down to the
                // minute, then the suffix.
                Assert.Equal("000000000-202403051000-t.log", Path.GetFileName(first));
                Assert.Equal("000000001-202403061000-t.log", Path.GetFileName(second));
                Assert.Equal(new[] { true, true, true }, Verify(rsa, first, second).Skip(1));

                // Alters the third line; with the first status skipped, "deux" and "quatre" still
                // pass and only "trois" fails, because the next AUDIT line is checked against the
                // stored signature.
                File.WriteAllText(first, File.ReadAllText(first).Replace("\ttrois\t", "\tTROIS\t"));
                Assert.Equal(new[] { true, false, true }, Verify(rsa, first, second).Skip(1));
            }
        }

        /// <summary>
        /// Checks each line against the last AUDIT signature seen, and moves that signature forward
        /// only on AUDIT lines, so INFO lines do not break the chain.
        /// </summary>
        static List<bool> Verify(AsymmetricAlgorithm key, params string[] files)
        {
            var status = new List<bool>();
            byte[] previous = null;
            using (var reader = new LogReader())
            {
                reader.AddFiles(files);
                while (reader.ReadNext())
                {
                    ULogParsedLine l = reader.CurrentParsedLine;
                    l.ComputeSignatureStatus(key, previous);
                    status.Add(l.IsValid);
                    if (l.Level == LogLevel.AUDIT)
                        previous = l.Signature;
                }
            }
            return status;
        }

        [Fact]
        public void ReaderGoesThroughPlainAndBzip2FilesToADate()
        {
            using (var dir = new TestDir())
            {
                DateTime d1 = new DateTime(2024, 3, 5, 9, 0, 0), d2 = d1.AddDays(1);
                string f1 = Path.Combine(dir.Path, "000000000-202403050900-t.log");
                string f2 = Path.Combine(dir.Path, "000000001-202403060900-t.log");
                // The first file has a BOM, a header line and an unreadable line around the two
                // log lines.
                File.WriteAllText(f1, "* ouverture\r\n" + Line(d1, "INFO", "un") + "\r\nillisible\r\n" + Line(d1.AddHours(1), "WARN", "deux") + "\r\n", new UTF8Encoding(true));
                using (var output = new BZip2OutputStream(File.Create(f2 + ".bz2")))
                {
                    byte[] data = Encoding.UTF8.GetBytes(Line(d2, "ERR", "trois") + "\n" + Line(d2.AddHours(2), "INFO", "quatre") + "\n");
                    output.Write(data, 0, data.Length);
                }

                // Given the name without ".bz2", LogStream still reads the compressed file.
                using (var stream = new LogStream(f2))
                    Assert.Equal("trois", stream.ReadLogLine().LineBody);

                using (var reader = new LogReader())
                {
                    reader.AddFiles(f1, f2 + ".bz2");
                    reader.GoToLine(4);
                    Assert.Equal("deux", reader.CurrentParsedLine.LineBody);
                    Assert.Equal("0.4", reader.CurrentPosition);
                    reader.JumpToDateTime(d2.AddHours(1));
                    Assert.Equal("quatre", reader.CurrentParsedLine.LineBody);
                    Assert.Equal("1.2", reader.CurrentPosition);
                }
            }
        }
    }
}
