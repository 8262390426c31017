/*
 * Formats the ticket report for printing and inherits the rendering from PrintableFormater; the
 * only change it makes is to the page area.
 */
using VReport.Formaters;
using VReport.ReportDatas;
using PdfSharp.Drawing;

namespace BaseSetup.Tickets
{
    public class TicketFormater : PrintableFormater
    {
        private Ticket _Ticket;

        public TicketFormater(Ticket Ticket)
        {
            this._Ticket = Ticket;
        }

        public override string ToString()
        {
            return LoadResources.LoadPack.Translate("Ticket de caisse");
        }

        public DataSet ResultDataSet
        {
            get
            {
                return this.ReportDataSet;
            }
        }


        /// <summary>
        /// PageBounds is set before base.RenderPage runs. It is offset by the left and top margins
        /// and shrunk by the margins' width and height. The method returns true whatever the base
        /// returns.
        /// </summary>
        public override bool RenderPage(bool Simulate)
        {
            // Calcul l'emplacement de la page en tenant compte des marges
            this.PageBounds = new XRect(Renderer.PageOrigin.X + _RealPageMargins.Left,
                Renderer.PageOrigin.Y + _RealPageMargins.Top,
                Renderer.PageSize.Width - _RealPageMargins.Width,
                Renderer.PageSize.Height - _RealPageMargins.Height);

            // Traitement préliminaire du formatage
            base.RenderPage(Simulate);

            return true;
        }
    }

}
