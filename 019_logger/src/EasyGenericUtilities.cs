/*
 * Turns numeric error codes into user-facing messages and exceptions. FENBEZO_Error loads an XML
 * table of documented errors the first time one is built, under a static lock. It then looks each
 * code up by its hexadecimal key to fill title, cause and solution, and falls back to a generic
 * title when no entry is found. FENBEZO_Exception uses such an error as its message and adds
 * helpers that walk an InnerException chain for a given code, for a DbException, or for an exact
 * exception type.
 */
#pragma warning disable CA1001
#pragma warning disable CA1031
#pragma warning disable CA2237


using System;
using System.Reflection;
using System.IO;

namespace logger
{
  public class FENBEZO_Error
  {
    public readonly Int32 IdErr;
    
    public readonly String HexaNoErr = "";
    
    public readonly String Titre = "";
    
    public readonly String Cause = "";
    
    public readonly String Solution = "";

    /// <summary>
    /// Guards both the one-time load and each lookup. LoadErrors takes it again from inside the
    /// constructor, which works because a C# lock is reentrant on the same thread.
    /// </summary>
    private static readonly object FENBEZOLoadIntegrity = new object();
    /// <summary>
    /// Null until LoadErrors succeeds; a failed load leaves it null, so the next constructor tries
    /// loading again.
    /// </summary>
    private static errors fenbezo_xml = null;

    public FENBEZO_Error(Int32 noErr, params Object[] args)
    {
      lock (FENBEZOLoadIntegrity)
      {
        if (fenbezo_xml == null)
          LoadErrors();

        IdErr = noErr;
        // Example: noErr 255 gives "0x0000000FF", the literal "0x0" plus eight hex digits. A
        // negative code prints its 32-bit two's-complement digits, so the UInt32 overloads below
        // produce the same key.
        HexaNoErr = LoadResources.LoadPack.StringFormat("0x0{0:X8}", noErr);
        if (fenbezo_xml != null)
        {
          fenbezo_errors err = fenbezo_xml.GetFENBEZO_Errors(HexaNoErr);
          if (err != null)
          {
            Titre = err.title;
            Cause = err.why;
            Solution = err.how;
          }
        }
        // Covers both an unknown code and a table that could not be loaded; cause and solution are
        // blanked so no partial entry is shown.
        if (Titre == "")
        {
          Titre = "Entrée non documentée.";
          Cause = "";
          Solution = "";
        }

        // Only title and cause are formatted; the solution text is kept as loaded. A placeholder
        // index beyond args makes String.Format throw a FormatException out of the constructor.
        if (args != null && args.Length != 0)
        {
          Titre = String.Format(Titre, args);
          Cause = String.Format(Cause, args);
        }
      }
    }

    /// <summary>Text of the hint shown when no customer answers the search.</summary>
    public const String UnknowClient = "Client inconnu";

    /// <summary>
    /// An unexpected failure of the program, shown to the user and logged.
    /// </summary>
    public static void ProgramFailureMessage(Exception ex)
    {
      ULog.AppLog.Error(ex);
      System.Windows.Forms.MessageBox.Show(ex.Message, LoadResources.LoadPack.Translate("Erreur du programme"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
    }

    public override String ToString()
    {
      String sRslt = "";

      // Code 0, as built by the FENBEZO_Exception constructor that takes only an inner exception,
      // prints the title alone without a hex prefix.
      if (IdErr != 0)
        sRslt = HexaNoErr + " : ";

      return sRslt + Titre;
    }

    /// <summary>
    /// Prefers a relative development path to the XML file and otherwise uses the embedded resource
    /// "logger.fenbezo_errors.xml". If loading fails, the exception propagates and fenbezo_xml stays null.
    /// </summary>
    public static void LoadErrors()
    {
      ErrorsXml x = null;

      try
      {
        var assembly = typeof(FENBEZO_Error).Assembly;

        string fpath = @"..\..\sources\logger\logger\fenbezo_errors.xml";
        if (File.Exists(fpath))
          x = MiniSerial< ErrorsXml>.LoadFromXmlFile(fpath);
        else
        {
          TextReader tread = new StreamReader(assembly.GetManifestResourceStream("logger.fenbezo_errors.xml"));
          x = MiniSerial< ErrorsXml>.LoadFromXML(tread);
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      // Builds the lookup before publishing, so the table is complete before other constructors
      // can reach it under the lock.
      x.errors.CalculDic();
      lock (FENBEZOLoadIntegrity)
      {
        fenbezo_xml = x.errors;
      }
    }
  }

  public class FENBEZO_Exception : Exception
  {
    public FENBEZO_Error UError;

    /// <summary>
    /// The base message and UError come from two separate FENBEZO_Error instances built from the
    /// same code and arguments.
    /// </summary>
    public FENBEZO_Exception(Exception InnerException, Int32 noErr, params Object[] args)
      : base(new FENBEZO_Error(noErr, args).ToString(), InnerException)
    {
      UError = new FENBEZO_Error(noErr, args);
    }

    public FENBEZO_Exception(Exception InnerException)
      : base(InnerException.Message, InnerException)
    {
      UError = new FENBEZO_Error(0);
    }

    public FENBEZO_Exception(Int32 noErr, params Object[] args)
      : base(new FENBEZO_Error(noErr, args).ToString())
    {
      UError = new FENBEZO_Error(noErr, args);
    }

    /// <summary>
    /// The cast is unchecked, so codes above Int32.MaxValue become negative Int32 values with the
    /// same bit pattern.
    /// </summary>
    public FENBEZO_Exception(UInt32 noErr, params Object[] args)
      : this((Int32)noErr, args)
    {
    }

    public FENBEZO_Exception(Exception InnerException, UInt32 noErr, params Object[] args)
      : this(InnerException, (Int32)noErr, args)
    {
    }

    /// <summary>
    /// Walks the InnerException chain recursively and returns the first FENBEZO_Exception carrying
    /// noErr.
    /// </summary>
    static public FENBEZO_Exception SearchFirstMatchingException(Exception ex, Int32 noErr)
    {
      // Recursion depth equals the length of the chain; ex must not be null.
      if (ex is FENBEZO_Exception && ((FENBEZO_Exception)ex).UError.IdErr == noErr)
        return (FENBEZO_Exception)ex;
      else if (ex.InnerException != null)
        return SearchFirstMatchingException(ex.InnerException, noErr);
      return null;
    }

    static public System.Data.Common.DbException ContainsDbError(Exception ex)
    {
      for (Exception rerr = ex; rerr != null; rerr = rerr.InnerException)
      {
        // Uses "is", so provider-specific subclasses of DbException match; the outermost match in
        // the chain is returned.
        if (rerr is System.Data.Common.DbException)
          return (System.Data.Common.DbException)rerr;
      }
      return null;
    }

    static public Exception ContainsExceptionType(Exception RootException, Type ExceptionType)
    {
      for (Exception rerr = RootException; rerr != null; rerr = rerr.InnerException)
      {
        // Compares exact types, so subclasses of ExceptionType do not match, unlike
        // ContainsDbError.
        if (rerr.GetType() == ExceptionType)
          return rerr;
      }
      return null;
    }
  }

}
