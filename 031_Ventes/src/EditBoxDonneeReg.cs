/*
 * Edits one payment detail whose meaning depends on a ComportementReglement flag set kept beside
 * the value in a two-slot array: slot 0 holds the value and slot 1 the flags. The same order of
 * flag tests decides three things: the tooltip on entry, how typed text is parsed in OnValidating,
 * and how the stored value is rendered by PTDonneeReg. That order is date, then currency, then
 * discount, then the payment-type field, so the three methods must change together. Defaut puts an
 * empty value of the right kind for the current flags into slot 0 and redraws the text.
 * PTValeurReg separately formats one amount, or an amount with its TTC counterpart, for display.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Listes;
using DalvaFen;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Ventes
{
	public class EditBoxDonneeReg : EditBoxVte
	{
		
		/// <summary>
		/// Cached format string for an amount followed by its TTC amount, built on the first
		/// PTValeurReg call that needs it and shared by every instance.
		/// </summary>
		private static string Chaine2;

		
		/// <summary>
		/// Cached format string for a single amount, built on the first PTValeurReg call that needs
		/// it and shared by every instance.
		/// </summary>
		private static string Chaine1;

		
		/// <summary>
		/// Hint shown while the inner edit box has focus and hidden again when it loses focus.
		/// </summary>
		private VegaControl.VTooltip _ToolTip = new VegaControl.VTooltip();

		
		/// <summary>
		/// Slot 0 is the edited value and slot 1 the ComportementReglement flags that choose how it
		/// is parsed and shown. The Donnee setter replaces the whole array, so the flags come from
		/// whatever array the caller passes.
		/// </summary>
		private object[] _Donnee = new object[2];

		public EditBoxDonneeReg()
		{
			_Edit.Enter += _Edit_Enter;
			_Edit.Leave += _Edit_Leave;
			// Seeds slot 1 with a flag value and slot 0 with an empty string, so the casts of slot
			// 1 elsewhere succeed before Donnee is first set.
			_Donnee[1] = (ComportementReglement)1048576;
			_Donnee[0] = "";
		}

		
		private void _Edit_Leave(object sender, EventArgs e)
		{
			// Hides the hint on the same form it was shown on in _Edit_Enter.
			Form form = _Edit.FindForm();
			_ToolTip.Hide(form);
		}

		
		private void _Edit_Enter(object sender, EventArgs e)
		{
			Form form = _Edit.FindForm();
			// The box location is in its parent's coordinates, so it is converted to screen
			// coordinates and then to the form's client coordinates, where the tooltip is drawn.
			Point point = _Edit.Parent.PointToScreen(_Edit.Location);
			point = form.PointToClient(point);
			string text = "";
			// The first matching test wins, so a flag set holding both Date and Devise gets the
			// date hint, exactly as OnValidating and PTDonneeReg treat it.
			ComportementReglement comportementReglement = (ComportementReglement)_Donnee[1];
			if ((comportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
			{
				text = LoadResources.LoadPack.Translate("Entrer la date de remise en banque");
			}
			else
			{
				if ((comportementReglement & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) != 0)
				{
					text = LoadResources.LoadPack.Translate("Entrer le montant du réglement dans la devise");
				}
				else
				{
					if ((comportementReglement & ComportementReglement.RegRemise) == ComportementReglement.RegRemise)
					{
						text = LoadResources.LoadPack.Translate("Entrer le pourcentage de remise");
					}
					else
					{
						// The Type_Reglement bits form a multi-valued field compared for equality,
						// not a set of independent flags.
						if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
						{
							text = LoadResources.LoadPack.Translate("Entrer le motif des frais de caisse");
						}
						else
						{
							if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte)
							{
								text = LoadResources.LoadPack.Translate("Entrer le codes barres de la carte à recharger");
							}
						}
					}
				}
			}
			// A duration of int.MaxValue milliseconds keeps the hint up until _Edit_Leave hides
			// it. If no test matched, an empty text is shown.
			_ToolTip.Show(text, form, point, 2147483647);
		}

		
		public override object Donnee
		{
			get
			{
				return _Donnee;
			}
			set
			{
				// Replaces the array, flags included, and redraws the text from it; OnValidating's
				// error path reuses this to put the last valid display back.
				_Donnee = (object[])value;
				_Edit.Text = PTDonneeReg(Parametre.CurrentUser.Params, null, _Donnee);
			}
		}

		
		public override bool OnValidating()
		{
			// Returns true when a branch stores a value, or when a parse error comes from the
			// abandon word; every other case returns false.
			string text = _Edit.Text.Trim();
			try
			{
				ComportementReglement comportementReglement = (ComportementReglement)_Donnee[1];
				if ((comportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
				{
					_Donnee[0] = TemplateObjet.API.FormatDate.GetDate(text);
					return true;
				}
				if ((comportementReglement & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) != 0)
				{
					// Group separators are dropped and a typed dot becomes the culture's decimal
					// separator, so under fr-FR a typed "12.5" becomes "12,5" and parses to 12.5.
					text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
					text = text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
					_Donnee[0] = Convert.ToDecimal(text, NumberFormatInfo.CurrentInfo);
					return true;
				}
				if ((comportementReglement & ComportementReglement.RegRemise) == ComportementReglement.RegRemise)
				{
					text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "").Trim();
					text = text.Replace(".", NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
					// The percent sign is removed and the number divided by 100, so "12.5%" is
					// stored as 0.125; PTDonneeReg shows it back with the {0:p} format.
					text = text.Replace('%', ' ').Trim();
					_Donnee[0] = Convert.ToDecimal(text, NumberFormatInfo.CurrentInfo) / 100m;
					return true;
				}
				if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
				{
					_Donnee[0] = text;
					return true;
				}
				// These payment types store a code with its spaces removed; PTDonneeReg reformats
				// it with FormatageCodeBarre for display.
				if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Acompte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Arrhes || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ChequeCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteInterne)
				{
					_Donnee[0] = TemplateObjet.API.FormatString.SuppressionEspace(text);
					return true;
				}
			}
			catch
			{
				// A parse error is accepted only when the upper-cased text equals
				// OVentesNF525.Abandon, which is then stored as typed; otherwise the Donnee setter
				// redraws the previous value.
				if (text.ToUpper() == OVentesNF525.Abandon)
				{
					_Donnee[0] = text;
					return true;
				}
				Donnee = _Donnee;
			}
			// Also reached when the flags match none of the branches, in which case slot 0 and the
			// displayed text are left as they were.
			return false;
		}

		
		public static string PTDonneeReg(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
		{
			// Reader needs at least two slots, with slot 1 holding a boxed ComportementReglement;
			// slot 0 is rendered by the first matching test, and flags matching none of them give
			// an empty string.
			object obj = Reader[0];
			ComportementReglement comportementReglement = (ComportementReglement)Reader[1];
			bool flag = (comportementReglement & ComportementReglement.Date) == ComportementReglement.Date;
			string result;
			if (flag)
			{
				result = BListView.ReturnDate(obj);
			}
			else
			{
				if ((comportementReglement & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) != 0)
				{
					result = BListView.ReturnDouble0(obj);
				}
				else
				{
					if ((comportementReglement & ComportementReglement.RegRemise) == ComportementReglement.RegRemise)
					{
						// Slot 0 holds the fraction, so 0.125 is shown as 12.5 percent with two
						// decimals, in the culture's percent layout.
						result = string.Format("{0:p}", obj);
					}
					else
					{
						if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse)
						{
							result = obj.ToString();
						}
						else
						{
							if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Acompte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Arrhes || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ChequeCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteInterne)
							{
								result = TemplateObjet.API.FormatString.FormatageCodeBarre(obj.ToString());
							}
							else
							{
								result = "";
							}
						}
					}
				}
			}
			return result;
		}

		
		public static string PTValeurReg(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
		{
			// With two or more slots, slot 0 is the amount and slot 1 its TTC amount, and equal
			// amounts are shown once. A single slot is shown with ToString.
			bool flag = Reader.Length > 1;
			string result;
			if (flag)
			{
				if (Reader[0].Equals(Reader[1]))
				{
					if (Chaine1 == null)
					{
						// The pattern is written with brackets and then turned into braces, so the
						// outer string.Format only fills in the decimal count. With TailleDecimal
						// 2 this gives "{0:n2}", so 1234.5 shows as "1,234.50" under en-US.
						// Because the string is cached, later calls keep the decimal count of the
						// first call.
						Chaine1 = string.Format("[0:n{0}]", UserParams.LocalComportement.TailleDecimal).Replace('[', '{').Replace(']', '}');
					}
					result = string.Format(Chaine1, Reader[0]);
				}
				else
				{
					if (Chaine2 == null)
					{
						// With TailleDecimal 2 this gives "{0:n2} ({1:n2} TTC)", so amounts 10 and
						// 12 show as "10.00 (12.00 TTC)" under en-US.
						Chaine2 = string.Format("[0:n{0}] ([1:n{0}] TTC)", UserParams.LocalComportement.TailleDecimal).Replace('[', '{').Replace(']', '}');
					}
					result = string.Format(Chaine2, Reader[0], Reader[1]);
				}
			}
			else
			{
				result = Reader[0].ToString();
			}
			return result;
		}

		
		public override void Defaut()
		{
			// These tests are not chained with else, so every matching test runs and the last
			// match sets slot 0. The possible values are DateTime.MinValue, int 0 for a currency
			// amount, int 1 for a discount (shown as 100 percent), or an empty string for a code.
			ComportementReglement comportementReglement = (ComportementReglement)_Donnee[1];
			if ((comportementReglement & ComportementReglement.Date) == ComportementReglement.Date)
			{
				_Donnee[0] = DateTime.MinValue;
			}
			if ((comportementReglement & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) != 0)
			{
				_Donnee[0] = 0;
			}
			if ((comportementReglement & ComportementReglement.RegRemise) == ComportementReglement.RegRemise)
			{
				_Donnee[0] = 1;
			}
			if ((comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.FraisCaisse || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Acompte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Arrhes || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ChequeCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.ReChargeCarte || (comportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteInterne)
			{
				_Donnee[0] = "";
			}
			// Redraws the text from the reset value through the same formatter the Donnee setter
			// uses.
			_Edit.Text = PTDonneeReg(Parametre.CurrentUser.Params, null, _Donnee);
		}
	}
}
