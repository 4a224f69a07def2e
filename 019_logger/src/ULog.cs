/*
 * Provides the logging handle used by application code. Each ULog carries a name, a per-level
 * counter array, user, session and endpoint details, and two context ids. It forwards every entry
 * to its ULogSystem through RecordLogEntry. Child handles from OpenLog or CreateLogOperation copy
 * the parent's identity and either share its operation id (CtxLogId) or draw a fresh one. Ids are
 * numbers from one static counter, prefixed by the system's SystemCtxId. The Debug, Assert and
 * text-taking Log overloads record DEBUG entries only when debug mode is on for the handle or its
 * system.
 */
using System;
using System.Net;
using System.Text;
using System.Diagnostics;
using LoadResources;

using ICSharpCode.SharpZipLib.BZip2;


namespace logger
{
  /// <summary>
  /// Log class
  ///  OpenLog -> Create Log variable
  /// </summary>
  public class ULog
  {
    private const int __LOGPROCESS_MAX_DEPTH = 20;

    public readonly ULogSystem LogSystem;

    private bool _DebugMode = false;
    /// <summary>
    /// Reads true when either this handle or its system is in debug mode. Setting it changes only
    /// this handle's own flag, which OpenLog copies to children.
    /// </summary>
    public bool DebugMode
    {
      get { return LogSystem._DebugMode || _DebugMode; }
      set { _DebugMode = value; }
    }

    public bool HasErrors
    {
      // Counts since construction or the last ResetErrorsCount. A child has its own counter array,
      // so its entries do not show in the parent's counters.
      get { return (_Counters[(int)LogLevel.CRITICAL] + _Counters[(int)LogLevel.ERR]) > 0; }
    }

    public bool HasWarning
    {
      get { return _Counters[(int)LogLevel.WARN] > 0; }
    }

    public bool HasEntry
    {
      get { return NbEntries > 0; }
    }

    public int NbEntries
    {
      get
      {
        int nb = 0;
        foreach (var x in _Counters)
          nb += x;
        return nb;
      }

    }

    /// <summary>
    /// Indexed by (int)LogLevel, so every level's numeric value must lie below
    /// ULogSystem._LogLevelNumber.
    /// </summary>
    private int[] _Counters = new int[ULogSystem._LogLevelNumber];

    public LogLevel MaxLogLevel
    {
      // Severity order is CRITICAL, ERR, WARN, AUDIT, INFO. DEBUG is returned both when only debug
      // entries exist and when nothing was logged.
      get
      {
        if (_Counters[(int)LogLevel.CRITICAL] > 0)
          return LogLevel.CRITICAL;
        if (_Counters[(int)LogLevel.ERR] > 0)
          return LogLevel.ERR;
        if (_Counters[(int)LogLevel.WARN] > 0)
          return LogLevel.WARN;
        if (_Counters[(int)LogLevel.AUDIT] > 0)
          return LogLevel.AUDIT;
        if (_Counters[(int)LogLevel.INFO] > 0)
          return LogLevel.INFO;
        return LogLevel.DEBUG;
      }
    }

    internal String _LogName;
    internal String _User;
    internal String _SessionID; 
    internal String _RemoteEndPoint;

    internal String _CtxId;

    public String User { get { return _User; } }
    public String RemoteEndPoint { get { return _RemoteEndPoint; } }

    private AccesAuditNF525 _NF525 = null;
    public AccesAuditNF525 NF525
    {
      get
      {
        // Created on first access and cached for this handle.
        AccesAuditNF525 rslt = _NF525;
        if (rslt == null)
        {
          rslt = new AccesAuditNF525(this);
          _NF525 = rslt;
        }
        return _NF525;
      }
    }

    public bool Propagate { get; set; }

    public string Name { get { return _LogName; } }

    public String CtxID { get { return _CtxId; } }

    public String CtxLogId { get { return _CtxLogId; } }
    public int NUR { get { return LogSystem.NUR; } }

