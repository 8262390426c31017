using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    /// <summary>
    /// Pièce jointe liée à un message (table piece_jointe, ses blocs de données dans
    /// piece_jointe_data) : lue avec le lien piece_jointe_imessage, jamais écrite par lui.
    /// </summary>
    internal class Ref_PieceJointe : TRefTable
    {
        public Ref_PieceJointe()
            : base("piece_jointe", TypeRW.Lecture)
        {
            this.EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
            {
                e.Parent.Comportement.ForceAll(TypeRW.Aucun);
                e.Parent.Comportement.Force(TypeRW.Lecture, "no_piece_jointe", "total_block");
            };
        }
    }
}
