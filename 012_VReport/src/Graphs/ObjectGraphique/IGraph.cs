/*
 * Declares what a chart object must offer: drawing into a rectangle on a GDI+ Graphics with user
 * parameters, building the chart, reporting a minimum size, applying colours, and saving or
 * loading itself as an XML string. It also exposes tooltip data and switches for the scale, the
 * legend, pie mode and an angle in degrees.
 */
#region Using directives
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using VReport.Graphs.ConfigurationGraph;
using VReport.Graphs.EchantillonGraphique;
using VReport.Graphs.ElementsGraphique;
using VReport.Graphs.LegendeGraphique;
using VReport.Graphs.TypeDonnees;

using TemplateObjet;
using TemplateObjet.ParamsControl;
#endregion

namespace VReport.Graphs.ObjectGraphique
{
	/// <summary>
	/// IGraph
	/// Interface du module IGraph
	/// </summary>
	public interface IGraph
	{
		void OnPaint(IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics);
		void GenerationGraph();
		Size MinRegion();
		void AffectColor(IParamsValues UserParams);
		string SaveXML();
		void LoadXML(string XML);

		List<InfoToolTip> ListInfoToolTips { get; }

		bool VisibleEchelle { get; set;}
		bool VisibleLegende { get; set; }

		bool Camembert { get; set; }
		int Degres { get; set; }
	}
}
