/*
 * Edits the header of a barcode price-change entry: date, label, collection, an optional store and
 * an optional sale plan with a markdown number. Opening an existing reference first sends a
 * replicated update setting the row's maj field to -1. It then reads the entprixbar row in a
 * background progress task into the DatasChg held by the control, and the completion handler
 * copies that object into the controls. On save, the controls build a new DatasChg; for an
 * existing reference a replicated update is sent only if it differs from the loaded one, then this
 * window is hidden and a SaisieChgPrix window opens with the new data. When that window
 * reactivates its parent, the header is marked validated and its window closed; deletion sends one
 * batch of delete instructions that loaded addons may extend.
 */
using System;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using RepGestionBase.Replication;
using RepGestionSQL;
using System.Text;
using RepClient;
using logger;
using TemplateObjet;
using System.Data;
using GestionBase;
using MelnoBex;
using ObnoTor;

namespace SaisieCodeBarres.ChangementPrix
{
	/// <summary>
	/// Gestion de l'entête de changemen de prix.
	/// </summary>
	public class EnteteChg : TemplateRecord.RecordObjectControl
	{
		#region Constructeur / Destructeur
		/// <summary>
		/// Objet de stockage des données en mémoire avant enregistrement.
		/// </summary>
		private DatasChg _DatasChg = null;

		/// <summary>
		/// Donnée de contexte de l'onglet parent.
		/// </summary>
		private ListeSaisie _ToRefresh = null;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		public EnteteChg()
		{
			InitializeComponent();
			// A fresh DatasChg supplies the defaults; the controls are filled from it so a new
			// entry starts with those values, and LoadData later overwrites them for an existing
			// reference.
			_DatasChg = new DatasChg();

			avDate.Date= _DatasChg.Date;
			this.schemaTextBoxLib.Text= _DatasChg.Libelle;
			this.AvRechFileCollection.Choix = _DatasChg.No_Collection;

			// An empty store number means every store: the "all stores" box is checked, and
			// through vCheckBoxTousMag_CheckedChanged the store picker is disabled and cleared.
			if (_DatasChg.No_Magasin!="")
			{
				this.vCheckBoxTousMag.Checked= false;
				this.AvRechFileMagasin.Choix= _DatasChg.No_Magasin;
			}
			else
			{
				this.vCheckBoxTousMag.Checked= true;
			}

			// An empty sale plan leaves the box unchecked, which matches the designer, where the
			// plan picker and the markdown controls start disabled.
			if (_DatasChg.No_PlanSolde == "")
			{
				this.vCheckBoxSolde.Checked = false;
			}
			else
			{
				this.vCheckBoxSolde.Checked = true;
				this.avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
			}

			// The markdown number is restricted to whole values from 1 to 6 and starts at 1.
			vPeriode.DecimalPlaces = 0; 
			vPeriode.Minimum = 1; 
			vPeriode.Value = 1; 
			vPeriode.Maximum = 6;
		}

		/// <summary>
		/// Checking "all stores" disables the store picker and its label and clears the chosen
		/// store, so SaveData then records an empty store number.
		/// </summary>
		private void vCheckBoxTousMag_CheckedChanged(object sender, EventArgs e)
		{
			this.AvRechFileMagasin.Enabled = !this.vCheckBoxTousMag.Checked;
			this.vLabelMag.Enabled = !this.vCheckBoxTousMag.Checked;
			if (this.vCheckBoxTousMag.Checked)
				this.AvRechFileMagasin.ResetObject();
		}

		/// <summary>
		/// The plan picker, the markdown number and their labels are enabled or disabled together;
		/// unchecking also clears the chosen plan.
		/// </summary>
		private void vCheckBoxSolde_CheckedChanged(object sender, EventArgs e)
		{
			this.avRechFilePlanSolde.Enabled = this.vCheckBoxSolde.Checked;
			this.vLabelPlanSolde.Enabled= this.vCheckBoxSolde.Checked;
			this.vPeriode.Enabled = this.vCheckBoxSolde.Checked;
			this.vLabelP.Enabled = this.vCheckBoxSolde.Checked;
			if (!this.vCheckBoxSolde.Checked)
				this.avRechFilePlanSolde.ResetObject();
		}
		#endregion


		#region MénageObject
		/// <summary>
		/// Surcharge de la classe mère, idique le libellé utilisable pour la création d'un enregistrement.
		/// </summary>
		/// <returns>Le titre associé.</returns>
		protected override string GetTitleOnCreate()
		{
			return "Création d'une saisie de codes barres";
		}

