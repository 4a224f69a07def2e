/*
 * Internal copy of the XML/JSON choice, separate from the public API enum.
 */
namespace WebServiceCore.RestApi
{
	internal enum ReturnDataCoding
	{
		XML,
		JSON
	}
}
