/*
 * Sends text, raw bytes and escape-sequence commands to a device through a Port.IPort, which must
 * be assigned and opened first. Every write entry point takes the monitor shared through
 * ImpressionDirect.Afficheur.GestionAfficheur while _AttentAfficheur is true. Monitor is
 * reentrant, so nested calls such as Command calling Write only deepen that hold. Text goes
 * through ConvertChar, whose output depends on ParamIDirect.OptionIDirect.InformationEpson. On a
 * COM port each byte is paced by WriteByte, which waits while ControlWrite reports busy; other
 * ports take a whole buffer per call. The static object arrays at the end are the sequences that
 * Command sends.
 */
using System;

using ImpressionDirect;
using System.Drawing;
using System.Collections.Generic;

namespace ImpressionDirect
{
    public abstract class CodePos
    {
        /// <summary>
        /// Each busy wait in WriteByte sleeps TailleSomme times 20 ms, so the value 10 gives 200 ms
        /// per poll.
        /// </summary>
        protected const int TailleSomme = 10;
        protected const int Decalage = 4;
        protected const int TailleQteReg = 3;

        /// <summary>
        /// Control bytes that open the command sequences below; since they are neither char nor
        /// string, Command sends each one as a single byte through Convert.ToByte.
        /// </summary>
        public const byte Esc = 0x1B;
        public const byte GS = 0x1D;
        public const byte US = 0x1F;

        /// <summary>
        /// While true, every write holds the shared monitor for its whole duration; once false,
        /// writes run without locking.
        /// </summary>
        private bool _AttentAfficheur = true;

        #region Properties

        /// <summary>
        /// Reads the flag checked by GestionAfficheurMutexWaitOne. Changing it needs the same
        /// monitor, so it cannot change while another thread holds the monitor, and that holder's
        /// release check still sees true and exits.
        /// </summary>
        public bool AttentAfficheur
        {
            get { return _AttentAfficheur; }
            // A thread that was waiting for the monitor when the flag turned off releases it again
            // at once, so the monitor is never left held.
            set { lock (ImpressionDirect.Afficheur.GestionAfficheur.Monitor) { _AttentAfficheur = false; } }
        }


        Port.IPort _Port;
        public Port.IPort Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Without a port, IsOpen and IsPort return false, and any write throws
        /// NullReferenceException until Port is assigned.
        /// </summary>
        public CodePos() { }
        public CodePos(Port.IPort Port) { _Port = Port; }
        #endregion

        #region Ouverture/Fermeture/GestionPort
        
        public bool IsOpen()
        {
            if (_Port != null)
                return _Port.IsOpen;
            return false;
        }

        /// <summary>
        /// Returns the port's own ToString description, or a fixed configuration-error message when
        /// no port is set.
        /// </summary>
        public string TypeDePort()
        {
            if (_Port != null)
                return _Port.ToString();
            else
                return "Erreur de paramétrage";

        }

        /// <summary>
        /// Subscribes the pin-change logger before opening, so changes raised during Open are
        /// logged too. Pair each Open with one Close, which removes the handler again.
        /// </summary>
        public void Open()
        {
            _Port.PinChangedEventHandler += new  EventHandler<Port.PinChangedEventArgs>(_Port_PinChangedEventHandler);
            _Port.Open();
        }

        /// <summary>
        /// Logs each pin change as a warning through logger.ULog.AppLog; nothing else reacts to it.
        /// </summary>
        void _Port_PinChangedEventHandler(object sender, Port.PinChangedEventArgs e)
        {
            logger.ULog.AppLog.Warning(e.Change.ToString());
        }

        public void Close()
        {
            _Port.Close();
            _Port.PinChangedEventHandler -= _Port_PinChangedEventHandler;
        }

        protected int _CptFin;


        public bool IsPort()
        {
            return _Port != null;
        }
        #endregion


        /// <summary>
        /// Enters the monitor only while waiting is enabled. If the flag was cleared while this
        /// thread was blocked, it leaves at once, so the matching release, which checks the same
        /// flag, never exits a monitor this thread no longer holds.
        /// </summary>
        private void GestionAfficheurMutexWaitOne()
        {
            if (_AttentAfficheur)
            {
                System.Threading.Monitor.Enter(ImpressionDirect.Afficheur.GestionAfficheur.Monitor);
                if (!_AttentAfficheur)
                    System.Threading.Monitor.Exit(ImpressionDirect.Afficheur.GestionAfficheur.Monitor);
            }
        }

