/*
 * Base for the site's business plugins, passing the alias to the parent class and offering
 * SmartURLize, which turns free text into a lowercase, hyphen-separated URL fragment.
 */
using System;
using System.Text;

namespace sydaZo.PluginMetier
{
    /// <summary>
    /// Plugin interne
    /// </summary>
    public abstract class PMInternet
        : RepMetier.PluginMetier
    {
        public PMInternet(string Alias) : base(Alias)
        {
        }

        /// <summary>
        /// Necessaire pour qu'un lien a un article est tout son charmme
        /// </summary>
        /// <param name="Propo"></param>
        /// <returns></returns>
        protected string SmartURLize(string Propo)
        {
            // Null is treated as empty text, which yields an empty result.
            if (Propo == null)
                Propo = "";

            StringBuilder Res = new StringBuilder();

            // Convertit tout les caractères accentués
            foreach (char ch in Propo.Normalize(NormalizationForm.FormD).ToLower().Trim())
            {
                // Suppr autres accents
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch) !=
                    System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    // After FormD splits accented letters into a base letter plus a dropped mark,
                    // only ASCII letters and digits survive; every other character, including
                    // spaces and letters that do not decompose, becomes '-'. Example: "À Paris!"
                    // gives "a-paris-" here.
                    if ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9'))
                        Res.Append(ch);
                    else
                        Res.Append('-');
                }
            }

            // Suppr double  -
            int TheLen = 0;
            // Repeats until the length stops changing, because one Replace pass leaves runs such
            // as "a---b" as "a--b"; the next pass gives "a-b".
            while (Res.Length != TheLen)
            {
                TheLen = Res.Length;
                Res.Replace("--", "-");
            }

            string StringRes = Res.ToString();

            // After the collapse there is at most one dash at each end, so removing a single one
            // suffices: "a-paris-" becomes "a-paris".
            if (StringRes.StartsWith("-"))
                StringRes = StringRes.Substring(1);
            if (StringRes.EndsWith("-"))
                StringRes = StringRes.Substring(0, StringRes.Length - 1);

            return StringRes;
        }
    }
}
