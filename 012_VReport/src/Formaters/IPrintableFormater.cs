#region Using directives
using System.Drawing.Printing;
using System.Globalization;
using PdfSharp.Drawing;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Exceptions;
using VReport.Formaters.PrintableUtils;
using VReport.Graphs;
using VReport.Graphs.ConfigurationGraph;
using VReport.Graphs.EchantillonGraphique;
using VReport.Graphs.ElementsGraphique;
using VReport.Graphs.LegendeGraphique;
using VReport.Graphs.ObjectGraphique;
using VReport.Graphs.TypeDonnees;
using VReport.ReportDatas;
using VReport.Utilitaires;
#endregion

namespace VReport.Formaters
{
	#region Interfaces
	/// <summary>
	/// Interface permettant d'établir une classe en tant que donnée imprimable
	/// </summary>
	public interface IPrintableFormater
	{
		/// <summary>
		/// Culture is optional and null is passed when left out; the implementation chooses what
		/// null means.
		/// </summary>
		string GetName(CultureInfo Culture = null);

		string GetSubName(CultureInfo Culture = null);

		CultureInfo GetRenderCulture();

		/// <summary>
		/// User parameters are handed in through this call rather than through the render methods.
		/// </summary>
		void SetUserParams(IParamsValues userParams);

		/// <summary>
		/// Lets a caller see that there is nothing to print.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Marges
		/// </summary>
		XMargins Margins { get; set; }

		/// <summary>
		/// HardPosX and HardPosY are read and written as a pair of double coordinates.
		/// </summary>
		double HardPosX { get; set; }

		double HardPosY { get; set; }

		/// <summary>
		/// Renvoi vrai si cette propriété est implémentée.
		/// </summary>
		/// <param name="optionName">Nom de la propriété.</param>
		/// <returns>True si implémentée.</returns>
		bool SupportReportOption(string optionName);

		/// <summary>
		/// Recupère la valeur d'une propriété
		/// </summary>
		/// <param name="optionName">Nom de la propriété.</param>
		/// <param name="defaultValue">Valeur par défaut.</param>
		/// <returns>Valeur de la propriété.</returns>
		object GetReportOption(string optionName, object defaultValue);

		/// <summary>
		/// Affecte une nouvelle valeur à la propriété.
		/// </summary>
		/// <param name="optionName">Nom de la propriété.</param>
		/// <param name="value">Valeur à affecter.</param>
		void SetReportOption(string optionName, object value);

		/// <summary>
		/// NbPages and NoPage are read-only here; only the implementation moves them.
		/// </summary>
		int NbPages { get; }

		int NoPage { get; }

		/// <summary>
		/// Commencement du rendu.
		/// </summary>
		void BeginRender();

		/// <summary>
		/// Fin du rendu.
		/// </summary>
		void EndRender();

		/// <summary>
		/// Impression ou simulation d'impression d'une page.
		/// </summary>
		bool RenderPage(bool Simulate);

		/// <summary>
		/// Dessin de la page courante sur un contexte graphique XPDF
		/// </summary>
		/// <param name="gfx"></param>
		void RenderOn(PdfSharp.Drawing.XGraphics gfx);
	}
	#endregion
}
