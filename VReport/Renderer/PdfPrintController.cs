using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace VReport.Renderer
{
	/// <summary>
	/// Contrôleur d'impression du PrintDocument de VReport.
	/// PdfSharp 6 ne dessine plus sur un Graphics GDI+ : chaque page imprimée devient une page
	/// PDF de même taille, et le PDF complet est remis au système d'impression (lp de CUPS)
	/// à la fin du travail, sur l'imprimante et avec le nombre de copies choisis.
	/// </summary>
	public class PdfPrintController : PrintController
	{
		private PdfDocument _Pdf = null;
		private PdfPage _Page = null;
		private Graphics _Graphics = null;

		/// <summary>
		/// Contexte de dessin de la page en cours du document. Hors de ce contrôleur (aperçu),
		/// la page est mise en forme dans une page PDF de brouillon, jetée ensuite : les pages
		/// se comptent et s'enchaînent, mais l'aperçu n'en montre pas le dessin.
		/// </summary>
		public static XGraphics PageGraphics(System.Drawing.Printing.PrintDocument Document, XSize Size)
		{
			PdfPrintController Controller = Document.PrintController as PdfPrintController;
			PdfPage Page = Controller == null ? null : Controller._Page;
			if (Page == null)
			{
				Page = new PdfDocument().AddPage();
				Page.Width = XUnit.FromPoint(Size.Width);
				Page.Height = XUnit.FromPoint(Size.Height);
			}
			return XGraphics.FromPdfPage(Page, XGraphicsUnit.Point);
		}

		public override void OnStartPrint(System.Drawing.Printing.PrintDocument document, PrintEventArgs e)
		{
			base.OnStartPrint(document, e);
			_Pdf = new PdfDocument();
			_Pdf.Info.Title = document.DocumentName;
		}

		public override Graphics OnStartPage(System.Drawing.Printing.PrintDocument document, PrintPageEventArgs e)
		{
			// PageBounds est en centièmes de pouce.
			_Page = _Pdf.AddPage();
			_Page.Width = XUnit.FromInch(e.PageBounds.Width / 100.0);
			_Page.Height = XUnit.FromInch(e.PageBounds.Height / 100.0);
			// Le Graphics GDI+ de la page ne reçoit rien, le dessin va dans la page PDF.
			_Graphics = Graphics.FromImage(new Bitmap(1, 1));
			return _Graphics;
		}

		public override void OnEndPage(System.Drawing.Printing.PrintDocument document, PrintPageEventArgs e)
		{
			_Graphics.Dispose();
			_Graphics = null;
			_Page = null;
			base.OnEndPage(document, e);
		}

		public override void OnEndPrint(System.Drawing.Printing.PrintDocument document, PrintEventArgs e)
		{
			try
			{
				if (!e.Cancel && _Pdf.PageCount > 0)
				{
					string Fichier = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
					_Pdf.Save(Fichier);
					try
					{
						string Arguments = "-n " + document.PrinterSettings.Copies + " -t \"" + document.DocumentName.Replace("\"", "'") + "\"";
						if (!String.IsNullOrEmpty(document.PrinterSettings.PrinterName))
							Arguments += " -d \"" + document.PrinterSettings.PrinterName.Replace("\"", "'") + "\"";
						ProcessStartInfo Info = new ProcessStartInfo("lp", Arguments + " \"" + Fichier + "\"");
						Info.UseShellExecute = false;
						Info.RedirectStandardError = true;
						using (Process Lp = Process.Start(Info))
						{
							string Erreur = Lp.StandardError.ReadToEnd();
							Lp.WaitForExit();
							if (Lp.ExitCode != 0)
								throw new InvalidOperationException("lp : " + Erreur);
						}
					}
					finally
					{
						File.Delete(Fichier);
					}
				}
			}
			finally
			{
				_Pdf = null;
				base.OnEndPrint(document, e);
			}
		}
	}
}
