/*
 * A fraction is converted to and from percentage text; any other case goes to DoubleConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TemplateObjet
{
    /// <summary>
    /// Montre une valeur de 0 à 1 en pourcentage ("75 %") dans la grille des propriétés
    /// </summary>
    public class PourcentageConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value is rounded to a whole percent with Math.Round's default to-even rule:
            // 0.756 gives "76 %" and 0.125 gives "12 %".
            if (destinationType == typeof(string) && value is double)
                return Math.Round((double)value * 100.0).ToString(culture) + " %";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // The percent sign is dropped and the number is parsed in the given culture, so
                // "75 %" gives 0.75; text that is not a number throws.
                double d = double.Parse(((string)value).Replace("%", "").Trim(), culture);
                return d / 100.0;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
