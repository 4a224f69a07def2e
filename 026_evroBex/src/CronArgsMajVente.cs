/*
 * Configuration for TacheCronMajVentes; its ParameCaisse object supplies stores, register range
 * and update period.
 */
using TemplateObjet;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;

namespace evroBex
{
    public class CronArgsMajVente : TemplateObjet.SerializableXml<CronArgsMajVente>
    {
        public ParameCaisse ParameCaisse = new ParameCaisse();
    }
}
