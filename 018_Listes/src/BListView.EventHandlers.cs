/*
 * Declares the callback signatures BListView uses to report tree check-state changes and right
 * clicks, passing the list itself.
 */
using System.Windows.Forms;
using TemplateObjet;

namespace Listes
{
    public partial class BListView : System.Windows.Forms.Control, IUpdateIU
    {
        public delegate void TreeCheckStateChangeEventHandler(BListView Parent, TreeCheckStateChangeEventArgs Args);

        public delegate void RightClickEventHandler(BListView Source, RightClickEventArgs args);
    }
}
