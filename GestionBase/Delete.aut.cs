using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase
{
	/// <summary>
	/// Description résumée de Delete
	/// </summary>
	public partial class Delete
	{
		/// <summary>
		/// Enleve les inventaires virtuels selon les codes barres lus.
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
		/// <returns></returns>
		public static InstructionDelete EntInvBar(string numero, string Quarantaine)
		{
            // Every quarantine method here follows one rule: only the exact string "0" puts the
            // row into quarantine; any other value, including null or "", takes it out.
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            // Quarantine instruction, not a physical delete, though the return type is
            // InstructionDelete.
            return new InstructionQuarantaine("entinvbar", numero, _Quarantaine);
		}

        /// <summary>
        /// Enleve les inventaires virtuels selon le code article
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete InvCode(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;
            
            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("invcode", numero, _Quarantaine);
		}

        /// <summary>
        /// Enleve les transferts virtuels selon les codes barres
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete EntTraBar(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("enttrabar", numero, _Quarantaine);
		}

        /// <summary>
        /// Enleve les transferts virtuels selon le code article
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete TraCode(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("tracode", numero, _Quarantaine);

		}

        /// <summary>
        /// Enleve les réceptions de commandes virtuelles selon les codes barres
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete EntRecBar(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entrecbar", numero, _Quarantaine);


		}

        /// <summary>
        /// Enleve les réceptions de commandes virtuelles selon le code article
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete RecCode(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("reccode", numero, _Quarantaine);
		}

        /// <summary>
        /// Enleve les entrées en stock virtuelles selon les codes barres
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete EntMvtBar(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entmvtbar", numero, _Quarantaine);
        }

        /// <summary>
        /// Enleve les entrées en stock virtuelles selon le code article
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete MvtCode(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("mvtcode", numero, _Quarantaine);
        }

		/// <summary>
		/// Suppression de prix selon les codes barres.
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
		/// <returns></returns>
		public static InstructionDelete EntPrixBar(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entprixbar", numero, _Quarantaine);
		}


        /// <summary>
        /// Suppression de prix
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete PrixCode(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("prixcode", numero, _Quarantaine);
		}


        public static InstructionDelete Si_EntCdeCli(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("si_entcdecli", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression de achats
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Achats(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("achats", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'alerte
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Alerte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("alerte", numero, _Quarantaine);
        }


        /// <summary>
        /// Suppression de Adresse
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Adresse(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            // The table name is the plural "adresses" while the method is Adresse.
            return new InstructionQuarantaine("adresses", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression de Banque
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Banque(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("banque", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression de ComptesBanques
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete CompteBanque(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("comptebanque", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression de Code promo
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete CP_Param(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("cp_param", numero, _Quarantaine);
        }

        public static InstructionDelete CP_Carte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            // Quarantines the card row itself; TModReg writes its single-use lock to this same
            // cp_carte table.
            return new InstructionQuarantaine("cp_carte", numero, _Quarantaine);
        }
        /// <summary>
        /// Suppression entete remise en banque
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete EntRemiseBanque(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entremisebanque", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression de si_userrating
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete CommentUser(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            // Method name differs from the table; the rows quarantined are those of si_userrating.
            return new InstructionQuarantaine("si_userrating", numero, _Quarantaine);
        }

        #region Suppression de compte
        /// <summary>
        /// Supprime un compte selon son numero
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Compte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;
            
            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("compte", numero, _Quarantaine);
        }
        #endregion Suppression de compte

        /// <summary>
        /// Supprime les groupes de taille selon le code articie
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Groupe_Taille(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("groupe_taille", numero, _Quarantaine);
        }

        /// <summary>
        /// supprime des feuilles d'inventaire
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Invent(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("invent", numero, _Quarantaine);
        }

        /// <summary>
        /// Swupprime des liste de diffusion
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete ListeDiffusion(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("listediffusion", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un membre au moyen de son code mbr
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Membre(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("membre", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'une photo
        /// </summary>
        /// <param name="no_photo"></param>
        /// <returns></returns>
        public static InstructionDelete Photo(string no_photo)
        {
            // Physical delete with no quarantine option, unlike most methods here.
            return new InstructionDelete("photo", no_photo);
        }
        /// <summary>
        /// Suppression d'une séquence de photo
        /// </summary>
        /// <param name="no_sequence_photo"></param>
        /// <returns></returns>
        public static Instructions SequencePhoto(string no_sequence_photo)
        {
            // Order matters: the sequence is deleted first, then every photo no longer referenced
            // in listesequencephoto, which also catches photos orphaned earlier.
            return new Instructions(){
				new InstructionDelete("sequencephoto", no_sequence_photo),
				new InstructionDeleteWithCondition("photo", "no_photo NOT IN (SELECT no_photo FROM listesequencephoto)")
			};

        }
        /// <summary>
        /// Suppression d'une séquence de photo
        /// </summary>
        /// <param name="no_sequence_photo"></param>
        /// <returns></returns>
        public static Instructions ListeSequencePhoto(string no_sequence_photo)
        {
            // The list rows for the sequence go first so the second instruction can remove the
            // photos they freed.
            return new Instructions(){
				new InstructionDeleteWithCondition("listesequencephoto", "no_sequencephoto = '{0}'", new Field[] { new Field("no_sequencephoto", no_sequence_photo) }),
				new InstructionDeleteWithCondition("photo", "no_photo NOT IN (SELECT no_photo FROM listesequencephoto)")
			};
        }

        /// <summary>
        /// Suppression d'un site internet
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete SiteInternet(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("si_site", numero, _Quarantaine);
        }


        /// <summary>
        /// Suppression d'un template
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Template(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("si_template", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un groupe de thème
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete ThemesGroupe(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("groupetheme", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un thème
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Themes(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("theme", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un type d'échéancier
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete TypeReglEcheancier(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("regech", numero, _Quarantaine);
		}

        /// <summary>
        /// Suppression d'une grille de tailles
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete Grille_Taille(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            // Table names here keep their mixed case, unlike the lowercase names above; whether
            // case matters depends on the database.
            return new InstructionQuarantaine("Grille_Taille", numero, _Quarantaine);
		}

        /// <summary>
        /// Suppression d'une grille de quantités
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete Grille_QTE(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("Grille_QTE", numero, _Quarantaine);
		}

        /// <summary>
        /// Suppression d'un modèle
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Modele(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("Modele", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un modèle de carte
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Carte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("carte", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un critere de selection avancée
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Critmod(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("Critmod", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un entete de vente
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete EntVte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("EntVte", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un mr filtre
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete Filtre(string numero, string Quarantaine)
		{
            // The Quarantaine argument is ignored and the row is deleted outright; Mr_Filtre
            // quarantines the same mr_filtre table instead.
            return new InstructionDelete("mr_filtre", numero);
		}

        /// <summary>
        /// Suppression d'un type de code promo
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete TypeCarte(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("TypeCarte", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'une ParamChAuto
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete ParamChAuto(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("ParamChAuto", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression des touches tactiles
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Touches(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("Touches", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppresssion des claviers tactiles
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete ClaviersTactile(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("ClaviersTactile", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression des log d'application
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete LogApplicatif(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("LogApplicatif", numero, _Quarantaine);
        }

        /// <summary>
        /// Suppression d'un bon
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
		public static InstructionDelete Bon(string numero, string Quarantaine)
		{
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("Bon", numero, _Quarantaine);
		}

        /// <summary>
        /// Suppression d'un filtre chaine
        /// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public static InstructionDelete Mr_Filtre(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("mr_filtre", numero, _Quarantaine);
        }

		/// <summary>
        /// Suppression d'un lot
		/// </summary>
        /// <param name="numero"></param>
        /// <param name="Quarantaine"></param>
		/// <returns></returns>
        public static InstructionDelete LotPlan(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("lotplan", numero, _Quarantaine);
        }
        public static InstructionDelete RechModele(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("rechmodele", numero, _Quarantaine);
        }
        public static InstructionDelete EntMail(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entmail", numero, _Quarantaine);
        }

        public static InstructionDelete EntPlan(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entplan", numero, _Quarantaine);
        }

        public static InstructionDelete Lot(string numero, string Quarantaine)
        {
            TypeQuarantaine _Quarantaine = TypeQuarantaine.Quarantaine;

            if (Quarantaine != "0")
                _Quarantaine = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("lot", numero, _Quarantaine);
        }

        /// <summary>
        /// Supprime une ligne du mouvement de stock selon son identifiant.
        /// </summary>
        /// <param name="numero">Identifiant de la ligne.</param>
        /// <param name="Quarantaine">-</param>
        /// <returns></returns>
        public static InstSuppMouvement SuppLigMvt(string numero, string Quarantaine)
        {
            // Quarantaine is ignored; stock lines are removed through InstSuppMouvement of the
            // matching line type.
            return new InstSuppMouvement(InstSuppMouvement.TTypeLigne.Reception, numero);
        }

        /// <summary>
        /// Supprime une ligne commande selon son identifiant.
        /// </summary>
        /// <param name="numero">Identifiant de la ligne.</param>
        /// <param name="Quarantaine">-</param>
        /// <returns></returns>
        public static InstSuppMouvement SuppLigCde(string numero, string Quarantaine)
        {
            return new InstSuppMouvement(InstSuppMouvement.TTypeLigne.Commande, numero);
        }

        /// <summary>
        /// Supprime une ligne de transfert selon son identifiant.
        /// </summary>
        /// <param name="numero">Identifiant de la ligne.</param>
        /// <param name="Quarantaine">-</param>
        /// <returns></returns>
        public static InstSuppMouvement SuppLigTra(string numero, string Quarantaine)
        {
            return new InstSuppMouvement(InstSuppMouvement.TTypeLigne.Transfert, numero);
        }
    }
}
