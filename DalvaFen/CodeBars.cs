using System;

namespace DalvaFen
{
    /// <summary>
    /// <para>Options de code à barres (Ean8 et Ean 13)</para>
    /// </summary>
    /// <example>
    /// <code>
    /// // exemple des méthodes
    /// CodeBars.Cle("978200588558");
    /// CodeBars.Cle("98200538535");
    /// CodeBars.Format("5412817477003");
    /// </code>
    /// </example>
    public class CodeBars
    {
        /// <summary>
        /// Calcul le code barre (atention a le connnettre)
        /// </summary>
        /// <param name="Ean">Code a calculer</param>
        public static char Cle(string Ean)
        {
            char lem = '\0';
            try
            {
                // Parsing as a number drops leading zeros, so the weights below are counted from
                // the right of the shortened string. Non-numeric input throws here and gives '\0'.
                string tmp = Convert.ToDecimal(Ean).ToString("g12");
                int som = 0;
                int i = tmp.Length % 2;
                // The digit beside the key weighs 3, the others 1 and 3 in turn leftwards (Ean 8
                // and Ean 13 alike), e.g. "978200588558" sums to 125, giving key 5.
                for (; i < tmp.Length; i = i + 2)
                    som = som + ((byte)tmp[i]) - 48;
                for (i = 1 - tmp.Length % 2; i < tmp.Length; i = i + 2)
                    som = som + (((byte)tmp[i]) - 48) * 3;
                // A sum already ending in 0 would give 10, which is folded to 0 so the key is one
                // digit.
                int Cle = 10 - (som % 10);
                if (Cle == 10)
                    Cle = 0;
                lem = (char)(Cle + 48);
            }
            catch
            {
                lem = '\0';
            }
            return lem;
        }


        /// <summary>
        /// Throws on an empty string, since the last character is read before any check.
        /// </summary>
        public static bool VerifCle(string Ean)
        {
           return Ean[Ean.Length - 1] == CodeBars.Cle(Ean.Substring(0,Ean.Length - 1));
        }
        /// <summary>
        /// concatene l'Ean avec sa cle.
        /// </summary>
        /// <param name="EanSansCle">code sans cle</param>
        /// <returns>Code barre lisible par les scanners</returns>
        static string CodeBarsAvecCle(string EanSansCle)
        {
            // '\0' marks a failed key computation and yields an empty string.
            char Cle = CodeBars.Cle(EanSansCle);
            if (Cle != '\0')
                return EanSansCle + Cle;
            else
                return "";
        }
        /// <summary>
        /// Format pour une imprimante de code barre
        /// </summary>
        /// <param name="Ean"></param>
        /// <returns></returns>
        public static string Format(string Ean)
        {
            // Builds 16 characters for a barcode font: a start character, a guard, six digits
            // shifted by parity, a centre guard, six digits shifted from 'a', then an end guard.
            string resultat = "";
            // premiere colonne : caractere de debut, puis parite des six premiers chiffres
            byte[,] table = new byte[10, 7]
            {
                { 35, 48, 48, 48, 48, 48, 48 },
                { 36, 48, 48, 65, 48, 65, 65 },
                { 37, 48, 48, 65, 65, 48, 65 },
                { 38, 48, 48, 65, 65, 65, 48 },
                { 39, 48, 65, 48, 48, 65, 65 },
                { 40, 48, 65, 65, 48, 48, 65 },
                { 41, 48, 65, 65, 65, 48, 48 },
                { 42, 48, 65, 48, 65, 48, 65 },
                { 43, 48, 65, 48, 65, 65, 48 },
                { 44, 48, 65, 65, 48, 65, 48 }
            };
            try
            {
                // Input must parse as a number; otherwise the result is empty. Leading zeros are
                // written back, so a code starting with 0 keeps its thirteen digits.
                string tmp = Convert.ToInt64(Ean).ToString("D13");
                char[] car = new char[16];
                // The first digit gives the start character and the parity of the next six.
                int premier = ((byte)tmp[0]) - 48;
                car[0] = (char)table[premier, 0];
                car[1] = '!';
                for (int i = 1; i <= 6; i++)
                    car[i + 1] = (char)(table[premier, i] + tmp[i] - 48);
                car[8] = '-';
                for (int i = 7; i <= 12; i++)
                    car[i + 2] = (char)(97 + tmp[i] - 48);
                car[15] = '!';
                resultat = new string(car);
            }
            catch
            {
                resultat = "";
            }
            return resultat;
        }
    }
}
