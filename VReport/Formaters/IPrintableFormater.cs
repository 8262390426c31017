using System.Globalization;
using TemplateObjet.ParamsControl;
using PdfSharp.Drawing;
using VReport.Utilitaires;

namespace VReport.Formaters
{
	/// <summary>
	/// Format d'une classe imprimable
	/// </summary>
    public interface IPrintableFormater
    {
        // Nom de l'imprimable
        //
        string GetName(CultureInfo Culture = null);
        /// <summary>
        /// Culture defaults to null, so callers may leave it out. What a null culture resolves to
        /// is up to each implementation.
        /// </summary>
        string GetSubName(CultureInfo Culture = null);
        CultureInfo GetRenderCulture();
        
        // Paramètres utilisateurs, s'il y en a
        //
        void SetUserParams(IParamsValues userParams);

        // Est-ce un formatage pour un descriptif vide ?
        //
        bool IsEmpty { get; }

        // Constantes de page utilisés pour le rendu
        //
        XMargins PageMargins { get; set; }
        /// <summary>
        /// HardMargins sits alongside PageMargins as a second set of margins used for rendering.
        /// </summary>
        XMargins HardMargins { get; set; }

        // Indique si l'imprimable supporte l'option
        //
        bool SupportReportOption(string optionName);

        /// <summary>
        /// Option values travel as int, so flag-style options can be read and written as a combined
        /// bit value.
        /// </summary>
        int GetReportOption(string optionName);
        void SetReportOption(string optionName, int value);

        // Indique le nombre de pages de l'objet imprimable
        //
        int NbPages { get; }

        // Méthodes pour imprimer chacune des pages en renvoyant vrai si une page a bien été imprimée.
        //
        void BeginRender();
        void EndRender();
        /// <summary>
        /// Simulate lets a page go through the rendering pass without being drawn, and the return
        /// value says whether a page was produced.
        /// </summary>
        bool RenderPage(bool Simulate);

        // Rendu de l'impression
        //
        void RenderOn(XGraphics gfx);
    }
}
