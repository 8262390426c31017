/*
 * Computes a date range from a mode and uses it to filter dates. The mode is either a preset
 * period relative to today (days, weeks, months, years, past or coming) or a custom range.
 * GetStartTime and GetEndTime turn the mode, the custom bounds and the year offset into actual
 * bounds. Every other member reads the range through them: the indexers test or reshape it,
 * GenerateSQL writes it as a WHERE fragment, GetTextualRepresentation describes it, and
 * ToXML/LoadFromXML persist it. Custom bounds are stored without the year offset, and the offset
 * is added whenever they are read.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen;
using LoadResources;

namespace Filters.Extractor
{
	/// <summary>
	/// Description résumée de DateFilter.
	/// </summary>
	public class DateFilter : Filter
	{
		/// <summary>
		/// Lower bound returned by the NoFilter case of both range methods, and the end bound
		/// ExcludeAll sets.
		/// </summary>
		private static DateTime MinDate=new DateTime(1800,1,1);

		private DateTime _PStartDate=MinDate; // Limite de début de l'intervalle personalisé
		/// <summary>
		/// Set to the moment of construction, so until it is assigned it carries the time of day
		/// rather than the end of a day.
		/// </summary>
		private DateTime _PEndDate=DateTime.Now; // Limite de fin de l'intervalle personalisé
		private bool _SansDate=false; // Le filtre sélectionne des dates nulles
		private DayOfWeek _FirstDayOfWeek=DayOfWeek.Monday; // Le premier jour de la semaine.
		/// <summary>
		/// Added to today in both range methods and to the custom bounds when they are read; for
		/// example, -1 with CurrentMonth gives the same month one year earlier.
		/// </summary>
		private int _AnneeX=0; // Les dates calculées comme hier, cette semaine, ce mois, ce mois dernier... sont décalées d'une certain nombre d'année.
		public FilterDateData _DateMode=FilterDateData.NoFilter;

		public int AnneeX
		{
			get
			{
				return _AnneeX;
			}

			set
			{
				_AnneeX=value;
			}
		}

		public FilterDateData DateMode
		{
			get
			{
				return _DateMode;
			}

			set
			{
				_DateMode=value;
			}
		}

		public DateTime FirstDate
		{
			get
			{
				return GetStartTime();
			}
			set
			{
				// The current effective end is read before the mode switches to Personalized, so
				// the end of a preset is kept as the custom end; the offset is removed because
				// reads add it back.
				_PEndDate=GetEndTime().AddYears(-_AnneeX);
				_DateMode=FilterDateData.Personalized;
				// Stored truncated to midnight and without removing _AnneeX; reading FirstDate
				// adds _AnneeX years to it.
				_PStartDate=new DateTime(value.Year,value.Month,value.Day);
			}
		}
	
		public bool SansDate
		{
			get
			{
				return _SansDate;
			}
			set
			{
				_SansDate=value;
			}
		}

		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return _FirstDayOfWeek;
			}
			set
			{
				_FirstDayOfWeek=value;
			}
		}
			

		public DateTime LastDate
		{
			get
			{
				return GetEndTime();
			}
		
			set
			{
				// Mirror of FirstDate: the effective start is captured before the mode change and
				// stored without the offset.
				_PStartDate=GetStartTime().AddYears(-_AnneeX);
				_DateMode=FilterDateData.Personalized;
				// Ends the range at the last millisecond of the given day; for example, 2024-03-05
				// becomes 2024-03-05 23:59:59.999.
				_PEndDate=new DateTime(value.Year,value.Month,value.Day).AddDays(1).Subtract(TimeSpan.FromMilliseconds(1));
			}
		}

		public override Filter.FilterMode this[string NoItem]
		{
			get
			{
				DateTime MyDate;
				
				// Parsing uses the current culture; a string that is not a date throws instead of
				// returning a mode.
				MyDate=DateTime.Parse(NoItem);
				return this[MyDate]; 
			}
			
			set
			{
				DateTime MyDate;
				
				MyDate=DateTime.Parse(NoItem);
				this[MyDate]=value; 
			}
		}

		/// <summary>
		/// Chooses whether dates inside the range are kept (Include) or rejected (Exclude); the
		/// indexer and GenerateSQL both read it.
		/// </summary>
		public FilterMode InterpretMode=Filter.FilterMode.Include; // Dis si les items compris dans les limites doivent être inclus (include) ou exclus (exclude)...

		public FilterMode this[DateTime Date]
		{
			get
			// Retourne le mode "Include" si la date répond au filtre courant en tenant compte de tous les paramètres (intervalle personnalisé et duré).
			// Retourne le mode "Exclude" si elle n'y répond pas...
			{
				DateTime MyStartDate=GetStartTime();
				DateTime MyEndDate=GetEndTime();

				// Both ends are inclusive; the in-range result is handed with InterpretMode to the
				// base class to produce the mode.
				return ModeDansLesLimites((Date>=MyStartDate)&&(Date<=MyEndDate), InterpretMode);
			}

			set
			// Permet de "forcer" une date dans la plage courante...
			// Par exemple, mettre le paramètre Filter.FilterMode.Include permettra d'étendre les limites pour que la date soit incluse quoi qu'il arrive..
			{
				// Turns whatever range is in effect, preset or custom, into a custom range before
				// it is adjusted.
				_PStartDate = GetStartTime();
				_PEndDate = GetEndTime();

				_DateMode = FilterDateData.Personalized;

				if (value==Filter.FilterMode.Include)
				{				
					// Only the bound on the side of the date moves, widened to the whole day of
					// that date.
					if ((Date < _PStartDate) || (Date > _PEndDate)) // Bouge la date personalisée pour inclure la date
					{
						if (Date < _PStartDate)
						{
							_PStartDate = new DateTime(Date.Year, Date.Month, Date.Day);
						}
                        else
                        {
                            _PEndDate = new DateTime(Date.Year, Date.Month, Date.Day).AddDays(1).AddMilliseconds(-1);
                        }
					}
				}
				else
				{
					// A date inside the range moves the start to the next midnight after it; for
					// example, Mar 1–31 with Mar 10 excluded becomes Mar 11–31.
					if ((Date >= _PStartDate) && (Date <= _PEndDate))
					{
						_PStartDate = new DateTime(Date.Year, Date.Month, Date.Day).AddDays(1);
					}
				}
				// Les limites sont conservées sans le décalage d'années, appliqué à la lecture.
				_PStartDate = _PStartDate.AddYears(-_AnneeX);
				_PEndDate = _PEndDate.AddYears(-_AnneeX);
			}
		}

		
		/// <summary>
		/// A start at the present moment and an end of 1800-01-01 make an empty range, so with
		/// Include no date can match; the offset and null selection are reset too.
		/// </summary>
		public override void ExcludeAll()
		{
			_DateMode=FilterDateData.Personalized;
			_PStartDate=System.DateTime.Now;
			_PEndDate=MinDate;
			_SansDate=false;
			_AnneeX=0;
			InterpretMode=Filter.FilterMode.Include;
		}

		/// <summary>
		/// Only the mode changes; custom bounds, offset and null selection are kept.
		/// </summary>
		public override void IncludeAll()
		{
			_DateMode=FilterDateData.NoFilter;
		}

		/// <summary>
		/// Retourne true si le filtre a une action sur les dates (donc s'il ne sont pas en mode "Non utilisé"
		/// </summary>
		/// <returns></returns>
		public override bool HaveActiveFilter()
		{
			if (_DateMode==FilterDateData.NoFilter) return false;
			return true;
		}

		#region Utilitaires

		/// <summary>
		/// Walks back one day at a time, at most six steps, and keeps the time of day; for example,
		/// with Monday first, Thursday 14 March gives Monday 11 March, and a Monday returns itself.
		/// </summary>
		private DateTime GetStartOfWeek(DateTime Date)
		{
			DateTime MyDate=Date;

			while (MyDate.DayOfWeek!=_FirstDayOfWeek) MyDate=MyDate.AddDays(-1);

			return MyDate;
		}

		#endregion

		#region Retourne l'heure de début et de fin effective (avec les variables calculées et tout)

		public DateTime GetStartTime()
		{
			// Today at midnight, moved by the year offset; AddYears turns 29 February into 28
			// February in a non-leap year.
			DateTime MyDate=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,0,0,0); // Met à zéro l'heure...
			MyDate=MyDate.AddYears(_AnneeX);
		
			switch (_DateMode)
			{
				case (FilterDateData.NoFilter):
					return MinDate;

				case (FilterDateData.Personalized):
					return _PStartDate.AddYears(_AnneeX);
                                        
				case (FilterDateData.CurrentDay):
					return MyDate;

				case (FilterDateData.CurrentDayMinus1):
					// Same start as LastDay, but CurrentDayMinus1 ends yesterday while LastDay
					// ends today, so LastDay spans two days.
					return MyDate.AddDays(-1);

				case (FilterDateData.CurrentDayMinus2):
					return MyDate.AddDays(-2);


				case (FilterDateData.CurrentMonth):
					return new DateTime(MyDate.Year,MyDate.Month,1);

				case (FilterDateData.Last30days):
					// Thirty days back from today; the matching end is the end of today.
					return MyDate.AddDays(-30);

			
				case (FilterDateData.CurrentWeek):
					return GetStartOfWeek(MyDate);


				case (FilterDateData.LastDay):
					return MyDate.AddDays(-1);

				case (FilterDateData.LastMonth):
					// With today 2024-03-15 this is 2024-02-01; the end case gives 2024-02-29.
					return new DateTime(MyDate.Year,MyDate.Month,1).AddMonths(-1);

				case (FilterDateData.LastWeek):
					// With Monday first and today Thursday 2024-03-14, last week runs from 4 March
					// to 10 March.
					return GetStartOfWeek(MyDate).AddDays(-7);


				case (FilterDateData.CurrentYear):
					return new DateTime(MyDate.Year,1,1);

				case (FilterDateData.Last2Month):
					return new DateTime(MyDate.Year,MyDate.Month,1).AddMonths(-2);

				case (FilterDateData.Last3Month):
					return new DateTime(MyDate.Year,MyDate.Month,1).AddMonths(-3);

				case (FilterDateData.Last6Month):
					return new DateTime(MyDate.Year,MyDate.Month,1).AddMonths(-6);

				case (FilterDateData.Last12Month):
					return new DateTime(MyDate.Year,MyDate.Month,1).AddMonths(-12);

				case (FilterDateData.Last2Week):
					return GetStartOfWeek(MyDate).AddDays(-14);

				case (FilterDateData.Last3Week):
					return GetStartOfWeek(MyDate).AddDays(-21);

				case (FilterDateData.LastYear):
					return new DateTime(MyDate.Year-1,1,1);

				case (FilterDateData.NextWeek):
				case (FilterDateData.NextTwoWeeks):
				case (FilterDateData.NextMonth):
				case (FilterDateData.Next3Months):
				case (FilterDateData.Next6Months):
				case (FilterDateData.Next12Months):
					// All coming periods start today; only their ends differ.
					return MyDate;
			}

			// Reached only by a mode with no case above; gives today with the offset.
			return MyDate;
		}


		public DateTime GetEndTime()
		{
			// Ends at 23:59:59 with no milliseconds, whereas custom ends built by the setters end
			// at .999.
			DateTime MyDate=new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,23,59,59); // Met à 23h59'59" pour considérer toute la journée...
			MyDate=MyDate.AddYears(_AnneeX);
		
			switch (_DateMode)
			{
				case (FilterDateData.NoFilter):
					return MinDate;

				case (FilterDateData.Personalized):
					return _PEndDate.AddYears(_AnneeX);
                                        
				case (FilterDateData.CurrentDay):
					return MyDate;
                                        
				case (FilterDateData.CurrentDayMinus1):
					return MyDate.AddDays(-1);
                                        
				case (FilterDateData.CurrentDayMinus2):
					return MyDate.AddDays(-2);
                                        
				case (FilterDateData.CurrentWeek):
					MyDate=GetStartOfWeek(MyDate);
					// MyDate keeps 23:59:59 through GetStartOfWeek, so the week ends on its
					// seventh day at 23:59:59.
					return MyDate.AddDays(6);

				case (FilterDateData.CurrentMonth):
					MyDate=new DateTime(MyDate.Year,MyDate.Month,1);
					MyDate=MyDate.AddMonths(1);
					// First of the next month minus one day gives the last day of the current
					// month at midnight.
					return MyDate.AddDays(-1);

				case (FilterDateData.CurrentYear):
					MyDate=new DateTime(MyDate.Year,1,1);
					MyDate=MyDate.AddYears(1);
					return MyDate.AddDays(-1);


				case (FilterDateData.Last12Month):
				case (FilterDateData.Last6Month):
				case (FilterDateData.Last3Month):
				case (FilterDateData.Last2Month):
				case (FilterDateData.Last30days):
				case (FilterDateData.Last3Week):
				case (FilterDateData.Last2Week):
					// These past periods all end at the end of today.
					return MyDate;

				case (FilterDateData.LastDay):
					return MyDate;
                                        
				case (FilterDateData.LastMonth):
					MyDate=new DateTime(MyDate.Year,MyDate.Month,1);
					// Ends built from the first of a month are at midnight; GenerateSQL writes its
					// own 23:59:59 after the formatted date.
					return MyDate.AddDays(-1);
                                        
				case (FilterDateData.LastWeek):
					MyDate=GetStartOfWeek(MyDate);
					return MyDate.AddDays(-1);
                                        
				case (FilterDateData.LastYear):
					MyDate=new DateTime(MyDate.Year,1,1);
					return MyDate.AddDays(-1);

				case (FilterDateData.NextWeek):
					MyDate = GetStartOfWeek(MyDate);
					// With Monday first and today Thursday 14 March, the end is Monday 25 March
					// 23:59:59.
					return MyDate.AddDays(14);

				case (FilterDateData.NextTwoWeeks):
					MyDate = GetStartOfWeek(MyDate);
					return MyDate.AddDays(21);

				case (FilterDateData.NextMonth):
					MyDate = new DateTime(MyDate.Year, MyDate.Month, 1);
					// With today 15 March this gives 1 May at midnight; the other coming month
					// cases add 4, 7 and 13 months the same way.
					return MyDate.AddMonths(2);

				case (FilterDateData.Next3Months):
					MyDate = new DateTime(MyDate.Year, MyDate.Month, 1);
					return MyDate.AddMonths(4);

				case (FilterDateData.Next6Months):
					MyDate = new DateTime(MyDate.Year, MyDate.Month, 1);
					return MyDate.AddMonths(7);

				case (FilterDateData.Next12Months):
					MyDate = new DateTime(MyDate.Year, MyDate.Month, 1);
					return MyDate.AddMonths(13);
			}

			// Fallback for an unhandled mode: the present moment, without the year offset.
			return DateTime.Now;
		}

		#endregion

		public override void ToXML(string CategoryID, XmlWriter Writer)
		{
			Writer.WriteStartElement(CategoryID); // Ouvre l'élément
				
			// Ecrit les valeurs
			Writer.WriteAttributeString("imode",Convert.ToString(InterpretMode));
			Writer.WriteAttributeString("dmode",Convert.ToString(_DateMode));
			// The stored custom bounds are written as they are, without the year offset, matching
			// what LoadFromXML reads back.
			Writer.WriteAttributeString("pstart",StringSQL.FormatSQLDate(_PStartDate));
			Writer.WriteAttributeString("pend",StringSQL.FormatSQLDate(_PEndDate));
			Writer.WriteAttributeString("sd",_SansDate.ToString());
			// The first day of the week is saved as its integer value and cast back when loaded.
			Writer.WriteAttributeString("fd",((int)_FirstDayOfWeek).ToString());
			Writer.WriteAttributeString("ax",_AnneeX.ToString());

			Writer.WriteEndElement();
		}

		/// <summary>
		/// Permet de relire un noeud XML pour récupérer les filtres...
		/// </summary>
		/// <param name="FilterNode"></param>
		public override void LoadFromXML(XmlNode FilterNode)
		{
			// Resetting the mode first makes a node without a dmode attribute load as inactive;
			// any other attribute that is missing keeps the value the object already had.
			_DateMode=FilterDateData.NoFilter;

			foreach (XmlAttribute TheAttribute in FilterNode.Attributes)
			{
				if (TheAttribute.LocalName=="imode") InterpretMode=((Filter.FilterMode)Enum.Parse(typeof(Filter.FilterMode),TheAttribute.InnerText));
				else if (TheAttribute.LocalName=="dmode") _DateMode=((FilterDateData)Enum.Parse(typeof(FilterDateData),TheAttribute.InnerText));
				else if (TheAttribute.LocalName=="pstart") _PStartDate=StringSQL.FromSQLDateTime(TheAttribute.InnerText);
				else if (TheAttribute.LocalName=="pend") _PEndDate=StringSQL.FromSQLDateTime(TheAttribute.InnerText);				
				else if (TheAttribute.LocalName=="sd") _SansDate=Convert.ToBoolean(TheAttribute.InnerText);				
				else if (TheAttribute.LocalName=="fd") _FirstDayOfWeek=(DayOfWeek)Convert.ToInt32(TheAttribute.InnerText);			
				else if (TheAttribute.LocalName=="ax") _AnneeX=Convert.ToInt32(TheAttribute.InnerText);		
									
			}
		}


		/// <summary>
		/// Retourne le meilleur mode de requêtage pour cette catégorie. Le programme s'en sert pour faire la requete SQL...
		/// </summary>
		/// <param name="Category"></param>
		/// <returns></returns>
		protected override Filter.FilterMode GetBestQueryMethod(SQLExtractedCategory Category)
		{
			// Include is returned whatever the category.
			return Filter.FilterMode.Include;
		}


		/// <summary>
		/// Cette méthode permet de générer le script SQL de cette catégorie
		/// </summary>
		/// <param name="SQLBuilder"></param>
		/// <param name="SQLCategory"></param>
		/// <param name="ForceSauvegarde"></param>
		public override bool GenerateSQL(StringBuilder SQLBuilder, SQLExtractedCategory SQLCategory, bool ForceSauvegarde)
		{			
			DateTime MyStartDate=GetStartTime();
			DateTime MyEndDate=GetEndTime();
			// With no filter nothing is appended and false tells the caller there is no condition
			// to add.
			if (_DateMode==FilterDateData.NoFilter) return false;

			// Include gives (col>='start 00:00:00' AND col<='end 23:59:59'); with SansDate the
			// pair is wrapped and OR col IS null is added so rows with no date also pass.
			SQLBuilder.Append("(");
			
			if (InterpretMode==Filter.FilterMode.Include)
			{
				if (_SansDate) SQLBuilder.Append("(");
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				SQLBuilder.Append(">='");
				SQLBuilder.Append(StringSQL.FormatSQLDate(MyStartDate));
				SQLBuilder.Append(" 00:00:00' AND ");
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				SQLBuilder.Append("<=");
				SQLBuilder.Append("'");
				SQLBuilder.Append(StringSQL.FormatSQLDate(MyEndDate));
				SQLBuilder.Append(" 23:59:59'");

				if (_SansDate)
				{
					SQLBuilder.AppendFormat(") OR {0} IS null",SQLCategory.SQLQualifiedName);
				}
			
			}
			else
			{
				// Exclude gives the complement, col<'start 00:00:00' OR col>'end 23:59:59', with
				// the same optional null clause.
				if (_SansDate) SQLBuilder.Append("(");
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				SQLBuilder.Append("<'");
				SQLBuilder.Append(StringSQL.FormatSQLDate(MyStartDate));
				SQLBuilder.Append(" 00:00:00' OR ");
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				SQLBuilder.Append(">'");
				SQLBuilder.Append(StringSQL.FormatSQLDate(MyEndDate));
				SQLBuilder.Append(" 23:59:59'");

				if (_SansDate)
				{
					SQLBuilder.AppendFormat(") OR {0} IS null",SQLCategory.SQLQualifiedName);
				}
			}
			SQLBuilder.Append(")");

			// True once a parenthesised condition has been appended.
			return true;  // Au moins une condition remplie...
		}

		/// <summary>
		/// Retourne une chaine qui décrit le filtre...
		/// </summary>
		/// <param name="Culture"></param>
		/// <returns></returns>		
		public override string GetTextualRepresentation(CultureInfo Culture, ExtractCategory Category, IParamsValues UserParam)
		{

			// Both bounds are computed with the offset applied, so the text shows the dates
			// actually used.
			DateTime MyStartDate=GetStartTime();
			DateTime MyEndDate=GetEndTime();
			
			switch (DateMode)
			{
				case (FilterDateData.NoFilter):
				// No filter gives an empty description.
				return "";

				case (FilterDateData.Personalized):
				if (_DateMode==FilterDateData.NoFilter) return "";

				if (InterpretMode==Filter.FilterMode.Include)
				{			
					return LoadPack.StringLangFormat(
						Culture,
						"seules les données comprises entre le {0} et le {1} (inclus) sont prises en compte",
						MyStartDate.ToString("d",Culture),
						MyEndDate.ToString("d",Culture));
				}
				else
				{						
					return LoadPack.StringLangFormat(
						Culture,
						"les données comprises entre le {0} et le {1} inclus ne sont pas prises en compte",
						MyStartDate.ToString("d",Culture),
						MyEndDate.ToString("d",Culture));
				}

				// NoFilter is handled above and does not land here.
				default:	// :il y a un filtre d'une valeur prédéfinie comme "ce mois", "cette semaine,...			
				// Preset modes use the enum description in lower case, followed by the computed
				// bounds in the culture's short date format.
				if (InterpretMode==Filter.FilterMode.Include)
				{	
													
					return LoadPack.StringLangFormat(
						Culture,
						"seules les données de «{0}» sont prises en compte (du {1} au {2})",
						EnumDescription.ReturnDescription(_DateMode).ToLower(),
						MyStartDate.ToString("d",Culture),
						MyEndDate.ToString("d",Culture));
				}
				else
				{	
					return LoadPack.StringLangFormat(
						Culture,
						"les données de «{0}» inclus ne sont pas prises en compte (du {1} au {2})",
						EnumDescription.ReturnDescription(_DateMode).ToLower(),
						MyStartDate.ToString("d",Culture),
						MyEndDate.ToString("d",Culture));
				}
			}
		}
	}
}
