/*
 * Gathers fixed CSTRights arrays for filtering, one set per kind of licence token named in the
 * region titles (Caisse, Central, Console, consultation, gestion, showroom). Allowed_ arrays are
 * whitelists, and the Caisse one is marked Allowed Only. Every Revoke_ array contains NeverAccess
 * plus other rights, with NeverAccess first in all but Revoke_Showroom. All arrays are built once
 * when the type is initialised, and nothing in this class reads them. Allowed_Caisse repeats a few
 * entries, such as Ventes_Read, Ventes_Write, Autorisation_PU and Question_PU, so its length is
 * larger than its count of distinct rights.
 */
using System;
using System.Collections.Generic;

namespace IOLicence
{
    /// <summary>
    /// The class has no access modifier, so it is internal: its public static members are visible
    /// only inside this assembly, and it holds no instance state. Entries are CSTRights values
    /// rather than names, so any membership test against these arrays matches by number. That
    /// relies on each enum member having its own value, which ControlDroit checks when it is
    /// constructed. If two names shared a value, listing one here would also cover the other.
    /// </summary>
    class CSTDroitsJetons
    {

        /// <summary>
        /// Donner la liste des droits pour le filtrage
        /// </summary>
        /// <param name="Licence"></param>
        /// <returns></returns>
        public static CSTRights[] GetFilteredRights(IOLicence Licence)
        {
            // The Licence argument is never dereferenced, so passing null does not throw here. The
            // list starts empty and nothing is added before conversion, so none of the Allowed_ or
            // Revoke_ arrays below contribute to the result.
            List<CSTRights> Final = new List<CSTRights>();

            // ToArray copies the list into a new array on each call. Every caller therefore
            // receives its own zero-length array and can keep or modify it without affecting other
            // callers or the static arrays of this class.
            return Final.ToArray();
        }

