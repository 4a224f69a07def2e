/*
 * Memberless model classes for connection, catalogue, order, stock and promotion data.
 */
namespace ApiPolaris.WebConnect.Models
{
	public class InfoCatalogue { }

	public class InfoConnect { }

	public class ReleveCde { }

	public class ReleveStock { }

	public class Promotion { }

	public class DetailPromotion { }
}
