/*
 * A user control for picking a client, either by typing a number or text or by browsing a list,
 * which keeps the chosen member number. Pressing Tab or Enter in the text box starts a QueVeuxTuTA
 * search, and its completion handler acts on the result count: one result fills the box, several
 * open an Ambiguite window, and none shows an error. The "?" button opens a client list window by
 * type name, and a selection there reads the name from the membre table. _NextChoix and
 * _TexteChoix are shared by all these paths, and CheckMustExist reads the stored member number.
 */
using ObnoTor;
using DesignProgress;
using LectureCodeBarres;
using logger;
using piu_GestionStock;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TemplateObjet.API;
using Templates;
using System.Globalization;
using LienSGBDM;
using TemplateObjet;
using RepGestionSQL;
using Parametrage;
using Parametre;
using RepGestionBase;
using VegaControl;
using DalvaFen.Design;
using DalvaFen;
using System.Linq.Expressions;
using LienSGBDM.Impressions;
using ElneVel;
using PlugIns;
using ImpressionDirect;

namespace Clients
{
	public class AvClient : UserControl
	{
        /// <summary>
        /// Member number of the current choice. It stays null until a search result or list
        /// selection sets it, and is reset to null whenever a search starts on edited text.
        /// </summary>
        private long? _NextChoix = null;
        /// <summary>
        /// Text written into the box when the choice was made, so later key presses can tell
        /// whether the user changed it.
        /// </summary>
        private string _TexteChoix = null;

        private IContainer components = null;
        private Button vBClient;
        private VTextBox vClient;

        public AvClient()
        {
            InitializeComponent();
        }

        #region Evenements
        private void vClient_PressTabKey(object sender, VTextBox.EventArgTab e)
        {
            // Blank or whitespace-only text does nothing, so any earlier choice stays in
            // _NextChoix.
            if (vClient.Text.Trim().Length > 0)
            {
                // If the box still shows exactly the text of the last choice, that choice stands
                // and no new search runs.
                if (_NextChoix != null && vClient.Text == _TexteChoix)
                    return;
                // The text was edited, so the old member number is dropped until the new search
                // succeeds.
                _NextChoix = null;
                if (vClient.Text.Trim().IsNumeric())
                {
                    string test = vClient.Text.Trim();
                    // When key checking is on, a numeric entry must have a valid EAN-13 check
                    // digit. Otherwise an error is pinned to the box, showing the key computed
                    // from every digit but the last; for a 13-digit entry, that is the key of its
                    // first 12 digits.
                    if (Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.VerifeCle && !Ean13.VerificationKey(test))
                    {
                        var errCodeBarresControle = new VCtrlHotSpot(vClient, new FENBEZO_Error(150994960, Ean13.CalCulKey(test.Substring(0, (test.Length - 1))).ToString()));
                        vClient.Focus();
                        return;
                    }
                    var Rep = new QueVeuxTuTA();
                    // The query is the client prefix, the separator and the trimmed text, and the
                    // result arrives in _Traitment_TraitmentComplete_Add.
                    Rep.Rechercher(this, new Traitment.TraitmentCompleteEventHandler(_Traitment_TraitmentComplete_Add), Rep.Client.ToString() + Rep.Separateur.ToString() + test);
                }
                else
                {
                    var Rep = new QueVeuxTuTA();
                    Rep.Rechercher(this, new Traitment.TraitmentCompleteEventHandler(_Traitment_TraitmentComplete_Add), Rep.Client.ToString() + Rep.Separateur.ToString() + vClient.Text.Trim());
                }
            }
        }

        /// <summary>
        /// Enter runs the same search as Tab.
        /// </summary>
        private void vClient_PressTabEnter(object sender, VTextBox.EventArgTab e)
        {
            vClient_PressTabKey(sender, e);
        }
        #endregion

        #region "Resultats recherches"

