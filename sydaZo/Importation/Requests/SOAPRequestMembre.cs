/*
 * Applies customer records and visit counts that a site sends as SOAP requests.
 * SOAPRequestMembre.Process checks the required fields and then picks one of two paths. It either
 * builds a new customer family or loads the existing family of a member. The member is found by
 * old email when no number is given, or by number otherwise. It then copies the request's values
 * onto the member, gathers the family's write instructions and hands them to TraitmentInstruction.
 * SOAPRequestVisit sends a single update of si_critmod built from its three identifiers.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RepGestionBase;
using RepGestionBase.Utilitaire;
using TacheCron = RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Replication;
using RepGestionSQL;
using DalvaFen;

namespace sydaZo.Importation.Requests
{
    public class SOAPRequestMembre : SOAPRequest
    {
        /// <summary>
        /// Filled through SetIdSite and checked with _AssureIsANo at the start of Process.
        /// </summary>
        public string IdSite = "";
    
        public string NoMembre = "";
        public string Ident = "";
        public string Nom = "";
        /// <summary>
        /// For Prenom, Tel and Cellulaire, null means keep the stored value, because Process copies
        /// them only when they are non-null.
        /// </summary>
        public string Prenom = null;
        /// <summary>
        /// OldMail is only used to look up an existing member when NoMembre is empty, and it must
        /// not be null there because ToLower is called on it. Mail must be non-blank and is always
        /// written.
        /// </summary>
        public string OldMail = "", Mail = "";
        public string Tel = null;
        public string Cellulaire = null;
        public string MotDePasse = "";
        public string NoAdresse = "";
        
        /// <summary>
        /// INCONNU makes Process derive the sex from Ident instead of using this value.
        /// </summary>
        public DalvaFen.Sexe Sexe = DalvaFen.Sexe.INCONNU;
        /// <summary>
        /// When null or empty on creation, the store of the si_site row for IdSite is used.
        /// </summary>
        public string NoMagasin = null;
        /// <summary>
        /// Null leaves the birth date untouched, an empty string sets JJ1, MM1 and AA1 to 0, and
        /// any other value is parsed with StringSQL.FromSQLDateTime.
        /// </summary>
        public string SQLDateNaissance = null;
        /// <summary>
        /// Always written, as ACCEPT when true or DECLINE when false.
        /// </summary>
        public bool Newsletter = true;
        
        public SOAPRequestMembre()
        {        
        }
        
        public override void SetIdSite(string IdSite)
        {
			this.IdSite = IdSite;
        }
        
        public override string HumanName()
        {
        	return LoadResources.LoadPack.Translate("Client");
        }
        
        /// <summary>
        /// Throws SOAPException on missing name, mail, password (creation only), card type or
        /// unknown member. Nothing is written in those cases, since the instructions are only
        /// executed at the end.
        /// </summary>
        public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
        {
            string no_TypeCarte;
                 
            _AssureIsANo("IdSite", IdSite);

            if (Nom == null || Nom.Trim() == "")
                throw new TacheCron.SOAPException(LoadResources.LoadPack.Translate("Le nom du membre doit être renseigné !"));
                
            if (Mail == null || Mail.Trim() == "")
                throw new TacheCron.SOAPException(LoadResources.LoadPack.Translate("Le mail du membre doit être renseigné !"));
                
            // Starts as true and becomes false when a lookup finds an existing row, or when a
            // request that is not a push carries a member number.
            bool createMembre = true;
            GestionBase.ClassWrite.TFamilleClient famille = null;
            // With no number, the member is searched by lowercased old email among non-quarantined
            // members with a password. If several rows match, the last one read sets NoMembre.
            if (NoMembre == "")
            {            
                // Recherche du membre par son email
                var SQL0 = new SQLDirectReader(Context.Pool, string.Format("SELECT m.no_membre FROM membre AS m WHERE m.quarantaine = 0 AND m.mail = '{0}' AND m.motdepasse <> ''", DalvaFen.StringSQL.AddSlash(OldMail.ToLower())));
                SQL0.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        NoMembre = SqlDataResult.DataReader.GetString(0);
                        createMembre = false;
                    }
                };
                SQL0.Execute(Context.ProgressTraitment);
            }
            else
            {
                _AssureIsANo("NoMembre", NoMembre);

                // A pushed number that matches no row leads to a creation that later reuses this
                // number.
                if (IsFromPush)
                { 
                    // Le site est il le créateur du membre ?
                    var SQL0 = new SQLDirectReader(Context.Pool, string.Format("SELECT m.no_membre FROM membre AS m WHERE m.no_membre = '{0}'", NoMembre));
                    SQL0.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            createMembre = false;
                        }
                    };
                    SQL0.Execute(Context.ProgressTraitment);
                }
                else
                    createMembre = false;
            }

            Instructions exec = new Instructions();
            GestionBase.ClassWrite.TMembre m;
            
            // Creation path: it resolves the store and card type and then prepares an empty
            // family.
            if (createMembre)
            {
                // Gestion du magasin
                if (NoMagasin == "" || NoMagasin == null)
                {
				    // If several rows come back, the last one read wins.
				    var SQL1 = new SQLDirectReader(Context.Pool, string.Format("SELECT no_magasin FROM si_site WHERE no_si_site = '{0}'", IdSite));
				    SQL1.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				    {
				        while (SqlDataResult.DataReader.Read())
				        {
				            Reader.CancelCheck();
				            NoMagasin = SqlDataResult.DataReader.GetString(0);
				        }
				    };
				    SQL1.Execute(Context.ProgressTraitment);

				    if (NoMagasin == "")
				        throw new TacheCron.SOAPException(LoadResources.LoadPack.StringFormat("Le site {0} n'existe pas !", IdSite));
                }
                else
                { 
                    _AssureIsANo("NoMagasin", NoMagasin);
                }

                // The password is required only when creating. An update with a blank password
                // keeps the stored one.
                if (MotDePasse.Trim() == "")
                    throw new TacheCron.SOAPException(LoadResources.LoadPack.Translate("Le mot de passe du membre doit être renseigné !"));

                no_TypeCarte = "";
			    // The site's card type becomes the type of the new member's first card. An empty
			    // result aborts the request.
			    var SQL = new SQLDirectReader(Context.Pool, string.Format("SELECT s.no_typecarte, tc.paramobject FROM typecarte AS tc LEFT JOIN si_site AS s ON (s.no_typecarte = tc.no_typecarte) WHERE s.no_si_site = '{0}'", IdSite));
			    SQL.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			    {
			        while (SqlDataResult.DataReader.Read())
			        {
			            Reader.CancelCheck();
			            no_TypeCarte = SqlDataResult.DataReader.GetString(0);
			        }
			    };
			    SQL.Execute(Context.ProgressTraitment);
			    
			    if (no_TypeCarte == "")
			        throw new TacheCron.SOAPException(LoadResources.LoadPack.Translate("Pas de carte de fidélité valide définie pour ce site !"));

                // The new family is used through its first member and that member's first card.
                famille = GestionBase.ClassWrite.TFamilleClient.CreateFamilleClient();
                m = famille.Membres[0];

                m.Ident = Ident;
                m.Tel1 = "";
                m.Tel2 = "";

                m.Cartes[0].No_TypeCarte = no_TypeCarte;
                m.Cartes[0].Date_Emit = DateTime.Now;

                // The main address starts with empty fields. Its country is then set from the
                // user's default country parameter.
                famille.Adresses.Libelle = LoadResources.LoadPack.Translate("Adresse principale");
                famille.Adresses.Adresse1 = "";
                famille.Adresses.Adresse2 = "";
                famille.Adresses.Adresse3 = "";
                famille.Adresses.Code_Postal = "";
                famille.Adresses.Ville = "";
                famille.Adresses.Memo = "";
                famille.Adresses.No_Pays = "%nil%";
                famille.Adresses.RaisonSociale = "";
                famille.Adresses.Tel1 = "";
                famille.Adresses.Fax = "";
                famille.Adresses.TypeAdresse = DalvaFen.TypeAdresses.Principale;
                famille.Adresses.No_Pays = Context.UserParam.Comportement.PaysDefaut;

                famille.No_Magasin = NoMagasin;
                famille.Date_Create = DateTime.Now;
                
            }
            else
            {
                // Récupération complète du membre
                var SQL1 = new SQLDirectReader(Context.Pool);
                // The raw reader is handed to CreateFamilleClientToMembre, which builds the whole
                // family around NoMembre. RetClassWrite then picks that member out, and a null
                // result aborts.
                SQL1.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    famille = GestionBase.ClassWrite.TFamilleClient.CreateFamilleClientToMembre(NoMembre, Reader);
                };
                SQL1.Execute(Context.ProgressTraitment);

                m = famille.Membres.RetClassWrite(NoMembre);
                if (m == null)
                    throw new TacheCron.SOAPException(LoadResources.LoadPack.StringFormat("Le client {0} est introuvable !", NoMembre));
            }

            // Ident is stored in lower case before the switch. For example, "Mme" becomes "mme"
            // and gives FEMME, while a title outside the listed cases leaves the member's sex
            // unchanged.
            m.Ident = Ident.ToLower();

            if (Sexe == DalvaFen.Sexe.INCONNU)
            {
                switch (m.Ident.ToLower())
                {
                case "m":
                case "mr":
                    m.Sexe = DalvaFen.Sexe.HOMME;
                    break;
                       
                case "mme":
                case "mlle":
                case "mrs":
                    m.Sexe = DalvaFen.Sexe.FEMME;
                    break;
                }
            }
            else
                m.Sexe = Sexe;
            
            // Nom and Prenom are stored in lower case.
            m.Nom = Nom.ToLower();
            if (Prenom != null)
                m.Prenom = Prenom.ToLower();
            if (Tel != null)
                m.Tel1 = Tel;
            if (Cellulaire != null)
                m.Tel2 = Cellulaire;
            if (Mail != null)
                m.Mail = Mail;
            // For a non-empty value, the parsed date's day, month and year go into JJ1, MM1 and
            // AA1.
            if (SQLDateNaissance != null)
            {
                if (SQLDateNaissance == "")
                {
                    m.JJ1 = 0;
                    m.MM1 = 0;
                    m.AA1 = 0;
                }
                else
                {
                    DateTime Date = StringSQL.FromSQLDateTime(SQLDateNaissance);
                    m.JJ1 = Date.Day;
                    m.MM1 = Date.Month;
                    m.AA1 = Date.Year;
                }
            }
            
            if (Newsletter)
                m.TypeMailingMembre = TypeMailingMembre.ACCEPT;
            else
                m.TypeMailingMembre = TypeMailingMembre.DECLINE;
            
            // A non-blank password is copied and ModifMotDePasse is raised on the member.
            if (MotDePasse != null && MotDePasse.Trim() != "")
            {
                m.MotDePasse = MotDePasse;
                m.ModifMotDePasse = true;
            }

            // All writes for the family, its addresses, members and cards go into one Instructions
            // list.
            exec.Add(famille.InstructionWrite());

            // Only for pushed creations, the site-supplied numbers are passed to ScanAndReplace.
            // The member number goes with the membre and carte tables, and the address number with
            // adresses and familleclient.
            if (createMembre && IsFromPush)
            {
                if (NoMembre != "")
                    ScanAndReplace(exec, "membre,carte", "no_membre", NoMembre);
                if (NoAdresse != null && NoAdresse != "")
                    ScanAndReplace(exec, "adresses,familleclient", "no_adresses", NoAdresse);

            }

			// The collected instructions run here in one call, after every check has passed.
			TraitmentInstruction(Context, exec);
        }
    }

    // ***** Fin Clients *****
    
	// ***** Visites *****
	
	public class SOAPRequestVisit : SOAPRequest
	{
        /// <summary>
        /// All three identifiers must be numbers and are checked at the start of Process.
        /// </summary>
        public string IdCritmod = "";
        public string IdSICritmod = "";
        public string IdSite = "";

        public override void SetIdSite(string IdSite)
        {
			this.IdSite = IdSite;
        }
        
        public override string HumanName()
        {
        	return LoadResources.LoadPack.Translate("Visite");
        }

        public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
        {
            _AssureIsANo("IdCritmod", IdCritmod);
            _AssureIsANo("IdSICritmod", IdSICritmod);
            _AssureIsANo("IdSite", IdSite);
            
            // Sends one InstructionUpdate on si_critmod for row IdSICritmod, holding the
            // criterion, the site and a UField nb_visits with value 1.
            TraitmentInstruction(Context, new InstructionUpdate("si_critmod", new Field[] { new Field("no_critmod", IdCritmod), new Field("no_si_site", IdSite), new UField("nb_visits", "1") }, IdSICritmod));
        }
    }
}
