/*
 * Dialog for choosing the parallel port name stored in a TOptionLPT. The combo box lists a
 * translated "none" entry first, then the detected ports. OK writes the choice directly into the
 * options object passed in.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using LoadResources;
namespace Port
{
    public partial class SaisieParamLPT : ObnoTor.VForm
    {
        TOptionLPT _OptionLPT;

        public SaisieParamLPT()
        {
            InitializeComponent();
            
            vComboBox1.Items.Add(LoadPack.Translate("Aucun"));
            foreach (string s in ListePortLPT())
            {
                vComboBox1.Items.Add(s);
            }
        }

        public SaisieParamLPT(TOptionLPT OptionLPT) : this()
        {
            _OptionLPT = OptionLPT;
            vComboBox1.SelectedItem = _OptionLPT.PortName;
            // A stored name missing from the detected list falls back to index 0, the "none"
            // entry.
            if ((string)vComboBox1.SelectedItem != _OptionLPT.PortName)
            {
                vComboBox1.SelectedIndex = 0;
            }
        }

        private void vAnnule_Click(object sender, EventArgs e)
        {
            Close();
        }

        public static List<string> ListePortLPT()
        {
            List<string> l = new List<string >();
            // Probes LPT1 to LPT8 and keeps each port whose status is not absent; a probe that
            // throws just skips that port.
            for (int i = 1; i <= 8; i++)
            {
                try
                {
                    if (OpenPort.xPort.IsPortAvailable(string.Format("LPT{0}", i)) != OpenPort.xPort.PortStatus.absent)
                    {
                        l.Add(string.Format("LPT{0}", i));
                    }
                }
                catch
                {
                }
            }
            return l;
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            // Writes into the caller's TOptionLPT, so no copy-back is needed; choosing the first
            // entry stores its translated text as the port name.
            _OptionLPT.PortName = (string)vComboBox1.SelectedItem;
            Close();
        }
    }
}
