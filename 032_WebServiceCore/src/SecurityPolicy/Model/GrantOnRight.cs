/*
 * Policy leaf that requires the user's rights to contain one CSTRights value. Its documentation
 * writes a plain "être identifié" for the identification right, and otherwise prints the right's
 * lower-cased enum description in a span.
 */
using IOLicence;
using System;
using System.IO;
using TemplateObjet;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnRight : PolicySecurity
	{
		CSTRights _RightNeed;

		public GrantOnRight(CSTRights rightNeed)
		{
			_RightNeed = rightNeed;
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			return envSec.UserRights.ContainsAll(_RightNeed);
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			if (_RightNeed == CSTRights.R_POSSIBILITE_D_IDENTIFICATION)
			{
				response.Write("être identifié");
			}
			else
			{
				response.Write("Posséder le droit «<span class='security-elt'>");
				response.Write(EnumDescription.ReturnDescription(_RightNeed).ToLower());
				response.Write("</span>»");
			}
		}
	}
}
