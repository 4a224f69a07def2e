using System;
using RepGestionBase;
using RepGestionSQL;
using LoadResources;
using DalvaFen;
using norroZo.Utilitaire;
using TemplateObjet;

namespace evroBex
{
    /// <summary>
    /// Settings holding a reference date; DateRef defaults to the time the object is created.
    /// </summary>
    public class CronArgsGrandTotalPeriode :TemplateObjet.SerializableXml<CronArgsGrandTotalPeriode>
    {
        // Date pour recuperer la periode en cours
        public DateTime DateRef = DateTime.Now;
    }
    
    
}
