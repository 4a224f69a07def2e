/*
 * Declares two lists of printer models with explicit numeric values, so the numbers stay fixed if
 * members move.
 */
using System.ComponentModel;

namespace ImpressionDirect
{
    public enum TypeImprimante
    {
        Aucune = 0,
        EpsonGenerique = 1,
        Epson2Fonctions = 2,
        Epson4Fonctions = 3,
        EpsonTermiqueGenerique = 4,
        EpsonTermique2Focntions = 5,
        EpsonTermique4Focntions = 6
    }
    /// <summary>
    /// Each member carries a Description text that System.ComponentModel can read as a display
    /// name. "Manuel" marks the undefined choice.
    /// </summary>
    public enum TypeImprimantes
    {
        [Description("Manuel")]
        NonDefinit = 0,
        [Description("Epson TM-930")]
        Epson930 = 1,
        [Description("Epson TM-950")]
        Epson950 = 2,
        [Description("Epson TM-H6000 I*,II* et III")]
        EpsonH6000 = 3,
        [Description("Epson TM-210 A*,B* et C")]
        EpsonTM210 = 4,
        [Description("Epson TM-675*")]
        EpsonTM675 = 5,
        [Description("Epson IR H3000*")]
        EpsonIRH3000 = 6,
        [Description("Epson TM-210 D*")]
        EpsonTM210D = 7,
        [Description("Epson TM-88 I*,II* et III")]
        EpsonTM88 = 8,
        [Description("Samsung, Bixolon, SRP-350 et SRP-350 Plus")]
        SRP350 = 9,
        [Description("Epson TM-J7000/J7100")]
        EpsonTMJ7000 = 10,
        [Description("Epson TM-20 et TM88V")]
        EpsonTM20 = 11,
    }
}
