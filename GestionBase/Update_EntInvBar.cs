/*
 * Builds updates for an inventory barcode header and its scanned code lines; each line points back
 * to its header through no_entinvbar.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;

namespace GestionBase
{
    public partial class Update
    {
        /// <summary>
        /// The label is lower-cased and the date formatted as a SQL date, while the inventory and
        /// shop keys pass unchanged.
        /// </summary>
        public static InstructionUpdate EntInvBar(string Libelle, string No_Invent, string No_Magasin, DateTime Date, string no_EntInvBar)
        {
            return new InstructionUpdate("entinvbar", new Field[] { 
                    new Field("libelle", Libelle.ToLower()),
                    new Field("no_invent", No_Invent),
                    new Field("no_magasin", No_Magasin),
                    new Field("date", StringSQL.FormatSQLDate(Date))}, no_EntInvBar);
        }

        /// <summary>
        /// The code is lower-cased and Qte is written into qte_d as its decimal string.
        /// </summary>
        public static InstructionUpdate InvCode(string Code, int Qte, string No_EntInvBar, string No_InvCode)
        {
            return new InstructionUpdate("invcode", new Field[] { 
                new Field("code", Code.ToLower()),
                new Field("qte_d", Qte.ToString()),
                new Field("no_entinvbar", No_EntInvBar) },
                No_InvCode);
        }
    }
}
