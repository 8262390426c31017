using System;
using System.Globalization;
using System.Text;

namespace TemplateObjet.API
{
    /// <summary>
    /// Mise en forme des chaînes : casse des libellés et des noms, colonnes de largeur fixe des
    /// tickets, échappements HTML / JavaScript / SQL, contrôles numériques.
    /// </summary>
    public static class FormatString
    {
        #region Casse
        /// <summary>
        /// Première lettre en majuscule, le reste en minuscules : "LUNDI 3 MARS" donne "Lundi 3 mars".
        /// Une chaîne nulle donne "".
        /// </summary>
        public static string Style(this string Chaine)
        {
            if (string.IsNullOrEmpty(Chaine)) return "";
            return Chaine.Substring(0, 1).ToUpper() + Chaine.Substring(1).ToLower();
        }

        /// <summary>
        /// Chaque mot (séparé par un espace, un tiret, une apostrophe ou un point) commence par une
        /// majuscule, le reste en minuscules : "jean-pierre DUPONT" donne "Jean-Pierre Dupont".
        /// </summary>
        public static string StylePrenom(this string Chaine)
        {
            if (string.IsNullOrEmpty(Chaine)) return "";
            char[] car = Chaine.ToLower().ToCharArray();
            bool debutMot = true;
            for (int i = 0; i < car.Length; i++)
            {
                if (debutMot && char.IsLetter(car[i])) car[i] = char.ToUpper(car[i]);
                debutMot = EstSeparateurMot(car[i]);
            }
            return new string(car);
        }

        /// <summary>
        /// Met en majuscule la première lettre de chaque mot, sans toucher au reste.
        /// </summary>
        public static string UcWords(string Chaine)
        {
            if (string.IsNullOrEmpty(Chaine)) return "";
            char[] car = Chaine.ToCharArray();
            bool debutMot = true;
            for (int i = 0; i < car.Length; i++)
            {
                if (debutMot) car[i] = char.ToUpper(car[i]);
                debutMot = char.IsWhiteSpace(car[i]);
            }
            return new string(car);
        }

        /// <summary>
        /// Met en majuscule le premier caractère, sans toucher au reste.
        /// </summary>
        public static string UcFirst(string Chaine)
        {
            if (string.IsNullOrEmpty(Chaine)) return "";
            return Chaine.Substring(0, 1).ToUpper() + Chaine.Substring(1);
        }

        private static bool EstSeparateurMot(char c)
        {
            return char.IsWhiteSpace(c) || c == '-' || c == '\'' || c == '.' || c == '(';
        }
        #endregion

        #region Largeur fixe (tickets)
        /// <summary>
        /// Cadre à droite sur Longueur caractères (complète à gauche par des espaces).
        /// </summary>
        public static string PadLeft(string Chaine, int Longueur)
        {
            return (Chaine ?? "").PadLeft(Math.Max(Longueur, 0));
        }

        /// <summary>
        /// Cadre à gauche sur Longueur caractères (complète à droite par des espaces).
        /// </summary>
        public static string PadRight(string Chaine, int Longueur)
        {
            return (Chaine ?? "").PadRight(Math.Max(Longueur, 0));
        }

        /// <summary>
        /// Centre la chaîne sur Longueur caractères ; une chaîne plus longue est coupée.
        /// </summary>
        public static string Centre(string Chaine, int Longueur)
        {
            string s = Max(Chaine, Longueur);
            int gauche = (Longueur - s.Length) / 2;
            return s.PadLeft(s.Length + gauche).PadRight(Longueur);
        }

        /// <summary>
        /// Coupe la chaîne à Longueur caractères au plus.
        /// </summary>
        public static string Max(string Chaine, int Longueur)
        {
            if (Chaine == null) return "";
            if (Longueur < 0) Longueur = 0;
            return Chaine.Length > Longueur ? Chaine.Substring(0, Longueur) : Chaine;
        }

        /// <summary>
        /// Coupe la chaîne à Longueur caractères au plus, le dernier devenant « … » quand elle est coupée.
        /// </summary>
        public static string TruncateWithGlyph(string Chaine, int Longueur)
        {
            if (Chaine == null) return "";
            if (Chaine.Length <= Longueur) return Chaine;
            if (Longueur <= 0) return "";
            return Chaine.Substring(0, Longueur - 1) + "…";
        }
        #endregion

        #region Assemblage
        /// <summary>
        /// Assemble les chaînes non vides, séparées par un espace : ("A", "", " B ") donne "A B".
        /// </summary>
        public static string SansChaineVide(params string[] Chaines)
        {
            StringBuilder sb = null;
            if (Chaines != null)
                foreach (string s in Chaines)
                    sb = SansChaineVide(sb, s);
            return sb == null ? "" : sb.ToString();
        }

