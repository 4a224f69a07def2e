using ManagedReports.Cron;
using System;
using System.ComponentModel;

namespace EditionsSpec.BalanceClients
{
    /// <summary>
    /// Options d'impression
    /// </summary>
    [Flags]
    public enum BalanceClientsOptions
    {
        /// <summary>
        /// Exclure les soldes nuls
        /// </summary>
        ExclureSoldeNul = 1,

        /// <summary>
        /// Exclure les soldes créditeurs
        /// </summary>
        ExclureSoldeCrediteur = 2,

        /// <summary>
        /// Affiche le texte '0' au lieu de vide
        /// </summary>
        SoldeAvecZero = 4,

        /// <summary>
        /// Avec les couleurs
        /// </summary>
        AvecCouleur = 8,

        // Names of the balance panel (ElneVel.BalanceClientsArgsDesigner).
        None = 0,
        SoldeDebiteurCouleur = AvecCouleur,
        SoldeZeroToujours = SoldeAvecZero,
        AchatsSeulement = ExclureSoldeCrediteur,
        AfficherClientsSoldeNull = ExclureSoldeNul
    }

    /// <summary>
    /// Ordre de tris possibles
    /// </summary>
    public enum BalanceClientsSorts
    {
        /// <summary>
        /// Par ordre alphabétique
        /// </summary>
        [Description("Par ordre alphabétique")]
        ParNom = 0,

        /// <summary>
        /// Par solde croissant
        /// </summary>
        [Description("Par solde croissant")]
        ParSoldeCrediteur = 1,

        /// <summary>
        /// Par solde décroissant
        /// </summary>
        [Description("Par solde décroissant")]
        ParSoldeDebiteur = 2
    }

    /// <summary>
    /// Parametres utilisateur
    /// </summary>
    /// <remarks>
    /// Utilise la serialisation XML pour la diffusion et la réception
    /// </remarks>
    public class BalanceClientsArgs : TemplateObjet.SerializableXml<BalanceClientsArgs>
    {
        /// <summary>
        /// L'ordre des lignes
        /// </summary>
        public BalanceClientsSorts Sort;

        /// <summary>
        /// Options de l'impression
        /// </summary>
        public BalanceClientsOptions Options = BalanceClientsOptions.ExclureSoldeNul | BalanceClientsOptions.AvecCouleur;

        /// <summary>
        /// Le filtre utilisé
        /// </summary>
        public string Filter = "";

        /// <summary>
        /// Le titre des lignes
        /// </summary>
        public string ClientsLib = "SELECT no_membre, '', CONCAT(UPPER(nom)::varchar, ' '::varchar, INITCAP(prenom)::varchar) FROM membre";
    }

    /// <summary>
    /// Arguments et parametres supplémentaires du Cron
    /// </summary>
    public class BalanceClientsCronArgs : TemplateObjet.SerializableXml<BalanceClientsCronArgs>
    {
        /// <summary>
        /// Les parametres du cron
        /// </summary>
        public CronArgsReport ReportOptions = new CronArgsReport();

        /// <summary>
        /// Les parametres du rapport
        /// </summary>
        public BalanceClientsArgs BalanceOptions = new BalanceClientsArgs();

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public BalanceClientsCronArgs()
        {
            // The {y}-{m}-{d}-{h}-{i} placeholders are left in the name for the cron to fill with
            // the run time.
            ReportOptions.Name = LoadResources.LoadPack.ProductName + "-" + LoadResources.LoadPack.Translate("Balance clients") + "-{y}-{m}-{d}-{h}-{i}";
        }
    }
}
