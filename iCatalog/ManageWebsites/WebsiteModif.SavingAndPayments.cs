/*
 * Validates and saves the website record edited in this form, turning its controls into add,
 * update and delete instructions for the record base class. Payment settings are written into
 * _PayConfig by event handlers as each control changes. A few extended settings are copied into
 * _SiteExtendedConfig by Collect just before an instruction is built, and both objects are then
 * serialized to XML as instruction arguments. Empty optional choices are sent as the "%nil%"
 * marker. Key files are loaded as text into the auth id or a merchant key, and two menu items ask
 * the replicator to resynchronize the site, closing the form when it answers.
 */
using System;
using System.Windows.Forms;

using System.IO;

using ObnoTor;
using AvTextBox;
using Clients;
using GestionBase;
using InfosReaders;
using RepClient;
using RepGestionBase;
using TemplateRecord;
using RepGestionBase.Replication;


using Lang = LoadResources.LoadPack;

namespace iCatalog.ManageWebsites
{
	public partial class WebsiteModif : RecordSQLObject
    {
        

        /// <summary>
        /// Checks every required field without stopping at the first failure, so all invalid
        /// controls are flagged at once. A field holding only spaces counts as empty, because "   "
        /// trims to "" with length 0. Each failure attaches a VCtrlHotSpot to its control with the
        /// same message code, and the result is true only if no check failed.
        /// </summary>
        protected override bool CheckData()
        {
            bool ret = true;

            if (this.vTextBoxNomSite.Text.Trim().Length < 1)
            {
                new VCtrlHotSpot(this.vTextBoxNomSite, 150994945);
                ret = false;
            }

            if (this.schemaTextBoxTitreSite.Text.Trim().Length < 1)
            {
                new VCtrlHotSpot(this.schemaTextBoxTitreSite, 150994945);
                ret = false;
            }

            if (this.schemaTextBoxContactEmail.Text.Trim().Length < 1)
            {
                new VCtrlHotSpot(this.schemaTextBoxContactEmail, 150994945);
                ret = false;
            }

            if (this.vTextBoxKeywords.Text.Trim().Length < 1)
            {
                new VCtrlHotSpot(this.vTextBoxKeywords, 150994945);
                ret = false;
            }

            if (this.vTextBoxDesc.Text.Trim().Length < 1)
            {
                new VCtrlHotSpot(this.vTextBoxDesc, 150994945);
                ret = false;
            }

            // The four file choosers are also validated without stopping early (the seller unless the
            // preparer is the seller, which empties and greys it). Each call can flag its own control.
            if (!this.avRechFileTemplate.CheckMustExist(true))  ret = false;
            if (!this.avRechFileMagRef.CheckMustExist(true))    ret = false;
            if (!this.avRechFileTCarte.CheckMustExist(true))    ret = false;
            // When the preparer box is checked, an empty seller still passes here and is sent to
            // the builders as "%nil%".
            if (!this.vCheckBoxPreparateur.Checked && !this.avRechFileVendeur.CheckMustExist(true))   ret = false;

            return ret;
        }

        /// <summary>
        /// Builds the site option mask by OR-ing one enum bit for each checked box, then returns it
        /// as an int for the instruction builders. With only the mail and preparer boxes checked,
        /// the result is MailEnabled | PreparateurIsVendeur. With none checked, it is 0.
        /// </summary>
        private int GetFlags()
        {
            sydaZo.GestionCdes.Enums.FlagsConfigSite flags = 0;

            if (this.vCheckBoxMails.Checked)          flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.MailEnabled;
            if (this.vCheckBoxGiveAdvice.Checked)     flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingEnabled;
            if (this.vCheckBoxPostMod.Checked)        flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.RatingPostModeration;
            if (this.vCheckBoxPreparateur.Checked)    flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.PreparateurIsVendeur;

            if (this.vCheckBoxAvoir.Checked)    flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.PaiementBons;
            if (this.vCheckBoxDNHResa.Checked)  flags |= sydaZo.GestionCdes.Enums.FlagsConfigSite.DoNotBlockReservation;

            return (int)flags;
        }

