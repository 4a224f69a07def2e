/*
 * Turns composite data elements and EDIFACT segments into text, using the delimiters held by a UNA
 * object. Each segment reads its delimiters from `_UNA`, which the constructor sets and `ListUNA`
 * overwrites through `SetUNA` when the segment is added to a list. Composites get the UNA as an
 * argument from the segment that owns them. Every value goes through `FiltreService`, which first
 * cuts it to the element's width and then escapes the service characters. Each segment then trims
 * its trailing delimiters and adds the segment terminator. The composites differ in trimming:
 * `C509`, `C517`, `C519`, `C553` and `C829` keep their leading data separator when empty, while
 * `C516` drops it too.
 */
using System;
using System.Linq;
using System.Text;

// Description : Information et définition pour l'écriture du format EDI

namespace fenroLix.EDI.Block
{
    /// <summary>
    /// 	Prix
    /// </summary>
    class C509 : ISegment
    {
        /// <summary>
        /// Writes a leading data separator, then six components joined by the component separator,
        /// and trims only trailing component separators. An empty price therefore returns "+"
        /// alone, which keeps PRI's next element in place. Example: `QualifiantDuPrix` "AAA",
        /// `Prix` "12.50", rest empty gives "+AAA:12.50::::", which trims to "+AAA:12.50".
        /// </summary>
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            // Each component is cut to its standard width, then escaped.
            s.Append(UNA.FiltreService(QualifiantDuPrix, 3));
            s.Append(UNA.SerparateurInterne);
            // The decimal mark is not one of the characters `FiltreService` escapes, so "12.50"
            // passes unchanged. A leading '-' raises the width to 16, so "-12.50" keeps its sign
            // without losing a digit.
            s.Append(UNA.FiltreService(Prix, 15));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(TypeDePrix, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDuTypeDePrix, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(BaseDuPrixUnitaire, 9));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDeLUniteDeMesure, 3));
            return s.ToString().TrimEnd(UNA.SerparateurInterne);
        }


        public string QualifiantDuPrix = "";
        /// <summary>
        /// Holds text that is already formatted; `UNA.StringDecimal` is one way to produce it,
        /// turning 12.5m into "12.50" with the UNA's decimal mark.
        /// </summary>
        public string Prix = ""                             ;
        public string TypeDePrix = ""                       ;
        public string QualifiantDuTypeDePrix  = ""          ;
        public string BaseDuPrixUnitaire = ""               ;
        public string QualifiantDeLUniteDeMesure = ""       ;
    }

    class C516 : ISegment
    {
        /// <summary>
        /// Unlike the other composites here, this one trims the data separator as well. An empty
        /// amount returns "" rather than "+", so MOA with an empty C516 is written as "MOA'".
        /// Example: "203", "100.00", "EUR" with the last two empty gives "+203:100.00:EUR".
        /// </summary>
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            s.Append(UNA.FiltreService(QualifiantDuTypeDeMontantMonetaire, 25));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(MontantMonetaire, 18));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(Monnaie, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDeLaMonnaie, 70));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(Statut, 70));
            return s.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
        }


        public string QualifiantDuTypeDeMontantMonetaire = "";
        public string MontantMonetaire = "";
        public string Monnaie = "";
        public string QualifiantDeLaMonnaie = "";
        public string Statut  = "";
    }

    class C517 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            s.Append(UNA.FiltreService(IdentificationDuLieuOuEmplacement, 25));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(NomDuLieuOuEmplacement, 70));
            // An empty place element trims to its leading separator alone, so LOC keeps the
            // position of each place.
            return s.ToString().TrimEnd(UNA.SerparateurInterne);
        }


        /// <summary>
        /// Values cut to 25 characters before escaping, so an identifier containing '+' or ':' can
        /// come out longer than 25 once '?' is inserted.
        /// </summary>
        public string IdentificationDuLieuOuEmplacement ="";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
        public string NomDuLieuOuEmplacement = "";
    }

    /// <summary>
    /// Same layout and trimming as C517. When empty it returns "+", which holds the second place
    /// position inside LOC.
    /// </summary>
    class C519 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            s.Append(UNA.FiltreService(IdentificationDuPremierLieuOuEmplacementRattache, 25));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(PremierLieuOuEmplacementRattache, 70));
            return s.ToString().TrimEnd(UNA.SerparateurInterne);
        }


        public string IdentificationDuPremierLieuOuEmplacementRattache = "";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
        public string PremierLieuOuEmplacementRattache = "";
    }

    /// <summary>
    /// Third place element of LOC. Like C519, when empty it still returns its leading separator.
    /// </summary>
    class C553 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            s.Append(UNA.FiltreService(IdentificationDuSecondLieuOuEmplacementRattache, 25));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(QualifiantDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(OrganismeResponsableDeLaListeDeCodes, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(SecondLieuOuEmplacementRattache, 70));
            return s.ToString().TrimEnd(UNA.SerparateurInterne);
        }


        public string IdentificationDuSecondLieuOuEmplacementRattache = "";
        public string QualifiantDeLaListeDeCodes = "";
        public string OrganismeResponsableDeLaListeDeCodes = "";
        public string SecondLieuOuEmplacementRattache = "";
    }

    /// <summary>
    /// Two components: sub-line indicator (3) and line number (6). Example: indicator "1" and empty
    /// number gives "+1:", trimmed to "+1". An empty C829 returns "+", so LIN's configuration
    /// fields keep their positions.
    /// </summary>
    class C829 : ISegment
    {
        public string WriteEDI(UNA UNA)
        {
            StringBuilder s = new StringBuilder();

            s.Append(UNA.Separateur);
            s.Append(UNA.FiltreService(IndicateurDeSous_Ligne, 3));
            s.Append(UNA.SerparateurInterne);
            s.Append(UNA.FiltreService(NumeroDeLigneC829, 6));
            return s.ToString().TrimEnd(UNA.SerparateurInterne);
        }


        public string IndicateurDeSous_Ligne = "";
        public string NumeroDeLigneC829 = "";
    }

    /// <summary>
    /// 	Numéro d'identification
    /// </summary>
    class GIN : SegmentEDIFACT
    {
        /// <summary>
        /// The UNA passed here may be replaced later: `ListUNA.Add` calls `SetUNA` with the list's
        /// own UNA.
        /// </summary>
        public GIN(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            // `_UNA` is null only if `SetUNA(null)` was called. In that case the segment yields
            // null instead of throwing on the first delimiter access.
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("GIN");
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(QualifiantDuNumeroDIdentification, 3));
            // Nothing is added between the qualifier and C208, so any separator before it must
            // come from C208's own output.
            s.Append(C208.WriteEDI(_UNA));
            // `TrimEnd` removes a trailing run of either separator before the terminator is added,
            // so unset trailing elements leave no delimiters.
            return s.ToString().TrimEnd(_UNA.Separateur,_UNA.SerparateurInterne)+_UNA.FinSegment;
        }

        public string QualifiantDuNumeroDIdentification = "";
        public C208 C208 = new C208();
        
    }

    /// <summary>
    /// Instruction de marquage, d'étiquetage ou d'identification de paquetage/colis
    /// </summary>
    class PCI : SegmentEDIFACT
    {
        public PCI(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("PCI");
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(InstructionDeMarquage, 3));
            // Example: `InstructionDeMarquage` "33E" gives "PCI+33E'". When it is empty, "PCI+"
            // trims to "PCI" and the result is "PCI'".
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string InstructionDeMarquage                 = "";
    }


    /// <summary>
    /// 	Nombre de colis
    /// </summary>
    class PAC : SegmentEDIFACT
    {
        public PAC(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("PAC");
            s.Append(_UNA.Separateur);

            // Width 8, or 9 when the value starts with '-'. "12" gives "PAC+12'".
            s.Append(_UNA.FiltreService(NombreDeColis, 8));

            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string NombreDeColis                         = "";
    }

    /// <summary>
    /// 	Lieu
    /// </summary>
    class LOC : SegmentEDIFACT
    {
        public LOC(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("LOC");
            s.Append(_UNA.Separateur);

            // Qualifier cut to 3 characters. The three place composites follow, each bringing its
            // own leading separator.
            s.Append(_UNA.FiltreService(QualifiantDuLieuOuEmplacement, 3));
            s.Append(C517.WriteEDI(_UNA));
            s.Append(C519.WriteEDI(_UNA));
            s.Append(C553.WriteEDI(_UNA));
            // This separator is always written, even when C517, C519 and C553 are empty. If
            // Realtion is set, the empty place elements keep their separators, so Realtion
            // stays in the fifth position.
            s.Append(_UNA.Separateur);

            // Example: qualifier "11", C517 identification "ABC", everything else empty. The
            // result is "LOC+11+ABC" + "+" + "+" + "+", which trims to "LOC+11+ABC'".
            s.Append(_UNA.FiltreService(Realtion, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string QualifiantDuLieuOuEmplacement      = "";
        public C517 C517 = new C517();
        public C519 C519 = new C519();
        public C553 C553 = new C553();

        public string Realtion                               = "";
    }

    /// <summary>
    /// 	Monnaies
    /// </summary>
    class CUX : SegmentEDIFACT
    {
        public CUX(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            // No separator is written after the tag here; the first C504 output and the separator
            // below supply the positions.
            s.Append("CUX");

            s.Append(C504_0.WriteEDI(_UNA));
            s.Append(C504_1.WriteEDI(_UNA));
            // An empty C504 trims to nothing: with both C504 empty, a set rate follows "CUX+"
            // directly.
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(TauxDeChange, 12));
            // When `MarcheDesChanges` is empty, this separator is removed by the final trim.
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(MarcheDesChanges, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C504 C504_0 = new C504();
        public C504 C504_1 = new C504();
        public string TauxDeChange                   = "";
        public string MarcheDesChanges               = "";
    }

    /// <summary>
    /// 	Personne à contacter
    /// </summary>
    class CTA : SegmentEDIFACT
    {
        public CTA(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("CTA");
            s.Append(_UNA.Separateur);

            // Function code cut to 3 characters, then C056 is appended directly with no separator
            // added in between.
            s.Append(_UNA.FiltreService(FonctionDuCorrespondant, 3));
            s.Append(C056.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string FonctionDuCorrespondant               = "";
        public C056 C056 = new C056();
    }

    /// <summary>
    /// 	Caractéristiques de l'emballage
    /// </summary>
    class CPS : SegmentEDIFACT
    {
        public CPS(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("CPS");
            s.Append(_UNA.Separateur);

            // Each simple field gets its own separator whether set or not, so a later field keeps
            // its position. Example: "2", "", "X" gives "CPS+2++X'", while "2", "", "" gives
            // "CPS+2'".
            s.Append(_UNA.FiltreService(NumeroDeNiveauHierarchique, 12));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(IdentificationDuPereDansUneHierarchie, 12));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(NiveauDeConditionnement, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string NumeroDeNiveauHierarchique            = "";
        public string IdentificationDuPereDansUneHierarchie = "";
        public string NiveauDeConditionnement                = "";
    }

    /// <summary>
    /// 	Détails de prix
    /// </summary>
    class PRI : SegmentEDIFACT
    {
        public PRI(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("PRI");

            // C509 keeps its leading separator even when empty, so with an empty price and
            // modification "A" the text is "PRI" + "+" + "+" + "A", written as "PRI++A'".
            s.Append(C509.WriteEDI(_UNA));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(ModificationDuPrixDansLaSous_ligne, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C509 C509 = new C509();
        public string ModificationDuPrixDansLaSous_ligne    = "";
    }

    /// <summary>
    /// 	Quantité
    /// </summary>
    class QTY : SegmentEDIFACT
    {
        public QTY(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("QTY");
            // No separator is appended after the tag here; whatever separates "QTY" from the
            // quantity comes from `C186.WriteEDI`.
            s.Append(C186.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C186 C186 = new C186();
    }

    /// <summary>
    /// 	Identification articles complémentaires
    /// </summary>
    class PIA : SegmentEDIFACT
    {
        public PIA(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("PIA");
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(QualifiantDeLaFonctionIdentificationDuProduit, 3));
            // The five C212 elements are written in order `C212_0` to `C212_4`. If the last ones
            // produce only separators, the final trim removes them.
            s.Append(C212_0.WriteEDI(_UNA));
            s.Append(C212_1.WriteEDI(_UNA));
            s.Append(C212_2.WriteEDI(_UNA));
            s.Append(C212_3.WriteEDI(_UNA));
            s.Append(C212_4.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string QualifiantDeLaFonctionIdentificationDuProduit = "";
        public C212 C212_0 = new C212();
        public C212 C212_1 = new C212();
        public C212 C212_2 = new C212();
        public C212 C212_3 = new C212();
        public C212 C212_4 = new C212();
    }

    /// <summary>
    /// 	Ligne
    /// </summary>
    class LIN : SegmentEDIFACT
    {
        public LIN(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("LIN");
            s.Append(_UNA.Separateur);

            // The line number is cut to 6 characters, or 7 with a leading '-'.
            s.Append(_UNA.FiltreService(NumeroDeLigne, 6));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(DemandeDInterventionOuDeNotification, 3));
            s.Append(C212.WriteEDI(_UNA));
            // C829 starts with its own separator and is "+" when empty. With the separator added
            // next, `NiveauDeConfiguration` stays in its position even if C212 and C829 are unset.
            s.Append(C829.WriteEDI(_UNA));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(NiveauDeConfiguration, 2));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(Configuration, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string NumeroDeLigne                                  = "";
        public string DemandeDInterventionOuDeNotification           = "";
        public C212 C212 = new C212();
        public C829 C829 = new C829();
        public string NiveauDeConfiguration                          = "";
        public string Configuration                                  = "";
    }

    /// <summary>
    /// 	Montant monétaire
    /// </summary>
    class MOA : SegmentEDIFACT
    {
        public MOA(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("MOA");
            // The MOA output is whatever C516 yields after the tag. Since an empty C516 returns
            // "", the segment then reads "MOA'".
            s.Append(C516.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C516 C516 = new C516();
    }

    /// <summary>
    /// 	Références
    /// </summary>
    class RFF : SegmentEDIFACT
    {
        public RFF(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("RFF");
            // No separator is added here; C506's output follows the tag directly, as in QTY and
            // DTM.
            s.Append(C506.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C506 C506 = new C506();
    }

    /// <summary>
    /// 	Nom et adresse
    /// </summary>
    class NAD : SegmentEDIFACT
    {
        public NAD(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("NAD");
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(QualifiantDeLIntervenant, 3));
            // The four composites are appended back to back with no separators of their own here.
            // Locality, division, postal code and country each get a separator, so `Pays` alone
            // set still lands in its position after the empty fields.
            s.Append(C082.WriteEDI(_UNA));
            s.Append(C058.WriteEDI(_UNA));
            s.Append(C080.WriteEDI(_UNA));
            s.Append(C059.WriteEDI(_UNA));
            s.Append(_UNA.Separateur);

            // Widths 35, 9, 9 and 3 apply to the raw text before escaping.
            s.Append(_UNA.FiltreService(NomDeLaLocalite, 35));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(IdentificationDeLaDivisionTerritoriale, 9));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(CodePostal, 9));
            s.Append(_UNA.Separateur);

            s.Append(_UNA.FiltreService(Pays, 3));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public string QualifiantDeLIntervenant               = "";
        public C082 C082 = new C082();
        public C058 C058 = new C058();
        public C080 C080 = new C080();
        public C059 C059 = new C059();
        public string NomDeLaLocalite                        = "";
        public string IdentificationDeLaDivisionTerritoriale = "";
        public string CodePostal                             = "";
        public string Pays                                   = "";
    }

    /// <summary>
    /// 	Date/heure/période
    /// </summary>
    class DTM : SegmentEDIFACT
    {
        public DTM(UNA UNA) : base(UNA)
        {
        }

        public override string WriteEDI()
        {
            if (_UNA == null)
            {
                return null;
            }
            StringBuilder s = new StringBuilder();

            s.Append("DTM");
            // The date composite follows the tag directly. If it yields nothing, the segment is
            // "DTM'".
            s.Append(C507.WriteEDI(_UNA));
            return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
        }

        public C507 C507 = new C507();
    }
}
