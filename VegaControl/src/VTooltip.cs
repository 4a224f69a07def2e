/*
 * ToolTip subclass that adds no members and behaves as ToolTip.
 */
using System.Windows.Forms;

namespace VegaControl
{
    public class VTooltip : ToolTip
    {
    }
}
