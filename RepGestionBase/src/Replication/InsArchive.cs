/*
 * Writes the signed archive file for a closed period. It selects the child total rows of the
 * period (the day's tickets, the month's totals, or the monthly totals of twelve months), then the
 * period's own row. Each row is written as comma-separated values, and a signature line computed
 * over that text is appended. The static Verification reads such a file back, checks that the
 * header names the expected type, and verifies the signature over every line before the signature
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using logger;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Archive NF525 d'une période close (journée, mois, exercice) : les lignes de grand total
	/// de la période et la ligne de la période, signées, dans un fichier du dossier des archives.
	/// </summary>
	[Serializable]
	public class InsArchive : Instruction
	{
		public enum TypeGeneneration
		{
			EndOfDay = 0,
			PeriodeMensuel = 1,
			PeriodeExercice = 2,
		}

		/// <summary>
		/// Dossier des archives du service.
		/// </summary>
		public static string Dossier = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "archives");
		/// <summary>
		/// Les cumuls perpétuels restent sous 10^13 (ils repartent de zéro au-delà).
		/// </summary>
		public const decimal MaxCumul = 10000000000000m;
		const string Signe = "// archive sign : ";
		static readonly string[] Colonnes = { "montantpartaux", "gt", "gtr", "gtp", "heurecloture", "signature" };

		public DateTime Date;
		[XmlAttribute]
		public string Code;
		[XmlAttribute]
		public TypeGeneneration Type;

		public InsArchive() { }
		/// <summary>
		/// The type picks the table whose row closes the period: grandtotal for a day,
		/// grandtotalperiode for a month, grandtotalperiodeexercice otherwise.
		/// </summary>
		public InsArchive(DateTime Date, string Code, TypeGeneneration Type) : base(Type == TypeGeneneration.EndOfDay ? "grandtotal" : Type == TypeGeneneration.PeriodeMensuel ? "grandtotalperiode" : "grandtotalperiodeexercice")
		{
			this.Date = Date;
			this.Code = Code;
			this.Type = Type;
		}

		/// <summary>
		/// Keeps a perpetual total under MaxCumul; for example 10^13 + 5 gives 5, and since decimal
		/// % keeps the sign of the dividend, a negative total stays negative.
		/// </summary>
		public static decimal MaxGTP(decimal Cumul)
		{
			return Cumul % MaxCumul;
		}

		public static string NomFichier(TypeGeneneration Type, string Code)
		{
			return Path.Combine(Dossier, string.Format("{0}_{1}.txt", Type, Code));
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			// The NUR is the text after the first 8 characters of a day code and after the first 6
			// of a period code; the month query likewise compares grandtotal codes from their
			// ninth character onward.
			string nur = Code.Substring(Type == TypeGeneneration.EndOfDay ? 8 : 6);
			StringBuilder archive = new StringBuilder();
			archive.AppendLine(string.Join(",", "archive", Type, Code));
			List<object> v = new List<object>();
			string sql;
			string colonnes = string.Join(", ", Colonnes.Select(c => "t." + c));
			switch (Type)
			{
				case TypeGeneneration.EndOfDay:
					sql = string.Format("SELECT 'grandticket', t.no_grandticket, {0} FROM grandticket AS t LEFT JOIN ligvte USING(no_ligvte) LEFT JOIN entvte USING(no_entvte) WHERE (t.no_grandticket & 16383) = {1} AND entvte.datecreate = {2} ORDER BY t.no_grandticket",
						colonnes, Contexte.Parametre(v, Convert.ToInt64(nur)), Contexte.Parametre(v, Date.Date));
					break;
				case TypeGeneneration.PeriodeMensuel:
					sql = string.Format("SELECT 'grandtotal', code_grandtotal, {0} FROM grandtotal AS t WHERE substr(code_grandtotal::text, 1, 6) = {1} AND substr(code_grandtotal::text, 9) = {2} ORDER BY code_grandtotal",
						colonnes, Contexte.Parametre(v, Date.ToString("yyyyMM", CultureInfo.InvariantCulture)), Contexte.Parametre(v, nur));
					break;
				default:
					// Twelve months ending with the month of Date, from Date minus 11 months
					// through Date, compared as yyyyMM text.
					sql = string.Format("SELECT 'grandtotalperiode', code_grandtotalperiode, {0} FROM grandtotalperiode AS t WHERE substr(code_grandtotalperiode::text, 1, 6) BETWEEN {1} AND {2} AND substr(code_grandtotalperiode::text, 7) = {3} ORDER BY code_grandtotalperiode",
						colonnes, Contexte.Parametre(v, Date.AddMonths(-11).ToString("yyyyMM", CultureInfo.InvariantCulture)), Contexte.Parametre(v, Date.ToString("yyyyMM", CultureInfo.InvariantCulture)), Contexte.Parametre(v, nur));
					break;
			}
			foreach (object[] ligne in Contexte.Lignes(sql, v))
				archive.AppendLine(string.Join(",", ligne.Select(Signature.Texte)));
			v = new List<object>();
			List<object[]> periode = Contexte.Lignes(string.Format("SELECT '{0}', code_{0}, {1} FROM {0} AS t WHERE code_{0} = {2}", Table, colonnes, Contexte.Parametre(v, Code)), v);
			// Without the closing row there is nothing to sign, so no file is written.
			if (periode.Count == 0)
				throw new RepException(LoadResources.LoadPack.StringFormat("Aucune ligne de '{0}' à archiver ({1})", Table, Code));
			archive.AppendLine(string.Join(",", periode[0].Select(Signature.Texte)));
			string contenu = archive.ToString();
			Directory.CreateDirectory(Dossier);
			// The signature covers the exact text including its final line break, which
			// Verification rebuilds before checking; an existing file of the same type and code is
			// overwritten.
			File.WriteAllText(NomFichier(Type, Code), contenu + Signe + Signature.Signer(contenu) + Environment.NewLine, Encoding.UTF8);
		}

		static bool Verification(string NameFile, TypeGeneneration Type)
		{
			string[] lignes = File.ReadAllText(NameFile, Encoding.UTF8).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			int i = Array.FindLastIndex(lignes, l => l.StartsWith(Signe));
			// A missing signature line, a signature on the first line, or a header for another
			// type makes the file invalid.
			if (i < 1 || !lignes[0].StartsWith("archive," + Type + ",")) return false;
			string contenu = string.Join(Environment.NewLine, lignes.Take(i)) + Environment.NewLine;
			return Crypte.Verifier(contenu, lignes[i].Substring(Signe.Length));
		}
		public static bool VerificationGrandTotalPeriode(string NameFile)
		{
			return Verification(NameFile, TypeGeneneration.PeriodeMensuel);
		}
		public static bool VerificationGrandTotalPeriodeExercice(string NameFile)
		{
			return Verification(NameFile, TypeGeneneration.PeriodeExercice);
		}
	}
}
