/*
 * Models one sale ticket (a "débit") as a row `_LigVte` with child tables `detvte` (articles),
 * `modreg` (payments) and `tvavte` (tax lines), attached to a sale day held in
 * `_MetierJourneeVente`. The static loaders rebuild a ticket from the database by its number, tag,
 * meta tag or payment number. `ListCheckData` validates a ticket into a list of `Erreur` codes,
 * and `InfoVente` turns it into a pipe-delimited text used in log warnings. `Sauvegarde` writes it
 * inside a transaction while `FinDebit` is raised, so `ArretAutoTraitement`, `ArretAutoFid` and
 * `ArretAutoFinDebit` stop promotion and fidelity processing during the save. Fidelity work goes
 * through one `IFid` plug-in stored on the sale day, guarded by a lock on that day and the
 * `_IFEntrant` flag.
 */
using logger;
using Parametre;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using torbeZo;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using LoadResources;
using TemplateObjet;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier;


namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        /// <summary>
        /// True only when the `autoannulation` column is set and holds true; a null column counts
        /// as false, while a set value must be a bool or the cast throws.
        /// </summary>
        public bool IsAnnulationEnCours
        {
            get
            {
                return _LigVte["autoannulation"] != null && (bool)_LigVte["autoannulation"];
            }
        }

        #region Pour les logs

        /// <summary>
        /// Builds one header record, then one record per article and one per valid payment, each
        /// segment starting with "|" and each record ending with "&lt;br/&gt;". The fixed field
        /// order keeps columns aligned even when data is missing: empty fields are still written as
        /// bare pipes.
        /// </summary>
        public StringBuilder InfoVente()
        {
            StringBuilder st = new StringBuilder();
            // The record tag is "E" for the header, "D" for articles and "R" for payments, with an
            // extra leading "E" on external sales, so an external header reads "|EE" and a local
            // one "|E".
            st.AppendFormat("|{0}E", _MetierJourneeVente.VteExterieur ? "E" : "");
            st.AppendFormat("|{0:yyyy-MM-dd}", _MetierJourneeVente.GetEntVteDateVte());
            st.AppendFormat("|{0}", _MetierJourneeVente.GetCodeMagasin());
            st.AppendFormat("|{0}", _MetierJourneeVente.GetEntVteCaisse());
            // With no ticket number yet, an empty field is written so the label still lands in the
            // sixth column.
            if (GetLigVteNDebit() != null)
                st.AppendFormat("|{0}", Signature.FormatNF525DocumentNoInterne(GetLigVteNDebit().Value));
            else
                st.AppendFormat("|");
            // The label is wrapped in double quotes; quotes or pipes inside it are written
            // unchanged.
            st.AppendFormat("|\"{0}\"", GetLigVteLibelle());

            // The card block is always 15 fields wide: card code plus 14 member fields. A card
            // without a member writes the code and 14 empty fields, and no card writes 15 empty
            // fields. `GetCodes()[0]` requires the card to carry at least one code.
            if (IsCarte())
            {
                st.AppendFormat("|{0}", MetierCarteClient.GetCodes()[0].Code.Trim());
                if (IsMembre())
                {
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreIdent());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreNom());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembrePrenom());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreAdresse1());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreAdresse2());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreAdresse3());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreCodePostal());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreVille());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembrePays());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreProvince());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreTel1());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreTel2());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreMail1());
                    st.AppendFormat("|{0}", MetierCarteClient.GetMembreSexe().ToString());
                }
                else
                {
                    st.Append("||||||||||||||");
                }
            }
            else
            {
                st.Append("|||||||||||||||");
            }

            st.Append("|<br/>");

            // Every article row is written, whatever its status; amounts use the sale day's
            // `NumberFormatInfo` with the "n" format, so separators follow that configuration
            // rather than the thread culture.
            foreach (TClassTable detvte in (TClassTable)_LigVte.GetTables("detvte"))
            {
                DetVte DetVte = new DetVte(this, (TClassTable)detvte);

                st.AppendFormat("|{0}D", _MetierJourneeVente.VteExterieur ? "E" : "");
                st.AppendFormat("|{0}", DetVte.Code.Trim());
                st.AppendFormat("|{0}", DetVte.Code_RFS);
                st.AppendFormat("|{0}", DetVte.FormatDescriptif());
                st.AppendFormat("|{0}", DetVte.QT_Vte);
                st.AppendFormat(_MetierJourneeVente.GetNumberFormatInfo(), "|{0:n}", DetVte.PVUSaisie);
                st.AppendFormat(_MetierJourneeVente.GetNumberFormatInfo(), "|{0:n}", DetVte.PVTSaisie);
                st.AppendFormat("|{0}", DetVte.Statut.ToString());
                st.AppendFormat("|{0}", DetVte.Defectueux);

                st.Append("|<br/>");
            }

            foreach (TClassTable modreg in (TClassTable)_LigVte.GetTables("modreg"))
            {
                ModReg ModReg = new ModReg(this, (TClassTable)modreg);

                // Payment rows whose `TagValide` is false are left out of the log entirely.
                if (!ModReg.TagValide)
                    continue;

                st.AppendFormat("|{0}R", _MetierJourneeVente.VteExterieur ? "E" : "");
                st.AppendFormat("|{0}", ModReg.Type_Reg);
                st.AppendFormat(_MetierJourneeVente.GetNumberFormatInfo(), "|{0:n}", ModReg.Rg);
                // The deferred date is optional, and a foreign currency always takes two fields,
                // label then amount. With no currency amount both are empty ("||"), which keeps
                // the voucher code in the last column.
                if (ModReg.Date_Dif != null)
                    st.AppendFormat("|{0:yyyy-MM-dd}", ModReg.Date_Dif);
                else
                    st.Append("|");
                if (ModReg.ValeurDevise != null)
                {
                    if (ModReg.LibelleDevise != null)
                        st.AppendFormat("|{0}", ModReg.LibelleDevise);
                    else
                        st.Append("|");
                    st.AppendFormat(_MetierJourneeVente.GetNumberFormatInfo(), "|{0:n}", ModReg.ValeurDevise);
                }
                else
                    st.Append("||");
                if (ModReg.IsBonRetour)
                    st.AppendFormat("|{0}", ModReg.GetMetierRetourBon().GetBonCode());
                else
                    st.Append("|");

                st.Append("<br/>");
            }
            return st;
        }

        #endregion

        /// <summary>
        /// Reports the cancellation flag set through `SetAnnulation`, not the `autoannulation`
        /// column read by `IsAnnulationEnCours`.
        /// </summary>
        internal bool GetAnnulation()
        {
            return _Annulation;
        }
        /// <summary>
        /// Automatic promotion work is stopped for imported tickets, during a cancellation, once
        /// the row already has a `no_ligvte` (it was saved), and while `Sauvegarde` is running.
        /// </summary>
        internal bool ArretAutoTraitement()
        {
            // Debit d'importation
            // Annulation en cours
            // Debit déjà validé manuellement
            return _MetierJourneeVente.Importation || GetAnnulation() || _LigVte["no_ligvte"] != null || ArretAutoFinDebit();
        }

        /// <summary>
        /// The promotion engine is shared by the whole sale day; this only forwards the call when
        /// automatic processing is allowed for this ticket.
        /// </summary>
        internal void ValidePromo(bool modReg = false)
        {
            if (!ArretAutoTraitement())
                _MetierJourneeVente._Promo.ValidePromo(modReg);
        }

        /// <summary>
        /// Same stop rule as `ArretAutoTraitement` except that imported tickets still go through
        /// fidelity processing.
        /// </summary>
        internal bool ArretAutoFid()
        {
            // Annulation en cours
            // Debit déjà validé manuellement
            return GetAnnulation() || _LigVte["no_ligvte"] != null || ArretAutoFinDebit();
        }
        /// <summary>
        /// `FinDebit` is raised by `Sauvegarde` for the length of the save, so the fidelity and
        /// promotion code never touches articles while the ticket is being written.
        /// </summary>
        internal bool ArretAutoFinDebit()
        {
            // Pour ne jamais passer dans le code des FID car il n'y a pas de place sur l'article
            return FinDebit;
        }

        internal void SetAnnulation(bool activationAnnulation)
        {
            _Annulation = activationAnnulation;
        }

        #region Creation
        /// <summary>
        /// Runs the parameterless constructor first. A null sale day leaves parameters, account and
        /// voucher lists unset, and `EnComptes` and `ListeBons` are only built when the day has a
        /// known date, since both are keyed on it.
        /// </summary>
        internal MetierDebit(MetierJourneeVente MetierJourneeVente) : this()
        {
            _MetierJourneeVente = MetierJourneeVente;
            if (MetierJourneeVente != null)
            {
                _ParamsValues = MetierJourneeVente._ParamsValues;
                lock (this)
                {
                    if (MetierJourneeVente.DateVte.HasValue)
                    {
                        _EnComptes = new EnComptes(MetierJourneeVente.DateVte.Value);
                        _ListeBons = new ListeBons(MetierJourneeVente.DateVte.Value);
                    }
                    _ListeCPCarte = new List<MetierCPCarte>();
                }
            }
        }
        #endregion

        /// <summary>
        /// The attribute text documents the numeric meaning of the `Erreur` codes that
        /// `ListCheckData` can return.
        /// </summary>
        [ErreurAttribut(
            @"1 : Erreur sur les frais de caisse 
                         2 : Débit déséquilibré
                         3 : Débit vide
                         4 : La remise accordée est trop importante (Obsolète)
                         5 : Les soldes, les promotion ou les remises articles est trop importante (Obsolète) 
                         6 : La carte prépayée à recharger n'existe pas
                         7 : La carte prépayée à recharger n'est pas rechargeable 
                         8 : La carte prépayée à recharger n'a jamais été vendue 
                         9 : La carte prépayée à recharger n'est pas encore valide
                         10 : La carte prépayée à recharger n'est plus valide
                         11 : La carte prépayée est utilisée deux foix dans le même débit 
                         12 : La fin de journée est déjà faite
                         13 : Le nombre de points de fidélité dépensé dépasse celui acquit
                         14 : Le règlement EB ne plus être utilisé
                         15 : Il n'est pas possible d'acheter en point
                         16 : Un des articles achetés en point a un prix insuffisant
                         17 : Le nombre de points cumulé est insuffisant pour autoriser une vente en point
                         18 : La valeur quantitative et monétaire est trop importante
                         19 : Le nom du logiciel n'est pas renseigné
                         20 : La classification n'est pas saisie sur une vente d'un code-barres inconnu
                         21 : L'achat de carte de fidélité n'est pas valide
                         22 : Un seul achat de carte de fidélité est possible.")]

        #region CheckData
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            DescriptionError((int)Erreur.erreur_classique);
            // Checks run in a fixed order. An empty ticket, an unbalanced ticket and a change-only
            // ticket return at once; all other checks accumulate, so one code can appear several
            // times (for example one `erreur_max_valeur` per oversized line).
            List<int> Liste = new List<int>();

            /////Calcul et vérification
            List<DetVte> DetVtes = GetDetVtes();
            List<ModReg> ModRegs = GetModRegs();
            decimal TotalDebit = GetTotalDetail();
            decimal TotalDebitReg = GetTotalReg();
            ModReg MonaieRendu = RechercherReg(ComportementReglement.MonnaieRendu);
            int countLigneReg = 0;
            // A payment line counts as entered when it has a non-zero amount or is linked to a
            // customer order. Example: no articles and two zero-amount payments without an order
            // give 0 and the ticket is reported empty, unless a cancellation or `MetaFonction` is
            // active.
            foreach (ModReg HModReg in ModRegs)
            {
                if (HModReg.Rg != 0 || (object)HModReg._ModReg["no_si_entcdecli"] != null)
                    countLigneReg++;
            }
            //Pas de détails ou pas de réglements
            if (DetVtes.Count + countLigneReg == 0 && !_Annulation && !MetaFonction)//une modification sur un réglement
            {
                Liste.Add((int)Erreur.erreur_detvte_vide);
                return Liste;
            }

            //Reglements déséquilibré
            if (TotalDebit != TotalDebitReg)
            {
                Liste.Add((int)Erreur.erreur_vente_desequilibre);
                if (_MetierJourneeVente.Importation)
                    ContexteMetier.AddLogWarning(this.InfoVente().ToString());
                return Liste;
            }

            ///////////////Controle monnaie///////////////
            if (MonaieRendu != null)
            {
                if ((int)_LigVte["typevente"] != (int)TPVente.Retour)
                    _LigVte["typevente"] = TPVente.Vente;

                int Rendumonnaie = 0;
                if (DetVtes.Count != 0)//si il y a un détail
                    Rendumonnaie++;
                if (_LigVte["no_carte"] != null)//Il y avait un moyen de paiement non simple
                    Rendumonnaie++;
                if (ModRegs.Count != 2)
                    Rendumonnaie++;
                if (RechercherReg(ComportementReglement.PaiementTotalEspece) == null)
                    Rendumonnaie++;
                if (Rendumonnaie > 0)
                    Liste.Add((int)Erreur.erreur_rendumonnaie);

                // Change tickets stop here, so point, prepaid card, end-of-day and software name
                // checks do not run for them.
                return Liste;
            }
            else
            {
                // Any ticket without a change-return payment is reset to `Normal` unless it is a
                // return.
                if ((int)_LigVte["typevente"] != (int)TPVente.Retour)
                    _LigVte["typevente"] = TPVente.Normal;
            }


            ////////Vérification Point////////
            bool vteEnPoint = false;
            int nPoint = 0;

            //Articles
            foreach (DetVte HDetVte in DetVtes)
            {
                if (HDetVte.VenteEnPoint)
                {
                    vteEnPoint = true;
                    nPoint += HDetVte.PointCadeaux;
                }

                // The quantity is widened to long before multiplying so the product cannot
                // overflow int. Example: 3 × 20,000,000 = 60,000,000 exceeds the 50,000,000 limit
                // and adds `erreur_max_valeur`.
                if (Math.Abs((long)HDetVte.QT_Vte * HDetVte.PV) > 50000000)
                    Liste.Add((int)Erreur.erreur_max_valeur);

                // When the `ParamsRFSInconnue` option is on, a coded article needs a sub-family.
                // Cancellations, imports, `IsCritMod` lines and blank codes are exempt.
                if (ContexteMetier.UserParams.GetBool("ParamsRFSInconnue"))
                    if (!IsAnnulationEnCours && !_MetierJourneeVente.Importation && !HDetVte.IsCritMod)
                        if (HDetVte.Code != null && HDetVte.Code != "")
                        {
                            if (HDetVte.GetNoSousFamille() == null)
                                Liste.Add((int)Erreur.erreur_no_sousfamille_alpha);
                        }
            }
            //Carte de fidélité globale
            if (Math.Abs(nPoint) > 50000000)
                Liste.Add((int)Erreur.erreur_max_valeur);

            // Buying with points is refused on a cancellation. Otherwise it needs a card whose
            // type is a fidelity card and whose point options allow sales in points; any other
            // case adds `erreur_vente_point_no_autorise`.
            if (vteEnPoint && !IsAnnulationEnCours) // On refuse d'acheter en point sur une annulation
            {
                if (IsCarte())
                {
                    TypeCarte tic = (TypeCarte)MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte;
                    if (tic == TypeCarte.CarteFidelite)
                    {
                        TPoint tp = MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                        if (tp.VenteEnPoint)
                        {
                            // The minimum balance only applies when points are actually spent
                            // (`nPoint > 0`); returns paid in points skip it.
                            if (GetTotalPoint() < tp.PointMin && nPoint > 0)
                                Liste.Add((int)Erreur.erreur_vente_point_intuffisant);

                            int acCartePapier = 0;
                            int acCarteMagique = 0;
                            foreach (DetVte HDetVte in DetVtes)
                            {
                                // Each point-bought article must cost at least `CptMin` points in
                                // absolute value.
                                if (HDetVte.VenteEnPoint && Math.Abs(HDetVte.PointCadeaux) < tp.CptMin)
                                    Liste.Add((int)Erreur.erreur_vente_point_montant);

                                int no_pointTypePF = 0;
                                // A -1 result adds `erreur_achat_carte_invalide`. Type 1 adds
                                // positive quantities to the paper-card count and negated negative
                                // quantities to the other count, and requires `no_pointTypePF` in
                                // 0..3. Other types add nothing.
                                int type = HDetVte.IsAchatCarte(ref no_pointTypePF);
                                if (type != -1)
                                {
                                    switch (type)
                                    {
                                        case 1:
                                            if (HDetVte.QT_Vte > 0)
                                                acCartePapier += HDetVte.QT_Vte;
                                            if (HDetVte.QT_Vte < 0)
                                                acCarteMagique -= HDetVte.QT_Vte;


                                            if (no_pointTypePF < 0 || no_pointTypePF > 3)
                                                Liste.Add((int)Erreur.erreur_achat_carte_invalide);
                                            break;
                                    }

                                }
                                else
                                    Liste.Add((int)Erreur.erreur_achat_carte_invalide);

                            }

                            // At most one card of each kind per ticket. Example: a single line
                            // with quantity 2 sets `acCartePapier` to 2 and adds
                            // `erreur_multi_achat_carte`.
                            if (acCartePapier > 1 || acCarteMagique > 1)
                            {
                                Liste.Add((int)Erreur.erreur_multi_achat_carte);
                            }
                        }
                        else
                            Liste.Add((int)Erreur.erreur_vente_point_no_autorise);
                    }
                    else
                        Liste.Add((int)Erreur.erreur_vente_point_no_autorise);
                }
                else
                    Liste.Add((int)Erreur.erreur_vente_point_no_autorise);
            }


            //Monaie et prépayé
            HashSet<long> CPCarte = new HashSet<long>();
            // `CPCarte` holds the prepaid card numbers already seen in this ticket, across both
            // spending and recharge rows, so the second use of the same card adds
            // `erreur_cp_multiple`. Under `MetaFonction` prepaid rows are not checked.
            foreach (ModReg htModReg in ModRegs)
            {
                if (Math.Abs(htModReg.Rg) > 50000000)
                    Liste.Add((int)Erreur.erreur_max_valeur);
                // Carte prépayée
                if ((int)htModReg.TypeReglement == (int)ComportementReglement.Prepaye && !MetaFonction)
                {
                    MetierCPCarte MetierCPCarte = htModReg.MetierCPCarte;
                    if (CPCarte.Contains((long)MetierCPCarte.GetCPCarteNoCPCarte()))
                    {
                        Liste.Add((int)Erreur.erreur_cp_multiple);
                    }
                    else
                        CPCarte.Add((long)MetierCPCarte.GetCPCarteNoCPCarte());
                }

                else if ((int)htModReg.TypeReglement == (int)ComportementReglement.RechargePrepaye && !MetaFonction)
                {
                    // For an existing card only the first failing rule is reported, in this order:
                    // not rechargeable (ignored during a cancellation), never sold, start date
                    // after the sale date, expired when validity is not recalculated.
                    if (!htModReg.IsCreationCPCarte)
                    {
                        MetierCPCarte MetierCPCarte = htModReg.MetierCPCarte;
                        MetierCPParam MetierCPParam = MetierCPCarte.MetierCPParam;
                        if (CPCarte.Contains((long)MetierCPCarte.GetCPCarteNoCPCarte()))
                        {
                            Liste.Add((int)Erreur.erreur_cp_multiple);
                        }
                        else
                        {
                            CPCarte.Add((long)MetierCPCarte.GetCPCarteNoCPCarte());
                            if (!MetierCPParam.OptionCP.Rechargeable && !_Annulation)
                                Liste.Add((int)Erreur.erreur_cp_valide_rechargeable);
                            else if (!MetierCPCarte.GetCPCarteVendue())
                                Liste.Add((int)Erreur.erreur_cp_non_vendu);
                            else if (MetierCPCarte.GetCPCarteDateDepart() > _MetierJourneeVente.GetEntVteDateVte())
                                Liste.Add((int)Erreur.erreur_cp_non_mis_en_service);
                            else if (MetierCPCarte.GetCPCarteDateValidite() != null && MetierCPCarte.GetCPCarteDateValidite() < _MetierJourneeVente.GetEntVteDateVte() && !MetierCPParam.OptionCP.RecalculValidite)
                                Liste.Add((int)Erreur.erreur_cp_valide_rechargement);
                        }
                    }
                    else
                    {
                        // When the recharge creates the card, the only check is that a card object
                        // is present.
                        if (htModReg.MetierCPCarte == null)
                            Liste.Add((int)Erreur.erreur_cp_valide_no_exist);
                    }
                }

                // The "eb" payment type is rejected in any letter case, but only when automatic
                // processing runs, so imported, cancelled and already saved tickets keep it.
                if (!ArretAutoTraitement())
                {
                    if (htModReg.Type_Reg.ToLower() == "eb")
                    {
                        Liste.Add((int)Erreur.erreur_eb_plus_autorisee);
                    }
                }

            }

            //Fin journée
            if (_MetierJourneeVente.IsFinDeJournee)
            {
                Liste.Add((int)Erreur.erreur_vente_posterieur_fin);
            }
            else if (_MetierJourneeVente.GetEntVteNoEntVte() != null)
            {
                if ((bool)ContexteMetier.SQLReader(string.Format("SELECT COALESCE(findejournee, false) FROM entvte WHERE no_entvte = {0}", _MetierJourneeVente.GetEntVteNoEntVte())))
                {
                    Liste.Add((int)Erreur.erreur_vente_posterieur_fin);
                }
            }

            // Point pas assez
            int nPointAUtilise = GetTotalPointUse();
            if (nPointAUtilise > 0 && (GetTotalPoint() - nPointAUtilise) < 0)
            {
                Liste.Add((int)Erreur.erreur_point_use_plus_grand);
            }

            //can't be null
            if ((_LigVte["nomlogiciel"] == null) || ((string)_LigVte["nomlogiciel"] == ""))
            {
                Liste.Add((int)Erreur.erreur_nom_logiciel_missing);
            }

            return Liste;
        }

        #endregion

        /// <summary>
        /// Creates only the root `ligvte` row; article, payment and tax rows are reached through
        /// `_LigVte.GetTables`.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _LigVte = new TClassTable(Parent, new Ref_LigVte(), ContexteCMetier);
            return new TClassTable[] { _LigVte };
        }

        /// <summary>
        /// `Convert.ToInt64` throws on text that is not a number.
        /// </summary>
        public static MetierDebit LoadLigVte(ContexteMetier ContexteMetier, string No_Ligvte, bool VteExterieur = true, bool Importation = true)
        {
            return LoadLigVte(ContexteMetier, Convert.ToInt64(No_Ligvte), VteExterieur, Importation);
        }
        /// <summary>
        /// The sale day is loaded first from the same ticket number, then the ticket row is loaded
        /// from it. The defaults treat the ticket as external and imported, which stops automatic
        /// promotion processing.
        /// </summary>
        public static MetierDebit LoadLigVte(ContexteMetier ContexteMetier, long No_Ligvte, bool VteExterieur = true, bool Importation = true)
        {
            MetierDebit MetierDebit = new MetierDebit(MetierJourneeVente.LoadLigVte(ContexteMetier, No_Ligvte, VteExterieur, Importation));
            MetierDebit.Load(ContexteMetier, new ChampWhere("ligvte", string.Format("ligvte.no_ligvte = {0}", No_Ligvte)));
            return MetierDebit;
        }

        /// <summary>
        /// A "%" in the tag switches to a LIKE pattern; the value is escaped with
        /// `FormatString.SqlEscape` before being placed in the query. Each number found is then
        /// loaded on its own, so n matches mean n separate loads, in whatever order the query
        /// returns.
        /// </summary>
        public static List<MetierDebit> LoadTagMeta(ContexteMetier ContexteMetier, string TagMeta, bool VteExterieur = true, bool Importation = true)
        {
            List<MetierDebit> Liste = new List<MetierDebit>();
            string q;
            if (TagMeta.Contains("%")) q = string.Format("SELECT no_ligvte FROM ligvte WHERE tagmeta LIKE '{0}'", FormatString.SqlEscape(TagMeta));
            else q = string.Format("SELECT no_ligvte FROM ligvte WHERE tagmeta = '{0}'", FormatString.SqlEscape(TagMeta));

            foreach (long i in ContexteMetier.SqlList<long>(q))
            {
                Liste.Add(MetierDebit.LoadLigVte(ContexteMetier, i, VteExterieur, Importation));
            }
            return Liste;
        }
        /// <summary>
        /// Same lookup as `LoadTagMeta`, on the `tag` column.
        /// </summary>
        public static List<MetierDebit> LoadTag(ContexteMetier ContexteMetier, string Tag, bool VteExterieur = true, bool Importation = true)
        {
            List<MetierDebit> Liste = new List<MetierDebit>();
            string q;
            if (Tag.Contains("%")) q = string.Format("SELECT no_ligvte FROM ligvte WHERE tag LIKE '{0}'", FormatString.SqlEscape(Tag));
            else q = string.Format("SELECT no_ligvte FROM ligvte WHERE tag = '{0}'", FormatString.SqlEscape(Tag));

            foreach (long i in ContexteMetier.SqlList<long>(q))
            {
                Liste.Add(MetierDebit.LoadLigVte(ContexteMetier, i, VteExterieur, Importation));
            }
            return Liste;
        }

        /// <summary>
        /// Returns null when no payment row has that number; otherwise it loads the owning ticket
        /// the same way as `LoadLigVte`.
        /// </summary>
        public static MetierDebit LoadModReg(ContexteMetier ContexteMetier, long No_ModReg, bool VteExterieur = true, bool Importation = true)
        {
            long? no_ligvte = (long?)ContexteMetier.SQLReader(string.Format("SELECT no_ligvte FROM modreg WHERE no_modreg = {0}", No_ModReg));
            if (no_ligvte != null)
            {
                MetierDebit MetierDebit = new MetierDebit(MetierJourneeVente.LoadLigVte(ContexteMetier, (long)no_ligvte, VteExterieur, Importation));
                MetierDebit.Load(ContexteMetier, new ChampWhere("ligvte", string.Format("ligvte.no_ligvte = {0}", no_ligvte)));
                return MetierDebit;
            }
            else
                return null;
        }

        #region Sauvegarde
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // `FinDebit` stays raised for the whole call, exceptions included, so the fidelity and
            // promotion stop rules hold during the save.
            FinDebit = true;
            try
            {
                // Only a new ticket can be saved, and only when the sale day allows entry
                // (`EtatVente.Saisie` or above); otherwise the save fails before any transaction
                // opens.
                if (!IsCreation() || _MetierJourneeVente.IsAutoriseSaisie(ContexteMetier) < EtatVente.Saisie)
                    throw new FENBEZO_Exception((int)Erreur.erreur_saisie_vente_hore_journee);

                ContexteMetier.Transaction(true);
                try
                {
                    base.Sauvegarde(ContexteMetier, true);
                    ContexteMetier.Commit();
                }
                catch
                {
                    // A failed save is rolled back and its own error goes on to the caller.
                    ContexteMetier.RollBack();
                    throw;
                }
                //
                if (TypeVenteInternet != null && TypeVenteInternet != DalvaFen.TypeVenteInternet.NonInternet && IsMembre())
                {
                    MetierTask MetierTask = new MetierTask()
                    {
                        NoLigVte = GetLigVteNoLigVte(),
                        NoMagasin = _MetierJourneeVente.GetEntVteNoMagasin(),
                    };
                    if (GetLigVteTag() != "")
                        MetierTask.Libelle = "Vente internet : " + GetLigVteTag();
                    else
                        MetierTask.Libelle = "Vente internet";

                    MetierTask.DateModif = DateTime.Now;
                    switch (TypeVenteInternet)
                    {
                        case DalvaFen.TypeVenteInternet.Expedition:
                            MetierTask.Typeent = MetierTask.TypeTask.TraiterFacture;
                            break;
                        case DalvaFen.TypeVenteInternet.ACollecter:
                            MetierTask.Typeent = MetierTask.TypeTask.TraiterPreparation;
                            break;
                    }
                    MetierTask.Sauvegarde(ContexteMetier, false);
                }
            }
            finally
            {
                FinDebit = false;
            }
        }
        #endregion

        public void SetNomLogiciel(string nomLogiciel = "")
        {
            // A null or empty name falls back to `LoadPack.Nomlogiciel`. The stored value is
            // trimmed and lower-cased, so " Caisse " becomes "caisse", and a blank-only name ends
            // up empty and fails the `ListCheckData` check.
            if (nomLogiciel == "" || nomLogiciel == null) nomLogiciel = LoadPack.Nomlogiciel;
            _LigVte["nomlogiciel"] = nomLogiciel.Trim().ToLower();
        }

        public string GetNomLogiciel()
        {
            return (string)_LigVte["nomlogiciel"] ?? "";
        }

        public object GetVariableLocal(string nom)
        {
            // The name is used as given here, while `SetVariableLocal` lower-cases it, so reading
            // back a written value needs the lowercase name.
            return _LigVte[nom];
        }
        public void SetVariableLocal(string nom, object obj)
        {
            _LigVte[nom.ToLower()] = obj;
        }
        public long? GetLigVteCompteCarte()
        {
            return (long?)_LigVte["no_carte_compte"];
        }

        /// <summary>
        /// Gives the next edit group number: one above the highest `GroupeEdit` among the articles,
        /// or 0 when there are none. Example: groups 0 and 2 give 3.
        /// </summary>
        public void AddGroupeEdit()
        {
            int count = 0;
            byte max = 0;

            foreach (DetVte HDetVte in GetDetVtes())
            {
                count++;
                if (max < HDetVte.GroupeEdit)
                    max = HDetVte.GroupeEdit;
            }

            if (count == 0)
            {
                _GroupeEdit = 0;
                return;
            }
            _GroupeEdit = ++max;
        }

        public void ResetRemiseAuto()
        {
            // Clears both automatic discount amounts on every article so they can be recomputed
            // from scratch.
            foreach (DetVte HDetVte in GetDetVtes())
            {
                HDetVte.RemiseAutoArticle = 0;
                HDetVte.RemiseAutoRu = 0;
            }
        }

        #region LigVte
        public MagicNumber MagicNumber
        {
            get { return _LigVte.MagicNumber; }
        }
        internal bool IsPrimaryKey
        {
            get { return _LigVte.IsPrimaryKey; }
        }
       
        public MetierJourneeVente MetierJourneeVente
        {
            get { return _MetierJourneeVente; }
            set { _MetierJourneeVente = value; }
        }

        /// <summary>
        /// A card alone makes the ticket count as entered; otherwise any article or payment row
        /// does.
        /// </summary>
        public bool IsSaisie()
        {
            if (IsCarte())
                return true;

            return _LigVte.GetTable("detvte").Count != 0 || _LigVte.GetTable("modreg").Count != 0;
        }
        /// <summary>
        /// A correction ticket is one that points to the ticket it cancels through
        /// `autoannule_no_ligvte`.
        /// </summary>
        public bool IsCorrection()
        {
            return (object)_LigVte["autoannule_no_ligvte"] != null;
        }
        /// <summary>
        /// Fills the card type's end message; a blank template gives an empty string. The
        /// translated placeholder tags are swapped for format slots 0 to 5 and filled from the card
        /// counters, so a template with other braces would be read as format items too.
        /// </summary>
        public string GetTextTicketFidelite(NumberFormatInfo NumberFormatInfo)
        {
            string msg = MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().MessageFin;
            if (msg.Trim().Length > 0)
            {
                string Palier = "";

                // For fidelity cards, the points still needed come from the first entry above the
                // current balance in each of the amount list, percentage list and selectors. The
                // smallest of the three wins, and "Palier Max" is shown when none is above.
                // Example: balance 40, first amount step 50 and first percentage step 60 give 10.
                if (MetierCarteClient.MetierTypeCarteClient.GetOptionCarte().ActionCarte == TypeCarte.CarteFidelite)
                {
                    TPoint tp = MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                    int count = MetierCarteClient.GetMetaCartePointFlottantRestant(MetierJourneeVente.GetEntVteDateVte());
                    int diff = int.MaxValue;//diff entre les points actuelles et le palier le plus proche
                    foreach (List<decimal> met in tp.ListMontant)
                    {
                        // Column 1 of each step entry holds its point threshold.
                        if (met[1] > count)
                        {
                            diff = (int)met[1] - count;
                            break;
                        }
                    }

                    int difff = int.MaxValue;
                    foreach (List<decimal> met in tp.ListPourcentage)
                    {
                        if (met[1] > count)
                        {
                            difff = (int)met[1] - count;
                            break;
                        }
                    }

                    int diffff = int.MaxValue;
                    foreach (MetierTypeCarteClient.Selecteur met in MetierCarteClient.MetierTypeCarteClient.GetSelecteurs())
                    {
                        if (met.Donnee > count)
                        {
                            diffff = (int)met.Donnee - count;
                            break;
                        }
                    }

                    if (diff > difff)
                        diff = difff;
                    if (diff > diffff)
                        diff = diffff;

                    if (diff == int.MaxValue)
                        Palier = LoadPack.Translate("Palier Max");
                    else
                        Palier = diff.ToString();
                }

                msg = msg.Replace(LoadPack.Translate("<NombresPassages>"), "{0}");
                msg = msg.Replace(LoadPack.Translate("<NombresArticles>"), "{1}");
                msg = msg.Replace(LoadPack.Translate("<MontantVentes>"), "{2:c}");
                msg = msg.Replace(LoadPack.Translate("<PourcentageRemise>"), "{3:p}");
                msg = msg.Replace(LoadPack.Translate("<NombresPoints>"), "{4}");
                msg = msg.Replace(LoadPack.Translate("<RestPointsPalier>"), "{5}");

                // The discount rate is stored as a percentage and divided by 100 because the "p"
                // format multiplies by 100: 15 becomes 0.15 and prints as a 15 percent value.
                msg = string.Format(NumberFormatInfo, msg, MetierCarteClient.GetMetaCarteNPassage(), MetierCarteClient.GetMetaCarteNArticle(), MetierCarteClient.GetMetaCarteVente(), MetierCarteClient.GetCarteClientPRemise() / 100, MetierCarteClient.GetMetaCartePointFlottantRestant(MetierJourneeVente.GetEntVteDateVte()), Palier);

                return msg;
            }
            return "";
        }

        public string GetName()
        {
            // Shop name, sale date in short date format and the formatted ticket number.
            return string.Format("Ticket {0} du {1:d}, {2}", MetierJourneeVente.GetNomMagasin(), MetierJourneeVente.GetEntVteDateVte(), DalvaFen.ProcedureFormatage.PFormatNF525DocumentNoInterne(null, null, GetLigVteNoLigVte()));
        }

        public string StringTotal(ContexteMetier ctx, decimal TotalDebit)
        {
            // A saved ticket that gave change shows that change as a positive amount labelled
            // "Précédent rendu"; otherwise the given total is shown. The decimal count comes from
            // `ParamTailleDecimal`, so 2 builds the format "n2".
            decimal rdu = GetRenduMonnaies();
            if ((NoLigVte != null) && (rdu != 0))
            {
                return string.Format(@"Précédent rendu {0:n" + ctx.UserParams.GetInt32("ParamTailleDecimal").ToString() + "} {1}", -rdu, _MetierJourneeVente.GetSymboleMonnaire()).Trim();
            }
            else
                return string.Format(@"{0:n" + ctx.UserParams.GetInt32("ParamTailleDecimal").ToString() + "} {1}", TotalDebit, _MetierJourneeVente.GetSymboleMonnaire());
        }

        private decimal _CalCulDetaxe()
        {
            decimal detaxe;
            detaxe = 0;

            // Article discounts are recalculated first so each article's tax amount reflects them
            // before summing.
            Calcule_Remise_Article();

            foreach (DetVte iDetVte in GetDetVtes())
            {
                detaxe += iDetVte.TVA;
            }

            // With `DetaxeSup` set, the tax refund is rounded up to a whole unit.
            if (_ParamsValues.LocalComportement.OptionVente.DetaxeSup) { detaxe = _DeviceSup(detaxe); }

            return detaxe;
        }

        private decimal _DeviceSup(decimal ValeurDevise)
        {
            // Rounds up toward positive infinity: 12.30 gives 12 then 13, 12.00 stays 12, and
            // -12.30 gives -12.
            decimal value = Math.Truncate(ValeurDevise);
            if (value < ValeurDevise)
                value++;
            return value;
        }
        #endregion

        #region TVAVte
        public List<TVAVte> GetTVAVtes()
        {
            List<TVAVte> Liste = new List<TVAVte>();

            // Only rows flagged for display are returned, sorted by tax rate ascending.
            foreach (TClassTable tvavte in ((TClassTable)_LigVte.GetTables("tvavte")).A_Afficher)
            {
                TVAVte TVAVte = new TVAVte(this, tvavte);
                Liste.Add(TVAVte);
            }

            Liste.Sort(delegate (TVAVte x, TVAVte y) { return x.Taxe.CompareTo(y.Taxe); });
            return Liste;
        }

        #endregion

        #region Fidelite

        public int MinPoint
        {
            get
            {
                // Before any fidelity plug-in is chosen, no point threshold can be reached.
                if (MetierJourneeVente._IFid == null)
                    return int.MaxValue;

                return MetierJourneeVente._IFid.MinPoint;
            }
        }

        public void AddFidelite()
        {
            // The stop check runs before taking the lock, so cancelled, already saved or saving
            // tickets never create a plug-in here.
            if (ArretAutoFid())
                return;

            // The lock on the shared sale day serializes fidelity work across tickets of that day.
            // Because a lock is re-entrant on the same thread, the `_IFEntrant` flag is what stops
            // the plug-in from recursing into these methods.
            lock (MetierJourneeVente)
            {
                if (_IFEntrant)
                    return;
                _IFEntrant = true;
                try
                {
                    // The plug-in is created once and kept on the sale day for later calls.
                    if (MetierJourneeVente._IFid == null)
                        MetierJourneeVente._IFid = ChoixIFid();

                    MetierJourneeVente._IFid.AddFidelite(this);
                }
                finally
                {
                    _IFEntrant = false;
                }
            }
        }

        public void SetCadeaux(ContexteMetier ContexteMetier)
        {
            lock (MetierJourneeVente)
            {
                if (_IFEntrant)
                    return;
                _IFEntrant = true;
                try
                {
                    // Unlike `AddFidelite`, the plug-in is always chosen again, since the card may
                    // have changed. Gifts are set even when automatic fidelity is stopped, and the
                    // early return still clears `_IFEntrant` through the finally block.
                    MetierJourneeVente._IFid = ChoixIFid();
                    MetierJourneeVente._IFid.SetCadeaux(ContexteMetier, this);
                    if (ArretAutoFid())
                        return;

                    MetierJourneeVente._IFid.AddFidelite(this);
                }
                finally
                {
                    _IFEntrant = false;
                }
            }
        }

        public Instructions FinFidelite()
        {
            lock (MetierJourneeVente)
            {
                // A re-entrant call gets empty instructions instead of running the plug-in again.
                if (_IFEntrant)
                    return new Instructions();
                _IFEntrant = true;
                try
                {
                    if (MetierJourneeVente._IFid == null)
                        MetierJourneeVente._IFid = ChoixIFid();

                    return MetierJourneeVente._IFid.FinFidelite(this);
                }
                finally
                {
                    _IFEntrant = false;
                }

            }
        }

        /// <summary>
        /// The plug-in comes from the card's original type option. A missing card, a null anywhere
        /// in the null-conditional chain, an unknown value or any exception all fall back to
        /// `StandardIFid`.
        /// </summary>
        private IFid ChoixIFid()
        {
            try
            {
                if (IsCarte())
                {
                    switch (MetierCarteClient?.MetierTypeCarteClientOriginal?.GetOptionCarte()?.PluginFID)
                    {
                        case PluginFID.FidCarteProgressive:
                            return new FidCarteProgressive();
                        case PluginFID.FidCarteMultiCarte:
                            return new FidCarteMultiCarte();
                        default:
                            return new StandardIFid();
                    }
                }
            }
            catch { }
            return new StandardIFid();
        }
        #endregion

        #region protoype pas encore utilisé
        internal void AnnuleBonnusCarte()
        {
            // Resets the counters, then disables the fidelity discount payment found with both
            // fidelity flags combined: its gift data is cleared, its amount zeroed and `TagValide`
            // cleared, so `InfoVente` no longer lists it.
            CompteurAZero();
            ModReg Remise = RechercherRemise(
                ComportementReglement.CarteFideliteValeur |
                ComportementReglement.CarteFideliteQuantitatif);
            if (Remise != null)
            {
                Remise.InfoCadeaux = null;
                Remise.Rg = 0;
                Remise.TagValide = false;
            }
        }

        #endregion
    }


}
