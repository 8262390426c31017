/*
 * Builds updates for a goods-receipt barcode header and its lines. The header update also carries
 * the header's links to orders. It first deletes all lienrecbar rows of the header, then adds one
 * link per order key in CdesLiees. The stored links are thus replaced by the given list, not
 * merged with it.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using DalvaFen;
namespace GestionBase
{
    public partial class Update
    {
        
        public static InstructionUpdate EntRecBar(string Libelle, string No_collection, DalvaFen.OpRec OpRec, string No_Magasin,
                                                  DateTime Date, decimal Coef_PA, List<string> CdesLiees, string no_EntRecBar)
        {           
            // The receipt kind OpRec is written into flag as its integer value, and Coef_PA as a
            // SQL decimal.
            InstructionUpdate IU =  new InstructionUpdate("entrecbar", new Field[] { 
                new Field("libelle", Libelle.ToLower()),
                new Field("no_collection", No_collection),
                new Field("flag", ((int)OpRec).ToString()),
                new Field("no_magasin", No_Magasin),
                new Field("date",StringSQL.FormatSQLDate(Date)),
                new Field("coef_pa", StringSQL.FormatSQLDecimal(Coef_PA))}, no_EntRecBar);
            // The delete is queued before the inserts. Because links are replaced, an empty
            // CdesLiees leaves the header with none, and a null list throws in the loop below.
            IU.Instructions.Add(new InstDeleteLien("lienrecbar", no_EntRecBar, "no_entrecbar"));
            foreach (string Cde in CdesLiees)
            {
                IU.Instructions.Add(new InstInsLien("lienrecbar", new Field[] { new Field("no_entrecbar", no_EntRecBar),
                                                                  new Field("no_entcde", Cde) }));
            }
            return IU;
        }

        /// <summary>
        /// Each received line stores the quantity, the purchase price and the selling price; both
        /// prices use FormatSQLDecimal, and the code is lower-cased.
        /// </summary>
        public static InstructionUpdate RecCode(string Code, int Qte, decimal PA, decimal PV,
                                         string No_EntRecBar, string No_RecCode)
        {
            return new InstructionUpdate("reccode", new Field[] { 
                new Field("code", Code.ToLower()),
                new Field("qte_d", Qte.ToString()),
                new Field("pa", StringSQL.FormatSQLDecimal(PA)),
                new Field("pv", StringSQL.FormatSQLDecimal(PV)), 
                new Field("no_entrecbar", No_EntRecBar) },
                No_RecCode);
        }

    }
}
