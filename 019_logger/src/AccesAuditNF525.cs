using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace logger
{
    public class AccesAuditNF525
    {   private readonly ULog _JournalDeReference;

        internal AccesAuditNF525(ULog journalDeReference)
        {
            this._JournalDeReference = journalDeReference;
        }

        /// <summary>
        /// Déclenche l'extraction de la piste d'audit du logiciel.
        /// </summary>
        /// <remarks>La piste d'audit NF525 est automatiquement saisie au fur et à mesure que vous utilisez le logiciel. Elle permet de
        /// contrôler et certifier son utilisation.</remarks>
        /// <param name="compresse" >Indique si le flux de sortie doit être compressé ou non.</param>
        /// <param name="NUR">Numéro d'unité de travail sur laquelle on souhaite obtenir la piste d'audit.</param>
        /// <param name="date_debut" >Date de début de période à contrôler (incluse).</param>
        /// <param name="date_fin" >Date de fin de période à contrôler (incluse).</param>
        public void Extraction(AuditNF525ExtractEventHandler onExtract, bool compresse, int NUR = -1, DateTime? date_debut = null, DateTime? date_fin = null)
        {
            // When compression is requested, the trail is gzipped into memory and onExtract reads
            // the compressed copy.
            _JournalDeReference.LogSystem._AuditNF525Manager.Extraction(stream =>
                {
                    if (compresse)
                    {
                        using (MemoryStream compresse_flux = new MemoryStream())
                        {
                            using (GZipStream compression = new GZipStream(compresse_flux, CompressionMode.Compress, true))
                                stream.CopyTo(compression);
                            compresse_flux.Position = 0;
                            onExtract(compresse_flux);
                        }
                    }
                    else
                    {
                        onExtract(stream);
                    }

                }, NUR, date_debut, date_fin);
        }

        /// <summary>
        /// Obtient le nom de l'utilisateur connecté sur l'unité de travail pendant l'enregistrement de l'événement.
        /// </summary>
        public string ObtientUtilisateurEnCours()
        {
            return this._JournalDeReference.User;
        }

        /// <summary>
        /// Obtient le numéro d'unité de travail sur lequel est connecté le logiciel pendant l'enregistrement d'un événement.
        /// </summary>
        public string ObtientTerminalEnCours()
        {
            return _JournalDeReference.NUR.ToString();
        }

        /// <summary>
        /// Returns the translated DescriptionAttribute text, or the member name when there is no
        /// attribute. Any failure also falls back to ToString(), for example an undefined enum
        /// value, where GetName returns null and GetField throws.
        /// </summary>
        internal static string GetEnumDescription(Object value)
        {
            try
            {
                Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] customAttributes = type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (customAttributes.Length != 0)
                    return LoadResources.LoadPack.Translate(((DescriptionAttribute)customAttributes[0]).Description);
                return value.ToString();
            }
            catch
            {
                return value.ToString();
            }
            
        }

        /// <summary>
        /// Enregistre un événement simple (que un seul type, et pas de donnée additionnelle associée).
        /// </summary>
        /// <param name="operationSimple">Opération lire de réalisée.</param>
        /// <param name="donnees">Donnée(s) propre à l'opération à associer à l'enregistrement. Chaque donnée sera séparée par le caractère '+'.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        private void _AuditSimple(OperationAuditNF525 operationSimple, string notes, params string[] donnees)
        {
            
            // A null array leaves info null. Calling with no data gives an empty array, so info
            // becomes "".
            string info = null;
            if (donnees != null)
            {
                int i = 0;
                StringBuilder sb = new StringBuilder();
                // Data items are joined with '+', so ("12", "abc") gives "12+abc".
                foreach (var data in donnees)
                {
                    if (i > 0)
                        sb.Append("+");
                    sb.Append(data);
                    i++;
                }

                info = sb.ToString();
            }

            // The signed trail is written before the plain log. If EnregistrementPiste throws, no
            // plain-log line is written.
            _JournalDeReference.LogSystem._AuditNF525Manager.EnregistrementPiste(operationSimple, null, ObtientUtilisateurEnCours(), ObtientTerminalEnCours(), info, notes);
            StringBuilder sbinfo = new StringBuilder();
            sbinfo.Append("NF525 (opération n°");
            sbinfo.Append((int) operationSimple);
            sbinfo.Append(") : ");
            sbinfo.Append(GetEnumDescription(operationSimple));
            sbinfo.Append(". ");
            sbinfo.Append(info);
            sbinfo.Append(" ");
            sbinfo.Append(notes);
            // Plain-log form is "NF525 (opération n°<code>) : <description>. <info> <notes>".
            _JournalDeReference.Audit(sbinfo.ToString());
        }

        public void AuditFonctionEditeur(FonctionEditeurAuditNF525 fonction, string notes = null)
        {
           // The informations field holds "<function number> : <description>", for example "3 :
           // <translated name>". This is the same shape as the plain-log text built below.
           _JournalDeReference.LogSystem._AuditNF525Manager.EnregistrementPiste(OperationAuditNF525._999_FonctionEditeur, null, ObtientUtilisateurEnCours(), ObtientTerminalEnCours(), string.Format("{0} : {1}", (int)fonction, GetEnumDescription(fonction)), notes);
            StringBuilder sbinfo = new StringBuilder();
             sbinfo.Append("NF525 (opération n°");
            sbinfo.Append(999);
            sbinfo.Append(") : ");
            sbinfo.Append(GetEnumDescription(OperationAuditNF525._999_FonctionEditeur));
            sbinfo.Append(" : ");
            sbinfo.Append((int)fonction);
            sbinfo.Append(" ");
            sbinfo.Append(GetEnumDescription(fonction));
            sbinfo.Append(" : ");
            sbinfo.Append(notes);
            _JournalDeReference.Audit(sbinfo.ToString());
        }

        /// <summary>
        /// Enregistre l'archivage fiscal d'une période à la clôture.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit20_ArchivageFiscalPeriode(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._20_ArchivageFiscalPeriode, notes);
        }

        /// <summary>
        /// Enregistre l'archivage fiscal d'un exercice à la clôture.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit30_ArchivageFiscalExercice(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._30_ArchivageFiscalExercice, notes);
        }

        /// <summary>
        /// Enregistre un arrêt applicatif. Le redémarrage du logiciel peut être source de discordance entre l’heure affichée au moment où le logiciel est arrêté
        /// et l’heure affichée au début de son redémarrage.
        /// </summary>
        /// <remarks>Par exemple, un arrêt applicatif peut impacter le débit de la grille de sortie de l'onglet "Pilotage" de la configuration usine. On enregistre alors un audit pour justifier l'arrêt du logiciel.</remarks>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit40_ArretApplicatif(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._40_ArretTerminal, notes);
        }

        /// <summary>
        /// Enregistre la clôture d'une période. Pour la réaliser, le logiciel sauvegarde l’intégralité
        /// des informations fiscales correspondant à la période venant d’être clôturée sous un fichier chiffré.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit50_CloturePeriode(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._50_CloturePeriode, notes);
        }

        /// <summary>
        /// Enregistre la clôture d'un exercice.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit60_ClotureExercice(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._60_ClotureExercice, notes);
        }

        /// <summary>
        /// Enregistre l'activation du mode dégradé.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit70_DebutModeDegrade(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._70_DebutModeDegrade, notes);
        }

        /// <summary>
        /// Enregistre le démarrage du logiciel.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit80_DemarrageApplicatif(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._80_DemarrageTerminal, notes);
        }

        /// <summary>
        /// Enregistre un défaut d'intégrité. Le défaut d'intégrité sera automatiquement détecté au démarrage du logiciel.
        /// </summary>
        /// <param name="defaut">Défaut de l'intégrité.</param>
        public void Audit90_DefautIntegrite(string defaut)
        {
            // The defect text goes into the data field, and notes stay null.
            _AuditSimple(OperationAuditNF525._90_DetectionDefautIntegrite, null, defaut);
        }

        /// <summary>
        /// Enregistre l'exécution d'une fonction spéciale.
        /// </summary>
        /// <param name="fonction">Fonction exécutée (exemples : ouverture tiroir, rafraîchissement des données ...).</param>
        public void Audit100_FonctionSpeciale(string fonction)
        {
            // The function name is passed as notes, not data, so info is "".
            _AuditSimple(OperationAuditNF525._100_ExecutionFonctionSpeciale, fonction);
        }
        /// <summary>
        /// Enregistre la fin de l'exécution d'une fonction spéciale.
        /// </summary>
        /// <param name="fonction">Fonction exécutée (exemples : ouverture tiroir, rafraîchissement des données ...).</param>
        public void Audit105_FinFonctionSpeciale(string fonction)
        {
            _AuditSimple(OperationAuditNF525._105_FinExecutionFonctionSpeciale, fonction);
        }

        /// <summary>
        /// Enregistre l'exportation des données fiscales dans un fichier au format reconnu par l'Administration fiscale.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit110_ExportationDonnees(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._110_ExportationDonnee, notes);
        }

        /// <summary>
        /// Enregistre la fin du mode dégradé.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit120_FinModeDegrade(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._120_FinModeDegrade, notes);
        }

        /// <summary>
        /// Enregistre l'ajout d'un point de vente.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit126_AjoutPointDeVente(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._126_AjoutPointDeVente, notes);
        }
        /// <summary>
        /// Enregistre la suppression d'un point de vente.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit127_SuppressionPointDeVente(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._127_SuppressionPointDeVente, notes);
        }
        /// <summary>
        /// Enregistre une modification du niveau d'habilitation d'un utilisateur : identifiant de l'utilisateur modifié, fonctionnalités sur lesquelles les habilitations sont modifiées.
        /// </summary>
        /// <param name="no_profil">Numéro d'utilisateur affecté par la modification.</param>
        /// <param name="droits_changes">Droits affectés par la modification.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit130_HabilitationUtilisateur(ulong no_profil, string droits_changes, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._130_HabilitationUtilisateur, notes, no_profil.ToString(), droits_changes);
        }

        public void Audit130_HabilitationGroupe(ulong no_groupe, string name, string droits_changes, string notes = null)
        {
            // Group changes share operation 130 with user changes. They are told apart by the
            // "groupe(<trimmed name>):<number>" data prefix. A null name throws on Trim.
            _AuditSimple(OperationAuditNF525._130_HabilitationUtilisateur, notes, "groupe(" + name.Trim() + "):" + no_groupe.ToString(), droits_changes);
        }
        /// <summary>
        /// Enregistre l'importation des données dans le logiciel.
        /// </summary>
        /// <param name="donnees_importees">Données importées.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit140_ImportationDonnees(string donnees_importees, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._140_ImportationDonnees, notes, donnees_importees);
        }

        /// <summary>
        /// Enregistre une erreur de connexion à l'imprimante de la caisse générant l'impression du ticket.
        /// </summary>
        /// <param name="imprimante">Identifiant imprimante indisponible.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit150_ImprimanteIndisponible(string imprimante, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._150_ImprimanteIndisponible, notes, imprimante);
        }

        /// <summary>
        /// Enregistre la génération d'une écriture comptable sur une période..
        /// </summary>
        /// <param name="infos">Informations de l'écriture comptable (période, total écriture, total débité...)</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit160_GenerationEcritureComptable(string infos, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._160_GenerationEcritureComptable, notes, infos);
        }

        /// <summary>
        /// Enregistre la génération d'un un dépôt d'espèce (ou retrait)
        /// </summary>
        /// <param name="infos">Informations du traitement de fond (numéro opération, valeur, ...)</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit170_TraitementFondDeCaisse(string infos, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._170_TraitementFondCaisse, notes, infos);
        }

        /// <summary>
        /// Enregistre le transfert en comptabilité d'un journal du logiciel.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit180_TransfertEnComptabilite(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._180_TransfertEnComptabilite, notes);
        }

        /// <summary>
        /// Enregistre l'annulation en comptabilité d'un ticket ou sa reprise en comptabilité.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit190_AnnulationComptableTicket(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._190_AnnulationComptableTicket, notes);
        }

        /// <summary>
        /// Enregistre une purge de données.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit200_PurgeDonnees(DateTime horodage_donnees, string notes = null)
        {
            // Stored as a 14-digit local-or-UTC timestamp, depending on the DateTime's Kind. No
            // zone is recorded.
            _AuditSimple(OperationAuditNF525._200_Purge, notes, horodage_donnees.ToString("yyyyMMddHHmmss"));
        }

        /// <summary>
        /// Enregistre un événement concernant l'utilisation d'une autre solution (par exemple, l'enregistrement d'une reprise de données d'une autre application du système d'information).
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit210_RepriseDonneeAutreLogiciel(string notes)
        {
            _AuditSimple(OperationAuditNF525._210_RepriseDonneeAutreLogiciel, notes);
        }

        /// <summary>
        /// Enregistre une restauration d’une sauvegarde.
        /// </summary>
        /// <param name="date_sauvegarde">Date de la sauvegarde utilisée pour la restauration.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit220_Restauration(DateTime date_sauvegarde, string notes = null)
        {
            // Same 14-digit yyyyMMddHHmmss form as the purge record.
            _AuditSimple(OperationAuditNF525._220_Restauration, notes, date_sauvegarde.ToString("yyyyMMddHHmmss"));
        }

        /// <summary>
        /// Enregistre une sauvegarde de base de données (manuelle uniquement).
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit230_Sauvegarde(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._230_Sauvegarde, notes);
        }

        /// <summary>
        /// Enregistre une opération de maintenance.
        /// </summary>
        /// <param name="information_maintenance">Votre identifiant pour la maintenance (numéro de ticket du support par exemple).</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit240_OperationMaintenance(string information_maintenance, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._240_SuiviInterventionMaintenance, notes, information_maintenance);
        }

        /// <summary>
        /// Enregistre une installation d'une nouvelle version du logiciel.
        /// </summary>
        /// <param name="version">Version du logiciel ayant été installée.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit250_InstallationNouvelleVersionMajeurDuLogiciel(Version version, string notes = null)
        {
            // The version text comes from the resource pack formatter, not Version.ToString().
            _AuditSimple(OperationAuditNF525._250_InstallationNouvelleVersionDuLogiciel, notes, LoadResources.LoadPack.VersionToString(version));
        }
        /// <summary>
        /// Enregistre une installation d'une nouvelle version du logiciel.
        /// </summary>
        /// <param name="version">Version du logiciel ayant été installée.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit255_InstallationNouvelleVersionMineurDuLogiciel(Version version, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._255_InstallationNouvelleVersionDuLogicielMineur, notes, LoadResources.LoadPack.VersionToString(version));
        }

        /// <summary>
        /// Enregistre une initialisation des données.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit260_InitialisationDonnees(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._260_InitialisationDonnees, notes);
        }

        /// <summary>
        /// Enregistre la modification d'un paramètre de conformité NF525. Ceci est un événement nécessitant l'enregistrement d'une piste d'audit en conformité avec la législation.
        /// </summary>
        /// <param name="parametre">Paramètre modifié.</param>
        /// <param name="avant">Valeur du paramètre avant modification.</param>
        /// <param name="apres">Valeur du paramètre après modification.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit270_ModificationParametre(string parametre, string avant, string apres, string notes = null)
        {
            // Line breaks become spaces because each trail record must stay on one line of the
            // file. A null avant or apres throws here, before anything is recorded.
            avant = avant.Replace("\n", " ").Replace("\r", " ");
            apres = apres.Replace("\n", " ").Replace("\r", " ");
            _AuditSimple(OperationAuditNF525._270_EvolutionParametreConformite, notes, parametre, avant, apres);
        }

        /// <summary>
        /// Enregistre votre contrôle fiscal.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit280_ControleFiscal(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._280_ControleFiscal, notes);
        }

        /// <summary>
        /// Enregistre un export de données réalisée par votre expert comptable.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit290_EchangeExpertComptable(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._290_EchangeExpertComptable, notes);
        }

        /// <summary>
        /// Enregistre l'activation exceptionnelle d'un paramètre pour la comptabilité.
        /// </summary>
        /// <param name="parametre">Paramètre modifié.</param>
        /// <param name="avant">Valeur du paramètre avant modification.</param>
        /// <param name="apres">Valeur du paramètre après modification.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit300_ActivationParametreAutorise(string parametre, string avant, string apres, string notes = null)
        {
            // Line breaks are flattened for the same one-record-per-line reason as in Audit270.
            if (avant != null)
                avant = avant.Replace("\n", " ").Replace("\r", " ");
            if (apres != null)
                apres = apres.Replace("\n", " ").Replace("\r", " ");
            _AuditSimple(OperationAuditNF525._300_ActivationParametreAutorise, notes, parametre, avant, apres);
        }

        /// <summary>
        /// Enregistre la suppression d'une pièce jointe.
        /// </summary>
        /// <param name="piece_jointe">Nom de la pièce jointe</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        [Obsolete]
        public void Audit310_SuppressionsPJO(string piece_jointe, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._310_SuppressionsPJO, notes, piece_jointe);
        }

        public void Audit320_Abandonvente(string Ticket, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._320_Abandonvente, notes, Ticket);
        }
        public void Audit323_AnnulationArticle(string Ticket, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._323_AnnulationArticle, notes, Ticket);
        }
        public void Audit325_AnnulationArticleCde(string notes = null)
        {
            _AuditSimple(OperationAuditNF525._325_AnnulationArticleCde, notes);
        }
        public void Audit328_PassageArticleOfferte(string Ticket, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._328_PassageArticleOfferte, notes, Ticket);
        }
        /// <summary>
        /// Enregistre l'initialisation d'une période.
        /// </summary>
        /// <param name="Periode" >Période.</param>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit330_InitialisationPeriode(string Periode, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._330_InitialisationPeriode, notes, Periode);
        }
        /// <summary>
        /// Enregistre un changement d'exercice.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit400_ChangementExercice(string ChangementExercice, string notes = null)
        {
            _AuditSimple(OperationAuditNF525._400_ChangementExercice, notes, ChangementExercice);
        }
        /// <summary>
        /// Enregistre un changement affectant le mandataire.
        /// </summary>
        /// <param name="notes">Notes à associer à l'enregistrement.</param>
        public void Audit410_ChangementAffectantMandataire(string parametre, string avant, string apres, string notes = null)
        {
            // Line breaks are flattened for the same one-record-per-line reason as in Audit270.
            avant = avant.Replace("\n", " ").Replace("\r", " ");
            apres = apres.Replace("\n", " ").Replace("\r", " ");
            _AuditSimple(OperationAuditNF525._410_ChangementAffectantMandataire, notes, parametre, avant, apres);
        }
    }
}
