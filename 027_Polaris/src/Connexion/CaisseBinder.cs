/*
 * Dialog asking for the register number to bind to this machine, picked in a spinner limited to
 * 1–99; OK closes it with DialogResult.OK and NoCaisse exposes the pick as an int.
 */
using System;
using System.Windows.Forms;

namespace Polaris.Connexion
{
    public partial class CaisseBinder : ObnoTor.VForm
    {
        public int NoCaisse {
            get {
                try {
                    return System.Convert.ToInt32(vNoCaisse.Value);
                }
                catch
                {
                    // 0 lies outside the spinner's range, so it marks a failed conversion.
                    return 0;
                }
            }
        }
        public CaisseBinder()
        {
            InitializeComponent();
        }

        private void vSeparator1_Click(object sender, EventArgs e)
        {

        }

        private void vButtonOK_Click(object sender, EventArgs e)
        {

        }

       
    }
}
