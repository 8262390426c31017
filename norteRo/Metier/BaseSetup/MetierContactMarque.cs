/*
 * Wraps one row of the contactmarque table as a business object. Typed getters read columns from
 * the _ContactMarque table object. Setters trim text before writing it back, and lowercase it too,
 * except for the three address lines. LoadFromContactMarque builds the object and loads a row by
 * its number, while the internal constructor wraps a table that already exists and makes a brand
 * number mandatory. ListCheckData turns missing data into numeric error codes, and the nested
 * Ref_ContactMarque and Ref_Pays describe the table and its pays child to the TClassTable layer.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepMetier;
using LoadResources;
using logger;
using RepGestionBase;

namespace norteRo.Metier.BaseSetup
{
    public class MetierContactMarque : CMetier
    {
        /// <summary>
        /// Table object behind every getter and setter; NewClass or the internal constructor
        /// assigns it, and it stays null until one of them runs.
        /// </summary>
        TClassTable _ContactMarque = null;
        /// <summary>
        /// True only when the internal constructor built this object; ListCheckData then also
        /// demands a brand number (code 3).
        /// </summary>
        bool _Marque = false;

        /// <summary>
        /// Sets TransactionClient to false and RepPriorities to Previous; the internal constructor
        /// sets neither.
        /// </summary>
        public MetierContactMarque(List<PluginMetier> PluginMetiers)
            :base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Previous;
        }

        /// <summary>
        /// Wraps a table the caller supplies instead of building one in NewClass: it goes into
        /// _ContactMarque and becomes the only entry of ClassTables, and _Marque is set so the
        /// brand number is checked.
        /// </summary>
        internal MetierContactMarque(TClassTable ClassTable, List<PluginMetier> PluginMetiers)
            : base(PluginMetiers, false)
        {
            _Marque = true;
            _ContactMarque = ClassTable;

            ClassTables = new TClassTable[] { _ContactMarque };
        }

        /// <summary>
        /// Creates the contactmarque table under Parent, keeps it in _ContactMarque and returns it
        /// as a one-item array; the Ref_ContactMarque construction handler adds the pays child.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _ContactMarque = new TClassTable(Parent, new Ref_ContactMarque(), ContexteCMetier);
            return new TClassTable[] { _ContactMarque };
        }



        public string GetContactMarqueNom() { return (string)_ContactMarque["nom"]; }
        public string GetContactMarquePrenom() { return (string)_ContactMarque["prenom"]; }
        public string GetContactMarqueAdresse1() { return (string)_ContactMarque["adresse1"]; }
        public string GetContactMarqueAdresse2() { return (string)_ContactMarque["adresse2"]; }
        public string GetContactMarqueAdresse3() { return (string)_ContactMarque["adresse3"]; }
        public string GetContactMarqueCodePostal() { return (string)_ContactMarque["code_postal"]; }
        public string GetContactMarqueVille() { return (string)_ContactMarque["ville"]; }
        public string GetContactMarqueTel1() { return (string)_ContactMarque["tel1"]; }
        public string GetContactMarqueTel2() { return (string)_ContactMarque["tel2"]; }
        public string GetContactMarqueTel3() { return (string)_ContactMarque["tel3"]; }
        public string GetContactMarqueFax() { return (string)_ContactMarque["fax"]; }
        public string GetContactMarqueMail1() { return (string)_ContactMarque["mail1"]; }
        public string GetContactMarqueMail2() { return (string)_ContactMarque["mail2"]; }
        /// <summary>
        /// Casts straight to long, so a null no_pays throws; ListCheckData tests for null before
        /// calling this.
        /// </summary>
        public long GetContactMarqueNoPays() { return (long)_ContactMarque["no_pays"]; }
        /// <summary>
        /// A null no_marque gives 0, which ListCheckData reads as no brand.
        /// </summary>
        public long GetContactMarqueNoMarque() { object val = _ContactMarque["no_marque"]; if (val == null) return 0; return (long)val; }
        /// <summary>
        /// Unboxes the column as int and widens it to long; a value boxed as any other type throws
        /// InvalidCastException.
        /// </summary>
        public long GetContactMarqueQuarantaine() { return (int)_ContactMarque["quarantaine"]; }

        /// <summary>
        /// A null argument to any of these text setters throws before anything is written.
        /// </summary>
        public void SetContactMarqueNom(string Nom) { _ContactMarque["nom"] = Nom.Trim().ToLower(); }
        public void SetContactMarquePrenom(string Prenom) { _ContactMarque["prenom"] = Prenom.Trim().ToLower(); }
        public void SetContactMarqueAdresse1(string Adresse1) { _ContactMarque["adresse1"] = Adresse1.Trim(); }
        public void SetContactMarqueAdresse2(string Adresse2) { _ContactMarque["adresse2"] = Adresse2.Trim(); }
        public void SetContactMarqueAdresse3(string Adresse3) { _ContactMarque["adresse3"] = Adresse3.Trim(); }
        public void SetContactMarqueCodePostal(string Code_Postal) { _ContactMarque["code_postal"] = Code_Postal.Trim().ToLower(); }
        public void SetContactMarqueVille(string Ville) { _ContactMarque["ville"] = Ville.Trim().ToLower(); }
        public void SetContactMarqueTel1(string Tel1) { _ContactMarque["tel1"] = Tel1.Trim().ToLower(); }
        public void SetContactMarqueTel2(string Tel2) { _ContactMarque["tel2"] = Tel2.Trim().ToLower(); }
        public void SetContactMarqueTel3(string Tel3) { _ContactMarque["tel3"] = Tel3.Trim().ToLower(); }
        public void SetContactMarqueFax(string Fax) { _ContactMarque["fax"] = Fax.Trim().ToLower(); }
        public void SetContactMarqueMail1(string Mail1) { _ContactMarque["mail1"] = Mail1.Trim().ToLower(); }
        public void SetContactMarqueMail2(string Mail2) { _ContactMarque["mail2"] = Mail2.Trim().ToLower(); }

        public void SetContactMarqueNoPays(long No_Pays) { _ContactMarque["no_pays"] = No_Pays; }
        /// <summary>
        /// Reads the pays row matching No_Pays through a separate table object that uses this
        /// object's _ContexteCMetier, then attaches it as the "pays" child; 33 gives the filter
        /// "pays.no_pays = 33". The no_pays column itself is not written here.
        /// </summary>
        public void SetContactMarqueNoPays(ContexteMetier Contexte, long No_Pays)
        {
            TClassTable ClassTablePays = new TClassTable(new Ref_Pays(), _ContexteCMetier);
            ClassTablePays.Read(Contexte, new ChampWhere("pays", string.Format("pays.no_pays = {0}", No_Pays)));
            _ContactMarque.SetTable("pays", ClassTablePays);
        }

        public void SetContactMarqueNoMarque(long No_Marque) { _ContactMarque["no_marque"] = No_Marque; }

        /// <summary>
        /// If TryParse fails, Numero stays 0: "abc" gives "contactmarque.no_contactmarque = 0",
        /// while "12" gives "... = 12".
        /// </summary>
        public static MetierContactMarque LoadFromContactMarque(ContexteMetier Contexte, string No_ContactMarque, List<PluginMetier> PluginMetiers)
        {
            MetierContactMarque Metier = new MetierContactMarque(PluginMetiers);
            long Numero;
            long.TryParse(No_ContactMarque, out Numero);
            Metier.Load(Contexte, new ChampWhere("contactmarque", string.Format("contactmarque.no_contactmarque = {0}", Numero)));
            return Metier;
        }

        /// <summary>
        /// Lists every failed check and returns an empty list when all pass. Code 1 means name and
        /// first name are both empty, code 2 means no country, and code 3 means _Marque is set with
        /// no brand.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();
            if (GetContactMarqueNom() == "" && GetContactMarquePrenom() == "") ListError.Add(1);
            // The null test must come first; || stops there, so GetContactMarqueNoPays never
            // unboxes a null.
            if (_ContactMarque["no_pays"] == null || GetContactMarqueNoPays() == 0) ListError.Add(2);
            if (_Marque && GetContactMarqueNoMarque() == 0) ListError.Add(3);
            return ListError;
        }




        /// <summary>
        /// When a table is built from this description, the handler creates a pays child under
        /// e.Parent without keeping the instance, and calls SetLecture on quarantaine with 0.
        /// </summary>
        internal class Ref_ContactMarque : TRefTable
        {
            public Ref_ContactMarque()
                : base("contactmarque")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTable(e.Parent, new Ref_Pays());
                    e.Parent.SetLecture("quarantaine", 0);
                };
            }
        }
        /// <summary>
        /// The pays table as a whole is TypeRW.Lecture, but its construction handler forces
        /// quarantaine alone to TypeRW.Ecriture.
        /// </summary>
        internal class Ref_Pays : TRefTable
        {
            public Ref_Pays()
                : base("pays")
            {
                TypeRW = TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
    }
}
