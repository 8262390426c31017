/*
 * Builds updates for a stock-movement barcode header and its code lines, and each line references
 * its header by no_entmvtbar.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;

namespace GestionBase
{
    public partial class Update
    {

        /// <summary>
        /// The movement kind OpMvt is stored in the flag column as its integer value, so a member
        /// equal to 1 is written "1"; the label is lower-cased.
        /// </summary>
        public static InstructionUpdate EntMvtBar(string Libelle, string No_Collection,
                                                  DalvaFen.OpMvt OpMvt, string No_Magasin, DateTime Date, string no_EntMvtBar)
        {
            return new InstructionUpdate("entmvtbar", new Field[] {
                    new Field("libelle", Libelle.ToLower()),
                    new Field("no_collection", No_Collection),
                    new Field("flag", ((int)OpMvt).ToString()),
                    new Field("no_magasin", No_Magasin),
                    new Field("date",StringSQL.FormatSQLDate(Date))}, no_EntMvtBar);
        }
        /// <summary>
        /// Same shape as the inventory lines: a lower-cased code, the quantity as text in qte_d,
        /// and the parent header key.
        /// </summary>
        public static InstructionUpdate MvtCode(string Code, int Qte,
                                            string No_EntMvtBar, string No_MvtCode)
        {
            return new InstructionUpdate("mvtcode", new Field[] {
                new Field("code", Code.ToLower()),
                new Field("qte_d", Qte.ToString()),
                new Field("no_entmvtbar", No_EntMvtBar) },
                No_MvtCode);
        }
    }
}
