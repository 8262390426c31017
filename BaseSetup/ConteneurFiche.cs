using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor.FormFlottante;

namespace BaseSetup
{
    /// <summary>
    /// Conteneur d'onglets d'une fiche sous le nom où les plug-ins placent les leurs (031 : les
    /// onglets Site Internet dans "vContainer") : sa première page reprend les champs de la fiche,
    /// les onglets ajoutés la suivent.
    /// </summary>
    static class ConteneurFiche
    {
        internal static ConteneurTabForm Place(UserControl Fiche, string Nom, string Titre)
        {
            ConteneurTabForm Conteneur = new ConteneurTabForm();
            VTabPage Page = new VTabPage();
            Page.Text = LoadPack.Translate(Titre);
            Page.Name = "vTabPageFiche";
            Fiche.SuspendLayout();
            Control[] Champs = new Control[Fiche.Controls.Count];
            Fiche.Controls.CopyTo(Champs, 0);
            Fiche.Controls.Clear();
            Page.Controls.AddRange(Champs);
            Conteneur.TabPages.Add(Page);
            Conteneur.Name = Nom;
            Conteneur.Dock = DockStyle.Fill;
            Fiche.Controls.Add(Conteneur);
            // Bordures et en-têtes des onglets autour des champs
            Fiche.Size += new Size(8, 30);
            Fiche.ResumeLayout(false);
            return Conteneur;
        }
    }
}
