/*
 * The workstation settings are declared as a tree of categories and parameters, identified by
 * string keys. SetParamsList first calls the base class and then adds the root category
 * "OptionsGenerales". It then adds the three child categories, each followed by the parameters
 * filed under it. GetEntries returns no menu entries, so this plugin only contributes settings.
 * GetName gives the key under which the plugin is known.
 */
using System;
using PlugIns;
using LoadResources;
using logger;
using TemplateObjet.ParamsControl;

namespace Rensaren.Configuration
{
    /// <summary>
    /// Déclare les paramètres du poste que le programme lit avant toute connexion (fichier local,
    /// ParamLocation.IniFile) : le service de réplication habituel et la liaison, la connexion
    /// automatique et les niveaux des journaux (disque, fenêtre des journaux, boîte de message).
    /// </summary>
    public class ParametresPoste : Plugin
    {
        /// <summary>
        /// Each ParamCategory takes a parent key, its own key, a translated label and a
        /// description. Each Param takes a category key, its own key, a label, a type, a default
        /// value, a storage place and a help text. Other code reads values by these keys, so
        /// renaming a key breaks those reads.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            // The base declarations are added before this class's own, so they are kept.
            base.SetParamsList(Params);

            // The empty parent key makes this the root, and the three categories below hang from
            // it by the key "OptionsGenerales".
            Params.AddCategory(new ParamCategory("", "OptionsGenerales", LoadPack.Translate("Options générales"), ""));

            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsLiaison", LoadPack.Translate("Liaison au service de réplication"), ""));
            // "0.0.0.0" ou vide : pas de service habituel, la fenêtre de connexion ne montre que les services annoncés
            Params.AddParam(new Param("OptionsLiaison", "ParamsRepLinkHost", LoadPack.Translate("Service de réplication habituel"), ParamType.String, "", ParamLocation.IniFile, LoadPack.Translate("Nom ou adresse de l'hôte du service de réplication proposé en premier à la connexion")));
            // The integer default 3000 applies when the local file holds no value.
            Params.AddParam(new Param("OptionsLiaison", "ParamsRepLinkPort", LoadPack.Translate("Port du service habituel"), ParamType.Integer, 3000, ParamLocation.IniFile, LoadPack.Translate("Port d'écoute du service de réplication habituel")));
            Params.AddParam(new Param("OptionsLiaison", "ParamsRepLinkActivateZip", LoadPack.Translate("Compresser les échanges"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Compresse les paquets échangés avec le service de réplication")));
            Params.AddParam(new Param("OptionsLiaison", "ParamsRepAutoReconnect", LoadPack.Translate("Reconnexion automatique"), ParamType.Bool, true, ParamLocation.IniFile, LoadPack.Translate("Se reconnecter au service avec le même profil quand la liaison est rompue")));
            // UrgencyMode reads this key with CurrentUser.Params.GetString("ParamsProxy") and
            // turns it into a VNWURL with VNWURL.FromString.
            Params.AddParam(new Param("OptionsLiaison", "ParamsProxy", LoadPack.Translate("Proxy"), ParamType.String, "", ParamLocation.IniFile, LoadPack.Translate("Proxy des téléchargements (protocole://utilisateur:motdepasse@hôte:port), vide pour aucun")));

            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsConnexionAuto", LoadPack.Translate("Connexion automatique"), ""));
            // Auto-connect is off by default, and it uses the profile and password declared just
            // after it.
            Params.AddParam(new Param("OptionsConnexionAuto", "ParamsAutoConnect", LoadPack.Translate("Connexion automatique"), ParamType.Bool, false, ParamLocation.IniFile, LoadPack.Translate("Se connecter au démarrage au service habituel avec le profil ci-dessous")));
            Params.AddParam(new Param("OptionsConnexionAuto", "ParamsAutoConnectProfil", LoadPack.Translate("Profil"), ParamType.String, "", ParamLocation.IniFile, LoadPack.Translate("Profil de la connexion automatique")));
            // The ptPassword type lets the settings editor treat this value as a password rather
            // than as plain text.
            Params.AddParam(new Param("OptionsConnexionAuto", "ParamsAutoConnectPassword", LoadPack.Translate("Mot de passe"), ParamType.ptPassword, "", ParamLocation.IniFile, LoadPack.Translate("Mot de passe du profil de la connexion automatique")));

            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsJournaux", LoadPack.Translate("Journaux"), ""));
            // The Enum parameters take LogType defaults: Warning for the disk log, Error for the
            // log window and for message boxes.
            Params.AddParam(new Param("OptionsJournaux", "ParamsVegaLogsDisk", LoadPack.Translate("Niveau du journal sur disque"), ParamType.Enum, LogType.Warning, ParamLocation.IniFile, LoadPack.Translate("Niveau à partir duquel les événements sont écrits dans le journal sur disque")));
            Params.AddParam(new Param("OptionsJournaux", "ParamsVegaLogsWin", LoadPack.Translate("Niveau de la fenêtre des journaux"), ParamType.Enum, LogType.Error, ParamLocation.IniFile, LoadPack.Translate("Niveau à partir duquel les événements sont montrés dans la fenêtre des journaux")));
            Params.AddParam(new Param("OptionsJournaux", "ParamsVegaLogsMsg", LoadPack.Translate("Niveau des messages"), ParamType.Enum, LogType.Error, ParamLocation.IniFile, LoadPack.Translate("Niveau à partir duquel les événements sont signalés par un message")));
        }

        /// <summary>
        /// An empty array is returned, not null.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            // Ce module ne déclare que des paramètres
            return new PluginEntry[0];
        }

        protected override string GetName()
        {
            // The name is a fixed string, independent of the assembly or the class name.
            return "Rensaren.Poste";
        }
    }
}
