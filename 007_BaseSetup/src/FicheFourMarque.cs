using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor;
using ObnoTor.FormFlottante;
using RepMetier;
using TemplateRecord;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un fournisseur ou d'une marque : coordonnées dans le groupe principal, onglets
    /// (contacts, liens fournisseurs / marques) dans vTabFormConteneur.
    /// </summary>
    public abstract class FicheFourMarque : RecordMetier, IModifXContact
    {
        private readonly string _Table, _TitreCreation, _TitreModification, _FicheContact;

        protected VGroupBox vGroupMain;
        protected TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        protected TextBox textBoxTel1, textBoxTel2, textBoxFax, textBoxMailSC, textBoxMailSL, textBoxMailSU;
        protected AvTextBox.AvRechFile avRechFilePays;
        protected ConteneurTabForm vTabFormConteneur;

        protected FicheFourMarque(string Titre, int Rangs, string Table, string TitreCreation, string TitreModification, string FicheContact)
        {
            _Table = Table;
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            _FicheContact = FicheContact;
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe(Titre, Rangs);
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
            ClientSize = new System.Drawing.Size(670, 290 + Rangs * 26);
            ResumeLayout(false);
        }

        protected override string GetSQLTableName()
        {
            return _Table;
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate(_TitreCreation);
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate(_TitreModification);
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            FicheCoordonnees.PaysDefaut(avRechFilePays);
        }

        /// <summary>Codes de ListCheckData : 1 nom, 2 pays (ceux des contacts suivent)</summary>
        protected override bool CheckData()
        {
            return _Metier.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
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
            get { return _FicheContact; }
        }

        public abstract List<IContact> ListContact { get; }

        public CMetier MetierParent
        {
            get { return _Metier; }
        }
        #endregion
    }
}
