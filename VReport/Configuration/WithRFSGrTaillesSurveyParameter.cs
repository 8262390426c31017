using System;

namespace VReport.Configuration
{
    /// <summary>
    /// Configuration d'une composanteGrTaille permettant le bons fonctionnement du système dans le cadre de l'utilisation obligatoire
    /// des colonnes RFS et RGT :
    /// </summary>
    [Serializable]
    public class WithRFSGrTaillesSurveyParameter : GrTaillesSurveyParameter
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public WithRFSGrTaillesSurveyParameter()
        {
        }
        /// <summary>
        /// Nombre de colonnes de données que la composante utilise
        /// </summary>
        public override int NbDataUsed
        {
            get
            {
                // Two slots are used: DataStockIndex holds the compared value and DataStockIndex +
                // 1 holds the size grid.
                return 2;
            }
        }
        /// <summary>
        /// Vérifie la boucle a avoir lieux
        /// </summary>
        /// <param name="Line">Ligne de données</param>
        /// <param name="FirstLine">Première colonne</param>
        /// <returns>vrai si accepter,faux sinon</returns>
        public override bool Check(ReportDatas.DataSetLine Line, bool FirstLine)
        {
            // Must have Level
            if (Line.Level < 1)
                return false;
            // Always show header
            if (Line.Set._LevelsDef[Line.Level - 1].UID == "{c89dca8f-b44e-46be-ac46-c83b59352965}")
            {
                // The cast throws if the value is not IComparable, and a null value throws on
                // CompareTo.
                IComparable o = (IComparable)Line.ColumnsDatas[DataStockIndex];
                // A new value always shows the line and becomes the reference for the following
                // lines and for GetTailleTitle.
                if (o.CompareTo(_LastDataValue) != 0)
                {
                    _LastDataValue = o;
                    _AcceptingValue = true;
                    return true;
                }
                else if (RepeatOnNewPage && FirstLine)
                {
                    _AcceptingValue = true;
                    return true;
                }
                else
                {
                    _AcceptingValue = false;
                    return false;
                }
            }
            else
                return base.Check(Line, FirstLine);
        }
        /// <summary>
        /// Gère les données de la grille de taille sur le deusième index il vas faloir le Fichier Grille Taille
        /// </summary>
        /// <param name="Line">Dataline</param>
        /// <returns>Retourne l'objet qui correspond a la valeur de la grille de taille</returns>
        public override object GetGrTaille(ReportDatas.DataSetLine Line)
        {
            return Line.ColumnsDatas[DataStockIndex + 1];
        }
    }
}
