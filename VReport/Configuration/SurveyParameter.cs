/*
 * Decides, line by line, whether a survey value stored in a data set line should be printed, and
 * remembers that decision. SurveyInit fixes the column read from each line's ColumnsDatas, Check
 * compares that value with the last accepted one and applies the last-level and preferred-level
 * rules, and LookChecked returns the latest verdict. State carried between calls in _LastDataValue
 * and _AcceptingValue makes the outcome depend on the order lines are checked; Clear resets it.
 */
using System;
using System.Xml.Serialization;

using TemplateObjet.ParamsControl;
using System.Globalization;
using VReport.ReportDatas;
using RepGestionSQL;
using TemplateObjet;

namespace VReport.Configuration
{
    [Serializable]
    public class SurveyParameter : ElementParameter
    {
        /// <summary>
        /// Index max parmi les données enregistrées, de la donnée Survey
        /// </summary>
        [NonClone]
        [XmlIgnore]
        public int DataStockIndex;

        /// <summary>
        /// Affiche la donnée unqiument s'il s'agit du dernier niveau
        /// </summary>
        public Boolean LastLevelOnly = false;

        /// <summary>
        /// Tableau d'Id correspondant aux niveaux préferés à ATTEINDRE - null si désactivé
        /// </summary>
        public String[] PreferedLevels = null;
        
        /// <summary>
        /// Lors d'un changement de page, notifie s'il faut répéter la donnée de type surveyparam
        /// </summary>
        public Boolean RepeatOnNewPage = false;

        /// <summary>
        /// Last key accepted by Check; a line is only eligible when its key differs from this
        /// value.
        /// </summary>
        [NonClone]
        [XmlIgnore]
        protected Object _LastDataValue = null;

        /// <summary>
        /// Outcome of the most recent Check call, read back by LookChecked.
        /// </summary>
        [NonClone]
        [XmlIgnore]
        protected Boolean _AcceptingValue = false;

        /// <summary>
        /// Flags indexed by line level, built on first need; slot 0 stays false.
        /// </summary>
        [NonClone]
        [XmlIgnore]
        Boolean[] _ResolvedPreferedLevels = null;

        public SurveyParameter()
        {
        }

        /// <summary>
        /// Check reads ColumnsDatas at DataStockIndex, so this must run before any Check call.
        /// </summary>
        public virtual void SurveyInit(CultureInfo RenderCulture, IParamsValues UserParams, ISqlConnectionsPool SQLLink, ProgressTraitment InitTraitment, int DataIndex, int DataStockIndex)
        {
            Init(RenderCulture, UserParams, SQLLink, InitTraitment, DataIndex);
            this.DataStockIndex = DataStockIndex;
        }

        /// <summary>
        /// After this, the next key is compared against null again and the previous verdict is
        /// dropped.
        /// </summary>
        internal void Clear()
        {
            _LastDataValue = null;
            _AcceptingValue = false;
        }

        private void ResolvePreferedLevels(DataSet set)
        {
            if (PreferedLevels == null)
            {
                _ResolvedPreferedLevels = null;
                return;
            }
            else
            {
                // Levels are counted from 1, so slot i+1 matches _LevelsDef[i]; with two
                // definitions and PreferedLevels holding the second UID, the array is [false,
                // false, true].
                _ResolvedPreferedLevels = new bool[set._LevelsDef.Length + 1];
                _ResolvedPreferedLevels[0] = false;
                for (int i = 0; i < set._LevelsDef.Length; i++)
                {
                    _ResolvedPreferedLevels[i+ 1] = false;
                    foreach (String UID in PreferedLevels)
                    {
                        if (UID == set._LevelsDef[i].UID)
                        {
                            _ResolvedPreferedLevels[i + 1] = true;
                            break;
                        }
                    }
                }
            }
        }

        public virtual Boolean Check(DataSetLine Line, Boolean FirstLine)
        {
            //Skip jamais le total terminal
            if (Line == Line.Set._TotalLevel)
                return false;

            if (Line.ColumnsDatas[DataStockIndex] != null)
            {
                if (!(Line.ColumnsDatas[DataStockIndex] is System.DBNull))
                {
                    IComparable Key = (IComparable)Line.ColumnsDatas[DataStockIndex];


 
                    Boolean Accessible = false;
                    // Only a change of key can make a line accessible; an unchanged key can pass
                    // only through RepeatOnNewPage.
                    if (Key.CompareTo(_LastDataValue) != 0)
                    {
                        // With LastLevelOnly, only lines at level _nbLevels pass here; other
                        // levels fall through to the preferred-level check.
                        if (!LastLevelOnly || (LastLevelOnly && Line.Level == Line.Set._nbLevels))
                        {
                            Accessible = true;
                        }
                        //Gestion des niveaux intermédiaires spécifiques
                        else if (PreferedLevels != null && Line.Level > 0)
                        {
                            // Built once and reused for later lines.
                            if (_ResolvedPreferedLevels == null) ResolvePreferedLevels(Line.Set);
                            if (_ResolvedPreferedLevels[Line.Level])
                                Accessible = true;
                        }
                    }
                    
                    if (Accessible)
                    {
                        _LastDataValue = Key;
                        _AcceptingValue = true;
                        return true;
                    }
                    
                    // On a page's first line the value is repeated even if unchanged, without
                    // updating _LastDataValue.
                    if (RepeatOnNewPage && FirstLine)
                    {
                        _AcceptingValue = true;
                        return true;
                    }
                }
            }
            // Null, DBNull or rejected values record a refusal.
            _AcceptingValue = false;
            return false;
        }

        internal bool LookChecked()
        {
            return _AcceptingValue;
        }

        public virtual void OnInitBiggestValue(DataSet Set)
        {

        }
    }
}