        /// <summary>
        /// An empty profile choice becomes the "%nil%" marker, the same value used for an empty
        /// seller and a zero slideshow number, so the builders never receive an empty string for
        /// these arguments.
        /// </summary>
        private string GetPreparateur()
        {
            if (this.avRechFileProfil.Choix == "")  return "%nil%";
            else                                    return this.avRechFileProfil.Choix;
        }

        private void CheckURL()
        {
            string ret = this.vTextBoxDomainName.Text;

                 if (ret.StartsWith("https://")) ret = ret.Substring("https://".Length);
            else if (ret.StartsWith("http://"))  ret = ret.Substring("http://".Length);

            this.vTextBoxDomainName.Text = ret.Trim();
        }

        /// <summary>
        /// Must run before any instruction is built. It normalizes the domain text that
        /// InstructionAdd and InstructionUpdate read, and copies the GoogleAnalytics id and the
        /// FIAnet fields into _SiteExtendedConfig, whose XML goes into the instruction. Unlike the
        /// payment settings, these values have no change handlers, so skipping this call would save
        /// stale values.
        /// </summary>
        private void Collect()
        {
            this.CheckURL();
            this._SiteExtendedConfig.GoogleAnalytics = this.vTextBoxGA.Text;
            
            this._SiteExtendedConfig.FIAnet_Id              = this.vTextBoxFIAnetSiteID.Text;
            this._SiteExtendedConfig.FIAnet_Login           = this.vTextBoxFIANetLogin.Text;
            this._SiteExtendedConfig.FIAnet_Password        = this.vTextBoxFIAnetPassword.Text;
            // The stored flag is the inverse of the test-mode box, so a checked box saves
            // FIAnet_Production as false.
            this._SiteExtendedConfig.FIAnet_Production      = ! this.vCheckBoxFIANetTestMode.Checked;
        }

		/// <summary>
		/// Builds the insert instruction from the current control values. Name, description,
		/// keywords and domain are lowercased, while contact email and title are passed as typed.
		/// Booleans go in as 0 or 1 through Convert.ToInt32. The stock presentation is the combo's
		/// selected index, which is -1 when nothing is selected.
		/// </summary>
		protected override Instruction InstructionAdd()
		{
            Collect();
            
            // A slideshow number of 0 is sent as "%nil%". For example, NoDiaporama 0 gives "0",
            // which is replaced, while 12 is sent as "12".
            string lNoDiapo = diaporamaSansPhoto.NoDiaporama.ToString();
            if (lNoDiapo == "0" || lNoDiapo == "")
                lNoDiapo = "%nil%";

			// Argument order matches Add.SiteInternet, which differs from the update builder: here
			// the preparer comes before the cash register number, and the slideshow before the
			// mail settings. Keep each call in its own builder's order when editing.
			return Add.SiteInternet(
				this.avRechFileVendeur.Choix == "" ? "%nil%" : this.avRechFileVendeur.Choix,
				this.GetFlags(),
                this.GetPreparateur(),
				this.vNumericUpDownCaisse.ValueInt,
				this.avRechFileMagRef.Choix,
				this.avRechFileTCarte.Choix,
				this.avRechFileTemplate.Choix,
                Convert.ToString(this.avComboBoxEnumCodeIso.SelectedItem),
                this.vTextBoxNomSite.Text.ToLower(),
                this.schemaTextBoxContactEmail.Text,
                this.schemaTextBoxTitreSite.Text,
                this.vTextBoxDesc.Text.ToLower(),
                this.vTextBoxKeywords.Text.ToLower(),
                this.vTextBoxDomainName.Text.ToLower(),
                Convert.ToInt32(this.vCheckBoxStockDiffere.Checked),
                Convert.ToInt32(this.vCheckBoxClosed.Checked),
                this.vComboBoxPresentationStock.SelectedIndex,
                lNoDiapo,
                this._ParamMails.ToXml(),
                this.vNumericUpDownNewP.ValueInt,
                this._PayConfig.ToXml(),
                this._SiteExtendedConfig.ToXml(),
                _AuthID
                );
		}

