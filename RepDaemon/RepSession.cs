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

        /// <summary>Utilisateur authentifié, null avant le login</summary>
        public RepConnectedUser User = null;

        /// <summary>Droits effectifs de l'utilisateur : profil ET licence</summary>
        public IOLicence.Rights Rights = null;

        /// <summary>Paramètres de l'utilisateur (société, magasin, profil), lus à sa première opération</summary>
        public TemplateObjet.ParamsControl.IParamsValues UserParams = null;

        /// <summary>Notices optionnelles que la liaison intercepte (intercept ON), en majuscules</summary>
        public readonly System.Collections.Generic.HashSet<string> Intercepted = new System.Collections.Generic.HashSet<string>();

        /// <summary>Vrai après un login accepté</summary>
        public bool Authentified
        {
            get { return User != null; }
        }
    }
}
