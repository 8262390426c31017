/*
 * Edits one customer member and its family record (address, phones, key dates, criteria, sex,
 * mailing consent, photo, card type) inside a record form built on RecordTClassWrite. In creation,
 * CreationTClassWrite returns a new family at once, and an asynchronous read of the card type's
 * options then fills the controls with defaults and copies them back through Implementation. In
 * modification, ModificationTClassWrite loads the family around the member named by _Reference,
 * and DataLoaded fills the controls from it. CheckData validates the entries, and Implementation
 * copies every control into _FamilleClient and the selected member, building the first card in
 * creation and queuing an insert for a postcode and town not yet in code_postal. _FamilleClient,
 * _Membre, _OptionCarteSelect, _No_Carte and _CodeBarreCarte carry state between these overrides
 * and the event handlers, and after a creation the AfterCreation handler may start a background
 * label print for the new card.
 */
using System;
using System.IO;
using System.Drawing ;
using System.Data;
using System.Data.Odbc ;
using System.Collections.Generic;
using System.Windows.Forms;
using DesignProgress;
using System.Text;

using Browse;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL; 


using Templates;
using TemplateObjet;
using logger; 
using PlugIns;
using AvTextBox;
using LoadResources;
using ObnoTor; 
using GestionBase;
using GestionBase.Carte;
using SerialiseurOption = GestionBase.Carte.SerialiseurOption;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;

using MelnoBex;
using AvControl;

using LienSGBDM;
using LienSGBDM.UIs;
using DalvaFen;
using ObnoTor.FormFlottante;
using TemplateRecord;
using Listes;
using IOLicence;


using SqlPhotosCollection;
using Filters;


using Port;
using RepClient;
using IDirect=ImpressionDirect;
using ImpressionDirect;

using Parametre;
using TemplateObjet.API;
using System.ComponentModel;

namespace Clients 
{
	/// <summary>
	/// Description résumée de clients_modif.
	/// </summary>
	public partial class ClientsModif :  RecordTClassWrite
	{	
		/// <summary>
		/// Upper bound for the three day fields. The day handlers only raise a warning hot spot
		/// above it and leave the value as typed.
		/// </summary>
		public const int MaxDay = 31; //jour le plus grand
		/// <summary>
		/// Lowest year the year handlers accept without a warning. Zero means "not set" and is
		/// skipped before this bound is tested, so 0 never warns.
		/// </summary>
		public const int MinYear = 1850; //année la plus petite
		/// <summary>
		/// Message identifier that the day and year handlers pass to VCtrlHotSpot.
		/// </summary>
		public const int MsgError = 150994952;//Valeur incorrecte

        #region Designer
        private ConteneurTabForm vTabFormConteneur;
        private SchemaTextBox vTextBoxPrenom;
        private VLabel vLabelPrenom;
        private SchemaTextBox vTextBoxNom;
        private VLabel vLabelNom;
        private SchemaTextBox vTextBoxIdent;
        private VLabel vLabelIdent;
        private VLabel vLabelPays;
        private SchemaTextBox vTextBoxAdr3;
        private SchemaTextBox vTextBoxAdr2;
        private SchemaTextBox vTextBoxAdr1;
        private VLabel vLabelCP;
        private VLabel vLabelAdresse;
        private VGroupBox vGroupBoxInfosComp;
        private VLabel vLabelTel;
        private VLabel vLabelTel2;
        private VLabel vLabelNee;
        private SchemaNumericUpDown vNumericUpDownCrit3;
        private VLabel vLabelEvt1;
        private VLabel vLabelEvt2;
        private VRadioButton vRadioButtonFemme;
        private VRadioButton vRadioButtonInconnu;
        private VRadioButton vRadioButtonHomme;
        private VGroupBox vGroupBoxCoordTel;
        private SchemaTextBox vTextBoxEMail;
        private VLabel vLabelEMail;
        private VLabel vLabelAge;
        private VLabel vLabelTel3;
        private VGroupBox vGroupBoxCoord;
        private VGroupBox vGroupBoxSexe;
        private VLabel vLabelMagasin;
        private SchemaTextBox vTextBoxCodeClient;
        private VLabel vLabelCodeClient;
        private VLabel vLabelDateCrea;
        private AvRechFile avRechercheMagasin;
        /// <summary>
        /// Container handed to the four FileSchema components that InitializeComponent creates
        /// (SchemaAdresses, TableSchemaFamilleClient, fileCode_Postal and fileCode).
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VButton vButtonCheckNames;
        private AvRechFile avPays1;
        private SchemaNumericUpDown vNumericUpDownAA3;
        private SchemaNumericUpDown vNumericUpDownJJ3;
        private SchemaNumericUpDown vNumericUpDownAA2;
        private SchemaNumericUpDown vNumericUpDownJJ2;
        private SchemaNumericUpDown vNumericUpDownAA1;
        private SchemaNumericUpDown vNumericUpDownJJ1;
        private SchemaNumericUpDown vNumericUpDownCrit1;
        private SchemaNumericUpDown vNumericUpDownCrit2;
        private VLabel vLabelFax;
        private FileSchema TableSchemaFamilleClient;
        private AvDate avDateCrea;
        private VNumericUpDown vNumericUpDownAge;
        private VTabPage vTabPage1;
        private VGroupBox vGroupBoxCriteres;
        private Diaporama diaporama1;
        private AvComboMonth avComboMonthMM1;
        private AvComboMonth avComboMonthMM2;
        private AvComboMonth avComboMonthMM3;
        private VLabel vLabelTypeClient;
        private AvComboBoxEnum vCombTypeClient;
        private VGroupBox vGroupMain;
        private VLabel vLabelCrit3;
        private VLabel vLabelCrit2;
        private VLabel vLabelCrit1;
        internal VCheckBox vCheckCompte;
        private VCheckBox vCheckBoxMailing;
        private VGroupBox vGroupeCarte;
        private AvRechFile avRechFileCarte;
        /// <summary>
        /// Binds the three address lines, the fax and the "other" phone to the adresses table. The
        /// mobile and office phones are bound to TableSchema instead.
        /// </summary>
        private FileSchema SchemaAdresses;
        private VSplitContainer vSplitContainer1;
        private AvPhone avPhoneFax;
        private AvPhone avPhoneTelPortable;
        private AvPhone avPhoneTelBureau;
        private AvPhone avPhoneTelAutre;
        /// <summary>
        /// Schema on table "code", used only by the customer code box.
        /// </summary>
        private FileSchema fileCode;
        private BrowseColumnHeader browseColumnHeaderCP;
        private BrowseColumnHeader browseColumnHeaderVille;
        private FileSchema fileCode_Postal;
        private BrowseColumnHeader browseColumnHeaderVil;
        private BrowseColumnHeader browseColumnHeaderCode;
        private BrowseColumnHeader browseColumnHeaderCPCP;
        private BrowseColumnHeader browseColumnHeaderCPVille;
        private BrowseColumnHeader browseColumnHeaderVilleCP;
        private BrowseColumnHeader browseColumnHeaderVilleVille;
        private AvRechFile avRechFileCPVille;
        private BrowseColumnHeader browseColumnHeaderCPVilleCP;
        private BrowseColumnHeader browseColumnHeaderCPVilleVille;
        #endregion

