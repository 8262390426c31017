/*
 * Builds updates for a price-change barcode header, tied to a sale header, a collection and a
 * shop, and for its lines, each of which gives one code's new selling price.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;

namespace GestionBase
{
    public partial class Update
    {

        /// <summary>
        /// NDemarque is passed to Field as an int, whereas the quantities in the other barcode
        /// builders are turned into strings first.
        /// </summary>
        public static InstructionUpdate EntPrixBar(string Libelle, string No_SoldeEntete, string No_Magasin, string No_Collection,
                                                  DateTime Date, string no_EntPrixBar, int NDemarque)
        {
            return new InstructionUpdate("entprixbar", new Field[] { 
                    new Field("libelle", Libelle.ToLower()),
                    new Field("no_soldeentete", No_SoldeEntete),
                    new Field("no_collection", No_Collection),
                    new Field("no_magasin", No_Magasin),
                    new Field("ndemarque", NDemarque),
                    new Field("date", StringSQL.FormatSQLDate(Date))}, no_EntPrixBar);
        }

        /// <summary>
        /// PV is formatted with FormatSQLDecimal, the code is lower-cased, and the line refers to
        /// its header through no_entprixbar.
        /// </summary>
        public static InstructionUpdate PrixCode(string Code, decimal PV, 
                                         string No_EntPrixBar, string No_PrixCode)
        {
            return new InstructionUpdate("prixcode", new Field[] { 
                new Field("code", Code.ToLower()),
                new Field("pv", StringSQL.FormatSQLDecimal(PV)), 
                new Field("no_entprixbar", No_EntPrixBar) },
                No_PrixCode);
        }
    }
}
