/*
 * Base for readers that turn an import file into field values. ReturnLecteurEDI picks a concrete
 * reader from the NormeEDI option. Run opens the file with the encoding from the Encoding option
 * and passes the reader to the subclass's Traitement. Subclasses then call _ExtactionChamps on
 * each line. It splits the line with AvSplit when a separator is configured, or cuts fixed
 * positions otherwise, and fills every InfoChamp of the shared InfoImportation. Messages go to the
 * IExtracteur given at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using logger;
using fenroLix.Common;
using fenroLix.Utilitaire;
using RepGestionBase;

namespace fenroLix.EDI
{
	public abstract class LecteurFile
	{
		public delegate void TraitmentEntete(ContexteMetier ContexteMetier, string Ligne);

		/// <summary>
		/// Set by each Run overload before Traitement, so subclasses can refer to the file or label
		/// being read.
		/// </summary>
		protected string _NameFile = "";

		protected InfoImportation _InfoImportation;

		protected TraitmentEntete _TraitmentEntete;

		protected IExtracteur _IExtracteur;

		protected TImp _TypeImport;

		public LecteurFile(InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, IExtracteur IExtracteur, TImp TypeImport)
		{
			this._InfoImportation = InfoImportation;
			this._TraitmentEntete = TraitmentEntete;
			this._IExtracteur = IExtracteur;
			this._TypeImport = TypeImport;
		}

		/// <summary>
		/// Subclasses only read lines from the reader; closing it is left to the path-based Run or
		/// to the caller of the other overload.
		/// </summary>
		protected abstract void Traitement(ContexteMetier ContexteMetier, Extracteur Extracteur, StreamReader StreamReader);

		public virtual void Run(ContexteMetier ContexteMetier, Extracteur Extracteur, string NameFile)
		{
			this._NameFile = NameFile;
			StreamReader streamReader = null;
			try
			{
				// The finally closes the reader even when Traitement throws, so the file is not
				// held open; the exception still propagates.
				streamReader = new StreamReader(NameFile, this._Encoding());
				this.Traitement(ContexteMetier, Extracteur, streamReader);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();
				}
			}
		}

		/// <summary>
		/// The caller supplies and keeps ownership of the reader; libelle is stored in _NameFile in
		/// place of a path.
		/// </summary>
		public virtual void Run(ContexteMetier ContexteMetier, Extracteur Extracteur, StreamReader StreamReader, string libelle)
		{
			this._NameFile = libelle;
			this.Traitement(ContexteMetier, Extracteur, StreamReader);
		}

		protected Encoding _Encoding()
		{
			// The option value is cast directly; a TEncoding not listed below throws with the
			// value's name.
			TEncoding tEncoding = (TEncoding)this._InfoImportation[OptionImportion.Encoding].Donnee;
			switch (tEncoding)
			{
			case TEncoding.Default:
				return Encoding.Default;
			case TEncoding.Unicode:
				return Encoding.Unicode;
			case TEncoding.BigEndianUnicode:
				return Encoding.BigEndianUnicode;
			case TEncoding.UTF8:
				return Encoding.UTF8;
			case TEncoding.UTF7:
				return Encoding.UTF7;
			case TEncoding.ASCII:
				return Encoding.ASCII;
			case TEncoding.UTF32:
				return Encoding.UTF32;
			default:
				throw new FENBEZO_Exception(16777316, tEncoding.ToString());
			}
		}

		protected void MessageErr(string Msg)
		{
			this._IExtracteur.Erreur(Msg);
		}

		protected void MessageWarning(string Msg)
		{
			this._IExtracteur.Erreur(Msg);
		}

		public static LecteurFile ReturnLecteurEDI(InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, IExtracteur IExtracteur, TImp TypeImport)
		{
			NormeEDI normeEDI;
			// Any failure reading the NormeEDI option, such as a missing entry or a value of
			// another type, falls back to Aucune and so to LecteurNormal.
			try
			{
				normeEDI = (NormeEDI)InfoImportation[OptionImportion.NormeEDI].Donnee;
			}
			catch
			{
				normeEDI = NormeEDI.Aucune;
			}
			switch (normeEDI)
			{
			case NormeEDI.Aucune:
				return new LecteurNormal(InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
			case NormeEDI.Eancom_D96A:
				return new EanComD96A(InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
			case NormeEDI.Eancom_D96A_Ligne:
				return new EanComD96A_Ligne(InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
			default:
				throw new FENBEZO_Exception(16777335, new object[0]);
			}
		}

		protected void _ExtactionChamps(string Ligne, Extracteur extracteur)
		{
			TSeparateur tSeparateur = (TSeparateur)this._InfoImportation[OptionImportion.Separateur].Donnee;
			List<string> list = null;
			// A separator of 0 means fixed-width lines: no split, and positions are taken from the
			// whole line.
			if (tSeparateur != 0)
			{
				list = LecteurFile.AvSplit(Ligne, tSeparateur);
			}
			foreach (InfoChamp infoChamp in this._InfoImportation.InfoChamps)
			{
				// Reset first so that a column absent from this line leaves the field empty
				// instead of holding the previous line's value.
				infoChamp.Champ = "";
				try
				{
					if (tSeparateur != 0)
					{
						// Colonne is 1-based; a column beyond the split count leaves Champ empty
						// without error.
						if (infoChamp.Colonne > 0 && list.Count > infoChamp.Colonne - 1)
						{
							infoChamp.Champ = list[infoChamp.Colonne - 1];
							// Debut and Fin are 1-based and inclusive, and the length is clipped
							// to the end of the text. For example, "ABCDEFG" with Debut 3 and Fin
							// 10 gives Substring(2, min(8, 5)) = "CDEFG", while Debut 9 gives "".
							if (infoChamp.Debut > 0 && infoChamp.Fin > 0)
							{
								if (infoChamp.Debut <= infoChamp.Fin)
								{
									if (infoChamp.Debut <= infoChamp.Champ.Length)
									{
										infoChamp.Champ = infoChamp.Champ.Substring(infoChamp.Debut - 1, Math.Min(infoChamp.Fin - infoChamp.Debut + 1, infoChamp.Champ.Length - infoChamp.Debut + 1));
									}
									else
									{
										infoChamp.Champ = "";
									}
								}
								else
								{
									throw new FENBEZO_Exception(16777323, new object[0]);
								}
							}
						}
					}
					else
					{
						// In fixed-width mode a column number counts as a configuration error.
						if (infoChamp.Colonne > 0)
						{
							throw new FENBEZO_Exception(16777324, new object[0]);
						}
						if (infoChamp.Debut > 0 && infoChamp.Fin > 0)
						{
							if (infoChamp.Debut <= infoChamp.Fin)
							{
								if (infoChamp.Debut <= Ligne.Length)
								{
									infoChamp.Champ = Ligne.Substring(infoChamp.Debut - 1, Math.Min(infoChamp.Fin - infoChamp.Debut + 1, Ligne.Length - infoChamp.Debut + 1));
								}
								else
								{
									infoChamp.Champ = "";
								}
							}
							else
							{
								throw new FENBEZO_Exception(16777323, new object[0]);
							}
						}
					}
					// Modele imports pass the extractor's group value to the formatting step;
					// other imports pass "".
					if (this._TypeImport == TImp.Modele)
					{
						infoChamp.MiseEnBonneForme(extracteur.GroupeRFS(null));
					}
					else
					{
						infoChamp.MiseEnBonneForme("");
					}
				}
				catch (Exception ex)
				{
					// Every failure for a field, including the configuration errors above, is
					// rewrapped with the whole line.
					throw new FENBEZO_Exception(ex, 16777318, Ligne);
				}
			}
		}

		/// <summary>
		/// Splits on the separator while honouring double quotes; num holds the parity of quotes
		/// seen in the current field. Separators not listed return the whole line as one item.
		/// </summary>
		public static List<string> AvSplit(string Ligne, TSeparateur Separateur)
		{
			List<string> list = new List<string>();
			int num = 0;
			char c;
			switch (Separateur)
			{
			case TSeparateur.Virgule:
				c = ',';
				break;
			case TSeparateur.PointVirgule:
				c = ';';
				break;
			case TSeparateur.Tabulation:
				c = '\t';
				break;
			case TSeparateur.Tube:
				c = '|';
				break;
			case TSeparateur.Espace:
				c = ' ';
				break;
			default:
				list.Add(Ligne);
				return list;
			}
			try
			{
				string text = "";
				string text2 = Ligne;
				foreach (char c2 in text2)
				{
					if (c2 == c)
					{
						// A separator closes the field when the quote count is even or when the
						// field so far is wrapped in quotes; one leading and one trailing quote
						// are then stripped. For example, with ',' the line a,"b,c",d yields a,
						// b,c and d, because the inner comma comes while num is 1.
						if (num == 0 || (text.Length > 1 && text[0] == '"' && text[text.Length - 1] == '"'))
						{
							if (text.Length > 0)
							{
								if (text[0] == '"')
								{
									text = text.Substring(1);
								}
								if (text[text.Length - 1] == '"')
								{
									text = text.Substring(0, text.Length - 1);
								}
							}
							list.Add(text);
							text = "";
							num = 0;
							continue;
						}
					}
					if (c2 == '"')
					{
						num = ((num + 1) & 1);
					}
					text += c2.ToString();
				}
				// A final empty field is not added, so "a," yields one item and an empty line
				// yields none.
				if (text.Length > 0)
				{
					if (text[0] == '"')
					{
						text = text.Substring(1);
					}
					if (text[text.Length - 1] == '"')
					{
						text = text.Substring(0, text.Length - 1);
					}
					list.Add(text);
				}
			}
			catch (Exception innerException)
			{
				throw new FENBEZO_Exception(innerException, 16777318, Ligne);
			}
			return list;
		}
	}
}
