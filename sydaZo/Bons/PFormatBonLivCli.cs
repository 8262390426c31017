/*
 * Prints customer delivery notes from the data built by BonsLivraisonClient, one bon per parcel: a
 * header with title, sender and recipient blocks and an information text, the detail lines, then a
 * footer with a totals banner, the bon's total line and the shipping cost. ControlDataLine and
 * RenderLine cooperate through shared fields: a level-one line switches _CurrentColis, becomes the
 * pending total and raises _NeedJumpNextPage, and the next non-level-one line handed to RenderLine
 * then reports more than a page of height. BeginRender picks the first total and parcel; while
 * _CurrentColis is null the header and footer draw nothing.
 */
using System;
using System.Collections.Generic;
using VReport;
using VReport.Formaters;
using TemplateObjet;
using TemplateObjet.API;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using LoadResources;
using VReport.ReportDatas;
using sydaZo.GestionCdes;
using VReport.Formaters.PrintableUtils;
using VReport.Constantes;
using VReport.Formaters.PrintableUtils.P;
using System.Text;
using DalvaFen;
using InfosReaders;

namespace sydaZo.Bons
{
    public class PFormatBonLivCli : PrintableFormater
    {
        /// <summary>
        /// Parcel of the bon being printed; supplies order, customer, addresses and shipping cost
        /// to header and footer.
        /// </summary>
        protected Colis _CurrentColis;
        /// <summary>
        /// Total line the footer prints; copied from _PreLastTotal only when a deepest-level line
        /// arrives, so it still holds the previous bon's total until the new bon's details start.
        /// </summary>
        protected DataSetLine _LastTotal = null;
        DataSetLine _PreLastTotal = null;
        /// <summary>
        /// ControlDataLine compares with it so that no page break is raised before the first bon.
        /// </summary>
        DataSetLine _FirstTotal = null;
        /// <summary>
        /// Raised for every level-one line but the first, and cleared by the next other line
        /// RenderLine receives.
        /// </summary>
        bool _NeedJumpNextPage = false;
        /// <summary>
        /// Columns blanked while the bon total line is drawn and restored right after.
        /// </summary>
        List<PColumn> cToHide = new List<PColumn>();
        protected BonsLivraisonClient _bons = null;

        public PFormatBonLivCli(BonsLivraisonClient bons)
        {
            _bons = bons;
        }
        public override string ToString() { return LoadPack.Translate("Bon(s) de livraison"); }

        /// <summary>
        /// SetVisibility with true leaves the column shown and returns it, found by UID; an unknown
        /// UID returns null and is ignored.
        /// </summary>
        protected void AddColumnToHideForTotal(string UID)
        {
            PColumn col = ColumnsSchema.SetVisibility(UID, true);
            if (col != null) cToHide.Add(col);
        }
        /// <summary>
        /// Runs once the column schema exists, so the three text columns can be found and
        /// registered; the total line then keeps only quantity and money columns.
        /// </summary>
        protected override void OnColumnsSchemaComputed()
        {
            base.OnColumnsSchemaComputed();
            AddColumnToHideForTotal("{TAILLE}");
            AddColumnToHideForTotal("{CODE_MODELE}");
            AddColumnToHideForTotal("{DESC_MODELE}");
        }
            

        public override void BeginRender()
        {
            try
            {
                Report.Options |= ReportOptions.NoBeginingSpace;

                // The second data line serves as first total and its key finds the first parcel;
                // any exception, such as a list too short, is caught so rendering still starts
                // with the fields unchanged.
                _FirstTotal = this.DataSetLines[1];
                _LastTotal = this.DataSetLines[1];
                _CurrentColis = _bons.FindColis(_FirstTotal.Key);
            }
            catch { }
            base.BeginRender();
        }

