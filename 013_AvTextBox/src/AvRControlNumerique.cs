/*
 * Grid cell editor wrapping a VNumericUpDown that fills the control and is resized through ISize
 * on each Resize. Donnee, font, colour and text selection pass straight to the inner control, with
 * Donnee run through BListView.ConvertDouble on the way in. A value change keeps the column
 * visible and raises DataChanged. When an edit starts, SelectEdit picks the decimal places from
 * the column format and selects the text; OnValidating calls ForceSaisie and then reports the
 * inner control's validation result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using VegaControl;
using Listes;
using DalvaFen;
using Parametre;

namespace AvTextBox
{
    public class AvRControlNumerique : ControlSaisie, IHotModifiableCtrl
    {
        public VNumericUpDown AvNumerique { get { return _AvNumerique; } }

        private double _value;
        private VNumericUpDown _AvNumerique;

        [Description("Valeur"), Category("Données"), Browsable(true), DefaultValue(0)]
        public double Value
        {
            get { return _value; }
            set { if (_value != value) { _value = value; } }
        }
        public override Font Font { get { return _AvNumerique.Font; } set { _AvNumerique.Font = value; } }
        public override Color BackColor { get { return _AvNumerique.BackColor; } set { _AvNumerique.BackColor = value; } }

        public override object Donnee
        {
            get
            {
                return _AvNumerique.ValueDouble;
            }
            set
            {
                _AvNumerique.ValueDouble = BListView.ConvertDouble(value);
            }
        }
        public override int SelectionStart
        {
            get { return _AvNumerique.SelectionStart; }
            set { _AvNumerique.SelectionStart = value; }
        }
        public override int SelectionLength
        {
            get { return _AvNumerique.SelectionLength; }
            set { _AvNumerique.SelectionLength = value; }
        }
        public override int TextLength
        {
            get
            {
                return _AvNumerique.TextLength;
            }
        }

        public AvRControlNumerique()
        {
            _AvNumerique = new VegaControl.VNumericUpDown();
            this.InitializeComponent();
            // Upper bound raised to decimal.MaxValue so entered values have no practical cap;
            // derived editors such as the percentage one narrow it again after this constructor
            // runs.
            _AvNumerique.Maximum = decimal.MaxValue;
            _AvNumerique.SansBordure = true;
            _AvNumerique.ActionFleche = false;
            this.Controls.Add(_AvNumerique);
            _AvNumerique.BringToFront();
            ISize();
            TailleMin = 20;
            _AvNumerique.ValueChanged += new EventHandler(vSaisieNum_TextChanged);
        }

        /// <summary>
        /// The default constructor runs first, so the decimal places given here replace the inner
        /// control's default.
        /// </summary>
        public AvRControlNumerique(int DecimalPlaces)
            : this()
        {
            _AvNumerique.DecimalPlaces = DecimalPlaces;
        }

        /// <summary>
        /// Wired to the inner control's ValueChanged: it scrolls the column into view, then
        /// notifies DataChanged listeners.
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
            this.Name = "EditBoxSaisie";
            this.Resize += new System.EventHandler(this.AvRControlNumerique_Resize);
            this.ResumeLayout(false);
        }

        private void AvRControlNumerique_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
            _AvNumerique.SelectAll();
        }

        private void ISize()
        {
            _AvNumerique.SetBounds(0, 0, Width, Height);
        }

        public override Rectangle DefBounds(Rectangle rectangle)
        {
            // Same adjustment as the other editors: 1 pixel in at top and bottom and 2 pixels
            // wider on each side. For example, (0,0,50,20) becomes (-2,1,54,18).
            rectangle.Height -= 2;
            rectangle.Y += 1;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        public override bool OnValidating()
        {
            // Order matters: ForceSaisie runs before IsValidating, whose result is returned to the
            // caller.
            _AvNumerique.ForceSaisie();
            return _AvNumerique.IsValidating();
        }

        public override void SelectEdit(BColumnHeader Column, int Ligne)
		{
			
			// Integer, Euro and thousands-separated integer columns edit with 0 decimals, Poids
			// and Force use the user's TailleDecimal, and Pourcentage uses 2. Any other format
			// keeps whatever decimal places were last set, including by an earlier SelectEdit. A
			// null Column throws here.
			if ( (Column.FormatChamp == ColumnCasing.NombreEntier) || (Column.FormatChamp == ColumnCasing.Euro) || (Column.FormatChamp == ColumnCasing.IntAvecSeparationDeMilliers) )
            {
                _AvNumerique.DecimalPlaces = 0;
            }
			
			else if ( (Column.FormatChamp == ColumnCasing.Poids) || (Column.FormatChamp == ColumnCasing.Force) )
            {
                _AvNumerique.DecimalPlaces = CurrentUser.Params.LocalComportement.TailleDecimal;
            }
			
			else if ( Column.FormatChamp == ColumnCasing.Pourcentage )
            {
                _AvNumerique.DecimalPlaces = 2;
            }
			
            SelectAll();
        }

        #region Region IHotModifiableCtrl Membres

        public event EventHandler DataChanged;

        public void SelectToCorrect()
        { }

        /// <summary>
        /// Lets outside code raise DataChanged with this control as sender, as a value change does.
        /// </summary>
        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
