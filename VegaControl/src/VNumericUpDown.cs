using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace VegaControl
{
    public class VNumericUpDown : NumericUpDown, IHotModifiableCtrl
    {
        public event EventHandler DataChanged;

        private bool _SansBordure;

        public virtual new decimal Maximum
        {
            get { return base.Maximum; }
            set { base.Maximum = value; }
        }

        public virtual new decimal Minimum
        {
            get { return base.Minimum; }
            set { base.Minimum = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ValueInt
        {
            get { return (int)Value; }
            set { Value = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ValueDouble
        {
            get { return (double)Value; }
            set { Value = (decimal)value; }
        }

        /// <summary>When false the arrows (buttons and keys) leave the value as it is.</summary>
        [DefaultValue(true)]
        public bool ActionFleche { get; set; } = true;

        [DefaultValue(false)]
        public bool SansBordure
        {
            get { return _SansBordure; }
            set
            {
                _SansBordure = value;
                BorderStyle = value ? BorderStyle.None : BorderStyle.Fixed3D;
            }
        }

        public override void UpButton()
        {
            if (ActionFleche) base.UpButton();
        }

        public override void DownButton()
        {
            if (ActionFleche) base.DownButton();
        }

        /// <summary>The box the number is typed in.</summary>
        private TextBox Edit
        {
            get
            {
                foreach (Control c in Controls)
                    if (c is TextBox) return (TextBox)c;
                foreach (FieldInfo f in typeof(UpDownBase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    if (typeof(TextBox).IsAssignableFrom(f.FieldType))
                        return (TextBox)f.GetValue(this);
                return null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return Edit.SelectionStart; }
            set { Edit.SelectionStart = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return Edit.SelectionLength; }
            set { Edit.SelectionLength = value; }
        }

        [Browsable(false)]
        public int TextLength
        {
            get { return Text.Length; }
        }

        public void SelectAll()
        {
            Select(0, Text.Length);
        }

        /// <summary>Commits the typed text to the value.</summary>
        public void ForceSaisie()
        {
            ValidateEditText();
        }

        /// <summary>True when the typed text is a number within Minimum..Maximum.</summary>
        public bool IsValidating()
        {
            decimal d;
            if (!Fonctions.Nombres.Lire(Text, out d))
                return false;
            return d >= base.Minimum && d <= base.Maximum;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            OnDataChanged();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        public void SelectToCorrect()
        {
            Focus();
            Select(0, Text.Length);
        }
    }
}
