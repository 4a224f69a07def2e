using System;
using RepGestionSQL;
using NetworkLayer.Comm;
using VReport.Constantes;
using RepGestionBase.CrossContext;
using norroZo.Utilitaire;
using EditionsSpec.Common;
using System.Globalization;
using ManagedReports.Cron;
using RepGestionBase;
using VReport.Formaters;
using ralrifen_GestionStock.Metier;
using VReport.ReportDefinition.Elements;
using LoadResources;
using ManagedReports.Elements;
using EditionsSpec.Bons;

namespace EditionsSpec.Cron
{
	/// <summary>
	/// Scheduled task that builds voucher reports as a PDF, using the newer maker or a legacy
	/// report chosen by the "LEGACY_" prefix.
	/// </summary>
	public class EditBon : CronTacheWithArgs<CronArgsBon>
	{
		protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			IPrintableFormater formater = null;

			try
			{
				// Filtres
				Filters.UserFilterComponent filtres = ctx.CreateFilter("");
				// Without saved filters the report uses the default filter from the context.
				if (_Configuration.ReportOptions.Filters != null) filtres.XMLFilter = _Configuration.ReportOptions.Filters;

				// Création du rapport

				if (!_Configuration.FormatBon.StartsWith("LEGACY_"))
				{
					EMElementLibrary em = EMElementLibrary.CreateFromBdd(ctx);
					NeoBonMaker maker = new NeoBonMaker(ctx, em);
					maker.AddBon(_Configuration.FormatBon, filtres);
					formater = maker.Make();
				}
				else
				{
					// When no legacy report matches, formater stays null and the task ends in
					// error.
					Bons.Bons rep = NeoBonMaker.GetBonForLegacy(ctx, filtres, null, _Configuration.FormatBon);
					if (rep != null)
					{
						rep.Params = _Configuration.Options;
						formater = (PrintableFormater)rep.Build(ctx, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
						// All options are cleared from the base report first, so only the user's
						// report options applied after are kept.
						((PrintableFormater)formater).BaseReport.Options &= ~ReportOptions.All;
						_Configuration.ReportOptions.ApplyOptions(((PrintableFormater)formater).BaseReport);
					}
				}


			}
			catch (Exception ex)
			{
				throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'analyse"), ex);
			}

			// Envoi du fichier à travers le Daemon existant afin de pouvoir faire le téléchargement depuis le Polaris			
			if (formater == null)
			{
				OutArgs.IsError = true;
				OutArgs.Message = LoadPack.Translate("Erreur lors du calcul de l'analyse");
				return;
			}
			CronUtils.SendPDF(ctx, this, formater, _Configuration.ReportOptions);
			OutArgs.Message = "";
		}
	}
}
