/*
 * Shows barcode-entry header files of five kinds (inventory, transfer, reception, supplier return,
 * price change) in one tab each, and lets the user delete them, push them to the database and
 * print their labels. Each tab holds a Browse list with its own SQL. The constructor loads the
 * state icons and shares one seven-style layout across all lists, then moves every tab page out of
 * the tab control. InitSpecific must then be called: it adds back only the requested kinds and
 * removes any kind the current rights do not cover. The update buttons and AskForMAJ run an update
 * treatment on a background Traitment per header, and each completion handler reloads the matching
 * list.
 */
using System;
using System.Drawing;
using System.Data;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;

using LoadResources;
using MelnoBex;
using Listes;
using AvControl;
using Browse;
using ObnoTor;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LienSGBDM;
using TemplateRecord;
using RepGestionSQL;
using RepClient;
using Parametre;
using static DalvaFen.ProcedureFormatage;
using DesignProgress;
using Port;
using PlugIns;
using IOLicence;
using ImpressionDirect;
using SaisieCodeBarres.MajBar;

namespace SaisieCodeBarres
{
	/// <summary>
	/// Owns the five Browse lists, the header filter held in _NoInvent and the list that general
	/// deletion acts on. FormatLigne reads the update state from the "Maj" column of every row and
	/// paints its first cell.
	/// </summary>
	public class ListeSaisie : VForm
	{
        /// <summary>
        /// Handler signature that receives this list window and an EntSelectedEventArgs carrying a
        /// header number, its update state and whether to close the window.
        /// </summary>
        public delegate void EntSelectedEventHandler(ListeSaisie FenetreSaisie, EntSelectedEventArgs Args);

        /// <summary>
        /// Bit flags, so several kinds can be combined in one value; InitSpecific tests each bit on
        /// its own and opens one tab per bit that is set.
        /// </summary>
        [Flags]
        public enum ListeSaisieType
        {
            Inventaire = 1,
            Transfert = 2,
            Reception = 4,
          ChangementDePrix = 8,
          RetourFournisseur = 16,
          /// <summary>
          /// All is 1+2+4+8+16 = 31, every kind at once.
          /// </summary>
          All = Inventaire | Transfert | Reception | ChangementDePrix | RetourFournisseur
        }

        /// <summary>
        /// List that the general-deletion window works on. InitSpecific sets it to the last kind it
        /// opened, and falls back to browseInv when no bit matched.
        /// </summary>
        private Browse.Browse _BrowseSelected;
        /// <summary>
        /// Setting a non-empty number shows the "only this inventory" check box and turns the
        /// inventory filter on. Setting "" hides the box and, if it was checked, drops the filter
        /// first.
        /// </summary>
        public string NoInvent
        {
            get { return _NoInvent; }
            set 
            {
                // The box is unchecked while _NoInvent still holds the old number. Its
                // CheckedChanged handler then calls ActualizeWhereInvent, which only acts when
                // _NoInvent is not empty, and so resets the SQL filter to "". Doing this after the
                // assignment would leave the old filter in place.
                if (value == "" && _NoInvent != "" && vCheckBoxOnlyInvent.Checked)
                    vCheckBoxOnlyInvent.Checked = false;
                _NoInvent = value;
                if (_NoInvent != "")
                {
                    vCheckBoxOnlyInvent.Visible = true;
                    // If the box is already checked, setting Checked = true would not raise
                    // CheckedChanged, so the filter is rebuilt directly. Otherwise checking the
                    // box rebuilds it through its handler.
                    if (vCheckBoxOnlyInvent.Checked)
                        ActualizeWhereInvent();
                    else
                        vCheckBoxOnlyInvent.Checked = true;
                }
                else
                    vCheckBoxOnlyInvent.Visible = false;
            }
        }
        /// <summary>
        /// The getter reports whether the inventory update button is visible. The setter only
        /// attaches that button to browseInv as its selection button, or detaches it with null.
        /// </summary>
        public bool InvSelectionButton
        {
            get 
            { return vButtonMajInv.Visible; }
            set 
            {
                if (value)
                    browseInv.BSelect = vButtonMajInv;
                else
                    browseInv.BSelect = null;
            }
        }
        /// <summary>
        /// Référence sur l'inventaire pour lequel on veut sélectionner les fichiers (champ inventaire.no_invent)
        /// </summary>
        private string _NoInvent = "";
        /// <summary>
        /// Defaults to all five kinds, the same value as ListeSaisieType.All.
        /// </summary>
        public ListeSaisieType WantedList = ListeSaisieType.Inventaire | ListeSaisieType.Transfert | ListeSaisieType.Reception | ListeSaisieType.ChangementDePrix | ListeSaisieType.RetourFournisseur;

        /// <summary>
        /// Brand number mapped to the supplier numbers linked to it. The map is rebuilt by
        /// GetFournisseurs and filled row by row in getFourn_DatasTraitment.
        /// </summary>
        private Dictionary<string, List<string>> _MarqueFourns = new Dictionary<string, List<string>>();
        /// <summary>
        /// Brand number mapped to brand name. It is filled together with _MarqueFourns, once per
        /// brand, the first time that brand appears.
        /// </summary>
        private Dictionary<string, string> _Marques = new Dictionary<string, string>();

        #region Constructeur/Destructeur

        /// <summary>
        /// The setup order matters. Icons and styles are built on browseInv first, because
        /// PublishStyleToBrowse copies browseInv's styles to the other lists. The tab pages are
        /// only parked at the end, so InitSpecific can choose which ones come back.
        /// </summary>
        public ListeSaisie()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
            // Sets the first enabled state of the ticket-print button from the printer setting and
            // the current selection.
            CheckImpressionDirecte();

            /// Gestion des icones dans les listes, pour savoir si les enregistrements sont <seealso cref="DalvaFen.OpMaj"/>
            imageList1.Images.Add(LoadPack.Images("NullIcon", 32));
            imageList1.Images.Add(LoadPack.Images("MiseJourErr", 32));
            imageList1.Images.Add(LoadPack.Images("MiseJourOK", 32));

            BStyle styleNull = new BStyle();
            BStyle styleErr = new BStyle();
            BStyle styleOk = new BStyle();
            // The three update-state styles in index order: 0 never updated, 1 updated with
            // errors, 2 fully updated.
            BStyle[] styles = new BStyle[] { styleNull, styleErr, styleOk };
            styleNull.ImageIndex = 0;
            styleErr.ImageIndex = 1;
            styleOk.ImageIndex = 2;

            browseInv.StyleCase.AddRange(styles);
            // Inventory rows (MskLabel): BRONZE for their cells, then their three states
            BStyle styleBronze = new BStyle();
            styleBronze.ColorStyleDefaut = false;
            styleBronze.BackColor = Color.FromArgb(235, 215, 185);
            browseInv.StyleCase.Add(styleBronze);
            // browseInv's StyleCase ends up as 0–2 the plain state styles, 3 plain bronze, and 4–6
            // bronze copies of the states. Each bronze copy sits exactly four slots after its
            // plain state, which is what the "+= 4" in FormatLigne relies on.
            foreach (BStyle style in styles)
            {
                BStyle styleInv = (BStyle)style.Clone();
                styleInv.ColorStyleDefaut = false;
                styleInv.BackColor = styleBronze.BackColor;
                browseInv.StyleCase.Add(styleInv);
            }
            // The other lists receive the same three style objects for now. PublishStyleToBrowse,
            // at the end of the constructor, clears these lists and refills them with clones of
            // browseInv's seven styles.
            browseTra.StyleCase.AddRange(styles);
            browseRet.StyleCase.AddRange(styles);
            browseRec.StyleCase.AddRange(styles);
            browsePrix.StyleCase.AddRange(styles);
            browseInv.procGT = IconMaj;
            browseTra.procGT = IconMaj;
            browseRet.procGT = IconMaj;
            browseRec.procGT = IconMaj;
            browsePrix.procGT = IconMaj;


            // The tooltip is a translated legend of the three update-state icons. The same text is
            // put on the date column of every list.
            bColumnChgDate.InfoToolTip = LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour\n?IMG<MiseJourOK> Saisie mise à jour entièrement\n?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnInvDate.InfoToolTip = LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour\n?IMG<MiseJourOK> Saisie mise à jour entièrement\n?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnRecDate.InfoToolTip = LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour\n?IMG<MiseJourOK> Saisie mise à jour entièrement\n?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnTraDate.InfoToolTip = LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour\n?IMG<MiseJourOK> Saisie mise à jour entièrement\n?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");
            bColumnRetDate.InfoToolTip = LoadPack.Translate("?IMG<NullIcon> Saisie jamais mise à jour\n?IMG<MiseJourOK> Saisie mise à jour entièrement\n?IMG<MiseJourErr> Saisie mise à jour avec des erreurs");

            /// Gestion des icone par type dans les transferts
            bColumnTraType.procStyle = FormatTypeTransfert;
            // Both type columns show their numeric e.flag value through a formatter that turns it
            // into a translated label.
            bColumnRecType.procStyle = FormatTypeReception;

            /// Collection
            AutoFormat.ForceFormat(bColumnTraColl, FormatHeaderType.Collection, "c");
            AutoFormat.ForceFormat(bColumnRecColl, FormatHeaderType.Collection, "c");
            AutoFormat.ForceFormat(bColumnRetColl, FormatHeaderType.Collection, "c");
            AutoFormat.ForceFormat(bColumnChgColl, FormatHeaderType.Collection, "c");
            
            /// Magasin
            AutoFormat.ForceFormat(bColumnInvMag, FormatHeaderType.Magasin, "m");
            AutoFormat.ForceFormat(bColumnRecMag, FormatHeaderType.Magasin, "m");
            AutoFormat.ForceFormat(bColumnRetMag, FormatHeaderType.Magasin, "m");
            AutoFormat.ForceFormat(bColumnChgMag, FormatHeaderType.Magasin, "m");


            // Every list that must share the style layout and the row formatter.
            Browse.Browse[] browses = new Browse.Browse[] { browseInv, browseTra, browseRet, browseRec, browsePrix };
            
            /// On utilise un TabControl temporaire pour nettoyer les onglets directement
            VTabControl tmpTabControl = new VTabControl();
            // The hidden control takes in all the tab pages, so that vTabSaisie can be emptied.
            // The pages stay alive for InitSpecific to add back.
            Controls.Add(tmpTabControl);
            tmpTabControl.Visible = false;
            // (sur une copie : sous Mono la collection perd chaque onglet déplacé, et l'onglet suivant, sauté, restait hors de la fenêtre)
            foreach (VTabPage tmpTabPage in new System.Collections.ArrayList(vTabSaisie.TabPages))
                tmpTabControl.TabPages.Add(tmpTabPage);
            // From here the window shows no tab until InitSpecific adds the ones that are wanted
            // and allowed.
            vTabSaisie.TabPages.Clear();

            // This runs after the bronze styles exist on browseInv, so the copies made for the
            // other lists include all seven entries.
            PublishStyleToBrowse(browses);

            // The inventory-only filter box stays hidden until NoInvent is given a number, and
            // browseInv starts without a selection button.
            vCheckBoxOnlyInvent.Visible = false;
            InvSelectionButton = false;
            browseTra.CurrentFilter.ExcludeId.Add("Enttra"); // we exclude Transferts en cours filter to avoid displaying those.
        }


