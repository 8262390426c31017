using System;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using TemplateObjet;
using Listes;
using ObnoTor;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using RepClient;
using logger;
using LienSGBDM;
using LoadResources;

namespace TemplateRecord
{
    /// <summary>
    ///  Modele de fiche de consultation
    /// </summary>
    public class BrowseForm : VForm, IBrowseRecordFormTemplateContainer, IBrowseRecordFormTemplate
    {
        /// <summary>
        /// Protégé car personnalisable dans les sous-classes
        /// </summary>
        protected object _No_Interne;
        /// <summary>
        /// Pour savoir si la validation représente bien un ordre de modif ou une annulation
        /// </summary>
        protected bool _EngOk = false;
        private bool _LoadClone = false;

        /// <summary>
        /// Champs inutile mais obligatoire pour la compatibilité avec le visual component !
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public BrowseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Remporte la valeur de CanGetBack
        /// </summary>
        /// <returns></returns>
        public virtual bool GetCanGetBack()
        {
            // The base never allows going back. SetCanGetBack and InitGetBack do nothing here.
            return false;
        }

        /// <summary>
        /// Retourne la form dans son rôle de Form pour enregistrement
        /// </summary>
        /// <returns>Au choix, la form de recabillage</returns>
        public virtual IBrowseRecordFormTemplate GetContain()
        {
            return this;
        }

        /// <summary>
        /// Demande la réinitialisation de la rubrique d'accès CanGetBack
        /// </summary>
        public virtual void InitGetBack()
        {
        }
        /// <summary>
        /// Demande la modification du flag de retour
        /// </summary>
        /// <param name="Value"></param>
        public virtual void SetCanGetBack(bool Value)
        {
        }

        /// <summary>
        /// Enregistre un nouveau titre de la fenêtre
        /// </summary>
        /// <param name="Title">Nouveau titre</param>
        public virtual void SetTitle(string Title)
        {
            Text = Title;
        }

        /// <summary>
        /// Créer la fiche puis la retourne
        /// </summary>
        /// <param name="Parent">Parent pour l'initialisation</param>
        /// <returns>la form créée</returns>
        public virtual VForm CreateRecordWindow(Form Parent)
        {
            // The owner set here is later used as the parent of the progress display in LoadData
            // and DeleteRecord, and by ShowOwned.
            Owner = Parent;
            return this;
        }

        /// <summary>
        /// Retourne la priorité de l'opération
        /// </summary>
        /// <returns></returns>
        protected virtual DalvaFen.Constantes.RepPriorities GetOpPriority()
        {
            // Subclasses may lower or raise the priority sent with the deletion instructions.
            return DalvaFen.Constantes.RepPriorities.HighPriority;
        }

        /// <summary>
        /// Supprime la fiche
        /// </summary>
        /// <param name="reference">Référence d'entité à supprimer</param>
        /// <param name="Quarantaine">Numéro de quarantaine à utiliser pour la mise à jour</param>
        /// <param name="WhenFinishCall">Méthode à appeler quand la mise à jour est finie</param>
        public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            VForm frm = GetWindow();
            //Appel pour les plugins
            frm.ConstructPluginsAddons();

            Traitment traitment = new Traitment();
            traitment.QuietTime = 300;
            traitment.Title = LoadPack.Translate("Isolation d'un enregistrement...");
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise à jour de la quarantaine"), LoadPack.Translate("Le logiciel demande au service de réplication d'appliquer vos modifications, merci de bien vouloir patienter."), false));
            // The references, quarantine numbers and callback travel with the task, because the
            // handlers receive only the Traitment.
            traitment.ContextData = new DeleteDataInfos(reference, Quarantaine, WhenFinishCall);

            //Evénements
            traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitment_DeleteComplete);
            traitment.TraitmentProc += new Traitment.TraitmentEventHandler(traitment_Delete);

