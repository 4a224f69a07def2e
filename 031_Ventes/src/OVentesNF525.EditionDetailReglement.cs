/*
 * Handles cell editing in the sale window's two grids: the sale detail grid (ListDetvte) and the
 * payment grid (ListReglement). For each grid, the CanEditLine and EvColonneEdit handlers decide
 * through e.Valide whether a line or cell may be edited, SelectEdit prepares or redirects the
 * editor, and ValideEdit writes the validated editor value into the row's business object (DetVte
 * or ModReg). A detail edit goes through AfficheDetail, which redraws the row, sets _ModifDetail
 * and recomputes totals via _ReCalculTotalDetvte and CalculTotalDetail before handling Tab
 * navigation. ListDetvte_LostFocus later uses _ModifDetail to regenerate the list. A payment edit
 * updates the amount and change, refreshes TotalReg through _ReCalculTotalReg, and may start a TPE
 * terminal transaction or send an Alt+A keystroke to leave payment entry.
 */
using System;
using System.Windows.Forms;

using API = TemplateObjet.API;

using RepMetier;
using RepMetier.Entetes;
using RepMetier.Stock;
using RepMetier.Client;
using RepMetier.MsgLog;
using DalvaFen;
using Metier.Vente;

using norroZo.API;
using evroBex;
using evroBex.API;


using Piu.piu_GestionStock.API;
using piu_GestionStock.Fiche;
using piu_GestionStock.Entete;

using Port;

using Listes;

using ObjetEnTete;
using FicheStock;

using TemplateObjet;
using LienSGBDM;
using System.Drawing.Drawing2D;

using DesignProgress;
using WebServices;

using IOLicence;
using solsaVex;
using torbeZo;
using Clients.Fiche;
using TypeReglementBase = DalvaFen.ComportementReglement;


namespace Ventes
{
    public partial class OVentesNF525 : AvSaisie.Lieur.IOVentesNF525
    {
        /// <summary>
        /// Only acts once the grid and all its child editors have lost focus, after at least one
        /// detail edit, and with the promotion option on. It cancels any pending edit, regenerates
        /// the list synchronously and clears _ModifDetail, so a later focus loss without new edits
        /// does nothing.
        /// </summary>
        private void ListDetvte_LostFocus(object sender, EventArgs e)
        {
            if (_ModifDetail && piu_ChangePrices.ParamVente.OptionVente.Promotion && !_FenetreVente.ListDetvte.ContainsFocus)
            {
                _FenetreVente.ListDetvte.AnnuleSaisie();
                lock (_FenetreVente.ListDetvte)
                {
                    _FenetreVente.ListDetvte.GeneListeNonThread();
                    _ModifDetail = false;
                }
            }
        }

        /// <summary>
        /// Decides per column whether the cell may be edited. Without a valid selection the cell is
        /// refused; if the row has no DetVte, e.Valide is left as the caller set it.
        /// </summary>
        private void ListDetvte_EvColonneEdit(object sender, EventArgsEdit e)
        {
            BDetailVente Liste = _FenetreVente.ListDetvte;
            if (Liste.SelectValide())
            {
                MetierDebit.DetVte BDetVte = Liste.GetChampDeReference(e.Ligne) as MetierDebit.DetVte;
                if (BDetVte != null)
                {
                    BColumnHeader ColTest = Liste.Columns[e.Colonne];

                    // The Defectueux column stays editable even on lines with an automatic article
                    // discount; every other column is locked when RemiseAutoArticle is non-zero.
                    if (ColTest == _FenetreVente.ListDetvte.Defectueux)
                    {
                        e.Valide = true;
                    }
                    else
                    {
                        if (BDetVte.RemiseAutoArticle != decimal.Zero)
                        {
                            e.Valide = false;
                        }
                        else
                        {
                            e.Valide = true;
                        }
                    }
                    // Runs after the checks above and can override them, so PVU and RFS are
                    // refused on any line that carries a RetourDorrilix, whatever the discount.
                    if ((ColTest == _FenetreVente.ListDetvte.PVU || ColTest == _FenetreVente.ListDetvte.RFS) && BDetVte.RetourDorrilix != null)
                    {
                        e.Valide = false;
                    }
                }

            }
            else
            {
                e.Valide = false;
            }

        }

        /// <summary>
        /// Without a current debit there is nothing to total. Otherwise the detail totals are
        /// rebuilt first, then TotalReg is reread and the payment grid is regenerated with
        /// ActiveFocus off, so the refresh does not pull focus away from the detail grid.
        /// </summary>
        private void _ReCalculTotalDetvte()
        {
            if (_MetierDebit == null)
            {
                return;
            }
            CalculTotalDetail();
            TotalReg = _MetierDebit.GetTotalReg();
            _FenetreVente.ListReglement.ActiveFocus = false;
            _FenetreVente.ListReglement.GeneListeNonThread();
            InformationHtml();
        }

