namespace TemplateObjet.ParamsControl
{
	/// <summary>
	/// Réglage « ParametreClassification » : le nom de chaque niveau de classification (indice = t_niveau), en XML.
	/// </summary>
	public class PClassifications : SerializableXml<PClassifications>
	{
		public PClassification[] ParametreClassification = new PClassification[0];

		public static PClassifications GetParametreClassification(IParamsValues Params)
		{
			string xml = Params.GetString("ParametreClassification");
			return (string.IsNullOrEmpty(xml) ? null : LoadFromXML(xml)) ?? new PClassifications();
		}
	}

	public class PClassification
	{
		public string Nom = "";
	}
}
