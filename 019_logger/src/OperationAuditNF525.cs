namespace logger
{
  /// <summary>
  /// Opérations de la piste d'audit NF525 ; la valeur est le code écrit dans la piste.
  /// </summary>
  public enum OperationAuditNF525
  {
    _20_ArchivageFiscalPeriode = 20,
    _30_ArchivageFiscalExercice = 30,
    _40_ArretTerminal = 40,
    _50_CloturePeriode = 50,
    _60_ClotureExercice = 60,
    _70_DebutModeDegrade = 70,
    _80_DemarrageTerminal = 80,
    _90_DetectionDefautIntegrite = 90,
    _100_ExecutionFonctionSpeciale = 100,
    _105_FinExecutionFonctionSpeciale = 105,
    _110_ExportationDonnee = 110,
    _120_FinModeDegrade = 120,
    _126_AjoutPointDeVente = 126,
    _127_SuppressionPointDeVente = 127,
    _130_HabilitationUtilisateur = 130,
    _140_ImportationDonnees = 140,
    _150_ImprimanteIndisponible = 150,
    _160_GenerationEcritureComptable = 160,
    _170_TraitementFondCaisse = 170,
    _180_TransfertEnComptabilite = 180,
    _190_AnnulationComptableTicket = 190,
    _200_Purge = 200,
    _210_RepriseDonneeAutreLogiciel = 210,
    _220_Restauration = 220,
    _230_Sauvegarde = 230,
    _240_SuiviInterventionMaintenance = 240,
    _250_InstallationNouvelleVersionDuLogiciel = 250,
    _255_InstallationNouvelleVersionDuLogicielMineur = 255,
    _260_InitialisationDonnees = 260,
    _270_EvolutionParametreConformite = 270,
    _280_ControleFiscal = 280,
    _290_EchangeExpertComptable = 290,
    _300_ActivationParametreAutorise = 300,
    _310_SuppressionsPJO = 310,
    _320_Abandonvente = 320,
    _323_AnnulationArticle = 323,
    _325_AnnulationArticleCde = 325,
    _328_PassageArticleOfferte = 328,
    _330_InitialisationPeriode = 330,
    _400_ChangementExercice = 400,
    _410_ChangementAffectantMandataire = 410,
    _999_FonctionEditeur = 999,
  }

  /// <summary>
  /// Fonctions propres à l'éditeur, enregistrées sous l'opération 999.
  /// </summary>
  public enum FonctionEditeurAuditNF525
  {
    SaisieEnAttente = 1,
    RestauarationSaisieEnAttente = 2,
    AB_Abandonvente = 3,
    DebitModifierLibelleVte = 4,
    EditTicketCadeau = 5,
    Audit50_MiseEnAttenteDebit = 50,
    Audit60_RepriseDebit = 60,
    Audit130_CloturePeriodeJour = 130,
  }

  /// <summary>
  /// Fonctions de maintenance proposées à l'écran d'audit (voir MaitemanceAudit) ; la valeur reprend le
  /// code de l'opération enregistrée.
  /// </summary>
  public enum FonctionExposer
  {
    Aucune = 0,
    RepiseDonnee = 210,
    ConFiscal = 280,
  }
}
