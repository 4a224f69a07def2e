using DalvaFen;
using ManagedReports.Cron;
using TemplateObjet;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Réglages de la tâche planifiée d'édition des bons (EditBon) : format du bon, options de
	/// présentation et envoi du PDF.
	/// </summary>
	public class CronArgsBon : SerializableXml<CronArgsBon>
	{
		public enum TypeEditionBon
		{
			TEB_Classique,
			TEB_Annulation,
			TEB_PreuveTransfert,
			TEB_Reliquat,
			Annulation = TEB_Annulation,
			Commande = TEB_PreuveTransfert,
			Reliquat = TEB_Reliquat
		}

		public CronArgsReport ReportOptions = new CronArgsReport();
		public string FormatBon = "";
		public ParamMvtEdition Options;
	}
}