        /// <summary>
        /// Exits only when the flag is still set, mirroring the entry check. Each Write and Command
        /// calls this from a finally block, so an exception from the port does not leave the
        /// monitor held.
        /// </summary>
        private void GestionAfficheurMutexReleaseMutex()
        {
            if (_AttentAfficheur)
                System.Threading.Monitor.Exit(ImpressionDirect.Afficheur.GestionAfficheur.Monitor);
        }

        /// <summary>
        /// Converts each character with ConvertChar, and one character may become several, such as
        /// 'æ' to "ae" when accents are off. On COM each resulting char is cast to byte, keeping
        /// its low 8 bits, and sent alone; otherwise the whole converted text goes out in one
        /// Port.Write. Both paths end with Flush. A null string throws.
        /// </summary>
        public virtual void Write(string donnee)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int cpt = 0; cpt < donnee.Length; cpt++)
                {
                    string car = CodePos.ConvertChar(donnee[cpt]);
                    if (_Port.IsCOM)
                        foreach (char b in car)
                        {
                            WriteByte((byte)b);
                        }
                    else
                        sb.Append(car);
                }
                if (!_Port.IsCOM)
                    Port.Write(sb.ToString());

                _Port.Flush();
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }

        }

        /// <summary>
        /// On a COM port, polls ControlWrite before sending and sleeps 200 ms each time it returns
        /// true. After 101 busy polls (about 20 s) it throws TimeoutException and the byte is not
        /// written. Other ports write at once.
        /// </summary>
        void WriteByte(Byte Code)
        {
            Int16 _TimeOut = 0;
            if (_Port.IsCOM)
            {
                while (_Port.ControlWrite())
                {
                    for (int cpt = 0; cpt < TailleSomme; cpt++)
                        System.Threading.Thread.Sleep(20);

                    _TimeOut++;
                    if (_TimeOut > 100)
                        throw new TimeoutException();
                }
            }

            _Port.Write(Code);

        }

        /// <summary>
        /// Sends raw bytes with no character conversion, and on COM each byte is paced by
        /// WriteByte. The return inside try still runs the finally that releases the monitor. No
        /// Flush is issued here, unlike Write(string).
        /// </summary>
        public virtual void Write(byte[] donnee)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                if (_Port.IsCOM)
                {
                    foreach (byte b in donnee)
                        WriteByte(b);
                    return;
                }
                Port.Write(donnee);
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }
        /// <summary>
        /// Works like the byte[] overload; for non-COM ports the list is copied to an array for a
        /// single write.
        /// </summary>
        public virtual void Write(List<byte> donnee)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                if (_Port.IsCOM)
                {
                    foreach (byte b in donnee)
                        WriteByte(b);
                }
                else
                    Port.Write(donnee.ToArray());
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }
        /// <summary>
        /// Unlike Write(string), non-COM ports get one Port.Write per converted character, and no
        /// Flush follows.
        /// </summary>
        public virtual void Write(char[] donnee)
        {

            GestionAfficheurMutexWaitOne();

            try
            {
                foreach (char c in donnee)
                {
                    string car = CodePos.ConvertChar(c);
                    if (_Port.IsCOM)
                        foreach (char b in car)
                            WriteByte((byte)b);
                    else
                        Port.Write(car);
                }
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }
        /// <summary>
        /// Writes one converted character; the conversion may yield two letters or an escape
        /// sequence.
        /// </summary>
        public virtual void Write(char donnee)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                string car = donnee.ToString();
                if (car.Length == 1)
                {
                    if (_Port.IsCOM)
                    {
                        foreach (char b in ConvertChar(car[0]))
                            WriteByte((byte)b);
                        return;
                    }
                    _Port.Write(ConvertChar(car[0]));
                }
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }
        /// <summary>
        /// Sends the byte unchanged. Command routes every argument that is not a char or string
        /// here after Convert.ToByte.
        /// </summary>
        public virtual void Write(byte donnee)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                WriteByte(donnee);
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }

        }

        /// <summary>
        /// Appends LF then CR; the line goes through Write(string), so it is converted and flushed.
        /// </summary>
        public virtual void WriteLn(string donnne)
        {
            Write(donnne + "\n\r");
        }
       

        /// <summary>
        /// Word-wraps at the last space among the first Max characters, drops that space and
        /// recurses on the rest. Text with no such space is printed whole even when longer than
        /// Max. Example: "ab cd ef" with Max 5 finds the space at index 2 and prints "ab"; "cd ef"
        /// then fits and is printed as one line.
        /// </summary>
        public virtual void WriteLn(string donnne, int Max)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                if (donnne.Length > Max)
                {
                    bool trouve = false;
                    for (int i = Max - 1; i >= 0; i--)
                    {
                        if (donnne[i] == ' ')
                        {
                            trouve = true;
                            WriteLn(donnne.Substring(0, i));
                            WriteLn(donnne.Substring(i + 1), Max);
                            break;
                        }
                    }
                    if (!trouve)
                        Write(donnne + "\n\r");
                }
                else
                    Write(donnne + "\n\r");
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }

        /// <summary>
        /// X and Y are each sent as two bytes, low byte first. For example, X = 300 gives 0x2C then
        /// 0x01. X goes with HorizontalPosition and Y with VerticalPosition. Convert.ToByte cannot
        /// overflow here because of the mask.
        /// </summary>
        public virtual void Write(Point p, string donnee)
        {
            GestionAfficheurMutexWaitOne();
            try
            {
                Command(HorizontalPosition,
                    Convert.ToByte(p.X & 0xff),
                    Convert.ToByte((p.X >> 8) & 0xff));
                Command(VerticalPosition,
                    Convert.ToByte(p.Y & 0xff),
                    Convert.ToByte((p.Y >> 8) & 0xff));

                // The text goes through Write(string) after both position commands, so it is
                // converted and flushed like any other line.
                Write(donnee);
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }

        /// <summary>
        /// Sends each argument by its runtime type: a char through Write(char) and so ConvertChar,
        /// a string through Write(string), and anything else as one byte via Convert.ToByte, which
        /// throws OverflowException outside 0 to 255. A command array passed alone binds as the
        /// params array itself, so SelectTicket sends 0x1B, 'c', '0', then 2.
        /// </summary>
        public void Command(params object[] Args)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                foreach (object o in Args)
                {
                    if (o is char)
                        Write((char)o);
                    else if (o is string)
                        Write((string)o);
                    else
                        Write(Convert.ToByte(o));
                }

            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }

        /// <summary>
        /// Chosen when a command array is followed by extra values, as in Command(EspaceLigne, n).
        /// The array's items go first, then the extra values.
        /// </summary>
        public void Command(object[] Args0, params object[] Args)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                Command(Args0);
                Command(Args);
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }
        }
        /// <summary>
        /// Sends a prefix array, then the text converted by Write(string), then a suffix array. The
        /// barcode methods use it to frame the code between its command and FinChaine's zero byte.
        /// </summary>
        public void Command(object[] Args0, string Args1, object[] Args2)
        {
            GestionAfficheurMutexWaitOne();

            try
            {
                Command(Args0);
                Write(Args1);
                Command(Args2);
            }
            finally
            {
                GestionAfficheurMutexReleaseMutex();
            }

        }

        /// <summary>
        /// Selects the configured code page. Convert.ToByte throws OverflowException if
        /// InformationEpson.CodePage is outside 0 to 255.
        /// </summary>
        public void CommandCodePage()
        {
            Command(CodePage,
                Convert.ToByte(ParamIDirect.OptionIDirect.InformationEpson.CodePage));
        }
        /// <summary>
        /// Maps one character to the text to send, reading InformationEpson on every call. With
        /// SupportAccent off, accented letters lose their accent, and 'æ' and 'Æ' become two
        /// letters. With it on, some letters map to single characters valued 128 to 168, which the
        /// COM path casts straight to bytes, and the rest fall back to the bare letter. Unlisted
        /// characters reach the checks below.
        /// </summary>
        public static string ConvertChar(char Char)
        {
            if (!ParamIDirect.OptionIDirect.InformationEpson.SupportAccent)
            {
                switch (Char)
                {
                    case 'é':
                    case 'è':
                    case 'ê':
                    case 'ë': return "e";
                    case 'à':
                    case 'á':
                    case 'â':
                    case 'ã':
                    case 'ä':
                    case 'å': return "a";
                    case 'ì':
                    case 'í':
                    case 'î':
                    case 'ï': return "i";
                    case 'ò':
                    case 'ó':
                    case 'ô':
                    case 'õ':
                    case 'ö': return "o";
                    case 'ù':
                    case 'ú':
                    case 'û':
                    case 'ü': return "u";
                    case 'ÿ': return "y";
                    case 'ç': return "c";
                    case 'æ': return "ae";
                    case 'É':
                    case 'È':
                    case 'Ê':
                    case 'Ë': return "E";
                    case 'À':
                    case 'Á':
                    case 'Â':
                    case 'Ä':
                    case 'Å': return "A";
                    case 'Ì':
                    case 'Í':
                    case 'Î':
                    case 'Ï': return "I";
                    case 'Ò':
                    case 'Ó':
                    case 'Ô':
                    case 'Õ':
                    case 'Ö': return "O";
                    case 'Ù':
                    case 'Ú':
                    case 'Û':
                    case 'Ü': return "U";
                    case 'Ý': return "Y";
                    case 'Ç': return "C";
                    case 'Æ': return "AE";
                }
            }
            else
            {
                switch (Char)
                {
                    case 'é': return (char)130 + "";
                    case 'è': return (char)138 + "";
                    case 'ê': return (char)136 + ""; //Alt+136
                    case 'ë': return (char)137 + "";
                    case 'à': return (char)133 + "";
                    case 'â': return (char)131 + "";
                    case 'á':
                    case 'ã':
                    case 'ä':
                    case 'å': return "a";
                    case 'ï': return (char)139 + "";
                    case 'î': return (char)140 + "";
                    case 'ì':
                    case 'í':
                        return "i";
                    case 'ò': return (char)162 + "";
                    case 'ô': return (char)147 + "";
                    case 'ó':
                    case 'õ':
                    case 'ö': return "o";
                    case 'ù': return (char)151 + "";
                    case 'û': return (char)150 + "";
                    case 'ü': return (char)129 + "";
                    case 'ú': return (char)163 + "";
                    case 'ÿ': return "y";
                    case 'ç': return (char)135 + "";
                    case 'æ': return "ae";

                    case 'É': return (char)144 + "";
                    case 'È': return (char)145 + "";
                    case 'Ê': return (char)146 + "";
                    case 'Ë': return (char)148 + "";
                    case 'À': return (char)142 + "";
                    case 'Â': return (char)132 + "";
                    case 'Á':
                    case 'Ä':
                    case 'Å':
                        return "A";
                    case 'Ï': return (char)149 + "";
                    case 'Î': return (char)168 + "";
                    case 'Ì':
                    case 'Í':
                        return "I";
                    case 'Ô': return (char)153 + "";
                    case 'Ò':
                    case 'Ó':
                    case 'Õ':
                    case 'Ö':
                        return "O";
                    case 'Ù': return (char)157 + "";
                    case 'Ú': return "U";
                    case 'Û': return (char)158 + "";
                    case 'Ü': return (char)154 + "";
                    case 'Ý': return "Y";
                    case 'Ç': return (char)128 + "";
                    case 'Æ': return "AE";
                }
            }

            // Character 8364 becomes the letter E when SupportEuro is off. Otherwise it becomes an
            // escape sequence that starts with the same ESC 't' bytes as CodePage and is sent
            // inline like any other text.
            if (Char == 8364)
            {
                if (!ParamIDirect.OptionIDirect.InformationEpson.SupportEuro)
                    return "E";
                return ((char)27) + "t" + ((char)19) + ((char)213);
            }

            // Character 163 always becomes a fixed escape sequence ending in '#', whatever the
            // flags.
            if (Char == 163)
            {
                return ((char)27) + "R" + ((char)3) + '#';
            }

            // Any other character is sent as itself, as a one-character string.
            return Char + "";
        }

        /// <summary>
        /// LogoTicket is indexed [row, column], and each value is sent as one byte. Line spacing is
        /// set to HauteurLigneLogo, cast to byte, before the rows, then reset with
        /// EspaceDefautLigne and one extra line feed. Each row is PrintLigneLogoNormal, the width
        /// as low then high byte, the row's bytes and a line feed; a width of 351 gives 95 then 1.
        /// </summary>
        public void PrintLogo(byte[,] LogoTicket)
        {
            int LarLogo = LogoTicket.GetLength(1);

            Command(EspaceLigne, (byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);
            for (int cpt = 0; cpt < LogoTicket.GetLength(0); cpt++)
            {
                Command(PrintLigneLogoNormal, (byte)(LarLogo & 0xff), (byte)((LarLogo >> 8) & 0xff));
                // Cette fonction permet de représenter sur 2 octets la longueur du logo ( normalement 351 )
                // L'octet de poids faible est 351 and 255 et l'octet de poids fort est 351 << 8 and 255

                for (int i = 0; i < LarLogo; i++)
                {
                    Write(LogoTicket[cpt, i]);
                }
                Command(SautLigne);
            }
            Command(EspaceDefautLigne);
            Command(SautLigne);
        }

        /// <summary>
        /// Trims the code and left-pads it with zeros to 13 characters, so "12345" becomes
        /// "0000000012345"; longer codes are sent unchanged. Centring and the CodeBarresEan13 and
        /// FinChaine framing happen only when SupportCodeBarre is set, but the line feed is always
        /// sent.
        /// </summary>
        public void PrintCodeBarre(string Code)
        {
            if (ParamIDirect.OptionIDirect.InformationEpson.SupportCodeBarre)
            {
                Command(CodePos.Centrer);
                Command(CodeBarresEan13, Code.Trim().PadLeft(13, '0'), FinChaine);
            }
            Command(SautLigne);
        }

        /// <summary>
        /// Follows the same flow as PrintCodeBarre, with the CodeBarres39 prefix and no padding;
        /// only surrounding spaces are trimmed.
        /// </summary>
        public void PrintCodeBarreX(string Code)
        {
            if (ParamIDirect.OptionIDirect.InformationEpson.SupportCodeBarre)
            {
                Command(CodePos.Centrer);
                Command(CodeBarres39, Code.Trim(), FinChaine);
            }
            Command(SautLigne);
        }

        /// <summary>
        /// NewCut picks the GS 'V' sequence; otherwise the ESC 'i' sequence is sent.
        /// </summary>
        public void CutTicket()
        {
            if (ParamIDirect.OptionIDirect.InformationEpson.NewCut)
                Command(NewCut);
            else
                Command(Cut);
        }

        /// <summary>
        /// Prints a row of asterisks as wide as LargeurTicket.PoliceB (40 by default), followed by
        /// LF and CR.
        /// </summary>
        public void EtoileTiketB()
        {
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '*'));
        }


        /// <summary>
        /// Sequences fed to Command. Esc, GS, US and integers become single bytes, and chars pass
        /// through ConvertChar unchanged because none of them is listed there. Strings are sent
        /// character by character. The arrays are static and mutable, so changing an element alters
        /// that command for every instance.
        /// </summary>
        public static object[]
            InitPrint = new object[] { Esc, '@' },
            SelectBandeCaisse = new object[] { Esc, "c0", 1 },
            SelectTicket = new object[] { Esc, "c0", 2 },
            SelectFacturette = new object[] { Esc, "c0", 4 },
            CommandBandeCaisse = new object[] { Esc, "c1", 1 },
            CommandTicket = new object[] { Esc, "c1", 2 },
            CommandFacturette = new object[] { Esc, "c1", 4 },
            ModePage = new object[] { Esc, "L" },
            ModeStandard = new object[] { Esc, "S" },
            RetourLigne = new object[] { Esc, "e" },
            FontANormal = new object[] { Esc, '!', 0 },
            FontAGras = new object[] { Esc, '!', 8 },
            FontBNormal = new object[] { Esc, '!', 1 },
            FontBGras = new object[] { Esc, '!', 9 },
            FontANormalX2Y2 = new object[] { Esc, '!', 48 },
            FontAGrasX2Y2 = new object[] { Esc, '!', 56 },
            FontBNormalX2Y2 = new object[] { Esc, '!', 49 },
            FontBGrasX2Y2 = new object[] { Esc, '!', 57 },
            FontBNormalX2 = new object[] { Esc, '!', 33 },
            FontBGrasX2 = new object[] { Esc, '!', 41 },
            OpenTiroir = new object[] { Esc, 'p', 0, 20, 80 },
            CodePage = new object[] { Esc, 't' },
            Cut = new object[] { Esc, 'i' },
            NewCut = new object[] { GS, 'V', 0 },
             PrintLigneLogoNormal = new object[] { Esc, '*', 0 },
            PrintLigneLogoCondenser = new object[] { Esc, '*', 1 },
            EspaceDefautLigne = new object[] { Esc, '2' },
            EspaceLigne = new object[] { Esc, '3' },
            SautLigne = new object[] { 10 },
            FinChaine = new object[] { 0 },
            EjectPaper = new object[] { 12 },
            PrintEreaWidth = new object[] { Esc, 'W' },
            Direction = new object[] { Esc, 'T' },
            VerticalPosition = new object[] { GS, '$' },
            HorizontalPosition = new object[] { Esc, '$' },
            CodeBarresEan13 = new object[] { GS, 'h', 50, GS, 'k', 2 },
            CodeBarres39 = new object[] { GS, 'h', 50, GS, 'k', 4 },
            DecalageEcriture = new object[] { Esc, '\\' },
            Centrer = new object[] { Esc, 'a', 1 },
            Afficheur = new object[] { Esc, '=', 2 },
            Imprimante = new object[] { Esc, '=', 1 },
            CurOff = new object[] { US, 'C', 0 },
            WLigne1 = new object[] { US, '$', 1, 1 },
            WLigne2 = new object[] { US, '$', 1, 2 };



    }
}
