using System;
using DalvaFen;
using RepGestionBase.Replication;

namespace torbeZo
{
    /// <summary>
    /// Interface pour la gestion des modes de règlements.
    /// </summary>
	[Obsolete]
    public interface IModReg
    {
        /// <summary>
        /// Montant du mode de règlement.
        /// </summary>
        decimal Rg { get; set; }
        /// <summary>
        /// Indique si la vente est quarantainée.
        /// </summary>
        TypeQuarantaine Quarantaine { get; set; }
        /// <summary>
        /// Permet d'accéder à la réplication.
        /// </summary>
        Instruction Instruction { get; }
    }
}
