/*
 * Wraps one supplier row tree: a root "fournisseur" row plus its child collections of contacts and
 * supplier-to-brand links, all reached through the single TClassTable held in _Fournisseur.
 * _Fournisseur stays null until NewClass runs, so every getter, setter, add and delete needs a
 * loaded or created object first. Getters read columns by name, and setters trim and usually
 * lowercase text before writing. LoadFromFournisseur builds and loads an instance by supplier
 * number. Sauvegarde can first create a brand linked to a new supplier before the base save. The
 * nested Ref_ classes declare the table layout and column read/write behaviour through their
 * EvConstruction handlers.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using uEG = logger.UEG_Exception;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Business object for one supplier. The base class drives loading and saving, and this class
    /// exposes typed access to the columns and child rows of the tree built by NewClass.
    /// </summary>
    public class MetierFournisseur : CMetier
    {
        /// <summary>
        /// Root "fournisseur" row. Null until NewClass assigns it, and dereferenced by every
        /// accessor below, so calling one before that throws NullReferenceException.
        /// </summary>
        private TClassTable _Fournisseur = null;
        /// <summary>
        /// When true, and the supplier row is still a creation, Sauvegarde adds a brand row built
        /// from the supplier's own fields.
        /// </summary>
        private bool _ForceMarque = false;
        
        public bool ForceMarque { get { return _ForceMarque; } set { _ForceMarque = value; } }

        
        /// <summary>
        /// Sets TransactionClient and RepPriorities right after the base constructor has taken the
        /// plugin list.
        /// </summary>
        public MetierFournisseur(List<PluginMetier> PluginMetiers)
            : base(PluginMetiers)
        {
            TransactionClient = false;
            RepPriorities = RepPriorities.Local;
        }


        /// <summary>
        /// Builds the root row from Ref_Fournisseur, whose construction handler also attaches the
        /// contact and brand-link collections. The row is kept in _Fournisseur and returned as a
        /// one-element array.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Fournisseur = new TClassTable(Parent, new Ref_Fournisseur(), ContexteCMetier);
            return new TClassTable[] { _Fournisseur };
        }
        
        
        /// <summary>
        /// String getters cast the raw column value directly. A null column comes back as null, and
        /// a non-string value throws InvalidCastException.
        /// </summary>
        public string GetFournisseurNom()
        {
            return (string)_Fournisseur["nom"];
        }
        public string GetFournisseurAdresse1()
        {
            return (string)_Fournisseur["adresse1"];
        }        
        public string GetFournisseurAdresse2()
        {
            return (string)_Fournisseur["adresse2"];
        }        
        public string GetFournisseurAdresse3()
        {
            return (string)_Fournisseur["adresse3"];
        }        
        public string GetFournisseurCodePostal()
        {
            return (string)_Fournisseur["code_postal"];
        }        
        public string GetFournisseurVille()
        {
            return (string)_Fournisseur["ville"];
        }        
        public string GetFournisseurTel1()
        {
            return (string)_Fournisseur["tel1"];
        }        
        public string GetFournisseurTel2()
        {
            return (string)_Fournisseur["tel2"];
        }        
        public string GetFournisseurFax()
        {
            return (string)_Fournisseur["fax"];
        }
        public string GetFournisseurMailSC()
        {
            return (string)_Fournisseur["mail_sc"];
        }
        public string GetFournisseurMailSL()
        {
            return (string)_Fournisseur["mail_sl"];
        }
        public string GetFournisseurMailSU()
        {
            return (string)_Fournisseur["mail_su"];
        }
        /// <summary>
        /// A null no_pays is turned into 0 by the ?? operator. A boxed value that is not exactly a
        /// long still throws, because unboxing needs the exact type.
        /// </summary>
        public long GetFournisseurNoPays()
        {
            return (long)(_Fournisseur["no_pays"] ?? 0L);
        }
        /// <summary>
        /// Same null-to-zero rule as GetFournisseurNoPays, written as an explicit test.
        /// </summary>
        public long GetFournisseurNoFournisseur()
        {
            object Result = _Fournisseur["no_fournisseur"];
            return Result == null ? 0L : (long)Result;
        }
        /// <summary>
        /// Returned as object so that a null brand number survives. SetFournisseurNoMarque only
        /// ever stores a long or null here.
        /// </summary>
        public object GetFournisseurNoMarque()
        {
            return _Fournisseur["no_marque"];
        }
        /// <summary>
        /// Unboxing a null column to decimal throws NullReferenceException. Ref_Fournisseur gives
        /// franco a read default of 0.0m, but mult has no such default.
        /// </summary>
        public decimal GetFournisseurMulti()
        {
            return (decimal)_Fournisseur["mult"];
        }
        public decimal GetFournisseurFranco()
        {
            return (decimal)_Fournisseur["franco"];
        }
        public string GetFournisseurCodeCompta()
        {
            return (string)_Fournisseur["code_compta"];
        }
        public string GetFournisseurCodeClient()
        {
            return (string)_Fournisseur["code_client"];
        }
        /// <summary>
        /// Contact getters look up a child of the "contactfournisseur" collection by its
        /// MagicNumber and cast one column, with the same null and cast rules as the supplier
        /// getters.
        /// </summary>
        public string GetContactFournisseurNom(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["nom"];
        }
        public string GetContactFournisseurPrenom(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["prenom"];
        }
        public string GetContactFournisseurAdresse1(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse1"];
        }
        public string GetContactFournisseurAdresse2(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse2"];
        }
        public string GetContactFournisseurAdresse3(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse3"];
        }
        public string GetContactFournisseurCodePostal(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["code_postal"];
        }
        public string GetContactFournisseurVille(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["ville"];
        }
        public string GetContactFournisseurTel1(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel1"];
        }
        public string GetContactFournisseurTel2(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel2"];
        }
        public string GetContactFournisseurTel3(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel3"];
        }
        public string GetContactFournisseurFax(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["fax"];
        }
        public string GetContactFournisseurMail1(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["mail1"];
        }
        public string GetContactFournisseurMail2(MagicNumber MagicContactFournisseur)
        {
            return (string)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["mail2"];
        }
        /// <summary>
        /// Unlike GetFournisseurNoPays, there is no null fallback, so a contact with no no_pays
        /// makes this unboxing throw.
        /// </summary>
        public long GetContactFournisseurNoPays(MagicNumber MagicContactFournisseur)
        {
            return (long)_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["no_pays"];
        }


        /// <summary>
        /// Walks the displayable contacts and keeps only those whose quarantaine equals
        /// DeQuarantaine. Every other contact is marked deleted as a side effect of the call.
        /// Example: three contacts, one in another quarantine state, gives a list of two and one
        /// Delete call. ListCheckData calls this, so validation also deletes those rows.
        /// </summary>
        public List<ContactFournisseur> GetContactFournisseur()
        {
            List<ContactFournisseur> Liste = new List<ContactFournisseur>();
            foreach(TClassTable CT in _Fournisseur.GetTables("contactfournisseur").A_Afficher)
                if ((TypeQuarantaine)CT["quarantaine"] == TypeQuarantaine.DeQuarantaine)
                    Liste.Add(new ContactFournisseur(CT));
                else
                    CT.Delete();
            return Liste;
        }
        /// <summary>
        /// Wraps the contact with this MagicNumber directly, with no quarantine filter and no
        /// deletion.
        /// </summary>
        public ContactFournisseur GetContactFournisseur(MagicNumber MagicContactFournisseur)
        {
            return new ContactFournisseur(_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]);
        }
        /// <summary>
        /// Returns each displayable link's no_marque as text. A null no_marque would throw
        /// NullReferenceException at ToString.
        /// </summary>
        public List<string> GetMarques()
        {
            List<string> Marques = new List<string>();
            foreach (TClassTable CT in _Fournisseur.GetTables("lienfourmarque").A_Afficher)
                Marques.Add(CT["no_marque"].ToString());
            return Marques;
        }




        /// <summary>
        /// Adds a supplier-to-brand link row holding the given brand number. The returned
        /// MagicNumber can be passed to DeleteMarque(MagicNumber).
        /// </summary>
        public MagicNumber AddMarque(long No_Marque)
        {
            TClassTables CTs = _Fournisseur.GetTables("lienfourmarque");
            TClassTable CT = CTs.AddNewClassTable();
            CT["no_marque"] = No_Marque;
            return CT.MagicNumber;
        }
        /// <summary>
        /// Adds an empty contact row. Its fields are filled afterwards through the
        /// SetContactFournisseur methods, using the returned MagicNumber.
        /// </summary>
        public MagicNumber AddContactFournisseur()
        {
            TClassTables CTs = _Fournisseur.GetTables("contactfournisseur");
            TClassTable CT = CTs.AddNewClassTable();
            return CT.MagicNumber;
        }
        public void DeleteContactFournisseur(MagicNumber MagicContactFournisseur)
        {
            _Fournisseur.GetTables("contactfournisseur").Delete(MagicContactFournisseur);
        }
        /// <summary>
        /// Removes the first link whose no_marque equals the given number. If the same brand is
        /// linked twice, only one link goes. If nothing matches, the method does nothing.
        /// </summary>
        public void DeleteMarque(long No_Marque)
        {
            MagicNumber MgMarque = null;
            // Iterates the collection itself rather than A_Afficher, so rows it does not display
            // are also compared. A link with a null no_marque throws on the long cast.
            foreach (TClassTable CTLienFourMarque in _Fournisseur.GetTables("lienfourmarque"))
                if ((long)CTLienFourMarque["no_marque"] == No_Marque)
                {
                    // The row is only remembered here and deleted after the loop, so the
                    // collection is not changed while it is being enumerated.
                    MgMarque = CTLienFourMarque.MagicNumber;
                    break;
                }
            if (MgMarque != null)
                _Fournisseur.GetTables("lienfourmarque").Delete(MgMarque);
        }
        /// <summary>
        /// Deletes by MagicNumber, for example one returned by AddMarque(long).
        /// </summary>
        public void DeleteMarque(MagicNumber MagicMarque)
        {
            _Fournisseur.GetTables("lienfourmarque").Delete(MagicMarque);
        }


        /// <summary>
        /// Text setters trim, and most also lowercase, before storing. Example: "  Dupont SA " is
        /// stored as "dupont sa". A null argument throws NullReferenceException at Trim.
        /// </summary>
        public void SetFournisseurNom(string Nom)
        {
            _Fournisseur["nom"] = Nom.Trim().ToLower();
        }
        /// <summary>
        /// Address lines are only trimmed, so their case is kept, unlike the name, city and code
        /// columns.
        /// </summary>
        public void SetFournisseurAdresse1(string Adresse1)
        {
            _Fournisseur["adresse1"] = Adresse1.Trim();
        }
        public void SetFournisseurAdresse2(string Adresse2)
        {
            _Fournisseur["adresse2"] = Adresse2.Trim();
        }
        public void SetFournisseurAdresse3(string Adresse3)
        {
            _Fournisseur["adresse3"] = Adresse3.Trim();
        }
        public void SetFournisseurCodePostal(string Code_Postal)
        {
            _Fournisseur["code_postal"] = Code_Postal.Trim().ToLower();
        }
        public void SetFournisseurVille(string Ville)
        {
            _Fournisseur["ville"] = Ville.Trim().ToLower();
        }
        public void SetFournisseurTel1(string Tel1)
        {
            _Fournisseur["tel1"] = Tel1.Trim().ToLower();
        }
        public void SetFournisseurTel2(string Tel2)
        {
            _Fournisseur["tel2"] = Tel2.Trim().ToLower();
        }
        public void SetFournisseurFax(string Fax)
        {
            _Fournisseur["fax"] = Fax.Trim().ToLower();
        }
        public void SetFournisseurMailSC(string Mail_SC)
        {
            _Fournisseur["mail_sc"] = Mail_SC.Trim().ToLower();
        }
        public void SetFournisseurMailSL(string Mail_SL)
        {
            _Fournisseur["mail_sl"] = Mail_SL.Trim().ToLower();
        }
        public void SetFournisseurMailSU(string Mail_SU)
        {
            _Fournisseur["mail_su"] = Mail_SU.Trim().ToLower();
        }
        public void SetFournisseurNoPays(long No_Pays)
        {
            _Fournisseur["no_pays"] = No_Pays;
        }
        /// <summary>
        /// Rejects any type other than long or null with a uEG exception carrying a translated
        /// message, so GetFournisseurNoMarque's object result stays a long or null.
        /// </summary>
        public void SetFournisseurNoMarque(object No_Marque)
        {
            if (No_Marque == null || No_Marque is long)
                _Fournisseur["no_marque"] = No_Marque;
            else
                throw new uEG(0x10000A2, LoadResources.LoadPack.Translate("La valeur de no_marque ne peut être qu'un long ou null"));

        }
        public void SetFournisseurNoFournisseur(long No_Fournisseur)
        {
            _Fournisseur["no_fournisseur"] = No_Fournisseur;
        }
        public void SetFournisseurMulti(decimal Multi)
        {
            _Fournisseur["mult"] = Multi;
        }
        public void SetFournisseurCodeCompta(string Code_Compta)
        {
            _Fournisseur["code_compta"] = Code_Compta.Trim().ToLower();
        }
        public void SetFournisseurCodeClient(string Code_Client)
        {
            _Fournisseur["code_client"] = Code_Client.Trim().ToLower();
        }
        public void SetFournisseurFranco(decimal Franco)
        {
            _Fournisseur["franco"] = Franco;
        }
        /// <summary>
        /// Contact setters locate the child row by MagicNumber and apply the same trim and
        /// lowercase rules as the supplier setters. The name and first name are lowercased, and the
        /// address lines are trimmed only.
        /// </summary>
        public void SetContactFournisseurNom(MagicNumber MagicContactFournisseur, string Nom)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["nom"] = Nom.Trim().ToLower();
        }
        public void SetContactFournisseurPrenom(MagicNumber MagicContactFournisseur, string Prenom)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["prenom"] = Prenom.Trim().ToLower();
        }
        public void SetContactFournisseurAdresse1(MagicNumber MagicContactFournisseur, string Adresse1)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse1"] = Adresse1.Trim();
        }
        public void SetContactFournisseurAdresse2(MagicNumber MagicContactFournisseur, string Adresse2)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse2"] = Adresse2.Trim();
        }
        public void SetContactFournisseurAdresse3(MagicNumber MagicContactFournisseur, string Adresse3)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["adresse3"] = Adresse3.Trim();
        }
        public void SetContactFournisseurCodePostal(MagicNumber MagicContactFournisseur, string Code_Postal)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["code_postal"] = Code_Postal.Trim().ToLower();
        }
        public void SetContactFournisseurVille(MagicNumber MagicContactFournisseur, string Ville)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["ville"] = Ville.Trim().ToLower();
        }
        public void SetContactFournisseurTel1(MagicNumber MagicContactFournisseur, string Tel1)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel1"] = Tel1.Trim().ToLower();
        }
        public void SetContactFournisseurTel2(MagicNumber MagicContactFournisseur, string Tel2)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel2"] = Tel2.Trim().ToLower();
        }
        public void SetContactFournisseurTel3(MagicNumber MagicContactFournisseur, string Tel3)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["tel3"] = Tel3.Trim().ToLower();
        }
        public void SetContactFournisseurFax(MagicNumber MagicContactFournisseur, string Fax)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["fax"] = Fax.Trim().ToLower();
        }
        public void SetContactFournisseurMail1(MagicNumber MagicContactFournisseur, string Mail1)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["mail1"] = Mail1.Trim().ToLower();
        }
        public void SetContactFournisseurMail2(MagicNumber MagicContactFournisseur, string Mail2)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["mail2"] = Mail2.Trim().ToLower();
        }
        public void SetContactFournisseurNoPays(MagicNumber MagicContactFournisseur, long No_Pays)
        {
            _Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur]["no_pays"] = No_Pays;
        }


        /// <summary>
        /// Builds a separate business object over one existing contact row, passing null as its
        /// second argument. ListCheckData uses it to collect that contact's own check codes.
        /// </summary>
        public MetierContactFournisseur CreateMetierContactFournisseur(MagicNumber MagicContactFournisseur)
        {
            return new MetierContactFournisseur(_Fournisseur.GetTables("contactfournisseur")[MagicContactFournisseur], null);
        }



        /// <summary>
        /// A supplier number that does not parse leaves NoFournisseur at 0, so the load filters on
        /// no_fournisseur = 0. The where text is formatted from the parsed long, so "0042" becomes
        /// "= 42".
        /// </summary>
        public static MetierFournisseur LoadFromFournisseur(ContexteMetier Contexte, string No_Fournisseur, List<PluginMetier> PluginMetiers)
        {
            MetierFournisseur MF = new MetierFournisseur(PluginMetiers);
            long NoFournisseur;
            long.TryParse(No_Fournisseur, out NoFournisseur);
            MF.Load(Contexte, new ChampWhere("fournisseur", string.Format("fournisseur.no_fournisseur = {0}", NoFournisseur)));
            return MF;
        }



        /// <summary>
        /// The brand is added before the base save so that its rows and the instruction registered
        /// by AddMarque() take part in that same save. Already existing suppliers are never given
        /// one here.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload)
        {
            if (_Fournisseur.IsCreation && _ForceMarque) // on ajouté une marque de manière arvitraire
            {
                AddMarque();
            }
            base.Sauvegarde(ContexteMetier, Reload);
        }
        /// <summary>
        /// Uses the "lien" alias, which resolves to the write-side link collection of
        /// Ref_LienFourMarqueW, and copies the supplier's identity, address, phone, mail and
        /// country into a new brand row.
        /// </summary>
        void AddMarque()
        {
            TClassTables CList = _Fournisseur.GetTables("lien");
            // Runs only when no write-side link exists yet, so a second call adds no second brand.
            if (CList.Count == 0)
            {
                TClassTable CM = CList.AddNewClassTable();
                // The link row's "marque" child was created by Ref_LienFourMarqueW's construction
                // handler, so it already exists here.
                TClassTable CMarque = CM.GetTable("marque");
                CMarque["nom"] = GetFournisseurNom();
                CMarque["adresse1"] = GetFournisseurAdresse1();
                CMarque["adresse2"] = GetFournisseurAdresse2();
                CMarque["adresse3"] = GetFournisseurAdresse3();
                CMarque["code_postal"] = GetFournisseurCodePostal();
                CMarque["ville"] = GetFournisseurVille();
                CMarque["tel1"] = GetFournisseurTel1();
                CMarque["tel2"] = GetFournisseurTel2();
                CMarque["fax"] = GetFournisseurFax();
                CMarque["mail_sc"] = GetFournisseurMailSC();
                CMarque["mail_sl"] = GetFournisseurMailSL();
                CMarque["mail_su"] = GetFournisseurMailSU();
                CMarque["no_pays"] = GetFournisseurNoPays();
                // Only a supplier without a brand gets the extra instruction. Inside the handler,
                // CMarque.Instruction is read when the instructions are built, not now. The
                // InsUpdateMagic sets the supplier row, found by its MagicNumber, with the
                // no_marque field of the brand row's insert instruction.
                if (_Fournisseur["no_marque"] == null)
                  _Fournisseur.EvConstructionInstructions += (sender, e) =>                  
                      e.Instructions.Add(new InsUpdateMagic("fournisseur", new Field[] { ((InstructionIU)CMarque.Instruction).Fields.ReturnObject("no_marque") }, _Fournisseur.MagicNumber));
            }
        }





        /// <summary>
        /// Returns check codes. 1 means the name equals "" (a null name is not flagged), and 2
        /// means no_pays is 0 or null. Each kept contact's own codes are appended after these.
        /// Example: an empty name, no country and no contacts give [1, 2].
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> Liste = new List<int>();
            if (GetFournisseurNom() == "")
                Liste.Add(1);
            if (GetFournisseurNoPays() == 0)
                Liste.Add(2);

            // Going through GetContactFournisseur skips quarantined contacts and also marks them
            // deleted.
            foreach (ContactFournisseur Std in GetContactFournisseur())
            {
                MetierContactFournisseur MCF = CreateMetierContactFournisseur(Std.MagicRef);
                Liste.AddRange(MCF.ListCheckData());
            }
            return Liste;
        }






        /// <summary>
        /// Read-only view of one contact row. Each property reads its column on access, so it
        /// reflects later changes made through the setters.
        /// </summary>
        public class ContactFournisseur : MetierData, IContact
        {
            private TClassTable _ContactFournisseur;
            /// <summary>
            /// Identifies the wrapped row. ListCheckData and CreateMetierContactFournisseur use it
            /// to reach the same row again.
            /// </summary>
            public MagicNumber MagicRef { get { return _ContactFournisseur.MagicNumber; } }

            internal ContactFournisseur(TClassTable ContactMarque)
            {
                _ContactFournisseur = ContactMarque;
            }
            public string Nom { get { return (string)_ContactFournisseur["nom"]; } }
            public string Prenom { get { return (string)_ContactFournisseur["prenom"]; } }
            public string Adresse1 { get { return (string)_ContactFournisseur["adresse1"]; } }
            public string Adresse2 { get { return (string)_ContactFournisseur["adresse2"]; } }
            public string Adresse3 { get { return (string)_ContactFournisseur["adresse3"]; } }
            public string Code_Postal { get { return (string)_ContactFournisseur["code_postal"]; } }
            public string Ville { get { return (string)_ContactFournisseur["ville"]; } }
            /// <summary>
            /// Pays and Province come from the contact's "pays" child row, not from columns of the
            /// contact itself.
            /// </summary>
            public string Pays { get { return (string)_ContactFournisseur.GetTable("pays")["pays"]; } }
            public string Province { get { return (string)_ContactFournisseur.GetTable("pays")["province"]; } }
            public string Tel1 { get { return (string)_ContactFournisseur["tel1"]; } }
            public string Tel2 { get { return (string)_ContactFournisseur["tel2"]; } }
            public string Tel3 { get { return (string)_ContactFournisseur["tel3"]; } }
            public string Fax { get { return (string)_ContactFournisseur["fax"]; } }
            public string Mail1 { get { return (string)_ContactFournisseur["mail1"]; } }
            public string Mail2 { get { return (string)_ContactFournisseur["mail2"]; } }
            /// <summary>
            /// Unboxed on every read, so a null quarantaine throws NullReferenceException.
            /// </summary>
            public TypeQuarantaine Quarantaine { get { return (TypeQuarantaine)_ContactFournisseur["quarantaine"]; } }
        }



        /// <summary>
        /// Layout of the supplier row. On construction it attaches the contact collection and two
        /// "lienfourmarque" collections, one for reading and one aliased "lien" for writing, forces
        /// quarantaine to TypeRW.Ecriture, and gives franco a read default of 0.0m.
        /// </summary>
        class Ref_Fournisseur : TRefTable
        {
            public Ref_Fournisseur() : base("fournisseur")
            {
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new MetierContactFournisseur.Ref_ContactFournisseur());
                    new TClassTables(e.Parent, new Ref_LienFourMarqueR());
                    new TClassTables(e.Parent, new Ref_LienFourMarqueW());
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                    e.Parent.SetLecture("franco", 0.0m);                    
                };
            }
        }
        /// <summary>
        /// Read-side supplier-to-brand link, reached by GetTables("lienfourmarque"). It attaches a
        /// "marque" child under the alias "mar".
        /// </summary>
        class Ref_LienFourMarqueR : TRefTable
        {
            public Ref_LienFourMarqueR() : base("lienfourmarque")
            {
                TypeInsWrite = TypeInsWrite.Lien;
                EvConstruction += (sender, e) => new TClassTable(e.Parent, new Ref_MarqueR());
            }
        }
        /// <summary>
        /// Brand row as seen from a link. Every column is forced to TypeRW.Ecriture, except
        /// no_marque, which is reset to LectureEcriture after the ForceAll call. Reversing the two
        /// calls would override that exception.
        /// </summary>
        class Ref_MarqueR : TRefTable
        {
            public Ref_MarqueR() : base("marque", "mar")
            {
                TypeRW = TypeRW.LectureEcriture;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Ecriture);
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "no_marque");
                };
            }
        }
        /// <summary>
        /// Write-side link under the alias "lien", which is what AddMarque() fills. Its "marque"
        /// child comes from Ref_MarqueW.
        /// </summary>
        class Ref_LienFourMarqueW : TRefTable
        {
            public Ref_LienFourMarqueW() : base("lienfourmarque", "lien")
            {
                TypeInsWrite = TypeInsWrite.Lien;
                TypeRW = TypeRW.Ecriture;
                EvConstruction += (sender, e) => new TClassTable(e.Parent, new Ref_MarqueW());
            }
        }
        /// <summary>
        /// Brand row created through the write-side link. Its quarantaine column is forced to
        /// TypeRW.Ecriture.
        /// </summary>
        class Ref_MarqueW : TRefTable
        {
            public Ref_MarqueW() : base("marque")
            {
                TypeRW = TypeRW.Ecriture;
                EvConstruction += (sender, e) =>
                {                    
                    e.Parent.Comportement.Force(TypeRW.Ecriture, "quarantaine");
                };
            }
        }
    }
}
