/*
 * Shows, inside a stock sheet (FSMere), the codes of the current model grouped by size, with stock
 * and averaged prices read from the article table for one store or for all stores.
 * ContextControlChanged reads the parent's Browse, store selector and reference, and builds the
 * WHERE clause. UpdateData then builds the join text and regenerates browse2 only when either text
 * changed. AddToTree, set as browse2's procGT, styles each incoming row and nests rows of the same
 * size and currency symbol under the first one. Store changes and the purchase-currency selector
 * call UpdateData again; the currency choice is saved when the parent closes. The label button
 * opens EditEtiquette, first asking for authorization when the user lacks the right.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FicheStock.Etiquette;
using ObnoTor;
using AvTextBox;
using LienSGBDM;
using Browse;
using System.Drawing;
using Listes;
using DalvaFen;
using RepGestionBase.Utilitaire;
using TemplateObjet;
using MelnoBex;
using MelnoBex.Templates;
using IOLicence;
using AvControl;
using LoadResources;
using FicheStock.TabForms;
using MessageLog = RepGestionBase.Utilitaire.MessageLog;

namespace FicheStock
{
    internal class CodeArticle : ObnoTor.FormFlottante.TabForm
    {
        /// <summary>
        /// Last WHERE text given to browse2; UpdateData compares against it to skip a regeneration
        /// when nothing changed.
        /// </summary>
        private string _CacheRef = "";
        private string _BaseQuery = "";
        /// <summary>
        /// Last join text given to browse2; it is also pushed back into browse2.SqlAddTable when
        /// the purchase currency changes.
        /// </summary>
        private string _CacheRefTable = "";
        /// <summary>
        /// Becomes true once ContextControlChanged has built a query; until then a currency change
        /// does not call UpdateData.
        /// </summary>
        private bool _PreLec = false;
        /// <summary>
        /// AddToTree uses this and _Symbole to hold the size id and currency symbol of the current
        /// branch head; -1 and "" mean no branch yet.
        /// </summary>
        private long _Notaille = -1;
        private string _Symbole = "";
        /// <summary>
        /// Top-level item that later rows with the same size and symbol are moved under.
        /// </summary>
        private BListViewItem branche = null;
        /// <summary>
        /// True when the store selector is checked, meaning all stores; the joins then ignore
        /// _No_Magasin.
        /// </summary>
        private bool _AllMag = false;
        /// <summary>
        /// Left empty until the first ContextControlChanged call, which uses that to subscribe to
        /// the store selector only once.
        /// </summary>
        private string _No_Magasin = "";
        public IModele infoModele1;

        public CodeArticle()
        {
            infoModele1 = new IModele();

            InitializeComponent();

            // The model panel stays hidden until floating mode; its height is the model info's
            // height plus 4 pixels.
            vPanel1.Visible = false;
            vPanel1.Controls.Add(infoModele1);
            vPanel1.Height = infoModele1.Height + 4;
            infoModele1.Dock = DockStyle.Top;

            // pour les transformations en gt pour afficher le symbole de la monnaie d'achat sur les prix
            browse2.procGT = AddToTree;

            // ces colonnes de prix en monnaie d'achat sont masquées par défaut
            bPa2.NonVisible = true;
            bPamp2.NonVisible = true;
            bPre_Pa2.NonVisible = true;

            // on cree ici les formatages des colonnes de prix en monnaie d'achat
            bPamp2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide;
            bPa2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide;
            bPre_Pa2.procStyle = DalvaFen.ProcedureFormatage.PPrixVide;

            // choix de la monnaie d'achat
            monnaiesAchat1.Check = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Code article SF", "monnaiesAchat1.Check", false);
            monnaiesAchat1.Choix = (string)Parametre.CurrentUser.ConfortParams.GetParam("Code article SF", "monnaiesAchat1.Choix", "");
            

            // The ChampSQL set after each ForceFormat replaces the designer value, so each price
            // column selects its average together with mon.symbole, the store currency joined in
            // UpdateData.
            AutoFormat.ForceFormat(bTaille, FormatHeaderType.Taille, "l");
            AutoFormat.ForceFormat(bPVA, FormatHeaderType.TarificationA, "a", "mon");
            bPVA.ChampSQL = "avg(a.pva), mon.symbole";
            AutoFormat.ForceFormat(bPVB, FormatHeaderType.TarificationB, "a", "mon");
            bPVB.ChampSQL = "avg(a.pvb), mon.symbole";
            AutoFormat.ForceFormat(bPVC, FormatHeaderType.TarificationC, "a", "mon");
            bPVC.ChampSQL = "avg(a.pvc), mon.symbole";
            AutoFormat.ForceFormat(bPVD, FormatHeaderType.TarificationD, "a", "mon");
            bPVD.ChampSQL = "avg(a.pvd), mon.symbole";
            AutoFormat.ForceFormat(bPVE, FormatHeaderType.TarificationE, "a", "mon");
            bPVE.ChampSQL = "avg(a.pve), mon.symbole";
            AutoFormat.ForceFormat(bPVF, FormatHeaderType.TarificationF, "a", "mon");
            bPVF.ChampSQL = "avg(a.pvf), mon.symbole";
            // bPVS and bPVP get their ChampSQL in UpdateData, because it contains today's date.
            AutoFormat.ForceFormat(bPVS, FormatHeaderType.Prix, "mon");
            AutoFormat.ForceFormat(bPVP, FormatHeaderType.Prix, "mon");

            AutoFormat.ForceFormat(bPA, FormatHeaderType.Prix, "mon");
            bPA.ChampSQL = "avg(a.pa), mon.symbole";
            AutoFormat.ForceFormat(bPa_HC, FormatHeaderType.Prix, "mon");
            bPa_HC.ChampSQL = "avg(a.pa_hc), mon.symbole";
            AutoFormat.ForceFormat(bPAMP, FormatHeaderType.Prix, "mon");
            bPAMP.ChampSQL = "avg(a.pamp), mon.symbole";

            // pour pouvoir gerer le positionnement et la taille des colonnes
            // tout en gérant plusieurs fiches de stock dans un même dossier
            browse2.NomDeSauveGarde = "browse2" + this.GetType().ToString();

            // Index 0 is an empty image and index 1 the alert chip; bStyle3 and bStyle4 point at
            // these two indexes.
            imageList.Images.Add(LoadResources.LoadPack.Images("vide"));
            imageList.Images.Add(LoadResources.LoadPack.Images("StockIdealModT1"));

            bPVS.InfoToolTip = LoadResources.LoadPack.Translate
                ("Prix de vente soldé\n" +
                "?IMG<StockIdealModT1> Cette puce vous alerte qu'il y a plus d'un plan de solde " +
                "ou de promotion sur une même période pour cet article");

            bPVP.InfoToolTip = LoadResources.LoadPack.Translate
                ("Prix de vente promotionnel\n" +
                "?IMG<StockIdealModT1> Cette puce vous alerte qu'il y a plus d'un plan de solde " +
                "ou de promotion sur une même période pour cet article");
        }

        /// <summary>
        /// à la fermeture, on sauve le choix de la monnaie d'achat et la valeur du checkbox correspondant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CodeArticle_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Subscribed on the parent FSMere in ContextControlChanged, so the values are saved
            // when the stock sheet closes.
            Parametre.CurrentUser.ConfortParams.SetParam("Code article SF", "monnaiesAchat1.Check", monnaiesAchat1.Check);
            Parametre.CurrentUser.ConfortParams.SetParam("Code article SF", "monnaiesAchat1.Choix", monnaiesAchat1.Choix);
        }

        void CurrentMagasin_DataChanged(object sender, EventArgs e)
        {
            // When Checked is true, _No_Magasin keeps its previous value, but the all-stores joins
            // do not use it.
            _AllMag = (sender as AvTextBox.AvMagasin).Checked;
            if (!_AllMag)
                _No_Magasin = (sender as AvTextBox.AvMagasin).Choix;
            // A hidden form skips the reload; ContextControlChanged reloads when it becomes
            // visible.
            if (this.Visible)
                UpdateData();
        }

        /// <summary>
        /// Echappe les apostrophes d'une valeur inseree dans une requete sql
        /// </summary>
        /// <param name="valeur"></param>
        /// <returns></returns>
        private static string EchapperSQL(string valeur)
        {
            // Doubling quotes keeps the value inside its SQL literal, e.g. "l'été" becomes
            // "l''été"; null is returned as null.
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        /// <summary>
        /// Structure de la requête sql qui va rechercher les donnees
        /// </summary>
        /// <param name="ContextControl"></param>
        /// <param name="IsVisible"></param>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            // Any other context control gets no processing here, only the base call at the end.
            if (ContextControl is Browse.Browse && ContextControl.FindForm() is FSMere)
            {
                // Recupere le parent de ce qui a appele.
                Form FParent = ContextControl.FindForm();

                // Determine si le parent imminent est une Fiche de stock.
                FSMere SFParent = FParent as FSMere;

                // Recupere le magasin courant, celui qui a ete selectionné s'il y en a un
                AvMagasin CurrentMag = SFParent.CurrentMagasin;

                // le changement de valeur sur ce composant signifie qu'une nouvelle branche est a traiter
                if (_No_Magasin == "")
                    CurrentMag.DataChanged += new EventHandler(CurrentMagasin_DataChanged);

                _No_Magasin = "0";
                _AllMag = CurrentMag.Checked;
                if (!_AllMag)
                    _No_Magasin = CurrentMag.Choix;

                // quand la fiche s'ferme, on sauvegarde le choix de la monnaie avec laquelle on veut afficher les prix d'achat
                SFParent.FormClosed -= CodeArticle_FormClosed;
                SFParent.FormClosed += CodeArticle_FormClosed;

                // Without the PaFicheST right, purchase price columns and tariffs B to F are
                // hidden.
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.PaFicheST }))
                {
                    bPA.NonVisible = true;
                    bPAMP.NonVisible = true;
                    bPre_pa.NonVisible = true;
                    bPa_HC.NonVisible = true;
                    bPVB.NonVisible = true;
                    bPVC.NonVisible = true;
                    bPVD.NonVisible = true;
                    bPVE.NonVisible = true;
                    bPVF.NonVisible = true;
                }

                // Without the multi-tariff licence option, tariffs B to F are hidden even when the
                // user has the right.
                if (!SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.OptionMultiTarification))
                {
                    bPVB.NonVisible = true;
                    bPVC.NonVisible = true;
                    bPVD.NonVisible = true;
                    bPVE.NonVisible = true;
                    bPVF.NonVisible = true;
                }


                // Si c'est c'est bien une fiche de stock, et si la fiche est visible,
                // on met a jour les donnees.
                if ((SFParent is FSMere) && IsVisible)
                {
                    Browse.Browse br = ContextControl as Browse.Browse;

                    // The model header and the list title follow the parent's current model.
                    infoModele1.BrowseRef = ContextControl as Browse.Browse;
                    infoModele1.ModifInfo(SFParent.InfoCurrentModele);
                    browse2.Text = infoModele1.NomDuModele();

                    // S'il a un cacheref different que la ref en cours,
                    // reinitialise la requete.
                    string cacheref = br.ChampDeReference.ToString();

                    // An empty reference becomes "0" so the clause still compares with a value;
                    // reference 42 gives "c.code IS not null AND cc.no_critmod = '42'".
                    if (cacheref == "")
                        cacheref = "0";
                    _BaseQuery = string.Format("c.code IS not null AND cc.no_critmod = '{0}'", EchapperSQL(cacheref));

                    // Enables the reload triggered by later currency changes.
                    _PreLec = true;

                    UpdateData();
                }


            }

            // Called for every context control, whichever branch ran above.
            base.ContextControlChanged(ContextControl, IsVisible);
        }

        /// <summary>
        /// Met a jour la liste en se servant des variables de classe pour la cacher
        /// </summary>
        private void UpdateData()
        {
            string baseQuery = _BaseQuery;
            string InserTable = "";

            // "0" is used when the checkbox is off or no currency is chosen; the pamonnaies join
            // then filters on no_monnaies '0'.
            string AuxCurrency = "0";
            if ((monnaiesAchat1.Check) && (monnaiesAchat1.Choix != ""))
            {
                AuxCurrency = monnaiesAchat1.Choix;
            }

            // pour l'affichage des soldes suivant la date en cours
            bPVS.ChampSQL = string.Format("avg(returnsolde(a.no_article, '{0}' :: date, true, false, true, true, '' :: character varying)), mon.symbole", DalvaFen.StringSQL.FormatSQLDate(DateTime.Now));
            bPVP.ChampSQL = string.Format("avg(returnsolde(a.no_article, '{0}' :: date, false, true, true, true, '' :: character varying)), mon.symbole", DalvaFen.StringSQL.FormatSQLDate(DateTime.Now));

            // With one store, the store filter sits in the LEFT JOIN condition rather than in
            // WHERE, so every critcode row is kept even when that store has no matching article;
            // its aggregates are then null.
            if (!_AllMag)
            {
                // LEFT JOIN #106832
                // Multiple NOT NULL constraint join forced values.
                InserTable = string.Format(
                    @"critcode AS cc 
                    LEFT JOIN code AS c ON (c.no_code = cc.no_code)
                    LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}')
                    LEFT JOIN libtaille AS l ON (cc.no_libtaille = l.no_libtaille)
                    LEFT JOIN pamonnaies AS pa ON(pa.no_monnaies = '{1}' AND pa.no_article = a.no_article)     
                    LEFT JOIN monnaies AS mo ON(pa.no_monnaies = mo.no_monnaies)
                    LEFT JOIN magasin AS ma ON(ma.no_magasin = a.no_magasin)
                    LEFT JOIN monnaies AS mon ON(ma.no_monnaies = mon.no_monnaies) ",
                    EchapperSQL(_No_Magasin),
                    EchapperSQL(AuxCurrency)
                );
            }
            else
            {
                // With all stores, the articles of every store fall into the same groups, so stock
                // is summed and prices averaged across stores.
                InserTable = string.Format(
                    @"critcode AS cc
                    LEFT JOIN code AS c ON (c.no_code = cc.no_code)
                    LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille) 
                    LEFT JOIN libtaille AS l ON (cc.no_libtaille = l.no_libtaille)
                    LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin)
                    LEFT JOIN pamonnaies AS pa ON(pa.no_monnaies = '{0}' AND pa.no_article = a.no_article)     
                    LEFT JOIN monnaies AS mo ON(pa.no_monnaies = mo.no_monnaies)
                    LEFT JOIN magasin AS ma ON(ma.no_magasin = a.no_magasin)
                    LEFT JOIN monnaies AS mon ON(ma.no_monnaies = mon.no_monnaies) ",
                    EchapperSQL(AuxCurrency)
                );
            }

            // InserTable is never empty, so a change in joins alone triggers regeneration;
            // selecting store 3 and then store 5 regenerates, while the same store twice does not.
            if ((_BaseQuery != "" && _CacheRef != baseQuery) || (InserTable != "" && _CacheRefTable != InserTable))
            {
                browse2.SqlAddWhere = baseQuery;
                browse2.SqlAddTable = InserTable;
                _CacheRef = baseQuery;
                _CacheRefTable = InserTable;
                browse2.GeneListe();
            }
        }

        private void AddToTree(IDataReader Reader, int Pos, BrowseColumnHeader[] Columns, BListViewItemCollection items, BListViewItem Item)
        {
            // The row just added is the last item; flag 3 of its custom data decides whether
            // nonzero sale and promotion prices get appearance 5.
            if (Convert.ToBoolean(browse2.GetCustomData(items[items.Count - 1], 3)))
            {
                // The unboxing cast requires the cell to hold a boxed decimal.
                if ((decimal)items[items.Count - 1].data[bPVS.Index].Donnees[0] != 0m)
                    items[items.Count - 1].data[bPVS.Index].Apparence = 5;
                else
                    items[items.Count - 1].data[bPVS.Index].Apparence = 0;

                if ((decimal)items[items.Count - 1].data[bPVP.Index].Donnees[0] != 0m)
                    items[items.Count - 1].data[bPVP.Index].Apparence = 5;
                else
                    items[items.Count - 1].data[bPVP.Index].Apparence = 0;
            }
            else
            {
                items[items.Count - 1].data[bPVS.Index].Apparence = 0;
                items[items.Count - 1].data[bPVP.Index].Apparence = 0;
            }


            // Colours are taken from the user's theme on every row, so a theme change applies on
            // the next generation.
            bStyle1.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurImportant2;
            bStyle2.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurImportant3;

            int type = Reader.GetInt32(Reader.GetOrdinal("type"));

            // Type 1 and type 2 rows recolour every cell, overriding the appearance set above for
            // the sale and promotion columns; other types keep it.
            switch (type)
            {
                case 1:
                    for (int i = 0; i < browse2.Columns.Count; i++)
                        items[items.Count - 1].data[i].Apparence = 2;
                    break;
                case 2:
                    for (int i = 0; i < browse2.Columns.Count; i++)
                        items[items.Count - 1].data[i].Apparence = 3;
                    break;
            }

            //Reset attributes.
            if (items.Count <= 1)
            {
                _Notaille = -1;
                _Symbole = "";
            }

            long notaille = Reader.GetInt64(Reader.GetOrdinal("no_libtaille"));
            string symbole = Reader.GetString(Reader.GetOrdinal("symbole"));

            //The 'branche' variable contain the previous item.
            //If is not the same taille, we put current next item as
            //a branch.
            if (_Notaille != notaille || _Symbole != symbole)
            {
                _Notaille = notaille;
                _Symbole = symbole;

                branche = items[items.Count - 1];
                branche.CloseTree();
            }
            else
            {
                // on enleve l'item, on vide ses valeurs sauf le code, et on le met dans la branche
                BListViewItem aux = items[items.Count - 1];
                for (int i = 0; i < browse2.Columns.Count; i++)
                {
                    // Column 1 is bCode, the list's tree column, so a child row only shows its
                    // code.
                    if (i != 1)
                        items[items.Count - 1].data[i].donnee = null;
                }
                // The item is taken out of the top level and added back as a child of the current
                // branch.
                items.RemoveTree(aux);

                items.AddTree(aux, branche);
            }
        }

        /// <summary>
        /// si on lance une recheche globale sur les magaisn, on remplit la requete ici
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void avMagasin1_DataChanged(object sender, EventArgs e)
        {
            // Reloads only when the form is shown.
            if (this.IsVisible)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Passage en mode flottant
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodeArticle_EventFlotant(object sender, EventArgs e)
        {
            // When floating, the form gets its own close button and the model header.
            vButton1.Visible = true;
            vPanel1.Visible = true;
        }

        /// <summary>
        /// Passage en mode ancré
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodeArticle_EventEncrage(object sender, EventArgs e)
        {
            // When docked, the header and the close button are hidden again.
            vPanel1.Visible = false;
            vButton1.Visible = false;
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            CloseFlotante();
        }
        
        // Pour interdire l'impression d'étiquettes
        private void browse2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The label button is enabled only for a valid selection whose custom data 2 is
            // neither empty nor "0".
            if (browse2.SelectValide() && Convert.ToString(browse2.GetCustomData(browse2.Selected, 2)) != ""
                && Convert.ToString(browse2.GetCustomData(browse2.Selected, 2)) != "0")
                vButtonEtq.Enabled = true;
            else
                vButtonEtq.Enabled = false;

        }


        private void vButton2_Click(object sender, EventArgs e)
        {
            if (browse2.SelectValide())
            {
                // Without AllowEtiquette, VBVerrou asks for authorization and calls
                // _AutorisationEffectuee, which opens the editor; with the right, it opens at
                // once.
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] {CSTRights.AllowEtiquette}))
                    VBVerrou.Autorisation(CSTRights.AllowEtiquette, this.FindForm(), new MessageLog.MsgLogin(), _AutorisationEffectuee, new object[0]);
                else
                    DisplayEditEtiquettes();
            }
        }

        private void _AutorisationEffectuee(object[] data)
        {
            DisplayEditEtiquettes();
        }

        private void DisplayEditEtiquettes()
        {
            EditEtiquette odg = new EditEtiquette();
            // data[0] is the bTaille column, the first in Columns, so the size label is formatted
            // with that column's format. A child row's is emptied by AddToTree: its branch's is read.
            odg.ChangeToModele(Convert.ToString(browse2.GetCustomData(browse2.Selected, 2)), infoModele1.CodeModele, (browse2.Items[browse2.Selected].Node ?? browse2.Items[browse2.Selected]).data[0].formatText(bTaille));
            odg.ShowOwned(this.FindForm());
        }

        // changement du choix de la monnaie d'achat
        void monnaiesAchat1_EvChangement(object sender, System.EventArgs e)
        {
            // ici on gère l'affichage des colonnes de prix d'achat en monnaie d'achat
            if (monnaiesAchat1.Check)
            {
                // Purchase-currency columns are shown only with the PaFicheST right, even when the
                // checkbox is ticked.
                if (SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[] { CSTRights.PaFicheST }))
                {
                    // en affichage tous les prix
                    bPa2.NonVisible = false;
                    bPamp2.NonVisible = false;
                    bPre_Pa2.NonVisible = false;
                }
                else
                {
                    bPa2.NonVisible = true;
                    bPamp2.NonVisible = true;
                    bPre_Pa2.NonVisible = true;
                }

                // The last join text is put back before UpdateData, which regenerates only if the
                // new currency changes that text.
                browse2.SqlAddTable = _CacheRefTable;

                // Before any context has built a query, only the column visibility changes.
                if (_PreLec)
                    UpdateData();

                // Applies the NonVisible changes made above to the displayed list.
                browse2.RefreshColumns();
            }
            else
            {
                // Unchecking only hides the columns; UpdateData is not called, so the joins keep
                // the previous currency until the next reload.
                bPa2.NonVisible = true;
                bPamp2.NonVisible = true;
                bPre_Pa2.NonVisible = true;

                browse2.RefreshColumns();
            }
        }
       
        #region Designer generated code
        private Browse.BrowseColumnHeader bTaille;
        private Browse.BrowseColumnHeader bStock;
        private Browse.BrowseColumnHeader bPA;
        private Browse.BrowseColumnHeader bPVA;
        private Browse.BrowseColumnHeader bPVS;
        private Browse.BrowseColumnHeader bPAMP;
        private Browse.BrowseColumnHeader bPre_pa;
        public MelnoBex.Templates.VButtonTemplate vButton1;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private Browse.BrowseColumnHeader bCode;
        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VPanel vPanel2;
        private MelnoBex.VButton vButtonEtq;
        private Browse.BrowseColumnHeader bPa_HC;
        private FicheStock.TabForms.MonnaiesAchat monnaiesAchat1;
        private Browse.BrowseColumnHeader bPre_Pa2;
        private Browse.BrowseColumnHeader bPa2;
        private Browse.BrowseColumnHeader bPamp2;
        /// <summary>
        /// The list's SQL is assembled from each column's ChampSQL plus the SqlAdd* texts set in
        /// InitializeComponent and UpdateData, grouped by l.no_libtaille, with bCode as the tree
        /// column.
        /// </summary>
        private Browse.Browse browse2;
        private Browse.BrowseColumnHeader bPVB;
        private Browse.BrowseColumnHeader bPVC;
        private Browse.BrowseColumnHeader bPVD;
        private Browse.BrowseColumnHeader bPVE;
        private Browse.BrowseColumnHeader bPVF;
        private Browse.BrowseColumnHeader bPVP;
        private System.Windows.Forms.ImageList imageList;
        private Listes.BStyle bStyle3;
        private Listes.BStyle bStyle4;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the components container is disposed here; the remaining controls are left to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Column order in the AddRange below sets data indexes: bTaille is 0 and bCode is 1, which
        /// AddToTree and DisplayEditEtiquettes depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            this.bCode = new Browse.BrowseColumnHeader();
            this.browse2 = new Browse.Browse();
            this.bTaille = new Browse.BrowseColumnHeader();
            this.bStock = new Browse.BrowseColumnHeader();
            this.bPa_HC = new Browse.BrowseColumnHeader();
            this.bPA = new Browse.BrowseColumnHeader();
            this.bPVA = new Browse.BrowseColumnHeader();
            this.bPVB = new Browse.BrowseColumnHeader();
            this.bPVC = new Browse.BrowseColumnHeader();
            this.bPVD = new Browse.BrowseColumnHeader();
            this.bPVE = new Browse.BrowseColumnHeader();
            this.bPVF = new Browse.BrowseColumnHeader();
            this.bPVS = new Browse.BrowseColumnHeader();
            this.bPVP = new Browse.BrowseColumnHeader();
            this.bPAMP = new Browse.BrowseColumnHeader();
            this.bPre_pa = new Browse.BrowseColumnHeader();
            this.bPre_Pa2 = new Browse.BrowseColumnHeader();
            this.bPa2 = new Browse.BrowseColumnHeader();
            this.bPamp2 = new Browse.BrowseColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
            this.vPanel1 = new MelnoBex.VPanel();
            this.vPanel2 = new MelnoBex.VPanel();
            this.monnaiesAchat1 = new FicheStock.TabForms.MonnaiesAchat();
            this.vButtonEtq = new MelnoBex.VButton();
            this.vPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // bCode
            // 
            this.bCode.AutoTrie = false;
            this.bCode.ChampSQL = "COALESCE(c.code, \'\')";
            this.bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.ColForeColor = System.Drawing.Color.Black;
            this.bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCode.IconPackImg = null;
            this.bCode.ListView = this.browse2;
            this.bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bCode.Text = "Code";
            this.bCode.VideSiDouble = true;
            this.bCode.Width = 100;
            // 
            // browse2
            // 
            this.browse2.ActiveGroupeBy = true;
            this.browse2.ActiveLecture = false;
            this.browse2.AllowDrop = true;
            this.browse2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.browse2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browse2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse2.BCreer = null;
            this.browse2.BLien = null;
            this.browse2.BModifier = null;
            this.browse2.BSelect = null;
            this.browse2.BSupprimer = null;
            oRecherche1.ColonneRecherche = this.bCode;
            oRecherche1.OrdreCroissant = true;
            this.browse2.ColonnesRecherche.AddRange(new Listes.ORecherche[] {
            oRecherche1});
            this.browse2.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browse2.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browse2.ColorGrille = System.Drawing.Color.LightGray;
            this.browse2.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browse2.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browse2.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browse2.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browse2.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bTaille,
            this.bCode,
            this.bStock,
            this.bPa_HC,
            this.bPA,
            this.bPVA,
            this.bPVB,
            this.bPVC,
            this.bPVD,
            this.bPVE,
            this.bPVF,
            this.bPVS,
            this.bPVP,
            this.bPAMP,
            this.bPre_pa,
            this.bPre_Pa2,
            this.bPa2,
            this.bPamp2});
            this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browse2.HeaderCliquable = false;
            this.browse2.LinkedTabForms = null;
            this.browse2.Location = new System.Drawing.Point(0, 0);
            this.browse2.Metro = false;
            this.browse2.Name = "browse2";
            this.browse2.SelectNiveauTree = 0;
            this.browse2.Size = new System.Drawing.Size(905, 164);
            this.browse2.SmallImageList = this.imageList;
            this.browse2.SqlAddColSelect = "l.ordre, c.type, MIN(a.no_article), returnconcurrencesolde(array_accum(a.no_artic" +
                "le) :: bigint[], now() :: date)";
            this.browse2.SqlAddOrder = "l.ordre, mon.symbole,  c.type, COALESCE(c.code,\'\')";
            this.browse2.SqlAddWhereAvancer = "";
            this.browse2.SqlChampDeReference = "l.no_libtaille";
            this.browse2.SqlHavingFiltre = "";
            this.browse2.SQLLien = "";
            this.browse2.SqlUseDistinct = true;
            this.browse2.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4});
            this.browse2.SupportLocalization = false;
            this.browse2.TabIndex = 1;
            this.browse2.TailleHeader = 20;
            this.browse2.Tailleligne = 18;
            this.browse2.TailleSupHeader = 20;
            this.browse2.Text = "browse2";
            this.vToolTip.SetToolTip(this.browse2, "");
            this.browse2.TreeColumn = this.bCode;
            this.browse2.TypeFormSaisie = "";
            this.browse2.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse2_SelectedIndexChanged);
            // 
            // bTaille
            // 
            this.bTaille.ChampSQL = "l.libelle, l.ordre";
            this.bTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bTaille.ColForeColor = System.Drawing.Color.Black;
            this.bTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTaille.FormatChamp = Listes.ColumnCasing.Normal;
            this.bTaille.IconPackImg = null;
            this.bTaille.ListView = this.browse2;
            this.bTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bTaille.Text = "Tailles";
            this.bTaille.VideSiDouble = true;
            this.bTaille.Width = 90;
            // 
            // bStock
            // 
            this.bStock.ChampSQL = "SUM(a.stock)";
            this.bStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStock.ColForeColor = System.Drawing.Color.Black;
            this.bStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStock.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bStock.IconPackImg = null;
            this.bStock.ListView = this.browse2;
            this.bStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStock.Text = "Stock";
            this.bStock.Width = 60;
            // 
            // bPa_HC
            // 
            this.bPa_HC.ChampSQL = "AVG(a.pa_hc)";
            this.bPa_HC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa_HC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa_HC.ColForeColor = System.Drawing.Color.Black;
            this.bPa_HC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa_HC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa_HC.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPa_HC.IconPackImg = null;
            this.bPa_HC.InfoToolTip = "Prix catalogue fournisseur";
            this.bPa_HC.ListView = this.browse2;
            this.bPa_HC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa_HC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa_HC.Text = "P.C.F.H.T.";
            this.bPa_HC.Width = 60;
            // 
            // bPA
            // 
            this.bPA.ChampSQL = "AVG(a.pa)";
            this.bPA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPA.ColForeColor = System.Drawing.Color.Black;
            this.bPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPA.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPA.IconPackImg = null;
            this.bPA.InfoToolTip = "Prix d\'achat avec coefficient";
            this.bPA.ListView = this.browse2;
            this.bPA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPA.Text = "P.A.H.T.";
            this.bPA.Width = 60;
            // 
            // bPVA
            // 
            this.bPVA.ChampSQL = "AVG(a.pva)";
            this.bPVA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVA.ColForeColor = System.Drawing.Color.Black;
            this.bPVA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVA.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVA.IconPackImg = null;
            this.bPVA.ListView = this.browse2;
            this.bPVA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVA.Text = "P.V. TTC";
            this.bPVA.Width = 60;
            // 
            // bPVB
            // 
            this.bPVB.ChampSQL = "AVG(a.pvb)";
            this.bPVB.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVB.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVB.ColForeColor = System.Drawing.Color.Black;
            this.bPVB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVB.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVB.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVB.IconPackImg = null;
            this.bPVB.ListView = this.browse2;
            this.bPVB.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVB.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVB.Width = 60;
            // 
            // bPVC
            // 
            this.bPVC.ChampSQL = "AVG(a.pvc)";
            this.bPVC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVC.ColForeColor = System.Drawing.Color.Black;
            this.bPVC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVC.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVC.IconPackImg = null;
            this.bPVC.ListView = this.browse2;
            this.bPVC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVC.Width = 60;
            // 
            // bPVD
            // 
            this.bPVD.ChampSQL = "AVG(a.pvd)";
            this.bPVD.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVD.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVD.ColForeColor = System.Drawing.Color.Black;
            this.bPVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVD.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVD.IconPackImg = null;
            this.bPVD.ListView = this.browse2;
            this.bPVD.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVD.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVD.Width = 60;
            // 
            // bPVE
            // 
            this.bPVE.ChampSQL = "AVG(a.pve)";
            this.bPVE.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVE.ColForeColor = System.Drawing.Color.Black;
            this.bPVE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVE.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVE.IconPackImg = null;
            this.bPVE.ListView = this.browse2;
            this.bPVE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVE.Width = 60;
            // 
            // bPVF
            // 
            this.bPVF.ChampSQL = "AVG(a.pvf)";
            this.bPVF.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVF.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVF.ColForeColor = System.Drawing.Color.Black;
            this.bPVF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVF.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVF.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVF.IconPackImg = null;
            this.bPVF.ListView = this.browse2;
            this.bPVF.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVF.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVF.Width = 60;
            // 
            // bPVS
            // 
            this.bPVS.ChampSQL = "AVG(COALESCE(es.pvs, 0)) AS pvs";
            this.bPVS.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPVS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVS.ColForeColor = System.Drawing.Color.Black;
            this.bPVS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVS.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPVS.IconPackImg = null;
            this.bPVS.InfoToolTip = "Prix de vente soldé en cours";
            this.bPVS.ListView = this.browse2;
            this.bPVS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVS.Text = "P.V. soldé";
            this.bPVS.Width = 70;
            // 
            // bPVP
            // 
            this.bPVP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVP.ColForeColor = System.Drawing.Color.Black;
            this.bPVP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPVP.IconPackImg = null;
            this.bPVP.InfoToolTip = "Prix de vente promotionnel en cours";
            this.bPVP.ListView = this.browse2;
            this.bPVP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPVP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPVP.Text = "P.V. Promotionnel";
            this.bPVP.Width = 70;
            // 
            // bPAMP
            // 
            this.bPAMP.ChampSQL = "AVG(a.pamp)";
            this.bPAMP.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPAMP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPAMP.ColForeColor = System.Drawing.Color.Black;
            this.bPAMP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPAMP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPAMP.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPAMP.IconPackImg = null;
            this.bPAMP.ListView = this.browse2;
            this.bPAMP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPAMP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPAMP.Text = "PAMP";
            this.bPAMP.Width = 60;
            // 
            // bPre_pa
            // 
            this.bPre_pa.ChampSQL = "AVG(a.premier_pa)";
            this.bPre_pa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPre_pa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_pa.ColForeColor = System.Drawing.Color.Black;
            this.bPre_pa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_pa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPre_pa.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPre_pa.IconPackImg = null;
            this.bPre_pa.ListView = this.browse2;
            this.bPre_pa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPre_pa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_pa.Text = "Premier PA";
            this.bPre_pa.Width = 75;
            // 
            // bPre_Pa2
            // 
            this.bPre_Pa2.ChampSQL = "AVG(COALESCE(pa.premier_pa, 0)), MIN(COALESCE(mo.symbole , \'\'))";
            this.bPre_Pa2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPre_Pa2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_Pa2.ColForeColor = System.Drawing.Color.Black;
            this.bPre_Pa2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPre_Pa2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPre_Pa2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPre_Pa2.IconPackImg = null;
            this.bPre_Pa2.InfoToolTip = "Premier prix d\'achat en monnaie d\'achat";
            this.bPre_Pa2.ListView = this.browse2;
            this.bPre_Pa2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPre_Pa2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPre_Pa2.Text = "Premier prix d\'achat";
            this.bPre_Pa2.Width = 90;
            // 
            // bPa2
            // 
            this.bPa2.ChampSQL = "AVG(COALESCE(pa.pa_hc, 0)), MIN(COALESCE(mo.symbole , \'\'))";
            this.bPa2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa2.ColForeColor = System.Drawing.Color.Black;
            this.bPa2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPa2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPa2.IconPackImg = null;
            this.bPa2.InfoToolTip = "Prix d\'achat en cours en monnaie d\'achat";
            this.bPa2.ListView = this.browse2;
            this.bPa2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPa2.Text = "Prix d\'achat en cours";
            this.bPa2.Width = 90;
            // 
            // bPamp2
            // 
            this.bPamp2.ChampSQL = "AVG(COALESCE(pa.pamp, 0)), MIN(COALESCE(mo.symbole , \'\'))";
            this.bPamp2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPamp2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp2.ColForeColor = System.Drawing.Color.Black;
            this.bPamp2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.bPamp2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPamp2.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bPamp2.IconPackImg = null;
            this.bPamp2.InfoToolTip = "Prix d\'achat moyen pondéré H.T. Calcul sur le prix d\'achat hors coefficient de la m" +
                "onnaie d\'achat";
            this.bPamp2.ListView = this.browse2;
            this.bPamp2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPamp2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bPamp2.Text = "PA.Moy";
            this.bPamp2.Width = 90;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.ForeColor = System.Drawing.Color.Brown;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle2.ForeColor = System.Drawing.Color.Coral;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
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
            this.bStyle3.ImageIndex = 0;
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
            this.bStyle4.ImageIndex = 1;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButton1.IconSize = 32;
            this.vButton1.Image = null;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "Fermer";
            this.vButton1.Location = new System.Drawing.Point(830, 171);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(75, 23);
            this.vButton1.TabIndex = 2;
            this.vButton1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
            this.vButton1.UseVisualStyleBackColor = false;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 0);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(905, 35);
            this.vPanel1.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.Controls.Add(this.monnaiesAchat1);
            this.vPanel2.Controls.Add(this.vButtonEtq);
            this.vPanel2.Controls.Add(this.browse2);
            this.vPanel2.Controls.Add(this.vButton1);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 35);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(905, 194);
            this.vPanel2.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // monnaiesAchat1
            // 
            this.monnaiesAchat1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.monnaiesAchat1.BackColor = System.Drawing.SystemColors.Control;
            this.monnaiesAchat1.Check = false;
            this.monnaiesAchat1.Choix = "";
            this.monnaiesAchat1.Location = new System.Drawing.Point(0, 173);
            this.monnaiesAchat1.Name = "monnaiesAchat1";
            this.monnaiesAchat1.Size = new System.Drawing.Size(305, 21);
            this.monnaiesAchat1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.monnaiesAchat1, "");
            this.monnaiesAchat1.EvChangement += new System.EventHandler(this.monnaiesAchat1_EvChangement);
            // 
            // vButtonEtq
            // 
            this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEtq.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonEtq.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vButtonEtq.IconSize = 32;
            this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEtq.ImageFromIconPack = "imprimer";
            this.vButtonEtq.Location = new System.Drawing.Point(311, 171);
            this.vButtonEtq.MultiLineLabel = true;
            this.vButtonEtq.Name = "vButtonEtq";
            this.vButtonEtq.Size = new System.Drawing.Size(82, 23);
            this.vButtonEtq.TabIndex = 5;
            this.vButtonEtq.Text = "Etiquette";
            this.vToolTip.SetToolTip(this.vButtonEtq, "");
            this.vButtonEtq.UseVisualStyleBackColor = false;
            this.vButtonEtq.Click += new System.EventHandler(this.vButton2_Click);
            // 
            // CodeArticle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vPanel1);
            this.FormHeight = 300;
            this.FormMinimumSize = new System.Drawing.Size(750, 300);
            this.FormSize = new System.Drawing.Size(750, 300);
            this.FormWidth = 750;
            this.Name = "CodeArticle";
            this.NomDeSauveGarde = "";
            this.Size = new System.Drawing.Size(905, 229);
            this.Titre = "Code article";
            this.vToolTip.SetToolTip(this, "");
            this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.CodeArticle_EventEncrage);
            this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.CodeArticle_EventFlotant);
            this.vPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