    internal String _CtxLogId = "";

    private static readonly object _IdSync = new object();
    /// <summary>
    /// Shared by the constructor and StartSession and incremented under _IdSync, so CtxLogId and
    /// CtxId values drawn in this process never reuse a number.
    /// </summary>
    private static Int64 _GeneralId = 0;

    internal ULog(ULogSystem systemLog, string logName, bool propagate = false, string ctxLogId = null)
    {
      LogSystem = systemLog;
      _LogName = logName;

      // Example: with SystemCtxId "A-" and the counter at 41, the new handle gets CtxLogId "A-41"
      // and the counter moves to 42.
      if (ctxLogId == null)
      {
        Int64 id;
        lock (_IdSync)
        {
          id = _GeneralId;
          _GeneralId = id + 1;
        }

        _CtxLogId = LogSystem.SystemCtxId + id.ToString();
      }
      else
        _CtxLogId = ctxLogId;

      Propagate = propagate;
    }

    /// <summary>
    /// Keeps the parent's name, Propagate flag and session context (CtxId) but gets a fresh
    /// CtxLogId.
    /// </summary>
    public ULog CreateLogOperation(string logName = null )
    {
      return OpenLog(logName, null, false, true );
    }

    public ULog OpenLog(string logName = null, bool? propagate = null, bool newCtx = false, bool newOperation = false, string logTxt = null, params object[] args)
    {
      // Passing the parent's _CtxLogId makes the child part of the same operation, while null asks
      // the constructor for a new id. The propagate value passed here is overwritten just below.
      ULog rslt = new ULog(LogSystem, logName, false, newOperation ? null : _CtxLogId);
      rslt._DebugMode = _DebugMode;
      rslt._User = _User;
      rslt._RemoteEndPoint = _RemoteEndPoint;
      rslt._SessionID = _SessionID;
      rslt._CtxId = _CtxId;

      if (logName == null)
        rslt._LogName = _LogName;
      else
        rslt._LogName = logName;

      if (propagate == null)
        rslt.Propagate = Propagate;
      else
        rslt.Propagate = (bool)propagate;

      // Replaces the copied CtxId with a newly numbered one for the child.
      if (newCtx)
        rslt.StartSession();

      // The text is recorded on this parent handle, not on the child, and counts as INFO in the
      // parent's counters.
      if (logTxt != null)
        Info(logTxt, args);

      return rslt;
    }

    public void ResetErrorsCount()
    {
      // Clears every level, not only errors, so HasEntry and MaxLogLevel start over too.
      _Counters = new int[ULogSystem._LogLevelNumber];
    }

    private void StartSession()
    {
      Int64 id;
      lock (_IdSync)
      {
        id = _GeneralId;
        _GeneralId = id + 1;
      }

      _CtxId = LogSystem.SystemCtxId + id.ToString();
    }

    /// <summary>
    /// A static handle named "app" on its own ULogSystem, created when the ULog type is
    /// initialized; FENBEZO_Error.ProgramFailureMessage writes to it.
    /// </summary>
    public static ULog AppLog = new ULogSystem().CreateLog("app");

    /// <summary>
    /// Each argument that is not null or 0 overwrites its field. For User the later checks win, so
    /// app beats service and service beats profile. Example: no_profil "7" with no_app 3 leaves
    /// User as "app:3".
    /// </summary>
    public void SetInformation(string no_profil = null, long no_app = 0, string no_service = null, string sessionID = null, IPEndPoint endPoint = null)
    {
      if (endPoint != null)
        _RemoteEndPoint = endPoint.ToString();

      if (no_profil != null)
        _User = "user:" + no_profil;

      if (no_service != null)
        _User = "rep:" + no_service;

      if (no_app != 0)
        _User = "app:" + no_app.ToString();

      if (sessionID != null)
        _SessionID = sessionID;
    }

    public bool IsForUser(string noProfil)
    {
      // Empty or null never matches, even when User is unset.
      if (noProfil == "" || noProfil == null)
        return false;
      return _User == "user:" + noProfil;
    }

