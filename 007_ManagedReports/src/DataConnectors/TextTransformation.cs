/*
 * Text changes selectable for a value, from none through EAN13 conversion.
 */
namespace ManagedReports.DataConnectors
{
    public enum TextTransformation
    {
        DoNotTouch,
        Uppercase,
        Lowercase,
        UcFirst,
        UcWords,
        ConvertToEAN13,
        Trim
    }
}
