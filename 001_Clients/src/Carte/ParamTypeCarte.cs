/*
 * Lists card types; the browse is configured entirely in InitializeComponent.
 */
namespace Clients.Carte
{
	public partial class ParamTypeCarte : Templates.ManagingWindow
	{
		public ParamTypeCarte()
		{
			InitializeComponent();
		}
	}
}
