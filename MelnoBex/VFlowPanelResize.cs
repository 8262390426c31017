using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Conteneur qui range ses VPanelFlow par ListPos, autant par ligne que leur MinWidth le permet, en
    /// partageant la largeur de la ligne entre eux ; sa hauteur suit le nombre de lignes.
    /// </summary>
    public class VFlowPanelResize : VFlowLayoutPanel
    {
        protected override void OnLayout(LayoutEventArgs levent)
        {
            List<Control> Panneaux = new List<Control>();
            foreach (Control C in Controls)
                if (C.Visible) Panneaux.Add(C);
            Panneaux.Sort(delegate(Control a, Control b) { return Rang(a).CompareTo(Rang(b)); });
            for (int i = 0; i < Panneaux.Count; i++)
                Controls.SetChildIndex(Panneaux[i], i);

            int Largeur = ClientSize.Width - Padding.Horizontal;
            int Debut = 0;
            int Haut = Padding.Top;
            while (Debut < Panneaux.Count)
            {
                // Autant de panneaux sur la ligne que la somme de leurs largeurs minimales (marges comprises) le permet.
                int Fin = Debut, Somme = 0;
                while (Fin < Panneaux.Count)
                {
                    int Min = LargeurMin(Panneaux[Fin]) + Panneaux[Fin].Margin.Horizontal;
                    if (Fin > Debut && Somme + Min > Largeur) break;
                    Somme += Min;
                    Fin++;
                }
                int Reste = Math.Max(0, Largeur - Somme);
                int Gauche = Padding.Left, HauteurLigne = 0;
                for (int i = Debut; i < Fin; i++)
                {
                    Control C = Panneaux[i];
                    int Part = Reste / (Fin - Debut) + (i == Fin - 1 ? Reste % (Fin - Debut) : 0);
                    int W = LargeurMin(C) + Part;
                    C.SetBounds(Gauche + C.Margin.Left, Haut + C.Margin.Top, W, C.Height);
                    Gauche += W + C.Margin.Horizontal;
                    HauteurLigne = Math.Max(HauteurLigne, C.Height + C.Margin.Vertical);
                }
                Haut += HauteurLigne;
                Debut = Fin;
            }
            int Hauteur = Haut + Padding.Bottom;
            if (Panneaux.Count > 0 && Height != Hauteur && Dock != DockStyle.Fill) Height = Hauteur;
        }

        private static int Rang(Control C)
        {
            VPanelFlow P = C as VPanelFlow;
            return P == null ? int.MaxValue : P.ListPos;
        }

        private static int LargeurMin(Control C)
        {
            VPanelFlow P = C as VPanelFlow;
            return P == null ? C.Width : P.MinWidth;
        }
    }
}
