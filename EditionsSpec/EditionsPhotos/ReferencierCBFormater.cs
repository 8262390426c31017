/*
 * Lays out a photo catalogue as rows of boxes, one box per reference, each followed by a grid of
 * barcode cells. BeginPage resets the per-page state and derives the box width, spacing and photo
 * size from the page width and the chosen presentation. RenderLine is then called for each data
 * line: level 0 lines only add spacing, level 1 lines open a box in the next column, and deeper
 * lines add a barcode cell inside the current box. Every render method takes an Evaluate flag;
 * when it is true the method only measures and returns the height it would use, and when it is
 * false it also draws. Column indexes, the row baseline and the row height carry the layout from
 * one RenderLine call to the next, so lines must arrive grouped by reference.
 */
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using System.Drawing;
using System;
using LoadResources;
using TemplateObjet.API;

namespace EditionsSpec.EditionsPhotos
{
	/// <summary>
	/// Per-page layout state lives in the fields below; BeginPage resets it, and RenderLine and
	/// RenderCB change it as lines arrive.
	/// </summary>
	internal class ReferencierCBFormater : PrintableFormater
	{
		/// <summary>
		/// Gives the value of each column for a data line. Photo, CodeModele, LibelleModele, EAN13
		/// and Taille are used without a null check; the optional columns are each checked for null
		/// and Visible first.
		/// </summary>
		private EditionsPhotosColumnsDescriber _ColumnsDescriber = null;
		/// <summary>
		/// Sets how many boxes share a row: 1, 2 or 4. Any other value makes BeginPage throw
		/// NotSupportedException.
		/// </summary>
		private EditionsPhotosPresentations _OptionPresentation = EditionsPhotosPresentations.UneDeFront;
		/// <summary>
		/// Column of the current box within its row. -1 means no level 1 line has come yet on this
		/// page, and RenderLine then places lines at the left page edge.
		/// </summary>
		private int _CurrentEncartIndex = -1;
		/// <summary>
		/// Column of the current barcode cell within the box's barcode grid. Each level 1 line sets
		/// it back to -1, so the first barcode line moves it to 0.
		/// </summary>
		private int _CurrentSousEncartIndex = -1;
		/// <summary>
		/// Top of the barcode area, just below the current box; it is copied into the local
		/// position each time a box is rendered.
		/// </summary>
		private double _CurrentSousEncartPosition = 0;
		/// <summary>
		/// Top of the current barcode row; it grows by one cell height each time the barcode grid
		/// wraps.
		/// </summary>
		private double _CurrentSousEncartLocalPosition = 0;
		private int _NbEncarts = 0;

		/// <summary>
		/// Key of the last level 1 line. A new box column is taken only when Data.Key changes, so
		/// consecutive level 1 lines with the same key reuse the same column.
		/// </summary>
		private object _LastRef = null;
		private object _LastSousRef = null;
		/// <summary>
		/// Horizontal space for one box: the page width divided by the number of boxes per row.
		/// </summary>
		private double _EncartWidth = 0;
		/// <summary>
		/// Height of the tallest box in the current row, so that each further box only adds the
		/// part that goes beyond it.
		/// </summary>
		private double _EncartMaxLineHeight = 0;
		/// <summary>
		/// Top of the current row. 0 stands for "not yet set", and RenderLine anchors it to the
		/// incoming Position on the first box of a row.
		/// </summary>
		private double _EncartBaseLine = 0;

		private double _ComputedInterEncart = 0;
		private double _ComputedFront1PhotoPercentSize = 0;

		/// <summary>
		/// Photo side and box spacing, as fractions of the page width. For a width of 500,
		/// BeginPage derives a photo side of 125 and a spacing of 12.5.
		/// </summary>
		private double _Front1PhotoPercentSize = 0.25;
		private double _InterEncart = 0.025;

