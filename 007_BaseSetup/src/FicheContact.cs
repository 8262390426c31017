using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepMetier;
using RepGestionSQL;
using RepGestionBase.Replication;
using TemplateRecord;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un contact, ouverte de la liste des contacts (écrite seule, rattachée au fournisseur
    /// ou à la marque choisi dans avRechFileParent) ou de l'onglet GestionContacts d'une fiche
    /// (MetierParent donné : le contact est une ligne de l'objet métier parent, écrite avec lui).
    /// </summary>
    public abstract class FicheContact : RecordMetier, IModifContact
    {
        protected CMetier _MetierParent = null;
        /// <summary>Ligne du contact dans l'objet métier parent</summary>
        protected MagicNumber _Magic = null;

        protected VGroupBox vGroupMain;
        protected TextBox textBoxNom, textBoxPrenom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        protected TextBox textBoxTel1, textBoxTel2, textBoxTel3, textBoxFax, textBoxMail1, textBoxMail2;
        protected AvTextBox.AvRechFile avRechFilePays, avRechFileParent;
        private readonly string _Table, _TitreCreation, _TitreModification;

        protected FicheContact(string Titre, string Parent, AvTextBox.AvRechFile.table TableParent, string Table, string TitreCreation, string TitreModification)
        {
            _Table = Table;
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe(Titre, 8);
            vGroupMain.Dock = DockStyle.Fill;
            textBoxNom = FicheCoordonnees.Texte(vGroupMain, 0, 0, "Nom", "textBoxNom");
            textBoxPrenom = FicheCoordonnees.Texte(vGroupMain, 0, 1, "Prénom", "textBoxPrenom");
            textBoxAdresse1 = FicheCoordonnees.Texte(vGroupMain, 0, 2, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = FicheCoordonnees.Texte(vGroupMain, 0, 3, "", "textBoxAdresse2");
            textBoxAdresse3 = FicheCoordonnees.Texte(vGroupMain, 0, 4, "", "textBoxAdresse3");
            textBoxCodePostal = FicheCoordonnees.Texte(vGroupMain, 0, 5, "Code postal", "textBoxCodePostal");
            textBoxVille = FicheCoordonnees.Texte(vGroupMain, 0, 6, "Ville", "textBoxVille");
            avRechFilePays = FicheCoordonnees.Pays(vGroupMain, 0, 7);
            avRechFileParent = FicheCoordonnees.Ajoute(vGroupMain, 1, 0, Parent, "avRechFileParent", new AvTextBox.AvRechFile());
            avRechFileParent.TableToUse = TableParent;
            textBoxTel1 = FicheCoordonnees.Texte(vGroupMain, 1, 1, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = FicheCoordonnees.Texte(vGroupMain, 1, 2, "Téléphone 2", "textBoxTel2");
            textBoxTel3 = FicheCoordonnees.Texte(vGroupMain, 1, 3, "Téléphone 3", "textBoxTel3");
            textBoxFax = FicheCoordonnees.Texte(vGroupMain, 1, 4, "Fax", "textBoxFax");
            textBoxMail1 = FicheCoordonnees.Texte(vGroupMain, 1, 5, "Mail 1", "textBoxMail1");
            textBoxMail2 = FicheCoordonnees.Texte(vGroupMain, 1, 6, "Mail 2", "textBoxMail2");
            Controls.Add(vGroupMain);
            ClientSize = new System.Drawing.Size(670, 250);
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

        public CMetier MetierParent
        {
            set
            {
                _MetierParent = value;
                // Le parent est la fiche d'où vient le contact
                avRechFileParent.Enabled = false;
            }
        }

        /// <summary>Ajoute une ligne de contact au parent, retourne sa référence</summary>
        protected abstract MagicNumber AjouteAuParent();
        protected abstract void RetireDuParent(MagicNumber Magic);
        /// <summary>Métier du contact sur la ligne Magic du parent</summary>
        protected abstract CMetier ContactDuParent(MagicNumber Magic);
        protected abstract CMetier NouveauContact();
        protected abstract CMetier LitContact(SQLDirectReader LoadingTraitment, string No);

        protected override CMetier CreationMetier()
        {
            if (_MetierParent == null)
                return NouveauContact();
            _Magic = AjouteAuParent();
            // Fiche fermée sans validation : la ligne ajoutée au parent est retirée
            GetWindow().FormClosed += delegate(object sender, FormClosedEventArgs e)
            {
                if (!GetIfRecordValidated()) RetireDuParent(_Magic);
            };
            return ContactDuParent(_Magic);
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            FicheCoordonnees.PaysDefaut(avRechFilePays);
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            if (_MetierParent == null)
                return LitContact(LoadingTraitment, Convert.ToString(_Reference));
            _Magic = (MagicNumber)_Reference;
            return ContactDuParent(_Magic);
        }

        /// <summary>Dans une fiche parente, le contact est écrit avec elle</summary>
        protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
        {
            if (_MetierParent == null)
                base.WritingData(WritingTraitment, Data);
            else
                _Reference = _Magic;
        }

        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            if (_MetierParent == null)
            {
                base.DeleteRecord(reference, Quarantaine, WhenFinishCall);
                return;
            }
            foreach (object Magic in reference)
                RetireDuParent((MagicNumber)Magic);
            if (WhenFinishCall != null) WhenFinishCall(this, EventArgs.Empty);
        }

        /// <summary>Codes de ListCheckData des contacts : 1 nom, 2 pays, 3 fournisseur ou marque</summary>
        protected override bool CheckData()
        {
            return _Metier.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
            {
                    case 1: new VCtrlHotSpot(textBoxNom, 150994945); break;
                    case 2: avRechFilePays.CheckMustExist(true); break;
                    case 3:
                        // Dans une fiche parente, le contact prend son numéro à l'écriture du parent
                        if (_MetierParent != null) e.ForceValidation = true;
                        else avRechFileParent.CheckMustExist(true);
                        break;
                }
            });
        }
    }
}
