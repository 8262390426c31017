/*
 * Shows one customer order with its detail lines, parcels and payments, and runs the actions on
 * it. Loading happens on a background Traitment: BeginLoadCommande starts LoadCommande, which
 * rebuilds _CdeClient from the database and then hands RefreshData to the UI thread. RefreshData
 * regenerates the three lists and decides which buttons are enabled. Each list fills itself
 * through a callback (DisplayDetailsCde, DisplayColis or DisplayReglements), and all three read
 * the shared _CdeClient. Write actions change _CdeClient in a background step and then call
 * RecordCommande, which saves the order and reloads it into the window.
 */
using System;
using TypeAdresse = DalvaFen.TypeAdresses;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using logger;

using LoadResources;
using Parametre;

using ObnoTor;
using Browse;
using DesignProgress;
using TemplateObjet;
using TemplateRecord;
using RepGestionBase;
using RepGestionBase.Replication;

using GestionBase;

using SqlPhotosCollection;

namespace iCatalog.UserInterface
{
	/// <summary>
	/// Description résumée de PrepareCde.
	/// </summary>
	public class PrepareCde : VForm {
		private Listes.ListeAvecBouton browseCde;
		private Listes.ListeAvecBouton browseColis;
		private Listes.ListeAvecBouton browseRegl;
		private MelnoBex.VButton vButtonBL;
		private MelnoBex.VGroupBox vGroupBoxColis;
		private BrowseColumnHeader bColCdeCritmod;
		private BrowseColumnHeader bColCdeQteCde;
		private BrowseColumnHeader bColCdeQteExp;
		private BrowseColumnHeader bColCdeTaille;
		private BrowseColumnHeader bColumnColisIdColis;
		private BrowseColumnHeader bColumnColisProfil;
		private BrowseColumnHeader bColumnColisDateEnvoi;
		private BrowseColumnHeader bColumnColisDateRec;
		private BrowseColumnHeader bColumnColisTransporteur;
		private MelnoBex.Templates.VButtonTemplate vButtonClose;
		private MelnoBex.VTabControl vTabControlCde;
		private MelnoBex.VTabPage vTabPageCde;
		private MelnoBex.VTabPage vTabPageReste;
		private MelnoBex.VGroupBox vGroupBoxReglements;
		private MelnoBex.Templates.VButtonTemplate vButtonModifCde;
		private MelnoBex.VButton vButtonAnnulationTotale;
		private MelnoBex.VButton vButtonChgAdresse;
		private MelnoBex.VButton vButtonEnvoiColis;
		private MelnoBex.VButton vButtonCreerColis;
		private MelnoBex.VButton vButtonAnnulColis;
		private MelnoBex.VGroupBox vGroupBoxCde;
		private Diaporama diaporama1;
		private MelnoBex.VSplitContainer vSplitContainerMain;
		private MelnoBex.VSplitContainer vSplitContainerCde;
		private MelnoBex.VSplitContainer vSplitContainerColisRegl;
		private MelnoBex.VButton vButtonNewRegl;
		private MelnoBex.VLabel vLabelResteAPayer;
		private BrowseColumnHeader bColReglDate;
		private BrowseColumnHeader bColReglMontant;
		private BrowseColumnHeader bColReglType;
		private MelnoBex.VContextMenu vContextMenuChgAdresse;
		private MelnoBex.VMenuItem vMenuItemChgLivraison;
		private MelnoBex.VMenuItem vMenuItemChgFacturation;
		private MelnoBex.VButton vButtonEditionBons;
		private MelnoBex.VContextMenu vContextMenuReceptionColis;
		private MelnoBex.VMenuItem vMenuItemColisRecu;
		private MelnoBex.VMenuItem vMenuItemColisNonRecu;
		private AvTextBox.AvRechFile avRechFileProfil;
		private MelnoBex.VButton vButtonAffecter;
		private MelnoBex.VContextMenu vContextMenuEditionBons;
		private MelnoBex.VMenuItem vMenuItemEditionBonPrepa;
		private MelnoBex.VMenuItem vMenuItemEditionBonCde;
		private MelnoBex.VMenuItem vMenuItemEditionFacture;
		private Listes.BColumnHeader bColCdePrix;
		private Listes.BColumnHeader bColCdeMontant;
		private Listes.BColumnHeader bColReglTransacId;
		private MelnoBex.VButton vButtonModifierColis;
    private FIANetSACResult fiaNetSACResult1;

    /// <summary>
    /// The order on screen. It is null until a load finishes, unless the CommandeClient constructor
    /// set it. Every list callback returns early while it is null.
    /// </summary>
    private sydaZo.GestionCdes.CommandeClient _CdeClient = null;
        public sydaZo.GestionCdes.CommandeClient CurrentCde { get { return _CdeClient; } }
        /// <summary>
        /// Store passed to parcel preparation and delivery notes. It stays Empty until LoadCommande
        /// fetches it from the current service's store, which it does only while NoMagasin is "",
        /// so in practice once per window.
        /// </summary>
        private InfosReaders.InfosMagasin _CurrentMagasin = InfosReaders.InfosMagasin.Empty;
		/// <summary>
		/// When true, DisplayDetailsCde keeps only lines whose ordered quantity differs from their
		/// shipped quantity. Only the tab control sets it.
		/// </summary>
		private bool _bFiltreCdes = false;
		/// <summary>
		/// Order number given to the string constructor. PrepareCde_Shown loads it when the window
		/// first appears; "" means nothing is loaded at that point.
		/// </summary>
		private string _NoEntCdeCli = "";
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PrepareCde() {
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			// Preselects the current user's profile in the picker that vButtonAffecter reads.
			this.avRechFileProfil.Choix = Parametre.CurrentUser.Params.No_Profil;

			// GeneListe on each list calls its ThreadStart delegate, so these lines bind each list
			// to the fill method that builds its rows from _CdeClient.
			this.browseCde.ThreadStart = new Listes.ListeAvecBouton.ListDelegateOrder(DisplayDetailsCde);
			this.browseColis.ThreadStart = new Listes.ListeAvecBouton.ListDelegateOrder(DisplayColis);
			this.browseRegl.ThreadStart = new Listes.ListeAvecBouton.ListDelegateOrder(DisplayReglements);
			this.vMenuItemChgFacturation.Click += new EventHandler(this.vMenuItemChgFacturation_Click);
			this.vMenuItemChgLivraison.Click += new EventHandler(this.vMenuItemChgLivraison_Click);
			this.vMenuItemEditionFacture.Click += new EventHandler(this.vMenuItemEditionFacture_Click);
			this.vMenuItemEditionBonCde.Click += new EventHandler(this.vMenuItemEditionBonCde_Click);
			this.vMenuItemEditionBonPrepa.Click += new EventHandler(this.vMenuItemEditionBonPrepa_Click);

      // Forces currency formatting on the unit price, line amount and payment amount columns.
      // Their cells hold a pair of value and currency symbol.
      AutoFormat.ForceFormat(this.bColCdePrix, Browse.FormatHeaderType.SymboleMonnaies, "");
      AutoFormat.ForceFormat(this.bColCdeMontant, Browse.FormatHeaderType.SymboleMonnaies, "");
      AutoFormat.ForceFormat(this.bColReglMontant, Browse.FormatHeaderType.SymboleMonnaies, "");

      // Reloads the order when the control asks for it, but only if the order already has a
      // number.
      this.fiaNetSACResult1.NeedRefreshCde += delegate(object sender,EventArgs e) {
        if (this._CdeClient.NoCde != "")
          this.BeginLoadCommande(this._CdeClient.NoCde);
      };
		}

		/// <summary>
		/// Only stores the number here. The load waits for PrepareCde_Shown, when the window handle
		/// exists, because the Invoke in LoadCommande needs that handle.
		/// </summary>
		public PrepareCde(string no_entcdecli) : this() {
			this._NoEntCdeCli = no_entcdecli;
		}
		/// <summary>
		/// Runs once the window is shown. It starts the background load only when a number was
		/// given.
		/// </summary>
		private void PrepareCde_Shown(object sender, EventArgs e) {
			if (this._NoEntCdeCli != "") {
				this.BeginLoadCommande(this._NoEntCdeCli);
			}
		}
		
		/// <summary>
		/// For an order not yet saved: the given object is used as is, with no database load. The
		/// parcel and payment groups stay disabled until a later RefreshData turns them on.
		/// </summary>
		public PrepareCde(sydaZo.GestionCdes.CommandeClient CommandeClient) : this() {
			this._CdeClient = CommandeClient;
			this.Text = LoadPack.Translate("Préparation d'une nouvelle commande");
			this.vGroupBoxCde.Text = LoadPack.Translate("Gestion d'une nouvelle commande");

			this.vGroupBoxColis.Enabled = false;
			this.vGroupBoxReglements.Enabled = false;
		}

		/// <summary>
		/// Runs on the worker thread. It takes a pooled connection, builds the order from its
		/// number, loads its bar codes, sets the working profile from the replicator's current user
		/// and fetches the store if needed. It then runs RefreshData on the UI thread, because that
		/// method touches controls.
		/// </summary>
		private void LoadCommande(ProgressTraitment LoadTraitment, string no_entcdecli) {
      IDbConnection sq = LienSGBDM.SGBDM.ListeConnexions.GetConnection(LoadTraitment);
      try {
        RepGestionSQL.SqlDirectConnection sqlcon = new RepGestionSQL.SqlDirectConnection(LienSGBDM.SGBDM.ListeConnexions, sq);
        this._CdeClient = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdeClient(LoadTraitment, sqlcon, Parametre.CurrentUser.Params, no_entcdecli);
        this._CdeClient.LoadBarCodes(LoadTraitment, sqlcon);
        this._CdeClient.SetProfilDeTravail(InfosReaders.InfosProfil.CreateFromNo(LoadTraitment, sqlcon, LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil));
        if (this._CurrentMagasin.NoMagasin == "")
          this._CurrentMagasin = InfosReaders.InfosMagasin.CreateFromNo(LoadTraitment, sqlcon, LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin);
        // Invoke waits for RefreshData to finish, so the connection stays held until the screen
        // has been refreshed. The finally block below returns it to the pool even if a step
        // throws.
        this.Invoke(new ThreadStart(RefreshData));
      } finally {
        LienSGBDM.SGBDM.ListeConnexions.Delock(sq);
      }
		}