        #region Filtrage Jeton Caisse
        /// <summary>
        /// Allowed Only
        /// </summary>
        public static readonly CSTRights[] Allowed_Caisse =             new CSTRights[] {   CSTRights.Connected, CSTRights.NoRightsNeeded, CSTRights.EnvoiSMS, CSTRights.ImportExport_Themes, CSTRights.Ventes_Read,
                                                                                            CSTRights.Ventes_ReadObjectif, CSTRights.Ventes_Write, CSTRights.Admin_ViewRep, CSTRights.Admin_LocalResync, CSTRights.Admin_ParamChange_Machine,
                                                                                            CSTRights.Admin_ParamChange_Site, CSTRights.Admin_SayMsg, CSTRights.Admin_StopService, CSTRights.Admin_TacheCron_Read, CSTRights.AllowEtiquette, 
                                                                                            CSTRights.Bons_Read, CSTRights.Bons_Write, CSTRights.BrouillardCaisse, CSTRights.BrouillardDocComptable, CSTRights.BrouillardVendeur,
                                                                                            CSTRights.Client_Factures, CSTRights.Client_ReadMembres, CSTRights.Client_ReadMemo, CSTRights.Client_WriteMembres, CSTRights.Client_WriteMemo, 
                                                                                            CSTRights.Client_ReadCarte, CSTRights.Client_WriteCarte, CSTRights.Inventaire_read, CSTRights.Inventaire_saisie, CSTRights.LogApplicatif_Read,
                                                                                            CSTRights.Modif_CorrectionVentes, CSTRights.Modif_Date_Vente, CSTRights.Modif_Fond_Caisse, CSTRights.Modif_OrdreCheque, CSTRights.Modif_Ouverture_Tiroir,
                                                                                            CSTRights.Modif_RemiseBanque, CSTRights.Modif_Ventes, CSTRights.SaisieParCodeBarre_ChangementPrix, CSTRights.SaisieParCodeBarre_Inventaire, CSTRights.SaisieParCodeBarre_Reception,
                                                                                            CSTRights.SaisieParCodeBarre_RetourFournisseur, CSTRights.SaisieParCodeBarre_Transfert, CSTRights.SaisieParCodeBarre_MiseAJourChgPrix, CSTRights.SaisieParCodeBarre_MiseAJourInv, CSTRights.SaisieParCodeBarre_MiseAJourRec,
                                                                                            CSTRights.SaisieParCodeBarre_MiseAJourRet, CSTRights.SaisieParCodeBarre_MiseAJourTra, CSTRights.SaisieParCodeBarre_TraTD, CSTRights.SaisieParCodeBarre_TraDT, CSTRights.SaisieParCodeBarre_TraCI,
                                                                                            CSTRights.SaisieParCodeBarre_TraVV, CSTRights.Params_ReadCP, CSTRights.Params_ReadMonnaies, CSTRights.Params_ReadParite, CSTRights.Params_ReadReglement,
                                                                                            CSTRights.Params_ReadFicheStock, CSTRights.Params_ReadFicheStockPhoto, CSTRights.Params_WriteCP, CSTRights.Params_WriteMonnaies, CSTRights.Params_WriteParite,
                                                                                            CSTRights.Params_WriteReglement, CSTRights.Photo_Write, CSTRights.Read_CA_Vente, CSTRights.Ventes_Read, CSTRights.Ventes_Write,
                                                                                            CSTRights.Autorisation_AT, CSTRights.Autorisation_BonPerime, CSTRights.PolarisSync_Use, CSTRights.Admin_ControlIsolation, CSTRights.SIListeCommandesClient,
                                                                                            CSTRights.SIListeColisClient, CSTRights.SIPrepareCommandesClient, CSTRights.SIPreparationColis, CSTRights.EditZ, CSTRights.EditBrouillard,
                                                                                            CSTRights.EditFeuilleJournee, CSTRights.MiseAJourVente, CSTRights.CaRFSV, CSTRights.CaGeneral, CSTRights.CaTrancheHoraire,
                                                                                            CSTRights.PaFicheST, CSTRights.Autorisation_PU, CSTRights.Ventes_CA, CSTRights.Specifique, CSTRights.ForceTPE,
                                                                                            CSTRights.Autorisation_Indice, CSTRights.RemiseBanque_Read, CSTRights.RemiseBanque_Write, CSTRights.Params_ReadListeRemiseBanque, CSTRights.Params_WriteListRemiseBanque,
                                                                                            CSTRights.EditionModeles, CSTRights.Autorisation_RPP, CSTRights.Question_RPP, CSTRights.Autorisation_CPP, CSTRights.Question_CPP,
                                                                                            CSTRights.Params_ReadReservation, CSTRights.Params_WriteReservation, CSTRights.Params_WriteBanque, CSTRights.Params_ReadBanque, CSTRights.Autorisation_CreatFondC,
                                                                                            CSTRights.Question_CreatFondC, CSTRights.Autorisation_Remboursement, CSTRights.Question_Remboursement, CSTRights.Autorisation_CC,
                                                                                            CSTRights.Autorisation_CD, CSTRights.Autorisation_CE, CSTRights.Autorisation_CH, CSTRights.Autorisation_DA, CSTRights.Autorisation_DE,
                                                                                            CSTRights.Autorisation_DS, CSTRights.Autorisation_EA, CSTRights.Autorisation_EB, CSTRights.Autorisation_EC, CSTRights.Autorisation_EE,
                                                                                            CSTRights.Autorisation_EH, CSTRights.Autorisation_EP, CSTRights.Autorisation_ER, CSTRights.Autorisation_ES, CSTRights.Autorisation_FC,
                                                                                            CSTRights.Autorisation_HE, CSTRights.Autorisation_PU, CSTRights.Autorisation_RA, CSTRights.Autorisation_RB, CSTRights.Autorisation_RC,
                                                                                            CSTRights.Autorisation_RD, CSTRights.Autorisation_RE, CSTRights.Autorisation_RG, CSTRights.Autorisation_RH, CSTRights.Autorisation_RP,
                                                                                            CSTRights.Autorisation_RR, CSTRights.Autorisation_S, CSTRights.Autorisation_UE, CSTRights.Autorisation_VteInexistant, CSTRights.Autorisation_vtequarantaine,
                                                                                            CSTRights.Autorisation_VteSansStock, CSTRights.Autorisation_VteRFS, CSTRights.Question_ForceTPE, CSTRights.Question_AT, CSTRights.Question_BonPerime,
                                                                                            CSTRights.Question_CC, CSTRights.Question_CD, CSTRights.Question_CE, CSTRights.Question_CH, CSTRights.Question_CorrectionVentes,
                                                                                            CSTRights.Question_DA, CSTRights.Question_Date_Vente, CSTRights.Question_DE, CSTRights.Question_DS, CSTRights.Question_EA,
                                                                                            CSTRights.Question_EB, CSTRights.Question_EC, CSTRights.Question_EE, CSTRights.Question_EH, CSTRights.Question_EP,
                                                                                            CSTRights.Question_ER, CSTRights.Question_ES, CSTRights.Question_FC, CSTRights.Question_Fond_Caisse, CSTRights.Question_HE,
                                                                                            CSTRights.Question_OrdreCheque, CSTRights.Question_Ouverture_Tiroir, CSTRights.Question_PU, CSTRights.Question_RA, CSTRights.Question_RB,
                                                                                            CSTRights.Question_RC, CSTRights.Question_RD, CSTRights.Question_RE, CSTRights.Question_RemiseBanque, CSTRights.Question_RG,
                                                                                            CSTRights.Question_RH, CSTRights.Question_RP, CSTRights.Question_RR, CSTRights.Question_S, CSTRights.Question_UE,
                                                                                            CSTRights.Question_PU, CSTRights.Question_Ventes, CSTRights.Question_VteSansStock, CSTRights.Question_VteInexistant, CSTRights.Question_vtequarantaine, CSTRights.Question_VteRFS,
                                                                                            CSTRights.PrepaImpression_Impression, CSTRights.NoIMailRestrictions, CSTRights.CreerListeDiffusionPublique, CSTRights.PA_Modification, CSTRights.PV_Modification,
                                                                                            CSTRights.Question_PA_Modification, CSTRights.Question_PV_Modification, CSTRights.Params_ReadCartePaie, CSTRights.Autorisation_ReSansjustificatif, CSTRights.Mouvement_TraOtherEmet,
                                                                                            CSTRights.Question_MajCarteClient, CSTRights.Autorisation_MajCarteClient, CSTRights.Gest_Facturation_Caisse, CSTRights.Client_Fusion, CSTRights.SaisieParCodeBarre_TraCoeff,
                                                                                            CSTRights.Annuaire, CSTRights.Ventes_AutoWrite, CSTRights.Autorisation_MagListVente, CSTRights.Autorisation_NURListVente, CSTRights.Autorisation_Note,
                                                                                            CSTRights.Modif_AnnulationVentes, CSTRights.Question_AnnulationVentes, CSTRights.Params_ReadGestionService, CSTRights.Params_WriteGestionService, CSTRights.Params_EtatGestionService,
                                                                                            CSTRights.AllowEditBonTra, CSTRights.Autorisation_ModificationFondCaisse, CSTRights.Client_ReadHistoriqueCarte, CSTRights.Sans_monnayeur, CSTRights.apprayonnage_zonage,
                                                                                            CSTRights.apprayonnage_minifichestock, CSTRights.apprayonnage_prixdevente, CSTRights.apprayonnage_promotionetsolde, CSTRights.appsortiebar_jaiuncodebarres, CSTRights.appsortiebar_transfert,
                                                                                            CSTRights.appsortiebar_retourfournisseur, CSTRights.appsortiebar_correctiondestock, CSTRights.appentreebar_jaiuncodebarres, CSTRights.appentreebar_reception, CSTRights.appentreebar_commande,
                                                                                            CSTRights.appentreebar_validationdetransfert, CSTRights.appentreebar_correctiondestock, CSTRights.appinvbar_inventaire, CSTRights.appcompagnon_minifichestock, CSTRights.appcaisse_vente,
                                                                                            CSTRights.appcompagnon_tache, CSTRights.SaisieParCodeBarre_magref, CSTRights.appsortiebar_admin, CSTRights.appentreebar_admin, CSTRights.Solde_Etiquette,
                                                                                            CSTRights.Modif_CorrectionVentesNonCloture, CSTRights.appinvbar_admin
                                                                                        };

