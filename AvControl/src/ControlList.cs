/*
 * A titled CheckedListBox with optional up and down buttons. Every change made by code (SetDatas,
 * Order, a move) sets _Chargement so the ItemCheck handler stays quiet, then raises CheckChanged
 * itself at most once afterwards. User clicks raise CheckChanged through ItemCheck. RawValue and
 * Value are built on Order, so setting them never adds a value that is not already in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using VegaControl;

namespace AvControl
{
    /// <summary>
    /// A titled list of values, each with a check box. ActiveSorting adds buttons to move the
    /// selected value up or down, so the list gives an order (sorts, columns ...).
    /// </summary>
    public class ControlList : UserControl
    {
        private readonly VLabel _Title = new VLabel();
        private readonly CheckedListBox _Liste = new CheckedListBox();
        private readonly VPanel _Boutons = new VPanel();
        private readonly VButton _Monter = new VButton();
        private readonly VButton _Descendre = new VButton();
        /// <summary>
        /// True while the code rewrites the list; ItemCheck events raised meanwhile are ignored.
        /// </summary>
        private bool _Chargement;

        public event EventHandler CheckChanged;

        public ControlList()
        {
            _Title.Dock = DockStyle.Top;
            _Title.Height = 18;
            _Liste.Dock = DockStyle.Fill;
            _Liste.CheckOnClick = true;
            _Liste.IntegralHeight = false;
            _Liste.ItemCheck += Liste_ItemCheck;
            _Boutons.Dock = DockStyle.Right;
            _Boutons.Width = 32;
            _Boutons.Visible = false;
            _Monter.Text = "▲";
            _Monter.SetBounds(2, 2, 28, 28);
            _Monter.Click += (s, e) => Deplacer(-1);
            _Descendre.Text = "▼";
            _Descendre.SetBounds(2, 32, 28, 28);
            _Descendre.Click += (s, e) => Deplacer(1);
            _Boutons.Controls.Add(_Monter);
            _Boutons.Controls.Add(_Descendre);
            // The Fill list is added first and the title last, so docking gives the title the top
            // strip, the buttons the right edge and the list the rest.
            Controls.Add(_Liste);
            Controls.Add(_Boutons);
            Controls.Add(_Title);
        }

        public string Title
        {
            get { return _Title.Text; }
            set { _Title.Text = value; }
        }

        /// <summary>Replaces the values of the list, all unchecked.</summary>
        public void SetDatas(Array Datas)
        {
            // No CheckChanged is raised here, neither per item nor at the end.
            _Chargement = true;
            try
            {
                _Liste.Items.Clear();
                foreach (object o in Datas)
                    _Liste.Items.Add(o);
            }
            finally
            {
                _Chargement = false;
            }
        }

        /// <summary>Shows the buttons that move the selected value up and down.</summary>
        public void ActiveSorting()
        {
            _Boutons.Visible = true;
        }

        /// <summary>
        /// The checked values, in list order. Setting it checks the given values, moves them to the
        /// top in the given order and unchecks the others.
        /// </summary>
        [Browsable(false)]
        public Array RawValue
        {
            get
            {
                List<object> res = new List<object>();
                // CheckedItems follows list order, so the result is the checked values in their
                // current order.
                foreach (object o in _Liste.CheckedItems)
                    res.Add(o);
                return res.ToArray();
            }
            set
            {
                List<KeyValuePair<object, bool>> ordre = new List<KeyValuePair<object, bool>>();
                List<object> choisis = new List<object>();
                if (value != null)
                    foreach (object o in value)
                        choisis.Add(o);
                // Values are matched by Equals, and Order skips a value the list lacks or one
                // given twice. With A, B, C where B is checked, setting [C, A] gives C and A
                // checked at the top, then B unchecked.
                foreach (object o in choisis)
                    ordre.Add(new KeyValuePair<object, bool>(o, true));
                foreach (object o in _Liste.Items)
                    if (!choisis.Contains(o))
                        ordre.Add(new KeyValuePair<object, bool>(o, false));
                Order = ordre;
            }
        }

        /// <summary>
        /// Every value in list order with its check. Setting it keeps only the values the list
        /// holds, the others follow unchecked in their current order.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<KeyValuePair<object, bool>> Order
        {
            get
            {
                List<KeyValuePair<object, bool>> res = new List<KeyValuePair<object, bool>>();
                for (int i = 0; i < _Liste.Items.Count; i++)
                    res.Add(new KeyValuePair<object, bool>(_Liste.Items[i], _Liste.GetItemChecked(i)));
                return res;
            }
            set
            {
                // A snapshot of the current items; each matched pair takes its item out, so
                // whatever remains keeps its old order.
                List<object> restants = new List<object>();
                foreach (object o in _Liste.Items)
                    restants.Add(o);
                _Chargement = true;
                try
                {
                    _Liste.Items.Clear();
                    if (value != null)
                        foreach (KeyValuePair<object, bool> kv in value)
                        {
                            // IndexOf uses Equals; a key not in the list, or given a second time,
                            // is skipped.
                            int pos = restants.IndexOf(kv.Key);
                            if (pos < 0) continue;
                            _Liste.Items.Add(restants[pos], kv.Value);
                            restants.RemoveAt(pos);
                        }
                    foreach (object o in restants)
                        _Liste.Items.Add(o, false);
                }
                finally
                {
                    _Chargement = false;
                }
                // Raised once, after the whole list is rebuilt, even when nothing changed.
                CheckChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The checked values as text, separated by ", ".</summary>
        [Browsable(false)]
        public string Value
        {
            get
            {
                List<string> res = new List<string>();
                foreach (object o in RawValue)
                    res.Add(o.ToString());
                return string.Join(", ", res);
            }
            set
            {
                List<object> choisis = new List<object>();
                // The text is split on commas and each part is trimmed and matched against each
                // item's text. Several items with the same text are all chosen, each once.
                foreach (string s in (value ?? "").Split(','))
                    foreach (object o in _Liste.Items)
                        if (o.ToString() == s.Trim() && !choisis.Contains(o))
                            choisis.Add(o);
                RawValue = choisis.ToArray();
            }
        }

        private void Deplacer(int Sens)
        {
            int i = _Liste.SelectedIndex;
            int j = i + Sens;
            // No selection, or a move past either end, does nothing; for example, moving the first
            // item up gives j = -1.
            if (i < 0 || j < 0 || j >= _Liste.Items.Count) return;
            object o = _Liste.Items[i];
            bool coche = _Liste.GetItemChecked(i);
            _Chargement = true;
            try
            {
                _Liste.Items.RemoveAt(i);
                _Liste.Items.Insert(j, o);
                // Removing and inserting the item loses its check state and selection, so both are
                // put back.
                _Liste.SetItemChecked(j, coche);
                _Liste.SelectedIndex = j;
            }
            finally
            {
                _Chargement = false;
            }
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Liste_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_Chargement) return;
            // ItemCheck comes before the check changes: the event is raised once it is applied.
            BeginInvokeOrNow(() => CheckChanged?.Invoke(this, EventArgs.Empty));
        }

        private void BeginInvokeOrNow(Action A)
        {
            // BeginInvoke needs a window handle; without one the action runs at once, inside the
            // ItemCheck handler.
            if (IsHandleCreated) BeginInvoke(A);
            else A();
        }
    }
}
