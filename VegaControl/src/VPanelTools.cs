using System.Drawing;
using VegaControl.Block;

namespace VegaControl
{
    /// <summary>Panel of a tool box docked at the side of a window, on the dark theme colour.</summary>
    public class VPanelTools : VPanel
    {
        public VPanelTools()
        {
            BackColor = MetroColor.FondFoncer();
            ForeColor = Color.White;
        }
    }
}
