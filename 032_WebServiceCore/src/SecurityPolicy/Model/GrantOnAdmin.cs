/*
 * Policy leaf that grants access only when the user's rights contain
 * R_AUTORISATION_ADMINISTRATEUR_ESSENTIELLEMENT; its documentation states the administrator
 * requirement.
 */
using IOLicence;
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnAdmin : PolicySecurity
	{
		public GrantOnAdmin()
		{
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			return envSec.UserRights.ContainsAll(CSTRights.R_AUTORISATION_ADMINISTRATEUR_ESSENTIELLEMENT);
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			response.Write("être un administrateur du système");
		}
	}
}
