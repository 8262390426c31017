using System;
using System.ComponentModel;
using System.Windows.Forms;

using MelnoBex;
using LoadResources;

namespace AvTextBox
{
    /// <summary>
    /// Saisie d'un dossier : zone de texte et bouton "..." qui ouvre le choix d'un dossier.
    /// DataChanged suit chaque modification, DataValidated la validation de la saisie ou du choix.
    /// </summary>
    public class AvRepertoire : VUserControl, IHotModifiableCtrl
    {
        [Category("Rensaren Event"), Browsable(true)]
        [Description("Evénement produit lors du changement du dossier")]
        public event System.EventHandler DataChanged;

        [Category("Rensaren Event"), Browsable(true)]
        [Description("Evénement produit lors de la validation du dossier")]
        public event System.EventHandler DataValidated;

        private readonly MelnoBex.VTextBox vTexte = new MelnoBex.VTextBox();
        private readonly MelnoBex.VButton vSelect = new MelnoBex.VButton();

        public AvRepertoire()
        {
            SuspendLayout();
            vSelect.Text = "...";
            vSelect.TabStop = false;
            vSelect.Click += new System.EventHandler(vSelect_Click);
            vTexte.TextChanged += delegate { OnDataChanged(); };
            vTexte.Validated += delegate { OnDataValidated(); };
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(vTexte);
            Controls.Add(vSelect);
            Size = new System.Drawing.Size(194, 23);
            SizeChanged += delegate { CalculSize(); };
            ResumeLayout(false);
            CalculSize();
        }

        public string Repertoire
        {
            get { return vTexte.Text; }
            set { vTexte.Text = value ?? ""; }
        }

        private void CalculSize()
        {
            vSelect.Top = 0;
            vSelect.Height = Height;
            vSelect.Width = Height;
            vTexte.Left = 0;
            vTexte.Top = 1;
            vTexte.Width = Width - vSelect.Width - 1;
            vSelect.Left = vTexte.Width + 1;
        }

        private void vSelect_Click(object sender, System.EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = LoadPack.Translate("Choisissez un dossier");
                dialog.SelectedPath = Repertoire;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    Repertoire = dialog.SelectedPath;
                    OnDataValidated();
                }
            }
        }

        private void OnDataValidated()
        {
            if (DataValidated != null)
                DataValidated(this, EventArgs.Empty);
        }

        public void SelectToCorrect()
        {
            vTexte.Focus();
            vTexte.SelectAll();
        }

        public void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
