/*
 * Describes a report (localized name, rendering option flags, column, level, detail and survey
 * parameters, and filter texts to show) and turns it into rendered output. Build drives the work:
 * it takes data from the overridable OnBuild or builds a default data set, consolidates and
 * linearizes it, then renders it through each formater. BuildAndPrint wraps Build and sends the
 * result to a printer. GetName and GetSubName derive display titles.
 */
namespace VReport
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Xml.Serialization;

	using LoadResources;
	using TemplateObjet;
	using TemplateObjet.ParamsControl;
	using RepGestionBase;

	using Configuration;
	using Constantes;
	using Formaters;
	using ReportDatas;
	using Renderer;

	/// <summary>
	/// UserParams, DoNotApproximateLineSize and SkipQuarantaine are excluded from both binary and
	/// XML serialization.
	/// </summary>
	[Serializable]
	public class VReport : SerializableXml<VReport>
	{
		// Propriétés générales
		[NonSerialized, XmlIgnore]
		public IParamsValues UserParams;
		public string Filigramme = "BROUILLON";

		LocalizableString _Name = new LocalizableString();
		public LocalizableString Description = new LocalizableString();

		public LocalizableString RefTitle = new LocalizableString();

		//Options de rendu pour cette édition. Il est possible de cumuler les valeurs de l'enum.
		public ReportOptions Options = ReportOptions.Legends | ReportOptions.Description | ReportOptions.Filters | ReportOptions.SortLegend;
		public int AutoSizeableColumn = -1; //Index de colonne redimensionnable automatiquement
		[NonSerialized, XmlIgnore]
		public bool DoNotApproximateLineSize = false; //Permet de calculer la hauteur de la ligne au pixel plutot qu'ajouter de la hauteur pour tenir dans les marges.

		[NonSerialized, XmlIgnore]
		public bool SkipQuarantaine = false; //Ignore la quarantaine lors du chargement des données.

		//Paramètres des colonnes, des lignes et des details
		public readonly Elements<ColumnParameter> ColumnsDesc = new Elements<ColumnParameter>();
		public readonly Elements<LevelParameter> LevelsDesc = new Elements<LevelParameter>();
		public readonly Elements<DetailParameter> DetailsDesc = new Elements<DetailParameter>();

		// Paramètres d'analyse
		public readonly Elements<SurveyParameter> SurveysDesc = new Elements<SurveyParameter>();

		//Filtres pour le rendu
		public readonly List<Filters.FilterShowData> TextualShowedFilters = new List<Filters.FilterShowData>();
		/// <summary>
		/// Comparative filters live in a separate list with their own clear and add methods, so
		/// clearing one list leaves the other untouched.
		/// </summary>
		public readonly List<Filters.FilterShowData> TextualShowedComparativeFilters = new List<Filters.FilterShowData>();
		public void ClearShowedFilters() { TextualShowedFilters.Clear(); }
		public void AddShowedFilter(Filters.FilterShowData Filter) { TextualShowedFilters.Add(Filter); }
		public void AddShowedFilter(IEnumerable<Filters.FilterShowData> Filters) { foreach (global::Filters.FilterShowData Filter in Filters) TextualShowedFilters.Add(Filter); }
		public void ClearShowedComparativeFilters() { TextualShowedComparativeFilters.Clear(); }
		public void AddShowedComparativeFilter(Filters.FilterShowData Filter) { TextualShowedComparativeFilters.Add(Filter); }
		public void AddShowedComparativeFilter(IEnumerable<Filters.FilterShowData> Filters) { foreach (global::Filters.FilterShowData Filter in Filters) TextualShowedComparativeFilters.Add(Filter); }

		// Procédures d'initialisation
		public VReport() { }
		/// <summary>
		/// Takes the user parameters from the context and adds the Brouillon flag to the default
		/// options when drafting is on. The parameterless constructor leaves UserParams null.
		/// </summary>
		public VReport(ContexteMetier ctx)
		{
			UserParams = ctx.UserParams;
			if (ctx.UserParams.Drafting)
				Options |= ReportOptions.Brouillon;
		}

		public override string ToString()
		{
			return GetName(LoadPack.CurrentCulture);
		}
		public virtual string GetName(CultureInfo Culture)
		{
			string Text = _Name[Culture];
			if (Text == "")
				return LoadPack.Translate(Culture, "Rapport sans nom");
			return Text;
		}
		public void SetName(LocalizableString Name) { _Name = Name; }
		public void SetName(string Name) { _Name[LoadPack.CurrentCulture] = Name; }
		public void SetName(CultureInfo Culture, string Name) { _Name[Culture] = Name; }

		/// <summary>
		/// Builds a lower-case phrase from the level names, falling back to each level's title when
		/// the name is empty, then adds the detail names. Each part is prefixed with ", ", and "et"
		/// goes before the last one. For example, levels Pays and Ville with detail Mois give
		/// "pays, et ville, avec détails par mois". A level with an empty name and title is skipped
		/// but still counts toward the last-position test.
		/// </summary>
		public virtual string GetSubName(CultureInfo Culture)
		{
			string Result = "";
			int i = 0;
			foreach (LevelParameter Level in LevelsDesc)
			{
				i++;
				string name = Level.Name[Culture].ToLower();
				if (name == "")
					name = Level.Title[Culture].ToLower();
				if (name != "")
				{
					Result += ", ";
					if (i == LevelsDesc.Count && i > 1)
						Result += LoadPack.Translate(Culture, "et") + " ";
					Result += name;
				}
			}
			if (DetailsDesc.Count > 0)
			{
				Result += ", " + LoadPack.Translate(Culture, "avec détails par") + " ";
				string Details = "";
				i = 0;
				foreach (DetailParameter Detail in DetailsDesc)
				{
					i++;
					string name = Detail.Name[Culture].ToLower();
					if (name == "")
						name = Detail.Title[Culture].ToLower();
					Details += ", ";
					if (i == DetailsDesc.Count && i > 1)
						Details += LoadPack.Translate(Culture, "et") + " ";
					Details += name;
				}
				Result += Details.Substring(2);
			}
			// Result is either empty or begins with ", ", so the length test only separates those
			// two cases before the prefix is cut off.
			return (Result.Length > 1 ? Result.Substring(2) : "");
		}

		/// <summary>
		/// Build addresses steps by index, first 0 and then the next one, so these steps are added
		/// in loading-then-rendering order.
		/// </summary>
		public virtual void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
		{
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations, calcul et construction du rapport..."), false));
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Génération rapport"), LoadPack.Translate("La disposition des données est préparée et publiée..."), false));
		}

		/// <summary>
		/// The loading step is sized at 3, with one unit marked before loading. The rendering step
		/// is sized to the number of formaters, and each formater adds one unit after it renders.
		/// With no formaters, a single default one is used. Every formater renders the same data
		/// set, with a cancellation check after each, and the first formater is returned.
		/// </summary>
		public VReportFormater Build(ContexteMetier ctx, CultureInfo RenderCulture, params VReportFormater[] Formaters)
		{
			ProgressStats PStats = ctx.ProgressTraitment.Stats;
			PStats.ChangeToStep(0, 3);
			PStats.CurrentNbMade++;

			if (Formaters == null || Formaters.Length < 1)
				Formaters = new VReportFormater[] { CreateDefaultFormater() };

			ReportDatas.DataSet DataSet = OnBuild(ctx, RenderCulture);
			
			PStats.ChangeToStep(PStats.CurrentStepIndex + 1, Formaters.Length);

			// The base OnBuild returns null, and in that case a fresh DataSet built from this
			// report takes its place.
			if (DataSet == null)
				DataSet = new DataSet(ctx, this, RenderCulture);

			DataSet.ConsolidateData(ctx);
			DataSet.Linearize(ctx.ProgressTraitment);

			foreach (VReportFormater Formater in Formaters)
			{
				Formater.Render(DataSet);
				PStats.CurrentNbMade++;

				ctx.ProgressTraitment.CancelCheck();
			}

			return Formaters[0];
		}

		public virtual VReportFormater CreateDefaultFormater()
		{
			return new PrintableFormater();
		}

		protected virtual DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
		{
			return null;
		}

		/// <summary>
		/// Build runs with no formaters, so the default formater is returned, and the as cast
		/// expects it to be a PrintableFormater. An empty printer name leaves the printer settings
		/// unchanged. When the settings are not valid, the method returns without printing.
		/// </summary>
		public void BuildAndPrint(ContexteReplicateur ctx, CultureInfo RenderCulture = null, string NomImprimante = "")
		{
			if (RenderCulture == null)
				RenderCulture = LoadPack.CurrentCulture;
			PrintDocument Document = new PrintDocument(Build(ctx, RenderCulture) as PrintableFormater);
			if (NomImprimante != "")
				Document.WindowsDocument.PrinterSettings.PrinterName = NomImprimante;
			if (Document.WindowsDocument.PrinterSettings.IsValid)
				Document.WindowsDocument.Print();
		}
	}
}
