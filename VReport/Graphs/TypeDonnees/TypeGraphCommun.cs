/*
 * Chart data model: Donnee is a legend/value pair, Serie is a list of them with name, format,
 * graph type, visibility and color index, and Stat collects series and groups them by scale name
 * in Echelle. ReturneSeriesLegende pivots the series into one SerieLegende per legend, with one
 * slot per series. ReturnSeriesEchelle turns each scale's bounds into a SerieEchelle. Clear saves
 * each series' visibility and type by position, and later Add calls reapply them. Stat also has
 * HSL color helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VReport.Graphs.TypeDonnees
{
	#region classe Donnee

	public class Donnee
	{
		public decimal Valeur
		{
			get
			{
				return _Valeur;
			}
			set
			{
				_Valeur = value;
			}
		}
		public string Legende
		{
			get
			{
				return _Legende;
			}
		}

		string
			_Legende = "";
		decimal
			_Valeur = 0;

		public Donnee(string Legende, decimal Valeur)
		{
			_Legende = Legende;
			_Valeur = Valeur;
		}
	}

	#endregion
	#region class Echelle
	internal class Echelle : Dictionary<string, List<Serie>>
	{
		/// <summary>
		/// True as soon as one visible series is found; an unknown scale name makes the dictionary
		/// indexer throw.
		/// </summary>
		public bool Afficher(string Name)
		{
			int nb = 0;
			foreach(Serie Serie in this[Name])
			{
				if(!Serie.Visible) continue;
				nb++;
				break;
			}
			return (nb != 0);
		}
		/// <summary>
		/// Starting at Max -1 and Min +1 keeps -1..1 inside the bounds: values 5 and 10 give Max
		/// 10, Min 1. With no visible values, both become 0. Returns the number of visible series,
		/// empty ones included, and Format comes from the last of them.
		/// </summary>
		public int Borme(string Name,out decimal Max,out decimal Min,ref string Format)
		{
			Max = -1.0M;
			Min = +1.0M;

			bool IsEmpty = true;
			int	NbDataNonNul = 0;

			foreach(Serie Serie in this[Name])
			{
				if(!Serie.Visible) continue;

				foreach(Donnee Donnee in Serie)
				{
					if(Max < Donnee.Valeur) Max = Donnee.Valeur;
					if(Min > Donnee.Valeur) Min = Donnee.Valeur;

					IsEmpty = false;
				}

				Format = Serie.FormatText;
				NbDataNonNul++;
			}

			if(IsEmpty) {Max = decimal.Zero;Min = decimal.Zero;}

			return NbDataNonNul;
		}
	}
	#endregion
	#region classe InfoToolTip
	public class InfoToolTip
	{
		public Rectangle Rectangle = Rectangle.Empty;
		public string	 TextToolTip = "";

		public InfoToolTip(Rectangle Rectangle,string TextToolTip)
		{
			this.Rectangle = Rectangle;
			this.TextToolTip = TextToolTip;
		}
	}

	#endregion
	#region class Representation
	public class Representation
	{
		public bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				_Visible = value;
			}
		}
		public TypeGraphSerie TypeGraph
		{
			get
			{
				return _TypeGraph;
			}
			set
			{
				_TypeGraph = value;
			}
		}

		TypeGraphSerie	_TypeGraph = TypeGraphSerie.Histogramme;
		bool			_Visible = true;
	}

	#endregion
	#region class Serie

	public class Serie: List<Donnee>
	{
		bool			_ForceTotal = false;
		decimal			_Total = 0M;
		string			_Name;
		string			_FormatText;
		TypeGraphSerie	_TypeGraph = TypeGraphSerie.Histogramme;
		bool			_Visible = true;
		/// <summary>
		/// Sequential index assigned by Stat.Add and reset by Stat.Clear.
		/// </summary>
		internal int	Couleur = 0;

		public string Name
		{
			get
			{
				return _Name;
			}
		}
		public string FormatText
		{
			get
			{
				return _FormatText;
			}
		}
		public bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				_Visible = value;
			}
		}
		public TypeGraphSerie TypeGraph
		{
			get
			{
				return _TypeGraph;
			}
			set
			{
				_TypeGraph = value;
			}
		}

		public Serie(string Name,string Format,TypeGraphSerie TypeSerie)
		{
			_Name			= Name;
			_FormatText		= Format;
			_TypeGraph		= TypeSerie;
		}
		public Serie(string Name,string Format, TypeGraphSerie TypeSerie, decimal Total)
		{
			_Name			= Name;
			_FormatText		= Format;
			_TypeGraph		= TypeSerie;

			// Total() returns this fixed value instead of the sum; SetTotal only changes what
			// Total returns on a series built with this constructor.
			_Total			= Total;
			_ForceTotal		= true;
		}

		public decimal Total()
		{
			if(_ForceTotal) return _Total;
			else
			{
				decimal Total = 0;
				foreach(Donnee Donnee in this) Total += Donnee.Valeur;
				return Total;
			}
		}
		public void SetTotal(decimal Total)
		{
			_Total = Total;
		}
		public void Add(string Legende, decimal Valeur)
		{
			Add(new Donnee(Legende,Valeur));
		}
		public void SortByValue()
		{
			Sort(CompareDonnee);
		}
		/// <summary>
		/// Sorts ascending, then alternates smallest and largest remaining: 1,2,3,4,5 becomes
		/// 1,5,2,4,3.
		/// </summary>
		public void SortBigMini()
		{
			Sort(CompareDonnee);
			Donnee[] Tmp = new Donnee[Count];

			int Max = Tmp.Length-1;
			int Min = 0;
			bool First = false;
			for(int i=0;i<Tmp.Length;i++)
			{
				if(First) Tmp[i] = this[Max--];
				else Tmp[i] = this[Min++];
				First = !First;
			}
			Clear();
			AddRange(Tmp);
		}
		private int CompareDonnee(Donnee a,Donnee b)
		{
			// Equal values are ordered by legend string comparison, so the sort order is
			// deterministic.
			if(a.Valeur > b.Valeur) return 1;
			else if (a.Valeur < b.Valeur) return -1;
			else return a.Legende.CompareTo(b.Legende);
		}
	}

	#endregion
	#region class SerieEchelle
	public class SerieEchelle
	{
		string	_Format = "";
		string	_Name	= "";
		decimal _Max	= 0;
		decimal _Min	= 0;

		public string Format
		{
			get
			{
				return _Format;
			}
		}
		public string Name
		{
			get
			{
				return _Name;
			}
		}
		public decimal Max
		{
			get
			{
				return _Max;
			}
		}
		public decimal Min
		{
			get
			{
				return _Min;
			}
		}
		public decimal Delta
		{
			get
			{
				return (_Max - _Min);
			}
		}
		public decimal P100Plus
		{
			get
			{
				// Fraction of the range above zero: Max 30, Min -10 gives 30/40 = 0.75. A zero
				// range returns 0 instead of dividing.
				if((_Max - _Min) != 0) return _Max / (_Max - _Min);
				else return 0;
			}
		}

		public SerieEchelle(string Name,decimal Max,decimal Min,string Format)
		{
			// Only a negative Min and a positive Max are kept, so the range always includes zero:
			// bounds 10 and 1 become Max 10, Min 0.
			if(Min<0) _Min = Min;
			if(Max>0) _Max = Max;

			_Name = Name;
			_Format = Format;
		}
		/// <summary>
		/// Rounds Max up to a readable axis top. It takes the smaller of two candidates: the next
		/// whole power step, or the next-lower step plus 5. For example, 340 gives pos 2,
		/// candidates 400 and 390, and returns 390. A value already on a whole power step, such as
		/// 300, is returned unchanged.
		/// </summary>
		public decimal RecalMax(decimal Max)
		{
			int pos = _Posdecimal(Max);
			double d1chifpos = Math.Pow(10.0,pos);
			double d1chifposm1 = Math.Pow(10.0,pos-1);

			if(Max == (decimal)((Math.Truncate((double)Max/d1chifpos))*d1chifpos)) return Max;

			decimal Max1 = (decimal)((Math.Truncate((double)Max/d1chifpos)+1)*d1chifpos);
			decimal Max2 = (decimal)((Math.Truncate((double)Max/d1chifposm1)+5)*d1chifposm1);
			if(Max1 < Max2) return Max1;
			else return Max2;
		}

		/// <summary>
		/// Power-of-ten exponent: 340 gives 2, 100 gives 1, 10 gives 0 because the test is strictly
		/// greater, and 0.05 gives -2.
		/// </summary>
		private int _Posdecimal(decimal Num)
		{
			int pos;
			if(Num < 1)
			{
				pos = 0;
				while(Num<1) {pos--;Num*=10;}
				return pos;
			}
			else
			{
				pos = 0;
				while(Num>10) {pos++;Num/=10;}
				return pos;
			}
		}
	}
	#endregion
	#region Class SerieLegende
	public class SerieLegende
	{
		string	_Legende = "";
		/// <summary>
		/// Parallel arrays indexed by each series' position in Stat.Series.
		/// </summary>
		decimal[] _Valeurs = null;
		Serie[] _Series = null;
		/// <summary>
		/// Links between neighboring legends; they are not set in this class.
		/// </summary>
		SerieLegende _SeriePrecedante = null;
		SerieLegende _SerieSuivante = null;

		internal SerieLegende SerieSuivante
		{
			get
			{
				return _SerieSuivante;
			}
			set
			{
				_SerieSuivante = value;
			}
		}
		internal SerieLegende SeriePrecedante
		{
			get
			{
				return _SeriePrecedante;
			}
			set
			{
				_SeriePrecedante = value;
			}
		}
		public Serie[] Series
		{
			get
			{
				return _Series;
			}
		}
		public string Legende
		{
			get
			{
				return _Legende;
			}
		}
		public decimal[] Valeurs
		{
			get
			{
				return _Valeurs;
			}
		}

		public SerieLegende(string Legende,int NbSerie)
		{
			_Legende = Legende;
			_Valeurs = new decimal[NbSerie];
			_Series = new Serie[NbSerie];
			// Every slot starts at 0, so a legend missing from a series reads as 0.
			for(int i=0;i<NbSerie;i++) _Valeurs[i] = 0;
		}
	}
	#endregion
	#region class Stat
	public class Stat
	{
		public int NbSerie
		{
			get
			{
				return _Series.Count;
			}
		}
		public int NbCoteACote
		{
			get
			{
				int nb = 0;
				// Counts visible histogram series, never below 1, so it is safe as a divisor for
				// side-by-side bars.
				foreach(Serie Serie in _Series) if(Serie.TypeGraph == TypeGraphSerie.Histogramme && Serie.Visible) nb++;
				if(nb == 0) nb = 1;
				return nb;
			}
		}

		public int NbVisible
		{
			get
			{
				int nb = 0;
				foreach (Serie Serie in _Series)
				{
					if (Serie.Visible) nb++;
				}
				return nb;
			}
		}

		public List<Serie> Series
		{
			get
			{
				return _Series;
			}
		}
		public Dictionary<Serie,string> SeriesEchelles
		{
			get
			{
				return _SeriesEchelles;
			}
		}

		/// <summary>
		/// Adjusted only by BeginStat and EndStat.
		/// </summary>
		int _Cpt = 0;
		int _Couleur = 0;
		List<Serie>				_Series		= new List<Serie>();
		Echelle					_Echelle	= new Echelle();
		Dictionary<Serie,string> _SeriesEchelles = new Dictionary<Serie,string>();


		internal List<Representation> _Representations = new List<Representation>();

		public Stat()
		{
		}

		#region Static
		internal static string RetourneLegende(string Legende)
		{
			// Keeps only the first line of a multi-line legend.
			return Legende.Split('\n')[0];
		}
		#endregion

		#region Couleur specific
		public class HBSCOLOR
		{
			public float Hue;
			public float Brightness;
			public float Saturation;

			public HBSCOLOR(float hue, float brightness, float saturation)
			{
				Hue			= hue;
				Brightness	= brightness;
				Saturation	= saturation;
			}
		}

		/// <summary>
		/// A positive percent moves the component toward 1 by that share of the remaining gap, and
		/// a negative one scales it down: brightness 0.4 with +50 gives 0.7, with -50 gives 0.2.
		/// </summary>
		public static Color HLS_Transform(Color rgb, int percent_B, int percent_S)
		{
			float hue = rgb.GetHue();
			float brightness = rgb.GetBrightness();
			float saturation = rgb.GetSaturation();

			// Adjust color brightness (lightness) ?
			if (percent_B > 0)
			{
				brightness = brightness + ((1.0f - brightness) * percent_B / 100.0f);
			}
			else if (percent_B < 0)
			{
				brightness = (brightness * (100 + percent_B)) / 100.0f;
			}

			// Adjust color saturation ?
			if (percent_S > 0)
			{
				saturation = saturation + ((1.0f - saturation) * percent_S / 100.0f);
			}
			else if (percent_S < 0)
			{
				saturation = (saturation * (100 + percent_S)) / 100.0f;
			}

			HBSCOLOR hbsColor = new HBSCOLOR(hue, brightness, saturation);	
			return HBS2RGB(hbsColor);
		}
		
		public static Color HBS2RGB(HBSCOLOR hbs)
		{
			float rm1, rm2, h, brightness, saturation;
			int r, g, b;

			h = hbs.Hue;
			brightness = hbs.Brightness;
			saturation = hbs.Saturation;

			// Zero saturation is a gray whose level is the brightness.
			if (saturation == 0.0f)
			{
				return Color.FromArgb((int)(hbs.Brightness * 255), (int)(hbs.Brightness * 255), (int)(hbs.Brightness * 255));
			}

			if (brightness <= 0.5f) rm2 = brightness + (brightness * saturation);
			else rm2 = brightness + saturation - (brightness * saturation);

			rm1 = 2.0f * brightness - rm2;

			r = _ToRGB(rm1, rm2, h + 120.0f);
			g = _ToRGB(rm1, rm2, h);
			b = _ToRGB(rm1, rm2, h - 120.0f);

			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Wraps the hue once into 0..360, then rises from rm1 to rm2 over 0-60, holds rm2 to 180,
		/// falls back over 180-240, and stays rm1 after that.
		/// </summary>
		public static byte _ToRGB(float rm1, float rm2, float rh)
		{
			if (rh > 360.0f) rh -= 360.0f;
			else if (rh < 0.0f) rh += 360.0f;

			if(rh < 60.0f) rm1 = rm1 + (rm2 - rm1) * rh / 60.0f;
			else if (rh < 180.0f) rm1 = rm2;
			else if (rh < 240.0f) rm1 = rm1 + (rm2-rm1)*(240.0f-rh)/60.0f;

			return (byte)(rm1 * 255);
		}

		#endregion

		#region Ajout de données

		public void Add(string Echelle,Serie Serie)
		{
			lock(this)
			{
				// A saved representation at this position (the current count) overrides the new
				// series' visibility and type.
				if(_Representations.Count>Series.Count)
				{
					Serie.Visible = _Representations[Series.Count].Visible;
					Serie.TypeGraph = _Representations[Series.Count].TypeGraph;
				}
				

				Serie.Couleur = _Couleur;
				_Couleur++;
				_Series.Add(Serie);
				if(_Echelle.ContainsKey(Echelle)) _Echelle[Echelle].Add(Serie);
				else
				{
					List<Serie> LSerie = new List<Serie>();
					LSerie.Add(Serie);
					_Echelle.Add(Echelle,LSerie);
				}
				// Adding the same Serie twice throws here on the duplicate dictionary key.
				_SeriesEchelles.Add(Serie,Echelle);
			}
		}
		#endregion

		#region Stats
		public void BeginStat()
		{
			_Cpt++;
		}
		public void EndStat()
		{
			_Cpt--;
		}
		/// <summary>
		/// Numbers each distinct legend by first appearance across all series, hidden ones
		/// included.
		/// </summary>
		public Dictionary<string,int> RetourneLegende()
		{
			Dictionary<string,int> Result = new Dictionary<string,int>();
			int cpt = 0;
			foreach(Serie Serie in _Series)
			{
				foreach(Donnee Donnee in Serie)
				{
					if(!Result.ContainsKey(Donnee.Legende))
					{
						Result.Add(Donnee.Legende,cpt);
						cpt++;
					}
				}
			}
			return Result;
		}
		/// <summary>
		/// Only visible series fill slots, but SerieCpt advances for every series, so each slot
		/// index equals the series' position in _Series; the result lists legends in order of first
		/// appearance.
		/// </summary>
		protected internal List<SerieLegende> ReturneSeriesLegende()
		{
			List<SerieLegende>		Listes		= new List<SerieLegende>();
			Dictionary<string,SerieLegende>	Series;
			SerieLegende			SerieTmp;

			int nbSerie = _Series.Count;
			int SerieCpt = 0;

			Series = new Dictionary<string,SerieLegende>();
			foreach(Serie Ser in _Series)
			{
				// Ajouter uniquement des series visible
				if(Ser.Visible) 
				{
					foreach (Donnee Donnee in Ser)
					{
						if (!Series.ContainsKey(Donnee.Legende))
						{
							SerieTmp = new SerieLegende(Donnee.Legende, nbSerie);
							Series.Add(Donnee.Legende, SerieTmp);

							Listes.Add(SerieTmp);
							SerieTmp.Valeurs[SerieCpt] = Donnee.Valeur;
							SerieTmp.Series[SerieCpt] = Ser;
						}
						else
						{
							Series[Donnee.Legende].Valeurs[SerieCpt] = Donnee.Valeur;
							Series[Donnee.Legende].Series[SerieCpt] = Ser;
						}
					}
				}
				SerieCpt++;
			}

			int cpt;
			foreach(SerieLegende SerieLegende in Series.Values)
			{
				SerieTmp = SerieLegende;
				for(cpt=0;cpt<SerieTmp.Valeurs.Length;cpt++)
				{
					// Slots left empty, from hidden series or a missing legend, get that series
					// with value 0.
					if(SerieTmp.Series[cpt] == null)
					{
						SerieTmp.Series[cpt] = _Series[cpt];
						SerieTmp.Valeurs[cpt] = 0;
					}
				}
			}
			return Listes;
		}
		protected internal Dictionary<string,SerieEchelle> ReturnSeriesEchelle()
		{
			Dictionary<string,SerieEchelle> SerieEchelle = new Dictionary<string, SerieEchelle>();

			decimal Max,Min;
			string	Format;
			foreach(string Echelle in _Echelle.Keys)
			{
				// Scales with no visible series are left out of the result.
				if(!_Echelle.Afficher(Echelle))	continue;
				Max = Min =0;
				Format = "";
				if(_Echelle.Borme(Echelle,out Max,out Min,ref Format) > 0)
				{                                                               
					SerieEchelle SE = new SerieEchelle(Echelle,Max,Min,Format);
					SerieEchelle.Add(Echelle,SE);
				}
			}
			return SerieEchelle;
		}
		public void Clear()
		{
			// The snapshot must be taken before the lists are cleared, so later Add calls can
			// restore visibility and type by position.
			SyncroBufferDeForme();
			_Couleur = 0;
			_Series.Clear();
			_SeriesEchelles.Clear();
			_Echelle.Clear();
		}
		internal void SyncroBufferDeForme()
		{
			// Returning on an empty list keeps the previous snapshot, so two Clear calls in a row
			// do not lose it.
			if(_Series.Count == 0) return;
			_Representations.Clear();

			for(int i= 0;i<_Series.Count;i++)
			{
				Representation Representation	= new Representation();
				Representation.TypeGraph		= Series[i].TypeGraph;
				Representation.Visible			= Series[i].Visible;
				_Representations.Add(Representation);
			}
		}

		public void ClearRepresentation()
		{
			_Representations.Clear();
		}

		#endregion
	}
	#endregion
}
