/*
 * Maps the profil table as read-only: construction exposes only no_profil and utilisateur for
 * reading, and new rows take those two values by position; Ref_IMessageProfil attaches it from its
 * construction handler.
 */
using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    internal class Ref_Profil : TRefTable
    {
        public Ref_Profil()
            : base("profil", TypeRW.READ)
        {
            EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.NONE);
                    e.Parent.Comportement.Force(TypeRW.READ, "no_profil", "utilisateur");
                };

            EvAddNewClassTable += (sender, e) =>
                {
                    e.ClassTable["no_profil"] = ((object[])e.Champs)[0];
                    e.ClassTable["utilisateur"] = ((object[])e.Champs)[1];
                };
        }
    }
}
