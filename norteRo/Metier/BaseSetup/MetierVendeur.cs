using System.Collections.Generic;
using RepGestionBase;

namespace norteRo.Metier.BaseSetup
{
        /// <summary>
        /// Cette classe autogénérée permet de manipuler la table vendeur.
        ///	<para>Cela passe d'abord par la création d'une instance de cette classe, l'appel de la méthode Load</para>
        ///	<para>afin de ramener les tables physiques, puis la gestion des Setter et Getter de chaque colonne de la table physique.</para>
        /// </summary>
    public  class MetierVendeur : RepMetier.CMetier
    {
		// 
		// Déclaration
		//
		RepMetier.TClassTable						        _Vendeur	        = null;
		
		  /// <summary>
        /// construction simple.
		///</summary>
        public MetierVendeur() : base()
        {
			// TransactionClient and RepPriorities are set the same way in both constructors, so a
			// change to one must be copied to the other.
			TransactionClient = false;
			RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
        }

	      /// <summary>
        /// Construction avec des Plugin.
        ///</summary>
        /// <param name="PluginMetiers"> la collection des plugins</param>
        public MetierVendeur(List<RepMetier.PluginMetier> PluginMetiers) : base(PluginMetiers)
        {
			TransactionClient = false;
			RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
        }

		/// <summary>
		///  Cette surcharge permet d'ajouter un Comportement custom par Metier.
		///<para>	Notez qu'en finalité une seule classe Metier pour une application est appelé sur le client,</para> 
		///<para>	mais que du coté serveur, toutes les classes metier (dll -> BaseSetup.dll) peuvent être</para>
		///<para>appelées simultanément si plusieurs porteurs de ressources sont recontrées ( Cf doc sur les porteurs de ressources).</para>
		///</summary>
        protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // _Vendeur stays null until the base class calls NewClass, so every getter and setter
            // throws if it runs before the tables are built.
            _Vendeur = new RepMetier.TClassTable(Parent, new Ref_Vendeur(), ContexteCMetier);
            return new RepMetier.TClassTable[] { _Vendeur };
        }



		/// <summary>
		/// Retourne le champ no_pays de la table vendeur .
		/// </summary>
   public long GetVendeurNoPays()
        { object r = _Vendeur["no_pays"]; if (r == null)return 0; return (long)r; }
		/// <summary>
		/// Retourne le champ no_magasin de la table vendeur .
		/// </summary>
		public object GetVendeurNoMagasin()
        { return _Vendeur["no_magasin"]; }
		/// <summary>
		/// Retourne le champ code_vendeur de la table vendeur .
		/// </summary>
		public int GetVendeurCodeVendeur()
        { object r = _Vendeur["code_vendeur"]; if (r == null)return 0; return (int)r; }
		/// <summary>
		/// Retourne le champ nom de la table vendeur .
		/// </summary>
   public string GetVendeurNom()
        { object r = _Vendeur["nom"]; if (r == null)return ""; return (string)r; }
		/// <summary>
		/// Retourne le champ prenom de la table vendeur .
		/// </summary>
   public string GetVendeurPrenom()
        { object r = _Vendeur["prenom"]; if (r == null)return ""; return (string)r; }
		/// <summary>
		/// Retourne le champ adresse1 de la table vendeur .
		/// </summary>
   public string GetVendeurAdresse1()
        { return (string)_Vendeur["adresse1"]; }
		/// <summary>
		/// Retourne le champ adresse2 de la table vendeur .
		/// </summary>
   public string GetVendeurAdresse2()
        { return (string)_Vendeur["adresse2"]; }
		/// <summary>
		/// Retourne le champ adresse3 de la table vendeur .
		/// </summary>
   public string GetVendeurAdresse3()
        { return (string)_Vendeur["adresse3"]; }
		/// <summary>
		/// Retourne le champ code_postal de la table vendeur .
		/// </summary>
   public string GetVendeurCodePostal()
        { return (string)_Vendeur["code_postal"]; }
		/// <summary>
		/// Retourne le champ ville de la table vendeur .
		/// </summary>
   public string GetVendeurVille()
        { return (string)_Vendeur["ville"]; }
		/// <summary>
		/// Retourne le champ info de la table vendeur .
		/// </summary>
   public string GetVendeurInfo()
        { return (string)_Vendeur["info"]; }
		/// <summary>
		/// Retourne le champ tel1 de la table vendeur .
		/// </summary>
   public string GetVendeurTel1()
        { return (string)_Vendeur["tel1"]; }
		/// <summary>
		/// Retourne le champ tel2 de la table vendeur .
		/// </summary>
   public string GetVendeurTel2()
        { return (string)_Vendeur["tel2"]; }
		/// <summary>
		/// Retourne le champ mail1 de la table vendeur .
		/// </summary>
   public string GetVendeurMail1()
        { return (string)_Vendeur["mail1"]; }
		/// <summary>
		/// Retourne le champ no_code de la table vendeur .
		/// </summary>
		public object GetVendeurNoCode()
        { return _Vendeur["no_code"]; }

