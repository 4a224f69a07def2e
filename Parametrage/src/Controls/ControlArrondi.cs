/*
 * Edits only the first band of a rounding rule and the first step of that band. The setter keeps
 * the given rule, or an empty one if it is unusable, and _Affiche copies its values into the four
 * controls. The getter writes the controls back into that same rule object and returns it.
 */
using System;
using System.Windows.Forms;
using TemplateObjet.ParamsControl.TypeParametre;

namespace Parametrage.Controls
{
	/// <summary>
	/// Edits a rounding rule (Arrondi): for its first band, the kind of rounding, the step (position of the
	/// decimal point) and the forced last digit.
	/// </summary>
	public class ControlArrondi : UserControl
	{
		Arrondi _Arrondi = Arrondi.Empty();
		readonly ComboBox _Type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 0, Top = 0, Width = 150 };
		readonly NumericUpDown _Pas = new NumericUpDown { DecimalPlaces = 2, Minimum = 0.01m, Maximum = 1000, Increment = 0.01m, Left = 160, Top = 0, Width = 70 };
		readonly CheckBox _Terminer = new CheckBox { Text = "Finir par", Left = 0, Top = 28, Width = 80 };
		readonly NumericUpDown _FinirPar = new NumericUpDown { Maximum = 99, Left = 160, Top = 28, Width = 70 };

		public ControlArrondi()
		{
			_Type.Items.AddRange(new object[] { BorneArrondi.TypeArrondi.Aucun, BorneArrondi.TypeArrondi.PlusProche, BorneArrondi.TypeArrondi.Inferieur, BorneArrondi.TypeArrondi.Superieur });
			Controls.AddRange(new Control[] { _Type, _Pas, _Terminer, _FinirPar });
			_Affiche();
		}

		public Arrondi Arrondi
		{
			get
			{
				BorneArrondi borne = _Arrondi.BorneArrondis[0];
				borne.TArrondi = (BorneArrondi.TypeArrondi)_Type.SelectedItem;
				borne.ArrondireAs[0].PositionVirgule = _Pas.Value;
				borne.ArrondireAs[0].Terminer = _Terminer.Checked;
				borne.ArrondireAs[0].FinirPar = _FinirPar.Value;
				// The stored instance is changed in place and returned, so the object passed to
				// the setter is modified too and not copied.
				return _Arrondi;
			}
			set
			{
				// A null rule is replaced by Arrondi.Empty(), and so is a rule with no band or
				// with fewer than two steps in its first band.
				_Arrondi = value != null && value.BorneArrondis.Count > 0 && value.BorneArrondis[0].ArrondireAs.Count > 1 ? value : Arrondi.Empty();
				_Affiche();
			}
		}

		void _Affiche()
		{
			BorneArrondi borne = _Arrondi.BorneArrondis[0];
			_Type.SelectedItem = borne.TArrondi;
			// Values outside the control's range are clamped before display, because NumericUpDown
			// rejects them. For example, a step of 0 shows as 0.01 and 5000 shows as 1000.
			_Pas.Value = Math.Min(Math.Max(borne.ArrondireAs[0].PositionVirgule, _Pas.Minimum), _Pas.Maximum);
			_Terminer.Checked = borne.ArrondireAs[0].Terminer;
			// The last digit is kept within 0 to 99, the range of _FinirPar.
			_FinirPar.Value = Math.Min(Math.Max(borne.ArrondireAs[0].FinirPar, 0), 99);
		}
	}
}
