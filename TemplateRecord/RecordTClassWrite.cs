/*
 * Edits a record through a TClassWrite object held in _ClassWrite and sends the resulting write or
 * delete instructions to the replicator. When a record is created, CreationTClassWrite builds the
 * object. When one is loaded, an SQLDirectReader callback builds it through
 * ModificationTClassWrite. On save, PrepareSaving clones the object, lets Implementation apply the
 * edits to the clone, gathers instructions from the clone, AddInstructions and the add-ons, and
 * WritingData sends them and raises the save events. Derived classes must override the four
 * virtual builders, since the base versions throw, and the window's loaded add-ons are called at
 * each stage.
 */
using System;
using System.ComponentModel;

using logger;
using Parametre;
using RepGestionSQL;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using TemplateObjet;
using DesignProgress;
using PlugIns.Addons;
using LienSGBDM;
using GestionBase;
using GestionBase.ClassWrite;

using Image = System.Drawing.Image;
using ImageList = System.Windows.Forms.ImageList;
using System.Windows.Forms;
using MelnoBex;
using RepClient;

namespace TemplateRecord
{
    /// <summary>
    /// Hooks add-ons implementing IRecordInstructionsPlugin or IPluginSupportMessage into the
    /// record's creation, loading, saving and deletion.
    /// </summary>
    public class RecordTClassWrite : TemplateRecord.RecordObjectControl
    {

        #region Events
        /// <summary>
        /// Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification
        /// </summary>
        /// <remarks> Evènement déclanché avant que l'enregistrement soit validé ou annulé</remarks>  
        [Category("Comportement"), Browsable(true), Description("Evènement généré lorsque une nouvelle donnée enregistré correctement en création ou modification")]
        public event EventHandler<EventArgsNoReturns> AfterEnregistrement = null;

        /// <summary>
        /// Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur 
        /// </summary>
        [Category("Comportement"), Browsable(true), Description("Evènement généré lorsque une nouvelle donnée a été créée correctement sur le réplicateur")]
        public event EventHandler<EventArgsNoReturns> AfterCreation = null;

        /// <summary>
        /// Evènement généré lorsque une écriture reusi ou non de l'enregistrement
        /// </summary>
        [Category("Comportement"), Browsable(true), Description("Evènement généré lorsque une écriture reusi ou non de l'enregistrement")]
        public event EventHandler AfterTentativeEnregistrement = null;
        #endregion

        #region Parameters
        /// <summary>
        /// Contenu de la fenêtre
        /// </summary>
        protected TClassWrite _ClassWrite = null;

        /// <summary>
        /// Set to true only after a successful WritingData; from then on ContainHasBeenModified
        /// reports false. No shown code resets it.
        /// </summary>
        protected bool _EnregistrementFait = false;

        /// <summary>
        /// Relays InstructionsRendered from whichever object is current in _ClassWrite; the relay
        /// handler is attached each time a new one is created or loaded.
        /// </summary>
        public event TClassWrite.InstructionsRenderedEventHandler ClassWriteInstructionsRendered;


        #endregion
        #region Public Methods

        #region implementations modification class and instructions
        /// <summary>
        /// Modifie les données de la class pour l'enregistrement
        /// </summary>
        /// <param name="TModule"></param>
        protected virtual void Implementation(TClassWrite TModule)
        {
            // Derived classes must override this to copy the edited values into the clone they are
            // given; the base version always throws.
            throw new UEG_Exception(16777243, new object[] { "Implementation" });
        }





        /// <summary>
        /// Prépare la class pour l'enregistrement
        /// </summary>
        /// <param name="Cancel">Annulation de l'enregistrement</param>
        /// <returns></returns>
        protected override object PrepareSaving(ref bool Cancel)
        {
            try
            {
                // _ClassWrite must already have been set by OnOpeningCreation or by the reader
                // callback during LoadingData.
                if (_ClassWrite == null) throw new UEG_Exception(16777242);
                /* initialisation */
                TClassWrite newPat = (TClassWrite)_ClassWrite.Clone();

                // The edits go onto the copy returned by Clone, not onto _ClassWrite. This is what
                // lets ContainHasBeenModified repeat the same steps without changing the held
                // object.
                Implementation(newPat);
                RepGestionBase.Replication.Instructions rep = newPat.InstructionWrite();

                // The derived hook adds its instructions before the add-ons see the list, so
                // plugins receive the complete set.
                AddInstructions(rep);

                // Each instruction plugin gets a create callback when the record is new. Otherwise
                // it gets an update callback carrying the held object's No_Interne.
                foreach (object obj in this.GetWindow().LoadedAddons)
                {
                    if (obj is IRecordInstructionsPlugin)
                    {
                        if (IsInCreation) (obj as IRecordInstructionsPlugin).OnInstructionsCreate(this, rep);
                        else (obj as IRecordInstructionsPlugin).OnInstructionsUpdate(this, _ClassWrite.No_Interne, rep);
                    }
                }

                // An empty list means there is nothing to write, so the save is cancelled and the
                // window may close. A null list is returned without cancelling.
                if (rep != null && rep.Count == 0)
                {
                    Cancel = true;      //cancel write so close window
                    if (CloseWindowAfterSave)
                        GetWindow().Close();
                }

                return rep;
            }
            catch (Exception e)
            {
                // Any failure cancels the save and kills the window, then rethrows wrapped with
                // its error code.
                Cancel = true;
                GetWindow().Kill();
                throw new UEG_Exception(e, 16777261);

            }

        }

