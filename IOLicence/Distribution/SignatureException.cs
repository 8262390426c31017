using System;
using LoadResources;

namespace IOLicence.Distribution
{
    /// <summary>
    /// Numéros d'erreur des fichiers de distribution ; faute de catalogue, numéros distincts de la
    /// plage 0x01FF0120 (logger/CodesErreurs.cs).
    /// </summary>
    public enum APICoreErrorCodes : uint
    {
        /// <summary>Le fichier importé ne porte pas sur la table attendue</summary>
        ERR_DATABASE_MUST_MATCH_FILE_DATABASE = 0x01FF0120
    }

    /// <summary>
    /// Fichier de distribution dont la signature n'est pas celle de l'éditeur
    /// </summary>
    public class SignatureException : Exception
    {
        public SignatureException()
            : base(LoadPack.Translate("Ce fichier n'est pas signé par l'éditeur : il ne peut pas être importé !"))
        {
        }
    }
}
