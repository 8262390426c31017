/*
 * Lists customer orders of every kind (reservations, quotes, internet orders, customer orders)
 * read from si_entcdecli joined with store and member, and lets the user create, modify, cancel,
 * delete, print or select them. The default constructor wires column formatting and a per-row
 * callback that picks an icon style from the order type. The three-argument constructor records a
 * store, a member and a date, narrows the list to non-cancelled rows, and hands those three values
 * to the entry form on create and modify. The state of the selected row decides which buttons are
 * active. Cancelling is sent to the replicator as a background job, and the list is rebuilt only
 * when that job succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AvControl;
using DalvaFen;
using RepClient;
using RepGestionBase;
using TemplateObjet;
using LienSGBDM;
using logger;
using LoadResources;
using Templates;

using Browse;
using Listes;
using GestionBase;
using IOLicence;
using sydaZo.GestionCdes;

using Clients;
using ParamsControl = TemplateObjet.ParamsControl;

namespace GestionVteBis.Reservation
{
	/// <summary>
	/// Description résumée de ListeReservation.
	/// </summary>
	public class ListeReservation : Templates.ManagingWindow
	{
		private Browse.BrowseColumnHeader bCode;
		private Browse.BrowseColumnHeader bDate;
        private Browse.BrowseColumnHeader bEtat;
		private Browse.BrowseColumnHeader bNom;
		private Browse.BrowseColumnHeader bPrenom;
		private Browse.BrowseColumnHeader bMagasin;
		private Browse.BrowseColumnHeader bDateAnnul;
		private MelnoBex.VButton vAnnule;
		private System.Windows.Forms.ImageList imageList1;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private BStyle bStyle3;
		private BStyle bStyle4;
		private MelnoBex.VButton vEdition;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Numéro du membre retourné.
		/// </summary>
		public string No_MembreRet
		{
			get
			{
				return _No_MembreRet;
			}
		}

		/// <summary>
		/// Montant de la commande (hors participations)
		/// </summary>
		public decimal MontantTotal
		{
			get
			{
				return _MontantTotal;
			}
		}

        /// <summary>
		/// Code de la commande
		/// </summary>
		public string No_Si_EntCdeCli
		{
			get
			{
				return _No_Si_EntCdeCli;
			}
		}

		/// <summary>
		/// Type de la commande
		/// </summary>
		public TypeCdeClient TypeCommande
		{
			get
			{
				return _TypeCommande;
			}
		}

		/// <summary>
		/// Default values of the state exposed through the read-only properties above.
		/// </summary>
		internal string _No_Si_EntCdeCli = "";
		internal decimal _MontantTotal = 0;
		internal string _No_MembreRet = "";
		/// <summary>
		/// Stay empty or MinValue unless the three-argument constructor sets them, and an empty
		/// store turns off the store check in EventSelection.
		/// </summary>
		private string _No_Magasin = "";
		private DateTime _DateReservation = DateTime.MinValue;
		private string _No_Membre = "";
		internal TypeCdeClient _TypeCommande = TypeCdeClient.Reservation;
		/// <summary>
		/// Cached ordinal of the typecommande column, -1 until the first row is read, so GetOrdinal
		/// runs only once per window.
		/// </summary>
		private int _Pos1 = -1;

		public ListeReservation()
		{
			//
			// Requis pour la prise en charge du concepteur
			//
			InitializeComponent();
			// The "m" argument matches the alias given to the magasin table in SqlAddTable.
			Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.Magasin, "m");
            bEtat.procStyle = ProcedureFormatage.CEnum<CdeClientState>.PEnum;
			// Closing without a selection therefore reports Cancel to the caller.
			this.DialogResult = DialogResult.Cancel;
			bCode.procStyle = FormatNum;
			// The four images are added in this order so they take indices 0 to 3, the ImageIndex
			// values of bStyle1 to bStyle4.
			imageList1.Images.Add(LoadPack.Images("CdeCliInternet"));
			imageList1.Images.Add(LoadPack.Images("CdeCliReservation"));
			imageList1.Images.Add(LoadPack.Images("CdeCliNegoce"));
			imageList1.Images.Add(LoadPack.Images("CdeCliDevis"));
			this.browse.procGT = delegate(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
			{
				// The callback runs after the row is appended, so the last item of the collection
				// is the row just read.
				BListViewItem lvi = items[items.Count - 1];
				if (_Pos1 == -1)
				{
					_Pos1 = Reader.GetOrdinal("typecommande");
				}
				// A type outside the four cases leaves Apparence unchanged.
				int typecommande = Reader.GetInt32(_Pos1);
				switch (((TypeCdeClient)typecommande))
				{
					case TypeCdeClient.CdeInternet:
						lvi.data[0].Apparence = 2;
						break;
					case TypeCdeClient.Reservation:
						lvi.data[0].Apparence = 3;
						break;
					case TypeCdeClient.Commande:
						lvi.data[0].Apparence = 4;
						break;
					case TypeCdeClient.Devis:
						lvi.data[0].Apparence = 5;
						break;
				}
			};
			// Each ?IMG<…> marker names one of the four images loaded above, so the tooltip works
			// as the legend for the row icons.
			bCode.InfoToolTip = LoadPack.Translate("Numéro\n?IMG<CdeCliInternet> Commandes clients internet\n" +
				"?IMG<CdeCliReservation> Réservation clients magasins\n" +
				"?IMG<CdeCliNegoce> Commandes clients\n" +
				"?IMG<CdeCliDevis> Devis");
		} // ListeReservation

		public ListeReservation(string No_Magasin, string No_Membre, DateTime DateReservation)
			: this()
		{
			_No_Magasin = No_Magasin;
			_No_Membre = No_Membre;
			_DateReservation = DateReservation;
            // Replaces the designer filter "r.typecommande >= 1" and also hides cancelled rows
            // (Annulee and ANNULE_AUTO) when the window is opened for a given store, member and
            // date.
            browse.SqlAddWhere = String.Format("r.typecommande >= 1 AND r.etat != {0} AND r.etat != {1}", 
                (int)CdeClientState.ANNULE_AUTO, (int)CdeClientState.Annulee);
		} // ListeReservation

		/// <summary>
		/// args follow the field order of bCode.ChampSQL: 0 no_si_entcdecli, 1 code_ent, 2
		/// date_cde, 3 typecommande, 4 no_external. A null or DBNull no_external becomes "0" and a
		/// null code_ent becomes 0. args[1] must hold a boxed long for the unboxing cast, and the
		/// date and type are cast without any null check.
		/// </summary>
		private string FormatNum(ParamsControl.IParamsValues UserParams, Object[] args)
		{
			return CommandeClient.FormatNoCde(
				args[0].ToString(),
				(args[4] != null && args[4] != DBNull.Value ? args[4].ToString() : "0"),
				(args[1] != null && args[1] != DBNull.Value ? (long)args[1] : 0),
				(DateTime)args[2],
				(TypeCdeClient)args[3]);
		} // FormatNum

		private void browse_EventCreation(object sender, Listes.BrowseEventDataArgs e)
		{
			// Passes store, member and date, in that order, to the entry form named by
			// TypeFormSaisie.
			e.BrowseContext = new Object[3];
			((Object[])e.BrowseContext)[0] = _No_Magasin;
			((Object[])e.BrowseContext)[1] = _No_Membre;
			((Object[])e.BrowseContext)[2] = _DateReservation;
		} // browse_EventCreation

		private void browse_EventModification(object sender, Listes.BrowseEventDataArgs e)
		{
			e.BrowseContext = new Object[3];
			((Object[])e.BrowseContext)[0] = _No_Magasin;
			((Object[])e.BrowseContext)[1] = _No_Membre;
			((Object[])e.BrowseContext)[2] = _DateReservation;
			// The state is read from the first Donnees value of the Etats cell on the focused row.
			// Any state other than Nouvelle cancels the modification after the context has already
			// been set.
			CdeClientState etat = (CdeClientState)this.browse.Items[this.browse.Selected].data[bEtat.Index].Donnees[0];
            if (etat != CdeClientState.Nouvelle)
            {
                e.Cancel = true;
                return;
            }
		} // browse_EventModification

		private void browse_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With no valid selection, all three row actions are turned off whatever vButtonCreate
			// allows.
			if (browse.SelectValide())
			{
				CdeClientState etat = (CdeClientState)this.browse.Items[this.browse.Selected].data[bEtat.Index].Donnees[0];
				// Editing is offered only for new (Nouvelle) rows, cancelling only for rows that are not
				// cancelled, and deleting only for cancelled ones. All three also follow
				// vButtonCreate.Enabled.
				vButtonModify.Enabled = (etat == CdeClientState.Nouvelle) && vButtonCreate.Enabled;
				vAnnule.Enabled = (etat != CdeClientState.Annulee && etat != CdeClientState.ANNULE_AUTO) ? vButtonCreate.Enabled : false;
				vButtonDelete.Enabled = ((etat == CdeClientState.Annulee || etat == CdeClientState.ANNULE_AUTO) && vButtonCreate.Enabled);
			}
			else
			{
				vAnnule.Enabled = false;
				vButtonModify.Enabled = false;
				vButtonDelete.Enabled = false;
			}
		} // browse_SelectedIndexChanged

		private void vAnnule_Click(object sender, EventArgs e)
		{
			if (this.browse.SelectValide())
			{
				// Confirmation de l'annulation
				if (MessageBox.Show(this, 
						LoadPack.Translate("Souhaitez-vous réellement annuler les réservations, les devis et les commandes clients sélectionnés ?"),
						LoadPack.Translate("Demande de confirmation"),
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Warning, 
						MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					// Instruction d'annulation des commandes selectionnés
					RepGestionBase.Replication.Instructions ins = new RepGestionBase.Replication.Instructions();

					// One cancel instruction is built for each multi-selected row, keyed by its
					// reference field r.no_si_entcdecli. States are not checked again here, so the
					// button state set from the focused row is the only guard.
					foreach (BListViewItem lvi in browse.GetMultiSelect())
					{
						ins.Add(new RepGestionBase.Replication.InstAnnulationCdeCli(
							Convert.ToString(browse.GetChampDeReference(lvi))));
					}

					// Création du traitement
					DesignProgress.Traitment traitement = new DesignProgress.Traitment();
					// Runs in the background job and sends all instructions in a single message.
					// Any answer other than OK is raised as an exception carrying the replicator's
					// error text.
					traitement.TraitmentProc += delegate(DesignProgress.Traitment Source, ProgressStats Stats)
					{
						RepMessage rep = SGBDM.SendToReplicateur(
							Source,
							ins);
						if (rep.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
							throw new UEG_Exception(16777327, new object[] { rep.StrErr });
					};
					traitement.TraitmentComplete += delegate(DesignProgress.Traitment Source, Exception Error, ref Boolean ExceptionHandled)
					{
						// Génération de la liste
						if (Error == null)
						{
							// The list is rebuilt only on success, so after a failure it still
							// shows the rows as they were.
							this.browse.GeneListe();
						}
					};
					// Lancement du traitement
					traitement.BeginExecute(this);
				} // if (MessageBox.Show(this,
			} // if (this.browse.SelectValide())
		} // vAnnule_Click

		private void browse_EventSuppression(object sender, Listes.BrowseEventDataArgs e)
		{
			// Only the focused row is checked, and only Annulee or ANNULE_AUTO rows may be
			// deleted.
			CdeClientState etat = (CdeClientState)this.browse.Items[this.browse.Selected].data[bEtat.Index].Donnees[0];
			if (etat != CdeClientState.Annulee && etat != CdeClientState.ANNULE_AUTO)
			{
				e.Cancel = true;
				return;
			}
		} // browse_EventSuppression

		protected override void EventSelection(object sender, Listes.BrowseEventDataArgs e)
		{
			// The store check runs only when a store was given. With no store, the selection goes
			// straight to base.EventSelection.
			if (_No_Magasin != "")
			{
				bool msgShow = false;
				// SqlAddColSelect adds r.no_magasin to the query. Here each selected row's first
				// custom value is compared with _No_Magasin, and the loop stops at the first
				// mismatch.
				foreach (BListViewItem lvi in browse.GetMultiSelect())
				{
					if (_No_Magasin != Convert.ToString(browse.GetCustomData(lvi, 0)))
					{
						msgShow = true;
						break;
					}
				}
				if (msgShow)
				{
					// No is the default button, and answering No cancels the selection.
					if (MessageBox.Show(this.FindForm(), LoadPack.Translate("Toutes les réservations, devis ou commandes clients ne sont pas dans le magasin de la vente. Voulez-vous continuer ?"),
						LoadPack.Translate("Attention !"), 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						e.Cancel = true;
						return;
					}
					else
					{
						base.EventSelection(sender, e);
					}
				}
				else
				{
					base.EventSelection(sender, e);
				}
			}
			else
			{
				base.EventSelection(sender, e);
			}
		} // EventSelection 
		public void CloseForce()
		{
			// Stops any search still loading rows before the window closes.
			this.browse.CancelRecherche();
			Close();
		}

		private void vEdition_Click(object sender, System.EventArgs e)
		{
			// The report receives the current user's parameters and the distinct order numbers of
			// the selected rows.
			sydaZo.Bons.SiFacturesLike rpt = new sydaZo.Bons.SiFacturesLike(Parametre.CurrentUser.Params, GetNosCommandes());
			LienSGBDM.Impressions.VReporter.BuildAndPreview(this, rpt, LoadPack.CurrentCulture);
		}

		private string[] GetNosCommandes()
		{
			List<string> list = new List<string>();
			foreach (BListViewItem lvi in browse.GetMultiSelect())
			{
				// The first cell holds the bCode values as an object array, and element 0 is
				// no_si_entcdecli. Duplicates are skipped while first-seen order is kept: selected
				// rows A, B, A give [A, B]. An empty selection gives an empty array.
				object[] value = lvi.data[0].donnee as object[];
				string no_cde = Convert.ToString(value[0]);
				if (!list.Contains(no_cde))
					list.Add(no_cde);
			}
			return list.ToArray();
		}
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container, which owns imageList1, is released only on an explicit
			// dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.bDate = new Browse.BrowseColumnHeader();
            this.bCode = new Browse.BrowseColumnHeader();
            this.bEtat = new Browse.BrowseColumnHeader();
            this.bNom = new Browse.BrowseColumnHeader();
            this.bPrenom = new Browse.BrowseColumnHeader();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.bDateAnnul = new Browse.BrowseColumnHeader();
            this.vAnnule = new MelnoBex.VButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.vEdition = new MelnoBex.VButton();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(546, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Size = new System.Drawing.Size(602, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(538, 40);
            this.vLabelTxt.Text = "Réservations, Devis ou Commandes Clients d\'articles";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(535, 249);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(438, 249);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "calendrier";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(602, 177);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(594, 151);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bCode,
            this.bDate,
            this.bEtat,
            this.bNom,
            this.bPrenom,
            this.bMagasin,
            this.bDateAnnul});
            this.browse.Size = new System.Drawing.Size(594, 151);
            this.browse.SmallImageList = this.imageList1;
            this.browse.SqlAddColSelect = "r.no_magasin";
            this.browse.SqlAddTable = "si_entcdecli AS r LEFT JOIN magasin AS m ON(m.no_magasin = r.no_magasin) LEFT JOIN" +
                " membre AS c ON(c.no_membre = r.no_membre)";
            this.browse.SqlAddWhere = "r.typecommande >= 1";
            this.browse.SqlChampDeReference = "r.no_si_entcdecli";
            this.browse.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4});
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "GestionVteBis.Reservation.ModifReservation, GestionVteBis";
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            this.browse.EventModification += new Listes.EventData(this.browse_EventModification);
            this.browse.EventCreation += new Listes.EventData(this.browse_EventCreation);
            this.browse.EventSuppression += new Listes.EventData(this.browse_EventSuppression);
            // 
            // bDate
            // 
            this.bDate.ChampSQL = "r.date_cde";
            this.bDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate.ColForeColor = System.Drawing.Color.Black;
            this.bDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate.IconPackImg = null;
            this.bDate.ListView = this.browse;
            this.bDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDate.Text = "Dates ";
            this.bDate.Width = 120;
            // 
            // bCode
            // 
            this.bCode.ChampSQL = "r.no_si_entcdecli, r.code_ent, r.date_cde, r.typecommande, r.no_external";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.browse;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.Text = "Codes ";
            this.bCode.Width = 120;
            // 
            // bEtat
            // 
            this.bEtat.ChampSQL = "r.etat";
            this.bEtat.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bEtat.ColForeColor = System.Drawing.Color.Black;
            this.bEtat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bEtat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bEtat.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bEtat.IconPackImg = null;
            this.bEtat.ListView = this.browse;
            this.bEtat.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bEtat.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bEtat.Text = "Etats";
            this.bEtat.Width = 60;
            // 
            // bNom
            // 
            this.bNom.ChampSQL = "c.nom";
            this.bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bNom.ColForeColor = System.Drawing.Color.Black;
            this.bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNom.IconPackImg = null;
            this.bNom.ListView = this.browse;
            this.bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bNom.Text = "Noms";
            this.bNom.Width = 90;
            // 
            // bPrenom
            // 
            this.bPrenom.ChampSQL = "c.prenom";
            this.bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPrenom.ColForeColor = System.Drawing.Color.Black;
            this.bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPrenom.FormatChamp = Listes.ColumnCasing.StylePrenom;
            this.bPrenom.IconPackImg = null;
            this.bPrenom.ListView = this.browse;
            this.bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPrenom.Text = "Prénoms";
            this.bPrenom.Width = 90;
            // 
            // bMagasin
            // 
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this.browse;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bMagasin.Text = "Magasin";
            this.bMagasin.Width = 60;
            // 
            // bDateAnnul
            // 
            this.bDateAnnul.ChampSQL = "r.date_annulation";
            this.bDateAnnul.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDateAnnul.ColForeColor = System.Drawing.Color.Black;
            this.bDateAnnul.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDateAnnul.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateAnnul.FormatChamp = Listes.ColumnCasing.Date;
            this.bDateAnnul.IconPackImg = null;
            this.bDateAnnul.ListView = this.browse;
            this.bDateAnnul.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateAnnul.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bDateAnnul.Text = "Date de validité";
            this.bDateAnnul.Width = 60;
            // 
            // vAnnule
            // 
            this.vAnnule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vAnnule.IconSize = 32;
            this.vAnnule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnule.ImageFromIconPack = "Annuler";
            this.vAnnule.Location = new System.Drawing.Point(257, 249);
            this.vAnnule.MultiLineLabel = true;
            this.vAnnule.Name = "vAnnule";
            this.vAnnule.Size = new System.Drawing.Size(90, 23);
            this.vAnnule.TabIndex = 6010;
            this.vAnnule.Text = "&Annulations";
            this.vToolTip.SetToolTip(this.vAnnule, "Annulation des réservations, devis et commande clients");
            this.vAnnule.UseVisualStyleBackColor = true;
            this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.ImageIndex = 0;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.ImageIndex = 1;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle3
            // 
            this.bStyle3.BackColor = System.Drawing.Color.White;
            this.bStyle3.CadreColor = System.Drawing.Color.Black;
            this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle3.IconPackImg = null;
            this.bStyle3.IconSize = 32;
            this.bStyle3.ImageIndex = 2;
            this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle4
            // 
            this.bStyle4.BackColor = System.Drawing.Color.White;
            this.bStyle4.CadreColor = System.Drawing.Color.Black;
            this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle4.IconPackImg = null;
            this.bStyle4.IconSize = 32;
            this.bStyle4.ImageIndex = 3;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vEdition
            // 
            this.vEdition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vEdition.IconSize = 32;
            this.vEdition.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vEdition.ImageFromIconPack = "imprimer";
            this.vEdition.Location = new System.Drawing.Point(353, 249);
            this.vEdition.MultiLineLabel = true;
            this.vEdition.Name = "vEdition";
            this.vEdition.Size = new System.Drawing.Size(66, 23);
            this.vEdition.TabIndex = 6012;
            this.vEdition.Text = "&Edition";
            this.vToolTip.SetToolTip(this.vEdition, "Valide les modifications et prépare l\'impression des informations");
            this.vEdition.UseVisualStyleBackColor = true;
            this.vEdition.Click += new System.EventHandler(this.vEdition_Click);
            // 
            // ListeReservation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(618, 286);
            this.Controls.Add(this.vEdition);
            this.Controls.Add(this.vAnnule);
            this.Intro = "Réservations, Devis ou Commandes Clients d\'articles";
            this.MinimumSize = new System.Drawing.Size(634, 324);
            this.Name = "ListeReservation";
            this.Picture = "calendrier";
            this.Rights = ((IOLicence.CSTRights)(289));
            this.Text = "Réservations, Devis ou Commandes Clients";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vAnnule, 0);
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vEdition, 0);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
