/*
 * Registers the report-printing settings with a parameter set. The base plugin adds its own
 * settings first. This method then builds a small category tree and puts typed parameters under
 * each category, each with a translated label, a description, a default value and a storage
 * location. Categories are added before the parameters that name them, and each parameter's first
 * argument matches the key of a category added earlier. Fonts and layout switches are stored per
 * station, drawing and background colours per user, and the twelve chart colours per station
 * again. GetEntries contributes nothing, so the plugin only supplies settings.
 */
namespace VReport
{
	using System;
	using System.Drawing;

	using PlugIns;
	using TemplateObjet.ParamsControl;

	public class ParametresPlugin : Plugin
	{
		public override void SetParamsList(ParamsSet Params)
		{
			// The base registrations run before any category or parameter below is added.
			base.SetParamsList(Params);
			// Category keys form a chain: this category passes "Theme" and is keyed "VReport". The
			// option, drawing-colour and background categories below pass "VReport" and carry
			// their own keys, which their parameters then name.
			Params.AddCategory(new ParamCategory("Theme", "VReport", LoadResources.LoadPack.Translate("Editions"), ""));
			// Drawing options hold two fonts and three on/off switches; the Font objects built
			// below serve as the parameters' default values.
			Params.AddCategory(new ParamCategory("VReport", "VReportO", LoadResources.LoadPack.Translate("Options de dessin"), ""));
			// Body text defaults to Segoe UI 11 pt regular, and the title font below to 16 pt
			// bold. Both are stored per station, as is each switch in this category except the UTC
			// one.
			Params.AddParam(new Param("VReportO", "VReport_TextFont", LoadResources.LoadPack.Translate("Police de caractères"), ParamType.Font, new Font("Segoe UI", 11.0f), ParamLocation.Station, LoadResources.LoadPack.Translate("Police de caractères utilisée pour le rendu des éditions papier")));
			Params.AddParam(new Param("VReportO", "VReport_TitleFont", LoadResources.LoadPack.Translate("Police du titre"), ParamType.Font, new Font("Segoe UI", 16.0f, FontStyle.Bold), ParamLocation.Station, LoadResources.LoadPack.Translate("Police de caractères utilisée pour le rendu du titre de l'édition")));
			// Boolean, false by default and stored per user, unlike the other options in this
			// category.
			Params.AddParam(new Param("VReportO", "VReport_UniDateTime", LoadResources.LoadPack.Translate("Indiquer l'heure UTC au lieu de l'heure locale"), ParamType.Boolean, false, ParamLocation.User, LoadResources.LoadPack.Translate("Indique l'heure UTC pour les dates de générations des analyses, plutôt que l'heure GMT")));
			// Defaults to true; per its description, header and footer mentions are swapped on
			// even pages when it is set.
			Params.AddParam(new Param("VReportO", "VReport_NoBookFormat", LoadResources.LoadPack.Translate("Format livre (pages paires et impaires inversées)"), ParamType.Boolean, true, ParamLocation.Station, LoadResources.LoadPack.Translate("Si vrai, les mentions de haut et bas de pages seront inversées sur les pages paires")));
			// Defaults to true and is stored per station; its description ties it to reports that
			// contain detail columns.
			Params.AddParam(new Param("VReportO", "VReport_DamierDetail", LoadResources.LoadPack.Translate("Colonne de détail au format damier"), ParamType.Boolean, true, ParamLocation.Station, LoadResources.LoadPack.Translate("Lors d'une analyse qui contient des colonnes de détail, utiliser un fond alternatif pour bien différencier les détails")));

			// Text and separator colours, all stored per user. The three title colours (legend,
			// sort legend and filters) each default to white.
			Params.AddCategory(new ParamCategory("VReport", "VReportCD", LoadResources.LoadPack.Translate("Couleurs de dessin"), ""));
			Params.AddParam(new Param("VReportCD", "VReport_PenColorSep", LoadResources.LoadPack.Translate("Couleur séparateur"), ParamType.Color, Color.Gray, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du séparateur de colonnes/lignes")));
			Params.AddParam(new Param("VReportCD", "VReport_TextColorHeader", LoadResources.LoadPack.Translate("Couleur entêtes/pieds de page"), ParamType.Color, Color.Sienna, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte composant les entêtes et les pieds de page")));
			Params.AddParam(new Param("VReportCD", "VReport_TextColor", LoadResources.LoadPack.Translate("Texte de l'édition"), ParamType.Color, Color.Black, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte de l'édition")));
			Params.AddParam(new Param("VReportCD", "VReport_LegendColor", LoadResources.LoadPack.Translate("Couleur de la légende"), ParamType.Color, Color.Tomato, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte de la légende")));
			Params.AddParam(new Param("VReportCD", "VReport_LegendTColor", LoadResources.LoadPack.Translate("Couleur du titre légende"), ParamType.Color, Color.White, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du titre de la légende")));
			Params.AddParam(new Param("VReportCD", "VReport_SortsLegendColor", LoadResources.LoadPack.Translate("Couleur de la légende des tris"), ParamType.Color, Color.DarkGreen, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte de la légende des tris")));
			Params.AddParam(new Param("VReportCD", "VReport_SortsLegendTColor", LoadResources.LoadPack.Translate("Couleur du titre légende des tris"), ParamType.Color, Color.White, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du titre de la légende des tris")));
			Params.AddParam(new Param("VReportCD", "VReport_FilterColor", LoadResources.LoadPack.Translate("Couleur des filtres"), ParamType.Color, Color.ForestGreen, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte des filtres")));
			// Comparative filters get their own colour, orange by default, next to the forest
			// green of ordinary filters.
			Params.AddParam(new Param("VReportCD", "VReport_FilterCompColor", LoadResources.LoadPack.Translate("Couleur des filtres comparatifs"), ParamType.Color, Color.Orange, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du texte des filtres")));
			Params.AddParam(new Param("VReportCD", "VReport_FilterTColor", LoadResources.LoadPack.Translate("Couleur du titre des filtres"), ParamType.Color, Color.White, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur du titre des filtres")));

			// Background colours, stored per user: the title and secondary headers default to tan,
			// main headers to peru, and alternating rows or columns to wheat.
			Params.AddCategory(new ParamCategory("VReport", "VReportB", LoadResources.LoadPack.Translate("Couleurs de fonds"), ""));
			Params.AddParam(new Param("VReportB", "VReport_BackColorTitle", LoadResources.LoadPack.Translate("Couleur du titre"), ParamType.Color, Color.Tan, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur de fond du titre de l'édition")));
			Params.AddParam(new Param("VReportB", "VReport_BackColorHeader", LoadResources.LoadPack.Translate("Couleur des entêtes"), ParamType.Color, Color.Peru, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur de fond des entêtes")));
			Params.AddParam(new Param("VReportB", "VReport_BackColorSubHeader", LoadResources.LoadPack.Translate("Couleur des entêtes secondaires"), ParamType.Color, Color.Tan, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur de fond des entêtes secondaires")));
			Params.AddParam(new Param("VReportB", "VReport_BackColorAltLine", LoadResources.LoadPack.Translate("Couleur des fonds d'alternance"), ParamType.Color, Color.Wheat, ParamLocation.User, LoadResources.LoadPack.Translate("Couleur de fond des colonnes/lignes d'alternance")));

			// The chart palette category sits directly under "Theme" rather than under "VReport",
			// and all twelve of its colours are stored per station.
			Params.AddCategory(new ParamCategory("Theme", "Graph2D", LoadResources.LoadPack.Translate("Graphiques en 2D/Lignes de données"), ""));
			// These calls take an extra integer after the key, rising by 10 per entry from 10 for
			// color0 to 120 for color11. Keys count from 0 while labels count from 1, so color0 is
			// shown as "Couleur 1".
			Params.AddParam(new Param("Graph2D", "color0", 10, LoadResources.LoadPack.Translate("Couleur 1"), ParamType.Color, Color.RoyalBlue, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color1", 20, LoadResources.LoadPack.Translate("Couleur 2"), ParamType.Color, Color.Orange, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color2", 30, LoadResources.LoadPack.Translate("Couleur 3"), ParamType.Color, Color.Green, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color3", 40, LoadResources.LoadPack.Translate("Couleur 4"), ParamType.Color, Color.Red, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color4", 50, LoadResources.LoadPack.Translate("Couleur 5"), ParamType.Color, Color.Maroon, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color5", 60, LoadResources.LoadPack.Translate("Couleur 6"), ParamType.Color, Color.Olive, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color6", 70, LoadResources.LoadPack.Translate("Couleur 7"), ParamType.Color, Color.Purple, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color7", 80, LoadResources.LoadPack.Translate("Couleur 8"), ParamType.Color, Color.Violet, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color8", 90, LoadResources.LoadPack.Translate("Couleur 9"), ParamType.Color, Color.Pink, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color9", 100, LoadResources.LoadPack.Translate("Couleur 10"), ParamType.Color, Color.Tan, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color10", 110, LoadResources.LoadPack.Translate("Couleur 11"), ParamType.Color, Color.Teal, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
			Params.AddParam(new Param("Graph2D", "color11", 120, LoadResources.LoadPack.Translate("Couleur 12"), ParamType.Color, Color.Yellow, ParamLocation.Station, LoadResources.LoadPack.Translate("")));
		}

		/// <summary>
		/// Returns an empty array, so the plugin declares no entries and only adds settings.
		/// </summary>
		protected override PluginEntry[] GetEntries()
		{
			return new PluginEntry[] {
				
			};
		}
	}
}
