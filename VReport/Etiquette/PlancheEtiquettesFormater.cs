using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using PdfSharp.Drawing;

using VReport.Formaters;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Etiquette
{
    /// <summary>
    /// Formater d'une planche d'étiquettes : pose les étiquettes du <see cref="PlancheEtiquettesDataSet"/>
    /// en grille sur chaque page (marges de la planche, puis taille et marges de l'étiquette, en mm).
    /// </summary>
    public class PlancheEtiquettesFormater : PrintableFormater
    {
        /// <summary>
        /// Nombre de colonnes déjà utilisées sur la première ligne de la première planche
        /// </summary>
        public int DecalageColumn = 0;
        /// <summary>
        /// Nombre de lignes déjà utilisées en haut de la première planche
        /// </summary>
        public int DecalageLine = 0;

        private Dictionary<string, Image> _ImageBuffer = new Dictionary<string, Image>();
        private PlancheEtiquettesDataSet.CoupleEtiquetteData _IntercalaireEnAttente = null;
        private int _PageBreakColumn = -1;
        private string _LastPageBreakValue = null;

        /// <summary>
        /// Données des étiquettes construites par la planche
        /// </summary>
        public PlancheEtiquettesDataSet ResultDataSet
        {
            get { return (PlancheEtiquettesDataSet)this.ReportDataSet; }
        }

        public override void Render(DataSet DataSet)
        {
            base.Render(DataSet);
            // Les marges de la planche deviennent les marges de page (remises à zéro par l'appelant pour les rouleaux)
            this.PageMargins = XMargins.CreateFromMMMargin(ResultDataSet.Etiquette.PlancheMargins);
        }

        public override void BeginRender()
        {
            base.BeginRender();
            ResultDataSet.BeginRender();
            ResultDataSet.Rewind();
            _IntercalaireEnAttente = null;
            _LastPageBreakValue = null;
            // Colonne dont le changement de valeur force une nouvelle page
            _PageBreakColumn = -1;
            if (ResultDataSet.PageBreakOn != "")
                for (int i = 0; i < Report.ColumnsDesc.Count; i++)
                    if (Report.ColumnsDesc[i].UID == ResultDataSet.PageBreakOn)
                    {
                        _PageBreakColumn = i;
                        break;
                    }
        }

        public override void EndRender()
        {
            ResultDataSet.EndRender();
            // Les images des champs sont passées par des fichiers temporaires
            foreach (string TmpFile in _ImageBuffer.Keys)
            {
                try { File.Delete(TmpFile); }
                catch { }
            }
            _ImageBuffer.Clear();
            base.EndRender();
        }

        /// <summary>
        /// Pose les étiquettes de la page en cours
        /// </summary>
        /// <returns>Vrai s'il ne reste plus d'étiquette à imprimer</returns>
        public override bool RenderPage(bool Simulate)
        {
            this._NbPages++;
            this._NoPage++;

            PlancheEtiquettesDataSet Datas = ResultDataSet;
            Etiquette Etiq = Datas.Etiquette;
            XRect Bounds = new XRect(Renderer.PageOrigin.X + _RealPageMargins.Left, Renderer.PageOrigin.Y + _RealPageMargins.Top
                , Renderer.PageSize.Width - _RealPageMargins.Width, Renderer.PageSize.Height - _RealPageMargins.Height);

            // Emplacement d'une étiquette, marges comprises
            double Largeur = XUnit.FromMillimeter(Etiq.EtiquetteMargins.Left + Etiq.EtiquetteSize.Width + Etiq.EtiquetteMargins.Right).Point;
            double Hauteur = XUnit.FromMillimeter(Etiq.EtiquetteMargins.Top + Etiq.EtiquetteSize.Height + Etiq.EtiquetteMargins.Bottom).Point;
            int NbColumns = (int)Math.Floor((Bounds.Width + Etiquette.MargeErreurInPoint) / Largeur);
            int NbLines = (int)Math.Floor((Bounds.Height + Etiquette.MargeErreurInPoint) / Hauteur);
            if (NbColumns < 1 || NbLines < 1)
                throw new Exception(LoadResources.LoadPack.Translate("L'étiquette ne tient pas dans le format de papier sélectionné. Merci de sélectionner un autre format."));

            // Sur la première planche, les emplacements déjà utilisés sont sautés
            int Position = 0;
            if (_NoPage == 1)
                Position = Math.Max(0, Math.Min(DecalageLine * NbColumns + DecalageColumn, NbColumns * NbLines - 1));
            bool PageVide = true;

            while (Position < NbColumns * NbLines)
            {
                PlancheEtiquettesDataSet.CoupleEtiquetteData Couple = Datas.Read();
                if (Couple == null) return true;

                if (Couple.Etiquette != Datas.Etiquette)
                {
                    // Un intercalaire n'est posé que devant une étiquette à sortir
                    _IntercalaireEnAttente = Couple;
                    if (!Datas.Next()) return true;
                    continue;
                }
                if (Couple.Data.Qty <= 0)
                {
                    if (!Datas.Next()) return true;
                    continue;
                }

                if (_PageBreakColumn >= 0)
                {
                    string Value = Convert.ToString(Couple.Data.GetResultData(_PageBreakColumn));
                    if (_LastPageBreakValue != null && Value != _LastPageBreakValue && !PageVide)
                    {
                        _LastPageBreakValue = Value;
                        return false;
                    }
                    _LastPageBreakValue = Value;
                }

                if (_IntercalaireEnAttente != null)
                {
                    RenderEtiquette(_IntercalaireEnAttente, Position++, NbColumns, Bounds, Largeur, Hauteur, Simulate);
                    _IntercalaireEnAttente = null;
                    PageVide = false;
                    if (Position >= NbColumns * NbLines) return false;
                }

                RenderEtiquette(Couple, Position++, NbColumns, Bounds, Largeur, Hauteur, Simulate);
                PageVide = false;
                if (!Datas.Next()) return true;
            }
            return false;
        }

        private void RenderEtiquette(PlancheEtiquettesDataSet.CoupleEtiquetteData Couple, int Position, int NbColumns, XRect Bounds, double Largeur, double Hauteur, bool Simulate)
        {
            if (Simulate) return;

            double X = Bounds.X + (Position % NbColumns) * Largeur;
            double Y = Bounds.Y + (Position / NbColumns) * Hauteur;
            Etiquette Etiq = Couple.Etiquette;

            Etiq.Render(Renderer, X + XUnit.FromMillimeter(Etiq.EtiquetteMargins.Left).Point, Y + XUnit.FromMillimeter(Etiq.EtiquetteMargins.Top).Point,
                Couple.Data, false, ref _ImageBuffer);

            // Repère de découpe autour de l'étiquette
            if (ResultDataSet.ShowMarquee)
            {
                XPen Pen = new XPen(XColors.Gray, 0.2);
                Pen.DashStyle = XDashStyle.Dot;
                Renderer.DrawRectangle(Pen, X + XUnit.FromMillimeter(Etiq.EtiquetteMargins.Left).Point, Y + XUnit.FromMillimeter(Etiq.EtiquetteMargins.Top).Point,
                    XUnit.FromMillimeter(Etiq.EtiquetteSize.Width).Point, XUnit.FromMillimeter(Etiq.EtiquetteSize.Height).Point);
            }
        }
    }
}
