/*
 * Defines the piece_jointe_imessage table: construction attaches a nested attachment class table
 * and opens only four fields, and each added row takes nom from its first supplied value.
 */
using DalvaFen;
using RepMetier;

namespace norroZo.IMail
{
    /// <summary>
    /// Description résumée de Ref_PieceJointeMessage.
    /// </summary>
    internal class Ref_PieceJointeMessage : TRefTable
    {
        public Ref_PieceJointeMessage()
            : base("piece_jointe_imessage")
        {
            this.TypeInsWrite = TypeInsWrite.Lien;
            this.EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
            {
                new TClassTable(e.Parent, new Ref_PieceJointe());
                e.Parent.Comportement.ForceAll(TypeRW.Aucun);
                // Must follow ForceAll, which closes every field, so these four end up readable
                // and writable.
                e.Parent.Comportement.Force(TypeRW.Lecture | TypeRW.Ecriture, "no_piece_jointe_imessage", "no_imessage", "no_piece_jointe",  "nom");
            };
            this.EvAddNewClassTable += delegate(object sender, TRefTable.EventArgsAddNewClassTable e)
            {
                e.ClassTable["nom"] = e.Champs[0];
            };
        }
    }
}
