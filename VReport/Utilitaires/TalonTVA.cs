/*
 * Collects tax bases per group and per rate, then draws a tax summary block for one group. The
 * constructor hooks the formatter's BeginRenderEvent. At each render start the handler clears
 * BasesTVA and finds the rate column, the base column and the reset level. It then walks the
 * dataset lines: a reset-level line selects that group's rate table, and each deepest-level,
 * non-detail line adds its base to the current table. Render later looks up a group's table by
 * key, returns the height the block needs and, unless simulating, draws a title, column headers,
 * one row per rate and a total. Rates are stored as multipliers, so a 20% rate is the key 1.2 and
 * its tax is (key - 1) * base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VReport.ReportDatas;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Formaters;
using TemplateObjet.ParamsControl;
using VReport.Formaters.PrintableUtils;
using VReport.Configuration;
using LoadResources;

using static VReport.Formaters.PrintableUtils.PrintableFontStyle;



namespace VReport.Utilitaires
{
	//
	//  cet utilitaire permet de gérer la génération d'un talon calculant les TVA
	//

	public class TalonTVA
	{
		/// <summary>
		/// Maps a rate multiplier to the sum of the bases found at that rate.
		/// </summary>
		public class TVA : Dictionary<decimal, decimal> { }

		/// <summary>
		/// UIDs of the rate column, base column and reset level; Register sets them and the
		/// render-start handler reads them.
		/// </summary>
		protected string _TauxUID;
		protected string _BaseUID;
		protected string _ResetUID;
		/// <summary>
		/// When true, GetKey joins the keys of the whole parent chain, so groups that share a key
		/// under different parents stay separate.
		/// </summary>
		public bool GenerateUniqueUID = false;
		/// <summary>
		/// Rate table for each group key; the render-start handler clears and refills it.
		/// </summary>
		public readonly Dictionary<object, TVA> BasesTVA = new Dictionary<object,TVA>();
		public readonly VReportFormater Formater;

		/// <summary>
		/// Only hooks the render event; Register must supply the UIDs before the formatter starts
		/// rendering.
		/// </summary>
		public TalonTVA(VReportFormater formater)
		{
			Formater = formater;
			Formater.BeginRenderEvent += new VReportFormater.BeginRenderEventHandler(_Formater_BeginRenderEvent);
		}

		public TalonTVA(VReportFormater formater, LevelParameter ResetLevel, ColumnParameter Taux, ColumnParameter Base):
			this(formater, ResetLevel.UID, Taux.UID, Base.UID)
		{
		}

		public TalonTVA(VReportFormater formater, string ResetUID, string TauxUID, string BaseUID):
			this(formater)
		{
			Register(ResetUID, TauxUID, BaseUID);
		}

		/// <summary>
		/// The new UIDs take effect at the next render start, because the handler reads the fields
		/// then.
		/// </summary>
		public void Register(string ResetUID, string TauxUID, string BaseUID)
		{
			_ResetUID = ResetUID;
			_TauxUID = TauxUID;
			_BaseUID = BaseUID;
		}

		/// <summary>
		/// Sums the bases over all rates of a group, e.g. {1.2: 100, 1.055: 50} gives 150; an
		/// unknown key gives 0.
		/// </summary>
		public decimal GetTotalBaseTVA(object Key)
		{
			if (BasesTVA.ContainsKey(Key))
			{
				decimal Total = 0;
				foreach (KeyValuePair<decimal, decimal> Rate in BasesTVA[Key])
				{
					Total += Rate.Value;
				}
				return Total;
			}
			else
				return 0;
		}

		/// <summary>
		/// Sums (rate - 1) * base over all rates, e.g. {1.2: 100, 1.055: 50} gives 20 + 2.75 =
		/// 22.75; an unknown key gives 0.
		/// </summary>
		public decimal GetTotalTVA(object Key)
		{
			if (BasesTVA.ContainsKey(Key))
			{
				decimal Total = 0;
				foreach (KeyValuePair<decimal, decimal> Rate in BasesTVA[Key])
				{
					Total += (Rate.Key - 1) * Rate.Value;
				}
				return Total;
			}
			else
				return 0;
		}

		/// <summary>
		/// The key must be built the same way during accumulation and at Render, or lookups in
		/// BasesTVA miss.
		/// </summary>
		public object GetKey(DataSetLine Line)
		{
			if (GenerateUniqueUID)
			{
				string Key = "";
				// Walks up the parent chain and prepends each key, so a line B under a parent A
				// gives "[A][B]".
				for (DataSetLine _Line = Line; _Line != null; _Line = _Line.Parent)
					Key = "[" + _Line.Key + "]" + Key;
				return Key == null ? "" : Key;
			}
			else
				return Line.Key == null ? "" : Line.Key;
		}

		void _Formater_BeginRenderEvent(global::VReport.Formaters.VReportFormater Formater, global::VReport.Formaters.VReportFormater.BeginRenderEventArgs Args)
		{
			int BaseReelPos;
			int TauxReelPos;
			int ResetReelPos;

			BasesTVA.Clear();
			BaseReelPos = -1;
			TauxReelPos = -1;
			ResetReelPos = -1;
            // Stores DataStockIndex, the position used to index ColumnsDatas, and stops scanning
            // once both columns are found.
            foreach( ColumnParameter Column in Args.ReportDataSet.Report.ColumnsDesc )
            {
                if (Column.UID == _TauxUID)
                    TauxReelPos = Column.DataStockIndex;
                else if (Column.UID == _BaseUID)
                    BaseReelPos = Column.DataStockIndex;

                if (BaseReelPos >= 0 && TauxReelPos >= 0)
                    break;
            }
            int ind = 0;
            // ResetReelPos becomes the level's 1-based position to match Line.Level, e.g. the
            // second level gives 2; if no level matches, it stays -1.
            foreach (LevelParameter Level in Args.ReportDataSet.Report.LevelsDesc)
            {
                if (Level.UID == _ResetUID)
                {
                    ResetReelPos = ind + 1;
                    break;
                }
                else
                    ind++;
            }

            if (BaseReelPos >= 0 && TauxReelPos >= 0)
            {
                // This first table is never added to BasesTVA, so bases met before any reset-level
                // line, or with no reset level at all, are counted nowhere Render can see.
                TVA _TVA = new TVA();
                // Lines are taken in order: each reset-level line switches the current table, so
                // the deeper lines that follow are credited to that group.
                foreach (DataSetLine Line in Args.ReportDataSet.Datas)
                {
                    if (Line.Level == ResetReelPos)
                    {
                        object Key = GetKey(Line);
                        // A repeated key reuses its existing table, so its bases add up.
                        if (BasesTVA.ContainsKey(Key))
                            _TVA = BasesTVA[Key];
                        else
                        {
                            _TVA = new TVA();
                            BasesTVA.Add(Key, _TVA);
                        }
                    }

                    // Only lines at the deepest level (the count of level definitions) that are
                    // not detail lines carry amounts.
                    if (Line.Level == Args.ReportDataSet._LevelsDef.Length && Line.DetailLevel == 0)
                    {
                        // A rate or base that cannot convert to decimal drops the whole line
                        // without an error.
                        try
                        {
                            decimal Rate = System.Convert.ToDecimal(Line.ColumnsDatas[TauxReelPos]);
                            if (_TVA.ContainsKey(Rate))
                                _TVA[Rate] += System.Convert.ToDecimal(Line.ColumnsDatas[BaseReelPos]);
                            else
                                _TVA.Add(Rate, System.Convert.ToDecimal(Line.ColumnsDatas[BaseReelPos]));
                        }
                        catch { }
                    }
                }
            }
		}

		/// <summary>
		/// Derives the key with GetKey, so GenerateUniqueUID must have the same value as during
		/// accumulation.
		/// </summary>
		public double Render(double hPosition, double vPosition, DataSetLine KeyLine, XGraphics Renderer, PrintableFormater Formater, bool Simulate, IParamsValues UserParams)
		{
			return Render(hPosition, vPosition, GetKey(KeyLine), Renderer, Formater, Simulate, UserParams);
		}

		/// <summary>
		/// Returns 0 for a null key or an unknown group; otherwise returns the full block height,
		/// even when Simulate only measures.
		/// </summary>
		public double Render(double hPosition, double vPosition, object Key, XGraphics Renderer, PrintableFormater Formater, bool Simulate, IParamsValues UserParams)
		{
			XRect[] Rects;
			double Value;

			double Result = 0;

			try
			{
				if (Key != null)
				{
					double MaximumWidth;
					FontData Header;
					FontData HeaderBody;
					FontData Body;
					FontData Style;
					TVA _TVA = null;

					Header = Formater.Styles.GetFont(Formater.Styles.ColumnHeaders.FontModifier);
					HeaderBody = Formater.Styles.GetFont(Formater.Styles.Levels[0].Normal.FontModifier);
					Body = Formater.Styles.GetFont(Formater.Styles.Levels[Formater.Styles.Levels.Length - 1].Normal.FontModifier);
					Style = Formater.Styles.GetFont(new PFontModifier(XFontStyle.Bold));

					if (BasesTVA.ContainsKey(Key))
						_TVA = BasesTVA[Key];

					if (_TVA != null)
					{
						// Height is three vertical gaps, two header rows at 1.4 line height, a
						// total row at 1.2, and one body line per rate.
						Result += Formater.Styles.VConvSpace * 3 + (Header.BaseLineHeight(Renderer) * 1.4) * 2 + (HeaderBody.BaseLineHeight(Renderer) * 1.2) + (Body.BaseLineHeight(Renderer) * _TVA.Count);
						if (!Simulate)
						{
							vPosition += Formater.Styles.VConvSpace;

							Rects = new XRect[3];
							string TxRateMask = LoadPack.Translate(this.Formater.RenderCulture, "Taux à {0:p2}");
							// Amounts use the user's decimal count, e.g. TailleDecimal 2 gives
							// "{0:n2}".
							string BaseMask = @"{0:n" + UserParams.Comportement.TailleDecimal + "}";
							string TVAMask = @"{0:n" + UserParams.Comportement.TailleDecimal + "}";

							int i = 0;

							MaximumWidth = 0;
							// Each column is as wide as its widest formatted value plus padding;
							// the base and amount columns also get half their width extra.
							foreach (KeyValuePair<decimal, decimal> Rate in _TVA)
							{
								double CurLen = Renderer.MeasureString(string.Format(TxRateMask, Rate.Key), Style.Font).Width;
								if (CurLen > MaximumWidth)
									MaximumWidth = CurLen;
							}
							Rects[i] = new XRect(hPosition, vPosition, MaximumWidth + 4 * Formater.Styles.HConvSpace, Header.BaseLineHeight(Renderer) * 1.4);
							hPosition += Rects[i].Width + Formater.Styles.HConvSpace;
							i++;

							MaximumWidth = 0;
							foreach (KeyValuePair<decimal, decimal> Rate in _TVA)
							{
								double CurLen = Renderer.MeasureString(string.Format(BaseMask, Rate.Value), Style.Font).Width;
								if (CurLen > MaximumWidth)
									MaximumWidth = CurLen;
							}
							Rects[i] = new XRect(hPosition, vPosition, MaximumWidth + (MaximumWidth / 2) + 4 * Formater.Styles.HConvSpace, Header.BaseLineHeight(Renderer) * 1.4);
							hPosition += Rects[i].Width + Formater.Styles.HConvSpace;
							i++;

							MaximumWidth = 0;
							foreach (KeyValuePair<decimal, decimal> Rate in _TVA)
							{
								double CurLen = Renderer.MeasureString(String.Format(TVAMask, (Rate.Key * Rate.Value) - Rate.Value), Style.Font).Width;
								if (CurLen > MaximumWidth)
									MaximumWidth = CurLen;
							}
							Rects[i] = new XRect(hPosition, vPosition, MaximumWidth + (MaximumWidth / 2) + 4 * Formater.Styles.HConvSpace, Header.BaseLineHeight(Renderer) * 1.4);
							hPosition += Rects[i].Width + Formater.Styles.HConvSpace;
							i++;

							// The title box spans from the first column's left edge to the last
							// column's right edge.
							XRect FRect = new XRect(Rects[0].Left, vPosition, Rects[Rects.Length - 1].Left + Rects[Rects.Length - 1].Width - Rects[0].Left, Header.BaseLineHeight(Renderer) * 1.4);
							if (Formater.Styles.ColumnHeaders.BrushBackground != null)
								Renderer.DrawRectangle(Formater.Styles.ColumnHeaders.BrushBackground, FRect);
							Renderer.DrawRectangle(Formater.Styles.PenFat, FRect);
							PrintableFormater.AdvancedDrawString(Formater.Styles, Renderer, LoadPack.Translate(this.Formater.RenderCulture, "Détails Taxes"), Header.Font, Formater.Styles.ColumnHeaders.BrushForeground, FRect, Formater.Styles.ColumnHeaders.StringFormat);

							vPosition += FRect.Height + Formater.Styles.VConvSpace;

							// Header row: columns 0, 1 and 2 get the rate, base and amount titles.
							for (i = 0; i < Rects.Length; i++)
							{
								Rects[i].Y = vPosition;
								if (Formater.Styles.SubColumnHeaders.BrushBackground != null)
									Renderer.DrawRectangle(Formater.Styles.SubColumnHeaders.BrushBackground, Rects[i]);
								Renderer.DrawRectangle(Formater.Styles.PenFat, Rects[i]);

								string Texte = "-";
								switch (i)
								{
									case 0: Texte = LoadPack.Translate(this.Formater.RenderCulture, "Taux"); break;
									case 1: Texte = LoadPack.Translate(this.Formater.RenderCulture, "Base"); break;
									case 2: Texte = LoadPack.Translate(this.Formater.RenderCulture, "Montant"); break;
								}

								PrintableFormater.AdvancedDrawString(Formater.Styles, Renderer, Texte, Header.Font, Formater.Styles.SubColumnHeaders.BrushForeground, Rects[i], Formater.Styles.SubColumnHeaders.StringFormat);

							}

							vPosition += Rects[0].Height + Formater.Styles.VConvSpace;

							// This format is shared by all cells, so each cell sets its own
							// alignment.
							var StrFormat = new XStringFormat();

							StrFormat.Alignment = XStringAlignment.Far;
							StrFormat.LineAlignment = XLineAlignment.Center;

							double StartVPosition = vPosition;
							decimal TotalTVA = 0;
							bool AModif = false;

							foreach (KeyValuePair<decimal, decimal> Rate in _TVA)
							{
								// Shades every second row across the full width when an alternate
								// brush is set.
								if (AModif && Formater.Styles.BrushAlternativeBackgroundColor != null)
									Renderer.DrawRectangle(Formater.Styles.BrushAlternativeBackgroundColor, new XRect(FRect.X, vPosition, FRect.Width, Body.BaseLineHeight(Renderer)));
								AModif = !AModif;

								decimal LineTVA = 0;

								for (i = 0; i < Rects.Length; i++)
								{
									string Texte = "-";

									switch (i)
									{
										// Shows the multiplier minus one as a percentage, e.g. 1.2
										// becomes 20.00% with p2.
										case 0: Texte = string.Format(TxRateMask, Rate.Key - 1); StrFormat.Alignment = XStringAlignment.Near; break;
										case 1: Texte = string.Format(BaseMask, Rate.Value); StrFormat.Alignment = XStringAlignment.Far; break;
										// Tax is rate * base - base, e.g. 1.2 * 100 - 100 = 20.
										case 2: LineTVA += (Rate.Key * Rate.Value) - Rate.Value; Texte = string.Format(TVAMask, LineTVA); StrFormat.Alignment = XStringAlignment.Far; break;
									}

									Rects[i].Y = vPosition;
									Rects[i].Height = Body.BaseLineHeight(Renderer);
									PrintableFormater.AdvancedDrawString(Formater.Styles, Renderer, Texte, Body.Font, Formater.Styles.DefaultStyle.BrushForeground, Rects[i], StrFormat);
								}

								TotalTVA += LineTVA;
								vPosition += Body.BaseLineHeight(Renderer);
							}

							// Draws a separator half a gap to the left of each column after the
							// first, over the height of the body rows.
							for (i = 1; i < Rects.Length; i++)
							{
								double Pos = Rects[i].X - Formater.Styles.HConvSpace / 2;
								Renderer.DrawLine(Formater.Styles.PenSeparator, Pos, StartVPosition, Pos, vPosition);
							}

							vPosition += Formater.Styles.VConvSpace;

							// The total label box covers every column but the last, which holds
							// the total amount.
							int ItemWidth = Rects.Length - 1;
							FRect.Y = vPosition;
							FRect.Height = (HeaderBody.BaseLineHeight(Renderer) * 1.2);
							FRect.Width -= Rects[ItemWidth].Width + Formater.Styles.HConvSpace;
							if (Formater.Styles.ColumnHeaders.BrushBackground != null)
								Renderer.DrawRectangle(Formater.Styles.ColumnHeaders.BrushBackground, FRect);
							Renderer.DrawRectangle(Formater.Styles.PenFat, FRect);
							PrintableFormater.AdvancedDrawString(Formater.Styles, Renderer, LoadPack.Translate(this.Formater.RenderCulture, "Total Taxes"), Header.Font, Formater.Styles.ColumnHeaders.BrushForeground, FRect, Formater.Styles.ColumnHeaders.StringFormat);

							Rects[ItemWidth].Y = vPosition;
							Rects[ItemWidth].Height = FRect.Height;
							Renderer.DrawRectangle(Formater.Styles.PenFat, Rects[ItemWidth]);

							// Uses the alignment left by the last body cell, or Far if there were
							// no rows, so the total is right-aligned.
							PrintableFormater.AdvancedDrawString(Formater.Styles, Renderer, string.Format(TVAMask, TotalTVA), Style.Font, Formater.Styles.DefaultStyle.BrushForeground, Rects[ItemWidth], StrFormat);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with a translated message, with the original exception
				// attached as inner exception.
				throw new Exception(LoadPack.Translate("Une erreur s'est produite lors du calcul du talon de TVA"), ex);
			}

			return Result;
		}
	}
}
