/*
 * Collapsible group whose title button switches it between two states: collapsed, where only the
 * 22-pixel title shows, and expanded to the height saved at the last collapse. The click handler
 * keeps _Retracte, _HauteurDeployee and _MinimumDeploye in step. It raises Collapsed or Expanded
 * only once the new size and visibility are set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>
    /// A group that folds up to its title bar: a click on the title collapses it or expands it back
    /// to its height. Its controls go in vPanelContainer.
    /// </summary>
    public class VRetractGroup2 : VUserControl
    {
        public event EventHandler Collapsed;
        public event EventHandler Expanded;

        public VPanel vPanelContainer;
        private Button _Titre;
        private bool _Retracte;
        private int _HauteurDeployee;
        private Size _MinimumDeploye;

        public VRetractGroup2()
        {
            _Titre = new Button();
            _Titre.Dock = DockStyle.Top;
            _Titre.FlatStyle = FlatStyle.Flat;
            _Titre.FlatAppearance.BorderSize = 0;
            _Titre.TextAlign = ContentAlignment.MiddleLeft;
            _Titre.Height = 22;
            _Titre.TabStop = false;
            _Titre.Click += new EventHandler(_Titre_Click);
            vPanelContainer = new VPanel();
            vPanelContainer.Dock = DockStyle.Fill;
            vPanelContainer.Name = "vPanelContainer";
            // The Fill panel is added before the Top title because docking places the last added
            // control first. The title then takes the top strip and the panel fills what is left.
            Controls.Add(vPanelContainer);
            Controls.Add(_Titre);
        }

        [DefaultValue("")]
        public string Title
        {
            get { return _Titre.Text; }
            set { _Titre.Text = value; }
        }

        private void _Titre_Click(object sender, EventArgs e)
        {
            if (_Retracte)
            {
                _Retracte = false;
                MinimumSize = _MinimumDeploye;
                Height = _HauteurDeployee;
                vPanelContainer.Visible = true;
                if (Expanded != null) Expanded(this, EventArgs.Empty);
            }
            else
            {
                _Retracte = true;
                _HauteurDeployee = Height;
                _MinimumDeploye = MinimumSize;
                // The minimum height must drop to 0 before shrinking, or a minimum such as 150
                // would hold Height at 150 instead of the title's 22; expanding from a collapse at
                // height 200 with MinimumSize (100,150) gives back exactly 200 and (100,150).
                MinimumSize = new Size(MinimumSize.Width, 0);
                vPanelContainer.Visible = false;
                Height = _Titre.Height;
                if (Collapsed != null) Collapsed(this, EventArgs.Empty);
            }
        }
    }
}
