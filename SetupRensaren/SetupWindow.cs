using System;
using System.Drawing;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Fenêtre de l'assistant d'installation : affiche un SetupElement à la fois et enchaîne les
    /// étapes avec les boutons Précédent / Suivant.
    /// </summary>
    public class SetupWindow : Form
    {
        /// <summary>
        /// Choix de l'installation en cours
        /// </summary>
        public static ParametresInstallation Parametres = new ParametresInstallation();

        /// <summary>
        /// Programme d'installation des pilotes de communication avec les terminaux portables
        /// </summary>
        public static string ComPocketPc = "drvupdate.exe";

        private Panel panelElement;
        private Panel panelButtons;
        private Button buttonPrevious;
        private Button buttonNext;
        private Button buttonCancel;

        private SetupElement _Current = null;
        private Utilitaire.ProgressBar _Working = null;

        public SetupWindow(SetupElement FirstElement)
        {
            Text = Utils.StringFormat("Installation de {0}", Application.ProductName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            panelElement = new Panel();
            panelElement.Dock = DockStyle.Fill;
            panelButtons = new Panel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 40;
            buttonPrevious = new Button();
            buttonPrevious.Text = Utils.Translate("< Précédent");
            buttonPrevious.SetBounds(408, 8, 80, 24);
            buttonPrevious.Click += new EventHandler(buttonPrevious_Click);
            buttonNext = new Button();
            buttonNext.Text = Utils.Translate("Suivant >");
            buttonNext.SetBounds(492, 8, 80, 24);
            buttonNext.Click += new EventHandler(buttonNext_Click);
            buttonCancel = new Button();
            buttonCancel.Text = Utils.Translate("Annuler");
            buttonCancel.SetBounds(580, 8, 80, 24);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            panelButtons.Controls.AddRange(new Control[] { buttonPrevious, buttonNext, buttonCancel });
            Controls.Add(panelElement);
            Controls.Add(panelButtons);
            ClientSize = new Size(668, 304 + panelButtons.Height);

            ShowElement(FirstElement);
        }

        /// <summary>
        /// Elément affiché
        /// </summary>
        public SetupElement CurrentElement
        {
            get { return _Current; }
        }

        private void ShowElement(SetupElement Element)
        {
            panelElement.Controls.Clear();
            _Current = Element;
            Element.Dock = DockStyle.Fill;
            panelElement.Controls.Add(Element);
            ValidationGenerale();
            Element.Launch();
        }

        /// <summary>
        /// Valide l'élément affiché et passe au suivant. Sans suivant, l'assistant se ferme sur ses
        /// pages de fin ; ailleurs il reste sur la page, qui a dit pourquoi (saisie invalide).
        /// </summary>
        public void NextScreen()
        {
            if (!_Current.Validation())
                return;
            SetupElement Next = _Current.GetNext();
            if (Next == null)
            {
                if (_Current is EndInstall || _Current is EndInstallWithError)
                    Close();
                return;
            }
            if (!Next.ParentSet)
                Next.SetParent(_Current);
            ShowElement(Next);
        }

        /// <summary>
        /// Met à jour les boutons de navigation selon l'élément affiché et le travail en cours
        /// </summary>
        public void ValidationGenerale()
        {
            bool Libre = _Working == null;
            buttonPrevious.Enabled = Libre && _Current != null && _Current.GetPrevious(true) != null;
            buttonNext.Enabled = Libre && _Current != null;
            buttonCancel.Enabled = Libre;
        }

        /// <summary>
        /// Affiche le bandeau d'un traitement et bloque la navigation jusqu'à StopWorking
        /// </summary>
        public void StartWorking(Utilitaire.ProgressBar pb)
        {
            _Working = pb;
            pb.Dock = DockStyle.Bottom;
            Controls.Add(pb);
            pb.BringToFront();
            ValidationGenerale();
        }

        public void StopWorking()
        {
            if (_Working != null)
                Controls.Remove(_Working);
            _Working = null;
            ValidationGenerale();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            NextScreen();
        }

        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            SetupElement Previous = _Current.GetPrevious(false);
            if (Previous != null)
                ShowElement(Previous);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Utils.Translate("Voulez-vous vraiment quitter l'installation ?"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                Close();
        }
    }
}