		/// <summary>
		/// Surcharge de la classe mère, idique le libellé utilisable pour la modification d'un enregistrement.
		/// </summary>
		/// <returns>Le titre associé.</returns>
		protected override string GetTitleOnUpdate()
		{
			return "Modification d'une saisie de codes barres";
		}
		
		/// <summary>
		/// SetBrowseContext
		/// </summary>
		/// <param name="Data">Liste de saisie à rafraîchir.</param>
		public override void SetBrowseContext(object Data)
		{
			// Only used in SaveData, where it is passed on to the next window as
			// DatasChg.ToRefresh.
			_ToRefresh= (ListeSaisie)Data;
		}

		/// <summary>
		/// Charge d'un enregistrement.
		/// </summary>
		/// <param name="Ref">Référence de l'enregistrement à charger.</param>
		/// <param name="Clone">indique la création d'un nouvel enregistrement</param>
		public override void LoadData(object Ref, bool Clone=false)
		{
			base.LoadData(Ref, false);
			// An empty reference means a new header: nothing is read and the constructor defaults
			// stay. Otherwise loadEntete_TraitmentProc reads with the reference as context data,
			// then loadEntete_TraitmentComplete fills the controls.
			if (Ref.ToString() != "")
			{
				DesignProgress.Traitment Loader = new DesignProgress.Traitment();
				Loader.ContextData= Ref.ToString();
				Loader.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(loadEntete_TraitmentProc);
				Loader.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(loadEntete_TraitmentComplete);
				Loader.BeginExecute(FindForm());
			}
		}

		/// <summary>
		/// Traitement de chargement de l'entête.
		/// </summary>
		private void loadEntete_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			// Runs inside the progress task and fills _DatasChg only; the controls are updated
			// afterwards in the completion handler.
			string reference= Convert.ToString(Source.ContextData);

			// Préparation de la requête associée
			StringBuilder rq= new StringBuilder();

			// Column 4 is an empty literal that is never read; the reader uses indices 0 to 3 and
			// 5 to 7. Single quotes in the reference are doubled to fit in the quoted literal, so
			// a'b becomes a''b.
			rq.Append("SELECT no_entprixbar, no_magasin, no_collection, no_soldeentete, '', date, libelle, ndemarque FROM entprixbar ");
			rq.AppendFormat("WHERE no_entprixbar = '{0}'", reference.Replace("'", "''"));

			// Execution
			IDbConnection Sqlconnecteur= SGBDM.ListeConnexions.GetConnection(Source);
			try
			{
				// On envoi l'instruction pour vérrouiller l'enregistrement.
				Instruction verrouille = new InstUpdateNoInterne("entprixbar", new Field[] {new Field("maj", -1)}, reference);
				// ApresUpdateCB is passed as the answer callback and throws on any answer other
				// than OK.
				SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), this.ApresUpdateCB, verrouille);

