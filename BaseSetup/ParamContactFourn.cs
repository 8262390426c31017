/*
 * Gives supplier contacts a list window over the contactfournisseur table and an edit form built
 * on FicheContact. The list window hands its columns, filter and form type name to
 * ListeCoordonnees.Construit. The form overrides FicheContact hooks to add, remove, create or read
 * a MetierContactFournisseur, and each hook keeps its result in _Contact. DataLoaded copies that
 * object's fields into the form's controls and PrepareData copies them back, so one of the create
 * or read hooks must have run before either of them.
 */
using System;
using LienSGBDM;
using LoadResources;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using Templates;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Liste des contacts des fournisseurs (table contactfournisseur) ; la fiche est ParamContactFournModif.
    /// </summary>
    public class ParamContactFourn : ManagingWindow
    {
        public ParamContactFourn()
        {
            // Alias c prefixes every SQL field the shared builder adds. The list opens
            // ParamContactFournModif by its assembly-qualified type name and shows only rows with
            // c.quarantaine = 0.
            ListeCoordonnees.Construit(browse, "c", "contactfournisseur AS c", "c.no_contactfournisseur", "BaseSetup.ParamContactFournModif, BaseSetup", "Contact");
            this.Name = "ParamContactFourn";
            this.Text = LoadPack.Translate("Contacts des fournisseurs");
            this.Intro = LoadPack.Translate("Les contacts des fournisseurs.");
        }
    }

    /// <summary>
    /// Fiche d'un contact de fournisseur.
    /// </summary>
    public class ParamContactFournModif : FicheContact
    {
        /// <summary>
        /// Typed copy of the contact that the hooks below return as CMetier. It stays null until
        /// ContactDuParent, NouveauContact or LitContact assigns it, and DataLoaded and PrepareData
        /// read it without a null check.
        /// </summary>
        MetierContactFournisseur _Contact = null;

        public ParamContactFournModif()
            : base("Contact du fournisseur", "Fournisseur", AvTextBox.AvRechFile.table.Fournisseur,
                   "contactfournisseur", "Création d'un contact de fournisseur", "Modification d'un contact de fournisseur")
        {
            Name = "ParamContactFournModif";
        }

        /// <summary>
        /// Casts the base's parent object to a supplier. AjouteAuParent, RetireDuParent and
        /// ContactDuParent call through it, so they need a non-null parent of that type.
        /// </summary>
        MetierFournisseur Parent { get { return (MetierFournisseur)_MetierParent; } }
        protected override MagicNumber AjouteAuParent() { return Parent.AddContactFournisseur(); }
        protected override void RetireDuParent(MagicNumber Magic) { Parent.DeleteContactFournisseur(Magic); }
        protected override CMetier ContactDuParent(MagicNumber Magic) { return _Contact = Parent.CreateMetierContactFournisseur(Magic); }
        protected override CMetier NouveauContact() { return _Contact = new MetierContactFournisseur(null); }
        protected override CMetier LitContact(SQLDirectReader LoadingTraitment, string No)
        {
            return _Contact = MetierContactFournisseur.LoadFromContactFournisseur(new ContexteFrontEnd(LoadingTraitment), No, null);
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _Contact.SetContactFournisseurNom(textBoxNom.Text);
            _Contact.SetContactFournisseurPrenom(textBoxPrenom.Text);
            _Contact.SetContactFournisseurAdresse1(textBoxAdresse1.Text);
            _Contact.SetContactFournisseurAdresse2(textBoxAdresse2.Text);
            _Contact.SetContactFournisseurAdresse3(textBoxAdresse3.Text);
            _Contact.SetContactFournisseurCodePostal(textBoxCodePostal.Text);
            _Contact.SetContactFournisseurVille(textBoxVille.Text);
            _Contact.SetContactFournisseurNoPays(avRechFilePays.ChoixNo);
            _Contact.SetContactFournisseurTel1(textBoxTel1.Text);
            _Contact.SetContactFournisseurTel2(textBoxTel2.Text);
            _Contact.SetContactFournisseurTel3(textBoxTel3.Text);
            _Contact.SetContactFournisseurFax(textBoxFax.Text);
            _Contact.SetContactFournisseurMail1(textBoxMail1.Text);
            _Contact.SetContactFournisseurMail2(textBoxMail2.Text);
            // The supplier number is written only when the form has no parent object and a
            // supplier was picked in the search field (ChoixNo not 0). When there is a parent, the
            // contact's supplier number is left as it is.
            if (_MetierParent == null && avRechFileParent.ChoixNo != 0)
                _Contact.SetContactFournisseurNoFournisseur(avRechFileParent.ChoixNo);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _Contact.GetContactFournisseurNom();
            textBoxPrenom.Text = _Contact.GetContactFournisseurPrenom();
            textBoxAdresse1.Text = _Contact.GetContactFournisseurAdresse1();
            textBoxAdresse2.Text = _Contact.GetContactFournisseurAdresse2();
            textBoxAdresse3.Text = _Contact.GetContactFournisseurAdresse3();
            textBoxCodePostal.Text = _Contact.GetContactFournisseurCodePostal();
            textBoxVille.Text = _Contact.GetContactFournisseurVille();
            avRechFilePays.ChoixNo = _Contact.GetContactFournisseurNoPays();
            textBoxTel1.Text = _Contact.GetContactFournisseurTel1();
            textBoxTel2.Text = _Contact.GetContactFournisseurTel2();
            textBoxTel3.Text = _Contact.GetContactFournisseurTel3();
            textBoxFax.Text = _Contact.GetContactFournisseurFax();
            textBoxMail1.Text = _Contact.GetContactFournisseurMail1();
            textBoxMail2.Text = _Contact.GetContactFournisseurMail2();
            avRechFileParent.ChoixNo = _Contact.GetContactFournisseurNoFournisseur();
        }
    }
}
