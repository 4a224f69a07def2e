/*
 * Session kinds as bits; All ORs the four together into 0x0F, and no member is zero.
 */
using System;

namespace DalvaFen.Utilitaires
{
    [Flags]
    public enum SessionType
    {
        NoSessionYet = 0x01,
        RepService = 0x02,
        FrontEnd = 0x04,
        SOAP = 0x08,
        All = NoSessionYet | RepService | FrontEnd | SOAP
    }

}
