/*
 * Builds the update of a sales header (date, shop, till number, lower-cased label) and nests one
 * child instruction per cash-float line beneath it. A line that already carries a GestionCaisse
 * key is updated in place, and any other line is inserted. One call can therefore edit and add
 * float amounts for the same header.
 */
using System;

using DalvaFen;
using logger;
using IOLicence;

using RepGestionSQL;

using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using Parametre;
using Filters;

using System.Collections.Generic;


namespace GestionBase
{
    public partial class Update
    {
        #region Ventes

        public static InstructionUpdate EntVte(string No_EntVte, DateTime Date, string no_magasin, int caisse, string Libelle,
                                               List<ChampsFondCaisse> FondCaisse)
        {
            InstructionUpdate InsMaitresse = new InstructionUpdate("entvte", new RepGestionBase.Replication.Field[] { new Field("date_vte", StringSQL.FormatSQLDate(Date)), new Field("no_magasin", no_magasin), new Field("caisse", caisse.ToString()), new Field("Libelle", Libelle.ToLower()) }, No_EntVte);

            // An empty FondCaisse list yields the header update alone; a null list throws when
            // foreach starts.
            foreach (ChampsFondCaisse ichampsFondCaisse in FondCaisse)
            {
                // Both null and empty keys count as new lines and take the insert branch.
                if (ichampsFondCaisse.No_GestionCaisse != null && ichampsFondCaisse.No_GestionCaisse != "")
                {
                    InstructionUpdate GestionCaisse = new InstructionUpdate("GestionCaisse", new Field[] { new Field("No_EntVte", No_EntVte), new Field("No_Monnaies", ichampsFondCaisse.No_Monnaies), new Field("FondCaisse", StringSQL.FormatSQLDecimal(ichampsFondCaisse.FondCaisse)) }, ichampsFondCaisse.No_GestionCaisse);
                    InsMaitresse.Instructions.Add(GestionCaisse);
                }
                else
                {
                    // The new line is linked to its header through No_EntVte, and its amount is
                    // formatted with FormatSQLDecimal, as in the update branch.
                    InstructionInsert GestionCaisse = new InstructionInsert("GestionCaisse", new Field[] { new Field("No_EntVte", No_EntVte), new Field("No_Monnaies", ichampsFondCaisse.No_Monnaies), new Field("FondCaisse", StringSQL.FormatSQLDecimal(ichampsFondCaisse.FondCaisse)) });
                    InsMaitresse.Instructions.Add(GestionCaisse);
                }
            }

            return InsMaitresse;
        }

        #endregion
    }         
        
}
