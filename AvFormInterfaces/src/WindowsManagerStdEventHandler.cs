using System.Windows.Forms;

namespace AvFormInterfaces
{
    /// <summary>
    /// Raised by the window manager when a window opens or closes; setting Cancel refuses it.
    /// </summary>
    public delegate void WindowsManagerStdEventHandler(Form Window, out bool Cancel);
}
