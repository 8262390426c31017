using System;
using RepGestionBase;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Description résumée de TSous_Famille.cs
    /// </summary>
    public partial class TSous_Famille : StuctureTable.ASous_Familles
    {
        /// <summary>
        /// Crée une sous famille depuis l'identification d'une sous famille
        /// </summary>
        /// <param name="No_Sous_Famille"></param>
        /// <param name="Source"></param>
        /// <returns></returns>
        public static TSous_Famille CreateToSousFamille(string No_Sous_Famille, SQLDirectReader Source)
        {
            // Quotes in the id are doubled before building the filter; a null id is read as an
            // empty id.
            TSous_Famille SFamille = new TSous_Famille();
            SFamille.Traitment = Source;
            SFamille.Read(String.Format("sous_famille.no_sous_famille = '{0}'", (No_Sous_Famille ?? "").Replace("'", "''")));
            return SFamille;
        }
    }
}