		/// <summary>
		/// Only stores its arguments; the presentation is checked later, in BeginPage.
		/// </summary>
		public ReferencierCBFormater(EditionsPhotosColumnsDescriber ColumnsDescriber, EditionsPhotosPresentations Presentation)
		{
			_OptionPresentation = Presentation;
			_ColumnsDescriber = ColumnsDescriber;
		}

		/// <summary>
		/// Installs a PSchema built over the report data set with a CSchema, and sets its GRatio to
		/// 1.0.
		/// </summary>
		protected override bool ComputeColumnsSchema()
		{
			ColumnsSchema = new PSchema(ReportDataSet, new CSchema(Styles, Renderer, ReportDataSet), PageBounds);
			ColumnsSchema.GRatio = 1.0;
			return false;
		}

		/// <summary>
		/// Resets the box and barcode grids so that each page starts with no box drawn and no row
		/// baseline. For example, with DeuxDeFront and a page width of 520, the box width is 260,
		/// the spacing is 13 and the photo side is 130.
		/// </summary>
		protected override double BeginPage(bool Evaluate, ref double Position)
		{
			_CurrentEncartIndex = -1;
			_CurrentSousEncartIndex = -1;
			_EncartMaxLineHeight = 0;
			_EncartBaseLine = 0;

			_LastRef = null;
			_LastSousRef = null;

			// The row width is split evenly among the boxes, so this switch alone fixes how many
			// columns RenderLine cycles through.
			switch(_OptionPresentation)
			{
				case EditionsPhotosPresentations.UneDeFront: _NbEncarts = 1; break;
				case EditionsPhotosPresentations.DeuxDeFront: _NbEncarts = 2; break;
				case EditionsPhotosPresentations.QuatreDeFront: _NbEncarts = 4; break;
				default: throw new NotSupportedException(LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !", _OptionPresentation));
			}

			_EncartWidth = PageBounds.Width / _NbEncarts;

			_ComputedInterEncart = _InterEncart * PageBounds.Width;
			_ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;

			// The base call may move Position through ref, so the barcode positions are read only
			// after it returns.
			double res = base.BeginPage(Evaluate, ref Position);

			_CurrentSousEncartPosition = Position;
			_CurrentSousEncartLocalPosition = Position;

			return res;
		}

		/// <summary>
		/// Reserves no header height, so the first row starts right where the page begins.
		/// </summary>
		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			return 0;
		}

		/// <summary>
		/// Draws a bold label followed by " : ", then the value in the regular font. Each part is
		/// wrapped to half of Width. The value starts right after the label's measured width, not
		/// at the half-width mark. With Evaluate true the method draws nothing but returns the same
		/// height.
		/// </summary>
		private double RenderLabelledLigne(double PositionY, double PositionX, double Width, string Label, string Value, bool Evaluate)
		{
			Label += " : ";

			XFont labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont valueFont = Styles.FontCollection.Get(Styles.BaseFont);
			XStringFormat format = new XStringFormat();
			format.Alignment = XStringAlignment.Near;
			format.LineAlignment = XLineAlignment.Near;

			XSize labelSize = CorrectSizeWithMultilines(Label, labelFont, format, Width / 2, -1);
			XSize valueSize = CorrectSizeWithMultilines(Value, valueFont, format, Width / 2, -1);

			if (!Evaluate)
			{
				XBrush brush = Styles.DefaultStyle.BrushForeground;

				AdvancedMLDrawString(Styles, Renderer, Label, labelFont, brush, new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height), format);
				AdvancedMLDrawString(Styles, Renderer, Value, valueFont, brush, new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width, valueSize.Height), format);
			}