        /// <summary>
        /// Non-empty address lines, then always a "postcode city" line, each ending with a line
        /// break; with Adresse2 and Adresse3 empty the block has two lines.
        /// </summary>
        protected string GetAddrBlock(InfosAdresse Adresse)
        {
            StringBuilder R = new StringBuilder();
            if (Adresse.Adresse1 != String.Empty) R.AppendLine(Adresse.Adresse1);
            if (Adresse.Adresse2 != String.Empty) R.AppendLine(Adresse.Adresse2);
            if (Adresse.Adresse3 != String.Empty) R.AppendLine(Adresse.Adresse3);
            R.AppendLine(Adresse.CodePostal + " " + Adresse.Ville);
            return R.ToString();
        }
        /// <summary>
        /// Same layout as the InfosAdresse overload, for an address held in separate strings.
        /// </summary>
        protected string GetAddrBlock(string Adr1, string Adr2, string Adr3, string CP, string Ville)
        {
            StringBuilder R = new StringBuilder();
            if (Adr1 != String.Empty) R.AppendLine(Adr1);
            if (Adr2 != String.Empty) R.AppendLine(Adr2);
            if (Adr3 != String.Empty) R.AppendLine(Adr3);
            R.AppendLine(CP + " " + Ville);
            return R.ToString();
        }
        /// <summary>
        /// Measures, and draws unless Evaluate is true, a bold name, a multiline address and a
        /// phone line at 0.8 of the base font, returning the height used. Example: name 10, address
        /// 40, phone 10 give 10 + 40 + 4 + 10 = 64, the 4 being a tenth of the address height left
        /// as a gap.
        /// </summary>
        protected double HeaderBlocPut(bool Evaluate, string Name, string Addr, string Tel, double XPos, double Position, double WidthBlock)
        {
            double Count = 0;
            XFont FontNormal = Styles.GetFont(new PFontModifier(0.8)).Font;
            XFont FontTitle = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
            XStringFormat SF = new XStringFormat();
            SF.LineAlignment = XLineAlignment.Center;
            SF.Alignment = XStringAlignment.Near;
            XSize CustSizeP1 = Renderer.MeasureString(Name, FontTitle, SF);
            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, Name, FontTitle, Styles.Headers.BrushForeground, new XRect(XPos, Position,
                    WidthBlock, CustSizeP1.Height), SF);
            Count += CustSizeP1.Height;

