using System;
using System.Drawing;
using System.Drawing.Printing;
using LoadResources;
using logger;
using PdfSharp.Drawing;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Renderer
{
	/// <summary>
	/// Document de sortie vers imprimante ou écran
	/// </summary>
	public class PrintDocument:IRenderer
	{
		/// <summary>
		/// The page range is zero-based and inclusive. The constructor's defaults are overwritten
		/// at BeginPrint.
		/// </summary>
		protected int		_StartPage = 0;
		protected int		_EndPage = 32767;
		protected int		_CurrentPage = -1;
		protected int		_NbCurrentPages = 1;

		protected System.Drawing.Printing.PrintDocument	_Document = null;
		protected System.Drawing.Printing.PrintPageEventArgs	_CurrentContext = null;
		private IPrintableFormater	_Formater;

		/// <summary>
		/// Retourne la valeur interne retournée par l'index de la première page.
		/// </summary>
		public int InternalStartPage
		{
			get {return _StartPage;}
			set{_StartPage = value;}
		}

		/// <summary>
		/// Retourne la valeur interne retournée par l'index de la dernière page.
		/// </summary>
		public int InternalEndPage
		{
			get {return _EndPage;}
			set{_EndPage = value;}
		}

		/// <summary>
		/// Retourne la valeur de la page courante à imprimer.
		/// </summary>
		public int CurrentPage
		{
			get {return _CurrentPage;}
			set{_CurrentPage = value;}
		}
		/// <summary>
		/// Retourne le nombre de page à imprimer.
		/// <remarks>
		/// Utile dans le cas d'un affichage.
		/// </remarks>
		/// </summary>
		public int NbCurrentPages
		{
			get {return _NbCurrentPages;}
			set{_NbCurrentPages = value;}
		}
		
		/// <summary>
		/// Retourne l'objet Document interragissant avec le driver windows.
		/// </summary>
		public System.Drawing.Printing.PrintDocument WindowsDocument
		{
			get {return _Document;}
		}

		/// <summary>
		/// Retourne le formateur liée à ce peut d'impression.
		/// </summary>
		public IPrintableFormater Formater
		{
			get {return _Formater;}
		}
		
		
		/// <summary>
		/// OnSetDefaultDocumentOptions appelé juste avant la liaison avec le document
		/// </summary>
		protected void OnSetDefaultDocumentOptions(System.Drawing.Printing.PrintDocument Document)
		{
		}

		protected void OnBeginPage(PrintPageEventArgs e)
		{
		}

		protected void OnEndPage()
		{
		}

		/// <summary>
		/// OnBindingPrintDocument attache les events au document
		/// </summary>
		protected void OnBindingPrintDocument(System.Drawing.Printing.PrintDocument document)
		{

			_Document.BeginPrint+=new PrintEventHandler(OnDocumentBeginPrint);
			_Document.EndPrint+=new PrintEventHandler(OnDocumentEndPrint);
			_Document.PrintPage+=new PrintPageEventHandler(OnDocumentPrintPage);
		}
		/// <summary>
		/// Evenement déclanché au début de l'impression.
		/// </summary>
		public void OnDocumentBeginPrint(object sender,PrintEventArgs e)
		{

			// In preview, the range comes from CurrentPage/NbCurrentPages, or all pages when
			// CurrentPage is negative. Hard margins are zeroed because a screen has no unprintable
			// border.
			if (_Document.PrintController.IsPreview)
			{
				if (_CurrentPage >= 0)
				{
					_StartPage = _CurrentPage;
					_EndPage = _CurrentPage + _NbCurrentPages - 1;
				}
				else
				{
					_StartPage = 0;
					_EndPage = int.MaxValue;
				}

				// On absorbe toutes les marges aux frontieres.
				_Formater.HardMargins = XMargins.Null;
			}
			else
			{
				switch(_Document.PrinterSettings.PrintRange)
				{
					case PrintRange.AllPages:
						_StartPage = 0;
						_EndPage = int.MaxValue;
						break;
					case PrintRange.CurrentPage:
						_StartPage = _CurrentPage;
						_EndPage = _CurrentPage;
						break;
					case PrintRange.SomePages:
						_StartPage = _Document.PrinterSettings.FromPage;
						_EndPage = _Document.PrinterSettings.ToPage;
						break;
					// Selection leaves the range from the previous run unchanged.
					case PrintRange.Selection:
						break;
				}
			}
			if(_Formater.IsEmpty) return;
			_Formater.BeginRender();
		}

		/// <summary>
		/// Evenement déclanché à la fin de l'impression.
		/// </summary>
		public void OnDocumentEndPrint(object sender,PrintEventArgs e)
		{
			if(_Formater.IsEmpty) return;
			_Formater.EndRender();
		}
		/// <summary>
		/// Impression d'une page.
		/// C''est à ce niveau que les transformations seront effectuées pour chaque page.
		/// </summary>
		public void OnDocumentPrintPage(object sender,PrintPageEventArgs e)
		{
			if(_Formater.IsEmpty) 
			{
				e.HasMorePages = false;
				return;
			}

			try
			{
				_CurrentContext = e;

				// Value the unit.
				e.Graphics.PageUnit = GraphicsUnit.Point;
				// PageBounds is in hundredths of an inch. For example, a width of 850 becomes 8.5
				// in, which is 612 pt.
				XSize size = new XSize(XUnit.FromInch(e.PageBounds.Width/100.0).Point,XUnit.FromInch(e.PageBounds.Height/100.0).Point);

				// Prepare the XGraphics for page
				XGraphics ctxX = PdfPrintController.PageGraphics(_Document,size);

				try
				{
					// Render with PdfSharp/XGraphics
					ctxX.PageOrigin = new XPoint(0.0,0.0);
					ctxX.SmoothingMode = PdfSharp.Drawing.XSmoothingMode.HighQuality;				

					
					_CurrentContext.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
					_CurrentContext.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					_CurrentContext.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// Set Soft margin
					_Formater.PageMargins = new XMargins(
						XUnit.FromInch(e.MarginBounds.Location.X).Point/100.0,
						XUnit.FromInch(e.PageBounds.Width-e.MarginBounds.Width-e.MarginBounds.Location.X).Point/100.0,
						XUnit.FromInch(e.MarginBounds.Location.Y).Point/100.0,
						XUnit.FromInch(e.PageBounds.Height-e.MarginBounds.Height-e.MarginBounds.Location.Y).Point/100.0);

					// Set Hard margin
					if(!_Document.PrintController.IsPreview)
					{
						// PrintableArea is reported in portrait orientation, so in landscape the
						// axes are swapped before the hard margins are computed.
						if(_Document.DefaultPageSettings.Landscape)	// Paysage
						{
							RectangleF rect = new RectangleF(_Document.PrinterSettings.DefaultPageSettings.PrintableArea.Top
								,_Document.PrinterSettings.DefaultPageSettings.PrintableArea.Left
								, _Document.PrinterSettings.DefaultPageSettings.PrintableArea.Height
								, _Document.PrinterSettings.DefaultPageSettings.PrintableArea.Width);
							_Formater.HardMargins = XMargins.CreateFromCInchMargin(rect,e.PageBounds);
						}
						else	// portrait
						{
							_Formater.HardMargins = XMargins.CreateFromCInchMargin(_Document.PrinterSettings.DefaultPageSettings.PrintableArea,e.PageBounds);
						}
					}

					OnBeginPage(e);
					e.HasMorePages = true;

					// Each PrintPage event re-runs the formatter from the start. Pages before the
					// range are rendered without drawing, so only the requested page is output.
					_Formater.RenderOn(ctxX);
					

					// passage des pages sans dessin.
					while(_Formater.NbPages < _StartPage-1 && e.HasMorePages) e.HasMorePages = !_Formater.RenderPage(true);

					// passage de la page effective
					e.HasMorePages = 
						!_Formater.RenderPage(false);

					OnEndPage();

					// Once the last requested page is reached, the remaining pages are consumed
					// undrawn. HasMorePages then ends false and printing stops.
					if(!(_Formater.NbPages < _EndPage))
					{
						// passage des pages sans dessin.
						while(e.HasMorePages) e.HasMorePages = !_Formater.RenderPage(true);
					}
				}
				finally
				{
					ctxX.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and stops the print job instead of escaping into the print
				// controller.
				RensarenLogs.logs.AddEntry(LogType.Error,ex);
				e.HasMorePages = false;
			}
		}

		public PrintDocument(IPrintableFormater Formater)
		{
			_Formater = Formater;

			System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument();

			doc.DocumentName = _Formater.GetName(LoadPack.CurrentCulture);
			doc.DefaultPageSettings.Margins = _Formater.PageMargins.GetInchMargins();
			doc.DefaultPageSettings.Landscape = _Formater.GetReportOption("landscape") > 0;

			// Drawing uses absolute page coordinates, and the margins are applied by the formatter
			// through PageMargins/HardMargins.
			doc.OriginAtMargins = false;
			doc.PrintController = new PdfPrintController();

			OnSetDefaultDocumentOptions(doc);
			_Document = doc;
			OnBindingPrintDocument(doc);
		}
	}
}
