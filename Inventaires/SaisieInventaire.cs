/*
 * Lets a user work on one inventory from a single window. browseListArticle lists the models
 * (critmods) in the inventory, and the choice made there drives the photo slideshow and two
 * ListeSaisieDirecte grids: listeSaisieDirecte1 edits counted quantities (QSI) and
 * listeSaisieDirecte2 edits adjustments (QSA). Before the reference, the lower tab or the window
 * changes, the user is asked whether to save each grid's unsaved edits. Saving counts sends
 * per-store InvCode jobs to the replicator against a barcode file that
 * LookOrCreateFichierInventaire finds or creates. Saving adjustments goes through SaveAjustCrit,
 * which writes stock movements grouped under the inventory's Ajust_NoEntMulti. The remaining
 * handlers open side windows (preparation, barcode entry, deferred update, markdowns, auto
 * adjustments, reports) and refresh the stats and grids when those windows hand control back.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DalvaFen;
using TelleLio.Lieur;
using System.Collections.Generic;
using RepGestionBase;
using Browse;
using RepGestionBase.Replication;
using Listes;
using MelnoBex;
using MelnoBex.Templates;
using Filters.Extractor;
using ExtractionWindow;
using Parametre;
using DesignProgress;
using SqlPhotosCollection;
using SqlPhotosCollection.MiniPhoto;
using norteRo.Utilitaire.Inventaires;
using GestionBase;
using TemplateObjet;
using RepGestionSQL;
using RepClient;
using logger;
using norteRo;
using System.Threading;
using LienSGBDM;
using IOLicence;
using GestionBase.ClassWrite;
using NetworkLayer.Comm;
using System.Drawing;
using LoadResources;
using RepPriorities = DalvaFen.Constantes.RepPriorities;
using JobTypes = DalvaFen.Constantes.JobTypes;

namespace Inventaires
{
	/// <summary>
	/// Description résumée de SaisieInventaire.
	/// </summary>
	internal class SaisieInventaire : ObnoTor.VForm, IFormLier
	{
		private const int _FichierCodeBarreMaxDetParInstructions = 50;

		#region Composants de l'utilisateur
		private VButtonTemplate		vButtonTemplateClose;
		private VSplitContainer		vSplitContainer1;
		private VTabControl			vTabControl1;
		private VTabControl			vTabControl2;
		private VTabPage			vTabPageByDefault;
		private VTabPage			vTabPageByRFS;
		private VTabPage			vTabPageStats;
		private VTabPage			vTabPageSaisie;
		private Browse.Browse		browseListArticle;
		private Browse.Browse		browseStatsPerMag;
		private VButton vButtonPrepa;
		private VButton vButtonSaisie;
		private VButton vButtonAjust;
		private VButton vButtonEditions;
		private VTabPage vTabPageByModele;
		private VTabPage vTabPageByMarque;
		private BrowseColumnHeader bModele;
		private BrowseColumnHeader bNiveau1;
		private BrowseColumnHeader bNiveau2;
		private BrowseColumnHeader bNiveau3;
		private BrowseColumnHeader bNiveau4;
		private BrowseColumnHeader bRfs;
		private BrowseColumnHeader bMarque;
		private BrowseColumnHeader bModLib;
		private BrowseColumnHeader bCritLib;
		private BrowseColumnHeader bCollect;
		private BrowseColumnHeader bSaison;
		private BrowseColumnHeader bDateLiv;
		private BrowseColumnHeader bCategorie1;
		private BrowseColumnHeader bCategorie2;
		private BrowseColumnHeader bCategorie3;
		private BrowseColumnHeader bCategorie4;
		private VSplitContainer vSplitContainer3;
		private DiaporamaModele diaporamaModele1;
		private BrowseColumnHeader browseColumnHeaderMagasin;
		private BrowseColumnHeader browseColumnHeaderSociete;
		private BrowseColumnHeader browseColumnHeaderStock;
		private BrowseColumnHeader browseColumnHeaderInvent;
		private BrowseColumnHeader browseColumnHeaderDiff;
		private BrowseColumnHeader browseColumnHeaderPStock;
		private BrowseColumnHeader browseColumnHeaderPInvent;
		private BrowseColumnHeader browseColumnHeaderPDiff;
		private VButton vButtonDecote;
		private VButton vButtonCloture;
		private BrowseColumnHeader browseColumnHeaderDecote;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private BStyle bStyle3;
		private VContextMenu vContextMenuSaisie;
		private VMenuItem menuItem1;
		private VMenuItem menuItem2;
		private VContextMenu vContextMenuEditions;
		private VMenuItem menuItemVal;
		private VMenuItem menuItemDemarque;
		private VMenuItem menuItemDiff;
		private VTabPage vTabPageAjust;
		private ListeSaisieDirecte listeSaisieDirecte1;
		private ListeSaisieDirecte listeSaisieDirecte2;
		private LectureCodeBarres.ControlCode controlCode1;
		private VLabel vLabel1;
		private LienSGBDM.UIs.FileSchema fcode;

		#endregion

		/// <summary>
		/// Set only by the constructor that takes an Inventaire. After the parameterless
		/// constructor it stays null, yet most handlers dereference it, so that constructor alone
		/// is not enough for a usable window.
		/// </summary>
		public readonly Inventaire Inventaire = null;

		private GenericLieurFiche _GenericLieurFiche = null;
		private string _MonnaieDefaut = "";
		/// <summary>
		/// Stays true except while NavNext/NavPrevious move the selection. Those handlers set it to
		/// false, so browseListArticle_SelectedIndexChanged passes true as the second argument of
		/// ChangeCritmod/SauveAndLoad; the handler then resets it to true.
		/// </summary>
		private bool _UserIndexChange = true;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Builds the controls first, because every following line configures designer-created
		/// columns and lists.
		/// </summary>
		public SaisieInventaire()
		{
			InitializeComponent();

			// Forces each article-list column to a fixed header type, with an empty table alias.
			Browse.AutoFormat.ForceFormat(bRfs, Browse.FormatHeaderType.Sous_famille, "");
			Browse.AutoFormat.ForceFormat(bSaison, Browse.FormatHeaderType.Saison, "");
			Browse.AutoFormat.ForceFormat(bNiveau1, Browse.FormatHeaderType.Niveau1, "");
			Browse.AutoFormat.ForceFormat(bNiveau2, Browse.FormatHeaderType.Niveau2, "");
			Browse.AutoFormat.ForceFormat(bNiveau3, Browse.FormatHeaderType.Niveau3, "");
			Browse.AutoFormat.ForceFormat(bNiveau4, Browse.FormatHeaderType.Niveau4, "");
			Browse.AutoFormat.ForceFormat(bCategorie1, Browse.FormatHeaderType.Categorie1, "");
			Browse.AutoFormat.ForceFormat(bCategorie2, Browse.FormatHeaderType.Categorie2, "");
			Browse.AutoFormat.ForceFormat(bCategorie3, Browse.FormatHeaderType.Categorie3, "");
			Browse.AutoFormat.ForceFormat(bCategorie4, Browse.FormatHeaderType.Categorie4, "");
			Browse.AutoFormat.ForceFormat(bModLib, Browse.FormatHeaderType.Modele, "");
			Browse.AutoFormat.ForceFormat(bCritLib, Browse.FormatHeaderType.Critere, "");
			Browse.AutoFormat.ForceFormat(bCollect, Browse.FormatHeaderType.Collection, "");
			Browse.AutoFormat.ForceFormat(bMarque, Browse.FormatHeaderType.Marque, "");
			Browse.AutoFormat.ForceFormat(bModele, Browse.FormatHeaderType.Code_Modele, "");

			// The stats columns get the "mag" alias, which is the alias browseStatsPerMag gives
			// the magasin table in its SqlAddTable join.
			Browse.AutoFormat.ForceFormat(browseColumnHeaderMagasin, Browse.FormatHeaderType.Magasin, "mag");
			Browse.AutoFormat.ForceFormat(browseColumnHeaderPStock, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
			Browse.AutoFormat.ForceFormat(browseColumnHeaderPInvent, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
			Browse.AutoFormat.ForceFormat(browseColumnHeaderPDiff, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");

			// Users without the PaFicheST right (purchase prices) never see the value columns.
			if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.PaFicheST)) {
				// The three hidden columns are the ones that multiply quantities by ia.pamp; the
				// plain quantity columns stay visible to everyone.
				browseColumnHeaderPStock.NonVisible = true;
				browseColumnHeaderPInvent.NonVisible = true;
				browseColumnHeaderPDiff.NonVisible = true;
			}

			// The GenericLieurFiche is attached to the article list once, right after the controls
			// exist.
			_GenericLieurFiche = new GenericLieurFiche(browseListArticle);

			// The Closing handler is subscribed here so every construction path gets it, including
			// the one that chains through this().
			Closing += new CancelEventHandler(SaisieInventaire_Closing);

			_MonnaieDefaut = CurrentUser.Params.Comportement.MonnaieDefaut;
		}

		/// <summary>
		/// Never sets e.Cancel, so the window always closes; answering No drops that grid's edits.
		/// </summary>
		private void SaisieInventaire_Closing(object sender, CancelEventArgs e) {
			// When the form closes, both the count list and the adjustment list are checked for unsaved data.
			if (listeSaisieDirecte1.NeedSaving() && MessageBox.Show(
				LoadPack.Translate("Vous avez saisi des données d'inventaire pour cette référence, souhaitez-vous les sauvegarder ?") ,
				LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes
			) {
				// Saved without a callback, since nothing needs reloading after the form has gone.
				listeSaisieDirecte1.Sauve();
			}
			if (listeSaisieDirecte2.NeedSaving() && MessageBox.Show(
				LoadPack.Translate("Vous avez saisi des données d'ajustement pour cette référence, souhaitez-vous les sauvegarder ?") ,
				LoadPack.Translate("Attention !"), MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes
			) {
				listeSaisieDirecte2.Sauve();
			}
		}

		/// <summary>
		/// Chains to the parameterless constructor, then binds the inventory. It has to run before
		/// the lists load, because the SQL filters below still hold a {0} placeholder.
		/// </summary>
		public SaisieInventaire(Inventaire Inventaire) : this()
		{
			this.Inventaire = Inventaire;

			listeSaisieDirecte1.Inventaire = this.Inventaire;
			listeSaisieDirecte2.Inventaire = this.Inventaire;
			// Only the second grid loads adjustment data, which is what makes it the adjustment
			// editor.
			listeSaisieDirecte2.LoadAjust = true;

			// The designer filter "i.no_invent = '{0}'" becomes, for inventory INV1, "i.no_invent
			// = 'INV1'", with AddSlash escaping the value. A second format call would find no
			// placeholder left.
			browseListArticle.SqlAddWhere = string.Format(browseListArticle.SqlAddWhere, StringSQL.AddSlash(this.Inventaire.NoInvent));
			browseStatsPerMag.SqlAddWhere = string.Format(browseStatsPerMag.SqlAddWhere, StringSQL.AddSlash(this.Inventaire.NoInvent));

			Text = LoadPack.StringFormat("Modification de l'inventaire «{0}»", Inventaire.Name);

			// A committed inventory becomes read-only here: the editing buttons are disabled and
			// the direct-entry tab is removed. The Editions button and the adjustment tab stay.
			if (Inventaire.State == InventaireStates.COMMITED) {
				vButtonAjust.Enabled = false;
				vButtonCloture.Enabled = false;
				vButtonDecote.Enabled = false;
				vButtonPrepa.Enabled =  false;
				vButtonSaisie.Enabled = false;
				vTabControl2.TabPages.Remove(vTabPageSaisie);
			}

		}

		private void vButtonTemplateClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Fonctionnement de la gestion d'écran

		/// <summary>
		/// Passed to Sauve as a ParameterizedThreadStart so that the reload runs after the save;
		/// the argument is ignored.
		/// </summary>
		private void reloadListeSaisie(object argNull) {
			listeSaisieDirecte1.Reload();
		}

		private void reloadListeAjust(object argNull) {
			listeSaisieDirecte2.Reload();
		}

		/// <summary>
		/// The Stats tab regenerates its list each time it is shown. For the other two tabs, any
		/// unsaved edits in the grid being left are offered for saving first.
		/// </summary>
		private void vTabControl2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (vTabControl2.SelectedTab == vTabPageStats) {
				browseStatsPerMag.GeneListe();
			} else {
				string NoCritmod= listeSaisieDirecte1.NoCritmod;
				// With Yes, the count grid saves and the adjustment grid reloads through the
				// callback, so it shows quantities written by that save. With No, the adjustment
				// grid reloads at once, and the count edits stay pending in grid 1.
				if (vTabControl2.SelectedTab == vTabPageAjust && listeSaisieDirecte1.NeedSaving()) {
					if (MessageBox.Show(LoadPack.Translate("Vous avez saisi des données d'inventaire pour cette référence, souhaitez-vous les sauvegarder ?") , LoadPack.Translate("Attention !") , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes) {
						listeSaisieDirecte1.Sauve(new ParameterizedThreadStart(this.reloadListeAjust) , null);
					} else
						listeSaisieDirecte2.Reload();
				} else if (vTabControl2.SelectedTab == vTabPageSaisie && listeSaisieDirecte2.NeedSaving()) {
					if (MessageBox.Show(LoadPack.Translate("Vous avez saisi des données d'ajustement pour cette référence, souhaitez-vous les sauvegarder ?") , LoadPack.Translate("Attention !") , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes) {
						listeSaisieDirecte2.Sauve(new ParameterizedThreadStart(this.reloadListeSaisie) , null);
					} else
						listeSaisieDirecte1.Reload();
				}
			}
		}

		/// <summary>
		/// A single article list is shared by four tabs, so the list is moved into whichever page
		/// is now selected.
		/// </summary>
		private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			vTabControl1.SelectedTab.Controls.Add(browseListArticle);

			// For the grouped tabs, every column loses its image and goes back to its designer
			// position before the grouping columns are marked.
			if (vTabControl1.SelectedTab != vTabPageByDefault) {
				for(int i = 0 ; i < browseListArticle.Columns.Count ; i++) {
					browseListArticle.Columns[i].ImageIndex = -1;
					browseListArticle.Columns[i].PosIndex = browseListArticle.Columns[i].Index;
				}
			}

			// bModele is already first in the designer column order, so unlike the other two cases
			// this one moves no column to position 0.
			if (vTabControl1.SelectedTab == vTabPageByModele) {
				bModele.ImageIndex = 0;
				bMarque.ImageIndex = 0;

				if (bModele.IsCacher()) bModele.Montrer();
				if (bMarque.IsCacher()) bMarque.Montrer();
			} else if (vTabControl1.SelectedTab == vTabPageByMarque) {
				bMarque.ImageIndex = 0;
				bRfs.ImageIndex = 0;

				if (bRfs.IsCacher()) bRfs.Montrer();
				if (bMarque.IsCacher()) bMarque.Montrer();

				bMarque.PosIndex = 0;
			} else if (vTabControl1.SelectedTab == vTabPageByRFS) {
				bMarque.ImageIndex = 0;
				bRfs.ImageIndex = 0;

				if (bRfs.IsCacher()) bRfs.Montrer();
				if (bMarque.IsCacher()) bMarque.Montrer();

				bRfs.PosIndex = 0;
			}

			// Re-sorts with the default order and redraws, so the new grouping takes effect.
			browseListArticle.OrderList(null);
			browseListArticle.RefreshColumns();
		}

		#endregion

		/// <summary>
		/// The reference field is _view_critere.no_critmod (SqlChampDeReference), so NoCritmod
		/// identifies the selected model criterion.
		/// </summary>
		private void browseListArticle_SelectedIndexChanged(object sender, EventArgs e) 
		{
			if (browseListArticle.SelectValide()) {
				string NoCritmod = browseListArticle.GetChampDeReference(browseListArticle.Selected).ToString();

				// Each grid is handled on its own. Yes saves the old reference and then loads the
				// new one; No loads the new one and drops the edits.
				if (listeSaisieDirecte1.NeedSaving()) {
					if (MessageBox.Show(LoadPack.Translate("Vous avez saisi des données d'inventaire pour cette référence, souhaitez-vous les sauvegarder ?") , LoadPack.Translate("Attention !") , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes) {
						listeSaisieDirecte1.SauveAndLoad(NoCritmod, !_UserIndexChange);
					} else
                        listeSaisieDirecte1.ChangeCritmod(NoCritmod, !_UserIndexChange);
                } else
                    listeSaisieDirecte1.ChangeCritmod(NoCritmod, !_UserIndexChange);

				if (listeSaisieDirecte2.NeedSaving()) {
					if (MessageBox.Show(LoadPack.Translate("Vous avez saisi des données d'ajustement pour cette référence, souhaitez-vous les sauvegarder ?") , LoadPack.Translate("Attention !") , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes) {
						listeSaisieDirecte2.SauveAndLoad(NoCritmod, !_UserIndexChange);
					} else
						listeSaisieDirecte2.ChangeCritmod(NoCritmod, !_UserIndexChange);
				} else
					listeSaisieDirecte2.ChangeCritmod(NoCritmod, !_UserIndexChange);

				// Custom data column 0 comes from the list's only extra selected column,
				// no_sequencephoto, which sets the slideshow; the critmod narrows it.
				diaporamaModele1.SetNoDiaporama(browseListArticle.GetCustomData(browseListArticle.Selected, 0).ToString());
				diaporamaModele1.SetCritmodReference(NoCritmod);
			}
			// Reset even when the selection was not valid, so a following user click counts as a
			// user change again.
			_UserIndexChange = true;
		}

		#region Traitment des menus

		private void vButtonSaisie_Click(object sender, EventArgs e) 
		{
			// The menu opens at the top-left corner of the button that was clicked.
			vContextMenuSaisie.Show(sender as Control, new System.Drawing.Point(0, 0));
		}

		private void menuItem2_Click(object sender, EventArgs e)
		{
			MaJDiff();
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			SaisieCB();
		}

		/// <summary>
		/// The change to COMMITED is sent to the replicator with ClotureEnd as the completion
		/// callback, so the window stays open until the answer arrives.
		/// </summary>
		private void vButtonCloture_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(LoadPack.Translate("Une fois clôturé, l'inventaire ne pourra plus être complété ou modifié et les chiffres ne seront plus modifiables sans recommencer l'inventaire depuis le départ.") + "\n" +
											LoadPack.Translate("Etes-vous sûr de vouloir continuer ?") , LoadPack.Translate("Attention !") , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation ) == DialogResult.Yes) 
			{
				SGBDM.SendToReplicateur(this, LoadPack.Translate("Clôture de l'inventaire"), RepPriorities.INVENTAIRE,
					new SGBDM.SendToReplicateurEndOperationHandler(ClotureEnd),
					GestionBase.Update.InventChangeState(InventaireStates.COMMITED, Inventaire.NoInvent));
			}
		}

		/// <summary>
		/// Only an OK answer closes the window, with DialogResult OK and the inventory flagged as
		/// modified. Any other answer is logged and the window stays open.
		/// </summary>
		private void ClotureEnd(RepMessage msg) {
			if (msg.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
			{
				DialogResult = DialogResult.OK;
				Inventaire.HaveBeenModified = true;
				Close();
			}
			else
			{
				RensarenLogs.logs.AddError(new RepException(msg));
			}
		}

		/// <summary>
		/// When the preparation window returns control, this window closes instead of refreshing.
		/// </summary>
		private void vButtonPrepa_Click(object sender, EventArgs e)
		{
			Preparation window = new Preparation(Inventaire);
			window.ApresParentReactive += new System.EventHandler(this.prepa_ApresParentReactive);
			window.Owner = this;
			window.ShowOwned();
		}

		private void prepa_ApresParentReactive(object sender, System.EventArgs e) {
			Close();
		}

		/// <summary>
		/// When the markdown window returns control, only the per-store stats are regenerated.
		/// </summary>
		private void vButtonDecote_Click(object sender, EventArgs e)
		{
			SaisieDecote decoteWin = new SaisieDecote(Inventaire);
			decoteWin.Owner = this;
			decoteWin.ApresParentReactive += new System.EventHandler(this.decoteWin_ApresParentReactive);
			decoteWin.ShowOwned();
		}

		private void decoteWin_ApresParentReactive(object sender, System.EventArgs e) 
		{
			browseStatsPerMag.GeneListe();
		}

		#endregion

		/// <summary>
		/// This starts a chain. The user picks a store, a background job finds or creates the
		/// barcode file, the barcode entry window opens, and on its return MAJInventaire applies
		/// the file and the views refresh.
		/// </summary>
		private void SaisieCB()
		{
			AskMagasin askmag = new AskMagasin();
			askmag.ApresParentReactive += new System.EventHandler(this.askmag_ApresParentReactive);
			askmag.Owner = this;
			askmag.ShowOwned();
		}

		private void askmag_ApresParentReactive( object sender, System.EventArgs e)
		{
			// A cancelled store choice ends the chain here.
			if (((Form)sender).DialogResult == DialogResult.OK) {
				SaisieCodeBarres.Inventaire.DatasInv datas = new SaisieCodeBarres.Inventaire.DatasInv();

				datas.No_Magasin = ((AskMagasin)sender).No_Magasin;
				datas.No_Inventaire = this.Inventaire.NoInvent;
				datas.Libelle = this.Inventaire.Name;
				Traitment recherche = new Traitment();
				recherche.Title = LoadPack.Translate("Création du fichier de code barres");
				recherche.ContextData = datas;
				recherche.TraitmentProc += new Traitment.TraitmentEventHandler(this.rechercheFichSaisie_TraitmentProc);
				recherche.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.rechercheFichSaisie_TraitmentComplete);
 				// BeginExecute runs rechercheFichSaisie_TraitmentProc with this form as owner,
 				// then raises TraitmentComplete.
 				recherche.BeginExecute(this);									
			}
		}

		/// <summary>
		/// Reads the DatasInv that the proc put in ContextReturnData. When the proc failed (Error
		/// not null), no window opens and ExceptionHandled is left unchanged.
		/// </summary>
		private void rechercheFichSaisie_TraitmentComplete(Traitment Source , System.Exception Error , ref bool ExceptionHandled)
		{
			SaisieCodeBarres.Inventaire.DatasInv datas = (SaisieCodeBarres.Inventaire.DatasInv) Source.ContextReturnData;
			if (Error == null) {
				SaisieCodeBarres.Inventaire.SaisieInventaire fenetre = new SaisieCodeBarres.Inventaire.SaisieInventaire(datas);
				fenetre.Owner = this;
				fenetre.ApresParentReactive += new System.EventHandler(this.saisieCBInventaire_ApresParentReactive);
				fenetre.ShowOwned();
			}
		}

		/// <summary>
		/// Applies the barcode file chosen or filled in that window, using its NoEntInvBar.
		/// </summary>
		private void saisieCBInventaire_ApresParentReactive(object sender, System.EventArgs e)
		{
			SaisieCodeBarres.MajBar.MAJInventaire maj = new SaisieCodeBarres.MajBar.MAJInventaire();
			maj.TraitmentCompleteEventHandler += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.maj_TraitmentCompleteEventHandler);
			maj.Run(this.FindForm(), ((SaisieCodeBarres.Inventaire.SaisieInventaire)sender).NoEntInvBar, false);
		}

		/// <summary>
		/// After the update, both grids reload on the critmod currently shown in grid 1; grid 2
		/// also takes grid 1's NoCritmod.
		/// </summary>
		private void maj_TraitmentCompleteEventHandler(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled) 
		{
			browseStatsPerMag.GeneListe();
			listeSaisieDirecte1.ChangeCritmod(listeSaisieDirecte1.NoCritmod, true);
			listeSaisieDirecte2.ChangeCritmod(listeSaisieDirecte1.NoCritmod, false);
		}

		/// <summary>
		/// Runs inside the Traitment. The file id is stored in datas.Reference and handed to the
		/// completion handler through ContextReturnData.
		/// </summary>
		private void rechercheFichSaisie_TraitmentProc(DesignProgress.Traitment Source , TemplateObjet.ProgressStats Stats)
		{
			SaisieCodeBarres.Inventaire.DatasInv datas = (SaisieCodeBarres.Inventaire.DatasInv) Source.ContextData;

			datas.Reference = LookOrCreateFichierInventaire(Source, datas.No_Inventaire, datas.Libelle, datas.No_Magasin);	
			Source.ContextReturnData = datas;
		}

		/// <summary>Recherche sur le serveur s'il connais le fichier de l'inventaire indiquer</summary>
		/// <param name="OperationTraitment">Traitment en cours</param>
		/// <param name="No_Invent">Numéro de l'inventaire</param>
		/// <param name="No_Magasin">Numéro de magasin</param>
		/// <returns>no_entinvbar du fichier</returns>
		private string LookOrCreateFichierInventaire(TemplateObjet.ProgressTraitment OperationTraitment, string No_Invent, string LibelleInvent, string No_Magasin) {
			// Looks for a non-quarantined file matching inventory, store and lowercased label,
			// newest first. directReader_DatasTraitment keeps only the first row.
			SQLDirectReader readEntInvBar = new SQLDirectReader(SGBDM.ListeConnexions , "SELECT no_entinvbar FROM entinvbar " +
				"WHERE no_invent = '" + StringSQL.AddSlash(No_Invent) + "' AND no_magasin = '" + StringSQL.AddSlash(No_Magasin) + "' AND libelle = '" + StringSQL.AddSlash(LibelleInvent.ToLower()) + "' AND quarantaine = '0' ORDER BY date DESC");
			readEntInvBar.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.directReader_DatasTraitment);
			readEntInvBar.Execute(OperationTraitment);

			// No row found: the file is created through a replicator job aimed at that single
			// store, with the job type chosen by the inventory's Private flag.
			if (readEntInvBar.ContextReturnData == null) {
				// On le créer.
				RepJob job = new RepJob(GestionBase.Add.EntInvBar(LibelleInvent, No_Invent, No_Magasin, DateTime.Now, "", 0));
				job.Priority = RepPriorities.INVENTAIRE; job.No_Magasins = new string[]{No_Magasin};
				if (Inventaire.Private) job.JobType = JobTypes.TempInventairePrivate; else job.JobType = JobTypes.TempInventaire; // inventaire 
				RepMessage msg = SGBDM.SendToReplicateur(OperationTraitment, job);
				if (msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					throw new RepException(msg);
				
				// The new entinvbar id is read from the XML NoReturns carried in msg.StrErr. A
				// non-OK answer throws instead, which reaches the caller's Traitment as its Error.
				return TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(msg.StrErr).ReturnNo_Interne("entinvbar");
			} else
				return (string) readEntInvBar.ContextReturnData;
		}

		/// <summary>
		/// The result starts as null so that "no row" is detectable. The break keeps at most one
		/// value, the newest given the ORDER BY date DESC.
		/// </summary>
		private void directReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Reader.ContextReturnData = null;
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);							
				break;
			}
		}

		
		/// <summary>
		/// Opens the list of barcode files for this inventory with its selection button enabled.
		/// When it returns, the stats and both grids refresh.
		/// </summary>
		private void MaJDiff() 
		{
			SaisieCodeBarres.ListeSaisieInv listeInventaire = new SaisieCodeBarres.ListeSaisieInv();
			listeInventaire.NoInvent = Inventaire.NoInvent;
			listeInventaire.InvSelectionButton = true;
			listeInventaire.Owner = this;
			listeInventaire.ApresParentReactive += new System.EventHandler(this.listeInv_ApresParentReactive);
			listeInventaire.ShowOwned();
		}

		private void listeInv_ApresParentReactive(object sender, System.EventArgs e)
		{
			browseStatsPerMag.GeneListe();
            listeSaisieDirecte1.ChangeCritmod(listeSaisieDirecte1.NoCritmod, true);
            listeSaisieDirecte2.ChangeCritmod(listeSaisieDirecte1.NoCritmod, false);
        }

		/// <summary>
		/// Builds the XML filter handed to the reports. It starts from the invent table, excludes
		/// every inventory and then includes only this one, and sets the quarantine state to Only.
		/// </summary>
		private string GetFilterForThisInvent() 
		{
            FrontEndFilterComponent filtre = new FrontEndFilterComponent();

			filtre.FilterQuery("FROM invent");
			Filter f = filtre.RAWFilter.GetOrCreateFilter("Invent");
			f.ExcludeAll();
            f.Datas[Inventaire.NoInvent] = Filter.FilterMode.Include;
			filtre.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Only;

			filtre.Invalidate();

			return filtre.XMLFilter;
		}

		private void vButtonEditions_Click(object sender, EventArgs e)
		{
			vContextMenuEditions.Show(vButtonEditions, new System.Drawing.Point(0, 0));
		}
		
		/// <summary>
		/// Each of the three report items opens a fixed report id with this inventory's filter.
		/// rb_AfterFirstReportLoad then adds the inventory name to the title.
		/// </summary>
		private void menuItemDiff_Click(object sender, EventArgs e)
		{
			MReportDesigner.UI.Manager.ReportBuilder rb = new MReportDesigner.UI.Manager.ReportBuilder("{f5dda2eb-b5fc-4101-8da8-3014c64bc354}" , GetFilterForThisInvent(), true );
			rb.AfterFirstReportLoad += new MReportDesigner.UI.Manager.ReportBuilder.AfterFirstReportLoadEventHandler(this.rb_AfterFirstReportLoad);
			rb.ShowOwned(this);
		}

		private void menuItemVal_Click(object sender, EventArgs e)
		{
			MReportDesigner.UI.Manager.ReportBuilder rb = new MReportDesigner.UI.Manager.ReportBuilder("{b57326c2-a3bd-4dfc-a9f4-8c4b1e4b9669}" , GetFilterForThisInvent(), true );
			rb.AfterFirstReportLoad += new MReportDesigner.UI.Manager.ReportBuilder.AfterFirstReportLoadEventHandler(this.rb_AfterFirstReportLoad);
			rb.ShowOwned(this);
		}
		
		private void menuItemDemarque_Click(object sender, EventArgs e)
		{
			MReportDesigner.UI.Manager.ReportBuilder rb = new MReportDesigner.UI.Manager.ReportBuilder("{9e4934ac-45ce-416c-a397-17a617181e48}" , GetFilterForThisInvent(), true );
			rb.AfterFirstReportLoad += new MReportDesigner.UI.Manager.ReportBuilder.AfterFirstReportLoadEventHandler(this.rb_AfterFirstReportLoad);
			rb.ShowOwned(this);
		}

		/// <summary>
		/// Appends the name on a new line after the report's existing title.
		/// </summary>
		private void rb_AfterFirstReportLoad(MReportDesigner.UI.Manager.ReportBuilder Source, MReportDesigner.UI.Manager.ReportBuilder.AfterFirstReportLoadEventArgs e) 
		{
			e.Report.Parametres.Title.Append("\n" + Inventaire.Name);
		}

		#region Gestion ListSaisieDirecte
		
		
		/// <summary>
		/// Adds two child rows under each store line: stock quantity (QSR) and counted quantity
		/// (QSI). Column 0 holds the label, column 1 the total, and each column from 2 on whose Tag
		/// is set holds the grid position of a size.
		/// </summary>
		private void listeSaisieDirecte1_ConstructMagLine(ListeSaisieDirecte List, ListeSaisieDirecte.ConstructMagLineEventArgs Args) {
			int oldLength = Args.LigneMagasin.data.Length;
			BListViewItem qs = new BListViewItem(oldLength);
			BListViewItem qi = new BListViewItem(oldLength);
			qs.data[0].donnee = LoadPack.Translate("Quantité en stock");
			qs.data[0].Apparence = 3;
			qi.data[0].donnee = LoadPack.Translate("Quantité inventoriée");
			qs.data[1].Apparence = 3;
			qi.data[1].Apparence = 2;
			qi.Tag = true;

			int phyTotal = 0, mivalTotal = 0;

			// Columns without a Tag are skipped, so their cells keep the default values of the new
			// rows.
			for(int i = 2 ; i < oldLength ; i++) 
				if (Args.TreeListView.Columns[i].Tag != null) {
					int position = (int)(Args.TreeListView.Columns[i].Tag);
					ListeSaisieDirecte.SaisieDirecteInfos infos = null;
					if (Args.InfosMagasin.Datas.ContainsKey(position)) {
						infos = Args.InfosMagasin.Datas[position];
					} else if (Args.Saisies.CodesBarres.ContainsKey(position)) {
						infos = new ListeSaisieDirecte.SaisieDirecteInfos(Args.InfosMagasin);
						infos.Code_barres = Args.Saisies.CodesBarres[position];
						infos.No_Article = "";
						infos.No_Magasin = Args.InfosMagasin.No_Magasin;
						infos.PositionGrilleTaille = position;
						infos.QSI = 0;
						infos.QSR = 0;
					}
					qs.data[i].Apparence = 4;

					if (infos != null) {
						qi.data[i].donnee = infos.QSI;
						qs.data[i].donnee = infos.QSR;
						mivalTotal += infos.QSI;
						phyTotal += infos.QSR;
						// The cell Tag carries the infos, which SelectToEdit/ValideEdit receive as
						// Args.Infos.
						qi.data[i].Tag = infos;
					} else {
						qi.data[i].donnee = 0;
						qs.data[i].donnee = 0;
						qi.data[i].Tag = null;
					}
				}
			// Totals are sums over the sized cells. For example, QSR 3 and 2 with QSI 1 and 2 give
			// 5 in stock and 3 counted.
			qs.data[1].donnee = phyTotal;
			qi.data[1].donnee = mivalTotal;
			Args.TreeListView.Items.AddTree(qs, Args.LigneMagasin);
			Args.TreeListView.Items.AddTree(qi, Args.LigneMagasin);

		}

		/// <summary>
		/// The editor opens on the current counted quantity.
		/// </summary>
		private void listeSaisieDirecte1_SelectToEdit(ListeSaisieDirecte Liste, ListeSaisieDirecte.SelectToEditEventArgs Args)
		{
			Args.ProposeValue = Args.Infos.QSI;
		}

		/// <summary>
		/// A negative count is refused; 0 is accepted. An accepted value only changes QSI, and QSOI
		/// keeps the last saved value until Sauvegarde.
		/// </summary>
		private void listeSaisieDirecte1_ValideEdit(ListeSaisieDirecte Liste, ListeSaisieDirecte.ValideEditEventArgs Args)
		{
			if (Args.Value < 0) {
				Args.Valid = false;
			} else {
				Args.Valid = true;
				Args.Infos.QSI = Args.Value;
			}
		}

		/// <summary>
		/// Sends only the changes since the last save. For each infos where QSI differs from QSOI,
		/// an InvCode with the delta is queued for its store; QSOI 4 and QSI 6 send +2.
		/// </summary>
		private void listeSaisieDirecte1_Sauvegarde(ListeSaisieDirecte List, ListeSaisieDirecte.SauvegardeEventArgs Args)
		{
			Dictionary<string, string> listeEntInvBar = new Dictionary<string, string>();
			Dictionary<string, Instructions> Instructions = new Dictionary<string, Instructions>();
			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Args.Saisies) {
				if (infos.QSI != infos.QSOI) {
					// The barcode file is looked up or created at most once per store in each
					// save.
					if (!listeEntInvBar.ContainsKey(infos.No_Magasin))
						listeEntInvBar.Add(infos.No_Magasin, LookOrCreateFichierInventaire(Args.SavingTraitment, Inventaire.NoInvent, Inventaire.Name, infos.No_Magasin));
					if (!Instructions.ContainsKey(infos.No_Magasin))
						Instructions.Add(infos.No_Magasin, new Instructions());
					Instructions[infos.No_Magasin].Add(GestionBase.Add.InvCode(infos.Code_barres, infos.QSI - infos.QSOI, listeEntInvBar[infos.No_Magasin]));
				}
			}

			// One replicator job is sent per store, aimed at that store. A non-OK answer throws
			// before the baselines below are reset.
			foreach(KeyValuePair<string, Instructions> lstInstr in Instructions)
				if (lstInstr.Value.Count > 0) {
					RepJob job = new RepJob(lstInstr.Value);
					job.Priority = RepPriorities.INVENTAIRE; job.No_Magasins = new string[]{lstInstr.Key};
					if (Inventaire.Private) job.JobType = JobTypes.TempInventairePrivate; else job.JobType = JobTypes.TempInventaire;
					RepMessage msg = SGBDM.SendToReplicateur(Args.SavingTraitment, job);
					if (msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(msg);
				}

			// After every job is accepted, the counted values become the new baseline, so
			// AvantSauvegarde reports nothing more to save.
			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Args.Saisies) {
				infos.QSOI = infos.QSI;
			}

			// Sends MAJINVBAR <id> OFF for each file touched by this save; any non-OK answer
			// throws.
			foreach(string entinvbar in listeEntInvBar.Values) {
				RepMessage msg = SGBDM.Replicateur.Send(Args.SavingTraitment, TALDABEXPacket.BuildQuery("TRAITMENT", "MAJINVBAR " + entinvbar + " OFF"));
				if (msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					throw new RepException(msg);
			}

			Inventaire.HaveBeenModified = true;
		}

		/// <summary>
		/// Sets NeedSaving on the first changed count and stops. It never sets it back to false.
		/// </summary>
		private void listeSaisieDirecte1_AvantSauvegarde(ListeSaisieDirecte List, ListeSaisieDirecte.AvantSauvegardeEventArgs Args) 
		{
			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Args.Saisies) 
				if (infos.QSI != infos.QSOI) {
					Args.NeedSaving = true;
					return;
				}
		}

		/// <summary>
		/// Moves to the next model and wraps from the last to the first. With 5 items, Selected 4
		/// goes to 0.
		/// </summary>
		private void listeSaisieDirecte1_NavNext(object sender, System.EventArgs e) 
		{
			_UserIndexChange = false;
			if (browseListArticle.Selected < browseListArticle.Items.Count - 1) {
				browseListArticle.Selected++;
			} else
				browseListArticle.Selected = 0;
		}

		/// <summary>
		/// Moves to the previous model and wraps from 0 to Count - 1.
		/// </summary>
		private void listeSaisieDirecte1_NavPrevious(object sender, System.EventArgs e) 
		{
			_UserIndexChange = false;
			if (browseListArticle.Selected > 0) {
				browseListArticle.Selected--;
			} else
				browseListArticle.Selected = browseListArticle.Items.Count - 1;
		}

		/// <summary>
		/// Same check as for the count grid, comparing QSA with its saved baseline QSOA.
		/// </summary>
		private void listeSaisieDirecte2_AvantSauvegarde(ListeSaisieDirecte List, ListeSaisieDirecte.AvantSauvegardeEventArgs Args) 
		{
			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Args.Saisies) 
				if (infos.QSA != infos.QSOA) {
					Args.NeedSaving = true;
					return;
				}
		}

		/// <summary>
		/// Same wrap-around navigation as the count grid, so both grids browse the same model list.
		/// </summary>
		private void listeSaisieDirecte2_NavNext(object sender, System.EventArgs e) 
		{
			_UserIndexChange = false;
			if (browseListArticle.Selected < browseListArticle.Items.Count - 1) {
				browseListArticle.Selected++;
			} else
				browseListArticle.Selected = 0;
		}

		private void listeSaisieDirecte2_NavPrevious(object sender, System.EventArgs e) 
		{
			_UserIndexChange = false;
			if (browseListArticle.Selected > 0) {
				browseListArticle.Selected--;
			} else
				browseListArticle.Selected = browseListArticle.Items.Count - 1;
		}

		/// <summary>
		/// Adds five child rows under each store line, in this order: current stock, stock at the
		/// inventory date (QSB), counted (QSI), adjustment (QSA), difference. The adjustment row
		/// carries the infos in its cells.
		/// </summary>
		private void listeSaisieDirecte2_ConstructMagLine(ListeSaisieDirecte List, ListeSaisieDirecte.ConstructMagLineEventArgs Args) {
			int oldLength = Args.LigneMagasin.data.Length;
			BListViewItem qt = new BListViewItem(oldLength);
			BListViewItem qi = new BListViewItem(oldLength);
			BListViewItem qs = new BListViewItem(oldLength);
			BListViewItem qa = new BListViewItem(oldLength);
			BListViewItem qd = new BListViewItem(oldLength);

			qt.data[0].donnee = LoadPack.StringFormat("En stock au {0}", Inventaire.Date.ToShortDateString()) ;
			qt.data[0].Apparence = 3;
			qs.data[0].donnee = LoadPack.Translate("En stock actuellement");
			qs.data[0].Apparence = 3;
			qi.data[0].donnee = LoadPack.Translate("Quantité inventoriée");
			qt.data[1].Apparence = 3;
			qi.data[1].Apparence = 2;
			qa.data[0].donnee = LoadPack.Translate("Ajustement");
			qa.data[0].Apparence = 3;
			qa.data[1].Apparence = 3;
			qa.Tag = true;
			qd.data[0].donnee = LoadPack.Translate("Différence");
			qd.data[0].Apparence = 3;
			qd.data[1].Apparence = 3;

			int phyTotal = 0, mvteTotal = 0, phyAtDateTotal = 0, AjustTotal = 0, DifferenceTotal = 0;

			for(int i = 2 ; i < oldLength ; i++) 
				if (Args.TreeListView.Columns[i].Tag != null) {
					int position = (int)(Args.TreeListView.Columns[i].Tag);
					ListeSaisieDirecte.SaisieDirecteInfos infos = null;
					if (Args.InfosMagasin.Datas.ContainsKey(position)) {
						infos = Args.InfosMagasin.Datas[position];
					} else if (Args.Saisies.CodesBarres.ContainsKey(position)) {
						infos = new ListeSaisieDirecte.SaisieDirecteInfos(Args.InfosMagasin);
						infos.Code_barres = Args.Saisies.CodesBarres[position];
						infos.No_Article = "";
						infos.No_Magasin = Args.InfosMagasin.No_Magasin;
						infos.PositionGrilleTaille = position;
						infos.QSI = 0;
						infos.QSR = 0;
						infos.QSA = 0;
					}
					qt.data[i].Apparence = 4;

					if (infos != null) {
						// Difference = QSB - QSI + QSA. For example, QSB 10, QSI 8 and QSA -2 give
						// 0.
						int diff = infos.QSB - infos.QSI + infos.QSA;
						qs.data[i].donnee = infos.CurrentStock;
						qi.data[i].donnee = infos.QSI;
						qt.data[i].donnee = infos.QSB;
						qa.data[i].donnee = infos.QSA;
						qd.data[i].donnee = diff;

						phyTotal += infos.CurrentStock;
						mvteTotal += infos.QSI;
						phyAtDateTotal += infos.QSB;
						AjustTotal += infos.QSA;
						DifferenceTotal += diff;
						qa.data[i].Tag = infos;
					} else {
						qi.data[i].donnee = 0;
						qs.data[i].donnee = 0;
						qt.data[i].donnee = 0;
						qa.data[i].Tag = null;
					}
				}
			qt.data[1].donnee = phyAtDateTotal;
			qi.data[1].donnee = mvteTotal;
			qa.data[1].donnee = AjustTotal;
			qd.data[1].donnee = DifferenceTotal;

			qs.data[1].donnee = phyTotal;
			// The difference row is added right after the adjustment row.
			// listeSaisieDirecte2_ValideEdit relies on this order when it writes to IndexLigne +
			// 1.
			Args.TreeListView.Items.AddTree(qs, Args.LigneMagasin);
			Args.TreeListView.Items.AddTree(qt, Args.LigneMagasin);
			Args.TreeListView.Items.AddTree(qi, Args.LigneMagasin);
			Args.TreeListView.Items.AddTree(qa, Args.LigneMagasin);
			Args.TreeListView.Items.AddTree(qd, Args.LigneMagasin);
		}

		/// <summary>
		/// If the new adjustment would make QSB - QSI + value negative, the last saved QSOA is used
		/// instead. With QSB 5 and QSI 8, entering 2 gives -1, so the value reverts. The edit is
		/// always accepted.
		/// </summary>
		private void listeSaisieDirecte2_ValideEdit(ListeSaisieDirecte Liste, ListeSaisieDirecte.ValideEditEventArgs Args) 
		{
			if (Args.Infos.QSB - Args.Infos.QSI + Args.Value < 0) {
				Args.Value = Args.Infos.QSOA;
			}

			Args.Valid = true;
			Args.Infos.QSA = Args.Value;

			int colPSA = 0;
			// lignePS is the difference row that follows the edited adjustment row. Each of its
			// cells is recomputed from the infos held in the row above, and column 1 gets their
			// sum.
			int lignePS = Args.IndexLigne + 1;

			for(int i = 2 ; i < Args.TreeViewList.Columns.Count ; i++) 
				if (Args.TreeViewList.Items[lignePS - 1].data[i].Tag != null) {
					ListeSaisieDirecte.SaisieDirecteInfos info = (ListeSaisieDirecte.SaisieDirecteInfos) Args.TreeViewList.Items[lignePS - 1].data[i].Tag;
					int diff = info.QSB - info.QSI + info.QSA;
					Args.TreeViewList.Items[lignePS].data[i].donnee = diff;

					colPSA += diff;
				}
			Args.TreeViewList.Items[lignePS].data[1].donnee = colPSA;
		}

		/// <summary>
		/// The editor opens on the current adjustment.
		/// </summary>
		private void listeSaisieDirecte2_SelectToEdit(ListeSaisieDirecte Liste, ListeSaisieDirecte.SelectToEditEventArgs Args) 
		{
			Args.ProposeValue = Args.Infos.QSA;
		}
		
		/// <summary>
		/// Public and static, so it can run outside this form. The infos array should contain only
		/// the entries of NoCritmod. The three context values are read back by index in
		/// readall_RawTraitement, so their order must stay Inventaire, NoCritmod, Infos.
		/// </summary>
		public static void SaveAjustCrit(DesignProgress.Traitment SavingTraitment, Inventaire Inventaire, string NoCritmod, ListeSaisieDirecte.SaisieDirecteInfos[] Infos) {
			SQLDirectReader execute = new SQLDirectReader(SGBDM.ListeConnexions);
			execute.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readall_RawTraitement);
			execute.Execute(SavingTraitment, Inventaire, NoCritmod, Infos);
		}

		/// <summary>
		/// Turns adjustment deltas into stock movements. It reuses the headers of the inventory's
		/// existing movement group and creates missing headers, lines, details and articles, then
		/// sends the movements and the InvArticle quantity updates.
		/// </summary>
		private static void readall_RawTraitement(SQLDirectReader Reader) {
			Inventaire Inventaire = (Inventaire) Reader.ContextDatas[0];
			string NoCritmod = (string) Reader.ContextDatas[1];
			ListeSaisieDirecte.SaisieDirecteInfos[] Infos = (ListeSaisieDirecte.SaisieDirecteInfos[])Reader.ContextDatas[2];

			SModele modele = SModele.CreateModeleOnCritmod(NoCritmod, Reader);
			SCritMod critmod = null;
			TGrille_Taille grilleTaille = null;
			// Picks the SCritMod whose id matches NoCritmod among the model's critmods.
			foreach(SCritMod cm in modele.CritMods)
				if (cm.No_Interne == NoCritmod) {
					critmod = cm;
					break;
				}

			List<RArticle> newArticles = new List<RArticle>();
			TEntMvts Entetes = new TEntMvts();
			List<string> modified_EntMvt = new List<string>();
			Dictionary<string, TEntMvt> addedEntMvts = new Dictionary<string,TEntMvt>();
			Dictionary<string, TLigMvt> addedLigMvt = new Dictionary<string,TLigMvt>();

			// On recherche s'il existe des mouvements de même type
			if (Inventaire.Ajust_NoEntMulti != "") {
				Entetes.Traitment = Reader;
				Entetes.Read("entmvt.entmulti = '" + StringSQL.AddSlash(Inventaire.Ajust_NoEntMulti) + "'");
				Dictionary<string, TEntMvt> Mvts = new Dictionary<string,TEntMvt>();
				foreach(TEntMvt ent in Entetes) {
					Mvts.Add(ent.No_Interne, ent);
					if (!addedEntMvts.ContainsKey(ent.No_Magasin))
						addedEntMvts.Add(ent.No_Magasin, ent);
				}
				// The existing header ids are kept for the IN clause below; they are also where
				// new ids are added when the group is first created.
				modified_EntMvt.AddRange(Mvts.Keys);

				TLigMvts ligMvts = new TLigMvts();
				ligMvts.Traitment = Reader;
				ligMvts.Read("ligmvt.no_critmod = '" + StringSQL.AddSlash(NoCritmod) + "' AND ligmvt.no_entmvt IN (" + StringSQL.GenerationIN(modified_EntMvt) + ")");
				foreach(TLigMvt ligmvt in ligMvts) {
					ligmvt.SetCritMod(critmod);
					TEntMvt e = Mvts[ligmvt.No_Entmvt];

					e.LigMvts.Add(ligmvt);

					// Only the first line read for a store is reused for that store.
					if (!addedLigMvt.ContainsKey(e.No_Magasin))
						addedLigMvt.Add(e.No_Magasin, ligmvt);
					e.ForceNew();
				}
			}

			Dictionary<string, RepGestionBase.Replication.Instructions> listeLocalisationInstr = new Dictionary<string, RepGestionBase.Replication.Instructions>();
			
			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Infos) {
				if (infos.QSA != infos.QSOA) {
					// An existing InvArticle also gets its QSR raised by the same delta, queued
					// per store and sent after the movements.
					if (infos.No_InvArticle != "")
						// On met à jour la quantité.
					{
						if ( !listeLocalisationInstr.ContainsKey(infos.No_Magasin) )
							listeLocalisationInstr.Add(infos.No_Magasin, new RepGestionBase.Replication.Instructions() );
						listeLocalisationInstr[infos.No_Magasin].Add(
							GestionBase.Update.InvArticleAddQSRQty(infos.QSA - infos.QSOA, infos.No_InvArticle));
					}

					TLigMvt ligMvt;
					// The line and header for a store are created at most once per call, then
					// reused through addedLigMvt/addedEntMvts.
					if (addedLigMvt.ContainsKey(infos.No_Magasin))
						ligMvt = addedLigMvt[infos.No_Magasin];
					else {
						ligMvt = new TLigMvt();
						ligMvt.SetCritMod(critmod);

						// On lui en à pas, on va le créer :
						TEntMvt ent;
						// On regarde si l'on à pas déjà crée un mouvement pour ce magasin.
						if (addedEntMvts.ContainsKey(infos.No_Magasin))
							ent = addedEntMvts[infos.No_Magasin];
						else {
							// Pas encore de mouvement existant pour ce magasin, on en crée un.
							ent = new TEntMvt();
							// A new header joins the inventory's group (which may still be ""), is
							// dated on the inventory date and uses the user's default collection.
							ent.Entmulti = Inventaire.Ajust_NoEntMulti;
							ent.Flag_Type = TypeMvt.Inventaire;
							ent.MAJ = Convert.ToInt32(OpMaj.NonMisAJour);
							ent.Multi = true;
							ent.Date_Ent = Inventaire.Date;
							ent.No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;
							ent.No_Magasin = infos.No_Magasin;
							ent.No_Fournisseur = "%nil%";
							ent.Libelle = Inventaire.Name;

							addedEntMvts.Add(infos.No_Magasin, ent);
							Entetes.Add(ent);
						}

						ligMvt.No_Entmvt = ent.No_Interne;

						ent.LigMvts.Add(ligMvt);

						addedLigMvt.Add(infos.No_Magasin, ligMvt);
					}

					TDetMvt detMvt = null;
					// A detail is reused only when the article is known; an empty No_Article
					// always leads to a new detail and a new article.
					if (infos.No_Article != "") {
						foreach(TDetMvt det in ligMvt.DetMvts)
							if (det.No_Article == infos.No_Article) {
								detMvt = det;
								break;
							}
					}

					if (detMvt == null) {
						detMvt = new TDetMvt();
						if (infos.No_Article == "") {
							// The size grid is loaded lazily, at most once per call. The size
							// whose Ordre equals the grid position gives No_LibTaille.
							if (grilleTaille == null)
								grilleTaille = TGrille_Taille.CreateGrille_Taille(modele.No_Grille_Taille, Reader);

							foreach(TLibTaille libtaille in grilleTaille.LibTailles)
								if (libtaille.Ordre == infos.PositionGrilleTaille) {
									infos.No_LibTaille = libtaille.No_LibTaille;
									break;
								}
							RArticle newArticle = new RArticle();
							newArticle.No_Critmod = critmod.No_Interne;
							newArticle.No_LibTaille = infos.No_LibTaille;
							newArticle.No_Magasin = infos.No_Magasin;
							
							RepGestionBase.Replication.InstArticle.GuessPrice guess = new RepGestionBase.Replication.InstArticle.GuessPrice();
							// The prices are guessed from the critmod, store, size and currency;
							// when none is found, all three become 0.
							bool found = guess.FindPrice( Reader, 
								LienSGBDM.SGBDM.ListeConnexions, critmod.Pm, critmod.No_Interne, infos.No_Magasin, infos.No_LibTaille, infos.Entete.No_Monnaies, Parametre.CurrentUser.Params.Comportement.MonnaieDefaut, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
							if ( found ) {
								newArticle.PA = guess.PA;
								newArticle.PA_HC = guess.PCF;
								newArticle.PVA = guess.PVA;
							} else {
								newArticle.PA = 0;
								newArticle.PA_HC = 0;
								newArticle.PVA = 0;
							}

							// The chosen prices are copied back to infos so the detail below uses
							// the same values.
							infos.PA = newArticle.PA;
							infos.PA_HC = newArticle.PA_HC;
							infos.PV = newArticle.PVA;

							newArticles.Add(newArticle);
							detMvt.SetArticle(newArticle);
						}
						detMvt.No_LigMvt = ligMvt.No_Interne;
						detMvt.No_Article = infos.No_Article;
						detMvt.No_LibTaille = infos.No_LibTaille;
						detMvt.PA = infos.PA;
						detMvt.PA_HC = infos.PA_HC;
						detMvt.PV = infos.PV;
						detMvt.Taxe1 = infos.Entete.Taxe1;
						detMvt.Taxe2 = infos.Entete.Taxe2;
						ligMvt.DetMvts.Add(detMvt);
					}

					// Adds the delta since the last save. For example, QSOA 1 and QSA 4 add 3 to
					// Qt_Liv, on top of any quantity the detail already had.
					detMvt.Qt_Liv += infos.QSA - infos.QSOA;
				}
			}

			Instructions ins = new Instructions();

			// The write covers every header in Entetes, those read from the existing group as well
			// as those created here.
			ins.Add(Entetes.InstructionWrite());

			if (ins.Count > 0) {
				RepMessage msg = SGBDM.SendToReplicateur(Reader, RepPriorities.INVENTAIRE, ins);
				if ( msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK ) {
					throw new RepGestionBase.RepException( msg );
				}

				// The first save for this inventory has no group yet. modified_EntMvt is still
				// empty here, so it ends up holding only the new ids returned in msg.StrErr.
				if (Inventaire.Ajust_NoEntMulti == "") {

					modified_EntMvt.AddRange(TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(msg.StrErr).ReturnNo_Internes("entmvt"));

					SQLDirectReader getMustNoEntMvt = new SQLDirectReader(Reader.SQLConnection, "SELECT DISTINCT entmulti FROM entmvt WHERE no_entmvt IN (" + StringSQL.GenerationIN(modified_EntMvt) + ")");
					getMustNoEntMvt.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(lookNoEntMulti_DatasTraitment);
					getMustNoEntMvt.Execute(Reader);

					// The group id read back becomes the inventory's Ajust_NoEntMulti, so later
					// saves take the reuse branch above.
					Inventaire.Ajust_NoEntMulti = (string) getMustNoEntMvt.ContextReturnData;

					// The inventory is linked to the first of the returned movement ids.
					msg = SGBDM.SendToReplicateur(Reader, RepPriorities.INVENTAIRE, GestionBase.Update.InventChangeEntMvt(modified_EntMvt[0], Inventaire.NoInvent));
					if ( msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK )
						throw new RepGestionBase.RepException( msg );
				}
			}

			// One job per store for the InvArticle quantity updates, sent after the movements have
			// been written.
			foreach(KeyValuePair<string, Instructions> lstInstr in listeLocalisationInstr) {
				if (lstInstr.Value.Count > 0) {
					RepJob job = new RepJob(lstInstr.Value);
					job.Priority = RepPriorities.INVENTAIRE; job.No_Magasins = new string[]{lstInstr.Key};
					if (Inventaire.Private) job.JobType = JobTypes.TempInventairePrivate; else job.JobType = JobTypes.TempInventaire;
					RepMessage msg = SGBDM.SendToReplicateur(Reader, job);
					if ( msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK )
						throw new RepGestionBase.RepException( msg );
				}
			}
		}

		/// <summary>
		/// Starts at "" when there are no rows and goes through every row, so the last entmulti
		/// read wins.
		/// </summary>
		private static void lookNoEntMulti_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Reader.ContextReturnData = "";
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
			}
		}

		/// <summary>
		/// The QSOA baselines are reset only after SaveAjustCrit returns, so if it throws they stay
		/// as they were.
		/// </summary>
		private void listeSaisieDirecte2_Sauvegarde(ListeSaisieDirecte List, ListeSaisieDirecte.SauvegardeEventArgs Args)
		{
			SaveAjustCrit(Args.SavingTraitment, Inventaire, List.NoCritmod, Args.Saisies);

			foreach(ListeSaisieDirecte.SaisieDirecteInfos infos in Args.Saisies) 
				infos.QSOA = infos.QSA;
		}
		#endregion

		/// <summary>
		/// When the auto-adjustment window returns, the stats refresh and each grid reloads on its
		/// own NoCritmod.
		/// </summary>
		private void vButtonAjust_Click(object sender, EventArgs e)
		{
			AjustementsAuto ajustWin = new AjustementsAuto();
			ajustWin.Inventaire = Inventaire;
			ajustWin.ApresParentReactive += new System.EventHandler(this.ajust_auto_ApresParentReactive);
			ajustWin.ShowOwned(this);
		}

		private void ajust_auto_ApresParentReactive(object sender, System.EventArgs e) 
		{
			browseStatsPerMag.GeneListe();
            listeSaisieDirecte1.ChangeCritmod(listeSaisieDirecte1.NoCritmod, false);
            listeSaisieDirecte2.ChangeCritmod(listeSaisieDirecte2.NoCritmod, false);
		}

		/// <summary>
		/// If the scanned model is in the loaded list it is selected, which runs the usual
		/// selection handler. Otherwise the filter is reset and the list is regenerated positioned
		/// on that critmod.
		/// </summary>
		private void controlCode1_EvRechercheTerminee(object sender, LectureCodeBarres.EventArgsSelect e)
		{
			LectureCodeBarres.QueVeuxTu.RetourArticle retour = (LectureCodeBarres.QueVeuxTu.RetourArticle) e.Parametre;
			int index = browseListArticle.IndexReference(retour.No_CritMod);
			if (index < 0) {
				browseListArticle.CurrentFilter.ResetFilter();
				browseListArticle.UpdateForFilter();
				browseListArticle.ActiveFocus = true;
				browseListArticle.GeneListe(retour.No_CritMod);
			} else {
				browseListArticle.Selected = index;
				browseListArticle.Focus();
			}
		}

		public void SelectModele(string No_CritMod)
		{
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container only on an explicit Dispose, then lets the base form
			// dispose the rest.
			if( disposing )
			{
				if (components != null) 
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
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.bStyle3 = new Listes.BStyle();
			this.vButtonTemplateClose = new MelnoBex.Templates.VButtonTemplate();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.vSplitContainer3 = new MelnoBex.VSplitContainer();
			this.diaporamaModele1 = new SqlPhotosCollection.MiniPhoto.DiaporamaModele();
			this.vLabel1 = new MelnoBex.VLabel();
			this.controlCode1 = new LectureCodeBarres.ControlCode();
			this.fcode = new LienSGBDM.UIs.FileSchema(this.components);
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vTabPageByDefault = new MelnoBex.VTabPage();
			this.browseListArticle = new Browse.Browse();
			this.browseStatsPerMag = new Browse.Browse();
			this.browseColumnHeaderMagasin = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderSociete = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderStock = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderInvent = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderDiff = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPStock = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPInvent = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPDiff = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderDecote = new Browse.BrowseColumnHeader();
			this.bModele = new Browse.BrowseColumnHeader();
			this.bNiveau1 = new Browse.BrowseColumnHeader();
			this.bNiveau2 = new Browse.BrowseColumnHeader();
			this.bNiveau3 = new Browse.BrowseColumnHeader();
			this.bNiveau4 = new Browse.BrowseColumnHeader();
			this.bRfs = new Browse.BrowseColumnHeader();
			this.bCategorie1 = new Browse.BrowseColumnHeader();
			this.bCategorie2 = new Browse.BrowseColumnHeader();
			this.bCategorie3 = new Browse.BrowseColumnHeader();
			this.bCategorie4 = new Browse.BrowseColumnHeader();
			this.bMarque = new Browse.BrowseColumnHeader();
			this.bModLib = new Browse.BrowseColumnHeader();
			this.bCritLib = new Browse.BrowseColumnHeader();
			this.bCollect = new Browse.BrowseColumnHeader();
			this.bSaison = new Browse.BrowseColumnHeader();
			this.bDateLiv = new Browse.BrowseColumnHeader();
			this.vTabPageByModele = new MelnoBex.VTabPage();
			this.vTabPageByMarque = new MelnoBex.VTabPage();
			this.vTabPageByRFS = new MelnoBex.VTabPage();
			this.vTabControl2 = new MelnoBex.VTabControl();
			this.vTabPageStats = new MelnoBex.VTabPage();
			this.vTabPageSaisie = new MelnoBex.VTabPage();
			this.vTabPageAjust = new MelnoBex.VTabPage();
			this.vButtonPrepa = new MelnoBex.VButton();
			this.vButtonSaisie = new MelnoBex.VButton();
			this.vButtonAjust = new MelnoBex.VButton();
			this.vButtonEditions = new MelnoBex.VButton();
			this.vButtonDecote = new MelnoBex.VButton();
			this.vButtonCloture = new MelnoBex.VButton();
			this.vContextMenuSaisie = new MelnoBex.VContextMenu();
			this.menuItem1 = new MelnoBex.VMenuItem();
			this.menuItem2 = new MelnoBex.VMenuItem();
			this.vContextMenuEditions = new MelnoBex.VContextMenu();
			this.menuItemDiff = new MelnoBex.VMenuItem();
			this.menuItemVal = new MelnoBex.VMenuItem();
			this.menuItemDemarque = new MelnoBex.VMenuItem();
			this.listeSaisieDirecte1 = new ListeSaisieDirecte();
			this.listeSaisieDirecte2 = new ListeSaisieDirecte();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.vSplitContainer3.Panel1.SuspendLayout();
			this.vSplitContainer3.Panel2.SuspendLayout();
			this.vSplitContainer3.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.vTabPageByDefault.SuspendLayout();
			this.vTabControl2.SuspendLayout();
			this.vTabPageStats.SuspendLayout();
			this.vTabPageSaisie.SuspendLayout();
			this.vTabPageAjust.SuspendLayout();
			this.SuspendLayout();
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.EcritureStyleDefaut = false;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle3
			// 
			this.bStyle3.BackColor = System.Drawing.Color.White;
			this.bStyle3.CadreColor = System.Drawing.Color.Black;
			this.bStyle3.EcritureStyleDefaut = false;
			this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
			this.bStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle3.IconPackImg = null;
			this.bStyle3.IconSize = 32;
			this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vButtonTemplateClose
			// 
			this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateClose.IconSize = 32;
			this.vButtonTemplateClose.Image = null;
			this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
			this.vButtonTemplateClose.Location = new System.Drawing.Point(695, 478);
			this.vButtonTemplateClose.MultiLineLabel = true;
			this.vButtonTemplateClose.Name = "vButtonTemplateClose";
			this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateClose.TabIndex = 6;
			this.vButtonTemplateClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
			this.vButtonTemplateClose.UseVisualStyleBackColor = true;
			this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.BackgroundColorTitle = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.ColorSplitter = System.Drawing.SystemColors.GrayText;
			this.vSplitContainer1.ColorTitle = System.Drawing.SystemColors.ControlText;
			this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.vSplitContainer3);
			this.vSplitContainer1.Panel1.TipText = null;
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl2);
			this.vSplitContainer1.Panel2.TipText = null;
			this.vSplitContainer1.RGBColorSplitter = 128;
			this.vSplitContainer1.Size = new System.Drawing.Size(758, 460);
			this.vSplitContainer1.SplitterDistance = 226;
			this.vSplitContainer1.TabIndex = 1;
			this.vSplitContainer1.TabStop = false;
			// 
			// vSplitContainer3
			// 
			this.vSplitContainer3.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.BackgroundColorTitle = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.ColorSplitter = System.Drawing.SystemColors.GrayText;
			this.vSplitContainer3.ColorTitle = System.Drawing.SystemColors.ControlText;
			this.vSplitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer3.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer3.Name = "vSplitContainer3";
			// 
			// vSplitContainer3.Panel1
			// 
			this.vSplitContainer3.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.Panel1.Controls.Add(this.diaporamaModele1);
			this.vSplitContainer3.Panel1.TipText = null;
			// 
			// vSplitContainer3.Panel2
			// 
			this.vSplitContainer3.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer3.Panel2.Controls.Add(this.vLabel1);
			this.vSplitContainer3.Panel2.Controls.Add(this.controlCode1);
			this.vSplitContainer3.Panel2.Controls.Add(this.vTabControl1);
			this.vSplitContainer3.Panel2.TipText = null;
			this.vSplitContainer3.RGBColorSplitter = 128;
			this.vSplitContainer3.Size = new System.Drawing.Size(758, 226);
			this.vSplitContainer3.SplitterDistance = 190;
			this.vSplitContainer3.TabIndex = 1;
			this.vSplitContainer3.TabStop = false;
			// 
			// diaporamaModele1
			// 
			this.diaporamaModele1.AllowDrop = true;
			this.diaporamaModele1.BackColor = System.Drawing.SystemColors.Window;
			this.diaporamaModele1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diaporamaModele1.Location = new System.Drawing.Point(0, 0);
			this.diaporamaModele1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.Never;
			this.diaporamaModele1.Name = "diaporamaModele1";
			this.diaporamaModele1.PhotosSizeMax = 0;
			this.diaporamaModele1.Size = new System.Drawing.Size(190, 226);
			this.diaporamaModele1.SlideTime = 2000;
			this.diaporamaModele1.TabIndex = 0;
			this.diaporamaModele1.TitleDiaporamaByDefault = "Diaporama";
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(3, 205);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(139, 16);
			this.vLabel1.TabIndex = 2;
			this.vLabel1.Text = "Recherche par code barres :";
			// 
			// controlCode1
			// 
			this.controlCode1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.controlCode1.Champs = "code";
			this.controlCode1.FileSchema = this.fcode;
			this.controlCode1.ForceColor = false;
			this.controlCode1.KeepDisplay = false;
			this.controlCode1.Location = new System.Drawing.Point(148, 203);
			this.controlCode1.Name = "controlCode1";
			this.controlCode1.Size = new System.Drawing.Size(126, 20);
			this.controlCode1.SupportTransparency = false;
			this.controlCode1.TabIndex = 1;
			this.controlCode1.TextInterieur = "Rechercher par codes...";
			this.controlCode1.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
			this.controlCode1.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.controlCode1_EvRechercheTerminee);
			// 
			// fcode
			// 
			this.fcode.Table = "code";
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabPageByDefault);
			this.vTabControl1.Controls.Add(this.vTabPageByModele);
			this.vTabControl1.Controls.Add(this.vTabPageByMarque);
			this.vTabControl1.Controls.Add(this.vTabPageByRFS);
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(564, 197);
			this.vTabControl1.TabIndex = 0;
			this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
			// 
			// vTabPageByDefault
			// 
			this.vTabPageByDefault.Controls.Add(this.browseListArticle);
			this.vTabPageByDefault.Location = new System.Drawing.Point(4, 22);
			this.vTabPageByDefault.Name = "vTabPageByDefault";
			this.vTabPageByDefault.Size = new System.Drawing.Size(556, 171);
			this.vTabPageByDefault.TabIndex = 0;
			this.vTabPageByDefault.Text = "Par défaut";
			// 
			// browseListArticle
			// 
			this.browseListArticle.AllowDrop = true;
			this.browseListArticle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.browseListArticle.AutorisationDeModification = false;
			this.browseListArticle.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.browseListArticle.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseListArticle.BCreer = null;
			this.browseListArticle.BLien = this.browseStatsPerMag;
			this.browseListArticle.BModifier = null;
			this.browseListArticle.BSelect = null;
			this.browseListArticle.BSupprimer = null;
			this.browseListArticle.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseListArticle.ColorFondTotal = System.Drawing.Color.Wheat;
			this.browseListArticle.ColorGrille = System.Drawing.Color.LightGray;
			this.browseListArticle.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.browseListArticle.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseListArticle.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.browseListArticle.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseListArticle.Columns.AddRange(new Listes.BColumnHeader[] {
                                                                                    this.bModele,
                                                                                    this.bNiveau1,
                                                                                    this.bNiveau2,
                                                                                    this.bNiveau3,
                                                                                    this.bNiveau4,
                                                                                    this.bRfs,
                                                                                    this.bCategorie1,
                                                                                    this.bCategorie2,
                                                                                    this.bCategorie3,
                                                                                    this.bCategorie4,
                                                                                    this.bMarque,
                                                                                    this.bModLib,
                                                                                    this.bCritLib,
                                                                                    this.bCollect,
                                                                                    this.bSaison,
                                                                                    this.bDateLiv});
			this.browseListArticle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseListArticle.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseListArticle.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseListArticle.LinkedTabForms = null;
			this.browseListArticle.Location = new System.Drawing.Point(0, 0);
			this.browseListArticle.Metro = false;
			this.browseListArticle.MultiSelect = true;
			this.browseListArticle.Name = "browseListArticle";
			this.browseListArticle.SelectNiveauTree = 0;
			this.browseListArticle.Size = new System.Drawing.Size(556, 168);
			this.browseListArticle.SqlAddColSelect = "no_sequencephoto";
			this.browseListArticle.SqlAddTable = "_view_critere LEFT JOIN InvCritmod AS i ON (i.no_critmod = _view_critere.no_critmod" +
				")";
			this.browseListArticle.SqlAddWhere = "i.no_invent = \'{0}\'";
			this.browseListArticle.SqlAddWhereAvancer = "";
			this.browseListArticle.SqlChampDeReference = "_view_critere.no_critmod";
			this.browseListArticle.SqlHavingFiltre = "";
			this.browseListArticle.SQLLien = "art.no_critmod";
			this.browseListArticle.SqlLimite = 10;
			this.browseListArticle.SupportLocalization = false;
			this.browseListArticle.TabIndex = 0;
			this.browseListArticle.TailleHeader = 20;
			this.browseListArticle.Tailleligne = 18;
			this.browseListArticle.TailleSupHeader = 20;
			this.browseListArticle.Text = "Liste des modèles de l\'inventaire";
			this.browseListArticle.TreeColumn = null;
			this.browseListArticle.TypeFormSaisie = "";
			this.browseListArticle.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseListArticle_SelectedIndexChanged);
			// 
			// browseStatsPerMag
			// 
			this.browseStatsPerMag.ActiveGroupeBy = true;
			this.browseStatsPerMag.ActiveLecture = false;
			this.browseStatsPerMag.AllowDrop = true;
			this.browseStatsPerMag.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.browseStatsPerMag.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseStatsPerMag.BCreer = null;
			this.browseStatsPerMag.BLien = null;
			this.browseStatsPerMag.BModifier = null;
			this.browseStatsPerMag.BSelect = null;
			this.browseStatsPerMag.BSupprimer = null;
			this.browseStatsPerMag.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseStatsPerMag.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseStatsPerMag.ColorGrille = System.Drawing.Color.LightGray;
			this.browseStatsPerMag.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.browseStatsPerMag.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseStatsPerMag.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.browseStatsPerMag.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseStatsPerMag.Columns.AddRange(new Listes.BColumnHeader[] {
                                                                                   this.browseColumnHeaderMagasin,
                                                                                   this.browseColumnHeaderSociete,
                                                                                   this.browseColumnHeaderStock,
                                                                                   this.browseColumnHeaderInvent,
                                                                                   this.browseColumnHeaderDiff,
                                                                                   this.browseColumnHeaderPStock,
                                                                                   this.browseColumnHeaderPInvent,
                                                                                   this.browseColumnHeaderPDiff,
                                                                                   this.browseColumnHeaderDecote});
			this.browseStatsPerMag.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browseStatsPerMag.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseStatsPerMag.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseStatsPerMag.LinkedTabForms = null;
			this.browseStatsPerMag.Location = new System.Drawing.Point(0, 0);
			this.browseStatsPerMag.Metro = false;
			this.browseStatsPerMag.Name = "browseStatsPerMag";
			this.browseStatsPerMag.SelectNiveauTree = 0;
			this.browseStatsPerMag.Size = new System.Drawing.Size(750, 204);
			this.browseStatsPerMag.SqlAddTable = "invarticle AS ia LEFT JOIN article AS art ON (art.no_article = ia.no_article) LEF" +
				"T JOIN magasin AS mag ON (mag.no_magasin = art.no_magasin) LEFT JOIN invent AS i" +
				" ON (i.no_invent = ia.no_invent)";
			this.browseStatsPerMag.SqlAddWhere = "ia.no_invent = \'{0}\'";
			this.browseStatsPerMag.SqlAddWhereAvancer = "";
			this.browseStatsPerMag.SqlChampDeReference = "art.no_magasin";
			this.browseStatsPerMag.SqlHavingFiltre = "";
			this.browseStatsPerMag.SQLLien = "";
			this.browseStatsPerMag.SupportLocalization = false;
			this.browseStatsPerMag.TabIndex = 0;
			this.browseStatsPerMag.TailleHeader = 20;
			this.browseStatsPerMag.Tailleligne = 18;
			this.browseStatsPerMag.TailleSupHeader = 20;
			this.browseStatsPerMag.Text = "Statistique pour le critère sélectionné";
			this.browseStatsPerMag.TreeColumn = null;
			this.browseStatsPerMag.TypeFormSaisie = "";
			// 
			// browseColumnHeaderMagasin
			// 
			this.browseColumnHeaderMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderMagasin.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderMagasin.IconPackImg = null;
			this.browseColumnHeaderMagasin.ImageIndex = 0;
			this.browseColumnHeaderMagasin.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderMagasin.Text = "Magasin";
			this.browseColumnHeaderMagasin.Width = 120;
			// 
			// browseColumnHeaderSociete
			// 
			this.browseColumnHeaderSociete.ChampSQL = "mag.t_nomsociete";
			this.browseColumnHeaderSociete.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderSociete.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderSociete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderSociete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderSociete.IconPackImg = null;
			this.browseColumnHeaderSociete.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderSociete.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderSociete.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderSociete.Text = "Société";
			this.browseColumnHeaderSociete.Width = 100;
			// 
			// browseColumnHeaderStock
			// 
			this.browseColumnHeaderStock.ChampSQL = "SUM(ia.qsr)";
			this.browseColumnHeaderStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderStock.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderStock.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderStock.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderStock.IconPackImg = null;
			this.browseColumnHeaderStock.InfoToolTip = "Quantité en stock selon l\'ordinateur";
			this.browseColumnHeaderStock.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderStock.Text = "Stock";
			this.browseColumnHeaderStock.Width = 80;
			// 
			// browseColumnHeaderInvent
			// 
			this.browseColumnHeaderInvent.ChampSQL = "SUM(ia.qsi)";
			this.browseColumnHeaderInvent.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderInvent.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderInvent.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderInvent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderInvent.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderInvent.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderInvent.IconPackImg = null;
			this.browseColumnHeaderInvent.InfoToolTip = "Quantité inventorié manuellement";
			this.browseColumnHeaderInvent.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderInvent.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderInvent.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderInvent.Text = "Inventorié";
			this.browseColumnHeaderInvent.Width = 80;
			// 
			// browseColumnHeaderDiff
			// 
			this.browseColumnHeaderDiff.ChampSQL = "SUM(ia.qsr-ia.qsi)";
			this.browseColumnHeaderDiff.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderDiff.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderDiff.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderDiff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderDiff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderDiff.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeaderDiff.IconPackImg = null;
			this.browseColumnHeaderDiff.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderDiff.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderDiff.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderDiff.Text = "Différence";
			this.browseColumnHeaderDiff.Width = 80;
			// 
			// browseColumnHeaderPStock
			// 
			this.browseColumnHeaderPStock.ChampSQL = "SUM(ia.qsr * ia.pamp)";
			this.browseColumnHeaderPStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderPStock.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPStock.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPStock.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPStock.IconPackImg = null;
			this.browseColumnHeaderPStock.InfoToolTip = "Valeur du stock supposé par la machine";
			this.browseColumnHeaderPStock.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderPStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPStock.Text = "Valeur du stock";
			this.browseColumnHeaderPStock.Width = 90;
			// 
			// browseColumnHeaderPInvent
			// 
			this.browseColumnHeaderPInvent.ChampSQL = "SUM(ia.qsi * ia.pamp)";
			this.browseColumnHeaderPInvent.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPInvent.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderPInvent.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPInvent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPInvent.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPInvent.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPInvent.IconPackImg = null;
			this.browseColumnHeaderPInvent.InfoToolTip = "Valeur du stock inventorié";
			this.browseColumnHeaderPInvent.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderPInvent.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPInvent.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPInvent.Text = "Valeur inventorié";
			this.browseColumnHeaderPInvent.Width = 90;
			// 
			// browseColumnHeaderPDiff
			// 
			this.browseColumnHeaderPDiff.ChampSQL = "SUM((ia.qsr-ia.qsi) * ia.pamp)";
			this.browseColumnHeaderPDiff.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderPDiff.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderPDiff.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPDiff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPDiff.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPDiff.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.browseColumnHeaderPDiff.IconPackImg = null;
			this.browseColumnHeaderPDiff.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderPDiff.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPDiff.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderPDiff.Text = "Différence de valeur";
			this.browseColumnHeaderPDiff.Width = 90;
			// 
			// browseColumnHeaderDecote
			// 
			this.browseColumnHeaderDecote.ChampSQL = "AVG(ia.decote)";
			this.browseColumnHeaderDecote.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.browseColumnHeaderDecote.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderDecote.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderDecote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderDecote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderDecote.FormatChamp = Listes.ColumnCasing.Pourcentage;
			this.browseColumnHeaderDecote.IconPackImg = null;
			this.browseColumnHeaderDecote.InfoToolTip = "Moyenne de la décôte";
			this.browseColumnHeaderDecote.ListView = this.browseStatsPerMag;
			this.browseColumnHeaderDecote.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderDecote.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.browseColumnHeaderDecote.Text = "Décôte";
			this.browseColumnHeaderDecote.Width = 60;
			// 
			// bModele
			// 
			this.bModele.ChampSQL = "code_modele";
			this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bModele.ColForeColor = System.Drawing.Color.Black;
			this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bModele.IconPackImg = null;
			this.bModele.ImageIndex = 0;
			this.bModele.ListView = this.browseListArticle;
			this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bModele.Text = "Modèles";
			this.bModele.Width = 90;
			// 
			// bNiveau1
			// 
			this.bNiveau1.ChampSQL = "niveau1";
			this.bNiveau1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau1.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau1.IconPackImg = null;
			this.bNiveau1.ListView = this.browseListArticle;
			this.bNiveau1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau1.Text = "Matières";
			this.bNiveau1.Width = 90;
			// 
			// bNiveau2
			// 
			this.bNiveau2.ChampSQL = "niveau2";
			this.bNiveau2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau2.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau2.IconPackImg = null;
			this.bNiveau2.ListView = this.browseListArticle;
			this.bNiveau2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau2.Text = "Couleurs";
			this.bNiveau2.Width = 90;
			// 
			// bNiveau3
			// 
			this.bNiveau3.ChampSQL = "niveau3";
			this.bNiveau3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau3.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau3.IconPackImg = null;
			this.bNiveau3.ListView = this.browseListArticle;
			this.bNiveau3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau3.Text = "Divers";
			this.bNiveau3.Width = 60;
			// 
			// bNiveau4
			// 
			this.bNiveau4.ChampSQL = "niveau4";
			this.bNiveau4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bNiveau4.ColForeColor = System.Drawing.Color.Black;
			this.bNiveau4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bNiveau4.IconPackImg = null;
			this.bNiveau4.ListView = this.browseListArticle;
			this.bNiveau4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bNiveau4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bNiveau4.Text = "Divers 2";
			this.bNiveau4.Width = 60;
			// 
			// bRfs
			// 
			this.bRfs.ChampSQL = "code_rfs";
			this.bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bRfs.ColForeColor = System.Drawing.Color.Black;
			this.bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bRfs.IconPackImg = null;
			this.bRfs.ListView = this.browseListArticle;
			this.bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bRfs.Text = "Sous-Familles";
			this.bRfs.Width = 90;
			// 
			// bCategorie1
			// 
			this.bCategorie1.ChampSQL = "categorie1";
			this.bCategorie1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCategorie1.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie1.IconPackImg = null;
			this.bCategorie1.ListView = this.browseListArticle;
			this.bCategorie1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie1.Text = "Catégorie 1";
			this.bCategorie1.Width = 90;
			// 
			// bCategorie2
			// 
			this.bCategorie2.ChampSQL = "categorie2";
			this.bCategorie2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCategorie2.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie2.IconPackImg = null;
			this.bCategorie2.ListView = this.browseListArticle;
			this.bCategorie2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie2.Text = "Catégorie 2";
			this.bCategorie2.Width = 90;
			// 
			// bCategorie3
			// 
			this.bCategorie3.ChampSQL = "categorie3";
			this.bCategorie3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCategorie3.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie3.IconPackImg = null;
			this.bCategorie3.ListView = this.browseListArticle;
			this.bCategorie3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie3.Text = "Catégorie 3";
			this.bCategorie3.Width = 90;
			// 
			// bCategorie4
			// 
			this.bCategorie4.ChampSQL = "categorie4";
			this.bCategorie4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCategorie4.ColForeColor = System.Drawing.Color.Black;
			this.bCategorie4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCategorie4.IconPackImg = null;
			this.bCategorie4.ListView = this.browseListArticle;
			this.bCategorie4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCategorie4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCategorie4.Text = "Catégorie 4";
			this.bCategorie4.Width = 90;
			// 
			// bMarque
			// 
			this.bMarque.ChampSQL = "marque_nom";
			this.bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bMarque.ColForeColor = System.Drawing.Color.Black;
			this.bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMarque.IconPackImg = null;
			this.bMarque.ImageIndex = 0;
			this.bMarque.ListView = this.browseListArticle;
			this.bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bMarque.Text = "Marque";
			this.bMarque.Width = 90;
			// 
			// bModLib
			// 
			this.bModLib.ChampSQL = "mod_libelle";
			this.bModLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bModLib.ColForeColor = System.Drawing.Color.Black;
			this.bModLib.ColonneEdit = true;
			this.bModLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bModLib.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bModLib.IconPackImg = null;
			this.bModLib.ListView = this.browseListArticle;
			this.bModLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bModLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bModLib.Text = "Libellés modèles";
			this.bModLib.Width = 100;
			// 
			// bCritLib
			// 
			this.bCritLib.ChampSQL = "crit_libelle";
			this.bCritLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCritLib.ColForeColor = System.Drawing.Color.Black;
			this.bCritLib.ColonneEdit = true;
			this.bCritLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCritLib.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCritLib.IconPackImg = null;
			this.bCritLib.ListView = this.browseListArticle;
			this.bCritLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCritLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCritLib.Text = "Libellés critères";
			this.bCritLib.Width = 100;
			// 
			// bCollect
			// 
			this.bCollect.ChampSQL = "col_libelle";
			this.bCollect.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bCollect.ColForeColor = System.Drawing.Color.Black;
			this.bCollect.ColonneEdit = true;
			this.bCollect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCollect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCollect.IconPackImg = null;
			this.bCollect.ListView = this.browseListArticle;
			this.bCollect.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCollect.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bCollect.Text = "Collection";
			this.bCollect.Width = 80;
			// 
			// bSaison
			// 
			this.bSaison.ChampSQL = "saison";
			this.bSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bSaison.ColForeColor = System.Drawing.Color.Black;
			this.bSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bSaison.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bSaison.IconPackImg = null;
			this.bSaison.ListView = this.browseListArticle;
			this.bSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bSaison.Text = "Saison";
			this.bSaison.Width = 50;
			// 
			// bDateLiv
			// 
			this.bDateLiv.ChampSQL = "Derniere_Date_Liv";
			this.bDateLiv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bDateLiv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bDateLiv.ColForeColor = System.Drawing.Color.Black;
			this.bDateLiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bDateLiv.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bDateLiv.FormatChamp = Listes.ColumnCasing.Date;
			this.bDateLiv.IconPackImg = null;
			this.bDateLiv.ListView = this.browseListArticle;
			this.bDateLiv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bDateLiv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
			this.bDateLiv.Text = "Der Date Liv";
			this.bDateLiv.Width = 90;
			// 
			// vTabPageByModele
			// 
			this.vTabPageByModele.Location = new System.Drawing.Point(4, 22);
			this.vTabPageByModele.Name = "vTabPageByModele";
			this.vTabPageByModele.Size = new System.Drawing.Size(556, 171);
			this.vTabPageByModele.TabIndex = 2;
			this.vTabPageByModele.Text = "Modèle/Marque";
			// 
			// vTabPageByMarque
			// 
			this.vTabPageByMarque.Location = new System.Drawing.Point(4, 22);
			this.vTabPageByMarque.Name = "vTabPageByMarque";
			this.vTabPageByMarque.Size = new System.Drawing.Size(556, 171);
			this.vTabPageByMarque.TabIndex = 3;
			this.vTabPageByMarque.Text = "Marque/Sous-Famille";
			// 
			// vTabPageByRFS
			// 
			this.vTabPageByRFS.Location = new System.Drawing.Point(4, 22);
			this.vTabPageByRFS.Name = "vTabPageByRFS";
			this.vTabPageByRFS.Size = new System.Drawing.Size(556, 171);
			this.vTabPageByRFS.TabIndex = 1;
			this.vTabPageByRFS.Text = "Sous-Famille/Marque";
			// 
			// vTabControl2
			// 
			this.vTabControl2.Controls.Add(this.vTabPageStats);
			this.vTabControl2.Controls.Add(this.vTabPageSaisie);
			this.vTabControl2.Controls.Add(this.vTabPageAjust);
			this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl2.Location = new System.Drawing.Point(0, 0);
			this.vTabControl2.MinimumSize = new System.Drawing.Size(758, 64);
			this.vTabControl2.Name = "vTabControl2";
			this.vTabControl2.SelectedIndex = 0;
			this.vTabControl2.Size = new System.Drawing.Size(758, 230);
			this.vTabControl2.TabIndex = 0;
			this.vTabControl2.SelectedIndexChanged += new System.EventHandler(this.vTabControl2_SelectedIndexChanged);
			// 
			// vTabPageStats
			// 
			this.vTabPageStats.Controls.Add(this.browseStatsPerMag);
			this.vTabPageStats.Location = new System.Drawing.Point(4, 22);
			this.vTabPageStats.Name = "vTabPageStats";
			this.vTabPageStats.Size = new System.Drawing.Size(750, 204);
			this.vTabPageStats.TabIndex = 0;
			this.vTabPageStats.Text = "Informations";
			// 
			// vTabPageSaisie
			// 
			this.vTabPageSaisie.Controls.Add(this.listeSaisieDirecte1);
			this.vTabPageSaisie.Location = new System.Drawing.Point(4, 22);
			this.vTabPageSaisie.Name = "vTabPageSaisie";
			this.vTabPageSaisie.Size = new System.Drawing.Size(750, 204);
			this.vTabPageSaisie.TabIndex = 1;
			this.vTabPageSaisie.Text = "Saisie directe";
			// 
			// vTabPageAjust
			// 
			this.vTabPageAjust.Controls.Add(this.listeSaisieDirecte2);
			this.vTabPageAjust.Location = new System.Drawing.Point(4, 22);
			this.vTabPageAjust.Name = "vTabPageAjust";
			this.vTabPageAjust.Size = new System.Drawing.Size(750, 204);
			this.vTabPageAjust.TabIndex = 2;
			this.vTabPageAjust.Text = "Ajustements";
			// 
			// vButtonPrepa
			// 
			this.vButtonPrepa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonPrepa.IconSize = 32;
			this.vButtonPrepa.ImageFromIconPack = null;
			this.vButtonPrepa.Location = new System.Drawing.Point(12, 478);
			this.vButtonPrepa.MultiLineLabel = true;
			this.vButtonPrepa.Name = "vButtonPrepa";
			this.vButtonPrepa.Size = new System.Drawing.Size(128, 23);
			this.vButtonPrepa.TabIndex = 0;
			this.vButtonPrepa.Text = "&Refaire la préparation";
			this.vButtonPrepa.UseVisualStyleBackColor = true;
			this.vButtonPrepa.Click += new System.EventHandler(this.vButtonPrepa_Click);
			// 
			// vButtonSaisie
			// 
			this.vButtonSaisie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonSaisie.IconSize = 32;
			this.vButtonSaisie.ImageFromIconPack = null;
			this.vButtonSaisie.Location = new System.Drawing.Point(146, 478);
			this.vButtonSaisie.MultiLineLabel = true;
			this.vButtonSaisie.Name = "vButtonSaisie";
			this.vButtonSaisie.Size = new System.Drawing.Size(86, 23);
			this.vButtonSaisie.TabIndex = 1;
			this.vButtonSaisie.Text = "&Saisie";
			this.vButtonSaisie.UseVisualStyleBackColor = true;
			this.vButtonSaisie.Click += new System.EventHandler(this.vButtonSaisie_Click);
			// 
			// vButtonAjust
			// 
			this.vButtonAjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonAjust.IconSize = 32;
			this.vButtonAjust.ImageFromIconPack = null;
			this.vButtonAjust.Location = new System.Drawing.Point(238, 478);
			this.vButtonAjust.MultiLineLabel = true;
			this.vButtonAjust.Name = "vButtonAjust";
			this.vButtonAjust.Size = new System.Drawing.Size(102, 23);
			this.vButtonAjust.TabIndex = 2;
			this.vButtonAjust.Text = "&Ajustements auto.";
			this.vButtonAjust.UseVisualStyleBackColor = true;
			this.vButtonAjust.Click += new System.EventHandler(this.vButtonAjust_Click);
			// 
			// vButtonEditions
			// 
			this.vButtonEditions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonEditions.IconSize = 32;
			this.vButtonEditions.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonEditions.ImageFromIconPack = "downmenu";
			this.vButtonEditions.Location = new System.Drawing.Point(544, 478);
			this.vButtonEditions.MultiLineLabel = true;
			this.vButtonEditions.Name = "vButtonEditions";
			this.vButtonEditions.Size = new System.Drawing.Size(75, 23);
			this.vButtonEditions.TabIndex = 5;
			this.vButtonEditions.Text = "&Editions";
			this.vButtonEditions.UseVisualStyleBackColor = true;
			this.vButtonEditions.Click += new System.EventHandler(this.vButtonEditions_Click);
			// 
			// vButtonDecote
			// 
			this.vButtonDecote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDecote.IconSize = 32;
			this.vButtonDecote.ImageFromIconPack = null;
			this.vButtonDecote.Location = new System.Drawing.Point(346, 478);
			this.vButtonDecote.MultiLineLabel = true;
			this.vButtonDecote.Name = "vButtonDecote";
			this.vButtonDecote.Size = new System.Drawing.Size(102, 23);
			this.vButtonDecote.TabIndex = 3;
			this.vButtonDecote.Text = "&Décôtes";
			this.vButtonDecote.UseVisualStyleBackColor = true;
			this.vButtonDecote.Click += new System.EventHandler(this.vButtonDecote_Click);
			// 
			// vButtonCloture
			// 
			this.vButtonCloture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCloture.IconSize = 32;
			this.vButtonCloture.ImageFromIconPack = null;
			this.vButtonCloture.Location = new System.Drawing.Point(454, 478);
			this.vButtonCloture.MultiLineLabel = true;
			this.vButtonCloture.Name = "vButtonCloture";
			this.vButtonCloture.Size = new System.Drawing.Size(84, 23);
			this.vButtonCloture.TabIndex = 4;
			this.vButtonCloture.Text = "&Clôture";
			this.vButtonCloture.UseVisualStyleBackColor = true;
			this.vButtonCloture.Click += new System.EventHandler(this.vButtonCloture_Click);
			// 
			// vContextMenuSaisie
			// 
			this.vContextMenuSaisie.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenuSaisie.IconMenu = null;
			this.vContextMenuSaisie.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
                                                                                         this.menuItem1,
                                                                                         this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Image = null;
			this.menuItem1.ImageFromIconPack = null;
			this.menuItem1.Index = 0;
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Text = "Saisie par codes barres";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Image = null;
			this.menuItem2.ImageFromIconPack = null;
			this.menuItem2.Index = 1;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Text = "Mise à jour en différée";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// vContextMenuEditions
			// 
			this.vContextMenuEditions.ColorBar = System.Drawing.SystemColors.Highlight;
			this.vContextMenuEditions.IconMenu = null;
			this.vContextMenuEditions.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
                                                                                         this.menuItemDiff,
                                                                                         this.menuItemVal,
                                                                                         this.menuItemDemarque});
			// 
			// menuItemDiff
			// 
			this.menuItemDiff.Image = null;
			this.menuItemDiff.ImageFromIconPack = null;
			this.menuItemDiff.Index = 0;
			this.menuItemDiff.OwnerDraw = true;
			this.menuItemDiff.Text = "Différence d\'inventaire";
			this.menuItemDiff.Click += new System.EventHandler(this.menuItemDiff_Click);
			// 
			// menuItemVal
			// 
			this.menuItemVal.Image = null;
			this.menuItemVal.ImageFromIconPack = null;
			this.menuItemVal.Index = 1;
			this.menuItemVal.OwnerDraw = true;
			this.menuItemVal.Text = "Inventaire valorisé";
			this.menuItemVal.Click += new System.EventHandler(this.menuItemVal_Click);
			// 
			// menuItemDemarque
			// 
			this.menuItemDemarque.Image = null;
			this.menuItemDemarque.ImageFromIconPack = null;
			this.menuItemDemarque.Index = 2;
			this.menuItemDemarque.OwnerDraw = true;
			this.menuItemDemarque.Text = "Démarque inconnue";
			this.menuItemDemarque.Click += new System.EventHandler(this.menuItemDemarque_Click);
			// 
			// listeSaisieDirecte1
			// 
			this.listeSaisieDirecte1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listeSaisieDirecte1.BackColor = System.Drawing.SystemColors.Control;
			this.listeSaisieDirecte1.EditableLine = 2;
			this.listeSaisieDirecte1.Inventaire = null;
			this.listeSaisieDirecte1.LoadAjust = false;
			this.listeSaisieDirecte1.Location = new System.Drawing.Point(0, 0);
			this.listeSaisieDirecte1.MinValue = 0;
			this.listeSaisieDirecte1.Name = "listeSaisieDirecte1";
			this.listeSaisieDirecte1.NoCritmod = "";
			this.listeSaisieDirecte1.Size = new System.Drawing.Size(750, 204);
			this.listeSaisieDirecte1.TabIndex = 0;
			this.listeSaisieDirecte1.SelectToEdit += new ListeSaisieDirecte.SelectToEditEventHandler(this.listeSaisieDirecte1_SelectToEdit);
			this.listeSaisieDirecte1.Sauvegarde += new ListeSaisieDirecte.SauvegardeEventHandler(this.listeSaisieDirecte1_Sauvegarde);
			this.listeSaisieDirecte1.NavPrevious += new System.EventHandler(this.listeSaisieDirecte1_NavPrevious);
			this.listeSaisieDirecte1.NavNext += new System.EventHandler(this.listeSaisieDirecte1_NavNext);
			this.listeSaisieDirecte1.AvantSauvegarde += new ListeSaisieDirecte.AvantSauvegardeEventHandler(this.listeSaisieDirecte1_AvantSauvegarde);
			this.listeSaisieDirecte1.ConstructMagLine += new ListeSaisieDirecte.ConstructMagLineEventHandler(this.listeSaisieDirecte1_ConstructMagLine);
			this.listeSaisieDirecte1.ValideEdit += new ListeSaisieDirecte.ValideEditEventHandler(this.listeSaisieDirecte1_ValideEdit);
			// 
			// listeSaisieDirecte2
			// 
			this.listeSaisieDirecte2.BackColor = System.Drawing.SystemColors.Control;
			this.listeSaisieDirecte2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listeSaisieDirecte2.EditableLine = 0;
			this.listeSaisieDirecte2.Inventaire = null;
			this.listeSaisieDirecte2.LoadAjust = false;
			this.listeSaisieDirecte2.Location = new System.Drawing.Point(0, 0);
			this.listeSaisieDirecte2.MinValue = 0;
			this.listeSaisieDirecte2.Name = "listeSaisieDirecte2";
			this.listeSaisieDirecte2.NoCritmod = "";
			this.listeSaisieDirecte2.Size = new System.Drawing.Size(750, 204);
			this.listeSaisieDirecte2.TabIndex = 0;
			this.listeSaisieDirecte2.SelectToEdit += new ListeSaisieDirecte.SelectToEditEventHandler(this.listeSaisieDirecte2_SelectToEdit);
			this.listeSaisieDirecte2.Sauvegarde += new ListeSaisieDirecte.SauvegardeEventHandler(this.listeSaisieDirecte2_Sauvegarde);
			this.listeSaisieDirecte2.NavPrevious += new System.EventHandler(this.listeSaisieDirecte2_NavPrevious);
			this.listeSaisieDirecte2.NavNext += new System.EventHandler(this.listeSaisieDirecte2_NavNext);
			this.listeSaisieDirecte2.AvantSauvegarde += new ListeSaisieDirecte.AvantSauvegardeEventHandler(this.listeSaisieDirecte2_AvantSauvegarde);
			this.listeSaisieDirecte2.ConstructMagLine += new ListeSaisieDirecte.ConstructMagLineEventHandler(this.listeSaisieDirecte2_ConstructMagLine);
			this.listeSaisieDirecte2.ValideEdit += new ListeSaisieDirecte.ValideEditEventHandler(this.listeSaisieDirecte2_ValideEdit);
			// 
			// SaisieInventaire
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 13);
			this.ClientSize = new System.Drawing.Size(782, 513);
			this.Controls.Add(this.vButtonCloture);
			this.Controls.Add(this.vButtonDecote);
			this.Controls.Add(this.vButtonEditions);
			this.Controls.Add(this.vButtonAjust);
			this.Controls.Add(this.vButtonSaisie);
			this.Controls.Add(this.vButtonPrepa);
			this.Controls.Add(this.vSplitContainer1);
			this.Controls.Add(this.vButtonTemplateClose);
			this.MinimumSize = new System.Drawing.Size(790, 450);
			this.Name = "SaisieInventaire";
			this.NomDeSauveGarde = "SaisieInventaire";
			this.Text = "Saisie de l\'Inventaire";
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			this.vSplitContainer1.ResumeLayout(false);
			this.vSplitContainer3.Panel1.ResumeLayout(false);
			this.vSplitContainer3.Panel2.ResumeLayout(false);
			this.vSplitContainer3.Panel2.PerformLayout();
			this.vSplitContainer3.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.vTabPageByDefault.ResumeLayout(false);
			this.vTabControl2.ResumeLayout(false);
			this.vTabPageStats.ResumeLayout(false);
			this.vTabPageSaisie.ResumeLayout(false);
			this.vTabPageAjust.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The interface member simply forwards to the form's own IsDisposed.
		/// </summary>
		bool IFormLier.IsDisposed { get { return IsDisposed; } }
		#endregion
	}
}
