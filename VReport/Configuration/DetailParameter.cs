using System;

namespace VReport.Configuration
{
    /// <summary>
    /// Représente les paramètres d'une catégorie de détails
    /// </summary>
    [Serializable]
    public class DetailParameter : LevelParameter
    {
        /// <summary>
        /// Adds nothing to LevelParameter; detail lines are sorted through the _DetailsDef entry
        /// that matches their DetailLevel.
        /// </summary>
        public DetailParameter() { }
    }

}