        #region Public Accessor
        public string Reference 
        {
            // Returns null when _Reference does not hold a string.
            get { return _Reference as string; }
        }
        #endregion

        #region Ctor
		/// <summary>
		/// Field initializers run before this body, so _No_Carte already holds
		/// OptionClient.CarteDefaut here. The creation date and customer code start disabled, and
		/// CreationTClassWrite or SetBrowseContext may enable the code box again. The two event
		/// labels take their captions from the current user's settings.
		/// </summary>
		public ClientsModif():
            base()
		{
            // La méthode d'appel est requise pour la prise en charge du Concepteur Windows Forms 
            //
            InitializeComponent();

            //
            // Code de constructeur ajouté après l'appel InitializeComponent
            //
            avDateCrea.Enabled = false;
            vTextBoxCodeClient.Enabled = false;
            vLabelEvt1.Text = Parametre.CurrentUser.Params.Comportement.EvtClient1;
            vLabelEvt2.Text = Parametre.CurrentUser.Params.Comportement.EvtClient2;
            // Opening is refused with an exception when no default card type is configured,
            // because _No_Carte starts from it and CreationTClassWrite queries its options. The
            // next test does the same for the default country, which reader_DatasReady puts into
            // avPays1.
            if (OptionClient.CarteDefaut == "")
                throw new UEG_Exception(150994989, LoadPack.Translate("la carte de fidèlité"));
            if (Parametre.CurrentUser.Params.Comportement.PaysDefaut == "")
                throw new UEG_Exception(150994989, LoadPack.Translate("le pays"));

            // The postcode/town search box is set up in code: it searches code_poste and ville in
            // code_postal and uses no_code_postal as its internal reference. Text typed without
            // picking a row is parsed later, by CheckData and Implementation, as "postcode town".
            avRechFileCPVille.Champ = "code_poste, ville";
            avRechFileCPVille.BaseModifier = "BaseSetup.ParamCP,BaseSetup";
            avRechFileCPVille.RefInterne = "no_code_postal";
            avRechFileCPVille.Table = "code_postal";
            avRechFileCPVille.ProStyle = ProcedureFormatage.PCodePostal;

        }
		#endregion

