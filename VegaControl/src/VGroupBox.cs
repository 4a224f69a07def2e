using System.Windows.Forms;

namespace VegaControl
{
    public class VGroupBox : GroupBox
    {
    }
}
