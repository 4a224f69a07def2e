/*
 * Reads log files line by line and turns them into parsed entries. LogStream opens a plain or
 * bzip2-compressed file, falling back to the name plus ".bz2". It decodes UTF-8 in fixed-size
 * chunks and splits lines itself, carrying partial lines across chunks. LogReader holds a queue of
 * file details, filled by CreateForNUR or AddFiles. ReadNext opens each file in turn with a
 * LogStream and skips note lines starting with "* " as well as lines ULogParsedLine cannot parse.
 * The position is the file counter plus the count of physical lines read in that file, and the
 * navigation methods only move forward through ReadNext.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.BZip2;

namespace logger {

  public class LogStream : IDisposable
  {
    /// <summary>
    /// The char buffer is the same size as the byte buffer: UTF-8 never decodes n bytes into more
    /// than n chars, so each GetChars call fits.
    /// </summary>
    private const int ReadBufferSize = 4096;
    /// <summary>
    /// Above this length the carry-over builder is replaced rather than cleared, so one very long
    /// line does not keep its large capacity for the rest of the file.
    /// </summary>
    private const int MaxCharResiduels = 40960;

    private bool _Closed = false;

    private readonly Stream _BaseStream;

    private byte[] _ReadBuffer = new byte[ReadBufferSize];
    private char[] _CharBuffer = new char[ReadBufferSize];
    private int _CharBufferPosition;
    private int _CharBufferLen;

    /// <summary>
    /// Holds the start of a line whose '\n' has not been read yet.
    /// </summary>
    private StringBuilder _RetenueString = new StringBuilder();

    /// <summary>
    /// A stateful Decoder called with flush false keeps a multi-byte UTF-8 sequence that is split
    /// across two reads and completes it on the next one.
    /// </summary>
    private Decoder _Decoder;

    /// <summary>
    /// False until the first chunk has been read; the byte-order mark is only looked for in that
    /// chunk.
    /// </summary>
    private bool _StartDone;

    private long _Length;
    public long Length
    {
      get { return _Length; }
    }

    public LogStream(string filename)
    {
      bool isBziped = filename.EndsWith(".bz2");

      try
      {
        // FileShare.ReadWrite lets the file be read while another writer still has it open.
        if (File.Exists(filename))
          _BaseStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      }
      catch (FileNotFoundException)
      {
      }
      
      // A missing plain file falls back to its compressed form, e.g. "app.log" to "app.log.bz2";
      // if that file is missing too, File.Open throws out of the constructor.
      if( _BaseStream == null && !isBziped )
      {
        _BaseStream = File.Open( filename + ".bz2",
                                 FileMode.Open,
                                 FileAccess.Read,
                                 FileShare.ReadWrite);
        isBziped = true;
      }
      
      if (isBziped)
        _BaseStream = new BZip2InputStream(_BaseStream);

      _Decoder = Encoding.UTF8.GetDecoder();
      _Length = _BaseStream.Length;
    }

    public void Close()
    {
      if (_Closed)
        return;
      _Closed = true;
      _BaseStream.Close();
    }

    public void Dispose()
    {
      Close();
    }

    public ULogParsedLine ReadLogLine()
    {
      for (; ; )
      {
        string x = ReadLine();
        if (x == null)
          return null;
        // Lines starting with "* " are notes, not entries. Lines the parser rejects are swallowed
        // and the loop reads on, so a null result means only the end of the stream.
        if (!x.StartsWith("* "))
        {
          try
          {
            ULogParsedLine y = new ULogParsedLine(x, 1);
            if (y != null)
              return y;
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Reads the stream to its end, leaving it exhausted. Returns null when there is no line at
    /// all, or, with skipNotes, only note lines.
    /// </summary>
    public string QuickFindLastLogLine(bool skipNotes= true )
    {
      string last = null;
      for (; ; )
      {
        string x = ReadLine();
        if (x == null)
          break;
        if( skipNotes && x.StartsWith("* ") )
          continue; 
        last = x;
      }
      return last;
    }

    /// <summary>
    /// Returns the next line without its "\n" or "\r\n", or null once the base stream yields no
    /// more bytes.
    /// </summary>
    public string ReadLine()
    {
      for (; ; )
      {
        int i = _CharBufferPosition;
        int firstmatch = i;
        int len = _CharBufferLen;

        for (; i < len; i++)
        {
          if (_CharBuffer[i] == '\n')
          {
            // Strips a '\r' directly before the '\n'. When the '\n' opens a new chunk, index 0
            // cannot look back; that case is handled by dropping a chunk's trailing '\r' when its
            // tail is carried over below.
            int eol = (i > 0 && _CharBuffer[i - 1] == '\r') ? 1 : 0;
            // Fast path: the whole line lies inside the current chunk, so the builder is not used.
            if (_RetenueString.Length == 0)
            {
              string s2 = new string(_CharBuffer, firstmatch, i - firstmatch - eol);
              _CharBufferPosition = i + 1;
              return s2;
            }

            _RetenueString.Append(_CharBuffer, firstmatch, i - firstmatch - eol);
            _CharBufferPosition = i + 1;

            string s1 = _RetenueString.ToString();

            if (_RetenueString.Length > MaxCharResiduels)
            {
              _RetenueString = new StringBuilder();
              return s1;
            }

            _RetenueString.Clear();

            return s1;
          }
        }

        // No '\n' is left in this chunk, so its tail is kept and the buffer refilled. Example: a
        // chunk ends with "abc\r" and the next starts with "\n"; "abc" is carried, the '\r'
        // dropped, and the next pass returns "abc".
        if (firstmatch < len)
        {
          int eol = (i > 0 && _CharBuffer[i - 1] == '\r') ? 1 : 0;
          _RetenueString.Append(_CharBuffer, firstmatch, len - firstmatch - eol);
          _CharBufferPosition = len;
        }

        byte[] readBuffer = _ReadBuffer;

        int bytecount = _BaseStream.Read(readBuffer, 0, readBuffer.Length);
        if (bytecount == 0)
          return null;

        if (_StartDone)
        {
          _CharBufferLen = _Decoder.GetChars(readBuffer, 0, bytecount, _CharBuffer, 0, false);
          _CharBufferPosition = 0;
        }
        else
        {
          _StartDone = true;
          // Skips a UTF-8 byte-order mark (EF BB BF) at the very start of the stream; all three
          // bytes must arrive in the first read.
          if (bytecount > 2 && readBuffer[0] == 0xEF && readBuffer[1] == 0xBB && readBuffer[2] == 0xBF)
          {
            _CharBufferLen = _Decoder.GetChars(readBuffer, 3, bytecount-3, _CharBuffer, 0, false);
            _CharBufferPosition = 0;
          }
          else
          {
            _CharBufferLen = _Decoder.GetChars(readBuffer, 0, bytecount, _CharBuffer, 0, false);
            _CharBufferPosition = 0;
          }
        }
      }

    }
  }


  /// <summary>
  /// LogReader Class
  /// </summary>
  public class LogReader : IDisposable
  {
    public string CurrentFilename
    {
      get;
      private set;
    }

    private LogStream _CurrentFile = null;
    /// <summary>
    /// Entry from the last successful ReadNext; null before the first call and after a call that
    /// returned false.
    /// </summary>
    private ULogParsedLine _CurrentStringLogLine = null;
    private int _CurrentIndex = 0;
    /// <summary>
    /// Counts every physical line read from the current file, including notes and unparsable lines;
    /// it restarts at 0 when the next file is opened.
    /// </summary>
    private int _CurrentLine = 0;

    public int CurrentIndex
    {
      get { return _CurrentIndex; }
    }

    public string CurrentPosition
    {
      // Example: file counter 3 after reading 120 lines gives "3.120".
      get { return _CurrentIndex.ToString() + "." + _CurrentLine.ToString(); }
    }

    public ULogParsedLine CurrentParsedLine
    {
      get { return _CurrentStringLogLine; }
    }

    /// <summary>
    /// Files waiting to be read, in the order they will be opened; ReadNext dequeues one each time
    /// the current file ends.
    /// </summary>
    private Queue<ULogFile.ULogFileDetail> FilesList = new Queue<ULogFile.ULogFileDetail>();

    /// <summary>
    /// constructor
    /// </summary>
    public LogReader()
    {
    }

    /// <summary>
    /// Only the open file needs closing; queued files have no stream yet.
    /// </summary>
    public void Dispose()
    {
      var curf = _CurrentFile;
      if (curf != null)
        curf.Dispose();
    }

    static public LogReader CreateForNUR(ULogSystem system, int nur, int startIndex = 0, DateTime? startTime = null, DateTime? stopTime = null)
    {
      LogReader rslt = new LogReader();

      string repertoire = system.GetDirectoryForNUR(nur);
      if (repertoire != null && Directory.Exists(repertoire))
      {
        // Widens the range to whole days. Files dated on the start day are kept, and the end bound
        // is midnight after the stop day, so a stopTime at any hour keeps that whole day's files.
        DateTime startForDate = (startTime ?? DateTime.MinValue).Date;
        DateTime endForDate = (stopTime != null) ? ((DateTime)stopTime).Date.AddDays(1) : DateTime.MaxValue.Date;

        List<ULogFile.ULogFileDetail> filelist = new List<ULogFile.ULogFileDetail>();
        // The directory listing is taken between LockLogFiles and ReleaseLogFiles, and the finally
        // block releases the lock even if GetFiles throws.
        system.LockLogFiles();
        try
        {
          string[] filenames = Directory.GetFiles(repertoire);
          foreach (var x in filenames)
          {
            ULogFile.ULogFileDetail details = ULogFile.ConvertFilenameToDetail(x);
            // Names for which ConvertFilenameToDetail returns null are skipped.
            if (details != null && 
              details.Counter >= startIndex &&
              details.Date >= startForDate && details.Date < endForDate )
              filelist.Add(details);
          }
        }
        finally
        {
          system.ReleaseLogFiles();
        }
        // Sorted with UlogFileDetailIndexComparer before queuing, since Directory.GetFiles gives
        // no guaranteed order.
        filelist.Sort(new ULogFile.UlogFileDetailIndexComparer());

        foreach (var fileDetail in filelist)
          rslt.FilesList.Enqueue(fileDetail);
      }

      return rslt;
    }


    /// <summary>
    /// Files are queued in the order given, after any already queued; unrecognized names are
    /// dropped.
    /// </summary>
    public void AddFiles(params string[] files )
    {
      foreach (var f in files)
      {
        var details = ULogFile.ConvertFilenameToDetail(f);
        if (details != null)
          FilesList.Enqueue(details);
      }
    }

    /// <summary>
    /// Reads forward until at least lineNumber lines of the current file have been read, or the
    /// files run out. It never goes back, and a file change midway restarts the count.
    /// </summary>
    public void GoToLine(int lineNumber)
    {
      while (_CurrentLine < lineNumber )
      {
        if (! ReadNext())
          return;
      }
    }

    /// <summary>
    /// If the current entry is already at or after startDate, nothing is read. Otherwise it stops
    /// at the first entry dated at or after startDate, or at the end, where CurrentParsedLine is
    /// null.
    /// </summary>
    public void JumpToDateTime(DateTime startDate)
    {
      if (_CurrentStringLogLine != null )
      {
        if (_CurrentStringLogLine.Date >= startDate)
          return;
      }

      while (ReadNext())
      {
        if (_CurrentStringLogLine.Date >= startDate)
          return;
      }
    }

    /// <summary>
    /// The loop runs only while both are below target, so it stops as soon as the file counter
    /// reaches index or the line count reaches lineNumber.
    /// </summary>
    public void GoToLine(int index, int lineNumber)
    {
      while (_CurrentIndex < index && _CurrentLine < lineNumber)
      {
        if (!ReadNext())
          return;
      }
    }

    public bool ReadNext()
    {
      _CurrentStringLogLine = null;
      string strLine;

      for (; ; )
      {
        // Opens the next queued file, resetting the line count and publishing its name and
        // counter.
        if (_CurrentFile == null)
        {
          if (FilesList.Count == 0)
            return false;
          ULogFile.ULogFileDetail file = FilesList.Dequeue();
          string filename = file.Filename;
          CurrentFilename = filename;
          _CurrentIndex = file.Counter;
          _CurrentLine = 0;
          _CurrentFile = new LogStream(filename);
        }

        strLine = _CurrentFile.ReadLine();
        if (strLine == null)
        {
          // At the end of the last file the stream is left open rather than closed, so a later
          // call reads that stream again before moving on to files queued since.
          if (FilesList.Count == 0)
            return false;
          _CurrentFile.Close();
          _CurrentFile = null;
          continue;
        }
        ++_CurrentLine;

        // Note lines and lines that fail to parse still count in _CurrentLine but are not
        // returned.
        if ( !strLine.StartsWith("* ") )
        {
          try
          {
            _CurrentStringLogLine = new ULogParsedLine(strLine, 1);
            break;
          }
          catch
          {
            continue;
          }
        }
      }

      return true;
    }
  }
}
