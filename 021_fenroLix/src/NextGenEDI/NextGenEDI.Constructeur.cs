/*
 * Instance state and the constructor, which loads the named message template from resources and
 * records whether line breaks in the file are ignored.
 */
using fenroLix.NextGenEDI.Structure;
using RepGestionBase;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;

namespace fenroLix.NextGenEDI {
    public partial class NextGenEDI
    {
        int _MaxCount = 0;
        Messages _Messages;
        ContexteMetier _ContexteMetier;
        internal bool _SansSeg;
        internal bool _SansSousSeg;
        bool _IgnoreCFLF;
        UNA _UNA;

        List<OrdreNewLigne> _OrdreNewLigne = new List<OrdreNewLigne>();
        List<List<string>> _OrdreCalculer = new List<List<string>>();

        ParametreNextGenEDI _Parametre = new ParametreNextGenEDI();
        /// <summary>
        /// Used for both the separator read and the parse until SetEncoding replaces it.
        /// </summary>
        Encoding __Encoding = Encoding.Default;

		public NextGenEDI(string MessageXML, bool IgnoreCFLF)
        {
            _Messages = Messages.LoadFromRecourceXML(MessageXML+ ".xml");
            _IgnoreCFLF = IgnoreCFLF;
        }
    }
}
