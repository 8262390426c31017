using System.ServiceProcess;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace SetupRensaren
{
    public partial class SetupElement : UserControl
    {
        /// <summary>
        /// True once SetParent has run and until ResetParent clears it, even when the parent passed
        /// in was null.
        /// </summary>
        public bool ParentSet
        {
            get
            {
                return _ParentSet;
            }
        }

        /// <summary>
        /// Obtient la SetupWindow à laquelle est attaché ce SetupElement
        /// </summary>
        public SetupWindow DockedWindow
        {
            get
            {
                // FindForm returns null while the element is not hosted on a form, so callers must
                // handle a null window.
                Form frm = FindForm();
                if (frm != null && frm is SetupWindow)
                    return (SetupWindow)frm;
                else
                    return null;
            }
        }
        /// <summary>
        /// Elément parent dans la cascade de validation des éléments
        /// </summary>
        protected SetupElement _ParentElement = null;
        protected bool _ParentSet = false;
        public SetupElement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null parent is accepted, and GetPrevious then returns null for this element.
        /// </summary>
        public void SetParent(SetupElement Parent)
        {
            _ParentElement = Parent;
            _ParentSet = true;
        }
        public void ResetParent()
        {
            _ParentElement = null;
            _ParentSet = false;
        }
        public virtual void Launch()
        {
        }

        /// <summary>
        /// Met à jour l'information de validation générale qui permet de savoir si l'installation
        /// est déjà possible dès ce stade.
        /// </summary>
        protected void InformUI()
        {
            ((SetupWindow)FindForm()).ValidationGenerale();
        }

        /// <summary>
        /// Cette fonction remonte à l'élément qui doit être affiché précédemment.
        /// </summary>
        /// <returns>SetupElement à afficher ou null s'il n'y en a pas.</returns>
        public virtual SetupElement GetPrevious(bool Lookup)
        {
            // When Lookup is true the component walk is skipped and only the parent link is
            // followed, so the shared component state is never moved.
            if (!Lookup)
            {
                if (SetupWindow.Parametres.CurrentSetupComponent != null) // Si nous sommes dans une composante...
                {
                    SetupElement Retour = null;
                    while (Retour == null)
                    {
                        // PreviousComponent can leave no current component once it steps past the
                        // first one. NextComponent is then called before falling back to the
                        // parent element.
                        if (SetupWindow.Parametres.CurrentSetupComponent == null)
                        {
                            SetupWindow.Parametres.NextComponent();
                            return _ParentElement;
                        }
                        // Each pass moves the current component back one step, so this loop
                        // changes shared navigation state even when it returns the first element
                        // it finds.
                        SetupWindow.Parametres.CurrentSetupComponent.PreviousStep();
                        Retour = SetupWindow.Parametres.CurrentSetupComponent.CurrentSetupElement;
                        if (Retour == null)// La composante est à l'étape 0 : Passer à la composante précédente
                        {
                            SetupWindow.Parametres.PreviousComponent();
                        }
                    }
                    return Retour;
                }
            }
            return _ParentElement;
        }
        /// <summary>
        /// Walks forward through the components until one yields an element. When the components
        /// run out, the final install step is built.
        /// </summary>
        public virtual SetupElement GetNext()
        {
            SetupElement Retour = null;
            while (Retour == null)
            {
                // A null current component means every component is finished, so the wizard ends
                // on a new InstallFinal.
                if (SetupWindow.Parametres.CurrentSetupComponent == null) return new InstallFinal();
                SetupWindow.Parametres.CurrentSetupComponent.NextStep();
                Retour = SetupWindow.Parametres.CurrentSetupComponent.CurrentSetupElement;
                if (Retour == null) // La composante est terminée : Passer à la composante suivante
                {
                    SetupWindow.Parametres.NextComponent();
                }
            }
            return Retour;
        }

        public virtual bool Validation()
        {
            return true;
        }
    }
}
