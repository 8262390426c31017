/*
 * Lists the markdown plans that apply to the model currently selected in a parent FSMere sheet:
 * their dates, average markdown percentages, average sale prices, size and promotion flags,
 * optionally filtered by store. ContextControlChanged attaches to the parent's main Browse and
 * store selector and builds a base filter on a.no_critmod. UpdateData then adds the store
 * condition and regenerates browse2 only when the resulting filter text differs from the last one
 * sent. After each build, browse2_ApresConstructionListe hides unused markdown columns. The Solde
 * button and row editing both open a ListeSolde window, and browse2 is reloaded when that window
 * reactivates its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using Listes;

namespace FicheStock
{
    internal partial class PrixSolde : ObnoTor.FormFlottante.TabForm
    {
        /// <summary>
        /// Last WHERE text given to browse2; UpdateData skips the rebuild when the new filter
        /// equals it.
        /// </summary>
        private string _cacheRef = "";
        /// <summary>
        /// Empty until ContextControlChanged runs with IsVisible true, and UpdateData does nothing
        /// while it is empty.
        /// </summary>
        private string _baseQuery = "";
        /// <summary>
        /// When true, no store condition is added to the filter; _No_Magasin then holds the store
        /// code from the parent's selector.
        /// </summary>
        private bool _AllMag = false;
        private string _No_Magasin = "";

        private FSMere _FicheStock = null;
        /// <summary>
        /// Main list of the parent sheet, assigned only when the context control becomes visible;
        /// it supplies the reference criterion and the multi-selection used by both ListeSolde
        /// openings.
        /// </summary>
        private Browse.Browse _MainBrowse = null;

        public IModele infoModele1;

        public PrixSolde()
        {
            InitializeComponent();

            // Size column reads two SQL values, order and label, but only for rows where c.pm is
            // true; other rows get 0 and '', so they carry no size.
            bTaille.ForceFormat(Browse.FormatHeaderType.Taille, "lt");
            bTaille.ChampSQL = "CASE WHEN c.pm THEN lt.ordre ELSE 0 END, " +
                " CASE WHEN c.pm THEN lt.libelle ELSE '' END";

            bPvs1.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            bPvs2.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            bPvs3.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            bPvs4.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            bPvs5.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            bPvs6.ForceFormat(Browse.FormatHeaderType.AddSymboleMonnaies, "m");
            // Sale price is shown with the currency symbol taken from alias m, which the second
            // SQL expression adds to the selection.
            bPva.ForceFormat(Browse.FormatHeaderType.TarificationA, "a", "m");
            bPva.ChampSQL = "AVG(a.pva), m.t_symbole";

            infoModele1 = new IModele();
            // The model info panel stays hidden while docked and is sized to the info control plus
            // 4 pixels; Transfert_EventFlotant shows it.
            vPanel1.Visible = false;
            vPanel1.Controls.Add(infoModele1);
            vPanel1.Height = infoModele1.Height + 4;
            infoModele1.Dock = DockStyle.Top;

            // Save name includes the type name so the column layout is stored apart from other
            // lists named browse2.
            browse2.NomDeSauveGarde = "browse2" + this.GetType().ToString();

            bPvs1.Text = LoadResources.LoadPack.Translate("1 : PVS 1er démarque");
            bPvs1.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la première démarque");

            bPvs2.Text = LoadResources.LoadPack.Translate("2 : PVS 2eme démarque");
            bPvs2.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la seconde démarque");

            bPvs3.Text = LoadResources.LoadPack.Translate("3 : PVS 3eme démarque");
            bPvs3.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la troisième démarque");

            bPvs4.Text = LoadResources.LoadPack.Translate("4 : PVS 4eme démarque");
            bPvs4.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la quatrième démarque");

            bPvs5.Text = LoadResources.LoadPack.Translate("5 : PVS 5eme démarque");
            bPvs5.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la cinqième démarque");

            bPvs6.Text = LoadResources.LoadPack.Translate("6 : PVS 6eme démarque");
            bPvs6.InfoToolTip = LoadResources.LoadPack.Translate("Prix de ventes soldés de la sixième démarque");

            bP1.Text = LoadResources.LoadPack.Translate("%1 : % du PVS 1er démarque");
            bP1.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la première démarque");

            bP2.Text = LoadResources.LoadPack.Translate("%2 : % du PVS 2eme démarque");
            bP2.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la seconde démarque");

            bP3.Text = LoadResources.LoadPack.Translate("%3 : % du PVS 3eme démarque");
            bP3.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la troisième démarque");

            bP4.Text = LoadResources.LoadPack.Translate("%4 : % du PVS 4eme démarque");
            bP4.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la quatrième démarque");

            bP5.Text = LoadResources.LoadPack.Translate("%5 : % du PVS 5eme démarque");
            bP5.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la cinqième démarque");

            bP6.Text = LoadResources.LoadPack.Translate("%6 : % du PVS 6eme démarque");
            bP6.InfoToolTip = LoadResources.LoadPack.Translate("Pourcentage du prix de ventes soldés de la sixième démarque");

            imageList.Images.Add(LoadResources.LoadPack.Images("vide"));
            imageList.Images.Add(LoadResources.LoadPack.Images("StockIdealModT1"));

            bPlan.InfoToolTip = LoadResources.LoadPack.Translate("Nom du plan de solde ou de promotion\n?IMG<StockIdealModT1> Cette puce vous alerte qu'il y a plus d'un plan de solde ou de promotion sur une même période pour cet article");
            // Runs per loaded row on the item just added; custom data index 2 follows the third
            // entry of SqlAddColSelect (returnconcurrencesolde), and a true value sets appearance
            // 3 on the first cell, otherwise 0.
            browse2.procGT = (System.Data.IDataReader Reader, Int32 l, Browse.BrowseColumnHeader[] TmpTableColAdd, Listes.BListViewItemCollection items, Listes.BListViewItem Item) =>
            {
                bool PasValider = Convert.ToBoolean(browse2.GetCustomData(items[items.Count - 1], 2));
                if (PasValider)
                    items[items.Count - 1].data[0].Apparence = 3;
                else
                    items[items.Count - 1].data[0].Apparence = 0;
            };
        }

        /// <summary>
        /// Store selector changed: Checked means all stores; otherwise Choix becomes the store
        /// filter. The list reloads only when this view is visible.
        /// </summary>
        private void CurrentMagasin_DataChanged(object sender, EventArgs e)
        {
            _AllMag =((AvTextBox.AvMagasin) sender).Checked;

            if (!_AllMag)
                _No_Magasin = ((AvTextBox.AvMagasin)sender).Choix;

            if (this.Visible) UpdateData();
        }

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (ContextControl is Browse.Browse)
            {
                Form p = ContextControl.FindForm();
                if (p is FSMere)
                {
                    FSMere MF = (p as FSMere);
                    _FicheStock = MF;

                    AvTextBox.AvMagasin CurMag = MF.CurrentMagasin;

                    // _No_Magasin is "" only before the first call, since it is set to "0" just
                    // after, so the handler is subscribed once, not on every context change.
                    if (_No_Magasin == "")
                        CurMag.DataChanged += CurrentMagasin_DataChanged;
                    _No_Magasin = "0";

                    _AllMag = CurMag.Checked;
                    if(!_AllMag)
                        _No_Magasin = CurMag.Choix;
                        
                    if (IsVisible)
                    {
                        _MainBrowse = ContextControl as Browse.Browse;
                        infoModele1.BrowseRef = ContextControl as Browse.Browse;
                        infoModele1.ModifInfo(MF.InfoCurrentModele);

                        browse2.Text = infoModele1.NomDuModele();

                        // Reference of the main list becomes the model criterion; empty becomes
                        // "0" and single quotes are doubled, e.g. O'K becomes a.no_critmod =
                        // 'O''K'.
                        string crit = _MainBrowse.ChampDeReference.ToString();
                        if (crit == "") crit = "0";
                        _baseQuery = string.Format("a.no_critmod = '{0}'", crit.Replace("'", "''"));

                        UpdateData();
                    }
                }
            }

            base.ContextControlChanged(ContextControl, IsVisible);
        }

        private void UpdateData()
        {
            // Example: base "a.no_critmod = '12'" with store 3 selected gives "a.no_critmod = '12'
            // AND a.no_magasin = '3'"; with all stores the base stays as is.
            string Q = _baseQuery;
            if (!_AllMag)
                Q += string.Format(" AND a.no_magasin = '{0}'", (_No_Magasin ?? "").Replace("'", "''"));

            if (_baseQuery != "" && _cacheRef != Q)
            {
                browse2.SqlAddWhere = Q;
                _cacheRef =  Q;
                browse2.GeneListe();
            }
        }

        /// <summary>
        /// Close button of the floating window.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e) { CloseFlotante(); }

        /// <summary>
        /// Docked: the info panel and close button are hidden; floating shows them again.
        /// </summary>
        private void Transfert_EventEncrage(object sender, EventArgs e)
        {
            vPanel1.Visible = false;
            vButton1.Visible = false;
        }

        private void Transfert_EventFlotant(object sender, EventArgs e)
        {
            vPanel1.Visible = true;
            vButton1.Visible = true;
        }

        /// <summary>
        /// Custom data 0 is max(e.ndemarque) per row and 3 is bool_or(c.pm). Example: highest value
        /// 3 keeps markdown columns 1 to 3 and hides 4 to 6; the first markdown set is never
        /// hidden. An empty list leaves visibility as the previous build set it.
        /// </summary>
        private void browse2_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            if (browse2.Items.Count > 0)
            {
                int max = 0;
                bool active_taille = false;
                for (int i = 0; i < browse2.Items.Count; i++)
                {
                    int value = Convert.ToInt32(browse2.GetCustomData(i, 0));
                    if (value > max)
                        max = value;
                    active_taille |= Convert.ToBoolean(browse2.GetCustomData(i, 3));
                }
                bP2.NonVisible = (max <= 1);
                bPvs2.NonVisible = (max <= 1);
                bDate2.NonVisible = (max <= 1);
                bP3.NonVisible = (max <= 2);
                bPvs3.NonVisible = (max <= 2);
                bDate3.NonVisible = (max <= 2);
                bP4.NonVisible = (max <= 3);
                bPvs4.NonVisible = (max <= 3);
                bDate4.NonVisible = (max <= 3);
                bP5.NonVisible = (max <= 4);
                bPvs5.NonVisible = (max <= 4);
                bDate5.NonVisible = (max <= 4);
                bP6.NonVisible = (max <= 5);
                bPvs6.NonVisible = (max <= 5);
                bDate6.NonVisible = (max <= 5);
                bTaille.NonVisible = !active_taille;
            }
        }

        /// <summary>
        /// Passes the reference numbers of every row selected in the main list to ListeSolde;
        /// regeneration on reactivation calls GeneListe directly, so it reloads even though the
        /// filter text is unchanged.
        /// </summary>
        private void vSolde_Click(object sender, EventArgs e)
        {
            GestionVte.Solde.ListeSolde fenetrefille_ListeSolde = new GestionVte.Solde.ListeSolde();
            fenetrefille_ListeSolde.ApresParentReactive += (object sender2, EventArgs e2) =>
            {
                browse2.GeneListe();
            };
            List<string> ArtList = new List<string>();
            foreach (BListViewItem Item in _MainBrowse.GetMultiSelect())
                ArtList.Add(Convert.ToString(_MainBrowse.GetNoReference(Item)));
            fenetrefille_ListeSolde.SetCritmod(ArtList.ToArray());
            fenetrefille_ListeSolde.ShowOwned(this.FindForm());
        }

        private void browse2_EventModification(object sender, Listes.BrowseEventDataArgs e)
        {
            // Cancels the list's own edit handling; instead ListeSolde opens with the current
            // row's custom data 1 (no_soldeEntete in the select order) and the main list's
            // reference.
            e.Cancel = true;
            GestionVte.Solde.ListeSolde fenetrefille_ListeSolde = new GestionVte.Solde.ListeSolde();
            fenetrefille_ListeSolde.ApresParentReactive += (object sender2, EventArgs e2) =>
            {
                browse2.GeneListe();
            };
            fenetrefille_ListeSolde.SetCritmod(browse2.GetCustomData(1).ToString(), _MainBrowse.ChampDeReference.ToString());
            fenetrefille_ListeSolde.ShowOwned(this.FindForm());
        }
    }
}
