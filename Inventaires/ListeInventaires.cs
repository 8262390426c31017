/*
 * Shows inventaires in a list with three tabs (in progress, closed, all) that share one Browse
 * control, and opens the preparation or entry window for the chosen row. The constructor wires the
 * column formatters, applies user rights to the action buttons and sets the SQL filter for the
 * selected tab. Each tab change moves the shared controls onto the new page, resets the filter and
 * reloads the list. After each list build, preparations idle for more than three hours get a lock
 * flag in hidden custom data column 2, which the modify checks and LoadInventaire read. Opening a
 * row is asynchronous: LoadInventaire runs the query, the data callback builds an Inventaire, and
 * the completion callback picks the window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using LoadResources;

using ObnoTor;
using Browse;
using Listes;
using LienSGBDM;
using GestionBase;
using AvControl;
using MelnoBex;
using RepGestionBase;
using RepGestionBase.Replication;
using RepClient;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using ExtractionWindow;
using MelnoBex.Templates;
using DalvaFen;

using DesignProgress;

using norteRo.Utilitaire.Inventaires;

namespace Inventaires
{
	public class ListeInventaires : VForm
	{
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCreate;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateClose;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateModif;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateDel;
		private MelnoBex.VTabControl vTabControl1;
		private MelnoBex.VTabPage vTabPageCurrent;
		private MelnoBex.VTabPage vTabPageClosed;
		private MelnoBex.VTabPage vTabPageAll;
		private Browse.Browse browse1;
		private BrowseColumnHeader browseColumnHeaderDate;
		private BrowseColumnHeader browseColumnHeaderLibelle;
		private BrowseColumnHeader browseColumnHeaderState;
		private BrowseColumnHeader browseColumnHeaderStockOrdi;
		private BrowseColumnHeader browseColumnHeaderStockInvent;
		private BrowseColumnHeader browseColumnHeaderDiff;
		private BrowseColumnHeader browseColumnHeaderPStock;
		private BrowseColumnHeader browseColumnHeaderPInventorie;
		private BrowseColumnHeader browseColumnHeaderPDiff;
		/// <summary>
		/// Reference of the inventaire picked with the select button; it stays empty if the form
		/// closes any other way.
		/// </summary>
		public  String No_Inventaire
		{
			get
			{
				return _No_Inventaire;
			}
		}
		public String Filename
		{
			get
			{
				return _Filename;
			}
			set
			{
				_Filename = value;
			}
		}
		String _No_Inventaire = "";
		String _Filename = "";
		private VButtonTemplate vButtonSelect;
		private BrowseColumnHeader browseColumnHeaderType;
		private System.ComponentModel.IContainer components = null;

		public ListeInventaires()
		{
			InitializeComponent();

			// The state column receives three raw fields (state, preparation percent, last
			// preparation date), which InventaireStatesFormater turns into text.
			browseColumnHeaderState.procStyle = InventaireStatesFormater;
			AutoFormat.ForceFormat(browseColumnHeaderPDiff, FormatHeaderType.SymboleMonnaies, "mon");
			AutoFormat.ForceFormat(browseColumnHeaderPInventorie, FormatHeaderType.SymboleMonnaies, "mon");
			AutoFormat.ForceFormat(browseColumnHeaderPStock, FormatHeaderType.SymboleMonnaies, "mon");

			// Column i.priv: 0 reads as Public and any other value as Privé.
			browseColumnHeaderType.procStyle = FormatInvPriv;

			// The filter must be set before the list is built. Tab index 0 is the in-progress
			// page, so that filter applies at first.
			SelectWhereCondition();

			//Correspondance des Bouttons d'actions avec les autorisation des utilisateurs
			if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Inventaire_write))
			{
				// Users without Inventaire_write lose create and delete: the buttons are unlinked
				// from the browse and disabled.
				this.browse1.BCreer          = null;
				vButtonTemplateCreate.Enabled = false;

				this.browse1.BSupprimer      = null;
				vButtonTemplateDel.Enabled  = false;
			}

			if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(IOLicence.CSTRights.Inventaire_saisie, IOLicence.CSTRights.Inventaire_write))
			{
				// Modify needs the entry right or the write right. Because BModifier can be null
				// after this, browse1_SelectedIndexChanged checks it before use.
				this.browse1.BModifier = null;
				vButtonTemplateModif.Enabled = false;
			}

			// Runs after each list build to flag stale preparations.
			browse1.ApresConstructionListe += new EventBrowse(browse1_ApresConstructionListe);

			if(!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PaFicheST))
			{
				// Value columns stay visible only for users holding PaFicheST.
				browseColumnHeaderPStock.NonVisible = true;
				browseColumnHeaderPInventorie.NonVisible = true;
				browseColumnHeaderPDiff.NonVisible = true;
			}
		}

		private string FormatInvPriv(IParamsValues UserParams, object[] data)
		{
			return (Convert.ToInt32(data[0]) == 0 ? LoadPack.Translate("Public") : LoadPack.Translate("Privé"));
		}
		private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			// i follows the item's position, which SetCustomData needs to address the row in
			// e.Items.
			int i = 0;
			foreach (BListViewItem item in e.Items)
			{
				// Custom data 0 and 1 are the first two extra select columns, i.state and
				// UPPER(i.date_derniere_prepa).
				InventaireStates state = (InventaireStates)Enum.Parse(typeof(InventaireStates), this.browse1.GetCustomData(item, 0).ToString());
				if (state == InventaireStates.Preparation)
				{
					// Both times are taken as UTC before subtracting. Example: last preparation at
					// 08:00 and now 11:30 gives 3.5 hours, which is over the limit, so column 2 of
					// that row goes from 0 to 1.
					DateTime dateModifInv = StringSQL.FromSQLDateTime(this.browse1.GetCustomData(item, 1).ToString()).ToUniversalTime();
					TimeSpan tsInvStandBy = DateTime.Now.ToUniversalTime() - dateModifInv;
					if (tsInvStandBy.TotalHours > 3)
						browse1.SetCustomData(e.Items, 2, i, 1);
				}
				i++;
			}
		}
		/// <summary>
		/// this() runs first, so rights and the filter are already applied. In select mode the
		/// title gets libelle and the select button shows; otherwise the button is hidden.
		/// </summary>
		public ListeInventaires(bool showSelect, string libelle, String filename)
			:this()
		{
			if (showSelect)
			{
				this.Text = LoadPack.Translate("Choisir un inventaire pour la saisie : ") + libelle;
				_Filename = filename;
				vButtonSelect.Show();
			}
			else
			{
				vButtonSelect.Hide();
			}
		}

        /// <summary>
        /// Uses the same three-hour rule as browse1_ApresConstructionListe. A fresh preparation at
        /// 42 percent shows "En préparation (42%)"; other states show their enum description.
        /// </summary>
        private string InventaireStatesFormater(IParamsValues UserParams, object[] RawData)
        {
            InventaireStates state = (InventaireStates)Enum.Parse(typeof(InventaireStates), RawData[0].ToString());
			if (state == InventaireStates.Preparation)
			{
				DateTime dateModifInv = StringSQL.FromSQLDateTime(RawData[2].ToString()).ToUniversalTime();
				TimeSpan tsInvStandBy = DateTime.Now.ToUniversalTime() - dateModifInv;
				if (tsInvStandBy.TotalHours > 3)
					return LoadPack.Translate("Bloquée !!");
				else
					return LoadPack.StringFormat("En préparation ({0}%)", Convert.ToInt32(RawData[1]));
			}
			else
				return (EnumDescription.ReturnDescription(state));
        }

		/// <summary>
		/// States are compared as their integer values inside quotes.
		/// </summary>
		void SelectWhereCondition()
		{
			if (this.vTabControl1.SelectedTab == this.vTabPageCurrent)
			{
				// The current tab shows the Saisie, None and Preparation states (a preparation with
				// its percentage or lock). The closed tab shows only Close, and any other tab has
				// no filter. This must run before GeneListe, which uses SqlAddWhere.
				browse1.SqlAddWhere =
					"i.state = '" + Convert.ToString((int)InventaireStates.Inventaire) + "'" +
					" OR i.state = '" + Convert.ToString((int)InventaireStates.None) + "'" +
					" OR i.state = '" + Convert.ToString((int)InventaireStates.Preparation) + "'";
			}
			else if (this.vTabControl1.SelectedTab == this.vTabPageClosed)
			{
				browse1.SqlAddWhere =
					"i.state = '" + Convert.ToString((int)InventaireStates.COMMITED) + "'";
			}
			else if (this.vTabControl1.SelectedTab == this.vTabPageAll)
			{
				browse1.SqlAddWhere = "";
			}
			else
			{
				browse1.SqlAddWhere = "";
			}
		}

		/// <summary>
		/// A control has only one parent, so adding the shared browse and buttons to the newly
		/// selected page takes them off the previous one. Layout is suspended while they move. The
		/// close button sits on the form and does not move.
		/// </summary>
		private void vTabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.SuspendLayout();

				VTabPage mytab =  (VTabPage)this.vTabControl1.SelectedTab;
				if (mytab != null)
				{
					mytab.Controls.Clear();
					mytab.Controls.AddRange(new Control[]
							{
								this.browse1,
								this.vButtonTemplateCreate,
								this.vButtonTemplateModif,
								this.vButtonTemplateDel,
								this.vButtonSelect
							});
				}
			}
			finally
			{
				this.ResumeLayout();
			}

			// The filter for the new tab must be set before GeneListe rebuilds the list.
			SelectWhereCondition();

			this.browse1.GeneListe();
		}
		private void vButtonTemplateClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void browse1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.browse1.SelectValide() == true)
			{
				// Custom data 0 of the selection is i.state.
				InventaireStates invState = (InventaireStates)Enum.Parse(typeof(InventaireStates), Convert.ToString(browse1.GetCustomData(0)));
				if ( invState == InventaireStates.Preparation && this.browse1.BModifier != null)
				{
					// On a preparation, modify stays usable only when the row is flagged locked
					// and the user holds write rights; in that case the button keeps its current
					// enabled state.
					bool isInvLock = (Convert.ToInt32(browse1.GetCustomData(browse1.Selected, 2)) == 1 &&
						LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(IOLicence.CSTRights.Inventaire_write));

					if (!isInvLock)
						this.browse1.BModifier.Enabled = false;
				}
				else if (this.browse1.BModifier != null)
				{
					this.browse1.BModifier.Enabled = true;
				}
			}
		}

		/// <summary>
		/// A new inventaire starts in the preparation window; on return the list is rebuilt only if
		/// the inventaire was modified.
		/// </summary>
		private void browse1_EventCreation(object sender, BrowseEventDataArgs e)
		{
			Preparation preparation = new Preparation(new Inventaire());
            preparation.ApresParentReactive += new System.EventHandler(prepa_ApresParentReactive);
			preparation.Owner = this;
			preparation.ShowOwned();
		}
		private void prepa_ApresParentReactive(object sender, System.EventArgs e)
		{
			Preparation prep = (Preparation)sender;
			if (prep.Inventaire.HaveBeenModified)
				this.browse1.GeneListe();
		}

		/// <summary>
		/// The entry window always triggers a rebuild on return.
		/// </summary>
		private void saisieInventaire_ApresParentReactive(object sender, System.EventArgs e)
		{
				this.browse1.GeneListe();
		}

		private void browse1_EventModification(object sender, BrowseEventDataArgs e)
		{
			LoadInventaire();
		}

		/// <summary>
		/// Rows outside the list are refused. A locked row is refused as well, but an authorization
		/// request for the write right is started with ValideDemandeAutorisationReactive as its
		/// callback, which opens the row through LoadInventaire.
		/// </summary>
		private void browse1_EventCanModif(Listes.ListeAvecBouton Source, Listes.ListeAvecBouton.EventCanModifEventArgs Args)
		{
			if (Args.Ligne < 0 || Args.Ligne >= this.browse1.Items.Count)
			{
				Args.CanModify = false;
				return;
			}
			
			bool isInvLock = (Convert.ToInt32(browse1.GetCustomData(Args.Ligne, 2)) == 1);
			if (isInvLock)
			{
				RepGestionBase.Utilitaire.MessageLog.MsgLogin MyMsg = new RepGestionBase.Utilitaire.MessageLog.MsgLogin();
				AvControl.VBVerrou.Autorisation(IOLicence.CSTRights.Inventaire_write, this, MyMsg, new TemplateObjet.TemplateDelegateP<object>(ValideDemandeAutorisationReactive));
				Args.CanModify = false;
			}
		}

		protected virtual void ValideDemandeAutorisationReactive(params object[] Paramtre)
		{
			LoadInventaire();
		}

		/// <summary>
		/// Single quotes in the reference are doubled for the SQL literal. The selected row's lock
		/// flag travels in ContextData to loadInventaire_DatasReady.
		/// </summary>
		void LoadInventaire()
		{
			SQLReader SqlReader = new SQLReader(string.Format(
				"SELECT i.no_invent, i.libelle, i.date, i.filtre, i.state, i.no_monnaies, e.entmulti, i.priv " +
				"FROM invent AS i " +
				"LEFT JOIN entmvt AS e ON (e.no_entmvt = i.no_entmvt) " +
				"WHERE i.no_invent = '{0}'", Convert.ToString(this.browse1.ChampDeReference).Replace("'", "''")));
			SqlReader.ContextData = Convert.ToInt32(browse1.GetCustomData(browse1.Selected, 2));
			SqlReader.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(loadInventaire_TraitmentComplete);
			SqlReader.DatasReady += new SQLReader.DataReadyEventHandler(loadInventaire_DatasReady);
			SqlReader.BeginExecute(this);
			return ;
		}
		void loadInventaire_DatasReady(SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
		{
			// ContextReturnData carries the built object to loadInventaire_TraitmentComplete.
			// CancelCheck runs on each row read; if several rows came back, the last one would
			// win.
			Inventaire inv = new Inventaire();
			Reader.ContextReturnData = inv;
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				inv.NoInvent = SqlDataResult.DataReader.GetString(0);
				inv.Name = SqlDataResult.DataReader.GetString(1);
				inv.Date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(2)); // ne pas transformer en universelle ici car en international si le lecteur et le client ne sont  pas a la meme heure l'inventaire ne demarre pas
				inv.XMLFilter = SqlDataResult.DataReader.GetString(3);
				inv.State = (InventaireStates)SqlDataResult.DataReader.GetInt32(4);
				inv.NoMonnaies = SqlDataResult.DataReader.GetString(5);
				inv.Ajust_NoEntMulti = SqlDataResult.DataReader.GetString(6);
				// entmvt is left-joined, so entmulti may be missing; it is normalised to an empty
				// string.
				if (inv.Ajust_NoEntMulti == null)
					inv.Ajust_NoEntMulti = "";
				inv.Private = Convert.ToBoolean(SqlDataResult.DataReader.GetInt32(7));
			}
			// A locked preparation is downgraded to None, so the completion callback sends it back
			// to the preparation window.
			if ((int)Reader.ContextData == 1 && inv.State == InventaireStates.Preparation)
				inv.State = InventaireStates.None;
		}

		/// <summary>
		/// State None or a missing Inventaire_saisie right opens Preparation; any other case opens
		/// SaisieInventaire. If the query failed, the list is rebuilt instead.
		/// </summary>
		private void loadInventaire_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				Inventaire inv = (Inventaire)Source.ContextReturnData;
				if (inv.State == InventaireStates.None ||
					!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Inventaire_saisie))
				{
					Preparation prep = new Preparation(inv);
					prep.ApresParentReactive += new System.EventHandler(prepa_ApresParentReactive);
					prep.Owner = this;
					prep.ShowOwned();
				}
				else
				{
					SaisieInventaire saisieInventaire = new SaisieInventaire(inv);
					saisieInventaire.ApresParentReactive += new System.EventHandler(saisieInventaire_ApresParentReactive);
					saisieInventaire.Owner = this;
					saisieInventaire.ShowOwned();
				}
			}
			else
				this.browse1.GeneListe();
		}

        /// <summary>
        /// Builds one delete instruction per selected row, pairing each reference with the
        /// quarantine value at the same index. They are sent as one batch only when there is at
        /// least one, and DelInvEnd handles the answer.
        /// </summary>
        private void browse1_EventSuppression(object sender, BrowseEventDataArgs e)
        {
			Instructions instrs = new Instructions();
            for (int i = 0; i < e.ChampsDeSelection.Length; i++)
			{
				instrs.Add(GestionBase.Delete.Invent(e.ChampsDeSelection[i].ToString(),e.Quarantaines[i].ToString()));
			}
			if (instrs.Count > 0)
				SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise en quarantaine de l'inventaire"), DalvaFen.Constantes.RepPriorities.Normal, new SGBDM.SendToReplicateurEndOperationHandler(this.DelInvEnd), instrs);
        }

        /// <summary>
        /// An OK answer rebuilds the list; any other code is logged as a RepException and the list
        /// is left unchanged.
        /// </summary>
        private void DelInvEnd(RepClient.RepMessage msg)
        {
			if (msg.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
			{
				browse1.GeneListe();
			}
			else
			{
				logger.RensarenLogs.logs.AddError(new RepException(msg));
			}
        }

		/// <summary>
		/// The selected row's reference is read before closing so the caller can get it from
		/// No_Inventaire.
		/// </summary>
		private void vButtonSelect_Click(object sender, System.EventArgs e)
		{
			this._No_Inventaire = Convert.ToString(this.browse1.GetChampDeReference(this.browse1.Selected));
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// SqlAddColSelect adds the hidden columns i.state, the last preparation date and a
		/// constant 0, which become custom data 0, 1 and 2. The 0 is the lock flag that is
		/// overwritten after each list build. At first only the in-progress page holds the shared
		/// controls.
		/// </summary>
		private void InitializeComponent() {
			this.vButtonTemplateCreate = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateClose = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateModif = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateDel = new MelnoBex.Templates.VButtonTemplate();
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vTabPageCurrent = new MelnoBex.VTabPage();
			this.vButtonSelect = new MelnoBex.Templates.VButtonTemplate();
			this.browse1 = new Browse.Browse();
			this.browseColumnHeaderDate = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderLibelle = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderState = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderStockOrdi = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderStockInvent = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderDiff = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPStock = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPInventorie = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPDiff = new Browse.BrowseColumnHeader();
			this.vTabPageClosed = new MelnoBex.VTabPage();
			this.vTabPageAll = new MelnoBex.VTabPage();
			this.browseColumnHeaderType = new Browse.BrowseColumnHeader();
			this.vTabControl1.SuspendLayout();
			this.vTabPageCurrent.SuspendLayout();
			this.SuspendLayout();
			// 
			// vButtonTemplateCreate
			// 
			this.vButtonTemplateCreate.Anchor = (( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.vButtonTemplateCreate.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
			this.vButtonTemplateCreate.IconSize = 32;
			this.vButtonTemplateCreate.Image = null;
			this.vButtonTemplateCreate.ImageAlign =System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCreate.ImageFromIconPack = "Creer";
			this.vButtonTemplateCreate.Location = new System.Drawing.Point(3, 302);
			this.vButtonTemplateCreate.MultiLineLabel = true;
			this.vButtonTemplateCreate.Name = "vButtonTemplateCreate";
			this.vButtonTemplateCreate.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCreate.TabIndex = 0;
			this.vButtonTemplateCreate.Text = "&Créer";
			this.vToolTip.SetToolTip(this.vButtonTemplateCreate, "Crée un nouvel enregistrement");
			this.vButtonTemplateCreate.UseVisualStyleBackColor = true;
			// 
			// vButtonTemplateClose
			// 
			this.vButtonTemplateClose.Anchor = (( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.vButtonTemplateClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateClose.IconSize = 32;
			this.vButtonTemplateClose.Image = null;
			this.vButtonTemplateClose.ImageAlign =System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
			this.vButtonTemplateClose.Location = new System.Drawing.Point(685, 374);
			this.vButtonTemplateClose.MultiLineLabel = true;
			this.vButtonTemplateClose.Name = "vButtonTemplateClose";
			this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateClose.TabIndex = 1;
			this.vButtonTemplateClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
			this.vButtonTemplateClose.UseVisualStyleBackColor = true;
			this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
			// 
			// vButtonTemplateModif
			// 
			this.vButtonTemplateModif.Anchor = (( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.vButtonTemplateModif.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			this.vButtonTemplateModif.IconSize = 32;
			this.vButtonTemplateModif.Image = null;
			this.vButtonTemplateModif.ImageAlign =System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateModif.ImageFromIconPack = "Modifier";
			this.vButtonTemplateModif.Location = new System.Drawing.Point(84, 302);
			this.vButtonTemplateModif.MultiLineLabel = true;
			this.vButtonTemplateModif.Name = "vButtonTemplateModif";
			this.vButtonTemplateModif.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateModif.TabIndex = 2;
			this.vButtonTemplateModif.Text = "&Modifier";
			this.vToolTip.SetToolTip(this.vButtonTemplateModif, "Modifie l\'enregistrement actuellement sélectionné");
			this.vButtonTemplateModif.UseVisualStyleBackColor = true;
			// 
			// vButtonTemplateDel
			// 
			this.vButtonTemplateDel.Anchor = (( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.vButtonTemplateDel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.vButtonTemplateDel.IconSize = 32;
			this.vButtonTemplateDel.Image = null;
			this.vButtonTemplateDel.ImageAlign =System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateDel.ImageFromIconPack = "Supprimer";
			this.vButtonTemplateDel.Location = new System.Drawing.Point(165, 302);
			this.vButtonTemplateDel.MultiLineLabel = true;
			this.vButtonTemplateDel.Name = "vButtonTemplateDel";
			this.vButtonTemplateDel.Size = new System.Drawing.Size(83, 23);
			this.vButtonTemplateDel.TabIndex = 3;
			this.vButtonTemplateDel.Text = "&Supprimer";
			this.vToolTip.SetToolTip(this.vButtonTemplateDel, "Supprime l\'enregistrement actuellement sélectionné");
			this.vButtonTemplateDel.UseVisualStyleBackColor = true;
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = (( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.vTabControl1.Controls.Add(this.vTabPageCurrent);
			this.vTabControl1.Controls.Add(this.vTabPageClosed);
			this.vTabControl1.Controls.Add(this.vTabPageAll);
			this.vTabControl1.Location = new System.Drawing.Point(12, 12);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(748, 356);
			this.vTabControl1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
			// 
			// vTabPageCurrent
			// 
			this.vTabPageCurrent.Controls.Add(this.vButtonSelect);
			this.vTabPageCurrent.Controls.Add(this.browse1);
			this.vTabPageCurrent.Controls.Add(this.vButtonTemplateDel);
			this.vTabPageCurrent.Controls.Add(this.vButtonTemplateCreate);
			this.vTabPageCurrent.Controls.Add(this.vButtonTemplateModif);
			this.vTabPageCurrent.Location = new System.Drawing.Point(4, 22);
			this.vTabPageCurrent.Name = "vTabPageCurrent";
			this.vTabPageCurrent.Size = new System.Drawing.Size(740, 330);
			this.vTabPageCurrent.TabIndex = 1;
			this.vTabPageCurrent.Text = "En cours";
			this.vToolTip.SetToolTip(this.vTabPageCurrent, "");
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Anchor = (( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.vButtonSelect.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Select;
			this.vButtonSelect.IconSize = 32;
			this.vButtonSelect.Image = null;
			this.vButtonSelect.ImageAlign =System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSelect.ImageFromIconPack = "Ok";
			this.vButtonSelect.Location = new System.Drawing.Point(646, 302);
			this.vButtonSelect.MultiLineLabel = true;
			this.vButtonSelect.Name = "vButtonSelect";
			this.vButtonSelect.Size = new System.Drawing.Size(91, 23);
			this.vButtonSelect.TabIndex = 4;
			this.vButtonSelect.Text = "Sé&lectionner";
			this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
			this.vButtonSelect.UseVisualStyleBackColor = true;
			this.vButtonSelect.Visible = false;
			this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
			// 
			// browse1
			// 
			this.browse1.AllowDrop = true;
			this.browse1.Anchor = (( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb((( (int)(((byte)(220)))))
					, (( (int)(((byte)(232)))))
					, (( (int)(((byte)(255)))))
					);
			this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse1.BCreer = this.vButtonTemplateCreate;
			this.browse1.BLien = null;
			this.browse1.BModifier = this.vButtonTemplateModif;
			this.browse1.BSelect = null;
			this.browse1.BSupprimer = this.vButtonTemplateDel;
			this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse1.ColorGrille = System.Drawing.Color.LightGray;
			this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb((( (int)(((byte)(231)))))
					, (( (int)(((byte)(237)))))
					, (( (int)(((byte)(245)))))
					);
			this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb((( (int)(((byte)(185)))))
					, (( (int)(((byte)(203)))))
					, (( (int)(((byte)(231)))))
					);
			this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse1.Columns.AddRange(new BrowseColumnHeader[]
						{
							this.browseColumnHeaderDate,
							this.browseColumnHeaderLibelle,
							this.browseColumnHeaderState,
							this.browseColumnHeaderType,
							this.browseColumnHeaderStockOrdi,
							this.browseColumnHeaderStockInvent,
							this.browseColumnHeaderDiff,
							this.browseColumnHeaderPStock,
							this.browseColumnHeaderPInventorie,
							this.browseColumnHeaderPDiff});
			this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse1.LinkedTabForms = null;
			this.browse1.Location = new System.Drawing.Point(0, 0);
			this.browse1.Name = "browse1";
			this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new System.Drawing.Size(737, 296);
			this.browse1.SqlAddColSelect = "i.state, UPPER(i.date_derniere_prepa), 0";
			this.browse1.SqlAddTable = "invent AS i LEFT JOIN monnaies AS mon ON (mon.no_monnaies = i.no_monnaies)";
			this.browse1.SqlAddWhereAvancer = "";
			this.browse1.SqlChampDeReference = "i.no_invent";
			this.browse1.SqlHavingFiltre = "";
			this.browse1.SQLLien = "";
			this.browse1.SupportLocalization = false;
			this.browse1.TabIndex = 1;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 18;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.vToolTip.SetToolTip(this.browse1, "");
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "";
			this.browse1.EventCanModif += new Listes.ListeAvecBouton.EventCanModifEventHandler(this.browse1_EventCanModif);
			this.browse1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse1_SelectedIndexChanged);
			this.browse1.EventModification += new Listes.EventData(this.browse1_EventModification);
			this.browse1.EventCreation += new Listes.EventData(this.browse1_EventCreation);
			this.browse1.EventSuppression += new Listes.EventData(this.browse1_EventSuppression);
			// 
			// browseColumnHeaderDate
			// 
			this.browseColumnHeaderDate.ChampSQL = "i.date";
			this.browseColumnHeaderDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDate.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderDate.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderDate.FormatChamp = Listes.ColumnCasing.Date;
			this.browseColumnHeaderDate.IconPackImg = null;
			this.browseColumnHeaderDate.ImageIndex = 0;
			this.browseColumnHeaderDate.InfoToolTip = "Date de l\'inventaire";
			this.browseColumnHeaderDate.ListView = this.browse1;
			this.browseColumnHeaderDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderDate.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDate.Text = "Date";
			this.browseColumnHeaderDate.Width = 90;
			// 
			// browseColumnHeaderLibelle
			// 
			this.browseColumnHeaderLibelle.ChampSQL = "i.libelle";
			this.browseColumnHeaderLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderLibelle.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderLibelle.IconPackImg = null;
			this.browseColumnHeaderLibelle.ListView = this.browse1;
			this.browseColumnHeaderLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderLibelle.Text = "Libellé de l\'inventaire";
			this.browseColumnHeaderLibelle.Width = 200;
			// 
			// browseColumnHeaderState
			// 
			this.browseColumnHeaderState.ChampSQL = "i.state, i.percentprepa, UPPER(i.date_derniere_prepa)";
			this.browseColumnHeaderState.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderState.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderState.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderState.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderState.FormatChamp = Listes.ColumnCasing.ProcString;
			this.browseColumnHeaderState.IconPackImg = null;
			this.browseColumnHeaderState.ListView = this.browse1;
			this.browseColumnHeaderState.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderState.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderState.Text = "Statut";
			this.browseColumnHeaderState.Width = 90;
			// 
			// browseColumnHeaderStockOrdi
			// 
			this.browseColumnHeaderStockOrdi.ChampSQL = "i.tqsr";
			this.browseColumnHeaderStockOrdi.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderStockOrdi.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockOrdi.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderStockOrdi.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockOrdi.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderStockOrdi.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderStockOrdi.IconPackImg = null;
			this.browseColumnHeaderStockOrdi.InfoToolTip = "Quantité en stock";
			this.browseColumnHeaderStockOrdi.ListView = this.browse1;
			this.browseColumnHeaderStockOrdi.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderStockOrdi.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockOrdi.Text = "Stock";
			this.browseColumnHeaderStockOrdi.Width = 60;
			// 
			// browseColumnHeaderStockInvent
			// 
			this.browseColumnHeaderStockInvent.ChampSQL = "i.tqsi";
			this.browseColumnHeaderStockInvent.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderStockInvent.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockInvent.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderStockInvent.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockInvent.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderStockInvent.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderStockInvent.IconPackImg = null;
			this.browseColumnHeaderStockInvent.InfoToolTip = "Stock inventorié";
			this.browseColumnHeaderStockInvent.ListView = this.browse1;
			this.browseColumnHeaderStockInvent.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderStockInvent.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderStockInvent.Text = "Inventorié";
			this.browseColumnHeaderStockInvent.Width = 60;
			// 
			// browseColumnHeaderDiff
			// 
			this.browseColumnHeaderDiff.ChampSQL = "i.tqsr-i.tqsi";
			this.browseColumnHeaderDiff.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderDiff.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDiff.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderDiff.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDiff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderDiff.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderDiff.IconPackImg = null;
			this.browseColumnHeaderDiff.InfoToolTip = "Différence d\'inventaire";
			this.browseColumnHeaderDiff.ListView = this.browse1;
			this.browseColumnHeaderDiff.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderDiff.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderDiff.Text = "Différence";
			this.browseColumnHeaderDiff.Width = 60;
			// 
			// browseColumnHeaderPStock
			// 
			this.browseColumnHeaderPStock.ChampSQL = "i.tpqsr";
			this.browseColumnHeaderPStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPStock.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPStock.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPStock.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPStock.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPStock.IconPackImg = null;
			this.browseColumnHeaderPStock.InfoToolTip = "Valeur du stock";
			this.browseColumnHeaderPStock.ListView = this.browse1;
			this.browseColumnHeaderPStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPStock.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPStock.Text = "Valeur Stock";
			this.browseColumnHeaderPStock.Width = 90;
			// 
			// browseColumnHeaderPInventorie
			// 
			this.browseColumnHeaderPInventorie.ChampSQL = "i.tpqsi";
			this.browseColumnHeaderPInventorie.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPInventorie.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPInventorie.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPInventorie.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPInventorie.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPInventorie.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPInventorie.IconPackImg = null;
			this.browseColumnHeaderPInventorie.InfoToolTip = "Valeur du stock inventorié";
			this.browseColumnHeaderPInventorie.ListView = this.browse1;
			this.browseColumnHeaderPInventorie.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPInventorie.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPInventorie.Text = "Valeur Inventoriée";
			this.browseColumnHeaderPInventorie.Width = 90;
			// 
			// browseColumnHeaderPDiff
			// 
			this.browseColumnHeaderPDiff.ChampSQL = "i.tpqsr - i.tpqsi";
			this.browseColumnHeaderPDiff.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPDiff.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPDiff.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPDiff.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPDiff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPDiff.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPDiff.IconPackImg = null;
			this.browseColumnHeaderPDiff.InfoToolTip = "Différence en valeur";
			this.browseColumnHeaderPDiff.ListView = this.browse1;
			this.browseColumnHeaderPDiff.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPDiff.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderPDiff.Text = "Différence en valeur";
			this.browseColumnHeaderPDiff.Width = 90;
			// 
			// vTabPageClosed
			// 
			this.vTabPageClosed.Location = new System.Drawing.Point(4, 22);
			this.vTabPageClosed.Name = "vTabPageClosed";
			this.vTabPageClosed.Size = new System.Drawing.Size(740, 330);
			this.vTabPageClosed.TabIndex = 2;
			this.vTabPageClosed.Text = "Clôturés";
			this.vToolTip.SetToolTip(this.vTabPageClosed, "");
			// 
			// vTabPageAll
			// 
			this.vTabPageAll.Location = new System.Drawing.Point(4, 22);
			this.vTabPageAll.Name = "vTabPageAll";
			this.vTabPageAll.Size = new System.Drawing.Size(740, 330);
			this.vTabPageAll.TabIndex = 3;
			this.vTabPageAll.Text = "Tous";
			this.vToolTip.SetToolTip(this.vTabPageAll, "");
			// 
			// browseColumnHeaderType
			// 
			this.browseColumnHeaderType.ChampSQL = "i.priv";
			this.browseColumnHeaderType.ColFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderType.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderType.Font = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderType.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderType.FormatChamp = Listes.ColumnCasing.ProcString;
			this.browseColumnHeaderType.IconPackImg = null;
			this.browseColumnHeaderType.ListView = this.browse1;
			this.browseColumnHeaderType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderType.SFont = new System.Drawing.Font("Microsoft Sans Serif"
						, 8.25F
						, System.Drawing.FontStyle.Regular
						, System.Drawing.GraphicsUnit.Point
						, (( byte)(0)));
			this.browseColumnHeaderType.Text = "Type";
			this.browseColumnHeaderType.Width = 90;
			// 
			// ListeInventaires
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(772, 409);
			this.Controls.Add(this.vButtonTemplateClose);
			this.Controls.Add(this.vTabControl1);
			this.Name = "ListeInventaires";
			this.Text = "Liste des Inventaires";
			this.vToolTip.SetToolTip(this, "");
			this.vTabControl1.ResumeLayout(false);
			this.vTabPageCurrent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
