/*
 * Manages one brand record together with its contact rows and its links to suppliers. NewClass
 * builds the record tree from Ref_Marque, whose construction handler attaches the contact
 * collection, a link collection read through "lienfourmarque" and a writable link collection
 * aliased "lien", each carrying a supplier table. All getters and setters go through the shared
 * _Marque row, so NewClass must have run before any of them is used. Most setters trim and
 * lower-case strings; address lines are only trimmed. Saving a new brand with ForceFournisseur set
 * first builds a supplier from the brand's own fields, then hands off to the base save.
 */
using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
using logger;
using LoadResources;

namespace norteRo.Metier.BaseSetup
{
    public class MetierMarque : CMetier
    {
        #region Interface
        /// <summary>
        /// Root row of the brand tree, assigned only in NewClass; every accessor in the class
        /// dereferences it, so it must be set before any get or set call.
        /// </summary>
        private TClassTable _Marque = null;

        /// <summary>
        /// When true, saving a brand that is still being created also creates a supplier copied
        /// from it (see Sauvegarde and AddMarque).
        /// </summary>
        private bool _ForceFournisseur = false;
        public bool ForceFournisseur { get { return _ForceFournisseur; } set { _ForceFournisseur = value; } }

        public MetierMarque(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
        }

        /// <summary>
        /// Returns a single root table; the Ref_Marque construction handler hangs the contact and
        /// link collections under it.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Marque = new TClassTable(Parent, new Ref_Marque(), ContexteCMetier);
            return new TClassTable[] { _Marque };
        }

        #region Get
        public string GetMarqueNom() { return (string)_Marque["nom"]; }
        public string GetMarqueAdresse1() { return (string)_Marque["adresse1"]; }
        public string GetMarqueAdresse2() { return (string)_Marque["adresse2"]; }
        public string GetMarqueAdresse3() { return (string)_Marque["adresse3"]; }
        public string GetMarqueCodePostal() { return (string)_Marque["code_postal"]; }
        public string GetMarqueVille() { return (string)_Marque["ville"]; }
        public string GetMarqueTel1() { return (string)_Marque["tel1"]; }
        public string GetMarqueTel2() { return (string)_Marque["tel2"]; }
        public string GetMarqueFax() { return (string)_Marque["fax"]; }
        public string GetMarqueMailSC() { return (string)_Marque["mail_sc"]; }
        public string GetMarqueMailSL() { return (string)_Marque["mail_sl"]; }
        public string GetMarqueMailSU() { return (string)_Marque["mail_su"]; }
        /// <summary>
        /// A missing country number reads as 0; the fallback is a boxed long (0L) so the unboxing
        /// cast to Int64 still succeeds, and ListCheckData treats 0 as "no country".
        /// </summary>
        public Int64 GetMarqueNoPays() { return (Int64)(_Marque["no_pays"] ?? 0L); }
        /// <summary>
        /// A null brand number reads as 0, e.g. on a brand that has not yet been saved.
        /// </summary>
        public Int64 GetMarqueNoMarque() { object o = _Marque["no_marque"]; return o == null ? 0 : (Int64)o; }
        /// <summary>
        /// Returned untyped because the column may hold null as well as a long;
        /// SetMarqueNoFournisseur keeps it to those two cases.
        /// </summary>
        public object GetMarqueNoFournisseur() { return _Marque["no_fournisseur"]; }

