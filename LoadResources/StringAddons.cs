using System;

namespace LoadResources
{
    /// <summary>
    /// Extensions de chaîne pour les textes français du code.
    /// </summary>
    public static class StringAddons
    {
        /// <summary>
        /// Texte (ou format et arguments) à traduire au moment du rendu.
        /// </summary>
        public static LString ToLString(this string frText, params object[] args)
        {
            return new LString(frText, args);
        }

        /// <summary>
        /// Comme LoadPack.Translate.
        /// </summary>
        public static string Translate(this string frText)
        {
            return LoadPack.Translate(frText);
        }

        /// <summary>
        /// Comme LoadPack.StringFormat.
        /// </summary>
        public static string StringFormat(this string frFormat, params object[] args)
        {
            return LoadPack.StringFormat(frFormat, args);
        }
    }
}
