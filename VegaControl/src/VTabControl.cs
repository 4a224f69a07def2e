/*
 * TabControl and TabPage subclasses that add no members to their bases.
 */
using System.Windows.Forms;

namespace VegaControl
{
    public class VTabControl : TabControl
    {
    }

    public class VTabPage : TabPage
    {
    }
}
