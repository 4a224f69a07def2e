/*
 * Wraps one RAPI connection to a Windows CE device, handling file enumeration, copy, delete,
 * connect and disconnect. The constructor creates the RAPI object and subscribes to RAPIConnected.
 * Connect holds this object's monitor while it waits, and the RAPIConnected handler pulses the
 * same monitor. The ActiveHandler overload also forwards the ActiveSync Active event to a caller's
 * handler.
 */
using System;
using logger;
using OpenNETCF.Desktop.Communication;
using TemplateObjet;

namespace SaisieCodeBarres.MemorSync
{
    /// <summary>
    /// Classe de connexion à un périphérique format WindowsCE via RAPI.
    /// </summary>
    public class WinCEConnecte
    {
        RAPI _SmartDevice;
        RAPItesteur _RAPItesteur;

        /// <summary>
        /// Indique si le périphérique est connecté.
        /// </summary>
        public bool IsConnected
        {
            // Null-safe, so it returns false instead of throwing before construction has
            // completed.
            get { return (_SmartDevice != null && _SmartDevice.Connected); }
        }

        public bool IsDevicePresent
        {
            get { return _SmartDevice != null && _SmartDevice.DevicePresent; }
        }

        /// <summary>
        /// Constructeur de la class WinCEConnecte.
        /// </summary>
        public WinCEConnecte()
        {
            try
            {
                _RAPItesteur = new RAPItesteur();
                _SmartDevice = new RAPI();
                _SmartDevice.RAPIConnected += new RAPIConnectedHandler(_SmartDevice_RAPIConnected);
            }
            catch (Exception ex)
            {
                // Any RAPI setup failure is rethrown as FENBEZO_Exception, with the original
                // exception as its inner exception.
                throw new FENBEZO_Exception(ex, 0x3000007);
            }
        }

        /// <summary>
        /// Constructeur de la class WinCEConnecte.
        /// </summary>
        /// <param name="ActiveHandler">Gestionnaire appelé à l'activation de la synchronisation du périphérique.</param>
        public WinCEConnecte(ActiveHandler ActiveHandler)
            : this()
        {
            // Runs after the parameterless constructor, so _SmartDevice already exists when the
            // handler is attached.
            this._SmartDevice.ActiveSync.Active += ActiveHandler;
        }

        public void DeleteFiles(string Chemin)
        {
            // Nothing is deleted when the given path is missing on the device. Otherwise the
            // companion file is deleted as well: "\X\INV-1.SPE" also removes "\X\INV-1.SPD".
            if(_SmartDevice.DeviceFileExists(Chemin))
            {
                _SmartDevice.DeleteDeviceFile(Chemin);
                Chemin = Chemin.Replace(".SPE", ".SPD");
                _SmartDevice.DeleteDeviceFile(Chemin);
            }
        }

        public void SendToDevice(string RemoteSystemPath, string SourceFilename, string DestinationFilename)
        {
            try
            {
                try
                {
                    // A failure to create the folder is swallowed so that the copy is still
                    // attempted.
                    _SmartDevice.CreateDeviceDirectory(RemoteSystemPath);
                }
                catch { }

                // A missing local source file is skipped silently; overwrite is true for the
                // destination.
                if (System.IO.File.Exists(SourceFilename))
                    _SmartDevice.CopyFileToDevice(SourceFilename , RemoteSystemPath + DestinationFilename, true);
            }
            catch (Exception ex)
            {
                // Other failures are wrapped with the full device destination path.
                throw new Exception(string.Format("Impossible de charger le fichier de listing «{0}» sur le portable"
                                                    , RemoteSystemPath + DestinationFilename), ex);
            }
        }

        public void CopyFileFromDevice(string LocalFileName, string RemoteFileName, bool Overwrite)
        {
            _SmartDevice.CopyFileFromDevice(LocalFileName, RemoteFileName, Overwrite);
        }

        /// <summary>
        /// Déconnecte le périphérique.
        /// </summary>
        public void Disconnect()
        {
            // Only a live connection is closed. The first failure triggers one more attempt, and a
            // second failure is ignored.
            if (_SmartDevice != null && _SmartDevice.Connected)
            {
                try
                {
                    _SmartDevice.Disconnect();
                }
                catch
                {
                    try
                    {
                        //donc on retente
                        _SmartDevice.Disconnect();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Connecte le périphérique.
        /// </summary>
        /// <param name="ConnectTraitment"></param>
        public void Connect(ProgressTraitment ConnectTraitment)
        {
            try
            {
                if (!_SmartDevice.DevicePresent)
                    throw new Exception(LoadResources.LoadPack.Translate("Impossible de se connecter au périphérique. Vérifiez qu'il soit branché et allumé."));

                // Monitor.Wait requires holding the lock on this object. Waiting releases it,
                // which lets _SmartDevice_RAPIConnected enter and Pulse it.
                lock (this)
                {
                    _SmartDevice.Connect(true, 100);

                    while (System.Threading.Monitor.Wait(this, 100))
                    {
                        // Checked during the wait so that the user can cancel the connection.
                        ConnectTraitment.CancelCheck();
                    }
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Réactive le thread d'attente.
        /// </summary>
        private void _SmartDevice_RAPIConnected()
        {
            // Takes the same lock as Connect before pulsing, which Monitor.Pulse requires.
            lock (this) { System.Threading.Monitor.Pulse(this); }
        }

        /// <summary>
        /// Libère les ressource dont la classe est consommatrice.
        /// </summary>
        public void Dispose()
        {
            _SmartDevice.Dispose();
        }

        public FileList EnumFiles(string FileName)
        {
            return _SmartDevice.EnumFiles(FileName);
        }

        public bool DeviceFileExists(string RemoteFileName)
        {
            return _SmartDevice.DeviceFileExists(RemoteFileName);
        }
    }
}
