/*
 * Lets the user pick one order or receipt header from a Browse grid filtered by caller-supplied
 * SQL criteria. The constructor is protected, so a subclass supplies the header table, the number
 * column title and the window title. The table name also builds the reference field e.no_<table>.
 * After a valid selection, NoSelected holds the chosen number and DialogResult is OK; otherwise
 * NoSelected stays null.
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
    /// Sélection d'un bon (commande ou réception) à rattacher à l'échéancier, parmi ceux que les
    /// critères donnés retiennent (conditions SQL sur e = l'entête du bon, m = magasin, soc = société,
    /// f = fournisseur). DialogResult est OK quand un bon a été choisi.
    /// </summary>
    public class SelectBon : VForm
    {
        private Browse.Browse browseBons;
        private BrowseColumnHeader bColumnCodeEnt;
        private VButtonTemplate vButtonSelect;
        private VButtonTemplate vButtonFermer;

        /// <summary>
        /// Numéro (no_ de l'entête) du bon choisi, null sans sélection
        /// </summary>
        protected string NoSelected = null;

        /// <param name="Entete">Table d'entête des bons (entcde, entmvt)</param>
        protected SelectBon(string Criteres, string Entete, string TitreNumero, string Titre)
        {
            InitializeComponent(Entete, TitreNumero);
            Text = LoadPack.Translate(Titre);
            // This needs bColumnCodeEnt, which InitializeComponent creates, so it must run after
            // that call. "e" is the alias of the header table.
            AutoFormat.ForceFormat(bColumnCodeEnt, FormatHeaderType.Code_Ent, new[] { "e" });
            browseBons.SqlAddWhere = Criteres;
        }

        private void vButtonSelect_Click(object sender, EventArgs e)
        {
            // When SelectValide is false the form still closes, without setting NoSelected or
            // DialogResult.
            if (browseBons.SelectValide())
            {
                NoSelected = Convert.ToString(browseBons.ChampDeReference);
                DialogResult = DialogResult.OK;
            }
            Close();
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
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
        /// For Entete "entcde", the FROM becomes "entcde AS e ..." and the reference field becomes
        /// "e.no_entcde". soc is reached through the store's no_societe, so its columns are null
        /// when the store row is missing.
        /// </summary>
        private void InitializeComponent(string Entete, string TitreNumero)
        {
            browseBons = new Browse.Browse();
            BrowseColumnHeader bColumnDate = Colonne("e.date_ent", "Date", 75);
            bColumnDate.FormatChamp = Listes.ColumnCasing.Date;
            bColumnCodeEnt = Colonne("e.code_ent", TitreNumero, 90);
            BrowseColumnHeader bColumnFourn = Colonne("f.nom", "Fournisseur", 130);
            BrowseColumnHeader bColumnMag = Colonne("m.nom", "Magasin", 110);
            BrowseColumnHeader bColumnLib = Colonne("e.libelle", "Libellé", 160);
            vButtonSelect = new VButtonTemplate();
            vButtonFermer = new VButtonTemplate();
            SuspendLayout();

            browseBons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseBons.Location = new System.Drawing.Point(12, 12);
            browseBons.Size = new System.Drawing.Size(587, 335);
            browseBons.Columns.AddRange(new Listes.BColumnHeader[] { bColumnDate, bColumnCodeEnt, bColumnFourn, bColumnMag, bColumnLib });
            browseBons.SqlAddTable = Entete + " AS e LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) LEFT JOIN societe AS soc ON (soc.no_societe = m.no_societe) LEFT JOIN fournisseur AS f ON (f.no_fournisseur = e.no_fournisseur)";
            browseBons.SqlChampDeReference = "e.no_" + Entete;
            browseBons.SqlAddOrder = "e.date_ent DESC";
            browseBons.BSelect = vButtonSelect;

            vButtonSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonSelect.Location = new System.Drawing.Point(443, 352);
            vButtonSelect.Size = new System.Drawing.Size(75, 23);
            vButtonSelect.Text = LoadPack.Translate("Sélectionner");
            vButtonSelect.Click += new EventHandler(vButtonSelect_Click);

            vButtonFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonFermer.ButtonTemplate = VButtonTemplateType.Close;
            vButtonFermer.Location = new System.Drawing.Point(524, 352);
            vButtonFermer.Size = new System.Drawing.Size(75, 23);
            vButtonFermer.Text = LoadPack.Translate("&Fermer");
            vButtonFermer.Click += new EventHandler(vButtonFermer_Click);

            AcceptButton = vButtonSelect;
            CancelButton = vButtonFermer;
            ClientSize = new System.Drawing.Size(611, 387);
            Controls.Add(browseBons);
            Controls.Add(vButtonSelect);
            Controls.Add(vButtonFermer);
            Name = GetType().Name;
            ResumeLayout(false);
        }
    }
}
