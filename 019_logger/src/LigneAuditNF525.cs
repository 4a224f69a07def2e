/*
 * Holds one audit-trail line as eleven tab-separated fields and converts it both ways. The
 * internal constructor builds a new line from values, the public one parses a stored line, and
 * ToString writes it back in the same field order. The signature covers a separate comma-joined
 * string from ObtenirChaineASigner. Signer or SignerAuFormatBytes fill _Signature through Crypte,
 * and VerifierSignature checks it.
 */
using System;
using System.Text;
using System.Globalization;

namespace logger
{
    /// <summary>
    /// Représente une ligne d'audit pour le NF525.
    /// 
    /// Cette classe représente les informations présentes dans une ligne d'archive de la piste d'audit.
    /// Pour ajouter une nouvelle ligne d'audit on ne peut pas utiliser cette classe. Il faut utiliser les méthodes @logger.AccesAuditNF525.AddAuditLine
    /// </summary>
    public class LigneAuditNF525
    {
        /// <summary>Le caractère utilisé pour séparer les champs dans l'archive de la piste d'audit</summary>
        public const char SeparateurChampsAudit = '\t';

        #region Champs privés
        int _ID;
        OperationAuditNF525 _Operation;
        string _Descriptif;
        DateTime _Horodatage;
        string _Informations;
        string _Notes;
        string _Utilisateur;
        string _Terminal;
        bool _ReportSignature;
        string _DerniereSignature;
        string _Signature;
        #endregion

        #region Champs publics
        /// <summary>numéro incrémental représentant cette ligne d'archive de la piste audit</summary>
        public int ID { get { return _ID; } }
        /// <summary>l'opération ayant été effectuée</summary>
        public OperationAuditNF525 Operation { get { return _Operation; } }
        /// <summary>informations supplémentaires sur l'opération ayant été effectuée</summary>
        public string Descriptif { get { return _Descriptif; } }
        /// <summary>l'heure à laquelle l'opération a été faite</summary>
        public DateTime Horodatage { get { return _Horodatage; } }
        /// <summary>informations supplémentaires sur l'opération ayant été effectuée</summary>
        public string Informations { get { return _Informations; } }
        /// <summary>informations supplémentaires sur l'opération ayant été effectuée</summary>
        public string Notes { get { return _Notes; } }
        /// <summary>l'utilisateur connecté lors de l'opération</summary>
        public string Utilisateur { get { return _Utilisateur; } }
        /// <summary>le terminal sur lequel l'opération a été effectuée</summary>
        public string Terminal { get { return _Terminal; } }
        /// <summary>indique si à cette ligne un rapport de recalcul de signatures est affecté</summary>
        public bool ReportSignature { get { return _ReportSignature; } }
        /// <summary>
        /// La dernière signature valide par rapport au précédent report 
        /// 
        /// Cette signature sert pour constuire la signature de cette ligne d'audit.
        /// Donc la dernière signature calculée peut différer de la signature du champs sans pour cela que la piste d'audit n'ait été trafiquée.
        /// </summary>
        public string DerniereSignature { get { return _DerniereSignature; } }
        /// <summary>La signature numérique de cette ligne d'audit</summary>
        public string Signature { get { return _Signature; } }
        #endregion

        #region Initialisations de l'objet
        /// <summary>
        /// Constructeur d'une nouvelle ligne d'audit.
        /// </summary>
        /// <param name="id">le numéro d'ordre de cette ligne dans l'archive</param>
        /// <param name="horodatage">l'heure de création de cette ligne d'archive</param>
        /// <param name="operation">l'opération effectuée</param>
        /// <param name="descriptif">informations supplémentaires sur l'opération ayant été effectuée</param>
        /// <param name="informations">description de l'opération</param>
        /// <param name="utilisateur">l'utilisateur connecté lors de l'opération</param>
        /// <param name="terminal">le terminal sur lequel l'opération a été effectuée</param>
        /// <param name="derniereSignature">la dernière signature valide par rapport au précédent report</param>
        internal LigneAuditNF525(int id, DateTime horodatage, OperationAuditNF525 operation, string descriptif, string informations, string notes, string utilisateur, string terminal, string derniereSignature)
        {
            // A null or empty descriptif falls back to AccesAuditNF525.GetEnumDescription for the
            // operation. The other nulls become "", so ToString and signing never meet null in
            // those fields.
            if (descriptif == null || descriptif == "") descriptif = AccesAuditNF525.GetEnumDescription(operation);
            if (informations == null) informations = "";
            if (utilisateur == null) utilisateur = "";
            if (terminal == null) terminal = "";
            if (notes == null) notes = "";

            string SeparateurChamps = SeparateurChampsAudit.ToString();

            _ID = id;
            _Operation = operation;
            // Tabs inside text fields become four spaces, because a tab would add a field and the
            // line would no longer parse into exactly 11 parts.
            _Descriptif = descriptif.Replace(SeparateurChamps, "    ");
            _Horodatage = horodatage;
            _Informations = informations.Replace(SeparateurChamps, "    ");
            _Notes = notes.Replace(SeparateurChamps, "    ");
            _Utilisateur = utilisateur.Replace(SeparateurChamps, "    ");
            _Terminal = terminal.Replace(SeparateurChamps, "    ");
            // A non-null derniereSignature is what marks the line as carrying a report, written
            // out as "O"; otherwise it is "N".
            _ReportSignature = derniereSignature != null;
            _DerniereSignature = derniereSignature;
        }

