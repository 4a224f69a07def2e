/*
 * Holds the header values of one price change (label, collection, store, sale plan, date, markdown
 * number and reference) and turns them into add or update instructions through GestionBase. Both
 * builders replace each empty collection, store or plan value with the "%nil%" token before
 * passing it on. IsSame compares two instances on these header values alone.
 */
using Listes;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using System;
using System.Data.SqlClient;

namespace SaisieCodeBarres.ChangementPrix
{
    public class DatasChg
    {
        private ListeSaisie _ToRefresh;

        private string _Reference = "";
        /// <summary>
        /// Starts at the creation instant, time of day included, so two instances made at different
        /// moments differ in IsSame unless Date is set on both.
        /// </summary>
        private DateTime _Date = DateTime.Now;
        private string _Libelle = "";
        /// <summary>
        /// Read from the current user's local settings once, when the object is constructed; later
        /// changes to that setting do not reach an existing instance.
        /// </summary>
        private string _No_Collection = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
        private string _No_Magasin = "";
        private string _No_PlanSolde = "";
        private int _NDemarque = 1;

        public bool bHasBeenModified;
        public string Reference
        {
            get
            {
                return _Reference;
            }
            set
            {
                _Reference = value;
            }
        }
        public int NDemarque
        {
            get
            {
                return _NDemarque;
            }
            set
            {
                _NDemarque = value;
            }
        }
        public string No_Collection
        {
            get
            {
                return _No_Collection;
            }
            set
            {
                _No_Collection = value;
            }
        }
        public string No_Magasin
        {
            get
            {
                return _No_Magasin;
            }
            set
            {
                _No_Magasin = value;
            }
        }
        public string Libelle
        {
            get
            {
                return _Libelle;
            }
            set
            {
                _Libelle = value;
            }
        }
        public string No_PlanSolde
        {
            get
            {
                return _No_PlanSolde;
            }
            set
            {
                _No_PlanSolde = value;
            }
        }
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
            }
        }
        public ListeSaisie ToRefresh
        {
            get
            {
                return _ToRefresh;
            }
            set
            {
                _ToRefresh = value;
            }
        }

        public DatasChg()
        {
        }
        /// <summary>
        /// Builds the add instruction for one barcode Code at selling price PV from the current
        /// header values. For example, with collection "C1" and an empty store and plan, it passes
        /// "C1", "%nil%" and "%nil%". The label is passed as it is, even when empty.
        /// </summary>
        public Instruction GetInstructionAdd(string Code, decimal PV)
        {
            string sLib = _Libelle;
            string sNo_Collection = "%nil%";
            string sNo_Magasin = "%nil%";
            string sNo_PlanSolde = "%nil%";

            if (_No_Collection != "")
            {
                sNo_Collection = _No_Collection;
            }
            if (_No_Magasin != "")
            {
                sNo_Magasin = _No_Magasin;
            }
            if (_No_PlanSolde != "")
            {
                sNo_PlanSolde = _No_PlanSolde;
            }
            // Arguments follow Add's order: collection, store, date, plan, then the barcode, price
            // and markdown number.
            return GestionBase.Add.EntPrixBar(sLib, sNo_Collection, sNo_Magasin, _Date, sNo_PlanSolde, Code, PV, _NDemarque);
        }
        /// <summary>
        /// Same empty-to-"%nil%" substitution as GetInstructionAdd, but no barcode or price is
        /// given; the existing entry is named by _Reference.
        /// </summary>
        public Instruction GetInstructionUpdate()
        {
            string sLib = _Libelle;
            string sNo_Collection = "%nil%";
            string sNo_Magasin = "%nil%";
            string sNo_PlanSolde = "%nil%";

            if (_No_Collection != "")
            {
                sNo_Collection = _No_Collection;
            }
            if (_No_Magasin != "")
            {
                sNo_Magasin = _No_Magasin;
            }
            if (_No_PlanSolde != "")
            {
                sNo_PlanSolde = _No_PlanSolde;
            }
            // Update takes plan, store and collection in a different order from Add, so changes to
            // either call must keep each signature's own order.
            return GestionBase.Update.EntPrixBar(sLib, sNo_PlanSolde, sNo_Magasin, sNo_Collection, _Date, _Reference, _NDemarque);
        }
        
        /// <summary>
        /// Returns true only when all seven header values match; ToRefresh and bHasBeenModified are
        /// not compared.
        /// </summary>
        public bool IsSame(DatasChg Other)
        {
            if (_Reference != Other._Reference)
                return false;
            if (_No_Collection != Other._No_Collection)
                return false;
            if (_No_Magasin != Other._No_Magasin)
                return false;
            if (_No_PlanSolde != Other._No_PlanSolde)
                return false;
            if (_Libelle != Other._Libelle)
                return false;
            // DateTime inequality compares the full value, so the same day with different times
            // counts as different.
            if (_Date != Other._Date)
                return false;
            if (_NDemarque != Other._NDemarque)
                return false;
            return true;
        }
    }
}
