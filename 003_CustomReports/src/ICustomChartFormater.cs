using System.Globalization;
using CustomReports.Charts;
using TemplateObjet.ParamsControl;

namespace CustomReports
{
	public interface ICustomChartFormater
	{
		/// <summary>
		/// The render culture is optional; null leaves the choice to the implementation.
		/// </summary>
		void DefineChart(CustomChart chart, CultureInfo renderCulture = null);
		string GetName(CultureInfo culture = null);
		CultureInfo GetRenderCulture();
		bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// Indique si un tel paramètre peut être pris en compte par ce renderer.
		/// Ceci permet si besoin de ne pas afficher de tel paramètre sur les interfaces.
		/// </summary>
		/// <param name="optionName"></param>
		/// <returns></returns>
		bool SupportReportOption(string optionName);
		/// <summary>
		/// Récupère une option spécifique supportée par ce renderer.
		/// </summary>
		/// <param name="optionName"></param>
		/// <returns></returns>
		int GetReportOption(string optionName);
		/// <summary>
		/// Définit une option spécifique supportée par ce renderer.
		/// </summary>
		/// <param name="optionName"></param>
		/// <param name="value"></param>
		void SetReportOption(string optionName, int value);

		/// <summary>
		/// Définit les paramètres utilisateur
		/// </summary>
		/// <param name="userParams"></param>
		void SetUserParams(IParamsValues userParams);

		/// <summary>
		/// The boolean presumably reports whether rendering succeeded. Check implementations for
		/// its exact meaning.
		/// </summary>
		bool Render();
	}
}
