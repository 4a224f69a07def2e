using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    public class VDateTimePicker : DateTimePicker, IHotModifiableCtrl
    {
        public event EventHandler DataChanged;

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        public void SelectToCorrect()
        {
            Focus();
        }
    }

    /// <summary>A button that a click does not give the focus to, so the focus stays in the field being typed.</summary>
    public class BoutonSansFocus : VButton
    {
        public BoutonSansFocus()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }

    public class VTimer : Timer
    {
    }

    public class VLinkLabel : LinkLabel
    {
    }

    public class VWebBrowser : WebBrowser
    {
    }

    public class VCheckedListBox : CheckedListBox
    {
    }

    public class VProgressBar : ProgressBar
    {
    }

    /// <summary>Order of a list's items.</summary>
    public enum TypeTriEnum
    {
        /// <summary>Items kept in the order they are given.</summary>
        No = 0
    }

    /// <summary>List view whose colours (alternate lines, grid, selection) are set by the form.</summary>
    public class VListView : ListView
    {
        public Color BackColor_ligne1 { get; set; } = SystemColors.Window;
        public Color BackColor_ligne2 { get; set; } = SystemColors.Window;
        public Color ForeColor_ligne1 { get; set; } = SystemColors.WindowText;
        public Color ForeColor_ligne2 { get; set; } = SystemColors.WindowText;
        public Color ColorDisable { get; set; } = SystemColors.GrayText;
        public Color ColorGrille { get; set; } = Color.LightGray;
        public Color ColorSelectContour { get; set; } = SystemColors.Highlight;
        public Color ColorSelectFond { get; set; } = SystemColors.Highlight;

        [DefaultValue(null)]
        public ImageList HeaderImageList { get; set; }
    }
}
