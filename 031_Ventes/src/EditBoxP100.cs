/*
 * Edits a percentage stored as a fraction: typed text such as "15%" or "15" is stored as 0.15, and
 * a numeric Donnee is shown back with the {0:p} format. Text that fails to parse is kept only when
 * it is the abandon word; otherwise the last value is redrawn and validation fails. Defaut shows
 * 0m as zero percent.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Listes;

namespace Ventes
{
	public class EditBoxP100 : EditBoxVte
	{
		private object _Donnee = 0;

		public override object Donnee
		{
			get
			{
				return this._Donnee;
			}
			set
			{
				// The setter receives the fraction rather than the percent, so there is no
				// division by 100 here. A non-numeric value, such as the abandon word, is stored
				// and shown unchanged.
				string text = value.ToString();
				text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
				text = text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
				if (TemplateObjet.API.FormatString.IsNumeric(text))
				{
					this._Donnee = Convert.ToDecimal(text, NumberFormatInfo.CurrentInfo);
					this._Edit.Text = string.Format("{0:p}", this._Donnee);
				}
				else
				{
					this._Donnee = value;
					this._Edit.Text = this._Donnee.ToString();
				}
			}
		}

		public override bool OnValidating()
		{
			string text = this._Edit.Text.Trim();
			try
			{
				text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
				text = text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
				text = text.Replace('%', ' ').Trim();
				this._Donnee = Convert.ToDecimal(text, NumberFormatInfo.CurrentInfo) / 100m;
				return true;
			}
			catch
			{
				if (text.ToUpper() == OVentesNF525.Abandon)
				{
					this._Donnee = text;
					return true;
				}
				this.Donnee = this._Donnee;
			}
			return false;
		}

		public override void Defaut()
		{
			this.Donnee = 0m;
		}
	}
}
