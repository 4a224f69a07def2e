/*
 * Numeric grid editor that converts between a stored quantity and the quantity shown, using
 * ConvertionMetrique.Convert with the Taille and TailleConvert sizes. Donnee carries a two-item
 * array: the quantity first, a symbol string second. The setter converts the stored quantity for
 * display, and the getter converts the shown value back into the same array. Decimal places follow
 * the user's local TailleDecimal at construction and again each time an edit starts.
 */
using System;
using VegaControl;
using Listes;
using DalvaFen;
using Parametre;

namespace AvTextBox
{
    public class AvRControlMonetaire : AvRControlNumerique
    {
        private SystemeMetrique _SystemeMetrique;
        public SystemeMetrique SystemeMetrique
        {
            get { return _SystemeMetrique; }
            set { _SystemeMetrique = value; }
        }

        private int _Taille = 1;
        public int Taille
        {
            get { return _Taille; }
            set { _Taille = value; }
        }

        private int _TailleConvert = 1;
        public int TailleConvert
        {
            get { return _TailleConvert; }
            set { _TailleConvert = value; }
        }

        /// <summary>
        /// Kept between calls: the getter overwrites only element 0, so the symbol in element 1,
        /// from the constructor or the last set, comes back unchanged.
        /// </summary>
        private object[] _Donnee = new object[2];
        public override object Donnee
        {
            get
            {
                _Donnee[0] = GetConvertionInverce(AvNumerique.Value);
                return _Donnee;
            }

            set
            {
                // A null assignment leaves both the array and the displayed value as they were.
                if (value != null)
                {
                    _Donnee = (object[])value;
                    AvNumerique.Value = GetConvertion(Convert.ToDecimal(BListView.ConvertDouble(_Donnee[0])));
                }
            }
        }

        /// <summary>
        /// Same call as GetConvertion with the two size arguments swapped, turning a shown value
        /// back into the stored unit.
        /// </summary>
        public decimal GetConvertionInverce(decimal Qte)
        {
            return ConvertionMetrique.Convert(Qte, _TailleConvert, _Taille);
        }

        public decimal GetConvertion(decimal Qte)
        {
            return ConvertionMetrique.Convert(Qte, _Taille, _TailleConvert);
        }

        public AvRControlMonetaire()
        {
            _Donnee[0] = 0m;
            _Donnee[1] = "";
            AvNumerique.DecimalPlaces = CurrentUser.Params.LocalComportement.TailleDecimal;
        }

        public AvRControlMonetaire(VNumericUpDown AvNumerique, string symbole)
        {
            _Donnee[0] = 0m;
            _Donnee[1] = symbole;
            AvNumerique.DecimalPlaces = CurrentUser.Params.LocalComportement.TailleDecimal;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AvRControlMonetaire
            // 
            this.Name = "AvRControlMonetaire";
            this.Size = new System.Drawing.Size(150, 39);
            this.ResumeLayout(false);
        }

        public override void SelectEdit(BColumnHeader Column, int Ligne)
        {
            // Reapplied on each edit so a change to the user's decimal setting takes effect
            // without rebuilding the editor.
            AvNumerique.DecimalPlaces = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
            SelectAll();
        }
    }
}
