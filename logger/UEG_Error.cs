using System;
using System.Text;
using LoadResources;

namespace logger
{
    /// <summary>
    /// Description d'une erreur numérotée : son numéro, un titre, la cause et la solution. Sans
    /// catalogue des erreurs, le titre donne le numéro, la cause est faite des arguments fournis
    /// et la solution est vide.
    /// </summary>
    public class UEG_Error
    {
        public readonly int IdErr;
        public readonly string Titre;
        public readonly string Cause;
        public readonly string Solution;

        public UEG_Error(int code, params object[] args)
        {
            IdErr = code;
            Titre = LoadPack.StringFormat("Erreur n°{0}", code);
            StringBuilder cause = new StringBuilder();
            if (args != null)
            {
                foreach (object arg in args)
                {
                    string text = Convert.ToString(arg, LoadPack.CurrentCulture);
                    if (string.IsNullOrEmpty(text))
                        continue;
                    if (cause.Length > 0)
                        cause.Append(' ');
                    cause.Append(text);
                }
            }
            Cause = cause.ToString();
            Solution = "";
        }
    }
}
