using VReport.Constantes;

namespace ManagedReports.Elements
{
	/// <summary>
	/// Represente un ensemble de données fondées sur un EMElement et un agrégat
	/// </summary>
	public class EMOperationComposante
	{
		/// <summary>
		/// L'élément rapport utilisé
		/// </summary>
		public EMSQLElement SqlElement;

		/// <summary>
		/// Le mode d'agrèga associé à l'élement rapport sous-jacent
		/// </summary>
		public VReportAgregatMode AgregatMode = VReportAgregatMode.Sum;

		/// <summary>
		/// Retourne l'UID du couple pour la formule. S'utilise directement sans même ressortir à l'objet le contenant.
		/// </summary>
		public string UID
		{
			get
			{
				// The UID is recomputed on every read, so it follows later changes to SqlElement
				// or AgregatMode.
				return this.Encode();
			}
		}

		/// <summary>
		/// Constructeur simple
		/// </summary>
		/// 
		public EMOperationComposante()
		{
		}

		/// <summary>
		/// Constructeur d'éléments rapports locaux
		/// </summary>
		/// 
		public EMOperationComposante(EMSQLElement sqlElement)
		{
			this.SqlElement = sqlElement;
		}

		/// <summary>
		/// Constructeur d'éléments rapports locaux
		/// </summary>
		public EMOperationComposante(EMSQLElement sqlElement, VReportAgregatMode agregatMode) :
			this(sqlElement)
		{
			this.AgregatMode = agregatMode;
		}

		/// <summary>
		/// Génère le texte "lisible" pour l'utilisateur
		/// </summary>
		/// <returns></returns>
		public string GetHumanLegend(System.Globalization.CultureInfo renderCulture, bool completeLegend = true)
		{
			string title;

			switch (this.AgregatMode)
			{
				case VReportAgregatMode.Average:
					title = LoadResources.LoadPack.StringLangFormat(renderCulture, "Moyenne de {0}", SqlElement.Name.Translate(renderCulture));
					break;

				case VReportAgregatMode.Sum:
					title = LoadResources.LoadPack.StringLangFormat(renderCulture, "Somme de {0}", SqlElement.Name.Translate(renderCulture));
					break;

				case VReportAgregatMode.Minimum:
					title = LoadResources.LoadPack.StringLangFormat(renderCulture, "Minimum de {0}", SqlElement.Name.Translate(renderCulture));
					break;

				case VReportAgregatMode.Maximum:
					title = LoadResources.LoadPack.StringLangFormat(renderCulture, "Maximum de {0}", SqlElement.Name.Translate(renderCulture));
					break;

				default:
					title = LoadResources.LoadPack.StringLangFormat(renderCulture, "{0}", SqlElement.Name.Translate(renderCulture));
					break;
			}

			// The legend is added only when it is present, non-empty and completeLegend is set.
			if (SqlElement.Legend != null && completeLegend)
			{
				string legend = SqlElement.Legend.Translate(renderCulture);
				if (legend != "")
				{
					title += " (" + legend + ")";
				}
			}

			return title;
		}

		/// <summary>
		/// Utiliser dans la librairie locale
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return VReport.Configuration.ColumnParameter.GetTitleWithAgregat(LoadResources.LoadPack.CurrentCulture, this.AgregatMode, SqlElement.Title.ToString(), true);
		}

		public string Encode()
		{
			// Example: for element UID {x} and mode Sum it yields {{x}/Sum}, the same form
			// LinkWithContext parses.
			return "{" + this.SqlElement.UID + "/" + this.AgregatMode.ToString() + "}";
		}
	}
}