		#region Tclasswrite management
        /// <summary>
        /// Premier methode appeleé pour recuperer le nom de la table cible à ajouté/modifier
        /// </summary>
        /// <returns></returns>
		protected override string GetSQLTableName()
		{
			// Same table as TableSchema in the designer, to which the member-bound controls are
			// tied.
			return "membre";
		}
        /// <summary>
        /// Appellé par le constructeur lorsque l'on a demander à créer
        /// </summary>
        /// <returns></returns>
        /// 
		protected override GestionBase.ClassWrite.TClassWrite CreationTClassWrite()
		{
            // Returns the new family immediately. The controls are filled later by
            // reader_DatasReady, once the read below completes, so nothing in this method can rely
            // on _OptionCarteSelect.
            _FamilleClient = TFamilleClient.CreateFamilleClient();
            // on recupere l'option par défaut des clients
            // on recupere le type de la carte à edité
            SQLReader sqlReader = new SQLReader(string.Format("SELECT paramobject FROM typecarte WHERE no_typecarte = '{0}'", StringSQL.AddSlash(_No_Carte)));
            sqlReader.DatasReady += new LienSGBDM.SQLReader.DataReadyEventHandler(reader_DatasReady);
            // on le lit de maniere asyncrone, donc on recuperer l'event onDatasReady si besoin cf RecordTClassWrite.AsynCreateTClassWrite
            sqlReader.BeginExecute(this.FindForm());
            // A customer code can be typed only when barcode entry is on and no barcode came from
            // the browse through SetBrowseContext. Otherwise the browse barcode, if any, is used
            // as is.
            if (OptionClient.SaisieCodeBarre && _CodeBarreCarte == "")
                vTextBoxCodeClient.Enabled = true;
            else
                vTextBoxCodeClient.Enabled = false;
            return _FamilleClient;
		}
        /// <summary>
        /// lecture de l'option de la carte par défaut puis initialisation des champs du nouveau client
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private void reader_DatasReady(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // If the card type has no row, the exception stops everything below. The controls then
            // keep their designer values and _FamilleClient receives no copy of them.
            if (!SqlDataResult.DataReader.Read())
                throw new UEG_Exception(16777257);

            Reader.CancelCheck();
            // The first column holds an XML-serialized options object, and only its OptionCarte
            // part is kept. Implementation passes it to ModifCarte.Create when it builds the first
            // card.
            _OptionCarteSelect = SerialiseurOption.LoadFromXML(SqlDataResult.DataReader.GetString(0)).OptionCarte;

            // Presets: the country comes from the user settings, the shop from the current
            // replication token (with AucunFiltre set before the choice), and the ident and
            // barcode from the customer options and the browse.
            avPays1.Choix = Parametre.CurrentUser.Params.Comportement.PaysDefaut;
            avRechercheMagasin.AucunFiltre = true;
            avRechercheMagasin.Choix = SGBDM.Replicateur.CurrentToken.NoMagasin;
            vTextBoxIdent.Text = OptionClient.IdentDefaut;
            // Selecting the default ident means the first keystroke replaces it.
            vTextBoxIdent.SelectAll();
            vTextBoxCodeClient.Text = _CodeBarreCarte;
            // Any unexpected default falls through to Inconnu. Checking Homme or Femme fires their
            // CheckedChanged handlers, but those write an ident only when the box is empty, so
            // they fill in "M." or "Mme" only if IdentDefaut was empty.
            switch (OptionClient.SexeDefaut)
            {
                case Sexe.HOMME : vRadioButtonHomme.Checked = true; break;
                case Sexe.FEMME : vRadioButtonFemme.Checked = true; break;
                case Sexe.INCONNU :
                default:
                    vRadioButtonInconnu.Checked = true; break;
            }
            vCombTypeClient.SelectedItem = OptionClient.TypeClient;
            vCheckCompte.Checked = (OptionClient.TypeCompte == TypeCompte.SINGLE);
            vCheckBoxMailing.Checked = OptionClient.Mailing;
            avRechFileCarte.Choix = _No_Carte;
            avComboMonthMM1.Value = 0;
            avComboMonthMM2.Value = 0;
            avComboMonthMM3.Value = 0;
            // The order matters. Implementation first copies these defaults into _FamilleClient
            // and sets _Membre, which CheckData's barcode test reads. ForceNew is called on the
            // populated family, and only then is the tab container told that the context changed.
            Implementation(_FamilleClient);
            _FamilleClient.ForceNew();
            vTabFormConteneur.PublishContextChanged(this);
        }
        /// <summary>
        /// passe en argument la reference passé lors de la demande de modification
        /// </summary>
        protected override GestionBase.ClassWrite.TClassWrite ModificationTClassWrite(SQLDirectReader LoadingTraitment)
        {
            // Loads the whole family that contains the member _Reference. That member is kept in
            // _Membre for CheckData and Implementation, and the family is returned as the record
            // to write.
            _FamilleClient = TFamilleClient.CreateFamilleClientToMembre(_Reference as string, LoadingTraitment);
            _Membre = _FamilleClient.Membres.RetClassWrite(_Reference as string);
            return _FamilleClient;
        }
        /// <summary>
        /// definition du titre de la fenetre en mode creation
        /// </summary>
        /// <returns></returns>
        protected override string GetTitleOnCreate()
		{
            // Side effect: this enables the maximize box on the host form, so ParentForm must
            // already exist when the title is requested.
            ParentForm.MaximizeBox = true;
			return LoadPack.Translate("Création d'un client");
		}
        /// <summary>
        /// definition du titre de la fenetre en mode modification
        /// </summary>
        /// <returns></returns>
        protected override string GetTitleOnUpdate()
        {
            // Same side effect on the host form as in GetTitleOnCreate.
            ParentForm.MaximizeBox = true;
            return LoadPack.Translate("Modification d'un client");
        }
		#endregion

