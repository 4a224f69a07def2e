using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace logger
{
  /// <summary>
  /// Moteur de journalisation partagé par les ULog : met en forme les lignes, les écrit dans le dossier
  /// des journaux (un sous-dossier par NUR) et les passe à LogsCallback.
  /// Une ligne : date, NUR, journal, niveau, point d'accès, session, CtxLogId, utilisateur, CtxId, texte,
  /// séparés par des tabulations (voir ULogParsedLine).
  /// </summary>
  public class ULogSystem
  {
    /// <summary>
    /// Nombre de niveaux de LogLevel (DEBUG à CRITICAL).
    /// </summary>
    public const int _LogLevelNumber = 6;

    private static readonly string[] _NomsNiveaux = { "DEBUG", "INFO", "AUDIT", "WARN", "ERR", "CRITICAL" };

    internal bool _DebugMode = false;
    public bool DebugMode
    {
      get { return _DebugMode; }
      set { _DebugMode = value; }
    }

    internal IGestionnaireAuditNF525 _AuditNF525Manager;

    public readonly string SystemCtxId;

    private int _NUR = -1;
    public int NUR { get { return _NUR; } }

    public Action<LogLine> LogsCallback;

    private readonly object _SyncFiles = new object();
    private string _LogsPath;
    private LogLevel _NiveauMinimum = LogLevel.INFO;
    private ULogFile _LogFile;

    public ULogSystem()
    {
      SystemCtxId = string.Format("{0:X}.{1}.", Process.GetCurrentProcess().Id, DateTime.UtcNow.ToString("yyMMddHHmmss"));
    }

    public ULog CreateLog(string logName)
    {
      return new ULog(this, logName);
    }

    /// <summary>
    /// Fixe le dossier des journaux (null : aucun fichier) et le niveau minimal enregistré. Les entrées
    /// DEBUG, qui ne parviennent ici qu'en mode debug, passent toujours.
    /// </summary>
    public void Init(string logsPath, LogLevel niveauMinimum = LogLevel.INFO)
    {
      lock (_SyncFiles)
      {
        _NiveauMinimum = niveauMinimum;
        _LogsPath = logsPath;
        OuvrirFichier();
      }
    }

    /// <summary>
    /// Change le numéro d'unité de travail ; les lignes suivantes vont dans le dossier de ce NUR.
    /// </summary>
    public void ChangeNUR(int nur)
    {
      lock (_SyncFiles)
      {
        _NUR = nur;
        OuvrirFichier();
      }
    }

    private void OuvrirFichier()
    {
      if (_LogFile != null)
      {
        _LogFile.CloseWrite();
        _LogFile = null;
      }
      string repertoire = GetDirectoryForNUR(_NUR);
      if (repertoire != null)
        _LogFile = new ULogFile(repertoire, "-" + Path.GetFileName(repertoire), null);
    }

    /// <summary>
    /// Dossier des journaux d'un NUR ("local" pour -1), null si aucun dossier n'est fixé.
    /// </summary>
    public string GetDirectoryForNUR(int nur)
    {
      string racine = _LogsPath;
      if (racine == null)
        return null;
      return Path.Combine(racine, nur == -1 ? "local" : nur.ToString());
    }

    /// <summary>
    /// Remplace la destination de la piste d'audit NF525 ; la précédente est fermée.
    /// </summary>
    public void OpenAuditNF525(IGestionnaireAuditNF525 gestionnaire)
    {
      var precedent = Interlocked.Exchange(ref _AuditNF525Manager, gestionnaire);
      if (precedent != null && precedent != gestionnaire)
        precedent.Close();
    }

    public void LockLogFiles()
    {
      Monitor.Enter(_SyncFiles);
    }

    public void ReleaseLogFiles()
    {
      Monitor.Exit(_SyncFiles);
    }

    public void Flush()
    {
      lock (_SyncFiles)
      {
        if (_LogFile != null)
          _LogFile.Flush();
      }
    }

    internal void RecordLogEntry(LogLevel level, ULog log, string logTxt, Exception exception)
    {
      if (level < _NiveauMinimum && level != LogLevel.DEBUG)
        return;

      DateTime date = DateTime.Now;
      StringBuilder corps = new StringBuilder();
      if (logTxt != null)
        corps.Append(logTxt);
      if (exception != null)
      {
        if (corps.Length > 0)
          corps.Append(" : ");
        FormatException(corps, exception);
      }

      string ligne = string.Join("\t",
        date.ToString("yyyy-MM-dd HH:mm:ss.fff"),
        _NUR.ToString(),
        log.Name,
        _NomsNiveaux[(int)level],
        log._RemoteEndPoint,
        log._SessionID,
        log._CtxLogId,
        log._User,
        log._CtxId,
        corps.ToString().Replace('\t', ' ').Replace("\r", "").Replace("\n", "\\n"));

      lock (_SyncFiles)
      {
        if (_LogFile != null)
          _LogFile.Write(date, level, ligne);
      }

      var callback = LogsCallback;
      if (callback != null)
      {
        try
        {
          callback(new LogLine(log, exception, date, SystemCtxId, logTxt, level, ligne));
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Ajoute à rslt le message de l'exception et ceux de ses causes, avec leurs piles d'appels.
    /// </summary>
    public void FormatException(StringBuilder rslt, Exception ex)
    {
      rslt.Append(LogLine.ExtendMessage(ex));
    }

    /// <summary>
    /// Empreinte SHA-256 du flux lu jusqu'à sa fin, en hexadécimal (ou en base64).
    /// </summary>
    public static string BuildSHA256(Stream stream, bool base64)
    {
      byte[] hash;
      using (SHA256 sha = SHA256.Create())
        hash = sha.ComputeHash(stream);
      if (base64)
        return Convert.ToBase64String(hash);
      StringBuilder rslt = new StringBuilder(hash.Length * 2);
      foreach (byte b in hash)
        rslt.Append(b.ToString("x2"));
      return rslt.ToString();
    }
  }
}
