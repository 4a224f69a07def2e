/*
 * Holds the header fields of an entry (reference, date, label, collection, store, coefficient,
 * type, linked orders) and turns them into database instructions. GetInstructionAdd and
 * GetInstructionUpdate both pass the current field values to GestionBase builders. Both send an
 * empty collection as the "%nil%" marker. IsSame compares two instances field by field, so callers
 * can detect edits.
 */
using System;
using AccesMultiBase;
using Common;
using CommunicationMSSQL_et_MySQL;
using CorbaObjects;
using GestionBase;
using ConvertUnits;
using CommonTools;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase.Common;
using GestionStock;
using System.Collections.Generic;

namespace SaisieCodeBarres.Receptions
{
	public class DatasRec
	{
		private string _Reference = "";
		private DateTime _Date = DateTime.Now;
		private string _Libelle = "";
        /// <summary>
        /// Read once, when the object is constructed, from the current user's local settings, so a
        /// later change to that setting does not affect existing instances.
        /// </summary>
        private string _No_Collection = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
        private string _No_Magasin = "";
		private Decimal _Coeff = 1;
        private DalvaFen.OpRec _Type;
        /// <summary>
        /// Starts as an empty list, so the instruction builders get a list rather than null unless
        /// a caller assigns null through CdesLiees.
        /// </summary>
        private System.Collections.Generic.List<string> _CdesLiees = new System.Collections.Generic.List<string>();

        private ListeSaisie _ToRefresh;

        private OpMaj _MAJ;

        public bool bHasBeenModified = false;

		#region properties

		public string Reference
		{
			get {return _Reference;}
			set {_Reference=value;}
		}
        public string No_Collection
        {
            get { return _No_Collection; }
            set { _No_Collection = value; }
        }
        public string No_Magasin
        {
            get { return _No_Magasin; }
            set { _No_Magasin = value; }
        }
		public string Libelle
		{
			get {return _Libelle;}
			set {_Libelle=value;}
		}
		public Decimal Coeff
		{
			get {return _Coeff;}
			set {_Coeff=value;}
		}
		public OpRec Type
		{
			get {return _Type;}
			set {_Type= value;}
		}
		public System.DateTime Date
		{
			get {return _Date;}
			set {_Date=value;}
		}
        public ListeSaisie ToRefresh
        {
            get { return _ToRefresh; }
            set { _ToRefresh = value; }
        }

        public System.Collections.Generic.List<string> CdesLiees
        {
            get
            {
                return _CdesLiees;
            }
            set
            {
                _CdesLiees = value;
            }
        }

        public OpMaj MAJ
        {
            get
            {
                return _MAJ;
            }
            set
            {
                _MAJ = value;
            }
        }

		#endregion
        #region fonctions

        /// <summary>
        /// Sends the header fields together with one item's code, qty, pa and pv, so each call
        /// yields one add instruction for that item. An empty collection becomes "%nil%", e.g. ""
        /// gives "%nil%" while "C1" stays "C1".
        /// </summary>
        public Instruction GetInstructionAdd(string code, int qty, decimal pa, decimal pv)
        {
            string sIDCollection = "%nil%";
            if (_No_Collection != "") sIDCollection = _No_Collection;

            return GestionBase.Add.EntRecBar(_Libelle, sIDCollection, _No_Magasin, _Date, _Coeff, Type, code, qty, pa,pv
                , _CdesLiees);
        }

        /// <summary>
        /// Unlike the add builder, this carries no item values. It passes _Reference so the
        /// existing record can be targeted.
        /// </summary>
        public Instruction GetInstructionUpdate()
        {
            string sIDCollection = "%nil%";
            if (_No_Collection != "") sIDCollection = _No_Collection;

            return GestionBase.Update.EntRecBar(_Libelle, sIDCollection, _Type, _No_Magasin, _Date, _Coeff
                , _CdesLiees
                , _Reference);
        }

        /// <summary>
        /// Returns false at the first differing field. CdesLiees, MAJ, ToRefresh and
        /// bHasBeenModified are not compared. Other is dereferenced, so it must not be null.
        /// </summary>
        public bool IsSame(DatasRec Other)
        {
            if (_Reference != Other.Reference) return false;
            if (_No_Collection != Other.No_Collection) return false;
            if (_No_Magasin != Other.No_Magasin) return false;
            if (_Libelle != Other.Libelle) return false;
            if (_Coeff != Other.Coeff) return false;
            if (_Date != Other.Date) return false;
            if (_Type != Other.Type) return false;

            return true;
        }

        #endregion
    }
}
