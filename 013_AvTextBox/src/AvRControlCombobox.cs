/*
 * Wraps a general-purpose combo box as a grid cell editor whose items are added one by one by the
 * caller. Clear, Add, BeginUpdate and EndUpdate pass straight to the inner combo's item list. The
 * selection goes in and out through Donnee as a one-element array. A change of selection index
 * calls EnsureVisibleColumn and then raises DataChanged. Sizing, font and colour handling work as
 * in the enum variant, with the child resized on every Resize of the host.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using Object = System.Object;
using TemplateObjet;
using VegaControl;

namespace AvTextBox
{
    public class AvRControlComboBox : ControlSaisie, IHotModifiableCtrl
    {
        /// <summary>
        /// Typed as VComboBox, though the constructor stores an AvComboBoxEnum in it, so callers
        /// see only the base-type members.
        /// </summary>
        public VComboBox AvComboBox
        {
            get
            {
                return _AvComboBox;
            }
        }

        [Description("Valeur")]
        [Category("Données")]
        [Browsable(true)]
        [DefaultValue(0)]
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                }
            }
        }

        public override Font Font
        {
            get
            {
                return AvComboBox.Font;
            }
            set
            {
                AvComboBox.Font = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return AvComboBox.BackColor;
            }
            set
            {
                AvComboBox.BackColor = value;
            }
        }

        public void SelectToCorrect()
        {
        }

        /// <summary>
        /// Empties the list without raising DataChanged itself; any resulting index change reaches
        /// listeners through SelectedIndexChanged.
        /// </summary>
        public void Clear()
        {
            _AvComboBox.Items.Clear();
        }

        /// <summary>
        /// Items are formatter objects, and the selected one is what Donnee returns.
        /// </summary>
        public void Add(AvComboBoxEnum.ComboBoxFormatter Formater)
        {
            _AvComboBox.Items.Add(Formater);
        }

        /// <summary>
        /// Pair with EndUpdate around a batch of Add calls so the combo does not repaint after
        /// every item.
        /// </summary>
        public void BeginUpdate()
        {
            _AvComboBox.BeginUpdate();
        }

        public void EndUpdate()
        {
            _AvComboBox.EndUpdate();
        }

        public void OnDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The setter expects an object[] of length one or more and selects its first element; the
        /// getter wraps the current selection, which may be null.
        /// </summary>
        public override object Donnee
        {
            get
            {
                return new object[] { _AvComboBox.SelectedItem };
            }
            set
            {
                _AvComboBox.SelectedItem = ((object[])value)[0];
            }
        }

        public override int SelectionStart
        {
            get
            {
                return _AvComboBox.SelectionStart;
            }
            set
            {
            }
        }

        public override int SelectionLength
        {
            get
            {
                return _AvComboBox.SelectionLength;
            }
            set
            {
            }
        }

        /// <summary>
        /// Measures the description of the selected formatter item, or returns 0 with no selection.
        /// </summary>
        public override int TextLength
        {
            get
            {
                if (_AvComboBox.SelectedItem == null)
                {
                    return 0;
                }
                string value = EnumDescription.ReturnDescription(_AvComboBox.SelectedItem);
                return value.Length;
            }
        }

        public AvRControlComboBox()
        {
            _AvComboBox = new AvComboBoxEnum();
            InitializeComponent();

            // DropDownList keeps the editor to listed items only; it is set after
            // InitializeComponent but before the combo is added and sized.
            _AvComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += vSaisieNum_TextChanged;
        }

        /// <summary>
        /// EnsureVisibleColumn runs before DataChanged so handlers observe the cell already
        /// scrolled into view.
        /// </summary>
        private void vSaisieNum_TextChanged(object sender, EventArgs e)
        {
            EnsureVisibleColumn();
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "ComboBoxEnumSaisie";
            Resize += AvRControlNumerique_Resize;
            ResumeLayout(false);
        }

        private void AvRControlNumerique_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
        }

        private void ISize()
        {
            _AvComboBox.SetBounds(0, 0, Width, Height);
        }

        /// <summary>
        /// Same cell geometry as the enum editor: 2 pixels wider on each side and 1 pixel shorter
        /// at top and bottom, e.g. a 30-pixel-high cell at Y 20 becomes 28 high at Y 21.
        /// </summary>
        public override Rectangle DefBounds(Rectangle rectangle)
        {
            rectangle.Height -= 2;
            rectangle.Y++;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        public override void SelectEdit(BColumnHeader Column, int Ligne)
        {
        }

        private VComboBox _AvComboBox;
        private object _value;

        public event EventHandler DataChanged;
    }
}
