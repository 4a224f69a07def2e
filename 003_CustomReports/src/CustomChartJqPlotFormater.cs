/*
 * Writes the JavaScript that builds a jqPlot chart from a CustomChart's description and result
 * set. The output is one `var <HtmlId>_serieN = [...]` array per series, then a
 * `$.jqplot('<HtmlId>', [...], {...})` call with title, pie or per-series settings, axes, legend,
 * highlighter and cursor options. A constructor or RenderInto picks the output writer, DefineChart
 * must supply the chart before Render reads it, and Render does all the writing in one pass. The
 * private helpers turn fields, field types and category keys into display text in _RenderCulture.
 * Render closes the writer afterwards only when this class created it from a Stream.
 */
using System;
using System.Security;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using LoadResources;
using TemplateObjet;
using TemplateObjet.API;
using EmbeddedHttpServer.Utils;
using ManagedReports.DataConnectors;
using VReport.Constantes;
using TemplateObjet.ParamsControl;
using CustomReports.Charts;
using DalvaFen;

namespace CustomReports
{
    /// <summary>
    /// Chart formatter that emits jqPlot script text; the "fax" report option is kept in
    /// _BlackAndWhiteMode, and Render takes its data from the chart given to DefineChart.
    /// </summary>
    public class CustomChartJqPlotFormater : ICustomChartFormater
    {
        public bool DesignMode;

        private TemplateObjet.ParamsControl.IParamsValues _UserParams;
        /// <summary>
        /// Target of every Write in Render; Render throws if it is still null.
        /// </summary>
        private TextWriter _OutputStream;
        /// <summary>
        /// True only when RenderInto(Stream) made the writer, so Render's finally block closes it;
        /// a caller's own TextWriter is left open.
        /// </summary>
        private bool _AutocloseStream;

        /// <summary>
        /// Set by DefineChart; Render reads its WorkChartDescription and ResultsSet, so DefineChart
        /// has to be called first.
        /// </summary>
        private CustomChart _Chart;
        /// <summary>
        /// May be null, since DefineChart defaults it to null; it is passed on as is to the
        /// translation and date formatting calls.
        /// </summary>
        private CultureInfo _RenderCulture;

        /// <summary>
        /// Used as the jqPlot target element id and as the prefix of the generated variable names,
        /// so it must also be valid as part of a JavaScript identifier.
        /// </summary>
        public string HtmlId { get; set; } = "chart1";

        /// <summary>
        /// The output target is fixed at construction; it can be replaced later through either
        /// RenderInto overload.
        /// </summary>
        public CustomChartJqPlotFormater(IParamsValues userParams, Stream outputStream)
        {
            _UserParams = userParams;
            RenderInto(outputStream);
        }

        public CustomChartJqPlotFormater(IParamsValues userParams, TextWriter outputStream)
        {
            _UserParams = userParams;
            RenderInto(outputStream);
        }

        /// <summary>
        /// Only stores the chart and culture; no text is written until Render.
        /// </summary>
        public void DefineChart(CustomChart chart, CultureInfo renderCulture = null)
        {
            _Chart = chart;
            _RenderCulture = renderCulture;
        }

        /// <summary>
        /// Wraps the raw stream in a NonClosableStreamWriter and marks it for closing at the end of
        /// Render.
        /// </summary>
        public void RenderInto(Stream outputStream)
        {
            _OutputStream =  new NonClosableStreamWriter(outputStream);
            _AutocloseStream = true;
        }

        public void RenderInto(TextWriter outputStream)
        {
            _OutputStream = outputStream;
            _AutocloseStream = false;
        }

        /// <summary>
        /// Ignores the culture argument and always returns the translation of one fixed label.
        /// </summary>
        public string GetName(CultureInfo culture = null)
        {
            return LoadResources.LoadPack.Translate("Sans nom");
        }

        public CultureInfo GetRenderCulture()
        {
            return null;
        }

        public override string ToString()
        {
            return GetName();
        }

        public bool IsEmpty
        {
            get { return true; }
        }

        /// <summary>
        /// Only the "fax" option is reported as supported; the comparison is case-sensitive.
        /// </summary>
        public bool SupportReportOption(string optionName)
        {
            if (optionName == "fax")
                return true;

            return false;
        }