        /// <summary>
        /// Ajoute Chaine (rognée) à Builder si elle n'est pas vide, précédée d'un espace quand le
        /// texte déjà présent ne finit pas par un blanc ; crée Builder s'il est nul.
        /// </summary>
        public static StringBuilder SansChaineVide(StringBuilder Builder, string Chaine)
        {
            if (Builder == null) Builder = new StringBuilder();
            if (Chaine == null) return Builder;
            string s = Chaine.Trim();
            if (s.Length == 0) return Builder;
            if (Builder.Length != 0 && !char.IsWhiteSpace(Builder[Builder.Length - 1])) Builder.Append(' ');
            Builder.Append(s);
            return Builder;
        }

        /// <summary>
        /// Joint les éléments avec le séparateur donné.
        /// </summary>
        public static string Liste(string Separateur, string[] Elements)
        {
            if (Elements == null) return "";
            return string.Join(Separateur, Elements);
        }

        /// <summary>
        /// Découpe un texte en lignes (\r\n, \n ou \r).
        /// </summary>
        public static string[] TransformIntoLines(string Texte)
        {
            if (string.IsNullOrEmpty(Texte)) return new string[0];
            return Texte.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        }
        #endregion

        #region Contrôles et filtres
        /// <summary>
        /// Vrai si la chaîne se lit comme un nombre de la culture en cours : des chiffres, un signe devant, un séparateur
        /// décimal ("12", "-1", "0.15" ; la saisie des ventes convertit ensuite le texte dans cette culture).
        /// </summary>
        public static bool IsNumeric(string Chaine)
        {
            decimal Nombre;
            return decimal.TryParse(Chaine, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out Nombre);
        }

        /// <summary>
        /// Vrai si la chaîne se lit comme un entier 64 bits.
        /// </summary>
        public static bool IsInt64(string Chaine)
        {
            long l;
            return long.TryParse(Chaine, NumberStyles.Integer, CultureInfo.InvariantCulture, out l);
        }

        /// <summary>
        /// Retire tous les blancs de la chaîne (" 12 345 " donne "12345").
        /// </summary>
        public static string SuppressionEspace(string Chaine)
        {
            if (Chaine == null) return "";
            StringBuilder sb = new StringBuilder(Chaine.Length);
            foreach (char c in Chaine)
                if (!char.IsWhiteSpace(c)) sb.Append(c);
            return sb.ToString();
        }

        /// <summary>
        /// Remplace le « et commercial » par le mot « et » : "Dupont &amp; Fils" donne "Dupont et Fils".
        /// </summary>
        public static string FiltreEtCommercial(string Chaine)
        {
            if (Chaine == null) return "";
            return Chaine.Replace("&", "et");
        }

        /// <summary>
        /// Code à barres lisible : les codes numériques de 13 chiffres sont groupés 1-6-6
        /// ("3012345678907" donne "3 012345 678907"), ceux de 8 chiffres 4-4 ; les autres sont
        /// rendus rognés et en majuscules.
        /// </summary>
        public static string FormatageCodeBarre(string Code)
        {
            if (Code == null) return "";
            string c = Code.Trim();
            if (IsNumeric(c))
            {
                if (c.Length == 13) return c.Substring(0, 1) + " " + c.Substring(1, 6) + " " + c.Substring(7, 6);
                if (c.Length == 8) return c.Substring(0, 4) + " " + c.Substring(4, 4);
            }
            return c.ToUpper();
        }
        #endregion

        #region Echappements
        /// <summary>
        /// Double les apostrophes pour une valeur placée entre apostrophes dans une requête SQL.
        /// </summary>
        public static string SqlEscape(string Valeur)
        {
            return Valeur == null ? "" : Valeur.Replace("'", "''");
        }

        /// <summary>
        /// Echappe une valeur pour l'écrire dans une page ou un script.
        /// Html : encode &amp; &lt; &gt; (et les guillemets demandés) en entités.
        /// Sans Html : chaîne JavaScript / JSON, la barre oblique inverse, les fins de ligne et les
        /// guillemets demandés (SimpleQuote ', DoubleQuote ") sont précédés d'une barre oblique inverse.
        /// </summary>
        public static string Escape(string Valeur, bool SimpleQuote, bool DoubleQuote, bool Html = false)
        {
            if (string.IsNullOrEmpty(Valeur)) return "";
            StringBuilder sb = new StringBuilder(Valeur.Length + 16);
            foreach (char c in Valeur)
            {
                if (Html)
                {
                    switch (c)
                    {
                        case '&': sb.Append("&amp;"); break;
                        case '<': sb.Append("&lt;"); break;
                        case '>': sb.Append("&gt;"); break;
                        case '"': sb.Append(DoubleQuote ? "&quot;" : "\""); break;
                        case '\'': sb.Append(SimpleQuote ? "&#39;" : "'"); break;
                        default: sb.Append(c); break;
                    }
                }
                else
                {
                    switch (c)
                    {
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        case '"': sb.Append(DoubleQuote ? "\\\"" : "\""); break;
                        case '\'': sb.Append(SimpleQuote ? "\\'" : "'"); break;
                        default: sb.Append(c); break;
                    }
                }
            }
            return sb.ToString();
        }
        #endregion
    }
}
