/*
 * Serial-port settings and the XML wrapper that stores any port option. TOptionRS232 keeps the
 * serial parameters and builds an RS232 port from them. It formats them as a summary line and
 * opens SaisieParamRS232 to edit them; the dialog's ApresParentReactive event is passed on through
 * OnApresParentReactive. SerialiseurOption holds one TOptionPort in a base-typed field, and its
 * XmlInclude attributes let the four listed derived option types be serialized through that field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;

namespace Port
{
  #region TOptionRS232

  [Serializable]
  public class TOptionRS232 : TOptionPort
  {
    public string PortName = "COM1";
    public int BaudRate = 9600;
    /// <summary>
    /// No initializer, so Parity and Handshake start at the enums' zero members, Parity.None and
    /// Handshake.None.
    /// </summary>
    public System.IO.Ports.Parity Parity;
    public int DataBits = 8;
    public System.IO.Ports.StopBits StopBits = System.IO.Ports.StopBits.One;
    public System.IO.Ports.Handshake Handshake;

    public TOptionRS232()
      : base()
    {
      TypeDePort = TypeDePort.RS232;
    }

    public override IPort CreatePort()
    {
      return new RS232(this);
    }

    public override string ParamToString()
    {
      // TimeOut comes from the base option, so it appears in the summary next to the serial
      // fields.
      return LoadPack.StringFormat("Port {0} Baud {1} Parité {2} Bits {3} BitStop {4} Flux {5} TimeOut {6}", PortName, BaudRate, Parity, DataBits, StopBits, Handshake, TimeOut);
    }

    public override bool IsParametrage
    {
      get
      {
        return true;
      }
    }

    public override void Param(Form Parent)
    {
      SaisieParamRS232 Saisie = new SaisieParamRS232(this);
      // The dialog edits this same object in place, so nothing needs copying back once it closes.
      Saisie.ApresParentReactive += new EventHandler(Saisie_ApresParentReactive);
      Saisie.ShowOwned(Parent);
    }

    void Saisie_ApresParentReactive(object sender, EventArgs e)
    {
      OnApresParentReactive();
    }

    public override TypePortParam TypePortParam
    {
      get { return TypePortParam.rs232; }
    }
  }

  #endregion

  #region SerialiseurOption

  [TypeConverter(typeof(TypeConverterXml<SerialiseurOption>))]
  [XmlInclude(typeof(TOptionRS232))]
  [XmlInclude(typeof(TOptionUSB))]
  [XmlInclude(typeof(TOptionLPT))]
  [XmlInclude(typeof(TOptionPrinterDriver))]
  [Serializable]
  public class SerialiseurOption : SerializableXml<SerialiseurOption>
  {
    /// <summary>
    /// Typed as the base class, so the XmlInclude attributes above are what let a derived option
    /// such as TOptionRS232 round-trip.
    /// </summary>
    public TOptionPort OptionPort;

    public SerialiseurOption()
      : base()
    { }

    public SerialiseurOption(TOptionPort OptionPort)
      : base()
    {
      this.OptionPort = OptionPort;
    }

    static public SerialiseurOption Default
    {
      get
      {
        // Each getter builds a new instance on every access, so a caller that changes the result
        // leaves later defaults as they were.
        return new SerialiseurOption(new TOptionPort());
      }
    }

    static public SerialiseurOption DefaultTPE
    {
      get
      {
        // Preset: COM4 at 9600 baud, 7 data bits, even parity, one stop bit, no handshake.
        return new SerialiseurOption(new TOptionRS232() { BaudRate = 9600, DataBits = 7, Handshake = System.IO.Ports.Handshake.None, Parity = System.IO.Ports.Parity.Even, PortName = "COM4", StopBits = System.IO.Ports.StopBits.One });
      }
    }

  }

  #endregion
}