            CustSizeP1 = CorrectSizeWithMultilines(Addr, FontNormal, SF, WidthBlock, 0);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, Addr, FontNormal, Styles.Headers.BrushForeground, new XRect(XPos, Position + Count,
                        WidthBlock, CustSizeP1.Height), SF);
            }
            Count += CustSizeP1.Height + (CustSizeP1.Height / 10);

            CustSizeP1 = CorrectSizeWithMultilines(Tel, FontNormal, SF, WidthBlock, 0);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, Tel, FontNormal, Styles.Headers.BrushForeground, new XRect(XPos, Position + Count,
                    WidthBlock, CustSizeP1.Height), SF);
            }

            return Count + CustSizeP1.Height;
        }
        /// <summary>
        /// Titles and blocks start at the page top, shop on the left and customer on the right,
        /// each a quarter page wide; the result is title height plus the taller block, so both
        /// columns fit.
        /// </summary>
        protected virtual double MagasinsHook(bool Evaluate, double Position)
        {
            // Convert.ToInt32 rounds to the nearest whole number: a page 595.3 wide gives 148.825,
            // hence 149.
            double W = Convert.ToInt32(PageBounds.Width / 4);
            double Count = 0;
            string ExpesiteurTag = LoadPack.Translate(this.RenderCulture, "Expéditeur :");

            // draw titles
            XFont FontTitle = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
            XStringFormat SF = new XStringFormat();
            SF.Alignment = XStringAlignment.Near;
            SF.LineAlignment = XLineAlignment.Center;
            XSize CustSizeP1 = Renderer.MeasureString(ExpesiteurTag, FontTitle, SF);
            if (!Evaluate)
            {
                AdvancedDrawString(Styles, Renderer,
                    ExpesiteurTag, FontTitle, Styles.Headers.BrushForeground,
                    new XRect(PageBounds.Left, PageBounds.Top, W, CustSizeP1.Height), SF);
                AdvancedDrawString(Styles, Renderer,
                    LoadPack.Translate(this.RenderCulture, "Destinataire :"), FontTitle, Styles.Headers.BrushForeground,
                    new XRect(PageBounds.Right - W, PageBounds.Top, W, CustSizeP1.Height), SF);
            }
            Count += CustSizeP1.Height + Styles.VConvSpace;

            double S1;
            // Sender block: shop name, the order's web site name in lower case within parentheses,
            // then shop address and phone.
            S1 = HeaderBlocPut(Evaluate, _bons.Magasin.Libelle, "(" + _CurrentColis.Commande.SiteInternet.Nom.ToLower() + ")\r\n" +
                GetAddrBlock(_bons.Magasin.Adresse1, _bons.Magasin.Adresse2, _bons.Magasin.Adresse3, _bons.Magasin.CodePostal,
                    _bons.Magasin.Ville), _bons.Magasin.Telephone, PageBounds.Left, PageBounds.Top + Count, W);

            // The customer's email takes the place the phone has in the sender block.
            double S2 = HeaderBlocPut(Evaluate, _CurrentColis.Commande.Client.Nom.ToUpper() + " " + FormatString.StylePrenom(_CurrentColis.Commande.Client.Prenom), GetAddrBlock(_CurrentColis.AdresseExpedition), _CurrentColis.Commande.Client.Email,
                PageBounds.Right - W, PageBounds.Top + Count, W);
            if (S1 < S2) S1 = S2;
            return Count + S1;
        }
        /// <summary>
        /// The "prepared by" line is added only when the shipping profile is not a group profile;
        /// the order text always follows.
        /// </summary>
        protected virtual string GetInfosTag()
        {
            string R = "";
            if (!_CurrentColis.ProfilExpediteur.IsGroupProfil)
                R = LoadPack.StringLangFormat(this.RenderCulture, "Votre colis a été préparé par : {0}",
                        FormatString.StylePrenom(_CurrentColis.ProfilExpediteur.Username)) + "\n";
            return R + _CurrentColis.Commande.Texte;

        }
        /// <summary>
        /// Centred block 1/2.5 of the page width, e.g. 160 on a 400 wide page, measured with twice
        /// HConvSpace as padding; its height is returned whether drawn or not.
        /// </summary>
        protected virtual double InfosHook(bool Evaluate, double Position)
        {
            double W = PageBounds.Width / 2.5;
            string TXT = GetInfosTag();
            XStringFormat SF = new XStringFormat();
            SF.Alignment = XStringAlignment.Center;
            SF.LineAlignment = XLineAlignment.Center;
            XFont FontAdr = Styles.GetFont(new PFontModifier(1)).Font;
            XSize CustSizeP1 = CorrectSizeWithMultilines(TXT, FontAdr, SF, W, Styles.HConvSpace * 2);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, TXT, FontAdr,
                    Styles.Headers.BrushForeground, new XRect(PageBounds.X + (PageBounds.Width - W) / 2, Position, W, CustSizeP1.Height), SF);
            }
            return CustSizeP1.Height;
        }

        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            if (_CurrentColis == null) return 0;
			
			// register position
			double StartPosition = Position;

            // titre
			_TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = 0.45f;
			// Title set for the current parcel before the base header is drawn.
			ReportLocalizedName = GetTitle();
            double outHaut = base.BeginPageDrawFirstPageHeader(Evaluate, Position);
            // The info text sits under the title, while the address blocks start at the page top;
            // the header height is whichever ends lower, from StartPosition. Example: start 50,
            // title 30, info 20 give 100; top 40 plus blocks 120 give 160; result 110.
            double Position2 = Position + outHaut + InfosHook(Evaluate, Position + outHaut);
            double Position1 = PageBounds.Top + MagasinsHook(Evaluate, Position);
            if (Position1 > Position2) return Position1 - StartPosition; else return Position2 - StartPosition;
        }
        /// <summary>
        /// Returns the height used even when Simulate only measures, so layout and drawing agree.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            if (_CurrentColis == null) return 0;

            double allSize = Position;
            PrintableFontStyle.FontData Font = Styles.GetFont(this.Styles.Levels[0].Normal.FontModifier);
            double HeightTitle = Font.BaseLineHeight(Renderer) + 2 * Styles.VConvSpace;
            Position += Styles.VConvSpace;

            if (!Simulate)
            {
                XRect LRect = new XRect(PageBounds.Left, Position, PageBounds.Width, HeightTitle);
                Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, LRect);
                Renderer.DrawRectangle(Styles.PenFat, LRect);
                AdvancedDrawString(Styles, Renderer,
                    LoadPack.Translate(ReportDataSet.RenderCulture, "TOTAUX DU BON"), Font.Font, 
                    Styles.ColumnHeaders.BrushForeground, LRect, Styles.ColumnHeaders.StringFormat);
            }
            Position += HeightTitle;

            // Reference and text columns are hidden only around the total line, so detail lines
            // keep all columns.
            ColumnsSchema.SetRefVisibility(false);
            foreach (PColumn W in cToHide)
            {
                PColumn C = W;
                C.SetVisibility(C.DataUID, false);
            }
            // base.RenderLine is called directly since this class's RenderLine sends level-one
            // lines back to EndEditionRender.
            Position += base.RenderLine(Position, _LastTotal, Simulate);
            ColumnsSchema.SetRefVisibility(true);
            foreach (PColumn W in cToHide)
            {
                PColumn C = W;
                C.SetVisibility(C.DataUID, true);
            }

            Position += SubLineTotal(Position, Simulate,
                 LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), _CurrentColis.Commande.TotalFraisDePortTTC);
            return Position - allSize;
        }
        /// <summary>
        /// Level-one lines reset the page survey, become the pending total and switch the current
        /// parcel, returning true for all but the first; deepest-level lines promote the pending
        /// total before the base check; other levels return false.
        /// </summary>
        protected override bool ControlDataLine(DataSetLine DataLine)
        {
            if (DataLine.Level == 1)
            {
                // this data (pre - last) is related to a major total but will be displayed in the last
                // pour forcer la remise à zero des compteurs de page
                this.SurveyReset();

                _PreLastTotal = DataLine;
                // load current colis
                _CurrentColis = _bons.FindColis(DataLine.Key);

                // no control on the first total
                if (DataLine == _FirstTotal) return false;

                _NeedJumpNextPage = true;
                return true;
            }
            else if (DataLine.Level == _nbLevels)
            {
                _LastTotal = _PreLastTotal;
                return base.ControlDataLine(DataLine);
            }
            else return false;
        }
        /// <summary>
        /// Level-one lines are drawn as the bon footer instead of a normal line.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            if (Data.Level == 1)
            {
                return EndEditionRender(Position, Evaluate);
            }
            else if (_NeedJumpNextPage)
            {
                // Cleared first so only one jump happens per bon; _NoPage restarts at 0, and one
                // more than the page size means the line cannot fit on the current page.
                _NeedJumpNextPage = false;
                this._NoPage = 0;
                return GetPageSize() + 1;
            }
            else return base.RenderLine(Position, Data, Evaluate);
        }
        /// <summary>
        /// Two boxes 40 mm wide at the right edge, title then value, separated by HConvSpace; the
        /// returned height includes two VConvSpace even when Simulate skips drawing.
        /// </summary>
        protected double SubLineTotal(double Position, bool Simulate, string Title, decimal Amount)
        {
            PrintableFontStyle.FontData Font = Styles.GetFont(this.Styles.Levels[0].Normal.FontModifier);
            double HeightTitle = Font.BaseLineHeight(Renderer) + 2 * Styles.VConvSpace;
            if (!Simulate)
            {
                // define the titles regions
                XUnit OBaseTitle = XUnit.FromMillimeter(40);
                XUnit OBaseValue = XUnit.FromMillimeter(40);

                Position += Styles.VConvSpace;
                XRect LRect = new XRect(PageBounds.Right - OBaseTitle.Point - OBaseValue.Point - Styles.HConvSpace,
                    Position, OBaseValue.Point, HeightTitle);
                Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, LRect);
                Renderer.DrawRectangle(Styles.PenFat, LRect);
                AdvancedDrawString(Styles, Renderer,
                    LoadPack.Translate(ReportDataSet.RenderCulture, Title), Font.Font, Styles.ColumnHeaders.BrushForeground, LRect, Styles.ColumnHeaders.StringFormat);

                LRect = new XRect(PageBounds.Right - OBaseTitle.Point, Position,
                    OBaseTitle.Point, HeightTitle);
                Renderer.DrawRectangle(Styles.PenFat, LRect);
                // With TailleDecimal 2 the format becomes "{0:F2}", so 4.5 prints as 4.50 with the
                // culture's decimal separator.
                AdvancedDrawString(Styles, Renderer,
                    LoadPack.Translate(ReportDataSet.RenderCulture, string.Format(ReportDataSet.RenderCulture, "{0:F" + Report.UserParams.Comportement.TailleDecimal + "}",
                    Amount)), Font.Font, Styles.ColumnHeaders.BrushForeground, LRect, Styles.ColumnHeaders.StringFormat);
            }
            return HeightTitle + 2 * Styles.VConvSpace;
        }
        /// <summary>
        /// Bon number on a second title line; empty when no parcel is current.
        /// </summary>
        protected virtual string GetTitle()
        {
            if (this._CurrentColis != null)
            {
                return LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, "Bon de livraison\nN° {0}", _CurrentColis.CodeColisFormated);
            }
            return "";
        }
    }
}
