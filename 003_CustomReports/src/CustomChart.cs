/*
 * Turns a chart description stored as XML in user parameters into chart data and hands that data
 * to a formatter. A description comes in through a constructor or GetConfigurationFor. Build
 * copies it into a work description and feeds the copy's queries, category field and series fields
 * to a SqlConnector. It then fetches rows and fills a CustomChartDataSet of string keys and
 * per-series string values, kept in _ChartResults. Date-typed charts group rows into day, week,
 * month or year buckets and average each bucket; other charts take one key per row and may cut the
 * rows down to _MaxData. RenderInto or BuildAndRender then pass the instance to an
 * ICustomChartFormater, so Build has to run before rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Concurrent;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using VegaControl.Droits.Metier;
using VegaControl.Infos;
using VegaControl;
using RepMetier;
using ManagedReports.DataConnectors;
using VReport;
using VReport.Constantes;
using DalvaFen;

namespace CustomReports
{
  public class CustomChart : SerializableXml<CustomChart>, IDisposable
  {
    /// <summary>
    /// Description as given or deserialized; Build reads it but writes only to the work copy.
    /// </summary>
    private Charts.CustomChartDesc _OriginalChartDescription;
    /// <summary>
    /// Rebuilt from the original on every Build, so the UID suffixes and _EntityType that Build
    /// writes never pile up across calls.
    /// </summary>
    private Charts.CustomChartDesc _WorkChartDescription;

    /// <summary>
    /// Null until a Build that has at least one query and one series; IsEmpty and ResultsSet read
    /// it.
    /// </summary>
    private Data.CustomChartDataSet _ChartResults;

    [System.Xml.Serialization.XmlElement("definition")]
    public Charts.CustomChartDesc ChartDescription { get { return _OriginalChartDescription; } set { _OriginalChartDescription = value; } }
    /// <summary>
    /// Null before the first Build.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Charts.CustomChartDesc WorkChartDescription { get { return _WorkChartDescription; } }

    public string GetChartName(System.Globalization.CultureInfo culture)
    {
      return _OriginalChartDescription._Title[culture];
    }
    public CustomChart()
    {
    }

    ~CustomChart()
    {
      Dispose();
    }

    public void Dispose()
    {

    }

    #region desc building

    public CustomChart(Charts.CustomChartDesc description)
    {
      _OriginalChartDescription = description;
    }

    /// <summary>
    /// Throws LException when the user parameter for chartName is missing or empty, because
    /// GetConfigurationFor then returns null.
    /// </summary>
    public CustomChart(IParamsValues userParams,string chartName)
      : this(CustomChart.GetConfigurationFor(userParams,chartName))
    {
      if(_OriginalChartDescription == null)
        throw new LException("Graphique {0} non trouvé",chartName);
    }

    /// <summary>
    /// Reads the XML from the user parameter named by GetParamName and parses it with
    /// LoadFromXMLWithError; a null or empty string yields null rather than an error.
    /// </summary>
    public static Charts.CustomChartDesc GetConfigurationFor(IParamsValues userParams,string configurationName)
    {
      Charts.CustomChartDesc result = null;
      string xmlDesc = userParams.GetString(CustomChart.GetParamName(configurationName));
      if (xmlDesc != null && xmlDesc != "")
      {
        result = SerializableXml<Charts.CustomChartDesc>.LoadFromXMLWithError(xmlDesc);
      }
      return result;
    }

    /// <summary>
    /// The name is upper-cased, so "sales" and "Sales" both map to CUSTOMCHART_DESCRIPTION_SALES.
    /// </summary>
    public static string GetParamName(string configurationName)
    {
      return "CUSTOMCHART_DESCRIPTION_" + configurationName.ToUpper();
    }

    /// <summary>
    /// Builds the hidden XMLObject parameter that GetConfigurationFor later reads. The title
    /// defaults to a French label with the chart name, and the category defaults to custom-charts.
    /// With no description, the stored value is an empty string.
    /// </summary>
    public static Param CreateParamsForChart(string chartName,string title = null,string category = null,Charts.CustomChartDesc description = null)
    {
      string xmlDesc = "";
      if (description != null)
        xmlDesc = description.ToXml();

      if (title == null || title == "")
        title = string.Format("Définition du graphique '{0}'", chartName);
      if (category == null || category == "")
        category = "custom-charts";

      return new Param(category,
                        GetParamName(chartName),
                        title,
                        ParamType.XMLObject,
                        xmlDesc,
                        ParamLocation.HideExport,
                        "");
    }


    #endregion
    #region Construction des données

    /// <summary>
    /// Copies the original through an XML round trip so Build can change the copy freely, then runs
    /// Clean on the copy; throws when no original description is set.
    /// </summary>
    private void CheckChart(ManagedReports.Elements.EMElementLibrary library)
    {
      if (_OriginalChartDescription == null)
      {
        throw new Exception(LoadPack.Translate("La définition du graphique personnalisé n'a pas été fournie"));
      }
      _WorkChartDescription = SerializableXml<Charts.CustomChartDesc>.LoadFromXML(_OriginalChartDescription.ToXml());

      _WorkChartDescription.Clean();
    }

    /// <summary>
    /// True until a Build has produced data; a Build that skips building leaves this unchanged.
    /// </summary>
    public bool IsEmpty { get { if(_ChartResults == null) return true; return false; } }

    public Data.CustomChartDataSet ResultsSet { get { if (_ChartResults == null) return null; return _ChartResults; } }

    /// <summary>
    /// Cette méthode construit les données du graphique
    /// </summary>
    public CustomChart Build(ContexteMetier context,ManagedReports.Elements.EMElementLibrary library,List<ManagedReports.DataConnectors.SqlConnector.ChampsRemplacement> Remplacement,params string[] filters)
    {
      // With no library, one is loaded from the database through the context.
      if(library == null)
        library = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(context,false);

      // Vérifications de base           
      CheckChart(library);

      // Suffix counter for field UIDs. The category field gets /0 and the series get /1, /2 and so
      // on; with no category field the series start at /0. Each field thus gets a distinct UID in
      // the connector.
      int queryGetUid = 0;

      Charts.CustomChartDesc d = _WorkChartDescription;
      // Unless there is at least one query and one series, nothing is fetched and _ChartResults
      // keeps its previous value.
      if (d._Queries != null && d._Queries.Length > 0 &&
           d._Series != null && d._Series.Length > 0)
      {
        var desc = new ConnectorDesc();
        List<ConnectorDesc.From> from = new List<ConnectorDesc.From>();
        foreach (var query in d._Queries)
        {
          string connectorEntitytType = query._EntityField;
          // One From entry per query, with its id, entity field, join, where clause and primary
          // flag.
          from.Add(new ConnectorDesc.From(query._Id, connectorEntitytType, query._Join, query._Where, query._Primary));
        }
        desc.FromQueries = from.ToArray();
        from = null;

        if (d._Field != null)
        {
          d._Field.UID += "/" + (queryGetUid++);
          d._Field.RequestId = "*";
          desc.Fields.Add(d._Field);
        }
        foreach (var data in d._Series)
        {
          data._Field.UID += "/" + queryGetUid++;
          desc.Fields.Add(data._Field);
        }

        ManagedReports.DataConnectors.GenericConnector connector = new ManagedReports.DataConnectors.SqlConnector(library, context.Rights, Remplacement);

        connector.Init(desc);

        // When the category field's element type is known, it replaces the description's
        // _EntityType and so picks the date branch or the per-row branch below.
        if(d._Field != null && d._Field.Element != null)
          d._EntityType = d._Field.Element.Type;


        // Stays null without a category field; each row's id then serves as its key.
        GenericConnector.FieldDataDefinition mainDataFieldDef = null;
        if(d._Field != null)
          mainDataFieldDef = connector.GetFieldDataDefinitionFor(d._Field);
        List<GenericConnector.FieldDataDefinition> seriesDataFieldDef = new List<GenericConnector.FieldDataDefinition>();
        foreach(var desc2 in d._Series)
        {
          seriesDataFieldDef.Add(connector.GetFieldDataDefinitionFor(desc2._Field));
        }

        if(d._SortFields != null)
          connector.Sort(library, d._SortFields);

        IEnumerable<RepMetier.MetierData> rawResults = connector.FetchDatas(context,0,-1);

        Data.CustomChartDataSet resultSet = new Data.CustomChartDataSet();
        resultSet.RenderCulture = context.UserParams.ProfilCulture;
        resultSet.Chart = this;

        // Date branch: each series walks all rows again and sets each row's date to its bucket by
        // that series' _DateSmoothing. It averages the non-null values per bucket, and the union
        // of buckets across series becomes the key list.
        if(d._EntityType == ElementFieldType.DATETIME)
        {
          HashSet<DateTime> Keys = new HashSet<DateTime>();
          List<Dictionary<DateTime,decimal>> SeriesData = new List<Dictionary<DateTime, decimal>>();
          int seriesIndex = 0;
          foreach(var currentSerie in d._Series)
          {
            Dictionary<DateTime,decimal> dicData = new Dictionary<DateTime,decimal>();
            Dictionary<DateTime,int> dicCount = new Dictionary<DateTime,int>();
            foreach(MetierData revi in rawResults)
            {
              context.ProgressTraitment.CancelCheck();
              // The row id is the date; it may arrive as a DateTime, as an SQL date string or as
              // another convertible value.
              object revi_data = revi.GetId();
              DateTime currentDate;
              if(revi_data is DateTime)
                currentDate = (DateTime)revi_data;
              else if(revi_data is string)
                currentDate = StringSQL.FromSQLDateTime((string)revi_data);
              else
                currentDate = Convert.ToDateTime(revi_data);

              // Buckets are set at fixed dates so records fall together: weekly goes back to the
              // Monday at midnight, monthly uses day 15 (e.g. 3 March 2021 -> 15
              // March 2021), yearly uses 15 June.
              switch(currentSerie._DateSmoothing)
              {
                // Daily drops the time of day; a smoothing value matching no case keeps the date
                // as read, time included.
                case Charts.CCDateSmoothing.Daily:
                  currentDate = new DateTime(currentDate.Year,currentDate.Month,currentDate.Day);
                  break;
                // A Wednesday at 14:00 becomes that Wednesday at midnight, then steps back two
                // days to the Monday.
                case Charts.CCDateSmoothing.Weekly:
                  currentDate = currentDate.Date;
                  while(currentDate.DayOfWeek != DayOfWeek.Monday)
                    currentDate = currentDate.AddDays(-1);
                  break;
                case Charts.CCDateSmoothing.Monthly:
                  currentDate = new DateTime(currentDate.Year,currentDate.Month,15);
                  break;
                case Charts.CCDateSmoothing.Yearly:
                  currentDate = new DateTime(currentDate.Year,6,15);
                  break;
              }
              var value = seriesDataFieldDef[seriesIndex].GetRawData(context,revi,null,true);
              // Null values are skipped and not counted, so they don't pull the average down.
              if(value != null)
              {
                if(!dicData.ContainsKey(currentDate))
                {
                  dicData.Add(currentDate,0);
                  dicCount.Add(currentDate,0);
                }
                dicCount[currentDate]++;
                dicData[currentDate] += Convert.ToDecimal(value);
              }
            }
            foreach(var key in dicData.Keys.ToArray())
            {
              // Sum divided by count: values 10 and 20 in one bucket give 30 / 2 = 15.
              dicData[key] = dicData[key] / dicCount[key];
              if(!Keys.Contains(key))
                Keys.Add(key);
            }
            SeriesData.Add(dicData);
            seriesIndex++;
          }
          // Keys go out in the HashSet's enumeration order, with no sort applied here; each series
          // gets one slot per key.
          resultSet.Keys = new string[Keys.Count];
          resultSet.SeriesData = new string[seriesDataFieldDef.Count][];
          for(int si = 0; si < resultSet.SeriesData.Length;si++)
            resultSet.SeriesData[si] = new string[Keys.Count];
          int dataIndex = 0;
          foreach(var currentKey in Keys)
          {
            resultSet.Keys[dataIndex] = StringSQL.FormatSQLDate(currentKey);
            for(int si = 0; si < resultSet.SeriesData.Length;si++)
            {
              if(SeriesData[si].ContainsKey(currentKey))
              {
                // Two decimals in the invariant culture, so 15 becomes "15.00" whatever the user's
                // culture; a series with no value in this bucket gets null.
                resultSet.SeriesData[si][dataIndex] = string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0:F2}",SeriesData[si][currentKey]);
              }
              else
              {
                resultSet.SeriesData[si][dataIndex] = null;
              }
            }
            dataIndex++;
          }
        }
        else
        {
          // Counts the rows by a full pass over rawResults, which is walked again below.
          int nbDatas = 0;
          foreach(var data in rawResults)
          {
            nbDatas++;
          }
          // Too many rows: rank them by the first series' value and keep the ids chosen by
          // _MaxDataMethod.
          if(nbDatas > d._MaxData)
          {
            // Il va falloir filtrer cette liste maintenant
            List<MetierData> temp = new List<MetierData>(rawResults);

            GenericConnector.FieldDataDefinition sortDef = seriesDataFieldDef[0];
            // Ascending by value; a null value sorts before any number, and two nulls compare
            // equal.
            temp.Sort((a,b) =>
            {
              var data_a = sortDef.GetRawData(context,a,null,true);
              var data_b = sortDef.GetRawData(context,b,null,true);
              if(data_a != null && data_b != null)
              {
                decimal value_a = Convert.ToDecimal(data_a);
                decimal value_b = Convert.ToDecimal(data_b);
                if(value_a > value_b)
                  return 1;
                if(value_a < value_b)
                  return -1;
              }
              else
              {
                if(data_a == null && data_b != null)
                  return -1;
                if(data_b == null && data_a != null)
                  return 1;
              }
              return 0;
            });
            // On peut maintenant tailler notre liste
            HashSet<object> kept = new HashSet<object>();
            // A method value matching none of these cases leaves kept empty, so no rows remain.
            switch(d._MaxDataMethod)
            {
              // Max keeps the top _MaxData: with 10 rows and _MaxData 4, indexes 6 to 9.
              case Charts.CCOtherDataSelections.Max:
                for(int index = temp.Count-d._MaxData;index < temp.Count;index++)
                {
                  kept.Add(temp[index].GetId());
                }
                break;
              case Charts.CCOtherDataSelections.Min:
                for(int index = 0;index < d._MaxData;index++)
                {
                  kept.Add(temp[index].GetId());
                }
                break;
              // With _MaxData 5, this keeps the 2 lowest (5 / 2) and the 3 highest (5 - 2).
              case Charts.CCOtherDataSelections.HalfMinHalfMax:
                int first = d._MaxData/2;
                for(int index = 0;index < first;index++)
                {
                  kept.Add(temp[index].GetId());
                }
                first = d._MaxData - first;
                for(int index = temp.Count-first;index < temp.Count;index++)
                {
                  kept.Add(temp[index].GetId());
                }
                break;
            }
            temp = null;

            // Rows are kept by id and in their original order. Every row sharing an id with a kept
            // row stays, so nbDatas takes the filtered count rather than _MaxData.
            List<MetierData> filtered = new List<MetierData>();
            foreach(var data in rawResults)
            {
              if(kept.Contains(data.GetId()))
                filtered.Add(data);
            }
            rawResults = filtered;
            nbDatas = filtered.Count;
          }
          
          resultSet.Keys = new string[nbDatas];
          resultSet.SeriesData = new string[seriesDataFieldDef.Count][];
          for(int si = 0; si < resultSet.SeriesData.Length;si++)
            resultSet.SeriesData[si] = new string[nbDatas];

          {
            int dataIndex = 0;
            foreach(MetierData revi in rawResults)
            {
              context.ProgressTraitment.CancelCheck();
              string o = null;
              // Without a category field, the key is the id as text. DateTime ids of date-like
              // entity types use the "u" format, yyyy-MM-dd HH:mm:ssZ; other ids stay as
              // Convert.ToString gives them.
              if(mainDataFieldDef == null)
              {
                object id = revi.GetId();
                o = Convert.ToString(id);
                switch(d._EntityType)
                {
                  case ElementFieldType.EVENEMENT:
                  case ElementFieldType.REVISION:
                  case ElementFieldType.DATETIME:
                  case ElementFieldType.DATE:
                    if(id is DateTime)
                    {
                      DateTime dt = (DateTime)id;
                      o = dt.ToString("u");
                    }
                    break;
                }
              }
              else
              {
                // The category field's formatted value becomes the key.
                o = mainDataFieldDef.GetFormatedData(context,revi,null);
              }
              resultSet.Keys[dataIndex] = o;
              for(int si = 0; si < resultSet.SeriesData.Length;si++)
              {
                object rawData = seriesDataFieldDef[si].GetRawData(context,revi,null,true);
                if(rawData == null)
                {
                  resultSet.SeriesData[si][dataIndex] = null;
                }
                else
                {
                  // Same invariant two-decimal text as the date branch; a null raw value stays
                  // null.
                  resultSet.SeriesData[si][dataIndex] = string.Format(System.Globalization.CultureInfo.InvariantCulture,"{0:F2}",rawData);
                }
              }
              dataIndex++;
            }
          }

        }
        // Replaces any earlier result; reached only when data was built.
        _ChartResults = resultSet;
      }

      return this;
    }
    /// <summary>
    /// Falls back to the user's profile culture when none is given; the formatter receives this
    /// instance, whose ResultsSet Build filled.
    /// </summary>
    public void RenderInto(ContexteMetier context,ICustomChartFormater formater,System.Globalization.CultureInfo renderCulture = null)
    {
      if(renderCulture == null)
        renderCulture = context.UserParams.ProfilCulture;
      formater.DefineChart(this,renderCulture);
    }
    #endregion
    #region Construction jqPlot

    /// <summary>
    /// Builds, then writes through a new jqPlot formatter over outputStream and returns that
    /// formatter to the caller.
    /// </summary>
    public CustomChartJqPlotFormater BuildAndRender(ContexteMetier context,ManagedReports.Elements.EMElementLibrary library,List<ManagedReports.DataConnectors.SqlConnector.ChampsRemplacement> Remplacement,System.IO.Stream outputStream,System.Globalization.CultureInfo renderCulture = null)
    {
      Build(context,library,Remplacement);

      CustomChartJqPlotFormater formater = new CustomChartJqPlotFormater(context.UserParams,outputStream);

      RenderInto(context,formater,renderCulture);

      return formater;
    }
    /// <summary>
    /// Same as the Stream overload, but always renders with the profile culture.
    /// </summary>
    public CustomChartJqPlotFormater BuildAndRender(ContexteMetier context,ManagedReports.Elements.EMElementLibrary library,List<ManagedReports.DataConnectors.SqlConnector.ChampsRemplacement> Remplacement,System.IO.TextWriter outputStream)
    {
      Build(context,library,Remplacement);

      CustomChartJqPlotFormater formater = new CustomChartJqPlotFormater(context.UserParams,outputStream);

      RenderInto(context,formater);

      return formater;
    }

    /// <summary>
    /// Charge un environnement sql
    /// Construit les données
    /// Ecrit dans outputStream les données construites
    /// </summary>
    public CustomChartJqPlotFormater LoadEnvBuildAndRender(ContexteMetier context,System.IO.Stream outputStream,List<ManagedReports.DataConnectors.SqlConnector.ChampsRemplacement> Remplacement)
    {
      // A null library makes Build load one from the database.
      return BuildAndRender(context,null,Remplacement,outputStream);
    }
    public CustomChartJqPlotFormater LoadEnvBuildAndRender(ContexteMetier context,System.IO.TextWriter outputStream,List<ManagedReports.DataConnectors.SqlConnector.ChampsRemplacement> Remplacement)
    {
      return BuildAndRender(context,null,Remplacement,outputStream);
    }

    #endregion
  }
}
