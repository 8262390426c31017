/*
 * Coordinates a group of BrowseRetract lists that share one vertical space. Add registers each
 * browse and subscribes to its events, so selection, "before selection", focus and expand/collapse
 * events from any list reach this object. Selection events are re-raised with the manager as
 * sender. Visible shows only the lists whose element type is contained in NiveauDetail, and
 * DefTaille shares a total height among them. Call Visible before DefTaille, GeneListe and
 * ApplicationFiltre, because those act only on visible lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PlanAchat;
using DalvaFen;
using Listes;
using utilitaires;
using MelnoBex;

namespace PlanAchat
{
    internal class GestionDesListe
    {
        /// <summary>
        /// Height last passed to DefTaille, reused when a list is expanded or collapsed.
        /// </summary>
        private int _SavTaille = 0;
        public List<BrowseRetract> Liste = new List<BrowseRetract>();
        public ElementDeSaisie NiveauDetail = ElementDeSaisie.Aucun;
        public ElementDeSaisie NiveauSaisie = ElementDeSaisie.Aucun;
        public string FiltreXml = "";
        /// <summary>
        /// When false, change-of-selection events from the lists are not passed on.
        /// </summary>
        public bool ActiveMove = true;

        #region Events
        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Changement de sélection")]
        public event EventHandler EvChangeSelection;

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Avant le changement de sélection")]
        public event EventHandler EvAvantChangeSelection;

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Prise du focus")]
        public event EventHandler Enter;

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Perte du focus")]
        public event EventHandler Leave;
        #endregion

        #region Ajout
        /// <summary>
        /// Adding the same browse twice stores it twice and subscribes its handlers twice, so each
        /// of its events is forwarded twice.
        /// </summary>
        public void Add(BrowseRetract BrowseRetract)
        {
            Liste.Add(BrowseRetract);
            BrowseRetract.EvChangeDeveloppement += new EventHandler(BrowseRetract_EvChangeDeveloppement);
            BrowseRetract.EvChangeSelection += new EventHandler(BrowseRetract_EvChangeSelection);
            BrowseRetract.EvAvantChangeSelection += new EventHandler(BrowseRetract_EvAvantChangeSelection);
            BrowseRetract.Enter += new EventHandler(BrowseRetract_Enter);
            BrowseRetract.Leave += new EventHandler(BrowseRetract_Leave);
        }
        #endregion

        #region Traitement des evenements
        private void BrowseRetract_Leave(object sender, EventArgs e)
        {
            if (Leave != null) Leave(sender, e);
        }

        private void BrowseRetract_Enter(object sender, EventArgs e)
        {
            if (Enter != null) Enter(sender, e);
        }

        /// <summary>
        /// The original sender and arguments are replaced by this manager and empty arguments.
        /// </summary>
        private void BrowseRetract_EvAvantChangeSelection(object sender, EventArgs e)
        {
            if (EvAvantChangeSelection != null) EvAvantChangeSelection(this, EventArgs.Empty);
        }

        public void OnEvChangeSelection()
        {
            if (ActiveMove) if (EvChangeSelection != null) EvChangeSelection(this, EventArgs.Empty);
        }

        public void OnEvAvantChangeSelection()
        {
            if (EvAvantChangeSelection != null) EvAvantChangeSelection(this, EventArgs.Empty);
        }

        private void BrowseRetract_EvChangeSelection(object sender, EventArgs e)
        {
            OnEvChangeSelection();
        }
        /// <summary>
        /// Re-runs the layout with the saved height, because one list's Minus/Plus state changed.
        /// </summary>
        private void BrowseRetract_EvChangeDeveloppement(object sender, EventArgs e)
        {
            DefTaille(_SavTaille);
        }


        #endregion

        #region Methodes
        /// <summary>
        /// A browse shows when every bit of its ElementDeSaisie is set in NiveauDetail, that is
        /// when NiveauDetail &amp; element equals the element.
        /// </summary>
        public void Visible()
        {
            foreach (BrowseRetract Browse in Liste)
            {
                if (Browse.ElementDeSaisie == (NiveauDetail & Browse.ElementDeSaisie))
                {
                    Browse.Visible = true;
                }
                else
                {
                    Browse.Visible = false;
                }
            }
        }
        #endregion


        /// <summary>
        /// Each visible list gets its header height plus 4, and lists in Minus mode split what is
        /// left. Example: Taille 300, three visible lists with TailleHeader 20 and two in Minus
        /// gives intPos 72, leaving 228, so each open list gets 114 more. Hidden lists also get the
        /// header height.
        /// </summary>
        public void DefTaille(int Taille)
        {
            _SavTaille = Taille;
            int intPos = 0;
            int intNbListesAOuvrir = 0;
            foreach (BrowseRetract Browse in Liste)
            {
                if (Browse.Visible)
                {
                    intPos += Browse.TailleHeader + 4;
                    if (Browse.ModeOuverture == ThemeRoutines.SPNP.Minus)
                    {
                        intNbListesAOuvrir++;
                    }
                }
            }

            // Can go negative when the space is smaller than the headers; the open lists then get
            // negative extra height.
            Taille = Taille - intPos;

            int intReste = Taille;
            int intI = 0;
            foreach (BrowseRetract Browse in Liste)
            {
                if (Browse.Visible && Browse.ModeOuverture == ThemeRoutines.SPNP.Minus)
                {
                    intI += 1;
                    // The share is rounded. The division runs only inside this branch, so it never
                    // divides by zero.
                    int intDécalage = Convert.ToInt32(Math.Round(Taille / (double)intNbListesAOuvrir));
                    // The last open list takes the remainder, so the shares add up exactly; for
                    // example 229 shared by two gives 114 and then 115.
                    if (intI == intNbListesAOuvrir) intDécalage = intReste;
                    Browse.Height = Browse.TailleHeader + 4 + intDécalage;
                    intReste = intReste - intDécalage;
                }
                else
                {
                    Browse.Height = Browse.TailleHeader + 4;
                }
            }
        }

        public void GeneListe()
        {
            // Each stored browse is used as a Listes.ListeAvecBouton to regenerate its content.
            foreach (Listes.ListeAvecBouton Browse in Liste)
            {
                if (Browse.Visible) Browse.GeneListe();
            }
        }


        #region Lecture
        /// <summary>
        /// Nom is not used; every visible list is set to Minus mode, which DefTaille treats as
        /// open.
        /// </summary>
        public void Lecture(string Nom)
        {
            foreach (BrowseRetract Browse in Liste)
            {
                if (Browse.Visible)
                {
                    Browse.ModeOuverture = ThemeRoutines.SPNP.Minus;
                }
            }
        }
        #endregion

        #region Sauvegarde
        public void Sauvegarde(string Nom)
        {
        }
        #endregion

        public void ApplicationFiltre()
        {
            foreach (BrowseRetract Browse in Liste)
            {
                // The same FiltreXml goes to every visible list; hidden lists keep their previous
                // filters.
                if (Browse.Visible) Browse.SetFilters(FiltreXml);
            }
        }

    }
}