        /// <summary>
        /// Sits in the Caisse region next to Allowed_Caisse and shares no entry with it. That
        /// whitelist grants Inventaire_read and Inventaire_saisie but not Inventaire_write, and
        /// Admin_ParamChange_Machine and Admin_ParamChange_Site but not Admin_ParamChange_Bdd. None
        /// of the other five entries here appear there either. The Console and Gestion lists are
        /// variations of this one: Revoke_Console is exactly these seven entries minus
        /// Inventaire_write and Admin_RestoreBDD. Revoke_Gestion also omits Inventaire_write but
        /// adds Admin_ConfigRep, Admin_Resync and Admin_Fantome.
        /// </summary>
        public static readonly CSTRights[] Revoke_Negoce =             new CSTRights[] {    CSTRights.NeverAccess, CSTRights.Inventaire_write, CSTRights.Admin_ParamChange_Bdd, CSTRights.Admin_RegenerateToken, CSTRights.Admin_RestoreBDD,
                                                                                            CSTRights.PLanAchat_Create, CSTRights.Admin_TFS
                                                                                       };
        #endregion

            #region Filtrage Jeton Central
        /// <summary>
        /// Holds only NeverAccess, the one right that every Revoke_ array in this class contains,
        /// so for a Central token this table names nothing else. As with every array here, readonly
        /// fixes only the field reference, not the contents. A statement such as Revoke_Central[0]
        /// = CSTRights.Connected would compile and would change the single shared array that every
        /// reader sees for the rest of the process.
        /// </summary>
        public static readonly CSTRights[] Revoke_Central = new CSTRights[] { CSTRights.NeverAccess };
        #endregion

