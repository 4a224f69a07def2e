using System;
using System.ComponentModel;

namespace ManagedReports.Constantes
{
    /// <summary>
    /// Bit flags; PrimaryGraph is the union of the three chart bits 32+64+128 = 224, so use it to
    /// test or clear any chart type.
    /// </summary>
    [Flags]
    public enum EMEditionOptions :int
    {
        Default = 0,
        [Description("Afficher les filtres choisis")]
        Filters = 1,
        [Description("L'édition a été émise par ZALVAREN Informatique")]
        Original = 2,
        [Description("L'édition est publique et concerne tous les profils")]
        Public = 4,
        [Description("L'édition est en mode portrait")]
        ModePortrait = 8,
        [Description("Réservé")]
        NoEvolutionWhenComp = 16,
        PrimaryHistogramme = 32,
        PrimaryCourbe = 64,
        PrimaryCamembert = 128,
        PrimaryGraph = PrimaryHistogramme + PrimaryCourbe + PrimaryCamembert,
        RQ = 256,
        PresetInternal = Original,
        NE = 512,
        // Names of the report designer (MReportDesigner): charts, public, portrait (set when the page
        // is not landscape), original (protected), quarantines taken from the edition, signed imports.
        ForHisto = PrimaryHistogramme,
        ForCourbe = PrimaryCourbe,
        ForCamembert = PrimaryCamembert,
        PublicEdition = Public,
        PaysageReport = ModePortrait,
        Protect = Original,
        ExtractionFilterToCurrent = RQ,
        NoQuarantinne = RQ,
        Authentified = 1024,
        HasFieldCheckSum = 2048
    }
}
