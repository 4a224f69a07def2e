/*
 * Edits a period as two pickers, start and end, over a DateComplexePeriode. The Date setter shows
 * the computed bounds, or today in both pickers when the mode is None. Any user change stores both
 * picker values through DefinirDates and raises DataChanged.
 */
using System;
using System.Windows.Forms;
using Filters.Data;
using Filters.Extractor;
using VegaControl;

namespace ExtractionWindow.UIFiltresPerso
{
    /// <summary>
    /// Saisie d'une période (deux dates) ; DataChanged à chaque changement.
    /// </summary>
    public class DatePeriode : VUserControl
    {
        readonly DateTimePicker _Debut = new DateTimePicker();
        readonly DateTimePicker _Fin = new DateTimePicker();
        DateComplexePeriode _Date = new DateComplexePeriode();
        bool _Loading;

        public event EventHandler DataChanged;

        public DatePeriode()
        {
            _Debut.Dock = DockStyle.Left;
            _Fin.Dock = DockStyle.Fill;
            // The Fill picker is added first, so it takes only the width left beside the
            // left-docked start picker.
            Controls.Add(_Fin);
            Controls.Add(_Debut);
            Height = _Debut.Height;
            _Debut.ValueChanged += (s, e) => Changed();
            _Fin.ValueChanged += (s, e) => Changed();
        }

        public DateComplexePeriode Date
        {
            get { return _Date; }
            set
            {
                _Date = value ?? new DateComplexePeriode();
                _Loading = true;
                _Debut.Value = _Date.Mode == FilterDateData.None ? DateTime.Today : _Date.CalculDateDebut();
                _Fin.Value = _Date.Mode == FilterDateData.None ? DateTime.Today : _Date.CalculDateFin();
                _Loading = false;
            }
        }

        void Changed()
        {
            // While loading, setting the start picker fires this before the end picker is updated;
            // without the guard, the period would be redefined from the new start and the old end.
            if (_Loading) return;
            _Date.DefinirDates(_Debut.Value, _Fin.Value);
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
