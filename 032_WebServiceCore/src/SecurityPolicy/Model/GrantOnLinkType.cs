/*
 * Policy leaf that passes when the current request's link type equals the one given at
 * construction; its documentation prints that type's enum description in lower case.
 */
using EmbeddedHttpServer;
using System;
using System.IO;
using TemplateObjet;

namespace WebServiceCore.SecurityPolicy.Model
{
	public class GrantOnLinkType : PolicySecurity
	{
		private LinkType _LinkOk;

		public GrantOnLinkType(LinkType link)
		{
			_LinkOk = link;
		}

		public override bool Check(PHCAPISecurityEnvironment envSec)
		{
			return envSec.HttpResponse.Request.LinkType == _LinkOk;
		}

		public override void BuildDocumentation(StreamWriter response)
		{
			response.Write("passer par un lien de type ");
			response.Write("<span class='security-elt'>");
			response.Write(EnumDescription.ReturnDescription(_LinkOk).ToLower());
			response.Write("</span>");
		}
	}
}
