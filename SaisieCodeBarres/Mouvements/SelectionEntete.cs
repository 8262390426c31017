using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;

namespace Mouvements.Utilitaires
{
    /// <summary>
    /// Choix d'une entête de mouvement dans une liste : double-clic ou Valider retient la ligne
    /// (Choix), la fenêtre se ferme avec DialogResult OK ; Annuler laisse Choix vide.
    /// </summary>
    public abstract class SelectionEntete : VForm
    {
        protected Browse.Browse browseEntetes;
        private string _Choix = "";

        protected SelectionEntete(string Titre, string Table, string Reference)
        {
            Text = Titre;
            ClientSize = new Size(560, 340);
            browseEntetes = new Browse.Browse();
            browseEntetes.SqlAddTable = Table;
            browseEntetes.SqlChampDeReference = Reference;
            browseEntetes.Dock = DockStyle.Fill;
            browseEntetes.DoubleClick += delegate { Valider(); };
            VButton vOk = new VButton();
            vOk.Text = LoadPack.Translate("&Valider");
            vOk.Click += delegate { Valider(); };
            VButton vAnnuler = new VButton();
            vAnnuler.Text = LoadPack.Translate("&Annuler");
            vAnnuler.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            FlowLayoutPanel boutons = new FlowLayoutPanel();
            boutons.Dock = DockStyle.Bottom;
            boutons.Height = 32;
            boutons.FlowDirection = FlowDirection.RightToLeft;
            boutons.Controls.Add(vAnnuler);
            boutons.Controls.Add(vOk);
            Controls.Add(browseEntetes);
            Controls.Add(boutons);
            CancelButton = vAnnuler;
            Shown += delegate { browseEntetes.GeneListe(); };
        }

        /// <summary>Référence de l'entête retenue, "" sans choix.</summary>
        protected string Choix
        {
            get { return _Choix; }
        }

        /// <summary>Lit ce qui accompagne le choix, à la ligne retenue.</summary>
        protected virtual void ApresChoix()
        {
        }

        private void Valider()
        {
            if (!browseEntetes.SelectValide())
                return;
            _Choix = Convert.ToString(browseEntetes.ChampDeReference);
            ApresChoix();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
