/*
 * Guards against two CSTRights members sharing one underlying value: every ControlDroit
 * construction runs Control through the field initialiser, which throws logger.FENBEZO_Exception
 * on the first repeated value.
 */
using System;
using System.Collections.Generic;

namespace IOLicence
{
    public class ControlDroit
    {
        private bool _DroitOK = Control();
        private static bool Control()
        {
            Dictionary<CSTRights, bool> ok = new Dictionary<CSTRights, bool>();
            foreach (CSTRights value in Enum.GetValues(typeof(CSTRights)))
            {
                if (ok.ContainsKey(value))
                {
                    throw new logger.FENBEZO_Exception(16777278);
                }
                ok.Add(value, true);
            }
            return true;
        }
    }
}
