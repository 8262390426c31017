/*
 * Wraps one contactfournisseur row behind typed getters and setters, trimming text and lowercasing
 * most of it on write, then checks required fields through ListCheckData. NewClass creates the
 * row's table, and the construction event of Ref_ContactFournisseur links a read-only pays table
 * and sets quarantaine to 0. The internal constructor instead adopts a table supplied by its
 * caller and sets _Fournisseur, which adds the supplier-number check to validation.
 * LoadFromContactFournisseur parses an id string and loads the matching row. Every accessor goes
 * through _ContactFournisseur, so one of the two table-creating paths must run before any of them.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepMetier;
using RepMetier.Collection;
using DalvaFen;
using LienSGBDM;

namespace norteRo.Metier.BaseSetup
{
    //! \ingroup CMetier
    //! \brief Definition des contacts fournisseurs
    public class MetierContactFournisseur : CMetier
    {
        #region private
        /// <summary>
        /// Shared by every getter and setter; it stays null until NewClass or the internal
        /// constructor assigns it, so an accessor called earlier throws NullReferenceException.
        /// </summary>
        private TClassTable _ContactFournisseur = null;
        /// <summary>
        /// Only the internal constructor sets this to true, and only then does ListCheckData
        /// require a non-zero no_fournisseur.
        /// </summary>
        private bool _Fournisseur = false;
        #endregion private

        #region construction
        public MetierContactFournisseur(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
        }

        /// <summary>
        /// Adopts a table owned by the caller instead of building one, and sets ClassTables to that
        /// single table.
        /// </summary>
        internal MetierContactFournisseur(TClassTable ClassTable, List<PluginMetier> PluginMetiers)
            : base(PluginMetiers, false)
        {
            _Fournisseur = true;
            _ContactFournisseur = ClassTable;
            ClassTables = new TClassTable[] { _ContactFournisseur };
        }
        #endregion construction

        #region class
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // The Ref_ContactFournisseur passed here adds the pays table and the quarantaine value
            // of 0 when the table is constructed.
            _ContactFournisseur = new TClassTable(Parent, new Ref_ContactFournisseur(), ContexteCMetier);

            return new TClassTable[] { _ContactFournisseur };
        }

        #region Get
        public string GetContactFournisseurNom()
        {
            // Each text getter casts the stored field straight to string, so a field holding
            // another type throws InvalidCastException.
            return (string)_ContactFournisseur["nom"];
        }

        public string GetContactFournisseurPrenom()
        {
            return (string)_ContactFournisseur["prenom"];
        }

        public string GetContactFournisseurAdresse1()
        {
            return (string)_ContactFournisseur["adresse1"];
        }

        public string GetContactFournisseurAdresse2()
        {
            return (string)_ContactFournisseur["adresse2"];
        }

        public string GetContactFournisseurAdresse3()
        {
            return (string)_ContactFournisseur["adresse3"];
        }

        public string GetContactFournisseurCodePostal()
        {
            return (string)_ContactFournisseur["code_postal"];
        }

        public string GetContactFournisseurVille()
        {
            return (string)_ContactFournisseur["ville"];
        }

        public string GetContactFournisseurTel1()
        {
            return (string)_ContactFournisseur["tel1"];
        }

        public string GetContactFournisseurTel2()
        {
            return (string)_ContactFournisseur["tel2"];
        }

        public string GetContactFournisseurTel3()
        {
            return (string)_ContactFournisseur["tel3"];
        }

        public string GetContactFournisseurFax()
        {
            return (string)_ContactFournisseur["fax"];
        }

        public string GetContactFournisseurMail1()
        {
            return (string)_ContactFournisseur["mail1"];
        }

        public string GetContactFournisseurMail2()
        {
            return (string)_ContactFournisseur["mail2"];
        }

        public long GetContactFournisseurNoPays()
        {
            // Like the supplier number, a null no_pays reads as 0.
            object Value = _ContactFournisseur["no_pays"];
            return Value == null ? 0 : (long)Value;
        }

        public long GetContactFournisseurNoFournisseur()
        {
            object Value = _ContactFournisseur["no_fournisseur"];
            // A null no_fournisseur reads as 0, which ListCheckData treats as a missing supplier
            // when _Fournisseur is set.
            return Value == null ? 0 : (long)Value;
        }

        public long GetContactFournisseurQuarantaine()
        {
            // Unboxes as int and widens to long, so the field must hold an int;
            // Ref_ContactFournisseur starts it at 0.
            return (int)_ContactFournisseur["quarantaine"];
        }
        #endregion Get

        #region Set
        public void SetContactFournisseurNom(string Nom)
        {
            // Trims and lowercases, so " Dupont " is stored as "dupont"; a null argument throws
            // from Trim.
            _ContactFournisseur["nom"] = Nom.Trim().ToLower();
        }

        public void SetContactFournisseurPrenom(string Prenom)
        {
            _ContactFournisseur["prenom"] = Prenom.Trim().ToLower();
        }

        public void SetContactFournisseurAdresse1(string Adresse1)
        {
            // Address lines are trimmed but keep their case, unlike name, city, phone and mail
            // fields.
            _ContactFournisseur["adresse1"] = Adresse1.Trim();
        }

        public void SetContactFournisseurAdresse2(string Adresse2)
        {
            _ContactFournisseur["adresse2"] = Adresse2.Trim();
        }

        public void SetContactFournisseurAdresse3(string Adresse3)
        {
            _ContactFournisseur["adresse3"] = Adresse3.Trim();
        }

        public void SetContactFournisseurCodePostal(string Code_Postal)
        {
            // Postal code, city, phones, fax and mail all get the same trim and lowercase, so "AB1
            // 2CD " becomes "ab1 2cd".
            _ContactFournisseur["code_postal"] = Code_Postal.Trim().ToLower();
        }

        public void SetContactFournisseurVille(string Ville)
        {
            _ContactFournisseur["ville"] = Ville.Trim().ToLower();
        }

        public void SetContactFournisseurTel1(string Tel1)
        {
            _ContactFournisseur["tel1"] = Tel1.Trim().ToLower();
        }

        public void SetContactFournisseurTel2(string Tel2)
        {
            _ContactFournisseur["tel2"] = Tel2.Trim().ToLower();
        }

        public void SetContactFournisseurTel3(string Tel3)
        {
            _ContactFournisseur["tel3"] = Tel3.Trim().ToLower();
        }

        public void SetContactFournisseurFax(string Fax)
        {
            _ContactFournisseur["fax"] = Fax.Trim().ToLower();
        }

        public void SetContactFournisseurMail1(string Mail1)
        {
            _ContactFournisseur["mail1"] = Mail1.Trim().ToLower();
        }

        public void SetContactFournisseurMail2(string Mail2)
        {
            _ContactFournisseur["mail2"] = Mail2.Trim().ToLower();
        }

        public void SetContactFournisseurNoPays(long No_Pays)
        {
            // Stores the id as given, without checking that a matching pays row exists.
            _ContactFournisseur["no_pays"] = No_Pays;
        }

        /// <summary>
        /// Reads the pays row for the id and attaches it to the contact table through SetTable; for
        /// id 33 the where clause is "pays.no_pays = 33".
        /// </summary>
        public void SetContactFournisseurNoPays(ContexteMetier Contexte, long No_Pays)
        {
            // Uses the base class context _ContexteCMetier, while the read itself runs in the
            // Contexte passed by the caller.
            TClassTable Pays = new TClassTable(new Ref_Pays(), _ContexteCMetier);
            Pays.Read(Contexte, new ChampWhere("pays", string.Format("pays.no_pays = {0}", No_Pays)));

            _ContactFournisseur.SetTable("pays", Pays);
        }


        public void SetContactFournisseurNoFournisseur(long No_Fournisseur)
        {
            _ContactFournisseur["no_fournisseur"] = No_Fournisseur;
        }
        #endregion Set

        /// <summary>
        /// Builds a fresh instance through the public constructor and loads one row selected by its
        /// number.
        /// </summary>
        public static MetierContactFournisseur LoadFromContactFournisseur(ContexteMetier Contexte, string No_ContactFournisseur, List<PluginMetier> PluginMetiers)
        {
            MetierContactFournisseur ContactFournisseur = new MetierContactFournisseur(PluginMetiers);
            long NoContactFournisseur;
            // The TryParse result is ignored, so "42" loads row 42 while "abc" or an empty string
            // leaves 0 and queries no_contactfournisseur = 0.
            long.TryParse(No_ContactFournisseur, out NoContactFournisseur);
            ContactFournisseur.Load(Contexte, new ChampWhere("contactfournisseur", string.Format("contactfournisseur.no_contactfournisseur = {0}", NoContactFournisseur)));
            return ContactFournisseur;
        }
        #endregion //class

        #region vérification
        /// <summary>
        /// Returns one ErrorCheckData code per failed rule; an empty list means the contact passes.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ErreurList = new List<int>();

            //---------controle Nom & Prenom------------*/
            if (GetContactFournisseurNom() == string.Empty && GetContactFournisseurPrenom() == string.Empty)
                ErreurList.Add((int)ErrorCheckData.Code.NomContactFournisseur);

            //---------controle pays------------*/
            if (GetContactFournisseurNoPays() == 0)
                ErreurList.Add((int)ErrorCheckData.Code.PaysContactFournisseur);

            //---------controle no_fournisseur------------*/
            if (_Fournisseur && GetContactFournisseurNoFournisseur() == 0)
                ErreurList.Add((int)ErrorCheckData.Code.FournisseurContactFournisseur);

            return ErreurList;
        }
        #endregion

        #region internal class
        /// <summary>
        /// Maps to the contactfournisseur table; at construction it attaches a Ref_Pays child under
        /// the new table and gives quarantaine a read value of 0.
        /// </summary>
        internal class Ref_ContactFournisseur: TRefTable
        {
            public Ref_ContactFournisseur()
                : base("contactfournisseur")
            {
                EvConstruction += (sender, e) =>
                    {
                        //Liens avec les autres tables
                        new TClassTable(e.Parent, new Ref_Pays());

                        //Initialisation Quarantaine
                        e.Parent.SetLecture("quarantaine", 0);
                    };
            }
        }

        /// <summary>
        /// Maps the pays table as read-only, so the linked country row is read but never written
        /// through this class.
        /// </summary>
        internal class Ref_Pays : TRefTable
        {
            public Ref_Pays()
                : base("pays")
            {
                TypeRW = TypeRW.Lecture;

                EvConstruction += (sender, e) =>
                    {
                        //Protège l'écriture dans les champs Id
                        e.Parent.Comportement.Force(TypeRW.Aucun, new string[] { "quarantaine" });
                    };
            }
        }
        #endregion internal class
    }
}
