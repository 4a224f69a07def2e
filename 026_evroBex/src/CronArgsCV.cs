/*
 * Argument type with no fields, used as the configuration type of TacheCronControleVentes.
 */
namespace evroBex
{
    public class CronArgsCV : TemplateObjet.SerializableXml<CronArgsCV>
    {
        public CronArgsCV()
        {
               
        }

    }
}
