/*
 * Photo tab that keeps its ListePhoto in step with the model being edited. ReturnControl receives
 * the context control. The first time that control is a ParamModeleModif, the tab stores it and
 * subscribes to its criteria-change event. Every such call then recomputes the photo list from
 * that editor's model. ContextControlChanged recomputes the list again on later sheet changes, but
 * only once an editor has been captured.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FicheStock.Modele
{
    public class TabFormPhoto : ObnoTor.FormFlottante.TabForm
    {
        /// <summary>
        /// Created in InitializeComponent, so it exists before ReturnControl or
        /// ContextControlChanged use it.
        /// </summary>
        ListePhoto listePhoto1;
        ParamModeleModif _ParamModeleModif = null;
        private System.ComponentModel.IContainer components = null;
        public TabFormPhoto()
        {
            InitializeComponent();
        }
        #region Valeurs des Composants
        public override void ReturnControl(Control ContextControl)
        {
            // avant la visibilité : A l'ouverture du tabForm on récupère a minima le ParamModeleModif
            // puis tous les composant lous en même temps que le viewContainer
            if (ContextControl is ParamModeleModif)
            {
                // The event is hooked only on the first capture, so repeated calls do not stack
                // handlers, and a later ParamModeleModif never replaces the stored one.
                if (_ParamModeleModif == null)
                {
                    _ParamModeleModif = (ParamModeleModif)ContextControl;
                    _ParamModeleModif.EvCritModModification += new EventHandler<ParamModeleModif.EventArgsCritModModification>((sender, e) =>
                    {
                        // A null MagicCritMod means no criteria override, so the list falls back
                        // to the stored editor's model.
                        if (e.MagicCritMod != null)
                            listePhoto1.CalculListePhoto(e.MagicCritMod);
                        else
                            listePhoto1.CalculListePhoto(_ParamModeleModif._MetierModele);
                    });
                }
                listePhoto1.CalculListePhoto(_ParamModeleModif._MetierModele);
            }
            // Calls the base version directly, skipping this class's override, so the photo list
            // is not recomputed a second time here.
            base.ContextControlChanged(ContextControl, this.IsVisible);
        }
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            // après la visibilité lors d'un changement de fiche
            if (_ParamModeleModif != null)
            {
                // Before ReturnControl has captured an editor there is no model to show, so
                // nothing is recomputed.
                listePhoto1.CalculListePhoto(_ParamModeleModif._MetierModele);
            }
            base.ContextControlChanged(ContextControl, IsVisible);
        }
        #endregion

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            listePhoto1 = new ListePhoto();
            SuspendLayout();
            // 
            // listePhoto1
            // 
            listePhoto1.Dock = DockStyle.Fill;
            listePhoto1.Location = new System.Drawing.Point(0, 0);
            listePhoto1.Name = "listePhoto1";
            listePhoto1.Size = new System.Drawing.Size(573, 345);
            listePhoto1.TabIndex = 0;
            vToolTip.SetToolTip(listePhoto1, "");
            // 
            // TabFormPhoto
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(listePhoto1);
            Name = "TabFormPhoto";
            NomDeSauveGarde = "tabPhoto";
            Size = new System.Drawing.Size(573, 345);
            Titre = "Photos";
            vToolTip.SetToolTip(this, "");
            ResumeLayout(false);
        }



        #endregion
        #endregion

    }
}
