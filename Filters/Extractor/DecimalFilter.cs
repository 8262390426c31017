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
	/// Description résumée de DecimalFilter.
	/// </summary>
	public class DecimalFilter : Filter
	{
		/// <summary>
		/// Custom bounds are only read in Intervalle mode; Superieur reads only the start and
		/// Inferieur only the end.
		/// </summary>
		private decimal _PStartNum=0; // Limite de début de l'intervalle personalisé
		private decimal _PEndNum=0; // Limite de fin de l'intervalle personalisé
		public FilterNumData _NumMode=FilterNumData.NoFilter;

		/// <summary>
		/// Setting either bound first freezes the other effective bound, then switches to
		/// Intervalle, so a preset mode turns into the same range with one edge changed.
		/// </summary>
		public decimal FirstNum
		{
			get
			{
				return GetStartNum();
			}
			set
			{
				_PEndNum=GetEndNum();
				_NumMode=FilterNumData.Intervalle;
				_PStartNum=value;
			}
		}
			
			
		public decimal LastNum
		{
			get
			{
				return GetEndNum();
			}
		
			set
			{
				_PStartNum=GetStartNum();
				_NumMode=FilterNumData.Intervalle;
				_PEndNum=value;
			}
		}

		/// <summary>
		/// Effective lower bound per mode. Modes with no lower limit fall back to MinNum, so a
		/// range test needs no special case.
		/// </summary>
		private decimal GetStartNum() // Retourne la valeur de début effective
		{
			switch (_NumMode)
			{
				case (FilterNumData.NoFilter):
				case (FilterNumData.Inferieur):
				case (FilterNumData.Inferieur0):
					return MinNum;
					
				case (FilterNumData.Intervalle):
				case (FilterNumData.Superieur):
					return _PStartNum;

				// Superieur0 has a fixed start of 0, and the SQL for it uses a strict '>'.
				case (FilterNumData.Superieur0):
					return (0);
			}

			// Reached only for a mode value outside the listed cases.
			return 0;
		}


		/// <summary>
		/// Effective upper bound. Modes with no upper limit use MaxNum, and Inferieur0 ends at 0.
		/// </summary>
		private decimal GetEndNum() // idem mais pour la valeur de fin!
		{
			switch (_NumMode)
			{
				case (FilterNumData.NoFilter):
				case (FilterNumData.Superieur):
				case (FilterNumData.Superieur0):
					return MaxNum;

				case (FilterNumData.Intervalle):
				case (FilterNumData.Inferieur):
					return _PEndNum;

				case (FilterNumData.Inferieur0):
					return (0);
			}

			return 0;
		}

		/// <summary>
		/// The open ends sit at plus or minus one billion. A value beyond them is treated as
		/// outside the range even with NoFilter.
		/// </summary>
		public static decimal MinNum=-1000000000; // Donne une valeur maximale négative à la décimale de filtrage
		public static decimal MaxNum=1000000000; // Donne une valeur maximale de filtrage

		public FilterNumData NumMode
		{
			get
			{
				return _NumMode;
			}

			set
			{
				_NumMode=value;
			}
		}

		/// <summary>
		/// The string key is converted with Convert.ToDecimal, which uses the current culture. A
		/// malformed string throws.
		/// </summary>
		public override Filter.FilterMode this[string NoItem]
		{
			get
			{
				decimal MyNum=Convert.ToDecimal(NoItem);
				return this[MyNum];
			}
			
			set
			{
				decimal MyNum=Convert.ToDecimal(NoItem);
				this[MyNum]=value;
			}
		}

		public FilterMode InterpretMode=Filter.FilterMode.Include; // Dis si les items compris dans les limites doivent être inclus (include) ou exclus (exclude)...

		public FilterMode this[decimal Num]
		{
			get
			// Retourne le mode "Include" si la valeur répond au filtre courant.
			// Retourne le mode "Exclude" si elle n'y répond pas...
			{
				decimal MyStartNum=GetStartNum();
				decimal MyEndNum=GetEndNum();
				// The test is inclusive at both ends. It ignores the strict ends of Superieur0 and
				// Inferieur0, so it can differ from the SQL.
				return ModeDansLesLimites((Num>=MyStartNum)&&(Num<=MyEndNum), InterpretMode);
			}

			// Any assignment freezes the current effective bounds and switches to Intervalle
			// before it adjusts them. Even assigning Include to a value already in range turns a
			// preset into an explicit range.
			set
			// Permet de "forcer" une valeur dans la plage courante...
			// Par exemple, mettre le paramètre Filter.FilterMode.Include permettra d'étendre les limites pour que la valeur soit incluse quoi qu'il arrive..
			{
				_PStartNum=GetStartNum();
				_PEndNum=GetEndNum();						
				_NumMode=FilterNumData.Intervalle;

				if (value==Filter.FilterMode.Include)
				{				
					// Only the edge on the value's side moves. Example: range 10..20 and value 5
					// gives 5..20, and value 25 gives 10..25.
					if ((Num<_PStartNum)||(Num>_PEndNum)) // Bouge la limite personalisée pour inclure la valeur
					{
						if (Num<_PStartNum)
						{
							_NumMode=FilterNumData.Intervalle;
							_PStartNum=Num;
						}
						else
						{							
							_NumMode=FilterNumData.Intervalle;
							_PEndNum=Num;
						}
					}
				}
				else
				{
					// With Exclude, a value inside the range moves the start to the value itself.
					if ((Num>=_PStartNum)&&(Num<=_PEndNum))
					{
						_NumMode=FilterNumData.Intervalle;
						_PStartNum=Num;
					}
				}
			}
		}
	
		/// <summary>
		/// The start is above the end (MaxNum &gt; MinNum), so the range test matches nothing.
		/// </summary>
		public override void ExcludeAll()
		{
			_NumMode=FilterNumData.Intervalle;
			_PStartNum=MaxNum;
			_PEndNum=MinNum;
			InterpretMode=Filter.FilterMode.Include;
		}

		/// <summary>
		/// Retourne true si le filtre a une action sur les numériques (donc s'il ne sont pas en mode "Non utilisé"
		/// </summary>
		/// <returns></returns>
		public override bool HaveActiveFilter()
		{
			if (_NumMode==FilterNumData.NoFilter) return false;
			return true;
		}

		public override void IncludeAll()
		{
			_NumMode=FilterNumData.NoFilter;
		}


		/// <summary>
		/// Bounds are written through FormatSQLDecimal, and LoadFromXML reads them back with
		/// SQLToDecimal. Both must stay paired.
		/// </summary>
		public override void ToXML(string CategoryID, XmlWriter Writer)
		{
			Writer.WriteStartElement(CategoryID); // Ouvre l'élément
				
			// Ecrit les valeurs
			Writer.WriteAttributeString("imode",Convert.ToString(InterpretMode));
			Writer.WriteAttributeString("dmode",Convert.ToString(_NumMode));
			Writer.WriteAttributeString("pstart",StringSQL.FormatSQLDecimal(_PStartNum));
			Writer.WriteAttributeString("pend",StringSQL.FormatSQLDecimal(_PEndNum));			
			Writer.WriteEndElement();
		}

		/// <summary>
		/// Permet de relire un noeud XML pour récupérer les filtres...
		/// </summary>
		/// <param name="FilterNode"></param>
		public override void LoadFromXML(XmlNode FilterNode)
		{
			// Attributes absent from the node keep their current value, except the mode, which
			// resets to NoFilter.
			_NumMode=FilterNumData.NoFilter;

			foreach (XmlAttribute TheAttribute in FilterNode.Attributes)
			{
				if (TheAttribute.LocalName=="imode") InterpretMode=((Filter.FilterMode)Enum.Parse(typeof(Filter.FilterMode),TheAttribute.InnerText));
				else if (TheAttribute.LocalName=="dmode") _NumMode=((FilterNumData)Enum.Parse(typeof(FilterNumData),TheAttribute.InnerText));
				else if (TheAttribute.LocalName=="pstart") _PStartNum=StringSQL.SQLToDecimal(TheAttribute.InnerText);
				else if (TheAttribute.LocalName=="pend") _PEndNum=StringSQL.SQLToDecimal(TheAttribute.InnerText);				
			}
		}

		/// <summary>
		/// Retourne le meilleur mode de requêtage pour cette catégorie. Le programme s'en sert pour faire la requete SQL...
		/// </summary>
		/// <param name="Category"></param>
		/// <returns></returns>
		protected override Filter.FilterMode GetBestQueryMethod(SQLExtractedCategory Category)
		{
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
			// With NoFilter nothing is appended and false is returned, so the caller adds no
			// condition.
			decimal MyStartNum=GetStartNum();
			decimal MyEndNum=GetEndNum();
			if (_NumMode==FilterNumData.NoFilter) return false;

			SQLBuilder.Append("(");
			
			if (InterpretMode==Filter.FilterMode.Include)
			{
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				// In Include mode the condition is the range start <= column <= end, with strict
				// ends for Superieur0 and Inferieur0. Example: Intervalle 10..20 gives (col>='10'
				// AND col<='20').
				if (_NumMode==FilterNumData.Superieur0) SQLBuilder.Append(">"); else SQLBuilder.Append(">="); // Condition inclusive...
				SQLBuilder.Append("'");
				SQLBuilder.Append(StringSQL.FormatSQLDecimal(MyStartNum));
				SQLBuilder.Append("' AND ");
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				if (_NumMode==FilterNumData.Inferieur0) SQLBuilder.Append("<"); else SQLBuilder.Append("<="); // Condition inclusive...
				SQLBuilder.Append("'");
				SQLBuilder.Append(StringSQL.FormatSQLDecimal(MyEndNum));
				SQLBuilder.Append("'");

			}
			else
			{
				// Condition de début
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				// Exclude writes the complement of the Include condition, so each operator is the
				// inverse of the one above.
				if (_NumMode==FilterNumData.Superieur0) SQLBuilder.Append("<="); else SQLBuilder.Append("<"); // Condition inclusive...
				SQLBuilder.Append("'");
				SQLBuilder.Append(StringSQL.FormatSQLDecimal(MyStartNum));
				SQLBuilder.Append("' OR ");

				// Condition de fin
				SQLBuilder.Append(SQLCategory.SQLQualifiedName);
				if (_NumMode==FilterNumData.Inferieur0) SQLBuilder.Append(">="); else SQLBuilder.Append(">"); // Condition inclusive...
				SQLBuilder.Append("'");
				SQLBuilder.Append(StringSQL.FormatSQLDecimal(MyEndNum));
				SQLBuilder.Append("'");
			}

			SQLBuilder.Append(")");

			return true;  // Au moins une condition remplie...
		}

		/// <summary>
		/// Retourne une chaine qui décrit le filtre...
		/// </summary>
		/// <param name="Culture"></param>
		/// <returns></returns>		
		public override string GetTextualRepresentation(CultureInfo Culture, ExtractCategory Category, IParamsValues UserParam)
		{
			decimal MyStartNum=GetStartNum();
			decimal MyEndNum=GetEndNum();
			
			// NoFilter falls through to the default branch and gets a description, not "".
			switch (NumMode)
			{
				case (FilterNumData.Intervalle):
				// This check is never true inside the Intervalle case.
				if (_NumMode==FilterNumData.NoFilter) return "";

				if (InterpretMode==Filter.FilterMode.Include)
				{									
					return LoadPack.StringLangFormat(
						Culture,
						"seules les données comprises entre le {0} et le {1} (inclus) sont prises en compte",
						MyStartNum.ToString(),
						MyEndNum.ToString());
				}
				else
				{			
					return LoadPack.StringLangFormat(
						Culture,
						"les données comprises entre le {0} et le {1} inclus ne sont pas prises en compte",
						MyStartNum.ToString(),
						MyEndNum.ToString());
				}

				case (FilterNumData.Inferieur): // Inférieur
				return LoadPack.StringLangFormat(
					Culture,
					"seules les données inférieures ou égales à {0} sont prises en compte",
					MyEndNum);

				case (FilterNumData.Inferieur0): // Inférieur Strict
					return LoadPack.StringLangFormat(
						Culture,
						"les données supérieures ou égales à 0 ne sont pas prises en compte");


				case (FilterNumData.Superieur): // Supérieur
				return LoadPack.StringLangFormat(
					Culture,
					"seules les données supérieures ou égales à {0} sont prises en compte",
					MyStartNum);

				case (FilterNumData.Superieur0): // Supérieur Strict
					return LoadPack.StringLangFormat(
						Culture,
						"les données inférieures ou égales à 0 ne sont pas prises en compte");


				default: // Le type "Par défaut"= on se base sur des items numériques
				if (InterpretMode==Filter.FilterMode.Include)
				{									
					return LoadPack.StringLangFormat(
						Culture,
						"seules les données de «{0}» sont prises en compte",
						EnumDescription.ReturnDescription(NumMode));
				}
				else
				{			
					return LoadPack.StringLangFormat(
						Culture,
						"les données de «{0}» inclus ne sont pas prises en compte",
						EnumDescription.ReturnDescription(NumMode));
				}
			}			
		}		
	}
}
