/*
 * Constants for job scheduling and replica state. JobTypes and RepActions are bit sets combined
 * with | and tested with &, and RepPriorities is a four-level scale. Many members are aliases that
 * reuse another member's value, so they compare equal, and Enum.ToString or GetName may return any
 * name of that value.
 */
using System;
using System.ComponentModel;

namespace DalvaFen.Constantes
{
    [Flags]
    public enum JobTypes
    {
        /// <summary>
        /// Zero sets no bit, so HasFlag(Tous) is true for every value; only equality with 0
        /// identifies it.
        /// </summary>
        Tous = 0,
        Standard = 0x01,
        Private = 0x02,
        BlockedToTLR = 0x04,
        Inventaire = 0x08,
        /// <summary>
        /// Most names from here alias Standard (0x01) or Inventaire (0x08) and add no new bit, so a
        /// value such as Standard | Validation = 0x11 names no single member.
        /// </summary>
        Job_Standard = Standard,
        RegleGenerale = Standard,
        Validation = 0x10,
        RepJobSynchroFrom = 0x20,
        RepJobSynchroReverse = 0x40,
        AsSoonAsPossible = 0x80,
        Configurationservice = 0x100,
        Copy = 0x200,
        Insert = 0x400,
        Transactionnal = Standard,
        NonTransactionnal = 0x800,
        Admin = 0x1000,
        Database = 0x2000,
        Replication = Standard,
        REPLICATION = Standard,
        Massive = Standard,
        DataSend = Standard,
        Automatique = Standard,
        Client = Standard,
        Entire = Standard,
        IMPORT = Standard,
        JobExcel = Standard,
        MAJPush = Standard,
        ManualJob = Standard,
        MiseaJourClient = Standard,
        NomTransfert = Standard,
        SendUpdateLightBase = Standard,
        Unit = Standard,
        WithReplyJob = Standard,
        ImpressionsDirecte = Standard,
        UpdateMagasin = Standard,
        EDI = Standard,
        // Named by the barcode entries (SaisieCodeBarres).
        JobCB = Standard,
        JobMAJDonnees = Standard,
        JobUser_Plugin = Standard,
        JtTableUpdate = Standard,
        Modification = Standard,
        Normal = Standard,
        WriteData = Standard,
        _RessourceProcess = Standard,
        User = Standard,
        Redux = Standard,
        Program = Standard,
        et_Mouvement = Standard,
        et_Inventaire = Inventaire,
        ImportCodeBarres = Standard,
        ImportInventaire = Inventaire,
    }

    [Flags]
    public enum RepActions
    {
        /// <summary>
        /// None is the empty set, and several states can be held at once, e.g. Blocked | Alerted =
        /// 0x21.
        /// </summary>
        [Description("Aucune")]
        None = 0x00,
        [Description("Suspension")]
        Blocked = 0x01,
        [Description("Réparation")]
        Repair = 0x02,
        [Description("Synchronisation")]
        Sync = 0x04,
        [Description("Restauration en récupérant les ventes")]
        RestoreAndImportSales = 0x08,
        [Description("Destruction et écrasement de la base")]
        DestroyAndRestore = 0x10,
        [Description("Une alerte a été postée")]
        Alerted = 0x20,
        /// <summary>
        /// Syncing (0x40) and Repairing (0x80) have their own bits, apart from Sync (0x04) and
        /// Repair (0x02), so both members of each pair can be set together.
        /// </summary>
        [Description("En cours de synchronisation")]
        Syncing = 0x40,
        [Description("En cours de revue")]
        Repairing = 0x80,
    }

    /// <summary>
    /// Not a flags enum but a plain scale from Urgent 0 to Low 3, so an ascending sort on the
    /// number puts Urgent first.
    /// </summary>
    public enum RepPriorities
    {
        [Description("Urgente")]
        Urgent = 0,
        [Description("Haute")]
        High   = 1,
        [Description("Moyenne")]
        Medium = 2,
        [Description("Basse")]
        Low    = 3,
        /// <summary>
        /// The rest are aliases of the four levels; e.g. Default and Normal are Medium (2), and
        /// None is Low (3), not a separate value.
        /// </summary>
        Standard = Medium,
        Normal = Medium,
        Haute = High,
        ASAP = Urgent,
        Login = Urgent,
        RepPrioritySynchroFrom = Low,
        Top = Urgent,
        Systemes = High,
        None = Low,
        CONDITIONNE = Medium,
        TransactionnelRollback = High,
        CPLevel1 = High,
        Huge = Low,
        Bas = Low,
        Basse = Low,
        Modele = Low,
        HighPriorityEcriture = High,
        Interactive = High,
        JourneeDeVente = Medium,
        NORMAL = Medium,
        Normal2Priority = Medium,
        Priority2 = Medium,
        QOS_Synchro = Low,
        SqlLight = Low,
        InternalPriorite = High,
        // Named by the barcode entries (SaisieCodeBarres).
        ToBeShowed = Medium,
        WarmFront = Medium,
        _Normal = Medium,
        NowReplicate = High,
        SuperHighNoCompression = Urgent,
        Default = Medium,
    }
}
