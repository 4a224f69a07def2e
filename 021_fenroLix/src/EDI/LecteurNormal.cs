/*
 * A plain line reader that first skips the configured number of leading lines. It can optionally
 * merge the last header line into each following data line. It drops near-empty lines, then
 * extracts fields and calls the per-line callback for every remaining line.
 */
using System;
using System.IO;
using fenroLix.Common;
using RepGestionBase;

namespace fenroLix.EDI
{
	public class LecteurNormal : LecteurFile
	{
		/// <summary>
		/// Last header line seen. It is kept across lines and across Run calls on this instance,
		/// and is empty until the first header.
		/// </summary>
		private string _ligneEntete = "";

		public LecteurNormal(InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, Utilitaire.IExtracteur IExtracteur, TImp TypeImport) : base(InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
		{
		}

		protected override void Traitement(ContexteMetier ContexteMetier, Utilitaire.Extracteur Extracteur, StreamReader StreamReader)
		{
			// Skipping stops early at end of stream, so a file shorter than the count yields no
			// data lines.
			int num = Convert.ToInt32(this._InfoImportation[OptionImportion.SautLigne].Donnee);
			for (int i = 0; i < num; i++)
			{
				if (!StreamReader.EndOfStream)
				{
					StreamReader.ReadLine();
				}
			}
			while (!StreamReader.EndOfStream)
			{
				string ligne = StreamReader.ReadLine();
				if (this._InfoImportation.ContainsKey(OptionImportion.FusionEntete) && this._InfoImportation[OptionImportion.FusionEntete].TBool == TBool.True)
				{
					string text = this._InfoImportation[OptionImportion.Entete].String.Trim().ToLower();
					// The header prefix is matched case-insensitively against the trimmed option
					// text, and a matching line is stored rather than processed. Lines shorter
					// than the prefix are left unchanged.
					if (text.Length > 0 && ligne.Length >= text.Length)
					{
						if (ligne.Substring(0, text.Length).ToLower() == text)
						{
							this._ligneEntete = ligne;
							continue;
						}
						// Other lines get the last header appended after the separator character,
						// and Aucun concatenates directly. Before any header is seen, only the
						// separator is appended.
						switch ((TSeparateur)this._InfoImportation[OptionImportion.Separateur].Donnee)
						{
						case TSeparateur.Aucun:
							ligne += this._ligneEntete;
							break;
						case TSeparateur.Virgule:
							ligne = ligne + "," + this._ligneEntete;
							break;
						case TSeparateur.PointVirgule:
							ligne = ligne + ";" + this._ligneEntete;
							break;
						case TSeparateur.Tabulation:
							ligne += "\t";
							ligne += this._ligneEntete;
							break;
						case TSeparateur.Tube:
							ligne = ligne + "|" + this._ligneEntete;
							break;
						case TSeparateur.Espace:
							ligne = ligne + " " + this._ligneEntete;
							break;
						}
					}
				}
				// Lines whose trimmed length is four or less are skipped.
				if (ligne.Trim().Length > 4)
				{
					// NUL characters are removed only for extraction; the callback still receives
					// the line with them and with any merged header.
					this._ExtactionChamps(this.FiltreZero(ligne), Extracteur);
					this._TraitmentEntete(ContexteMetier, ligne);
				}
			}
		}

		private string FiltreZero(string donnee)
		{
			string text = "";
			string text2 = donnee;
			foreach (char c in text2)
			{
				if (c != '\0')
				{
					text += c.ToString();
				}
			}
			return text;
		}
	}
}
