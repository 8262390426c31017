using System;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Lieu d'enregistrement d'un paramètre, qui en fixe la portée. Les valeurs se combinent pour
    /// filtrer un jeu de paramètres (ParamsSet.FiltreSet) ou choisir les lieux à lire.
    /// </summary>
    [Flags]
    public enum ParamLocation
    {
        None = 0,
        /// <summary>Ce poste uniquement : fichier XML local, sous le dossier Local/ du programme.</summary>
        IniFile = 1,
        /// <summary>Le magasin : tous les utilisateurs du service de réplication.</summary>
        DataBase = 2,
        /// <summary>La société : tous les utilisateurs de tous les services de réplication.</summary>
        COMPANY = 4,
        /// <summary>Le profil d'utilisation.</summary>
        User = 8,
        /// <summary>Le profil d'utilisation sur ce service de réplication (options de l'utilisateur).</summary>
        UserOption = 16,
        /// <summary>Fichier XML de paramétrage.</summary>
        Xml = 32,
        /// <summary>Fichier XML d'import de paramétrage.</summary>
        XMLIMPORT = 64,
        /// <summary>Les paramètres lisibles sans connexion : ceux des fichiers locaux.</summary>
        RelativeToMe = IniFile | Xml | XMLIMPORT,
        All = IniFile | DataBase | COMPANY | User | UserOption | Xml | XMLIMPORT
    }
}
