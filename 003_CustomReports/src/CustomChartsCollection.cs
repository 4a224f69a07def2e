/*
 * Fixes the shared definition loader to category 2 and to CustomChartDesc XML, and exposes one
 * static instance, ChartsCollection, so every caller shares one cache.
 */
using System.Data.SqlClient;
using System.Collections.Concurrent;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using RepGestionBase;
using VegaControl.Droits.Metier;
using VegaControl.Infos;
using VegaControl;
using RepMetier;
using ManagedReports.DataConnectors;
using VReport;
using DalvaFen;

namespace CustomReports
{
  public class CustomChartsCollection : CustomCollection<Charts.CustomChartDesc>
  {
    protected override int Category { get { return 2; } }
    protected override Charts.CustomChartDesc LoadFromXml(string xml)
    {
      return SerializableXml<Charts.CustomChartDesc>.LoadFromXML(xml);
    }

    public static readonly CustomChartsCollection ChartsCollection = new CustomChartsCollection();
  }
}
