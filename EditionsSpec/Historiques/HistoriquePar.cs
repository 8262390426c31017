/*
 * Builds a monthly history report for each group chosen by ChoixRef. ConstructReport runs one SQL
 * query over the historique table, joined to sub-family and family, for the NbMonths ending at
 * DateRef and for the same span one year earlier, sorted by the group field. It also declares
 * three levels (group, section, detail line) and one summed column per month, and fills _MonthMap,
 * which maps each calendar month to its column. EasyReadDatas then streams the rows and sends each
 * one to the current-year or prior-year HistoDetail of the group's HistoCalculs, where each metric
 * keeps monthly values and running totals in a HistoCalculParDate. When the group key changes,
 * GenerateDataSet emits a fixed sequence of rows built from these with difference, ratio and
 * variation operators. _MonthMap is filled only in ConstructReport, so that method must run before
 * any row is read.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;


using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using VReport;
using VReport.Constantes;
using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Formaters;
using RepGestionSQL;
using DalvaFen;

using LoadResources;
using Filters;

using EditionsSpec.EditionsPhotos;
using EditionsSpec.Utils;

namespace EditionsSpec.Historiques
{
	public class HistoriquePar
		: EasyVReport
	{
		public FilterComponent    Filter                    = null;

		/// <summary>
		/// Number of month columns, oldest first, ending at the month of DateRef;
		/// HistoCalculParDate arrays are sized from it.
		/// </summary>
		public int                NbMonths                  = 12;
		public HistoriqueParChoix ChoixRef                  = HistoriqueParChoix.RFS;
		/// <summary>
		/// Always held as the last day of its month: go to the 1st, add one month, step back one
		/// day. Any day in a 30-day month becomes its 30th, and February gives its last day for
		/// that year.
		/// </summary>
		private DateTime          _DateRef                  = new DateTime( DateTime.Now.Year, DateTime.Now.Month, 1 ).AddMonths( 1 ).AddDays( -1 );
		public  DateTime          DateRef
		{
			get { return _DateRef; }
			// The setter applies the same normalisation, so every value assigned, including the
			// one from the constructor, ends up on a month's last day.
			set { _DateRef = new DateTime( value.Year, value.Month, 1 ).AddMonths( 1 ).AddDays( -1 ); }
		}

		/// <summary>
		/// Indexed by calendar month minus one; each entry is the report column of that month, or
		/// -1 when the month is outside the window. ConstructReport fills it.
		/// </summary>
		protected readonly int[] _MonthMap              = new int[12];

		#region Default constructor
		/// <summary>
		/// Uses the current date, the RFS grouping and 12 months.
		/// </summary>
		public HistoriquePar( IParamsValues          UserParams        )
			: this( UserParams,
				System.DateTime.Now, HistoriqueParChoix.RFS, 12
			)
		{
		}

		public HistoriquePar( IParamsValues UserParams,
			DateTime DateReferente, HistoriqueParChoix ReferencePage, int NbMonths
			)
			: base( UserParams )
		{
			SetName( LoadPack.Translate( "Historiques généraux" ) );
			this.NbMonths = NbMonths;
			this.ChoixRef = ReferencePage;
			// Assigned through the property, so DateReferente is moved to the last day of its
			// month.
			this.DateRef  = DateReferente;
		}
		#endregion

		public override string ToString()
		{
			return LoadPack.Translate( "Historiques généraux" );
		}

		public override VReportFormater CreateDefaultFormater()
		{
			return new HistoriqueParFormater();
		}

		/// <summary>
		/// Bare FROM clause on historique, without the h alias used in the query ConstructReport
		/// builds.
		/// </summary>
		public static string GetQueryForFilter()
		{
			return "FROM historique";
		}

		/// <summary>
		/// Reads only the month, not the year, so a prior-year row lands in the same column as the
		/// matching current-year month; returns -1 for months outside the window.
		/// </summary>
		internal int GetColumnIndexForDate( DateTime Date )
		{
			return _MonthMap[Date.Month - 1];
		}

		protected override SQLQuery[] ConstructReport( 
			ProgressTraitment BuildTraitment, 
			ISqlConnectionsPool SqlPool, 
			CultureInfo RenderCulture )
		{
			// Turns off the normalized, combined, folded, referenced and clipped outputs, then
			// turns on mono-line and repeated output.
			Options &= ~(
				ReportOptions.NormalizedOutput
				| ReportOptions.CombinedOutput
				| ReportOptions.FoldedOuput
				);
			Options &= ~ReportOptions.ReferencedOuput;
			Options &= ~ReportOptions.ClippedOuput;
			Options |= ReportOptions.MonoLineOuput | ReportOptions.RepeatedOuput;

			SetName( LoadPack.StringLangFormat( RenderCulture, "Historiques généraux pour {0}", FormatString.Style( _DateRef.ToString( "Y" ) ) ) );
			
			RefTitle[RenderCulture] = "-";

			if ( Filter != null )
				TextualShowedFilters.AddRange( Filter.GetTextualFilters( BuildTraitment, RenderCulture ) );

			StringBuilder sfinal   = new StringBuilder();
			// The attribute on the ChoixRef enum value supplies the SQL grouping field, selected
			// as result column 0, plus the UID and label used for the first level.
			ChoixHistoriqueParAttribute AttChoixPat = (ChoixHistoriqueParAttribute) EnumDescription.ReturnAttribute( typeof(ChoixHistoriqueParAttribute), ChoixRef );
			
			sfinal.Append( "SELECT " );
			sfinal.Append( AttChoixPat.SqlField );
			sfinal.Append( ", h.date, h.qt_vte, h.qt_vts, h.qt_liv, h.qt_st, h.v_pv_r, " );
			sfinal.Append( "h.r_pa, h.r_pv, h.s_pa, h.s_pv, h.v_pv_t, h.v_pa" );
			// Two ranges. For a DateRef at the end of month M and NbMonths 12, the first range
			// usually starts on the 1st of month M+1 a year earlier and ends at DateRef. The
			// second range is the same span moved back one year, which feeds the prior-year
			// comparisons.
			sfinal.AppendFormat (
				" FROM historique AS h LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = h.no_sous_famille) LEFT JOIN famille AS f ON (f.no_famille = rfs.no_famille) " +
				"WHERE ((h.date BETWEEN '{0}' AND '{1}') OR " +
				"(h.date BETWEEN '{2}' AND '{3}'))",
				StringSQL.FormatSQLDate( _DateRef.AddMonths( -NbMonths ).AddDays( 1 ) ), StringSQL.FormatSQLDate( _DateRef ),
				StringSQL.FormatSQLDate( _DateRef.AddMonths( -NbMonths ).AddDays( 1 ).AddYears( -1 ) ), StringSQL.FormatSQLDate( _DateRef.AddYears( -1 ) )
				);

			if ( Filter != null )
			{
				// The filter gets the same aliased FROM clause as the main query, and its
				// condition is added with AND only when it is not empty.
				Filter.FilterQuery( "FROM historique AS h" );

				if ( Filter.SQLFilter != "" )
				{
					sfinal.Append( " AND " );
					sfinal.Append( Filter.SQLFilter );
				}
			}
			
			// Organisation de la requête
			sfinal.Append( " ORDER BY " );
			// Sorting by the group field keeps each group's rows together; EasyReadDatas relies on
			// this to detect where one group ends and the next begins.
			sfinal.Append( AttChoixPat.SqlField );

			int iIndex = 0;
			// Group level: upper-cased, with a page break per group; DataIndex 0 is the Ref slot
			// that HistoCalculParDate.GenerateDataSet writes first.
			LevelParameter level = this.EasyCreateLevel( RenderCulture, AttChoixPat.UID, AttChoixPat.LibUID );
			level.TextTransformation = TextTransformations.Upper;
			level.BreakPage = true;
			level.DataIndex    = iIndex++;
			LevelsDesc.Add( level );
			
			// Section level, read from slot 1, which holds a HistoParts value as an int; the
			// handler casts it back to get the Description label.
			level = new LevelParameter( RenderCulture, iIndex, // Niveau de séparation
				"{PARTS}", 
				LoadPack.Translate( "Section" ),
				LoadPack.Translate( "Section" )
				);
			level.DataIndex    = iIndex++;
			level.GetLibelle 
				+= delegate( ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle )
				{
					Libelle = new ElementParameter.ElementLib( Convert.ToInt32( Data ), EnumDescription.ReturnDescription( (HistoParts) Data ) );
				};
			LevelsDesc.Add( level );

			// Detail level, read from slot 2, which holds a HistoLignes value; its label also
			// comes from the enum's Description.
			level = new LevelParameter( RenderCulture, iIndex, // Niveau de séparation
				"{LIGNES}", 
				LoadPack.Translate( "Détails" ),
				LoadPack.Translate( "Détails" ) );
			level.DataIndex    = iIndex++;
			level.GetLibelle 
				+= delegate( ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle )
				{
					Libelle = new ElementParameter.ElementLib( Convert.ToInt32( Data ), EnumDescription.ReturnDescription( (HistoLignes) Data ) );
				};
			LevelsDesc.Add( level );

			// Création des colonnes calculées
			int iSumOffset = 0;

			// Reset first, so months left over from an earlier build or outside the window map to
			// -1 and their rows are skipped in HistoCalculParDate.Add.
			for (int i = 0; i < 12; i ++ )
				_MonthMap[i] = -1;

			// Walks from the oldest month to DateRef, so column 0 is the oldest. With NbMonths 3
			// and DateRef in month M: M-2 gets column 0, M-1 gets 1 and M gets 2. Each header is
			// the abbreviated month name in the render culture.
			for ( int iCurMonth = this.NbMonths - 1; iCurMonth >= 0; iCurMonth -- )
			{
				_MonthMap[_DateRef.AddMonths( -iCurMonth ).Month - 1] = iSumOffset;
				ColumnParameter columnCur = new ColumnParameter( RenderCulture, iSumOffset++, // Indice de valeur sommative 
					"{MONTH " + iCurMonth.ToString() + "}",
					FormatString.Style( _DateRef.AddMonths( -iCurMonth ).ToString( "MMM", RenderCulture ) ),
					FormatString.Style( _DateRef.AddMonths( -iCurMonth ).ToString( "MMM", RenderCulture ) ),
					"",
					ElementFieldType.Quantity, VReportAgregatMode.Sum
					);

				columnCur.CreateNoFormulaColumns( ElementFieldType.Quantity, VReportAgregatMode.Sum );
				ColumnsDesc.Add( columnCur );
			}
			
			
			// A single query, index 0, whose rows EasyReadDatas consumes.
			SQLQuery[] qs = new SQLQuery[1];
			qs[0] = new SQLQuery( 0, sfinal.ToString() );
			
			return qs;
		}

		/// <summary>
		/// Holds one metric for one year. Values has one slot per month column, and Cumuls holds
		/// running totals across those columns. Both arrays have length NbMonths.
		/// </summary>
		private class HistoCalculParDate
		{
			private decimal[] Values = null;
			private decimal[] Cumuls = null;

			/// <summary>
			/// Relative variation per slot: (a - b) / b, so a=120 and b=100 give 0.2. Where b is
			/// zero the slot stays at the default 0. Values and cumuls are handled separately, so
			/// the cumul line compares running totals.
			/// </summary>
			public static HistoCalculParDate operator %( HistoCalculParDate a, HistoCalculParDate b )
			{
				HistoCalculParDate Nouv = new HistoCalculParDate( a.Values.Length );

				for ( int i = 0; i < a.Values.Length; i ++ )
				{
					if ( b.Values[i] != 0 )
						Nouv.Values[i] = (a.Values[i] - b.Values[i]) / b.Values[i];

					if ( b.Cumuls[i] != 0 )
						Nouv.Cumuls[i] = (a.Cumuls[i] - b.Cumuls[i]) / b.Cumuls[i];
				}

				return Nouv;
			}

			/// <summary>
			/// Ratio per slot; a zero divisor leaves 0. Used for margin and discount rates.
			/// </summary>
			public static HistoCalculParDate operator /( HistoCalculParDate a, HistoCalculParDate b )
			{
				HistoCalculParDate Nouv = new HistoCalculParDate( a.Values.Length );

				for ( int i = 0; i < a.Values.Length; i ++ )
				{
					if ( b.Values[i] != 0 )
						Nouv.Values[i] = a.Values[i] / b.Values[i];

					if ( b.Cumuls[i] != 0 )
						Nouv.Cumuls[i] = a.Cumuls[i] / b.Cumuls[i];
				}

				return Nouv;
			}

			/// <summary>
			/// Difference per slot with no guard. The result's length comes from a, and both
			/// operands are built from the same NbMonths.
			/// </summary>
			public static HistoCalculParDate operator -( HistoCalculParDate a, HistoCalculParDate b )
			{
				HistoCalculParDate Nouv = new HistoCalculParDate( a.Values.Length );
				
				for ( int i = 0; i < a.Values.Length; i ++ )
					Nouv.Values[i] = a.Values[i] - b.Values[i];

				for ( int i = 0; i < a.Values.Length; i ++ )
					Nouv.Cumuls[i] = a.Cumuls[i] - b.Cumuls[i];

				return Nouv;
			}


			/// <summary>
			/// Ignores dates whose month has no column. Otherwise it adds to that month and to
			/// every later cumul. Adding 5 in column 0 and 3 in column 2 of a three-month report
			/// gives Values [5,0,3] and Cumuls [5,5,8].
			/// </summary>
			public void Add( HistoriquePar Parent, DateTime Date, decimal Value )
			{
				int Idx = Parent.GetColumnIndexForDate( Date );

				if ( Idx < 0 )
					return;
				
				Values[ Idx ] += Value;

				// Mise à jour du cumul
				for( int i = Idx; i < this.Cumuls.Length; i ++ )
					Cumuls[ i ] += Value;
			}

			/// <summary>
			/// Row layout: Ref, section as int, line as int, then one slot per month; the local
			/// array named Values is the output, not the field.
			/// </summary>
			public object[] GenerateDataSet( object Ref, HistoParts Parts, HistoLignes Ligne )
			{
				object[] Values = new object[ 3 + this.Values.Length ];
				int      Index  = 0;

				Values[ Index ++ ] = Ref;
				Values[ Index ++ ] = (int) Parts;
				Values[ Index ++ ] = (int) Ligne;

				// Only the lowest bit of the line value is tested: odd lines output cumuls and
				// even lines output monthly values. VentesQteTotaleCumul (401) takes cumuls;
				// VentesQteTotale (200) takes monthly values.
				if ( ( (int) Ligne & 1 ) == 1 )
				{
					for ( int j = 0; j < this.Cumuls.Length; j ++ )
						Values[ Index ++ ] = Cumuls[ j ];
				}
				else
				{
					for ( int j = 0; j < this.Values.Length; j ++ )
						Values[ Index ++ ] = this.Values[ j ];
				}

				return Values;
			}

			/// <summary>
			/// Public instances are sized from the report's month count; the private constructor
			/// lets the operators size results from an existing array length.
			/// </summary>
			public HistoCalculParDate( HistoriquePar Parent ) : this( Parent.NbMonths ) { }
			private  HistoCalculParDate( int nb) 
			{
				Values = new decimal[ nb ];
				Cumuls = new decimal[ nb ];
			}
		}
		
		/// <summary>
		/// All metrics for one year of one group, each in its own HistoCalculParDate.
		/// </summary>
		private class HistoDetail
		{
			public HistoCalculParDate VteQteTotale;
			public HistoCalculParDate VteQteSolde;
			public HistoCalculParDate VteCAnet;
			public HistoCalculParDate VteCAbrut;
			public HistoCalculParDate VtePA;

			public HistoCalculParDate LivQte;
			public HistoCalculParDate LivPA;
			public HistoCalculParDate LivPV;

			public HistoCalculParDate StockQte;
			public HistoCalculParDate StockPA;
			public HistoCalculParDate StockPV;

			public HistoCalculParDate MargeNet
			{
				// Recomputed on every access as a new object: net revenue minus purchase cost.
				get { return VteCAnet - VtePA; }
			}

			public HistoCalculParDate MargeBrut
			{
				// Gross revenue minus purchase cost.
				get { return VteCAbrut - VtePA; }
			}

			public HistoCalculParDate Remises
			{
				// Discounts as gross minus net revenue.
				get { return VteCAbrut - VteCAnet; }
			}

			public HistoDetail( HistoriquePar Parent )
			{
				this.VteQteTotale = new HistoCalculParDate( Parent );
				this.VteQteSolde  = new HistoCalculParDate( Parent );
				this.VteCAnet     = new HistoCalculParDate( Parent );
				this.VteCAbrut    = new HistoCalculParDate( Parent );
				this.VtePA        = new HistoCalculParDate( Parent );

				this.LivQte       = new HistoCalculParDate( Parent );
				this.LivPA        = new HistoCalculParDate( Parent );
				this.LivPV        = new HistoCalculParDate( Parent );

				this.StockQte     = new HistoCalculParDate( Parent );
				this.StockPA      = new HistoCalculParDate( Parent );
				this.StockPV      = new HistoCalculParDate( Parent );
			}

			public void Add( HistoriquePar Parent, DateTime Date,
				int QteVte, int QteSolde, int QteLiv, int QteStock,
				decimal CAnet, decimal LivPA, decimal LivPV, decimal StockPA, decimal StockPV,
				decimal CAbrut, decimal VtePA )
			{
				// Integer quantities are widened to decimal before accumulation.
				VteQteTotale.Add( Parent, Date, Convert.ToDecimal( QteVte ) );
				VteQteSolde.Add( Parent, Date, Convert.ToDecimal( QteSolde ) );
				VteCAnet.Add( Parent, Date, CAnet );
				VteCAbrut.Add( Parent, Date, CAbrut );
				this.VtePA.Add( Parent, Date, VtePA );

				LivQte.Add( Parent, Date, Convert.ToDecimal( QteLiv ) );
				this.LivPA.Add( Parent, Date, Convert.ToDecimal( LivPA ) );
				this.LivPV.Add( Parent, Date, Convert.ToDecimal( LivPV ) );

				StockQte.Add( Parent, Date, Convert.ToDecimal( QteStock ) );
				this.StockPA.Add( Parent, Date, Convert.ToDecimal( StockPA ) );
				this.StockPV.Add( Parent, Date, Convert.ToDecimal( StockPV ) );
			}
		}
		
		private class HistoCalculs
		{
			public void Add( HistoriquePar Parent, DateTime Date,
				int QteVte, int QteSolde, int QteLiv, int QteStock,
				decimal CAnet, decimal LivPA, decimal LivPV, decimal StockPA, decimal StockPV,
				decimal CAbrut, decimal VtePA )
			{
				HistoDetail Cur;

				// Dates after DateRef minus one year go to Annee0 and earlier ones to Annee1. The
				// prior-year query range ends exactly on DateRef minus one year, so that date
				// itself is counted in Annee1.
				if ( Date > Parent.DateRef.AddYears( -1 ) )
					Cur = Annee0;
				else
					Cur = Annee1;

				Cur.Add( Parent, Date, QteVte, QteSolde, QteLiv, QteStock,
					CAnet, LivPA, LivPV, StockPA, StockPV, CAbrut, VtePA );
			}

			/// <summary>
			/// Current-year figures for the group; Annee1 holds the prior year. Both are created in
			/// the constructor and are never reassigned.
			/// </summary>
			public readonly HistoDetail Annee0 = null;
			public readonly HistoDetail Annee1 = null;

			public HistoCalculs( HistoriquePar HistoParent )
			{
				this.Annee0 = new HistoDetail( HistoParent );
				this.Annee1 = new HistoDetail( HistoParent );
			}
		}

		/// <summary>
		/// Section of each emitted row, stored as its int value in slot 1 and shown through its
		/// Description.
		/// </summary>
		public enum HistoParts
		{
			[Description( "Ventes" )]
			Ventes,
			[Description( "Livraisons" )]
			Livraisons,
			[Description( "Stock" )]
			Stock,
			[Description( "Rentabilité" )]
			Rentabilite
		}

		/// <summary>
		/// Detail line of each emitted row. Its lowest bit selects cumuls (odd) or monthly values
		/// (even) in HistoCalculParDate.GenerateDataSet; the Description gives the visible label.
		/// </summary>
		public enum HistoLignes
		{
			[Description( "Quantité totale" )]
			VentesQteTotale = 200,

			[Description( "Cumul" )]
			VentesQteTotaleCumul = 401,

			[Description( "Quantité soldée" )]
			VentesQteSoldes = 600,

			[Description( "Cumul" )]
			VentesQteSoldesCumul = 801,

			[Description( "CA Net TTC" )]
			VentesCANet = 1002,

			[Description( "Cumul" )]
			VentesCANetCumul = 1203,


			[Description( "Quantité totale A-1" )]
			VentesQteTotaleA1 = 1400,

			[Description( "%var. Qté. totale A-1" )]
			VentesVarQteTotaleA1 = 1604,

			[Description( "Cumul" )]
			VentesVarQteTotaleA1Cumul = 1805,

			[Description( "%var. CA Net A-1" )]
			VentesVarCATotaleA1 = 2004,

			[Description( "Cumul" )]
			VentesVarCATotaleA1Cumul = 2205,

			[Description( "Quantité" )]
			LivQte = 2400,

			[Description( "Cumul" )]
			LivQteCumul = 2601,

			[Description( "PAHT" )]
			LivPA = 2802,
			[Description( "Cumul" )]
			LivPACumul = 3003,

			[Description( "PVTTC" )]
			LivPV = 3202,

			[Description( "Cumul" )]
			LivPVCumul = 3403,

			[Description( "%var. Qté." )]
			LivVarA1Qte = 3604,

			[Description( "Cumul" )]
			LivVarA1QteCumul = 3805,


			[Description( "Quantité" )]
			StockQte = 4000,

			[Description( "PAHT" )]
			StockPA = 4402,

			[Description( "PVTTC" )]
			StockPV = 4802,

			[Description( "Marge théorique" )]
			StockMarge = 5202,
			
			[Description( "%var. Qté." )]
			StockVarQte = 5604,

			[Description( "%var. PAHT." )]
			StockVarPA = 6004,


			[Description( "Marge réelle" )]
			RentMargeReelle = 6402,
			
			[Description( "Cumul" )]
			RentMargeReelleCumul = 6803,

			[Description( "% Marge réelle" )]
			RentPMargeReelle = 7204,
			
			[Description( "Cumul" )]
			RentPMargeReelleCumul = 7605,
			

			[Description( "% Marge théorique" )]
			RentPMargeBrut = 8004,

			[Description( "Cumul" )]
			RentPMargeBrutCumul = 8405,

			[Description( "%var. Remises" )]
			RentVarA1Remises = 8804,
			
			[Description( "%var. Marge réelle" )]
			RentVarA1MargeReelle = 9204,

			[Description( "Cumul" )]
			RentVarA1MargeReelleCumul = 9605
		}

		/// <summary>
		/// Reads the sorted result stream and accumulates each group's rows. When column 0 changes,
		/// the finished group is flushed and a fresh HistoCalculs is started. On the first row Ref
		/// is null, so Equals fails and a group opens without a flush.
		/// </summary>
		protected override void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
		{
			HistoCalculs Calculs = null;
			object Ref = null;

			 
			while ( SqlDataResult.DataReader.Read() )
			{
				// Checked on each row so a running build can be cancelled between rows.
				Reader.CancelCheck();
				object NewRef = SqlDataResult.DataReader.GetValue( 0 );

				if ( ! NewRef.Equals( Ref ) )
				{
					if ( Calculs != null )
						GenerateDataSet( DataSet, Ref, Calculs );

					Ref = NewRef;
					Calculs = new HistoCalculs( this );
				}
				
				// Indices follow the SELECT order: 6 is v_pv_r (net revenue), 7 and 8 are r_pa and
				// r_pv, 9 and 10 are s_pa and s_pv, 11 is v_pv_t (gross revenue) and 12 is v_pa.
				Calculs.Add( this, // Parent
					SqlDataResult.DataReader.GetDateTime ( 1  ), // Date
					SqlDataResult.DataReader.GetInt32    ( 2  ), // QteVte
					SqlDataResult.DataReader.GetInt32    ( 3  ), // QteSolde
					SqlDataResult.DataReader.GetInt32    ( 4  ), // QteLiv
					SqlDataResult.DataReader.GetInt32    ( 5  ), // QteStock
					SqlDataResult.DataReader.GetDecimal  ( 6  ), // CAnet
					SqlDataResult.DataReader.GetDecimal  ( 7  ), // LivPA
					SqlDataResult.DataReader.GetDecimal  ( 8  ), // LivPV
					SqlDataResult.DataReader.GetDecimal  ( 9  ), // StockPA
					SqlDataResult.DataReader.GetDecimal  ( 10 ), // StockPV
					SqlDataResult.DataReader.GetDecimal  ( 11 ), // CAbrut
					SqlDataResult.DataReader.GetDecimal  ( 12 ) );  // VtePA
			}
			
			// Flushes the last group, which no key change follows; an empty result emits nothing.
			if ( Calculs != null )
				GenerateDataSet( DataSet, Ref, Calculs );
		}

		/// <summary>
		/// Emits one group's rows in a fixed order: sales, deliveries, stock and profitability.
		/// Variation and ratio lines are computed again for each call from that group's two
		/// HistoDetail objects.
		/// </summary>
		private void GenerateDataSet( DataSet DataSet, object Ref, HistoCalculs Calculs ) 
		{
			DataSet.AddData( Calculs.Annee0.VteQteTotale.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesQteTotale ) );
			DataSet.AddData( Calculs.Annee0.VteQteTotale.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesQteTotaleCumul ) );

			DataSet.AddData( Calculs.Annee0.VteQteSolde.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesQteSoldes ) );
			DataSet.AddData( Calculs.Annee0.VteQteSolde.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesQteSoldesCumul ) );
			
			DataSet.AddData( Calculs.Annee0.VteCAnet.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesCANet ) );
			DataSet.AddData( Calculs.Annee0.VteCAnet.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesCANetCumul ) );

			DataSet.AddData( Calculs.Annee1.VteQteTotale.GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesQteTotaleA1 ) );
			
			// The same variation is emitted twice: here with monthly values (even line) and below
			// with cumuls (odd line).
			DataSet.AddData( (Calculs.Annee0.VteQteTotale % Calculs.Annee1.VteQteTotale).
				GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesVarQteTotaleA1 ) );

			DataSet.AddData( (Calculs.Annee0.VteQteTotale % Calculs.Annee1.VteQteTotale).
				GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesVarQteTotaleA1Cumul ) );

			DataSet.AddData( (Calculs.Annee0.VteCAnet % Calculs.Annee1.VteCAnet).
				GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesVarCATotaleA1 ) );

			DataSet.AddData( (Calculs.Annee0.VteCAnet % Calculs.Annee1.VteCAnet).
				GenerateDataSet( Ref, HistoParts.Ventes, HistoLignes.VentesVarCATotaleA1Cumul ) );




			DataSet.AddData( Calculs.Annee0.LivQte.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivQte ) );
			DataSet.AddData( Calculs.Annee0.LivQte.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivQteCumul ) );
			
			DataSet.AddData( Calculs.Annee0.LivPA.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivPA ) );
			DataSet.AddData( Calculs.Annee0.LivPA.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivPACumul ) );

			DataSet.AddData( Calculs.Annee0.LivPV.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivPV ) );
			DataSet.AddData( Calculs.Annee0.LivPV.GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivPVCumul ) );
			
			DataSet.AddData( (Calculs.Annee0.LivQte % Calculs.Annee1.LivQte).
				GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivVarA1Qte ) );

			DataSet.AddData( (Calculs.Annee0.LivQte % Calculs.Annee1.LivQte).
				GenerateDataSet( Ref, HistoParts.Livraisons, HistoLignes.LivVarA1QteCumul ) );




			DataSet.AddData( Calculs.Annee0.StockQte.GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockQte ) );

			DataSet.AddData( Calculs.Annee0.StockPA.GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockPA ) );
			
			DataSet.AddData( Calculs.Annee0.StockPV.GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockPV ) );

			// Theoretical stock margin per month: current-year selling value minus purchase value.
			DataSet.AddData( (Calculs.Annee0.StockPV - Calculs.Annee0.StockPA).
				GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockMarge ) );

			DataSet.AddData( (Calculs.Annee0.StockQte % Calculs.Annee1.StockQte).
				GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockVarQte ) );
			
			DataSet.AddData( (Calculs.Annee0.StockPA % Calculs.Annee1.StockPA).
				GenerateDataSet( Ref, HistoParts.Stock, HistoLignes.StockVarPA ) );




			DataSet.AddData( Calculs.Annee0.MargeNet.GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentMargeReelle ) );
			
			DataSet.AddData( Calculs.Annee0.MargeNet.GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentMargeReelleCumul ) );
			
			// Real margin rate is MargeNet / net revenue; a margin of 20 on revenue of 100 gives
			// 0.2. The cumul line divides running totals, not the sum of monthly rates.
			DataSet.AddData( (Calculs.Annee0.MargeNet / Calculs.Annee0.VteCAnet).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeReelle ) );
			
			DataSet.AddData( (Calculs.Annee0.MargeNet / Calculs.Annee0.VteCAnet).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeReelleCumul ) );

			DataSet.AddData( (Calculs.Annee0.MargeBrut / Calculs.Annee0.VteCAbrut).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeBrut ) );
			
			DataSet.AddData( (Calculs.Annee0.MargeBrut / Calculs.Annee0.VteCAbrut).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentPMargeBrutCumul ) );
			
			HistoCalculParDate Anne0, Anne1;

			// Discount rate for each year, (gross - net) / gross; the % below compares the two
			// rates rather than the raw amounts.
			Anne0 = Calculs.Annee0.Remises / Calculs.Annee0.VteCAbrut;
			Anne1 = Calculs.Annee1.Remises / Calculs.Annee1.VteCAbrut;
			DataSet.AddData( (Anne0 % Anne1).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1Remises ) );

			DataSet.AddData( (Calculs.Annee0.MargeNet % Calculs.Annee1.MargeNet).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1MargeReelle ) );
			DataSet.AddData( (Calculs.Annee0.MargeNet % Calculs.Annee1.MargeNet).
				GenerateDataSet( Ref, HistoParts.Rentabilite, HistoLignes.RentVarA1MargeReelleCumul ) );
			
			
		}
	}
}
