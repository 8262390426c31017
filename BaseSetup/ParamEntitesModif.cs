/*
 * Provides the edit forms for companies, shop groups, sales sectors, banks, bank accounts and
 * accounting journals, each built on FicheMetier. Every form lays out its controls in its
 * constructor with Texte, Choix and Champ. Each then follows the same cycle: CreationMetier or
 * ModificationMetier makes or loads the business object and keeps it in a typed field, DataLoaded
 * copies its values into the controls, and PrepareData, after the base call, writes the controls
 * back. ModificationMetier loads by _Reference converted to a string. The forms that have a
 * country field set the default country in their creation hook.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvTextBox;
using DalvaFen;
using InfosReaders;
using LienSGBDM;
using MelnoBex;
using ObnoTor;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'une société (MetierSociete) : coordonnées, pays, exercice et identifiants.
    /// </summary>
    public class ParamSocietesModif : FicheMetier
    {
        /// <summary>
        /// Set by CreationMetier or ModificationMetier. DataLoaded and PrepareData dereference it
        /// without a check.
        /// </summary>
        MetierSociete _MetierSociete = null;
        TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille, textBoxTel1, textBoxFax;
        TextBox textBoxMail, textBoxWeb, textBoxSiret, textBoxOrdreCheque, textBoxAPE, textBoxNAF, textBoxTVA;
        AvRechFile avPays;
        DateTimePicker dateExercice;

        /// <summary>
        /// The base receives the title, 2 and 8, the table name societe and the creation and
        /// modification titles. The fields below use column 0 or 1 and rows 0 to 7.
        /// </summary>
        public ParamSocietesModif()
            : base("Société", 2, 8, "societe", "Création d'une société", "Modification d'une société")
        {
            textBoxNom = Texte(0, 0, "Nom", "textBoxNom", 1);
            textBoxAdresse1 = Texte(0, 1, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = Texte(0, 2, "", "textBoxAdresse2");
            textBoxAdresse3 = Texte(0, 3, "", "textBoxAdresse3");
            textBoxCodePostal = Texte(0, 4, "Code postal", "textBoxCodePostal");
            textBoxVille = Texte(0, 5, "Ville", "textBoxVille");
            avPays = Choix(0, 6, "Pays", "avPays", AvRechFile.table.Pays, 2);
            textBoxTel1 = Texte(0, 7, "Téléphone", "textBoxTel1");
            textBoxFax = Texte(1, 0, "Fax", "textBoxFax");
            textBoxMail = Texte(1, 1, "E-mail", "textBoxMail");
            textBoxWeb = Texte(1, 2, "Site web", "textBoxWeb");
            dateExercice = Champ(1, 3, "Exercice", "dateExercice", new DateTimePicker());
            dateExercice.Format = DateTimePickerFormat.Short;
            textBoxSiret = Texte(1, 4, "Siret", "textBoxSiret");
            textBoxOrdreCheque = Texte(1, 5, "Ordre chèques", "textBoxOrdreCheque");
            textBoxAPE = Texte(1, 6, "Code APE", "textBoxAPE");
            textBoxNAF = Texte(1, 7, "Code NAF", "textBoxNAF");
            // The VAT field goes at row 8, past the rows 0 to 7 that the other fields use, and is
            // placed through Champ with a plain TextBox. The form is then made 26 taller.
            textBoxTVA = Champ(0, 8, "TVA intracom.", "textBoxTVA", new TextBox());
            Height += 26;
        }

        /// <summary>
        /// Both creation hooks return the object to the base and also keep the typed reference that
        /// DataLoaded and PrepareData use.
        /// </summary>
        protected override CMetier CreationMetier() { return _MetierSociete = new MetierSociete(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Only a loaded company gets the cheque-order handler below; a company made by
            // CreationMetier has none attached.
            _MetierSociete = MetierSociete.LoadFromSocietes(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
            // Le changement de l'ordre des chèques, que la société écrit au journal du système
            _MetierSociete.EvLogChangementOrdre += (s, e) => e.RetMessage = LoadResources.LoadPack.StringFormat("Société «{0}» : ordre des chèques «{1}» remplacé par «{2}»", e.RaisonSociale, e.OldOrdre, e.NewOrdre);
            return _MetierSociete;
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // The default country is chosen in the creation hook only. For a loaded company,
            // avPays gets the stored number in DataLoaded.
            FicheCoordonnees.PaysDefaut(avPays);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _MetierSociete.GetSocietesNom();
            textBoxAdresse1.Text = _MetierSociete.GetSocietesAdresse1();
            textBoxAdresse2.Text = _MetierSociete.GetSocietesAdresse2();
            textBoxAdresse3.Text = _MetierSociete.GetSocietesAdresse3();
            textBoxCodePostal.Text = _MetierSociete.GetSocietesCodePostal();
            textBoxVille.Text = _MetierSociete.GetSocietesVille();
            avPays.ChoixNo = _MetierSociete.GetSocietesNoPays();
            textBoxTel1.Text = _MetierSociete.GetSocietesTel1();
            textBoxFax.Text = _MetierSociete.GetSocietesFax();
            textBoxMail.Text = _MetierSociete.GetSocietesMail1();
            textBoxWeb.Text = _MetierSociete.GetSocietesWeb1();
            dateExercice.Value = _MetierSociete.GetSocietesDateExercice();
            textBoxSiret.Text = _MetierSociete.GetSocietesSiret();
            textBoxOrdreCheque.Text = _MetierSociete.GetSocietesOrdreCheque();
            textBoxAPE.Text = _MetierSociete.GetSocietesCodeAPE();
            textBoxNAF.Text = _MetierSociete.GetSocietesCodeNAF();
            textBoxTVA.Text = _MetierSociete.GetSocietesCodeTVAIntraCommunautaire();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierSociete.SetSocietesNom(textBoxNom.Text);
            _MetierSociete.SetSocietesAdresse1(textBoxAdresse1.Text);
            _MetierSociete.SetSocietesAdresse2(textBoxAdresse2.Text);
            _MetierSociete.SetSocietesAdresse3(textBoxAdresse3.Text);
            _MetierSociete.SetSocietesCodePostal(textBoxCodePostal.Text);
            _MetierSociete.SetSocietesVille(textBoxVille.Text);
            _MetierSociete.SetSocietesNoPays(avPays.ChoixNo);
            _MetierSociete.SetSocietesTel1(textBoxTel1.Text);
            _MetierSociete.SetSocietesFax(textBoxFax.Text);
            _MetierSociete.SetSocietesMail1(textBoxMail.Text);
            _MetierSociete.SetSocietesWeb1(textBoxWeb.Text);
            // Only the date part of the picker is stored, so the time of day the control carries
            // is dropped.
            _MetierSociete.SetSocietesDateExercice(dateExercice.Value.Date);
            _MetierSociete.SetSocietesSiret(textBoxSiret.Text);
            _MetierSociete.SetSocietesOrdreCheque(textBoxOrdreCheque.Text);
            _MetierSociete.SetSocietesCodeAPE(textBoxAPE.Text);
            _MetierSociete.SetSocietesCodeNAF(textBoxNAF.Text);
            _MetierSociete.SetSocietesCodeTVAIntraCommunautaire(textBoxTVA.Text);
        }
    }

    /// <summary>
    /// Fiche d'un groupe de magasins (MetierGroupeMagasins) : son libellé et ses magasins, cochés
    /// dans la liste des magasins de la base hors quarantaine.
    /// </summary>
    public class ParamGroupesMagasinsModif : FicheMetier
    {
        MetierGroupeMagasins _MetierGroupeMagasins = null;
        TextBox textBoxLibelle;
        CheckedListBox listMagasins;
        /// <summary>
        /// Shop numbers in the same order as the listMagasins items: item i stands for
        /// _Magasins[i]. DataLoaded and PrepareData rely on this to map between checkbox indices
        /// and shop numbers.
        /// </summary>
        readonly List<long> _Magasins = new List<long>();

        public ParamGroupesMagasinsModif()
            : base("Groupe de magasins", 1, 6, "groupe_magasins", "Création d'un groupe de magasins", "Modification d'un groupe de magasins")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
            listMagasins = Champ(0, 1, "Magasins", "listMagasins", new CheckedListBox(), 2);
            listMagasins.CheckOnClick = true;
            listMagasins.Height = 125;
            // Shops are read from SGBDM.Magasins once, when the form is built, so a shop added
            // afterwards is not in this form's list.
            foreach (InfosMagasin Magasin in SGBDM.Magasins)
            {
                // A quarantined shop is skipped in both lists at once, which keeps the indices
                // aligned; it never appears in the form.
                if (Magasin.EnQuarantaine) continue;
                _Magasins.Add(Convert.ToInt64(Magasin.NoMagasin));
                listMagasins.Items.Add(Magasin.Libelle);
            }
        }

        protected override CMetier CreationMetier() { return _MetierGroupeMagasins = new MetierGroupeMagasins(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierGroupeMagasins = MetierGroupeMagasins.LoadFromGroupeMagasins(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierGroupeMagasins.GetGroupeMagasinsLibelle();
            // Each shown shop is checked when its number is among the group's members. For
            // example, shown numbers [1, 3] and members [3, 2] check only the second item, and
            // member 2 has no item to show.
            List<long> Membres = _MetierGroupeMagasins.GetMagasin();
            for (int i = 0; i < _Magasins.Count; i++)
                listMagasins.SetItemChecked(i, Membres.Contains(_Magasins[i]));
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierGroupeMagasins.SetGroupeMagasinsLibelle(textBoxLibelle.Text);
            List<long> Membres = new List<long>();
            // The member list is rebuilt from the checked items alone, so the example above
            // becomes [3]. A stored member without an item, such as a quarantined shop, is not in
            // the list handed to SetMagasin.
            foreach (int i in listMagasins.CheckedIndices)
                Membres.Add(_Magasins[i]);
            _MetierGroupeMagasins.SetMagasin(Membres);
        }
    }

    /// <summary>
    /// Fiche d'un secteur commercial (MetierSecteurCom) : son libellé et son vendeur.
    /// </summary>
    public class ParamSecteurComModif : FicheMetier
    {
        MetierSecteurCom _MetierSecteurCom = null;
        TextBox textBoxLibelle;
        AvRechFile avVendeur;

        public ParamSecteurComModif()
            : base("Secteur commercial", 1, 2, "secteurcom", "Création d'un secteur commercial", "Modification d'un secteur commercial")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
            avVendeur = Choix(0, 1, "Vendeur", "avVendeur", AvRechFile.table.Vendeur, 2);
        }

        protected override CMetier CreationMetier() { return _MetierSecteurCom = new MetierSecteurCom(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierSecteurCom = MetierSecteurCom.LoadFromSecteurCom(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierSecteurCom.GetSecteurComLibelle();
            avVendeur.ChoixNo = _MetierSecteurCom.GetSecteurComNoVendeur();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierSecteurCom.SetSecteurComLibelle(textBoxLibelle.Text);
            // Whatever number avVendeur holds is written, the same value DataLoaded placed there
            // unless the user picked another vendor.
            _MetierSecteurCom.SetSecteurComNoVendeur(avVendeur.ChoixNo);
        }
    }

    /// <summary>
    /// Fiche d'une banque (MetierBanque) : nom, adresse et pays.
    /// </summary>
    public class ParamBanqueModif : FicheMetier
    {
        MetierBanque _MetierBanque = null;
        TextBox textBoxNom, textBoxAdresse1, textBoxAdresse2, textBoxAdresse3, textBoxCodePostal, textBoxVille;
        AvRechFile avPays;

        public ParamBanqueModif()
            : base("Banque", 1, 7, "banque", "Création d'une banque", "Modification d'une banque")
        {
            textBoxNom = Texte(0, 0, "Nom", "textBoxNom", 1);
            textBoxAdresse1 = Texte(0, 1, "Adresse", "textBoxAdresse1");
            textBoxAdresse2 = Texte(0, 2, "", "textBoxAdresse2");
            textBoxAdresse3 = Texte(0, 3, "", "textBoxAdresse3");
            textBoxCodePostal = Texte(0, 4, "Code postal", "textBoxCodePostal");
            textBoxVille = Texte(0, 5, "Ville", "textBoxVille");
            avPays = Choix(0, 6, "Pays", "avPays", AvRechFile.table.Pays, 2);
        }

        protected override CMetier CreationMetier() { return _MetierBanque = new MetierBanque(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierBanque = MetierBanque.LoadFromBanque(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // As in the company form, only the creation hook sets the default country.
            FicheCoordonnees.PaysDefaut(avPays);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = _MetierBanque.GetBanqueNom();
            textBoxAdresse1.Text = _MetierBanque.GetBanqueAdresse1();
            textBoxAdresse2.Text = _MetierBanque.GetBanqueAdresse2();
            textBoxAdresse3.Text = _MetierBanque.GetBanqueAdresse3();
            textBoxCodePostal.Text = _MetierBanque.GetBanqueCodePostal();
            textBoxVille.Text = _MetierBanque.GetBanqueVille();
            avPays.ChoixNo = _MetierBanque.GetBanqueNoPays();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierBanque.SetBanqueNom(textBoxNom.Text);
            _MetierBanque.SetBanqueAdresse1(textBoxAdresse1.Text);
            _MetierBanque.SetBanqueAdresse2(textBoxAdresse2.Text);
            _MetierBanque.SetBanqueAdresse3(textBoxAdresse3.Text);
            _MetierBanque.SetBanqueCodePostal(textBoxCodePostal.Text);
            _MetierBanque.SetBanqueVille(textBoxVille.Text);
            _MetierBanque.SetBanqueNoPays(avPays.ChoixNo);
        }
    }

    /// <summary>
    /// Fiche d'un compte bancaire (MetierCompteBanque) : sa banque, son nom, sa domiciliation et son RIB.
    /// </summary>
    public class ParamCompteBanqueModif : FicheMetier
    {
        MetierCompteBanque _MetierCompteBanque = null;
        TextBox textBoxNom, textBoxDomiciliation, textBoxCodeBanque, textBoxCodeGuichet, textBoxNumero, textBoxCle;
        AvRechFile avBanque;

        public ParamCompteBanqueModif()
            : base("Compte bancaire", 1, 7, "comptebanque", "Création d'un compte bancaire", "Modification d'un compte bancaire")
        {
            // The bank is picked first, at row 0, from the Banque table, and its number is what
            // PrepareData stores with SetCompteBanqueNoBanque.
            avBanque = Choix(0, 0, "Banque", "avBanque", AvRechFile.table.Banque, 2);
            textBoxNom = Texte(0, 1, "Nom", "textBoxNom", 1);
            textBoxDomiciliation = Texte(0, 2, "Domiciliation", "textBoxDomiciliation");
            textBoxCodeBanque = Texte(0, 3, "Code banque", "textBoxCodeBanque");
            textBoxCodeGuichet = Texte(0, 4, "Code guichet", "textBoxCodeGuichet");
            textBoxNumero = Texte(0, 5, "N° de compte", "textBoxNumero");
            textBoxCle = Texte(0, 6, "Clé RIB", "textBoxCle");
        }

        protected override CMetier CreationMetier() { return _MetierCompteBanque = new MetierCompteBanque(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierCompteBanque = MetierCompteBanque.LoadFromCompteBanque(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            avBanque.ChoixNo = _MetierCompteBanque.GetCompteBanqueNoBanque();
            textBoxNom.Text = _MetierCompteBanque.GetCompteBanqueNom();
            textBoxDomiciliation.Text = _MetierCompteBanque.GetCompteBanqueDomiciliation();
            textBoxCodeBanque.Text = _MetierCompteBanque.GetCompteBanqueCodeBanque();
            textBoxCodeGuichet.Text = _MetierCompteBanque.GetCompteBanqueCodeGuichet();
            textBoxNumero.Text = _MetierCompteBanque.GetCompteBanqueNumeroCompte();
            textBoxCle.Text = _MetierCompteBanque.GetCompteBanqueCleRib();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierCompteBanque.SetCompteBanqueNoBanque(avBanque.ChoixNo);
            _MetierCompteBanque.SetCompteBanqueNom(textBoxNom.Text);
            _MetierCompteBanque.SetCompteBanqueDomiciliation(textBoxDomiciliation.Text);
            _MetierCompteBanque.SetCompteBanqueCodeBanque(textBoxCodeBanque.Text);
            _MetierCompteBanque.SetCompteBanqueCodeGuichet(textBoxCodeGuichet.Text);
            _MetierCompteBanque.SetCompteBanqueNumeroCompte(textBoxNumero.Text);
            _MetierCompteBanque.SetCompteBanqueCleRib(textBoxCle.Text);
        }
    }

    /// <summary>
    /// Fiche d'un journal de comptabilité (MetierCptJournal) : son code, son type, et le magasin (avec
    /// sa caisse, -1 pour toutes) ou la société qu'il tient.
    /// </summary>
    public class ParamJournalModif : FicheMetier
    {
        MetierCptJournal _MetierCptJournal = null;
        TextBox textBoxCode;
        /// <summary>
        /// avType lists JournauxCompta values and avNiveau lists LienCompte values; the constructor
        /// sets both by assembly-qualified enum type name.
        /// </summary>
        AvComboBoxEnum avType, avNiveau;
        /// <summary>
        /// Searches shops or companies depending on avNiveau; the constructor starts it on the shop
        /// table.
        /// </summary>
        AvRechFile avLieu;
        NumericUpDown numericCaisse;

        public ParamJournalModif()
            : base("Journal de comptabilité", 1, 5, "cpt_journal", "Création d'un journal de comptabilité", "Modification d'un journal de comptabilité")
        {
            textBoxCode = Texte(0, 0, "Journal", "textBoxCode", 1);
            avType = Champ(0, 1, "Type", "avType", new AvComboBoxEnum());
            avType.DropDownStyle = ComboBoxStyle.DropDownList;
            avType.Enumeration = "DalvaFen.JournauxCompta, DalvaFen";
            avNiveau = Champ(0, 2, "Niveau", "avNiveau", new AvComboBoxEnum());
            avNiveau.DropDownStyle = ComboBoxStyle.DropDownList;
            avNiveau.Enumeration = "DalvaFen.LienCompte, DalvaFen";
            avLieu = Choix(0, 3, "Magasin", "avLieu", AvRechFile.table.Magasin, 2);
            numericCaisse = Champ(0, 4, "Caisse", "numericCaisse", new NumericUpDown());
            // The range starts at -1 so that the all-tills value fits, and a creation form starts
            // on that value.
            numericCaisse.Minimum = -1;
            numericCaisse.Maximum = 1000;
            // Runs on every selection change of avNiveau, including those made in code by
            // OnOpeningCreation and DataLoaded when they change the index.
            avNiveau.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                // Le choix vidé quand sa table change : un numéro de société n'est jamais gardé pour un magasin
                bool Magasin = avNiveau.SelectedItem is LienCompte && (LienCompte)avNiveau.SelectedItem == LienCompte.Magasin;
                avLieu.ResetObject();
                // The is test makes a null or non-LienCompte selection count as not Magasin. Such
                // a selection therefore switches the search to the Société table and disables the
                // caisse field.
                avLieu.TableToUse = Magasin ? AvRechFile.table.Magasin : AvRechFile.table.Société;
                numericCaisse.Enabled = Magasin;
            };
        }

        protected override CMetier CreationMetier() { return _MetierCptJournal = new MetierCptJournal(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierCptJournal = MetierCptJournal.LoadFromMetierCptJournal(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // Selecting Magasin fires the handler when the index changes, which sets the shop
            // table and enables caisse. The caisse then starts at -1.
            avNiveau.SelectedItem = LienCompte.Magasin;
            numericCaisse.Value = -1;
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxCode.Text = _MetierCptJournal.GetCptJournalCodeJournal();
            avType.SelectedItem = _MetierCptJournal.GetCptJournalType();
            // The level is set before the place number because the handler it can fire calls
            // ResetObject, which would clear a number set earlier.
            avNiveau.SelectedItem = _MetierCptJournal.IsSociete() ? LienCompte.Societe : LienCompte.Magasin;
            // The number comes from the company or shop field chosen by IsSociete, the same test
            // that picked the level just above.
            avLieu.ChoixNo = No(_MetierCptJournal.IsSociete() ? _MetierCptJournal.GetCptJournalNoSociete() : _MetierCptJournal.GetCptJournalNoMagasin());
            // For a company journal the caisse is not read, so the field keeps its previous value
            // and stays disabled by the handler.
            if (_MetierCptJournal.IsMagasin())
                numericCaisse.Value = _MetierCptJournal.GetCptJournalCaisse();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierCptJournal.SetCptJournalCodeJournal(textBoxCode.Text);
            // The type is cast from the selected item, so a value must be chosen in avType for the
            // cast to succeed.
            _MetierCptJournal.SetCptJournalType((JournauxCompta)avType.SelectedItem);
            // A company journal stores only the company number. The shop number and caisse are
            // written only on the shop branch, with the caisse cast to int from its -1 to 1000
            // range.
            if ((LienCompte)avNiveau.SelectedItem == LienCompte.Societe)
                _MetierCptJournal.SetCptJournalNoSociete(avLieu.ChoixNo);
            else
            {
                _MetierCptJournal.SetCptJournalNoMagasin(avLieu.ChoixNo);
                _MetierCptJournal.SetCptJournalCaisse((int)numericCaisse.Value);
            }
        }
    }
}
