/*
 * Edits the header of a barcode entry, one row of entinvbar holding an inventory, a magasin, a
 * date and a label, then hands off to the SaisieInventaire entry screen. LoadData starts a
 * Traitment whose worker asks the replicator to set the row's maj field to -1 and reads the row
 * into _DatasInv, and whose completion handler pushes those values into the controls. SaveData
 * validates and snapshots the controls into _LocalDatas, then either sends an update whose
 * callback opens the entry screen, or opens it at once. Either way this window closes when the
 * entry screen reactivates its parent. Deletion builds one delete instruction per reference, lets
 * loaded plugins see the batch, and sends it in one replicator call.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TemplateRecord;
using TemplateObjet;
using DesignProgress;
using AvTextBox;
using RepGestionBase.Replication;
using logger;
using DalvaFen;
using System.Data;
using ObnoTor;
using RepGestionSQL;
using LienSGBDM;
using RepGestionBase;
using RepClient;

namespace SaisieCodeBarres.Inventaire
{
    public partial class EnteteInv : RecordObjectControl, IEntBar
    {
        /// <summary>
        /// Snapshot of the controls taken by SaveData; it is compared with _DatasInv, handed to the
        /// entry screen, and after a successful update it replaces _DatasInv.
        /// </summary>
        private DatasInv _LocalDatas = new DatasInv();
        /// <summary>
        /// Values as last loaded or saved, the baseline IsSame compares against; a fresh DatasInv
        /// here supplies the defaults the constructor puts in the controls.
        /// </summary>
        private DatasInv _DatasInv = null;
        /// <summary>
        /// Browse list received through SetBrowseContext; it only travels onward in
        /// DatasInv.ToRefresh.
        /// </summary>
        private ListeSaisie _ToRefresh = null;
        /// <summary>
        /// When false, saving an existing header always sends an update with maj = 0 and closes
        /// this window instead of opening the entry screen.
        /// </summary>
        bool _OpenSaisie = true;
        
        public bool OpenSaisie
        {
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

        /// <summary>
        /// Constructeur Spécial (création)
        /// </summary>
        public EnteteInv()
        {
            InitializeComponent();
            this._DatasInv = new DatasInv();
            this.AvRechFileInv.Choix = this._DatasInv.No_Inventaire;
            this.AvRechFileMagasin.Choix = this._DatasInv.No_Magasin;
            this.avDate.Date = this._DatasInv.Date;
            this.schemaTextBoxLib.Text = this._DatasInv.Libelle;
        }

        #region Méthodes de RecordControl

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
            // A direct cast: any non-null context that is not a ListeSaisie throws
            // InvalidCastException.
            this._ToRefresh = (ListeSaisie)Data;
        }

        protected override string GetSQLTableName()
        {
            return "entinvbar";
        }

        public override void LoadData(object Ref, bool Clone = false)
        {
            // The base load always receives Clone = false, whatever the caller passed.
            base.LoadData(Ref, false);
            // An empty reference means a new header: nothing is read and the controls keep the
            // constructor's defaults.
            if (Ref.ToString() != "")
            {
                Traitment traiterTraitment = new Traitment();
                traiterTraitment.ContextData = Ref.ToString();
                // The worker fills _DatasInv and the completion handler copies it into the
                // controls, so the controls change only after reading ends.
                traiterTraitment.TraitmentProc += new Traitment.TraitmentEventHandler(loadEntete_TraitmentProc);
                traiterTraitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadEntete_TraitmentComplete);
                traiterTraitment.BeginExecute(this.FindForm());
            }
        }

        void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            string ref_entinv = Convert.ToString(Source.ContextData);
            StringBuilder bSQL = new StringBuilder();
            bSQL.Append("SELECT no_entinvbar, no_invent, no_magasin, date, libelle FROM entinvbar ");
            // Single quotes are doubled, so a reference A'B becomes 'A''B' in the WHERE clause.
            bSQL.AppendFormat("WHERE no_entinvbar = '{0}'", ref_entinv.Replace("'", "''"));

            IDbConnection connection = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                // Before reading, the row's maj field is set to -1 through the replicator;
                // ApresUpdateCB raises an error if that request is refused.
                InstUpdateNoInterne instruction = new InstUpdateNoInterne("entinvbar",
                    new Field[] { new Field("maj", -1) },
                    ref_entinv);

                SGBDM.SendToReplicateur(this.FindForm(),
                    LoadResources.LoadPack.Translate("Utilisation de l'entête"),
                    new SGBDM.SendToReplicateurEndOperationHandler(ApresUpdateCB), instruction);

                SQLDirectReader reader = new SQLDirectReader(connection, bSQL.ToString());

                reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
                reader.Execute(Source);
            }
            finally
            {
                // The connection is released even when the update request or the read throws.
                SGBDM.ListeConnexions.Delock(connection);
            }
        }

        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                // Lets a cancelled Traitment stop between rows.
                Reader.CancelCheck();
                this._DatasInv.Reference = SqlDataResult.DataReader.GetString(0);
                // Inventory and magasin keep their previous values when NULL; date and label are
                // read without a NULL check.
                if (!SqlDataResult.DataReader.IsDBNull(1))
                    this._DatasInv.No_Inventaire = SqlDataResult.DataReader.GetString(1);
                if (!SqlDataResult.DataReader.IsDBNull(2))
                    this._DatasInv.No_Magasin = SqlDataResult.DataReader.GetString(2);
                this._DatasInv.Date = SqlDataResult.DataReader.GetDateTime(3);
                this._DatasInv.Libelle = SqlDataResult.DataReader.GetString(4);
            }
        }

        void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On failure the controls are left as they were.
            if (Error != null)
                return;

            // A NULL inventory column leaves No_Inventaire null; it is turned into "" and the
            // inventory picker is reset.
            if (this._DatasInv.No_Inventaire == null)
            {
                this._DatasInv.No_Inventaire = "";
                this.AvRechFileInv.ResetObject();
            }
            else
                this.AvRechFileInv.Choix = this._DatasInv.No_Inventaire;
            this.AvRechFileMagasin.Choix = this._DatasInv.No_Magasin;
            this.avDate.Date = this._DatasInv.Date;
            schemaTextBoxLib.Text = this._DatasInv.Libelle;
        }

        protected override bool CheckData()
        {
            // All three checks run even after one fails, so every bad field is flagged at once.
            bool ok = true;

            if (this.schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(this.schemaTextBoxLib, VFlagErreur.AvOkCancel);
                ok = false;
            }
            // Rejects any year below 1800, such as the year 1 of a default DateTime.
            if (this.avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(this.avDate, VFlagErreur.AvOkCancel);
                ok = false;
            }
            // The magasin picker reports its own error; the inventory picker is not checked here.
            if (!this.AvRechFileMagasin.CheckMustExist(true))
                ok = false;

            return ok;
        }

        /// <summary>
        /// An existing header whose values changed, or whose entry screen is not opened, is sent for
        /// update first, and the entry screen opens from the callback. In every other case, whether
        /// a new header or an unchanged one, the entry screen opens at once.
        /// </summary>
        public override void SaveData()
        {
            // Invalid input stops the save, leaving the flagged controls for the user.
            if (!CheckData())
                return ;

            this._LocalDatas = new DatasInv();
            this._LocalDatas.Reference = this._Reference.ToString();
            this._LocalDatas.No_Inventaire = this.AvRechFileInv.Choix;
            this._LocalDatas.No_Magasin = this.AvRechFileMagasin.Choix;
            this._LocalDatas.Date = this.avDate.Date;
            this._LocalDatas.Libelle = this.schemaTextBoxLib.Text;
            this._LocalDatas.ToRefresh = this._ToRefresh;

            // Example: an existing header whose label changed takes the update path; a new header,
            // with an empty reference, never does, even when _OpenSaisie is false.
            if (this._Reference.ToString() != ""
                && (!this._DatasInv.IsSame(this._LocalDatas) || !this._OpenSaisie))
            {
                // The flag is set on _LocalDatas, which takes the place of the loaded object once its
                // update is saved, and is passed to the entry screen.
                this._LocalDatas.bHasBeenModified = true;
                Instruction instruction = this._LocalDatas.GetInstructionUpdate();

                // maj = 0 is added only when the entry screen will not be opened; loading had set
                // it to -1.
                if (!this._OpenSaisie)
                    (instruction as InstructionIU).Fields.Add(new Field("maj", 0));

                // The save continues in ApresUpdateCBFin when the replicator answers.
                SGBDM.SendToReplicateur(this.FindForm(),
                    LoadResources.LoadPack.Translate("Modification de l'entête"),
                    new SGBDM.SendToReplicateurEndOperationHandler(ApresUpdateCBFin), instruction);
            }
            else
            {
                // The entry screen is owned by this window's owner, so closing this window later
                // does not close it.
                Form oldParent = this.GetWindow().Owner;
                // Not validated until the entry screen reactivates its parent with a reference
                // set.
                this._ValidatedRecord = false;
                // A new header hides this window; an unchanged existing one stays visible behind
                // the entry screen.
                this.GetWindow().Visible = this._Reference.ToString() != "";

                VForm saisieInv = new SaisieInventaire(this._LocalDatas);
                saisieInv.ApresParentReactive += new EventHandler(SaisieInv_ApresParentReactive);
                saisieInv.ShowOwned(oldParent);
            }
        }

        void SaisieInv_ApresParentReactive(object sender, EventArgs e)
        {
            // _LocalDatas is the same object given to the entry screen; if its reference is
            // non-empty here, the record is marked validated under that reference.
            if (this._LocalDatas.Reference != "")
            {
                this._ValidatedRecord = true;
                this._Reference = this._LocalDatas.Reference;
            }
            // The window may already be gone, so it is checked for null before closing.
            if (this.GetWindow() != null)
                this.GetWindow().Close();
        }

        void ApresUpdateCB(RepMessage Message)
        {
            // Only raises an error; a successful answer needs nothing more.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, Message.StrErr);
        }

        void ApresUpdateCBFin(RepMessage Message)
        {
            // On refusal the exception leaves _DatasInv unchanged and this window open.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, Message.StrErr);

            // The saved values become the baseline for later comparisons.
            this._DatasInv = this._LocalDatas;
            Form oldParent = this.GetWindow().Owner;

            this._ValidatedRecord = true;
            this.GetWindow().Visible = false;

            // The entry screen is built in both cases but shown only when _OpenSaisie is true;
            // otherwise this window closes at once.
            VForm saisieInv = new SaisieInventaire(this._LocalDatas);
            saisieInv.ApresParentReactive += new EventHandler(SaisieInv_ApresParentReactive2);
            if (this._OpenSaisie)
                saisieInv.ShowOwned(oldParent);
            else
            {
                if (this.GetWindow() != null)
                {
                    this.GetWindow().Close();
                }
            }
        }

        void SaisieInv_ApresParentReactive2(object sender, EventArgs e)
        {
            // The update path already validated the record, so this handler only closes the
            // window.
            if (this.GetWindow() != null)
            {
                this.GetWindow().Close();
            }
        }


        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instruction = new Instructions();
            // reference and Quarantaine are paired by index, so Quarantaine must be at least as
            // long as reference.
            for (int i = 0; i < reference.Length; i++)
            {
                instruction.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }
            // Plugins loaded in the window receive the batch before it is sent.
            foreach (object addon in this.GetWindow().LoadedAddons)
            {
                if (addon is IRecordInstructionsPlugin)
                    (addon as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, instruction);
            }
            
            // One replicator call for the whole batch, scoped to No_Magasins; any answer other
            // than OK throws RepException.
            RepMessage resultat = SGBDM.SendToReplicateur(DeleteTraitment, instruction, this.No_Magasins);
            if (resultat.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepException(resultat);
        }

        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            // DeletingData calls this once per selected reference.
            return GestionBase.Delete.EntInvBar(reference, Quarantaine);
        }


        #endregion


    }
}
