namespace TemplateObjet.API.ToolBox
{
	/// <summary>
	/// Kind of a store's photo sequence (magasinphoto.type); 3 is the logo, as the store cache reads it.
	/// </summary>
	public enum DocumentPhotoType
	{
		Logo = 3
	}
}
