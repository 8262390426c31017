using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using TemplateObjet;
using Listes;
using ObnoTor;
using RepGestionBase;
using RepClient;
using logger;
using LienSGBDM;
using LoadResources;

namespace TemplateRecord
{
	/// <summary>
	/// Fiche d'enregistrement sous forme de contrôle : elle est placée dans une fenêtre
	/// (RecordStdObjectContainer) par CreateRecordWindow. LoadData ouvre la fiche en création (référence
	/// vide) ou charge l'enregistrement en tâche de fond (LoadingData puis DataLoaded) ; SaveData
	/// prépare (PrepareData), contrôle (CheckData) puis écrit en tâche de fond (PrepareSaving puis
	/// WritingData).
	/// </summary>
	public class RecordObjectControl : UserControl, IBrowseRecordFormTemplate, IUpdateIU
	{
		/// <summary>
		/// Référence de l'enregistrement affiché
		/// </summary>
		protected object _Reference = null;
		protected internal bool _CreationMode = false;
		/// <summary>
		/// Vrai quand l'enregistrement a été validé (écrit ou supprimé)
		/// </summary>
		protected bool _ValidatedRecord = false;
		protected internal bool _IsResizable = true;
		bool _CloseWindowAfterSave = true;
		VForm _Window = null;
		bool _LectureXmlFaite = false;

		private System.ComponentModel.IContainer components = null;
		public MelnoBex.VTooltip vToolTip;
		/// <summary>
		/// Schéma de la table de l'enregistrement, utilisé par les saisies de la fiche
		/// </summary>
		public LienSGBDM.UIs.FileSchema TableSchema;

		#region Evènements
		/// <summary>
		/// Se produit après la lecture des préférences de l'utilisateur (à l'affichage de la fenêtre)
		/// </summary>
		[Category("Comportement")]
		public event EventHandler ApresLectureXml = null;
		/// <summary>
		/// Se produit avant la sauvegarde des préférences de l'utilisateur (à la fermeture de la fenêtre)
		/// </summary>
		[Category("Comportement")]
		public event EventHandler AvantSauvegardXml = null;
		/// <summary>
		/// Se produit quand la fenêtre qui contient la fiche est affichée
		/// </summary>
		[Category("Comportement")]
		public event EventHandler ContainerShown = null;

		public class DataWritedEventArgs : EventArgs
		{
			/// <summary>
			/// La fenêtre est fermée après l'enregistrement
			/// </summary>
			public bool CloseWindow;
			/// <summary>
			/// La fiche reste en création après l'enregistrement
			/// </summary>
			public bool KeepInCreation;

			public DataWritedEventArgs(bool CloseWindow, bool KeepInCreation)
			{
				this.CloseWindow = CloseWindow;
				this.KeepInCreation = KeepInCreation;
			}
		}
		public delegate void DataWritedEventHandler(RecordObjectControl Source, DataWritedEventArgs Args);
		/// <summary>
		/// Se produit quand l'enregistrement a été écrit
		/// </summary>
		[Category("Comportement")]
		public event DataWritedEventHandler DataWrited = null;
		#endregion

		public RecordObjectControl()
		{
			components = new System.ComponentModel.Container();
			vToolTip = new MelnoBex.VTooltip();
			TableSchema = new LienSGBDM.UIs.FileSchema(components);
		}

		#region Propriétés
		/// <summary>
		/// La fiche est ouverte en création
		/// </summary>
		[Browsable(false)]
		public bool IsInCreation
		{
			get { return _CreationMode; }
		}

		/// <summary>
		/// La fenêtre est fermée après un enregistrement
		/// </summary>
		[Category("Comportement"), DefaultValue(true)]
		public bool CloseWindowAfterSave
		{
			get { return _CloseWindowAfterSave; }
			set { _CloseWindowAfterSave = value; }
		}

		/// <summary>
		/// La fenêtre qui contient la fiche peut être redimensionnée
		/// </summary>
		[Category("Comportement"), DefaultValue(true)]
		public bool ParentResizable
		{
			get { return _IsResizable; }
			set { _IsResizable = value; }
		}

		/// <summary>
		/// A surclasser. Magasins dans lesquels l'enregistrement est disponible
		/// </summary>
		[Browsable(false)]
		public virtual string[] No_Magasins
		{
			get { return null; }
		}
		#endregion

		#region A surclasser
		protected virtual string GetTitleOnCreate()
		{
			return Text;
		}

		protected virtual string GetTitleOnUpdate()
		{
			return Text;
		}

		/// <summary>
		/// Table SQL de l'enregistrement
		/// </summary>
		protected virtual string GetSQLTableName()
		{
			return TableSchema.Table;
		}

