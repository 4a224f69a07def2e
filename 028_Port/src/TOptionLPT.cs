/*
 * Serializable parallel-port options that default to LPT1 and mark their port type as LPT. They
 * create the matching LPT port, describe themselves as text, and open a settings dialog that edits
 * this object in place.
 */
using System;
using System.Windows.Forms;
using Port.OpenPort;

namespace Port
{
    [Serializable]
    public class TOptionLPT : TOptionPort
    {
        public string PortName = "LPT1";

        public TOptionLPT()
        {
            // InitPort in LPT accepts only options whose TypeDePort is LPT, so this value must
            // stay set.
            TypeDePort = TypeDePort.LPT;
        }

        public override IPort CreatePort()
        {
            return new LPT(this);
        }

        public override string ParamToString()
        {
            return LoadResources.LoadPack.StringFormat("Port {0}", PortName);
        }

        public override void Param(Form Parent)
        {
            SaisieParamLPT s = new SaisieParamLPT(this);
            // Relays the dialog's parent-reactivated event as this object's own, after the dialog
            // has possibly changed PortName.
            s.ApresParentReactive += new EventHandler(s_ApresParentReactive);
            s.ShowOwned(Parent);
        }

        void s_ApresParentReactive(object sender, EventArgs e)
        {
            OnApresParentReactive();
        }

        public override bool IsParametrage
        {
            get
            {
                return true;
            }
        }

        public override TypePortParam TypePortParam
        {
            get
            {
                return TypePortParam.Lpt;
            }
        }
    }
}