        /// <summary>Constructeur d'une ligne d'audit à partir d'une ligne lu dans un fichier de piste d'audit NF525</summary>
        /// <param name="ligne">la ligne lue dans le fichier</param>
        public LigneAuditNF525(string ligne)
        {
            try
            {
                // Split keeps empty fields, so a line with blank fields still counts 11 parts. Any
                // other count, or any parse failure below, is rethrown with the original as inner
                // exception.
                string[] list = ligne.Split(new char[] { SeparateurChampsAudit });
                if (list.Length != 11) throw new Exception("la ligne d'audit ne contient pas toutes les informations");
                _ID = Convert.ToInt32(list[0]);
                // ToString writes the operation as its integer value, which Enum.Parse also
                // accepts, so written lines read back.
                _Operation = (OperationAuditNF525)Enum.Parse(typeof(OperationAuditNF525), list[1]);
                _Descriptif = list[2];
                // The timestamp must have exactly the 14-digit yyyyMMddHHmmss form that ToString
                // writes, read with the invariant culture.
                _Horodatage = DateTime.ParseExact(list[3], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                _Informations = list[4];
                _Notes = list[5];
                _Utilisateur = list[6];
                _Terminal = list[7];
                // Any value other than "O", including "N", reads as false.
                _ReportSignature = list[8] == "O";
                _DerniereSignature = list[9];
                _Signature = list[10];
            }
            catch (Exception ex) { throw new Exception("la ligne de la piste d'audit est illisible ou au mauvais format", ex); }
        }
        #endregion

        #region Méthodes
        /// <returns>la chaîne de la ligne d'audit</returns>

        public override string ToString()
        {
            StringBuilder tmp = new StringBuilder();
            // The first ten fields are joined by tabs, and the signature is appended after one
            // more tab, giving the 11 fields the parsing constructor expects. A null
            // DerniereSignature or Signature leaves that field empty.
            tmp.Append(Crypte.CalculChaineASigner(SeparateurChampsAudit,
                    _ID.ToString(), Convert.ToString((int)_Operation), _Descriptif, _Horodatage.ToString("yyyyMMddHHmmss"),
                    _Informations, _Notes, _Utilisateur, _Terminal,
                    (_ReportSignature ? "O" : "N"), _DerniereSignature));
            tmp.Append(SeparateurChampsAudit);
            tmp.Append(Signature);

            return tmp.ToString();
        }

        /// <summary>Retourne la chaîne de caractère à signer pour obtenir la signature numérique de cette ligne</summary>
        /// <returns>la chaîne de caractère contenat les informations de cette ligne d'audit</returns>
        public string ObtenirChaineASigner()
        {
            // Informations and Notes are not part of this string, and fields are joined with
            // commas. Any change to the fields, their order or the separator makes existing
            // signatures fail VerifierSignature.
            return Crypte.CalculChaineASigner(',',
                                                _ID.ToString(), Convert.ToString((int)_Operation), _Descriptif, _Horodatage.ToString("yyyyMMddHHmmss"), _Utilisateur, _Terminal,
                                                (_ReportSignature ? "O" : "N"), _DerniereSignature);
        }

        /// <summary>Signe les informations de cette ligne d'audit NF525</summary>
        /// <returns>la signature en mode string</returns>
        internal string Signer()
        {
            // Crypte.Signer accepts this call because it comes from the same assembly.
            _Signature = Crypte.Signer(ObtenirChaineASigner());
            return _Signature;
        }

        /// <summary>Signe les informations de cette ligne d'audit NF525</summary>
        /// <returns>la signature en mode bytes</returns>
        internal byte[] SignerAuFormatBytes()
        {
            byte[] signature = Crypte.SignerAuFormatBytes(ObtenirChaineASigner());
            // Stores the same Base64url text form that Signer produces, so ToString and
            // VerifierSignature work whichever method signed.
            _Signature = Base64URLExtension.ToBase64UrlString(signature);
            return signature;
        }

        /// <summary>Vérifie la signature de cette ligne d'audit NF525</summary>
        /// <returns>Vrai si la signature est valide</returns>
        public bool VerifierSignature()
        {
            // A line never signed, or a signature shorter than 19 characters, counts as invalid
            // without calling Crypte. A signature that can't be Base64url-decoded throws instead.
            if (_Signature == null || Signature.Length < 19) return false;
            return Crypte.Verifier(ObtenirChaineASigner(), _Signature);
        }
        #endregion
    }
}
