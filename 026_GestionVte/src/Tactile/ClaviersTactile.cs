using Templates;
using Listes;
using Browse;

namespace GestionVte.Tactile
{
    /// <summary>
    /// Liste des claviers tactiles (table clavierstactile) que les caisses affichent : ouverte par
    /// le menu Base de travail › Matériels › Claviers tactiles et par la recherche des claviers
    /// (AvRechFile, table ClaviersTactiles).
    /// </summary>
    public class ClaviersTactile : ManagingWindow
    {
        private BrowseColumnHeader bLibelle;

        public ClaviersTactile()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browse
            // 
            ORecherche orecherche1 = new ORecherche();
            orecherche1.ColonneRecherche = this.bLibelle;
            orecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche1);
            this.browse.Columns.AddRange(new BColumnHeader[] { this.bLibelle });
            this.browse.SqlAddTable = "clavierstactile AS ct";
            this.browse.SqlChampDeReference = "ct.no_clavierstactile";
            // 
            // bLibelle
            // 
            this.bLibelle.ChampSQL = "ct.libelle";
            this.bLibelle.FormatChamp = ColumnCasing.Style;
            this.bLibelle.ListView = this.browse;
            this.bLibelle.Text = "Clavier";
            this.bLibelle.Width = 250;
            // 
            // ClaviersTactile
            // 
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les claviers tactiles affichés par les caisses.";
            this.Name = "ClaviersTactile";
            this.Rights = IOLicence.CSTRights.Designer_ClavierTactil;
            this.Text = "Fenêtre des claviers tactiles";
            this.ResumeLayout(false);
        }
    }
}
