using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using logger;
using System.Security.Cryptography;

namespace IOLicence.Distribution
{
    /// <summary>
    /// Permet de signer une distribution directement depuis un fichier.
    /// </summary>
    //https://docs.microsoft.com/en-us/dotnet/standard/security/how-to-verify-the-digital-signatures-of-xml-documents
    public class DistributionSignature
    {
        public static void Sign(string Filename)
        {
            Sign(Filename, null);
        }
        //Prend un fichier existant (.dlres/.licence) et le signe avec la clef priveé de la ZALVAREN (ou de celle passée en paramètre). Modifie directement le fichier.
        //https://docs.microsoft.com/en-us/dotnet/standard/security/how-to-sign-xml-documents-with-digital-signatures
        public static void Sign(string Filename, System.Security.Cryptography.RSACryptoServiceProvider PrivateKey)
        {
            if (PrivateKey == null)
            {
                if (IOLicence.ZALVARENPrivateKey == null)
                    throw new ArgumentException(LoadResources.LoadPack.Translate("La clé privée principale est introuvable !"));
                PrivateKey = IOLicence.ZALVARENPrivateKey;
            }

            //Chargement du fichier en mémoire
            XmlDocument doc = new XmlDocument();
            // Whitespace must stay as loaded; otherwise the saved bytes would differ from what was
            // signed.
            doc.PreserveWhitespace = true;
            doc.Load(Filename);

            // Suppression des signatures éventuellement présentes
            foreach (XmlNode n in doc.DocumentElement)
            {
                XmlNode Current = n;
                // Removes a run of consecutive Signature children before re-signing so the file
                // never carries a stale signature. Deleting while foreach runs over the same
                // children can end the enumeration early.
                while (Current != null && Current.LocalName == "Signature")
                {
                    XmlNode Delete = Current;
                    Current = Current.NextSibling;
                    doc.DocumentElement.RemoveChild(Delete);
                }
            }

            // Creation du XMLDisgest pour la signature
            SignedXml signedXml = new SignedXml(doc) { SigningKey = PrivateKey };

            // Recuperation de la signature complete
            Reference reference = new Reference();
            // An empty Uri with the enveloped transform signs the whole document except the
            // Signature element itself.
            reference.Uri = "";

            //Ajout de l'enveloppe de signature
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);

            signedXml.AddReference(reference);

            // Computing signature.
            signedXml.ComputeSignature();

