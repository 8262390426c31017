/*
 * Edits one store. The constructor lays out the fields, builds seven day check boxes, then places
 * the form in vContainer. CreationMetier, with its proposed values, or ModificationMetier fills
 * _MetierMagasin. OnOpeningCreation and DataLoaded both call Affiche, so new and loaded stores are
 * shown by the same code. PrepareData writes the controls back, rebuilding the opening days as a
 * bit mask.
 */
using System;
using System.Windows.Forms;
using AvTextBox;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.BaseSetup;
using JourBase = TemplateObjet.API.FormatDate.JourBase;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un magasin (MetierMagasin), ouverte par la liste des magasins : code, coordonnées,
    /// pays, société, monnaie (obligatoires), double monnaie, dépôt et jours d'ouverture ; première
    /// page de vContainer, où 031 ajoute son onglet Site Internet.
    /// </summary>
    public class ParamMagasinsModif : FicheMetier
    {
        /// <summary>
        /// Set by CreationMetier or ModificationMetier. Affiche and PrepareData use it without a
        /// null check, so one of those two must have run first.
        /// </summary>
        MetierMagasin _MetierMagasin = null;

        NumericUpDown numericCode;
        TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        TextBox textBoxTel1, textBoxTel2, textBoxTel3, textBoxFax, textBoxMail, textBoxWeb;
        AvRechFile avPays, avSociete, avMonnaie, avDoubleMonnaie, avDepot;
        /// <summary>
        /// Index i is both the day (0 = lun. to 6 = dim.) and bit i of the opening mask.
        /// </summary>
        readonly CheckBox[] Jours = new CheckBox[7];

        public ParamMagasinsModif()
            : base("Magasin", 2, 10, "magasin", "Création d'un magasin", "Modification d'un magasin")
        {
            numericCode = Champ(0, 0, "Code", "numericCode", new NumericUpDown());
            // A loaded code above 10000 or below 0 makes the Value setter throw
            // ArgumentOutOfRangeException in Affiche.
            numericCode.Maximum = 10000;
            textBoxNom = Texte(0, 1, "Nom", "textBoxNom", 1);
            textBoxAdresse1 = Texte(0, 2, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = Texte(0, 3, "", "textBoxAdresse2");
            textBoxAdresse3 = Texte(0, 4, "", "textBoxAdresse3");
            textBoxCodePostal = Texte(0, 5, "Code postal", "textBoxCodePostal");
            textBoxVille = Texte(0, 6, "Ville", "textBoxVille");
            avPays = Choix(0, 7, "Pays", "avPays", AvRechFile.table.Pays, 4);
            textBoxMail = Texte(0, 8, "E-mail", "textBoxMail");
            textBoxWeb = Texte(0, 9, "Site web", "textBoxWeb");
            textBoxTel1 = Texte(1, 0, "Téléphone 1", "textBoxTel1");
            textBoxTel2 = Texte(1, 1, "Téléphone 2", "textBoxTel2");
            textBoxTel3 = Texte(1, 2, "Téléphone 3", "textBoxTel3");
            textBoxFax = Texte(1, 3, "Fax", "textBoxFax");
            avSociete = Choix(1, 4, "Société", "avSociete", AvRechFile.table.Société, 5);
            avMonnaie = Choix(1, 5, "Monnaie", "avMonnaie", AvRechFile.table.Monnaie, 3);
            avDoubleMonnaie = Choix(1, 6, "Double monnaie", "avDoubleMonnaie", AvRechFile.table.Monnaie, 2);
            avDepot = Choix(1, 7, "Dépôt", "avDepot", AvRechFile.table.Magasin, 6, 7);
            // Height 47 holds two rows of check boxes: the second row starts at y 24 and is 22
            // high, so it ends at 46.
            Panel Ouverture = Champ(1, 8, "Ouverture", "panelOuverture", new Panel());
            Ouverture.Height = 47;
            string[] NomsJours = new string[] { "lun.", "mar.", "mer.", "jeu.", "ven.", "sam.", "dim." };
            for (int i = 0; i < 7; i++)
            {
                Jours[i] = new CheckBox();
                Jours[i].Text = LoadPack.Translate(NomsJours[i]);
                Jours[i].Name = "checkBoxJour" + i;
                // Boxes sit four per row, 52 px wide: lun. to jeu. at x 0, 52, 104 and 156 on y 0.
                // For i = 5 (sam.), x = 5 % 4 * 52 = 52 and y = 5 / 4 * 24 = 24.
                Jours[i].SetBounds(i % 4 * 52, i / 4 * 24, 52, 22);
                Ouverture.Controls.Add(Jours[i]);
            }
            ConteneurFiche.Place(this, "vContainer", "Général");
        }

        protected override CMetier CreationMetier()
        {
            // Creation runs with a fresh ProgressTraitment context, whereas modification uses the
            // loading reader.
            _MetierMagasin = MetierMagasin.CreateMetierMagasin(new ContexteFrontEnd(new ProgressTraitment()), null, SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set);
            return _MetierMagasin;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The key is passed as text, and Convert.ToString yields an empty string for a null
            // _Reference.
            _MetierMagasin = MetierMagasin.LoadFromMagasin(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null, SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set);
            return _MetierMagasin;
        }

        /// <summary>Les valeurs que CreateMetierMagasin propose (code suivant, pays, monnaie, société, dépôt, ouverture)</summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // Creation displays the proposed values rather than a blank form, so Affiche is needed
            // here as well as after loading.
            Affiche();
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            Affiche();
        }

        void Affiche()
        {
            // Follows the same order as PrepareData, field for field, so a field added to one
            // needs the matching line in the other.
            numericCode.Value = _MetierMagasin.GetMagasinCodeMagasin();
            textBoxNom.Text = _MetierMagasin.GetMagasinNom();
            textBoxAdresse1.Text = _MetierMagasin.GetMagasinAdresse1();
            textBoxAdresse2.Text = _MetierMagasin.GetMagasinAdresse2();
            textBoxAdresse3.Text = _MetierMagasin.GetMagasinAdresse3();
            textBoxCodePostal.Text = _MetierMagasin.GetMagasinCodePostal();
            textBoxVille.Text = _MetierMagasin.GetMagasinVille();
            avPays.ChoixNo = _MetierMagasin.GetMagasinNoPays();
            textBoxMail.Text = _MetierMagasin.GetMagasinMail1();
            textBoxWeb.Text = _MetierMagasin.GetMagasinWeb1();
            textBoxTel1.Text = _MetierMagasin.GetMagasinTel1();
            textBoxTel2.Text = _MetierMagasin.GetMagasinTel2();
            textBoxTel3.Text = _MetierMagasin.GetMagasinTel3();
            textBoxFax.Text = _MetierMagasin.GetMagasinFax();
            avSociete.ChoixNo = _MetierMagasin.GetMagasinNoSociete();
            avMonnaie.ChoixNo = _MetierMagasin.GetMagasinNoMonnaies();
            // Double currency and depot go through helpers on read and on write (Lien in
            // PrepareData). Country, company and currency are copied as they are.
            avDoubleMonnaie.ChoixNo = No(_MetierMagasin.GetMagasinNoMonnaiesSD());
            avDepot.ChoixNo = No(_MetierMagasin.GetMagasinNoMagasinDepot());
            // Bit i of the opening mask checks day i: a value of 31 (bits 0 to 4) checks lun. to
            // ven. and leaves sam. and dim. empty.
            for (int i = 0; i < 7; i++)
                Jours[i].Checked = ((int)_MetierMagasin.GetMagasinJourOuverture() & (1 << i)) != 0;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The (int) cast truncates the decimal Value.
            _MetierMagasin.SetMagasinCodeMagasin((int)numericCode.Value);
            _MetierMagasin.SetMagasinNom(textBoxNom.Text);
            _MetierMagasin.SetMagasinAdresse1(textBoxAdresse1.Text);
            _MetierMagasin.SetMagasinAdresse2(textBoxAdresse2.Text);
            _MetierMagasin.SetMagasinAdresse3(textBoxAdresse3.Text);
            _MetierMagasin.SetMagasinCodePostal(textBoxCodePostal.Text);
            _MetierMagasin.SetMagasinVille(textBoxVille.Text);
            _MetierMagasin.SetMagasinNoPays(avPays.ChoixNo);
            _MetierMagasin.SetMagasinMail1(textBoxMail.Text);
            _MetierMagasin.SetMagasinWeb1(textBoxWeb.Text);
            _MetierMagasin.SetMagasinTel1(textBoxTel1.Text);
            _MetierMagasin.SetMagasinTel2(textBoxTel2.Text);
            _MetierMagasin.SetMagasinTel3(textBoxTel3.Text);
            _MetierMagasin.SetMagasinFax(textBoxFax.Text);
            _MetierMagasin.SetMagasinNoSociete(avSociete.ChoixNo);
            _MetierMagasin.SetMagasinNoMonnaies(avMonnaie.ChoixNo);
            _MetierMagasin.SetMagasinNoMonnaiesSD(Lien(avDoubleMonnaie));
            _MetierMagasin.SetMagasinNoMagasinDepot(Lien(avDepot));
            // The mask is rebuilt from the seven boxes only, so it holds bits 0 to 6. For example,
            // lun. and sam. checked give 1 | 32 = 33, cast to JourBase.
            int Ouvert = 0;
            for (int i = 0; i < 7; i++)
                if (Jours[i].Checked) Ouvert |= 1 << i;
            _MetierMagasin.SetMagasinJourOuverture((JourBase)Ouvert);
        }
    }
}
