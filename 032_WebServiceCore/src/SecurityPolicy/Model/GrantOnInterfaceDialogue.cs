/*
 * Policy that grants access when the request comes through a controlled or rich HTML browser link,
 * or when the user holds the identification right. Both the check and the documentation delegate
 * to one PolicyOR built in the constructor.
 */
using IOLicence;
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnInterfaceDialogue : PolicySecurity
	{
		PolicySecurity _InternalSecurity;

		public GrantOnInterfaceDialogue()
		{
			_InternalSecurity = new PolicyOR(
					new GrantOnLinkType(EmbeddedHttpServer.LinkType.BROWSER_HTML_CONTROLED),
					new GrantOnLinkType(EmbeddedHttpServer.LinkType.BROWSER_HTML_RICH),
					new GrantOnRight(CSTRights.R_POSSIBILITE_D_IDENTIFICATION)
				);
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			return _InternalSecurity.Check(envSec);
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			_InternalSecurity.BuildDocumentation(response);
		}
	}
}
