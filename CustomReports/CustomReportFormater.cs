/*
 * Draws a custom report onto PdfSharp pages through the IPrintableFormater interface. BeginRender
 * resets the page count and builds brushes for each block, plus brushes, fonts and string formats
 * for each item, sharing identical fonts and formats through catalogs. RenderOn then supplies the
 * XGraphics, and each RenderPage computes the printable area from the page size and the real
 * margins. RenderToBounds places the general header at the top and the footer at the bottom of
 * that area, drawing them through RenderBlock unless it is only evaluating, and leaves the
 * remaining body area in the data context. EndRender drops the caches, so BeginRender must come
 * before any further page rendering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LoadResources;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using RepGestionBase;
using TemplateObjet.ParamsControl;
using VReport.Formaters;
using VReport.Utilitaires;

namespace CustomReports
{
	public class CustomReportFormater : IPrintableFormater
	{
		private IParamsValues _UserParams;
		private CultureInfo _RenderCulture;
		private CustomReport _Report;
		/// <summary>
		/// Public and true by default: every item box is then outlined in light gray.
		/// </summary>
		public bool DesignMode = true;

		/// <summary>
		/// Counts RenderPage calls since BeginRender, evaluation passes included.
		/// </summary>
		private int _NbPages = 0;
		private XGraphics _Xgr = null;
		/// <summary>
		/// Filled by BeginRender with the blocks of the report description; RenderBlock looks
		/// blocks and items up here and throws KeyNotFoundException for any that were not
		/// collected.
		/// </summary>
		private Dictionary<CustomReports.Description.CustomReportBlock, ResourcesForBlock> _GResForCRBlock = null;
		private Dictionary<CustomReports.Description.CRItem, ResourcesForItem> _GResForCRItem = null;
		/// <summary>
		/// Holds the current drawing area during a page.
		/// </summary>
		private DataContext _Current = null;

		/// <summary>
		/// Marges du papier
		/// </summary>
		protected XMargins _PageMargins = XMargins.CreateFromSquareMM(10);
		/// <summary>
		/// Null until set, so the real margins start equal to the page margins.
		/// </summary>
		private XMargins _HardMargins = XMargins.Null;
		/// <summary>
		/// Marges réelles calculées à partir des précédentes
		/// </summary>
		protected XMargins _RealPageMargins = XMargins.CreateFromSquareMM(10);


		#region Constructeurs

		/// <summary>
		/// Constructeur unique
		/// </summary>
		/// <param name="report"></param>
		/// <param name="userParams"></param>
		/// <param name="renderCulture"></param>
		public CustomReportFormater(CustomReport report, IParamsValues userParams, CultureInfo renderCulture)
		{
			_UserParams = userParams;
			_RenderCulture = renderCulture;
			_Report = report;
		}
		#endregion





		public void BeginRender()
		{
			_NbPages = 0;

			_GResForCRBlock = new Dictionary<CustomReports.Description.CustomReportBlock, ResourcesForBlock>();
			_GResForCRItem = new Dictionary<CustomReports.Description.CRItem, ResourcesForItem>();

			_Current = new DataContext(_Report);
			
			// Local catalogs shared by every item in this pass, so items with the same font key or
			// alignment reuse one XFont or XStringFormat.
			Dictionary<string, XFont> CatalogFont = new Dictionary<string, XFont>();
			Dictionary<string, XStringFormat> CatalogFormat = new Dictionary<string, XStringFormat>();

			// Uses ReportDescription, not the work copy, because RenderToBounds draws that
			// description's blocks and the cache keys must be those same objects.
			CustomReports.Description.CustomReportDesc Desc = _Report.ReportDescription;

			List<CustomReports.Description.CustomReportBlock> Blocks = new List<CustomReports.Description.CustomReportBlock>();
			// Collects only the general head and foot and each group's own head and foot.
			if (Desc.GeneralHeaders.Head != null) 
				Blocks.Add(Desc.GeneralHeaders.Head);
			if (Desc.GeneralHeaders.Foot != null) 
				Blocks.Add(Desc.GeneralHeaders.Foot);

			foreach (CustomReports.Description.CustomReportLevelableGroupDesc group in Desc.Groups)
			{
				if (group.Head != null)
					Blocks.Add(group.Head);
				if (group.Foot != null)
					Blocks.Add(group.Foot);
			}

			foreach (CustomReports.Description.CustomReportBlock block in Blocks)
			{
				// Fixes a height for blocks whose height is zero or less, since layout converts
				// block.Height to points.
				block.AutoHeight();
				// Add throws if the same block object is reached twice.
				_GResForCRBlock.Add(block, new ResourcesForBlock(block));

				if(block.Items!=null)
					foreach (CustomReports.Description.CRItem item in block.Items)
					{
						item.Check();
						_GResForCRItem.Add(item, new ResourcesForItem(Desc,block, item, CatalogFont,CatalogFormat));
					}
			}
		}
		/// <summary>
		/// After this, RenderPage fails until BeginRender runs again, because _Current and the
		/// caches are null.
		/// </summary>
		public void EndRender()
		{
			_GResForCRBlock = null;
			_GResForCRItem = null;
			_Current = null;
		}


		#region IPrintableFormater Members

		public string GetName(CultureInfo culture = null)
		{
			return _Report.GetReportName(culture ?? GetRenderCulture());
		}

		/// <summary>
		/// <see cref="IPrintableFormater.GetRenderCulture"/>
		/// </summary>
		/// <returns></returns>
		public CultureInfo GetRenderCulture()
		{
			return _RenderCulture;
		}

		/// <summary>
		/// <see cref="IPrintableFormater.GetSubName"/>
		/// </summary>
		/// <param name="Culture"></param>
		/// <returns></returns>
		public string GetSubName(CultureInfo Culture = null)
		{
			return "";
		}

		/// <summary>
		/// <see cref="Object.ToString"/>
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return GetName();
		}


		/// <summary>
		/// <see cref="IPrintableFormater.PageMargins"/>
		/// </summary>
		public XMargins PageMargins
		{
			get { return _PageMargins; }
			set
			{
				_PageMargins = value;
				// Each margin change recomputes the real margins that RenderPage uses.
				_RealPageMargins = GetRealMargins();
			}
		}

		/// <summary>
		/// <see cref="IPrintableFormater.HardMargins"/>
		/// </summary>
		public XMargins HardMargins
		{
			get { return _HardMargins; }
			set
			{
				_HardMargins = value;
				_RealPageMargins = GetRealMargins();
			}
		}

		/// <summary>
		/// <see cref="IPrintableFormater.GetRealMargins"/>
		/// </summary>
		protected XMargins GetRealMargins()
		{
			// Left and top are reduced by the hard margins while right and bottom are increased:
			// page margins of 10 with hard margins of 3 give 7 for left and top and 13 for right
			// and bottom.
			XMargins realMargins = new XMargins(_PageMargins.Left - _HardMargins.Left,
																					 _PageMargins.Right + _HardMargins.Right,
																					 _PageMargins.Top - _HardMargins.Top,
																					 _PageMargins.Bottom + _HardMargins.Bottom);

			return realMargins;
		}


		/// <summary>
		/// <see cref="IPrintableFormater.IsEmpty"/>
		/// </summary>
		public bool IsEmpty
		{
			get { return _Report.IsEmpty; }
		}

		/// <summary>
		/// Nombre de pages
		/// </summary>
		public int NbPages
		{
			get { return _NbPages; }
		}

		/// <summary>
		/// <see cref="IPrintableFormater.RenderOn"/>
		/// </summary>
		/// <param name="gfx"></param>
		public void RenderOn(XGraphics gfx)
		{
			// Only stores the graphics; drawing happens in RenderPage, which needs this set first.
			_Xgr = gfx;
		}

		/// <summary>
		/// <see cref="IPrintableFormater.SupportReportOption"/>
		/// </summary>
		/// <param name="optionName"></param>
		/// <returns></returns>
		public bool SupportReportOption(string optionName)
		{
			switch (optionName)
			{
				// Only these two option names are reported as supported; GetReportOption always
				// returns 0 and SetReportOption keeps nothing.
				case "landscape":
				case "fax":
					return true;
			}

			return false;
		}

		/// <summary>
		/// <see cref="IPrintableFormater.GetReportOption"/>
		/// </summary>
		/// <param name="optionName"></param>
		/// <returns></returns>
		public int GetReportOption(string optionName)
		{
			return 0;
		}

		/// <summary>
		/// <see cref="IPrintableFormater.SetReportOption"/>
		/// </summary>
		/// <param name="optionName"></param>
		/// <param name="value"></param>
		public void SetReportOption(string optionName, int value)
		{
		}

		public void SetUserParams(IParamsValues userParams)
		{
			_UserParams = userParams;
		}
		#endregion

		#region Rendu

		/// <summary>
		/// A transparent colour yields no brush: a null BackBrush skips the fill, and a null
		/// TextBrush falls back to black in RenderBlock.
		/// </summary>
		private class ResourcesForBlock
		{
			public XBrush BackBrush = null;
			public XBrush TextBrush = null;
			public ResourcesForBlock(CustomReports.Description.CustomReportBlock block)
			{
				if (block.BackColor != System.Drawing.Color.Transparent)
					BackBrush = new XSolidBrush(XColor.FromArgb(block.BackColor.ToArgb()));
				if (block.TextColor != System.Drawing.Color.Transparent)
					TextBrush = new XSolidBrush(XColor.FromArgb(block.TextColor.ToArgb()));

			}
		}

		private class ResourcesForItem
		{
			public XBrush BackBrush = null;
			public XBrush TextBrush = null;
			public XFont Font = null;
			public XStringFormat StringFormat = null;
			public ResourcesForItem(CustomReports.Description.CustomReportDesc reportParent, CustomReports.Description.CustomReportBlock blockParent, CustomReports.Description.CRItem item, Dictionary<string, XFont> fontsCatalog, Dictionary<string, XStringFormat> formatCatalog)
			{
				if (item.BackColor != System.Drawing.Color.Transparent)
					BackBrush = new XSolidBrush(XColor.FromArgb(item.BackColor.ToArgb()));
				if (item.TextColor != System.Drawing.Color.Transparent)
					TextBrush = new XSolidBrush(XColor.FromArgb(item.TextColor.ToArgb()));


				string fontKey = "";

				string fontname;
				// The font name comes from the first non-null of item, block and report, else
				// "arial".
				if (item.FontName != null)
					fontname = item.FontName;
				else if (blockParent.FontName != null)
					fontname = blockParent.FontName;
				else if (reportParent.FontName != null)
					fontname = reportParent.FontName;
				else fontname = "arial";

				// Sizes add up: report size 8, block modifier 2 and item modifier -1 give 9.
				int fontsize = reportParent.FontSize + blockParent.FontSizeModifier + item.FontSizeModifier;

				string fontstyle = item.TextStyle.ToString();

				XFontStyle style = XFontStyle.Regular;
				// Each flag is tested on its own, so a combined style such as bold and italic sets
				// both XFont flags.
				if ((item.TextStyle & CustomReports.Description.CRFontStyle.Bold) > 0)
					style |= XFontStyle.Bold;
				if ((item.TextStyle & CustomReports.Description.CRFontStyle.Underlined) > 0)
					style |= XFontStyle.Underline;
				if ((item.TextStyle & CustomReports.Description.CRFontStyle.Italic) > 0)
					style |= XFontStyle.Italic;
				if ((item.TextStyle & CustomReports.Description.CRFontStyle.Striked) > 0)
					style |= XFontStyle.Strikeout;

				// A key looks like "arial;9;Bold"; the first item with a given key creates the
				// XFont and later items reuse it.
				fontKey = fontname + ";" + fontsize + ";" + fontstyle;

				if (!fontsCatalog.ContainsKey(fontKey))
				{
					fontsCatalog.Add(fontKey, new XFont(fontname, fontsize, style));
				}


				Font = fontsCatalog[fontKey];


				// The format key depends only on alignment, so each pass holds at most one
				// XStringFormat per alignment.
				string formatKey = item.Align.ToString() + ";";
				if (!formatCatalog.ContainsKey(formatKey))
				{
					XStringFormat format = new XStringFormat();
					// Alignment sets the horizontal position and LineAlignment the vertical one,
					// with Near, Center and Far meaning left, centre, right and top, middle,
					// bottom; a value outside these cases keeps the XStringFormat defaults.
					switch (item.Align)
					{
						case CustomReports.Description.CRTextAlign.TopLeft:
							format.Alignment = XStringAlignment.Near; format.LineAlignment = XLineAlignment.Near;
							break;
						case CustomReports.Description.CRTextAlign.TopCenter:
							format.Alignment = XStringAlignment.Center; format.LineAlignment = XLineAlignment.Near;
							break;
						case CustomReports.Description.CRTextAlign.TopRight:
							format.Alignment = XStringAlignment.Far; format.LineAlignment = XLineAlignment.Near;
							break;
						case CustomReports.Description.CRTextAlign.MiddleLeft:
							format.Alignment = XStringAlignment.Near; format.LineAlignment = XLineAlignment.Center;
							break;
						case CustomReports.Description.CRTextAlign.MiddleCenter:
							format.Alignment = XStringAlignment.Center; format.LineAlignment = XLineAlignment.Center;
							break;
						case CustomReports.Description.CRTextAlign.MiddleRight:
							format.Alignment = XStringAlignment.Far; format.LineAlignment = XLineAlignment.Center;
							break;
						case CustomReports.Description.CRTextAlign.BottomLeft:
							format.Alignment = XStringAlignment.Near; format.LineAlignment = XLineAlignment.Far;
							break;
						case CustomReports.Description.CRTextAlign.BottomCenter:
							format.Alignment = XStringAlignment.Center; format.LineAlignment = XLineAlignment.Far;
							break;
						case CustomReports.Description.CRTextAlign.BottomRight:
							format.Alignment = XStringAlignment.Far; format.LineAlignment = XLineAlignment.Far;
							break;
					}
					formatCatalog.Add(formatKey, format);
				}

				StringFormat = formatCatalog[formatKey];
			}
		}

		/// <summary>
		/// Renders the block
		/// </summary>
		/// <param name="block"></param>
		/// <param name="position"></param>
		private void RenderBlock(CustomReports.Description.CustomReportGroupDesc group, CustomReports.Description.CustomReportLevelDesc level, CustomReports.Description.CustomReportBlock block, double position)
		{
			ResourcesForBlock resForBlock = _GResForCRBlock[block];

			// The block spans the full width of the current area from position downward, its
			// height converted from millimetres to points.
			XRect bounds = new XRect(_Current.Bounds.Left, position, _Current.Bounds.Width, ToUnit(block.Height));

			if (resForBlock.BackBrush != null)
				_Xgr.DrawRectangle(resForBlock.BackBrush, bounds);

			// Text colour falls back from item to block to black.
			XBrush brush = resForBlock.TextBrush;
			if (brush == null)
				brush = new XSolidBrush(XColor.FromArgb(System.Drawing.Color.Black.ToArgb()));

			if (block.Items != null)
				foreach (CustomReports.Description.CRItem item in block.Items)
				{
					ResourcesForItem resForItem = _GResForCRItem[item];
					string txt = item.Text.Translate(_RenderCulture);
					if (item.Field != null)
					{
						if (group != null)
						{
							txt = "pouet";
						}
					}

					try
					{
						XRect itemBounds = new XRect();

						// A negative Left anchors the item to the right edge with a fixed Width, a
						// negative Right anchors it to the left edge, and otherwise it stretches
						// between both offsets. Example in millimetres: in a 190 wide block, Left
						// 10 and Right 20 give an item at 10 that is 160 wide, while Left -1,
						// Right 5 and Width 30 put it at 155.
						if (item.Left < 0)
						{
							itemBounds.X = bounds.Right - ToUnit(item.Right) - ToUnit(item.Width);
							itemBounds.Width = ToUnit(item.Width);
						}
						else if (item.Right < 0)
						{
							itemBounds.X = bounds.Left + ToUnit(item.Left);
							itemBounds.Width = ToUnit(item.Width);
						}
						else
						{
							itemBounds.X = bounds.Left + ToUnit(item.Left);
							itemBounds.Width = bounds.Width - ToUnit(item.Left) - ToUnit(item.Right);
						}
						// Top and Bottom follow the same rules vertically, using Height.
						if (item.Top < 0)
						{
							itemBounds.Y = bounds.Bottom - ToUnit(item.Bottom) - ToUnit(item.Height);
							itemBounds.Height = ToUnit(item.Height);
						}
						else if (item.Bottom < 0)
						{
							itemBounds.Y = bounds.Top + ToUnit(item.Top);
							itemBounds.Height = ToUnit(item.Height);
						}
						else
						{
							itemBounds.Y = bounds.Top + ToUnit(item.Top);
							itemBounds.Height = bounds.Height - ToUnit(item.Top) - ToUnit(item.Bottom);
						}

						if (resForItem.BackBrush != null)
							_Xgr.DrawRectangle(resForItem.BackBrush, itemBounds);

						if (DesignMode)
							_Xgr.DrawRectangle(XPens.LightGray, itemBounds);


						_Xgr.DrawString(txt, resForItem.Font, resForItem.TextBrush ?? brush, itemBounds, resForItem.StringFormat);


						if (DesignMode)
							_Xgr.DrawRectangle(XPens.LightGray, itemBounds);
					}
					catch
					{
						throw;
					}
				}
		}

		/// <summary>
		/// Converts millimetres to points at 72 points per inch: 25.4 mm gives 72, and 10 mm about
		/// 28.35.
		/// </summary>
		private double ToUnit(double mm)
		{
			return XUnit.FromMillimeter(mm).Point;

		}

		/// <summary>
		/// With evaluate true only the layout is computed and nothing is drawn; Bounds is set first
		/// because RenderBlock positions the header and footer against it before it is narrowed to
		/// the body.
		/// </summary>
		private bool RenderToBounds(XRect bounds, bool evaluate)
		{
			_Current.Bounds = bounds;

			//Haut/bas
			double top = _Current.Bounds.Top;
			double bottom = _Current.Bounds.Bottom;
			double height = _Current.Bounds.Height;

			double blockHeight;
			double bodyTop = top;



			//On calcule les blocks d'entête et de fin
			if (_Report.ReportDescription.GeneralHeaders != null && _Report.ReportDescription.GeneralHeaders.Enabled)
			{

				// The header needs both the group and the block enabled; it is drawn at the top
				// and pushes the body down by its height.
				if (_Report.ReportDescription.GeneralHeaders.Head != null && _Report.ReportDescription.GeneralHeaders.Head.Enabled)
				{
					blockHeight = ToUnit(_Report.ReportDescription.GeneralHeaders.Head.Height);
					height -= blockHeight;
					
					bodyTop = top + blockHeight;
					if (!evaluate)
						RenderBlock(_Report.ReportDescription.GeneralHeaders, null,_Report.ReportDescription.GeneralHeaders.Head, top);
				}


				// The footer is drawn so that its bottom meets the bottom of the area.
				if (_Report.ReportDescription.GeneralHeaders.Foot != null && _Report.ReportDescription.GeneralHeaders.Foot.Enabled)
				{
					blockHeight = ToUnit(_Report.ReportDescription.GeneralHeaders.Foot.Height);
					height -= blockHeight;
					if (!evaluate)
						RenderBlock(_Report.ReportDescription.GeneralHeaders,null, _Report.ReportDescription.GeneralHeaders.Foot, bottom - blockHeight);
				}
			}


			// Example: a 770 point area with a 20 mm header (about 56.7 points) and a 10 mm footer
			// (about 28.3) leaves about 685 points; zero or less throws.
			if (height <= 0)
				throw new LException("Edition personnalisée trop complexe (l'entête et le pied de page nécessitent plus d'une page pour être éditées !?)");


			// The space left for the body starts below the head area.
			_Current.Bounds = new XRect(_Current.Bounds.X, bodyTop, _Current.Bounds.Width, height);
			return true;
		}

		/// <summary>
		/// Rend une page
		/// </summary>
		/// <param name="evaluate">indique si l'on doit simuler le rendu (permet de connaître le nombre de pages)</param>
		/// <returns></returns>
		public bool RenderPage(bool evaluate)
		{
			// Incremented on every call, evaluation included, so a measuring pass raises the count
			// too.
			_NbPages++;

			// The printable area starts at the page origin shifted by the real left and top
			// margins and is shrunk by the real margins' Width and Height.
			return RenderToBounds(new XRect(_Xgr.PageOrigin.X + _RealPageMargins.Left,
																			_Xgr.PageOrigin.Y + _RealPageMargins.Top,
																			_Xgr.PageSize.Width - _RealPageMargins.Width,
																			_Xgr.PageSize.Height - _RealPageMargins.Height), evaluate);

		}

		

		#endregion



		#region DataContext

		/// <summary>
		/// Context pour le rendu
		/// </summary>
		private class DataContext
		{
			/// <summary>
			/// Set to the whole printable area, then narrowed to the body below the header and
			/// above the footer.
			/// </summary>
			public XRect Bounds;

			readonly private CustomReport _Report = null;

			public DataContext(CustomReport report)
			{
			}

		}
		#endregion
	}
}
