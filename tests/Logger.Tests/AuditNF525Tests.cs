/*
 * Tests the signed audit trail. A GestionnaireAuditNF525 writes the lines of one trail folder, and
 * each line carries its own signature and that of the line before it. ULogSystem.OpenAuditNF525
 * attaches a manager, or detaches it when given null, and log.NF525 records operations through
 * whichever manager is attached. The tests reopen trails to check that the chain continues, that a
 * tampered line is reported once, and that extraction ends with an archive signature. They also
 * check the maintenance-mode rules of MaitemanceAudit and the Crypte helpers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using logger;
using Xunit;

namespace Logger.Tests
{
    /// <summary>ULog.AppLog is process-wide: these tests run one at a time.</summary>
    [Collection("Process-wide state")]
    public class AuditNF525Tests
    {
        /// <summary>
        /// Expects exactly one subfolder holding exactly one file; Single throws otherwise.
        /// </summary>
        static string[] TrailLines(string piste)
        {
            string file = Directory.GetFiles(Directory.GetDirectories(piste).Single()).Single();
            return File.ReadAllLines(file, Encoding.UTF8);
        }

        /// <summary>
        /// Reads a trail extract through the callback, unzipping it when gzip is asked for; the
        /// window from yesterday to tomorrow in UTC covers every line just written.
        /// </summary>
        static string Extract(ULog log, bool gzip)
        {
            string text = null;
            log.NF525.Extraction(s =>
            {
                Stream input = gzip ? new GZipStream(s, CompressionMode.Decompress) : s;
                text = new StreamReader(input, Encoding.UTF8).ReadToEnd();
            }, gzip, -1, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1));
            return text;
        }

        [Fact]
        public void TrailKeepsAContinuousSignedChainAcrossRestartsAndExtractsIt()
        {
            using (var dir = new TestDir())
            {
                string piste = Path.Combine(dir.Path, "7");
                var sys = new ULogSystem();
                ULog log = sys.CreateLog("app");
                // Sets the user id "3", which shows up on the trail lines as "user:3".
                log.SetInformation("3");
                sys.OpenAuditNF525(new GestionnaireAuditNF525(7, piste));
                log.NF525.Audit80_DemarrageApplicatif("v1");
                // The CR and LF of the old value each become a space, and the fields are joined
                // with '+': "TVA+5,5  +20".
                log.NF525.Audit270_ModificationParametre("TVA", "5,5\r\n", "20");
                sys.OpenAuditNF525(null);
                // Reopening the same folder carries on the chain in the same file, so the IDs run
                // 0 to 3 without a new defect line.
                sys.OpenAuditNF525(new GestionnaireAuditNF525(7, piste));
                // Logged as operation 999, with the function's number and name in its
                // informations: "5 : EditTicketCadeau".
                log.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.EditTicketCadeau, "n° 12");
                string plain = Extract(log, false);
                string gzipped = Extract(log, true);
                // a period that ends before the trail's first day holds none of its lines
                string anterieur = null;
                // Even a period with no lines calls the callback, with an empty text rather than
                // no call.
                log.NF525.Extraction(s => anterieur = new StreamReader(s, Encoding.UTF8).ReadToEnd(), false, -1, DateTime.UtcNow.AddDays(-4), DateTime.UtcNow.AddDays(-2));
                Assert.Equal("", anterieur);
                sys.OpenAuditNF525(null);

                var lines = TrailLines(piste).Select(l => new LigneAuditNF525(l)).ToArray();
                Assert.Equal(new[] { 0, 1, 2, 3 }, lines.Select(l => l.ID));
                Assert.Equal(new[] { 90, 80, 270, 999 }, lines.Select(l => (int)l.Operation));
                Assert.Equal("!! aucune piste d'audit trouvée", lines[0].Notes);
                Assert.Equal("TVA+5,5  +20", lines[2].Informations);
                Assert.Equal("5 : EditTicketCadeau", lines[3].Informations);
                Assert.Equal("user:3", lines[1].Utilisateur);
                Assert.All(lines, l => Assert.True(l.VerifierSignature()));
                // Each line's DerniereSignature equals the previous line's Signature, which chains
                // the whole trail.
                for (int i = 1; i < lines.Length; i++)
                    Assert.Equal(lines[i - 1].Signature, lines[i].DerniereSignature);
                Assert.Equal(LogLevel.AUDIT, log.MaxLogLevel);
                // the key file holds the stamp of the last line
                Assert.True(Crypte.Verifier(lines[3].ObtenirChaineASigner(), File.ReadAllBytes(Path.Combine(piste, "security.key"))));

                // The plain extract holds the four trail lines, then an archive line signed over
                // the last of them (extract[3]).
                string[] extract = plain.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(TrailLines(piste), extract.Take(4));
                Assert.StartsWith("// archive sign : ", extract[4]);
                Assert.True(Crypte.Verifier(extract[3], extract[4].Substring("// archive sign : ".Length)));
                // The gzip extract decompresses to the same first four lines.
                Assert.Equal(extract.Take(4), gzipped.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Take(4));

                // a permitted parameter activation whose values hold a line break stays on one line
                sys.OpenAuditNF525(new GestionnaireAuditNF525(7, piste));
                log.NF525.Audit300_ActivationParametreAutorise("TVA", "5,5\r\n", "20");
                sys.OpenAuditNF525(null);
                Assert.Equal("TVA+5,5  +20", new LigneAuditNF525(TrailLines(piste).Last()).Informations);
            }
        }

        [Fact]
        public void AlteredLineIsRecordedOnceAsAnIntegrityDefect()
        {
            using (var dir = new TestDir())
            {
                string piste = Path.Combine(dir.Path, "local");
                // While this manager holds the folder, opening a second one on it throws.
                var g = new GestionnaireAuditNF525(-1, piste);
                Assert.Throws<Exception>(() => new GestionnaireAuditNF525(-1, piste));
                g.EnregistrementPiste(OperationAuditNF525._230_Sauvegarde, null, "u", "t", "", "avant");
                g.EnregistrementPiste(OperationAuditNF525._230_Sauvegarde, null, "u", "t", "", "après");
                g.Close();

                string file = Directory.GetFiles(Directory.GetDirectories(piste).Single()).Single();
                string[] written = File.ReadAllLines(file, Encoding.UTF8);
                written[1] = written[1].Replace("\tu\tt\t", "\tv\tt\t");
                File.WriteAllLines(file, written, Encoding.UTF8);
                // The first reopen records the altered line; the second finds it already reported,
                // so the trail ends with 4 lines: 0 to 2, then a defect at 3.
                new GestionnaireAuditNF525(-1, piste).Close();
                new GestionnaireAuditNF525(-1, piste).Close();

                var lines = TrailLines(piste).Select(l => new LigneAuditNF525(l)).ToArray();
                Assert.Equal(4, lines.Length);
                Assert.Equal(OperationAuditNF525._90_DetectionDefautIntegrite, lines[3].Operation);
                Assert.StartsWith("la ligne #1 de la piste d'audit a été altérée", lines[3].Notes);
                // The altered line stays in the file as it is and still fails its check.
                Assert.False(lines[1].VerifierSignature());
            }
        }

        [Fact]
        public void MaintenanceFunctionsNeedMaintenanceModeExceptTheFiscalControl()
        {
            using (var dir = new TestDir())
            {
                string piste = Path.Combine(dir.Path, "local");
                // Uses ULog.AppLog's system, and the line that MaitemanceAudit writes is read back
                // from the trail opened there.
                ULogSystem sys = ULog.AppLog.LogSystem;
                sys.OpenAuditNF525(new GestionnaireAuditNF525(-1, piste));
                try
                {
                    var audit = new MaitemanceAudit();
                    // Data recovery is refused outside maintenance mode, Aucune is refused even
                    // inside it, and the fiscal control goes through outside it.
                    Assert.False(audit.Audit(FonctionExposer.RepiseDonnee, "reprise", false, null));
                    Assert.False(audit.Audit(FonctionExposer.Aucune, "rien", true, null));
                    Assert.True(audit.Audit(FonctionExposer.ConFiscal, "contrôle {1}\r\n", false, null));
                }
                finally
                {
                    sys.OpenAuditNF525(null);
                }
                var last = new LigneAuditNF525(TrailLines(piste).Last());
                Assert.Equal(OperationAuditNF525._280_ControleFiscal, last.Operation);
                // In the notes, braces become brackets and CR LF is written as the literal text
                // \r\n, so the entry stays on one line.
                Assert.Equal("contrôle [1]\\r\\n", last.Notes);
            }
        }

        [Fact]
        public void CrypteSignsOnlyForWhitelistedCallers()
        {
            // Signing from this test's calling code throws UnauthorizedAccessException, while
            // reading the public key and verifying need no such check.
            Assert.Throws<UnauthorizedAccessException>(() => Crypte.Signer("donnée"));
            Assert.Contains("urn:oid:1.2.840.10045.3.1.7", Crypte.ObtenirClePublique());
            Assert.Equal("SHA256", Crypte.ObtenirAlgorithmeDeHash());
            Assert.False(Crypte.Verifier("donnée", new byte[64]));
            // The MD5 comes back as URL-safe Base64 without padding, 22 characters for its 16
            // bytes.
            Assert.Equal("kAFQmDzST7DWlj99KOF_cg", Crypte.BaseMd5("abc"));
            Assert.Equal("Err00000000", Crypte.CodeCleDebit("court"));
        }
    }
}
