using System;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;

namespace Mouvements.Utilitaires
{
	/// <summary>
	/// Purchase-price coefficient from two amounts: the value wanted over the base value (OK keeps it).
	/// </summary>
	public class CalCulCoef : VForm
	{
		public NumericUpDown Base = new NumericUpDown { Maximum = 100000000, DecimalPlaces = 2, Width = 120 };
		public NumericUpDown Voulu = new NumericUpDown { Maximum = 100000000, DecimalPlaces = 2, Width = 120 };

		public decimal Coef
		{
			get { return Base.Value == 0 ? 1 : Math.Round(Voulu.Value / Base.Value, 4); }
		}

		public CalCulCoef()
		{
			Text = LoadPack.Translate("Calcul du coefficient");
			Width = 300;
			Height = 170;
			TableLayoutPanel t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			t.Controls.Add(new Label { Text = LoadPack.Translate("Montant de base"), AutoSize = true });
			t.Controls.Add(Base);
			t.Controls.Add(new Label { Text = LoadPack.Translate("Montant voulu"), AutoSize = true });
			t.Controls.Add(Voulu);
			Button valider = new Button { Text = LoadPack.Translate("Valider"), DialogResult = DialogResult.OK };
			Button annuler = new Button { Text = LoadPack.Translate("Annuler"), DialogResult = DialogResult.Cancel };
			valider.Click += (s, e) => Close();
			annuler.Click += (s, e) => Close();
			t.Controls.Add(valider);
			t.Controls.Add(annuler);
			Controls.Add(t);
			AcceptButton = valider;
			CancelButton = annuler;
		}

		/// <summary>
		/// The two amounts of the last calculation (null: none yet).
		/// </summary>
		public void SetValues(decimal[] Values)
		{
			if (Values != null && Values.Length == 2)
			{
				Base.Value = Values[0];
				Voulu.Value = Values[1];
			}
		}

		/// <summary>
		/// The two amounts, to give back at the next opening; Tag gets how many were entered.
		/// </summary>
		public decimal[] GetValues(ref int Tag)
		{
			Tag = (Base.Value != 0 ? 1 : 0) + (Voulu.Value != 0 ? 1 : 0);
			return new[] { Base.Value, Voulu.Value };
		}
	}
}
