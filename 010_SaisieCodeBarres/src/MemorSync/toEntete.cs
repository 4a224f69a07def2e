/*
 * Builds a header record for a scanned file from the file's first text lines and from its name.
 * The constructor opens the file by name alone, relative to the working directory, and reads date,
 * label and store, then extra lines chosen by the first three characters of the name. A regex on
 * the name then sets Type. Every failure, including an unknown type, is rethrown with the file
 * name.
 */
using System;
using System.IO;

namespace SaisieCodeBarres.MemorSync
{
    public class toEntete
    {
        public readonly string Filename = "";
        public readonly DateTime Date = DateTime.Now;
        public readonly string Libelle = "";
        public readonly string Magasin = "";
        public readonly string Fournisseur = "";
        public readonly string Vendeur = "";
        public readonly WMTypeFile Type;
        public readonly bool AllMags = false;
        public readonly bool PSoldes = false;
        /// <summary>
        /// Private, so a header can only be built from a file name.
        /// </summary>
        private toEntete() { }

        public override string ToString()
        {
            // Formats as "date - label" using the current culture's date format.
            return string.Format("{0} - {1}", Date, Libelle);
        }

        public toEntete(string RemoteFilename)
        {
            try
            {
                this.Filename = RemoteFilename;
                string content = System.IO.Path.GetFileName(RemoteFilename);
                // A name shorter than three characters makes Substring throw, and the outer catch
                // wraps that exception.
                string prefixType = content.Substring(0, 3);

                // on recupère les entetes du fichier
                TextReader tr = null;
                try
                {
                    tr = new StreamReader(content);

                    // The first line is parsed with the invariant culture, so the device's date
                    // format does not depend on the PC's regional settings.
                    this.Date = Convert.ToDateTime(tr.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                    this.Libelle = tr.ReadLine();
                    this.Magasin = tr.ReadLine();

                    // Extra lines depend on the prefix: "CHP" reads two booleans, "REC" or "RFO"
                    // reads a supplier, "VEN" reads a seller; other prefixes such as "INV" or
                    // "TRA" read nothing more.
                    switch (prefixType)
                    {
                        case "CHP":
                            this.AllMags = Convert.ToBoolean(tr.ReadLine());
                            this.PSoldes = Convert.ToBoolean(tr.ReadLine());
                            break;
                        case "REC":
                        case "RFO":
                            this.Fournisseur = tr.ReadLine();
                            break;
                        case "VEN":
                            this.Vendeur = tr.ReadLine();
                            break;
                    }
                }
                finally
                { if (tr != null) tr.Close(); }

                // Récupération du type
                bool typeOk = false;

                // Captures the letters before the first hyphen of a name ending in SPE or SPEX;
                // for example, "RFOUR-12.SPE" yields "RFOUR", and its "RFO" prefix has already
                // read a supplier.
                System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^(?<type>[A-Za-z]+)\\-(.*).SPE([X]{0,1})$");
                foreach (System.Text.RegularExpressions.Match m in reg.Matches(content))
                {
                    // Upper-cased, so "inv-3.spe" would give "INV", but the regex's "SPE" suffix
                    // is case-sensitive.
                    switch (m.Groups["type"].Value.ToUpper())
                    {
                        case "INV":
                            this.Type = WMTypeFile.Inventaire;
                            typeOk = true;
                            break;
                        case "TRANSF":
                            this.Type = WMTypeFile.Transfert;
                            typeOk = true;
                            break;
                        case "REC":
                            this.Type = WMTypeFile.Reception;
                            typeOk = true;
                            break;
                        case "RFOUR":
                            this.Type = WMTypeFile.RetourFournisseur;
                            typeOk = true;
                            break;
                        case "VENTE":
                            this.Type = WMTypeFile.Vente;
                            typeOk = true;
                            break;
                        case "CHP":
                            this.Type = WMTypeFile.ChgPrix;
                            typeOk = true;
                            break;
                    }
                }

                // A name that does not match, or that matches with an unlisted type, is rejected.
                if (!typeOk)
                    throw new Exception(LoadResources.LoadPack.Translate("Fichier non reconnu (type inconnu)"));
            }
            catch (Exception ex)
            {
                // Every error is wrapped with the full Filename and the inner message, so the
                // caller sees which file failed.
                throw new Exception(string.Format("Err. Lecture entête du fichier «{0}» : ({1})", this.Filename, ex.Message), ex);
            }
        }
    }
}
