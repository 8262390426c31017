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

        /// <summary>
        /// Le BlockSaisies qui a placé ou initialisé le bloc
        /// </summary>
        private BlockSaisies _BlockSaisies = null;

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
            _BlockSaisies = Parent;
            Control.Controls.Add(this);
            // Le panneau de saisie (le second de la séparation) garde la largeur dessinée du bloc, la liste le reste
            SplitContainer Separation = Control.Parent as SplitContainer;
            if (Separation != null && Control == Separation.Panel2)
            {
                int Largeur = Width;
                EventHandler Ajuste = delegate
                {
                    int Distance = Math.Max(Separation.Panel1MinSize, Separation.Width - Separation.SplitterWidth - Largeur);
                    if (Separation.Panel2.Width < Largeur && Distance < Separation.SplitterDistance) Separation.SplitterDistance = Distance;
                };
                Separation.SizeChanged += Ajuste;
                VisibleChanged += Ajuste;
                Ajuste(this, EventArgs.Empty);
            }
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
            _BlockSaisies = Parent;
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
        /// Paramètres de confort de la fenêtre du bloc (rien n'est lu ni gardé hors d'une fenêtre)
        /// </summary>
        protected UserConfort UserConfort
        {
            get
            {
                IUserConfort Fenetre = FindForm() as IUserConfort;
                return Fenetre != null ? Fenetre.UserConfort : new UserConfort(null, "");
            }
        }

        /// <summary>
        /// Affiche l'étape ParametreIBlock[0] de la fiche, puis ouvre son option ParametreIBlock[1]
        /// </summary>
        protected void ForcePanneaux(params BlockParametre.ParametreIBlock[] ParametreIBlock)
        {
            if (_BlockSaisies != null)
                _BlockSaisies.ForcePanneaux(ParametreIBlock);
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
    /// Bloc liste d'un BlockSaisies : la liste browseListe, que le bloc dérivé paramètre et lit
    /// lui-même (elle ne se lit pas à son chargement), sous le titre de son bouton. Sans
    /// paramètre, le bloc par défaut la garde vide.
    /// </summary>
    public class BlockListe : VBlockSaisie, IBlockListe
    {
        private string _Nom = "";

        public Browse.Browse browseListe;

        public BlockListe()
        {
            browseListe = new Browse.Browse();
            browseListe.ActiveLecture = false;
            browseListe.Name = "browseListe";
            Controls.Add(browseListe);
        }

        public string Nom
        {
            get { return _Nom; }
            set { _Nom = value; }
        }
    }
}
