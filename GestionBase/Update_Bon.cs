/*
 * Builds the update of a voucher row: a lower-cased label, the type as its integer code, and an
 * optional validity date and member.
 */
using System;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase
{
    public partial class Update
    {
        public static InstructionUpdate Bon(string Libelle, DateTime Date_Validite, TType_Bon Type_Bon, string No_Membre, string No_Bon)
        {
            InstructionUpdate IU = new InstructionUpdate("bon", new Field[] { new Field("libelle", Libelle.ToLower()),
                                                                                     new Field("Type_Bon", ((int)Type_Bon).ToString()) },
                                                                               No_Bon);
            // DateTime.MinValue means no validity date and is sent as %nil%; any other date goes
            // through FormatSQLDate.
            if (Date_Validite == DateTime.MinValue)
            {
                IU.Fields.Add(new Field("Date_Validite", "%nil%"));
            }
            else
            {
                IU.Fields.Add(new Field("Date_Validite", StringSQL.FormatSQLDate(Date_Validite)));
            }
            // An empty member number also becomes %nil%; only "" is tested, so a null value is
            // passed as is.
            if (No_Membre == "")
            {
                IU.Fields.Add(new Field("No_Membre", "%nil%"));
            }
            else
            {
                IU.Fields.Add(new Field("No_Membre", No_Membre));
            }
            return IU;
        }
    }
}
