/*
 * Maps one address row to fields whose setters raise the modified mark only on a real change. It
 * offers two static entry points: loading an address by number, and making an address the
 * principal one of its member's family.
 */
using System;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TAdresses : TClassWrite
    {
        internal string _I_No_Adresses = "";
        /// <summary>
        /// Starts as the %nil% marker rather than empty; TCodeCarte also treats that marker as an
        /// unset key.
        /// </summary>
        internal string _C_No_Membre = "%nil%";
        internal string _C_Libelle = "";
        internal string _C_Adresse1 = "";
        internal string _C_Adresse2 = "";
        internal string _C_Adresse3 = "";
        internal string _C_Code_Postal = "";
        internal string _C_Ville = "";
        internal string _C_RaisonSociale = "";
        internal int _C_TypeAdresse = 0;
        internal string _C_Memo = "";
        /// <summary>
        /// No initialiser, so this stays null until it is set or loaded.
        /// </summary>
        internal string _C_No_Pays;
        internal string _C_Tel1 = "";
        internal string _C_Fax = "";

        [NonWrited]
        internal TPays _Pays = new TPays();

        public TPays Pays { get { return _Pays; } }

        public string No_Membre { get { return _C_No_Membre; } set { if (_C_No_Membre != value) { _C_No_Membre = value; _Modifier = true; } } }
        /// <summary>
        /// This setter and the others that call ToLower store lower-case text. Assigning "PARIS"
        /// after "paris" is therefore not a change. A null value throws in these setters, but not
        /// in Adresse1 to Adresse3 or No_Membre.
        /// </summary>
        public string Libelle { get { return _C_Libelle; } set { if (_C_Libelle != value.ToLower()) { _C_Libelle = value.ToLower(); _Modifier = true; } } }
        public string RaisonSociale { get { return _C_RaisonSociale; } set { if (_C_RaisonSociale != value.ToLower()) { _C_RaisonSociale = value.ToLower(); _Modifier = true; } } }
        /// <summary>
        /// Stored as an int column and cast to the enum on each read.
        /// </summary>
        public DalvaFen.TypeAdresses TypeAdresse { get { return (DalvaFen.TypeAdresses)_C_TypeAdresse; } set { if (_C_TypeAdresse != (int)value) { _C_TypeAdresse = (int)value; _Modifier = true; } } }
        public string Memo { get { return _C_Memo; } set { if (_C_Memo != value.ToLower()) { _C_Memo = value.ToLower(); _Modifier = true; } } }
        public string No_Pays { get { return _C_No_Pays; } set { if (_C_No_Pays != value.ToLower()) { _C_No_Pays = value.ToLower(); _Modifier = true; } } }
        public string Adresse1 { get { return _C_Adresse1; } set { if (_C_Adresse1 != value) { _C_Adresse1 = value; _Modifier = true; } } }
        public string Adresse2 { get { return _C_Adresse2; } set { if (_C_Adresse2 != value) { _C_Adresse2 = value; _Modifier = true; } } }
        public string Adresse3 { get { return _C_Adresse3; } set { if (_C_Adresse3 != value) { _C_Adresse3 = value; _Modifier = true; } } }
        public string Code_Postal { get { return _C_Code_Postal; } set { if (_C_Code_Postal != value.ToLower()) { _C_Code_Postal = value.ToLower(); _Modifier = true; } } }
        public string Ville { get { return _C_Ville; } set { if (_C_Ville != value.ToLower()) { _C_Ville = value.ToLower(); _Modifier = true; } } }
        public string Tel1 { get { return _C_Tel1; } set { if (_C_Tel1 != value.ToLower()) { _C_Tel1 = value.ToLower(); _Modifier = true; } } }
        public string Fax { get { return _C_Fax; } set { if (_C_Fax != value.ToLower()) { _C_Fax = value.ToLower(); _Modifier = true; } } }

        public static TAdresses CreateAdresses(string No_Adresses, SQLDirectReader Source)
        {
            TAdresses Adresses = new TAdresses();
            Adresses.Traitment = Source;
            Adresses.Read("adresses.no_adresses = CAST(@p0 AS int8)", No_Adresses ?? "");
            return Adresses;
        }

        /// <summary>
        /// Loads the address, then the family of the address's member, and lets the family swap in
        /// its principal address. The family's instructions are queued ahead of those of the
        /// address that ChangeAdresses returns.
        /// </summary>
        public static Instructions EnPrincipale(string No_Adresses, SQLDirectReader Source)
        {
            Instructions x = new Instructions();
            TAdresses MyAdresse = CreateAdresses(No_Adresses, Source);
            TFamilleClient Famille = TFamilleClient.CreateFamilleClientToMembre(MyAdresse.No_Membre, Source);
            TAdresses NewAdresse = Famille.ChangeAdresses(MyAdresse);
            x.Add(Famille.InstructionWrite());
            x.Add(NewAdresse.InstructionWrite());
            return x;
        }
    }
}
