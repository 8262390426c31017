using System;

namespace TemplateObjet.API
{
    /// <summary>
    /// Codes EAN (EAN-13, EAN-8 et autres longueurs GTIN) : clé de contrôle, vérification, code
    /// complet et codage pour une police code à barres.
    /// La clé est celle de GFiles.GFRecordEan (CheckKey, ComputeEanKey), qui complète un code de moins
    /// de 13 chiffres par des zéros à gauche : ce fichier est donc compilé dans Rensaren.Core.
    /// </summary>
    public static class Ean13
    {
        /// <summary>
        /// Vrai si le code n'est fait que de chiffres (au moins un).
        /// </summary>
        public static bool Numeric(string Code)
        {
            return Code != null && GFiles.GFRecordEan.IsNumeric(Code);
        }

        /// <summary>
        /// Clé de contrôle du code sans clé : CalCulKey("978200588558") donne '5'.
        /// Renvoie '\0' si le code est vide, pas numérique ou de plus de 12 chiffres.
        /// </summary>
        public static char CalCulKey(string CodeSansCle)
        {
            if (!Numeric(CodeSansCle) || CodeSansCle.Length > 12) return '\0';
            return (char)('0' + GFiles.GFRecordEan.ComputeEanKey(CodeSansCle + "0"));
        }

        /// <summary>
        /// Vrai si le dernier chiffre du code est sa clé de contrôle. Faux pour un code de moins de
        /// deux caractères ou non numérique.
        /// </summary>
        public static bool VerificationKey(string Code)
        {
            if (Code == null || Code.Length < 2 || Code.Length > 13 || !Numeric(Code)) return false;
            return GFiles.GFRecordEan.CheckKey(Code);
        }

        /// <summary>
        /// Code complet : le code sans clé suivi de sa clé ("978200588558" donne "9782005885585").
        /// Renvoie "" si le code n'est pas numérique.
        /// </summary>
        public static string CalculEan(string CodeSansCle)
        {
            char cle = CalCulKey(CodeSansCle);
            if (cle == '\0') return "";
            return CodeSansCle + cle;
        }

        /// <summary>
        /// Codage d'un EAN-13 pour une police code à barres (16 caractères) : caractère de début
        /// selon le premier chiffre, garde '!', six chiffres en jeu A ('0'-'9') ou B ('A'-'J') selon la
        /// parité imposée par le premier chiffre, garde centrale '-', six chiffres en jeu C ('a'-'j'),
        /// garde de fin '!'. Un code de 12 chiffres reçoit sa clé. Renvoie "" pour un autre code.
        /// </summary>
        public static string FormatEan(string Code)
        {
            if (Code == null) return "";
            string ean = Code.Trim();
            if (ean.Length == 12 && Numeric(ean)) ean = CalculEan(ean);
            if (ean.Length != 13 || !Numeric(ean)) return "";

            // Jeu B (true) ou A (false) des chiffres 2 à 7, selon le premier chiffre.
            bool[,] jeuB = new bool[10, 6]
            {
                { false, false, false, false, false, false },
                { false, false, true,  false, true,  true  },
                { false, false, true,  true,  false, true  },
                { false, false, true,  true,  true,  false },
                { false, true,  false, false, true,  true  },
                { false, true,  true,  false, false, true  },
                { false, true,  true,  true,  false, false },
                { false, true,  false, true,  false, true  },
                { false, true,  false, true,  true,  false },
                { false, true,  true,  false, true,  false }
            };
            int premier = ean[0] - '0';
            char[] car = new char[16];
            car[0] = (char)('#' + premier);
            car[1] = '!';
            for (int i = 1; i <= 6; i++)
                car[i + 1] = (char)((jeuB[premier, i - 1] ? 'A' : '0') + (ean[i] - '0'));
            car[8] = '-';
            for (int i = 7; i <= 12; i++)
                car[i + 2] = (char)('a' + (ean[i] - '0'));
            car[15] = '!';
            return new string(car);
        }
    }
}
