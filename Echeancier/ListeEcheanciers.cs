/*
 * Lists the supplier échéanciers stored in entech in a Browse grid, joined to supplier and store
 * names, newest invoice first. Creation and modification go to SaisieEcheancier. The constructor
 * runs InitializeComponent and then names the entry form and hides quarantined rows. The two
 * browse events build the context array that form receives.
 */
using System;
using System.Windows.Forms;
using Browse;
using DalvaFen;
using LoadResources;
using MelnoBex.Templates;
using ObnoTor;

namespace Echeancier
{
    /// <summary>
    /// Liste des échéanciers fournisseur (entech) : création et modification par la fiche
    /// SaisieEcheancier, qui reçoit le numéro de l'échéancier ("" en création) et la liste à
    /// rafraîchir après l'enregistrement.
    /// </summary>
    public class ListeEcheanciers : VForm
    {
        private Browse.Browse browseEcheanciers;
        private VButtonTemplate vButtonCreer;
        private VButtonTemplate vButtonModifier;
        private VButtonTemplate vButtonFermer;

        public ListeEcheanciers()
        {
            InitializeComponent();
            browseEcheanciers.TypeFormSaisie = typeof(SaisieEcheancier).AssemblyQualifiedName;
            // The enum is cast to int, so the SQL compares numbers. Any row whose quarantaine
            // equals that value is left out.
            browseEcheanciers.SqlAddWhere = string.Format("e.quarantaine <> {0}", (int)TypeQuarantaine.Quarantaine);
        }

        private void browseEcheanciers_EventCreation(object sender, Listes.BrowseEventDataArgs e)
        {
            e.BrowseContext = new object[] { "", browseEcheanciers };
        }

        private void browseEcheanciers_EventModification(object sender, Listes.BrowseEventDataArgs e)
        {
            // ChampDeReference is e.no_entech of the selected row. It is passed as a string so
            // that index 0 has the same type as the empty string used for creation.
            e.BrowseContext = new object[] { Convert.ToString(browseEcheanciers.ChampDeReference), browseEcheanciers };
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            Close();
        }

        private static BrowseColumnHeader Colonne(string ChampSQL, string Titre, int Largeur)
        {
            BrowseColumnHeader col = new BrowseColumnHeader();
            col.ChampSQL = ChampSQL;
            col.Text = LoadPack.Translate(Titre);
            col.Width = Largeur;
            return col;
        }

        /// <summary>
        /// The LEFT JOINs keep échéanciers whose supplier or store row is missing; their name
        /// columns are simply empty.
        /// </summary>
        private void InitializeComponent()
        {
            browseEcheanciers = new Browse.Browse();
            BrowseColumnHeader bColumnFourn = Colonne("f.nom", "Fournisseur", 150);
            BrowseColumnHeader bColumnFacture = Colonne("e.facture", "Facture", 100);
            BrowseColumnHeader bColumnDate = Colonne("e.date_facture", "Date de facture", 90);
            bColumnDate.FormatChamp = Listes.ColumnCasing.Date;
            BrowseColumnHeader bColumnMontant = Colonne("e.montantttc", "Montant TTC", 100);
            bColumnMontant.FormatChamp = Listes.ColumnCasing.Monetaire;
            BrowseColumnHeader bColumnMag = Colonne("m.nom", "Magasin", 120);
            vButtonCreer = new VButtonTemplate();
            vButtonModifier = new VButtonTemplate();
            vButtonFermer = new VButtonTemplate();
            SuspendLayout();

            browseEcheanciers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseEcheanciers.Location = new System.Drawing.Point(12, 12);
            browseEcheanciers.Size = new System.Drawing.Size(587, 335);
            browseEcheanciers.Columns.AddRange(new Listes.BColumnHeader[] { bColumnFourn, bColumnFacture, bColumnDate, bColumnMontant, bColumnMag });
            browseEcheanciers.SqlAddTable = "entech AS e LEFT JOIN fournisseur AS f ON (f.no_fournisseur = e.no_fournisseur) LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin)";
            browseEcheanciers.SqlChampDeReference = "e.no_entech";
            browseEcheanciers.SqlAddOrder = "e.date_facture DESC";
            browseEcheanciers.BCreer = vButtonCreer;
            browseEcheanciers.BModifier = vButtonModifier;
            browseEcheanciers.EventCreation += new Listes.EventData(browseEcheanciers_EventCreation);
            browseEcheanciers.EventModification += new Listes.EventData(browseEcheanciers_EventModification);

            vButtonCreer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonCreer.Location = new System.Drawing.Point(12, 352);
            vButtonCreer.Size = new System.Drawing.Size(75, 23);
            vButtonCreer.Text = LoadPack.Translate("&Créer");

            vButtonModifier.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonModifier.Location = new System.Drawing.Point(93, 352);
            vButtonModifier.Size = new System.Drawing.Size(75, 23);
            vButtonModifier.Text = LoadPack.Translate("&Modifier");

            vButtonFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonFermer.ButtonTemplate = VButtonTemplateType.Close;
            vButtonFermer.Location = new System.Drawing.Point(524, 352);
            vButtonFermer.Size = new System.Drawing.Size(75, 23);
            vButtonFermer.Text = LoadPack.Translate("&Fermer");
            vButtonFermer.Click += new EventHandler(vButtonFermer_Click);

            CancelButton = vButtonFermer;
            ClientSize = new System.Drawing.Size(611, 387);
            Controls.Add(browseEcheanciers);
            Controls.Add(vButtonCreer);
            Controls.Add(vButtonModifier);
            Controls.Add(vButtonFermer);
            Name = "ListeEcheanciers";
            Text = LoadPack.Translate("Echéanciers fournisseur");
            ResumeLayout(false);
        }
    }
}
