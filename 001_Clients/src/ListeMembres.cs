/*
 * Lists the members of one client family and lets the user name one of them the family's chef,
 * make a member a client of its own, attach it to another client, merge it, or print its label.
 * ContextControlChanged builds the SQL filter from whichever host is shown: a selected row of a
 * parent Browse list, or an open ClientsModif form. It also stores the family number and a count
 * correction, then regenerates the list. While rows are built, CheckForChef marks the chef row
 * with the IMPORTANT_2 appearance, and browseMembres_SelectedIndexChanged reads that mark back to
 * enable or disable the action buttons.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using Browse;
using TemplateRecord;
using AvControl;
using Listes;
using Parametre;
using VegaControl;
using ObnoTor.FormFlottante;
using DalvaFen;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using RepGestionBase;
using Clients.Carte;
using RepMetier;


namespace Clients
{
    public partial class ListeMembres : TabForm
    {
        // Correction pour la client non comptabilisé dans la liste
        private int _Correction = 0;
        private string _cacheRef = "";
        private Browse.Browse _Parent = null;
        private ClientsModif _ClientsModif;
        // Stock la valeur de la famille correspondant au client actuellement ouvert
        private String _No_FamilleClient = "";

        /// <summary>
        /// procGT is set to CheckForChef so the check runs on every row as it is read. The "m"
        /// passed to ForceFormat matches the membre alias in SqlAddTable. The mail binder is tied
        /// to the mail column by its index.
        /// </summary>
        public ListeMembres()
        {
            InitializeComponent();
            browseMembres.procGT = CheckForChef;
            AutoFormat.ForceFormat(browseColumnHeader4, FormatHeaderType.Telephone, "m");
            AutoFormat.ForceFormat(browseColumnHeader16, FormatHeaderType.Sexe, "m");
            bTarification.procStyle = DalvaFen.ProcedureFormatage.PNomTarification;
            bTarification.NonVisible = true;
            new AvSaisie.Lieur.LieurMail(browseMembres, browseColumnHeaderMail.Index);
        }

        /// <summary>
        /// Runs only when the list becomes visible, so every reopening rebuilds the filter and
        /// regenerates the list.
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (IsVisible)
            {
                string tmp = "";
                if (ContextControl is Browse.Browse)
                {
                    _Parent = ContextControl as Browse.Browse;
                    if (_Parent.SelectValide())
                    {
                        // Custom data 0 of the parent's selected row is the family number, so the
                        // list shows every member of that family, the client itself included.
                        tmp = "m.no_familleclient = " + Convert.ToString(_Parent.GetCustomData(0));
                        _No_FamilleClient = Convert.ToString(_Parent.GetCustomData(0));
                        // The parent client's own row is in the list here, so the count label
                        // subtracts one; with 4 rows it reads "Nombre de membres : 3".
                        _Correction = -1;
                    }
                    else
                    {
                        tmp = "false";
                        _No_FamilleClient = "";
                    }
                    vDefClient.Visible   = true;
                    vDefMembre.Visible   = true;
                    vFusion.Visible      = true;
                }
                else if (ContextControl is ClientsModif)
                {
                    _ClientsModif = ContextControl as ClientsModif;
                    // Empty values fall back to 0, so family 12 with reference "45" gives
                    // "m.no_familleclient = 12 AND m.no_membre != 45", and a client with no
                    // reference yet gives "... != 0". The client is excluded by SQL here, which is
                    // why _Correction is 0.
                    tmp = "m.no_familleclient = " + ((_ClientsModif._MetierClient.GetFamilleClientNoFamilleClient().ToString() != "") ? _ClientsModif._MetierClient.GetFamilleClientNoFamilleClient().ToString() : "0") + " AND m.no_membre != " + ((_ClientsModif.Reference != "") ? _ClientsModif.Reference : "0");
                    // A null family number is kept as null, and
                    // browseMembres_EventCreationModification treats it the same as "".
                    _No_FamilleClient = (_ClientsModif._MetierClient.GetFamilleClientNoFamilleClient() != null) ? _ClientsModif._MetierClient.GetFamilleClientNoFamilleClient().ToString() : null;
                    vButtonToChef.Visible = false;
                    _Correction = 0;
                    vDefClient.Visible   = false;
                    vDefMembre.Visible   = false;
                    vFusion.Visible      = false;
                }
                // The rights check comes after the visibility settings, so without the creation
                // right the buttons stay visible but disabled.
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll( IOLicence.CSTRights.ECRAN_CLIENT_CREATION ))
                {
                    vDefClient.Enabled   = false;
                    vDefMembre.Enabled   = false;
                    vFusion.Enabled      = false;
                }

                // A where clause of false matches no rows, so a host of neither type shows an
                // empty list instead of every member.
                if (tmp == "")
                {
                    tmp = "false";
                }
                _cacheRef = tmp;
                browseMembres.SqlAddWhere = tmp;
                browseMembres.GeneListe();
            }
        }

        /// <summary>
        /// Called once per row while the list is built. The row just added is the last item of
        /// ItemsColl. The "chef" column comes from SqlAddColSelect.
        /// </summary>
        private void CheckForChef(IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
        {
            bStyle1.ForeColor = CurrentUser.Params.LocalComportement.Theme.ParamsCouleurImportant2;
            if (Reader.GetBoolean(Reader.GetOrdinal("chef")) == true)
            {
                for (Int32 i = 0; i < browseMembres.Columns.Count; i++)
                {
                    // Marking every cell lets browseMembres_SelectedIndexChanged check only cell 0
                    // to find the chef row.
                    ItemsColl[ItemsColl.Count - 1].data[i].Apparence = Listes.CSTApparenceItem.IMPORTANT_2;
                }
            }
        }

        private void vButtonToChef_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(FindForm(), LoadPack.Translate("Voulez-vous réellement changer le chef de famille?\nAttention les valeurs sur les cartes de fidélité ne seront pas modifiées !"), LoadPack.Translate("Modification?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // The reference field is m.no_membre, read from the selected row before the
                // database action starts.
                Int64 LNumType = Convert.ToInt64(browseMembres.GetChampDeReference(browseMembres.Selected));
                SGBDM.Action(this.ParentForm
                , delegate(ContexteFrontEnd Contexte)
                {
                    torbeZo.MetierClient.ToChef(Contexte, LNumType);
                }
                , delegate(Traitment T)
                {
                    refreshList();
                }
                );
            }
        }

        /// <summary>
        /// The parent list is regenerated too, so a change of chef or family also shows on the
        /// client list.
        /// </summary>
        private void refreshList()
        {
            browseMembres.GeneListe();
            if (_Parent != null)
            {
                _Parent.GeneListe();
            }
        }

        private void browseMembres_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            vLabelNbMembres.Text = LoadPack.StringFormat("Nombre de membres : {0}", browseMembres.Items.Count + _Correction);
        }

        private void browseMembres_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative Selected means no row is selected, and the buttons keep their previous
            // state.
            if (browseMembres.Selected >= 0)
            {
                if (browseMembres.Items[browseMembres.Selected].data[0].Apparence == CSTApparenceItem.IMPORTANT_2)
                {
                    // The chef cannot be named chef again or turned into a client. It may join
                    // another client only when it is the single row in the list.
                    vButtonToChef.Enabled = false;
                    vDefClient.Enabled = false;
                    vFusion.Enabled = true;
                    if (browseMembres.Items.Count == 1)
                    {
                        vDefMembre.Enabled = true;
                    }
                    else
                    {
                        vDefMembre.Enabled = false;
                    }
                }
                else
                {
                    vButtonToChef.Enabled = true;
                    vDefClient.Enabled = true;
                    vDefMembre.Enabled = true;
                    vFusion.Enabled = true;
                }
                // Applied last so that missing rights override both branches above.
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll( IOLicence.CSTRights.ECRAN_CLIENT_CREATION ))
                {
                    vDefClient.Enabled   = false;
                    vDefMembre.Enabled   = false;
                    vFusion.Enabled      = false;
                }
            }
        }

        /// <summary>
        /// With no family known, the create or edit is cancelled.
        /// </summary>
        private void browseMembres_EventCreationModification(object sender, BrowseEventDataArgs e)
        {
            if ((_No_FamilleClient == "") || (_No_FamilleClient == null))
            {
                e.Cancel = true;
                if (_ClientsModif != null)
                {
                    if (_ClientsModif._MetierClient.GetFamilleClientNoFamilleClient() == null)
                    {
                        // This is the case of a client being created in ClientsModif. Its data is
                        // validated and saved first, so that a family exists.
                        _ClientsModif.iPrepareData();
                        if (_ClientsModif.iCheckData())
                        {
                            SGBDM.Action(this.FindForm(),
                                delegate(ContexteFrontEnd Contexte)
                                {
                                    _ClientsModif._MetierClient.Sauvegarde(Contexte, true);
                                },
                                delegate(Traitment T)
                                {
                                    // After the save, the reference and family are read back and
                                    // the filter is rebuilt. Clicking create again re-enters this
                                    // handler, now with a family number.
                                    _ClientsModif.iSetRef( _ClientsModif._MetierClient.GetMembreNoMembre().Value );
                                    _No_FamilleClient = (_ClientsModif._MetierClient.GetFamilleClientNoFamilleClient() != null) ? _ClientsModif._MetierClient.GetFamilleClientNoFamilleClient().ToString() : null;
                                    String tmp = "m.no_familleclient = " + ((_ClientsModif._MetierClient.GetFamilleClientNoFamilleClient() != null) ? _ClientsModif._MetierClient.GetFamilleClientNoFamilleClient().ToString() : null) + " AND m.no_membre != " + _ClientsModif.Reference;
                                    _cacheRef = tmp;
                                    browseMembres.SqlAddWhere = tmp;
                                    browseMembres.BCreer.PerformClick();
                                }
                            );
                        }
                    }
                }
            }
            // Set even when cancelled; the member input form receives the family number through
            // BrowseContext.
            e.BrowseContext = _No_FamilleClient;
        }

        public override bool Actif
        {
            get
            {
                return CurrentUser.Params.GetBool("AutorisationRGPDMembre");
            }
        }

        private void vDefClient_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(FindForm(), LoadPack.Translate("Voulez-vous réellement faire de ce membre un client à part entière ?"), LoadPack.Translate("Modification?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Int64 LNumType = Convert.ToInt64(browseMembres.GetChampDeReference(browseMembres.Selected));
                SGBDM.Action(this.ParentForm
                , delegate(ContexteFrontEnd Contexte)
                {
                    torbeZo.MetierClient.ToClient(Contexte, LNumType);
                }
                , delegate(Traitment T)
                {
                    refreshList();
                }
                );
            }
        }

        private void vDefMembre_Click(object sender, EventArgs e)
        {
            QuelClient LQuelClient = new QuelClient();
            // "as String" yields null when the reference is not a string. The lists are refreshed
            // by QuelClient_ApresParentReactive only when the dialog closes with OK.
            LQuelClient.No_Membre = browseMembres.GetChampDeReference(browseMembres.Selected) as String;
            LQuelClient.ApresParentReactive += new EventHandler(QuelClient_ApresParentReactive);
            LQuelClient.ShowOwned(this.FindForm());
        }

        private void QuelClient_ApresParentReactive(object sender, EventArgs e)
        {
            if ((sender as Form).DialogResult == DialogResult.OK)
            {
                if (_Parent != null)
                {
                    _Parent.GeneListe();
                }
                browseMembres.GeneListe();
            }
        }

        private void vButtonEtq_Click(object sender, EventArgs e)
        {
            // Nothing is printed without a valid selection.
            if (browseMembres.SelectValide())
            {
                Etiquette.EtiquetteClient frm = new Etiquette.EtiquetteClient((browseMembres.GetChampDeReference(browseMembres.Selected)).ToString());
                frm.ShowOwned(this.FindForm());
            }
        }

        private void vFusion_Click(object sender, EventArgs e)
        {
            QuelClientFusion quelclientf = new QuelClientFusion();
            quelclientf.No_Membre = browseMembres.GetChampDeReference(browseMembres.Selected) as String;
            // The lambda captures quelclientf so that No_Membre is read from the dialog after it
            // closes. Both lists are regenerated with that value.
            quelclientf.ApresParentReactive += (sender2, e2) =>
            {
                if ((sender2 as Form).DialogResult == DialogResult.OK)
                {
                    if (_Parent != null)
                    {
                        _Parent.GeneListe(quelclientf.No_Membre);
                    }
            
                    browseMembres.GeneListe(quelclientf.No_Membre);
                }
            };
            quelclientf.ShowOwned(this.FindForm());
        }
    }
}
