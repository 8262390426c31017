using Templates;
using Listes;
using Browse;

namespace GestionVte.RemiseBanque
{
    /// <summary>
    /// Liste des remises en banque (entremisebanque), modifiées par ParamRemiseBanqueModif nommée
    /// dans TypeFormSaisie.
    /// </summary>
    public class ParamRemiseBanque : ManagingWindow
    {
        private BrowseColumnHeader bDate;
        private BrowseColumnHeader bCode;
        private BrowseColumnHeader bLibelle;

        public ParamRemiseBanque()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.bDate = new Browse.BrowseColumnHeader();
            this.bCode = new Browse.BrowseColumnHeader();
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.SuspendLayout();
            // 
            // browse
            // 
            ORecherche orecherche1 = new ORecherche();
            orecherche1.ColonneRecherche = this.bDate;
            orecherche1.OrdreCroissant = false;
            this.browse.ColonnesRecherche.Add(orecherche1);
            this.browse.Columns.AddRange(new BColumnHeader[] { this.bDate, this.bCode, this.bLibelle });
            this.browse.SqlAddTable = "entremisebanque AS er";
            this.browse.SqlChampDeReference = "er.no_entremisebanque";
            this.browse.TypeFormSaisie = "GestionVte.RemiseBanque.ParamRemiseBanqueModif, GestionVte";
            // 
            // bDate
            // 
            this.bDate.ChampSQL = "er.date";
            this.bDate.FormatChamp = ColumnCasing.Date;
            this.bDate.ListView = this.browse;
            this.bDate.Text = "Date";
            this.bDate.Width = 90;
            // 
            // bCode
            // 
            this.bCode.ChampSQL = "er.code_remise";
            this.bCode.ListView = this.browse;
            this.bCode.Text = "Code";
            this.bCode.Width = 90;
            // 
            // bLibelle
            // 
            this.bLibelle.ChampSQL = "er.libelle";
            this.bLibelle.ListView = this.browse;
            this.bLibelle.Text = "Libellé";
            this.bLibelle.Width = 200;
            // 
            // ParamRemiseBanque
            // 
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les remises en banque regroupent les chèques et cartes déposés sur un compte bancaire.";
            this.Name = "ParamRemiseBanque";
            this.Picture = "paramModReg";
            this.Rights = IOLicence.CSTRights.Params_WriteListRemiseBanque;
            this.Text = "Fenêtre des remises en banque";
            this.ResumeLayout(false);
        }
    }
}
