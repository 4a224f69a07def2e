/*
 * Grid cell editor that hosts an AvComboBoxMap filling the whole control; ISize runs at
 * construction and on each Resize so the combo box follows the cell size. Font, BackColor,
 * selection and Donnee are passed through to the combo box, with Donnee wrapped in a one-item
 * object array. A change of selected index keeps the column visible and raises DataChanged. The
 * three constructors differ only in where the combo box comes from: created empty, created as a
 * drop-down list bound to a data source, or supplied by the caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VegaControl;
using Listes;
using TemplateObjet;
using System.Drawing;
using DalvaFen;

namespace AvTextBox
{
    public class AvRControlComboBoxMap : ControlSaisie, IHotModifiableCtrl
    {
        public AvComboBoxMap AvComboBox { get { return _AvComboBox; } }


        private object _value;
        private AvComboBoxMap _AvComboBox;

        [Description("Valeur"), Category("Données"), Browsable(true), DefaultValue(0)]
        public object Value
        {
            get { return _value; }
            set { if (_value != value) { _value = value; } }
        }
        public override Font Font { get { return _AvComboBox.Font; } set { _AvComboBox.Font = value; } }
        public override Color BackColor { get { return _AvComboBox.BackColor; } set { _AvComboBox.BackColor = value; } }

        /// <summary>
        /// Exchanges the selection as a one-item array; the setter reads only element 0, so an
        /// empty array throws and a non-array value fails the cast.
        /// </summary>
        public override object Donnee
        {
            get
            {
                return new object[] { _AvComboBox.SelectedItem };
            }
            set
            {
                object[] c = (object[])value;
                _AvComboBox.SelectedItem = c[0];
            }
        }
        public override int SelectionStart
        {
            get { return _AvComboBox.SelectionStart; }
            // Writes are discarded; only reads reach the combo box.
            set { }
        }
        public override int SelectionLength
        {
            get { return _AvComboBox.SelectionLength; }
            set { }
        }
        /// <summary>
        /// Length of the selected item's description from EnumDescription.ReturnDescription, or 0
        /// with no selection, rather than the length of any typed text.
        /// </summary>
        public override int TextLength
        {
            get
            {
                if (_AvComboBox.SelectedItem == null)
                    return 0;
                else
                    return EnumDescription.ReturnDescription(_AvComboBox.SelectedItem).Length;
            }
        }

        public AvRControlComboBoxMap()
        {
            _AvComboBox = new VegaControl.AvComboBoxMap();
            this.InitializeComponent();
            this.Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
        }

        public AvRControlComboBoxMap(System.Object dataSource)
        {
            _AvComboBox = new VegaControl.AvComboBoxMap();
            _AvComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // DataSource is set before the handler is attached at the end, so the index change
            // from this initial binding does not raise DataChanged.
            _AvComboBox.DataSource = dataSource;
            this.InitializeComponent();
            this.Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
        }

        public AvRControlComboBoxMap(AvComboBoxMap AvComboBox)
        {
            // The caller's combo box is adopted as it is and made a child of this control, so
            // ISize overwrites its size and position.
            _AvComboBox = AvComboBox;
            this.InitializeComponent();
            this.Controls.Add(_AvComboBox);
            _AvComboBox.BringToFront();
            ISize();
            TailleMin = 23;
            _AvComboBox.SelectedIndexChanged += new EventHandler(vSaisieNum_TextChanged);
        }

        /// <summary>
        /// Wired to SelectedIndexChanged: it scrolls the edited column into view before notifying
        /// listeners.
        /// </summary>
        private void vSaisieNum_TextChanged(object sender, EventArgs e)
        {
            EnsureVisibleColumn();

            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "ComboBoxMapSaisie";
            this.Resize += new System.EventHandler(this.AvRControlNumerique_Resize);
            this.ResumeLayout(false);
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
        /// Turns the cell rectangle into the editor bounds: 1 pixel in at top and bottom, 2 pixels
        /// wider on each side. Example: (10,20,100,24) becomes (8,21,104,22).
        /// </summary>
        public override Rectangle DefBounds(Rectangle rectangle)
        {
            rectangle.Height -= 2;
            rectangle.Y += 1;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        public override void SelectEdit(BColumnHeader Column, int Ligne)
        {
        }

        #region Region IHotModifiableCtrl Membres

        public event EventHandler DataChanged;

        public void SelectToCorrect()
        { }

        /// <summary>
        /// Lets outside code raise DataChanged with this control as sender, the same way a
        /// selection change does.
        /// </summary>
        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