        private void _Traitment_TraitmentComplete_Add(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // When the search reports an error nothing happens here, so _NextChoix stays null from
            // the reset in the key handler.
            if (Error == null)
            {
                QueVeuxTuTA Traitment = (QueVeuxTuTA)((ProgressTraitment)Source).ContextReturnData;
                if (Traitment.Informations.Count > 1)//recherche Ambigue
                {
                    var won = new Ambiguite(Traitment.Informations);
                    // Picking a line in the ambiguity window stores its member number and shows
                    // the upper-case surname followed by the styled first name.
                    won.EventSelect += (sender, e) =>
                    {
                        QueVeuxTu.RetourClient client = (QueVeuxTu.RetourClient)e.Parametre;
                        _NextChoix = client.No_Membre;
                        vClient.Text = _TexteChoix = client.Nom.ToUpper() + " " + client.Premon.StylePrenom();
                    };
                    Source.CloseProgressWindow();
                    // When the owning form becomes active again, focus returns to the box and
                    // Alt+R is sent to it.
                    won.ApresParentReactive += (sender, e) =>
                    {
                        vClient.Focus();
                        SendKeys.Send("%r");
                    };
                    won.ShowOwned(FindForm());
                    Traitment._Control.Focus();
                }
                else if (Traitment.Informations.Count == 1)
                {
                    QueVeuxTu.RetourClient info = (QueVeuxTu.RetourClient)Traitment.Informations[0];
                    _NextChoix = info.No_Membre;
                    vClient.Text = _TexteChoix = info.Nom.ToUpper() + " " + info.Premon.StylePrenom();
                }
                else
                {
                    // No match: focus goes back to the search's control, an error is shown on the
                    // box, and _NextChoix stays null.
                    Traitment._Control.Focus();
                    new VCtrlHotSpot(vClient, new FENBEZO_Error(150995094));
                }
            }
        }
        #endregion

        private void vBClient_Click(object sender, EventArgs e)
        {
            SendKeys.Flush();
            // The list window is created from its type name at run time and owned by this
            // control's form.
            var box = (ManagingParent)Activator.CreateInstance(Type.GetType("Clients.ListeClients, Clients"));
            box.Owner = FindForm();
            box.OnSelect += new Templates.ManagingParent.SelectEventHandler(myBox_OnSelect);
            box.ApresParentReactive += delegate (object s, EventArgs arg)
            {
                vBClient.Focus();
            };
            box.ShowOwned();
        }

        private void myBox_OnSelect(object source, Listes.BrowseEventDataArgs e)
        {
            string nom = "";
            string prenom = "";
            // The selected field is parsed as the member number and stored right away, before the
            // name lookup finishes.
            long noMembre = Convert.ToInt64(e.ChampDeSelection.ToString());
            _NextChoix = noMembre;
            SGBDM.Action(FindForm(), (ContexteFrontEnd c) => {
                // The number is formatted with the invariant culture so the SQL holds plain
                // digits, and the reader callback fills nom and prenom.
                c.SQLReader("SELECT nom, prenom FROM membre WHERE no_membre = " + noMembre.ToString(CultureInfo.InvariantCulture), (data) => {
                    nom = data.DataReader.GetString(0);
                    prenom = data.DataReader.GetString(1);
                });
            }, (Traitment t) => {
                // The box text is set only in the completion callback, after the query has filled
                // the name fields.
                vClient.Text = _TexteChoix = nom.ToUpper() + " " + prenom.StylePrenom();
            });
        }

        public bool CheckMustExist(bool AfficherErreur = false)
        {
            // Succeeds whenever a member number is stored, whatever the box currently shows. When
            // AfficherErreur is true, a failure also pins an error to the box.
            if (NextChoix != null)
                return true;
            if (AfficherErreur)
                new VCtrlHotSpot(vClient, 150994945);
            return false;
        }

        public long? NextChoix
        {
            get { return _NextChoix; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vBClient = new Button();
            this.vClient = new VTextBox();
            this.SuspendLayout();
            // 
            // vBClient
            // 
            this.vBClient.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vBClient.Location = new Point(292, 0);
            this.vBClient.Name = "vBClient";
            this.vBClient.Size = new Size(20, 20);
            this.vBClient.TabIndex = 6;
            this.vBClient.TabStop = false;
            this.vBClient.Text = "?";
            this.vBClient.UseVisualStyleBackColor = true;
            this.vBClient.Click += new EventHandler(this.vBClient_Click);
            // 
            // vClient
            // 
            this.vClient.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.vClient.ForceColor = false;
            this.vClient.Location = new Point(0, 0);
            this.vClient.Name = "vClient";
            this.vClient.Size = new Size(286, 20);
            this.vClient.SupportTransparency = false;
            this.vClient.TabIndex = 5;
            this.vClient.TextInterieur = "";
            this.vClient.PressTabKey += new EventHandler<VTextBox.EventArgTab>(this.vClient_PressTabKey);
            this.vClient.PressTabEnter += new EventHandler<VTextBox.EventArgTab>(this.vClient_PressTabEnter);
            // 
            // AvClient
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vBClient);
            this.Controls.Add(this.vClient);
            this.Name = "AvClient";
            this.Size = new Size(313, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
