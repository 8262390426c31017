/*
 * Builds updates on the inventory header and its item rows: changing only the state or only the
 * linked movement, rewriting the whole header, and setting the qsi and qsr quantities of one item
 * row.
 */
using System;
using DalvaFen;
using RepGestionBase.Replication;
namespace GestionBase
{
    public partial class Update
    {
        /// <summary>
        /// The state is written as the enum's integer value turned to text, so a member equal to 2
        /// becomes "2".
        /// </summary>
        public static InstructionUpdate InventChangeState(InventaireStates NewState, string No_Invent)
        {
            return new InstructionUpdate("Invent", new Field[] { new Field("State", Convert.ToString(Convert.ToInt32(NewState))) }, No_Invent);
        }

        /// <summary>
        /// Touches only no_entmvt and leaves every other header column out of the instruction.
        /// </summary>
        public static InstructionUpdate InventChangeEntMvt(string No_EntMvt, string No_Invent)
        {
            return new InstructionUpdate("Invent", new Field[] { new Field("no_entmvt", No_EntMvt) }, No_Invent);
        }

        /// <summary>
        /// A full rewrite also stamps date_derniere_prepa with the current local time and resets
        /// percentprepa to 0; the filter goes through RefXMLField rather than a plain Field.
        /// </summary>
        public static InstructionUpdate Invent(DateTime InventDate, string Libelle, string XMLFilter, string No_Monnaie,
                                               InventaireStates State, string No_Invent)
        {
            return new InstructionUpdate("Invent", new Field[] { 
                new Field("Date", StringSQL.FormatSQLDate(InventDate)),
                new Field("Libelle",Libelle.ToLower()), 
                new RefXMLField("Filtre", XMLFilter),
                new Field("no_monnaies", No_Monnaie),
                new Field("date_derniere_prepa", StringSQL.FormatSQLDateTime(System.DateTime.Now)),
                new Field("percentprepa", 0), 
                new Field("State", Convert.ToString(Convert.ToInt32(State)))},
                No_Invent);
        }

        /// <summary>
        /// Writes the counted quantity into qsi through a plain Field.
        /// </summary>
        public static InstructionUpdate InvArticleChangeInvQty(int QteInventorie, string No_InvArticle)
        {
            return new InstructionUpdate("InvArticle", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("qsi", QteInventorie.ToString()) }, No_InvArticle);
        }

        /// <summary>
        /// Writes qsr through UField, the only builder in these files that uses it instead of
        /// Field.
        /// </summary>
        public static InstructionUpdate InvArticleAddQSRQty(int QteOrdi, string No_InvArticle)
        {
            return new InstructionUpdate("InvArticle", new RepGestionBase.Replication.Field[] { new UField("qsr", QteOrdi.ToString()) }, No_InvArticle);
        }
    }
}