        #region Filtrage Jeton Console
        // Allowed + Partial Allowed
        public static readonly CSTRights[] Revoke_Console = new CSTRights[] { CSTRights.NeverAccess, 
                                                                               // Interdit pour les showroom
                                                                               CSTRights.Admin_ParamChange_Bdd, CSTRights.Admin_RegenerateToken,                                                                               
                                                                               // Interdit pour les consoles
                                                                               CSTRights.PLanAchat_Create, CSTRights.Admin_TFS
                                                                                };
        #endregion

        #region Filtrage Jeton de consultation
        /// <summary>
        /// Whitelist for the consultation token, built mostly from readers: the Params_Read
        /// entries, Client_ReadMembres and Client_ReadMemo, LogApplicatif_Read, Mailing_read,
        /// Utilitaire_Read and the ManagedReport rights. No entry name ends in Write, whereas
        /// Allowed_Caisse grants Params_WriteCP, Params_WriteReglement and other writers. It still
        /// keeps rights that are not reads by name, such as EnvoiSMS, Admin_LocalResync,
        /// ImportExport_Themes and CreerListeDiffusionPublique. It also shares NoRightsNeeded and
        /// Connected with Allowed_Caisse. The comma after CaTrancheHoraire is a trailing comma that
        /// C# array initialisers accept, and it adds no element.
        /// </summary>
        public static readonly CSTRights[] Allowed_Consultation = new CSTRights[] {
                                                                                    CSTRights.NoRightsNeeded, CSTRights.Connected, CSTRights.EnvoiSMS, CSTRights.Admin_ViewRep, CSTRights.ImportExport_Themes, CSTRights.Admin_LocalResync,
                                                                                    CSTRights.Params_ReadCategorie, CSTRights.Params_ReadCollection, CSTRights.Params_ReadContactFournisseur, CSTRights.Params_ReadContactMarque, CSTRights.Params_ReadCP,
                                                                                    CSTRights.Params_ReadEtiquette, CSTRights.Params_ReadFournisseur, CSTRights.Params_ReadGT, CSTRights.Params_ReadMagasin, CSTRights.Params_ReadMarque,
                                                                                    CSTRights.Params_ReadMonnaies, CSTRights.Params_ReadNiveau, CSTRights.Params_ReadParite, CSTRights.Params_ReadPays, CSTRights.Params_ReadRFS,
                                                                                    CSTRights.Params_ReadSaison, CSTRights.Params_ReadSociete, CSTRights.Params_ReadTaxe, CSTRights.Params_ReadTheme, CSTRights.Params_ReadVendeur,
                                                                                    CSTRights.Admin_TacheCron_Read, CSTRights.BrouillardCaisse, CSTRights.BrouillardDocComptable, CSTRights.BrouillardVendeur, CSTRights.Client_Factures,
                                                                                    CSTRights.Client_ReadMembres, CSTRights.Client_ReadMemo, CSTRights.LogApplicatif_Read, CSTRights.Mailing_read, CSTRights.ManagedReport_GestionEdition,
                                                                                    CSTRights.ManagedReport_Graphique, CSTRights.ManagedReport_RequeteSQL, CSTRights.Read_CA_Vente, CSTRights.Utilitaire_Read, CSTRights.PrepaImpression_Impression,
                                                                                    CSTRights.NoIMailRestrictions, CSTRights.CreerListeDiffusionPublique, CSTRights.Params_ReadFicheStock, CSTRights.Params_ReadFicheStockPhoto, CSTRights.Autorisation_MagListVente,
                                                                                    CSTRights.Autorisation_NURListVente, CSTRights.AllowEtiquette, CSTRights.CaTrancheHoraire,
                                                                                 };
        #endregion