		/// <summary>
		/// Passes the same values as InstructionAdd, with the record reference added last so the
		/// update targets the edited site. Collect runs first here too.
		/// </summary>
		protected override Instruction InstructionUpdate( string reference )
		{
            Collect();

            string lNoDiapo = diaporamaSansPhoto.NoDiaporama.ToString();
            if (lNoDiapo == "0" || lNoDiapo == "")
                lNoDiapo = "%nil%";

            // Order follows GestionBase.Update.SiteInternet: the cash register number comes before
            // the preparer and the mail settings XML before the slideshow number, the reverse of
            // the add call.
            return GestionBase.Update.SiteInternet(
				this.avRechFileVendeur.Choix == "" ? "%nil%" : this.avRechFileVendeur.Choix,
				this.GetFlags(),
                this.vNumericUpDownCaisse.ValueInt,
				this.GetPreparateur(),
				this.avRechFileMagRef.Choix,
				this.avRechFileTCarte.Choix,
				this.avRechFileTemplate.Choix,
                Convert.ToString(this.avComboBoxEnumCodeIso.SelectedItem),
                this.vTextBoxNomSite.Text.ToLower(),
                this.schemaTextBoxContactEmail.Text,
                this.schemaTextBoxTitreSite.Text,
                this.vTextBoxDesc.Text.ToLower(),
                this.vTextBoxKeywords.Text.ToLower(),
                this.vTextBoxDomainName.Text.ToLower(),
                Convert.ToInt32(this.vCheckBoxStockDiffere.Checked),
                Convert.ToInt32(this.vCheckBoxClosed.Checked),
                this.vComboBoxPresentationStock.SelectedIndex,
                this._ParamMails.ToXml(),
                lNoDiapo,
                this.vNumericUpDownNewP.ValueInt,
                this._PayConfig.ToXml(),
                this._SiteExtendedConfig.ToXml(),
                _AuthID,
                reference );
		}

		/// <summary>
		/// Builds the delete instruction for the site. Quarantaine is passed on unchanged and also
		/// decides whether anything extra is appended.
		/// </summary>
		protected override Instruction InstructionDelete( string reference , string Quarantaine )
		{
            Instruction lInstructions = Delete.SiteInternet(reference, Quarantaine);
            // Only for the value "0" is a conditional update appended to the same instruction
            // list, so it is sent together with the delete. That update sets published to 0 on
            // this site's si_critmod rows whose published is not 0. Any other value leaves just
            // the delete.
            if (Quarantaine == "0")
            {
                // On met à jour les SI la liste de synchronisation.
                lInstructions.Instructions.Add(
                    new InstructionUpdateWithCondition(
                        "si_critmod",
                        new Field[] { new Field("published", 0) },
                        "published <> 0 AND no_si_site = {0}",
                        new Field[] { new Field("no_si_site", reference) },
                        false));
            }
            return lInstructions;
		}

        private void vButtonKey_Click(object sender, EventArgs e)
        {
            // The key file's text replaces _AuthID by reference. If the dialog is cancelled, the
            // previous value stays and is sent again on the next save.
            this.ChooseFileContent( Lang.Translate("Clé d'identification"), ".key", ref this._AuthID);
            
        }

        /// <summary>
        /// Opens a single-file dialog filtered on Ext and, on OK, replaces Contents with the whole
        /// file read as text. Contents is left untouched on cancel. If reading throws, the
        /// exception propagates after the reader is closed, and Contents is again unchanged.
        /// </summary>
        private void ChooseFileContent(string Title, string Ext, ref string Contents)
        {
            OpenFileDialog l = new OpenFileDialog();

            l.Title = Lang.StringFormat("Choisir le fichier contenant «{0}»", Title);
            l.Multiselect = false;
            l.RestoreDirectory = true;
            l.AddExtension = true;
            l.CheckFileExists = true;
            l.DefaultExt = Ext;

            // For Ext ".key" the pattern part of the filter is "(*.key)|*.key". With ".*" it
            // becomes "*.*", which accepts any file.
            l.Filter = Lang.StringFormat("Fichier {0}", Title) + " (*" + Ext + ")|*" + Ext;

            if (l.ShowDialog() == DialogResult.OK)
            {
                // Lecture du contenu du fichier
                StreamReader SR = new StreamReader(l.FileName);

                try
                {
                    Contents = SR.ReadToEnd();
                }
                finally
                {
                    // Closing in finally releases the file handle even when ReadToEnd fails.
                    SR.Close();
                }
            }
        }

