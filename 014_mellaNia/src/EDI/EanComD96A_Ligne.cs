/*
 * Imports an EANCOM D96A file into the extractor one row at a time. Traitement picks the expected
 * message type from the import type and the file name, and parses the file with NextGenEDI using
 * the XML parameters. It then walks the segment list once to check the envelope: a single UNB
 * whose sender, receiver and interchange number agree with the options and the final UNZ, paired
 * UNG/UNE and UNH/UNT with matching references and segment counts, and version 96A. Messages of
 * another type are removed, CalculCSV turns the rest into rows, and each row is quoted, optionally
 * joined with the header row kept in _ligneEntete, and passed to _ExtactionChamps and
 * _TraitmentEntete. A failed check reports through _IExtracteur.Erreur and returns before any row
 * is imported.
 */
using LoadResources;
using mellaNia.Common;
using mellaNia.NextGenEDI;
using mellaNia.NextGenEDI.Structure;
using mellaNia.Utilitaire;
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI
{
    /// <summary>
    /// Importateur d'EDI EANCOM D96.A au format liste d'élemént segment séparé
    /// </summary>
    public class EanComD96A_Ligne : LecteurFile
    {
        public EanComD96A_Ligne(string NameFile, InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, IExtracteur IExtracteur, TImp TypeImport)
            : base(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {

        }

        /// <summary>
        /// Recueil des données du fichier REF
        /// </summary>
        protected override void Traitement(ProgressTraitment Source, Extracteur Extracteur)
        {
            // The two steps are registered in order, so the row loop further down selects the
            // second one with ChangeToStep(1, ...).
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lecture des données"), LoadPack.Translate("Construction de l'arbre EDI"), true));
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Traitement"), LoadPack.Translate("Importation des EDI"), true));
            Source.Stats.Invalidate();



            // TagEdi.Return gives one tag or a comma-separated list of tags for the import type;
            // an empty result means the type has no tag and the import stops.
            string TagEdi = mellaNia.Common.TagEdi.Return(_TypeImport);
            if (TagEdi == "")
            {
                _IExtracteur.Erreur(LoadPack.Translate("Edi non supporté"));
                return;
            }

            // The file name picks among the tags, both sides upper-cased: with a list "AAA,BBB"
            // and a file named "x_bbb_1.edi", TagEdi becomes "BBB"; with no match it stays "AAA",
            // the first entry.
            string[] ListeTagEdi = TagEdi.ToUpper().Split(',');
            TagEdi = ListeTagEdi[0];
            bool Trouver = false;
            foreach (string tagedi in ListeTagEdi)
            {
                if (_NameFile.ToUpper().IndexOf(tagedi) >= 0)
                {
                    TagEdi = tagedi;
                    Trouver = true;
                    break;
                }
            }
            // The DefautEDI option replaces the tag only when the file name matched none of the
            // listed tags, so a tag found in the name always wins.
            if (_InfoImportation[OptionImportion.DefautEDI].String.Trim() != "" && !Trouver)
                TagEdi = _InfoImportation[OptionImportion.DefautEDI].String.Trim().ToUpper();
            NextGenEDI.NextGenEDI EDI = null;
            List<string[]> Resultats = null;
            List<BloqueSegment> EDILu = null;
            try
            {
                // The tag chosen above is the value that each UNH message type is compared against
                // further down.
                EDI = new NextGenEDI.NextGenEDI(TagEdi, _InfoImportation[OptionImportion.IgnoreCRLF].TBool == TBool.True);
                try
                {
                    // Any exception from loading the XML parameters is reported as the same error,
                    // and the import stops.
                    EDI.LoadParamXml((string)_InfoImportation[OptionImportion.ParametreXMLEdi].Donnee);
                }
                catch
                {
                    _IExtracteur.Erreur(LoadPack.Translate("Paramétre Edi non définie"));
                    return;
                }
                EDI.SetEncoding(_Encoding());



                // Every later check reads this list of parsed blocks, and each block past the UNA
                // test is cast to Segment; an exception here or in the loop reaches the outer
                // catch.
                EDILu = EDI.Analyse(Source, _NameFile, true, true);
                string IDFournisseur = (string)_InfoImportation[OptionImportion.ID_Fourniseur].Donnee;
                string IDClient = (string)_InfoImportation[OptionImportion.ID_Client].Donnee;
                if (EDILu.Count == 0)
                {
                    _IExtracteur.Erreur(LoadPack.Translate("Edi erreur format. le ficher est vide"));
                    return;
                }

                // State for the single pass: NbUNB records that the UNB passed its checks, UngeuId
                // and UnheuID hold the reference of the open group and message (empty when none is
                // open), the two counters feed the UNE and UNT count checks, and EDIDL collects
                // blocks to drop.
                Boolean NbUNB = false;
                string UngeuId = "";
                string UnheuID = "";
                int CounterCheckUNH = 0;
                int CounterCheckUNG = 0;
                List<BloqueSegment> EDIDL = new List<BloqueSegment>();
                bool NotPassValidation = false;
                for (int i = 0; i < EDILu.Count; i++)
                {

                    // UNA is accepted wherever it appears, is not counted and needs no prior UNB.
                    if (EDILu[i].Code == "UNA")
                    {

                    }
                    else if (EDILu[i].Code == "UNB")
                    {
                        // Only one UNB is allowed per file.
                        if (NbUNB)
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("UNB est déjà définit"));
                            return;
                        }
                        Segment Segment = (Segment)EDILu[i];
                        // The sender must equal the ID_Fourniseur option exactly; a missing
                        // element counts as a mismatch.
                        string KeyD = "S002-0004-1";
                        bool Flag;
                        if (Segment.DicSElements.ContainsKey(KeyD))
                            Flag = Segment.DicSElements[KeyD].Valeur != IDFournisseur;
                        else
                            Flag = true;

                        if (Flag)
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("Ean émetteur ne correspond pas"));
                            return;
                        }

                        // An empty ID_Client option skips the receiver comparison, but the element
                        // must still be present.
                        KeyD = "S003-0010-1";
                        if (Segment.DicSElements.ContainsKey(KeyD))
                            Flag = Segment.DicSElements[KeyD].Valeur != IDClient && IDClient != "";
                        else
                            Flag = true;
                        if (Flag)
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("Ean récepteur ne correspond pas"));
                            return;
                        }
                        // The interchange reference must exist on the UNB and equal the one on the
                        // very last block of the list, which must be a UNZ; a UNZ anywhere else
                        // does not satisfy this.
                        KeyD = "0020-1";
                        string NoInterEDI = "";
                        if (Segment.DicSElements.ContainsKey(KeyD))
                            NoInterEDI = Segment.DicSElements[KeyD].Valeur;
                        else
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro d'interéchange sur UNB"));
                            return;
                        }
                        if (EDILu[EDILu.Count - 1].Code == "UNZ")
                        {
                            Segment = (Segment)EDILu[EDILu.Count - 1];
                            KeyD = "0020-1";
                            if (Segment.DicSElements.ContainsKey(KeyD))
                            {
                                if (NoInterEDI != Segment.DicSElements[KeyD].Valeur)
                                {
                                    _IExtracteur.Erreur(LoadPack.StringFormat("Le numéro interéchange ne correspond pas UNZ {0} a lieu de {1}", NoInterEDI, Segment.DicSElements[KeyD].Valeur));
                                    return;
                                }

                            }
                            else
                            {
                                _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro d'interéchange sur UNZ"));
                                return;
                            }
                        }
                        else
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("Edi erreur sur UNZ"));
                            return;
                        }
                        // Set only after every UNB check passes, so each later segment works
                        // inside a checked envelope.
                        NbUNB = true;
                    }
                    else
                    {
                        // Any segment other than UNA that comes before the UNB is rejected.
                        if (!NbUNB)
                        {
                            _IExtracteur.Erreur(LoadPack.Translate("Edi erreur sur UNB"));
                            return;
                        }
                        string KeyD = "";
                        Segment Segment = (Segment)EDILu[i];
                        switch (EDILu[i].Code)
                        {
                            // UNZ was already matched against the UNB above and is not counted in
                            // either total.
                            case "UNZ":
                                break;
                            case "UNG":
                                // A group cannot open while another group or a message is still
                                // open; nothing requires a UNG before a UNH, so groups are
                                // optional.
                                if (UngeuId != "" || UnheuID != "")
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("UNG non terminer"));
                                    return;
                                }
                                // The group reference is kept until the matching UNE compares its
                                // own reference to it.
                                KeyD = "0038-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                    UngeuId = Segment.DicSElements[KeyD].Valeur;
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("Identification de groupe fonctionnel inconnue"));
                                    return;
                                }
                                // The UNG counts itself towards the total checked at UNE.
                                CounterCheckUNG++;
                                break;
                            case "UNH":
                                // A message whose type (S009-0065) differs from the selected tag
                                // still passes every check. Its UNH, UNT and every segment between
                                // them are queued in EDIDL and removed before conversion.
                                NotPassValidation = false;
                                // Nested messages are rejected: the previous UNH must already be
                                // closed by its UNT.
                                if (UnheuID != "")
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("UNH non terminer"));
                                    return;
                                }
                                KeyD = "0062-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    UnheuID = Segment.DicSElements[KeyD].Valeur;
                                }
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("En-tête de message inconnue"));
                                    return;
                                }
                                // Any version other than 96A, compared case-insensitively, stops
                                // the whole import rather than skipping the message.
                                KeyD = "S009-0054-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    if (Segment.DicSElements[KeyD].Valeur.ToUpper() != "96A")
                                    {
                                        _IExtracteur.Erreur(LoadPack.StringFormat("Version {0} Incompatible", Segment.DicSElements[KeyD].Valeur.ToUpper()));
                                        return;
                                    }
                                }
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("En-tête de message S009-0054 incomplète"));
                                    return;
                                }
                                KeyD = "S009-0065-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    if (Segment.DicSElements[KeyD].Valeur.ToUpper() != TagEdi)
                                    {
                                        NotPassValidation = true;
                                        EDIDL.Add(EDILu[i]);
                                    }
                                }
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("En-tête de message S009-0065 incomplète"));
                                    return;
                                }
                                // UNH counts in both totals; CounterCheckUNH is zero at this point
                                // because the last UNT reset it.
                                CounterCheckUNG++;
                                CounterCheckUNH++;
                                break;
                            case "UNT":
                                // A UNT with no open UNH is rejected.
                                if (UnheuID == "")
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("UNH inconnu"));
                                    return;
                                }
                                KeyD = "0062-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    if (UnheuID != Segment.DicSElements[KeyD].Valeur)
                                    {
                                        _IExtracteur.Erreur(LoadPack.StringFormat("Fin de message différent UNT {0} au lieu de {1}", UnheuID, Segment.DicSElements[KeyD].Valeur));
                                        return;
                                    }

                                }
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("Fin de message UNT"));
                                    return;
                                }
                                // The UNT is counted before the comparison, so the total spans UNH
                                // to UNT inclusive: UNH, three body segments and UNT give 5, which
                                // must equal the UNT count element.
                                CounterCheckUNH++;
                                // A missing or non-numeric count element leaves VOut at 0, so such
                                // a UNT fails unless the counter is also 0.
                                int VOut = 0;
                                KeyD = "0074-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    try
                                    {
                                        VOut = Convert.ToInt32(Segment.DicSElements[KeyD].Valeur);
                                    }
                                    catch { }
                                }
                                if (VOut != CounterCheckUNH)
                                {
                                    _IExtracteur.Erreur(LoadPack.StringFormat("Le nombre des segments est insuffisant UNH {0} au lieu de {1} , Total {2}", VOut, CounterCheckUNH, EDI.CptSegment));
                                    return;
                                }
                                // The UNT of a message of another type joins its UNH and body in
                                // EDIDL.
                                if (NotPassValidation)
                                    EDIDL.Add(EDILu[i]);

                                // Closing the message clears its reference and count; the UNT is
                                // added to the group total here, after being added to the message
                                // total above.
                                UnheuID = "";
                                CounterCheckUNH = 0;
                                CounterCheckUNG++;

                                break;
                            case "UNE":
                                // A UNE needs an open group and no open message.
                                if (UngeuId == "" || UnheuID != "")
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("UNG inconnu"));
                                    return;
                                }
                                KeyD = "0020-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    if (UngeuId != Segment.DicSElements[KeyD].Valeur)
                                    {
                                        _IExtracteur.Erreur(LoadPack.StringFormat("Identification de groupe fonctionnel différent UNG {0} au lieu de {1}", UngeuId, Segment.DicSElements[KeyD].Valeur));
                                        return;
                                    }

                                }
                                else
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro identification de groupe fonctionnel UNG"));
                                    return;
                                }
                                // Counted before the comparison, so the group total spans UNG to
                                // UNE inclusive: UNG, UNH, one body segment, UNT and UNE give 5.
                                CounterCheckUNG++;
                                // As with UNT, a missing or non-numeric count element leaves 0 for
                                // the comparison.
                                int VOut2 = 0;
                                KeyD = "0036-1";
                                if (Segment.DicSElements.ContainsKey(KeyD))
                                {
                                    try
                                    {
                                        VOut2 = Convert.ToInt32(Segment.DicSElements[KeyD].Valeur);
                                    }
                                    catch { }
                                }
                                if (VOut2 != CounterCheckUNG)
                                {
                                    _IExtracteur.Erreur(LoadPack.StringFormat("Le nombre des segments est unsuffisant UNG {0} au lieu de {1}", VOut2, CounterCheckUNG));
                                    return;
                                }
                                // Closing the group clears its reference and count; without any
                                // UNG, CounterCheckUNG keeps growing and is never compared.
                                UngeuId = "";
                                CounterCheckUNG = 0;

                                break;
                            case "BGM":
                                if (UnheuID == "")
                                {
                                    _IExtracteur.Erreur(LoadPack.Translate("UNH inconnu"));
                                    return;
                                }
                                // BGM is only allowed inside a message and adds the count returned
                                // by CptSegment to both totals instead of one.
                                int Count = Segment.CptSegment();
                                CounterCheckUNG += Count;
                                CounterCheckUNH += Count;
                                if (NotPassValidation)
                                    EDIDL.Add(EDILu[i]);
                                break;
                            default:
                                // Every other segment counts once in both totals, even outside a
                                // group or message, and is queued for removal only while a message
                                // of another type is open.
                                CounterCheckUNG++;
                                CounterCheckUNH++;
                                if (NotPassValidation && UnheuID != "")
                                    EDIDL.Add(EDILu[i]);
                                break;
                        }
                    }


                }
                // Removal happens after the loop so the indices walked above stay valid during the
                // pass.
                foreach (BloqueSegment item in EDIDL)
                {
                    EDILu.Remove(item);
                }
                // A group or message still open at the end of the file is rejected; the removals
                // above have already run, but nothing is imported.
                if (UngeuId != "")
                {
                    _IExtracteur.Erreur(LoadPack.Translate("UNG non terminer"));
                    return;
                }
                if (UnheuID != "")
                {
                    _IExtracteur.Erreur(LoadPack.Translate("UNH non terminer"));
                    return;
                }

                // CalculCSV turns the remaining segments into rows of field strings; a result with
                // no rows is only a warning.
                Resultats = EDI.CalculCSV(EDILu);
                if (Resultats.Count == 0)
                {
                    _IExtracteur.Warning(LoadPack.Translate("Aucune donnée à importer"));
                    return;
                }

                EDILu = null;

            }
            catch
            {
                // The references are cleared and the same exception is rethrown to the caller.
                EDILu = null;
                Resultats = null;
                EDI = null;
                throw;
            }
            // The first SautLigne rows are skipped and progress is advanced by the same amount, so
            // the step still ends at Resultats.Count; a value at or above the row count imports
            // nothing.
            Int32 start = Convert.ToInt32(_InfoImportation[OptionImportion.SautLigne].Donnee);
            Source.Stats.ChangeToStep(1, Resultats.Count);
            Source.Stats.CurrentNbMade += start;


            for (int i = start; i < Resultats.Count; i++)
            {
                Source.Stats.CurrentNbMade++;

                // Each field is wrapped in double quotes and followed by a semicolon: fields A and
                // 12 give the text "A";"12";
                StringBuilder Builder = new StringBuilder();
                foreach (string Elements in Resultats[i])
                {
                    Builder.Append("\"");
                    Builder.Append(Elements);
                    Builder.Append("\";");
                }
                string Ligne = Builder.ToString();

                // With FusionEntete, a row starting with the Entete option (trimmed,
                // case-insensitive) becomes the stored header and is not imported itself; every
                // other row gets the latest stored header appended after the chosen separator, or
                // only the separator while no header has been seen; an empty Entete or a row
                // shorter than it skips the merge.
                if (_InfoImportation.ContainsKey(OptionImportion.FusionEntete) && _InfoImportation[OptionImportion.FusionEntete].TBool == TBool.True)
                {
                    string Entete = _InfoImportation[OptionImportion.Entete].String.Trim().ToLower();
                    if (Entete.Length > 0 && Ligne.Length >= Entete.Length)
                    {
                        if (Ligne.Substring(0, Entete.Length).ToLower() == Entete)
                        {
                            //Pas de fusion de l'entete
                            _ligneEntete = Ligne;
                            continue;
                        }
                        else
                        {
                            // Aucun appends the header with no separator; a separator value not
                            // listed appends nothing.
                            switch ((TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee)
                            {
                                case TSeparateur.Aucun:
                                    Ligne += _ligneEntete;
                                    break;
                                case TSeparateur.Espace:
                                    Ligne += " " + _ligneEntete;
                                    break;
                                case TSeparateur.PointVirgule:
                                    Ligne += ";" + _ligneEntete;
                                    break;
                                case TSeparateur.Tabulation:
                                    Ligne += "\t" + _ligneEntete;
                                    break;
                                case TSeparateur.Tube:
                                    Ligne += "|" + _ligneEntete;
                                    break;
                                case TSeparateur.Virgule:
                                    Ligne += "," + _ligneEntete;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                // Rows of 10 characters or fewer are dropped: a single field 12345 becomes
                // "12345"; which is 8 characters, and is skipped.
                if (Ligne.Length > 10)
                {
                    // NUL characters are stripped only for field extraction; _TraitmentEntete
                    // receives the row as built.
                    _ExtactionChamps(FiltreZero(Ligne), Extracteur);
                    _TraitmentEntete(Source, Ligne);
                }
            }
            Resultats = null;
        }

        /// <summary>
        /// Holds the last header row seen, carried across loop iterations; Traitement does not
        /// reset it at its start.
        /// </summary>
        private string _ligneEntete = "";

        /// <summary>
        /// Returns the input with every '\0' character removed and the others kept in order; an
        /// empty input gives an empty string.
        /// </summary>
        private string FiltreZero(string donnee)
        {
            string Retour = "";
            foreach (char item in donnee)
            {
                if (item != '\0')
                    Retour += item; ;
            }
            return Retour;
        }
    }
}