        /// <summary>
        /// Ajoute des instructions écriture
        /// </summary>
        /// <returns></returns>

        protected virtual void AddInstructions(RepGestionBase.Replication.Instructions instruction)
        {

        }

        #endregion
        #region implementations creation class and instructions

        /// <summary>
        /// The base opening runs first, then the new object is built and its relay attached, and
        /// only then are plugins told they are inserted and given the new object.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();

            _ClassWrite = CreationTClassWrite();

            _ClassWrite.InstructionsRendered += new TClassWrite.InstructionsRenderedEventHandler(OnClassWriteInstructionsRendered);


            foreach (object obj in this.GetWindow().LoadedAddons)
            {

                if (obj is IRecordInstructionsPlugin)
                {
                    (obj as IRecordInstructionsPlugin).OnPluginInserted(this);
                    (obj as IRecordInstructionsPlugin).OnNewInitialized(this, new object[] { _ClassWrite });
                }
            }

        }

        /// <summary>
        /// Ajoute des instructions écritures évnènement générée venant du tclasswrite
        /// </summary>
        /// <param name="Source">Class source</param>
        /// <param name="Args">Instructions générées</param>
        public void OnClassWriteInstructionsRendered(TClassWrite Source, TClassWrite.InstructionsRenderedEventArgs Args)
        {
            if (ClassWriteInstructionsRendered != null)
                ClassWriteInstructionsRendered(Source, Args);
        }

        /// <summary>
        /// Must be overridden to return the empty object used for a new record; the base version
        /// throws.
        /// </summary>
        protected virtual TClassWrite CreationTClassWrite()
        {
            throw new UEG_Exception(16777243, new object[] { "CreationTClassWrite" });
        }


        #endregion 
        #region implementations loading class and instructions

        /// <summary>
        /// Plugins are told they are inserted before reading starts. The reader's RawTraitement
        /// callback replaces _ClassWrite, and the plugins' loading callback then receives the
        /// No_Interne of the object just loaded. The loaded object is returned as the record's
        /// data.
        /// </summary>
        protected override object LoadingData(DesignProgress.Traitment ReadingTraitment)
        {

            foreach (object obj in this.GetWindow().LoadedAddons)
            {

                if (obj is IRecordInstructionsPlugin)
                {
                    (obj as IRecordInstructionsPlugin).OnPluginInserted(this);
                }
            }

            RepGestionSQL.SQLDirectReader readall = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions);
            readall.RawTraitement += new RepGestionSQL.SQLDirectReader.RawTraitementEventHandler(readall_RawTraitement);
            readall.Execute(ReadingTraitment);

            foreach (object obj in this.GetWindow().LoadedAddons)
            {
                if (obj is IRecordInstructionsPlugin)
                    (obj as IRecordInstructionsPlugin).OnInstructionsDataLoading(this, ReadingTraitment, this._ClassWrite.No_Interne, new object[] { _ClassWrite });
            }