        /// <summary>
        /// Each payment provider follows the same pattern: its Use checkbox writes the flag into
        /// _PayConfig and enables its settings group from that flag, so the group is greyed exactly
        /// when the provider is off. Every other provider field is written into _PayConfig on each
        /// change, so saving needs no separate collection step for payments.
        /// </summary>
        private void vCheckBoxSIPSUse_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.Use = this.vCheckBoxSIPSUse.Checked;
            this.vGroupBoxSIPS.Enabled = this._PayConfig.SIPS.Use;
        }

        private void avComboBoxEnumSIPSKit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Casts the selected item straight to the supplier enum, so the combo must hold values
            // of that enum.
            this._PayConfig.SIPS.Publisher = (sydaZo.Parametrage.PaymentsConfig.SIPSSuppliers)this.avComboBoxEnumSIPSKit.SelectedItem;
        }

        private void vTextBoxSIPSMerchant_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.MerchantID = this.vTextBoxSIPSMerchant.Text;
        }

        private void vTextBoxSIPSCurrency_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.MerchantCurrency = this.vTextBoxSIPSCurrency.Text;
        }

        private void vTextBoxSIPSCountry_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.MerchantCountry = this.vTextBoxSIPSCountry.Text;
        }

        private void vNumericUpDownSIPSCaptureDays_ValueChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.CaptureDays = this.vNumericUpDownSIPSCaptureDays.ValueInt;
        }

        private void vButtonSIPSKey_Click(object sender, EventArgs e)
        {
            // Uses ".*" so a merchant key file of any extension can be chosen, and its text
            // becomes MerchantPK.
            this.ChooseFileContent(Lang.Translate("Clé marchand SIPS"), ".*", ref this._PayConfig.SIPS.MerchantPK);
        }

        private void vButtonResend_Click(object sender, EventArgs e)
        {
            // Drops the sync menu at the button's top-left corner.
            this.vSyncMenu.Show( this.vButtonResend , new System.Drawing.Point( 0 , 0 ) );
        }

        private void schemaTextBoxTitreSite_TextChanged(object sender, EventArgs e)
        {
        }

        private void vTextBoxBCC_Validated(object sender, EventArgs e)
        {
            // BCC addresses are stored per mail type. The text is saved for whichever type is
            // selected when the box is validated on losing focus, not on every keystroke.
            sydaZo.Parametrage.TypeMailSiteInternet lTypeMail = (sydaZo.Parametrage.TypeMailSiteInternet)this.avComboBoxEnumTypeMail.SelectedItem;
            this._ParamMails.SetBCC( lTypeMail , this.vTextBoxBCC.Text );
        }

        private void vTextBoxDomainName_Validated(object sender, EventArgs e)
        {
            // Normalizing on leave lets the user see the stripped domain before saving, and
            // Collect does it again on save.
            this.CheckURL();
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.CHQ.Use = this.vCheckBoxChequeUse.Checked;
            this.vGroupBoxCheque.Enabled = this._PayConfig.CHQ.Use;
        }

        private void vCheckBoxVirementUse_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.VIR.Use = this.vCheckBoxVirementUse.Checked;
            this.vGroupBoxVirement.Enabled = this._PayConfig.VIR.Use;
        }

        private void vTextBoxCHQOrdre_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CHQ.Ordre = this.vTextBoxCHQOrdre.Text;
        }

        private void vTextBoxCHQAdresse_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CHQ.Adresse = this.vTextBoxCHQAdresse.Text;
        }

        private void vTextBoxVIRCompte_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.VIR.NumeroCompte = this.vTextBoxVIRCompte.Text;
        }

        private void vCheckBoxPAYBOX_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.Use = this.vCheckBoxPAYBOX.Checked;
            this.vGroupBoxPAYBOX.Enabled = this._PayConfig.PAYBOX.Use;
        }
        
        private void vCheckBoxCYBERPLUS_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.Use = this.vCheckBoxCYBERPLUS.Checked;
            this.vGroupBoxCYBERPLUS.Enabled = this._PayConfig.CYBERPLUS.Use;
        }

        private void vCheckBoxUseCMCIC_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.Use = this.vCheckBoxUseCMCIC.Checked;
            this.vGroupBoxCMCIC.Enabled = this._PayConfig.CMCIC.Use;
        }

        private void vCheckBoxPAYBOX_TESTMODE_CheckedChanged(object sender, EventArgs e)
        {
            // Test-mode boxes store the inverse, so a checked box sets InProduction to false. The
            // same holds for the other providers' test-mode handlers below.
            this._PayConfig.PAYBOX.InProduction = !this.vCheckBoxPAYBOX_TESTMODE.Checked;
        }

        private void vTextBoxPAYBOX_SITE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.Site = this.vTextBoxPAYBOX_SITE.Text;
        }

        private void vTextBoxPAYBOX_RANG_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.Rang = this.vTextBoxPAYBOX_RANG.Text;
        }

        private void vTextBoxPAYBOX_IDENTIFIANT_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.Identifiant = this.vTextBoxPAYBOX_IDENTIFIANT.Text;
        }

        private void vTextBoxPAYBOX_DEVISE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.MerchantCurrency = this.vTextBoxPAYBOX_DEVISE.Text;
        }

        private void vCheckBoxCYBERPLUS_TESTMODE_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.InProduction = !this.vCheckBoxCYBERPLUS_TESTMODE.Checked;
        }

        private void vTextBoxCYBERPLUS_MERCHANT_ID_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.MerchantID = this.vTextBoxCYBERPLUS_MERCHANT_ID.Text;
        }

        private void vTextBoxCYBERPLUS_PK_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.MerchantPK = this.vTextBoxCYBERPLUS_PK.Text;
        }

        private void vTextBoxCYBERPLUS_DEVISE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.MerchantCurrency = this.vTextBoxCYBERPLUS_DEVISE.Text;
        }

        private void vCheckBoxCMCIC_TESTMODE_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.InProduction = !this.vCheckBoxCMCIC_TESTMODE.Checked;
        }

        private void vTextBoxCMCIC_MERCHANT_ID_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.MerchantID = this.vTextBoxCMCIC_MERCHANT_ID.Text;
        }

        private void vTextBoxCMCIC_PK_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.MerchantPK = this.vTextBoxCMCIC_PK.Text;
        }

        private void vTextBoxCMCIC_PAYS_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.MerchantCountry = this.vTextBoxCMCIC_PAYS.Text;
        }

        private void vTextBoxCMCIC_DEVISE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.MerchantCurrency = this.vTextBoxCMCIC_DEVISE.Text;
        }

        private void vTextBoxCMCIC_MERCHANT_TPE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.MerchantTPE = this.vTextBoxCMCIC_MERCHANT_TPE.Text;
        }

        private void vCBEnum_CMCIC_Provider_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.Publisher = (sydaZo.Parametrage.PaymentsConfig.CMCICSuppliers)this.vCBEnum_CMCIC_Provider.SelectedItem;
        }

        private void vCheckBox_PAYPAL_TESTMODE_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYPAL.InProduction = !this.vCheckBox_PAYPAL_TESTMODE.Checked;
        }

        private void vCheckBox_PAYPAL_MAIL_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYPAL.MerchantId = this.vCheckBox_PAYPAL_MAIL.Text;
        }

        private void vCheckBox_PAYPAL_DEVISE_TextChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYPAL.MerchantCurrency = this.vCheckBox_PAYPAL_DEVISE.Text;
        }

        private void vCheckBoxUsePAYPAL_CheckedChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYPAL.Use = this.vCheckBoxUsePAYPAL.Checked;
            this.vGroupBoxPayPal.Enabled = this._PayConfig.PAYPAL.Use;
        }

        private void vTextBoxDomainName_TextChanged(object sender, EventArgs e)
        {
            this.vCMCICURLRetour.Text = "http://" + this.vTextBoxDomainName.Text + "/bank/CMCIC";
            this.vCYBPLUSURLRetour.Text = "http://" + this.vTextBoxDomainName.Text + "/bank/CYBPLUS";
        }

        private void vMenuItemSyncAll_Click(object sender, EventArgs e)
        {
            // Sets ips_sync to 10 on this site's si_site row, keyed by _Reference.
            Instruction lInstructions = new InstructionUpdate(
                    "si_site",
                    new Field[] { new Field("ips_sync", 10) },
                    this._Reference.ToString());

            // The callback ignores the reply message and closes the form holding this control.
            // FindForm is called again inside the callback, and a null result is skipped.
            LienSGBDM.SGBDM.SendToReplicateur(this.FindForm(),
                    Lang.Translate("Demande de synchronisation"),
                    delegate(RepClient.RepMessage msg)
                    {
                        Form lForm = this.FindForm();
                        if (lForm != null)
                            lForm.Close();
                    },
                    lInstructions);
        }

        private void vMenuItemSyncArts_Click(object sender, EventArgs e)
        {
            // Identical to vMenuItemSyncAll_Click except for the value 11 written to ips_sync.
            Instruction lInstructions = new InstructionUpdate(
                    "si_site",
                    new Field[] { new Field("ips_sync", 11) },
                    this._Reference.ToString());

            LienSGBDM.SGBDM.SendToReplicateur(this.FindForm(),
                    Lang.Translate("Demande de synchronisation"),
                    delegate(RepClient.RepMessage msg)
                    {
                        Form lForm = this.FindForm();
                        if (lForm != null)
                            lForm.Close();
                    },
                    lInstructions);
        }

        private void vNumericUpDownOrdreCHQ_DataChanged(object sender, EventArgs e)
        {
            // These handlers store each provider's display position as an integer in _PayConfig
            // whenever the control's value changes.
            this._PayConfig.CHQ.OrdreAffichage = this.vNumericUpDownOrdreCHQ.ValueInt;
        }

        private void vNumericUpDownOrdreVIR_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.VIR.OrdreAffichage = this.vNumericUpDownOrdreVIR.ValueInt;
        }

        private void vNumericUpDownOrdrePAYPAL_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYPAL.OrdreAffichage = this.vNumericUpDownOrdrePAYPAL.ValueInt;
        }

        private void vNumericUpDownOrdreSIPS_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.SIPS.OrdreAffichage = this.vNumericUpDownOrdreSIPS.ValueInt;
        }

        private void vNumericUpDownOrdrePAYBOX_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.PAYBOX.OrdreAffichage = this.vNumericUpDownOrdrePAYBOX.ValueInt;
        }

        private void vNumericUpDownOrdreCYBPLUS_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.CYBERPLUS.OrdreAffichage = this.vNumericUpDownOrdreCYBPLUS.ValueInt;
        }

        private void vNumericUpDownOrdreCMCIC_DataChanged(object sender, EventArgs e)
        {
            this._PayConfig.CMCIC.OrdreAffichage = this.vNumericUpDownOrdreCMCIC.ValueInt;
        }

 
        private void vTextBoxCMCIC_TYPEREG_TextChanged(object sender, System.EventArgs e)
        {
            // Each provider's TypeReg is kept as raw text and written on every change, like the
            // other provider fields.
            this._PayConfig.CMCIC.TypeReg = vTextBoxCMCIC_TYPEREG.Text;
        }

        private void vTextBoxCYBPLUS_TYPEREG_TextChanged(object sender, System.EventArgs e)
        {
            this._PayConfig.CYBERPLUS.TypeReg = vTextBoxCYBPLUS_TYPEREG.Text;
        }

        private void vTextBoxPAYBOX_TYPEREG_TextChanged(object sender, System.EventArgs e)
        {
            this._PayConfig.PAYBOX.TypeReg = vTextBoxPAYBOX_TYPEREG.Text;
        }

        private void vTextBoxSIPS_TYPEREG_TextChanged(object sender, System.EventArgs e)
        {
            this._PayConfig.SIPS.TypeReg = vTextBoxSIPS_TYPEREG.Text;
        }

        private void vTextBoxPAYPAL_TYPEREG_TextChanged(object sender, System.EventArgs e)
        {
            this._PayConfig.PAYPAL.TypeReg = vTextBoxPAYPAL_TYPEREG.Text;
        }

        #region IDisposable

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only when disposing is true, and
            // base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
