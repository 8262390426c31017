/*
 * Loads one record with a SQL query built from SqlSelect, IdTable and the current reference, and
 * saves or deletes it by sending replication instruction lists to the replicator. Each loaded
 * add-on implementing IRecordInstructionsPlugin can extend or observe each step. After a load, and
 * on opening a creation, SnapData stores in _SameDataDetector the instructions the current state
 * would produce. Change detection and PrepareSaving compare a fresh GetInstructions result against
 * that snapshot. A successful write replaces the snapshot, takes the new internal number in
 * creation mode, and raises the completion events on the main window's thread. Subclasses supply
 * the actual insert, update and delete instructions and receive the loaded values through
 * ReceiptSQLData.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TemplateRecord
{
    public partial class RecordSQLObject : RecordObjectControl
    {
        #region "Parameters"
        #region IdTable
        /// <summary>
        /// Column compared with the reference in the WHERE clause of the load query.
        /// </summary>
        string _IdTable = "";
        [Category("SQL")]
        [Browsable(true)]
        [Description("Champ SQL de référence")]
        public string IdTable
        {
            get
            {
                return _IdTable;
            }
            set
            {
                _IdTable = value;
            }
        }
        #endregion
        #region SqlSelect
        /// <summary>
        /// Inserted right after SELECT, so it must hold both the column list and the FROM clause.
        /// For example, "a, b FROM t" with IdTable "id" and reference 5 gives SELECT a, b FROM t
        /// WHERE id = '5'.
        /// </summary>
        string _SqlSelect = "";
        [Category("SQL")]
        [Browsable(true)]
        [Description("Requête de sélection SQL")]
        public string SqlSelect
        {
            get
            {
                return _SqlSelect;
            }
            set
            {
                _SqlSelect = value;
            }
        }
        #endregion
        #region Event
        #region AfterEnregistrement
        /// <summary>
        /// Raised from FinTraitement on the main window's thread after every write the replicator
        /// accepted, whether a creation or a modification.
        /// </summary>
        [Browsable(true)]
        [Category("Comportement")]
        [Description("Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification")]
        public event System.EventHandler AfterEnregistrement = null;
        #endregion

        #region AfterCreation
        /// <summary>
        /// Raised only after a write made in creation mode, once creation mode has been switched
        /// off and the snapshot taken again.
        /// </summary>
        [Description("Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur")]
        [Browsable(true)]
        [Category("Comportement")]
        public event System.EventHandler<EventArgsNoReturns> AfterCreation = null;
        #endregion

        #region AfterDataLoad
        /// <summary>
        /// Raised in DataLoaded after ReceiptSQLData and before the snapshot, so values its
        /// handlers set are counted as unchanged.
        /// </summary>
        [Browsable(true)]
        [Category("Comportement")]
        [Description("Evènement généré lorsque les donnée ont été chargées correctement depuis la base")]
        public event System.EventHandler AfterDataLoad = null;
        #endregion
        #endregion  
        #endregion

        /// <summary>
        /// Instructions of the last loaded, newly opened or saved state. While null,
        /// ContainHasBeenModified leaves the answer to the base class.
        /// </summary>
        protected RepGestionBase.Replication.Instructions _SameDataDetector = null;
        public RecordSQLObject()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the instructions from the current input and compares them with the snapshot. A
        /// difference returns true at once; otherwise the base class decides. Any failure kills the
        /// window and is rethrown as a program error.
        /// </summary>
        public override bool ContainHasBeenModified()
        {
            if (_SameDataDetector != null)
            {
                try
                {
                    PrepareData();
                    RepGestionBase.Replication.Instructions Instrs = GetInstructions();
                    int Position = 0;
                    foreach (RepGestionBase.Replication.Instruction instr in Instrs)
                    {
                        logger.RensarenLogs.logs.AddDebugMsg( string.Format("A sauver ({0}/{1}) : {2}", (Position += 1), Instrs.Count, instr.ToString()));
                    }
                    Position = 0;
                    foreach (RepGestionBase.Replication.Instruction instr in _SameDataDetector)
                    {
                        logger.RensarenLogs.logs.AddDebugMsg( string.Format("Cache ({0}/{1}) : {2}", (Position += 1), Instrs.Count, instr.ToString()));
                    }
                    if (!_SameDataDetector.IsSame(Instrs))
                    {
                        logger.RensarenLogs.logs.AddDebugMsg("Contenu modifié!");
                        return true;
                    }
                    else
                    {
                        logger.RensarenLogs.logs.AddDebugMsg("Contenu NON modifié!");
                    }
                }
                catch (Exception e)
                {
                    GetWindow().Kill();
                    throw new logger.FENBEZO_Exception(e, logger.FENBEZO_Exception.ErrorCode.ERROR_PRGRM);
                }
            }
            return base.ContainHasBeenModified();
        }
        /// <summary>
        /// Gets the trimmed text of each column of the first row, in SELECT order, or null when the
        /// loaded data is not a string array. The default does nothing.
        /// </summary>
        protected virtual void ReceiptSQLData(string[] SqlDatas)
        {
        }
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            SnapData();
        }
        /// <summary>
        /// PrepareData runs before GetInstructions here as in ContainHasBeenModified, so the
        /// snapshot and later comparisons are built the same way.
        /// </summary>
        protected void SnapData()
        {
            PrepareData();
            _SameDataDetector = GetInstructions();
        }
        #region "Data Loading"
        protected override object LoadingData(DesignProgress.Traitment ReadingTraitment)
        {
            base.LoadingData(ReadingTraitment);
            // Single quotes in the reference are doubled to keep it one SQL string literal:
            // O'Brien becomes 'O''Brien'. The reference is quoted even when it is a number.
            LienSGBDM.SQLReader Reader = new LienSGBDM.SQLReader(string.Format("SELECT {0} WHERE {1} = '{2}'", _SqlSelect, _IdTable, Convert.ToString(_Reference).Replace("'", "''")));
            Reader.ThrowErrors = true;
            Reader.DatasReady += new LienSGBDM.SQLReader.DataReadyEventHandler(LoadingData_DatasReady);
            // The row is stored in Reader.ContextData by LoadingData_DatasReady. Plugins are
            // called after Execute and get it as object[], and the same value is returned for
            // DataLoaded.
            Reader.Execute(ReadingTraitment);
            object tmp;
            foreach(object Plugin in GetWindow().LoadedAddons)
            {
                tmp = Plugin;
                if (tmp is IRecordInstructionsPlugin)
                    (tmp as IRecordInstructionsPlugin).OnInstructionsDataLoading(this, ReadingTraitment, _Reference, Reader.ContextData as object[]);
            }
            return Reader.ContextData;
        }
        /// <summary>
        /// Reads only the first row and stores each column as trimmed text. ContextData receives
        /// the array before it is filled. A query with no row, or with zero columns, throws
        /// NO_DATA.
        /// </summary>
        private void LoadingData_DatasReady(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult ReaderResult)
        {
            if (ReaderResult.DataReader.Read())
            {
                string[] values = new string[ReaderResult.DataReader.FieldCount];
                Reader.ContextData = values;
                if (values.Length > 0)
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = ReaderResult.DataReader.GetValue(i).ToString().Trim();
                }
                else
                    throw new logger.FENBEZO_Exception(logger.FENBEZO_Exception.ErrorCode.NO_DATA);
            }
            else
                throw new logger.FENBEZO_Exception(logger.FENBEZO_Exception.ErrorCode.NO_DATA);
        }
        /// <summary>
        /// The base class runs first, then the subclass receives the values, then AfterDataLoad
        /// fires. The snapshot comes last, so everything set during loading counts as unchanged.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            ReceiptSQLData(LoadedData as string[]);
            if (AfterDataLoad != null)
                AfterDataLoad(this,EventArgs.Empty);
            SnapData();
        }
        #endregion
        #region "DataDeleting"
        /// <summary>
        /// reference and Quarantaine are parallel arrays: index i of each forms one delete, so
        /// Quarantaine must be at least as long as reference. Plugins may add to the list before
        /// the single send, and any answer other than OK throws RepException.
        /// </summary>
        protected override void DeletingData(DesignProgress.Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
            for (int i = 0; i < reference.Length; i++)
            {
                instructions.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }
            object tmp;
            foreach (object Plugin in GetWindow().LoadedAddons)
            {
                tmp = Plugin;
                if (tmp is IRecordInstructionsPlugin)
                    (tmp as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, instructions);
            }
            RepClient.RepMessage msg = LienSGBDM.SGBDM.SendToReplicateur(DeleteTraitment, GetOpPriority(), instructions,No_Magasins);
            if (msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(msg);
        }
        #endregion
        #region "DataWrite"
        /// <summary>
        /// Builds an insert in creation mode or an update keyed by the reference otherwise, then
        /// lets each plugin add its own instructions. The same result serves for the snapshot,
        /// change detection and saving.
        /// </summary>
        public RepGestionBase.Replication.Instructions GetInstructions()
        {
            RepGestionBase.Replication.Instructions Instructions = new RepGestionBase.Replication.Instructions();
            if (IsInCreation)
            {
                Instructions.Add(InstructionsAdd());
            }
            else
            {
                // The reference is passed as text, whatever type the list gave it (a number read
                // from an int8 key).
                Instructions.Add(InstructionsUpdate(Convert.ToString(_Reference)));
            }
            object tmp;
            foreach (object Plugin in GetWindow().LoadedAddons)
            {
                tmp = Plugin;
                if (tmp is IRecordInstructionsPlugin)
                {
                    if (IsInCreation)
                        (tmp as IRecordInstructionsPlugin).OnInstructionsCreate(this, Instructions);
                    else
                        (tmp as IRecordInstructionsPlugin).OnInstructionsUpdate(this, _Reference, Instructions);
                }
            }
            return Instructions;
        }
        /// <summary>
        /// The default wraps the single instruction; an override can return several.
        /// </summary>
        protected virtual RepGestionBase.Replication.Instructions InstructionsAdd()
        {
            return new RepGestionBase.Replication.Instructions { InstructionAdd() };
        }
        protected virtual RepGestionBase.Replication.Instructions InstructionsUpdate(string reference)
        {
            return new RepGestionBase.Replication.Instructions { InstructionUpdate(reference) };
        }
        protected virtual RepGestionBase.Replication.Instructions InstructionsDelete(string reference,string Quarantaine)
        {
            return new RepGestionBase.Replication.Instructions { InstructionDelete(reference, Quarantaine) };
        }

        /// <summary>
        /// Subclasses must override the three single-instruction builders, since each default
        /// throws NOT_DEVELOPPED.
        /// </summary>
        protected virtual RepGestionBase.Replication.Instruction InstructionAdd()
        {
            throw new logger.FENBEZO_Exception(logger.FENBEZO_Exception.ErrorCode.NOT_DEVELOPPED, "InstructionAdd");
        }

        protected virtual RepGestionBase.Replication.Instruction InstructionUpdate(string reference)
        {
            throw new logger.FENBEZO_Exception(logger.FENBEZO_Exception.ErrorCode.NOT_DEVELOPPED, "InstructionUpdate");
        }
        protected virtual RepGestionBase.Replication.Instruction InstructionDelete(string reference,string Quarantaine)
        {
            throw new logger.FENBEZO_Exception(logger.FENBEZO_Exception.ErrorCode.NOT_DEVELOPPED, "InstructionDelete");
        }
        /// <summary>
        /// When the instructions match the snapshot, the save is cancelled, and the window is
        /// closed if CloseWindowAfterSave is set. The instructions are still returned. Any
        /// exception cancels, kills the window and is rethrown as a program error.
        /// </summary>
        protected override object PrepareSaving(ref bool Cancel)
        {
            try
            {
                RepGestionBase.Replication.Instructions Instructions = GetInstructions();
                if (Instructions != null)
                    if (Instructions.IsSame(_SameDataDetector))
                    {
                        Cancel = true;
                        if (CloseWindowAfterSave)
                        {
                            GetWindow().Close();
                        }
                    }
                return Instructions;
            }
            catch (Exception e)
            {
                Cancel = true;
                GetWindow().Kill();
                throw new logger.FENBEZO_Exception(e, logger.FENBEZO_Exception.ErrorCode.ERROR_PRGRM);
            }
        }

        /// <summary>
        /// Nothing is sent in design mode. The replicator's StrErr carries XML listing the numbers
        /// it assigned. In creation mode, the number returned for GetSQLTableName becomes the new
        /// reference unless it is empty.
        /// </summary>
        protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
        {
            if (!Parametre.Params.DesignMode)
            {
                RepGestionBase.Replication.Instructions Instructions = Data as RepGestionBase.Replication.Instructions;
                RepClient.RepMessage msg = LienSGBDM.SGBDM.SendToReplicateur(WritingTraitment, GetOpPriority(), Instructions, No_Magasins);
                if (msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepGestionBase.RepException(msg);
                RepGestionBase.Replication.NoReturns noReturns = TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(msg.StrErr);
                string No_Interne;
                if (IsInCreation)
                {
                    No_Interne = noReturns.ReturnNo_Interne(GetSQLTableName());
                    if (No_Interne.Length != 0)
                    {
                        _Reference = No_Interne;
                    }
                }
                // OnDataWrited and then the plugins' OnInstructionsPosted both see the reference
                // already updated to the new number.
                OnDataWrited(WritingTraitment);
                object tmp;
                foreach(object Plugin in GetWindow().LoadedAddons )
                {
                    tmp = Plugin;
                    if (tmp is IRecordInstructionsPlugin)
                        (tmp as IRecordInstructionsPlugin).OnInstructionsPosted(this, WritingTraitment,_Reference, noReturns);
                }
                // The sent instructions become the snapshot, so saving again without changes is
                // cancelled by PrepareSaving.
                _SameDataDetector = Data as RepGestionBase.Replication.Instructions;
                // BeginInvoke queues FinTraitement on the main window's thread, so the completion
                // events run there after this method has returned.
                ObnoTor.WindowsManager.Manager.MainWindow.BeginInvoke(new TNoReturns(FinTraitement), noReturns);
            }
        }
        /// <summary>
        /// Hook called after a successful write and before the plugins are notified; the default
        /// does nothing.
        /// </summary>
        protected virtual void OnDataWrited(DesignProgress.Traitment WritingTraitment)
        { }
        private void FinTraitement(RepGestionBase.Replication.NoReturns noReturns)
        {
            if (AfterEnregistrement != null)
                AfterEnregistrement(this, new EventArgsNoReturns(noReturns));
            // Creation mode ends only after AfterEnregistrement has run, so its handlers still see
            // IsInCreation as true. The snapshot is then taken again: the sent insert never matches
            // the update the record now builds.
            if (IsInCreation)
            {
                _CreationMode = false;
                SnapData();
                if (AfterCreation != null)
                    AfterCreation(this, new EventArgsNoReturns(noReturns));
            }
        }

        /// <summary>
        /// Signature FinTraitement needs to be passed through BeginInvoke with the returned
        /// numbers.
        /// </summary>
        delegate void TNoReturns(RepGestionBase.Replication.NoReturns noReturns);
        #endregion
    }
    /// <summary>
    /// Implemented by add-ons in the window's LoadedAddons. RecordSQLObject calls the data-loading,
    /// create, update, delete and posted members at the matching steps.
    /// </summary>
    public interface IRecordInstructionsPlugin
    {
        void OnPluginInserted(object Source);
        void OnNewInitialized(object Source, object[] DataCreated);
        void OnInstructionsDataLoading(object Source, TemplateObjet.ProgressTraitment LoadingTraitment, object Reference, object[] DataLoaded);
        void OnInstructionsCreate(object Source, RepGestionBase.Replication.Instructions Instrs);
        void OnInstructionsUpdate(object Source, object Reference, RepGestionBase.Replication.Instructions Instrs);
        void OnInstructionsDelete(object Source, TemplateObjet.ProgressTraitment DeletingTraitment, object Reference, RepGestionBase.Replication.Instructions Instrs);
        void OnInstructionsPosted(object Source, TemplateObjet.ProgressTraitment PostingTraitment, object Reference, RepGestionBase.Replication.NoReturns No);
    }
}