        /// <summary>
        /// Reports the stored black-and-white flag as 1 or 0; any other option name gives 0.
        /// </summary>
        public int GetReportOption(string optionName)
        {
            if (optionName == "fax")
            {
                if (_BlackAndWhiteMode)
                    return 1;
                else
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// Any value above zero turns the flag on; zero or a negative value turns it off. Other
        /// option names are ignored.
        /// </summary>
        public void SetReportOption(string optionName, int value)
        {
            if (optionName == "fax")
            {
                _BlackAndWhiteMode = value > 0;
            }
        }

        public void SetUserParams(IParamsValues userParams)
        {
            _UserParams = userParams;
        }


        /// <summary>
        /// Returns an empty string when the field or its element is missing; otherwise the field's
        /// own name wins over the element's name, translated into _RenderCulture.
        /// </summary>
        private string GetNameForField(ManagedReports.DataConnectors.ConnectorDesc.Field field)
        {
            if (field == null)
                return "";

            if (field.Element == null)
                return "";

            if (field.Name != null)
                return field.Name.Translate(_RenderCulture);

            return field.Element.Name.Translate(_RenderCulture);
        }

        /// <summary>
        /// Generic unit label for an axis that more than one series shares: a translated quantity
        /// abbreviation for Int, the euro sign for Float and Rate, "%" for Percentage, and an empty
        /// string for any other type.
        /// </summary>
        private string GetAxisLabel(ElementFieldType type)
        {
            switch (type)
            {
                case ElementFieldType.Int:
                    return LoadPack.Translate(_RenderCulture, "Qté.");

                case ElementFieldType.Float:
                case ElementFieldType.Rate:
                    return "€";

                case ElementFieldType.Percentage:
                    return "%";
            }

            return "";
        }

        /// <summary>
        /// Month-typed charts get readable labels and any other entity type keeps the raw key. A
        /// key containing "-" is read as an SQL date and shown as "MM/yy". Otherwise the key is
        /// converted to a month number, so "3" becomes the translated "mars". A non-numeric key
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private string FormatLabel(string key)
        {
            string  keyDisplaying = "";

            if (_Chart.WorkChartDescription._EntityType == ElementFieldType.Month)
            {
                if (key.Contains("-"))
                {
                    keyDisplaying = StringSQL.FromSQLDateTime(key).ToString("MM/yy", _RenderCulture);
                }
                else
                    switch (Convert.ToInt32(key))
                    {
                        case 1:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "janvier");
                            break;
                        case 2:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "février");
                            break;
                        case 3:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "mars");
                            break;
                        case 4:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "avril");
                            break;
                        case 5:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "mai");
                            break;
                        case 6:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "juin");
                            break;
                        case 7:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "juillet");
                            break;
                        case 8:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "août");
                            break;
                        case 9:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "septembre");
                            break;
                        case 10:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "octobre");
                            break;
                        case 11:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "novembre");
                            break;
                        case 12:
                            keyDisplaying = LoadPack.Translate(_RenderCulture, "décembre");
                            break;
                        // Numbers outside 1 to 12 leave the label as an empty string.
                        default:
                            break;
                    }
            }
            else
                keyDisplaying = key;

            return keyDisplaying;
        }

        private bool _BlackAndWhiteMode;

        /// <summary>
        /// Writes the whole script in a fixed order: data arrays, then the $.jqplot call and its
        /// options. Returns false without writing anything when there are no series or no keys, and
        /// true after a full write. In both cases the finally block runs, so a writer built from a
        /// Stream is closed either way.
        /// </summary>
        public bool Render()
        {
            // This check sits outside the try, so nothing gets closed when it throws.
            if (_OutputStream == null)
                throw new LException("Aucun support de rendu n'a été précisé pour le graphique");

            try
            {
                TextWriter writer = _OutputStream;

                Charts.CustomChartDesc chartDescription = _Chart.WorkChartDescription;
                CultureInfo cultureInfo = _RenderCulture;

                Data.CustomChartDataSet chartData = _Chart.ResultsSet;

                if (chartDescription._Series == null || chartDescription._Series.Length == 0 ||
                    chartData == null || chartData.Keys.Length == 0)
                    return false;

                // SeriesData is indexed by the position of each series in _Series, and each inner
                // array is read at every key index, so it needs one entry per key.
                int serieIndex = 0;
                foreach (Charts.CustomChartDataDesc serie in chartDescription._Series)
                {
                    //----
                    //Specification des donnees
                    writer.Write("var " + HtmlId + "_serie" + serieIndex.ToString() + " = [");
                    int nbPtsToWrite = 0;

                    // Date axes and pie charts take explicit [label, value] pairs. Points with an
                    // empty key or an empty or null value are left out, so for example keys
                    // "1","2" with values "10","" give only ['janvier',10] on a month chart.
                    if (chartDescription._EntityType == ElementFieldType.Date || chartDescription._IsPie)
                    {
                        for (int iKey = 0; iKey < chartData.Keys.Length; iKey++)
                        {
                            string valForKey = chartData.SeriesData[serieIndex][iKey];
                            if (chartData.Keys[iKey] != "" && valForKey != "" && valForKey != null)
                            {
                                // _OutputStream is the same object as writer here; the separator
                                // goes in only after the first pair actually written.
                                if (nbPtsToWrite > 0)
                                    _OutputStream.Write(", ");

                                nbPtsToWrite++;

                                writer.Write("[");
                                writer.Write("'");
                                writer.Write(FormatString.Escape(FormatLabel(chartData.Keys[iKey])));
                                writer.Write("'");
                                writer.Write(",");
                                // The value text is written unquoted, so it ends up in the script
                                // as a literal.
                                writer.Write(valForKey);
                                writer.Write("]");
                            }
                        }
                    }
                    else
                    {
                        // Category charts write a bare value for every key, with null for a
                        // missing one, so positions line up with the tick list written later. For
                        // example, values "10", "", "5" give [10, null, 5].
                        for (int iKey = 0; iKey < chartData.Keys.Length; iKey++)
                        {
                            string valForKey = chartData.SeriesData[serieIndex][iKey];

                            if (nbPtsToWrite > 0)
                                writer.Write(", ");

                            if (valForKey != "" && valForKey != null)
                                writer.Write(valForKey);
                            else
                                writer.Write("null");

                            nbPtsToWrite++;


                        }
                    }
                    writer.WriteLine("];");

                    serieIndex++;
                }


                //----
                //Specification du chart

                writer.WriteLine("var " + HtmlId + " = $.jqplot('" + HtmlId + "', ");

                // Lists the arrays declared above in the same order, for example [chart1_serie0,
                // chart1_serie1].
                writer.Write("[");
                serieIndex = 0;
                foreach (Charts.CustomChartDataDesc serie in chartDescription._Series)
                {
                    if (serieIndex > 0)
                        writer.Write(", ");

                    writer.Write(HtmlId + "_serie" + serieIndex++.ToString());
                }
                writer.WriteLine("], {");

                //Titre 
                writer.WriteLine(string.Format("title: '{0}',", FormatString.Escape(chartDescription._Title.Translate(cultureInfo))));

                // Pie charts get only renderer settings here; the series options and axes below
                // are skipped for them.
                if (chartDescription._IsPie)
                {
                    writer.WriteLine("seriesDefaults: {");

                    // One series draws a plain pie; several series draw a donut with one ring per
                    // series.
                    if (chartDescription._Series.Length == 1)
                        writer.WriteLine("renderer:$.jqplot.PieRenderer,");
                    else
                        writer.WriteLine("renderer:$.jqplot.DonutRenderer,");

                    writer.WriteLine("rendererOptions:{");
                    writer.WriteLine("sliceMargin: 3,");
                    writer.WriteLine("startAngle: -90,");
                    writer.WriteLine("showDataLabels: true,");
                    writer.WriteLine("},");
                    writer.WriteLine("},");


                }
                else
                {
                    if (chartDescription._Stack)
                        writer.WriteLine("stackSeries: true, ");

                    // Total serves as the marker for an axis not yet claimed. The first value type
                    // seen takes yaxis and a second type takes y2axis.
                    ElementFieldType yAxis = ElementFieldType.Total;
                    ElementFieldType y2Axis = ElementFieldType.Total;

                    string yAxisLabel = "";
                    string y2AxisLabel = "";

                    writer.WriteLine("series:[");
                    int nbSeries = 0;
                    foreach (Charts.CustomChartDataDesc serieDesc in chartDescription._Series)
                    {
                        if (nbSeries++ > 0)
                            writer.Write(", ");

                        writer.WriteLine("{");

                        switch (serieDesc._Kind)
                        {
                            case CCSerieTypes.Line:
                                break;
                            case CCSerieTypes.Bar:
                                writer.WriteLine("renderer: $.jqplot.BarRenderer, ");
                                break;
                            case CCSerieTypes.SmoothedLine:
                                break;
                        }

                        ElementFieldType axisType = serieDesc._Field.Element.Type;

                        // Float and Rate are merged so amounts of both kinds share one axis.
                        if (axisType == ElementFieldType.Float || axisType == ElementFieldType.Rate)
                            axisType = ElementFieldType.Float;

                        // An axis label starts as the name of the first field placed on it. When a
                        // later series of the same type joins, the label becomes the generic unit
                        // label. For example, Int then Float then Int gives yaxis the translated
                        // quantity label and y2axis the Float field's name.
                        if (yAxis == axisType)
                        {
                            writer.WriteLine("yaxis: 'yaxis', ");
                            yAxisLabel = GetAxisLabel(yAxis);
                        }
                        else if (y2Axis == axisType)
                        {
                            writer.WriteLine("yaxis: 'y2axis', ");
                            y2AxisLabel = GetAxisLabel(y2Axis);
                        }
                        else if (yAxis == ElementFieldType.Total)
                        {
                            // A third distinct type matches none of these branches, so no yaxis
                            // entry is written for that series.
                            yAxis = axisType;
                            yAxisLabel = GetNameForField(serieDesc._Field);

                            writer.WriteLine("yaxis: 'yaxis', ");
                        }
                        else if (y2Axis == ElementFieldType.Total)
                        {
                            y2Axis = axisType;
                            y2AxisLabel = GetNameForField(serieDesc._Field);

                            writer.WriteLine("yaxis: 'y2axis', ");
                        }

                        //Personnalisation de la serie
                        writer.Write("label: '");
                        writer.Write(FormatString.Escape(GetNameForField(serieDesc._Field)));
                        writer.WriteLine("', ");

                        // Transparent means no color is written, leaving the choice to jqPlot.
                        if (serieDesc._ForeColor != Color.Transparent)
                        {
                            writer.WriteLine("color: '{0}', ", HTML.CouleurToHtml(serieDesc._ForeColor));
                        }
                        // The invariant culture keeps a dot as the decimal separator whatever the
                        // render culture.
                        writer.WriteLine("lineWidth: {0}, ", serieDesc._LineWidth.ToString(CultureInfo.InvariantCulture));

                        if (serieDesc._DontStack)
                            writer.WriteLine("disableStack: true, ");

                        if (serieDesc._Fill)
                        {
                            writer.WriteLine("fill: true, ");
                            writer.WriteLine("fillAndStroke: true, ");
                            writer.WriteLine(String.Format("fillColor: '{0}', ", HTML.CouleurToHtml(serieDesc._ForeColor)));
                            // _FillAlpha is turned around into an opacity, so 30 gives "fillAlpha:
                            // 0.700,".
                            writer.WriteLine(String.Format(CultureInfo.InvariantCulture, "fillAlpha: {0:F3}, ", (100 - serieDesc._FillAlpha) / 100d));
                        }


                        if (serieDesc._MarkerKind == CCMarkerTypes.None)
                        {
                            writer.WriteLine("showMarker: false, ");
                        }
                        else
                        {
                            writer.WriteLine("showMarker: true, ");
                            writer.WriteLine("markerOptions: { ");

                            // Any marker kind the switch doesn't list falls back to filledCircle.
                            string style = "filledCircle";
                            switch (serieDesc._MarkerKind)
                            {
                                case CCMarkerTypes.Circle: style = "circle"; break;
                                case CCMarkerTypes.Dash: style = "dash"; break;
                                case CCMarkerTypes.Diamond: style = "diamond"; break;
                                case CCMarkerTypes.FilledCircle: style = "filledCircle"; break;
                                case CCMarkerTypes.FilledDiamond: style = "filledDiamond"; break;
                                case CCMarkerTypes.FilledSquare: style = "filledSquare"; break;
                                case CCMarkerTypes.Plus: style = "plus"; break;
                                case CCMarkerTypes.Square: style = "square"; break;
                                case CCMarkerTypes.X: style = "x"; break;
                            }

                            writer.WriteLine("style: '" + style + "', ");
                            writer.WriteLine("size: " + serieDesc._MarkerSize.ToString(CultureInfo.InvariantCulture));
                            writer.WriteLine("}, ");
                        }

                        if (serieDesc._Shadow)
                            writer.WriteLine("shadow: true, ");
                        else
                            writer.WriteLine("shadow: false, ");


                        writer.WriteLine("rendererOptions: {");

                        if (serieDesc._Kind == CCSerieTypes.SmoothedLine)
                            writer.WriteLine("smooth: true, ");

                        // Animation is written only when both the series and the whole chart ask
                        // for it.
                        if (serieDesc._Animate && chartDescription._Animate)
                        {
                            writer.WriteLine("animation: {");
                            writer.WriteLine("show: true, ");
                            writer.WriteLine("}");
                        }

                        writer.WriteLine("},");

                        writer.Write("}");
                    }
                    writer.WriteLine("], ");

                    //Axe X
                    _OutputStream.WriteLine("      axes:{");

                    _OutputStream.WriteLine("        xaxis:{");

                    _OutputStream.Write("          label:'");

                    // The x-axis label is the chart field's name when a field is set, and
                    // otherwise the localized description of the entity type.
                    if (chartDescription._Field != null)
                        _OutputStream.Write(FormatString.Escape(GetNameForField(chartDescription._Field)));
                    else
                        _OutputStream.Write(FormatString.Escape(EnumDescription.ReturnDescription(_RenderCulture, chartDescription._EntityType)));

                    _OutputStream.WriteLine("',");

                    // Date keys use jqPlot's date axis with a day, abbreviated month and year tick
                    // format; no tick list is written for them.
                    if (chartDescription._EntityType == ElementFieldType.Date)
                    {
                        _OutputStream.WriteLine("          renderer:$.jqplot.DateAxisRenderer,");
                        _OutputStream.WriteLine("          tickOptions: { formatString: '%#d %b %Y'},");
                    }
                    else
                    {
                        _OutputStream.WriteLine("          renderer: $.jqplot.CategoryAxisRenderer,");

                        _OutputStream.Write("          ticks: [");
                        // Writes one tick for every key, empty ones included, so the ticks match
                        // the one-value-per-key arrays written for category charts.
                        for (int iKey = 0; iKey < chartData.Keys.Length; iKey++)
                        {
                            if (iKey > 0)
                                _OutputStream.Write(", ");

                            _OutputStream.Write("'");
                            _OutputStream.Write(FormatString.Escape(FormatLabel(chartData.Keys[iKey])));
                            _OutputStream.Write("'");
                        }
                        _OutputStream.WriteLine("],");
                    }

                    _OutputStream.WriteLine("        },");

                    //Axe Y
                    _OutputStream.WriteLine("        yaxis:{");
                    // The labels chosen during the series loop; they stay empty when no series
                    // claimed that axis.
                    _OutputStream.WriteLine(string.Format("          label: '{0}',", FormatString.Escape(yAxisLabel)));
                    _OutputStream.WriteLine("        },");

                    _OutputStream.WriteLine("        y2axis:{");
                    _OutputStream.WriteLine(string.Format("          label: '{0}',", FormatString.Escape(y2AxisLabel)));
                    _OutputStream.WriteLine("        },");
                    _OutputStream.WriteLine("      }, ");
                }

                // Legend, highlighter and cursor settings are written for every chart type, pie
                // included.
                _OutputStream.WriteLine("legend: {");
                _OutputStream.WriteLine("show: true,");
                _OutputStream.Write("location: '");
                _OutputStream.Write("s");
                _OutputStream.WriteLine("', ");
                _OutputStream.Write("placement: '");
                _OutputStream.Write("outsideGrid");
                _OutputStream.WriteLine("', ");
                _OutputStream.WriteLine("}, ");

                _OutputStream.WriteLine("highlighter: {");
                _OutputStream.WriteLine("show: true,");
                _OutputStream.WriteLine("},");

                _OutputStream.WriteLine("cursor: {");
                _OutputStream.WriteLine("show: true,");
                _OutputStream.WriteLine("},");

                // Closes the options object and the $.jqplot call started above.
                writer.WriteLine("  });");
            }
            finally
            {
                // Runs after an early false return too, so the wrapped Stream writer is closed
                // after every Render call that gets past the null check.
                if (_AutocloseStream)
                    _OutputStream.Close();
            }

            return true;
        }
    }
}
