using Templates;
using Listes;
using Browse;

namespace GestionVteBis.Cartepaiement
{
    /// <summary>
    /// Liste des cartes pré-payées (table cp_carte) : code, valeur restante, validité et vente.
    /// </summary>
    public class ListCarteInterne : ManagingWindow
    {
        private BrowseColumnHeader bCode;
        private BrowseColumnHeader bValeur;
        private BrowseColumnHeader bValidite;

        public ListCarteInterne()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.bCode = new Browse.BrowseColumnHeader();
            this.bValeur = new Browse.BrowseColumnHeader();
            this.bValidite = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browse
            // 
            ORecherche orecherche1 = new ORecherche();
            orecherche1.ColonneRecherche = this.bCode;
            orecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche1);
            this.browse.Columns.AddRange(new BColumnHeader[] { this.bCode, this.bValeur, this.bValidite });
            this.browse.SqlAddTable = "cp_carte AS cp";
            this.browse.SqlChampDeReference = "cp.no_cp_carte";
            // 
            // bCode
            // 
            this.bCode.ChampSQL = "cp.code";
            this.bCode.FormatChamp = ColumnCasing.Upper;
            this.bCode.ListView = this.browse;
            this.bCode.Text = "Carte";
            this.bCode.Width = 150;
            // 
            // bValeur
            // 
            this.bValeur.ChampSQL = "cp.valeur";
            this.bValeur.FormatChamp = ColumnCasing.Numeric;
            this.bValeur.ListView = this.browse;
            this.bValeur.Text = "Valeur";
            this.bValeur.Width = 90;
            // 
            // bValidite
            // 
            this.bValidite.ChampSQL = "cp.date_validite";
            this.bValidite.FormatChamp = ColumnCasing.Date;
            this.bValidite.ListView = this.browse;
            this.bValidite.Text = "Validité";
            this.bValidite.Width = 90;
            // 
            // ListCarteInterne
            // 
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les cartes pré-payées émises, avec la valeur qui leur reste.";
            this.Name = "ListCarteInterne";
            this.Rights = IOLicence.CSTRights.Params_WriteCartePaie;
            this.Text = "Fenêtre des cartes pré-payées";
            this.ResumeLayout(false);
        }
    }
}