        #region Filtrage Jeton de gestion
        /// <summary>
        /// Revoke list for the gestion token, made only of NeverAccess, Admin_ entries and
        /// PLanAchat_Create. Unlike Revoke_Showroom, it names no Ventes_, Question_ or
        /// Autorisation_ right. Admin_Resync appears here, while both whitelists grant
        /// Admin_LocalResync, which is a distinct enum member, so the two do not stand in for each
        /// other in these tables. Both this list and Revoke_Showroom include Admin_Fantome and
        /// Admin_ConfigRep, which the Negoce and Console lists leave out.
        /// </summary>
        public static readonly CSTRights[] Revoke_Gestion = new CSTRights[] { CSTRights.NeverAccess, CSTRights.Admin_ConfigRep, CSTRights.Admin_ParamChange_Bdd, CSTRights.Admin_RegenerateToken, CSTRights.Admin_Resync, CSTRights.Admin_RestoreBDD, CSTRights.Admin_Fantome,
                                                                                CSTRights.PLanAchat_Create,  CSTRights.Admin_TFS
                                                                                 };
        #endregion

        #region Filtrage Jeton de showroom
        /// <summary>
        /// The largest revoke list, and the only one where NeverAccess is present but not the first
        /// entry. It covers sales rights (Ventes_Read, Ventes_Write, Read_CA_Vente, Ventes_CA), the
        /// Mouvement_ and Modif_ entries, AllowEditBonLiv and AllowEditBonTra, and most Question_
        /// and Autorisation_ pairs, many of which Allowed_Caisse grants. It names PLanAchat_read
        /// and PLanAchat_write but neither PLanAchat_Create nor Admin_TFS, both of which every
        /// other revoke list with more than one entry contains. Its opening Designer_ClavierTactil
        /// appears in no other array of this class. The trailing comma after Autorisation_Indice
        /// adds no element.
        /// </summary>
        public static readonly CSTRights[] Revoke_Showroom = new CSTRights[] { CSTRights.Designer_ClavierTactil, CSTRights.Admin_ConfigRep, CSTRights.Admin_ParamChange_Bdd, CSTRights.Admin_RegenerateToken, CSTRights.Admin_Resync, CSTRights.Admin_RestoreBDD, CSTRights.AllowEditBonLiv, CSTRights.AllowEditBonTra,
                                                                               CSTRights.NeverAccess, CSTRights.Inventaire_write, CSTRights.Ventes_Read, CSTRights.Ventes_Write, CSTRights.Mouvement_Modif_Rec, CSTRights.Mouvement_Modif_Tra,
                                                                               CSTRights.Mouvement_Reception, CSTRights.Mouvement_Tra, CSTRights.Modif_CorrectionVentes, CSTRights.Modif_Date_Vente, CSTRights.Modif_Fond_Caisse,
                                                                               CSTRights.Modif_Ouverture_Tiroir, CSTRights.Modif_RemiseBanque, CSTRights.Modif_Ventes, CSTRights.Question_AT, CSTRights.Question_BonPerime,
                                                                               CSTRights.Question_CC, CSTRights.Question_CD, CSTRights.Question_CE, CSTRights.Question_CH, CSTRights.Question_CorrectionVentes,
                                                                               CSTRights.Question_DA, CSTRights.Question_Date_Vente, CSTRights.Question_DE, CSTRights.Question_DS, CSTRights.Question_EA,
                                                                               CSTRights.Question_EB, CSTRights.Question_EC, CSTRights.Question_EE, CSTRights.Question_EH, CSTRights.Question_EP,
                                                                               CSTRights.Question_ER, CSTRights.Question_ES, CSTRights.Question_FC, CSTRights.Question_Fond_Caisse, CSTRights.Question_HE,
                                                                               CSTRights.Question_Ouverture_Tiroir, CSTRights.Question_PU, CSTRights.Question_RA, CSTRights.Question_RB, CSTRights.Question_RC,
                                                                               CSTRights.Question_RD, CSTRights.Question_RE, CSTRights.Question_RemiseBanque, CSTRights.Question_RG, CSTRights.Question_RH,
                                                                               CSTRights.Question_RP, CSTRights.Question_RR, CSTRights.Question_S, CSTRights.Question_UE, CSTRights.Question_Ventes,
                                                                               CSTRights.Read_CA_Vente, CSTRights.Autorisation_AT, CSTRights.Autorisation_BonPerime, CSTRights.Autorisation_CC, CSTRights.Autorisation_CD,
                                                                               CSTRights.Autorisation_CE, CSTRights.Autorisation_CH, CSTRights.Autorisation_DA, CSTRights.Autorisation_DE, CSTRights.Autorisation_DS,
                                                                               CSTRights.Autorisation_EA, CSTRights.Autorisation_EB, CSTRights.Autorisation_EC, CSTRights.Autorisation_EE, CSTRights.Autorisation_EH,
                                                                               CSTRights.Autorisation_EP, CSTRights.Autorisation_ER, CSTRights.Autorisation_ES, CSTRights.Autorisation_FC, CSTRights.Autorisation_HE,
                                                                               CSTRights.Autorisation_PU, CSTRights.Autorisation_RA, CSTRights.Autorisation_RB, CSTRights.Autorisation_RC, CSTRights.Autorisation_RD,
                                                                               CSTRights.Autorisation_RE, CSTRights.Autorisation_RG, CSTRights.Autorisation_RH, CSTRights.Autorisation_RP, CSTRights.Autorisation_RR,
                                                                               CSTRights.Autorisation_S, CSTRights.Autorisation_UE, CSTRights.Admin_Fantome, CSTRights.PLanAchat_read, CSTRights.PLanAchat_write, CSTRights.Ventes_CA, CSTRights.Autorisation_Indice,
                                                                                };
        #endregion
    }
}
