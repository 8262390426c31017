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
    /// Fiche d'une marque : coordonnées. Les onglets des contacts (GestionContacts) et des
    /// fournisseurs (GestionFournisseurs) se placent dans vTabFormConteneur et travaillent sur son
    /// objet métier, écrit avec la fiche.
    /// </summary>
    public class ParamMarquesModif : RecordMetier, IModifXContact
    {
        internal MetierMarque _MetierMarque = null;

        private VGroupBox vGroupMain;
        private TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        private TextBox textBoxTel1, textBoxTel2, textBoxFax, textBoxMailSC, textBoxMailSL, textBoxMailSU;
        private AvTextBox.AvRechFile avRechFilePays;
        private ConteneurTabForm vTabFormConteneur;

        public ParamMarquesModif()
        {
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe("Marque", 7);
            textBoxNom = FicheCoordonnees.Texte(vGroupMain, 0, 0, "Nom", "textBoxNom");
            textBoxAdresse1 = FicheCoordonnees.Texte(vGroupMain, 0, 1, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = FicheCoordonnees.Texte(vGroupMain, 0, 2, "", "textBoxAdresse2");
            textBoxAdresse3 = FicheCoordonnees.Texte(vGroupMain, 0, 3, "", "textBoxAdresse3");
            textBoxCodePostal = FicheCoordonnees.Texte(vGroupMain, 0, 4, "Code postal", "textBoxCodePostal");
            textBoxVille = FicheCoordonnees.Texte(vGroupMain, 0, 5, "Ville", "textBoxVille");
            avRechFilePays = FicheCoordonnees.Pays(vGroupMain, 0, 6);
            textBoxTel1 = FicheCoordonnees.Texte(vGroupMain, 1, 0, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = FicheCoordonnees.Texte(vGroupMain, 1, 1, "Téléphone 2", "textBoxTel2");
            textBoxFax = FicheCoordonnees.Texte(vGroupMain, 1, 2, "Fax", "textBoxFax");
            textBoxMailSC = FicheCoordonnees.Texte(vGroupMain, 1, 3, "Mail (SC)", "textBoxMailSC");
            textBoxMailSL = FicheCoordonnees.Texte(vGroupMain, 1, 4, "Mail (SL)", "textBoxMailSL");
            textBoxMailSU = FicheCoordonnees.Texte(vGroupMain, 1, 5, "Mail (SU)", "textBoxMailSU");

            vTabFormConteneur = new ConteneurTabForm();
            vTabFormConteneur.Name = "vTabFormConteneur";
            vTabFormConteneur.Dock = DockStyle.Fill;
            Controls.Add(vTabFormConteneur);
            Controls.Add(vGroupMain);
            Name = "ParamMarquesModif";
            ClientSize = new System.Drawing.Size(670, 470);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return "marque";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'une marque");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une marque");
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            FicheCoordonnees.PaysDefaut(avRechFilePays);
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierMarque = MetierMarque.LoadFromMarque(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
            return _MetierMarque;
        }

        protected override CMetier CreationMetier()
        {
            _MetierMarque = new MetierMarque(null);
            return _MetierMarque;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierMarque.SetMarqueNom(textBoxNom.Text);
            _MetierMarque.SetMarqueAdresse1(textBoxAdresse1.Text);
            _MetierMarque.SetMarqueAdresse2(textBoxAdresse2.Text);
            _MetierMarque.SetMarqueAdresse3(textBoxAdresse3.Text);
            _MetierMarque.SetMarqueCodePostal(textBoxCodePostal.Text);
            _MetierMarque.SetMarqueVille(textBoxVille.Text);
            _MetierMarque.SetMarqueNoPays(avRechFilePays.ChoixNo);
            _MetierMarque.SetMarqueTel1(textBoxTel1.Text);
            _MetierMarque.SetMarqueTel2(textBoxTel2.Text);
            _MetierMarque.SetMarqueFax(textBoxFax.Text);
            _MetierMarque.SetMarqueMailSC(textBoxMailSC.Text);
            _MetierMarque.SetMarqueMailSL(textBoxMailSL.Text);
            _MetierMarque.SetMarqueMailSU(textBoxMailSU.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _MetierMarque.GetMarqueNom();
            textBoxAdresse1.Text = _MetierMarque.GetMarqueAdresse1();
            textBoxAdresse2.Text = _MetierMarque.GetMarqueAdresse2();
            textBoxAdresse3.Text = _MetierMarque.GetMarqueAdresse3();
            textBoxCodePostal.Text = _MetierMarque.GetMarqueCodePostal();
            textBoxVille.Text = _MetierMarque.GetMarqueVille();
            avRechFilePays.ChoixNo = _MetierMarque.GetMarqueNoPays();
            textBoxTel1.Text = _MetierMarque.GetMarqueTel1();
            textBoxTel2.Text = _MetierMarque.GetMarqueTel2();
            textBoxFax.Text = _MetierMarque.GetMarqueFax();
            textBoxMailSC.Text = _MetierMarque.GetMarqueMailSC();
            textBoxMailSL.Text = _MetierMarque.GetMarqueMailSL();
            textBoxMailSU.Text = _MetierMarque.GetMarqueMailSU();
        }

        protected override bool CheckData()
        {
            return _MetierMarque.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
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
            get { return "BaseSetup.ParamContactMarqueModif, BaseSetup"; }
        }

        public List<IContact> ListContact
        {
            get { return _MetierMarque.GetContactMarque().ConvertAll<IContact>(c => c); }
        }

        public CMetier MetierParent
        {
            get { return _MetierMarque; }
        }
        #endregion
    }
}
