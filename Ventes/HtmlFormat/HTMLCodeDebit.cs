/*
 * Renders a one-row HTML table showing the till's debit code, formatted with the current user's
 * settings and labelled as shown or pending.
 */
using System.Collections.Generic;

namespace Ventes.HtmlFormat
{
    class HTMLCodeDebit
    {
        private enum eCodeDebit
        {
            [System.ComponentModel.Description("Débit actuellement affiché")]
            CodeDebit,
            [System.ComponentModel.Description("Débit en attente")]
            EnAttente
        }

        /// <summary>
        /// Génération HTML du Code Débit
        /// </summary>
        public List<string> Generation(long CodeCaisse, bool EnAttente)
        {
            MiniHtmlWriter HTML = new MiniHtmlWriter();

            #region Table
            HTML.Table();

            HTML.Tr();
            HTML.Th("th_" + eCodeDebit.CodeDebit.ToString());
            // The cell id stays CodeDebit in both cases; only the label text changes when the
            // debit is waiting.
            if (EnAttente) HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCodeDebit.EnAttente));
            else HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCodeDebit.CodeDebit));
            HTML.ThFin();
            HTML.Td(eCodeDebit.CodeDebit.ToString());
            // The raw number is formatted with the user's parameters rather than printed directly.
            HTML.AddBody(DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, CodeCaisse));
            HTML.TdFin();
            HTML.TrFin();

            HTML.TableFin();
            #endregion

            return HTML.GenerationBody();
        }
    }
}