        /// <summary>
        /// Row formatter that picks the first cell's appearance from the integer in reader column
        /// 0. EnProgression gives the error look, TraiteCorrectement gives the success look, and
        /// any other value gives the warning look.
        /// </summary>
        private void IconMaj(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
        {
            // The row just read has already been appended, so the last item in the collection is
            // the one to style.
            BListViewItem it = items[items.Count - 1];
            switch (Reader.GetInt32(0))/*Colonne fictive maj est en 0.*/
            {
                case (int)OpMaj.EnProgression:
                    it.data[0].Apparence = MskLabel.DEFAULT_ERROR;
                    break;
                case (int)OpMaj.TraiteCorrectement:
                    it.data[0].Apparence = MskLabel.DEFAULT_SUCCESS;
                    break;
                default:
                    it.data[0].Apparence = MskLabel.WARNING;
                    break;
            }
        }

        /// <summary>Formattage du type des transferts, afin d'avoir le libellé traduit</summary>
        private string FormatTypeTransfert(IParamsValues UserParam, object[] Reader)
        {
            // Reader[0] holds the e.flag value of the transfer type column. It is cast to OpTra
            // and replaced by its translated description.
            OpTra type = (OpTra)Reader[0];
            return LoadPack.Translate(type.ReturnDescription());
        }

        /// <summary>Formattage du type des réceptions, afin d'avoir le libellé traduit</summary>
        private string FormatTypeReception(IParamsValues UserParam, object[] Reader)
        {
            // Same as for transfers, using the reception type enum OpRec on the reception flag
            // column.
            OpRec type = (OpRec)Reader[0];
            return LoadPack.Translate(type.ReturnDescription());
        }

        /// <summary>
        /// Gives every list the same row formatter and the same style order, so a style index means
        /// the same thing in each of them.
        /// </summary>
        private void PublishStyleToBrowse(Browse.Browse[] Browses)
        {
            foreach (Browse.Browse browse in Browses)
            {
                browse.ActiveLecture = false; /// On désactive les infobulle de lecture sur les browses, puisqu'on utilise les styles pour afficher un comportement similaire.
                browse.procGT = FormatLigne; /// Format des lignes de toutes les Browses de om de saisie.
                if (browse != browseInv) /// La browse inventaire comporte déjà les styles de navigation (on ne perd pas de temps à en recréer dessus)
                {
                    // Each list gets its own clones in browseInv's order. A change to one list's
                    // style then cannot affect the others.
                    browse.StyleCase.Clear();
                    foreach (BStyle bStyle in browseInv.StyleCase)
                        browse.StyleCase.Add(bStyle.Clone() as BStyle);
                }
            }
        }

        #endregion

        #region Initialisation d'onglets

        /// <summary>
        /// Adds one tab per bit set in myParam, in the order inventory, transfer, reception,
        /// return, price change. The window title and _BrowseSelected keep the values of the last
        /// matching branch. For example, Inventaire | Reception gives two tabs, the reception title
        /// and browseRec as the deletion target. Afterwards, every tab whose right is missing is
        /// removed.
        /// </summary>
        public void InitSpecific(ListeSaisieType myParam)
        {
            try
            {
            SuspendLayout();
            // Clears any tabs left by an earlier call, so calling this again replaces the set of
            // tabs instead of adding to it.
            vTabSaisie.TabPages.Clear();
            // Each bit is tested with &, so any combination of kinds works; a zero value opens no
            // tab.
            if ((myParam & ListeSaisieType.Inventaire) > 0)
            {
                browseInv.GeneListe();
                Text = LoadPack.Translate("Gestion des saisies d'inventaire par codes barres");
                vTabSaisie.TabPages.Add(vTabPageInv);
                _BrowseSelected = browseInv;
                AutoFormat.ForceFormat(bColumnInvMag, FormatHeaderType.Magasin, "m");
            }
            if ((myParam & ListeSaisieType.Transfert) > 0)
            {
                browseTra.GeneListe();
                Text = LoadPack.Translate("Gestion des saisies de transfert par codes barres");
                vTabSaisie.TabPages.Add(vTabPageTra);
                _BrowseSelected = browseTra;
                AutoFormat.ForceFormat(bColumnRetMag, FormatHeaderType.Magasin, "m");
            }
            if ((myParam & ListeSaisieType.Reception) > 0)
            {
                browseRec.GeneListe();
                Text = LoadPack.Translate("Gestion des saisies de réception par codes barres");
                vTabSaisie.TabPages.Add(vTabPageRec);
                _BrowseSelected = browseRec;
                AutoFormat.ForceFormat(bColumnRecMag, FormatHeaderType.Magasin, "m");
            }
            if ((myParam & ListeSaisieType.RetourFournisseur) > 0)
            {
                browseRet.GeneListe();
                Text = LoadPack.Translate("Gestion des saisies de retour par codes barres");
                vTabSaisie.TabPages.Add(vTabPageRet);
                _BrowseSelected = browseRet;
            }
            if ((myParam & ListeSaisieType.ChangementDePrix) > 0)
            {
                browsePrix.GeneListe();
                Text = LoadPack.Translate("Gestion des saisies de changement de prix par codes barres");
                vTabSaisie.TabPages.Add(vTabPageChg);
                _BrowseSelected = browsePrix;
                AutoFormat.ForceFormat(bColumnChgMag, FormatHeaderType.Magasin, "m");
            }

            // With no matching bit, general deletion still has a list to work on.
            if (_BrowseSelected == null)
                _BrowseSelected = browseInv;
            // Tester la licence et supprimer les form non autorisée
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SaisieParCodeBarre_Inventaire))
                vTabSaisie.TabPages.Remove(vTabPageInv);
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SaisieParCodeBarre_ChangementPrix))
            vTabSaisie.TabPages.Remove(vTabPageChg);
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SaisieParCodeBarre_Reception))
                vTabSaisie.TabPages.Remove(vTabPageRec);
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SaisieParCodeBarre_RetourFournisseur))
                vTabSaisie.TabPages.Remove(vTabPageRet);
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.SaisieParCodeBarre_Transfert))
                vTabSaisie.TabPages.Remove(vTabPageTra);
            }
            finally
            {
            // Inside finally, so layout is resumed even when generating a list or checking rights
            // throws.
            ResumeLayout();
            }

        }

        /// <summary>
        /// Restores the tab the user last had selected, using the form's save name and the key
        /// "LoadListe". With a single tab there is nothing to choose.
        /// </summary>
        private void ChargerOnglet_ApresLectureXml(object sender, EventArgs e)
        {
            if (vTabSaisie.TabPages.Count > 1)
            {
                // The current index is the default when no value has been saved yet.
                vTabSaisie.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "LoadListe", vTabSaisie.SelectedIndex);
            }
        }
        /// <summary>
        /// Saves the selected tab index under the same save name and key that
        /// ChargerOnglet_ApresLectureXml reads back.
        /// </summary>
        private void ChargerOnglet_AvantSauvegardXml(object sender, EventArgs e)
        {
            if (vTabSaisie.TabPages.Count > 1)
            {
                Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "LoadListe", vTabSaisie.SelectedIndex);
            }
        }

        #endregion

        #region Récupération des évènements de sélection et création de nouvelle fench

        /// <summary>
        /// Row formatter for every list. It maps the text of the "Maj" column to the first cell's
        /// look: "0" warning, "1" error, "2" success. Anything else, including a NULL read as "",
        /// falls back to the warning look. Rows that have a no_invent column are then moved to
        /// their bronze variants.
        /// </summary>
        private void FormatLigne(IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection ItemsColl, BListViewItem Item)
        {
            // The value is compared as a string, so both numeric and text column types map the
            // same way.
            string maj = Convert.ToString(Reader.GetValue(Reader.GetOrdinal("Maj")));
            switch (maj)
            {
                case "0":/* PARTIALLY = 0 */
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = MskLabel.WARNING;
                    break;
                case "1":/* ERRORS = 1 */
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = MskLabel.DEFAULT_ERROR;
                    break;
                case "2":/* OK = 2 */
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = MskLabel.DEFAULT_SUCCESS;
                    break;
                default:
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence = MskLabel.WARNING;
                    break;
            }

            /// Si il ne s'agit pas d'un inventaire, les lignes ont une couleur différentes
            try
            {
                // GetOrdinal throws IndexOutOfRangeException when a list's query has no no_invent
                // column, and the catch below ignores that. The "> 0" test also skips the case
                // where no_invent is column 0.
                if (Reader.GetOrdinal("no_invent") > 0)
                {
                    // Moves the state look four slots ahead to its bronze copy (for example 2
                    // becomes 6), matching the StyleCase layout built in the constructor. The
                    // remaining cells get plain bronze.
                    ItemsColl[ItemsColl.Count - 1].data[0].Apparence += 4;
                    for (int i = 1; i < browseInv.Columns.Count; i++)
                        ItemsColl[ItemsColl.Count - 1].data[i].Apparence = MskLabel.BRONZE;
                }
            }
            catch (IndexOutOfRangeException)
            {
                /// Pour les ordinal de non trouvé (quel que soit l'objet)
            }
        }
        /// <summary>
        /// Opens the general-deletion window on the list chosen by InitSpecific, owned by this
        /// window.
        /// </summary>
        private void vButtonSupGen_Click(object sender, EventArgs e)
        {
            Suppression NewS = new Suppression(_BrowseSelected);
            // The handler is subscribed before the window is shown, so the lists are reloaded once
            // that window hands control back.
            NewS.ApresParentReactive += new System.EventHandler(NewS_ApresParentReactive);
            NewS.Owner = this;
            NewS.ShowOwned();
        }

        /// <summary>
        /// Only visible lists are reloaded, since a hidden tab gains nothing from a fresh query.
        /// </summary>
        private void NewS_ApresParentReactive(object sender, System.EventArgs e)
        {
            if (browseInv.Visible) browseInv.GeneListe();
            if (browsePrix.Visible) browsePrix.GeneListe();
            if (browseRec.Visible) browseRec.GeneListe();
            if (browseRet.Visible) browseRet.GeneListe();
            if (browseTra.Visible) browseTra.GeneListe();
        }

        /// <summary>
        /// All ten creation and modification handlers pass this window as the browse context, so
        /// the entry form opened from any tab receives this list window.
        /// </summary>
        private void browseInv_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseInv_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }
        private void browseRec_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseRec_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }
        private void browseTra_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseTra_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }
        private void browseRetFourn_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browseRetFourn_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }
        private void browsePrix_EventCreation(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        private void browsePrix_EventModification(object sender, BrowseEventDataArgs e)
        {
            e.BrowseContext = this;
        }

        #endregion

        #region Mise à jour des fichiers saisies

        /// <summary>
        /// Same as the three-argument overload with useRecCde false, so a reception is updated as
        /// OpRec.Reception.
        /// </summary>
        public void AskForMAJ(ListeSaisieType type, string No_Entete)
        {
            AskForMAJ(type, No_Entete, false);
        }

        /// <summary>
        /// Asks for confirmation, reads the header's current maj value on a background treatment,
        /// then starts the matching update with that state. type must be exactly one kind, because
        /// the switch only matches single flag values.
        /// </summary>
        public void AskForMAJ(ListeSaisieType type, string No_Entete, bool useRecCde)
        {
            // The second button (No) is the default, and only an explicit No cancels.
            if (MessageBox.Show("Voulez-vous mettre à jour maintenant en temps réel ?",
                      "MAJ ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) !=
                DialogResult.No)
            {
                StringBuilder queryGetMAJ = new StringBuilder();
                // A null header number becomes "", and single quotes are doubled before the value
                // goes into the SQL literal.
                string noEnteteSql = (No_Entete ?? "").Replace("'", "''");

                switch (type)
                {
                    case ListeSaisieType.Inventaire:
                        queryGetMAJ.AppendFormat("SELECT maj FROM entinvbar WHERE no_entinvbar = '{0}'", noEnteteSql);
                        break;
                    case ListeSaisieType.Reception:
                        queryGetMAJ.AppendFormat("SELECT maj FROM entrecbar WHERE no_entrecbar = '{0}'", noEnteteSql);
                        break;
                    case ListeSaisieType.Transfert:
                        queryGetMAJ.AppendFormat("SELECT maj FROM enttrabar WHERE no_enttrabar = '{0}'",
                                                 noEnteteSql);
                        break;
                      case ListeSaisieType.RetourFournisseur:
                          queryGetMAJ.AppendFormat("SELECT maj FROM entmvtbar WHERE no_entmvtbar = '{0}'", noEnteteSql);
                          break;
                    case ListeSaisieType.ChangementDePrix:
                        queryGetMAJ.AppendFormat("SELECT maj FROM entprixbar WHERE no_entprixbar = '{0}'", noEnteteSql);
                      break;
                }

                // Stays -5 when the query returns no row, and is then passed on as an OpMaj value.
                int flagMaj = -5;
                DesignProgress.Traitment treatTmp = new DesignProgress.Traitment();

                // Runs under the progress treatment. The reader callback keeps the maj value of
                // the last row read.
                treatTmp.TraitmentProc += delegate(DesignProgress.Traitment Source, ProgressStats Stats)
                {
                    RepGestionSQL.SQLDirectReader rdr = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions, queryGetMAJ.ToString());

                    rdr.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
                    {
                        // CancelCheck on each row lets the user's cancel from the progress window
                        // stop the read.
                        while (SqlDataResult.DataReader.Read()) 
                        { 
                            Reader.CancelCheck();
                            flagMaj = SqlDataResult.DataReader.GetInt32(0);
                        }
                    };
                    rdr.Execute(Source);
                };

                // The completion handler only starts the update when the read raised no error.
                // After a failed read, nothing is updated.
                treatTmp.TraitmentComplete += delegate(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null)
                    {
                        switch (type)
                        {
                            case ListeSaisieType.Inventaire:
                                MajInventaire(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.Reception:
                                // useRecCde picks OpRec.Commande instead of OpRec.Reception. This
                                // is the only place that value comes from.
                                if (useRecCde)
                                    MajReception(OpRec.Commande, No_Entete, (OpMaj)flagMaj, "");
                                else
                                    MajReception(OpRec.Reception, No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.Transfert:
                                MajTransfert(No_Entete, (OpMaj)flagMaj, "");
                                break;
                            case ListeSaisieType.RetourFournisseur:
                                MajRetour(No_Entete, (OpMaj)flagMaj, "");
                      break;
                            case ListeSaisieType.ChangementDePrix:
                                MajChangementPrix(No_Entete, (OpMaj)flagMaj, "");
                                break;
                        }
                    }
                };

                // Starts the treatment with this window as owner. The method returns before the
                // read and the update finish.
                treatTmp.BeginExecute(this);
            }
        }
        /// <summary>
        /// Both checking and unchecking rebuild the filter, which is how the NoInvent setter drives
        /// it.
        /// </summary>
        private void vCheckBoxOnlyInvent_CheckedChanged(object sender, EventArgs e)
        {
            ActualizeWhereInvent();
        }
        /// <summary>
        /// Does nothing until NoInvent holds a number. Once it does, the box chooses between
        /// filtering on that inventory and showing every inventory entry.
        /// </summary>
        private void ActualizeWhereInvent()
        {
            if (_NoInvent != "")
            {
                // The alias i is the inventory table joined in browseInv's SqlAddTable, and quotes
                // in the number are doubled.
                if (vCheckBoxOnlyInvent.Checked)
                    browseInv.SqlAddWhere = string.Format("i.no_invent = '{0}'", (_NoInvent ?? "").Replace("'", "''"));
                else
                    browseInv.SqlAddWhere = "";
                // A hidden list keeps the new filter and uses it the next time it is generated.
                if (browseInv.Visible) browseInv.GeneListe();
            }
        }

        #region Suite de la mise à jour

        /// <summary>
        /// Starts one inventory update for each selected row. Rows marked as quarantined are
        /// skipped, and the quarantine check shows its message once per such row.
        /// </summary>
        private void vButtonMajInv_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem Item in browseInv.GetMultiSelect())
            {
                if (!GetEtatQuarantaine(Item.data[browseInv.Columns.Count+1].donnee)) /// Etat quarantaine en dernière position.
                    continue;
                // The header number comes from the reference field e.no_entinvbar, the state from
                // custom data slot 0, and the label from the label column.
                MajInventaire(browseInv.GetChampDeReference(Item).ToString(), (OpMaj)browseInv.GetCustomData(Item, 0), Item.data[bColumnInvLib.Index].donnee.ToString());
            }
        }

        /// <summary>
        /// Starts the inventory update. Its completion handler reloads browseInv whatever the
        /// outcome.
        /// </summary>
        private void MajInventaire(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            MAJInventaire maji = new MAJInventaire();
            maji.TraitmentCompleteEventHandler += new Traitment.TraitmentCompleteEventHandler(maji_TraitmentCompleteEventHandler);
            maji.Run(this, No_Entete, EtatMaj, Libelle);
        }

        /// <summary>
        /// Runs on success and on error, so the list always shows the new maj state.
        /// </summary>
        void maji_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            browseInv.GeneListe();
        }

        /// <summary>
        /// Same per-row flow as the inventory button, applied to the transfer list.
        /// </summary>
        private void vButtonMajTra_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem Item in browseTra.GetMultiSelect())
            {
                if (!GetEtatQuarantaine(Item.data[browseTra.Columns.Count+1].donnee)) /// Etat quarantaine en dernière position.
                    continue;
                MajTransfert(browseTra.GetChampDeReference(Item).ToString(), (OpMaj)browseTra.GetCustomData(Item, 0), Item.data[bColumnTraLib.Index].donnee.ToString());
            }
        }

        /// <summary>
        /// Runs the transfer update, then may offer to validate the transfer. Custom data slot 1 of
        /// browseTra is compared with 4 and set to 5, the same value written to enttrabar.flag.
        /// Because of that, the second run set off by a validation finds 5 and simply reloads the
        /// list, with no second prompt.
        /// </summary>
        private void MajTransfert(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            MAJTransfert maji = new MAJTransfert();
            maji.TraitmentCompleteEventHandler += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Only at 4 is the user asked to validate; any other value just reloads the list.
                if (Convert.ToInt32(browseTra.GetCustomData(1)) == 4)
                {
                    if (MessageBox.Show(this, LoadPack.Translate("Vouler-vous valider le transfert?"), LoadPack.Translate("Confirmation de transfert"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Traitment validation = new Traitment();
                        validation.TraitmentProc += delegate(Traitment ValidSource, ProgressStats Stats)
                        {
                            // Sets the header's flag field to 5 through the replicator, keyed by
                            // the header number.
                            InstructionUpdate update = new InstructionUpdate("enttrabar", new Field[] { new Field("flag", 5) }, No_Entete);
                            RepMessage answer = SGBDM.SendToReplicateur(Source, update);
                            // Any reply code other than OK is raised as a RepException. The
                            // completion handler then receives it as ValidError and only reloads
                            // the list.
                            if (answer.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                throw new RepException(answer);
                        };
                        validation.TraitmentComplete += delegate(Traitment ValidSource, Exception ValidError, ref bool ValidHandled)
                        {
                            // The completion handler sets flag 5 locally and reruns the update
                            // only when ValidError is not set; otherwise the list is reloaded.
                            if (ValidError != null)
                            {
                                browseTra.GeneListe();
                                return;
                            }
                            // The slot is set to 5 before the update runs again, so the check at 4
                            // does not fire a second time.
                            browseTra.SetCustomData(1, 5);
                            MajTransfert(No_Entete, EtatMaj, Libelle);
                        };
                        validation.BeginExecute(this);
                    }
                    else
                        browseTra.GeneListe();
                }
                else
                    browseTra.GeneListe();
            };
            // The completion handler is attached before Run, so it is in place before the update
            // can complete.
            maji.Run(this, No_Entete, EtatMaj, Libelle);
        }

        private void vButtonMajRec_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem Item in browseRec.GetMultiSelect())
            {
                if (!GetEtatQuarantaine(Item.data[browseRec.Columns.Count + 1].donnee)) /// Etat quarantaine en dernière position.
                    continue;
                // The type cell holds an object array whose first element is the OpRec value, the
                // same value FormatTypeReception displays.
                object[] subData = (object[])Item.data[3].donnee;
                OpRec typeRec = (OpRec)subData[0];
                MajReception(typeRec, browseRec.GetChampDeReference(Item).ToString(), (OpMaj)browseRec.GetCustomData(Item, 0), Item.data[bColumnRecLib.Index].donnee.ToString());
            }
        }

        /// <summary>
        /// Starts the reception update for one header. Its completion handler reloads browseRec.
        /// </summary>
        private void MajReception(OpRec typeRec, string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            MAJReceptionX maji = new MAJReceptionX();
            maji.TraitmentCompleteEventHandler += new Traitment.TraitmentCompleteEventHandler(maj_TraitmentCompleteEventHandler);
            maji.Run(this, No_Entete, EtatMaj, Libelle);
        }

        /// <summary>
        /// Reloads the reception list on success and on error.
        /// </summary>
        void maj_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            browseRec.GeneListe();
        }

        /// <summary>
        /// Same per-row flow for supplier returns. Each header goes through the adjustment update.
        /// </summary>
        private void vButtonMajRet_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem Item in browseRet.GetMultiSelect())
            {
                if (!GetEtatQuarantaine(Item.data[browseRet.Columns.Count + 1].donnee)) /// Etat quarantaine en dernière position.
                    continue;
                MajRetour(browseRet.GetChampDeReference(Item).ToString(), (OpMaj)browseRet.GetCustomData(Item, 0), Item.data[bColumnRetLib.Index].donnee.ToString());
            }
        }

        /// <summary>
        /// Starts the adjustment update for one return header. browseRet is reloaded when it
        /// completes.
        /// </summary>
        private void MajRetour(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            MAJAjustement maji = new MAJAjustement();
            maji.TraitmentCompleteEventHandler += new Traitment.TraitmentCompleteEventHandler(maja_TraitmentCompleteEventHandler);
            maji.Run(this, No_Entete, EtatMaj, Libelle);
        }

        void maja_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            browseRet.GeneListe();
        }

        /// <summary>
        /// Same per-row flow for price changes.
        /// </summary>
        private void vButtonMajChgPrix_Click(object sender, EventArgs e)
        {
            foreach (BListViewItem Item in browsePrix.GetMultiSelect())
            {
                if (!GetEtatQuarantaine(Item.data[browsePrix.Columns.Count + 1].donnee)) /// Etat quarantaine en dernière position.
                    continue;
                MajChangementPrix(browsePrix.GetChampDeReference(Item).ToString(), (OpMaj)browsePrix.GetCustomData(Item, 0), Item.data[bColumnChgLib.Index].donnee.ToString());
            }
        }

        /// <summary>
        /// Starts the price-change update for one header. browsePrix is reloaded when it completes.
        /// </summary>
        private void MajChangementPrix(string No_Entete, OpMaj EtatMaj, string Libelle)
        {
            MAJChangPrix maji = new MAJChangPrix();
            maji.TraitmentCompleteEventHandler += new Traitment.TraitmentCompleteEventHandler(magp_TraitmentCompleteEventHandler);
            maji.Run(this, No_Entete, EtatMaj, Libelle);
        }

        void magp_TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            browsePrix.GeneListe();
        }

        /// <summary>
        /// Returns true only when the quarantine value reads as "0". Any other value, including
        /// null read as "", shows a warning and returns false.
        /// </summary>
        private bool GetEtatQuarantaine(object Quarentaine)
        {
            if (Convert.ToString(Quarentaine) != "0")
            {
                MessageBox.Show(this, LoadPack.Translate("Il n'est pas possible de mettre à jour des données en quarantaine"), LoadPack.Translate("Mise à jour impossible"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Etape 1: Recherche des fournisseurs correspondant à chaque marque de l'article de la sélection
        /// </summary>
        /// <param name="LibTableCode"></param>
        /// <param name="LibNoInterneEntete"></param>
        /// <param name="NoInterneEntete"></param>
        private void GetFournisseurs(string LibTableCode, string LibNoInterneEntete, string NoInterneEntete)
        {
            // Fresh maps for each search, so results from an earlier header never mix with the new
            // ones.
            _Marques = new Dictionary<string, string>();
            _MarqueFourns = new Dictionary<string, List<string>>();

            Traitment tmpTraitment = new Traitment();
            tmpTraitment.TraitmentProc += rechFournisseurs_TraitmentProc;
            // The three strings reach the treatment through ContextData, in the order table name,
            // header column name, header number.
            tmpTraitment.ContextData = new[] {LibTableCode, LibNoInterneEntete, NoInterneEntete};

            // Runs in the background; the two maps are only complete once the treatment has
            // finished.
            tmpTraitment.BeginExecute(this);
        }

        /// <summary>
        /// Builds a query from the entry table through code, criteria, model and brand to the
        /// brand–supplier link. DISTINCT leaves one row per brand, name and supplier.
        /// </summary>
        void rechFournisseurs_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            object[] data = (object[])Source.ContextData;
            string tableCodeSaisie = Convert.ToString(data[0]);
            string libertyTableCodeSaisie = Convert.ToString(data[1]);
            string noInterneEnTete = Convert.ToString(data[2]);

            StringBuilder query = new StringBuilder();
            query.Append("SELECT DISTINCT marq.no_marque AS marq_no_marque, marq.nom AS marq_nom, lfm.no_fournisseur AS lfm_no_fournisseur ");
            // The table name and the column name below are placed into the SQL as given; only the
            // header number has its quotes doubled.
            query.AppendFormat("FROM {0} AS t ", tableCodeSaisie);
            // The join condition on code adds the article filter that ConditionCode builds for the
            // alias "c".
            query.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
            query.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            query.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            query.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            query.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            query.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            query.AppendFormat("WHERE t.{0} = '{1}' ", libertyTableCodeSaisie, noInterneEnTete.Replace("'", "''"));

            SQLDirectReader rdr = new SQLDirectReader(SGBDM.ListeConnexions, query.ToString());
            rdr.DatasTraitment += getFourn_DatasTraitment;
            rdr.Execute(Source);
        }

        /// <summary>
        /// The first row for a brand creates its supplier list and records its name. Later rows for
        /// the same brand only add another supplier. For example, rows (B1, S1) and (B1, S2) give
        /// B1 → [S1, S2] and a single name entry for B1.
        /// </summary>
        void getFourn_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string idMarqueCurrent = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // The brand number is read once per row and used as the key for both maps.
                idMarqueCurrent = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));
                if (_MarqueFourns.ContainsKey(idMarqueCurrent))
                {
                    _MarqueFourns[idMarqueCurrent].Add(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_no_fournisseur")));
                }
                else
                {
                    List<string> fournisseurs = new List<string>();
                    fournisseurs.Add(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_no_fournisseur")));
                    _MarqueFourns.Add(idMarqueCurrent, fournisseurs);
                    _Marques.Add(idMarqueCurrent, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_nom")));
                }
            }
        }

        #endregion

        #endregion

        #region Impression directe codes barres

        /// <summary>
        /// Returns the kind and header number for the selected tab. It returns type 0 and "" when
        /// the tab's list has no valid selection or when no known tab is selected.
        /// </summary>
        private void Selection(out TypeSaisie TypeSaisie, out string NoEntete)
        {
            // These defaults are what the caller receives on every early return.
            TypeSaisie = 0;
            NoEntete = "";
            if (vTabSaisie.SelectedTab == vTabPageInv)
            {
                // The same guard is used on each tab: without a valid selection, the defaults
                // stay.
                if (!browseInv.SelectValide())
                    return;
                TypeSaisie = TypeSaisie.Inventaire;
                NoEntete = (string)browseInv.ChampDeReference;
            }
            else if (vTabSaisie.SelectedTab == vTabPageRec)
            {
                if (!browseRec.SelectValide())
                    return;
                TypeSaisie = TypeSaisie.Livraison;
                NoEntete = (string)browseRec.ChampDeReference;
            }
            else if (vTabSaisie.SelectedTab == vTabPageRet)
            {
                if (!browseRet.SelectValide())
                    return;
                TypeSaisie = TypeSaisie.RetourFournisseur;
                NoEntete = (string)browseRet.ChampDeReference;
            }
            else if (vTabSaisie.SelectedTab == vTabPageTra)
            {
                if (!browseTra.SelectValide())
                    return;
                TypeSaisie = TypeSaisie.Transfert;
                NoEntete = (string)browseTra.ChampDeReference;
            }
            else if (vTabSaisie.SelectedTab == vTabPageChg)
            {
                if (!browsePrix.SelectValide())
                    return;
                TypeSaisie = TypeSaisie.ChangementPrix;
                NoEntete = (string)browsePrix.ChampDeReference;
            }
        }

        /// <summary>
        /// The print button is enabled only when a ticket printer port is configured and the
        /// current tab has a selected header.
        /// </summary>
        private void CheckImpressionDirecte()
        {
            if (ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
            {
                vButtonImpression.Enabled = true;
                var typeSaisie = TypeSaisie.Inventaire;
                string noEntete = "";
                Selection(out typeSaisie, out noEntete);
                // An empty header number means nothing usable is selected, so printing is blocked.
                if (noEntete == "")
                    vButtonImpression.Enabled = false;
                else
                    vButtonImpression.Enabled = true;
            }
            else
                vButtonImpression.Enabled = false;
        }

        /// <summary>
        /// Opens the barcode print settings for the selected header. The button is disabled
        /// whenever Selection would return "".
        /// </summary>
        private void vButtonImpression_Click(object sender, EventArgs e)
        {
            var typeSaisie = TypeSaisie.Inventaire;
            string noEntete = "";
            Selection(out typeSaisie, out noEntete);
            new ParametrageEditionCodesBarres { TypeSaisie = typeSaisie, No_entete = noEntete }.ShowOwned(this);
        }

        #endregion

        #region Fermeture de la fench + transfert de l'enregistrement sélectionné

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Each list's selection change re-checks the print button, so its state follows the
        /// current row.
        /// </summary>
        private void browseInv_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckImpressionDirecte();
        }
        private void browseTra_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckImpressionDirecte();
          
        }

        private void browseRec_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckImpressionDirecte();
        }

        private void browseRet_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckImpressionDirecte();
        }

        private void browsePrix_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckImpressionDirecte();
        }

        #endregion

        /// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing. The base class handles the rest
			// in both cases.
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
            this.vTabSaisie = new MelnoBex.VTabControl();
            this.vTabPageInv = new MelnoBex.VTabPage();
          this.vButtonMajInv = new MelnoBex.VButton();
          this.vCheckBoxOnlyInvent = new MelnoBex.VCheckBox();
          this.vButtonSupprimerInv = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonModifierInv = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonCreerInv = new MelnoBex.Templates.VButtonTemplate();
          this.browseInv = new Browse.Browse();
          this.bColumnInvDate = new Browse.BrowseColumnHeader();
          this.bColumnInvMag = new Browse.BrowseColumnHeader();
          this.bColumnInvLib = new Browse.BrowseColumnHeader();
          this.bColumnInvDateInv = new Browse.BrowseColumnHeader();
          this.bColumnInvLibInv = new Browse.BrowseColumnHeader();
          this.imageList1 = new System.Windows.Forms.ImageList(this.components);
          this.vTabPageTra = new MelnoBex.VTabPage();
          this.vButtonMajTra = new MelnoBex.VButton();
          this.vButtonSupprimerTra = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonModifierTra = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonCreerTra = new MelnoBex.Templates.VButtonTemplate();
          this.browseTra = new Browse.Browse();
          this.bColumnTraDate = new Browse.BrowseColumnHeader();
          this.bColumnTraLib = new Browse.BrowseColumnHeader();
          this.bColumnTraType = new Browse.BrowseColumnHeader();
          this.bColumnTraColl = new Browse.BrowseColumnHeader();
          this.vTabPageRec = new MelnoBex.VTabPage();
          this.vButtonMajRec = new MelnoBex.VButton();
          this.vButtonSupprimerRec = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonModifierRec = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonCreerRec = new MelnoBex.Templates.VButtonTemplate();
          this.browseRec = new Browse.Browse();
          this.bColumnRecDate = new Browse.BrowseColumnHeader();
          this.bColumnRecMag = new Browse.BrowseColumnHeader();
          this.bColumnRecLib = new Browse.BrowseColumnHeader();
          this.bColumnRecType = new Browse.BrowseColumnHeader();
          this.bColumnRecColl = new Browse.BrowseColumnHeader();
          this.vTabPageRet = new MelnoBex.VTabPage();
          this.vButtonMajRet = new MelnoBex.VButton();
          this.vButtonSupprimerRet = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonModifierRet = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonCreerRet = new MelnoBex.Templates.VButtonTemplate();
          this.browseRet = new Browse.Browse();
          this.bColumnRetDate = new Browse.BrowseColumnHeader();
          this.bColumnRetMag = new Browse.BrowseColumnHeader();
          this.bColumnRetLib = new Browse.BrowseColumnHeader();
          this.bColumnRetColl = new Browse.BrowseColumnHeader();
          this.vTabPageChg = new MelnoBex.VTabPage();
          this.vButtonMajChgPrix = new MelnoBex.VButton();
          this.vButtonSupprimerPrix = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonModifierPrix = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonCreerPrix = new MelnoBex.Templates.VButtonTemplate();
          this.browsePrix = new Browse.Browse();
          this.bColumnChgDate = new Browse.BrowseColumnHeader();
          this.bColumnChgMag = new Browse.BrowseColumnHeader();
          this.bColumnChgLib = new Browse.BrowseColumnHeader();
          this.bColumnChgColl = new Browse.BrowseColumnHeader();
          this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
          this.vButtonSupGen = new MelnoBex.VButton();
          this.vButtonCom = new MelnoBex.VButton();
          this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
          this.vButtonImpression = new MelnoBex.VButton();
          this.vTabSaisie.SuspendLayout();
          this.vTabPageInv.SuspendLayout();
          this.vTabPageTra.SuspendLayout();
          this.vTabPageRec.SuspendLayout();
          this.vTabPageRet.SuspendLayout();
          this.vTabPageChg.SuspendLayout();
          this.SuspendLayout();
          // 
          // vTabSaisie
          // 
          this.vTabSaisie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.vTabSaisie.Controls.Add(this.vTabPageInv);
          this.vTabSaisie.Controls.Add(this.vTabPageTra);
          this.vTabSaisie.Controls.Add(this.vTabPageRec);
          this.vTabSaisie.Controls.Add(this.vTabPageRet);
          this.vTabSaisie.Controls.Add(this.vTabPageChg);
          this.vTabSaisie.Location = new System.Drawing.Point(12, 12);
          this.vTabSaisie.Name = "vTabSaisie";
          this.vTabSaisie.SelectedIndex = 0;
          this.vTabSaisie.Size = new System.Drawing.Size(660, 211);
          this.vTabSaisie.TabIndex = 0;
          this.vToolTip.SetToolTip(this.vTabSaisie, "");
          // 
          // vTabPageInv
          // 
          this.vTabPageInv.Controls.Add(this.vButtonMajInv);
          this.vTabPageInv.Controls.Add(this.vCheckBoxOnlyInvent);
          this.vTabPageInv.Controls.Add(this.vButtonSupprimerInv);
          this.vTabPageInv.Controls.Add(this.vButtonModifierInv);
          this.vTabPageInv.Controls.Add(this.vButtonCreerInv);
          this.vTabPageInv.Controls.Add(this.browseInv);
          this.vTabPageInv.Location = new System.Drawing.Point(4, 22);
          this.vTabPageInv.Name = "vTabPageInv";
          this.vTabPageInv.Size = new System.Drawing.Size(652, 185);
          this.vTabPageInv.TabIndex = 0;
          this.vTabPageInv.Text = "Inventaire";
          this.vToolTip.SetToolTip(this.vTabPageInv, "");
          // 
          // vButtonMajInv
          // 
          this.vButtonMajInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonMajInv.IconSize = 32;
          this.vButtonMajInv.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonMajInv.ImageFromIconPack = "FlecheUp";
          this.vButtonMajInv.Location = new System.Drawing.Point(553, 159);
          this.vButtonMajInv.MultiLineLabel = true;
          this.vButtonMajInv.Name = "vButtonMajInv";
          this.vButtonMajInv.Size = new System.Drawing.Size(96, 23);
          this.vButtonMajInv.TabIndex = 5;
          this.vButtonMajInv.Text = "Mise à &jour";
          this.vToolTip.SetToolTip(this.vButtonMajInv, "");
          this.vButtonMajInv.UseVisualStyleBackColor = true;
          this.vButtonMajInv.Click += new System.EventHandler(this.vButtonMajInv_Click);
          // 
          // vCheckBoxOnlyInvent
          // 
          this.vCheckBoxOnlyInvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vCheckBoxOnlyInvent.AutoSize = true;
          this.vCheckBoxOnlyInvent.BackColor = System.Drawing.SystemColors.Control;
          this.vCheckBoxOnlyInvent.ImageFromIconPack = null;
          this.vCheckBoxOnlyInvent.Location = new System.Drawing.Point(255, 163);
          this.vCheckBoxOnlyInvent.Name = "vCheckBoxOnlyInvent";
          this.vCheckBoxOnlyInvent.Size = new System.Drawing.Size(172, 17);
          this.vCheckBoxOnlyInvent.TabIndex = 4;
          this.vCheckBoxOnlyInvent.Text = "Uniquement fichiers concernés";
          this.vToolTip.SetToolTip(this.vCheckBoxOnlyInvent, "Affiche uniquement les fichiers concernés par l\'inventaire en cours");
          this.vCheckBoxOnlyInvent.UseVisualStyleBackColor = true;
          this.vCheckBoxOnlyInvent.CheckedChanged += new System.EventHandler(this.vCheckBoxOnlyInvent_CheckedChanged);
          // 
          // vButtonSupprimerInv
          // 
          this.vButtonSupprimerInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupprimerInv.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
          this.vButtonSupprimerInv.IconSize = 32;
          this.vButtonSupprimerInv.Image = null;
          this.vButtonSupprimerInv.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupprimerInv.ImageFromIconPack = "Supprimer";
          this.vButtonSupprimerInv.Location = new System.Drawing.Point(165, 159);
          this.vButtonSupprimerInv.MultiLineLabel = true;
          this.vButtonSupprimerInv.Name = "vButtonSupprimerInv";
          this.vButtonSupprimerInv.Size = new System.Drawing.Size(83, 23);
          this.vButtonSupprimerInv.TabIndex = 3;
          this.vButtonSupprimerInv.Text = "&Supprimer";
          this.vToolTip.SetToolTip(this.vButtonSupprimerInv, "Supprime l\'enregistrement actuellement sélectionné");
          this.vButtonSupprimerInv.UseVisualStyleBackColor = true;
          // 
          // vButtonModifierInv
          // 
          this.vButtonModifierInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonModifierInv.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
          this.vButtonModifierInv.IconSize = 32;
          this.vButtonModifierInv.Image = null;
          this.vButtonModifierInv.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonModifierInv.ImageFromIconPack = "Modifier";
          this.vButtonModifierInv.Location = new System.Drawing.Point(84, 159);
          this.vButtonModifierInv.MultiLineLabel = true;
          this.vButtonModifierInv.Name = "vButtonModifierInv";
          this.vButtonModifierInv.Size = new System.Drawing.Size(75, 23);
          this.vButtonModifierInv.TabIndex = 2;
          this.vButtonModifierInv.Text = "&Modifier";
          this.vToolTip.SetToolTip(this.vButtonModifierInv, "Modifie l\'enregistrement actuellement sélectionné");
          this.vButtonModifierInv.UseVisualStyleBackColor = true;
          // 
          // vButtonCreerInv
          // 
          this.vButtonCreerInv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCreerInv.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
          this.vButtonCreerInv.IconSize = 32;
          this.vButtonCreerInv.Image = null;
          this.vButtonCreerInv.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCreerInv.ImageFromIconPack = "Creer";
          this.vButtonCreerInv.Location = new System.Drawing.Point(3, 159);
          this.vButtonCreerInv.MultiLineLabel = true;
          this.vButtonCreerInv.Name = "vButtonCreerInv";
          this.vButtonCreerInv.Size = new System.Drawing.Size(75, 23);
          this.vButtonCreerInv.TabIndex = 1;
          this.vButtonCreerInv.Text = "&Créer";
          this.vToolTip.SetToolTip(this.vButtonCreerInv, "Crée un nouvel enregistrement");
          this.vButtonCreerInv.UseVisualStyleBackColor = true;
          // 
          // browseInv
          // 
          this.browseInv.AllowDrop = true;
          this.browseInv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.browseInv.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
          this.browseInv.BackColor_ligne2 = System.Drawing.SystemColors.Window;
          this.browseInv.BCreer = this.vButtonCreerInv;
          this.browseInv.BLien = null;
          this.browseInv.BModifier = this.vButtonModifierInv;
          this.browseInv.BSelect = null;
          this.browseInv.BSupprimer = this.vButtonSupprimerInv;
          this.browseInv.ColorDisable = System.Drawing.SystemColors.GrayText;
          this.browseInv.ColorFondTotal = System.Drawing.SystemColors.Window;
          this.browseInv.ColorGrille = System.Drawing.Color.LightGray;
          this.browseInv.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
          this.browseInv.ColorSelectContour = System.Drawing.SystemColors.Highlight;
          this.browseInv.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
          this.browseInv.ColorTotal = System.Drawing.SystemColors.WindowText;
          this.browseInv.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnInvDate,
            this.bColumnInvMag,
            this.bColumnInvLib,
            this.bColumnInvDateInv,
            this.bColumnInvLibInv});
          this.browseInv.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
          this.browseInv.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
          this.browseInv.LinkedTabForms = null;
          this.browseInv.Location = new System.Drawing.Point(0, 0);
          this.browseInv.Metro = false;
          this.browseInv.MultiSelect = true;
          this.browseInv.Name = "browseInv";
          this.browseInv.SelectNiveauTree = 0;
          this.browseInv.Size = new System.Drawing.Size(652, 153);
          this.browseInv.SmallImageList = this.imageList1;
          this.browseInv.SqlAddColSelect = "e.maj";
          this.browseInv.SqlAddTable = "entinvbar AS e LEFT JOIN magasin AS m ON (e.no_magasin=m.no_magasin) LEFT JOIN inv" +
            "ent AS i ON (e.no_invent = i.no_invent) ";
          this.browseInv.SqlAddWhereAvancer = "";
          this.browseInv.SqlChampDeReference = "e.no_entinvbar";
          this.browseInv.SqlHavingFiltre = "";
          this.browseInv.SQLLien = "";
          this.browseInv.SupportLocalization = false;
          this.browseInv.TabIndex = 0;
          this.browseInv.TailleHeader = 20;
          this.browseInv.Tailleligne = 18;
          this.browseInv.TailleSupHeader = 20;
          this.browseInv.Text = "Liste des fichiers de codes barres d\'inventaire";
          this.vToolTip.SetToolTip(this.browseInv, "");
          this.browseInv.TreeColumn = null;
          this.browseInv.TypeFormSaisie = "SaisieCodeBarres.Inventaire.EnteteInv, SaisieCodeBarres";
          this.browseInv.EventCreation += new Listes.EventData(this.browseInv_EventCreation);
          this.browseInv.EventModification += new Listes.EventData(this.browseInv_EventModification);
          this.browseInv.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseInv_SelectedIndexChanged);
          // 
          // bColumnInvDate
          // 
          this.bColumnInvDate.ChampSQL = "e.date";
          this.bColumnInvDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
          this.bColumnInvDate.ColForeColor = System.Drawing.Color.Black;
          this.bColumnInvDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvDate.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnInvDate.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnInvDate.IconPackImg = null;
          this.bColumnInvDate.ListView = this.browseInv;
          this.bColumnInvDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnInvDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvDate.Text = "Date";
          this.bColumnInvDate.Width = 100;
          // 
          // bColumnInvMag
          // 
          this.bColumnInvMag.ChampSQL = "m.nom";
          this.bColumnInvMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
          this.bColumnInvMag.ColForeColor = System.Drawing.Color.Black;
          this.bColumnInvMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvMag.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnInvMag.IconPackImg = null;
          this.bColumnInvMag.ListView = this.browseInv;
          this.bColumnInvMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnInvMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvMag.Text = "Magasin";
          this.bColumnInvMag.Width = 110;
          // 
          // bColumnInvLib
          // 
          this.bColumnInvLib.ChampSQL = "e.libelle";
          this.bColumnInvLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLib.ColForeColor = System.Drawing.Color.Black;
          this.bColumnInvLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLib.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnInvLib.IconPackImg = null;
          this.bColumnInvLib.ListView = this.browseInv;
          this.bColumnInvLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnInvLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLib.Text = "Libellé";
          this.bColumnInvLib.Width = 140;
          // 
          // bColumnInvDateInv
          // 
          this.bColumnInvDateInv.ChampSQL = "I.Date";
          this.bColumnInvDateInv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvDateInv.ColForeColor = System.Drawing.Color.Black;
          this.bColumnInvDateInv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvDateInv.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnInvDateInv.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnInvDateInv.IconPackImg = null;
          this.bColumnInvDateInv.ListView = this.browseInv;
          this.bColumnInvDateInv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnInvDateInv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvDateInv.Text = "Date inventaire";
          this.bColumnInvDateInv.Width = 100;
          // 
          // bColumnInvLibInv
          // 
          this.bColumnInvLibInv.ChampSQL = "I.Libelle";
          this.bColumnInvLibInv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLibInv.ColForeColor = System.Drawing.Color.Black;
          this.bColumnInvLibInv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLibInv.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnInvLibInv.IconPackImg = null;
          this.bColumnInvLibInv.ListView = this.browseInv;
          this.bColumnInvLibInv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnInvLibInv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnInvLibInv.Text = "Libellé inventaire";
          this.bColumnInvLibInv.Width = 140;
          // 
          // imageList1
          // 
          this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
          this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
          this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
          // 
          // vTabPageTra
          // 
          this.vTabPageTra.Controls.Add(this.vButtonMajTra);
          this.vTabPageTra.Controls.Add(this.vButtonSupprimerTra);
          this.vTabPageTra.Controls.Add(this.vButtonModifierTra);
          this.vTabPageTra.Controls.Add(this.vButtonCreerTra);
          this.vTabPageTra.Controls.Add(this.browseTra);
          this.vTabPageTra.Location = new System.Drawing.Point(4, 22);
          this.vTabPageTra.Name = "vTabPageTra";
          this.vTabPageTra.Size = new System.Drawing.Size(652, 185);
          this.vTabPageTra.TabIndex = 1;
          this.vTabPageTra.Text = "Transfert";
          this.vToolTip.SetToolTip(this.vTabPageTra, "");
          // 
          // vButtonMajTra
          // 
          this.vButtonMajTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonMajTra.IconSize = 32;
          this.vButtonMajTra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonMajTra.ImageFromIconPack = "FlecheUp";
          this.vButtonMajTra.Location = new System.Drawing.Point(553, 159);
          this.vButtonMajTra.MultiLineLabel = true;
          this.vButtonMajTra.Name = "vButtonMajTra";
          this.vButtonMajTra.Size = new System.Drawing.Size(96, 23);
          this.vButtonMajTra.TabIndex = 4;
          this.vButtonMajTra.Text = "Mise à &jour";
          this.vToolTip.SetToolTip(this.vButtonMajTra, "");
          this.vButtonMajTra.UseVisualStyleBackColor = true;
          this.vButtonMajTra.Click += new System.EventHandler(this.vButtonMajTra_Click);
          // 
          // vButtonSupprimerTra
          // 
          this.vButtonSupprimerTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupprimerTra.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
          this.vButtonSupprimerTra.IconSize = 32;
          this.vButtonSupprimerTra.Image = null;
          this.vButtonSupprimerTra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupprimerTra.ImageFromIconPack = "Supprimer";
          this.vButtonSupprimerTra.Location = new System.Drawing.Point(165, 159);
          this.vButtonSupprimerTra.MultiLineLabel = true;
          this.vButtonSupprimerTra.Name = "vButtonSupprimerTra";
          this.vButtonSupprimerTra.Size = new System.Drawing.Size(83, 23);
          this.vButtonSupprimerTra.TabIndex = 3;
          this.vButtonSupprimerTra.Text = "&Supprimer";
          this.vToolTip.SetToolTip(this.vButtonSupprimerTra, "Supprime l\'enregistrement actuellement sélectionné");
          this.vButtonSupprimerTra.UseVisualStyleBackColor = true;
          // 
          // vButtonModifierTra
          // 
          this.vButtonModifierTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonModifierTra.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
          this.vButtonModifierTra.IconSize = 32;
          this.vButtonModifierTra.Image = null;
          this.vButtonModifierTra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonModifierTra.ImageFromIconPack = "Modifier";
          this.vButtonModifierTra.Location = new System.Drawing.Point(84, 159);
          this.vButtonModifierTra.MultiLineLabel = true;
          this.vButtonModifierTra.Name = "vButtonModifierTra";
          this.vButtonModifierTra.Size = new System.Drawing.Size(75, 23);
          this.vButtonModifierTra.TabIndex = 2;
          this.vButtonModifierTra.Text = "&Modifier";
          this.vToolTip.SetToolTip(this.vButtonModifierTra, "Modifie l\'enregistrement actuellement sélectionné");
          this.vButtonModifierTra.UseVisualStyleBackColor = true;
          // 
          // vButtonCreerTra
          // 
          this.vButtonCreerTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCreerTra.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
          this.vButtonCreerTra.IconSize = 32;
          this.vButtonCreerTra.Image = null;
          this.vButtonCreerTra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCreerTra.ImageFromIconPack = "Creer";
          this.vButtonCreerTra.Location = new System.Drawing.Point(3, 159);
          this.vButtonCreerTra.MultiLineLabel = true;
          this.vButtonCreerTra.Name = "vButtonCreerTra";
          this.vButtonCreerTra.Size = new System.Drawing.Size(75, 23);
          this.vButtonCreerTra.TabIndex = 1;
          this.vButtonCreerTra.Text = "&Créer";
          this.vToolTip.SetToolTip(this.vButtonCreerTra, "Crée un nouvel enregistrement");
          this.vButtonCreerTra.UseVisualStyleBackColor = true;
          // 
          // browseTra
          // 
          this.browseTra.AllowDrop = true;
          this.browseTra.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.browseTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
          this.browseTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
          this.browseTra.BCreer = this.vButtonCreerTra;
          this.browseTra.BLien = null;
          this.browseTra.BModifier = this.vButtonModifierTra;
          this.browseTra.BSelect = null;
          this.browseTra.BSupprimer = this.vButtonSupprimerTra;
          this.browseTra.ColorDisable = System.Drawing.SystemColors.GrayText;
          this.browseTra.ColorFondTotal = System.Drawing.SystemColors.Window;
          this.browseTra.ColorGrille = System.Drawing.Color.LightGray;
          this.browseTra.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
          this.browseTra.ColorSelectContour = System.Drawing.SystemColors.Highlight;
          this.browseTra.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
          this.browseTra.ColorTotal = System.Drawing.SystemColors.WindowText;
          this.browseTra.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnTraDate,
            this.bColumnTraLib,
            this.bColumnTraType,
            this.bColumnTraColl});
          this.browseTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
          this.browseTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
          this.browseTra.LinkedTabForms = null;
          this.browseTra.Location = new System.Drawing.Point(0, 0);
          this.browseTra.Metro = false;
          this.browseTra.MultiSelect = true;
          this.browseTra.Name = "browseTra";
          this.browseTra.SelectNiveauTree = 0;
          this.browseTra.Size = new System.Drawing.Size(652, 153);
          this.browseTra.SmallImageList = this.imageList1;
          this.browseTra.SqlAddColSelect = "e.maj, e.flag";
          this.browseTra.SqlAddTable = "enttrabar AS e LEFT JOIN lientrabar AS l ON (e.no_enttrabar = l.no_enttrabar) LEF" +
            "T JOIN collection AS c ON (e.no_collection = c.no_collection) ";
          this.browseTra.SqlAddWhereAvancer = "";
          this.browseTra.SqlChampDeReference = "e.no_enttrabar";
          this.browseTra.SqlHavingFiltre = "";
          this.browseTra.SQLLien = "";
          this.browseTra.SupportLocalization = false;
          this.browseTra.TabIndex = 0;
          this.browseTra.TailleHeader = 20;
          this.browseTra.Tailleligne = 18;
          this.browseTra.TailleSupHeader = 20;
          this.browseTra.Text = "Liste des fichiers de codes barres de transfert";
          this.vToolTip.SetToolTip(this.browseTra, "");
          this.browseTra.TreeColumn = null;
          this.browseTra.TypeFormSaisie = "SaisieCodeBarres.Transfert.EnteteTra, SaisieCodeBarres";
          this.browseTra.EventCreation += new Listes.EventData(this.browseTra_EventCreation);
          this.browseTra.EventModification += new Listes.EventData(this.browseTra_EventModification);
          this.browseTra.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseTra_SelectedIndexChanged);
          // 
          // bColumnTraDate
          // 
          this.bColumnTraDate.ChampSQL = "e.Date";
          this.bColumnTraDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraDate.ColForeColor = System.Drawing.Color.Black;
          this.bColumnTraDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraDate.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnTraDate.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnTraDate.IconPackImg = null;
          this.bColumnTraDate.ListView = this.browseTra;
          this.bColumnTraDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnTraDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraDate.Text = "Date";
          this.bColumnTraDate.Width = 100;
          // 
          // bColumnTraLib
          // 
          this.bColumnTraLib.ChampSQL = "e.libelle";
          this.bColumnTraLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraLib.ColForeColor = System.Drawing.Color.Black;
          this.bColumnTraLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraLib.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnTraLib.IconPackImg = null;
          this.bColumnTraLib.ListView = this.browseTra;
          this.bColumnTraLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnTraLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraLib.Text = "Libellé";
          this.bColumnTraLib.Width = 140;
          // 
          // bColumnTraType
          // 
          this.bColumnTraType.ChampSQL = "e.flag";
          this.bColumnTraType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraType.ColForeColor = System.Drawing.Color.Black;
          this.bColumnTraType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraType.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnTraType.FormatChamp = Listes.ColumnCasing.ProcString;
          this.bColumnTraType.IconPackImg = null;
          this.bColumnTraType.ListView = this.browseTra;
          this.bColumnTraType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnTraType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraType.Text = "Type";
          this.bColumnTraType.Width = 140;
          // 
          // bColumnTraColl
          // 
          this.bColumnTraColl.ChampSQL = "c.Libelle";
          this.bColumnTraColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraColl.ColForeColor = System.Drawing.Color.Black;
          this.bColumnTraColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraColl.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnTraColl.IconPackImg = null;
          this.bColumnTraColl.ListView = this.browseTra;
          this.bColumnTraColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnTraColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnTraColl.Text = "Collection";
          this.bColumnTraColl.Width = 90;
          // 
          // vTabPageRec
          // 
          this.vTabPageRec.Controls.Add(this.vButtonMajRec);
          this.vTabPageRec.Controls.Add(this.vButtonSupprimerRec);
          this.vTabPageRec.Controls.Add(this.vButtonModifierRec);
          this.vTabPageRec.Controls.Add(this.vButtonCreerRec);
          this.vTabPageRec.Controls.Add(this.browseRec);
          this.vTabPageRec.Location = new System.Drawing.Point(4, 22);
          this.vTabPageRec.Name = "vTabPageRec";
          this.vTabPageRec.Size = new System.Drawing.Size(652, 185);
          this.vTabPageRec.TabIndex = 2;
          this.vTabPageRec.Text = "Réception";
          this.vToolTip.SetToolTip(this.vTabPageRec, "");
          // 
          // vButtonMajRec
          // 
          this.vButtonMajRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonMajRec.IconSize = 32;
          this.vButtonMajRec.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonMajRec.ImageFromIconPack = "FlecheUp";
          this.vButtonMajRec.Location = new System.Drawing.Point(553, 159);
          this.vButtonMajRec.MultiLineLabel = true;
          this.vButtonMajRec.Name = "vButtonMajRec";
          this.vButtonMajRec.Size = new System.Drawing.Size(96, 23);
          this.vButtonMajRec.TabIndex = 5;
          this.vButtonMajRec.Text = "Mise à &jour";
          this.vToolTip.SetToolTip(this.vButtonMajRec, "");
          this.vButtonMajRec.UseVisualStyleBackColor = true;
          this.vButtonMajRec.Click += new System.EventHandler(this.vButtonMajRec_Click);
          // 
          // vButtonSupprimerRec
          // 
          this.vButtonSupprimerRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupprimerRec.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
          this.vButtonSupprimerRec.IconSize = 32;
          this.vButtonSupprimerRec.Image = null;
          this.vButtonSupprimerRec.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupprimerRec.ImageFromIconPack = "Supprimer";
          this.vButtonSupprimerRec.Location = new System.Drawing.Point(165, 159);
          this.vButtonSupprimerRec.MultiLineLabel = true;
          this.vButtonSupprimerRec.Name = "vButtonSupprimerRec";
          this.vButtonSupprimerRec.Size = new System.Drawing.Size(83, 23);
          this.vButtonSupprimerRec.TabIndex = 3;
          this.vButtonSupprimerRec.Text = "&Supprimer";
          this.vToolTip.SetToolTip(this.vButtonSupprimerRec, "Supprime l\'enregistrement actuellement sélectionné");
          this.vButtonSupprimerRec.UseVisualStyleBackColor = true;
          // 
          // vButtonModifierRec
          // 
          this.vButtonModifierRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonModifierRec.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
          this.vButtonModifierRec.IconSize = 32;
          this.vButtonModifierRec.Image = null;
          this.vButtonModifierRec.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonModifierRec.ImageFromIconPack = "Modifier";
          this.vButtonModifierRec.Location = new System.Drawing.Point(84, 159);
          this.vButtonModifierRec.MultiLineLabel = true;
          this.vButtonModifierRec.Name = "vButtonModifierRec";
          this.vButtonModifierRec.Size = new System.Drawing.Size(75, 23);
          this.vButtonModifierRec.TabIndex = 2;
          this.vButtonModifierRec.Text = "&Modifier";
          this.vToolTip.SetToolTip(this.vButtonModifierRec, "Modifie l\'enregistrement actuellement sélectionné");
          this.vButtonModifierRec.UseVisualStyleBackColor = true;
          // 
          // vButtonCreerRec
          // 
          this.vButtonCreerRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCreerRec.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
          this.vButtonCreerRec.IconSize = 32;
          this.vButtonCreerRec.Image = null;
          this.vButtonCreerRec.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCreerRec.ImageFromIconPack = "Creer";
          this.vButtonCreerRec.Location = new System.Drawing.Point(3, 159);
          this.vButtonCreerRec.MultiLineLabel = true;
          this.vButtonCreerRec.Name = "vButtonCreerRec";
          this.vButtonCreerRec.Size = new System.Drawing.Size(75, 23);
          this.vButtonCreerRec.TabIndex = 1;
          this.vButtonCreerRec.Text = "&Créer";
          this.vToolTip.SetToolTip(this.vButtonCreerRec, "Crée un nouvel enregistrement");
          this.vButtonCreerRec.UseVisualStyleBackColor = true;
          // 
          // browseRec
          // 
          this.browseRec.AllowDrop = true;
          this.browseRec.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.browseRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
          this.browseRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
          this.browseRec.BCreer = this.vButtonCreerRec;
          this.browseRec.BLien = null;
          this.browseRec.BModifier = this.vButtonModifierRec;
          this.browseRec.BSelect = null;
          this.browseRec.BSupprimer = this.vButtonSupprimerRec;
          this.browseRec.ColorDisable = System.Drawing.SystemColors.GrayText;
          this.browseRec.ColorFondTotal = System.Drawing.SystemColors.Window;
          this.browseRec.ColorGrille = System.Drawing.Color.LightGray;
          this.browseRec.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
          this.browseRec.ColorSelectContour = System.Drawing.SystemColors.Highlight;
          this.browseRec.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
          this.browseRec.ColorTotal = System.Drawing.SystemColors.WindowText;
          this.browseRec.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnRecDate,
            this.bColumnRecMag,
            this.bColumnRecLib,
            this.bColumnRecType,
            this.bColumnRecColl});
          this.browseRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
          this.browseRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
          this.browseRec.LinkedTabForms = null;
          this.browseRec.Location = new System.Drawing.Point(0, 0);
          this.browseRec.Metro = false;
          this.browseRec.MultiSelect = true;
          this.browseRec.Name = "browseRec";
          this.browseRec.SelectNiveauTree = 0;
          this.browseRec.Size = new System.Drawing.Size(652, 153);
          this.browseRec.SmallImageList = this.imageList1;
          this.browseRec.SqlAddColSelect = "e.maj";
          this.browseRec.SqlAddTable = "entrecbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) LEFT JOIN c" +
            "ollection AS c ON (e.no_collection = c.no_collection)";
          this.browseRec.SqlAddWhereAvancer = "";
          this.browseRec.SqlChampDeReference = "e.no_entrecbar";
          this.browseRec.SqlHavingFiltre = "";
          this.browseRec.SQLLien = "";
          this.browseRec.SupportLocalization = false;
          this.browseRec.TabIndex = 0;
          this.browseRec.TailleHeader = 20;
          this.browseRec.Tailleligne = 18;
          this.browseRec.TailleSupHeader = 20;
          this.browseRec.Text = "Liste des fichiers de codes barres de réception";
          this.vToolTip.SetToolTip(this.browseRec, "");
          this.browseRec.TreeColumn = null;
          this.browseRec.TypeFormSaisie = "SaisieCodeBarres.Receptions.EnteteRec, SaisieCodeBarres";
          this.browseRec.EventCreation += new Listes.EventData(this.browseRec_EventCreation);
          this.browseRec.EventModification += new Listes.EventData(this.browseRec_EventModification);
          this.browseRec.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseRec_SelectedIndexChanged);
          // 
          // bColumnRecDate
          // 
          this.bColumnRecDate.ChampSQL = "e.date";
          this.bColumnRecDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecDate.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRecDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecDate.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRecDate.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnRecDate.IconPackImg = null;
          this.bColumnRecDate.ImageIndex = 1;
          this.bColumnRecDate.ListView = this.browseRec;
          this.bColumnRecDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRecDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecDate.Text = "Date";
          this.bColumnRecDate.Width = 100;
          // 
          // bColumnRecMag
          // 
          this.bColumnRecMag.ChampSQL = "m.nom";
          this.bColumnRecMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecMag.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRecMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecMag.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRecMag.IconPackImg = null;
          this.bColumnRecMag.ListView = this.browseRec;
          this.bColumnRecMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRecMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecMag.Text = "Magasin";
          this.bColumnRecMag.Width = 100;
          // 
          // bColumnRecLib
          // 
          this.bColumnRecLib.ChampSQL = "e.libelle";
          this.bColumnRecLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecLib.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRecLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecLib.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRecLib.IconPackImg = null;
          this.bColumnRecLib.ListView = this.browseRec;
          this.bColumnRecLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRecLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecLib.Text = "Libellé";
          this.bColumnRecLib.Width = 140;
          // 
          // bColumnRecType
          // 
          this.bColumnRecType.ChampSQL = "e.flag";
          this.bColumnRecType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecType.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecType.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRecType.FormatChamp = Listes.ColumnCasing.ProcString;
          this.bColumnRecType.IconPackImg = null;
          this.bColumnRecType.ListView = this.browseRec;
          this.bColumnRecType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRecType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecType.Text = "Type";
          this.bColumnRecType.Width = 160;
          // 
          // bColumnRecColl
          // 
          this.bColumnRecColl.ChampSQL = "c.libelle";
          this.bColumnRecColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecColl.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRecColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecColl.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRecColl.IconPackImg = null;
          this.bColumnRecColl.ListView = this.browseRec;
          this.bColumnRecColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRecColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRecColl.Text = "Collection";
          this.bColumnRecColl.Width = 90;
          // 
          // vTabPageRet
          // 
          this.vTabPageRet.Controls.Add(this.vButtonMajRet);
          this.vTabPageRet.Controls.Add(this.vButtonSupprimerRet);
          this.vTabPageRet.Controls.Add(this.vButtonModifierRet);
          this.vTabPageRet.Controls.Add(this.vButtonCreerRet);
          this.vTabPageRet.Controls.Add(this.browseRet);
          this.vTabPageRet.Location = new System.Drawing.Point(4, 22);
          this.vTabPageRet.Name = "vTabPageRet";
          this.vTabPageRet.Size = new System.Drawing.Size(652, 185);
          this.vTabPageRet.TabIndex = 3;
          this.vTabPageRet.Text = "Retour fournisseur";
          this.vToolTip.SetToolTip(this.vTabPageRet, "");
          // 
          // vButtonMajRet
          // 
          this.vButtonMajRet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonMajRet.IconSize = 32;
          this.vButtonMajRet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonMajRet.ImageFromIconPack = "FlecheUp";
          this.vButtonMajRet.Location = new System.Drawing.Point(553, 159);
          this.vButtonMajRet.MultiLineLabel = true;
          this.vButtonMajRet.Name = "vButtonMajRet";
          this.vButtonMajRet.Size = new System.Drawing.Size(96, 23);
          this.vButtonMajRet.TabIndex = 6;
          this.vButtonMajRet.Text = "Mise à &jour";
          this.vToolTip.SetToolTip(this.vButtonMajRet, "");
          this.vButtonMajRet.UseVisualStyleBackColor = true;
          this.vButtonMajRet.Click += new System.EventHandler(this.vButtonMajRet_Click);
          // 
          // vButtonSupprimerRet
          // 
          this.vButtonSupprimerRet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupprimerRet.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
          this.vButtonSupprimerRet.IconSize = 32;
          this.vButtonSupprimerRet.Image = null;
          this.vButtonSupprimerRet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupprimerRet.ImageFromIconPack = "Supprimer";
          this.vButtonSupprimerRet.Location = new System.Drawing.Point(165, 159);
          this.vButtonSupprimerRet.MultiLineLabel = true;
          this.vButtonSupprimerRet.Name = "vButtonSupprimerRet";
          this.vButtonSupprimerRet.Size = new System.Drawing.Size(83, 23);
          this.vButtonSupprimerRet.TabIndex = 3;
          this.vButtonSupprimerRet.Text = "&Supprimer";
          this.vToolTip.SetToolTip(this.vButtonSupprimerRet, "Supprime l\'enregistrement actuellement sélectionné");
          this.vButtonSupprimerRet.UseVisualStyleBackColor = true;
          // 
          // vButtonModifierRet
          // 
          this.vButtonModifierRet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonModifierRet.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
          this.vButtonModifierRet.IconSize = 32;
          this.vButtonModifierRet.Image = null;
          this.vButtonModifierRet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonModifierRet.ImageFromIconPack = "Modifier";
          this.vButtonModifierRet.Location = new System.Drawing.Point(84, 159);
          this.vButtonModifierRet.MultiLineLabel = true;
          this.vButtonModifierRet.Name = "vButtonModifierRet";
          this.vButtonModifierRet.Size = new System.Drawing.Size(75, 23);
          this.vButtonModifierRet.TabIndex = 2;
          this.vButtonModifierRet.Text = "&Modifier";
          this.vToolTip.SetToolTip(this.vButtonModifierRet, "Modifie l\'enregistrement actuellement sélectionné");
          this.vButtonModifierRet.UseVisualStyleBackColor = true;
          // 
          // vButtonCreerRet
          // 
          this.vButtonCreerRet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCreerRet.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
          this.vButtonCreerRet.IconSize = 32;
          this.vButtonCreerRet.Image = null;
          this.vButtonCreerRet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCreerRet.ImageFromIconPack = "Creer";
          this.vButtonCreerRet.Location = new System.Drawing.Point(3, 159);
          this.vButtonCreerRet.MultiLineLabel = true;
          this.vButtonCreerRet.Name = "vButtonCreerRet";
          this.vButtonCreerRet.Size = new System.Drawing.Size(75, 23);
          this.vButtonCreerRet.TabIndex = 1;
          this.vButtonCreerRet.Text = "&Créer";
          this.vToolTip.SetToolTip(this.vButtonCreerRet, "Crée un nouvel enregistrement");
          this.vButtonCreerRet.UseVisualStyleBackColor = true;
          // 
          // browseRet
          // 
          this.browseRet.AllowDrop = true;
          this.browseRet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.browseRet.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
          this.browseRet.BackColor_ligne2 = System.Drawing.SystemColors.Window;
          this.browseRet.BCreer = this.vButtonCreerRet;
          this.browseRet.BLien = null;
          this.browseRet.BModifier = this.vButtonModifierRet;
          this.browseRet.BSelect = null;
          this.browseRet.BSupprimer = this.vButtonSupprimerRet;
          this.browseRet.ColorDisable = System.Drawing.SystemColors.GrayText;
          this.browseRet.ColorFondTotal = System.Drawing.SystemColors.Window;
          this.browseRet.ColorGrille = System.Drawing.Color.LightGray;
          this.browseRet.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
          this.browseRet.ColorSelectContour = System.Drawing.SystemColors.Highlight;
          this.browseRet.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
          this.browseRet.ColorTotal = System.Drawing.SystemColors.WindowText;
          this.browseRet.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnRetDate,
            this.bColumnRetMag,
            this.bColumnRetLib,
            this.bColumnRetColl});
          this.browseRet.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
          this.browseRet.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
          this.browseRet.LinkedTabForms = null;
          this.browseRet.Location = new System.Drawing.Point(0, 0);
          this.browseRet.Metro = false;
          this.browseRet.MultiSelect = true;
          this.browseRet.Name = "browseRet";
          this.browseRet.SelectNiveauTree = 0;
          this.browseRet.Size = new System.Drawing.Size(652, 153);
          this.browseRet.SmallImageList = this.imageList1;
          this.browseRet.SqlAddColSelect = "e.maj";
          this.browseRet.SqlAddTable = "entmvtbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) LEFT JOIN c" +
            "ollection AS c ON (e.no_collection = c.no_collection)";
          this.browseRet.SqlAddWhereAvancer = "";
          this.browseRet.SqlChampDeReference = "e.no_entmvtbar";
          this.browseRet.SqlHavingFiltre = "";
          this.browseRet.SQLLien = "";
          this.browseRet.SupportLocalization = false;
          this.browseRet.TabIndex = 0;
          this.browseRet.TailleHeader = 20;
          this.browseRet.Tailleligne = 18;
          this.browseRet.TailleSupHeader = 20;
          this.browseRet.Text = "Liste des fichiers de codes barres de retour";
          this.vToolTip.SetToolTip(this.browseRet, "");
          this.browseRet.TreeColumn = null;
          this.browseRet.TypeFormSaisie = "SaisieCodeBarres.Retours.EnteteRet, SaisieCodeBarres";
          this.browseRet.EventCreation += new Listes.EventData(this.browseRetFourn_EventCreation);
          this.browseRet.EventModification += new Listes.EventData(this.browseRetFourn_EventModification);
          this.browseRet.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseRet_SelectedIndexChanged);
          // 
          // bColumnRetDate
          // 
          this.bColumnRetDate.ChampSQL = "e.date";
          this.bColumnRetDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetDate.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRetDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetDate.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRetDate.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnRetDate.IconPackImg = null;
          this.bColumnRetDate.ListView = this.browseRet;
          this.bColumnRetDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRetDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetDate.Text = "Date";
          this.bColumnRetDate.Width = 100;
          // 
          // bColumnRetMag
          // 
          this.bColumnRetMag.ChampSQL = "m.nom";
          this.bColumnRetMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetMag.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRetMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetMag.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRetMag.IconPackImg = null;
          this.bColumnRetMag.ListView = this.browseRet;
          this.bColumnRetMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRetMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetMag.Text = "Magasin";
          this.bColumnRetMag.Width = 110;
          // 
          // bColumnRetLib
          // 
          this.bColumnRetLib.ChampSQL = "e.Libelle";
          this.bColumnRetLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetLib.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRetLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetLib.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRetLib.IconPackImg = null;
          this.bColumnRetLib.ListView = this.browseRet;
          this.bColumnRetLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRetLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetLib.Text = "Libellé";
          this.bColumnRetLib.Width = 140;
          // 
          // bColumnRetColl
          // 
          this.bColumnRetColl.ChampSQL = "c.libelle";
          this.bColumnRetColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetColl.ColForeColor = System.Drawing.Color.Black;
          this.bColumnRetColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetColl.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnRetColl.IconPackImg = null;
          this.bColumnRetColl.ListView = this.browseRet;
          this.bColumnRetColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnRetColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnRetColl.Text = "Collection";
          this.bColumnRetColl.Width = 90;
          // 
          // vTabPageChg
          // 
          this.vTabPageChg.Controls.Add(this.vButtonMajChgPrix);
          this.vTabPageChg.Controls.Add(this.vButtonSupprimerPrix);
          this.vTabPageChg.Controls.Add(this.vButtonModifierPrix);
          this.vTabPageChg.Controls.Add(this.vButtonCreerPrix);
          this.vTabPageChg.Controls.Add(this.browsePrix);
          this.vTabPageChg.Location = new System.Drawing.Point(4, 22);
          this.vTabPageChg.Name = "vTabPageChg";
          this.vTabPageChg.Size = new System.Drawing.Size(652, 185);
          this.vTabPageChg.TabIndex = 4;
          this.vTabPageChg.Text = "Changement de prix";
          this.vToolTip.SetToolTip(this.vTabPageChg, "");
          // 
          // vButtonMajChgPrix
          // 
          this.vButtonMajChgPrix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonMajChgPrix.IconSize = 32;
          this.vButtonMajChgPrix.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonMajChgPrix.ImageFromIconPack = "FlecheUp";
          this.vButtonMajChgPrix.Location = new System.Drawing.Point(553, 159);
          this.vButtonMajChgPrix.MultiLineLabel = true;
          this.vButtonMajChgPrix.Name = "vButtonMajChgPrix";
          this.vButtonMajChgPrix.Size = new System.Drawing.Size(96, 23);
          this.vButtonMajChgPrix.TabIndex = 6;
          this.vButtonMajChgPrix.Text = "Mise à &jour";
          this.vToolTip.SetToolTip(this.vButtonMajChgPrix, "");
          this.vButtonMajChgPrix.UseVisualStyleBackColor = true;
          this.vButtonMajChgPrix.Click += new System.EventHandler(this.vButtonMajChgPrix_Click);
          // 
          // vButtonSupprimerPrix
          // 
          this.vButtonSupprimerPrix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupprimerPrix.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
          this.vButtonSupprimerPrix.IconSize = 32;
          this.vButtonSupprimerPrix.Image = null;
          this.vButtonSupprimerPrix.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupprimerPrix.ImageFromIconPack = "Supprimer";
          this.vButtonSupprimerPrix.Location = new System.Drawing.Point(165, 159);
          this.vButtonSupprimerPrix.MultiLineLabel = true;
          this.vButtonSupprimerPrix.Name = "vButtonSupprimerPrix";
          this.vButtonSupprimerPrix.Size = new System.Drawing.Size(83, 23);
          this.vButtonSupprimerPrix.TabIndex = 3;
          this.vButtonSupprimerPrix.Text = "&Supprimer";
          this.vToolTip.SetToolTip(this.vButtonSupprimerPrix, "Supprime l\'enregistrement actuellement sélectionné");
          this.vButtonSupprimerPrix.UseVisualStyleBackColor = true;
          // 
          // vButtonModifierPrix
          // 
          this.vButtonModifierPrix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonModifierPrix.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
          this.vButtonModifierPrix.IconSize = 32;
          this.vButtonModifierPrix.Image = null;
          this.vButtonModifierPrix.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonModifierPrix.ImageFromIconPack = "Modifier";
          this.vButtonModifierPrix.Location = new System.Drawing.Point(84, 159);
          this.vButtonModifierPrix.MultiLineLabel = true;
          this.vButtonModifierPrix.Name = "vButtonModifierPrix";
          this.vButtonModifierPrix.Size = new System.Drawing.Size(75, 23);
          this.vButtonModifierPrix.TabIndex = 2;
          this.vButtonModifierPrix.Text = "&Modifier";
          this.vToolTip.SetToolTip(this.vButtonModifierPrix, "Modifie l\'enregistrement actuellement sélectionné");
          this.vButtonModifierPrix.UseVisualStyleBackColor = true;
          // 
          // vButtonCreerPrix
          // 
          this.vButtonCreerPrix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCreerPrix.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
          this.vButtonCreerPrix.IconSize = 32;
          this.vButtonCreerPrix.Image = null;
          this.vButtonCreerPrix.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCreerPrix.ImageFromIconPack = "Creer";
          this.vButtonCreerPrix.Location = new System.Drawing.Point(3, 159);
          this.vButtonCreerPrix.MultiLineLabel = true;
          this.vButtonCreerPrix.Name = "vButtonCreerPrix";
          this.vButtonCreerPrix.Size = new System.Drawing.Size(75, 23);
          this.vButtonCreerPrix.TabIndex = 1;
          this.vButtonCreerPrix.Text = "&Créer";
          this.vToolTip.SetToolTip(this.vButtonCreerPrix, "Crée un nouvel enregistrement");
          this.vButtonCreerPrix.UseVisualStyleBackColor = true;
          // 
          // browsePrix
          // 
          this.browsePrix.AllowDrop = true;
          this.browsePrix.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this.browsePrix.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
          this.browsePrix.BackColor_ligne2 = System.Drawing.SystemColors.Window;
          this.browsePrix.BCreer = this.vButtonCreerPrix;
          this.browsePrix.BLien = null;
          this.browsePrix.BModifier = this.vButtonModifierPrix;
          this.browsePrix.BSelect = null;
          this.browsePrix.BSupprimer = this.vButtonSupprimerPrix;
          this.browsePrix.ColorDisable = System.Drawing.SystemColors.GrayText;
          this.browsePrix.ColorFondTotal = System.Drawing.SystemColors.Window;
          this.browsePrix.ColorGrille = System.Drawing.Color.LightGray;
          this.browsePrix.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
          this.browsePrix.ColorSelectContour = System.Drawing.SystemColors.Highlight;
          this.browsePrix.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
          this.browsePrix.ColorTotal = System.Drawing.SystemColors.WindowText;
          this.browsePrix.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnChgDate,
            this.bColumnChgMag,
            this.bColumnChgLib,
            this.bColumnChgColl});
          this.browsePrix.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
          this.browsePrix.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
          this.browsePrix.LinkedTabForms = null;
          this.browsePrix.Location = new System.Drawing.Point(0, 0);
          this.browsePrix.Metro = false;
          this.browsePrix.MultiSelect = true;
          this.browsePrix.Name = "browsePrix";
          this.browsePrix.SelectNiveauTree = 0;
          this.browsePrix.Size = new System.Drawing.Size(652, 153);
          this.browsePrix.SmallImageList = this.imageList1;
          this.browsePrix.SqlAddColSelect = "e.maj";
          this.browsePrix.SqlAddTable = "entprixbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) LEFT JOIN" +
            " collection AS c ON (e.no_collection = c.no_collection)";
          this.browsePrix.SqlAddWhereAvancer = "";
          this.browsePrix.SqlChampDeReference = "e.no_entprixbar";
          this.browsePrix.SqlHavingFiltre = "";
          this.browsePrix.SQLLien = "";
          this.browsePrix.SupportLocalization = false;
          this.browsePrix.TabIndex = 0;
          this.browsePrix.TailleHeader = 20;
          this.browsePrix.Tailleligne = 18;
          this.browsePrix.TailleSupHeader = 20;
          this.browsePrix.Text = "Liste des fichiers de codes barres de chg. de prix";
          this.vToolTip.SetToolTip(this.browsePrix, "");
          this.browsePrix.TreeColumn = null;
          this.browsePrix.TypeFormSaisie = "SaisieCodeBarres.ChangementPrix.EnteteChg, SaisieCodeBarres";
          this.browsePrix.EventCreation += new Listes.EventData(this.browsePrix_EventCreation);
          this.browsePrix.EventModification += new Listes.EventData(this.browsePrix_EventModification);
          this.browsePrix.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browsePrix_SelectedIndexChanged);
          // 
          // bColumnChgDate
          // 
          this.bColumnChgDate.ChampSQL = "e.date";
          this.bColumnChgDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgDate.ColForeColor = System.Drawing.Color.Black;
          this.bColumnChgDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgDate.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnChgDate.FormatChamp = Listes.ColumnCasing.Date;
          this.bColumnChgDate.IconPackImg = null;
          this.bColumnChgDate.ListView = this.browsePrix;
          this.bColumnChgDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnChgDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgDate.Text = "Date";
          this.bColumnChgDate.Width = 100;
          // 
          // bColumnChgMag
          // 
          this.bColumnChgMag.ChampSQL = "m.nom";
          this.bColumnChgMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgMag.ColForeColor = System.Drawing.Color.Black;
          this.bColumnChgMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgMag.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnChgMag.FormatChamp = Listes.ColumnCasing.ProcString;
          this.bColumnChgMag.IconPackImg = null;
          this.bColumnChgMag.ListView = this.browsePrix;
          this.bColumnChgMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnChgMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgMag.Text = "Magasin";
          this.bColumnChgMag.Width = 110;
          // 
          // bColumnChgLib
          // 
          this.bColumnChgLib.ChampSQL = "e.libelle";
          this.bColumnChgLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgLib.ColForeColor = System.Drawing.Color.Black;
          this.bColumnChgLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgLib.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnChgLib.IconPackImg = null;
          this.bColumnChgLib.ListView = this.browsePrix;
          this.bColumnChgLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnChgLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgLib.Text = "Libellé";
          this.bColumnChgLib.Width = 140;
          // 
          // bColumnChgColl
          // 
          this.bColumnChgColl.ChampSQL = "c.libelle";
          this.bColumnChgColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgColl.ColForeColor = System.Drawing.Color.Black;
          this.bColumnChgColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgColl.ForeColor = System.Drawing.SystemColors.ControlText;
          this.bColumnChgColl.IconPackImg = null;
          this.bColumnChgColl.ListView = this.browsePrix;
          this.bColumnChgColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.bColumnChgColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.bColumnChgColl.Text = "Collection";
          this.bColumnChgColl.Width = 90;
          // 
          // vButtonClose
          // 
          this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
          this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
          this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.vButtonClose.IconSize = 32;
          this.vButtonClose.Image = null;
          this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonClose.ImageFromIconPack = "Fermer";
          this.vButtonClose.Location = new System.Drawing.Point(597, 229);
          this.vButtonClose.MultiLineLabel = true;
          this.vButtonClose.Name = "vButtonClose";
          this.vButtonClose.Size = new System.Drawing.Size(75, 23);
          this.vButtonClose.TabIndex = 1;
          this.vButtonClose.Text = "&Fermer";
          this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
          this.vButtonClose.UseVisualStyleBackColor = true;
          this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
          // 
          // vButtonSupGen
          // 
          this.vButtonSupGen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonSupGen.IconSize = 32;
          this.vButtonSupGen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonSupGen.ImageFromIconPack = "Supprimer";
          this.vButtonSupGen.Location = new System.Drawing.Point(12, 229);
          this.vButtonSupGen.MultiLineLabel = true;
          this.vButtonSupGen.Name = "vButtonSupGen";
          this.vButtonSupGen.Size = new System.Drawing.Size(143, 23);
          this.vButtonSupGen.TabIndex = 2;
          this.vButtonSupGen.Text = "Suppression &générale";
          this.vToolTip.SetToolTip(this.vButtonSupGen, "");
          this.vButtonSupGen.UseVisualStyleBackColor = true;
          this.vButtonSupGen.Click += new System.EventHandler(this.vButtonSupGen_Click);
          // 
          // vButtonCom
          // 
          this.vButtonCom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonCom.Enabled = false;
          this.vButtonCom.IconSize = 32;
          this.vButtonCom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonCom.ImageFromIconPack = "Supprimer";
          this.vButtonCom.Location = new System.Drawing.Point(161, 229);
          this.vButtonCom.MultiLineLabel = true;
          this.vButtonCom.Name = "vButtonCom";
          this.vButtonCom.Size = new System.Drawing.Size(116, 23);
          this.vButtonCom.TabIndex = 3;
          this.vButtonCom.Text = "&Communication";
          this.vToolTip.SetToolTip(this.vButtonCom, "");
          this.vButtonCom.UseVisualStyleBackColor = true;
          // 
          // browseColumnHeader1
          // 
          this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
          this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
          this.browseColumnHeader1.IconPackImg = null;
          this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          // 
          // vButtonImpression
          // 
          this.vButtonImpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
          this.vButtonImpression.IconSize = 32;
          this.vButtonImpression.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this.vButtonImpression.ImageFromIconPack = "imprimer";
          this.vButtonImpression.Location = new System.Drawing.Point(283, 229);
          this.vButtonImpression.MultiLineLabel = true;
          this.vButtonImpression.Name = "vButtonImpression";
          this.vButtonImpression.Size = new System.Drawing.Size(189, 23);
          this.vButtonImpression.TabIndex = 6;
          this.vButtonImpression.Text = "&Impression sur imprimante ticket";
          this.vToolTip.SetToolTip(this.vButtonImpression, "");
          this.vButtonImpression.UseVisualStyleBackColor = true;
          this.vButtonImpression.Click += new System.EventHandler(this.vButtonImpression_Click);
          // 
          // ListeSaisie
          // 
          this.AcceptButton = this.vButtonCom;
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
          this.CancelButton = this.vButtonClose;
          this.ClientSize = new System.Drawing.Size(692, 266);
          this.Controls.Add(this.vButtonImpression);
          this.Controls.Add(this.vButtonCom);
          this.Controls.Add(this.vButtonSupGen);
          this.Controls.Add(this.vButtonClose);
          this.Controls.Add(this.vTabSaisie);
          this.MinimumSize = new System.Drawing.Size(700, 300);
          this.Name = "ListeSaisie";
          this.NomDeSauveGarde = "SaisieCodeBarres";
          this.Text = "Gestion des saisies par codes barres";
          this.vToolTip.SetToolTip(this, "");
          this.ApresLectureXml += new System.EventHandler(this.ChargerOnglet_ApresLectureXml);
          this.AvantSauvegardXml += new System.EventHandler(this.ChargerOnglet_AvantSauvegardXml);
          this.vTabSaisie.ResumeLayout(false);
          this.vTabPageInv.ResumeLayout(false);
          this.vTabPageInv.PerformLayout();
          this.vTabPageTra.ResumeLayout(false);
          this.vTabPageRec.ResumeLayout(false);
          this.vTabPageRet.ResumeLayout(false);
          this.vTabPageChg.ResumeLayout(false);
          this.ResumeLayout(false);

		}

        /// <summary>
        /// Container for designer components such as imageList1, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MelnoBex.VTabControl vTabSaisie;
        private MelnoBex.VTabPage vTabPageInv;
        private MelnoBex.VTabPage vTabPageTra;
        private MelnoBex.VTabPage vTabPageRec;
        private MelnoBex.VTabPage vTabPageRet;
        private MelnoBex.VTabPage vTabPageChg;
        private MelnoBex.Templates.VButtonTemplate vButtonCreerInv;
        private MelnoBex.Templates.VButtonTemplate vButtonSupprimerInv;
        private MelnoBex.Templates.VButtonTemplate vButtonModifierInv;
        private MelnoBex.Templates.VButtonTemplate vButtonClose;
        private Browse.BrowseColumnHeader bColumnInvDate;
        private Browse.BrowseColumnHeader bColumnInvMag;
        private Browse.BrowseColumnHeader bColumnInvLib;
        private Browse.BrowseColumnHeader bColumnInvDateInv;
        private Browse.BrowseColumnHeader bColumnInvLibInv;
        private MelnoBex.Templates.VButtonTemplate vButtonSupprimerTra;
        private MelnoBex.Templates.VButtonTemplate vButtonModifierTra;
        private MelnoBex.Templates.VButtonTemplate vButtonCreerTra;
        private MelnoBex.Templates.VButtonTemplate vButtonSupprimerRec;
        private MelnoBex.Templates.VButtonTemplate vButtonModifierRec;
        private MelnoBex.Templates.VButtonTemplate vButtonCreerRec;
        private MelnoBex.Templates.VButtonTemplate vButtonSupprimerRet;
        private MelnoBex.Templates.VButtonTemplate vButtonModifierRet;
        private MelnoBex.Templates.VButtonTemplate vButtonCreerRet;
        private MelnoBex.Templates.VButtonTemplate vButtonSupprimerPrix;
        private MelnoBex.Templates.VButtonTemplate vButtonModifierPrix;
        private MelnoBex.Templates.VButtonTemplate vButtonCreerPrix;
        private Browse.BrowseColumnHeader bColumnTraDate;
        private Browse.BrowseColumnHeader bColumnTraLib;
        private Browse.BrowseColumnHeader bColumnTraType;
        private Browse.BrowseColumnHeader bColumnTraColl;
        private Browse.BrowseColumnHeader bColumnRecDate;
        private Browse.BrowseColumnHeader bColumnRecMag;
        private Browse.BrowseColumnHeader bColumnRecLib;
        private Browse.BrowseColumnHeader bColumnRecType;
        private Browse.BrowseColumnHeader bColumnRecColl;
        private Browse.BrowseColumnHeader bColumnRetDate;
        private Browse.BrowseColumnHeader bColumnRetMag;
        private Browse.BrowseColumnHeader bColumnRetLib;
        private Browse.BrowseColumnHeader bColumnRetColl;
        private Browse.BrowseColumnHeader bColumnChgDate;
        private Browse.BrowseColumnHeader bColumnChgMag;
        private Browse.BrowseColumnHeader bColumnChgLib;
        private Browse.BrowseColumnHeader bColumnChgColl;
        private MelnoBex.VButton vButtonSupGen;
        private MelnoBex.VButton vButtonCom;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        /// <summary>
        /// Holds the three 32-pixel state icons added by the constructor, at the positions the
        /// state styles point to.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Shown only while NoInvent holds a number; its check state decides whether browseInv is
        /// filtered on that inventory.
        /// </summary>
        private MelnoBex.VCheckBox vCheckBoxOnlyInvent;
        private MelnoBex.VButton vButtonMajTra;
        private MelnoBex.VButton vButtonMajRec;
        private MelnoBex.VButton vButtonMajRet;
        /// <summary>
        /// The five lists are public; each one reads its own header table and shares the style
        /// layout built in the constructor.
        /// </summary>
        public Browse.Browse browseRec;
        public Browse.Browse browseInv;
        public Browse.Browse browseTra;
        public Browse.Browse browseRet;
        public Browse.Browse browsePrix;
        /// <summary>
        /// Its visibility is what InvSelectionButton reports, and the same property attaches or
        /// detaches it as browseInv's selection button.
        /// </summary>
        private MelnoBex.VButton vButtonMajInv;
        private MelnoBex.VButton vButtonMajChgPrix;
        /// <summary>
        /// Enabled or disabled by CheckImpressionDirecte at construction and after each selection
        /// change.
        /// </summary>
        private MelnoBex.VButton vButtonImpression;
  #endregion

    /// <summary>
    /// Data handed to an EntSelectedEventHandler. By default it carries an empty header number, the
    /// "not yet updated" state, and a request to close the window.
    /// </summary>
    public class EntSelectedEventArgs
    {
      public string NoEntete = "";
      public OpMaj EtatMaJ = OpMaj.NonMisAJour;
      /// <summary>
      /// Defaults to true, so a handler has to clear it explicitly to keep the window open.
      /// </summary>
      public bool CloseWindow = true;
    }
  }
}
