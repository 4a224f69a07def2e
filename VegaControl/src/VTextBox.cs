using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    public partial class VTextBox : TextBox, IHotModifiableCtrl
    {
        /// <summary>Arguments of PressTabKey / PressTabEnter: Cancel keeps the focus in the box.</summary>
        public class EventArgTab : EventArgs
        {
            public bool Cancel { get; set; }
        }

        private const int WM_PAINT = 0x000F;

        private string _TextInterieur = "";
        private bool _SupportTransparency;

        /// <summary>Tab pressed in the box; the focus moves on unless the handler cancels.</summary>
        public event EventHandler<EventArgTab> PressTabKey;
        /// <summary>Enter pressed in the box.</summary>
        public event EventHandler<EventArgTab> PressTabEnter;
        public event EventHandler DataChanged;

        /// <summary>The colours set stay as set, even when the box is read-only or disabled.</summary>
        [DefaultValue(false)]
        public bool ForceColor { get; set; }

        [DefaultValue(false)]
        public bool SupportTransparency
        {
            get { return _SupportTransparency; }
            set
            {
                _SupportTransparency = value;
                SetStyle(ControlStyles.SupportsTransparentBackColor, value);
            }
        }

        /// <summary>Hint shown, greyed, inside the box while it is empty and without focus.</summary>
        [DefaultValue("")]
        public string TextInterieur
        {
            get { return _TextInterieur; }
            set
            {
                _TextInterieur = value ?? "";
                Invalidate();
            }
        }

        /// <summary>Characters refused when typed.</summary>
        [Browsable(false)]
        public HashSet<char> ForbidenChars { get; set; }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Tab && PressTabKey != null)
            {
                EventArgTab e = new EventArgTab();
                PressTabKey(this, e);
                if (e.Cancel)
                    return true;
            }
            else if (keyData == Keys.Enter && PressTabEnter != null)
            {
                EventArgTab e = new EventArgTab();
                PressTabEnter(this, e);
                if (e.Cancel)
                    return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Filtres.FiltreSaisie.Refuse(ForbidenChars, e.KeyChar))
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnDataChanged();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        /// <summary>Focuses the box with its whole text selected, for the user to correct it.</summary>
        public void SelectToCorrect()
        {
            Focus();
            SelectAll();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_TextInterieur.Length > 0) Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (_TextInterieur.Length > 0) Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && _TextInterieur.Length > 0 && TextLength == 0 && !Focused && IsHandleCreated)
            {
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, _TextInterieur, Font, ClientRectangle, SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.Top);
            }
        }
    }
}
