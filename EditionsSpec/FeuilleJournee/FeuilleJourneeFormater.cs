/*
 * Renders a one-day cash-register sheet ("feuille de journée") as a printable PDF report through
 * the VReport printable formatter base class. The base class feeds data lines to ControlDataLine
 * and RenderLine, and their levels drive the layout: level 1 selects the journée whose extra data
 * feeds the headers, level 2 draws four summary blocks, level 3 draws a ticket header with its
 * payments, and level 4 draws colour-coded sale lines. Most drawing methods take an Evaluate flag.
 * When it is set they only compute the height they would use, so they must advance Position
 * exactly as the drawing pass does.
 */
using System;
using System.Collections.Generic;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;

namespace EditionsSpec.FeuilleJournee
{
	/// <summary>
	/// Formatter for the FeuilleJournee report. It reads the extra per-journée and per-ticket data
	/// that the report object keeps, keyed by data-line key.
	/// </summary>
	class FeuilleJourneeFormater : PrintableFormater
	{
		/// <summary>
		/// Foreground brushes for sale-line kinds and for payment lines, set in
		/// InitBrushesStylesAndColors. In fax mode they all collapse to the default foreground.
		/// </summary>
		private PdfSharp.Drawing.XBrush
			_ClrNormal,
			_ClrGratuit,
            _ClrRetour,
            _ClrAnnule,
            _ClrDefectueux,
            _ClrReglement;

        /// <summary>
        /// _FormatReglement right-aligns text (used for amounts and payment labels), and
        /// _FormatNormal left-aligns it.
        /// </summary>
        private PdfSharp.Drawing.XStringFormat
            _FormatReglement,
            _FormatNormal;

		/// <summary>
		/// Journée currently being rendered. It is set by BeginRender and by each level-1 line in
		/// ControlDataLine. While it is null, page headers and summary blocks are skipped.
		/// </summary>
		private FeuilleJourneeJourneeData _CurrentJournee = null;
		/// <summary>
		/// Ticket currently being rendered. It is set for each level-3 line in RenderLine and read
		/// by RenderDebit.
		/// </summary>
		private FeuilleJourneeDebitData _CurrentDebit = null;

		public FeuilleJourneeFormater()
		{
		}

		public override string ToString()
		{
            // The localized label is used as the display name of this formatter.
            return LoadResources.LoadPack.Translate("Feuille de journée");
		}

		protected override void InitBrushesStylesAndColors()
		{
			base.InitBrushesStylesAndColors();

			// Styles are rebuilt here with size 10, so the brushes below must be read after this
			// line to pick up the new default foreground.
			Styles = new PrintableFormaterStyles(Report, 10);

			// Outside fax mode each line kind gets its own colour. With the Fax option every brush
			// is the plain foreground, so the output stays monochrome.
			if ((Report.Options & VReport.Constantes.ReportOptions.Fax) != VReport.Constantes.ReportOptions.Fax)
			{
				_ClrNormal=Styles.DefaultStyle.BrushForeground;
				_ClrGratuit = PdfSharp.Drawing.XBrushes.DarkGreen;
				_ClrRetour = PdfSharp.Drawing.XBrushes.DarkOrange;
				_ClrDefectueux = PdfSharp.Drawing.XBrushes.Crimson;
				_ClrAnnule = PdfSharp.Drawing.XBrushes.DarkGray;
                _ClrReglement = PdfSharp.Drawing.XBrushes.RoyalBlue;
			}
			else
			{
				_ClrNormal = Styles.DefaultStyle.BrushForeground;
				_ClrGratuit = _ClrNormal;
				_ClrRetour = _ClrNormal;
				_ClrDefectueux = _ClrNormal;
				_ClrAnnule = _ClrNormal;
                _ClrReglement = _ClrNormal;
			}

            // Far alignment right-aligns amounts against the right edge of their rectangle.
            _FormatReglement = new PdfSharp.Drawing.XStringFormat();
            _FormatReglement.Alignment = PdfSharp.Drawing.XStringAlignment.Far;

            _FormatNormal = new PdfSharp.Drawing.XStringFormat();
            _FormatNormal.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
		}

        protected override ColumnParameter[] GetColumnsToCompose()
		{
            FeuilleJournee report = (FeuilleJournee)Report;

            // Registers a sample "Ticket 999-999999" text as the widest value of the Marque
            // column. RenderDebit writes the ticket label into column 1, which is Marque in the
            // array below, so the column is sized to fit it.
            report._ColumnsDescriber.Marque.BiggestValue.Add(report._ColumnsDescriber.Marque,LoadResources.LoadPack.StringLangFormat(RenderCulture, "Ticket {0}", new string[] { "999-999999" }));

            // The column order matters. RenderDebit addresses columns by index: 0 for the time, 1
            // for the ticket, 2–3 for the client, from 3 for the label and payments, and the last
            // column (MontantReglement) for payment amounts.
            return new ColumnParameter[]
			{
                report._ColumnsDescriber.Vendeur,
                report._ColumnsDescriber.Marque,
                report._ColumnsDescriber.RFS,
                report._ColumnsDescriber.Critere,
                report._ColumnsDescriber.Taille,
                report._ColumnsDescriber.Qte,
                report._ColumnsDescriber.PrixTheorique,
                report._ColumnsDescriber.PrixVente,
                report._ColumnsDescriber.Ecart,
                report._ColumnsDescriber.NatureVente,
                report._ColumnsDescriber.MontantReglement
			};
		}

