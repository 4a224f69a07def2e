/*
 * Handles the till's sale in progress: adding items or other entries from a search, changing the
 * seller's pending sale, and closing the sale. Add(string, Control, p100) builds a QueVeuxTuTA
 * query and runs it. Its completion handler either falls back to _CodeBarresInexistant or passes
 * the first result to the private Add(RetourRecherche). That method switches on the result's
 * TypeInformation and calls the matching article, voucher, client, payment, seller or keyboard
 * routine. _DebitEnAttenteVendeur loads pending sales by name and opens one, lists several or
 * looks up a client. FinDeDebit checks the sale, then hands printing and the NF330 database steps
 * to an authorisation check. All of these share _MetierDebit, _FenetreVente and the touch-keyboard
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Parametre;
using LectureCodeBarres;
using evroBex;
using DesignProgress;
using LienSGBDM;
using DalvaFen;
using piu_GestionStock;
using torbeZo;
using Listes;
using logger;
using LoadResources;
using VReport;
using Clients;
using AvSaisie.Lieur;
using VegaControl;
using RepMetier;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;
using GestionVte.Tactile;
using GestionVte;
using TemplateObjet;
using RepGestionSQL;
using ObnoTor;
using piu_ChangePrices;
using System.Web;
using IOLicence;

namespace Ventes
{
    /// <summary>
    /// Lieur en lien avec la VU
    /// </summary>
    public partial class OVentesNF525 : IOVentesNF525
    {
        /// <summary>
        /// nouvelleCarte
        /// </summary>
        /// <param name="MetierCarteClient">MetierCarteClient</param>
        private void _NouvelleCarte(MetierCarteClient MetierCarteClient)
        {
            // With no current sale there is nothing to attach the card to, so the window is left
            // untouched.
            if (_MetierDebit == null)
                return;
            // Locks on the instance while the action is started, so two calls of this method do
            // not start it at the same time.
            lock (this)
            {
                // The first delegate adds the card within the action's context. The second
                // refreshes the sale display, returns the window to the Vente phase and redraws
                // the total.
                SGBDM.Action(_FenetreVente.GetForm() as Form, delegate (ContexteFrontEnd c)
                {
                    _MetierDebit.AddCarte(c, MetierCarteClient);
                }, delegate (Traitment t)
                {
                    AfficheDebit();
                    _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
                    _AddAfficheurTotal();
                }, null);
            }

        }

        /// <summary>
        /// A non-zero p100 is carried into the query and then into the private Add, where it turns
        /// an article result into a restocking line.
        /// </summary>
        public void Add(String Recherche, Control control, decimal p100 = 0)
        {
            //  EB => EH 
            if (Recherche.ToLower() == "eb")
                Recherche = "eh";
            // The query carries the store number of the sale day, the selected line's metric
            // system and size, and the plugin parameters.
            QueVeuxTuTA c = new QueVeuxTuTA();
            c.No_Magasin = _MetierJourneeVente.GetEntVteNoMagasin().ToString();
            //  Ajout de la condition sinon erreur dans les prod quand on vient de la factures avoir
            if (_FenetreVente.ListDetvte.SelectValide())
            {
                // These are copied only when a line is selected; otherwise the query keeps its own
                // defaults for metric system and size.
                MetierDebit.DetVte l = _FenetreVente.ListDetvte.ChampDeReference as MetierDebit.DetVte;
                c.SystemeMetrique = l.SystemeMetrique;
                c.Taille = l.TailleEnVente;
            }
            c.ParamsPlug.AddRange(_MetierJourneeVente.ReturnParamPlug());
            // Processes the pending window messages, including queued keystrokes, before the
            // search starts.
            System.Windows.Forms.SendKeys.Flush();
            c.P100 = p100;
            c.Rechercher(control, new Traitment.TraitmentCompleteEventHandler(
                delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    // The outcome maps to three cases. A CancelException aborts silently. Any
                    // other error, or no error with zero results, is an error. Everything else is
                    // OK. Example: Error null and Informations.Count 0 gives an error, which goes
                    // to _CodeBarresInexistant.
                    switch (Error is CancelException ? Traitment.TraitmentResult.TraitmentAbort : Error != null || c.Informations.Count == 0 ? Traitment.TraitmentResult.TraitmentError : Traitment.TraitmentResult.TraitmentOk)
                    {
                        case Traitment.TraitmentResult.TraitmentError:
                            _CodeBarresInexistant(c);
                            break;
                        case Traitment.TraitmentResult.TraitmentAbort:
                            break;
                        case Traitment.TraitmentResult.TraitmentOk:
                            // Only the first result is used, even when the search returned
                            // several.
                            Add(c.Informations[0], p100);
                            break;
                    }
                }), Recherche);
        }

        /// <summary>
        /// Fallback when the search found nothing. It either refuses the entry or adds an article
        /// coded with the raw search text.
        /// </summary>
        private void _CodeBarresInexistant(QueVeuxTu queVeuxTu)
        {
            // With the option to refuse unknown articles, a hotspot error is shown on the search
            // control and nothing is added.
            if (ParamVente.OptionVente.RefuserLesArticleInexistant)
            {
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994986);
                return;
            }
            // The article has no criterion and no size label, and its code is the text as typed;
            // the action is the one the query resolved.
            QueVeuxTu.RetourArticle rA = new QueVeuxTu.RetourArticle();
            rA.TypeInformation = QueVeuxTu.TypeInformation.tiArticle;
            rA.Action = queVeuxTu.Action;
            rA.No_CritMod = null;
            rA.No_LibTaille = null;
            rA.Code = queVeuxTu.ChampRecherche;
            // p100 is left at 0 here, so the article keeps the query's action rather than being
            // forced to restocking.
            Add(rA);
        }

        private void Add(QueVeuxTu.RetourRecherche Params, decimal p100 = 0)
        {
            // Each case casts Params with as to the subtype that matches TypeInformation and calls
            // one routine.
            switch (Params.TypeInformation)
            {
                case QueVeuxTu.TypeInformation.tiBon:
                    // Opening a voucher's line list needs a current sale; without one the result
                    // is ignored.
                    if (_MetierDebit == null)
                        return;
                    QueVeuxTu.RetourVente k = Params as QueVeuxTu.RetourVente;
                    Ventes.GestionVente.ListArticle i = new Ventes.GestionVente.ListArticle(_MetierDebit, k.No_LigVte);
                    // The sale display is refreshed when the list window reactivates its parent.
                    i.ApresParentReactive += new System.EventHandler(
                        delegate
                        {
                            AfficheDebit();
                        });
                    i.ShowOwned(this._FenetreVente.GetForm() as Form);
                    break;
                case QueVeuxTu.TypeInformation.tiArticle:
                    QueVeuxTu.RetourArticle q = Params as QueVeuxTu.RetourArticle;
                    // Any non-zero p100 forces taReassortArticle; otherwise the search's action is
                    // used. The quantity is 1 in both cases.
                    if (p100 != 0)
                        AddArticle(q.No_CritMod, q.No_LibTaille, q.Code, QueVeuxTu.TAction.taReassortArticle, 1, null, q.Stock, q.Quarantaine);
                    else
                        AddArticle(q.No_CritMod, q.No_LibTaille, q.Code, q.Action, 1, null, q.Stock, q.Quarantaine);
                    break;
                case QueVeuxTu.TypeInformation.tiDorrilix:
                    // The result object itself goes to the AddSousFamille overload; the
                    // tiSousFamille case below passes only a number.
                    QueVeuxTu.RetourDorrilix m = Params as QueVeuxTu.RetourDorrilix;
                    AddSousFamille(m);
                    break;
                case QueVeuxTu.TypeInformation.tiBonCmd:
                    QueVeuxTu.RetourBon o = Params as QueVeuxTu.RetourBon;
                    AddBon(Convert.ToInt64(o.No_Bon));
                    break;
                case QueVeuxTu.TypeInformation.tiCarteInterne:
                    QueVeuxTu.RetourCarteInterne u = Params as QueVeuxTu.RetourCarteInterne;
                    AddCarteInterne(u);
                    break;
                case QueVeuxTu.TypeInformation.tiClient:
                    QueVeuxTu.RetourClient f = Params as QueVeuxTu.RetourClient;
                    // Without a member number the card number is used instead, through
                    // ChangeCarte.
                    if (!f.No_Membre.HasValue)
                        ChangeCarte(Convert.ToInt64(f.No_Carte));
                    else
                        ChangeClient(Convert.ToInt64(f.No_Membre));
                    break;
                case QueVeuxTu.TypeInformation.tiReglement:
                    QueVeuxTu.RetourReglement s = Params as QueVeuxTu.RetourReglement;
                    AddReglement(Convert.ToInt64(s.No_Reglement));
                    break;
                case QueVeuxTu.TypeInformation.tiSousFamille:
                    QueVeuxTu.RetourSousFamille h = Params as QueVeuxTu.RetourSousFamille;
                    AddSousFamille(h.No_Sous_Famille);
                    break;
                case QueVeuxTu.TypeInformation.tiVendeur:
                    QueVeuxTu.RetourVendeur p = Params as QueVeuxTu.RetourVendeur;
                    ChangeVendeur(Convert.ToInt64(p.No_Vendeur));
                    break;
                case QueVeuxTu.TypeInformation.tiAction:
                    QueVeuxTu.RetourAction d = Params as QueVeuxTu.RetourAction;
                    switch (d.Action)
                    {
                        case QueVeuxTu.TAction.taQuantite:
                        case QueVeuxTu.TAction.taMontant:
                        case QueVeuxTu.TAction.taPourcentage:
                        case QueVeuxTu.TAction.taChiffre:
                        case QueVeuxTu.TAction.taPoids:
                            // These five actions all go to ChangeSolde with the typed factor and
                            // the action, which tells ChangeSolde how to read the factor.
                            QueVeuxTu.RetourMultiplicateur r = Params as QueVeuxTu.RetourMultiplicateur;
                            ChangeSolde(r.Facteur, d.Action);
                            break;
                        case QueVeuxTu.TAction.taFacteur:
                            // taFacteur applies the factor through ChangeFactorisation instead of
                            // changing the line balance.
                            QueVeuxTu.RetourMultiplicateur g = Params as QueVeuxTu.RetourMultiplicateur;
                            ChangeFactorisation(g.Facteur);
                            break;
                        case QueVeuxTu.TAction.taRegAuto:
                        case QueVeuxTu.TAction.taRegAutoEtLigne:
                            QueVeuxTu.RetourRegAuto y = Params as QueVeuxTu.RetourRegAuto;
                            // A zero amount or percentage is passed as null. Example: Montant 0
                            // and Pourcentage 10 give AddReglement(code, null, 10).
                            AddReglement(y.CodeReglement, y.Montant == 0 ? (decimal?)null : y.Montant, y.Pourcentage == 0 ? (decimal?)null : y.Pourcentage);
                            break;
                        case QueVeuxTu.TAction.taCommande:
                            QueVeuxTu.RetourCommandeCaisse j = Params as QueVeuxTu.RetourCommandeCaisse;
                            // Till commands: "v" loads the right-hand keyboard, "h" the bottom
                            // one, and "vh" both. "c" loads nothing here and switches to a pending
                            // sale in the completion.
                            SGBDM.Action(_FenetreVente.GetForm() as Form, c =>
                            {
                                // The keyboard label is placed in the SQL with each apostrophe
                                // doubled.
                                if (j.Commande == "v" || j.Commande == "h")
                                    c.SQLReader($"SELECT donnees FROM clavierstactile WHERE libelle = '{j.Nom.Replace("'", "''")}'",
                                        data =>
                                        {
                                            // The XML kept in the donnees column is deserialized.
                                            // Its keys and size replace the right-hand or bottom
                                            // keyboard, depending on the command.
                                            var toucheTactileXml = SerializableXml<ToucheTactilesXML>.LoadFromXML(data.DataReader.GetString(0));
                                            if (j.Commande == "v")
                                            {
                                                _TactileDeDroite = toucheTactileXml.GetToucheTactiles();
                                                _TailleTactileDeDroite = toucheTactileXml.Taille;
                                            }
                                            else
                                            {
                                                _TactileDeBas = toucheTactileXml.GetToucheTactiles();
                                                _TailleTactileDeBas = toucheTactileXml.Taille;
                                            }
                                        });
                                else if (j.Commande == "vh")
                                {
                                    // For "vh" the name holds both labels separated by a comma.
                                    // Examples: "A,B" loads both; ",B" loads only the bottom; "A"
                                    // loads only the right-hand one, since the array has length 1.
                                    string[] nomTactileVH = j.Nom.Split(',');
                                    if (nomTactileVH[0] != "")
                                        c.SQLReader($"SELECT donnees FROM clavierstactile WHERE libelle = '{nomTactileVH[0].Replace("'", "''")}'",
                                            data =>
                                            {
                                                var toucheTactileXml = SerializableXml<ToucheTactilesXML>.LoadFromXML(data.DataReader.GetString(0));
                                                _TactileDeDroite = toucheTactileXml.GetToucheTactiles();
                                                _TailleTactileDeDroite = toucheTactileXml.Taille;
                                            });
                                    if (nomTactileVH.Length > 1 && nomTactileVH[1] != "")
                                        c.SQLReader($"SELECT donnees FROM clavierstactile WHERE libelle = '{nomTactileVH[1].Replace("'", "''")}'",
                                            data =>
                                            {
                                                var toucheTactileXml = SerializableXml<ToucheTactilesXML>.LoadFromXML(data.DataReader.GetString(0));
                                                _TactileDeBas = toucheTactileXml.GetToucheTactiles();
                                                _TailleTactileDeBas = toucheTactileXml.Taille;
                                            });

                                }
                            },
                            t =>
                            {
                                // Once the data is loaded the keyboards are redrawn: 1 for right,
                                // 2 for bottom, 0 for both.
                                if (j.Commande == "v" || j.Commande == "h")
                                    Tactile(j.Commande == "v" ? 1 : 2);
                                else if (j.Commande == "vh")
                                    Tactile(0);
                                else if (j.Commande == "c")
                                {
                                    // During the Vente phase, switching to a pending sale first
                                    // needs the Retour/Avoir rights; in other phases it runs
                                    // directly.
                                    if (_PhaseDeVente == PhaseDeVente.Vente)
                                    {
                                        AvControl.VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), CSTRights.Retour, CSTRights.Avoir, _FenetreVente.GetForm(),
                                            _MetierJourneeVente.GetUMsgLogEntVte(), new Action(() => _DebitEnAttenteVendeur(j.Nom)));
                                    }
                                    else
                                        _DebitEnAttenteVendeur(j.Nom);
                                }


                            });
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Searches pending sales for nom and then opens one, lists several, or tries nom as a
        /// client.
        /// </summary>
        private void _DebitEnAttenteVendeur(String nom)
        {
            if (_MetierDebit != null)
            {
                // cpt counts the rows read. no_vendeur and metierdebit keep the values from the
                // last row that set them.
                int cpt = 0;
                long? no_vendeur = null;
                MetierDebit metierdebit = null;
                SGBDM.Action(_FenetreVente.GetForm() as Form, c =>
                {
                    // When the option disables switching, no query runs, cpt stays 0 and the
                    // completion takes the not-found path.
                    if (ParamVente.OptionVente.DesactiverLeChangementDeDebitEnAttente)
                        return;
                    // The query depends on the window's credit-note mode as well as on the name.
                    var sql = _MetierDebit.GetSQLChementDebit(_FenetreVente.ModeAvoir, nom, 0);
                    c.SQLReader(sql, data =>
                    {
                        while (data.DataReader.Read())
                        {
                            cpt++;
                            // On a shared till, the seller is taken only from rows with no till
                            // number or with this till's number. On exactly one match of another
                            // till, no_vendeur stays null and the seller is left as it is.
                            if (ParamVente.ModeGestionCaisses == ParamVente.CEModeGestionCaisses.CaissePartagée)
                            {
                                ContexteObject nocai = sql.GetContexteObject("No_Caisse");
                                if (!nocai.IsValide() || nocai.GetValeur() == ParamVente.NoCaisse.ToString())
                                    no_vendeur = sql.GetInt("No_Vendeur");
                            }
                            else
                                no_vendeur = sql.GetInt("No_Vendeur");
                            // A MetierDebit is built for every row; only the last one survives,
                            // and it is used only when exactly one row was read.
                            long No_EntVte = sql.GetInt("No_EntVte");
                            metierdebit = new MetierDebit(c, No_EntVte);
                        }
                    }
                    );
                },
                t =>
                {
                    //  [1] Un seul debit trouvé
                    if (cpt == 1)
                    {
                        // Even a single match is refused when the option forbids switching sales.
                        if (ParamVente.OptionVente.EmpecherChangementDeDebitEnAttente)
                        {
                            VBoxForm.UErreur("Opération non autorisée !");
                            return;
                        }
                        // The store number is taken from the found sale before it is shown.
                        ParamVente.NoMagasinDepuisCaisse(metierdebit.NoMagasin);
                        if (no_vendeur.HasValue)
                            _FenetreVente.EntrerCommeVendeur(no_vendeur.Value);
                        // The seller is changed only when a matching row gave one; otherwise the
                        // current seller stays.
                        _FenetreVente.AfficheNouveauMetier(metierdebit, false);
                        return;
                    }
                    if (cpt > 1)  //  Plusieurs débit en attente
                    {
                        // Several matches are left for the user to choose through
                        // RecherchemetierDebit.
                        RecherchemetierDebit(nom);
                        return;
                    }
                    //  [2] ON peut sortir d'un débit en cours, mais on ne peut pas y entrer
                    if (ParamVente.OptionVente.EmpecherChangementDeDebitEnAttente)
                    {
                        // Nothing was found and switching is forbidden, so the unknown-client
                        // error is shown on the search control.
                        ObnoTor.VCtrlHotSpot.ShowTooltip(_FenetreVente.ControlRecherche, FENBEZO_Error.UnknowClient);
                        return;
                    }
                    //  [3]  Débit non trouvé

                    //  [3.1]  Si le débit en cours n'est pas vide, on a peut être rechercher un client
                    if (_MetierDebit != null && _MetierDebit.GetDetVtes().Count > 0)
                    {
                        // Tried only when the current sale already has lines. Column 8 of the
                        // first client row gives the seller and column 0 the client.
                        SGBDM.Action(_FenetreVente.GetForm() as Form, c =>
                        {
                            c.SQLReader(_MetierDebit.GetSQLClients(nom), data =>
                            {
                                if (data.DataReader.Read())
                                {
                                    no_vendeur = data.DataReader.GetInt64(8);
                                    _FenetreVente.EntrerCommeVendeur(no_vendeur.Value);
                                    ChangeClient(data.DataReader.GetInt64(0));
                                    // A cpt of -1 marks that a client was found, so the completion
                                    // below skips the sale search.
                                    cpt = -1;
                                }
                            });
                        }, delegate (Traitment tr)
                        {
                            // No client row was read, so the pending-sale search is offered
                            // instead.
                            if (cpt >= 0)
                                RecherchemetierDebit(nom);
                        });
                    }
                    else
                        RecherchemetierDebit(nom);
                });

            }
        }

        /// <summary>
        /// Ends the current sale: it validates it, enforces the card rules, then prints and records
        /// it behind a rights check.
        /// </summary>
        private void FinDeDebit()
        {
            if (_MetierDebit == null)
                return;
            // The software name and the search text are cleared before the checks run.
            _MetierDebit.SetNomLogiciel("");
            _FenetreVente.ControlRecherche.Text = "";
            System.Windows.Forms.SendKeys.Flush();
            // Each failed check is shown through UErreur. A false result stops the closing with
            // the sale unchanged.
            if (!_MetierDebit.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)),
                delegate (object o, CMetier.CheckDataEventArgs e)
                {
                    UErreur(e.Msg);
                }
                ))
                return;
            //  Vérification carte obligatoire pour avoir/retour article au SAV
            bool _AvoirSAV = false;
            // A service line with tracking (Suivi) makes a customer card mandatory, as does the
            // option forcing a client.
            foreach (MetierDebit.DetVte c in _MetierDebit.GetDetVtes())
            {
                if (c.IsService() && c.GetMetierTicketService().InfoService.Suivi)
                {
                    _AvoirSAV = true;
                    break;
                }
            }
            //  Vérification de la carte client si pas encore réalisé
            MetierDebit.ModReg m = _MetierDebit.RechercherReg(ComportementReglement.Avoir);
            // Either condition blocks the closing unless a card is attached or a payment of Avoir
            // behaviour exists. Example: forced client, no card and no Avoir payment shows the
            // error.
            if ((ParamVente.OptionVente.ForceLaSaisieDUnClient | _AvoirSAV) && !_MetierDebit.IsCarte() && m == null)
            {
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, new FENBEZO_Error(150995057));
                return;
            }            
            /// <summary>
            /// Cas d'une facture Facturation = 1 et Facturable = 0. Ceci est une situation utilisée pour les mandats. 
            /// on autorise le validation de Facture sans que la gestion du client ne soit complète. 
            /// </summary>
            if (_FenetreVente.Ticket == 2 && _MetierDebit.IsMembre() && _MetierDebit.MetierCarteClient.IsFacture() == false)
            {
                // Ticket mode 2 with a member whose card is not set for invoicing stops the
                // closing.
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, new FENBEZO_Error(150995083));
                return;
            }
            // The delegates use these locals, so they act on this sale even if _MetierDebit is
            // replaced after the window is reset.
            MetierDebit metierdebit = _MetierDebit;
            MetierDebit metierdebitold = _MetierDebit;
            List<QDroit> droits = _MetierDebit.GetDroit();
            bool isclone = _MetierDebit.IsClone;
            // url stays empty; it is only passed on to ProposeImpressionTicket.
            string url = "";
            // The sale's own rights list is checked, and two callbacks are passed to the check.
            AvControl.VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), droits, _FenetreVente.GetForm() as Form, _MetierJourneeVente.GetUMsgLogEntVte(), delegate ()
            {
                _GetRegistre();
                var c = ParamVente.IUrl.GetUrl();
                _FenetreVente.RenvoyerDepart();
                // The challenge is updated with the member number, or with the card number when
                // there is no member.
                if (metierdebit.IsCarte())
                    c.UpdateChallengeByCard(_FenetreVente.GetForm() as Form, ((metierdebit.MetierCarteClient.No_Membre == null) ? metierdebit.MetierCarteClient.No_Carte : metierdebit.MetierCarteClient.No_Membre).Value, UrlChallenger_Moment.MomentVente);
                MetierDebitImpression metierDebitImpression = new MetierDebitImpression(metierdebit);
                // With the receipt's delivery to choose (e-mail or print settings), the sale is only
                // written here; the choice is proposed below (ProposeImpressionTicket).
                bool choixTicket = Parametre.CurrentUser.Params.GetBool("ParamVenteAutoSelectEmail") || Parametre.CurrentUser.Params.GetBool("ParamVenteAutoSelectImpression");
                // The first argument is true in ticket mode 2. Direct printing is requested only
                // when neither auto-select user setting is on.
                DialogResult dialogResult = metierDebitImpression.ImprimerVente(_FenetreVente.Ticket == 2, !choixTicket);
                switch (dialogResult)
                {
                    // Abort ends the callback here: no sale URL, no reset of the till mode, no
                    // phase change.
                    case DialogResult.Abort:
                        return;
                    case DialogResult.OK:
                        // A successful print stores the ticket number and date on the sale.
                        metierdebitold.NumeroDernierRecuImprime = metierDebitImpression.No_Ticket;
                        metierdebitold.DateDernierRecuImprime = metierDebitImpression.DateEnCours;
                        break;
                }
                if (choixTicket)
                    ProposeImpressionTicket(metierdebit, metierdebitold, isclone, url);
                // A non-empty sale URL is opened with Process.Start; a failure is shown to the
                // user and the closing goes on.
                string s = c.GetUrlForSale(metierdebit);
                if (!string.IsNullOrEmpty(s))
                {
                    try
                    {
                        Process.Start(s);
                    }
                    catch (Exception ex)
                    {
                        FENBEZO_Error.ProgramFailureMessage(ex);
                    }
                }
                if (ParamVente.OptionVente.AppelControllerExtension)
                    remoteRegulator = new RemoteRegulator();
                // A shared till in automatic mode goes back to till selection after each sale.
                if (_ModeCaisse == CaisseAuto.Actif && ParamVente.ModeGestionCaisses == ParamVente.CEModeGestionCaisses.CaissePartagée)
                    _ModeCaisse = CaisseAuto.SelectionCaisse;
                _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
            }, delegate ()
            {
                // Starts two database actions, with pass 0 and pass 1, each with its own
                // completion.
                for (int i = 0; i < 2; i++)
                {
                    int pass = i;
                    SGBDM.Action(_FenetreVente.GetForm() as Form, c =>
                    {
                        // The lambda captures pass, a copy of the loop variable taken on each pass.
                        // The switch therefore sees the value i had when the action was started.
                        switch (pass)
                        {
                            case 0://définir le NF525 to_update
                                // Pass 0 marks the sale EN_COURS, only for the NF330 and NF330 RF
                                // journals.
                                if (metierdebit.GetCodeJournal() == "NF330" || metierdebit.GetCodeJournal() == "NF330 RF")
                                {
                                    metierdebit.UpdateStatus(c, PieceStatus.EN_COURS);
                                }
                                break;
                            case 1://écrire la pièce to_update
                                // Pass 1 writes the NF piece only for a sale of nature Vente in
                                // those journals.
                                if (  metierdebit.Nature == TypeDebit.Vente &&   (metierdebit.GetCodeJournal() == "NF330" || metierdebit.GetCodeJournal() == "NF330 RF"))
                                {
                                    metierdebit.WriteNfPiece(c);
                                }
                                break;
                            default:
                                ParamVente._2173_BSC0005(c, delegate ()
                                {
                                    metierdebit.Valider(c);
                                });
                                break;
                        }


                    }, t =>
                    {
                        // gérer le doc assame
                        if (metierdebit.GetCodeJournal() == "NF330" || metierdebit.GetCodeJournal() == "NF330 RF"  || metierdebit.GetCodeJournal() == "ASSAME")
                        {
                            // The completion runs once for each of the two actions. For NF330,
                            // NF330 RF or ASSAME sales, the signature service's status picks the
                            // next step.
                            if(metierdebit.Nature == TypeDebit.Vente)// permet d'ecrire l'archive avant le passage en valide !!
                            {
                                ServiceWebSignature s = new ServiceWebSignature(metierdebit);
                                switch (s.status)
                                {
                                    case 0: ;
                                        {
                                            // Status 0 resets the window to the Vente phase;
                                            // statuses 1 and 2 reload the register; any other
                                            // status does nothing.
                                            _FenetreVente.RenvoyerDepart();
                                            _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
                                        }; break;
                                    case 1:
                                        {
                                            _GetRegistre();
                                            break;
                                        }
                                    case 2:
                                        {
                                            _GetRegistre();
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                // Credit notes and other non-sale natures in these journals skip
                                // the signature and reset the window.
                                _FenetreVente.RenvoyerDepart();
                                _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
                            }
                     
                        }
                        else
                        {
                            // Sales in any other journal only reset the window to the Vente phase.
                            _FenetreVente.RenvoyerDepart();
                            _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
                        }
                    });
                }
            });
        }
    }
}
