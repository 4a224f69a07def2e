/*
 * Holds a signed licence: option values keyed by IOLicenceOptions, optional date modifiers per
 * option, and a list of OriginalToken seats. LoadLicenceFromXml (reached through the string and
 * disk loaders) parses options and tokens, checks an RSA/SHA1 signature over the sorted option
 * pairs with the embedded public key, then keeps the raw XML, its MD5 and a copy without the token
 * block. GenerateLicence goes the other way: it needs the private key found by the static
 * constructor, rebuilds the seats from the Nb* counts, signs the same sorted pairs and writes the
 * XML. Queries such as HaveOption, GetOption and the Specifics checks read the option dictionary
 * and apply date modifiers at call time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LoadResources;
using logger;

namespace IOLicence {
    /// <summary>
    /// Enumerating an instance yields the option keys present in the licence, not their values.
    /// </summary>
    public sealed class IOLicence : IEnumerable {
        /// <summary>
        /// Option values as loaded; for an option with modifiers only the text before the '/' is
        /// kept here. The whole dictionary is replaced by a successful load and changed in place by
        /// the indexer.
        /// </summary>
        private Dictionary<IOLicenceOptions, string> _licence_options = new Dictionary<IOLicenceOptions, string> ();
        /// <summary>
        /// Per-option modifiers such as ValidSince and ValidUntil, whose dates are stored as
        /// day-month-year separated by '-'. Only LoadLicenceFromXml fills this.
        /// </summary>
        private Dictionary<IOLicenceOptions, Dictionary<OptionModifierType, string>> _Options_Args = new Dictionary<IOLicenceOptions, Dictionary<OptionModifierType, string>> ();
        /// <summary>
        /// True unless the loaded XML had a non-empty originaltokens element; each load sets it
        /// back to true before reading children.
        /// </summary>
        private bool _PartialCopy;
        /// <summary>
        /// Written into the Lists option by GenerateLicence when it is non-empty, and rebuilt from
        /// that option after a load.
        /// </summary>
        public IOLicenceLists Lists = new IOLicenceLists ();
        private string _licenceStr = "";
        /// <summary>
        /// Hex MD5 of the full licence XML, set only by a load; it stays empty after
        /// GenerateLicence alone.
        /// </summary>
        private string _LicenceMD5 = "";
        /// <summary>
        /// Loaded licence XML with the originaltokens element removed, exposed through
        /// LicencePartialShareXML.
        /// </summary>
        string _licencePartialShare = "";
        /// <summary>
        /// Seats read from the licence or rebuilt by GenerateLicence; starts as an empty array, so
        /// NbOriginalTokens never sees null.
        /// </summary>
        private OriginalToken[] _originalTokens = new OriginalToken[0];
        /// <summary>
        /// Lazily built set of lower-cased Specifics entries; null means not built yet, and every
        /// load resets it so the new Specifics value is read.
        /// </summary>
        private Dictionary<string, bool> _specifs_cust_granted_cache = null;

        public OriginalToken[] OriginalTokens {
            get { return _originalTokens; }
        }

        public bool IsPartialCopy {
            get { return _PartialCopy; }
        }

        /// <summary>
        /// Needed only to sign licences and to set options through the indexer; null when no key
        /// file was found or the file failed to parse.
        /// </summary>
        public static RSACryptoServiceProvider ZALVARENPrivateKey = null;
        /// <summary>
        /// Loaded from an embedded resource and used to verify every licence and every
        /// GetSignedString input.
        /// </summary>
        public static RSACryptoServiceProvider ZALVARENPublicKey = null;

        /// <summary>
        /// Runs once, before the type is first used. It tries the private key in three candidate
        /// directories in order and stops at the first hit; then a key file of the same name in the
        /// current directory overrides that result. If the embedded public key cannot be loaded,
        /// the constructor throws and the type cannot be used (TypeInitializationException).
        /// </summary>
        static IOLicence() {
            // ServicePointManager is process-wide, so this connection limit applies to all HTTP
            // traffic of the application.
            ServicePointManager.DefaultConnectionLimit = 8;
            // Each TryLoadPrivateKey call first sets the key to null, so the last attempt made
            // decides the result; && stops at the first success.
            if (!TryLoadPrivateKey(@"..\..\sources\IOLicence\IOLicence\Keys") && !TryLoadPrivateKey(@"."))
                TryLoadPrivateKey(@"/etc/polaris");
            if (File.Exists("ZALVARENPrivateKey.xml")) {
                StreamReader streamtR = null;
                try {
                    streamtR = File.OpenText("ZALVARENPrivateKey.xml");
                    ZALVARENPrivateKey = new RSACryptoServiceProvider();
                    ZALVARENPrivateKey.FromXmlString(streamtR.ReadToEnd());
                } catch {
                    // A key file that exists but cannot be read or parsed discards any key found
                    // by the directory search above.
                    ZALVARENPrivateKey = null;
                } finally {
                    if (streamtR != null)
                        streamtR.Close();
                }
            }

            // Public key
            Stream s = null;
            try {
                ZALVARENPublicKey = new RSACryptoServiceProvider();

                // If no resource of this exact name exists, the stream is null and the Length
                // access below throws into the catch.
                s = Assembly.GetExecutingAssembly().GetManifestResourceStream("IOLicence.Keys.ZALVARENPublicKey.xml");
                byte[] content = new byte[s.Length];
                s.Read(content, 0, (int)s.Length);
                ZALVARENPublicKey.FromXmlString(Encoding.UTF8.GetString(content));
            } catch (Exception ex) {
                ZALVARENPublicKey = null;
                // The inner exception is not attached; only its message goes into the text.
                throw new Exception(string.Format("Impossible de charger la clé publique de l'organisme ZALVAREN Informatique ( {0} ) !", ex.Message));
            } finally {
                if (s != null)
                    s.Close();
            }
        }


        /// <summary>
        /// Serial option; a licence without it is treated as outdated and makes this getter throw.
        /// </summary>
        public string LicenceID {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.Serial))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                return _licence_options[IOLicenceOptions.Serial];
            }
        }
        /// <summary>
        /// Second and third dash-separated fields of the serial: 'A-B-C-D' gives 'B-C'; a serial
        /// with fewer than three fields gives an empty string.
        /// </summary>
        public string CustomerCode {
            get {
                string[] XX = LicenceID.Split('-');
                if (XX.Length > 2)
                    return XX[1] + "-" + XX[2];
                else
                    return "";
            }
        }

        public string LicenceMD5 {
            get { return _LicenceMD5; }
        }
        public string Name {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.Name))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                return _licence_options[IOLicenceOptions.Name];
            }
        }

        public string Passphrase {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.Passphrase))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                return _licence_options[IOLicenceOptions.Passphrase];
            }
        }

        public string Release {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.Release))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                return _licence_options[IOLicenceOptions.Release];
            }
        }

        /// <summary>
        /// Drops the first character of Release and parses the rest, so 'V5' gives 5. A remainder
        /// that is not an integer throws the outdated-licence exception, and an empty Release makes
        /// Substring(1) throw.
        /// </summary>
        public int ReleaseInt {
            get {
                int test;
                if (!_licence_options.ContainsKey(IOLicenceOptions.Release))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                if (int.TryParse(_licence_options[IOLicenceOptions.Release].Substring(1), out test))
                    return test;
                throw new Exception("Licence obsolète, merci de la mettre à jour !");
            }
        }
        /// <summary>
        /// When MaxVersion is missing or empty, it returns a ceiling built from the major release:
        /// release 'V5' gives 5.9999.9999.9999999. Otherwise MaxVersion is parsed with Version's
        /// own format rules.
        /// </summary>
        public Version VersionMax {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.MaxVersion) || "" == _licence_options[IOLicenceOptions.MaxVersion] || null == _licence_options[IOLicenceOptions.MaxVersion])
                    return new Version(ReleaseInt, 9999, 9999, 9999999);
                return new Version(_licence_options[IOLicenceOptions.MaxVersion]);
            }
        }
        /// <summary>
        /// Convert.ToInt32 throws on a non-numeric value.
        /// </summary>
        public int Magasins {
            get {
                if (!_licence_options.ContainsKey(IOLicenceOptions.NbMagasins))
                    throw new Exception("Licence obsolète, merci de la mettre à jour !");
                return Convert.ToInt32(_licence_options[IOLicenceOptions.NbMagasins]);
            }
        }

        /// <summary>
        /// Without the option the count defaults to 10.
        /// </summary>
        public int Replicateurs {
            get {
                if (_licence_options.ContainsKey(IOLicenceOptions.OptionNbReplicateurs))
                    return Convert.ToInt32(_licence_options[IOLicenceOptions.OptionNbReplicateurs]);
                return 10; // Initial value
            }
        }

        /// <summary>
        /// Write-only. It refuses to change options unless the private key is loaded, because the
        /// changed options are only written out signed by GenerateLicence, which needs the same
        /// key.
        /// </summary>
        public string this[IOLicenceOptions Option] {
            set {
                if(ZALVARENPrivateKey == null)
                    throw new ArgumentException(LoadPack.Translate("Clé privée principale introuvable !"));
                SetOption(Option, value);
            }
        }

        /// <summary>
        /// An option counts as held when it is present, its value is neither empty nor '0', and the
        /// local date lies inside any ValidSince/ValidUntil window, with both bounds inclusive. A
        /// ValidUntil date still passes on that day and fails the day after. A malformed modifier
        /// date makes int.Parse or the DateTime constructor throw.
        /// </summary>
        public bool HaveOption(IOLicenceOptions Option) {
            if (!_licence_options.ContainsKey(Option))
                return false;
            if (_Options_Args.ContainsKey(Option)) {
                Dictionary<OptionModifierType, string> op_args = _Options_Args[Option];
                if (op_args.ContainsKey(OptionModifierType.ValidSince)) {
                    // The date is day-month-year split on '-', so parts[2] is the year and
                    // parts[0] the day.
                    string[] parts = op_args[OptionModifierType.ValidSince].Split(new char[] { '-' });
                    DateTime d = new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                    if (d.Date > DateTime.Now.Date)
                        return false;
                }
                if (op_args.ContainsKey(OptionModifierType.ValidUntil)) {
                    string[] parts = op_args[OptionModifierType.ValidUntil].Split(new char[] { '-' });
                    DateTime d = new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                    if (d.Date < DateTime.Now.Date)
                        return false;
                }
                if (_licence_options[Option] == "" || _licence_options[Option] == "0")
                    return false;
                return true;
            } else {
                if (_licence_options[Option] == "" || _licence_options[Option] == "0")
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Returns '0' outside the validity window, so numeric callers read an inactive option as
        /// zero. With no modifiers, a missing option gives ''. Unlike HaveOption, it does not check
        /// that the option is present when it has modifiers.
        /// </summary>
        public string GetOption(IOLicenceOptions Option) {
            if (_Options_Args.ContainsKey(Option)) {
                Dictionary<OptionModifierType, string> op_args = _Options_Args[Option];
                if (op_args.ContainsKey(OptionModifierType.ValidSince)) {
                    string[] parts = op_args[OptionModifierType.ValidSince].Split(new char[] { '-' });
                    DateTime d = new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                    if (d.Date > DateTime.Now.Date)
                        return "0";
                }
                if (op_args.ContainsKey(OptionModifierType.ValidUntil)) {
                    string[] parts = op_args[OptionModifierType.ValidUntil].Split(new char[] { '-' });
                    DateTime d = new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                    if (d.Date < DateTime.Now.Date)
                        return "0";
                }
                return _licence_options[Option];
            } else {
                if (_licence_options.ContainsKey(Option))
                    return _licence_options[Option];
                return "";
            }
        }

        /// <summary>
        /// Adds or replaces the value, locking the dictionary instance while it changes.
        /// </summary>
        private void SetOption(IOLicenceOptions option, string value) {
            lock(_licence_options)
            {
                if (_licence_options.ContainsKey(option))
                    _licence_options[option] = value;
                else
                    _licence_options.Add(option, value);
            }
        }
        /// <summary>
        /// Missing or empty options read as 0, and options outside their window read as 0 through
        /// GetOption's '0'. A non-numeric value throws. GetOption runs twice, so its date checks
        /// are evaluated twice.
        /// </summary>
        public int GetOptionNb(IOLicenceOptions option) {
            string test = GetOption(option);
            if (test == null || test == "")
                return 0;
            return Convert.ToInt32(GetOption(option));
        }


        /// <summary>
        /// ValidSince date, or DateTime.MinValue when the option has no start modifier.
        /// </summary>
        public DateTime GetOptionActivationDate(IOLicenceOptions Option) {
            if (_Options_Args.ContainsKey(Option)) {
                Dictionary<OptionModifierType, string> op_args = _Options_Args[Option];
                if (op_args.ContainsKey(OptionModifierType.ValidSince)) {
                    string[] parts = op_args[OptionModifierType.ValidSince].Split(new char[] { '-' });
                    return new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                }
            }
            return DateTime.MinValue;

        }
        /// <summary>
        /// ValidUntil date; here DateTime.MinValue, not MaxValue, means the option has no end date.
        /// </summary>
        public DateTime GetOptionExpirationDate(IOLicenceOptions Option) {
            if (_Options_Args.ContainsKey(Option)) {
                Dictionary<OptionModifierType, string> op_args = _Options_Args[Option];
                if (op_args.ContainsKey(OptionModifierType.ValidUntil)) {
                    string[] parts = op_args[OptionModifierType.ValidUntil].Split(new char[] { '-' });
                    return new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
                }
            }
            return DateTime.MinValue;

        }

        /// <summary>
        /// Allows 15 days of grace after the ExpirationDate option: for an expiry on day D, use is
        /// refused only once the clock is past D plus 15 days. Without an expiration option the
        /// licence is never disallowed.
        /// </summary>
        public bool IsDisallowed() {
            DateTime ExpirationDate = GetExpirationDate();
            if (ExpirationDate == DateTime.MaxValue)
                return false; //Ned have a expiring date = No limit time of use
            if (ExpirationDate.AddDays(15) < DateTime.Now)
                return true;
            return false;
        }
        /// <summary>
        /// Same test as the overload above, against the given date instead of the current time.
        /// </summary>
        public bool IsDisallowed(DateTime Date) {
            DateTime ExpirationDate = GetExpirationDate();
            if (ExpirationDate == DateTime.MaxValue)
                return false; //Ned have a expiring date = No limit time of use
            if (ExpirationDate.AddDays(15) < Date)
                return true;
            return false;
        }
        /// <summary>
        /// The value is read through GetOption, so ExpirationDate's own modifiers apply. It is
        /// parsed by Convert.ToDateTime under the current culture; a missing or empty value means
        /// unlimited (MaxValue).
        /// </summary>
        public DateTime GetExpirationDate() {
            string ExpDate = GetOption(IOLicenceOptions.ExpirationDate);
            if (ExpDate != "" && ExpDate != null)
                return FromSQLDateTime(ExpDate);
            // Default option
            return DateTime.MaxValue;
        }


        /// <summary>
        /// The empty-string branch is never reached from GetExpirationDate, which filters empty
        /// values first.
        /// </summary>
        private static DateTime FromSQLDateTime(string SqlResult) {
            if (SqlResult != "")
                return Convert.ToDateTime(SqlResult);
            else
                return new DateTime();
        }

        public override string ToString() {
            return LoadPack.StringFormat("Licence {0} accordée à {1}", LicenceID, Name);
        }

        /// <summary>
        /// Builds the exact bytes that are signed and verified: each pair becomes 'key=value', the
        /// pairs are sorted with the default string comparer, and each is followed by ';'. For
        /// example, {B=2, A=1} gives 'A=1;B=2;'. Because of the sorting, the signature does not
        /// depend on the order of the XML elements.
        /// </summary>
        private byte[] GetSignableBuffer(Dictionary<string, string> Options) {
            //Sort to permits signature based upon host reordering or xml schema updating
            List<string> Lines = new List<string>();
            string SignableString = "";
            foreach (KeyValuePair<string, string> KP in Options)
                Lines.Add(KP.Key + "=" + KP.Value);
            Lines.Sort();
            foreach (string line in Lines)
                SignableString += line + ";";
            return Encoding.ASCII.GetBytes(SignableString);
        }

        /// <summary>
        /// Always clears the static key first, then loads the key file from the given directory,
        /// adding a separator when the path lacks one. Any I/O or parse error is swallowed and
        /// reported as false.
        /// </summary>
        public static bool TryLoadPrivateKey(string PathToLicence) {
            ZALVARENPrivateKey = null;
            try {
                //get path
                if (!PathToLicence.EndsWith("/") && !PathToLicence.EndsWith(@"\"))
                    PathToLicence += Path.DirectorySeparatorChar;
                //load key
                if (File.Exists(PathToLicence + "ZALVARENPrivateKey.xml")) {
                    StreamReader streamtR = null;
                    try {
                        streamtR = File.OpenText(PathToLicence + "ZALVARENPrivateKey.xml");
                        ZALVARENPrivateKey = new RSACryptoServiceProvider();
                        ZALVARENPrivateKey.FromXmlString(streamtR.ReadToEnd());
                    } finally {
                        if (streamtR != null)
                            streamtR.Close();
                    }
                }
            } catch {
            }
            if (ZALVARENPrivateKey == null)
                return false;
            return true;
        }

        /// <summary>
        /// Writes a new 2048-bit RSA pair to two XML files in the current directory named after
        /// KeyOwner. The private file includes the private parameters (ToXmlString(true)); the
        /// public file does not. The new key is not loaded into the static fields.
        /// </summary>
        public static void CreatePrivateKey(string KeyOwner) {
            RSACryptoServiceProvider RsaKey = new RSACryptoServiceProvider(2048);      //2048 bit key
            StreamWriter streamtW = File.CreateText("./rsa-" + KeyOwner + "-private-key.xml");
            try {
                streamtW.WriteLine(RsaKey.ToXmlString(true));
            } finally {
                streamtW.Close();
            }
            StreamWriter streamWr = File.CreateText("./rsa-" + KeyOwner + "-public-key.xml");
            try {
                streamWr.WriteLine(RsaKey.ToXmlString(false));
            } finally {
                streamWr.Close();
            }
        }

        /// <summary>
        /// Reads the raw value and ignores modifiers; a missing key or a non-numeric value yields
        /// DefaultValue.
        /// </summary>
        public int GetValueInt32(IOLicenceOptions Option, int DefaultValue) {
            int i = DefaultValue;
            try {
                i = Convert.ToInt32(_licence_options[Option]);
            } catch {
            }
            return i;
        }

        #region Category

        /// <summary>
        /// Collects certificates embedded as resources whose names start, ignoring case, with the
        /// keys prefix plus the category and a dot. A resource that fails to load is logged and
        /// skipped, so the result can be shorter than the number of matching resources, or empty.
        /// </summary>
        public static X509Certificate2[] GetPublicCertificates(string Category) {
            List<X509Certificate2> tmp = new List<X509Certificate2>();
            Assembly AssemblyCurrent = Assembly.GetExecutingAssembly();
            string lowered = Category.ToLower();
            foreach (string key in AssemblyCurrent.GetManifestResourceNames())
                if (key.ToLower().StartsWith("iolicence.keys." + lowered + ".")) {
                    try {
                        Stream publickey = AssemblyCurrent.GetManifestResourceStream(key);
                        byte[] publicdata = new byte[publickey.Length];
                        publickey.Read(publicdata, 0, (int)publickey.Length);
                        X509Certificate2 x509 = new X509Certificate2(publicdata);
                        tmp.Add(x509);
                    } catch (Exception e) {
                        ULog.AppLog.Warning(e, "Impossible de charger le certificat «{0}» depuis les ressources, les éléments provenants de cette clé seront refusés !", key);
                    }
                }
            return tmp.ToArray();
        }
        #endregion
        /// <summary>
        /// The option dictionary is swapped in only after the signature verifies, but modifiers,
        /// tokens and the partial-copy flag are written directly during parsing. Failures inside
        /// the try are wrapped in CannotReadLicenceException. A root not named 'licence' skips
        /// parsing and verification, leaves the local dictionary empty, and so ends in the
        /// empty-licence error.
        /// </summary>
        public void LoadLicenceFromXml(XmlNode node) {
            try {
                // Reset first so the Specifics checks rebuild from the new options.
                _specifs_cust_granted_cache = null;
                Dictionary<IOLicenceOptions, string> LicenceOptions = new Dictionary<IOLicenceOptions, string>();
                Dictionary<string, string> RawOptions = new Dictionary<string, string>();
                IOLicenceLists ListLicencesOptions = new IOLicenceLists();
                if (node.LocalName == "licence") {
                    byte[] SignBuffer = null;

                    //extract Signature Buffer
                    foreach (XmlAttribute NP in node.Attributes)
                        if (NP.LocalName == "hash") {
                            // The hash attribute holds the base64 signature; invalid base64 throws
                            // and is wrapped below.
                            SignBuffer = Convert.FromBase64String(NP.InnerText);
                            break;
                        }
                    if (SignBuffer == null)
                        throw new Exception("Hash licence illisible!");

                    // The licence is treated as partial until a non-empty originaltokens element
                    // is seen.
                    _PartialCopy = true;
                    foreach (XmlNode NP in node.ChildNodes) {
                        // Element names are matched ignoring case here, but option names below go
                        // through Enum.Parse, which is case-sensitive.
                        string KeyNode = NP.LocalName.Trim().ToLower();
                        switch (KeyNode) {
                            case "options":
                                foreach (XmlNode SubNP in NP.ChildNodes) {
                                    try {
                                        // The raw text, modifiers included, goes into the signed
                                        // buffer. It is added before Enum.Parse, so an unknown
                                        // option name is still covered by the signature even
                                        // though the option is skipped.
                                        RawOptions.Add(SubNP.LocalName, SubNP.InnerText);
                                        IOLicenceOptions Opt = (IOLicenceOptions)Enum.Parse(typeof(IOLicenceOptions), SubNP.LocalName);
                                        // Value format is 'value/key=val*key=val' with numeric
                                        // OptionModifierType keys: '3/0=x*1=y' stores value '3'
                                        // with modifiers 0 and 1.
                                        string[] parts = SubNP.InnerText.Split(new char[] { '/' });
                                        if (parts.Length > 1) {//The option MUST HAVE one moifier
                                            //Parse and load modifiers
                                            Dictionary<OptionModifierType, string> op_args = new Dictionary<OptionModifierType, string>();
                                            LicenceOptions.Add(Opt, parts[0]);
                                            // Only parts[1] is read, so text after a second '/' is
                                            // ignored. A modifier without '=' throws after the
                                            // value was already stored, leaving the option without
                                            // any modifiers.
                                            foreach (String Modifier in parts[1].Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries)) {
                                                string[] parts2 = Modifier.Split(new char[] { '=' });
                                                string key = parts2[0];
                                                string val = parts2[1];
                                                op_args.Add((OptionModifierType)int.Parse(key), val);
                                            }
                                            _Options_Args.Add(Opt, op_args);
                                        } else {
                                            LicenceOptions.Add(Opt, SubNP.InnerText);
                                        }
                                    } catch {
                                        // Invalid options skipped !
                                    }
                                }
                                break;
                            case "originaltokens":
                                try {
                                    XmlDocument XD = new XmlDocument();
                                    string InnerXml = NP.InnerXml;
                                    if (InnerXml != "") {
                                        _PartialCopy = false;
                                        // The token elements are wrapped in a synthetic root so
                                        // the fragment parses as one document.
                                        XD.LoadXml("<list>" + InnerXml + "</list>");
                                        List<OriginalToken> OriginalTokens = new List<OriginalToken>();
                                        foreach (XmlNode RXD in XD.ChildNodes[0]) {
                                            OriginalTokens.Add(OriginalToken.LoadFromXml(RXD));
                                        }
                                        _originalTokens = OriginalTokens.ToArray();
                                    }
                                } catch(Exception ex) {
                                	throw new Exception("Pb. Jetons : " + ex.Message);
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // Verification uses the raw name/text pairs, so any change to an option's
                    // text, including its modifiers, breaks the signature. The tokens are not part
                    // of the signed buffer.
                    if (!ZALVARENPublicKey.VerifyData(GetSignableBuffer(RawOptions), new SHA1CryptoServiceProvider(), SignBuffer))
                        throw new Exception("Hash licence incorrect!");
                }
                if (LicenceOptions.Count > 0)
                    _licence_options = LicenceOptions;
                else
                    throw new Exception("Licence vide!");
                
            
            } catch (Exception ex) {
                throw new CannotReadLicenceException(ex);
            }
            // These steps run outside the try, so exceptions thrown from here on are not wrapped
            // in CannotReadLicenceException.
            _licenceStr = node.OuterXml;
            if (_licence_options.ContainsKey(IOLicenceOptions.Lists))
                Lists = IOLicenceLists.FromOptionString(_licence_options[IOLicenceOptions.Lists]);
            // The hash covers the node's XML text exactly as OuterXml serialises it.
            _LicenceMD5 = Md5Hash.HexaHash(Encoding.UTF8.GetBytes(_licenceStr));
            _licencePartialShare = _licenceStr;
            // Cuts from the first opening tag to the end of the first closing tag. This plain text
            // search only matches the lower-case tag written without attributes.
            int i = _licenceStr.IndexOf("<originaltokens>");
            if (i >= 0) {
                int j = _licenceStr.IndexOf("</originaltokens>");
                if (j >= 0) {
                    j += "</originaltokens>".Length;
                    _licencePartialShare = _licenceStr.Substring(0, i) + _licenceStr.Substring(j, _licenceStr.Length - j);
                }
            }
            ConvertLicence();
        }

        public string LicenceXML {
            get {
                return _licenceStr;
            }
        }
        public string LicencePartialShareXML {
            get {
                return _licencePartialShare;
            }
        }
        /// <summary>
        /// Parses the string and loads its first top-level node.
        /// </summary>
        public void LoadLicenceFromString(string XmlString) {

            XmlDocument XD = new XmlDocument();
            XD.LoadXml(XmlString);
            LoadLicenceFromXml(XD.FirstChild);

        }

        /// <summary>
        /// Factory on a fresh instance; loading errors propagate and no instance is returned.
        /// </summary>
        public static IOLicence CreateLicenceFromString(string XmlString) {
            IOLicence IOLic = new IOLicence();
            IOLic.LoadLicenceFromString(XmlString);
            return IOLic;
        }


        /// <summary>
        /// Reads the whole file. An empty file is rejected before parsing, while malformed XML
        /// throws XmlException without wrapping.
        /// </summary>
        public void LoadLicenceFromDisk(string szPath) {
            string Result = "";

            StreamReader streamR = null;
            try {
                streamR = File.OpenText(szPath);
                Result = streamR.ReadToEnd();
            } finally {
                if (streamR != null)
                    streamR.Close();
            }
            if (Result == "")
                throw new CannotReadLicenceException(new Exception("Licence vide!"));
            XmlDocument XD = new XmlDocument();
            XD.LoadXml(Result);
            LoadLicenceFromXml(XD.ChildNodes[0]);
        }

        /// <summary>
        /// Reuses the first kept token of the kind and removes it from the pool, so each old token
        /// is placed once. Otherwise it creates a new token for this licence's serial that expires
        /// in 100 years.
        /// </summary>
        OriginalToken CreateOrUse(TokenKind Kind, Dictionary<TokenKind, List<OriginalToken>> OldTokens) {
            if (OldTokens.ContainsKey(Kind)) {
                List<OriginalToken> Lot = OldTokens[Kind];
                if (Lot.Count > 0) {
                    OriginalToken Ot = Lot[0];
                    Lot.Remove(Ot);
                    return Ot;
                }
            }
            return new OriginalToken(LicenceID, DateTime.Now.AddYears(100), Kind);
        }

        /// <summary>
        /// Builds the seats in a fixed order: one Central, then each counted kind. With
        /// NbCaisses=2, all other counts 0, and one kept Caisse token, the result is a new Central,
        /// the kept Caisse and a new Caisse. Kept tokens beyond the new counts are dropped. Every
        /// Nb* option must be present and numeric, or this throws.
        /// </summary>
        private OriginalToken[] CreateOriginalTokens(OriginalToken[] TokensToKeep) {
            List<OriginalToken> Originals = new List<OriginalToken>();
            Dictionary<TokenKind, List<OriginalToken>> OldTokens = new Dictionary<TokenKind, List<OriginalToken>>();
            if (TokensToKeep != null)
                foreach (OriginalToken Ot in TokensToKeep) {
                    if (!OldTokens.ContainsKey(Ot.Kind))
                        OldTokens.Add(Ot.Kind, new List<OriginalToken>());
                    OldTokens[Ot.Kind].Add(Ot);
                }
            Originals.Add(CreateOrUse(TokenKind.Central, OldTokens));
            // The count is converted again on every loop test; a negative count gives no
            // iterations.
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbCaisses]); i++)
                Originals.Add(CreateOrUse(TokenKind.Caisse, OldTokens));
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbPosteGestions]); i++)
                Originals.Add(CreateOrUse(TokenKind.Gestion, OldTokens));
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbShowRooms]); i++)
                Originals.Add(CreateOrUse(TokenKind.Showroom, OldTokens));
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbConsoles]); i++)
                Originals.Add(CreateOrUse(TokenKind.Console, OldTokens));
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbPosteConsultations]); i++)
                Originals.Add(CreateOrUse(TokenKind.Consultation, OldTokens));
            for (int i = 0; i < Convert.ToInt32(_licence_options[IOLicenceOptions.NbNegoces]); i++)
                Originals.Add(CreateOrUse(TokenKind.Negoce, OldTokens));
            return Originals.ToArray();
        }

        /// <summary>
        /// Needs the private key. It rebuilds the tokens, folds Lists into the options, signs the
        /// sorted option pairs and writes the XML, covering the same pairs LoadLicenceFromXml
        /// verifies. It does not update LicenceMD5 or the partial-share copy, which only a load
        /// sets.
        /// </summary>
        public string GenerateLicence(OriginalToken[] TokensToKeep) {
            if (ZALVARENPrivateKey == null)
                throw new ArgumentException(LoadPack.Translate("Clé privée principale introuvable !"));
            string tokens = "";
            _originalTokens = CreateOriginalTokens(TokensToKeep);
            foreach (OriginalToken Ot in _originalTokens)
                tokens += Ot.SaveToXml();

            // An empty Lists leaves any existing Lists option unchanged.
            if (Lists.Count > 0) {
                if (_licence_options.ContainsKey(IOLicenceOptions.Lists))
                    _licence_options[IOLicenceOptions.Lists] = Lists.ToOptionsString();
                else
                    _licence_options.Add(IOLicenceOptions.Lists, Lists.ToOptionsString());
            }
            Dictionary<string, string> RawOptions = new Dictionary<string, string>();
            foreach (KeyValuePair<IOLicenceOptions, string> KP in _licence_options)
                RawOptions.Add(Convert.ToString(KP.Key), KP.Value);

            string sig = Convert.ToBase64String(ZALVARENPrivateKey.SignData(GetSignableBuffer(RawOptions), new SHA1CryptoServiceProvider()));
            StringBuilder builder = new StringBuilder();
            builder.Append("<licence hash=\"" + sig + "\">");
            builder.Append("<originaltokens>" + tokens + "</originaltokens>");
            builder.Append("<options>");
            foreach (KeyValuePair<IOLicenceOptions, string> KP in _licence_options) {
                string option = Enum.GetName(typeof(IOLicenceOptions), KP.Key);
                builder.Append("<" + option + ">" + KP.Value + "</" + option + ">");
            }
            builder.Append("</options>");
            builder.Append("</licence>");
            _licenceStr = builder.ToString();
            return _licenceStr;
        }

        public void GenerateLicenceToDisk(string DiskFile, OriginalToken[] TokensToKeep) {
            string Result = GenerateLicence(TokensToKeep);
            StreamWriter streamW = null;
            try {
                streamW = File.CreateText(DiskFile);
                streamW.WriteLine(Result);
            } finally {
                if (streamW != null)
                    streamW.Close();
            }
        }

        #region Members

        public IEnumerator GetEnumerator() {
            return _licence_options.Keys.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// A null or empty list counts as satisfied; otherwise one option passing HaveOption is
        /// enough.
        /// </summary>
        public bool ContainsAtLeastOne(params IOLicenceOptions[] ControlOptions) {
            if (ControlOptions == null || (ControlOptions.Length <= 0))
                return true;
            foreach (IOLicenceOptions Opt in ControlOptions)
                if (HaveOption(Opt))
                    return true;
            return false;
        }
        /// <summary>
        /// Null is treated as satisfied, and so is an empty array, through the loop.
        /// </summary>
        public bool ContainsAll(params IOLicenceOptions[] ControlOptions) {
            if (ControlOptions == null)
                return true;
            foreach (IOLicenceOptions Opt in ControlOptions)
                if (!HaveOption(Opt))
                    return false;
            return true;
        }
        /// <summary>
        /// Splits Specifics on comma, semicolon and space into a lower-cased set, dropping empty
        /// pieces and duplicates: 'A, b;a' gives {a, b}. Entries with a ':n' suffix are kept whole,
        /// so 'x:3' does not match 'x' here. A missing Specifics option throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, bool> ComputeSpecificsCache() {
            Dictionary<string, bool> res = new Dictionary<string, bool>();
            string val = _licence_options[IOLicenceOptions.Specifics];
            if (val == null || val == "")
                return res;
            foreach (string proprety in val.Split(new char[] { ',', ';', ' ' })) {
                string key = proprety.Trim().ToLower();
                if (key != "" && !res.ContainsKey(key))
                    res.Add(key, true);
            }
            return res;
        }

        public bool ContainsAtLeastOneSpecific(params string[] Specifics) {
            if (Specifics == null || (Specifics.Length <= 0))
                return true;
            // The set is built on first use and kept until the next load resets it.
            Dictionary<string, bool> cache = _specifs_cust_granted_cache;
            if (cache == null){
                cache = ComputeSpecificsCache();
                _specifs_cust_granted_cache = cache;
            }
            foreach (string key in Specifics)
                if (cache.ContainsKey(key.Trim().ToLower()))
                    return true;
            return false;
        }
        public bool ContainsAllSpecifics(params string[] Specifics) {
            if (Specifics == null || (Specifics.Length <= 0))
                return true;
            Dictionary<string, bool> cache = _specifs_cust_granted_cache;
            if (cache == null) {
                cache = ComputeSpecificsCache();
                _specifs_cust_granted_cache = cache;
            }
            foreach(string key in Specifics)
                if (!cache.ContainsKey(key.Trim().ToLower()))
	                return false;
            return true;
        }
        /// <summary>
        /// Returns a quantity for one specific: a bare entry means unlimited (int.MaxValue),
        /// 'name:n' gives n, and no match gives 0. With Specifics 'foo:5, bar', 'foo' gives 5 and
        /// 'bar' gives int.MaxValue. The first matching entry wins; an entry with a non-numeric
        /// count is skipped and the search continues. This reads the option directly, not the
        /// cache.
        /// </summary>
        public int OptionsSpecifics(string Specific) {
            int ret = 0;
            if (Specific == null)
                return ret;
            Specific = Specific.Trim().ToLower();
            string val = _licence_options[IOLicenceOptions.Specifics];
            if (val == null || val == "")
                return 0;
            foreach (string proprety in val.Split(new char[] { ',', ';', ' ' })) {
                string fkey = proprety.Trim().ToLower();
                if (fkey != "") {
                    if (fkey == Specific)
                        return int.MaxValue;
                    string[] key = fkey.Split(new char[] { ':' });
                    if (key.Length > 1 && key[0] == Specific)
                        try {
                            return Convert.ToInt32(key[1]);                            
                        } catch { }
                    
                }
            }
            return ret;
        }

        /// <summary>
        /// Counts seats per TokenKind; every kind appears in the result, even with zero seats.
        /// </summary>
        public Dictionary<TokenKind, int> NbOriginalTokens() {
            //Load nb tokens
            Dictionary<TokenKind, int> Result = new Dictionary<TokenKind, int>();
            lock (this) {
                foreach (TokenKind Kind in Enum.GetValues(typeof(TokenKind)))
                    Result.Add(Kind, 0);
                foreach (OriginalToken Ot in _originalTokens) {
                    int Now = Result[Ot.Kind];
                    Now++;
                    Result[Ot.Kind] = Now;
                }
            }
            return Result;
        }

        /// <summary>
        /// Expects 'data=&lt;base64&gt;;sign=&lt;base64&gt;' and returns the data decoded as UTF-8
        /// when the SHA1 signature verifies against the public key. Extra ';' fields are ignored.
        /// Bad format or bad base64 gives ArgumentException, while a well-formed string with a
        /// wrong signature gives a plain Exception.
        /// </summary>
        public static string GetSignedString(string SignedString) {
            string[] FieldsSignedString = SignedString.Split(new char[] { ';' });
            if (FieldsSignedString.Length < 2 || !FieldsSignedString[0].StartsWith("data=") || !FieldsSignedString[1].StartsWith("sign="))
                throw new ArgumentException(LoadPack.Translate("Chaîne signée non vérifiable !"));
            try {
                byte[] BufferSigning = Convert.FromBase64String(FieldsSignedString[0].Substring(5));
                byte[] BufferSigned = Convert.FromBase64String(FieldsSignedString[1].Substring(5));
                if (ZALVARENPublicKey.VerifyData(BufferSigning, new SHA1CryptoServiceProvider(), BufferSigned))
                    return Encoding.UTF8.GetString(BufferSigning);
            } catch (Exception ex) {
                throw new ArgumentException(LoadPack.Translate("Chaîne signée non vérifiable !"),ex);
            }
            throw new Exception(LoadPack.Translate("Signature incorrecte!"));
        }

        /// <summary>
        /// Looks up the enum member's field by name and reports whether it carries
        /// ObsoleteAttribute. A value with no named member makes GetName return null, and GetField
        /// then throws.
        /// </summary>
        public static bool IsObsolete(IOLicenceOptions option) { 
                Type type = option.GetType(); 
                string memInfo = Enum.GetName(type, option); 
                if (type.GetField(memInfo).GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0) 
                    return true; 
                return false; 
        }

        private void ConvertLicence() {
        }
    }
}
