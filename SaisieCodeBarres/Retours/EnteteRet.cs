/*
 * WinForms panel that edits one entmvtbar header and opens the barcode entry form for it. LoadData
 * reads the row on a Traitment into the _DatasRet snapshot, marks the header in use through the
 * replicator, and then copies the values into the controls. SaveData validates with CheckData and
 * gathers the controls into _LocalDatas. For an existing header that changed, or when OpenSaisie
 * is false, it first sends an update whose callback promotes _LocalDatas to the snapshot and opens
 * SaisieRetour; otherwise it opens SaisieRetour at once. The entry form's ApresParentReactive
 * handlers close this window. DeletingData sends one batch of delete instructions for the selected
 * references.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ObnoTor;
using DesignProgress;
using GestionBase;
using LienSGBDM.UIs;
using AvTextBox;
using LoadResources;
using TemplateObjet;
using DalvaFen;
using TemplateRecord;
using MelnoBex;
using RepGestionBase;
using RepGestionBase.Replication;
using LienSGBDM;
using static LienSGBDM.SGBDM;
using RepGestionSQL;
using Filters;
using logger;

namespace SaisieCodeBarres.Retours
{
    public class EnteteRet : RecordObjectControl, IEntBar
    {
        #region Fields
        /// <summary>
        /// Rebuilt from the controls on each save and handed to SaisieRetour; its Reference is
        /// checked when that form returns.
        /// </summary>
        private DatasRet _LocalDatas = new DatasRet();
        /// <summary>
        /// Snapshot of the header as last read or last saved; CheckData and SaveData compare the
        /// controls against it.
        /// </summary>
        private DatasRet _DatasRet = null;
        
        /// <summary>
        /// Set by SetBrowseContext and passed on to the data given to the entry form.
        /// </summary>
        private ListeSaisie _ToRefresh = null;

        /// <summary>
        /// When false, the header is saved with maj reset to 0 and the panel closes without
        /// opening the entry form.
        /// </summary>
        private bool _OpenSaisie = true;
        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }
        #endregion
        #region Controls
        private VLabel vLabelMag;
        private VLabel vLabelColl;
        private VLabel vLabelLib;
        private VLabel vLabelDate;
        private VLabel vLabelType;
        private AvComboBoxEnum vComboBoxTypeRet;
        private AvRechFile AvRechFileMagasin;
        private AvRechFile AvRechFileCollection;
        private SchemaTextBox schemaTextBoxLib;
        private AvDate avDate;
        private VGroupBox vGroupBoxEntete;
        #endregion

        /// <summary>
        /// A fresh DatasRet supplies the defaults shown for a new header: now, the user's default
        /// collection, and empty text.
        /// </summary>
        public EnteteRet()
        {
            InitializeComponent();
            _DatasRet = new DatasRet();
            vComboBoxTypeRet.SelectedItem = _DatasRet.Type;
            avDate.Date = _DatasRet.Date;
            schemaTextBoxLib.Text = _DatasRet.Libelle;
            AvRechFileCollection.Choix = _DatasRet.No_Collection;
            AvRechFileMagasin.Choix = _DatasRet.No_Magasin;
        }

        #region Configuration de confort
        private void EnteteRet_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Stores the selected type index so the next session restores it.
            Parametre.CurrentUser.ConfortParams.SetParam("Entête de retour CB", "Type Ret", vComboBoxTypeRet.SelectedIndex);
        }

        private void EnteteRet_ApresLectureXml(object sender, EventArgs e)
        {
            // Defaults to index 0 when nothing is stored; the stored object is cast back to int.
            vComboBoxTypeRet.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam("Entête de retour CB", "Type Ret", 0);
        }
		#endregion
        #region Gestion Base

        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }

        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }

        public override void SetBrowseContext(object Data)
        {
            // Hard cast: the browse context must be a ListeSaisie.
            _ToRefresh = (ListeSaisie)Data;
        }

        protected override string GetSQLTableName()
        {
            return "entmvtbar";
        }

        public override void LoadData(object Ref, bool Clone = false)
        {
            // The base always receives Clone as false, whatever the caller passed.
            base.LoadData(Ref, false);
            // An empty reference means a new header, so no read happens and the constructor
            // defaults stay.
            if (Ref.ToString() != "")
            {
                Traitment loadEntete = new Traitment();
                // The reference travels as ContextData; loadEntete_TraitmentProc reads it, and
                // loadEntete_TraitmentComplete fills the controls.
                loadEntete.ContextData = Ref.ToString();
                loadEntete.TraitmentProc += loadEntete_TraitmentProc;
                loadEntete.TraitmentComplete += loadEntete_TraitmentComplete;
                loadEntete.BeginExecute(FindForm());
            }
            
        }

        private void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            string sRef = Convert.ToString(Source.ContextData);
            System.Text.StringBuilder oSQL = new System.Text.StringBuilder();
            oSQL.Append("SELECT no_entmvtbar, no_magasin, no_collection, date, libelle, flag, maj FROM entmvtbar ");
            // Quotes are doubled before the reference is embedded; for example O'B becomes O''B.
            oSQL.AppendFormat("WHERE no_entmvtbar = '{0}'", sRef.Replace("'", "''"));

            System.Data.IDbConnection iConn = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                // After reading, the header's maj is set to -1 through the replicator; this runs
                // after the SELECT, so the value read in column 6 is the one stored before that
                // update.
                SQLDirectReader Reader = new SQLDirectReader(iConn, oSQL.ToString());
                Reader.DatasTraitment += reader_DatasTraitment;
                Reader.Execute(Source);
                InstUpdateNoInterne instUp = new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", -1) }, sRef);
                // ApresUpdateCB throws if the replicator answers anything but OK.
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), ApresUpdateCB, instUp);
            }
            finally
            {
                // Runs in finally, so the connection is released even when reading throws.
                SGBDM.ListeConnexions.Delock(iConn);
            }
        }

        /// <summary>
        /// Each row overwrites the snapshot. With no row, _DatasRet keeps its defaults; with
        /// several rows, the last one wins.
        /// </summary>
        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                _DatasRet.Reference = SqlDataResult.DataReader.GetString(0);
                // Null store or collection columns are skipped, leaving the previous value, which
                // is the user's default collection.
                if (!SqlDataResult.DataReader.IsDBNull(1))
                    _DatasRet.No_Magasin = SqlDataResult.DataReader.GetString(1);
                if (!SqlDataResult.DataReader.IsDBNull(2))
                    _DatasRet.No_Collection = SqlDataResult.DataReader.GetString(2);
                // Date and libelle are read without a null check.
                _DatasRet.Date = SqlDataResult.DataReader.GetDateTime(3);
                _DatasRet.Libelle = SqlDataResult.DataReader.GetString(4);
                // Column 5 is flag, which supplies the movement type.
                _DatasRet.Type = (OpMvt)SqlDataResult.DataReader.GetInt32(5);
                _DatasRet.MAJ = (OpMaj)SqlDataResult.DataReader.GetInt32(6);
            }
        }

        private void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error != null)
                return;
            // Can only be null if the user's default collection was null, because null columns are
            // never copied in.
            if (_DatasRet.No_Collection == null)
            {
                _DatasRet.No_Collection = "";
                AvRechFileCollection.ResetObject();
            }
            else
                AvRechFileCollection.Choix = _DatasRet.No_Collection;
            AvRechFileMagasin.Choix = _DatasRet.No_Magasin;
            avDate.Date = _DatasRet.Date;
            schemaTextBoxLib.Text = _DatasRet.Libelle;
            vComboBoxTypeRet.SelectedItem = _DatasRet.Type;
        }

        protected override bool CheckData()
        {
            bool bRes = true;
            // Warns when a header whose maj is at least EnProgression has its type changed; the
            // default button is No.
            if (_DatasRet.MAJ >= OpMaj.EnProgression && _DatasRet.Type != (OpMvt)vComboBoxTypeRet.SelectedItem)
            {
                bRes = MessageBox.Show(FindForm(), LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?"),
                    LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes;
            }
            // Every check runs even after one fails, so all invalid controls are marked together.
            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, 150994945);
                bRes = false;
            }
            // Rejects unset or very early dates; for example, a year of 1 fails.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                bRes = false;
            }
            if (!AvRechFileMagasin.CheckMustExist(true))
                bRes = false;
            return bRes;
        }

        public override void SaveData()
        {
            if (!CheckData())
                return;

            // A new object is built on every save, so edits from a failed earlier attempt never
            // linger.
            _LocalDatas = new DatasRet();
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpMvt)vComboBoxTypeRet.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            _LocalDatas.ToRefresh = _ToRefresh;

            // An existing header that changed, or whose entry form is not opened, is updated first
            // and the entry form opens in ApresUpdateCBFin. A new or unchanged header goes straight
            // to the entry form.
            if (_Reference.ToString() != "" && (!_DatasRet.IsSame(_LocalDatas) || !_OpenSaisie))
            {
                // Flags the edited copy, which replaces the old snapshot once its update is saved.
                _LocalDatas.bHasBeenModified = true;
                Instruction oInst = _LocalDatas.GetInstructionUpdate();
                // Assumes the update builder returns an InstructionIU.
                if (!_OpenSaisie)
                    (oInst as InstructionIU).Fields.Add(new Field("maj", 0));
                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), ApresUpdateCBFin, oInst);
            }
            else
            {
                Form ParentForm = GetWindow().Owner;
                // The record counts as validated only once the entry form returns with a
                // reference.
                _ValidatedRecord = false;
                // A new header hides this window, while an unchanged existing one stays visible
                // behind the entry form.
                GetWindow().Visible = _Reference.ToString() != "";
                //on crée la fiche des codes barres
                VForm ret = new SaisieRetour(_LocalDatas);
                ret.ApresParentReactive += SaisieRet_ApresParentReactive;
                ret.ShowOwned(ParentForm);
            }            
        }

        /// <summary>
        /// Runs when the entry form hands control back. A non-empty reference means a header now
        /// exists, so it becomes this record's reference.
        /// </summary>
        void SaisieRet_ApresParentReactive(object sender, EventArgs e)
        {
            //si on a crée un nouveau code Retour, il est présent dans Datas.Reference
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            if (GetWindow() != null)
            {
                GetWindow().Close();
            }
        }

        private void ApresUpdateCB(RepClient.RepMessage Message)
        {
            // A refused update stops the flow here, so the snapshot is not replaced.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, Message.StrErr);
        }

        private void ApresUpdateCBFin(RepClient.RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, Message.StrErr);

            // The saved values become the new baseline for later comparisons.
            _DatasRet = _LocalDatas;
            Form ParentForm = GetWindow().Owner;
            _ValidatedRecord = true;
            GetWindow().Visible = false;
            //on crée la fiche des codes barres
            VForm ret = new SaisieRetour(_LocalDatas);
            ret.ApresParentReactive += SaisieRet_ApresParentReactive2;
            if (_OpenSaisie)
                ret.ShowOwned(ParentForm);
            else if (GetWindow() != null)
            {
                GetWindow().Close();
            }
        }

        /// <summary>
        /// The header already existed on this path, so the form only closes and the reference is
        /// left unchanged.
        /// </summary>
        void SaisieRet_ApresParentReactive2(object sender, EventArgs e)
        {
            if (GetWindow() != null)
            {
                GetWindow().Close();
            }
        }

        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instructions = new Instructions();
            // Quarantaine is paired with reference by index, so it needs at least as many entries.
            for (int i = 0; i < reference.Length; i++)
            {
                instructions.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }

                
            // Addons implementing IRecordInstructionsPlugin may add to the batch before it is
            // sent.
            foreach (object oAddon in GetWindow().LoadedAddons)
                if (oAddon is IRecordInstructionsPlugin)
                    (oAddon as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, instructions);

            // All deletes go out in one message; a non-OK answer throws RepException.
            RepClient.RepMessage m = SGBDM.SendToReplicateur(DeleteTraitment, instructions, No_Magasins);
            if (m.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepException(m);
        }

        /// <summary>
        /// Public, so other code can build the same delete instruction for a single reference.
        /// </summary>
        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return Delete.EntMvtBar(reference, Quarantaine);
        }

        #endregion
        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer creates components, so Dispose checks it
            // before disposing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabelMag = new MelnoBex.VLabel();
            this.vLabelColl = new MelnoBex.VLabel();
            this.vLabelLib = new MelnoBex.VLabel();
            this.vLabelDate = new MelnoBex.VLabel();
            this.vLabelType = new MelnoBex.VLabel();
            this.vComboBoxTypeRet = new MelnoBex.AvComboBoxEnum();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new MelnoBex.VGroupBox();
            this.vGroupBoxEntete.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entmvtbar";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(3, 112);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 8;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(3, 68);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(184, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(184, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(3, 22);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // vComboBoxTypeRet
            // 
            this.vComboBoxTypeRet.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeRet.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRet.DropDownWidth = 175;
            this.vComboBoxTypeRet.Enumeration = "DalvaFen.OpMvt, DalvaFen";
            this.vComboBoxTypeRet.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRet.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRet.FormattingEnabled = true;
            this.vComboBoxTypeRet.Location = new System.Drawing.Point(6, 38);
            this.vComboBoxTypeRet.Name = "vComboBoxTypeRet";
            this.vComboBoxTypeRet.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRet.TabIndex = 1;
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(6, 128);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.PreActiveRechereche = false;
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.AvRechFileMagasin.Titre = "";
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(6, 84);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.PreActiveRechereche = false;
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.AvRechFileCollection.Titre = "";
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(187, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.TabIndex = 7;
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(187, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeRet);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelType);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 155);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l\'entête";
            // 
            // EnteteRet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 155);
            this.Name = "EnteteRet";
            this.Size = new System.Drawing.Size(355, 155);
            this.ApresLectureXml += new System.EventHandler(this.EnteteRet_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteRet_AvantSauvegardXml);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