        /// <summary>
        /// Contact accessors index the contact collection by the MagicNumber from AddContactMarque
        /// or ContactMarque.MagicRef and cast the column straight to its type.
        /// </summary>
        public string GetContactMarqueNom(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["nom"]; }
        public string GetContactMarquePrenom(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["prenom"]; }
        public string GetContactMarqueAdresse1(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse1"]; }
        public string GetContactMarqueAdresse2(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse2"]; }
        public string GetContactMarqueAdresse3(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse3"]; }
        public string GetContactMarqueCodePostal(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["code_postal"]; }
        public string GetContactMarqueVille(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["ville"]; }
        public string GetContactMarqueTel1(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel1"]; }
        public string GetContactMarqueTel2(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel2"]; }
        public string GetContactMarqueTel3(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel3"]; }
        public string GetContactMarqueFax(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["fax"]; }
        public string GetContactMarqueMail1(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["mail1"]; }
        public string GetContactMarqueMail2(MagicNumber MagicContactMarque) { return (string)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["mail2"]; }
        /// <summary>
        /// Unlike GetMarqueNoPays, this casts the column directly to Int64 with no default applied
        /// when it holds null.
        /// </summary>
        public Int64 GetContactMarqueNoPays(MagicNumber MagicContactMarque) { return (Int64)((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["no_pays"]; }

        /// <summary>
        /// Walks the displayed contact rows and keeps only those whose quarantaine value is
        /// DeQuarantaine; every other row is marked deleted as it is met. Calling this getter,
        /// including from ListCheckData, therefore changes what will be saved.
        /// </summary>
        public List<ContactMarque> GetContactMarque()
        {
            List<ContactMarque> TabContactMarque = new List<ContactMarque>();
            foreach (TClassTable t in _Marque.GetTables("contactmarque").A_Afficher)
            {
                TClassTable Item = t;
                if ((TypeQuarantaine)Item["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    TabContactMarque.Add(new ContactMarque(t));
                else
                    t.Delete();
            }
            return TabContactMarque;
        }
        public ContactMarque GetContactMarque(MagicNumber MagicContactMarque)
        {
            return new ContactMarque(((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]);
        }
        /// <summary>
        /// Lists the supplier numbers of every link row not removed (out of quarantine) as text, in
        /// table order. When there is no link the list is empty.
        /// </summary>
        public List<string> GetFournisseur()
        {
            List<string> Fournisseur = new List<string>();
            foreach (TClassTable t in _Marque.GetTables("lienfourmarque").A_Afficher)
            {
                Fournisseur.Add(t["no_fournisseur"].ToString());
            }
            return Fournisseur;
        }
        #endregion

        #region Set
        /// <summary>
        /// Adds a link row to the "lienfourmarque" collection holding only the supplier number, and
        /// returns its MagicNumber so the caller can delete it later with
        /// DeleteFournisseur(MagicNumber).
        /// </summary>
        public MagicNumber AddFournisseur(Int64 No_Fournisseur)
        {
            TClassTables lien = _Marque.GetTables("lienfourmarque");
            TClassTable fournisseur = lien.AddNewClassTable();
            fournisseur["no_fournisseur"] = No_Fournisseur;
            return fournisseur.MagicNumber;
        }

        /// <summary>
        /// Adds an empty contact row; fill it through the SetContactMarque* methods using the
        /// returned MagicNumber.
        /// </summary>
        public MagicNumber AddContactMarque()
        {
            TClassTables contact_Marque = _Marque.GetTables("contactmarque");
            TClassTable c_Marque = contact_Marque.AddNewClassTable();
            return c_Marque.MagicNumber;
        }
        public void DeleteContactMarque(MagicNumber MagicContactMarque)
        {
            _Marque.GetTables("contactmarque").Delete(MagicContactMarque);
        }
        /// <summary>
        /// Removes only the first link row whose supplier number matches, e.g. links to 7, 9, 7 and
        /// input 7 leave 9, 7. When nothing matches, nothing happens.
        /// </summary>
        public void DeleteFournisseur(Int64 No_Fournisseur)
        {
            MagicNumber r = null;
            foreach (TClassTable t in ((TClassTable)_Marque.GetTables("lienfourmarque")))
            {
                TClassTable f = t;
                // Each row's no_fournisseur is unboxed as Int64, so every link row visited before
                // a match must hold a long there.
                if ((Int64)f["no_fournisseur"] == No_Fournisseur)
                {
                    r = t.MagicNumber;
                    break;
                }
            }
            // The delete waits until after the loop, so the collection is not changed while it is
            // being enumerated.
            if (r != null) _Marque.GetTables("lienfourmarque").Delete(r);
        }
        public void DeleteFournisseur(MagicNumber MagicFournisseur)
        {
            _Marque.GetTables("lienfourmarque").Delete(MagicFournisseur);
        }
        /// <summary>
        /// Input must be non-null because Trim is called on it; "  Foo " is stored as "foo". The
        /// ListCheckData name check then compares against "".
        /// </summary>
        public void SetMarqueNom(string Nom) { _Marque["nom"] = Nom.Trim().ToLower(); }
        /// <summary>
        /// Address lines keep their case and are only trimmed, unlike the other string setters.
        /// </summary>
        public void SetMarqueAdresse1(string Adresse1) { _Marque["adresse1"] = Adresse1.Trim(); }
        public void SetMarqueAdresse2(string Adresse2) { _Marque["adresse2"] = Adresse2.Trim(); }
        public void SetMarqueAdresse3(string Adresse3) { _Marque["adresse3"] = Adresse3.Trim(); }
        public void SetMarqueCodePostal(string Code_Postal) { _Marque["code_postal"] = Code_Postal.Trim().ToLower(); }
        public void SetMarqueVille(string Ville) { _Marque["ville"] = Ville.Trim().ToLower(); }
        public void SetMarqueTel1(string Tel1) { _Marque["tel1"] = Tel1.Trim().ToLower(); }
        public void SetMarqueTel2(string Tel2) { _Marque["tel2"] = Tel2.Trim().ToLower(); }
        public void SetMarqueFax(string Fax) { _Marque["fax"] = Fax.Trim().ToLower(); }
        public void SetMarqueMailSC(string Mail_SC) { _Marque["mail_sc"] = Mail_SC.Trim().ToLower(); }
        public void SetMarqueMailSL(string Mail_SL) { _Marque["mail_sl"] = Mail_SL.Trim().ToLower(); }
        public void SetMarqueMailSU(string Mail_SU) { _Marque["mail_su"] = Mail_SU.Trim().ToLower(); }
        public void SetMarqueNoPays(Int64 No_Pays) { _Marque["no_pays"] = No_Pays; }
        public void SetMarqueNoMarque(Int64 No_Marque) { _Marque["no_marque"] = No_Marque; }
        /// <summary>
        /// Accepts only null or a boxed Int64: passing 5L stores 5, but passing 5 (an int) is not
        /// Int64 and raises the UEG_Exception.
        /// </summary>
        public void SetMarqueNoFournisseur(object No_Fournisseur) 
        {
            if (No_Fournisseur == null || No_Fournisseur is Int64)
                _Marque["no_fournisseur"] = No_Fournisseur;
            else
                throw new UEG_Exception(16777378, new object[] {
                    LoadPack.Translate("La valeur de no_fournisseur ne peut être qu'un long ou null")
                });
        }

        /// <summary>
        /// Same normalisation as the brand setters: trim plus lower case, except address lines,
        /// which are only trimmed.
        /// </summary>
        public void SetContactMarqueNom(MagicNumber MagicContactMarque, string Nom) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["nom"] = Nom.Trim().ToLower(); }
        public void SetContactMarquePrenom(MagicNumber MagicContactMarque, string Prenom) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["prenom"] = Prenom.Trim().ToLower(); }
        public void SetContactMarqueAdresse1(MagicNumber MagicContactMarque, string Adresse1) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse1"] = Adresse1.Trim(); }
        public void SetContactMarqueAdresse2(MagicNumber MagicContactMarque, string Adresse2) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse2"] = Adresse2.Trim(); }
        public void SetContactMarqueAdresse3(MagicNumber MagicContactMarque, string Adresse3) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["adresse3"] = Adresse3.Trim(); }
        public void SetContactMarqueCodePostal(MagicNumber MagicContactMarque, string Code_Postal) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["code_postal"] = Code_Postal.Trim().ToLower(); }
        public void SetContactMarqueVille(MagicNumber MagicContactMarque, string Ville) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["ville"] = Ville.Trim().ToLower(); }
        public void SetContactMarqueTel1(MagicNumber MagicContactMarque, string Tel1) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel1"] = Tel1.Trim().ToLower(); }
        public void SetContactMarqueTel2(MagicNumber MagicContactMarque, string Tel2) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel2"] = Tel2.Trim().ToLower(); }
        public void SetContactMarqueTel3(MagicNumber MagicContactMarque, string Tel3) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["tel3"] = Tel3.Trim().ToLower(); }
        public void SetContactMarqueFax(MagicNumber MagicContactMarque, string Fax) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["fax"] = Fax.Trim().ToLower(); }
        public void SetContactMarqueMail1(MagicNumber MagicContactMarque, string Mail1) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["mail1"] = Mail1.Trim().ToLower(); }
        public void SetContactMarqueMail2(MagicNumber MagicContactMarque, string Mail2) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["mail2"] = Mail2.Trim().ToLower(); }
        public void SetContactMarqueNoPays(MagicNumber MagicContactMarque, Int64 No_Pays) { ((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque]["no_pays"] = No_Pays; }

        /// <summary>
        /// Wraps the contact row in its own business object, which ListCheckData uses to run the
        /// contact's checks.
        /// </summary>
        public MetierContactMarque CreateMetierContactMarque(MagicNumber MagicContactMarque)
        {
            return new MetierContactMarque(((TClassTable)_Marque.GetTables("contactmarque"))[MagicContactMarque], null);
        }
        #endregion

        /// <summary>
        /// Builds a brand object and loads one brand by number. The string is parsed to Int64
        /// first, so only the parsed number goes into the where text; unparsable input such as
        /// "abc" leaves 0 and loads with "marque.no_marque = 0".
        /// </summary>
        public static MetierMarque LoadFromMarque(ContexteMetier Contexte, String No_Marque, List<PluginMetier> PluginMetiers)
        {
            MetierMarque m = new MetierMarque(PluginMetiers);
            ///  Chargement des données à partir du Marque
            Int64 NoMarque;
            Int64.TryParse(No_Marque, out NoMarque);
            m.Load(Contexte, new ChampWhere("marque", String.Format("marque.no_marque = {0}", NoMarque), "", ""));
            return m;
        }

        /// <summary>
        /// Adding the supplier before the base save lets the new link and supplier rows be saved
        /// together with the brand.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload)
        {
            if (_Marque.IsCreation && _ForceFournisseur)
            {
                AddMarque();
            }
            
            base.Sauvegarde(ContexteMetier, Reload);
        }

        /// <summary>
        /// Creates a supplier mirroring the brand, through the writable "lien" link collection, so
        /// that it is saved with the new brand.
        /// </summary>
        private void AddMarque()
        {
            TClassTables TabCopieNomenc = _Marque.GetTables("lien");
            // Runs only when the "lien" collection is still empty, so a brand already linked there
            // does not get a second copied supplier.
            if (TabCopieNomenc.Count == 0)
            {
                TClassTable Fournisseur = TabCopieNomenc.AddNewClassTable();
                // The new link row's "fournisseur" table is the writable supplier built by
                // Ref_FournisseurW.
                TClassTable FournisseurInsert = Fournisseur.GetTable("fournisseur");
                // Values come from the brand getters, so they are already in the trimmed or
                // lower-cased form the brand setters stored.
                FournisseurInsert["nom"] = GetMarqueNom();
                FournisseurInsert["adresse1"] = GetMarqueAdresse1();
                FournisseurInsert["adresse2"] = GetMarqueAdresse2();
                FournisseurInsert["adresse3"] = GetMarqueAdresse3();
                FournisseurInsert["code_postal"] = GetMarqueCodePostal();
                FournisseurInsert["ville"] = GetMarqueVille();
                FournisseurInsert["tel1"] = GetMarqueTel1();
                FournisseurInsert["tel2"] = GetMarqueTel2();
                FournisseurInsert["fax"] = GetMarqueFax();
                FournisseurInsert["mail_sc"] = GetMarqueMailSC();
                FournisseurInsert["mail_sl"] = GetMarqueMailSL();
                FournisseurInsert["mail_su"] = GetMarqueMailSU();
                FournisseurInsert["no_pays"] = GetMarqueNoPays();
                FournisseurInsert["code_compta"] = "";
                FournisseurInsert["code_client"] = "";
                // The brand number is copied through the field-data accessors rather than the
                // indexer, tying the supplier to this brand's no_marque.
                FournisseurInsert.SetChampDonnee("no_marque", _Marque.GetChampDonnee("no_marque"));
            }
        }

        /// <summary>
        /// Gathers error codes: 1 when the name is exactly the empty string (a null name does not
        /// equal "" and adds nothing), 2 when the country number is 0, then each kept contact's own
        /// codes. Example: empty name, country null, one contact reporting 3 gives [1, 2, 3].
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> resultat = new List<int>();

            if (GetMarqueNom() == "")
                resultat.Add(1);
            if (GetMarqueNoPays() == 0)
                resultat.Add(2);

            // Goes through GetContactMarque, so contacts that are not DeQuarantaine are marked
            // deleted here and are not checked.
            foreach (ContactMarque ContactMarque in GetContactMarque())
            {
                MetierContactMarque MetierContactMarque = CreateMetierContactMarque(ContactMarque.MagicRef);
                resultat.AddRange(MetierContactMarque.ListCheckData());
            }            

            return resultat;
        }
        #endregion

        #region Class_Support
        /// <summary>
        /// Read-only view over one contact row, returned by GetContactMarque; MagicRef links it
        /// back to the MagicNumber-based accessors of the parent.
        /// </summary>
        public class ContactMarque : AutoMetierData, IContact
        {
            private TClassTable _ContactMarque;
            public MagicNumber MagicRef { get { return _ContactMarque.MagicNumber; } }
            internal ContactMarque(TClassTable ContactMarque)
                : base(ContactMarque)
            {
                _ContactMarque = ContactMarque;
            }
            public string Nom { get { return (String)_ContactMarque["nom"]; } }
            public string Prenom { get { return (String)_ContactMarque["prenom"]; } }
            public string Adresse1 { get { return (String)_ContactMarque["adresse1"]; } }
            public string Adresse2 { get { return (String)_ContactMarque["adresse2"]; } }
            public string Adresse3 { get { return (String)_ContactMarque["adresse3"]; } }
            public string Code_Postal { get { return (String)_ContactMarque["code_postal"]; } }
            public string Ville { get { return (String)_ContactMarque["ville"]; } }
            /// <summary>
            /// Country and province come from the "pays" table joined to the contact row, not from
            /// columns of the contact itself.
            /// </summary>
            public string Pays { get { return (string)_ContactMarque.GetTable("pays")["pays"]; } }
            public string Province { get { return (string)_ContactMarque.GetTable("pays")["province"]; } }
            public string Tel1 { get { return (String)_ContactMarque["tel1"]; } }
            public string Tel2 { get { return (String)_ContactMarque["tel2"]; } }
            public string Tel3 { get { return (String)_ContactMarque["tel3"]; } }
            public string Fax { get { return (String)_ContactMarque["fax"]; } }
            public string Mail1 { get { return (String)_ContactMarque["mail1"]; } }
            public string Mail2 { get { return (String)_ContactMarque["mail2"]; } }
            public TypeQuarantaine Quarantaine { get { return (TypeQuarantaine)_ContactMarque["quarantaine"]; } }
        }

        #region Reftable
        /// <summary>
        /// Describes the "marque" table; its construction handler is static and shared, so every
        /// instance attaches the same three child collections.
        /// </summary>
        private class Ref_Marque : TRefTable
        {
            private static EventHandler<EventArgsConstruction> ec = delegate(object sender, EventArgsConstruction e)
            {
                new TClassTables(e.Parent, new MetierContactMarque.Ref_ContactMarque());
                new TClassTables(e.Parent, new Ref_LienFourMarqueR());
                new TClassTables(e.Parent, new Ref_LienFourMarqueW());
                // Gives the quarantaine column write access on the brand row.
                e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
            };
            public Ref_Marque()
                : base("marque")
            {
                this.EvConstruction += ec;
            }
        }
        
        /// <summary>
        /// Link rows read under the table's own name "lienfourmarque"; GetFournisseur,
        /// AddFournisseur and DeleteFournisseur use this collection.
        /// </summary>
        private class Ref_LienFourMarqueR : TRefTable
        {
            private static EventHandler<EventArgsConstruction> ee = delegate(object sender, EventArgsConstruction e)
            {
                new TClassTable(e.Parent, new Ref_FournisseurR());
            };
            public Ref_LienFourMarqueR()
                : base("lienfourmarque")
            {
                this.TypeInsWrite = TypeInsWrite.Lien;
                this.EvConstruction += ee;
            }
        }

        /// <summary>
        /// Supplier joined under the alias "fou" with table-level read access.
        /// </summary>
        private class Ref_FournisseurR : TRefTable
        {
            private static EventHandler<EventArgsConstruction> eg = delegate(object sender, EventArgsConstruction e)
            {
                // Order matters: every column is first set to write, then no_fournisseur alone is
                // set back to read.
                e.Parent.Comportement.ForceAll(TypeRW.Ecriture);
                e.Parent.Comportement.Force(TypeRW.Lecture, "no_fournisseur");                
            };
            public Ref_FournisseurR()
                : base("fournisseur", "fou")
            {
                this.TypeRW = TypeRW.Lecture;
                this.EvConstruction += eg;
            }
        }
        
        /// <summary>
        /// Second mapping of the same link table, aliased "lien" and readable and writable;
        /// AddMarque inserts through it.
        /// </summary>
        private class Ref_LienFourMarqueW : TRefTable
        {
            private static EventHandler<EventArgsConstruction> ei = delegate(object sender, EventArgsConstruction e)
            {
                new TClassTable(e.Parent, new Ref_FournisseurW());
            };
            public Ref_LienFourMarqueW()
                : base("lienfourmarque", "lien")
            {
                this.TypeInsWrite = TypeInsWrite.Lien;
                this.TypeRW = TypeRW.LectureEcriture;
                this.EvConstruction += ei;
            }
        }

        /// <summary>
        /// Supplier under its own name, read and write, with quarantaine forced to write; it is the
        /// table that AddMarque fills.
        /// </summary>
        private class Ref_FournisseurW : TRefTable
        {
            private static EventHandler<EventArgsConstruction> ek = delegate(object sender, EventArgsConstruction e)
            {
                e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");                
            };
            public Ref_FournisseurW()
                : base("fournisseur")
            {
                this.TypeRW = TypeRW.LectureEcriture;
                this.EvConstruction += ek;
            }
        }
        #endregion
        #endregion        
    }
}
