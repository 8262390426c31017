using System;

namespace TemplateObjet.API
{
    public static class Power10
    {
        /// <summary>
        /// Exposant de la première puissance de dix supérieure ou égale à Valeur : 0.02 donne -1
        /// (0.1), 0.01 donne -2, 3 donne 1 (10). Une valeur nulle ou négative donne 0.
        /// </summary>
        public static int FindPower10(double Valeur)
        {
            if (Valeur <= 0 || double.IsNaN(Valeur) || double.IsInfinity(Valeur)) return 0;
            return (int)Math.Ceiling(Math.Round(Math.Log10(Valeur), 9));
        }
    }
}
