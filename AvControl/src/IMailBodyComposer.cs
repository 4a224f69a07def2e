using System.ComponentModel;
using System.Windows.Forms;
using VegaControl;

namespace AvControl
{
    /// <summary>The body of an internal message, typed over several lines.</summary>
    public class IMailBodyComposer : UserControl
    {
        private readonly VTextBox _Body = new VTextBox();

        public IMailBodyComposer()
        {
            _Body.Multiline = true;
            _Body.AcceptsReturn = true;
            _Body.ScrollBars = ScrollBars.Vertical;
            _Body.Dock = DockStyle.Fill;
            Controls.Add(_Body);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get { return _Body.Text; }
            set { _Body.Text = value ?? ""; }
        }
    }
}
