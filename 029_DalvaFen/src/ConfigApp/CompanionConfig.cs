using logger;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;
using DalvaFen.SchemaHandler;

namespace DalvaFen.ConfigApp
{
	/// <summary>
	/// Permet de conditionner certains éléments d'un companion selon les besoins spécifiques à un client.
	/// </summary>
	public class CompanionConfig: SerializableXml<CompanionConfig>
	{
		#region Nom

		/// <summary>
		/// Permet de conditionner le filtre des magasins
		/// </summary>
		public string MagasinXMLFilter = "";
		#endregion
	}
}
