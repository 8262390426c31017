/*
 * Lays out cumulative transfer invoices on PDF pages with PdfSharp by overriding the base
 * printable formatter's hooks. ControlDataLine catches each level-3 (currency) line, calls
 * SurveyReset and caches the sender, recipient and currency texts taken from that line and its two
 * ancestors. BeginPageDrawHeader and EndPage read that cached state to draw the numbered title,
 * the address blocks and the footer of each page until the next level-3 line replaces it.
 * RenderLine adds a boxed totals block, the VAT stub and optional free text after the last
 * document line of a currency group. The filter, sort and legend hooks return zero, so those
 * sections take no space. Drawing methods take an Evaluate flag: when it is true they only measure
 * and return the height they would use, and when it is false they also draw.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Formaters;
using VReport;
using VReport.Configuration;
using LoadResources;
using VReport.ReportDatas;
using VReport.Formaters.PrintableUtils;

namespace EditionsSpec.FactureTraCumulee
{
	/// <summary>
	/// Mise en forme des factures de transfert cumulées.
	/// </summary>
	public class PFormatFactureTraCumulee : PrintableFormater
	{
		/// <summary>
		/// Currency name formatted from the current level-3 line's key, used in the header sentence
		/// and the footer; empty until a level-3 line is seen or if its formatting fails.
		/// </summary>
		string _CurrentMonneyTitle = "";

		/// <summary>
		/// Sender text formatted from the level-1 grandparent's key: its first line is the city
		/// placed before the date, and the rest is the sender address block.
		/// </summary>
		string _CurrentExpInfos = "";

		/// <summary>
		/// Recipient text formatted from the level-2 parent's key and split the same way; only the
		/// part after its first line is printed.
		/// </summary>
		string _CurrentDstInfos = "";

		// Juste pour le numéro de facture.
		DataSetLine _CurrentMonnaieDataSetLine = null;

		/// <summary>
		/// Maps each TalonTVA key to a sequence number in first-seen order, so the first key gets 1
		/// and the second gets 2; later pages with a key already seen reuse its number.
		/// </summary>
		Dictionary<object, int> _NoFactures = new Dictionary<object, int>();

		/// <summary>
		/// Supplies the invoice options (title kind, base number, VAT and clothing tax settings,
		/// free text) that are read by every header, footer and totals block.
		/// </summary>
		readonly FactureTransfertCumulee _FactureTranferts =null;
		/// <summary>
		/// VAT stub built on the currency, tax-rate and pre-tax price columns; it supplies the keys
		/// for invoice numbering, the VAT total of a group and the stub drawn beside the totals
		/// box.
		/// </summary>
		VReport.Utilitaires.TalonTVA TalonTVA = null;

		public PFormatFactureTraCumulee(FactureTransfertCumulee Factures)
		{
			_FactureTranferts = Factures;

			TalonTVA = new VReport.Utilitaires.TalonTVA(this, "{FACTURE_MON}", "{TAUX_TAXE}", "{PVHT}");
			TalonTVA.GenerateUniqueUID = true;
		}

		/// <summary>
		/// Describes the formatter by the text of its invoice set.
		/// </summary>
		public override string ToString()
		{
			return _FactureTranferts.ToString();
		}

		/// <summary>
		/// Runs the level-3 handling on the fourth data line before base rendering starts, so the
		/// cached texts are already filled when the first header is drawn; any exception from that
		/// call is swallowed and rendering goes on.
		/// </summary>
		public override void BeginRender()
		{
			// Initialisation du "SurveyReset" sur le pied de page.
			try
			{
				ControlDataLine(DataSetLines[3]);
			}
			catch
			{
			}
			base.BeginRender ();
		}

		/// <summary>
		/// Permet d'effectuer d'éventuelles opérations sur une ligne juste avant le rendu.
		/// </summary>
		/// <param name="DataLine">Ligne de données.</param>
		protected override bool ControlDataLine(DataSetLine DataLine)
		{
			// The report's grand total (level 0) is not printed: it repeated the document line on a
			// page of its own, each currency group printing its totals under its lines.
			if (DataLine.Level == 0) return false;
			// Level-3 lines start a new header context: the cached texts are rebuilt from this
			// line, its parent at level 2 and its grandparent at level 1.
			if (DataLine.Level == 3)
			{
				// Ceci dit, afin de récupérer les informations de la societé
				// et de la société émetrice.
				base.SurveyReset();

				// The three texts are cleared first, so a failure below leaves them empty instead
				// of holding the previous group's values; a failure while formatting the sender
				// also leaves the two later texts empty.
				try
				{
					// Récupération des informations Exportateurs,
					// au passage on laisse tomber pour le reste.
					_CurrentExpInfos = "";
					_CurrentDstInfos = "";
					_CurrentMonneyTitle = "";

					DataSetLine IDataLine = DataLine;
					// Stored before the parents are read, so the header and footer still draw for
					// this group even if the formatting below throws.
					_CurrentMonnaieDataSetLine = IDataLine;

					// La 2ème éxistera forcement.
					DataSetLine DLParent = DataLine.Parent;
					DataSetLine DLGrandParent = DataLine.Parent.Parent;

					// A line of level N turns its key into text through LevelsDesc[N-1]: the
					// grandparent uses entry 0, the parent entry 1 and this line entry 2.
					_CurrentExpInfos = DataLine.Set.Report.LevelsDesc[0].Format(DLGrandParent.Key).Text;
					_CurrentDstInfos = DataLine.Set.Report.LevelsDesc[1].Format(DLParent.Key).Text;
					_CurrentMonneyTitle = DataLine.Set.Report.LevelsDesc[2].Format(IDataLine.Key).Text;
				}
				catch
				{
				}
			}

			return base.ControlDataLine (DataLine);
		}

		/// <summary>
		/// Permet d'effectuer le rendu d'une partie des messages, comme la dernière section.
		/// </summary>
		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			// The last reference message takes no space and is not drawn.
			return 0;
		}

		/// <summary>
		/// The first page gets the same invoice header as every other page.
		/// </summary>
		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			return BeginPageDrawHeader(Evaluate, Position);
		}

		/// <summary>
		/// This hook and the five after it report zero height and draw nothing, so no filters, sort
		/// legend or legend appear.
		/// </summary>
		protected override double RenderFilterLine(double Position, FilterShowData Filter, bool MainFilter, bool Evaluate)
		{
			return 0;
		}

		protected override double RenderSortsLegendLine(double Position, string[] Element, bool Evaluate)
		{
			return 0;
		}

		protected override double RenderLegendLine(double Position, VisualElementParameter Element, bool Evaluate)
		{
			return 0;
		}

		protected override double EndRenderFilters(double Position, bool MainFilter, bool Simulate)
		{
			return 0;
		}

		protected override double EndRenderSortsLegend(double Position, bool Simulate)
		{
			return 0;
		}

		protected override double EndRenderLegend(double Position, bool Simulate)
		{
			return 0;
		}

		/// <summary>
		/// Sépare la ville (première ligne) du reste des informations.
		/// </summary>
		private void ExplodeInfos(string Info, out string Ville, out string Informations)
		{
			// Splits at the first newline only: "A\nB\nC" gives the city "A" and the informations
			// "B\nC", while text with no newline gives an empty city and the whole text; a null
			// Info throws, and the caller catches it.
			string[] parts = Info.Split(new char[] { '\n' }, 2);
			if (parts.Length < 2)
			{
				Ville = "";
				Informations = parts[0];
			}
			else
			{
				Ville = parts[0].Trim();
				Informations = parts[1];
			}
		}

		/// <summary>
		/// Draws the page header for the cached currency group and returns its height; before any
		/// level-3 line has been seen it draws nothing and returns 0.
		/// </summary>
		protected override double BeginPageDrawHeader(bool Evaluate, double Position)
		{
			double DecPosition = Position;
			PrintableFormaterStyle TitleStyle = Styles.MainTitle;

			if (_CurrentMonnaieDataSetLine != null)
			{
				// The invoice number hangs on the TalonTVA key of the currency line: a key not
				// seen before takes the next sequence number.
				object Key = TalonTVA.GetKey(_CurrentMonnaieDataSetLine);

				if (!_NoFactures.ContainsKey(Key))
					_NoFactures.Add(Key, _NoFactures.Count + 1);

				// The sequence number is appended to the base number as text, not added to it:
				// base 12 with sequence 3 prints "n°123".
				string TitleStg = ReportLocalizedName.Trim().ToUpper() + " " +
				LoadResources.LoadPack.StringLangFormat(RenderCulture, "n°{0}", _FactureTranferts.FactureOptions.NoFacture + _NoFactures[Key].ToString());

				XFont titlefont = Styles.FontCollection.Get(TitleStyle.FontModifier.GetPFont(Styles.TitleFont));
				// The title may wrap within the maximum relative width and is widened up to the
				// minimum relative width; the box adds 10% of the text height above the text and
				// below it.
				XSize titleSize = CorrectSizeWithMultilines(TitleStg, titlefont, TitleStyle.StringFormat, PageBounds.Width * _TitlePageRelativeMaxSize, 10.0);
				double minwidth = PageBounds.Width * _TitlePageRelativeMinSize;
				if (titleSize.Width < minwidth) titleSize.Width = minwidth;
				float fPenWidth = 1.0f;
				double fHDecal = titleSize.Height * 0.1;
				// The box is centred and pushed one pen width right and down; when drawing, the
				// black copy is drawn there first and the box is then shifted back, so the black
				// shows as a one-point shadow behind the background.
				XRect titlebounds = new XRect(PageBounds.X + ((PageBounds.Width - titleSize.Width) / 2) + fPenWidth, 
					DecPosition + fPenWidth, titleSize.Width, titleSize.Height + 2 * fHDecal);

				if (!Evaluate)
				{
					if (TitleStyle.BrushBackground != null)
					{
						Renderer.DrawRoundedRectangle(XBrushes.Black, titlebounds, Styles.BoundsForRectangle);
						titlebounds.X -= fPenWidth;
						titlebounds.Y -= fPenWidth;
						Renderer.DrawRoundedRectangle(TitleStyle.BrushBackground, titlebounds, Styles.BoundsForRectangle);
					}
					else
					{
						titlebounds.X -= fPenWidth;
						titlebounds.Y -= fPenWidth;
					}
					Renderer.DrawRoundedRectangle(Styles.PenLight, titlebounds, Styles.BoundsForRectangle);

					// The text starts below the top padding; only X and Y are shifted, so the
					// height added to Position is the same whether measuring or drawing.
					titlebounds.Y += fHDecal;

					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, TitleStg, 
						titlefont, TitleStyle.BrushForeground,
						titlebounds, TitleStyle.StringFormat);
				}

				// Valeurs par défaut.
				if ((Report.Options & VReport.Constantes.ReportOptions.Landscape) > 0)
					Position += titlebounds.Height + 8;
				else
					Position += titlebounds.Height + 16;

				// Below the title, each header block is followed by a gap of 8 in landscape and 16
				// otherwise.
				XFont mainfont = Styles.GetFont(Styles.DefaultStyle.FontModifier).Font;

				string tmpStg = "";
				string AdrExped = "";
				string AdrDest = "";

				try
				{
					string tmp;
					// Both calls write their city into tmp, so the second call wins and the city
					// before the date is the sender's; a sender text with no newline leaves that
					// city empty.
					ExplodeInfos(_CurrentDstInfos, out tmp, out AdrDest);
					ExplodeInfos(_CurrentExpInfos, out tmp, out AdrExped);
					tmpStg = LoadResources.LoadPack.StringLangFormat(RenderCulture, "{0}, le {1},", tmp,
						DateTime.Now.ToString("d", RenderCulture));
				}
				catch
				{
					// Fallback when the date line cannot be formatted: the line is printed without
					// a city.
					tmpStg = LoadResources.LoadPack.StringLangFormat(RenderCulture, "Le {0},", 
						DateTime.Now.ToString("d", RenderCulture));
				}

				// Si c'est un avoir, il y a permutation.
				if (_FactureTranferts.FactureOptions.Titre == FactureTraCumuleeTitres.Avoir)
				{
					// For a credit note the two address blocks swap places; the city before the
					// date was taken earlier and stays the sender's.
					string tmp = AdrDest;
					AdrDest = AdrExped;
					AdrExped = tmp;
				}

				// The date line is drawn in the right-hand 40% of the page at the current
				// position.
				XSize tmpsize = CorrectSizeWithMultilines(tmpStg, mainfont, Styles.MainFilters.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);
				tmpsize.Width += 8;

				if (!Evaluate)
				{
					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, tmpStg, mainfont, Styles.DefaultStyle.BrushForeground,
						new XRect(PageBounds.Right - (PageBounds.Width * 0.4),Position,tmpsize.Width,tmpsize.Height),
						Styles.MainFilters.StringFormat);
				}
				
				// Valeurs par défaut.
				if ((Report.Options & VReport.Constantes.ReportOptions.Landscape) > 0)
					Position += tmpsize.Height + 8;
				else
					Position += tmpsize.Height + 16;

				// The sender block is drawn at the left edge from the top of the header
				// (DecPosition), beside the title, and does not move Position; only the recipient
				// block advances it.
				tmpsize = CorrectSizeWithMultilines(AdrExped, mainfont, Styles.MainFilters.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);
				tmpsize.Width += 8;
				if (!Evaluate)
				{
					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, AdrExped, mainfont, Styles.DefaultStyle.BrushForeground,
					new XRect(PageBounds.Left,DecPosition,tmpsize.Width,tmpsize.Height),
					Styles.MainFilters.StringFormat);
				}

				// The recipient block is limited to 40% of the page width and sits at the right,
				// under the date line.
				tmpsize = CorrectSizeWithMultilines(AdrDest, mainfont, Styles.MainFilters.StringFormat, PageBounds.Width * 0.4, Styles.HConvSpace * 2);
				tmpsize.Width += 8;
				if (!Evaluate)
				{
					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, AdrDest, mainfont, Styles.DefaultStyle.BrushForeground,
						new XRect(PageBounds.Right - (PageBounds.Width * 0.4), Position, tmpsize.Width, tmpsize.Height),
						Styles.MainFilters.StringFormat);
				}

				// Valeurs par défaut.
				if ((Report.Options & VReport.Constantes.ReportOptions.Landscape) > 0)
					Position += tmpsize.Height + 8;
				else
					Position += tmpsize.Height + 16;

				// Sentence that names the currency; any title kind other than Normal and Avoir
				// reads as an invoice.
				switch (_FactureTranferts.FactureOptions.Titre)
				{
					case FactureTraCumuleeTitres.Normal:
						TitleStg = LoadResources.LoadPack.StringLangFormat(this.RenderCulture,"Ce relevé est édité en {0}.", _CurrentMonneyTitle);
						break;
					case FactureTraCumuleeTitres.Avoir:
						TitleStg = LoadResources.LoadPack.StringLangFormat(this.RenderCulture,"Cet avoir est édité en {0}.", _CurrentMonneyTitle);
						break;
					default:
						TitleStg = LoadResources.LoadPack.StringLangFormat(this.RenderCulture,"Cette facture est éditée en {0}.", _CurrentMonneyTitle);
						break;
				}

				XFont speFont = Styles.FontCollection.Get(Styles.ColumnHeaders.FontModifier.
					MergeWith(new PFontModifier(0.8, XFontStyle.Italic)).GetPFont(Styles.BaseFont));
				// "WW" is added only to the measured text, which leaves spare width beyond the
				// drawn sentence.
				tmpsize = CorrectSizeWithMultilines(TitleStg+"WW", speFont, 
					Styles.Headers.StringFormat, PageBounds.Width,
					Styles.HConvSpace * 2);

				if (!Evaluate)
				{
					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, TitleStg, 
						speFont, Styles.Headers.BrushForeground,
						new XRect(PageBounds.X, Position, tmpsize.Width, tmpsize.Height), Styles.Headers.StringFormat);
				}

				Position += tmpsize.Height;

				// Lignes de découpe.
				XPoint p1 = new XPoint(0, XUnit.FromMillimeter(94).Point);
				
				// The cut line sits at a fixed 94 mm from the top of the page and runs from x=0 to
				// 70% of the left margin; it ignores Position and adds nothing to the returned
				// height.
				if (!Evaluate)
					Renderer.DrawLine(Styles.PenLight, p1 ,
						new XPoint(PageBounds.Left * 7 / 10, p1.Y));
			}
		
			// Zero when no currency line is cached.
			return Position - DecPosition;
		}

		/// <summary>
		/// Footer for the cached group: a sentence with the kind, the currency and today's date at
		/// the bottom left, and the page number at the bottom right; before any level-3 line it
		/// draws nothing and returns 0.
		/// </summary>
		protected override double EndPage(bool Evaluate)
		{
			if (_CurrentMonnaieDataSetLine != null)
			{
				string TitleStg;
				switch (_FactureTranferts.FactureOptions.Titre)
				{
					case FactureTraCumuleeTitres.Avoir:
						TitleStg = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
							"Avoir édité en {0}, le {1}. ",
							_CurrentMonneyTitle, DateTime.Now.ToString("d", ReportDataSet.RenderCulture));
						break;
					case FactureTraCumuleeTitres.Normal:
						TitleStg = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
							"Relevé de factures édité en {0}, le {1}. ",
							_CurrentMonneyTitle, DateTime.Now.ToString("d", ReportDataSet.RenderCulture));
						break;
					case FactureTraCumuleeTitres.Facture:
						TitleStg = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
							"Facture éditée en {0}, le {1}. ",
							_CurrentMonneyTitle, DateTime.Now.ToString("d", ReportDataSet.RenderCulture));
						break;
					// Any other title kind names the report itself.
					default:
						TitleStg = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
							"{0} édité en {1}, le {2}. ",Report.GetName(ReportDataSet.RenderCulture),
							_CurrentMonneyTitle, DateTime.Now.ToString("d", ReportDataSet.RenderCulture));
						break;
				}

				PrintableFontStyle.FontData Font = Styles.GetFont(Styles.Headers.FontModifier);

				XSize size = CorrectSizeWithMultilines(TitleStg + "WW", Font.Font, 
					Styles.Headers.StringFormat, 
					PageBounds.Width * 2.0 / 3.0, 0);
				// Space reserved above the footer text: half a baseline height plus two vertical
				// spacings.
				double HSpace = Font.BaseLineHeight(Renderer) / 2 + Styles.VConvSpace * 2;

				// When only measuring, the method returns in the else branch with the height of
				// the left text alone; the page number is not measured.
				if (!Evaluate)
				{
					XStringFormat sf = new XStringFormat();
					sf.Alignment = XStringAlignment.Near;

					double posX = PageBounds.Left;

					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, 
						TitleStg, Font.Font, Styles.Headers.BrushForeground,
						new XRect(new XPoint(posX, PageBounds.Bottom - size.Height), size), sf);
				}
				else
					return size.Height + HSpace;

				TitleStg = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
					"Page {0}", _NoPage);
				XSize decsize = CorrectSizeWithMultilines(TitleStg, Font.Font, 
					Styles.Headers.StringFormat, 
					PageBounds.Width / 3.0, 10);

				if (!Evaluate)
				{
					XStringFormat sf = new XStringFormat();
					sf.Alignment = XStringAlignment.Far;

					// The page number is right-aligned within the last third of the width, with
					// its bottom edge on the page bottom.
					double posX = PageBounds.Right - decsize.Width;

					PrintableFormater.AdvancedMLDrawString(Styles, Renderer, TitleStg, Font.Font, Styles.Headers.BrushForeground,
						new XRect(new XPoint(posX, PageBounds.Bottom - decsize.Height), decsize),
						sf);
				}

				// Reserves the taller of the two texts plus HSpace.
				if (size.Height > decsize.Height) return size.Height + HSpace;
				else return decsize.Height + HSpace;
			}
			else
				return 0;
		}

		/// <summary>
		/// Draws one row of the totals box, with the label right-aligned in the left column and the
		/// value in the right column. MaxWidth and MaxWidthTotal only grow, so a measuring pass
		/// over all rows leaves the widest label and the widest value, and a drawing pass that
		/// reuses them lines every row up. Returns the row height, which comes from the label.
		/// </summary>
		private double AddTotalLine(double Position, bool Evaluate, ref double MaxWidth, ref double MaxWidthTotal, string TotalTitre, string TotalValue, bool DoLine)
		{
			double DecPosition = Position;

			PrintableFontStyle.FontData Font = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			XStringFormat sfr = new XStringFormat();
			sfr.LineAlignment = XLineAlignment.Center;
			sfr.Alignment = XStringAlignment.Far;
			XSize size = Renderer.MeasureString(TotalTitre, Font.Font, sfr);
			// Labels get four horizontal spacings of padding and values get twelve; both get two
			// vertical spacings.
			size.Width += Styles.HConvSpace * 4;
			size.Height += Styles.VConvSpace * 2;
			if (size.Width > MaxWidth)
				MaxWidth = size.Width;

			XSize sizev = Renderer.MeasureString(TotalValue, Font.Font, sfr);
			sizev.Width += Styles.HConvSpace * 12;
			sizev.Height += Styles.VConvSpace * 2;
			
			if (sizev.Width > MaxWidthTotal )
				MaxWidthTotal = sizev.Width;

			if (!Evaluate)
			{
				AdvancedDrawString(Styles, Renderer, TotalTitre, Font.Font, Styles.ColumnHeaders.BrushForeground, 
					new XRect(PageBounds.Right-MaxWidth-MaxWidthTotal,Position,MaxWidth-Styles.HConvSpace*2,size.Height), sfr);

				AdvancedDrawString(Styles, Renderer, TotalValue, Font.Font, Styles.ColumnHeaders.BrushForeground,
					new XRect(PageBounds.Right-MaxWidthTotal, Position, MaxWidthTotal - Styles.HConvSpace * 1, size.Height), sfr);
				
			}

			Position += size.Height;

			if (!Evaluate && DoLine)
			{

				// The separator runs under the row across both columns; the last row passes false
				// and leaves that edge to the box border.
				Renderer.DrawLine(Styles.PenLight,PageBounds.Right-MaxWidthTotal-MaxWidth,Position,PageBounds.Right,Position);
			}

			return Position - DecPosition;
		}

		/// <summary>
		/// Renders a line through the base formatter; after the last document line of a currency
		/// group, it appends that group's totals box, VAT stub and free text, and returns the whole
		/// height.
		/// </summary>
		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			double DecPosition = Position;

			// Document lines sit at the level equal to the count of level descriptions; with four
			// descriptions they are level 4.
			int InfoDocLevel = Data.Set.Report.LevelsDesc.Count;

			Position += base.RenderLine (Position, Data, Evaluate);

			if (Data.Level == InfoDocLevel)
			{
				DataSetLine FamilleLine = null;

				// Looks ahead past deeper lines to the next line at level 3 or above, or to the
				// next document line.
				int NLine = GetRenderingLineIndex () + 1;
				while (NLine < Data.Set.Datas.Count)
				{
					FamilleLine = Data.Set.Datas[NLine];
					if (FamilleLine.Level <= 3 || FamilleLine.Level == InfoDocLevel)
					{
						break;
					}
					NLine++;
				}

				// Another document line means the group goes on and nothing is added. Otherwise
				// the data has ended or a level-3-or-higher line follows, and this is the group's
				// last document: for levels 4, 5, 4 the first 4 gets no totals, while for 4, 5, 3
				// it does.
				if (FamilleLine == null || FamilleLine.Level != InfoDocLevel)
				{
					// Info du niveau Client...
					DataSetLine CDataLine = Data;
					// Climbs to the level-3 ancestor, whose column data supply the quantity and
					// the pre-tax price.
					while (CDataLine != null && CDataLine.Level != 3)
						CDataLine = CDataLine.Parent;

					if (CDataLine != null)
					{
						Position += Styles.VConvSpace;
						if (!Evaluate)
						{
							Renderer.DrawLine(Styles.PenFat, PageBounds.Left, Position, PageBounds.Right, Position);
						}
						Position += Styles.VConvSpace;

						// Cette petite boite:
						// Imprimer le petit encadré.
						// C'est un pied de page, alors on calcule d'abord
						// Les valeurs, les autres y passeront le temps de calculer sa taille.
						double MaxWidth = 0, MaxWidthTotal = 0;

						ColumnParameter cpQty = null,cpPVHT=null;
						// Columns are found by UID; a column that is missing leaves its value at
						// 0.
						foreach (ColumnParameter cp in Report.ColumnsDesc)
						{
							if (cp.UID == "{QTY}") cpQty = cp;
							else
								if (cp.UID == "{PVHT}") cpPVHT = cp;
						}

						int _NbRecalls = 0;
						decimal _PrixHT = 0, _TvaTotal = 0, _TvaTaxeHabillement = 0;

						if (cpQty != null)
							_NbRecalls = Convert.ToInt32(CDataLine.ColumnsDatas[cpQty.DataStockIndex]);

						if (cpPVHT != null)
							_PrixHT = Convert.ToDecimal(CDataLine.ColumnsDatas[cpPVHT.DataStockIndex]);

						// The VAT is the TalonTVA total for the group's key and stays 0 when VAT
						// is off.
						if (!_FactureTranferts.FactureOptions.PasDeTVA)
							_TvaTotal = TalonTVA.GetTotalTVA(TalonTVA.GetKey(CDataLine));

						// Calcul de la taxe d'habillement.
						if (_FactureTranferts.FactureOptions.TaxeHabillement)
							_TvaTaxeHabillement = _PrixHT * _FactureTranferts.FactureOptions.ValeurTaxeHabillement;

						// Example: pre-tax 1000, VAT 200 and a clothing tax rate of 0.01 give a
						// tax of 10 and a grand total of 1210.
						decimal _PrixTTC = _PrixHT + _TvaTotal + _TvaTaxeHabillement;

						// The all-taxes-included row appears only when some tax applies.
						bool imprimeTTC = _FactureTranferts.FactureOptions.TaxeHabillement || ! _FactureTranferts.FactureOptions.PasDeTVA;

						// This first pass only measures, filling MaxWidth, MaxWidthTotal and the
						// box height; its rows and conditions match the drawing pass below, and
						// the two must stay in step.
						double TPosition = Position;
						TPosition += AddTotalLine(TPosition, true, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.Translate(RenderCulture,"Nombre de pièces"), _NbRecalls.ToString(RenderCulture), true);
						// The amounts use the user's decimal count: 2 gives "{0:n2}", so 1234.5
						// shows as 1,234.50 in an English culture.
						TPosition += AddTotalLine(TPosition, true, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.Translate(RenderCulture, "Total H.T."), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _PrixHT), true);
						if (!_FactureTranferts.FactureOptions.PasDeTVA)  // si pas de TVA on imprime pas de ligne.
							TPosition += AddTotalLine(TPosition, true, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.Translate(RenderCulture, "T.V.A."), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _TvaTotal), true);

						// impression de la taxe d'habillement.
						if (_FactureTranferts.FactureOptions.TaxeHabillement)
							TPosition += AddTotalLine(TPosition, true, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.StringLangFormat(RenderCulture,"Taxes TPH ({0}%)", _FactureTranferts.FactureOptions.ValeurTaxeHabillement * 100), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _TvaTaxeHabillement), true);

						// impression du TTC.
						if (imprimeTTC)
							TPosition += AddTotalLine(TPosition, true, ref MaxWidth, ref MaxWidthTotal,LoadResources.LoadPack.Translate(RenderCulture, "Total général T.T.C."), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _PrixTTC), false);

						// The background covers only the label column; the border and the divider
						// between the columns are drawn after the rows.
						if (!Evaluate)
						{
							// Fond du rectangle.
							Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, PageBounds.Right - MaxWidthTotal - MaxWidth, Position,
								MaxWidth, TPosition - Position);
							TPosition = Position;
							TPosition += AddTotalLine(TPosition, false, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.Translate(RenderCulture, "Nombre de pièces"), _NbRecalls.ToString(RenderCulture), true);
							TPosition += AddTotalLine(TPosition, false, ref MaxWidth, ref MaxWidthTotal, LoadResources.LoadPack.Translate(RenderCulture, "Total H.T."), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _PrixHT), true);
							
							if (! _FactureTranferts.FactureOptions.PasDeTVA)// si pas de TVA on imprime pas de ligne.
							TPosition += AddTotalLine(TPosition, false, ref MaxWidth, ref MaxWidthTotal,LoadResources.LoadPack.Translate(RenderCulture,"T.V.A."), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _TvaTotal), true);

							//impression taxe habillement.
							if (_FactureTranferts.FactureOptions.TaxeHabillement)
							TPosition += AddTotalLine(TPosition, false, ref MaxWidth, ref MaxWidthTotal,LoadResources.LoadPack.StringLangFormat(RenderCulture,"Taxes TPH ({0}%)", _FactureTranferts.FactureOptions.ValeurTaxeHabillement * 100), string.Format(RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", _TvaTaxeHabillement), true);
							
							// impression du TTC.
							if (imprimeTTC)
								TPosition += AddTotalLine(TPosition, false, ref MaxWidth, ref MaxWidthTotal,LoadResources.LoadPack.Translate(RenderCulture,"Total général T.T.C."), string.Format(RenderCulture,"{0:n" + Report.UserParams.Comportement.TailleDecimal + "}",_PrixTTC), false);

							Renderer.DrawRectangle(Styles.PenFat, PageBounds.Right - MaxWidthTotal - MaxWidth, Position, 
								MaxWidth + MaxWidthTotal, TPosition - Position);
							Renderer.DrawLine(Styles.PenLight,PageBounds.Right-MaxWidthTotal,Position,PageBounds.Right-MaxWidthTotal,TPosition);
						}

						// The VAT stub is drawn at the left, 10 below the box top and beside the
						// box; whichever of the two is taller sets how far Position advances.
						double optPosition = TPosition - Position;
						// Imprimer le TVA et authres machins.
						TPosition = Position + 10;
						if (!_FactureTranferts.FactureOptions.PasDeTVA)
						{
							TPosition += TalonTVA.Render(PageBounds.Left, TPosition, CDataLine, Renderer, this, Evaluate, Report.UserParams);
						}
						double optPosition2 = TPosition - Position;

						if (optPosition2 > optPosition) optPosition = optPosition2;
						Position += optPosition;

						// Optional free text in italics, four vertical spacings below the taller
						// of the box and the stub.
						if (_FactureTranferts.FactureOptions.Txt != "")
						{
							// Dessin du TXT:
							PrintableFontStyle.FontData Font = Styles.GetFont(new PFontModifier(XFontStyle.Italic));
							XStringFormat sfl = new XStringFormat();
							sfl.LineAlignment = XLineAlignment.Center;
							sfl.Alignment = XStringAlignment.Near;

							XSize sizet = CorrectSizeWithMultilines(_FactureTranferts.FactureOptions.Txt,
								Font.Font, sfl, PageBounds.Width, Styles.HConvSpace * 10);

							sizet.Height += Styles.VConvSpace * 2;

							Position += Styles.VConvSpace * 4;
							if (!Evaluate)
							{
								PrintableFormater.AdvancedMLDrawString(Styles, Renderer, _FactureTranferts.FactureOptions.Txt,
									Font.Font, Styles.ColumnHeaders.BrushForeground, new XRect(PageBounds.Left, Position, sizet.Width, sizet.Height), sfl);
							}
							Position += sizet.Height;
						}

					}
				}
			}

			return Position-DecPosition;
		}

		/// <summary>
		/// Reports a constant height of 1 and draws nothing, whatever Simulate is.
		/// </summary>
		protected override double EndEditionRender(double Position, bool Simulate)
		{
			return 1.0;
		}
	}
}
