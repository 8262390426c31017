/*
 * Declares a read-only contact record: name and first name, three address lines, postal code,
 * city, country, province, three phone numbers, fax, two mail addresses, a quarantine state and a
 * MagicNumber reference.
 */
using DalvaFen;
using RepGestionBase.Replication;

namespace norteRo.Metier.BaseSetup
{
    public interface IContact
    {
        string Nom { get; }
        string Prenom { get; }
        string Adresse1 { get; }
        string Adresse2 { get; }
        string Adresse3 { get; }
        string Code_Postal { get; }
        string Ville { get; }
        string Pays { get; }
        string Province { get; }
        string Tel1 { get; }
        string Tel2 { get; }
        string Tel3 { get; }
        string Fax { get; }
        string Mail1 { get; }
        string Mail2 { get; }

        //insite
        TypeQuarantaine Quarantaine { get; }
        MagicNumber MagicRef { get; }
    }
}
