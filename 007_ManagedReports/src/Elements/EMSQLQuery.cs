using System;

using LoadResources;
using DalvaFen;

namespace ManagedReports.Elements
{
	/// <summary>
	/// Représente une requête SQL nommée
	/// </summary>
	[Serializable()]
    public class EMSQLQuery : System.ICloneable
    {
		public string UID = Guid.NewGuid().ToString("B");

		/// <summary>
		/// Le nom de de la requête
		/// </summary>
		public LocalizableString Name = new LocalizableString();

		/// <summary>
		/// La requête SQl
		/// </summary>
		public string SQLQuery;

		string _WhereField = null;
		public string WhereField
		{
			get
			{
				if (_WhereField == null)
				{
					// Searches the lowercased copy but cuts from the original text; both have the
					// same length, so indexes line up.
					string query = this.SQLQuery.ToLower();
					int beginAt = query.IndexOf("select ");

					if (beginAt >= 0)
					{
						int parenthesisLevel = 0;
						// 7 is the length of "select ", so the field starts right after it.
						beginAt = beginAt + 7;
						int length = query.Length - beginAt;

						for (int i = beginAt; i < query.Length; i++)
						{
							if (query[i] == '(')
							{
								parenthesisLevel++;
							}
							else if (query[i] == ')')
							{
								parenthesisLevel--;
							}
							else if ((query[i] == ',' || (char.IsWhiteSpace(query[i]) && string.CompareOrdinal(query, i + 1, "from", 0, 4) == 0)) && parenthesisLevel == 0)
							{
								length = i - beginAt;
								break;
							}
						}

						// With no top-level comma, the field runs up to the top-level "from" or the end. The
						// value is cached and is not reset when SQLQuery changes.
						_WhereField = this.SQLQuery.Substring(beginAt, length).Trim();
					}
				}

				return _WhereField;
			}
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		public EMSQLQuery()
		{
		}

		/// <summary>
		/// Constructeu
		/// </summary>
		public EMSQLQuery(string query)
		{
			this.Name = LocalizableString.FromLString("Par défaut".ToLString());
			this.SQLQuery = query;
		}

		/// <summary>
		/// Clone l'objet
		/// </summary>
		public object Clone()
		{
			EMSQLQuery clone = new EMSQLQuery();

			clone.Name = this.Name.Clone() as LocalizableString;
			clone.SQLQuery = this.SQLQuery;
			// The clone keeps the same UID, so both copies are identified as the same query.
			clone.UID = this.UID;

			return clone;
		}

		/// <summary>
		/// Permet de savoir si 2 recordsets sont identiques. Génère une exception si l'objet comparé n'est pas le bon
		/// </summary>
		/// <param name="OtherQuery">Destionation de la comparaison</param>
		/// <returns></returns>
		public bool IsSame(EMSQLQuery OtherQuery)
		{
			if (this.SQLQuery != OtherQuery.SQLQuery)
			{
				return false;
			}

			return this.Name.IsSame(OtherQuery.Name);
		}

		/// <summary>
		/// Affiche le texte
		/// </summary>
		public override string ToString()
		{
			return Name.ToString();
		}
	}
}
