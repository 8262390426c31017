/*
 * Lays out printed movement vouchers (bons) on top of PrintableFormater. Detail rows come from the
 * base renderer, and this class adds a per-bon first-page header, a totals block and a draft
 * watermark. Data lines are read by level: level 1 carries a currency key, level 2 is a bon's
 * total line whose Key selects that bon's entry in _bons.EntInfos, and the deepest level holds
 * detail rows. BeginRender primes CurrentEntInfos and the currency from the first total line.
 * ControlDataLine then switches both at each later level-2 line and arms a page jump, and
 * RenderLine turns a level-2 line into the totals block drawn from _LastTotal. Subclasses override
 * GetTitle, GetInfosTag, MagasinsHook and EndEditionRender to change the header text and the
 * footer.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using DalvaFen;
using System.Data;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Drawing;
using TemplateObjet;
using TemplateObjet.API;
using LoadResources;


namespace EditionsSpec.Bons
{
    public class PFormatBon : VReport.Formaters.PrintableFormater
    {
        /// <summary>
        /// Entry fields of the bon being drawn, keyed by a party prefix plus a field name such as
        /// "mag1adr1". It stays null until a level-2 line is found, and the header and totals
        /// methods return 0 while it is null.
        /// </summary>
        protected Dictionary<String, Object> CurrentEntInfos;
        /// <summary>
        /// Read from the entry's "maj" field on each first-page header. Any value other than
        /// TraiteCorrectement makes OnPrintedPageEnded stamp the draft watermark.
        /// </summary>
        private OpMaj _CurrentMaj = OpMaj.NonMisAJour;

        /// <summary>
        /// Total line whose figures EndEditionRender prints. It is copied from _PreLastTotal only
        /// when a detail line passes ControlDataLine, so between a new level-2 line and that bon's
        /// first detail it still points at the previous bon's total.
        /// </summary>
        protected VReport.ReportDatas.DataSetLine _LastTotal = null;
        /// <summary>
        /// Most recent level-2 line seen by ControlDataLine.
        /// </summary>
        private VReport.ReportDatas.DataSetLine _PreLastTotal = null;
        /// <summary>
        /// First level-2 line in DataSetLines; ControlDataLine does not signal a group end for it.
        /// </summary>
        private VReport.ReportDatas.DataSetLine _FirstTotal = null;
        /// <summary>
        /// Set when a later bon starts. The next line that reaches the last branch of RenderLine
        /// consumes it and reports a page-filling height.
        /// </summary>
        private Boolean _NeedJumpNextPage = false;


        /// <summary>
        /// Columns hidden only while the totals row is drawn and shown again right after it.
        /// </summary>
        List<PColumn> cToHide = new List<PColumn>();

        #region Constructeur commun

        /// <summary>
        /// Makes the column with this UID visible and records it in cToHide if the schema returns
        /// it; UIDs the schema does not return are ignored.
        /// </summary>
        protected void AddColumnToHideForTotal(string UID)
        {
            PColumn Column = ColumnsSchema.SetVisibility(UID, true);
            if (Column != null)
                cToHide.Add(Column);
        }

        /// <summary>
        /// Runs after the base has built the schema, so the three columns can be looked up. They
        /// stay visible for detail rows and are dropped only from the totals row.
        /// </summary>
        protected override void OnColumnsSchemaComputed()
        {
            base.OnColumnsSchemaComputed();

            AddColumnToHideForTotal("{NO_CRITMOD}");
            AddColumnToHideForTotal("{RFS}");
            AddColumnToHideForTotal("{MARQUE}");
        }

        /// <summary>
        /// Key of the last level-1 (currency) line. It is used to fetch the currency name through
        /// _bons.GetMonnaie.
        /// </summary>
        private string _CurrentMonnaie = "";

        protected Bons _bons = null;

        public PFormatBon(Bons bons)
        {
            _bons = bons;
        }

        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de réception");
        }

        public override void BeginRender()
        {
            try
            {
                // Column headers are drawn without a background for this edition.
                Report.Options |= ReportOptions.COLUMNS_HEADERS_NO_BG;

                _FirstTotal = null;
                // Walks the lines up to the first level-2 total. Level-1 lines before it set the
                // currency key, so the label matches the currency group of the first bon.
                foreach (VReport.ReportDatas.DataSetLine DataSetLine in DataSetLines)
                {
                    if (DataSetLine.Level == 2)
                    {
                        _FirstTotal = DataSetLine;
                        break;
                    }
                    else
                        if (DataSetLine.Level == 1)
                        _CurrentMonnaie = Convert.ToString(DataSetLine.Key);
                }
                _LastTotal = _FirstTotal;

                // With no level-2 line, _FirstTotal is null and this lookup raises. The catch
                // below then leaves CurrentEntInfos null, so the header and totals hooks draw
                // nothing.
                CurrentEntInfos = _bons.EntInfos[_FirstTotal.Key];
                ReportDataSet.SetLibelleMonnaie(FormatString.Style(_bons.GetMonnaie(_CurrentMonnaie).Nom));
                
            }
            catch{}

            // Runs after the entry data is set, whether or not the block above succeeded.
            base.BeginRender();

        }

        /// <summary>
        /// Builds a multi-line address from the fields Id+"adr1" to Id+"country". For example, adr1
        /// "2 rue A", cp "75001", city "paris" and country "fr" give "2 rue A\n75001 " followed by
        /// the city through UcFirst, then "\nFR".
        /// </summary>
        protected string GetAddrBlock(string Id)
        {
            String Ret = "";

            // Each address line that is non-empty after trimming is kept and ends with a newline;
            // blank ones are skipped.
            String Tmp = ((String)(CurrentEntInfos[Id + "adr1"])).Trim();
            if (Tmp != "") Ret += Tmp + '\n';
            Tmp = ((String)(CurrentEntInfos[Id + "adr2"])).Trim();
            if (Tmp != "") Ret += Tmp + '\n';
            Tmp = ((String)(CurrentEntInfos[Id + "adr3"])).Trim();
            if (Tmp != "") Ret += Tmp + '\n';

            // Postcode and city share one line, and the postcode is followed by a space.
            Tmp = ((String)(CurrentEntInfos[Id + "cp"])).Trim();
            if (Tmp != "") Ret += Tmp + " ";
            Tmp = ((String)(CurrentEntInfos[Id + "city"])).Trim();
            if (Tmp != "") Ret += VReport.Configuration.ElementParameter.UcFirst(Tmp);
            // Province and country form a final line only when a country is set, so a province
            // without a country is not printed.
            Tmp = ((String)(CurrentEntInfos[Id + "country"])).Trim();
            if (Tmp != "")
            {
                Ret += '\n';
                Tmp = ((String)(CurrentEntInfos[Id + "province"])).Trim();
                if(Tmp!="") Ret +=  VReport.Configuration.ElementParameter.UcFirst(Tmp) + ", ";
                Ret += ((String)(CurrentEntInfos[Id + "country"])).Trim().ToUpper();
            }
            return Ret;
        }

        /// <summary>
        /// Phone and fax are formatted with DisplayNumber and share one line, each followed by a
        /// space. The e-mail, if any, starts a new line. The result is empty when all three fields
        /// are blank.
        /// </summary>
        protected string GetTelBlock(string Id)
        {
            String Ret = "";

            String Tmp = ((String)(CurrentEntInfos[Id + "tel1"])).Trim();
            if (Tmp != "") Ret += LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Tel.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, Tmp)) + " ";
            Tmp = ((String)(CurrentEntInfos[Id + "fax"])).Trim();
            if (Tmp != "") Ret += LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Fax.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, Tmp)) + " ";
            Tmp = ((String)(CurrentEntInfos[Id + "mail"])).Trim();
            if (Tmp != "") Ret += '\n' + Tmp;

            return Ret;
        }

        /// <summary>
        /// Upper-cased shop name built by ProcedureFormatage.NomMagasin from the Id-prefixed code,
        /// name, city and company fields.
        /// </summary>
        protected string FormatMag(String Id)
        {
            return ProcedureFormatage.NomMagasin(Report.UserParams, CurrentEntInfos[Id + "code"].ToString(), (String)(CurrentEntInfos[Id + "nom"]), (String)(CurrentEntInfos[Id + "city"]), (String)(CurrentEntInfos[Id + "soc"])).ToUpper();
        }

        /// <summary>
        /// Stacks a party's name, address and contact lines in a column WidthBlock wide at (XPos,
        /// Position) and returns their total height. With Evaluate true the lines are only
        /// measured, so the same call gives the layout height without drawing.
        /// </summary>
        protected double HeaderBlocPut(bool Evaluate, string Name, string Addr, string Tel, double XPos, double Position, double WidthBlock)
        {
            double ret = 0;

            // When the schema is shrunk (GRatio between 0 and 1), fonts are enlarged by its
            // inverse; for example, GRatio 0.8 gives FS 1.25.
            double FS = 1;
            if (ColumnsSchema.GRatio < 1 && ColumnsSchema.GRatio != 0)
                FS = 1 / ColumnsSchema.GRatio;
			Int32 FSset = Report.UserParams.GetInt32("BI_ADRESSE_FONTSIZE");
            // A setting of 0 or below keeps the base font size. For
            // example, a setting of 10 with a base font of 8 scales the font by 1.25.
            if (FSset >= 1) FS *= FSset / Styles.BaseFont.Size;

            XFont FMain = Styles.GetFont(new PFontModifier(FS)).Font;
            // The name uses bold at 90% of the scaled size.
            XFont FName = Styles.GetFont(new PFontModifier(FS * .9, XFontStyle.Bold)).Font;

            XStringFormat XFormat = new XStringFormat();
            XFormat.LineAlignment = XLineAlignment.Center;
            XFormat.Alignment = XStringAlignment.Near;

            XSize hsize = Renderer.MeasureString(Name, FName, XFormat);
            if (!Evaluate)
                AdvancedDrawString(Styles, Renderer, Name, FName, Styles.Headers.BrushForeground, new XRect(XPos, Position, WidthBlock, hsize.Height), XFormat);
            ret += hsize.Height;
            hsize = CorrectSizeWithMultilines(Addr, FMain, XFormat, WidthBlock);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, Addr, FMain, Styles.Headers.BrushForeground, new XRect(XPos, Position + ret, WidthBlock, hsize.Height), XFormat);
            }
            // A gap of one tenth of the address height separates the address from the contact
            // lines.
            ret += hsize.Height + hsize.Height / 10;
            hsize = CorrectSizeWithMultilines(Tel, FMain, XFormat, WidthBlock);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, Tel, FMain, Styles.Headers.BrushForeground, new XRect(XPos, Position + ret, WidthBlock, hsize.Height), XFormat);
            }
            ret += hsize.Height;

            return ret;
        }

        /// <summary>
        /// Tag de construction d'une en-tête présente sur toutes les pages
        /// </summary>
        /// <param name="Position">Position de référence au sortir de cette procédure</param>
        /// <param name="Evaluate">Indique que cet appel est pour simulation</param>
        /// <returns>Hauteur utilisée pour construire l'en-tête</returns>
        protected virtual double MagasinsHook(bool Evaluate, double Position)
        {
            // Each party block is a quarter of the page width, rounded to a whole unit by
            // Convert.ToInt32.
            double BlockSize = System.Convert.ToInt32(PageBounds.Width / 4);
            double ret = 0;

            String sTitle1;
            // The BON_SOCIETE flag switches the left party from the shop to the company.
            if (( _bons.Params & ParamMvtEdition.BON_SOCIETE ) == 0)
                sTitle1 = LoadPack.Translate("Magasin:");
            else
                sTitle1 = LoadPack.Translate("Société:");

            XFont FHeads = Styles.GetFont(new PFontModifier(.8, XFontStyle.Bold)).Font;
            XStringFormat XSFormat;
            XSize FHSize;

            XSFormat = new XStringFormat();
            XSFormat.Alignment = XStringAlignment.Near;
            XSFormat.LineAlignment = XLineAlignment.Center;

            #region Calc Height

            FHSize = Renderer.MeasureString(sTitle1, FHeads, XSFormat);

            #endregion

            if (!Evaluate)
            {
                // Titles and blocks are placed from PageBounds.Top rather than from Position.
                // BeginPageDrawFirstPageHeader adds PageBounds.Top to the returned height to
                // match.
                AdvancedDrawString(Styles, Renderer, sTitle1, FHeads, Styles.Headers.BrushForeground, new XRect(PageBounds.Left, PageBounds.Top, BlockSize, FHSize.Height), XSFormat);
                AdvancedDrawString(Styles, Renderer, LoadPack.Translate("Fournisseur:"), FHeads, Styles.Headers.BrushForeground, new XRect(PageBounds.Right - BlockSize, PageBounds.Top, BlockSize, FHSize.Height), XSFormat);
            }
            ret += FHSize.Height + Styles.VConvSpace;
            
            double MagBlock;
            if (( _bons.Params & ParamMvtEdition.BON_SOCIETE ) == 0)
            {
                MagBlock = HeaderBlocPut(Evaluate, FormatMag("mag1").ToUpper(), GetAddrBlock("mag1"), GetTelBlock("mag1"), PageBounds.Left, PageBounds.Top + ret, BlockSize);
            }
            else
            {
                MagBlock = HeaderBlocPut(Evaluate, ((String)CurrentEntInfos["soc1nom"]).ToUpper(), GetAddrBlock("soc1"), GetTelBlock("soc1"), PageBounds.Left, PageBounds.Top + ret, BlockSize);
            }    
            
            double FournBlock = HeaderBlocPut(Evaluate, ((String)CurrentEntInfos["fournnom"]).ToUpper(), GetAddrBlock("fourn"), GetTelBlock("fourn"), PageBounds.Right - BlockSize, PageBounds.Top + ret, BlockSize);

            // The height counted is that of the taller of the two blocks.
            if (MagBlock < FournBlock) MagBlock = FournBlock;

            return ret + MagBlock;
        }

        /// <summary>
        /// Info text: the multi-bon note, then collection, delivery date and fees with
        /// TailleDecimal decimals (2 gives "{2:n2}"), then the date and time of the last change.
        /// The label follows on its own line when present.
        /// </summary>
        protected virtual String GetInfosTag()
        {
            String Libelle = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (Libelle != "")
                Libelle = '\n' + Libelle;

            DateTime DateLivraison = (DateTime)(CurrentEntInfos["dateliv"]);
            // lastmodif is stored as text and parsed with DateTime.Parse in the current culture,
            // while the output uses RenderCulture.
            DateTime DerniereModification = DateTime.Parse((String)(CurrentEntInfos["lastmodif"]));
            return GetSpecialInfos()
                + LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                "Collection {0}, Livraison en date du {1}, Frais : {2:n" + Report.UserParams.Comportement.TailleDecimal + "},\ndernière modification sur cette livraison le {3} à {4}",
                CurrentEntInfos["collection"], DateLivraison.ToString("d", ReportDataSet.RenderCulture), CurrentEntInfos["frais"], DerniereModification.ToString("d", ReportDataSet.RenderCulture), DerniereModification.ToString("T", ReportDataSet.RenderCulture)
                ) + Libelle;
        }

        /// <summary>
        /// Tag de construction d'une en-tête de page n'apparaissant que sur la première
        /// </summary>
        /// <param name="Position">Position de référence au sortir de cette procédure</param>
        /// <param name="Evaluate">Indique que cet appel est pour simulation</param>
        /// <returns>Hauteur utilisée pour construire l'en-tête</returns>
        protected virtual double InfosHook(bool Evaluate, double Position)
        {
            // The centred block is 1/2.5 of the page width, i.e. 40%.
            double BlockSize = PageBounds.Width / 2.5;

            XFont FMain;
            String Line = GetInfosTag();

            XStringFormat XFormat = new XStringFormat();
            XFormat.Alignment = XStringAlignment.Center;
            XFormat.LineAlignment = XLineAlignment.Center;

            // Uses the same font scaling as HeaderBlocPut, so both header parts grow together.
            double FS = 1;
            if (ColumnsSchema.GRatio < 1 && ColumnsSchema.GRatio != 0)
                FS = 1 / ColumnsSchema.GRatio;
			Int32 FSset = Report.UserParams.GetInt32("BI_ADRESSE_FONTSIZE");
            if (FSset >= 1) FS *= FSset / Styles.BaseFont.Size;
            FMain = Styles.GetFont(new PFontModifier(FS)).Font;

            XSize hsize = CorrectSizeWithMultilines(Line, FMain, XFormat, BlockSize, Styles.HConvSpace * 2);
            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, Line, FMain, Styles.Headers.BrushForeground, new XRect(PageBounds.X + (PageBounds.Width - BlockSize) / 2, Position, BlockSize, hsize.Height), XFormat);
            }

            return hsize.Height;
        }

        
        #endregion


        /// <summary>
        /// Returns the first-page header height: whichever reaches lower of the base title plus the
        /// info block below it, or the party blocks measured from the page top. For example,
        /// Position 50, title 30 and infos 40 end at 120; PageBounds.Top 40 with party blocks of
        /// 100 end at 140, so 90 is returned.
        /// </summary>
        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            // Calcul la taille nécessaire pour le titre
            if (CurrentEntInfos == null) return 0;


            // An entry without a "maj" field counts as not updated, which shows the watermark.
            if (CurrentEntInfos.ContainsKey("maj"))
                _CurrentMaj = (OpMaj)System.Convert.ToInt32(CurrentEntInfos["maj"]);
            else
                _CurrentMaj = OpMaj.NonMisAJour;

			double ret = Position;

			// Any exception in this block, such as a missing entry field, yields a header height
			// of 0.
			try
            {
                // The title gets a fixed relative size of 0.45, and the report name comes from
                // GetTitle before the base draws it.
                _TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = 0.45f;
                ReportLocalizedName = GetTitle();
                InvalidateReportSubName();

                // En-tête principale
                double LigneTitre = 0;
                LigneTitre = base.BeginPageDrawFirstPageHeader(Evaluate, Position);

                // Autres hooks
                double ResPosLigne = (Position + LigneTitre) + InfosHook(Evaluate, (Position + LigneTitre));

                double ResPosColonnes = PageBounds.Top + MagasinsHook(Evaluate, Position);

                if (ResPosColonnes > ResPosLigne) return ResPosColonnes - ret;

				return ResPosLigne - ret;
            }
            catch { return 0; }
        }

		/// <summary>
		/// On real passes, stamps an outlined "BROUILLON" across the page unless RO_EMPTY_VALUES is
		/// set or the bon is TraiteCorrectement. Both passes then return the base result.
		/// </summary>
		protected override double OnPrintedPageEnded(double Position, bool Evaluate)
		{
			if (!Evaluate)
			{
				if ((Report.Options & ReportOptions.RO_EMPTY_VALUES) == 0 && _CurrentMaj != OpMaj.TraiteCorrectement)
				{
					XStringFormat StrFmt = new XStringFormat();
					StrFmt.Alignment = XStringAlignment.Center;
					StrFmt.LineAlignment = XLineAlignment.Center;
					XFont FMessage = new XFont("arial", PageBounds.Width * .8 / 10, XFontStyle.Bold);

					// The saved state is restored in finally, so the rotation never carries over
					// to later drawing.
					XGraphicsState SavedXgs = Renderer.Save();
					try
					{

						XGraphicsPath localPath = new XGraphicsPath();
						localPath.AddString(LoadPack.Translate("BROUILLON"), new XFontFamily("arial"), XFontStyle.Bold, 48, PageBounds, StrFmt);

						// The angle follows the page diagonal: for a 500 by 700 page, atan2(700,
						// 500) is about 54.5°, giving -54.5°, so the text rises from bottom-left
						// to top-right.
						double Angle = -180 * Math.Atan2(PageBounds.Height, PageBounds.Width) / Math.PI;

						// Rotation de la zone de dessin (à partir du centre)
						Renderer.RotateAtTransform(Angle, new XPoint(PageBounds.Width / 2 + PageBounds.X, PageBounds.Height / 2 + PageBounds.Y));

						Renderer.DrawPath(new XPen(XColors.Crimson), localPath);
					}
					finally
					{
						Renderer.Restore(SavedXgs);
					}

				}

			}

			return base.OnPrintedPageEnded(Position, Evaluate);
		}

		

        /// <summary>
        /// Draws the totals section for _LastTotal: a framed "TOTAUX DU BON" bar, the total row in
        /// the table columns, and an optional comments box. It advances Position the same way
        /// whether or not Simulate is set, so the returned height is identical in both passes.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            if (CurrentEntInfos == null) return 0;
            double Ret = Position;

            // Line Header
            PFontModifier HeaderModifier = Styles.Levels[0].Normal.FontModifier;
            PrintableFontStyle.FontData FLine = Styles.GetFont(HeaderModifier);
            // The bar is one line of the level-0 font plus vertical spacing above and below.
            double LineHeight = FLine.BaseLineHeight(Renderer) + 2 * Styles.VConvSpace;

            XRect LineBounds;
            // This offset applies to both simulation and real drawing.
            Position += Styles.VConvSpace;
            if (!Simulate)
            {

                LineBounds = new XRect(PageBounds.Left, Position, PageBounds.Width, LineHeight);
                if (Styles.ColumnHeaders.BrushBackground != null)
                    Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, LineBounds);
                Renderer.DrawRectangle(Styles.PenFat, LineBounds);
                AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, "TOTAUX DU BON"), FLine.Font, Styles.ColumnHeaders.BrushForeground, LineBounds, Styles.ColumnHeaders.StringFormat);
            }
            Position += LineHeight;

            // Totaux avec colonnes tableau
            ColumnsSchema.SetRefVisibility(false);
            // Reference columns and the cToHide columns are hidden for this row only and restored
            // just after, so detail rows keep them.
            foreach (PColumn ColumnToHide in cToHide)
                ColumnToHide.SetVisibility(ColumnToHide.DataUID, false);
            {
                // Calls base.RenderLine directly, because this class's RenderLine would send a
                // level-2 line back into EndEditionRender.
                Position += base.RenderLine(Position, _LastTotal, Simulate);
            }
            ColumnsSchema.SetRefVisibility(true);
            foreach (PColumn ColumnToHide in cToHide)
                ColumnToHide.SetVisibility(ColumnToHide.DataUID, true);

            // BI_COMMENTS adds a framed box titled "Commentaires" on the right half of the page;
            // BI_COMMENTS_SIZE sets its height in lines, with a minimum of 2.
            if(BaseReport.UserParams.GetBool("BI_COMMENTS"))
            {
				Position += Styles.VConvSpace * 2;
				int iSZ = BaseReport.UserParams.GetInt32("BI_COMMENTS_SIZE");
				if (iSZ < 2) iSZ = 2;
				LineBounds = new XRect(PageBounds.Right - PageBounds.Width / 2, Position, PageBounds.Width / 2, FLine.BaseLineHeight(Renderer) * iSZ);
				if(!Simulate)
				{
					XStringFormat XSFormat = new XStringFormat();
					XSFormat.Alignment = XStringAlignment.Near;
					XSFormat.LineAlignment = XLineAlignment.Near;

					Renderer.DrawRectangle(Styles.PenLight, LineBounds);
					// The inner rectangle is shrunk for padding after the frame is drawn; the
					// position advance below uses the full frame height.
					LineBounds.Width -= Styles.HConvSpace * 2;
					LineBounds.X += Styles.HConvSpace;
					LineBounds.Y += Styles.VConvSpace;
					LineBounds.Height -= Styles.VConvSpace * 2;
					AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, "Commentaires"), Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font, Styles.ColumnHeaders.BrushForeground, LineBounds, XSFormat);
				}
				
				Position += FLine.BaseLineHeight(Renderer) * iSZ;
            }

            return Position - Ret;
        }


        /// <summary>
        /// A level-2 line resets surveys, becomes _PreLastTotal and switches the entry and currency
        /// label to its bon. It returns false for the first bon, and true with _NeedJumpNextPage
        /// set for later ones. Level-1 lines update the currency key, other non-detail levels
        /// return false, and detail lines move _PreLastTotal into _LastTotal before the base check.
        /// </summary>
        protected override bool ControlDataLine(VReport.ReportDatas.DataSetLine DataLine)
        {
            if (DataLine.Level == 2)
            {
                SurveyReset();
                _PreLastTotal = DataLine;
                CurrentEntInfos = _bons.EntInfos[DataLine.Key];
	            // The label uses the key of the last level-1 line seen.
	            ReportDataSet.SetLibelleMonnaie(FormatString.Style(_bons.GetMonnaie(_CurrentMonnaie).Nom));

                if (DataLine == _FirstTotal) return false; // Contrôle de fin de groupe inutile sur le premier
                _NeedJumpNextPage = true;
                return true; // Changement de fin de groupe (si de page uniquement, c'est que ce n'est pas la première pour autant)
            }
            else
                if (DataLine.Level == 1)
                {
                    _CurrentMonnaie = Convert.ToString(DataLine.Key);
                }
            if (DataLine.Level != _nbLevels) return false; // On ne contrôle pas les en-tête de colonne (normal :D)

            _LastTotal = _PreLastTotal;
            return base.ControlDataLine(DataLine);
        }
        /// <summary>
        /// Level-1 lines take no space, and level-2 lines draw the totals block. After a group
        /// change, the next other line resets _NoPage to 0 and returns GetPageSize() + 1, one unit
        /// more than a page, which consumes the flag.
        /// </summary>
        protected override double RenderLine(double Position, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
        {
            if (Data.Level == 1) // Devise
                return 0;
            if (Data.Level == 2)
            {
                return EndEditionRender(Position, Evaluate);
            }
            if (_NeedJumpNextPage)
            {
                _NeedJumpNextPage = false;
                _NoPage = 0;
                return GetPageSize() + 1;
            }
            return base.RenderLine(Position, Data, Evaluate);
        }

        /// <summary>
        /// A comma in the entry code marks several bons merged together. Code "A1,A2" gives
        /// "Multi-bons regroupant : A1,A2" plus a newline; otherwise the result is empty.
        /// </summary>
        protected virtual String GetSpecialInfos()
        {
            if (((String)CurrentEntInfos["code"]).IndexOf(',') >= 0)
            {
                return "Multi-bons regroupant : " + (String)CurrentEntInfos["code"] + '\n';
            }
            return "";
        }

        /// <summary>
        /// Builds the bon type description with its first five characters dropped, then "n°" and
        /// the code, in RenderCulture. The result is empty when no entry is loaded.
        /// </summary>
        protected virtual String GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                TypeMvt BonType = (TypeMvt)System.Convert.ToInt32(CurrentEntInfos["type"]);
                String TypeTag = EnumDescription.ReturnDescription(ReportDataSet.RenderCulture, BonType).Substring(5);

                return LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", TypeTag, CurrentEntInfos["code"]);
            }

            return "";
        }
    }
}
