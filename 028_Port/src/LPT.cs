/*
 * Wraps a parallel port so that several LPT objects naming the same port share one open
 * connection. A static table, guarded by a static lock, maps each port name to the shared port
 * data and a count of open users. Open raises the count and opens the device only when the count
 * was zero or the shared data is marked closed. Close lowers the count and closes the device only
 * when it reaches zero. Each instance also holds its own monitor from Open until Close, and
 * options must be set through the constructor or OptionLPT first, because both methods read the
 * port name.
 */
using Port.OpenPort;
using System;
using System.Collections.Generic;

namespace Port
{
    public class LPT : xPort, IPort
    {
        readonly object _Mutex = new object();

        public bool IsCOM
        {
            get
            {
                return false;
            }
        }

        TOptionLPT _OptionLPT;
        /// <summary>
        /// Setting this runs InitPort, which throws unless the value is a TOptionLPT whose
        /// TypeDePort is LPT; a null value fails the type test and throws too.
        /// </summary>
        public TOptionLPT OptionLPT
        {
            get
            {
                return _OptionLPT;
            }
            set
            {
                _OptionLPT = value;
                InitPort(_OptionLPT);
            }
        }

        public LPT()
        {
            if (PinChangedEventHandler != null)
                PinChangedEventHandler(null, new PinChangedEventArgs(null));

            if (ErreurPortEventHandler != null)
                ErreurPortEventHandler(null, new ErreurPortEventArgs(null));

            if (DataReceivedPortEventHandler != null)
                DataReceivedPortEventHandler(null, new DataReceivedPortEventArgs(null));
        }

        public LPT(TOptionLPT OptionLPT)
            : this()
        {
            this.OptionLPT = OptionLPT;
        }

        public void InitPort(TOptionPort OptionPort)
        {
            if (OptionPort is TOptionLPT)
            {
                if (OptionPort.TypeDePort == TypeDePort.LPT)
                {
                    _OptionLPT = OptionPort as TOptionLPT;
                    return;
                }
            }
            // Reached for any other option type, and also for a TOptionLPT whose TypeDePort was
            // changed away from LPT.
            throw new logger.FENBEZO_Exception(16777262, GetType().Name);
        }

        public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;

        public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;

        public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;

        /// <summary>
        /// Throws when the name-based Open overload reports failure, so the callers below count the
        /// port as open only after this returns.
        /// </summary>
        private void _Open()
        {
            if (!Open(_OptionLPT.PortName))
                throw new logger.FENBEZO_Exception(16777275);
        }

        /// <summary>
        /// _Mutex stays entered until Close exits it, so each Open must be matched by a Close on
        /// the same thread; an Open that throws exits it before the exception leaves.
        /// </summary>
        public virtual void Open()
        {
            System.Threading.Monitor.Enter(_Mutex);

            try
            {
            lock (_MutexOpen)
            {
                // Example with two instances on LPT1: the first Open adds an entry with count 1;
                // the second finds count 1, takes that entry's port data and raises the count to
                // 2; neither Close then shuts the device until the count falls back to 0.
                if (_OpenPort.ContainsKey(_OptionLPT.PortName))
                {
                    if (_OpenPort[_OptionLPT.PortName].Cpt > 0)
                    {
                        _DonneePort = _OpenPort[_OptionLPT.PortName].Donneeport;
                        // Reopens the device when the shared data says it is closed, even though
                        // users are still counted.
                        if (!_OpenPort[_OptionLPT.PortName].Donneeport._Open)
                        {
                            _Open();
                        }
                        _OpenPort[_OptionLPT.PortName].Cpt += 1;
                        return;
                    }
                    else
                    {
                        // Entries are never removed from the table, so a name closed down to count
                        // 0 lands here, reopens with its stored data and restarts the count at 1.
                        _DonneePort = _OpenPort[_OptionLPT.PortName].Donneeport;

                        _Open();

                        _OpenPort[_OptionLPT.PortName].Cpt = 1;
                    }
                }
                else
                {
                    // Opens before registering, so a failed open leaves no table entry behind.
                    _Open();

                    GestionPort g = new GestionPort();
                    g.Cpt = 1;
                    g.Donneeport = _DonneePort;

                    _OpenPort.Add(_OptionLPT.PortName, g);
                }
            }
            }
            catch
            {
                System.Threading.Monitor.Exit(_Mutex);
                throw;
            }
        }

        public override void Close()
        {
            try
            {
                lock (_MutexOpen)
                {
                    if (_OpenPort.ContainsKey(_OptionLPT.PortName))
                    {
                        _OpenPort[_OptionLPT.PortName].Cpt -= 1;

                        // The <= test also treats a count pushed below zero by extra Close calls
                        // as having no users.
                        if (_OpenPort[_OptionLPT.PortName].Cpt <= 0)
                        {
                            if (_OpenPort[_OptionLPT.PortName].Donneeport._Open)
                            {
                                base.Close();
                            }
                        }
                    }
                    else
                    {
                        // A name with no table entry falls back to closing this instance if it
                        // reports being open.
                        if (IsOpen)
                        {
                            base.Close();
                        }
                    }
                }
            }
            finally
            {
                // Releases the lock taken in Open; after an Open that threw, or with no Open on
                // this thread, there is nothing to release.
                if (System.Threading.Monitor.IsEntered(_Mutex))
                    System.Threading.Monitor.Exit(_Mutex);
            }
        }

        /// <summary>
        /// Does nothing here; ReceivedBytesThreshold, ControlWrite and Timeout below likewise
        /// return 0 or false, or ignore their value.
        /// </summary>
        public override void Flush()
        {
        }

        virtual public int ReceivedBytesThreshold()
        {
            return 0;
        }

        virtual public bool ControlWrite()
        {
            return false;
        }

        public void Timeout(int value)
        {
        }

        /// <summary>
        /// Shared by every LPT instance, unlike _Mutex, so only one thread at a time, across all
        /// ports, reads or changes the table below.
        /// </summary>
        static readonly object _MutexOpen = new object();

        static Dictionary<string, GestionPort> _OpenPort = new Dictionary<string, GestionPort>();

        /// <summary>
        /// One table entry: the port data shared by all instances using the name, and how many of
        /// them currently have it open.
        /// </summary>
        class GestionPort
        {
            public xPort.DonneePort Donneeport;
            public int Cpt;
        }
    }
}
