using System.Windows.Forms;

namespace VegaControl
{
    public partial class VUserControl : UserControl
    {
    }
}
