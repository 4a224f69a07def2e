/*
 * Drives a serial port through IPort, configured from a TOptionRS232. A static table, keyed by
 * port name, lets instances that use the same name share one opened SerialPort, with a use count.
 * Open holds an instance lock until Close, opens or adopts the shared port and subscribes to its
 * events, which are relayed as this class's own events. Close unsubscribes, decrements the count
 * and closes the physical port when the count reaches zero. The read and write methods forward to
 * whichever SerialPort the instance currently holds.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using logger;

namespace Port
{
	public class RS232 : IPort
	{
		#region Definition
		public bool IsCOM
		{
			// Pour ASSPORT
			get {	return true; }
		}
		/// <summary>
		/// Open enters this monitor and Close exits it. Monitor is reentrant, so the same thread
		/// may call Open again.
		/// </summary>
		private readonly object _Mutex = new object();
		/// <summary>
		/// Open can replace this with the shared object from _OpenPort, so settings applied by
		/// InitPort may no longer be the ones in use.
		/// </summary>
		private SerialPort _SerialPort = new SerialPort();
		public SerialPort SerialPort
		{
			// Pour ASSPORT
			get { return _SerialPort; }
		}
		private TOptionRS232 _OptionRS232;
		public TOptionRS232 OptionRS232
		{
			get {	return _OptionRS232; }
			// Assigning an option reconfigures the port immediately. InitPort throws on null or on
			// a non-RS232 option.
			set	
			{
				_OptionRS232 = value;
				InitPort(_OptionRS232);
			}
		}
	
		/// <summary>
		/// Set on the first DSR change and not reset in this class; ControlWrite reads it.
		/// </summary>
		private bool _TestDsr;
		
		// Tableau des ports ouverts pour les outils de maintenance
		class GestionPort
		{
			public SerialPort SerialPort;
			public int Cpt;
		}
		private static readonly object _MutexOpen = new object(); 
		/// <summary>
		/// Shared by all instances and guarded by _MutexOpen. Cpt counts Open calls that have not
		/// yet been matched by a Close.
		/// </summary>
		private static Dictionary<string, GestionPort> _OpenPort = new Dictionary<string, GestionPort>();
		#endregion
		#region Constructeur / Destructeur
		public RS232()
		{
			// DataReceived fires as soon as a single byte is buffered.
			_SerialPort.ReceivedBytesThreshold = 1;
		}
	
		public RS232(TOptionRS232 OptionRS232) : this()
		{
			this.OptionRS232 = OptionRS232;
		}

		#endregion
		
		#region SerialPort Event
		private void _SerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
		{
			if(PinChangedEventHandler != null)
				PinChangedEventHandler(sender, new PinChangedEventArgs(e.EventType));
			if(e.EventType == SerialPinChange.DsrChanged)
				_TestDsr = true;
		}

		private void _SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			if(ErreurPortEventHandler != null)
				ErreurPortEventHandler(sender, new ErreurPortEventArgs(e.EventType));
		}

		private void _SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if(DataReceivedPortEventHandler != null)
				DataReceivedPortEventHandler(sender, new DataReceivedPortEventArgs(e.EventType));
		}
		
		#endregion 
		#region Methodes

		public void InitPort(TOptionPort OptionPort)
		{
			// The option must be a TOptionRS232 and also be tagged RS232.
			if(OptionPort is TOptionRS232 && OptionPort.TypeDePort == TypeDePort.RS232)
			{
				var Option = OptionPort as TOptionRS232;
				_SerialPort.PortName = Option.PortName;
				_SerialPort.BaudRate = Option.BaudRate;
				_SerialPort.Parity = Option.Parity;
				_SerialPort.DataBits = Option.DataBits;
				_SerialPort.StopBits = Option.StopBits;
				_SerialPort.WriteTimeout = Option.TimeOut;
				_SerialPort.ReadTimeout = Option.TimeOut;			
			}
			else
				throw new FENBEZO_Exception(16777262,  new object[]{this.GetType().Name});
		}
		
		/// <summary>
		/// Takes _Mutex here and releases it in Close, or here when the open throws, so Open and
		/// Close must be paired on the same thread; a second Open from another thread blocks until
		/// the first user closes.
		/// </summary>
		public void Open()
		{
			System.Threading.Monitor.Enter(_Mutex);
			try
			{
			lock(_MutexOpen)
			{
				if(_OpenPort.ContainsKey(_SerialPort.PortName))	// Si le port a déjà été ouvert
				{
					// Example: instance A opens COM1 and Cpt becomes 1. Instance B then finds Cpt
					// 1, adopts A's SerialPort without applying its own settings, and Cpt becomes
					// 2.
					if(_OpenPort[_SerialPort.PortName].Cpt > 0)	// Si déjà ouvert on récupère le port ouvert
					{
						if(!_OpenPort[_SerialPort.PortName].SerialPort.IsOpen)
							_OpenPort[_SerialPort.PortName].SerialPort.Open();
						_SerialPort = _OpenPort[_SerialPort.PortName].SerialPort;
						_OpenPort[_SerialPort.PortName].Cpt++;						
					}
					else	// Si non on ouvre le port.
					{
						_SerialPort.Open();
						_OpenPort[_SerialPort.PortName].SerialPort = _SerialPort;			
						_OpenPort[_SerialPort.PortName].Cpt = 1;	
						// DTR is raised only when the port is opened fresh, not when it is
						// adopted.
						_SerialPort.DtrEnable = true;
					}
				}
				else	// Sinon on ouvre le port la première fois
				{
					_SerialPort.Open();
					GestionPort gestion = new GestionPort();
					gestion.Cpt = 1;	
					gestion.SerialPort = _SerialPort;
					_OpenPort.Add(_SerialPort.PortName, gestion);
					_SerialPort.DtrEnable = true;
				}
				// Each instance subscribes its own handlers, so every user of a shared port
				// receives its events.
				_SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(_SerialPort_ErrorReceived);
				_SerialPort.DataReceived += new SerialDataReceivedEventHandler(_SerialPort_DataReceived);
				_SerialPort.PinChanged += new SerialPinChangedEventHandler(_SerialPort_PinChanged);
			}
			}
			catch
			{
				// Releases the instance lock so that a failed open does not leave later calls
				// blocked.
				System.Threading.Monitor.Exit(_Mutex);
				throw;
			}
		}
		
		public void Close()
		{
			try
			{
				lock(_MutexOpen)
				{
					// A new delegate for the same method and target compares equal, so this
					// removes the earlier subscription.
					_SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(_SerialPort_ErrorReceived);
					_SerialPort.DataReceived -= new SerialDataReceivedEventHandler(_SerialPort_DataReceived);
					_SerialPort.PinChanged -= new SerialPinChangedEventHandler(_SerialPort_PinChanged);
					if(_OpenPort.ContainsKey(_SerialPort.PortName))	// Si on ouvre 2 fois un port on ne doit pas le fermer la première fois.
					{
						// Example: a count of 2 drops to 1 and the port stays open; a count of 1
						// drops to 0 and the port closes.
						_OpenPort[_SerialPort.PortName].Cpt--;
						if(_OpenPort[_SerialPort.PortName].Cpt <=0 && _OpenPort[_SerialPort.PortName].SerialPort.IsOpen)		// Sinon on fait une fuite mémoire en laissant le port ouvert
							_OpenPort[_SerialPort.PortName].SerialPort.Close();
					}
					else if(_SerialPort.IsOpen)
						_SerialPort.Close();
				}
			}
			finally
			{
				try
				{
					// Monitor.Exit throws when this thread does not hold the lock, for example on
					// Close without Open. That exception is swallowed here.
					System.Threading.Monitor.Exit(_Mutex);
				}
				catch
				{}
			}
		}

		public bool IsOpen
		{
			get { return _SerialPort.IsOpen; }
		}

		public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;
		
		public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;
		
		public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;
		
		public void Write(byte donnee)
		{
			_SerialPort.Write(new byte[] {donnee}, 0, 1);
		}
		
		public void Write(char donnee)
		{
			// The cast keeps only the low 8 bits, so 'é' (U+00E9) is sent as 0xE9.
			Write((byte)donnee);
		}
		
		public void Write(string donnee)
		{
			// Unlike the char overloads, strings are encoded with SerialPort.Encoding.
			_SerialPort.Write(donnee);
		}
		
		public void Write(byte[] donnee)
		{
			_SerialPort.Write(donnee, 0, donnee.Length);
		}
		
		public void Write(char[] donnee)
		{
			// Each character goes out in a separate one-byte write.
			foreach(char c in donnee)
				Write((byte)c);
		}
		
		public void WriteLine(string donnee)
		{
			_SerialPort.WriteLine(donnee);
		}
		
		public byte ReadByte()
		{
			return (byte)_SerialPort.ReadByte();
		}
		
		public char ReadChar()
		{
			return (char)_SerialPort.ReadChar();		
		}

		public string ReadLine()
		{
			return _SerialPort.ReadLine();
		}
		
		public string ReadExisting()
		{
			return _SerialPort.ReadExisting();
		}
		
		public string ReadTo(string donnee)
		{
			return _SerialPort.ReadTo(donnee);
		}
		
		public int Read(byte[] buffer, int offset, int count)
		{
			return _SerialPort.Read(buffer, offset, count);
		}
		
		public int Read(char[] buffer, int offset, int count)
		{
			return _SerialPort.Read(buffer, offset, count);
		}

		/// <summary>
		/// A no-op in this class.
		/// </summary>
		public virtual void Flush()
		{
			// A redéfinir dans les classes dérivées de RS232.
		}

		public virtual int ReceivedBytesThreshold()
		{
			return _SerialPort.ReceivedBytesThreshold;
		}

		public virtual bool ControlWrite()
		{
			// True when DSR has changed at least once and is now low, or when the line is in a
			// break state.
			return (_TestDsr && !_SerialPort.DsrHolding) || _SerialPort.BreakState;
		}

		/// <summary>
		/// Overrides the TimeOut value set by InitPort, for both reads and writes.
		/// </summary>
		public void Timeout(int value)
		{
			_SerialPort.WriteTimeout = value;
			_SerialPort.ReadTimeout = value;
		}

		#endregion
	}
}