        /// <summary>
        /// Resets and resums every line in the grid on each call, so an empty list gives zero
        /// totals and a zero discount ratio. TotalDetVte accumulates PVT, while the PVT column
        /// footer shows the sum of PVTSaisie; the other footers show sums of PVHS, PVTTTC_Reel and
        /// PVSD at their columns' indexes.
        /// </summary>
        public void CalculTotalDetail()
        {
            TotalDetVte = decimal.Zero;
            TotalQte = 0;

            decimal PVTCalc = decimal.Zero;
            decimal PVHT = decimal.Zero;
            decimal PVTCalcTTC = decimal.Zero;
            decimal PVSD = decimal.Zero;

            foreach (MetierDebit.DetVte BDetVTe in _FenetreVente.ListDetvte.Liste)
            {
                TotalDetVte = TotalDetVte + BDetVTe.PVT;
                TotalQte = TotalQte + BDetVTe.QT_Vte;
                PVTCalc = PVTCalc + BDetVTe.PVTSaisie;
                PVHT = PVHT + BDetVTe.PVHS;
                PVTCalcTTC = PVTCalcTTC + BDetVTe.PVTTTC_Reel;
                PVSD = PVSD + BDetVTe.PVSD;
            }

            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.PVT.Index].Decimal = PVTCalc;

            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.PVTHS.Index].Decimal = PVHT;

            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.PVTT.Index].Decimal = PVTCalcTTC;

            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.PVTSM.Index].Decimal = PVSD;

            // The quantity footer stores a pair made of the numeric total and its string form, not
            // a decimal.
            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.Qte.Index].donnee = new object[] { TotalQte, TotalQte.ToString() };
            _FenetreVente.TotalDebit = StringTotal();

            // The RemSolde footer holds the overall discount ratio, 1 − PVTSaisie total / PVHS
            // total. For example, 150 entered against 200 gives 1 − 0.75 = 0.25. The zero test
            // avoids the DivideByZeroException that decimal division throws.
            if (PVHT != decimal.Zero)
            {
                _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.RemSolde.Index].donnee = decimal.One - PVTCalc / PVHT;
            }
            else
            {
                _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.ListDetvte.RemSolde.Index].donnee = decimal.Zero;

            }
        }

        /// <summary>
        /// Refuses editing of lines flagged IsDonneeCarteInterne. In every other case, including an
        /// invalid selection, e.Valide is left unchanged.
        /// </summary>
        private void ListDetvte_CanEditLine(object sender, EventArgsEdit e)
        {
            BDetailVente Liste = _FenetreVente.ListDetvte;
            if (Liste.SelectValide())
            {
                MetierDebit.DetVte BDetTest = Liste.GetChampDeReference(e.Ligne) as MetierDebit.DetVte;
                if (BDetTest.IsDonneeCarteInterne == true)
                {
                    e.Valide = false;
                }
            }
        }

        /// <summary>
        /// Selectionne le controle adéquat par rapport à la gestion métrique
        /// </summary>
        /// <param name="sender">OEvBRefTableRecord</param>
        ///  <param name="e">EventArgeEdit</param>
        private void ListDetvte_SelectEdit(object sender, EventArgsEdit e)
        {
            // Runs before the editor opens. It gives the quantity editor the line's metric system
            // and size, so quantity entry matches how the article is sold.
            BDetailVente Liste = _FenetreVente.ListDetvte;
            BColumnHeader ColTest = Liste.Columns[e.Colonne];

            if (Liste.SelectValide())
            {
                MetierDebit.DetVte BDetVte = Liste.GetChampDeReference(e.Ligne) as MetierDebit.DetVte;
                _EditBoxQte.SystemeMetrique = BDetVte.SystemeMetrique;
                _EditBoxQte.Taille = BDetVte.TailleEnVente;

                // With promotions on and an automatic article discount, the RemSolde editor is
                // preloaded with the article's discount percentage instead of the displayed cell
                // value.
                if (ColTest == _FenetreVente.ListDetvte.RemSolde && piu_ChangePrices.ParamVente.OptionVente.Promotion &&
                    BDetVte.RemiseAutoArticle != decimal.Zero)
                {
                    e.ControlSaisie.Donnee = BDetVte.PourcentageDeRemiseArticle;
                }
            }
        }

        /// <summary>
        /// vérifie que la saisie est correcte
        /// </summary>
        /// <param name="sender">OEvBRefTableRecord</param>
        ///  <param name="e">EventArgeEdit</param>
        private void ListDetvte_ValideEdit(object sender, EventArgsEdit e)
        {
            // Each column writes into the DetVte in its own way. Qte, PVU, Remfixe and PVT return
            // after their own AfficheDetail call when they accept a change. The other columns, and
            // unchanged or rejected values, reach the shared AfficheDetail call at the end.
            BDetailVente liste = _FenetreVente.ListDetvte;
            BColumnHeader ColTest = _FenetreVente.ListDetvte.Columns[e.Colonne];

            if (_FenetreVente.ListDetvte.SelectValide())
            {
                MetierDebit.DetVte BDetVte = liste.GetChampDeReference(e.Ligne) as MetierDebit.DetVte;
                _EditBoxQte.SystemeMetrique = BDetVte.SystemeMetrique;
                _EditBoxQte.Taille = BDetVte.TailleEnVente;

                // The seller editor returns an object array whose element 3 is read as the seller
                // number. SetVendeur runs inside SGBDM.Action with a front-end context, and the
                // handler returns without redrawing the row or recomputing totals.
                if (ColTest == _FenetreVente.ListDetvte.Vendeur)
                {
                    long no_vendeur = Convert.ToInt64(((object[])liste.ControlSaisies[ColTest.TypeSaisie].Donnee)[3]);

                    SGBDM.Action
                    (
                    this._FenetreVente.GetForm(),
                    delegate (ContexteFrontEnd c)
                    {
                        BDetVte.SetVendeur(c, no_vendeur);
                    }
                        );
                    return;
                }
                if (ColTest == _FenetreVente.ListDetvte.Qte ||
                    ColTest == _FenetreVente.ListDetvte.RemSolde ||
                    ColTest == _FenetreVente.ListDetvte.PVU ||
                    ColTest == _FenetreVente.ListDetvte.Remfixe ||
                    ColTest == _FenetreVente.ListDetvte.PVT ||
                    ColTest == _FenetreVente.ListDetvte.Statut ||
                    ColTest == _FenetreVente.ListDetvte.Defectueux ||
                    ColTest == _FenetreVente.ListDetvte.RFS)
                {
                    if (liste.ControlSaisies[ColTest.TypeSaisie].OnValidating())
                    {
                        object Donnee = liste.ControlSaisies[ColTest.TypeSaisie].Donnee;

                        // Entering the Abandon keyword, either as the whole value or as element 1
                        // of an array of two or more items, is compared after ToUpper. It resets
                        // the editor to its default, deletes the current detail line and refuses
                        // the edit.
                        if ((Donnee.ToString().ToUpper() == Abandon) || (Donnee is object[] && ((object[])Donnee).Length>1&& ((object[])Donnee)[1].ToString().ToUpper() == Abandon))
                        {
                            (liste.ControlSaisies[ColTest.TypeSaisie] as iDefaut).Defaut();
                            SuppressionDetVte();
                            e.Valide = false;
                            return;
                        }
                        else if (API.FormatString.IsNumeric(Donnee.ToString()) || ColTest == _FenetreVente.ListDetvte.Statut || ColTest == _FenetreVente.ListDetvte.Defectueux || ColTest == _FenetreVente.ListDetvte.Qte || ColTest == _FenetreVente.ListDetvte.RFS)
                        {
                            decimal Solde = BDetVte.P100Solde;

                            if (ColTest == _FenetreVente.ListDetvte.Qte)
                            {

                                // Element 0 of the quantity editor's array is converted to int, so
                                // a fractional value is rounded by Convert.ToInt32.
                                int qte = Convert.ToInt32(((object[])Donnee)[0]);
                                BDetVte.QT_Vte = qte;
                                AfficheDetail(_FenetreVente.ListDetvte,e.Ligne, _FenetreVente.ListDetvte.Qte, e);
                                return;
                            }
                            else if (ColTest == _FenetreVente.ListDetvte.RemSolde)
                            {
                                // The discount rate is set through SetSolde. AppelDefectueux then
                                // runs before the shared redraw at the end.
                                Solde = Convert.ToDecimal(Donnee);
                                BDetVte.SetSolde(Solde);
                                AppelDefectueux(BDetVte, _FenetreVente.GetForm());
                            }
                            else if (ColTest == _FenetreVente.ListDetvte.PVU)
                            {
                                // The absolute value is taken, so a negative entry becomes
                                // positive. A new unit price is accepted only when none was set
                                // yet or the line is an RFS sale. Otherwise the editor is reset to
                                // the current PVUSaisie: with 10 already set, typing 12 shows 10
                                // again.
                                decimal qte = Math.Abs(Convert.ToDecimal(Donnee));
                                if (qte != BDetVte.PVUSaisie)
                                {

                                    if (BDetVte.PVUSaisie == decimal.Zero || BDetVte.IsVteRFS)
                                    {
                                        BDetVte.PVUSaisie = Math.Abs(qte);
                                        AfficheDetail(_FenetreVente.ListDetvte, e.Ligne, _FenetreVente.ListDetvte.PVU, e);
                                        return;

                                    }
                                    liste.ControlSaisies[ColTest.TypeSaisie].Donnee = BDetVte.PVUSaisie;
                                    _FenetreVente.ListDetvte.Invalidate();
                                }
                            }
                            else if (ColTest == _FenetreVente.ListDetvte.Remfixe)
                            {
                                // A fixed discount is stored as an absolute value. An unchanged
                                // value skips the early return and reaches the shared redraw.
                                decimal remise = Math.Abs(Convert.ToDecimal(Donnee));
                                if (remise != BDetVte.PVRemise)
                                {
                                    BDetVte.PVRemise = Math.Abs(Convert.ToDecimal(Donnee));
                                    AfficheDetail(_FenetreVente.ListDetvte, e.Ligne, _FenetreVente.ListDetvte.Remfixe, e);
                                    return;
                                }
                            }

                            else if (ColTest == _FenetreVente.ListDetvte.PVT)
                            {
                                // The entered total keeps its sign and is capped by |PVUSaisie ×
                                // QT_Vte| unless no unit price exists or the line is RFS. With a
                                // unit price of 10 and 3 units, 25 is accepted, while 35 resets
                                // the editor to 30.
                                decimal pvt = Convert.ToDecimal(Donnee);
                                if (BDetVte.PVUSaisie == decimal.Zero || BDetVte.IsVteRFS || Math.Abs(pvt) <= Math.Abs(BDetVte.PVUSaisie * BDetVte.QT_Vte))
                                {
                                    BDetVte.PVTSaisie = pvt;
                                    AfficheDetail(_FenetreVente.ListDetvte,e.Ligne, _FenetreVente.ListDetvte.PVT, e);
                                    return;
                                }

                                liste.ControlSaisies[ColTest.TypeSaisie].Donnee = BDetVte.PVUSaisie * BDetVte.QT_Vte;
                                _FenetreVente.ListDetvte.Invalidate();
                            }

                            else if (ColTest == _FenetreVente.ListDetvte.Statut)
                            {
                                BDetVte.Statut = (StatutVte)(((object[])Donnee)[0]);
                                AppelDefectueux(BDetVte, _FenetreVente.GetForm());
                            }
                            else if (ColTest == _FenetreVente.ListDetvte.Defectueux)
                            {
                                // Defectueux is true only when the chosen value is OuiDefectueux;
                                // any other choice clears it.
                                BDetVte.Defectueux = (CarteDefaut)(((object[])Donnee)[0]) == CarteDefaut.OuiDefectueux;
                                AppelDefectueux(BDetVte, _FenetreVente.GetForm());
                            }
                            else if (ColTest == _FenetreVente.ListDetvte.RFS)
                            {
                                // Element 1 holds the classification number as a string. A null or
                                // empty value skips the database action. Otherwise
                                // SetClassification runs in SGBDM.Action, and its completion
                                // delegate regenerates the list so the new classification is
                                // displayed.
                                string no_classification = (string)(((object[])Donnee)[1]);

                                if (no_classification != null &&  no_classification != "")
                                {
                                    SGBDM.Action
                                    (
                                    this._FenetreVente.GetForm(),
                                    delegate (ContexteFrontEnd c)
                                    {
                                        BDetVte.SetClassification(c, Convert.ToInt64(no_classification));
                                    },
                                    delegate (Traitment t)
                                    {
                                        liste.GeneListeNonThread();
                                    }
                                    );
                            }
                            }
                            AfficheDetail(liste, e.Ligne, ColTest, e);
                        }
                    }
                    else
                    {
                        e.Valide = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the edited row's display from its DetVte and copies the recomputed cell back
        /// into the editor, so the editor shows the normalised value. It then sets _ModifDetail,
        /// which LostFocus consumes, and recomputes totals before deciding where focus goes next.
        /// </summary>
        private void AfficheDetail(BDetailVente liste, int Ligne, BColumnHeader colonne, EventArgsEdit e)
        {
            // Counts calls since the last Tab out of PVT, Defectueux or RFS, where it is reset to
            // zero.
            cptTest++;
            liste.OnAppelLigneParLigne(liste.Liste, liste.GetChampDeReference(Ligne) as MetierDebit.DetVte, liste.Items[Ligne]);
            liste.ControlSaisies[colonne.TypeSaisie].Donnee = liste.Items[Ligne].data[colonne.Index].donnee;
            _ModifDetail = true;

            _ReCalculTotalDetvte();

            evroBex.MetierDebit.DetVte BDetail = liste.GetChampDeReference(Ligne) as MetierDebit.DetVte;
            // After a PVT edit on a line with a non-empty Code, IsCritMod false and the user
            // parameter ParamsRFSInconnue on, the next cell is set relative to one before RFS's
            // PosIndex. The early return skips the Tab handling below.
            if(BDetail.IsCritMod==false && BDetail.Code != null && BDetail.Code !="" && Parametre.CurrentUser.Params.GetBool("ParamsRFSInconnue") && colonne == _FenetreVente.ListDetvte.PVT)
            {
                e.Positionrelative = _FenetreVente.ListDetvte.RFS.PosIndex- 1;
                return;
            }

            // Tab out of the last row's PVT, Defectueux or RFS cell leaves the grid. Auto and
            // active focus are turned off before regeneration so the list does not take focus
            // back, and the search control gets focus.
            if (Ligne == liste.Items.Count - 1 && liste.TabPress)
            {
                if (colonne == _FenetreVente.ListDetvte.PVT || colonne == _FenetreVente.ListDetvte.Defectueux || colonne == _FenetreVente.ListDetvte.RFS)
                {
                    _FocusGeneDetail = true;

                    liste.AutoFocus = false;
                    liste.ActiveFocus = false;
                    liste.GeneListeNonThread();
                    _FenetreVente.ControlRecherche.Focus();
                }
            }

            // On Tab out of those columns, on any row, the counter is reset and the line and the
            // running total are passed to _AddAfficheur and _AddAfficheurTotal.
            if (liste.TabPress)
            {
                if (colonne == _FenetreVente.ListDetvte.PVT || colonne == _FenetreVente.ListDetvte.Defectueux || colonne == _FenetreVente.ListDetvte.RFS)
                {
                    cptTest = 0;
                    _AddAfficheur(liste.GetChampDeReference(Ligne) as MetierDebit.DetVte);
                    _AddAfficheurTotal();
                }
            }
        }

        /// <summary>
        /// TotalReg falls back to zero when there is no debit. With Affiche false only TotalReg is
        /// updated and the TotalDebit text is left as it was.
        /// </summary>
        private void _ReCalculTotalReg(bool Affiche = true)
        {
            if (_MetierDebit == null)
            {
                TotalReg = decimal.Zero;
            }
            else
            {
                TotalReg = _MetierDebit.GetTotalReg();
            }
            if (Affiche)
            {
                _FenetreVente.TotalDebit = StringTotal();
            }
        }

        /// <summary>
        /// vérifie que la saisie est correcte
        /// </summary>
        /// <param name="sender">OEvBRefTableRecord</param>
        ///  <param name="e">EventArgeEdit</param>
        private void ListReglement_ValideEdit(object sender, EventArgsEdit e)
        {
            // Only the Montant and DonneeReg columns are handled. BModReg is taken from the row
            // without a SelectValide check.
            BReglementVente liste = _FenetreVente.ListReglement;
            BColumnHeader ColTest = liste.Columns[e.Colonne];

            MetierDebit.ModReg BModReg = liste.GetChampDeReference(e.Ligne) as MetierDebit.ModReg;

            if (ColTest == _FenetreVente.ListReglement.Montant)
            {
                if (liste.ControlSaisies[_FenetreVente.ListReglement.Montant.TypeSaisie].OnValidating())
                {
                    // The amount editor returns an array whose element 0 is the typed value.
                    // Abandon is checked only when this value is not numeric.
                    object Donnee = ((object[])liste.ControlSaisies[_FenetreVente.ListReglement.Montant.TypeSaisie].Donnee)[0];
                    if (API.FormatString.IsNumeric(Donnee.ToString()))
                    {

                        decimal Montant = Convert.ToDecimal(Donnee);

                        // After SetMontant the change due is recomputed. The cell and the editor
                        // are rewritten with the pair RgSaisie and Rg, and the DonneeReg cell is
                        // reloaded from DataReg so that it reflects the new amount.
                        BModReg.SetMontant(Montant);
                        _RenduMonnaies = _MetierDebit.GetRenduMonnaies();

                        liste.Items[e.Ligne].data[_FenetreVente.ListReglement.Montant.Index].donnee = new object[] { BModReg.RgSaisie, BModReg.Rg };
                        liste.ControlSaisies[_FenetreVente.ListReglement.Montant.TypeSaisie].Donnee = new object[] { BModReg.RgSaisie, BModReg.Rg };
                        liste.Items[e.Ligne].data[_FenetreVente.ListReglement.DonneeReg.Index].donnee = (object[])BModReg.DataReg;

                        liste.Invalidate();
                        _ReCalculTotalReg();

                        // A TPE transaction starts only for a non-negative TPE payment, with the
                        // terminal option active, no exterior sale line, and the entry left with
                        // Tab. It receives the amount, the cash register number, the currency
                        // code, a new port and a user log with the Modification right.
                        if (BModReg.TypeReglement == TypeReglementBase.Tpe &&
                        BModReg.Rg >= decimal.Zero && ProtConcert.OptionTPE.OptionTpe.Actif==true &&
                          ! _MetierDebit.GetLigVteExterieur())
                        {

                            if (liste.TabPress)
                            {
                                ContexteFrontEnd contexte = new ContexteFrontEnd(new Traitment());

                                UMsgLogCSTRights userlog = new UMsgLogCSTRights(logger.ULog.AppLog, contexte.UserParams.Username, IOLicence.CSTRights.Modification, contexte.UserParams.No_Profil);
                                (new ProtConcert.Tpe(
                                    BModReg.Rg,
                                    (int)_MetierJourneeVente.GetEntVteCaisse(),
                                    ProtConcert.OptionTPE.OptionTpe.CodeMonnaie,
                                    ProtConcert.OptionTPE.OptionTpe.TpePort.CreatePort(),
                                    _FenetreVente.GetForm(), delegate (object s1, ProtConcert.EventArgsTPE eTPE)
                                         {
                                             // Either accepted status closes the terminal form and
                                             // locks the payment with ActiveVerrouTPE, which makes
                                             // ListReglement_CanEditLine refuse it later. Then
                                             // totals, focus and _ControleFT follow. Any other
                                             // status returns focus to the payment grid.
                                             if (eTPE.CodeTpe == ProtConcert.StatTpe.TpeAccRetourTransactionAccepter || eTPE.CodeTpe == ProtConcert.StatTpe.TpeAccRetourTransactionAccepterBanque)
                                             {
                                                 ((ProtConcert.CommunicationTpe)s1).CloseFrom();
                                                 BModReg.ActiveVerrouTPE();
                                                 _ReCalculTotalReg();
                                                 _FenetreVente.ControlRecherche.Focus();

                                                 _ControleFT();
                                             }
                                             else
                                             {
                                                 _FenetreVente.ListReglement.Focus();
                                                 _FenetreVente.ListReglement.Invalidate();
                                             }
                                         }
                                    , userlog)).Run();
                            }
                        }

                        else if (
                            (BModReg.TypeReglement == TypeReglementBase.CarteBancaire && BModReg.Rg >= decimal.Zero) ||
                            (BModReg.TypeReglement == TypeReglementBase.Cheque && BModReg.Rg >= decimal.Zero))
                        {
                            AfficheDebit();
                            _ReCalculTotalReg();

                            if (_TotalDebit >= decimal.Zero)
                            {
                                _VerrouFT = false;
                                liste.AnnuleSaisie();
                                _FenetreVente.ControlRecherche.Focus();
                                SendKeys.Send("%a");
                            }

                        }
                        else if (e.Ligne == liste.Items.Count - 1 && liste.TabPress)
                        {
                            liste.AnnuleSaisie();
                            _VerrouFT = false;
                            _FenetreVente.ControlRecherche.Focus();
                            SendKeys.Send("%a");
                        }
                    }
                    else if (Donnee.ToString().ToUpper() == Abandon)
                    {
                        (liste.ControlSaisies[_FenetreVente.ListReglement.Montant.TypeSaisie] as iDefaut).Defaut();
                        SuppressionReglement();
                        e.Valide = false;
                        return;
                    }

                    _AddAfficheurTotal();
                }
                else
                {
                    e.Valide = false;
                }
            }
            else if (ColTest == _FenetreVente.ListReglement.DonneeReg)
            {
                if (liste.ControlSaisies[_FenetreVente.ListReglement.DonneeReg.TypeSaisie].OnValidating())
                {

                    // Element 0 is the entered value and element 1 carries the
                    // ComportementReglement flags that say how to read it.
                    object[] objOut = (object[])(liste.ControlSaisies[_FenetreVente.ListReglement.DonneeReg.TypeSaisie].Donnee);

                    if (objOut[0].ToString().ToUpper() == Abandon)
                    {
                        (liste.ControlSaisies[_FenetreVente.ListReglement.DonneeReg.TypeSaisie] as iDefaut).Defaut();
                        SuppressionReglement();
                        return;
                    }

                    // Each flag is tested separately, so several can apply to one entry.
                    // TauxFlottant and TypeDevise both pass element 0 to SetDevise.
                    ComportementReglement Comp = (ComportementReglement)objOut[1];

                    if ((Comp & ComportementReglement.Date) == ComportementReglement.Date)
                    {
                        BModReg.Date_Dif = (DateTime)objOut[0];
                    }
                    if ((Comp & ComportementReglement.TauxFlottant) == ComportementReglement.TauxFlottant)
                    {
                        BModReg.SetDevise(Convert.ToDecimal(objOut[0]));
                    }
                    if ((Comp & ComportementReglement.TypeDevise) == ComportementReglement.TypeDevise)
                    {
                        BModReg.SetDevise(Convert.ToDecimal(objOut[0]));
                    }
                    // A manual discount, meaning IsRemise without IsRemiseAuto, reads element 0 as
                    // a percentage and regenerates the list to show its effect.
                    if (BModReg.IsRemise && !BModReg.IsRemiseAuto)
                    {
                        BModReg.SetP100Remise(Convert.ToDecimal(objOut[0]));
                        liste.GeneListeNonThread();
                    }
                    // Commentaire and NoCartePoint are values inside the MasqueTypeReglement
                    // field, so they are matched by equality after masking, not by bit test.
                    if ((Comp & ComportementReglement.MasqueTypeReglement) == ComportementReglement.Commentaire)
                    {
                        _MetierDebit.SetLigVteLibelle((string)objOut[0]);
                        _FenetreVente.Note = (string)objOut[0];
                    }

                    if ((Comp & ComportementReglement.MasqueTypeReglement) == ComportementReglement.NoCartePoint)
                    {
                        // Spaces and leading zeros are stripped, so " 00123" becomes "123". An
                        // empty result does nothing and reaches the return below.
                        string code = ((string)objOut[0]).Trim().TrimStart('0');
                        if(code!="")
                        { 
                        // A valid EAN-13 number is looked up in the database. Afterwards, an
                        // existing card moves editing to the Montant cell. If the card has a
                        // member number and the debit has no card yet, the client is switched to
                        // that member.
                        if (API.Ean13.Numeric(code)  && API.Ean13.VerificationKey(code))
                        {
                            SGBDM.Action
                              (
                              this._FenetreVente.GetForm(),
                              delegate (ContexteFrontEnd c)
                              {
                                  BModReg.RechercheCPCarte(c, code);
                              }
                              ,
                              delegate (Traitment t)
                              {
                                  if (!BModReg.IsCreationCPCarte)
                                  {
                                      liste.EditCase(e.Ligne, _FenetreVente.ListReglement.Montant.PosIndex);
                                  }
                                  if (BModReg.MetierCPCarte.GetCPCarteNoMembre().HasValue && !_MetierDebit.IsCarte())
                                  {
                                      ChangeClient(BModReg.MetierCPCarte.GetCPCarteNoMembre());
                                  }

                              }
                              );

                            return;
                        }
                        else
                        {
                            // An invalid code only shows an error and returns, so the cell stays
                            // in edit until a valid code or the abandon keyword is entered.
                            MessageBox.Show(_FenetreVente.GetForm(), LoadResources.LoadPack.Translate("Le code de la carte est incorrecte.\nPour sortie de ce champ de saisie taper \"ab\"."), LoadResources.LoadPack.Translate("Erreur de saisie"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        }
                        return;
                    }

                    // On Tab from the last row, a floating rate or detax refund whose floating
                    // option is off, or any AbandonAuto payment, sends Alt+A and regenerates the
                    // list. Other payments just recompute TotalReg.
                    if (e.Ligne == liste.Items.Count - 1 && liste.TabPress)
                    {
                        if ((BModReg.ComportementReglement & ComportementReglement.TauxFlottant) == ComportementReglement.TauxFlottant)
                        {
                            if (!piu_ChangePrices.ParamVente.OptionVente.TauxFlottant)
                            {

                                SendKeys.Send("%a");
                                liste.GeneListeNonThread();
                            }
                        }
                        else if (BModReg.TypeReglement == TypeReglementBase.DetaxeRemboursement)
                        {
                            if (!piu_ChangePrices.ParamVente.OptionVente.DetaxeFlottant)
                            {
                                SendKeys.Send("%a");
                                liste.GeneListeNonThread();
                            }
                        }
                        else if ((BModReg.ComportementReglement & ComportementReglement.AbandonAuto) == ComportementReglement.AbandonAuto)
                        {
                            SendKeys.Send("%a");
                            liste.GeneListeNonThread();
                        }
                        else
                        {
                            _ReCalculTotalReg();
                        }
                        _AddAfficheurTotal();
                    }
                }
                else
                {
                    e.Valide = false;
                }
            }
        }

        /// <summary>
        /// Selectionne le controle adéquat pour le règlement
        /// </summary>
        /// <param name="sender">OEvBrRefTableRecord</param>
        ///  <param name="e">EventArgeEdit</param>
        private void ListReglement_SelectEdit(object sender, EventArgsEdit e)
        {
            // Redirects editing to the cell that applies. DonneeReg is kept only for discount,
            // floating-rate and loyalty-card-number payments; the others jump to Montant. This
            // check runs before the Montant check below.
            BReglementVente liste = _FenetreVente.ListReglement;
            BColumnHeader ColTest = liste.Columns[e.Colonne];

            MetierDebit.ModReg BModReg = liste.GetChampDeReference(e.Ligne) as MetierDebit.ModReg;

            if (ColTest == _FenetreVente.ListReglement.DonneeReg)
            {
                if ((BModReg.ComportementReglement & ComportementReglement.Remise) != ComportementReglement.Remise
                    && (BModReg.ComportementReglement & ComportementReglement.TauxFlottant) != ComportementReglement.TauxFlottant
                    && BModReg.TypeReglement != TypeReglementBase.NoCarteFidélité)
                {
                    liste.EditCase(e.Ligne, _FenetreVente.ListReglement.Montant.PosIndex);
                }
            }

            if (ColTest == _FenetreVente.ListReglement.Montant)
            {
                ComportementReglement Comp = BModReg.ComportementReglement;
                // Loyalty point and voucher types, and automatic discounts, are never redirected
                // from Montant. Among the rest, AbandonAuto payments jump to DonneeReg unless
                // floating-rate or detax entry applies.
                if (BModReg.TypeReglement != TypeReglementBase.PointFidelité &&
                BModReg.TypeReglement != TypeReglementBase.BonPack10 &&
                BModReg.TypeReglement != TypeReglementBase.BonDegressifPourc &&
                BModReg.TypeReglement != TypeReglementBase.BonDegressifMnt &&
                BModReg.TypeReglement != TypeReglementBase.CartePointFidèlité &&
                (Comp & ComportementReglement.RemiseAuto) != ComportementReglement.RemiseAuto)
                {
                    if ((Comp & ComportementReglement.TauxFlottant) != ComportementReglement.TauxFlottant ||
                    !piu_ChangePrices.ParamVente.OptionVente.TauxFlottant)
                    {
                        // The test is == 0, so any bit of Detaxe counts here, unlike the full-mask
                        // equality tests used for the other flags.
                        if ((Comp & ComportementReglement.Detaxe) == 0 ||
                        !piu_ChangePrices.ParamVente.OptionVente.DetaxeFlottant)
                        {
                            if ((Comp & ComportementReglement.AbandonAuto) == ComportementReglement.AbandonAuto)
                            {
                                liste.EditCase(e.Ligne, _FenetreVente.ListReglement.DonneeReg.PosIndex);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Verifie si on peut editer une ligne ou non
        /// </summary>
        private void ListReglement_CanEditLine(object sender, EventArgsEdit e)
        {
            // Refuses editing of a payment line in three cases. Automatic discounts and TPE-locked
            // payments are refused unless the line has a Detaxe bit and floating detax is on.
            // Point and voucher lines are refused when IsBonRetour is set. A loyalty card number
            // is refused while its card is being created. An invalid selection is refused too.
            BReglementVente liste = _FenetreVente.ListReglement;

            if (liste.SelectValide())
            {
                MetierDebit.ModReg BModReg = liste.GetChampDeReference(e.Ligne) as MetierDebit.ModReg;

                ComportementReglement Comp = BModReg.ComportementReglement;
                if ((Comp & ComportementReglement.RemiseAuto) == ComportementReglement.RemiseAuto
                    || BModReg.IsVerrouTPE)
                {
                    if ((Comp & ComportementReglement.Detaxe) == 0 ||
                    !piu_ChangePrices.ParamVente.OptionVente.DetaxeFlottant)
                    {
                        e.Valide = false;
                    }
                }
                else if (BModReg.TypeReglement == TypeReglementBase.PointFidelité || BModReg.TypeReglement == TypeReglementBase.BonPack10
                    || BModReg.TypeReglement == TypeReglementBase.BonDegressifPourc || BModReg.TypeReglement == TypeReglementBase.BonDegressifMnt
                    || BModReg.TypeReglement == TypeReglementBase.CartePointFidèlité)
                {
                    if (BModReg.IsBonRetour)
                    {
                        e.Valide = false;
                    }
                }
                else if (BModReg.TypeReglement == TypeReglementBase.NoCarteFidélité && BModReg.IsCreationCPCarte && BModReg.MetierCPCarte != null)
                {
                    e.Valide = false;
                }

            }
            else
            {
                e.Valide = false;
            }

        }

    }

}
