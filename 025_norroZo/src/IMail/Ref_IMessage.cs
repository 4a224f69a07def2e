/*
 * Maps the imessage table: on construction it links the attachment and profile tables and opens
 * eight columns for writing, and new rows take seven values by position.
 */
using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    internal class Ref_IMessage : TRefTable
    {
        public Ref_IMessage()
            : base("imessage")
        {
            EvConstruction += (sender, e) =>
            {
                new TClassTables(e.Parent, new Ref_PieceJointeMessage());
                new TClassTables(e.Parent, new Ref_IMessageProfil());

                // Resets every column to NONE, so only the columns named next become writable.
                e.Parent.Comportement.ForceAll(TypeRW.NONE);
                e.Parent.Comportement.Force(TypeRW.WRITE, "no_imessage", "dateposted", "fromname", "subject", "message", "toname", "havepj", "priority");
            };

            EvAddNewClassTable += (sender, e) =>
            {
                // Champs must be an object array of at least seven values in this order;
                // no_imessage is writable but is not filled here.
                e.ClassTable["dateposted"] = ((object[])e.Champs)[0];
                e.ClassTable["fromname"] = ((object[])e.Champs)[1];
                e.ClassTable["subject"] = ((object[])e.Champs)[2];
                e.ClassTable["message"] = ((object[])e.Champs)[3];
                e.ClassTable["toname"] = ((object[])e.Champs)[4];
                e.ClassTable["havepj"] = ((object[])e.Champs)[5];
                e.ClassTable["priority"] = ((object[])e.Champs)[6];
            };
        }
    }
}
