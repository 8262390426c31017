using System;
using System.Windows.Forms;
using Browse;
using DalvaFen;
using LoadResources;
using MelnoBex.Templates;
using ObnoTor;
using static AvControl.AvBonsSelect;

namespace AvControl
{
    /// <summary>
    /// Liste des transferts d'une collection (comme ListeREC pour les réceptions) ; retourne le
    /// numéro du transfert choisi.
    /// </summary>
    class ListeTRA : VForm, IListeMvts
    {
        string _SelectedCode = "";
        internal Browse.Browse browseTra;
        private BrowseColumnHeader bColumnTraColl;
        private BrowseColumnHeader bColumnTraDate;
        private BrowseColumnHeader bColumnTraCodeEnt;
        private BrowseColumnHeader bColumnTraLib;
        private VButtonTemplate vButtonSelect;
        private VButtonTemplate vButtonFermer;

        public ListeTRA()
        {
            InitializeComponent();
            AutoFormat.ForceFormat(bColumnTraCodeEnt, FormatHeaderType.Code_Ent, new[] { "e" });
            browseTra.CurrentFilter.AddImpossibleExtraction(new[] { "collection" });
        }

        /// <summary>
        /// "" si la fenêtre est fermée sans sélection
        /// </summary>
        public string GetSelectedCode()
        {
            return _SelectedCode;
        }

        public void SetCollection(string NoCollection)
        {
            browseTra.SqlAddWhere = string.Format("e.no_collection = '{0}'", (NoCollection ?? "").Replace("'", "''"));
            if (Visible)
                browseTra.GeneListe();
        }

        private void vButtonSelect_Click(object sender, EventArgs e)
        {
            if (browseTra.Selected >= 0 && browseTra.Selected < browseTra.Items.Count)
                _SelectedCode = ProcedureFormatage.PCode(Parametre.CurrentUser.Params, (object[])browseTra.Items[browseTra.Selected].data[bColumnTraCodeEnt.Index].donnee);
            Close();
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

        private void InitializeComponent()
        {
            browseTra = new Browse.Browse();
            bColumnTraColl = Colonne("c.libelle", "Collection", 90);
            bColumnTraDate = Colonne("e.date_ent", "Date", 75);
            bColumnTraDate.FormatChamp = Listes.ColumnCasing.Date;
            bColumnTraCodeEnt = Colonne("e.code_ent", "N° de transfert", 90);
            bColumnTraLib = Colonne("e.libelle", "Libellé", 200);
            vButtonSelect = new VButtonTemplate();
            vButtonFermer = new VButtonTemplate();
            SuspendLayout();

            browseTra.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseTra.Location = new System.Drawing.Point(12, 12);
            browseTra.Size = new System.Drawing.Size(587, 335);
            browseTra.Columns.AddRange(new Listes.BColumnHeader[] { bColumnTraColl, bColumnTraDate, bColumnTraCodeEnt, bColumnTraLib });
            browseTra.SqlAddTable = "enttra AS e LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
            browseTra.SqlChampDeReference = "e.no_enttra";
            browseTra.SqlAddOrder = "e.date_ent DESC";
            browseTra.BSelect = vButtonSelect;

            vButtonSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonSelect.Location = new System.Drawing.Point(443, 352);
            vButtonSelect.Size = new System.Drawing.Size(75, 23);
            vButtonSelect.Text = LoadPack.Translate("Sélectionner");
            vButtonSelect.Click += new EventHandler(vButtonSelect_Click);

            vButtonFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonFermer.ButtonTemplate = VButtonTemplateType.Close;
            vButtonFermer.DialogResult = DialogResult.Cancel;
            vButtonFermer.Location = new System.Drawing.Point(524, 352);
            vButtonFermer.Size = new System.Drawing.Size(75, 23);
            vButtonFermer.Text = LoadPack.Translate("&Fermer");
            vButtonFermer.Click += new EventHandler(vButtonFermer_Click);

            AcceptButton = vButtonSelect;
            CancelButton = vButtonFermer;
            ClientSize = new System.Drawing.Size(611, 387);
            Controls.Add(browseTra);
            Controls.Add(vButtonSelect);
            Controls.Add(vButtonFermer);
            Name = "ListeTRA";
            Text = LoadPack.Translate("Liste des transferts");
            ResumeLayout(false);
        }
    }
}
