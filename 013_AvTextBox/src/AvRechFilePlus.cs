using ObnoTor;
using System.Windows.Forms;

namespace AvTextBox
{
    /// <summary>
    /// Recherche de fichier avec fonctionnalité de déclenchement de la touche Plus
    /// </summary>
    public class AvRechFilePlus : AvRechFile
    {
        /// <summary>
        /// Raised with no arguments whenever the keypad plus key is pressed while this control has
        /// focus.
        /// </summary>
        public event HandlerPlusPressed PlusPressed;
        public delegate void HandlerPlusPressed();  

        public AvRechFilePlus()
            : base()
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only the keypad plus key (Keys.Add) is intercepted. Any other key, including a plus
        /// typed with a modifier, goes to the base search box unchanged.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // on gère le clic sur la touche Plus
                case Keys.Add:
                    {
                        // The key is consumed even when no handler is attached, so the plus sign
                        // is never typed into the box.
                        if (PlusPressed != null)
	                    {
                            PlusPressed();
	                    }
                        // Returning true marks the key as handled, so the base class and the text
                        // box never receive it.
                        return true;
                    }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
