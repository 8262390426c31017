/*
 * Three record forms (currency, country, postal code) and a list of a currency's parities. Each
 * form keeps its business object in a field that is set only by CreationMetier or
 * ModificationMetier. DataLoaded copies that object into the controls, and PrepareData copies the
 * controls back, so both depend on one of the first two having run. The currency form opens
 * ParamParites with its own reference, and the list passes that number on to each parity it
 * creates.
 */
using System;
using System.Windows.Forms;
using AvTextBox;
using Listes;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Parités d'une monnaie (fiche ParamPariteModif, la monnaie donnée en contexte à sa création),
    /// ouvertes par la fiche de la monnaie.
    /// </summary>
    public class ParamParites : ParamListe
    {
        /// <summary>
        /// The currency number filters the list and is also the context for new parities.
        /// </summary>
        public ParamParites(long NoMonnaies)
        {
            Decrit("parites", "no_parites", "BaseSetup.ParamPariteModif, BaseSetup", "Fenêtre des parités", "Gérer ici les parités de la monnaie.", IOLicence.CSTRights.Params_WriteMonnaies,
                "date_validite", "A partir de", "parite", "Parité");
            // NoMonnaies is a long, so the appended filter contains only digits, for example
            // "no_monnaies = 12".
            browse.SqlAddWhere = "no_monnaies = " + NoMonnaies;
            // On creation the browse context carries the currency number as text, so a new parity
            // is tied to the currency whose list is open.
            browse.EventCreation += delegate(object sender, BrowseEventDataArgs e) { e.BrowseContext = NoMonnaies.ToString(); };
        }
    }

    /// <summary>
    /// Fiche d'une monnaie (MetierMonnaies) : nom, symbole, code international numérique et parités
    /// multiples ; « Parités » ouvre ses parités une fois la monnaie enregistrée.
    /// </summary>
    public class ParamMonnaiesModif : FicheMetier
    {
        MetierMonnaies _MetierMonnaies = null;
        TextBox textBoxNom, textBoxSymbole, textBoxCode;
        CheckBox checkMultiParite;
        MelnoBex.VButton buttonParites;

        public ParamMonnaiesModif()
            : base("Monnaie", 1, 5, "monnaies", "Création d'une monnaie", "Modification d'une monnaie")
        {
            textBoxNom = Texte(0, 0, "Nom", "textBoxNom", 1);
            textBoxSymbole = Texte(0, 1, "Symbole", "textBoxSymbole");
            textBoxCode = Texte(0, 2, "Code", "textBoxCode", 2);
            checkMultiParite = Champ(0, 3, "Multi parités", "checkMultiParite", new CheckBox());
            buttonParites = Champ(0, 4, "", "buttonParites", new MelnoBex.VButton());
            buttonParites.Text = LoadPack.Translate("Parités...");
            buttonParites.Height = 24;
            // The button stays disabled until DataLoaded runs, because the click handler needs
            // _Reference for the currency.
            buttonParites.Enabled = false;
            buttonParites.Click += delegate(object sender, EventArgs e)
            {
                // _Reference is converted to a long, which is the number ParamParites filters and
                // creates parities by.
                ParamParites Parites = new ParamParites(Convert.ToInt64(_Reference));
                // Making this form's window the owner ties the parity list to the currency window
                // that opened it.
                Parites.Owner = FindForm();
                Parites.ShowOwned();
            };
        }

        /// <summary>
        /// The assignment inside the return stores the new object for DataLoaded and PrepareData.
        /// </summary>
        protected override CMetier CreationMetier() { return _MetierMonnaies = new MetierMonnaies(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The currency is loaded by its reference, converted to text, through a context built
            // from the form's reader.
            return _MetierMonnaies = MetierMonnaies.LoadFromMonnaies(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            // The base class handles its part of the load first, then each control receives its
            // field.
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _MetierMonnaies.GetMonnaiesNom();
            textBoxSymbole.Text = _MetierMonnaies.GetMonnaiesSymbole();
            textBoxCode.Text = _MetierMonnaies.GetMonnaiesCodeInt();
            checkMultiParite.Checked = _MetierMonnaies.GetMonnaiesMultiParite();
            // Enabling the button here lets parities be opened once a currency is loaded.
            buttonParites.Enabled = true;
        }

        protected override void PrepareData()
        {
            // The base preparation runs first, then each control's value is written into the
            // business object.
            base.PrepareData();
            _MetierMonnaies.SetMonnaiesNom(textBoxNom.Text);
            _MetierMonnaies.SetMonnaiesSymbole(textBoxSymbole.Text);
            _MetierMonnaies.SetMonnaiesCodeInt(textBoxCode.Text);
            _MetierMonnaies.SetMonnaiesMultiParite(checkMultiParite.Checked);
        }
    }

    /// <summary>
    /// Fiche d'un pays (MetierPays) : son nom, sa province et son code ISO.
    /// </summary>
    public class ParamPaysModif : FicheMetier
    {
        MetierPays _MetierPays = null;
        TextBox textBoxPays, textBoxProvince, textBoxCodeISO;

        public ParamPaysModif()
            : base("Pays", 1, 3, "pays", "Création d'un pays", "Modification d'un pays")
        {
            textBoxPays = Texte(0, 0, "Pays", "textBoxPays", 1);
            textBoxProvince = Texte(0, 1, "Province", "textBoxProvince");
            textBoxCodeISO = Texte(0, 2, "Code ISO", "textBoxCodeISO");
            // The ISO code box accepts at most five typed characters.
            textBoxCodeISO.MaxLength = 5;
        }

        protected override CMetier CreationMetier() { return _MetierPays = new MetierPays(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // A country is loaded by its reference, the same way as a currency.
            return _MetierPays = MetierPays.LoadFromPays(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxPays.Text = _MetierPays.GetPaysPays();
            textBoxProvince.Text = _MetierPays.GetPaysProvince();
            textBoxCodeISO.Text = _MetierPays.GetPaysCodeISO();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierPays.SetPaysPays(textBoxPays.Text);
            _MetierPays.SetPaysProvince(textBoxProvince.Text);
            // The ISO text is saved exactly as typed, within the five-character limit set on the
            // box.
            _MetierPays.SetPaysCodeISO(textBoxCodeISO.Text);
        }
    }

    /// <summary>
    /// Fiche d'un code postal (MetierCodePostal) : code, ville, lieu-dit, pays, bureau distributeur et
    /// coordonnées (vides : non géocodé).
    /// </summary>
    public class ParamCPModif : FicheMetier
    {
        MetierCodePostal _MetierCodePostal = null;
        TextBox textBoxCode, textBoxVille, textBoxLieudit, textBoxLatitude, textBoxLongitude;
        AvRechFile avPays;
        CheckBox checkBureau;

        public ParamCPModif()
            : base("Code postal", 1, 7, "code_postal", "Création d'un code postal", "Modification d'un code postal")
        {
            textBoxCode = Texte(0, 0, "Code postal", "textBoxCode", 2);
            textBoxVille = Texte(0, 1, "Ville", "textBoxVille", 1);
            textBoxLieudit = Texte(0, 2, "Lieu-dit", "textBoxLieudit");
            // The country field is a lookup on the country table, and it holds the country's
            // number.
            avPays = Choix(0, 3, "Pays", "avPays", AvRechFile.table.Pays, 3);
            checkBureau = Champ(0, 4, "Bureau", "checkBureau", new CheckBox());
            textBoxLatitude = Texte(0, 5, "Latitude", "textBoxLatitude", 4);
            textBoxLongitude = Texte(0, 6, "Longitude", "textBoxLongitude", 5);
        }

        protected override CMetier CreationMetier() { return _MetierCodePostal = new MetierCodePostal(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierCodePostal = MetierCodePostal.LoadFromCodePostal(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // A new postal code starts with the default country that FicheCoordonnees places in
            // the lookup.
            FicheCoordonnees.PaysDefaut(avPays);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxCode.Text = _MetierCodePostal.GetCodePostalCodePostal();
            textBoxVille.Text = _MetierCodePostal.GetCodePostalVille();
            textBoxLieudit.Text = _MetierCodePostal.GetCodePostalLieudit();
            // The lookup is set from the stored country number and shows that country.
            avPays.ChoixNo = _MetierCodePostal.GetCodePostalNoPays();
            checkBureau.Checked = _MetierCodePostal.GetCodePostalBureau();
            // Convert.ToString gives an empty string for a null value, so an absent coordinate
            // shows as an empty box, and Coordonnee turns it back into null on save.
            textBoxLatitude.Text = Convert.ToString(_MetierCodePostal.GetCodePostalLatitude(), LoadPack.CurrentCulture);
            textBoxLongitude.Text = Convert.ToString(_MetierCodePostal.GetCodePostalLongitude(), LoadPack.CurrentCulture);
        }

        /// <summary>Une coordonnée vide est absente (null)</summary>
        static object Coordonnee(TextBox Saisie)
        {
            decimal Valeur;
            // Parsing uses the current culture, so under a French culture "45,75" gives 45.75m.
            // Empty text fails to parse and gives null, and so does any other text that is not a
            // number, such as "abc". The user gets no error in either case.
            return decimal.TryParse(Saisie.Text, System.Globalization.NumberStyles.Number, LoadPack.CurrentCulture, out Valeur) ? Valeur : null;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierCodePostal.SetCodePostalCodePostal(textBoxCode.Text);
            _MetierCodePostal.SetCodePostalVille(textBoxVille.Text);
            _MetierCodePostal.SetCodePostalLieudit(textBoxLieudit.Text);
            // The country number from the lookup is written as it stands.
            _MetierCodePostal.SetCodePostalNoPays(avPays.ChoixNo);
            _MetierCodePostal.SetCodePostalBureau(checkBureau.Checked);
            // Each coordinate goes through Coordonnee, so the object receives either a decimal or
            // null, never the raw text.
            _MetierCodePostal.SetCodePostalLatitude(Coordonnee(textBoxLatitude));
            _MetierCodePostal.SetCodePostalLongitude(Coordonnee(textBoxLongitude));
        }
    }
}
