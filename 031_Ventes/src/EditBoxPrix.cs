/*
 * Price entry box that turns text into a decimal and shows it back with the user's configured
 * number of decimals. Setting Donnee cleans the text first: it removes the current culture's
 * currency group separator and turns "." into the currency decimal separator. Numeric text is
 * stored as a decimal and shown formatted; any other value is stored and shown as it is.
 * OnValidating parses the edit text the same way. If parsing fails, the OVentesNF525.Abandon text
 * is still accepted; any other text is replaced by the last good value, and validation fails.
 */
using System;
using Gestionnaires;
using TemplateObjet.API;
using AvControl;
using System.Windows.Forms;

namespace Ventes
{
    public class EditBoxPrix : EditBoxVte
    {
        public override object Donnee
        {
            get
            {
                return _Donnee;
            }
            set
            {
                string ch = value.ToString();

                // The group separator is removed before "." is mapped. For example, with "," as
                // the decimal separator, "12.5" becomes "12,5".
                ch = ch.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                ch = ch.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                if (FormatString.IsNumeric(ch))
                {
                    _Donnee = Convert.ToDecimal(ch, System.Globalization.NumberFormatInfo.CurrentInfo);

                    int precidecim = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
                    decimal d = Convert.ToDecimal(_Donnee);
                    decimal dd = (decimal)Math.Pow(10, precidecim);

                    // If the configured decimals would hide digits, the display widens to 4. With
                    // TailleDecimal 2, 1.2345 × 100 = 123.45, which is not whole, so it shows 4
                    // decimals. With 1.5 × 100 = 150, it keeps 2 and shows 1.50.
                    if ((d * dd) != Math.Truncate(d * dd))
                        precidecim = 4;

                    _Edit.Text = String.Format("{0:n" + precidecim.ToString() + "}", _Donnee);
                }
                else
                {
                    // Values that are not numeric, such as the abandon text stored by
                    // OnValidating, are kept unconverted.
                    _Donnee = value;
                    _Edit.Text = _Donnee.ToString();
                }
            }
        }

        public override bool OnValidating()
        {
            string Value = _Edit.Text.Trim();

            try
            {
                Value = Value.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                Value = Value.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                _Donnee = Convert.ToDecimal(Value, System.Globalization.NumberFormatInfo.CurrentInfo);

                return (true);
            }
            catch
            {
                if (Value.ToUpper() == OVentesNF525.Abandon)
                {
                    _Donnee = Value;
                    return (true);
                }
                else
                {
                    // Assigning through the setter rewrites _Edit.Text from the last accepted
                    // value, which drops the bad entry.
                    Donnee = _Donnee;
                }
            }

            return (false);
        }

        public override void Defaut()
        {
            // The setter turns this double into a decimal through its text form "0".
            Donnee = 0d;
        }

        /// <summary>
        /// Stays a boxed int 0 until Donnee is first set.
        /// </summary>
        private object _Donnee = (object)0;
    }
}
