/*
 * A generic WinForms form that hosts a BlockSaisies panel set around a business object of type T,
 * a CMetier, and drives creating, reading, cloning and deleting that object. LoadData picks the
 * path from its arguments and raises the matching event, usually inside a Traitment run in the
 * background. It stores the result in _Metier and shows the window owned, or kills it on error.
 * When the form loads, it builds its panels from the BlockParametre given earlier through
 * SetBlockParametre, then raises EvMetierInit, which reads _Metier, so _Metier must be set by
 * then. DeleteRecord sends delete or quarantine instructions to the replication service and marks
 * the record validated when that succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using LoadResources;
using LienSGBDM;
using DesignProgress;
using TemplateObjet;
using DalvaFen;
using RepGestionSQL;
using RepMetier;
using logger;

// ----------------------------------------------------------------------
namespace TemplateRecord.Block
{
    /// <summary>
    /// T is fixed per derived form, and every event argument below carries a T, so handlers hand
    /// back the concrete business type without casts.
    /// </summary>
    public class FormBlock<T> : ObnoTor.VForm, Listes.IBrowseRecordFormTemplateContainer, Listes.IBrowseRecordFormTemplate, IGetMetier where T : CMetier
    {
        #region DEVELOPPEUR

        #region Variables_Globales
        /// <summary>
        /// Holds the reference given to LoadData or SetNo; null or an empty string means the form
        /// is creating a new record.
        /// </summary>
        protected object _No_Interne;
        /// <summary>
        /// Stays null until a creation, load or clone handler fills it; DeletingData also
        /// overwrites it with a fresh object.
        /// </summary>
        protected T _Metier = null;
        /// <summary>
        /// Becomes true only through SetNo or a delete that completed without error;
        /// GetIfRecordValidated reports it.
        /// </summary>
        protected bool _EngOk = false;
        protected BlockSaisies BlockSaisies;
        protected BlockParametre _BlockParametre = null;
        /// <summary>
        /// Guards _DefautBLocks so SetDefaultBlock cannot swap the array while BlockParametre is
        /// handing it to EndUpdate.
        /// </summary>
        private readonly object _MutexDefautBlock = new object();
        // Object d'utilisation publique
        protected internal object Data = null;
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructeur
        public FormBlock()
        {
            // Creates BlockSaisies; SetBrowseContext and BlockParametre dereference it, so they
            // rely on this constructor having run.
            InitializeComponent();
        }
        #endregion

        #region Evenement
        /// <summary>
        /// Création de l'object métier en directe. Il n'est pas appelé si EvCreationMetierTraitement est défini
        /// </summary>
        [Category("FromBlock"), Browsable(true), Description("Création de l'object métier en directe. Il n'est pas appelé si EvCreationMetierTraitement est défini")]
        public event EventHandler<EventArgMetier> EvCreationMetierDirect = null;
        /// <summary>
        /// Handlers write Metier into the instance they receive; the form reads the field back
        /// after the event returns.
        /// </summary>
        public class EventArgMetier : EventArgs
        {
            public T Metier = null;
            public EventArgMetier() { }
            public EventArgMetier(T Metier)
            {
                this.Metier = Metier;
            }
        }

        /// <summary>
        /// Création de l'object métier dans traitement
        /// </summary>
        [Category("FromBlock"), Browsable(true), Description("Création de l'object métier dans traitement")]
        public event EventHandler<EventArtMetierTraitement> EvCreationMetierTraitement = null;
        /// <summary>
        /// Adds a ContexteMetier built around the running Traitment, so a handler can do its work
        /// inside that processing.
        /// </summary>
        public class EventArtMetierTraitement : EventArgMetier
        {
            public readonly ContexteMetier ContexteMetier = null;
            public EventArtMetierTraitement(ContexteMetier ContexteMetier)
            {
                this.ContexteMetier = ContexteMetier;
            }
        }

        /// <summary>
        /// Lecture de l'object métier
        /// </summary>
        [Category("FromBlock"), Browsable(true), Description("Lecture de l'object métier")]
        public event EventHandler<EventArtMetierLoad> EvLoadMetier = null;

        /// <summary>
        /// Lecture de l'object métier
        /// </summary>
        [Category("FromBlock"), Browsable(true), Description("Lecture de l'object métier")]
        public event EventHandler<EventArtMetierLoad> EvCloneMetier = null;

        /// <summary>
        /// Also carries the record reference as text, taken from Reference.ToString() in LoadData.
        /// </summary>
        public class EventArtMetierLoad : EventArtMetierTraitement
        {
            public string No_Reference = "";

            public EventArtMetierLoad(ContexteMetier ContexteMetier, string No_Reference)
                : base(ContexteMetier)
            {
                this.No_Reference = No_Reference;
            }
        }

        /// <summary>
        /// L'object metier est initialiser
        /// </summary>
        [Category("FromBlock"), Browsable(true), Description("L'object metier est initialiser")]
        public event EventHandler<EventArgData> EvMetierInit = null;
        #endregion

        #endregion

        #region IBrowseRecordFormTemplate Membres

        /// <summary>
        /// Base behaviour refuses going back; derived forms override this and the other empty
        /// members of this region.
        /// </summary>
        public virtual bool GetCanGetBack()
        {
            return false;
        }

        public virtual Listes.IBrowseRecordFormTemplate GetContain()
        {
            return this;
        }

        public virtual void InitGetBack()
        {
           
        }

        public virtual void SetCanGetBack(bool Value)
        {
           
        }

        #endregion

        #region IBrowseRecordFormTemplateContainer Membres
        /// <summary>
        /// The container's title is simply this form's caption.
        /// </summary>
        public virtual void SetTitle(string Title)
        {
            this.Text = Title;
        }
        #endregion

        #region RecordSuppress gestion de la suppression
        /// <summary>
        /// Sets Owner to the caller's form and returns this same instance; later Traitment runs use
        /// Owner as their parent window.
        /// </summary>
        public virtual VForm CreateRecordWindow(Form Parent)
        {
            // On prend le parent pour l'affichage et on retourn l'object VForm
            Owner = Parent;
            return this;
        }

        /// <summary>
        /// Suppression des enregistrements
        /// </summary>
        public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            // On appele GetWindow pour afficher les add in
            VForm parent = this.GetWindow();
            // Plugins and add-ins are built before the processing starts, as in LoadData.
            parent.ConstructPluginsAddons();

            Traitment DeleteTraitment = new Traitment();
            DeleteTraitment.QuietTime = 300;
            DeleteTraitment.Title = LoadPack.Translate("Isolation d'un enregistrement...");

            // The processing has a single step, index 0, which TraitmentProc switches to.
            DeleteTraitment.Stats.AddStep(new ProgressStep(
                LoadPack.Translate("Mise à jour de la quarantaine"),
                LoadPack.Translate("Le logiciel demande au service de réplication d'appliquer vos modifications, merci de bien vouloir patienter."),
                false));

            DeleteTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Stats.ChangeToStep(0, 3);
                Stats.CurrentNbMade++;

                // Runs inside the processing; any exception from it, including a refused
                // replication answer, reaches TraitmentComplete as Error.
                DeletingData(Source, reference, Quarantaine);
            };

            DeleteTraitment.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExHandled)
            {
                // When Error is set, nothing happens here: WhenFinishCall is not invoked and
                // _EngOk keeps its value.
                if (Error == null)
                {
                    _EngOk = true;
                    // On relance la recherche
                    if (WhenFinishCall != null) WhenFinishCall(this, EventArgs.Empty);
                }
            };

            DeleteTraitment.BeginExecute(parent.Owner);
            // _EngOk is set on completion only when the replication answer succeeded.
        }

        /// <summary>
        /// Obtains a business object, builds one instruction per reference and sends them in one
        /// message to the replication service.
        /// </summary>
        protected virtual void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            // Création d'un object Métier à partie du super object métier
            Replication.Instructions Instructions = new Replication.Instructions();

            EventArgMetier RefMetier;
            // Creation directe si elle est definie, sinon creation dans le traitement courant
            if (EvCreationMetierDirect != null)
            {
                RefMetier = new EventArgMetier();
                EvCreationMetierDirect(this, RefMetier);
            }
            else
            {
                EventArtMetierTraitement RefMetierTraitement = new EventArtMetierTraitement(new ContexteFrontEnd(DeleteTraitment));
                EvCreationMetierTraitement(this, RefMetierTraitement);
                RefMetier = RefMetierTraitement;
            }
            // The object created for the delete replaces any object this form had loaded.
            _Metier = RefMetier.Metier;

            // reference and Quarantaine are paired by index; a Quarantaine entry whose text is "0"
            // asks for quarantine and any other value asks for release. For example, references
            // {"12","15"} with Quarantaine {0,1} quarantine 12 and release 15.
            for (int i = 0; i < reference.Length; i++)
            {
                Instructions.Add(_Metier.InstructionDelete(Convert.ToString(reference[i]),
                    Convert.ToString(Quarantaine[i]) == "0" ? TypeQuarantaine.Quarantaine : TypeQuarantaine.DeQuarantaine));
            }

            // Envoyer Au Replicateur
            RepClient.RepMessage ReplicateurAnswer = LienSGBDM.SGBDM.SendToReplicateur(DeleteTraitment, _Metier.GetRepPriorities(), Instructions, No_Magasins);

            // A non-OK answer becomes a RepException, so DeleteRecord's completion sees an error
            // and does not call WhenFinishCall.
            if (ReplicateurAnswer.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepException(ReplicateurAnswer);
        }
        #endregion

        #region IBrowseRecordFormTemplate

        /// <summary>
        /// Utilisé par derivative
        /// </summary>
        /// <remarks>
        /// Renvoie le No d'une fiche
        /// </remarks>
        /// <returns></returns>
        public virtual object GetActiveReference()
        {
            // Returns the value as stored: the raw object passed to LoadData, or a string after
            // SetNo.
            return _No_Interne;
        }
        // Si la fiche a été validée par l'utilisateur envoie false si la fiche a été quittée sans sauvegarde
        public virtual bool GetIfRecordValidated()
        {
            return _EngOk;
        }

        public virtual bool GetIfWantToBeRecalled()
        {
            return false;
        }

        public virtual VForm GetWindow()
        {
            return this;
        }

        /// <summary>
        /// There are three paths: creation when Reference is null or its text is empty, reading
        /// when Clone is false, and cloning otherwise. Every path raises a UEG_Exception when no
        /// matching event is subscribed.
        /// </summary>
        public virtual void LoadData(object Reference, bool Clone = false)
        {
            _No_Interne = Reference;
            VForm ParentWin = GetWindow();
            ParentWin.ConstructPluginsAddons();
            // Clone is ignored on this path, since an empty reference always means creation.
            if (_No_Interne == null || _No_Interne.ToString() == "")
            {
                // Création
                if (EvCreationMetierTraitement != null)
                {
                    // Creation avec chargement
                    // Création d'un traitement
                    Traitment tm = new Traitment();
                    // The context is built before the processing runs, so the handler works inside
                    // the same Traitment tm.
                    EventArtMetierTraitement metiertraitement = new EventArtMetierTraitement(new ContexteFrontEnd(tm));

                    // The handler runs in the processing body; its result is read only in
                    // TraitmentComplete.
                    tm.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        EvCreationMetierTraitement(this, metiertraitement);
                    };

                    tm.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // On teste le résultat
                        if (Error == null)
                        {
                            _Metier = metiertraitement.Metier;
                            // A handler that leaves Metier null is reported as an exception
                            // instead of showing a form with no object.
                            if (_Metier == null) throw new UEG_Exception(0x010000A7, LoadPack.Translate("L'object métier n'est pas défini en création par traitement"));
                            CMetier MonMetier = _Metier;
                            // Only the creation paths subscribe this, read and clone do not. After
                            // each save, BeginInvoke posts _SetAide to the form's UI thread,
                            // because the save may finish on another thread.
                            MonMetier.EvApresSauvegarde += delegate(object sender, CMetier.ContexteMetierNoReturnsEventArgs data)
                            {
                                BeginInvoke(new System.Threading.ThreadStart(() => { BlockSaisies._SetAide(); }));
                            };
                            // The window is shown only once _Metier is set, so code run when it
                            // appears can use it.
                            ParentWin.ShowOwned();
                        }
                        else
                        {
                            // Arrétons tout ...
                            if (ParentWin != null) ParentWin.Kill();
                        }
                    };
                    // Runs under the owner set by CreateRecordWindow; LoadData returns before the
                    // object exists.
                    tm.BeginExecute(ParentWin.Owner);
                }
                else if (EvCreationMetierDirect != null)
                {
                    // Creation directe
                    EventArgMetier RefMetier = new EventArgMetier();
                    EvCreationMetierDirect(this, RefMetier);
                    _Metier = RefMetier.Metier;
                    if (_Metier == null) throw new UEG_Exception(0x010000A7, LoadPack.Translate("L'object métier n'est pas défini en création direct"));
                    CMetier MonMetier = _Metier;
                    MonMetier.EvApresSauvegarde += delegate(object sender, CMetier.ContexteMetierNoReturnsEventArgs data)
                    {
                        BeginInvoke(new System.Threading.ThreadStart(() => { BlockSaisies._SetAide(); }));
                    };
                    ParentWin.ShowOwned();

                }
                else
                {
                    // Reached only when neither creation event has a handler.
                    throw new UEG_Exception(0x010000A7, LoadPack.Translate("Aucun événement de création de defini"));
                }
            }
            else if (!Clone)
            {
                // Lecture
                if (EvLoadMetier != null)
                {
                    Traitment tt = new Traitment();
                    // Reference is non-null on this path, so ToString() is safe to call.
                    EventArtMetierLoad loadmetier = new EventArtMetierLoad(new ContexteFrontEnd(tt), Reference.ToString());

                    tt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        EvLoadMetier(this, loadmetier);
                    };

                    // On success the loaded object replaces _Metier before the window appears; on
                    // failure the window is killed.
                    tt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // On teste le résultat
                        if (Error == null)
                        {
                            _Metier = loadmetier.Metier;
                            if (_Metier == null) throw new UEG_Exception(0x010000A7, LoadPack.Translate("L'object métier n'est pas défini lecture par traitement"));
                            ParentWin.ShowOwned();
                        }
                        else
                        {
                            // Arrétons tout ...
                            if (ParentWin != null) ParentWin.Kill();
                        }
                    };

                    // Like creation, reading completes asynchronously through the completion
                    // callback.
                    tt.BeginExecute(ParentWin.Owner);

                }
                else
                {
                    throw new UEG_Exception(0x010000A7, LoadPack.Translate("Aucun événement de lecture de defini"));
                }
            }
            else if (Clone)
            {
                // Lecture
                if (EvCloneMetier != null)
                {
                    Traitment tt = new Traitment();
                    EventArtMetierLoad loadmetier = new EventArtMetierLoad(new ContexteFrontEnd(tt), Reference.ToString());

                    tt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        // The clone handler receives the source reference; the Metier it returns
                        // becomes this form's object.
                        EvCloneMetier(this, loadmetier);
                    };

                    tt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // On teste le résultat
                        if (Error == null)
                        {
                            _Metier = loadmetier.Metier;
                            if (_Metier == null) throw new UEG_Exception(0x010000A7, LoadPack.Translate("L'object métier n'est pas défini cloner par traitement"));
                            ParentWin.ShowOwned();
                        }
                        else
                        {
                            // Arrétons tout ...
                            if (ParentWin != null) ParentWin.Kill();
                        }
                    };

                    tt.BeginExecute(ParentWin.Owner);

                }
                else
                {
                    // Clone was requested but no EvCloneMetier handler exists.
                    throw new UEG_Exception(0x010000A7, LoadPack.Translate("Aucun événement de clonage de defini"));
                }
            }
        }

        /// <summary>
        /// Obligatoire en mode dérivatif
        /// </summary>
        public virtual string[] No_Magasins
        {
            // The value goes to SendToReplicateur with the delete instructions; the base class
            // gives null, and derived forms override it.
            get { return null; }
        }

        public virtual void SetAgainFlag(bool Value)
        {
            
        }

        /// <summary>
        /// The same context object is given to the form and to BlockSaisies; EvMetierInit later
        /// reads it back from BlockSaisies.Data.
        /// </summary>
        public virtual void SetBrowseContext(object Data)
        {
            this.Data = Data;
            BlockSaisies.Data = Data;
        }

        /// <summary>
        /// Marks the record as validated and keeps its number as the active reference.
        /// </summary>
        public virtual void SetNo(string No_Interne)
        {
            _EngOk = true;
            this._No_Interne = No_Interne;
        }

        /// <summary>
        /// Stores the number as text, so 42 becomes "42", matching the string overload.
        /// </summary>
        public virtual void SetNo(Int64 No_Interne)
        {
            _EngOk = true;
            this._No_Interne = No_Interne.ToString();
        }
        #endregion

        #region IGetMetier Membres

        /// <summary>
        /// The value is stored first and then checked, so a null argument still clears the field
        /// before the exception is raised.
        /// </summary>
        public void SetBlockParametre(BlockParametre BlockParametre)
        {
            _BlockParametre = BlockParametre;
            if (_BlockParametre == null) throw new UEG_Exception(0x010000A7, LoadPack.Translate("L'object BlockParametre n'est pas défini"));
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so panel building waits until the form first
        /// loads.
        /// </summary>
        private void FormBlock_Load(object sender, EventArgs e)
        {
            BlockParametre(_BlockParametre);
        }

        private BlockParametre.ParametreIBlock[] _DefautBLocks = null;
        /// <summary>
        /// Permet de définir les défaut blocks qui vont être affichés
        /// </summary>
        public void SetDefaultBlock(params BlockParametre.ParametreIBlock[] ParametreIBlock)
        {
            // The array is kept as given and passed unchanged to BlockSaisies.EndUpdate when the
            // panels are built.
            lock (_MutexDefautBlock)
            {
                _DefautBLocks = ParametreIBlock;
            }
        }

        /// <summary>
        /// Permet de récupérer le couple déclaratif/Blocks
        /// </summary>
        /// <param name="BlockParametre">Le couple déclaratif/Blocks</param>
        protected virtual void BlockParametre(BlockParametre BlockParametre)
        {
            // The title comes from the field while TitreAction and BlockListe come from the
            // parameter; FormBlock_Load passes the field, so both are the same object.
            lock (_MutexDefautBlock)
            {
                this.Text = _BlockParametre.TitreEnCreation;
                BlockSaisies.BeginUpdate(false); //on fige l'affichage pour accélérer l'initialisation des panels.
                try{ 
                // Définition de la fiche parente
                BlockSaisies.Lien((VForm)this);
                // On définit le Provider
                BlockSaisies.Lien((IGetMetier)this);
                // On définit le titre
                BlockSaisies.SetTitre(BlockParametre.TitreAction);
                // On ajout les fenêtres
                foreach (BlockParametre.ParametreIBlock Param in _BlockParametre.ListBlock)
                {
                    // Panels are added in the order of ListBlock.
                    BlockSaisies.AddPanel(Param);
                }
                // On affiche la liste
                BlockSaisies.SetBlockListe(BlockParametre.BlockListe);
                }
                finally {
                    // The finally block runs EvMetierInit, EndUpdate with the default blocks and
                    // reassignment even when panel setup throws, so the display is always
                    // unfrozen.
                    OnEvMetierInit(); //Obligatoire pour l'affichage correcte lorsqu'il y a de la duplication.
                    BlockSaisies.EndUpdate(_DefautBLocks);

                    BlockSaisies.OnEvReAffectarion(); //Pour les contrôlers dont @id<>"" et attachés à metier
             
                }//on défige l'affichage.
            }
        }

        /// <summary>
        /// Lance l'event metier
        /// </summary>
        private void OnEvMetierInit()
        {
            // Handlers receive BlockSaisies.Data, the context given through SetBrowseContext.
            if (EvMetierInit != null)
            {
                EvMetierInit(this, new EventArgData(BlockSaisies.Data));
            }
            //Fige les Blocks de saisie si le métier n'est pas
            //en creation
            if (!_Metier.IsCreation())
            {
                // An existing record gets its input blocks frozen; a new one gets the help block
                // showing DocumentDAide instead.
                this.BlockSaisies.ControlBlockVisible(true);
            }
            else
            {
                //On affiche le block d'aide s'il y a une documentation
                this.BlockSaisies.ControlBlockAide(_BlockParametre.DocumentDAide);
            }
        }

        /// <summary>
        /// Permet de récupérer l'object CMetier
        /// </summary>
        public CMetier Metier
        {
            // Exposed as the base CMetier for IGetMetier consumers; it is null until a creation,
            // load or clone completes.
            get { return _Metier; }
        }
        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Disposes the designer container, if any, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks BlockSaisies to fill a maximized window of at least 1024 by 700, and hooks
        /// FormBlock_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.BlockSaisies = new BlockSaisies();
            this.SuspendLayout();
            // 
            // BlockSaisies
            // 
            this.BlockSaisies.BackColor = System.Drawing.SystemColors.Control;
            this.BlockSaisies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BlockSaisies.Location = new System.Drawing.Point(0, 0);
            this.BlockSaisies.Name = "BlockSaisies";
            this.BlockSaisies.Size = new System.Drawing.Size(1008, 730);
            this.BlockSaisies.TabIndex = 0;
            this.vToolTip.SetToolTip(this.BlockSaisies, "");
            // 
            // FormBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.BlockSaisies);
            this.Metro = true;
            this.MinimumSize = new System.Drawing.Size(1024, 700);
            this.Name = "FormBlock";
            this.Text = "FromBlock";
            this.vToolTip.SetToolTip(this, "");
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormBlock_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