    public bool IsForService(string noService)
    {
      if (noService == "" || noService == null)
        return false;
      return _User == "rep:" + noService;
    }

    public bool IsForApp(long noApp)
    {
      if (noApp == 0)
        return false;
      return _User == "app:" + noApp.ToString();
    }

    /* TRACES & DEBUGS & Logs */

    /// <summary>
    /// Write a message in the log
    /// </summary>
    [Conditional("DEBUG")]
    public void Assert(String logTxt, params Object[] args)
    {
      // Conditional("DEBUG") removes calls from callers compiled without the DEBUG symbol. When a
      // call is compiled in, the entry is recorded at DEBUG level.
      if (LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)LogLevel.DEBUG]++;
        LogSystem.RecordLogEntry(LogLevel.DEBUG, this, LoadPack.StringFormat(logTxt ?? "", args), null);
      }
    }
    /// <summary>
    /// Counts and records the exception as ERR, without text.
    /// </summary>
    public void Log(System.Exception exception)
    {
      _Counters[(int)LogLevel.ERR]++;
      LogSystem.RecordLogEntry(LogLevel.ERR, this, null, exception);
    }
    /// <summary>
    /// This overload has no debug-mode check, so a DEBUG exception is counted and recorded even
    /// with debug mode off.
    /// </summary>
    public void Log(LogLevel logLevel, System.Exception exception)
    {
      _Counters[(int)logLevel]++;
      LogSystem.RecordLogEntry(logLevel, this, null, exception);
    }
    /// <summary>
    /// The counter moves only when the entry is recorded, so suppressed debug text leaves HasEntry
    /// unchanged. This overload takes no arguments and passes the text through LoadPack.Translate
    /// instead of StringFormat.
    /// </summary>
    public void Debug(String logTxt)
    {
      if (LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)LogLevel.DEBUG]++;
        LogSystem.RecordLogEntry(LogLevel.DEBUG, this, LoadPack.Translate(logTxt ?? ""), null);
      }
    }
    public void Debug(String logTxt, Object arg)
    {
      if (LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)LogLevel.DEBUG]++;
        LogSystem.RecordLogEntry(LogLevel.DEBUG, this, LoadPack.StringFormat(logTxt ?? "", arg), null);
      }
    }
    public void Debug(String logTxt, Object arg1, Object arg2)
    {
      if (LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)LogLevel.DEBUG]++;
        LogSystem.RecordLogEntry(LogLevel.DEBUG, this, LoadPack.StringFormat(logTxt ?? "", arg1, arg2), null);
      }
    }
    public void Debug(String logTxt, params Object[] args)
    {
      if (LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)LogLevel.DEBUG]++;
        LogSystem.RecordLogEntry(LogLevel.DEBUG, this, LoadPack.StringFormat(logTxt ?? "", args), null);
      }
    }
    /// <summary>
    /// Warning, Error, Critical, Info and Audit record regardless of debug mode; a null logTxt
    /// becomes an empty string.
    /// </summary>
    public void Warning(String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.WARN]++;
      LogSystem.RecordLogEntry(LogLevel.WARN, this, LoadPack.StringFormat(logTxt ?? "", args), null);
    }
    public void Error(String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.ERR]++;
      LogSystem.RecordLogEntry(LogLevel.ERR, this, LoadPack.StringFormat(logTxt ?? "", args), null);
    }
    public void Critical(String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.CRITICAL]++;
      LogSystem.RecordLogEntry(LogLevel.CRITICAL, this, LoadPack.StringFormat(logTxt ?? "", args), null);
    }
    public void Warning(System.Exception ex)
    {
      _Counters[(int)LogLevel.WARN]++;
      LogSystem.RecordLogEntry(LogLevel.WARN, this, null, ex);
    }
    public void Error(System.Exception ex)
    {
      _Counters[(int)LogLevel.ERR]++;
      LogSystem.RecordLogEntry(LogLevel.ERR, this, null, ex);
    }
    public void Critical(System.Exception ex)
    {
      _Counters[(int)LogLevel.CRITICAL]++;
      LogSystem.RecordLogEntry(LogLevel.CRITICAL, this, null, ex);
    }
    public void Warning(System.Exception ex, String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.WARN]++;
      LogSystem.RecordLogEntry(LogLevel.WARN, this, LoadPack.StringFormat(logTxt ?? "", args), ex);
    }
    public void Error(System.Exception ex, String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.ERR]++;
      LogSystem.RecordLogEntry(LogLevel.ERR, this, LoadPack.StringFormat(logTxt ?? "", args), ex);
    }
    public void Critical(System.Exception ex, String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.CRITICAL]++;
      LogSystem.RecordLogEntry(LogLevel.CRITICAL, this, LoadPack.StringFormat(logTxt ?? "", args), ex);
    }
    public void Info(String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.INFO]++;
      LogSystem.RecordLogEntry(LogLevel.INFO, this, LoadPack.StringFormat(logTxt ?? "", args), null);
    }
    public void Audit(String logTxt, params Object[] args)
    {
      _Counters[(int)LogLevel.AUDIT]++;
      LogSystem.RecordLogEntry(LogLevel.AUDIT, this, LoadPack.StringFormat(logTxt ?? "", args), null);
    }
    public void Log(LogLevel typeLog, String logTxt)
    {
      if (typeLog != LogLevel.DEBUG || LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)typeLog]++;
        LogSystem.RecordLogEntry(typeLog, this, LoadPack.Translate(logTxt ?? ""), null);
      }
    }
    public void Log(LogLevel typeLog, String logTxt, Object arg)
    {
      if (typeLog != LogLevel.DEBUG || LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)typeLog]++;
        // An Object[] passed as the single argument is spread as the argument list: new
        // object[]{1,2} fills {0} and {1} instead of putting the array into {0}.
        if (arg is Object[])
          LogSystem.RecordLogEntry(typeLog, this, LoadPack.StringFormat(logTxt ?? "", (Object[])arg), null);
        else
          LogSystem.RecordLogEntry(typeLog, this, LoadPack.StringFormat(logTxt ?? "", arg), null);
      }
    }
    public void Log(LogLevel typeLog, String logTxt, Object arg1, Object arg2)
    {
      if (typeLog != LogLevel.DEBUG || LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)typeLog]++;
        LogSystem.RecordLogEntry(typeLog, this, LoadPack.StringFormat(logTxt ?? "", arg1, arg2), null);
      }
    }
    public void Log(LogLevel typeLog, String logTxt, params Object[] args)
    {
      if (typeLog != LogLevel.DEBUG || LogSystem._DebugMode || _DebugMode)
      {
        _Counters[(int)typeLog]++;
        LogSystem.RecordLogEntry(typeLog, this, LoadPack.StringFormat(logTxt ?? "", args), null);
      }
    }
    /// <summary>
    /// The exception sits before params, so level, text, exception and format arguments can all be
    /// given in one call.
    /// </summary>
    public void Log(LogLevel typeLog, String logTxt, Exception exception, params Object[] args)
    {
      if (typeLog != LogLevel.DEBUG || _DebugMode || LogSystem._DebugMode)
      {
        _Counters[(int)typeLog]++;
        LogSystem.RecordLogEntry(typeLog, this, LoadPack.StringFormat(logTxt ?? "", args), exception);
      }
    }

    /// <summary>
    /// Example: title "Import" gives "Import : " followed by what LogSystem.FormatException appends
    /// for ex; without a title only that part is returned.
    /// </summary>
    public String FormatException( Exception ex, string title = null )
    {
      StringBuilder rslt = new StringBuilder();
      if (title != null)
      {
        rslt.Append(title);
        rslt.Append(" : ");
      }
      LogSystem.FormatException(rslt, ex);
      return rslt.ToString();
    }
  }
}