        #region WinFormControl
        /// <summary>
        /// Maps a typed title, compared in upper case, to the sex. M, MR, M. and MR. select Homme.
        /// MME, MLLE, MRS and MISS, with or without a trailing dot, select Femme. Anything else,
        /// including an empty box, selects Inconnu. For example, "mme." becomes "MME." and checks
        /// Femme. The ident is not empty at this point for Homme or Femme, so their CheckedChanged
        /// handlers leave it alone.
        /// </summary>
        private void vTextBoxIdent_Leave(object sender, EventArgs e)
        {
            switch (vTextBoxIdent.Text.ToUpper())
            {
                case "M":
                case "MR":
                case "M.":
                case "MR.":
                    vRadioButtonHomme.Checked = true;
                    break;
                case "MME":
                case "MLLE":
                case "MRS":
                case "MISS":
                case "MME.":
                case "MLLE.":
                case "MRS.":
                case "MISS.":
                    vRadioButtonFemme.Checked = true;
                    break;
                default:;
                    vRadioButtonInconnu.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// When both names are blank, only a hot spot is shown on the first-name box. Otherwise a
        /// VerifNoms window, owned by this form's window, opens with the current names and reports
        /// back through NewVerifNoms_FormClosing.
        /// </summary>
        private void vButtonCheckNames_Click(object sender, EventArgs e)
        {
            if (vTextBoxNom.Text.Trim() == "" && vTextBoxPrenom.Text.Trim() == "")
                new VCtrlHotSpot(vTextBoxPrenom, 150994945);
            else
            {
                VerifNoms VerifyWindow = new VerifNoms(vTextBoxNom.Text, vTextBoxPrenom.Text);
                VerifyWindow.FormClosing += new FormClosingEventHandler(NewVerifNoms_FormClosing);
                VerifyWindow.Owner = GetWindow();
                VerifyWindow.ShowOwned();
            }
        }

        /// <summary>
        /// Whenever the check window closes, both name boxes take its NomToSend and PrenomToSend
        /// values, replacing what was typed.
        /// </summary>
        private void NewVerifNoms_FormClosing(object sender, FormClosingEventArgs e)
        {
            vTextBoxNom.Text = ((VerifNoms)sender).NomToSend;
            vTextBoxPrenom.Text = ((VerifNoms)sender).PrenomToSend;

        }
#endregion


        /// <summary>
        /// methode appellé lors de la validation du formulaire, doit vérifier les informations saisie pour qu'elle aient un sens métier
        /// </summary>
        /// <returns>true si tout est OK</returns>
        protected override bool CheckData()
        {
            // RetValue only ever goes from true to false, so every failing field gets its hot spot
            // in a single pass instead of the check stopping at the first error.
            bool RetValue = true;

            // vérifications
            if (vTextBoxNom.Text == "")
            {
                new VCtrlHotSpot(vTextBoxNom, 150994945);
                RetValue = false;
            }

            // Years are optional: 0 passes, and any other value below 1901 fails. For example,
            // 1899 fails, while 0 and 1901 pass. The same rule applies to the two event years
            // below.
            if (vNumericUpDownAA1.Value < 1901 && vNumericUpDownAA1.Value != 0)
            {
                new VCtrlHotSpot(vTextBoxNom, 150994997);
                RetValue = false;
            }
            if (vNumericUpDownAA2.Value < 1901 && vNumericUpDownAA2.Value != 0)
            {
                new VCtrlHotSpot(vTextBoxNom, 150994997);
                RetValue = false;
            }
            if (vNumericUpDownAA3.Value < 1901 && vNumericUpDownAA3.Value != 0)
            {
                new VCtrlHotSpot(vTextBoxNom, 150994997);
                RetValue = false;
            }
            // The country, shop and card type must each hold an existing choice. A failure in any
            // of them fails the whole check.
            if (!avPays1.CheckMustExist(true))
                RetValue = false;
            if(!avRechercheMagasin.CheckMustExist(true))
                RetValue = false;
            if (!avRechFileCarte.CheckMustExist(true))
                RetValue = false;

            // The typed customer code is checked only when barcode entry is on and
            // _Membre.ReadOk() is false, and an empty code is accepted. A non-empty code must pass
            // Ean13.Numeric and then Ean13.VerificationKey, the EAN-13 key test; failing either
            // one puts a hot spot on the code box.
            if (OptionClient.SaisieCodeBarre && !_Membre.ReadOk())
            {
                if (vTextBoxCodeClient.Text != "")
                {
                    //on test le code barre saisie
                    if (Ean13.Numeric(vTextBoxCodeClient.Text))
                    {
                        //on verifie la validité et on signal qu'il est faux si il l'est
                        if (!Ean13.VerificationKey(vTextBoxCodeClient.Text))
                        {
                            new VCtrlHotSpot(vTextBoxCodeClient, 150995001);
                            RetValue = false;
                            
                        }
                    }
                    else
                    {
                        new VCtrlHotSpot(vTextBoxCodeClient, 150995001);
                        RetValue = false;
                    }
                }
            }


            // Only free text is parsed here. Once a row has been picked, Choix is set and the pair
            // is taken as valid. The text must read "postcode town", with its first space neither
            // the first nor the last character. For example, "75001 Paris" passes (space at index
            // 5, length 11). "75001 " fails because the space is last, "Paris" fails with no
            // space, and " Paris" fails with the space at index 0.
            if (avRechFileCPVille.Choix == "")
            {
                if (avRechFileCPVille.Text != "")
                {
                    int Index = avRechFileCPVille.Text.IndexOf(' ');

                    if (Index != -1 && Index > 0)
                    {//le codepostal ET La ville sont saisie
                        if (!(Index < avRechFileCPVille.Text.Length - 1))
                        {//la ville saisie n'est pas bonne
                            new VCtrlHotSpot(avRechFileCPVille, 150995030);
                            RetValue = false;
                        }
                    }
                    else
                    {//il manque l'un des deux codepostal ou ville
                        new VCtrlHotSpot(avRechFileCPVille, 150995030);
                        RetValue = false;
                    }

                }
                else if (OptionClient.ForceCpVille)
                {
                    // This point is reached only for an empty box with nothing picked, and it is
                    // an error only when OptionClient.ForceCpVille requires the field.
                    new VCtrlHotSpot(avRechFileCPVille, 150994945);
                    RetValue = false;
                }
            }
            
            return RetValue;
        }

        /// <summary>
        /// Warns above MaxDay, that is from 32 upwards, but keeps the value. The day is not checked
        /// against the month or year.
        /// </summary>
        private void vNumericUpDownJJ1_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ1.Value > MaxDay)
                new VCtrlHotSpot(vNumericUpDownJJ1, MsgError);
        }

