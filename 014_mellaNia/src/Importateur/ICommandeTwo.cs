/*
 * Command import that differs from ICommande only in its TypeImport, which reports
 * TImp.CommandeTwo. Every constructor argument goes unchanged to ICommande, which holds all other
 * behaviour.
 */
using System;
using DalvaFen;
using mellaNia.Common;
using mellaNia.Utilitaire;
using RepClient;
using RepMetier;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using Parametre;
using Parametre.TableauxDonnee;
using static LoadResources.LoadPack;
using TemplateObjet.API;

namespace mellaNia.Importateur
{
    public class ICommandeTwo : ICommande
    {
        public ICommandeTwo(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin,
            DateTime DateBon, decimal Coef_Pa, DateTime DateRec, TypeCde TypeCde, bool ForcerMonnaies, string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, No_Marque, No_Magasin, DateBon, Coef_Pa, DateRec, TypeCde, ForcerMonnaies, No_Monnaies)
        {

        }

        public override TImp TypeImport { get { return TImp.CommandeTwo; } }
    }
}
