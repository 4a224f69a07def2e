/*
 * Payment amount box that edits the first element of a two-element object array and leaves the
 * second unchanged. It uses the same text cleaning and decimal display as EditBoxPrix. The setter
 * stores the whole array, so the getter returns exactly what was assigned. OnValidating builds a
 * new array from the parsed amount and the old second element. If parsing fails, the abandon text
 * fills both slots; any other text brings back the previous array and fails validation.
 */
using System;
using AvControl;
using System.Windows.Forms;
using TemplateObjet.API;
using Gestionnaires;

namespace Ventes
{
    public class EditBoxReg : EditBoxVte
    {
        public override object Donnee
        {
            get
            {
                return _Donnee;
            }
            set
            {
                // Stored before formatting so the array is kept even when element 0 is not
                // numeric. OnValidating later reads element 1, so callers pass at least two
                // elements.
                _Donnee = value;
                string ch = ((object[])value)[0].ToString();

                ch = ch.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                ch = ch.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                if (FormatString.IsNumeric(ch))
                {
                    int precidecim = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
                    decimal d = Convert.ToDecimal(ch, System.Globalization.NumberFormatInfo.CurrentInfo);
                    decimal dd = (decimal)Math.Pow(10, precidecim);

                    // With TailleDecimal 2 and "10.125", 1012.5 is not whole, so the amount shows
                    // 4 decimals instead of 2.
                    if ((d * dd) != Math.Truncate(d * dd))
                        precidecim = 4;

                    _Edit.Text = String.Format("{0:n" + precidecim.ToString() + "}", d);
                }
                else
                    _Edit.Text = ((object[])value)[0].ToString();
            }
        }

        public override bool OnValidating()
        {
            string Value = _Edit.Text.Trim();

            try
            {
                Value = Value.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
                Value = Value.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);

                Convert.ToDecimal(Value, System.Globalization.NumberFormatInfo.CurrentInfo);
                // A new array is built rather than changed in place, and element 1 of the previous
                // value is carried over.
                _Donnee = new object[] { Convert.ToDecimal(Value, System.Globalization.NumberFormatInfo.CurrentInfo), ((object[])_Donnee)[1] };

                return (true);
            }
            catch
            {
                if (Value.ToUpper() == OVentesNF525.Abandon)
                {
                    // The abandon text is stored in both slots, so element 1 is replaced as well.
                    _Donnee = new object[] { Value, Value };
                    return (true);
                }
                else
                {
                    // Redisplays element 0 of the last accepted array.
                    Donnee = _Donnee;
                }
            }

            return (false);
        }

        public override void Defaut()
        {
            // Both slots default to the string "0". Element 0 passes the numeric check, so it
            // shows as zero with the configured decimals.
            Donnee = new object[] { "0", "0" };
        }

        private object _Donnee = new object[] { "0", "0" };
    }
}
