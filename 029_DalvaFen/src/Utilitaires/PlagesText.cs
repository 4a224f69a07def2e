using System;
using System.Collections.Generic;
using System.Text;

using logger;
using LoadResources;

namespace DalvaFen.Utilitaires
{
	/// <summary>
	/// Génère une description à partir d'une liste de code.
	/// 
	/// Exemple : 001, 002, 003, 005, 010, 011, 012, 013
	/// Résultat : De 001 à 003, 005, De 010 à 013
	/// </summary>
	public class PlagesText
	{
		#region Variables

		/// <summary>
		/// Texte généré, ne reconstruit que si nécessaire.
		/// </summary>
		private string _CacheResult = null;

		/// <summary>
		/// Sortie lisible de la liste de codes.
		/// </summary>
		public string Plage
		{
			get { return ToString(); }
		}

		/// <summary>
		/// Liste des codes mémorisés.
		/// </summary>
		private List<long> _Codes = new List<long>();

		/// <summary>
		/// Chaine de séparation dans le résultat.
		/// </summary>
		public string Separateur = ", ";

		/// <summary>
		/// Tag pour simple, exemple {0} pour affichage pure, {0}:{1}, {0} => code.
		/// </summary>
		public string TagSimple = "{0}";

		/// <summary>
		/// Tag pour une plage, exemple de {0} à {1}, s{0} => code début, s{1} => code de fin.
		/// </summary>
		public string TagPlage = LoadPack.MarkForTranslation("de {0} à {1}");

		#endregion
		#region Création

		/// <summary>
		/// Initialise les valeurs par défauts.
		/// </summary>
		public PlagesText()
		{
		}

		/// <summary>
		/// Ajoute un code à la liste actuel, l'ajoute à la fin.
		/// </summary>
		public void AddCode(long Code)
		{
			_Codes.Add(Code);

			// Clearing the cache forces the next ToString to re-sort and rebuild the text.
			_CacheResult = null;
		}

		/// <summary>
		/// Tri d'une liste de code dans l'ordre article puis millésime.
		/// </summary>
		private int TriDesCodes(long A, long B)
		{
			// The low 14 bits (mask 16383) hold the article part and the bits above hold the
			// millésime, so 0x4005 gives article 5, millésime 1.
			int ArticleCodeA = (int)A & 16383;
			long MillesimeCodeA = A >> 14;
			int ArticleCodeB = (int)B & 16383;
			long MillesimeCodeB = B >> 14;


			// Sorting is by article first, then millésime, so codes sharing an article sit next to
			// each other.
			if (ArticleCodeA < ArticleCodeB)
				return (-1);
			if (ArticleCodeA > ArticleCodeB)
				return (1);
			if (MillesimeCodeA < MillesimeCodeB)
				return (-1);
			if (MillesimeCodeA > MillesimeCodeB)
				return (1);
			return (0);
		}

		/// <summary>
		/// Génère un résultat lisible à partir des données toujours prêt pour l'affichage.
		/// </summary>
		public override string ToString()
		{
			// The cache is rebuilt only after AddCode has cleared it; an empty list yields an
			// empty string.
			if (_CacheResult == null)
			{
				if (_Codes.Count == 0)
					_CacheResult = "";
				else
				{
					StringBuilder Rt = new StringBuilder();

					// Sorting mutates the stored list in place; the order of insertion is lost
					// after the first call.
					_Codes.Sort(TriDesCodes);
					int LocalCode = (int)_Codes[0] & 16383;

					long PlageBegin = _Codes[0];
					long PlageEnd = _Codes[0];

					foreach (long i in _Codes)
					{
						int CodeRfs = (int)i & 16383;

						// A range is broken when the article part changes or when the millésime does
						// not follow the previous one.
						if (CodeRfs != LocalCode || (i >> 14) > (PlageEnd >> 14) + 1)
						{
							if (Rt.Length != 0)
								Rt.Append(Separateur);

							if (PlageBegin == PlageEnd)
								Rt.Append(LoadPack.StringFormat(TagSimple, StringSQL.FormatNoInterne(PlageBegin.ToString())));
							else
								Rt.Append(LoadPack.StringFormat(TagPlage, StringSQL.FormatNoInterne(PlageBegin.ToString()), StringSQL.FormatNoInterne(PlageEnd.ToString())));

							LocalCode = CodeRfs;
							// PlageEnd is left unchanged here and updated just below, so a new
							// range starts and ends on the current code.
							PlageBegin = i;
						}

						PlageEnd = i;
					}
					// The last open range is never flushed inside the loop and must be written
					// after it.
					if (Rt.Length != 0)
						Rt.Append(Separateur);

					if (PlageBegin == PlageEnd)
						Rt.Append(LoadPack.StringFormat(TagSimple, StringSQL.FormatNoInterne(PlageBegin.ToString())));
					else
						Rt.Append(LoadPack.StringFormat(TagPlage, StringSQL.FormatNoInterne(PlageBegin.ToString()), StringSQL.FormatNoInterne(PlageEnd.ToString())));

					_CacheResult = Rt.ToString();
				}
			}

			return (_CacheResult);
		}

		#endregion
	}
}
