using System.ComponentModel;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>A panel placed in a flow of panels.</summary>
    public class VPanelFlow : VPanel
    {
        /// <summary>Position of the panel in its flow; -1 keeps the place it was given.</summary>
        [DefaultValue(-1)]
        public int ListPos { get; set; } = -1;

        /// <summary>Width the panel never goes under.</summary>
        [DefaultValue(1)]
        public int MinWidth
        {
            get { return MinimumSize.Width; }
            set { MinimumSize = new System.Drawing.Size(value, MinimumSize.Height); }
        }
    }

    public class VFlowLayoutPanel : FlowLayoutPanel
    {
    }
}
