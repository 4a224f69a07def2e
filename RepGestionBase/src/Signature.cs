using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using logger;

namespace RepGestionBase
{
	/// <summary>
	/// Formats des documents NF525 et chaîne signée des lignes (ventes, grands totaux) : la
	/// colonne signature vaut "O|N \t signature précédente \t signature", la signature portant
	/// sur les colonnes de la ligne, le premier/suivant et la signature précédente du même NUR.
	/// </summary>
	public static class Signature
	{
		/// <summary>
		/// Montant en centimes : 85.50 donne "8550".
		/// </summary>
		public static string FormatNF525DocumentDecimal(decimal Valeur)
		{
			return (Valeur * 100).ToString("0", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Taux d'une taxe donnée par son coefficient (taxe1), en dix-millièmes : 1.20 donne "2000".
		/// </summary>
		public static string FormatNF525DocumentTaxe(decimal Valeur)
		{
			return ((Valeur - 1) * 10000).ToString("0", CultureInfo.InvariantCulture);
		}
		public static string FormatNF525DocumentGDH(DateTime Valeur)
		{
			return Valeur.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Numéro interne lisible : NUR puis compteur.
		/// </summary>
		public static string FormatNF525DocumentNoInterne(long No)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}-{1}", No & 16383, No >> 14);
		}
		/// <summary>
		/// Numéro de ticket en chiffres seuls (code-barres).
		/// </summary>
		public static string FormatNF525DocumentTicket(long No)
		{
			return No.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Numéro de vente d'un ticket saisi : en chiffres seuls (FormatNF525DocumentTicket) ou en
		/// numéro interne NUR-compteur (FormatNF525DocumentNoInterne) ; null s'il n'en est pas un.
		/// </summary>
		public static long? FormatTicketNF525Document(string Ticket)
		{
			string[] parts = Ticket.Trim().Split('-');
			long no, compteur;
			if (parts.Length == 1 && long.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out no))
				return no;
			if (parts.Length == 2 && long.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out no) && no < 16384
				&& long.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out compteur))
				return (compteur << 14) | no;
			return null;
		}

		/// <summary>
		/// Colonnes signées d'une table ; les autres tables signent toutes leurs colonnes.
		/// </summary>
		public static readonly Dictionary<string, string[]> ColonnesSignees = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
		{
			{ "ligvte", new[] { "no_ligvte", "no_entvte", "n_debit", "pvtttc", "heure" } },
			{ "grandticket", new[] { "no_grandticket", "no_ligvte", "montantpartaux", "gt", "gtr", "gtp", "heurecloture" } },
			{ "grandtotal", new[] { "code_grandtotal", "montantpartaux", "gt", "gtr", "gtp", "heurecloture" } },
			{ "grandtotalperiode", new[] { "code_grandtotalperiode", "montantpartaux", "gt", "gtr", "gtp", "heurecloture" } },
			{ "grandtotalperiodeexercice", new[] { "code_grandtotalperiodeexercice", "montantpartaux", "gt", "gtr", "gtp", "heurecloture" } },
		};

		public static string Texte(object Valeur)
		{
			if (Valeur == null || Valeur is DBNull) return "";
			if (Valeur is decimal d) return FormatNF525DocumentDecimal(d);
			if (Valeur is DateTime t) return FormatNF525DocumentGDH(t);
			if (Valeur is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
			return Valeur.ToString();
		}

		/// <summary>
		/// Chaîne à signer : les colonnes, le premier/suivant et la signature précédente.
		/// </summary>
		public static string Chaine(IEnumerable<object> Valeurs, bool Premier, string Precedente)
		{
			return string.Join(",", Valeurs.Select(Texte)) + "," + (Premier ? "O" : "N") + "," + Precedente;
		}

		/// <summary>
		/// Chaîne signée d'une vente, relue en base avec le premier/suivant et la signature
		/// précédente enregistrés dans sa colonne signature.
		/// </summary>
		public static string GetChaineVenteASigner(ContexteMetier ContexteMetier, long No_LigVte)
		{
			List<object> valeurs = new List<object>();
			string signature = null;
			ContexteMetier.SQLReader(string.Format("SELECT {0}, signature FROM ligvte WHERE no_ligvte = {1}", string.Join(", ", ColonnesSignees["ligvte"]), No_LigVte), data =>
			{
				for (int i = 0; i < data.DataReader.FieldCount - 1; i++)
					valeurs.Add(data.DataReader.IsDBNull(i) ? null : data.DataReader.GetValue(i));
				signature = data.DataReader.IsDBNull(data.DataReader.FieldCount - 1) ? null : data.DataReader.GetValue(data.DataReader.FieldCount - 1).ToString();
			});
			string[] parts = (signature ?? "").Split('\t');
			return Chaine(valeurs, parts[0] == "O", parts.Length > 1 ? parts[1] : "");
		}

		/// <summary>
		/// Signe la chaîne avec la clé du système.
		/// </summary>
		public static string Signer(string Chaine)
		{
			return Crypte.Signer(Chaine);
		}
	}
}
