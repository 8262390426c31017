/*
 * Splits formatters into those of type T and all others, keeping their input order in both arrays.
 */
using System.Collections.Generic;
using VReport.Formaters;

namespace VReport.Utilitaires
{
    public class TypeFormaterExtractor<T> where T : VReportFormater
    {
        /// <summary>
        /// Matches are returned as T[] and the rest through Rest; a null element goes to Rest,
        /// since "is" fails on null.
        /// </summary>
        public T[] Extract(VReportFormater[] List, out VReportFormater[] Rest)
        {
            List<T> Formaters = new List<T>();
            List<VReportFormater> RestFormaters = new List<VReportFormater>();

            foreach (VReportFormater Formater in List)
            {
                if (Formater is T)
                    Formaters.Add((T)Formater);
                else
                    RestFormaters.Add(Formater);
            }

            Rest = RestFormaters.ToArray();
            return Formaters.ToArray();
        }
    }
}
