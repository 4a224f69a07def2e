/*
 * Pairs a normal style with a style used when a condition holds. Both fields share one object
 * until FetchFromElementStyle finds the two element styles different, clones Normal before filling
 * it, and fills each separately.
 */
using VReport.Configuration;

namespace VReport.Formaters.PrintableUtils
{
    public class PrintableConditionStyle
    {
        public PrintableFormaterStyle Normal;
        public PrintableFormaterStyle OnCondition;

        public PrintableConditionStyle(PrintableFormaterStyle NormalStyle)
        {
            Normal = NormalStyle; 
            OnCondition = Normal;
        }

        public void FetchFromElementStyle(PrintableFormaterStyles Styler, ElementStyle NormalStyle, ElementStyle StyleOnCondition)
        {
            if (!NormalStyle.IsSame(StyleOnCondition))
                OnCondition = Normal.Clone();

            Normal.FetchFromElementStyle(Styler, NormalStyle);

            OnCondition.FetchFromElementStyle(Styler, StyleOnCondition);
        }
    }
}
