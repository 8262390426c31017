#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using SetupRensaren;

#endregion

namespace SetupRensaren.Utilitaire
{
	/// <summary>Classe de base de tous les composants</summary>
	public abstract class TComponent
	{
        #region Définition des membres

        /// <summary>Identifiant</summary>
        public readonly string Id;

        /// <summary>Nom affiché</summary>
        public readonly string Name;

        /// <summary>Description visible dans l'installateur</summary>
        public readonly string Description;

        /// <summary>Nom de fichier à télécharger</summary>
        public string FileName = null;

        /// <summary>Fichier contenant l'image de l'icône</summary>
        public readonly string IconeLnk;

        /// <summary>Installer ?</summary>
        public readonly bool DefaultInstall;

        /// <summary>Taille du fichier à télécharger</summary>
        public readonly decimal FileSize;

        /// <summary>Priorité d'exécution</summary>
        public readonly int Priority;

        #endregion

        /// <summary>Méthodes à récupérer pour le populate</summary>
        protected abstract string GetId();
        protected abstract string GetName();
        protected abstract string GetDescription();
        protected abstract string GetFileName();
        protected abstract string GetIconeLnk();
        protected abstract bool GetToInstall();
        protected abstract decimal GetFileSize();
        protected abstract int GetPriority();

        #region Installation des composants

        public SetupElement CurrentSetupElement
        {
            get
            {
                if (SetupElements == null)
                    return null;

                if (_currentSetupElement < 0)
                    return null;

                if (_currentSetupElement >= SetupElements.Length)
                    return null;

                else
                    return SetupElements[_currentSetupElement];
            }
        }

        private int _currentSetupElement = -1;
        public readonly SetupElement[] SetupElements = null;
		
        /// <summary>Installe l'instance du composant</summary>
		public abstract void Install(SetupRensaren.Progress SourceInstall);

        #endregion

        /// <summary>Icone du composant</summary>
        public Icon Icone
        {
            get
            {
                return Utils.GetIcon(IconeLnk);
            }
        }

        /// <summary>Constructeur de base</summary>
		public TComponent()
        {
            Id = this.GetId();
            DefaultInstall = this.GetToInstall();
            Name = this.GetName();
            Description = this.GetDescription();
            IconeLnk = "Elements." + GetIconeLnk() + ".ico";
            FileName = this.GetFileName();
            FileSize = this.GetFileSize();
            SetupElements = this.GetSetupElements();
            Priority = GetPriority();
        }

        public virtual Boolean Installable { get { return true; } }
        public virtual Boolean AvailableForThisSystem { get { return true; } }

        protected virtual SetupElement[] GetSetupElements()
        {
            return null;
        }

        public void RestartComponentSteps()
        {
            _currentSetupElement = -1;
        }

        public void NextStep() { _currentSetupElement++; }
        public void PreviousStep() { _currentSetupElement--; }
    }
}
