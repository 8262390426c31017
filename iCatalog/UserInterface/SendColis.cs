/*
 * A Windows Forms window lists parcels (colis) in one grid and lets the user mark them sent,
 * record their receipt or non-receipt, and preview delivery notes, order forms and invoices for
 * the selection. Each long action is run through a Traitment: a handler attaches a TraitmentProc
 * and sometimes a TraitmentComplete, passes input through ContextData and calls BeginExecute, and
 * the proc hands results back through ContextReturnData. Handlers that act on single parcels find
 * them the same way: the order number is the first element of the entity in data[0], the parcel
 * number is in data[6], the customer order is loaded, and the parcel is looked up inside it. Tab
 * changes swap the grid's extra WHERE clause and reload it, and selection changes decide which
 * buttons are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;

using System.Windows.Forms;

using RepGestionSQL;
using DesignProgress;
using logger;
using LoadResources;
using TemplateObjet;
using RepGestionBase;
using Listes;

using sydaZo.GestionCdes;
using LienSGBDM;
using EditionsSpec.Facture;
using LienSGBDM.Impressions;
using sydaZo.Bons;
using InfosReaders;
using Parametre;

namespace iCatalog.UserInterface
{

	/// <summary>
	/// Both tabs share the single browseColis grid, which is moved into whichever tab page is
	/// selected.
	/// </summary>
	public class SendColis : ObnoTor.VForm
	{
		// --
		private Browse.Browse						browseColis;
		private MelnoBex.VGroupBox			vGroupBoxListeColis;

		// --
		private Browse.BrowseColumnHeader			bColumnColisIdColis;
		private Browse.BrowseColumnHeader			bColumnColisPreparateur;
		private Browse.BrowseColumnHeader			bColumnColisDateEnvoi;
		private Browse.BrowseColumnHeader			bColumnColisDateRec;
		private Browse.BrowseColumnHeader			bColumnColisTransporteur;

		private MelnoBex.VButton                           vButtonEnvoyer;

		private MelnoBex.Templates.VButtonTemplate         vButtonFermer;
		private MelnoBex.VLabel                            vLabelIdColis;
		private MelnoBex.VTextBox                          vTextBoxIdColis;
		private MelnoBex.VTabControl                       vTabControl1;

		private MelnoBex.VTabPage                          tabPage1;
		private MelnoBex.VTabPage                          tabPage2;
		private MelnoBex.VButton                           vButtonBL;
		private MelnoBex.VButton                           vButtonBonCde;
		private MelnoBex.VButton                           vButtonFacture;
		private MelnoBex.VButton                           vButtonEtiquette;
		private Browse.BrowseColumnHeader                             bColumnColisNoCde;
		private MelnoBex.VButton                           vButtonReception;
		/// <summary>
		/// Pops up under the Réception button; its two items start the received and non-received
		/// procs.
		/// </summary>
		private MelnoBex.VContextMenu                      vContextMenuReceptionColis;
		private MelnoBex.VMenuItem                         vMenuItemColisRecu;
		private MelnoBex.VMenuItem                         vMenuItemColisNonRecu;

		private System.ComponentModel.IContainer components = null;

		public SendColis()
		{
			InitializeComponent();

		    // -
		    Browse.AutoFormat.ForceFormat(bColumnColisNoCde, Browse.FormatHeaderType.Code_CommandeInternet, new string[] { "e" });

		    // --
		    vMenuItemColisRecu.Click    += new EventHandler(vMenuItemColisRecu_Click);
		    // The menu item clicks are wired here, not in InitializeComponent, which sets up only
		    // their display.
		    vMenuItemColisNonRecu.Click += new EventHandler(vMenuItemColisNonRecu_Click);
		}

		// -- Confirmation de la réception de colis (lié au click du bouton [réception])
		private void vButtonReception_Click(object sender, EventArgs e)
		{
		    // The menu opens only when SelectValide accepts the current selection; Point(0, 0)
		    // places it at the button's top-left corner.
		    if (browseColis.SelectValide())
			vContextMenuReceptionColis.Show(vButtonReception, new Point(0, 0));
		}

		private void vMenuItemColisNonRecu_Click(object sender, EventArgs e)
		{
		    // The try covers only building and starting the Traitment, and the catch logs the
		    // exception instead of showing or rethrowing it.
		    try
		    {
			Traitment t = new Traitment();
			t.TraitmentProc += new Traitment.TraitmentEventHandler( nonReceivedColis_TraitmentProc);

			t.BeginExecute(this);
		    }
		    catch (Exception ex)
		    {
			RensarenLogs.logs.AddError(ex);
		    }
		}


		private void vMenuItemColisRecu_Click(object sender, EventArgs e)
		{
		    try
		    {
			Traitment t = new Traitment();
			t.TraitmentProc += new Traitment.TraitmentEventHandler( receivedColis_TraitmentProc);

			t.BeginExecute(this);
		    }
		    catch (Exception ex)
		    {
			RensarenLogs.logs.AddError(ex);
		    }
		}

		// -- 
		private void receivedColis_TraitmentProc( Traitment Source, ProgressStats Stats )
		{
		    // Each selected row reloads its whole order, marks the matching parcel received and
		    // saves the order with RecordCommande, so two selected parcels of one order mean two
		    // loads and two saves.
		    foreach (BListViewItem bliItem in browseColis.GetMultiSelect())
		    {
			// data[0].donnee holds an object[] entity whose first element is the order number;
			// data[6] holds the parcel number within that order.
			object[] dataRow = (object[])bliItem.data[0].donnee; //Entité
			string noCde = Convert.ToString(dataRow[0]);      //noCde de la commande
			string noColisCde = Convert.ToString(bliItem.data[6].donnee);

			CommandeClient cmd = CommandeClient.CreateFromNoCdeClient(Source, SGBDM.ListeConnexions, CurrentUser.Params, noCde);
			Colis colC    = cmd.FindColisByNo(noColisCde);

			colC.ConfirmationReception();

			PrepareCde.RecordCommande(null, Source, cmd, false);
		    }
		}

		// -- 
		private void nonReceivedColis_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
		    foreach (BListViewItem bliItem in browseColis.GetMultiSelect())
		    {
			object[] dataRow = (object[])bliItem.data[0].donnee;  //Entité
			string noCde = Convert.ToString(dataRow[0]);      //noCde de la commande
			string noColisCde = Convert.ToString(bliItem.data[6].donnee);

			CommandeClient cmd = CommandeClient.CreateFromNoCdeClient(Source, SGBDM.ListeConnexions, CurrentUser.Params, noCde);
			Colis colC    = cmd.FindColisByNo(noColisCde);

			// The only difference from receivedColis_TraitmentProc is this call, which records
			// non-receipt.
			colC.ConfirmationNonReception();

			PrepareCde.RecordCommande(null, Source, cmd, false);
		    }
		}



		// -- Sur le changement d'onglet
		private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{


		    // A control has only one parent, so adding the grid to the selected page's Controls
		    // moves it away from the page it was on before.
		    this.vTabControl1.SelectedTab.Controls.Add(this.browseColis);

		    // Tab 0 shows only parcels with no send date and allows sending; tab 1 drops the
		    // filter to show every parcel; any other index keeps the current filter.
		    switch (vTabControl1.SelectedIndex)
		    {
			// A envoyer
			case 0:
			    browseColis.SqlAddWhere = "c.date_envoi is null";
			    vButtonEnvoyer.Enabled  = true;
			    break;
			// Totalité
			case 1:
			    browseColis.SqlAddWhere = "";
			    // A later selection of an unsent row can enable it again, see
			    // browseColis_SelectedIndexChanged.
			    vButtonEnvoyer.Enabled  = false;
			    break;
		    }

		    // Reloads the grid so the new WHERE clause takes effect.
		    browseColis.GeneListe();
		}

		// --- Sur le changement de sélection
		private void browseColis_SelectedIndexChanged(object sender, EventArgs e)
		{
		    // Envoyer needs custom value 1 to be DBNull; SqlAddColSelect lists c.date_envoi
		    // second, so only a parcel with no send date can be sent.
		    bool selectBonne = browseColis.SelectValide();

		    if (browseColis.GetCustomData(1) is DBNull)
			vButtonEnvoyer.Enabled = selectBonne;
		    else
			vButtonEnvoyer.Enabled = false;

		    vButtonBL.Enabled       = selectBonne;
		    vButtonBonCde.Enabled   = selectBonne;
		    vButtonEtiquette.Enabled= selectBonne;

		    if (selectBonne)
		    {
			// SqlAddColSelect turns a null no_ligvte into '0', so a row whose value is null or '0'
			// keeps the invoice button disabled, while for example '125' enables it.
			if (Convert.ToString(browseColis.GetCustomData(0)) != "0")
			    vButtonFacture.Enabled = true;
			else
			    vButtonFacture.Enabled = false;
		    }
		    else
			vButtonFacture.Enabled  = false;
		}

		// -- Click sur le bouton d'envoi manuel
		private void vButtonEnvoyer_Click(object sender, EventArgs e)
		{
		    EnvoiColis(browseColis.GetMultiSelect());
		}

		// -- Sur la saisie manuelle d'un numéro de colis
		private void vTextBoxIdColis_Validated(object sender, EventArgs e)
		{
		    // Trimmed input is compared with data[1], the id_colis column; empty input is ignored.
		    // Validated fires when focus leaves the box.
		    string idColis = vTextBoxIdColis.Text.Trim();

		    if (idColis == "")
			return;

		    // Only rows currently loaded in the grid are searched, and only the first match is
		    // sent; with no match nothing happens and the typed text stays.
		    foreach (BListViewItem bliItem in (ArrayList)browseColis.Items)
		    {
			if (Convert.ToString(bliItem.data[1].donnee) == idColis)
			{
			    List<BListViewItem> liste = new List<BListViewItem>();
			    liste.Add(bliItem);

			    EnvoiColis(liste);
			    break;
			}
		    }
		}

		// -- Envoi d'un colis

		private void EnvoiColis(List<BListViewItem> items)
		{
		    try
		    {
			Traitment t;
			t = new Traitment();
			t.TraitmentProc     += new Traitment.TraitmentEventHandler       (sendColis_TraitmentProc);
			t.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(sendColis_TraitmentComplete);

			// The rows reach sendColis_TraitmentProc through ContextData;
			// sendColis_TraitmentComplete then clears the ID box and reloads the grid.
			t.ContextData = items;
			t.BeginExecute(this);
		    }
		    catch (Exception ex)
		    {
			RensarenLogs.logs.AddError(ex);
		    }
		}


		/// <summary>
		/// Runs in two passes. The first confirms sending of each parcel on one locked connection,
		/// then records each affected order. The second reloads each parcel on a fresh connection
		/// rather than reusing LstColis, so it reads orders after they were confirmed and recorded;
		/// it collects invoices and queues sending mails.
		/// </summary>
		private void sendColis_TraitmentProc   ( Traitment Source, ProgressStats Stats )
		{
		    List<Colis>                     LstColis   = new List<Colis>();
		    List<CommandeClient>            lstCmd     = new List<CommandeClient>();

		    // The connection obtained here stays locked until Delock in the finally block, which
		    // runs even when a confirmation throws.
		    IDbConnection       conn = SGBDM.ListeConnexions.GetConnection(Source);
		    SqlDirectConnection directConnect = new SqlDirectConnection(SGBDM.ListeConnexions, conn);

		    try
		    {
			foreach (BListViewItem bliItem in (List<BListViewItem>)Source.ContextData)
			{
				Colis ColisToProc = null;

				ColisToProc = GetColis(bliItem, Source, directConnect);

				// A row whose parcel number is not found in its order is skipped in both passes.
				if (ColisToProc != null)
				{
					ColisToProc.Commande.ConfirmationEnvoiColis(Source, CurrentUser.Params, SGBDM.ListeConnexions, ColisToProc);

					LstColis.Add(ColisToProc);
					lstCmd.Add(ColisToProc.Commande);
				}
			}
		    }
		    finally
		    {
			SGBDM.ListeConnexions.Delock(conn);
		    }			

		    // Each parcel brings its own reloaded order, so an order with two parcels sent
		    // together is recorded twice.
		    foreach (CommandeClient cmd in lstCmd) // copie l'historique en local
			PrepareCde.RecordCommande(null, Source, cmd, false);




		    // The invoice setting is read once for the whole run; when it is false no invoice is
		    // built and ContextReturnData ends up null.
		    bool bAutoFacture          = CurrentUser.Params.GetBool("AutoGenerateFacture");
		    conn          = SGBDM.ListeConnexions.GetConnection(Source);
		    directConnect = new SqlDirectConnection(SGBDM.ListeConnexions, conn);
		    Factures			BonsFacturesEnCours	= null;

		    try
		    {
			foreach (BListViewItem bliItem in (List<BListViewItem>)Source.ContextData)
			{
				Colis ColisToProc = null;


				ColisToProc = GetColis(bliItem, Source, directConnect);

				if (ColisToProc != null )
				{
					if (bAutoFacture)
					{
						Factures pFacture = ColisToProc.GetFactures(Source, CurrentUser.Params, SGBDM.ListeConnexions);

						if (pFacture!=null)
						{
							// Example: parcels giving invoices A, null and C leave A as the
							// accumulator with C joined into it; the null is skipped.
							if (BonsFacturesEnCours == null)
								BonsFacturesEnCours = pFacture;
							else
								BonsFacturesEnCours.Join(pFacture);
						}


					}

					RepGestionBase.Utilitaire.RepEMail mail = ColisToProc.GetMailEnvoi ( Source, CurrentUser.Params, SGBDM.ListeConnexions);
					// A parcel without a mail is still processed; only non-null mails are queued
					// on the replicator.
					if (mail != null)
						SGBDM.Replicateur.EnqueueWork(Source, mail);
				}
			}
		    }
		    finally
		    {
			SGBDM.ListeConnexions.Delock(conn);
		    }

		    Source.ContextReturnData = BonsFacturesEnCours;
		}

		/// <summary>
		/// Uses the caller's SqlDirectConnection, so it must be called while that connection is
		/// locked; it may return null when the order has no parcel with that number.
		/// </summary>
		private Colis GetColis( BListViewItem item, Traitment Source, SqlDirectConnection directConnect )
		{
		    CommandeClient cmd = null;
		    object[] dataRow           = (object[])item.data[0].donnee;
		    string noCde = Convert.ToString(dataRow[0]);      //noCde de la commande
		    string noColisCde = Convert.ToString(item.data[6].donnee);

		    cmd = CommandeClient.CreateFromNoCdeClient(Source, directConnect, CurrentUser.Params, noCde);

		    return cmd.FindColisByNo(noColisCde);
		}

		private void sendColis_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
		    // On success the ID box is cleared, the grid reloaded, and any merged invoices
		    // previewed; on error none of this happens.
		    if (Error == null) //on compte q'il n'y a pas d'exception car si ya erreur, on ressort pas d'exception mais en message.
		    {
			vTextBoxIdColis.Text = "";
			browseColis.GeneListe();

			if (Source.ContextReturnData != null)
			{
			    Factures BonsFacturesEnCours = (Factures)Source.ContextReturnData;
			    VReporter.BuildAndPreview(this, BonsFacturesEnCours, LoadPack.CurrentCulture);
			}
		    }
		}

		/// <summary>
		/// Returns one entry per selected row, in selection order, using the caller's locked
		/// connection; each entry is added as FindColisByNo returns it.
		/// </summary>
		private Colis[] GetColisSelected(Traitment Source, SqlDirectConnection directConnect)
		{
		    Colis colC;

		    List<Colis> liste = new List<Colis>();
		    foreach (BListViewItem item in browseColis.GetMultiSelect())
		    {
			CommandeClient cmd = null;
			object[] dataRow           = (object[])item.data[0].donnee;
			string noCde = Convert.ToString(dataRow[0]);      //noCde de la commande
			string noColisCde = Convert.ToString(item.data[6].donnee);


			cmd = CommandeClient.CreateFromNoCdeClient(Source, directConnect, CurrentUser.Params, noCde);
			colC = cmd.FindColisByNo(noColisCde);

			liste.Add(cmd.FindColisByNo(noColisCde));
		    }

		    return liste.ToArray();
		}

		// -- Edition d'un bon de livraison
		private void vButtonBL_Click(object sender, EventArgs e)
		{
		    try
		    {
			Traitment t = new Traitment();
			t.TraitmentProc += new Traitment.TraitmentEventHandler(editBL_TraitmentProc);
			t.BeginExecute(this);
		    }
		    catch (Exception ex)
		    {
			RensarenLogs.logs.AddError(ex);
		    }
		}
		private void editBL_TraitmentProc( Traitment Source, ProgressStats Stats )
		{
		    IDbConnection       conn = SGBDM.ListeConnexions.GetConnection(Source);
 		    SqlDirectConnection directConnect = new SqlDirectConnection(SGBDM.ListeConnexions, conn);

		    try
		    {
		    // The store's details come from the replicator's current service, and the delivery
		    // note is built from every selected parcel.
		    InfosReaders.InfosMagasin infosMag = InfosReaders.InfosMagasin.CreateFromNo(Source, directConnect, SGBDM.Replicateur.CurrentService.NoMagasin);
		    BonsLivraisonClient rptBL           = new BonsLivraisonClient(CurrentUser.Params, infosMag, GetColisSelected(Source, directConnect));

		    // The preview is built while the connection is still locked; Delock runs afterwards in
		    // the finally block.
		    VReporter.BuildAndPreview(this, rptBL, LoadPack.CurrentCulture);
		    }
		    finally
		    {
			SGBDM.ListeConnexions.Delock(conn);
		    }
		}

		// -- Edition d'une facture
		private void vButtonFacture_Click(object sender, EventArgs e)
		{
		    Traitment t = new Traitment();
		    t.TraitmentProc     += new Traitment.TraitmentEventHandler        (printFacture_TraitmentProc);
		    t.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(printFacture_TraitmentComplete);

		    // ContextData holds the distinct order numbers of the selection, not the parcels.
		    t.ContextData = GetNosCommandes();
		    t.BeginExecute(this);
		}
	       
		private void printFacture_TraitmentComplete( Traitment Source, Exception Error, ref bool ExceptionHandled )
		{
		    // A null result, meaning no order produced an invoice, is logged as an error instead
		    // of previewed.
		    if (Source.ContextReturnData != null)
			VReporter.BuildAndPreview(this, (Factures)Source.ContextReturnData, LoadPack.CurrentCulture);
		    else
			RensarenLogs.logs.AddError( new UEG_Exception(33554615) );
		}
		private void printFacture_TraitmentProc( Traitment Source, ProgressStats Stats )
		{
		    string[] nosCdes = (string[])Source.ContextData;

		    Factures BonsFacturesEnCours	= null;

		    // All orders are loaded in one call; only those with HavingFacture contribute, and
		    // GetFactures receives an empty parcel array.
		    CommandeClient[] cmds = CommandeClient.CreateFromNoCdesClient(Source, SGBDM.ListeConnexions, CurrentUser.Params, nosCdes);

		    for (int i = 0; i < cmds.Length; ++i)
		    {
			CommandeClient cmd = cmds[i];
			
			if (cmd.HavingFacture)
			{
			    Factures pFacture = cmd.GetFactures(Source, CurrentUser.Params, SGBDM.ListeConnexions, new Colis[0]);
			    
			    if ( pFacture!=null )
			    {
				if (BonsFacturesEnCours == null)
				{
				   BonsFacturesEnCours = pFacture;			    
				}
				else
				{
				    BonsFacturesEnCours.Join(pFacture);
				}
			    }
			}
		    }
		    Source.ContextReturnData = BonsFacturesEnCours;
		}

		/// <summary>
		/// Example: selected parcels from orders 12, 12 and 15 give ["12", "15"], in order of first
		/// appearance.
		/// </summary>
		private string[] GetNosCommandes()
		{
		    List<string> liste = new List<string>();

		    foreach (BListViewItem item in browseColis.GetMultiSelect())
		    {

			object[] dataRow    = (object[])item.data[0].donnee;
			string   noCde      = Convert.ToString(dataRow[0]); // noCde de la commande

			if (!liste.Contains(noCde))
			    liste.Add(noCde);
		    }

		    return liste.ToArray();
		}

		// -- Edition d'un bon de commande
		private void vButtonBonCde_Click(object sender, EventArgs e)
		{
		    // Unlike the other reports, this one is built on the UI thread without a Traitment.
		    BonsCommandeClient rptEtiq = new BonsCommandeClient( CurrentUser.Params, GetNosCommandes() );
		    VReporter.BuildAndPreview(this, rptEtiq, LoadPack.CurrentCulture);
		}


		// -- Edition d'une étiquette
		private void vButtonEtiquette_Click(object sender, EventArgs e)
		{
		}

		// -- Fermeture de la fenêtre
		private void vButtonFermer_Click(object sender, EventArgs e)
		{
		    // vButtonFermer is also the form's CancelButton, so Escape reaches this handler too.
		    Close();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here, and only when disposing is true.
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
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendColis));
		    this.browseColis = new Browse.Browse();
		    this.bColumnColisNoCde = new Browse.BrowseColumnHeader();
		    this.bColumnColisIdColis = new Browse.BrowseColumnHeader();
		    this.bColumnColisPreparateur = new Browse.BrowseColumnHeader();
		    this.bColumnColisDateEnvoi = new Browse.BrowseColumnHeader();
		    this.bColumnColisDateRec = new Browse.BrowseColumnHeader();
		    this.bColumnColisTransporteur = new Browse.BrowseColumnHeader();
		    this.vGroupBoxListeColis = new MelnoBex.VGroupBox();
		    this.vButtonReception = new MelnoBex.VButton();
		    this.vButtonBonCde = new MelnoBex.VButton();
		    this.vButtonFacture = new MelnoBex.VButton();
		    this.vButtonEtiquette = new MelnoBex.VButton();
		    this.vButtonBL = new MelnoBex.VButton();
		    this.vLabelIdColis = new MelnoBex.VLabel();
		    this.vTabControl1 = new MelnoBex.VTabControl();
		    this.tabPage1 = new MelnoBex.VTabPage();
		    this.tabPage2 = new MelnoBex.VTabPage();
		    this.vButtonEnvoyer = new MelnoBex.VButton();
		    this.vTextBoxIdColis = new MelnoBex.VTextBox();
		    this.vButtonFermer = new MelnoBex.Templates.VButtonTemplate();
		    this.vContextMenuReceptionColis = new MelnoBex.VContextMenu();
		    this.vMenuItemColisRecu = new MelnoBex.VMenuItem();
		    this.vMenuItemColisNonRecu = new MelnoBex.VMenuItem();
		    this.vGroupBoxListeColis.SuspendLayout();
		    this.vTabControl1.SuspendLayout();
		    this.tabPage1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // browseColis
		    // 
		    this.browseColis.AllowDrop = true;
		    this.browseColis.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
		    this.browseColis.BackColor_ligne2 = System.Drawing.SystemColors.Window;
		    this.browseColis.BCreer = null;
		    this.browseColis.BLien = null;
		    this.browseColis.BModifier = null;
		    this.browseColis.BSelect = null;
		    this.browseColis.BSupprimer = null;
		    this.browseColis.ColorDisable = System.Drawing.SystemColors.GrayText;
		    this.browseColis.ColorFondTotal = System.Drawing.SystemColors.Window;
		    this.browseColis.ColorGrille = System.Drawing.Color.LightGray;
		    this.browseColis.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
		    this.browseColis.ColorSelectContour = System.Drawing.SystemColors.Highlight;
		    this.browseColis.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
		    this.browseColis.ColorTotal = System.Drawing.SystemColors.WindowText;
		    this.browseColis.Columns.AddRange(new Listes.BColumnHeader[] {
		    this.bColumnColisNoCde,
		    this.bColumnColisIdColis,
		    this.bColumnColisPreparateur,
		    this.bColumnColisDateEnvoi,
		    this.bColumnColisDateRec,
		    this.bColumnColisTransporteur});
		    this.browseColis.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.browseColis.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
		    this.browseColis.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
		    this.browseColis.LinkedTabForms = null;
		    this.browseColis.Location = new System.Drawing.Point(3, 3);
		    this.browseColis.MultiSelect = true;
		    this.browseColis.Name = "browseColis";
		    this.browseColis.SelectNiveauTree = 0;
		    this.browseColis.Size = new System.Drawing.Size(600, 134);
		    this.browseColis.SqlAddColSelect = "COALESCE(c.no_ligvte, \'0\'), c.date_envoi";
		    this.browseColis.SqlAddOrder = "e.no_si_entcdecli";
		    this.browseColis.SqlAddTable = resources.GetString("browseColis.SqlAddTable");
		    this.browseColis.SqlAddWhere = "c.date_envoi is null";
		    this.browseColis.SqlAddWhereAvancer = "";
		    this.browseColis.SqlChampDeReference = "c.no_si_colis";
		    this.browseColis.SqlHavingFiltre = "";
		    this.browseColis.SQLLien = "";
		    this.browseColis.SupportLocalization = false;
		    this.browseColis.TabIndex = 0;
		    this.browseColis.TailleHeader = 20;
		    this.browseColis.Tailleligne = 18;
		    this.browseColis.TailleSupHeader = 20;
		    this.browseColis.Text = "listeAvecBouton1";
		    this.vToolTip.SetToolTip(this.browseColis, "");
		    this.browseColis.TreeColumn = null;
		    this.browseColis.TypeFormSaisie = "";
		    this.browseColis.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseColis_SelectedIndexChanged);
		    // 
		    // bColumnColisNoCde
		    // 
		    this.bColumnColisNoCde.ChampSQL = "e.no_si_entcdecli";
		    this.bColumnColisNoCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisNoCde.ColForeColor = System.Drawing.Color.Black;
		    this.bColumnColisNoCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisNoCde.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.bColumnColisNoCde.FormatChamp = Listes.ColumnCasing.Numeric;
		    this.bColumnColisNoCde.IconPackImg = null;
		    this.bColumnColisNoCde.ListView = this.browseColis;
		    this.bColumnColisNoCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
		    this.bColumnColisNoCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisNoCde.Text = "Commande";
		    this.bColumnColisNoCde.Width = 70;
		    // 
		    // bColumnColisIdColis
		    // 
		    this.bColumnColisIdColis.ChampSQL = "c.id_colis";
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
		    // bColumnColisPreparateur
		    // 
		    this.bColumnColisPreparateur.ChampSQL = "p.utilisateur";
		    this.bColumnColisPreparateur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisPreparateur.ColForeColor = System.Drawing.Color.Black;
		    this.bColumnColisPreparateur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisPreparateur.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.bColumnColisPreparateur.IconPackImg = null;
		    this.bColumnColisPreparateur.ListView = this.browseColis;
		    this.bColumnColisPreparateur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
		    this.bColumnColisPreparateur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisPreparateur.Text = "Préparateur";
		    this.bColumnColisPreparateur.Width = 70;
		    // 
		    // bColumnColisDateEnvoi
		    // 
		    this.bColumnColisDateEnvoi.ChampSQL = "UPPER(c.date_envoi)";
		    this.bColumnColisDateEnvoi.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateEnvoi.ColForeColor = System.Drawing.Color.Black;
		    this.bColumnColisDateEnvoi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateEnvoi.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.bColumnColisDateEnvoi.FormatChamp = Listes.ColumnCasing.DateTime;
		    this.bColumnColisDateEnvoi.IconPackImg = null;
		    this.bColumnColisDateEnvoi.ListView = this.browseColis;
		    this.bColumnColisDateEnvoi.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
		    this.bColumnColisDateEnvoi.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateEnvoi.Text = "Date d\'envoi";
		    this.bColumnColisDateEnvoi.Width = 90;
		    // 
		    // bColumnColisDateRec
		    // 
		    this.bColumnColisDateRec.ChampSQL = "UPPER(c.date_recu)";
		    this.bColumnColisDateRec.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateRec.ColForeColor = System.Drawing.Color.Black;
		    this.bColumnColisDateRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateRec.ForeColor = System.Drawing.SystemColors.ControlText;
		    this.bColumnColisDateRec.FormatChamp = Listes.ColumnCasing.DateTime;
		    this.bColumnColisDateRec.IconPackImg = null;
		    this.bColumnColisDateRec.ListView = this.browseColis;
		    this.bColumnColisDateRec.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
		    this.bColumnColisDateRec.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.bColumnColisDateRec.Text = "Date de réception";
		    this.bColumnColisDateRec.Width = 90;
		    // 
		    // bColumnColisTransporteur
		    // 
		    this.bColumnColisTransporteur.ChampSQL = "COALESCE(trp.Nom, \'Inconnu\')";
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
		    // vGroupBoxListeColis
		    // 
		    this.vGroupBoxListeColis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		                    | System.Windows.Forms.AnchorStyles.Left) 
		                    | System.Windows.Forms.AnchorStyles.Right)));
		    this.vGroupBoxListeColis.BackColor = System.Drawing.SystemColors.Control;
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonReception);
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonBonCde);
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonEtiquette);
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonFacture);
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonBL);
		    this.vGroupBoxListeColis.Controls.Add(this.vLabelIdColis);
		    this.vGroupBoxListeColis.Controls.Add(this.vTabControl1);
		    this.vGroupBoxListeColis.Controls.Add(this.vButtonEnvoyer);
		    this.vGroupBoxListeColis.Controls.Add(this.vTextBoxIdColis);
		    this.vGroupBoxListeColis.Location = new System.Drawing.Point(12, 12);
		    this.vGroupBoxListeColis.Name = "vGroupBoxListeColis";
		    this.vGroupBoxListeColis.Size = new System.Drawing.Size(626, 246);
		    this.vGroupBoxListeColis.TabIndex = 1;
		    this.vGroupBoxListeColis.TabStop = false;
		    this.vGroupBoxListeColis.Text = "Liste des colis à expédier";
		    this.vToolTip.SetToolTip(this.vGroupBoxListeColis, "");
		    // 
		    // vButtonReception
		    // 
		    this.vButtonReception.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.vButtonReception.IconSize = 32;
		    this.vButtonReception.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonReception.ImageFromIconPack = "Appliquer";
		    this.vButtonReception.Location = new System.Drawing.Point(87, 217);
		    this.vButtonReception.MultiLineLabel = true;
		    this.vButtonReception.Name = "vButtonReception";
		    this.vButtonReception.Size = new System.Drawing.Size(87, 23);
		    this.vButtonReception.TabIndex = 9;
		    this.vButtonReception.Text = "&Réception";
		    this.vToolTip.SetToolTip(this.vButtonReception, "");
		    this.vButtonReception.UseVisualStyleBackColor = true;
		    this.vButtonReception.Click += new System.EventHandler(this.vButtonReception_Click);
		    // 
		    // vButtonBonCde
		    // 
		    this.vButtonBonCde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.vButtonBonCde.Enabled = false;
		    this.vButtonBonCde.IconSize = 32;
		    this.vButtonBonCde.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonBonCde.ImageFromIconPack = null;
		    this.vButtonBonCde.Location = new System.Drawing.Point(516, 217);
		    this.vButtonBonCde.MultiLineLabel = true;
		    this.vButtonBonCde.Name = "vButtonBonCde";
		    this.vButtonBonCde.Size = new System.Drawing.Size(104, 23);
		    this.vButtonBonCde.TabIndex = 8;
		    this.vButtonBonCde.Text = "Bon commande";
		    this.vToolTip.SetToolTip(this.vButtonBonCde, "");
		    this.vButtonBonCde.UseVisualStyleBackColor = true;
		    this.vButtonBonCde.Click += new System.EventHandler(this.vButtonBonCde_Click);
		    // 
		    // vButtonFacture
		    // 
		    this.vButtonFacture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.vButtonFacture.Enabled = false;
		    this.vButtonFacture.IconSize = 32;
		    this.vButtonFacture.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonFacture.ImageFromIconPack = null;
		    this.vButtonFacture.Location = new System.Drawing.Point(435, 217);
		    this.vButtonFacture.MultiLineLabel = true;
		    this.vButtonFacture.Name = "vButtonFacture";
		    this.vButtonFacture.Size = new System.Drawing.Size(75, 23);
		    this.vButtonFacture.TabIndex = 7;
		    this.vButtonFacture.Text = "Facture";
		    this.vToolTip.SetToolTip(this.vButtonFacture, "");
		    this.vButtonFacture.UseVisualStyleBackColor = true;
		    this.vButtonFacture.Click += new System.EventHandler(this.vButtonFacture_Click);
		    // 
		    // vButtonEtiquette
		    // 
		    this.vButtonEtiquette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.vButtonEtiquette.Enabled = false;
		    this.vButtonEtiquette.IconSize = 32;
		    this.vButtonEtiquette.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonEtiquette.ImageFromIconPack = null;
		    this.vButtonEtiquette.Location = new System.Drawing.Point(240, 217);
		    this.vButtonEtiquette.MultiLineLabel = true;
		    this.vButtonEtiquette.Name = "vButtonEtiquette";
		    this.vButtonEtiquette.Size = new System.Drawing.Size(79, 23);
		    this.vButtonEtiquette.TabIndex = 6;
		    this.vButtonEtiquette.Text = "Etiquettes";
		    this.vToolTip.SetToolTip(this.vButtonEtiquette, "");
		    this.vButtonEtiquette.UseVisualStyleBackColor = true;
		    this.vButtonEtiquette.Visible = false;
		    this.vButtonEtiquette.Click += new System.EventHandler(this.vButtonEtiquette_Click);
		    // 
		    // vButtonBL
		    // 
		    this.vButtonBL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.vButtonBL.Enabled = false;
		    this.vButtonBL.IconSize = 32;
		    this.vButtonBL.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonBL.ImageFromIconPack = null;
		    this.vButtonBL.Location = new System.Drawing.Point(325, 217);
		    this.vButtonBL.MultiLineLabel = true;
		    this.vButtonBL.Name = "vButtonBL";
		    this.vButtonBL.Size = new System.Drawing.Size(104, 23);
		    this.vButtonBL.TabIndex = 5;
		    this.vButtonBL.Text = "Bon livraison";
		    this.vToolTip.SetToolTip(this.vButtonBL, "");
		    this.vButtonBL.UseVisualStyleBackColor = true;
		    this.vButtonBL.Click += new System.EventHandler(this.vButtonBL_Click);
		    // 
		    // vLabelIdColis
		    // 
		    this.vLabelIdColis.AutoSize = true;
		    this.vLabelIdColis.BackColor = System.Drawing.SystemColors.Control;
		    this.vLabelIdColis.ForeColor = System.Drawing.SystemColors.WindowText;
		    this.vLabelIdColis.Location = new System.Drawing.Point(223, 22);
		    this.vLabelIdColis.Name = "vLabelIdColis";
		    this.vLabelIdColis.Size = new System.Drawing.Size(45, 13);
		    this.vLabelIdColis.TabIndex = 4;
		    this.vLabelIdColis.Text = "ID colis ";
		    this.vToolTip.SetToolTip(this.vLabelIdColis, "");
		    // 
		    // vTabControl1
		    // 
		    this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		                    | System.Windows.Forms.AnchorStyles.Left) 
		                    | System.Windows.Forms.AnchorStyles.Right)));
		    this.vTabControl1.Controls.Add(this.tabPage1);
		    this.vTabControl1.Controls.Add(this.tabPage2);
		    this.vTabControl1.Location = new System.Drawing.Point(6, 45);
		    this.vTabControl1.Name = "vTabControl1";
		    this.vTabControl1.SelectedIndex = 0;
		    this.vTabControl1.Size = new System.Drawing.Size(614, 166);
		    this.vTabControl1.TabIndex = 3;
		    this.vToolTip.SetToolTip(this.vTabControl1, "");
		    this.vTabControl1.SelectedIndexChanged += new System.EventHandler(this.vTabControl1_SelectedIndexChanged);
		    // 
		    // tabPage1
		    // 
		    this.tabPage1.Controls.Add(this.browseColis);
		    this.tabPage1.Location = new System.Drawing.Point(4, 22);
		    this.tabPage1.Name = "tabPage1";
		    this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
		    this.tabPage1.Size = new System.Drawing.Size(606, 140);
		    this.tabPage1.TabIndex = 0;
		    this.tabPage1.Text = "A envoyer";
		    this.vToolTip.SetToolTip(this.tabPage1, "");
		    this.tabPage1.UseVisualStyleBackColor = true;
		    // 
		    // tabPage2
		    // 
		    this.tabPage2.Location = new System.Drawing.Point(4, 22);
		    this.tabPage2.Name = "tabPage2";
		    this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
		    this.tabPage2.Size = new System.Drawing.Size(606, 140);
		    this.tabPage2.TabIndex = 1;
		    this.tabPage2.Text = "Totalité";
		    this.vToolTip.SetToolTip(this.tabPage2, "");
		    this.tabPage2.UseVisualStyleBackColor = true;
		    // 
		    // vButtonEnvoyer
		    // 
		    this.vButtonEnvoyer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.vButtonEnvoyer.Enabled = false;
		    this.vButtonEnvoyer.IconSize = 32;
		    this.vButtonEnvoyer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonEnvoyer.ImageFromIconPack = "export";
		    this.vButtonEnvoyer.Location = new System.Drawing.Point(6, 217);
		    this.vButtonEnvoyer.MultiLineLabel = true;
		    this.vButtonEnvoyer.Name = "vButtonEnvoyer";
		    this.vButtonEnvoyer.Size = new System.Drawing.Size(75, 23);
		    this.vButtonEnvoyer.TabIndex = 2;
		    this.vButtonEnvoyer.Text = "&Envoyer";
		    this.vToolTip.SetToolTip(this.vButtonEnvoyer, "");
		    this.vButtonEnvoyer.UseVisualStyleBackColor = true;
		    this.vButtonEnvoyer.Click += new System.EventHandler(this.vButtonEnvoyer_Click);
		    // 
		    // vTextBoxIdColis
		    // 
		    this.vTextBoxIdColis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		                    | System.Windows.Forms.AnchorStyles.Right)));
		    this.vTextBoxIdColis.ForceColor = false;
		    this.vTextBoxIdColis.Location = new System.Drawing.Point(274, 19);
		    this.vTextBoxIdColis.Name = "vTextBoxIdColis";
		    this.vTextBoxIdColis.Size = new System.Drawing.Size(346, 20);
		    this.vTextBoxIdColis.TabIndex = 3;
		    this.vToolTip.SetToolTip(this.vTextBoxIdColis, "");
		    this.vTextBoxIdColis.Validated += new System.EventHandler(this.vTextBoxIdColis_Validated);
		    // 
		    // vButtonFermer
		    // 
		    this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.vButtonFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
		    this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.vButtonFermer.IconSize = 32;
		    this.vButtonFermer.Image = null;
		    this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.vButtonFermer.ImageFromIconPack = "Fermer";
		    this.vButtonFermer.Location = new System.Drawing.Point(563, 264);
		    this.vButtonFermer.MultiLineLabel = true;
		    this.vButtonFermer.Name = "vButtonFermer";
		    this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
		    this.vButtonFermer.TabIndex = 2;
		    this.vButtonFermer.Text = "&Fermer";
		    this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
		    this.vButtonFermer.UseVisualStyleBackColor = true;
		    this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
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
		    // SendColis
		    // 
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		    this.CancelButton = this.vButtonFermer;
		    this.ClientSize = new System.Drawing.Size(650, 301);
		    this.Controls.Add(this.vButtonFermer);
		    this.Controls.Add(this.vGroupBoxListeColis);
		    this.MinimumSize = new System.Drawing.Size(515, 335);
		    this.Name = "SendColis";
		    this.Text = "Expédition des colis";
		    this.vToolTip.SetToolTip(this, "");
		    this.vGroupBoxListeColis.ResumeLayout(false);
		    this.vGroupBoxListeColis.PerformLayout();
		    this.vTabControl1.ResumeLayout(false);
		    this.tabPage1.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion

	}
}
