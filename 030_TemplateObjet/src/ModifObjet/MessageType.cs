using logger;

namespace TemplateObjet.ModifObjet
{
	/// <summary>
	/// Levels of the messages a record's action logs: a journal whose highest level is above Message holds a warning or an error.
	/// </summary>
	public static class MessageType
	{
		public const LogLevel Message = LogLevel.INFO;
	}
}
