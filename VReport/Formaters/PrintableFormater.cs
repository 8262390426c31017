/*
 * Lays out and draws a report page by page on a PdfSharp XGraphics renderer: column headers, page
 * headers and footers, filter, legend and sort blocks, graphs, data lines and a closing note.
 * BeginRender clears the column schema and builds Styles. The first RenderPage(bool) after it
 * computes PageBounds and the column schema, fitting the columns to the page width either by
 * widening one column or by a scale ratio that enlarges PageBounds. EndRender drops Styles. Most
 * drawing overrides take an Evaluate or Simulate flag; when it is set they only return the height
 * they would use, so layout can be measured before anything is drawn. Running fields carry block,
 * alternate-line and section start positions from one call to the next.
 */
using System;
using VReport.Formaters.PrintableUtils;

namespace VReport.Formaters
{
    /// <summary>
    /// Classe de base pour les formaters imprimable
    /// </summary>
    public class PrintableFormater : VReportFormater, global::VReport.Formaters.IPrintableFormater
    {
        #region Declarations

        #region Membres principaux

        public const string Ean13FontName="EanBwrP36Tt";
        public const double Ean13SizeMultiplier=3.0;


        /// <summary>
        /// Obtient/donne le renderer en cours
        /// </summary>
        protected PdfSharp.Drawing.XGraphics Renderer = null;


        /// <summary>
        /// Pixel layout of the visible columns. It is null from BeginRender until the next
        /// RenderPage(bool) builds it through ComputeColumnsSchema, and it is then reused for every
        /// later page of the same rendering, with only its renderer refreshed.
        /// </summary>
        protected global::VReport.Formaters.PrintableUtils.P.PSchema ColumnsSchema;

        #region Formats/dimensions

        /// <summary>
        /// Format ouvert A3 paysage avec paginQ&R
        /// </summary>
        private bool _BookFormat = true;
        /// <summary>
        /// Marges d'impression des rapports (Utilisables pour l'impressions
        /// </summary>
        protected global::VReport.Utilitaires.XMargins _PageMargins = Utilitaires.XMargins.CreateFromSquareMM(10);
        /// <summary>
        /// Marges réelles de l'imprimante (Constatées)
        /// </summary>
        private global::VReport.Utilitaires.XMargins _HardMargins = Utilitaires.XMargins.Null;
        /// <summary>
        /// Margins actually used for PageBounds. GetRealMargins derives them, and they are
        /// refreshed whenever PageMargins or HardMargins is set. The starting value is the same 10
        /// mm square as _PageMargins, and it holds until one of those setters runs.
        /// </summary>
        protected global::VReport.Utilitaires.XMargins _RealPageMargins = Utilitaires.XMargins.CreateFromSquareMM(10);

        /// <summary>
        /// Rectangle complet d'impression, utile à l'enfant
        /// </summary>
        protected PdfSharp.Drawing.XRect PageBounds = new PdfSharp.Drawing.XRect(0, 0, 0, 0);

        /// <summary>
        /// Fractions of PageBounds.Width that bound the first-page title box: its text wraps at 80%
        /// of the width, and the box is never narrower than 40%.
        /// </summary>
        protected float _TitlePageRelativeMaxSize = 0.8f;
        protected float _TitlePageRelativeMinSize = 0.4f;

        #endregion

        /// <summary>
        /// Obtient les marges d'impression utilisables
        /// </summary>
        public global::VReport.Utilitaires.XMargins PageMargins
        {
            get { return _PageMargins; }
            set
            {
                _PageMargins = value;
                // This must follow the assignment above, because GetRealMargins reads the new
                // _PageMargins together with the current _HardMargins. PageBounds only reflects
                // the change when it is next computed, after BeginRender has cleared the schema.
                _RealPageMargins=GetRealMargins();
            }
        }
        /// <summary>
        /// Obtient/donne les marges réelles de la page
        /// </summary>
        public global::VReport.Utilitaires.XMargins HardMargins
        {
            get
            {
                return _HardMargins;
            }
            set
            {
                _HardMargins = value;			
                // Keeps _RealPageMargins in step with the new hardware margins, with the same
                // delay before PageBounds reflects the change.
                _RealPageMargins=GetRealMargins();
            }
        }

        /// <summary>
        /// Obtient la taille de la page
        /// </summary>
        protected double PageWidth
        {
            // Printable width between the real margins on the current renderer. Reading it before
            // RenderOn has supplied a renderer dereferences null.
            get { return Renderer.PageSize.Width - _RealPageMargins.Width; }
        }
        /// <summary>
        /// Obtient les marges réelles avec les marges de pages incluses
        /// </summary>
        /// <returns></returns>
        protected global::VReport.Utilitaires.XMargins GetRealMargins()
		{
			// Left and top shrink by the hardware margins while right and bottom grow by them,
			// which shifts the printable area. Example: page margins of 28 on every side and hard
			// margins of 5 give left 23, right 33, top 23 and bottom 33.
			global::VReport.Utilitaires.XMargins Result = new Utilitaires.XMargins(_PageMargins.Left-_HardMargins.Left,_PageMargins.Right+_HardMargins.Right
				,_PageMargins.Top-_HardMargins.Top,_PageMargins.Bottom+_HardMargins.Bottom);
			return Result;
		}

        /// <summary>
        /// Fonts, brushes, pens and spacing used by the drawing methods. InitBrushesStylesAndColors
        /// builds it during BeginRender and EndRender sets it back to null, so drawing only works
        /// between those two calls.
        /// </summary>
        public global::VReport.Formaters.PrintableUtils.PrintableFormaterStyles Styles = null;
        #endregion

