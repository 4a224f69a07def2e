namespace logger
{
  /// <summary>
  /// Niveaux de journalisation, du moins grave au plus grave. Les noms WARNING/ERROR et LOG_* désignent
  /// les mêmes niveaux que WARN/ERR.
  /// </summary>
  public enum LogLevel
  {
    DEBUG = 0,
    INFO = 1,
    AUDIT = 2,
    WARN = 3,
    ERR = 4,
    CRITICAL = 5,

    WARNING = WARN,
    ERROR = ERR,
    LOG_DEBUG = DEBUG,
    LOG_NOTICE = INFO,
    LOG_WARNING = WARN,
    LOG_ERROR = ERR,
  }
}
