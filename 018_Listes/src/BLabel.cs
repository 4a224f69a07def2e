/*
 * A Windows Forms label that recolors itself under the mouse and resizes its height to fit its
 * text when the font changes. Setting Desactivation freezes the colors, but the resize on font
 * changes still happens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Parametre;
using VegaControl.Block;
namespace Listes
{
    public class BLabel : Label
    {
        bool _Desactivation;
        public bool Desactivation
        {
            get { return _Desactivation; }
            set { _Desactivation = value; }
        }
        public BLabel()
        {
            InitializeComponent();
            // Outside design mode the text starts in Snow, the same color MouseLeave restores.
            if (!Params.DesignMode)
                ForeColor = Color.Snow;
        }
        void InitializeComponent()
        {
            this.SuspendLayout();
            Padding = new Padding(8);
            this.TextAlign = ContentAlignment.MiddleLeft;

            FontChanged += new EventHandler(BLabel_FontChanged);
            MouseDown += new MouseEventHandler(BLabel_MouseDown);
            MouseEnter += new EventHandler(BLabel_MouseEnter);
            MouseLeave += new EventHandler(BLabel_MouseLeave);
            MouseUp += new MouseEventHandler(BLabel_MouseUp);
            this.ResumeLayout(false);


        }
        /// <summary>
        /// mhl_Souris  Label_MouseLeave
        /// <para>Label perd le focus souris</para>
        /// </summary>
        void BLabel_MouseLeave(object sender, EventArgs e)
        {
            // When Desactivation is true, the label keeps whatever colors it already has.
            if (!_Desactivation)
            {
                BackColor = MetroColor.FondFoncer();
                ForeColor = Color.Snow;
            }
        }
        void BLabel_MouseEnter(object sender, EventArgs e)
        {
            if (!_Desactivation)
            {
                BackColor = MetroColor.FondClair();
                ForeColor = Color.White;
            }
        }
        void BLabel_FontChanged(object sender, EventArgs e)
        {
            // Height is the measured text height plus vertical padding. With the 8-pixel padding
            // from InitializeComponent and text 15 pixels high, Height becomes 15 + 8 + 8 = 31.
            SizeF TailleMessage = Listes.BListView.GetMeasure(this, this.Font);
            Height = (int)TailleMessage.Height + Padding.Bottom + Padding.Top;
        }
        void BLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_Desactivation)
            {
                ForeColor = MetroColor.FondClair();
            } 
        }
        void BLabel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_Desactivation)
                ForeColor = Color.White;
        }
    }
}
