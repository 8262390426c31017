using Templates;
using Listes;
using Browse;

namespace GestionVte.Bons
{
    /// <summary>
    /// Liste des bons (bons d'achat, avoirs, bons consommables : table bon), modifiés par
    /// ModifBons nommée dans TypeFormSaisie.
    /// </summary>
    public class ListeBon : ManagingWindow
    {
        private BrowseColumnHeader bLibelle;
        private BrowseColumnHeader bMontant;
        private BrowseColumnHeader bValidite;

        public ListeBon()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.bMontant = new Browse.BrowseColumnHeader();
            this.bValidite = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browse
            // 
            ORecherche orecherche1 = new ORecherche();
            orecherche1.ColonneRecherche = this.bLibelle;
            orecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche1);
            this.browse.Columns.AddRange(new BColumnHeader[] { this.bLibelle, this.bMontant, this.bValidite });
            this.browse.SqlAddTable = "bon AS b";
            this.browse.SqlChampDeReference = "b.no_bon";
            this.browse.TypeFormSaisie = "GestionVte.Bons.ModifBons, GestionVte";
            // 
            // bLibelle
            // 
            this.bLibelle.ChampSQL = "b.libelle";
            this.bLibelle.FormatChamp = ColumnCasing.Style;
            this.bLibelle.ListView = this.browse;
            this.bLibelle.Text = "Libellé";
            this.bLibelle.Width = 200;
            // 
            // bMontant
            // 
            this.bMontant.ChampSQL = "b.montant";
            this.bMontant.FormatChamp = ColumnCasing.Numeric;
            this.bMontant.ListView = this.browse;
            this.bMontant.Text = "Montant";
            this.bMontant.Width = 90;
            // 
            // bValidite
            // 
            this.bValidite.ChampSQL = "b.date_validite";
            this.bValidite.FormatChamp = ColumnCasing.Date;
            this.bValidite.ListView = this.browse;
            this.bValidite.Text = "Validité";
            this.bValidite.Width = 90;
            // 
            // ListeBon
            // 
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les bons d'achat, avoirs et bons consommables émis par les caisses ou saisis ici.";
            this.Name = "ListeBon";
            this.Rights = IOLicence.CSTRights.Bons_Write;
            this.Text = "Fenêtre des bons";
            this.ResumeLayout(false);
        }
    }
}
