/*
 * Builds updates for a transfer barcode header and its lines. Unlike the other barcode headers,
 * this header has no shop column, because each line names its own sending and receiving shop.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;

namespace GestionBase
{
    public partial class Update
    {
        /// <summary>
        /// OpTra goes into flag as its integer value, Coef_PA is formatted as a SQL decimal, and
        /// the label is lower-cased.
        /// </summary>
        public static InstructionUpdate EntTraBar(string Libelle,string No_Collection,DalvaFen.OpTra OpTra,  DateTime Date, decimal Coef_PA, string no_EntTraBar)
        {
            return new InstructionUpdate("enttrabar", new Field[] { 
                    new Field("libelle", Libelle.ToLower()),
                    new Field("no_collection", No_Collection),
                    new Field("flag", ((int)OpTra).ToString()),
                    new Field("date",StringSQL.FormatSQLDate(Date)),
                    new Field("coef_pa", StringSQL.FormatSQLDecimal(Coef_PA))}, no_EntTraBar);
        }

        /// <summary>
        /// No_MagasinEme is written to no_magasinD and No_MagasinRec to no_magasinC. Because each
        /// line holds both shops, one header can carry lines between different shop pairs.
        /// </summary>
        public static InstructionUpdate TraCode(string Code, int Qte, string No_MagasinEme, string No_MagasinRec,
                                             string No_EntTraBar, string No_TraCode)
        {
            return new InstructionUpdate("tracode", new Field[] { 
                    new Field("code", Code.ToLower()),
                    new Field("qte_d", Qte.ToString()),
                    new Field("no_magasinD", No_MagasinEme),
                    new Field("no_magasinC",No_MagasinRec),
                    new Field("no_enttrabar", No_EntTraBar)},
                    No_TraCode);
        }
    }
}
