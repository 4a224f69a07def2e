/*
 * Lets the user pick new values for a set of client fields and apply them to every client matched
 * by a data filter. Each checkbox turns on one change and enables its input through _Check.
 * Clicking OK first runs ValideSaisie, which puts a marker on each bad input. It then copies every
 * control value into locals and starts an SGBDM.Action. That action reads the matching clients and
 * queues replication instructions for the membre, carte, his_carte, adresses and familleclient
 * tables. It also saves diffusion lists directly and sends the queued instructions in batches of
 * ten. On load, the form fills the diffusion browse with the available lists, and the plug-in
 * event can replace the filter with one supplied by the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using DesignProgress;
using RepGestionSQL;
using System.Text;
using RepGestionBase.Replication;
using DalvaFen;
using ObnoTor;
using TemplateObjet.API;
using static DalvaFen.StringSQL;
using DalvaFen.Constantes;
using PlugIns;
using PlugIns.API;
using ObnoTor.API;
using Listes.API;
using Browse.Constantes;
using AvForm.VirtualForms;

namespace Clients.Masse
{
    public partial class ModificationMassif : VForm
    {
        /// <summary>
        /// Markers shown by ValideSaisie: this one sits on the filter button, and each of the
        /// following ones sits on the input its name refers to. Each is closed and nulled at the
        /// start of the next validation and again in FormClosed, so at most one marker per input is
        /// open at a time.
        /// </summary>
        private VCtrlHotSpot _VCtrlHotSpot;
        private VCtrlHotSpot _VCtrlHotSpotCrit1;
        private VCtrlHotSpot _VCtrlHotSpotCrit2;
        private VCtrlHotSpot _VCtrlHotSpotCrit3;
        private VCtrlHotSpot _VCtrlHotSpotCP;
        private VCtrlHotSpot _VCtrlHotSpotVille;
        private VCtrlHotSpot _VCtrlHotSpotIdent;
        private VCtrlHotSpot _VCtrlHotSpotOpeCarte;
        /// <summary>
        /// Default discount percentage of the newly chosen card type, written into p_rem of each
        /// retyped card. It is 0 when the type has no discount option.
        /// </summary>
        private decimal _PourcentageDefaut;
        /// <summary>
        /// The next three labels are set during validation from the display text of the card type,
        /// store and country searches. They only appear in the log lines, while the selected Choix
        /// values go into the database.
        /// </summary>
        string _libCarte = "";
        string _libMagasin = "";
        string _libPays = "";
        /// <summary>
        /// Copy of the chosen card type's Choix, set inside the action. It is used after the client
        /// loop to load that type's discount option.
        /// </summary>
        string _no_typeCarte = "";
        Dictionary<string, Decimal> _typecarteRemise = new Dictionary<string, Decimal>();

        public ModificationMassif()
        {
            // _Check runs right after the controls exist so each input starts disabled to match
            // its unchecked box, and the operator panel starts hidden.
            InitializeComponent();
            
            _Check();
            
            // The red warning label is built from four translated sentences joined by line breaks.
            // Each later sentence is appended to the previous text.
            vLabel1.Text = LoadPack.Translate("Attention la modification du type de carte des clients remettra à zéro toutes les informations associées à la carte !\n");
            vLabel1.Text += LoadPack.Translate("Si vous utilisez l'opérateur '-' pour les informations de la carte, les valeurs obtenues peuvent être négatives !\n");
            vLabel1.Text += LoadPack.Translate("Si vous n'êtes pas sûr de ce que vous faites passez en mode isolation avant d'effectuer ces modifications.\n");
            vLabel1.Text += LoadPack.Translate("Les modifications réalisées seront irréversibles !");
            // The designer creates these numeric inputs hidden. They become visible here, and
            // their enabled state is then driven by _Check.
            avRControlNumeriqueNArt.Visible = true;
            avRControlNumeriqueMontantCadeaux.Visible = true;
            avRControlNumeriqueNPassage.Visible = true;
            avRControlNumeriqueNPoints.Visible = true;
            avRControlNumeriqueTotalVente.Visible = true;
            avCptBonus.Visible = true;
            avCarteIndex.Visible = true;

            // Gives the filter component the FROM clause with aliases m, ac and ad. The SQL it
            // produces is later placed after WHERE in a query that uses the same aliases, so the
            // two must stay in step.
            frontEndFilterComponent1.FilterQuery("FROM membre AS m LEFT JOIN familleclient AS ac ON (m.no_familleclient = ac.no_familleclient) LEFT JOIN adresses AS ad");

            // Lets a caller pass a filter through the plug-in parameters (see
            // ModificationMassif_EvPlugIn).
            EvPlugIn += ModificationMassif_EvPlugIn;
        }

        /// <summary>
        /// ParamPlug is read as an object array whose first item is a PluginSelectList.TypeParam.
        /// Only the Filtre kind is handled: the second item becomes the filter button's component,
        /// so validation and the update query use the caller's filter. Any other kind is ignored.
        /// </summary>
        void ModificationMassif_EvPlugIn(object sender, EventArgs e)
        {
            if (ParamPlug != null)
            {
                object[] parms = (object[])ParamPlug;
                if ((PluginSelectList.TypeParam)parms[0] != PluginSelectList.TypeParam.Filtre)
                    return;
                filtreBouton1.FilterComponent = (Filters.FilterComponent)parms[1];
            }
        }

        /// <summary>
        /// Closes without queuing anything; FormClosed then closes any open markers.
        /// </summary>
        private void vAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps each listed input enabled only while its checkbox is ticked. The operator panel is
        /// shown when any counter that uses the operator is ticked: articles, passages, points,
        /// total sales, gifts or bonus. The card level box does not show it, because that value is
        /// written as entered in vOk_Click.
        /// </summary>
        private void _Check()
        {
            avRechCrit1.Enabled = vCheckCrit1.Checked;
            avRechCrit2.Enabled = vCheckCrit2.Checked;
            avRechCrit3.Enabled = vCheckCrit3.Checked;
            avRechTypeCarte.Enabled = vCheckTypeCarte.Checked;
            avRechIdentifiant.Enabled = vCheckIdent.Checked;
            avRechVille.Enabled = vCheckVilles.Checked;
            avRechCodePostal.Enabled = vCheckCodePostal.Checked;
            avRecherchePays.Enabled = vCheckBoxPays.Checked;
            avRechMagasin.Enabled = vCheckMagasin.Checked;
            vDateTimeDateAnniv2.Enabled = vCheckBoxDateAnniv2.Checked;
            vDateTimeDateAnniv3.Enabled = vCheckBoxDateAnniv3.Checked;
            avRControlNumeriqueNArt.Enabled = vCheckBoxNArt.Checked;
            avRControlNumeriqueNPassage.Enabled = vCheckBoxNPassage.Checked;
            avRControlNumeriqueNPoints.Enabled = vCheckBoxNPoint.Checked;
            avRControlNumeriqueTotalVente.Enabled = vCheckBoxTotalVente.Checked;
            avRControlNumeriqueMontantCadeaux.Enabled = vCheckBoxMontantCadeaux.Checked;
            avCptBonus.Enabled = vCheckBonus.Checked;
            avCarteIndex.Enabled = vCheckCarteIndex.Checked;
            vPanelOpeCarte.Visible = vCheckBoxNArt.Checked | vCheckBoxNPassage.Checked | vCheckBoxNPoint.Checked | vCheckBoxTotalVente.Checked | vCheckBoxMontantCadeaux.Checked | vCheckBonus.Checked;
        }

        /// <summary>
        /// Shared CheckedChanged handler for most checkboxes in the designer; it re-applies the
        /// whole enable and visibility state.
        /// </summary>
        private void vCheckCollection_CheckedChanged(object sender, EventArgs e)
        {
            _Check();
        }

        /// <summary>
        /// Returns true when the input is invalid, so callers stop on true. It starts by closing
        /// and forgetting the markers from the previous attempt, so only the current problems are
        /// marked. Errors keep accumulating rather than returning early, so every faulty input gets
        /// its marker in one pass.
        /// </summary>
        bool ValideSaisie()
        {
            if (_VCtrlHotSpot != null)
                _VCtrlHotSpot.Close();
            if (_VCtrlHotSpotCrit1 != null)
                _VCtrlHotSpotCrit1.Close();
            if (_VCtrlHotSpotCrit2 != null)
                _VCtrlHotSpotCrit2.Close();
            if (_VCtrlHotSpotCrit3 != null)
                _VCtrlHotSpotCrit3.Close();
            if (_VCtrlHotSpotVille != null)
                _VCtrlHotSpotVille.Close();
            if (_VCtrlHotSpotCP != null)
                _VCtrlHotSpotCP.Close();
            if (_VCtrlHotSpotIdent != null)
                _VCtrlHotSpotIdent.Close();
            if (_VCtrlHotSpotOpeCarte != null)
                _VCtrlHotSpotOpeCarte.Close();
            _VCtrlHotSpot = null;
            _VCtrlHotSpotCrit1 = null;
            _VCtrlHotSpotCrit2 = null;
            _VCtrlHotSpotCrit3 = null;
            _VCtrlHotSpotVille = null;
            _VCtrlHotSpotCP = null;
            _VCtrlHotSpotIdent = null;
            _VCtrlHotSpotOpeCarte = null;

            // Receives the parse result only; the criteria are kept as text in Choix.
            int test = 0;
            bool err = false;
            if (vCheckCrit1.Checked)
            {
                // A ticked criterion needs non-empty text that parses as Int32. For example, typed
                // "12" with nothing picked in the list becomes Choix "12".
                if (avRechCrit1.Text != "")
                {
                    if (Int32.TryParse(avRechCrit1.Text, out test))
                    {
                        // If the user typed a value without picking it from the list, the typed
                        // text is used as the selection.
                        if (avRechCrit1.Choix == "")
                            avRechCrit1.Choix = avRechCrit1.Text;
                    }
                    else
                    {
                        // Text present but not an integer, such as "abc", gets a different marker
                        // code than empty text.
                        _VCtrlHotSpotCrit1 = new VCtrlHotSpot(avRechCrit1, 150994946);
                        err = true;
                    }
                }
                else
                {
                    // A ticked criterion with empty text.
                    _VCtrlHotSpotCrit1 = new VCtrlHotSpot(avRechCrit1, 150994945);
                    err = true;
                }
            }
            if (vCheckCrit2.Checked)
            {
                if (avRechCrit2.Text != "")
                {
                    if (Int32.TryParse(avRechCrit2.Text, out test))
                    {
                        if (avRechCrit2.Choix == "")
                            avRechCrit2.Choix = avRechCrit2.Text;
                    }
                    else
                    {
                        _VCtrlHotSpotCrit2 = new VCtrlHotSpot(avRechCrit2, 150994946);
                        err = true;
                    }
                }
                else
                {
                    _VCtrlHotSpotCrit2 = new VCtrlHotSpot(avRechCrit2, 150994945);
                    err = true;
                }
            }
            if (vCheckCrit3.Checked)
            {
                if (avRechCrit3.Text != "")
                {
                    if (Int32.TryParse(avRechCrit3.Text, out test))
                    {
                        if (avRechCrit3.Choix == "")
                            avRechCrit3.Choix = avRechCrit3.Text;
                    }
                    else
                    {
                        _VCtrlHotSpotCrit3 = new VCtrlHotSpot(avRechCrit3, 150994946);
                        err = true;
                    }
                }
                else
                {
                    _VCtrlHotSpotCrit3 = new VCtrlHotSpot(avRechCrit3, 150994945);
                    err = true;
                }
            }
            // Identifier, city and postal code accept any non-empty text with no numeric check. As
            // with the criteria, typed text becomes Choix when nothing was picked.
            if (vCheckIdent.Checked)
            {
                if (avRechIdentifiant.Text != "")
                {
                    if (avRechIdentifiant.Choix == "")
                        avRechIdentifiant.Choix = avRechIdentifiant.Text;
                }
                else
                {
                    _VCtrlHotSpotIdent = new VCtrlHotSpot(avRechIdentifiant, 150994945);
                    err = true;
                }
            }
            if (vCheckVilles.Checked)
            {
                if (avRechVille.Text != "")
                {
                    if (avRechVille.Choix == "")
                        avRechVille.Choix = avRechVille.Text;
                }
                else
                {
                    _VCtrlHotSpotVille = new VCtrlHotSpot(avRechVille, 150994945);
                    err = true;
                }
            }
            if (vCheckCodePostal.Checked)
            {
                if (avRechCodePostal.Text != "")
                {
                    if (avRechCodePostal.Choix == "")
                        avRechCodePostal.Choix = avRechCodePostal.Text;
                }
                else
                {
                     _VCtrlHotSpotCP = new VCtrlHotSpot(avRechCodePostal, 150994945);
                     err = true;
                }
            }
            if (vCheckTypeCarte.Checked)
            {
                // Card type, store and country must match an existing entry through
                // CheckMustExist(true). On success their display text is kept for the log.
                if (!avRechTypeCarte.CheckMustExist(true))
                    err = true;
                else
                    _libCarte = avRechTypeCarte.Text;
            }
            if (vCheckMagasin.Checked)
            {
                if (!avRechMagasin.CheckMustExist(true))
                    err = true;
                else
                    _libMagasin = avRechMagasin.Text;
            }
            if (vCheckBoxPays.Checked)
            {
                if (!avRecherchePays.CheckMustExist(true))
                    err = true;
                else
                    _libPays = avRecherchePays.Text;
            }
            // An operator must be chosen whenever a counter that uses it is ticked; SelectedIndex
            // is -1 while nothing is chosen.
            if ((vCheckBoxMontantCadeaux.Checked | vCheckBoxNArt.Checked | vCheckBoxNPassage.Checked | vCheckBoxNPoint.Checked | vCheckBoxTotalVente.Checked | vCheckBonus.Checked) && vComboBoxOperateurCarte.SelectedIndex < 0)
            {
                err = true;
                _VCtrlHotSpotOpeCarte = new VCtrlHotSpot(vComboBoxOperateurCarte, 150994945);
            }

            // At least one change must be requested. This error sets no marker.
            if (!(vCheckCrit1.Checked | vCheckCrit2.Checked | vCheckCrit3.Checked | vCheckTypeCarte.Checked | vCheckIdent.Checked | vCheckTarification.Checked | vCheckVilles.Checked | vCheckVilles.Checked | vCheckCodePostal.Checked | vCheckMagasin.Checked | vCheckBoxDateAnniv2.Checked | vCheckBoxDateAnniv3.Checked | vCheckBoxMDP.Checked | vCheckBoxMontantCadeaux.Checked | vCheckBoxNArt.Checked | vCheckBoxNPassage.Checked | vCheckBoxNPoint.Checked | vCheckBoxPays.Checked | vCheckBoxTotalVente.Checked | vCheckDateValidite.Checked | vCheckBonus.Checked | vCheckFD.Checked | vCheckCarteIndex.Checked))
            {
                err = true;
            }

            // A filter is required, because its SQL is what follows WHERE in the selection query
            // of vOk_Click.
            if (!filtreBouton1.IsFiltre)
            {
                _VCtrlHotSpot = new VCtrlHotSpot(filtreBouton1, 150994945);    
                err = true;
            }

            return (err);
        }

        /// <summary>
        /// Validates, snapshots every control value into locals, then runs the update inside
        /// SGBDM.Action. The first lambda builds and sends the changes; the second reports
        /// completion and closes the form.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            // ValideSaisie returns true on error.
            if (ValideSaisie())
                return;

            bool crit1 = vCheckCrit1.Checked;
            string nocrit1 = avRechCrit1.Choix;
            bool crit2 = vCheckCrit2.Checked;
            string nocrit2 = avRechCrit2.Choix;
            bool crit3 = vCheckCrit3.Checked;
            string nocrit3 = avRechCrit3.Choix;

            bool nTypeCarte = vCheckTypeCarte.Checked;
            string typeCarte = avRechTypeCarte.Choix;

            bool nIdent = vCheckIdent.Checked;
            string ident = avRechIdentifiant.Choix;

            bool nVilles = vCheckVilles.Checked;
            string villes = avRechVille.Choix;

            bool nCP = vCheckCodePostal.Checked;
            string CP = avRechCodePostal.Choix;
            
            bool nMagasin = vCheckMagasin.Checked;
            string magasin = avRechMagasin.Choix;

            bool nPays = vCheckBoxPays.Checked;
            string pays = avRecherchePays.Choix;

            bool nAnniv2 = vCheckBoxDateAnniv2.Checked;
            // .Date drops the time part; only the day, month and year are stored later.
            DateTime anniv2 = vDateTimeDateAnniv2.Value.Date;

            bool nAnniv3 = vCheckBoxDateAnniv3.Checked;
            DateTime anniv3 = vDateTimeDateAnniv3.Value.Date;

            bool nNBArticle = vCheckBoxNArt.Checked;
            // Numeric inputs are read through Donnee as text, and that text goes straight into the
            // card fields and the log.
            string nbArticle = avRControlNumeriqueNArt.Donnee.ToString();

            bool nNNBPoints = vCheckBoxNPoint.Checked;
            string nbPoints = avRControlNumeriqueNPoints.Donnee.ToString();

            bool nNBPassage = vCheckBoxNPassage.Checked;
            string nbPassgage = avRControlNumeriqueNPassage.Donnee.ToString();

            bool nNBCptBonus = vCheckBonus.Checked;
            string nbCptBonus = avCptBonus.Donnee.ToString();

            bool nNBCarteIndex = vCheckCarteIndex.Checked;
            string nbCarteIndex = avCarteIndex.Donnee.ToString();

            bool nTotalVente = vCheckBoxTotalVente.Checked;
            string totalVente = avRControlNumeriqueTotalVente.Donnee.ToString();

            bool nMontantCadeaux = vCheckBoxMontantCadeaux.Checked;
            string montantCadeaux = avRControlNumeriqueMontantCadeaux.Donnee.ToString();

            // One of "=", "-" or "+" from the combo box; validation guarantees one is selected
            // when a counter using it is ticked.
            string opeCarte = vComboBoxOperateurCarte.Text;

            bool resetMdp = vCheckBoxMDP.Checked;

            // SQL condition appended after WHERE in the selection query below.
            String filtre = filtreBouton1.FilterComponent.SQLFilter;

            bool nDateValide = vCheckDateValidite.Checked;
            bool nDateUse = avDateNull1.IsUsed;
            // vDate is only used when IsUsed is true.
            DateTime vDate = avDateNull1.Date;

            bool mDiffusion = vCheckFD.Checked;
            bool aDiffusion = vCheckAD.Checked;
            // Diffusion entries loaded by ModificationMassif_Load; each entry's Actif flag decides
            // whether that list is applied.
            List<torbeZo.MetierClient.Diffusion> listdiffusion = browseCliDiffusion1.Liste;


            SGBDM.Action(this, (ContexteFrontEnd c) =>
            {
                // Holds the form's lock for the whole read, build and send sequence.
                lock (this)
                {
                    // Revision-user number of the current profile, stored in every his_carte row
                    // written below.
                    long no_rev = (long)c.SQLReader(string.Format("SELECT no_rev_user FROM rev_user WHERE no_profil = {0}", c.UserParams.No_Profil));
                    _no_typeCarte = typeCarte;

                    // Every by.Info call below goes into the log scope named "Client masse".
                    using (c.UseLog("Client masse"))
                    {
                        logger.ULog by = c.Logs;
                        by.Info("Modifications massives des clients");

                        // Collects every queued change for all clients. Nothing in it is sent
                        // until the client loop has finished.
                        RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
                        StringBuilder sql = new StringBuilder();

                        // Cards whose type is changed; they get their p_rem reset after the loop.
                        List<CarteATraiter> cartes = new List<CarteATraiter>();

                        // Selects 24 columns. Positions 7 and 16 are empty literals that are never
                        // read, so the reader below skips those indexes. The other indexes must
                        // match this column order.
                        sql.Append("SELECT m.no_membre, ac.no_familleclient, ad.no_adresses, m.crit1, m.crit2, m.crit3, m.ident, '', tc.libelle, ad.ville, ");
                        sql.Append("ad.code_postal, mag.nom, m.nom, m.prenom, c.no_carte, pa.pays, '', c.n_article, c.n_point, c.n_passage, c.total_vente, ");
                        sql.Append("c.montant_cadeaux, c.cptbonus, c.carteindex FROM membre as m ");
                        sql.Append("LEFT JOIN familleclient AS ac ON (m.no_familleclient = ac.no_familleclient) ");
                        sql.Append("LEFT JOIN adresses AS ad ON (ac.no_adresses = ad.no_adresses) LEFT JOIN pays as pa ON (ad.no_pays = pa.no_pays) ");
                        sql.Append("LEFT JOIN carte as c ON (c.no_membre = m.no_membre) LEFT JOIN typecarte as tc ON (tc.no_typecarte=c.no_typecarte) ");
                        // The filter from the filter button goes here, after the joins that define
                        // the aliases m, ac and ad.
                        sql.Append("LEFT JOIN magasin as mag ON (ac.no_magasin = mag.no_magasin) WHERE " + filtre);

                        List<Membre> listClients = new List<Membre>();
                        
                        // Reads all matching rows into memory as strings before any change is
                        // built. The old values shown in the log come from this snapshot.
                        c.SQLReader(sql.ToString(), (SQLReaderResult data) =>
                        {
                            Membre client = new Membre();
                            client.no_membre = data.DataReader.GetString(0);
                            client.no_familleclient = data.DataReader.GetString(1);
                            client.no_adresses = data.DataReader.GetString(2);
                            client.crit1 = data.DataReader.GetString(3);
                            client.crit2 = data.DataReader.GetString(4);
                            client.crit3 = data.DataReader.GetString(5);
                            client.ident = data.DataReader.GetString(6);
                            client.libelleCarte = data.DataReader.GetString(8);
                            client.ville = data.DataReader.GetString(9);
                            client.cp = data.DataReader.GetString(10);
                            client.magasin = data.DataReader.GetString(11);
                            client.nom = data.DataReader.GetString(12);
                            client.prenom = data.DataReader.GetString(13);
                            client.no_carte = data.DataReader.GetString(14);
                            client.pays = data.DataReader.GetString(15);
                            client.nArt = data.DataReader.GetString(17);
                            client.nPoints = data.DataReader.GetString(18);
                            client.nPassage = data.DataReader.GetString(19);
                            client.totalVentes = data.DataReader.GetString(20);
                            client.montantCadeaux = data.DataReader.GetString(21);
                            client.nCptBonus = data.DataReader.GetString(22);
                            client.CarteIndex = data.DataReader.GetString(23);

                            listClients.Add(client);
                        });

                        // For each client, builds one HTML-style log entry with </br> separators
                        // and queues that client's updates.
                        foreach (Membre membre in listClients)
                        {
                            // Checks for cancellation before each client. Only the diffusion lists
                            // are saved inside this loop; every other change is queued and sent
                            // after it.
                            c.ProgressTraitment.CancelCheck();

                            StringBuilder logInformation = new StringBuilder();

                            logInformation.Append(LoadPack.Translate("Modification du client " + FormatString.Style(membre.nom) + " " + FormatString.StylePrenom(membre.prenom) + " : </br>"));

                            // The diffusion lists are changed through the member object and saved
                            // immediately, not through the instruction queue.
                            if (mDiffusion)
                            {
                                logInformation.Append("Changement des listes de diffusion : ");

                                torbeZo.MetierMembre mm = torbeZo.MetierMembre.LoadFromMembre(c, Convert.ToInt64(membre.no_membre));

                                // When the "add" option is not chosen, all of the member's lists
                                // are removed first, so the active ones replace them.
                                if (!aDiffusion)
                                {
                                    mm.RemoveListDiffustionAll();
                                    logInformation.Append("Activer uniquement : </br>");
                                }else
                                    logInformation.Append("Ajout de : </br>");

                                bool ajoute = false;

                                foreach (torbeZo.MetierClient.Diffusion diffusion in listdiffusion)
                                {
                                    if (diffusion.Actif)
                                    {
                                        ajoute = true;
                                        mm.AddListDiffusion(diffusion.No_CliDiffusion);
                                        logInformation.Append(diffusion.Libelle + ", ");
                                    }
                                }

                                if (ajoute) {
                                    // Drops the trailing ", " left by the last label; for example
                                    // "A, B, " becomes "A, B" before the final period is added.
                                    logInformation.Remove(logInformation.Length - 2, 2);
                                    logInformation.Append(".</br>");
                                }

                                // A failed save is written into the client's log entry and the
                                // loop goes on with the next client.
                                try
                                {
                                    mm.Sauvegarde(c);
                                }catch(Exception ex)
                                {
                                    logInformation.Append(ex.ToString() + "</br>");
                                }


                            }

                            // These fields go to the membre row and are sent as a single update
                            // per client. Only the boxes that are ticked add a field.
                            RepGestionBase.Replication.Fields fields = new RepGestionBase.Replication.Fields();
                            if (crit1)
                            {
                                logInformation.Append(LoadPack.Translate("Modification du critère 1 de " + membre.crit1 + " vers " + nocrit1 + ".</br>"));
                                fields.Add(new Field("crit1", nocrit1));
                            }
                            if (crit2)
                            {
                                logInformation.Append(LoadPack.Translate("Modification du critère 2 de " + membre.crit2 + " vers " + nocrit2 + ".</br>"));
                                fields.Add(new Field("crit2", nocrit2));
                            }
                            if (crit3)
                            {
                                logInformation.Append(LoadPack.Translate("Modification du critère 3 de " + membre.crit3 + " vers " + nocrit3 + ".</br>"));
                                fields.Add(new Field("crit3", nocrit3));
                            }
                            
                            if (nIdent)
                            {
                                logInformation.Append(LoadPack.Translate("Modification de l'identifiant de " + membre.ident + " vers " + ident + ".</br>"));
                                fields.Add(new Field("ident", ident));
                            }
                            if (nAnniv2)
                            {
                                logInformation.Append(LoadPack.Translate("Modification de la date anniversaire 2 vers " + anniv2.Date.ToString("dd/MM/yyyy") + ".</br>"));
                                // A birthday is split into three fields; for example, 14 March
                                // gives jj2=14, mm2=3 and aa2 the chosen year.
                                fields.Add(new Field("jj2", anniv2.Date.Day));
                                fields.Add(new Field("mm2", anniv2.Date.Month));
                                fields.Add(new Field("aa2", anniv2.Date.Year));
                            }
                            if (nAnniv3)
                            {
                                logInformation.Append(LoadPack.Translate("Modification de la date anniversaire 3 vers " + anniv3.Date.ToString("dd/MM/yyyy") + ".</br>"));
                                fields.Add(new Field("jj3", anniv3.Date.Day));
                                fields.Add(new Field("mm3", anniv3.Date.Month));
                                fields.Add(new Field("aa3", anniv3.Date.Year));
                            }
                            if (resetMdp)
                            {
                                logInformation.Append(LoadPack.Translate("Réinitialisation du mot de passe internet.</br>"));
                                // Writes a null into the motdepasse field of membre.
                                fields.Add(new Field("motdepasse", (long?)null));
                            }

                            // Skipped when no membre field was requested, so no empty update is
                            // queued.
                            if (fields.Count > 0)
                                instructions.Add(new InstructionUpdate("membre", fields.ToArray(), membre.no_membre));


                            // The type change is an update on carte conditioned on no_membre, so
                            // it targets the member's cards rather than a single card number. The
                            // card from this row is recorded for the p_rem pass.
                            if (nTypeCarte)
                            {
                                logInformation.Append(LoadPack.Translate("Modification de la carte de " + membre.libelleCarte + " vers " + _libCarte + ".</br>"));
                                
                                CarteATraiter cata = new CarteATraiter();
                                cata.no_carte = membre.no_carte;
                                cata.no_typecarte = typeCarte;
                                cartes.Add(cata);
                                InstructionUpdateWithCondition update = new InstructionUpdateWithCondition("carte",
                                    new Field("no_typecarte", typeCarte),
                                    "no_membre=" + membre.no_membre);
                                instructions.Add(update);
                            }

                            // A new Fields collection now gathers the card counters for this
                            // client.
                            fields = new Fields();
                            bool nCarte = false;

                            // With "=", a plain Field writes the entered value. Any other operator
                            // goes through UField with the operator attached, and the log shows
                            // the old value from the snapshot.
                            if (nNBArticle)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + nbArticle + " articles à la carte.</br>"));
                                    fields.Add(new Field("n_article", nbArticle));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du nombre d'articles de la carte de " + membre.nArt + " vers " + nbArticle + ".</br>"));
                                    fields.Add(new UField("n_article", nbArticle, opeCarte, ""));
                                }
                                nCarte = true;

                            }
                            if (nNNBPoints)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + nbPoints + " points à la carte.</br>"));
                                    fields.Add(new Field("n_point", nbPoints));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du nombre de points de la carte de " + membre.nPoints + " vers " + nbPoints + ".</br>"));
                                    fields.Add(new UField("n_point", nbPoints, opeCarte, ""));
                                }
                                nCarte = true;
                            }
                            if (nNBPassage)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + nbPassgage + " au nombre de passages de la carte.</br>"));
                                    fields.Add(new Field("n_passage", nbPassgage));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du nombre de passages de la carte de " + membre.nPassage + " vers " + nbPassgage + ".</br>"));
                                    fields.Add(new UField("n_passage", nbPassgage, opeCarte, ""));
                                }
                                nCarte = true;
                            }

                            if (nNBCptBonus)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + nbCptBonus + " au nombre de 'bonus' de la carte.</br>"));
                                    fields.Add(new Field("cptbonus", nbCptBonus));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du nombre de 'bonus' de la carte de " + membre.nCptBonus + " vers " + nbCptBonus + ".</br>"));
                                    fields.Add(new UField("cptbonus", nbCptBonus, opeCarte, ""));
                                }
                                nCarte = true;
                            }

                            // The card level is written with a plain Field whatever operator is
                            // selected.
                            if (nNBCarteIndex)
                            {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + nbCarteIndex + " au nombre de 'Niveau de carte' de la carte.</br>"));
                                    fields.Add(new Field("carteindex", nbCarteIndex));
                                nCarte = true;
                            }

                            if (nTotalVente)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + totalVente + " au total des ventes de la carte.</br>"));
                                    fields.Add(new Field("vente", totalVente));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du total des ventes de la carte de " + membre.totalVentes + " vers " + totalVente + ".</br>"));
                                    fields.Add(new UField("vente", totalVente, opeCarte, ""));
                                }
                                nCarte = true;
                            }

                            if (nMontantCadeaux)
                            {
                                if (opeCarte == "=")
                                {
                                    logInformation.Append(LoadPack.Translate("Ajout de " + montantCadeaux + " au montant des cadeaux de la carte.</br>"));
                                    fields.Add(new Field("montant_cadeaux", montantCadeaux));
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du montant des cadeaux de la carte de " + membre.montantCadeaux + " vers " + montantCadeaux + ".</br>"));
                                    fields.Add(new UField("montant_cadeaux", montantCadeaux, opeCarte, ""));
                                }
                                nCarte = true;
                            }

                            // Each counter change also adds a his_carte row. It copies the changed
                            // values, with typemodif 2 for "=" and 1 for the other operators, plus
                            // the card number, the UTC time and no_rev.
                            if (nCarte)
                            {
                                List<Field> histFields = new List<Field>();
                                foreach (Field v in fields)
                                {
                                    // With "-", each value is stored with a leading minus; for
                                    // example, 5 becomes "-5".
                                    histFields.Add(new Field(v.Champ, opeCarte == "-" ? "-" + v.Value : v.Value));
                                }
                                histFields.Add(new Field("typemodif", (opeCarte == "=" ? 2 : 1)));
                                histFields.Add(new Field("no_carte", membre.no_carte));
                                histFields.Add(new Field("heure", FormatSQLUDateTime(DateTime.UtcNow)));
                                histFields.Add(new Field("no_rev_user", no_rev));
                                InsInsertMagic inst = new InsInsertMagic("his_carte", histFields.ToArray());
                                instructions.Add(inst);
                            }

                            // The validity date is updated by card number. When the date control
                            // is not in use, the branch logged as removing the date writes "%nil%"
                            // instead.
                            if (nDateValide)
                            {
                                if (nDateUse)
                                {
                                    logInformation.Append(LoadPack.StringFormat("Modification la date de validitée au {0:d}.</br>", vDate));
                                    InstructionUpdate update = new InstructionUpdate("carte", new Field("date_validite", vDate), membre.no_carte);
                                    instructions.Add(update);
                                }
                                else
                                {
                                    logInformation.Append(LoadPack.StringFormat("Supprime la date de validitée.</br>", vDate));
                                    InstructionUpdate update = new InstructionUpdate("carte", new Field("date_validite", "%nil%"), membre.no_carte);
                                    instructions.Add(update);
                                }
                            }

                            // The counter update on carte is queued after the his_carte row of the
                            // same client.
                            if (fields.Count > 0)
                            {
                                InsUpdateMagic tmpCarte = new InsUpdateMagic("carte", fields.ToArray(), membre.no_carte);
                                instructions.Add(tmpCarte);
                            }

                            // City, postal code and country are grouped into one update of the
                            // client's address row. The country writes its Choix value and logs
                            // the label captured at validation.
                            if (nVilles | nCP | nPays)
                            {
                                fields = new Fields();
                                if (nVilles)
                                {
                                    logInformation.Append(LoadPack.Translate("Modification de la ville de " + membre.ville + " vers " + villes + ".</br>"));
                                    fields.Add(new Field("ville", villes));
                                }
                                if (nCP)
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du code postal de " + membre.cp + " vers " + CP + ".</br>"));
                                    fields.Add(new Field("code_postal", CP));
                                }
                                if (nPays)
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du pays de " + membre.pays + " vers " + _libPays + ".</br>"));
                                    fields.Add(new Field("no_pays", pays));
                                }
                                InstructionUpdate update = new InstructionUpdate("adresses", fields, membre.no_adresses);
                                instructions.Add(update);
                            }

                            // The store change updates the familleclient row with the chosen
                            // store's Choix.
                            if (nMagasin)
                            {
                                fields = new Fields();
                                if (nMagasin)
                                {
                                    logInformation.Append(LoadPack.Translate("Modification du magasin de " + membre.magasin + " vers " + _libMagasin + ".</br>"));
                                    fields.Add(new Field("no_magasin", magasin));
                                }
                                InstructionUpdate update = new InstructionUpdate("familleclient", fields.ToArray(), membre.no_familleclient);
                                instructions.Add(update);
                            }

                            by.Info(logInformation.ToString());
                        }

                        // The new type's discount option is loaded once, after the loop. Its
                        // default percentage, or 0 when it has none, is then written to p_rem of
                        // each recorded card.
                        if (nTypeCarte)
                        {
                            torbeZo.TRemise tRemise = torbeZo.MetierTypeCarteClient.LoadFromTypeCarteClient(c, _no_typeCarte).GetOptionRemise();
                            if (tRemise != null)
                                _PourcentageDefaut = tRemise.PourcentageDefaut;
                            else
                                _PourcentageDefaut = 0;

                            foreach (CarteATraiter cata in cartes)
                            {
                                InstructionUpdate update = new InstructionUpdate("carte", new Field("p_rem", _PourcentageDefaut), cata.no_carte);
                                instructions.Add(update);
                            }
                        }

                        // Sends the queue in batches of ten at low priority. For example, 23
                        // instructions give batches of 10, 10 and 3, and progress reads 10, 20 and
                        // then 23.
                        Instructions maListe = new Instructions();

                        c.ProgressTraitment.Stats.ChangeToStep(0, instructions.Count);
                        c.ProgressTraitment.Stats.CurrentNbMade = 0;

                        foreach (Instruction inst in instructions)
                        {
                            // When a batch reaches ten it is sent and cleared, so the same list
                            // object is reused for the next batch.
                            maListe.Add((Instruction)inst);
                            if (maListe.Count >= 10)
                            {
                                c.SendToReplicateur(maListe, RepPriorities.Basse, JobTypes.User);
                                c.ProgressTraitment.Stats.CurrentNbMade += 10;
                                maListe.Clear();
                            }
                        }

                        // Sends the remainder, if any, and counts it in the progress.
                        if (maListe.Count > 0)
                        {
                            c.SendToReplicateur(maListe, RepPriorities.Basse, JobTypes.User);
                            c.ProgressTraitment.Stats.CurrentNbMade += maListe.Count;
                        }


                    }
                }
            }, (Traitment t) =>
            {
                // Completion step: informs the user, regenerates the list passed as the third
                // plug-in parameter when present, and closes the form.
                MessageBox.Show(this, LoadPack.Translate("Traitement terminé"), LoadPack.Translate("Information"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                if (ParamPlug != null)
                {
                    object[] parms = (object[])ParamPlug;
                    if (parms.Length > 2 && parms[2] != null)
                    {
                        ((Listes.ListeAvecBouton)parms[2]).GeneListe();
                    }
                }
                Close();
            });
        }

        /// <summary>
        /// One selected row read as strings. The ids are the keys of the updates, and the other
        /// values appear as the old values in the log.
        /// </summary>
        class Membre
        {
            public string no_membre = "";
            public string no_familleclient = "";
            public string no_adresses = "";
            public string no_carte = "";
            public string crit1 = "";
            public string crit2 = "";
            public string crit3 = "";
            public string ident = "";
            public string libelleCarte = "";
            public string ville = "";
            public string cp = "";
            public string pays = "";
            public string magasin = "";
            public string nom = "";
            public string prenom = "";
            public string nArt = "";
            public string nPoints = "";
            public string nPassage = "";
            public string nCptBonus = "";
            public string CarteIndex = "";
            public string totalVentes = "";
            public string montantCadeaux = "";
        }

        /// <summary>
        /// A card whose type is changed; only no_carte is read in the p_rem pass.
        /// </summary>
        class CarteATraiter
        {
            public string no_carte = "";
            public string no_typecarte = "";
        }

        /// <summary>
        /// Closes any marker still open when the form closes, in the same way as the start of
        /// ValideSaisie.
        /// </summary>
        private void ModificationMassif_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_VCtrlHotSpot != null)
                _VCtrlHotSpot.Close();
            if (_VCtrlHotSpotCrit1 != null)
                _VCtrlHotSpotCrit1.Close();
            if (_VCtrlHotSpotCrit2 != null)
                _VCtrlHotSpotCrit2.Close();
            if (_VCtrlHotSpotCrit3 != null)
                _VCtrlHotSpotCrit3.Close();
            if (_VCtrlHotSpotCP != null)
                _VCtrlHotSpotCP.Close();
            if (_VCtrlHotSpotVille != null)
                _VCtrlHotSpotVille.Close();
            if (_VCtrlHotSpotIdent != null)
                _VCtrlHotSpotIdent.Close();
            if (_VCtrlHotSpotOpeCarte != null)
                _VCtrlHotSpotOpeCarte.Close();
            _VCtrlHotSpot = null;
            _VCtrlHotSpotCrit1 = null;
            _VCtrlHotSpotCrit2 = null;
            _VCtrlHotSpotCrit3 = null;
            _VCtrlHotSpotCP = null;
            _VCtrlHotSpotVille = null;
            _VCtrlHotSpotIdent = null;
            _VCtrlHotSpotOpeCarte = null;
        }

        /// <summary>
        /// Enables the two radio buttons and the diffusion browse together, only while the
        /// diffusion checkbox is ticked.
        /// </summary>
        private void vCheckFD_CheckedChanged(object sender, EventArgs e) {
            this.radioButton1.Enabled = this.vCheckAD.Enabled = this.browseCliDiffusion1.Enabled = vCheckFD.Checked;
        }

        /// <summary>
        /// Loads the available diffusion lists inside an action, then gives them to the browse and
        /// regenerates it. vOk_Click later reads these same entries and their Actif flags.
        /// </summary>
        private void ModificationMassif_Load(object sender, EventArgs e)
        {
            List<torbeZo.MetierClient.Diffusion> listdiffusion = new List<torbeZo.MetierClient.Diffusion>();

            SGBDM.Action(this.FindForm(), (ContexteFrontEnd c) =>
            {
                listdiffusion = torbeZo.MetierClient.GetDiffusions(c , null);
            }, t =>
            {
                this.browseCliDiffusion1.Liste = listdiffusion;
                this.browseCliDiffusion1.GeneListeNonThread();
            });

        }

        /// <summary>
        /// Handler for the card level checkbox; it re-applies the same state as the shared handler.
        /// </summary>
        private void vCheckCarteIndex_CheckedChanged(object sender, EventArgs e)
        {
            _Check();
        }
    }
}
