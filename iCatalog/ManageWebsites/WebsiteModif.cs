/*
 * Edits one row of the si_site table in a Windows Forms record form, with the generic SQL record
 * behaviour supplied by the base class through the overridden table name and titles.
 * ReceiptSQLData receives the row as a positional string array. It copies plain columns into
 * controls and deserializes three XML columns into the mail settings, payment configuration and
 * extended site configuration fields, using fresh default objects when a column is empty or does
 * not parse. Those three objects are then spread over the payment tabs and mail controls. The mail
 * editor shows the subject, body and BCC for the type chosen in the type combo box. The subject
 * and body Validated handlers write edits back into the mail settings under whichever type is
 * selected when they run. A help window can be opened and is closed with the form, and a preview
 * window renders the body with a sample order summary.
 */
using System;
using System.Windows.Forms;
using TemplateObjet;
using piuPlugCatalog = sydaZo;
using System.Text.RegularExpressions;
using LoadResources;
using TemplateObjet.API;

namespace iCatalog.ManageWebsites
{
    public partial class WebsiteModif : TemplateRecord.RecordSQLObject
    {
        #region Controles
        private MelnoBex.VGroupBox vGroupBoxWebsite;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxNomSite;
        private MelnoBex.VLabel vLabelNomSite;
        private MelnoBex.VPanel vPanelInfos;
        private MelnoBex.VTextBox vTextBoxDesc;
        private MelnoBex.VLabel vLabelDomainName;
        private MelnoBex.VTextBox vTextBoxDomainName;
        private MelnoBex.VTextBox vTextBoxKeywords;
        private MelnoBex.VLabel vLabelKeywords;
        private MelnoBex.VLabel vLabelDesc;
        private MelnoBex.VLabel vLabelCodeISO;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumCodeIso;
        private MelnoBex.VComboBox vComboBoxPresentationStock;
        private MelnoBex.VLabel vLabelMethod;
        private MelnoBex.VLabel vLabelMagRef;
        private AvTextBox.AvRechFile avRechFileVendeur;
        private AvTextBox.AvRechFile avRechFileMagRef;
        private MelnoBex.VLabel vLabelVendeur;
        private MelnoBex.VLabel vLabelTemplate;
        private AvTextBox.AvRechFile avRechFileTemplate;
        private MelnoBex.VTabControl vTabControl1;
        private MelnoBex.VTabPage vTabPage1;
        private MelnoBex.VTabPage vTabPage2;
        private MelnoBex.VPanel vPanelMails;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumTypeMail;
        private MelnoBex.VTextBox vTextBoxCorps;
        private MelnoBex.VButton vButtonHelp;
        private MelnoBex.VTextBox vTextBoxSujet;
        private MelnoBex.VLabel vLabelSujet;
        private MelnoBex.VLabel vLabelType;
        private MelnoBex.VLabel vLabelContent;
        private MelnoBex.VButton vButtonApercu;
        private MelnoBex.VLabel vLabel2;
        private AvTextBox.AvRechFile avRechFileTCarte;
        private MelnoBex.VTabPage vTabPage3;
        private MelnoBex.VCheckBox vCheckBoxStockDiffere;
        private MelnoBex.VCheckBox vCheckBoxPreparateur;
        private MelnoBex.VCheckBox vCheckBoxClosed;
        private MelnoBex.VGroupBox vGroupBox1;
        private SqlPhotosCollection.Diaporama diaporamaSansPhoto;
        private MelnoBex.VLabel vLabel1;
        private AvTextBox.AvRechFile avRechFileProfil;
        private MelnoBex.VNumericUpDown vNumericUpDownCaisse;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VCheckBox vCheckBoxMails;
        private MelnoBex.VCheckBox vCheckBoxPostMod;
        private MelnoBex.VCheckBox vCheckBoxGiveAdvice;
        private MelnoBex.VNumericUpDown vNumericUpDownNewP;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VTabPage vTabPagePaiement;
        private MelnoBex.VCheckBox vCheckBoxAvoir;
        private MelnoBex.Templates.VExplainations vExplainations1;
        private MelnoBex.VCheckBox vCheckBoxDNHResa;
        private MelnoBex.VButton vButtonKey;
        private MelnoBex.VButton vButtonResend;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxTitreSite;
        private MelnoBex.VLabel vLabel11;
        private MelnoBex.VLabel vLabel12;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxContactEmail;
        private MelnoBex.VTextBox vTextBoxBCC;
        private MelnoBex.VLabel vLabel13;
        private MelnoBex.VTabControl vTabControlPaiements;
        private MelnoBex.VTabPage vTabPagePayCheckSwift;
        private MelnoBex.VCheckBox vCheckBoxVirementUse;
        private MelnoBex.VGroupBox vGroupBoxVirement;
        private MelnoBex.VTextBox vTextBoxVIRCompte;
        private MelnoBex.VLabel vLabel16;
        private MelnoBex.VGroupBox vGroupBoxCheque;
        private MelnoBex.VTextBox vTextBoxCHQAdresse;
        private MelnoBex.VTextBox vTextBoxCHQOrdre;
        private MelnoBex.VLabel vLabel15;
        private MelnoBex.VLabel vLabel14;
        private MelnoBex.VCheckBox vCheckBoxChequeUse;
        private MelnoBex.VTabPage vTabPagePayPaypal;
        private MelnoBex.VCheckBox vCheckBoxUsePAYPAL;
        private MelnoBex.VGroupBox vGroupBoxPayPal;
        private MelnoBex.VCheckBox vCheckBox_PAYPAL_TESTMODE;
        private MelnoBex.VLabel vLabel35;
        private MelnoBex.VTextBox vCheckBox_PAYPAL_MAIL;
        private MelnoBex.VLabel vLabel34;
        private MelnoBex.VTextBox vCheckBox_PAYPAL_DEVISE;
        private MelnoBex.VTabPage vTabPageSIPS;
        private MelnoBex.VGroupBox vGroupBoxSIPS;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumSIPSKit;
        private MelnoBex.VNumericUpDown vNumericUpDownSIPSCaptureDays;
        private MelnoBex.VTextBox vTextBoxSIPSCountry;
        private MelnoBex.VTextBox vTextBoxSIPSCurrency;
        private MelnoBex.VTextBox vTextBoxSIPSMerchant;
        private MelnoBex.VButton vButtonSIPSKey;
        private MelnoBex.VLabel vLabel10;
        private MelnoBex.VLabel vLabel9;
        private MelnoBex.VLabel vLabel8;
        private MelnoBex.VLabel vLabel7;
        private MelnoBex.VLabel vLabel6;
        private MelnoBex.VLabel vLabel5;
        private MelnoBex.VCheckBox vCheckBoxSIPSUse;
        private MelnoBex.Templates.VExplainations vExplainations2;
        private MelnoBex.VTabPage vTabPagePAYBOX;
        private MelnoBex.VGroupBox vGroupBoxPAYBOX;
        private MelnoBex.VTextBox vTextBoxPAYBOX_DEVISE;
        private MelnoBex.VTextBox vTextBoxPAYBOX_IDENTIFIANT;
        private MelnoBex.VTextBox vTextBoxPAYBOX_RANG;
        private MelnoBex.VTextBox vTextBoxPAYBOX_SITE;
        private MelnoBex.VCheckBox vCheckBoxPAYBOX_TESTMODE;
        private MelnoBex.VLabel vLabel24;
        private MelnoBex.VLabel vLabel23;
        private MelnoBex.VLabel vLabel22;
        private MelnoBex.VLabel vLabel21;
        private MelnoBex.VCheckBox vCheckBoxPAYBOX;
        private MelnoBex.VTabPage vTabPageCYBERPLUS;
        private MelnoBex.VGroupBox vGroupBoxCYBERPLUS;
        private MelnoBex.VTextBox vTextBoxCYBERPLUS_DEVISE;
        private MelnoBex.VTextBox vTextBoxCYBERPLUS_PK;
        private MelnoBex.VTextBox vTextBoxCYBERPLUS_MERCHANT_ID;
        private MelnoBex.VCheckBox vCheckBoxCYBERPLUS_TESTMODE;
        private MelnoBex.VLabel vLabel28;
        private MelnoBex.VLabel vLabel27;
        private MelnoBex.VLabel vLabel25;
        private MelnoBex.VCheckBox vCheckBoxCYBERPLUS;
        private MelnoBex.VTabPage vTabPageCMCIC;
        private MelnoBex.VGroupBox vGroupBoxCMCIC;
        private MelnoBex.VLabel vLabel33;
        private MelnoBex.VLabel vLabel26;
        private MelnoBex.AvComboBoxEnum vCBEnum_CMCIC_Provider;
        private MelnoBex.VTextBox vTextBoxCMCIC_MERCHANT_TPE;
        private MelnoBex.VTextBox vTextBoxCMCIC_DEVISE;
        private MelnoBex.VTextBox vTextBoxCMCIC_PAYS;
        private MelnoBex.VTextBox vTextBoxCMCIC_PK;
        private MelnoBex.VTextBox vTextBoxCMCIC_MERCHANT_ID;
        private MelnoBex.VCheckBox vCheckBoxCMCIC_TESTMODE;
        private MelnoBex.VLabel vLabel32;
        private MelnoBex.VLabel vLabel31;
        private MelnoBex.VLabel vLabel30;
        private MelnoBex.VLabel vLabel29;
        private MelnoBex.VCheckBox vCheckBoxUseCMCIC;
        private MelnoBex.Templates.VExplainations vExplainations3;
        private MelnoBex.VTextBox vCMCICURLRetour;
        private MelnoBex.VContextMenu vSyncMenu;
        private MelnoBex.VMenuItem vMenuItemSyncAll;
        private MelnoBex.VMenuItem vMenuItemSep1;
        private MelnoBex.VMenuItem vMenuItemSyncArts;
        private MelnoBex.VLabel vLabel17;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdreCHQ;
        private MelnoBex.VLabel vLabel36;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdreVIR;
        private MelnoBex.VLabel vLabel18;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdrePAYPAL;
        private MelnoBex.VLabel vLabel19;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdreSIPS;
        private MelnoBex.VLabel vLabel20;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdrePAYBOX;
        private MelnoBex.VLabel vLabel37;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdreCYBPLUS;
        private MelnoBex.VLabel vLabel38;
        private MelnoBex.VNumericUpDown vNumericUpDownOrdreCMCIC;
        private MelnoBex.VTextBox vCYBPLUSURLRetour;
        private MelnoBex.Templates.VExplainations vExplainations4;
        private MelnoBex.VTabPage vTabPageFIANet;
        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.VTextBox vTextBoxFIAnetPassword;
        private MelnoBex.VTextBox vTextBoxFIAnetSiteID;
        private MelnoBex.VCheckBox vCheckBoxFIANetTestMode;
        private MelnoBex.VLabel vLabel40;
        private MelnoBex.VLabel vLabel39;
        private MelnoBex.Templates.VExplainations vExplainations5;
        private MelnoBex.VTextBox vTextBoxFIANetLogin;
        private MelnoBex.VLabel vLabel41;
        private MelnoBex.VTextBox vTextBoxGA;
        private MelnoBex.VLabel vLabel42;
        private MelnoBex.VLabel vLabel47;
        private MelnoBex.VTextBox vTextBoxPAYPAL_TYPEREG;
        private MelnoBex.VLabel vLabel46;
        private MelnoBex.VTextBox vTextBoxSIPS_TYPEREG;
        private MelnoBex.VLabel vLabel45;
        private MelnoBex.VTextBox vTextBoxPAYBOX_TYPEREG;
        private MelnoBex.VLabel vLabel44;
        private MelnoBex.VTextBox vTextBoxCYBPLUS_TYPEREG;
        private MelnoBex.VLabel vLabel43;
        private MelnoBex.VTextBox vTextBoxCMCIC_TYPEREG;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Variables
        /// <summary>
        /// Matches only values made entirely of letters, digits, underscores, hyphens and dots:
        /// "my-shop.example.com" matches, while "my shop.com" fails on the space. An empty string
        /// fails too, because + needs at least one character.
        /// </summary>
        private Regex _RegExDomain = new Regex(@"^([\w\-\.]+)$");
        /// <summary>
        /// Starts as an empty mail settings object so the constructor and the mail handlers have
        /// something to read and write before a record is loaded; ReceiptSQLData replaces it.
        /// </summary>
        private sydaZo.Parametrage.ParametrageMails _ParamMails = new sydaZo.Parametrage.ParametrageMails();
        /// <summary>
        /// Default payment configuration, replaced in ReceiptSQLData by the deserialized column or
        /// by a new default when that column is empty or unreadable.
        /// </summary>
        private sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig _PayConfig = new sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig();
        /// <summary>
        /// Default extended site configuration, replaced in ReceiptSQLData the same way as the
        /// payment configuration.
        /// </summary>
        private sydaZo.GestionCdes.ConfigSite _SiteExtendedConfig = new sydaZo.GestionCdes.ConfigSite();
        private string _AuthID = "";
 
