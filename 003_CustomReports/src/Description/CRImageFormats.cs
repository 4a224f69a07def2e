/*
 * Image format choices, with values 0 to 3 in declaration order.
 */
namespace CustomReports.Description
{
	public enum CRImageFormats
	{
        JPEG = 0,
		PNG,
		WMF,
		EMF
	}
}
