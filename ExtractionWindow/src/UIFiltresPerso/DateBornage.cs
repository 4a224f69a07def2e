/*
 * Edits a single fixed day held in a DateComplexe. Loading a value shows its CalculDate() in the
 * picker; a user change turns it into a fixed, non-relative day and raises DataChanged.
 */
using System;
using System.Windows.Forms;
using Filters.Data;
using VegaControl;

namespace ExtractionWindow.UIFiltresPerso
{
    /// <summary>
    /// Saisie d'un jour fixe ; DataChanged à chaque changement.
    /// </summary>
    public class DateBornage : VUserControl
    {
        readonly DateTimePicker _Picker = new DateTimePicker();
        DateComplexe _Date = new DateComplexe();
        bool _Loading;

        public event EventHandler DataChanged;

        public DateBornage()
        {
            _Picker.Dock = DockStyle.Fill;
            Controls.Add(_Picker);
            Height = _Picker.Height;
            _Picker.ValueChanged += (s, e) =>
            {
                // _Loading is set while the Date setter moves the picker, so only user edits
                // rewrite the date and raise DataChanged.
                if (_Loading) return;
                _Date.Relative = false;
                _Date.DateFixe = _Picker.Value.Date;
                DataChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public DateComplexe Date
        {
            get { return _Date; }
            set
            {
                // Later picker edits change this same object in place; null is replaced by a new
                // DateComplexe.
                _Date = value ?? new DateComplexe();
                _Loading = true;
                _Picker.Value = _Date.CalculDate();
                _Loading = false;
            }
        }
    }
}
