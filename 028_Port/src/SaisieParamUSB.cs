using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using LoadResources;
using Port.OpenPort;

namespace Port
{
    /// <summary>
    /// Paramétrage du port USB.
    /// </summary>
    public partial class SaisieParamUSB : ObnoTor.VForm
    {
        
        #region Variables

        // le paramétrage de port USB
        private TOptionUSB _OptionUSB;

        #endregion

        #region Constructeur

        /// <summary>
        /// Initialise une nouvelle instance d'un parametre du port USB.
        /// </summary>
        public SaisieParamUSB()
        {
            InitializeComponent();
            // Index 0 is always the "no device" entry; the constructor taking a TOptionUSB relies
            // on that position for its fallback.
            this.vComboBox1.Items.Add(LoadPack.Translate("Aucun"));
            foreach (string nom in ListeDriverUSB())
            {
                this.vComboBox1.Items.Add(nom);
            }
        }

        /// <summary>
        /// Initialise une nouvelle instance d'un parametre du port USB.
        /// </summary>
        /// <param name="OptionUSB">Le paramétrage du port USB à modifier</param>
        public SaisieParamUSB(TOptionUSB OptionUSB)
            : this()
        {
            this._OptionUSB = OptionUSB;
            // Selecting by value only works if the saved name is still in the list; otherwise the
            // combo keeps no matching selection.
            this.vComboBox1.SelectedItem = this._OptionUSB.DiversUSB;
            // A saved device that is no longer present (unplugged, or its port now busy) falls
            // back to index 0, the translated "Aucun" entry.
            if ((string)this.vComboBox1.SelectedItem != this._OptionUSB.DiversUSB)
            {
                this.vComboBox1.SelectedIndex = 0;
            }
        }

        #endregion

        #region Evènements

