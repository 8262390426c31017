/*
 * Edits one supplier record. The constructor adds client code, accounting code, franco and
 * coefficient controls to the coordinate layout inherited from FicheFourMarque. CreationMetier or
 * ModificationMetier first builds or loads a MetierFournisseur into _MetierFournisseur. DataLoaded
 * then copies its values into the controls, and PrepareData copies the controls back into it.
 * ListContact exposes that same object's contacts, so every member after the two factory overrides
 * needs one of them to have run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un fournisseur : coordonnées, codes et conditions. Les onglets des contacts
    /// (GestionContacts) et des marques (GestionMarques) travaillent sur son objet métier, écrit
    /// avec la fiche.
    /// </summary>
    public class ParamFournisseursModif : FicheFourMarque
    {
        /// <summary>
        /// Set only by CreationMetier and ModificationMetier. It is internal, so other types of the
        /// assembly reach the same object the form writes.
        /// </summary>
        internal MetierFournisseur _MetierFournisseur = null;

        private TextBox textBoxCodeClient, textBoxCodeCompta;
        private NumericUpDown numericFranco, numericMult;

        public ParamFournisseursModif()
            : base("Fournisseur", 9, "fournisseur", "Création d'un fournisseur", "Modification d'un fournisseur", "BaseSetup.ParamContactFournModif, BaseSetup")
        {
            textBoxCodeClient = FicheCoordonnees.Texte(vGroupMain, 0, 7, "Code client", "textBoxCodeClient");
            textBoxCodeCompta = FicheCoordonnees.Texte(vGroupMain, 0, 8, "Code comptable", "textBoxCodeCompta");
            numericFranco = FicheCoordonnees.Ajoute(vGroupMain, 1, 6, "Franco", "numericFranco", new NumericUpDown());
            // NumericUpDown throws ArgumentOutOfRangeException on a Value outside
            // Minimum..Maximum, so these bounds also limit what DataLoaded can display: franco up
            // to 99999999 with 2 decimals, coefficient up to 9999 with 4.
            numericFranco.Maximum = 99999999;
            numericFranco.DecimalPlaces = 2;
            numericMult = FicheCoordonnees.Ajoute(vGroupMain, 1, 7, "Coefficient", "numericMult", new NumericUpDown());
            numericMult.Maximum = 9999;
            numericMult.DecimalPlaces = 4;
            Name = "ParamFournisseursModif";
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // The control's default value is its Minimum, 0, so without this line a new supplier
            // would start with a coefficient of 0 instead of 1.
            numericMult.Value = 1;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The key is passed as text, and Convert.ToString gives an empty string when
            // _Reference is null.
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
            // The base call runs first, then each control is copied into the business object
            // through the matching setter; this method itself writes nothing to the database.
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
            // Reverse of PrepareData, field for field; the country is set by number through
            // avRechFilePays.ChoixNo.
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

        public override List<IContact> ListContact
        {
            // ConvertAll with the identity lambda only upcasts each contact to IContact. It builds
            // a new list on every read, so adding to or removing from it does not change the
            // supplier's own list.
            get { return _MetierFournisseur.GetContactFournisseur().ConvertAll<IContact>(c => c); }
        }
    }
}
