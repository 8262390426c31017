/*
 * Pairs a normal style with the style used when a condition holds. Both fields refer to the same
 * object until FetchFromElementStyle sees two differing element styles and clones Normal, after
 * which each one is filled from its own element style.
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
            // When the two styles match, both fetches write into the one shared object.
            if (!NormalStyle.IsSame(StyleOnCondition)) OnCondition = Normal.Clone();
            Normal.FetchFromElementStyle(Styler, NormalStyle);
            OnCondition.FetchFromElementStyle(Styler, StyleOnCondition);
        }
    }
}
