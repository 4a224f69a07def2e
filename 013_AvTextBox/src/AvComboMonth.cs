/*
 * A drop-down-only month picker whose item index is the month number: index 0 is an empty entry
 * meaning no month, indexes 1 to 12 hold the current culture's month names, and each selection
 * change raises DataChanged.
 */
using System;
using System.Globalization;
using VegaControl;

namespace AvTextBox
{
    /// <summary>Month picker: an empty line (0, month unknown) then the twelve month names; Value is the month number.</summary>
    public class AvComboMonth : VComboBox
    {
        public event EventHandler DataChanged;

        public AvComboMonth()
        {
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Items.Add("");
            for (int i = 1; i <= 12; i++)
                Items.Add(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(i));
            SelectedIndex = 0;
        }

        public int Value
        {
            get { return SelectedIndex < 0 ? 0 : SelectedIndex; }
            // Out-of-range values such as 13 or -1 select the empty entry, so Value then reads 0.
            set { SelectedIndex = value >= 0 && value <= 12 ? value : 0; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            DataChanged?.Invoke(this, e);
        }
    }
}
