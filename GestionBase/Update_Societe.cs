/*
 * Builds the update of the company row: country, name, address lines, phone, fax, fiscal-year
 * date, registration number, cheque payee, mail, web and slideshow photo sequence.
 */
using System;

using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase
{
    public partial class Update 
    {
        public static InstructionUpdate Societe(string No_Pays, string Nom, string Adresse1, string Adresse2, string Adresse3, string Code_Postal,
                                                string Ville, string Tel, string Fax, DateTime Date_Exercice, string Siret, string OrdreCheque, string Mail,
                                                string Web, string NoDiaporama, string No_Societe)
        {
            // Both "" and "0" mean no slideshow and are replaced by %nil% before reaching
            // no_sequencephoto; a null NoDiaporama passes through unchanged.
            if (NoDiaporama == "" || NoDiaporama == "0")
                NoDiaporama = "%nil%";
            // The name, postal code, city, phone and fax are lower-cased, so each must be
            // non-null; the address lines, siret, cheque payee, mail and web keep their case.
            return new InstructionUpdate("societe", new Field[] { new Field("no_pays", No_Pays), new Field("nom", Nom.ToLower()), new Field("adresse1", Adresse1), 
                                                                  new Field("adresse2", Adresse2), new Field("adresse3", Adresse3), 
                                                                  new Field("Code_Postal", Code_Postal.ToLower()), new Field("ville", Ville.ToLower()), new Field("tel1", Tel.ToLower()),
                                                                  new Field("fax", Fax.ToLower()), new Field("date_exercice", StringSQL.FormatSQLDate(Date_Exercice)),
                                                                  new Field("siret", Siret), new Field("ordrecheque", OrdreCheque), new Field("mail1", Mail), 
                                                                  new Field("web1", Web), new Field("no_sequencephoto",NoDiaporama)}, No_Societe);
        }
    }
}
