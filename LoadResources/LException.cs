using System;

namespace LoadResources
{
    /// <summary>
    /// Exception dont le message est un texte français traduit (et rempli s'il porte des
    /// arguments) dans la langue de l'interface.
    /// </summary>
    public class LException : Exception
    {
        public LException(string frMessage)
            : base(LoadPack.Translate(frMessage))
        {
        }

        public LException(string frFormat, params object[] args)
            : base(LoadPack.StringFormat(frFormat, args))
        {
        }
    }
}
