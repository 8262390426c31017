/*
 * Gives brand contacts a list window over the contactmarque table and an edit form built on
 * FicheContact. The list takes its name, town and phone columns and its non-quarantined filter
 * from ListeCoordonnees.Construit, and it opens ParamContactMarqueModif by type name. The form's
 * hooks add or remove a contact on a MetierMarque parent, or create or read a MetierContactMarque.
 * Each hook stores that object in _Contact, which DataLoaded copies into the controls and
 * PrepareData copies back after the base has run.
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
    /// Liste des contacts des marques (table contactmarque) ; la fiche est ParamContactMarqueModif.
    /// </summary>
    public class ParamContactMarque : ManagingWindow
    {
        public ParamContactMarque()
        {
            ListeCoordonnees.Construit(browse, "c", "contactmarque AS c", "c.no_contactmarque", "BaseSetup.ParamContactMarqueModif, BaseSetup", "Contact");
            this.Name = "ParamContactMarque";
            this.Text = LoadPack.Translate("Contacts des marques");
            this.Intro = LoadPack.Translate("Les contacts des marques.");
        }
    }

    /// <summary>
    /// Fiche d'un contact de marque.
    /// </summary>
    public class ParamContactMarqueModif : FicheContact
    {
        /// <summary>
        /// Set by ContactDuParent, NouveauContact or LitContact and null before that; DataLoaded
        /// and PrepareData both dereference it.
        /// </summary>
        MetierContactMarque _Contact = null;

        public ParamContactMarqueModif()
            : base("Contact de la marque", "Marque", AvTextBox.AvRechFile.table.Marque,
                   "contactmarque", "Création d'un contact de marque", "Modification d'un contact de marque")
        {
            Name = "ParamContactMarqueModif";
        }

        /// <summary>
        /// A null parent gives null here, and the three parent hooks then fail on their call. A
        /// parent of another type fails the cast.
        /// </summary>
        MetierMarque Parent { get { return (MetierMarque)_MetierParent; } }
        protected override MagicNumber AjouteAuParent() { return Parent.AddContactMarque(); }
        protected override void RetireDuParent(MagicNumber Magic) { Parent.DeleteContactMarque(Magic); }
        protected override CMetier ContactDuParent(MagicNumber Magic) { return _Contact = Parent.CreateMetierContactMarque(Magic); }
        protected override CMetier NouveauContact() { return _Contact = new MetierContactMarque(null); }
        protected override CMetier LitContact(SQLDirectReader LoadingTraitment, string No)
        {
            // The row number No arrives as a string, and the reader is wrapped in a new
            // ContexteFrontEnd for the load.
            return _Contact = MetierContactMarque.LoadFromContactMarque(new ContexteFrontEnd(LoadingTraitment), No, null);
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _Contact.SetContactMarqueNom(textBoxNom.Text);
            _Contact.SetContactMarquePrenom(textBoxPrenom.Text);
            _Contact.SetContactMarqueAdresse1(textBoxAdresse1.Text);
            _Contact.SetContactMarqueAdresse2(textBoxAdresse2.Text);
            _Contact.SetContactMarqueAdresse3(textBoxAdresse3.Text);
            _Contact.SetContactMarqueCodePostal(textBoxCodePostal.Text);
            _Contact.SetContactMarqueVille(textBoxVille.Text);
            _Contact.SetContactMarqueNoPays(avRechFilePays.ChoixNo);
            _Contact.SetContactMarqueTel1(textBoxTel1.Text);
            _Contact.SetContactMarqueTel2(textBoxTel2.Text);
            _Contact.SetContactMarqueTel3(textBoxTel3.Text);
            _Contact.SetContactMarqueFax(textBoxFax.Text);
            _Contact.SetContactMarqueMail1(textBoxMail1.Text);
            _Contact.SetContactMarqueMail2(textBoxMail2.Text);
            // Only a form with no parent object takes the brand from its search field, and only
            // when one was chosen (ChoixNo not 0). Otherwise the contact's brand number is not
            // touched.
            if (_MetierParent == null && avRechFileParent.ChoixNo != 0)
                _Contact.SetContactMarqueNoMarque(avRechFileParent.ChoixNo);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _Contact.GetContactMarqueNom();
            textBoxPrenom.Text = _Contact.GetContactMarquePrenom();
            textBoxAdresse1.Text = _Contact.GetContactMarqueAdresse1();
            textBoxAdresse2.Text = _Contact.GetContactMarqueAdresse2();
            textBoxAdresse3.Text = _Contact.GetContactMarqueAdresse3();
            textBoxCodePostal.Text = _Contact.GetContactMarqueCodePostal();
            textBoxVille.Text = _Contact.GetContactMarqueVille();
            avRechFilePays.ChoixNo = _Contact.GetContactMarqueNoPays();
            textBoxTel1.Text = _Contact.GetContactMarqueTel1();
            textBoxTel2.Text = _Contact.GetContactMarqueTel2();
            textBoxTel3.Text = _Contact.GetContactMarqueTel3();
            textBoxFax.Text = _Contact.GetContactMarqueFax();
            textBoxMail1.Text = _Contact.GetContactMarqueMail1();
            textBoxMail2.Text = _Contact.GetContactMarqueMail2();
            // The brand number read back fills the parent search field, which PrepareData reads
            // again when the form has no parent object.
            avRechFileParent.ChoixNo = _Contact.GetContactMarqueNoMarque();
        }
    }
}