            return _ClassWrite;
        }

        /// <summary>
        /// Every raise of RawTraitement builds a new object from the reader and attaches the relay
        /// to it.
        /// </summary>
        void readall_RawTraitement(RepGestionSQL.SQLDirectReader Reader)
        {
           
               _ClassWrite =  ModificationTClassWrite(Reader);
                _ClassWrite.InstructionsRendered += new TClassWrite.InstructionsRenderedEventHandler(OnClassWriteInstructionsRendered);
     
        }


        /// <summary>
        /// Must be overridden to build the object from the reader's current data; the base version
        /// throws.
        /// </summary>
        protected virtual TClassWrite ModificationTClassWrite(RepGestionSQL.SQLDirectReader LoadingTraitment)
        {
            throw new UEG_Exception(16777243, new object[] { "ModificationTClassWrite" });
        }
        #endregion 
        #region Implementation Writing
        protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
        {
            // In design mode nothing is sent.
            if ((Params.DesignMode)) return;
            Replication.Instructions Instructions = Data as Replication.Instructions;


            if (Instructions.Count < 0) return;


            /* envoi au replicateur */
            RepMessage Repmsg = SGBDM.SendToReplicateur(WritingTraitment, GetOpPriority(), Instructions, No_Magasins);

            // A non-OK answer throws RepException, so no notification, flag or event below runs
            // for a failed write.
            if (Repmsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new RepGestionBase.RepException(Repmsg);
            }

            // The answer's StrErr text holds the XML of the numbers returned by the replicator,
            // which is read into a NoReturns.
            Replication.NoReturns noRet = SerializableXml<Replication.NoReturns>.LoadFromXML(Repmsg.StrErr);
            if (IsInCreation)
            {
                // In creation, the internal number assigned for this record's SQL table replaces
                // _Reference. An empty string leaves _Reference unchanged.
                string newreference = noRet.ReturnNo_Interne(GetSQLTableName());

                if (newreference.Length != 0)
                {

                    _Reference = newreference;
                    // cannot do more because we want the  derived class to place here hie class static id get
                    // but it's necessary since the previous statment have created a new data and that all
                    // other pages depends on it

                }

            }

            /* notification 'enregistrement' */
            foreach (object obj in GetWindow().LoadedAddons)
            {
                // Add-ons that support messages receive DataSaved with _Reference, which is the
                // new number after a creation.
                if (obj is PlugIns.Addons.IPluginSupportMessage) (obj as PlugIns.Addons.IPluginSupportMessage).GetPluginParentMessage(WritingTraitment, this, PlugIns.Addons.PluginMessage.DataSaved, _Reference);
            }

            _EnregistrementFait = true;

            // Events fire in this order: AfterEnregistrement, then AfterCreation only when
            // creating, then AfterTentativeEnregistrement.
            if (AfterEnregistrement != null) AfterEnregistrement(this, new EventArgsNoReturns(noRet, WritingTraitment));

            if (IsInCreation && AfterCreation != null) AfterCreation(this, new EventArgsNoReturns(noRet, WritingTraitment));

            if (AfterTentativeEnregistrement != null) AfterTentativeEnregistrement(this, EventArgs.Empty);

        }
        #endregion


        #region Implementation Loading Data



        /// <summary>
        /// Quarantaine is read with the same index as reference, so it must be at least as long.
        /// Each reference gets its delete instruction followed by any plugin instructions in one
        /// shared list, and the list is sent in a single call; an empty reference array sends an
        /// empty list.
        /// </summary>
        protected override void DeletingData(DesignProgress.Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            RepGestionBase.Replication.Instructions mesInstructions = new RepGestionBase.Replication.Instructions();    //Get Instructions to create Data
            int index = 0;
            for (; index < reference.Length; index++)
            {
                /* instructions de suppression 'class interne' */
                mesInstructions.Add(InstructionDelete(Convert.ToString(reference[index]), Convert.ToString(Quarantaine[index])));


                foreach (object obj in GetWindow().LoadedAddons)
                {
                    if (obj is IRecordInstructionsPlugin) (obj as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference[index], mesInstructions);
                }
            }

            /* envoi au replicateur */
            RepMessage Repmsg = SGBDM.SendToReplicateur(DeleteTraitment, GetOpPriority(), mesInstructions, No_Magasins);
            if (Repmsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(Repmsg);
        }

        /// <summary>
        /// Must be overridden to return the delete instruction for one reference and its quarantine
        /// value; the base version throws.
        /// </summary>
        protected virtual RepGestionBase.Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            throw new UEG_Exception(16777243, new object[] { "InstructionDelete" });
        }

        /// <summary>
        /// Rebuilds the same instructions as PrepareSaving, without plugins, to tell whether
        /// closing would lose changes. It returns false after a save, with no object, or with no
        /// instructions. It also returns false when the object has no No_Interne (a new record) and
        /// IsGetModif on the clone reports no direct change.
        /// </summary>
        public override bool ContainHasBeenModified()
        {
            try
            {

                if (_EnregistrementFait) return false;
                if (this._ClassWrite == null) return false;
                /* initialisation */
                TClassWrite newPat = (TClassWrite)_ClassWrite.Clone();

                Implementation(newPat);

                RepGestionBase.Replication.Instructions rep = newPat.InstructionWrite();
                AddInstructions(rep);

                if (rep.Count == 0) return false;
                if (_ClassWrite.No_Interne == "" && !newPat.IsGetModif())
                {
                    /* mod 08/02/2011  : permet de quitter une fentre de creation avec une modif indirect (saisie info)*/

                    // cas ou on attend une lecture initiale et d'indirect
                    // mais pas de modif directe sur la class
                    return false;
                }

                return true;
            }
            catch (Exception err)
            {

                // As in PrepareSaving, a failure kills the window and rethrows wrapped with the
                // same error code.
                GetWindow().Kill();

                throw new UEG_Exception(err, 16777261);
            }


        }

        #endregion


        #region Gestion interne des events

        /// <summary>
        /// Lets derived classes raise AfterEnregistrement with returned numbers but no Traitment.
        /// </summary>
        protected void OnAfterEnregistrement(Replication.NoReturns noReturns)
        {
            if (AfterEnregistrement != null) AfterEnregistrement(this, new EventArgsNoReturns(noReturns));
        }

        /// <summary>
        /// Raises AfterCreation only while the record is in creation, as WritingData does.
        /// </summary>
        protected void OnAfterCreation(Replication.NoReturns noReturns)
        {
            if (IsInCreation && AfterCreation != null) AfterCreation(this, new EventArgsNoReturns(noReturns));
        }

        #endregion


        /// <summary>
        /// Initialisation des composants 
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RecordTModules
            // 
            this.ClientSize = new System.Drawing.Size(301, 149);
            this.Name = "RecordTModules";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }

        #endregion


    }
}
