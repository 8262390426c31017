using System;
using System.Windows.Forms;

using ObnoTor;
using Templates;
using Listes;
using Browse;
using TemplateRecord;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;
using MelnoBex;

namespace BaseSetup.Profils
{
    /// <summary>
    /// Listes système : groupes de profils dont la colonne rights vaut '*' (groupes de diffusion,
    /// voir MetierGroupeProfils.LoadSystemGroupeProfils). Les membres se cochent depuis la fiche
    /// du profil (VTabPageListesDiffusion).
    /// </summary>
    public class ParamGroupeProfilsSystem : ManagingWindow
    {
        private BrowseColumnHeader browseColumnHeader1;

        public ParamGroupeProfilsSystem()
        {
            browseColumnHeader1 = new BrowseColumnHeader();
            browseColumnHeader1.ChampSQL = "g.groupname";
            browseColumnHeader1.Text = LoadPack.Translate("Liste");
            browseColumnHeader1.Width = 250;
            browseColumnHeader1.ListView = this.browse;
            ORecherche orecherche = new ORecherche();
            orecherche.ColonneRecherche = browseColumnHeader1;
            orecherche.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche);
            this.browse.Columns.AddRange(new BColumnHeader[] { browseColumnHeader1 });
            this.browse.SqlAddTable = "groupe_profils AS g";
            this.browse.SqlAddWhere = "g.rights = '*' AND g.quarantaine = 0";
            this.browse.SqlChampDeReference = "g.no_groupe_profils";
            this.browse.TypeFormSaisie = "BaseSetup.Profils.ParamGroupeProfilsSystemModif, BaseSetup";
            this.Text = LoadPack.Translate("Gestion des listes système");
            this.Intro = LoadPack.Translate("Les listes système regroupent des utilisateurs, par exemple pour leur adresser un message.");
        }
    }

    /// <summary>
    /// Fiche d'une liste système : son nom ; une liste créée ici reçoit rights = '*'.
    /// </summary>
    public class ParamGroupeProfilsSystemModif : RecordMetier
    {
        private VGroupBox vGroupMain;
        private VLabel vLabelNom;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox;

        MetierGroupeProfils _MetierGroupeProfils = null;

        public ParamGroupeProfilsSystemModif()
        {
            vGroupMain = new VGroupBox();
            vLabelNom = new VLabel();
            schemaTextBox = new LienSGBDM.UIs.SchemaTextBox();
            vGroupMain.SuspendLayout();
            SuspendLayout();
            vLabelNom.Text = LoadPack.Translate("Nom");
            vLabelNom.SetBounds(9, 20, 200, 16);
            schemaTextBox.Champs = "groupname";
            schemaTextBox.FileSchema = TableSchema;
            schemaTextBox.SetBounds(9, 40, 222, 20);
            schemaTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vGroupMain.Controls.Add(vLabelNom);
            vGroupMain.Controls.Add(schemaTextBox);
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Text = LoadPack.Translate("Liste système");
            Controls.Add(vGroupMain);
            ClientSize = new System.Drawing.Size(237, 69);
            vGroupMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return "groupe_profils";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'une liste système");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une liste système");
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierGroupeProfils = MetierGroupeProfils.LoadFromGroupeProfils(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(this._Reference));
            return _MetierGroupeProfils;
        }

        protected override CMetier CreationMetier()
        {
            _MetierGroupeProfils = new MetierGroupeProfils();
            _MetierGroupeProfils.SetGroupeProfilsRights("*");
            return _MetierGroupeProfils;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierGroupeProfils.SetGroupeProfilsGroupName(schemaTextBox.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            schemaTextBox.Text = _MetierGroupeProfils.GetGroupeProfilsGroupName();
        }

        protected override bool CheckData()
        {
            return _MetierGroupeProfils.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                if (e.Erreur == 1) new VCtrlHotSpot(schemaTextBox, 150994945);
            });
        }
    }
}
