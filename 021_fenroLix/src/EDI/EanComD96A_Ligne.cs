/*
 * Reads an EANCOM D96A interchange file, checks its envelope, and turns the remaining segment
 * blocks into text rows for the import pipeline. Traitement chooses a message code from the import
 * type, the file name and the options. NextGenEDI then parses the file into an ordered list of
 * blocks, and a single pass over that list checks the UNB/UNZ references, the UNG/UNE and UNH/UNT
 * pairing, the version and the segment counts. Each failed check reports through _IExtracteur and
 * returns at once. CalculCSV converts the surviving blocks into rows, which are rebuilt as quoted
 * strings, optionally merged with a header row, stripped of NUL characters and handed to
 * _ExtactionChamps and the header delegate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using LoadResources;
using fenroLix.NextGenEDI;
using fenroLix.NextGenEDI.Structure;
using RepGestionBase;


namespace fenroLix.EDI
{
    /// <summary>
    /// Derives from LecteurFile: the constructor only forwards its arguments to the base, and all
    /// the file-specific work is in the Traitement override.
    /// </summary>
    public class EanComD96A_Ligne : LecteurFile
    {
        /// <summary>
        /// Holds the last row recognised as a header while header merging is on, and is appended to
        /// later rows. It lives on the instance, so it is "" until a header row has been seen; rows
        /// before that get only the separator appended.
        /// </summary>
        string _ligneEntete="";
        /// <summary>créer une nouvelle instance de l'objet</summary>
        /// <param name="InfoImportation">heap info</param>
        /// <param name="TraitmentEntete">Delegate ligne intégre</param>
        /// <param name="IExtracteur">interface extracteur</param>
        /// <param name="TypeImport">Type d'importatation</param>
        public EanComD96A_Ligne(fenroLix.Common.InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, fenroLix.Utilitaire.IExtracteur IExtracteur, fenroLix.Common.TImp TypeImport)
            : base(InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {
        }
        /// <summary>Constructition des ligne d'importation</summary>
        /// <param name="ContexteMetier">Contexte metier</param>
        /// <param name="Extracteur">Extracteur</param>
        /// <param name="StreamReader">Reader</param>
        protected override void Traitement(ContexteMetier ContexteMetier, fenroLix.Utilitaire.Extracteur Extracteur, System.IO.StreamReader StreamReader)
        {
            string[] lsToken;
            string Code;
            bool bInit;
            string vUNH, vUNG;
            int cptSeg, cptUNG;
            int vLigne;

            // Step 0 covers parsing and integrity checks; step 1, selected further down with the
            // row total, covers the row import loop.
            ContexteMetier.ProgressTraitment.Stats.ClearSteps();
            ContexteMetier.ProgressTraitment.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Lecture des données"), LoadPack.Translate("Construction de l'arbre EDI"), true));
            ContexteMetier.ProgressTraitment.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Traitement"), LoadPack.Translate("Importation des EDI"), true));
            ContexteMetier.ProgressTraitment.Stats.Invalidate();

            // TagEdi may return several message codes separated by commas; an empty result means
            // the import type has no EDI mapping.
            Code = Common.TagEdi.Return(_TypeImport);
            if (Code == "") { _IExtracteur.Erreur(LoadPack.Translate("Edi non supporté")); return; }
            lsToken = Code.ToUpper().Split(',');
            Code = lsToken[0];
            bool bFile = false;
            // Example: codes "ORDERS,DESADV" and file "desadv_01.edi" give DESADV, because the
            // upper-cased file name contains that token; with no token in the name, the first
            // token stays the default.
            foreach (string s in lsToken)
            {
                if (_NameFile.ToUpper().IndexOf(s) >= 0)
                {
                    Code = s;
                    bFile = true;
                    break;
                }
            }
            // DefautEDI replaces the first-token default, but never a code matched from the file
            // name.
            if (_InfoImportation[Common.OptionImportion.DefautEDI].String.Trim() !="" && !bFile)
            {
                Code = _InfoImportation[Common.OptionImportion.DefautEDI].String.Trim().ToUpper();
            }

            NextGenEDI.NextGenEDI edi = null;
            List<string[]> Lignes = null;
            List<BloqueSegment> lstBCs = null;
            try
            {
                edi = new fenroLix.NextGenEDI.NextGenEDI(Code, _InfoImportation[Common.OptionImportion.IgnoreCRLF].TBool == Common.TBool.True);
                try
                {
                    // Any exception while loading the XML parameters, including the cast of a
                    // non-string option value, is reported as undefined parameters and ends the
                    // import.
                    edi.LoadParamXml((String)_InfoImportation[Common.OptionImportion.ParametreXMLEdi].Donnee);
                }
                catch
                {
                    _IExtracteur.Erreur(LoadPack.Translate("Paramétre Edi non définie"));
                    return;
                }

                edi.SetEncoding(_Encoding());
                // Analyse returns the blocks in file order. The checks below depend on that order
                // and expect the last block to be the UNZ.
                lstBCs = edi.Analyse(ContexteMetier, _NameFile, true, true, false);
                // EAN1 is compared with the UNB sender and EAN2 with the UNB recipient; an empty
                // EAN2 turns off the recipient value check.
                String EAN1 = (string)_InfoImportation[Common.OptionImportion.ID_Fourniseur].Donnee;

                String EAN2 = (string)_InfoImportation[Common.OptionImportion.ID_Client].Donnee;
                //,UNB,UNE,UNG,UNZ,UNT,UNH,
                if (lstBCs.Count == 0) { _IExtracteur.Erreur(LoadPack.Translate("Edi erreur format. le ficher est vide")); return; }
                // State of the integrity pass: bInit becomes true once UNB is validated; vUNG and
                // vUNH hold the reference of the open group or message, with "" meaning none is
                // open. cptSeg counts the current message for UNT; cptUNG counts segments since
                // the last UNE for the UNE check.
                bInit = false;

                vUNH = "";
                vUNG = "";
                cptSeg = 0;
                cptUNG = 0;
                List<BloqueSegment> lstErreur = new List<BloqueSegment>();
                bool bErreur = false;
                //Check integrité
                for (int iSeg = 0; iSeg < lstBCs.Count; iSeg++)
                {
                    switch (lstBCs[iSeg].Code)
                    {
                        // The UNA service string advice is not checked and may come before UNB.
                        case "UNA":
                            break;
                        case "UNB":
                            // Only one UNB is accepted per file.
                            if (bInit) { _IExtracteur.Erreur(LoadPack.Translate("UNB est déjà définit")); return; }
                            Segment seg = (Segment)lstBCs[iSeg];
                            string sEls = "S002-0004-1";
                            //Information sur l' emetteur EAN
                            bool bIntegrite = false;
                            // A missing sender element and a sender different from EAN1 are both
                            // errors; unlike the recipient, there is no exemption for an empty
                            // EAN1.
                            if (seg.DicSElements.ContainsKey(sEls))
                                bIntegrite = (seg.DicSElements[sEls].Valeur != EAN1);
                            else bIntegrite = true;
                            if (bIntegrite) { _IExtracteur.Erreur(LoadPack.Translate("Ean émetteur ne correspond pas")); return; }
                            // A missing recipient element is always an error; a different value is
                            // an error only when EAN2 is non-empty.
                            sEls = "S003-0010-1";
                            //Information sur le récepteur
                            if (seg.DicSElements.ContainsKey(sEls))
                                bIntegrite = (seg.DicSElements[sEls].Valeur != EAN2 && EAN2 != "");
                            else bIntegrite = true;
                            if (bIntegrite) { _IExtracteur.Erreur(LoadPack.Translate("Ean récepteur ne correspond pas")); return; }
                            // The interchange reference is required and must equal the one in the
                            // last block. That block must be a UNZ, so the trailer is checked
                            // here, when UNB is read, not when the UNZ is reached.
                            sEls = "0020-1";
                            string vRefIndentique = "";
                            //Recherche de la référence de l'inter échage
                            if (seg.DicSElements.ContainsKey(sEls))
                                vRefIndentique = seg.DicSElements[sEls].Valeur;
                            else { _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro d'interéchange sur UNB")); return; }
                            if (lstBCs[lstBCs.Count - 1].Code == "UNZ")
                            {
                                Segment segZ = (Segment)lstBCs[lstBCs.Count - 1];
                                sEls = "0020-1";
                                //Recherche de la référence de l'interéchange pour le UNZ
                                if (segZ.DicSElements.ContainsKey(sEls))
                                {
                                    if (vRefIndentique != segZ.DicSElements[sEls].Valeur) { _IExtracteur.Erreur(LoadPack.StringFormat("Le numéro interéchange ne correspond pas UNZ {0} a lieu de {1}", vRefIndentique, segZ.DicSElements[sEls].Valeur)); return; }
                                }
                                else { _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro d'interéchange sur UNZ")); return; }
                            }
                            else { _IExtracteur.Erreur(LoadPack.Translate("Edi erreur sur UNZ")); return; }
                            // Set only after every header check has passed; each failure above has
                            // already returned.
                            bInit = true;
                            break;
                        default:
                            // Any block other than UNA before a validated UNB ends the import.
                            if (!bInit) { _IExtracteur.Erreur(LoadPack.Translate("Edi erreur sur UNB")); return; }
                            String sValRef = "";
                            Segment segG = (Segment)lstBCs[iSeg];
                            switch(lstBCs[iSeg].Code)
                            {
                                // The UNZ was already checked with UNB; continue skips it without
                                // counting it.
                                case "UNZ":
                                    continue;
                                case "UNG":
                                    // A group can open only when no group and no message is open.
                                    if (vUNG != "" || vUNH != "") { _IExtracteur.Erreur(LoadPack.Translate("UNG non terminer")); return; }
                                    sValRef = "0038-1";
                                    //Recherche identification de group fonctionnel
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                        vUNG = segG.DicSElements[sValRef].Valeur;
                                    else { _IExtracteur.Erreur(LoadPack.Translate("Identification de groupe fonctionnel inconnue")); return; }
                                    // The UNG counts itself in cptUNG, which the previous UNE
                                    // reset to zero.
                                    cptUNG++;
                                    break;
                                case "UNH":
                                    // The flag is reset for each message. When the message type
                                    // does not match Code, its UNH, UNT and every segment between
                                    // are queued for removal, and the message is skipped rather
                                    // than reported.
                                    bErreur = false;
                                    // Messages cannot nest: a second UNH before the matching UNT
                                    // is an error.
                                    if (vUNH != "") { _IExtracteur.Erreur(LoadPack.Translate("UNH non terminer")); return; }
                                    sValRef = "0062-1";
                                    //Recherche référence du message
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                        vUNH = segG.DicSElements[sValRef].Valeur;
                                    else { _IExtracteur.Erreur(LoadPack.Translate("En-tête de message inconnue")); return; }
                                    sValRef = "S009-0054-1";
                                    //Recherche Version du format d'échange ean
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        // The version is compared case-insensitively and must be
                                        // 96A.
                                        if (segG.DicSElements[sValRef].Valeur.ToUpper() != "96A") { _IExtracteur.Erreur(LoadPack.StringFormat("Version {0} Incompatible", segG.DicSElements[sValRef].Valeur.ToUpper())); return; }
                                    }
                                    else { _IExtracteur.Erreur(LoadPack.Translate("En-tête de message S009-0054 incomplète")); return; }
                                    sValRef = "S009-0065-1";
                                    //Recherche Code message EAN
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        // The message type, upper-cased, is compared with the code
                                        // chosen at the start of Traitement.
                                        if (segG.DicSElements[sValRef].Valeur.ToUpper() != Code)
                                        {
                                            bErreur = true;
                                            lstErreur.Add(lstBCs[iSeg]); 
                                        }
                                    }
                                    else { _IExtracteur.Erreur(LoadPack.Translate("En-tête de message S009-0065 incomplète")); return; }
                                    // UNH counts itself in both the message count and the group
                                    // count.
                                    cptUNG++;
                                    cptSeg++;
                                    break;
                                case "UNT":
                                    // A UNT needs an open message carrying the same reference in
                                    // its own 0062 element.
                                    if (vUNH == "") { _IExtracteur.Erreur(LoadPack.Translate("UNH inconnu")); return; }
                                    sValRef = "0062-1";
                                    //Recherche referenfe du message
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        if (vUNH != segG.DicSElements[sValRef].Valeur) { _IExtracteur.Erreur(LoadPack.StringFormat("Fin de message différent UNT {0} au lieu de {1}", vUNH, segG.DicSElements[sValRef].Valeur)); return; }
                                    }
                                    else { _IExtracteur.Erreur(LoadPack.Translate("Fin de message UNT")); return; }
                                    // The UNT counts itself, so the expected number covers UNH
                                    // through UNT. Example: UNH, a BGM whose CptSegment gives 1,
                                    // one DTM and the UNT give 1+1+1+1 = 4, and the 0074 element
                                    // must read 4.
                                    cptSeg++;
                                    int vIval = 0;
                                    sValRef = "0074-1";
                                    //Recherche nombre de segment
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        // A missing, non-numeric or overflowing count leaves vIval
                                        // at 0. cptSeg is at least 1 here, so the check below then
                                        // always fails.
                                        try
                                        {
                                            vIval = Convert.ToInt32(segG.DicSElements[sValRef].Valeur);
                                        }
                                        catch { }
                                    }
                                    // The message also shows edi.CptSegment, the parser's total,
                                    // to help locate the fault.
                                    if (vIval != cptSeg) { _IExtracteur.Erreur(LoadPack.StringFormat("Le nombre des segments est insuffisant UNH {0} au lieu de {1} , Total {2}", vIval, cptSeg, edi.CptSegment)); return; }
                                    if (bErreur)
                                    {
                                        // The UNT of a message with the wrong type is queued as
                                        // well, so the whole message goes.
                                        lstErreur.Add(lstBCs[iSeg]);
                                    }
                                    // Closing the message resets only its own counter; cptUNG
                                    // keeps running, so the group total includes every segment of
                                    // this message.
                                    vUNH = "";
                                    cptSeg = 0;
                                    cptUNG++;
                                    break;
                                case "UNE":
                                    // A UNE needs an open group and no open message.
                                    if (vUNG == "" || vUNH != "") { _IExtracteur.Erreur(LoadPack.Translate("UNG inconnu")); return; }
                                    sValRef = "0020-1";
                                    //Recherche identification de group fonctionnel
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        if (vUNG != segG.DicSElements[sValRef].Valeur) { _IExtracteur.Erreur(LoadPack.StringFormat("Identification de groupe fonctionnel différent UNG {0} au lieu de {1}", vUNG, segG.DicSElements[sValRef].Valeur)); return; }
                                    }
                                    else { _IExtracteur.Erreur(LoadPack.Translate("Aucune numéro identification de groupe fonctionnel UNG")); return; }
                                    // The UNE counts itself before the comparison.
                                    cptUNG++;
                                    int viVal = 0;
                                    sValRef = "0036-1";
                                    //Recherche Nombre de message envoyer
                                    if (segG.DicSElements.ContainsKey(sValRef))
                                    {
                                        try
                                        {
                                            viVal = Convert.ToInt32(segG.DicSElements[sValRef].Valeur);
                                        }
                                        catch { }
                                    }
                                    // The 0036 value must equal cptUNG, which counts UNG, every
                                    // counted message segment and UNE. Example: UNG, UNH, BGM
                                    // giving 1, UNT, UNE gives 5. As with UNT, a missing or
                                    // unreadable value becomes 0 and fails.
                                    if (viVal != cptUNG) { _IExtracteur.Erreur(LoadPack.StringFormat("Le nombre des segments est unsuffisant UNG {0} au lieu de {1}", viVal, cptUNG)); return; }
                                    vUNG = "";
                                    cptUNG = 0;
                                    break;
                                case "BGM":
                                if (vUNH == "") { _IExtracteur.Erreur(LoadPack.Translate("UNH inconnu")); return; }
                                // BGM adds the number its CptSegment returns, not 1, to both
                                // counters.
                                int valSeg = segG.CptSegment();
                                cptUNG += valSeg;
                                cptSeg += valSeg;
                                // For a message with the wrong type the BGM is queued too;
                                // otherwise nothing more is done.
                                if (!bErreur) break;
                                lstErreur.Add(lstBCs[iSeg]);
                                break;
                                default:
                                    // Every other segment counts 1. It is queued only inside a
                                    // flagged message: after a flagged UNT, bErreur stays true,
                                    // but vUNH is "", so segments outside messages are kept.
                                    cptUNG++;
                                    cptSeg++;
                                    if (bErreur && vUNH != "") lstErreur.Add(lstBCs[iSeg]);
                                    break;
                            }
                            break;
                    }
                }

                //Supprime les erreurs
                foreach (BloqueSegment bc in lstErreur)
                {
                    // Removal waits until after the walk so the indexes used in the loop stay
                    // valid; each Remove drops the first matching entry.
                    lstBCs.Remove(bc);
                }




                // Catches a group or message still open at the end of the list. The final UNZ
                // itself was already checked with UNB.
                if (vUNG != "") { _IExtracteur.Erreur(LoadPack.Translate("UNG non terminer")); return; }
                if (vUNH != "") { _IExtracteur.Erreur(LoadPack.Translate("UNH non terminer")); return; }

                // CalculCSV turns the remaining blocks into rows of field strings; no rows is only
                // a warning.
                Lignes = edi.CalculCSV(lstBCs);
                if (Lignes.Count == 0) { _IExtracteur.Warning(LoadPack.Translate("Aucune donnée à importer")); return; }
                lstBCs = null;

            }
            catch
            {
                // Clears the locals and rethrows the exception unchanged. The error returns inside
                // the try leave the method without passing here.
                lstBCs = null;
                Lignes = null;
                edi = null;
                throw;
            }
            // SautLigne gives the number of leading rows to skip; if it is at least Lignes.Count,
            // the loop below does not run.
            vLigne = Convert.ToInt32(_InfoImportation[Common.OptionImportion.SautLigne].Donnee);

            // Step 1 gets the row total, and the skipped rows are counted as done in advance.
            // Example: 10 rows with 2 skipped start at 2, and the loop adds 8 more.
            ContexteMetier.ProgressTraitment.Stats.ChangeToStep(1, Lignes.Count);
            ContexteMetier.ProgressTraitment.Stats.CurrentNbMade += vLigne;

            //Extraction des lignes pour importation
            for (Int32 vv = vLigne; vv < Lignes.Count; vv++)
            {
                ContexteMetier.IncProgress(1);
                // Each field is wrapped in double quotes and followed by ';'. Example: {"A","12"}
                // becomes "A";"12"; with a trailing separator.
                StringBuilder uneligne = new StringBuilder();
                String vString;
                foreach (string zString in Lignes[vv])
                {
                    uneligne.Append("\"");
                    uneligne.Append(zString);
                    uneligne.Append("\";");
                }
                vString = uneligne.ToString();

                // Header merging applies only when the FusionEntete option is present and true.
                if (_InfoImportation.ContainsKey(Common.OptionImportion.FusionEntete) && _InfoImportation[Common.OptionImportion.FusionEntete].TBool == Common.TBool.True)
                {
                    // The header text is trimmed and lower-cased and compared with the start of
                    // the rebuilt row. That row begins with a double quote, so the Entete value
                    // must start with one to match.
                    String entete = _InfoImportation[Common.OptionImportion.Entete].String.Trim().ToLower();
                    if (entete.Length > 0 && vString.Length >= entete.Length)
                    {
                        // A matching row is stored as the current header and is not imported
                        // itself.
                        if (vString.Substring(0, entete.Length).ToLower() == entete)
                        {
                            _ligneEntete = vString;
                            continue;
                        }
                        // Every other row gets the stored header appended after the chosen
                        // separator. Aucun joins them directly, and an unlisted separator leaves
                        // the row unchanged.
                        switch ((Common.TSeparateur)_InfoImportation[Common.OptionImportion.Separateur].Donnee)
                        {
                            case Common.TSeparateur.Aucun:
                                vString += _ligneEntete;
                                break;
                            case Common.TSeparateur.Espace:
                                vString = vString + " " + _ligneEntete;
                                break;
                            case Common.TSeparateur.PointVirgule:
                                vString = vString + ";" + _ligneEntete;
                                break;
                            case Common.TSeparateur.Virgule:
                                vString = vString + "," + _ligneEntete;
                                break;
                            case Common.TSeparateur.Tabulation:
                                vString = vString + "\t" + _ligneEntete;
                                break;
                            case Common.TSeparateur.Tube:
                                vString = vString + "|" + _ligneEntete;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Rows of 10 characters or fewer are dropped. Example: a single field "AB" gives
                // "AB"; plus its quotes, 5 characters, so it is not imported.
                if (vString.Length > 10)
                {
                    // Extraction receives the row with NUL characters removed; the delegate then
                    // gets the unfiltered row.
                    _ExtactionChamps(FiltreZero(vString), Extracteur);
                    _TraitmentEntete(ContexteMetier, vString);
                }
            }
            Lignes = null;
        }

        /// <summary>
        /// Copies the string character by character and leaves out every '\0'; an empty input gives
        /// "".
        /// </summary>
        string FiltreZero(string donnee)
        {
            string sresultat = "";
            string ssource = donnee;
            for (int ii = 0; ii < ssource.Length; ii++)
            {
                if (ssource[ii] != '\0')
                    sresultat += ssource[ii];
            }
            return sresultat;
        }
    }
}
