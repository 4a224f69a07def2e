/*
 * Downloads data scanned on a handheld inventory terminal, then opens a new entry header or
 * updates an existing one from it. The user picks the device type in a combo box, and that choice
 * is saved in and restored from user preferences. OK works out the kind of entry: for OPN_2001 it
 * asks, uses the preset type, or derives a store pair from the given movement ids.
 * appeltelechargement runs the download on a Traitment with progress steps and, when it completes,
 * chooses OpenEntete or MiseAJour depending on whether a header number was preset. SetPilotage
 * presets that header and type and locks both checkboxes, and the preference handlers then leave
 * those checkboxes alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PlugIns;
using Listes;
using IOLicence;
using ObnoTor;
using VegaControl;
using VegaControl.Templates;
using Parametre;
using LienSGBDM;
using AvControl;
using LoadResources;
using Communication;
using OpenNETCF.Desktop.Communication;
using TemplateObjet;
using DesignProgress;
using RepGestionSQL;
using RepGestionBase;
using ImpressionDirect;
using DalvaFen;
using LienSGBDModels;
using static SaisieCodeBarres.ListeSaisie;
using SaisieCodeBarres.MajBar;

namespace SaisieCodeBarres.Communication
{
    public class ReceptionDonnee : VForm
    {
        /// <summary>
        /// Set to true only when the user answers No to the update prompt after a download tied to
        /// a preset header, just before this form closes.
        /// </summary>
        internal bool AutoOpenSaisie = false;
        /// <summary>
        /// True once either SetPilotage overload has run; it skips the entry type dialog, stops
        /// saved preferences from overwriting the checkboxes, and keeps auto-print disabled in the
        /// Shown handler.
        /// </summary>
        private bool _Pilotage = false;
        /// <summary>
        /// Passed through MiseAJour to ListeSaisie.MajTransfert when a transfer header is updated.
        /// </summary>
        private bool _NotPrinting = false;
        /// <summary>
        /// Entry type chosen by the caller; null when not piloted, in which case non-OPN devices
        /// receive a null type.
        /// </summary>
        private ListeSaisieType? _ListeSaisieType;
        /// <summary>
        /// Null means the downloaded data creates a header opened through OpenEntete; a value means
        /// that existing header is offered for update through MiseAJour.
        /// </summary>
        private long? _No_Entete = null;

        /// <summary>
        /// Full pilot setup: also supplies the movement ids and the close flag, and forces both
        /// checkboxes to the given values while disabling them.
        /// </summary>
        public void SetPilotage(long No_Entete, bool Reliquat, bool AutoPrint, bool NotPrinting, bool close, List<long> ListTra, ListeSaisieType ListeSaisieType)
        {
            _No_Entete = No_Entete;
            _Pilotage = true;
            _ListTra = ListTra;
            _Close = close;
            vCheckAutoP.Enabled = false;
            vCheckAutoP.Checked = AutoPrint;
            vCheckReliquat.Enabled = false;
            vCheckReliquat.Checked = Reliquat;
            _NotPrinting = NotPrinting;
            _ListeSaisieType = ListeSaisieType;
        }

        /// <summary>
        /// Short pilot setup: leaves _ListTra and _Close at their current values and forces both
        /// checkboxes unchecked and disabled.
        /// </summary>
        public void SetPilotage(long No_Entete, ListeSaisieType ListeSaisieType)
        {
            _No_Entete = No_Entete;
            _Pilotage = true;
            vCheckAutoP.Enabled = false;
            vCheckAutoP.Checked = false;
            vCheckReliquat.Enabled = false;
            vCheckReliquat.Checked = false;
            _NotPrinting = false;
            _ListeSaisieType = ListeSaisieType;
        }
        /// <summary>
        /// Forwarded by MiseAJour to MajTransfert; true unless the full SetPilotage overload sets
        /// it.
        /// </summary>
        private bool _Close = true;
        /// <summary>
        /// ids of mvtmagasin rows; a non-empty list makes the OPN path read the store pair from the
        /// database instead of asking for it.
        /// </summary>
        private List<long> _ListTra = new List<long>();

        public ReceptionDonnee()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the picture named after the selected device type; any failure, including a null
        /// selection failing the enum cast, just clears the panel.
        /// </summary>
        private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                vPanel1.BackgroundImage = LoadPack.GetImage(((TypePortableInv)avComboBoxEnum1.SelectedItem).ToString());
                vPanel1.BackgroundImageLayout = ImageLayout.Zoom;
            }
            catch
            {
                vPanel1.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Restores the device type, stored as an int with 0 as default, and the two checkboxes
        /// only when not piloted, so values set by SetPilotage are kept.
        /// </summary>
        private void ReceptionDonnee_ApresLectureXml(object sender, EventArgs e)
        {
            avComboBoxEnum1.SelectedItem = (TypePortableInv)Parametre.CurrentUser.ConfortParams.GetParam("Portable d'inventaire", "tag", 0);
            if (!_Pilotage)
            {
                vCheckReliquat.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "Reliquat", true);
                vCheckAutoP.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "AutoPrint", true);
            }
        }

        /// <summary>
        /// Mirror of the restore handler: the device type is saved as its int value, and checkbox
        /// states are saved only outside pilot mode.
        /// </summary>
        private void ReceptionDonnee_AvantSauvegardXml(object sender, EventArgs e)
        {
            Parametre.CurrentUser.ConfortParams.SetParam("Portable d'inventaire", "tag", (int)((TypePortableInv)avComboBoxEnum1.SelectedItem));
            if (!_Pilotage)
            {
                Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "Reliquat", vCheckReliquat.Checked);
                Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "AutoPrint", vCheckAutoP.Checked);
            }
        }

        /// <summary>
        /// Only OPN_2001 gets an entry type chosen here and the special transfer handling; every
        /// other device downloads at once with the preset type.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            ListeSaisieType? typeChoisi = null;

            TypePortableInv typeportable = (TypePortableInv)avComboBoxEnum1.SelectedItem;
            Tuple<string, string> magsTransfert = null;

            if (typeportable == TypePortableInv.OPN_2001)
            {
                #region desactive changement prix et transfert si le choix de la saisie a deja ete choisi (depuis la liste saisie notamment)
                // The dialog lists every entry type except ChangementDePrix, and closing it
                // without OK aborts the whole download.
                if (!_Pilotage)
                {
                    VMultiButton vmmb = new VMultiButton(LoadPack.Translate("Type de saisie"), LoadPack.Translate("Choisissez le type de saisie"));
                    foreach (ListeSaisieType lst in Enum.GetValues(typeof(ListeSaisieType)))
                    {
                        if (lst != ListeSaisieType.ChangementDePrix)
                        {
                            vmmb.AddButton(TemplateObjet.EnumDescription.ReturnDescription(lst), null, lst);
                        }
                    }
                    if (vmmb.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    typeChoisi = (ListeSaisieType)vmmb.Selected;
                }
                else
                {
                    typeChoisi = this._ListeSaisieType;
                }
                #endregion

                // A preset type can still be ChangementDePrix, so it is rejected here for the OPN
                // device.
                if (typeChoisi == ListeSaisieType.ChangementDePrix)
                {
                    MessageBox.Show(
                        this.FindForm(),
                        LoadPack.Translate("Ce type de saisie est impossible avec un OPN"),
                        LoadPack.Translate("Attention"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand
                    );
                    return;
                }

                // With no movement ids a transfer needs its stores chosen by hand; null or empty
                // both take this branch.
                if (_ListTra == null || _ListTra.Count == 0)
                {
                    if (typeChoisi == ListeSaisieType.Transfert)
                    {
                        var dialMags = new VMagTransfertChooser();
                        // The store chooser is shown non-modally, so the download starts from its
                        // callback only on OK, and the return below stops a second start.
                        dialMags.ApresParentReactive += (sender2, e2) =>
                        {
                            if (dialMags.DialogResult == DialogResult.OK)
                            {
                                magsTransfert = new Tuple<string, string>(dialMags.SelectedEmetteur.ToString(), dialMags.SelectedRecepteur.ToString());
                                appeltelechargement(typeportable, typeChoisi, magsTransfert);
                            }
                        };
                        dialMags.ShowOwned(this.FindForm());
                        return;
                    }
                    // Non-transfer types start at once with a null store pair.
                    appeltelechargement(typeportable, typeChoisi, magsTransfert);
                }
                else
                {

                    // Collects each distinct emitter-receiver pair as text, so the selected
                    // movements can be checked to share one pair.
                    HashSet<string> couble = new HashSet<string>();
                    SGBDM.Action(FindForm(), ctx =>
                    {
                        // One row per selected movement; column 2 (typeent) decides the order of
                        // the two store columns.
                        ctx.SQLReader($"SELECT no_magasin, no_magasinlien, typeent FROM mvtmagasin WHERE no_mvtmagasin IN({StringSQL.GenerationIN(_ListTra)})", data =>
                        {
                            var type=data.DataReader.GetInt64(2);
                            if (type <= 64L)//si c'est une reception, on veut l'emetteur en premier
                            {
                                // Example: a row with typeent 32, no_magasin 1 and no_magasinlien
                                // 2 gives the pair (1, 2).
                                magsTransfert = new Tuple<string, string>(data.DataReader.GetInt64(0).ToString(), data.DataReader.GetInt64(1).ToString());
                            }
                            else
                            {
                                // Example: a row with typeent 128, no_magasin 2 and no_magasinlien
                                // 1 is swapped to (1, 2), so it matches the row above as the same
                                // pair "1-2".
                                magsTransfert = new Tuple<string, string>(data.DataReader.GetInt64(1).ToString(), data.DataReader.GetInt64(0).ToString());       
                            }
                            var elt = String.Format("{0}-{1}", magsTransfert.Item1, magsTransfert.Item2);
                            if (!couble.Contains(elt))
                            {
                                couble.Add(elt);
                            }
                        });
                        
                    }, t =>
                    {
                        // Runs after the read; magsTransfert holds the last row's pair, which
                        // matches every row only when exactly one distinct pair was found.
                        if (couble.Count > 1)
                        {
                            MessageBox.Show(
                                  this.FindForm(),
                                  LoadPack.Translate("Tous les bons sélectionnés n'ont pas le même couple de magasin"),
                                  LoadPack.Translate("Attention"),
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Hand
                            );
                            return;
                        }
                        if (couble.Count == 0)
                        {
                            MessageBox.Show(
                                  this.FindForm(),
                                  LoadPack.Translate("Impossible de déterminer le couble de magasin"),
                                  LoadPack.Translate("Attention"),
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Hand
                            );
                            return;
                        }

                        // The entry type is forced to Transfert, whatever was chosen or preset.
                        typeChoisi = ListeSaisieType.Transfert;
                        appeltelechargement(typeportable, typeChoisi, magsTransfert);

                    });
                }
                // Every OPN branch has already started or deferred its own download, so only other
                // devices reach the final call.
                return;
            }
            else
            {
                typeChoisi = _ListeSaisieType;
            }
            appeltelechargement(typeportable, typeChoisi, magsTransfert);


        }

        /// <summary>
        /// Runs the device download on a background Traitment, then decides in its completion
        /// handler whether to open, update, re-register a device or report nothing.
        /// </summary>
        private void appeltelechargement(TypePortableInv typeportable, ListeSaisieType? typeChoisi, Tuple<string, string> magsTransfert)
        {
            Traitment tra = new Traitment();
            tra.Stats.ClearSteps();
            tra.Stats.AddStep(new ProgressStep(LoadPack.Translate("Initialisation"), LoadPack.Translate("Recherche du port de communication"), false));
            tra.Stats.AddStep(new ProgressStep(LoadPack.Translate("Téléchargement"), LoadPack.Translate("Transfert de données"), true));
            tra.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement"), LoadPack.Translate("Enregistrement des données dans la base"), true));
            tra.Stats.Invalidate();
            // These locals are written by the processing delegate and read in the completion
            // delegate, which is how the result reaches the UI step.
            bool importOk = false;
            string[] currentSerials = null;
            string currentDeviceSerial = "";
            tra.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
            {
                // Cleared first so that a value left from an earlier run cannot trigger
                // OpenEntete.
                Source.ContextReturnData = null;
                if (typeportable == TypePortableInv.OPN_2001)
                {
                    // The result is either a bool (import done) or a string[] (several device
                    // serials seen); any other result leaves both locals unset and ends in the
                    // nothing-to-import message.
                    var r = OPN.ImportFromOPN2001(new ContexteFrontEnd(Source), typeChoisi, out currentDeviceSerial, magsTransfert, _No_Entete);
                    if (r is bool)//l'import est fait par l'OPN
                    {
                        importOk = (bool)r;
                    }
                    else if (r is string[])//on a recu plusieurs OPN
                    {
                        currentSerials =(string[])r;
                    }
                }
                else
                {
                    ComPortable com = new ComPortable();
                    // Other devices get the preset header number and type directly; their result
                    // comes back only through ContextReturnData.
                    com.Comunication(new ContexteFrontEnd(Source), typeportable, _No_Entete, typeChoisi);
                }
            };
            tra.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    if (typeportable != TypePortableInv.OPN_2001)
                    {
                        // ContextReturnDatas is read as an object array: index 0 is the file type
                        // that OpenEntete maps to a header class, index 1 the header number.
                        if (_No_Entete == null && Source.ContextReturnData != null)
                        {
                            var back = (int)((object[])Source.ContextReturnDatas)[0];
                            // The auto-print and remainder checkbox values and the movement ids go
                            // to the new header; no callback is given.
                            OpenEntete((string)((object[])Source.ContextReturnDatas)[1], back, FindForm(), vCheckReliquat.Checked, vCheckAutoP.Checked, null, null, _ListTra);
                        }
                        else if (_No_Entete != null)
                        {
                            // First callback runs when the update finishes and closes this form
                            // and its owner; the second runs on No, sets AutoOpenSaisie and closes
                            // only this form.
                            MiseAJour(FindForm(), typeChoisi, _No_Entete, vCheckReliquat.Checked, vCheckAutoP.Checked, _NotPrinting, _Close,
                                (ss, ee) =>
                                {
                                    var parent = FindForm().Owner;
                                    FindForm().Close();
                                    if (parent != null)
                                    {
                                        parent.Close();
                                    }
                                },
                                (ss, ee) =>
                                {
                                    this.AutoOpenSaisie = true;
                                    var parent = FindForm().Owner;
                                    FindForm().Close();
                                });
                        }
                    }
                    else
                    {
                        // For the OPN device the open or update path is taken only when the import
                        // reported true.
                        if (importOk)
                        {
                            if (_No_Entete == null && Source.ContextReturnData != null)
                            {
                                var back = (int)((object[])Source.ContextReturnDatas)[0];
                                OpenEntete((string)((object[])Source.ContextReturnDatas)[1], back, FindForm(), vCheckReliquat.Checked, vCheckAutoP.Checked, null, null, _ListTra);
                            }
                            else if (_No_Entete != null)
                            {
                                MiseAJour(FindForm(), typeChoisi, _No_Entete, vCheckReliquat.Checked, vCheckAutoP.Checked, _NotPrinting, _Close,
                                    (ss, ee) =>
                                    {
                                        var parent = FindForm().Owner;
                                        FindForm().Close();
                                        if (parent != null)
                                        {
                                            parent.Close();
                                        }
                                    },
                                    (ss, ee) =>
                                    {
                                        this.AutoOpenSaisie = true;
                                        var parent = FindForm().Owner;
                                        FindForm().Close();
                                    });
                            }
                        }
                        else if (currentSerials != null)//plusieurs OPN, faut choisir
                        {
                            List<Tuple<string, object>> opn = new List<Tuple<string, object>>();
                            foreach (var serial in currentSerials)
                            {
                                opn.Add(new Tuple<string, object>(serial, null));
                            }
                            var dial = new VBrowseMemSelect(LoadPack.Translate("Sélectionnez un numéro de série qui correspond à l'appareil que vous nous souhaitez plus utiliser"));
                            dial.Liste = opn;
                            // Both a positive result and a non-null selection are required before
                            // anything is changed.
                            if (dial.ShowDialog(this) == DialogResult.OK && (Tuple<string, object>)dial.Selected != null)//quel opn a ete selectionne ?
                            {
                                string serialToRemove = ((Tuple<string, object>)dial.Selected).Item1;

                                // A second Traitment performs the replacement; it only registers
                                // the device and does not import its data.
                                Traitment tra2 = new Traitment();
                                bool changeRes = false;
                                tra2.TraitmentProc += delegate (Traitment Source2, ProgressStats Stats2)
                                {
                                    changeRes = OPN._ChangeDevice(Source2, "OPN-2001", serialToRemove, currentDeviceSerial);
                                };

                                tra2.TraitmentComplete += delegate (Traitment Source2, Exception Error2, ref bool ExceptionHandled2)
                                {
                                    if (Error2 == null)
                                    {
                                        // changeRes false means the licence refused the new
                                        // device; errors are not shown by this handler.
                                        if (changeRes)
                                        {
                                            MessageBox.Show(LoadPack.Translate("L'appareil a été enregistré, vous pouvez commencer à l'utiliser."));
                                        }
                                        else
                                        {
                                            MessageBox.Show(LoadPack.Translate("Impossible d'importer des données depuis cet appareil, votre licence ne vous le permet pas ! Veuillez contacter votre revendeur."));
                                        }
                                    }
                                };

                                tra2.BeginExecute(this);
                            }
                        }
                        else
                        {
                            // Reached when the import returned false and no serial list.
                            MessageBox.Show(this, LoadPack.Translate("Rien à importer !"), LoadPack.Translate("Rien à importer !"));
                        }
                    }
                }
                else
                {
                    // Any exception raised during the download is shown with its message and
                    // nothing is opened or updated.
                    MessageBox.Show(this, Error.Message, LoadPack.Translate("Erreur durant l'importation"));
                }
            };
            tra.BeginExecute(this);

        }

        /// <summary>
        /// Asks for confirmation, then runs the updater matching the entry type against the given
        /// header; No only calls ApresParentReactiveNON.
        /// </summary>
        private void MiseAJour(System.Windows.Forms.Form Form, ListeSaisieType? typeChoisi, long? No_Entete, bool Reliquat, bool Impression, bool NotPrinting, bool close, System.EventHandler ApresParentReactive = null, System.EventHandler ApresParentReactiveNON = null)
        {
            if (MessageBox.Show(Form, LoadPack.Translate("Voulez-vous mettre à jour le fichier téléchargé ?"), LoadPack.Translate("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                MiseAJourBar Upd = null;
                if (typeChoisi != null)
                {
                    // A null or unmatched type leaves Upd null, so a Yes answer does nothing
                    // further.
                    switch (typeChoisi.Value)
                    {
                        case ListeSaisieType.Inventaire:
                            Upd = new MAJInventaire();
                            break;
                        case ListeSaisieType.Transfert:
                            // Transfers go through ListeSaisie.MajTransfert with an empty
                            // completion delegate, so ApresParentReactive is not called on this
                            // branch.
                            List<string> selected = new List<string>();
                            selected.Add(No_Entete.ToString());
                            ListeSaisie.MajTransfert(Form, null, selected, Reliquat, Impression, NotPrinting, close, delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) { });
                            break;
                        case ListeSaisieType.Reception:
                            Upd = new MAJReceptionX();
                            break;
                        case ListeSaisieType.RetourFournisseur:
                            Upd = new MAJAjustement();
                            break;
                        case ListeSaisieType.ChangementDePrix:
                            Upd = new MAJChangPrix();
                            break;
                        default:
                            break;
                    }
                }
                if (Upd != null)
                {
                    // The completion callback is attached before Run so it fires whatever the
                    // update's outcome.
                    Upd.TraitmentCompleteEventHandler += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        if (ApresParentReactive != null)
                        {
                            ApresParentReactive(this, EventArgs.Empty);
                        }
                    };
                    Upd.Run(Form, No_Entete.ToString(), false);
                }
            }
            else
            {
                if (ApresParentReactiveNON != null)
                {
                    ApresParentReactiveNON(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Opens the header form matching Type_File for header No_Ent as a child of Form, then
        /// offers the update once that form hands control back; an empty No_Ent does nothing.
        /// </summary>
        public static void OpenEntete(string No_Ent, int Type_File, System.Windows.Forms.Form Form, bool Reliquat, bool Impression, System.EventHandler ApresParentReactive = null, string Nom = null, List<long> ListTra = null)
        {
            if (No_Ent != "")
            {
                Type T = null;
                // Only 0 to 4 are mapped; any other value leaves T null and
                // Activator.CreateInstance throws.
                switch (Type_File)
                {
                    case 0:
                        T = typeof(SaisieCodeBarres.Inventaire.EnteteInv);
                        break;
                    case 1:
                        T = typeof(SaisieCodeBarres.Transfert.EnteteTra);
                        break;
                    case 2:
                        T = typeof(SaisieCodeBarres.Receptions.EnteteRec);
                        break;
                    case 3:
                        T = typeof(SaisieCodeBarres.Retours.EnteteRet);
                        break;
                    case 4:
                        T = typeof(SaisieCodeBarres.ChangementPrix.EnteteChg);
                        break;
                }
                var Download = Activator.CreateInstance(T) as IBrowseRecordFormTemplate;
                ObnoTor.VForm Form2 = Download.CreateRecordWindow(Form);
                Form2.Owner = Form;
                (Download as IEntBar).OpenSaisie = false;
                // Only transfer headers receive the selected movement ids, stored as strings.
                if (Type_File == 1 && ListTra != null)
                {
                    foreach (var elt in ListTra)
                    {
                        (Download as SaisieCodeBarres.Transfert.EnteteTra)._DatasTra._NoMvtMagasinSelected.Add(elt.ToString());
                    }
                }
                // Runs when the header form returns control; the contained object's runtime type,
                // not Type_File, picks the updater.
                Form2.ApresParentReactive += (sender2, e2) =>
                {
                    IBrowseRecordFormTemplateContainer owner = (IBrowseRecordFormTemplateContainer)sender2;
                    IBrowseRecordFormTemplate _objEnt = owner.GetContain();
                    if (_objEnt.GetIfRecordValidated())
                    {
                        if (MessageBox.Show(Form, LoadPack.Translate("Voulez-vous mettre à jour le fichier téléchargé ?"), LoadPack.Translate("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            MiseAJourBar Upd = null;
                            if (_objEnt is SaisieCodeBarres.Inventaire.EnteteInv)
                            {
                                Upd = new MAJInventaire();
                            }
                            else if (_objEnt is SaisieCodeBarres.Transfert.EnteteTra)
                            {
                                List<string> selected = new List<string>();
                                selected.Add((string)_objEnt.GetActiveReference());
                                bool printing = true;
                                // For this one movement type value the printing flag given to
                                // MajTransfert is false.
                                if ((int)(_objEnt as SaisieCodeBarres.Transfert.EnteteTra).TypeUniversalMvt == 15728642)
                                {
                                    printing = false;
                                }
                                // Here the close flag is false and the caller's callback is
                                // chained into the completion.
                                ListeSaisie.MajTransfert(Form, null, selected, Reliquat, Impression, printing, false, delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
                                {
                                    if (ApresParentReactive != null)
                                    {
                                        ApresParentReactive(sender2, e2);
                                    }
                                });
                            }
                            else if (_objEnt is SaisieCodeBarres.Receptions.EnteteRec)
                            {
                                Upd = new MAJReceptionX();
                            }
                            else if (_objEnt is SaisieCodeBarres.Retours.EnteteRet)
                            {
                                Upd = new MAJAjustement();
                            }
                            else if (_objEnt is SaisieCodeBarres.ChangementPrix.EnteteChg)
                            {
                                Upd = new MAJChangPrix();
                            }
                            if (Upd != null)
                            {
                                Upd.TraitmentCompleteEventHandler += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
                                {
                                    if (ApresParentReactive != null)
                                    {
                                        ApresParentReactive(sender2, e2);
                                    }
                                };
                                Upd.Run(Form, (string)_objEnt.GetActiveReference(), false);
                            }
                        }
                    }
                    else
                    {
                        // A header left unvalidated skips the update prompt but still informs the
                        // caller.
                        if (ApresParentReactive != null)
                        {
                            ApresParentReactive(sender2, e2);
                        }
                    }
                };

                // Data is loaded last, after the owner and handlers are wired, so the record
                // window is fully set up first.
                Download.LoadData(No_Ent, false, "");
            }
        }

        private void vClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes at once if the licence lacks the barcode inventory option or the user lacks the
        /// store inventory rights; the licence is checked first.
        /// </summary>
        private void ReceptionDonnee_Shown(object sender, EventArgs e)
        {
            if (!SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.Optio025_InventairesCodeBarre))
            {
                MessageBox.Show(FindForm(), LoadPack.Translate("Ce module est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."), LoadPack.Translate("Option indisponible"));
                Close();
                return;
            }
            else if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.GestionDesInventairesEnMagasin))
            {
                MessageBox.Show(FindForm(), LoadPack.Translate("Vous n'avez pas les droits suffisants."), LoadPack.Translate("Option indisponible"));
                Close();
                return;
            }

            // Auto-print stays usable only when a ticket port is configured and the form is not
            // piloted.
            if (ParamIDirect.OptionIDirect.PortTicket.IsParametrage && !_Pilotage)
            {
                vCheckAutoP.Enabled = true;
            }
            else
            {
                vCheckAutoP.Enabled = false;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private VButtonTemplate vClose;
        private VButtonTemplate vOk;
        private AvComboBoxEnum avComboBoxEnum1;
        private VLabel vLabel1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private System.Windows.Forms.Panel vPanel1;
        private VCheckBox vCheckReliquat;
        private VCheckBox vCheckAutoP;

        /// <summary>
        /// Disposes designer components when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the combo box is bound to TypePortableInv by its type name, both
        /// checkboxes start checked, OK and Close act as accept and cancel buttons, and the
        /// preference and Shown handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.vClose = new VButtonTemplate();
            this.vOk = new VButtonTemplate();
            this.vLabel1 = new VLabel();
            this.vTabControl1 = new VTabControl();
            this.vTabPage1 = new VTabPage();
            this.vPanel1 = new System.Windows.Forms.Panel();
            this.avComboBoxEnum1 = new AvComboBoxEnum();
            this.vCheckReliquat = new VCheckBox();
            this.vCheckAutoP = new VCheckBox();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vClose
            // 
            this.vClose.ButtonTemplate = VButtonTemplateType.Fermer;
            this.vClose.Location = new System.Drawing.Point(301, 362);
            this.vClose.Name = "vClose";
            this.vClose.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
            this.vClose.UseVisualStyleBackColor = true;
            this.vClose.Click += new System.EventHandler(this.vClose_Click);
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VButtonTemplateType.Valider;
            this.vOk.Location = new System.Drawing.Point(220, 362);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 13);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(87, 13);
            this.vLabel1.TabIndex = 3;
            this.vLabel1.Text = "Type de portable";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Location = new System.Drawing.Point(12, 12);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(364, 293);
            this.vTabControl1.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vPanel1);
            this.vTabPage1.Controls.Add(this.vLabel1);
            this.vTabPage1.Controls.Add(this.avComboBoxEnum1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(356, 267);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Réception de données";
            this.vToolTip.SetToolTip(this.vTabPage1, "");
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.vPanel1.Location = new System.Drawing.Point(3, 37);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.vPanel1.Size = new System.Drawing.Size(349, 227);
            this.vPanel1.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 121;
            this.avComboBoxEnum1.Enumeration = "SaisieCodeBarres.Communication.TypePortableInv";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(120, 10);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(149, 21);
            this.avComboBoxEnum1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.avComboBoxEnum1, "");
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // vCheckReliquat
            // 
            this.vCheckReliquat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckReliquat.AutoSize = true;
            this.vCheckReliquat.Checked = true;
            this.vCheckReliquat.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckReliquat.ImageFromIconPack = null;
            this.vCheckReliquat.Location = new System.Drawing.Point(12, 311);
            this.vCheckReliquat.Name = "vCheckReliquat";
            this.vCheckReliquat.Size = new System.Drawing.Size(279, 17);
            this.vCheckReliquat.TabIndex = 5;
            this.vCheckReliquat.Text = "Conserver les reliquats sur les mises à jour de transfert";
            this.vToolTip.SetToolTip(this.vCheckReliquat, "Conserver les reliquats de commandes ou des contrôles de réceptions de marchandises par transfert");
            this.vCheckReliquat.UseVisualStyleBackColor = true;
            // 
            // vCheckAutoP
            // 
            this.vCheckAutoP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckAutoP.AutoSize = true;
            this.vCheckAutoP.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckAutoP.Checked = true;
            this.vCheckAutoP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckAutoP.ImageFromIconPack = null;
            this.vCheckAutoP.Location = new System.Drawing.Point(12, 334);
            this.vCheckAutoP.Name = "vCheckAutoP";
            this.vCheckAutoP.Size = new System.Drawing.Size(222, 17);
            this.vCheckAutoP.TabIndex = 6;
            this.vCheckAutoP.TabStop = false;
            this.vCheckAutoP.Text = "Impression ticket automatique de transfert";
            this.vToolTip.SetToolTip(this.vCheckAutoP, "");
            this.vCheckAutoP.UseVisualStyleBackColor = true;
            // 
            // ReceptionDonnee
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vClose;
            this.ClientSize = new System.Drawing.Size(388, 397);
            this.Controls.Add(this.vCheckAutoP);
            this.Controls.Add(this.vCheckReliquat);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ReceptionDonnee";
            this.Text = "Téléchargement de données de votre portable d'inventaire";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.ReceptionDonnee_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.ReceptionDonnee_AvantSauvegardXml);
            this.Shown += new System.EventHandler(this.ReceptionDonnee_Shown);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
