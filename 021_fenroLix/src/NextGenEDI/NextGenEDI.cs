/*
 * Parses an EDI file into a tree of blocks shaped by the message template. Analyse sets up
 * progress and reads the separators, then ReturnSegment walks the template recursively while Read
 * and _ReadEDI supply one segment at a time. A single look-ahead line, passed by reference through
 * the recursion, is consumed when a template segment matches it. Template segments and groups the
 * file lacks can still appear as empty nodes, marked when mandatory, and finally each top block
 * computes its data keys.
 */
using LoadResources;
using logger;
using fenroLix.NextGenEDI.Structure;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TemplateObjet;
using Element = fenroLix.NextGenEDI.Structure.Element;

namespace fenroLix.NextGenEDI {
    public partial class NextGenEDI {
        public List<BloqueSegment> Analyse(ContexteMetier ContexteMetier, string Fichier, bool SansSeg, bool SansSousSeg, bool AutoStat) {
            CptSegment = 0;
            if (ContexteMetier != null) {
                if (AutoStat) {
                    ContexteMetier.ProgressTraitment.Stats.ClearSteps();
                    ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lecture des données"), LoadPack.Translate("Construction de l'arbre EDI"), true));
                }
                // Characters read are counted against the byte length of the file.
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, new FileInfo(Fichier).Length);
            }
            _ContexteMetier = ContexteMetier;
            _SansSeg = SansSeg;
            _SansSousSeg = SansSousSeg;
            List<BloqueSegment> ListOut = new List<BloqueSegment>();
            // Separators come from a separate read of the file's first nine characters; the parse
            // below starts again at the beginning.
            _UNA = UNA.Lecture(Fichier, _Encoding());
            StreamReader File = new StreamReader(Fichier, _Encoding());
            try {
                LigneEdi LigneEdi = null;
                int Cpt = 0;
                ReturnSegment(ListOut, Messages.Segments, ref LigneEdi, File, ref Cpt);
            } finally {
                File.Close();
            }
            _CalculeCleSegmentDeDonnee(ListOut);
            return ListOut;
        }

        private void _CalculeCleSegmentDeDonnee(List<BloqueSegment> List) {
            foreach (BloqueSegment BloqueSegment in List) {
                BloqueSegment._CalCulCleSegmentDeDonnee("");
            }
        }

        /// <summary>
        /// Matches the template list ListIn against the file, filling ListOut. A null LigneEdi
        /// means the last line was consumed; Cpt is incremented for each matched segment so the
        /// caller can tell whether a group found anything.
        /// </summary>
        private void ReturnSegment( List<BloqueSegment> ListOut, List<BloqueSegment> ListIn, ref LigneEdi LigneEdi, StreamReader File, ref int Cpt) {
            if ( LigneEdi == null) {
                LigneEdi = Read(File);
            }
            // At end of input with empty nodes wanted, every template block of this level is added
            // as an empty node.
            if( LigneEdi == null && ! _SansSeg) {
                foreach(BloqueSegment BloqueSegmentIn in ListIn) {
                    BloqueSegment BloqueSegmentOut = BloqueSegmentIn.ToBloqueSegment(this, true);
                    ListOut.Add(BloqueSegmentOut);
                } 
                return ;//Finish
            }
            bool Again = false;
            int CptLoc = 0;
            do {
                List<BloqueSegment>listTmp = new List<BloqueSegment>();
                listTmp.AddRange( ListIn);
                foreach( BloqueSegment _BloqueSegmentInTmp in listTmp) {
                    // On a repeat pass, template items before UNH are skipped.
                    if( Again) {
                        if( _BloqueSegmentInTmp.Code != "UNH") {
                            continue;
                        } else {
                            Again = false;
                        }
                    }
                    if( _BloqueSegmentInTmp.Code == "UNH") {
                        CptLoc = Cpt;
                    }
                    if (_BloqueSegmentInTmp is Segment) {
                        Segment BloqueSegmentIn = (Segment)_BloqueSegmentInTmp;
                        int CptFind = 0;
                        // Each consecutive line with this code, compared upper-cased, becomes its
                        // own node numbered by _Cpt from 1, and its children are matched
                        // recursively from the next line.
                        while ( (LigneEdi != null) && BloqueSegmentIn.Code == LigneEdi.CodeSegment.ToUpper()) { //Found BloqueSegmentIn already in the file
                            CptFind++;
                            Segment BloqueSegmentOut = LigneEdi.ToSegment(BloqueSegmentIn, this); 
                            BloqueSegmentOut._FileExist = true;
                            BloqueSegmentOut._Cpt = CptFind;
                            ListOut.Add(BloqueSegmentOut);
                            LigneEdi = null;
                            int CptLocTmp = 0;
                            ReturnSegment( BloqueSegmentOut.Segments, BloqueSegmentIn.Segments, ref LigneEdi, File, ref CptLocTmp);
                            Cpt++;
                            //Refaire lecture Seg suivant si control échouer sur Bloqu_Doc
                            while ((_BloqueSegmentInTmp.Code == SegmentBGM) && 
                                    LigneEdi != null && 
                                    LigneEdi.CodeSegment.ToUpper() != "UNT" &&
                                    LigneEdi.CodeSegment.ToUpper() != "UNE" &&
                                    LigneEdi.CodeSegment.ToUpper() != "UNZ"
                                ) {
                                // After BGM and its children, every further line up to UNT, UNE or
                                // UNZ is attached under the BGM node as a segment marked in error,
                                // so unexpected lines are kept, not dropped.
                                CptFind++;
                                Segment BSO = LigneEdi.ToSegment(LigneEdi.CodeSegment.ToUpper(), this);
                                BSO._FileExist = true;
                                BSO._Cpt = CptFind;
                                BloqueSegmentOut.Segments.Add(BSO);
                                BSO.AddMessageErr( LoadPack.Translate("Segment Erreur"));
                                LigneEdi = Read(File);
                            }
                            // The recursion may have consumed the look-ahead, so the next line is
                            // fetched before comparing again.
                            if( LigneEdi == null) {
                                LigneEdi = Read( File);
                            }

                            // A UNH after UNT means another message: the outer loop restarts at
                            // the template's UNH and Cpt returns to its value when UNH was
                            // reached.
                            if( _BloqueSegmentInTmp.Code == "UNT" && LigneEdi != null && LigneEdi.CodeSegment.ToUpper() == "UNH") {
                                Again = true;
                                Cpt = CptLoc;
                            }
                        }

                        // Absent segment: with _SansSeg only mandatory ones appear, as error
                        // nodes; otherwise all appear empty and mandatory ones carry the error.
                        if (CptFind == 0) {  //Case not Found READ BloqueSegmentIn
                            if (_SansSeg) {
                                if(BloqueSegmentIn.Type == Obligatoire) {
                                    Segment BloqueSegmentOut = BloqueSegmentIn.ToSegment( this, true);
                                    BloqueSegmentOut.AddMessageErr( LoadPack.Translate("Ce segment est obligatoire. L\'importion ne fonctionnera pas sans"));
                                    ListOut.Add(BloqueSegmentOut);
                                }
                            } else {
                                Segment BloqueSegmentOut = BloqueSegmentIn.ToSegment( this, true); 
                                ListOut.Add(BloqueSegmentOut);
                                if (BloqueSegmentIn.Type == Obligatoire) {
                                    BloqueSegmentOut.AddMessageErr( LoadPack.Translate("Ce segment est obligatoire. L\'importion ne fonctionnera pas sans"));
                                }
                            }
                        }
                        
                        continue;
                    } else {  //Group Segment
                        // A group node is flagged empty when no line is pending; it is kept if its
                        // recursion matched a segment or empty nodes are wanted.
                        BloqueSegment BS = _BloqueSegmentInTmp.ToBloqueSegment(this, LigneEdi == null);
                        int CptLocBIS = 0;
                        ReturnSegment( BS.Segments, _BloqueSegmentInTmp.Segments, ref LigneEdi, File, ref CptLocBIS);
                        BS._Cpt = CptLocBIS;
                        if( ( CptLocBIS != 0) || ( ! _SansSeg)) {
                            ListOut.Add(BS);
                        }
                    }
                }
                
            } while( Again);

        }