        #region Features
        /// <summary>
        /// Vrai si le formater ne pourra pas rendre quoi que ce soit
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // BaseReport is checked before the generated row count is read. A missing report
                // or zero generated rows both mean there is nothing to draw.
                if (BaseReport == null) return true;
                if (BaseDataSet.NbGeneratedRows < 1) return true;
                return false;
            }
        }

        /// <summary>
        /// Only the two option names handled by GetReportOption and SetReportOption return true.
        /// The switch compares strings exactly, so "Landscape" with a capital letter is
        /// unsupported.
        /// </summary>
        public bool SupportReportOption(string optionName)
        {
            switch (optionName)
            {
                case "landscape":
                case "fax":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps an option name to its flag in BaseReport.Options and returns 1 when the flag is
        /// set, 0 otherwise. Unknown names also return 0, so a result of 0 cannot tell an unset
        /// flag from an unsupported name.
        /// </summary>
        public int GetReportOption(string optionName)
        {
            switch (optionName)
            {
                case "landscape":
                    return (BaseReport.Options & Constantes.ReportOptions.Landscape) > 0 ? 1 : 0;
                case "fax":
                    return (BaseReport.Options & Constantes.ReportOptions.Fax) > 0 ? 1 : 0;
            }
            return 0;
        }

        /// <summary>
        /// Any value above zero sets the flag; zero or a negative value clears it. Unknown names
        /// change nothing. Example: SetReportOption("fax", -1) clears the Fax flag.
        /// </summary>
        public void SetReportOption(string optionName, int value)
        {
            switch (optionName)
            {
                case "landscape":
                    if (value > 0) BaseReport.Options |= global::VReport.Constantes.ReportOptions.Landscape;
                    else BaseReport.Options &= ~global::VReport.Constantes.ReportOptions.Landscape;
                    break;
                case "fax":
                    if (value > 0) BaseReport.Options |= global::VReport.Constantes.ReportOptions.Fax;
                    else BaseReport.Options &= ~global::VReport.Constantes.ReportOptions.Fax;
                    break;
            }
        }
        #endregion

        #region Evenements
		/// <summary>
		/// RenderLine raises this only when drawing for real. It fires for each line that is
		/// neither at the schema's last level index nor a detail line, and it fires before that
		/// line is drawn.
		/// </summary>
		public event RenderNewTotalLineEventHandler RenderNewTotalLine;
        public delegate void RenderNewTotalLineEventHandler(global::VReport.Formaters.PrintableFormater Source, global::VReport.ReportDatas.DataSetLine ResultLine);
        #endregion

        #region Style calculation
        protected virtual void InitBrushesStylesAndColors()
        {
			// Styles are built from Report, so a report must be attached before BeginRender calls
			// this. Overrides must still assign Styles, because RenderPage(bool) and the drawing
			// methods use it straight away.
			Styles= new global::VReport.Formaters.PrintableUtils.PrintableFormaterStyles(Report);
		}
		#endregion
        #endregion

        #region Constructeurs
        public PrintableFormater()
		{
			
		}
        #endregion

        #region Incomprehensible code

        /// <summary>
        /// Nom traduit du formater
        /// </summary>
        public override string ToString()
        {
            return LoadResources.LoadPack.Translate("Document imprimable");
        }


		/// <summary>
		/// Imprime de façon complète une page du rapport
		/// </summary>
		/// <param name="NoPage">numéro de la page à imprimer</param>
		public void RenderPage(int NoPage)
		{
			// Walks from page 1 and renders every page in simulation except page NoPage, which is
			// the only one drawn; simulating the other pages keeps pagination state advancing. The
			// loop only stops when RenderPage reports the report finished, so pages after NoPage
			// are simulated too, and a NoPage beyond the last page draws nothing.
			int I=1;
			// BeginRender must come first, because it clears ColumnsSchema and builds Styles, and
			// the loop needs both.
			BeginRender();
			//Affiche toutes les pages de rapport jusqu'à la demandée.
			while (!RenderPage(I!=NoPage)) I++;
			// Releases Styles; any later RenderPage needs a new BeginRender first.
			EndRender();
		}

        /// <summary>
        /// Calcule le ratio d'échelle entre la taille actuelle et la taille voulue
        /// </summary>
        /// <param name="ActualSize">Taille actuelle</param>
        /// <param name="MaxWantedX">Taille maximale voulue</param>
        /// <returns>Le ratio, 1 si aucun ratio n'est à appliquer</returns>
        protected double ComputeScaleRatio(double ActualSize, double MaxWantedX)
        {
            // Returns the factor that shrinks MaxWantedX down to ActualSize, and never a value
            // above 1. Example: ActualSize 500 and MaxWantedX 1000 give 0.5. ActualSize 1200 and
            // MaxWantedX 1000 give 1 because the content already fits, and a MaxWantedX of 0 or
            // less also gives 1.
            if (MaxWantedX <= 0) return 1;			//on ne calcule pas pour une taille ignorée

            double ActualSizeX = ActualSize;
            if (ActualSizeX > MaxWantedX) return 1;

            return ActualSizeX / MaxWantedX;
        }

        /// <summary>
        /// Obtient la hauteur utilisable de la page
        /// </summary>
        protected override double GetPageSize()
        {
            // Usable height comes from PageBounds. That value only exists once RenderPage(bool)
            // has run, and RecomputePageBounds enlarges it when the columns were scaled.
            return PageBounds.Height;
        }

        /// <summary>
        /// Redéfini le Renderer pour le rapport.
        /// </summary>
        /// <param name="gfx">Nouveau Renderer</param>
        public void RenderOn(PdfSharp.Drawing.XGraphics gfx)
        {
            // Must be called before any rendering, since measurements and drawing calls go through
            // Renderer.
            Renderer = gfx;
        }

        /// <summary>
        /// Fonction Virtuelle : rendu de la page d'impression en cours
        /// En standard, calcule les positions des blocks, appels les fonction de Render 
        /// de l'objet Générique et renvois si le rendu est terminé ou non.
        /// </summary>
        /// <param name="Simulate">Vrai si c'est une simulation, Faux sinon</param>
        /// <returns>Vrai si le rendu est terminé, Faux sinon</returns>
        public override bool RenderPage(bool Simulate)
        {
            // The graphics state is saved so that any transform left by page drawing is undone in
            // finally, even when base.RenderPage throws.
            PdfSharp.Drawing.XGraphicsState lastState = Renderer.Save();
            try
            {
                Styles.FontCollection.ClearTemporary();

                // Only the first page after BeginRender builds the layout. Later pages reuse the
                // schema and PageBounds, so a margin or page-size change made in the middle of a
                // rendering is not picked up.
                if (ColumnsSchema == null)
                {
                    //Page bounds (garde toutes les informations supplémentaires sur le Context de dessin)
                    PageBounds = new PdfSharp.Drawing.XRect(Renderer.PageOrigin.X + _RealPageMargins.Left, Renderer.PageOrigin.Y + _RealPageMargins.Top
                        , Renderer.PageSize.Width - _RealPageMargins.Width, Renderer.PageSize.Height - _RealPageMargins.Height);
                    ComputeColumnsSchema();
                }
                // Every page hands the current renderer to the schema, since RenderOn may have
                // switched graphics objects between pages.
                ColumnsSchema.UpdateRenderer(Renderer);

                // True means the report is finished; RenderPage(int) relies on this to stop its
                // loop.
                return base.RenderPage(Simulate);
            }
            finally
            {
                Renderer.Restore(lastState);
            }
        }

        #endregion

        #region Columns calculation
        /// <summary>
        /// Obtient les colonnes à composer dans le schéma d'affichage
        /// </summary>
        /// <returns>Les définitions de colonnes</returns>
        protected virtual global::VReport.Configuration.ColumnParameter[] GetColumnsToCompose()
        {
            // By default every column definition of the dataset is returned, visible or not;
            // ComposeColumnsSchema filters out the hidden ones. An override can return another
            // list, and that list then also drives the choice of resizeable column by index.
            return ReportDataSet._ColumnsDef;
        }

        /// <summary>
        /// Calcul du schéma d'affichage des colonnes
        /// </summary>
        /// <returns>Vrai si un ratio a été appliqué</returns>
        protected virtual bool ComputeColumnsSchema()
        {
            // Builds the layout in stages: the optional reference column, then the configured
            // columns, then the fit step that either widens one column or yields a scale ratio,
            // and finally the PSchema placed in PageBounds. Returns true when the columns did not
            // fit and a ratio below 1 was applied.
            global::VReport.Formaters.PrintableUtils.C.CSchema Result = new global::VReport.Formaters.PrintableUtils.C.CSchema(Styles, Renderer
                , ReportDataSet);

            global::VReport.Formaters.PrintableUtils.C.CColumn ResizeableColumn = null;
            // Unless the NoRefColumn option is set, a reference column leads the schema and
            // becomes the default column to stretch. ComposeResizeableColumn may still pick
            // another one.
            if ((Report.Options & global::VReport.Constantes.ReportOptions.NoRefColumn) == 0)
            {
                using (global::VReport.Formaters.PrintableUtils.C.CRefColumn RefColumn = new global::VReport.Formaters.PrintableUtils.C.CRefColumn(Result))
                {
                    Result.Columns.Add(RefColumn);
                    ResizeableColumn = RefColumn;
                }
            }

            global::VReport.Configuration.ColumnParameter[] ColumnsToCompose = GetColumnsToCompose();

            ComposeColumnsSchema(Result, ColumnsToCompose);

            // Unscaled bounds from the renderer origin, page size and real margins; the fit step
            // measures against these.
            PageBounds = new PdfSharp.Drawing.XRect(Renderer.PageOrigin.X + _RealPageMargins.Left, Renderer.PageOrigin.Y + _RealPageMargins.Top
                    , Renderer.PageSize.Width - _RealPageMargins.Width, Renderer.PageSize.Height - _RealPageMargins.Height);
            //Résize de la colone la plus à droite.
            double Ratio = ComposeResizeableColumn(ColumnsToCompose, Result, ResizeableColumn, PageBounds);

            // A ratio below 1 divides the bounds and so enlarges them, which lets the same columns
            // fit a larger virtual page. Example: a ratio of 0.5 turns a 500-wide area into 1000.
            RecomputePageBounds(Ratio);
            //Création du PSchema.

            ColumnsSchema = new global::VReport.Formaters.PrintableUtils.P.PSchema(ReportDataSet, Result, PageBounds);
            // The ratio is stored with the schema. The hook below runs only once ColumnsSchema,
            // its ratio and PageBounds are all final.
            ColumnsSchema.GRatio = Ratio;

            OnColumnsSchemaComputed();

            return Ratio != 1;
        }

        /// <summary>
        /// A ratio of exactly 1 leaves PageBounds untouched. Otherwise origin and size are all
        /// divided by the ratio. Example: a ratio of 0.8 turns origin (20, 20) and size 400 x 600
        /// into (25, 25) and 500 x 750.
        /// </summary>
        protected void RecomputePageBounds(double Ratio)
        {
            if (Ratio == 1) return;

            PageBounds = new PdfSharp.Drawing.XRect((Renderer.PageOrigin.X + _RealPageMargins.Left) / Ratio, (Renderer.PageOrigin.Y + _RealPageMargins.Top) / Ratio,
                        (Renderer.PageSize.Width - _RealPageMargins.Width) / Ratio, (Renderer.PageSize.Height - _RealPageMargins.Height) / Ratio);
        }

        /// <summary>
        /// Empty hook for subclasses, called at the end of ComputeColumnsSchema.
        /// </summary>
        protected virtual void OnColumnsSchemaComputed()
        {
        }

        /// <summary>
        /// Chooses the column to stretch and passes it to ExtendToPageBounds, returning that
        /// method's ratio. Report.AutoSizeableColumn indexes the Columns array, hidden entries
        /// included, not the schema; a matching schema column replaces the reference column. With
        /// no index set and no reference column, the first visible definition is used.
        /// </summary>
        protected double ComposeResizeableColumn(global::VReport.Configuration.ColumnParameter[] Columns, global::VReport.Formaters.PrintableUtils.C.CSchema Schema, global::VReport.Formaters.PrintableUtils.C.CColumn ResizeableColumn, PdfSharp.Drawing.XRect PageBounds)
        {
            int ResizeColIndex = Report.AutoSizeableColumn;
            
            //Cas standard : Pas d'index spécifié.
            if (ResizeableColumn == null && ResizeColIndex<0)
            {
                // Example: if definitions 0 and 1 are hidden and 2 is visible, index 2 is chosen.
                // If none is visible the index stays negative and no column is stretched.
                int i=0;
                foreach (global::VReport.Configuration.ColumnParameter Column in Columns)
                {
                    if (Column.Visible)
                    {
                        ResizeColIndex = i;
                        break;
                    }
                    i++;
                }
            }

            // An index outside the array leaves the earlier choice in place, which is the
            // reference column or null.
            if (ResizeColIndex > -1 && ResizeColIndex < Columns.Length)
            {
                string ColumnIdentifier;
                // Grouped definitions are looked up by their details element's UID, because
                // ComposeColumnsSchema merges them into one schema entry per element.
                if (Columns[ResizeColIndex].DetailsElement == null)
                    ColumnIdentifier = Columns[ResizeColIndex].UID;
                else ColumnIdentifier = Columns[ResizeColIndex].DetailsElement.UID;

                // The loop does not stop at the first hit, so when several schema columns share
                // the identifier the last one wins. With no match, the earlier choice stands.
                foreach(global::VReport.Formaters.PrintableUtils.C.CColumn Column in Schema.Columns)
                    if (Column.DataUID == ColumnIdentifier) ResizeableColumn= Column;
            }
            return ExtendToPageBounds(Schema, ResizeableColumn, PageBounds);
        }
        /// <summary>
        /// Etend la colonne principale vers la droite de la page
        /// </summary>
        /// <param name="Schema">Schéma courant d'impression</param>
        protected double ExtendToPageBounds(global::VReport.Formaters.PrintableUtils.C.CSchema Schema, global::VReport.Formaters.PrintableUtils.C.CColumn ResizeableColumn, PdfSharp.Drawing.XRect LPageBounds)
        {
			//Pour audit par exemple : la page est transformé en portrait
			if (LPageBounds.Width == 0)
			{
				// Rebuilds the bounds from the renderer and the real margins when the width passed
				// in is zero.
				LPageBounds = new PdfSharp.Drawing.XRect(Renderer.PageOrigin.X + _RealPageMargins.Left, Renderer.PageOrigin.Y + _RealPageMargins.Top
					, Renderer.PageSize.Width - _RealPageMargins.Width, Renderer.PageSize.Height - _RealPageMargins.Height);
			}
			
			// A temporary PSchema placed with the PageBounds field is built to measure the total
			// width of the composed columns.
			global::VReport.Formaters.PrintableUtils.P.PSchema PSchema = new global::VReport.Formaters.PrintableUtils.P.PSchema(ReportDataSet, Schema, PageBounds);
            double ActualSizeX = PSchema.Width;
            double MaxWantedX = LPageBounds.Width;

            double Result;
            // Spare width goes to the resizeable column and the ratio stays 1. Example: a page
            // width of 800 and columns 650 wide give 150 to that column. With no resizeable column
            // the space stays empty.
            if (MaxWantedX > ActualSizeX)
            {
                if (ResizeableColumn != null) ResizeableColumn.SpreadFreeSpace(MaxWantedX - ActualSizeX);
                Result = 1;
            }
            else
            {
                // Columns at least as wide as the page give the page-to-columns ratio. Example:
                // page 500 and columns 1000 give 0.5, and equal widths give 1. A ratio under 0.01,
                // meaning columns more than a hundred times the page width, aborts with an
                // exception.
                Result = ComputeScaleRatio(LPageBounds.Width, ActualSizeX);
                if (Result != 1)
                {
                    //Layout problem
                    if (Result < 0.01)
                        //impossible de générer le layout
                        throw new logger.UEG_Exception(33554572);
                }
            }
            return Result;
        }
		/// <summary>
		/// Turns each visible column definition into a schema column, in array order, and skips
		/// hidden ones. Definitions that share a details element are merged. The first of them
		/// creates a CMultiColumns, and the factory must return that type for such definitions or
		/// the cast throws. Later ones add a line to it through AddOtherLine. The merged entry
		/// keeps the position of its first member.
		/// </summary>
		protected void ComposeColumnsSchema(global::VReport.Formaters.PrintableUtils.C.CSchema SchemaToComplete,global::VReport.Configuration.ColumnParameter[] Columns)
		{
			global::VReport.Formaters.PrintableUtils.C.CSchema Schema=SchemaToComplete;
			// Maps a details element UID to its merged column. The dictionary is local to this
			// call, so a group never spans two schemas.
			System.Collections.Generic.Dictionary<string, global::VReport.Formaters.PrintableUtils.C.CMultiColumns> MultiColumns= new System.Collections.Generic.Dictionary<string, global::VReport.Formaters.PrintableUtils.C.CMultiColumns>();
            foreach (global::VReport.Configuration.ColumnParameter Column in Columns)
            {
				if (Column.Visible)
                {
					if (Column.DetailsElement!=null)
					{
						if (MultiColumns.ContainsKey(Column.DetailsElement.UID))
						{
							global::VReport.Formaters.PrintableUtils.C.CColumn.AddOtherLine(MultiColumns[Column.DetailsElement.UID],
								Styles.GetStyleForColumn(Column),Column);//Ajoute une ligne d'entétes supplémentaires à la SC courante. 
						}
						else
						{
							global::VReport.Formaters.PrintableUtils.C.CMultiColumns created=((global::VReport.Formaters.PrintableUtils.C.CMultiColumns)
								global::VReport.Formaters.PrintableUtils.C.CColumn.CreateFromColumnParameter(Schema,
								Styles.GetStyleForColumn(Column),Column));
							MultiColumns.Add(Column.DetailsElement.UID,created);
							Schema.Columns.Add(created);
						}
					}
					else
					{
						global::VReport.Formaters.PrintableUtils.C.CColumn criated=global::VReport.Formaters.PrintableUtils.C.CColumn.CreateFromColumnParameter(Schema
							,Styles.GetStyleForColumn(Column),Column);
						Schema.Columns.Add(criated);
					}
				}
			}
			MultiColumns.Clear();
		}
		#endregion

		#region Pages Rendering
		public override void BeginRender()
		{
			// Clearing ColumnsSchema forces the next RenderPage(bool) to rebuild the layout and
			// PageBounds.
			ColumnsSchema=null;
			// _BookFormat takes the value of the user parameter read here. When it is true,
			// headers and footers switch sides between odd and even pages.
			_BookFormat= Report.UserParams.GetBool("VReport_NoBookFormat");

			base.BeginRender();
			InitBrushesStylesAndColors();
		}

        public override void EndRender()
        {
            base.EndRender();

            // From here on Styles is null, and RenderPage(bool) would throw on it until
            // BeginRender runs again.
            Styles = null;
        }

	    public void SetUserParams(TemplateObjet.ParamsControl.IParamsValues userParams)
	    {
	        // Ignored when no report is attached.
	        if (BaseReport != null) BaseReport.UserParams = userParams;
	    }

		PdfSharp.Drawing.XBrush GetForegroundBrush(PdfSharp.Drawing.XBrush Brush)
		{
			// A null brush falls back to the default style's foreground.
			if (Brush==null) return Styles.DefaultStyle.BrushForeground;
			return Brush;
		}

		/// <summary>
		/// Measures text for layout. When the text is narrower than MaxWidth, the measured width
		/// gets a right margin: HMargin, or the width of one "i" when HMargin is left at -1.
		/// Example: text 80 wide, MaxWidth 100 and HMargin 10 return a width of 90 with the
		/// measured height. Wider text returns exactly MaxWidth wide, with a wrapped height
		/// estimate.
		/// </summary>
		protected PdfSharp.Drawing.XSize CorrectSizeWithMultilines(string Text,PdfSharp.Drawing.XFont UsedFont,PdfSharp.Drawing.XStringFormat Format,double MaxWidth,double HMargin=-1)
		{
			PdfSharp.Drawing.XSize Result=Renderer.MeasureString(Text,UsedFont,Format);
			if (Result.Width>=MaxWidth)
			{
				// For text wider than the maximum, the line count is estimated for each of its lines
				// (split on \n) as ceil(width / max), with 10% extra height per line. For example, a
				// width of 250, a max of 100 and a height of 12 give 3 lines and a height of 39.6.
				double Lines=0;
				foreach (string Part in Text.Split('\n'))
					Lines+=Math.Max(1,Math.Ceiling(Renderer.MeasureString(Part,UsedFont,Format).Width/MaxWidth));
				return new PdfSharp.Drawing.XSize(MaxWidth,Result.Height*1.1*Lines);
			}
			else
			{
				// Only the exact value -1 selects the "i" width; an HMargin of 0 adds nothing.
				if (HMargin==-1) Result.Width+=Renderer.MeasureString("i",UsedFont,Format).Width;
				else Result.Width+=HMargin;
				return Result;
			}
		}
		

		/// <summary>
		/// DrawString avancé Gérant le colaescage de l'espace libre
		/// </summary>
		/// <param name="txt">Texte à afficher</param>
		/// <param name="font">Police à utiliser</param>
		/// <param name="brush">Brush utiliser pour le dessin</param>
		/// <param name="bounds">Point (0,0) pour dessiner</param>
		/// <param name="format">format alignement du texte</param>
		public static void AdvancedMLDrawString(global::VReport.Formaters.PrintableUtils.PrintableFormaterStyles Styles, PdfSharp.Drawing.XGraphics Renderer, string txt, PdfSharp.Drawing.XFont font, PdfSharp.Drawing.XBrush brush, PdfSharp.Drawing.XRect bounds, PdfSharp.Drawing.XStringFormat format)
		{
			// Draws wrapped text through PdfSharp's XTextFormatter, which breaks lines at
			// bounds.Width. Near maps to left, Center to centred and Far to right. The formatter
			// lays out from the top-left only, so the text starts at bounds.Y in both branches
			// below, whatever the line alignment.
			if(txt==null || txt=="") return;					//Si on a pas de texte à afficher : pas d'affichage
			PdfSharp.Drawing.Layout.XTextFormatter Formatter= new PdfSharp.Drawing.Layout.XTextFormatter(Renderer);
			switch(format.Alignment)									//Alignement horizontal
			{
				case PdfSharp.Drawing.XStringAlignment.Center : Formatter.Alignment=PdfSharp.Drawing.Layout.XParagraphAlignment.Center; break;
				case PdfSharp.Drawing.XStringAlignment.Far : Formatter.Alignment=PdfSharp.Drawing.Layout.XParagraphAlignment.Right; break;
				case PdfSharp.Drawing.XStringAlignment.Near : Formatter.Alignment=PdfSharp.Drawing.Layout.XParagraphAlignment.Left; break;
			}
            // A null brush falls back to the default style's foreground, as in AdvancedDrawString.
            if (brush==null) brush=Styles.DefaultStyle.BrushForeground;
				if (format.LineAlignment==PdfSharp.Drawing.XLineAlignment.Center)
				{
					double Height=font.GetHeight();
					PdfSharp.Drawing.XRect MyRect=new PdfSharp.Drawing.XRect(bounds.X,bounds.Y+Height*0/3,bounds.Width,bounds.Height);
					Formatter.DrawString(txt,font,brush,MyRect,PdfSharp.Drawing.XStringFormats.TopLeft);
				}
				else Formatter.DrawString(txt,font,brush,bounds,PdfSharp.Drawing.XStringFormats.TopLeft);
		}
		/// <summary>
		/// DrawString avancé Gérant le colaescage de l'espace libre
		/// </summary>
		/// <param name="txt">Texte à afficher</param>
		/// <param name="font">Police à utiliser</param>
		/// <param name="brush">Brush utiliser pour le dessin</param>
		/// <param name="bounds">Point (0,0) pour dessiner</param>
		/// <param name="format">format alignement du texte</param>
		public static void AdvancedDrawString(global::VReport.Formaters.PrintableUtils.PrintableFormaterStyles Styles, PdfSharp.Drawing.XGraphics Renderer, string txt, PdfSharp.Drawing.XFont font, PdfSharp.Drawing.XBrush brush, PdfSharp.Drawing.XRect bounds, PdfSharp.Drawing.XStringFormat format)
		{
			// Draws each part of the text between \n separators on a single line. Any part too
			// wide for bounds.Width is shortened with an ellipsis instead of being wrapped.
			if(txt==null || txt=="") return;					//Si on a pas de texte à afficher : pas d'affichage
            if (brush==null) brush=Styles.DefaultStyle.BrushForeground;

            // Un texte de plusieurs lignes (la désignation d'une facture et sa taille) s'écrit ligne sous ligne, comme on le mesure
            string[] Lignes = txt.Split('\n');
            // Each part gets one font height and is drawn by a recursive call, so it is shortened
            // on its own. With centred line alignment the block is centred. Example: a bounds
            // height of 50, a font height of 10 and three lines start at Y + 10. When the lines
            // are taller than the bounds the offset is 0 and they run past the bottom.
            if (Lignes.Length > 1)
            {
                double Hauteur = font.GetHeight();
                double Y = bounds.Y + (format.LineAlignment == PdfSharp.Drawing.XLineAlignment.Center ? Math.Max(0, bounds.Height - Hauteur * Lignes.Length) / 2 : 0);
                foreach (string Ligne in Lignes)
                {
                    // Trimming \r lets \r\n line endings measure and draw like \n alone.
                    AdvancedDrawString(Styles, Renderer, Ligne.TrimEnd('\r'), font, brush, new PdfSharp.Drawing.XRect(bounds.X, Y, bounds.Width, Hauteur), format);
                    Y += Hauteur;
                }
                return;
            }

            // Trailing spaces are ignored when checking whether the text fits.
            string LSResult=txt.TrimEnd(' ');

            //Compression automatique du texte avec des ...
            while (LSResult.Length > 0
               && Renderer.MeasureString(LSResult, font, format).Width > bounds.Width)
            {
                // Each pass drops one character, trims trailing spaces and retries with an
                // ellipsis appended. Example: "Net amount" that is too wide becomes "Net amoun…",
                // then "Net amou…", and so on. If nothing fits, txt ends up empty and a lone
                // ellipsis is drawn.
                txt = txt.Substring(0, txt.Length - 1).TrimEnd(' ');
                LSResult = txt + "…";
                if (txt.Length == 0) break;
            }

            Renderer.DrawString(LSResult,font,brush,bounds,format);
		}

		/// <summary>
		/// Top and bottom of the current run of last-level lines, with 0 meaning no run is open.
		/// RenderHSep draws column separators between the two. RenderLine, DrawSurveyGrTaille and
		/// OnSurveyAlert open and close runs, and BeginPage clears the start.
		/// </summary>
		protected double _StartBlockPosition=0;
		protected double _LastBlockPosition=0;

		/// <summary>
		/// Alternate-row state carried from one data line to the next, plus whether the next
		/// last-level line is the first one after a total line. RenderLine changes both only when
		/// drawing.
		/// </summary>
		protected bool _LastAlternateLine=true;
		protected bool _LastFirstLastLevelLine=false;
		#endregion

		#region Column Header rendering
		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			// The header band is drawn against the shared ColumnsSchema built for this rendering.
			return DrawColumnsHeader(Position,ColumnsSchema ,Evaluate);
		}
        /// <summary>
        /// Returns the header height whether or not it draws. Without multi-columns the band is
        /// twice the header font height. With them it is the header height plus the sub-header
        /// height, each times 1.1, plus HConvSpace. A group-title row of 1.5 header heights plus
        /// VConvSpace is added when _HaveMultiHeader is set, and two more VConvSpace are added on
        /// return. Example: font height 10, no multi-columns or group titles and VConvSpace 2 give
        /// 20 + 4 = 24.
        /// </summary>
        protected virtual double DrawColumnsHeader(double Position, global::VReport.Formaters.PrintableUtils.P.PSchema Schema, bool Evaluate)
        {
            double TotalHeight;
            double HeightMultiCol = 0;
            double HeightNMultiCol = 0;
            PdfSharp.Drawing.XFont MultiFont = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
            PdfSharp.Drawing.XFont MultiSFont = null;
            PdfSharp.Drawing.XFont NMultiFont = Styles.GetFont(Styles.SubColumnHeaders.FontModifier).Font;
            PdfSharp.Drawing.XFont NMultiSFont = null;
            double MultiColHeigth = MultiFont.GetHeight() * 1.5;
			
			//Y=0 => première ligne
			Position += Styles.VConvSpace;	//Espace en début de colonne.

            if (Schema.ContainMultiColumns)
            {
                HeightMultiCol = MultiFont.GetHeight() * 1.1;
                HeightNMultiCol = NMultiFont.GetHeight() * 1.1;
                TotalHeight = HeightMultiCol + Styles.HConvSpace + HeightNMultiCol;
            }
            else
            {
                TotalHeight = MultiFont.GetHeight() * 2;
            }
            // Height of one column's title cell, fixed before any group-title row is counted.
            // Multi-columns later override it with their first-row height.
            double ColHeaderLineSize= TotalHeight;
            
            if (_HaveMultiHeader) TotalHeight += MultiColHeigth + Styles.VConvSpace;

            if (Evaluate) //Donnée de retour
            {

            }
            else
            {

                // Group titles are drawn as one box over each run of adjacent columns that share
                // MultiTitle. A box is emitted when the title changes or at the last column. It
                // spans from the run's start to the start of the current column minus HConvSpace.
                // At the last column, if that column belongs to the run, its width is added too.
                string LastTitle = "";
                double StartLastTitle = -1;

                PdfSharp.Drawing.XRect MultiTitles = new PdfSharp.Drawing.XRect(0, Position, 0, MultiColHeigth);
                if (_HaveMultiHeader) Position += MultiColHeigth + Styles.VConvSpace;
                // Counts the columns still to visit, so the last one, at NC 0, can close the final
                // run.
                int NC = Schema.Columns.Length;	//Nombre de colonnes encore à dessiner

                foreach (global::VReport.Formaters.PrintableUtils.P.PColumn Column in Schema.Columns)
                {
                    NC -= 1;
                    PdfSharp.Drawing.XRect Bounds;
                    if (_HaveMultiHeader)
                    {
                        if (StartLastTitle == -1)
                        {
                            StartLastTitle = 0;
                            LastTitle = Column.MultiTitle;
                        }

                        if (LastTitle != Column.MultiTitle || NC == 0)	//Rupture Liée soit au changement de titre soit à la dernière colonne
                        {
                            // Runs with an empty title get no box. The fill is chosen by comparing
                            // the title with translated labels: main-filter and comparative-filter
                            // titles are filled with those styles' foreground brushes, and any
                            // other title with the header background.
                            if (LastTitle != "")
                            {
                                PdfSharp.Drawing.XBrush MainBrush = null;
                                if (LastTitle == LoadResources.LoadPack.Translate(RenderCulture, "Filtre principal"))
                                    MainBrush = Styles.MainFilters.BrushForeground;
                                else if (LastTitle == LoadResources.LoadPack.Translate(RenderCulture, "Filtre comparatif"))
                                    MainBrush = Styles.ComparativeFilters.BrushForeground;
                                else MainBrush = Styles.ColumnHeaders.BrushBackground;
                                MultiTitles.X = StartLastTitle;
                                MultiTitles.Width = Column.PosX - StartLastTitle - Styles.HConvSpace;
                                if (NC == 0 && LastTitle == Column.MultiTitle)
                                    MultiTitles.Width += Column.Width + Styles.HConvSpace;
                                if (MainBrush != null)
                                    Renderer.DrawRectangle(MainBrush, MultiTitles);
                                Renderer.DrawRectangle(Styles.PenFat, MultiTitles);
                                AdvancedDrawString(Styles, Renderer, LastTitle, MultiFont, Styles.ColumnHeaders.BrushForeground,
                                    MultiTitles, Styles.ColumnHeaders.StringFormat);

                            }

                            // The current column starts the next run.
                            StartLastTitle = Column.PosX;
                            LastTitle = Column.MultiTitle;
                        }
                    }
                    // A single column takes the full header line height. A multi-column's top cell
                    // only takes the first-row height, so its sub-columns fit below it.
                    Bounds = new PdfSharp.Drawing.XRect(Column.PosX, Position, Column.Width, ColHeaderLineSize);
                    if (Column is global::VReport.Formaters.PrintableUtils.P.PMultiColumns)
                    {
                        Bounds.Height = HeightMultiCol;
                    }

                    if (Styles.ColumnHeaders.BrushBackground != null)
                        Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, Bounds);
                    Renderer.DrawRectangle(Styles.PenFat, Bounds);
                    if (Column.Title.Deleted)
                    {
                        // The struck-out font is built at most once per call, and only when a
                        // deleted title occurs.
                        if (MultiSFont == null)
                            MultiSFont = Styles.GetFont(new PFontModifier(Styles.ColumnHeaders.FontModifier.Name,
                                Styles.ColumnHeaders.FontModifier.VarSize,
                                Styles.ColumnHeaders.FontModifier.Style | PdfSharp.Drawing.XFontStyleEx.Strikeout)).Font;

                        AdvancedDrawString(Styles, Renderer, Column.Title.Text, MultiSFont, Styles.ColumnHeaders.BrushForeground, Bounds,
                                Styles.ColumnHeaders.StringFormat);
                    }
                    else
                    {
                        AdvancedDrawString(Styles, Renderer, Column.Title.Text, MultiFont, Styles.ColumnHeaders.BrushForeground, Bounds,
                            Styles.ColumnHeaders.StringFormat);
                    }

                    // Sub-column titles go in a second row under the group cell, HConvSpace lower,
                    // each placed at its own sub-column's position and width.
                    if (Column is global::VReport.Formaters.PrintableUtils.P.PMultiColumns)
                    {
                        Bounds.Y += Bounds.Height + Styles.HConvSpace;
                        Bounds.Height = HeightNMultiCol;

                        global::VReport.Formaters.PrintableUtils.P.PSingleColumn[] SCols =
                            (Column as global::VReport.Formaters.PrintableUtils.P.PMultiColumns).Columns;
                        foreach (global::VReport.Formaters.PrintableUtils.P.PSingleColumn SingleColumn in SCols)
                        {
                            Bounds.X = SingleColumn.PosX;
                            Bounds.Width = SingleColumn.Width;
                            if (Styles.SubColumnHeaders.BrushBackground != null)
                                Renderer.DrawRectangle(Styles.SubColumnHeaders.BrushBackground, Bounds);
                            Renderer.DrawRectangle(Styles.PenFat, Bounds);
                            if (SingleColumn.Title.Deleted)
                            {
                                if (NMultiSFont == null)
                                    NMultiSFont = Styles.GetFont(new PFontModifier(Styles.SubColumnHeaders.FontModifier.Name,
                                        Styles.SubColumnHeaders.FontModifier.VarSize,
                                        Styles.SubColumnHeaders.FontModifier.Style |
                                        PdfSharp.Drawing.XFontStyleEx.Strikeout)).Font;

                                AdvancedDrawString(Styles, Renderer, SingleColumn.Title.Text, NMultiSFont,
                                    Styles.SubColumnHeaders.BrushForeground, Bounds,
                                    Styles.SubColumnHeaders.StringFormat);
                            }
                            else
                            {
                                AdvancedDrawString(Styles, Renderer, SingleColumn.Title.Text, NMultiFont, Styles.SubColumnHeaders.BrushForeground,
                                    Bounds, Styles.SubColumnHeaders.StringFormat);
                            }
                        }
                    }
                }
            }

            return TotalHeight + Styles.VConvSpace * 2;
        }

        /// <summary>
        /// Dessiner le hedaer standard pour les pages.
        /// </summary>
        /// <returns></returns>
        protected virtual double BeginPageDrawHeader(bool Evaluate, double Position)
        {
            // Running page header: the title and sub-name are joined through a translated format,
            // measured with HConvSpace on each side and wrapped at the page width. The measured
            // height is returned in both modes. With book format on odd page numbers, the box
            // moves to the right edge and is right-aligned; otherwise it sits at the left.
            string Title = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} par {1}",
                ReportLocalizedName, ReportLocalizedSubName);
            PdfSharp.Drawing.XFont WorkFont = Styles.GetFont(Styles.Headers.FontModifier).Font;
            PdfSharp.Drawing.XSize WorkSiz = CorrectSizeWithMultilines(Title, WorkFont, Styles.Headers.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);
            if (Evaluate) //Donnée de retour
            {

            }
            else
            {
                double PosX = PageBounds.X;
                PdfSharp.Drawing.XStringFormat Format = new PdfSharp.Drawing.XStringFormat();
                Format.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
                Format.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
                if (_NoPage % 2 == 1 && _BookFormat)
                {
                    PosX = PageBounds.Right - WorkSiz.Width;
                    Format.Alignment = PdfSharp.Drawing.XStringAlignment.Far;
                }
                AdvancedMLDrawString(Styles, Renderer, Title, WorkFont, Styles.Headers.BrushForeground,
                    new PdfSharp.Drawing.XRect(PosX, Position, WorkSiz.Width, WorkSiz.Height),
                    Format);
            }
            return WorkSiz.Height;
        }

        /// <summary>
        /// Dessiner le header pour la première page du rapport.
        /// </summary>
        /// <returns></returns>
        protected virtual double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            // Title block for the first page: the upper-cased report name in a rounded box centred
            // across PageBounds, followed by a smaller italic line. The box is at most 80% of the
            // width, where the text wraps, and at least 40%; its height is the text height plus
            // 10% above and below. Example: a page 500 wide and a title 150 wide give a 200-wide
            // box starting at X + 150, plus the one-unit shadow offset.
            double Result = Position;
            //HeaderPrimaryColor Rect.
            PdfSharp.Drawing.XFont WorkFont = Styles.GetFont(Styles.Headers.FontModifier).Font;
            global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle PrimaryTitle = Styles.MainTitle;
            string RepName=ReportLocalizedName.Trim().ToUpper();
            PdfSharp.Drawing.XFont PrimaryTitleFnt = Styles.FontCollection.Get(PrimaryTitle.FontModifier.GetPFont(Styles.TitleFont));
            PdfSharp.Drawing.XSize Taille = CorrectSizeWithMultilines(RepName, PrimaryTitleFnt, PrimaryTitle.StringFormat, PageBounds.Width * _TitlePageRelativeMaxSize, 10);

            double MinWitdth=PageBounds.Width * _TitlePageRelativeMinSize;
            if (Taille.Width < MinWitdth) Taille.Width = MinWitdth;
            float ShadowSize=1;

            double fHSep = Taille.Height * 0.1;

            PdfSharp.Drawing.XRect LSBounds = new PdfSharp.Drawing.XRect(PageBounds.X + (PageBounds.Width - Taille.Width) / 2 + ShadowSize, Position + ShadowSize, Taille.Width, Taille.Height + 2 * fHSep);
            if (Evaluate) //Donnée de retour
            {

            }
            else
            {
                // With a fill, a black rounded box is drawn at the offset position as a shadow,
                // and the filled box is then drawn one unit up and to the left. Without a fill,
                // the box is only moved back so the outline lands in the same place.
                if (PrimaryTitle.BrushBackground != null)
                {
                    Renderer.DrawRoundedRectangle(PdfSharp.Drawing.XBrushes.Black, LSBounds, Styles.BoundsForRectangle);
                    LSBounds.X -= ShadowSize; LSBounds.Y -= ShadowSize;
                    Renderer.DrawRoundedRectangle(PrimaryTitle.BrushBackground, LSBounds, Styles.BoundsForRectangle);
                }
                else
                {
                    LSBounds.X -= ShadowSize; LSBounds.Y -= ShadowSize;		//Bounds issue.
                }
                Renderer.DrawRoundedRectangle(Styles.PenLight, LSBounds, Styles.BoundsForRectangle);
                //Add fHSep pour le positionnement vertical.
                LSBounds.Y += fHSep;
                AdvancedMLDrawString(Styles, Renderer,
                    RepName, PrimaryTitleFnt, PrimaryTitle.BrushForeground, LSBounds, PrimaryTitle.StringFormat);
            }
            // Advancing by LSBounds.Height gives the same result in evaluate and draw modes, since
            // drawing only changed X and Y.
            Position += LSBounds.Height + 2;

            //Underfont
            PdfSharp.Drawing.XFont Underfnt = Styles.FontCollection.Get(PrimaryTitle.FontModifier.MergeWith(new PFontModifier(0.5,
                PdfSharp.Drawing.XFontStyleEx.Italic)).GetPFont(Styles.TitleFont));

            string UserName = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Par {0}",
                ReportLocalizedSubName);
            // The sub-line wraps within the title box width and reuses the box's X.
            PdfSharp.Drawing.XSize SubSize = CorrectSizeWithMultilines(UserName, Underfnt, Styles.Headers.StringFormat, Taille.Width, 0);
            LSBounds.Y = Position;
            LSBounds.Height = SubSize.Height;
            if (Evaluate) //Donnée de retour
            {

            }
            else
            {
                AdvancedMLDrawString(Styles, Renderer, UserName, Underfnt, PrimaryTitle.BrushForeground, LSBounds, Styles.Headers.StringFormat);

            }
            // Twice the sub-line height is consumed, which leaves a gap of that height below it.
            // The value returned is the total offset from the starting Position.
            Position += LSBounds.Height * 2;
            return Position - Result;
        }

        /// <summary>
        /// Dessine le rappel de la dernière référence analysées sur chaque page
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="Evaluate"></param>
        /// <returns></returns>
        protected virtual double LastRefMessage(double Position, bool Evaluate)
        {
            // From page 2 on, this recalls which grouping the page continues from. It joins the
            // non-empty texts of levels 1 up to the last visible line's level with " - ", and
            // Substring(3) drops the leading separator. Example: levels "North", "" and "Paris"
            // give "North - Paris". The 8-unit gap is returned on every page, including page 1 and
            // pages with no line.
            double Result = Position + 8;//Ajoute un espace avant les refs
            if (_NoPage > 1)
            {
                if (_LastVisibleLine != null)		//il peut n'y avoir aucun résultat!
                {
                    string Ref = "";
                    for (int I = 1; I <= _LastVisibleLine.Level; I++)
                    {
                        string Temp = GetCurrentLevel(I).Text;
                        if (Temp != null && Temp != "") Ref += " - " + Temp;
                    }
                    if (Ref.Length > 0) Ref = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Dernière référence : {0}", Ref.Substring(3));
                    //Explication sur la ligne blanche
                    PdfSharp.Drawing.XFont BlackFont = Styles.FontCollection.Get(Styles.ColumnHeaders.FontModifier.MergeWith(new PFontModifier(0.8,
                (PdfSharp.Drawing.XFontStyleEx.Italic))).GetPFont(Styles.BaseFont));
                    PdfSharp.Drawing.XSize BFsz = CorrectSizeWithMultilines(Ref, BlackFont, Styles.Headers.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);
                    if (Evaluate) //Donnée de retour
                    {

                    }
                    else
                    {
                        AdvancedMLDrawString(Styles, Renderer, Ref, BlackFont, Styles.Headers.BrushForeground,
                            new PdfSharp.Drawing.XRect(PageBounds.X, Result, BFsz.Width, BFsz.Height), Styles.Headers.StringFormat);
                    }
                    Result += BFsz.Height;
                }
            }
            return Result - Position;
        }
		#endregion

		#region Page Structure rendering
		/// <summary>
		/// Starts each page at the top of PageBounds and returns the height used by headers. The
		/// first page gets the special title block unless NoSpecialFirstPage is set, and in that
		/// case it gets no running header. Other pages get the running header unless
		/// SkipPagesHeader is set. The last-reference line always follows.
		/// </summary>
		protected override double BeginPage(bool Evaluate,ref double Position)
		{
			// Clearing the run start means no separator can join lines across the page break.
			_StartBlockPosition=0;

			Position=PageBounds.Y;

            if ((Report.Options & global::VReport.Constantes.ReportOptions.NoSpecialFirstPage) != global::VReport.Constantes.ReportOptions.NoSpecialFirstPage && _NoPage < 2)
                Position += BeginPageDrawFirstPageHeader(Evaluate, Position);
            else if (!((Report.Options & global::VReport.Constantes.ReportOptions.SkipPagesHeader) == global::VReport.Constantes.ReportOptions.SkipPagesHeader))
                Position += BeginPageDrawHeader(Evaluate, Position);

			Position+=LastRefMessage(Position,Evaluate);
			
			return Position-PageBounds.Y;
		}

        /// <summary>
        /// Dessine la barre d'information de fin de page.
        /// </summary>
        /// <param name="Position"></param>
        /// <param name="Evaluate"></param>
        /// <returns></returns>
        protected override double OnPrintedPageEnded(double Position, bool Evaluate)
        {
            // Closes the page by drawing the pending column separators and, for draft reports, a
            // watermark. It returns 0, so it never uses page height.
            if (Evaluate) //Ne compte pas dans le dessin effectif de la page
            {}
            else
            {
                //Ligne sous les entêtes
                RenderHSep();
                if(((int)Report.Options & (int)global::VReport.Constantes.ReportOptions.Brouillon )>0)
                {
                    PdfSharp.Drawing.XStringFormat Centered=new PdfSharp.Drawing.XStringFormat();
                    Centered.Alignment=PdfSharp.Drawing.XStringAlignment.Center;
                    Centered.LineAlignment=PdfSharp.Drawing.XLineAlignment.Center;
                    PdfSharp.Drawing.XFont BetaFnt=new PdfSharp.Drawing.XFont("arial",PageBounds.Width*0.8/10,PdfSharp.Drawing.XFontStyleEx.Bold);
                    PdfSharp.Drawing.XGraphicsState OldState = Renderer.Save();
                    try
                    {
                        PdfSharp.Drawing.XGraphicsPath GP = new PdfSharp.Drawing.XGraphicsPath();
                        GP.AddString(LoadResources.LoadPack.Translate("BROUILLON"),
                            new PdfSharp.Drawing.XFontFamily("arial"), PdfSharp.Drawing.XFontStyleEx.Bold, 48, PageBounds, Centered);
                        // The watermark follows the page diagonal: the angle is minus
                        // atan2(height, width). Example: a 500 x 700 area is rotated about its
                        // centre by about -54.5 degrees.
                        double ang = -Math.Atan2(PageBounds.Height, PageBounds.Width) * 180 / Math.PI;
                        Renderer.RotateAtTransform(ang, new PdfSharp.Drawing.XPoint(PageBounds.Width / 2 + PageBounds.X, PageBounds.Height / 2 + PageBounds.Y));
                        Renderer.DrawPath(new PdfSharp.Drawing.XPen(PdfSharp.Drawing.XColors.Crimson), GP);
                    }
                    finally
                    {
                        // Restoring the state removes the rotation before the rest of the page is
                        // drawn.
                        Renderer.Restore(OldState);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Rendu final de la page.
        /// </summary>
        protected override double EndPage(bool Evaluate)
        {
            // Footer band with two parts. An info line gives the user and licence when a licence
            // is set, the date and time in RenderCulture, the product name and the assembly
            // version, plus the currency when LibelleMonnaie is not empty. A "Page n" label sits
            // on the opposite side, and both swap sides on even pages in book format.
            base.EndPage(Evaluate);

            string footer;

            string CurrCode=ReportDataSet.LibelleMonnaie;
            // UTC is used when the VReport_UniDateTime user parameter is true; otherwise local
            // time is used.
            DateTime LSTimeNow=(Report.UserParams.GetBool("VReport_UniDateTime")? DateTime.Now.ToUniversalTime():DateTime.Now);

            if (CurrCode == "")
            {
                if (Report.UserParams.Licence != null)
                    footer = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Analyse générée pour {0} ({1} - {2}), le {3} à {4} par {5} v.{6}",
                        Report.UserParams.Username, Report.UserParams.Licence.LicenceID, Report.UserParams.Licence.Name
                        , LSTimeNow.ToString("d", ReportDataSet.RenderCulture), LSTimeNow.ToString("t", ReportDataSet.RenderCulture), LoadResources.LoadPack.ProductName
                        , System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                else
                    footer = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Analyse générée le {0} à {1} par {2} v.{3}"
                        , LSTimeNow.ToString("d", ReportDataSet.RenderCulture), LSTimeNow.ToString("t", ReportDataSet.RenderCulture), LoadResources.LoadPack.ProductName
                        , System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

            }
            else
            {
                if (Report.UserParams.Licence != null)
                    footer = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Analyse générée pour {0} ({1} - {2}), le {3} à {4} par {5} v.{6}, en {7}.",
                        Report.UserParams.Username, Report.UserParams.Licence.LicenceID, Report.UserParams.Licence.Name
                        , LSTimeNow.ToString("d", ReportDataSet.RenderCulture), LSTimeNow.ToString("t", ReportDataSet.RenderCulture), LoadResources.LoadPack.ProductName
                        , System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), CurrCode);
                else
                    footer = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Analyse générée le {0} à {1} par {2} v.{3}, en {4}."
                        , LSTimeNow.ToString("d", ReportDataSet.RenderCulture), LSTimeNow.ToString("t", ReportDataSet.RenderCulture), LoadResources.LoadPack.ProductName
                        , System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), CurrCode);
            }
            //Récupère les deux bouts.
            PrintableUtils.PrintableFontStyle.FontData LSFont = Styles.GetFont(Styles.Headers.FontModifier);

            // The info line wraps at three quarters of the page width and then gets HConvSpace on
            // each side.
            PdfSharp.Drawing.XSize TopSize = CorrectSizeWithMultilines(footer, LSFont.Font, Styles.Headers.StringFormat,
                PageBounds.Width * 0.75, 0);
            TopSize.Width += (Styles.HConvSpace * 2);
            // Extra band height added to the returned value: half the font's baseline height plus
            // two VConvSpace.
            double HBounds = (LSFont.BaseLineHeight(Renderer) / 2) + (Styles.VConvSpace * 2);
            // In evaluate mode the method returns here and counts only the info line height.
            // Drawing mode goes on to the page number and returns the taller of the two parts plus
            // HBounds.
            if (!Evaluate)
            {
                PdfSharp.Drawing.XStringFormat CenterOption = new PdfSharp.Drawing.XStringFormat();
                CenterOption.Alignment = PdfSharp.Drawing.XStringAlignment.Near;

                //TopBar
                double PosX = PageBounds.Left;
                // Book format moves the info line to the right edge on even pages.
                if (_NoPage % 2 == 0 && _BookFormat)
                {
                    PosX = PageBounds.Right - TopSize.Width;
                    CenterOption.Alignment = PdfSharp.Drawing.XStringAlignment.Far;
                }

                AdvancedMLDrawString(Styles, Renderer, footer, LSFont.Font, Styles.Headers.BrushForeground,
                    new PdfSharp.Drawing.XRect(new PdfSharp.Drawing.XPoint(PosX, PageBounds.Bottom - TopSize.Height), TopSize), CenterOption);
            }
            else return TopSize.Height + HBounds;

            footer = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture
                , "Page {0}", _NoPage);

            //BottomBar
            PdfSharp.Drawing.XSize BottomSize = CorrectSizeWithMultilines(footer,
                LSFont.Font, Styles.Headers.StringFormat, PageBounds.Width / 4, 10);
            if (Evaluate) //Donnée de retour
            {
            }
            else
            {
                PdfSharp.Drawing.XStringFormat CenterOption = new PdfSharp.Drawing.XStringFormat();
                CenterOption.Alignment = PdfSharp.Drawing.XStringAlignment.Far;

                // The page number sits at the right edge, or at the left on even pages in book
                // format, so it always sits on the side opposite the info line.
                double PosX = PageBounds.Right - BottomSize.Width;
                if (_NoPage % 2 == 0 && _BookFormat)
                {
                    CenterOption.Alignment = PdfSharp.Drawing.XStringAlignment.Near;
                    PosX = PageBounds.Left;
                }

                AdvancedMLDrawString(Styles, Renderer, footer, LSFont.Font, Styles.Headers.BrushForeground,
                    new PdfSharp.Drawing.XRect(new PdfSharp.Drawing.XPoint(PosX, PageBounds.Bottom - BottomSize.Height), BottomSize), CenterOption);
            }
            return (TopSize.Height > BottomSize.Height ? TopSize.Height : BottomSize.Height) + HBounds;
		}
        #endregion

        #region Filters rendering
        /// <summary>
        /// One filter row: a bold "category :" capped at a third of the width, then the list in the
        /// remaining width, both indented by the bold font height plus a quarter of it. Example: a
        /// bold height of 12 gives an indent of 15, and with a PageBounds width of 615, MaxWidth is
        /// 600, so the category wraps beyond 200. Returns the list height. Without the Filters
        /// option it returns 0 and draws nothing.
        /// </summary>
        protected override double RenderFilterLine(double Position, FilterShowData Filter, bool MainFilter, bool Evaluate)
        {
            if ((Report.Options & Constantes.ReportOptions.Filters) == 0) return 0;
            global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle InternalStyle;
            if (MainFilter) InternalStyle = Styles.MainFilters;
            else InternalStyle = Styles.ComparativeFilters;

            double Result = 0;
            string Category = Filter.Category + " : ";
            string List = Filter.List;

            PdfSharp.Drawing.XFont IFont = Styles.GetFont(InternalStyle.FontModifier).Font;
            PdfSharp.Drawing.XFont CFont = Styles.GetFont(InternalStyle.FontModifier.MergeWith(new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

            double CrossSize = CFont.GetHeight();
            double CrossIndent = CrossSize / 4;

            double MaxWidth = PageBounds.Width - CrossSize - CrossIndent;
            PdfSharp.Drawing.XSize CategorySize = CorrectSizeWithMultilines(Category, CFont,
                InternalStyle.StringFormat, MaxWidth / 3, 5);
            PdfSharp.Drawing.XSize ListSize = CorrectSizeWithMultilines(List, IFont,
                InternalStyle.StringFormat, MaxWidth - CategorySize.Width, 10);
            Result = ListSize.Height;

            if (Evaluate) //Donnée de retour
            { }
            else
            {
                PdfSharp.Drawing.XRect TextRect = new PdfSharp.Drawing.XRect(PageBounds.Left, Position - 1, CrossSize, ListSize.Height + 1);
                TextRect.X += CrossSize + CrossIndent;
                TextRect.Width = CategorySize.Width;

                AdvancedMLDrawString(Styles, Renderer, Category, CFont, InternalStyle.BrushForeground, TextRect,
                    InternalStyle.StringFormat);
                TextRect.X += CategorySize.Width;
                TextRect.Width = ListSize.Width;
                AdvancedMLDrawString(Styles, Renderer, List, IFont, InternalStyle.BrushForeground, TextRect,
                    InternalStyle.StringFormat);
            }
            return Result;
        }

        /// <summary>
        /// Top of the filter block. StartRenderFilters sets it and EndRenderFilters reads it to
        /// size the side tab.
        /// </summary>
        double _StartFilterPosition = 0;
        protected override void StartRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
            _StartFilterPosition = Position;
        }

        /// <summary>
        /// Fonction virtuelle calculant l'espace entre la dernière légende et la fin
        /// de l'encadrement
        /// </summary>
        /// <param name="Position">Position en cours</param>
        protected override double EndRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
            // Draws a rotated tab down the left side of the block, carrying its title. LSBounds is
            // laid out unrotated: its width is the block height, Position minus the start, and its
            // height is one bold line. Returns two VConvSpace in both modes, even for an empty
            // block.
            if ((Report.Options & Constantes.ReportOptions.Filters) == 0) return 0;

            if (Simulate) //Donnée de retour
            {}
            else
            {
                //Dessin du rectangle.
                global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle InternalStyle;
                String str;
                if (MainFilter)
                {
                    str = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Filtres");
                    InternalStyle = Styles.MainFilters;
                }
                else
                {
                    str = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Comparatifs (Filtres)");
                    InternalStyle = Styles.ComparativeFilters;
                }

                PdfSharp.Drawing.XBrush TextBrush = Styles.GetPreferedForeground("VReport_FilterTColor");
                PdfSharp.Drawing.XFont LSFont = Styles.GetFont(InternalStyle.FontModifier.MergeWith(
                    new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

                PdfSharp.Drawing.XRect LSBounds = new PdfSharp.Drawing.XRect(PageBounds.X, _StartFilterPosition - Styles.BoundsForRectangle.Height / 2,
                    Position - _StartFilterPosition, LSFont.GetHeight());

                PdfSharp.Drawing.XStringFormat StringFormat = new PdfSharp.Drawing.XStringFormat();
                StringFormat.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
                StringFormat.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;

                //Rotation de 270°
                PdfSharp.Drawing.XPoint MyCenter = new PdfSharp.Drawing.XPoint(LSBounds.X, LSBounds.Y);
                double Angle = 270;

                // Order matters: translate, then rotate 270 degrees about the tab's top-left. The
                // undo below applies the opposite rotation first and then the opposite
                // translation, so later drawing is back in page coordinates.
                Renderer.TranslateTransform(0, LSBounds.Width);
                Renderer.RotateAtTransform(Angle, MyCenter);

                Renderer.DrawRoundedRectangle(InternalStyle.BrushForeground, LSBounds, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, str, LSFont, TextBrush, LSBounds, StringFormat);

                Renderer.RotateAtTransform(-Angle, MyCenter);
                Renderer.TranslateTransform(0, -LSBounds.Width);
            }
            return Styles.VConvSpace * 2;
        }
        #endregion

        #region Graphs rendering
        /// <summary>
        /// Builds the graph as a bitmap. Pie mode is chosen when neither the primary histogram nor
        /// the primary curve option is set, or when the dataset gives no synthetic graph, the pie
        /// option is set and the main total line has fewer than 8 children. The bitmap has three
        /// pixels per point over an area 100 mm tall and as wide as PageBounds minus 20 mm.
        /// Example: a width of 500 gives 443 x 3 = 1329 by 283 x 3 = 849 pixels.
        /// </summary>
        protected override PdfSharp.Drawing.XImage ComputeGraphique(global::VReport.Graphs.TypeDonnees.Stat Statistique)
        {
            global::VReport.Graphs.ObjectGraphique.IGraph Result = new global::VReport.Graphs.ObjectGraphique.HistoLigne(BaseReport.UserParams, Statistique);
            if ((((Report.Options & Constantes.ReportOptions.PrimaryHistogramme) == 0
                && (Report.Options & Constantes.ReportOptions.PrimaryCourbe) == 0)
                || ((Constantes.ESyntheticGraph)BaseDataSet.TypeOfSyntheticGraph(Report.Options) == Constantes.ESyntheticGraph.NoGraph
                    && (Report.Options & Constantes.ReportOptions.PrimaryCamembert) != 0
                    && BaseDataSet.MainTotalLevelLine.Childs.Count < 8)))
                Result.Camembert = true;

            Result.GenerationGraph();
            System.Drawing.Image Img = new System.Drawing.Bitmap(Convert.ToInt32(PageBounds.Width - PdfSharp.Drawing.XUnit.FromMillimeter(20).Point) * 3, Convert.ToInt32(PdfSharp.Drawing.XUnit.FromMillimeter(100).Point) * 3);
            System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(Img);

            //Voir Pour un Context d'impression propre.
            Result.OnPaint(BaseReport.UserParams, new System.Drawing.Rectangle(0, 0, Img.Width, Img.Height), gfx);
            return XImageGdi.FromGdiPlusImage(Img);
        }

        /// <summary>
        /// Draws the image 40 units in from the left and 80 narrower than PageBounds, with its
        /// height scaled to keep the pixel aspect ratio. Example: 1329 x 849 pixels on a 500-wide
        /// page draw at 420 x about 268.3. Returns that height plus two VConvSpace whether or not
        /// it draws.
        /// </summary>
        protected override double RenderGraphique(double Position, PdfSharp.Drawing.XImage Graphique, bool Evaluate)
        {
            double pWidth = PageBounds.Width - 80;
            double mHeight = (Graphique.PixelHeight / (double)Graphique.PixelWidth) * pWidth;
            PdfSharp.Drawing.XRect Rect = new PdfSharp.Drawing.XRect((PageBounds.Left + 40), Position, pWidth, mHeight);
            if (!Evaluate) Renderer.DrawImage(Graphique, Rect);

            //Plein format avec tous les context d'impression.
            return Rect.Height + (Styles.VConvSpace * 2);
        }
        #endregion

        #region Legend rendering
        /// <summary>
        /// Same row layout as RenderFilterLine, for one legend entry. When the legend text measures
        /// zero height, the title height is used instead. Returns 0 without the Legends option.
        /// </summary>
        protected override double RenderLegendLine(double Position, global::VReport.Configuration.VisualElementParameter Element, bool Evaluate)
        {
            if ((Report.Options & Constantes.ReportOptions.Legends) == 0) return 0;

            double Result = 0;
            string FieldName = Element.CompleteLocalizedTitle + " : ";
            string Legend = Element.GetCompleteLegend(ReportDataSet.RenderCulture);

            global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle InternalStyle = Styles.Legend;
            PdfSharp.Drawing.XFont IFont = Styles.GetFont(InternalStyle.FontModifier).Font;
            PdfSharp.Drawing.XFont CFont = Styles.GetFont(InternalStyle.FontModifier.MergeWith(new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

            double CrosSize = CFont.GetHeight();
            double CrosIndent = CrosSize / 4;

            double MaxWidth = PageBounds.Width - CrosSize - CrosIndent;
            PdfSharp.Drawing.XSize TitleSize = CorrectSizeWithMultilines(FieldName, CFont, InternalStyle.StringFormat, MaxWidth / 3, 5);
            PdfSharp.Drawing.XSize LegendSize = CorrectSizeWithMultilines(Legend, IFont, InternalStyle.StringFormat, MaxWidth - TitleSize.Width, 10);
            Result = LegendSize.Height;
            if (Result == 0) Result = TitleSize.Height;

            if (Evaluate) //Donnée de retour
            { }
            else
            {
                PdfSharp.Drawing.XRect Temp = new PdfSharp.Drawing.XRect(PageBounds.Left, Position - 1, CrosSize, LegendSize.Height + 1);
                Temp.X += CrosSize + CrosIndent;
                Temp.Width = TitleSize.Width;

                AdvancedMLDrawString(Styles, Renderer, FieldName, CFont, InternalStyle.BrushForeground, Temp,
                    InternalStyle.StringFormat);
                Temp.X += TitleSize.Width;
                Temp.Width = LegendSize.Width;
                AdvancedMLDrawString(Styles, Renderer, Legend, IFont, InternalStyle.BrushForeground, Temp,
                    InternalStyle.StringFormat);
            }
            return Result;
        }

        /// <summary>
        /// Top of the legend block, recorded by StartRenderLegend.
        /// </summary>
        double _StartLegendPosition = 0;
        protected override void StartRenderLegend(double Position, bool Simulate)
        {
            _StartLegendPosition = Position;
        }

        /// <summary>
        /// Fonction virtuelle calculant l'espace entre la dernière légende et la fin
        /// de l'encadrement
        /// </summary>
        /// <param name="Position">Position en cours</param>
        protected override double EndRenderLegend(double Position, bool Simulate)
        {
            // Same rotated tab as EndRenderFilters, labelled with the translated legend title.
            // Unlike the filter tab, a block of zero height draws nothing and returns 0.
            if ((Report.Options & Constantes.ReportOptions.Legends) == 0) return 0;

            double LSSize = Position - _StartLegendPosition;
            if (LSSize == 0) return 0;

            if (Simulate) //Donnée de retour
            {}
            else
            {
                //Dessin du rectangle.
                PdfSharp.Drawing.XBrush TextBrush = Styles.GetPreferedForeground("VReport_LegendTColor");
                PdfSharp.Drawing.XFont LSFont = Styles.GetFont(Styles.Legend.FontModifier.MergeWith(
                    new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

                PdfSharp.Drawing.XRect LSBounds = new PdfSharp.Drawing.XRect(PageBounds.X, _StartLegendPosition - Styles.BoundsForRectangle.Height / 2,
                    LSSize, LSFont.GetHeight());

                PdfSharp.Drawing.XStringFormat StringFormat = new PdfSharp.Drawing.XStringFormat();
                StringFormat.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
                StringFormat.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;

                //Rotation de 270°
                PdfSharp.Drawing.XPoint MyCenter = new PdfSharp.Drawing.XPoint(LSBounds.X, LSBounds.Y);
                double Angle = 270;

                Renderer.TranslateTransform(0, LSBounds.Width);
                Renderer.RotateAtTransform(Angle, MyCenter);

                Renderer.DrawRoundedRectangle(Styles.Legend.BrushForeground, LSBounds, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Légende"), LSFont, TextBrush, LSBounds, StringFormat);

                Renderer.RotateAtTransform(-Angle, MyCenter);
                Renderer.TranslateTransform(0, -LSBounds.Width);
            }
            return Styles.VConvSpace * 2;
        }
        #endregion

        #region Sorts Rendering
        /// <summary>
        /// Element[0] is the field name and Element[1] its sort description, so the array needs at
        /// least two entries. Layout and the zero-height fallback match RenderLegendLine. Returns 0
        /// without the SortLegend option.
        /// </summary>
        protected override double RenderSortsLegendLine(double Position, string[] Element, bool Evaluate)
        {
            if ((Report.Options & Constantes.ReportOptions.SortLegend) == 0) return 0;
            double Result = 0;
            string FieldName = Element[0] + " : ";
            string Legend = Element[1];

            global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle InternalStyle = Styles.SortsLegend;
            PdfSharp.Drawing.XFont IFont = Styles.GetFont(InternalStyle.FontModifier).Font;
            PdfSharp.Drawing.XFont CFont = Styles.GetFont(InternalStyle.FontModifier.MergeWith(new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

            double CrosSize = CFont.GetHeight();
            double CrosIndent = CrosSize / 4;

            double MaxWidth = PageBounds.Width - CrosSize - CrosIndent;
            PdfSharp.Drawing.XSize TitleSize = CorrectSizeWithMultilines(FieldName, CFont, InternalStyle.StringFormat, MaxWidth / 3, 5);
            PdfSharp.Drawing.XSize LegendSize = CorrectSizeWithMultilines(Legend, IFont, InternalStyle.StringFormat, MaxWidth - TitleSize.Width, 10);
            Result = LegendSize.Height;
            if (Result == 0) Result = TitleSize.Height;

            if (Evaluate) //Donnée de retour
            { }
            else
            {
                PdfSharp.Drawing.XRect Temp = new PdfSharp.Drawing.XRect(PageBounds.Left, Position - 1, CrosSize, LegendSize.Height + 1);
                Temp.X += CrosSize + CrosIndent;
                Temp.Width = TitleSize.Width;

                AdvancedMLDrawString(Styles, Renderer, FieldName, CFont, InternalStyle.BrushForeground, Temp,
                    InternalStyle.StringFormat);
                Temp.X += TitleSize.Width;
                Temp.Width = LegendSize.Width;
                AdvancedMLDrawString(Styles, Renderer, Legend, IFont, InternalStyle.BrushForeground, Temp,
                    InternalStyle.StringFormat);	
            }
            return Result;
        }

        /// <summary>
        /// Top of the sorts block, recorded by StartRenderSortsLegend.
        /// </summary>
        double _StartSortsPosition = 0;
        protected override void StartRenderSortsLegend(double Position, bool Simulate)
        {
            _StartSortsPosition = Position;
        }

        /// <summary>
        /// Same tab as EndRenderLegend, for the sorts block, with its own text-colour user
        /// parameter and translated label.
        /// </summary>
        protected override double EndRenderSortsLegend(double Position, bool Simulate)
        {
            if ((Report.Options & Constantes.ReportOptions.SortLegend) == 0) return 0;

            double LSSize = Position - _StartSortsPosition;
            if (LSSize == 0) return 0;

            if (Simulate) //Donnée de retour
            {}
            else
            {
                //Dessin du rectangle.
                PdfSharp.Drawing.XBrush TextBrush = Styles.GetPreferedForeground("VReport_SortsLegendTColor");
                PdfSharp.Drawing.XFont LSFont = Styles.GetFont(Styles.SortsLegend.FontModifier.MergeWith(
                    new PFontModifier(PdfSharp.Drawing.XFontStyleEx.Bold))).Font;

                PdfSharp.Drawing.XRect LSBounds = new PdfSharp.Drawing.XRect(PageBounds.X, _StartSortsPosition - Styles.BoundsForRectangle.Height / 2,
                    LSSize, LSFont.GetHeight());

                PdfSharp.Drawing.XStringFormat StringFormat = new PdfSharp.Drawing.XStringFormat();
                StringFormat.Alignment = PdfSharp.Drawing.XStringAlignment.Center;
                StringFormat.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;

                //Rotation de 270°
                PdfSharp.Drawing.XPoint MyCenter = new PdfSharp.Drawing.XPoint(LSBounds.X, LSBounds.Y);
                double Angle = 270;

                Renderer.TranslateTransform(0, LSBounds.Width);
                Renderer.RotateAtTransform(Angle, MyCenter);

                Renderer.DrawRoundedRectangle(Styles.SortsLegend.BrushForeground, LSBounds, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Tri(s)"), LSFont, TextBrush, LSBounds, StringFormat);

                Renderer.RotateAtTransform(-Angle, MyCenter);
                Renderer.TranslateTransform(0, -LSBounds.Width);
            }
            return Styles.VConvSpace * 2;
        }
        #endregion

        #region Conclusion Rendering
        /// <summary>
        /// Closing note after the last data: a rounded box at the left, iSep below Position. It is
        /// sized to the text plus iSep on each side and 10 more, and the text is inset by 5 on each
        /// side. Example: text 80 x 12 gives a box 110 x 14 and a returned height of 24.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            int iSep = 10;
            PdfSharp.Drawing.XFont LSFont = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
            string strValue = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Fin de l'édition");
            global::VReport.Formaters.PrintableUtils.PrintableFormaterStyle BS = Styles.MainTitle;

            PdfSharp.Drawing.XSize MsgSize = Renderer.MeasureString(strValue, LSFont);
            MsgSize.Width += (iSep * 2);
            MsgSize.Height += 2;

            if (Simulate)
            {
                //Donnée de retour
            }
            else
            {
                PdfSharp.Drawing.XRect LSBounds = new PdfSharp.Drawing.XRect(PageBounds.X, Position + iSep, MsgSize.Width + 10, MsgSize.Height);
                if (BS.BrushBackground != null)
                {
                    Renderer.DrawRoundedRectangle(BS.BrushBackground, LSBounds, Styles.BoundsForRectangle);
                }
                Renderer.DrawRoundedRectangle(Styles.PenLight, LSBounds, Styles.BoundsForRectangle);

                //Champ d'édition avec message d'information.
                LSBounds.X += 5;
                LSBounds.Width -= 10;
                AdvancedDrawString(Styles, Renderer, strValue, LSFont, BS.BrushForeground, LSBounds, BS.StringFormat);
            }
            return MsgSize.Height + iSep;
        }
        #endregion

        #region Data lines rendering
        /// <summary>
        /// Dessine un trait horizontal pour séparer les blocks si une sous somme est en cours, du dernier
        /// dessin de ligne au point actuel
        /// </summary>
        protected virtual void RenderHSep()
        {
            // Acts only while a run of last-level lines is open and has height. Column 0 is
            // skipped, so the first column of the schema never gets a separator.
            if (_StartBlockPosition > 0 && _LastBlockPosition > _StartBlockPosition)
            {
                for (int I = 1; I < ColumnsSchema.Columns.Length; I++)
                    ColumnsSchema.Columns[I].RenderHSep(_StartBlockPosition, _LastBlockPosition);
            }
        }

        /// <summary>
        /// Fonction virtuelle : Dessin de la ligne spécifiée à la position actuelle
        /// </summary>
        protected override double RenderLine(double Position, global::VReport.ReportDatas.DataSetLine Data, bool Evaluate)
        {
            // Draws or measures one data line, raising the total-line event before drawing.
            // Alternation state is read in both modes but changed only when drawing, so measuring
            // a line first does not flip it.
            if (!Evaluate)
            {
                if (Data.Level != ColumnsSchema.IndexLastLevel && Data.DetailLevel == 0 && RenderNewTotalLine != null)
                    RenderNewTotalLine(this, Data);
            }

            // Last-level lines alternate: each drawn non-detail line flips the flag, and the first
            // one after a total line is marked FirstLastLevelLine. After a total line with no
            // details the flag starts true, so the first data line gets AlternateLine false and
            // the next true. With details it starts false, which gives the opposite order.
            if (Data.Level == ReportDataSet._nbLevels)
            {
                ColumnsSchema.FirstLastLevelLine = _LastFirstLastLevelLine;
                if (!Evaluate && Data.DetailLevel == 0)
                {
                    _LastAlternateLine = !_LastAlternateLine;
                    _LastFirstLastLevelLine = false;
                }
                ColumnsSchema.AlternateLine = _LastAlternateLine;
            }
            else
            {
                ColumnsSchema.FirstLastLevelLine = false;
                ColumnsSchema.AlternateLine = false;
                if (!Evaluate)
                {
                    _LastAlternateLine = (Data.Set._nbDetails > 0 ? false : true);
                    _LastFirstLastLevelLine = true;
                }
            }
            double Result = ColumnsSchema.RenderDataLine(Position, Data, Evaluate);

            if (!Evaluate)
            {
                //Vu la configuration des interliniages dans les autres lignes, on ne tient pas compte des données de retour,
                //et les marges d'erreurs permettent largement d'arriver à correspondance!
                if (Data.Level != ColumnsSchema.IndexLastLevel)
                {
                    // A line at any other level closes the open run and draws its separators. A
                    // line at the last level index opens a run at its top if none is open, and
                    // extends the run to its bottom.
                    if (_StartBlockPosition != 0)	//Block inferieur à ConcernedLevel
                    {
                        RenderHSep();
                        _StartBlockPosition = 0;
                        _LastBlockPosition = 0;
                    }
                }
                else
                {
                    if (_StartBlockPosition == 0) _StartBlockPosition = Position;
                    _LastBlockPosition = Position + Result;
                }
            }

            return Result;
        }

        /// <summary>
        /// Dessine L'en tette de référence dans le brouillon
        /// </summary>
        /// <param name="Position">Position en cours</param>
        /// <param name="Survey">Enquéte en cours</param>
        /// <param name="Data">Données d'enquéte</param>
        /// <param name="Simulate">Si on simule ou non</param>
        /// <returns>Taille génerée</returns>
        protected double DrawSurveyGrTaille(double Position, global::VReport.Configuration.GrTaillesSurveyParameter Survey, global::VReport.ReportDatas.DataSetLine Data, bool Simulate)
        {
            //L'effacement s'occupe de toute la ligne de garniture.
            global::VReport.Formaters.PrintableUtils.PrintableFontStyle.FontData LSFnt = Styles.GetFont(Styles.SubColumnHeaders.FontModifier);

            // Height of the size-grid header: 1.4 sub-header baselines plus two VConvSpace. It is
            // reserved even when no matching column exists.
            double Result = LSFnt.BaseLineHeight(Renderer) * 1.4 + Styles.VConvSpace * 2;

            if (!Simulate)
            {
                // Separators of the previous run are drawn before the header, and the new run
                // begins just below it.
                RenderHSep();
                _StartBlockPosition = Position + Result;

                double BSize = Result - Styles.VConvSpace * 2;
                Position += Styles.VConvSpace;
                global::VReport.Formaters.PrintableUtils.P.PMultiColumns MC = null;

                foreach (global::VReport.Formaters.PrintableUtils.P.PColumn Column in ColumnsSchema.Columns)
                {
                    // Only a multi-column carrying this fixed DataUID gets the header, and the
                    // first match is used.
                    if (Column.DataUID == "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}" &&
                        Column is global::VReport.Formaters.PrintableUtils.P.PMultiColumns)
                    {
                        MC = (Column as global::VReport.Formaters.PrintableUtils.P.PMultiColumns);
                        break;
                    }
                }

                if (MC != null)
                {
                    PdfSharp.Drawing.XRect MCBounds = new PdfSharp.Drawing.XRect(MC.PosX, Position, MC.Width, BSize);
                    if (Styles.SubColumnHeaders.BrushBackground != null)
                        Renderer.DrawRectangle(Styles.SubColumnHeaders.BrushBackground, MCBounds);
                    Renderer.DrawRectangle(Styles.PenLight, MCBounds);
                    foreach (global::VReport.Formaters.PrintableUtils.P.PSingleColumn Column in MC.Columns)
                    {
                        string Value = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Total");

                        // Sub-columns whose first cell has detail info are labelled with the
                        // survey's size title for that cell's merge key; the others read "Total".
                        // Each sub-column therefore needs at least one cell.
                        if (Column.Cells[0].DetailInfo != null)
                            Value = Survey.GetTailleTitle(Column.Cells[0].DetailInfo.MergeKey);

                        AdvancedDrawString(Styles, Renderer, Value, LSFnt.Font,
                            Styles.SubColumnHeaders.BrushForeground,
                            new PdfSharp.Drawing.XRect(Column.PosX, Position, Column.Width, Result - Styles.VConvSpace),
                            Styles.SubColumnHeaders.StringFormat);
                    }

                    PdfSharp.Drawing.XStringFormat Right = new PdfSharp.Drawing.XStringFormat();
                    Right.Alignment = PdfSharp.Drawing.XStringAlignment.Far;
                    Right.LineAlignment = PdfSharp.Drawing.XLineAlignment.Center;
                    // The caption is right-aligned in the space from the left of the page to the
                    // multi-column, shifted left by HConvSpace.
                    AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture
                        , "Grille de tailles {0}", Survey.Format(Survey.GetGrTaille(Data))),
                        Styles.GetFont(Styles.ColumnHeaders.FontModifier.MergeWith(new PFontModifier(0.8,
                    (PdfSharp.Drawing.XFontStyleEx.BoldItalic)))).Font, Styles.ColumnHeaders.BrushForeground,
                        new PdfSharp.Drawing.XRect(PageBounds.X - Styles.HConvSpace, Position, MC.PosX - PageBounds.X, BSize), Right);
                }
            }
            return Result;
        }
        /// <summary>
        /// Draws the pending separators, adds the base alert height and, for size-grid surveys, the
        /// grid header below it. Both block fields are then set to the same value, so the next run
        /// starts out empty.
        /// </summary>
        protected override double OnSurveyAlert(double Position, global::VReport.Configuration.SurveyParameter Survey, global::VReport.ReportDatas.DataSetLine Line, bool Simulate)
        {
            double Result = 0;
            if (!Simulate) RenderHSep();
            Result += base.OnSurveyAlert(Position, Survey, Line, Simulate);
            Position += Result;
            if (Survey is global::VReport.Configuration.GrTaillesSurveyParameter)
                Result += DrawSurveyGrTaille(Position, (Survey as global::VReport.Configuration.GrTaillesSurveyParameter), Line, Simulate);

            _StartBlockPosition = Position + Result;
            _LastBlockPosition = _StartBlockPosition;
            return Result;
        }
        #endregion

        #region Procedures support
        /// <summary>
        /// Scales the image to fit Rect while keeping its aspect ratio, then centres it. Example:
        /// 200 x 100 pixels in a 100 x 100 rect give a ratio of 2, a size of 100 x 50 and an offset
        /// of 25 down. A null or zero-sized image draws nothing.
        /// </summary>
        protected void DrawImageWithRatio(System.Drawing.Image Img, PdfSharp.Drawing.XRect Rect)
        {
            if (Img != null && Img.Width > 0 && Img.Height > 0)
            {
                PdfSharp.Drawing.XRect Boundary =
                    new PdfSharp.Drawing.XRect(Rect.X, Rect.Y, Img.Width, Img.Height);
                double Ratio = ((double)Img.Width / Img.Height);
                Boundary.Width = Rect.Width;
                Boundary.Height = Boundary.Width / Ratio;
                if (Boundary.Height > Rect.Height)
                {
                    Boundary.Height = Rect.Height;
                    Boundary.Width = Rect.Height * Ratio;
                }
                Boundary.X += (Rect.Width - Boundary.Width) / 2;
                Boundary.Y += (Rect.Height - Boundary.Height) / 2;

                Renderer.DrawImage(XImageGdi.FromGdiPlusImage(Img), Boundary);
            }
        }
        #endregion
    }
}
