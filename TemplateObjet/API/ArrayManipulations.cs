using System.Collections.Generic;

namespace TemplateObjet.API
{
    public static class ArrayManipulations<T>
    {
        /// <summary>
        /// Met bout à bout les tableaux donnés, dans l'ordre ; un tableau null est sauté.
        /// </summary>
        public static T[] Concat(T[][] Tableaux)
        {
            List<T> Resultat = new List<T>();
            if (Tableaux != null)
                foreach (T[] Tableau in Tableaux)
                    if (Tableau != null)
                        Resultat.AddRange(Tableau);
            return Resultat.ToArray();
        }
    }
}