				// On charge les données.
				SQLDirectReader Dors = new SQLDirectReader(Sqlconnecteur, rq.ToString());
				// Columns 1 to 3 are copied only when not null, so a null keeps the value already
				// in _DatasChg; date, label and markdown number are read without a null check.
				// CancelCheck runs for each row read.
				Dors.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					while(SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						_DatasChg.Reference =SqlDataResult.DataReader.GetString(0);
						if (!SqlDataResult.DataReader.IsDBNull(1))
							_DatasChg.No_Magasin= SqlDataResult.DataReader.GetString(1);
						if (!SqlDataResult.DataReader.IsDBNull(2))
							_DatasChg.No_Collection= SqlDataResult.DataReader.GetString(2);

						if (!SqlDataResult.DataReader.IsDBNull(3))
							_DatasChg.No_PlanSolde = SqlDataResult.DataReader.GetString(3);

						_DatasChg.Date= SqlDataResult.DataReader.GetDateTime(5);
						_DatasChg.Libelle= SqlDataResult.DataReader.GetString(6);
						_DatasChg.NDemarque = SqlDataResult.DataReader.GetInt32(7);
					}
				};
				Dors.Execute(Source);
			}
			finally
			{
				// The connection is handed back in finally, so it is released even if the lock
				// request or the read throws.
				SGBDM.ListeConnexions.Delock(Sqlconnecteur);
			}
		}

		/// <summary>
		/// Post traitement du chargement de l'entête : affichage des données chargées.
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Error"></param>
		/// <param name="ExceptionHandled"></param>
		private void loadEntete_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// On error the controls keep their current values.
			if (Error != null)
				return;
			// A null collection becomes an empty string and the picker is cleared; for store and
			// plan, null and empty are treated alike, and the checkboxes' handlers then enable,
			// disable or clear the pickers.
			if (_DatasChg.No_Collection == null)
			{
				_DatasChg.No_Collection = "";
				AvRechFileCollection.ResetObject();
			}
			else
				this.AvRechFileCollection.Choix = _DatasChg.No_Collection;
			if (_DatasChg.No_Magasin == null || _DatasChg.No_Magasin == "")
			{
				this.vCheckBoxTousMag.Checked = true;
			}
			else
			{
				this.vCheckBoxTousMag.Checked = false;
				this.AvRechFileMagasin.Choix = _DatasChg.No_Magasin;
			}
			if (_DatasChg.No_PlanSolde == null || _DatasChg.No_PlanSolde == "")
			{
				this.vCheckBoxSolde.Checked = false;
			}
			else
			{
				this.vCheckBoxSolde.Checked = true;
				this.avRechFilePlanSolde.Choix = _DatasChg.No_PlanSolde;
			}
			avDate.Date= _DatasChg.Date;
			this.schemaTextBoxLib.Text= _DatasChg.Libelle;
			vPeriode.ValueInt = _DatasChg.NDemarque;
		}

		#endregion


		#region Surcharge FormView

		/// <summary>
		/// Renvoi le nom de la table en relation avec ce formulaire.
		/// </summary>
		protected override string GetSQLTableName()
		{
			return "entprixbar";
		}

		#endregion

        #region Fonction de controle
		/// <summary>
		/// Verification des champs avant validation.
		/// </summary>
		protected override bool CheckData()
		{
			// Both checks run even when the first fails, so each faulty field gets its own hotspot
			// marker, with the same message number for both.
			bool returnCheck = true;

			if (this.schemaTextBoxLib.Text == "")
			{
				new VCtrlHotSpot(schemaTextBoxLib, 150994945);
                returnCheck = false;
			}

			// A year before 1800 counts as no date entered.
			if (avDate.Date.Year < 1800)
			{
				new VCtrlHotSpot(avDate, 150994945);
                returnCheck = false;
			}

			return returnCheck;
		}
		#endregion

		#region Validation


		/// <summary>
		/// Sauvegarde des données
		/// </summary>
		public override void SaveData()
		{
			// Invalid input stops the save; nothing is sent and the window stays open.
			if(!CheckData())
				return;
			DatasChg datasNew = new DatasChg();
			
			datasNew.Reference=_Reference.ToString();
			datasNew.Date= avDate.Date;
			datasNew.Libelle=this.schemaTextBoxLib.Text;
			datasNew.No_Collection = this.AvRechFileCollection.Choix;

			if (!this.vCheckBoxTousMag.Checked)
				datasNew.No_Magasin= this.AvRechFileMagasin.Choix;
			else
				datasNew.No_Magasin="";

			if (this.vCheckBoxSolde.Checked == true)
				datasNew.No_PlanSolde = this.avRechFilePlanSolde.Choix;
			else
				datasNew.No_PlanSolde = "";
			
			// Without a sale plan, the markdown number keeps the loaded value instead of the
			// control's value.
			if (this.vCheckBoxSolde.Checked == true)
				datasNew.NDemarque = this.vPeriode.ValueInt;
			else
				datasNew.NDemarque = _DatasChg.NDemarque;

			datasNew.ToRefresh = this._ToRefresh;

			// For a new header (empty reference) nothing is sent here; the data still goes to the
			// next window.
			if (_Reference.ToString() != "")
			{
				// On vérifie s'il y a eu un changement
				if (!_DatasChg.IsSame(datasNew))
				{
					// The flag is set on datasNew, which replaces the old object and travels with
					// the new data.
					datasNew.bHasBeenModified= true;
					_DatasChg= datasNew;
					// The update instruction is built from the object just stored in _DatasChg.
					Instruction Instructions= _DatasChg.GetInstructionUpdate();
					// Envoi au replicateur
					SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), this.ApresUpdateCB, Instructions);
				}
					
			}

			// The header window is hidden, not closed, while SaisieChgPrix is shown with the same
			// owner; it is closed later in SaisieChg_ApresParentReactive.
			Form parent = this.GetWindow().Owner;
			VForm fenetre = new SaisieChgPrix(datasNew);
			this.GetWindow().Visible= false;
			fenetre.ApresParentReactive+=new EventHandler(SaisieChg_ApresParentReactive);
			fenetre.ShowOwned(parent);
		}

		/// <summary>
		/// Le formulaire saisie chg est terminé, on valide l'entête.
		/// </summary>
		private void SaisieChg_ApresParentReactive(object sender, EventArgs e)
		{
			// With an empty reference the record is not marked validated, but the window is still
			// closed.
			if (_DatasChg.Reference != "")
			{
				_ValidatedRecord=true;
				_Reference= _DatasChg.Reference;
			}
			if (GetWindow() != null)
                GetWindow().Close();
		}

        /// <summary>
        /// Méthode réalisant le remplacement du callback habituel.
        /// </summary>
        /// <param name="Message">Message en retour du callback</param>
        private void ApresUpdateCB(RepClient.RepMessage Message)
        {
            // Any answer other than OK becomes a UEG_Exception carrying the replicator's error
            // text.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, new object[] { Message.StrErr });
        }
		/// <summary>
		/// Suppression actuelle de l'enregistrement
		/// </summary>
		protected override void DeletingData(DesignProgress.Traitment DeleteTraitment, Object [] reference, Object[] Quarantaine)
		{
			
			Instructions Instructs= new Instructions();
			// reference and Quarantaine are read at the same index, so Quarantaine must have at
			// least as many items as reference.
			for(int i=0;i<reference.Length;i++)
			{
				Instructs.Add(InstructionsDelete(Convert.ToString(reference[i]),Convert.ToString( Quarantaine[i])));
			}

			// Loaded addons implementing IRecordInstructionsPlugin can change the instruction list
			// before it is sent, one after another in load order.
			foreach (object addon in GetWindow().LoadedAddons)
			{
				if (addon is TemplateRecord.IRecordInstructionsPlugin)
					(addon as TemplateRecord.IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, Instructs);
			}

			// All deletions go in a single call, and an answer other than OK is turned into a
			// RepException.
			RepMessage Ret= SGBDM.SendToReplicateur((DeleteTraitment), Instructs, No_Magasins);
			if (Ret.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				// Traitement des erreurs
				throw new RepGestionBase.RepException(Ret);
		}

		/// <summary>
		/// Construit l'instruction de suppression d'une entête.
		/// </summary>
		/// <param name="reference">Référence de l'entête</param>
		/// <param name="Quarantaine">Quarantaine associée</param>
		/// <returns>L'instruction de suppression</returns>
		public RepGestionBase.Replication.Instruction InstructionsDelete(string reference, string Quarantaine)
		{
			// DeletingData calls this once for each reference with its matching quarantine value.
			return GestionBase.Delete.EntPrixBar(reference, Quarantaine);

		}

		#endregion


		#region Code généré par le Concepteur de composants
		private MelnoBex.VLabel vLabelMag;
		private MelnoBex.VLabel vLabelColl;
		private MelnoBex.VLabel vLabelLib;
		private MelnoBex.VLabel vLabelDate;
		private AvTextBox.AvRechFile AvRechFileMagasin;
		private AvTextBox.AvRechFile AvRechFileCollection;
		private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
		private ObnoTor.AvDate avDate;
		private MelnoBex.VGroupBox vGroupBoxEntete;
		private MelnoBex.VLabel vLabelPlanSolde;
		private AvTextBox.AvRechFile avRechFilePlanSolde;
		private MelnoBex.VCheckBox vCheckBoxSolde;
		private MelnoBex.VCheckBox vCheckBoxTousMag;
		private MelnoBex.VLabel vLabelP;
		private MelnoBex.VNumericUpDown vPeriode;

		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary> 
		/// Libère les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing is true; the base Dispose is
			// called in both cases.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.vLabelMag = new MelnoBex.VLabel();
            this.vLabelColl = new MelnoBex.VLabel();
            this.vLabelLib = new MelnoBex.VLabel();
            this.vLabelDate = new MelnoBex.VLabel();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new MelnoBex.VGroupBox();
            this.vLabelP = new MelnoBex.VLabel();
            this.vPeriode = new MelnoBex.VNumericUpDown();
            this.vCheckBoxTousMag = new MelnoBex.VCheckBox();
            this.vCheckBoxSolde = new MelnoBex.VCheckBox();
            this.vLabelPlanSolde = new MelnoBex.VLabel();
            this.avRechFilePlanSolde = new AvTextBox.AvRechFile();
            this.vGroupBoxEntete.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entprixbar";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(184, 114);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 9;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(184, 22);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 2;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(6, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 4;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(3, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 0;
            this.vLabelDate.Text = "&Date";
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(187, 130);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.PreActiveRechereche = false;
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 10;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.AvRechFileMagasin.Titre = "";
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(187, 38);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.PreActiveRechereche = false;
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 3;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.AvRechFileCollection.Titre = "";
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(6, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(341, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 5;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(6, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 1;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vLabelP);
            this.vGroupBoxEntete.Controls.Add(this.vPeriode);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBoxTousMag);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBoxSolde);
            this.vGroupBoxEntete.Controls.Add(this.vLabelPlanSolde);
            this.vGroupBoxEntete.Controls.Add(this.avRechFilePlanSolde);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 263);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l\'entête";
            // 
            // vLabelP
            // 
            this.vLabelP.AutoSize = true;
            this.vLabelP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelP.Enabled = false;
            this.vLabelP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelP.Location = new System.Drawing.Point(184, 214);
            this.vLabelP.Name = "vLabelP";
            this.vLabelP.Size = new System.Drawing.Size(104, 13);
            this.vLabelP.TabIndex = 15;
            this.vLabelP.Text = "&Démarque à modifier";
            // 
            // vPeriode
            // 
            this.vPeriode.BackColor = System.Drawing.SystemColors.Window;
            this.vPeriode.Enabled = false;
            this.vPeriode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vPeriode.Location = new System.Drawing.Point(187, 230);
            this.vPeriode.Name = "vPeriode";
            this.vPeriode.Size = new System.Drawing.Size(160, 20);
            this.vPeriode.TabIndex = 16;
            // 
            // vCheckBoxTousMag
            // 
            this.vCheckBoxTousMag.AutoSize = true;
            this.vCheckBoxTousMag.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTousMag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxTousMag.ImageFromIconPack = null;
            this.vCheckBoxTousMag.Location = new System.Drawing.Point(53, 132);
            this.vCheckBoxTousMag.Name = "vCheckBoxTousMag";
            this.vCheckBoxTousMag.Size = new System.Drawing.Size(113, 17);
            this.vCheckBoxTousMag.TabIndex = 8;
            this.vCheckBoxTousMag.Text = "T&ous les magasins";
            this.vToolTip.SetToolTip(this.vCheckBoxTousMag, "Coche si tous les magasins sont concernés par le changement de prix");
            this.vCheckBoxTousMag.UseVisualStyleBackColor = true;
            this.vCheckBoxTousMag.CheckedChanged += new System.EventHandler(this.vCheckBoxTousMag_CheckedChanged);
            // 
            // vCheckBoxSolde
            // 
            this.vCheckBoxSolde.AutoSize = true;
            this.vCheckBoxSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxSolde.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vCheckBoxSolde.ImageFromIconPack = null;
            this.vCheckBoxSolde.Location = new System.Drawing.Point(53, 181);
            this.vCheckBoxSolde.Name = "vCheckBoxSolde";
            this.vCheckBoxSolde.Size = new System.Drawing.Size(116, 17);
            this.vCheckBoxSolde.TabIndex = 11;
            this.vCheckBoxSolde.Text = "Prix de vente &soldé";
            this.vToolTip.SetToolTip(this.vCheckBoxSolde, "Coche pour changer le prix de vente en solde");
            this.vCheckBoxSolde.UseVisualStyleBackColor = true;
            this.vCheckBoxSolde.CheckedChanged += new System.EventHandler(this.vCheckBoxSolde_CheckedChanged);
            // 
            // vLabelPlanSolde
            // 
            this.vLabelPlanSolde.AutoSize = true;
            this.vLabelPlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPlanSolde.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPlanSolde.Location = new System.Drawing.Point(184, 162);
            this.vLabelPlanSolde.Name = "vLabelPlanSolde";
            this.vLabelPlanSolde.Size = new System.Drawing.Size(71, 13);
            this.vLabelPlanSolde.TabIndex = 12;
            this.vLabelPlanSolde.Text = "&Plan de solde";
            // 
            // avRechFilePlanSolde
            // 
            this.avRechFilePlanSolde.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFilePlanSolde.Enabled = false;
            this.avRechFilePlanSolde.FormSize = new System.Drawing.Size(500, 300);
            this.avRechFilePlanSolde.IgnoreRef = "";
            this.avRechFilePlanSolde.Location = new System.Drawing.Point(187, 179);
            this.avRechFilePlanSolde.Name = "avRechFilePlanSolde";
            this.avRechFilePlanSolde.PreActiveRechereche = false;
            this.avRechFilePlanSolde.Size = new System.Drawing.Size(160, 21);
            this.avRechFilePlanSolde.SqlAddTable = "soldeentete";
            this.avRechFilePlanSolde.SqlChampDeReference = "no_soldeentete";
            this.avRechFilePlanSolde.TabIndex = 13;
            this.avRechFilePlanSolde.TableToUse = AvTextBox.AvRechFile.table.PlanSolde;
            this.avRechFilePlanSolde.Titre = "";
            // 
            // EnteteChg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 210);
            this.Name = "EnteteChg";
            this.Size = new System.Drawing.Size(355, 263);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
