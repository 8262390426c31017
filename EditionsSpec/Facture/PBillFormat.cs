/*
 * Renders customer invoices as paged PDF output through PdfSharp, one invoice after another in a
 * single report run. BeginRender indexes the builder's invoices by number and saves the render
 * culture. ControlDataLine watches level-1 data lines, which carry invoice numbers; when the
 * number changes it moves the current invoice into _LastFacture and raises _NeedJumpNextPage.
 * RenderLine then draws the previous invoice's totals box, VAT stub and notes through
 * EndEditionRender, and on the next detail line forces a new page with the page counter reset, so
 * BeginPage draws the first-page header (place and date, client block, logo) for the new invoice,
 * switching culture per client when translation is on. EndPage draws the supplier footer on every
 * page, OnBeforeEndEdition hands the final invoice to the totals, and EndRender restores the
 * culture saved at the start.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.ReportDatas;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Constantes;
using Filters;

namespace EditionsSpec.Facture
{
    public class PBillFormat : PrintableFormater
    {
        /// <summary>
        /// Lookup from invoice number (NoFacture) to invoice, rebuilt by each BeginRender; level-1
        /// data line keys are matched against it as strings.
        /// </summary>
        Dictionary<string, Facture> _Bills = new Dictionary<string, Facture>();

        /// <summary>
        /// Invoice whose pages are being drawn; headers and footers read it, and it is set either
        /// by BeginPage's scan for the first level-1 line or by ControlDataLine when a new invoice
        /// number appears.
        /// </summary>
        Facture _CurrentFacture = null;
        /// <summary>
        /// Invoice whose totals, VAT stub and notes are drawn by EndEditionRender; it lags
        /// _CurrentFacture by one invoice until OnBeforeEndEdition catches it up for the final
        /// invoice.
        /// </summary>
        Facture _LastFacture = null;
        /// <summary>
        /// Culture in force when rendering began, used whenever a client has no culture of its own
        /// or translation is off, and put back by EndRender.
        /// </summary>
        System.Globalization.CultureInfo _OriginalRenderCulture = null;
        /// <summary>
        /// Raised by ControlDataLine when the invoice changes; RenderLine uses it to close the
        /// previous invoice and then force a page break before the next detail line.
        /// </summary>
        bool _NeedJumpNextPage = false;

        /// <summary>
        /// Layout of the totals box, computed at the start of EndEditionRender and read by
        /// TotalLine: _TotalX is the box's left edge, _TotalFW the label column width and _TotalSW
        /// the amount column width, which equals the last schema column's width.
        /// </summary>
        double _TotalX = 0;
        double _TotalFW = 0;
        double _TotalSW = 0;


        public PBillFormat()
            : base()
        {
        }
        
        public override string ToString()
        {
            return LoadResources.LoadPack.Translate("Factures clients");
        }

        /// <summary>
        /// Picks the culture for an invoice: the client's own RenderCulture only when the builder's
        /// Traduire option is on and that culture is set, otherwise the culture saved in
        /// BeginRender. A null invoice also yields the saved culture.
        /// </summary>
        protected System.Globalization.CultureInfo GetCulture(Facture Facture)
        {
            if (Facture != null &&
                ((BillingLikeBuilder)this.Report).OptionsFactures.Traduire)
            {
                if (Facture.Client.RenderCulture != null)
                    return Facture.Client.RenderCulture;
            }
            return this._OriginalRenderCulture;
        }

        public override void BeginRender()
        {
            // Invoices are indexed by number; when two share a NoFacture the first one in the
            // builder's list is kept and later ones are ignored.
            this._Bills.Clear();

            foreach (Facture aBill in ((BillingLikeBuilder)Report).Bills)
                if(!this._Bills.ContainsKey(aBill.NoFacture))
                    this._Bills.Add(aBill.NoFacture, aBill);

            // Saved before any page changes ReportDataSet's culture, so EndRender can restore it
            // after per-client switches.
            this._OriginalRenderCulture = ReportDataSet.RenderCulture;
            this._CurrentFacture = null;
            this._LastFacture = null;

            // The schema-switch flags are adjusted before base.BeginRender runs.
            Report.Options &= ~ReportOptions.SwitchSchemaBeforeFooterMes;
            Report.Options |= ReportOptions.SwitchSchemaBeforeStatistics;
            
            base.BeginRender();
        }

        public override void EndRender()
        {
            base.EndRender();
            // BeginPage may have switched the data set to a client's culture; restoring here
            // leaves the data set as it was found.
            ReportDataSet.RenderCulture = _OriginalRenderCulture;
        }

        protected override void InitBrushesStylesAndColors()
        {
            base.InitBrushesStylesAndColors();
        }

        /// <summary>
        /// Builds the postal block line by line, skipping empty fields. Postal code and city share
        /// one line (code, a space, then the city in upper case); the province, title-cased and
        /// followed by a comma, is only written in front of a non-empty country. Example: CP
        /// "75001", Ville "Paris", Pays "France", Province "" gives "75001 PARIS" then "FRANCE".
        /// </summary>
        protected string GetAddrBlock(Facture.ContactFacture Contact)
        {
            StringBuilder result = new StringBuilder();

            if (Contact.Adresse1 != "")
                result.AppendLine(Contact.Adresse1);

            if (Contact.Adresse2 != "")
                result.AppendLine(Contact.Adresse2);

            if (Contact.Adresse3 != "")
                result.AppendLine(Contact.Adresse3);

            // No line break after the postal code, so the city follows on the same line.
            if (Contact.CP != "")
            {
                result.Append(Contact.CP);
                result.Append(" ");
            }

            if (Contact.Ville != "")
                result.AppendLine(Contact.Ville.ToUpper());

            if (Contact.Pays != "")
            {
                // The province only appears when a country is given; with an empty country it is
                // dropped even if set.
                if (Contact.Province != "")
                {
                    result.Append(TemplateObjet.API.FormatString.StylePrenom(Contact.Province));
                    result.Append(", ");
                }
                result.AppendLine(Contact.Pays.ToUpper());
            }

            return result.ToString();
        }

        /// <summary>
        /// Telephone and fax go on one line, each behind a localized label and followed by a space,
        /// with numbers formatted from the user parameters; the e-mail, when present, starts a new
        /// line. All three empty gives an empty string.
        /// </summary>
        protected string GetTelBlock(Facture.ContactFacture Contact)
        {
            string result = "";

            string aTelephone = Contact.Tel1;

            if (aTelephone != "")
                result += LoadResources.LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, "Tel.: {0}", DalvaFen.ProcedureFormatage.DisplayNumber(Report.UserParams, aTelephone)) + " ";

            aTelephone = Contact.Fax;
            if (aTelephone != "")
                result += LoadResources.LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, "Fax.: {0}", DalvaFen.ProcedureFormatage.DisplayNumber(Report.UserParams, aTelephone)) + " ";

            aTelephone = Contact.Email;
            if (aTelephone != "")
                result += "\n" + aTelephone;

            return result;
        }

        /// <summary>
        /// Draws or, with Evaluate true, only measures one contact block at XPos: the name (title
        /// prefixed when given) in bold at 1.2 times the base size, then the address and phone text
        /// wrapped to WidthBlock. Returns the block height; measuring and drawing take the same
        /// path, so the evaluated height matches the drawn one.
        /// </summary>
        protected double HeaderBlocPut(bool Evaluate, string Title, string Name, string Addr, string Tel, double XPos, double Position, double WidthBlock)
        {
            if (Title != "")
                Name = Title + " " + Name;

            double result = 0;


            // NameFont is the regular 1.2 font used for address and phone lines; BlackFont is its
            // bold variant used for the name.
            XFont NameFont = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(1.2)).Font;
            XFont BlackFont = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(1.2, XFontStyle.Bold)).Font;

            XStringFormat format = new XStringFormat();
            format.LineAlignment = XLineAlignment.Center;
            format.Alignment = XStringAlignment.Near;

            XSize aSize = this.Renderer.MeasureString(Name, BlackFont, format);

            if (!Evaluate)
                AdvancedDrawString(this.Styles, this.Renderer, Name, BlackFont, this.Styles.DefaultStyle.BrushForeground, new XRect(XPos, Position, WidthBlock, aSize.Height), format);

            result += aSize.Height;

            // The address may span several lines, so its height comes from the multiline
            // correction for the block width rather than a single MeasureString.
            aSize = this.CorrectSizeWithMultilines(Addr, NameFont, format, WidthBlock, -1);

            if (!Evaluate)
            {
                AdvancedMLDrawString(this.Styles, this.Renderer, Addr, NameFont, this.Styles.DefaultStyle.BrushForeground, new XRect(XPos, Position + result, WidthBlock, aSize.Height), format);
            }

            // A gap of a tenth of the address height separates the address from the phone lines;
            // with an address 50 high the phones start 55 below the end of the name.
            result += (aSize.Height + aSize.Height / 10);

            aSize = this.CorrectSizeWithMultilines(Tel, NameFont, format, WidthBlock, -1);

            if (!Evaluate)
            {
                AdvancedMLDrawString(this.Styles, this.Renderer, Tel, NameFont, this.Styles.DefaultStyle.BrushForeground, new XRect(XPos, Position + result, WidthBlock, aSize.Height), format);
            }

            return result + aSize.Height;
        }

        /// <summary>
        /// Draws the client's contact block from IdealX to the right page edge and returns its
        /// height; virtual so a subclass can lay out the client part differently.
        /// </summary>
        protected virtual double ClientsHook(bool Evaluate, double Position, double IdealX)
        {
            string aTitle = TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Client.Titre);

            // With no title on file and the TitreMixe option on, a localized generic title is used
            // instead.
            if (aTitle == "" && ((BillingLikeBuilder)Report).OptionsFactures.TitreMixe)
                aTitle = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "M. ou Mme.");

            // The name is the title-cased first name followed by the last name in upper case.
            return this.HeaderBlocPut(Evaluate,
                                //Titre
                                aTitle,
                                //Nom:
                                TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Client.Prenom) + " " + _CurrentFacture.Client.Nom.ToUpper(),
                                //Adressse:
                                this.GetAddrBlock(_CurrentFacture.Client),
                                //Telephones:
                                this.GetTelBlock(_CurrentFacture.Client),
                                //IdealX
                                IdealX,
                                //Position
                                Position,
                                //Width
                                PageBounds.Right - IdealX);
        }

        /// <summary>
        /// Prepares every page: makes sure a current invoice is known, applies that invoice's
        /// culture, resets Position to the page top and draws the first-page or the standard
        /// header. Returns the header height plus 8 points, or 0 when no invoice can be found, in
        /// which case no header is drawn.
        /// </summary>
        protected override double BeginPage(bool Evaluate, ref double Position)
        {
            // Before ControlDataLine has seen any invoice, the current invoice is taken from the
            // first level-1 line of the data set.
            if (_CurrentFacture == null)
            {
                foreach (DataSetLine dsLine in this.DataSetLines)
                {
                    if (dsLine.Level == 1)
                    {
                        if (_Bills.ContainsKey(dsLine.Key.ToString()))
                            _CurrentFacture = _Bills[dsLine.Key.ToString()];
                        // The scan stops at the first level-1 line whether or not its key is a
                        // known invoice, so an unknown first key leaves _CurrentFacture null.
                        break;
                    }
                }

                if (_CurrentFacture == null)
                    return 0;
            }

            System.Globalization.CultureInfo aCulture = this.GetCulture(_CurrentFacture);

            // Changing culture before the headers are drawn makes the header's dates, labels and
            // numbers use the client's culture.
            if (aCulture != ReportDataSet.RenderCulture)
                ReportDataSet.ChangeCulture(aCulture);

            _StartBlockPosition = 0;

            Position = this.PageBounds.Y;

            // Any _NoPage not above 1 gets the first-page header; RenderLine sets _NoPage to 0
            // when a new invoice starts, so each invoice opens with its own first-page layout.
            if (_NoPage > 1)
                Position += BeginPageDrawHeader(Evaluate, Position);
            else
                Position += this.BeginPageDrawFirstPageHeader(Evaluate, Position);

            Position += 8;

            // The returned height is measured from the page top, not from the Position value
            // passed in, since Position was reset above.
            return Position - this.PageBounds.Y;
        }

        /// <summary>
        /// Draws the heading repeated on every page: the invoice title built from FactureTypeName
        /// with the invoice number, a small-print block with the currency, optional due date and
        /// client references, and a right-aligned page number. Returns the height consumed from
        /// Position.
        /// </summary>
        protected override double BeginPageDrawHeader(bool Evaluate, double Position)
        {
            double result = Position;

            XFont fNormal = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(1)).Font;
            XFont fTitle = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(2, XFontStyle.Bold)).Font;

            // FactureTypeName is used as a localized format template whose {0} receives the
            // invoice number.
            string aString = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, _CurrentFacture.FactureTypeName, _CurrentFacture.NoFacture);
            XSize aSize = base.Renderer.MeasureString(aString, fTitle);
            XStringFormat format; //à mettre à jour à chaque utilisation

            if (!Evaluate)
            {
                format = new XStringFormat();
                format.Alignment = XStringAlignment.Near;

                AdvancedMLDrawString(this.Styles, this.Renderer, aString, fTitle, this.Styles.DefaultStyle.BrushForeground, new XRect(new XPoint(PageBounds.Left, Position), new XSize(PageBounds.Width, aSize.Height)), format);
            }

            Position += aSize.Height;


            //Monnaie utilisée
            XFont fSmall = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(0.9)).Font;

            string aMonnaieDescription = LoadResources.LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, _CurrentFacture.FactureMonnaieDescription, TemplateObjet.API.FormatString.Style(_CurrentFacture.MonnaieDeviseLibelle));
            aMonnaieDescription += "\n";

            // The due date is printed when the invoice asks for it always, or only when there is a
            // positive amount left to pay; a NetAPayer of 0 with IfAmount hides it.
            if (_CurrentFacture.ExiDateShow == Facture.ExiDateVisibility.Always ||
               (_CurrentFacture.ExiDateShow == Facture.ExiDateVisibility.IfAmount && _CurrentFacture.NetAPayer > 0) )
            {
                // Without a custom template for the due date line, a default localized sentence is
                // used; either way the date is formatted as a short date in the render culture.
                if (_CurrentFacture.ExiDateTypeName == null || _CurrentFacture.ExiDateTypeName == "")
                    aMonnaieDescription += LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Le règlement de cette facture est exigible au plus tard le : {0}", _CurrentFacture.DateExigible.ToString("d", ReportDataSet.RenderCulture)) + "\n";
                else
                    aMonnaieDescription += LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, _CurrentFacture.ExiDateTypeName, _CurrentFacture.DateExigible.ToString("d", ReportDataSet.RenderCulture)) + "\n";
            }

            // The client's Notes are printed as the customer reference; an empty value drops that
            // sentence.
            if (_CurrentFacture.Client.Notes != "")
                aMonnaieDescription += LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Vos références client, à rappeler dans toute correspondance : {0}", _CurrentFacture.Client.Notes);

            aSize = base.Renderer.MeasureString(aMonnaieDescription, fSmall);

            if (!Evaluate)
            {
                format = new XStringFormat();
                format.Alignment = XStringAlignment.Near;

                AdvancedMLDrawString(this.Styles, this.Renderer, aMonnaieDescription, fSmall, this.Styles.DefaultStyle.BrushForeground, new XRect(new XPoint(PageBounds.Left, Position), new XSize(PageBounds.Width, aSize.Height)), format);
            }

            Position += aSize.Height;
            
            // The page number comes from _NoPage, which restarts for each invoice, so numbering is
            // per invoice.
            aString = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Page {0}", _NoPage);
            aSize = base.Renderer.MeasureString(aString, fNormal);

            if (!Evaluate)
            {
                format = new XStringFormat();
                format.Alignment = XStringAlignment.Far;

                AdvancedMLDrawString(this.Styles, this.Renderer, aString, fNormal, this.Styles.DefaultStyle.BrushForeground, new XRect(new XPoint(PageBounds.Left, Position), new XSize(PageBounds.Width, aSize.Height)), format);
            }

            Position += aSize.Height;

            return Position - result;
        }

        /// <summary>
        /// Draws the first page's top section: place and date at the right, the client block under
        /// it starting 40 mm from the top, an optional logo on the left sized to that area, a short
        /// horizontal line in the left margin at 94 mm, then the standard heading. Returns the
        /// height consumed from the incoming Position.
        /// </summary>
        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            XFont fNormal = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(1)).Font;

            double result = Position;

            // Sets the report's localized name to the same invoice title the heading shows, so it
            // follows the current invoice.
            ReportLocalizedName = GetTitle();

            string aString = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0}, le {1}", TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Fournisseur.Ville), _CurrentFacture.DateCreation.ToString("d", ReportDataSet.RenderCulture));
            XSize aSize = base.Renderer.MeasureString(aString, fNormal);

            // The right-hand column starts at five eighths of the printable width, pulled left
            // when the place-and-date text would overflow. Example: Left 50, Width 500 gives
            // 362.5; a text 220 wide with Right 550 moves it to 330, and aSize.Width becomes 280.
            double addrPosition = this.PageBounds.Left + this.PageBounds.Width * 5 / 8;
            if (addrPosition > this.PageBounds.Right - aSize.Width)
            {
                addrPosition = this.PageBounds.Right - aSize.Width;
                aSize.Width = addrPosition - this.PageBounds.Left;
            }

            XStringFormat format; //à mettre à jour à chaque utilisation

            if (!Evaluate)
            {
                format = new XStringFormat();
                format.Alignment = XStringAlignment.Near;

                AdvancedMLDrawString(this.Styles, this.Renderer, aString, fNormal, this.Styles.DefaultStyle.BrushForeground, new XRect(new XPoint(addrPosition, Position), new XSize(PageBounds.Right - addrPosition, aSize.Height)), format);

                // Raie horiz.
                XPoint lFrom = new XPoint(0, XUnit.FromMillimeter(94).Point);
                // This line runs from the sheet's left edge (x = 0) to seven tenths of the left
                // margin, at 94 mm from the top.
                base.Renderer.DrawLine(this.Styles.PenLight, lFrom, new XPoint(this.PageBounds.Left * 7 / 10, lFrom.Y));
            }

            // Position is set to an absolute 40 mm rather than advanced from the date line, so the
            // client block always starts at the same height.
            Position = XUnit.FromMillimeter(40).Point;

            //Les infos client
            Position += this.ClientsHook(Evaluate, Position, addrPosition);

            // Two heights of the date line are left as spacing below the client block before the
            // heading.
            Position += aSize.Height * 2;
            // Fin de la partie client

            if (!Evaluate && _CurrentFacture.Fournisseur.Logo != null)
            {
                // The logo area spans from the page's top-left corner to just before the
                // right-hand column, and down to the bottom of the client block.
                XRect aLogoRect = new XRect(this.PageBounds.Left, this.PageBounds.Top, addrPosition - this.PageBounds.Left - Styles.HConvSpace, Position - this.PageBounds.Top);

                // The logo is fitted without distortion: if scaling to the area's height keeps it
                // narrow enough, the width shrinks; otherwise the height shrinks to fit the width.
                // Example: area 200 by 150 and a 400 by 100 pixel logo give ratio 4, a needed
                // width of 600, so the height becomes 50.
                double ratio = (double) _CurrentFacture.Fournisseur.Logo.PixelWidth / _CurrentFacture.Fournisseur.Logo.PixelHeight;

                double Width_in_check = aLogoRect.Height * ratio;

                if (Width_in_check < aLogoRect.Width)
                {
                    aLogoRect.Width = Width_in_check;
                }

                else
                {
                    aLogoRect.Height = aLogoRect.Width / ratio;
                }
                Renderer.DrawImage(_CurrentFacture.Fournisseur.Logo, aLogoRect);
            }

            // The standard heading follows the client part, so the first page shows both.
            Position += BeginPageDrawHeader(Evaluate, Position);

            return Position - result;
        }

        /// <summary>
        /// Builds and draws the supplier footer at the page bottom and returns its total height.
        /// The text has up to three lines: title and name (plus the supplier Notes when
        /// MontrerSIRET is on), the address parts joined by " - ", and the contact items joined by
        /// " - ". With no current invoice the text is empty but both margins are still reserved.
        /// </summary>
        protected override double EndPage(bool Evaluate)
        {
            PrintableFontStyle.FontData FooterFont = this.Styles.GetFont(this.Styles.Headers.FontModifier);

            // The margin is half a footer line height plus two vertical spaces; a line height of
            // 10 with VConvSpace 2 gives 9. One margin is counted in result and one more in the
            // returned value.
            double aMargin = FooterFont.BaseLineHeight(base.Renderer) / 2 + Styles.VConvSpace * 2;
            double result = aMargin;

            StringBuilder aStringBuilderFooterCenter = new StringBuilder();

            // Every Fournisseur field below is only read when an invoice is current.
            if (_CurrentFacture != null)
            {
                if (_CurrentFacture.Fournisseur.Titre != "")
                {
                    aStringBuilderFooterCenter.Append(TemplateObjet.API.FormatString.Style(_CurrentFacture.Fournisseur.Titre));
                    aStringBuilderFooterCenter.Append(" ");
                }
                aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.Nom.ToUpper());

                if (((BillingLikeBuilder)Report).OptionsFactures.MontrerSIRET)
                {
                    aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.Notes);
                }

                aStringBuilderFooterCenter.AppendLine();
                aStringBuilderFooterCenter.Append(TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse1));

                if (_CurrentFacture.Fournisseur.Adresse2 != "")
                {
                    aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse2));
                }
                if (_CurrentFacture.Fournisseur.Adresse3 != "")
                {
                    aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse3));
                }
                // Postal code and city are separated by a plain space, while the other address
                // parts use " - ".
                if (_CurrentFacture.Fournisseur.CP != "")
                {
                    aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.CP.ToUpper());
                }
                if (_CurrentFacture.Fournisseur.Ville != "")
                {
                    aStringBuilderFooterCenter.Append(" ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.Ville.ToUpper());
                }

                if (_CurrentFacture.Fournisseur.Pays != "")
                {
                    aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.Pays.ToUpper());
                }
                // The province is added in parentheses after the country, even when the country is
                // empty.
                if (_CurrentFacture.Fournisseur.Province != "")
                {
                    aStringBuilderFooterCenter.Append(" (");
                    aStringBuilderFooterCenter.Append(TemplateObjet.API.FormatString.StylePrenom(_CurrentFacture.Fournisseur.Province));
                    aStringBuilderFooterCenter.Append(" )");
                }

                aStringBuilderFooterCenter.AppendLine();

                // Tracks whether a contact item has been written on the third line, so " - " only
                // goes between items and never before the first.
                bool isFirstItemInLine = true;

                if (_CurrentFacture.Fournisseur.Tel1 != "")
                {
                    aStringBuilderFooterCenter.Append(LoadResources.LoadPack.Translate("Tél.:"));
                    aStringBuilderFooterCenter.Append(" ");
                    aStringBuilderFooterCenter.Append(DalvaFen.ProcedureFormatage.DisplayNumber(Report.UserParams, _CurrentFacture.Fournisseur.Tel1));
                    isFirstItemInLine = false;
                }
                if (_CurrentFacture.Fournisseur.Fax != "")
                {
                    if (!isFirstItemInLine)
                        aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(LoadResources.LoadPack.Translate("Fax.:"));
                    aStringBuilderFooterCenter.Append(" ");
                    aStringBuilderFooterCenter.Append(DalvaFen.ProcedureFormatage.DisplayNumber(Report.UserParams, _CurrentFacture.Fournisseur.Fax));
                    isFirstItemInLine = false;
                }

                if (_CurrentFacture.Fournisseur.WebSite != "")
                {
                    if (!isFirstItemInLine)
                        aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.WebSite.ToLower());
                    isFirstItemInLine = false;
                }

                if (_CurrentFacture.Fournisseur.Email != "")
                {
                    if (!isFirstItemInLine)
                        aStringBuilderFooterCenter.Append(" - ");
                    aStringBuilderFooterCenter.Append(_CurrentFacture.Fournisseur.Email.ToLower());
                    isFirstItemInLine = false;
                }
            }
            string aString = aStringBuilderFooterCenter.ToString();
            // Height is measured for the full printable width with the multiline correction, so
            // wrapped footer text raises the footer.
            XSize aSize = this.CorrectSizeWithMultilines(aString, FooterFont.Font, this.Styles.DefaultStyle.StringFormat, PageBounds.Width, 10);

            result += aSize.Height;

            if (!Evaluate)
            {
                // Drawing starts two margins plus the text height above the bottom; the separator
                // line sits half a margin lower and the text half a margin below that, which
                // leaves the text ending one margin above PageBounds.Bottom.
                double aBottomLine = PageBounds.Bottom - result - aMargin;
                XStringFormat format = new XStringFormat();

                format.Alignment = XStringAlignment.Center;

                aBottomLine += aMargin / 2;

                base.Renderer.DrawLine(this.Styles.PenLight, new XPoint(PageBounds.Left, aBottomLine), new XPoint(PageBounds.Right, aBottomLine));

                aBottomLine += aMargin / 2;

                AdvancedMLDrawString(this.Styles, this.Renderer, aString, FooterFont.Font, this.Styles.DefaultStyle.BrushForeground, new XRect(new XPoint(PageBounds.Left, aBottomLine), new XSize(PageBounds.Width, aSize.Height)), format);
            }

            return result + aMargin;
        }

        /// <summary>
        /// Adds one row to the totals box at Position: a label right-aligned in the label column
        /// and the amount right-aligned in the amount column, over the column-header background,
        /// with a light rule under the row. Light rows use an italic font. Position advances by the
        /// row height in simulation too, so measuring and drawing give the same heights. Relies on
        /// the _Total fields set by EndEditionRender.
        /// </summary>
        protected void TotalLine(ref double Position, string Txt, decimal Total, bool Light, bool Simulate)
        {
            PrintableFontStyle.FontData TotalFont = this.Styles.GetFont(this.Styles.Levels[0].Normal.FontModifier);
            if(Light)
                TotalFont = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(XFontStyle.Italic));

            XStringFormat format = new XStringFormat();
            format.Alignment = XStringAlignment.Far;
            format.LineAlignment = XLineAlignment.Center;

            XSize aSize = this.CorrectSizeWithMultilines(Txt, TotalFont.Font, format, this._TotalFW, 10);
            // Row height is the wrapped label height plus 2.5 vertical spaces of padding.
            aSize.Height += Styles.VConvSpace * 2.5;

            aSize.Width = _TotalFW;

            if (!Simulate)
            {
                // The background reaches half a horizontal space past the label column, to the
                // separator EndEditionRender draws between label and amount.
                XRect aRect = new XRect(this._TotalX, Position, aSize.Width + Styles.HConvSpace / 2, aSize.Height);

                if (this.Styles.ColumnHeaders.BrushBackground != null)
                    base.Renderer.DrawRectangle(this.Styles.ColumnHeaders.BrushBackground, aRect);

                // The text rectangle is pulled in from the right and moved down by 1.25 vertical
                // spaces, half of the padding added to the height.
                aRect.Width -= Styles.HConvSpace;
                aRect.Y += Styles.VConvSpace * 1.25;


                AdvancedMLDrawString(this.Styles, base.Renderer, Txt, TotalFont.Font, this.Styles.DefaultStyle.BrushForeground, aRect, format);

                // The amount is formatted with group separators and the user's decimal count in
                // the render culture; with TailleDecimal 2, 1234.5 becomes "1,234.50" under en-US.
                string aString = String.Format(this.ReportDataSet.RenderCulture, "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}", Total);
                aRect = new XRect(PageBounds.Right - _TotalSW, Position, _TotalSW - Styles.HConvSpace, aSize.Height);

                base.Renderer.DrawString(aString, TotalFont.Font, this.Styles.DefaultStyle.BrushForeground, aRect, format);

                base.Renderer.DrawLine(this.Styles.PenLight, new XPoint(_TotalX, Position + aSize.Height), new XPoint(PageBounds.Right, Position + aSize.Height));
            }

            Position += aSize.Height;
        }

        /// <summary>
        /// Draws the end of an invoice for _LastFacture: the totals box, the VAT stub below it and
        /// the builder's optional notes. Returns the height used, or 1.0 when there is no previous
        /// invoice. Simulate measures without drawing and must yield the same height.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            if (_LastFacture == null)
                return 1.0;

            // The leading vertical space lies before aStartLine, so it is added back to the
            // returned height.
            Position += Styles.VConvSpace;

            double aStartLine = Position;
            RepGestionBase.Utilitaire.TacheCron.CronArgsFactures aBillOption = ((BillingLikeBuilder)this.Report).OptionsFactures;

            // The amount column matches the schema's last column; the label column takes what is
            // left of 40% of the page width, or 50%, or the full width. Example: width 500 and
            // last column 80 give a label width of 120; a last column of 250 falls through to 250.
            _TotalSW = this.ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width;
            _TotalFW = PageBounds.Width / 2.5 - _TotalSW;
            if (_TotalFW <= 0)
            {
                _TotalFW = PageBounds.Width / 2 - _TotalSW;
                if (_TotalFW <= 0)
                    _TotalFW = PageBounds.Width - _TotalSW;
            }
            // The box is right-aligned: its left edge sits the two column widths left of the right
            // page edge.
            _TotalX = PageBounds.Right - _TotalFW - _TotalSW;
            
            // Without UseTTC the rows read: total before tax, shipping, VAT, total with tax,
            // optional second-currency equivalent; with UseTTC: shipping, total with tax, optional
            // equivalent, then the included VAT.
            if (!aBillOption.UseTTC)
            {
                TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Total H.T."), _LastFacture.ConvertToDevise(_LastFacture.TotalHT, Report.UserParams.Comportement.TailleDecimal), false, Simulate);
            }

            if (aBillOption.UseTTC)
            {
                if (_LastFacture.FraisDePort != 0)
                    TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), _LastFacture.ConvertToDevise(_LastFacture.FraisDePort, Report.UserParams.Comportement.TailleDecimal), false, Simulate);

                TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Total T.T.C."), _LastFacture.ConvertToDevise(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal), false, Simulate);

                // A second-currency equivalent is only shown when the option is on, the second
                // currency has a label and the total is not zero; it is converted with the
                // invoice's exchange parity and drawn as a light row.
                if (((BillingLikeBuilder)this.Report).OptionsFactures.EquivSecondeMonnaie && _LastFacture.Monnaie2ndLibelle != "" && _LastFacture.TotalGeneralTTC != 0)
                    TotalLine(ref Position, LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}", TemplateObjet.API.FormatString.Style(_LastFacture.Monnaie2ndLibelle)), _LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal), true, Simulate);

                TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Dont T.V.A."), _LastFacture.ConvertToDevise(_LastFacture.TotalTVA, Report.UserParams.Comportement.TailleDecimal), false, Simulate);
            }
            else
            {
                if (_LastFacture.FraisDePort != 0)
                    TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), _LastFacture.ConvertToDevise(_LastFacture.FraisDePort, Report.UserParams.Comportement.TailleDecimal), false, Simulate);

                TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "T.V.A."), _LastFacture.ConvertToDevise(_LastFacture.TotalTVA, Report.UserParams.Comportement.TailleDecimal), false, Simulate);
                TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Total T.T.C."), _LastFacture.ConvertToDevise(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal), false, Simulate);

                if (((BillingLikeBuilder)this.Report).OptionsFactures.EquivSecondeMonnaie && _LastFacture.Monnaie2ndLibelle != "" && _LastFacture.TotalGeneralTTC != 0)
                    TotalLine(ref Position, LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}", TemplateObjet.API.FormatString.Style(_LastFacture.Monnaie2ndLibelle)), _LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal), true, Simulate);
            }

            // Each payment is a light, italic line listed before the net due. The date uses
            // RenderCulture, like the other dates.
            if (_LastFacture.Reglements.Count > 0)
            {
                foreach (Facture.DetailReg aReg in _LastFacture.Reglements)
                {
                    TotalLine(ref Position, LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Payé le {0}, par {1}", aReg.Date.ToString("d", ReportDataSet.RenderCulture), aReg.Reglement), _LastFacture.ConvertToDevise(aReg.Montant, Report.UserParams.Comportement.TailleDecimal), true, Simulate);
                }
            }

            // The amount still due closes the box, followed by its own optional second-currency
            // equivalent under the same three conditions.
            TotalLine(ref Position, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Net à payer"), _LastFacture.ConvertToDevise(_LastFacture.NetAPayer, Report.UserParams.Comportement.TailleDecimal), false, Simulate);
            
            if (((BillingLikeBuilder)this.Report).OptionsFactures.EquivSecondeMonnaie && _LastFacture.Monnaie2ndLibelle != "" && _LastFacture.NetAPayer != 0)
                TotalLine(ref Position, LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}", TemplateObjet.API.FormatString.Style(_LastFacture.Monnaie2ndLibelle)), _LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.NetAPayer, Report.UserParams.Comportement.TailleDecimal), true, 
                                                                                                                                                                               Simulate);

            // The frame is drawn after the rows so it wraps their final height: a full-width fat
            // rule at the top of the totals, a fat border around the box and a light separator
            // between the label and amount columns.
            if (!Simulate)
            {
                double aSmallTotalColLine = _TotalX; base.Renderer.DrawLine(this.Styles.PenFat, new XPoint(PageBounds.Left, aStartLine), new XPoint(PageBounds.Right, aStartLine));
                
                base.Renderer.DrawLine(this.Styles.PenFat, new XPoint(aSmallTotalColLine, Position), new XPoint(PageBounds.Right, Position));
                base.Renderer.DrawLine(this.Styles.PenFat, new XPoint(PageBounds.Right, aStartLine), new XPoint(PageBounds.Right, Position));
                base.Renderer.DrawLine(this.Styles.PenFat, new XPoint(aSmallTotalColLine, aStartLine), new XPoint(aSmallTotalColLine, Position));

                aSmallTotalColLine = _TotalX + _TotalFW + Styles.HConvSpace / 2;
                base.Renderer.DrawLine(this.Styles.PenLight, new XPoint(aSmallTotalColLine, aStartLine), new XPoint(aSmallTotalColLine, Position));
            }

            // The VAT stub starts just inside the left edge and below the totals box; its height
            // counts in this method's result.
            Position += RenderTalonTVA(PageBounds.Left + 10 - Styles.HConvSpace, Position, Simulate);

            // The builder's notes are printed in italic across the full width after one and a half
            // line heights of spacing; empty notes add no height.
            if (((BillingLikeBuilder)this.Report).OptionsFactures.Notes != "")
            {
                PrintableFontStyle.FontData aNoteFont = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(XFontStyle.Italic));
                string aNoteText = ((BillingLikeBuilder)this.Report).OptionsFactures.Notes;
                XSize aNoteSize = this.CorrectSizeWithMultilines(aNoteText, aNoteFont.Font, Styles.DefaultStyle.StringFormat, PageBounds.Width, 10);

                Position += base.Renderer.MeasureString("y", aNoteFont.Font).Height * 1.5;
                
                if (!Simulate)
                {
                    XStringFormat aNoteFormat = new XStringFormat();
                    aNoteFormat.Alignment = XStringAlignment.Near;

                    AdvancedMLDrawString(this.Styles, this.Renderer, aNoteText, aNoteFont.Font, this.Styles.DefaultStyle.BrushForeground, new XRect(PageBounds.X, Position, PageBounds.Width, aNoteSize.Height), aNoteFormat);
                }

                Position += aNoteSize.Height;
            }
            // The height counts from aStartLine plus the leading vertical space added before it.
            return Styles.VConvSpace + Position - aStartLine;
        }

        /// <summary>
        /// Draws the VAT breakdown table of _LastFacture (rate, base, amount per rate, then a total
        /// row) at the given position. The height is computed up front from the fonts and the
        /// number of rates, and is the same whether Simulate is set or not; 0 is returned when
        /// there is no previous invoice. Any failure is rethrown wrapped in a localized message.
        /// </summary>
        public double RenderTalonTVA(double hPosition, double vPosition, bool Simulate)
        {
            if (_LastFacture == null)
                return 0;

            double result = 0;

            try
            {    
                PrintableFontStyle.FontData TablTitleFont = this.Styles.GetFont(this.Styles.ColumnHeaders.FontModifier);
                PrintableFontStyle.FontData ColHFont = this.Styles.GetFont(this.Styles.Levels[0].Normal.FontModifier);
                PrintableFontStyle.FontData DataFont = this.Styles.GetFont(this.Styles.Levels[this.Styles.Levels.Length - 1].Normal.FontModifier);
                PrintableFontStyle.FontData NumFont = this.Styles.GetFont(new VReport.Formaters.PrintableUtils.PFontModifier(XFontStyle.Bold));

                Facture.DetailTVA[] Details = _LastFacture.DetailsTVA;

                //calcul de la hauteur du talon
                result += Styles.VConvSpace * 4; //4 lignes d'espacement
                result += TablTitleFont.BaseLineHeight(Renderer) * 1.4 * 2; //titre + entete de colone
                result += ColHFont.BaseLineHeight(Renderer) * 1.2; //ligne de totale
                result += DataFont.BaseLineHeight(Renderer) * Details.Length; //une ligne par Taux

                if (!Simulate)
                {
                    vPosition += Styles.VConvSpace;
                    XRect[] rects = new XRect[3];

                    string StrTmpl = LoadResources.LoadPack.Translate(this.RenderCulture, "Taux à {0:p2}");
                    string TaxeFormat = "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}";
                    string pourcFormat = "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}";

                    int iRect = 0;

                    // la colonne Taux
                    double width = 15 * Styles.HConvSpace;

                    // Each column is at least 15 horizontal spaces wide, widened to its widest
                    // value in the bold number font, then padded by 4 more. Example: HConvSpace 2
                    // and a widest text of 40 give 40 + 8 = 48.
                    foreach (Facture.DetailTVA DTVA in Details)
                    {
                        double lTxt = this.Renderer.MeasureString(string.Format(StrTmpl, DTVA.Taux), NumFont.Font).Width;
                        if (lTxt > width)
                            width = lTxt;
                    }
                    width += 4 * Styles.HConvSpace;

                    rects[iRect] = new XRect(hPosition, vPosition, width, TablTitleFont.BaseLineHeight(Renderer) * 1.4);
                    hPosition += rects[iRect].Width + Styles.HConvSpace;
                    ++iRect;

                    // la colonne Base

                    width = 15 * Styles.HConvSpace;
                    foreach (Facture.DetailTVA DTVA in Details)
                    {
                        double lTxt = this.Renderer.MeasureString(string.Format(TaxeFormat, DTVA.Base), NumFont.Font).Width;
                        if (lTxt > width)
                            width = lTxt;
                    }
                    width += 4 * Styles.HConvSpace;

                    // The base and amount columns get half their width again, so with the 48 above
                    // they would be 72 wide.
                    rects[iRect] = new XRect(hPosition, vPosition, width + width / 2, TablTitleFont.BaseLineHeight(Renderer) * 1.4);
                    hPosition += rects[iRect].Width + Styles.HConvSpace;
                    ++iRect;

                    // la colonne Montant
                    width = 15 * Styles.HConvSpace;
                    foreach (Facture.DetailTVA DTVA in Details)
                    {
                        double lTxt = this.Renderer.MeasureString(string.Format(pourcFormat, _LastFacture.ConvertToDevise(DTVA.Montant, Report.UserParams.Comportement.TailleDecimal)), NumFont.Font).Width;
                        if (lTxt > width)
                            width = lTxt;
                    }
                    width += 4 * Styles.HConvSpace;

                    rects[iRect] = new XRect(hPosition, vPosition, width + width / 2, TablTitleFont.BaseLineHeight(Renderer) * 1.4);
                    hPosition += rects[iRect].Width + Styles.HConvSpace;
                    ++iRect;

                    // The title band spans from the first column's left edge to the last column's
                    // right edge.
                    XRect aBackRect = new XRect(rects[0].Left, vPosition, rects[rects.Length - 1].Left + rects[rects.Length - 1].Width - rects[0].Left, TablTitleFont.BaseLineHeight(Renderer) * 1.4);

                    if (this.Styles.ColumnHeaders.BrushBackground != null)
                        base.Renderer.DrawRectangle(this.Styles.ColumnHeaders.BrushBackground, aBackRect);

                    base.Renderer.DrawRectangle(this.Styles.PenFat, aBackRect);

                    AdvancedDrawString(this.Styles, base.Renderer, LoadResources.LoadPack.Translate(this.RenderCulture, "Détails Taxes"), TablTitleFont.Font, this.Styles.ColumnHeaders.BrushForeground, aBackRect, this.Styles.ColumnHeaders.StringFormat);

                    vPosition += aBackRect.Height + Styles.VConvSpace;

                    // Column headers reuse the three column rectangles, moved down under the title
                    // band.
                    for (iRect = 0; iRect < rects.Length; ++iRect)
                    {
                        rects[iRect].Y = vPosition;

                        if (this.Styles.SubColumnHeaders.BrushBackground != null)
                            base.Renderer.DrawRectangle(this.Styles.SubColumnHeaders.BrushBackground, rects[iRect]);

                        base.Renderer.DrawRectangle(this.Styles.PenFat, rects[iRect]);

                        string aTitle = "-";

                        switch (iRect)
                        {
                            case 0:
                                aTitle = LoadResources.LoadPack.Translate(this.RenderCulture, "Taux");
                                break;
                            case 1:
                                aTitle = LoadResources.LoadPack.Translate(this.RenderCulture, "Base");
                                break;
                            case 2:
                                aTitle = LoadResources.LoadPack.Translate(this.RenderCulture, "Montant");
                                break;
                        }

                        AdvancedDrawString(this.Styles, base.Renderer, aTitle, TablTitleFont.Font, this.Styles.SubColumnHeaders.BrushForeground, rects[iRect], this.Styles.SubColumnHeaders.StringFormat);
                    }

                    vPosition += rects[0].Height + Styles.VConvSpace;

                    XStringFormat Alignment = new XStringFormat();
                    Alignment.Alignment = XStringAlignment.Far;
                    Alignment.LineAlignment = XLineAlignment.Center;

                    double startTable = vPosition;
                    decimal TotalTVA = 0;

                    // Alternating background starts unset, so the first rate row is plain and the
                    // second is shaded, when the style has an alternative background brush.
                    bool fillBack = false;

                    foreach (Facture.DetailTVA DTVA in Details)
                    {
                        if (fillBack && this.Styles.BrushAlternativeBackgroundColor != null)
                            base.Renderer.DrawRectangle(this.Styles.BrushAlternativeBackgroundColor, new XRect(aBackRect.X, vPosition, aBackRect.Width, DataFont.BaseLineHeight(Renderer)));

                        fillBack = !fillBack;

                        // Montant restarts at zero for each rate and receives only that rate's
                        // amount, which is also added to TotalTVA for the total row.
                        decimal Montant = 0;


                        for (iRect = 0; iRect < rects.Length; ++iRect)
                        {
                            string aTitle = "-";

                            switch (iRect)
                            {
                                case 0:
                                    aTitle = string.Format(StrTmpl, DTVA.Taux);
                                    Alignment.Alignment = XStringAlignment.Near;
                                    break;
                                case 1:
                                    aTitle = string.Format(ReportDataSet.RenderCulture, TaxeFormat, _LastFacture.ConvertToDevise(DTVA.Base, Report.UserParams.Comportement.TailleDecimal));
                                    Alignment.Alignment = XStringAlignment.Far;
                                    break;
                                case 2:
                                    Montant += DTVA.Montant;
                                    aTitle = string.Format(ReportDataSet.RenderCulture, pourcFormat, _LastFacture.ConvertToDevise(Montant, Report.UserParams.Comportement.TailleDecimal));
                                    Alignment.Alignment = XStringAlignment.Far;
                                    break;
                            }
                            rects[iRect].Y = vPosition;
                            rects[iRect].Height = DataFont.BaseLineHeight(Renderer);

                            XRect aTmpRect = rects[iRect];
                            aTmpRect.Width -= Styles.HConvSpace;

                            AdvancedDrawString(this.Styles, base.Renderer, aTitle, DataFont.Font, this.Styles.DefaultStyle.BrushForeground, aTmpRect, Alignment);
                        }

                        // TotalTVA sums the rates' raw amounts; it is converted to the invoice
                        // currency only when the total is printed.
                        TotalTVA += Montant;
                        vPosition += DataFont.BaseLineHeight(Renderer);
                    }

                    // Vertical separators are drawn between columns, half a gap left of each
                    // column after the first, from the first data row to the last.
                    for (iRect = 1; iRect < rects.Length; ++iRect)
                    {
                        double x1 = rects[iRect].X - Styles.HConvSpace / 2;
                        base.Renderer.DrawLine(this.Styles.PenSeparator, x1, startTable, x1, vPosition);
                    }

                    vPosition += Styles.VConvSpace;

                    int NumColoneTotal = rects.Length - 1;

                    aBackRect.Y = vPosition;
                    aBackRect.Height = ColHFont.BaseLineHeight(Renderer) * 1.2;
                    // The total label band covers the first two columns only; the last column's
                    // rectangle holds the summed VAT amount.
                    aBackRect.Width -= rects[NumColoneTotal].Width + Styles.HConvSpace;

                    if (this.Styles.ColumnHeaders.BrushBackground != null)
                        base.Renderer.DrawRectangle(this.Styles.ColumnHeaders.BrushBackground, aBackRect);

                    base.Renderer.DrawRectangle(this.Styles.PenFat, aBackRect);

                    AdvancedDrawString(this.Styles, base.Renderer, LoadResources.LoadPack.Translate(this.RenderCulture, "Total Taxes"), TablTitleFont.Font, this.Styles.ColumnHeaders.BrushForeground, aBackRect, this.Styles.ColumnHeaders.StringFormat);

                    rects[NumColoneTotal].Y = vPosition;
                    rects[NumColoneTotal].Height = aBackRect.Height;

                    base.Renderer.DrawRectangle(this.Styles.PenFat, rects[NumColoneTotal]);

                    XRect aTmpRect2 = rects[NumColoneTotal];
                    aTmpRect2.Width -= Styles.HConvSpace;
                    AdvancedDrawString(this.Styles, base.Renderer, String.Format(ReportDataSet.RenderCulture, pourcFormat, _LastFacture.ConvertToDevise(TotalTVA, Report.UserParams.Comportement.TailleDecimal)), NumFont.Font, this.Styles.DefaultStyle.BrushForeground, aTmpRect2, Alignment);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(LoadResources.LoadPack.Translate("Une erreur s'est produite lors du calcul du talon de TVA"), ex);
            }

            return result;
        }

        /// <summary>
        /// Filters and tracks data lines. A level-1 line names an invoice; when it differs from the
        /// current one, survey state is reset, the current invoice becomes the last one and a page
        /// jump is requested. Level-1 lines are always accepted; lines at other levels except the
        /// deepest (_nbLevels) are refused; deepest lines go to the base check.
        /// </summary>
        protected override bool ControlDataLine(VReport.ReportDatas.DataSetLine DataLine)
        {
            if (DataLine.Level == 1)
            {
                Facture aFacture = null;

                string key = DataLine.Key.ToString();

                if (_Bills.ContainsKey(key))
                    aFacture = _Bills[key];

                // A key missing from _Bills maps to null, and it still counts as a change when the
                // current invoice is set. The first invoice found by BeginPage matches here, so it
                // does not trigger a jump.
                if (aFacture != this._CurrentFacture)
                {
                    base.SurveyReset();

                    _LastFacture = _CurrentFacture;
                    _CurrentFacture = aFacture;
                    _NeedJumpNextPage = true;
                }
                return true;
            }
            else if (DataLine.Level != this._nbLevels)
                return false;

            // Only the deepest level reaches the base filter.
            return base.ControlDataLine(DataLine);
        }

        /// <summary>
        /// Hands the invoice in progress to _LastFacture so the final invoice's totals and VAT stub
        /// are drawn by EndEditionRender.
        /// </summary>
        protected override void OnBeforeEndEdition()
        {
            _LastFacture = _CurrentFacture;
        }


        /// <summary>
        /// Inserts invoice boundaries into the line flow. After an invoice change, the level-1 line
        /// returns the previous invoice's end block height; the next detail line clears the flag,
        /// resets _NoPage and returns a height one more than GetPageSize(), so the line cannot fit
        /// in the remaining space. Without a pending change, level-1 lines take no height and
        /// detail lines render normally.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            if (_NeedJumpNextPage)
            {
                if (Data.Level == 1)
                {
                    return this.EndEditionRender(Position, Evaluate);
                }
                else
                {
                    // Resetting _NoPage to 0 here is what makes BeginPage draw the first-page
                    // header and restart page numbering for the new invoice.
                    _NeedJumpNextPage = false;
                    _NoPage = 0;
                    return this.GetPageSize() + 1;
                }
            }
            else if (Data.Level == 1)
                return 0;

            return base.RenderLine(Position, Data, Evaluate);
        }

        /// <summary>
        /// Returns the same localized title as the page heading (FactureTypeName with the invoice
        /// number), or an empty string when no invoice is current; virtual so a subclass can supply
        /// another title.
        /// </summary>
        protected virtual string GetTitle()
        {
            if (_CurrentFacture != null)
            {
                return LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                        _CurrentFacture.FactureTypeName,
                        _CurrentFacture.NoFacture);
            }
            else
                return "";
        }
    }
}