        /// <summary>
        /// Skips empty segment texts and returns null only at end of stream, which ReturnSegment
        /// treats as end of input.
        /// </summary>
        private LigneEdi Read( StreamReader File) {
            while ( ! File.EndOfStream) {
                string S = _ReadEDI( File);
                if( S == "") {
                    continue;
                }
                _ContexteMetier?.ProgressTraitment.CancelCheck();
                return LigneEdi.Extraction( _UNA, S);
            }
            return null;
        }

        protected void MessageErr(string Msg) {
        }

        protected void Message(string Msg) {
        }

        protected Encoding _Encoding() {
            return __Encoding;
        }

        public void SetEncoding( Encoding Encoding) {
            __Encoding = Encoding;
        }

        /// <summary>
        /// Reads one segment up to an unescaped terminator, which stays at the end of the text; it
        /// ends only after an even run of Suspensif characters, so with defaults ??' ends and ?'
        /// does not. With _IgnoreCFLF, LF becomes a space once text exists and CR is dropped;
        /// without it, CR or LF discards what was read so far.
        /// </summary>
        private string _ReadEDI( StreamReader File) {
            char[] Char = new char[1];
            string Ligne = "";
            int CptSusp = 0;
            int CptCar = 0;
            bool SuspensifInLigne = false;
            while ((File.Read(Char, 0, 1) != 0)) {
                CptCar++;
                if ((Char[0] == '\n') && _IgnoreCFLF) {
                    if (Ligne.Trim().Length > 0) {
                        Ligne += " ";
                    }
                    continue;
                }
                if ((Char[0] == '\r') && _IgnoreCFLF) {
                    continue;
                }

                Ligne += Char[0].ToString();
                if (Char[0] == _UNA.Suspensif) {
                    CptSusp++;
                    SuspensifInLigne = true;
                }
                if( Char[0] == _UNA.Terminaison && ( CptSusp & 1) == 0) {
                    break;
                }
                if ( (Char[0] == '\n') || ( Char[0] == '\r')) {
                    if( ! _IgnoreCFLF) {
                        Ligne = "";
                    }
                }
                // Any other character ends a Suspensif run.
                if( Char[0] != _UNA.Suspensif) {
                    CptSusp = 0;
                }
            }
            //Progress
            if (_ContexteMetier != null) {
                _ContexteMetier.ProgressTraitment.Stats.CurrentNbMade += CptCar;
                _ContexteMetier.ProgressTraitment.CancelCheck();
            }
            //Suspensif
            if ( SuspensifInLigne) {
                // Escape pairs become tags so later splits ignore escaped separators; the doubled
                // Suspensif is replaced first, so in ??+ the + stays a separator.
                Ligne = Ligne.Replace( $"{_UNA.Suspensif}{_UNA.Suspensif}", TagSuspensif).Replace( $"{_UNA.Suspensif}{_UNA.Terminaison}", TagTerminaison).Replace( $"{_UNA.Suspensif}{_UNA.Donnee}", TagDonnee).Replace( $"{_UNA.Suspensif}{_UNA.Element}", TagElement).Replace( $"{_UNA.Suspensif}{_UNA.Decimal}", TagDecimal);
            }
            CptSegment++;
            return Ligne;
        }

    }
}
