/*
 * Describes a chart object: generating it, painting it into a rectangle of a Graphics with user
 * parameters, reporting its minimum size, assigning colours, exposing tooltip data, and saving or
 * reloading its settings as an XML string.
 */
using System.Collections.Generic;
using TemplateObjet.ParamsControl;
using System.Xml.Serialization;
using System.Drawing;
using VReport.Graphs.TypeDonnees;
using VReport.Utilitaires;

namespace VReport.Graphs.ObjectGraphique
{
    public interface IGraph
    {
        void OnPaint(IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics);
        void GenerationGraph();
        System.Drawing.Size MinRegion();
        void AffectColor(IParamsValues UserParams);

        string SaveXML();
        void LoadXML(string XML);

        List<InfoToolTip> ListInfoToolTips { get; }

        bool VisibleEchelle { get; set; }
        bool VisibleLegende { get; set; }
        bool Camembert { get; set; }
        int Degres { get; set; }
    }
}
