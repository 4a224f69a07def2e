using System.Drawing;

namespace Resources
{
	/// <summary>
	/// Images of the cancel / OK buttons (AideReglement): blank placeholders; the buttons draw the
	/// icon-pack image they name (ImageFromIconPack).
	/// </summary>
	internal static class Resources
	{
		internal static class resDoublePic
		{
			internal static Image Annuler => new Bitmap(32, 32);
			internal static Image Ok => new Bitmap(32, 32);
		}
	}
}
