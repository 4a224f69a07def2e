using IOLicence;
using ObnoTor;

namespace LienSGBDM
{
	/// <summary>
	/// Entrée de menu qui ouvre une page de l'interface web du service (WebViewer).
	/// </summary>
	public class VWebPluginEntry : PluginMenuEntry
	{
		public readonly ParamWebIU ParamWebIU;

		public VWebPluginEntry(string RefPriority, string EntryName, string EntryIcon, ParamWebIU ParamWebIU, params CSTRights[] Rights)
			: base(RefPriority, EntryName, EntryIcon, typeof(WebViewer), Rights)
		{
			this.ParamWebIU = ParamWebIU;
		}

		public override void Launch()
		{
			new WebViewer(ParamWebIU).Show();
		}
	}
}