        #endregion

        #region Constructeur
        /// <summary>
        /// Runs before any record is received, so the controls show default values until
        /// ReceiptSQLData overwrites them.
        /// </summary>
        public WebsiteModif()
        {
            InitializeComponent();
            // Selects the first presentation entry, so a new record starts with a defined choice
            // rather than no selection.
            vComboBoxPresentationStock.SelectedIndex = 0;
            // Fills the subject, body and BCC boxes from the still-empty mail settings for the
            // initially selected mail type, giving a creation form consistent initial text.
            LoadDataTypeMail(( piuPlugCatalog.Parametrage.TypeMailSiteInternet)avComboBoxEnumTypeMail.SelectedItem);
        }
        #endregion

        #region Accesseur
        /// <summary>
        /// Table name the base record class uses for its SQL work on this form.
        /// </summary>
        protected override string GetSQLTableName()
        {
            return "si_site";
        }

        /// <summary>
        /// Window title for a new record, passed through LoadPack.Translate so it follows the
        /// loaded language pack.
        /// </summary>
        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un site Internet");
        }

        /// <summary>
        /// Window title for an existing record, translated the same way as the creation title.
        /// </summary>
        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Mise à jour d'un site Internet");
        }
        #endregion

        /// <summary>
        /// The array is read by fixed index, so the column order that builds SqlDatas must stay
        /// aligned with these indices. The base implementation runs first, and control fills
        /// follow.
        /// </summary>
        protected override void ReceiptSQLData(string[] SqlDatas)
        {
            base.ReceiptSQLData(SqlDatas);
            avRechFileVendeur.Choix = SqlDatas[0];
            avRechFileMagRef.Choix = SqlDatas[1];
            avRechFileTemplate.Choix = SqlDatas[2];
            // Enum.Parse accepts the member name or its numeric text and throws on any other text,
            // so the stored code has to be a valid CodeISO value.
            avComboBoxEnumCodeIso.SelectedItem = (CodeISO)Enum.Parse(typeof(CodeISO), SqlDatas[3]);
            vTextBoxNomSite.Text = SqlDatas[4];
            vTextBoxDesc.Text = SqlDatas[5];
            vTextBoxKeywords.Text = SqlDatas[6];
            vTextBoxDomainName.Text = SqlDatas[7];
            // The column holds an integer flag: "1" gives true and "0" gives false, any non-zero
            // number counts as true, and non-numeric text throws a FormatException.
            vCheckBoxStockDiffere.Checked = Convert.ToBoolean(Convert.ToInt32(SqlDatas[8]));
            vCheckBoxClosed.Checked = Convert.ToBoolean(Convert.ToInt32(SqlDatas[9]));
            // The stored integer is used directly as a list position, so it has to fall within the
            // combo box's items.
            vComboBoxPresentationStock.SelectedIndex = Convert.ToInt32(SqlDatas[10]);
            // The mail settings come from XML; a null result is replaced by a default object two
            // statements below, before anything else reads it.
            _ParamMails = SerializableXml<sydaZo.Parametrage.ParametrageMails>.LoadFromXML(SqlDatas[12]);
            vNumericUpDownCaisse.ValueInt = Convert.ToInt32(SqlDatas[18]);
            if (_ParamMails == null)
                _ParamMails = new sydaZo.Parametrage.ParametrageMails();
            avRechFileTCarte.Choix = SqlDatas[13];
            // One integer column packs several yes/no options as FlagsConfigSite bits, and each of
            // the following checkboxes tests its own bit with a mask. For example, a value holding
            // MailEnabled and RatingEnabled checks only the mail and rating boxes and clears the
            // other four.
            sydaZo.GestionCdes.Enums.FlagsConfigSite donnees = (sydaZo.GestionCdes.Enums.FlagsConfigSite)Convert.ToInt32(SqlDatas[15]);
            vCheckBoxMails.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.MailEnabled) == sydaZo.GestionCdes.Enums.FlagsConfigSite.MailEnabled;
            vCheckBoxGiveAdvice.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingEnabled) == sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingEnabled;
            vCheckBoxPostMod.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingPostModeration) == sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingPostModeration;
            vCheckBoxPreparateur.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.PreparateurIsVendeur) == sydaZo.GestionCdes.Enums.FlagsConfigSite.PreparateurIsVendeur;
            vCheckBoxAvoir.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.PaiementBons) == sydaZo.GestionCdes.Enums.FlagsConfigSite.PaiementBons;
            vCheckBoxDNHResa.Checked = (donnees & sydaZo.GestionCdes.Enums.FlagsConfigSite.DoNotBlockReservation) == sydaZo.GestionCdes.Enums.FlagsConfigSite.DoNotBlockReservation;
            // A null or empty column sets the slideshow number to 0 instead of parsing, because
            // Convert.ToInt64 would throw on empty text.
            if (SqlDatas[16] != null && SqlDatas[16] != "")
                diaporamaSansPhoto.NoDiaporama = Convert.ToInt64(SqlDatas[16]);
            else diaporamaSansPhoto.NoDiaporama = 0;
            // A null or empty profile column clears the selection with an empty choice.
            if (SqlDatas[17]!="" && SqlDatas[17] != null)
                avRechFileProfil.Choix = SqlDatas[17];
            else avRechFileProfil.Choix = "";
            vNumericUpDownNewP.ValueInt = Convert.ToInt32(SqlDatas[19]);
            // Nouvelle version des paiements par IPS provider
            string payConfigXml = SqlDatas[23];
            if (payConfigXml!=""){
            _PayConfig= SerializableXml<sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig>.LoadFromXMLWithError(payConfigXml);
                if (_PayConfig==null)
                _PayConfig= new sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig();
            }
            else _PayConfig = new sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig();

            // Same fallback pattern as the payment configuration: empty or unreadable XML yields a
            // default ConfigSite, so the fraud-check and analytics fields below always have an
            // object to read.
            string siteConfigXml = SqlDatas[24];
            if (siteConfigXml != "")
            {
                _SiteExtendedConfig = SerializableXml<sydaZo.GestionCdes.ConfigSite>.LoadFromXMLWithError(siteConfigXml);
                if (_SiteExtendedConfig == null)
                    _SiteExtendedConfig = new sydaZo.GestionCdes.ConfigSite();
            }
            else _SiteExtendedConfig = new sydaZo.GestionCdes.ConfigSite();

            this.schemaTextBoxTitreSite.Text = SqlDatas[25];
            this.schemaTextBoxContactEmail.Text = SqlDatas[26];
            // The checkbox means test mode, so it shows the inverse of the stored production flag:
            // FIAnet_Production true leaves the box unchecked.
            this.vCheckBoxFIANetTestMode.Checked = !this._SiteExtendedConfig.FIAnet_Production;
            this.vTextBoxFIAnetSiteID.Text = this._SiteExtendedConfig.FIAnet_Id;
            this.vTextBoxFIANetLogin.Text = this._SiteExtendedConfig.FIAnet_Login;
            this.vTextBoxFIAnetPassword.Text = this._SiteExtendedConfig.FIAnet_Password;
            this.vTextBoxGA.Text = this._SiteExtendedConfig.GoogleAnalytics;
            #region PAIEMENTS SPECIFIQUES
            // Mode de paiement "SIPS"
            this.vCheckBoxSIPSUse.Checked = this._PayConfig.SIPS.Use;
            // Each payment mode enables its group box from its Use flag, so the detail fields of
            // an unused mode appear greyed out. The Cheque, transfer and remaining provider
            // sections repeat this pattern.
            this.vGroupBoxSIPS.Enabled = this._PayConfig.SIPS.Use;
            // Display order of this mode among the payment choices, kept per mode in the
            // configuration.
            vNumericUpDownOrdreSIPS.Value = this._PayConfig.SIPS.OrdreAffichage;
            this.vNumericUpDownSIPSCaptureDays.ValueInt = this._PayConfig.SIPS.CaptureDays;
            this.vTextBoxSIPSCountry.Text = this._PayConfig.SIPS.MerchantCountry;
            this.vTextBoxSIPSCurrency.Text = this._PayConfig.SIPS.MerchantCurrency;
            this.vTextBoxSIPSMerchant.Text = this._PayConfig.SIPS.MerchantID;
            this.vTextBoxSIPS_TYPEREG.Text = this._PayConfig.SIPS.TypeReg;
            // Mode de paiement "Chèque"
            this.vCheckBoxChequeUse.Checked = this._PayConfig.CHQ.Use;
            this.vGroupBoxCheque.Enabled = this._PayConfig.CHQ.Use;
            vNumericUpDownOrdreCHQ.Value = this._PayConfig.CHQ.OrdreAffichage;
            this.vTextBoxCHQOrdre.Text = this._PayConfig.CHQ.Ordre;
            // The address is stored as a single string and split into lines here, because the
            // multi-line box is filled through its Lines array.
            this.vTextBoxCHQAdresse.Lines = FormatString.TransformIntoLines(this._PayConfig.CHQ.Adresse);
            // Mode de paiement "Virement"
            this.vCheckBoxVirementUse.Checked = this._PayConfig.VIR.Use;
            this.vGroupBoxVirement.Enabled = this._PayConfig.VIR.Use;
            vNumericUpDownOrdreVIR.Value = this._PayConfig.VIR.OrdreAffichage;
            this.vTextBoxVIRCompte.Text = this._PayConfig.VIR.NumeroCompte;
            // Mode de paiement "Paybox"
            this.vCheckBoxPAYBOX.Checked = this._PayConfig.PAYBOX.Use;
            this.vGroupBoxPAYBOX.Enabled = this._PayConfig.PAYBOX.Use;
            // Test mode is stored as InProduction, so the checkbox shows its negation, just as for
            // the other card providers.
            this.vCheckBoxPAYBOX_TESTMODE.Checked = !this._PayConfig.PAYBOX.InProduction;
            vNumericUpDownOrdrePAYBOX.Value = this._PayConfig.PAYBOX.OrdreAffichage;
            this.vTextBoxPAYBOX_DEVISE.Text = this._PayConfig.PAYBOX.MerchantCurrency;
            this.vTextBoxPAYBOX_IDENTIFIANT.Text = this._PayConfig.PAYBOX.Identifiant;
            this.vTextBoxPAYBOX_RANG.Text = this._PayConfig.PAYBOX.Rang;
            this.vTextBoxPAYBOX_SITE.Text = this._PayConfig.PAYBOX.Site;
            this.vTextBoxPAYBOX_TYPEREG.Text = this._PayConfig.PAYBOX.TypeReg;
            // Mode "CMCIC"
            this.vCheckBoxUseCMCIC.Checked = this._PayConfig.CMCIC.Use;
            this.vGroupBoxCMCIC.Enabled = this._PayConfig.CMCIC.Use;
            this.vCheckBoxCMCIC_TESTMODE.Checked = !this._PayConfig.CMCIC.InProduction;
            vNumericUpDownOrdreCMCIC.Value = this._PayConfig.CMCIC.OrdreAffichage;
            this.vTextBoxCMCIC_DEVISE.Text = this._PayConfig.CMCIC.MerchantCurrency;
            this.vTextBoxCMCIC_MERCHANT_ID.Text = this._PayConfig.CMCIC.MerchantID; ;
            this.vTextBoxCMCIC_PAYS.Text = this._PayConfig.CMCIC.MerchantCountry;
            this.vTextBoxCMCIC_PK.Text = this._PayConfig.CMCIC.MerchantPK;
            this.vTextBoxCMCIC_MERCHANT_TPE.Text = this._PayConfig.CMCIC.MerchantTPE;
            this.vTextBoxCMCIC_TYPEREG.Text = this._PayConfig.CMCIC.TypeReg;
            // L'Opérateur
            this.vCBEnum_CMCIC_Provider.SelectedItem = this._PayConfig.CMCIC.Publisher;
            // Cyber Plus
            this.vCheckBoxCYBERPLUS.Checked = this._PayConfig.CYBERPLUS.Use;
            // The Cyber Plus section follows the same pattern: Use drives both the checkbox and
            // the group box, and InProduction is shown negated as test mode.
            this.vGroupBoxCYBERPLUS.Enabled = this._PayConfig.CYBERPLUS.Use; ;
            vNumericUpDownOrdreCYBPLUS.Value = this._PayConfig.CYBERPLUS.OrdreAffichage;
            this.vCheckBoxCYBERPLUS_TESTMODE.Checked = !this._PayConfig.CYBERPLUS.InProduction;
            this.vTextBoxCYBERPLUS_DEVISE.Text = this._PayConfig.CYBERPLUS.MerchantCurrency;
            this.vTextBoxCYBERPLUS_MERCHANT_ID.Text = this._PayConfig.CYBERPLUS.MerchantID;
            this.vTextBoxCYBPLUS_TYPEREG.Text = this._PayConfig.CYBERPLUS.TypeReg;
            this.vTextBoxCYBERPLUS_PK.Text = this._PayConfig.CYBERPLUS.MerchantPK;
            // Paypal
            this.vCheckBox_PAYPAL_TESTMODE.Checked = !this._PayConfig.PAYPAL.InProduction;
            // The PayPal merchant identifier is shown in the text box named as a mail field.
            this.vCheckBox_PAYPAL_MAIL.Text = this._PayConfig.PAYPAL.MerchantId;
            vNumericUpDownOrdrePAYPAL.Value = this._PayConfig.PAYPAL.OrdreAffichage;
            this.vCheckBox_PAYPAL_DEVISE.Text = this._PayConfig.PAYPAL.MerchantCurrency;
            this.vTextBoxPAYPAL_TYPEREG.Text = this._PayConfig.PAYPAL.TypeReg;

            // The PayPal Use flag and group box are set after the PayPal detail fields, with the
            // same enabling rule as the other modes.
            this.vCheckBoxUsePAYPAL.Checked = this._PayConfig.PAYPAL.Use;
            this.vGroupBoxPayPal.Enabled = this._PayConfig.PAYPAL.Use;
            #endregion
            // The resend button is enabled here once an existing record has been loaded.
            this.vButtonResend.Enabled = true;
            // Reloads the mail boxes now that _ParamMails holds this record's settings; the
            // constructor's call only saw the empty defaults.
            this.LoadDataTypeMail((sydaZo.Parametrage.TypeMailSiteInternet)avComboBoxEnumTypeMail.SelectedItem);
        }

        #region Evenements
        /// <summary>
        /// When the preparer checkbox is ticked, the seller selection is cleared and locked.
        /// Unticking unlocks it but leaves it empty, so any earlier seller has to be chosen again.
        /// </summary>
        private void vCheckBoxPreparateur_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckBoxPreparateur.Checked)
                avRechFileVendeur.ResetObject();
            avRechFileVendeur.Enabled = !vCheckBoxPreparateur.Checked;
        }

        /// <summary>
        /// Reads the subject, template and BCC stored for one mail type from _ParamMails. The
        /// template is split into lines for the multi-line body box.
        /// </summary>
        private void LoadDataTypeMail(piuPlugCatalog.Parametrage.TypeMailSiteInternet typeMail)
        {
            vTextBoxSujet.Text = _ParamMails.GetSubject(typeMail);
            vTextBoxCorps.Lines = FormatString.TransformIntoLines(_ParamMails.GetTemplate(typeMail));
            this.vTextBoxBCC.Text = _ParamMails.GetBCC(typeMail);
        }
        #endregion
        /// <summary>
        /// Each change of mail type reloads the three mail boxes from _ParamMails for the new type,
        /// replacing whatever text they held.
        /// </summary>
        private void avComboBoxEnumTypeMail_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadDataTypeMail((piuPlugCatalog.Parametrage.TypeMailSiteInternet)avComboBoxEnumTypeMail.SelectedItem);
        }

        /// <summary>
        /// Opens the help window through the shared window manager, then hooks the containing
        /// form's Closing event so the help windows go away with this form.
        /// </summary>
        private void vButtonHelp_Click(object sender, EventArgs e)
        {
            ObnoTor.WindowsManager.Manager.Open(null, typeof(Help), false);
            this.FindForm().Closing += new System.ComponentModel.CancelEventHandler(WebsiteModif_Closing);
        }

        /// <summary>
        /// Closes every open Help window that the window manager finds, not just one.
        /// </summary>
        void WebsiteModif_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            foreach(Form form in ObnoTor.WindowsManager.Manager.Search(typeof(Help)))
            {
                form.Close();
            }
        }

        /// <summary>
        /// Stores the subject under the mail type selected when validation runs, so the edit goes
        /// to whichever type the combo box currently shows.
        /// </summary>
        private void vTextBoxSujet_Validated(object sender, EventArgs e)
        {
            piuPlugCatalog.Parametrage.TypeMailSiteInternet typeMail = (piuPlugCatalog.Parametrage.TypeMailSiteInternet)avComboBoxEnumTypeMail.SelectedItem;
            _ParamMails.SetSubject(typeMail,this.vTextBoxSujet.Text);
        }

        /// <summary>
        /// Stores the whole body text as one string under the selected mail type; LoadDataTypeMail
        /// splits it back into lines when that type is shown again.
        /// </summary>
        private void vTextBoxCorps_Validated(object sender, EventArgs e)
        {
            piuPlugCatalog.Parametrage.TypeMailSiteInternet typeMail = (piuPlugCatalog.Parametrage.TypeMailSiteInternet)avComboBoxEnumTypeMail.SelectedItem;
            _ParamMails.SetTemplate(typeMail, this.vTextBoxCorps.Text);
        }

        /// <summary>
        /// Builds the preview from the body box's current text rather than from _ParamMails, so the
        /// preview shows the body exactly as it is in the editor.
        /// </summary>
        private void vButtonApercu_Click(object sender, EventArgs e)
        {
            Apercu apercu = new Apercu();
            // Every literal %RESUME_CDE% in the body is replaced by the order summary that
            // GetResumeCde returns when given null, giving a sample rendering without a real
            // order.
            string htmlTemplate = this.vTextBoxCorps.Text.Replace(@"%RESUME_CDE%",piuPlugCatalog.GestionCdes.CommandeClient.GetResumeCde(null));
            apercu.SetContent(htmlTemplate);
            // Shows the preview with the containing form passed as its owner.
            apercu.ShowOwned(this.FindForm());
        }
    }
}