			// The taller part decides the line height. For example, a label that wraps to a height
			// of 24 next to a value 12 high returns 24, so the next line starts below both.
			return (valueSize.Height > labelSize.Height ? valueSize.Height : labelSize.Height);
		}

		/// <summary>
		/// Measures the label and the value as single lines, without wrapping, so several pairs can
		/// sit side by side. The label is padded by one HConvSpace. Width reports the full width of
		/// the pair so the caller can place the next pair. Only the label height is returned.
		/// </summary>
		private double RenderMultiLabelledLigne(double PositionY, double PositionX, out double Width, string Label, string Value, bool Evaluate)
		{
			Label += " : ";

			XFont labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont valueFont = Styles.FontCollection.Get(Styles.BaseFont);
			XStringFormat format = new XStringFormat();
			format.Alignment = XStringAlignment.Near;
			format.LineAlignment = XLineAlignment.Near;

			XSize labelSize = Renderer.MeasureString(Label, labelFont);
			XSize valueSize = Renderer.MeasureString(Value, valueFont);
			labelSize.Width += Styles.HConvSpace;

			if (!Evaluate)
			{
				XBrush brush = Styles.DefaultStyle.BrushForeground;

				AdvancedDrawString(Styles, Renderer, Label, labelFont, brush, new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height), format);
				AdvancedDrawString(Styles, Renderer, Value, valueFont, brush, new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width, valueSize.Height), format);
			}

			Width = labelSize.Width + valueSize.Width;
			return (labelSize.Height);
		}

		/// <summary>
		/// Lays out the side-by-side box: a square photo on the left and a text column on the right
		/// that grows downward. It returns the box height including the spacing below it.
		/// </summary>
		private double RenderEncart1Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate)
		{
			double baseYPos = PositionY;
			// The spacing above the box applies to both the photo and the text, since they share
			// this starting Y.
			PositionY += _ComputedInterEncart;

			XRect photoRect = new XRect(PositionX, PositionY, _ComputedFront1PhotoPercentSize, _ComputedFront1PhotoPercentSize);
			// With a box width of 250, a photo side of 125 and a spacing of 12.5, the text starts
			// 131.25 to the right of the box edge and is 118.75 wide.
			double tX = photoRect.Left + photoRect.Width + _ComputedInterEncart / 2.0;
			double tW = _EncartWidth - photoRect.Width - _ComputedInterEncart / 2.0;

			if (!Evaluate)
			{
				Image image = _ColumnsDescriber.Photo.GetImageFromResultLine(Data);
				// When there is no image, an italic placeholder is centred in the photo area so
				// the area stays visible.
				if (image != null)
				{
					DrawImageWithRatio(_ColumnsDescriber.Photo.GetImageFromResultLine(Data), photoRect);
				}
				else
				{
					XFont noPicFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
					XStringFormat noPicFormat = new XStringFormat();
					noPicFormat.Alignment = XStringAlignment.Center;
					noPicFormat.LineAlignment = XLineAlignment.Center;
					AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), noPicFont, Styles.DefaultStyle.BrushForeground, photoRect, noPicFormat);
				}
			}

			// The model code uses a bold font 1.5 times the base size, wrapped to the text column.
			// PositionY advances in both modes so that measured heights match drawn heights.
			XFont refFont = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat format = new XStringFormat();
			format.Alignment = XStringAlignment.Near;
			format.LineAlignment = XLineAlignment.Near;

			string modele = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			XSize size = CorrectSizeWithMultilines(modele, refFont, format, tW, -1);
			if (!Evaluate) AdvancedMLDrawString(Styles, Renderer, modele, refFont, Styles.DefaultStyle.BrushForeground, new XRect(tX, PositionY, size.Width, size.Height), format);
			PositionY += size.Height;

			modele = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			// The model label line is added only when it is not empty, which avoids a blank gap.
			if (modele != "")
			{
				refFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				size = CorrectSizeWithMultilines(modele, refFont, format, tW, -1);
				if (!Evaluate) AdvancedMLDrawString(Styles, Renderer, modele, refFont, Styles.DefaultStyle.BrushForeground, new XRect(tX, PositionY, size.Width, size.Height), format);
				PositionY += size.Height;
			}

			PositionY += _ComputedInterEncart / 3;

			// Each optional field prints on its own line only when its column is described,
			// Visible, and not empty for this line.
			if (_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible && _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.Saison != null && _ColumnsDescriber.Saison.Visible && _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Saison(s)"), _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);

			// The visible categories are collected in order into a four-slot array; the slots of
			// hidden categories stay null. The values are joined with ", ", and the line is
			// skipped when the joined text is empty.
			string[] cat = new string[4];
			int catNum = 0;
			if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			string catString = FormatString.Liste(", ", cat);
			if(catString != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Catégorie(s)"), catString, Evaluate);

			if (_ColumnsDescriber.Themes != null && _ColumnsDescriber.Themes.Visible && _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Thème(s)"), _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);

			// PA and PV share one line from left to right. t moves by the width of each pair plus
			// four HConvSpace. totalPrixHeight keeps the height of the last pair drawn, not a sum,
			// because both pairs are on the same line, and it stays 0 when neither price prints.
			double totalPrixHeight = 0;
			double t = tX;
			double oddWith = 0;
			PositionY += Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
			{
				totalPrixHeight = RenderMultiLabelledLigne(PositionY, t, out oddWith, LoadPack.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				t += Styles.HConvSpace * 4 + oddWith;
			}

			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
			{
				totalPrixHeight = RenderMultiLabelledLigne(PositionY, t, out oddWith, LoadPack.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
				t += Styles.HConvSpace * 4 + oddWith;
			}
			
			PositionY += totalPrixHeight;

			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);

			// The box is as tall as the larger of two values: the text extent measured from
			// baseYPos, which includes the top spacing, and the photo side. Spacing is then added
			// below. For example, a text extent of 100 with a photo of 125 and a spacing of 12.5
			// returns 137.5.
			if ((PositionY - baseYPos) > photoRect.Height)
				return (PositionY - baseYPos) + _ComputedInterEncart;
			else
				return (photoRect.Height + _ComputedInterEncart);
		}

		/// <summary>
		/// Lays out the stacked box used for four per row. The photo spans the full box width and
		/// is one eighth of the page height tall, and the text runs under it at full box width.
		/// This layout has no Saison or Themes lines and uses the singular Déclinaison label.
		/// </summary>
		private double RenderEncart4Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate)
		{
			double baseYPos = PositionY;

			PositionY += _ComputedInterEncart;

			XRect photoRect = new XRect(PositionX, PositionY, _EncartWidth, PageBounds.Height / 8);
			double tX = PositionX;
			double tW = _EncartWidth;

			if (!Evaluate)
			{
				Image image = _ColumnsDescriber.Photo.GetImageFromResultLine(Data);
				if (image != null)
				{
					DrawImageWithRatio(_ColumnsDescriber.Photo.GetImageFromResultLine(Data), photoRect);
				}
				else
				{
					XFont noPicFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
					XStringFormat noPicFormat = new XStringFormat();
					noPicFormat.Alignment = XStringAlignment.Center;
					noPicFormat.LineAlignment = XLineAlignment.Center;
					AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), noPicFont, Styles.DefaultStyle.BrushForeground, photoRect, noPicFormat);
				}
			}

			// Moves the text start below the photo, plus half of the spacing, so the text never
			// overlaps the image.
			PositionY += photoRect.Height + _ComputedInterEncart / 2;

			XFont refFont = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat format = new XStringFormat();
			format.Alignment = XStringAlignment.Near;
			format.LineAlignment = XLineAlignment.Near;

			string modele = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			XSize size = CorrectSizeWithMultilines(modele, refFont, format, tW, -1);
			if (!Evaluate) AdvancedMLDrawString(Styles, Renderer, modele, refFont, Styles.DefaultStyle.BrushForeground, new XRect(tX, PositionY, size.Width, size.Height), format);
			PositionY += size.Height;

			modele = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			if (modele != "")
			{
				refFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				size = CorrectSizeWithMultilines(modele, refFont, format, tW, -1);
				if (!Evaluate) AdvancedMLDrawString(Styles, Renderer, modele, refFont, Styles.DefaultStyle.BrushForeground, new XRect(tX, PositionY, size.Width, size.Height), format);
				PositionY += size.Height;
			}

			PositionY += _ComputedInterEncart / 3;

			if (_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible && _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Déclinaison"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);

			string[] cat = new string[4];
			int catNum = 0;
			if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible)
				cat[catNum++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			string catString = FormatString.Liste(", ", cat);
			if(catString != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "Catégorie(s)"), catString, Evaluate);

			double totalPrixHeight = 0;
			double t = tX;
			double oddWith = 0;
			PositionY += Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
			{
				totalPrixHeight = RenderMultiLabelledLigne(PositionY, t, out oddWith, LoadPack.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				t += Styles.HConvSpace * 4 + oddWith;
			}

			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
			{
				totalPrixHeight = RenderMultiLabelledLigne(PositionY, t, out oddWith, LoadPack.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
				t += Styles.HConvSpace * 4 + oddWith;
			}
			
			PositionY += totalPrixHeight;

			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
				PositionY += RenderLabelledLigne(PositionY, tX, tW, LoadPack.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);

			// PositionY already lies below the photo, so no comparison with the photo height is
			// needed here.
			return (PositionY - baseYPos) + _ComputedInterEncart;
		}

		/// <summary>
		/// Places one barcode cell: the size label on top and the EAN13 text below it, drawn with a
		/// barcode font at size 24. Cells fill the box from left to right and wrap to a new row
		/// when they no longer fit. The method returns only the height that extends beyond
		/// Position.
		/// </summary>
		private double RenderCB(double Position, double basePosX, double Width, DataSetLine Data, bool Evaluate)
		{
			// A new cell is taken only when the key changes; a repeated key redraws in the same
			// cell.
			if (_LastSousRef != Data.Key)
			{
				_CurrentSousEncartIndex++;
				_LastSousRef = Data.Key;
			}

			XFont eanFont = Styles.FontCollection.Get("EanBwrP36Tt", 24, FontStyle.Regular);
			XStringFormat format = new XStringFormat();
			format.Alignment = XStringAlignment.Center;
			format.LineAlignment = XLineAlignment.Near;

			string value = _ColumnsDescriber.EAN13.GetFormatedFromResultLine(Data).Text;
			XSize tSize = Renderer.MeasureString(value, eanFont, format);

			XFont labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XStringFormat labelFormat = new XStringFormat();
			labelFormat.Alignment = XStringAlignment.Center;
			labelFormat.LineAlignment = XLineAlignment.Near;

			string taille = _ColumnsDescriber.Taille.GetFormatedFromResultLine(Data).Text;
			XSize lSize = Renderer.MeasureString(taille, labelFont, labelFormat);

			// The cell is the barcode text size plus 5 HConvSpace wide, and the label and barcode
			// heights plus 6 VConvSpace tall.
			XRect eanRect = new XRect(basePosX, _CurrentSousEncartLocalPosition, tSize.Width + Styles.HConvSpace * 5, tSize.Height + lSize.Height + Styles.VConvSpace * 6);
			// With a cell 100 wide, Width 250 and a spacing of 12.5, indexes 0 and 1 fit because
			// 100 and 200 are within 237.5. Index 2 would need 300, so it wraps to the next row as
			// index 0.
			if((_CurrentSousEncartIndex + 1) * eanRect.Width > (Width - _ComputedInterEncart))
			{
				eanRect.Y += eanRect.Height;
				_CurrentSousEncartIndex = 0;
				_CurrentSousEncartLocalPosition += eanRect.Height;
			}

			eanRect.X += _CurrentSousEncartIndex * eanRect.Width;

			if (!Evaluate)
			{
				// The label sits 2 VConvSpace below the cell top, and the barcode follows one
				// VConvSpace below the label's bottom.
				Renderer.DrawString(taille, labelFont, Styles.DefaultStyle.BrushForeground, new XRect(eanRect.Left, eanRect.Top + Styles.VConvSpace * 2, eanRect.Width, lSize.Height + Styles.VConvSpace), labelFormat);
				Renderer.DrawString(value, eanFont, Styles.DefaultStyle.BrushForeground, new XRect(eanRect.Left, eanRect.Top + lSize.Height + Styles.VConvSpace * 3, eanRect.Width, tSize.Height + Styles.VConvSpace), format);
			}

			// Only the first cell of a row adds height; later cells in the same row fit within the
			// height already counted.
			double res = 0;
			if (_CurrentSousEncartIndex == 0)
			{
				res = eanRect.Height;
			}

			// The method returns only what the bottom of this barcode row adds beyond Position.
			// For example, a row top of 300 and a height of 40 with Position at 320 returns 20.
			if (_CurrentSousEncartLocalPosition + res > Position)
			{
				return _CurrentSousEncartLocalPosition + res - Position;
			}

			return 0.0;
		}

		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			// The reference line draws nothing and only adds spacing.
			if (Data.Level == 0) //La référence
			{
				return _ComputedInterEncart;
			}
			else
			{
				if (Data.Level == 1)
				{
					// Each box starts its own barcode grid, so barcodes from the previous box
					// never continue into it.
					_CurrentSousEncartIndex = -1;
					_LastSousRef = null;

					if (_LastRef != Data.Key)
					{
						_CurrentEncartIndex++;
						_LastRef = Data.Key;
					}

					// When the row is full, layout wraps to column 0 and starts a new row. The
					// baseline is cleared so that it is set again below.
					if(_CurrentEncartIndex >= _NbEncarts)
					{
						_CurrentEncartIndex = 0;
						_EncartMaxLineHeight = 0;
						_EncartBaseLine = 0;
					}

					// With two per row, a first box at Position 100 sets the baseline to 100, and
					// the second box is also drawn at 100, in column 1. The third box wraps and
					// takes the Position current at that time.
					if (_EncartBaseLine == 0)
						_EncartBaseLine = Position;
				}
				
				// A barcode line that comes before any box on the page has a column of -1, so it
				// falls back to the left page edge.
				double tP = 0;
				if (_CurrentEncartIndex < 0)
					tP = PageBounds.Left;
				else
					tP = PageBounds.Left + _EncartWidth * _CurrentEncartIndex;

				if (Data.Level == 1)
				{
					double ePS;
					// The one-per-row and two-per-row presentations share the side-by-side layout;
					// four per row uses the stacked layout, which fits a narrower box.
					switch(_OptionPresentation)
					{
						case EditionsPhotosPresentations.UneDeFront:
						case EditionsPhotosPresentations.DeuxDeFront:
							ePS = RenderEncart1Front(_EncartBaseLine, tP, Data, Evaluate);
							break;
						case EditionsPhotosPresentations.QuatreDeFront:
							ePS = RenderEncart4Front(_EncartBaseLine, tP, Data, Evaluate);
							break;
						default:
							throw new NotSupportedException();
					}

					
					// The barcode grid starts right under this box, not under the tallest box in
					// its row.
					_CurrentSousEncartPosition = _EncartBaseLine + ePS;
					_CurrentSousEncartLocalPosition = _CurrentSousEncartPosition;
					// Only growth in the row height is returned. For example, boxes of 150, 120
					// and 180 return 150, 0 and 30, which together equal the tallest box, 180.
					double res = ePS - _EncartMaxLineHeight;
					if (res > 0)
						_EncartMaxLineHeight = ePS;
					else
						res = 0;

					return res;
				}
				else
				{
					// Deeper levels become barcode cells in the column of the current box.
					return RenderCB(Position, tP, _EncartWidth, Data, Evaluate);
				}
			}
		}

		/// <summary>
		/// Adds spacing after the last reference and draws nothing.
		/// </summary>
		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			return _ComputedInterEncart;
		}
	}
}
