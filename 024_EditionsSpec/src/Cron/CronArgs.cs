using System;
using System.ComponentModel;

namespace EditionsSpec.Cron
{
    /// <summary>
    /// Format de l'encodage des caractères.
    /// </summary>
    /// <remarks>
    /// Paramètre utilisé pour les exports de rapport vers des fichiers types <c>csv</c>, <c>html</c> et <c>xml</c>.
    /// </remarks>
    public enum ExportEncodage
    {
        /// <summary>
        /// UTF-8 Unicode
        /// </summary>
        [Description("Unicode UTF8")]
        UTF8 = 0,

        /// <summary>
        /// Encodage par défaut
        /// </summary>
        [Description("Défaut")]
        ANSI = 1,

        /// <summary>
        /// Caractères ASCII : affiche un point d’interrogation pour chaque caractère non ASCII
        /// </summary>
        [Description("ASCII")]
        ASCII = 2,

        /// <summary>
        /// UTF7
        /// </summary>
        [Description("UTF7")]
        UTF7 = 3,

        /// <summary>
        /// UTF32
        /// </summary>
        [Description("UTF32")]
        UTF32 = 4,

        /// <summary>
        /// Unicode UTF16
        /// </summary>
        [Description("UTF16")]
        UTF16 = 5,
    }

    /// <summary>
    /// Type d'encapsulation des champs
    /// </summary>
    /// <remarks>
    /// Paramètre utilisé pour les exports de rapport vers des fichiers types <c>csv</c>, <c>html</c> et <c>xml</c>.
    /// </remarks>
    public enum ExportTypeEncapsulationChamps
    {
        /// <summary>
        /// Uniquement pour les chaînes
        /// </summary>
        [Description("Uniquement les chaînes")]
        Auto = 0,

        /// <summary>
        /// Toujours encapsuler
        /// </summary>
        [Description("Toujours")]
        Always = 1,

        /// <summary>
        /// Ne jamais encapsuler
        /// </summary>
        [Description("Jamais")]
        Never = 2
    }
}
