/*
 * A horizontal scroll bar whose visibility is set by two flags: JamaisVisible forces it hidden,
 * and Actif shows it only while JamaisVisible is off. Height reads as zero while the bar is forced
 * hidden, so callers sizing around it leave no room for it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Listes
{
    internal class BHScrollBar : HScrollBar
    {
        private bool _JamaisVisible = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool JamaisVisible
        {
            get
            {
                return _JamaisVisible;
            }
            set
            {
                // Only a real change touches Visible, so setting the same value again leaves any
                // visibility set through Actif as it is.
                if (_JamaisVisible != value)
                {
                    _JamaisVisible = value;
                    if (_JamaisVisible)
                        Visible = false;
                    else
                        Visible = true;
                }
            }
        }
        private bool _Actif = false;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Actif
        {
            get
            {
                return _Actif;
            }
            set
            {
                _Actif = value;
                // Setting Actif to false hides the bar, and so does any set while JamaisVisible is
                // on.
                if (!_JamaisVisible && _Actif)
                {
                    if (!Visible)
                    {
                        Visible = true;
                        // Update paints the newly shown bar at once instead of waiting for the
                        // next paint pass.
                        Update();
                    }

                }
                else
                    Visible = false;
            }
        }
        /// <summary>
        /// This hides Control.Height rather than overriding it, so the zero is seen only through a
        /// BHScrollBar reference.
        /// </summary>
        public new int Height
        {
            get
            {
                if (!_JamaisVisible)
                    return base.Height;
                else
                    return 0;
            }
            set
            {
                base.Height = value;
            }
        }
        public BHScrollBar()
        {
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, false);
            InitializeComponent();
        }
        private void InitializeComponent()
        {
        }
    }
}