		/// <summary>
		/// Starts LoadCommande in a new Traitment. The order number is captured by the lambda. An
		/// error raised while starting is logged, not rethrown.
		/// </summary>
		private void BeginLoadCommande(string no_entcdecli) {
			try {
				Traitment traitment = new Traitment();
				traitment.TraitmentProc += delegate(Traitment Source,ProgressStats Stats) {
          this.LoadCommande(Source, no_entcdecli);
        };
				traitment.BeginExecute(this, new object[]{												});
			} catch (Exception ex) {
				RensarenLogs.logs.AddError(ex);
			}
		}

		/// <summary>
		/// Must run on the UI thread. It first retitles the window and enables both groups, then
		/// sets the state of each button from the order. The finished or cancelled check comes last
		/// so that it overrides the earlier enables.
		/// </summary>
		private void RefreshData() {
			try {
				this.Text = LoadPack.StringFormat("Préparation de la commande : {0}" , this._CdeClient.CodeCdeFormated);
				this.vGroupBoxCde.Text = LoadPack.StringFormat("Gestion de la commande : {0} / {1}" , this._CdeClient.CodeCdeFormated, EnumDescription.ReturnDescription(this._CdeClient.Etat));

				this.vGroupBoxColis.Enabled = true;
				this.vGroupBoxReglements.Enabled = true;

        this.fiaNetSACResult1.Visible = false;
				this.browseCde.GeneListe();
				this.browseColis.GeneListe();
				this.browseRegl.GeneListe();
				try {
					this.SuspendLayout();

					this.vButtonModifCde.Enabled = true;
					this.vButtonChgAdresse.Enabled = true;
					// A parcel can be created only once nothing is left to pay. For example,
					// ResteAPayer 0 enables the button and 12.50 disables it.
					this.vButtonCreerColis.Enabled = this._CdeClient.ResteAPayer == 0;
					this.vGroupBoxReglements.Enabled = true;
					this.vButtonAnnulationTotale.Enabled = true;
					// The loop body runs once for each parcel. So total cancellation is turned off
					// as soon as the order has at least one parcel, and stays on when it has none.
					foreach (sydaZo.GestionCdes.Colis colis in this._CdeClient.GetColis())
						this.vButtonAnnulationTotale.Enabled = false;

          this.fiaNetSACResult1.ShowForCde(this._CdeClient);

					// For a finished or cancelled order: no modification, no total cancellation,
					// no address change and no new parcel. The payment group stays usable only
					// while an amount is still due.
					if (this._CdeClient.Etat == DalvaFen.CdeClientState.Finie || this._CdeClient.Etat == DalvaFen.CdeClientState.Annulee) {
						this.vButtonModifCde.Enabled = false;
						this.vGroupBoxReglements.Enabled = this._CdeClient.ResteAPayer != 0;
						this.vButtonAnnulationTotale.Enabled = false;
						if (this._CdeClient.Etat == DalvaFen.CdeClientState.Finie || this._CdeClient.Etat == DalvaFen.CdeClientState.Annulee) {
							this.vButtonChgAdresse.Enabled = false;
							this.vButtonCreerColis.Enabled = false;
						}
					}
				} finally {
					this.ResumeLayout();
				}
				// Builds a format such as {0:F2} from the user's decimal setting. With
				// TailleDecimal 2 and 12.5 still due, the label reads 12.50 with the culture's
				// decimal separator.
				this.vLabelResteAPayer.Text = String.Format("Reste à payer : {0:F" + Parametre.CurrentUser.Params.Comportement.TailleDecimal + "} €" , this._CdeClient.ResteAPayer);

				// The invoice menu item is enabled only when the order already has an invoice.
				if (this._CdeClient.HavingFacture)
					this.vMenuItemEditionFacture.Enabled = true; else this.vMenuItemEditionFacture.Enabled = false;
				this.Invalidate();
			} catch (Exception ex) {
				RensarenLogs.logs.AddError(ex);
			}
		}

		/// <summary>
		/// Enregistre la commande.
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="CdeClient"></param>
		/// <param name="Recharge">permet de recharger la commande dans la fenêtre</param>
		/// <returns></returns>
		static public NoReturns RecordCommande(PrepareCde WindowParent, ProgressTraitment Source, sydaZo.GestionCdes.CommandeClient CdeClient, bool Recharge) {
			// Saves through a front-end context that wraps the progress source. It reloads into
			// the window only when all three hold: Recharge is set, the order has a number after
			// the save, and a window was given. That reload runs synchronously on the caller's
			// thread through LoadCommande.
			NoReturns retour = CdeClient.Sauvegarde(new LienSGBDM.ContexteFrontEnd(Source));
			if (Recharge && CdeClient.NoCde != "" && WindowParent != null)
				WindowParent.LoadCommande(Source, CdeClient.NoCde);
			return retour;
		}

		/// <summary>
		/// Enregistre la commande courante et la recharge.
		/// </summary>
		/// <param name="Source">Méthode de traitement.</param>
		/// <returns>Aucun retour.</returns>
		public NoReturns RecordCommande(ProgressTraitment Source) {
			// Always reloads, so after the call _CdeClient is a new object and any parcel or line
			// references taken earlier belong to the old one.
			return PrepareCde.RecordCommande(this, Source, this._CdeClient, true);
		}

		#region Commande
		/// <summary>
		/// Adds one row for each detail line that still has a quantity not cancelled (Qte_cde minus
		/// Qte_annul above zero). The cells follow browseCde's column order. Tag keeps the detail
		/// line for the selection handler.
		/// </summary>
		private void DisplayDetailsCde(ref Listes.BListViewItem Selected, Listes.BListViewItemCollection Items) {
			if (this._CdeClient == null)
				return;

			foreach (sydaZo.GestionCdes.LigneCommandeClient ligne in this._CdeClient) {
				foreach (sydaZo.GestionCdes.DetailLigneCommandeClient Detailligne in ligne) {
					if (Detailligne.Qte_cde - Detailligne.Qte_annul > 0) {
						Listes.BListViewItem ert = new Listes.BListViewItem(this.browseCde.Columns.Count);
						ert.Tag = Detailligne;

						int parts = 0;
						ert.data[parts++].donnee = ligne.Produit.ToString();
						ert.data[parts++].donnee = Detailligne.Taille.Libelle;
						ert.data[parts++].donnee = new object[]{Detailligne.Pvuttc, this._CdeClient.SiteInternet.Magasin.Monnaie.Symbole};
						ert.data[parts++].donnee = Detailligne.Qte_cde;
						ert.data[parts++].donnee = Detailligne.Qte_exp;
						// The line amount uses the quantity not cancelled. For example, price 10
						// with 3 ordered and 1 cancelled gives 20.
						ert.data[parts++].donnee = new object[]{Detailligne.Pvuttc*(Detailligne.Qte_cde-Detailligne.Qte_annul), this._CdeClient.SiteInternet.Magasin.Monnaie.Symbole};
						// In filtered mode, rows where ordered equals shipped are hidden. For
						// example, 3 ordered and 3 shipped is hidden, while 3 ordered and 2
						// shipped is shown.
						if (this._bFiltreCdes) {
							if (Detailligne.Qte_cde != Detailligne.Qte_exp)
								Items.Add(ert);
						} else
							Items.Add(ert);
					}
				}
			}
		}

