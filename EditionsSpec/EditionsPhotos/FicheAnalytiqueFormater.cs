/*
 * Lays out product cards for a photo report, placing one, two or four cards side by side across
 * the page according to the chosen presentation. RenderLine is called once per data line: a change
 * of key moves to the next card slot, and filling the row wraps back to the left under a new
 * baseline. Each card shows a square photo, model code and label, optional labelled fields,
 * prices, and a stock, orders, deliveries and sales table. That table comes from a scaled column
 * schema, cached per slot and rebuilt when the size-grid number changes or a page begins.
 * BeginPage must run first because it sets the card count, widths and spacing that every later
 * call reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TemplateObjet.API;
using LoadResources;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;
using VReport.Utilitaires;
using VReport.ReportDatas;
using DalvaFen;
using PdfSharp.Drawing;

namespace EditionsSpec.EditionsPhotos
{
    /// <summary>
    /// Row state lives in the fields: current slot, row baseline and tallest card so far.
    /// RenderLine reports to the base engine only the growth of the row's height, so cards on one
    /// row share a top edge.
    /// </summary>
    class FicheAnalytiqueFormater : PrintableFormater
    {
        /// <summary>
        /// Supplies every field read from a data line (photo, codes, prices, categories, stock
        /// columns) and whether each one is visible.
        /// </summary>
        private FicheAnalytiqueColumnsDescriber _ColumnsDescriber=null;
        private EditionsPhotosPresentations _OptionPresentation = EditionsPhotosPresentations.UneDeFront;
        
        #region Members
        /// <summary>
        /// Starts at -1 so the first key seen moves it to slot 0.
        /// </summary>
        private int _CurrentEncartIndex = -1;
        private int _NbEncarts = 0;
        /// <summary>
        /// Key of the last data line placed; a different key means a new card.
        /// </summary>
        private object _LastRef = null;

        /// <summary>
        /// Page width divided by the number of cards per row, set in BeginPage.
        /// </summary>
        private double _EncartWidth = 0;
        /// <summary>
        /// Height of the tallest card drawn so far on the current row, including its trailing
        /// spacing.
        /// </summary>
        private double _EncartMaxLineHeight = 0;
        /// <summary>
        /// Y of the current row's top; 0 means not yet set, and the next RenderLine takes its
        /// position.
        /// </summary>
        private double _EncartBaseLine = 0;

        /// <summary>
        /// _InterEncart converted to page units, e.g. 0.025 × 800 = 20.
        /// </summary>
        private double _ComputedInterEncart = 0;
        /// <summary>
        /// Size-grid number of the previous line, used to detect a change of grid between cards.
        /// </summary>
        private string _OldNoGrTaille = "";
        
        //mises en mémoire cache pour ne traiter qu'à l'init puis détecter un éventuel changement de grille.
        private PSchema _ColumnsSchema1=null;
        /// <summary>
        /// Schema for card slots other than the first; those slots share one width, so one schema
        /// serves them all.
        /// </summary>
        private PSchema _ColumnsSchema2 = null;
        #endregion

        /// <summary>
        /// Side of the square photo in page units, e.g. 0.25 × 800 = 200.
        /// </summary>
        private double _ComputedFront1PhotoPercentSize=0;
        private double _Front1PhotoPercentSize = 0.25;  //controle le pourcentage de page à laquelle on limite le côté du carré de la photo en mode "une de front"

        private double _InterEncart = 0.025;    //l'espacement entre les encarts (en % de la page)

        public FicheAnalytiqueFormater(FicheAnalytiqueColumnsDescriber ColumnsDescriber, EditionsPhotosPresentations Presentation)
        {
            // Both values are fixed for the formatter's lifetime; BeginPage reads the presentation
            // on every page.
            this._OptionPresentation = Presentation;
            this._ColumnsDescriber = ColumnsDescriber;
        }

        #region Surcharge des méthodes d'impression
        /// <summary>
        /// On doit rendre le colonnage impossible et récupérer les infos souhaités
        /// </summary>
        protected override bool ComputeColumnsSchema()
        {
            // Builds a full-page schema over the four stock-related columns with no scaling
            // (GRatio 1). The per-card tables are built separately by CreateSchemaColumn.
            CSchema columnSchema = new CSchema(this.Styles, this.Renderer, this.ReportDataSet);

            base.ComposeColumnsSchema(columnSchema, new ColumnParameter[]{this._ColumnsDescriber.Stocks,
                        this._ColumnsDescriber.Commandes,
                        this._ColumnsDescriber.Livraisons,
                        this._ColumnsDescriber.Ventes});
            

            this.ColumnsSchema = new VReport.Formaters.PrintableUtils.P.PSchema(this.ReportDataSet, columnSchema, this.PageBounds);
            this.ColumnsSchema.GRatio = 1;

            // Returns false whatever the columns produced.
            return false;
        }

        protected override double BeginPage(bool Evaluate, ref double Position)
        {
            // Per-page reset: the first key on the page lands in slot 0 and sets a fresh baseline.
            this._CurrentEncartIndex = -1;
            this._EncartMaxLineHeight = 0;
            this._EncartBaseLine = 0;
            this._LastRef = null;

            #region Nb encarts en fonction de l'option de formatage d'édition
            switch (this._OptionPresentation)
            {
                case EditionsPhotosPresentations.UneDeFront: this._NbEncarts = 1; break;
                case EditionsPhotosPresentations.DeuxDeFront: this._NbEncarts = 2; break;
                case EditionsPhotosPresentations.QuatreDeFront: this._NbEncarts = 4; break;
                default:
                    // Any presentation outside the three listed stops the page with a
                    // NotSupportedException naming the value.
                    throw new NotSupportedException(LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !", this._OptionPresentation));
            }
            #endregion

            // Example with a page width of 800 in DeuxDeFront: card width 400, spacing 20, photo
            // side 200.
            this._EncartWidth = (this.PageBounds.Width / this._NbEncarts);
            this._ComputedInterEncart = (this._InterEncart * this.PageBounds.Width);
            this._ComputedFront1PhotoPercentSize = this._Front1PhotoPercentSize * this.PageBounds.Width;

            //on oublie les schemas de colonnes !
            this._ColumnsSchema1 = null;
            // Dropping the schemas makes RenderLine rebuild them with this page's bounds on first
            // use. _OldNoGrTaille is left as is.
            this._ColumnsSchema2 = null;

            return base.BeginPage(Evaluate, ref Position);
        }

        /// <summary>
        /// Le header est rendu hors des colonnes
        /// </summary>
        protected override double RenderColumnsHeader(double Position, bool Evaluate)
        {
            // Takes no height, because each card draws its own table header inside
            // RenderEncart1Front.
            return 0;
        }

        /// <summary>
        /// Affiche un libellé suivi de sa valeur, chacun limité à la moitié de la largeur et pouvant passer sur plusieurs lignes.
        /// </summary>
        double RenderLabelledLigne(double PositionY,double PositionX,double Width,string Label,string Value, bool Evaluate)
        {
            // The separator is part of the measured label, so the value starts just after it.
            Label += " : ";

            XFont LabelFont= this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold));
            XFont ValueFont = this.Styles.FontCollection.Get(this.Styles.BaseFont);

            XStringFormat MLStrAlignFormat = new XStringFormat();
            MLStrAlignFormat.Alignment = XStringAlignment.Near;
            MLStrAlignFormat.LineAlignment = XLineAlignment.Near;

            // Label and value may each wrap within half of the given width. The value is placed at
            // the label's measured width, not at the halfway mark.
            XSize LabelSize= this.CorrectSizeWithMultilines(Label, LabelFont, MLStrAlignFormat, Width / 2, -1);
            XSize ValueSize = this.CorrectSizeWithMultilines(Value, ValueFont, MLStrAlignFormat, Width / 2, -1);

            // In evaluate mode only the measurements run, so the returned height matches what
            // drawing would use.
            if (!Evaluate)
            {
                XBrush BrushFG = this.Styles.DefaultStyle.BrushForeground;
                AdvancedMLDrawString(this.Styles, this.Renderer, Label, LabelFont, BrushFG, new XRect(PositionX, PositionY, LabelSize.Width, LabelSize.Height), MLStrAlignFormat);
                AdvancedMLDrawString(this.Styles, this.Renderer, Value, ValueFont, BrushFG, new XRect(PositionX + LabelSize.Width, PositionY, ValueSize.Width, ValueSize.Height), MLStrAlignFormat);
            }

            // The taller of the two wrapped blocks sets the line height.
            if (ValueSize.Height > LabelSize.Height) return ValueSize.Height;
            return LabelSize.Height;
        }

        /// <summary>
        /// Affiche un libellé suivit d'une valeur, le résultat est placé sur la même ligne.
        /// </summary>
        double RenderMultiLabelledLigne(double PositionY, double PositionX,out double Width, string Label, string Value, bool Evaluate)
        {
            Label += " : ";

            XFont LabelFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold));
            XFont ValueFont = this.Styles.FontCollection.Get(this.Styles.BaseFont);

            XStringFormat MLStrAlignFormat = new XStringFormat();
            MLStrAlignFormat.Alignment = XStringAlignment.Near;
            MLStrAlignFormat.LineAlignment = XLineAlignment.Near;

            // Measured on one line without wrapping, unlike RenderLabelledLigne, so long values
            // are not limited to the card width.
            XSize LabelSize = this.Renderer.MeasureString(Label, LabelFont);
            XSize ValueSize = this.Renderer.MeasureString(Value, ValueFont);

            // Adds a small gap between label and value. The gap is also counted in the width
            // reported through Width.
            LabelSize.Width += this.Styles.HConvSpace;
            if (!Evaluate)
            {
                XBrush BrushFG = this.Styles.DefaultStyle.BrushForeground;
                AdvancedDrawString(this.Styles, this.Renderer, Label, LabelFont, BrushFG, new XRect(PositionX, PositionY, LabelSize.Width, LabelSize.Height), MLStrAlignFormat);
                AdvancedDrawString(this.Styles, this.Renderer, Value, ValueFont, BrushFG, new XRect(PositionX + LabelSize.Width, PositionY, ValueSize.Width, ValueSize.Height), MLStrAlignFormat);
            }

            // Lets the caller put the next label/value pair on the same line just after this one.
            Width = LabelSize.Width + ValueSize.Width;

            // Returns the label height only; the value shares the same base font size.
            return LabelSize.Height;
        }

        /// <summary>
        /// Rendu de l'encart en mode "une de front"
        /// </summary>
        double RenderEncart1Front(double PositionY, double PositionX,PSchema ColumnsSchemaUsed, DataSetLine Data, bool Evaluate)
        {
            // The photo occupies a square of _ComputedFront1PhotoPercentSize at the card's
            // top-left corner, whatever the presentation.
            XRect ImageBounds=new XRect(PositionX,PositionY
                ,this._ComputedFront1PhotoPercentSize,this._ComputedFront1PhotoPercentSize);

            // Text column starts after the photo plus half the spacing. Example: page 800,
            // DeuxDeFront, card at X: text at X+210, width 400−200−10 = 190.
            double NewTextPositionX=ImageBounds.Left+ImageBounds.Width+this._ComputedInterEncart/2;
            double TextMaxSize = this._EncartWidth - ImageBounds.Width - this._ComputedInterEncart / 2;
            double NewTextPositionY = PositionY;

            #region Dessin de l'image (ou du message d'absence)
            if (!Evaluate)
            {
                // Drawn only outside evaluate mode; in evaluate mode the photo area simply counts
                // toward the card height through ImageBounds.
                System.Drawing.Image Photo = this._ColumnsDescriber.Photo.GetImageFromResultLine(Data);

                if (Photo != null)
                {
                    this.DrawImageWithRatio(this._ColumnsDescriber.Photo.GetImageFromResultLine(Data), ImageBounds);
                }
                else
                {
                    // With no image, an italic message is centred in the photo square so the slot
                    // is not left blank.
                    XFont ImageStateDefaultFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Italic));
                    XStringFormat ImageStateDefaultFormat = new XStringFormat();
                    ImageStateDefaultFormat.Alignment = XStringAlignment.Center;
                    ImageStateDefaultFormat.LineAlignment = XLineAlignment.Center;

                    AdvancedDrawString(this.Styles, this.Renderer, LoadPack.Translate("(Pas de photo.)"),
                            ImageStateDefaultFont, this.Styles.DefaultStyle.BrushForeground, ImageBounds, ImageStateDefaultFormat);
                }
            }
            #endregion

            string Value;
            
            #region Affichage du code modèle + eventuel libellé modele
            // Model code uses a bold font one and a half times the base size, wrapped to the text
            // column width.
            XFont CodeFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Name,this.Styles.BaseFont.Size * 1.5, FontStyle.Bold);
            
            XStringFormat CodeFormat = new XStringFormat();
            CodeFormat.Alignment = XStringAlignment.Near;
            CodeFormat.LineAlignment = XLineAlignment.Near;
            
            Value = this._ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text; //valeur du champ code modèle
            
            XSize CodeModeleSize = this.CorrectSizeWithMultilines(Value, CodeFont, CodeFormat, TextMaxSize, -1);

            if (!Evaluate) AdvancedMLDrawString(this.Styles, this.Renderer, Value, CodeFont,
                    this.Styles.DefaultStyle.BrushForeground, new XRect(NewTextPositionX, PositionY, CodeModeleSize.Width, CodeModeleSize.Height), CodeFormat);

            // Later text starts below the wrapped code, so a long code pushes every field down.
            NewTextPositionY += CodeModeleSize.Height;


            Value = this._ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text; //valeur du champ libellé modèle
            // The model label line is skipped when empty, taking no vertical space.
            if (Value != "")
            {
                CodeFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
                CodeModeleSize = this.CorrectSizeWithMultilines(Value, CodeFont, CodeFormat, TextMaxSize, -1);

                if (!Evaluate) AdvancedMLDrawString(this.Styles, this.Renderer, Value, CodeFont,
                        this.Styles.DefaultStyle.BrushForeground, new XRect(NewTextPositionX, NewTextPositionY, CodeModeleSize.Width, CodeModeleSize.Height), CodeFormat);

                NewTextPositionY += CodeModeleSize.Height;
            }
            #endregion

            #region Le champ collection
            // A third of the card spacing separates the header block from the field lines.
            NewTextPositionY += this._ComputedInterEncart / 3;

            // Each optional field is drawn only if it is configured, visible and has non-empty
            // formatted text; otherwise it takes no height.
            if (this._ColumnsDescriber.Collection != null
                && this._ColumnsDescriber.Collection.Visible
                && this._ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text!="")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"Collection"),
                    this._ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Le champ RFS
            if (this._ColumnsDescriber.RFS != null
                && this._ColumnsDescriber.RFS.Visible
                && this._ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"RFS"),
                    this._ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Le champ Marque
            if (this._ColumnsDescriber.Marque != null
                && this._ColumnsDescriber.Marque.Visible
                && this._ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture, "Marque"), 
                    this._ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Le champ déclinaison
            if (this._ColumnsDescriber.Criteres != null
                && this._ColumnsDescriber.Criteres.Visible
                && this._ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"Déclinaison(s)"),
                    this._ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Le champ saison
            if (this._ColumnsDescriber.Saison != null
                && this._ColumnsDescriber.Saison.Visible
                && this._ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"Saison(s)"),
                    this._ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Les catégories, on prend bien soin de remplir une liste des catégories valides
            // Collects only the configured and visible categories, packed from index 0. Unused
            // slots stay null.
            string[] Cats=new string[4];
            int CatPos=0;
            if (this._ColumnsDescriber.Categorie1 != null && this._ColumnsDescriber.Categorie1.Visible) Cats[CatPos++] = this._ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
            if (this._ColumnsDescriber.Categorie2 != null && this._ColumnsDescriber.Categorie2.Visible) Cats[CatPos++] = this._ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
            if (this._ColumnsDescriber.Categorie3 != null && this._ColumnsDescriber.Categorie3.Visible) Cats[CatPos++] = this._ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
            if (this._ColumnsDescriber.Categorie4 != null && this._ColumnsDescriber.Categorie4.Visible) Cats[CatPos++] = this._ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
            string Lib=FormatString.Liste(", ", Cats);
            
            // One combined "Catégorie(s)" line replaces four separate lines and is skipped when
            // the joined text is empty.
            if (Lib!="") NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"Catégorie(s)"), Lib, Evaluate);
            #endregion

            #region Le champ theme
            if (this._ColumnsDescriber.Themes != null
                && this._ColumnsDescriber.Themes.Visible
                && this._ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"Thème(s)"),
                    this._ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Les tarifs
            // Holds the height of the last price pair drawn on the shared line; stays 0 when
            // neither PA nor PV is shown, so no line is added.
            double NextPositionToAdd = 0;
            double NewTextPositionX2 = NewTextPositionX;
            double ColumnWidth;
            
            NewTextPositionY += this.Styles.VConvSpace * 2;

            if (this._ColumnsDescriber.PA != null
                && this._ColumnsDescriber.PA.Visible
                && this._ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
            {
                NextPositionToAdd = RenderMultiLabelledLigne(NewTextPositionY, NewTextPositionX2, out ColumnWidth, LoadPack.Translate("PAMP"),
                    this._ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);

                // The next pair starts after this pair's width plus four horizontal spacing units,
                // keeping PA and PV on one line.
                NewTextPositionX2 += this.Styles.HConvSpace *4 + ColumnWidth;
            }

            if (this._ColumnsDescriber.PV != null
                && this._ColumnsDescriber.PV.Visible
                && this._ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
            {
                NextPositionToAdd = RenderMultiLabelledLigne(NewTextPositionY, NewTextPositionX2, out ColumnWidth, LoadPack.Translate("PV"),
                    this._ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);

                NewTextPositionX2 += this.Styles.HConvSpace *4 + ColumnWidth;
            }

            // PA and PV share one line, so its height is added once after both.
            NewTextPositionY += NextPositionToAdd;

            if (this._ColumnsDescriber.PVS != null
                && this._ColumnsDescriber.PVS.Visible
                && this._ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
                NewTextPositionY += RenderLabelledLigne(NewTextPositionY, NewTextPositionX, TextMaxSize, LoadPack.Translate(this.RenderCulture,"PVS"),
                    this._ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);
            #endregion

            #region Le rendu du détails des stocks
            // In UneDeFront the stock table goes in the text column under the fields, using a
            // schema whose bounds start right of the photo.
            if (this._OptionPresentation == EditionsPhotosPresentations.UneDeFront)
            {

                XGraphicsState TriGraphSave = null;

                // The table is drawn under a scale transform of GRatio, restored afterwards.
                // Positions are divided by GRatio going in and heights multiplied by it coming
                // out. Example: GRatio 0.8 and Y 300 give 375 in scaled units, and a header 20
                // high adds 16 on the page.
                if (ColumnsSchemaUsed.GRatio != 1)
                {
                    TriGraphSave = this.Renderer.Save();
                    this.Renderer.ScaleTransform(ColumnsSchemaUsed.GRatio);
                }

                NewTextPositionY += (this._ComputedInterEncart / 3) / ColumnsSchemaUsed.GRatio;
                NewTextPositionY += this.DrawColumnsHeader(NewTextPositionY / ColumnsSchemaUsed.GRatio, ColumnsSchemaUsed, Evaluate) * ColumnsSchemaUsed.GRatio;
                NewTextPositionY += ColumnsSchemaUsed.RenderDataLine(NewTextPositionY / ColumnsSchemaUsed.GRatio, Data, Evaluate) * ColumnsSchemaUsed.GRatio;

                if (TriGraphSave != null) this.Renderer.Restore(TriGraphSave);
            }
            #endregion

            double TotalPosition;
            // The card's text bottom is the lower of the text block's end and the photo's bottom,
            // so a short text block still clears the image.
            if (NewTextPositionY > (PositionY + ImageBounds.Height)) TotalPosition = NewTextPositionY;
            else TotalPosition = PositionY + ImageBounds.Height;
           
            #region Le rendu du détails des stocks
            // In the other presentations the table is placed below both photo and text across the
            // card width, starting from TotalPosition rather than the text position.
            if (!(this._OptionPresentation == EditionsPhotosPresentations.UneDeFront))
            {

                XGraphicsState TriGraphSave = null;

                if (ColumnsSchemaUsed.GRatio != 1)
                {
                    TriGraphSave = this.Renderer.Save();
                    this.Renderer.ScaleTransform(ColumnsSchemaUsed.GRatio);
                }

                TotalPosition += (this._ComputedInterEncart / 3) / ColumnsSchemaUsed.GRatio;
                TotalPosition += this.DrawColumnsHeader(TotalPosition / ColumnsSchemaUsed.GRatio, ColumnsSchemaUsed, Evaluate) * ColumnsSchemaUsed.GRatio;
                TotalPosition += ColumnsSchemaUsed.RenderDataLine(TotalPosition / ColumnsSchemaUsed.GRatio, Data, Evaluate) * ColumnsSchemaUsed.GRatio;

                if (TriGraphSave != null) this.Renderer.Restore(TriGraphSave);
            }
            #endregion

            // The card height runs from its top to its lowest drawn element, plus one card spacing
            // as a gap before the next row.
            return (TotalPosition - PositionY)+this._ComputedInterEncart;
        }

        /// <summary>
        /// Builds a per-card table schema for the given size grid and fits it to Bounds. The result
        /// is the scale used when drawing and the bounds expressed in that scaled space.
        /// </summary>
        PSchema CreateSchemaColumn(string NoGrilleTaille, XRect Bounds)
        {
            CSchema columnSchema = new CSchema(this.Styles, this.Renderer, this.ReportDataSet);

            base.ComposeColumnsSchema(columnSchema, new ColumnParameter[]{this._ColumnsDescriber.Stocks,
                        this._ColumnsDescriber.Commandes,
                        this._ColumnsDescriber.Livraisons,
                        this._ColumnsDescriber.Ventes});

            #region On substitue les entetes en mémoire
            // The owning report must be a FicheAnalytique; otherwise the cast throws.
            FicheAnalytique FAReport = (FicheAnalytique)this.Report;
            Dictionary<string, Dictionary<int, string>> GrTailles = FAReport.GrTailles;

            // When the grid is not known, the column titles are left unchanged.
            if (GrTailles != null && GrTailles.ContainsKey(NoGrilleTaille))
            {
                Dictionary<int, string> Tailles = GrTailles[NoGrilleTaille];

                // Expects the first column of the composed schema to be a group of single columns
                // whose titles may be size numbers.
                foreach (CSingleColumn Col in ((CMultiColumns)columnSchema.Columns[0]).Columns)
                {
                    if (FormatString.IsNumeric(Col.Title.Text))
                    {
                        // Numeric titles are size indexes into the grid. Example: title "3" with
                        // the grid mapping 3 to "M" becomes "M", and a number absent from the grid
                        // becomes an empty title. Zero, negative and non-numeric titles keep their
                        // text.
                        int NumTaille = Convert.ToInt32(Col.Title.Text);

                        if (NumTaille > 0)
                        {
                            if (Tailles.ContainsKey(NumTaille)) Col.Title = new PrintableString(Tailles[NumTaille]);
                            else Col.Title = new PrintableString("");
                        }
                    }
                }
            }
            #endregion

            #region On extension à la page en ajustant le vRatio
            // vRatio is the factor that makes the columns fit the bounds. Dividing the bounds by
            // it gives the area in the coordinates used after ScaleTransform(GRatio). Example:
            // vRatio 0.8 turns a width of 400 into 500.
            double vRatio = this.ExtendToPageBounds(columnSchema, columnSchema.Columns[0], Bounds);
            Bounds.Scale(1 / vRatio, 1 / vRatio);
            #endregion

            // Alternate line shading is turned off, and GRatio carries vRatio to
            // RenderEncart1Front.
            return new PSchema(this.ReportDataSet, columnSchema, Bounds) { AlternateLine = false, GRatio = vRatio };
        }

        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            // Level 0 lines draw nothing and only advance by one card spacing.
            if (Data.Level == 0) return this._ComputedInterEncart;

            #region la création des schémas pour la première fois, et la mémorisation du niveau de rendu
            // Keys are compared as object references with ==. Consecutive lines sharing the key
            // stay in the same card slot.
            if (!(this._LastRef == Data.Key)) 
            {
                this._CurrentEncartIndex++;
                this._LastRef = Data.Key;
            }

            // Example in DeuxDeFront: the third key reaches index 2, wraps to 0 and clears the row
            // state. The line's position then becomes the new row top.
            if (this._CurrentEncartIndex >= this._NbEncarts) //si on a rendu le nb d encarts maximun sur une colonne on retourne en haut à gauche de la prochaine zone d'impression
            {
                this._CurrentEncartIndex = 0;
                this._EncartMaxLineHeight = 0;
                this._EncartBaseLine = 0;
            }

            // Later cards on the row keep this Y, although the engine's Position has moved by
            // earlier row growth.
            if (this._EncartBaseLine == 0) this._EncartBaseLine = Position;
            #endregion

            #region Gestion de la grille de tailles
            string NoGrTaille=this._ColumnsDescriber.GrTaille.GetFormatedFromResultLine(Data).Text;
            
            // Cached schemas are dropped whenever the size-grid number changes. The column
            // titles depend on that grid, so a schema built for one grid must not be reused for
            // another.
            if (NoGrTaille!=this._OldNoGrTaille)
            {
                this._ColumnsSchema1=null;
                this._ColumnsSchema2=null;
                this._OldNoGrTaille=NoGrTaille;
            }
            #endregion

            // Card X is the page left plus one card width per preceding slot, e.g. slot 1 of 2 on
            // an 800-wide page starts 400 to the right.
            double PositionX = this.PageBounds.Left + (this._EncartWidth * this._CurrentEncartIndex);

            PSchema Schema=null;
            // Slot 0 gets its own schema, because in UneDeFront its table sits beside the photo
            // and in DeuxDeFront it is narrowed by the spacing.
            if (this._CurrentEncartIndex == 0)
            {
                if (this._ColumnsSchema1 == null)
                {
                    XRect Bounds;

                    switch (this._OptionPresentation)
                    {
                        case EditionsPhotosPresentations.UneDeFront:
                            // Bounds begin right of the photo and half the spacing. At slot 0 the
                            // width is the page width minus those, e.g. 800−200−10 = 590.
                            Bounds = new XRect(
                                    //Left
                                    PositionX + _ComputedFront1PhotoPercentSize + (_ComputedInterEncart / 2),
                                    //Top
                                    this.PageBounds.Height,
                                    //Width
                                    this.PageBounds.Width - (PositionX - this.PageBounds.Left) - _ComputedFront1PhotoPercentSize - (_ComputedInterEncart / 2),
                                    this.PageBounds.Height);
                            break;

                        case EditionsPhotosPresentations.DeuxDeFront:
                            // Narrowed by one spacing, e.g. 400−20 = 380, leaving a gap before the
                            // second card.
                            Bounds = new XRect(
                                    //Left
                                    PositionX,
                                    //Top
                                    this.PageBounds.Height,
                                    //Width
                                    this._EncartWidth - _ComputedInterEncart,
                                    this.PageBounds.Height);
                            break;

                        default:
                            // QuatreDeFront reaches this branch at slot 0 and stops with
                            // NotSupportedException.
                            throw new NotSupportedException();
                    }
                
                   
                    this._ColumnsSchema1 = this.CreateSchemaColumn(NoGrTaille, Bounds);
                }

                Schema = this._ColumnsSchema1;
            }
            else
            {
                // Non-first slots use the full card width, e.g. 400 on an 800-wide page in
                // DeuxDeFront.
                if (this._ColumnsSchema2 == null)
                    this._ColumnsSchema2 = this.CreateSchemaColumn(NoGrTaille, new XRect(
                                //Left
                                PositionX,
                                //Top
                                this.PageBounds.Height,
                                //Width
                                this._EncartWidth,
                                this.PageBounds.Height));

                Schema = this._ColumnsSchema2;
            }

            double RenderedLineHeight;
            switch (this._OptionPresentation)
            {
                case EditionsPhotosPresentations.UneDeFront:
                case EditionsPhotosPresentations.DeuxDeFront:
                    // Both supported presentations share the same card renderer; the presentation
                    // checks inside it decide where the table goes.
                    RenderedLineHeight = this.RenderEncart1Front(this._EncartBaseLine, PositionX, Schema, Data, Evaluate);
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Only the growth beyond the tallest card so far is reported, so the engine advances
            // by the row's maximum height. Example: cards 120 then 90 report 120 then 0; cards 120
            // then 150 report 120 then 30.
            double Diff = RenderedLineHeight-this._EncartMaxLineHeight;

            if (Diff > 0) this._EncartMaxLineHeight = RenderedLineHeight; else Diff = 0;

            return Diff;
        }

        protected override double LastRefMessage(double Position, bool Evaluate)
        {
            // Adds one card spacing at the end of a reference group.
            return this._ComputedInterEncart;
        }
        #endregion
    }
}
