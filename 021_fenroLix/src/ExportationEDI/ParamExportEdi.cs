/*
 * Bundles the cron export arguments and business context that the sales exporters read; the empty
 * constructor leaves both null until assigned.
 */
using fenroLix.TacheCron;
using RepGestionBase;
using RepMetier;

namespace fenroLix.ExportationEDI
{
    class ParamExportEdi
    {
        #region Property
        public CronArgsExportEDI CronArgsExportEDI;
        public ContexteMetier ContexteMetier;
        #endregion

        #region Constructor
        public ParamExportEdi()
        {                        
        }
        #endregion  
    }
}
