using System.ComponentModel;
using System.Windows.Forms;

namespace VegaControl
{
    public class VSplitContainer : SplitContainer
    {
        /// <summary>The orientation is one the user may change and that is kept with the user's settings.</summary>
        [DefaultValue(true)]
        public bool SavOrientation { get; set; } = true;

        /// <summary>The user may act on the splitter (move it, switch the orientation).</summary>
        [DefaultValue(true)]
        public bool Action { get; set; } = true;
    }
}