		/// <summary>
		/// Donne une valeur au champ no_pays de la table vendeur .
		/// </summary>
		public void SetVendeurNoPays(long No_Pays)
        {  _Vendeur["no_pays"] = No_Pays; }
		/// <summary>
		/// Donne une valeur au champ no_magasin de la table vendeur .
		/// </summary>
		public void SetVendeurNoMagasin(object No_Magasin)
        {  if (No_Magasin == null || No_Magasin is long)_Vendeur["no_magasin"] = No_Magasin;else throw new logger.UEG_Exception(16777378, LoadResources.LoadPack.Translate("La valeur de no_magasin ne peut être qu'un long ou null")); }
		/// <summary>
		/// Donne une valeur au champ code_vendeur de la table vendeur .
		/// </summary>
		public void SetVendeurCodeVendeur(int Code_Vendeur)
        {  _Vendeur["code_vendeur"] = Code_Vendeur; }
		/// <summary>
		/// Donne une valeur au champ nom de la table vendeur .
		/// </summary>
   public void SetVendeurNom(string Nom)
        {  _Vendeur["nom"] = Nom.Trim().ToLower(); }
		/// <summary>
		/// Donne une valeur au champ prenom de la table vendeur .
		/// </summary>
   public void SetVendeurPrenom(string Prenom)
        {  _Vendeur["prenom"] = Prenom.Trim().ToLower(); }
		/// <summary>
		/// Donne une valeur au champ adresse1 de la table vendeur .
		/// </summary>
   public void SetVendeurAdresse1(string Adresse1)
        {  _Vendeur["adresse1"] = Adresse1.Trim(); }
		/// <summary>
		/// Donne une valeur au champ adresse2 de la table vendeur .
		/// </summary>
   public void SetVendeurAdresse2(string Adresse2)
        {  _Vendeur["adresse2"] = Adresse2.Trim(); }
		/// <summary>
		/// Donne une valeur au champ adresse3 de la table vendeur .
		/// </summary>
   public void SetVendeurAdresse3(string Adresse3)
        {  _Vendeur["adresse3"] = Adresse3.Trim(); }
		/// <summary>
		/// Donne une valeur au champ code_postal de la table vendeur .
		/// </summary>
   public void SetVendeurCodePostal(string CodePostal)
        {  _Vendeur["code_postal"] = CodePostal.Trim().ToLower(); }
		/// <summary>
		/// Donne une valeur au champ ville de la table vendeur .
		/// </summary>
   public void SetVendeurVille(string Ville)
        {  _Vendeur["ville"] = Ville.Trim().ToLower(); }
		/// <summary>
		/// Donne une valeur au champ info de la table vendeur .
		/// </summary>
   public void SetVendeurInfo(string Info)
        {  _Vendeur["info"] = Info; }
		/// <summary>
		/// Donne une valeur au champ tel1 de la table vendeur .
		/// </summary>
   public void SetVendeurTel1(string Tel1)
        {  _Vendeur["tel1"] = DalvaFen.StringSQL.PhoneNumberToSQL(Tel1.Trim()); }
		/// <summary>
		/// Donne une valeur au champ tel2 de la table vendeur .
		/// </summary>
   public void SetVendeurTel2(string Tel2)
        {  _Vendeur["tel2"] = DalvaFen.StringSQL.PhoneNumberToSQL(Tel2.Trim()); }
		/// <summary>
		/// Donne une valeur au champ mail1 de la table vendeur .
		/// </summary>
   public void SetVendeurMail1(string Mail1)
        {  _Vendeur["mail1"] = Mail1.Trim().ToLower(); }
		/// <summary>
		/// Donne une valeur au champ no_code de la table vendeur .
		/// </summary>
		public void SetVendeurNoCode(object No_Code)
        {  if (No_Code == null || No_Code is long)_Vendeur["no_code"] = No_Code;else throw new logger.UEG_Exception(16777378, LoadResources.LoadPack.Translate("La valeur de no_code ne peut être qu'un long ou null")); }

