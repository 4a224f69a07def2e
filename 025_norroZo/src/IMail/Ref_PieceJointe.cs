/*
 * Maps the piece_jointe table in write or read mode, which the constructor chooses and which
 * defaults to write: construction opens five columns in that mode plus nb_block for reading, and
 * new rows take five values by position.
 */
using System;
using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    internal class Ref_PieceJointe : TRefTable
    {
        #region Constructeurs

        public Ref_PieceJointe()
            : this(TypeRW.WRITE)
        {

        }

        public Ref_PieceJointe(TypeRW TypeRW)
            : base("piece_jointe", TypeRW)
        {

            EvConstruction +=(sender, e) => 
            {
                e.Parent.Comportement.ForceAll(TypeRW.NONE);

                // Any mode other than WRITE or READ throws here, when the construction handler
                // runs rather than when this constructor does.
                if (this.TypeRW == TypeRW.WRITE)
                {
                    e.Parent.Comportement.Force(TypeRW.WRITE, "no_piece_jointe", "type", "size", "md5", "total_block");
                }
                else if (this.TypeRW == TypeRW.READ)
                {
                    e.Parent.Comportement.Force(TypeRW.READ, "no_piece_jointe", "type", "size", "md5", "total_block");
                }
                else
                {
                    throw new NotImplementedException("Type d'accès non pris en charge !");
                }

                // This is forced after the branch, so nb_block is readable whichever mode was
                // chosen.
                e.Parent.Comportement.Force(TypeRW.READ,"nb_block");
            };

            EvAddNewClassTable += (sender, e) =>
            {
                e.ClassTable["nom"] = ((object[])e.Champs)[0];
                e.ClassTable["type"] = ((object[])e.Champs)[1];
                e.ClassTable["size"] = ((object[])e.Champs)[2];
                e.ClassTable["md5"] = ((object[])e.Champs)[3];
                e.ClassTable["total_block"] = ((object[])e.Champs)[4];
            };
        }
        #endregion
    }
}
