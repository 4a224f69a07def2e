/*
 * VCheckBox whose Selectable style is cleared, keeping it from taking focus.
 */
using System.Windows.Forms;

namespace Listes
{
    public class CheckBoxList : VegaControl.VCheckBox
    {
        public CheckBoxList()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
