/*
 * Defines the keys of a licence's settings, each tagged with a French Description attribute that
 * gives its readable label, plus a separate one-member enum for option modifiers. The keys cover
 * identifying fields (version, serial, owner), token counts per station type, feature options and
 * plugins, and the expiry date.
 */
using System;
using System.ComponentModel;

namespace IOLicence
{
    /// <summary>
    /// Members have no explicit values, so each takes its position counted from zero: Version is 0,
    /// ExpirationDate is 26 and BO_modifier_CDE is 32. Inserting a member anywhere but the end, or
    /// reordering members, shifts the number of every member after it, while editing a Description
    /// text leaves all numbers unchanged.
    /// </summary>
    public enum IOLicenceOptions
    {
        [Description("Version de la licence")]
        Version,
        [Description("Une phrase aléatoire pour la vérification par internet")]
        Passphrase,
        [Description("Version accordée")]
        Release,
        [Description("Numéro de la licence")]
        Serial,
        [Description("Propriétaire")]
        Name,
        [Description("Nombre de boutiques/magasins")]
        NbMagasins,
        [Description("Nombre de jetons caisses")]
        NbCaisses,
        [Description("Nombre de jetons de postes de gestion")]
        NbPosteGestions,
        [Description("Nombre de jetons de postes de consultation")]
        NbPosteConsultations,
        [Description("Nombre de jetons de showroom")]
        NbShowRooms,
        [Description("Nombre de poste consoles")]
        NbConsoles,
        [Description("Option de site internet")]
        OptionSiteInternet,
        [Description("Option d'export comptabilité")]
        OptionExportCompta,
        [Description("Option d'exportation des éléments d'éditions modifiés")]
        OptionExportEditionElements,
        [Description("Nombre de réplicateurs autorisés")]
        OptionNbReplicateurs,
        [Description("Option de création d'étiquettes")]
        OptionCreateEtiquette,
        [Description("Consultation via un mobile (iPhone)")]
        OptionMobile,
        [Description("Pocket PC")]
        OptionPocketPC,
        [Description("Portable d'inventaire")]
        OptionPortableInvent,
        [Description("Importation d'inventaires")]
        OptionImportInvent,
        [Description("Plugin Antares")]
        PluginAntares,
        [Description("Exportation de données")]
        PluginDataExport,
        [Description("Importation de données")]
        PluginDataImport,
        [Description("Spécifiques accordés")]
        Specifics,
        [Description("Compteurs de passages")]
        OptionCompteursPassages,
        [Description("Nombre de jetons de consoles négoces")]
        NbNegoces,
        [Description("Expiration de la licence")]
        ExpirationDate,
        [Description("Tarifications multiples")]
        OptionMultiTarification,
        [Description("Option iRensaren Store")]
        OptionIRensarenStore,
        [Description("Création d'analyses logicielles")]
        CreationAnalyseLogicielle,
        [Description("Soumission des commandes internet au contrôle FIA-NET (SAC)")]
        soumissionSAC,
        [Description("Importations automatiques par tâches planifiées")]
        cronAuto,
        [Description("Modification des commandes importées du site internet")]
        BO_modifier_CDE,
    }

    /// <summary>
    /// ValidUntil is explicitly 1, so this enum's default value 0 names no member, and a field left
    /// uninitialised stays distinguishable from ValidUntil.
    /// </summary>
    public enum OptionModifierType
    {
        ValidUntil = 1
    }
}
