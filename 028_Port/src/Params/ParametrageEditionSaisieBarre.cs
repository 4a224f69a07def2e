using System;
using TemplateObjet;

namespace Port.Params
{
	/// <summary>
	/// What a barcode-entry print shows of each model; kept in the user's comfort settings as XML.
	/// </summary>
	[Serializable]
	public class ParametrageEditionSaisieBarre : SerializableXml<ParametrageEditionSaisieBarre>
	{
		public ModesAffichageCritere AffichageCriteres;
		public ModesTriAffichageCritere TriCriteres;
		public bool AfficherCodeModele;
		public bool AfficherLibelleModele;
	}
}
