/*
 * Reads an import file line by line, fills the configured InfoChamp values from each line and
 * passes the line to a caller-supplied TraitmentEntete delegate. LecteurFile.ReturnLecteurEDI
 * picks the reader from the import options: a LecteurNormal for plain text, first expanding a
 * winmag file into a _tmp copy when asked, or one of two EANCOM D96A readers. Run resets the error
 * count, calls the subclass's Traitement and returns the count. LecteurNormal.Traitement skips
 * leading lines, can glue the last header line onto each following line, then calls
 * _ExtactionChamps, which uses AvSplit to cut delimited lines into columns while keeping quoted
 * separators, before calling the delegate.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using mellaNia.Common;
using mellaNia.Utilitaire;

namespace mellaNia.EDI
{
    /// <summary>
    /// Reader for plain delimited or fixed-position text files, driven by the InfoImportation
    /// options.
    /// </summary>
    public class LecteurNormal : LecteurFile
    {
        public LecteurNormal(string NameFile,
                       InfoImportation InfoImportation,
                       TraitmentEntete TraitmentEntete,
                       mellaNia.Utilitaire.IExtracteur IExtracteur,
                       TImp TypeImport)
            : base(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {
        }
        
        /// <summary>
        /// Last line that matched the Entete text. It persists across lines and across Traitement
        /// calls on the same instance; while still empty, merged lines get only the separator
        /// appended.
        /// </summary>
        string _ligneEntete = "";

        protected override void Traitement(TemplateObjet.ProgressTraitment Source, Extracteur Extracteur)
        {
            StreamReader StreamReader = null;
            try
            {
                // The encoding comes from the Encoding option, and _Encoding throws before any
                // line is read if the value is unknown.
                StreamReader = new StreamReader(_NameFile, _Encoding());
                // SautLigne gives how many leading lines to discard; the EndOfStream check stops a
                // count larger than the file, and zero or a negative count skips nothing.
                for (int i = Convert.ToInt32(_InfoImportation[OptionImportion.SautLigne].Donnee); i > 0; i--)
                    if (StreamReader.EndOfStream == false)
                        StreamReader.ReadLine();


                while (StreamReader.EndOfStream == false)
                {
                    string Line = StreamReader.ReadLine();
                    // Header merging runs only when the FusionEntete option exists and is True.
                    if (_InfoImportation.ContainsKey(OptionImportion.FusionEntete) && _InfoImportation[OptionImportion.FusionEntete].TBool == TBool.True)
                    {
                        // Only the option is trimmed; the line prefix is compared untrimmed, so a
                        // line with leading spaces never matches the header.
                        string entete = _InfoImportation[OptionImportion.Entete].String.Trim().ToLower();
                        // With an empty Entete option, or a line shorter than it, the line is
                        // processed unchanged with no header appended.
                        if (entete.Length > 0 && Line.Length >= entete.Length)
                        {
                            // A header line is only stored, never extracted or passed to the
                            // callback.
                            if (Line.Substring(0, entete.Length).ToLower() == entete)
                            {
                                _ligneEntete = Line;
                                continue;
                            }

                            switch ((TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee)
                            {
                                case TSeparateur.Aucun: Line += _ligneEntete;
                                    break;
                                case TSeparateur.Espace: Line += " " + _ligneEntete;
                                    break;
                                case TSeparateur.PointVirgule: Line += ";" + _ligneEntete;
                                    break;
                                case TSeparateur.Tabulation: Line += "\t" + _ligneEntete;
                                    break;
                                case TSeparateur.Tube: Line += "|" + _ligneEntete;
                                    break;
                                case TSeparateur.Virgule: Line += "," + _ligneEntete;
                                    break;
                            }
                        }
                    }
                    // Lines of four characters or fewer once trimmed, blank lines included, are
                    // skipped entirely.
                    if (Line.Trim().Length > 4)
                    {
                        // Fields are extracted from a copy with NUL characters removed, but the
                        // callback receives the line with them still in it.
                        _ExtactionChamps(FiltreZero(Line), Extracteur);
                        _TraitmentEntete(Source, Line);
                    }
                }
            }
            finally
            {
                // The file is closed even when extraction or the callback throws; the exception
                // still propagates to the caller.
                if (StreamReader != null) StreamReader.Close();
            }
        }

        /// <summary>
        /// Returns the input with every character of code 0 removed, keeping the rest in order; an
        /// empty input gives an empty string.
        /// </summary>
        private string FiltreZero(string donnee)
        {
            string res = "";

            foreach (Char c in donnee)
                if (c != 0)
                    res += c;
            return res;
        }
    }

    /// <summary>
    /// Base for all readers: it keeps the file name, options, callback, error sink and import type
    /// given at construction, and subclasses supply Traitement.
    /// </summary>
    public abstract class LecteurFile
    {
        /// <summary>
        /// Called once per processed line, after that line's fields have been put into the
        /// InfoChamp objects.
        /// </summary>
        public delegate void TraitmentEntete(TemplateObjet.ProgressTraitment Source, string Ligne);
        protected string _NameFile = "";
        protected InfoImportation _InfoImportation;
        protected TraitmentEntete _TraitmentEntete;
        protected mellaNia.Utilitaire.IExtracteur _IExtracteur;
        protected TImp _TypeImport;
        protected abstract void Traitement(TemplateObjet.ProgressTraitment Source, Extracteur Extracteur);

        /// <summary>
        /// Count of errors reported through MessageErr during the current Run.
        /// </summary>
        protected int _CptError;

        public LecteurFile(string NameFile,
                          InfoImportation InfoImportation,
                           TraitmentEntete TraitmentEntete,
                          mellaNia.Utilitaire.IExtracteur IExtracteur,
                           TImp TypeImport)
        {
            _NameFile = NameFile;
            _InfoImportation = InfoImportation;
            _TraitmentEntete = TraitmentEntete;
            _IExtracteur = IExtracteur;
            _TypeImport = TypeImport;
        }

        /// <summary>
        /// Resetting first makes the result count only this pass; if Traitement throws, the
        /// exception propagates and no count is returned.
        /// </summary>
        virtual public int Run(TemplateObjet.ProgressTraitment Source, Extracteur Extracteur)
        {
            _CptError = 0;
            Traitement(Source, Extracteur);
            return _CptError;
        }

        /// <summary>
        /// Maps the Encoding option onto a System.Text.Encoding; Encoding.Default depends on the
        /// runtime and system.
        /// </summary>
        protected Encoding _Encoding()
        {
            TEncoding te = (TEncoding)_InfoImportation[OptionImportion.Encoding].Donnee;
            switch (te)
            {
                case TEncoding.Default: return Encoding.Default;
                case TEncoding.ASCII: return Encoding.ASCII;
                case TEncoding.BigEndianUnicode: return Encoding.BigEndianUnicode;
                case TEncoding.Unicode: return Encoding.Unicode;
                case TEncoding.UTF32: return Encoding.UTF32;
                case TEncoding.UTF7: return Encoding.UTF7;
                case TEncoding.UTF8: return Encoding.UTF8;
            }
            // Any value not listed above throws, carrying the value's name.
            throw new logger.FENBEZO_Exception(16777316, te.ToString());
        }

        /// <summary>
        /// MessageErr and MessageWarning both send the text to the extracteur's Erreur; only
        /// MessageErr adds to the count returned by Run.
        /// </summary>
        protected void MessageErr(string Msg)
        {
            _CptError++;
            _IExtracteur.Erreur(Msg);
        }
        protected void MessageWarning(string Msg)
        {
            _IExtracteur.Erreur(Msg);
        }




        /// <summary>
        /// Factory that chooses the reader from the NormeEDI and winmag options; in winmag mode it
        /// does all the file expansion before returning.
        /// </summary>
        static public LecteurFile ReturnLecteurEDI(string NameFile,
                                                   InfoImportation InfoImportation,
                                                   TraitmentEntete TraitmentEntete,
                                                   mellaNia.Utilitaire.IExtracteur IExtracteur,
                                                   TImp TypeImport)
        {
            NormeEDI normeEDI;
            // Any exception while reading or casting the option, such as a missing key, falls back
            // to Aucune; the winmag flag falls back to false the same way.
            try { normeEDI = (NormeEDI)InfoImportation[OptionImportion.NormeEDI].Donnee; }
            catch { normeEDI = NormeEDI.Aucune; }
            bool WinMag;
            try { WinMag = ((TBool)InfoImportation[OptionImportion.winmag].Donnee == TBool.True); }
            catch { WinMag = false; }


            switch (normeEDI)
            {
                case NormeEDI.Aucune:
                    {
                        // The winmag mode needs a companion file named with "_eclatement" inserted
                        // before the extension. It writes a "_tmp" file with one copy of each article line
                        // per store quantity, then reads that file.
                        if (WinMag)
                        {
                            // Maps a key made of the companion file's first two tab columns,
                            // joined by '-', to every (third, fourth) column pair found for it, in
                            // file order. Example: line A1, 3, M05, 2 adds (M05, 2) under A1-3,
                            // and a repeated key collects more pairs. A line with fewer than four
                            // columns throws.
                            Dictionary<string, List<string[]>> d = new Dictionary<string, List<string[]>>();

                            // Used only to reach _Encoding, which reads the same Encoding option
                            // as the reader finally returned.
                            LecteurNormal ln = new LecteurNormal(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                            StreamReader sr = null;
                            StreamWriter sw;
                            try
                            {
                                // Only the file name gets the suffix, before its extension; the
                                // folder stays as given.
                                sr = new System.IO.StreamReader(NomAvecSuffixe(NameFile, "_eclatement"), ln._Encoding());
                                // The companion file skips the same number of leading lines as the
                                // main file.
                                for (int i = Convert.ToInt32(InfoImportation[OptionImportion.SautLigne].Donnee); i > 0; i--)
                                    if (sr.EndOfStream == false)
                                        sr.ReadLine();

                                while (sr.EndOfStream == false)
                                {
                                    string[] s = sr.ReadLine().Split('\t');
                                    string key = s[0] + "-" + s[1];
                                    if (!d.ContainsKey(key))
                                        d.Add(key, new List<string[]>());
                                    d[key].Add(new string[] { s[2], s[3] });
                                }
                            }
                            finally
                            {
                                if (sr != null) sr.Close();
                            }
                            // The _tmp file is overwritten, not appended to, and uses the same
                            // encoding as the input.
                            sw = new StreamWriter(NomAvecSuffixe(NameFile, "_tmp"), false, ln._Encoding());
                            try
                            {
                                sr = new System.IO.StreamReader(NameFile, ln._Encoding());
                                // Skipped lines are copied with two extra column titles instead of
                                // being dropped, so the _tmp file keeps the same leading lines
                                // that the returned reader will skip again.
                                for (int i = Convert.ToInt32(InfoImportation[OptionImportion.SautLigne].Donnee); i > 0; i--)
                                    if (sr.EndOfStream == false)
                                    {
                                        string line = sr.ReadLine();
                                        sw.WriteLine(line + "\tmagasin\tqte");
                                    }

                                while (sr.EndOfStream == false)
                                {
                                    string line = sr.ReadLine();
                                    string[] ligne = line.Split('\t');

                                    // The key uses columns 0 and 39, so each data line needs at
                                    // least 40 tab columns or an IndexOutOfRangeException escapes.
                                    // Lines whose key is not in d are left out. Example: with
                                    // pairs (M05, 2) and (M07, 1), the line is written twice,
                                    // ending with M05 and 2, then M07 and 1.
                                    string key = ligne[0] + "-" + ligne[39];
                                    if (d.ContainsKey(key))
                                        foreach (string[] val in d[key])
                                        {
                                            sw.WriteLine(line + "\t" + val[0] + "\t" + val[1]);
                                        }

                                }
                            }
                            finally
                            {
                                if (sr != null) sr.Close();
                                // Closing the writer flushes the _tmp file before the returned
                                // reader opens it; both streams close even if a line throws.
                                sw.Close();
                            }
                            // The returned reader processes the _tmp file, not NameFile.
                            return new LecteurNormal(NomAvecSuffixe(NameFile, "_tmp"), InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                        }
                        return new LecteurNormal(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                    }

                case NormeEDI.Eancom_D96A:
                    {
                        return new EanComD96A(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                    }
                case NormeEDI.Eancom_D96A_Ligne:
                    {
                        return new EanComD96A_Ligne(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                    }
                default:
                    // Any other NormeEDI value throws.
                    throw new logger.FENBEZO_Exception(16777335);
            }
        }

        /// <summary>
        /// Example: C:\in\cmd.txt with _tmp gives C:\in\cmd_tmp.txt, and a name without extension
        /// just gets the suffix at its end. GetDirectoryName gives null for a root path, hence the
        /// fallback to an empty folder.
        /// </summary>
        private static string NomAvecSuffixe(string nom, string suffixe)
        {
            string dossier = Path.GetDirectoryName(nom) ?? "";
            return Path.Combine(dossier, Path.GetFileNameWithoutExtension(nom) + suffixe + Path.GetExtension(nom));
        }
        /// <summary>
        /// Sets Champ on every InfoChamp from one line, then formats it with MiseEnBonneForme.
        /// Columns are 1-based, and Debut and Fin are inclusive 1-based character positions inside
        /// the column, or inside the whole line when there is no separator.
        /// </summary>
        protected void _ExtactionChamps(string Ligne, Extracteur extracteur)
        {
            TSeparateur Separateur = (TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee;
            List<string> Champs = null;
            if (Separateur != TSeparateur.Aucun)
            {
                Champs = AvSplit(Ligne, Separateur);
            }
            foreach (InfoChamp infochamp in _InfoImportation.InfoChamps)
            {
                // Clearing first makes a field that this line does not supply come out empty
                // instead of keeping the previous line's value.
                infochamp.Champ = "";
                try
                {
                    if (Separateur != TSeparateur.Aucun)
                    {
                        if (infochamp.Colonne > 0)
                        {
                            // A column past the end of the split line leaves Champ empty without
                            // error.
                            if (Champs.Count > infochamp.Colonne - 1)
                            {
                                infochamp.Champ = Champs[infochamp.Colonne - 1];
                                // When Debut or Fin is not positive, the whole column is kept.
                                // Otherwise the length is clipped to what remains. Example: column
                                // ABCDEFG, Debut 3, Fin 10: the length is min(8, 5) = 5, giving
                                // CDEFG.
                                if (infochamp.Debut > 0 && infochamp.Fin > 0)
                                {
                                    if (infochamp.Debut <= infochamp.Fin)
                                    {
                                        // A start past the end of the column gives an empty value,
                                        // and Debut greater than Fin throws.
                                        if (infochamp.Debut <= infochamp.Champ.Length)
                                            infochamp.Champ = infochamp.Champ.Substring(infochamp.Debut - 1,
                                                                                      Math.Min(infochamp.Fin - infochamp.Debut + 1,
                                                                                               infochamp.Champ.Length - infochamp.Debut + 1));
                                        else
                                            infochamp.Champ = "";
                                    }
                                    else throw new logger.FENBEZO_Exception(16777323);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a separator there are no columns, so a column number throws. If
                        // Debut or Fin is not positive, Champ stays empty.
                        if (infochamp.Colonne > 0) throw new logger.FENBEZO_Exception(16777324);
                        if (infochamp.Debut > 0 && infochamp.Fin > 0)
                        {
                            if (infochamp.Debut <= infochamp.Fin)
                            {
                                if (infochamp.Debut <= Ligne.Length)
                                    infochamp.Champ = Ligne.Substring(infochamp.Debut - 1,
                                                                    Math.Min(infochamp.Fin - infochamp.Debut + 1,
                                                                             Ligne.Length - infochamp.Debut + 1));
                                else
                                    infochamp.Champ = "";
                            }
                            else throw new logger.FENBEZO_Exception(16777323);
                        }
                    }
                    // Model imports format with extracteur.GroupeRFS, with index reset to 0 for
                    // each field; other import types format with an empty string.
                    if (_TypeImport == TImp.Modele)
                    {
                        int index = 0;
                        infochamp.MiseEnBonneForme(extracteur.GroupeRFS(ref index, 10000));
                    }
                    else infochamp.MiseEnBonneForme("");
                }
                catch (Exception e)
                {
                    // Any failure on one field, including the range checks above, is rethrown with
                    // the line's text and stops processing of the whole line.
                    throw new logger.FENBEZO_Exception(e, 16777318, Ligne);
                }
            }
        }

        /// <summary>
        /// Splits on the character for the separator, treating double-quoted text as one field and
        /// removing one leading and one trailing quote from each field. Aucun, or any unlisted
        /// value, returns the whole line as the only element.
        /// </summary>
        static public List<string> AvSplit(string Ligne, TSeparateur Separateur)
        {
            List<string> res = new List<string>();
            // Parity of the quotes seen in the current field: 1 while a quote is open.
            int quote = 0;
            char sep;
            switch (Separateur)
            {
                case TSeparateur.Espace: sep = ' '; break;
                case TSeparateur.PointVirgule: sep = ';'; break;
                case TSeparateur.Tabulation: sep = '\t'; break;
                case TSeparateur.Tube: sep = '|'; break;
                case TSeparateur.Virgule: sep = ','; break;
                default:
                    res.Add(Ligne);
                    return res;
            }
            try
            {
                string r_val = "";
                foreach (char c in Ligne)
                {
                    // A separator ends the field when no quote is open, or when the field so far
                    // is longer than one character and starts and ends with a quote. Example with
                    // ';': "a;b";c splits into a;b and c.
                    if (c == sep && (quote == 0 || ((r_val.Length > 1 && r_val[0] == '"' && r_val[r_val.Length - 1] == '"'))))
                    {
                        if (r_val.Length > 0)
                        {
                            if (r_val[0] == '"')
                                r_val = r_val.Substring(1);

                            if (r_val[r_val.Length - 1] == '"')
                                r_val = r_val.Substring(0, r_val.Length - 1);
                        }
                        // Empty fields between adjacent separators are kept, so column numbers
                        // stay aligned.
                        res.Add(r_val);
                        r_val = "";
                        quote = 0;
                    }
                    else if (c == '"')
                    {
                        // The quote character is kept in r_val so the field can be checked and
                        // stripped when it ends.
                        quote = (quote + 1) & 1;
                        r_val += c;
                    }
                    else
                        r_val += c;
                }
                // An empty last field after a final separator is not added, so a;b; gives two
                // fields and an empty line gives an empty list.
                if (r_val.Length > 0)
                {
                    if (r_val[0] == '"')
                        r_val = r_val.Substring(1);

                    if (r_val[r_val.Length - 1] == '"')
                        r_val = r_val.Substring(0, r_val.Length - 1);
                    res.Add(r_val);
                }
                return res;
            }
            catch (Exception e)
            {
                throw new logger.FENBEZO_Exception(e, 16777318, Ligne);
            }
        }
    }
}
