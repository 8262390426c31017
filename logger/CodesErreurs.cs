using System;

namespace logger
{
    // Numéros d'erreur donnés par leur nom. Un numéro connu du code (le même message levé ailleurs
    // avec le numéro en clair, ou le numéro écrit dans le nom) est repris ; les autres, faute de
    // catalogue des erreurs, sont des numéros distincts de la plage 0x01FF0001 et suivants.

    /// <summary>
    /// Numéros sans catalogue, un par nom.
    /// </summary>
    internal static class CodesSansCatalogue
    {
        internal const int UEG_BASE_ERROR = 0x01FF0001;
        internal const int UEG_ERREUR_DEFINITION_CHAMP_UNIQUE = 0x01FF0002;
        internal const int UEG_ERREUR_CLE_UNIQUE = 0x01FF0003;
        internal const int NOT_DEVELOPPED = 0x01FF0004;
        internal const int ERROR_PRGRM = 0x01FF0005;
        internal const int NO_DATA = 0x01FF0006;
        internal const int ObjetDoitEtreInterfaceDonnees = 0x01FF0007;
    }

    /// <summary>
    /// « La valeur de ... ne peut être qu'un long ou null » : numéro 16777378 (0x10000A2).
    /// </summary>
    public static class ERR_Logger
    {
        public const int Errors16777378 = 16777378;
    }

    public static class CodeException
    {
        public const int ParametreIncorrect = ERR_Logger.Errors16777378;
    }

    public static class UEG_Context
    {
        public const int EXCEPTION = ERR_Logger.Errors16777378;
    }

    public static class Erreurs
    {
        public const int Err16777284 = 16777284;
        public const int Err16777285 = 16777285;
        public const int erreurTexteAttendu = 0x01FF0010;
    }

    public static class Error
    {
        public const int UEG_DivG_ErreurSql = 0x01FF0020;
        public const int UEGE_ERROR_NUR = 0x01FF0021;
        public const int UEGE_IMPOSSIBLE_RECORD_ALREADY_EXISTE = 0x01FF0022;
        public const int UEGE_REQUEST_EXECUTION_ERROR = 0x01FF0023;
    }

    public static class Errors
    {
        public const int ERR_DEFAULT = 0x01FF0030;
        public const int ObjetNonEnregistre = 0x01FF0031;
        public const int SAE_ERR_PROCEDURE = 0x01FF0032;
        public const int SAE_ERR_FORMATE_COLONNE = 0x01FF0033;
    }

    public static class ErrorCode
    {
        public const int GEN_DeferredOpSave = 0x01FF0040;
        public const int SQL_Insert = 0x01FF0041;
    }

    public static class ErrorCodes
    {
        public const int ClassWriteTableSansNoInterne = 0x01FF0050;
        public const int NoInterneNonAffecter = 0x01FF0051;
        public const int TypeNonConformeBD = 0x01FF0052;
    }

    public static class UEGError
    {
        public const int CANTCONNECT_DATABASE = 0x01FF0060;
        public const int RUNTIME_NO_DBINFO = 0x01FF0061;
        public const int CANTACCESSBDD = 0x01FF0062;
    }

    public static class UEGErrors
    {
        public const int succursale = 0x01FF0070;
        public const int FichierAbsent = 0x01FF0071;
        public const int FichierRestaurationNonValide = 0x01FF0072;
    }

    public static class ERR_ERROR
    {
        public const int ERR_MISS_PROPERTIES = 0x01FF0080;
    }

    public static class ErreurEtendues
    {
        public const int ErrImportationDonneesSansChampControle = 0x01FF0090;
    }

    public static class ErreurEvent
    {
        public const int DebugFormMsg = 0x01FF00B0;
    }

    public static class VFlagErreur
    {
        public const int AvOkCancel = 0x01FF00A0;
    }
}