            // Recuperation de la signature en XML
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Append the element to the XML document.
            doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
            doc.Save(Filename);
        }
    }

    /// <summary>
    /// Classe des fichiers de distribution
    /// </summary>
    /// <typeparam name="DataSet">Type des données à sauvegarder</typeparam>
    [Serializable]
    public class DistributionFile<DataSet> where DataSet : new()
    {
        //Jeux de données en cours
        public DataSet Data;
        //Détermine si le fichier vient d'un distributeur agréé par ZALVAREN
        [NonSerialized, XmlIgnore]
        internal bool _Authentified = false;
        [NonSerialized, XmlIgnore]
        private X509Certificate2 _AuthenticateCert = null;
        public bool IsAuthentified { get { return _Authentified; } }
        public X509Certificate2 Signataire { get { return _AuthenticateCert; } }
        public DistributionFile()
        {
            Data = new DataSet();
        }

        public DistributionFile(DataSet DataToSave)
        {
            Data = DataToSave;
        }
        //Sérialize les données en mode Xml
        public void ExportToXml(Stream St)
        {
            new XmlSerializer(typeof(DistributionFile<DataSet>)).Serialize(St, this);
        }

        /// <summary>
        /// Chargement des fichiers d'archive provenant d'un distributeur en vérifiant la signature avec les certificats 
        /// fournit avec l'outil de ZALVAREN
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public static DistributionFile<DataSet> ImportFromStdAuthArchiveXml(string Filename)
        {
            // Allows concurrent readers but no writer while the archive is checked.
            Stream St = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                return ImportFromStdAuthArchiveXml(St);
            }
            finally
            {
                St.Close();
            }
        }
        public static DistributionFile<DataSet> ImportFromStdAuthArchiveXml(Stream St)
        {
            return ImportFromXml(St, IOLicence.GetPublicCertificates("DistributionArchive"), new RSACryptoServiceProvider[] { IOLicence.ZALVARENPublicKey });
        }


        //Charge les licences/sharepoint depuis un fichier
        //Il faut cependant tester les signatures avec toutes les clefs publiques dispo
        public static DistributionFile<DataSet> ImportFromXml(Stream St, params RSACryptoServiceProvider[] PublicKeys)
        {
            if (PublicKeys == null || PublicKeys.Length < 1)
                PublicKeys = new RSACryptoServiceProvider[]{IOLicence.ZALVARENPublicKey};
            return ImportFromXml(St, null, PublicKeys);
        }
        //Import a file from a stream and test certificate or key depending on arguments
        public static DistributionFile<DataSet> ImportFromXml(Stream St, X509Certificate2[] PublicCertificates, RSACryptoServiceProvider[] PublicKeys)
        {
            // Position is saved because verification reads the stream to its end; it is rewound in
            // finally so deserialisation starts from the same point.
            long start = St.Position;
            bool verify = false;
            X509Certificate2 cert = null;
            try
            {
                //preparation du control de la signature
                XmlDocument doc = new XmlDocument() { PreserveWhitespace = true };
                doc.Load(St);

                SignedXml signedXml = new SignedXml(doc);
                // This is overwritten when LoadXml reads the SignedInfo, so the file's own
                // canonicalisation method is what applies.
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl; // "http://www.w3.org/2001/10/xml-exc-c14n#";
                
                //Chargement de la signature et vérification avec une ou plusieurs clef publique ZALVAREN
                XmlNodeList NodeList = doc.GetElementsByTagName("Signature");
                // Only the first Signature element found anywhere in the document is checked.
                if (NodeList != null && NodeList.Count > 0 && NodeList[0] != null)
                {
                    signedXml.LoadXml((XmlElement)NodeList[0]);
                    //Verif avec un certificat
                    if (PublicCertificates!=null)
                        foreach (X509Certificate2 Cert in PublicCertificates)
                            try
                            {
                                // Errors from a certificate are ignored and the next one is tried;
                                // cert is set only on a match.
                                verify = signedXml.CheckSignature(Cert.PublicKey.Key);
                                if (verify)
                                {
                                    cert = Cert;
                                    logger.ULog.AppLog.Debug("L'archive a été signée avec le certificat de «{0}»", cert.GetNameInfo(X509NameType.SimpleName, false));
                                    break;
                                }
                            }
                            catch { }
                    //Verif avec une clef
                    if (PublicKeys != null && !verify)
                        foreach (RSACryptoServiceProvider RSAKey in PublicKeys)
                            try
                            {
                                verify = signedXml.CheckSignature(RSAKey);
                                if (verify)
                                    break;
                            }
                            catch { }
                }
            }
            catch { }
            finally
            {
                St.Seek(start, SeekOrigin.Begin);
            }
            // Deserialisation runs whatever the signature result, and a Signature element in the
            // file does not stop it.
            DistributionFile<DataSet> loadedData = (DistributionFile<DataSet>)new XmlSerializer(typeof(DistributionFile<DataSet>)).Deserialize(St);
            loadedData._AuthenticateCert = cert;
            loadedData._Authentified = verify;
            return loadedData;
        }


        //Charge un jeux de données depuis un fichier XML
        public static DistributionFile<DataSet> CreateFrom(string Filename)
        {
            DistributionFile<DataSet> ThisObject = null;
            StreamReader TS = null;
            try
            {
                TS = new StreamReader(Filename);
                ThisObject = CreateFrom(TS);
            }
            finally
            {
                if (TS != null) TS.Close();
            }
            return ThisObject;
        }

        //Même fonction qu'au dessus mais depuis un StreamReader
        public static DistributionFile<DataSet> CreateFrom(StreamReader Stream)
        {
            // The StreamReader's buffer is bypassed; if it has already read, the base stream
            // position is past the start. With no keys given, the ZALVAREN public key is used.
            return ImportFromXml(Stream.BaseStream);
        }
        //Sauvegarde les données depuis un fichier XML
        public void Save(string Filename)
        {
            StreamWriter TS = null;
            try
            {
                // The writer is closed before signing so the file is complete and unlocked when
                // Sign reloads and rewrites it.
                TS = new StreamWriter(Filename);
                ExportToXml(TS.BaseStream);
                TS.Close(); TS = null;
                // Without a private key the file is saved unsigned.
                if (IOLicence.ZALVARENPrivateKey != null)
                    DistributionSignature.Sign(Filename);
            }
            finally
            {
                if (TS != null) TS.Close();
            }
        }
    }
    public class SignatureException : Exception
    {
        public SignatureException()
            : base(LoadResources.LoadPack.Translate("L'archive n'est pas reconnue comme étant une archive originale provenant de votre distributeur !"))
        { }
        //Message d'erreur d'imporation
        public SignatureException(Exception InnerException) : base(LoadResources.LoadPack.Translate("L'archive n'est pas reconnue comme étant une archive originale provenant de votre distributeur !"), InnerException) { }
    }
}
