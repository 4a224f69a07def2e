/*
 * Policy leaf that passes when the environment flags a replication service connection; reading
 * IsService may first trigger the environment's lazy drain.
 */
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnRepService : PolicySecurity
	{
		public GrantOnRepService()
		{
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			return envSec.IsService;
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			response.Write("être connecté au serveur en mode réplication");
		}
	}
}
