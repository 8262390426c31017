using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Sexe d'un membre (valeur stockée dans membre.sexe)
    /// </summary>
    public enum Sexe
    {
        [Description("Inconnu")]
        INCONNU = 0,
        [Description("Homme")]
        HOMME = 1,
        [Description("Femme")]
        FEMME = 2
    }

    /// <summary>
    /// Type d'un client
    /// </summary>
    public enum TypeClient
    {
        [Description("Aucun")]
        None = 0
    }

    /// <summary>
    /// Type de compte d'une famille client : un compte unique (particulier) ou plusieurs
    /// </summary>
    public enum TypeCompte
    {
        [Description("Compte unique")]
        SINGLE = 0,
        [Description("Comptes multiples")]
        MULTIPLE = 1
    }

    /// <summary>
    /// Options de saisie des clients, recopiées des paramètres du module Clients (PlugInfos.ApplyParams).
    /// </summary>
    public static class OptionClient
    {
        /// <summary>Titre/identifiant par défaut des nouveaux clients</summary>
        public static string IdentDefaut = "M.";
        /// <summary>Sexe par défaut des nouveaux clients</summary>
        public static Sexe SexeDefaut = Sexe.HOMME;
        /// <summary>Ordre nom / prénom à l'affichage des membres</summary>
        public static Formats.TypeMembre TypeMembre = Formats.TypeMembre.Nom_Prenom;
        /// <summary>Les nouveaux clients sont inclus dans les mailings</summary>
        public static bool Mailing = true;
        /// <summary>Type de compte par défaut des nouveaux clients</summary>
        public static TypeCompte TypeCompte = TypeCompte.SINGLE;
        /// <summary>Type par défaut des nouveaux clients</summary>
        public static TypeClient TypeClient = TypeClient.None;
        /// <summary>Type de carte de fidélité par défaut (vide : non paramétré)</summary>
        public static string CarteDefaut = "";
        /// <summary>Préfixe des codes barres des cartes de fidélité pré-imprimées</summary>
        public static string TypeCode = "299999";
        /// <summary>Autorise la saisie du code barres client à sa création</summary>
        public static bool SaisieCodeBarre = false;
        /// <summary>Oblige la saisie d'une ville ou d'un code postal</summary>
        public static bool ForceCpVille = false;
    }
}

namespace DalvaFen.Formats
{
    /// <summary>
    /// Ordre d'affichage du nom et du prénom d'un membre (Comportement.TypeMembre)
    /// </summary>
    public enum TypeMembre
    {
        [Description("Nom Prénom")]
        Nom_Prenom = 0,
        [Description("Prénom Nom")]
        Prenom_Nom = 1
    }

    /// <summary>
    /// Parties de la désignation d'un modèle (Comportement.TypeModele), combinables
    /// </summary>
    [Flags]
    public enum TypeModele
    {
        [Description("Code modèle")]
        Modele = 0x1,
        [Description("Libellé modèle")]
        LibModele = 0x2,
        [Description("Code modèle et libellé")]
        ModeleLibModele = Modele | LibModele,
        [Description("Critères")]
        Critere = 0x4,
        [Description("Libellé du critère")]
        LibCritere = 0x8
    }

    /// <summary>
    /// Présentation d'un magasin (Comportement.TypeMagasin)
    /// </summary>
    public enum TypeMagasin
    {
        [Description("Code")]
        CodeMag = 0,
        [Description("Code Nom")]
        CodeMag_NomMag,
        [Description("Code Nom Ville")]
        CodeMag_NomMag_VilleMag,
        [Description("Code Société Ville")]
        CodeMag_NomSoc_VilleMag,
        [Description("Société Ville")]
        NomSoc_VilleMag,
        [Description("Nom Ville")]
        NomMag_VilleMag,
        [Description("Code Ville")]
        CodeMagVille
    }

    /// <summary>
    /// Présentation d'un vendeur (Comportement.TypeVendeur)
    /// </summary>
    public enum TypeVendeur
    {
        [Description("Code")]
        Code = 0,
        [Description("Code Nom")]
        Code_Nom,
        [Description("Code Nom Prénom")]
        Code_Nom_Prenom,
        [Description("Code Prénom")]
        Code_Prenom,
        [Description("Code Prénom Nom")]
        Code_Prenom_Nom,
        [Description("Nom")]
        Nom,
        [Description("Nom Prénom")]
        Nom_Prenom,
        [Description("Prénom")]
        Prenom,
        [Description("Prénom Nom")]
        Prenom_Nom,
        [Description("Acronyme")]
        Acronyme,
        [Description("Code Prénom Nom Acronyme")]
        Code_Prenom_Nom_Acro,
        [Description("Code Acronyme")]
        Code_Acronyme
    }

    /// <summary>
    /// Présentation des jours de la semaine (Comportement.AffJourSemaine)
    /// </summary>
    public enum TypeJourSemaine
    {
        [Description("Initiale")]
        UltraCourt = 0,
        [Description("Abrégé")]
        Court,
        [Description("Complet")]
        Long
    }

    /// <summary>
    /// Présentation des numéros de téléphone (Comportement.TypePhone)
    /// </summary>
    public enum TypePhone
    {
        [Description("Français")]
        Francais = 0,
        [Description("International")]
        International
    }
}
