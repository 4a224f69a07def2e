/*
 * Parses one tab-separated log line into named fields and checks an AUDIT line's signature. The
 * constructor fills the fields from the first ten tokens and reads a "sign" attribute from the
 * eleventh. ComputeSignatureStatus then rebuilds the chained hash with ULogFile.HashLogLine and
 * verifies it with an RSA public key and the previous line's signature.
 */
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.BZip2;

namespace logger
{
    public class ULogParsedLine
    {
        public ULogParsedLine()
        {
        }

        public ULogParsedLine(string logLine, double logVersion = 1.0)
        {
            try
            {
                OriginalLine = logLine;

                string[] tokens = logLine.Split('\t');
                // A line with ten tokens or fewer is not parsed: fields keep their defaults and no
                // exception is thrown.
                if (tokens.Length > 9)
                {
                    Date = DateTime.Parse(tokens[0]);
                    NUR = Int32.Parse(tokens[1]);
                    LogName = tokens[2].Trim();
                    // An unknown level name makes Enum.Parse throw, and the catch below turns that
                    // into an ArgumentException.
                    Level = (LogLevel)Enum.Parse(typeof(LogLevel), tokens[3]);
                    RemoteEndPointID = tokens[4];
                    SessionID = tokens[5];
                    CtxLogId = tokens[6];
                    UserTag = tokens[7];
                    CtxId = tokens[8];
                    LineBody = tokens[9];

                    // SignatureTag begins with a tab, so an appended signature lands in token 10.
                    if (tokens.Length > 10)
                    {
                        // Commentaire ou signature
                        MatchCollection matches = _AttributesExtractor.Matches(tokens[10]);
                        foreach (Match en in matches)
                        {
                            try
                            {
                                // Only the "sign" attribute is used; invalid base64 is ignored and
                                // leaves Signature null.
                                if (en.Groups["attrName"].Value == "sign")
                                {
                                    Signature = Convert.FromBase64String(en.Groups["attrValue"].Value);
                                }
                            }
                            catch
                            {
                                // On ignore
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any parse failure is rethrown as ArgumentException, with the original exception
                // kept as the inner one.
                throw new ArgumentException("Le format de la ligne est incorrect", "logLine", e);
            }
        }

        [System.ComponentModel.Description("NUR sur lequel l'évènement s'est produit")]
        public Int32 NUR;

        [System.ComponentModel.Description("Date à laquelle l'évènement s'est produit")]
        public DateTime Date;

        [System.ComponentModel.Description("Journal")]
        public string LogName;

        [System.ComponentModel.Description("Niveau de journalisation")]
        public LogLevel Level;

        [System.ComponentModel.Description("Signature, si existante")]
        public Byte[] Signature;

        [System.ComponentModel.Description("Nom de l'utilisateur - service - ou application")]
        public string UserTag;

        [System.ComponentModel.Description("Numéro d'exécution")]
        public string CtxLogId;

        [System.ComponentModel.Description("Numéro de la session")]
        public string SessionID;

        [System.ComponentModel.Description("Numéro de contexte de l'opération")]
        public string CtxId;

        [System.ComponentModel.Description("Point d'accès qui a généré cette ligne de journalisation")]
        public string RemoteEndPointID;

        [System.ComponentModel.Description("Corps de la journalisation")]
        public string LineBody;

        [System.ComponentModel.Description("Ligne de journalisation originale, telle qu'elle figure dans le fichier de journalisation")]
        public string OriginalLine;

        [System.ComponentModel.Description("Vrai si la signature de la ligne a été contrôlée et est positive")]
        public Boolean IsValid;

        public void ComputeSignatureStatus(AsymmetricAlgorithm publicKey, Byte[] previousSignature)
        {
            if (Level == LogLevel.AUDIT)
            {
                // An AUDIT line lacking its own signature, or checked without a previous
                // signature, is marked invalid.
                if (this.Signature == null || previousSignature == null)
                {
                    IsValid = false;
                    return;
                }

                RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(publicKey);
                deformatter.SetHashAlgorithm("SHA1");

                // Mirrors SignLine: the tag is removed from the original line, the result is
                // hashed after the previous signature, and that hash is checked against the stored
                // signature.
                this.IsValid = deformatter.
                    VerifySignature(ULogFile.HashLogLine(ULogFile.RemoveSignatureFromLine(this.OriginalLine), previousSignature),
                    this.Signature);
            }
            else
            {
                // Only AUDIT lines are signed, so every other level counts as valid.
                IsValid = true;
            }
        }

        /// <summary>
        /// Matches "[name:value]" with an alphanumeric name and a value without brackets;
        /// "\t[sign:XXXX]" gives attrName "sign" and attrValue "XXXX".
        /// </summary>
        private static Regex _AttributesExtractor = new Regex(@"\[(?<attrName>[a-zA-Z0-9]*):(?<attrValue>[^\]\[]*)\]", RegexOptions.Compiled | RegexOptions.Singleline);
    }
}
