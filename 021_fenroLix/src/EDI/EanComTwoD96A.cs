/*
 * Declares EanComTwoD96A, which adds no behaviour of its own and reads files as EanComD96A does,
 * forwarding its four constructor arguments unchanged.
 */
using logger;
using LoadResources;
using fenroLix.Common;
using fenroLix.Utilitaire;
using RepGestionBase;
using RepGestionSQL;

namespace fenroLix.EDI
{
    public class EanComTwoD96A : EanComD96A
    {
        public EanComTwoD96A(InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, IExtracteur IExtracteur, TImp TypeImport) :
            base(InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {

        }
    }
}
