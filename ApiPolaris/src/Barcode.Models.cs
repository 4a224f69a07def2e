/*
 * Memberless model classes for the barcode API and barcode entries.
 */
namespace ApiPolaris.Barcode.Models
{
	public class PutScanJobResponse { }

	public class BonInfo { }

	public class PolarisScanCfg { }
}

namespace MetierBarre
{
	public class BarreEnt { }

	public class BarreCode { }

	public class BarreCodes { }
}
