/*
 * Nullable settings for a REST JSON request; WantXferInfo allocates XferInfo and returns the same
 * instance so that the call can be chained.
 */
using System.Web;
using Newtonsoft.Json;
using logger;

namespace TemplateObjet.API
{
	public class RestJsonApiArgs
	{
		public int? Timeout;
		public bool? AllowReadStreamBuffering;
		public bool? AllowWriteStreamBuffering;
		public RestJsonApiResponseInfo XferInfo;

		public RestJsonApiArgs WantXferInfo()
		{
			XferInfo = new RestJsonApiResponseInfo();
			return this;
		}

	}

}
