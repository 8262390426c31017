using System;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet;

namespace TemplateRecord.Block
{
    /// <summary>
    /// Base des blocs de saisie d'un BlockSaisies : le bloc se place dans le panneau que lui donne
    /// BlockSaisies (AddBlockControl) et lit l'objet métier par le fournisseur de la fiche
    /// (_GetMetier). Les étapes d'enregistrement acceptent tout par défaut.
    /// </summary>
    public class VBlockSaisie : VUserControl, IBlockSaisie
    {
        /// <summary>
        /// Fournisseur de l'objet métier (la fiche), connu dès que le bloc est placé ou initialisé
        /// </summary>
        protected IGetMetier _GetMetier = null;

        public event EventHandler EvReAffectarion = null;
        public event EventHandler<EventArgData> EvMetierInit = null;
        public event EventHandler<EventArgBoutonAction> EvBoutonAction = null;

        public RepMetier.CMetier Metier
        {
            get { return _GetMetier == null ? null : _GetMetier.Metier; }
        }

        public virtual Control ControlBlock
        {
            get { return this; }
        }

        public virtual void AddBlockControl(BlockSaisies Parent, Control Control)
        {
            _GetMetier = Parent.GetMetier();
            Control.Controls.Add(this);
        }

        public virtual void RemoveBlockControl(BlockSaisies Parent, Control Control)
        {
            Control.Controls.Remove(this);
        }

        public virtual void OnEvReAffectarion()
        {
            if (EvReAffectarion != null) EvReAffectarion(this, EventArgs.Empty);
        }

        public virtual void OnEvMetierInit(BlockSaisies Parent)
        {
            _GetMetier = Parent.GetMetier();
            if (EvMetierInit != null) EvMetierInit(this, new EventArgData(Metier));
        }

        public virtual void OnEvBoutonAction(EventArgBoutonAction EventArgBoutonAction)
        {
            if (EvBoutonAction != null) EvBoutonAction(this, EventArgBoutonAction);
        }

        public virtual bool CheckData()
        {
            return true;
        }

        public virtual bool AvantEnregistrement(out object[] Options)
        {
            Options = null;
            return true;
        }

        public virtual bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
        {
            return true;
        }

        public virtual bool ApresEnregistrement(object[] Options)
        {
            return true;
        }

        /// <summary>
        /// Met le contrôle à la largeur du bloc, moins Correction.
        /// </summary>
        public virtual void SetTaille(Control Control, Int32 Correction)
        {
            Control.Width = ControlBlock.ClientSize.Width - Correction;
        }
    }

    /// <summary>
    /// Bloc liste par défaut d'un BlockSaisies (quand le paramètre n'en donne pas) : un bloc vide
    /// qui porte le titre de son bouton.
    /// </summary>
    public class BlockListe : VBlockSaisie, IBlockListe
    {
        private string _Nom = "";

        public string Nom
        {
            get { return _Nom; }
            set { _Nom = value; }
        }
    }
}
