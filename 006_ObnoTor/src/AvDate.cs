/*
 * Provides WinForms input controls built on a DateTimePicker. AvDate edits a date that can be
 * shown blank and can be held to bounds: not after today, and not before another AvDate's date, or
 * strictly after it. Those bounds are applied both when code assigns Date and when the user
 * changes the picker. Changing a bound re-applies it by reassigning Date to itself. AvDateNull
 * pairs a date with a checkbox that enables it, and AvTime keeps a time of day at or after another
 * AvTime's.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoTor
{
    /// <summary>
    /// Saisie d'une date (sans heure), éventuellement bornée par la date d'un autre AvDate
    /// </summary>
    public class AvDate : UserControl
    {
        /// <summary>
        /// Holds the value even while the field is shown blank; the picker keeps its last date
        /// then.
        /// </summary>
        protected readonly DateTimePicker _Picker = new DateTimePicker();
        private AvDate _DateMin;
        private bool _LimiteDate;
        private bool _LimiteDateEx;
        /// <summary>
        /// True while the field is displayed blank; only NextGenDate reports this as null, and Date
        /// still returns the picker's value.
        /// </summary>
        private bool _Vide;

        [Category("Action")]
        public event EventHandler DataChanged;

        public AvDate()
        {
            _Picker.Format = DateTimePickerFormat.Short;
            _Picker.Dock = DockStyle.Fill;
            _Picker.Value = DateTime.Today;
            _Picker.ValueChanged += Picker_ValueChanged;
            Controls.Add(_Picker);
            Size = new Size(110, _Picker.Height);
        }

        /// <summary>
        /// Date saisie ; DateTime.MinValue (pas de date) vide le champ
        /// </summary>
        public DateTime Date
        {
            get { return _Picker.Value.Date; }
            set
            {
                // Leaves the blank state before assigning, so Picker_ValueChanged does not toggle
                // it. Assigning a value equal to the current one fires no ValueChanged and so no
                // DataChanged.
                SetVide(value == DateTime.MinValue);
                if (!_Vide)
                    _Picker.Value = Borne(value.Date);
            }
        }

        /// <summary>
        /// Date saisie, null quand le champ est vide
        /// </summary>
        [Browsable(false)]
        public DateTime? NextGenDate
        {
            // Null when blank, otherwise the bounded date.
            get { return _Vide ? (DateTime?)null : Date; }
            set
            {
                if (value == null)
                    SetVide(true);
                else
                    Date = value.Value;
            }
        }

        /// <summary>
        /// La date ne peut pas précéder celle de ce contrôle
        /// </summary>
        [Browsable(false)]
        public AvDate DateMin
        {
            get { return _DateMin; }
            set
            {
                // Detaches from the previous bounding control, so its later changes stop
                // re-bounding this one.
                if (_DateMin != null)
                    _DateMin.DataChanged -= DateMin_DataChanged;
                _DateMin = value;
                if (_DateMin != null)
                    _DateMin.DataChanged += DateMin_DataChanged;
                // Reassigning the current date re-runs Borne against the new bound.
                Date = Date;
            }
        }

        /// <summary>
        /// La date ne peut pas dépasser aujourd'hui
        /// </summary>
        [DefaultValue(false)]
        public bool LimiteDate
        {
            get { return _LimiteDate; }
            // Reassigning the current date pulls a future date back to today as soon as the limit
            // is enabled.
            set { _LimiteDate = value; Date = Date; }
        }

        /// <summary>
        /// La date doit suivre strictement celle de DateMin
        /// </summary>
        [DefaultValue(false)]
        public bool LimiteDateEx
        {
            get { return _LimiteDateEx; }
            set { _LimiteDateEx = value; Date = Date; }
        }

        /// <summary>
        /// The today cap is applied before the DateMin floor, so the floor wins when the two
        /// conflict. For example, if DateMin holds tomorrow with LimiteDate on, a later date
        /// becomes today and is then raised back to tomorrow.
        /// </summary>
        private DateTime Borne(DateTime d)
        {
            if (_LimiteDate && d > DateTime.Today)
                d = DateTime.Today;
            if (_DateMin != null)
            {
                // LimiteDateEx has effect only when DateMin is set; the floor then moves one day
                // past DateMin's date.
                DateTime min = _LimiteDateEx ? _DateMin.Date.AddDays(1) : _DateMin.Date;
                if (d < min)
                    d = min;
            }
            return d;
        }

        private void SetVide(bool Vide)
        {
            _Vide = Vide;
            // A custom format of a single space makes the picker display nothing; in Short format
            // the custom string is ignored.
            _Picker.Format = Vide ? DateTimePickerFormat.Custom : DateTimePickerFormat.Short;
            _Picker.CustomFormat = " ";
        }

        private void DateMin_DataChanged(object sender, EventArgs e)
        {
            Date = Date;
        }

        private void Picker_ValueChanged(object sender, EventArgs e)
        {
            // Any change coming from the picker ends the blank state.
            if (_Vide)
                SetVide(false);
            DateTime d = Borne(_Picker.Value.Date);
            // An out-of-range pick is replaced by its bounded value. That assignment re-enters
            // this handler, which raises DataChanged once for the corrected date, so the return
            // prevents raising it for the rejected one.
            if (d != _Picker.Value.Date)
            {
                _Picker.Value = d;
                return;
            }
            // Controls that use this one as their DateMin listen here, so a change propagates its
            // bound down a chain of AvDate controls.
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Date facultative : une case indique si la date est utilisée
    /// </summary>
    public class AvDateNull : UserControl
    {
        private readonly CheckBox _Check = new CheckBox();
        private readonly DateTimePicker _Picker = new DateTimePicker();

        public AvDateNull()
        {
            _Check.AutoSize = true;
            _Check.Dock = DockStyle.Left;
            // Unchecking only disables the picker, so the date is kept and comes back when checked
            // again.
            _Check.CheckedChanged += delegate { _Picker.Enabled = _Check.Checked; };
            _Picker.Format = DateTimePickerFormat.Short;
            _Picker.Dock = DockStyle.Fill;
            _Picker.Value = DateTime.Today;
            // Starts disabled to match the unchecked box.
            _Picker.Enabled = false;
            Controls.Add(_Picker);
            Controls.Add(_Check);
            Size = new Size(130, _Picker.Height);
        }

        /// <summary>
        /// La date est-elle utilisée
        /// </summary>
        [DefaultValue(false)]
        public bool IsUsed
        {
            get { return _Check.Checked; }
            set { _Check.Checked = value; }
        }

        /// <summary>
        /// Date du champ ; DateTime.MinValue (pas de date) le laisse tel quel
        /// </summary>
        public DateTime Date
        {
            get { return _Picker.Value.Date; }
            set
            {
                // DateTime.MinValue is ignored, leaving the picker's current date in place.
                if (value != DateTime.MinValue)
                    _Picker.Value = value.Date;
            }
        }

        /// <summary>
        /// La date si elle est utilisée, null sinon
        /// </summary>
        [Browsable(false)]
        public DateTime? DateNext
        {
            get { return IsUsed ? (DateTime?)Date : null; }
            set
            {
                // A null value only unchecks the box, so the picker keeps its previous date.
                IsUsed = value != null;
                if (value != null)
                    Date = value.Value;
            }
        }
    }

    /// <summary>
    /// Saisie d'une heure, éventuellement bornée par l'heure d'un autre AvTime
    /// </summary>
    public class AvTime : UserControl
    {
        private readonly DateTimePicker _Picker = new DateTimePicker();
        private AvTime _TimeMin;

        [Category("Action")]
        public event EventHandler DataChanged;

        public AvTime()
        {
            _Picker.Format = DateTimePickerFormat.Custom;
            _Picker.CustomFormat = "HH:mm:ss";
            _Picker.ShowUpDown = true;
            _Picker.Dock = DockStyle.Fill;
            _Picker.ValueChanged += Picker_ValueChanged;
            Controls.Add(_Picker);
            Size = new Size(80, _Picker.Height);
        }

        public DateTime Time
        {
            get { return _Picker.Value; }
            set { _Picker.Value = value; }
        }

        /// <summary>
        /// Format d'affichage de l'heure (par exemple "HH:mm")
        /// </summary>
        public string FormatTime
        {
            get { return _Picker.CustomFormat; }
            set { _Picker.CustomFormat = value; }
        }

        /// <summary>
        /// L'heure ne peut pas précéder celle de ce contrôle
        /// </summary>
        [Browsable(false)]
        public AvTime TimeMin
        {
            get { return _TimeMin; }
            set
            {
                if (_TimeMin != null)
                    _TimeMin.DataChanged -= TimeMin_DataChanged;
                _TimeMin = value;
                if (_TimeMin != null)
                    _TimeMin.DataChanged += TimeMin_DataChanged;
                // Applies the new minimum at once; the null sender marks the call as coming from
                // here rather than from an event.
                TimeMin_DataChanged(null, EventArgs.Empty);
            }
        }

        private void TimeMin_DataChanged(object sender, EventArgs e)
        {
            // Only the time of day is raised, and the date part is kept: 08:00 with a minimum of
            // 09:30 becomes 09:30 the same day. The assignment fires Picker_ValueChanged, which
            // raises DataChanged.
            if (_TimeMin != null && _Picker.Value.TimeOfDay < _TimeMin.Time.TimeOfDay)
                _Picker.Value = _Picker.Value.Date + _TimeMin.Time.TimeOfDay;
        }

        private void Picker_ValueChanged(object sender, EventArgs e)
        {
            // Same correction as TimeMin_DataChanged; the re-entered handler raises DataChanged
            // for the corrected value, so the return skips raising it here.
            if (_TimeMin != null && _Picker.Value.TimeOfDay < _TimeMin.Time.TimeOfDay)
            {
                _Picker.Value = _Picker.Value.Date + _TimeMin.Time.TimeOfDay;
                return;
            }
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