		/// <summary>
		/// Calcul du code vendeur le plus grand .
		/// </summary>
		public void CalculMaxCodeVendeur(RepGestionBase.ContexteMetier ContexteMetier)
		{ 
			// COALESCE makes an empty vendeur table return 0 instead of NULL, so the next code is
			// 0 + 1 = 1 rather than a GetInt32 failure on NULL.
			RepGestionSQL.SQLDirectReader	    Reader      =   new RepGestionSQL.SQLDirectReader(ContexteMetier.Pool, "SELECT COALESCE(MAX(code_vendeur),0) FROM vendeur");

			//****************************************************
			// Evenement sur la lecture d'enregistrements
			//****************************************************
			Reader.DatasTraitment   +=  delegate(RepGestionSQL.SQLDirectReader SenderReader, RepGestionSQL.SQLReaderResult SqlDataResult)
			{
				// An aggregate query always returns one row, so the else branch that sets 1 is
				// only reached if the reader yields nothing.
				if (SqlDataResult.DataReader.Read())
				{
				// With a current maximum of 41 the proposed code is 42. The value is read once, so
				// two sellers created at the same time can get the same code.
				SetVendeurCodeVendeur(SqlDataResult.DataReader.GetInt32(0) + 1);
				}else
				{
				    // A code of 1 keeps ListCheckData from flagging anomaly 3, which rejects
				    // values of 0 or less.
				    SetVendeurCodeVendeur(1);
				}
			};

		// The delegate above must be attached before Execute, or the result row is read with no
		// handler and the code stays unchanged.
		Reader.Execute(ContexteMetier.ProgressTraitment);
		
		}


   public static MetierVendeur LoadFromVendeur(RepGestionBase.ContexteMetier Contexte, string No_Vendeur, List<RepMetier.PluginMetier> PluginMetiers)
        {
            MetierVendeur ResultMetier = new MetierVendeur(PluginMetiers);
            long NoVendeur;
            // Only a number that parses as a long is put into the SQL text. Any other input
            // becomes "1 = 0", which loads no row instead of failing the query.
            string Condition = long.TryParse(No_Vendeur, out NoVendeur) ? string.Format("vendeur.no_vendeur = {0}", NoVendeur) : "1 = 0";
            ResultMetier.Load(Contexte, new RepMetier.ChampWhere[] { new RepMetier.ChampWhere("vendeur", Condition, "", "") });
            return ResultMetier;
        }

		//***********************************
	  	//Vérifie l'intégrité du metier
		//***********************************
   public override List<int> ListCheckData()
        {
            // The codes are positional: 1 means no country, 2 means no name at all, 3 means a
            // seller code of 0 or less. An empty list means the record is complete.
            List<int> AnomalyCodes = new List<int>();

            // GetVendeurNoPays maps a null column to 0, so an unset country and a country of 0
            // both raise anomaly 1.
            if (GetVendeurNoPays() == 0)
                 AnomalyCodes.Add(1); 

            // Only one of nom and prenom is needed. Both getters map null to "", so a missing
            // column counts as empty.
            if (GetVendeurNom() == "" && GetVendeurPrenom() == "")
            { 
            AnomalyCodes.Add(2); 
            }

            
            
            if (GetVendeurCodeVendeur() <= 0)
            {
                AnomalyCodes.Add(3);
            } 

            return AnomalyCodes;
        }

		//**********************************
	  	// Classe Interne Ref_Vendeur
		//**********************************
   private class Ref_Vendeur : RepMetier.TRefTable
        {
            public Ref_Vendeur() : base("vendeur")
            {
				// These rules run each time the table is built. The quarantaine column is forced
				// to read-only, and no_magasin and no_code are seeded with a null read value.
				EvConstruction += delegate(object sender, RepMetier.TRefTable.EventArgsConstruction e)
				{
				e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, new string[] { "quarantaine" });
				e.Parent.SetLecture("no_magasin", null);
				e.Parent.SetLecture("no_code", null);
				}; 

            }
        } 
    }
}