            //Lancement
            traitment.BeginExecute(frm.Owner);
        }
        void traitment_Delete(Traitment Source, ProgressStats stats)
        {
            // The deletion has a single progress step, index 0.
            stats.ChangeToStep(0, 3);
            stats.CurrentNbMade++;

            DeletingData(Source, ((DeleteDataInfos)Source.ContextData).Reference, ((DeleteDataInfos)Source.ContextData).Quarantaine);
        }
        void traitment_DeleteComplete(Traitment Source, Exception ex, ref bool ExHandled)
        {
            DeleteDataInfos context = (DeleteDataInfos)Source.ContextData;
            // Only a deletion that succeeded makes GetIfRecordValidated report true.
            if (ex == null)
                _EngOk = true;

            // The caller's callback runs whether the deletion succeeded or failed. The exception
            // is not passed on to it.
            context.WhenFinishCall(this, EventArgs.Empty);
        }
        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            //Préparation de la réplication
            Replication.Instructions instructs = new RepGestionBase.Replication.Instructions();

            // Quarantaine is indexed in parallel with reference, so it must have at least as many
            // entries. Each pair is turned into text before the instructions are built. Add-ons
            // then see the full list and may add to it before it is sent.
            for (int i = 0; i < reference.Length; ++i)
                instructs.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));

            //Appel pour les plugins
            foreach (object addon in GetWindow().LoadedAddons)
                if (addon is IRecordInstructionsPlugin)
                    ((IRecordInstructionsPlugin)addon).OnInstructionsDelete(this, DeleteTraitment, reference, instructs);

            // envoi des instructions
            RepMessage status = SGBDM.SendToReplicateur(DeleteTraitment, GetOpPriority(), instructs, No_Magasins);
            // Any answer other than RepOK becomes a RepException raised inside the background
            // task, so it reaches traitment_DeleteComplete as its exception.
            if (status.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepException(status);

        }

        protected class DeleteDataInfos
        {
            /// <summary>
            /// Reférence de l'enregistrement à supprimer
            /// </summary>
            public readonly object[] Reference;
            /// <summary>
            /// Quarantaine à utiliser pour la mise à jour
            /// </summary>
            public readonly object[] Quarantaine;
            /// <summary>
            /// Méthode à appeler quand la mise à jour est finie
            /// </summary>
            public readonly EventHandler WhenFinishCall;

            public DeleteDataInfos(object[] Ref, object[] Quarantine, EventHandler EndHandler)
            {
                Reference = Ref;
                Quarantaine = Quarantine;
                WhenFinishCall = EndHandler;
            }
        }
        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual Replication.Instructions InstructionsDelete(string reference, string Quarantaine)
        {
            // By default each reference yields exactly one instruction. Subclasses override this
            // to send several, or override InstructionDelete to supply the single one.
            return new RepGestionBase.Replication.Instructions { InstructionDelete(reference, Quarantaine) };
        }
        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual Replication.Instruction InstructionDelete(string reference, string Quarantaine)
        {
            // The base class cannot build a delete instruction, so deleting always fails here
            // unless a subclass overrides this method or InstructionsDelete.
            throw new UEG_Exception(16777243, "InstructionDelete");
        }

        /// <summary>
        /// Methode utilisé par le plan
        /// </summary>
        /// <returns>Référence active</returns>
        public virtual object GetActiveReference()
        {
            return _No_Interne;
        }

        /// <summary>
        /// Ces références sont à surclasser !
        /// </summary>
        /// <returns>Si enregistrément en "OK" ou "ANNULER"</returns>
        public virtual bool GetIfRecordValidated()
        {
            return _EngOk;
        }
        /// <summary>
        /// Ces références sont à surclasser !
        /// </summary>
        /// <returns>Si enregistrement souhaite la relecture après "OK"</returns>
        public virtual bool GetIfWantToBeRecalled()
        {
            // By default the record is not read again after OK.
            return false;
        }
        /// <summary>
        /// Retourne la form pour l'affichage
        /// </summary>
        /// <returns>La form pour l'affichage</returns>
        public VForm GetWindow()
        {
            return this;
        }

        /// <summary>
        /// Charge les données suivant une reference particulière
        /// </summary>
        /// <param name="Reference">Référence à charger</param>
        /// <param name="Clone">Charge un template semblable à la référence demandée, mais ne change pas l'active</param>
        public virtual void LoadData(object Reference, bool Clone = false)
        {
            // The reference is stored before anything else, even when cloning or opening blank.
            // GetActiveReference and the add-ons' OnInstructionsDataLoading read this field, so it
            // must be set before the background load starts.
            _No_Interne = Reference; //assignation inconditionnelle

            //Appel pour les plugins
            VForm frm = GetWindow();
            // Add-ons must be built here, before LoadedAddons is read for the step count and the
            // array size.
            frm.ConstructPluginsAddons();

            // A null reference, or one whose text is empty, means a new record. The window is
            // cleared through EnCreation and shown at once, with no background work and no
            // completion handler.
            if (_No_Interne == null || _No_Interne.ToString() == "")
            {
                EnCreation();
                frm.ShowOwned();
                return;
            }

            _LoadClone = Clone;
            Traitment traitment = new Traitment();
            traitment.Title = LoadPack.Translate("Chargement des données...");
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement principal"), LoadPack.Translate("Le logiciel charge les données principales depuis la base, merci de bien vouloir patienter."), false));
            // The second progress step exists only when add-ons are loaded. The procedure moves to
            // step 1 under the same condition, so both checks must stay in step.
            if (frm.LoadedAddons.Length > 0)
                traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargements secondaires"), LoadPack.Translate("Le logiciel charge les données des extensions depuis la base, merci de bien vouloir patienter."), false));

            traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitment_LoadComplete);
            traitment.TraitmentProc +=
                delegate(Traitment Source, ProgressStats stats)
                {
                    // The array has one slot per loaded add-on plus one. Slot 0 always holds the
                    // main data; the add-ons receive the whole array and may fill the rest. For
                    // example, with 2 add-ons the array has 3 slots, and DataLoaded only ever gets
                    // data[0].
                    object[] data = new object[GetWindow().LoadedAddons.Length + 1];
                    int rec = 0;
                    // The array is attached to the task before loading, because
                    // traitment_LoadComplete reads it back from ContextData on success.
                    Source.ContextData = data;

                    // Step 0 covers the main load. Cloning reads through LoadingDataClone and
                    // otherwise through LoadingData.
                    stats.ChangeToStep(0, 3);
                    stats.CurrentNbMade++;
                    if (Clone)
                        data[rec++] = LoadingDataClone(Source);
                    else data[rec++] = LoadingData(Source);

                    VForm frmSrc = GetWindow();
                    if (frmSrc.LoadedAddons.Length > 0)
                    {
                        stats.ChangeToStep(1, 3);
                        stats.CurrentNbMade++;
                        foreach (object addon in frmSrc.LoadedAddons)
                            if (addon is IRecordInstructionsPlugin)
                                ((IRecordInstructionsPlugin)addon).OnInstructionsDataLoading(this, Source, _No_Interne, data);
                    }
                };
            traitment.BeginExecute(frm.Owner);
        }
        /// <summary>
        /// Chargement effectué
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="ex">Si pas null, charge annulée à cause d'une exception</param>
        /// <param name="ExHandled"></param>
        void traitment_LoadComplete(Traitment Source, Exception ex, ref bool ExHandled)
        {
            VForm frm = GetWindow();
            // On any exception from the load, the window is destroyed and never shown. An error
            // while destroying it is ignored, so the handler never throws in its place.
            if (ex != null)
            {
                try
                {
                    if (frm != null)
                        frm.Kill();
                }
                catch { }
            }
            else
            {
                object[] data = (object[])Source.ContextData;
                DataLoaded(data[0], _LoadClone);
                // The window is shown only after DataLoaded has filled it.
                frm.ShowOwned();
            }
        }
        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual object LoadingData(Traitment ReadingTraitment)
        {
            // The base returns null, which DataLoaded then receives as the loaded data.
            return null;
        }
        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual object LoadingDataClone(Traitment ReadingTraitment)
        {
            return null;
        }
        /// <summary>
        /// Efface la fenêtre et affiche qu'elle est en création
        /// </summary>
        public virtual void EnCreation()
        {
        }

        /// <summary>
        /// Protégé car cette méthode est modifiable en sous-classe
        /// </summary>
        protected virtual void DataLoaded(object LoadedData, bool Clone = false)
        {
        }

        /// <summary>
        /// Ces références sont à surclasser !
        /// </summary>
        /// <param name="Value">Si on souhaite un écran de confirmation pour le prochain appel de LoadData</param>
        public virtual void SetAgainFlag(bool Value)
        {
        }
        /// <summary>
        /// Ces références sont à surclasser !
        /// </summary>
        /// <param name="Data">Des données de contexte</param>
        public virtual void SetBrowseContext(object Data)
        {
        }

        /// <summary>
        /// A surclasser. Sert pour savoir dans quels magasins l'entité est disponnible
        /// </summary>
        public virtual string[] No_Magasins { get { return null; } }

        protected override void Dispose(bool disposing)
        {
            // The designer container is only created by components that need it, so it may still
            // be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DefaultLayout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(719, 434);
            this.Name = "BrowseForm";
            this.Text = "";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
    }
}
