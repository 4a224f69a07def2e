using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UglyToad.PdfPig;

namespace Port.Tests
{
	/// <summary>
	/// L'imprimante de pages de la machine (stubs/cups-pdf.sh, l'imprimante par défaut) : chaque
	/// travail devient un PDF dans /var/spool/cups-pdf/&lt;utilisateur&gt;.
	/// </summary>
	public static class ImprimantePdf
	{
		public static readonly string Dossier = Path.Combine("/var/spool/cups-pdf", Environment.UserName);

		static string[] Fichiers()
		{
			return Directory.Exists(Dossier) ? Directory.GetFiles(Dossier, "*.pdf") : new string[0];
		}

		/// <summary>
		/// Le PDF que l'imprimante écrit pour ce qu'Imprimer lui envoie (30 s au plus).
		/// </summary>
		public static string Imprime(Action Imprimer)
		{
			HashSet<string> avant = new HashSet<string>(Fichiers());
			Imprimer();
			DateTime limite = DateTime.Now.AddSeconds(30);
			long taille = -1;
			while (true)
			{
				Thread.Sleep(500);
				string f = Fichiers().FirstOrDefault(x => !avant.Contains(x));
				if (f == null || new FileInfo(f).Length != taille)
				{
					taille = f == null ? -1 : new FileInfo(f).Length;
					if (DateTime.Now > limite)
						throw new TimeoutException("rien n'est sorti de l'imprimante PDF dans " + Dossier);
					continue;
				}
				using (PdfDocument.Open(f))
					return f;
			}
		}
	}
}
