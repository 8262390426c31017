/*
 * Replaces Filter's per-item list by a time-of-day range for one category, used by the indexer and
 * written as SQL, XML and text. The range is either a preset chosen by _TimeMode or the
 * personalized _PStartTime and _PEndTime, built on a fixed day so that only TimeOfDay matters.
 * InterpretMode decides whether values inside the inclusive bounds are kept or dropped, and
 * SansTime also lets null values through in the SQL. Setting FirstTime, LastTime or an item's mode
 * freezes the current bounds and switches to Personalized, so a preset becomes the starting point
 * of the edit.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

using LoadResources;
using TemplateObjet;
using Filters.Dynamique;
using DalvaFen;
using TemplateObjet.ParamsControl;
namespace Filters.Extractor
{
    public class TimeFilter : Filter
    {
      

        #region Propriétés

        private DateTime _PStartTime = MinTime;

        private DateTime _PEndTime = DateTime.Now;

        private bool _SansTime = false;

        /// <summary>
        /// NoFilter, Personalized, Matin and ApreMidi get bounds from GetStartTime and GetEndTime;
        /// any other value falls back to the current time.
        /// </summary>
        public FilterTimeData _TimeMode = FilterTimeData.NoFilter;

        /// <summary>
        /// Mode d'action tel que inclusion ou exclusion de la seléction
        /// </summary>
        public FilterMode InterpretMode = FilterMode.Include;

        public FilterTimeData TimeMode
        {
            get
            {
                return _TimeMode;
            }

            set
            {
                _TimeMode = value;
            }
        }

        public DateTime FirstTime
        {
            get
            {
                return GetStartTime();
            }
            set
            {
                // The end is captured from the current mode before switching, so in Matin mode
                // setting 08:30 gives 08:30 to 12:59:59.999; the seconds of the value are dropped.
                _PEndTime = GetEndTime();
                _TimeMode = FilterTimeData.Personalized;
                _PStartTime =  new DateTime(2000, 1, 1, value.Hour, value.Minute, 0);
            }
        }

        public bool SansTime
        {
            get { return _SansTime; }
            set { _SansTime = value; }
        }

        public DateTime LastTime
        {
            get
            {
                return GetEndTime();
            }
            set
            {
                _PStartTime = GetStartTime();
                _TimeMode = FilterTimeData.Personalized;
                // The end covers its whole minute: 17:45 becomes 17:45:59.999, which the inclusive
                // checks then keep.
                _PEndTime = new DateTime(2000, 1, 1, value.Hour, value.Minute, 0).AddMinutes(1).Subtract(TimeSpan.FromMilliseconds(1));
            }
        }

        static DateTime MinTime = new DateTime(2000, 1, 1, 0, 0, 0);

        public override FilterMode this[string NoItem]
        {
            get
            {
                // DateTime.Parse uses the current culture and throws FormatException when the item
                // text is not a date or time.
                DateTime Time = DateTime.Parse(NoItem);
                return this[Time];
            }
            set
            {
                DateTime Time = DateTime.Parse(NoItem);
                this[Time] = value;
            }
        }

        public FilterMode this[DateTime Time]
        {
            get
            {
                // NoFilter keeps every time, whatever InterpretMode says; otherwise both bounds
                // are inclusive, so 12:59:59 lies inside Matin.
                if (_TimeMode == FilterTimeData.NoFilter) return FilterMode.Include;
                DateTime StartTime = GetStartTime();
                DateTime EndTime = GetEndTime();
                return ModeDansLesLimites(Time.TimeOfDay >= StartTime.TimeOfDay && Time.TimeOfDay <= EndTime.TimeOfDay, InterpretMode);
            }
            set
            {
                // The current bounds are frozen before the switch to Personalized, so a preset
                // keeps its limits as the base of the change.
                _PStartTime = GetStartTime();
               
                _PEndTime = GetEndTime();
                
                _TimeMode = FilterTimeData.Personalized;
                if (value == FilterMode.Include)
                {
                    // Including a time outside the range widens only the side where it lies. From
                    // 09:00 to 12:59:59.999, including 08:15 moves the start to 08:15, and
                    // including 14:10 moves the end to 14:10:59.999; a time already inside changes
                    // nothing.
                    if (Time.TimeOfDay < _PStartTime.TimeOfDay || Time.TimeOfDay > _PEndTime.TimeOfDay)
                    {
                        //Time is in exclude
                        if (Time.TimeOfDay < _PStartTime.TimeOfDay)
                        {
                           _PStartTime=new DateTime(2000,1,1,Time.Hour, Time.Minute, 0);                                     
                        }
                        else
                        {
                            _PEndTime=new DateTime(2000,1,1,Time.Hour, Time.Minute, 0).AddMinutes(1).AddMilliseconds(-1);
                        }
                    }
                }
                else
                {
                    // Excluding a time inside the range moves the start to the following minute,
                    // so earlier times leave the range as well: excluding 10:20 from 09:00–12:59
                    // leaves 10:21–12:59. A time already outside changes nothing.
                    if (Time.TimeOfDay >= _PStartTime.TimeOfDay && Time.TimeOfDay <= _PEndTime.TimeOfDay)
                    {
                       _PStartTime=new DateTime(2000,1,1,Time.Hour, Time.Minute, 0).AddMinutes(1);                     
                    }
                }
            }
        }

        #endregion

        #region Méthodes
        public override void ExcludeAll()
        {
            // A start at the current time with an end at midnight puts the start's time of day
            // after the end's, except exactly at midnight. The inclusive range then holds nothing,
            // and with InterpretMode Include and SansTime off every time and every null is
            // excluded.
            _TimeMode = FilterTimeData.Personalized;
            _PStartTime = DateTime.Now;
            _PEndTime = MinTime;
            _SansTime = false;
            InterpretMode = FilterMode.Include;
        }
        public override void IncludeAll()
        {
            //CALCUL TRIVIAL, LE FASTQUERY SE GERE AUTOMATIQUEMENT sur le type NoFilter
            _TimeMode = FilterTimeData.NoFilter;
        }

        public override bool HaveActiveFilter()
        {
            // Every mode other than NoFilter, presets included, counts as active.
            if (_TimeMode == FilterTimeData.NoFilter) return false;
            return true;
        }

        public DateTime GetStartTime()
        {
            DateTime Now = DateTime.Now;
            Now = new DateTime(2000, 1, 1, Now.Hour, Now.Minute, 0);
            switch (_TimeMode)
            {
                case FilterTimeData.NoFilter:
                    return MinTime;
                case FilterTimeData.Personalized:
                    return _PStartTime;
                // With GetEndTime, Matin runs from 00:00 to 12:59:59.999 and ApreMidi from 13:00
                // to 23:59:59.999; each end sits one millisecond before the next boundary so the
                // two presets do not overlap.
                case FilterTimeData.Matin:
                    return new DateTime(2000, 1, 1, 0, 0, 0);
                case FilterTimeData.ApreMidi:
                    return new DateTime(2000, 1, 1, 13, 0, 0);
                
            }
            return Now;
        }

        public DateTime GetEndTime()
        {
            DateTime Now = DateTime.Now;
            Now = new DateTime(2000, 1, 1, Now.Hour, Now.Minute, 0).AddMinutes(1).AddMilliseconds(-1);
            switch (_TimeMode)
            {
                case FilterTimeData.NoFilter:
                    return MinTime;
                case FilterTimeData.Personalized:
                    return _PEndTime;
                case FilterTimeData.Matin:
                    return new DateTime(2000, 1, 1, 13, 0, 0).AddMilliseconds(-1);
                case FilterTimeData.ApreMidi:
                    return new DateTime(2000, 1, 2, 0, 0, 0).AddMilliseconds(-1);

                
            }
            return DateTime.Now;
        }

        public override void ToXML(String CategoryID, XmlWriter Writer)
        {
            // Unlike the base class, everything is written as attributes with no children: both
            // modes, both personalized bounds via StringSQL.FormatSQLTime, and SansTime, under the
            // names LoadFromXML reads.
            Writer.WriteStartElement(CategoryID);
            Writer.WriteAttributeString("imode", Convert.ToString(InterpretMode));
            Writer.WriteAttributeString("dmode", Convert.ToString(_TimeMode));
            Writer.WriteAttributeString("pstart", StringSQL.FormatSQLTime(_PStartTime));
            Writer.WriteAttributeString("pend", StringSQL.FormatSQLTime(_PEndTime));
            Writer.WriteAttributeString("sd", _SansTime.ToString());
            
            Writer.WriteEndElement();
        }
        public override void LoadFromXML(XmlNode FilterNode)
        {
            // _TimeMode is reset first so a missing dmode loads as NoFilter, while the other
            // fields keep their current values when their attribute is absent.
            _TimeMode = FilterTimeData.NoFilter;
            foreach (XmlAttribute Att in FilterNode.Attributes)
            {
                if (Att.LocalName == "imode")
                    InterpretMode = (FilterMode)Enum.Parse(typeof(FilterMode), Att.InnerText);
                else if (Att.LocalName == "dmode")
                    _TimeMode = (FilterTimeData)Enum.Parse(typeof(FilterTimeData), Att.InnerText);
                else if (Att.LocalName == "pstart")
                    _PStartTime = StringSQL.FromSQLDateTime(Att.InnerText);
                else if (Att.LocalName == "pend")
                    _PEndTime = StringSQL.FromSQLDateTime(Att.InnerText);
                else if (Att.LocalName == "sd")
                    _SansTime = Convert.ToBoolean(Att.InnerText);
            }
        }

        /// <summary>
        /// Calcul la meilleure méthode d'enregistrement en choisissant parmis &quot;Extraire&quot; ou &quot;Exclure&quot; en fonction du nombre de chaque.
        /// </summary>
        /// <returns>Le mode de sauvegarde a retenir.</returns>
        protected override FilterMode GetBestQueryMethod(SQLExtractedCategory Category)
        {
            // The range is written as bounds rather than as an item list, so there is no list
            // length to choose between.
            return FilterMode.Include;
        }

        public override bool GenerateSQL(StringBuilder SQLBuilder, SQLExtractedCategory SQLCategory, bool ForceSauvegarde)
        {
            DateTime StartTime = GetStartTime();
            DateTime EndTime = GetEndTime();
            if (_TimeMode == FilterTimeData.NoFilter) return false;
            // Include gives (col::TIME >= TIME 'start' AND col::TIME <= TIME 'end'), and Exclude
            // gives the complement with < and > joined by OR. The PostgreSQL ::TIME cast drops the
            // date part, and the outer parentheses keep an OR grouped when the caller joins
            // conditions. ForceSauvegarde plays no part.
            SQLBuilder.Append("(");
            if (InterpretMode == FilterMode.Include)
            {
                // With SansTime the range gets one more pair of parentheses followed by OR col IS
                // null, so null values pass in both modes.
                if (_SansTime) SQLBuilder.Append("(");
                SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                SQLBuilder.Append("::TIME >= TIME '");
                SQLBuilder.Append(StringSQL.FormatSQLTime(StartTime));
                SQLBuilder.Append("' AND ");
                SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                SQLBuilder.Append("::TIME <= TIME '");
                SQLBuilder.Append(StringSQL.FormatSQLTime(EndTime));
                SQLBuilder.Append("'");
                if (_SansTime)
                {
                    SQLBuilder.AppendFormat(") OR {0} IS null", SQLCategory.SQLQualifiedName);
                }
            }
            else
            {
                if (_SansTime) SQLBuilder.Append("(");
                SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                SQLBuilder.Append("::TIME < TIME '");
                SQLBuilder.Append(StringSQL.FormatSQLTime(StartTime));
                SQLBuilder.Append("' OR ");
                SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                SQLBuilder.Append("::TIME > TIME '");
                SQLBuilder.Append(StringSQL.FormatSQLTime(EndTime));
                SQLBuilder.Append("'");
                if (_SansTime)
                {
                    SQLBuilder.AppendFormat(") OR {0} IS null", SQLCategory.SQLQualifiedName);
                }
            }
            SQLBuilder.Append(")");
            return true;
        }

        public override string GetTextualRepresentation(CultureInfo Culture, ExtractCategory Category, IParamsValues UserParam)
        {
            if (_TimeMode == FilterTimeData.NoFilter) return "";
            DateTime StartTime = GetStartTime();
            DateTime EndTime = GetEndTime();
            // Personalized wording shows only the bounds, while preset modes also show their enum
            // description in lower case; times use the culture's short time pattern "t".
            switch (_TimeMode)
            {
                case FilterTimeData.Personalized:

                    if (_TimeMode == FilterTimeData.NoFilter) return "";

                    if (InterpretMode == FilterMode.Include)
                        return LoadPack.StringLangFormat(Culture, "seules les données comprises entre {0} et {1} (inclus) sont prises en compte", StartTime.ToString("t", Culture), EndTime.ToString("t", Culture));
                    else
                        return LoadPack.StringLangFormat(Culture, "les données comprises entre {0} et {1} inclus ne sont pas prises en compte", StartTime.ToString("t", Culture), EndTime.ToString("t", Culture));
                default:
                    if (InterpretMode == FilterMode.Include)
                        return LoadPack.StringLangFormat(Culture, "seules les données de «{0}» sont prises en compte (de {1} à {2})", EnumDescription.ReturnDescription(_TimeMode).ToLower(), StartTime.ToString("t", Culture), EndTime.ToString("t", Culture));
                    else
                        return LoadPack.StringLangFormat(Culture, "les données de «{0}» inclus ne sont pas prises en compte (de {1} à {2})", EnumDescription.ReturnDescription(_TimeMode).ToLower(), StartTime.ToString("t", Culture), EndTime.ToString("t", Culture));

            }

        #endregion
        }


    }
}
