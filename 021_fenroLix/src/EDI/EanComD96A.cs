/*
 * Reads an EDIFACT interchange in the EANCOM format (message version D, release 96A or 01B) one
 * segment at a time, and turns each article into a quoted, semicolon-separated record that is
 * handed to the base reader's extraction and header routines. Traitement first reads the UNA
 * service string with a separate reader to learn the delimiters. It then walks the caller's stream
 * through a state counter: UNA or UNB, then UNB, UNH and BGM, then any segments up to UNZ.
 * _ReadEDI supplies each segment's text, LigneEdi, Segment and ChampSegment split it, and its
 * values go into a BuffChamp buffer. Each LIN and each UNT goes through _Enregistrement, which
 * writes the pending article and starts a new buffer that keeps the store code and both dates.
 * Control references and segment counts in UNT and UNZ are checked against values gathered along
 * the way.
 */
using LoadResources;
using logger;
using RepGestionBase;
using fenroLix.Common;
using fenroLix.Utilitaire;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace fenroLix.EDI
{
    /// <summary>
    /// Reader for EANCOM files. The TImp given at construction, read back as _TypeImport, picks the
    /// record layout of BuffChamp.ReturnChaine and decides which BGM types are kept. Parsing state
    /// lives in Traitement's locals, except BonCde, which is a field and outlives each message.
    /// </summary>
    public class EanComD96A : LecteurFile
    {
        /// <summary>
        /// Placeholders that _ReadEDI puts in place of escaped delimiters (a release character
        /// followed by a delimiter), so the Split calls in LigneEdi, Segment and ChampSegment do
        /// not cut at them; ChampSegment.Extraction turns each one back into the plain delimiter
        /// character after splitting.
        /// </summary>
        static string TagTerminaison = "<Terminaison>";
        static string TagDonnee = "<Donnee>";
        static string TagElement = "<Element>";
        static string TagDecimal = "<Decimal>";
        static string TagSuspensif = "<Suspensif>";

        /// <summary>
        /// Order number taken from RFF ON or RFF VN and written as the last field of every
        /// order-type record; it lives on the reader, not in the per-article buffer, so it keeps
        /// its value across articles and messages until another RFF ON or VN replaces it.
        /// </summary>
        public string BonCde = "";

        #region Class de suproort
        /// <summary>
        /// Holds the values gathered for one article between a LIN segment and the next LIN or UNT;
        /// every field starts empty, and empty fields are written as empty quoted fields.
        /// </summary>
        private class BuffChamp
        {
            /// <summary>
            /// Set by PIA with code type EN; when true, _Enregistrement drops this article instead
            /// of writing it.
            /// </summary>
            public bool Filtre = false;

            public string Code_Modele = "";
            public string LibelleModele = "";
            public string Matiere = "";
            public string Color = "";
            public string LongueurJambe = "";
            public string LargeurJambe = "";
            public string Code_Rayon = "";
            public string Sous_Famille = "";
            public string Taille = "";

            public string Gencod = "";
            public string Pa = "";
            public string Pv = "";
            public string Pvs = "";

            public string Marque = "";
            public string Collection = "";
            public string Categorie1 = "";
            public string Categorie2 = "";
            public string Categorie3 = "";

            /// <summary>
            /// Header values (NAD DP and the DTM dates) that the copy constructor carries over into
            /// the next buffer, so they apply to every following article until a later segment
            /// overwrites them.
            /// </summary>
            public string Code_Magasin = "";
            public string Qte = "";
            public string DateLiv = "";
            public string DateBon = "";

            #region COnstruteur
            public BuffChamp()
            {
            }
            /// <summary>
            /// Starts a buffer for the next article: only Code_Magasin, DateBon and DateLiv are
            /// copied from the previous buffer, and all article fields start empty; with null, as
            /// on the first call from _InitChamp, every field is empty.
            /// </summary>
            public BuffChamp(BuffChamp BuffChamp)
            {
                if (BuffChamp != null)
                {
                    Code_Magasin = BuffChamp.Code_Magasin;
                    DateBon = BuffChamp.DateBon;
                    DateLiv = BuffChamp.DateLiv;
                }
            }

            #endregion

            #region Fonctions

            /// <summary>
            /// Builds one record as double-quoted fields joined by semicolons. Commande, Reception,
            /// RecCde and CommandeTwo write 8 fields: DateBon, Code_Magasin, Gencod, Qte, Pa, Pv,
            /// DateLiv and the BonCde argument. Every other type writes the 18 article fields from
            /// Code_Modele to Categorie3. Text fields have embedded quotes doubled, so a Color of
            /// a"b is written as "a""b". Codes, prices, quantities and dates are written as they
            /// are.
            /// </summary>
            public string ReturnChaine(TImp TypeImport, string BonCde)
            {
                StringBuilder mystring = new StringBuilder();

                switch (TypeImport)
                {
                    case TImp.Commande:
                    case TImp.Reception:
                    case TImp.RecCde:
                    case TImp.CommandeTwo:
                        mystring.Append("\"");
                        mystring.Append(DateBon);
                        mystring.Append("\";\"");
                        mystring.Append(Code_Magasin.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Gencod);
                        mystring.Append("\";\"");
                        mystring.Append(Qte);
                        mystring.Append("\";\"");
                        mystring.Append(Pa);
                        mystring.Append("\";\"");
                        mystring.Append(Pv);
                        mystring.Append("\";\"");
                        mystring.Append(DateLiv);
                        mystring.Append("\";\"");
                        mystring.Append(BonCde);
                        mystring.Append("\"");
                        break;

                    // Any other import type uses the article layout: 18 fields in the order below,
                    // with no semicolon after the last category.
                    default:
                        mystring.Append("\"");
                        mystring.Append(Code_Modele.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(LibelleModele.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Matiere.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Color.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(LongueurJambe.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(LargeurJambe.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Code_Rayon.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Sous_Famille.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Taille.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Gencod);
                        mystring.Append("\";\"");
                        mystring.Append(Pa);
                        mystring.Append("\";\"");
                        mystring.Append(Pv);
                        mystring.Append("\";\"");
                        mystring.Append(Pvs);
                        mystring.Append("\";\"");
                        mystring.Append(Marque.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Collection.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Categorie1.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Categorie2.Replace("\"", "\"\""));
                        mystring.Append("\";\"");
                        mystring.Append(Categorie3.Replace("\"", "\"\""));
                        mystring.Append("\"");

                        break;
                }

                return mystring.ToString();
            }

            #endregion
        }

        /// <summary>
        /// Delimiters of the interchange, read from the 9-character UNA service string: position 3
        /// separates components, 4 separates data elements, 5 is the decimal mark, 6 is the release
        /// (escape) character and 8 ends a segment; position 7 is not read.
        /// </summary>
        private class UNA
        {
            /// <summary>
            /// Component separator, used by ChampSegment.Extraction to split a data element.
            /// </summary>
            public readonly char Element;
            /// <summary>
            /// Data element separator, used by Segment.Extraction to split a segment.
            /// </summary>
            public readonly char Donnee;
            /// <summary>
            /// Only used to turn TagDecimal back into a character; values stay text, and nothing
            /// here parses numbers with it.
            /// </summary>
            public readonly char Decimal;
            /// <summary>
            /// Release character; a delimiter directly after an odd run of these is data, see
            /// _ReadEDI.
            /// </summary>
            public readonly char Suspensif;
            /// <summary>
            /// Segment terminator; _ReadEDI stops at the first one that is not escaped.
            /// </summary>
            public readonly char Terminaison;

            /// <summary>
            /// Needs at least 9 characters starting with UNA in any letter case; a line that starts
            /// otherwise raises the ATendu error with the line text, and a shorter one fails on
            /// indexing.
            /// </summary>
            public UNA(string Ligne)
            {
                if (Ligne.Substring(0, 3).ToUpper() != "UNA")
                    throw new FENBEZO_Exception(Erreur.ATendu, String.Format("{0} - {1}", "UNA", Ligne));

                this.Element = Ligne[3];
                this.Donnee = Ligne[4];
                this.Decimal = Ligne[5];
                this.Suspensif = Ligne[6];
                this.Terminaison = Ligne[8];
            }
            /// <summary>
            /// Default service string used when the file has no UNA header: colon for components,
            /// plus sign for data elements, dot for decimals, question mark for release and an
            /// apostrophe as terminator.
            /// </summary>
            public UNA() : this("UNA:+.? '")
            {
            }

            /// <summary>
            /// Reads the first 9 characters of the stream and returns its delimiters when they form
            /// a UNA header, otherwise (shorter file or no UNA) the defaults. The characters read
            /// are consumed, which is why Traitement calls this on a second reader and the main
            /// stream still sees the UNA segment.
            /// </summary>
            public static UNA Lecture(System.IO.StreamReader File)
            {
                char[] UNA = new char[9];

                if (File.Read(UNA, 0, 9) == 9)
                {
                    string __Una = "";

                    for (int x = 0; x < 9; x++)
                        __Una += UNA[x].ToString();

                    // The prefix test ignores case; anything else, such as a file starting with
                    // UNB, falls back to the defaults.
                    if (__Una.Substring(0, 3).ToUpper() == "UNA")
                        return new UNA(__Una);
                }
                return new UNA();
            }

            /// <summary>
            /// Opens the file with the given encoding only to read the UNA header, and closes it
            /// even when reading throws.
            /// </summary>
            public static UNA Lecture(string Fichier, Encoding Encoding)
            {
                StreamReader File = new StreamReader(Fichier, Encoding);

                try
                {
                    return Lecture(File);
                }
                finally
                {
                    File.Close();
                }
            }
        }

        /// <summary>
        /// One segment split into its parts. Segments[0] holds the tag, Segments[n] the n-th data
        /// element, and each element's ChampSegments its components. For LIN+1++123:EN the code 123
        /// is Segments[3].ChampSegments[0] and EN is Segments[3].ChampSegments[1]; the empty second
        /// element still takes a slot.
        /// </summary>
        private class LigneEdi
        {
            public List<Segment> Segments;
            /// <summary>
            /// Tag of the segment (first component of the first part), or an empty string when that
            /// part cannot be reached.
            /// </summary>
            public string NomSegment
            {
                get
                {
                    string _NomSegment = "";
                    try
                    {
                        // An index failure on an empty part list is caught and gives an empty tag.
                        _NomSegment = Segments[0].ChampSegments[0].Champ;
                    }
                    catch
                    {
                        // Normal : volontaire
                    }
                    return _NomSegment;
                }
            }
            /// <summary>
            /// Text after the terminator; because _ReadEDI stops at that terminator, it is normally
            /// empty.
            /// </summary>
            public string Commentaire = "";

            public static LigneEdi Extraction(UNA UNA, string Ligne)
            {
                LigneEdi _LigneEdi = new LigneEdi();

                // Escaped terminators were already replaced by TagTerminaison in _ReadEDI, so this
                // split only cuts at real terminators; parts after the second one are dropped.
                string[] Element = Ligne.Split(UNA.Terminaison);

                if (Element.Length > 1)
                {
                    _LigneEdi.Commentaire = Element[1];
                }

                // Only the text before the terminator is parsed into data elements.
                _LigneEdi.Segments = Segment.Extraction(UNA, Element[0]);

                return _LigneEdi;
            }
        }
        /// <summary>
        /// A data element of a segment: its components in order.
        /// </summary>
        private class Segment
        {
            public List<ChampSegment> ChampSegments;

            public static List<Segment> Extraction(UNA UNA, string Ligne)
            {
                List<Segment> Segments = new List<Segment>();

                // Splitting on the data element separator keeps empty elements, so an element's
                // index matches its position in the segment even when earlier ones are left out.
                string[] segment = Ligne.Split(UNA.Donnee);

                foreach (string seg in segment)
                {
                    Segment _Segment = new Segment();
                    // Each data element is split further into components.
                    _Segment.ChampSegments = ChampSegment.Extraction(UNA, seg);
                    Segments.Add(_Segment);
                }

                return Segments;
            }
        }

        /// <summary>
        /// One component value, with escaped delimiters turned back into plain characters.
        /// </summary>
        private class ChampSegment
        {

            public string Champ = "";

            public static List<ChampSegment> Extraction(UNA UNA, string Ligne)
            {
                List<ChampSegment> Champs = new List<ChampSegment>();

                // Split on the component separator; as with data elements, empty components keep
                // their slot.
                string[] Champ = Ligne.Split(UNA.Element);

                foreach (string ch in Champ)
                {
                    ChampSegment _ChampSegment = new ChampSegment();

                    // Placeholders are turned back only after splitting, so an escaped separator
                    // stays inside its value: with default delimiters, ABC?+D has become
                    // ABC<Donnee>D in _ReadEDI and is stored here as ABC+D.
                    string Valeur = ch.Replace(TagTerminaison, UNA.Terminaison.ToString()).
                        Replace(TagDonnee, UNA.Donnee.ToString()).
                        Replace(TagElement, UNA.Element.ToString()).
                        Replace(TagDecimal, UNA.Decimal.ToString()).
                        Replace(TagSuspensif, UNA.Suspensif.ToString());

                    _ChampSegment.Champ = Valeur;
                    Champs.Add(_ChampSegment);
                }

                return Champs;
            }
        }
        #endregion Class de support

        /// <summary>
        /// Passes every argument to LecteurFile; TypeImport is later read back as _TypeImport.
        /// </summary>
        public EanComD96A(InfoImportation InfoImportation, LecteurFile.TraitmentEntete TraitmentEntete, IExtracteur IExtracteur, TImp TypeImport) : base(InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {
        }

        /// <summary>
        /// Wraps a failure while handling a segment in an ATendu error that carries the
        /// handled-line count and the segment text, such as "12 - QTY+21:5'", and throws it; it
        /// does not return normally.
        /// </summary>
        private void _BadLLigne(int cptligne, string ligne, Exception e)
        {
            string _Ligne;

            _Ligne = String.Format("{0} - {1}", cptligne, ligne);
            throw new FENBEZO_Exception(e, Erreur.ATendu, _Ligne);
        }

        /// <summary>
        /// Reads the whole interchange from StreamReader and uses _NameFile only to get the
        /// delimiters. Statut counts handled segments: 0 expects UNA or UNB, 1 expects UNB, 2 UNH,
        /// 3 BGM, and from 4 on every segment is dispatched by its tag. An exception while handling
        /// a segment is rethrown through _BadLLigne and stops the reading. The finally block closes
        /// the stream and reports a message without UNT or an interchange without UNZ.
        /// </summary>
        protected override void Traitement(RepGestionBase.ContexteMetier ContexteMetier, Extracteur Extracteur, StreamReader StreamReader)
        {
            // Set once a wrong-type BGM has been reported, so the error appears once per message
            // rather than once per segment; the next BGM clears it.
            bool ERRMessageFormat = false;

            // A second reader on the same file, using the encoding from _Encoding(), serves only
            // for the UNA header, so the caller's stream is not advanced by that read.
            StreamReader File = new StreamReader(_NameFile, _Encoding());
            UNA UNA;
            // Set only when UNZ is reached; any other way out of the loop leaves it false, and the
            // finally block then reports the missing UNZ.
            bool FinDeFichierNomal = false;
            // True outside a message: _TraitmentBGM clears it and UNT sets it again. Starting at
            // true means no missing-UNT error is raised at the first BGM.
            bool FinDeMessageNormal = true;

            try
            {
                // The header reader is closed before the loop; from here File is the caller's
                // stream, which the finally block below closes.
                UNA = UNA.Lecture(File);
            }
            finally
            {
                File.Close();
            }
            File = StreamReader;

            try
            {

                BuffChamp BuffChamp = null;

                // With a null buffer this creates an empty one.
                _InitChamp(ref BuffChamp);

                int CptLigne = 0;
                // Parse state, raised by one after each handled segment, so the fixed header order
                // UNA/UNB, UNH, BGM is enforced by position rather than by tag.
                int Statut = 0;
                // Segment count of the current message, compared with the count carried by UNT.
                int CptMesage = 0;
                // Number of BGM segments seen, compared with the count carried by UNZ.
                int NombreInterhange = 0;

                LigneEdi LigneEdi = null;

                // True once a LIN has opened an article that has not been written yet;
                // _Enregistrement writes only in that case.
                bool TagLIN = false;
                // Set by PGI and cleared by LIN; while it is set, PRI segments are reported as not
                // supported and ignored.
                bool TAGPrix = false;
                // Import type of the current message, taken from its BGM; segments of a message
                // whose type differs from _TypeImport are skipped.
                TImp TypeDonnee = TImp.Aucun;
                // Control references of UNB and UNH, checked against UNZ and UNT.
                string InterchangeControle = "";
                string MessageControle = "";

                while (!File.EndOfStream)
                {
                    // Returns one segment with its terminator; line breaks between segments are
                    // dropped there, and empty results, such as at the end of the stream, are
                    // skipped.
                    string Ligne = _ReadEDI(File, UNA);

                    if (Ligne == "")
                        continue;

                    try
                    {
                        switch (Statut)
                        {
                            case 0:
                                // A file without a UNA header starts with UNB. The state is raised
                                // here and again at the end of the loop body, so the next segment
                                // is read as UNH.
                                if (Ligne.Substring(0, 3).ToUpper() == "UNB")
                                {
                                    Statut++;
                                    _IExtracteur.Message(LoadPack.Translate("Les sépateurs par défaut sont utilisés"));
                                    // goto case 1 parses this UNB at once with the default
                                    // delimiters.
                                    goto case 1;
                                }

                                // Any other first segment is reported, but the state still
                                // advances, so the next segment must be UNB.
                                if (Ligne.Substring(0, 3).ToUpper() != "UNA")
                                {
                                    MessageErr(LoadPack.StringFormat("Balise UNA/UNB attendue"));
                                }
                                break;

                            case 1:

                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);

                                if (LigneEdi.NomSegment == "UNB")
                                {
                                    /* UNB = Segment 0 : Sender */
                                    int SyntaxIdentifier = Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[1].Champ);

                                    if (SyntaxIdentifier != 3 && SyntaxIdentifier != 2 && SyntaxIdentifier != 4)
                                        throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);

                                    // Expected sender and recipient come from the import options;
                                    // an empty value turns that check off.
                                    string ExpeditorID = (string)_InfoImportation[OptionImportion.ID_Fourniseur].Donnee;
                                    string RecepientID = (string)_InfoImportation[OptionImportion.ID_Client].Donnee;

                                    if (ExpeditorID != "" && ExpeditorID != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                    {
                                        MessageErr(LoadPack.StringFormat("Emetteur de l'interchange {0} n'est pas attendu", LigneEdi.Segments[2].ChampSegments[0].Champ));
                                        // Returning here skips the rest of the file; the finally
                                        // block still closes the stream and reports the missing
                                        // UNZ.
                                        return;
                                    }
                                    if (RecepientID != "" && RecepientID != LigneEdi.Segments[3].ChampSegments[0].Champ)
                                    {
                                        MessageErr(LoadPack.StringFormat("Destinataire de l'interchange {0} n'est pas attendu", LigneEdi.Segments[3].ChampSegments[0].Champ));
                                        return;
                                    }
                                    // Element 5 is the interchange control reference that UNZ must
                                    // repeat.
                                    InterchangeControle = LigneEdi.Segments[5].ChampSegments[0].Champ;

                                }
                                else
                                {
                                    // Anything other than UNB in state 1 stops the file and
                                    // reports the segment text.
                                    throw new FENBEZO_Exception(Erreur.ATendu, String.Format("{0} - {1}", "UNB", Ligne));
                                }

                                break;

                            case 2:
                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);
                                if (LigneEdi.NomSegment == "UNH")
                                {
                                    // Element 1 is the message reference that UNT must repeat.
                                    // Element 2 is type:version:release, and only version D with
                                    // release 96A or 01B is accepted, so ORDERS:D:96A:UN:EAN008
                                    // passes and ORDERS:D:93A fails.
                                    MessageControle = LigneEdi.Segments[1].ChampSegments[0].Champ;

                                    string _Message = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                    if (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper() != "D" || (LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "96A" && LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "01B"))
                                    {
                                        MessageErr(LoadPack.StringFormat("La version de {0} en {1}{2} n'est pas prise en charge par le programme", _Message, LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper()));
                                        // The throw stops the whole file through the catch below.
                                        throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);
                                    }
                                }
                                else
                                {
                                    throw new FENBEZO_Exception(logger.Erreur.ATendu, String.Format("{0} - {1}", "UNH", Ligne));
                                }
                                break;
                            // The segment after the first UNH must be BGM; _TraitmentBGM throws
                            // otherwise.
                            case 3:
                                TypeDonnee = _TraitmentBGM(UNA, Ligne, ref NombreInterhange, ref FinDeMessageNormal);
                                // Counts BGM as the message's first segment; UNH is not counted,
                                // and the extra increment at UNT makes up for it.
                                CptMesage++;
                                break;

                            default:
                                // Every segment from the fourth on, UNH and BGM included, is
                                // counted here before dispatch.
                                CptMesage++;
                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);
                                // A later UNH starts the next message. Its header is checked as in
                                // state 2, the pending-article flag is cleared so nothing is
                                // written for it, and continue bypasses the state and line
                                // counters.
                                if (LigneEdi.NomSegment == "UNH")
                                {
                                    MessageControle = LigneEdi.Segments[1].ChampSegments[0].Champ;

                                    string _Message = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                    if (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper() != "D" || (LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "96A" && LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "01B"))
                                    {
                                        MessageErr(LoadPack.StringFormat("La version de {0} en {1}{2} n'est pas prise en charge par le programme", _Message, LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper()));
                                        throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);
                                    }
                                    TagLIN = false;
                                    continue;
                                }

                                // A BGM inside the stream restarts the segment count at 1, the
                                // same value state 3 gives, and clears the wrong-type report.
                                if (LigneEdi.NomSegment == "BGM")
                                {
                                    TypeDonnee = _TraitmentBGM(UNA, Ligne, ref NombreInterhange, ref FinDeMessageNormal);
                                    CptMesage = 1;
                                    ERRMessageFormat = false;
                                    break;
                                }
                                else
                                {
                                    // Messages whose BGM type differs from this reader's type are
                                    // skipped segment by segment, UNT and UNZ included, until the
                                    // next UNH or BGM. FinDeMessageNormal is set so no missing-UNT
                                    // error follows.
                                    if (_TypeImport != TypeDonnee)
                                    {
                                        FinDeMessageNormal = true;
                                        if (!ERRMessageFormat)
                                        {
                                            MessageErr(LoadPack.Translate("Le block BGM n'est pas du bon type"));
                                            ERRMessageFormat = true;
                                        }
                                        break;
                                    }
                                }

                                // Tags listed with an empty case are accepted without effect; tags
                                // with no case reach the default branch and are reported as not
                                // supported.
                                switch (LigneEdi.NomSegment)
                                {
                                    case "BGM": break;
                                    case "PAC": break;
                                    case "GPS": break;
                                    case "TAX": break;
                                    case "TDT": break;
                                    case "TOD": break;
                                    case "LOC": break;
                                    case "MOA": break;
                                    case "UNS": break;
                                    case "CNT": break;
                                    case "EUP": break;
                                    case "PCI": break;
                                    case "GIN": break;
                                    case "MEA": break;
                                    case "ALI": break;
                                    case "CCI": break;
                                    case "CAV": break;
                                    case "HYN": break;
                                    case "HAN": break;

                                    case "UNZ":
                                        // Element 1 of UNZ is the message count, compared with the
                                        // number of BGM segments; element 2 must equal the UNB
                                        // control reference. Mismatches are reported but do not
                                        // stop the run.
                                        if (Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[0].Champ) != NombreInterhange)
                                        {
                                            MessageErr(LoadPack.Translate("Le nombre d'interchange traité et le nombre de message attendu ne sont pas identique"));
                                        }
                                        if (InterchangeControle != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                        {
                                            MessageErr(LoadPack.Translate("Erreur sur le contrôle de l'interchange"));
                                        }
                                        FinDeFichierNomal = true;
                                        // UNZ ends the reading; nothing after it in the stream is
                                        // read.
                                        return;

                                    case "UNT":
                                        // Second increment for UNT, making up for the uncounted
                                        // UNH. For UNH, BGM, LIN, QTY, UNT: BGM sets 1, LIN 2, QTY
                                        // 3, and UNT 4 then 5, which matches the count 5 that UNT
                                        // carries.
                                        CptMesage++;
                                        if (MessageControle != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                        {
                                            MessageErr(LoadPack.Translate("Erreur sur le contrôle de message"));
                                        }

                                        // The last article of the message is written before the
                                        // count check, because no further LIN will flush it.
                                        _Enregistrement(ContexteMetier, ref TagLIN, ref BuffChamp, Extracteur);
                                        if (Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[0].Champ) != CptMesage)
                                        {
                                            MessageErr(LoadPack.Translate("Le nombre de message traité et le nombre de message attendu ne sont pas identique"));
                                        }
                                        // Marks the message as closed, for the next BGM check and
                                        // for the finally block.
                                        FinDeMessageNormal = true;
                                        break;

                                    /* Date/Heures/Périodes */
                                    case "DTM":
                                        // Element 1 holds the qualifier and the date value. Values
                                        // longer than 8 characters are cut to their first 8
                                        // characters (CCYYMMDD), which drops any time part.
                                        // Example: "202401151030" becomes "20240115".
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                        {
                                            case "2":
                                                BuffChamp.DateLiv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                if (BuffChamp.DateLiv.Length > 8)
                                                    BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                break;
                                            case "171":
                                            case "11":
                                                BuffChamp.DateBon = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                if (BuffChamp.DateBon.Length > 8)
                                                    BuffChamp.DateBon = BuffChamp.DateBon.Substring(0, 8);
                                                break;
                                            case "69":
                                            case "63":
                                                BuffChamp.DateLiv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                if (BuffChamp.DateLiv.Length > 8)
                                                    BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                break;
                                            // Qualifier 137 also cuts an already stored DateLiv to
                                            // 8 characters before it sets DateBon.
                                            case "137":
                                                if (BuffChamp.DateLiv.Length > 8)
                                                    BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                BuffChamp.DateBon = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                if (BuffChamp.DateBon.Length > 8)
                                                    BuffChamp.DateBon = BuffChamp.DateBon.Substring(0, 8);
                                                break;

                                        }
                                        break;

                                    /* Name and address */
                                    case "NAD":
                                        // Element 1 is the party qualifier. Only DP is stored; the
                                        // other known ones are ignored and unknown ones are
                                        // reported.
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                        {
                                            case "SU":  /* Fournisseur */
                                                break;
                                            case "BY": /* Acheteur */
                                            case "IV":
                                                break;
                                            /* N'existe pas enCommandedesimples */
                                            case "UC":
                                            /* Magasin pour commandes simples / Centrale d'achats dans une commande groupée */
                                            case "MF":
                                            case "VN":
                                            case "PO": //l'expediteur
                                                break;
                                            case "DP": /* Destination de livraison */
                                                // The party id is component 0 of element 2; as a
                                                // header value it carries over to later articles.
                                                BuffChamp.Code_Magasin = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                break;
                                        }
                                        break;

                                    /* Commentaire */
                                    case "FTX":
                                        // Free text without a qualifier is ignored; the branches
                                        // below also need element 3 to exist.
                                        if (LigneEdi.Segments.Count <= 1) break;
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                        {
                                            case "SUR": break;
                                            case "AAI":
                                                if (LigneEdi.Segments.Count <= 3) break;
                                                if (LigneEdi.Segments[3].ChampSegments[0].Champ == "SEA")
                                                {
                                                    BuffChamp.Collection = LigneEdi.Segments[4].ChampSegments[0].Champ;
                                                }
                                                else
                                                {
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                }
                                                break;

                                            case "ACL":
                                                if (LigneEdi.Segments.Count <= 3) break;
                                                if (LigneEdi.Segments[3].ChampSegments[0].Champ == "QLT")
                                                {
                                                    // The quality text is component 3 of element 3; only
                                                    // the first one found for the article is kept.
                                                    if (BuffChamp.Matiere == "" && LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                        BuffChamp.Matiere = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                }
                                                else
                                                {
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                }
                                                break;
                                            case "PRD":
                                                if (LigneEdi.Segments.Count <= 3) break;
                                                if (LigneEdi.Segments[3].ChampSegments[0].Champ == "DIV")
                                                {
                                                    BuffChamp.Code_Rayon = LigneEdi.Segments[3].ChampSegments[0].Champ;
                                                }
                                                else
                                                {
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                }
                                                break;

                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                break;
                                        }
                                        break;

                                    /* Currency */
                                    case "CUX":
                                        // Component 0 of element 1 must be 2 or the file stops; a
                                        // currency other than EUR in component 1 is only reported.
                                        if (LigneEdi.Segments[1].ChampSegments[0].Champ != "2") // Monnaie de référence
                                        {
                                            MessageErr(LoadPack.StringFormat("Le fichier EDI n'est pas dans le monnaie de référence"));
                                            throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);
                                        }
                                        if (LigneEdi.Segments[1].ChampSegments[1].Champ.ToUpper() != "EUR")
                                        {
                                            MessageErr(LoadPack.StringFormat("La monnais n'est pas l'euro?!"));
                                        }
                                        break;

                                    /* Group of pack level details or Package identification */
                                    case "PGI":
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                        {
                                            case "2": break;
                                            case "3": break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", "PGI", Ligne));
                                                break;
                                        }
                                        // Whatever its qualifier, a PGI marks the following PRI
                                        // segments as ignored until the next LIN.
                                        TAGPrix = true;
                                        break;

                                    /* Prices */
                                    case "PRI":
                                        // Prices inside a PGI group are reported and dropped,
                                        // leaving the stored prices unchanged.
                                        if (TAGPrix)
                                        {
                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", "PRI", Ligne));
                                            break;
                                        }
                                        // A price without its type reads an empty type, which is
                                        // reported as not supported.
                                        while (LigneEdi.Segments[1].ChampSegments.Count < 4)
                                            LigneEdi.Segments[1].ChampSegments.Add(new ChampSegment());
                                        // Component 0 of element 1 is the price qualifier,
                                        // component 1 the amount and component 3 the price type;
                                        // AAB is ignored.
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper())
                                        {
                                            case "AAB": break;
                                            case "AAA":
                                                // For AAA, the price type picks the field: NTP, EUP
                                                // and LIU fill Pa, and SRP fills Pv.
                                                switch (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper())
                                                {
                                                    case "NTP": /* Net price */
                                                    case "EUP": /* Price excluding tax and services charges */
                                                    case "LIU": /* Tariff of resale value */
                                                        BuffChamp.Pa = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                        break;

                                                    case "SRP": /* Suggested retail price : Prix conseillé TTC */
                                                        BuffChamp.Pv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                        break;

                                                    default:
                                                        _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                        break;
                                                }
                                                break;
                                            case "AAE":
                                                // AAE only accepts SRP, which fills Pv as AAA SRP
                                                // does; any other type is reported.
                                                if (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper() == "SRP")
                                                {
                                                    BuffChamp.Pv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                }
                                                else
                                                {
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                }
                                                break;
                                            case "INF":
                                                // INF with DPR fills Pvs; any other type is
                                                // reported.
                                                if (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper() == "DPR")
                                                {
                                                    BuffChamp.Pvs = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                }
                                                else
                                                {
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                }
                                                break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                break;
                                        }
                                        break;

                                    /* Article */
                                    case "LIN":   //Normalement la balise LIN arrive en premier!
                                        // A new article ends any PGI group.
                                        TAGPrix = false;
                                        // The previous article, if any, is written and a new
                                        // buffer is started before this LIN's values are stored,
                                        // so values between two LIN segments belong to the first
                                        // one.
                                        _Enregistrement(ContexteMetier, ref TagLIN, ref BuffChamp, Extracteur);
                                        string __NOT_SIG = LigneEdi.Segments[1].ChampSegments[0].Champ;

                                        // Component 0 of element 3 is the item code and component
                                        // 1 its code type. EN, UP and SRV are stored as Gencod;
                                        // any other type stops the file.
                                        switch (LigneEdi.Segments[3].ChampSegments[1].Champ.ToUpper())
                                        {
                                            case "EN": /* A : EAN-13 (gencod)*/
                                            case "UP":
                                            case "SRV":
                                                // The code is kept as text, so leading zeros stay.
                                                BuffChamp.Gencod = LigneEdi.Segments[3].ChampSegments[0].Champ;
                                                break;
                                            default:
                                                MessageErr(LoadPack.StringFormat("Format de codes barres \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[1].Champ.ToUpper(), Ligne));
                                                throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);
                                        }
                                        // Marks the buffer as holding an article, to be written at
                                        // the next LIN or UNT.
                                        TagLIN = true;
                                        break;

                                    /* Additional product id */
                                    case "PIA":
                                        // Component 1 of element 2 is the code type and component
                                        // 0 the code; IN, CC, HS, ST and SRV are ignored.
                                        switch (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper())
                                        {
                                            case "IN": break;
                                            case "CC": break;
                                            case "HS": break;
                                            case "ST": break;
                                            case "SRV": break;
                                            case "SA":
                                                // SA sets Code_Modele unconditionally, replacing any
                                                // value an earlier IMD filled.
                                                BuffChamp.Code_Modele = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "GU":
                                                // GU, GS and GN keep the first value found, so an
                                                // earlier Marque or Sous_Famille is not replaced.
                                                if (BuffChamp.Marque == "")
                                                    BuffChamp.Marque = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "GS":
                                                if (BuffChamp.Sous_Famille == "")
                                                    BuffChamp.Sous_Famille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "CG":
                                                // CG, GD and MN fill the three categories, a later
                                                // value replacing an earlier one.
                                                BuffChamp.Categorie1 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "GD":
                                                BuffChamp.Categorie2 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "MN":
                                                BuffChamp.Categorie3 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "GN":
                                                if (BuffChamp.Sous_Famille == "")
                                                {
                                                    BuffChamp.Sous_Famille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                }
                                                break;
                                            case "SZ":
                                                // SZ and CL overwrite Taille and Color, whatever an
                                                // earlier IMD set.
                                                BuffChamp.Taille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "CL":
                                                BuffChamp.Color = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                break;
                                            case "EN":  /* EAN13 */
                                                // An EN additional id marks the article to be
                                                // dropped by _Enregistrement.
                                                BuffChamp.Filtre = true;
                                                break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), Ligne));
                                                break;
                                        }
                                        break;

                                    /* Item description */
                                    case "IMD":
                                        // Component 0 of element 1 is the description format,
                                        // component 0 of element 2 the characteristic code and
                                        // component 3 of element 3 the text; E and FC are ignored.
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper())
                                        {
                                            case "E":
                                            case "FC":
                                                break;
                                            case "A":
                                                switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                {
                                                    case "": ;
                                                        break;
                                                    case "35":
                                                        // IMD 35 fills Color only while it is empty; a later
                                                        // PIA CL still overwrites it.
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Color == "")
                                                            BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "DSC":
                                                    case "ANM":
                                                        // DSC and ANM with format A fill Code_Modele only
                                                        // while it is still empty.
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Code_Modele == "")
                                                            BuffChamp.Code_Modele = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case "B":
                                                switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                {
                                                    case "": ;
                                                        break;
                                                    case "35":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Color == "")
                                                            BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "UP5":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case "C":
                                                switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                {
                                                    case "": ;
                                                        break;
                                                    case "35":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Color == "")
                                                            BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "98":
                                                        // Size and collection are reset to empty when the
                                                        // text component is missing; the other codes of this
                                                        // format then leave their field unchanged.
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            BuffChamp.Taille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        else
                                                            BuffChamp.Taille = "";
                                                        break;
                                                    case "XX6":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            BuffChamp.Collection = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        else
                                                            BuffChamp.Collection = "";
                                                        break;
                                                    case "TDS":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Matiere == "")
                                                            BuffChamp.Matiere = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "TPE":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Sous_Famille == "")
                                                            BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    default:
                                                        _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                        break;
                                                }
                                                break;
                                            case "D":
                                                // Format D fills Sous_Famille only while it is
                                                // empty.
                                                if (BuffChamp.Sous_Famille == "")
                                                    BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                break;
                                            case "F":
                                                switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                {
                                                    case "SB":
                                                    case "": ;
                                                        break;
                                                    case "35":
                                                        if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "FIC":
                                                        BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "DSC":
                                                        BuffChamp.LargeurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "ANM":
                                                        BuffChamp.LibelleModele = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "TPE":
                                                        if (BuffChamp.Marque == "")
                                                            BuffChamp.Marque = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "SEA":
                                                        BuffChamp.Collection = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "2":
                                                        if (BuffChamp.Sous_Famille == "")
                                                            BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    // STE overwrites Sous_Famille, while code 2 fills it
                                                    // only while empty.
                                                    case "STE":
                                                        BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    case "BRN":
                                                        // BRN replaces a brand that is empty or one
                                                        // character long, so a one-letter value from PIA GU
                                                        // or IMD TPE gives way to it.
                                                        if (BuffChamp.Marque.Length <= 1)
                                                            BuffChamp.Marque = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                        break;
                                                    default:
                                                        _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                        break;
                                                }
                                                break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                break;
                                        }
                                        break;
                                    /* Quantity */
                                    case "QTY":
                                        // Quantities are kept only for the four record types whose
                                        // layout has a Qte field; for article imports, QTY is
                                        // ignored.
                                        if (TypeDonnee == TImp.Commande ||
                                            TypeDonnee == TImp.Reception ||
                                            TypeDonnee == TImp.RecCde ||
                                            TypeDonnee == TImp.CommandeTwo)
                                        {
                                            // A quantity without a unit is read as pieces:
                                            // QTY+21:5 becomes 21:5:PCE.
                                            if (LigneEdi.Segments[1].ChampSegments.Count == 2)
                                            {
                                                LigneEdi.Segments[1].ChampSegments.Add(new ChampSegment());
                                                LigneEdi.Segments[1].ChampSegments[2].Champ = "PCE";
                                            }

                                            switch (LigneEdi.Segments[1].ChampSegments[2].Champ)
                                            {
                                                case "PCE":/* Pièce */
                                                    // Qualifiers 21, 17, 12, 192 and 193 all fill Qte
                                                    // from component 1; a later one overwrites an
                                                    // earlier one for the same article.
                                                    switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                                    {
                                                        case "21":
                                                        case "17":  /* Quantité commandé */
                                                        case "12": /* Quantité livré */
                                                        case "192": /* Acceptée */
                                                        case "193": /* Remplacée */
                                                            BuffChamp.Qte = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "KGM": /* Kilogramme */
                                                    // Weights and other units are reported, and the
                                                    // quantity is not stored.
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[2].Champ.ToUpper(), Ligne));
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[2].Champ.ToUpper(), Ligne));
                                                    break;
                                            }

                                        }
                                        break;
                                    /* Reference */
                                    case "RFF":
                                        // Component 0 of element 1 is the reference qualifier and
                                        // component 1 the value.
                                        switch (LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper())
                                        {
                                            case "DQ": /* Numéro Article Fabrication */
                                            case "PL": /* Numéro Liste de prix */
                                            case "GN": /* Numéro Tarif */
                                            case "VA":
                                            case "YC1": /* Numéro Lot de colisage */
                                            case "SS": /* Numéro Solde I/S */
                                                break;
                                            case "ON": /* Numéro Commande */
                                                // ON and VN set the reader-wide BonCde, not the
                                                // article buffer.
                                                BonCde = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                break;
                                            case "SEA": /* Collection */
                                                BuffChamp.Collection = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                break;
                                            case "VN":
                                                BonCde = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                break;
                                            default:
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                break;
                                        }
                                        break;

                                    case "CPS":
                                        // Only the value 1 in element 1 passes without a message;
                                        // other values are reported, and CPS changes nothing
                                        // either way.
                                        if (LigneEdi.Segments[1].ChampSegments[0].Champ != "1")
                                        {
                                            _IExtracteur.Message(LoadPack.StringFormat("Descriteur CPS non supporté {0}", Ligne));
                                        }
                                        break;

                                    default:
                                        // Unknown tags are reported with the segment text and
                                        // skipped.
                                        _IExtracteur.Message(LoadPack.StringFormat("Le segment EDI {0} n'est pas pris en charge par le programme : {1}", LigneEdi.NomSegment, Ligne));
                                        break;
                                }
                                break;
                        }
                        // The line and state counters advance for every handled segment, skipped
                        // ones included; the continue after a later UNH bypasses them.
                        CptLigne++;
                        Statut++;
                    }
                    catch (Exception e)
                    {
                        // Any failure, including the FENBEZO_Exception thrown above, is wrapped
                        // with the line count and the segment and ends the whole read.
                        _BadLLigne(CptLigne, Ligne, e);
                    }
                }
            }
            finally
            {
                // Closes the caller's stream on every exit path.
                File.Close();

                // These checks also run after early returns and exceptions, so a stopped file
                // reports its unclosed message or interchange too.
                if (!FinDeMessageNormal)
                    MessageErr(LoadPack.StringFormat("Erreur de fin de message la ligne UNT n'a pas été traité"));

                if (!FinDeFichierNomal)
                    MessageErr(LoadPack.StringFormat("Erreur de fin de fichier la ligne UNZ n'a pas été traité"));
            }
        }
        
        /// <summary>
        /// Checks that Ligne is a BGM and maps its document code (component 0 of element 1) to an
        /// import type. It counts the message for the UNZ check and marks a message as open, first
        /// reporting a previous one that UNT did not close. Codes 25, 25E and 9 take this reader's
        /// own type, so they always match it. 351 gives RecCde, and 231 and 220 give Commande. Any
        /// other code, 345 included, is reported and stops the file.
        /// </summary>
        private TImp _TraitmentBGM(UNA Una, string Ligne, ref int NombreInterchange, ref bool FinDeMessageNormal)
        {
            LigneEdi LigneEdi = LigneEdi.Extraction(Una, Ligne);

            if (LigneEdi.NomSegment == "BGM")
            {
                if (!FinDeMessageNormal)
                {
                    MessageErr(LoadPack.StringFormat("Erreur de fin de message la ligne UNT n'a pas été traité"));
                }

                string _Type = LigneEdi.Segments[1].ChampSegments[0].Champ;
                string Destination = LigneEdi.Segments[2].ChampSegments[0].Champ;
                NombreInterchange++;
                // Stays cleared until UNT sets it back, so a BGM with no UNT before it is
                // reported.
                FinDeMessageNormal = false;
                switch (_Type)
                {
                    case "25":
                    case "25E":
                    /* Réception et ... */
                    case "9": /* Order confirmation */
                        return _TypeImport;
                    case "351": /* Avis d'expédition */
                        return TImp.RecCde;
                    case "231":
                    /* "231" Commande fourniseur édité mise à jour le 12/12/2012 */
                    case "220": /* Order*/
                        return TImp.Commande;
                    case "345": /* Aviz de transport routier ?? ==> Envoie prix de revient  */
                    default:
                        MessageErr(LoadPack.StringFormat("Format \"{0}\" non supporté : {1}", _Type, Ligne));
                        // The exception ends the whole file through the catch in Traitement.
                        throw new FENBEZO_Exception(Erreur.Erreurnondéfinie);
                }
            }
            else
            {
                // Called in state 3 with whatever segment follows the first UNH; anything but BGM
                // stops the file.
                throw new FENBEZO_Exception(Erreur.ATendu, String.Format("{0} - {1}", "BGM", Ligne));
            }
        }

        /// <summary>
        /// Replaces the buffer with a new one that keeps the store code and dates of the old one;
        /// ref lets the caller's variable point to the new buffer.
        /// </summary>
        private void _InitChamp(ref BuffChamp BuffChamp)
        {
            BuffChamp = new BuffChamp(BuffChamp);
        }
        /// <summary>
        /// Writes the pending article if a LIN opened it and no PIA EN marked it, then in every
        /// case clears TagLIN and starts a new buffer. The record text goes to _ExtactionChamps and
        /// then to _TraitmentEntete with the business context; an exception from _TraitmentEntete
        /// propagates to the caller.
        /// </summary>
        private void _Enregistrement(RepGestionBase.ContexteMetier ContexteMetier, ref bool TagLIN, ref BuffChamp BuffChamp, Extracteur Extracteur)
        {
            if (TagLIN && !BuffChamp.Filtre)
            {
                if (BuffChamp.DateLiv == "")
                {
                    BuffChamp.ReturnChaine(_TypeImport, BonCde);
                }

                // The layout follows _TypeImport, the reader's type, not the message's BGM type.
                string Chaine = BuffChamp.ReturnChaine(_TypeImport, BonCde);

                _ExtactionChamps(Chaine, Extracteur);

                try
                {
                    _TraitmentEntete(ContexteMetier, Chaine);
                }
                catch
                {
                    throw;
                }
            }

            // Reset even when nothing was written, so an article dropped by PIA EN leaves nothing
            // in the next article.
            TagLIN = false;
            _InitChamp(ref BuffChamp);
        }

        /// <summary>
        /// Reads one segment character by character, up to and including the first terminator not
        /// escaped by the release character. A run of release characters before the terminator
        /// escapes it only when the run's length is odd: in ABC?' the terminator is data, while in
        /// ABC??' it ends the segment. Escaped delimiters are then replaced by placeholder tags so
        /// the later splits skip them. At the end of the stream, whatever was read is returned,
        /// which may be empty or lack a terminator.
        /// </summary>
        private string _ReadEDI(StreamReader File, UNA UNA)
        {
            char[] Car = new char[1];

            string MyString = "";
            int NombreSuspectif = 0;
            while (File.Read(Car, 0, 1) !=0  )
            {
                MyString += Car[0].ToString();
                // Counts the release characters directly before the current character.
                if (Car[0] == UNA.Suspensif)
                    NombreSuspectif++;

                if (Car[0] == UNA.Terminaison)
                {
                    // Confirme que la balise n'est pas echapper
                    if ((NombreSuspectif & 1) ==0  )
                        break;
                }

                // A newline or carriage return discards the text read so far. Line breaks between
                // segments are dropped this way, and any text of the same segment before a line
                // break is lost too.
                if ((Car[0] == '\n') || (Car[0] == '\r'))
                    MyString = "";

                // Any other character ends a run of release characters, so only those directly
                // before a terminator count.
                if (Car[0] != UNA.Suspensif)
                    NombreSuspectif = 0;
            }

            // The "??" pair is replaced first, so an escaped release character is not taken as
            // escaping the delimiter after it: in "??'" the terminator stays a terminator.
            MyString = MyString.Replace(UNA.Suspensif.ToString() + UNA.Suspensif.ToString(), TagSuspensif);
            // The remaining release-plus-delimiter pairs become tags, which
            // ChampSegment.Extraction turns back into plain delimiters after splitting.
            MyString = MyString.Replace(UNA.Suspensif.ToString() + UNA.Terminaison.ToString(), TagTerminaison);
            MyString = MyString.Replace(UNA.Suspensif.ToString() + UNA.Donnee.ToString(), TagDonnee);
            MyString = MyString.Replace(UNA.Suspensif.ToString() + UNA.Element.ToString(), TagElement);
            MyString = MyString.Replace(UNA.Suspensif.ToString() + UNA.Decimal.ToString(), TagDecimal);

            return MyString;
        }
    }
}
