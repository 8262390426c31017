/*
 * Edits one price-change batch: a header (date, label, collection, one shop or all shops, and an
 * optional markdown plan with a markdown number) plus a list of barcodes with their sale prices.
 * The constructor copies the header from the DatasChg into the controls and filters the barcode
 * list on the batch reference. Leaving the price field validates the barcode and price, then sends
 * an add or update to the replicator. The first successful save also supplies the batch reference.
 * While the header is being edited, the barcode panel is locked. On closing, a background job
 * updates the batch's "maj" field and asks the owning list to refresh.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using ObnoTor;
using RepClient;
using GestionBase;
using static LectureCodeBarres.QueVeuxTu;
using LectureCodeBarres;
using System.Data.SqlClient;
using LienSGBDM;
using System.Drawing.Drawing2D;
using DesignProgress;
using TemplateObjet;
using RepGestionBase.Replication;
using LoadResources;
using Listes;

namespace SaisieCodeBarres.ChangementPrix
{
    public partial class SaisieChgPrix : VForm
    {
        /// <summary>
        /// Message identifiers passed to VCtrlHotSpot for empty fields and to the exception thrown
        /// when a write fails.
        /// </summary>
        const int MessageSaisieVide = 150994945;
        const int MessagePrixVide = 150994946;
        const int MessageErreurEcriture = 16777221;

        /// <summary>
        /// Replaced by the constructor argument. Its Reference stays empty until the first barcode
        /// save returns a batch number.
        /// </summary>
        DatasChg _DatasChg = new DatasChg();
        /// <summary>
        /// Empty means the next RecordCB adds a barcode. It is set by browseCb_EventModification so
        /// that the next save becomes an update, and it is cleared after each successful save.
        /// </summary>
        string _RefCodeBarres = "";

        /// <summary>
        /// InitializeComponent must run before RefreshEntete, which writes into the controls. With
        /// no reference yet, the list filters on the literal '0'. Otherwise it filters on the
        /// escaped reference, the article condition on "c" or a null c.type, and non-quarantined
        /// rows.
        /// </summary>
        public SaisieChgPrix(DatasChg datas)
        {
            InitializeComponent();
            _DatasChg = datas;
            RefreshEntete();
            if (_DatasChg.Reference == "")
                browseCb.SqlAddWhere = "p.no_entprixbar = '0'";
            else
                browseCb.SqlAddWhere = string.Format("p.no_entprixbar = '{0}' AND ({1} OR c.type IS NULL) AND p.quarantaine = 0",
                        EchapperSql(datas.Reference), DalvaFen.ConditionCode.RetourWhereArticle("c"));
            // The list is generated only once the form is shown.
            this.Shown += new EventHandler(SaisieReception_Shown);
            Browse.AutoFormat.ForceFormat(bColCodeModele, Browse.FormatHeaderType.Code_Modele, "mod");
            Browse.AutoFormat.ForceFormat(bColLibModele, Browse.FormatHeaderType.Modele, "mod");
            Browse.AutoFormat.ForceFormat(bColLibCritere, Browse.FormatHeaderType.Critere, "crit");
            Browse.AutoFormat.ForceFormat(bColRFS, Browse.FormatHeaderType.Sous_famille, "rfs");
            Browse.AutoFormat.ForceFormat(bColMarque, Browse.FormatHeaderType.Marque, "marq");
            Browse.AutoFormat.ForceFormat(bColNiv1, Browse.FormatHeaderType.Niveau1, "n1");
            Browse.AutoFormat.ForceFormat(bColNiv2, Browse.FormatHeaderType.Niveau2, "n2");
            Browse.AutoFormat.ForceFormat(bColNiv3, Browse.FormatHeaderType.Niveau3, "n3");
            Browse.AutoFormat.ForceFormat(bColNiv4, Browse.FormatHeaderType.Niveau4, "n4");
            Browse.AutoFormat.ForceFormat(bColCat1, Browse.FormatHeaderType.Categorie1, "c1");
            Browse.AutoFormat.ForceFormat(bColCat2, Browse.FormatHeaderType.Categorie2, "c2");
            Browse.AutoFormat.ForceFormat(bColCat3, Browse.FormatHeaderType.Categorie3, "c3");
            Browse.AutoFormat.ForceFormat(bColCat4, Browse.FormatHeaderType.Categorie4, "c4");
            bColPV.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
            bColPV.procStyle = new DalvaFen.ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PPrix);
            // Appends the currency symbol as a second value of the price column. This is why
            // browseCb_EventModification reads the price from Donnees[0].
            bColPV.ChampSQL += ", COALESCE(mon.symbole, '')";
            // The markdown number is an integer from 1 to 6.
            vPeriode.DecimalPlaces = 0;
            vPeriode.Minimum = 1;
            vPeriode.Maximum = 6;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; for example, A'B
        /// becomes A''B. A null input returns null.
        /// </summary>
        private static string EchapperSql(string valeur)
        {
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        private void SaisieReception_Shown(object sender, EventArgs e)
        {
            browseCb.GeneListe();
            controlCodeBarres.Focus();
        }

        /// <summary>
        /// Throws with the replicator's StrErr when the reply is not OK. It is the completion
        /// handler for header updates and handles failed barcode saves.
        /// </summary>
        private void WritingResult(RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new logger.UEG_Exception(MessageErreurEcriture, new object[] { Message.StrErr });
        }

        /// <summary>
        /// Empty strings in the DatasChg mean "none": an empty collection resets its picker, an
        /// empty shop ticks "all shops", and an empty plan unticks the sale box.
        /// </summary>
        private void RefreshEntete()
        {
            avDate.Date = _DatasChg.Date;
            schemaTextBoxLib.Text = _DatasChg.Libelle;
            if (_DatasChg.No_Collection == "")
                AvRechFileCollection.ResetObject();
            else
                AvRechFileCollection.Choix = _DatasChg.No_Collection;
            if (_DatasChg.No_Magasin == "")
            {
                vCheckBoxTousMag.Checked = true;
            }
            else
            {
                vCheckBoxTousMag.Checked = false;
                AvRechFileMagasin.Choix = _DatasChg.No_Magasin;
            }
            if (_DatasChg.No_PlanSolde == "")
            {
                // The plan picker is disabled here directly instead of relying on the sale
                // checkbox handler.
                avRechFilePlanSolde.Enabled = false;
                vCheckBoxSolde.Checked = false;
            }
            else
            {
                vCheckBoxSolde.Checked = true;
                avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
            }
            vPeriode.ValueInt = _DatasChg.NDemarque;
            controlCodeBarres.Focus();
        }

        /// <summary>
        /// For article results, the typed text is replaced by the returned code only on creation,
        /// for a warehouse code type, or when the partial-barcode option is on; otherwise the entry
        /// is left as it was.
        /// </summary>
        private void controlCodeBarres_EvRechercheTerminee(object sender, LectureCodeBarres.EventArgsSelect e)
        {
            if (e.Parametre.TypeInformation == TypeInformation.Article)
            {
                RetourArticle retour = (RetourArticle)e.Parametre;
                if (retour.Action == TAction.Creation || retour.TypeCode == DalvaFen.TTypeDeCode.CodeEntrepot || ParamCodeBarres.OptionCodeBarres.Partiel)
                    controlCodeBarres.Text = retour.Code;
            }
        }

        private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReInitCBFields();
        }

        private void vCheckBoxTousMag_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking "all shops" disables the shop picker and clears it, so ModifEntete then
            // stores an empty shop.
            AvRechFileMagasin.Enabled = !vCheckBoxTousMag.Checked;
            vLabelMag.Enabled = !vCheckBoxTousMag.Checked;
            if (vCheckBoxTousMag.Checked)
                AvRechFileMagasin.ResetObject();
        }

        private void vCheckBoxSolde_CheckedChanged(object sender, EventArgs e)
        {
            // The plan picker, the markdown number and their labels are enabled only for a sale
            // price; unticking also clears the plan.
            avRechFilePlanSolde.Enabled = vCheckBoxSolde.Checked;
            vLabelPlanSolde.Enabled = vCheckBoxSolde.Checked;
            vPeriode.Enabled = vCheckBoxSolde.Checked;
            vLabelP.Enabled = vCheckBoxSolde.Checked;
            if (!vCheckBoxSolde.Checked)
                avRechFilePlanSolde.ResetObject();
        }

        /// <summary>
        /// Loads the selected row into the entry fields: column 0 holds the barcode, and the first
        /// value of column 1 holds the price. Keeping the row's reference turns the next RecordCB
        /// into an update.
        /// </summary>
        private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
        {
            BListViewItem SItem = browseCb.Items[browseCb.Selected];
            controlCodeBarres.Text = SItem.data[0].donnee.ToString();
            schemaNumUpDownPV.Value = System.Convert.ToDecimal(SItem.data[1].Donnees[0]);
            _RefCodeBarres = System.Convert.ToString(browseCb.ChampDeReference);
        }

        /// <summary>
        /// Builds one batch of delete instructions. For each selected internal number, it searches
        /// the rows for the one whose hidden value at index Columns.Count matches, and passes the
        /// next hidden value (Columns.Count + 1) to Delete.PrixCode. With 16 columns, these are
        /// indices 16 and 17. If no row matches, an empty string is passed.
        /// </summary>
        private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            Instructions instrucs = new Instructions();
            foreach (string noInterne in browseCb.GetSelectedNoInterne())
            {
                string donnee = "";
                for (int i = 0; i < browseCb.Items.Count; i++)
                {
                    if (browseCb.Items[i].data[browseCb.Columns.Count].donnee.ToString() == noInterne)
                    {
                        donnee = Convert.ToString(browseCb.Items[i].data[browseCb.Columns.Count + 1].donnee);
                        break;
                    }
                }
                Instruction inst = Delete.PrixCode(noInterne, donnee);
                instrucs.Add(inst);
            }
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"),
                new SGBDM.SendToReplicateurEndOperationHandler(ApresSauvegardeCB), instrucs);
        }

        /// <summary>
        /// Saving is triggered by validating the price field, not by a button.
        /// </summary>
        private void schemaNumUpDownPV_Validated(object sender, EventArgs e)
        {
            if (CheckDatas()) RecordCB();
        }

        /// <summary>
        /// An empty barcode (after trimming) flags the barcode field; only when a barcode is
        /// present is a zero price checked and flagged. At most one field is flagged per call.
        /// </summary>
        private bool CheckDatas()
        {
            bool ret = true;
            if (controlCodeBarres.Text.Trim().Length > 0)
            {
                if (schemaNumUpDownPV.Value == 0)
                {
                    new VCtrlHotSpot(schemaNumUpDownPV, MessagePrixVide);
                    ret = false;
                }
            }
            else
            {
                new VCtrlHotSpot(controlCodeBarres, MessageSaisieVide);
                ret = false;
            }
            return ret;
        }

        private void RecordCB()
        {
            Instruction instruc;
            // Three cases: an update of the chosen row; an add through the DatasChg when the batch
            // has no reference yet; or an add attached to the existing reference.
            if (_RefCodeBarres == "")
            {
                if (_DatasChg.Reference == "")
                    instruc = _DatasChg.GetInstructionAdd(controlCodeBarres.Text, schemaNumUpDownPV.Value);
                else
                    instruc = Add.PrixCode(controlCodeBarres.Text, schemaNumUpDownPV.Value, _DatasChg.Reference);
            }
            else
            {
                instruc = GestionBase.Update.PrixCode(controlCodeBarres.Text, schemaNumUpDownPV.Value, _DatasChg.Reference, _RefCodeBarres);
            }
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres à la réception"),
                new SGBDM.SendToReplicateurEndOperationHandler(ApresSauvegardeCB), instruc);
        }
        /// <summary>
        /// On success, StrErr is read as XML NoReturns. When the batch had no reference and numbers
        /// came back, the "entprixbar" number becomes the reference, the list filter is rebuilt
        /// around it and the list is reloaded. The header Modify button is then enabled and the
        /// entry is cleared.
        /// </summary>
        private void ApresSauvegardeCB(RepMessage Message)
        {
            if (Message.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
            {
                NoReturns nos = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);
                if (_DatasChg.Reference == "" && nos.ListReturn.Count > 0)
                    _DatasChg.Reference = nos.ReturnNo_Interne("entprixbar");
                browseCb.SqlAddWhere = string.Format("p.no_entprixbar = '{0}' AND ({1} OR c.type IS NULL) AND p.quarantaine = 0",
                        EchapperSql(_DatasChg.Reference), DalvaFen.ConditionCode.RetourWhereArticle("c"));
                browseCb.GeneListe();
                _RefCodeBarres = "";
                vButtonEntModif.Enabled = true;
                ReInitCBFields();
            }
            else
            {
                WritingResult(Message);
            }
        }

        /// <summary>
        /// Runs after a save and on every selection change. It does not reset _RefCodeBarres.
        /// </summary>
        private void ReInitCBFields()
        {
            controlCodeBarres.Text = "";
            controlCodeBarres.Focus();
            schemaNumUpDownPV.Value = 0;
        }

        /// <summary>
        /// Locks barcode entry while the header is open for editing; ModifEntete unlocks it.
        /// </summary>
        private void vButtonEntModif_Click(object sender, EventArgs e)
        {
            vPanelEnteteFields.Enabled = true;
            vButtonEntSave.Enabled = true;
            vPanelSaisieCB.Enabled = false;
        }

        /// <summary>
        /// The label and date are checked independently, so both can be flagged at once. A year
        /// before 1800 is treated as no date.
        /// </summary>
        private void vButtonEntSave_Click(object sender, EventArgs e)
        {
            bool ret = true;
            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, MessageSaisieVide);
                ret = false;
            }
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, MessageSaisieVide);
                ret = false;
            }
            if (ret)
            {
                vPanelEnteteFields.Enabled = false;
                vButtonEntSave.Enabled = false;
                ModifEntete();
            }
        }

        /// <summary>
        /// NDemarque is overwritten only when the sale box is ticked; otherwise it keeps its
        /// previous value. The shop and plan are stored as empty strings when "all shops" is ticked
        /// or the sale box is unticked. The update is sent with WritingResult as its completion
        /// handler.
        /// </summary>
        private void ModifEntete()
        {
            _DatasChg.Date = avDate.Date;
            _DatasChg.Libelle = schemaTextBoxLib.Text;
            _DatasChg.No_Collection = AvRechFileCollection.Choix;
            if (vCheckBoxSolde.Checked)
                _DatasChg.NDemarque = vPeriode.ValueInt;
            if (!vCheckBoxTousMag.Checked)
                _DatasChg.No_Magasin = AvRechFileMagasin.Choix;
            else
                _DatasChg.No_Magasin = "";
            if (vCheckBoxSolde.Checked)
                _DatasChg.No_PlanSolde = avRechFilePlanSolde.Choix;
            else
                _DatasChg.No_PlanSolde = "";

            vPanelSaisieCB.Enabled = true;
            controlCodeBarres.Focus();
            Instruction instruc = _DatasChg.GetInstructionUpdate();
            SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"),
            new SGBDM.SendToReplicateurEndOperationHandler(WritingResult), instruc);
        }

        private void AskMaJChgPrix()
        {
            // Nothing is sent when no barcode was ever saved, because there is no batch to update.
            if (_DatasChg.Reference != "")
            {
                Traitment TrtmtEnteteAskMAJ = new Traitment();
                TrtmtEnteteAskMAJ.TraitmentProc += new Traitment.TraitmentEventHandler(updateEntete_TraitmentProc);
                TrtmtEnteteAskMAJ.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(updateEntete_TraitmentComplete);
                TrtmtEnteteAskMAJ.BeginExecute(this);
            }
        }

        private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Runs inside the Traitment job and sets field "maj" to 0 on the entprixbar record for
            // the reference.
            SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("entprixbar", new Field("maj", 0), _DatasChg.Reference));
        }

        private void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Only on success and when an owning list was supplied: that list reloads its prices
            // and is asked to update this batch.
            if (Error == null && _DatasChg.ToRefresh != null)
            {
                _DatasChg.ToRefresh.browsePrix.GeneListe();
                _DatasChg.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.ChangementDePrix, _DatasChg.Reference);
            }
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SaisieChgPrix_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Starts the background update without cancelling the close.
            AskMaJChgPrix();
        }
    }
}
