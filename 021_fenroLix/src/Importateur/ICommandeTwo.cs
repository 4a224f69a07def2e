/*
 * Defines a second order import type: all of its behaviour comes from ICommande, and only the
 * title and the reported import type differ.
 */
using System;
using DalvaFen;
using TemplateObjet.ParamsControl;
using fenroLix.Common;
using fenroLix.Utilitaire;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.API;


namespace fenroLix.Importateur
{
    public class ICommandeTwo : ICommande
    {
        public ICommandeTwo(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp,
            long No_Param_Referencier, long No_Collection, long No_Marque, long No_Magasin, DateTime DateBon,
            decimal Coef_Pa, DateTime DateRec, TypeCde TypeCde, bool ForcerMonnaies, long No_Monnaies) : base(
            IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, No_Marque, No_Magasin, DateBon,
            Coef_Pa, DateRec, TypeCde, ForcerMonnaies, No_Monnaies)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des commandes 2");
        }

        /// <summary>
        /// Reports CommandeTwo, so this import can be told apart from ICommande.
        /// </summary>
        public override TImp TypeImport { get { return TImp.CommandeTwo; } }

    }

}