		protected virtual DalvaFen.Constantes.RepPriorities GetOpPriority()
		{
			return DalvaFen.Constantes.RepPriorities.HighPriority;
		}

		/// <summary>
		/// Passe les saisies dans les données avant le contrôle et l'écriture
		/// </summary>
		protected virtual void PrepareData()
		{
		}

		/// <summary>
		/// Retourne faux si les données saisies ne peuvent pas être enregistrées
		/// </summary>
		protected virtual bool CheckData()
		{
			return true;
		}

		/// <summary>
		/// Construit les données à écrire ; Cancel à vrai annule l'écriture
		/// </summary>
		protected virtual object PrepareSaving(ref bool Cancel)
		{
			return null;
		}

		/// <summary>
		/// Ecrit les données (en tâche de fond)
		/// </summary>
		protected virtual void WritingData(Traitment WritingTraitment, object Data)
		{
		}

		/// <summary>
		/// Lit l'enregistrement (en tâche de fond)
		/// </summary>
		protected virtual object LoadingData(Traitment ReadingTraitment)
		{
			return null;
		}

		/// <summary>
		/// Affiche les données lues
		/// </summary>
		protected virtual void DataLoaded(object LoadedData)
		{
		}

		/// <summary>
		/// Prépare la fiche pour une création
		/// </summary>
		protected virtual void OnOpeningCreation()
		{
		}

		/// <summary>
		/// Supprime les enregistrements (en tâche de fond)
		/// </summary>
		protected virtual void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
		{
			throw new UEG_Exception(16777243, "DeletingData");
		}

		public virtual void SetBrowseContext(object Data)
		{
		}

		/// <summary>
		/// Vrai si les saisies ont changé depuis le chargement
		/// </summary>
		public virtual bool ContainHasBeenModified()
		{
			return false;
		}

		public virtual void UpdateIU(UserConfort UserConfort)
		{
			foreach (Control c in Controls)
				if (c is IUpdateIU) ((IUpdateIU)c).UpdateIU(UserConfort);
		}
		#endregion

		#region Fenêtre
		/// <summary>
		/// Crée la fenêtre qui contient la fiche
		/// </summary>
		public virtual VForm CreateRecordWindow(Form Parent)
		{
			RecordObjectContainer window = GetNewRecordWindow();
			window.Owner = Parent;
			window.Shown += new EventHandler(Window_Shown);
			window.FormClosing += new FormClosingEventHandler(Window_FormClosing);
			_Window = window;
			return window;
		}

		/// <summary>
		/// Fenêtre neuve qui contiendra la fiche ; la fenêtre standard par défaut
		/// </summary>
		public virtual RecordObjectContainer GetNewRecordWindow()
		{
			return new RecordStdObjectContainer(this);
		}

		void Window_Shown(object sender, EventArgs e)
		{
			if (!_LectureXmlFaite)
			{
				_LectureXmlFaite = true;
				if (ApresLectureXml != null) ApresLectureXml(this, EventArgs.Empty);
			}
			if (ContainerShown != null) ContainerShown(this, EventArgs.Empty);
		}

		void Window_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (AvantSauvegardXml != null) AvantSauvegardXml(this, EventArgs.Empty);
		}

		public VForm GetWindow()
		{
			if (_Window != null) return _Window;
			return FindForm() as VForm;
		}

		IBrowseRecordFormTemplateContainer Container
		{
			get { return GetWindow() as IBrowseRecordFormTemplateContainer; }
		}

		void SetTitle(string Title)
		{
			if (Container != null) Container.SetTitle(Title);
			else if (GetWindow() != null) GetWindow().Text = Title;
		}
		#endregion

		#region IBrowseRecordFormTemplate
		public virtual object GetActiveReference()
		{
			return _Reference;
		}

		public virtual bool GetIfRecordValidated()
		{
			return _ValidatedRecord;
		}

		/// <summary>
		/// Vrai si l'utilisateur demande de revenir sur la fiche après la validation
		/// </summary>
		public virtual bool GetIfWantToBeRecalled()
		{
			return Container != null && Container.GetCanGetBack();
		}

		public virtual void SetAgainFlag(bool Value)
		{
			if (Container != null) Container.SetCanGetBack(Value);
		}

