/*
 * Shows internet client orders (typecommande = 0) in one grid, `browseCdes`, whose SQL filter
 * changes with the selected tab before the list is rebuilt with `GeneListe`. Three column format
 * procedures and a per-row icon callback turn raw columns into order numbers, state text and row
 * appearances. Selecting rows enables buttons according to the user's rights and the order's
 * profile. The buttons open `PrepareCde` on a new or selected order, assign selected orders to a
 * profile, preview order slips, or gather invoices. Assignment and invoice gathering run through a
 * `ProgressControl` whose `ContextData` carries the input and whose completion handler refreshes
 * the grid or previews the result.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using MelnoBex;
using MelnoBex.Templates;
using ObnoTor;
using ObnoTor.FormFlottante;
using LienSGBDM;
using Browse;
using sydaZo.Bons;
using LoadResources;
using InfosReaders;
using RepGestionSQL;
using Listes;
using LienSGBDM.Impressions;
using EditionsSpec.Facture;
using TemplateObjet;
using ProgressControl = DesignProgress.Traitment;

namespace iCatalog.UserInterface
{
    /// <summary>
    /// Form that lists internet orders by state and launches preparation, profile assignment and
    /// printing for the selected rows.
    /// </summary>
    public class ListeCdeInternet : ObnoTor.VForm
    {
        /// <summary>
        /// One grid serves every tab: `ManageCondition` moves it into whichever tab is selected, so
        /// the other tab pages hold no controls of their own.
        /// </summary>
        private Browse.Browse browseCdes;
        private BrowseColumnHeader bColCdeSite;
        private BrowseColumnHeader bColCdeClient;
        private BrowseColumnHeader bColCdeDateCde;
        private BrowseColumnHeader bColCdeEtatCde;
        private BrowseColumnHeader bColCdeRemise;
        private BrowseColumnHeader bColCdeFdP;
        private BrowseColumnHeader bColCdeTotalTTC;
        private BrowseColumnHeader bColCdeNoCde;
        private BrowseColumnHeader bColCdeProfil;
        private VButton vButtonGerer;
        private VTabControl vTabControlCdes;
        private VTabPage vTabPageAtraiter;
        private VTabPage vTabPageAnnulees;
        private VTabPage vTabPageToutes;
        private VButtonTemplate vButtonTemplateCreer;
        private VButton vButtonBC;
        private VButton vButtonAffecter;
        private AvTextBox.AvRechFile avRechFileProfil;
        private ImageList imageListCde;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateClose;
        private BrowseColumnHeader bColCdeEmail;
        private System.ComponentModel.IContainer components = null;
        private MelnoBex.VButton vButtonFacture;
        private VTabPage vTabPageAttentePaiement;
        private VTabPage vTabPagePartiellementEnvoyee;
        private VTabPage vTabPageEnPrepa;
        private VTabPage vTabPageFinie;
        private BrowseColumnHeader bColCdeIPS2NoCde;
        private BrowseColumnHeader bTag;
        /// <summary>
        /// The six row styles point at images 0 to 5 of `imageListCde`, which stays empty until the
        /// constructor fills it.
        /// </summary>
        private BStyle bStyleCanceled;
        private BStyle bStylePrepa;
        private BStyle bStyleOk;
        private BStyle bStyleNew;
        private BStyle bStylePaiement;
        private BStyle bStyleEmpty;

        public ListeCdeInternet()
        {
            InitializeComponent();

            //On cache cette info qui n'a d'intérêts que pour quelques cas
            bColCdeEtatCde.Cacher();
            // The list is read on a thread of its own that first goes back to the main window
            // (Invoke), so its rows are read once this constructor has set the icons and formats below.
            ManageCondition();
            // The profile picker starts on the current user's own profile, so `Affecter` assigns
            // to the user unless another profile is chosen.
            avRechFileProfil.Choix = Parametre.CurrentUser.Params.No_Profil;
            // Users without the `SIChangeCdeOwner` right can neither assign orders nor pick a
            // profile.
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(
                IOLicence.CSTRights.SIChangeCdeOwner))
            {
                vButtonAffecter.Enabled = false;
                avRechFileProfil.Enabled = false;
            }
            // `Gerer` and `BC` stay disabled until `browseCdes_SelectedIndexChanged` sees a valid
            // selection.
            vButtonGerer.Enabled = false;

            bColCdeEtatCde.procStyle = new DalvaFen.ProcedureFormatage.PTransform(FormatCdeState);
            bColCdeNoCde.procStyle = new DalvaFen.ProcedureFormatage.PTransform(FormatCdeNo);
            bColCdeIPS2NoCde.procStyle = new DalvaFen.ProcedureFormatage.PTransform(FormatCdeNoIPSv2);

            // Images are added in this order because the designer gave the styles `ImageIndex`
            // values 0 to 5 in the same order: Canceled 0, Prepa 1, Ok 2, New 3, Paiement 4, Empty
            // 5. Reordering these lines swaps icons.
            imageListCde.Images.Add(LoadPack.GetImage("CdeInternetCanceled16"));
            imageListCde.Images.Add(LoadPack.GetImage("CdeInternetPrepa16"));
            imageListCde.Images.Add(LoadPack.GetImage("CdeInternetOk16"));
            imageListCde.Images.Add(LoadPack.GetImage("CdeInternetNew16"));
            imageListCde.Images.Add(LoadPack.GetImage("CdeInternetPaiement16"));
            imageListCde.Images.Add(LoadPack.GetImage("vide16"));

            // `IconCde` is called while rows are built, once the row it styles has been added.
            browseCdes.procGT = IconCde;
            vButtonBC.Enabled = false;

            // These three money columns get the currency symbol in their header.
            Browse.AutoFormat.ForceFormat(bColCdeTotalTTC, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            Browse.AutoFormat.ForceFormat(bColCdeFdP, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");
            Browse.AutoFormat.ForceFormat(bColCdeRemise, Browse.FormatHeaderType.AddSymboleMonnaies, "mag");

        }

        /// <summary>
        /// Sets the first cell's appearance from the row's `etat` column. It works on the last item
        /// in `items`, not on the `Item` argument. `Enum.Parse` accepts either a numeric string or
        /// a member name. A numeric value that matches no listed case falls to `default` (2). The
        /// values 2 to 7 line up, in order, with the six styles added to `browseCdes.StyleCase`.
        /// </summary>
        private void IconCde(System.Data.IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            BListViewItem item = items[items.Count - 1];
            switch ((DalvaFen.CdeClientState)Enum.Parse(typeof(DalvaFen.CdeClientState), Convert.ToString(Reader.GetValue(Reader.GetOrdinal("etat")))))
            {
                case DalvaFen.CdeClientState.Annulee:
                    item.data[0].Apparence = 3;
                    break;
                case DalvaFen.CdeClientState.EnPreparation:
                    item.data[0].Apparence = 4;
                    break;
                case DalvaFen.CdeClientState.Finie:
                    item.data[0].Apparence = 5;
                    break;
                case DalvaFen.CdeClientState.PaiementPartiel:
                    item.data[0].Apparence = 6;
                    break;
                case DalvaFen.CdeClientState.AttentePaiement:
                    item.data[0].Apparence = 7;
                    break;
                default:
                    item.data[0].Apparence = 2;
                    break;
            }
        }

        /// <summary>
        /// Text for the hidden state column. `args[0]` must be a boxed state value, and an empty
        /// `args` gives "?".
        /// </summary>
        private string FormatCdeState(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] args)
        {
            if (args.Length > 0)
                return EnumDescription.ReturnDescription((DalvaFen.CdeClientState)args[0]);
            return "?";
        }

        /// <summary>
        /// Builds the displayed order number through `CommandeClient.FormatNoCde`. `code_ent` must
        /// arrive boxed as a `long`, because unboxing another numeric type throws
        /// `InvalidCastException`. The date must arrive as a `DateTime`.
        /// </summary>
        private string FormatCdeNo(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] args)
        {
            if (args.Length > 1)
            {
                // The column's ChampSQL lists no_si_entcdecli, code_ent, date_cde, typecommande,
                // no_external. args[0] is therefore the number, args[1] the code, args[2] the
                // date, args[3] the type and args[4] the external number. A null code becomes 0
                // and a null external number becomes "0".
                return sydaZo.GestionCdes.CommandeClient.FormatNoCde(args[0].ToString(),
                    args[4] != null && args[4] != DBNull.Value ? args[4].ToString() : "0",
                    args[1] != null && args[1] != DBNull.Value ? (long)args[1] : 0, (DateTime)args[2], (DalvaFen.TypeCdeClient)args[3]
                    );
            }
            return "?";
        }

        /// <summary>
        /// Splits the internal number into its low 14 bits and the remaining high bits. The result
        /// is the low part, then the high part padded to six digits. Example: 49157 = 3 × 16384 + 5
        /// gives "5-000003".
        /// </summary>
        private string FormatCdeNoIPSv2(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] args)
        {
            if (args.Length > 0)
            {
                long l = Convert.ToInt64(args[0]);
                return string.Format("{0}-{1:000000}", l & 0x3FFF, l >> 14);
            }
            return "?";
        }

        private void vTabControlCdes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ManageCondition();
        }

        /// <summary>
        /// Called from the constructor and on every tab change. It reparents the grid, sets the
        /// `WHERE` clause for that tab, then reloads. Every filter keeps `typecommande = 0`. A tab
        /// name with no matching case keeps the previous filter but still reloads.
        /// </summary>
        private void ManageCondition()
        {
            vTabControlCdes.SelectedTab.Controls.Add(browseCdes);
            switch (vTabControlCdes.SelectedTab.Name)
            {
                case "vTabPageAtraiter":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat = {0} AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.PaiementComplet);
                    break;
                case "vTabPageAttentePaiement":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat IN ({0}, {1}, {2}) AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.PaiementPartiel, (int)DalvaFen.CdeClientState.PaiementPartiel, (int)DalvaFen.CdeClientState.AttentePaiement);
                    break;
                case "vTabPagePartiellementEnvoyee":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat = {0} AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.PartiellementEnvoyee);
                    break;
                case "vTabPageEnPrepa":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat = {0} AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.EnPreparation);
                    break;


                case "vTabPageAnnulees":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat = {0} AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.Annulee);
                    break;
                case "vTabPageFinie":
                    browseCdes.SqlAddWhere = string.Format(@"entete.etat = {0} AND entete.typecommande = 0", (int)DalvaFen.CdeClientState.Finie);
                    break;
                case "vTabPageToutes":
                    browseCdes.SqlAddWhere = @"entete.typecommande = 0";
                    break;
                default:
                    break;
            }
            browseCdes.GeneListe();
        }

        /// <summary>
        /// `Gerer` needs the `SIPrepareCommandesClient` right. It also needs either the
        /// `SIChangeCdeOwner` right, or the row's first custom value to be null, "", "0" or the
        /// current user's profile number. The grid's extra column `COALESCE(entete.no_profil,'0')`
        /// turns a missing profile into "0". `BC` and `Facture` open for any valid selection.
        /// </summary>
        private void browseCdes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browseCdes.SelectValide())
            {
                if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(
                    IOLicence.CSTRights.SIChangeCdeOwner)
                    || browseCdes.GetCustomData(browseCdes.Selected, 0) == null
                    || Convert.ToString(browseCdes.GetCustomData(browseCdes.Selected, 0)) == ""
                    || Convert.ToString(browseCdes.GetCustomData(browseCdes.Selected, 0)) == "0"
                    || Convert.ToString(browseCdes.GetCustomData(browseCdes.Selected, 0)) == LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil)
                {
                    if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(
                        IOLicence.CSTRights.SIPrepareCommandesClient))
                    {
                        vButtonGerer.Enabled = true;
                    }
                    else vButtonGerer.Enabled = false;
                }
                else
                    vButtonGerer.Enabled = false;

                vButtonBC.Enabled = true;
                vButtonFacture.Enabled = true;

            }
            else
            {
                // Only `Gerer` and `BC` are disabled here, so `Facture` keeps whatever state it
                // had before.
                vButtonGerer.Enabled = false;
                vButtonBC.Enabled = false;
            }
        }

        /// <summary>
        /// The site chooser is shown non-modally, and its outcome is handled in `choixSI_Closed`.
        /// </summary>
        private void vButtonTemplateCreer_Click(object sender, EventArgs e)
        {
            //Sélection d'une commande à préparer ou nouvelle commande
            ChoixSiteInternet choixSI = new ChoixSiteInternet();
            choixSI.Closed += new EventHandler(choixSI_Closed);
            choixSI.ShowOwned(this);
        }

        private void choixSI_Closed(object sender, EventArgs e)
        {
            // Only an OK result opens preparation, on the order object the chooser built.
            if (((ChoixSiteInternet)sender).DialogResult == DialogResult.OK)
            {
                PrepareCde pcmd = new PrepareCde(((ChoixSiteInternet)sender).CdeClient);
                pcmd.Closed += new EventHandler(prepareCde_Closed);
                pcmd.ShowOwned(this);
            }
        }

        private void vButtonPrepare_Click(object sender, EventArgs e)
        {
            if (browseCdes.SelectValide())
                ModificationCommande();
        }

        private void browseCdes_DoubleClick(object sender, EventArgs e)
        {
            //ouverture ou confirmation
            if (browseCdes.SelectValide())
                ModificationCommande();
        }

        /// <summary>
        /// Opens preparation on the selected row's reference value, `entete.no_si_entcdecli`,
        /// passed as a string.
        /// </summary>
        private void ModificationCommande()
        {
            PrepareCde pcmd = new PrepareCde(Convert.ToString(browseCdes.GetChampDeReference(browseCdes.Selected)));
            pcmd.Closed += new EventHandler(prepareCde_Closed);
            pcmd.ShowOwned(this);
        }

        private void prepareCde_Closed(object sender, EventArgs e)
        {
            //Dans le cas ou l'utilisateur vient d'enregistrer des commandes en attente
            //on rafraichit l'écran pour montrer que des commandes ont changé d'état
            browseCdes.GeneListe();
        }

        /// <summary>
        /// The chosen profile must exist before anything runs. The profile number travels to the
        /// worker through `ContextData`, and the worker reads the grid selection itself.
        /// </summary>
        private void vButtonAffecter_Click(object sender, EventArgs e)
        {
            if (avRechFileProfil.CheckMustExist(true))
            {
                if (browseCdes.SelectValide())
                {
                    //On affecte les commandes au profil choisi
                    try
                    {
                        ProgressControl traitment = new ProgressControl();
                        traitment.TraitmentProc +=new ProgressControl.TraitmentEventHandler(affectProfile_TraitmentProc);
                        traitment.TraitmentComplete += new ProgressControl.TraitmentCompleteEventHandler(affectProfile_TraitmentComplete);
                        traitment.ContextData = avRechFileProfil.Choix;

                        traitment.BeginExecute(this);
                    }
                    catch (Exception ex)
                    {
                        logger.RensarenLogs.logs.AddError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// For each selected order, it loads the order, assigns the profile read from
        /// `ContextData`, and saves through `PrepareCde.RecordCommande`. The profile is loaded
        /// again for every order.
        /// </summary>
        void affectProfile_TraitmentProc(ProgressControl Source, ProgressStats stats)
        {
            string[] selectedCmds = browseCdes.GetSelectedNoInterne();
            for (int i = 0; i < selectedCmds.Length; i++)
            {
                string noCde = selectedCmds[i];

                sydaZo.GestionCdes.CommandeClient Cde = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdeClient(Source, LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params, noCde);
                // An order that cannot be loaded is neither assigned nor saved.
                if (Cde != null)
                {
                    Cde.AffecteCommande(InfosProfil.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, Convert.ToString(Source.ContextData)));
                    PrepareCde.RecordCommande(null, Source, Cde, false);
                }
            }
        }

        /// <summary>
        /// The grid reloads only when the task ended without an error, so after a failure it may
        /// still show orders that were already reassigned.
        /// </summary>
        void affectProfile_TraitmentComplete(ProgressControl Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
                browseCdes.GeneListe();
        }


        private void vButtonBC_Click(object sender, EventArgs e)
        {
            // With nothing selected, no report is built.
            string[] selectedCmds = browseCdes.GetSelectedNoInterne();
            if (selectedCmds.Length > 0)
            {
                BonsCommandeClient bons = new BonsCommandeClient(Parametre.CurrentUser.Params, selectedCmds);
                VReporter.BuildAndPreview(this, bons, LoadPack.CurrentCulture);
            }
        }

        private void vButtonFacture_Click(object sender, EventArgs e)
        {
            string[] selectedCmds = browseCdes.GetSelectedNoInterne();
            if (selectedCmds.Length > 0)
            {
                // The selected numbers go to the worker as `ContextData`, and the combined
                // invoices come back in `ContextReturnData`.
                ProgressControl traitment = new ProgressControl();
                traitment.TraitmentProc += new ProgressControl.TraitmentEventHandler(printFacture_TraitmentProc);
                traitment.TraitmentComplete += new ProgressControl.TraitmentCompleteEventHandler(printFacture_TraitmentComplete);
                traitment.ContextData = selectedCmds;
                traitment.BeginExecute(this);
            }
        }

        /// <summary>
        /// The `Error` argument is not read. A null result, whether no selected order had invoices
        /// or the task stopped before storing one, is logged as an error instead of previewed.
        /// </summary>
        void printFacture_TraitmentComplete(ProgressControl Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Source.ContextReturnData != null)
            {
                VReporter.BuildAndPreview(this, (Factures)Source.ContextReturnData, LoadPack.CurrentCulture);
            }
            else
            {
                logger.RensarenLogs.logs.AddError(new logger.UEG_Exception(33554615, new object[0]));
            }
        }

        /// <summary>
        /// Loads all selected orders in one call and skips any without an invoice. The invoices of
        /// each remaining order are joined into the first non-null set, so the result stays null
        /// when none were found. An empty parcel array is passed to `GetFactures`.
        /// </summary>
        void printFacture_TraitmentProc(ProgressControl Source, ProgressStats stats)
        {
            string[] selectedCmds = (string[])Source.ContextData;
            Factures factures = null;
            sydaZo.GestionCdes.CommandeClient[] cdes = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdesClient(Source, LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params, selectedCmds);
            foreach (sydaZo.GestionCdes.CommandeClient Cde in cdes)
            {
                if (Cde.HavingFacture)
                {
                    Factures tt = Cde.GetFactures(Source, Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, new sydaZo.GestionCdes.Colis[] { });
                    if (tt != null)
                    {
                        if (factures == null)
                        {
                            factures = tt;
                        }
                        else
                        {
                            factures.Join(tt);
                        }
                    }
                }
            }
            Source.ContextReturnData = factures;
        }

        private void vButtonTemplateClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Dispose
        /// <summary>
        /// Disposes the designer container, which owns `imageListCde`, then lets the base form
        /// dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer setup. The grid starts with the filter `typecommande = 0` and multi-select on,
        /// and `entete.no_si_entcdecli` is its reference field. Its join tables come from the
        /// form's resources. The state column is built with format `ProcString`, but the
        /// constructor hides it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeCdeInternet));
            this.browseCdes = new Browse.Browse();
            this.bColCdeNoCde = new Browse.BrowseColumnHeader();
            this.bColCdeIPS2NoCde = new Browse.BrowseColumnHeader();
            this.bColCdeSite = new Browse.BrowseColumnHeader();
            this.bColCdeClient = new Browse.BrowseColumnHeader();
            this.bColCdeEmail = new Browse.BrowseColumnHeader();
            this.bColCdeDateCde = new Browse.BrowseColumnHeader();
            this.bColCdeEtatCde = new Browse.BrowseColumnHeader();
            this.bColCdeRemise = new Browse.BrowseColumnHeader();
            this.bColCdeFdP = new Browse.BrowseColumnHeader();
            this.bColCdeTotalTTC = new Browse.BrowseColumnHeader();
            this.bColCdeProfil = new Browse.BrowseColumnHeader();
            this.bTag = new Browse.BrowseColumnHeader();
            this.imageListCde = new System.Windows.Forms.ImageList(this.components);
            this.bStyleEmpty = new Listes.BStyle();
            this.bStyleCanceled = new Listes.BStyle();
            this.bStylePrepa = new Listes.BStyle();
            this.bStyleOk = new Listes.BStyle();
            this.bStyleNew = new Listes.BStyle();
            this.bStylePaiement = new Listes.BStyle();
            this.vButtonGerer = new MelnoBex.VButton();
            this.vTabControlCdes = new MelnoBex.VTabControl();
            this.vTabPageAtraiter = new MelnoBex.VTabPage();
            this.vTabPageAttentePaiement = new MelnoBex.VTabPage();
            this.vTabPagePartiellementEnvoyee = new MelnoBex.VTabPage();
            this.vTabPageEnPrepa = new MelnoBex.VTabPage();
            this.vTabPageAnnulees = new MelnoBex.VTabPage();
            this.vTabPageFinie = new MelnoBex.VTabPage();
            this.vTabPageToutes = new MelnoBex.VTabPage();
            this.vButtonTemplateCreer = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonBC = new MelnoBex.VButton();
            this.vButtonAffecter = new MelnoBex.VButton();
            this.avRechFileProfil = new AvTextBox.AvRechFile();
            this.vButtonFacture = new MelnoBex.VButton();
            this.vButtonTemplateClose = new MelnoBex.Templates.VButtonTemplate();
            this.vTabControlCdes.SuspendLayout();
            this.vTabPageAtraiter.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseCdes
            // 
            this.browseCdes.ActiveLecture = false;
            this.browseCdes.AllowDrop = true;
            this.browseCdes.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCdes.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCdes.BCreer = null;
            this.browseCdes.BLien = null;
            this.browseCdes.BModifier = null;
            this.browseCdes.BSelect = null;
            this.browseCdes.BSupprimer = null;
            this.browseCdes.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCdes.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCdes.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCdes.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCdes.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCdes.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCdes.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCdes.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColCdeNoCde,
            this.bColCdeIPS2NoCde,
            this.bColCdeSite,
            this.bColCdeClient,
            this.bColCdeEmail,
            this.bColCdeDateCde,
            this.bColCdeEtatCde,
            this.bColCdeRemise,
            this.bColCdeFdP,
            this.bColCdeTotalTTC,
            this.bColCdeProfil,
            this.bTag});
            this.browseCdes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseCdes.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCdes.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCdes.LinkedTabForms = null;
            this.browseCdes.Location = new System.Drawing.Point(3, 3);
            this.browseCdes.MultiSelect = true;
            this.browseCdes.Name = "browseCdes";
            this.browseCdes.SelectNiveauTree = 0;
            this.browseCdes.Size = new System.Drawing.Size(657, 311);
            this.browseCdes.SmallImageList = this.imageListCde;
            this.browseCdes.SqlAddColSelect = "COALESCE(entete.no_profil,\'0\')";
            this.browseCdes.SqlAddTable = resources.GetString("browseCdes.SqlAddTable");
            this.browseCdes.SqlAddWhere = "entete.typecommande = 0";
            this.browseCdes.SqlAddWhereAvancer = "";
            this.browseCdes.SqlChampDeReference = "entete.no_si_entcdecli";
            this.browseCdes.SqlHavingFiltre = "";
            this.browseCdes.SQLLien = "";
            this.browseCdes.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyleEmpty,
            this.bStyleCanceled,
            this.bStylePrepa,
            this.bStyleOk,
            this.bStyleNew,
            this.bStylePaiement});
            this.browseCdes.SupportLocalization = false;
            this.browseCdes.TabIndex = 0;
            this.browseCdes.TailleHeader = 20;
            this.browseCdes.Tailleligne = 18;
            this.browseCdes.TailleSupHeader = 20;
            this.browseCdes.Text = "browse1";
            this.vToolTip.SetToolTip(this.browseCdes, "");
            this.browseCdes.TreeColumn = null;
            this.browseCdes.TypeFormSaisie = "";
            this.browseCdes.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCdes_SelectedIndexChanged);
            this.browseCdes.DoubleClick += new System.EventHandler(this.browseCdes_DoubleClick);
            // 
            // bColCdeNoCde
            // 
            this.bColCdeNoCde.ChampSQL = "entete.no_si_entcdecli, entete.code_ent, entete.date_cde, entete.typecommande, en" +
                "tete.no_external";
            this.bColCdeNoCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeNoCde.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeNoCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeNoCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeNoCde.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColCdeNoCde.IconPackImg = null;
            this.bColCdeNoCde.ListView = this.browseCdes;
            this.bColCdeNoCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeNoCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeNoCde.Text = "Numéro";
            this.bColCdeNoCde.Width = 70;
            // 
            // bColCdeIPS2NoCde
            // 
            this.bColCdeIPS2NoCde.ChampSQL = "entete.no_si_entcdecli";
            this.bColCdeIPS2NoCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeIPS2NoCde.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeIPS2NoCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeIPS2NoCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeIPS2NoCde.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColCdeIPS2NoCde.IconPackImg = null;
            this.bColCdeIPS2NoCde.ListView = this.browseCdes;
            this.bColCdeIPS2NoCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeIPS2NoCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeIPS2NoCde.Text = "N° IPSv2";
            this.bColCdeIPS2NoCde.Width = 70;
            // 
            // bColCdeSite
            // 
            this.bColCdeSite.ChampSQL = "site.libelle";
            this.bColCdeSite.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeSite.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeSite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeSite.FormatChamp = Listes.ColumnCasing.Style;
            this.bColCdeSite.IconPackImg = null;
            this.bColCdeSite.ListView = this.browseCdes;
            this.bColCdeSite.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeSite.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeSite.Text = "Site Internet";
            this.bColCdeSite.Width = 90;
            // 
            // bColCdeClient
            // 
            this.bColCdeClient.ChampSQL = "membre.nom";
            this.bColCdeClient.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeClient.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeClient.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeClient.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeClient.FormatChamp = Listes.ColumnCasing.Upper;
            this.bColCdeClient.IconPackImg = null;
            this.bColCdeClient.ListView = this.browseCdes;
            this.bColCdeClient.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeClient.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeClient.Text = "Client";
            this.bColCdeClient.Width = 90;
            // 
            // bColCdeEmail
            // 
            this.bColCdeEmail.ChampSQL = "membre.mail";
            this.bColCdeEmail.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEmail.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEmail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeEmail.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColCdeEmail.IconPackImg = null;
            this.bColCdeEmail.ListView = this.browseCdes;
            this.bColCdeEmail.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeEmail.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEmail.Text = "Adresse email";
            this.bColCdeEmail.Width = 100;
            // 
            // bColCdeDateCde
            // 
            this.bColCdeDateCde.ChampSQL = "UPPER(entete.date_cde)";
            this.bColCdeDateCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeDateCde.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeDateCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeDateCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeDateCde.FormatChamp = Listes.ColumnCasing.Date;
            this.bColCdeDateCde.IconPackImg = null;
            this.bColCdeDateCde.ListView = this.browseCdes;
            this.bColCdeDateCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeDateCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeDateCde.Text = "Date de commande";
            this.bColCdeDateCde.Width = 90;
            // 
            // bColCdeEtatCde
            // 
            this.bColCdeEtatCde.ChampSQL = "entete.etat";
            this.bColCdeEtatCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEtatCde.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeEtatCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEtatCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeEtatCde.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColCdeEtatCde.IconPackImg = null;
            this.bColCdeEtatCde.ImageIndex = 0;
            this.bColCdeEtatCde.ListView = this.browseCdes;
            this.bColCdeEtatCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeEtatCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeEtatCde.Text = "Etat";
            this.bColCdeEtatCde.Width = 50;
            // 
            // bColCdeRemise
            // 
            this.bColCdeRemise.ChampSQL = "entete.remise_client";
            this.bColCdeRemise.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeRemise.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeRemise.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeRemise.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeRemise.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bColCdeRemise.IconPackImg = null;
            this.bColCdeRemise.ListView = this.browseCdes;
            this.bColCdeRemise.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeRemise.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeRemise.Text = "Remise client";
            this.bColCdeRemise.Width = 70;
            // 
            // bColCdeFdP
            // 
            this.bColCdeFdP.ChampSQL = "entete.frais_de_port";
            this.bColCdeFdP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeFdP.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeFdP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeFdP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeFdP.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bColCdeFdP.IconPackImg = null;
            this.bColCdeFdP.ListView = this.browseCdes;
            this.bColCdeFdP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeFdP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeFdP.Text = "Frais de port";
            this.bColCdeFdP.Width = 70;
            // 
            // bColCdeTotalTTC
            // 
            this.bColCdeTotalTTC.ChampSQL = "entete.totalttc - entete.remise_client + entete.frais_de_port";
            this.bColCdeTotalTTC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeTotalTTC.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeTotalTTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeTotalTTC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeTotalTTC.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bColCdeTotalTTC.IconPackImg = null;
            this.bColCdeTotalTTC.ListView = this.browseCdes;
            this.bColCdeTotalTTC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeTotalTTC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeTotalTTC.Text = "Total TTC";
            this.bColCdeTotalTTC.Width = 70;
            // 
            // bColCdeProfil
            // 
            this.bColCdeProfil.ChampSQL = "p.utilisateur";
            this.bColCdeProfil.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeProfil.ColForeColor = System.Drawing.Color.Black;
            this.bColCdeProfil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeProfil.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColCdeProfil.FormatChamp = Listes.ColumnCasing.Style;
            this.bColCdeProfil.IconPackImg = null;
            this.bColCdeProfil.ListView = this.browseCdes;
            this.bColCdeProfil.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColCdeProfil.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColCdeProfil.Text = "Préparateur";
            this.bColCdeProfil.Width = 90;
            // 
            // bTag
            // 
            this.bTag.ChampSQL = "entete.tag";
            this.bTag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.ColForeColor = System.Drawing.Color.Black;
            this.bTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTag.FormatChamp = Listes.ColumnCasing.Normal;
            this.bTag.IconPackImg = null;
            this.bTag.ListView = this.browseCdes;
            this.bTag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTag.Text = "Tag";
            // 
            // imageListCde
            // 
            this.imageListCde.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListCde.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListCde.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyleEmpty
            // 
            this.bStyleEmpty.BackColor = System.Drawing.Color.White;
            this.bStyleEmpty.CadreColor = System.Drawing.Color.Black;
            this.bStyleEmpty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleEmpty.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleEmpty.IconPackImg = null;
            this.bStyleEmpty.IconSize = 32;
            this.bStyleEmpty.ImageIndex = 5;
            this.bStyleEmpty.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleEmpty.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleEmpty.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyleCanceled
            // 
            this.bStyleCanceled.BackColor = System.Drawing.Color.White;
            this.bStyleCanceled.CadreColor = System.Drawing.Color.Black;
            this.bStyleCanceled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleCanceled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleCanceled.IconPackImg = null;
            this.bStyleCanceled.IconSize = 32;
            this.bStyleCanceled.ImageIndex = 0;
            this.bStyleCanceled.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleCanceled.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleCanceled.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStylePrepa
            // 
            this.bStylePrepa.BackColor = System.Drawing.Color.White;
            this.bStylePrepa.CadreColor = System.Drawing.Color.Black;
            this.bStylePrepa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStylePrepa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStylePrepa.IconPackImg = null;
            this.bStylePrepa.IconSize = 32;
            this.bStylePrepa.ImageIndex = 1;
            this.bStylePrepa.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStylePrepa.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStylePrepa.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyleOk
            // 
            this.bStyleOk.BackColor = System.Drawing.Color.White;
            this.bStyleOk.CadreColor = System.Drawing.Color.Black;
            this.bStyleOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleOk.IconPackImg = null;
            this.bStyleOk.IconSize = 32;
            this.bStyleOk.ImageIndex = 2;
            this.bStyleOk.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleOk.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleOk.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyleNew
            // 
            this.bStyleNew.BackColor = System.Drawing.Color.White;
            this.bStyleNew.CadreColor = System.Drawing.Color.Black;
            this.bStyleNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleNew.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleNew.IconPackImg = null;
            this.bStyleNew.IconSize = 32;
            this.bStyleNew.ImageIndex = 3;
            this.bStyleNew.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleNew.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleNew.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStylePaiement
            // 
            this.bStylePaiement.BackColor = System.Drawing.Color.White;
            this.bStylePaiement.CadreColor = System.Drawing.Color.Black;
            this.bStylePaiement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStylePaiement.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStylePaiement.IconPackImg = null;
            this.bStylePaiement.IconSize = 32;
            this.bStylePaiement.ImageIndex = 4;
            this.bStylePaiement.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStylePaiement.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStylePaiement.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vButtonGerer
            // 
            this.vButtonGerer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonGerer.IconSize = 32;
            this.vButtonGerer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonGerer.ImageFromIconPack = "Modifier";
            this.vButtonGerer.Location = new System.Drawing.Point(94, 362);
            this.vButtonGerer.MultiLineLabel = true;
            this.vButtonGerer.Name = "vButtonGerer";
            this.vButtonGerer.Size = new System.Drawing.Size(75, 23);
            this.vButtonGerer.TabIndex = 2;
            this.vButtonGerer.Text = "&Gérer";
            this.vToolTip.SetToolTip(this.vButtonGerer, "");
            this.vButtonGerer.UseVisualStyleBackColor = true;
            this.vButtonGerer.Click += new System.EventHandler(this.vButtonPrepare_Click);
            // 
            // vTabControlCdes
            // 
            this.vTabControlCdes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControlCdes.Controls.Add(this.vTabPageAtraiter);
            this.vTabControlCdes.Controls.Add(this.vTabPageAttentePaiement);
            this.vTabControlCdes.Controls.Add(this.vTabPagePartiellementEnvoyee);
            this.vTabControlCdes.Controls.Add(this.vTabPageEnPrepa);
            this.vTabControlCdes.Controls.Add(this.vTabPageAnnulees);
            this.vTabControlCdes.Controls.Add(this.vTabPageFinie);
            this.vTabControlCdes.Controls.Add(this.vTabPageToutes);
            this.vTabControlCdes.Location = new System.Drawing.Point(12, 12);
            this.vTabControlCdes.Name = "vTabControlCdes";
            this.vTabControlCdes.SelectedIndex = 0;
            this.vTabControlCdes.Size = new System.Drawing.Size(671, 343);
            this.vTabControlCdes.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vTabControlCdes, "");
            this.vTabControlCdes.SelectedIndexChanged += new System.EventHandler(this.vTabControlCdes_SelectedIndexChanged);
            // 
            // vTabPageAtraiter
            // 
            this.vTabPageAtraiter.Controls.Add(this.browseCdes);
            this.vTabPageAtraiter.Location = new System.Drawing.Point(4, 22);
            this.vTabPageAtraiter.Name = "vTabPageAtraiter";
            this.vTabPageAtraiter.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageAtraiter.Size = new System.Drawing.Size(663, 317);
            this.vTabPageAtraiter.TabIndex = 0;
            this.vTabPageAtraiter.Text = "A traiter";
            this.vToolTip.SetToolTip(this.vTabPageAtraiter, "");
            this.vTabPageAtraiter.UseVisualStyleBackColor = true;
            // 
            // vTabPageAttentePaiement
            // 
            this.vTabPageAttentePaiement.Location = new System.Drawing.Point(4, 22);
            this.vTabPageAttentePaiement.Name = "vTabPageAttentePaiement";
            this.vTabPageAttentePaiement.Size = new System.Drawing.Size(663, 317);
            this.vTabPageAttentePaiement.TabIndex = 4;
            this.vTabPageAttentePaiement.Text = "Attente paiement";
            this.vToolTip.SetToolTip(this.vTabPageAttentePaiement, "");
            // 
            // vTabPagePartiellementEnvoyee
            // 
            this.vTabPagePartiellementEnvoyee.Location = new System.Drawing.Point(4, 22);
            this.vTabPagePartiellementEnvoyee.Name = "vTabPagePartiellementEnvoyee";
            this.vTabPagePartiellementEnvoyee.Size = new System.Drawing.Size(663, 317);
            this.vTabPagePartiellementEnvoyee.TabIndex = 5;
            this.vTabPagePartiellementEnvoyee.Text = "Partiellement envoyée";
            this.vToolTip.SetToolTip(this.vTabPagePartiellementEnvoyee, "");
            // 
            // vTabPageEnPrepa
            // 
            this.vTabPageEnPrepa.Location = new System.Drawing.Point(4, 22);
            this.vTabPageEnPrepa.Name = "vTabPageEnPrepa";
            this.vTabPageEnPrepa.Size = new System.Drawing.Size(663, 317);
            this.vTabPageEnPrepa.TabIndex = 6;
            this.vTabPageEnPrepa.Text = "En préparation...";
            this.vToolTip.SetToolTip(this.vTabPageEnPrepa, "");
            // 
            // vTabPageAnnulees
            // 
            this.vTabPageAnnulees.Location = new System.Drawing.Point(4, 22);
            this.vTabPageAnnulees.Name = "vTabPageAnnulees";
            this.vTabPageAnnulees.Size = new System.Drawing.Size(663, 317);
            this.vTabPageAnnulees.TabIndex = 2;
            this.vTabPageAnnulees.Text = "Annulées";
            this.vToolTip.SetToolTip(this.vTabPageAnnulees, "");
            // 
            // vTabPageFinie
            // 
            this.vTabPageFinie.Location = new System.Drawing.Point(4, 22);
            this.vTabPageFinie.Name = "vTabPageFinie";
            this.vTabPageFinie.Size = new System.Drawing.Size(663, 317);
            this.vTabPageFinie.TabIndex = 7;
            this.vTabPageFinie.Text = "Finies avec succès";
            this.vToolTip.SetToolTip(this.vTabPageFinie, "");
            // 
            // vTabPageToutes
            // 
            this.vTabPageToutes.Location = new System.Drawing.Point(4, 22);
            this.vTabPageToutes.Name = "vTabPageToutes";
            this.vTabPageToutes.Size = new System.Drawing.Size(663, 317);
            this.vTabPageToutes.TabIndex = 3;
            this.vTabPageToutes.Text = "Toutes";
            this.vToolTip.SetToolTip(this.vTabPageToutes, "");
            // 
            // vButtonTemplateCreer
            // 
            this.vButtonTemplateCreer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonTemplateCreer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
            this.vButtonTemplateCreer.IconSize = 32;
            this.vButtonTemplateCreer.Image = null;
            this.vButtonTemplateCreer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateCreer.ImageFromIconPack = "Creer";
            this.vButtonTemplateCreer.Location = new System.Drawing.Point(13, 362);
            this.vButtonTemplateCreer.MultiLineLabel = true;
            this.vButtonTemplateCreer.Name = "vButtonTemplateCreer";
            this.vButtonTemplateCreer.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCreer.TabIndex = 6;
            this.vButtonTemplateCreer.Text = "&Créer";
            this.vToolTip.SetToolTip(this.vButtonTemplateCreer, "Crée un nouvel enregistrement");
            this.vButtonTemplateCreer.UseVisualStyleBackColor = true;
            this.vButtonTemplateCreer.Click += new System.EventHandler(this.vButtonTemplateCreer_Click);
            // 
            // vButtonBC
            // 
            this.vButtonBC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonBC.IconSize = 32;
            this.vButtonBC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonBC.ImageFromIconPack = "imprimer";
            this.vButtonBC.Location = new System.Drawing.Point(178, 362);
            this.vButtonBC.MultiLineLabel = true;
            this.vButtonBC.Name = "vButtonBC";
            this.vButtonBC.Size = new System.Drawing.Size(99, 23);
            this.vButtonBC.TabIndex = 7;
            this.vButtonBC.Text = "&Bon de cde";
            this.vToolTip.SetToolTip(this.vButtonBC, "");
            this.vButtonBC.UseVisualStyleBackColor = true;
            this.vButtonBC.Click += new System.EventHandler(this.vButtonBC_Click);
            // 
            // vButtonAffecter
            // 
            this.vButtonAffecter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonAffecter.IconSize = 32;
            this.vButtonAffecter.ImageFromIconPack = null;
            this.vButtonAffecter.Location = new System.Drawing.Point(513, 362);
            this.vButtonAffecter.MultiLineLabel = true;
            this.vButtonAffecter.Name = "vButtonAffecter";
            this.vButtonAffecter.Size = new System.Drawing.Size(64, 23);
            this.vButtonAffecter.TabIndex = 8;
            this.vButtonAffecter.Text = "Affecter";
            this.vToolTip.SetToolTip(this.vButtonAffecter, "Affecter la commande au profil sélectionné");
            this.vButtonAffecter.UseVisualStyleBackColor = true;
            this.vButtonAffecter.Click += new System.EventHandler(this.vButtonAffecter_Click);
            // 
            // avRechFileProfil
            // 
            this.avRechFileProfil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.avRechFileProfil.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileProfil.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileProfil.IgnoreRef = "";
            this.avRechFileProfil.Location = new System.Drawing.Point(386, 363);
            this.avRechFileProfil.Name = "avRechFileProfil";
            this.avRechFileProfil.PreActiveRechereche = false;
            this.avRechFileProfil.Size = new System.Drawing.Size(121, 21);
            this.avRechFileProfil.SqlAddTable = "profil";
            this.avRechFileProfil.SqlChampDeReference = "no_profil";
            this.avRechFileProfil.TabIndex = 9;
            this.avRechFileProfil.TableToUse = AvTextBox.AvRechFile.table.Profils;
            this.avRechFileProfil.Titre = "";
            this.vToolTip.SetToolTip(this.avRechFileProfil, "");
            // 
            // vButtonFacture
            // 
            this.vButtonFacture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonFacture.Enabled = false;
            this.vButtonFacture.IconSize = 32;
            this.vButtonFacture.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonFacture.ImageFromIconPack = "imprimer";
            this.vButtonFacture.Location = new System.Drawing.Point(283, 362);
            this.vButtonFacture.MultiLineLabel = true;
            this.vButtonFacture.Name = "vButtonFacture";
            this.vButtonFacture.Size = new System.Drawing.Size(70, 23);
            this.vButtonFacture.TabIndex = 10;
            this.vButtonFacture.Text = "&Facture";
            this.vToolTip.SetToolTip(this.vButtonFacture, "");
            this.vButtonFacture.UseVisualStyleBackColor = true;
            this.vButtonFacture.Click += new System.EventHandler(this.vButtonFacture_Click);
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(608, 361);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 11;
            this.vButtonTemplateClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // ListeCdeInternet
            // 
            this.AcceptButton = this.vButtonGerer;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonTemplateClose;
            this.ClientSize = new System.Drawing.Size(695, 397);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vButtonFacture);
            this.Controls.Add(this.avRechFileProfil);
            this.Controls.Add(this.vButtonAffecter);
            this.Controls.Add(this.vButtonBC);
            this.Controls.Add(this.vButtonTemplateCreer);
            this.Controls.Add(this.vTabControlCdes);
            this.Controls.Add(this.vButtonGerer);
            this.MinimumSize = new System.Drawing.Size(703, 431);
            this.Name = "ListeCdeInternet";
            this.Text = "Gestion des commandes client";
            this.vToolTip.SetToolTip(this, "");
            this.vTabControlCdes.ResumeLayout(false);
            this.vTabPageAtraiter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