        /// <summary>
        /// Same day check for the first event date.
        /// </summary>
        private void vNumericUpDownJJ2_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ2.Value > MaxDay)
                new VCtrlHotSpot(vNumericUpDownJJ2, MsgError);
        }

        /// <summary>
        /// Same day check for the second event date.
        /// </summary>
        private void vNumericUpDownJJ3_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ3.Value > MaxDay)
                new VCtrlHotSpot(vNumericUpDownJJ3, MsgError);
        }

        /// <summary>
        /// Recomputes the displayed age whenever the birth month changes. The age box has no bound
        /// field and Implementation does not save it, so it is purely derived.
        /// </summary>
        private void avComboMonth1_DataChanged(object sender, EventArgs e)
        {
            //Calcul de l'age du client
            vNumericUpDownAge.ValueInt = FormatDate.CalculAge(vNumericUpDownJJ1.ValueInt, avComboMonthMM1.Value, vNumericUpDownAA1.ValueInt);
        }

        /// <summary>
        /// A year of 0 means "not set" and is never warned about. Any other year must lie between
        /// MinYear and the current year: 1849 and next year warn, while 1850 and the current year
        /// do not. The age is recomputed after the check in every case.
        /// </summary>
        private void vNumericUpDownAA1_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownAA1.Value != 0)
                if (vNumericUpDownAA1.Value < MinYear || vNumericUpDownAA1.Value > DateTime.Now.Year)
                    new VCtrlHotSpot(vNumericUpDownAA1, MsgError);

            //Calcul de l'age du client
            vNumericUpDownAge.ValueInt = FormatDate.CalculAge(vNumericUpDownJJ1.ValueInt, avComboMonthMM1.Value, vNumericUpDownAA1.ValueInt);
        }


        /// <summary>
        /// Same range check for the first event year. No age depends on it.
        /// </summary>
        private void vNumericUpDownAA2_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownAA2.Value != 0)
                if (vNumericUpDownAA2.Value < MinYear || vNumericUpDownAA2.Value > DateTime.Now.Year)
                    new VCtrlHotSpot(vNumericUpDownAA2, MsgError);
        }

        /// <summary>
        /// Same range check for the second event year.
        /// </summary>
        private void vNumericUpDownAA3_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownAA3.Value != 0)
                if (vNumericUpDownAA3.Value < MinYear || vNumericUpDownAA3.Value > DateTime.Now.Year)
                    new VCtrlHotSpot(vNumericUpDownAA3, MsgError);
        }

        /// <summary>
        /// cette fonction est appellé quand on a dé-serialisé un objet passé lors de la demande à modifié un client
        /// </summary>
        /// <param name="LoadedData"></param>
        protected override void DataLoaded(object LoadedData)
        {

            // The member is found again by _Reference in the family that ModificationTClassWrite
            // loaded.
            TMembre Membre = _FamilleClient.Membres.RetClassWrite(_Reference as string);
            vTabFormConteneur.PublishContextChanged(this);




            vTextBoxIdent.Text = Membre.Ident;
            vTextBoxNom.Text = Membre.Nom;
            vTextBoxPrenom.Text = Membre.Prenom;
            avPhoneTelBureau.Number = Membre.Tel2;
            avPhoneTelPortable.Number = Membre.Tel1;
            vTextBoxEMail.Text = Membre.Mail;
            vNumericUpDownJJ1.Value = Membre.JJ1;
            vNumericUpDownJJ2.Value = Membre.JJ2;
            vNumericUpDownJJ3.Value = Membre.JJ3;
            avComboMonthMM1.Value = Membre.MM1;
            avComboMonthMM2.Value = Membre.MM2;
            avComboMonthMM3.Value = Membre.MM3;
            vNumericUpDownAA1.Value = Membre.AA1;
            vNumericUpDownAA2.Value = Membre.AA2;
            vNumericUpDownAA3.Value = Membre.AA3;
            vNumericUpDownCrit1.Value = Membre.Crit1;
            vNumericUpDownCrit2.Value = Membre.Crit2;
            vNumericUpDownCrit3.Value = Membre.Crit3;
            vTextBoxAdr1.Text = _FamilleClient.Adresses.Adresse1;
            vTextBoxAdr2.Text = _FamilleClient.Adresses.Adresse2;
            vTextBoxAdr3.Text = _FamilleClient.Adresses.Adresse3;
            // The postcode and town are joined with one space only when both exist, which gives
            // the "postcode town" form that Implementation splits again at the first space. For
            // example, "75001" and "paris" are shown as "75001 paris".
            if(_FamilleClient.Adresses.Code_Postal != "" && _FamilleClient.Adresses.Ville != "")
                avRechFileCPVille.FixeValeur("0", _FamilleClient.Adresses.Code_Postal + " " + _FamilleClient.Adresses.Ville);
            else
                avRechFileCPVille.FixeValeur("0", _FamilleClient.Adresses.Code_Postal + _FamilleClient.Adresses.Ville);
            avPhoneTelAutre.Number = _FamilleClient.Adresses.Tel1;
            avPhoneFax.Number       = _FamilleClient.Adresses.Fax;
            avDateCrea.Date = _FamilleClient.Date_Create;

            avPays1.Choix = _FamilleClient.Adresses.No_Pays;
            // AucunFiltre is set before Choix, as in reader_DatasReady, so the stored shop is
            // assigned without the search box's filter.
            avRechercheMagasin.AucunFiltre = true;
            avRechercheMagasin.Choix = _FamilleClient.No_Magasin;
            
            
            vCombTypeClient.SelectedItem = _FamilleClient.TClient;
            vCheckCompte.Checked = (_FamilleClient.TCompte == TypeCompte.SINGLE); 
            
            // Any stored value other than HOMME or FEMME is shown as Inconnu.
            switch (Membre.Sexe)
            {
                case Sexe.HOMME : vRadioButtonHomme.Checked = true; break;
                case Sexe.FEMME : vRadioButtonFemme.Checked = true; break;
                case Sexe.INCONNU : 
                default:
                    vRadioButtonInconnu.Checked = true; break;
            }
            // Only ACCEPT checks the mailing box. Any other stored value leaves it unchecked, and
            // saving then writes DECLINE.
            if (Membre.TypeMailingMembre == TypeMailingMembre.ACCEPT)
                vCheckBoxMailing.Checked = true;
            else
                vCheckBoxMailing.Checked = false;

            //Calcul de l'age du client
            vNumericUpDownAge.ValueInt = FormatDate.CalculAge(vNumericUpDownJJ1.ValueInt, avComboMonthMM1.Value, vNumericUpDownAA1.ValueInt);

            // affichage du diaporam chargé :
            if (Membre.No_SequencePhoto!= null && Membre.No_SequencePhoto != "" && Membre.No_SequencePhoto != "%nil%")
                this.diaporama1.SetNoDiaporama(Membre.No_SequencePhoto);

            // a ne pas edité
            this.vGroupeCarte.Enabled = false;
            // In modification the card type group is locked. For a PLATINE profile token the shop
            // cannot be changed either.
            if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.PLATINE)
                this.avRechercheMagasin.Enabled = false;
            // _No_Carte is assigned only from OptionClient.CarteDefaut or in SetBrowseContext
            // within this class, and that is the value shown here.
            this.avRechFileCarte.Choix = _No_Carte;
        }

        /// <summary>
        /// recopie les informations saisies dans la famille client et le membre
        /// </summary>
        /// <param name="TModule"></param>
        protected override void Implementation(GestionBase.ClassWrite.TClassWrite TModule)
        {
            // Copies every control into the family and one member. It is called from
            // reader_DatasReady in creation and serves as the record's write step.
            TFamilleClient FamilleClient = (TFamilleClient)TModule;
            TMembre Membre = null;
            // With a non-empty _Reference, the member carrying that reference is updated. With an
            // empty one, the family's first member is updated.
            if ((_Reference as string).Length != 0)
                Membre = FamilleClient.Membres.RetClassWrite(_Reference as string);
            else
                Membre = FamilleClient.Membres[0];

            Membre.Ident = vTextBoxIdent.Text;
            Membre.Nom = vTextBoxNom.Text;
            Membre.Prenom = vTextBoxPrenom.Text;
            Membre.Tel2 = avPhoneTelBureau.Number;
            Membre.Tel1 = avPhoneTelPortable.Number;
            Membre.Mail = vTextBoxEMail.Text;
            // ValueInt is used so that the numeric controls store integers in the member.
            Membre.JJ1 = vNumericUpDownJJ1.ValueInt;
            Membre.JJ2 = vNumericUpDownJJ2.ValueInt;
            Membre.JJ3 = vNumericUpDownJJ3.ValueInt;
            Membre.MM1 = avComboMonthMM1.Value;
            Membre.MM2 = avComboMonthMM2.Value;
            Membre.MM3 = avComboMonthMM3.Value;
            Membre.AA1 = vNumericUpDownAA1.ValueInt;
            Membre.AA2 = vNumericUpDownAA2.ValueInt;
            Membre.AA3 = vNumericUpDownAA3.ValueInt;
            Membre.Crit1 = vNumericUpDownCrit1.ValueInt;
            Membre.Crit2 = vNumericUpDownCrit2.ValueInt;
            Membre.Crit3 = vNumericUpDownCrit3.ValueInt;
            FamilleClient.Adresses.Adresse1 = vTextBoxAdr1.Text;
            FamilleClient.Adresses.Adresse2 = vTextBoxAdr2.Text;
            FamilleClient.Adresses.Adresse3 = vTextBoxAdr3.Text;

            // découpage du code postal et de la ville
            int Index = avRechFileCPVille.Text.IndexOf(' ');
            // cp and ville stay empty when the box has no space, and they also decide at the end
            // whether a new postcode row is queued. For example, "75001 Saint Denis" splits at its
            // first space into cp "75001" and ville "saint denis" (lower-cased). "Paris", with no
            // space, clears both address fields.
            string cp = "";
            string ville = "";
            if (Index != -1)
            {
                cp = avRechFileCPVille.Text.Substring(0, Index);
                ville = avRechFileCPVille.Text.Substring(Index + 1).ToLower();
                FamilleClient.Adresses.Code_Postal = cp;
                FamilleClient.Adresses.Ville = ville;
            }
            else
            {
                FamilleClient.Adresses.Code_Postal = "";
                FamilleClient.Adresses.Ville = "";
            }
            FamilleClient.Adresses.Tel1 = avPhoneTelAutre.Number;
            FamilleClient.Adresses.Fax = avPhoneFax.Number;
            FamilleClient.Date_Create = avDateCrea.Date;
            FamilleClient.Adresses.No_Pays = avPays1.Choix;
            FamilleClient.No_Magasin = avRechercheMagasin.Choix;
            FamilleClient.TClient = (TypeClient)vCombTypeClient.SelectedItem;
            if (vCheckCompte.Checked)
                FamilleClient.TCompte = TypeCompte.SINGLE;
            else
                FamilleClient.TCompte = TypeCompte.MULTIPLE;
            // No_SecteurCom is written as "%nil%", the same no-value marker used for the photo
            // sequence below and tested by DataLoaded.
            FamilleClient.No_SecteurCom = "%nil%";

            // Inconnu is the fallback whenever neither Homme nor Femme is checked.
            if (vRadioButtonHomme.Checked)
                Membre.Sexe = Sexe.HOMME;
            else if (vRadioButtonFemme.Checked)
                Membre.Sexe = Sexe.FEMME;
            else
                Membre.Sexe = Sexe.INCONNU;

            if (vCheckBoxMailing.Checked)
                Membre.TypeMailingMembre = TypeMailingMembre.ACCEPT;
            else
                Membre.TypeMailingMembre = TypeMailingMembre.DECLINE;

            // _Membre must be set before the creation block, which reads _Membre.ReadOk() and
            // writes into _Membre's first card.
            _Membre = Membre;
            // Hands the controls back to the tab container after the member fields are written and
            // before the photo sequence is stored.
            vTabFormConteneur.ReturnControls(this);

            // enregistrement du diaporama
            if (diaporama1.NoDiaporama != 0)
                Membre.No_SequencePhoto = diaporama1.GetNoDiaporama();
            else
                Membre.No_SequencePhoto = "%nil%";

            // In creation, the member's first card gets the chosen card type and is built by
            // ModifCarte.Create with the options read for that type. A barcode passed from the
            // browse wins over a typed code, and the typed code is used only under the same
            // condition in which CheckData validated it.
            if (IsInCreation)
            {
                TCarte Carte = Membre.Cartes[0];
                Carte.No_TypeCarte = avRechFileCarte.Choix;
                ModifCarte.Create(ref Carte, _OptionCarteSelect);
                if (_CodeBarreCarte != "")
                    Carte.CodeCartes[0].Code.Code = _CodeBarreCarte;
                else if (OptionClient.SaisieCodeBarre && !_Membre.ReadOk())
                    _Membre.Cartes[0].CodeCartes[0].Code.Code = vTextBoxCodeClient.Text;
            }

            // ajout du code postal s'il n'est pas encore connu
            if (cp != "" && ville != "" && (cp != _FamilleClient.Adresses.Code_Postal || ville != _FamilleClient.Adresses.Ville))
            {
                // Before any insert, code_postal is searched for the exact cp and ville pair. The
                // reader runs through Execute before exist is tested.
                string Requete = "SELECT no_code_postal FROM code_postal as cp WHERE code_poste ='" + StringSQL.AddSlash(cp) + "' AND ville='" + StringSQL.AddSlash(ville) + "'";
                bool exist = false;
                SQLDirectReader sqlReader = new SQLDirectReader(SGBDM.ListeConnexions, Requete);
                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        exist = true;
                };
                Traitment traitment = new Traitment();
                sqlReader.Execute(traitment);
                if (!exist)
                {
                    // The insert is built and sent from a background Traitment, which finds the
                    // country's ISO code, locates the town through GeoLocalisation and sends an
                    // InstructionInsert for code_postal, with bureau 0, to the replicator. Nothing
                    // is sent when no ISO code can be found, because insertCodePostal then stays
                    // null.
                    InstructionInsert insertCodePostal = null;
                    traitment = new Traitment();
                    traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        string code_iso = "";
                        // The country code comes from _paysCodeIso when it holds avPays1.Choix,
                        // and otherwise from the pays table. In both cases only a value longer
                        // than four characters is used, taking the two characters at index 3 and 4
                        // in lower case. For example, "xxxDE" gives "de", while "xxxD" gives
                        // nothing.
                        if (!_paysCodeIso.ContainsKey(avPays1.Choix))
                        {
                            string RequetePays = "SELECT codeiso FROM pays WHERE no_pays='" + StringSQL.AddSlash(avPays1.Choix) + "'";
                            SQLDirectReader paysReader = new SQLDirectReader(SGBDM.ListeConnexions, RequetePays);
                            paysReader.DatasTraitment += delegate(SQLDirectReader PaysReader, SQLReaderResult PaysResult)
                            {
                                if (PaysResult.DataReader.Read())
                                {
                                    string codeIsoPays = PaysResult.DataReader.GetString(0);
                                    if (codeIsoPays.Length > 4)
                                        code_iso = codeIsoPays.Substring(3, 2).ToLower();
                                }
                            };
                            paysReader.Execute(Source);
                        }
                        else if (_paysCodeIso[avPays1.Choix].Length > 4)
                            code_iso = _paysCodeIso[avPays1.Choix].Substring(3, 2).ToLower();

                        if (code_iso != "")
                        {
                            // Lat and lng come from LocaliseVille, using the user's
                            // GeoLocalisation setting. The postcode is trimmed, and the town is
                            // lower-cased and trimmed, before the insert.
                            norteRo.GeoLocalisation.GeoLocalisation geoLocalisation = new norteRo.GeoLocalisation.GeoLocalisation(cp, ville, avPays1.Text, code_iso, Parametre.CurrentUser.Params.GetString(norteRo.GeoLocalisation.GeoLocalisation.Reglage));
                            norteRo.GeoLocalisation.Localisation localisation = geoLocalisation.LocaliseVille();
                            Fields fields = new Fields();
                            fields.Add(new Field("code_poste", cp.Trim()));
                            fields.Add(new Field("ville", ville.ToLower().Trim()));
                            fields.Add(new Field("lat", localisation.lat));
                            fields.Add(new Field("lng", localisation.lng));
                            fields.Add(new Field("bureau", 0));
                            fields.Add(new Field("no_pays", avPays1.Choix));
                            insertCodePostal = new InstructionInsert("code_postal", fields);
                        }
                        if (insertCodePostal != null)
                            SGBDM.SendToReplicateur(traitment, insertCodePostal);
                    };
                    // Not tied to the record's window, which closes once the customer is saved: closing it would cancel
                    // the lookup and the town would not be stored
                    traitment.BeginExecute(null);
                }
            }
        }

       
        /// <summary>
        /// Lays out the four top fields, the four phone fields and the three criteria side by side
        /// with equal widths and 6-pixel gaps, with each label 3 pixels left of its field. For
        /// example, a vGroupMain 620 wide gives (620 - 32) / 4 = 147 per field. The code box sits
        /// at 9 with its right edge at 156, and the date starts at 162, matching the designer
        /// layout.
        /// </summary>
        private void ClientsModif_Resize(object sender, EventArgs e)
        {
            int width = (vGroupMain.Width - 32) / 4;
            vTextBoxCodeClient.Width = width;
            avDateCrea.Width = width;
            avRechercheMagasin.Width = width;
            vCombTypeClient.Width = width;

            avDateCrea.Location = new Point(vTextBoxCodeClient.Right + 6, avDateCrea.Location.Y);
            vLabelDateCrea.Location = new Point(avDateCrea.Location.X - 3, vLabelDateCrea.Location.Y);

            avRechercheMagasin.Location = new Point(avDateCrea.Right + 6, avRechercheMagasin.Location.Y);
            vLabelMagasin.Location = new Point(avRechercheMagasin.Location.X - 3, vLabelMagasin.Location.Y);

            vCombTypeClient.Location = new Point(avRechercheMagasin.Right + 6, vCombTypeClient.Location.Y);
            vLabelTypeClient.Location = new Point(vCombTypeClient.Location.X - 3, vLabelTypeClient.Location.Y);

            // Two phone columns: a group 304 wide gives (304 - 21) / 2 = 141, so the second column
            // starts at 9 + 141 + 6 = 156. The fax follows the mobile's X position rather than
            // being computed separately.
            width = (vGroupBoxCoordTel.Width - 21) / 2;
            avPhoneTelBureau.Width = width;
            avPhoneTelPortable.Width = width;
            avPhoneTelAutre.Width = width;
            avPhoneFax.Width = width;

            avPhoneTelPortable.Location = new Point(avPhoneTelBureau.Right + 6, avPhoneTelPortable.Location.Y);
            vLabelTel2.Location = new Point(avPhoneTelPortable.Location.X - 3, vLabelTel2.Location.Y);
            avPhoneFax.Location = new Point(avPhoneTelPortable.Location.X, avPhoneFax.Location.Y);
            vLabelFax.Location = new Point(avPhoneFax.Location.X, vLabelFax.Location.Y);

            // Three criteria: (304 - 27) / 3 = 92 after integer division, so the fields start at
            // 9, 107 and 205. Any remainder is left as spare space on the right.
            width = (vGroupBoxCriteres.Width - 27) / 3;
            vNumericUpDownCrit1.Width = width;
            vNumericUpDownCrit2.Width = width;
            vNumericUpDownCrit3.Width = width;

            vNumericUpDownCrit2.Location = new Point(vNumericUpDownCrit1.Right + 6, vNumericUpDownCrit2.Location.Y);
            vLabelCrit2.Location = new Point(vNumericUpDownCrit2.Location.X - 3, vLabelCrit2.Location.Y);

            vNumericUpDownCrit3.Location = new Point(vNumericUpDownCrit2.Right + 6, vNumericUpDownCrit3.Location.Y);
            vLabelCrit3.Location = new Point(vNumericUpDownCrit3.Location.X - 3, vLabelCrit3.Location.Y);


        }

        #region event radio button
        /// <summary>
        /// Fills the ident with the translated title only when the box is empty, so a title the
        /// user typed is never overwritten. Inconnu has no such handler.
        /// </summary>
        private void vRadioButtonHomme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonHomme.Checked && vTextBoxIdent.Text == "")
                vTextBoxIdent.Text = LoadPack.Translate("M.");
        }

        /// <summary>
        /// Same rule for Femme, with the translated "Mme".
        /// </summary>
        private void vRadioButtonFemme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonFemme.Checked && vTextBoxIdent.Text == "")
                vTextBoxIdent.Text = LoadPack.Translate("Mme");
        }
        #endregion
        /// <summary>
        /// Récupere le code barre passé par le browse
        /// </summary>
        /// <param name="Data"></param>
        public override void SetBrowseContext(object Data)
        {
            // on peut recupère les infos du browse 
            object[] args = (object[])Data;
            // Data is an object array. Index 0 gives the origin ("0" for customer, "1" for card),
            // index 1 carries the barcode, and, for "1", index 2 carries the card type number. Any
            // other origin leaves _CodeBarreCarte empty.
            string From = (string)args[0];
            _CodeBarreCarte = "";
            switch (From)
            {
                 case "0": //client
                    _CodeBarreCarte = (string)args[1];
                    // In creation, the code box follows the same rule as in CreationTClassWrite:
                    // it is editable only with barcode entry on and no barcode passed.
                    if (IsInCreation)
                    {
                        if (OptionClient.SaisieCodeBarre && _CodeBarreCarte == "")
                            vTextBoxCodeClient.Enabled = true;
                        else
                            vTextBoxCodeClient.Enabled = false;
                    }
                    break;
                
                 // Opened from a card: in creation, both the code box and the card type chooser
                 // are locked, and _No_Carte takes the card's type. Implementation then builds the
                 // first card with that type and the passed barcode.
                 case "1": //carte
                    _CodeBarreCarte = (string)args[1];
                    if (IsInCreation)
                    {
                        // on désactive le choix du code barre et du choix de type de carte
                        vTextBoxCodeClient.Enabled = false;
                        avRechFileCarte.Enabled = false;
                        avRechFileCarte.Choix = (string)args[2];
                        _No_Carte = (string)args[2];
                    }
                    break;
            }
        }
        /// <summary>
        /// arrive en fin de creation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClientsModif_AfterCreation(object sender, EventArgsNoReturns e)
        {

            // Runs only when the print option tested here is set and the saved result holds a
            // "carte" internal number. The print runs as a background Traitment owned by the main
            // window, which receives, as its first context datum, an OptionClients built from that
            // number.
            if (IDirect.ParamIDirect.OptionIDirect.EltronAutoCli)
            {
                string No_Carte = e.NoReturns.ReturnNo_Interne("carte");
                if (No_Carte != null && No_Carte != "")
                {
                    Traitment traitment = new Traitment();
                    traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        IDirect.ParamIDirect.OptionIDirect.PortEltronCli.PrintEtiquetteClient((OptionClients)Source.ContextDatas[0], Source);
                    };
                    traitment.BeginExecute(WindowsManager.Manager.MainWindow, new OptionClients(No_Carte));
                }
            }

        }
        /// <summary>
        /// appellé lors de la demande de suppression d'une reference
        /// </summary>
        /// <param name="reference">reference du document</param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        protected override RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            // Delegates the deletion to Delete.Membre, passing the reference and the quarantine
            // argument through unchanged.
            return Delete.Membre(reference, Quarantaine);
        }
        #region Carte
        /// <summary>
        /// Picking another card type reloads that type's options asynchronously. An empty choice
        /// keeps the previous _OptionCarteSelect.
        /// </summary>
        private void avRechFileCarte_DataValidated(object sender, EventArgs e)
        {
            // on test si le type client est change dans ce cas on modifi les options de gestion des clients
            if(avRechFileCarte.Choix != "")
            {
                // on recupere l'option par défaut des clients
                // on recupere le type de la carte à édité
                SQLReader sqlReader = new SQLReader(string.Format("SELECT paramobject FROM typecarte WHERE no_typecarte = '{0}'", StringSQL.AddSlash(avRechFileCarte.Choix)));
                sqlReader.DatasReady += new LienSGBDM.SQLReader.DataReadyEventHandler(cartereader_DatasReady);
                // on le lit de maniere asyncrone, donc on recuperer l'event onDatasReady si besoin cf RecordTClassWrite.AsynCreateTClassWrite
                sqlReader.BeginExecute(this.FindForm());
            }
        }
        /// <summary>
        /// methode qui est appelé lors du changement de type de carte
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private void cartereader_DatasReady(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // Parses the options the same way as reader_DatasReady, but only replaces
            // _OptionCarteSelect and leaves the controls untouched. A missing row raises its own
            // error identifier.
            if (!SqlDataResult.DataReader.Read())
                throw new UEG_Exception(16777258);

            Reader.CancelCheck();
            _OptionCarteSelect = SerialiseurOption.LoadFromXML(SqlDataResult.DataReader.GetString(0)).OptionCarte;
        }
        #endregion
        #region memberTmp
        /// <summary>
        /// Family being edited. It is set by CreationTClassWrite or ModificationTClassWrite and
        /// read by DataLoaded and Implementation.
        /// </summary>
        internal TFamilleClient _FamilleClient = null;
        /// <summary>
        /// Member loaded by ModificationTClassWrite or last written by Implementation. CheckData
        /// and the creation block call its ReadOk().
        /// </summary>
        internal TMembre _Membre = null;
        #endregion

        #region new option
        // l'option par defaut du client (pour la carte)
        private TOptionCarte _OptionCarteSelect = null; 
        // le type de carte défini par defaut
        private string _No_Carte = OptionClient.CarteDefaut;
        /// <summary>
        /// Barcode handed over by SetBrowseContext. It stays empty when none was given, and under
        /// barcode entry that is what allows a code to be typed.
        /// </summary>
        private string _CodeBarreCarte = "";
        #endregion

        // codes iso des pays déjà lus
        private static Dictionary<string, string> _paysCodeIso = new Dictionary<string, string>();

        /// <summary>
        /// élément de liste avec libellé, tag et code postal
        /// </summary>
        public class vComboboxItem
        {
            public string libelle = "";
            public string tag = "";
            public string cp = "";

            public vComboboxItem(string lib, string tag, string cp)
            {
                libelle = lib;
                this.tag = tag;
                this.cp = cp;
            }

            /// <summary>
            /// List controls display libelle, while tag and cp remain available on the selected
            /// item.
            /// </summary>
            public override string ToString()
            {
                return libelle;
            }
        }
    }
}
