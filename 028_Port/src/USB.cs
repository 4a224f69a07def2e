using System;
using System.Collections.Generic;
using System.Runtime.InteropServices; // Pour le marshaling (interopérabilité)
using System.Threading;

using logger;
using Microsoft.Win32;
using Port.OpenPort;

namespace Port {
    public class USB: xPort, IPort {
        private TOptionUSB _OptionUSB;

        /// <summary>
        /// Indique que ce n'est pas le port COM
        /// </summary>
        public bool IsCOM => false;

        /// <summary>
        /// Options du Port USB
        /// </summary>
        public TOptionUSB OptionUSB {
            set {
                // Setting the options validates them at once through InitPort, so an invalid value
                // throws here.
                _OptionUSB = value;
                InitPort(_OptionUSB);
            }
            get {
                return _OptionUSB;
            }
        }
       
        /// <summary>
        /// Mutex utilisé lors de l'ouverture du port
        /// </summary>
        private readonly Object _Mutex = new Object ();
        /// <summary>
        /// Constructeur
        /// </summary>
        public USB () {
            if (PinChangedEventHandler != null) PinChangedEventHandler (null, new PinChangedEventArgs((object) null));
            if (ErreurPortEventHandler != null) ErreurPortEventHandler (null, new ErreurPortEventArgs((object) null));
            if (DataReceivedPortEventHandler != null) DataReceivedPortEventHandler (null, new DataReceivedPortEventArgs((object) null));
        }

        /// <summary>
        /// Constructeur avec options du port
        /// </summary>
        /// <param name="OptionUSB">Options du port USB</param>
        public USB(TOptionUSB OptionUSB) : this() {
            this.OptionUSB = OptionUSB;
        }

        /// <summary>
        /// Initialisation du port
        /// </summary>
        /// <param name="OptionPort">Options du port</param>
        public new void InitPort (TOptionPort OptionPort) {
            // Both the runtime type and TypeDePort must say USB. Any other option object,
            // including null, raises the exception.
            if (OptionPort is TOptionUSB && OptionPort.TypeDePort == TypeDePort.USB) {
                _OptionUSB = OptionPort as TOptionUSB;
                return;
            }

            throw new FENBEZO_Exception (16777262 /*;L'objet {0} n'est pas correctement construit*/, GetType ().Name);
        }
        public event System.EventHandler<ErreurPortEventArgs> ErreurPortEventHandler ;
        public event System.EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler ;
        public event System.EventHandler<PinChangedEventArgs> PinChangedEventHandler ;
        
        /// <summary>
        /// Ouvre le port en appelant la classe parent
        /// </summary>
        private void _Open () {
            // An empty name from NamePort leads Open to fail and raise the exception below.
            String NamePortUSB = NamePort (_OptionUSB.DiversUSB);

            if (!Open (NamePortUSB))
                throw new FENBEZO_Exception (16777275 /*;Impossible d'ouvrir le port USB*/);
        }

        /// <summary>
        /// Cette méthode est appelée pour ouvrir le port USB
        /// </summary>
        public virtual void Open () {
            String NamePortUSB = NamePort (_OptionUSB.DiversUSB);

            // The monitor taken here is released in Close's finally block, or below when the open
            // throws, so each Open must be matched by a Close on the same thread; a thread that
            // skips Close keeps other threads out of Open. Monitor is reentrant, so the same thread
            // may call Open several times, but it then needs as many Close calls.
            Monitor.Enter (_Mutex);
            try
            {
            // _MutexOpen is static and guards _OpenPort, which is shared by every USB instance.
            // Two instances that resolve to the same port name share one reference count and one
            // DonneePort.
            lock (_MutexOpen)
            {
                if (_OpenPort.ContainsKey (NamePortUSB))
                {
                    // The port is already in use by someone. It is reopened only if the shared
                    // data says it is closed, and the count goes up by one either way. For
                    // example, Cpt 2 becomes 3.
                    if (_OpenPort[NamePortUSB].Cpt > 0)
                    {
                        _DonneePort = _OpenPort[NamePortUSB].Donneeport;
                        if (!_OpenPort[NamePortUSB].Donneeport._Open)
                            _Open ();

                        _OpenPort[NamePortUSB].Cpt++;
                        return;
                    }
                    // The entry survives after its last Close with Cpt at 0 or below. It is reused
                    // here and the count restarts at 1 instead of continuing from a negative
                    // value.
                    _DonneePort = _OpenPort[NamePortUSB].Donneeport;
                    _Open ();
                    _OpenPort[NamePortUSB].Cpt = 1;
                }
                else
                {
                    // The port is opened before it is registered. If _Open throws, no entry is
                    // added and the exception reaches the caller.
                    _Open ();

                    GestionPort GestPort = new GestionPort ();
                    GestPort.Cpt = 1;
                    GestPort.Donneeport = _DonneePort;

                    _OpenPort.Add (NamePortUSB, GestPort);
                }
            }
            }
            catch
            {
                Monitor.Exit (_Mutex);
                throw;
            }
        }

