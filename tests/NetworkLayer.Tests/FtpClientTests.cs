/*
 * Exercises FtpClient against the in-memory FtpResponder on a loopback port. The tests cover
 * listing with dates and a wildcard, download, upload through a temporary name with progress
 * reports, deletion, a refused login, and uploads the server truncates. Each test logs in before
 * any transfer and closes the client in a finally block, while the responder's using block stops
 * the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NetworkLayer.Interfaces;
using NetworkLayer.Utilitaires;
using Xunit;

namespace NetworkLayer.Tests
{
    public class FtpClientTests
    {
        /// <summary>
        /// A job whose CancelCheck does nothing, so no operation in these tests is cancelled.
        /// </summary>
        private class Job : ICancelableTraitment
        {
            public void CancelCheck() { }
        }

        private static FtpClient Client(FtpResponder Server, string Password = "secret")
        {
            FtpClient client = new FtpClient(null);
            // The URL holds the user, the password, the responder's port and the /out/ folder,
            // which the relative file names below are resolved against.
            client.URL = VNWURL.FromString("pftp://polaris:" + Password + "@127.0.0.1:" + Server.Port + "/out/");
            return client;
        }

        [Fact]
        public void ListsDownloadsUploadsAndDeletes()
        {
            using (FtpResponder server = new FtpResponder("polaris", "secret"))
            {
                // The 2020 date differs from the others so the date read from the listing can be
                // checked per file.
                server.Put("/out/cde-1.csv", "a;b\r\n1;2\r\n", new DateTime(2020, 3, 4));
                server.Put("/out/cde-2.csv", "x", new DateTime(2024, 5, 6));
                server.Put("/out/lisez-moi.txt", "?", new DateTime(2024, 5, 6));
                string local = Path.GetTempFileName();
                Job job = new Job();
                FtpClient client = Client(server);
                // With TmpCSV set, the checks after Upload show that the file ends up under its
                // final name and that no "export.csv.tmp" remains.
                client.TmpCSV = true;
                List<int> progress = new List<int>();
                client.UploadProgress += (FtpClient sender, FtpClient.UploadProgressEventArgs args) => progress.Add(args.PercentProgress);
                client.Login(job);
                try
                {
                    FtpClient.InfoFileFTP[] all = client.GetFileListAll(job);
                    Assert.Equal(new[] { "cde-1.csv", "cde-2.csv", "lisez-moi.txt" }, all.Select(f => f.Name).OrderBy(n => n));
                    Assert.Equal(new DateTime(2020, 3, 4), all.Single(f => f.Name == "cde-1.csv").Date);
                    // The pattern "cde-?.csv" matches both order files but leaves out
                    // lisez-moi.txt.
                    Assert.Equal(new[] { "cde-1.csv", "cde-2.csv" }, client.GetFileList(job, "cde-?.csv").OrderBy(n => n));

                    client.Download(job, "cde-1.csv", local);
                    Assert.Equal("a;b\r\n1;2\r\n", File.ReadAllText(local));

                    // Deposited under a temporary name, renamed once complete and checked
                    File.WriteAllText(local, "export;ok\r\n");
                    client.Upload(job, local, "export.csv");
                    Assert.Equal("export;ok\r\n", Encoding.UTF8.GetString(server.Files["/out/export.csv"]));
                    Assert.False(server.Files.ContainsKey("/out/export.csv.tmp"));
                    // The last progress report of a completed upload is 100 percent.
                    Assert.Equal(100, progress.Last());

                    client.DeleteRemoteFile(job, "lisez-moi.txt");
                    Assert.False(server.Files.ContainsKey("/out/lisez-moi.txt"));
                }
                finally
                {
                    client.Close();
                    File.Delete(local);
                }
            }
        }

        [Fact]
        public void RefusedLoginAndShortUploadAreErrors()
        {
            using (FtpResponder server = new FtpResponder("polaris", "secret"))
            {
                Job job = new Job();
                // With a wrong password the responder answers 530, and Login surfaces that refusal
                // as a WebException.
                Assert.Throws<WebException>(() => Client(server, "wrong").Login(job));

                server.TruncateStore = true;
                FtpClient client = Client(server);
                client.Login(job);
                try
                {
                    // The responder keeps 4 of the 5 bytes sent, so this upload ends in an
                    // IOException.
                    Assert.Throws<IOException>(() => client.Upload(job, new MemoryStream(Encoding.ASCII.GetBytes("12345")), "photo-1.jpg"));
                    // "Sans contrôle sur le téléversement": the size is not read back
                    client.SansBuffer = true;
                    client.Upload(job, new MemoryStream(Encoding.ASCII.GetBytes("12345")), "photo-2.jpg");
                    // With SansBuffer set the same truncation goes unnoticed, and the server holds
                    // 4 bytes instead of 5.
                    Assert.Equal(4, server.Files["/out/photo-2.jpg"].Length);
                }
                finally { client.Close(); }
            }
        }
    }
}
