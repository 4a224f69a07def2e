/*
 * Exposes the sale header row _LigVte through getters and setters, and uses the sale's detail and
 * payment lines to tell whether the sale is balanced, empty or locked by a payment terminal. It
 * also works out which extra rights an operator needs to validate the sale. GetDroit collects
 * those rights into one set: first from the detail lines, then from the payments and the refund
 * check, and last from the discount totals and the percentage limits. IsEquilibrer compares the
 * detail and payment totals; for a Canadian shop it defers to _PrixAES, which tolerates a small
 * gap and may record it in an aes payment line. Most accessors cast the raw column value, so the
 * stored type must match the cast.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using IOLicence;
using LoadResources;
using logger;
using torbeZo;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.Vente;
using static piu_GestionStock.QueVeuxTu;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace evroBex
{
    public partial class MetierDebit : RepMetier.CMetier
    {
        public object Metierbon { get; private set; }

        /// <summary>
        /// When the heure column is null, falls back to the time of the first detail line, and then
        /// to the current clock if there are no details.
        /// </summary>
        public DateTime GetLigVteHeure()
        {
            if (_LigVte["heure"] != null)
            {
                return (DateTime)_LigVte["heure"];
            }
            else
            {
                var dets = this.GetDetVtes();
                if (dets.Count > 0)
                {
                    return dets[0].Heure;
                }
                return DateTime.Now;
            }
        }
        /// <summary>
        /// Uses the same fallback as GetLigVteHeure; the internal setter writes to the heureforce
        /// column.
        /// </summary>
        public DateTime Heure
        {
            get
            {
                if (_LigVte["heure"] != null)
                {
                    return (DateTime)_LigVte["heure"];
                }
                else
                {
                    var dets = this.GetDetVtes();
                    if (dets.Count > 0)
                    {
                        return dets[0].Heure;
                    }
                    return DateTime.Now;
                }
            }
            internal set { this._LigVte["heureforce"] = value; }
        }
        /// <summary>
        /// Stores a forced time only while the sale day is in importation mode; otherwise the call
        /// has no effect.
        /// </summary>
        public void SetLigVteHeure(DateTime Heure)
        {
            if (MetierJourneeVente.Importation)
            {
                _LigVte["heureforce"] = Heure;
            }
        }
        public bool? GetModeEcole()
        {
            return (bool?)_LigVte["modeecole"];
        }
        public long? GetLigVteNoLigVte()
        {
            return (long?)_LigVte["no_ligvte"];
        }

        /// <summary>
        /// Permet de recuperer le no_ligvte de la vente d'origine
        /// </summary>
        public long? NoLigVte
        {
            get
            {
                return (long?)_LigVte["no_ligvte"];
            }
            set
            {
                _LigVte["no_ligvte"] = value;
            }
        }

        public string GetLigVteLibelle()
        {
            return (string)_LigVte["libelle"];
        }

        public string GetLigVteMessage()
        {
            return (string)_LigVte["message"];
        }
        public string GetLigVteTag()
        {
            return (string)_LigVte["tag"];
        }
        public string GetLigVteTagMeta()
        {
            return (string)_LigVte["tagmeta"];
        }

        public void SetLigVteLibelle(string Libelle)
        {
            _LigVte["libelle"] = Libelle.Trim();
        }
        
        /// <summary>
        /// For a sale that already exists, writes an NF525 audit entry and sends the trimmed label
        /// to the replicator at ASAP priority before updating the row. A sale still being created
        /// only gets the local update. The audit text quotes the old label when one is set and only
        /// the new label otherwise.
        /// </summary>
        public void SetLigVteLibelle(ContexteMetier ContexteMetier, string Libelle)
        {
            if (!IsCreation())
            {
                var valeurModif = "";
                if ((string)_LigVte["libelle"] != "" && _LigVte["libelle"] != null)
                {
                    valeurModif = LoadPack.StringFormat("Le libellé de la vente [{0}] est remplacé par [{1}]", _LigVte["libelle"], Libelle);
                }
                else
                {
                    valeurModif = LoadPack.StringFormat("Le libellé de la vente modifié en [{0}]", Libelle);
                }
                ContexteMetier.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.DebitModifierLibelleVte, valeurModif);
                ContexteMetier.SendToReplicateur(new InsUpdateMagic("ligvte", new Field("libelle", Libelle.Trim()), GetLigVteNoLigVte()), RepPriorities.ASAP);
            }
            SetLigVteLibelle(Libelle);
        }

        public void SetLigVteTag(string tag)
        {
            _LigVte["tag"] = tag;
        }
        public void SetLigVteTagMeta(string tagmeta)
        {
            _LigVte["tagmeta"] = tagmeta;
        }

        public void SetLigVteMessage(string Libelle)
        {
            _LigVte["message"] = Libelle;
        }
        internal void SetLigVteExterieur(bool Exterieur = true)
        {
            _LigVte["exterieur"] = Exterieur;
        }

        public bool GetLigVteExterieur()
        {
            return (bool)_LigVte["exterieur"];
        }

        public string GetLigVteCodePostal()
        {
            return (string)_LigVte["code_postal"];
        }

        public void SetLigVteCodePostal(string CodePostal)
        {
            _LigVte["code_postal"] = CodePostal;
        }

        public int? GetLigVteNLigne()
        {
            return (int?)_LigVte["n_ligne"];
        }

        public decimal? GetLigVtePVTHT()
        {
            return (decimal?)_LigVte["pvtht"];
        }

        public decimal? GetLigVtePVTTTC()
        {
            return (decimal?)_LigVte["pvtttc"];
        }

        public long? GetLigVteNDebit()
        {
            return (long?)_LigVte["n_debit"];
        }
        public long GetLigVteNoRevEntite()
        {
            return (long)_LigVte["no_rev_entite"];
        }
        private int GetFlag()
        {
            return (int)_LigVte["flag"];
        }

        public bool GetLigVteAnnulation()
        {
            return (bool)_LigVte["annulation"];
        }

        /// <summary>
        /// A sale is pending when the ENATTENTE bit is set in flag or when NumeroTmp is non-zero.
        /// For example, a flag without that bit but NumeroTmp 3 still returns true.
        /// </summary>
        public bool GetLigVteDebitEnAttente()
        {
            return ((GetFlag() & (int)DebitFlags.ENATTENTE) == (int)DebitFlags.ENATTENTE || this.NumeroTmp != 0);
        }

        /// <summary>
        /// Sets or clears only the ENATTENTE bit and leaves the other flag bits unchanged.
        /// </summary>
        [Obsolete()]
        internal void SetLigVteDebitEnAttente(bool Attente = true)
        {
            if (Attente)
            {
                _LigVte["flag"] = GetFlag() | (int)DebitFlags.ENATTENTE;
            }
            else
            {
                _LigVte["flag"] = GetFlag() & ~(int)DebitFlags.ENATTENTE;
            }
        }

        public TypeDebit GetLigVteTypeDebit()
        {
            return (TypeDebit)(_LigVte["typevente"]);
        }

        internal void SetLigVteNoEntVte(long no_entvte)
        {
            _LigVte["no_entvte"] = no_entvte;
        }

        /// <summary>
        /// Builds the rights the sale needs, detail line by detail line. Before each Add, a
        /// Contains check skips rights already in the set.
        /// </summary>
        public List<QDroit> GetDroit()
        {
            HashSet<QDroit> ListDroitComplementaire = new HashSet<QDroit>();
            foreach (DetVte det in GetDetVtes())
            {
                if (det.IsVteRFS)
                {
                    QDroit droitRFS = new QDroit(CSTRights.AutoriserRFSSupprimer, CSTRights.AutoriserRFSSupprimerRef);
                    if (!ListDroitComplementaire.Contains(droitRFS))
                    {
                        ListDroitComplementaire.Add(droitRFS);
                    }
                }
                // A line that is neither an article nor RFS needs the service modification right,
                // unless its retourdorrilix column is set.
                if (!det.IsArticle() && !det.IsVteRFS && det._DetVte["retourdorrilix"] == null)
                {
                    QDroit droit = new QDroit(CSTRights.DebitServiceModifier, CSTRights.DebitServiceModifierRef);
                    if (!ListDroitComplementaire.Contains(droit))
                    {
                        ListDroitComplementaire.Add(droit);
                    }
                }
                if (det.GetQuarantaine() == TypeQuarantaine.Retourne)
                {
                    QDroit droit = new QDroit(CSTRights.DebitQuarantaineOui, CSTRights.DebitQuarantaineOuiRef);
                    if (!ListDroitComplementaire.Contains(droit))
                    {
                        ListDroitComplementaire.Add(droit);
                    }
                }
                // A line sold from negative stock needs the right, unless it is defective or is a
                // return (QT_Vte below zero).
                if (det.GetStock() < 0 && !det.Defectueux && det.QT_Vte >= 0)
                {
                    QDroit droit = new QDroit(CSTRights.DebitDroitVenteAF, CSTRights.DebitDroitVenteAFref);
                    if (!ListDroitComplementaire.Contains(droit))
                    {
                        ListDroitComplementaire.Add(droit);
                    }
                }
                
                // A sale or promo line needs the product modification right unless it is an
                // automatic sale priced at or above its automatic price. For example, PVT -30
                // against PvSoldeAuto 25 compares 30 and needs no right.
                if (det.IsSoldeOrPromo)
                {
                    if (!det.IsSoldeAuto || Math.Abs(det.PVT) < det.PvSoldeAuto)
                    {
                        QDroit droit = new QDroit(CSTRights.DebitModificationProduit, CSTRights.DebitModificationProduitRef);
                        if (!ListDroitComplementaire.Contains(droit))
                        {
                            ListDroitComplementaire.Add(droit);
                        }
                    }
                }

                if (det.IsPVUModifier)
                {
                    QDroit droit = new QDroit(CSTRights.DebitModificationPVU, CSTRights.DebitModificationPVURef);
                    if (!ListDroitComplementaire.Contains(droit))
                    {
                        ListDroitComplementaire.Add(droit);
                    }
                }
            }

            // Each payment from GetModRegs(true, null) is mapped to a right through
            // _DroitReglement; CSTRights.None adds nothing.
            foreach (var reg in GetModRegs(true, null))
            {
                _DroitReglement(reg, out var droit, out var droitref);

                var q = new QDroit(droit, droitref);
                if (!ListDroitComplementaire.Contains(q) && droit != CSTRights.None)
                {
                    ListDroitComplementaire.Add(q);
                }


                var bon = reg.GetMetierRetourBon();
                if (bon!= null)
                {
                    // An attached voucher skips to the next payment without the DebitBillet right
                    // only when all four tests hold. It must have no return number, have no
                    // validity date or one on or after the sale date, be issued on or before that
                    // date, and not be returned to quarantine.
                    if (bon.GetBonNRetour() == 0 
                        && (bon.GetBonDateValidite() == null || bon.GetBonDateValidite() >= _MetierJourneeVente.GetEntVteDateVte()) 
                        && bon.GetBonDateEmis() <= _MetierJourneeVente.GetEntVteDateVte()
                        &&  bon.GetBonQuarantaine() != TypeQuarantaine.Retourne)
                    {
                        //pas de droit !
                        continue;
                    }
                    q = new QDroit(CSTRights.DebitBillet, CSTRights.DebitBilletRef);
                    if (!ListDroitComplementaire.Contains(q))
                    {
                        ListDroitComplementaire.Add(q);
                    }
                }
            }

            // A refund that _ControleRemboursement reports as uncovered needs the referent refund
            // right.
            if (_ControleRemboursement())
            {
                QDroit q = new QDroit(CSTRights.ReferentRefundProduct, CSTRights.ReferentRefundProduct);
                if (!ListDroitComplementaire.Contains(q))
                {
                    ListDroitComplementaire.Add(q);
                }
            }

            decimal remiseTotal = 0;
            // Adds up the remise amounts whose type code, in lower case, is neither ru, rf nor rb.
            foreach (var reg in GetRemises())
            {
                if (reg.Type_Reg.ToLower() != "ru" && reg.Type_Reg.ToLower() != "rf" && reg.Type_Reg.ToLower() != "rb")
                {
                    remiseTotal += reg.Rg;
                }
            }
            

            // The label test is true for an empty or null label; both require the
            // right.
            if (remiseTotal != 0M && string.IsNullOrEmpty(GetLigVteLibelle()))
            {
                QDroit q = new QDroit(CSTRights.DebitLibelleVenteRemisier, CSTRights.DebitLibelleVenteRemisier);
                if (!ListDroitComplementaire.Contains(q))
                {
                    ListDroitComplementaire.Add(q);
                }
            }
            // When the sale percentage limit is on, each manual sale or promo line above the limit
            // adds a percentage right. For example, P100Solde 0.35 gives 35, which exceeds a limit
            // of 30. These rights are added without a Contains check.
            if (_ParamsValues.LocalComportement.OptionVente.BP100Solde)
            {
                foreach (var det in GetDetVtes())
                {                   
                    if (det.IsSoldeOrPromo && !det.IsSoldeAuto && (det.P100Solde * 100M) > (decimal)_ParamsValues.LocalComportement.OptionVente.P100Solde)
                    {
                        ListDroitComplementaire.Add(new QDroit((det.P100Solde * 100M), -1M));
                    }
                }
            }
            // When the discount percentage limit is on, each manual discount outside importation
            // is measured against the detail total. For example, Rg -20 on a total of 100 gives
            // 0.20, or 20, which adds a right if it is above P100Remise. A zero detail total skips
            // the division and always adds a right carrying 0.
            if (_ParamsValues.LocalComportement.OptionVente.BP100Remise)
            {
                decimal totaldetail = this.GetTotalDetail();
                foreach (var reg in this.GetModRegs(true, null))
                {
                    if (reg.IsRemiseManuel && !this.MetierJourneeVente.Importation)
                    {
                        
                        if (totaldetail != 0)
                        {
                            decimal p100 = Math.Abs(reg.Rg / totaldetail);
                            if ((p100 * 100M) > (decimal)_ParamsValues.LocalComportement.OptionVente.P100Remise)
                            {
                                ListDroitComplementaire.Add(new QDroit(-1M, p100 * 100M));
                            }
                        }
                        else
                        {
                            ListDroitComplementaire.Add(new QDroit(-1M, 0M));
                        }
                    }
                }
            }
            return ListDroitComplementaire.ToList();
        }

        /// <summary>
        /// Returns false when there is no "-" Remboursement payment. With an AddMoins payment
        /// present, it returns true unless the two amounts cancel out, as -50 and 50 do. Without
        /// AddMoins, it returns true when there is no "+" Remboursement payment, or when that
        /// payment's Rg is below the "-" one's.
        /// </summary>
        private bool _ControleRemboursement()
        {


            bool remboursement = false;

            ModReg regremboursement = RechercherReg(ComportementReglement.Remboursement, "-");
            if (regremboursement != null)
            {
                ModReg regAdd = RechercherReg(ComportementReglement.AddMoins);
                if (regAdd != null)
                {
                    if (regremboursement.Rg != -regAdd.Rg)
                    {
                        remboursement = true;
                    }
                }
                else
                {
                    ModReg regSign = RechercherReg(ComportementReglement.Remboursement, "+");
                    if (regSign != null)
                    {
                        if (regSign.Rg < regremboursement.Rg)
                        {
                            remboursement = true;
                        }
                    }
                    else
                    {
                        remboursement = true;
                    }
                }

            }
            return remboursement;
        }

        /// <summary>
        /// A sale with no detail lines and no payments is never balanced. Outside Canada the totals
        /// must match exactly, so details of 100.00 against payments of 99.99 return false.
        /// </summary>
        public bool IsEquilibrer()
        {
            List<DetVte> Dets = GetDetVtes();
            List<ModReg> Regs = GetModRegs();

            if (Dets.Count == 0 && Regs.Count == 0)
            {
                return false;
            }

            if (_MetierJourneeVente._MetierMagasin.IsCanada())
            {
                return _PrixAES();
            }
            return (GetTotalDetail() - GetTotalReg() == 0M);
        }

        /// <summary>
        ///  Permet de connaitre si la somme des Reglements est egale à la somme des affectations de vente à l'arrondi près.
        /// Cela peut aussi engendrer la creation d'un reglement aes
        /// </summary>
        private bool _PrixAES()
        {
            // Locks the sale object while reading the totals and adjusting the aes line. Payments
            // are scanned in order, and the flags carry over from one payment to the next. A gap
            // of zero clears and invalidates the aes line. Once a variable-price payment has been
            // seen with no ValeurPass payment, a gap of up to 0.02 is written into the aes line,
            // which is created if missing: details of 10.02 against payments of 10.00 give aes
            // 0.02 and return true. A larger gap moves on to the next payment. If no payment
            // produces a match, the aes line is invalidated and the method returns false.
            lock (this)
            {
                bool PrixVariable = false;
                bool AjoutMoins = false;
                bool AutreTypeReg = false;
                ModReg regaes = RechercherReg("aes");
                foreach (ModReg reg in GetModRegs(true, regaes))
                {
                    if (!reg.IsRemise)
                    {
                        switch (reg.TypeReglement)
                        {
                            case ComportementReglement.Variable:
                                PrixVariable = true;
                                break;
                            case ComportementReglement.AddMoins:
                                AjoutMoins = true;
                                break;
                            case ComportementReglement.ValeurPass1:
                            case ComportementReglement.ValeurPass2:
                                AutreTypeReg = true;
                                break;
                        }
                        // Once AddMoins has been seen, this line resets PrixVariable for the
                        // current payment and every later one.
                        if (AjoutMoins) PrixVariable = false;


                        decimal detail = GetTotalDetail();
                        decimal reg_ = GetTotalReg(regaes);

                        if (PrixVariable && !AutreTypeReg)
                        {
                            if (Math.Abs(detail - reg_) == 0M)
                            {
                                if (regaes != null)
                                {
                                    regaes.Rg = 0M;
                                    regaes.TagValide = false;
                                }
                                return true;
                            }
                            else if (Math.Abs(detail - reg_) <= 0.02M)
                            {
                                if (regaes == null)
                                {
                                    AddModReg("aes", detail - reg_);
                                }
                                else
                                {
                                    regaes.TagValide = true;
                                    regaes.Rg = detail - reg_;
                                }
                                return true;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Outside the tolerance case the aes line is invalidated, and only an
                        // exact match returns true.
                        if (regaes != null)
                        {
                            regaes.TagValide = false;
                        }

                        if (detail - reg_ == 0M)
                        {
                            return true;
                        }
                    }
                }
                if (regaes != null)
                {
                    regaes.TagValide = false;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the sale has no detail lines and no payments.
        /// </summary>
        public bool IsVide()
        {
            List<DetVte> Dets = GetDetVtes();
            List<ModReg> Regs = GetModRegs();
            if (Regs.Count == 0 && Dets.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A single payment with IsVerrouTPE locks the sale, although every payment is still
        /// visited.
        /// </summary>
        public bool IsVerrouTPE()
        {
            bool verrou = false;
            foreach (var modreg in GetModRegs())
            {
                verrou = verrou || modreg.IsVerrouTPE;
            }
            return verrou;
        }

        public void SetVersionProgramme()
        {
            _LigVte["version"] = LoadPack.GetVersionLong();
        }
        /// <summary>
        /// A missing version is filled with the running program's version before it is read, so
        /// this getter can write to the row.
        /// </summary>
        public Version GetVersionProgramme()
        {
            if (_LigVte["version"] == null)
            {
                SetVersionProgramme();
            }
            return LoadPack.GetVersion((long)_LigVte["version"]);
        }
    }
}
