using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Parametre;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Empile verticalement des contrôles titrés que l'utilisateur réordonne avec les flèches de
    /// leur entête. Chaque élément est connu par son titre ; OrderChanged signale un nouvel ordre.
    /// </summary>
    public class VControlSorter : VUserControl
    {
        private const int HauteurEntete = 22;

        private class Element
        {
            public string Titre;
            public Control Controle;
            public VPanel Entete;
        }

        private readonly List<Element> _Elements = new List<Element>();

        [Browsable(true), Description("Se produit lorsque l'ordre des éléments change"), Category("Rensaren Event")]
        public event EventHandler OrderChanged;

        public VControlSorter()
        {
            AutoScroll = true;
        }

        #region Eléments
        /// <summary>
        /// Ajoute Controle en fin de liste sous le titre Titre ; un titre déjà présent n'est pas ajouté deux fois.
        /// </summary>
        public void AddItem(Control Controle, string Titre)
        {
            if (Cherche(Titre) != null) return;
            Element E = new Element();
            E.Titre = Titre;
            E.Controle = Controle;
            E.Entete = CreeEntete(E);
            _Elements.Add(E);
            Controls.Add(E.Entete);
            Controls.Add(Controle);
            PerformLayout();
        }

        public void RemoveItem(string Titre)
        {
            Element E = Cherche(Titre);
            if (E == null) return;
            _Elements.Remove(E);
            Controls.Remove(E.Entete);
            Controls.Remove(E.Controle);
            E.Entete.Dispose();
            PerformLayout();
        }

        public List<string> GetTitlesByOrder()
        {
            List<string> Titres = new List<string>();
            foreach (Element E in _Elements) Titres.Add(E.Titre);
            return Titres;
        }

        /// <summary>
        /// Range les éléments nommés dans Ordre selon cet ordre, dans les places qu'ils occupent ;
        /// les autres éléments gardent leur place.
        /// </summary>
        public void SetOrdre(List<string> Ordre)
        {
            List<int> Places = new List<int>();
            List<Element> Ranges = new List<Element>();
            for (int i = 0; i < _Elements.Count; i++)
                if (Ordre.Contains(_Elements[i].Titre)) Places.Add(i);
            foreach (string Titre in Ordre)
            {
                Element E = Cherche(Titre);
                if (E != null && !Ranges.Contains(E)) Ranges.Add(E);
            }
            bool Change = false;
            for (int i = 0; i < Places.Count && i < Ranges.Count; i++)
            {
                if (_Elements[Places[i]] != Ranges[i]) Change = true;
                _Elements[Places[i]] = Ranges[i];
            }
            PerformLayout();
            if (Change) OnOrderChanged();
        }

        private Element Cherche(string Titre)
        {
            foreach (Element E in _Elements)
                if (E.Titre == Titre) return E;
            return null;
        }

        private void Deplace(Element E, int Sens)
        {
            int Index = _Elements.IndexOf(E);
            int Nouveau = Index + Sens;
            if (Index < 0 || Nouveau < 0 || Nouveau >= _Elements.Count) return;
            _Elements.RemoveAt(Index);
            _Elements.Insert(Nouveau, E);
            PerformLayout();
            OnOrderChanged();
        }

        private void OnOrderChanged()
        {
            if (OrderChanged != null) OrderChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Présentation
        private VPanel CreeEntete(Element E)
        {
            VPanel Entete = new VPanel();
            Entete.Height = HauteurEntete;
            Entete.ExStyle = PanelExStyle.LightRaise;
            VLabel Titre = new VLabel();
            Titre.AutoSize = false;
            Titre.AutoEllipsis = true;
            Titre.Text = E.Titre;
            Titre.TextAlign = ContentAlignment.MiddleLeft;
            Titre.Font = new Font(Font, FontStyle.Bold);
            Titre.Dock = DockStyle.Fill;
            VButton Monte = new VButton();
            Monte.Text = "\u25B2";
            Monte.Width = HauteurEntete;
            Monte.Dock = DockStyle.Right;
            Monte.Click += delegate(object sender, EventArgs e) { Deplace(E, -1); };
            VButton Descend = new VButton();
            Descend.Text = "\u25BC";
            Descend.Width = HauteurEntete;
            Descend.Dock = DockStyle.Right;
            Descend.Click += delegate(object sender, EventArgs e) { Deplace(E, 1); };
            Entete.Controls.Add(Titre);
            Entete.Controls.Add(Monte);
            Entete.Controls.Add(Descend);
            return Entete;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int y = AutoScrollPosition.Y;
            int Largeur = ClientSize.Width;
            foreach (Element E in _Elements)
            {
                E.Entete.SetBounds(0, y, Largeur, HauteurEntete);
                y += HauteurEntete;
                E.Controle.SetBounds(0, y, Largeur, E.Controle.Height);
                y += E.Controle.Height + 2;
            }
            AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
        }
        #endregion
    }
}
