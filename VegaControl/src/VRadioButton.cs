/*
 * RadioButton subclass that adds no members and behaves as RadioButton.
 */
using System.Windows.Forms;

namespace VegaControl
{
    public class VRadioButton : RadioButton
    {
    }
}
