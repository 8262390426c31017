using System;

using RepClient.RepMessaging;

namespace RepDaemon
{
    /// <summary>
    /// Données de session d'une liaison (contexte du slot) : défi d'authentification remis par
    /// hello, puis utilisateur authentifié et ses droits après login
    /// </summary>
    public class RepSession
    {
        /// <summary>Défi remis par hello, à signer par le client pour son login</summary>
        public string Challenge = "";

        /// <summary>Jeton de la licence pris par la session (rep_token), null avant le login</summary>
        public IOLicence.OriginalToken Token = null;

        /// <summary>Utilisateur authentifié, null avant le login</summary>
        public RepConnectedUser User = null;

        /// <summary>Droits effectifs de l'utilisateur : profil ET licence</summary>
        public IOLicence.Rights Rights = null;

        /// <summary>Paramètres de l'utilisateur (société, magasin, profil), lus à sa première opération</summary>
        public TemplateObjet.ParamsControl.IParamsValues UserParams = null;

        /// <summary>Notices optionnelles que la liaison intercepte (intercept ON), en majuscules</summary>
        public readonly System.Collections.Generic.HashSet<string> Intercepted = new System.Collections.Generic.HashSet<string>();

        /// <summary>Service de réplication secondaire authentifié par replogin (ce service est son superviseur), null pour un poste</summary>
        public InterRepLoginParams Replicateur = null;

        /// <summary>Etat que le service secondaire a donné à son dernier repmap (GREPSTAT de ctrlrep getrepsstatus)</summary>
        public RepClient.RepMessaging.RepState EtatReplicateur = null;

        /// <summary>Vrai après un login accepté</summary>
        public bool Authentified
        {
            get { return User != null; }
        }
    }
}
