/*
 * Defines the detail-level parameter as a serializable LevelParameter with no members of its own
 * beyond a constructor that calls the base.
 */
using System;
using VReport.ReportComponent.RenderComponent;
using VReport.Constantes;
using VReport.ReportDatas;
using System.Xml.Serialization;
using LoadResources;
using RepGestionBase.DataEngines;
using VReport.Configuration.Filtres;

namespace VReport.Configuration
{
    [Serializable()]
    public class DetailParameter : LevelParameter
    {
        public DetailParameter() : base() { }
    }
}