		public override void BeginRender()
		{
			base.BeginRender();

			// Clears the state left by a previous render before scanning the data set.
			_CurrentJournee = null;
			_CurrentDebit = null;

            FeuilleJournee report = (FeuilleJournee)Report;

			// Preloads the journée of the first level-1 line, so headers drawn on the first page
			// can read it. Only the first level-1 line is examined because of the break.
			foreach (VReport.ReportDatas.DataSetLine Data in ReportDataSet)
			{
				if (Data.Level == 1)
				{
                    if (report._JourneeExtraDatas.ContainsKey(Data.Key)) _CurrentJournee = report._JourneeExtraDatas[Data.Key];

					break;
				}
			}
		}

		/// <summary>
		/// Draws the first-page header. A boxed title sits at the top right, and three
		/// identification lines sit at the left starting from the same top. The returned height
		/// counts only the identification lines plus a 12×VConvSpace gap. It returns 0 and draws
		/// nothing when no journée is selected.
		/// </summary>
		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			if (_CurrentJournee == null)
				return 0;

			double ReturnValue = Position;

			PdfSharp.Drawing.XFont TitleFont = Styles.GetFont(Styles.Headers.FontModifier).Font;

            #region Marque du magasin + titre
            VReport.Formaters.PrintableUtils.PrintableFormaterStyle ExtraTitleStyle = Styles.MainTitle;
            string ExtraTitle = ReportLocalizedName.Trim().ToUpper();
            PdfSharp.Drawing.XFont ExtraTitleFont = Styles.FontCollection.Get(ExtraTitleStyle.FontModifier.GetPFont(Styles.TitleFont));
            // The title may wrap. Its box width is capped at _TitlePageRelativeMaxSize of the page
            // width and raised below to at least _TitlePageRelativeMinSize of it.
            PdfSharp.Drawing.XSize ExtraTitleSize = CorrectSizeWithMultilines(ExtraTitle, ExtraTitleFont, ExtraTitleStyle.StringFormat, PageBounds.Width * _TitlePageRelativeMaxSize, 10);
            double MinimumWidth = PageBounds.Width * _TitlePageRelativeMinSize;

            if (ExtraTitleSize.Width < MinimumWidth) ExtraTitleSize.Width = MinimumWidth;

            float Border = 1f;
            // Adds a vertical padding of 10% of the text height above and below the title, which
            // is included in the rectangle height.
            double VMargin = ExtraTitleSize.Height * 0.1;

            // The rectangle is anchored to the right page edge and shifted right and down by
            // Border. This is done so that a black copy drawn there acts as a one-unit shadow once
            // the rectangle moves back up and left.
            PdfSharp.Drawing.XRect ExtraTitleRectangle = new PdfSharp.Drawing.XRect(PageBounds.Right - ExtraTitleSize.Width - Border, Position + Border, ExtraTitleSize.Width, ExtraTitleSize.Height + 2 * VMargin);

            if (!Evaluate)
            {
                if (ExtraTitleStyle.BrushBackground != null)
                {
                    Renderer.DrawRoundedRectangle(PdfSharp.Drawing.XBrushes.Black, ExtraTitleRectangle, Styles.BoundsForRectangle);
                    ExtraTitleRectangle.X -= Border;
                    ExtraTitleRectangle.Y -= Border;
                    Renderer.DrawRoundedRectangle(ExtraTitleStyle.BrushBackground, ExtraTitleRectangle, Styles.BoundsForRectangle);
                }
                else
                {
                    // Without a background the same one-unit shift is still applied, so the
                    // outline lands at the same place in both cases.
                    ExtraTitleRectangle.X -= Border;
                    ExtraTitleRectangle.Y -= Border;
                }
                
                Renderer.DrawRoundedRectangle(Styles.PenLight, ExtraTitleRectangle, Styles.BoundsForRectangle);
                // Moves the text down by the padding so it sits inside the box.
                ExtraTitleRectangle.Y += VMargin;

                AdvancedMLDrawString(Styles, Renderer, ExtraTitle, ExtraTitleFont, ExtraTitleStyle.BrushForeground, ExtraTitleRectangle, ExtraTitleStyle.StringFormat);
            }
#endregion

            // Restores the top position, so the identification lines are laid out beside the title
            // box rather than under it.
            Position = ReturnValue;

