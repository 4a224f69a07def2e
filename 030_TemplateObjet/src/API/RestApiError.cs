/*
 * Error payload from a REST server, which can nest a further error through InnerError.
 */
using Newtonsoft.Json;

namespace TemplateObjet.API
{
	public class RestApiError
	{
		public int Error;
		public int[] ErrorCodes;
		public string Module;
		public string StackTrace ="";
		public string Message ="";
		public RestApiError InnerError;
	}
}
