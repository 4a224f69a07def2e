/*
 * Holds the header fields of a barcode inventory and turns them into replication instructions
 * built by GestionBase, either to add a line or to update the header. IsSame compares these fields
 * with another instance.
 */
using System;

namespace SaisieCodeBarres.Inventaire
{
    public class DatasInv
    {
        #region 1.var private

        private string _Reference = "";
        private string _No_Inventaire = "";
        private string _No_Magasin = "";
        private string _Libelle = "";
        private DateTime _Date = DateTime.Now;
        private ListeSaisie _ToRefresh;


        #endregion 1.var private

        #region 2.var public

        /// <summary>
        /// Public flag that nothing in this class sets or reads; callers manage it.
        /// </summary>
        public bool bHasBeenModified = false;

        public string Reference { get { return _Reference; } set { _Reference = value; } }

        public string No_Inventaire { get { return _No_Inventaire; } set { _No_Inventaire = value; } }

        public string No_Magasin { get { return _No_Magasin; } set { _No_Magasin = value; } }

        public string Libelle { get { return _Libelle; } set { _Libelle = value; } }

        public DateTime Date { get { return _Date; } set { _Date = value; } }

        public ListeSaisie ToRefresh { get { return _ToRefresh; } set { _ToRefresh = value; } }

        #endregion 2.var public

        #region 3.Methodes

        /// <summary>
        /// Retourne l'instruction pour ajouter un nouvel inventaire
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="Qty"></param>
        /// <returns></returns>
        public RepGestionBase.Replication.Instruction GetInstructionAdd(string Code, Int32 Qty = 0)
        {
            // An empty inventory number is sent as the %nil% marker instead of an empty string,
            // and Qty defaults to 0.
            string sNoInv = "%nil%";
            if(_No_Inventaire != "")
            {
                sNoInv = _No_Inventaire;
            }
            return GestionBase.Add.EntInvBar(_Libelle, sNoInv, _No_Magasin, _Date, Code, Qty);
        }

        /// <summary>
        /// Retourne l'instruction pour mettre à jour l'entete d'un inventaire
        /// </summary>
        /// <returns></returns>
        public RepGestionBase.Replication.Instruction GetInstructionUpdate()
        {
            // Uses the same substitution as GetInstructionAdd, and the update also passes
            // Reference to identify the header.
            string sNoInv = "%nil%";
            if (_No_Inventaire != "")
            {
                sNoInv = _No_Inventaire;
            }
            return GestionBase.Update.EntInvBar(_Libelle, sNoInv, _No_Magasin, _Date, _Reference);
        }

        /// <summary>
        /// Returns true only when reference, inventory number, shop number, label and date all
        /// match, with the date compared exactly. ToRefresh and bHasBeenModified are not compared.
        /// </summary>
        public bool IsSame(DatasInv Other)
        {
            if (_Reference != Other._Reference) return false;
            if (_No_Inventaire != Other._No_Inventaire) return false;
            if (_No_Magasin != Other._No_Magasin) return false;
            if (_Libelle != Other.Libelle) return false;
            if (_Date != Other.Date) return false;

            return true;
        }

        #endregion 3.Methodes
    }
}
