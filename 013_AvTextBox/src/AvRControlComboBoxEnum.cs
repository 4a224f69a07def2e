/*
 * Hosts an enum-backed drop-down inside a grid cell editor and reports selection changes to the
 * owner. The inner AvComboBoxEnum fills the whole control. The control forwards its font and
 * colour to it, and exchanges the selected item through Donnee as a one-element array. Each
 * constructor builds or takes the combo and adds it as a child. It then sizes the combo and
 * subscribes to its SelectedIndexChanged. That event first calls EnsureVisibleColumn and then
 * raises DataChanged, so listeners see the new selection only after the column has been scrolled
 * into view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using TemplateObjet;
using VegaControl;

namespace AvTextBox
{
    public class AvRControlComboBoxEnum : ControlSaisie, IHotModifiableCtrl
    {
        public AvComboBoxEnum AvComboBox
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

        public void OnDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The cell value travels as a one-element object array holding the selected item; the
        /// setter throws if given anything other than an object[] with at least one element.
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
        /// Reports the length of the selected item's enum description rather than of any typed
        /// text, giving 0 when nothing is selected.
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

        /// <summary>
        /// Leaves DropDownStyle and Enumeration at the combo's defaults, so the caller must
        /// configure the list afterwards through AvComboBox.
        /// </summary>
        public AvRControlComboBoxEnum()
        {
            _AvComboBox = new VegaControl.AvComboBoxEnum();
            InitializeComponent();

            Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += vSaisieNum_TextChanged;
        }

        /// <summary>
        /// Produces a fixed list: DropDownList blocks free text, and the combo receives the enum
        /// type by its assembly-qualified name.
        /// </summary>
        public AvRControlComboBoxEnum(Type Enumeration)
        {
            _AvComboBox = new VegaControl.AvComboBoxEnum();
            _AvComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _AvComboBox.Enumeration = Enumeration.AssemblyQualifiedName;
            InitializeComponent();

            Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += vSaisieNum_TextChanged;
        }

        /// <summary>
        /// Adopts a combo built elsewhere instead of creating one; it is reparented into this
        /// control and resized to fill it.
        /// </summary>
        public AvRControlComboBoxEnum(VegaControl.AvComboBoxEnum AvComboBox)
        {
            _AvComboBox = AvComboBox;
            InitializeComponent();
            Controls.Add(AvComboBox);
            AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            AvComboBox.SelectedIndexChanged += vSaisieNum_TextChanged;
        }

        /// <summary>
        /// Shared by every constructor, so any change of selection index raises DataChanged once.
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

        /// <summary>
        /// Stretches the combo over the full client area; called after construction and on each
        /// Resize so the child always tracks the host's size.
        /// </summary>
        private void ISize()
        {
            _AvComboBox.SetBounds(0, 0, Width, Height);
        }

        /// <summary>
        /// Widens the cell rectangle by 2 pixels on each side and trims 1 pixel from top and
        /// bottom, e.g. (10, 20, 100, 30) becomes (8, 21, 104, 28).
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

        private VegaControl.AvComboBoxEnum _AvComboBox;
        private object _value;

        public event EventHandler DataChanged;
    }
}