            #region Identification journée
            // Font scale factor applied to the title style. It becomes 0.8 for the shop line,
            // 0.8×0.8 = 0.64 for the date line, and 0.64×0.9 = 0.576 for the currency line.
            double VConvSize = 1;

            VConvSize *= 0.8;
            
            PdfSharp.Drawing.XFont IDJourneFont = Styles.FontCollection.Get(ExtraTitleStyle.FontModifier.MergeWith(new PFontModifier(VConvSize, PdfSharp.Drawing.XFontStyleEx.Bold)).GetPFont(Styles.TitleFont));
            string Etablissement;

            // The shop line is omitted when the journée has no shop, and Position then does not
            // move for it.
            if (_CurrentJournee.Magasin != null)
            {
                Etablissement = LoadResources.LoadPack.StringLangFormat(RenderCulture, "Magasin {0}", _CurrentJournee.Magasin.ToString(Report.UserParams));
                ExtraTitleSize = Renderer.MeasureString(Etablissement, IDJourneFont);
                if (!Evaluate) AdvancedDrawString(Styles, Renderer, Etablissement, IDJourneFont, ExtraTitleStyle.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Left, Position, PageBounds.Width, ExtraTitleSize.Height), _FormatNormal);
                Position += ExtraTitleSize.Height;
            }

            VConvSize *= 0.8;
            IDJourneFont = Styles.FontCollection.Get(ExtraTitleStyle.FontModifier.MergeWith(new PFontModifier(VConvSize, PdfSharp.Drawing.XFontStyleEx.Bold)).GetPFont(Styles.TitleFont));
            Etablissement = LoadResources.LoadPack.StringLangFormat(RenderCulture, "{0}, caisse {1}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.NoCaisse);
            ExtraTitleSize = Renderer.MeasureString(Etablissement, IDJourneFont);
            if (!Evaluate) AdvancedDrawString(Styles, Renderer, Etablissement, IDJourneFont, ExtraTitleStyle.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Left, Position, PageBounds.Width, ExtraTitleSize.Height), _FormatNormal);
            Position += ExtraTitleSize.Height;

            VConvSize *= 0.9;
            IDJourneFont = Styles.FontCollection.Get(ExtraTitleStyle.FontModifier.MergeWith(new PFontModifier(VConvSize, PdfSharp.Drawing.XFontStyleEx.Bold)).GetPFont(Styles.TitleFont));

            if (_CurrentJournee.Magasin != null)
            {
                // The currency name comes from the shop, so without a shop only the journée label
                // is printed.
                Etablissement = LoadResources.LoadPack.StringLangFormat(RenderCulture, "En {0}, {1}", _CurrentJournee.Magasin.Monnaie.Nom, _CurrentJournee.Libelle);
            }
            else
                Etablissement = _CurrentJournee.Libelle;
            
            ExtraTitleSize = Renderer.MeasureString(Etablissement, IDJourneFont);
            if (!Evaluate) AdvancedDrawString(Styles, Renderer, Etablissement, IDJourneFont, ExtraTitleStyle.BrushForeground, new PdfSharp.Drawing.XRect(PageBounds.Left, Position, PageBounds.Width, ExtraTitleSize.Height), _FormatNormal);
            Position += ExtraTitleSize.Height;

            #endregion

            Position += Styles.VConvSpace * 12;

