/*
 * Read-only list of the journal entries flagged as in alert. Each entry is joined to its alert's
 * label and, where they exist, to the article's model code, size label and store name.
 */
using System;
using System.Windows.Forms;
using Listes;
using LoadResources;
using ObnoTor;

namespace StockIdeal.StockAlerte
{
    /// <summary>
    /// Journal des alertes : les articles que le contrôle des alertes du serveur (ScanStockIdealAlerts)
    /// a mis en alerte, avec l'alerte, le modèle, la taille et le magasin.
    /// </summary>
    public class JournalAlertes : VForm
    {
        private Browse.Browse browseJournal;

        public JournalAlertes()
        {
            Text = LoadPack.Translate("Journal des alertes");
            Size = new System.Drawing.Size(800, 500);

            browseJournal = new Browse.Browse();
            browseJournal.AjouteColonne("al.libelle", "Alerte", 200, ColumnCasing.Normal);
            browseJournal.AjouteColonne("aa.date_debut", "Depuis le", 130, ColumnCasing.DateTime);
            browseJournal.AjouteColonne("m.code_modele", "Modèle", 120, ColumnCasing.Normal);
            browseJournal.AjouteColonne("lt.libelle", "Taille", 80, ColumnCasing.Normal);
            browseJournal.AjouteColonne("mag.nom", "Magasin", 150, ColumnCasing.Normal);
            // The inner joins drop entries whose alert or article row is missing. The left joins
            // keep an entry with blank Modèle, Taille or Magasin when the article has no critmod,
            // model, size or store.
            browseJournal.SqlAddTable = "alerte_article AS aa INNER JOIN alerte AS al ON al.no_alerte = aa.no_alerte "
                + "INNER JOIN article AS a ON a.no_article = aa.no_article LEFT JOIN critmod AS c ON c.no_critmod = a.no_critmod "
                + "LEFT JOIN modele AS m ON m.no_modele = c.no_modele LEFT JOIN libtaille AS lt ON lt.no_libtaille = a.no_libtaille "
                + "LEFT JOIN magasin AS mag ON mag.no_magasin = a.no_magasin";
            browseJournal.SqlChampDeReference = "aa.no_alerte_article";
            // Only entries whose enalerte flag is true are listed.
            browseJournal.SqlAddWhere = "aa.enalerte";
            browseJournal.Dock = DockStyle.Fill;
            Controls.Add(browseJournal);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The query runs when the form loads; this form does not refresh the list afterwards.
            browseJournal.GeneListe();
        }
    }
}
