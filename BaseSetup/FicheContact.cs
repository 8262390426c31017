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
    public abstract class FicheContact : FicheAdresse, IModifContact
    {
        protected CMetier _MetierParent = null;
        /// <summary>Ligne du contact dans l'objet métier parent</summary>
        protected MagicNumber _Magic = null;

        protected TextBox textBoxPrenom, textBoxTel3, textBoxMail1, textBoxMail2;
        protected AvTextBox.AvRechFile avRechFileParent;

        protected FicheContact(string Titre, string Parent, AvTextBox.AvRechFile.table TableParent, string Table, string TitreCreation, string TitreModification)
            : base(Titre, 8, Table, TitreCreation, TitreModification)
        {
            SuspendLayout();
            vGroupMain.Dock = DockStyle.Fill;
            textBoxPrenom = FicheCoordonnees.Texte(vGroupMain, 1, 3, "Prénom", "textBoxPrenom");
            textBoxTel3 = FicheCoordonnees.Texte(vGroupMain, 1, 4, "Téléphone 3", "textBoxTel3");
            textBoxMail1 = FicheCoordonnees.Texte(vGroupMain, 1, 5, "Mail 1", "textBoxMail1");
            textBoxMail2 = FicheCoordonnees.Texte(vGroupMain, 1, 6, "Mail 2", "textBoxMail2");
            avRechFileParent = FicheCoordonnees.Ajoute(vGroupMain, 0, 7, Parent, "avRechFileParent", new AvTextBox.AvRechFile());
            avRechFileParent.TableToUse = TableParent;
            ClientSize = new System.Drawing.Size(670, 250);
            ResumeLayout(false);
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

        /// <summary>Code 3 de ListCheckData des contacts : fournisseur ou marque absent</summary>
        protected override void Erreur(CMetier.CheckDataEventArgs e)
        {
            if (e.Erreur != 3) return;
            // Dans une fiche parente, le contact prend son numéro à l'écriture du parent
            if (_MetierParent != null) e.ForceValidation = true;
            else avRechFileParent.CheckMustExist(true);
        }
    }
}
