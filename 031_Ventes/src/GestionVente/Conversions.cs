using System;

namespace Ventes.GestionVente
{
	public static class Conversions
	{
		/// <summary>A number given as text (a customer's number from a list).</summary>
		public static long ToInt64(this string Valeur)
		{
			return Convert.ToInt64(Valeur);
		}
	}
}