		/// <summary>
		/// Shows the selected product's photo sequence in the slideshow. The sequence number is a
		/// string converted to Int64, and this step is skipped when the string is empty.
		/// </summary>
		private void browseCde_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.browseCde.SelectValide()) {
				sydaZo.GestionCdes.LigneCommandeClient ligne = ((sydaZo.GestionCdes.DetailLigneCommandeClient)this.browseCde.Items[this.browseCde.Selected].Tag).LigneCdeClient;
				if (ligne.Produit.NoSequencePhoto != "") {
					this.diaporama1.NoDiaporama = Convert.ToInt64(ligne.Produit.NoSequencePhoto);
				}
			}
		}
		/// <summary>
		/// Both tabs share one list control. It moves onto the selected page; index 0 shows every
		/// line and index 1 only lines not fully shipped. The list is then regenerated with that
		/// filter.
		/// </summary>
		private void vTabControlCde_SelectedIndexChanged(object sender, EventArgs e) {
			this.vTabControlCde.SelectedTab.Controls.Add(this.browseCde);
			switch (this.vTabControlCde.SelectedIndex) {
				case 0:
					_bFiltreCdes = false;
					break;
				case 1:
					_bFiltreCdes = true;
					break;
			}
			this.browseCde.GeneListe();
		}

		private void vButtonModifCde_Click(object sender, EventArgs e) {
			ModifCde menu = new ModifCde(this._CdeClient);
			menu.ApresParentReactive += new EventHandler(this.modifCde_ApresParentReactive);
			menu.ShowOwned(this);
		}
		/// <summary>
		/// Reloads the order from the database when the window closes with a result other than OK,
		/// provided the order has a number.
		/// </summary>
		private void modifCde_ApresParentReactive(object sender, EventArgs e) {
			ModifCde menu = (ModifCde)sender;
			if (menu.DialogResult != DialogResult.OK) 
				if (this._CdeClient.NoCde != "") // on a fait un changement dans la commande
					this.BeginLoadCommande(this._CdeClient.NoCde);
		}

		/// <summary>
		/// Asks for confirmation first, with No as the default button. Only Yes starts the
		/// background cancellation.
		/// </summary>
		private void vButtonAnnulationTotale_Click(object sender, EventArgs e) {
			if (MessageBox.Show("Vous êtes sur le point d'annuler la totalité de la commande. Souhaitez-vous continuer ?" , "Attention !" , MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
				try {
					Traitment traitment = new Traitment();
					traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.cancelCde_TraitmentProc);
					traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.cancelCde_TraitmentComplete);
					traitment.BeginExecute(this, new object[]{												});
				} catch (Exception ex) {
					RensarenLogs.logs.AddError(ex);
				}
			}
		}
		/// <summary>
		/// Executing the reader calls cancelTrait_RawTraitement with itself, so the order's
		/// Annulation runs on the reader's connection. The order is then saved and reloaded.
		/// </summary>
		private void cancelCde_TraitmentProc(Traitment Source, ProgressStats Stats) {
			// sql méthode
			RepGestionSQL.SQLDirectReader LecteurSQL = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
			LecteurSQL.RawTraitement += new RepGestionSQL.SQLDirectReader.RawTraitementEventHandler(this.cancelTrait_RawTraitement);
			LecteurSQL.Execute(Source);
			this.RecordCommande(Source);
		}

		private void cancelTrait_RawTraitement(RepGestionSQL.SQLDirectReader Reader) {
			this._CdeClient.Annulation(Reader, Reader.SQLConnection, Parametre.CurrentUser.Params);
		}

		/// <summary>
		/// Disables the button only when cancellation succeeded; after a failure the button stays
		/// available.
		/// </summary>
		private void cancelCde_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {
				this.vButtonAnnulationTotale.Enabled = false;
			}
		}

		private void vButtonEditionBons_Click(object sender, EventArgs e) {
			// Opens the bons menu at the top-left corner of its button.
			this.vContextMenuEditionBons.Show(this.vButtonEditionBons, new Point(0, 0));
		}
		private void vMenuItemEditionBonPrepa_Click(object sender, EventArgs e) {
			// Preparation and order slips are built from a one-element array holding the current
			// order.
			sydaZo.Bons.BonsPreparation Bon = new sydaZo.Bons.BonsPreparation(Parametre.CurrentUser.Params, new sydaZo.GestionCdes.CommandeClient[]{this._CdeClient});
			LienSGBDM.Impressions.VReporter.BuildAndPreview(this, Bon, LoadPack.CurrentCulture);
		}
		private void vMenuItemEditionBonCde_Click(object sender, EventArgs e) {
			sydaZo.Bons.BonsCommandeClient Bon = new sydaZo.Bons.BonsCommandeClient(Parametre.CurrentUser.Params, new sydaZo.GestionCdes.CommandeClient[]{this._CdeClient});
			LienSGBDM.Impressions.VReporter.BuildAndPreview(this, Bon, LoadPack.CurrentCulture);
		}
		private void vMenuItemEditionFacture_Click(object sender, EventArgs e) {
			// The invoice is built in the background. GetFactures passes its result to the
			// completion handler through ContextReturnData.
			Traitment traitment = new Traitment(LoadPack.Translate("Génération de la facture"));
			traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.editionFacture_TraitmentProc);
			traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.editionFacture_TraitmentComplete);
			traitment.BeginExecute(this, new object[]{});
		}
		private void editionFacture_TraitmentProc(Traitment Source, ProgressStats Stats) {
			Source.ContextReturnData = this._CdeClient.GetFactures(Source, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, new sydaZo.GestionCdes.Colis[0]);
		}
		private void editionFacture_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {
				// A null result is logged as an error instead of being previewed.
				if (Source.ContextReturnData != null)
					LienSGBDM.Impressions.VReporter.BuildAndPreview(this, (VReport.VReport)Source.ContextReturnData, LoadPack.CurrentCulture);
				else
					RensarenLogs.logs.AddError(new UEG_Exception(33554615, new object[0]));
			}
		}

		//gestion des adresses de livraison et de facturation
		private void vButtonChgAdresse_Click(object sender, EventArgs e) {
			this.vContextMenuChgAdresse.Show(this.vButtonChgAdresse, new Point(0, 0));
		}
		private void vMenuItemChgLivraison_Click(object sender, EventArgs e) {
			// Opens the address editor for the delivery address. It is shown owned by this window,
			// and no reload follows here.
			ChangeAdresse menu = new ChangeAdresse(TypeAdresse.Livraison, this._CdeClient);
			menu.ShowOwned(this);
		}
		private void vMenuItemChgFacturation_Click(object sender, EventArgs e) {
			ChangeAdresse menu = new ChangeAdresse(TypeAdresse.Facturation, this._CdeClient);
			menu.ShowOwned(this);
		}
		#endregion
		#region Règlements
		/// <summary>
		/// Adds one row for each payment, with four cells: short label, date, amount with currency
		/// symbol, and transaction ID.
		/// </summary>
		private void DisplayReglements(ref Listes.BListViewItem Selected, Listes.BListViewItemCollection Items) {
			if (this._CdeClient == null)
				return;
			foreach (sydaZo.GestionCdes.InfosCdeCliReglement Reglement in this._CdeClient.Reglements) {
				Listes.BListViewItem ert = new Listes.BListViewItem(4);
				ert.data[0].donnee = Reglement.ShortLibelle;
				ert.data[1].donnee = Reglement.DateReg;
				ert.data[2].donnee = new object[]{Reglement.Montant, this._CdeClient.SiteInternet.Magasin.Monnaie.Symbole};
				ert.data[3].donnee = Reglement.TransacID;
				Items.Add(ert);
			}
		}

		private void vButtonNewRegl_Click(object sender, EventArgs e) {
			// Opens the payment entry window. No reload is wired here, so the list and the amount
			// still due refresh on the next load.
			AddReglement menu = new AddReglement(this._CdeClient);
			menu.ShowOwned(this);
		}
		#endregion

		#region Colis
		/// <summary>
		/// Adds one row for each parcel of the order. Tag holds the parcel so that the buttons and
		/// other handlers can find it by number.
		/// </summary>
		private void DisplayColis(ref Listes.BListViewItem Selected, Listes.BListViewItemCollection Items) {
			if (this._CdeClient == null)
				return;

			foreach (sydaZo.GestionCdes.Colis Item in this._CdeClient.GetColis()) {
				{
					Listes.BListViewItem ert = new Listes.BListViewItem(6);
					ert.Tag = Item;
					ert.data[0].donnee = Item.IdColis;
					ert.data[1].donnee = Item.ProfilExpediteur.Username;
					// A send or receipt date equal to the fixed DateTime built here counts as
					// unset, and its cell is left empty.
					if (Item.DateEnvoi != new DateTime(2000, 1, 1))
						ert.data[2].donnee = Convert.ToDateTime(Item.DateEnvoi);
					if (Item.DateReception != new DateTime(2000, 1, 1))
						ert.data[3].donnee = Item.DateReception;
					ert.data[4].donnee = Item.Transporteur.Nom;
					ert.data[5].donnee = Item;
					Items.Add(ert);

				}
			}
		}
		/// <summary>
		/// Printing a delivery note needs only a valid selection. Modify, cancel and send are
		/// allowed only for a parcel not yet sent; with no valid selection all four are off.
		/// </summary>
		private void browseColis_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.browseColis.SelectValide()) {
				sydaZo.GestionCdes.Colis cd = (sydaZo.GestionCdes.Colis)this.browseColis.Items[this.browseColis.Selected].Tag;
				this.vButtonBL.Enabled = true;
				if (!cd.IsSent) {
					this.vButtonModifierColis.Enabled = true;
					this.vButtonAnnulColis.Enabled = true;
					this.vButtonEnvoiColis.Enabled = true;
				} else {
					this.vButtonModifierColis.Enabled = false;
					this.vButtonAnnulColis.Enabled = false;
					this.vButtonEnvoiColis.Enabled = false;
				}
			} else {
				this.vButtonBL.Enabled = false;
				this.vButtonModifierColis.Enabled = false;
				this.vButtonAnnulColis.Enabled = false;
				this.vButtonEnvoiColis.Enabled = false;
			}
		}

		private void vButtonCreerColis_Click(object sender, EventArgs e) {
			// Opens parcel preparation with the current order and store. Closing it with a result
			// other than OK reloads the order.
			PrepareColis Prepare = new PrepareColis(this._CdeClient, this._CurrentMagasin);
			Prepare.ApresParentReactive += new EventHandler(this.prepColis_ApresParentReactive);
			Prepare.ShowOwned(this);
		}
		private void vButtonModifierColis_Click(object sender, EventArgs e) {
			// Edits the parcel held in the selected row's Tag.
			PrepareColis Prepare = new PrepareColis(this._CdeClient, this._CurrentMagasin, (sydaZo.GestionCdes.Colis)this.browseColis.Items[this.browseColis.Selected].Tag);
			Prepare.ApresParentReactive += new EventHandler(this.prepColis_ApresParentReactive);
			Prepare.ShowOwned(this);
		}
		private void prepColis_ApresParentReactive(object sender, EventArgs e) {
			PrepareColis menu = (PrepareColis)sender;
			if (!(menu.DialogResult == DialogResult.OK))
				this.BeginLoadCommande(this._CdeClient.NoCde);
		}

		/// <summary>
		/// Does nothing without a valid selection. Otherwise the send runs in the background, and
		/// any invoices it returns are previewed on completion.
		/// </summary>
		private void vButtonEnvoiColis_Click(object sender, EventArgs e) {
			if (this.browseColis.SelectValide()) {
				try {
					Traitment traitment = new Traitment();
					traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.sendColis_TraitmentProc);
					traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.sendColis_TraitmentComplete);
					traitment.BeginExecute(this, new object[]{												});
				} catch (Exception ex) {
					RensarenLogs.logs.AddError(ex);
				}
			}
		}

		private void sendColis_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			// Previews only when the step succeeded and produced invoices. Nothing is shown when
			// automatic invoicing is off or no invoice was produced.
			if (Error == null && Source.ContextReturnData != null) {
				LienSGBDM.Impressions.VReporter.BuildAndPreview(this, (EditionsSpec.Facture.Factures)Source.ContextReturnData, LoadPack.CurrentCulture);
			}
		}

		/// <summary>
		/// For each selected row, looks the parcel up by number in the current order and confirms
		/// its sending. It then saves and reloads the order. Next it builds the invoices and
		/// shipping e-mails from the reloaded parcels, and passes the invoices to the completion
		/// handler.
		/// </summary>
		private void sendColis_TraitmentProc(Traitment Source, ProgressStats Stats) {
			List<sydaZo.GestionCdes.Colis> traits = new List<sydaZo.GestionCdes.Colis>();
			foreach (Listes.BListViewItem Item in this.browseColis.GetMultiSelect()) {
				sydaZo.GestionCdes.Colis ert = this._CdeClient.FindColisByNo(((sydaZo.GestionCdes.Colis)Item.Tag).NoColis);
				if (ert != null)
					traits.Add(ert);
				this._CdeClient.ConfirmationEnvoiColis(Source, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, ert);
			}
			// The save replaces _CdeClient, so the parcels collected above belong to the old
			// object. The loop below looks each one up again by number.
			this.RecordCommande(Source);

			// Invoices are generated only when the user's AutoGenerateFacture setting is on.
			bool Autogen = Parametre.CurrentUser.Params.GetBool("AutoGenerateFacture");
			EditionsSpec.Facture.Factures factures = null;
			foreach (sydaZo.GestionCdes.Colis ert in traits) {
				sydaZo.GestionCdes.Colis ert1 = this._CdeClient.FindColisByNo(ert.NoColis);
				if (ert1 != null) {
					if (Autogen) {
						EditionsSpec.Facture.Factures ess = ert1.GetFactures(Source, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions);
						// The first non-null invoice set becomes the result, and later sets are
						// joined into it, so one preview covers all sent parcels.
						if (ess != null)
							if (factures == null)
								factures = ess; else factures.Join(ess);
					}
					// Any shipping e-mail for the parcel is queued on the replicator rather than
					// sent here.
					RepGestionBase.Utilitaire.RepEMail eler = ert1.GetMailEnvoi(Source, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions);
					if (eler != null)
						LienSGBDM.SGBDM.Replicateur.EnqueueWork(Source, eler);
				}
			}
			Source.ContextReturnData = factures;
		}

		private void vButtonAnnulColis_Click(object sender, EventArgs e) {
			// Does nothing without a valid selection. No completion handler is attached, because
			// the reload inside RecordCommande refreshes the window.
			if (this.browseColis.SelectValide()) {
				try {
					Traitment traitment = new Traitment();
					traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.cancelColis_TraitmentProc);
					traitment.BeginExecute(this, new object[]{												});
				} catch (Exception ex) {
					RensarenLogs.logs.AddError(ex);
				}
			}
		}

		/// <summary>
		/// Maps the selected rows to the current order's parcels by number, cancels them together,
		/// then saves and reloads.
		/// </summary>
		private void cancelColis_TraitmentProc(Traitment Source, ProgressStats Stats) {
			List<sydaZo.GestionCdes.Colis> traits = new List<sydaZo.GestionCdes.Colis>();
			foreach (Listes.BListViewItem Item in this.browseColis.GetMultiSelect())
				traits.Add(this._CdeClient.FindColisByNo(((sydaZo.GestionCdes.Colis)Item.Tag).NoColis));
			this._CdeClient.CancelColis(traits);
			this.RecordCommande(Source);
		}

		/// <summary>
		/// Returns the current order's parcels matching the selected rows, looked up by number, in
		/// selection order.
		/// </summary>
		private sydaZo.GestionCdes.Colis[] GetColisSelected() {
			List<sydaZo.GestionCdes.Colis> traits = new List<sydaZo.GestionCdes.Colis>();
			foreach (Listes.BListViewItem Item in this.browseColis.GetMultiSelect())
				traits.Add(this._CdeClient.FindColisByNo(((sydaZo.GestionCdes.Colis)Item.Tag).NoColis));
			return traits.ToArray();
		}
		private void vButtonBL_Click(object sender, EventArgs e) {
			// Builds delivery notes for the selected parcels with the current store, then previews
			// them.
			sydaZo.Bons.BonsLivraisonClient Bon = new sydaZo.Bons.BonsLivraisonClient(Parametre.CurrentUser.Params, this._CurrentMagasin, this.GetColisSelected());
			LienSGBDM.Impressions.VReporter.BuildAndPreview(this, Bon, LoadPack.CurrentCulture);
		}

		/// <summary>
		/// Returns at once unless the chosen profile exists. The chosen number goes to the worker
		/// through ContextData.
		/// </summary>
		private void vButtonAffecter_Click(object sender, EventArgs e) {
			if (!this.avRechFileProfil.CheckMustExist(true))
				return;

			try {
				Traitment traitment = new Traitment();
				traitment.ContextData = this.avRechFileProfil.Choix;
				traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.affectProfile_TraitmentProc);
				traitment.BeginExecute(this, new object[]{												});
			} catch (Exception ex) {
				RensarenLogs.logs.AddError(ex);
			}
		}

		private void affectProfile_TraitmentProc(Traitment Source, ProgressStats Stats) {
			// Loads the profile from its number, assigns the order to it, then saves and reloads.
			this._CdeClient.AffecteCommande(InfosReaders.InfosProfil.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, Convert.ToString(Source.ContextData)));
			this.RecordCommande(Source);
		}
        #endregion

        #region Désignation Windows Form
    private void vButtonClose_Click(object sender, System.EventArgs e) {
      // Closes the window; vButtonClose is also the form's CancelButton.
      this.Close();
    }

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && this.components != null ) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Forms
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
      this.browseCde = new Listes.ListeAvecBouton();
      this.bColCdeCritmod = new Browse.BrowseColumnHeader();
      this.bColCdeTaille = new Browse.BrowseColumnHeader();
      this.bColCdePrix = new Listes.BColumnHeader();
      this.bColCdeQteCde = new Browse.BrowseColumnHeader();
      this.bColCdeQteExp = new Browse.BrowseColumnHeader();
      this.bColCdeMontant = new Listes.BColumnHeader();
      this.browseColis = new Listes.ListeAvecBouton();
      this.bColumnColisIdColis = new Browse.BrowseColumnHeader();
      this.bColumnColisProfil = new Browse.BrowseColumnHeader();
      this.bColumnColisDateEnvoi = new Browse.BrowseColumnHeader();
      this.bColumnColisDateRec = new Browse.BrowseColumnHeader();
      this.bColumnColisTransporteur = new Browse.BrowseColumnHeader();
      this.vButtonBL = new MelnoBex.VButton();
      this.vGroupBoxColis = new MelnoBex.VGroupBox();
      this.vButtonModifierColis = new MelnoBex.VButton();
      this.vButtonAnnulColis = new MelnoBex.VButton();
      this.vButtonEnvoiColis = new MelnoBex.VButton();
      this.vButtonCreerColis = new MelnoBex.VButton();
      this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
      this.vTabControlCde = new MelnoBex.VTabControl();
      this.vTabPageCde = new MelnoBex.VTabPage();
      this.vTabPageReste = new MelnoBex.VTabPage();
      this.vGroupBoxReglements = new MelnoBex.VGroupBox();
      this.vLabelResteAPayer = new MelnoBex.VLabel();
      this.browseRegl = new Listes.ListeAvecBouton();
      this.bColReglType = new Browse.BrowseColumnHeader();
      this.bColReglDate = new Browse.BrowseColumnHeader();
      this.bColReglMontant = new Browse.BrowseColumnHeader();
      this.bColReglTransacId = new Listes.BColumnHeader();
      this.vButtonNewRegl = new MelnoBex.VButton();
      this.vButtonModifCde = new MelnoBex.Templates.VButtonTemplate();
      this.vButtonAnnulationTotale = new MelnoBex.VButton();
      this.vButtonChgAdresse = new MelnoBex.VButton();
      this.vGroupBoxCde = new MelnoBex.VGroupBox();
      this.vButtonEditionBons = new MelnoBex.VButton();
      this.diaporama1 = new SqlPhotosCollection.Diaporama();
      this.vSplitContainerMain = new MelnoBex.VSplitContainer();
      this.vSplitContainerCde = new MelnoBex.VSplitContainer();
      this.vSplitContainerColisRegl = new MelnoBex.VSplitContainer();
      this.vContextMenuChgAdresse = new MelnoBex.VContextMenu();
      this.vMenuItemChgLivraison = new MelnoBex.VMenuItem();
      this.vMenuItemChgFacturation = new MelnoBex.VMenuItem();
      this.vContextMenuReceptionColis = new MelnoBex.VContextMenu();
      this.vMenuItemColisRecu = new MelnoBex.VMenuItem();
      this.vMenuItemColisNonRecu = new MelnoBex.VMenuItem();
      this.avRechFileProfil = new AvTextBox.AvRechFile();
      this.vButtonAffecter = new MelnoBex.VButton();
      this.vContextMenuEditionBons = new MelnoBex.VContextMenu();
      this.vMenuItemEditionBonPrepa = new MelnoBex.VMenuItem();
      this.vMenuItemEditionBonCde = new MelnoBex.VMenuItem();
      this.vMenuItemEditionFacture = new MelnoBex.VMenuItem();
      this.fiaNetSACResult1 = new FIANetSACResult();
      this.vGroupBoxColis.SuspendLayout();
      this.vTabControlCde.SuspendLayout();
      this.vTabPageCde.SuspendLayout();
      this.vGroupBoxReglements.SuspendLayout();
      this.vGroupBoxCde.SuspendLayout();
      this.vSplitContainerMain.Panel1.SuspendLayout();
      this.vSplitContainerMain.Panel2.SuspendLayout();
      this.vSplitContainerMain.SuspendLayout();
      this.vSplitContainerCde.Panel1.SuspendLayout();
      this.vSplitContainerCde.Panel2.SuspendLayout();
      this.vSplitContainerCde.SuspendLayout();
      this.vSplitContainerColisRegl.Panel1.SuspendLayout();
      this.vSplitContainerColisRegl.Panel2.SuspendLayout();
      this.vSplitContainerColisRegl.SuspendLayout();
      this.SuspendLayout();
      // 
      // browseCde
      // 
      this.browseCde.ActiveLecture = false;
      this.browseCde.AllowDrop = true;
      this.browseCde.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
      this.browseCde.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.browseCde.BCreer = null;
      this.browseCde.BModifier = null;
      this.browseCde.BSelect = null;
      this.browseCde.BSupprimer = null;
      this.browseCde.ColorDisable = System.Drawing.SystemColors.GrayText;
      this.browseCde.ColorFondTotal = System.Drawing.SystemColors.Window;
      this.browseCde.ColorGrille = System.Drawing.Color.LightGray;
      this.browseCde.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
      this.browseCde.ColorSelectContour = System.Drawing.SystemColors.Highlight;
      this.browseCde.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
      this.browseCde.ColorTotal = System.Drawing.SystemColors.WindowText;
      this.browseCde.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCdeCritmod,
            this.bColCdeTaille,
            this.bColCdePrix,
            this.bColCdeQteCde,
            this.bColCdeQteExp,
            this.bColCdeMontant});
      this.browseCde.Dock = System.Windows.Forms.DockStyle.Fill;
      this.browseCde.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.browseCde.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.browseCde.Location = new System.Drawing.Point(3, 3);
      this.browseCde.Name = "browseCde";
      this.browseCde.SelectNiveauTree = 0;
      this.browseCde.Size = new System.Drawing.Size(537, 109);
      this.browseCde.TabIndex = 0;
      this.browseCde.TailleHeader = 20;
      this.browseCde.Tailleligne = 18;
      this.browseCde.TailleSupHeader = 20;
      this.browseCde.Text = "browse1";
      this.vToolTip.SetToolTip(this.browseCde, "");
      this.browseCde.TreeColumn = null;
      this.browseCde.TypeFormSaisie = "";
      this.browseCde.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCde_SelectedIndexChanged);
      // 
      // bColCdeCritmod
      // 
      this.bColCdeCritmod.ChampSQL = "mod.code_modele";
      this.bColCdeCritmod.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeCritmod.ColForeColor = System.Drawing.Color.Black;
      this.bColCdeCritmod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeCritmod.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdeCritmod.IconPackImg = null;
      this.bColCdeCritmod.ListView = this.browseCde;
      this.bColCdeCritmod.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdeCritmod.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeCritmod.Text = "Produit";
      this.bColCdeCritmod.Width = 120;
      // 
      // bColCdeTaille
      // 
      this.bColCdeTaille.ChampSQL = "taille.libelle";
      this.bColCdeTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeTaille.ColForeColor = System.Drawing.Color.Black;
      this.bColCdeTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeTaille.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdeTaille.FormatChamp = Listes.ColumnCasing.Upper;
      this.bColCdeTaille.IconPackImg = null;
      this.bColCdeTaille.ListView = this.browseCde;
      this.bColCdeTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdeTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeTaille.Text = "Taille";
      this.bColCdeTaille.Width = 70;
      // 
      // bColCdePrix
      // 
      this.bColCdePrix.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bColCdePrix.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdePrix.ColForeColor = System.Drawing.Color.Black;
      this.bColCdePrix.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdePrix.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdePrix.FormatChamp = Listes.ColumnCasing.Monetaire;
      this.bColCdePrix.IconPackImg = null;
      this.bColCdePrix.ListView = this.browseCde;
      this.bColCdePrix.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdePrix.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdePrix.Text = "PVUTTC";
      this.bColCdePrix.Width = 90;
      // 
      // bColCdeQteCde
      // 
      this.bColCdeQteCde.ChampSQL = "det.qte_cde";
      this.bColCdeQteCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteCde.ColForeColor = System.Drawing.Color.Black;
      this.bColCdeQteCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteCde.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdeQteCde.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bColCdeQteCde.IconPackImg = null;
      this.bColCdeQteCde.ListView = this.browseCde;
      this.bColCdeQteCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdeQteCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteCde.Text = "Qté. commandée";
      this.bColCdeQteCde.Width = 70;
      // 
      // bColCdeQteExp
      // 
      this.bColCdeQteExp.ChampSQL = "det.qte_exp";
      this.bColCdeQteExp.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteExp.ColForeColor = System.Drawing.Color.Black;
      this.bColCdeQteExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteExp.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdeQteExp.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bColCdeQteExp.IconPackImg = null;
      this.bColCdeQteExp.ListView = this.browseCde;
      this.bColCdeQteExp.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdeQteExp.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeQteExp.Text = "Qté. expédiée";
      this.bColCdeQteExp.Width = 70;
      // 
      // bColCdeMontant
      // 
      this.bColCdeMontant.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.bColCdeMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeMontant.ColForeColor = System.Drawing.Color.Black;
      this.bColCdeMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeMontant.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColCdeMontant.FormatChamp = Listes.ColumnCasing.Monetaire;
      this.bColCdeMontant.IconPackImg = null;
      this.bColCdeMontant.ListView = this.browseCde;
      this.bColCdeMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColCdeMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColCdeMontant.Text = "Montant TTC";
      this.bColCdeMontant.Width = 90;
      // 
      // browseColis
      // 
      this.browseColis.ActiveLecture = false;
      this.browseColis.AllowDrop = true;
      this.browseColis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.browseColis.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
      this.browseColis.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.browseColis.BCreer = null;
      this.browseColis.BModifier = null;
      this.browseColis.BSelect = null;
      this.browseColis.BSupprimer = null;
      this.browseColis.ColorDisable = System.Drawing.SystemColors.GrayText;
      this.browseColis.ColorFondTotal = System.Drawing.SystemColors.Window;
      this.browseColis.ColorGrille = System.Drawing.Color.LightGray;
      this.browseColis.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
      this.browseColis.ColorSelectContour = System.Drawing.SystemColors.Highlight;
      this.browseColis.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
      this.browseColis.ColorTotal = System.Drawing.SystemColors.WindowText;
      this.browseColis.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnColisIdColis,
            this.bColumnColisProfil,
            this.bColumnColisDateEnvoi,
            this.bColumnColisDateRec,
            this.bColumnColisTransporteur});
      this.browseColis.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.browseColis.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.browseColis.Location = new System.Drawing.Point(6, 19);
      this.browseColis.MultiSelect = true;
      this.browseColis.Name = "browseColis";
      this.browseColis.SelectNiveauTree = 0;
      this.browseColis.Size = new System.Drawing.Size(482, 88);
      this.browseColis.TabIndex = 1;
      this.browseColis.TailleHeader = 20;
      this.browseColis.Tailleligne = 18;
      this.browseColis.TailleSupHeader = 20;
      this.browseColis.Text = "browse2";
      this.vToolTip.SetToolTip(this.browseColis, "");
      this.browseColis.TreeColumn = null;
      this.browseColis.TypeFormSaisie = "";
      this.browseColis.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseColis_SelectedIndexChanged);
      // 
      // bColumnColisIdColis
      // 
      this.bColumnColisIdColis.ChampSQL = "colis.id_colis";
      this.bColumnColisIdColis.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisIdColis.ColForeColor = System.Drawing.Color.Black;
      this.bColumnColisIdColis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisIdColis.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnColisIdColis.IconPackImg = null;
      this.bColumnColisIdColis.ListView = this.browseColis;
      this.bColumnColisIdColis.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnColisIdColis.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisIdColis.Text = "ID Colis";
      this.bColumnColisIdColis.Width = 70;
      // 
      // bColumnColisProfil
      // 
      this.bColumnColisProfil.ChampSQL = "profil.utilisateur";
      this.bColumnColisProfil.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisProfil.ColForeColor = System.Drawing.Color.Black;
      this.bColumnColisProfil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisProfil.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnColisProfil.IconPackImg = null;
      this.bColumnColisProfil.ListView = this.browseColis;
      this.bColumnColisProfil.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnColisProfil.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisProfil.Text = "Préparateur";
      this.bColumnColisProfil.Width = 70;
      // 
      // bColumnColisDateEnvoi
      // 
      this.bColumnColisDateEnvoi.ChampSQL = "colis.date_envoi";
      this.bColumnColisDateEnvoi.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateEnvoi.ColForeColor = System.Drawing.Color.Black;
      this.bColumnColisDateEnvoi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateEnvoi.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnColisDateEnvoi.FormatChamp = Listes.ColumnCasing.Date;
      this.bColumnColisDateEnvoi.IconPackImg = null;
      this.bColumnColisDateEnvoi.ListView = this.browseColis;
      this.bColumnColisDateEnvoi.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnColisDateEnvoi.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateEnvoi.Text = "Date d\'envoi";
      this.bColumnColisDateEnvoi.Width = 90;
      // 
      // bColumnColisDateRec
      // 
      this.bColumnColisDateRec.ChampSQL = "colis.date_recu";
      this.bColumnColisDateRec.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateRec.ColForeColor = System.Drawing.Color.Black;
      this.bColumnColisDateRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateRec.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnColisDateRec.FormatChamp = Listes.ColumnCasing.Date;
      this.bColumnColisDateRec.IconPackImg = null;
      this.bColumnColisDateRec.ListView = this.browseColis;
      this.bColumnColisDateRec.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnColisDateRec.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisDateRec.Text = "Date de réception";
      this.bColumnColisDateRec.Width = 90;
      // 
      // bColumnColisTransporteur
      // 
      this.bColumnColisTransporteur.ChampSQL = "colis.transporteur";
      this.bColumnColisTransporteur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisTransporteur.ColForeColor = System.Drawing.Color.Black;
      this.bColumnColisTransporteur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisTransporteur.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColumnColisTransporteur.IconPackImg = null;
      this.bColumnColisTransporteur.ListView = this.browseColis;
      this.bColumnColisTransporteur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColumnColisTransporteur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColumnColisTransporteur.Text = "Transporteur";
      this.bColumnColisTransporteur.Width = 70;
      // 
      // vButtonBL
      // 
      this.vButtonBL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.vButtonBL.Enabled = false;
      this.vButtonBL.IconSize = 32;
      this.vButtonBL.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonBL.ImageFromIconPack = "imprimer";
      this.vButtonBL.Location = new System.Drawing.Point(393, 113);
      this.vButtonBL.MultiLineLabel = true;
      this.vButtonBL.Name = "vButtonBL";
      this.vButtonBL.Size = new System.Drawing.Size(95, 23);
      this.vButtonBL.TabIndex = 6;
      this.vButtonBL.Text = "E&dition du BL";
      this.vToolTip.SetToolTip(this.vButtonBL, "");
      this.vButtonBL.UseVisualStyleBackColor = true;
      this.vButtonBL.Click += new System.EventHandler(this.vButtonBL_Click);
      // 
      // vGroupBoxColis
      // 
      this.vGroupBoxColis.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBoxColis.Controls.Add(this.vButtonModifierColis);
      this.vGroupBoxColis.Controls.Add(this.vButtonAnnulColis);
      this.vGroupBoxColis.Controls.Add(this.vButtonEnvoiColis);
      this.vGroupBoxColis.Controls.Add(this.vButtonCreerColis);
      this.vGroupBoxColis.Controls.Add(this.browseColis);
      this.vGroupBoxColis.Controls.Add(this.vButtonBL);
      this.vGroupBoxColis.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vGroupBoxColis.Location = new System.Drawing.Point(0, 52);
      this.vGroupBoxColis.Name = "vGroupBoxColis";
      this.vGroupBoxColis.Size = new System.Drawing.Size(494, 142);
      this.vGroupBoxColis.TabIndex = 12;
      this.vGroupBoxColis.TabStop = false;
      this.vGroupBoxColis.Text = "Colis envoyés";
      this.vToolTip.SetToolTip(this.vGroupBoxColis, "");
      // 
      // vButtonModifierColis
      // 
      this.vButtonModifierColis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonModifierColis.Enabled = false;
      this.vButtonModifierColis.IconSize = 16;
      this.vButtonModifierColis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonModifierColis.ImageFromIconPack = "Modifier";
      this.vButtonModifierColis.Location = new System.Drawing.Point(87, 113);
      this.vButtonModifierColis.MultiLineLabel = true;
      this.vButtonModifierColis.Name = "vButtonModifierColis";
      this.vButtonModifierColis.Size = new System.Drawing.Size(75, 23);
      this.vButtonModifierColis.TabIndex = 21;
      this.vButtonModifierColis.Text = "M&odifier";
      this.vToolTip.SetToolTip(this.vButtonModifierColis, "");
      this.vButtonModifierColis.UseVisualStyleBackColor = true;
      this.vButtonModifierColis.Click += new System.EventHandler(this.vButtonModifierColis_Click);
      // 
      // vButtonAnnulColis
      // 
      this.vButtonAnnulColis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonAnnulColis.Enabled = false;
      this.vButtonAnnulColis.IconSize = 32;
      this.vButtonAnnulColis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonAnnulColis.ImageFromIconPack = "Annuler";
      this.vButtonAnnulColis.Location = new System.Drawing.Point(168, 113);
      this.vButtonAnnulColis.MultiLineLabel = true;
      this.vButtonAnnulColis.Name = "vButtonAnnulColis";
      this.vButtonAnnulColis.Size = new System.Drawing.Size(75, 23);
      this.vButtonAnnulColis.TabIndex = 20;
      this.vButtonAnnulColis.Text = "&Annuler";
      this.vToolTip.SetToolTip(this.vButtonAnnulColis, "");
      this.vButtonAnnulColis.UseVisualStyleBackColor = true;
      this.vButtonAnnulColis.Click += new System.EventHandler(this.vButtonAnnulColis_Click);
      // 
      // vButtonEnvoiColis
      // 
      this.vButtonEnvoiColis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonEnvoiColis.Enabled = false;
      this.vButtonEnvoiColis.IconSize = 32;
      this.vButtonEnvoiColis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonEnvoiColis.ImageFromIconPack = "export";
      this.vButtonEnvoiColis.Location = new System.Drawing.Point(249, 113);
      this.vButtonEnvoiColis.MultiLineLabel = true;
      this.vButtonEnvoiColis.Name = "vButtonEnvoiColis";
      this.vButtonEnvoiColis.Size = new System.Drawing.Size(75, 23);
      this.vButtonEnvoiColis.TabIndex = 19;
      this.vButtonEnvoiColis.Text = "&Envoyer";
      this.vToolTip.SetToolTip(this.vButtonEnvoiColis, "");
      this.vButtonEnvoiColis.UseVisualStyleBackColor = true;
      this.vButtonEnvoiColis.Click += new System.EventHandler(this.vButtonEnvoiColis_Click);
      // 
      // vButtonCreerColis
      // 
      this.vButtonCreerColis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonCreerColis.IconSize = 16;
      this.vButtonCreerColis.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonCreerColis.ImageFromIconPack = "livraison";
      this.vButtonCreerColis.Location = new System.Drawing.Point(6, 113);
      this.vButtonCreerColis.MultiLineLabel = true;
      this.vButtonCreerColis.Name = "vButtonCreerColis";
      this.vButtonCreerColis.Size = new System.Drawing.Size(75, 23);
      this.vButtonCreerColis.TabIndex = 18;
      this.vButtonCreerColis.Text = "&Créer";
      this.vToolTip.SetToolTip(this.vButtonCreerColis, "");
      this.vButtonCreerColis.UseVisualStyleBackColor = true;
      this.vButtonCreerColis.Click += new System.EventHandler(this.vButtonCreerColis_Click);
      // 
      // vButtonClose
      // 
      this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
      this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.vButtonClose.IconSize = 32;
      this.vButtonClose.Image = null;
      this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonClose.ImageFromIconPack = "Fermer";
      this.vButtonClose.Location = new System.Drawing.Point(674, 411);
      this.vButtonClose.MultiLineLabel = true;
      this.vButtonClose.Name = "vButtonClose";
      this.vButtonClose.Size = new System.Drawing.Size(75, 23);
      this.vButtonClose.TabIndex = 13;
      this.vButtonClose.Text = "&Fermer";
      this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
      this.vButtonClose.UseVisualStyleBackColor = true;
      this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
      // 
      // vTabControlCde
      // 
      this.vTabControlCde.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.vTabControlCde.Controls.Add(this.vTabPageCde);
      this.vTabControlCde.Controls.Add(this.vTabPageReste);
      this.vTabControlCde.Location = new System.Drawing.Point(6, 19);
      this.vTabControlCde.Name = "vTabControlCde";
      this.vTabControlCde.SelectedIndex = 0;
      this.vTabControlCde.Size = new System.Drawing.Size(551, 141);
      this.vTabControlCde.TabIndex = 3;
      this.vToolTip.SetToolTip(this.vTabControlCde, "");
      this.vTabControlCde.SelectedIndexChanged += new System.EventHandler(this.vTabControlCde_SelectedIndexChanged);
      // 
      // vTabPageCde
      // 
      this.vTabPageCde.Controls.Add(this.browseCde);
      this.vTabPageCde.Location = new System.Drawing.Point(4, 22);
      this.vTabPageCde.Name = "vTabPageCde";
      this.vTabPageCde.Padding = new System.Windows.Forms.Padding(3);
      this.vTabPageCde.Size = new System.Drawing.Size(543, 115);
      this.vTabPageCde.TabIndex = 0;
      this.vTabPageCde.Text = "Commande";
      this.vToolTip.SetToolTip(this.vTabPageCde, "");
      this.vTabPageCde.UseVisualStyleBackColor = true;
      // 
      // vTabPageReste
      // 
      this.vTabPageReste.Location = new System.Drawing.Point(4, 22);
      this.vTabPageReste.Name = "vTabPageReste";
      this.vTabPageReste.Padding = new System.Windows.Forms.Padding(3);
      this.vTabPageReste.Size = new System.Drawing.Size(543, 115);
      this.vTabPageReste.TabIndex = 1;
      this.vTabPageReste.Text = "Reste à préparer";
      this.vToolTip.SetToolTip(this.vTabPageReste, "");
      this.vTabPageReste.UseVisualStyleBackColor = true;
      // 
      // vGroupBoxReglements
      // 
      this.vGroupBoxReglements.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBoxReglements.Controls.Add(this.vLabelResteAPayer);
      this.vGroupBoxReglements.Controls.Add(this.browseRegl);
      this.vGroupBoxReglements.Controls.Add(this.vButtonNewRegl);
      this.vGroupBoxReglements.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vGroupBoxReglements.Location = new System.Drawing.Point(0, 0);
      this.vGroupBoxReglements.Name = "vGroupBoxReglements";
      this.vGroupBoxReglements.Size = new System.Drawing.Size(239, 194);
      this.vGroupBoxReglements.TabIndex = 14;
      this.vGroupBoxReglements.TabStop = false;
      this.vGroupBoxReglements.Text = "Règlements";
      this.vToolTip.SetToolTip(this.vGroupBoxReglements, "");
      // 
      // vLabelResteAPayer
      // 
      this.vLabelResteAPayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.vLabelResteAPayer.BackColor = System.Drawing.SystemColors.Control;
      this.vLabelResteAPayer.ForeColor = System.Drawing.SystemColors.WindowText;
      this.vLabelResteAPayer.Location = new System.Drawing.Point(88, 170);
      this.vLabelResteAPayer.Name = "vLabelResteAPayer";
      this.vLabelResteAPayer.Size = new System.Drawing.Size(145, 21);
      this.vLabelResteAPayer.TabIndex = 0;
      this.vLabelResteAPayer.Text = "Reste à payer :";
      this.vLabelResteAPayer.TextAlign = System.Drawing.ContentAlignment.TopRight;
      this.vToolTip.SetToolTip(this.vLabelResteAPayer, "");
      // 
      // browseRegl
      // 
      this.browseRegl.ActiveLecture = false;
      this.browseRegl.AllowDrop = true;
      this.browseRegl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.browseRegl.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
      this.browseRegl.BackColor_ligne2 = System.Drawing.SystemColors.Window;
      this.browseRegl.BCreer = null;
      this.browseRegl.BModifier = null;
      this.browseRegl.BSelect = null;
      this.browseRegl.BSupprimer = null;
      this.browseRegl.ColorDisable = System.Drawing.SystemColors.GrayText;
      this.browseRegl.ColorFondTotal = System.Drawing.SystemColors.Window;
      this.browseRegl.ColorGrille = System.Drawing.Color.LightGray;
      this.browseRegl.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
      this.browseRegl.ColorSelectContour = System.Drawing.SystemColors.Highlight;
      this.browseRegl.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
      this.browseRegl.ColorTotal = System.Drawing.SystemColors.WindowText;
      this.browseRegl.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColReglType,
            this.bColReglDate,
            this.bColReglMontant,
            this.bColReglTransacId});
      this.browseRegl.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
      this.browseRegl.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
      this.browseRegl.Location = new System.Drawing.Point(7, 19);
      this.browseRegl.Name = "browseRegl";
      this.browseRegl.SelectNiveauTree = 0;
      this.browseRegl.Size = new System.Drawing.Size(226, 140);
      this.browseRegl.TabIndex = 22;
      this.browseRegl.TailleHeader = 20;
      this.browseRegl.Tailleligne = 18;
      this.browseRegl.TailleSupHeader = 20;
      this.browseRegl.Text = "browse1";
      this.vToolTip.SetToolTip(this.browseRegl, "");
      this.browseRegl.TreeColumn = null;
      this.browseRegl.TypeFormSaisie = "";
      // 
      // bColReglType
      // 
      this.bColReglType.ChampSQL = "re.type_reg";
      this.bColReglType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglType.ColForeColor = System.Drawing.Color.Black;
      this.bColReglType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglType.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColReglType.FormatChamp = Listes.ColumnCasing.Upper;
      this.bColReglType.IconPackImg = null;
      this.bColReglType.ListView = this.browseRegl;
      this.bColReglType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColReglType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglType.Text = "Type";
      this.bColReglType.Width = 50;
      // 
      // bColReglDate
      // 
      this.bColReglDate.ChampSQL = "regl.date_regl";
      this.bColReglDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglDate.ColForeColor = System.Drawing.Color.Black;
      this.bColReglDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglDate.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColReglDate.FormatChamp = Listes.ColumnCasing.Date;
      this.bColReglDate.IconPackImg = null;
      this.bColReglDate.ListView = this.browseRegl;
      this.bColReglDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColReglDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglDate.Text = "Date";
      this.bColReglDate.Width = 90;
      // 
      // bColReglMontant
      // 
      this.bColReglMontant.ChampSQL = "regl.montant";
      this.bColReglMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglMontant.ColForeColor = System.Drawing.Color.Black;
      this.bColReglMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglMontant.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColReglMontant.FormatChamp = Listes.ColumnCasing.Monetaire;
      this.bColReglMontant.IconPackImg = null;
      this.bColReglMontant.ListView = this.browseRegl;
      this.bColReglMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColReglMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglMontant.Text = "Montant";
      this.bColReglMontant.Width = 70;
      // 
      // bColReglTransacId
      // 
      this.bColReglTransacId.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglTransacId.ColForeColor = System.Drawing.Color.Black;
      this.bColReglTransacId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglTransacId.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bColReglTransacId.FormatChamp = Listes.ColumnCasing.Normal;
      this.bColReglTransacId.IconPackImg = null;
      this.bColReglTransacId.ListView = this.browseRegl;
      this.bColReglTransacId.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bColReglTransacId.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.bColReglTransacId.Text = "ID Transaction";
      this.bColReglTransacId.Width = 90;
      // 
      // vButtonNewRegl
      // 
      this.vButtonNewRegl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonNewRegl.IconSize = 32;
      this.vButtonNewRegl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonNewRegl.ImageFromIconPack = "VReglement";
      this.vButtonNewRegl.Location = new System.Drawing.Point(7, 165);
      this.vButtonNewRegl.MultiLineLabel = true;
      this.vButtonNewRegl.Name = "vButtonNewRegl";
      this.vButtonNewRegl.Size = new System.Drawing.Size(75, 23);
      this.vButtonNewRegl.TabIndex = 21;
      this.vButtonNewRegl.Text = "&Nouveau";
      this.vToolTip.SetToolTip(this.vButtonNewRegl, "");
      this.vButtonNewRegl.UseVisualStyleBackColor = true;
      this.vButtonNewRegl.Click += new System.EventHandler(this.vButtonNewRegl_Click);
      // 
      // vButtonModifCde
      // 
      this.vButtonModifCde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonModifCde.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
      this.vButtonModifCde.IconSize = 32;
      this.vButtonModifCde.Image = null;
      this.vButtonModifCde.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonModifCde.ImageFromIconPack = "Modifier";
      this.vButtonModifCde.Location = new System.Drawing.Point(6, 166);
      this.vButtonModifCde.MultiLineLabel = true;
      this.vButtonModifCde.Name = "vButtonModifCde";
      this.vButtonModifCde.Size = new System.Drawing.Size(75, 23);
      this.vButtonModifCde.TabIndex = 11;
      this.vButtonModifCde.Text = "&Modifier";
      this.vToolTip.SetToolTip(this.vButtonModifCde, "Modifie l\'enregistrement actuellement sélectionné");
      this.vButtonModifCde.UseVisualStyleBackColor = true;
      this.vButtonModifCde.Click += new System.EventHandler(this.vButtonModifCde_Click);
      // 
      // vButtonAnnulationTotale
      // 
      this.vButtonAnnulationTotale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.vButtonAnnulationTotale.IconSize = 32;
      this.vButtonAnnulationTotale.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonAnnulationTotale.ImageFromIconPack = "Annuler";
      this.vButtonAnnulationTotale.Location = new System.Drawing.Point(434, 166);
      this.vButtonAnnulationTotale.MultiLineLabel = true;
      this.vButtonAnnulationTotale.Name = "vButtonAnnulationTotale";
      this.vButtonAnnulationTotale.Size = new System.Drawing.Size(123, 23);
      this.vButtonAnnulationTotale.TabIndex = 15;
      this.vButtonAnnulationTotale.Text = "Annulation &totale";
      this.vToolTip.SetToolTip(this.vButtonAnnulationTotale, "");
      this.vButtonAnnulationTotale.UseVisualStyleBackColor = true;
      this.vButtonAnnulationTotale.Click += new System.EventHandler(this.vButtonAnnulationTotale_Click);
      // 
      // vButtonChgAdresse
      // 
      this.vButtonChgAdresse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.vButtonChgAdresse.IconSize = 32;
      this.vButtonChgAdresse.ImageFromIconPack = null;
      this.vButtonChgAdresse.Location = new System.Drawing.Point(305, 166);
      this.vButtonChgAdresse.MultiLineLabel = true;
      this.vButtonChgAdresse.Name = "vButtonChgAdresse";
      this.vButtonChgAdresse.Size = new System.Drawing.Size(123, 23);
      this.vButtonChgAdresse.TabIndex = 16;
      this.vButtonChgAdresse.Text = "Chan&gement adresse";
      this.vToolTip.SetToolTip(this.vButtonChgAdresse, "");
      this.vButtonChgAdresse.UseVisualStyleBackColor = true;
      this.vButtonChgAdresse.Click += new System.EventHandler(this.vButtonChgAdresse_Click);
      // 
      // vGroupBoxCde
      // 
      this.vGroupBoxCde.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBoxCde.Controls.Add(this.vButtonEditionBons);
      this.vGroupBoxCde.Controls.Add(this.vTabControlCde);
      this.vGroupBoxCde.Controls.Add(this.vButtonChgAdresse);
      this.vGroupBoxCde.Controls.Add(this.vButtonModifCde);
      this.vGroupBoxCde.Controls.Add(this.vButtonAnnulationTotale);
      this.vGroupBoxCde.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vGroupBoxCde.Location = new System.Drawing.Point(0, 0);
      this.vGroupBoxCde.Name = "vGroupBoxCde";
      this.vGroupBoxCde.Size = new System.Drawing.Size(563, 195);
      this.vGroupBoxCde.TabIndex = 15;
      this.vGroupBoxCde.TabStop = false;
      this.vGroupBoxCde.Text = "Gestion de la commande";
      this.vToolTip.SetToolTip(this.vGroupBoxCde, "");
      // 
      // vButtonEditionBons
      // 
      this.vButtonEditionBons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonEditionBons.IconSize = 16;
      this.vButtonEditionBons.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vButtonEditionBons.ImageFromIconPack = "listeventes";
      this.vButtonEditionBons.Location = new System.Drawing.Point(87, 166);
      this.vButtonEditionBons.MultiLineLabel = true;
      this.vButtonEditionBons.Name = "vButtonEditionBons";
      this.vButtonEditionBons.Size = new System.Drawing.Size(113, 23);
      this.vButtonEditionBons.TabIndex = 17;
      this.vButtonEditionBons.Text = "Edition des &bons";
      this.vToolTip.SetToolTip(this.vButtonEditionBons, "");
      this.vButtonEditionBons.UseVisualStyleBackColor = true;
      this.vButtonEditionBons.Click += new System.EventHandler(this.vButtonEditionBons_Click);
      // 
      // diaporama1
      // 
      this.diaporama1.AllowDrop = true;
      this.diaporama1.BackColor = System.Drawing.SystemColors.Window;
      this.diaporama1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.diaporama1.Location = new System.Drawing.Point(0, 0);
      this.diaporama1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.Always;
      this.diaporama1.Name = "diaporama1";
      this.diaporama1.OnePictureOnly = false;
      this.diaporama1.PhotosSizeMax = 0;
      this.diaporama1.Size = new System.Drawing.Size(170, 195);
      this.diaporama1.SlideTime = 2000;
      this.diaporama1.TabIndex = 18;
      this.diaporama1.TitleDiaporamaByDefault = "Diaporama";
      this.vToolTip.SetToolTip(this.diaporama1, "");
      // 
      // vSplitContainerMain
      // 
      this.vSplitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.vSplitContainerMain.Location = new System.Drawing.Point(12, 12);
      this.vSplitContainerMain.Name = "vSplitContainerMain";
      this.vSplitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // vSplitContainerMain.Panel1
      // 
      this.vSplitContainerMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerMain.Panel1.Controls.Add(this.vSplitContainerCde);
      this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel1, "");
      // 
      // vSplitContainerMain.Panel2
      // 
      this.vSplitContainerMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerMain.Panel2.Controls.Add(this.vSplitContainerColisRegl);
      this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel2, "");
      this.vSplitContainerMain.Size = new System.Drawing.Size(737, 393);
      this.vSplitContainerMain.SplitterDistance = 195;
      this.vSplitContainerMain.TabIndex = 19;
      this.vSplitContainerMain.TabStop = false;
      this.vToolTip.SetToolTip(this.vSplitContainerMain, "");
      // 
      // vSplitContainerCde
      // 
      this.vSplitContainerCde.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vSplitContainerCde.Location = new System.Drawing.Point(0, 0);
      this.vSplitContainerCde.Name = "vSplitContainerCde";
      // 
      // vSplitContainerCde.Panel1
      // 
      this.vSplitContainerCde.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerCde.Panel1.Controls.Add(this.vGroupBoxCde);
      this.vToolTip.SetToolTip(this.vSplitContainerCde.Panel1, "");
      // 
      // vSplitContainerCde.Panel2
      // 
      this.vSplitContainerCde.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerCde.Panel2.Controls.Add(this.diaporama1);
      this.vToolTip.SetToolTip(this.vSplitContainerCde.Panel2, "");
      this.vSplitContainerCde.Size = new System.Drawing.Size(737, 195);
      this.vSplitContainerCde.SplitterDistance = 563;
      this.vSplitContainerCde.TabIndex = 0;
      this.vSplitContainerCde.TabStop = false;
      this.vToolTip.SetToolTip(this.vSplitContainerCde, "");
      // 
      // vSplitContainerColisRegl
      // 
      this.vSplitContainerColisRegl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vSplitContainerColisRegl.Location = new System.Drawing.Point(0, 0);
      this.vSplitContainerColisRegl.Name = "vSplitContainerColisRegl";
      // 
      // vSplitContainerColisRegl.Panel1
      // 
      this.vSplitContainerColisRegl.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerColisRegl.Panel1.Controls.Add(this.vGroupBoxColis);
      this.vSplitContainerColisRegl.Panel1.Controls.Add(this.fiaNetSACResult1);
      this.vToolTip.SetToolTip(this.vSplitContainerColisRegl.Panel1, "");
      // 
      // vSplitContainerColisRegl.Panel2
      // 
      this.vSplitContainerColisRegl.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.vSplitContainerColisRegl.Panel2.Controls.Add(this.vGroupBoxReglements);
      this.vToolTip.SetToolTip(this.vSplitContainerColisRegl.Panel2, "");
      this.vSplitContainerColisRegl.Size = new System.Drawing.Size(737, 194);
      this.vSplitContainerColisRegl.SplitterDistance = 494;
      this.vSplitContainerColisRegl.TabIndex = 0;
      this.vSplitContainerColisRegl.TabStop = false;
      this.vToolTip.SetToolTip(this.vSplitContainerColisRegl, "");
      // 
      // vContextMenuChgAdresse
      // 
      this.vContextMenuChgAdresse.ColorBar = System.Drawing.SystemColors.Highlight;
      this.vContextMenuChgAdresse.IconMenu = null;
      this.vContextMenuChgAdresse.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMenuItemChgLivraison,
            this.vMenuItemChgFacturation});
      // 
      // vMenuItemChgLivraison
      // 
      this.vMenuItemChgLivraison.Image = null;
      this.vMenuItemChgLivraison.ImageFromIconPack = null;
      this.vMenuItemChgLivraison.Index = 0;
      this.vMenuItemChgLivraison.OwnerDraw = true;
      this.vMenuItemChgLivraison.Text = "Adresse de livraison";
      // 
      // vMenuItemChgFacturation
      // 
      this.vMenuItemChgFacturation.Image = null;
      this.vMenuItemChgFacturation.ImageFromIconPack = null;
      this.vMenuItemChgFacturation.Index = 1;
      this.vMenuItemChgFacturation.OwnerDraw = true;
      this.vMenuItemChgFacturation.Text = "Adresse de facturation";
      // 
      // vContextMenuReceptionColis
      // 
      this.vContextMenuReceptionColis.ColorBar = System.Drawing.SystemColors.Highlight;
      this.vContextMenuReceptionColis.IconMenu = null;
      this.vContextMenuReceptionColis.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMenuItemColisRecu,
            this.vMenuItemColisNonRecu});
      // 
      // vMenuItemColisRecu
      // 
      this.vMenuItemColisRecu.Image = null;
      this.vMenuItemColisRecu.ImageFromIconPack = null;
      this.vMenuItemColisRecu.Index = 0;
      this.vMenuItemColisRecu.OwnerDraw = true;
      this.vMenuItemColisRecu.Text = "Reçu";
      // 
      // vMenuItemColisNonRecu
      // 
      this.vMenuItemColisNonRecu.Image = null;
      this.vMenuItemColisNonRecu.ImageFromIconPack = null;
      this.vMenuItemColisNonRecu.Index = 1;
      this.vMenuItemColisNonRecu.OwnerDraw = true;
      this.vMenuItemColisNonRecu.Text = "Non Reçu";
      // 
      // avRechFileProfil
      // 
      this.avRechFileProfil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.avRechFileProfil.BackColor = System.Drawing.SystemColors.Control;
      this.avRechFileProfil.FormSize = new System.Drawing.Size(0, 0);
      this.avRechFileProfil.IgnoreRef = "";
      this.avRechFileProfil.Location = new System.Drawing.Point(12, 411);
      this.avRechFileProfil.Name = "avRechFileProfil";
      this.avRechFileProfil.PreActiveRechereche = false;
      this.avRechFileProfil.Size = new System.Drawing.Size(121, 21);
      this.avRechFileProfil.SqlAddTable = "profil";
      this.avRechFileProfil.SqlChampDeReference = "no_profil";
      this.avRechFileProfil.TableToUse = AvTextBox.AvRechFile.table.Profils;
      this.avRechFileProfil.TabIndex = 22;
      this.avRechFileProfil.Titre = "";
      this.vToolTip.SetToolTip(this.avRechFileProfil, "");
      // 
      // vButtonAffecter
      // 
      this.vButtonAffecter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.vButtonAffecter.IconSize = 32;
      this.vButtonAffecter.ImageFromIconPack = null;
      this.vButtonAffecter.Location = new System.Drawing.Point(139, 409);
      this.vButtonAffecter.MultiLineLabel = true;
      this.vButtonAffecter.Name = "vButtonAffecter";
      this.vButtonAffecter.Size = new System.Drawing.Size(75, 23);
      this.vButtonAffecter.TabIndex = 21;
      this.vButtonAffecter.Text = "Affecter";
      this.vToolTip.SetToolTip(this.vButtonAffecter, "Affecter la commande au profil sélectionné");
      this.vButtonAffecter.UseVisualStyleBackColor = true;
      this.vButtonAffecter.Click += new System.EventHandler(this.vButtonAffecter_Click);
      // 
      // vContextMenuEditionBons
      // 
      this.vContextMenuEditionBons.ColorBar = System.Drawing.SystemColors.Highlight;
      this.vContextMenuEditionBons.IconMenu = null;
      this.vContextMenuEditionBons.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMenuItemEditionBonPrepa,
            this.vMenuItemEditionBonCde,
            this.vMenuItemEditionFacture});
      // 
      // vMenuItemEditionBonPrepa
      // 
      this.vMenuItemEditionBonPrepa.Image = null;
      this.vMenuItemEditionBonPrepa.ImageFromIconPack = null;
      this.vMenuItemEditionBonPrepa.Index = 0;
      this.vMenuItemEditionBonPrepa.OwnerDraw = true;
      this.vMenuItemEditionBonPrepa.Text = "Bon de &préparation";
      // 
      // vMenuItemEditionBonCde
      // 
      this.vMenuItemEditionBonCde.Image = null;
      this.vMenuItemEditionBonCde.ImageFromIconPack = null;
      this.vMenuItemEditionBonCde.Index = 1;
      this.vMenuItemEditionBonCde.OwnerDraw = true;
      this.vMenuItemEditionBonCde.Text = "Bon de &commande";
      // 
      // vMenuItemEditionFacture
      // 
      this.vMenuItemEditionFacture.Enabled = false;
      this.vMenuItemEditionFacture.Image = null;
      this.vMenuItemEditionFacture.ImageFromIconPack = null;
      this.vMenuItemEditionFacture.Index = 2;
      this.vMenuItemEditionFacture.OwnerDraw = true;
      this.vMenuItemEditionFacture.Text = "&Facture";
      // 
      // fiaNetSACResult1
      // 
      this.fiaNetSACResult1.Dock = System.Windows.Forms.DockStyle.Top;
      this.fiaNetSACResult1.Location = new System.Drawing.Point(0, 0);
      this.fiaNetSACResult1.Name = "fiaNetSACResult1";
      this.fiaNetSACResult1.Size = new System.Drawing.Size(494, 52);
      this.fiaNetSACResult1.TabIndex = 0;
      this.vToolTip.SetToolTip(this.fiaNetSACResult1, "");
      // 
      // PrepareCde
      // 
      this.AcceptButton = this.vButtonCreerColis;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.CancelButton = this.vButtonClose;
      this.ClientSize = new System.Drawing.Size(761, 446);
      this.Controls.Add(this.avRechFileProfil);
      this.Controls.Add(this.vButtonAffecter);
      this.Controls.Add(this.vSplitContainerMain);
      this.Controls.Add(this.vButtonClose);
      this.Name = "PrepareCde";
      this.Text = "Préparation de la commande :";
      this.vToolTip.SetToolTip(this, "");
      this.Shown += new System.EventHandler(this.PrepareCde_Shown);
      this.vGroupBoxColis.ResumeLayout(false);
      this.vTabControlCde.ResumeLayout(false);
      this.vTabPageCde.ResumeLayout(false);
      this.vGroupBoxReglements.ResumeLayout(false);
      this.vGroupBoxCde.ResumeLayout(false);
      this.vSplitContainerMain.Panel1.ResumeLayout(false);
      this.vSplitContainerMain.Panel2.ResumeLayout(false);
      this.vSplitContainerMain.ResumeLayout(false);
      this.vSplitContainerCde.Panel1.ResumeLayout(false);
      this.vSplitContainerCde.Panel2.ResumeLayout(false);
      this.vSplitContainerCde.ResumeLayout(false);
      this.vSplitContainerColisRegl.Panel1.ResumeLayout(false);
      this.vSplitContainerColisRegl.Panel2.ResumeLayout(false);
      this.vSplitContainerColisRegl.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion
        #endregion
	}
}
