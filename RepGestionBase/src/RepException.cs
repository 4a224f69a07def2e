using System;
using DalvaFen;

namespace RepGestionBase
{
	/// <summary>
	/// Réponse du service de réplication ; RepClient.RepMessage l'implémente.
	/// </summary>
	public interface IRepAnswer
	{
		string StrErr { get; }
	}

	/// <summary>
	/// Erreur rapportée par le service de réplication ; RepError porte le détail (base de données,
	/// pile d'appel) quand la réponse en contient un.
	/// </summary>
	public class RepException : Exception
	{
		public readonly RepError RepError;

		public RepException(IRepAnswer Message)
			: this(Message?.StrErr, Lire(Message?.StrErr))
		{
		}
		RepException(string Texte, RepError RepError)
			: base(RepError != null ? RepError.BaseStringRawError : Texte)
		{
			this.RepError = RepError;
		}
		public RepException(string Message)
			: base(Message)
		{
		}
		public RepException(Exception Exception)
			: base(Exception.Message, Exception)
		{
			RepError = new RepError(Exception);
		}

		static RepError Lire(string StrErr)
		{
			if (string.IsNullOrEmpty(StrErr) || !StrErr.TrimStart().StartsWith("<"))
				return null;
			return RepError.LoadFromXML(StrErr);
		}

		public string GetFormated(string StartOfEachLine)
		{
			if (RepError != null)
				return RepError.GetFormated(StartOfEachLine);
			return StartOfEachLine + Message;
		}
	}
}
