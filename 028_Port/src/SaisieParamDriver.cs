/*
 * Dialog that lists key/value pairs in a browse list and lets the user pick one, with a checkbox
 * for sending by email. The chosen pair is captured as a tuple on each valid selection change,
 * which also raises SelectionChanged, and again when OK is clicked. Callers read Selected and
 * Email after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Port
{
    public partial class SaisieParamDriver : ObnoTor.VForm
    {
        Tuple<string, object> _Selected;

        public event EventHandler SelectionChanged;

        public SaisieParamDriver()
        {
            InitializeComponent();
        }

        public SaisieParamDriver(string Explain)
        {
            InitializeComponent();
            vExplainations1.Text = Explain;
        }

        public List<Tuple<string, object>> Liste
        {
            get
            {
                return browse.Liste;
            }
            set
            {
                browse.Liste = value;
            }
        }

        /// <summary>
        /// The getter returns the last captured pair, or null if none was captured. The setter does
        /// not write _Selected; it only passes Item2 to the list, so a null value throws.
        /// </summary>
        public Tuple<string, object> Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                browse.GeneListe(value.Item2);
            }
        }

        public bool Email
        {
            get
            {
                return vCheckEmail.Checked;
            }
            set
            {
                vCheckEmail.Checked = value;
            }
        }

        private void vButtonTemplateOk_Click(object sender, EventArgs e)
        {
            // The result is OK even when nothing valid is selected; in that case _Selected keeps
            // its previous value.
            DialogResult = DialogResult.OK;
            if (browse.SelectValide())
            {
                // The first column becomes the string key through ToString, and the second is kept
                // as an untyped object.
                _Selected = new Tuple<string, object>(browse.SelectedItem.data[0].donnee.ToString(), browse.SelectedItem.data[1].donnee);
            }
            Close();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                _Selected = new Tuple<string, object>(browse.SelectedItem.data[0].donnee.ToString(), browse.SelectedItem.data[1].donnee);
                // Raised with null event arguments, and only after _Selected has been refreshed.
                if (SelectionChanged != null)
                    SelectionChanged(this, null);
            }
        }

        private void vCheckEmail_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the checkbox asks the list to signal a selection change again, so listeners
            // can react to the new Email value together with the current selection.
            browse.OnSelectedIndexChanged();
        }
    }
}
