/*
 * Combines a code reader and a model search box. A code that resolves to an article writes its
 * model into the search box, so Choix, read from the search box, reflects either way of choosing.
 * Both events are passed on to the parent with this control as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LectureCodeBarres;
using MelnoBex;

namespace SelectionUniversel
{
    /// <summary>
    /// Choix d'un modèle (coloris) : par son code barres ou code modèle lu dans la zone de gauche, ou
    /// par la recherche de modèles de droite. Choix donne le no_critmod retenu.
    /// </summary>
    public class AvSelectCritere : VUserControl
    {
        private ControlCode controlCode;
        private AvTextBox.AvCritmod avCritmod;

        /// <summary>Le code lu a trouvé un article (RetourArticle).</summary>
        public event EventHandler<EventArgsSelect> EvRechercheTerminee = null;
        /// <summary>Un modèle est choisi dans la recherche.</summary>
        public event Templates.ManagingParent.SelectEventHandler ApresSelectionParBouton = null;

        public AvSelectCritere()
        {
            controlCode = new ControlCode();
            controlCode.Champs = "code";
            controlCode.KeepDisplay = false;
            controlCode.TypeRecherche = TypeRecherche.Article;
            controlCode.TextInterieur = "Rechercher par codes...";
            controlCode.Location = new System.Drawing.Point(0, 6);
            controlCode.Size = new System.Drawing.Size(150, 20);
            controlCode.TabIndex = 0;
            controlCode.EvRechercheTerminee += new EventHandler<EventArgsSelect>(controlCode_EvRechercheTerminee);

            avCritmod = new AvTextBox.AvCritmod();
            avCritmod.Location = new System.Drawing.Point(156, 6);
            avCritmod.Size = new System.Drawing.Size(300, 21);
            avCritmod.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            avCritmod.TabIndex = 1;
            avCritmod.ApresSelectionParBouton += new Templates.ManagingParent.SelectEventHandler(avCritmod_ApresSelectionParBouton);

            Controls.Add(controlCode);
            Controls.Add(avCritmod);
            Size = new System.Drawing.Size(460, 33);
        }

        /// <summary>no_critmod du modèle choisi, "" sans choix.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Choix
        {
            // The choice lives in the search box only; the code field holds no value of its own
            // here.
            get { return avCritmod.Choix; }
        }

        public void SetFilterComponent(Filters.FilterComponent FilterComponent)
        {
            // The filter limits the search box's models; a null filter is passed on as is.
            avCritmod.FilterComponent = FilterComponent;
        }

        public void ResetObject()
        {
            controlCode.Text = "";
            // Clears the code field and resets the search box.
            avCritmod.ResetObject();
        }

        private void controlCode_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            QueVeuxTu.RetourArticle Article = e.Parametre as QueVeuxTu.RetourArticle;
            // Only an article result fixes the model, with its no_critmod and label; any other
            // result is passed on without changing Choix.
            if (Article != null)
                avCritmod.FixeValeur(Article.No_CritMod, Article.LibelleModele);
            // Raised after the model is fixed, so handlers can already read the new Choix.
            if (EvRechercheTerminee != null)
                EvRechercheTerminee(this, e);
        }

        private void avCritmod_ApresSelectionParBouton(object source, Listes.BrowseEventDataArgs e)
        {
            // Re-raised with this control as source, keeping the search's event data.
            if (ApresSelectionParBouton != null)
                ApresSelectionParBouton(this, e);
        }
    }
}
