/*
 * Lets the user enter the barcodes of a transfer between an emitting and a receiving store, with a
 * header (type, date, label, collection, coefficient) held in a DatasTra. The constructor hides
 * the transfer types the user has no right to and fills the header fields. It also limits the list
 * to the transfer's reference and can lock the emitting store. A scan, or validating the quantity,
 * runs CheckDatas and then RecordCB, which sends an add or update instruction to the replicator.
 * ApresSauvegardeCB then takes the new header reference after the first save, rebuilds and reloads
 * the list, and resets the entry fields. Closing the form starts a background update of the header
 * and refreshes the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ObnoTor;
using ObnoTor.VirtualForms;
using Browse;
using DesignProgress;
using GestionBase;
using IOLicence;
using LectureCodeBarres;
using static LectureCodeBarres.QueVeuxTu;
using LienSGBDM;
using LienSGBDM.UIs;
using Listes;
using LoadResources;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;
using MelnoBex.Templates;
using MelnoBex;


namespace SaisieCodeBarres.Transfert
{
	public class SaisieTransfert : VForm
    {
        #region Membres

        /// <summary>
        /// Header of the transfer being edited, replaced by the constructor argument. A Reference
        /// of "" means the header is not saved yet; ApresSauvegardeCB fills it in from the
        /// replicator's returns after the first successful save.
        /// </summary>
        private DatasTra _DatasTra = new DatasTra();

        /// <summary>
        /// Internal number of the row loaded through the list's modify action. When it is not
        /// empty, RecordCB sends an update instead of an add. It is cleared after each successful
        /// save.
        /// </summary>
        private string _RefCodeBarres = "";
        /// <summary>
        /// Set by quantity validation so that the next search completion records the code even when
        /// auto quantity is off. It is cleared at the end of every CheckDatas and of every search
        /// completion.
        /// </summary>
        private bool _Valide = false;

        /// <summary>
        /// Hot spots placed on both store fields when they hold the same store, kept so TestMags
        /// can close them once the stores differ.
        /// </summary>
        private VCtrlHotSpot _ErrorEmet;
        private VCtrlHotSpot _ErrorRec;

        #endregion

        #region  Designer

        private VSeparator vSeparator1;
        private VGroupBox vGroupBoxNewCB;
        private VGroupBox vGroupBoxListCB;
        private Browse.BrowseColumnHeader bColCode;
        private Browse.BrowseColumnHeader bColQteD;
        private Browse.BrowseColumnHeader bColMagE;
        private Browse.BrowseColumnHeader bColMagR;
        private Browse.BrowseColumnHeader bColCodeModele;
        private Browse.BrowseColumnHeader bColLibModele;
        private Browse.BrowseColumnHeader bColLibCritere;
        private Browse.BrowseColumnHeader bColNiv1;
        private Browse.BrowseColumnHeader bColNiv2;
        private Browse.BrowseColumnHeader bColNiv3;
        private Browse.BrowseColumnHeader bColNiv4;
        private Browse.BrowseColumnHeader bColTaille;
        private Browse.BrowseColumnHeader bColMarque;
        private Browse.BrowseColumnHeader bColRFS;
        private Browse.BrowseColumnHeader bColCat1;
        private Browse.BrowseColumnHeader bColCat2;
        private Browse.BrowseColumnHeader bColCat3;
        private Browse.BrowseColumnHeader bColCat4;
        private VRetractGroup2 vRetractGroup21;
        private MelnoBex.AvComboBoxEnum vComboBoxTypeTra;
        private ObnoTor.AvDate avDate;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private VLabel vLabelCoef;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
        private VLabel vLabelColl;
        private VLabel vLabelType;
        private VLabel vLabelLib;
        private VLabel vLabelDate;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumSaisieQte;
        private MelnoBex.Templates.VButtonTemplate vButtonBrowseModif;
        private MelnoBex.Templates.VButtonTemplate vButtonBrowseDel;
        private Browse.Browse browseCb;
        private VLabel vLabelCB;
        private VCheckBox vCheckBoxQteAuto;
        private VLabel vLabelQte;
        private VPanel vPanelSaisieCB;
        private VButton vButtonEntSave;
        private ControlCode controlCodeBarres;
        private VButton vButtonEntModif;
        private VPanel vPanelEnteteFields;
        private MelnoBex.Templates.VButtonTemplate vButtonFermer;
        private FileSchema fileSchemaCode;
        private AvTextBox.AvRechFile avRechFileMagRec;
        private AvTextBox.AvRechFile avRechFileMagEme;
        private VLabel vLabelMagR;
        private VLabel vLabelMagE;
        private VSeparator vSeparator2;
        private VPanel vPanelMain;
        private FileSchema fileEntTraBar;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructeur

        public SaisieTransfert(DatasTra datas)
		{
			//
			// Requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();			
			
			// datas is dereferenced a few lines below, so it must not be null.
			_DatasTra = datas;			

            Rights rights = SGBDM.Replicateur.CurrentRights;
            // Collects the OpTra values to hide from the type combo. RécupÚnSel is always hidden,
            // and each other value is hidden when its matching right is missing. For example, a
            // user holding only Créer_des_transferts keeps CréerOrig but loses ModifOrig,
            // SupprOrig, ValidOrig, CréerDir and ModifDir.
            List<object> filterList = new List<object>();

			filterList.Add(OpTra.RécupÚnSel);
            if (!rights.ContainsAtLeastOne(CSTRights.Créer_des_transferts))	filterList.Add(OpTra.CréerOrig);
            if (!rights.ContainsAtLeastOne(CSTRights.Modifier_des_transferts))	filterList.Add(OpTra.ModifOrig);
            if (!rights.ContainsAtLeastOne(CSTRights.Supprimer_des_transferts))	filterList.Add(OpTra.SupprOrig);
            if (!rights.ContainsAtLeastOne(CSTRights.Valider_des_transferts))	filterList.Add(OpTra.ValidOrig);
			
            if (!rights.ContainsAtLeastOne(CSTRights.Créer_un_transfert))	filterList.Add(OpTra.CréerDir);
            if (!rights.ContainsAtLeastOne(CSTRights.Émettre_un_transfert))	filterList.Add(OpTra.ModifDir);
            
			// The filter is applied before RefreshEntete, which selects _DatasTra.Type in this
			// combo.
			vComboBoxTypeTra.IFilter(filterList.ToArray());			
			RefreshEntete();

            // With no reference the list filters on no_enttrabar '0'. Otherwise it shows this
            // header's rows whose code meets ConditionCode's article condition on alias c or has
            // no type, leaving out quarantined rows. Quotes in the reference are doubled before
            // being embedded, so A'1 becomes A''1. ApresSauvegardeCB builds the same filter, so
            // keep the two in step.
            if(_DatasTra.Reference == "")	browseCb.SqlAddWhere = "no_enttrabar = '0'";
            else							browseCb.SqlAddWhere = string.Format("no_enttrabar = '{0}' AND ({1} OR c.type IS NULL)  AND t.quarantaine = 0",(datas.Reference ?? "").Replace("'", "''"),ConditionCode.RetourWhereArticle("c") );

            // Loading the list waits until the form is shown.
            Shown += new EventHandler(SaisieReception_Shown);

            // The aliases passed here match the ones used by the columns' ChampSQL (mod, crit,
            // rfs, marq, n1…n4, c1…c4). The two store columns are then given translated titles.
            AutoFormat.ForceFormat(bColMagE,FormatHeaderType.Magasin,"emag"); bColMagE.Text = LoadPack.Translate("Magasins émetteurs");
            AutoFormat.ForceFormat(bColMagR,FormatHeaderType.Magasin,"rmag"); bColMagR.Text = LoadPack.Translate("Magasins récepteurs");
            AutoFormat.ForceFormat(bColCodeModele,FormatHeaderType.Code_Modele,"mod");
            AutoFormat.ForceFormat(bColLibModele,FormatHeaderType.Modele,"mod");
            AutoFormat.ForceFormat(bColLibCritere,FormatHeaderType.Critere,"crit");
            AutoFormat.ForceFormat(bColRFS,FormatHeaderType.Sous_famille,"rfs");
            AutoFormat.ForceFormat(bColMarque,FormatHeaderType.Marque,"marq");
            AutoFormat.ForceFormat(bColNiv1,FormatHeaderType.Niveau1,"n1");
            AutoFormat.ForceFormat(bColNiv2,FormatHeaderType.Niveau2,"n2");
            AutoFormat.ForceFormat(bColNiv3,FormatHeaderType.Niveau3,"n3");
            AutoFormat.ForceFormat(bColNiv4,FormatHeaderType.Niveau4,"n4");
            AutoFormat.ForceFormat(bColCat1,FormatHeaderType.Categorie1,"c1");
            AutoFormat.ForceFormat(bColCat2,FormatHeaderType.Categorie2,"c2");
            AutoFormat.ForceFormat(bColCat3,FormatHeaderType.Categorie3,"c3");
            AutoFormat.ForceFormat(bColCat4,FormatHeaderType.Categorie4,"c4");

            // Without the Mouvement_TraOtherEmet right, the emitting store is forced to the
            // current service's store and cannot be changed.
            if (!(SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Mouvement_TraOtherEmet)))
			{
                avRechFileMagEme.Choix = SGBDM.Replicateur.CurrentService.NoMagasin;
                avRechFileMagEme.Locked = true;
			}
		}

        /// <summary>
        /// Déclenche la recherche
        /// </summary>
        private void SaisieReception_Shown(object sender, EventArgs e)
        {
            // The list is loaded first, then focus goes to the emitting store so entry can start
            // there.
            browseCb.GeneListe(); 
            this.avRechFileMagEme.Focus();
        }

        #endregion
        /// <summary>
        /// Controle la présence d'une erreur
        /// </summary>
        private void WritingResult( RepMessage Message )
        {
            // Any answer code other than OK becomes a RepException. This is the callback for
            // header updates and the failure branch of ApresSauvegardeCB.
            if(Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)	throw new RepException(Message);
        }

        #region Entete

        #region Refresh

        /// <summary>
		/// Met à jour l'affichage des informations
		/// </summary>
		private void RefreshEntete()
		{
            // Copies the DatasTra values into the header controls.
            vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
            vComboBoxTypeTra.Invalidate();
			avDate.Date = _DatasTra.Date;

            // An empty collection resets the finder instead of setting "" as its choice.
            if (_DatasTra.No_Collection == "")	AvRechFileCollection.ResetObject();
            else								AvRechFileCollection.Choix = _DatasTra.No_Collection;

            schemaTextBoxLib.Text = _DatasTra.Libelle;
            schemaNumUpDownCoef.Value = _DatasTra.Coeff;
            this.avRechFileMagEme.Focus();
        }
		#endregion

		private void vChkBxAuto_CheckedChanged(object sender, EventArgs e)
		{
            // With auto quantity on, the quantity is locked at 1 and each completed scan records
            // at once. With it off, the user types a quantity and validating that field triggers
            // the record.
            if(vCheckBoxQteAuto.Checked)
			{				
                vLabelQte.Enabled = false;
                schemaNumSaisieQte.Enabled      = false;
                schemaNumSaisieQte.Value = 1;
			}
			else
			{				
				vLabelQte.Enabled = true;
                schemaNumSaisieQte.Enabled      = true;
			}
            
            // Focus goes back to the barcode field so the next scan lands there.
            controlCodeBarres.Focus();
		}

        #endregion

        #region Saisie code barres

        private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selected row clears the code and sets the quantity back to 1.
            ReInitCBFields();
        }

        private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
        {
            // Loads the selected row into the entry fields. Data 0 is the code and data 1 the
            // quantity; custom data 0 and 1 fill the emitting and receiving stores. The row
            // reference goes into _RefCodeBarres, so the next RecordCB updates this row.
            BListViewItem item = browseCb.Items[browseCb.Selected];
            controlCodeBarres.Text = item.data[0].donnee.ToString();
            schemaNumSaisieQte.Value = Convert.ToInt32(item.data[1].donnee);
            avRechFileMagEme.Choix = Convert.ToString(browseCb.GetCustomData(0));
            avRechFileMagRec.Choix = Convert.ToString(browseCb.GetCustomData(1));
            _RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);
        }

        private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // Builds one Delete.TraCode instruction per selected internal number and sends them
            // all in one batch.
            Instructions instructions = new Instructions();
            string[] delete = browseCb.GetSelectedNoInterne();
            for (int a = 0 ; a < delete.Length ; a++)
            {
                string codebarre = delete[a];
                string noMagasin = "";
                // Hidden values follow the visible columns. With the 18 columns configured, index
                // 18 holds the row number and index 19 the store. If no row matches, noMagasin
                // stays "".
                for (int i = 0 ; i < browseCb.Items.Count ; i++)
                {
                    if (browseCb.Items[i].data[browseCb.Columns.Count].donnee.ToString() == codebarre)
                    {
                        noMagasin = Convert.ToString(browseCb.Items[i].data[browseCb.Columns.Count + 1].donnee);
                        break;
                    }
                }
                Instruction inst = Delete.TraCode(codebarre, noMagasin);
                instructions.Add(inst);
            }
            // Uses the same callback as a save, so the list is reloaded after the deletion.
            SGBDM.SendToReplicateur(this, LoadResources.LoadPack.Translate("Suppression de codes barres"), ApresSauvegardeCB, instructions);
        }
        #endregion

        #region Gestion CodeBarres

        /// <summary>
        /// Après le scan
        /// </summary>
        private void controlCodeBarres_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            // For an article result from a test search, a user-type code or the partial option,
            // the box takes the returned code with its leading zeros stripped and then trimmed.
            // For example, "000123 " becomes "123 " and then "123".
            if (e.Parametre.TypeInformation == TypeInformation.Article)
            {
                RetourArticle retour = (RetourArticle)e.Parametre;
                if (retour.Action == TAction.TestRecherche || retour.TypeCode == TTypeDeCode.TCB_USER || ParamCodeBarres.OptionCodeBarres.Partiel)
                {
                    controlCodeBarres.Text = retour.Code.TrimStart('0').Trim();
                }
            }
            // Records only in auto mode or right after quantity validation. _Valide is then
            // cleared so a later scan without validation does not record.
            if (vCheckBoxQteAuto.Checked || _Valide)
            {
                if (CheckDatas())
                    RecordCB();
            }
            _Valide = false;
		}

        /// <summary>
        /// La validation de la quantité valide la saisie
        /// </summary>
        private void schemaNumSaisieQte_Validated(object sender, EventArgs e)
        {
            // _Valide must be set after CheckDatas, because CheckDatas clears it. Running the
            // search again makes the completion handler do the record.
            if (CheckDatas())
            {
                _Valide = true;
                controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
            }
        }

        /// <summary>
        /// Every check runs without stopping early, so each failing field gets its own hot spot. An
        /// empty or blank code fails without any hot spot. Quantity is only checked when auto
        /// quantity is off.
        /// </summary>
        private bool CheckDatas()
        {
            bool ok = true;
            if (controlCodeBarres.Text.Trim().Length > 0)
            {
                //Vérification quantité
                if (!vCheckBoxQteAuto.Checked && schemaNumSaisieQte.Value < 1)
                {
                    new VCtrlHotSpot(schemaNumSaisieQte, 150994946);
                    ok = false;
                }

                //Mag Transfert
                if (avRechFileMagEme.Choix == avRechFileMagRec.Choix)
                {
                    // The same store on both sides flags both fields; the hot spots are stored so
                    // TestMags can close them.
                    _ErrorEmet = new VCtrlHotSpot(avRechFileMagEme, 150994962);
                    _ErrorRec = new VCtrlHotSpot(avRechFileMagRec, 150994962);
                    ok = false;
                }

                if (!avRechFileMagEme.CheckMustExist(true))
                    ok = false;
                if (!avRechFileMagRec.CheckMustExist(true))
                    ok = false;
            }
            else
            {
                ok = false;
            }
            // Cleared on every path, whether the checks passed or failed.
            _Valide = false;
            return ok;
        }

        private void avRechFileMagEme_DataValidated(object sender, EventArgs e)
        {
            TestMags();
        }

        private void avRechFileMagRec_DataValidated(object sender, EventArgs e)
        {
            TestMags();
        }

        private void TestMags()
        {
            // Acts only after CheckDatas has created both hot spots, closing them once the two
            // choices differ.
            if (_ErrorRec != null && _ErrorEmet != null)
            {
                if (avRechFileMagEme.Choix != avRechFileMagRec.Choix)
                {
                    _ErrorEmet.Close();
                    _ErrorRec.Close();
                }
            }
        }

        private void RecordCB()
        {
            Instruction inst;
            // Chooses between three instructions. With neither a row nor a header reference,
            // GetInstructionAdd creates the header and the code together. With only a header
            // reference, Add.TraCode attaches the code to it. With a row reference, Update.TraCode
            // rewrites that row.
            if (_RefCodeBarres == "")
            {
                if (_DatasTra.Reference == "")    //Enregistrement de l'entete et du CB
                    inst = _DatasTra.GetInstructionAdd(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix);
                else    //Enregistrement du CB uniquement
                    inst = GestionBase.Add.TraCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix, _DatasTra.Reference);
            }
            else
            {
                inst = GestionBase.Update.TraCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix, _DatasTra.Reference, _RefCodeBarres);
            }
            SGBDM.SendToReplicateur(this, LoadResources.LoadPack.Translate("Ajout du code barres à la réception"), ApresSauvegardeCB, inst);
        }

        /// <summary>
        /// Après l'enregistrement des codes barres
        /// </summary>
        private void ApresSauvegardeCB(RepMessage Message)
        {
            // On success, StrErr carries the XML list of returned numbers. On the first save it
            // gives the new header number, which is kept as Reference.
            if (Message.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
            {
                NoReturns returns = TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(Message.StrErr);
                if (_DatasTra.Reference == "" && returns.ListReturn.Count > 0)
                    _DatasTra.Reference = returns.ReturnNo_Interne("enttrabar");
                // The list is limited to the now-known header, and the returned tracode row is
                // selected after reloading.
                browseCb.SqlAddWhere = string.Format("no_enttrabar = '{0}' AND ({1} OR c.type IS NULL) AND t.quarantaine = 0", (_DatasTra.Reference ?? "").Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));
                browseCb.ActiveFocus = false;
                browseCb.SelectReference = returns.ReturnNo_Interne("tracode");
                browseCb.GeneListe();
                _RefCodeBarres = "";
                // The designer starts this button disabled, so the header can only be edited once
                // a barcode has been saved.
                vButtonEntModif.Enabled = true;
                controlCodeBarres.Text = "";
                controlCodeBarres.Focus();
                schemaNumSaisieQte.Value = 1;
            }
            else
            {
                WritingResult(Message);
            }
        }




        private void ReInitCBFields()
        {
            controlCodeBarres.Text = "";
            schemaNumSaisieQte.Value = 1;
        }
        #endregion

        #region Modifications entete

        private void vButtonEntModif_Click(object sender, EventArgs e)
        {
            // The barcode panel is disabled while the header is edited, so no code is recorded
            // with stale header values. ModifEntete enables it again.
            vPanelEnteteFields.Enabled = true;
            vButtonEntSave.Enabled = true;
            vPanelSaisieCB.Enabled = false;
        }

        private void vButtonEntSave_Click(object sender, EventArgs e)
        {
            // Both checks always run, so both hot spots can show. A date whose year is before
            // 1800, such as 1799, counts as missing.
            bool ok = true;
            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, 150994945);
                ok = false;
            }
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                ok = false;
            }
            if (ok)
            {
                vPanelEnteteFields.Enabled = false;
                vButtonEntSave.Enabled = false;
                ModifEntete();
            }
        }

        /// <summary>
        /// The controls are copied into DatasTra before GetInstructionUpdate, so the instruction
        /// carries the new values. The local values stay changed even if WritingResult then throws.
        /// </summary>
        private void ModifEntete()
        {
            _DatasTra.Coeff = schemaNumUpDownCoef.Value;
            _DatasTra.Date = avDate.Date;
            _DatasTra.Libelle = schemaTextBoxLib.Text;
            _DatasTra.No_Collection = AvRechFileCollection.Choix;
            _DatasTra.Type = ((OpTra)vComboBoxTypeTra.SelectedItem);

            vPanelSaisieCB.Enabled = true;
            avRechFileMagEme.Focus();

            //Save infos bdd
            Instruction inst = _DatasTra.GetInstructionUpdate(false);
            
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"), WritingResult, inst);
        }

        #endregion


        #region MAJ transfert
        /// <summary>
		/// Lance la mise à jour du transfert
		/// </summary>
		private void AskMaJTransfert()
		{
			// Nothing is sent when the header was never saved.
			if(_DatasTra.Reference != "")
			{
				Traitment traitMAJ_list = new Traitment();
				traitMAJ_list.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(updateEntete_TraitmentProc);
				traitMAJ_list.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(updateEntete_TraitmentComplete);
				// Runs in the background with progress, on the window this one is opened over: the
				// close goes ahead while the update is sent, and its end no longer cancels it.
				traitMAJ_list.BeginExecute(Owner ?? this, new object[0]);
			}
		}

		private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
            // Runs inside the Traitment and sets maj to 0 on the enttrabar row of this reference.
            SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("enttrabar", new Field[] { new Field("maj", 0) }, _DatasTra.Reference));
		}

		private void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
            // Only on success, and only when a calling list was provided, is that list reloaded
            // and asked to update this transfer.
            if (Error == null && _DatasTra.ToRefresh != null)
            {
                _DatasTra.ToRefresh.browseTra.GeneListe();
                _DatasTra.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.Transfert, _DatasTra.Reference);
            }
        }
			
        #endregion

        #region Boutons ET Evenements form

        private void vButtonFermer_Click(object sender, System.EventArgs e)
		{
            // Closing raises FormClosing, which starts AskMaJTransfert. This button is also the
            // CancelButton, so Escape goes through here too.
            this.Close();
		}
        private void SaisieTransfert_FormClosing(object sender, FormClosingEventArgs e)
        {
            AskMaJTransfert();
        }

        #endregion


        #region Designer generated code

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the designer's component container.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieTransfert));
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vGroupBoxNewCB = new MelnoBex.VGroupBox();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vLabelMagR = new MelnoBex.VLabel();
            this.vLabelMagE = new MelnoBex.VLabel();
            this.avRechFileMagRec = new AvTextBox.AvRechFile();
            this.avRechFileMagEme = new AvTextBox.AvRechFile();
            this.controlCodeBarres = new LectureCodeBarres.ControlCode();
            this.fileSchemaCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vCheckBoxQteAuto = new MelnoBex.VCheckBox();
            this.schemaNumSaisieQte = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelQte = new MelnoBex.VLabel();
            this.vLabelCB = new MelnoBex.VLabel();
            this.vButtonBrowseModif = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonBrowseDel = new MelnoBex.Templates.VButtonTemplate();
            this.browseCb = new Browse.Browse();
            this.bColCode = new Browse.BrowseColumnHeader();
            this.bColQteD = new Browse.BrowseColumnHeader();
            this.bColMagE = new Browse.BrowseColumnHeader();
            this.bColMagR = new Browse.BrowseColumnHeader();
            this.bColCodeModele = new Browse.BrowseColumnHeader();
            this.bColLibModele = new Browse.BrowseColumnHeader();
            this.bColLibCritere = new Browse.BrowseColumnHeader();
            this.bColNiv1 = new Browse.BrowseColumnHeader();
            this.bColNiv2 = new Browse.BrowseColumnHeader();
            this.bColNiv3 = new Browse.BrowseColumnHeader();
            this.bColNiv4 = new Browse.BrowseColumnHeader();
            this.bColTaille = new Browse.BrowseColumnHeader();
            this.bColMarque = new Browse.BrowseColumnHeader();
            this.bColRFS = new Browse.BrowseColumnHeader();
            this.bColCat1 = new Browse.BrowseColumnHeader();
            this.bColCat2 = new Browse.BrowseColumnHeader();
            this.bColCat3 = new Browse.BrowseColumnHeader();
            this.bColCat4 = new Browse.BrowseColumnHeader();
            this.vGroupBoxListCB = new MelnoBex.VGroupBox();
            this.vRetractGroup21 = new MelnoBex.VRetractGroup2();
            this.vPanelEnteteFields = new MelnoBex.VPanel();
            this.vComboBoxTypeTra = new MelnoBex.AvComboBoxEnum();
            this.vLabelDate = new MelnoBex.VLabel();
            this.vLabelLib = new MelnoBex.VLabel();
            this.vLabelType = new MelnoBex.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.vLabelColl = new MelnoBex.VLabel();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileEntTraBar = new LienSGBDM.UIs.FileSchema(this.components);
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.vLabelCoef = new MelnoBex.VLabel();
            this.vButtonEntModif = new MelnoBex.VButton();
            this.vButtonEntSave = new MelnoBex.VButton();
            this.vPanelSaisieCB = new MelnoBex.VPanel();
            this.vButtonFermer = new MelnoBex.Templates.VButtonTemplate();
            this.vPanelMain = new MelnoBex.VPanel();
            this.vGroupBoxNewCB.SuspendLayout();
            this.vGroupBoxListCB.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vPanelEnteteFields.SuspendLayout();
            this.vPanelSaisieCB.SuspendLayout();
            this.vPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vSeparator1.Location = new System.Drawing.Point(0, 139);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(549, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            // 
            // vGroupBoxNewCB
            // 
            this.vGroupBoxNewCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxNewCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNewCB.Controls.Add(this.vSeparator2);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelMagR);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelMagE);
            this.vGroupBoxNewCB.Controls.Add(this.avRechFileMagRec);
            this.vGroupBoxNewCB.Controls.Add(this.avRechFileMagEme);
            this.vGroupBoxNewCB.Controls.Add(this.controlCodeBarres);
            this.vGroupBoxNewCB.Controls.Add(this.vCheckBoxQteAuto);
            this.vGroupBoxNewCB.Controls.Add(this.schemaNumSaisieQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelQte);
            this.vGroupBoxNewCB.Controls.Add(this.vLabelCB);
            this.vGroupBoxNewCB.Location = new System.Drawing.Point(0, 193);
            this.vGroupBoxNewCB.Name = "vGroupBoxNewCB";
            this.vGroupBoxNewCB.Size = new System.Drawing.Size(549, 73);
            this.vGroupBoxNewCB.TabIndex = 0;
            this.vGroupBoxNewCB.TabStop = false;
            this.vGroupBoxNewCB.Text = "Nouveau code barres";
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Location = new System.Drawing.Point(264, 19);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(20, 48);
            this.vSeparator2.TabIndex = 4;
            this.vSeparator2.TabStop = false;
            this.vSeparator2.VerticalSeparator = true;
            // 
            // vLabelMagR
            // 
            this.vLabelMagR.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMagR.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMagR.Location = new System.Drawing.Point(6, 46);
            this.vLabelMagR.Name = "vLabelMagR";
            this.vLabelMagR.Size = new System.Drawing.Size(87, 21);
            this.vLabelMagR.TabIndex = 2;
            this.vLabelMagR.Text = "Mag. &récepteur";
            this.vLabelMagR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelMagE
            // 
            this.vLabelMagE.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMagE.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMagE.Location = new System.Drawing.Point(6, 19);
            this.vLabelMagE.Name = "vLabelMagE";
            this.vLabelMagE.Size = new System.Drawing.Size(87, 21);
            this.vLabelMagE.TabIndex = 0;
            this.vLabelMagE.Text = "Mag. émette&ur";
            this.vLabelMagE.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avRechFileMagRec
            // 
            this.avRechFileMagRec.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileMagRec.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileMagRec.IgnoreRef = "";
            this.avRechFileMagRec.Location = new System.Drawing.Point(93, 46);
            this.avRechFileMagRec.Name = "avRechFileMagRec";
            this.avRechFileMagRec.PreActiveRechereche = false;
            this.avRechFileMagRec.Size = new System.Drawing.Size(134, 21);
            this.avRechFileMagRec.TabIndex = 3;
            this.avRechFileMagRec.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.avRechFileMagRec.Titre = "";
            this.avRechFileMagRec.DataValidated += new System.EventHandler(this.avRechFileMagRec_DataValidated);
            // 
            // avRechFileMagEme
            // 
            this.avRechFileMagEme.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileMagEme.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileMagEme.IgnoreRef = "";
            this.avRechFileMagEme.Location = new System.Drawing.Point(93, 19);
            this.avRechFileMagEme.Name = "avRechFileMagEme";
            this.avRechFileMagEme.PreActiveRechereche = false;
            this.avRechFileMagEme.Size = new System.Drawing.Size(134, 21);
            this.avRechFileMagEme.TabIndex = 1;
            this.avRechFileMagEme.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.avRechFileMagEme.Titre = "";
            this.avRechFileMagEme.DataValidated += new System.EventHandler(this.avRechFileMagEme_DataValidated);
            // 
            // controlCodeBarres
            // 
            this.controlCodeBarres.Champs = "code";
            this.controlCodeBarres.FileSchema = this.fileSchemaCode;
            this.controlCodeBarres.ForceColor = false;
            this.controlCodeBarres.KeepDisplay = true;
            this.controlCodeBarres.Location = new System.Drawing.Point(392, 20);
            this.controlCodeBarres.Name = "controlCodeBarres";
            this.controlCodeBarres.Size = new System.Drawing.Size(140, 20);
            this.controlCodeBarres.SupportTransparency = false;
            this.controlCodeBarres.TabIndex = 6;
            this.controlCodeBarres.TextInterieur = "Rechercher par codes...";
            this.controlCodeBarres.TypeRecherche = LectureCodeBarres.TypeRecherche.Toute;
            this.controlCodeBarres.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.controlCodeBarres_EvRechercheTerminee);
            // 
            // fileSchemaCode
            // 
            this.fileSchemaCode.Table = "code";
            // 
            // vCheckBoxQteAuto
            // 
            this.vCheckBoxQteAuto.AutoSize = true;
            this.vCheckBoxQteAuto.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxQteAuto.Checked = true;
            this.vCheckBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxQteAuto.ImageFromIconPack = null;
            this.vCheckBoxQteAuto.Location = new System.Drawing.Point(456, 50);
            this.vCheckBoxQteAuto.Name = "vCheckBoxQteAuto";
            this.vCheckBoxQteAuto.Size = new System.Drawing.Size(73, 17);
            this.vCheckBoxQteAuto.TabIndex = 9;
            this.vCheckBoxQteAuto.TabStop = false;
            this.vCheckBoxQteAuto.Text = "Qté. &auto.";
            this.vToolTip.SetToolTip(this.vCheckBoxQteAuto, "Cocher pour appliquer automatiquement une quantité au code barres");
            this.vCheckBoxQteAuto.UseVisualStyleBackColor = true;
            this.vCheckBoxQteAuto.CheckedChanged += new System.EventHandler(this.vChkBxAuto_CheckedChanged);
            // 
            // schemaNumSaisieQte
            // 
            this.schemaNumSaisieQte.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumSaisieQte.Enabled = false;
            this.schemaNumSaisieQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumSaisieQte.Location = new System.Drawing.Point(392, 47);
            this.schemaNumSaisieQte.Name = "schemaNumSaisieQte";
            this.schemaNumSaisieQte.Size = new System.Drawing.Size(58, 20);
            this.schemaNumSaisieQte.TabIndex = 8;
            this.schemaNumSaisieQte.Value = 1;
            this.schemaNumSaisieQte.Validated += new System.EventHandler(this.schemaNumSaisieQte_Validated);
            // 
            // vLabelQte
            // 
            this.vLabelQte.AutoSize = true;
            this.vLabelQte.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelQte.Enabled = false;
            this.vLabelQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelQte.Location = new System.Drawing.Point(311, 50);
            this.vLabelQte.Name = "vLabelQte";
            this.vLabelQte.Size = new System.Drawing.Size(47, 13);
            this.vLabelQte.TabIndex = 7;
            this.vLabelQte.Text = "&Quantité";
            // 
            // vLabelCB
            // 
            this.vLabelCB.AutoSize = true;
            this.vLabelCB.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCB.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCB.Location = new System.Drawing.Point(311, 23);
            this.vLabelCB.Name = "vLabelCB";
            this.vLabelCB.Size = new System.Drawing.Size(64, 13);
            this.vLabelCB.TabIndex = 5;
            this.vLabelCB.Text = "Code &barres";
            // 
            // vButtonBrowseModif
            // 
            this.vButtonBrowseModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonBrowseModif.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vButtonBrowseModif.IconSize = 32;
            this.vButtonBrowseModif.Image = null;
            this.vButtonBrowseModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonBrowseModif.ImageFromIconPack = "Modifier";
            this.vButtonBrowseModif.Location = new System.Drawing.Point(6, 158);
            this.vButtonBrowseModif.MultiLineLabel = true;
            this.vButtonBrowseModif.Name = "vButtonBrowseModif";
            this.vButtonBrowseModif.Size = new System.Drawing.Size(75, 23);
            this.vButtonBrowseModif.TabIndex = 1;
            this.vButtonBrowseModif.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vButtonBrowseModif, "Modifie l\'enregistrement actuellement sélectionné");
            this.vButtonBrowseModif.UseVisualStyleBackColor = true;
            // 
            // vButtonBrowseDel
            // 
            this.vButtonBrowseDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonBrowseDel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vButtonBrowseDel.IconSize = 32;
            this.vButtonBrowseDel.Image = null;
            this.vButtonBrowseDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonBrowseDel.ImageFromIconPack = "Supprimer";
            this.vButtonBrowseDel.Location = new System.Drawing.Point(87, 158);
            this.vButtonBrowseDel.MultiLineLabel = true;
            this.vButtonBrowseDel.Name = "vButtonBrowseDel";
            this.vButtonBrowseDel.Size = new System.Drawing.Size(83, 23);
            this.vButtonBrowseDel.TabIndex = 2;
            this.vButtonBrowseDel.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonBrowseDel, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonBrowseDel.UseVisualStyleBackColor = true;
            // 
            // browseCb
            // 
            this.browseCb.ActiveLecture = false;
            this.browseCb.AllowDrop = true;
            this.browseCb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCb.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCb.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCb.BCreer = null;
            this.browseCb.BLien = null;
            this.browseCb.BModifier = this.vButtonBrowseModif;
            this.browseCb.BSelect = null;
            this.browseCb.BSupprimer = this.vButtonBrowseDel;
            this.browseCb.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCb.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCb.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCb.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCb.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCb.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCb.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCb.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCode,
            this.bColQteD,
            this.bColMagE,
            this.bColMagR,
            this.bColCodeModele,
            this.bColLibModele,
            this.bColLibCritere,
            this.bColNiv1,
            this.bColNiv2,
            this.bColNiv3,
            this.bColNiv4,
            this.bColTaille,
            this.bColMarque,
            this.bColRFS,
            this.bColCat1,
            this.bColCat2,
            this.bColCat3,
            this.bColCat4});
            this.browseCb.DesActiveFiltre = true;
            this.browseCb.FenetrePop = false;
            this.browseCb.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCb.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCb.LigneTotal = true;
            this.browseCb.LinkedTabForms = null;
            this.browseCb.Location = new System.Drawing.Point(9, 19);
            this.browseCb.Name = "browseCb";
            this.browseCb.SelectNiveauTree = 0;
            this.browseCb.SelectParClickDroit = true;
            this.browseCb.Size = new System.Drawing.Size(534, 133);
            this.browseCb.SqlAddColSelect = "t.no_magasinD, t.no_magasinC";
            this.browseCb.SqlAddOrder = "t.no_tracode";
            this.browseCb.SqlAddTable = resources.GetString("browseCb.SqlAddTable");
            this.browseCb.SqlAddWhereAvancer = "";
            this.browseCb.SqlChampDeReference = "t.no_tracode";
            this.browseCb.SqlHavingFiltre = "";
            this.browseCb.SQLLien = "";
            this.browseCb.SupportLocalization = false;
            this.browseCb.TabIndex = 0;
            this.browseCb.TailleHeader = 20;
            this.browseCb.Tailleligne = 18;
            this.browseCb.TailleSupHeader = 20;
            this.browseCb.Text = "browseCb";
            this.browseCb.TreeColumn = null;
            this.browseCb.TypeFormSaisie = "";
            this.browseCb.SelectedIndexChanged += new Browse.Browse.PSelectedIndexChanged(this.browseCb_SelectedIndexChanged);
            this.browseCb.EventModification += new Listes.EventData(this.browseCb_EventModification);
            this.browseCb.EventSuppression += new Listes.EventData(this.browseCb_EventSuppression);
            // 
            // bColCode
            // 
            this.bColCode.ChampSQL = "t.code";
            this.bColCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ColForeColor = System.Drawing.Color.Black;
            this.bColCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCode.FormatChamp = Listes.ColumnCasing.Upper;
            this.bColCode.IconPackImg = null;
            this.bColCode.ListView = this.browseCb;
            this.bColCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCode.Text = "Codes barres";
            this.bColCode.Width = 100;
            // 
            // bColQteD
            // 
            this.bColQteD.AutoTotal = true;
            this.bColQteD.ChampSQL = "t.qte_d";
            this.bColQteD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColQteD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ColForeColor = System.Drawing.Color.Black;
            this.bColQteD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColQteD.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bColQteD.IconPackImg = null;
            this.bColQteD.ListView = this.browseCb;
            this.bColQteD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColQteD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColQteD.Text = "Quantité";
            this.bColQteD.Width = 60;
            // 
            // bColMagE
            // 
            this.bColMagE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagE.ColForeColor = System.Drawing.Color.Black;
            this.bColMagE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagE.IconPackImg = null;
            this.bColMagE.ListView = this.browseCb;
            this.bColMagE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagE.Text = "Magasin émetteur";
            this.bColMagE.Width = 80;
            // 
            // bColMagR
            // 
            this.bColMagR.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagR.ColForeColor = System.Drawing.Color.Black;
            this.bColMagR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagR.IconPackImg = null;
            this.bColMagR.ListView = this.browseCb;
            this.bColMagR.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagR.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagR.Text = "Magasin récepteur";
            this.bColMagR.Width = 80;
            // 
            // bColCodeModele
            // 
            this.bColCodeModele.ChampSQL = "mod.code_modele";
            this.bColCodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ColForeColor = System.Drawing.Color.Black;
            this.bColCodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCodeModele.IconPackImg = null;
            this.bColCodeModele.ListView = this.browseCb;
            this.bColCodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCodeModele.Text = "Code modèle";
            this.bColCodeModele.Width = 70;
            // 
            // bColLibModele
            // 
            this.bColLibModele.ChampSQL = "mod.libelle";
            this.bColLibModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ColForeColor = System.Drawing.Color.Black;
            this.bColLibModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibModele.IconPackImg = null;
            this.bColLibModele.ListView = this.browseCb;
            this.bColLibModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibModele.Text = "Libellé modèle";
            this.bColLibModele.Width = 70;
            // 
            // bColLibCritere
            // 
            this.bColLibCritere.ChampSQL = "crit.libelle";
            this.bColLibCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ColForeColor = System.Drawing.Color.Black;
            this.bColLibCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibCritere.IconPackImg = null;
            this.bColLibCritere.ListView = this.browseCb;
            this.bColLibCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibCritere.Text = "Libellé critère";
            this.bColLibCritere.Width = 70;
            // 
            // bColNiv1
            // 
            this.bColNiv1.ChampSQL = "n1.libelle";
            this.bColNiv1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv1.ColForeColor = System.Drawing.Color.Black;
            this.bColNiv1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNiv1.IconPackImg = null;
            this.bColNiv1.ListView = this.browseCb;
            this.bColNiv1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNiv1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv1.Text = "Niveau 1";
            this.bColNiv1.Width = 60;
            // 
            // bColNiv2
            // 
            this.bColNiv2.ChampSQL = "n2.libelle";
            this.bColNiv2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv2.ColForeColor = System.Drawing.Color.Black;
            this.bColNiv2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNiv2.IconPackImg = null;
            this.bColNiv2.ListView = this.browseCb;
            this.bColNiv2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNiv2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv2.Text = "Niveau 2";
            this.bColNiv2.Width = 60;
            // 
            // bColNiv3
            // 
            this.bColNiv3.ChampSQL = "n3.libelle";
            this.bColNiv3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv3.ColForeColor = System.Drawing.Color.Black;
            this.bColNiv3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNiv3.IconPackImg = null;
            this.bColNiv3.ListView = this.browseCb;
            this.bColNiv3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNiv3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv3.Text = "Niveau 3";
            this.bColNiv3.Width = 60;
            // 
            // bColNiv4
            // 
            this.bColNiv4.ChampSQL = "n4.libelle";
            this.bColNiv4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv4.ColForeColor = System.Drawing.Color.Black;
            this.bColNiv4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNiv4.IconPackImg = null;
            this.bColNiv4.ListView = this.browseCb;
            this.bColNiv4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNiv4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNiv4.Text = "Niveau 4";
            this.bColNiv4.Width = 60;
            // 
            // bColTaille
            // 
            this.bColTaille.ChampSQL = "lt.libelle";
            this.bColTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ColForeColor = System.Drawing.Color.Black;
            this.bColTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTaille.IconPackImg = null;
            this.bColTaille.ListView = this.browseCb;
            this.bColTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTaille.Text = "Taille";
            this.bColTaille.Width = 50;
            // 
            // bColMarque
            // 
            this.bColMarque.ChampSQL = "marq.nom";
            this.bColMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ColForeColor = System.Drawing.Color.Black;
            this.bColMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMarque.IconPackImg = null;
            this.bColMarque.ListView = this.browseCb;
            this.bColMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMarque.Text = "Marque";
            this.bColMarque.Width = 60;
            // 
            // bColRFS
            // 
            this.bColRFS.ChampSQL = "rfs.libelle";
            this.bColRFS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ColForeColor = System.Drawing.Color.Black;
            this.bColRFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColRFS.IconPackImg = null;
            this.bColRFS.ListView = this.browseCb;
            this.bColRFS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColRFS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColRFS.Text = "Sous famille";
            this.bColRFS.Width = 60;
            // 
            // bColCat1
            // 
            this.bColCat1.ChampSQL = "c1.libelle";
            this.bColCat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ColForeColor = System.Drawing.Color.Black;
            this.bColCat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat1.IconPackImg = null;
            this.bColCat1.ListView = this.browseCb;
            this.bColCat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat1.Text = "Catégorie 1";
            this.bColCat1.Width = 60;
            // 
            // bColCat2
            // 
            this.bColCat2.ChampSQL = "c2.libelle";
            this.bColCat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ColForeColor = System.Drawing.Color.Black;
            this.bColCat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat2.IconPackImg = null;
            this.bColCat2.ListView = this.browseCb;
            this.bColCat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat2.Text = "Catégorie 2";
            this.bColCat2.Width = 60;
            // 
            // bColCat3
            // 
            this.bColCat3.ChampSQL = "c3.libelle";
            this.bColCat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ColForeColor = System.Drawing.Color.Black;
            this.bColCat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat3.IconPackImg = null;
            this.bColCat3.ListView = this.browseCb;
            this.bColCat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat3.Text = "Catégorie 3";
            this.bColCat3.Width = 60;
            // 
            // bColCat4
            // 
            this.bColCat4.ChampSQL = "c4.libelle";
            this.bColCat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ColForeColor = System.Drawing.Color.Black;
            this.bColCat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCat4.IconPackImg = null;
            this.bColCat4.ListView = this.browseCb;
            this.bColCat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCat4.Text = "Catégorie 4";
            this.bColCat4.Width = 60;
            // 
            // vGroupBoxListCB
            // 
            this.vGroupBoxListCB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxListCB.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxListCB.Controls.Add(this.browseCb);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseDel);
            this.vGroupBoxListCB.Controls.Add(this.vButtonBrowseModif);
            this.vGroupBoxListCB.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxListCB.Name = "vGroupBoxListCB";
            this.vGroupBoxListCB.Size = new System.Drawing.Size(549, 187);
            this.vGroupBoxListCB.TabIndex = 0;
            this.vGroupBoxListCB.TabStop = false;
            this.vGroupBoxListCB.Text = "Codes barres déjà saisis";
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(549, 139);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "Entête de la saisie";
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vPanelEnteteFields);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntModif);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vButtonEntSave);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(531, 118);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            // 
            // vPanelEnteteFields
            // 
            this.vPanelEnteteFields.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelEnteteFields.Controls.Add(this.vComboBoxTypeTra);
            this.vPanelEnteteFields.Controls.Add(this.vLabelDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelLib);
            this.vPanelEnteteFields.Controls.Add(this.vLabelType);
            this.vPanelEnteteFields.Controls.Add(this.avDate);
            this.vPanelEnteteFields.Controls.Add(this.vLabelColl);
            this.vPanelEnteteFields.Controls.Add(this.schemaTextBoxLib);
            this.vPanelEnteteFields.Controls.Add(this.schemaNumUpDownCoef);
            this.vPanelEnteteFields.Controls.Add(this.AvRechFileCollection);
            this.vPanelEnteteFields.Controls.Add(this.vLabelCoef);
            this.vPanelEnteteFields.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanelEnteteFields.Enabled = false;
            this.vPanelEnteteFields.Location = new System.Drawing.Point(0, 0);
            this.vPanelEnteteFields.Name = "vPanelEnteteFields";
            this.vPanelEnteteFields.Size = new System.Drawing.Size(531, 85);
            this.vPanelEnteteFields.TabIndex = 0;
            // 
            // vComboBoxTypeTra
            // 
            this.vComboBoxTypeTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeTra.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeTra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeTra.DropDownWidth = 263;
            this.vComboBoxTypeTra.Enumeration = "DalvaFen.OpTra, DalvaFen";
            this.vComboBoxTypeTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.FormattingEnabled = true;
            this.vComboBoxTypeTra.Location = new System.Drawing.Point(0, 17);
            this.vComboBoxTypeTra.Name = "vComboBoxTypeTra";
            this.vComboBoxTypeTra.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeTra.TabIndex = 1;
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(181, 0);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(-3, 43);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(-3, 0);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(184, 17);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(365, 0);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(0, 60);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 7;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa";
            this.schemaNumUpDownCoef.FileSchema = this.fileEntTraBar;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(184, 60);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
            this.schemaNumUpDownCoef.TabIndex = 9;
            // 
            // fileEntTraBar
            // 
            this.fileEntTraBar.Table = "enttrabar";
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(368, 17);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.PreActiveRechereche = false;
            this.AvRechFileCollection.Size = new System.Drawing.Size(164, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.AvRechFileCollection.Titre = "";
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(181, 42);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 8;
            this.vLabelCoef.Text = "Coe&fficient";
            // 
            // vButtonEntModif
            // 
            this.vButtonEntModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntModif.Enabled = false;
            this.vButtonEntModif.IconSize = 32;
            this.vButtonEntModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntModif.ImageFromIconPack = "Modifier";
            this.vButtonEntModif.Location = new System.Drawing.Point(331, 92);
            this.vButtonEntModif.MultiLineLabel = true;
            this.vButtonEntModif.Name = "vButtonEntModif";
            this.vButtonEntModif.Size = new System.Drawing.Size(108, 23);
            this.vButtonEntModif.TabIndex = 1;
            this.vButtonEntModif.Text = "M&odifier l\'entête";
            this.vButtonEntModif.UseVisualStyleBackColor = true;
            this.vButtonEntModif.Click += new System.EventHandler(this.vButtonEntModif_Click);
            // 
            // vButtonEntSave
            // 
            this.vButtonEntSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEntSave.Enabled = false;
            this.vButtonEntSave.IconSize = 32;
            this.vButtonEntSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEntSave.ImageFromIconPack = "Ok";
            this.vButtonEntSave.Location = new System.Drawing.Point(445, 92);
            this.vButtonEntSave.MultiLineLabel = true;
            this.vButtonEntSave.Name = "vButtonEntSave";
            this.vButtonEntSave.Size = new System.Drawing.Size(87, 23);
            this.vButtonEntSave.TabIndex = 2;
            this.vButtonEntSave.Text = "&Enregistrer";
            this.vButtonEntSave.UseVisualStyleBackColor = true;
            this.vButtonEntSave.Click += new System.EventHandler(this.vButtonEntSave_Click);
            // 
            // vPanelSaisieCB
            // 
            this.vPanelSaisieCB.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxListCB);
            this.vPanelSaisieCB.Controls.Add(this.vGroupBoxNewCB);
            this.vPanelSaisieCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanelSaisieCB.Location = new System.Drawing.Point(0, 149);
            this.vPanelSaisieCB.Name = "vPanelSaisieCB";
            this.vPanelSaisieCB.Size = new System.Drawing.Size(549, 266);
            this.vPanelSaisieCB.TabIndex = 2;
            // 
            // vButtonFermer
            // 
            this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonFermer.IconSize = 32;
            this.vButtonFermer.Image = null;
            this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonFermer.ImageFromIconPack = "Fermer";
            this.vButtonFermer.Location = new System.Drawing.Point(489, 433);
            this.vButtonFermer.MultiLineLabel = true;
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
            this.vButtonFermer.TabIndex = 3;
            this.vButtonFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // vPanelMain
            // 
            this.vPanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelMain.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelMain.Controls.Add(this.vPanelSaisieCB);
            this.vPanelMain.Controls.Add(this.vSeparator1);
            this.vPanelMain.Controls.Add(this.vRetractGroup21);
            this.vPanelMain.Location = new System.Drawing.Point(15, 12);
            this.vPanelMain.Name = "vPanelMain";
            this.vPanelMain.Size = new System.Drawing.Size(549, 415);
            this.vPanelMain.TabIndex = 4;
            // 
            // SaisieTransfert
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(576, 468);
            this.Controls.Add(this.vPanelMain);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(592, 506);
            this.Name = "SaisieTransfert";
            this.Text = "Saisie des codes barres de transfert";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SaisieTransfert_FormClosing);
            this.vGroupBoxNewCB.ResumeLayout(false);
            this.vGroupBoxNewCB.PerformLayout();
            this.vGroupBoxListCB.ResumeLayout(false);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vPanelEnteteFields.ResumeLayout(false);
            this.vPanelEnteteFields.PerformLayout();
            this.vPanelSaisieCB.ResumeLayout(false);
            this.vPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        #endregion
    }
}
