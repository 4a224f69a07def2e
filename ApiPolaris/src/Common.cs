/*
 * Memberless classes for search, catalog filter, product and notification types.
 */
namespace ApiPolaris.CommonApi.Models
{
	public class Trouver { }
}

namespace ApiCatalog.Model
{
	public class FiltreProduit { }

	public class Produit { }
}

namespace WebServiceSession
{
	public class Notification { }
}
