/*
 * Edits one seller record through a form of labelled controls. CreationMetier builds an empty
 * business object, or ModificationMetier loads one by _Reference, and both keep it in
 * _MetierVendeur. The other overrides all read that field. On creation, OnOpeningCreation proposes
 * a code and a default country. DataLoaded copies the object's values into the controls, and
 * PrepareData writes the controls back in the same field order, so a field added to one should be
 * added to the other.
 */
using System;
using System.Windows.Forms;
using AvTextBox;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un vendeur (MetierVendeur), ouverte par la liste des vendeurs : son code (le suivant
    /// proposé en création), nom, prénom, magasin, coordonnées et informations.
    /// </summary>
    public class ParamVendeursModif : FicheMetier
    {
        /// <summary>
        /// Stays null until CreationMetier or ModificationMetier runs. OnOpeningCreation,
        /// DataLoaded and PrepareData all dereference it, so they would throw a
        /// NullReferenceException if called earlier.
        /// </summary>
        MetierVendeur _MetierVendeur = null;

        NumericUpDown numericCode;
        TextBox textBoxNom, textBoxPrenom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        TextBox textBoxTel1, textBoxTel2, textBoxMail, textBoxInfo;
        AvRechFile avPays, avMagasin;

        public ParamVendeursModif()
            : base("Vendeur", 2, 9, "vendeur", "Création d'un vendeur", "Modification d'un vendeur")
        {
            // The position pairs run from 0,0 to 0,8 and from 1,0 to 1,4, which fits within the 2
            // and 9 passed to the base constructor. A new control needs a free pair inside that
            // range.
            numericCode = Champ(0, 0, "Code", "numericCode", new NumericUpDown(), 3);
            // NumericUpDown defaults to a Maximum of 100, and assigning a Value above Maximum
            // throws ArgumentOutOfRangeException. Without this line, loading or proposing code 150
            // would fail, and any code over 999999 still would.
            numericCode.Maximum = 999999;
            textBoxNom = Texte(0, 1, "Nom", "textBoxNom", 2);
            textBoxPrenom = Texte(0, 2, "Prénom", "textBoxPrenom");
            textBoxAdresse1 = Texte(0, 3, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = Texte(0, 4, "", "textBoxAdresse2");
            textBoxAdresse3 = Texte(0, 5, "", "textBoxAdresse3");
            textBoxCodePostal = Texte(0, 6, "Code postal", "textBoxCodePostal");
            textBoxVille = Texte(0, 7, "Ville", "textBoxVille");
            avPays = Choix(0, 8, "Pays", "avPays", AvRechFile.table.Pays, 1);
            avMagasin = Choix(1, 0, "Magasin", "avMagasin", AvRechFile.table.Magasin);
            textBoxTel1 = Texte(1, 1, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = Texte(1, 2, "Téléphone 2", "textBoxTel2");
            textBoxMail = Texte(1, 3, "E-mail", "textBoxMail");
            // Built with Champ and a plain TextBox rather than Texte so it can be made multiline
            // and taller below.
            textBoxInfo = Champ(1, 4, "Informations", "textBoxInfo", new TextBox());
            textBoxInfo.Multiline = true;
            textBoxInfo.Height = 99;
        }

        protected override CMetier CreationMetier()
        {
            _MetierVendeur = new MetierVendeur(null);
            return _MetierVendeur;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The reference is passed as a string, and the loader reads through a context wrapping
            // the loading reader.
            _MetierVendeur = MetierVendeur.LoadFromVendeur(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
            return _MetierVendeur;
        }

        /// <summary>Le code suivant le plus grand, le pays de l'utilisateur</summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // This must run before GetVendeurCodeVendeur so that the proposed code is the computed
            // one rather than the empty object's value.
            _MetierVendeur.CalculMaxCodeVendeur(new ContexteFrontEnd(new ProgressTraitment()));
            numericCode.Value = _MetierVendeur.GetVendeurCodeVendeur();
            FicheCoordonnees.PaysDefaut(avPays);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            numericCode.Value = _MetierVendeur.GetVendeurCodeVendeur();
            textBoxNom.Text = _MetierVendeur.GetVendeurNom();
            textBoxPrenom.Text = _MetierVendeur.GetVendeurPrenom();
            textBoxAdresse1.Text = _MetierVendeur.GetVendeurAdresse1();
            textBoxAdresse2.Text = _MetierVendeur.GetVendeurAdresse2();
            textBoxAdresse3.Text = _MetierVendeur.GetVendeurAdresse3();
            textBoxCodePostal.Text = _MetierVendeur.GetVendeurCodePostal();
            textBoxVille.Text = _MetierVendeur.GetVendeurVille();
            avPays.ChoixNo = _MetierVendeur.GetVendeurNoPays();
            // The shop goes through No here and Lien in PrepareData, while the country is copied
            // directly, so the two conversions should stay paired.
            avMagasin.ChoixNo = No(_MetierVendeur.GetVendeurNoMagasin());
            textBoxTel1.Text = _MetierVendeur.GetVendeurTel1();
            textBoxTel2.Text = _MetierVendeur.GetVendeurTel2();
            textBoxMail.Text = _MetierVendeur.GetVendeurMail1();
            textBoxInfo.Text = _MetierVendeur.GetVendeurInfo();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The cast from decimal cannot overflow, because the value is a whole number at most
            // 999999.
            _MetierVendeur.SetVendeurCodeVendeur((int)numericCode.Value);
            _MetierVendeur.SetVendeurNom(textBoxNom.Text);
            _MetierVendeur.SetVendeurPrenom(textBoxPrenom.Text);
            _MetierVendeur.SetVendeurAdresse1(textBoxAdresse1.Text);
            _MetierVendeur.SetVendeurAdresse2(textBoxAdresse2.Text);
            _MetierVendeur.SetVendeurAdresse3(textBoxAdresse3.Text);
            _MetierVendeur.SetVendeurCodePostal(textBoxCodePostal.Text);
            _MetierVendeur.SetVendeurVille(textBoxVille.Text);
            _MetierVendeur.SetVendeurNoPays(avPays.ChoixNo);
            _MetierVendeur.SetVendeurNoMagasin(Lien(avMagasin));
            _MetierVendeur.SetVendeurTel1(textBoxTel1.Text);
            _MetierVendeur.SetVendeurTel2(textBoxTel2.Text);
            _MetierVendeur.SetVendeurMail1(textBoxMail.Text);
            _MetierVendeur.SetVendeurInfo(textBoxInfo.Text);
        }
    }
}
