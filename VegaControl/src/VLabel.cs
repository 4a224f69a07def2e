using System.ComponentModel;
using System.Windows.Forms;

namespace VegaControl
{
    public partial class VLabel : Label
    {
        /// <summary>
        /// True when the colours set on the label are its own and stay as set whatever the theme.
        /// </summary>
        [DefaultValue(false)]
        public bool ColorFix { get; set; }
    }
}
