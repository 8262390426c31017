/*
 * Lists the profil rows not in quarantine, sorted by user name, and opens each one in
 * ParamProfilsModif. That form edits the user name, the password fingerprint, the connection flag
 * and the rights, all through the nested MetierProfil. MetierProfil wraps the profil table and
 * carries the PluginMetier objects of the extension tabs loaded in the window. CreationMetier or
 * ModificationMetier builds a fresh MetierProfil each time, and PrepareData, DataLoaded and
 * CheckData rely on it. The rights tab is only attached to the tab container once the form sits
 * inside a window.
 */
using System;
using System.Windows.Forms;

using ObnoTor;
using ObnoTor.FormFlottante;
using Templates;
using Listes;
using Browse;
using TemplateRecord;
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepGestionBase;
using RepMetier;
using MelnoBex;

namespace BaseSetup
{
    /// <summary>
    /// Gestion des utilisateurs : profils (table profil) hors quarantaine.
    /// </summary>
    public class ParamProfils : ManagingWindow
    {
        private BrowseColumnHeader browseColumnHeader1;

        public ParamProfils()
        {
            browseColumnHeader1 = new BrowseColumnHeader();
            browseColumnHeader1.ChampSQL = "p.utilisateur";
            browseColumnHeader1.Text = LoadPack.Translate("Utilisateur");
            browseColumnHeader1.Width = 250;
            browseColumnHeader1.ListView = this.browse;
            ORecherche orecherche = new ORecherche();
            orecherche.ColonneRecherche = browseColumnHeader1;
            orecherche.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche);
            this.browse.Columns.AddRange(new BColumnHeader[] { browseColumnHeader1 });
            this.browse.SqlAddTable = "profil AS p";
            // Profiles in quarantine never appear in the list.
            this.browse.SqlAddWhere = "p.quarantaine = 0";
            this.browse.SqlChampDeReference = "p.no_profil";
            // This is an assembly-qualified type name resolved at run time, so it must follow any
            // rename of the form class.
            this.browse.TypeFormSaisie = "BaseSetup.ParamProfilsModif, BaseSetup";
            this.Text = LoadPack.Translate("Gestion des utilisateurs");
            this.Intro = LoadPack.Translate("Les utilisateurs se connectent au système avec leur nom et leur mot de passe.");
        }
    }

    /// <summary>
    /// Fiche d'un utilisateur : nom, mot de passe (stocké comme le service le lit : '_' + MD5
    /// hexadécimal), autorisation de connexion et droits. Les onglets d'extension (voir
    /// MasterPlugin : CronDesigner.CronTabUserList) se placent dans vContainer.
    /// </summary>
    public class ParamProfilsModif : RecordMetier
    {
        private VGroupBox vGroupMain;
        private VLabel vLabelNom;
        private VLabel vLabelPassword;
        private TextBox textBoxNom;
        private TextBox textBoxPassword;
        private CheckBox checkBoxWork;
        private ConteneurTabForm vContainer;
        private TabForm tabDroits;
        private LanveTo.UserRightsControl userRightsControl;

        /// <summary>
        /// MetierProfil is the object behind the form. It is null until CreationMetier or
        /// ModificationMetier runs.
        /// </summary>
        MetierProfil _MetierProfil = null;
        /// <summary>
        /// Set only by CreationMetier and never reset. It decides whether PrepareData fills in the
        /// connection days and months.
        /// </summary>
        bool _Creation = false;

        public ParamProfilsModif()
        {
            vGroupMain = new VGroupBox();
            vLabelNom = new VLabel();
            vLabelPassword = new VLabel();
            textBoxNom = new TextBox();
            textBoxPassword = new TextBox();
            checkBoxWork = new CheckBox();
            vContainer = new ConteneurTabForm();
            tabDroits = new TabForm();
            userRightsControl = new LanveTo.UserRightsControl();
            vGroupMain.SuspendLayout();
            SuspendLayout();

            vLabelNom.Text = LoadPack.Translate("Utilisateur");
            vLabelNom.SetBounds(9, 20, 120, 16);
            textBoxNom.SetBounds(130, 18, 250, 20);
            vLabelPassword.Text = LoadPack.Translate("Mot de passe");
            vLabelPassword.SetBounds(9, 46, 120, 16);
            // The password box masks its input and, as DataLoaded never fills it, always opens
            // empty.
            textBoxPassword.UseSystemPasswordChar = true;
            textBoxPassword.SetBounds(130, 44, 250, 20);
            checkBoxWork.Text = LoadPack.Translate("Autorisé à se connecter");
            checkBoxWork.SetBounds(130, 70, 250, 20);
            vGroupMain.Controls.Add(vLabelNom);
            vGroupMain.Controls.Add(textBoxNom);
            vGroupMain.Controls.Add(vLabelPassword);
            vGroupMain.Controls.Add(textBoxPassword);
            vGroupMain.Controls.Add(checkBoxWork);
            vGroupMain.Dock = DockStyle.Top;
            vGroupMain.Height = 100;
            vGroupMain.Text = LoadPack.Translate("Utilisateur");

            userRightsControl.Dock = DockStyle.Fill;
            tabDroits.Titre = LoadPack.Translate("Droits");
            tabDroits.Controls.Add(userRightsControl);
            vContainer.Name = "vContainer";
            vContainer.Dock = DockStyle.Fill;

            // vContainer is added before vGroupMain. The Top-docked group is then laid out first
            // and the Fill container gets only the space below it. Swapping the two Adds lets the
            // container run under the group.
            Controls.Add(vContainer);
            Controls.Add(vGroupMain);
            ClientSize = new System.Drawing.Size(500, 500);
            vGroupMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// L'onglet des droits s'ancre dans vContainer une fois la fiche posée dans sa fenêtre
        /// (un onglet ne s'ancre que dans un conteneur qui a une fenêtre).
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The Parent test keeps the tab from being added twice when the parent changes again.
            // The FindForm test waits until the form is inside a window.
            if (tabDroits.Parent == null && FindForm() != null)
                vContainer.TabForms.Add(tabDroits);
        }

        protected override string GetSQLTableName()
        {
            return "profil";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un utilisateur");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'un utilisateur");
        }

        /// <summary>Les objets métier des onglets d'extension de la fiche (groupes, listes de diffusion)</summary>
        private System.Collections.Generic.List<PluginMetier> PluginsDesOnglets()
        {
            System.Collections.Generic.List<PluginMetier> Plugins = new System.Collections.Generic.List<PluginMetier>();
            // With no window or no loaded addons the list stays empty, and MetierProfil is built
            // without plugins.
            if (GetWindow() != null && GetWindow().LoadedAddons != null)
                foreach (object Onglet in GetWindow().LoadedAddons)
                    if (Onglet is IPluginMetier) Plugins.AddRange(((IPluginMetier)Onglet).PluginMetiers);
            return Plugins;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Built anew with the current tabs' plugins, so these load and save together with the
            // profile.
            _MetierProfil = new MetierProfil(PluginsDesOnglets());
            long No;
            // A reference that is not a number leaves No at 0. A reference of 42 becomes the
            // filter "profil.no_profil = 42". Only a parsed number goes into the SQL text.
            long.TryParse(Convert.ToString(this._Reference), out No);
            _MetierProfil.Load(new ContexteFrontEnd(LoadingTraitment), new ChampWhere("profil", String.Format("profil.no_profil = {0}", No)));
            return _MetierProfil;
        }

        protected override CMetier CreationMetier()
        {
            _MetierProfil = new MetierProfil(PluginsDesOnglets());
            _Creation = true;
            // A new profile is of the first kind (type_prog 0): the rights its token may hold
            userRightsControl.RestrictToToken = IOLicence.TokenKind.Caisse;
            return _MetierProfil;
        }

        /// <summary>
        /// Les onglets d'extension lisent leur liste une fois l'objet métier lu : un nouveau profil,
        /// qui n'est pas lu, la leur fait lire à l'ouverture.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // Only addons that are both an IPluginMetier and a Control are searched. Only their
            // direct child ListeAvecBouton controls get GeneListe; nested lists are not reached.
            foreach (object Onglet in GetWindow().LoadedAddons)
                if (Onglet is IPluginMetier && Onglet is Control)
                    foreach (Control Liste in ((Control)Onglet).Controls)
                        if (Liste is ListeAvecBouton) ((ListeAvecBouton)Liste).GeneListe();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The name is stored trimmed and lower-cased, so " Alice " is saved as "alice".
            _MetierProfil.Profil["utilisateur"] = textBoxNom.Text.Trim().ToLower();
            // Laissé vide, le mot de passe reste celui enregistré.
            if (textBoxPassword.Text != "")
                _MetierProfil.Profil["password"] = Empreinte(textBoxPassword.Text);
            // The checkbox is stored as 1 or 0; DataLoaded treats only 1 as checked.
            _MetierProfil.Profil["work"] = checkBoxWork.Checked ? 1 : 0;
            // The rights are written as the control's string form.
            _MetierProfil.Profil["rights"] = userRightsControl.UserRightsString;
            // Le service n'accepte une connexion que les jours (0 à 6) et mois (1 à 12) listés :
            // un profil créé ici les reçoit tous.
            if (_Creation)
            {
                _MetierProfil.Profil["workstrdays"] = "0,1,2,3,4,5,6";
                _MetierProfil.Profil["workstrmonths"] = "1,2,3,4,5,6,7,8,9,10,11,12";
            }
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxNom.Text = Convert.ToString(_MetierProfil.Profil["utilisateur"]);
            // Any stored work value other than 1, including a missing one, shows unchecked.
            checkBoxWork.Checked = Convert.ToInt32(_MetierProfil.Profil["work"]) == 1;
            // The rights the profile's kind of token may hold can be ticked
            userRightsControl.RestrictToToken = (IOLicence.TokenKind)Convert.ToInt32(_MetierProfil.Profil["type_prog"]);
            userRightsControl.UserRightsString = Convert.ToString(_MetierProfil.Profil["rights"]);
        }

        protected override bool CheckData()
        {
            return _MetierProfil.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                // Error 1 comes from MetierProfil.ListCheckData for an empty user name and puts
                // the marker on the name box.
                if (e.Erreur == 1) new VCtrlHotSpot(textBoxNom, 150994945);
            });
        }

        /// <summary>Empreinte du mot de passe telle que le service la stocke : '_' + MD5 hexadécimal</summary>
        private static string Empreinte(string Password)
        {
            // UTF-8 bytes are hashed, so a non-ASCII character counts as its multi-byte UTF-8
            // form.
            using (System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] Hash = Md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Password));
                System.Text.StringBuilder Result = new System.Text.StringBuilder("_");
                // MD5 yields 16 bytes, and each byte becomes two lowercase hex digits ("x2"). The
                // result is '_' followed by 32 hex digits, 33 characters in all.
                foreach (byte b in Hash) Result.Append(b.ToString("x2"));
                return Result.ToString();
            }
        }

        /// <summary>
        /// Métier d'un profil (table profil).
        /// </summary>
        private class MetierProfil : CMetier
        {
            /// <summary>
            /// Null until NewClass runs. PrepareData and DataLoaded index it by column name, for
            /// example Profil["utilisateur"].
            /// </summary>
            public TClassTable Profil = null;

            public MetierProfil(System.Collections.Generic.List<PluginMetier> Plugins)
                : base(Plugins)
            {
                TransactionClient = false;
                RepPriorities = DalvaFen.Constantes.RepPriorities.LowPriority;
            }

            protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
            {
                // The profile is a single table, so NewClass returns a one-element array.
                Profil = new TClassTable(Parent, new Ref_Profil(), ContexteCMetier);
                return new TClassTable[] { Profil };
            }

            public override System.Collections.Generic.List<int> ListCheckData()
            {
                System.Collections.Generic.List<int> Errors = new System.Collections.Generic.List<int>();
                // Convert.ToString gives "" for null, so a missing name also fails. Because
                // PrepareData trims, a name of only spaces becomes "" and also gives error 1.
                if (Convert.ToString(Profil["utilisateur"]) == "")
                    Errors.Add(1);
                return Errors;
            }

            private class Ref_Profil : TRefTable
            {
                public Ref_Profil()
                    : base("profil")
                {
                    EvConstruction += (sender, e) =>
                    {
                        // Each construction of the table forces the quarantaine column to
                        // DalvaFen.TypeRW.Aucun.
                        e.Parent.Comportement.Force(DalvaFen.TypeRW.Aucun, "quarantaine");
                    };
                }
            }
        }
    }
}
