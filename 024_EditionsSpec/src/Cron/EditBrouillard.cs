/*
 * Builds either a day sheet or a cash draft report, depending on FeuilleJournee, from the
 * configured XML filter and render culture, then sends the result as a PDF through CronUtils. Any
 * failure while building is rethrown under a translated message with the original exception kept
 * as the inner exception.
 */
using RepGestionBase;
using System;
using logger;
using norroZo.Utilitaire;
using VReport.Formaters;
using RepGestionSQL;
using NetworkLayer.Comm;
using VReport.Constantes;
using RepGestionBase.CrossContext;
using EditionsSpec.Common;
using System.Globalization;
using ManagedReports.Cron;
using VReport.ReportDefinition.Elements;
using TemplateObjet;
using LoadResources;
using DalvaFen;

namespace EditionsSpec.Cron
{
	public class EditBrouillard : CronTacheWithArgs<CronArgsBrouillard>
	{
		protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			PrintableFormater formater = null;
			try
			{
				Filters.UserFilterComponent filtre = ctx.CreateFilter("");
				// Création du rapport
				if (_Configuration.FeuilleJournee)
				{
					// feuille de jounée
					FeuilleJournee.FeuilleJournee rep = new FeuilleJournee.FeuilleJournee(ctx);
					rep.Filter = filtre;
					// The print date option is removed before the day sheet is built, so that
					// sheet is printed without it.
					rep.Options = rep.Options & ~(ReportOptions.DateImpression);
					rep.Filter.XMLFilter = _Configuration.XMLFilters;
					formater = (PrintableFormater)rep.Build(ctx, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
				}
				else
				{
					Brouillard.BrouillardCaisse rep = new Brouillard.BrouillardCaisse(ctx);
					rep.Filters = filtre;
					rep.BrouillardOptions = _Configuration.Options;

					rep.Filters.XMLFilter = _Configuration.XMLFilters;

					formater = (PrintableFormater)rep.Build(ctx, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
					// The built draft report loses all its options. The ModeCopy option is added
					// after this step, so the fax drawing option still applies to either report.
					formater.BaseReport.Options &= ~ReportOptions.All;
				}
				if (_Configuration.ReportOptions.DrawOptionFax) formater.BaseReport.Options |= ReportOptions.ModeCopy;
			}
			catch (Exception ex)
			{
				throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'analyse"), ex);
			}

			// Envoi du fichier à travers le Daemon existant afin de pouvoir faire le téléchargement depuis le Polaris			
			CronUtils.SendPDF(ctx, this, formater, _Configuration.ReportOptions);
			OutArgs.Message = "";
		}
	}
}
