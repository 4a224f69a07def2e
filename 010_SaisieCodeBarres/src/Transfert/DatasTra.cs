/*
 * Holds the header of a barcode transfer entry (label, collection, date, coefficient, type,
 * reference) and the store movements it links to, and turns them into database instructions.
 * GetInstructionAdd builds a creation instruction with one "tralienbar" link per selected
 * movement. GetInstructionUpdate builds an update keyed by the reference and, on request, rebuilds
 * the links only when the selection differs from the stored one. IsSame compares header fields
 * with another instance and also returns false when this instance's own selection has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using piu_GestionStock.Metier.Mouvement;

namespace SaisieCodeBarres.Transfert
{
    public class DatasTra
    {

        string _Reference = "";
        MetierMvt.TypeUniversalMvt _Type = MetierMvt.TypeUniversalMvt.traBar;
        DateTime _Date = System.DateTime.Now;
        /// <summary>
        /// Read from the current user's settings when the instance is created, not when
        /// instructions are built.
        /// </summary>
        string _No_Collection = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
        string _Libelle = "";
        decimal _Coeff = 1;
        /// <summary>
        /// Current selection; each entry becomes one link row in "tralienbar".
        /// </summary>
        public List<string> _NoMvtMagasinSelected = new List<string>();
        /// <summary>
        /// Selection as last stored, kept only to detect changes against _NoMvtMagasinSelected.
        /// </summary>
        public List<string> _OldMvtMagasinSelected = new List<string>();

        ListeSaisie _ToRefresh;
        OpMaj _MAJ;

        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }

        public string No_Collection
        {
            get { return _No_Collection; }
            set { _No_Collection = value; }
        }

        public string Libelle
        {
            get { return _Libelle; }
            set { _Libelle = value; }
        }

        public decimal Coeff
        {
            get { return _Coeff; }
            set { _Coeff = value; }
        }

        public MetierMvt.TypeUniversalMvt Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        public ListeSaisie ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }

        public OpMaj MAJ
        {
            get { return _MAJ;}
            set { _MAJ = value;}
        }

        public Instruction GetInstructionAdd(string Code = "", int Qty = 0, string MagEmet = "", string MagRecept = "")
        {
            // An empty collection is sent as the "%nil%" marker instead of an empty string: ""
            // gives "%nil%", while "C1" is passed as is.
            string noColl = "%nil%";
            if (this._No_Collection != "") noColl = this._No_Collection;
            Instruction Res = MetierMvt.EntTraBar(this._Libelle, noColl, this._Date, this._Coeff, this._Type, Code, Qty, MagEmet, MagRecept);

            InstInsertLienMagic LienBar;
            foreach (string MvtMagasin in _NoMvtMagasinSelected)
            {
                // Unlike the update path, this link carries only no_mvtmagasin, with no
                // no_enttrabar field.
                LienBar = new InstInsertLienMagic("tralienbar", new Field[] { new Field("no_mvtmagasin",MvtMagasin) }, false);
                Res.Instructions.Add(LienBar);
            }

            return Res;
        }

        public Instruction GetInstructionUpdate(bool GestionListe)
        {
            string noColl = "%nil%";
            if (this._No_Collection != "") noColl = this._No_Collection;
            // Uses the overload with the type before the date and _Reference last, so the existing
            // entry is targeted by its reference.
            Instruction Res = MetierMvt.EntTraBar(this._Libelle, noColl, this._Type, this._Date, this._Coeff, _Reference);

            if (GestionListe)
            {
                bool CalcListLib = false;

                // Different counts mean changed; with equal counts, every old entry must appear in
                // the new list, so order is ignored: [A,B] against [B,A] counts as unchanged.
                if (_OldMvtMagasinSelected.Count != _NoMvtMagasinSelected.Count)
                {
                    CalcListLib = true;
                }
                else
                {
                    foreach (string Existing in _OldMvtMagasinSelected)
                    {
                        if (!_NoMvtMagasinSelected.Contains(Existing))
                        {
                            CalcListLib = true;
                            break;
                        }
                    }
                }

                // All links of this reference are deleted before the current ones are inserted;
                // the reverse order would remove the new links too.
                if (CalcListLib)
                {
                    // on supprime les précédents liens
                    Res.Instructions.Add(new InstDeleteLien("tralienbar", this._Reference, "no_enttrabar"));

                    // et on regénère les liens
                    InstInsertLienMagic LienBar;
                    foreach (string MvtMagasin in _NoMvtMagasinSelected)
                    {
                        // Here each link names the entry through no_enttrabar set to _Reference.
                        LienBar = new InstInsertLienMagic("tralienbar", new Field[] { new Field("no_mvtmagasin", MvtMagasin),new Field("no_enttrabar", this._Reference) }, false);
                        Res.Instructions.Add(LienBar);
                    }
                }
            }

            return Res;
        }

        public bool IsSame(DatasTra Other)
        {
            if (_Reference != Other.Reference)
            {
                return false;
            }
            if (_No_Collection != Other.No_Collection)
            {
                return false;
            }
            // The label is the only field compared without regard to case; "Abc" and "ABC" match.
            if (_Libelle.ToLower() != Other.Libelle.ToLower())
            {
                return false;
            }
            if (_Coeff != Other.Coeff)
            {
                return false;
            }
            if (_Date != Other.Date)
            {
                return false;
            }
            if (_Type != Other.Type)
            {
                return false;
            }


            // Only this instance's old and new lists are compared; Other's movement lists are
            // never looked at.
            bool CalcListLib = false;

            if (_OldMvtMagasinSelected.Count != _NoMvtMagasinSelected.Count)
            {
                CalcListLib = true;
            }
            else
            {
                foreach (string Existing in _OldMvtMagasinSelected)
                {
                    if (!_NoMvtMagasinSelected.Contains(Existing))
                    {
                        CalcListLib = true;
                        break;
                    }
                }
            }

            if (CalcListLib)
            {
                return false;
            }

            return true;
        }

    }
}
