using System;
using System.Data.Common;

namespace RepGestionSQL
{
	/// <summary>
	/// Requête dont le traitement lit lui-même les lignes (ContexteMetier.SQLReader la lui remet une fois) ; ses
	/// Get lisent la ligne en cours du lecteur.
	/// </summary>
	public class RequeteSQL : SQLQuery
	{
		public DbDataReader Reader { get; set; }

		public RequeteSQL(string Query) : base(0, Query) { }

		public long GetInt(string Champ)
		{
			return Convert.ToInt64(Reader[Champ]);
		}

		public ContexteObject GetContexteObject(string Champ)
		{
			return new ContexteObject(Reader[Champ]);
		}
	}

	/// <summary>
	/// Valeur lue d'une colonne : valide quand elle n'est pas NULL.
	/// </summary>
	public class ContexteObject
	{
		readonly object _Valeur;

		public ContexteObject(object Valeur)
		{
			_Valeur = Valeur is DBNull ? null : Valeur;
		}

		public bool IsValide()
		{
			return _Valeur != null;
		}

		public string GetValeur()
		{
			return Convert.ToString(_Valeur);
		}
	}
}
