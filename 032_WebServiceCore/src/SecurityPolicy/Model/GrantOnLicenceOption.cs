/*
 * Policy leaf that grants access when the service licence has the option given at construction;
 * with no licence at all, the check fails. Its documentation writes the option's enum description,
 * lower-cased, inside a security-elt span.
 */
using IOLicence;
using System;
using System.IO;
using TemplateObjet;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnLicenceOption : PolicySecurity
	{
		IOLicenceOptions _OptionNeeded;

		public GrantOnLicenceOption(IOLicenceOptions option)
		{
			_OptionNeeded = option;
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			IOLicence.IOLicence licence = envSec.APIManager.Service.Licence;

			if (licence == null)
			{
				return false;
			}

			return licence.HaveOption(_OptionNeeded);
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			response.Write("posséder l'option de licence ");
			response.Write("<span class='security-elt'>");
			response.Write(EnumDescription.ReturnDescription(_OptionNeeded).ToLower());
			response.Write("</span>");
		}
	}
}