            // The height consumed is measured from the starting position. It does not include the
            // title box height.
            return (Position - ReturnValue);
		}

		/// <summary>
		/// Running header for the following pages. It is one line describing the journée, with shop
		/// and currency added when a shop exists, and it wraps to the page width.
		/// </summary>
		protected override double BeginPageDrawHeader(bool Evaluate, double Position)
		{
			if (_CurrentJournee == null)
				return 0;

            string Etablissement;
            if (_CurrentJournee.Magasin != null)
                Etablissement = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Feuille de journée du {0} pour le magasin {1}, caisse {2}, en {3}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.Magasin.ToString(Report.UserParams), _CurrentJournee.NoCaisse, _CurrentJournee.Magasin.Monnaie.Nom);
            else
                Etablissement = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0}, caisse {1}", _CurrentJournee.Date.ToString("D", RenderCulture), _CurrentJournee.NoCaisse);
			PdfSharp.Drawing.XFont MagFont = Styles.GetFont(Styles.Headers.FontModifier).Font;
			PdfSharp.Drawing.XSize MagSize = CorrectSizeWithMultilines(Etablissement, MagFont, Styles.Headers.StringFormat, PageBounds.Width,Styles.HConvSpace * 2);

			if (!Evaluate)
			{
				double HeaderX = PageBounds.X;
				PdfSharp.Drawing.XStringFormat HeaderFormat = new PdfSharp.Drawing.XStringFormat();
				HeaderFormat.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
				HeaderFormat.Alignment = PdfSharp.Drawing.XStringAlignment.Near;

				// Pages with an odd _NoPage get the header right-aligned at the right edge. The
				// others keep it left-aligned at the left edge, alternating sides from page to
				// page. RenderLine resets _NoPage at each level-2 line.
				if (_NoPage % 2 == 1)
				{
					HeaderX = PageBounds.Right-MagSize.Width;
					HeaderFormat.Alignment = PdfSharp.Drawing.XStringAlignment.Far;
				}

                AdvancedMLDrawString(Styles, Renderer, Etablissement, MagFont, Styles.Headers.BrushForeground, new PdfSharp.Drawing.XRect(HeaderX, Position, MagSize.Width, MagSize.Height), HeaderFormat);
			}

			// The same measured height is returned in both passes, so evaluation and drawing stay
			// in step.
			return MagSize.Height;
		}

		/// <summary>
		/// Returns zero height and draws nothing for this report.
		/// </summary>
		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			return 0;
		}

		protected override bool ControlDataLine(VReport.ReportDatas.DataSetLine DataLine)
		{
            // Switches the current journée at every level-1 line. If the report has no extra data
            // for that key, the journée becomes null, which turns off headers and summary blocks
            // until the next match.
            FeuilleJournee report = (FeuilleJournee)BaseReport;

			if (DataLine.Level==1)
			{
                if (report._JourneeExtraDatas.ContainsKey(DataLine.Key)) _CurrentJournee = report._JourneeExtraDatas[DataLine.Key];
				else _CurrentJournee = null;
			}
			
			return base.ControlDataLine(DataLine);
		}

		/// <summary>
		/// Returns zero height and draws nothing at the end of the edition.
		/// </summary>
		protected override double EndEditionRender(double Position, bool Evaluate)
		{
			return 0;
		}

		/// <summary>
		/// Draws the four summary blocks side by side: statistics, payment modes, turnover and cash
		/// movements. Each block starts at the same top. The tallest one sets a shared height for
		/// the frames, which are drawn last because that height is only known after every block is
		/// laid out. It returns the top gap plus that height.
		/// </summary>
		private double DrawBlocks(double Position,bool Evaluate)
		{
            FeuilleJournee report = (FeuilleJournee)BaseReport;

			// A 4×VConvSpace gap above the blocks is part of the returned height.
			double ReturnValue = Styles.VConvSpace * 4;
			Position += ReturnValue;
			double BlocTopOrigin = Position;
			double BlocTop = Position;
			double MaxHeight = 0;

			PdfSharp.Drawing.XFont TitleFont = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
			PdfSharp.Drawing.XSize TitleSize = Renderer.MeasureString("Yy", TitleFont);

			// Content starts below a title band that is the title text height plus 6×VConvSpace.
			// The band drawn later is only 4×VConvSpace taller than the text, which leaves a small
			// gap above the first line.
			BlocTop = BlocTop + TitleSize.Height + (6 * Styles.VConvSpace);
			int BlocIndex = 0;
			Position = BlocTop;

			PdfSharp.Drawing.XRect TestSize;

			#region Bloc1 Statistiques
			BlocIndex = 0;
			Position=BlocTop;
			TestSize = GetBlockPosition(BlocIndex, Styles.HConvSpace * 2);
			// Averages are computed in double. When there are no tickets with purchases, or no
			// items sold, the division gives infinity or NaN, and DrawBlockLine prints those as
			// zero.
			Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture,"Qté. moyenne")), null, _CurrentJournee.NbVendus/ (double)_CurrentJournee.DebitsAvecAchat.Count );
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Panier moyen")), null, ((double)(_CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde) / _CurrentJournee.DebitsAvecAchat.Count));
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Vente moyenne")), null, ((double)(_CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde) / _CurrentJournee.NbVendus));

			// The separator is drawn one VConvSpace above the current position, which is the
			// spacing DrawBlockLine leaves below each line.
			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);

			Position += Styles.VConvSpace;
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Qté. vendues")), null, _CurrentJournee.NbVendus);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Qté. retours")), null, _CurrentJournee.NbRetours);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Dont défectueux")), null, _CurrentJournee.NbDefectueux);

			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);

			Position += Styles.VConvSpace;
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, Convert.ToString(LoadResources.LoadPack.Translate(RenderCulture, "Nombre de clients différents")), null, _CurrentJournee.ClientsAvecAchat.Count);
			// The first block's height, measured from BlocTopOrigin so the title band is included,
			// seeds MaxHeight. The other blocks only raise it.
			MaxHeight = Position - BlocTopOrigin;
			#endregion

			#region Bloc2 Règlements
			BlocIndex++;
			Position = BlocTop;
			TestSize = GetBlockPosition(BlocIndex, Styles.HConvSpace * 2);
			// The first pass over the payments accumulates totals by behaviour type, masked with
			// Type_Reglement. Change-given payments go into TotalRendus and cash payments into
			// TotalDebitsCredits. A payment with no description is treated as Normal.
			decimal TotalRegl = 0;
			decimal TotalEncaisse = 0;
			decimal TotalRendus = 0;
			decimal TotalDebitsCredits = 0;
			foreach (KeyValuePair<object, FeuilleJourneeJourneeData.Reglement> Regl in _CurrentJournee.Reglements)
			{
				FeuilleJournee.ReglementDesc RD = report.GetReglementDesc(Regl.Key);
                DalvaFen.ComportementReglement Comportement = DalvaFen.ComportementReglement.Normal;

                if (RD != null) Comportement = RD.Comportement;

				if ((Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.eRenduMonnaie)
				{
					TotalRendus += Regl.Value.Amount;
				}
				else if ((Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Espece)
				{
					TotalDebitsCredits += Regl.Value.Amount;
				}
			}

			// The second pass lists each payment with its count. Change-given payments are not
			// listed and not totalled.
			foreach (KeyValuePair<object, FeuilleJourneeJourneeData.Reglement> Regl in _CurrentJournee.Reglements)
			{
				FeuilleJournee.ReglementDesc RD = report.GetReglementDesc(Regl.Key);
				
				Decimal Montant = Regl.Value.Amount;
				int Qty = Regl.Value.Qty;
                
				// The payment whose key converts to 98304 has TotalRendus added to its amount and
				// its count reduced by one. For example, an amount of 500 with count 3 and
				// TotalRendus of −20 is shown as 480 with count 2.
				if (Convert.ToInt64(Regl.Key) == 98304)
				{
					Montant += TotalRendus;
					Qty--;
				}
                DalvaFen.ComportementReglement Comportement = DalvaFen.ComportementReglement.Normal;
                if (RD != null) Comportement = RD.Comportement;

				if ((Comportement & DalvaFen.ComportementReglement.Type_Reglement) != DalvaFen.ComportementReglement.eRenduMonnaie )
				{
                    Position += DrawBlockLine(Position, BlocIndex, Evaluate, RD != null ? RD.Libelle : "", Qty, Montant);

					TotalRegl += Montant;

                    // Only payments whose masked type is Cheque or Espece add to the
                    // cash-collected total. Every listed payment adds to TotalRegl.
                    if ((Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Cheque ||
                        (Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Cheque ||
                        (Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Cheque ||
                        (Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Espece || 
						(Comportement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Espece)
						TotalEncaisse += Montant;
				}
			}

			// Padding is added before and after the two totals so the block height includes it.
			Position += (Styles.VConvSpace * 4);
            Position += DrawBlockTotalLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Total règlements : "), TotalRegl);
			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);
            Position += DrawBlockTotalLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Total encaissé : "), TotalEncaisse);
			Position += (Styles.VConvSpace * 4);
			if ((Position - BlocTopOrigin) > MaxHeight)
				MaxHeight = Position - BlocTopOrigin;
			#endregion

			#region Bloc3 CA
			BlocIndex++;
			Position = BlocTop;
			TestSize = GetBlockPosition(BlocIndex, Styles.HConvSpace * 2);
            // Total turnover adds returns and defective items to the three sales figures. The
            // averages in the first block use only normal, promotion and sale turnover.
            Position += DrawBlockTotalLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Total CA : "), (_CurrentJournee.CA_Normal + _CurrentJournee.CA_Promotion + _CurrentJournee.CA_Solde + _CurrentJournee.CA_Defectueux + _CurrentJournee.CA_Retour));
			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);

			Position += Styles.VConvSpace*4;

            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "dont CA Normal"), null, _CurrentJournee.CA_Normal);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "dont CA Soldes"), null, _CurrentJournee.CA_Solde);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "dont CA Promotions"), null, _CurrentJournee.CA_Promotion);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "dont CA Retours"), null, _CurrentJournee.CA_Retour);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "dont CA Défectueux"), null, _CurrentJournee.CA_Defectueux);

			Position += Styles.VConvSpace * 4;
			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);

			Position += Styles.VConvSpace * 4;
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Mtt. RFS"), null, _CurrentJournee.Amount_RFS);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Mtt. Gratuits"), null, _CurrentJournee.Amount_Gratuit);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Mtt. Soldes"), null, _CurrentJournee.Amount_Solde);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Mtt. Promotions"), null, _CurrentJournee.Amount_Promo);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Mtt. Remises"), null, _CurrentJournee.Amount_Remises);

			if ((Position - BlocTopOrigin) > MaxHeight)
				MaxHeight = Position - BlocTopOrigin;
			#endregion

			#region Bloc4 Mouvements Espece
			BlocIndex++;
			Position = BlocTop;
			TestSize = GetBlockPosition(BlocIndex, Styles.HConvSpace * 2);
            // For example, an opening float of 200, cash of 150 and change of −10 print
            // "Encaissement espèces" as 140. The new float uses cash only: 200 + 150 −
            // RemiseEnBanqueEspece.
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Ancien fond de caisse"), null, _CurrentJournee.FondCaisseInitial);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Frais"), null, TotalRendus);
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Encaissement espèces"), null, (TotalDebitsCredits + TotalRendus));
            Position += DrawBlockLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Remise en banque"), null, _CurrentJournee.RemiseEnBanqueEspece);

			Position += Styles.VConvSpace * 4;
			if (!Evaluate) Renderer.DrawLine(Styles.PenSeparator, TestSize.Left, Position - Styles.VConvSpace, TestSize.Right, Position - Styles.VConvSpace);

			Position += Styles.VConvSpace;
            Position += DrawBlockTotalLine(Position, BlocIndex, Evaluate, LoadResources.LoadPack.Translate(RenderCulture, "Nouveau fond de caisse"), (_CurrentJournee.FondCaisseInitial + TotalDebitsCredits - _CurrentJournee.RemiseEnBanqueEspece));

			if ((Position - BlocTopOrigin) > MaxHeight)
				MaxHeight = Position - BlocTopOrigin;
			#endregion

			#region Titres des blocs
			// Titles and frames are drawn only in the drawing pass. The loop count of 4 must match
			// the number of blocks laid out above.
			if (!Evaluate)
			{
				for (BlocIndex = 0; BlocIndex < 4; BlocIndex++)
				{
					string sBlocTitle;

					switch (BlocIndex)
					{
						case 0:
                            sBlocTitle = LoadResources.LoadPack.Translate(RenderCulture, "Statistiques");
							break;
						case 1:
                            sBlocTitle = LoadResources.LoadPack.Translate(RenderCulture, "Modes de règlements");
							break;
						case 2:
                            sBlocTitle = LoadResources.LoadPack.Translate(RenderCulture, "Chiffres d'affaires");
							break;
						case 3:
                            sBlocTitle = LoadResources.LoadPack.Translate(RenderCulture, "Mouvements de caisse");
							break;
						default:
							sBlocTitle = "";
							break;
					}

					TestSize = GetBlockPosition(BlocIndex,0);

					PdfSharp.Drawing.XRect TitleBackground = new PdfSharp.Drawing.XRect(TestSize.Left, BlocTopOrigin, TestSize.Width, TitleSize.Height+ 4 * Styles.VConvSpace);

					if (Styles.ColumnHeaders.BrushBackground != null) Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, TitleBackground);
					// The outer frame of each block starts at BlocTopOrigin and uses the shared
					// MaxHeight, so all four frames have the same height.
					Renderer.DrawRectangle(Styles.PenFat, new PdfSharp.Drawing.XRect(TestSize.Left, BlocTopOrigin, TestSize.Width, MaxHeight));
					Renderer.DrawLine(Styles.PenFat, TitleBackground.Left, TitleBackground.Bottom, TitleBackground.Right, TitleBackground.Bottom);

					AdvancedDrawString(Styles, Renderer, sBlocTitle, TitleFont, Styles.ColumnHeaders.BrushForeground, TitleBackground, Styles.ColumnHeaders.StringFormat);
				}
			}
			#endregion

			ReturnValue += MaxHeight;

			return ReturnValue;
		}

		/// <summary>
		/// Returns only the horizontal extent of a block. Y and height are 0. The page width minus
		/// three gaps of 3×HConvSpace is split into four equal columns, and Margin is an inner
		/// inset on both sides. Example: width 500 and HConvSpace 1 give a column width of (500 −
		/// 9)/4 = 122.75, and block 2 starts at Left + 245.5 + 6 + Margin.
		/// </summary>
		private PdfSharp.Drawing.XRect GetBlockPosition(int hIndex, double Margin)
		{
			double HMargin = Styles.HConvSpace * 3;
			double testWidth = (PageBounds.Width - HMargin * 3) / 4;
			return new PdfSharp.Drawing.XRect(PageBounds.Left + hIndex * testWidth + hIndex * HMargin + Margin, 0, testWidth - 2 * Margin, 0);
		}

		/// <summary>
		/// Draws a total line with the header right-aligned just left of the value and the value
		/// right-aligned at the block edge in the column-header font. It returns the value height
		/// plus one VConvSpace.
		/// </summary>
		private double DrawBlockTotalLine(double Position, int hIndex, bool Evaluate, string Header, object Value1)
		{
			double HMargin = Styles.HConvSpace * 2;
			PdfSharp.Drawing.XRect Position2 = GetBlockPosition(hIndex, HMargin);
			PdfSharp.Drawing.XFont StandardFont = Styles.GetFont(Styles.DefaultStyle.FontModifier).Font;
			PdfSharp.Drawing.XFont TotalFont = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
			string sValue1;

            // Decimal and double values use a fixed-point format with the user's decimal count.
            // For example, TailleDecimal 2 makes the format "{0:F2}". Other values fall back to
            // ToString.
            if(Value1 is Decimal || Value1 is Double)  sValue1 = string.Format("{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", Value1);
			else sValue1 = Value1.ToString();

            PdfSharp.Drawing.XSize ValueSize = Renderer.MeasureString(sValue1, TotalFont,_FormatNormal);

			if (!Evaluate)
			{
				// The header rectangle is narrowed by the value width plus 4×HConvSpace, so its
				// right-aligned text ends before the value begins.
				AdvancedDrawString(Styles, Renderer, Header, StandardFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(Position2.X, Position, Position2.Width - ValueSize.Width-4*Styles.HConvSpace, ValueSize.Height),_FormatReglement);
				AdvancedDrawString(Styles, Renderer, sValue1, TotalFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(Position2.X, Position, Position2.Width, ValueSize.Height), _FormatReglement);
			}

			return ValueSize.Height + Styles.VConvSpace;
		}

		/// <summary>
		/// Draws a label at the left and a value at the right of a block line. A non-null Value1 is
		/// appended to the label as a count, for example "Carte    (x3)". Height is measured from
		/// the bare header, so both passes return the same height.
		/// </summary>
		private double DrawBlockLine(double Position, int hIndex, bool Evaluate, string Header, object Value1, object Value2)
		{
			double HMargin = Styles.HConvSpace * 2;
			PdfSharp.Drawing.XRect Position2 = GetBlockPosition(hIndex, HMargin);
			PdfSharp.Drawing.XFont StandardFont = Styles.GetFont(Styles.DefaultStyle.FontModifier).Font;
			PdfSharp.Drawing.XSize Size = Renderer.MeasureString(Header, StandardFont, _FormatNormal);

			if (!Evaluate)
			{
				string sHeader = Header;
                if (Value1 != null) sHeader = sHeader + "    (x" + Value1.ToString() + ")";
				AdvancedDrawString(Styles, Renderer, sHeader, StandardFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(Position2.X,Position,Position2.Width,Size.Height),_FormatNormal);

                string sValue2;
                if (Value2 is double)
                {
                    double dValue2 = (double)Value2;

                    // Non-finite doubles are printed as zero in the same fixed-point format, for
                    // example "0.00" with two decimals.
                    if (double.IsInfinity(dValue2) || double.IsNaN(dValue2) || double.IsNegativeInfinity(dValue2) || double.IsPositiveInfinity(dValue2))
                        sValue2 = string.Format("{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", 0);
                    else
                        sValue2 = string.Format("{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", Value2);
                }
                else if (Value2 is decimal)
                {
                    sValue2 = string.Format("{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", Value2);
                }
                else
                    sValue2 = Value2.ToString();
                

				AdvancedDrawString(Styles, Renderer, sValue2, StandardFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(Position2.X,Position,Position2.Width, Size.Height), _FormatReglement);
			}

			return Size.Height+Styles.VConvSpace;
		}

		/// <summary>
		/// Dispatches data lines by level. Level 0 is ignored, and level 1 only closes any open
		/// block, since ControlDataLine already switched the journée. Level 2 draws the summary
		/// blocks, level 3 draws a ticket header, and level 4 draws a coloured detail line through
		/// the base class.
		/// </summary>
		protected override double RenderLine(double Position, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
		{
			_LastAlternateLine = true;
			double TopPosition = Position;

			if (Data.Level == 0)
				return 0;

			// Before any line of level 1 to 3, an open detail block is closed with a horizontal
			// separator and the block markers are reset.
			if (Data.Level < 4)
			{
				if (_StartBlockPosition != 0)
				{
					RenderHSep();
					_StartBlockPosition = 0;
					_LastBlockPosition = 0;
				}
			}

			if (Data.Level == 2)
			{
				if (_CurrentJournee != null)
					Position += DrawBlocks(Position, Evaluate);

				// Resets the page counter read by BeginPageDrawHeader at each level-2 line, which
				// restarts its left/right alternation.
				_NoPage = 0;
			}
			else if (Data.Level == 3)
			{
				// A ticket with no extra data leaves _CurrentDebit null, and RenderDebit then
				// returns 0.
				if (_CurrentJournee != null && _CurrentJournee.Debits.ContainsKey(Data.Key))
					_CurrentDebit = _CurrentJournee.Debits[Data.Key];
				else
					_CurrentDebit = null;

				Position += RenderDebit(Position,Evaluate);
			}
			else if (Data.Level == 4)
			{
                FeuilleJournee report = (FeuilleJournee)BaseReport;

				// The NatureVente cell holds the line kind. Its colour is written into the deepest
				// level's normal style before the base class draws the line. The style keeps that
				// brush until the next level-4 line overwrites it.
				switch ((FeuilleJourneeTypeLigne)Data.ColumnsDatas[report._ColumnsDescriber.NatureVente.DataStockIndex])
				{
					case FeuilleJourneeTypeLigne.Defectueux:
						Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrDefectueux;
						break;
					case FeuilleJourneeTypeLigne.Gratuit:
						Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrGratuit;
						break;
					case FeuilleJourneeTypeLigne.Retour:
						Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrRetour;
						break;
					case FeuilleJourneeTypeLigne.Annule:
						Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrAnnule;
						break;
					default:
						Styles.Levels[Styles.Levels.Length - 1].Normal.BrushForeground = _ClrNormal;
						break;
				}

				Position += base.RenderLine(Position, Data, Evaluate);
			}

			return (Position - TopPosition);
		}

		/// <summary>
		/// Draws a ticket header across the columns: time, ticket number, optional client and
		/// optional label on a second line. Below it come one line per payment, then a light rule
		/// at the top and a heavy rule at the bottom. It returns the height plus one extra
		/// VConvSpace below the heavy rule.
		/// </summary>
		private double RenderDebit(double Position,bool Evaluate)
		{
			if (_CurrentDebit == null)
				return 0;

            FeuilleJournee report = (FeuilleJournee)BaseReport;

			double TopPosition = Position;

			Position += Styles.VConvSpace;

			PdfSharp.Drawing.XFont DefaultStyleFont = Styles.FontCollection.Get(Styles.BaseFont);
			PdfSharp.Drawing.XFont DefaultStyleItalicFont = Styles.FontCollection.Get(Styles.BaseFont.AddStyle(PdfSharp.Drawing.XFontStyleEx.Italic));
			// The height of "Wy" is used as a line height that covers ascenders and descenders.
			PdfSharp.Drawing.XSize Size = Renderer.MeasureString("Wy", DefaultStyleFont, Styles.DefaultStyle.StringFormat);

			if (!Evaluate)
			{
				AdvancedDrawString(Styles, Renderer, _CurrentDebit.HeureDebit, DefaultStyleFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[0].PosX, Position, ColumnsSchema.Columns[0].Width, Size.Height),_FormatNormal);
                AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.StringLangFormat(RenderCulture, "Ticket {0}", _CurrentDebit.NoDebit), DefaultStyleFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[1].PosX, Position, ColumnsSchema.Columns[1].Width, Size.Height), _FormatNormal);
				
				// An empty client name or label skips that text. A non-empty label adds a second
				// line.
				if (_CurrentDebit.ClientNomPrenom != "")
				{
                    AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.StringLangFormat(RenderCulture, "Client {0}", _CurrentDebit.ClientNomPrenom), DefaultStyleItalicFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[2].PosX, Position, ColumnsSchema.Columns[2].Width + ColumnsSchema.Columns[3].Width, Size.Height), _FormatNormal);
				}

				if (_CurrentDebit.Libelle != "")
				{
					Position += Size.Height;
					AdvancedDrawString(Styles, Renderer, _CurrentDebit.Libelle, DefaultStyleFont, Styles.DefaultStyle.BrushForeground, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[3].PosX, Position, ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width - ColumnsSchema.Columns[3].PosX, Size.Height),_FormatNormal);
				}
			}
			else
			{
				// The evaluation pass repeats the label line increment, so the measured height
				// matches the drawn one.
				if (_CurrentDebit.Libelle != "")
					Position += Size.Height;
			}

			// Moves below the ticket line. Payment lines follow, each one line high in both
			// passes.
			Position += Size.Height;
			foreach (KeyValuePair<object, FeuilleJourneeJourneeData.Reglement> R in _CurrentDebit.Reglements)
			{
				if (!Evaluate)
				{
					string RDesc = "";
                    FeuilleJournee.ReglementDesc RD = report.GetReglementDesc(R.Key);
                    if (RD != null) RDesc = RD.Libelle;

					// The payment label is right-aligned in the span from column 3 to the
					// second-to-last column. Its amount is right-aligned in the last column.
					AdvancedDrawString(Styles, Renderer, RDesc, DefaultStyleFont, _ClrReglement, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[3].PosX, Position, ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 2].PosX + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 2].Width - ColumnsSchema.Columns[3].PosX, Size.Height),_FormatReglement);
                    AdvancedDrawString(Styles, Renderer, string.Format("{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", R.Value.Amount), DefaultStyleFont, _ClrReglement, new PdfSharp.Drawing.XRect(ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX, Position, ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width, Size.Height), _FormatReglement);
				}
				Position += Size.Height;
			}

			Position += Styles.VConvSpace;

			if (!Evaluate)
			{
				Renderer.DrawLine(Styles.PenSeparator, PageBounds.Left, TopPosition, PageBounds.Right, TopPosition);
				Renderer.DrawLine(Styles.PenFat, PageBounds.Left, Position, PageBounds.Right, Position);
			}

			// The extra VConvSpace leaves space under the heavy bottom rule before the next line.
			return Position - TopPosition + Styles.VConvSpace;
		}
	}
}