        /// <summary>
        /// Annule les modifications.
        /// </summary>
        /// <param name="sender">Le contrôle à l'origine de l'appel.</param>
        /// <param name="e">Les paramètres d'évènements.</param>
        private void vAnnule_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Valide les données saisies.
        /// </summary>
        /// <param name="sender">Le contrôle à l'origine de l'appel.</param>
        /// <param name="e">Les paramètres d'évènements.</param>
        private void vOk_Click(object sender, EventArgs e)
        {
            // Stores the displayed text as is, so choosing index 0 saves the translated "Aucun",
            // which may differ from the untranslated default of DiversUSB.
            this._OptionUSB.DiversUSB = (string)this.vComboBox1.SelectedItem;
            this.Close();
            
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Retourne la liste des driver USB.
        /// </summary>
        /// <returns>La liste des pilotes USB trouvés.</returns>
        public static List<string> ListeDriverUSB()
        {
            List<string> list = new List<string>();

            // Premier test avec XP
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USBPRINT"))
            {
                if (regKey != null)
                {
                    // Each device key holds one subkey per instance; all instances are read.
                    foreach (string dqsk in regKey.GetSubKeyNames())
                    {
                        using (RegistryKey dqskKey = regKey.OpenSubKey(dqsk))
                        {
                            foreach (string idSubKk in dqskKey.GetSubKeyNames())
                            {
                                using (RegistryKey subKk = dqskKey.OpenSubKey(idSubKk))
                                {
                                    string desc = "";
                                    try
                                    {
                                        // The cast throws if DeviceDesc is not a string value; the
                                        // empty catch then leaves desc empty and the entry is
                                        // skipped.
                                        desc = (string)subKk.GetValue("DeviceDesc", "");
                                    }
                                    catch
                                    {
                                    }
                                    // Only non-empty descriptions are kept, each at most once.
                                    if (desc != "" && list.IndexOf(desc) < 0)
                                        list.Add(desc);
                                }
                            }
                        }
                    }
                }
            }

            // Deuxième test avec vista windows 7
            using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB"))
            {
                if (regKey != null)
                {
                    foreach (string dqsk in regKey.GetSubKeyNames())
                    {
                        using (RegistryKey dqskKey = regKey.OpenSubKey(dqsk))
                        {
                            foreach (string idSubKk in dqskKey.GetSubKeyNames())
                            {
                                using (RegistryKey subKk = dqskKey.OpenSubKey(idSubKk))
                                {
                                    string Service = "";
                                    try
                                    {
                                        // A non-string Service value is treated as empty, so the
                                        // device is not taken as a printer.
                                        Service = (string)subKk.GetValue("Service", "");
                                    }
                                    catch
                                    {
                                    }
                                    // Only devices bound to the usbprint service are examined
                                    // further.
                                    if (Service.ToLower() == "usbprint")
                                    {
                                        // PP is null when the device has no "Device Parameters"
                                        // key; the GetValue call then throws inside the try, and
                                        // SymbolicName stays empty.
                                        using (RegistryKey PP = subKk.OpenSubKey("Device Parameters"))
                                        {
                                            string SymbolicName = "";
                                            try
                                            {
                                                SymbolicName = (string)PP.GetValue("SymbolicName", "");
                                            }
                                            catch
                                            {
                                            }
                                            if (SymbolicName != "")
                                            {
                                                // Keeps the text up to and including the first '}',
                                                // dropping any suffix after the GUID; a name with no
                                                // '}' gets one appended.
                                                SymbolicName = SymbolicName.Split('}')[0] + "}";
                                                // Substring(4) drops the first four characters of
                                                // the symbolic name; the rest, prefixed by "\\.\",
                                                // is opened as a device path, and only ports
                                                // reported available are listed.
                                                if (xPort.IsPortAvailable("\\\\.\\" + SymbolicName.Substring(4)) == xPort.PortStatus.available)
                                                {
                                                    // Unlike the DeviceDesc names above, these entries
                                                    // are not checked for duplicates, so the same port
                                                    // can appear twice if it is enumerated under two
                                                    // keys.
                                                    list.Add(SymbolicName.Substring(4));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Troisième test avec les imprimantes nextGen
            foreach (USB.USBPrinNextGen imp in USB.GetEnumNextGen())
            {
                // Same availability test as the USB registry pass, applied to the USBPRINT path of
                // each device returned by GetEnumNextGen.
                if (xPort.IsPortAvailable("\\\\.\\" + imp.USBPRINT.Substring(4)) == xPort.PortStatus.available)
                {
                    // The "NEXT:" prefix keeps these entries apart from the plain port names, so
                    // the stored value tells which source it came from.
                    list.Add("NEXT:" + imp.USBPRINT.Substring(4));
                }
            }

            // Order is registry descriptions first, then free USB ports, then NextGen ports.
            return list;
        }

        #endregion
    }

    

    /// <summary>
    /// Paramétrage d'un port USB.
    /// </summary>
    [Serializable()]
    public class TOptionUSB : TOptionPort
    {
        #region IOptionPort members

        /// <summary>
        /// Créée l'objet IPort.
        /// </summary>
        /// <returns>Le nouvel objet créé.</returns>
        public override IPort CreatePort()
        {
            // The port is built from this settings object, so DiversUSB must be set before the
            // port is created.
            return new USB(this);
        }

        #endregion

        #region TOptionUSB members
        
        //  le nom du device en fonction du pilote USB selectionner

        public string DiversUSB = "Aucun";

        #region Constructeurs

        /// <summary>
        /// Initialise une nouvelle instance du paramétrage d'un port USB.
        /// </summary>
        public TOptionUSB()
        {
            TypeDePort = TypeDePort.USB;
        }

        #endregion

        #region Methodes        

        /// <summary>
        /// Donne la chaîne utilisée pour représenter un paramétrage.
        /// </summary>
        /// <returns>Chaîne représentant le paramétrage.</returns>
        public override string ParamToString()
        {            
            return LoadPack.StringFormat("Pilote USB {0}", DiversUSB);
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Retourne si le port nécessite d'ête paramétré.
        /// </summary>
        public override bool IsParametrage
        {
            get { return true; }
        }

        #endregion

        #endregion

        #region Port Parametrage

        /// <summary>
        /// Modification du paramétrage du port.
        /// </summary>
        /// <param name="Parent">La fenêtre propriétaire de la saisie.</param>
        public override void Param(Form Parent)
        {
            SaisieParamUSB frm = new SaisieParamUSB(this);
            frm.ApresParentReactive += new EventHandler(s_ApresParentReactive);
            // Opened as an owned window; closing the dialog is what lets the owner be reactivated
            // through ApresParentReactive.
            frm.ShowOwned(Parent);
        }

        /// <summary>
        /// Evénement poussé par la saisie de paramétrage USB.
        /// </summary>
        private void s_ApresParentReactive(object sender, EventArgs e)
        {
            // Relays the dialog's event to whoever listens on this settings object.
            OnApresParentReactive();
        }

        /// <summary>
        /// Type de port à savoir si il est USB, WIFI etc
        /// </summary>
        public override TypePortParam TypePortParam
        {
            get { return TypePortParam.Usb; }
        }
        #endregion
    }
}
