/*
 * Maps the imessageprofil table, whose rows hold no_imessage and no_profil keys: construction
 * attaches the profil table and opens six columns for writing, and new rows take three values by
 * position.
 */
using System;
using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    internal class Ref_IMessageProfil : TRefTable
    {
        public Ref_IMessageProfil()
            : base("imessageprofil")
        {
            EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Profil());

                    e.Parent.Comportement.ForceAll(TypeRW.NONE);
                    e.Parent.Comportement.Force(TypeRW.WRITE, "no_imessageprofil", "no_profil", "no_imessage", "shown", "directory", "date_modified");
                };

            EvAddNewClassTable += (sender, e) =>
                {
                    e.ClassTable["no_profil"] = ((object[])e.Champs)[0];
                    e.ClassTable["shown"] = ((object[])e.Champs)[1];
                    e.ClassTable["directory"] = ((object[])e.Champs)[2];
                    // date_modified comes from the local clock when the row is created, not from
                    // Champs.
                    e.ClassTable["date_modified"] = DateTime.Now;
                };
        }
    }
}
