/*
 * Shows the sale plans ("plans de soldes") in the inherited browse grid, one row per plan. The
 * grid query joins plan headers to their store links and stores, and some columns combine all
 * store links of a plan into one value. Context set through SetEventData, SetCritmod or the plugin
 * event is kept in _Data as a {Type, Data} pair. That pair is handed to the browse on create and
 * modify, and is read again on Load. With type 1, Load hides the list, opens the record form for
 * the given plan, and closes the list when that form hands control back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Listes;
using Templates;
using TemplateObjet;
using DalvaFen;
using ParamsControl = TemplateObjet.ParamsControl;

namespace GestionVte.Solde
{
    public sealed class ListeSolde : ManagingWindow
    {
        /// <summary>
        /// Holds the {Type, Data} pair built by SetEventData. It stays null until a setter or the
        /// plugin event runs, and is passed unchanged to the browse and to the record form.
        /// </summary>
        private object _Data = null;
        private string _Filename = "";
        private System.ComponentModel.IContainer components = null;
        private Browse.BrowseColumnHeader bLibelle;
        private Browse.BrowseColumnHeader bDate1;
        private Browse.BrowseColumnHeader bDateFin;
        private MelnoBex.VButton vButtonEtq;
        private Browse.BrowseColumnHeader bDemarque;
        private Browse.BrowseColumnHeader bPromo;
        private Browse.BrowseColumnHeader bInternet;
        private Browse.BrowseColumnHeader bMagasin;
        private Browse.BrowseColumnHeader bMagasins;

        public string Filename
        {
            get { return _Filename; }
            set { _Filename = value; }
        }

        public ListeSolde()
        {
            InitializeComponent();

            // Builds the store cell text from the four parallel arrays returned by the bMagasins
            // SQL, in order: codes, names, towns, company names. Each store is formatted and
            // joined with ", ", so two stores give "A, B". The loop runs to Codes.Length, so the
            // other three arrays must be at least that long.
            bMagasins.procStyle = delegate(ParamsControl.IParamsValues UserParams, object[] Reader)
            {
                var Sb = new StringBuilder();
                var Codes = (short[])Reader[0];
                var Noms = (string[])Reader[1];
                var Villes = (string[])Reader[2];
                var Nomsocietes = (string[])Reader[3];
                for (int i = 0; i < Codes.Length; i++)
                {
                    if (i > 0) Sb.Append(", ");
                    Sb.Append(ProcedureFormatage.PMagasin(UserParams, new object[] { Codes[i], Noms[i], Villes[i], Nomsocietes[i] }));
                }
                return Sb.ToString();
            };

            // Only a plugin parameter whose first element is NoCodeBarre is kept. It is stored as
            // type 0 context, with the second element as its data. A null parameter or any other
            // kind leaves _Data as it was.
            EvPlugIn += delegate(object sender, EventArgs e)
            {
                if (ParamPlug != null)
                {
                    var List1 = (object[])ParamPlug;
                    if ((PlugIns.PluginSelectList.TypeParam)List1[0] == PlugIns.PluginSelectList.TypeParam.NoCodeBarre)
                    {
                        SetEventData(0, new object[] { List1[1] });
                    }
                    else { return; }
                }
            };
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the column formatter and plugin handler
        /// exist before the title and filename are set.
        /// </summary>
        public ListeSolde(string libelle, string filename) : this()
        {
            Text = LoadResources.LoadPack.Translate("Choisir un plan de solde pour la saisie : ") + libelle;
            _Filename = filename;
        }

        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool b = false;
            // The labels button follows the selection: it is enabled only when the current rights
            // contain AllowEtiquette and the browse reports a valid selection.
            if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.AllowEtiquette))
            {
                if (browse.SelectValide())
                {
                    b = true;
                }
            }

            vButtonEtq.Enabled = b;
        }

        private void vButtonEtq_Click(object sender, EventArgs e)
        {
            // Checks the selection again and also requires the custom data at -1 to be 0. It then
            // opens the labels window with the selected row's reference field (e.no_soldeentete)
            // as text.
            if (browse.SelectValide() && (int)browse.GetCustomData(-1) == 0)
            {
                var f = new EtiquettesSolde(browse.GetChampDeReference(browse.Selected).ToString());
                f.ShowOwned(this);
            }
        }

        private void browse_Event(object sender, BrowseEventDataArgs e)
        {
            // One handler serves both creation and modification, so the record form gets whatever
            // _Data holds at that moment.
            e.BrowseContext = _Data;
        }

        internal void SetEventData(int Type, params object[] Data)
        {
            // Because Data is a params array, an object[] argument is stored as it is. For
            // example, SetCritmod("P", "C") gives {1, {"P", "C"}}, and Load reads "P" back as the
            // plan key.
            _Data = new object[] { Type, Data };
        }

        public void SetCritmod(string[] No_Critmods)
        {
            // A string[] becomes the params array itself, giving {2, No_Critmods}. Load takes no
            // action for type 2.
            SetEventData(2, No_Critmods);
        }

        public void SetCritmod(string No_Plan, string No_Critmod)
        {
            SetEventData(1, new object[] { No_Plan, No_Critmod });
        }

        private void ListeSolde_Load(object sender, EventArgs e)
        {
            var Args2 = _Data as object[];
            // Acts only when _Data is a pair with at least two elements; types 0 and 2 and unknown
            // types leave the list shown as usual.
            if (Args2 != null)
            {
                if (Args2.Length > 1)
                {
                    switch ((int)(Args2[0]))
                    {
                        // 0 : premier chargement -> pas de caractérisque particulières
                        case 0:
                            break;
                        // 1 : chargement d'un plan existant
                        case 1:
                            AutoVisible = false;
                            // The form type named by TypeFormSaisie, with its old part assembly,
                            // is found in the one assembly of the parts.
                            var F = Activator.CreateInstance(Type.GetType(browse.TypeFormSaisie) ?? typeof(ListeSolde).Assembly.GetType(browse.TypeFormSaisie.Split(',')[0].Trim()))
                                as Listes.IBrowseRecordFormTemplate;
                            var Fenetre = F.CreateRecordWindow(FindForm());
                            Fenetre.Owner = FindForm();
                            // Closing the list when the record window reactivates its parent keeps
                            // the list from reappearing after the plan is edited.
                            Fenetre.ApresParentReactive += delegate(object send, EventArgs f)
                            {
                                Close();
                            };
                            // Context and the again flag are set before LoadData, so the form has
                            // them when it loads the plan.
                            F.SetBrowseContext(_Data);
                            F.SetAgainFlag(true);
                            F.LoadData((string)((object[])Args2[1])[0], false);
                            break;
                        // 2 : chargement d'une liste de plan
                        case 2:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "not null" filter on the store join keeps only plans linked to at least one store.
        /// The date columns take the earliest start and the latest end across those links.
        /// </summary>
        private void InitializeComponent()
        {
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            this.bLibelle = new Browse.BrowseColumnHeader();
            this.bDate1 = new Browse.BrowseColumnHeader();
            this.bDateFin = new Browse.BrowseColumnHeader();
            this.vButtonEtq = new MelnoBex.VButton();
            this.bDemarque = new Browse.BrowseColumnHeader();
            this.bPromo = new Browse.BrowseColumnHeader();
            this.bInternet = new Browse.BrowseColumnHeader();
            this.bMagasin = new Browse.BrowseColumnHeader();
            this.bMagasins = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(530, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Size = new System.Drawing.Size(586, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(522, 40);
            this.vLabelTxt.Text = "Gérez ici vos plans de soldes ";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(519, 249);
            this.vButtonClose.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(422, 249);
            this.vButtonSelect.TabIndex = 8;
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramRFS";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(586, 177);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(578, 151);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.ActiveGroupeBy = true;
            oRecherche1.ColonneRecherche = this.bLibelle;
            oRecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(oRecherche1);
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bLibelle,
            this.bDate1,
            this.bDateFin,
            this.bDemarque,
            this.bPromo,
            this.bInternet,
            this.bMagasin,
            this.bMagasins});
            this.browse.Size = new System.Drawing.Size(578, 151);
            this.browse.SqlAddTable = "soldeentete AS e LEFT JOIN soldeMagasin AS sm ON(e.no_soldeentete = sm.no_soldeentete) LEFT JOIN magasin AS M ON(m.no_magasin = sm.no_magasin)";
            this.browse.SqlAddWhere = "sm.no_magasin is not null";
            this.browse.SqlChampDeReference = "e.no_soldeentete";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "GestionVte.Solde.PlanSolde,GestionVte";
            this.browse.EventCreation += new Listes.EventData(this.browse_Event);
            this.browse.EventModification += new Listes.EventData(this.browse_Event);
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            // 
            // bLibelle
            // 
            this.bLibelle.ChampSQL = "e.libelle";
            this.bLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bLibelle.IconPackImg = null;
            this.bLibelle.ImageIndex = 0;
            this.bLibelle.ListView = this.browse;
            this.bLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLibelle.Text = "Libellé";
            this.bLibelle.Width = 120;
            // 
            // bDate1
            // 
            this.bDate1.ChampSQL = "min(sm.date1)";
            this.bDate1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.ColForeColor = System.Drawing.Color.Black;
            this.bDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate1.FormatChamp = (Listes.ColumnCasing)5;
            this.bDate1.IconPackImg = null;
            this.bDate1.ListView = this.browse;
            this.bDate1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.Text = "Date de début";
            this.bDate1.Width = 90;
            // 
            // bDateFin
            // 
            this.bDateFin.ChampSQL = "max(sm.date_fin)";
            this.bDateFin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.ColForeColor = System.Drawing.Color.Black;
            this.bDateFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateFin.FormatChamp = (Listes.ColumnCasing)5;
            this.bDateFin.IconPackImg = null;
            this.bDateFin.ListView = this.browse;
            this.bDateFin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateFin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.Text = "Date de fin";
            this.bDateFin.Width = 90;
            // 
            // vButtonEtq
            // 
            this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonEtq.IconSize = 16;
            this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEtq.ImageFromIconPack = "etiquettes";
            this.vButtonEtq.Location = new System.Drawing.Point(257, 249);
            this.vButtonEtq.MultiLineLabel = true;
            this.vButtonEtq.Name = "vButtonEtq";
            this.vButtonEtq.Size = new System.Drawing.Size(82, 23);
            this.vButtonEtq.TabIndex = 6010;
            this.vButtonEtq.Text = "&Etiquettes";
            this.vToolTip.SetToolTip(this.vButtonEtq, "Edite les étiquettes de soldes");
            this.vButtonEtq.UseVisualStyleBackColor = true;
            this.vButtonEtq.Click += new System.EventHandler(this.vButtonEtq_Click);
            // 
            // bDemarque
            // 
            this.bDemarque.ChampSQL = "e.ndemarque";
            this.bDemarque.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bDemarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDemarque.ColForeColor = System.Drawing.Color.Black;
            this.bDemarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDemarque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDemarque.FormatChamp = (Listes.ColumnCasing)19;
            this.bDemarque.IconPackImg = null;
            this.bDemarque.ListView = this.browse;
            this.bDemarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDemarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDemarque.Text = "Nombre de démarque";
            this.bDemarque.Width = 60;
            // 
            // bPromo
            // 
            this.bPromo.ChampSQL = "e.promotion";
            this.bPromo.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPromo.ColForeColor = System.Drawing.Color.Black;
            this.bPromo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPromo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPromo.FormatChamp = (Listes.ColumnCasing)16;
            this.bPromo.IconPackImg = null;
            this.bPromo.ListView = this.browse;
            this.bPromo.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPromo.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPromo.Text = "Promotion";
            this.bPromo.Width = 60;
            // 
            // bInternet
            // 
            this.bInternet.ChampSQL = "e.internet";
            this.bInternet.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.ColForeColor = System.Drawing.Color.Black;
            this.bInternet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bInternet.FormatChamp = (Listes.ColumnCasing)16;
            this.bInternet.IconPackImg = null;
            this.bInternet.InfoToolTip = "Solde ou promotion disponible sur les magasins internet";
            this.bInternet.ListView = this.browse;
            this.bInternet.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bInternet.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.Text = "Internet";
            this.bInternet.Width = 60;
            // 
            // bMagasin
            // 
            this.bMagasin.ChampSQL = "e.magasin";
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.FormatChamp = (Listes.ColumnCasing)16;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.InfoToolTip = "Solde ou promotion disponible sur les magasins physiques";
            this.bMagasin.ListView = this.browse;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Text = "Boutique";
            this.bMagasin.Width = 60;
            // 
            // bMagasins
            // 
            this.bMagasins.AutoTrie = false;
            this.bMagasins.ChampSQL = "array_accum(m.code_magasin), array_accum(m.nom), array_accum(m.ville), array_accum(m.t_nomsociete)";
            this.bMagasins.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasins.ColForeColor = System.Drawing.Color.Black;
            this.bMagasins.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasins.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasins.FormatChamp = (Listes.ColumnCasing)13;
            this.bMagasins.IconPackImg = null;
            this.bMagasins.InfoToolTip = "Liste des magasins du plan";
            this.bMagasins.ListView = this.browse;
            this.bMagasins.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasins.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasins.Text = "Magasins";
            this.bMagasins.Width = 90;
            // 
            // ListeSolde
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(610, 286);
            this.Controls.Add(this.vButtonEtq);
            this.Intro = "Gérez ici vos plans de soldes ";
            this.MinimumSize = new System.Drawing.Size(618, 320);
            this.Name = "ListeSolde";
            this.Picture = "paramRFS";
            this.Rights = (IOLicence.CSTRights)155;
            this.Text = "Plans de soldes";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.ListeSolde_Load);
            this.Controls.SetChildIndex(this.vButtonEtq, 0);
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
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