		/// <summary>
		/// Ouvre la fiche : en création si Ref est vide, sinon charge l'enregistrement Ref. Avec Clone,
		/// les données de Ref sont chargées dans une fiche en création.
		/// </summary>
		public virtual void LoadData(object Ref, bool Clone = false)
		{
			// The key a list read (a number from an int8 key) is kept as text, as the records read it
			_Reference = Ref is ValueType ? Convert.ToString(Ref) : Ref;
			_ValidatedRecord = false;
			// Les champs liés au schéma de la fiche prennent leurs bornes de la table qu'elle nomme
			if (string.IsNullOrEmpty(TableSchema.Table)) TableSchema.Table = GetSQLTableName();
			VForm frm = GetWindow();
			frm.ConstructPluginsAddons();

			if (Ref == null || Ref.ToString() == "")
			{
				_CreationMode = true;
				OnOpeningCreation();
				SetTitle(GetTitleOnCreate());
				if (Container != null) Container.InitGetBack();
				frm.ShowOwned();
				return;
			}

			_CreationMode = false;
			Traitment traitment = new Traitment();
			traitment.Title = LoadPack.Translate("Chargement des données...");
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement principal"), LoadPack.Translate("Le logiciel charge les données principales depuis la base, merci de bien vouloir patienter."), false));
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats stats)
			{
				stats.ChangeToStep(0, 3);
				stats.CurrentNbMade++;
				Source.ContextData = LoadingData(Source);
			};
			traitment.TraitmentComplete += delegate(Traitment Source, Exception ex, ref bool ExHandled)
			{
				if (ex != null)
				{
					try
					{
						if (frm != null) frm.Kill();
					}
					catch { }
					return;
				}
				DataLoaded(Source.ContextData);
				if (Clone)
				{
					// La copie devient une nouvelle fiche : elle sera créée à l'enregistrement.
					_Reference = null;
					_CreationMode = true;
					SetTitle(GetTitleOnCreate());
				}
				else
					SetTitle(GetTitleOnUpdate());
				if (Container != null) Container.InitGetBack();
				frm.ShowOwned();
			};
			traitment.BeginExecute(frm.Owner);
		}

		public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
		{
			VForm frm = GetWindow();
			if (frm != null) frm.ConstructPluginsAddons();

			Traitment traitment = new Traitment();
			traitment.QuietTime = 300;
			traitment.Title = LoadPack.Translate("Isolation d'un enregistrement...");
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise à jour de la quarantaine"), LoadPack.Translate("Le logiciel demande au service de réplication d'appliquer vos modifications, merci de bien vouloir patienter."), false));
			traitment.TraitmentProc += delegate(Traitment Source, ProgressStats stats)
			{
				stats.ChangeToStep(0, 3);
				stats.CurrentNbMade++;
				DeletingData(Source, reference, Quarantaine);
			};
			traitment.TraitmentComplete += delegate(Traitment Source, Exception ex, ref bool ExHandled)
			{
				if (ex == null) _ValidatedRecord = true;
				if (WhenFinishCall != null) WhenFinishCall(this, EventArgs.Empty);
			};
			traitment.BeginExecute(frm != null ? frm.Owner : FindForm());
		}
		#endregion

		#region Enregistrement
		/// <summary>
		/// Enregistre la fiche si ses données sont valides
		/// </summary>
		public virtual void SaveData()
		{
			PrepareData();
			if (!CheckData()) return;
			bool exceptionHandled = false;
			ThreadLecture_TraitmentComplete(null, null, ref exceptionHandled);
		}

		/// <summary>
		/// Fin de la lecture des saisies : construit les données à écrire et lance l'écriture en tâche
		/// de fond. Une erreur de lecture n'écrit rien.
		/// </summary>
		protected void ThreadLecture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error != null) return;
			bool cancel = false;
			object data = PrepareSaving(ref cancel);
			if (cancel) return;

			VForm frm = GetWindow();
			Traitment ecriture = new Traitment();
			ecriture.Title = LoadPack.Translate("Enregistrement des données...");
			ecriture.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement"), LoadPack.Translate("Le logiciel demande au service de réplication d'appliquer vos modifications, merci de bien vouloir patienter."), false));
			ecriture.TraitmentProc += delegate(Traitment S, ProgressStats stats)
			{
				stats.ChangeToStep(0, 3);
				stats.CurrentNbMade++;
				WritingData(S, data);
			};
			ecriture.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Ecriture_TraitmentComplete);
			ecriture.BeginExecute(frm != null ? frm : FindForm());
		}

		void Ecriture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error != null) return;
			_ValidatedRecord = true;
			DataWritedEventArgs args = new DataWritedEventArgs(_CloseWindowAfterSave, true);
			if (DataWrited != null) DataWrited(this, args);
			if (!args.KeepInCreation) _CreationMode = false;
			VForm frm = GetWindow();
			if (args.CloseWindow && frm != null && !frm.IsDisposed)
			{
				// Ce qui est saisi vient d'être écrit : la fermeture n'a rien à faire perdre.
				frm.ForceClose = true;
				frm.Close();
			}
			else if (!_CreationMode)
				SetTitle(GetTitleOnUpdate());
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
