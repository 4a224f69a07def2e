// Stand-in for the controller extension that the till calls after each sale when its setting asks for it
// (a device program beside the till): it only records the call in the application log.
using logger;

namespace GestionVte.Tactile
{
	public class RemoteRegulator
	{
		public RemoteRegulator()
		{
			ULog.AppLog.Info("Extension du contrôleur appelée après la vente");
		}
	}
}
