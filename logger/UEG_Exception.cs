using System;
using System.Data.Common;

namespace logger
{
    /// <summary>
    /// Exception portant un numéro d'erreur et ses arguments (UError). Son message est la cause de
    /// l'erreur, ou son titre si elle n'a pas de cause.
    /// </summary>
    public class UEG_Exception : Exception
    {
        /// <summary>
        /// Numéros d'erreur de l'écriture en base et des blocs de saisie.
        /// </summary>
        public static class CodeErreur
        {
            public const int UEG_BASE_ERROR = CodesSansCatalogue.UEG_BASE_ERROR;
            public const int UEG_ERREUR_DEFINITION_CHAMP_UNIQUE = CodesSansCatalogue.UEG_ERREUR_DEFINITION_CHAMP_UNIQUE;
            public const int UEG_ERREUR_CLE_UNIQUE = CodesSansCatalogue.UEG_ERREUR_CLE_UNIQUE;
            public const int ObjetDoitEtreInterfaceDonnees = CodesSansCatalogue.ObjetDoitEtreInterfaceDonnees;
        }

        public readonly UEG_Error UError;

        public UEG_Exception(int code, params object[] args)
            : this(null, new UEG_Error(code, args))
        {
        }

        public UEG_Exception(uint code, params object[] args)
            : this(null, new UEG_Error(unchecked((int)code), args))
        {
        }

        public UEG_Exception(Exception inner, int code, params object[] args)
            : this(inner, new UEG_Error(code, args))
        {
        }

        public UEG_Exception(Exception inner, uint code, params object[] args)
            : this(inner, new UEG_Error(unchecked((int)code), args))
        {
        }

        private UEG_Exception(Exception inner, UEG_Error error)
            : base(error.Cause != "" ? error.Cause : error.Titre, inner)
        {
            UError = error;
        }

        /// <summary>
        /// Première erreur de base de données de la cascade, ou null.
        /// </summary>
        public static DbException ContainsDbError(Exception e)
        {
            return ContainsExceptionType(e, typeof(DbException)) as DbException;
        }

        /// <summary>
        /// Première exception de la cascade du type donné (ou d'un type dérivé), ou null.
        /// </summary>
        public static Exception ContainsExceptionType(Exception e, Type type)
        {
            for (; e != null; e = e.InnerException)
                if (type.IsInstanceOfType(e))
                    return e;
            return null;
        }

        /// <summary>
        /// Première UEG_Exception de la cascade qui porte ce numéro, ou null.
        /// </summary>
        public static UEG_Exception SearchFirstMatchingException(Exception e, int code)
        {
            for (; e != null; e = e.InnerException)
            {
                UEG_Exception ueg = e as UEG_Exception;
                if (ueg != null && ueg.UError.IdErr == code)
                    return ueg;
            }
            return null;
        }
    }
}