        /// <summary>
        /// Cette méthode est appelée pour fermer le port USB
        /// </summary>
        public override void Close () {
            // The name is resolved again from the registry rather than cached. If the devices or
            // port availability changed since Open, this can be a different key than the one that
            // was counted.
            String NamePortUSB = NamePort (_OptionUSB.DiversUSB);

            try
            {
                lock (_MutexOpen)
                {
                    if (_OpenPort.ContainsKey (NamePortUSB))
                    {
                        // The count is decremented even when it is already 0 or below. The port is
                        // physically closed only once no user is left and the shared data still
                        // says it is open.
                        _OpenPort[NamePortUSB].Cpt--;
                        if (_OpenPort[NamePortUSB].Cpt <= 0 && _OpenPort[NamePortUSB].Donneeport._Open)
                            base.Close ();
                    }
                    else
                    {
                        // This port was never registered through Open, so it is closed directly if
                        // this instance reports it open.
                        if (IsOpen)
                            base.Close ();
                    }
                }
            }
            finally
            {
                if (Monitor.IsEntered (_Mutex))
                    Monitor.Exit (_Mutex);
            }
        }

        /// <summary>
        /// Cette méthode permet d'obtenir le premier port USB affecté au drivers USB contenu dans la chaine <paremref name="DriversUSB">DriversUSB</paremref>.
        /// Information stockée dans la base de registre.
        /// </summary>
        /// <param name="DriversUSB">Informations sur la clé USB</param>
        /// <returns>Chaine du port USB "\\.\USBxxxx" ou "" si le port ne peut pas être obtenu</returns>
        public static string NamePort (string DriversUSB) {
            List<String> ClassGuidDevice;

            // First pass. It collects the USBPRINT instance key names whose DeviceDesc equals
            // DriversUSB exactly, with each name kept once.
            using (RegistryKey RegPort = Registry.LocalMachine.OpenSubKey (@"SYSTEM\CurrentControlSet\Enum\USBPRINT"))
            {
                ClassGuidDevice = new List<string> ();

                if (RegPort != null)
                {
                    string[] Device = RegPort.GetSubKeyNames ();

                    foreach (string m_Device in Device)
                    using (RegistryKey RegDevice = RegPort.OpenSubKey (m_Device))
                        foreach (String p_Device in RegDevice.GetSubKeyNames ())
                        using (RegistryKey RegDesc = RegDevice.OpenSubKey (p_Device))
                        {
                            String retValueDesc = "";
                            // A value that is not a string makes the cast throw, and the value is
                            // then treated as empty.
                            try { retValueDesc = (String)RegDesc.GetValue ("DeviceDesc", ""); }
                            catch { }

                            if (retValueDesc == DriversUSB && ClassGuidDevice.IndexOf (p_Device) < 0)
                                ClassGuidDevice.Add (p_Device);
                        }
                }
            }

            List<String> retPort = new List<string> ();

            // Second pass. It walks the USB instance keys whose Service is usbprint, compared
            // without regard to case, and gathers candidate port paths into retPort in registry
            // order.
            using (RegistryKey RegEnum = Registry.LocalMachine.OpenSubKey (@"SYSTEM\CurrentControlSet\Enum\USB"))
            {
                if (RegEnum != null)
                {
                    string[] EnumKey = RegEnum.GetSubKeyNames ();

                    foreach (string mEnumKey in EnumKey)
                    using (RegistryKey RegKey = RegEnum.OpenSubKey (mEnumKey))
                        foreach (String pEnumKey in RegKey.GetSubKeyNames ())
                        using (RegistryKey RegSubKey = RegKey.OpenSubKey (pEnumKey))
                        {
                            String retValueDriver = "";
                            try { retValueDriver = (String)RegSubKey.GetValue ("Service", ""); }
                            catch { }

                            if (retValueDriver.ToLower () == "usbprint")
                            {
                                retValueDriver = "";
                                try { retValueDriver = (String)RegSubKey.GetValue ("ParentIdPrefix", ""); }
                                catch { }

                                // With a ParentIdPrefix, a key from the first pass that starts
                                // with this prefix belongs to this device. Only the first such key
                                // adds a path, because of the break below.
                                if (retValueDriver != "")
                                {
                                    foreach (String ClassGUIDRef in ClassGuidDevice)
                                        if (ClassGUIDRef.IndexOf (retValueDriver) == 0)
                                        {
                                            using (RegistryKey RegAdress = RegSubKey.OpenSubKey ("Device Parameters"))
                                            {
                                                String retValueEnum = "";
                                                try { retValueEnum = (String)RegAdress.GetValue ("SymbolicName", ""); }
                                                catch { }

                                                if (retValueEnum != "")
                                                    retPort.Add (@"\\.\" + retValueEnum.Substring (4));
                                            }

                                            break;               
                                        }
                                    
                                    // This check is independent of the prefix match above. It adds
                                    // the same kind of path when the stripped SymbolicName equals
                                    // DriversUSB itself, so the same path may be added twice.
                                    using (RegistryKey RegAdress = RegSubKey.OpenSubKey ("Device Parameters"))
                                    {
                                        String retValueEnum = "";
                                        try { retValueEnum = (String)RegAdress.GetValue ("SymbolicName", ""); }
                                        catch { }

                                        if (retValueEnum != "" && retValueEnum.Substring (4) == DriversUSB)
                                            retPort.Add (@"\\.\" + retValueEnum.Substring (4));
                                    }
                                    // This key name joins the candidate list, so later USB keys
                                    // whose ParentIdPrefix it starts with are matched against it
                                    // too.
                                    ClassGuidDevice.Add (pEnumKey);
                                } else {
                                    using (RegistryKey RegAdress = RegSubKey.OpenSubKey ("Device Parameters"))
                                    {
                                        String retValueEnum = "";
                                        try { retValueEnum = (String)RegAdress.GetValue ("SymbolicName", ""); }
                                        catch { }

                                        if (retValueEnum != "") {
                                            // Without a ParentIdPrefix, the symbolic name is cut
                                            // just after its first '}' before being compared with
                                            // DriversUSB.
                                            retValueEnum = retValueEnum.Split('}')[0] + "}";
                                            if (retValueEnum.Substring (4) == DriversUSB)
                                                retPort.Add (@"\\.\" + retValueEnum.Substring (4));
                                        }

                                    }
                                }
                            }
                        }
                }
            }

            // Devices found through SetupAPI are matched when DriversUSB is "NEXT:" followed by
            // the device path without its first four characters.
            foreach (USBPrinNextGen Device in GetEnumNextGen ())
                if ("NEXT:" + Device.USBPRINT.Substring (4) == DriversUSB) 
                    retPort.Add (@"\\.\" + Device.USBPRINT.Substring (4));
            // L'usb a souvent plusieurs port, sur les anciens modèles c'est le GUID de {0x4D36E978-  E325-11CE-BFC1-08002BE10318} qui en ont un ou parfois plusieurs 
            // et d'autre modèles en ayant deux comme le Arp200 ayant {36FC9E60-C465-11CF-8056-444553540000} et {28d78fad-5a12-11D1-ae5b-0000f803a8c2}
            foreach (String NamePort in retPort)
            {
                String port = NamePort;
                // Each candidate is cut just after its first '}'. A path with no '}' becomes an
                // empty string, because IndexOf returns -1 and Substring(0, 0) is taken.
                port = port.Substring(0, port.IndexOf('}') + 1);
                // The first available candidate wins, in the order they were added. If none is
                // available, or nothing matched, the result is "".
                if (IsPortAvailable(port) == xPort.PortStatus.available)
                    return port;

            }
            return "";
        }

        /// <summary>
        /// Taille choix en octets de la zone de réception, appelée par l'évènement DataReceivedPortEventHandler
        /// </summary>
        /// <returns>La taille du seuil en octets</returns>
        public virtual int ReceivedBytesThreshold () {
            return 0;
        }

        /// <summary>
        /// Réponse (ok/nok) de la commande envoyée dans l'évènement DataReceivedPortEventHandler
        /// </summary>
        /// <returns>Réponse de la demande commande</returns>
        public virtual bool ControlWrite () {
            return false;
        }

        /// <summary>
        /// Mise à jour du time out de la communciation
        /// </summary>
        /// <param name="value"></param>
        public void Timeout (int value){
        }

        private static readonly object _MutexOpen = new object ();
        private static Dictionary<String, GestionPort> _OpenPort = new Dictionary<string, GestionPort> ();
        /// <summary>
        /// This holds one shared entry per port name: the port data and how many Open calls are
        /// currently counted against it.
        /// </summary>
        private class GestionPort {
            public DonneePort Donneeport;
            public int Cpt;
        }


        #region Recuperation des ports physique
        /// <summary>
        /// Get all the USB devices (Sauf pour les ports COM et UBS-SERIALPORT)
        /// </summary>
        /// <returns></returns>
        // https://stackoverflow.com/questions/67202425/get-usb-device-descriptions-and-status-c-sharp
        public class USBPrinNextGen {
            public string ID = "";
            public string USBPRINT = "";
        }

        /// <summary>
        /// This lists present devices exposing the interface class below. It returns an empty list
        /// when the device set cannot be created.
        /// </summary>
        public static List<USBPrinNextGen> GetEnumNextGen() {
            // Structure pour les interfaces de périphériques
            List<USBPrinNextGen> SP_DEVICE = new List<USBPrinNextGen> ();

            // This is the same interface GUID as the one named in the comment above the final loop
            // of NamePort.
            Guid hidGuid = new Guid (0x28d78fad, 0x5a12, 0x11d1, 0xae, 0x5b, 0x00, 0x00, 0xf8, 0x03, 0xa8, 0xc2);

            IntPtr deviceInfoSet = SetupDiGetClassDevs (ref hidGuid, IntPtr.Zero, IntPtr.Zero,
                                                        (int) (SetupDiGetClassDevsFlags.DIGCF_DEVICEINTERFACE | SetupDiGetClassDevsFlags.DIGCF_PRESENT));

            if (deviceInfoSet.Equals (INVALID_HANDLE_VALUE)) return SP_DEVICE;

            try {

                uint i = 0;
                SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA ();
                deviceInterfaceData.cbSize = (uint) Marshal.SizeOf (deviceInterfaceData);

                // SetupDiEnumDeviceInterfaces returns false once index i passes the last
                // interface, which ends the loop.
                while (SetupDiEnumDeviceInterfaces (deviceInfoSet, 0, ref hidGuid, i, ref deviceInterfaceData)) {

                    // Local definition because .NET Core keeps struct size at 1 byte instead of 4
                    SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData = new SP_DEVICE_INTERFACE_DETAIL_DATA ();
                    // cbSize must be the size of the native fixed header, not the marshaled
                    // managed struct. On 64-bit this is 8 because of alignment; on 32-bit it is 4
                    // plus one character.
                    if (IntPtr.Size == 8) {
                        deviceInterfaceDetailData.cbSize = 8;
                    } else {
                        deviceInterfaceDetailData.cbSize = (uint) (4 + Marshal.SystemDefaultCharSize);
                    }

                    SP_DEVINFO_DATA DevInfoData = new SP_DEVINFO_DATA ();
                    DevInfoData.cbSize = (uint) Marshal.SizeOf (DevInfoData);

                    uint bufderequis = 1024 * 2;
                    int BUFFER_SIZE = 1024 * 2;
                    uint requiredSize = 0;
                    // We don't actually care about getting any info for now, just getting the device path
                    SetupDiGetDeviceInterfaceDetail (deviceInfoSet, ref deviceInterfaceData, IntPtr.Zero, 0, out requiredSize, IntPtr.Zero);

                    // The size from the first call is passed on as is. DevicePath is marshaled
                    // into at most 256 characters, so longer paths do not fit in this struct.
                    if (SetupDiGetDeviceInterfaceDetail (deviceInfoSet, ref deviceInterfaceData, ref deviceInterfaceDetailData, requiredSize, out requiredSize, ref DevInfoData)) {

                        // Construction du nouvelle classe possédant les informations du port ouvert
                        USBPrinNextGen DevLocalPort = new USBPrinNextGen();
                        DevLocalPort.ID = deviceInterfaceDetailData.DevicePath;
                        // Both fields start as the device path. ID is replaced below by the
                        // container id when a property matches.
                        DevLocalPort.USBPRINT = deviceInterfaceDetailData.DevicePath;
                        
                        // The device instance handle should be populated by SetupDiGetDeviceInterfaceDetail
                        // Get the parent device instance
                        IntPtr ptrPrinter;
                        CM_Get_Parent (out ptrPrinter, DevInfoData.DevInst, 0);
                        IntPtr ptrDeviceID = Marshal.AllocHGlobal (BUFFER_SIZE);
                        try {
                            CM_Get_Device_ID (ptrPrinter, ptrDeviceID, BUFFER_SIZE, 0);
                            string DeviceID = Marshal.PtrToStringAuto (ptrDeviceID);
                        } finally { Marshal.FreeHGlobal (ptrDeviceID); }

                        // Now get the device description
                        uint RegType;
                        IntPtr buffer = new IntPtr ();
                        // A single 2048-byte buffer is reused for every property query, and
                        // bufderequis tells SetupAPI its size.
                        buffer = Marshal.AllocHGlobal (BUFFER_SIZE);
                        try {
                            // Every listed property is queried. Calls that fail, for example on
                            // unused or missing properties, are simply skipped.
                            foreach (SetupDiGetDeviceRegistryPropertyEnum devRegProp in Enum.GetValues (typeof (SetupDiGetDeviceRegistryPropertyEnum))) {
                                if (SetupDiGetDeviceRegistryProperty (deviceInfoSet, ref DevInfoData, (uint) devRegProp, out RegType, buffer, bufderequis, out requiredSize)) {
                                    string Description = Marshal.PtrToStringAuto (buffer);
                                    // On a match, ID is overwritten with the base container id.
                                    // Matches on later properties overwrite it again with the same
                                    // query.
                                    if (Description.ToLower().Contains ("usbprint") || Description == "USBPRINT\\sewoo_slk_tp205arp-200M\\7&18d92cab&0&2")
                                        if (SetupDiGetDeviceRegistryProperty (deviceInfoSet, ref DevInfoData, (uint) SetupDiGetDeviceRegistryPropertyEnum.SPDRP_BASE_CONTAINERID, out RegType, buffer, bufderequis, out requiredSize))
                                            DevLocalPort.ID = Marshal.PtrToStringAuto (buffer);
                                    if (bufderequis == 0)
                                        bufderequis = 1;
                                }
                            }
                        } finally { Marshal.FreeHGlobal (buffer); }

                        // Ajout du port ouvert
                        SP_DEVICE.Add (DevLocalPort);
                    }

                    i++;
                }

            } finally {
                // Free up memory.
                SetupDiDestroyDeviceInfoList (deviceInfoSet);
            }

            return SP_DEVICE;
        }

        /// <summary>
        /// A pointer to an invalid handle.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr (-1);

        /// <summary>
        /// Function to get device registry property.
        /// </summary>
        [DllImport ("setupAPI.dll", CharSet = CharSet.Auto, EntryPoint = "SetupDiGetDeviceRegistryProperty", SetLastError = true)]
        static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, uint Property, out uint PropertyRegDataType, IntPtr PropertyBuffer, uint PropertyBufferSize, out uint RequiredSize);
        /// <summary>
        /// Function to enumerate the device registry property type.
        /// </summary>
        enum SetupDiGetDeviceRegistryPropertyEnum : uint {
            SPDRP_DEVICEDESC = 0x00000000,
            SPDRP_HARDWAREID = 0x00000001,
            SPDRP_COMPATIBLEIDS = 0x00000002,
            SPDRP_UNUSED0 = 0x00000003,
            SPDRP_SERVICE = 0x00000004,
            SPDRP_UNUSED1 = 0x00000005,
            SPDRP_UNUSED2 = 0x00000006,
            SPDRP_CLASS = 0x00000007,
            SPDRP_CLASSGUID = 0x00000008,
            SPDRP_DRIVER = 0x00000009,
            SPDRP_CONFIGFLAGS = 0x0000000A,
            SPDRP_MFG = 0x0000000B,
            SPDRP_FRIENDLYNAME = 0x0000000C,
            SPDRP_LOCATION_INFORMATION = 0x0000000D,
            SPDRP_PHYSICAL_DEVICE_OBJECT_NAME = 0x0000000E,
            SPDRP_CAPABILITIES = 0x0000000F,
            SPDRP_UI_NUMBER = 0x00000010,
            SPDRP_UPPERFILTERS = 0x00000011,
            SPDRP_LOWERFILTERS = 0x00000012,
            SPDRP_BUSTYPEGUID = 0x00000013,
            SPDRP_LEGACYBUSTYPE = 0x00000014,
            SPDRP_BUSNUMBER = 0x00000015,
            SPDRP_ENUMERATOR_NAME = 0x00000016,
            SPDRP_SECURITY = 0x00000017,
            SPDRP_SECURITY_SDS = 0x00000018,
            SPDRP_DEVTYPE = 0x00000019,
            SPDRP_EXCLUSIVE = 0x0000001A,
            SPDRP_CHARACTERISTICS = 0x0000001B,
            SPDRP_ADDRESS = 0x0000001C,
            SPDRP_UI_NUMBER_DESC_FORMAT = 0x0000001D,
            SPDRP_DEVICE_POWER_DATA = 0x0000001E,
            SPDRP_REMOVAL_POLICY = 0x0000001F,
            SPDRP_REMOVAL_POLICY_HW_DEFAULT = 0x00000020,
            SPDRP_REMOVAL_POLICY_OVERRIDE = 0x00000021,
            SPDRP_INSTALL_STATE = 0x00000022,
            SPDRP_LOCATION_PATHS = 0x00000023,
            SPDRP_BASE_CONTAINERID = 0x00000024
        }

        /// <summary>
        /// Function to return a set of device information sets .
        /// </summary>
        [DllImport ("setupAPI.dll", CharSet = CharSet.Auto, EntryPoint = "SetupDiGetClassDevs")]
        static extern IntPtr SetupDiGetClassDevs (
            ref Guid ClassGuid,
            IntPtr Enumerator,
            IntPtr hwndParent,
            int Flags);
        /// <summary>
        /// Function to return enum flags.
        /// </summary>
        enum SetupDiGetClassDevsFlags : uint {
            DIGCF_DEFAULT = 0x00000001,
            DIGCF_PRESENT = 0x00000002,
            DIGCF_ALLCLASSES = 0x00000004,
            DIGCF_PROFILE = 0x00000008,
            DIGCF_DEVICEINTERFACE = 0x00000010,
        }

        /// <summary>
        /// Function to remove device information list.
        /// </summary>
        [DllImport ("setupAPI.dll", CharSet = CharSet.Auto, EntryPoint = "SetupDiDestroyDeviceInfoList")]
        static extern bool SetupDiDestroyDeviceInfoList (IntPtr DeviceInfoSet);

        /// <summary>
        /// Function to Enumerate Device Interfaces
        /// </summary>
        [DllImport ("setupAPI.dll", CharSet = CharSet.Auto, EntryPoint = "SetupDiEnumDeviceInterfaces")]
        static extern bool SetupDiEnumDeviceInterfaces (IntPtr hDevInfo, int devInfo, ref Guid interfaceClassGuid, uint memberIndex, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData);

        /// <summary>
        /// Function to return device interface data.
        /// </summary>
        [StructLayout (LayoutKind.Sequential)]
        public struct SP_DEVICE_INTERFACE_DATA {
            public uint cbSize;
            public Guid InterfaceClassGuid;
            public uint Flags;
            public IntPtr Reserved;
        }
        /// <summary>
        /// Function to get the HID class GUID.
        /// </summary>
        [DllImport ("hid.dll", SetLastError = true)]
        static extern void HidD_GetHidGuid (ref Guid hidGuid);

        /// <summary>
        /// Function to retrieve device registry property and interface detail.
        /// </summary>
        /// <param name="deviceInterfaceData"></param>
        /// <param name="deviceInterfaceDetailData"></param>
        /// <param name="deviceInterfaceDetailDataSize"></param>
        /// <param name="requiredSize"></param>
        /// <param name="deviceInfoData"></param>
        /// <returns></returns>
        [DllImport ("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetupDiGetDeviceInterfaceDetail (
            IntPtr hDevInfo,
            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
            uint deviceInterfaceDetailDataSize,
            out uint requiredSize,
            ref SP_DEVINFO_DATA deviceInfoData);

        /// <summary>
        /// Function to retrieve device registry property and interface detail when deviceInfoData is not required.
        /// </summary>
        [DllImport ("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetupDiGetDeviceInterfaceDetail (
            IntPtr hDevInfo,
            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
            uint deviceInterfaceDetailDataSize,
            out uint requiredSize,
            IntPtr deviceInfoData);
        /// <summary>
        /// Function to retrieve device registry property and interface detail when neither deviceInterfaceDetailData nor deviceInfoData are required.
        /// </summary>
        [DllImport ("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetupDiGetDeviceInterfaceDetail (
            IntPtr hDevInfo,
            ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            IntPtr deviceInterfaceDetailData,
            uint deviceInterfaceDetailDataSize,
            out uint requiredSize,
            IntPtr deviceInfoData);

        /// <summary>
        /// Struct to store device interface detail data.
        /// </summary>
        [StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SP_DEVICE_INTERFACE_DETAIL_DATA {
            public uint cbSize;
            /// <summary>
            /// ByValTStr with SizeConst 256 fixes the inline buffer at 256 characters in the
            /// marshaled layout.
            /// </summary>
            [MarshalAs (UnmanagedType.ByValTStr, SizeConst = 256)]
            public string DevicePath;
        }
        /// <summary>
        /// Function to get the PrinterInstance node.
        /// </summary>
        [DllImport ("setupapi.dll")]
        static extern int CM_Get_Parent (out IntPtr pdnDevInst, uint dnDevInst, int ulFlags);

        /// <summary>
        /// Function to get the PrinterDeviceID node.
        /// </summary>
        [DllImport ("setupapi.dll", CharSet = CharSet.Auto)]
        static extern int CM_Get_Device_ID (IntPtr dnDevInst, IntPtr Buffer, int BufferLen, int ulFlags);

        /// <summary>
        /// Struct to store device information.
        /// </summary>
        [StructLayout (LayoutKind.Sequential)]
        struct SP_DEVINFO_DATA {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        #endregion
    }
}
