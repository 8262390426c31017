using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using ObnoTor;
using ObnoTor.FormFlottante;
using RepGestionSQL;
using RepMetier;
using TemplateRecord;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un fournisseur : coordonnées, codes et conditions. Les onglets des contacts
    /// (GestionContacts) et des marques (GestionMarques) se placent dans vTabFormConteneur et
    /// travaillent sur son objet métier, écrit avec la fiche.
    /// </summary>
    public class ParamFournisseursModif : RecordMetier, IModifXContact
    {
        internal MetierFournisseur _MetierFournisseur = null;

        private VGroupBox vGroupMain;
        private TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        private TextBox textBoxTel1, textBoxTel2, textBoxFax, textBoxMailSC, textBoxMailSL, textBoxMailSU, textBoxCodeClient, textBoxCodeCompta;
        private AvTextBox.AvRechFile avRechFilePays;
        private NumericUpDown numericFranco, numericMult;
        private ConteneurTabForm vTabFormConteneur;

        public ParamFournisseursModif()
        {
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe("Fournisseur", 9);
            textBoxNom = FicheCoordonnees.Texte(vGroupMain, 0, 0, "Nom", "textBoxNom");
            textBoxAdresse1 = FicheCoordonnees.Texte(vGroupMain, 0, 1, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = FicheCoordonnees.Texte(vGroupMain, 0, 2, "", "textBoxAdresse2");
            textBoxAdresse3 = FicheCoordonnees.Texte(vGroupMain, 0, 3, "", "textBoxAdresse3");
            textBoxCodePostal = FicheCoordonnees.Texte(vGroupMain, 0, 4, "Code postal", "textBoxCodePostal");
            textBoxVille = FicheCoordonnees.Texte(vGroupMain, 0, 5, "Ville", "textBoxVille");
            avRechFilePays = FicheCoordonnees.Pays(vGroupMain, 0, 6);
            textBoxCodeClient = FicheCoordonnees.Texte(vGroupMain, 0, 7, "Code client", "textBoxCodeClient");
            textBoxCodeCompta = FicheCoordonnees.Texte(vGroupMain, 0, 8, "Code comptable", "textBoxCodeCompta");
            textBoxTel1 = FicheCoordonnees.Texte(vGroupMain, 1, 0, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = FicheCoordonnees.Texte(vGroupMain, 1, 1, "Téléphone 2", "textBoxTel2");
            textBoxFax = FicheCoordonnees.Texte(vGroupMain, 1, 2, "Fax", "textBoxFax");
            textBoxMailSC = FicheCoordonnees.Texte(vGroupMain, 1, 3, "Mail (SC)", "textBoxMailSC");
            textBoxMailSL = FicheCoordonnees.Texte(vGroupMain, 1, 4, "Mail (SL)", "textBoxMailSL");
            textBoxMailSU = FicheCoordonnees.Texte(vGroupMain, 1, 5, "Mail (SU)", "textBoxMailSU");
            numericFranco = FicheCoordonnees.Ajoute(vGroupMain, 1, 6, "Franco", "numericFranco", new NumericUpDown());
            numericFranco.Maximum = 99999999;
            numericFranco.DecimalPlaces = 2;
            numericMult = FicheCoordonnees.Ajoute(vGroupMain, 1, 7, "Coefficient", "numericMult", new NumericUpDown());
            numericMult.Maximum = 9999;
            numericMult.DecimalPlaces = 4;

            vTabFormConteneur = new ConteneurTabForm();
            vTabFormConteneur.Name = "vTabFormConteneur";
            vTabFormConteneur.Dock = DockStyle.Fill;
            Controls.Add(vTabFormConteneur);
            Controls.Add(vGroupMain);
            Name = "ParamFournisseursModif";
            ClientSize = new System.Drawing.Size(670, 520);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return "fournisseur";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un fournisseur");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'un fournisseur");
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            FicheCoordonnees.PaysDefaut(avRechFilePays);
            numericMult.Value = 1;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierFournisseur = MetierFournisseur.LoadFromFournisseur(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
            return _MetierFournisseur;
        }

        protected override CMetier CreationMetier()
        {
            _MetierFournisseur = new MetierFournisseur(null);
            return _MetierFournisseur;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierFournisseur.SetFournisseurNom(textBoxNom.Text);
            _MetierFournisseur.SetFournisseurAdresse1(textBoxAdresse1.Text);
            _MetierFournisseur.SetFournisseurAdresse2(textBoxAdresse2.Text);
            _MetierFournisseur.SetFournisseurAdresse3(textBoxAdresse3.Text);
            _MetierFournisseur.SetFournisseurCodePostal(textBoxCodePostal.Text);
            _MetierFournisseur.SetFournisseurVille(textBoxVille.Text);
            _MetierFournisseur.SetFournisseurNoPays(avRechFilePays.ChoixNo);
            _MetierFournisseur.SetFournisseurTel1(textBoxTel1.Text);
            _MetierFournisseur.SetFournisseurTel2(textBoxTel2.Text);
            _MetierFournisseur.SetFournisseurFax(textBoxFax.Text);
            _MetierFournisseur.SetFournisseurMailSC(textBoxMailSC.Text);
            _MetierFournisseur.SetFournisseurMailSL(textBoxMailSL.Text);
            _MetierFournisseur.SetFournisseurMailSU(textBoxMailSU.Text);
            _MetierFournisseur.SetFournisseurCodeClient(textBoxCodeClient.Text);
            _MetierFournisseur.SetFournisseurCodeCompta(textBoxCodeCompta.Text);
            _MetierFournisseur.SetFournisseurFranco(numericFranco.Value);
            _MetierFournisseur.SetFournisseurMulti(numericMult.Value);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _MetierFournisseur.GetFournisseurNom();
            textBoxAdresse1.Text = _MetierFournisseur.GetFournisseurAdresse1();
            textBoxAdresse2.Text = _MetierFournisseur.GetFournisseurAdresse2();
            textBoxAdresse3.Text = _MetierFournisseur.GetFournisseurAdresse3();
            textBoxCodePostal.Text = _MetierFournisseur.GetFournisseurCodePostal();
            textBoxVille.Text = _MetierFournisseur.GetFournisseurVille();
            avRechFilePays.ChoixNo = _MetierFournisseur.GetFournisseurNoPays();
            textBoxTel1.Text = _MetierFournisseur.GetFournisseurTel1();
            textBoxTel2.Text = _MetierFournisseur.GetFournisseurTel2();
            textBoxFax.Text = _MetierFournisseur.GetFournisseurFax();
            textBoxMailSC.Text = _MetierFournisseur.GetFournisseurMailSC();
            textBoxMailSL.Text = _MetierFournisseur.GetFournisseurMailSL();
            textBoxMailSU.Text = _MetierFournisseur.GetFournisseurMailSU();
            textBoxCodeClient.Text = _MetierFournisseur.GetFournisseurCodeClient();
            textBoxCodeCompta.Text = _MetierFournisseur.GetFournisseurCodeCompta();
            numericFranco.Value = _MetierFournisseur.GetFournisseurFranco();
            numericMult.Value = _MetierFournisseur.GetFournisseurMulti();
        }

        protected override bool CheckData()
        {
            return _MetierFournisseur.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case 1: new VCtrlHotSpot(textBoxNom, 150994945); break;
                    case 2: avRechFilePays.CheckMustExist(true); break;
                }
            });
        }

        #region IModifXContact
        public string TypeFormSaisie
        {
            get { return "BaseSetup.ParamContactFournModif, BaseSetup"; }
        }

        public List<IContact> ListContact
        {
            get { return _MetierFournisseur.GetContactFournisseur().ConvertAll<IContact>(c => c); }
        }

        public CMetier MetierParent
        {
            get { return _MetierFournisseur; }
        }
        #endregion
    }
}
