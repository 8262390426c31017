/*
 * A WinForms user control that shows every described right as a checkable tree grouped by category
 * path, lets the user tick rights, and returns the result as a serialized rights string.
 * LoadUserRights, SetUserRights and the UserRightsString setter are the three ways rights come in.
 * Between them they fill _CurrentRights with the profile's own rights, _TokenRights with what the
 * licence allows and _GroupsRights with rights from groups, then rebuild the list. FillList builds
 * the rows, the after-build handler sets each row's check look and state, and check events write
 * the user's ticks back into _CurrentRights. PrepareData combines these three sets when the value
 * is read back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Listes;
using MelnoBex;
using IOLicence;
using LienSGBDM;
using PlugIns;
using DesignProgress;
using RepGestionBase;
using RepGestionSQL;
using LoadResources;
using AvControl;

namespace LanveTo
{
    public class UserRightsControl : MelnoBex.VUserControl
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string UserRightsString
        {
            get
            {
                // The value is rebuilt by PrepareData on each read, so rights the licence forbids
                // come out false and rights without a description come out true, whatever
                // _CurrentRights holds.
                Rights r = PrepareData();
                return r.SaveToString();
            }
            set
            {
                // Only the profile's own rights are replaced here; the token and group rights set
                // earlier stay in force.
                _CurrentRights = Rights.FromString(value, false);
                bListViewRights.GeneListe();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rights UserRights
        {
            // Each read goes through the string form and yields a new object, so changing the
            // returned Rights does not reach the control; setting null throws because SaveToString
            // is called on the value.
            get { return Rights.FromString(this.UserRightsString, false); }
            set { this.UserRightsString = value.SaveToString(); }
        }


        private TokenKind _RestrictToToken = TokenKind.Central;
        public TokenKind RestrictToToken
        {
            get { return _RestrictToToken; }
            set
            {
                // In design mode the setter returns before storing anything, so the field keeps
                // its Central default.
                if (Parametre.Params.DesignMode) return;
                _RestrictToToken = value;
                if (!Parametre.Params.DesignMode)
                {
                    // Without a replicator the token rights are empty, so every right row is
                    // greyed and PrepareData returns false for every described right.
                    if (LienSGBDM.SGBDM.Replicateur != null) _TokenRights = OriginalToken.GetMasterRights(LienSGBDM.SGBDM.Replicateur.CurrentLicence, _RestrictToToken);
                    else _TokenRights = new Rights(false);
                    bListViewRights.GeneListeNonThread();
                }
            }
        }

        private Rights _CurrentRights = new Rights(false);
        private Rights _TokenRights = new Rights(false);
        private Dictionary<string, Rights> _GroupsRights = new Dictionary<string, Rights>();

        private int _AntiReentrance = 0;

        public UserRightsControl()
        {
            InitializeComponent();

            // FillList is the routine the list calls to produce its rows whenever it is
            // regenerated.
            bListViewRights.ThreadStart = this.FillList;
            imageList1.Images.Add(LoadResources.LoadPack.Images("Coche"));
        }

        /// <summary>
        /// The class serves both as a row record and as its own comparer. Sorting by Category and
        /// then Title places items that share a category path next to each other, and the
        /// tree-building loop relies on that order.
        /// </summary>
        private class MiniTreeItem : IComparer<MiniTreeItem>
        {
            public int Compare(MiniTreeItem x, MiniTreeItem y)
            {
                int res = x.Category.CompareTo(y.Category);
                if (res == 0) res = x.Title.CompareTo(y.Title);
                return res;
            }

            public string Title = "";
            public CSTRights Right = CSTRights.NoRightsNeeded;
            public string Category = "";
        }

        private void FillList(ref BListViewItem Selected, BListViewItemCollection Collect)
        {
            // The tree is built in a list not yet shown (on the reading thread, GeneListe): no check event comes from it, and a
            // box ticked on the screen meanwhile is the user's own, kept in _CurrentRights for the tree that replaces this one.
            {
                string _uCategCatchAll = LoadResources.LoadPack.Translate("Droits divers");
                
                // Composition de l'arbre des items
                List<MiniTreeItem> liste = new List<MiniTreeItem>();
                foreach (CSTRights current in System.Enum.GetValues(typeof(CSTRights)))
                {
                    Plugin plugin = null;
                    bool havePluginAttribute = PluginManager.DefaultManager.HavePluginNameAttribute(current);
                    if (havePluginAttribute) plugin = PluginManager.DefaultManager.GetPluginByPluginNameAttribute(current);
                    // A right tied to a plugin appears only when that plugin is found and accepts
                    // the current licence; rights without the plugin attribute are always
                    // considered.
                    if (!havePluginAttribute || plugin != null && plugin.ControlLicence(SGBDM.Replicateur.CurrentLicence))
                    {
                        string tit = TemplateObjet.EnumDescription.ReturnDescription(current);
                        // Rights with an empty description get no row; PrepareData grants them as
                        // true.
                        if (tit != "")
                        {
                            string cat = TemplateObjet.EnumDescription.ReturnCategory(current);
                            if (cat == "") cat = _uCategCatchAll;
                            MiniTreeItem item = new MiniTreeItem();
                            item.Title = tit;
                            item.Right = current;
                            item.Category = cat;
                            liste.Add(item);
                        }
                    }
                }
                liste.Sort(new MiniTreeItem());

                // Gérer l'arbre dans l'affichage
                string[] precCateg = new string[4];
                BListViewItem[] treeTitem = new BListViewItem[4];
                foreach (MiniTreeItem item in liste)
                {
                    string[] categs = item.Category.Split(new char[] { '\\' }, 4);
                    for (int i = 0; i < categs.Length; i++)
                    {
                        if (categs[i] != precCateg[i])
                        {
                            for (int j = i + 1; j < 4; j++)
                            {
                                precCateg[j] = "";
                                treeTitem[j] = null;
                            }
                            // Category nodes carry NoRightsNeeded as their data, in the same
                            // column where leaf rows carry their right.
                            treeTitem[i] = new BListViewItem(
                                new BListViewModule(categs[i]),
                                new BListViewModule(CSTRights.NoRightsNeeded)
                            );
                            if (i == 0)
                            {
                                Collect.AddTree(treeTitem[i], null);
                            }
                            else
                            {
                                Collect.AddTree(treeTitem[i], treeTitem[i - 1]);
                            }
                            precCateg[i] = categs[i];
                        }
                    }
                    BListViewItem detailItem = new BListViewItem(
                        new BListViewModule(item.Title),
                        new BListViewModule(item.Right)
                    );
                    // The leaf goes under the deepest category node of its own path.
                    Collect.AddTree(detailItem, treeTitem[categs.Length - 1]);
                }
            }
        }

        private int Sorter(PlugIns.PluginEntry Entry1, PlugIns.PluginEntry Entry2)
        {
            // String.CompareTo is culture-sensitive, so the order follows the current culture's
            // text rules.
            return Entry1.ToString().CompareTo(Entry2.ToString());
        }

        #region Code généré par le Concepteur de composants

        private MelnoBex.Templates.VExplainations vExplainations2;
        private Listes.ListeAvecBouton bListViewRights;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private MelnoBex.VLabel vLabel10;
        private MelnoBex.VPictureBox vPictureBox1;
        private MelnoBex.VButton vButton1;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Libération des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserRightsControl));
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bListViewRights = new Listes.ListeAvecBouton();
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.vExplainations2 = new MelnoBex.Templates.VExplainations();
            this.vLabel10 = new MelnoBex.VLabel();
            this.vPictureBox1 = new MelnoBex.VPictureBox();
            this.vButton1 = new MelnoBex.VButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.CheckBox = true;
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListViewRights;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Droits de l'application";
            this.bColumnHeader1.Width = 400;
            // 
            // bListViewRights
            // 
            this.bListViewRights.AllowDrop = true;
            this.bListViewRights.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bListViewRights.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewRights.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewRights.BCreer = null;
            this.bListViewRights.BModifier = null;
            this.bListViewRights.BSelect = null;
            this.bListViewRights.BSupprimer = null;
            oRecherche1.ColonneRecherche = this.bColumnHeader1;
            oRecherche1.OrdreCroissant = true;
            this.bListViewRights.ColonnesRecherche.Add(oRecherche1);
            this.bListViewRights.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewRights.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewRights.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewRights.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListViewRights.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewRights.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListViewRights.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewRights.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.bListViewRights.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewRights.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewRights.HeaderCliquable = false;
            this.bListViewRights.Location = new System.Drawing.Point(0, 36);
            this.bListViewRights.Metro = false;
            this.bListViewRights.Name = "bListViewRights";
            this.bListViewRights.SelectNiveauTree = 0;
            this.bListViewRights.Size = new System.Drawing.Size(655, 393);
            this.bListViewRights.SmallImageList = this.imageList1;
            this.bListViewRights.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
            this.bListViewRights.TabIndex = 0;
            this.bListViewRights.TailleHeader = 20;
            this.bListViewRights.Tailleligne = 18;
            this.bListViewRights.TailleSupHeader = 20;
            this.bListViewRights.Text = "bListView1";
            this.bListViewRights.TreeColumn = this.bColumnHeader1;
            this.bListViewRights.TypeFormSaisie = "";
            this.bListViewRights.ApresConstructionListe += new Listes.EventBrowse(this.bListViewRights_ApresConstructionListe);
            this.bListViewRights.TreeCheckStateChange += new Listes.BListView.TreeCheckStateChangeEventHandler(this.bListViewRights_CheckBoxChange);
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.EcritureStyleDefaut = false;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.Color.Silver;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 16;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 16;
            this.bStyle2.ImageIndex = 0;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vExplainations2
            // 
            this.vExplainations2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations2.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations2.ColorFix = true;
            this.vExplainations2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations2.Image = null;
            this.vExplainations2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations2.Location = new System.Drawing.Point(3, 0);
            this.vExplainations2.Name = "vExplainations2";
            this.vExplainations2.Size = new System.Drawing.Size(649, 33);
            this.vExplainations2.TabIndex = 1;
            this.vExplainations2.Text = resources.GetString("vExplainations2.Text");
            this.vExplainations2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel10
            // 
            this.vLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabel10.AutoSize = true;
            this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel10.Location = new System.Drawing.Point(21, 438);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(280, 13);
            this.vLabel10.TabIndex = 5;
            this.vLabel10.Text = "= Droits hérités des groupes auxquels ce profil est membre";
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vPictureBox1.ImageFromIconPack = "Coche16";
            this.vPictureBox1.Location = new System.Drawing.Point(0, 435);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(18, 16);
            this.vPictureBox1.TabIndex = 6;
            this.vPictureBox1.TabStop = false;
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(436, 431);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(219, 23);
            this.vButton1.TabIndex = 7;
            this.vButton1.Text = "Copier les droits depuis un autre profil";
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // UserRightsControl
            // 
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.vLabel10);
            this.Controls.Add(this.bListViewRights);
            this.Controls.Add(this.vExplainations2);
            this.Name = "UserRightsControl";
            this.Size = new System.Drawing.Size(655, 454);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Chargement et enregistrement

        /// <summary>
        /// Both queries run inside a Traitment started on the given form, and their results are
        /// applied only in the completion handler. If the profile row is missing, an exception is
        /// raised and the handler skips applying, so the control keeps its previous state. When
        /// several profile rows match, the last one read wins. A duplicate group number would make
        /// Dictionary.Add throw.
        /// </summary>
        public void LoadUserRights(string NoProfil, Form Form)
        {
            Traitment process = new Traitment(LoadPack.Translate("Chargement des droits"));
            Rights userRights = null;
            Dictionary<string, Rights> groups = new Dictionary<string, Rights>();
            TokenKind tokenKind = TokenKind.Central;
            // A null profile becomes an empty string, and single quotes are doubled for the SQL
            // literal, so O'Neil is sent as O''Neil.
            string noProfilSql = (NoProfil ?? "").Replace("'", "''");
            process.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                SQLDirectReader readerUser = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, String.Format("SELECT type_prog, rights FROM profil WHERE no_profil = '{0}'", noProfilSql));
                readerUser.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        tokenKind = (IOLicence.TokenKind)SqlDataResult.DataReader.GetInt32(0);
                        userRights = IOLicence.Rights.FromString(SqlDataResult.DataReader.GetString(1), false);
                    }
                };
                readerUser.Execute(Source);
                if (userRights == null) throw new Exception(LoadResources.LoadPack.StringFormat("Utilisateur «{0}» non trouvé", NoProfil));
                // The quarantaine = 0 filter on the joined table also drops composition rows that
                // have no matching group, because a NULL never equals 0.
                SQLDirectReader readerGroups = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions,
                    String.Format(@"SELECT gp.no_groupe_profils, gp.rights FROM groupe_profils_composition gpc
LEFT JOIN groupe_profils AS gp ON (gp.no_groupe_profils = gpc.no_groupe_profils)
WHERE gp.quarantaine = 0 AND gpc.no_profil = '{0}'", noProfilSql)
                );
                readerGroups.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        groups.Add(SqlDataResult.DataReader.GetString(0), Rights.FromString(SqlDataResult.DataReader.GetString(1), false));
                    }
                };
                readerGroups.Execute(Source);
            };
            process.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                {
                    SetUserRightsDirectCpy(userRights, tokenKind, groups);
                    bListViewRights.GeneListeNonThread();
                }
            };
            process.BeginExecute(Form);
        }

        /// <summary>
        /// Each Rights is passed through SaveToString and FromString before it is stored, rather
        /// than keeping the caller's objects. A null group dictionary becomes an empty one, while a
        /// null Rights throws.
        /// </summary>
        public void SetUserRights(Rights Rights, TokenKind TokenRestrict, Dictionary<string, Rights> GroupRights)
        {
            Dictionary<string, Rights> grightsCpy = new Dictionary<string, Rights>();
            if(GroupRights != null)
            {
                foreach(KeyValuePair<string, Rights> item in GroupRights)
                    grightsCpy.Add(item.Key, Rights.FromString(item.Value.SaveToString(), false));
            }
            SetUserRightsDirectCpy(Rights.FromString(Rights.SaveToString(), false), TokenRestrict, grightsCpy);
        }
        /// <summary>
        /// The given objects are stored as they are. GroupRights must be non-null and a replicator
        /// must exist, since both are dereferenced. The inherited-rights legend is shown only when
        /// there is at least one group.
        /// </summary>
        private void SetUserRightsDirectCpy(Rights Rights, TokenKind TokenRestrict, Dictionary<string, Rights> GroupRights)
        {
            _GroupsRights = GroupRights;
            _RestrictToToken = TokenRestrict;
            _TokenRights = OriginalToken.GetMasterRights(LienSGBDM.SGBDM.Replicateur.CurrentLicence, _RestrictToToken);
            _CurrentRights = Rights;
            if (_GroupsRights.Count == 0)
            {
                vLabel10.Visible = false;
                vPictureBox1.Visible = false;
            }
            else
            {
                vLabel10.Visible = true;
                vPictureBox1.Visible = true;
            }
            bListViewRights.GeneListeNonThread();
        }

        /// <summary>
        /// Each enum value is resolved in order: no description gives true, missing from the
        /// licence gives false, and anything else takes the ticked state. Example: a described
        /// right the licence lacks is false even if _CurrentRights has it set.
        /// </summary>
        private Rights PrepareData()
        {
            Rights res = new Rights(false);
            foreach (CSTRights current in System.Enum.GetValues(typeof(CSTRights)))
            {
                if (TemplateObjet.EnumDescription.ReturnDescription(current) == "") res[current] = true;
                else
                    if (!_TokenRights.ContainsAll(current)) res[current] = false;
                    else res[current] = _CurrentRights[current];
            }
            return res;
        }

        #endregion

        #region Coches d'un item

        /// <summary>
        /// Rights outside the licence are always shown unchecked; otherwise the box mirrors
        /// _CurrentRights. Group-inherited rights are not checked here and are shown through the
        /// row's appearance instead.
        /// </summary>
        private void _RefreshCheckBox(BListViewItem Item)
        {
            if (!_TokenRights.ContainsAll((CSTRights)Item.data[1].donnee))
            {
                Item.data[0].Check = CheckState.Unchecked;
                return;
            }
            else
            {
                if (_CurrentRights[(CSTRights)Item.data[1].donnee])
                    Item.data[0].Check = CheckState.Checked;
                else
                    Item.data[0].Check = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// The window is owned by this control's form, and its result is read when the owner
        /// becomes active again. Copying only adds rights and never clears any. A right is added
        /// only if the licence grants it and either the connection matches the fixed profile number
        /// or the current user holds both Admin_ChangeOtherRigths and that right, which is the same
        /// rule that leaves a row enabled in the after-build handler.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e)
        {
            CopyRights cpWin = new CopyRights();
            cpWin.ApresParentReactive += delegate(Object sender2, EventArgs e2)
            {
                if (cpWin.LoadedRights != "")
                {
                    bool isMasterConnection = SGBDM.Replicateur.CurrentUser.No_Profil == "16384";
                    Rights notrights = Rights.FromString(cpWin.LoadedRights, false);
                    foreach (CSTRights right in System.Enum.GetValues(typeof(CSTRights))) if (notrights[right])
                        {
                            if (_TokenRights[right] && (isMasterConnection ||
                                SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Admin_ChangeOtherRigths) && SGBDM.Replicateur.CurrentRights.ContainsAll(right)))
                            {
                                _CurrentRights[right] = true;
                            }
                        }
                    bListViewRights.GeneListeNonThread();
                }
            };
            cpWin.ShowOwned(FindForm());
        }
        #endregion



        /// <summary>
        /// _AntiReentrance is above zero while _RefreshCheckBox runs on a greyed row, so check changes
        /// made by code are not written back to _CurrentRights.
        /// </summary>
        private void bListViewRights_CheckBoxChange(BListView sender, BListView.TreeCheckStateChangeEventArgs e)
        {
            // Events without a changed item are ignored, as are events raised while the counter is
            // above zero.
            if (_AntiReentrance == 0 && e.ItemChanged != null)
            {
                BListViewModule mod = e.ItemChanged.data[0];
                // Appearance 2 marks a greyed row: a click on it is undone by reapplying the
                // stored state, and the counter keeps the event this raises from being written
                // back.
                if (mod.Apparence == 2)
                {
                    _AntiReentrance++;
                    try
                    { _RefreshCheckBox(e.ItemChanged); }
                    finally { _AntiReentrance--; }
                }
                else
                {
                    // Only rows whose data converts to a positive number update _CurrentRights.
                    if (e.ItemChanged.data[1].donnee != null
                    && Convert.ToInt32(e.ItemChanged.data[1].donnee) > 0)
                    {
                        if (mod.Check == CheckState.Checked)
                            _CurrentRights[(CSTRights)e.ItemChanged.data[1].donnee] = true;
                        else
                            _CurrentRights[(CSTRights)e.ItemChanged.data[1].donnee] = false;
                    }
                }
            }
        }

        /// <summary>
        /// All group rights are ORed together first. Each right row then gets appearance 2 (greyed)
        /// when disabled, 3 when a group grants it, or 0 otherwise, and its box is set from the
        /// stored rights. Every row below the top level is collected and collapsed after the loop.
        /// </summary>
        private void bListViewRights_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // Gestion des items hérités avec coche grisée
            Rights groupRights = new Rights(false);
            foreach (Rights right in _GroupsRights.Values) groupRights.LogicalOr(right);
            bool isMasterConnection = SGBDM.Replicateur.CurrentUser.No_Profil == "16384";
            List<BListViewItem> treeItemToClose = new List<BListViewItem>();
            foreach (BListViewItem itm in bListViewRights.Items)
            {
                if (itm.data[1].donnee != null && Convert.ToInt32(itm.data[1].donnee) > 0)
                {
                    CSTRights currRight = (CSTRights)itm.data[1].donnee;
                    // Recherche si le Right courant de la ligne n'est pas interdit par la licence
                    // ou par l'absence d'autorisation partielle du code
                    bool isDisabled = !_TokenRights[currRight] || !isMasterConnection
                        && (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Admin_ChangeOtherRigths) || !SGBDM.Replicateur.CurrentRights.ContainsAll(currRight));
                    // Si non coche grisée
                    if (!isDisabled)
                    {
                        // Si le Right courant de la ligne est donné par un groupe, que le profil n'a pas,
                        // plus faire apparaitre sa coche normalement
                        if (groupRights.ContainsAll(currRight)) itm.data[0].Apparence = 3;
                        else itm.data[0].Apparence = 0;
                    }
                    // Si on doit faire apparaitre la coche grisée
                    else
                    {
                        itm.data[0].Apparence = 2;
                    }
                    _RefreshCheckBox(itm);
                }
                // Tous les items fils doivent être repliés
                if (itm.Niveau > 0) treeItemToClose.Add(itm);
            }
            foreach (BListViewItem itm in treeItemToClose) itm.CloseTree();
            bListViewRights.Items = bListViewRights.Items;
        }
    }
}
