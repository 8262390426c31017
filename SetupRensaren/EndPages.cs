using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Opération menée par l'assistant
    /// </summary>
    public enum ModeInstall
    {
        Install,
        Update
    }

    /// <summary>
    /// Page de texte de l'assistant : un titre et un texte à gauche, une image à droite
    /// </summary>
    public class SetupTextElement : SetupElement
    {
        protected Label labelTitle;
        protected Label labelText;
        protected PictureBox pictureBox;

        public SetupTextElement(string Title, string Text, string Image)
        {
            labelTitle = new Label();
            labelTitle.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            labelTitle.SetBounds(12, 6, 325, 38);
            labelTitle.Text = Title;
            labelText = new Label();
            labelText.SetBounds(20, 49, 317, 245);
            labelText.Text = Text;
            panelLeft.Controls.Add(labelTitle);
            panelLeft.Controls.Add(labelText);
            pictureBox = new PictureBox();
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox.Image = Utils.GetImage(Image);
            panelRight.Controls.Add(pictureBox);
            Utils.ReplaceTags(labelTitle);
            Utils.ReplaceTags(labelText);
        }
    }

    /// <summary>
    /// Récapitulatif des composants avant l'installation
    /// </summary>
    public class InstallFinal : SetupTextElement
    {
        public InstallFinal()
            : base(Utils.Translate("Prêt à installer [ProductName]"), "", "ImageInstall.jpg")
        {
            StringBuilder Text = new StringBuilder(Utils.Translate("Les composants suivants vont être installés :"));
            Text.AppendLine();
            foreach (TComponent Component in SetupWindow.Parametres.ComponentsToInstall)
                if (Component.Installable && Component.AvailableForThisSystem)
                    Text.AppendLine(" - " + Component.Name);
            Text.AppendLine();
            Text.Append(Utils.StringFormat("Répertoire d'installation : {0}", SetupWindow.Parametres.InstallPath));
            labelText.Text = Text.ToString();
        }

        public override SetupElement GetNext()
        {
            return new Progress();
        }
    }

    /// <summary>
    /// Fin de l'assistant sans erreur
    /// </summary>
    public class EndInstall : SetupTextElement
    {
        public EndInstall(ModeInstall Mode)
            : base(Mode == ModeInstall.Update ? Utils.Translate("Mise à jour de [ProductName] terminée") : Utils.Translate("Installation de [ProductName] terminée"),
                   Mode == ModeInstall.Update ? Utils.Translate("La mise à jour s'est terminée avec succès.") : Utils.Translate("L'installation s'est terminée avec succès."),
                   "ImageEnd.jpg")
        {
        }

        public override SetupElement GetPrevious(bool Lookup)
        {
            return null;
        }

        public override SetupElement GetNext()
        {
            return null;
        }
    }

    /// <summary>
    /// Fin de l'assistant avec la liste des erreurs et des avertissements
    /// </summary>
    public class EndInstallWithError : SetupTextElement
    {
        public EndInstallWithError(List<string> Errors, List<string> Warnings)
            : base(Utils.Translate("L'installation de [ProductName] a rencontré des erreurs"), "", "ImageEnd.jpg")
        {
            StringBuilder Text = new StringBuilder();
            foreach (string Error in Errors)
                Text.AppendLine(Error);
            foreach (string Warning in Warnings)
                Text.AppendLine(Warning);
            labelText.Text = Text.ToString();
        }

        /// <summary>
        /// Page de fin pour une erreur : le message de l'exception et ceux de ses causes
        /// </summary>
        public static EndInstallWithError OneError(Exception Error)
        {
            StringBuilder Text = new StringBuilder();
            for (Exception scan = Error; scan != null; scan = scan.InnerException)
                Text.AppendLine("-> " + scan.Message);
            return new EndInstallWithError(new List<string>(new string[] { Text.ToString() }), new List<string>());
        }

        public override SetupElement GetPrevious(bool Lookup)
        {
            return null;
        }

        public override SetupElement GetNext()
        {
            return null;
        }
    }
}
