/*
 * Shared constants and static lookup tables: the help tables and the option dictionary are loaded
 * once per type from embedded resources when the class is first used, so every instance sees the
 * same data.
 */
using fenroLix.NextGenEDI.Structure;
using System.Collections.Generic;

namespace fenroLix.NextGenEDI {
	public partial class NextGenEDI {
        /// <summary>
        /// Segment Type value that marks a mandatory segment; ReturnSegment flags such segments
        /// when the file lacks them.
        /// </summary>
        public static string Obligatoire = "M";
        public static string SegmentBGM = "BGM";
        internal static string CheminOption = "fenroLix.NextGenEDI.Options.";
        internal static string CheminMessage = "fenroLix.NextGenEDI.Messages.";
        internal static string CheminAideSegment = "fenroLix.NextGenEDI.Aides.";
        internal static string CheminAideSousSegment = "fenroLix.NextGenEDI.Aides.";
        internal static string CheminAideElement = "fenroLix.NextGenEDI.Aides.";
        internal static string CheminAideBloqueSegment = "fenroLix.NextGenEDI.Aides.";
        internal static AideElements _AideElements = AideElements.LoadFromRecourceXML("AideElement.xml");
        internal static AideSousSegments _AideSousSegments = AideSousSegments.LoadFromRecourceXML("AideSousSegment.xml");
        internal static AideSegments _AideSegments = AideSegments.LoadFromRecourceXML("AideSegment.xml");
        internal static AideBloqueSegments _AideBloqueSegments = AideBloqueSegments.LoadFromRecourceXML("AideBloqueSegment.xml");
        static Dictionary<string, Options> _DicOptions = Options.ReadOptions(CheminOption);

        /// <summary>
        /// Placeholders that _ReadEDI substitutes for escaped separators so splitting does not cut
        /// inside data; _ChampSegment.Extraction turns them back into the literal characters.
        /// </summary>
        static string TagTerminaison = "<Terminaison>";
        static string TagDonnee = "<Donnee>";
        static string TagElement = "<Element>";
        static string TagDecimal = "<Decimal>";
        static string TagSuspensif = "<Suspensif>";

    }
}
