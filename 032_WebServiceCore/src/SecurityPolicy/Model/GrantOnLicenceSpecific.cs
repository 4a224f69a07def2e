/*
 * Policy leaf that requires the service licence to hold one named specific, passed to
 * ContainsAllSpecifics as a one-element array; without a licence, the check fails. Its
 * documentation shows the name upper-cased inside guillemets.
 */
using System;
using System.IO;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnLicenceSpecific : PolicySecurity
	{
		private string _SpecificNeeded;

		public GrantOnLicenceSpecific(string specific)
		{
			_SpecificNeeded = specific;
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			IOLicence.IOLicence licence = envSec.APIManager.Service.Licence;

			if (licence == null)
			{
				return false;
			}

			return licence.ContainsAllSpecifics(new string[] { _SpecificNeeded });
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			response.Write("posséder le spécifique «");
			response.Write("<span class='security-elt'>");
			response.Write(_SpecificNeeded.ToUpper());
			response.Write("</span>»");
		}
	}
}
